using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Networking;
using XLua;

/// <summary>
/// 以流数据的方式储存
/// </summary>
[LuaCallCSharp(XLua.GenFlag.No)]
public static class HttpData
{
    /// <summary>
    /// The raw response body is passed through unchanged.
    /// </summary>
    public delegate void SuccessCallback(byte[] content);

    #region GET

    public static Coroutine HttpDataGet(this MonoBehaviour target, string url,
        SuccessCallback successCallback = null, HttpCommon.FailCallback failCallback = null, bool silence = false)
    {
        return target.StartCoroutine(HttpGet_Coroutine(url, successCallback, failCallback, silence));
    }
    /// <summary>
    /// Runs on UIManager.Instance, so it must not be called before that manager's Awake.
    /// </summary>
    public static Coroutine Get(string url, SuccessCallback successCallback = null, HttpCommon.FailCallback failCallback = null, bool silence = false)
    {
        return HttpDataGet(UIManager.Instance, url, successCallback, failCallback, silence);
    }

    static IEnumerator HttpGet_Coroutine(string url, SuccessCallback successCallback = null, HttpCommon.FailCallback failCallback = null, bool silence = false)
    {
        // silence suppresses only the debug log. The request itself is unaffected.
        if (!silence)
        {
            HttpCommon.PrintUrl(url);
        }

        UnityWebRequest unityWebRequest = UnityWebRequest.Get(url);

        yield return unityWebRequest.SendWebRequest();

        // Both HTTP error statuses and network failures go to the fail path. A missing success
        // handler means a good response is simply discarded.
        if (unityWebRequest.isHttpError || unityWebRequest.isNetworkError)
        {
            HttpCommon.CallFailCallback(failCallback);
        }
        else
        {
            if (successCallback != null)
            {
                successCallback(unityWebRequest.downloadHandler.data);
            }
        }
    }

    #endregion

    #region POST

    public static Coroutine HttpDataPost(this MonoBehaviour target, string url, Dictionary<string, string> formDic,
        SuccessCallback successCallback = null, HttpCommon.FailCallback failCallback = null, bool silence = false)
    {
        return target.StartCoroutine(HttpPost_Coroutine(url, formDic, successCallback, failCallback, silence));
    }

    public static Coroutine Post(string url, Dictionary<string, string> formDic, SuccessCallback successCallback = null, HttpCommon.FailCallback failCallback = null, bool silence = false)
    {
        return HttpDataPost(UIManager.Instance, url, formDic, successCallback, failCallback, silence);
    }

    static IEnumerator HttpPost_Coroutine(string url, Dictionary<string, string> formDic, SuccessCallback successCallback = null, HttpCommon.FailCallback failCallback = null, bool silence = false)
    {
        if (!silence)
        {
            HttpCommon.PrintUrlPost(url, formDic);
        }

        // The dictionary is sent as form fields in the request body, not appended to the URL.
        UnityWebRequest unityWebRequest = UnityWebRequest.Post(url, formDic);

        yield return unityWebRequest.SendWebRequest();

        // Same error rule as GET: an HTTP status error counts as failure, just like a lost
        // connection.
        if (unityWebRequest.isHttpError || unityWebRequest.isNetworkError)
        {
            HttpCommon.CallFailCallback(failCallback);
        }
        else
        {
            if (successCallback != null)
            {
                successCallback(unityWebRequest.downloadHandler.data);
            }
        }
    }

    #endregion

}
