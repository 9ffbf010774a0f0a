/*
 * Exposes RPCParser to Lua with a no-argument constructor and five instance methods. These handle
 * an incoming message string, format requests, responses and error responses as strings, and
 * register named handlers. Arguments are read by position after the receiver at slot 1 and
 * converted to the C# parameter types. Each string result is pushed back as one Lua string.
 * addRpcMethod accepts a Lua value converted to an RPCParser.RpcMethod delegate. Exceptions become
 * Lua errors prefixed with "c# exception:".
 */
namespace XLua.CSObjectWrap {
    using System;
    using XLua;
    using LuaAPI = XLua.LuaDLL.Lua;
    
    
    public class RPCParserWrap {
        
        public static void __Register(System.IntPtr L) {
            XLua.ObjectTranslator translator = XLua.ObjectTranslatorPool.Instance.Find(L);
            System.Type type = typeof(RPCParser);
            Utils.BeginObjectRegister(type, L, translator, 0, 5, 0, 0, -1);
            Utils.RegisterFunc(L, Utils.METHOD_IDX, "HandleMessage", _m_HandleMessage);
            Utils.RegisterFunc(L, Utils.METHOD_IDX, "formatRequest", _m_formatRequest);
            Utils.RegisterFunc(L, Utils.METHOD_IDX, "formatResponse", _m_formatResponse);
            Utils.RegisterFunc(L, Utils.METHOD_IDX, "formatResponseError", _m_formatResponseError);
            Utils.RegisterFunc(L, Utils.METHOD_IDX, "addRpcMethod", _m_addRpcMethod);
            Utils.EndObjectRegister(type, L, translator, null, null, null, null, null);

            Utils.BeginClassRegister(type, L, __CreateInstance, 1, 0, 0);
            Utils.EndClassRegister(type, L, translator);
        }
        
        [MonoPInvokeCallback(typeof(XLua.LuaDLL.lua_CSFunction))]
        private static int __CreateInstance(System.IntPtr L) {
            try {
                XLua.ObjectTranslator translator = ObjectTranslatorPool.Instance.Find(L);
                // A top of 1 means no arguments beyond the called class. Any other count reaches
                // the constructor error below.
                if(LuaAPI.lua_gettop(L) == 1)
                {
                    RPCParser __cl_gen_ret = new RPCParser();
                    translator.Push(L, __cl_gen_ret);
                    return 1;
                }
                
            }
            catch (System.Exception __gen_e) {
                return LuaAPI.luaL_error(L, "c# exception:" + __gen_e);
            }
            return LuaAPI.luaL_error(L, "invalid arguments to RPCParser constructor!");
        }
        
        
        [MonoPInvokeCallback(typeof(XLua.LuaDLL.lua_CSFunction))]
        private static int _m_HandleMessage(System.IntPtr L) {
            try {
                ObjectTranslator translator = ObjectTranslatorPool.Instance.Find(L);
                RPCParser __cl_gen_to_be_invoked = (RPCParser)translator.FastGetCSObj(L, 1);
                {
                    // strMessage is read with lua_tostring, so a Lua number arrives as its string
                    // form. The reply from HandleMessage is returned as one Lua string.
                    string strMessage = LuaAPI.lua_tostring(L, 2);
                    
                        string __cl_gen_ret = __cl_gen_to_be_invoked.HandleMessage( strMessage );
                        LuaAPI.lua_pushstring(L, __cl_gen_ret);
                    
                    
                    
                    
                    return 1;
                }
                
            }
            catch (System.Exception __gen_e) {
                return LuaAPI.luaL_error(L, "c# exception:" + __gen_e);
            }
            
        }
        
