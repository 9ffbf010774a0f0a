/*
 * Report message for before login, aimed at ADDR/report, with the message ID as the optype field.
 */
using UnityEngine;

public class ReportMsgBeforeLogin : ReportMsg
{
    public ReportMsgBeforeLogin(eReportMsgID _MsgID) : base(_MsgID)
    {
        m_Type = eReportType.BeforeLogin;
    }

    public override string GetUrl()
    {
        return ADDR + "/report";
    }

    public override WWWForm GetWWWForm()
    {
        WWWForm form = base.GetWWWForm();
        form.AddField("optype", (int)m_MsgID);

        return form;
    }
}
