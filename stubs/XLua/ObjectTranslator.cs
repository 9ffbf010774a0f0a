// Stand-in for xLua's ObjectTranslator and ObjectTranslatorPool: C# values to Lua and back, over KeraLua.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Linq.Expressions;
using System.Reflection;
using System.Runtime.InteropServices;
using System.Text;
using KeraLua;
using XLua.LuaDLL;
using KLua = KeraLua.Lua;
using CFn = KeraLua.LuaFunction;

namespace XLua
{
    public class ObjectTranslatorPool
    {
        readonly Dictionary<IntPtr, ObjectTranslator> translators = new Dictionary<IntPtr, ObjectTranslator>();

        public static ObjectTranslatorPool Instance { get; } = new ObjectTranslatorPool();

        // Any thread (coroutine) of a state finds the translator of its main thread.
        public ObjectTranslator Find(IntPtr L)
        {
            if (translators.TryGetValue(L, out ObjectTranslator t))
            {
                return t;
            }
            if (translators.TryGetValue(KLua.FromIntPtr(L).MainThread.Handle, out t))
            {
                translators[L] = t;
            }
            return t;
        }

        internal void Add(IntPtr L, ObjectTranslator translator)
        {
            translators[L] = translator;
        }

        internal void Remove(ObjectTranslator translator)
        {
            foreach (IntPtr key in translators.Where(p => p.Value == translator).Select(p => p.Key).ToList())
            {
                translators.Remove(key);
            }
        }
    }

    public partial class ObjectTranslator
    {
        // C# functions handed to Lua, kept alive here for as long as the process runs.
        static readonly Dictionary<lua_CSFunction, CFn> guarded = new Dictionary<lua_CSFunction, CFn>();
        static readonly CFn gcFn = ObjectGc;

        internal readonly LuaEnv env;
        readonly List<object> objects = new List<object>();
        readonly Stack<int> freeSlots = new Stack<int>();
        readonly Dictionary<object, int> referenceSlots = new Dictionary<object, int>(ReferenceEqualityComparer.Instance);
        readonly Dictionary<object, int> enumSlots = new Dictionary<object, int>();
        readonly Dictionary<(IntPtr, Type), WeakReference<Delegate>> delegates = new Dictionary<(IntPtr, Type), WeakReference<Delegate>>();

        internal ObjectTranslator(LuaEnv env)
        {
            this.env = env;
        }

        internal static KLua S(IntPtr L) => KLua.FromIntPtr(L);

        internal static string ToStr(KLua s, int idx)
        {
            byte[] b = s.ToBuffer(idx, false);
            return b == null ? null : Encoding.UTF8.GetString(b);
        }

        internal static void PushStr(KLua s, string v)
        {
            if (v == null)
            {
                s.PushNil();
            }
            else
            {
                s.PushBuffer(Encoding.UTF8.GetBytes(v));
            }
        }

        // A C# exception never leaves a function called by Lua: it becomes a Lua error after return.
        internal static CFn Guard(lua_CSFunction f)
        {
            lock (guarded)
            {
                if (!guarded.TryGetValue(f, out CFn g))
                {
                    g = L =>
                    {
                        try
                        {
                            return f(L);
                        }
                        catch (Exception e)
                        {
                            return LuaDLL.Lua.luaL_error(L, "c# exception:" + (e is TargetInvocationException && e.InnerException != null ? e.InnerException : e));
                        }
                    };
                    guarded[f] = g;
                }
                return g;
            }
        }

        // Pushes `f` (closing over `upvalues` values on the stack) inside its Lua error wrapper.
        internal static void PushFunction(IntPtr L, CFn f, int upvalues = 0)
        {
            KLua s = S(L);
            s.PushCClosure(f, upvalues);
            s.GetField(LuaRegistry.Index, "xlua.wrap");
            s.Insert(-2);
            s.Call(1, 1);
        }

        public void Push(IntPtr L, object o)
        {
            PushAny(L, o);
        }

