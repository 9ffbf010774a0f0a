/*
 * Registers the TMPro.TMPro_ExtensionMethods type with xLua but adds no instance or static
 * members. Lua gets an empty class table whose constructor entry only raises an error.
 */
using LuaAPI = XLua.LuaDLL.Lua;
using RealStatePtr = System.IntPtr;

namespace XLua.CSObjectWrap
{
    using System;
    using XLua;

    public class TMProTMPro_ExtensionMethodsWrap 
    {
        public static void __Register(RealStatePtr L)
        {
			ObjectTranslator translator = ObjectTranslatorPool.Instance.Find(L);
			System.Type type = typeof(TMPro.TMPro_ExtensionMethods);
			Utils.BeginObjectRegister(type, L, translator, 0, 0, 0, 0, -1);
			
			Utils.EndObjectRegister(type, L, translator, null, null, null, null, null);

		    // No RegisterFunc or RegisterObject calls follow, so the table holds nothing beyond
		    // what Begin and End set up.
		    Utils.BeginClassRegister(type, L, __CreateInstance, 1, 0, 0);
            
			Utils.EndClassRegister(type, L, translator);
        }

        [MonoPInvokeCallback(typeof(XLua.LuaDLL.lua_CSFunction))]
        static int __CreateInstance(RealStatePtr L)
        {
            // luaL_error raises a Lua error, so constructing the class from Lua always fails.
            return LuaAPI.luaL_error(L, "TMPro.TMPro_ExtensionMethods does not have a constructor!");
        }
    }
}
