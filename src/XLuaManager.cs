/*
 * Owns a single xLua environment, shared through the static Instance. Init builds it, registers
 * builtins and a loader that returns Lua source bytes, runs Main.lua and caches the global
 * MsgRouter.Dispatch function. Incoming game messages are unpacked and passed to that function,
 * and outgoing Lua payloads are wrapped in a GAME_CMD message. Other methods let Lua drive the
 * loading screens and let C# call named Lua functions. Init must succeed before any call that uses
 * the environment, and Dispose allows a later Init to rebuild it.
 */
using System;
using System.Text;
using System.IO;
using XLua;
using UnityEngine;
using UnityEngine.Networking;
using Object = UnityEngine.Object;


//You can understand that it is a proxy class for xLua's LuaEnv class
[CSharpCallLua]
[LuaCallCSharp(GenFlag.No)] //不走class gen
public class XLuaManager
{
    public static readonly XLuaManager Instance = new XLuaManager();
    /// <summary>
    /// Set only at the end of a successful Init, so a failed Init is run again on the next call.
    /// </summary>
    bool m_isInit = false;
    internal LuaEnv m_luaEnv = null; 
    LuaTable m_LuaMsgRounter = null;                        //Lua 端消息路由器。由 Lua 将自己的路由器存储到 Lua 的全局环境中
    LuaFunction m_LuaMsgRounterDispathFunc;

    /// <summary>
    /// 开始执行 Main.lua
    /// </summary>
    public void Init()
    {
        if (m_isInit)
        {
            return;
        }
        // Builtins and the loader are registered before the first require, so Main.lua and
        // anything it requires can already resolve them. An environment left by a failed Init
        // is disposed first.
        m_luaEnv?.Dispose();
        m_luaEnv = new LuaEnv();
        m_luaEnv.AddBuildin("rapidjson", XLua.LuaDLL.Lua.LoadRapidJson);
        m_luaEnv.AddBuildin("pb", XLua.LuaDLL.Lua.LoadLuaProfobuf);
        m_luaEnv.AddLoader(CustomLoader);
        Debug.Log("XLuaManager.Init(). Define.luaDirPath:" + Define.luaDirPath);
        m_luaEnv.DoString("require 'Main.lua'");
        // Main.lua must leave a global MsgRouter table with a Dispatch function, which OnG2CLuaMsg
        // calls for each message.
        m_LuaMsgRounter = m_luaEnv.Global.Get<LuaTable>("MsgRouter");
        m_LuaMsgRounterDispathFunc = m_LuaMsgRounter.Get<LuaFunction>("Dispatch");

        m_isInit = true;
    }

    /// <summary>
    /// 清空数据，重新初始化 Lua 虚拟机
    /// </summary>
    public void CleanLuaGameAndRebuild()
    {
        // Calls LuaGame.ReInit inside the current environment. The LuaEnv itself is kept, and Init
        // is not run again.
        var lFunction = m_luaEnv.Global.Get<LuaTable>("LuaGame").Get<LuaFunction>("ReInit");
        lFunction.Call();
    }

    /// <summary>
    /// 自定义 loader 仅 Lua 文件。返回其字节数组
    /// </summary>
    /// <param name="_luaFileBaseName"></param>
    /// <returns></returns>
    byte[] CustomLoader(ref string _luaFileBaseName)
    {
        // On a Windows player, a loose file under luaTxtDirPath with the .lua.txt suffix takes
        // precedence over the packaged asset. Other platforms use only the resource loader.
        if (Application.platform == RuntimePlatform.WindowsPlayer)
        {
            var luaScriptPath = BaseAssetsLoader.GetLuaScriptPath(_luaFileBaseName);
            var lp = Define.luaTxtDirPath + "/" + luaScriptPath + ".lua.txt";
            if (File.Exists(lp))
            {
                return Encoding.UTF8.GetBytes(File.ReadAllText(lp));
            }
          
            TextAsset _luaTxtAsset = ResourcesManager.Instance.loader.LoadTextAsset_Lua(_luaFileBaseName);
            if (_luaTxtAsset == null)
            {
                // Returning null tells xLua this loader has no such file, so the require either
                // fails or falls through to another loader.
                return null;
            }
            return Encoding.UTF8.GetBytes(_luaTxtAsset.ToString());
        }
        else
        {
            TextAsset _luaTxtAsset = ResourcesManager.Instance.loader.LoadTextAsset_Lua(_luaFileBaseName);
            if (_luaTxtAsset == null)
            {
                return null;
            }
            return Encoding.UTF8.GetBytes(_luaTxtAsset.ToString());
        }
    }

