/*
 * Makes DOTween's PureQuaternionPlugin callable from Lua. __Register fills the instance method
 * table and the class table, and each callback reads its arguments from fixed Lua stack slots; for
 * instance methods, slot 1 holds the plugin. Arguments are converted through the ObjectTranslator
 * found for the state, then the C# member is called. Any result is pushed back, and the callback's
 * return value tells Lua how many results it gets. Each callback turns a caught C# exception into
 * a Lua error, and calls matching no accepted shape raise an invalid-arguments error.
 */
using System;
using XLua;
using LuaAPI = XLua.LuaDLL.Lua;
using RealStatePtr = System.IntPtr;
using DG.Tweening.Core;
using DG.Tweening;
using DG.Tweening.Plugins.Options;
namespace XLua.CSObjectWrap
{
    /// <summary>
    /// Binds PureQuaternionPlugin for Lua: seven instance methods in the method table plus the
    /// static Plug on the class table.
    /// </summary>
    public class DGTweeningCustomPluginsPureQuaternionPluginWrap 
    {
		/// <summary>
		/// The RegisterFunc calls sit between their Begin/End pair: METHOD_IDX entries go to
		/// instances and the CLS_IDX entry goes to the class.
		/// </summary>
		public static void __Register(RealStatePtr L)
		{
			ObjectTranslator translator = ObjectTranslatorPool.Instance.Find(L);
			System.Type type = typeof(DG.Tweening.CustomPlugins.PureQuaternionPlugin);
			// The 7 must match the number of RegisterFunc calls to METHOD_IDX below, so adding
			// or removing a method means updating it.
			Utils.BeginObjectRegister(type, L, translator, 0, 7, 0, 0, -1);
			
			Utils.RegisterFunc(L, Utils.METHOD_IDX, "Reset", _m_Reset);
			Utils.RegisterFunc(L, Utils.METHOD_IDX, "SetFrom", _m_SetFrom);
			Utils.RegisterFunc(L, Utils.METHOD_IDX, "ConvertToStartValue", _m_ConvertToStartValue);
			Utils.RegisterFunc(L, Utils.METHOD_IDX, "SetRelativeEndValue", _m_SetRelativeEndValue);
			Utils.RegisterFunc(L, Utils.METHOD_IDX, "SetChangeValue", _m_SetChangeValue);
			Utils.RegisterFunc(L, Utils.METHOD_IDX, "GetSpeedBasedDuration", _m_GetSpeedBasedDuration);
			Utils.RegisterFunc(L, Utils.METHOD_IDX, "EvaluateAndApply", _m_EvaluateAndApply);
			
			
			Utils.EndObjectRegister(type, L, translator, null, null, null, null, null);

		    // The class field count of 2 is one more than the single CLS_IDX RegisterFunc that
		    // follows, just as the empty wrappers pass 1 with none registered, so it must rise
		    // with each static member added.
		    Utils.BeginClassRegister(type, L, __CreateInstance, 2, 0, 0);
			Utils.RegisterFunc(L, Utils.CLS_IDX, "Plug", _m_Plug_xlua_st_);
			
			
			Utils.EndClassRegister(type, L, translator);
		}
		
		
		/// <summary>
		/// Constructor callback for the class table. It succeeds only when the Lua stack holds
		/// exactly one value, then builds a new plugin and pushes it as the one result.
		/// </summary>
		[MonoPInvokeCallbackAttribute(typeof(LuaDLL.lua_CSFunction))]
		static int __CreateInstance(RealStatePtr L)
		{
			try {
			    ObjectTranslator translator = ObjectTranslatorPool.Instance.Find(L);
				
				if(LuaAPI.lua_gettop(L) == 1)
				{
					
					DG.Tweening.CustomPlugins.PureQuaternionPlugin gen_ret = new DG.Tweening.CustomPlugins.PureQuaternionPlugin();
					translator.Push(L, gen_ret);
                    
					return 1;
				}
				
			}
			catch(System.Exception gen_e) {
				// Any C# exception thrown while building or pushing becomes a Lua error, and the
				// concatenation uses the exception's ToString, which includes its message and
				// stack trace.
				return LuaAPI.luaL_error(L, "c# exception:" + gen_e);
			}
			// Reached when the stack holds zero values or two or more, for example when extra
			// arguments are passed.
			return LuaAPI.luaL_error(L, "invalid arguments to DG.Tweening.CustomPlugins.PureQuaternionPlugin constructor!");
            
		}
		
        
		
        
		/// <summary>
		/// Static Plug on the class table. It reads nothing from the stack, so any arguments Lua
		/// passes are ignored, and it pushes the plugin that Plug returns as its single result.
		/// </summary>
		[MonoPInvokeCallbackAttribute(typeof(LuaDLL.lua_CSFunction))]
		static int _m_Plug_xlua_st_(RealStatePtr L)
		{
		    try {
            
			    ObjectTranslator translator = ObjectTranslatorPool.Instance.Find(L);
			    
                
                {
                    
                        DG.Tweening.CustomPlugins.PureQuaternionPlugin gen_ret = DG.Tweening.CustomPlugins.PureQuaternionPlugin.Plug(  );
                        translator.Push(L, gen_ret);
                    
                    
                    
                    return 1;
                }
                
            
            
            
			} catch(System.Exception gen_e) {
				return LuaAPI.luaL_error(L, "c# exception:" + gen_e);
			}
        }
        
        
        /// <summary>
        /// Reset(tween) takes the plugin in slot 1 and the TweenerCore of Quaternion, Quaternion,
        /// NoOptions in slot 2, and pushes nothing, so Lua receives no results.
        /// </summary>
        [MonoPInvokeCallbackAttribute(typeof(LuaDLL.lua_CSFunction))]
        static int _m_Reset(RealStatePtr L)
        {
		    try {
                ObjectTranslator translator = ObjectTranslatorPool.Instance.Find(L);
			
            
                // The cast throws InvalidCastException if slot 1 holds another C# type, and a null
                // instance makes the call below throw NullReferenceException; both are caught and
                // become Lua errors. Every instance method here opens the same way.
                DG.Tweening.CustomPlugins.PureQuaternionPlugin gen_to_be_invoked = (DG.Tweening.CustomPlugins.PureQuaternionPlugin)translator.FastGetCSObj(L, 1);
                DG.Tweening.Core.TweenerCore<UnityEngine.Quaternion, UnityEngine.Quaternion, NoOptions> gen_param0 = (DG.Tweening.Core.TweenerCore<UnityEngine.Quaternion, UnityEngine.Quaternion, NoOptions>)translator.GetObject(L, 2, typeof(DG.Tweening.Core.TweenerCore<UnityEngine.Quaternion, UnityEngine.Quaternion, NoOptions>));
                    gen_to_be_invoked.Reset( gen_param0 );
            
            
			} catch(System.Exception gen_e) {
				return LuaAPI.luaL_error(L, "c# exception:" + gen_e);
			}
            return 0;
        }
        
