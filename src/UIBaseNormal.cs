/*
 * Panel with a close button: Awake needs a btnClose child and hooks its click to Hide, and Show
 * calls the overridable Refresh after the base Show.
 */
using UnityEngine;
using UnityEngine.UI;

public class UIBaseNormal : UIBase
{
    public Button m_BtnClose;

    #region 生命周期
    public virtual void Awake()
    {
        m_BtnClose = transform.Find("btnClose").GetComponent<Button>();
        m_BtnClose.onClick.AddListener(this.Hide);
    }
    
    public override void Show(params System.Object[] _params)
    {
        base.Show(_params);
        Refresh();
    }

    public virtual void Refresh()
    {

    }
    #endregion
}
