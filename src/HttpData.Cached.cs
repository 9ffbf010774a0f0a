/*
 * Runs GET and POST requests as coroutines, optionally answered from a disk cache, and gives the
 * caller a ProtocolMsg made by decoding the body with SecurityUtil and parsing it as a
 * TotalContent. Get and Post only build the request and a completion lambda. Query chooses between
 * the cache and the network, and in both cases calls that lambda with a UnityWebRequest. When
 * HttpCommon.Cache is on, the key from HttpCommon.CacheKey names both the file under
 * HttpCommon.CacheDirectory and the PlayerPrefs entry that holds its write time. A cached file is
 * reused only when the caller passes cache=true and the file's age is below the cacheTime of its
 * own decoded content; otherwise the network is used, and a successful body rewrites the file and
 * the timestamp.
 */
using Newtonsoft.Json;
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using UnityEngine;
using UnityEngine.Networking;

/// <summary>
/// http传输Json格式
/// 可以指定缓存时间，缓存时间之内读取缓存包
/// </summary>
public partial class HttpData
{
    public delegate void SuccessCallback(ProtocolMsg request);

    #region Get
    /// <summary>
    /// Returns the coroutine handle. failCallback receives either the request's error text or the
    /// message of a decode or parse exception; successCallback receives a ProtocolMsg with the
    /// elapsed time worked out from the timestamps below.
    /// </summary>
    public static Coroutine Get(string url, SuccessCallback successCallback, HttpCommon.FailCallback failCallback, bool cache = false)
    {
        // Taken now for a cache hit; startCallback takes it again just before a real request.
        long start = HttpCommon.GetTimestamp();
        return CoroutineManager.StartCoroutine(Query(url, (UnityWebRequest webRequest) =>
        {
            // Network failures and HTTP error statuses both arrive here, because Query passes
            // failed requests to this same lambda.
            if (webRequest.isNetworkError || webRequest.isHttpError)
            {
                failCallback?.Invoke(webRequest.error);
            }
            else
            {
                // Elapsed time is in HttpCommon.GetTimestamp units; with start taken at 100 and
                // completion at 103, cost is 3.
                long cost = HttpCommon.GetTimestamp() - start;
                // The bytes come from the cache file on a hit and from the buffered body
                // otherwise. Both are in the same format because the file stores the network body
                // unchanged.
                byte[] data = webRequest.downloadHandler.data;
                // A body that does not decode or parse is a failure.
                TotalContent content;
                try { content = JsonConvert.DeserializeObject<TotalContent>(SecurityUtil.Decode(data)); }
                catch (Exception e) { failCallback?.Invoke(e.Message); return; }
                ProtocolMsg msg = new ProtocolMsg(content, cost, url);
                successCallback?.Invoke(msg);
            }
        }, cache, () => { start = HttpCommon.GetTimestamp(); }));
    }
    #endregion

    #region Post
    /// <summary>
    /// A null requestData leaves the form with no fields, but a POST is still sent. No
    /// startCallback is passed, so no timing is taken.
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
                byte[] data = webRequest.downloadHandler.data;
                TotalContent content;
                try { content = JsonConvert.DeserializeObject<TotalContent>(SecurityUtil.Decode(data)); }
                catch (Exception e) { failCallback?.Invoke(e.Message); return; }
                // Post records no timing, so the message's cost is fixed at 0.
                ProtocolMsg msg = new ProtocolMsg(content, 0, url);
                successCallback?.Invoke(msg);
            }
        }, cache, null, form));
    }
    #endregion

    #region Request
    /// <summary>
    /// Shared by Get and Post: it gives successCallback a UnityWebRequest for every outcome,
    /// whether a carrier over cached bytes, a failed request or a successful one. Checking for
    /// errors is left to that callback.
    /// </summary>
    private static IEnumerator Query(string url, HttpCommon.SuccessCallback successCallback, bool cache, Action startCallback, WWWForm form = null)
    {
        // Stays empty when caching is off; the write step below checks the same flag before using
        // it.
        string logicUrl = string.Empty;
        if (HttpCommon.Cache)
        {
            //先从缓存中获取协议内容
            logicUrl = HttpCommon.CacheKey(url, form);
            // One key names the file here and, with CACHETIMEKEY prefixed, the PlayerPrefs entry
            // for its write time, so the two stay paired.
            string cachePath = Path.Combine(HttpCommon.CacheDirectory, logicUrl);
            if (File.Exists(cachePath))
            {
                byte[] cacheData = File.ReadAllBytes(cachePath);
                try
                {
                    // The freshness limit is read from the cached content itself, so each stored
                    // response carries its own cacheTime.
                    var curProtocol = JsonConvert.DeserializeObject<TotalContent>(SecurityUtil.Decode(cacheData));
                    int writeTime = PlayerPrefsHelper.GetInt(HttpCommon.CACHETIMEKEY + logicUrl);
                    // Worked case: written at 1000, now 1030, cacheTime 60 gives age 30 < 60, a
                    // hit; at 1060 the age equals the limit and the network is used. With
                    // cache=false the file is never served.
                    if ((HttpCommon.GetTimestamp() - writeTime) < curProtocol.cacheTime && cache)
                    {
                        // An unsent request that only carries the cached bytes, so callers read
                        // downloadHandler.data the same way on both paths.
                        UnityWebRequest uwr = new UnityWebRequest(url);
                        uwr.downloadHandler = new CachedDownloadHandler(cacheData);
                        successCallback?.Invoke(uwr);
                        // Ends the coroutine so the network request below is skipped.
                        yield break;
                    }
                }
                catch
                {
                    // Any exception in the block above, including one thrown by successCallback,
                    // is logged, and the method continues to a network request.
                    PLog.LogError("decode cache data error!!! check configuartion file");
                }
            }
        }
        // Runs only when the network is used; on a cache hit the caller keeps its own start time.
        startCallback?.Invoke();
        // A null form means GET; otherwise the form fields are POSTed.
        UnityWebRequest unityWebRequest = (form == null) ? UnityWebRequest.Get(url) : UnityWebRequest.Post(url, form);
        // DownloadHandlerBuffer keeps the whole body in memory, so downloadHandler.data is
        // available to the callback and to the cache write.
        unityWebRequest.downloadHandler = new DownloadHandlerBuffer();
        yield return unityWebRequest.SendWebRequest();
        // Failed responses still go to successCallback, where the wrapper lambda routes them to
        // failCallback; they are never written to the cache.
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
                // Written whenever HttpCommon.Cache is on, even for calls with cache=false, so a
                // later cached call can reuse it. The write time is taken when the response
                // arrives and is narrowed to int to match GetInt on the read path.
                PlayerPrefsHelper.SetInt(HttpCommon.CACHETIMEKEY + logicUrl, (int)HttpCommon.GetTimestamp());
            }
            successCallback?.Invoke(unityWebRequest);
        }
    }
    #endregion
}