        /// <summary>
        /// SetFrom has two overloads, and one is chosen by the Lua stack size and the type found in
        /// each slot.
        /// </summary>
        [MonoPInvokeCallbackAttribute(typeof(LuaDLL.lua_CSFunction))]
        static int _m_SetFrom(RealStatePtr L)
        {
		    try {
                ObjectTranslator translator = ObjectTranslatorPool.Instance.Find(L);
			
            
                DG.Tweening.CustomPlugins.PureQuaternionPlugin gen_to_be_invoked = (DG.Tweening.CustomPlugins.PureQuaternionPlugin)translator.FastGetCSObj(L, 1);
            
            
			    // The count includes slot 1, the instance. obj:SetFrom(tween, true) gives 3 and
			    // picks the two-argument overload, while obj:SetFrom(tween, q, false) gives 4 and
			    // picks the three-argument one.
			    int gen_param_count = LuaAPI.lua_gettop(L);
            
                // The last argument must be a real Lua boolean. Nil or a number fails the
                // LUA_TBOOLEAN check, so such a call matches neither branch and ends in the
                // invalid-arguments error.
                if(gen_param_count == 3&& translator.Assignable<DG.Tweening.Core.TweenerCore<UnityEngine.Quaternion, UnityEngine.Quaternion, NoOptions>>(L, 2)&& LuaTypes.LUA_TBOOLEAN == LuaAPI.lua_type(L, 3))
                {
                    DG.Tweening.Core.TweenerCore<UnityEngine.Quaternion, UnityEngine.Quaternion, NoOptions> gen_param0 = (DG.Tweening.Core.TweenerCore<UnityEngine.Quaternion, UnityEngine.Quaternion, NoOptions>)translator.GetObject(L, 2, typeof(DG.Tweening.Core.TweenerCore<UnityEngine.Quaternion, UnityEngine.Quaternion, NoOptions>));
                    bool gen_param1 = LuaAPI.lua_toboolean(L, 3);
                    
                    gen_to_be_invoked.SetFrom( gen_param0, gen_param1 );
                    
                    
                    
                    return 0;
                }
                // Both the tween in slot 2 and the Quaternion in slot 3 are tested with Assignable
                // before conversion, so a wrong type skips this branch instead of throwing.
                if(gen_param_count == 4&& translator.Assignable<DG.Tweening.Core.TweenerCore<UnityEngine.Quaternion, UnityEngine.Quaternion, NoOptions>>(L, 2)&& translator.Assignable<UnityEngine.Quaternion>(L, 3)&& LuaTypes.LUA_TBOOLEAN == LuaAPI.lua_type(L, 4))
                {
                    DG.Tweening.Core.TweenerCore<UnityEngine.Quaternion, UnityEngine.Quaternion, NoOptions> gen_param0 = (DG.Tweening.Core.TweenerCore<UnityEngine.Quaternion, UnityEngine.Quaternion, NoOptions>)translator.GetObject(L, 2, typeof(DG.Tweening.Core.TweenerCore<UnityEngine.Quaternion, UnityEngine.Quaternion, NoOptions>));
                    UnityEngine.Quaternion gen_param1;translator.Get(L, 3, out gen_param1);
                    bool gen_param2 = LuaAPI.lua_toboolean(L, 4);
                    
                    gen_to_be_invoked.SetFrom( gen_param0, gen_param1, gen_param2 );
                    
                    
                    
                    return 0;
                }
                
			} catch(System.Exception gen_e) {
				return LuaAPI.luaL_error(L, "c# exception:" + gen_e);
			}
            // Reached when no branch matched, including any stack size other than 3 or 4.
            return LuaAPI.luaL_error(L, "invalid arguments to DG.Tweening.CustomPlugins.PureQuaternionPlugin.SetFrom!");
            
        }
        
