/*
 * Exposes the static TMPro.TMPro_EventManager class to Lua through xLua. __Register builds the Lua
 * class table, adding each static ON_* method as a Lua function and each static event field as a
 * Lua-side object. Every method wrapper follows the same path: read its arguments from the Lua
 * stack by position, convert them to C# values, call the static method, and push nothing back. Any
 * C# exception is turned into a Lua error. Nothing can be called on instances, and any attempt to
 * construct the class from Lua raises an error.
 */
using LuaAPI = XLua.LuaDLL.Lua;
using RealStatePtr = System.IntPtr;

namespace XLua.CSObjectWrap
{
    using System;
    using XLua;

    public class TMProTMPro_EventManagerWrap 
    {
        public static void __Register(RealStatePtr L)
        {
			// This is the translator bound to this Lua state. RegisterObject below uses it to push
			// the C# event objects into Lua.
			ObjectTranslator translator = ObjectTranslatorPool.Instance.Find(L);
			System.Type type = typeof(TMPro.TMPro_EventManager);
			// All member counts are zero, so no instance methods, getters or setters are exposed.
			// Begin must still be paired with EndObjectRegister before the class table is opened.
			Utils.BeginObjectRegister(type, L, translator, 0, 0, 0, 0, -1);
			
			Utils.EndObjectRegister(type, L, translator, null, null, null, null, null);

		    // __CreateInstance becomes the class's constructor entry. Calling the class from Lua
		    // reaches it and fails.
		    Utils.BeginClassRegister(type, L, __CreateInstance, 25, 0, 0);
			// Each static method is exposed under its exact C# name. A Lua call such as
			// TMPro_EventManager.ON_TEXT_CHANGED(obj) lands in the matching _xlua_st_ wrapper
			// below.
			Utils.RegisterFunc(L, Utils.CLS_IDX, "ON_MATERIAL_PROPERTY_CHANGED", _m_ON_MATERIAL_PROPERTY_CHANGED_xlua_st_);
			Utils.RegisterFunc(L, Utils.CLS_IDX, "ON_FONT_PROPERTY_CHANGED", _m_ON_FONT_PROPERTY_CHANGED_xlua_st_);
			Utils.RegisterFunc(L, Utils.CLS_IDX, "ON_SPRITE_ASSET_PROPERTY_CHANGED", _m_ON_SPRITE_ASSET_PROPERTY_CHANGED_xlua_st_);
			Utils.RegisterFunc(L, Utils.CLS_IDX, "ON_TEXTMESHPRO_PROPERTY_CHANGED", _m_ON_TEXTMESHPRO_PROPERTY_CHANGED_xlua_st_);
			Utils.RegisterFunc(L, Utils.CLS_IDX, "ON_DRAG_AND_DROP_MATERIAL_CHANGED", _m_ON_DRAG_AND_DROP_MATERIAL_CHANGED_xlua_st_);
			Utils.RegisterFunc(L, Utils.CLS_IDX, "ON_TEXT_STYLE_PROPERTY_CHANGED", _m_ON_TEXT_STYLE_PROPERTY_CHANGED_xlua_st_);
			Utils.RegisterFunc(L, Utils.CLS_IDX, "ON_COLOR_GRADIENT_PROPERTY_CHANGED", _m_ON_COLOR_GRADIENT_PROPERTY_CHANGED_xlua_st_);
			Utils.RegisterFunc(L, Utils.CLS_IDX, "ON_TEXT_CHANGED", _m_ON_TEXT_CHANGED_xlua_st_);
			Utils.RegisterFunc(L, Utils.CLS_IDX, "ON_TMP_SETTINGS_CHANGED", _m_ON_TMP_SETTINGS_CHANGED_xlua_st_);
			Utils.RegisterFunc(L, Utils.CLS_IDX, "ON_RESOURCES_LOADED", _m_ON_RESOURCES_LOADED_xlua_st_);
			Utils.RegisterFunc(L, Utils.CLS_IDX, "ON_TEXTMESHPRO_UGUI_PROPERTY_CHANGED", _m_ON_TEXTMESHPRO_UGUI_PROPERTY_CHANGED_xlua_st_);
			Utils.RegisterFunc(L, Utils.CLS_IDX, "ON_COMPUTE_DT_EVENT", _m_ON_COMPUTE_DT_EVENT_xlua_st_);
			
			// The argument is evaluated when __Register runs. Lua therefore gets the object each
			// static field holds at that moment, and a later reassignment of the field in C# is
			// not seen by Lua.
			Utils.RegisterObject(L, translator, Utils.CLS_IDX, "COMPUTE_DT_EVENT", TMPro.TMPro_EventManager.COMPUTE_DT_EVENT);
			Utils.RegisterObject(L, translator, Utils.CLS_IDX, "MATERIAL_PROPERTY_EVENT", TMPro.TMPro_EventManager.MATERIAL_PROPERTY_EVENT);
			Utils.RegisterObject(L, translator, Utils.CLS_IDX, "FONT_PROPERTY_EVENT", TMPro.TMPro_EventManager.FONT_PROPERTY_EVENT);
			Utils.RegisterObject(L, translator, Utils.CLS_IDX, "SPRITE_ASSET_PROPERTY_EVENT", TMPro.TMPro_EventManager.SPRITE_ASSET_PROPERTY_EVENT);
			Utils.RegisterObject(L, translator, Utils.CLS_IDX, "TEXTMESHPRO_PROPERTY_EVENT", TMPro.TMPro_EventManager.TEXTMESHPRO_PROPERTY_EVENT);
			Utils.RegisterObject(L, translator, Utils.CLS_IDX, "DRAG_AND_DROP_MATERIAL_EVENT", TMPro.TMPro_EventManager.DRAG_AND_DROP_MATERIAL_EVENT);
			Utils.RegisterObject(L, translator, Utils.CLS_IDX, "TEXT_STYLE_PROPERTY_EVENT", TMPro.TMPro_EventManager.TEXT_STYLE_PROPERTY_EVENT);
			Utils.RegisterObject(L, translator, Utils.CLS_IDX, "COLOR_GRADIENT_PROPERTY_EVENT", TMPro.TMPro_EventManager.COLOR_GRADIENT_PROPERTY_EVENT);
			Utils.RegisterObject(L, translator, Utils.CLS_IDX, "TMP_SETTINGS_PROPERTY_EVENT", TMPro.TMPro_EventManager.TMP_SETTINGS_PROPERTY_EVENT);
			Utils.RegisterObject(L, translator, Utils.CLS_IDX, "RESOURCE_LOAD_EVENT", TMPro.TMPro_EventManager.RESOURCE_LOAD_EVENT);
			Utils.RegisterObject(L, translator, Utils.CLS_IDX, "TEXTMESHPRO_UGUI_PROPERTY_EVENT", TMPro.TMPro_EventManager.TEXTMESHPRO_UGUI_PROPERTY_EVENT);
			Utils.RegisterObject(L, translator, Utils.CLS_IDX, "TEXT_CHANGED_EVENT", TMPro.TMPro_EventManager.TEXT_CHANGED_EVENT);
            
			// This closes the class table opened by BeginClassRegister. It has to come after every
			// RegisterFunc and RegisterObject call, because those write into that open table.
			Utils.EndClassRegister(type, L, translator);
        }

