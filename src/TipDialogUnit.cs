/// changed on : 2020-07-25

using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Dialog tip whose close button is the child btnClose. The listener is added on enable and every
/// listener is removed on disable. Closing only deactivates the game object.
/// </summary>
public class TipDialogUnit : TipUnit
{
    public Button m_BtnClose;

    public override void Awake()
    {
        base.Awake();
        m_BtnClose = this.transform.Find("btnClose").GetComponent<Button>();
    }

    public void OnEnable()
    {
        m_BtnClose.onClick.AddListener(OnBtnCloseClick);
    }

    public void OnDisable()
    {
        m_BtnClose.onClick.RemoveAllListeners();
    }

    /// <summary>
    /// Virtual so that the choice unit can add its no callback on close.
    /// </summary>
    public virtual void OnBtnCloseClick()
    {
        this.gameObject.SetActive(false);
    }
}
