/*
 * Plays a Spine effect configured by GfxCfg as a sequence of enter, main and leave clips, found by
 * name in the skeleton data. It hides its GameObject when that sequence or a leave ends it.
 * Refresh stores the config, resolves the clips and starts playback, and PlayAnim picks one of
 * three coroutines. Every start or stop goes through StopAllCoroutines, so one sequence runs at a
 * time. Round-bound effects keep looping until PassRound reaches the end round or AutoLeave is
 * called. ReShow restarts a hidden effect with the clips it already has.
 */
using System;
using System.Collections;
using Spine.Unity;
using UnityEngine;

public class EGfxCtrl : MonoBehaviour
{
    #region 字段

    private GfxCfg m_Cfg;
    
    private Transform m_tfView;

    private SkeletonAnimation m_Spine;      //spine第一层
    private Transform m_tfView2;            //spine第二层
    private SkeletonAnimation m_Spine2;     //spine的第二层

    private Spine.Animation m_enterAnim;//进入动画
    private Spine.Animation m_anim;//建筑基本动画
    private Spine.Animation m_leaveAnim;//离开动画

    //第二层动画
    private Spine.Animation m_layer2Anim;

    private float m_duration;

    //跟随of轮次结束关闭。0无关
    private int m_endRound = 0;

    private long m_dataId;

    #endregion

    #region unity

    //unity
    void Awake()
    {
        // A child named view is expected here. view2 is optional, and its Spine is used only when
        // it is found.
        m_tfView = transform.Find("view");
        m_Spine = m_tfView.GetComponent<SkeletonAnimation>();

        m_tfView2 = transform.Find("view2");
        if (m_tfView2)
        {
            m_Spine2 = m_tfView2.GetComponent<SkeletonAnimation>();
        }
    }

    //刷新数据
    public void Refresh(GfxCfg _cfg,int _endRound,float _duration,long _dataId)
    {
        //duration此特效播放时长（多长时间以后清空它）
        m_duration = Mathf.Max(_duration, 0.6f);
        // The duration above is floored at 0.6 s, so 0.2 becomes 0.6. An end round of 0 means the
        // effect is not bound to rounds.
        m_endRound = _endRound;
        m_dataId = _dataId;

        m_Cfg = _cfg;
        
        // InitAnim reads m_Cfg, so the config must be stored before it runs.
        InitAnim();

        PlayAnim();
    }

    private void InitAnim()
    {
        // Clearing first means that a role missing from the config, or a failed check below,
        // leaves that clip null. Its phase is then skipped during playback.
        m_enterAnim = null;
        m_anim = null;
        m_leaveAnim = null;
        m_layer2Anim = null;

        if (m_Spine == null)
        {
            Debug.LogError("m_Spine == null. gfx.name:" + m_Cfg.name + ", cid:" + m_Cfg.id);
            Tips.Instance.ShowHint("请检查特效or配置. gfx.name:" + m_Cfg.name + ", cid:" + m_Cfg.id, eHintType.Info);
            return;
        }

        if (m_Spine.AnimationState == null)
        {
            Debug.LogError("m_Spine.AnimationState. anim == null. gfx.name:" + m_Cfg.name + ", cid:" + m_Cfg.id);
            Tips.Instance.ShowHint("请检查特效or配置. gfx.name:" + m_Cfg.name + ", cid:" + m_Cfg.id, eHintType.Info);
            return;
        }

        if (m_Spine.AnimationState.Data == null)
        {
            Debug.LogError("m_Spine.AnimationState.Data. anim == null. gfx.name:" + m_Cfg.name + ", cid:" + m_Cfg.id);
            Tips.Instance.ShowHint("请检查特效or配置. gfx.name:" + m_Cfg.name + ", cid:" + m_Cfg.id, eHintType.Info);
            return;
        }

        if (m_Spine.AnimationState.Data.SkeletonData == null)
        {
            Debug.LogError("m_Spine.AnimationState.Data.SkeletonData. anim == null. gfx.name:" + m_Cfg.name + ", cid:" + m_Cfg.id);
            Tips.Instance.ShowHint("请检查特效or配置. gfx.name:" + m_Cfg.name + ", cid:" + m_Cfg.id, eHintType.Info);
            return;
        }

        // Clips are listed from the skeleton data asset, and each config name is trimmed before
        // the comparison.
        var _animArr = m_Spine.skeletonDataAsset.GetSkeletonData(false).Animations.ToArray();
        for (int i = 0; i < _animArr.Length; i++)
        {
            var _AnimName = _animArr[i].Name;
            // Matching uses an else-if chain, so one clip name fills only the first matching role.
            if (_AnimName == m_Cfg.enter.Trim())
            {
                m_enterAnim = _animArr[i];
            }
            else if (_AnimName == m_Cfg.animation.Trim())
            {
                m_anim = _animArr[i];
            }
            else if (_AnimName == m_Cfg.leave.Trim())
            {
                m_leaveAnim = _animArr[i];
            }
            else if (m_Spine2 != null && !string.IsNullOrEmpty(m_Cfg.layer2) && _AnimName == m_Cfg.layer2.Trim())
            {
                m_layer2Anim = _animArr[i];
            }
        }
    }

