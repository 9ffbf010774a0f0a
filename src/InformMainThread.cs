/*
 * Lets code on any thread queue notification ids for the main thread. Dispatch and DispatchLua
 * only enqueue into concurrent queues. Update, running on the main thread each frame, drains the
 * C# queue into Inform.Dispatch and the string queue into a Lua call of LuaGame.inform:Dispatch
 * through XLuaManager. Instance is set in Awake, so callers need the component to be awake first.
 */
using System;
using System.Collections.Concurrent;
using UnityEngine;

/// <summary>
/// 事件通知器(委托单播)；
/// </summary>
public class InformMainThread : MonoBehaviour
{
    public static InformMainThread Instance;

    public ConcurrentQueue<eInfomId> informIdCache = new ConcurrentQueue<eInfomId>();
    public ConcurrentQueue<string> informIdLuaCache = new ConcurrentQueue<string>();

    void Awake()
    {
        Instance = this;
    }

    private void Update()
    {
        while (true)
        {
            if (informIdCache.TryDequeue(out var _informId))
            {
                Inform.Dispatch(_informId);
            }
            else
            {
                break;
            }
        }

        while (true)
        {
            if (informIdLuaCache.TryDequeue(out var _informId))
            {
                // Backslashes are escaped first, then quotes and line breaks, so the id stays a
                // single Lua string literal: the id a"b is written as a\"b inside the quotes. A
                // null id dispatches as an empty string.
                string escapedId = (_informId ?? string.Empty).Replace("\\", "\\\\").Replace("\"", "\\\"").Replace("\n", "\\n").Replace("\r", "\\r");
                XLuaManager.Instance.DoString($"LuaGame.inform:Dispatch(\"{escapedId}\")");
            }
            else
            {
                break;
            }
        }
    }

    public void Dispatch(eInfomId _informId)
    {
        informIdCache.Enqueue(_informId);
    }

    public void DispatchLua(string _informId)
    {
        informIdLuaCache.Enqueue(_informId);
    }
}
