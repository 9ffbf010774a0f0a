// Stand-in for Unity's immediate-mode GUI (GUI, GUIUtility): plain, not the engine; draws are recorded, not rendered.
using System.Collections.Generic;

namespace UnityEngine
{
    public static class GUI
    {
        public struct DrawCall
        {
            public Rect position;
            public Texture image;
            public string text;
            public Color color;
            public Matrix4x4 matrix;
        }

        // Stand-in only: what DrawTexture and Label were asked to draw in the current frame (cleared as a frame starts).
        public static readonly List<DrawCall> drawCalls = new List<DrawCall>();

        public static Color color = Color.white;
        public static Color contentColor = Color.white;
        public static Matrix4x4 matrix = Matrix4x4.identity;

        static GUI()
        {
            Player.EarlyFrame += drawCalls.Clear;
        }

        public static void DrawTexture(Rect position, Texture image)
        {
            drawCalls.Add(new DrawCall { position = position, image = image, color = color, matrix = matrix });
        }

        public static void Label(Rect position, string text)
        {
            drawCalls.Add(new DrawCall { position = position, text = text, color = color, matrix = matrix });
        }
    }

    public static class GUIUtility
    {
        // Both put their transform after the current GUI.matrix.
        public static void ScaleAroundPivot(Vector2 scale, Vector2 pivotPoint)
        {
            AroundPivot(Quaternion.identity, new Vector3(scale.x, scale.y, 1), pivotPoint);
        }

        public static void RotateAroundPivot(float angle, Vector2 pivotPoint)
        {
            AroundPivot(Quaternion.Euler(0, 0, angle), Vector3.one, pivotPoint);
        }

        static void AroundPivot(Quaternion r, Vector3 s, Vector2 pivot)
        {
            GUI.matrix = Matrix4x4.TRS(pivot, r, s) * Matrix4x4.TRS(-(Vector3)pivot, Quaternion.identity, Vector3.one) * GUI.matrix;
        }
    }
}
