/*
 * Exposes Poco.UnityNode to Lua. __Register installs four instance methods, a static SetText
 * function, and static getter/setter pairs for TypeNames and DefaultTypeName, each bound to one of
 * the callbacks below. Every callback reads its arguments from the Lua stack by position, calls
 * the matching UnityNode member, pushes any result and returns how many values it pushed. Any C#
 * exception is caught and turned into a Lua error whose message is "c# exception:" followed by the
 * exception text, so the failure surfaces in the calling Lua code.
 */
namespace XLua.CSObjectWrap {
    using System;
    using XLua;
    using LuaAPI = XLua.LuaDLL.Lua;
    
    
    public class PocoUnityNodeWrap {
        
        public static void __Register(System.IntPtr L) {
            XLua.ObjectTranslator translator = XLua.ObjectTranslatorPool.Instance.Find(L);
            System.Type type = typeof(Poco.UnityNode);
            // The counts passed here line up with the registrations that follow: four method
            // entries and no instance getters or setters.
            Utils.BeginObjectRegister(type, L, translator, 0, 4, 0, 0, -1);
            Utils.RegisterFunc(L, Utils.METHOD_IDX, "getParent", _m_getParent);
            Utils.RegisterFunc(L, Utils.METHOD_IDX, "getChildren", _m_getChildren);
            Utils.RegisterFunc(L, Utils.METHOD_IDX, "getAttr", _m_getAttr);
            Utils.RegisterFunc(L, Utils.METHOD_IDX, "enumerateAttrs", _m_enumerateAttrs);
            Utils.EndObjectRegister(type, L, translator, null, null, null, null, null);
            // Getters and setters registered below share the names TypeNames and DefaultTypeName
            // and are told apart only by the CLS_GETTER_IDX or CLS_SETTER_IDX slot they go into.
            Utils.BeginClassRegister(type, L, __CreateInstance, 2, 2, 2);
            Utils.RegisterFunc(L, Utils.CLS_IDX, "SetText", _m_SetText_xlua_st_);
            Utils.RegisterFunc(L, Utils.CLS_GETTER_IDX, "TypeNames", _g_get_TypeNames);
            Utils.RegisterFunc(L, Utils.CLS_GETTER_IDX, "DefaultTypeName", _g_get_DefaultTypeName);
            Utils.RegisterFunc(L, Utils.CLS_SETTER_IDX, "TypeNames", _s_set_TypeNames);
            Utils.RegisterFunc(L, Utils.CLS_SETTER_IDX, "DefaultTypeName", _s_set_DefaultTypeName);
            Utils.EndClassRegister(type, L, translator);
        }
        
        [MonoPInvokeCallback(typeof(XLua.LuaDLL.lua_CSFunction))]
        private static int __CreateInstance(System.IntPtr L) {
            try {
                XLua.ObjectTranslator translator = ObjectTranslatorPool.Instance.Find(L);
                // When Lua calls the class, the called value takes stack slot 1, so a call with
                // one GameObject leaves a top of 2 with the object at slot 2. Any other count, or
                // a non-GameObject argument, falls through to the "invalid arguments" error below.
                if (LuaAPI.lua_gettop(L) == 2 && translator.Assignable<UnityEngine.GameObject>(L, 2)) {
                    Poco.UnityNode __cl_gen_ret = new Poco.UnityNode(((UnityEngine.GameObject)translator.GetObject(L, 2, typeof(UnityEngine.GameObject))));
                    translator.Push(L, __cl_gen_ret);
                    return 1;
                }
            }
            catch (System.Exception __gen_e) {
                return LuaAPI.luaL_error(L, ("c# exception:" + __gen_e));
            }
            return LuaAPI.luaL_error(L, "invalid arguments to Poco.UnityNode constructor!");
        }

        [MonoPInvokeCallback(typeof(XLua.LuaDLL.lua_CSFunction))]
        private static int _m_getParent(System.IntPtr L) {
            try {
		ObjectTranslator translator = ObjectTranslatorPool.Instance.Find(L);
			
                // Instance methods find their target at slot 1, the receiver of a colon call. If
                // that slot holds something other than a UnityNode the cast throws, and the catch
                // reports it as a Lua error.
                Poco.UnityNode __cl_gen_to_be_invoked = (Poco.UnityNode)translator.FastGetCSObj(L, 1);
                {
                    Poco.AbstractNode __cl_gen_ret = __cl_gen_to_be_invoked.getParent(  );
                    translator.Push(L, __cl_gen_ret);
                    return 1;
                }
                
            }
            catch (System.Exception __gen_e) {
                return LuaAPI.luaL_error(L, ("c# exception:" + __gen_e));
            }
            
        }
        
        [MonoPInvokeCallback(typeof(XLua.LuaDLL.lua_CSFunction))]
        private static int _m_getChildren(System.IntPtr L) {
            try {
		ObjectTranslator translator = ObjectTranslatorPool.Instance.Find(L);
			
                Poco.UnityNode __cl_gen_to_be_invoked = (Poco.UnityNode)translator.FastGetCSObj(L, 1);
                {
                    // The List<AbstractNode> from getChildren is pushed as a single value, and the
                    // translator decides its Lua-side form.
                    System.Collections.Generic.List<Poco.AbstractNode> __cl_gen_ret = __cl_gen_to_be_invoked.getChildren(  );
                    translator.Push(L, __cl_gen_ret);
                    return 1;
                }
                
            }
            catch (System.Exception __gen_e) {
                return LuaAPI.luaL_error(L, ("c# exception:" + __gen_e));
            }
            
        }
        
