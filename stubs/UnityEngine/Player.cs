// Stand-in for the Unity player loop (frames, messages, coroutines, deferred destroys): plain, not the engine.
using System;
using System.Collections;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
    public static class Player
    {
        /// <summary>
        /// Each Frame moves game time forward by this fixed step times Time.timeScale, so 30 frames
        /// at scale 1 make one second. Unity measures the real time that each frame takes.
        /// </summary>
        internal const double Step = 1.0 / 30.0;

        internal static readonly List<Transform> s_roots = new List<Transform>();
        internal static readonly List<MonoBehaviour> s_behaviours = new List<MonoBehaviour>();
        static readonly List<Coroutine> s_coroutines = new List<Coroutine>();
        static readonly List<Object> s_pendingDestroy = new List<Object>();
        static readonly Dictionary<(Type, string, int), MethodInfo> s_methods = new Dictionary<(Type, string, int), MethodInfo>();
        static readonly Dictionary<string, Type> s_types = new Dictionary<string, Type>();
        internal static readonly ConcurrentQueue<Action> s_mainThreadQueue = new ConcurrentQueue<Action>();
        internal static int s_mainThread;
        internal static double s_time;
        internal static bool s_endOfFrame;

        public static int FrameCount { get; private set; }
        public static bool QuitRequested { get; internal set; }

        internal static event Action EarlyFrame;
        internal static event Action LateFrame;

        public static void Frame()
        {
            s_mainThread = Environment.CurrentManagedThreadId;
            FrameCount++;
            s_time += Step * Time.timeScale;
            Action queued;
            while (s_mainThreadQueue.TryDequeue(out queued))
            {
                queued();
            }
            Raise(EarlyFrame);
            for (int pass = 0; pass < 10; pass++)
            {
                bool any = false;
                foreach (MonoBehaviour b in s_behaviours.ToArray())
                {
                    if (!b.m_started && !b.m_destroyed && b.isActiveAndEnabled)
                    {
                        b.m_started = true;
                        any = true;
                        Call(b, "Start", null);
                    }
                }
                if (!any)
                {
                    break;
                }
            }
            // FixedUpdate is never sent here, and OnGUI goes out once per frame with no GUI event.
            // Unity runs a fixed-step physics loop and calls OnGUI several times per frame, once
            // for each GUI event.
            CallAll("Update");
            RunCoroutines(false);
            CallAll("LateUpdate");
            Broadcast("OnGUI");
            RunCoroutines(true);
            // Queued destroys happen here, after the end-of-frame coroutines, so those coroutines
            // still see objects destroyed this frame. Unity carries out Destroy after the update
            // loop and before rendering, which comes before WaitForEndOfFrame resumes.
            FlushDestroys();
            Raise(LateFrame);
        }

        static void Raise(Action e)
        {
            if (e == null)
            {
                return;
            }
            foreach (Action a in e.GetInvocationList())
            {
                try
                {
                    a();
                }
                catch (Exception ex)
                {
                    Debug.LogException(ex);
                }
            }
        }

        static void CallAll(string message)
        {
            foreach (MonoBehaviour b in s_behaviours.ToArray())
            {
                if (b.m_started && !b.m_destroyed && b.isActiveAndEnabled)
                {
                    Call(b, message, null);
                }
            }
        }

        internal static void Broadcast(string message, params object[] args)
        {
            foreach (MonoBehaviour b in s_behaviours.ToArray())
            {
                if (!b.m_destroyed && b.isActiveAndEnabled)
                {
                    Call(b, message, args);
                }
            }
        }

        // Finds a message the way Unity does: declared anywhere in the class chain below MonoBehaviour, any access.
        internal static MethodInfo FindMethod(Type type, string name, int argc)
        {
            var key = (type, name, argc);
            MethodInfo found;
            if (s_methods.TryGetValue(key, out found))
            {
                return found;
            }
            for (Type t = type; found == null && t != null && t != typeof(MonoBehaviour); t = t.BaseType)
            {
                foreach (MethodInfo m in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    if (m.Name == name && !m.IsGenericMethodDefinition && m.GetParameters().Length == argc)
                    {
                        found = m;
                        break;
                    }
                }
            }
            s_methods[key] = found;
            return found;
        }

        // Calls a message if the behaviour has it; an exception is logged, as Unity does, and the frame goes on.
        internal static void Call(MonoBehaviour b, string message, object[] args)
        {
            int argc = args == null ? 0 : args.Length;
            MethodInfo m = FindMethod(b.GetType(), message, argc);
            if (m == null && argc > 0)
            {
                m = FindMethod(b.GetType(), message, 0);
                args = null;
            }
            if (m == null)
            {
                return;
            }
            try
            {
                object r = m.Invoke(b, args);
                if (r is IEnumerator e && message == "Start" && b.isActiveAndEnabled)
                {
                    StartCoroutine(new Coroutine(b, e, null));
                }
            }
            catch (TargetInvocationException ex)
            {
                Debug.LogException(ex.InnerException);
            }
        }

        internal static void Refresh(GameObject go)
        {
            foreach (Component c in go.m_components.ToArray())
            {
                if (c is MonoBehaviour mb)
                {
                    UpdateState(mb);
                }
            }
            foreach (Transform child in go.transform.m_children.ToArray())
            {
                Refresh(child.m_gameObject);
            }
        }

        // Brings a behaviour's Awake/OnEnable/OnDisable in line with its object's active state and enabled flag.
        internal static void UpdateState(MonoBehaviour b)
        {
            GameObject go = b.m_gameObject;
            if (b.m_destroyed || go == null || !go.m_inScene || go.m_destroyed)
            {
                return;
            }
            bool active = go.activeInHierarchy;
            if (active && !b.m_awoken)
            {
                b.m_awoken = true;
                Call(b, "Awake", null);
                if (b.m_destroyed)
                {
                    return;
                }
                active = go.activeInHierarchy;
            }
            bool on = active && b.m_enabled;
            if (on && !b.m_onEnableCalled)
            {
                b.m_onEnableCalled = true;
                Call(b, "OnEnable", null);
            }
            else if (!on && b.m_onEnableCalled)
            {
                b.m_onEnableCalled = false;
                Call(b, "OnDisable", null);
            }
            if (!active)
            {
                StopCoroutines(b, null, null);
            }
        }

        internal static void StartCoroutine(Coroutine co)
        {
            // As in Unity, a coroutine can only be started from the main thread.
            if (s_mainThread != 0 && s_mainThread != Environment.CurrentManagedThreadId)
            {
                // This check starts only after the first Frame records the main thread, so a call
                // from any thread before that goes through. Unity always checks and throws a
                // UnityException rather than an InvalidOperationException.
                throw new InvalidOperationException("StartCoroutine can only be called from the main thread.");
            }
            s_coroutines.Add(co);
            Resume(co);
        }

        internal static void StopCoroutines(MonoBehaviour owner, string methodName, Coroutine only)
        {
            foreach (Coroutine co in s_coroutines.ToArray())
            {
                if (ReferenceEquals(co.m_owner, owner) && (only == null || co == only) && (methodName == null || co.m_methodName == methodName))
                {
                    co.m_done = true;
                    s_coroutines.Remove(co);
                }
            }
        }

        static void RunCoroutines(bool endOfFrame)
        {
            s_endOfFrame = endOfFrame;
            foreach (Coroutine co in s_coroutines.ToArray())
            {
                if (!co.m_done && co.Ready(endOfFrame))
                {
                    Resume(co);
                }
            }
            s_endOfFrame = false;
        }

        static void Resume(Coroutine co)
        {
            while (!co.m_done)
            {
                IEnumerator top = co.m_stack.Peek();
                bool moved;
                try
                {
                    moved = top.MoveNext();
                }
                catch (Exception ex)
                {
                    Debug.LogException(ex);
                    moved = false;
                    co.m_stack.Clear();
                    co.m_stack.Push(top);
                }
                if (co.m_done)
                {
                    return;
                }
                if (!moved)
                {
                    co.m_stack.Pop();
                    if (co.m_stack.Count == 0)
                    {
                        co.m_done = true;
                        s_coroutines.Remove(co);
                        foreach (Coroutine waiter in s_coroutines.ToArray())
                        {
                            if (!waiter.m_done && waiter.WaitsFor(co) && !s_endOfFrame)
                            {
                                Resume(waiter);
                            }
                        }
                        return;
                    }
                    continue;
                }
                object y = top.Current;
                if (y is IEnumerator nested)
                {
                    co.m_stack.Push(nested);
                    continue;
                }
                if (y is Coroutine other && other.m_done)
                {
                    continue;
                }
                co.Wait(y);
                return;
            }
        }

        internal static void QueueDestroy(Object obj)
        {
            if (!s_pendingDestroy.Contains(obj))
            {
                s_pendingDestroy.Add(obj);
            }
        }

        static void FlushDestroys()
        {
            while (s_pendingDestroy.Count > 0)
            {
                Object[] batch = s_pendingDestroy.ToArray();
                s_pendingDestroy.Clear();
                foreach (Object o in batch)
                {
                    DestroyNow(o);
                }
            }
        }

        internal static void DestroyNow(Object obj)
        {
            if (obj.m_destroyed || obj.m_dying)
            {
                return;
            }
            if (obj is Transform)
            {
                Debug.LogError("Destroying the transform component is not allowed.");
                return;
            }
            if (obj is GameObject go)
            {
                Transform t = go.transform;
                var all = new List<GameObject>();
                Collect(t, all);
                foreach (GameObject g in all)
                {
                    g.m_dying = true;
                }
                foreach (GameObject g in all)
                {
                    foreach (Component c in g.m_components.ToArray())
                    {
                        if (c is MonoBehaviour mb && mb.m_onEnableCalled)
                        {
                            mb.m_onEnableCalled = false;
                            Call(mb, "OnDisable", null);
                        }
                    }
                }
                foreach (GameObject g in all)
                {
                    foreach (Component c in g.m_components.ToArray())
                    {
                        RemoveComponent(c, false);
                    }
                }
                if (t.m_parent != null)
                {
                    t.m_parent.m_children.Remove(t);
                    t.m_parent = null;
                }
                s_roots.Remove(t);
                foreach (GameObject g in all)
                {
                    foreach (Component c in g.m_components)
                    {
                        c.m_destroyed = true;
                    }
                    g.m_destroyed = true;
                }
                return;
            }
            if (obj is Component comp)
            {
                if (comp is MonoBehaviour mb && mb.m_onEnableCalled)
                {
                    mb.m_onEnableCalled = false;
                    Call(mb, "OnDisable", null);
                }
                RemoveComponent(comp, true);
                return;
            }
            obj.m_destroyed = true;
        }

        static void Collect(Transform t, List<GameObject> all)
        {
            all.Add(t.m_gameObject);
            foreach (Transform c in t.m_children)
            {
                Collect(c, all);
            }
        }

        static void RemoveComponent(Component c, bool alone)
        {
            if (c.m_dying)
            {
                return;
            }
            c.m_dying = true;
            if (c is MonoBehaviour mb)
            {
                StopCoroutines(mb, null, null);
                if (mb.m_awoken)
                {
                    Call(mb, "OnDestroy", null);
                }
                s_behaviours.Remove(mb);
            }
            if (alone)
            {
                c.m_gameObject?.m_components.Remove(c);
                c.m_destroyed = true;
            }
        }

        // Finds a type by full name, then by short name, in every loaded assembly (views name components this way).
        internal static Type FindType(string name)
        {
            Type found;
            if (s_types.TryGetValue(name, out found))
            {
                return found;
            }
            Assembly[] assemblies = AppDomain.CurrentDomain.GetAssemblies();
            foreach (Assembly a in assemblies)
            {
                found = a.GetType(name, false);
                if (found != null && typeof(Component).IsAssignableFrom(found))
                {
                    break;
                }
                found = null;
            }
            for (int i = 0; found == null && i < assemblies.Length; i++)
            {
                Type[] types;
                try
                {
                    types = assemblies[i].GetTypes();
                }
                catch (ReflectionTypeLoadException e)
                {
                    types = e.Types;
                }
                foreach (Type t in types)
                {
                    if (t != null && t.Name == name && typeof(Component).IsAssignableFrom(t))
                    {
                        found = t;
                    }
                }
            }
            if (found != null)
            {
                s_types[name] = found;
            }
            return found;
        }

        // Destroys every object and clears the loop's state, as a fresh start (for tests).
        public static void Reset()
        {
            foreach (Transform t in s_roots.ToArray())
            {
                DestroyNow(t.m_gameObject);
            }
            foreach (MonoBehaviour b in s_behaviours.ToArray())
            {
                DestroyNow(b);
            }
            s_roots.Clear();
            s_behaviours.Clear();
            s_coroutines.Clear();
            s_pendingDestroy.Clear();
            Action a;
            while (s_mainThreadQueue.TryDequeue(out a))
            {
            }
            FrameCount = 0;
            s_time = 0;
            Time.timeScale = 1f;
            QuitRequested = false;
            Resources.ClearCache();
            SceneManager.ResetState();
            PlayerPrefs.Unload();
            Application.DropObjectHandlers();
        }

        // The player's shutdown: OnApplicationQuit to every active behaviour, then every object goes (OnDisable, OnDestroy).
        public static void Quit()
        {
            Broadcast("OnApplicationQuit");
            PlayerPrefs.Save();
            foreach (Transform t in s_roots.ToArray())
            {
                DestroyNow(t.m_gameObject);
            }
        }
    }
}
