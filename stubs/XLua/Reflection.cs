// Stand-in for xLua's type binding: per-type metatables and CS class tables, from the registered wrappers or by reflection.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Runtime.CompilerServices;
using KeraLua;
using KLua = KeraLua.Lua;
using CFn = KeraLua.LuaFunction;

namespace XLua
{
    public partial class ObjectTranslator
    {
        sealed class MethodGroup
        {
            public int Id;
            public string Name;
            public MethodBase[] Methods;
        }

        internal static readonly CFn importTypeFn = Guard(ImportType);
        static readonly CFn objIndexFn = Guard(ObjIndex), objNewIndexFn = Guard(ObjNewIndex), clsIndexFn = Guard(ClsIndex),
            clsNewIndexFn = Guard(ClsNewIndex), ctorFn = Guard(Construct), invokeFn = Guard(InvokeMember), toStringFn = Guard(ObjToString),
            eqFn = Guard(ObjEquals), delegateCallFn = Guard(DelegateCall), operatorFn = Guard(Operator), castFromFn = Guard(CastFrom);
        /// <summary>
        /// Only these five operators become metamethods in this stub, while xLua also maps others,
        /// such as op_Equality, op_LessThan, op_LessThanOrEqual and op_Modulus, to their Lua
        /// metamethods. A type that only defines comparison or modulus operators gets no such
        /// metamethod here.
        /// </summary>
        static readonly (string, string)[] operators =
        {
            ("op_Addition", "__add"), ("op_Subtraction", "__sub"), ("op_Multiply", "__mul"), ("op_Division", "__div"), ("op_UnaryNegation", "__unm")
        };
        static readonly Dictionary<string, Type> types = new Dictionary<string, Type>();
        static List<MethodInfo> extensionMethods;

        readonly Dictionary<Type, Action<IntPtr>> wrapLoaders = new Dictionary<Type, Action<IntPtr>>();
        readonly Dictionary<Type, int> metaRefs = new Dictionary<Type, int>();
        readonly Dictionary<Type, int> methodRefs = new Dictionary<Type, int>();
        readonly Dictionary<Type, int> classRefs = new Dictionary<Type, int>();
        readonly Dictionary<(Type, string, bool), object> members = new Dictionary<(Type, string, bool), object>();
        readonly List<MethodGroup> groups = new List<MethodGroup>();

        // Called by the generated registration table: `loader` (a wrapper's __Register) serves `type`.
        public void DelayWrapLoader(Type type, Action<IntPtr> loader)
        {
            wrapLoaders[type] = loader;
        }

        void LoadWrapper(IntPtr L, Type t)
        {
            if (wrapLoaders.Remove(t, out Action<IntPtr> loader))
            {
                loader(L);
            }
        }

        // Pushes the metatable of objects of type t.
        void PushMeta(IntPtr L, Type t)
        {
            LoadWrapper(L, t);
            KLua s = S(L);
            if (!metaRefs.ContainsKey(t))
            {
                Type[] wrapped = t.GetInterfaces().Where(i => { LoadWrapper(L, i); return methodRefs.ContainsKey(i); }).ToArray();
                s.NewTable();
                s.NewTable();
                // A type without a wrapper takes the methods its interfaces' wrappers register (ICurrencyBehavior's on a Coin).
                foreach (Type i in wrapped)
                {
                    s.RawGetInteger(LuaRegistry.Index, methodRefs[i]);
                    s.PushNil();
                    while (s.Next(-2))
                    {
                        s.PushCopy(-2);
                        s.Insert(-2);
                        s.RawSet(-5);
                    }
                    s.Pop(1);
                }
                s.NewTable();
                s.NewTable();
                FinishObjectMeta(L, t);
            }
            s.RawGetInteger(LuaRegistry.Index, metaRefs[t]);
        }

        // Pushes the class table of type t (CS.<namespace>.<Type>).
        internal void PushClass(IntPtr L, Type t)
        {
            LoadWrapper(L, t);
            KLua s = S(L);
            if (!classRefs.ContainsKey(t))
            {
                s.NewTable();
                s.NewTable();
                SetFunction(L, -1, "__call", ctorFn);
                s.NewTable();
                s.NewTable();
                FinishClass(L, t);
            }
            s.RawGetInteger(LuaRegistry.Index, classRefs[t]);
        }

