/*
 * Builds an error report for the base ReportMsg and posts it as a form to the exp endpoint.
 * GetStackInfo turns the current call stack into a short text trace. IsAlreadyReport and
 * AddAlreadyReport keep a bounded static list of logs already sent, so a caller can skip repeats.
 */
using System.Collections.Generic;
using System.Diagnostics;
using UnityEngine;
using System.Reflection;

public class ReportMsgError : ReportMsg
{
    public int m_expType;
    public byte m_level;
    public string m_idfa;
    public string m_log;
    public string m_stack;
    public int m_uid;
    private static List<string> AlreadyReportList = new List<string>();



    public ReportMsgError()
        : base(eReportMsgID.None)
    {
        this.m_Type = eReportType.ErrorLog;
        this.m_expType = 0;
        this.m_level = 0;
        this.m_idfa = string.Empty;
        this.m_log = string.Empty;
        this.m_uid = 0;
    }

    public static string GetStackInfo()
    {
        string stackInfo = string.Empty;
        StackTrace trace = new StackTrace(true);
        StackFrame[] frames = trace.GetFrames();
        int frameCount = 0;
        for (int i = 0; i < frames.Length; i++)
        {
            // The first eight frames, starting with GetStackInfo itself, are skipped.
            if (i < 8)
            {
                continue;
            }

            string fullName = frames[i].GetMethod().DeclaringType.FullName;
            // Keeps frames from signal.impl or from outside strange.extensions, drops
            // UnityEngine.Event types, and stops after seven frames.
            if (fullName.Contains("strange.extensions.signal.impl") || !fullName.Contains("strange.extensions"))
            {
                if (!fullName.Contains("UnityEngine.Event"))
                {
                    frameCount++;
                    stackInfo = stackInfo + fullName + ".cs." + frames[i].GetMethod().Name + "()." + frames[i].GetFileLineNumber() + "\r\n";
                    if (frameCount >= 7)
                    {
                        break;
                    }
                }
            }
        }

        stackInfo = stackInfo.Replace("strange.extensions.signal.impl.", "IOC.");
        return stackInfo;
    }

    public override string GetUrl()
    {
        return (ReportMsg.ADDR + "/exp");
    }

    public override WWWForm GetWWWForm()
    {
        WWWForm baseForm = new WWWForm();
        baseForm.AddField("openid", this.m_openid);
        baseForm.AddField("exptype", this.m_expType);
        baseForm.AddField("level", this.m_level);
        baseForm.AddField("log", this.m_log);
        // openid, exptype, level and log are always sent; idfa and stack are sent only when
        // non-empty, and uid only when non-zero.
        if (!string.IsNullOrEmpty(this.m_idfa))
        {
            baseForm.AddField("idfa", this.m_idfa);
        }

        if (!string.IsNullOrEmpty(this.m_stack))
        {
            baseForm.AddField("stack", this.m_stack);
        }

        if (this.m_uid != 0)
        {
            baseForm.AddField("uid", this.m_uid);
        }

        return baseForm;
    }

    public static bool IsAlreadyReport(string _log)
    {
        bool result = false;
        for (int i = AlreadyReportList.Count - 1; i >= 0; i--)
        {
            // The scan runs newest first. string.Compare is culture-sensitive, and a result of 0
            // means equal.
            if (string.Compare(AlreadyReportList[i], _log) == 0)
            {
                result = true;
                break;
            }
        }

        return result;
    }

    public static void AddAlreadyReport(string _log)
    {
        // The list is bounded by clearing: the 501st add empties it and starts over with one
        // entry. This method does no duplicate check.
        if (AlreadyReportList.Count >= 500)
        {
            AlreadyReportList.Clear();
        }

        AlreadyReportList.Add(_log);
    }
}
