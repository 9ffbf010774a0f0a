/*
 * Exposes HttpData's static Get and Post to Lua through xLua. __Register adds no instance members;
 * it installs the two functions on the class table along with a constructor stub that raises a Lua
 * error. Each function picks an overload by exact argument count and Lua types, trying the longest
 * form first. It converts the arguments with the ObjectTranslator, calls HttpData, and pushes the
 * returned Coroutine as its single result. A C# exception or an argument list that matches no form
 * becomes a Lua error.
 */
using System;
using System.Collections.Generic;
using XLua;
using XLua.LuaDLL;

namespace XLua.CSObjectWrap
{
    public class HttpDataWrap
    {
        /// <summary>
        /// Looks up the translator for this Lua state, then builds HttpData's entries: an empty
        /// instance side and a class table holding Get, Post and the constructor stub.
        /// </summary>
        public static void __Register(IntPtr L)
        {
            ObjectTranslator translator = ObjectTranslatorPool.Instance.Find(L);
            Type type = typeof(HttpData);

            // The counts of instance methods, getters and setters are all zero because none are
            // registered; ICurrencyBehaviorWrap passes 2 here for its two methods.
            Utils.BeginObjectRegister(type, L, translator, 0, 0, 0, 0, -1);
            Utils.EndObjectRegister(type, L, translator, null, null, null, null, null);

            // __CreateInstance becomes the class table's call handler, so calling HttpData() from
            // Lua reaches the error below.
            Utils.BeginClassRegister(type, L, __CreateInstance, 3, 0, 0);
            Utils.RegisterFunc(L, Utils.CLS_IDX, "Get", _m_Get_xlua_st_);
            Utils.RegisterFunc(L, Utils.CLS_IDX, "Post", _m_Post_xlua_st_);
            Utils.EndClassRegister(type, L, translator);
        }

        [MonoPInvokeCallback(typeof(lua_CSFunction))]
        private static int __CreateInstance(IntPtr L)
        {
            return Lua.luaL_error(L, "HttpData does not have a constructor!");
        }

        [MonoPInvokeCallback(typeof(lua_CSFunction))]
        private static int _m_Get_xlua_st_(IntPtr L)
        {
            try
            {
                ObjectTranslator translator = ObjectTranslatorPool.Instance.Find(L);
                int argCount = Lua.lua_gettop(L);
                // A nil first argument is accepted and reaches HttpData.Get as a null url. A Lua
                // number in this slot does not count as a url, even though lua_tostring could
                // convert it.
                bool firstIsUrl = Lua.lua_isnil(L, 1) || Lua.lua_type(L, 1) == LuaTypes.LUA_TSTRING;

                // The fourth slot must be a Lua boolean. A nil there fails this form, and no
                // shorter form accepts four arguments, so the call errors.
                if (argCount == 4 && firstIsUrl
                    && translator.Assignable<HttpData.SuccessCallback>(L, 2)
                    && translator.Assignable<HttpCommon.FailCallback>(L, 3)
                    && Lua.lua_type(L, 4) == LuaTypes.LUA_TBOOLEAN)
                {
                    string url = Lua.lua_tostring(L, 1);
                    var onSuccess = translator.GetDelegate<HttpData.SuccessCallback>(L, 2);
                    var onFail = translator.GetDelegate<HttpCommon.FailCallback>(L, 3);
                    bool cache = Lua.lua_toboolean(L, 4);
                    translator.Push(L, HttpData.Get(url, onSuccess, onFail, cache));
                    return 1;
                }
                if (argCount == 3 && firstIsUrl
                    && translator.Assignable<HttpData.SuccessCallback>(L, 2)
                    && translator.Assignable<HttpCommon.FailCallback>(L, 3))
                {
                    string url = Lua.lua_tostring(L, 1);
                    var onSuccess = translator.GetDelegate<HttpData.SuccessCallback>(L, 2);
                    var onFail = translator.GetDelegate<HttpCommon.FailCallback>(L, 3);
                    // Omitting cache uses the C# default false, so this form never reads from the
                    // cache, though a success may still rewrite it.
                    translator.Push(L, HttpData.Get(url, onSuccess, onFail));
                    return 1;
                }
                if (argCount == 2 && firstIsUrl
                    && translator.Assignable<HttpData.SuccessCallback>(L, 2))
                {
                    string url = Lua.lua_tostring(L, 1);
                    var onSuccess = translator.GetDelegate<HttpData.SuccessCallback>(L, 2);
                    // The missing fail callback is passed as null; HttpData.Get invokes it with
                    // ?., so errors from this form reach no one.
                    translator.Push(L, HttpData.Get(url, onSuccess, null));
                    return 1;
                }
                if (argCount == 1 && firstIsUrl)
                {
                    // With only a url, the request still runs and may refresh the cache file, but
                    // its result reaches no callback.
                    translator.Push(L, HttpData.Get(Lua.lua_tostring(L, 1), null, null));
                    return 1;
                }
            }
            catch (Exception e)
            {
                // The Lua error carries the exception's full ToString text, including the stack
                // trace.
                return Lua.luaL_error(L, "c# exception:" + e);
            }
            // Reached only when no form matched, since every matched form returns above.
            return Lua.luaL_error(L, "invalid arguments to HttpData.Get!");
        }

