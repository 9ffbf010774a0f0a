/*
 * Exposes UIStateMachineCtrl to Lua through XLua: its OnStateEnter and OnStateExit methods and its
 * m_uiName string. Each callback takes the object from stack slot 1, reads any arguments from the
 * slots after it and returns the number of values it pushed. An exception becomes a Lua error
 * carrying its text, and __CreateInstance builds an instance only when the stack holds exactly one
 * value.
 */
using System;
using XLua;
using LuaAPI = XLua.LuaDLL.Lua;

namespace XLua.CSObjectWrap
{
    public class UIStateMachineCtrlWrap
    {
        public static void __Register(IntPtr L)
        {
            ObjectTranslator translator = ObjectTranslatorPool.Instance.Find(L);
            Type type = typeof(UIStateMachineCtrl);
            // The 2, 1 and 1 equal the two methods, one getter and one setter registered below.
            Utils.BeginObjectRegister(type, L, translator, 0, 2, 1, 1, -1);
            Utils.RegisterFunc(L, Utils.METHOD_IDX, "OnStateEnter", _m_OnStateEnter);
            Utils.RegisterFunc(L, Utils.METHOD_IDX, "OnStateExit", _m_OnStateExit);
            Utils.RegisterFunc(L, Utils.GETTER_IDX, "m_uiName", _g_get_m_uiName);
            Utils.RegisterFunc(L, Utils.SETTER_IDX, "m_uiName", _s_set_m_uiName);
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
                // Any other number of stack values falls through to the invalid-arguments error.
                if (LuaAPI.lua_gettop(L) == 1)
                {
                    UIStateMachineCtrl instance = new UIStateMachineCtrl();
                    translator.Push(L, instance);
                    return 1;
                }
            }
            catch (Exception e)
            {
                return LuaAPI.luaL_error(L, "c# exception:" + e);
            }
            return LuaAPI.luaL_error(L, "invalid arguments to UIStateMachineCtrl constructor!");
        }

        [MonoPInvokeCallback(typeof(XLua.LuaDLL.lua_CSFunction))]
        private static int _m_OnStateEnter(IntPtr L)
        {
            try
            {
                ObjectTranslator translator = ObjectTranslatorPool.Instance.Find(L);
                UIStateMachineCtrl self = (UIStateMachineCtrl)translator.FastGetCSObj(L, 1);
                // The arguments sit in slots 2 to 4 in the order of the C# parameters: animator,
                // state info, layer index.
                UnityEngine.Animator animator = (UnityEngine.Animator)translator.GetObject(L, 2, typeof(UnityEngine.Animator));
                UnityEngine.AnimatorStateInfo stateInfo;
                // AnimatorStateInfo is a struct, so it is read into a local through Get instead of
                // GetObject and a cast.
                translator.Get<UnityEngine.AnimatorStateInfo>(L, 3, out stateInfo);
                int layerIndex = LuaAPI.xlua_tointeger(L, 4);
                self.OnStateEnter(animator, stateInfo, layerIndex);
                return 0;
            }
            catch (Exception e)
            {
                return LuaAPI.luaL_error(L, "c# exception:" + e);
            }
        }

        [MonoPInvokeCallback(typeof(XLua.LuaDLL.lua_CSFunction))]
        private static int _m_OnStateExit(IntPtr L)
        {
            try
            {
                ObjectTranslator translator = ObjectTranslatorPool.Instance.Find(L);
                UIStateMachineCtrl self = (UIStateMachineCtrl)translator.FastGetCSObj(L, 1);
                UnityEngine.Animator animator = (UnityEngine.Animator)translator.GetObject(L, 2, typeof(UnityEngine.Animator));
                UnityEngine.AnimatorStateInfo stateInfo;
                translator.Get<UnityEngine.AnimatorStateInfo>(L, 3, out stateInfo);
                int layerIndex = LuaAPI.xlua_tointeger(L, 4);
                // OnStateExit reads its three arguments the same way that OnStateEnter does.
                self.OnStateExit(animator, stateInfo, layerIndex);
                return 0;
            }
            catch (Exception e)
            {
                return LuaAPI.luaL_error(L, "c# exception:" + e);
            }
        }

        [MonoPInvokeCallback(typeof(XLua.LuaDLL.lua_CSFunction))]
        private static int _g_get_m_uiName(IntPtr L)
        {
            try
            {
                UIStateMachineCtrl self = (UIStateMachineCtrl)ObjectTranslatorPool.Instance.Find(L).FastGetCSObj(L, 1);
                // The name is pushed as a Lua string, and 1 result is returned once the try block
                // succeeds.
                LuaAPI.lua_pushstring(L, self.m_uiName);
            }
            catch (Exception e)
            {
                return LuaAPI.luaL_error(L, "c# exception:" + e);
            }
            return 1;
        }

        [MonoPInvokeCallback(typeof(XLua.LuaDLL.lua_CSFunction))]
        private static int _s_set_m_uiName(IntPtr L)
        {
            try
            {
                UIStateMachineCtrl self = (UIStateMachineCtrl)ObjectTranslatorPool.Instance.Find(L).FastGetCSObj(L, 1);
                // lua_tostring reads slot 2 as a C# string, which is stored directly on the object
                // from slot 1.
                self.m_uiName = LuaAPI.lua_tostring(L, 2);
            }
            catch (Exception e)
            {
                return LuaAPI.luaL_error(L, "c# exception:" + e);
            }
            return 0;
        }
    }
}
