/*
 * Exposes HttpJson's static Get and Post to Lua through xLua, so Lua callbacks receive the raw
 * UnityWebRequest. __Register installs only class-level functions plus a constructor stub that
 * always raises a Lua error. Each function matches the Lua arguments against fixed forms by exact
 * count and type, longest first, and converts them through the ObjectTranslator. It then calls
 * HttpJson and pushes the returned Coroutine as one result. An unmatched call or a C# exception
 * ends in a Lua error.
 */
using System;
using System.Collections.Generic;
using XLua;
using XLua.LuaDLL;

namespace XLua.CSObjectWrap
{
    public class HttpJsonWrap
    {
        /// <summary>
        /// Registers against the translator found for this Lua state: no instance members, and Get,
        /// Post and the constructor stub on the class table.
        /// </summary>
        public static void __Register(IntPtr L)
        {
            ObjectTranslator translator = ObjectTranslatorPool.Instance.Find(L);
            Type type = typeof(HttpJson);

            // All zero counts, because HttpJson has nothing registered on instances.
            Utils.BeginObjectRegister(type, L, translator, 0, 0, 0, 0, -1);
            Utils.EndObjectRegister(type, L, translator, null, null, null, null, null);

            // __CreateInstance is the class table's call handler, so calling HttpJson() from Lua
            // raises the error below.
            Utils.BeginClassRegister(type, L, __CreateInstance, 3, 0, 0);
            Utils.RegisterFunc(L, Utils.CLS_IDX, "Get", _m_Get_xlua_st_);
            Utils.RegisterFunc(L, Utils.CLS_IDX, "Post", _m_Post_xlua_st_);
            Utils.EndClassRegister(type, L, translator);
        }

        [MonoPInvokeCallback(typeof(lua_CSFunction))]
        private static int __CreateInstance(IntPtr L)
        {
            return Lua.luaL_error(L, "HttpJson does not have a constructor!");
        }

        [MonoPInvokeCallback(typeof(lua_CSFunction))]
        private static int _m_Get_xlua_st_(IntPtr L)
        {
            try
            {
                ObjectTranslator translator = ObjectTranslatorPool.Instance.Find(L);
                int argCount = Lua.lua_gettop(L);
                // Nil counts as a url and becomes null; a Lua number here fails every form,
                // because only the string type is accepted.
                bool firstIsUrl = Lua.lua_isnil(L, 1) || Lua.lua_type(L, 1) == LuaTypes.LUA_TSTRING;

                // The cache argument must be a Lua boolean. With four arguments and a nil in slot
                // 4, no form matches and the call errors.
                if (argCount == 4 && firstIsUrl
                    && translator.Assignable<HttpJson.SuccessCallback>(L, 2)
                    && translator.Assignable<HttpCommon.FailCallback>(L, 3)
                    && Lua.lua_type(L, 4) == LuaTypes.LUA_TBOOLEAN)
                {
                    string url = Lua.lua_tostring(L, 1);
                    // The Lua function is wrapped as an HttpJson.SuccessCallback, which will
                    // receive the UnityWebRequest object.
                    var onSuccess = translator.GetDelegate<HttpJson.SuccessCallback>(L, 2);
                    var onFail = translator.GetDelegate<HttpCommon.FailCallback>(L, 3);
                    bool cache = Lua.lua_toboolean(L, 4);
                    translator.Push(L, HttpJson.Get(url, onSuccess, onFail, cache));
                    return 1;
                }
                if (argCount == 3 && firstIsUrl
                    && translator.Assignable<HttpJson.SuccessCallback>(L, 2)
                    && translator.Assignable<HttpCommon.FailCallback>(L, 3))
                {
                    string url = Lua.lua_tostring(L, 1);
                    var onSuccess = translator.GetDelegate<HttpJson.SuccessCallback>(L, 2);
                    var onFail = translator.GetDelegate<HttpCommon.FailCallback>(L, 3);
                    // Omitting cache means false, so a stored response is never served, though a
                    // success may still rewrite it.
                    translator.Push(L, HttpJson.Get(url, onSuccess, onFail));
                    return 1;
                }
                if (argCount == 2 && firstIsUrl
                    && translator.Assignable<HttpJson.SuccessCallback>(L, 2))
                {
                    string url = Lua.lua_tostring(L, 1);
                    var onSuccess = translator.GetDelegate<HttpJson.SuccessCallback>(L, 2);
                    // Passes null for failure, so HttpJson.Get's ?. call drops any error.
                    translator.Push(L, HttpJson.Get(url, onSuccess, null));
                    return 1;
                }
                if (argCount == 1 && firstIsUrl)
                {
                    // The request runs with no callbacks; only its cache side effect remains when
                    // HttpCommon.Cache is on.
                    translator.Push(L, HttpJson.Get(Lua.lua_tostring(L, 1), null, null));
                    return 1;
                }
            }
            catch (Exception e)
            {
                // Includes the whole exception text, stack trace and all, in the Lua error.
                return Lua.luaL_error(L, "c# exception:" + e);
            }
            // Reached only when no argument form matched.
            return Lua.luaL_error(L, "invalid arguments to HttpJson.Get!");
        }

