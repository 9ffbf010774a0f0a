using System.Collections.Generic;
using Spine.Unity;
using UnityEngine;

/// <summary>
/// Plays an actor's state clips (named per state in its ModelCfg). Idle and walk loop; the other
/// states play once, and m_isHandleState stays true until such a clip has ended.
/// </summary>
public class EHeroStateMachine : MonoBehaviour
{
    /// <summary>
    /// The state queued after a one-shot state; idle, walk, death and leave have none, so every
    /// chain ends.
    /// </summary>
    public static readonly Dictionary<eHeroState, eHeroState> AUTO_NEXT_STATE_DIC = new Dictionary<eHeroState, eHeroState>
    {
        { eHeroState.enter, eHeroState.idle },
        { eHeroState.attack1, eHeroState.idle },
        { eHeroState.attack2, eHeroState.idle },
        { eHeroState.cast1, eHeroState.idle },
        { eHeroState.cast2, eHeroState.idle },
        { eHeroState.cast3, eHeroState.idle },
        { eHeroState.hurt, eHeroState.idle },
    };

    public SkeletonAnimation skeletonAnimation;
    public bool m_isHandleState;

    private readonly Dictionary<eHeroState, Spine.Animation> m_stateAnims = new Dictionary<eHeroState, Spine.Animation>();
    private Spine.TrackEntry m_handleEntry;

    // The actor starts in its enter state (EHeroAtorCtrl.Awake): its clip plays first, and idle is
    // queued to follow once it has ended.
    void Start()
    {
        var owner = GetComponent<EHeroAtorCtrl>();
        if (owner != null && skeletonAnimation != null)
        {
            PlayAnimationForState(eHeroState.enter, 0, owner);
            owner.InitStateIdle();
        }
    }

    public void InitAnimationFromCfg(ModelCfg cfg)
    {
        m_stateAnims.Clear();
        var data = skeletonAnimation.skeletonDataAsset.GetSkeletonData(false);
        if (data == null)
        {
            return;
        }
        string[] clips = { cfg.enter, cfg.idle, cfg.walk, cfg.attack1, cfg.attack2, cfg.cast1, cfg.cast2, cfg.cast3, cfg.hurt, cfg.death, cfg.leave };
        for (int i = 0; i < clips.Length; i++)
        {
            if (string.IsNullOrEmpty(clips[i]) || string.IsNullOrEmpty(clips[i].Trim()))
            {
                continue;
            }
            var anim = data.FindAnimation(clips[i].Trim());
            if (anim == null)
            {
                Debug.LogWarning("EHeroStateMachine: no clip '" + clips[i] + "' for " + (eHeroState)i + ". model:" + cfg.name);
                continue;
            }
            m_stateAnims[(eHeroState)i] = anim;
        }
    }

    /// <summary>
    /// The state clip's length in seconds, 0 when the state has no clip.
    /// </summary>
    public float GetStateAnimationDuration(eHeroState state)
    {
        return m_stateAnims.TryGetValue(state, out var anim) ? anim.Duration : 0f;
    }

    public void PlayAnimationForState(eHeroState state, int trackIndex, EHeroAtorCtrl owner)
    {
        m_handleEntry = null;
        m_isHandleState = false;
        if (!m_stateAnims.TryGetValue(state, out var anim))
        {
            Debug.LogWarning("EHeroStateMachine: state without clip: " + state + " go:" + owner.name);
            return;
        }
        bool loop = state == eHeroState.idle || state == eHeroState.walk;
        var entry = skeletonAnimation.AnimationState.SetAnimation(trackIndex, anim, loop);
        if (!loop)
        {
            m_handleEntry = entry;
            m_isHandleState = true;
            entry.Complete += e =>
            {
                if (m_handleEntry == e)
                {
                    m_handleEntry = null;
                    m_isHandleState = false;
                }
            };
        }
    }
}
