using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The ScrollRect of a UIList.
/// </summary>
public class UIScrollRect : ScrollRect
{
    /// <summary>
    /// Scrolls so that the shown cell of data index `index` sits at the viewport's left edge;
    /// nothing happens when no shown cell has that index.
    /// </summary>
    public void ScrollTo(int index)
    {
        for (int i = 0; i < content.childCount; i++)
        {
            UIListItem item = content.GetChild(i).GetComponent<UIListItem>();
            if (item != null && item.index == index && item.gameObject.activeSelf)
            {
                this.ScrollT2TL(item.transform as RectTransform);
                return;
            }
        }
    }

    /// <summary>
    /// Starts the drag afresh from where the content is now: the scroll's own motion stops, so
    /// the cells UIList has just moved stay under the pointer.
    /// </summary>
    public void UIDragBegin()
    {
        StopMovement();
    }
}
