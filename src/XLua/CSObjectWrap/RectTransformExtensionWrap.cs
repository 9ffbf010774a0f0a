/*
 * Registers RectTransformExtension with no instance members and no added class members. The only
 * callback attached is a constructor that always raises a Lua error, so the type cannot be
 * instantiated from Lua.
 */
namespace XLua.CSObjectWrap {
    using System;
    using XLua;
    using LuaAPI = XLua.LuaDLL.Lua;
    
    
    public class RectTransformExtensionWrap {
        
        public static void __Register(System.IntPtr L) {
            XLua.ObjectTranslator translator = XLua.ObjectTranslatorPool.Instance.Find(L);
            System.Type type = typeof(RectTransformExtension);
            Utils.BeginObjectRegister(type, L, translator, 0, 0, 0, 0, -1);
            Utils.EndObjectRegister(type, L, translator, null, null, null, null, null);

            Utils.BeginClassRegister(type, L, __CreateInstance, 1, 0, 0);
            Utils.EndClassRegister(type, L, translator);
        }
        
        [MonoPInvokeCallback(typeof(XLua.LuaDLL.lua_CSFunction))]
        private static int __CreateInstance(System.IntPtr L) {
            // luaL_error raises the error at once, so no object is ever created or pushed.
            return LuaAPI.luaL_error(L, "RectTransformExtension does not have a constructor!");
        }
    }
}
