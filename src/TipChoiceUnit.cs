/// changed on : 2020-07-25

using UnityEngine;
using UnityEngine.UI;
/// <summary>
/// Choice tip that adds a yes button to the dialog's close button. The yes and no callbacks come
/// from the ChoiceData given to Refresh.
/// </summary>
public class TipChoiceUnit : TipDialogUnit
{

    public Button m_BtnYes;
    public ChoiceData m_Data;

    public override void Awake()
    {
        base.Awake();
        m_BtnYes = transform.Find("btnYes").GetComponent<Button>();
    }

    /// <summary>
    /// Unity calls this method by name, and `new` hides the base one. The explicit base call is
    /// what still attaches the close-button listener.
    /// </summary>
    public new void OnEnable()
    {
        base.OnEnable();

        m_BtnYes.onClick.AddListener(OnBtnYesClick);
        // Tips.HideChoice broadcasts TipChoiceClose, and this listener lets every enabled choice
        // unit react to it.
        Inform.Listen(eInfomId.TipChoiceClose, OnTipChoiceClose);
    }

    public new void OnDisable()
    {
        base.OnDisable();

        m_BtnYes.onClick.RemoveAllListeners();
        Inform.Cancel(eInfomId.TipChoiceClose, OnTipChoiceClose);
    }

    public override void Refresh(TipData _Data)
    {
        base.Refresh(_Data);
        m_Data = _Data as ChoiceData;
    }

    private void OnBtnYesClick()
    {
        // Calls the base close directly, not the override, so the unit hides without running
        // m_NoCall before the yes callback.
        base.OnBtnCloseClick();
        if( m_Data == null)
        {
            Debug.LogError("OnBtnYesClick Error, m_Data == null");
            return;
        }

        if (m_Data.m_YesCall == null)
        {
            Debug.LogWarning("OnBtnYesClick Warn, m_Data.m_Call == null");
            return;
        }

        m_Data.m_YesCall();
    }

    /// <summary>
    /// The close button hides the unit and then runs the no callback if one was given.
    /// </summary>
    public override void OnBtnCloseClick()
    {
        base.OnBtnCloseClick();
        if( m_Data.m_NoCall != null)
        {
            m_Data.m_NoCall();
        }
    }

    private void OnTipChoiceClose()
    {
        // A close by broadcast hides the unit without running either callback.
        base.OnBtnCloseClick();
    }
}
