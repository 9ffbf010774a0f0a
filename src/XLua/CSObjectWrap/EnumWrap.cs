/*
 * Exposes eleven C# enums to Lua through xLua, with one wrapper class per enum built on the same
 * pattern. Each __Register looks up the ObjectTranslator for a Lua state and registers an instance
 * side with no members. It then fills a class table with the enum's values and a __CastFrom
 * function. __CastFrom turns a Lua number or string at stack index 1 into the enum value and
 * pushes it back through the translator. Nine wrappers list every value and string name by hand,
 * while eReportMsgID and eInfomId pass the enum's Type to generic helpers in Utils and the
 * translator.
 */
using System;
using XLua;
using LuaAPI = XLua.LuaDLL.Lua;

namespace XLua.CSObjectWrap
{
    /// <summary>
    /// Binds eServerState for Lua: its six named values become fields of the class table, and
    /// __CastFrom converts numbers or names into values.
    /// </summary>
    public class eServerStateWrap 
    {
        /// <summary>
        /// Called with the Lua state being set up; it must run before Lua code reads eServerState
        /// fields or calls __CastFrom on that state.
        /// </summary>
        public static void __Register(IntPtr L)
        {
			// Each Lua state has its own translator, so the lookup is keyed by L rather than
			// shared across states.
			ObjectTranslator translator = ObjectTranslatorPool.Instance.Find(L);
			System.Type type = typeof(eServerState);
			// All member counts are zero and EndObjectRegister receives only nulls, so
			// eServerState values in Lua expose no instance methods, fields or setters.
			Utils.BeginObjectRegister(type, L, translator, 0, 0, 0, 0, -1);
			
			
			Utils.EndObjectRegister(type, L, translator, null, null, null,
			    null, null);
            
            // The 7 equals the six enum values registered below plus the __CastFrom function, one
            // for each entry added to the class table.
            Utils.BeginClassRegister(type, L, null, 7, 0, 0);
            // Utils.CLS_IDX addresses the class table opened by BeginClassRegister, so every
            // RegisterObject call must come after it and before EndClassRegister.
            Utils.RegisterObject(L, translator, Utils.CLS_IDX, "None", eServerState.None);
            Utils.RegisterObject(L, translator, Utils.CLS_IDX, "Fine", eServerState.Fine);
            Utils.RegisterObject(L, translator, Utils.CLS_IDX, "LineUp", eServerState.LineUp);
            Utils.RegisterObject(L, translator, Utils.CLS_IDX, "Refuse", eServerState.Refuse);
            Utils.RegisterObject(L, translator, Utils.CLS_IDX, "Maintenance", eServerState.Maintenance);
            // The Lua field name is exactly "update", lowercase, matching the C# member; Lua
            // lookups are case-sensitive, so "Update" reads nil.
            Utils.RegisterObject(L, translator, Utils.CLS_IDX, "update", eServerState.update);
			
			// Makes the conversion callable from Lua as eServerState.__CastFrom(x), alongside the
			// value fields.
			Utils.RegisterFunc(L, Utils.CLS_IDX, "__CastFrom", __CastFrom);
            // Closes the class table, so it comes last; entries added after this would not land on
            // that table.
            Utils.EndClassRegister(type, L, translator);
        }
        
		
		
		
		
