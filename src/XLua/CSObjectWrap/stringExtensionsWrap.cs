/*
 * Registers the stringExtensions type with xLua as an empty class table with no instance or static
 * members, so Lua sees only the type itself and an error on construction.
 */
using System;
using XLua;

namespace XLua.CSObjectWrap {
	public class stringExtensionsWrap {
		public static void __Register(System.IntPtr L) {
			ObjectTranslator objectTranslator = ObjectTranslatorPool.Instance.Find(L);
			System.Type type = typeof(stringExtensions);
			Utils.BeginObjectRegister(type, L, objectTranslator, 0, 0, 0, 0, -1);
			Utils.EndObjectRegister(type, L, objectTranslator, null, null, null, null, null);
			Utils.BeginClassRegister(type, L, __CreateInstance, 1, 0, 0);
			Utils.EndClassRegister(type, L, objectTranslator);
		}
		
		[MonoPInvokeCallback(typeof(XLua.LuaDLL.lua_CSFunction))]
		static int __CreateInstance(System.IntPtr L) {
			// Any attempt to construct it from Lua ends here with a Lua error.
			return LuaDLL.Lua.luaL_error(L, "stringExtensions does not have a constructor!");
		}
		
		
	}
}