        [MonoPInvokeCallback(typeof(XLua.LuaDLL.lua_CSFunction))]
        private static int _m_formatRequest(System.IntPtr L) {
            try {
                ObjectTranslator translator = ObjectTranslatorPool.Instance.Find(L);
                
                
                RPCParser __cl_gen_to_be_invoked = (RPCParser)translator.FastGetCSObj(L, 1);
                // The count includes the receiver, so rpc:formatRequest("m", p) gives 3 and
                // rpc:formatRequest("m", p, fmt) gives 4.
                int __gen_param_count = LuaAPI.lua_gettop(L);
            
                // The four-value overload is tried first. Slot 2 must be nil or an actual string;
                // a Lua number fails the LUA_TSTRING test even though lua_tostring could convert
                // it. Any value passes the object check at slot 3, and slot 4 must be assignable
                // to List<object>.
                if(__gen_param_count == 4&& (LuaAPI.lua_isnil(L, 2) || LuaTypes.LUA_TSTRING == LuaAPI.lua_type(L, 2))&& translator.Assignable<object>(L, 3)&&translator.Assignable<System.Collections.Generic.List<object>>(L, 4)) 
                {
                    string method = LuaAPI.lua_tostring(L, 2);
                    object parameters = translator.GetObject(L, 3, typeof(object));
                    System.Collections.Generic.List<object> parametersFormat = (System.Collections.Generic.List<object>)translator.GetObject(L, 4, typeof(System.Collections.Generic.List<object>));
                    
                        string __cl_gen_ret = __cl_gen_to_be_invoked.formatRequest( method, parameters, parametersFormat );
                        LuaAPI.lua_pushstring(L, __cl_gen_ret);
                    
                    
                    
                    
                    return 1;
                }
                // This branch repeats the checks without the format list. A call matching neither
                // shape, for example with 2 or 5 values, leaves the try block and ends in the
                // "invalid arguments" error.
                if(__gen_param_count == 3&& (LuaAPI.lua_isnil(L, 2) || LuaTypes.LUA_TSTRING == LuaAPI.lua_type(L, 2))&& translator.Assignable<object>(L, 3)) 
                {
                    string method = LuaAPI.lua_tostring(L, 2);
                    object parameters = translator.GetObject(L, 3, typeof(object));
                    
                        string __cl_gen_ret = __cl_gen_to_be_invoked.formatRequest( method, parameters );
                        LuaAPI.lua_pushstring(L, __cl_gen_ret);
                    
                    
                    
                    
                    return 1;
                }
                
            }
            catch (System.Exception __gen_e) {
                return LuaAPI.luaL_error(L, "c# exception:" + __gen_e);
            }
            return LuaAPI.luaL_error(L, "invalid arguments to RPCParser.formatRequest!");
        }
        
        [MonoPInvokeCallback(typeof(XLua.LuaDLL.lua_CSFunction))]
        private static int _m_formatResponse(System.IntPtr L) {
            try {
                ObjectTranslator translator = ObjectTranslatorPool.Instance.Find(L);
			
                RPCParser __cl_gen_to_be_invoked = (RPCParser)translator.FastGetCSObj(L, 1);
            
			
                {
                    // Slots 2 and 3 are read as plain objects with no count or type test, so
                    // whatever Lua passed there, including nothing, goes to formatResponse.
                    object returnValue = translator.GetObject(L, 2, typeof(object));
                    object id = translator.GetObject(L, 3, typeof(object));
                    
                        string __cl_gen_ret = __cl_gen_to_be_invoked.formatResponse( returnValue, id );
                        LuaAPI.lua_pushstring(L, __cl_gen_ret);
                    
                    
                    
                    
                    return 1;
                }
                
            }
            catch (System.Exception __gen_e) {
                return LuaAPI.luaL_error(L, "c# exception:" + __gen_e);
            }
            
        }
        
        [MonoPInvokeCallback(typeof(XLua.LuaDLL.lua_CSFunction))]
        private static int _m_formatResponseError(System.IntPtr L) {
            try {
                ObjectTranslator translator = ObjectTranslatorPool.Instance.Find(L);
			
                RPCParser __cl_gen_to_be_invoked = (RPCParser)translator.FastGetCSObj(L, 1);
            
			
                {
                    object id = translator.GetObject(L, 2, typeof(object));
                    // errObj must convert to IDictionary<string, object> and error to
                    // System.Exception. If either converted value is another type, the cast throws
                    // and the call ends in a Lua error.
                    System.Collections.Generic.IDictionary<string, object> errObj = (System.Collections.Generic.IDictionary<string, object>)translator.GetObject(L, 3, typeof(System.Collections.Generic.IDictionary<string, object>));
                    System.Exception error = (System.Exception)translator.GetObject(L, 4, typeof(System.Exception));
                    
                        string __cl_gen_ret = __cl_gen_to_be_invoked.formatResponseError( id, errObj, error );
                        LuaAPI.lua_pushstring(L, __cl_gen_ret);
                    
                    
                    
                    
                    return 1;
                }
                
            }
            catch (System.Exception __gen_e) {
                return LuaAPI.luaL_error(L, "c# exception:" + __gen_e);
            }
            
        }
        
        [MonoPInvokeCallback(typeof(XLua.LuaDLL.lua_CSFunction))]
        private static int _m_addRpcMethod(System.IntPtr L) {
            try {
                ObjectTranslator translator = ObjectTranslatorPool.Instance.Find(L);
			
                RPCParser __cl_gen_to_be_invoked = (RPCParser)translator.FastGetCSObj(L, 1);
            
                {
                    string method = LuaAPI.lua_tostring(L, 2);
                    // GetDelegate converts the Lua value at slot 3 into an RPCParser.RpcMethod
                    // delegate. That delegate goes to addRpcMethod together with the name read
                    // from slot 2.
                    RPCParser.RpcMethod func = translator.GetDelegate<RPCParser.RpcMethod>(L, 3);
                    
                    __cl_gen_to_be_invoked.addRpcMethod( method, func );
                    
                    
                    
                    // Nothing is pushed, so the Lua call returns no values.
                    return 0;
                }
                
            }
            catch (System.Exception __gen_e) {
                return LuaAPI.luaL_error(L, "c# exception:" + __gen_e);
            }
            
        }
    }
}
