// Stand-in for Unity's RectTransformUtility (screen <-> rect conversions): plain, not the engine.
namespace UnityEngine
{
    // A null camera means a Screen Space Overlay canvas: the screen pixel (x, y) is the world point (x, y), seen along
    // +z. With a camera, the point is projected through it (Camera.WorldToScreenPoint / ScreenPointToRay).
    public static class RectTransformUtility
    {
        public static Vector2 WorldToScreenPoint(Camera cam, Vector3 worldPoint)
        {
            return cam == null ? new Vector2(worldPoint.x, worldPoint.y) : (Vector2)cam.WorldToScreenPoint(worldPoint);
        }

        // Where the ray through the screen point meets the plane of the rect; false when it runs parallel to it.
        public static bool ScreenPointToWorldPointInRectangle(RectTransform rect, Vector2 screenPoint, Camera cam, out Vector3 worldPoint)
        {
            worldPoint = Vector3.zero;
            Ray ray = cam == null ? new Ray(new Vector3(screenPoint.x, screenPoint.y, 0f), Vector3.forward) : cam.ScreenPointToRay(screenPoint);
            Vector3 normal = rect.rotation * Vector3.forward;
            float along = Vector3.Dot(normal, ray.direction);
            if (Mathf.Abs(along) < 1e-6f)
            {
                return false;
            }
            float t = Vector3.Dot(normal, rect.position - ray.origin) / along;
            worldPoint = ray.origin + ray.direction * t;
            return true;
        }

        // The point in the rect's own space (its pivot is the origin).
        public static bool ScreenPointToLocalPointInRectangle(RectTransform rect, Vector2 screenPoint, Camera cam, out Vector2 localPoint)
        {
            localPoint = Vector2.zero;
            Vector3 world;
            if (!ScreenPointToWorldPointInRectangle(rect, screenPoint, cam, out world))
            {
                return false;
            }
            localPoint = rect.WorldToLocal(world);
            return true;
        }

        internal static bool RectangleContainsScreenPoint(RectTransform rect, Vector2 screenPoint)
        {
            Vector2 p;
            if (!ScreenPointToLocalPointInRectangle(rect, screenPoint, null, out p))
            {
                return false;
            }
            Rect r = rect.rect;
            return p.x >= r.x && p.x <= r.x + r.width && p.y >= r.y && p.y <= r.y + r.height;
        }
    }
}
