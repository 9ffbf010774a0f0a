/*
 * Single-player version of the loading panel: shows one bar from Loading.Instance's counters each
 * frame and, each time it is shown, runs a coroutine that feeds 100 steps into Loading.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class LoadingUI : UIBase
{
    public Text txtTip;
    public Slider sdProcess;//进度条
    public Text txtProcess; // 进度文字

    void Awake()
    {
        txtTip = transform.Find("txtTip").GetComponent<Text>();
        sdProcess = transform.Find("sdProcess").GetComponent<Slider>();
        txtProcess = sdProcess.transform.Find("Text").GetComponent<Text>();
    }

    // Runs on every show (not only the first, as Start would), so a reused panel feeds its steps again.
    private void OnEnable()
    {
        UpdateProcess(0,0);
        // Unity stops coroutines when the object is disabled, so the counter restarts from zero on
        // each show.
        tempStep = 0;
        StartCoroutine("VirtualLoadSceneProcess", 100);
    }

    void Update()
    {
        int valCur = Loading.Instance.m_stepCur;
        int valMax = Loading.Instance.m_stepMax;
        UpdateProcess(valCur, valMax);
    }

    void UpdateProcess(int _valCur, int _valMax)
    {
        // With no maximum yet, the panel shows 0% and the tip, avoiding a division by zero.
        if (_valMax <= 0)
        {
            txtTip.text = "小贴士:用手机玩游戏更自由哦用手机玩游戏更自由哦用手机玩游戏更自由哦用手机玩游戏更自由哦更自由哦更自由哦更自由哦更自由哦更自由哦";
            sdProcess.value = 0;
            txtProcess.text = "0%";
            return;
        }

        // Integer percent, e.g. 37 of 100 gives 37, while the label shows 37/100.
        int val = _valCur * 100 / _valMax;
        sdProcess.value = val;
        txtProcess.text = string.Format("{0}/{1}", _valCur, _valMax);
    }

    private int tempStep = 0;
    IEnumerator VirtualLoadSceneProcess(int _stepLoadScene)
    {
        Debug.Log("==>> VirtualLoadSceneProcess");
        yield return 0;
        while (tempStep < _stepLoadScene)
        {
            // At most one step per frame, each at least 0.01 seconds after the last.
            yield return new WaitForSeconds(0.01f);
            tempStep++;
            Loading.Instance.VirtualResLoadProcess();
        }
    }
}
