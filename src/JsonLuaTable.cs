using UnityEngine;
using XLua;

public static class JsonLuaTable
{
	private static LuaFunction decode = null;
	private static LuaEnv decodeEnv = null;

	public static LuaTable Json2LuaTable(string json)
	{
		// The decoder is fetched from Lua once per Lua state (XLuaManager.Init after Dispose makes a new one) and cached.
		if (decodeEnv != XLuaManager.Instance.m_luaEnv) {
			decode = XLuaManager.Instance.DoString(@"
				return require(""rapidjson"").decode
			", "chunk")[0] as LuaFunction;
			decodeEnv = XLuaManager.Instance.m_luaEnv;
		}
        // Returns null when the decoded value is not a table, for example a bare JSON number or
        // string.
        return decode.Call(json)[0] as LuaTable;
    }

    public static string Json2LuaTable(LuaTable luaTable)
    {
        return null;
    }
}