        static void SetFunction(IntPtr L, int table, string name, CFn f)
        {
            KLua s = S(L);
            table = s.AbsIndex(table);
            s.PushString(name);
            PushFunction(L, f);
            s.RawSet(table);
        }

        // Stack: metatable, methods, getters, setters (-4..-1); completes the metatable and pops the four.
        internal void FinishObjectMeta(IntPtr L, Type t)
        {
            KLua s = S(L);
            int meta = s.AbsIndex(-4);
            s.PushString("__xlua");
            s.PushBoolean(true);
            s.RawSet(meta);
            s.PushString("__gc");
            s.PushCFunction(gcFn);
            s.RawSet(meta);
            s.PushString("__index");
            s.GetField(LuaRegistry.Index, "xlua.obj_index");
            s.PushCopy(meta + 1);
            s.PushCopy(meta + 2);
            s.PushCFunction(objIndexFn);
            s.Call(3, 1);
            s.RawSet(meta);
            s.PushString("__newindex");
            s.GetField(LuaRegistry.Index, "xlua.obj_newindex");
            s.PushCopy(meta + 3);
            s.PushCFunction(objNewIndexFn);
            s.Call(2, 1);
            s.RawSet(meta);
            SetFunction(L, meta, "__tostring", toStringFn);
            SetFunction(L, meta, "__eq", eqFn);
            if (typeof(Delegate).IsAssignableFrom(t))
            {
                SetFunction(L, meta, "__call", delegateCallFn);
            }
            foreach ((string op, string mm) in operators)
            {
                if (t.GetMethods(BindingFlags.Public | BindingFlags.Static).Any(m => m.Name == op))
                {
                    s.PushString(mm);
                    s.PushString(op);
                    PushFunction(L, operatorFn, 1);
                    s.RawSet(meta);
                }
            }
            if (t.IsInterface)
            {
                s.PushCopy(meta + 1);
                methodRefs[t] = s.Ref(LuaRegistry.Index);
            }
            s.PushCopy(meta);
            metaRefs[t] = s.Ref(LuaRegistry.Index);
            s.Pop(4);
        }

        // Stack: class table, its metatable, static getters, static setters (-4..-1); publishes the class and pops the four.
        internal void FinishClass(IntPtr L, Type t)
        {
            KLua s = S(L);
            int cls = s.AbsIndex(-4);
            s.PushString("UnderlyingSystemType");
            PushAny(L, t);
            s.RawSet(cls);
            s.PushString("__index");
            s.GetField(LuaRegistry.Index, "xlua.cls_index");
            s.PushCopy(cls + 2);
            s.PushCFunction(clsIndexFn);
            s.Call(2, 1);
            s.RawSet(cls + 1);
            s.PushString("__newindex");
            s.GetField(LuaRegistry.Index, "xlua.cls_newindex");
            s.PushCopy(cls + 3);
            s.PushCFunction(clsNewIndexFn);
            s.Call(2, 1);
            s.RawSet(cls + 1);
            s.PushCopy(cls + 1);
            s.SetMetaTable(cls);
            s.PushCopy(cls);
            classRefs[t] = s.Ref(LuaRegistry.Index);
            s.Pop(4);
        }

        static Type FindType(string name)
        {
            lock (types)
            {
                if (!types.TryGetValue(name, out Type t))
                {
                    t = AppDomain.CurrentDomain.GetAssemblies().Select(a => a.GetType(name, false)).FirstOrDefault(x => x != null);
                    types[name] = t;
                }
                return t;
            }
        }

