/*
 * Exposes UITabPage to Lua through XLua: the InitUI, SelectTab and OnTabSelect methods, plus
 * getters and setters for tfTabs, tfPages, mTabMap and mPageMap. Each callback takes the UITabPage
 * from stack slot 1 and reads arguments from the slots after it. It then calls the member or reads
 * or writes the field, and returns the number of values pushed. Exceptions become Lua errors
 * carrying their text, and __CreateInstance builds an instance only when the stack holds exactly
 * one value.
 */
using System;
using System.Collections.Generic;
using XLua;
using LuaAPI = XLua.LuaDLL.Lua;

namespace XLua.CSObjectWrap
{
    public class UITabPageWrap
    {
        public static void __Register(IntPtr L)
        {
            ObjectTranslator translator = ObjectTranslatorPool.Instance.Find(L);
            Type type = typeof(UITabPage);
            // The 3, 4 and 4 equal the method, getter and setter registrations that follow.
            Utils.BeginObjectRegister(type, L, translator, 0, 3, 4, 4, -1);
            Utils.RegisterFunc(L, Utils.METHOD_IDX, "InitUI", _m_InitUI);
            Utils.RegisterFunc(L, Utils.METHOD_IDX, "SelectTab", _m_SelectTab);
            Utils.RegisterFunc(L, Utils.METHOD_IDX, "OnTabSelect", _m_OnTabSelect);
            Utils.RegisterFunc(L, Utils.GETTER_IDX, "tfTabs", _g_get_tfTabs);
            Utils.RegisterFunc(L, Utils.GETTER_IDX, "tfPages", _g_get_tfPages);
            Utils.RegisterFunc(L, Utils.GETTER_IDX, "mTabMap", _g_get_mTabMap);
            Utils.RegisterFunc(L, Utils.GETTER_IDX, "mPageMap", _g_get_mPageMap);
            Utils.RegisterFunc(L, Utils.SETTER_IDX, "tfTabs", _s_set_tfTabs);
            Utils.RegisterFunc(L, Utils.SETTER_IDX, "tfPages", _s_set_tfPages);
            Utils.RegisterFunc(L, Utils.SETTER_IDX, "mTabMap", _s_set_mTabMap);
            Utils.RegisterFunc(L, Utils.SETTER_IDX, "mPageMap", _s_set_mPageMap);
            Utils.EndObjectRegister(type, L, translator, null, null, null, null, null);
            // Only the constructor is registered on the class side.
            Utils.BeginClassRegister(type, L, __CreateInstance, 1, 0, 0);
            Utils.EndClassRegister(type, L, translator);
        }

        [MonoPInvokeCallback(typeof(XLua.LuaDLL.lua_CSFunction))]
        private static int __CreateInstance(IntPtr L)
        {
            try
            {
                ObjectTranslator translator = ObjectTranslatorPool.Instance.Find(L);
                // Any other number of stack values falls through to the invalid-arguments error
                // below.
                if (LuaAPI.lua_gettop(L) == 1)
                {
                    UITabPage instance = new UITabPage();
                    translator.Push(L, instance);
                    return 1;
                }
            }
            catch (Exception e)
            {
                return LuaAPI.luaL_error(L, "c# exception:" + e);
            }
            return LuaAPI.luaL_error(L, "invalid arguments to UITabPage constructor!");
        }

        [MonoPInvokeCallback(typeof(XLua.LuaDLL.lua_CSFunction))]
        private static int _m_InitUI(IntPtr L)
        {
            try
            {
                ObjectTranslator translator = ObjectTranslatorPool.Instance.Find(L);
                UITabPage self = (UITabPage)translator.FastGetCSObj(L, 1);
                UITabPageData data;
                // UITabPageData is a struct, so InitUI receives a copy read from slot 2, and
                // changes InitUI makes to that copy's own fields do not reach the Lua value.
                translator.Get<UITabPageData>(L, 2, out data);
                // The tab index comes from slot 3 as an integer, after the data in slot 2.
                int tabIndex = LuaAPI.xlua_tointeger(L, 3);
                self.InitUI(data, tabIndex);
                // InitUI returns nothing to Lua, so the count is 0.
                return 0;
            }
            catch (Exception e)
            {
                return LuaAPI.luaL_error(L, "c# exception:" + e);
            }
        }

        [MonoPInvokeCallback(typeof(XLua.LuaDLL.lua_CSFunction))]
        private static int _m_SelectTab(IntPtr L)
        {
            try
            {
                UITabPage self = (UITabPage)ObjectTranslatorPool.Instance.Find(L).FastGetCSObj(L, 1);
                // SelectTab and OnTabSelect both take one integer from slot 2 and return no
                // results.
                int selIndex = LuaAPI.xlua_tointeger(L, 2);
                self.SelectTab(selIndex);
                return 0;
            }
            catch (Exception e)
            {
                return LuaAPI.luaL_error(L, "c# exception:" + e);
            }
        }

        [MonoPInvokeCallback(typeof(XLua.LuaDLL.lua_CSFunction))]
        private static int _m_OnTabSelect(IntPtr L)
        {
            try
            {
                UITabPage self = (UITabPage)ObjectTranslatorPool.Instance.Find(L).FastGetCSObj(L, 1);
                int selIndex = LuaAPI.xlua_tointeger(L, 2);
                self.OnTabSelect(selIndex);
                return 0;
            }
            catch (Exception e)
            {
                return LuaAPI.luaL_error(L, "c# exception:" + e);
            }
        }