        [MonoPInvokeCallback(typeof(XLua.LuaDLL.lua_CSFunction))]
        static int __CreateInstance(RealStatePtr L)
        {
            // luaL_error raises a Lua error and does not come back normally. The return only
            // satisfies the lua_CSFunction signature.
            return LuaAPI.luaL_error(L, "TMPro.TMPro_EventManager does not have a constructor!");
        }
        
        /// <summary>
        /// The attribute marks the static method as a native callback, so ahead-of-time compiled
        /// builds can hand it to the Lua runtime.
        /// </summary>
        [MonoPInvokeCallback(typeof(XLua.LuaDLL.lua_CSFunction))]
        static int _m_ON_MATERIAL_PROPERTY_CHANGED_xlua_st_(RealStatePtr L)
        {
            // The try block keeps a C# exception from escaping into the native Lua call. The catch
            // below reports it as a Lua error instead.
            try {
			    ObjectTranslator translator = ObjectTranslatorPool.Instance.Find(L);
            
            
                
                {
                    // This follows Lua truthiness: only nil and false give false. For example,
                    // passing 0 or an empty string still yields true, and a missing first argument
                    // reads as nil and gives false.
                    bool _isTTMaterial = LuaAPI.lua_toboolean(L, 1);
                    // If GetObject returns something that is not a Material, the cast throws
                    // InvalidCastException. The catch then reports it to Lua.
                    UnityEngine.Material _mat = (UnityEngine.Material)translator.GetObject(L, 2, typeof(UnityEngine.Material));
                    
                    TMPro.TMPro_EventManager.ON_MATERIAL_PROPERTY_CHANGED( _isTTMaterial, _mat );
                    
                    
                    
                    // Zero is the count of values pushed as results, so the Lua call returns
                    // nothing.
                    return 0;
                }
                
            } 
			catch (System.Exception e)
			{
				// Concatenating the exception calls its ToString, so the Lua error text holds the
				// exception type, message and stack trace after the prefix.
				return LuaAPI.luaL_error(L, "c# exception:" + e);
			}
        }
        
