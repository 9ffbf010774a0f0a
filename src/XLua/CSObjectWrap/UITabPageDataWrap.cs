/*
 * Exposes the UITabPageData struct to Lua through XLua as three fields, tabPrefab, tabScript and
 * list, with no methods. The struct is a value type, so each callback copies it out of stack slot
 * 1 with Get. Getters read one field from that copy and push it. Setters change the copy and write
 * it back to the slot with Update.
 */
using System;
using XLua;
using LuaAPI = XLua.LuaDLL.Lua;

namespace XLua.CSObjectWrap
{
    public class UITabPageDataWrap
    {
        public static void __Register(IntPtr L)
        {
            ObjectTranslator translator = ObjectTranslatorPool.Instance.Find(L);
            Type type = typeof(UITabPageData);
            // The 0 methods, 3 getters and 3 setters here equal the RegisterFunc calls that
            // follow.
            Utils.BeginObjectRegister(type, L, translator, 0, 0, 3, 3, -1);
            Utils.RegisterFunc(L, Utils.GETTER_IDX, "tabPrefab", _g_get_tabPrefab);
            Utils.RegisterFunc(L, Utils.GETTER_IDX, "tabScript", _g_get_tabScript);
            Utils.RegisterFunc(L, Utils.GETTER_IDX, "list", _g_get_list);
            Utils.RegisterFunc(L, Utils.SETTER_IDX, "tabPrefab", _s_set_tabPrefab);
            Utils.RegisterFunc(L, Utils.SETTER_IDX, "tabScript", _s_set_tabScript);
            Utils.RegisterFunc(L, Utils.SETTER_IDX, "list", _s_set_list);
            Utils.EndObjectRegister(type, L, translator, null, null, null, null, null);
            Utils.BeginClassRegister(type, L, __CreateInstance, 1, 0, 0);
            Utils.EndClassRegister(type, L, translator);
        }

        [MonoPInvokeCallback(typeof(XLua.LuaDLL.lua_CSFunction))]
        private static int __CreateInstance(IntPtr L)
        {
            try
            {
                ObjectTranslator translator = ObjectTranslatorPool.Instance.Find(L);
                if (LuaAPI.lua_gettop(L) == 1)
                {
                    // default leaves both strings and list null until Lua sets them through the
                    // setters.
                    translator.Push(L, default(UITabPageData));
                    return 1;
                }
            }
            catch (Exception e)
            {
                return LuaAPI.luaL_error(L, "c# exception:" + e);
            }
            // Reached when the stack holds other than exactly one value.
            return LuaAPI.luaL_error(L, "invalid arguments to UITabPageData constructor!");
        }

        [MonoPInvokeCallback(typeof(XLua.LuaDLL.lua_CSFunction))]
        private static int _g_get_tabPrefab(IntPtr L)
        {
            try
            {
                UITabPageData self;
                ObjectTranslatorPool.Instance.Find(L).Get<UITabPageData>(L, 1, out self);
                // Reading from a copy is enough for a getter, because nothing is changed.
                LuaAPI.lua_pushstring(L, self.tabPrefab);
            }
            catch (Exception e)
            {
                return LuaAPI.luaL_error(L, "c# exception:" + e);
            }
            return 1;
        }

        [MonoPInvokeCallback(typeof(XLua.LuaDLL.lua_CSFunction))]
        private static int _g_get_tabScript(IntPtr L)
        {
            try
            {
                UITabPageData self;
                ObjectTranslatorPool.Instance.Find(L).Get<UITabPageData>(L, 1, out self);
                LuaAPI.lua_pushstring(L, self.tabScript);
            }
            catch (Exception e)
            {
                return LuaAPI.luaL_error(L, "c# exception:" + e);
            }
            return 1;
        }

        [MonoPInvokeCallback(typeof(XLua.LuaDLL.lua_CSFunction))]
        private static int _g_get_list(IntPtr L)
        {
            try
            {
                ObjectTranslator translator = ObjectTranslatorPool.Instance.Find(L);
                UITabPageData self;
                translator.Get<UITabPageData>(L, 1, out self);
                // list is pushed through the translator as an object, not as a string like the
                // other two fields.
                translator.Push(L, self.list);
            }
            catch (Exception e)
            {
                return LuaAPI.luaL_error(L, "c# exception:" + e);
            }
            return 1;
        }

        [MonoPInvokeCallback(typeof(XLua.LuaDLL.lua_CSFunction))]
        private static int _s_set_tabPrefab(IntPtr L)
        {
            try
            {
                ObjectTranslator translator = ObjectTranslatorPool.Instance.Find(L);
                UITabPageData self;
                translator.Get<UITabPageData>(L, 1, out self);
                // Changing self alone would change only the local copy; Update writes it back into
                // slot 1 so the Lua-held value has the new tabPrefab.
                self.tabPrefab = LuaAPI.lua_tostring(L, 2);
                translator.Update(L, 1, self);
            }
            catch (Exception e)
            {
                return LuaAPI.luaL_error(L, "c# exception:" + e);
            }
            return 0;
        }

        [MonoPInvokeCallback(typeof(XLua.LuaDLL.lua_CSFunction))]
        private static int _s_set_tabScript(IntPtr L)
        {
            try
            {
                ObjectTranslator translator = ObjectTranslatorPool.Instance.Find(L);
                UITabPageData self;
                translator.Get<UITabPageData>(L, 1, out self);
                self.tabScript = LuaAPI.lua_tostring(L, 2);
                // Without this write-back the new tabScript would be lost along with the local
                // copy.
                translator.Update(L, 1, self);
            }
            catch (Exception e)
            {
                return LuaAPI.luaL_error(L, "c# exception:" + e);
            }
            return 0;
        }

        [MonoPInvokeCallback(typeof(XLua.LuaDLL.lua_CSFunction))]
        private static int _s_set_list(IntPtr L)
        {
            try
            {
                ObjectTranslator translator = ObjectTranslatorPool.Instance.Find(L);
                UITabPageData self;
                translator.Get<UITabPageData>(L, 1, out self);
                // The array in slot 2 is converted by the translator and replaces list as a whole;
                // no elements are merged.
                self.list = (UITabPagePageData[])translator.GetObject(L, 2, typeof(UITabPagePageData[]));
                translator.Update(L, 1, self);
            }
            catch (Exception e)
            {
                return LuaAPI.luaL_error(L, "c# exception:" + e);
            }
            return 0;
        }
    }
}
