/*
 * Exposes the bl_Guidance direction enum to Lua as a class table. The table holds eight named
 * values, Up, Down, Left and Right plus the four diagonals, and a __CastFrom function. __CastFrom
 * converts a Lua integer or an exact member name into the enum and raises a Lua error for anything
 * else. No instance members are registered.
 */
using System;
using UnityEngine;
using XLua;
using XLua.LuaDLL;
using LuaAPI = XLua.LuaDLL.Lua;

namespace XLua.CSObjectWrap
{
    /// <summary>
    /// 引导方向枚举代理类
    /// </summary>
    public class bl_GuidanceWrap
    {
        /// <summary>
        /// 注册枚举到XLua
        /// </summary>
        /// <param name="L">Lua虚拟机指针</param>
        public static void __Register(IntPtr L)
        {
            ObjectTranslator translator = ObjectTranslatorPool.Instance.Find(L);
            
            Utils.BeginObjectRegister(typeof(bl_Guidance), L, translator, 0, 0, 0, 0);
            Utils.EndObjectRegister(typeof(bl_Guidance), L, translator, null, null, null, null, null);
            
            // 9 is the eight direction values plus __CastFrom. Keep this count in step with the
            // RegisterObject and RegisterFunc calls when members change.
            Utils.BeginClassRegister(typeof(bl_Guidance), L, null, 9, 0, 0);
            
            // 注册枚举值
            Utils.RegisterObject(L, translator, Utils.CLS_IDX, "Up", bl_Guidance.Up);
            Utils.RegisterObject(L, translator, Utils.CLS_IDX, "Down", bl_Guidance.Down);
            Utils.RegisterObject(L, translator, Utils.CLS_IDX, "Left", bl_Guidance.Left);
            Utils.RegisterObject(L, translator, Utils.CLS_IDX, "Right", bl_Guidance.Right);
            Utils.RegisterObject(L, translator, Utils.CLS_IDX, "LeftUp", bl_Guidance.LeftUp);
            Utils.RegisterObject(L, translator, Utils.CLS_IDX, "RightUp", bl_Guidance.RightUp);
            Utils.RegisterObject(L, translator, Utils.CLS_IDX, "LeftDown", bl_Guidance.LeftDown);
            Utils.RegisterObject(L, translator, Utils.CLS_IDX, "RightDown", bl_Guidance.RightDown);
            
            Utils.RegisterFunc(L, Utils.CLS_IDX, "__CastFrom", __CastFrom);
            
            Utils.EndClassRegister(typeof(bl_Guidance), L, translator);
        }
        
        /// <summary>
        /// 枚举类型转换方法
        /// </summary>
        [MonoPInvokeCallback(typeof(lua_CSFunction))]
        private static int __CastFrom(IntPtr L)
        {
            ObjectTranslator translator = ObjectTranslatorPool.Instance.Find(L);
            
            // The branch depends only on the Lua type of slot 1, so a numeric string such as "3"
            // is compared as a name, not converted.
            LuaTypes type = LuaAPI.lua_type(L, 1);
            if (type == LuaTypes.LUA_TNUMBER)
            {
                // The integer is cast directly, so (bl_Guidance)3 becomes whichever member has
                // value 3, and a number with no matching member still yields an unnamed
                // bl_Guidance.
                translator.Pushbl_Guidance(L, (bl_Guidance)LuaAPI.xlua_tointeger(L, 1));
            }
            else if(type == LuaTypes.LUA_TSTRING)
            {
                // Names are tested in the order listed and the first match is pushed. A string
                // equal to none of the eight falls through to the error.
                if(LuaAPI.xlua_is_eq_str(L, 1, "Up"))
                {
                    translator.Pushbl_Guidance(L, bl_Guidance.Up);
                }
                else if(LuaAPI.xlua_is_eq_str(L, 1, "Down"))
                {
                    translator.Pushbl_Guidance(L, bl_Guidance.Down);
                }
                else if(LuaAPI.xlua_is_eq_str(L, 1, "Left"))
                {
                    translator.Pushbl_Guidance(L, bl_Guidance.Left);
                }
                else if(LuaAPI.xlua_is_eq_str(L, 1, "Right"))
                {
                    translator.Pushbl_Guidance(L, bl_Guidance.Right);
                }
                else if(LuaAPI.xlua_is_eq_str(L, 1, "LeftUp"))
                {
                    translator.Pushbl_Guidance(L, bl_Guidance.LeftUp);
                }
                else if(LuaAPI.xlua_is_eq_str(L, 1, "RightUp"))
                {
                    translator.Pushbl_Guidance(L, bl_Guidance.RightUp);
                }
                else if(LuaAPI.xlua_is_eq_str(L, 1, "LeftDown"))
                {
                    translator.Pushbl_Guidance(L, bl_Guidance.LeftDown);
                }
                else if(LuaAPI.xlua_is_eq_str(L, 1, "RightDown"))
                {
                    translator.Pushbl_Guidance(L, bl_Guidance.RightDown);
                }
                else
                {
                    // Raised for a string that names no bl_Guidance member.
                    return LuaAPI.luaL_error(L, "invalid string for bl_Guidance!");
                }
            }
            else
            {
                // Reached for nil, booleans, tables, userdata and every other type that is neither
                // a number nor a string.
                return LuaAPI.luaL_error(L, "invalid lua type for bl_Guidance! Expect number or string, got + " + type);
            }
            
            // One result, the direction pushed by the branch that matched.
            return 1;
        }
    }
}
