// Stand-in for the LuaIde debugger helper's LuaIdeDebugInsTypeEnum: plain, not the debugger.
public enum LuaIdeDebugInsTypeEnum
{
    KeyValue,
    List,
    None,
}
