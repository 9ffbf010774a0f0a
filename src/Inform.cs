/*
 * Static registry of parameterless callbacks for each eInfomId, shared by every Inform component
 * because the map is static. Listen combines delegates into one multicast per id, Cancel removes
 * one and drops the key once nothing is left, and Dispatch calls every handler synchronously in
 * subscription order.
 */
using System;
using System.Collections.Generic;
using UnityEngine;


/// <summary>
/// 事件通知器(委托单播)；
/// </summary>
public class Inform : MonoBehaviour
{
    private static Dictionary<eInfomId, Action> m_Maps = new Dictionary<eInfomId, Action>();

    void Awake()
    {
    }




    /// <summary>
    /// 观察
    /// </summary>
    /// <param name="_informId">通知ID</param>
    /// <param name="_Func">执行方法</param>
    public static void Listen(eInfomId _informId, Action _Func)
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
    public static void Cancel(eInfomId _informId, Action _Func)
    {
        if (!m_Maps.ContainsKey(_informId))
            return;

        m_Maps[_informId]  -= _Func;
        if (m_Maps[_informId] == null)
            m_Maps.Remove(_informId);
    }

    /// <summary>
    /// 通知
    /// </summary>
    /// <param name="_informId">通知ID</param>
    public static void Dispatch(eInfomId _informId)
    {
        if (!m_Maps.ContainsKey(_informId))
            return;

        m_Maps[_informId]();
    }
}
