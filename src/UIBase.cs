/*
 * Base panel: Show is an empty hook, Hide deactivates the GameObject, and RemoveAllChild destroys
 * each child of a transform.
 */
using UnityEngine;

public class UIBase : MonoBehaviour
{
    public string UIKey;

    #region 生命周期

    public virtual void Show(params System.Object[] _params)
    {
        
    }

    public virtual void Hide()
    {
        this.gameObject.SetActive(false);
    }
    #endregion

    public static void RemoveAllChild(Transform root)
    {
        var count = root.childCount;
        for (int i = 0; i < count; i++)
        {
            // Destroy waits until the end of the frame, so childCount and the indices stay stable
            // through the loop.
            Destroy(root.GetChild(i).gameObject);
        }
    }
}