        /// <summary>
        /// The attribute marks __CastFrom as a callback entered from native Lua code. It reads its
        /// single argument at stack index 1 and returns how many results it pushed.
        /// </summary>
        [MonoPInvokeCallback(typeof(LuaDLL.lua_CSFunction))]
        static int __CastFrom(System.IntPtr L)
        {
			
            ObjectTranslator translator = ObjectTranslatorPool.Instance.Find(L);
            // The branch depends only on the Lua type, not the content: a numeric string such as
            // "2" is LUA_TSTRING and goes to the name comparisons, where it matches nothing and
            // errors.
            LuaTypes lua_type = LuaAPI.lua_type(L, 1);
            if (lua_type == LuaTypes.LUA_TNUMBER)
            {
				// A C# enum cast does not check that the integer names a member. __CastFrom(2)
				// yields the member whose value is 2, and __CastFrom(100) still yields an
				// eServerState holding 100 even if no member has that value.
				translator.PusheServerState(L, (eServerState)LuaAPI.xlua_tointeger(L, 1));
            }
            else if(lua_type == LuaTypes.LUA_TSTRING)
            {
                // Names are tried in declaration order with exact comparisons. "Fine" matches on
                // the second test, while "fine" or " Fine" fails every test and reaches the error
                // branch.
                if(LuaAPI.xlua_is_eq_str(L, 1, "None")) 
				{
                    translator.PusheServerState(L, eServerState.None);
				}
                else if(LuaAPI.xlua_is_eq_str(L, 1, "Fine")) 
				{
                    translator.PusheServerState(L, eServerState.Fine);
				}
                else if(LuaAPI.xlua_is_eq_str(L, 1, "LineUp")) 
				{
                    translator.PusheServerState(L, eServerState.LineUp);
				}
                else if(LuaAPI.xlua_is_eq_str(L, 1, "Refuse")) 
				{
                    translator.PusheServerState(L, eServerState.Refuse);
				}
                else if(LuaAPI.xlua_is_eq_str(L, 1, "Maintenance")) 
				{
                    translator.PusheServerState(L, eServerState.Maintenance);
				}
                else if(LuaAPI.xlua_is_eq_str(L, 1, "update")) 
				{
                    translator.PusheServerState(L, eServerState.update);
				}
                else 
				{
                    // luaL_error raises a Lua error in the caller with this message instead of
                    // pushing a value; the return only satisfies the int signature.
                    return LuaAPI.luaL_error(L, "invalid string for eServerState!");
				}
            }
            else 
                return LuaAPI.luaL_error(L, "invalid lua type for eServerState! Expect number or string, got + " + lua_type);
            
			// Exactly one result, the pushed enum value, is reported back to Lua.
			return 1;
        }
    }
    /// <summary>
    /// Binds eCurrencyType for Lua with two named values, Coin and Diamond, plus __CastFrom.
    /// </summary>
    public class eCurrencyTypeWrap 
    {
        public static void __Register(IntPtr L)
        {
			ObjectTranslator translator = ObjectTranslatorPool.Instance.Find(L);
			System.Type type = typeof(eCurrencyType);
			Utils.BeginObjectRegister(type, L, translator, 0, 0, 0, 0, -1);
			
			
			Utils.EndObjectRegister(type, L, translator, null, null, null,
			    null, null);
            
            // The 3 covers Coin, Diamond and the __CastFrom function.
            Utils.BeginClassRegister(type, L, null, 3, 0, 0);
            Utils.RegisterObject(L, translator, Utils.CLS_IDX, "Coin", eCurrencyType.Coin);
            Utils.RegisterObject(L, translator, Utils.CLS_IDX, "Diamond", eCurrencyType.Diamond);
			
			Utils.RegisterFunc(L, Utils.CLS_IDX, "__CastFrom", __CastFrom);
            Utils.EndClassRegister(type, L, translator);
        }
        
		
		
		
		
        [MonoPInvokeCallback(typeof(LuaDLL.lua_CSFunction))]
        static int __CastFrom(System.IntPtr L)
        {
			
            ObjectTranslator translator = ObjectTranslatorPool.Instance.Find(L);
            LuaTypes lua_type = LuaAPI.lua_type(L, 1);
            if (lua_type == LuaTypes.LUA_TNUMBER)
            {
				// Any integer is accepted without a range check, so only 0-style valid values of
				// the enum map to Coin or Diamond; others become unnamed eCurrencyType values.
				translator.PusheCurrencyType(L, (eCurrencyType)LuaAPI.xlua_tointeger(L, 1));
            }
            else if(lua_type == LuaTypes.LUA_TSTRING)
            {
                if(LuaAPI.xlua_is_eq_str(L, 1, "Coin")) 
				{
                    translator.PusheCurrencyType(L, eCurrencyType.Coin);
				}
                else if(LuaAPI.xlua_is_eq_str(L, 1, "Diamond")) 
				{
                    translator.PusheCurrencyType(L, eCurrencyType.Diamond);
				}
                else 
				{
                    // Only the exact strings "Coin" and "Diamond" convert; any other string raises
                    // this Lua error.
                    return LuaAPI.luaL_error(L, "invalid string for eCurrencyType!");
				}
            }
            else 
                return LuaAPI.luaL_error(L, "invalid lua type for eCurrencyType! Expect number or string, got + " + lua_type);
            
			return 1;
        }
    }
    /// <summary>
    /// Binds eMonsterState for Lua with eleven named values plus __CastFrom; the steps match
    /// eServerStateWrap.
    /// </summary>
    public class eMonsterStateWrap 
    {
        public static void __Register(IntPtr L)
        {
			ObjectTranslator translator = ObjectTranslatorPool.Instance.Find(L);
			System.Type type = typeof(eMonsterState);
			Utils.BeginObjectRegister(type, L, translator, 0, 0, 0, 0, -1);
			
			
			Utils.EndObjectRegister(type, L, translator, null, null, null,
			    null, null);
            
            // The 12 is the eleven values registered below plus __CastFrom.
            Utils.BeginClassRegister(type, L, null, 12, 0, 0);
            Utils.RegisterObject(L, translator, Utils.CLS_IDX, "enter", eMonsterState.enter);
            Utils.RegisterObject(L, translator, Utils.CLS_IDX, "idle", eMonsterState.idle);
            Utils.RegisterObject(L, translator, Utils.CLS_IDX, "walk", eMonsterState.walk);
            Utils.RegisterObject(L, translator, Utils.CLS_IDX, "attack1", eMonsterState.attack1);
            Utils.RegisterObject(L, translator, Utils.CLS_IDX, "attack2", eMonsterState.attack2);
            Utils.RegisterObject(L, translator, Utils.CLS_IDX, "cast1", eMonsterState.cast1);
            Utils.RegisterObject(L, translator, Utils.CLS_IDX, "cast2", eMonsterState.cast2);
            Utils.RegisterObject(L, translator, Utils.CLS_IDX, "cast3", eMonsterState.cast3);
            Utils.RegisterObject(L, translator, Utils.CLS_IDX, "hurt", eMonsterState.hurt);
            Utils.RegisterObject(L, translator, Utils.CLS_IDX, "death", eMonsterState.death);
            Utils.RegisterObject(L, translator, Utils.CLS_IDX, "leave", eMonsterState.leave);
			
			Utils.RegisterFunc(L, Utils.CLS_IDX, "__CastFrom", __CastFrom);
            Utils.EndClassRegister(type, L, translator);
        }
        
		
		
		
		