    //播放特效动画
    public void PlayAnim()
    {
        StopAllCoroutines();

        //跟随轮次退出
        if (m_endRound != 0)
        {
            // This path returns before the audio step, so round-bound effects play no sound.
            StartCoroutine("PlayAnimRoundLoop");
            return;
        }
        else if (m_Cfg.isLoop == 1)
        {
            StartCoroutine("PlayAnimLoop");
        }
        else
        {
            StartCoroutine("PlayAnimNotLoop");
        }

        //音效
        if (!string.IsNullOrEmpty(m_Cfg.audio.Trim()))
        {
            SoundManager.Instance.PlaySoundOGG("Sound/" + m_Cfg.audio.Trim());
        }

    }

    //循环动画
    IEnumerator PlayAnimLoop()
    {
        // Holds the main clip for m_duration rather than for its length, then plays the leave
        // clip, and does not hide the object afterwards.
        if (m_enterAnim != null)
        {
            m_Spine.state.SetAnimation(0, m_enterAnim, false);

            yield return new WaitForSeconds(m_enterAnim.Duration);
        }

        if (m_anim != null)
        {
            // Always true here, since PlayAnim starts this coroutine only when isLoop is 1.
            var _isLoop = m_Cfg.isLoop == 1;
            m_Spine.state.SetAnimation(0, m_anim, _isLoop);

            //第二层spine动画
            if (m_Spine2 != null && m_layer2Anim != null)
            {
                // The second layer only gets a clip when the config names one that exists;
                // otherwise it is left as it is.
                m_Spine2.state.SetAnimation(0, m_layer2Anim, _isLoop);
            }

            yield return new WaitForSeconds(m_duration);
        }

        if (m_leaveAnim != null)
        {
            m_Spine.state.SetAnimation(0, m_leaveAnim, false);
            yield return new WaitForSeconds(m_leaveAnim.Duration);
        }
    }

    //非循环结束就隐藏。用于播放一次
    IEnumerator PlayAnimNotLoop()
    {
        if (m_enterAnim != null)
        {
            m_Spine.state.SetAnimation(0, m_enterAnim, false);

            yield return new WaitForSeconds(m_enterAnim.Duration);
        }

        if (m_anim != null)
        {
            var _isLoop = m_Cfg.isLoop == 1;
            m_Spine.state.SetAnimation(0, m_anim, _isLoop);

            //第二层spine动画
            if (m_Spine2 != null && m_layer2Anim != null)
            {
                m_Spine2.state.SetAnimation(0, m_layer2Anim, _isLoop);
            }

            // Unlike the looping path, this main phase waits for the clip's own length. A
            // one-second clip with a five-second m_duration still ends after one second.
            yield return new WaitForSeconds(m_anim.Duration);
        }

        if (m_leaveAnim != null)
        {
            m_Spine.state.SetAnimation(0, m_leaveAnim, false);
            yield return new WaitForSeconds(m_leaveAnim.Duration);
        }

        // Runs after every phase that has a clip, so with no clips resolved the effect hides at
        // once.
        Hide();
    }

