/*
 * Report message for after login, aimed at ADDR/lifestep, carrying the message ID as step and a
 * uid shared by every instance.
 */
using UnityEngine;

public class ReportMsgAfterLogin : ReportMsg
{
    private static int m_uid;

    public ReportMsgAfterLogin(eReportMsgID _MsgID) : base(_MsgID)
    {
        m_Type = eReportType.AfterLogin;
    }

    public static void SetUid(int _uid)
    {
        // Zero is ignored so an earlier uid is kept; before any non-zero call the field is 0.
        if (_uid == 0)
        {
            return;
        }

        m_uid = _uid;
    }

    public override string GetUrl()
    {
        return ADDR + "/lifestep";
    }

    public override WWWForm GetWWWForm()
    {
        WWWForm form = base.GetWWWForm();
        form.AddField("step", (int)m_MsgID);
        form.AddField("uid", m_uid);

        return form;
    }
}
