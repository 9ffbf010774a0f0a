using UnityEngine;
using XLua;

public static class JsonLuaTable
{
	private static LuaFunction decode = null;

	public static LuaTable Json2LuaTable(string json)
	{
		// The decoder is fetched from Lua once and cached for all later calls.
		if (decode == null) {
			decode = XLuaManager.Instance.DoString(@"
				return require(""rapidjson"").decode
			", "chunk")[0] as LuaFunction;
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
