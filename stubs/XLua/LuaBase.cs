// Stand-in for xLua's LuaBase, LuaTable and LuaFunction: C# handles on Lua values (registry references), over KeraLua.
using System;
using System.Collections.Generic;
using KeraLua;
using KLua = KeraLua.Lua;

namespace XLua
{
    public abstract class LuaBase : IDisposable
    {
        internal readonly int luaReference;
        internal readonly LuaEnv luaEnv;
        bool disposed;

        internal LuaBase(int reference, LuaEnv env)
        {
            luaReference = reference;
            luaEnv = env;
        }

        // The finalizer runs on another thread: the reference is only queued, the env releases it.
        ~LuaBase()
        {
            if (!disposed && !luaEnv.disposed)
            {
                luaEnv.pendingRefs.Enqueue(luaReference);
            }
        }

        public void Dispose()
        {
            if (disposed)
            {
                return;
            }
            disposed = true;
            GC.SuppressFinalize(this);
            if (!luaEnv.disposed)
            {
                luaEnv.lua.Unref(LuaRegistry.Index, luaReference);
            }
        }

        internal void PushTo(KLua s)
        {
            s.RawGetInteger(LuaRegistry.Index, luaReference);
        }

        internal LuaEnv Env()
        {
            if (disposed || luaEnv.disposed)
            {
                throw new ObjectDisposedException(GetType().Name);
            }
            luaEnv.ReleasePending();
            return luaEnv;
        }

        // Calls helper `name` (a Lua function in the registry) protected, with this value and args.
        internal object ProtectedCall(string helper, Type result, params object[] args)
        {
            LuaEnv env = Env();
            KLua s = env.lua;
            int top = s.GetTop();
            s.CheckStack(args.Length + 4);
            s.GetField(LuaRegistry.Index, "xlua.msgh");
            if (helper != null)
            {
                s.GetField(LuaRegistry.Index, helper);
            }
            PushTo(s);
            foreach (object a in args)
            {
                env.translator.PushAny(env.L, a);
            }
            int n = args.Length + (helper != null ? 1 : 0);
            if (s.PCall(n, result == null ? -1 : result == typeof(void) ? 0 : 1, top + 1) != LuaStatus.OK)
            {
                LuaException e = env.PopError();
                s.SetTop(top);
                throw e;
            }
            try
            {
                if (result == null)
                {
                    int count = s.GetTop() - top - 1;
                    if (count == 0)
                    {
                        return null;
                    }
                    var results = new object[count];
                    for (int i = 0; i < count; i++)
                    {
                        results[i] = env.translator.GetObject(env.L, top + 2 + i, typeof(object));
                    }
                    return results;
                }
                return result == typeof(void) ? null : env.translator.ConvertResult(env.L, -1, result);
            }
            finally
            {
                s.SetTop(top);
            }
        }
    }

    public class LuaTable : LuaBase
    {
        internal LuaTable(int reference, LuaEnv env) : base(reference, env)
        {
        }

        public T Get<T>(string key)
        {
            object v = ProtectedCall("xlua.get", typeof(T), key);
            return v == null ? default : (T)v;
        }

        public void Set<TKey, TValue>(TKey key, TValue value)
        {
            ProtectedCall("xlua.set", typeof(void), key, value);
        }

        public void SetMetaTable(LuaTable metaTable)
        {
            KLua s = Env().lua;
            PushTo(s);
            metaTable.PushTo(s);
            s.SetMetaTable(-2);
            s.Pop(1);
        }

        // A 1-based Lua array holding the list's items, in the most recently created LuaEnv.
        public static LuaTable CreateFromList<T>(List<T> list)
        {
            LuaEnv env = LuaEnv.current ?? throw new InvalidOperationException("no LuaEnv");
            KLua s = env.lua;
            s.CreateTable(list.Count, 0);
            for (int i = 0; i < list.Count; i++)
            {
                env.translator.PushAny(env.L, list[i]);
                s.RawSetInteger(-2, i + 1);
            }
            return new LuaTable(s.Ref(LuaRegistry.Index), env);
        }
    }

    public class LuaFunction : LuaBase
    {
        internal LuaFunction(int reference, LuaEnv env) : base(reference, env)
        {
        }

        // All results of the call, or null when it returns none; a Lua error throws LuaException.
        public object[] Call(params object[] args)
        {
            return (object[])ProtectedCall(null, null, args ?? new object[0]);
        }

        public void Action<T1, T2>(T1 a1, T2 a2)
        {
            ProtectedCall(null, typeof(void), a1, a2);
        }

        // The body of delegates made from this function: the first result converted to `result`.
        internal object Invoke(object[] args, Type result)
        {
            return ProtectedCall(null, result, args);
        }
    }
}
