/*
 * Turns left-mouse input on the battle camera into callbacks. A press starts a drag; during it,
 * each frame casts a ray from the cursor and reports a newly hovered tagged object. A release
 * casts once more and reports the hit point and object, unless the pointer is over UI. The
 * component also plays the camera's entry animation and passes the end of that animation to a
 * callback.
 */
using System;
using UnityEngine;
using UnityEngine.EventSystems;
using XLua;

public class BattleCameraMouseCtrl : MonoBehaviour
{
    //所依附的camera
    public Camera m_Camera;
    public Animator m_Animator;

    //回调，多个执行并列
    public Action<Vector3, GameObject> m_OnMouseLeftUp;
    public Action<GameObject> m_OnPointGoCall;
    public Action m_OnBattleCameraEnterCall;

    GameObject m_LastPointGo;

    //按下以后到松开
    public bool m_isOnTouch;

    /// <summary>
    /// Callbacks are added with +=, so calling Init twice with the same handler makes it run twice
    /// on each release.
    /// </summary>
    public void Init(Camera _Camera, Action<Vector3, GameObject> _OnMouseLeftUp = null)
    {
        m_Camera = _Camera;

        if (_OnMouseLeftUp != null)
        {
            m_OnMouseLeftUp += _OnMouseLeftUp;
        }

    }

    void Start()
    {
        // Start takes the camera from this object's own Camera component, replacing any camera
        // given to Init earlier. The Animator comes from that camera's object.
        m_Camera = transform.GetComponent<Camera>();
        m_Animator = m_Camera.gameObject.GetComponent<Animator>();
    }

    // Update is called once per frame
    void Update()
    {
        // Down and up are each handled in their frame, so the drag pick does not run on those
        // frames; a tap whose press and release fall in one frame is handled as both.
        if (Input.GetMouseButtonDown(0))
        {
            OnMouseLeftClickDown();
            if (!Input.GetMouseButtonUp(0))
            {
                return;
            }
        }
        if (Input.GetMouseButtonUp(0))
        {
            OnMouseLeftClickUp();
            return;
        }
        if (m_isOnTouch)
        {
            OnMouseTouch();
        }
    }

    /// <summary>
    /// 左键抬起异常，常常是因为鼠标点击碰撞到了技能按钮等ui而没生效。需要复查
    /// </summary>
    void OnMouseLeftClickUp()
    {
        m_isOnTouch = false;

        m_LastPointGo = null;

        // Touch state is cleared before this check, so a release over UI still ends the drag but
        // sends no callback.
        if (EventSystem.current.IsPointerOverGameObject())
        {
            return;
        }

        Ray _Ray = m_Camera.ScreenPointToRay(Input.mousePosition);
        RaycastHit _Result = new RaycastHit();

        // With no distance limit the ray hits the nearest collider. On a miss the result keeps a
        // null collider.
        Physics.Raycast(_Ray, out _Result);

        if (_Result.collider == null)
        {
            return;
        }

        GameObject _TargetGo = _Result.collider.gameObject;
        Debug.DrawLine(_Ray.origin, _Result.point);

        if (_TargetGo == null)
        {
            return;
        }

        //1.5.1 过滤有效
        if (_TargetGo.tag == "Untagged")
        {
            return;
        }

        if (m_OnMouseLeftUp != null)
        {
            m_OnMouseLeftUp(_Result.point, _TargetGo);
        }

    }

    void OnMouseLeftClickDown()
    {
        m_isOnTouch = true;
        m_LastPointGo = null;
    }

    void OnMouseTouch()
    {
        Ray _Ray = m_Camera.ScreenPointToRay(Input.mousePosition);
        RaycastHit _Result = new RaycastHit();

        Physics.Raycast(_Ray, out _Result);

        if (_Result.collider == null)
        {
            return;
        }

        Debug.DrawLine(_Ray.origin, _Result.point);

        GameObject _TargetGo = _Result.collider.gameObject;

        if (_TargetGo == null)
        {
            return;
        }

        //1.5.1 过滤有效
        if (_TargetGo.tag == "Untagged")
        {
            return;
        }

        // The hovered object is reported only when it changes. Down and up both reset
        // m_LastPointGo, so each drag reports its first object again.
        if (m_LastPointGo == _TargetGo)
        {
            return;
        }

        m_LastPointGo = _TargetGo;

        if (m_OnPointGoCall != null)
        {
            m_OnPointGoCall(m_LastPointGo);
        }
    }

    /// <summary>
    /// 播放战斗进场画面
    /// </summary>
    [LuaCallCSharp(GenFlag.No)]
    public void PlayCameraEnter()
    {
        m_Animator.Play("battle_camera_enter");
    }

    /// <summary>
    /// 镜头动画结束，调用unity生命周期函数
    /// </summary>
    /// <param name="_msg"></param>
    public void OnCameraReady(string _msg)
    {
        if (m_OnBattleCameraEnterCall != null)
        {
            m_OnBattleCameraEnterCall();
        }
    }
}
