/*
 * Makes EfxGradient usable from Lua. __Register builds the instance tables, holding one method,
 * two color getters and two color setters, and a class table whose call constructs a new object.
 * Each registered callback looks up the ObjectTranslator bound to the Lua state and reads the
 * target object from stack slot 1 and any argument from slot 2. It then pushes its results back
 * through the same translator. C# exceptions raised inside a callback are caught and reported as
 * Lua errors that carry the exception text.
 */
using System;
using UnityEngine;
using XLua;
using XLua.LuaDLL;
using LuaAPI = XLua.LuaDLL.Lua;

namespace XLua.CSObjectWrap
{
    /// <summary>
    /// Efx渐变颜色代理类
    /// </summary>
    public class EfxGradientWrap
    {
        /// <summary>
        /// 注册类到XLua
        /// </summary>
        /// <param name="L">Lua虚拟机指针</param>
        public static void __Register(IntPtr L)
        {
            // The translator maps Lua values to C# objects for this Lua state, and every
            // registration below goes through it.
            ObjectTranslator translator = ObjectTranslatorPool.Instance.Find(L);
            
            Type type = typeof(EfxGradient);
            // The counts 0, 1, 2, 2 are the meta-methods, methods, getters and setters registered
            // before EndObjectRegister. Adding or removing a member here means changing the
            // matching count.
            Utils.BeginObjectRegister(type, L, translator, 0, 1, 2, 2);
            
            // 注册方法
            Utils.RegisterFunc(L, Utils.METHOD_IDX, "ModifyMesh", _m_ModifyMesh);
            
            // 注册属性
            Utils.RegisterFunc(L, Utils.GETTER_IDX, "m_colorBottomLeft", _g_get_m_colorBottomLeft);
            Utils.RegisterFunc(L, Utils.GETTER_IDX, "m_colorTopRight", _g_get_m_colorTopRight);
            Utils.RegisterFunc(L, Utils.SETTER_IDX, "m_colorBottomLeft", _s_set_m_colorBottomLeft);
            Utils.RegisterFunc(L, Utils.SETTER_IDX, "m_colorTopRight", _s_set_m_colorTopRight);
            
            // Closes the instance tables opened by BeginObjectRegister, so it must come after
            // every RegisterFunc call on METHOD_IDX, GETTER_IDX and SETTER_IDX.
            Utils.EndObjectRegister(type, L, translator, null, null, null, null, null);
            // Passing __CreateInstance as the creator makes calling the class table from Lua
            // construct an object. The 1, 0, 0 are the class-level field, static getter and static
            // setter counts.
            Utils.BeginClassRegister(type, L, __CreateInstance, 1, 0, 0);
            Utils.EndClassRegister(type, L, translator);
        }
        
        /// <summary>
        /// 创建EfxGradient类实例
        /// </summary>
        [MonoPInvokeCallback(typeof(lua_CSFunction))]
        private static int __CreateInstance(IntPtr L)
        {
            try
            {
                ObjectTranslator translator = ObjectTranslatorPool.Instance.Find(L);
                // A stack of exactly one value means the call passed nothing beyond the class
                // table itself. For example, EfxGradient() leaves one value and succeeds, while
                // EfxGradient(x) leaves two and falls through to the argument error.
                if(LuaAPI.lua_gettop(L) == 1)
                {
                    var __cl_gen_ret = new EfxGradient();
                    // Returning 1 tells Lua that one result, the new object just pushed, is on the
                    // stack.
                    translator.Push(L, __cl_gen_ret);
                    return 1;
                }
            }
            catch(Exception __gen_e)
            {
                // Concatenating the exception uses its ToString, so the Lua error carries the
                // type, message and stack trace.
                return LuaAPI.luaL_error(L, "c# exception:" + __gen_e);
            }
            
            return LuaAPI.luaL_error(L, "invalid arguments to EfxGradient constructor!");
        }
        
