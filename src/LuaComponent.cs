using UnityEngine;
using XLua;

/// <summary>
/// Runs one Lua script, the single one of its GameObject (see LuaComponentMultiple for the name
/// it takes and what the script gets).
/// </summary>
public class LuaComponent : MonoBehaviour
{
    [SerializeField]
    private string m_luaScriptName;
    public Injection[] injections;
    public LuaTable luaEnv { get { return m_lua?.env; } }
    private LuaScriptEnv m_lua;

    void Awake()
    {
        m_luaScriptName = LuaComponentMultiple.TakeLuaScriptName(gameObject, m_luaScriptName);
        m_lua = new LuaScriptEnv();
        m_lua.Awake(this, m_luaScriptName, injections);
    }

    void Start() { m_lua?.Start(); }
    void OnEnable() { m_lua?.OnEnable(); }
    void OnDisable() { m_lua?.OnDisable(); }
    void Update() { m_lua?.Update(); }
    void OnDestroy() { m_lua?.OnDestroy(); }
}
