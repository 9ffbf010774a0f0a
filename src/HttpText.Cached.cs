/*
 * Fetches text over GET or POST as coroutines and gives the caller the body decoded as UTF-8, with
 * an optional disk cache. Get and Post build the request and a lambda that sends errors to
 * failCallback and decoded text to successCallback. Query serves a cached file or sends the
 * request. Unlike the other Query methods, this one uses a fixed freshness limit and never decodes
 * the stored bytes, so any body can be served from the cache.
 */
using Newtonsoft.Json;
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Text;
using UnityEngine;
using UnityEngine.Networking;

/// <summary>
/// 用于http请求字符串协议
/// 缓存时间固定为5分钟
/// </summary>
public partial class HttpText
{
    /// <summary>
    /// Receives the whole response body as a UTF-8 string.
    /// </summary>
    public delegate void SuccessCallback(string response);

    #region Get
    /// <summary>
    /// Passes no startCallback and records no timing. Network failures and HTTP error statuses both
    /// go to failCallback as the request's error text.
    /// </summary>
    public static Coroutine Get(string url, SuccessCallback successCallback, HttpCommon.FailCallback failCallback, bool cache = false)
    {
        return CoroutineManager.StartCoroutine(Query(url, (UnityWebRequest webRequest) =>
        {
            if (webRequest.isNetworkError || webRequest.isHttpError)
            {
                failCallback?.Invoke(webRequest.error);
            }
            else
            {
                // On a cache hit these bytes come from the file, so the text is the body as it was
                // last stored.
                string result = Encoding.UTF8.GetString(webRequest.downloadHandler.data);
                successCallback?.Invoke(result);
            }
        }, cache, null));
    }
    #endregion

    #region Post
    /// <summary>
    /// A null requestData sends an empty form; the form also feeds into the cache key.
    /// </summary>
    public static Coroutine Post(string url, Dictionary<string, string> requestData, SuccessCallback successCallback, HttpCommon.FailCallback failCallback, bool cache = false)
    {
        WWWForm form = new WWWForm();
        if (requestData != null)
        {
            foreach (var pair in requestData)
            {
                form.AddField(pair.Key, pair.Value);
            }
        }
        return CoroutineManager.StartCoroutine(Query(url, (UnityWebRequest webRequest) =>
        {
            if (webRequest.isNetworkError || webRequest.isHttpError)
            {
                failCallback?.Invoke(webRequest.error);
            }
            else
            {
                string result = Encoding.UTF8.GetString(webRequest.downloadHandler.data);
                successCallback?.Invoke(result);
            }
        }, cache, null, form));
    }
    #endregion

    #region Request
    /// <summary>
    /// No decode step runs on cached bytes, so the try block covers only reading the file, the
    /// PlayerPrefs lookup and the callback.
    /// </summary>
    private static IEnumerator Query(string url, HttpCommon.SuccessCallback successCallback, bool cache, Action startCallback, WWWForm form = null)
    {
        string logicUrl = string.Empty;
        if (HttpCommon.Cache)
        {
            logicUrl = HttpCommon.CacheKey(url, form);
            string cachePath = Path.Combine(HttpCommon.CacheDirectory, logicUrl);
            if (File.Exists(cachePath))
            {
                try
                {
                    // Reading inside the try means an unreadable file is logged and fetched again
                    // instead of ending the coroutine with an exception.
                    byte[] cacheData = File.ReadAllBytes(cachePath);
                    int writeTime = PlayerPrefsHelper.GetInt(HttpCommon.CACHETIMEKEY + logicUrl);
                    int cacheTime = 300;//默认缓存5分钟
                    // Worked case: written at 1000, now 1299 gives age 299 < 300, a hit; at 1300
                    // the request goes to the network. With cache=false the file is never served.
                    if ((HttpCommon.GetTimestamp() - writeTime) < cacheTime && cache)
                    {
                        // An unsent request that only carries the cached bytes, so the lambdas
                        // read them like a network body.
                        UnityWebRequest uwr = new UnityWebRequest(url);
                        uwr.downloadHandler = new CachedDownloadHandler(cacheData);
                        successCallback?.Invoke(uwr);
                        yield break;//运行到此步骤之后  下方代码不会再运行
                    }
                }
                catch
                {
                // Any exception above, including one from successCallback, is logged, and the
                // method continues to a network request.
                PLog.LogError("decode cache data error!!! check configuartion file");
            }
        }
    }
        // Both Get and Post here pass null, so this call has no effect for HttpText.
        startCallback?.Invoke();
    UnityWebRequest unityWebRequest = (form == null) ? UnityWebRequest.Get(url) : UnityWebRequest.Post(url, form);
    unityWebRequest.downloadHandler = new DownloadHandlerBuffer();
    yield return unityWebRequest.SendWebRequest();
        // Failed requests still reach the callback, which sends them to failCallback; they are
        // never written to the cache.
        if (unityWebRequest.isNetworkError || unityWebRequest.isHttpError)
        {
            PLog.LogError(unityWebRequest.error);
            successCallback?.Invoke(unityWebRequest);
        }
        else
        {
            if (HttpCommon.Cache)
            {
                //使用缓存更新
                string cachePath = Path.Combine(HttpCommon.CacheDirectory, logicUrl);
                File.WriteAllBytes(cachePath, unityWebRequest.downloadHandler.data);
                // Stored whenever HttpCommon.Cache is on, regardless of the caller's cache flag;
                // the int write time is compared against 300 on later reads.
                PlayerPrefsHelper.SetInt(HttpCommon.CACHETIMEKEY + logicUrl, (int)HttpCommon.GetTimestamp());
            }
            successCallback?.Invoke(unityWebRequest);
        }
    }
#endregion
}
