/*
 * Gives ObjectTranslator one push method per type that the wrappers hand back to Lua, each as a
 * one-line extension method. Every method forwards its value unchanged to the translator's
 * PushAny, which takes an object, so the value is boxed on the way and all these types share that
 * one path instead of a pusher written per type. Fourteen of the types here also have an entry in
 * XLua_Gen_Initer_Register__; Quaternion has none.
 */
using System;
using XLua;

namespace XLua.CSObjectWrap
{
    /// <summary>
    /// The enum and struct pushers the wrappers call on the translator (xLua's generator normally writes them
    /// into ObjectTranslator). Enum values become one cached userdata per value, so `==` holds in Lua;
    /// a Quaternion is pushed as a boxed copy.
    /// </summary>
    public static class WrapPusher
    {
        /// <summary>
        /// Being extension methods, these are called as translator.PusheServerState(L, val); each
        /// is named Push plus the type's full name without dots, and another type passed to Lua
        /// would take one more line of this shape.
        /// </summary>
        public static void PusheServerState(this ObjectTranslator translator, IntPtr L, eServerState val) => translator.PushAny(L, val);
        public static void PusheCurrencyType(this ObjectTranslator translator, IntPtr L, eCurrencyType val) => translator.PushAny(L, val);
        public static void PusheMonsterState(this ObjectTranslator translator, IntPtr L, eMonsterState val) => translator.PushAny(L, val);
        public static void PusheHeroState(this ObjectTranslator translator, IntPtr L, eHeroState val) => translator.PushAny(L, val);
        public static void PusheReportType(this ObjectTranslator translator, IntPtr L, eReportType val) => translator.PushAny(L, val);
        public static void PusheReportMsgID(this ObjectTranslator translator, IntPtr L, eReportMsgID val) => translator.PushAny(L, val);
        public static void PusheInfomId(this ObjectTranslator translator, IntPtr L, eInfomId val) => translator.PushAny(L, val);
        public static void PushServerType(this ObjectTranslator translator, IntPtr L, ServerType val) => translator.PushAny(L, val);
        public static void PusheCmd(this ObjectTranslator translator, IntPtr L, eCmd val) => translator.PushAny(L, val);
        public static void PusheTipType(this ObjectTranslator translator, IntPtr L, eTipType val) => translator.PushAny(L, val);
        public static void PusheHintType(this ObjectTranslator translator, IntPtr L, eHintType val) => translator.PushAny(L, val);
        public static void PushLuaIdeDebugInsTypeEnum(this ObjectTranslator translator, IntPtr L, LuaIdeDebugInsTypeEnum val) => translator.PushAny(L, val);
        public static void PusheSex(this ObjectTranslator translator, IntPtr L, eSex val) => translator.PushAny(L, val);
        public static void Pushbl_Guidance(this ObjectTranslator translator, IntPtr L, bl_Guidance val) => translator.PushAny(L, val);
        /// <summary>
        /// Quaternion is a struct, so val is already the caller's copy, and the boxed value Lua
        /// receives shares nothing with the caller's variable.
        /// </summary>
        public static void PushUnityEngineQuaternion(this ObjectTranslator translator, IntPtr L, UnityEngine.Quaternion val) => translator.PushAny(L, val);
    }
}
