/*
 * Times presses reported by the sibling OnMouse component against TouchTime milliseconds from
 * TimeManager. While the press is held, OnLongTouching fires once when the threshold passes. On
 * release, OnLongTouchingEnd follows it, then either OnLongTouch or OnLongTouchCancle fires
 * depending on hold time.
 */
using System;
using UnityEngine;

[RequireComponent(typeof(OnMouse))]
public class OnMouseLongTouch: MonoBehaviour {
    public long TouchTime = 500;    // ms

    public Func OnLongTouching;
    public Func OnLongTouchingEnd;
    public Func OnLongTouch;
    public Func OnLongTouchCancle;

    // ReSharper disable once InconsistentNaming
    private OnMouse m_onMouse;
    private long m_lastTouchTimestamp;
    private bool m_downFlag;
    private bool m_longFlag;

    private void Awake() {
        m_onMouse = GetComponent<OnMouse>();
    }

    private void OnEnable() {
        m_onMouse.Down += OnDown;
        m_onMouse.Up += OnUp;
    }

    private void OnDisable() {
        m_onMouse.Down -= OnDown;
        m_onMouse.Up -= OnUp;
    }

    private void Update() {
        // m_longFlag limits this to one call per press.
        if (m_downFlag && !m_longFlag && (TimeManager.Instance.p_curTimeClientMS - m_lastTouchTimestamp) >= TouchTime) {
            m_longFlag = true;
            OnLongTouching?.Invoke();
        }
    }

    private void OnDown() {
        m_lastTouchTimestamp = TimeManager.Instance.p_curTimeClientMS;
        m_downFlag = true;
    }

    private void OnUp() {
        
        m_downFlag = false;
        if (m_longFlag) {
            m_longFlag = false;
            OnLongTouchingEnd?.Invoke();
        }
        // With TouchTime 500 and a press at 1000 ms, release at 1300 gives cancel and release at
        // 1600 gives OnLongTouch; the check uses the release time, not m_longFlag.
        if ((TimeManager.Instance.p_curTimeClientMS - m_lastTouchTimestamp) >= TouchTime) {
            OnLongTouch?.Invoke();
        } else {
            OnLongTouchCancle?.Invoke();
        }
    }

    public delegate void Func();
}
