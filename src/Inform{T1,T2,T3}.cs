/*
 * Same registry as Inform, for handlers that take three arguments, which Dispatch passes through
 * unchanged. Each closed generic type has its own static map, so listeners under
 * Inform<int,int,int> and Inform<int,string,bool> for the same id never see each other's
 * dispatches. Awake marks the component's GameObject to survive scene loads.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 带三个参数的事件通知器
/// </summary>
public class Inform<T1, T2, T3> : MonoBehaviour
{
    private static Dictionary<eInfomId, Action<T1, T2, T3>> m_Maps = new Dictionary<eInfomId, Action<T1, T2, T3>>();

    void Awake()
    {
        DontDestroyOnLoad(this.gameObject);
    }


    /// <summary>
    /// 观察
    /// </summary>
    /// <param name="_informId">通知ID</param>
    /// <param name="_Func">执行方法</param>
    public static void Listen(eInfomId _informId, Action<T1, T2, T3> _Func)
    {
        if (!m_Maps.ContainsKey(_informId))
            m_Maps.Add(_informId, _Func);
        else
            m_Maps[_informId] += _Func;
    }

    /// <summary>
    /// 取消 
    /// </summary>
    /// <param name="_informId">通知ID</param>
    /// <param name="_Func">执行方法</param>
    public static void Cancel(eInfomId _informId, Action<T1, T2, T3> _Func)
    {
        if (!m_Maps.ContainsKey(_informId))
            return;

        // Delegate subtraction removes the last registration of that handler. The map entry is
        // deleted when none remain, so Dispatch then does nothing.
        m_Maps[_informId] -= _Func;
        if (m_Maps[_informId] == null)
            m_Maps.Remove(_informId);
    }

    /// <summary>
    /// 通知
    /// </summary>
    /// <param name="_informId">通知ID</param>
    public static void Dispatch(eInfomId _informId, T1 param1, T2 param2, T3 param3)
    {
        if (!m_Maps.ContainsKey(_informId))
            return;

        m_Maps[_informId](param1, param2, param3);
    }

}