        public void PushAny(IntPtr L, object o)
        {
            KLua s = S(L);
            switch (o)
            {
                case null:
                    s.PushNil();
                    return;
                case string str:
                    PushStr(s, str);
                    return;
                case bool b:
                    s.PushBoolean(b);
                    return;
                case byte[] bytes:
                    s.PushBuffer(bytes);
                    return;
                case LuaBase lb:
                    lb.PushTo(s);
                    return;
                case Enum _:
                    PushObject(L, o);
                    return;
            }
            switch (Type.GetTypeCode(o.GetType()))
            {
                case TypeCode.Char:
                case TypeCode.SByte:
                case TypeCode.Byte:
                case TypeCode.Int16:
                case TypeCode.UInt16:
                case TypeCode.Int32:
                case TypeCode.UInt32:
                case TypeCode.Int64:
                    s.PushInteger(Convert.ToInt64(o));
                    return;
                case TypeCode.UInt64:
                    s.PushInteger(unchecked((long)(ulong)o));
                    return;
                case TypeCode.Single:
                case TypeCode.Double:
                case TypeCode.Decimal:
                    s.PushNumber(Convert.ToDouble(o));
                    return;
            }
            PushObject(L, o);
        }

        // Userdata holding a slot of `objects`; one userdata per reference object or enum value while Lua holds it.
        void PushObject(IntPtr L, object o)
        {
            KLua s = S(L);
            Type t = o.GetType();
            Dictionary<object, int> slots = t.IsEnum ? enumSlots : t.IsValueType ? null : referenceSlots;
            int slot;
            if (slots != null && slots.TryGetValue(o, out slot))
            {
                s.GetField(LuaRegistry.Index, "xlua.cache");
                if (s.RawGetInteger(-1, slot) == LuaType.UserData)
                {
                    s.Remove(-2);
                    return;
                }
                s.Pop(2);
            }
            if (freeSlots.Count > 0)
            {
                slot = freeSlots.Pop();
                objects[slot] = o;
            }
            else
            {
                slot = objects.Count;
                objects.Add(o);
            }
            Marshal.WriteInt32(s.NewUserData(4), slot);
            PushMeta(L, t);
            s.SetMetaTable(-2);
            if (slots != null)
            {
                slots[o] = slot;
                s.GetField(LuaRegistry.Index, "xlua.cache");
                s.PushCopy(-2);
                s.RawSetInteger(-2, slot);
                s.Pop(1);
            }
        }

        static int ObjectGc(IntPtr L)
        {
            try
            {
                ObjectTranslator tr = ObjectTranslatorPool.Instance.Find(L);
                IntPtr p = S(L).ToUserData(1);
                if (tr == null || p == IntPtr.Zero)
                {
                    return 0;
                }
                int slot = Marshal.ReadInt32(p);
                object o = tr.objects[slot];
                if (o == null)
                {
                    return 0;
                }
                tr.objects[slot] = null;
                tr.freeSlots.Push(slot);
                Dictionary<object, int> slots = o is Enum ? tr.enumSlots : tr.referenceSlots;
                if (slots.TryGetValue(o, out int current) && current == slot)
                {
                    slots.Remove(o);
                }
            }
            catch (Exception)
            {
            }
            return 0;
        }

        // The C# object of a userdata made here; null for anything else.
        internal object ToObject(IntPtr L, int idx)
        {
            KLua s = S(L);
            if (s.Type(idx) != LuaType.UserData || !s.GetMetaTable(idx))
            {
                return null;
            }
            s.PushString("__xlua");
            s.RawGet(-2);
            bool ours = s.ToBoolean(-1);
            s.Pop(2);
            return ours ? objects[Marshal.ReadInt32(s.ToUserData(idx))] : null;
        }

        public object FastGetCSObj(IntPtr L, int index)
        {
            return ToObject(L, index);
        }

        // Writes a changed struct back into the userdata at `index`.
        public void Update(IntPtr L, int index, object obj)
        {
            if (ToObject(L, index) != null)
            {
                objects[Marshal.ReadInt32(S(L).ToUserData(index))] = obj;
            }
        }