        [MonoPInvokeCallback(typeof(XLua.LuaDLL.lua_CSFunction))]
        private static int _m_getAttr(System.IntPtr L) {
            try {
		ObjectTranslator translator = ObjectTranslatorPool.Instance.Find(L);
			
                Poco.UnityNode __cl_gen_to_be_invoked = (Poco.UnityNode)translator.FastGetCSObj(L, 1);
            
			
                {
                    // lua_tostring turns a Lua number into its string form, so node:getAttr(5)
                    // passes "5" to getAttr.
                    string attrName = LuaAPI.lua_tostring(L, 2);
                    
                        object __cl_gen_ret = __cl_gen_to_be_invoked.getAttr( attrName );
                        // getAttr is typed as returning object, so PushAny chooses the Lua
                        // conversion from the value's runtime type.
                        translator.PushAny(L, __cl_gen_ret);
                    
                    
                    
                    return 1;
                }
                
            }
            catch (System.Exception __gen_e) {
                return LuaAPI.luaL_error(L, ("c# exception:" + __gen_e));
            }
            
        }
        
        [MonoPInvokeCallback(typeof(XLua.LuaDLL.lua_CSFunction))]
        private static int _m_enumerateAttrs(System.IntPtr L) {
            try {
		ObjectTranslator translator = ObjectTranslatorPool.Instance.Find(L);
			
                Poco.UnityNode __cl_gen_to_be_invoked = (Poco.UnityNode)translator.FastGetCSObj(L, 1);
                {
                    System.Collections.Generic.Dictionary<string, object> __cl_gen_ret = __cl_gen_to_be_invoked.enumerateAttrs(  );
                    translator.Push(L, __cl_gen_ret);
                    return 1;
                }
                
            }
            catch (System.Exception __gen_e) {
                return LuaAPI.luaL_error(L, ("c# exception:" + __gen_e));
            }
            
        }
        
        
        [MonoPInvokeCallback(typeof(XLua.LuaDLL.lua_CSFunction))]
        private static int _m_SetText_xlua_st_(System.IntPtr L) {
            try {
                ObjectTranslator translator = ObjectTranslatorPool.Instance.Find(L);
			
            
                {
                    // This is a static function with no receiver, so the GameObject is at slot 1
                    // and the text at slot 2.
                    UnityEngine.GameObject go = (UnityEngine.GameObject)translator.GetObject(L, 1, typeof(UnityEngine.GameObject));
                    string text = LuaAPI.lua_tostring(L, 2);
                    
                        bool __cl_gen_ret = Poco.UnityNode.SetText( go, text );
                        // The bool from UnityNode.SetText comes back to Lua as a plain boolean.
                        LuaAPI.lua_pushboolean(L, __cl_gen_ret);
                    
                    
                    
                    
                    return 1;
                }
                
            }
            catch (System.Exception __gen_e) {
                return LuaAPI.luaL_error(L, ("c# exception:" + __gen_e));
            }
            
        }
        [MonoPInvokeCallback(typeof(XLua.LuaDLL.lua_CSFunction))]
        private static int _g_get_TypeNames(System.IntPtr L) {
            try {
                ObjectTranslator translator = ObjectTranslatorPool.Instance.Find(L);
                // Static getters take no arguments and push the current TypeNames dictionary as
                // one value.
                translator.Push(L, Poco.UnityNode.TypeNames);
            } catch(System.Exception __gen_e) {
                return LuaAPI.luaL_error(L, ("c# exception:" + __gen_e));
            }
            return 1;
        }
        
        [MonoPInvokeCallback(typeof(XLua.LuaDLL.lua_CSFunction))]
        private static int _g_get_DefaultTypeName(System.IntPtr L) {
            try {
                // The string is pushed directly, so no translator lookup is needed.
                LuaAPI.lua_pushstring(L, Poco.UnityNode.DefaultTypeName);
            } catch(System.Exception __gen_e) {
                return LuaAPI.luaL_error(L, ("c# exception:" + __gen_e));
            }
            return 1;
        }
        
        [MonoPInvokeCallback(typeof(XLua.LuaDLL.lua_CSFunction))]
        private static int _s_set_TypeNames(System.IntPtr L) {
            try {
		ObjectTranslator translator = ObjectTranslatorPool.Instance.Find(L);
			
                // Static setters get the new value at slot 1 and push nothing, hence the return of
                // 0. If the converted value is not a Dictionary<string, string>, the cast throws
                // and the error path runs instead.
                Poco.UnityNode.TypeNames = (System.Collections.Generic.Dictionary<string, string>)translator.GetObject(L, 1, typeof(System.Collections.Generic.Dictionary<string, string>));
            } catch(System.Exception __gen_e) {
                return LuaAPI.luaL_error(L, ("c# exception:" + __gen_e));
            }
            return 0;
        }
        
        [MonoPInvokeCallback(typeof(XLua.LuaDLL.lua_CSFunction))]
        private static int _s_set_DefaultTypeName(System.IntPtr L) {
            try {
                // A Lua number assigned here is stored in its string form, for example 3 becomes
                // "3".
                Poco.UnityNode.DefaultTypeName = LuaAPI.lua_tostring(L, 1);
            } catch(System.Exception __gen_e) {
                return LuaAPI.luaL_error(L, ("c# exception:" + __gen_e));
            }
            return 0;
        }
        
    }
}
