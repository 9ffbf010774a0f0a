/*
 * Exposes ObjDrag to Lua scripts through xLua. __Register fills the object's method, getter and
 * setter tables and the class table with the static callbacks below, and Lua later calls them with
 * its interpreter state. Each callback looks up the translator bound to that state and reads its
 * arguments from fixed stack slots: slot 1 holds the ObjDrag instance, and slot 2 holds the event
 * data or the new value. It then acts on the C# object and returns how many values it pushed back.
 * The four On* methods forward a PointerEventData to the instance, and the paired getters and
 * setters read or replace its four ObjDrag.Func delegate fields. Any C# exception is caught inside
 * the callback and raised as a Lua error carrying the exception text.
 */
using System;
using XLua;
using LuaAPI = XLua.LuaDLL.Lua;
using RealStatePtr = System.IntPtr;
using LuaCSFunction = XLua.LuaDLL.lua_CSFunction;

namespace XLua.CSObjectWrap
{
    public class ObjDragWrap
    {
		public static void __Register(RealStatePtr L)
		{
			ObjectTranslator translator = ObjectTranslatorPool.Instance.Find(L);
			System.Type type = typeof(ObjDrag);
			// The trailing 0, 4, 4, 4 stand for no metamethods plus the four methods, four getters
			// and four setters registered next. If a member is added or removed, keep these counts
			// in step with the RegisterFunc calls.
			Utils.BeginObjectRegister(type, L, translator, 0, 4, 4, 4);
			
			// These entries go into the method table, so scripts call them with colon syntax such
			// as obj:OnDrag(e). Lua's colon call puts the instance in slot 1, which is where the
			// _m_ callbacks look for it.
			Utils.RegisterFunc(L, Utils.METHOD_IDX, "OnInitializePotentialDrag", _m_OnInitializePotentialDrag);
			Utils.RegisterFunc(L, Utils.METHOD_IDX, "OnBeginDrag", _m_OnBeginDrag);
			Utils.RegisterFunc(L, Utils.METHOD_IDX, "OnDrag", _m_OnDrag);
			Utils.RegisterFunc(L, Utils.METHOD_IDX, "OnEndDrag", _m_OnEndDrag);
			
			
			// Getters and setters share the same four string keys, so reading obj.BeginDrag runs
			// the getter and assigning obj.BeginDrag runs the setter. The keys are matched exactly
			// as written.
			Utils.RegisterFunc(L, Utils.GETTER_IDX, "InitializePotentialDrag", _g_get_InitializePotentialDrag);
            Utils.RegisterFunc(L, Utils.GETTER_IDX, "BeginDrag", _g_get_BeginDrag);
            Utils.RegisterFunc(L, Utils.GETTER_IDX, "Drag", _g_get_Drag);
            Utils.RegisterFunc(L, Utils.GETTER_IDX, "EndDrag", _g_get_EndDrag);
            
			Utils.RegisterFunc(L, Utils.SETTER_IDX, "InitializePotentialDrag", _s_set_InitializePotentialDrag);
            Utils.RegisterFunc(L, Utils.SETTER_IDX, "BeginDrag", _s_set_BeginDrag);
            Utils.RegisterFunc(L, Utils.SETTER_IDX, "Drag", _s_set_Drag);
            Utils.RegisterFunc(L, Utils.SETTER_IDX, "EndDrag", _s_set_EndDrag);
            
			Utils.EndObjectRegister(type, L, translator, null, null,
			    null, null, null);

		    // This hooks __CreateInstance into the class table as the constructor, so a Lua call
		    // on the class ends up there.
		    Utils.BeginClassRegister(type, L, __CreateInstance, 1, 0, 0);
			Utils.EndClassRegister(type, L, translator);
        }

        
		/// <summary>
		/// The constructor accepts only a stack of exactly one value, which maps to the
		/// parameterless constructor. With top = 1, a new ObjDrag is pushed and 1 is returned as
		/// the result count. With top = 2 or more the branch is skipped and control reaches the
		/// invalid-arguments error at the end.
		/// </summary>
		[MonoPInvokeCallback(typeof(LuaCSFunction))]
        static int __CreateInstance(RealStatePtr L)
        {
            
            try {
                ObjectTranslator translator = ObjectTranslatorPool.Instance.Find(L);
                
				if(LuaAPI.lua_gettop(L) == 1)
				{
					ObjDrag gen_ret = new ObjDrag();
					translator.Push(L, gen_ret);
                    
					return 1;
				}
				
			}
			catch(Exception gen_e) {
				// The exception text, including its stack trace, becomes a Lua error in the
				// calling script instead of propagating as a .NET exception.
				return LuaAPI.luaL_error(L, "c# exception:" + gen_e);
			}
            return LuaAPI.luaL_error(L, "invalid arguments to ObjDrag constructor!");
            
        }
        
		
        
		
        
