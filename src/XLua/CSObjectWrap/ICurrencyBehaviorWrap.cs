/*
 * Lets Lua call Pay and PayCheck on any C# object that xLua treats as an ICurrencyBehavior. Each
 * method reads the object from slot 1 and an integer from slot 2, calls the interface, and pushes
 * the bool result. The type has no constructor for Lua.
 */
using System;
using XLua;
using XLua.LuaDLL;

namespace XLua.CSObjectWrap
{
    public class ICurrencyBehaviorWrap
    {
        public static void __Register(IntPtr L)
        {
            ObjectTranslator translator = ObjectTranslatorPool.Instance.Find(L);
            Type type = typeof(ICurrencyBehavior);

            // The 2 here counts the two instance methods registered next.
            Utils.BeginObjectRegister(type, L, translator, 0, 2, 0, 0, -1);
            Utils.RegisterFunc(L, Utils.METHOD_IDX, "Pay", _m_Pay);
            Utils.RegisterFunc(L, Utils.METHOD_IDX, "PayCheck", _m_PayCheck);
            Utils.EndObjectRegister(type, L, translator, null, null, null, null, null);

            // Only the constructor stub sits on the class table.
            Utils.BeginClassRegister(type, L, __CreateInstance, 1, 0, 0);
            Utils.EndClassRegister(type, L, translator);
        }

        [MonoPInvokeCallback(typeof(lua_CSFunction))]
        private static int __CreateInstance(IntPtr L)
        {
            return Lua.luaL_error(L, "ICurrencyBehavior does not have a constructor!");
        }

        [MonoPInvokeCallback(typeof(lua_CSFunction))]
        private static int _m_Pay(IntPtr L)
        {
            try
            {
                // FastGetCSObj returns the object behind slot 1. A wrong type fails the cast, and
                // a null target fails on the call; both are turned into Lua errors by the catch.
                var self = (ICurrencyBehavior)ObjectTranslatorPool.Instance.Find(L).FastGetCSObj(L, 1);
                // Slot 2 is not type-checked here; Pay receives whatever xlua_tointeger returns.
                int cost = Lua.xlua_tointeger(L, 2);
                Lua.lua_pushboolean(L, self.Pay(cost));
                return 1;
            }
            catch (Exception e)
            {
                return Lua.luaL_error(L, "c# exception:" + e);
            }
        }

        [MonoPInvokeCallback(typeof(lua_CSFunction))]
        private static int _m_PayCheck(IntPtr L)
        {
            try
            {
                var self = (ICurrencyBehavior)ObjectTranslatorPool.Instance.Find(L).FastGetCSObj(L, 1);
                // As in Pay, the price is read without a type check.
                int price = Lua.xlua_tointeger(L, 2);
                Lua.lua_pushboolean(L, self.PayCheck(price));
                return 1;
            }
            catch (Exception e)
            {
                // Exceptions from PayCheck itself also become Lua errors.
                return Lua.luaL_error(L, "c# exception:" + e);
            }
        }
    }
}
