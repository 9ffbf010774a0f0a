/*
 * Starts GET and POST requests as coroutines on a MonoBehaviour and turns each successful reply
 * into a ProtocolMsg. The body bytes pass through SecurityUtil.Decode and are then deserialized
 * from JSON into a TotalContent. The message also carries the elapsed whole seconds and the URL.
 * HTTP errors, network errors and bodies that fail to decode or parse all go to the fail callback,
 * which is called without error text. When no fail callback was given, CallFailCallback only logs
 * a warning.
 */
using System.Collections;
using System.Collections.Generic;
using Newtonsoft.Json;
using UnityEngine;
using UnityEngine.Networking;
using XLua;

/// <summary>
/// 以流数据的方式储存
/// </summary>
[LuaCallCSharp(XLua.GenFlag.No)]
public static partial class HttpData
{
    #region GET

    /// <summary>
    /// Returns the started coroutine so the caller can stop it. Like any coroutine, it stops if
    /// target is destroyed or its GameObject is deactivated.
    /// </summary>
    public static Coroutine HttpDataGet(this MonoBehaviour target, string url,
        SuccessCallback successCallback = null, HttpCommon.FailCallback failCallback = null, bool silence = false)
    {
        return target.StartCoroutine(HttpGet_Coroutine(url, successCallback, failCallback, silence));
    }

    static IEnumerator HttpGet_Coroutine(string url, SuccessCallback successCallback = null, HttpCommon.FailCallback failCallback = null, bool silence = false)
    {
        if (!silence)
        {
            // Logging also needs Define.DebugMode, so silence only adds a second gate.
            HttpCommon.PrintUrl(url);
        }

        UnityWebRequest unityWebRequest = UnityWebRequest.Get(url);
        // The clock starts before sending and GetTimestamp counts whole seconds. A reply sent at
        // 10.9 s and finished at 11.7 s reads 10 and 11, so it reports 1, while a slower one
        // inside one second can report 0.
        long start = HttpCommon.GetTimestamp();

        yield return unityWebRequest.SendWebRequest();

        if (unityWebRequest.isHttpError || unityWebRequest.isNetworkError)
        {
            HttpCommon.CallFailCallback(failCallback);
        }
        else
        {
            // Without a success callback the body is never decoded, so a malformed body then
            // causes no failure call.
            if (successCallback != null)
            {
                // A body that does not decode or parse is a failure.
                TotalContent content;
                try { content = JsonConvert.DeserializeObject<TotalContent>(SecurityUtil.Decode(unityWebRequest.downloadHandler.data)); }
                catch (System.Exception) { HttpCommon.CallFailCallback(failCallback); yield break; }
                successCallback(new ProtocolMsg(content, HttpCommon.GetTimestamp() - start, url));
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

    static IEnumerator HttpPost_Coroutine(string url, Dictionary<string, string> formDic, SuccessCallback successCallback = null, HttpCommon.FailCallback failCallback = null, bool silence = false)
    {
        if (!silence)
        {
            HttpCommon.PrintUrlPost(url, formDic);
        }

        // formDic is sent as form fields, after its pairs are logged unless silence is set.
        UnityWebRequest unityWebRequest = UnityWebRequest.Post(url, formDic);
        long start = HttpCommon.GetTimestamp();

        yield return unityWebRequest.SendWebRequest();

        if (unityWebRequest.isHttpError || unityWebRequest.isNetworkError)
        {
            HttpCommon.CallFailCallback(failCallback);
        }
        else
        {
            if (successCallback != null)
            {
                // A body that does not decode or parse is a failure.
                TotalContent content;
                try { content = JsonConvert.DeserializeObject<TotalContent>(SecurityUtil.Decode(unityWebRequest.downloadHandler.data)); }
                catch (System.Exception) { HttpCommon.CallFailCallback(failCallback); yield break; }
                successCallback(new ProtocolMsg(content, HttpCommon.GetTimestamp() - start, url));
            }
        }
    }

    #endregion

}