        /// <summary>
        /// Lua calls this as obj:OnInitializePotentialDrag(eventData). Slot 1 must hold the
        /// ObjDrag, and slot 2 is converted to PointerEventData before the instance method runs.
        /// Nothing is pushed, so the result count is 0.
        /// </summary>
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        static int _m_OnInitializePotentialDrag(RealStatePtr L)
        {
            try {
            
                ObjectTranslator translator = ObjectTranslatorPool.Instance.Find(L);
			    // If slot 1 holds some other C# type, the cast throws and the catch below reports
			    // it to Lua as an error.
			    ObjDrag gen_to_be_invoked = (ObjDrag)translator.FastGetCSObj(L, 1);
            
            
                UnityEngine.EventSystems.PointerEventData _eventData = (UnityEngine.EventSystems.PointerEventData)translator.GetObject(L, 2, typeof(UnityEngine.EventSystems.PointerEventData));
                gen_to_be_invoked.OnInitializePotentialDrag( _eventData );
            
            
                
                return 0;
            } catch(Exception gen_e) {
                return LuaAPI.luaL_error(L, "c# exception:" + gen_e);
            }
        }
        
        /// <summary>
        /// This has the same shape as the callback above but forwards slot 2 to OnBeginDrag, and it
        /// returns 0 results.
        /// </summary>
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        static int _m_OnBeginDrag(RealStatePtr L)
        {
            try {
            
                ObjectTranslator translator = ObjectTranslatorPool.Instance.Find(L);
			    ObjDrag gen_to_be_invoked = (ObjDrag)translator.FastGetCSObj(L, 1);
            
            
                UnityEngine.EventSystems.PointerEventData _eventData = (UnityEngine.EventSystems.PointerEventData)translator.GetObject(L, 2, typeof(UnityEngine.EventSystems.PointerEventData));
                gen_to_be_invoked.OnBeginDrag( _eventData );
            
            
                
                return 0;
            } catch(Exception gen_e) {
                return LuaAPI.luaL_error(L, "c# exception:" + gen_e);
            }
        }
        
        /// <summary>
        /// This forwards the converted PointerEventData in slot 2 to OnDrag on the slot-1 instance
        /// and pushes nothing back.
        /// </summary>
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        static int _m_OnDrag(RealStatePtr L)
        {
            try {
            
                ObjectTranslator translator = ObjectTranslatorPool.Instance.Find(L);
			    ObjDrag gen_to_be_invoked = (ObjDrag)translator.FastGetCSObj(L, 1);
            
            
                UnityEngine.EventSystems.PointerEventData _eventData = (UnityEngine.EventSystems.PointerEventData)translator.GetObject(L, 2, typeof(UnityEngine.EventSystems.PointerEventData));
                gen_to_be_invoked.OnDrag( _eventData );
            
            
                
                return 0;
            } catch(Exception gen_e) {
                return LuaAPI.luaL_error(L, "c# exception:" + gen_e);
            }
        }
        
        /// <summary>
        /// This is the end-of-drag counterpart: slot 2 is passed to OnEndDrag, and 0 results are
        /// reported.
        /// </summary>
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        static int _m_OnEndDrag(RealStatePtr L)
        {
            try {
            
                ObjectTranslator translator = ObjectTranslatorPool.Instance.Find(L);
			    ObjDrag gen_to_be_invoked = (ObjDrag)translator.FastGetCSObj(L, 1);
            
            
                UnityEngine.EventSystems.PointerEventData _eventData = (UnityEngine.EventSystems.PointerEventData)translator.GetObject(L, 2, typeof(UnityEngine.EventSystems.PointerEventData));
                gen_to_be_invoked.OnEndDrag( _eventData );
            
            
                
                return 0;
            } catch(Exception gen_e) {
                return LuaAPI.luaL_error(L, "c# exception:" + gen_e);
            }
        }
        
        
        
        
        /// <summary>
        /// Pushes the current InitializePotentialDrag delegate of the slot-1 instance as the single
        /// result. The return of 1 is reached only when reading the field and pushing it both
        /// succeed; otherwise the error path runs instead.
        /// </summary>
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        static int _g_get_InitializePotentialDrag(RealStatePtr L)
        {
            try {
                ObjectTranslator translator = ObjectTranslatorPool.Instance.Find(L);
			    ObjDrag gen_to_be_invoked = (ObjDrag)translator.FastGetCSObj(L, 1);
                translator.Push(L, gen_to_be_invoked.InitializePotentialDrag);
            } catch(Exception gen_e) {
                return LuaAPI.luaL_error(L, "c# exception:" + gen_e);
            }
            return 1;
        }
        
