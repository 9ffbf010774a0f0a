/*
 * Exposes UIStarList to Lua through XLua. __Register adds the Awake and Refresh methods, plus a
 * getter and a setter for each star image, and sets __CreateInstance as the constructor. Each
 * callback takes the C# object from stack slot 1, reads any argument from slot 2 and returns how
 * many values it pushed. Any exception becomes a Lua error that carries its text.
 */
using System;
using XLua;
using LuaAPI = XLua.LuaDLL.Lua;

namespace XLua.CSObjectWrap
{
    public class UIStarListWrap
    {
        public static void __Register(IntPtr L)
        {
            ObjectTranslator translator = ObjectTranslatorPool.Instance.Find(L);
            Type type = typeof(UIStarList);
            // The 2, 3 and 3 passed here equal the numbers of methods, getters and setters
            // registered below.
            Utils.BeginObjectRegister(type, L, translator, 0, 2, 3, 3, -1);
            Utils.RegisterFunc(L, Utils.METHOD_IDX, "Awake", _m_Awake);
            Utils.RegisterFunc(L, Utils.METHOD_IDX, "Refresh", _m_Refresh);
            Utils.RegisterFunc(L, Utils.GETTER_IDX, "m_imgStar1", _g_get_m_imgStar1);
            Utils.RegisterFunc(L, Utils.GETTER_IDX, "m_imgStar2", _g_get_m_imgStar2);
            Utils.RegisterFunc(L, Utils.GETTER_IDX, "m_imgStar3", _g_get_m_imgStar3);
            Utils.RegisterFunc(L, Utils.SETTER_IDX, "m_imgStar1", _s_set_m_imgStar1);
            Utils.RegisterFunc(L, Utils.SETTER_IDX, "m_imgStar2", _s_set_m_imgStar2);
            Utils.RegisterFunc(L, Utils.SETTER_IDX, "m_imgStar3", _s_set_m_imgStar3);
            Utils.EndObjectRegister(type, L, translator, null, null, null, null, null);
            // Only the constructor is registered on the class side; there are no static methods or
            // fields.
            Utils.BeginClassRegister(type, L, __CreateInstance, 1, 0, 0);
            Utils.EndClassRegister(type, L, translator);
        }

        [MonoPInvokeCallback(typeof(XLua.LuaDLL.lua_CSFunction))]
        private static int __CreateInstance(IntPtr L)
        {
            try
            {
                ObjectTranslator translator = ObjectTranslatorPool.Instance.Find(L);
                // Only a call with exactly one value on the stack builds an instance; any other
                // count falls through to the invalid-arguments error.
                if (LuaAPI.lua_gettop(L) == 1)
                {
                    UIStarList instance = new UIStarList();
                    translator.Push(L, instance);
                    return 1;
                }
            }
            catch (Exception e)
            {
                // The exception's full text is appended to the message that Lua receives.
                return LuaAPI.luaL_error(L, "c# exception:" + e);
            }
            return LuaAPI.luaL_error(L, "invalid arguments to UIStarList constructor!");
        }

        [MonoPInvokeCallback(typeof(XLua.LuaDLL.lua_CSFunction))]
        private static int _m_Awake(IntPtr L)
        {
            try
            {
                // Slot 1 holds the object the Lua method was called on.
                UIStarList self = (UIStarList)ObjectTranslatorPool.Instance.Find(L).FastGetCSObj(L, 1);
                self.Awake();
                // Returning 0 tells Lua that the call has no results.
                return 0;
            }
            catch (Exception e)
            {
                return LuaAPI.luaL_error(L, "c# exception:" + e);
            }
        }

        [MonoPInvokeCallback(typeof(XLua.LuaDLL.lua_CSFunction))]
        private static int _m_Refresh(IntPtr L)
        {
            try
            {
                UIStarList self = (UIStarList)ObjectTranslatorPool.Instance.Find(L).FastGetCSObj(L, 1);
                // The star count is read from slot 2 as an integer, and Refresh shows stars only
                // for values 1 to 3.
                int star = LuaAPI.xlua_tointeger(L, 2);
                self.Refresh(star);
                return 0;
            }
            catch (Exception e)
            {
                return LuaAPI.luaL_error(L, "c# exception:" + e);
            }
        }

