/*
 * Exposes the TapTapSDK type to Lua scripts through xLua. __Register builds the instance metatable
 * with five methods and a User getter and setter, then the class table, whose constructor is
 * __CreateInstance and which holds an Instance field. Each callback finds the ObjectTranslator for
 * the Lua state, reads self from stack slot 1 and any arguments from the slots after it, calls the
 * C# member, pushes any result, and returns how many values it pushed. Exceptions are caught and
 * raised again as Lua errors through luaL_error, so a C# failure shows up in Lua as an error.
 */
using System;
using XLua;
using LuaAPI = XLua.LuaDLL.Lua;
using RealStatePtr = System.IntPtr;
using LuaCSFunction = XLua.LuaDLL.lua_CSFunction;

namespace XLua.CSObjectWrap
{
    public class TapTapSDKWrap
    {
        public static void __Register(RealStatePtr L)
        {
            ObjectTranslator translator = ObjectTranslatorPool.Instance.Find(L);
            Type type = typeof(TapTapSDK);
            // The counts 5, 1 and 1 size the method, getter and setter tables and match the
            // registrations below, so adding or removing a member needs these numbers changed too.
            Utils.BeginObjectRegister(type, L, translator, 0, 5, 1, 1, -1);

            Utils.RegisterFunc(L, Utils.METHOD_IDX, "Init", _m_Init);
            Utils.RegisterFunc(L, Utils.METHOD_IDX, "LoadCacheUserAsync", _m_LoadCacheUserAsync);
            Utils.RegisterFunc(L, Utils.METHOD_IDX, "LoginAsync", _m_LoginAsync);
            Utils.RegisterFunc(L, Utils.METHOD_IDX, "LogoutAsync", _m_LogoutAsync);
            Utils.RegisterFunc(L, Utils.METHOD_IDX, "GetUserData", _m_GetUserData);

            Utils.RegisterFunc(L, Utils.GETTER_IDX, "User", _g_get_User);

            Utils.RegisterFunc(L, Utils.SETTER_IDX, "User", _s_set_User);

            Utils.EndObjectRegister(type, L, translator, null, null, null, null, null);

            Utils.BeginClassRegister(type, L, __CreateInstance, 2, 0, 0);

            // TapTapSDK.Instance is read once, here, while registration runs, and the object it
            // holds at that moment is what Lua gets as the class field.
            Utils.RegisterObject(L, translator, Utils.CLS_IDX, "Instance", TapTapSDK.Instance);

            Utils.EndClassRegister(type, L, translator);
        }

        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        private static int __CreateInstance(RealStatePtr L)
        {
            try
            {
                ObjectTranslator translator = ObjectTranslatorPool.Instance.Find(L);
                // The only stack value expected is the class table that the Lua call passes in, so
                // calling the class with any argument falls through to the invalid-arguments error
                // below.
                if (LuaAPI.lua_gettop(L) == 1)
                {
                    TapTapSDK instance = new TapTapSDK();
                    translator.Push(L, instance);
                    return 1;
                }
            }
            catch (Exception e)
            {
                // The message carries e.ToString(), so the Lua error text includes the C#
                // exception type and stack trace.
                return LuaAPI.luaL_error(L, "c# exception:" + e);
            }
            return LuaAPI.luaL_error(L, "invalid arguments to TapTapSDK constructor!");
        }

        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        private static int _m_Init(RealStatePtr L)
        {
            try
            {
                ObjectTranslator translator = ObjectTranslatorPool.Instance.Find(L);
                // Slot 1 is self, so Lua must call with colon syntax; if slot 1 is not a
                // TapTapSDK, the cast or the call throws and the catch turns it into a Lua error.
                TapTapSDK self = (TapTapSDK)translator.FastGetCSObj(L, 1);
                self.Init();
                return 0;
            }
            catch (Exception e)
            {
                return LuaAPI.luaL_error(L, "c# exception:" + e);
            }
        }

        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        private static int _m_LoadCacheUserAsync(RealStatePtr L)
        {
            try
            {
                ObjectTranslator translator = ObjectTranslatorPool.Instance.Find(L);
                TapTapSDK self = (TapTapSDK)translator.FastGetCSObj(L, 1);
                // Slots 2 and 3 are converted to Action delegates, so Lua passes two functions for
                // success and failure.
                Action onSuccess = translator.GetDelegate<Action>(L, 2);
                Action onFail = translator.GetDelegate<Action>(L, 3);

                System.Threading.Tasks.Task result = self.LoadCacheUserAsync(onSuccess, onFail);
                // The Task goes back to Lua as an object, and the two callbacks report how the
                // operation ended.
                translator.Push(L, result);
                return 1;
            }
            catch (Exception e)
            {
                return LuaAPI.luaL_error(L, "c# exception:" + e);
            }
        }

        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        private static int _m_LoginAsync(RealStatePtr L)
        {
            try
            {
                ObjectTranslator translator = ObjectTranslatorPool.Instance.Find(L);
                TapTapSDK self = (TapTapSDK)translator.FastGetCSObj(L, 1);
                Action onSuccess = translator.GetDelegate<Action>(L, 2);
                Action onFail = translator.GetDelegate<Action>(L, 3);

                System.Threading.Tasks.Task result = self.LoginAsync(onSuccess, onFail);
                translator.Push(L, result);
                return 1;
            }
            catch (Exception e)
            {
                return LuaAPI.luaL_error(L, "c# exception:" + e);
            }
        }

        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        private static int _m_LogoutAsync(RealStatePtr L)
        {
            try
            {
                ObjectTranslator translator = ObjectTranslatorPool.Instance.Find(L);
                TapTapSDK self = (TapTapSDK)translator.FastGetCSObj(L, 1);
                Action onSuccess = translator.GetDelegate<Action>(L, 2);
                Action onFail = translator.GetDelegate<Action>(L, 3);

                System.Threading.Tasks.Task result = self.LogoutAsync(onSuccess, onFail);
                translator.Push(L, result);
                return 1;
            }
            catch (Exception e)
            {
                return LuaAPI.luaL_error(L, "c# exception:" + e);
            }
        }

        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        private static int _m_GetUserData(RealStatePtr L)
        {
            try
            {
                ObjectTranslator translator = ObjectTranslatorPool.Instance.Find(L);
                TapTapSDK self = (TapTapSDK)translator.FastGetCSObj(L, 1);
                // lua_tostring also accepts a Lua number and returns it as its string form, so
                // GetUserData(5) looks up the key "5".
                string key = LuaAPI.lua_tostring(L, 2);

                object result = self.GetUserData(key);
                // The result is declared as object, so PushAny picks the Lua form from the value's
                // runtime type, for example a Lua string for a C# string.
                translator.PushAny(L, result);
                return 1;
            }
            catch (Exception e)
            {
                return LuaAPI.luaL_error(L, "c# exception:" + e);
            }
        }

        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        private static int _g_get_User(RealStatePtr L)
        {
            try
            {
                ObjectTranslator translator = ObjectTranslatorPool.Instance.Find(L);
                TapTapSDK self = (TapTapSDK)translator.FastGetCSObj(L, 1);
                // The getter pushes one value and reports it by returning 1 after the try block.
                translator.Push(L, self.User);
            }
            catch (Exception e)
            {
                return LuaAPI.luaL_error(L, "c# exception:" + e);
            }
            return 1;
        }

        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        private static int _s_set_User(RealStatePtr L)
        {
            try
            {
                ObjectTranslator translator = ObjectTranslatorPool.Instance.Find(L);
                TapTapSDK self = (TapTapSDK)translator.FastGetCSObj(L, 1);
                // Slot 2 holds the new value, converted to TDSUser through the translator; the
                // setter pushes nothing and returns 0.
                self.User = (TapTap.Bootstrap.TDSUser)translator.GetObject(L, 2, typeof(TapTap.Bootstrap.TDSUser));
            }
            catch (Exception e)
            {
                return LuaAPI.luaL_error(L, "c# exception:" + e);
            }
            return 0;
        }
    }
}
