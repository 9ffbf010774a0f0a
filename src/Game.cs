/*
 * Singleton holding the game's network object and random generator. Init seeds the generator and
 * starts the Lua manager. MainLoop fetches the network object through GetNet, which creates it on
 * first use, and calls its NetWorkLoop. Dispose closes the network and the Lua manager only if
 * Init ran.
 */
using System;
using UnityEngine;

/// <summary>
/// 游戏实体类；游戏核心
/// </summary>
public class Game
{
    public static Game Instance = new Game();


    private bool m_isInit;
    private Net m_Net;
    private System.Random m_Rand;
    public System.Random Rand => m_Rand;

    public void Init()
    {
        this.m_isInit = true;
        // The seed is the millisecond part of the current time, from 0 to 999, so two starts that
        // both fall on millisecond 250 draw the same sequence.
        m_Rand = new System.Random(DateTime.Now.Millisecond);
        XLuaManager.Instance.Init();
    }

    public void CloseNetWork()
    {
        if (m_Net != null)
        {
            m_Net.Dispose();
            m_Net = null;
        }
    }

    /// <summary>
    /// 游戏的主循环,由VH515.cs调用（唯一入口）
    /// </summary>
    public void MainLoop()
    {
        Net net = this.GetNet();
        net.NetWorkLoop();
    }

    public void Dispose()
    {
        Debug.Log("Game.Dispose().");
        if (this.IsInit())
        {
            this.CloseNetWork();
            XLuaManager.Instance.Dispose();
        }
    }

    // ******************************* 获取游戏中的对象

    public bool IsInit()
    {
        return this.m_isInit;
    }

    public Net GetNet()
    {
        if (m_Net == null)
        {
            m_Net = new Net();
        }
        return this.m_Net;
    }

    /// <summary>
    /// 退出游戏(端游..)
    /// </summary>
    public void QuitGame()
    {
        Application.Quit();
    }


    /// <summary>
    /// 重启游戏(端游..)
    /// </summary>
    public void RestartGame()
    {
    }



}
