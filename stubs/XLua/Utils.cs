// Stand-in for xLua's Utils: the registration protocol the generated wrappers (src/XLua/CSObjectWrap) follow.
using System;
using KeraLua;
using XLua.LuaDLL;
using KLua = KeraLua.Lua;

namespace XLua
{
    public static class Utils
    {
        public const int OBJ_META_IDX = -4;
        public const int METHOD_IDX = -3;
        public const int GETTER_IDX = -2;
        public const int SETTER_IDX = -1;
        public const int CLS_IDX = -4;
        public const int CLS_GETTER_IDX = -2;
        public const int CLS_SETTER_IDX = -1;

        // Leaves the object metatable at -4, methods at -3, getters at -2 and setters at -1.
        public static void BeginObjectRegister(Type type, IntPtr L, ObjectTranslator translator, int meta_count, int method_count,
            int getter_count, int setter_count, int type_id = -1)
        {
            KLua s = KLua.FromIntPtr(L);
            s.CreateTable(0, meta_count + 8);
            s.CreateTable(0, method_count);
            s.CreateTable(0, getter_count);
            s.CreateTable(0, setter_count);
        }

        // Instance members the wrapper does not register are served by reflection; the indexer
        // arguments are always null in this project's wrappers.
        public static void EndObjectRegister(Type type, IntPtr L, ObjectTranslator translator, lua_CSFunction csIndexer,
            lua_CSFunction csNewIndexer, Type base_type, lua_CSFunction arrayIndexer, lua_CSFunction arrayNewIndexer)
        {
            translator.FinishObjectMeta(L, type);
        }

        // Leaves the class table at -4 (its metatable at -3, calling it runs `creator`), static getters at -2 and setters at -1.
        public static void BeginClassRegister(Type type, IntPtr L, lua_CSFunction creator, int class_field_count,
            int static_getter_count, int static_setter_count)
        {
            KLua s = KLua.FromIntPtr(L);
            s.CreateTable(0, class_field_count);
            s.NewTable();
            if (creator != null)
            {
                s.PushString("__call");
                ObjectTranslator.PushFunction(L, ObjectTranslator.Guard(creator));
                s.RawSet(-3);
            }
            s.CreateTable(0, static_getter_count);
            s.CreateTable(0, static_setter_count);
        }

        // Publishes the class: CS.<namespace>.<Type> gives this table from now on.
        public static void EndClassRegister(Type type, IntPtr L, ObjectTranslator translator)
        {
            translator.FinishClass(L, type);
        }

        public static void RegisterFunc(IntPtr L, int idx, string name, lua_CSFunction func)
        {
            KLua s = KLua.FromIntPtr(L);
            idx = s.AbsIndex(idx);
            s.PushString(name);
            ObjectTranslator.PushFunction(L, ObjectTranslator.Guard(func));
            s.RawSet(idx);
        }

        public static void RegisterObject(IntPtr L, ObjectTranslator translator, int idx, string name, object obj)
        {
            KLua s = KLua.FromIntPtr(L);
            idx = s.AbsIndex(idx);
            s.PushString(name);
            translator.PushAny(L, obj);
            s.RawSet(idx);
        }

        // Every member of the enum into the class table at CLS_IDX.
        public static void RegisterEnumType(IntPtr L, Type type)
        {
            ObjectTranslator translator = ObjectTranslatorPool.Instance.Find(L);
            foreach (string name in Enum.GetNames(type))
            {
                RegisterObject(L, translator, CLS_IDX, name, Enum.Parse(type, name));
            }
        }
    }
}