        // Extension methods of static classes marked [LuaCallCSharp], callable as obj:Method(...).
        static List<MethodInfo> ExtensionMethods()
        {
            if (extensionMethods == null)
            {
                var list = new List<MethodInfo>();
                foreach (Assembly asm in AppDomain.CurrentDomain.GetAssemblies())
                {
                    Type[] all;
                    try
                    {
                        all = asm.GetTypes();
                    }
                    catch (ReflectionTypeLoadException e)
                    {
                        all = e.Types.Where(x => x != null).ToArray();
                    }
                    foreach (Type t in all.Where(x => x.IsAbstract && x.IsSealed && x.IsDefined(typeof(LuaCallCSharpAttribute), false)))
                    {
                        list.AddRange(t.GetMethods(BindingFlags.Public | BindingFlags.Static)
                            .Where(m => !m.IsGenericMethodDefinition && m.IsDefined(typeof(ExtensionAttribute), false)));
                    }
                }
                extensionMethods = list;
            }
            return extensionMethods;
        }

        static int Depth(Type t)
        {
            int n = 0;
            for (; t != null; t = t.BaseType)
            {
                n++;
            }
            return n;
        }

        // A MethodGroup, FieldInfo, PropertyInfo or nested Type named `name`, or null.
        object FindMember(Type t, string name, bool isStatic)
        {
            if (members.TryGetValue((t, name, isStatic), out object m))
            {
                return m;
            }
            BindingFlags flags = BindingFlags.Public | (isStatic ? BindingFlags.Static | BindingFlags.FlattenHierarchy : BindingFlags.Instance);
            var methods = new List<MethodBase>(t.GetMethods(flags).Where(x => x.Name == name && !x.IsGenericMethodDefinition && !x.IsSpecialName));
            if (!isStatic)
            {
                methods.AddRange(ExtensionMethods().Where(x => x.Name == name && x.GetParameters()[0].ParameterType.IsAssignableFrom(t)));
            }
            if (methods.Count > 0)
            {
                var g = new MethodGroup { Id = groups.Count, Name = t.Name + "." + name, Methods = methods.ToArray() };
                groups.Add(g);
                m = g;
            }
            else
            {
                m = (object)t.GetField(name, flags)
                    ?? (object)t.GetProperties(flags).Where(p => p.Name == name && p.GetIndexParameters().Length == 0).OrderByDescending(p => Depth(p.DeclaringType)).FirstOrDefault()
                    ?? (isStatic ? t.GetNestedType(name, BindingFlags.Public) : null);
            }
            members[(t, name, isStatic)] = m;
            return m;
        }

        void PushGroup(IntPtr L, MethodGroup g)
        {
            S(L).PushInteger(g.Id);
            PushFunction(L, invokeFn, 1);
        }

        static PropertyInfo Indexer(Type t)
        {
            return t.GetProperties().FirstOrDefault(p => p.GetIndexParameters().Length == 1);
        }

        static ObjectTranslator Of(IntPtr L) => ObjectTranslatorPool.Instance.Find(L);

        /// <summary>
        /// This stub returns the class table itself, or nil when no loaded assembly has the name.
        /// xLua's import_type instead pushes true once the type is registered, and the Lua side
        /// then reads the class from the CS table.
        /// </summary>
        static int ImportType(IntPtr L)
        {
            Type t = FindType(ToStr(S(L), 1));
            if (t == null)
            {
                S(L).PushNil();
            }
            else
            {
                Of(L).PushClass(L, t);
            }
            return 1;
        }

        // obj.key for members the wrapper does not serve: (value, true) when the value is a method to keep.
        static int ObjIndex(IntPtr L)
        {
            ObjectTranslator tr = Of(L);
            KLua s = S(L);
            object o = tr.ToObject(L, 1);
            if (o == null)
            {
                return LuaDLL.Lua.luaL_error(L, "attempt to index a released C# object");
            }
            Type t = o.GetType();
            if (s.Type(2) == LuaType.String)
            {
                switch (tr.FindMember(t, ToStr(s, 2), false))
                {
                    case MethodGroup g:
                        tr.PushGroup(L, g);
                        s.PushBoolean(true);
                        return 2;
                    case FieldInfo f:
                        tr.PushAny(L, f.GetValue(o));
                        return 1;
                    case PropertyInfo p:
                        tr.PushAny(L, p.GetValue(o));
                        return 1;
                }
            }
            if (o is Array array && s.Type(2) == LuaType.Number)
            {
                tr.PushAny(L, array.GetValue((int)s.ToInteger(2)));
                return 1;
            }
            PropertyInfo ix = Indexer(t);
            if (ix != null && ix.CanRead && tr.CanConvert(L, 2, ix.GetIndexParameters()[0].ParameterType))
            {
                object key = tr.GetObject(L, 2, ix.GetIndexParameters()[0].ParameterType);
                if (!(o is System.Collections.IDictionary d) || d.Contains(key))
                {
                    tr.PushAny(L, ix.GetValue(o, new[] { key }));
                    return 1;
                }
            }
            s.PushNil();
            return 1;
        }

