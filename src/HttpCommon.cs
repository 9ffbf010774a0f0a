using System;
using System.IO;
using UnityEngine;
using UnityEngine.Networking;

public static class HttpCommon
{
    /// <summary>The error text is optional, so both failCallback() and failCallback(error) compile.</summary>
    public delegate void FailCallback(string error = null);
    public delegate void SuccessCallback(UnityWebRequest webRequest);

    /// <summary>Switch for reading and writing the answer cache.</summary>
    public static bool Cache = true;
    /// <summary>PlayerPrefs key prefix of each cache file's write time.</summary>
    public const string CACHETIMEKEY = "HttpCacheTime_";

    /// <summary>
    /// A request's cache file name: the MD5 of its URL, for a POST of its form too, so another
    /// form's answer is never reused for it.
    /// </summary>
    public static string CacheKey(string url, WWWForm form)
    {
        return Http.MD5(form == null ? url : "POST " + url + "?" + System.Text.Encoding.UTF8.GetString(form.data));
    }

    /// <summary>Folder of the cached answers, created when missing.</summary>
    public static string CacheDirectory
    {
        get
        {
            string dir = Path.Combine(Application.persistentDataPath, "HttpCache");
            Directory.CreateDirectory(dir);
            return dir;
        }
    }

    /// <summary>Unix time in seconds.</summary>
    public static long GetTimestamp()
    {
        return DateTimeOffset.UtcNow.ToUnixTimeSeconds();
    }


    /// <summary>
    /// Logging only, and only when Define.DebugMode is on.
    /// </summary>
    public static void PrintUrl(string url)
    {
        if (!Define.DebugMode)
        {
            return;
        }
        Debug.Log("请求http[<color=#0000FF>Get</color>]---->[<color=#ffff00>" + url + "</color>]");
    }

    public static void PrintUrlPost(string url, System.Collections.Generic.Dictionary<string, string> formDic)
    {
        if (!Define.DebugMode)
        {
            return;
        }

        // Rebuilds the form as a query string for the log only. For example, {a=1, b=2} is shown
        // as url?a=1&b=2, and an empty form leaves just url followed by ?.
        string getUrl = "";
        foreach (var item in formDic)
        {
            if (getUrl != "")
            {
                getUrl += "<color=#00ff00>&</color>";
            }
            getUrl += item.Key + "=" + item.Value;
        }
        Debug.Log("请求http[<color=#0000FF>Post</color>]---->[<color=#ffff00>" + url + "</color>]\n" +
            "[<color=#00ffff>GetUrl</color>]---->" + url + "<color=#00ff00>?</color>" + getUrl);
    }

    public static void CallFailCallback(FailCallback failCallback)
    {
        // With no handler supplied, a failure only logs a warning.
        if (failCallback == null)
        {
            Debug.LogWarning("请求服务器数据失败！");
            return;
        }
        failCallback();
    }
}
