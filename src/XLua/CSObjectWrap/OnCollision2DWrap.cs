/*
 * Lets Lua scripts create OnCollision2D objects and read or replace three OnCollision2D.Callback
 * fields, enter, exit and stay. __Register installs getters and setters only, with no callable
 * methods, plus a parameterless constructor reached through the class table. Each accessor takes
 * the instance from stack slot 1, and setters also take the new value from slot 2. Any C#
 * exception in an accessor is caught and raised as a Lua error.
 */
using System;
using XLua;
using LuaAPI = XLua.LuaDLL.Lua;
using RealStatePtr = System.IntPtr;
using LuaCSFunction = XLua.LuaDLL.lua_CSFunction;

namespace XLua.CSObjectWrap
{
    public class OnCollision2DWrap
    {
		public static void __Register(RealStatePtr L)
		{
			ObjectTranslator translator = ObjectTranslatorPool.Instance.Find(L);
			System.Type type = typeof(OnCollision2D);
			// The counts 0, 0, 3, 3 mean no metamethods and no methods, plus the three getters and
			// three setters registered next.
			Utils.BeginObjectRegister(type, L, translator, 0, 0, 3, 3);
			
			
			
			
			Utils.RegisterFunc(L, Utils.GETTER_IDX, "enter", _g_get_enter);
            Utils.RegisterFunc(L, Utils.GETTER_IDX, "exit", _g_get_exit);
            Utils.RegisterFunc(L, Utils.GETTER_IDX, "stay", _g_get_stay);
            
			Utils.RegisterFunc(L, Utils.SETTER_IDX, "enter", _s_set_enter);
            Utils.RegisterFunc(L, Utils.SETTER_IDX, "exit", _s_set_exit);
            Utils.RegisterFunc(L, Utils.SETTER_IDX, "stay", _s_set_stay);
            
			Utils.EndObjectRegister(type, L, translator, null, null,
			    null, null, null);

		    // This makes __CreateInstance below the code that runs when Lua calls the class.
		    Utils.BeginClassRegister(type, L, __CreateInstance, 1, 0, 0);
			Utils.EndClassRegister(type, L, translator);
        }

        
		/// <summary>
		/// Exactly one stack value selects new OnCollision2D(), which is pushed with a result count
		/// of 1. With top = 2 or more the branch is skipped and the invalid-arguments error is
		/// raised.
		/// </summary>
		[MonoPInvokeCallback(typeof(LuaCSFunction))]
        static int __CreateInstance(RealStatePtr L)
        {
            
            try {
                ObjectTranslator translator = ObjectTranslatorPool.Instance.Find(L);
                
				if(LuaAPI.lua_gettop(L) == 1)
				{
					OnCollision2D gen_ret = new OnCollision2D();
					translator.Push(L, gen_ret);
                    
					return 1;
				}
				
			}
			catch(Exception gen_e) {
				// The caught exception's text, stack trace included, is raised as a Lua error.
				return LuaAPI.luaL_error(L, "c# exception:" + gen_e);
			}
            return LuaAPI.luaL_error(L, "invalid arguments to OnCollision2D constructor!");
            
        }
        
		
        
		
        
        
        
        
        
        
        
        /// <summary>
        /// Reads enter from the instance in slot 1 and pushes it as the single result. The 1 is
        /// returned only if no exception occurred.
        /// </summary>
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        static int _g_get_enter(RealStatePtr L)
        {
            try {
                ObjectTranslator translator = ObjectTranslatorPool.Instance.Find(L);
			    OnCollision2D gen_to_be_invoked = (OnCollision2D)translator.FastGetCSObj(L, 1);
                translator.Push(L, gen_to_be_invoked.enter);
            } catch(Exception gen_e) {
                return LuaAPI.luaL_error(L, "c# exception:" + gen_e);
            }
            return 1;
        }
        
        /// <summary>
        /// Pushes the exit delegate of the slot-1 instance as one result.
        /// </summary>
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        static int _g_get_exit(RealStatePtr L)
        {
            try {
                ObjectTranslator translator = ObjectTranslatorPool.Instance.Find(L);
			    OnCollision2D gen_to_be_invoked = (OnCollision2D)translator.FastGetCSObj(L, 1);
                translator.Push(L, gen_to_be_invoked.exit);
            } catch(Exception gen_e) {
                return LuaAPI.luaL_error(L, "c# exception:" + gen_e);
            }
            return 1;
        }
        
        /// <summary>
        /// Pushes the stay delegate of the slot-1 instance as one result.
        /// </summary>
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        static int _g_get_stay(RealStatePtr L)
        {
            try {
                ObjectTranslator translator = ObjectTranslatorPool.Instance.Find(L);
			    OnCollision2D gen_to_be_invoked = (OnCollision2D)translator.FastGetCSObj(L, 1);
                translator.Push(L, gen_to_be_invoked.stay);
            } catch(Exception gen_e) {
                return LuaAPI.luaL_error(L, "c# exception:" + gen_e);
            }
            return 1;
        }
        
        
        /// <summary>
        /// Turns the Lua value in slot 2 into an OnCollision2D.Callback and assigns it to enter.
        /// Because this is plain assignment, any earlier callback is dropped rather than chained.
        /// </summary>
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        static int _s_set_enter(RealStatePtr L)
        {
		    try {
                ObjectTranslator translator = ObjectTranslatorPool.Instance.Find(L);
			    OnCollision2D gen_to_be_invoked = (OnCollision2D)translator.FastGetCSObj(L, 1);
			    gen_to_be_invoked.enter = translator.GetDelegate<OnCollision2D.Callback>(L, 2);
            } catch(Exception gen_e) {
                return LuaAPI.luaL_error(L, "c# exception:" + gen_e);
            }
            return 0;
        }
        
        /// <summary>
        /// Overwrites exit with the delegate converted from slot 2 and returns no results.
        /// </summary>
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        static int _s_set_exit(RealStatePtr L)
        {
		    try {
                ObjectTranslator translator = ObjectTranslatorPool.Instance.Find(L);
			    OnCollision2D gen_to_be_invoked = (OnCollision2D)translator.FastGetCSObj(L, 1);
			    gen_to_be_invoked.exit = translator.GetDelegate<OnCollision2D.Callback>(L, 2);
            } catch(Exception gen_e) {
                return LuaAPI.luaL_error(L, "c# exception:" + gen_e);
            }
            return 0;
        }
        
        /// <summary>
        /// Overwrites stay with the delegate converted from slot 2, and 0 results are reported.
        /// </summary>
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        static int _s_set_stay(RealStatePtr L)
        {
		    try {
                ObjectTranslator translator = ObjectTranslatorPool.Instance.Find(L);
			    OnCollision2D gen_to_be_invoked = (OnCollision2D)translator.FastGetCSObj(L, 1);
			    gen_to_be_invoked.stay = translator.GetDelegate<OnCollision2D.Callback>(L, 2);
            } catch(Exception gen_e) {
                return LuaAPI.luaL_error(L, "c# exception:" + gen_e);
            }
            return 0;
        }
        
		
		
		
		
    }
}