        [MonoPInvokeCallback(typeof(LuaDLL.lua_CSFunction))]
        static int __CastFrom(System.IntPtr L)
        {
			
            ObjectTranslator translator = ObjectTranslatorPool.Instance.Find(L);
            LuaTypes lua_type = LuaAPI.lua_type(L, 1);
            if (lua_type == LuaTypes.LUA_TNUMBER)
            {
				translator.PusheMonsterState(L, (eMonsterState)LuaAPI.xlua_tointeger(L, 1));
            }
            else if(lua_type == LuaTypes.LUA_TSTRING)
            {
                // Each string argument is compared against the names one by one, so "leave" needs
                // eleven comparisons and an unknown name needs all eleven before the error.
                if(LuaAPI.xlua_is_eq_str(L, 1, "enter")) 
				{
                    translator.PusheMonsterState(L, eMonsterState.enter);
				}
                else if(LuaAPI.xlua_is_eq_str(L, 1, "idle")) 
				{
                    translator.PusheMonsterState(L, eMonsterState.idle);
				}
                else if(LuaAPI.xlua_is_eq_str(L, 1, "walk")) 
				{
                    translator.PusheMonsterState(L, eMonsterState.walk);
				}
                else if(LuaAPI.xlua_is_eq_str(L, 1, "attack1")) 
				{
                    translator.PusheMonsterState(L, eMonsterState.attack1);
				}
                else if(LuaAPI.xlua_is_eq_str(L, 1, "attack2")) 
				{
                    translator.PusheMonsterState(L, eMonsterState.attack2);
				}
                else if(LuaAPI.xlua_is_eq_str(L, 1, "cast1")) 
				{
                    translator.PusheMonsterState(L, eMonsterState.cast1);
				}
                else if(LuaAPI.xlua_is_eq_str(L, 1, "cast2")) 
				{
                    translator.PusheMonsterState(L, eMonsterState.cast2);
				}
                else if(LuaAPI.xlua_is_eq_str(L, 1, "cast3")) 
				{
                    translator.PusheMonsterState(L, eMonsterState.cast3);
				}
                else if(LuaAPI.xlua_is_eq_str(L, 1, "hurt")) 
				{
                    translator.PusheMonsterState(L, eMonsterState.hurt);
				}
                else if(LuaAPI.xlua_is_eq_str(L, 1, "death")) 
				{
                    translator.PusheMonsterState(L, eMonsterState.death);
				}
                else if(LuaAPI.xlua_is_eq_str(L, 1, "leave")) 
				{
                    translator.PusheMonsterState(L, eMonsterState.leave);
				}
                else 
				{
                    return LuaAPI.luaL_error(L, "invalid string for eMonsterState!");
				}
            }
            else 
                return LuaAPI.luaL_error(L, "invalid lua type for eMonsterState! Expect number or string, got + " + lua_type);
            
			return 1;
        }
    }
    /// <summary>
    /// Binds eHeroState for Lua. Its eleven names are the same strings as eMonsterState's, but they
    /// live in a separate class table and convert to eHeroState, so a name never yields the other
    /// enum's type.
    /// </summary>
    public class eHeroStateWrap 
    {
        public static void __Register(IntPtr L)
        {
			ObjectTranslator translator = ObjectTranslatorPool.Instance.Find(L);
			System.Type type = typeof(eHeroState);
			Utils.BeginObjectRegister(type, L, translator, 0, 0, 0, 0, -1);
			
			
			Utils.EndObjectRegister(type, L, translator, null, null, null,
			    null, null);
            
            // The 12 is the eleven values plus __CastFrom, the same layout as the eMonsterState
            // table.
            Utils.BeginClassRegister(type, L, null, 12, 0, 0);
            Utils.RegisterObject(L, translator, Utils.CLS_IDX, "enter", eHeroState.enter);
            Utils.RegisterObject(L, translator, Utils.CLS_IDX, "idle", eHeroState.idle);
            Utils.RegisterObject(L, translator, Utils.CLS_IDX, "walk", eHeroState.walk);
            Utils.RegisterObject(L, translator, Utils.CLS_IDX, "attack1", eHeroState.attack1);
            Utils.RegisterObject(L, translator, Utils.CLS_IDX, "attack2", eHeroState.attack2);
            Utils.RegisterObject(L, translator, Utils.CLS_IDX, "cast1", eHeroState.cast1);
            Utils.RegisterObject(L, translator, Utils.CLS_IDX, "cast2", eHeroState.cast2);
            Utils.RegisterObject(L, translator, Utils.CLS_IDX, "cast3", eHeroState.cast3);
            Utils.RegisterObject(L, translator, Utils.CLS_IDX, "hurt", eHeroState.hurt);
            Utils.RegisterObject(L, translator, Utils.CLS_IDX, "death", eHeroState.death);
            Utils.RegisterObject(L, translator, Utils.CLS_IDX, "leave", eHeroState.leave);
			
			Utils.RegisterFunc(L, Utils.CLS_IDX, "__CastFrom", __CastFrom);
            Utils.EndClassRegister(type, L, translator);
        }
        
		
		
		
		