    /// <summary>
    /// DoString is what you want!
    /// </summary>
    public object[] DoString(string _luaStr, string chunkName = "chunk", LuaTable env = null)
    {
        // Needs the environment built by Init.
        return m_luaEnv.DoString(_luaStr, chunkName, env);
    }
    [LuaCallCSharp(GenFlag.No)]
    public object[] DoStringReturnObjs(string _luaStr, string chunkName = "chunk", LuaTable env = null)
    {
        return m_luaEnv.DoString(_luaStr, chunkName, env);
    }
    public void Dispose()
    {
        Debug.Log("XLuaManager.Dispose()");
        m_luaEnv.Dispose();  //切场景释放
        // Clearing the flag lets the next Init build a fresh environment.
        m_isInit = false;
    }

    /// <summary>
    /// 由Lua调，收到网络消息，通过C#这边分发Lua的
    /// </summary>
    [CSharpCallLua]
    public void OnG2CLuaMsg(Message _Msg)
    {
        // The payload is read as an int control type followed by a byte block, the same order in
        // which SendLuaMsg writes its command and bytes.
        int _eCtrlType = _Msg.GetInt();
        byte[] _luaBytes = _Msg.GetBytes(); 
        m_LuaMsgRounterDispathFunc.Call(_eCtrlType, _luaBytes);
    }

    /// <summary>
    /// 发送字节流数据给服务端
    /// </summary>
    [LuaCallCSharp(GenFlag.No)]
    public void SendLuaMsg(int _cmd, byte[] _bytes)
    {
        Message _Msg = new Message(eCmd.GAME_CMD);
        _Msg.AddInt(_cmd);
        _Msg.AddBytes(_bytes);
        _Msg.Send();
    }

    /// <summary>
    /// 请求加载试用主角
    /// </summary>
    [CSharpCallLua]
    public void RequestMainPlayerInfo(string idCard, bool isGuest)
    {
        // Walks LuaGame.MainPlayer.RequestInfo in the Lua globals, so every level of that chain
        // must exist in Lua.
        m_luaEnv.Global.Get<LuaTable>("LuaGame").Get<LuaTable>("MainPlayer").Get<LuaFunction>("RequestInfo").Action(idCard, isGuest);
    }

    /// <summary>
    /// ----------------------------------加载Loading界面---------------------------------
    /// </summary>
    /// <param name="_name"></param>
    [LuaCallCSharp(GenFlag.No)]
    public void LuaCallLoadingScene(string _name,bool _isWaitData)
    {
        Loading.Instance.Start(_name,_isWaitData);
    }

    [LuaCallCSharp(GenFlag.No)]
    public void LuaCallLoadingMulteScene(string _name, bool _isWaitData)
    {
        LoadingMulte.Instance.Start(_name, _isWaitData);
    }



     /// <summary>
     /// 通知C#端收到了来自Lua的过场进度数据
     /// </summary>
     /// <param name="_type"></param>
    [LuaCallCSharp(GenFlag.No)]
    public void OnLoadingGetData(int _type =0)
    {
        Debug.Log("OnLoadingGetData. _type:" + _type);
        if (_type == 101)   //since 1.5.2 b 加了个类型参数
        {
            Loading.Instance.OnGetServerData(_type);
        }
        // The two checks are separate, and a type that matches neither is only logged.
        if(_type == (int)FSBattleType.Pvp)
        {
            LoadingMulte.Instance.OnGetServerData(_type);
        }
    }

    [LuaCallCSharp(GenFlag.No)]
    public void OnLoadingGetPlayersData(int _loadingType, int _battleType, long _battleId)
    {
        // Only the Pvp loading type is handled; other types are ignored.
        if (_loadingType == (int)FSBattleType.Pvp)
        {
            LoadingMulte.Instance.LoadingPlayersStart(_loadingType, _battleType, _battleId);
            return;
        }
    }

    [LuaCallCSharp(GenFlag.No)]
    public void OnLoadingPlayersFinished(int _loadingType, int _battleType, long _playerId)
    {
        if (_loadingType == (int)FSBattleType.Pvp)
        {
            LoadingMulte.Instance.LoadingPlayersFinished(_loadingType, _battleType, _playerId);
            return;
        }
    }

}