        [MonoPInvokeCallback(typeof(XLua.LuaDLL.lua_CSFunction))]
        static int _m_ON_FONT_PROPERTY_CHANGED_xlua_st_(RealStatePtr L)
        {
            try {
			    ObjectTranslator translator = ObjectTranslatorPool.Instance.Find(L);
            
            
                
                {
                    // The Lua argument order mirrors the C# parameters, with the flag first and
                    // the asset second. For example, ON_FONT_PROPERTY_CHANGED(true, fontAsset).
                    bool _isChangeFontFamily = LuaAPI.lua_toboolean(L, 1);
                    UnityEngine.Object _font_asset = (UnityEngine.Object)translator.GetObject(L, 2, typeof(UnityEngine.Object));
                    
                    TMPro.TMPro_EventManager.ON_FONT_PROPERTY_CHANGED( _isChangeFontFamily, _font_asset );
                    
                    
                    
                    return 0;
                }
                
            } 
			catch (System.Exception e)
			{
				return LuaAPI.luaL_error(L, "c# exception:" + e);
			}
        }
        
        [MonoPInvokeCallback(typeof(XLua.LuaDLL.lua_CSFunction))]
        static int _m_ON_SPRITE_ASSET_PROPERTY_CHANGED_xlua_st_(RealStatePtr L)
        {
            try {
			    ObjectTranslator translator = ObjectTranslatorPool.Instance.Find(L);
            
            
                
                {
                    // Same two-slot layout as the font wrapper: a truthiness flag in slot 1 and
                    // any UnityEngine.Object in slot 2.
                    bool _isChange = LuaAPI.lua_toboolean(L, 1);
                    UnityEngine.Object _obj = (UnityEngine.Object)translator.GetObject(L, 2, typeof(UnityEngine.Object));
                    
                    TMPro.TMPro_EventManager.ON_SPRITE_ASSET_PROPERTY_CHANGED( _isChange, _obj );
                    
                    
                    
                    return 0;
                }
                
            } 
			catch (System.Exception e)
			{
				return LuaAPI.luaL_error(L, "c# exception:" + e);
			}
        }
        
