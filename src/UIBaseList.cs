/*
 * List panel: Awake wires the close button through the base, then needs a child at
 * list/Viewport/Content to serve as the units root.
 */
using UnityEngine;
using UnityEngine.UI;
public class UIBaseList : UIBaseNormal
{
    public Transform m_TfUnits;
    public RectTransform m_ContentRectTf;

    #region 生命周期
    public override void Awake()
    {
        base.Awake();
        m_TfUnits = transform.Find("list/Viewport/Content");
        m_ContentRectTf = m_TfUnits.GetComponent<RectTransform>();
    }
    #endregion

}
