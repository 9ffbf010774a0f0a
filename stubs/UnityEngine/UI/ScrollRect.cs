// Stand-in for Unity's ScrollRect (normalized positions and dragging of the content): plain, not the engine.
using System;
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
    // Positions are measured in the viewport's space (the ScrollRect's own rect when no viewport is set), from the
    // content's rect corners: 0 shows the content's left/bottom edge, 1 its right/top edge. Dragging moves the content
    // with the pointer along the enabled axes and keeps it inside 0..1 (Unity's Clamped movement; no inertia, so the
    // drag is the only motion there is).
    [RequireComponent(typeof(RectTransform))]
    public class ScrollRect : UIBehaviour, IBeginDragHandler, IDragHandler, IEndDragHandler
    {
        [SerializeField] RectTransform m_Content;
        [SerializeField] bool m_Horizontal = true;
        [SerializeField] bool m_Vertical = true;
        [SerializeField] RectTransform m_Viewport;
        [NonSerialized] bool m_Dragging;
        [NonSerialized] Vector2 m_PointerStart;
        [NonSerialized] Vector2 m_PointerLast;
        [NonSerialized] Vector3 m_ContentStart;

        public RectTransform content
        {
            get { return m_Content; }
            set { m_Content = value; }
        }

        public RectTransform viewport
        {
            get { return m_Viewport; }
            set { m_Viewport = value; }
        }

        public Vector2 normalizedPosition
        {
            get { return new Vector2(GetNormalized(0), GetNormalized(1)); }
            set
            {
                SetNormalized(0, value.x);
                SetNormalized(1, value.y);
            }
        }

        public float horizontalNormalizedPosition
        {
            get { return GetNormalized(0); }
            set { SetNormalized(0, value); }
        }

        public float verticalNormalizedPosition
        {
            get { return GetNormalized(1); }
            set { SetNormalized(1, value); }
        }

        RectTransform ViewRect
        {
            get { return m_Viewport != null ? m_Viewport : transform as RectTransform; }
        }

        static float Axis(Vector2 v, int axis)
        {
            return axis == 0 ? v.x : v.y;
        }

        // The view's rect and the content's bounds, both in the view's space.
        void Bounds(out Vector2 viewMin, out Vector2 viewSize, out Vector2 contentMin, out Vector2 contentSize)
        {
            RectTransform view = ViewRect;
            Rect v = view.rect, c = m_Content.rect;
            viewMin = v.position;
            viewSize = v.size;
            Vector2 min = new Vector2(float.MaxValue, float.MaxValue), max = new Vector2(float.MinValue, float.MinValue);
            for (int i = 0; i < 4; i++)
            {
                Vector3 corner = new Vector3(c.x + (i % 2) * c.width, c.y + (i / 2) * c.height);
                Vector3 p = view.WorldToLocal(m_Content.LocalToWorld(corner));
                min = new Vector2(MathF.Min(min.x, p.x), MathF.Min(min.y, p.y));
                max = new Vector2(MathF.Max(max.x, p.x), MathF.Max(max.y, p.y));
            }
            contentMin = min;
            contentSize = max - min;
        }

        // Content no bigger than the view along the axis gives 1 when the view starts past the content's edge, else 0.
        float GetNormalized(int axis)
        {
            if (m_Content == null)
            {
                return 0f;
            }
            Vector2 viewMin, viewSize, contentMin, contentSize;
            Bounds(out viewMin, out viewSize, out contentMin, out contentSize);
            float hidden = Axis(contentSize, axis) - Axis(viewSize, axis);
            if (hidden <= 0f)
            {
                return Axis(viewMin, axis) > Axis(contentMin, axis) ? 1f : 0f;
            }
            return (Axis(viewMin, axis) - Axis(contentMin, axis)) / hidden;
        }

        void SetNormalized(int axis, float value)
        {
            if (m_Content == null)
            {
                return;
            }
            Vector2 viewMin, viewSize, contentMin, contentSize;
            Bounds(out viewMin, out viewSize, out contentMin, out contentSize);
            float hidden = Axis(contentSize, axis) - Axis(viewSize, axis);
            float offset = Axis(viewMin, axis) - value * hidden - Axis(contentMin, axis);
            // Tiny moves are skipped, and so is a NaN value (0/0 from callers whose content fits the view).
            if (!(MathF.Abs(offset) > 0.001f))
            {
                return;
            }
            MoveContent(axis == 0 ? new Vector2(offset, 0f) : new Vector2(0f, offset));
        }

        // Moves the content by a vector given in the view's space.
        void MoveContent(Vector2 delta)
        {
            RectTransform view = ViewRect;
            m_Content.position = m_Content.position + (view.LocalToWorld(delta) - view.LocalToWorld(Vector3.zero));
        }

        public virtual void OnBeginDrag(PointerEventData eventData)
        {
            if (!isActiveAndEnabled || m_Content == null)
            {
                return;
            }
            m_Dragging = RectTransformUtility.ScreenPointToLocalPointInRectangle(ViewRect, eventData.position, null, out m_PointerStart);
            m_PointerLast = m_PointerStart;
            m_ContentStart = m_Content.position;
        }

        public virtual void OnDrag(PointerEventData eventData)
        {
            Vector2 local;
            if (!m_Dragging || !isActiveAndEnabled || m_Content == null
                || !RectTransformUtility.ScreenPointToLocalPointInRectangle(ViewRect, eventData.position, null, out local))
            {
                return;
            }
            m_PointerLast = local;
            m_Content.position = m_ContentStart;
            Vector2 viewMin, viewSize, contentMin, contentSize;
            Bounds(out viewMin, out viewSize, out contentMin, out contentSize);
            bool[] moves = { m_Horizontal && contentSize.x > viewSize.x, m_Vertical && contentSize.y > viewSize.y };
            Vector2 d = local - m_PointerStart;
            MoveContent(new Vector2(moves[0] ? d.x : 0f, moves[1] ? d.y : 0f));
            for (int axis = 0; axis < 2; axis++)
            {
                float n = GetNormalized(axis);
                if (moves[axis] && (n < 0f || n > 1f))
                {
                    SetNormalized(axis, n < 0f ? 0f : 1f);
                }
            }
        }

        public virtual void OnEndDrag(PointerEventData eventData)
        {
            m_Dragging = false;
        }

        // Stops the scroll's motion: a drag under way goes on from where the content is now, as if it had started
        // at the pointer's last position.
        public void StopMovement()
        {
            if (m_Dragging && m_Content != null)
            {
                m_ContentStart = m_Content.position;
                m_PointerStart = m_PointerLast;
            }
        }
    }
}