        [MonoPInvokeCallback(typeof(LuaDLL.lua_CSFunction))]
        static int __CastFrom(System.IntPtr L)
        {
			
            ObjectTranslator translator = ObjectTranslatorPool.Instance.Find(L);
            LuaTypes lua_type = LuaAPI.lua_type(L, 1);
            if (lua_type == LuaTypes.LUA_TNUMBER)
            {
				// The number is cast straight to eHeroState, so an integer taken from an
				// eMonsterState value converts by its number alone, whatever member that number
				// names here.
				translator.PusheHeroState(L, (eHeroState)LuaAPI.xlua_tointeger(L, 1));
            }
            else if(lua_type == LuaTypes.LUA_TSTRING)
            {
                if(LuaAPI.xlua_is_eq_str(L, 1, "enter")) 
				{
                    translator.PusheHeroState(L, eHeroState.enter);
				}
                else if(LuaAPI.xlua_is_eq_str(L, 1, "idle")) 
				{
                    translator.PusheHeroState(L, eHeroState.idle);
				}
                else if(LuaAPI.xlua_is_eq_str(L, 1, "walk")) 
				{
                    translator.PusheHeroState(L, eHeroState.walk);
				}
                else if(LuaAPI.xlua_is_eq_str(L, 1, "attack1")) 
				{
                    translator.PusheHeroState(L, eHeroState.attack1);
				}
                else if(LuaAPI.xlua_is_eq_str(L, 1, "attack2")) 
				{
                    translator.PusheHeroState(L, eHeroState.attack2);
				}
                else if(LuaAPI.xlua_is_eq_str(L, 1, "cast1")) 
				{
                    translator.PusheHeroState(L, eHeroState.cast1);
				}
                else if(LuaAPI.xlua_is_eq_str(L, 1, "cast2")) 
				{
                    translator.PusheHeroState(L, eHeroState.cast2);
				}
                else if(LuaAPI.xlua_is_eq_str(L, 1, "cast3")) 
				{
                    translator.PusheHeroState(L, eHeroState.cast3);
				}
                else if(LuaAPI.xlua_is_eq_str(L, 1, "hurt")) 
				{
                    translator.PusheHeroState(L, eHeroState.hurt);
				}
                else if(LuaAPI.xlua_is_eq_str(L, 1, "death")) 
				{
                    translator.PusheHeroState(L, eHeroState.death);
				}
                else if(LuaAPI.xlua_is_eq_str(L, 1, "leave")) 
				{
                    translator.PusheHeroState(L, eHeroState.leave);
				}
                else 
				{
                    return LuaAPI.luaL_error(L, "invalid string for eHeroState!");
				}
            }
            else 
                return LuaAPI.luaL_error(L, "invalid lua type for eHeroState! Expect number or string, got + " + lua_type);
            
			return 1;
        }
    }
    /// <summary>
    /// Binds eReportType for Lua with four named values plus __CastFrom.
    /// </summary>
    public class eReportTypeWrap 
    {
        public static void __Register(IntPtr L)
        {
			ObjectTranslator translator = ObjectTranslatorPool.Instance.Find(L);
			System.Type type = typeof(eReportType);
			Utils.BeginObjectRegister(type, L, translator, 0, 0, 0, 0, -1);
			
			
			Utils.EndObjectRegister(type, L, translator, null, null, null,
			    null, null);
            
            // The 5 covers None, BeforeLogin, AfterLogin, ErrorLog and __CastFrom.
            Utils.BeginClassRegister(type, L, null, 5, 0, 0);
            Utils.RegisterObject(L, translator, Utils.CLS_IDX, "None", eReportType.None);
            Utils.RegisterObject(L, translator, Utils.CLS_IDX, "BeforeLogin", eReportType.BeforeLogin);
            Utils.RegisterObject(L, translator, Utils.CLS_IDX, "AfterLogin", eReportType.AfterLogin);
            Utils.RegisterObject(L, translator, Utils.CLS_IDX, "ErrorLog", eReportType.ErrorLog);
			
			Utils.RegisterFunc(L, Utils.CLS_IDX, "__CastFrom", __CastFrom);
            Utils.EndClassRegister(type, L, translator);
        }
        
		
		
		
		
