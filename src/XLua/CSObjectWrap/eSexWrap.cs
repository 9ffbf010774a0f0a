/*
 * Exposes the eSex enum to Lua as a class table holding Male and Female plus a __CastFrom
 * function. __CastFrom converts a Lua integer or a member-name string into an eSex and raises a
 * Lua error for any other input.
 */
using System;
using UnityEngine;
using XLua;
using XLua.LuaDLL;
using LuaAPI = XLua.LuaDLL.Lua;

namespace XLua.CSObjectWrap
{
    /// <summary>
    /// 性别枚举代理类
    /// </summary>
    public class eSexWrap
    {
        /// <summary>
        /// 注册枚举到XLua
        /// </summary>
        /// <param name="L">Lua虚拟机指针</param>
        public static void __Register(IntPtr L)
        {
            ObjectTranslator translator = ObjectTranslatorPool.Instance.Find(L);
            
            Utils.BeginObjectRegister(typeof(eSex), L, translator, 0, 0, 0, 0);
            Utils.EndObjectRegister(typeof(eSex), L, translator, null, null, null, null, null);
            
            // 3 counts the two enum values plus __CastFrom registered below.
            Utils.BeginClassRegister(typeof(eSex), L, null, 3, 0, 0);
            
            // 注册枚举值
            Utils.RegisterObject(L, translator, Utils.CLS_IDX, "Male", eSex.Male);
            Utils.RegisterObject(L, translator, Utils.CLS_IDX, "Female", eSex.Female);
            
            Utils.RegisterFunc(L, Utils.CLS_IDX, "__CastFrom", __CastFrom);
            
            Utils.EndClassRegister(typeof(eSex), L, translator);
        }
        
        /// <summary>
        /// 枚举类型转换方法
        /// </summary>
        [MonoPInvokeCallback(typeof(lua_CSFunction))]
        private static int __CastFrom(IntPtr L)
        {
            ObjectTranslator translator = ObjectTranslatorPool.Instance.Find(L);
            
            LuaTypes type = LuaAPI.lua_type(L, 1);
            if (type == LuaTypes.LUA_TNUMBER)
            {
                // The integer is cast with no range check, so a value matching neither member
                // still yields an eSex holding that number.
                translator.PusheSex(L, (eSex)LuaAPI.xlua_tointeger(L, 1));
            }
            else if(type == LuaTypes.LUA_TSTRING)
            {
                // The string is checked against "Male" first, then "Female"; any other string
                // errors.
                if(LuaAPI.xlua_is_eq_str(L, 1, "Male"))
                {
                    translator.PusheSex(L, eSex.Male);
                }
                else if(LuaAPI.xlua_is_eq_str(L, 1, "Female"))
                {
                    translator.PusheSex(L, eSex.Female);
                }
                else
                {
                    return LuaAPI.luaL_error(L, "invalid string for eSex!");
                }
            }
            else
            {
                // Any Lua type other than number or string ends here.
                return LuaAPI.luaL_error(L, "invalid lua type for eSex! Expect number or string, got + " + type);
            }
            
            // One result, the eSex value pushed above.
            return 1;
        }
    }
}