        [MonoPInvokeCallback(typeof(XLua.LuaDLL.lua_CSFunction))]
        static int _m_ON_TEXTMESHPRO_PROPERTY_CHANGED_xlua_st_(RealStatePtr L)
        {
            try {
			    ObjectTranslator translator = ObjectTranslatorPool.Instance.Find(L);
            
            
                
                {
                    // Slot 1 is read as a Lua boolean and slot 2 is converted to
                    // UnityEngine.Object, in that order.
                    bool _isChange = LuaAPI.lua_toboolean(L, 1);
                    UnityEngine.Object _obj = (UnityEngine.Object)translator.GetObject(L, 2, typeof(UnityEngine.Object));
                    
                    TMPro.TMPro_EventManager.ON_TEXTMESHPRO_PROPERTY_CHANGED( _isChange, _obj );
                    
                    
                    
                    return 0;
                }
                
            } 
			catch (System.Exception e)
			{
				return LuaAPI.luaL_error(L, "c# exception:" + e);
			}
        }
        
        [MonoPInvokeCallback(typeof(XLua.LuaDLL.lua_CSFunction))]
        static int _m_ON_DRAG_AND_DROP_MATERIAL_CHANGED_xlua_st_(RealStatePtr L)
        {
            try {
			    ObjectTranslator translator = ObjectTranslatorPool.Instance.Find(L);
            
            
                
                {
                    // Three positional arguments: the GameObject in slot 1, then the old and new
                    // materials in slots 2 and 3. Swapping the two materials in Lua swaps them in
                    // the call.
                    UnityEngine.GameObject _go = (UnityEngine.GameObject)translator.GetObject(L, 1, typeof(UnityEngine.GameObject));
                    UnityEngine.Material _old_mat = (UnityEngine.Material)translator.GetObject(L, 2, typeof(UnityEngine.Material));
                    UnityEngine.Material _new_mat = (UnityEngine.Material)translator.GetObject(L, 3, typeof(UnityEngine.Material));
                    
                    TMPro.TMPro_EventManager.ON_DRAG_AND_DROP_MATERIAL_CHANGED( _go, _old_mat, _new_mat );
                    
                    
                    
                    return 0;
                }
                
            } 
			catch (System.Exception e)
			{
				return LuaAPI.luaL_error(L, "c# exception:" + e);
			}
        }
        
        [MonoPInvokeCallback(typeof(XLua.LuaDLL.lua_CSFunction))]
        static int _m_ON_TEXT_STYLE_PROPERTY_CHANGED_xlua_st_(RealStatePtr L)
        {
            // No translator lookup happens here, because the only argument is a boolean read
            // straight from the stack.
            try {
            
                {
                    bool _isChange = LuaAPI.lua_toboolean(L, 1);
                    
                    TMPro.TMPro_EventManager.ON_TEXT_STYLE_PROPERTY_CHANGED( _isChange );
                    
                    
                    
                    return 0;
                }
                
            } 
			catch (System.Exception e)
			{
				return LuaAPI.luaL_error(L, "c# exception:" + e);
			}
        }
        
        [MonoPInvokeCallback(typeof(XLua.LuaDLL.lua_CSFunction))]
        static int _m_ON_COLOR_GRADIENT_PROPERTY_CHANGED_xlua_st_(RealStatePtr L)
        {
            try {
			    ObjectTranslator translator = ObjectTranslatorPool.Instance.Find(L);
            
            
                
                {
                    // The single argument is taken from slot 1 and converted to
                    // UnityEngine.Object.
                    UnityEngine.Object _gradient_asset = (UnityEngine.Object)translator.GetObject(L, 1, typeof(UnityEngine.Object));
                    
                    TMPro.TMPro_EventManager.ON_COLOR_GRADIENT_PROPERTY_CHANGED( _gradient_asset );
                    
                    
                    
                    return 0;
                }
                
            } 
			catch (System.Exception e)
			{
				return LuaAPI.luaL_error(L, "c# exception:" + e);
			}
        }
        
