/*
 * Forwards error-level Unity log messages to a web endpoint and sends one-way player step
 * tracking. Awake hooks the threaded log callback and sets the static Instance; the callback,
 * which may run on any thread, queues a post coroutine, and Update starts every queued post on the
 * main thread. Step tracking sends only steps above the highest one already sent, with Start
 * sending step 1. Info, Warn and Error are static wrappers that prefix the message and pass it to
 * Unity's console.
 */
using System;
using System.Collections;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Diagnostics; 
using System.Text;
using UnityEngine;
using UnityEngine.Networking;

public class Log : MonoBehaviour
{
    public static Log Instance = null;
    /// <summary>
    /// Highest step already sent; e.g. after 3, calls with 2 or 3 are dropped and 5 is sent.
    /// </summary>
    private int lastPostStep;
    // Posts waiting for Update to start them on the main thread.
    private ConcurrentQueue<IEnumerator> m_postQueue = new ConcurrentQueue<IEnumerator>();

    void Awake()
    {
        UnityEngine.Debug.Log("日志系统初始化");
        Application.logMessageReceivedThreaded += LogCallback;
        Instance = this;
        lastPostStep = 0;
    }
    
    void Start()
    {
        Instance.PostClientBehaviour(1, "-");
    }

    void Update()
    {
        while (m_postQueue.TryDequeue(out IEnumerator post))
        {
            StartCoroutine(post);
        }
    }

    public static void Info(string _str)
    {
        string strMessage = "[Info] " + _str;        
        UnityEngine.Debug.Log(strMessage);
    }

    public static void Warn(string _str)
    {
        string strMessage = "[Warn] " + _str;        
        UnityEngine.Debug.LogWarning(strMessage);
    }

    public static void Error(string _str)
    {
        string strMessage = "[Error] " + _str;
        UnityEngine.Debug.LogError(strMessage);
    }

    public void LogCallback(string _log, string _stackTrace, LogType _type)
    {
        // Only Error, Assert and Exception go on; this early return also keeps the Debug.Log calls
        // made below from feeding back into this callback.
        if (_type == LogType.Warning || _type == LogType.Log)
        {
            return;
        }

        UnityEngine.Debug.Log("Game.Instance.GetNet().m_isDisposing:" + Game.Instance.GetNet().m_isDisposing);

        // With no server connection the message is dropped, not held for later.
        if (!Game.Instance.GetNet().GetServer().IsConnect())
        {
            return;
        }

        // Queued for Update, since gameObject and StartCoroutine are for the main thread only; an
        // inactive Log starts its posts once it is active again.
        m_postQueue.Enqueue(PostLog(_log, _stackTrace, _type));
    }

    IEnumerator PostLog(string _log, string _stackTrace, LogType _type)
    {
        yield return 0;

        string url = Define.WEB_ROOT + "/api/log/logadd";
        WWWForm form = new WWWForm();
        form.AddField("_time", "13232323232");
        form.AddField("_sign", "ddddddd");
        form.AddField("pid", PlayerPrefs.GetString("pid"));
        form.AddField("group_id", PlayerPrefs.GetString("groupId"));
        form.AddField("server_id", PlayerPrefs.GetString("serverId"));
        form.AddField("channel_id", PlayerPrefs.GetString("channelId"));
        form.AddField("title", _log);
        form.AddField("content", _stackTrace);        
        form.AddField("type", 0);
        form.AddField("step", (int)_type);
        using (UnityWebRequest webReq = UnityWebRequest.Post(url, form))
        {
            webReq.timeout = 10;
            yield return webReq.SendWebRequest();

            // Decoding the UTF-8 bytes as ASCII turns every byte above 127 into '?', so a
            // character like é shows as ??.
            byte[] bytes = Encoding.UTF8.GetBytes(webReq.downloadHandler.text);
            string str = Encoding.ASCII.GetString(bytes);
            if (webReq.isHttpError || webReq.isNetworkError)
            {
                UnityEngine.Debug.Log("[Error]" + webReq.error + "\n" + str);
            }
        }
    }

    //玩家行为追踪
    //_step:行为的步骤，这个是根据运营策划要统计玩家进入游戏什么步骤，流失，写死在游戏中的步骤。
    //_stepParams:附属参数，比如统计场景加载的话，你可以填场景名字。
    public void PostClientBehaviour(int _step, string _stepParams="-")
    {
        if (_step <= lastPostStep)
            return;

        lastPostStep = _step;
        StartCoroutine(PostClientBehaviourCoroutine(_step, _stepParams));
    }

    IEnumerator PostClientBehaviourCoroutine(int _step, string _stepParams)
    {
        yield return 0;

        string url = Define.WEB_ROOT + "/api/action/index";
        string strJson = "{";

        // A stored value that is not an integer makes Convert.ToInt32 throw, which ends the
        // coroutine before anything is sent.
        strJson += "\"group_id\":" + Convert.ToInt32(PlayerPrefs.GetString("groupId", "0")) + ",";
        strJson += "\"channel_id\":" + Convert.ToInt32(PlayerPrefs.GetString("channelId", "0")) + ",";
        strJson += "\"version\":\"" + GameVersion.GetVersionNumber() + "\",";
        // uid and pid go in without quotes, so the stored text must already be a JSON number.
        strJson += "\"uid\":" + PlayerPrefs.GetString("uid", "0") + ",";
        strJson += "\"pid\":" + PlayerPrefs.GetString("pid", "0") + ",";
        strJson += "\"step\":" + _step + ",";
        // The parameter is placed between quotes as is, so it must not hold a double quote or
        // backslash.
        strJson += "\"stepParams\":\"" + _stepParams + "\"";

        strJson += "}";

        // The same time value fills _time and goes into the signed string, so both describe one
        // moment.
        long timeExpire = TimeManager.Instance.curTime;

        Dictionary<string, string> dic = new Dictionary<string, string>();
        dic["_time"] = timeExpire.ToString();
        dic["_action"] = "playerTrace";
        dic["_data"] = strJson;
        dic["_sign"] = MD5.Encryption("SIGN_KEY_PLACEHOLDER" + timeExpire, true);
        HttpJson.HttpJsonPost(Instance, url, dic);
    }
}
