/*
 * Each list cell shows one entry and turns a pointer click into a selection on the enclosing
 * UIList. Show finds the RectTransform, and the UIListViewScript on the first child, when they are
 * not yet set. It then places the cell and that child at viewRect and passes the data to the
 * script's Init. A click counts only when the pointer's x is the same at down and at click, and
 * the script must exist and allow clicks.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class UIListItem : MonoBehaviour, IPointerClickHandler, IPointerDownHandler
{
    public RectTransform item;

    public ObreFen.UIComponents.UIScrollView ItemListener;

    public int index;

    public UIListViewScript itemScript;

    public bool flag;

    public void SuperShow(Rect viewRect, int index, UIListData data)
    {
        Show(viewRect, index, data);
    }


    public void Show(Rect viewRect, int index, UIListData data)
    {
        if (item == null)
        {
            item = GetComponent<RectTransform>();
        }
        if (itemScript == null)
        {
           itemScript = this.transform.GetChild(0).GetComponent<UIListViewScript>();
        }
        this.index = index;

        this.gameObject.SetActive(true);
        item.sizeDelta = new Vector2(viewRect.size.x, viewRect.size.y);
        item.position = viewRect.position;

        item.anchoredPosition = new Vector2(item.anchoredPosition.x, item.anchoredPosition.y + 100);

        var child = this.transform.GetChild(0).transform as RectTransform;
        child.position = item.position;
        child.anchoredPosition = new Vector2(child.anchoredPosition.x, child.anchoredPosition.y + 100);

        itemScript.Init(data);

        if(flag && index > 0)
        {
            itemScript.itemSelectedParent.position =
                child.GetChild(0).GetChild(2).position;
        }
    }

    public void OnClick()
    {
        if (itemScript == null)
            return;
        if (!itemScript.canClick)
        {
            return;
        }
        // GetComponentInParent searches this object and its ancestors, so the cell must sit under
        // a UIList.
        this.GetComponentInParent<UIList>().SelectAtIndex(index);
    }

    private float posX;

    public void OnPointerDown(PointerEventData eventData)
    {
        posX = eventData.position.x;
    }

    public void OnPointerClick(PointerEventData eventData)
    {
        // Any horizontal movement between down and click, as in a drag, cancels the click.
        if (posX != eventData.position.x)
            return;
        OnClick();
    }

    //当前item
    public void setPosition(int index)
    {
        // UIList passes -1 when it pools the cell.
        this.index = index;
    }

}