        [MonoPInvokeCallback(typeof(XLua.LuaDLL.lua_CSFunction))]
        private static int _g_get_tfTabs(IntPtr L)
        {
            try
            {
                ObjectTranslator translator = ObjectTranslatorPool.Instance.Find(L);
                UITabPage self = (UITabPage)translator.FastGetCSObj(L, 1);
                // The Transform is pushed through the translator, and the count of 1 is returned
                // only after the try block succeeds.
                translator.Push(L, self.tfTabs);
            }
            catch (Exception e)
            {
                return LuaAPI.luaL_error(L, "c# exception:" + e);
            }
            return 1;
        }

        [MonoPInvokeCallback(typeof(XLua.LuaDLL.lua_CSFunction))]
        private static int _g_get_tfPages(IntPtr L)
        {
            try
            {
                ObjectTranslator translator = ObjectTranslatorPool.Instance.Find(L);
                UITabPage self = (UITabPage)translator.FastGetCSObj(L, 1);
                translator.Push(L, self.tfPages);
            }
            catch (Exception e)
            {
                return LuaAPI.luaL_error(L, "c# exception:" + e);
            }
            return 1;
        }

        [MonoPInvokeCallback(typeof(XLua.LuaDLL.lua_CSFunction))]
        private static int _g_get_mTabMap(IntPtr L)
        {
            try
            {
                ObjectTranslator translator = ObjectTranslatorPool.Instance.Find(L);
                UITabPage self = (UITabPage)translator.FastGetCSObj(L, 1);
                // mTabMap is pushed through the translator in the same way as the transforms.
                translator.Push(L, self.mTabMap);
            }
            catch (Exception e)
            {
                return LuaAPI.luaL_error(L, "c# exception:" + e);
            }
            return 1;
        }

        [MonoPInvokeCallback(typeof(XLua.LuaDLL.lua_CSFunction))]
        private static int _g_get_mPageMap(IntPtr L)
        {
            try
            {
                ObjectTranslator translator = ObjectTranslatorPool.Instance.Find(L);
                UITabPage self = (UITabPage)translator.FastGetCSObj(L, 1);
                // The page map is pushed in the same way, as the single result.
                translator.Push(L, self.mPageMap);
            }
            catch (Exception e)
            {
                return LuaAPI.luaL_error(L, "c# exception:" + e);
            }
            return 1;
        }

        [MonoPInvokeCallback(typeof(XLua.LuaDLL.lua_CSFunction))]
        private static int _s_set_tfTabs(IntPtr L)
        {
            try
            {
                ObjectTranslator translator = ObjectTranslatorPool.Instance.Find(L);
                UITabPage self = (UITabPage)translator.FastGetCSObj(L, 1);
                // The field is assigned directly on the object from slot 1, with no write-back
                // step like the one in the struct wrappers.
                self.tfTabs = (UnityEngine.Transform)translator.GetObject(L, 2, typeof(UnityEngine.Transform));
            }
            catch (Exception e)
            {
                return LuaAPI.luaL_error(L, "c# exception:" + e);
            }
            return 0;
        }

        [MonoPInvokeCallback(typeof(XLua.LuaDLL.lua_CSFunction))]
        private static int _s_set_tfPages(IntPtr L)
        {
            try
            {
                ObjectTranslator translator = ObjectTranslatorPool.Instance.Find(L);
                UITabPage self = (UITabPage)translator.FastGetCSObj(L, 1);
                // The value in slot 2 must convert to a Transform, and it replaces tfPages.
                self.tfPages = (UnityEngine.Transform)translator.GetObject(L, 2, typeof(UnityEngine.Transform));
            }
            catch (Exception e)
            {
                return LuaAPI.luaL_error(L, "c# exception:" + e);
            }
            return 0;
        }

        [MonoPInvokeCallback(typeof(XLua.LuaDLL.lua_CSFunction))]
        private static int _s_set_mTabMap(IntPtr L)
        {
            try
            {
                ObjectTranslator translator = ObjectTranslatorPool.Instance.Find(L);
                UITabPage self = (UITabPage)translator.FastGetCSObj(L, 1);
                // The value in slot 2 must convert to Dictionary<int, UITab>, and it replaces
                // mTabMap as a whole rather than adding entries.
                self.mTabMap = (Dictionary<int, UITab>)translator.GetObject(L, 2, typeof(Dictionary<int, UITab>));
            }
            catch (Exception e)
            {
                return LuaAPI.luaL_error(L, "c# exception:" + e);
            }
            return 0;
        }

        [MonoPInvokeCallback(typeof(XLua.LuaDLL.lua_CSFunction))]
        private static int _s_set_mPageMap(IntPtr L)
        {
            try
            {
                ObjectTranslator translator = ObjectTranslatorPool.Instance.Find(L);
                UITabPage self = (UITabPage)translator.FastGetCSObj(L, 1);
                // The same as the mTabMap setter, for Dictionary<int, UIPage>; the old map is
                // replaced.
                self.mPageMap = (Dictionary<int, UIPage>)translator.GetObject(L, 2, typeof(Dictionary<int, UIPage>));
            }
            catch (Exception e)
            {
                return LuaAPI.luaL_error(L, "c# exception:" + e);
            }
            // Setters push nothing, so they return 0.
            return 0;
        }
    }
}
