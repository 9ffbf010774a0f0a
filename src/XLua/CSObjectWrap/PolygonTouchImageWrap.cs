/*
 * Exposes PolygonTouchImage to Lua with a no-argument constructor and one read/write instance
 * property, image. The getter pushes the current UnityEngine.UI.Image, and the setter assigns the
 * converted value found at slot 2. Failures in either direction are raised as Lua errors prefixed
 * with "c# exception:".
 */
namespace XLua.CSObjectWrap {
    using System;
    using XLua;
    using LuaAPI = XLua.LuaDLL.Lua;
    
    
    public class PolygonTouchImageWrap {
        
        public static void __Register(System.IntPtr L) {
            XLua.ObjectTranslator translator = XLua.ObjectTranslatorPool.Instance.Find(L);
            System.Type type = typeof(PolygonTouchImage);
            // The 1, 1 counts match the single instance getter and setter registered next, and
            // there are no methods.
            Utils.BeginObjectRegister(type, L, translator, 0, 0, 1, 1, -1);
            Utils.RegisterFunc(L, Utils.GETTER_IDX, "image", _g_get_image);
            Utils.RegisterFunc(L, Utils.SETTER_IDX, "image", _s_set_image);
            Utils.EndObjectRegister(type, L, translator, null, null, null, null, null);
            Utils.BeginClassRegister(type, L, __CreateInstance, 1, 0, 0);
            Utils.EndClassRegister(type, L, translator);
        }
        
        [MonoPInvokeCallback(typeof(XLua.LuaDLL.lua_CSFunction))]
        private static int __CreateInstance(System.IntPtr L) {
            try {
                XLua.ObjectTranslator translator = ObjectTranslatorPool.Instance.Find(L);
                // A top of 1 means the only slot holds the called class itself, so Lua passed no
                // arguments. Anything more is rejected with the constructor error.
                if (LuaAPI.lua_gettop(L) == 1) {
                    PolygonTouchImage __cl_gen_ret = new PolygonTouchImage();
                    translator.Push(L, __cl_gen_ret);
                    return 1;
                }
            }
            catch (System.Exception __gen_e) {
                return LuaAPI.luaL_error(L, ("c# exception:" + __gen_e));
            }
            return LuaAPI.luaL_error(L, "invalid arguments to PolygonTouchImage constructor!");
        }
        
        [MonoPInvokeCallback(typeof(XLua.LuaDLL.lua_CSFunction))]
        private static int _g_get_image(System.IntPtr L) {
            try {
                ObjectTranslator translator = ObjectTranslatorPool.Instance.Find(L);
                PolygonTouchImage gen_to_be_invoked = (PolygonTouchImage)translator.FastGetCSObj(L, 1);
                translator.Push(L, gen_to_be_invoked.image);
            } catch(System.Exception gen_e) {
                return LuaAPI.luaL_error(L, "c# exception:" + gen_e);
            }
            // Exactly one value, the image field, was pushed.
            return 1;
        }
        
        [MonoPInvokeCallback(typeof(XLua.LuaDLL.lua_CSFunction))]
        private static int _s_set_image(System.IntPtr L) {
            try {
                ObjectTranslator translator = ObjectTranslatorPool.Instance.Find(L);
			
                PolygonTouchImage gen_to_be_invoked = (PolygonTouchImage)translator.FastGetCSObj(L, 1);
                // The value at slot 2 is converted to UnityEngine.UI.Image. If the result is
                // another type the cast throws and the field is left unchanged.
                gen_to_be_invoked.image = (UnityEngine.UI.Image)translator.GetObject(L, 2, typeof(UnityEngine.UI.Image));
            } catch(System.Exception gen_e) {
                return LuaAPI.luaL_error(L, "c# exception:" + gen_e);
            }
            return 0;
        }
        
    }
}
