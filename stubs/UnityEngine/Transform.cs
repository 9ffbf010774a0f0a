// Stand-in for Unity's Transform and RectTransform (hierarchy, sibling order, local/world math, UI rects): plain, not the engine.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    public class Transform : Component, IEnumerable
    {
        internal Transform m_parent;
        internal readonly List<Transform> m_children = new List<Transform>();
        internal Vector3 m_localPosition;
        internal Quaternion m_localRotation = Quaternion.identity;
        internal Vector3 m_localScale = Vector3.one;

        public Transform parent
        {
            get { return m_parent; }
            set { SetParent(value, true); }
        }

        public int childCount
        {
            get { return m_children.Count; }
        }

        public Transform GetChild(int index)
        {
            return m_children[index];
        }

        public IEnumerator GetEnumerator()
        {
            return new List<Transform>(m_children).GetEnumerator();
        }

        internal Transform root
        {
            get
            {
                Transform t = this;
                while (t.m_parent != null)
                {
                    t = t.m_parent;
                }
                return t;
            }
        }

        public void SetParent(Transform p)
        {
            SetParent(p, true);
        }

        public void SetParent(Transform p, bool worldPositionStays)
        {
            for (Transform t = p; t != null; t = t.m_parent)
            {
                if (t == this)
                {
                    Debug.LogError("SetParent: a transform cannot become a child of itself or its children");
                    return;
                }
            }
            if (p == m_parent)
            {
                return;
            }
            Vector3 wp = position, ws = WorldScale();
            Quaternion wr = rotation;
            Siblings()?.Remove(this);
            m_parent = p;
            List<Transform> list = Siblings();
            list?.Add(this);
            if (worldPositionStays)
            {
                rotation = wr;
                position = wp;
                Vector3 ps = p == null ? Vector3.one : p.WorldScale();
                m_localScale = new Vector3(Div(ws.x, ps.x), Div(ws.y, ps.y), Div(ws.z, ps.z));
            }
            if (gameObject.m_inScene)
            {
                Player.Refresh(gameObject);
            }
        }

        List<Transform> Siblings()
        {
            if (m_parent != null)
            {
                return m_parent.m_children;
            }
            return gameObject.m_inScene && !gameObject.m_destroyed ? Player.s_roots : null;
        }

        public int GetSiblingIndex()
        {
            List<Transform> list = Siblings();
            return list == null ? 0 : Math.Max(0, list.IndexOf(this));
        }

        public void SetSiblingIndex(int index)
        {
            List<Transform> list = Siblings();
            if (list == null)
            {
                return;
            }
            list.Remove(this);
            list.Insert(Math.Max(0, Math.Min(index, list.Count)), this);
        }

        public void SetAsLastSibling()
        {
            SetSiblingIndex(int.MaxValue);
        }

        public Transform Find(string path)
        {
            Transform t = this;
            foreach (string part in path.Split('/'))
            {
                if (part.Length == 0)
                {
                    continue;
                }
                Transform found = null;
                foreach (Transform c in t.m_children)
                {
                    if (c.name == part)
                    {
                        found = c;
                        break;
                    }
                }
                if (found == null)
                {
                    return null;
                }
                t = found;
            }
            return t;
        }

        internal virtual Vector3 GetLocalPosition()
        {
            return m_localPosition;
        }

        internal virtual void SetLocalPosition(Vector3 v)
        {
            m_localPosition = v;
        }

        public Vector3 localPosition
        {
            get { return GetLocalPosition(); }
            set { SetLocalPosition(value); }
        }

        public Quaternion localRotation
        {
            get { return m_localRotation; }
            set { m_localRotation = value; }
        }

        public Vector3 localScale
        {
            get { return m_localScale; }
            set { m_localScale = value; }
        }

        public Vector3 localEulerAngles
        {
            get { return m_localRotation.eulerAngles; }
            set { m_localRotation = Quaternion.Euler(value); }
        }

        public Vector3 position
        {
            get { return m_parent == null ? localPosition : m_parent.LocalToWorld(localPosition); }
            set { localPosition = m_parent == null ? value : m_parent.WorldToLocal(value); }
        }

        public Quaternion rotation
        {
            get { return m_parent == null ? m_localRotation : m_parent.rotation * m_localRotation; }
            set { m_localRotation = m_parent == null ? value : Quaternion.Inverse(m_parent.rotation) * value; }
        }

        // Point in this transform's space to world space (Unity's TransformPoint), exact for any nesting.
        internal Vector3 LocalToWorld(Vector3 p)
        {
            Vector3 inParent = localPosition + m_localRotation * Vector3.Scale(m_localScale, p);
            return m_parent == null ? inParent : m_parent.LocalToWorld(inParent);
        }

        internal Vector3 WorldToLocal(Vector3 w)
        {
            Vector3 inParent = m_parent == null ? w : m_parent.WorldToLocal(w);
            Vector3 p = Quaternion.Inverse(m_localRotation) * (inParent - localPosition);
            return new Vector3(Div(p.x, m_localScale.x), Div(p.y, m_localScale.y), Div(p.z, m_localScale.z));
        }

        internal Vector3 WorldScale()
        {
            return m_parent == null ? m_localScale : Vector3.Scale(m_parent.WorldScale(), m_localScale);
        }

        static float Div(float a, float b)
        {
            return b == 0f ? 0f : a / b;
        }

        public void Translate(Vector3 translation)
        {
            position = position + rotation * translation;
        }

        public void Rotate(Vector3 axis, float angle)
        {
            float len = MathF.Sqrt(axis.x * axis.x + axis.y * axis.y + axis.z * axis.z);
            if (len == 0f)
            {
                return;
            }
            // The rotation about an axis, built as Euler turns: R takes forward onto the axis, then about forward.
            float deg = 180f / MathF.PI;
            Quaternion r = Quaternion.Euler(-MathF.Asin(axis.y / len) * deg, MathF.Atan2(axis.x, axis.z) * deg, 0f);
            m_localRotation = m_localRotation * (r * Quaternion.Euler(0f, 0f, angle) * Quaternion.Inverse(r));
        }

        internal virtual void CopyLocalFrom(Transform src)
        {
            m_localPosition = src.m_localPosition;
            m_localRotation = src.m_localRotation;
            m_localScale = src.m_localScale;
        }
    }

    // The rect is laid out against the parent's rect the way Unity does: anchors pick points of the parent rect,
    // sizeDelta is what the rect adds to the anchors' span, anchoredPosition is the pivot's offset from its anchor point.
    public class RectTransform : Transform
    {
        internal Vector2 m_anchorMin = new Vector2(0.5f, 0.5f);
        internal Vector2 m_anchorMax = new Vector2(0.5f, 0.5f);
        internal Vector2 m_pivot = new Vector2(0.5f, 0.5f);
        internal Vector2 m_sizeDelta = new Vector2(100f, 100f);
        internal Vector2 m_anchoredPosition;

        public Vector2 anchorMin
        {
            get { return m_anchorMin; }
            set { m_anchorMin = value; }
        }

        public Vector2 anchorMax
        {
            get { return m_anchorMax; }
            set { m_anchorMax = value; }
        }

        public Vector2 pivot
        {
            get { return m_pivot; }
            set { m_pivot = value; }
        }

        public Vector2 sizeDelta
        {
            get { return m_sizeDelta; }
            set { m_sizeDelta = value; }
        }

        public Vector2 anchoredPosition
        {
            get { return m_anchoredPosition; }
            set { m_anchoredPosition = value; }
        }

        public Vector3 anchoredPosition3D
        {
            get { return new Vector3(m_anchoredPosition.x, m_anchoredPosition.y, m_localPosition.z); }
            set
            {
                m_anchoredPosition = new Vector2(value.x, value.y);
                m_localPosition.z = value.z;
            }
        }

        public Vector2 offsetMin
        {
            get { return new Vector2(m_anchoredPosition.x - m_sizeDelta.x * m_pivot.x, m_anchoredPosition.y - m_sizeDelta.y * m_pivot.y); }
            set
            {
                Vector2 max = offsetMax;
                SetOffsets(value, max);
            }
        }

        public Vector2 offsetMax
        {
            get
            {
                return new Vector2(m_anchoredPosition.x + m_sizeDelta.x * (1f - m_pivot.x),
                    m_anchoredPosition.y + m_sizeDelta.y * (1f - m_pivot.y));
            }
            set
            {
                Vector2 min = offsetMin;
                SetOffsets(min, value);
            }
        }

        void SetOffsets(Vector2 min, Vector2 max)
        {
            m_sizeDelta = new Vector2(max.x - min.x, max.y - min.y);
            m_anchoredPosition = new Vector2(min.x + m_sizeDelta.x * m_pivot.x, min.y + m_sizeDelta.y * m_pivot.y);
        }

        public Rect rect
        {
            get
            {
                Rect p = ParentRect();
                float w = p.width * (m_anchorMax.x - m_anchorMin.x) + m_sizeDelta.x;
                float h = p.height * (m_anchorMax.y - m_anchorMin.y) + m_sizeDelta.y;
                return new Rect(-m_pivot.x * w, -m_pivot.y * h, w, h);
            }
        }

        Rect ParentRect()
        {
            RectTransform p = m_parent as RectTransform;
            return p == null ? new Rect(0f, 0f, 0f, 0f) : p.rect;
        }

        // The anchor point of the pivot in the parent's space (localPosition = this + anchoredPosition).
        Vector2 AnchorPoint()
        {
            Rect p = ParentRect();
            float ax = m_anchorMin.x + (m_anchorMax.x - m_anchorMin.x) * m_pivot.x;
            float ay = m_anchorMin.y + (m_anchorMax.y - m_anchorMin.y) * m_pivot.y;
            return new Vector2(p.x + ax * p.width, p.y + ay * p.height);
        }

        internal override Vector3 GetLocalPosition()
        {
            Vector2 a = AnchorPoint();
            return new Vector3(a.x + m_anchoredPosition.x, a.y + m_anchoredPosition.y, m_localPosition.z);
        }

        internal override void SetLocalPosition(Vector3 v)
        {
            Vector2 a = AnchorPoint();
            m_anchoredPosition = new Vector2(v.x - a.x, v.y - a.y);
            m_localPosition.z = v.z;
        }

        internal override void CopyLocalFrom(Transform src)
        {
            base.CopyLocalFrom(src);
            if (src is RectTransform r)
            {
                m_anchorMin = r.m_anchorMin;
                m_anchorMax = r.m_anchorMax;
                m_pivot = r.m_pivot;
                m_sizeDelta = r.m_sizeDelta;
                m_anchoredPosition = r.m_anchoredPosition;
            }
        }
    }
}