        [MonoPInvokeCallback(typeof(LuaDLL.lua_CSFunction))]
        static int __CastFrom(System.IntPtr L)
        {
			
            ObjectTranslator translator = ObjectTranslatorPool.Instance.Find(L);
            LuaTypes lua_type = LuaAPI.lua_type(L, 1);
            if (lua_type == LuaTypes.LUA_TNUMBER)
            {
				translator.PusheReportType(L, (eReportType)LuaAPI.xlua_tointeger(L, 1));
            }
            else if(lua_type == LuaTypes.LUA_TSTRING)
            {
                if(LuaAPI.xlua_is_eq_str(L, 1, "None")) 
				{
                    translator.PusheReportType(L, eReportType.None);
				}
                else if(LuaAPI.xlua_is_eq_str(L, 1, "BeforeLogin")) 
				{
                    translator.PusheReportType(L, eReportType.BeforeLogin);
				}
                else if(LuaAPI.xlua_is_eq_str(L, 1, "AfterLogin")) 
				{
                    translator.PusheReportType(L, eReportType.AfterLogin);
				}
                else if(LuaAPI.xlua_is_eq_str(L, 1, "ErrorLog")) 
				{
                    translator.PusheReportType(L, eReportType.ErrorLog);
				}
                else 
				{
                    // A string outside those four names, including an empty string, raises this
                    // Lua error.
                    return LuaAPI.luaL_error(L, "invalid string for eReportType!");
				}
            }
            else 
                return LuaAPI.luaL_error(L, "invalid lua type for eReportType! Expect number or string, got + " + lua_type);
            
			return 1;
        }
    }
    /// <summary>
    /// Binds eReportMsgID for Lua without listing its members; both value registration and name
    /// parsing go through helpers that take typeof(eReportMsgID).
    /// </summary>
    public class eReportMsgIDWrap 
    {
        public static void __Register(IntPtr L)
        {
			ObjectTranslator translator = ObjectTranslatorPool.Instance.Find(L);
			System.Type type = typeof(eReportMsgID);
			Utils.BeginObjectRegister(type, L, translator, 0, 0, 0, 0, -1);
			
			
			Utils.EndObjectRegister(type, L, translator, null, null, null,
			    null, null);
            
            // The 27 is passed as given; the values are not listed in this method but are added
            // from the enum type by the next call.
            Utils.BeginClassRegister(type, L, null, 27, 0, 0);
			// Registers the enum's values from its Type, so members added to eReportMsgID reach
			// Lua without editing this wrapper.
			Utils.RegisterEnumType(L, typeof(eReportMsgID));
			
			Utils.RegisterFunc(L, Utils.CLS_IDX, "__CastFrom", __CastFrom);
            Utils.EndClassRegister(type, L, translator);
        }
        
		
		
		
		
        /// <summary>
        /// Numbers follow the same unchecked cast as the other wrappers; strings are converted by
        /// the translator instead of a fixed comparison chain.
        /// </summary>
        [MonoPInvokeCallback(typeof(LuaDLL.lua_CSFunction))]
        static int __CastFrom(System.IntPtr L)
        {
            ObjectTranslator translator = ObjectTranslatorPool.Instance.Find(L);
            LuaTypes lua_type = LuaAPI.lua_type(L, 1);
            if (lua_type == LuaTypes.LUA_TNUMBER)
            {
				translator.PusheReportMsgID(L, (eReportMsgID)LuaAPI.xlua_tointeger(L, 1));
            }
            else if(lua_type == LuaTypes.LUA_TSTRING)
            {
				try {
					// TranslateToEnumToTop reads the value at index 1 as eReportMsgID and leaves
					// the result on top of the stack, which the final return 1 reports.
					translator.TranslateToEnumToTop(L, typeof(eReportMsgID), 1);
				} catch (System.Exception e) {
					// The catch turns a C# exception from the string conversion into a Lua error,
					// so the failure reaches Lua with the exception text rather than as a C#
					// exception leaving the callback.
					return LuaAPI.luaL_error(L, "cast to " + typeof(eReportMsgID) + " exception:" + e);
				}
            }
            else 
                return LuaAPI.luaL_error(L, "invalid lua type for eReportMsgID! Expect number or string, got + " + lua_type);
            
			return 1;
        }
    }
    /// <summary>
    /// Binds eInfomId for Lua the same way as eReportMsgIDWrap, with values registered from the
    /// enum Type.
    /// </summary>
    public class eInfomIdWrap 
    {
        public static void __Register(IntPtr L)
        {
			ObjectTranslator translator = ObjectTranslatorPool.Instance.Find(L);
			System.Type type = typeof(eInfomId);
			Utils.BeginObjectRegister(type, L, translator, 0, 0, 0, 0, -1);
			
			
			Utils.EndObjectRegister(type, L, translator, null, null, null,
			    null, null);
            
            // The 45 is passed as given; RegisterEnumType on the next line supplies the entries.
            Utils.BeginClassRegister(type, L, null, 45, 0, 0);
			Utils.RegisterEnumType(L, typeof(eInfomId));
			
			Utils.RegisterFunc(L, Utils.CLS_IDX, "__CastFrom", __CastFrom);
            Utils.EndClassRegister(type, L, translator);
        }
        
		
		
		
		