        /// <summary>
        /// Pushes the BeginDrag field of the slot-1 instance and reports one result.
        /// </summary>
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        static int _g_get_BeginDrag(RealStatePtr L)
        {
            try {
                ObjectTranslator translator = ObjectTranslatorPool.Instance.Find(L);
			    ObjDrag gen_to_be_invoked = (ObjDrag)translator.FastGetCSObj(L, 1);
                translator.Push(L, gen_to_be_invoked.BeginDrag);
            } catch(Exception gen_e) {
                return LuaAPI.luaL_error(L, "c# exception:" + gen_e);
            }
            return 1;
        }
        
        /// <summary>
        /// Reads the Drag delegate and returns it to Lua as one value.
        /// </summary>
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        static int _g_get_Drag(RealStatePtr L)
        {
            try {
                ObjectTranslator translator = ObjectTranslatorPool.Instance.Find(L);
			    ObjDrag gen_to_be_invoked = (ObjDrag)translator.FastGetCSObj(L, 1);
                translator.Push(L, gen_to_be_invoked.Drag);
            } catch(Exception gen_e) {
                return LuaAPI.luaL_error(L, "c# exception:" + gen_e);
            }
            return 1;
        }
        
        /// <summary>
        /// Reads the EndDrag delegate and returns it to Lua as one value.
        /// </summary>
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        static int _g_get_EndDrag(RealStatePtr L)
        {
            try {
                ObjectTranslator translator = ObjectTranslatorPool.Instance.Find(L);
			    ObjDrag gen_to_be_invoked = (ObjDrag)translator.FastGetCSObj(L, 1);
                translator.Push(L, gen_to_be_invoked.EndDrag);
            } catch(Exception gen_e) {
                return LuaAPI.luaL_error(L, "c# exception:" + gen_e);
            }
            return 1;
        }
        
        
        /// <summary>
        /// The translator turns the Lua value in slot 2 into an ObjDrag.Func, which is stored in
        /// InitializePotentialDrag. Because this is plain assignment, it replaces any delegate held
        /// before rather than adding to it. No value goes back to Lua.
        /// </summary>
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        static int _s_set_InitializePotentialDrag(RealStatePtr L)
        {
		    try {
                ObjectTranslator translator = ObjectTranslatorPool.Instance.Find(L);
			    ObjDrag gen_to_be_invoked = (ObjDrag)translator.FastGetCSObj(L, 1);
			    gen_to_be_invoked.InitializePotentialDrag = translator.GetDelegate<ObjDrag.Func>(L, 2);
            } catch(Exception gen_e) {
                return LuaAPI.luaL_error(L, "c# exception:" + gen_e);
            }
            return 0;
        }
        
        /// <summary>
        /// Converts slot 2 to ObjDrag.Func and overwrites BeginDrag with it, discarding the
        /// previous handler.
        /// </summary>
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        static int _s_set_BeginDrag(RealStatePtr L)
        {
		    try {
                ObjectTranslator translator = ObjectTranslatorPool.Instance.Find(L);
			    ObjDrag gen_to_be_invoked = (ObjDrag)translator.FastGetCSObj(L, 1);
			    gen_to_be_invoked.BeginDrag = translator.GetDelegate<ObjDrag.Func>(L, 2);
            } catch(Exception gen_e) {
                return LuaAPI.luaL_error(L, "c# exception:" + gen_e);
            }
            return 0;
        }
        
        /// <summary>
        /// Replaces the Drag field with the delegate built from slot 2 and returns no results.
        /// </summary>
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        static int _s_set_Drag(RealStatePtr L)
        {
		    try {
                ObjectTranslator translator = ObjectTranslatorPool.Instance.Find(L);
			    ObjDrag gen_to_be_invoked = (ObjDrag)translator.FastGetCSObj(L, 1);
			    gen_to_be_invoked.Drag = translator.GetDelegate<ObjDrag.Func>(L, 2);
            } catch(Exception gen_e) {
                return LuaAPI.luaL_error(L, "c# exception:" + gen_e);
            }
            return 0;
        }
        
        /// <summary>
        /// Replaces EndDrag with the converted slot-2 value, and 0 results are reported.
        /// </summary>
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        static int _s_set_EndDrag(RealStatePtr L)
        {
		    try {
                ObjectTranslator translator = ObjectTranslatorPool.Instance.Find(L);
			    ObjDrag gen_to_be_invoked = (ObjDrag)translator.FastGetCSObj(L, 1);
			    gen_to_be_invoked.EndDrag = translator.GetDelegate<ObjDrag.Func>(L, 2);
            } catch(Exception gen_e) {
                return LuaAPI.luaL_error(L, "c# exception:" + gen_e);
            }
            return 0;
        }
        
		
		
		
		
    }
}