        public void Get<T>(IntPtr L, int index, out T v)
        {
            object o = GetObject(L, index, typeof(T));
            v = o == null ? default : (T)o;
        }

        public bool Assignable<T>(IntPtr L, int index)
        {
            return CanConvert(L, index, typeof(T));
        }

        public T GetDelegate<T>(IntPtr L, int index) where T : class
        {
            return GetDelegate(L, index, typeof(T)) as T;
        }

        public void TranslateToEnumToTop(IntPtr L, Type type, int idx)
        {
            PushAny(L, Enum.Parse(type, ToStr(S(L), idx)));
        }

        static bool IsNumeric(Type t)
        {
            TypeCode c = Type.GetTypeCode(t);
            return !t.IsEnum && c >= TypeCode.Char && c <= TypeCode.Decimal;
        }

        static bool IsClassTable(KLua s, int idx)
        {
            s.PushString("UnderlyingSystemType");
            s.RawGet(idx < 0 ? idx - 1 : idx);
            bool yes = s.Type(-1) == LuaType.UserData;
            s.Pop(1);
            return yes;
        }

        internal Type ClassType(IntPtr L, int idx)
        {
            KLua s = S(L);
            idx = s.AbsIndex(idx);
            s.PushString("UnderlyingSystemType");
            s.RawGet(idx);
            var t = ToObject(L, -1) as Type;
            s.Pop(1);
            return t;
        }

        // Whether the Lua value at idx can become a C# value of type t.
        internal bool CanConvert(IntPtr L, int idx, Type t)
        {
            KLua s = S(L);
            if (t.IsByRef)
            {
                t = t.GetElementType();
            }
            if (t == typeof(object))
            {
                return true;
            }
            Type nullable = Nullable.GetUnderlyingType(t);
            switch (s.Type(idx))
            {
                case LuaType.None:
                case LuaType.Nil:
                    return !t.IsValueType || nullable != null;
                case LuaType.Number:
                    t = nullable ?? t;
                    return IsNumeric(t) || t.IsEnum;
                case LuaType.String:
                    return t == typeof(string) || t == typeof(byte[]);
                case LuaType.Boolean:
                    return (nullable ?? t) == typeof(bool);
                case LuaType.Function:
                    return t == typeof(LuaFunction) || typeof(Delegate).IsAssignableFrom(t);
                case LuaType.LightUserData:
                    return t == typeof(IntPtr);
                case LuaType.UserData:
                    object o = ToObject(L, idx);
                    return o != null && (t.IsInstanceOfType(o) || nullable != null && nullable.IsInstanceOfType(o)
                        || o is Enum && (IsNumeric(t) || t.IsEnum) || IsNumeric(o.GetType()) && t.IsEnum);
                case LuaType.Table:
                    if (t == typeof(LuaTable))
                    {
                        return true;
                    }
                    if (t == typeof(Type))
                    {
                        return IsClassTable(s, idx);
                    }
                    t = nullable ?? t;
                    if (t.IsPrimitive || t == typeof(string) || t.IsEnum || typeof(Delegate).IsAssignableFrom(t) || typeof(LuaBase).IsAssignableFrom(t))
                    {
                        return false;
                    }
                    if (t.IsArray || t.IsInterface && CollectionType(t) != null)
                    {
                        return true;
                    }
                    return !t.IsAbstract && (t.IsValueType || t.GetConstructor(Type.EmptyTypes) != null);
            }
            return false;
        }

        // The concrete collection a table becomes for an interface type, or null.
        static Type CollectionType(Type t)
        {
            if (!t.IsGenericType)
            {
                return t == typeof(IList) || t == typeof(IEnumerable) || t == typeof(ICollection) ? typeof(List<object>) : t == typeof(IDictionary) ? typeof(Dictionary<object, object>) : null;
            }
            Type[] a = t.GetGenericArguments();
            Type d = t.GetGenericTypeDefinition();
            if (a.Length == 2 && (d == typeof(IDictionary<,>) || d == typeof(IReadOnlyDictionary<,>)))
            {
                return typeof(Dictionary<,>).MakeGenericType(a);
            }
            if (a.Length == 1 && (d == typeof(IList<>) || d == typeof(ICollection<>) || d == typeof(IEnumerable<>) || d == typeof(IReadOnlyList<>) || d == typeof(IReadOnlyCollection<>)))
            {
                return typeof(List<>).MakeGenericType(a);
            }
            return null;
        }

