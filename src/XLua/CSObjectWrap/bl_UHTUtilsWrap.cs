/*
 * Exposes the static bl_UHTUtils type to Lua through xLua: __Register adds no instance members,
 * then builds a class table whose only field, GetHUDText, is read and written through the getter
 * and setter callbacks below, which xLua invokes with the Lua state.
 */
using System;
using XLua;

namespace XLua.CSObjectWrap {
	public class bl_UHTUtilsWrap {
		public static void __Register(System.IntPtr L) {
			ObjectTranslator objectTranslator = ObjectTranslatorPool.Instance.Find(L);
			System.Type type = typeof(bl_UHTUtils);
			Utils.BeginObjectRegister(type, L, objectTranslator, 0, 0, 0, 0, -1);
			Utils.EndObjectRegister(type, L, objectTranslator, null, null, null, null, null);
			// Passing __CreateInstance means calling the class table from Lua raises an error
			// instead of building an object.
			Utils.BeginClassRegister(type, L, __CreateInstance, 1, 1, 1);
			Utils.RegisterFunc(L, Utils.CLS_GETTER_IDX, "GetHUDText", _g_get_GetHUDText);
			Utils.RegisterFunc(L, Utils.CLS_SETTER_IDX, "GetHUDText", _s_set_GetHUDText);
			Utils.EndClassRegister(type, L, objectTranslator);
		}
		
		[MonoPInvokeCallback(typeof(XLua.LuaDLL.lua_CSFunction))]
		static int __CreateInstance(System.IntPtr L) {
			return LuaDLL.Lua.luaL_error(L, "bl_UHTUtils does not have a constructor!");
		}
		
		[MonoPInvokeCallback(typeof(XLua.LuaDLL.lua_CSFunction))]
		static int _g_get_GetHUDText(System.IntPtr L) {
			try {
			
				// Pushes the current static value onto the Lua stack, and returning 1 tells Lua
				// one result was produced.
				ObjectTranslatorPool.Instance.Find(L).Push(L, bl_UHTUtils.GetHUDText);
				
			} catch (System.Exception gen_e) {
				// Turns any C# exception into a Lua error carrying the exception text.
				return LuaDLL.Lua.luaL_error(L, "c# exception:" + gen_e);
			}
			return 1;
		}
        
		[MonoPInvokeCallback(typeof(XLua.LuaDLL.lua_CSFunction))]
		static int _s_set_GetHUDText(System.IntPtr L) {
			try {
                
				    // The assigned value arrives at stack index 1 and is converted to bl_HUDText
				    // before being stored.
				    bl_UHTUtils.GetHUDText = (bl_HUDText)ObjectTranslatorPool.Instance.Find(L).GetObject(L, 1, typeof(bl_HUDText));
            
			} catch(System.Exception gen_e) {
				return LuaDLL.Lua.luaL_error(L, "c# exception:" + gen_e);
			}
			// A setter pushes nothing, so it reports zero results.
			return 0;
		}
		
		
	}
}
