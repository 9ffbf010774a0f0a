/*
 * Binds OnMouseDrug for Lua, letting scripts construct it and call OnBeginDrag, OnDrag and
 * OnEndDrag with a PointerEventData. Scripts can also read or replace three
 * Action<PointerEventData> callback fields. __Register fills the method, getter and setter tables
 * and hooks __CreateInstance into the class table. After that, each callback resolves the
 * translator for the calling state, takes the instance from slot 1 and its argument from slot 2,
 * and reports how many values it pushed. Exceptions are caught inside each callback and raised as
 * Lua errors holding the exception text.
 */
using System;
using XLua;
using LuaAPI = XLua.LuaDLL.Lua;
using RealStatePtr = System.IntPtr;
using LuaCSFunction = XLua.LuaDLL.lua_CSFunction;

namespace XLua.CSObjectWrap
{
    public class OnMouseDrugWrap
    {
		public static void __Register(RealStatePtr L)
		{
			ObjectTranslator translator = ObjectTranslatorPool.Instance.Find(L);
			System.Type type = typeof(OnMouseDrug);
			// The trailing counts are no metamethods plus the three methods, three getters and
			// three setters registered below. Keep them in step with the RegisterFunc calls.
			Utils.BeginObjectRegister(type, L, translator, 0, 3, 3, 3);
			
			// Scripts should call these with colon syntax, such as obj:OnDrag(e), so the instance
			// lands in slot 1 where the callbacks read it.
			Utils.RegisterFunc(L, Utils.METHOD_IDX, "OnBeginDrag", _m_OnBeginDrag);
			Utils.RegisterFunc(L, Utils.METHOD_IDX, "OnDrag", _m_OnDrag);
			Utils.RegisterFunc(L, Utils.METHOD_IDX, "OnEndDrag", _m_OnEndDrag);
			
			
			// The Lua keys copy the C# field spelling exactly. The first key is
			// onBeginDragCallBack with a lowercase o, while the other two start with an uppercase
			// O. A script writing OnBeginDragCallBack therefore does not match this key.
			Utils.RegisterFunc(L, Utils.GETTER_IDX, "onBeginDragCallBack", _g_get_onBeginDragCallBack);
            Utils.RegisterFunc(L, Utils.GETTER_IDX, "OnDragCallBack", _g_get_OnDragCallBack);
            Utils.RegisterFunc(L, Utils.GETTER_IDX, "OnEndDragCallBack", _g_get_OnEndDragCallBack);
            
			Utils.RegisterFunc(L, Utils.SETTER_IDX, "onBeginDragCallBack", _s_set_onBeginDragCallBack);
            Utils.RegisterFunc(L, Utils.SETTER_IDX, "OnDragCallBack", _s_set_OnDragCallBack);
            Utils.RegisterFunc(L, Utils.SETTER_IDX, "OnEndDragCallBack", _s_set_OnEndDragCallBack);
            
			Utils.EndObjectRegister(type, L, translator, null, null,
			    null, null, null);

		    // Registers __CreateInstance as the constructor invoked when Lua calls the class.
		    Utils.BeginClassRegister(type, L, __CreateInstance, 1, 0, 0);
			Utils.EndClassRegister(type, L, translator);
        }

        
		/// <summary>
		/// A stack holding exactly one value creates an OnMouseDrug with the parameterless
		/// constructor and returns 1. With top = 2, for example, the branch is skipped and the
		/// invalid-arguments error is raised instead.
		/// </summary>
		[MonoPInvokeCallback(typeof(LuaCSFunction))]
        static int __CreateInstance(RealStatePtr L)
        {
            
            try {
                ObjectTranslator translator = ObjectTranslatorPool.Instance.Find(L);
                
				if(LuaAPI.lua_gettop(L) == 1)
				{
					OnMouseDrug gen_ret = new OnMouseDrug();
					translator.Push(L, gen_ret);
                    
					return 1;
				}
				
			}
			catch(Exception gen_e) {
				// Reports the caught exception, including its stack trace, to the calling script
				// as a Lua error.
				return LuaAPI.luaL_error(L, "c# exception:" + gen_e);
			}
            return LuaAPI.luaL_error(L, "invalid arguments to OnMouseDrug constructor!");
            
        }
        
		
        
		
        
        /// <summary>
        /// Slot 1 must hold the OnMouseDrug and slot 2 is converted to PointerEventData for
        /// OnBeginDrag. If slot 1 holds another C# type, the cast throws and the catch turns that
        /// into a Lua error. Nothing is pushed, so the result count is 0.
        /// </summary>
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        static int _m_OnBeginDrag(RealStatePtr L)
        {
            try {
            
                ObjectTranslator translator = ObjectTranslatorPool.Instance.Find(L);
			    OnMouseDrug gen_to_be_invoked = (OnMouseDrug)translator.FastGetCSObj(L, 1);
            
            
                UnityEngine.EventSystems.PointerEventData _eventData = (UnityEngine.EventSystems.PointerEventData)translator.GetObject(L, 2, typeof(UnityEngine.EventSystems.PointerEventData));
                gen_to_be_invoked.OnBeginDrag( _eventData );
            
            
                
                return 0;
            } catch(Exception gen_e) {
                return LuaAPI.luaL_error(L, "c# exception:" + gen_e);
            }
        }
        
        /// <summary>
        /// Forwards the slot-2 event data to OnDrag on the slot-1 instance and returns no results.
        /// </summary>
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        static int _m_OnDrag(RealStatePtr L)
        {
            try {
            
                ObjectTranslator translator = ObjectTranslatorPool.Instance.Find(L);
			    OnMouseDrug gen_to_be_invoked = (OnMouseDrug)translator.FastGetCSObj(L, 1);
            
            
                UnityEngine.EventSystems.PointerEventData _eventData = (UnityEngine.EventSystems.PointerEventData)translator.GetObject(L, 2, typeof(UnityEngine.EventSystems.PointerEventData));
                gen_to_be_invoked.OnDrag( _eventData );
            
            
                
                return 0;
            } catch(Exception gen_e) {
                return LuaAPI.luaL_error(L, "c# exception:" + gen_e);
            }
        }
        