        static int ObjNewIndex(IntPtr L)
        {
            ObjectTranslator tr = Of(L);
            KLua s = S(L);
            object o = tr.ToObject(L, 1);
            if (o == null)
            {
                return LuaDLL.Lua.luaL_error(L, "attempt to index a released C# object");
            }
            Type t = o.GetType();
            string name = s.Type(2) == LuaType.String ? ToStr(s, 2) : null;
            object m = name != null ? tr.FindMember(t, name, false) : null;
            if (o is Array array && s.Type(2) == LuaType.Number && tr.CanConvert(L, 3, t.GetElementType()))
            {
                array.SetValue(tr.GetObject(L, 3, t.GetElementType()), (int)s.ToInteger(2));
                return 0;
            }
            PropertyInfo ix = m == null ? Indexer(t) : null;
            if (ix != null && ix.CanWrite && tr.CanConvert(L, 2, ix.GetIndexParameters()[0].ParameterType) && tr.CanConvert(L, 3, ix.PropertyType))
            {
                ix.SetValue(o, tr.GetObject(L, 3, ix.PropertyType), new[] { tr.GetObject(L, 2, ix.GetIndexParameters()[0].ParameterType) });
                return 0;
            }
            return tr.SetMember(L, o, m, t.Name + "." + name);
        }

        int SetMember(IntPtr L, object o, object m, string name)
        {
            if (m is FieldInfo f && !f.IsInitOnly && !f.IsLiteral && CanConvert(L, 3, f.FieldType))
            {
                f.SetValue(o, GetObject(L, 3, f.FieldType));
                return 0;
            }
            if (m is PropertyInfo p && p.CanWrite && CanConvert(L, 3, p.PropertyType))
            {
                p.SetValue(o, GetObject(L, 3, p.PropertyType));
                return 0;
            }
            return LuaDLL.Lua.luaL_error(L, m == null ? "no member " + name : "can not set " + name + " to a " + S(L).TypeName(S(L).Type(3)));
        }

        // Class.key for static members the wrapper does not serve.
        static int ClsIndex(IntPtr L)
        {
            ObjectTranslator tr = Of(L);
            KLua s = S(L);
            Type t = tr.ClassType(L, 1);
            if (t == null || s.Type(2) != LuaType.String)
            {
                s.PushNil();
                return 1;
            }
            string name = ToStr(s, 2);
            switch (tr.FindMember(t, name, true))
            {
                case MethodGroup g:
                    tr.PushGroup(L, g);
                    s.PushBoolean(true);
                    return 2;
                case FieldInfo f:
                    tr.PushAny(L, f.GetValue(null));
                    s.PushBoolean(f.IsLiteral);
                    return 2;
                case PropertyInfo p:
                    tr.PushAny(L, p.GetValue(null));
                    return 1;
                case Type nested:
                    tr.PushClass(L, nested);
                    s.PushBoolean(true);
                    return 2;
            }
            if (t.IsEnum && name == "__CastFrom")
            {
                tr.PushAny(L, t);
                PushFunction(L, castFromFn, 1);
                s.PushBoolean(true);
                return 2;
            }
            s.PushNil();
            return 1;
        }

        static int ClsNewIndex(IntPtr L)
        {
            ObjectTranslator tr = Of(L);
            KLua s = S(L);
            Type t = tr.ClassType(L, 1);
            string name = s.Type(2) == LuaType.String ? ToStr(s, 2) : null;
            return tr.SetMember(L, null, name != null ? tr.FindMember(t, name, true) : null, t.Name + "." + name);
        }