        // The Lua value at idx as a C# value of type t (object: its natural C# form).
        public object GetObject(IntPtr L, int index, Type type)
        {
            KLua s = S(L);
            Type t = type.IsByRef ? type.GetElementType() : type;
            t = Nullable.GetUnderlyingType(t) ?? t;
            switch (s.Type(index))
            {
                case LuaType.Number:
                    return ToNumber(s, index, t);
                case LuaType.String:
                    return t == typeof(byte[]) ? s.ToBuffer(index, false) : ToStr(s, index);
                case LuaType.Boolean:
                    return s.ToBoolean(index);
                case LuaType.LightUserData:
                    return s.ToUserData(index);
                case LuaType.Function:
                    if (typeof(Delegate).IsAssignableFrom(t))
                    {
                        return GetDelegate(L, index, t);
                    }
                    s.PushCopy(index);
                    return new LuaFunction(s.Ref(LuaRegistry.Index), env);
                case LuaType.Table:
                    if (t == typeof(Type))
                    {
                        return ClassType(L, index);
                    }
                    if (t == typeof(object) || t == typeof(LuaTable))
                    {
                        s.PushCopy(index);
                        return new LuaTable(s.Ref(LuaRegistry.Index), env);
                    }
                    return TableToObject(L, index, t);
                case LuaType.UserData:
                    object o = ToObject(L, index);
                    if (o == null || t.IsInstanceOfType(o))
                    {
                        return o;
                    }
                    if (t.IsEnum)
                    {
                        return Enum.ToObject(t, Convert.ToInt64(o));
                    }
                    return o is Enum && IsNumeric(t) ? Convert.ChangeType(Convert.ToInt64(o), t) : o;
            }
            return null;
        }

        // Like GetObject, but a value that cannot become t is an error and nil gives t's default.
        internal object ConvertResult(IntPtr L, int index, Type t)
        {
            if (S(L).IsNil(index))
            {
                return t.IsValueType ? Activator.CreateInstance(t) : null;
            }
            if (!CanConvert(L, index, t))
            {
                throw new InvalidCastException("can not assign a " + S(L).TypeName(S(L).Type(index)) + " to " + t);
            }
            return GetObject(L, index, t);
        }

        static object ToNumber(KLua s, int idx, Type t)
        {
            bool isInteger = s.IsInteger(idx);
            long l = isInteger ? s.ToInteger(idx) : (long)s.ToNumber(idx);
            double d = s.ToNumber(idx);
            if (t.IsEnum)
            {
                return Enum.ToObject(t, l);
            }
            unchecked
            {
                switch (Type.GetTypeCode(t))
                {
                    case TypeCode.Int32: return (int)l;
                    case TypeCode.Int64: return l;
                    case TypeCode.Single: return (float)d;
                    case TypeCode.Double: return d;
                    case TypeCode.Int16: return (short)l;
                    case TypeCode.UInt16: return (ushort)l;
                    case TypeCode.Byte: return (byte)l;
                    case TypeCode.SByte: return (sbyte)l;
                    case TypeCode.UInt32: return (uint)l;
                    case TypeCode.UInt64: return (ulong)l;
                    case TypeCode.Char: return (char)l;
                    case TypeCode.Decimal: return (decimal)d;
                }
            }
            return !isInteger ? d : l >= int.MinValue && l <= int.MaxValue ? (object)(int)l : l;
        }