        [MonoPInvokeCallback(typeof(LuaDLL.lua_CSFunction))]
        static int __CastFrom(System.IntPtr L)
        {
            ObjectTranslator translator = ObjectTranslatorPool.Instance.Find(L);
            LuaTypes lua_type = LuaAPI.lua_type(L, 1);
            if (lua_type == LuaTypes.LUA_TNUMBER)
            {
				// Integers are cast without checking, so any number becomes an eInfomId value.
				translator.PusheInfomId(L, (eInfomId)LuaAPI.xlua_tointeger(L, 1));
            }
            else if(lua_type == LuaTypes.LUA_TSTRING)
            {
				try {
					// Strings are converted by the translator against eInfomId; a failure is
					// caught below and re-raised as a Lua error that includes the exception text.
					translator.TranslateToEnumToTop(L, typeof(eInfomId), 1);
				} catch (System.Exception e) {
					return LuaAPI.luaL_error(L, "cast to " + typeof(eInfomId) + " exception:" + e);
				}
            }
            else 
                return LuaAPI.luaL_error(L, "invalid lua type for eInfomId! Expect number or string, got + " + lua_type);
            
			return 1;
        }
    }
    /// <summary>
    /// Binds ServerType for Lua with six named values plus __CastFrom.
    /// </summary>
    public class ServerTypeWrap 
    {
        public static void __Register(IntPtr L)
        {
			ObjectTranslator translator = ObjectTranslatorPool.Instance.Find(L);
			System.Type type = typeof(ServerType);
			Utils.BeginObjectRegister(type, L, translator, 0, 0, 0, 0, -1);
			
			
			Utils.EndObjectRegister(type, L, translator, null, null, null,
			    null, null);
            
            // The 7 is the six ServerType values plus __CastFrom.
            Utils.BeginClassRegister(type, L, null, 7, 0, 0);
            Utils.RegisterObject(L, translator, Utils.CLS_IDX, "UNKNOWNSERVER", ServerType.UNKNOWNSERVER);
            Utils.RegisterObject(L, translator, Utils.CLS_IDX, "GAMESERVER", ServerType.GAMESERVER);
            Utils.RegisterObject(L, translator, Utils.CLS_IDX, "WORLDSERVER", ServerType.WORLDSERVER);
            Utils.RegisterObject(L, translator, Utils.CLS_IDX, "LOGINSERVER", ServerType.LOGINSERVER);
            Utils.RegisterObject(L, translator, Utils.CLS_IDX, "WEBSERVER", ServerType.WEBSERVER);
            // MAX_SERVERTYPE is exposed as an ordinary value, so Lua can read it and __CastFrom
            // accepts its name like any other.
            Utils.RegisterObject(L, translator, Utils.CLS_IDX, "MAX_SERVERTYPE", ServerType.MAX_SERVERTYPE);
			
			Utils.RegisterFunc(L, Utils.CLS_IDX, "__CastFrom", __CastFrom);
            Utils.EndClassRegister(type, L, translator);
        }
        
		
		
		
		