        /// <summary>
        /// ConvertToStartValue(tween, value) reads the TweenerCore from slot 2 and a Quaternion
        /// from slot 3 with no count or type check first, and returns one Quaternion to Lua.
        /// </summary>
        [MonoPInvokeCallbackAttribute(typeof(LuaDLL.lua_CSFunction))]
        static int _m_ConvertToStartValue(RealStatePtr L)
        {
		    try {
                ObjectTranslator translator = ObjectTranslatorPool.Instance.Find(L);
			
            
                DG.Tweening.CustomPlugins.PureQuaternionPlugin gen_to_be_invoked = (DG.Tweening.CustomPlugins.PureQuaternionPlugin)translator.FastGetCSObj(L, 1);
                DG.Tweening.Core.TweenerCore<UnityEngine.Quaternion, UnityEngine.Quaternion, NoOptions> gen_param0 = (DG.Tweening.Core.TweenerCore<UnityEngine.Quaternion, UnityEngine.Quaternion, NoOptions>)translator.GetObject(L, 2, typeof(DG.Tweening.Core.TweenerCore<UnityEngine.Quaternion, UnityEngine.Quaternion, NoOptions>));
                UnityEngine.Quaternion gen_param1;translator.Get(L, 3, out gen_param1);
                
                    UnityEngine.Quaternion gen_ret = gen_to_be_invoked.ConvertToStartValue( gen_param0, gen_param1 );
                    // The Quaternion-specific push is used here, and the return of 1 after the try
                    // block counts this value.
                    translator.PushUnityEngineQuaternion(L, gen_ret);
            
            
            
			} catch(System.Exception gen_e) {
				return LuaAPI.luaL_error(L, "c# exception:" + gen_e);
			}
            return 1;
        }
        
