/*
 * Same coroutine flow as the JSON helpers, but a successful reply reaches the success callback as
 * downloadHandler.text, the body already turned into a string. Only HTTP and network errors count
 * as failures, and a success without a callback is dropped.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Networking;
using XLua;

[LuaCallCSharp(XLua.GenFlag.No)]
public static partial class HttpText
{
    #region GET

    public static Coroutine HttpTextGet(this MonoBehaviour target, string url,
        SuccessCallback successCallback = null, HttpCommon.FailCallback failCallback = null, bool silence = false)
    {
        // Returns the started coroutine, which ends if target is destroyed or deactivated.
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

        if (unityWebRequest.isHttpError || unityWebRequest.isNetworkError)
        {
            HttpCommon.CallFailCallback(failCallback);
        }
        else
        {
            if (successCallback != null)
            {
                // Only the text is passed on, so the caller sees neither status code nor headers.
                successCallback(unityWebRequest.downloadHandler.text);
            }
        }
    }

    #endregion

    #region POST

    public static Coroutine HttpTextPost(this MonoBehaviour target, string url, Dictionary<string, string> formDic,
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

        // formDic's pairs become form fields, and the same pairs are printed above unless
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
                successCallback(unityWebRequest.downloadHandler.text);
            }
        }
    }

    #endregion

}
