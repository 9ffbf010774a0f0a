// Stand-in for Unity's GameObject (components, active state, tag, layer, messages): plain, not the engine.
using System;
using System.Collections.Generic;
using System.Reflection;
using System.Runtime.CompilerServices;

namespace UnityEngine
{
    public sealed class GameObject : Object
    {
        internal Transform m_transform;
        internal readonly List<Component> m_components = new List<Component>();
        internal bool m_activeSelf = true;
        internal string m_tag = "Untagged";
        internal int m_layer;
        internal bool m_keepOnLoad;
        internal bool m_inScene;    // false for assets (views loaded by Resources): they never get messages

        public GameObject(string name) : this(name, true, false)
        {
        }

        internal GameObject(string name, bool inScene, bool rect)
        {
            m_name = name;
            m_transform = rect ? new RectTransform() : new Transform();
            m_transform.m_gameObject = this;
            m_components.Add(m_transform);
            if (inScene)
            {
                m_inScene = true;
                Player.s_roots.Add(m_transform);
            }
        }

        public Transform transform
        {
            get { return m_transform; }
        }

        public GameObject gameObject
        {
            get { return this; }
        }

        public string tag
        {
            get { return m_tag; }
            // Any string is accepted here. Unity throws a UnityException when the tag is not
            // defined in the project's tag list.
            set { m_tag = value; }
        }

        public int layer
        {
            get { return m_layer; }
            // Any int is stored here. Unity logs an error and keeps the old layer when the value
            // is outside 0 to 31.
            set { m_layer = value; }
        }

        public bool activeSelf
        {
            get { return m_activeSelf; }
        }

        public bool activeInHierarchy
        {
            get
            {
                for (Transform t = m_transform; t != null; t = t.m_parent)
                {
                    if (!t.m_gameObject.m_activeSelf)
                    {
                        return false;
                    }
                }
                return true;
            }
        }

        public void SetActive(bool value)
        {
            if (m_activeSelf != value)
            {
                m_activeSelf = value;
                if (m_inScene)
                {
                    Player.Refresh(this);
                }
            }
        }

        public T AddComponent<T>() where T : Component
        {
            return (T)AddComponent(typeof(T));
        }

        public Component AddComponent(Type type)
        {
            if (type == null || !typeof(Component).IsAssignableFrom(type) || type.IsAbstract)
            {
                Debug.LogError("AddComponent: '" + type + "' is not a component type");
                return null;
            }
            if (typeof(Transform).IsAssignableFrom(type))
            {
                if (type == typeof(RectTransform) && !(m_transform is RectTransform))
                {
                    MakeRectTransform();
                    return m_transform;
                }
                return null;
            }
            AddRequired(type);
            Component c = CreateComponent(type);
            if (m_inScene)
            {
                if (c is MonoBehaviour mb)
                {
                    Player.s_behaviours.Add(mb);
                    Player.UpdateState(mb);
                }
            }
            return c;
        }

        internal void AddRequired(Type type)
        {
            foreach (RequireComponent req in type.GetCustomAttributes(typeof(RequireComponent), true))
            {
                if (req.m_Type0 != null && GetComponent(req.m_Type0) == null)
                {
                    AddComponent(req.m_Type0);
                }
            }
        }

        // Makes the component with its gameObject already set, so that its constructor can reach it.
        internal Component CreateComponent(Type type)
        {
            var c = (Component)RuntimeHelpers.GetUninitializedObject(type);
            c.m_gameObject = this;
            ConstructorInfo ctor = type.GetConstructor(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null);
            try
            {
                ctor?.Invoke(c, null);
            }
            catch (TargetInvocationException e)
            {
                throw e.InnerException;
            }
            m_components.Add(c);
            return c;
        }

        internal void MakeRectTransform()
        {
            Transform old = m_transform;
            var rt = new RectTransform();
            rt.m_gameObject = this;
            rt.m_localRotation = old.m_localRotation;
            rt.m_localScale = old.m_localScale;
            rt.m_parent = old.m_parent;
            List<Transform> siblings = old.m_parent != null ? old.m_parent.m_children : (m_inScene ? Player.s_roots : null);
            if (siblings != null)
            {
                int i = siblings.IndexOf(old);
                if (i >= 0)
                {
                    siblings[i] = rt;
                }
            }
            foreach (Transform child in old.m_children)
            {
                child.m_parent = rt;
                rt.m_children.Add(child);
            }
            m_transform = rt;
            m_components[0] = rt;
            rt.localPosition = old.m_localPosition;
            old.m_children.Clear();
            old.m_destroyed = true;
        }

        public T GetComponent<T>()
        {
            foreach (Component c in m_components)
            {
                if (c is T t)
                {
                    return t;
                }
            }
            return default(T);
        }

        public Component GetComponent(Type type)
        {
            foreach (Component c in m_components)
            {
                if (type.IsInstanceOfType(c))
                {
                    return c;
                }
            }
            return null;
        }

        public Component GetComponent(string type)
        {
            foreach (Component c in m_components)
            {
                Type t = c.GetType();
                if (t.Name == type || t.FullName == type)
                {
                    return c;
                }
            }
            return null;
        }

        public T[] GetComponents<T>()
        {
            var list = new List<T>();
            foreach (Component c in m_components)
            {
                if (c is T t)
                {
                    list.Add(t);
                }
            }
            return list.ToArray();
        }

        public T[] GetComponentsInChildren<T>(bool includeInactive)
        {
            var list = new List<T>();
            CollectInChildren(m_transform, includeInactive, list);
            return list.ToArray();
        }

        static void CollectInChildren<T>(Transform t, bool includeInactive, List<T> list)
        {
            GameObject go = t.m_gameObject;
            if (!includeInactive && !go.activeInHierarchy)
            {
                return;
            }
            foreach (Component c in go.m_components)
            {
                if (c is T x)
                {
                    list.Add(x);
                }
            }
            foreach (Transform child in t.m_children)
            {
                CollectInChildren(child, includeInactive, list);
            }
        }

        /// <summary>
        /// This search also returns components on inactive objects. Unity's GetComponentInParent
        /// without includeInactive skips inactive objects.
        /// </summary>
        public T GetComponentInParent<T>()
        {
            for (Transform t = m_transform; t != null; t = t.m_parent)
            {
                T found = t.m_gameObject.GetComponent<T>();
                if (found != null)
                {
                    return found;
                }
            }
            return default(T);
        }

        public void SendMessage(string methodName, object value = null)
        {
            object[] args = value == null ? new object[0] : new[] { value };
            foreach (Component c in m_components.ToArray())
            {
                if (c is MonoBehaviour mb && !mb.m_destroyed)
                {
                    Player.Call(mb, methodName, args);
                }
            }
        }

        // Puts a freshly cloned tree into the scene under parent (local values kept) and wakes it up.
        internal void PlaceInScene(Transform parent)
        {
            MarkInScene(m_transform);
            if (parent != null)
            {
                m_transform.SetParent(parent, false);
            }
            else
            {
                Player.s_roots.Add(m_transform);
            }
            Player.Refresh(this);
        }

        static void MarkInScene(Transform t)
        {
            t.m_gameObject.m_inScene = true;
            foreach (Component c in t.m_gameObject.m_components)
            {
                if (c is MonoBehaviour mb)
                {
                    Player.s_behaviours.Add(mb);
                }
            }
            foreach (Transform child in t.m_children)
            {
                MarkInScene(child);
            }
        }
    }
}
