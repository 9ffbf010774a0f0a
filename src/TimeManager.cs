using System;
using UnityEngine;

/// <summary>
/// The client clock: Unix time taken at Awake, advanced by the engine's real-time clock since then.
/// </summary>
public class TimeManager : MonoBehaviour
{
    public static TimeManager Instance;

    private long m_startUnixMS;
    private float m_startRealtime;

    void Awake()
    {
        Instance = this;
        m_startUnixMS = DateTimeOffset.UtcNow.ToUnixTimeMilliseconds();
        m_startRealtime = Time.realtimeSinceStartup;
    }

    /// <summary>Client time in Unix milliseconds.</summary>
    public long p_curTimeClientMS
    {
        get { return m_startUnixMS + (long)((Time.realtimeSinceStartup - m_startRealtime) * 1000f); }
    }

    /// <summary>Client time in Unix seconds.</summary>
    public long curTime
    {
        get { return p_curTimeClientMS / 1000; }
    }
}
