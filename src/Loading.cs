/*
 * Singleton that tracks load progress as a step count. Start is ignored while a load is running;
 * otherwise it resets the count, asks SceneMgr to load the scene, sets the target to 100 steps
 * plus one when server data is awaited, and shows LoadingUI. StepAdd and VirtualResLoadProcess
 * advance the count, and reaching the target calls End, which hides the UI, clears the running
 * flag and sends LoadingFinished with the scene name.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

/// <summary>
/// 加载进度
/// </summary>
public class Loading
{
    public readonly static Loading Instance = new Loading();

    // 累计进度
    public int m_stepMax = 100;
    public int m_stepLoadScene = 100;
    public int m_stepCur = 0;               // 已完成进度
    public bool m_isWaitData = false;       // 是否等待服务器数据
    bool m_isLoading = false;
    string m_loadSceneName;                 // 等待加载的场景名

    public void Start(string _scene, bool _isWaitData)
    {
        if (this.m_isLoading)
        {
            return;
        }

        this.m_isLoading = true;
        this.m_isWaitData = _isWaitData;
        this.m_stepCur = 0;

        int allStepCnt = 100;
        this.m_loadSceneName = _scene;
        SceneMgr.Instance.LoadScene(this.m_loadSceneName);
        this.m_stepMax = allStepCnt;

        if (this.m_isWaitData)
        {
            // With data awaited the target is 101: 100 steps cover the scene part and the extra
            // step comes from OnGetServerData.
            this.m_stepMax++;
        }
        UIManager.Instance.ShowInChild<LoadingUI>(UIManager.Instance.m_NodeLoading);

    }

    public void StepAdd(int _stepOffset = 1)
    {
        // A step after the end (a late data message) is dropped, so End and LoadingFinished run once.
        if (!this.m_isLoading)
        {
            return;
        }
        this.m_stepCur += _stepOffset;
        if (m_stepCur >= m_stepMax)
        {
            Instance.End();
        }
    }

    public void OnGetServerData(int _type)
    {
        // Only message type 101 arriving while BattlePve1 is loading counts as that step.
        if (_type == 101 && this.m_loadSceneName == "BattlePve1")
        {
            this.StepAdd(1);
        }   
    }

    public void End()
    {
        if (this.m_isWaitData)
        {
            Inform<int>.Cancel(eInfomId.LoadingGetData, OnGetServerData);
        }

        UIManager.Instance.Hide<LoadingUI>();
        this.m_isLoading = false;
        Inform<string>.Dispatch(eInfomId.LoadingFinished, m_loadSceneName);
    }


    /// <summary>
    /// 假加载进度
    /// </summary>
    public void VirtualResLoadProcess(int _stepOffset = 1)
    {
        this.StepAdd(_stepOffset);
    }
}

public class LoadingSigle
{
    // 累计进度
    public int m_stepMax = 100;

    public int m_stepCur = 0;               // 已完成进度

}
