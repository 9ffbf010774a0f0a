// Stand-in for xLua's LuaDLL (the native Lua API the generated wrappers call): mapped onto KeraLua, not xLua's library.
using System;
using System.IO;
using System.Text;
using KeraLua;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using KLua = KeraLua.Lua;
using CFn = KeraLua.LuaFunction;

namespace XLua.LuaDLL
{
    public delegate int lua_CSFunction(IntPtr L);

    public static class Lua
    {
        static readonly CFn decodeFn = ObjectTranslator.Guard(JsonDecode);

        // Never raises: leaves (error sentinel, message) as the results; the Lua wrapper of every
        // C# function raises the error once the call has returned to Lua.
        public static int luaL_error(IntPtr L, string msg)
        {
            KLua s = KLua.FromIntPtr(L);
            s.GetField(LuaRegistry.Index, "xlua.err");
            ObjectTranslator.PushStr(s, msg);
            return 2;
        }

        public static int lua_gettop(IntPtr L) => KLua.FromIntPtr(L).GetTop();

        public static bool lua_isnil(IntPtr L, int idx) => KLua.FromIntPtr(L).Type(idx) == LuaType.Nil;

        public static LuaTypes lua_type(IntPtr L, int idx) => (LuaTypes)(int)KLua.FromIntPtr(L).Type(idx);

        public static void lua_pushboolean(IntPtr L, bool b) => KLua.FromIntPtr(L).PushBoolean(b);

        public static void lua_pushnumber(IntPtr L, double n) => KLua.FromIntPtr(L).PushNumber(n);

        public static void lua_pushstring(IntPtr L, string s) => ObjectTranslator.PushStr(KLua.FromIntPtr(L), s);

        public static bool lua_toboolean(IntPtr L, int idx) => KLua.FromIntPtr(L).ToBoolean(idx);

        public static double lua_tonumber(IntPtr L, int idx) => KLua.FromIntPtr(L).ToNumber(idx);

        // Strings and numbers give text; any other value gives null.
        public static string lua_tostring(IntPtr L, int idx)
        {
            KLua s = KLua.FromIntPtr(L);
            LuaType t = s.Type(idx);
            return t == LuaType.String || t == LuaType.Number ? ObjectTranslator.ToStr(s, idx) : null;
        }

        public static int xlua_tointeger(IntPtr L, int idx)
        {
            KLua s = KLua.FromIntPtr(L);
            return s.IsInteger(idx) ? unchecked((int)s.ToInteger(idx)) : (int)s.ToNumber(idx);
        }

        public static uint xlua_touint(IntPtr L, int idx)
        {
            KLua s = KLua.FromIntPtr(L);
            return s.IsInteger(idx) ? unchecked((uint)s.ToInteger(idx)) : (uint)s.ToNumber(idx);
        }

        public static bool xlua_is_eq_str(IntPtr L, int idx, string str)
        {
            KLua s = KLua.FromIntPtr(L);
            return s.Type(idx) == LuaType.String && ObjectTranslator.ToStr(s, idx) == str;
        }

        // The rapidjson builtin: decode(text) gives Lua tables (arrays 1-based), or nil and a message.
        [MonoPInvokeCallback(typeof(lua_CSFunction))]
        public static int LoadRapidJson(IntPtr L)
        {
            KLua s = KLua.FromIntPtr(L);
            s.NewTable();
            // Only decode is defined in this stub. The lua-rapidjson module also offers encode,
            // load and dump.
            s.PushString("decode");
            ObjectTranslator.PushFunction(L, decodeFn);
            s.RawSet(-3);
            return 1;
        }

        // The pb builtin: an empty module, nothing in the project calls into it.
        [MonoPInvokeCallback(typeof(lua_CSFunction))]
        public static int LoadLuaProfobuf(IntPtr L)
        {
            KLua.FromIntPtr(L).NewTable();
            return 1;
        }

        static int JsonDecode(IntPtr L)
        {
            KLua s = KLua.FromIntPtr(L);
            if (s.Type(1) != LuaType.String)
            {
                return luaL_error(L, "rapidjson.decode: string expected, got " + s.TypeName(s.Type(1)));
            }
            JToken token;
            try
            {
                var reader = new JsonTextReader(new StringReader(ObjectTranslator.ToStr(s, 1)))
                {
                    DateParseHandling = DateParseHandling.None,
                    FloatParseHandling = FloatParseHandling.Double
                };
                token = JToken.ReadFrom(reader);
            }
            catch (JsonException e)
            {
                s.PushNil();
                ObjectTranslator.PushStr(s, e.Message);
                return 2;
            }
            PushJson(s, token);
            return 1;
        }

        static void PushJson(KLua s, JToken token)
        {
            s.CheckStack(4);
            switch (token.Type)
            {
                case JTokenType.Object:
                    s.NewTable();
                    foreach (JProperty p in ((JObject)token).Properties())
                    {
                        ObjectTranslator.PushStr(s, p.Name);
                        PushJson(s, p.Value);
                        s.RawSet(-3);
                    }
                    break;
                case JTokenType.Array:
                    var array = (JArray)token;
                    s.CreateTable(array.Count, 0);
                    for (int i = 0; i < array.Count; i++)
                    {
                        PushJson(s, array[i]);
                        s.RawSetInteger(-2, i + 1);
                    }
                    break;
                case JTokenType.Integer:
                    object v = ((JValue)token).Value;
                    if (v is long l)
                    {
                        s.PushInteger(l);
                    }
                    else
                    {
                        s.PushNumber(Convert.ToDouble(v));
                    }
                    break;
                case JTokenType.Float:
                    s.PushNumber((double)token);
                    break;
                case JTokenType.Boolean:
                    s.PushBoolean((bool)token);
                    break;
                case JTokenType.String:
                    ObjectTranslator.PushStr(s, (string)token);
                    break;
                default:
                    // JSON null gives nil here, so null entries drop out of tables. lua-rapidjson
                    // gives its rapidjson.null value.
                    s.PushNil();
                    break;
            }
        }
    }
}
