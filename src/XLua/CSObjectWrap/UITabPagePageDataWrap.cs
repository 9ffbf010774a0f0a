/*
 * Exposes the UITabPagePageData struct to Lua through XLua as its text, prefab and script fields,
 * with no methods. Each callback copies the struct out of stack slot 1 with Get. Getters push one
 * field as a Lua string. Setters change the copy and then store it back in the slot with Update,
 * since a struct copy does not share changes. The constructor pushes default(UITabPagePageData).
 */
using System;
using XLua;
using LuaAPI = XLua.LuaDLL.Lua;

namespace XLua.CSObjectWrap
{
    public class UITabPagePageDataWrap
    {
        public static void __Register(IntPtr L)
        {
            ObjectTranslator translator = ObjectTranslatorPool.Instance.Find(L);
            Type type = typeof(UITabPagePageData);
            // The 3 getters and 3 setters passed here equal the registrations that follow, and
            // there are no methods.
            Utils.BeginObjectRegister(type, L, translator, 0, 0, 3, 3, -1);
            Utils.RegisterFunc(L, Utils.GETTER_IDX, "text", _g_get_text);
            Utils.RegisterFunc(L, Utils.GETTER_IDX, "prefab", _g_get_prefab);
            Utils.RegisterFunc(L, Utils.GETTER_IDX, "script", _g_get_script);
            Utils.RegisterFunc(L, Utils.SETTER_IDX, "text", _s_set_text);
            Utils.RegisterFunc(L, Utils.SETTER_IDX, "prefab", _s_set_prefab);
            Utils.RegisterFunc(L, Utils.SETTER_IDX, "script", _s_set_script);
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
                // Any other count of stack values falls through to the invalid-arguments error.
                if (LuaAPI.lua_gettop(L) == 1)
                {
                    // default gives null for text, prefab and script until the setters assign
                    // them.
                    translator.Push(L, default(UITabPagePageData));
                    return 1;
                }
            }
            catch (Exception e)
            {
                return LuaAPI.luaL_error(L, "c# exception:" + e);
            }
            return LuaAPI.luaL_error(L, "invalid arguments to UITabPagePageData constructor!");
        }

        [MonoPInvokeCallback(typeof(XLua.LuaDLL.lua_CSFunction))]
        private static int _g_get_text(IntPtr L)
        {
            try
            {
                UITabPagePageData self;
                ObjectTranslatorPool.Instance.Find(L).Get<UITabPagePageData>(L, 1, out self);
                // Only the copy's text is read, so no write-back is needed here.
                LuaAPI.lua_pushstring(L, self.text);
            }
            catch (Exception e)
            {
                return LuaAPI.luaL_error(L, "c# exception:" + e);
            }
            return 1;
        }

        [MonoPInvokeCallback(typeof(XLua.LuaDLL.lua_CSFunction))]
        private static int _g_get_prefab(IntPtr L)
        {
            try
            {
                UITabPagePageData self;
                ObjectTranslatorPool.Instance.Find(L).Get<UITabPagePageData>(L, 1, out self);
                LuaAPI.lua_pushstring(L, self.prefab);
            }
            catch (Exception e)
            {
                return LuaAPI.luaL_error(L, "c# exception:" + e);
            }
            return 1;
        }

        [MonoPInvokeCallback(typeof(XLua.LuaDLL.lua_CSFunction))]
        private static int _g_get_script(IntPtr L)
        {
            try
            {
                UITabPagePageData self;
                ObjectTranslatorPool.Instance.Find(L).Get<UITabPagePageData>(L, 1, out self);
                LuaAPI.lua_pushstring(L, self.script);
            }
            catch (Exception e)
            {
                return LuaAPI.luaL_error(L, "c# exception:" + e);
            }
            return 1;
        }

        [MonoPInvokeCallback(typeof(XLua.LuaDLL.lua_CSFunction))]
        private static int _s_set_text(IntPtr L)
        {
            try
            {
                ObjectTranslator translator = ObjectTranslatorPool.Instance.Find(L);
                UITabPagePageData self;
                translator.Get<UITabPagePageData>(L, 1, out self);
                // lua_tostring converts slot 2 to a C# string before it is stored in the copy.
                self.text = LuaAPI.lua_tostring(L, 2);
                // Update writes the changed copy back into slot 1; without it the Lua-held struct
                // would keep its old text.
                translator.Update(L, 1, self);
            }
            catch (Exception e)
            {
                return LuaAPI.luaL_error(L, "c# exception:" + e);
            }
            return 0;
        }

        [MonoPInvokeCallback(typeof(XLua.LuaDLL.lua_CSFunction))]
        private static int _s_set_prefab(IntPtr L)
        {
            try
            {
                ObjectTranslator translator = ObjectTranslatorPool.Instance.Find(L);
                UITabPagePageData self;
                translator.Get<UITabPagePageData>(L, 1, out self);
                self.prefab = LuaAPI.lua_tostring(L, 2);
                // The same write-back as the text setter, now for prefab.
                translator.Update(L, 1, self);
            }
            catch (Exception e)
            {
                return LuaAPI.luaL_error(L, "c# exception:" + e);
            }
            return 0;
        }

        [MonoPInvokeCallback(typeof(XLua.LuaDLL.lua_CSFunction))]
        private static int _s_set_script(IntPtr L)
        {
            try
            {
                ObjectTranslator translator = ObjectTranslatorPool.Instance.Find(L);
                UITabPagePageData self;
                translator.Get<UITabPagePageData>(L, 1, out self);
                self.script = LuaAPI.lua_tostring(L, 2);
                // The same write-back again, for script.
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
