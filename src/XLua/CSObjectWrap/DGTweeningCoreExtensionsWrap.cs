/*
 * Registers DG.Tweening.Core.Extensions with a Lua state as a class table only. The object side is
 * given zero methods, getters and setters, and the class side registers nothing besides its
 * creator callback.
 */
using System;
using XLua;
using LuaAPI = XLua.LuaDLL.Lua;
using RealStatePtr = System.IntPtr;
using DG.Tweening.Core;
using DG.Tweening.Plugins.Options;
namespace XLua.CSObjectWrap
{
    public class DGTweeningCoreExtensionsWrap 
    {
		public static void __Register(RealStatePtr L)
		{
			ObjectTranslator translator = ObjectTranslatorPool.Instance.Find(L);
			System.Type type = typeof(DG.Tweening.Core.Extensions);
			Utils.BeginObjectRegister(type, L, translator, 0, 0, 0, 0, -1);
			
			Utils.EndObjectRegister(type, L, translator, null, null, 
			    null, null,
			    null);

		    Utils.BeginClassRegister(type, L, __CreateInstance, 1, 0, 0);
			
			Utils.EndClassRegister(type, L, translator);
		}
		
		
		[MonoPInvokeCallbackAttribute(typeof(LuaDLL.lua_CSFunction))]
		static int __CreateInstance(RealStatePtr L)
		{
		    
			// This is the class table's creator, and it has no success path, so any attempt to
			// construct the type from Lua ends in this Lua error.
			return LuaAPI.luaL_error(L, "DG.Tweening.Core.Extensions does not have a constructor!");
		}
		
		
		
		
		
    }
}
