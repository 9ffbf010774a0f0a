// Stand-in for Unity's UnityEngine.Object (names, ids, Destroy, Instantiate, Unity's null rule): plain, not the engine.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    public class Object
    {
        static int s_nextId;
        internal int m_id = System.Threading.Interlocked.Increment(ref s_nextId);
        internal string m_name = "";
        internal bool m_destroyed;
        internal bool m_dying;      // being destroyed: its OnDisable/OnDestroy are running

        public string name
        {
            get { return GetName(); }
            set { SetName(value); }
        }

        internal virtual string GetName()
        {
            return m_name;
        }

        internal virtual void SetName(string value)
        {
            m_name = value;
        }

        // Called by Resources after it made an asset of this type from a file (the file's full path).
        internal virtual void OnAssetLoaded(string file)
        {
        }

        public int GetInstanceID()
        {
            return m_id;
        }

        public override bool Equals(object other)
        {
            return this == other as Object && (other is Object || other == null);
        }

        public override int GetHashCode()
        {
            return m_id;
        }

        static bool IsNull(Object o)
        {
            return (object)o == null || o.m_destroyed;
        }

        public static bool operator ==(Object a, Object b)
        {
            bool an = IsNull(a), bn = IsNull(b);
            if (an || bn)
            {
                return an && bn;
            }
            return ReferenceEquals(a, b);
        }

        public static bool operator !=(Object a, Object b)
        {
            return !(a == b);
        }

        public static implicit operator bool(Object o)
        {
            return !IsNull(o);
        }

        public static void Destroy(Object obj)
        {
            if (!IsNull(obj))
            {
                Player.QueueDestroy(obj);
            }
        }

        public static void DestroyImmediate(Object obj)
        {
            if (!IsNull(obj))
            {
                Player.DestroyNow(obj);
            }
        }

        public static void DontDestroyOnLoad(Object target)
        {
            GameObject go = target as GameObject ?? (target as Component)?.gameObject;
            if (go != null)
            {
                // DontDestroyOnLoad here marks the root of the target's hierarchy, so a child
                // object keeps its whole tree across loads. Unity accepts only root objects, or
                // components on them, and logs a warning for any other target.
                go.transform.root.gameObject.m_keepOnLoad = true;
            }
        }

        public static T Instantiate<T>(T original) where T : Object
        {
            return (T)Clone(original, null);
        }

        public static T Instantiate<T>(T original, Transform parent) where T : Object
        {
            return (T)Clone(original, parent);
        }

        static Object Clone(Object original, Transform parent)
        {
            if (IsNull(original))
            {
                throw new ArgumentException("The Object you want to instantiate is null.");
            }
            GameObject srcGo = original as GameObject ?? (original as Component)?.gameObject;
            if (srcGo == null)
            {
                // Every field is copied as it stands, serialized or not, and any reference it
                // holds is shared with the original. Unity builds a copy of a plain asset through
                // serialization, so the asset's private non-serialized fields start at their
                // defaults.
                Object copy = (Object)original.MemberwiseClone();
                copy.m_id = System.Threading.Interlocked.Increment(ref s_nextId);
                copy.m_name = original.m_name + "(Clone)";
                return copy;
            }
            var map = new Dictionary<Object, Object>();
            GameObject clone = CloneTree(srcGo, map);
            foreach (KeyValuePair<Object, Object> pair in new List<KeyValuePair<Object, Object>>(map))
            {
                if (pair.Key is Component c && !(c is Transform))
                {
                    CopyFields(c, (Component)pair.Value, map);
                }
            }
            clone.m_name = srcGo.m_name + "(Clone)";
            if (parent == null && srcGo.transform.m_parent != null)
            {
                clone.transform.rotation = srcGo.transform.rotation;
                clone.transform.position = srcGo.transform.position;
            }
            clone.PlaceInScene(parent);
            return map[original];
        }

        static GameObject CloneTree(GameObject src, Dictionary<Object, Object> map)
        {
            var go = new GameObject(src.m_name, false, src.transform is RectTransform);
            go.m_activeSelf = src.m_activeSelf;
            go.m_tag = src.m_tag;
            go.m_layer = src.m_layer;
            go.transform.CopyLocalFrom(src.transform);
            map[src] = go;
            map[src.transform] = go.transform;
            foreach (Component c in src.m_components)
            {
                if (!(c is Transform))
                {
                    Component cc = go.CreateComponent(c.GetType());
                    if (c is Behaviour b)
                    {
                        ((Behaviour)cc).m_enabled = b.m_enabled;
                    }
                    map[c] = cc;
                }
            }
            foreach (Transform child in src.transform.m_children)
            {
                GameObject cg = CloneTree(child.gameObject, map);
                cg.transform.m_parent = go.transform;
                go.transform.m_children.Add(cg.transform);
            }
            return go;
        }

        // Copies what Unity would serialize: public and [SerializeField] fields of the project's types; all fields of
        // the stand-ins' own component types (their state lives in private fields). References into the cloned
        // hierarchy are pointed at the clones.
        static void CopyFields(object src, object dst, Dictionary<Object, Object> map)
        {
            for (Type t = src.GetType(); t != null && t != typeof(MonoBehaviour) && t != typeof(Behaviour)
                && t != typeof(Component) && t != typeof(Object) && t != typeof(object); t = t.BaseType)
            {
                bool stub = t.Assembly == typeof(Object).Assembly;
                foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    if (f.IsInitOnly || f.IsDefined(typeof(NonSerializedAttribute), false) || !(stub || f.IsPublic || f.IsDefined(typeof(SerializeField), true)))
                    {
                        continue;
                    }
                    object value;
                    if (CopyValue(f.GetValue(src), f.FieldType, map, out value))
                    {
                        f.SetValue(dst, value);
                    }
                }
            }
        }

        static bool CopyValue(object v, Type type, Dictionary<Object, Object> map, out object result)
        {
            result = v;
            if (typeof(Delegate).IsAssignableFrom(type))
            {
                return false;
            }
            if (v == null || type.IsPrimitive || type.IsEnum || v is string)
            {
                return true;
            }
            if (v is Object o)
            {
                Object mapped;
                if (map.TryGetValue(o, out mapped))
                {
                    result = mapped;
                }
                return true;
            }
            if (type.IsValueType)
            {
                return true;
            }
            if (v is Array arr)
            {
                Type et = type.GetElementType();
                if (typeof(Delegate).IsAssignableFrom(et))
                {
                    return false;
                }
                Array copy = Array.CreateInstance(et, arr.Length);
                for (int i = 0; i < arr.Length; i++)
                {
                    object e;
                    CopyValue(arr.GetValue(i), et, map, out e);
                    copy.SetValue(e, i);
                }
                result = copy;
                return true;
            }
            if (type.IsGenericType && type.GetGenericTypeDefinition() == typeof(List<>))
            {
                Type et = type.GetGenericArguments()[0];
                if (typeof(Delegate).IsAssignableFrom(et))
                {
                    return false;
                }
                var list = (IList)Activator.CreateInstance(type);
                foreach (object item in (IList)v)
                {
                    object e;
                    CopyValue(item, et, map, out e);
                    list.Add(e);
                }
                result = list;
                return true;
            }
            if (type.IsDefined(typeof(SerializableAttribute), false) && !type.IsAbstract)
            {
                ConstructorInfo ctor = type.GetConstructor(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null);
                object copy = ctor != null ? ctor.Invoke(null) : System.Runtime.CompilerServices.RuntimeHelpers.GetUninitializedObject(type);
                // Every instance field of a [Serializable] class is copied here, private ones
                // included. Unity copies only the public and [SerializeField] fields of such a
                // class.
                foreach (FieldInfo f in type.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic))
                {
                    object e;
                    if (CopyValue(f.GetValue(v), f.FieldType, map, out e))
                    {
                        f.SetValue(copy, e);
                    }
                }
                result = copy;
                return true;
            }
            return false;
        }
    }
}
