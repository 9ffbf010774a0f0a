// Stand-in for Unity's EventSystem and its mouse input module (UI raycast and pointer events): plain, not the engine.
using System.Collections.Generic;
using UnityEngine.UI;

namespace UnityEngine.EventSystems
{
    public class EventSystem : UIBehaviour
    {
        static EventSystem s_Current;

        // Made on first use when the scene has none.
        public static EventSystem current
        {
            get
            {
                if (s_Current == null)
                {
                    s_Current = new GameObject("EventSystem").AddComponent<EventSystem>();
                }
                return s_Current;
            }
        }

        protected override void OnEnable()
        {
            if (s_Current == null)
            {
                s_Current = this;
            }
        }

        protected override void OnDisable()
        {
            if (s_Current == this)
            {
                s_Current = null;
            }
        }

        // True when a raycast-target Graphic is under Input.mousePosition.
        public bool IsPointerOverGameObject()
        {
            return PointerInput.Raycast(Input.mousePosition) != null;
        }
    }

    // The left mouse button as a pointer, run at the start of every frame (Player.EarlyFrame, hooked by Graphic).
    // UI is Screen Space Overlay: a screen pixel is the world point (x, y). The object hit is the active one whose
    // enabled raycast-target Graphic contains the pointer and that comes last in hierarchy order (drawn on top);
    // a CanvasGroup with blocksRaycasts off hides its subtree.
    internal static class PointerInput
    {
        const float DragThreshold = 10f;
        static PointerEventData s_Data;

        internal static void Frame()
        {
            PointerEventData d = s_Data ?? (s_Data = new PointerEventData(null));
            Vector2 pos = Input.mousePosition;
            d.delta = pos - d.position;
            d.position = pos;
            GameObject hit = Raycast(pos);
            if (d.pointerEnter != hit)
            {
                EnterExit(d, hit);
            }
            if (Input.GetMouseButtonDown(0))
            {
                d.pressPosition = pos;
                d.delta = Vector2.zero;
                d.eligibleForClick = true;
                d.dragging = false;
                d.pointerPress = ExecuteEvents.ExecuteHierarchy(hit, d, ExecuteEvents.pointerDownHandler)
                    ?? ExecuteEvents.GetEventHandler<IPointerClickHandler>(hit);
                d.pointerDrag = ExecuteEvents.GetEventHandler<IDragHandler>(hit);
                ExecuteEvents.Execute(d.pointerDrag, d, ExecuteEvents.initializePotentialDrag);
            }
            bool up = Input.GetMouseButtonUp(0);
            if (d.pointerDrag != null && (Input.GetMouseButton(0) || up) && d.delta != Vector2.zero)
            {
                if (!d.dragging && (pos - d.pressPosition).magnitude >= DragThreshold)
                {
                    ExecuteEvents.Execute(d.pointerDrag, d, ExecuteEvents.beginDragHandler);
                    d.dragging = true;
                    if (d.pointerPress != d.pointerDrag)
                    {
                        ExecuteEvents.Execute(d.pointerPress, d, ExecuteEvents.pointerUpHandler);
                        d.eligibleForClick = false;
                        d.pointerPress = null;
                    }
                }
                if (d.dragging)
                {
                    ExecuteEvents.Execute(d.pointerDrag, d, ExecuteEvents.dragHandler);
                }
            }
            if (up)
            {
                ExecuteEvents.Execute(d.pointerPress, d, ExecuteEvents.pointerUpHandler);
                GameObject click = ExecuteEvents.GetEventHandler<IPointerClickHandler>(hit);
                if (d.eligibleForClick && d.pointerPress != null && d.pointerPress == click)
                {
                    ExecuteEvents.Execute(d.pointerPress, d, ExecuteEvents.pointerClickHandler);
                }
                if (d.dragging)
                {
                    ExecuteEvents.Execute(d.pointerDrag, d, ExecuteEvents.endDragHandler);
                }
                d.pointerPress = null;
                d.pointerDrag = null;
                d.dragging = false;
                d.eligibleForClick = false;
            }
        }

        // Exit goes to the old object and its parents, Enter to the new one and its parents, up to the first
        // object they share.
        static void EnterExit(PointerEventData d, GameObject hit)
        {
            var newChain = new HashSet<Transform>();
            for (Transform t = hit == null ? null : hit.transform; t != null; t = t.parent)
            {
                newChain.Add(t);
            }
            Transform common = null;
            for (Transform t = d.pointerEnter == null ? null : d.pointerEnter.transform; t != null; t = t.parent)
            {
                if (newChain.Contains(t))
                {
                    common = t;
                    break;
                }
                ExecuteEvents.Execute(t.gameObject, d, ExecuteEvents.pointerExitHandler);
            }
            d.pointerEnter = hit;
            for (Transform t = hit == null ? null : hit.transform; t != null && t != common; t = t.parent)
            {
                ExecuteEvents.Execute(t.gameObject, d, ExecuteEvents.pointerEnterHandler);
            }
        }

        internal static GameObject Raycast(Vector2 pos)
        {
            GameObject top = null;
            foreach (Transform root in Player.s_roots.ToArray())
            {
                Walk(root, pos, ref top);
            }
            return top;
        }

        static void Walk(Transform t, Vector2 pos, ref GameObject top)
        {
            GameObject go = t.gameObject;
            if (go == null || !go.activeSelf)
            {
                return;
            }
            Component[] components = go.GetComponents<Component>();
            foreach (Component c in components)
            {
                if (c is CanvasGroup cg && cg.enabled && !cg.blocksRaycasts)
                {
                    return;
                }
            }
            foreach (Component c in components)
            {
                if (c is Graphic g && g.enabled && g.raycastTarget && g.rectTransform != null
                    && RectTransformUtility.RectangleContainsScreenPoint(g.rectTransform, pos))
                {
                    top = go;
                }
            }
            for (int i = 0; i < t.childCount; i++)
            {
                Walk(t.GetChild(i), pos, ref top);
            }
        }
    }
}