        [MonoPInvokeCallback(typeof(XLua.LuaDLL.lua_CSFunction))]
        private static int _g_get_m_imgStar1(IntPtr L)
        {
            try
            {
                ObjectTranslator translator = ObjectTranslatorPool.Instance.Find(L);
                UIStarList self = (UIStarList)translator.FastGetCSObj(L, 1);
                // The image is pushed through the translator, and the count of 1 is returned only
                // after the try block succeeds.
                translator.Push(L, self.m_imgStar1);
            }
            catch (Exception e)
            {
                return LuaAPI.luaL_error(L, "c# exception:" + e);
            }
            return 1;
        }

        [MonoPInvokeCallback(typeof(XLua.LuaDLL.lua_CSFunction))]
        private static int _g_get_m_imgStar2(IntPtr L)
        {
            try
            {
                ObjectTranslator translator = ObjectTranslatorPool.Instance.Find(L);
                UIStarList self = (UIStarList)translator.FastGetCSObj(L, 1);
                translator.Push(L, self.m_imgStar2);
            }
            catch (Exception e)
            {
                return LuaAPI.luaL_error(L, "c# exception:" + e);
            }
            return 1;
        }

        [MonoPInvokeCallback(typeof(XLua.LuaDLL.lua_CSFunction))]
        private static int _g_get_m_imgStar3(IntPtr L)
        {
            try
            {
                ObjectTranslator translator = ObjectTranslatorPool.Instance.Find(L);
                UIStarList self = (UIStarList)translator.FastGetCSObj(L, 1);
                translator.Push(L, self.m_imgStar3);
            }
            catch (Exception e)
            {
                return LuaAPI.luaL_error(L, "c# exception:" + e);
            }
            return 1;
        }

        [MonoPInvokeCallback(typeof(XLua.LuaDLL.lua_CSFunction))]
        private static int _s_set_m_imgStar1(IntPtr L)
        {
            try
            {
                ObjectTranslator translator = ObjectTranslatorPool.Instance.Find(L);
                UIStarList self = (UIStarList)translator.FastGetCSObj(L, 1);
                // The value in slot 2 is converted through the translator to an Image and stored
                // directly in the field of the object from slot 1.
                self.m_imgStar1 = (UnityEngine.UI.Image)translator.GetObject(L, 2, typeof(UnityEngine.UI.Image));
            }
            catch (Exception e)
            {
                return LuaAPI.luaL_error(L, "c# exception:" + e);
            }
            // Setters push nothing, so they return 0.
            return 0;
        }

        [MonoPInvokeCallback(typeof(XLua.LuaDLL.lua_CSFunction))]
        private static int _s_set_m_imgStar2(IntPtr L)
        {
            try
            {
                ObjectTranslator translator = ObjectTranslatorPool.Instance.Find(L);
                UIStarList self = (UIStarList)translator.FastGetCSObj(L, 1);
                self.m_imgStar2 = (UnityEngine.UI.Image)translator.GetObject(L, 2, typeof(UnityEngine.UI.Image));
            }
            catch (Exception e)
            {
                return LuaAPI.luaL_error(L, "c# exception:" + e);
            }
            return 0;
        }

        [MonoPInvokeCallback(typeof(XLua.LuaDLL.lua_CSFunction))]
        private static int _s_set_m_imgStar3(IntPtr L)
        {
            try
            {
                ObjectTranslator translator = ObjectTranslatorPool.Instance.Find(L);
                UIStarList self = (UIStarList)translator.FastGetCSObj(L, 1);
                self.m_imgStar3 = (UnityEngine.UI.Image)translator.GetObject(L, 2, typeof(UnityEngine.UI.Image));
            }
            catch (Exception e)
            {
                return LuaAPI.luaL_error(L, "c# exception:" + e);
            }
            return 0;
        }
    }
}
