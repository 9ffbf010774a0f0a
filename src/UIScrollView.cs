using UnityEngine;

namespace ObreFen.UIComponents
{
    /// <summary>
    /// Scroll view a UIListItem may report to (UIListItem.ItemListener); nothing is called on it.
    /// </summary>
    public class UIScrollView : MonoBehaviour
    {
    }
}
