/*
 * Same GET and POST coroutine flow as the data helpers, but the success callback receives the
 * finished UnityWebRequest itself, leaving the caller to read and parse the body. Nothing is
 * decoded here, so only HTTP and network errors reach the fail callback. Without a success
 * callback, a successful reply is simply dropped.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Networking;
using XLua;

[LuaCallCSharp(XLua.GenFlag.No)]
public static partial class HttpJson
{
    #region GET

    /// <summary>
    /// The coroutine runs on target, so it ends if target is destroyed or deactivated. The returned
    /// Coroutine lets the caller stop it early.
    /// </summary>
    public static Coroutine HttpJsonGet(this MonoBehaviour target, string url,
        SuccessCallback successCallback = null, HttpCommon.FailCallback failCallback = null, bool silence = false)
    {
        return target.StartCoroutine(HttpGet_Coroutine(url, successCallback, failCallback, silence));
    }

    static IEnumerator HttpGet_Coroutine(string url, SuccessCallback successCallback = null, HttpCommon.FailCallback failCallback = null, bool silence = false)
    {
        if (!silence)
        {
            HttpCommon.PrintUrl(url);
        }

        UnityWebRequest unityWebRequest = UnityWebRequest.Get(url);

        yield return unityWebRequest.SendWebRequest();

        // HTTP and network errors both call the fail handler.
        if (unityWebRequest.isHttpError || unityWebRequest.isNetworkError)
        {
            HttpCommon.CallFailCallback(failCallback);
        }
        else
        {
            if (successCallback != null)
            {
                // The request is handed over after completion, and its downloadHandler still holds
                // the body for the callback to read.
                successCallback(unityWebRequest);
            }
        }
    }

    #endregion

    #region POST

    public static Coroutine HttpJsonPost(this MonoBehaviour target, string url, Dictionary<string, string> formDic,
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

        // formDic's pairs become the request's form fields and are also printed first when not
        // silenced.
        UnityWebRequest unityWebRequest = UnityWebRequest.Post(url, formDic);

        yield return unityWebRequest.SendWebRequest();

        if (unityWebRequest.isHttpError || unityWebRequest.isNetworkError)
        {
            HttpCommon.CallFailCallback(failCallback);
        }
        else
        {
            if (successCallback != null)
            {
                successCallback(unityWebRequest);
            }
        }
    }


    #endregion
}