        /// <summary>
        /// SetRelativeEndValue(tween) uses the same slot layout as Reset and pushes no result.
        /// </summary>
        [MonoPInvokeCallbackAttribute(typeof(LuaDLL.lua_CSFunction))]
        static int _m_SetRelativeEndValue(RealStatePtr L)
        {
		    try {
                ObjectTranslator translator = ObjectTranslatorPool.Instance.Find(L);
			
            
                DG.Tweening.CustomPlugins.PureQuaternionPlugin gen_to_be_invoked = (DG.Tweening.CustomPlugins.PureQuaternionPlugin)translator.FastGetCSObj(L, 1);
                DG.Tweening.Core.TweenerCore<UnityEngine.Quaternion, UnityEngine.Quaternion, NoOptions> gen_param0 = (DG.Tweening.Core.TweenerCore<UnityEngine.Quaternion, UnityEngine.Quaternion, NoOptions>)translator.GetObject(L, 2, typeof(DG.Tweening.Core.TweenerCore<UnityEngine.Quaternion, UnityEngine.Quaternion, NoOptions>));
                    gen_to_be_invoked.SetRelativeEndValue( gen_param0 );
            
            
			} catch(System.Exception gen_e) {
				return LuaAPI.luaL_error(L, "c# exception:" + gen_e);
			}
            return 0;
        }
        
        /// <summary>
        /// SetChangeValue(tween) uses the same slot layout as Reset and pushes no result.
        /// </summary>
        [MonoPInvokeCallbackAttribute(typeof(LuaDLL.lua_CSFunction))]
        static int _m_SetChangeValue(RealStatePtr L)
        {
		    try {
                ObjectTranslator translator = ObjectTranslatorPool.Instance.Find(L);
			
            
                DG.Tweening.CustomPlugins.PureQuaternionPlugin gen_to_be_invoked = (DG.Tweening.CustomPlugins.PureQuaternionPlugin)translator.FastGetCSObj(L, 1);
                DG.Tweening.Core.TweenerCore<UnityEngine.Quaternion, UnityEngine.Quaternion, NoOptions> gen_param0 = (DG.Tweening.Core.TweenerCore<UnityEngine.Quaternion, UnityEngine.Quaternion, NoOptions>)translator.GetObject(L, 2, typeof(DG.Tweening.Core.TweenerCore<UnityEngine.Quaternion, UnityEngine.Quaternion, NoOptions>));
                    gen_to_be_invoked.SetChangeValue( gen_param0 );
            
            
			} catch(System.Exception gen_e) {
				return LuaAPI.luaL_error(L, "c# exception:" + gen_e);
			}
            return 0;
        }
        