        [MonoPInvokeCallback(typeof(XLua.LuaDLL.lua_CSFunction))]
        static int _m_ON_TEXT_CHANGED_xlua_st_(RealStatePtr L)
        {
            try {
			    ObjectTranslator translator = ObjectTranslatorPool.Instance.Find(L);
            
            
                
                {
                    // Slot 1 is the only argument read. Any further Lua arguments are ignored.
                    UnityEngine.Object _object = (UnityEngine.Object)translator.GetObject(L, 1, typeof(UnityEngine.Object));
                    
                    TMPro.TMPro_EventManager.ON_TEXT_CHANGED( _object );
                    
                    
                    
                    return 0;
                }
                
            } 
			catch (System.Exception e)
			{
				return LuaAPI.luaL_error(L, "c# exception:" + e);
			}
        }
        
        [MonoPInvokeCallback(typeof(XLua.LuaDLL.lua_CSFunction))]
        static int _m_ON_TMP_SETTINGS_CHANGED_xlua_st_(RealStatePtr L)
        {
            // No stack slot is read, so any arguments passed from Lua are ignored.
            try {
            
                {
                    
                    TMPro.TMPro_EventManager.ON_TMP_SETTINGS_CHANGED(  );
                    
                    
                    
                    return 0;
                }
                
            } 
			catch (System.Exception e)
			{
				return LuaAPI.luaL_error(L, "c# exception:" + e);
			}
        }
        
        [MonoPInvokeCallback(typeof(XLua.LuaDLL.lua_CSFunction))]
        static int _m_ON_RESOURCES_LOADED_xlua_st_(RealStatePtr L)
        {
            try {
            
                {
                    
                    // Like ON_TMP_SETTINGS_CHANGED, this takes no arguments and needs no
                    // translator.
                    TMPro.TMPro_EventManager.ON_RESOURCES_LOADED(  );
                    
                    
                    
                    return 0;
                }
                
            } 
			catch (System.Exception e)
			{
				return LuaAPI.luaL_error(L, "c# exception:" + e);
			}
        }
        
        [MonoPInvokeCallback(typeof(XLua.LuaDLL.lua_CSFunction))]
        static int _m_ON_TEXTMESHPRO_UGUI_PROPERTY_CHANGED_xlua_st_(RealStatePtr L)
        {
            try {
			    ObjectTranslator translator = ObjectTranslatorPool.Instance.Find(L);
            
            
                
                {
                    // Same flag-then-object layout as the other property-changed wrappers.
                    bool _isChange = LuaAPI.lua_toboolean(L, 1);
                    UnityEngine.Object _obj = (UnityEngine.Object)translator.GetObject(L, 2, typeof(UnityEngine.Object));
                    
                    TMPro.TMPro_EventManager.ON_TEXTMESHPRO_UGUI_PROPERTY_CHANGED( _isChange, _obj );
                    
                    
                    
                    return 0;
                }
                
            } 
			catch (System.Exception e)
			{
				return LuaAPI.luaL_error(L, "c# exception:" + e);
			}
        }
        
        [MonoPInvokeCallback(typeof(XLua.LuaDLL.lua_CSFunction))]
        static int _m_ON_COMPUTE_DT_EVENT_xlua_st_(RealStatePtr L)
        {
            try {
			    ObjectTranslator translator = ObjectTranslatorPool.Instance.Find(L);
            
            
                
                {
                    // Converting with typeof(object) lets the sender be whatever the translator
                    // maps from the Lua value, with no cast afterwards.
                    object _sender = translator.GetObject(L, 1, typeof(object));
                    // The event arguments must convert to Compute_DT_EventArgs. Otherwise the cast
                    // throws and becomes a Lua error.
                    TMPro.Compute_DT_EventArgs _e = (TMPro.Compute_DT_EventArgs)translator.GetObject(L, 2, typeof(TMPro.Compute_DT_EventArgs));
                    
                    TMPro.TMPro_EventManager.ON_COMPUTE_DT_EVENT( _sender, _e );
                    
                    
                    
                    return 0;
                }
                
            } 
			catch (System.Exception e)
			{
				return LuaAPI.luaL_error(L, "c# exception:" + e);
			}
        }
    }
}
