/*
 * Draws two progress bars, one per player, from LoadingMulte's counters each frame, and also
 * drives the load. Each time the panel is shown it starts a coroutine that feeds 100 steps into
 * LoadingMulte, one roughly every 0.01 seconds. While enabled it listens for LoadingPlayersStart
 * and reports the players' load end straight back to LoadingMulte.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class LoadingMulteUI : UIBase
{
    public Text txtTip;
    public Slider sdProcess1; //进度条
    public Text txtProcess1;  // 进度文字
    public Slider sdProcess2; //进度条
    public Text txtProcess2;  // 进度文字

    void Awake()
    {
        // Widgets are found by child path, so the hierarchy must hold txtTip, Player1/sdProcess
        // and Player2/sdProcess, each slider with a Text child.
        txtTip = transform.Find("txtTip").GetComponent<Text>();
        sdProcess1 = transform.Find("Player1/sdProcess").GetComponent<Slider>();
        txtProcess1 = sdProcess1.transform.Find("Text").GetComponent<Text>();
        sdProcess2 = transform.Find("Player2/sdProcess").GetComponent<Slider>();
        txtProcess2 = sdProcess2.transform.Find("Text").GetComponent<Text>();
    }

    // Runs on every show (not only the first, as Start would), so a reused panel feeds its steps again.
    private void OnEnable()
    {
        // Both bars show the empty state until Update reads real values.
        UpdateProcess(0,0, sdProcess1, txtProcess1);
        UpdateProcess(0,0, sdProcess2, txtProcess2);
        // Unity stops a coroutine when its object is disabled, so the count is reset here and a
        // re-shown panel feeds a full 100 steps again.
        tempStep = 0;
        StartCoroutine("VirtualLoadSceneProcess", 100);
        Inform<int, int, long>.Listen(eInfomId.LoadingPlayersStart, OnLoadingStartPlayer);
    }

    private void OnDisable()
    {
        // Removed on hide so a hidden panel no longer answers LoadingPlayersStart.
        Inform<int, int, long>.Cancel(eInfomId.LoadingPlayersStart, OnLoadingStartPlayer);
    }

    void Update()
    {
        int valCur = LoadingMulte.Instance.m_loading1.m_stepCur;
        int valMax = LoadingMulte.Instance.m_loading1.m_stepMax;
        UpdateProcess(valCur, valMax, sdProcess1, txtProcess1);
        // Player two's bar follows its own progress.
        UpdateProcess(LoadingMulte.Instance.m_loading2.m_stepCur, LoadingMulte.Instance.m_loading2.m_stepMax, sdProcess2, txtProcess2);
    }

    void UpdateProcess(int _valCur, int _valMax, Slider _sdProcess, Text _txtProcess)
    {
        // A zero maximum shows 0% and the tip instead of dividing by zero.
        if (_valMax <= 0)
        {
            txtTip.text = "小贴士:用手机玩游戏更自由哦用手机玩游戏更自由哦用手机玩游戏更自由哦用手机玩游戏更自由哦更自由哦更自由哦更自由哦更自由哦更自由哦";
            _sdProcess.value = 0;
            _txtProcess.text = "0%";
            return;
        }

        // Integer percent: 50 of 101 gives 5000 / 101 = 49, while the label shows 50/101.
        int val = _valCur * 100 / _valMax;
        _sdProcess.value = val;
        _txtProcess.text = string.Format("{0}/{1}", _valCur, _valMax);
    }

    private int tempStep = 0;
    IEnumerator VirtualLoadSceneProcess(int _stepLoadScene)
    {
        Debug.Log("==>> VirtualLoadSceneProcess");
        // The first step waits one frame.
        yield return 0;
        while (tempStep < _stepLoadScene)
        {
            // WaitForSeconds resumes on a later frame, so at most one step runs per frame and the
            // 100 steps take longer at low frame rates.
            yield return new WaitForSeconds(0.01f);
            tempStep++;
            LoadingMulte.Instance.VirtualResLoadProcess();
        }
    }


    private void OnLoadingStartPlayer(int _loadingType, int _battleType, long _battleId)
    {
        Debug.Log("OnLoadingStartPlayer");
        // Replies at once; no per-player work happens between start and finish here.
        LoadingMulte.Instance.OnLoadingPlayerEnd();
    }
}