        /// <summary>
        /// Reads NoOptions from slot 2, a number from slot 3 and a Quaternion from slot 4, and
        /// returns the float result to Lua as one number.
        /// </summary>
        [MonoPInvokeCallbackAttribute(typeof(LuaDLL.lua_CSFunction))]
        static int _m_GetSpeedBasedDuration(RealStatePtr L)
        {
		    try {
                ObjectTranslator translator = ObjectTranslatorPool.Instance.Find(L);
			
            
                DG.Tweening.CustomPlugins.PureQuaternionPlugin gen_to_be_invoked = (DG.Tweening.CustomPlugins.PureQuaternionPlugin)translator.FastGetCSObj(L, 1);
                NoOptions gen_param0;translator.Get(L, 2, out gen_param0);
                // lua_tonumber yields 0 for a value it cannot convert, so a missing or non-numeric
                // slot 3 passes 0 instead of failing. The double is also narrowed to float, so 0.1
                // arrives as about 0.100000001.
                float gen_param1 = (float)LuaAPI.lua_tonumber(L, 3);
                UnityEngine.Quaternion gen_param2;translator.Get(L, 4, out gen_param2);
                
                    float gen_ret = gen_to_be_invoked.GetSpeedBasedDuration( gen_param0, gen_param1, gen_param2 );
                    LuaAPI.lua_pushnumber(L, gen_ret);
            
            
            
			} catch(System.Exception gen_e) {
				return LuaAPI.luaL_error(L, "c# exception:" + gen_e);
			}
            return 1;
        }
        
        /// <summary>
        /// EvaluateAndApply takes eleven positional arguments in slots 2 through 12, in the C#
        /// parameter order. The stack size is never checked, so a shifted argument is converted as
        /// the wrong parameter.
        /// </summary>
        [MonoPInvokeCallbackAttribute(typeof(LuaDLL.lua_CSFunction))]
        static int _m_EvaluateAndApply(RealStatePtr L)
        {
		    try {
                ObjectTranslator translator = ObjectTranslatorPool.Instance.Find(L);
			
            
                DG.Tweening.CustomPlugins.PureQuaternionPlugin gen_to_be_invoked = (DG.Tweening.CustomPlugins.PureQuaternionPlugin)translator.FastGetCSObj(L, 1);
                NoOptions gen_param0;translator.Get(L, 2, out gen_param0);
                DG.Tweening.Tween gen_param1 = (DG.Tweening.Tween)translator.GetObject(L, 3, typeof(DG.Tweening.Tween));
                bool gen_param2 = LuaAPI.lua_toboolean(L, 4);
                // Slots 5 and 6 are converted to DOGetter and DOSetter delegates of Quaternion, so
                // Lua can pass functions for the getter and the setter.
                DG.Tweening.Core.DOGetter<UnityEngine.Quaternion> gen_param3 = translator.GetDelegate<DG.Tweening.Core.DOGetter<UnityEngine.Quaternion>>(L, 5);
                DG.Tweening.Core.DOSetter<UnityEngine.Quaternion> gen_param4 = translator.GetDelegate<DG.Tweening.Core.DOSetter<UnityEngine.Quaternion>>(L, 6);
                float gen_param5 = (float)LuaAPI.lua_tonumber(L, 7);
                UnityEngine.Quaternion gen_param6;translator.Get(L, 8, out gen_param6);
                UnityEngine.Quaternion gen_param7;translator.Get(L, 9, out gen_param7);
                float gen_param8 = (float)LuaAPI.lua_tonumber(L, 10);
                // Slots 4 and 11 use lua_toboolean, so any value other than nil and false counts
                // as true, including 0.
                bool gen_param9 = LuaAPI.lua_toboolean(L, 11);
                DG.Tweening.Core.Enums.UpdateNotice gen_param10;translator.Get(L, 12, out gen_param10);
                
                // Nothing is pushed afterwards, so Lua receives no results.
                gen_to_be_invoked.EvaluateAndApply( gen_param0, gen_param1, gen_param2, gen_param3, gen_param4, gen_param5, gen_param6, gen_param7, gen_param8, gen_param9, gen_param10 );
                
                
                
			} catch(System.Exception gen_e) {
				return LuaAPI.luaL_error(L, "c# exception:" + gen_e);
			}
            return 0;
        }
        
        
		
		
		
		
    }
}
