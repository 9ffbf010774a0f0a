// Stand-in for xLua's attributes, GenFlag, LuaTypes and LuaException: plain, not xLua.
using System;

namespace XLua
{
    public enum GenFlag
    {
        No = 0
    }

    [AttributeUsage(AttributeTargets.All)]
    public class LuaCallCSharpAttribute : Attribute
    {
        public LuaCallCSharpAttribute(GenFlag flag)
        {
        }
    }

    [AttributeUsage(AttributeTargets.All)]
    public class CSharpCallLuaAttribute : Attribute
    {
    }

    [AttributeUsage(AttributeTargets.Method)]
    public class MonoPInvokeCallbackAttribute : Attribute
    {
        public MonoPInvokeCallbackAttribute(Type type)
        {
        }
    }

    // Lua's own type tags, as lua_type returns them.
    public enum LuaTypes
    {
        LUA_TNONE = -1,
        LUA_TNIL = 0,
        LUA_TBOOLEAN = 1,
        LUA_TLIGHTUSERDATA = 2,
        LUA_TNUMBER = 3,
        LUA_TSTRING = 4,
        LUA_TTABLE = 5,
        LUA_TFUNCTION = 6,
        LUA_TUSERDATA = 7,
        LUA_TTHREAD = 8
    }

    // A Lua error seen from C#: Message is the Lua message, the Lua traceback leads StackTrace.
    public class LuaException : Exception
    {
        readonly string luaStack;

        internal LuaException(string message, string luaStack) : base(message)
        {
            this.luaStack = luaStack;
        }

        internal static LuaException FromLua(string error)
        {
            int at = error.IndexOf("\nstack traceback:", StringComparison.Ordinal);
            return at < 0 ? new LuaException(error, null) : new LuaException(error.Substring(0, at), error.Substring(at + 1));
        }

        public override string StackTrace => luaStack == null ? base.StackTrace : luaStack + "\n" + base.StackTrace;
    }
}
