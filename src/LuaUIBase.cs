using UnityEngine;
using XLua;

/// <summary>
/// A panel driven by a Lua script: UIManager binds the script with BindLua, then adds this
/// component; the script's table is scripteEnv (see LuaComponentMultiple for what it gets).
/// </summary>
public class LuaUIBase : UIBase
{
    public LuaTable scripteEnv { get { return m_lua?.env; } }
    private LuaScriptEnv m_lua;

    public static void BindLua(GameObject go, string luaScriptName)
    {
        LuaComponentMultiple.SaveLuaScriptName(go, luaScriptName);
    }

    void Awake()
    {
        m_lua = new LuaScriptEnv();
        m_lua.Awake(this, LuaComponentMultiple.TakeLuaScriptName(gameObject, null), null);
    }

    void Start() { m_lua?.Start(); }
    void OnEnable() { m_lua?.OnEnable(); }
    void OnDisable() { m_lua?.OnDisable(); }
    void Update() { m_lua?.Update(); }
    void OnDestroy() { m_lua?.OnDestroy(); }
}