        [MonoPInvokeCallback(typeof(LuaDLL.lua_CSFunction))]
        static int __CastFrom(System.IntPtr L)
        {
			
            ObjectTranslator translator = ObjectTranslatorPool.Instance.Find(L);
            LuaTypes lua_type = LuaAPI.lua_type(L, 1);
            if (lua_type == LuaTypes.LUA_TNUMBER)
            {
				// This wrapper pushes through PushServerType, while the others use methods named
				// with a Pushe prefix; each is the translator method paired with its enum.
				translator.PushServerType(L, (ServerType)LuaAPI.xlua_tointeger(L, 1));
            }
            else if(lua_type == LuaTypes.LUA_TSTRING)
            {
                if(LuaAPI.xlua_is_eq_str(L, 1, "UNKNOWNSERVER")) 
				{
                    translator.PushServerType(L, ServerType.UNKNOWNSERVER);
				}
                else if(LuaAPI.xlua_is_eq_str(L, 1, "GAMESERVER")) 
				{
                    translator.PushServerType(L, ServerType.GAMESERVER);
				}
                else if(LuaAPI.xlua_is_eq_str(L, 1, "WORLDSERVER")) 
				{
                    translator.PushServerType(L, ServerType.WORLDSERVER);
				}
                else if(LuaAPI.xlua_is_eq_str(L, 1, "LOGINSERVER")) 
				{
                    translator.PushServerType(L, ServerType.LOGINSERVER);
				}
                else if(LuaAPI.xlua_is_eq_str(L, 1, "WEBSERVER")) 
				{
                    translator.PushServerType(L, ServerType.WEBSERVER);
				}
                else if(LuaAPI.xlua_is_eq_str(L, 1, "MAX_SERVERTYPE")) 
				{
                    translator.PushServerType(L, ServerType.MAX_SERVERTYPE);
				}
                else 
				{
                    return LuaAPI.luaL_error(L, "invalid string for ServerType!");
				}
            }
            else 
                return LuaAPI.luaL_error(L, "invalid lua type for ServerType! Expect number or string, got + " + lua_type);
            
			return 1;
        }
    }
    /// <summary>
    /// Binds eCmd for Lua with three named values plus __CastFrom.
    /// </summary>
    public class eCmdWrap 
    {
        public static void __Register(IntPtr L)
        {
			ObjectTranslator translator = ObjectTranslatorPool.Instance.Find(L);
			System.Type type = typeof(eCmd);
			Utils.BeginObjectRegister(type, L, translator, 0, 0, 0, 0, -1);
			
			
			Utils.EndObjectRegister(type, L, translator, null, null, null,
			    null, null);
            
            // The 4 is the three eCmd values plus __CastFrom.
            Utils.BeginClassRegister(type, L, null, 4, 0, 0);
            Utils.RegisterObject(L, translator, Utils.CLS_IDX, "COMCMD_CHECK_ASK", eCmd.COMCMD_CHECK_ASK);
            Utils.RegisterObject(L, translator, Utils.CLS_IDX, "COMCMD_CHECK_ANSWER", eCmd.COMCMD_CHECK_ANSWER);
            Utils.RegisterObject(L, translator, Utils.CLS_IDX, "GAME_CMD", eCmd.GAME_CMD);
			
			Utils.RegisterFunc(L, Utils.CLS_IDX, "__CastFrom", __CastFrom);
            Utils.EndClassRegister(type, L, translator);
        }
        
		
		
		
		
        [MonoPInvokeCallback(typeof(LuaDLL.lua_CSFunction))]
        static int __CastFrom(System.IntPtr L)
        {
			
            ObjectTranslator translator = ObjectTranslatorPool.Instance.Find(L);
            LuaTypes lua_type = LuaAPI.lua_type(L, 1);
            if (lua_type == LuaTypes.LUA_TNUMBER)
            {
				// An integer received from Lua maps onto eCmd by value alone, with no check that
				// it is one of the three names.
				translator.PusheCmd(L, (eCmd)LuaAPI.xlua_tointeger(L, 1));
            }
            else if(lua_type == LuaTypes.LUA_TSTRING)
            {
                if(LuaAPI.xlua_is_eq_str(L, 1, "COMCMD_CHECK_ASK")) 
				{
                    translator.PusheCmd(L, eCmd.COMCMD_CHECK_ASK);
				}
                else if(LuaAPI.xlua_is_eq_str(L, 1, "COMCMD_CHECK_ANSWER")) 
				{
                    translator.PusheCmd(L, eCmd.COMCMD_CHECK_ANSWER);
				}
                else if(LuaAPI.xlua_is_eq_str(L, 1, "GAME_CMD")) 
				{
                    translator.PusheCmd(L, eCmd.GAME_CMD);
				}
                else 
				{
                    // Only the three exact member names convert; any other string raises this Lua
                    // error.
                    return LuaAPI.luaL_error(L, "invalid string for eCmd!");
				}
            }
            else 
                return LuaAPI.luaL_error(L, "invalid lua type for eCmd! Expect number or string, got + " + lua_type);
            
			return 1;
        }
    }
    /// <summary>
    /// Binds eTipType for Lua with five named values plus __CastFrom.
    /// </summary>
    public class eTipTypeWrap 
    {
        public static void __Register(IntPtr L)
        {
			ObjectTranslator translator = ObjectTranslatorPool.Instance.Find(L);
			System.Type type = typeof(eTipType);
			Utils.BeginObjectRegister(type, L, translator, 0, 0, 0, 0, -1);
			
			
			Utils.EndObjectRegister(type, L, translator, null, null, null,
			    null, null);
            
            // The 6 is the five eTipType values plus __CastFrom.
            Utils.BeginClassRegister(type, L, null, 6, 0, 0);
            Utils.RegisterObject(L, translator, Utils.CLS_IDX, "None", eTipType.None);
            Utils.RegisterObject(L, translator, Utils.CLS_IDX, "Dialog", eTipType.Dialog);
            Utils.RegisterObject(L, translator, Utils.CLS_IDX, "Hint", eTipType.Hint);
            Utils.RegisterObject(L, translator, Utils.CLS_IDX, "Choice", eTipType.Choice);
            Utils.RegisterObject(L, translator, Utils.CLS_IDX, "Wait", eTipType.Wait);
			
			Utils.RegisterFunc(L, Utils.CLS_IDX, "__CastFrom", __CastFrom);
            Utils.EndClassRegister(type, L, translator);
        }
        
		
		
		
		
