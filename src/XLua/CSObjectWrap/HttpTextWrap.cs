/*
 * Exposes HttpText's static Get and Post to Lua through xLua, so Lua callbacks receive the
 * response body as a string. __Register puts only Get, Post and a constructor stub that always
 * errors on the class table. Each function checks the exact argument count and the slot types
 * against fixed forms, longest first, converts the arguments through the ObjectTranslator, and
 * calls HttpText. It pushes the returned Coroutine as its single Lua result. Unmatched argument
 * lists and C# exceptions are both raised as Lua errors.
 */
using System;
using System.Collections.Generic;
using XLua;
using XLua.LuaDLL;

namespace XLua.CSObjectWrap
{
    public class HttpTextWrap
    {
        /// <summary>
        /// Builds the registration for this Lua state's translator: nothing on instances, and three
        /// entries on the class table, namely Get, Post and the constructor stub.
        /// </summary>
        public static void __Register(IntPtr L)
        {
            ObjectTranslator translator = ObjectTranslatorPool.Instance.Find(L);
            Type type = typeof(HttpText);

            // The zero counts reflect that no instance methods, getters or setters are registered
            // for HttpText.
            Utils.BeginObjectRegister(type, L, translator, 0, 0, 0, 0, -1);
            Utils.EndObjectRegister(type, L, translator, null, null, null, null, null);

            // Installs __CreateInstance as the class table's call handler, so calling HttpText()
            // from Lua fails with the message below.
            Utils.BeginClassRegister(type, L, __CreateInstance, 3, 0, 0);
            Utils.RegisterFunc(L, Utils.CLS_IDX, "Get", _m_Get_xlua_st_);
            Utils.RegisterFunc(L, Utils.CLS_IDX, "Post", _m_Post_xlua_st_);
            Utils.EndClassRegister(type, L, translator);
        }

        [MonoPInvokeCallback(typeof(lua_CSFunction))]
        private static int __CreateInstance(IntPtr L)
        {
            return Lua.luaL_error(L, "HttpText does not have a constructor!");
        }

        [MonoPInvokeCallback(typeof(lua_CSFunction))]
        private static int _m_Get_xlua_st_(IntPtr L)
        {
            try
            {
                ObjectTranslator translator = ObjectTranslatorPool.Instance.Find(L);
                int argCount = Lua.lua_gettop(L);
                // A nil first slot passes and becomes a null url; a Lua number does not pass,
                // because only the string type is tested.
                bool firstIsUrl = Lua.lua_isnil(L, 1) || Lua.lua_type(L, 1) == LuaTypes.LUA_TSTRING;

                // Slot 4 has to be a Lua boolean. A nil there leaves no matching form for four
                // arguments.
                if (argCount == 4 && firstIsUrl
                    && translator.Assignable<HttpText.SuccessCallback>(L, 2)
                    && translator.Assignable<HttpCommon.FailCallback>(L, 3)
                    && Lua.lua_type(L, 4) == LuaTypes.LUA_TBOOLEAN)
                {
                    string url = Lua.lua_tostring(L, 1);
                    // The Lua function is wrapped as an HttpText.SuccessCallback, so it receives
                    // the body decoded as UTF-8.
                    var onSuccess = translator.GetDelegate<HttpText.SuccessCallback>(L, 2);
                    var onFail = translator.GetDelegate<HttpCommon.FailCallback>(L, 3);
                    bool cache = Lua.lua_toboolean(L, 4);
                    translator.Push(L, HttpText.Get(url, onSuccess, onFail, cache));
                    return 1;
                }
                if (argCount == 3 && firstIsUrl
                    && translator.Assignable<HttpText.SuccessCallback>(L, 2)
                    && translator.Assignable<HttpCommon.FailCallback>(L, 3))
                {
                    string url = Lua.lua_tostring(L, 1);
                    var onSuccess = translator.GetDelegate<HttpText.SuccessCallback>(L, 2);
                    var onFail = translator.GetDelegate<HttpCommon.FailCallback>(L, 3);
                    // Without the flag, cache is false and the fixed-lifetime cache file is never
                    // served, though a success may rewrite it.
                    translator.Push(L, HttpText.Get(url, onSuccess, onFail));
                    return 1;
                }
                if (argCount == 2 && firstIsUrl
                    && translator.Assignable<HttpText.SuccessCallback>(L, 2))
                {
                    string url = Lua.lua_tostring(L, 1);
                    var onSuccess = translator.GetDelegate<HttpText.SuccessCallback>(L, 2);
                    // Fail callback null: HttpText.Get's ?. call drops errors.
                    translator.Push(L, HttpText.Get(url, onSuccess, null));
                    return 1;
                }
                if (argCount == 1 && firstIsUrl)
                {
                    // Sends the request with no callbacks; the body is fetched and possibly
                    // cached, but no Lua code sees it.
                    translator.Push(L, HttpText.Get(Lua.lua_tostring(L, 1), null, null));
                    return 1;
                }
            }
            catch (Exception e)
            {
                // The Lua error text is the exception's full ToString output.
                return Lua.luaL_error(L, "c# exception:" + e);
            }
            // Reached only when none of the four forms matched.
            return Lua.luaL_error(L, "invalid arguments to HttpText.Get!");
        }

