// Stand-in for Unity's Input (mouse state set by the host or a test) and the OnMouse* messages: plain, not the engine.
namespace UnityEngine
{
    public static class Input
    {
        static Vector3 s_mouse;
        static readonly bool[] s_held = new bool[3];
        static readonly bool[] s_down = new bool[3];
        static readonly bool[] s_up = new bool[3];

        static Input()
        {
            Player.EarlyFrame += MouseMessages.Frame;
            Player.LateFrame += () =>
            {
                System.Array.Clear(s_down, 0, 3);
                System.Array.Clear(s_up, 0, 3);
            };
        }

        public static Vector3 mousePosition => s_mouse;

        public static bool GetMouseButton(int button) => s_held[button];
        public static bool GetMouseButtonDown(int button) => s_down[button];
        public static bool GetMouseButtonUp(int button) => s_up[button];

        // Stand-in only: the pointer position in screen pixels.
        public static void SetMouse(Vector3 position)
        {
            s_mouse = position;
        }

        // Stand-in only: press or release a button (0 left, 1 right, 2 middle); Down/Up last until the frame ends.
        public static void SetMouseButton(int button, bool down)
        {
            if (s_held[button] == down)
            {
                return;
            }
            s_held[button] = down;
            if (down)
            {
                s_down[button] = true;
            }
            else
            {
                s_up[button] = true;
            }
        }
    }

    // Unity's legacy OnMouse* messages: at the start of each frame the object under the pointer
    // (a raycast from Camera.main against the colliders) gets them through SendMessage.
    static class MouseMessages
    {
        static GameObject s_over;
        static GameObject s_pressed;

        internal static void Frame()
        {
            GameObject hit = null;
            Camera cam = Camera.main;
            if (cam != null && Physics.Raycast(cam.ScreenPointToRay(Input.mousePosition), out RaycastHit h))
            {
                hit = h.collider.gameObject;
            }
            if (s_over != hit)
            {
                Send(s_over, "OnMouseExit");
                s_over = hit;
                Send(hit, "OnMouseEnter");
            }
            Send(hit, "OnMouseOver");
            if (Input.GetMouseButtonDown(0))
            {
                s_pressed = hit;
                Send(hit, "OnMouseDown");
            }
            else if (Input.GetMouseButton(0))
            {
                Send(s_pressed, "OnMouseDrag");
            }
            if (Input.GetMouseButtonUp(0) && s_pressed != null)
            {
                Send(s_pressed, "OnMouseUp");
                if (hit == s_pressed)
                {
                    Send(hit, "OnMouseUpAsButton");
                }
                s_pressed = null;
            }
        }

        static void Send(GameObject go, string message)
        {
            if (go != null)
            {
                go.SendMessage(message);
            }
        }
    }
}
