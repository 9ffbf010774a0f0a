/*
 * Runs GET and POST requests as coroutines with the same cache-or-network choice as HttpData, but
 * passes the caller the UnityWebRequest itself, so reading the status and body is left to the
 * caller. Get and Post wrap a lambda that sends errors to failCallback and successes on unchanged,
 * and Query either serves the cached file or sends the request. The cache file and its PlayerPrefs
 * write time share one key from HttpCommon.CacheKey. ProtocolMsg bundles a request with its bytes,
 * URL, JSON text and elapsed time, and parses the JSON when asked.
 */
using Newtonsoft.Json;
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using UnityEngine;
using UnityEngine.Networking;

/// <summary>
/// 用于http请求任何格式
/// </summary>
public partial class HttpJson
{
    /// <summary>
    /// Receives the request object itself, so the body has not been decoded or parsed.
    /// </summary>
    public delegate void SuccessCallback(UnityWebRequest response);

    /// <summary>
    /// Holds its fields exactly as passed to the constructor; ResponseContent parses responseJson
    /// again on every call and returns a new object each time.
    /// </summary>
    public class ProtocolMsg
    {
        public UnityWebRequest request;
        public byte[] data;
        public string requestUrl;
        public string responseJson;
        //响应json内容解析到对象
        public T ResponseContent<T>()
        {
            // A null responseJson gives default(T) instead of parsing: null for reference types,
            // zero for value types.
            if (responseJson != null)
                return JsonConvert.DeserializeObject<T>(responseJson);
            else
                return default;
        }
        public long costTime;

        public ProtocolMsg(UnityWebRequest request, byte[] data, string requestUrl, string response, long cost)
        {
            this.request = request;
            this.data = data;
            this.requestUrl = requestUrl;
            responseJson = response;
            costTime = cost;
        }
    }
    #region Get
    /// <summary>
    /// Returns the coroutine handle. Errors reach failCallback as the request's error text, and on
    /// success the request is passed through untouched.
    /// </summary>
    public static Coroutine Get(string url, SuccessCallback successCallback, HttpCommon.FailCallback failCallback, bool cache = false)
    {
        long start = 0;
        return CoroutineManager.StartCoroutine(Query(url, (UnityWebRequest webRequest) =>
        {
            // Covers both network failures and HTTP error statuses, because Query sends failed
            // requests to this lambda too.
            if (webRequest.isNetworkError || webRequest.isHttpError)
            {
                failCallback?.Invoke(webRequest.error);
            }
            else
            {
                successCallback?.Invoke(webRequest);
            }
        }, cache, () => { start = HttpCommon.GetTimestamp(); }));
    }
    #endregion

    #region Post
    /// <summary>
    /// A null requestData sends an empty form. Post passes no startCallback.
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
                successCallback?.Invoke(webRequest);
            }
        }, cache, null, form));
    }
    #endregion

    #region Request
    /// <summary>
    /// Although any format can be fetched, a cache hit needs the stored bytes to decode and parse
    /// as a TotalContent, because its cacheTime sets the freshness limit. Any other content is
    /// logged and fetched again.
    /// </summary>
    private static IEnumerator Query(string url, HttpCommon.SuccessCallback successCallback, bool cache, Action startCallback, WWWForm form = null)
    {
        // Stays empty when caching is off; the write step below is guarded by the same flag.
        string logicUrl = string.Empty;
        if (HttpCommon.Cache)
        {
            //先从缓存中获取协议内容
            logicUrl = HttpCommon.CacheKey(url, form);
            // The same key, prefixed with CACHETIMEKEY, names the PlayerPrefs entry that holds
            // this file's write time.
            string cachePath = Path.Combine(HttpCommon.CacheDirectory, logicUrl);
            if (File.Exists(cachePath))
            {
                byte[] cacheData = File.ReadAllBytes(cachePath);
                try
                {
                    var curProtocol = JsonConvert.DeserializeObject<TotalContent>(SecurityUtil.Decode(cacheData));
                    int writeTime = PlayerPrefsHelper.GetInt(HttpCommon.CACHETIMEKEY + logicUrl);
                    // Worked case: written at 500, now 520, cacheTime 30 gives age 20 < 30, so the
                    // file is served; at 530 it is not. With cache=false the file is never served.
                    if ((HttpCommon.GetTimestamp() - writeTime) < curProtocol.cacheTime && cache)
                    {
                        // An unsent request that only carries the cached bytes in its
                        // downloadHandler.
                        UnityWebRequest uwr = new UnityWebRequest(url);
                        uwr.downloadHandler = new CachedDownloadHandler(cacheData);
                        successCallback?.Invoke(uwr);
                        // Ends the coroutine, so no network request is sent.
                        yield break;
                    }
                }
                catch
                {
                    // Any exception above, including one from successCallback, is logged, and the
                    // method falls through to a network request.
                    PLog.LogError("decode cache data error!!! check configuartion file");
                }
            }
        }
        // Called only when the network is used, just before the request is built.
        startCallback?.Invoke();
        UnityWebRequest unityWebRequest = (form == null) ? UnityWebRequest.Get(url) : UnityWebRequest.Post(url, form);
        unityWebRequest.downloadHandler = new DownloadHandlerBuffer();
        yield return unityWebRequest.SendWebRequest();
        // Failures go to the same callback so the Get and Post lambdas can route them; they are
        // not cached.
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
                // The raw body is stored whenever HttpCommon.Cache is on, whatever the caller's
                // cache flag, together with an int write time.
                File.WriteAllBytes(cachePath, unityWebRequest.downloadHandler.data);
                PlayerPrefsHelper.SetInt(HttpCommon.CACHETIMEKEY + logicUrl, (int)HttpCommon.GetTimestamp());
            }
            successCallback?.Invoke(unityWebRequest);
        }
    }
    #endregion
}
