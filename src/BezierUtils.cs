using UnityEngine;

public static class BezierUtils
{
    /// <summary>
    /// Samples the quadratic Bezier from start through control to end at t = 1/count .. 1, so
    /// the last of the `count` points is `end` (the start itself is not included).
    /// </summary>
    public static Vector3[] GetBeizerList(Vector3 start, Vector3 control, Vector3 end, int count)
    {
        var points = new Vector3[count];
        for (int i = 0; i < count; i++)
        {
            float t = (i + 1) / (float)count;
            float u = 1 - t;
            points[i] = start * (u * u) + control * (2 * u * t) + end * (t * t);
        }
        return points;
    }
}
