/*
 * Holds one cell's data and selection state. Init, called on each Show, finds the btn_click and
 * itemSelectedParent children by name when they are unset, hides any selection effect and resets
 * both flags. BaseItemSelected shows the effect only when the given index equals ItemData.index.
 * The effect is cloned from selectedObject on the first selection, and that same clone is
 * reparented on later selections.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class UIListViewScript : MonoBehaviour
{
    public bool canClick;

    public Transform itemSelectedParent;

    public Button btn_click;

    public bool onItemSelected;

    private Animator anim;

    private Transform selectedEffect;

    private bool bInit = true;

    public void Init(UIListData data)
    {
        GetItem();
        // selectedEffect exists only after a first selection, so the hide is skipped until then.
        if (selectedEffect != null)
            hideSelectEffect();
        onItemSelected = false;
        canClick = true;
        ItemData = data;
    }

    private void GetItem()
    {
        if (btn_click == null)
        {
            var btn_click = transform.Find("btn_click");
            if (btn_click != null)
                this.btn_click = btn_click.GetComponent<Button>();
        }

        if (itemSelectedParent == null)
        {
            itemSelectedParent = transform.Find("itemSelectedParent");
        }
    }

    public void BaseItemSelected(int _index)
    {
        if (_index == ItemData.index)
        {
            OnItemSelected();
        }
    }

    public GameObject selectedObject;

    private void OnItemSelected()
    {
        if (bInit)
        {
            selectedEffect = Instantiate(selectedObject).transform;
            anim = selectedEffect.GetComponent<Animator>();
            bInit = false;
        }
        selectedEffect.SetParent(itemSelectedParent);
        selectedEffect.GetComponent<RectTransform>().anchoredPosition = Vector2.zero;
        selectedEffect.localScale = Vector3.one;
        selectedEffect.gameObject.SetActive(true);
        onItemSelected = true;
    }

    public void UnSelect()
    {
        onItemSelected = false;

        // The animator exists only after a first selection; before that, only the flag is cleared.
        if (anim == null)
            return;
        anim.Play("itemBeSelected");
    }

    public void hideSelectEffect()
    {
        // The effect is detached from the cell but left active.
        selectedEffect.SetParent(null);
        onItemSelected = false;
    }


    public UIListData ItemData;
}
