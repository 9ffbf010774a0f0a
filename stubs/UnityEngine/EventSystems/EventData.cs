// Stand-in for Unity's BaseEventData and PointerEventData: plain, not the engine.
namespace UnityEngine.EventSystems
{
    public class BaseEventData
    {
        public BaseEventData(EventSystem eventSystem)
        {
        }
    }

    // Positions are screen pixels. The pointer pipeline (EventSystem.cs) keeps one of these for the mouse.
    public class PointerEventData : BaseEventData
    {
        public Vector2 position { get; set; }
        public Vector2 pressPosition { get; set; }

        internal Vector2 delta;
        internal GameObject pointerEnter;
        internal GameObject pointerPress;
        internal GameObject pointerDrag;
        internal bool dragging;
        internal bool eligibleForClick;

        public PointerEventData(EventSystem eventSystem) : base(eventSystem)
        {
        }
    }
}