        // A table as an array, list, dictionary, or an object whose public fields/properties are set by name.
        object TableToObject(IntPtr L, int idx, Type t)
        {
            KLua s = S(L);
            idx = s.AbsIndex(idx);
            s.CheckStack(6);
            if (t.IsArray)
            {
                Type et = t.GetElementType();
                var array = Array.CreateInstance(et, s.RawLen(idx));
                for (int i = 0; i < array.Length; i++)
                {
                    s.RawGetInteger(idx, i + 1);
                    array.SetValue(GetObject(L, -1, et), i);
                    s.Pop(1);
                }
                return array;
            }
            object obj = Activator.CreateInstance(t.IsInterface ? CollectionType(t) : t);
            Type[] args = obj.GetType().IsGenericType ? obj.GetType().GetGenericArguments() : new Type[0];
            if (obj is IDictionary dict)
            {
                Type kt = args.Length == 2 ? args[0] : typeof(object), vt = args.Length == 2 ? args[1] : typeof(object);
                s.PushNil();
                while (s.Next(idx))
                {
                    s.PushCopy(-2);
                    object k = GetObject(L, -1, kt);
                    object v = GetObject(L, -2, vt);
                    s.Pop(2);
                    if (k != null)
                    {
                        dict[k] = v;
                    }
                }
            }
            else if (obj is IList list)
            {
                Type et = args.Length == 1 ? args[0] : typeof(object);
                int n = s.RawLen(idx);
                for (int i = 1; i <= n; i++)
                {
                    s.RawGetInteger(idx, i);
                    list.Add(GetObject(L, -1, et));
                    s.Pop(1);
                }
            }
            else
            {
                s.PushNil();
                while (s.Next(idx))
                {
                    if (s.Type(-2) == LuaType.String)
                    {
                        string name = ToStr(s, -2);
                        FieldInfo f = t.GetField(name);
                        PropertyInfo p = f == null ? t.GetProperty(name) : null;
                        Type mt = f?.FieldType ?? (p != null && p.CanWrite && p.GetIndexParameters().Length == 0 ? p.PropertyType : null);
                        if (mt != null && CanConvert(L, -1, mt))
                        {
                            if (f != null)
                            {
                                f.SetValue(obj, GetObject(L, -1, mt));
                            }
                            else
                            {
                                p.SetValue(obj, GetObject(L, -1, mt));
                            }
                        }
                    }
                    s.Pop(1);
                }
            }
            return obj;
        }

        static readonly MethodInfo invokeLua = typeof(LuaFunction).GetMethod("Invoke", BindingFlags.Instance | BindingFlags.NonPublic);

        // A delegate of any type whose body calls the Lua function at idx; one per function and type.
        internal Delegate GetDelegate(IntPtr L, int idx, Type type)
        {
            KLua s = S(L);
            switch (s.Type(idx))
            {
                case LuaType.None:
                case LuaType.Nil:
                    return null;
                case LuaType.UserData:
                    return ToObject(L, idx) as Delegate;
                case LuaType.Function:
                    break;
                default:
                    throw new InvalidCastException("a " + s.TypeName(s.Type(idx)) + " is not a function for " + type);
            }
            var key = (s.ToPointer(idx), type);
            if (delegates.TryGetValue(key, out WeakReference<Delegate> w) && w.TryGetTarget(out Delegate d))
            {
                return d;
            }
            s.PushCopy(idx);
            var function = new LuaFunction(s.Ref(LuaRegistry.Index), env);
            MethodInfo invoke = type.GetMethod("Invoke");
            ParameterExpression[] ps = invoke.GetParameters().Select(p => Expression.Parameter(p.ParameterType, p.Name)).ToArray();
            Expression body = Expression.Call(Expression.Constant(function), invokeLua,
                Expression.NewArrayInit(typeof(object), ps.Select(p => Expression.Convert(p, typeof(object)))),
                Expression.Constant(invoke.ReturnType, typeof(Type)));
            if (invoke.ReturnType != typeof(void))
            {
                body = Expression.Convert(body, invoke.ReturnType);
            }
            d = Expression.Lambda(type, body, ps).Compile();
            delegates[key] = new WeakReference<Delegate>(d);
            return d;
        }
    }
}