        static int CastFrom(IntPtr L)
        {
            ObjectTranslator tr = Of(L);
            KLua s = S(L);
            var t = (Type)tr.ToObject(L, KLua.UpValueIndex(1));
            if (s.Type(1) == LuaType.Number)
            {
                tr.PushAny(L, Enum.ToObject(t, (long)s.ToNumber(1)));
            }
            else if (s.Type(1) == LuaType.String)
            {
                tr.PushAny(L, Enum.Parse(t, ToStr(s, 1)));
            }
            else
            {
                return LuaDLL.Lua.luaL_error(L, "invalid lua type for " + t + "! Expect number or string");
            }
            return 1;
        }

        // Class(...) through the class table's __call: the constructors of the class by reflection.
        static int Construct(IntPtr L)
        {
            ObjectTranslator tr = Of(L);
            Type t = tr.ClassType(L, 1);
            if (t.IsValueType && S(L).GetTop() == 1)
            {
                tr.PushAny(L, Activator.CreateInstance(t));
                return 1;
            }
            return tr.Invoke(L, t.GetConstructors(), 2, t.Name + " constructor");
        }

        static int InvokeMember(IntPtr L)
        {
            ObjectTranslator tr = Of(L);
            MethodGroup g = tr.groups[(int)S(L).ToInteger(KLua.UpValueIndex(1))];
            return tr.Invoke(L, g.Methods, 1, g.Name);
        }

        static int DelegateCall(IntPtr L)
        {
            ObjectTranslator tr = Of(L);
            object d = tr.ToObject(L, 1);
            return tr.Invoke(L, new MethodBase[] { d.GetType().GetMethod("Invoke") }, 1, d.GetType().Name);
        }

        static int Operator(IntPtr L)
        {
            ObjectTranslator tr = Of(L);
            KLua s = S(L);
            string op = ToStr(s, KLua.UpValueIndex(1));
            if (op == "op_UnaryNegation")
            {
                s.SetTop(1);
            }
            var methods = new List<MethodBase>();
            for (int i = 1; i <= s.GetTop(); i++)
            {
                object o = tr.ToObject(L, i);
                if (o != null)
                {
                    methods.AddRange(o.GetType().GetMethods(BindingFlags.Public | BindingFlags.Static).Where(m => m.Name == op));
                }
            }
            return tr.Invoke(L, methods.ToArray(), 1, op);
        }

        static int ObjToString(IntPtr L)
        {
            // This stub gives only obj.ToString(), and "null" for a released object. xLua's
            // __tostring appends ": " and the object's hash code, and shows a placeholder text for
            // an invalid object.
            PushStr(S(L), Of(L).ToObject(L, 1)?.ToString() ?? "null");
            return 1;
        }

        static int ObjEquals(IntPtr L)
        {
            ObjectTranslator tr = Of(L);
            S(L).PushBoolean(Equals(tr.ToObject(L, 1), tr.ToObject(L, 2)));
            return 1;
        }