    /// <summary>
    /// 循环动画
    /// </summary>
    /// <returns></returns>
    IEnumerator PlayAnimRoundLoop()
    {
        if (m_enterAnim != null)
        {
            m_Spine.state.SetAnimation(0, m_enterAnim, false);

            yield return new WaitForSeconds(m_enterAnim.Duration);
        }

        if (m_anim != null)
        {
            //这是动画的循环播放，不是特效的循环播放
            m_Spine.state.SetAnimation(0, m_anim, true);

            //第二层spine动画
            if (m_Spine2 != null && m_layer2Anim != null)
            {
                m_Spine2.state.SetAnimation(0, m_layer2Anim, true);
            }

            // The coroutine ends after one clip length while Spine keeps the clip looping. The
            // effect stays until PassRound or AutoLeave ends it.
            yield return new WaitForSeconds(m_anim.Duration);
        }
    }

    //2态
    /// <summary>
    /// 通知过去一个轮次。
    /// </summary>
    public void PassRound(int _curRound)
    {
        if (!gameObject.activeSelf)
        {
            // A hidden effect drops its round binding, so later rounds cannot trigger its leave.
            m_endRound = 0;
            return;
        }
        if (m_endRound == 0)
        {
            return;
        }

        // With m_endRound 5, current round 4 gives 5 - 5 = 0 and the effect leaves. Round 3 gives
        // 1 and it keeps playing. Later rounds go negative, are clamped to 0 and also leave.
        int countdownRound = (_curRound + 1);
        int remainingRound = m_endRound - countdownRound;
        if (remainingRound < 0)
        {
            remainingRound = 0;
        }

        //到达
        if (remainingRound <= 0)
        {
            AutoLeave();
        }
    }

    /// <summary>
    /// 2态
    /// </summary>
    public void ReShow(int _endRound, float _duration)
    {

        if (gameObject && !gameObject.activeSelf)
        {
            gameObject.SetActive(true);
        }

        // Keeps the clips resolved by the last Refresh and does not apply the 0.6 s floor to this
        // duration.
        m_duration = _duration;
        m_endRound = _endRound;
        PlayAnim();
    }

    /// <summary>
    /// 离开动画
    /// </summary>
    public void AutoLeave()
    {
        // The running sequence stops first, so it cannot replace the leave clip or hide early.
        StopAllCoroutines();
        //播放leave动画
        if (m_leaveAnim != null)
        {
            Debug.Log("LoadSpineGfx m_leaveAnim.name:" + m_leaveAnim.Name);
            m_Spine.state.SetAnimation(0, m_leaveAnim, false);
            // AutoClose waits for the leave clip's length before hiding, or for zero seconds when
            // there is no leave clip.
            m_duration = m_leaveAnim.Duration;
        }
        else
        {
            m_duration = 0;
        }

        //关闭整个gfx
        if (gameObject.activeSelf)
        {
            StartCoroutine("AutoClose");
        }
    }

    //自动退出协成
    IEnumerator AutoClose()
    {
        yield return new WaitForSeconds(m_duration);

        Hide();
    }

    /// <summary>
    /// 隐藏
    /// </summary>
    public void Hide()
    {

        if (gameObject && gameObject.activeSelf)
        {
            gameObject.SetActive(false);
        }

        // Clearing the round removes the binding, so PassRound ignores this effect until ReShow or
        // Refresh sets a new one.
        m_endRound = 0;
        m_duration = 0;

        StopAllCoroutines();
    }

    public int GetGfxCid()
    {
        // Reads the config stored by Refresh.
        return m_Cfg.id;
    }

    public long GetDataId()
    {
        return m_dataId;
    }

    #endregion
}