        /// <summary>
        /// Forwards slot 2 to OnEndDrag and reports 0 results.
        /// </summary>
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        static int _m_OnEndDrag(RealStatePtr L)
        {
            try {
            
                ObjectTranslator translator = ObjectTranslatorPool.Instance.Find(L);
			    OnMouseDrug gen_to_be_invoked = (OnMouseDrug)translator.FastGetCSObj(L, 1);
            
            
                UnityEngine.EventSystems.PointerEventData _eventData = (UnityEngine.EventSystems.PointerEventData)translator.GetObject(L, 2, typeof(UnityEngine.EventSystems.PointerEventData));
                gen_to_be_invoked.OnEndDrag( _eventData );
            
            
                
                return 0;
            } catch(Exception gen_e) {
                return LuaAPI.luaL_error(L, "c# exception:" + gen_e);
            }
        }
        
        
        
        
        /// <summary>
        /// Pushes the onBeginDragCallBack field as the single result. The return of 1 happens only
        /// after the push succeeds.
        /// </summary>
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        static int _g_get_onBeginDragCallBack(RealStatePtr L)
        {
            try {
                ObjectTranslator translator = ObjectTranslatorPool.Instance.Find(L);
			    OnMouseDrug gen_to_be_invoked = (OnMouseDrug)translator.FastGetCSObj(L, 1);
                translator.Push(L, gen_to_be_invoked.onBeginDragCallBack);
            } catch(Exception gen_e) {
                return LuaAPI.luaL_error(L, "c# exception:" + gen_e);
            }
            return 1;
        }
        
        /// <summary>
        /// Pushes the OnDragCallBack delegate of the slot-1 instance as one result.
        /// </summary>
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        static int _g_get_OnDragCallBack(RealStatePtr L)
        {
            try {
                ObjectTranslator translator = ObjectTranslatorPool.Instance.Find(L);
			    OnMouseDrug gen_to_be_invoked = (OnMouseDrug)translator.FastGetCSObj(L, 1);
                translator.Push(L, gen_to_be_invoked.OnDragCallBack);
            } catch(Exception gen_e) {
                return LuaAPI.luaL_error(L, "c# exception:" + gen_e);
            }
            return 1;
        }
        
        /// <summary>
        /// Pushes the OnEndDragCallBack delegate of the slot-1 instance as one result.
        /// </summary>
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        static int _g_get_OnEndDragCallBack(RealStatePtr L)
        {
            try {
                ObjectTranslator translator = ObjectTranslatorPool.Instance.Find(L);
			    OnMouseDrug gen_to_be_invoked = (OnMouseDrug)translator.FastGetCSObj(L, 1);
                translator.Push(L, gen_to_be_invoked.OnEndDragCallBack);
            } catch(Exception gen_e) {
                return LuaAPI.luaL_error(L, "c# exception:" + gen_e);
            }
            return 1;
        }
        
        
        /// <summary>
        /// Wraps the Lua value in slot 2 as an Action&lt;PointerEventData&gt; and stores it in
        /// onBeginDragCallBack. Plain assignment replaces any earlier handler rather than adding to
        /// it.
        /// </summary>
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        static int _s_set_onBeginDragCallBack(RealStatePtr L)
        {
		    try {
                ObjectTranslator translator = ObjectTranslatorPool.Instance.Find(L);
			    OnMouseDrug gen_to_be_invoked = (OnMouseDrug)translator.FastGetCSObj(L, 1);
			    gen_to_be_invoked.onBeginDragCallBack = translator.GetDelegate<System.Action<UnityEngine.EventSystems.PointerEventData>>(L, 2);
            } catch(Exception gen_e) {
                return LuaAPI.luaL_error(L, "c# exception:" + gen_e);
            }
            return 0;
        }
        
        /// <summary>
        /// Converts slot 2 to Action&lt;PointerEventData&gt; and overwrites OnDragCallBack,
        /// returning no results.
        /// </summary>
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        static int _s_set_OnDragCallBack(RealStatePtr L)
        {
		    try {
                ObjectTranslator translator = ObjectTranslatorPool.Instance.Find(L);
			    OnMouseDrug gen_to_be_invoked = (OnMouseDrug)translator.FastGetCSObj(L, 1);
			    gen_to_be_invoked.OnDragCallBack = translator.GetDelegate<System.Action<UnityEngine.EventSystems.PointerEventData>>(L, 2);
            } catch(Exception gen_e) {
                return LuaAPI.luaL_error(L, "c# exception:" + gen_e);
            }
            return 0;
        }
        
        /// <summary>
        /// Overwrites OnEndDragCallBack with the delegate built from slot 2, and 0 results are
        /// reported.
        /// </summary>
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        static int _s_set_OnEndDragCallBack(RealStatePtr L)
        {
		    try {
                ObjectTranslator translator = ObjectTranslatorPool.Instance.Find(L);
			    OnMouseDrug gen_to_be_invoked = (OnMouseDrug)translator.FastGetCSObj(L, 1);
			    gen_to_be_invoked.OnEndDragCallBack = translator.GetDelegate<System.Action<UnityEngine.EventSystems.PointerEventData>>(L, 2);
            } catch(Exception gen_e) {
                return LuaAPI.luaL_error(L, "c# exception:" + gen_e);
            }
            return 0;
        }
        
		
		
		
		
    }
}
