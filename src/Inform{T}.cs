/*
 * One-argument version of Inform. Each type argument has its own static map: Loading cancels its
 * handler through Inform<int> and dispatches LoadingFinished through Inform<string>, and the two
 * never share listeners. Awake marks the GameObject to survive scene loads.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 带一个参数的事件通知器
/// </summary>
/// <typeparam name="T"></typeparam>
public class Inform<T> : MonoBehaviour
{
    private static Dictionary<eInfomId, Action<T>> m_Maps = new Dictionary<eInfomId, Action<T>>();

    void Awake()
    {
        DontDestroyOnLoad(this.gameObject);
    }


    /// <summary>
    /// 观察
    /// </summary>
    /// <param name="_informId">通知ID</param>
    /// <param name="_Func">执行方法</param>
    public static void Listen(eInfomId _informId, Action<T> _Func)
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
    public static void Cancel(eInfomId _informId, Action<T> _Func)
    {
        if (!m_Maps.ContainsKey(_informId))
            return;

        m_Maps[_informId] -= _Func;
        if (m_Maps[_informId] == null)
            m_Maps.Remove(_informId);
    }

    /// <summary>
    /// 通知
    /// </summary>
    /// <param name="_informId">通知ID</param>
    public static void Dispatch(eInfomId _informId, T param1)
    {
        if (!m_Maps.ContainsKey(_informId))
            return;

        // Handlers run synchronously in the order they were added, and an exception from one stops
        // the ones after it and reaches the caller.
        m_Maps[_informId](param1);
    }

}
