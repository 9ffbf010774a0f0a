/*
 * Exposes the LuaIdeDebugInsTypeEnum enum to Lua as a class table. The table holds the named
 * values KeyValue, List and None, plus a __CastFrom function that turns a Lua number or
 * member-name string into the enum. Instances get no members, so the object registration is empty.
 */
using System;
using UnityEngine;
using XLua;
using XLua.LuaDLL;
using LuaAPI = XLua.LuaDLL.Lua;

namespace XLua.CSObjectWrap
{
    /// <summary>
    /// Lua IDE调试指令类型枚举代理类
    /// </summary>
    public class LuaIdeDebugInsTypeEnumWrap
    {
        /// <summary>
        /// 注册枚举到XLua
        /// </summary>
        /// <param name="L">Lua虚拟机指针</param>
        public static void __Register(IntPtr L)
        {
            ObjectTranslator translator = ObjectTranslatorPool.Instance.Find(L);
            
            Utils.BeginObjectRegister(typeof(LuaIdeDebugInsTypeEnum), L, translator, 0, 0, 0, 0);
            Utils.EndObjectRegister(typeof(LuaIdeDebugInsTypeEnum), L, translator, null, null, null, null, null);

            // The class field count 4 covers the three enum values and __CastFrom registered
            // below.
            Utils.BeginClassRegister(typeof(LuaIdeDebugInsTypeEnum), L, null, 4, 0, 0);
            
            // 注册枚举值
            Utils.RegisterObject(L, translator, Utils.CLS_IDX, "KeyValue", LuaIdeDebugInsTypeEnum.KeyValue);
            Utils.RegisterObject(L, translator, Utils.CLS_IDX, "List", LuaIdeDebugInsTypeEnum.List);
            Utils.RegisterObject(L, translator, Utils.CLS_IDX, "None", LuaIdeDebugInsTypeEnum.None);
            
            Utils.RegisterFunc(L, Utils.CLS_IDX, "__CastFrom", __CastFrom);
            
            Utils.EndClassRegister(typeof(LuaIdeDebugInsTypeEnum), L, translator);
        }
        
        /// <summary>
        /// 枚举类型转换方法
        /// </summary>
        [MonoPInvokeCallback(typeof(lua_CSFunction))]
        private static int __CastFrom(IntPtr L)
        {
            ObjectTranslator translator = ObjectTranslatorPool.Instance.Find(L);
            
            // Only the Lua type of slot 1 is checked: numbers and strings take separate paths, and
            // anything else is an error.
            LuaTypes type = LuaAPI.lua_type(L, 1);
            if (type == LuaTypes.LUA_TNUMBER)
            {
                // The integer is cast without a range check, so a number that matches no named
                // member still produces an enum value holding that number.
                translator.PushLuaIdeDebugInsTypeEnum(L, (LuaIdeDebugInsTypeEnum)LuaAPI.xlua_tointeger(L, 1));
            }
            else if(type == LuaTypes.LUA_TSTRING)
            {
                // The string in slot 1 is compared against each member name in turn, and a string
                // matching none of them raises an error.
                if(LuaAPI.xlua_is_eq_str(L, 1, "KeyValue"))
                {
                    translator.PushLuaIdeDebugInsTypeEnum(L, LuaIdeDebugInsTypeEnum.KeyValue);
                }
                else if(LuaAPI.xlua_is_eq_str(L, 1, "List"))
                {
                    translator.PushLuaIdeDebugInsTypeEnum(L, LuaIdeDebugInsTypeEnum.List);
                }
                else if(LuaAPI.xlua_is_eq_str(L, 1, "None"))
                {
                    translator.PushLuaIdeDebugInsTypeEnum(L, LuaIdeDebugInsTypeEnum.None);
                }
                else
                {
                    return LuaAPI.luaL_error(L, "invalid string for LuaIdeDebugInsTypeEnum!");
                }
            }
            else
            {
                return LuaAPI.luaL_error(L, "invalid lua type for LuaIdeDebugInsTypeEnum! Expect number or string, got + " + type);
            }
            
            // One result, the enum value pushed by whichever branch matched.
            return 1;
        }
    }
}
