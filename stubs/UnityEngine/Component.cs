// Stand-in for Unity's Component, Behaviour and MonoBehaviour (lookups, enabled flag, coroutines): plain, not the engine.
using System;
using System.Collections;
using System.Reflection;

namespace UnityEngine
{
    public class Component : Object
    {
        internal GameObject m_gameObject;

        // As in Unity, a destroyed component no longer reaches its object.
        public GameObject gameObject
        {
            get { return Alive().m_gameObject; }
        }

        public Transform transform
        {
            get { return Alive().m_gameObject?.transform; }
        }

        Component Alive()
        {
            if (m_destroyed)
            {
                // Unity throws MissingReferenceException, with this same message, when a destroyed
                // component is used; this stub throws InvalidOperationException instead.
                throw new InvalidOperationException("The object of type '" + GetType().Name + "' has been destroyed but you are still trying to access it.");
            }
            return this;
        }

        public string tag
        {
            // Unlike gameObject and transform, tag and the component lookups below skip the
            // destroyed check. They still reach the object after the component is destroyed, where
            // Unity throws MissingReferenceException.
            get { return m_gameObject.tag; }
            set { m_gameObject.tag = value; }
        }

        internal override string GetName()
        {
            return m_gameObject != null ? m_gameObject.m_name : m_name;
        }

        internal override void SetName(string value)
        {
            if (m_gameObject != null)
            {
                m_gameObject.m_name = value;
            }
            else
            {
                m_name = value;
            }
        }

        public T GetComponent<T>()
        {
            return m_gameObject.GetComponent<T>();
        }

        public Component GetComponent(Type type)
        {
            return m_gameObject.GetComponent(type);
        }

        public T[] GetComponents<T>()
        {
            return m_gameObject.GetComponents<T>();
        }

        public T[] GetComponentsInChildren<T>()
        {
            return m_gameObject.GetComponentsInChildren<T>(false);
        }

        public T[] GetComponentsInChildren<T>(bool includeInactive)
        {
            return m_gameObject.GetComponentsInChildren<T>(includeInactive);
        }

        public T GetComponentInParent<T>()
        {
            return m_gameObject.GetComponentInParent<T>();
        }
    }

    public class Behaviour : Component
    {
        internal bool m_enabled = true;

        public bool enabled
        {
            get { return m_enabled; }
            set
            {
                if (m_enabled != value)
                {
                    m_enabled = value;
                    if (this is MonoBehaviour mb && m_gameObject != null && m_gameObject.m_inScene)
                    {
                        Player.UpdateState(mb);
                    }
                }
            }
        }

        public bool isActiveAndEnabled
        {
            get { return m_enabled && m_gameObject != null && m_gameObject.activeInHierarchy; }
        }
    }

    public class MonoBehaviour : Behaviour
    {
        internal bool m_awoken;
        internal bool m_onEnableCalled;
        internal bool m_started;

        public Coroutine StartCoroutine(IEnumerator routine)
        {
            return StartCoroutine(routine, null);
        }

        public Coroutine StartCoroutine(string methodName)
        {
            return StartCoroutine(methodName, null);
        }

        public Coroutine StartCoroutine(string methodName, object value)
        {
            MethodInfo m = Player.FindMethod(GetType(), methodName, value == null ? 0 : 1)
                ?? Player.FindMethod(GetType(), methodName, 1);
            if (m == null || !typeof(IEnumerator).IsAssignableFrom(m.ReturnType))
            {
                Debug.LogError("Coroutine '" + methodName + "' couldn't be started!");
                return null;
            }
            object[] args = m.GetParameters().Length == 0 ? null : new object[] { value };
            return StartCoroutine((IEnumerator)m.Invoke(this, args), methodName);
        }

        Coroutine StartCoroutine(IEnumerator routine, string methodName)
        {
            if (routine == null)
            {
                return null;
            }
            if (m_gameObject == null || !m_gameObject.activeInHierarchy || m_destroyed)
            {
                Debug.LogError("Coroutine couldn't be started because the game object '" + name + "' is inactive!");
                return null;
            }
            var co = new Coroutine(this, routine, methodName);
            Player.StartCoroutine(co);
            return co;
        }

        public void StopCoroutine(string methodName)
        {
            Player.StopCoroutines(this, methodName, null);
        }

        public void StopCoroutine(Coroutine routine)
        {
            if (routine != null)
            {
                Player.StopCoroutines(this, null, routine);
            }
        }

        public void StopAllCoroutines()
        {
            Player.StopCoroutines(this, null, null);
        }
    }
}