        [MonoPInvokeCallback(typeof(LuaDLL.lua_CSFunction))]
        static int __CastFrom(System.IntPtr L)
        {
			
            ObjectTranslator translator = ObjectTranslatorPool.Instance.Find(L);
            LuaTypes lua_type = LuaAPI.lua_type(L, 1);
            if (lua_type == LuaTypes.LUA_TNUMBER)
            {
				translator.PusheTipType(L, (eTipType)LuaAPI.xlua_tointeger(L, 1));
            }
            else if(lua_type == LuaTypes.LUA_TSTRING)
            {
                // "None" is tested first; each later name is reached only after the earlier
                // comparisons fail.
                if(LuaAPI.xlua_is_eq_str(L, 1, "None")) 
				{
                    translator.PusheTipType(L, eTipType.None);
				}
                else if(LuaAPI.xlua_is_eq_str(L, 1, "Dialog")) 
				{
                    translator.PusheTipType(L, eTipType.Dialog);
				}
                else if(LuaAPI.xlua_is_eq_str(L, 1, "Hint")) 
				{
                    translator.PusheTipType(L, eTipType.Hint);
				}
                else if(LuaAPI.xlua_is_eq_str(L, 1, "Choice")) 
				{
                    translator.PusheTipType(L, eTipType.Choice);
				}
                else if(LuaAPI.xlua_is_eq_str(L, 1, "Wait")) 
				{
                    translator.PusheTipType(L, eTipType.Wait);
				}
                else 
				{
                    return LuaAPI.luaL_error(L, "invalid string for eTipType!");
				}
            }
            else 
                return LuaAPI.luaL_error(L, "invalid lua type for eTipType! Expect number or string, got + " + lua_type);
            
			return 1;
        }
    }
    /// <summary>
    /// Binds eHintType for Lua with three named values plus __CastFrom.
    /// </summary>
    public class eHintTypeWrap 
    {
        public static void __Register(IntPtr L)
        {
			ObjectTranslator translator = ObjectTranslatorPool.Instance.Find(L);
			System.Type type = typeof(eHintType);
			Utils.BeginObjectRegister(type, L, translator, 0, 0, 0, 0, -1);
			
			
			Utils.EndObjectRegister(type, L, translator, null, null, null,
			    null, null);
            
            // The 4 is Info, Warn, Error and __CastFrom.
            Utils.BeginClassRegister(type, L, null, 4, 0, 0);
            Utils.RegisterObject(L, translator, Utils.CLS_IDX, "Info", eHintType.Info);
            Utils.RegisterObject(L, translator, Utils.CLS_IDX, "Warn", eHintType.Warn);
            Utils.RegisterObject(L, translator, Utils.CLS_IDX, "Error", eHintType.Error);
			
			Utils.RegisterFunc(L, Utils.CLS_IDX, "__CastFrom", __CastFrom);
            Utils.EndClassRegister(type, L, translator);
        }
        
		
		
		
		
        [MonoPInvokeCallback(typeof(LuaDLL.lua_CSFunction))]
        static int __CastFrom(System.IntPtr L)
        {
			
            ObjectTranslator translator = ObjectTranslatorPool.Instance.Find(L);
            LuaTypes lua_type = LuaAPI.lua_type(L, 1);
            if (lua_type == LuaTypes.LUA_TNUMBER)
            {
				translator.PusheHintType(L, (eHintType)LuaAPI.xlua_tointeger(L, 1));
            }
            else if(lua_type == LuaTypes.LUA_TSTRING)
            {
                if(LuaAPI.xlua_is_eq_str(L, 1, "Info")) 
				{
                    translator.PusheHintType(L, eHintType.Info);
				}
                else if(LuaAPI.xlua_is_eq_str(L, 1, "Warn")) 
				{
                    translator.PusheHintType(L, eHintType.Warn);
				}
                else if(LuaAPI.xlua_is_eq_str(L, 1, "Error")) 
				{
                    // "Error" here is an eHintType member name compared as a plain string, with no
                    // link to Lua's error function.
                    translator.PusheHintType(L, eHintType.Error);
				}
                else 
				{
                    // A string other than Info, Warn or Error raises this Lua error, and nothing
                    // is pushed.
                    return LuaAPI.luaL_error(L, "invalid string for eHintType!");
				}
            }
            else 
                return LuaAPI.luaL_error(L, "invalid lua type for eHintType! Expect number or string, got + " + lua_type);
            
			// One eHintType value is on the stack at this point, from either the numeric cast or a
			// matched name.
			return 1;
        }
    }
}
