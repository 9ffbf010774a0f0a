using UnityEngine;
using XLua;

/// <summary>
/// The Lua side of LuaComponent, LuaComponentMultiple and LuaUIBase: the script runs in its own
/// table whose metatable's __index is _G, with `self` bound to the component; the Unity messages
/// the script defines are called on it.
/// </summary>
internal class LuaScriptEnv
{
    public LuaTable env;
    private LuaFunction m_start, m_onEnable, m_onDisable, m_update, m_onDestroy;

    // The component holds this object before calling Awake, so `self.luaEnv` already answers
    // while the script's Awake runs.
    public void Awake(MonoBehaviour owner, string luaScriptName, Injection[] injections)
    {
        LuaEnv luaEnv = XLuaManager.Instance.m_luaEnv;
        if (luaEnv == null || string.IsNullOrEmpty(luaScriptName))
        {
            Debug.LogError("LuaScriptEnv: no Lua env or no script. script:" + luaScriptName + " go:" + owner.name);
            return;
        }
        TextAsset script = ResourcesManager.Instance.loader.LoadTextAsset_Lua(luaScriptName);
        if (script == null)
        {
            Debug.LogError("LuaScriptEnv: script not found: " + luaScriptName);
            return;
        }
        env = luaEnv.NewTable();
        LuaTable meta = luaEnv.NewTable();
        meta.Set("__index", luaEnv.Global);
        env.SetMetaTable(meta);
        meta.Dispose();
        env.Set("self", owner);
        // What LuasUnitPool.Destroy1 reads back from the table.
        env.Set("__this.gameObject", owner.gameObject);
        if (injections != null)
        {
            foreach (var injection in injections)
            {
                switch (injection.type)
                {
                    case InjectionType.String: env.Set(injection.key, injection.valueString); break;
                    case InjectionType.Number: env.Set(injection.key, injection.valueNumber); break;
                    case InjectionType.GameObject: env.Set(injection.key, injection.valueGameObject); break;
                    case InjectionType.Transform: env.Set(injection.key, injection.valueTransform); break;
                }
            }
        }
        XLuaManager.Instance.DoString(script.text, luaScriptName, env);
        m_start = env.Get<LuaFunction>("Start");
        m_onEnable = env.Get<LuaFunction>("OnEnable");
        m_onDisable = env.Get<LuaFunction>("OnDisable");
        m_update = env.Get<LuaFunction>("Update");
        m_onDestroy = env.Get<LuaFunction>("OnDestroy");
        LuaFunction awake = env.Get<LuaFunction>("Awake");
        if (awake != null)
        {
            awake.Call();
            awake.Dispose();
        }
    }

    public void Start() { m_start?.Call(); }
    public void OnEnable() { m_onEnable?.Call(); }
    // Unity disables and destroys the scene's objects after OnApplicationQuit has disposed the Lua VM.
    public void OnDisable() { if (!VH515.s_disposed) m_onDisable?.Call(); }
    public void Update() { m_update?.Call(); }
    public void OnDestroy() { if (!VH515.s_disposed) m_onDestroy?.Call(); }
}
