/*
 * Registers DG.Tweening.DOTweenAnimationExtensions with a Lua state as a bare class table. It gets
 * no instance methods, getters, setters or static functions, only a creator callback.
 */
using System;
using XLua;
using LuaAPI = XLua.LuaDLL.Lua;
using RealStatePtr = System.IntPtr;
using DG.Tweening;
namespace XLua.CSObjectWrap
{
    public class DGTweeningDOTweenAnimationExtensionsWrap 
    {
		public static void __Register(RealStatePtr L)
		{
			ObjectTranslator translator = ObjectTranslatorPool.Instance.Find(L);
			System.Type type = typeof(DG.Tweening.DOTweenAnimationExtensions);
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
		    
			// This creator always raises a Lua error, so calling the class table as a constructor
			// from Lua never yields an object.
			return LuaAPI.luaL_error(L, "DG.Tweening.DOTweenAnimationExtensions does not have a constructor!");
		}
		
		
		
		
		
    }
}
