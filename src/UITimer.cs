/*
 * Runs timed callbacks against a millisecond clock that advances only while at least one timer
 * exists. Create builds a Data with a fresh id, due one interval ahead, and adds it to the list.
 * Each frame Update advances the clock and fires every due timer, then removes any timer with no
 * runs left. Remove drops a timer by id and sets the clock back to 0 once the list is empty.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
/// <summary>
/// 独立易懂的Timer
/// </summary>
public class UITimer : MonoBehaviour
{
    public static UITimer Instance
    {
        get
        {
            // Before Awake has run, this logs an error and returns null.
            if (m_Instance == null)
            {
                Debug.LogError("Error, m_Instance == null.");
            }
            return m_Instance;
        }
    }
    private static UITimer m_Instance;
    private UITimer() { }
    private List<Data> m_DataLst;
    public List<Data> DataLst
    {
        get
        {
            if (m_DataLst == null)
            {
                m_DataLst = new List<Data>();
            }
            return m_DataLst;
        }
    }
    /// <summary>
    /// Seconds summed from frame times while timers exist; GetTimeMs turns this into the
    /// millisecond clock that due times are measured on.
    /// </summary>
    private double m_time;
    private List<Data> m_NeedRemoveList;
    public List<Data> NeedRemoveList
    {
        get
        {
            if (m_NeedRemoveList == null)
            {
                m_NeedRemoveList = new List<Data>();
            }
            return m_NeedRemoveList;
        }
    }
    public enum eTriggerStyle
    {
        Once,
        Loop,
        Count,
    }

    static int s_nextId = 0;
    /// <summary>
    /// Increments before returning, so the first id is 1.
    /// </summary>
    static int NextId { get { return s_nextId = s_nextId + 1; } }
    /// <summary>
    /// Run budget for Loop timers: each firing uses one run, so a loop stops after this many.
    /// </summary>
    public static readonly int MAX_TRIGGER_COUNT = 2000000000;

    public class Data
    {
        eTriggerStyle m_Type;
        int m_id;
        int m_space;
        int m_leftCount;
        ulong m_nextTime;
        Action m_Callback;
        public eTriggerStyle Type
        {
            get
            {
                return m_Type;
            }
            set
            {
                m_Type = value;
            }
        }
        public int id
        {
            get
            {
                return m_id;
            }
            set
            {
                m_id = value;
            }
        }
        public int space
        {
            get
            {
                return m_space;
            }
            set
            {
                m_space = value;
            }
        }
        public int leftCount
        {
            get
            {
                return m_leftCount;
            }
            set
            {
                m_leftCount = value;
            }
        }
        public Action CallBack
        {
            get
            {
                return m_Callback;
            }
            set
            {
                m_Callback = value;
            }
        }
        public ulong nextTime
        {
            get
            {
                return m_nextTime;
            }
            set
            {
                m_nextTime = value;
            }
        }
        public Data(eTriggerStyle _Type, int _id, int _space, int _leftCount, Action _Callback)
        {
            Type = _Type;
            id = _id;
            space = _space;
            this.CallBack += _Callback;
            // Once ignores _leftCount. Count uses it as given, so a count of 0 still fires once,
            // drops to -1 and is then removed.
            if (Type == eTriggerStyle.Once)
            {
                leftCount = 1;
            }
            else if (Type == eTriggerStyle.Loop)
            {
                leftCount = UITimer.MAX_TRIGGER_COUNT;
            }
            else
            {
                leftCount = _leftCount;
            }
        }
        public void InitNextTime(ulong _curTimerPassTime)
        {
            // Example: an interval of 500 created at clock 1200 is first due at 1700.
            nextTime = _curTimerPassTime + (ulong)space;
        }
        void RefreshNextTime()
        {
            // Adding to the last due time keeps the rhythm: a timer due at 1700 but fired at 1730
            // is next due at 2200, and one that falls behind catches up over later frames.
            nextTime += (ulong)space;
        }
        public void Run()
        {
            if (CallBack != null)
            {
                CallBack();
            }
            leftCount -= 1;
            // The due time advances only while runs remain; a spent timer is left for Trigger to
            // collect.
            if (leftCount > 0)
            {
                RefreshNextTime();
            }
        }
    }
    //---------

    private void Awake()
    {
        m_Instance = this;
    }
    // Update is called once per frame
    void Update()
    {
        // With no timers the clock does not advance, so idle time never counts toward a later
        // timer.
        if (!IsNeedRun()) { return; }
        Run();
    }
    //---------------------------------
    public Data Create(int _triggerSpace, Action _Callback, eTriggerStyle _TriggerStyle = eTriggerStyle.Once, int _count = 1)
    {
        Data data = new Data(_TriggerStyle, NextId, _triggerSpace, _count, _Callback);
        data.InitNextTime(GetTimeMs());
        InsertData(data);
        return data;
    }
    public void Remove(Data _Data)
    {
        for (int i = 0; i < DataLst.Count; i++)
        {
            if (DataLst[i].id == _Data.id)
            {
                DataLst.Remove(DataLst[i]);
                break;
            }
        }
        // Once the last timer is gone, the clock restarts from 0. New timers read the clock when
        // they are created, so their due times are measured from that restart.
        if (!IsNeedRun())
        {
            Reset();
        }
    }
    /// <summary>
    /// Convert.ToUInt64 rounds to the nearest millisecond, so 1.2346 s gives 1235.
    /// </summary>
    private ulong GetTimeMs() { return Convert.ToUInt64(m_time * 1000d); }
    private bool IsNeedRun()
    {
        return DataLst.Count > 0;
    }
    private void Reset()
    {
        m_time = 0;
    }
    private void Run()
    {
        m_time += Time.deltaTime;
        // The list is cleared before each pass, so it holds only the timers spent in this frame.
        NeedRemoveList.Clear();
        Trigger();
        if (NeedRemoveList.Count <= 0) { return; }
        RemoveStopData();
    }
    private void InsertData(Data _Data)
    {
        DataLst.Add(_Data);
    }
    private void Trigger()
    {
        ulong curTimerPassTime = GetTimeMs();
        for (int i = 0; i < DataLst.Count; i++)
        {
            // A timer fires at most once per frame, even if several intervals have passed. It is
            // held here, since its callback may remove it from the list.
            Data data = DataLst[i];
            if (data.nextTime <= curTimerPassTime)
            {
                data.Run();
                if (data.leftCount <= 0)
                {
                    NeedRemoveList.Add(data);
                }
            }
        }
    }
    private void RemoveStopData()
    {
        for (int i = 0; i < NeedRemoveList.Count; i++)
        {
            // This goes through Remove, so the clock resets if these removals empty the list.
            this.Remove(NeedRemoveList[i]);
        }
    }
}