        [MonoPInvokeCallback(typeof(lua_CSFunction))]
        private static int _m_Post_xlua_st_(IntPtr L)
        {
            try
            {
                ObjectTranslator translator = ObjectTranslatorPool.Instance.Find(L);
                int argCount = Lua.lua_gettop(L);
                bool firstIsUrl = Lua.lua_isnil(L, 1) || Lua.lua_type(L, 1) == LuaTypes.LUA_TSTRING;

                // Slot 5 must be a Lua boolean for the cache flag.
                if (argCount == 5 && firstIsUrl
                    && translator.Assignable<Dictionary<string, string>>(L, 2)
                    && translator.Assignable<HttpJson.SuccessCallback>(L, 3)
                    && translator.Assignable<HttpCommon.FailCallback>(L, 4)
                    && Lua.lua_type(L, 5) == LuaTypes.LUA_TBOOLEAN)
                {
                    string url = Lua.lua_tostring(L, 1);
                    // The translator fetches the object and casts it; a null result makes
                    // HttpJson.Post send an empty form.
                    var requestData = (Dictionary<string, string>)translator.GetObject(L, 2, typeof(Dictionary<string, string>));
                    var onSuccess = translator.GetDelegate<HttpJson.SuccessCallback>(L, 3);
                    var onFail = translator.GetDelegate<HttpCommon.FailCallback>(L, 4);
                    bool cache = Lua.lua_toboolean(L, 5);
                    translator.Push(L, HttpJson.Post(url, requestData, onSuccess, onFail, cache));
                    return 1;
                }
                if (argCount == 4 && firstIsUrl
                    && translator.Assignable<Dictionary<string, string>>(L, 2)
                    && translator.Assignable<HttpJson.SuccessCallback>(L, 3)
                    && translator.Assignable<HttpCommon.FailCallback>(L, 4))
                {
                    string url = Lua.lua_tostring(L, 1);
                    var requestData = (Dictionary<string, string>)translator.GetObject(L, 2, typeof(Dictionary<string, string>));
                    var onSuccess = translator.GetDelegate<HttpJson.SuccessCallback>(L, 3);
                    var onFail = translator.GetDelegate<HttpCommon.FailCallback>(L, 4);
                    // The cache flag falls back to the C# default false.
                    translator.Push(L, HttpJson.Post(url, requestData, onSuccess, onFail));
                    return 1;
                }
                if (argCount == 3 && firstIsUrl
                    && translator.Assignable<Dictionary<string, string>>(L, 2)
                    && translator.Assignable<HttpJson.SuccessCallback>(L, 3))
                {
                    string url = Lua.lua_tostring(L, 1);
                    var requestData = (Dictionary<string, string>)translator.GetObject(L, 2, typeof(Dictionary<string, string>));
                    var onSuccess = translator.GetDelegate<HttpJson.SuccessCallback>(L, 3);
                    // The fail callback is null, so errors reach no Lua code.
                    translator.Push(L, HttpJson.Post(url, requestData, onSuccess, null));
                    return 1;
                }
                if (argCount == 2 && firstIsUrl
                    && translator.Assignable<Dictionary<string, string>>(L, 2))
                {
                    string url = Lua.lua_tostring(L, 1);
                    var requestData = (Dictionary<string, string>)translator.GetObject(L, 2, typeof(Dictionary<string, string>));
                    // Posts with no callbacks; only the request and any cache write take effect.
                    translator.Push(L, HttpJson.Post(url, requestData, null, null));
                    return 1;
                }
            }
            catch (Exception e)
            {
                // Covers conversion errors such as a failed dictionary cast, as well as exceptions
                // from HttpJson.Post.
                return Lua.luaL_error(L, "c# exception:" + e);
            }
            // Reached when the count or slot types fit none of the forms.
            return Lua.luaL_error(L, "invalid arguments to HttpJson.Post!");
        }
    }
}
