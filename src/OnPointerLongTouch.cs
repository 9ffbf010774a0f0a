/*
 * Turns the press and release reported by a sibling OnPointer into long-press events. OnDown
 * records the press time and position. While the press is held, Update raises the start event once
 * the hold reaches TouchTime, then raises a per-frame event and an interval event whose spacing
 * drifts over time. OnUp ends the long state and chooses between long touch and cancel from the
 * release distance and the hold time. Awake caches the OnPointer before OnEnable subscribes to it.
 */
using UnityEngine;
using UnityEngine.EventSystems;

[RequireComponent(typeof(OnPointer))]
public class OnPointerLongTouch : MonoBehaviour
{
    public delegate void Func(PointerEventData eventData);
    public Func OnLongTouchingStart; // 长按拖动开始
    public Func OnLongTouching; // 长按拖动中
    public Func OnLongTouchingInterval; // 拖动间隔
    public Func OnLongTouchingEnd; // 长按拖动结束
    public Func OnLongTouch; // 长按(也表示长按结束)

    public Func OnLongTouchCancle; // 长按过程中取消

    public float OverDistance = 10; // 超出该距离判定取消
    public long TouchTime = 500; // 最短按下时间 < OnTouch判定 >= OnLongTouch判定
    public long TouchingIntervalStart = 500; // 长按拖动开始间隔时间
    public long TouchingIntervalChange = -50; // 长按拖动每秒变化间隔时间
    public long TouchingIntervalEnd = 100; // 长按拖动结束间隔时间

    private OnPointer m_onPointer;
    private long m_lastTouchTimestamp;
    private Vector2 m_lastTouchPosition;
    private long m_lastTouchingStartTimestamp;
    private long m_lastTouchingIntervalTimestamp;

    private bool m_downFlag = false; // 在按下状态
    private bool m_longFlag = false; // 长按状态

    private void Awake()
    {
        m_onPointer = GetComponent<OnPointer>();
    }

    private void OnEnable()
    {
        m_onPointer.Down += OnDown;
        m_onPointer.Up += OnUp;
    }

    private void OnDisable()
    {
        m_onPointer.Down -= OnDown;
        m_onPointer.Up -= OnUp;
    }

    private void Update()
    {
        if (m_downFlag)
        {
            long timestamp = TimeManager.Instance.p_curTimeClientMS;

            // 超过长按阈值
            if (timestamp - m_lastTouchTimestamp >= TouchTime)
            {
                // 第一次判定为长按
                if (!m_longFlag)
                {
                    m_longFlag = true;
                    // Callbacks raised from Update receive null because no pointer event exists
                    // here; only the OnUp callbacks receive real event data.
                    OnLongTouchingStart?.Invoke(null);
                    m_lastTouchingStartTimestamp = timestamp;
                }

                OnLongTouching?.Invoke(null);

                // 拖动间隔
                long duration = timestamp - m_lastTouchingStartTimestamp;
                // The interval changes linearly with hold time and is clamped at
                // TouchingIntervalEnd in the direction of change. With the defaults, 1500 after
                // the start gives 500 + (-50*1500)/1000 = 425, and 10000 gives 0, which is raised
                // to 100. Multiplying before dividing keeps fractions of a second.
                long time = TouchingIntervalStart + TouchingIntervalChange * duration / 1000;
                if (TouchingIntervalChange > 0 && time > TouchingIntervalEnd)
                {
                    time = TouchingIntervalEnd;
                }
                else if (TouchingIntervalChange < 0 && time < TouchingIntervalEnd)
                {
                    time = TouchingIntervalEnd;
                }

                // m_lastTouchingIntervalTimestamp is set only here, so the first check of a new
                // press compares against the last tick of the previous press, or 0 if there was
                // none.
                if (timestamp - m_lastTouchingIntervalTimestamp > time)
                {
                    m_lastTouchingIntervalTimestamp = timestamp;
                    OnLongTouchingInterval?.Invoke(null);
                }
            }
        }
    }

    private void OnDown(PointerEventData eventData)
    {
        m_lastTouchTimestamp = TimeManager.Instance.p_curTimeClientMS;
        m_lastTouchPosition = eventData.position;

        m_downFlag = true;
        m_longFlag = false;
    }

    private void OnUp(PointerEventData eventData)
    {
        m_downFlag = false;

        // A press that reached the long state gets OnLongTouchingEnd first, and then still gets
        // one of OnLongTouch or OnLongTouchCancle below.
        if (m_longFlag)
        {
            m_longFlag = false;
            OnLongTouchingEnd?.Invoke(eventData);
        }

        // Movement is checked first, so a release more than OverDistance from the press point
        // cancels even after a long hold, for example 15 units against the default of 10.
        // Otherwise a hold of at least TouchTime gives OnLongTouch, and a shorter hold falls
        // through to the final cancel.
        Vector2 v1 = m_lastTouchPosition;
        Vector2 v2 = eventData.position;

        // 超过阈值  取消 or 长按取消
        if (Vector2.Distance(v1, v2) > OverDistance)
        {
            OnLongTouchCancle?.Invoke(eventData);
            return;
        }

        if (TimeManager.Instance.p_curTimeClientMS - m_lastTouchTimestamp >= TouchTime)
        {
            OnLongTouch?.Invoke(eventData);
            return;
        }

        OnLongTouchCancle?.Invoke(eventData);
    }
}