        // Calls the candidate the Lua arguments from `first` fit best (exact count first, then defaults
        // and params arrays); pushes the result and any ref/out values.
        int Invoke(IntPtr L, MethodBase[] candidates, int first, string name)
        {
            int top = S(L).GetTop();
            // This stub scores every overload with Match and Fitness and calls the highest scorer,
            // with a tie going to the earlier candidate. Only if no overload fits an exact count
            // does it retry, allowing defaults and params arrays. xLua's reflection path instead
            // calls the first overload whose argument check passes, so the two can choose
            // different overloads for the same call.
            for (int pass = 0; pass < 2; pass++)
            {
                MethodBase best = null;
                int bestScore = -1;
                foreach (MethodBase m in candidates)
                {
                    int start = first, bonus = 0;
                    if (!m.IsStatic && !(m is ConstructorInfo))
                    {
                        object self = ToObject(L, first);
                        if (self == null || !m.DeclaringType.IsInstanceOfType(self))
                        {
                            continue;
                        }
                        start++;
                        bonus = 4;
                    }
                    int score = Match(L, m.GetParameters(), start, top, pass == 1, null);
                    score = score < 0 ? score : score + bonus;
                    if (score > bestScore)
                    {
                        best = m;
                        bestScore = score;
                    }
                }
                if (best != null)
                {
                    bool instance = !best.IsStatic && !(best is ConstructorInfo);
                    ParameterInfo[] ps = best.GetParameters();
                    var args = new object[ps.Length];
                    S(L).CheckStack(ps.Length + 2);
                    Match(L, ps, instance ? first + 1 : first, top, pass == 1, args);
                    object ret = best is ConstructorInfo c ? c.Invoke(args) : best.Invoke(instance ? ToObject(L, first) : null, args);
                    int n = 0;
                    if (best is ConstructorInfo || ((MethodInfo)best).ReturnType != typeof(void))
                    {
                        PushAny(L, ret);
                        n++;
                    }
                    for (int i = 0; i < ps.Length; i++)
                    {
                        if (ps[i].ParameterType.IsByRef)
                        {
                            PushAny(L, args[i]);
                            n++;
                        }
                    }
                    return n;
                }
            }
            return LuaDLL.Lua.luaL_error(L, "invalid arguments to " + name);
        }

        // How well the Lua arguments from `start` fit `ps` (-1: not at all); fills `args` when given.
        int Match(IntPtr L, ParameterInfo[] ps, int start, int top, bool loose, object[] args)
        {
            int at = start, score = 0;
            for (int i = 0; i < ps.Length; i++)
            {
                ParameterInfo p = ps[i];
                Type pt = p.ParameterType;
                if (pt.IsByRef)
                {
                    pt = pt.GetElementType();
                    if (p.IsOut)
                    {
                        if (args != null)
                        {
                            args[i] = pt.IsValueType ? Activator.CreateInstance(pt) : null;
                        }
                        continue;
                    }
                }
                if (loose && i == ps.Length - 1 && p.IsDefined(typeof(ParamArrayAttribute), false))
                {
                    Type et = pt.GetElementType();
                    Array rest = args != null ? Array.CreateInstance(et, Math.Max(0, top - at + 1)) : null;
                    for (int k = 0; at <= top; k++, at++)
                    {
                        if (!CanConvert(L, at, et))
                        {
                            return -1;
                        }
                        rest?.SetValue(GetObject(L, at, et), k);
                    }
                    if (args != null)
                    {
                        args[i] = rest;
                    }
                    continue;
                }
                if (at > top)
                {
                    if (loose && p.IsOptional)
                    {
                        if (args != null)
                        {
                            object d = p.HasDefaultValue ? p.DefaultValue : null;
                            args[i] = d != null && pt.IsEnum ? Enum.ToObject(pt, d) : d;
                        }
                        continue;
                    }
                    return -1;
                }
                if (!CanConvert(L, at, pt))
                {
                    return -1;
                }
                score += Fitness(L, at, pt);
                if (args != null)
                {
                    args[i] = GetObject(L, at, pt);
                }
                at++;
            }
            return at > top ? score : -1;
        }

        // Prefers integers for Lua integers, double for other numbers, the exact type for objects.
        int Fitness(IntPtr L, int idx, Type t)
        {
            KLua s = S(L);
            t = Nullable.GetUnderlyingType(t) ?? t;
            switch (s.Type(idx))
            {
                case LuaType.Number:
                    TypeCode c = Type.GetTypeCode(t);
                    if (s.IsInteger(idx))
                    {
                        return c == TypeCode.Int32 || c == TypeCode.Int64 ? 4 : c == TypeCode.Double ? 3 : c == TypeCode.Single ? 2 : 1;
                    }
                    return c == TypeCode.Double ? 4 : c == TypeCode.Single ? 3 : c == TypeCode.Decimal ? 2 : 1;
                case LuaType.UserData:
                    object o = ToObject(L, idx);
                    return o == null || t == typeof(object) ? 1 : o.GetType() == t ? 4 : t.IsInstanceOfType(o) ? 3 : 2;
                default:
                    return t == typeof(object) ? 1 : 3;
            }
        }
    }
}
