/*
 * Tracks a two-player loading screen as two step counters that advance together, and finishes the
 * load once both reach their maximum. Start resets the counters, asks SceneMgr for the scene,
 * shows LoadingMulteUI and, when waiting for data, listens for LoadingGetData. The panel's
 * coroutine then calls VirtualResLoadProcess for up to 100 steps, and in wait mode the data
 * message supplies the last step. End hides the panel and dispatches LoadingFinished with the
 * scene name.
 */
using UnityEngine;

public class LoadingMulte
{
    public static readonly LoadingMulte Instance = new LoadingMulte();

    public LoadingSigle m_loading1;     // 玩家1的loading进度
    public LoadingSigle m_loading2;     // 玩家2的loading进度

    public bool m_isWaitData;           // 是否等待其它玩家的loading进度  true: 最慢的玩家的loading进度
    private bool m_isLoading;

    private string m_loadSceneName;     // 即将要加载的场景名
    public int m_stepLoadScene = 100;        // 加载场景进度

    //** 类似单机BeginLoding接口，两个玩家的loading进度
    public void Start(string _scene, bool _isWaitData)
    {
        // A second Start while a load is running is ignored, so counters and listeners are not
        // reset mid-load.
        if (m_isLoading)
            return;

        m_isLoading = true;
        // Cleared here because End needs two calls per load before it completes.
        m_endingCount = 0;
        m_isWaitData = _isWaitData;
        m_loading1 = new LoadingSigle();
        m_loading2 = new LoadingSigle();

        m_loading1.m_stepCur = 0;
        m_loading2.m_stepCur = 0;

        int sceneStep = 100;
        m_loadSceneName = _scene;
        SceneMgr.Instance.LoadScene(m_loadSceneName);
        m_loading1.m_stepMax = sceneStep;
        m_loading2.m_stepMax = sceneStep;

        if (m_isWaitData)
        {
            // One extra step per player that only the server data message can supply: 100 virtual
            // steps reach 100/101, and OnGetServerData brings both to 101/101.
            m_loading1.m_stepMax += 1;
            m_loading2.m_stepMax += 1;
            Inform<int>.Listen(eInfomId.LoadingGetData, OnGetServerData);
        }
        UIManager.Instance.ShowInChild<LoadingMulteUI>(UIManager.Instance.m_NodeLoading);
    }

    public void StepAdd(int _stepOffset = 1)
    {
        // A step after the end (a late data message) is dropped, so End and LoadingFinished run once.
        if (!m_isLoading)
        {
            return;
        }
        m_loading1.m_stepCur += _stepOffset;
        // Both counters get the same offsets and the same maximum, so they reach the end in the
        // same call, and the two End calls bring m_endingCount to 2.
        if (m_loading1.m_stepCur >= m_loading1.m_stepMax)
        {
            // Clamped so an offset larger than the remaining steps cannot show past the maximum,
            // e.g. 99 + 5 on a max of 100 shows 100.
            m_loading1.m_stepCur = m_loading1.m_stepMax;
            Instance.End();
        }
        m_loading2.m_stepCur += _stepOffset;
        if (m_loading2.m_stepCur >= m_loading2.m_stepMax)
        {
            m_loading2.m_stepCur = m_loading2.m_stepMax;
            Instance.End();
        }
    }

    public void OnGetServerData(int _type)
    {
        // Only the Pvp type on these two scene names adds the step; any other type or scene leaves
        // the load waiting at its last step.
        if (_type == (int)FSBattleType.Pvp && m_loadSceneName == "BattlePve2")
        {
            StepAdd(1);
        }
        else if (_type == (int)FSBattleType.Pvp && m_loadSceneName == "BattlePvp1")
        {
            StepAdd(1);
        }
    }
    

    public void LoadingPlayersStart(int _loadingType, int _battleType, long _battleId)
    {
        Debug.Log("LoadingPlayersStart, _loadingType:" + _loadingType);
        // Only Pvp dispatches; LoadingMulteUI answers LoadingPlayersStart by calling
        // OnLoadingPlayerEnd, which dispatches LoadingPlayersFinished.
        if (_loadingType == (int)FSBattleType.Pvp)
        {
            Debug.Log("可以开始加载玩家资源了.");
            Inform<int, int, long>.Dispatch(eInfomId.LoadingPlayersStart, _loadingType, _battleType, _battleId);
        }
    }

    public void LoadingPlayersFinished(int _loadingType, int _battleType, long _playerId)
    {
        Debug.Log("LoadingPlayersFinished, _loadingType:" + _loadingType);
        if (_loadingType == (int)FSBattleType.Pvp)
            Debug.Log("XX玩家加载等待消息完成.");
    }


    private int m_endingCount;
    public void End()
    {
        m_endingCount++;
        if (m_endingCount < 2)     //多人LoadingMulteUI处于不同场景时UI对象阻断，此处需要同时满足条件才能继续
            return;

        // Cancels the listener that Start added only in this mode, so the pair stays matched.
        if(m_isWaitData)
            Inform<int>.Cancel(eInfomId.LoadingGetData, OnGetServerData);

        UIManager.Instance.Hide<LoadingMulteUI>();
        // Cleared before dispatching, so a LoadingFinished handler may call Start again.
        m_isLoading = false;
        Inform<string>.Dispatch(eInfomId.LoadingFinished, m_loadSceneName);
    }

    /// <summary>
    /// Entry point for the panel's coroutine; each call is one step for both players.
    /// </summary>
    public void VirtualResLoadProcess(int _stepOffset = 1)
    {
        StepAdd(_stepOffset);
    }

    public void OnLoadingPlayerEnd()
    {
        Debug.Log("OnLoadingPlayerEnd XX玩家资源加载完成了.");
        Inform.Dispatch(eInfomId.LoadingPlayersFinished);
    }
}
