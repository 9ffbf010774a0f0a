/*
 * A Spine-animated hero actor that holds a queue of animation states and moves, turns and re-skins
 * its shadow on request. Awake wires the child nodes, collider and state machine. RefreshCfg then
 * sizes and places the model from a ModelCfg. SetState and the movement calls only enqueue states
 * or set targets. Update drains one queued state per frame, when the EHeroStateMachine is not
 * busy, and steps rotation and X/Y walking toward their targets. While walking it requests walk or
 * idle after each step.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Spine.Unity;

public class EHeroAtorCtrl : MonoBehaviour
{
    //主节点
    public Transform m_tfTf;

    //模型节点
    private Transform m_tfModel;
    //顶部节点
    public Transform m_tfTop;
    //中部节点
    public Transform m_tfMid;
    //底部节点
    public Transform m_tfBottom;

    //影子节点
    public Transform m_tfShadow;
    //影子渲染器
    public MeshRenderer m_srShadow;

    /// <summary>
    /// Config last applied by RefreshCfg, which must run before any animation because it also
    /// initialises the state machine's animations.
    /// </summary>
    public ModelCfg m_modelCfg;

    public SkeletonAnimation m_SkeletonAnim;

    public EHeroStateMachine m_stateMachineHandle;
    /// <summary>
    /// Model height in config units with the model scale applied. For example, sizeH 150 and scale
    /// 20 give floor(150 * 120 / 100) = 180.
    /// </summary>
    public int m_sizeH;

    //上一个状态
    private eHeroState previousState;
    //当前状态
    private eHeroState currentState;
    //所有待处理状态
    private Queue<eHeroState> m_needHandleStateLst;
    //动画时长数据
    private Dictionary<string, float> m_animClipsLength;

    //是否需要运动
    private bool m_isNeedRotateY;
    /// <summary>
    /// Rotation target in degrees, compared against Unity's localEulerAngles.y, which Unity reports
    /// within 0 to 360.
    /// </summary>
    private float m_tfRotateYTarget;
    private float m_rotateSpeed;

    private bool m_isNeedWalkX;
    private float m_walkTargetX;
    private float m_walkSpeedX;

    private bool m_isNeedWalkY;
    private float m_walkTargetY;
    private float m_walkSpeedY;


	/// <summary>
	/// Awake expects children named tf, tf/tfTop, tf/tfMid, tf/tfBottom, tf/tfBottom/shadow and
	/// tf/model. A missing one leaves a null reference that throws on its first use here.
	/// </summary>
	void Awake()
    {
        m_tfTf = transform.Find("tf");
        m_tfTop = transform.Find("tf/tfTop");
        m_tfMid = transform.Find("tf/tfMid");
        m_tfBottom = transform.Find("tf/tfBottom");
        m_tfShadow = m_tfBottom.Find("shadow");
        m_srShadow = m_tfShadow.GetComponent<MeshRenderer>();

        m_tfModel = m_tfTf.Find("model");
        m_tfModel.tag = "hero";
        m_tfModel.gameObject.layer = 2;

        // The collider is added in code, so each Awake adds one more CapsuleCollider to the model
        // object.
        var collider = m_tfModel.gameObject.AddComponent<CapsuleCollider>();
        collider.center = new Vector3(0f, 0.6f, 0f);
        collider.radius = 0.55f;
        collider.height = 1.4f;

        m_SkeletonAnim = m_tfModel.GetComponent<SkeletonAnimation>();
        m_stateMachineHandle = transform.GetComponent<EHeroStateMachine>();
        // The state machine plays animations on this skeleton, so it must be assigned before any
        // state is handled.
        m_stateMachineHandle.skeletonAnimation = m_SkeletonAnim;


        // Both states start equal, and UpdateState keeps them equal after every change.
        previousState = eHeroState.enter;
        currentState = eHeroState.enter;

        m_needHandleStateLst = new Queue<eHeroState>();

        
    }
		
	
	public void InitStateIdle()
    {
        SetState((int)eHeroState.idle);
    }

    public void RefreshCfg( ModelCfg _cfg)
    {
        m_modelCfg = _cfg;

        // Scale is stored as a percentage delta. Scale 20 gives 1.2 on X and Y, while Z stays 1.
        transform.localRotation = Quaternion.Euler(Vector3.zero);

        var modelScale = (100 + m_modelCfg.scale) / 100f;
        m_tfTf.localScale = new Vector3(modelScale, modelScale, 1f);
        // Offsets are in hundredths of a unit, so offsetX 50 gives 0.5.
        m_tfTf.localRotation = Quaternion.Euler(-52, 0, 0);

        var offsetX = m_modelCfg.offsetX / 100f;

        var offsetY = m_modelCfg.offsetY / 100f;

        m_tfTf.localPosition = new Vector3(offsetX, offsetY);
        m_sizeH = Mathf.FloorToInt(m_modelCfg.sizeH * (m_modelCfg.scale + 100) / 100f);

        // Top and mid use the unscaled height because they are children of tf, whose scale already
        // multiplies their local positions.
        var topY = m_modelCfg.sizeH / 100f;
        var midY = topY / 2f;
        m_tfTop.localPosition = new Vector3(0f, topY);
        m_tfMid.localPosition = new Vector3(0f, midY);

        m_stateMachineHandle.InitAnimationFromCfg(m_modelCfg);

    }

    /// <summary>
    /// The dictionary is created on first request, and callers fill it through the returned
    /// reference.
    /// </summary>
    public Dictionary<string, float> GetAnimClipsLength()
    {
        if (null == m_animClipsLength)
            m_animClipsLength = new Dictionary<string, float>();

        return m_animClipsLength;
    }

    [XLua.LuaCallCSharp(XLua.GenFlag.No)]
    public void PlayRotateY(float _rotateY, float _speed)
    {
        m_isNeedRotateY = true;
        m_tfRotateYTarget = _rotateY;
        m_rotateSpeed = _speed;
    }

    [XLua.LuaCallCSharp(XLua.GenFlag.No)]
    public void PlayMoveX(float _targetX, float _speed)
    {
        m_isNeedWalkX = true;
        m_walkTargetX = _targetX;
        m_walkSpeedX = _speed;
    }

    [XLua.LuaCallCSharp(XLua.GenFlag.No)]
    public void PlayMoveY(float _targetY, float _speed)
    {
        m_isNeedWalkY = true;
        m_walkTargetY = _targetY;
        m_walkSpeedY = _speed;
    }

	void Update ()
    {

        // At most one queued state is applied per frame, so a chain of queued states plays out
        // over several frames.
        if (m_needHandleStateLst.Count > 0)
            HandleStateQue();

        if(m_isNeedRotateY)
        {
            var rotateY = transform.localEulerAngles;
            var dY = (m_rotateSpeed * Time.deltaTime) + rotateY.y;

            // A positive speed counts up and stops once past the target. A zero or negative speed
            // takes the other branch and stops once below it. On overshoot the angle snaps to the
            // target and rotation ends.
            if(m_rotateSpeed > 0)
            {
                if (dY > m_tfRotateYTarget)
                {
                    dY = m_tfRotateYTarget;
                    m_isNeedRotateY = false;
                }
            }
            else
            {
                if (dY < m_tfRotateYTarget)
                {
                    dY = m_tfRotateYTarget;
                    m_isNeedRotateY = false;
                }
            }

            transform.localEulerAngles = new Vector3(rotateY.x, dY, rotateY.z);
        }

        // Movement speed is scaled by 4 on both axes. For example, speed 1.5 at dt 0.02 moves 0.12
        // per frame, so a walk from x 2 to target 5 snaps to 5 on the frame it passes it.
        if (!m_isNeedWalkX && !m_isNeedWalkY)
            return;

        if (m_isNeedWalkX)
        {
            // Speed is taken as a magnitude times 4. Its sign picks the direction, and zero falls
            // to the negative branch. The walk is in the parent's space, the space of the arrival
            // test, whichever way the actor faces.
            var walkSpeed = Mathf.Abs(m_walkSpeedX) * 4;

            if(m_walkSpeedX > 0)
            {
                transform.localPosition += Vector3.right * walkSpeed * Time.deltaTime;
                var posX = transform.localPosition.x;
                if(posX > m_walkTargetX)
                {
                    posX = m_walkTargetX;
                    transform.localPosition = new Vector3(posX, transform.localPosition.y, transform.localPosition.z);
                    m_isNeedWalkX = false;
                }

                // Walk is requested while either axis is still moving and idle once both are done.
                // SetState drops the request only when it matches the state already applied.
                var state = m_isNeedWalkX || m_isNeedWalkY ? eHeroState.walk : eHeroState.idle;
                SetState((int)state);
            }
            else
            {
                transform.localPosition += Vector3.left * walkSpeed * Time.deltaTime;
                var posX = transform.localPosition.x;
                if (posX < m_walkTargetX)
                {
                    posX = m_walkTargetX;
                    transform.localPosition = new Vector3(posX, transform.localPosition.y, transform.localPosition.z);
                    m_isNeedWalkX = false;
                }

                var state = m_isNeedWalkX || m_isNeedWalkY ? eHeroState.walk : eHeroState.idle;
                SetState((int)state);
            }
        }

        if(m_isNeedWalkY)
        {
            var walkSpeed = Mathf.Abs(m_walkSpeedY) * 4;

            if (m_walkSpeedY > 0)
            {
                transform.localPosition += Vector3.up * walkSpeed * Time.deltaTime;
                var posY = transform.localPosition.y;
                if (posY > m_walkTargetY)
                {
                    posY = m_walkTargetY;
                    transform.localPosition = new Vector3(transform.localPosition.x, posY, transform.localPosition.z);
                    m_isNeedWalkY = false;
                }

                var state = m_isNeedWalkX || m_isNeedWalkY ? eHeroState.walk : eHeroState.idle;
                SetState((int)state);
            }
            else
            {
                transform.localPosition += Vector3.down * walkSpeed * Time.deltaTime;
                var posY = transform.localPosition.y;
                if (posY < m_walkTargetY)
                {
                    posY = m_walkTargetY;
                    transform.localPosition = new Vector3(transform.localPosition.x, posY, transform.localPosition.z);
                    m_isNeedWalkY = false;
                }

                var state = m_isNeedWalkX || m_isNeedWalkY ? eHeroState.walk : eHeroState.idle;
                SetState((int)state);
            }
        }
	}


    /// <summary>
    /// 切换状态
    /// 其实就是给m_needHandleStateLst发出一个处理状态的信号
    /// </summary>
    /// <param name="_newState"></param>
    public float SetState(int _newState)
    {
        // currentState changes only when the queue is drained, so a request can be enqueued again
        // while an equal one still waits. 0.1 is returned as the duration when the state is
        // unchanged.
        if (_newState == (int)currentState)
            return 0.1f;

        PushBackToHandleLst((eHeroState)_newState);

        // The duration covers only the requested state, not the automatic follow-ups enqueued
        // below.
        var duration = m_stateMachineHandle.GetStateAnimationDuration((eHeroState)_newState);
        // This follows the AUTO_NEXT_STATE_DIC chain, enqueuing each successor in order, until a
        // state has no successor. It stops early if the applied state is death.
        while(EHeroStateMachine.AUTO_NEXT_STATE_DIC.ContainsKey((eHeroState)_newState))
        {
            var autoNextState = EHeroStateMachine.AUTO_NEXT_STATE_DIC[(eHeroState)_newState];
            if(eHeroState.death == currentState) //死亡后, 不再自动插入任何表现
            {
                Debug.Log("死亡后, 不自动插入任何动画. autoNextState:" + autoNextState.ToString());
                break;
            }
            PushBackToHandleLst(autoNextState);
            _newState = (int)autoNextState;
        }

        return duration;

    }

    public void PushBackToHandleLst(eHeroState _newState)
    {
        m_needHandleStateLst.Enqueue(_newState);
    }

    public void UpdateState(eHeroState _newState)
    {
        if (_newState == currentState)
            return;

        currentState = _newState;

        // Because previousState always equals currentState on entry, this is true whenever the
        // early return was passed.
        var stateChanged = currentState != previousState;
        previousState = currentState;

        if (stateChanged)
            HandleStateChanged();
    }

  
    private void HandleStateQue()
    {
        // The state machine's busy flag holds queued states back until the current animation
        // handling finishes.
        if (m_stateMachineHandle.m_isHandleState)
            return;

        if (m_needHandleStateLst.Count == 0)
            return;

        var newState = m_needHandleStateLst.Dequeue();

        UpdateState(newState);
    }

    private void HandleStateChanged()
    {
        m_stateMachineHandle.PlayAnimationForState(currentState,0, this);
    }

    public void ShowSelected(bool isSelected)
    {
        // The shadow material is loaded again on every call, chosen by selection.
        var mat = isSelected ? 
            ResourcesManager.Instance.loader.LoadMaterial("Materials/Battle/mat_shadow_select") : 
            ResourcesManager.Instance.loader.LoadMaterial("Materials/Battle/mat_shadow_normal");

        m_srShadow.material = mat;
    }
}