        /// <summary>
        /// 修改网格方法实现
        /// </summary>
        [MonoPInvokeCallback(typeof(lua_CSFunction))]
        private static int _m_ModifyMesh(IntPtr L)
        {
            try
            {
                ObjectTranslator translator = ObjectTranslatorPool.Instance.Find(L);
                // Slot 1 holds the receiver of a colon call such as g:ModifyMesh(vh).
                EfxGradient __cl_gen_to_be_invoked = (EfxGradient)translator.FastGetCSObj(L, 1);
                // Slot 2 is converted by type to VertexHelper and passed straight to ModifyMesh.
                UnityEngine.UI.VertexHelper vertexHelper = (UnityEngine.UI.VertexHelper)translator.GetObject(L, 2, typeof(UnityEngine.UI.VertexHelper));
                
                __cl_gen_to_be_invoked.ModifyMesh(vertexHelper);
                
                // ModifyMesh returns nothing, so the callback reports zero Lua results.
                return 0;
            }
            catch(Exception __gen_e)
            {
                return LuaAPI.luaL_error(L, "c# exception:" + __gen_e);
            }
        }
        
        /// <summary>
        /// 获取左下角颜色属性
        /// </summary>
        [MonoPInvokeCallback(typeof(lua_CSFunction))]
        private static int _g_get_m_colorBottomLeft(IntPtr L)
        {
            try
            {
                ObjectTranslator translator = ObjectTranslatorPool.Instance.Find(L);
                EfxGradient __cl_gen_to_be_invoked = (EfxGradient)translator.FastGetCSObj(L, 1);
                
                // Reading the field yields a copy of the Color32 struct, so editing the pushed
                // value in Lua leaves the component unchanged until it is written back through the
                // setter.
                translator.Push(L, __cl_gen_to_be_invoked.m_colorBottomLeft);
            }
            catch(Exception __gen_e)
            {
                return LuaAPI.luaL_error(L, "c# exception:" + __gen_e);
            }
            
            // One result, the color pushed above.
            return 1;
        }
        
        /// <summary>
        /// 获取右上角颜色属性
        /// </summary>
        [MonoPInvokeCallback(typeof(lua_CSFunction))]
        private static int _g_get_m_colorTopRight(IntPtr L)
        {
            try
            {
                ObjectTranslator translator = ObjectTranslatorPool.Instance.Find(L);
                EfxGradient __cl_gen_to_be_invoked = (EfxGradient)translator.FastGetCSObj(L, 1);
                
                // Same pattern as the bottom-left getter: the pushed value is a copy of the
                // struct.
                translator.Push(L, __cl_gen_to_be_invoked.m_colorTopRight);
            }
            catch(Exception __gen_e)
            {
                return LuaAPI.luaL_error(L, "c# exception:" + __gen_e);
            }
            
            return 1;
        }
        
        /// <summary>
        /// 设置左下角颜色属性
        /// </summary>
        [MonoPInvokeCallback(typeof(lua_CSFunction))]
        private static int _s_set_m_colorBottomLeft(IntPtr L)
        {
            try
            {
                ObjectTranslator translator = ObjectTranslatorPool.Instance.Find(L);
                EfxGradient __cl_gen_to_be_invoked = (EfxGradient)translator.FastGetCSObj(L, 1);
                UnityEngine.Color32 __gen_value;
                // For an assignment such as g.m_colorBottomLeft = c, slot 1 is the object and slot
                // 2 is the new value.
                translator.Get(L, 2, out __gen_value);
                __cl_gen_to_be_invoked.m_colorBottomLeft = __gen_value;
            }
            catch(Exception __gen_e)
            {
                return LuaAPI.luaL_error(L, "c# exception:" + __gen_e);
            }
            // A setter leaves no results for Lua.
            return 0;
        }
        
        /// <summary>
        /// 设置右上角颜色属性
        /// </summary>
        [MonoPInvokeCallback(typeof(lua_CSFunction))]
        private static int _s_set_m_colorTopRight(IntPtr L)
        {
            try
            {
                ObjectTranslator translator = ObjectTranslatorPool.Instance.Find(L);
                EfxGradient __cl_gen_to_be_invoked = (EfxGradient)translator.FastGetCSObj(L, 1);
                UnityEngine.Color32 __gen_value;
                // Slot 2 carries the assigned value; slot 1 is the object being written.
                translator.Get(L, 2, out __gen_value);
                __cl_gen_to_be_invoked.m_colorTopRight = __gen_value;
            }
            catch(Exception __gen_e)
            {
                return LuaAPI.luaL_error(L, "c# exception:" + __gen_e);
            }
            return 0;
        }
    }
}
