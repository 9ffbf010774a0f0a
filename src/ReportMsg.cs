/*
 * Base class for report messages: the constructor fills empty parameters and takes its URL from
 * the virtual GetUrl, and GetWWWForm builds the POST fields that subclasses extend.
 */
using UnityEngine;

public class ReportMsg
{
    // A setting with this machine as default (env GAME_REPORT_ADDR), host:port with no scheme.
    public static readonly string ADDR = System.Environment.GetEnvironmentVariable("GAME_REPORT_ADDR") ?? "127.0.0.1:8084";
    public eReportType m_Type;
    public eReportMsgID m_MsgID;
    public string m_openid;
    public string m_url;
    public string m_param1;
    public string m_param2;
    public string m_param3;

    public ReportMsg(eReportMsgID _MsgID)
    {
        m_MsgID = _MsgID;
        m_param1 = string.Empty;
        m_param2 = string.Empty;
        m_param3 = string.Empty;

        // GetUrl is virtual and runs here before any subclass constructor body, so an override may
        // only use state that is ready by then, as the static ADDR is.
        m_url = GetUrl();
    }

    public virtual string GetUrl()
    {
        return string.Empty;
    }

    public virtual WWWForm GetWWWForm()
    {
        WWWForm form = new WWWForm();
        form.AddField("openid", m_openid);

        // Empty parameters are left out of the form, while openid is always added.
        if (!string.IsNullOrEmpty(m_param1))
        {
            form.AddField("param1", m_param1);
        }

        if (!string.IsNullOrEmpty(m_param2))
        {
            form.AddField("param2", m_param2);
        }

        if (!string.IsNullOrEmpty(m_param3))
        {
            form.AddField("param3", m_param3);
        }

        return form;
    }
}
