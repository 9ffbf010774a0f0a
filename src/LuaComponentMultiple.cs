using System.Collections.Generic;
using UnityEngine;
using XLua;

/// <summary>
/// Runs one Lua script; several may sit on one GameObject, told apart by LuaScriptName. The
/// script name is saved with SaveLuaScriptName before AddComponent (a component placed on a view
/// uses its serialized LuaScriptName instead).
/// </summary>
public class LuaComponentMultiple : MonoBehaviour
{
    private static readonly Dictionary<GameObject, string> s_savedNames = new Dictionary<GameObject, string>();

    public string LuaScriptName;
    public Injection[] injections;
    public LuaTable luaEnv { get { return m_lua?.env; } }
    private LuaScriptEnv m_lua;

    public static void SaveLuaScriptName(GameObject go, string luaScriptName)
    {
        s_savedNames[go] = luaScriptName;
    }

    // Hands the saved name to the component being added, once.
    internal static string TakeLuaScriptName(GameObject go, string fallback)
    {
        if (s_savedNames.TryGetValue(go, out var name))
        {
            s_savedNames.Remove(go);
            return name;
        }
        return fallback;
    }

    void Awake()
    {
        LuaScriptName = TakeLuaScriptName(gameObject, LuaScriptName);
        m_lua = new LuaScriptEnv();
        m_lua.Awake(this, LuaScriptName, injections);
    }

    void Start() { m_lua?.Start(); }
    void OnEnable() { m_lua?.OnEnable(); }
    void OnDisable() { m_lua?.OnDisable(); }
    void Update() { m_lua?.Update(); }
    void OnDestroy() { m_lua?.OnDestroy(); }
}