        [MonoPInvokeCallback(typeof(lua_CSFunction))]
        private static int _m_Post_xlua_st_(IntPtr L)
        {
            try
            {
                ObjectTranslator translator = ObjectTranslatorPool.Instance.Find(L);
                int argCount = Lua.lua_gettop(L);
                bool firstIsUrl = Lua.lua_isnil(L, 1) || Lua.lua_type(L, 1) == LuaTypes.LUA_TSTRING;

                // Slot 5 must be a Lua boolean holding the cache flag.
                if (argCount == 5 && firstIsUrl
                    && translator.Assignable<Dictionary<string, string>>(L, 2)
                    && translator.Assignable<HttpText.SuccessCallback>(L, 3)
                    && translator.Assignable<HttpCommon.FailCallback>(L, 4)
                    && Lua.lua_type(L, 5) == LuaTypes.LUA_TBOOLEAN)
                {
                    string url = Lua.lua_tostring(L, 1);
                    // Fetched through the translator and cast; a null here makes HttpText.Post
                    // send an empty form.
                    var requestData = (Dictionary<string, string>)translator.GetObject(L, 2, typeof(Dictionary<string, string>));
                    var onSuccess = translator.GetDelegate<HttpText.SuccessCallback>(L, 3);
                    var onFail = translator.GetDelegate<HttpCommon.FailCallback>(L, 4);
                    bool cache = Lua.lua_toboolean(L, 5);
                    translator.Push(L, HttpText.Post(url, requestData, onSuccess, onFail, cache));
                    return 1;
                }
                if (argCount == 4 && firstIsUrl
                    && translator.Assignable<Dictionary<string, string>>(L, 2)
                    && translator.Assignable<HttpText.SuccessCallback>(L, 3)
                    && translator.Assignable<HttpCommon.FailCallback>(L, 4))
                {
                    string url = Lua.lua_tostring(L, 1);
                    var requestData = (Dictionary<string, string>)translator.GetObject(L, 2, typeof(Dictionary<string, string>));
                    var onSuccess = translator.GetDelegate<HttpText.SuccessCallback>(L, 3);
                    var onFail = translator.GetDelegate<HttpCommon.FailCallback>(L, 4);
                    // The cache flag takes the C# default false.
                    translator.Push(L, HttpText.Post(url, requestData, onSuccess, onFail));
                    return 1;
                }
                if (argCount == 3 && firstIsUrl
                    && translator.Assignable<Dictionary<string, string>>(L, 2)
                    && translator.Assignable<HttpText.SuccessCallback>(L, 3))
                {
                    string url = Lua.lua_tostring(L, 1);
                    var requestData = (Dictionary<string, string>)translator.GetObject(L, 2, typeof(Dictionary<string, string>));
                    var onSuccess = translator.GetDelegate<HttpText.SuccessCallback>(L, 3);
                    // No fail callback is passed, so failures reach no Lua code.
                    translator.Push(L, HttpText.Post(url, requestData, onSuccess, null));
                    return 1;
                }
                if (argCount == 2 && firstIsUrl
                    && translator.Assignable<Dictionary<string, string>>(L, 2))
                {
                    string url = Lua.lua_tostring(L, 1);
                    var requestData = (Dictionary<string, string>)translator.GetObject(L, 2, typeof(Dictionary<string, string>));
                    // Posts with no callbacks; only the request and a possible cache write remain.
                    translator.Push(L, HttpText.Post(url, requestData, null, null));
                    return 1;
                }
            }
            catch (Exception e)
            {
                // Covers failed conversions as well as exceptions thrown by HttpText.Post.
                return Lua.luaL_error(L, "c# exception:" + e);
            }
            // Reached when the argument count or types fit no form.
            return Lua.luaL_error(L, "invalid arguments to HttpText.Post!");
        }
    }
}