        [MonoPInvokeCallback(typeof(lua_CSFunction))]
        private static int _m_Post_xlua_st_(IntPtr L)
        {
            try
            {
                ObjectTranslator translator = ObjectTranslatorPool.Instance.Find(L);
                int argCount = Lua.lua_gettop(L);
                bool firstIsUrl = Lua.lua_isnil(L, 1) || Lua.lua_type(L, 1) == LuaTypes.LUA_TSTRING;

                // The cache flag in slot 5 must be a real Lua boolean, as in Get.
                if (argCount == 5 && firstIsUrl
                    && translator.Assignable<Dictionary<string, string>>(L, 2)
                    && translator.Assignable<HttpData.SuccessCallback>(L, 3)
                    && translator.Assignable<HttpCommon.FailCallback>(L, 4)
                    && Lua.lua_type(L, 5) == LuaTypes.LUA_TBOOLEAN)
                {
                    string url = Lua.lua_tostring(L, 1);
                    // The translator fetches the object and casts it to the dictionary type; if
                    // that yields null, HttpData.Post sends an empty form.
                    var requestData = (Dictionary<string, string>)translator.GetObject(L, 2, typeof(Dictionary<string, string>));
                    var onSuccess = translator.GetDelegate<HttpData.SuccessCallback>(L, 3);
                    var onFail = translator.GetDelegate<HttpCommon.FailCallback>(L, 4);
                    bool cache = Lua.lua_toboolean(L, 5);
                    translator.Push(L, HttpData.Post(url, requestData, onSuccess, onFail, cache));
                    return 1;
                }
                if (argCount == 4 && firstIsUrl
                    && translator.Assignable<Dictionary<string, string>>(L, 2)
                    && translator.Assignable<HttpData.SuccessCallback>(L, 3)
                    && translator.Assignable<HttpCommon.FailCallback>(L, 4))
                {
                    string url = Lua.lua_tostring(L, 1);
                    var requestData = (Dictionary<string, string>)translator.GetObject(L, 2, typeof(Dictionary<string, string>));
                    var onSuccess = translator.GetDelegate<HttpData.SuccessCallback>(L, 3);
                    var onFail = translator.GetDelegate<HttpCommon.FailCallback>(L, 4);
                    // Without the boolean, cache takes the C# default false.
                    translator.Push(L, HttpData.Post(url, requestData, onSuccess, onFail));
                    return 1;
                }
                if (argCount == 3 && firstIsUrl
                    && translator.Assignable<Dictionary<string, string>>(L, 2)
                    && translator.Assignable<HttpData.SuccessCallback>(L, 3))
                {
                    string url = Lua.lua_tostring(L, 1);
                    var requestData = (Dictionary<string, string>)translator.GetObject(L, 2, typeof(Dictionary<string, string>));
                    var onSuccess = translator.GetDelegate<HttpData.SuccessCallback>(L, 3);
                    // The missing fail callback is passed as null, so errors are dropped.
                    translator.Push(L, HttpData.Post(url, requestData, onSuccess, null));
                    return 1;
                }
                if (argCount == 2 && firstIsUrl
                    && translator.Assignable<Dictionary<string, string>>(L, 2))
                {
                    string url = Lua.lua_tostring(L, 1);
                    var requestData = (Dictionary<string, string>)translator.GetObject(L, 2, typeof(Dictionary<string, string>));
                    // Sends the form with no callbacks; the request still happens, and the cache
                    // file is refreshed when HttpCommon.Cache is on.
                    translator.Push(L, HttpData.Post(url, requestData, null, null));
                    return 1;
                }
            }
            catch (Exception e)
            {
                // Turns any C# exception, including a failed cast in GetObject, into a Lua error
                // with the full exception text.
                return Lua.luaL_error(L, "c# exception:" + e);
            }
            // Reached when argCount or a slot type matched none of the four forms.
            return Lua.luaL_error(L, "invalid arguments to HttpData.Post!");
        }
    }
}
