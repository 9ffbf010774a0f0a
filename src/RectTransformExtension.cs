/*
 * Resizes a RectTransform through sizeDelta, which equals the size only when the anchors do not
 * stretch, and shifts a point between pivots.
 */
using UnityEngine;

public static class RectTransformExtension
{
    public static void SetWidth(this RectTransform host, float value)
    {
        host.sizeDelta = new Vector2(value, host.sizeDelta.y);
    }

    public static void SetHeight(this RectTransform host, float value)
    {
        host.sizeDelta = new Vector2(host.sizeDelta.x, value);
    }

    /// <summary>
    /// E.g. a 100x50 rect with pivot (0.5,0.5) and a target pivot of (0,0) gives an offset of
    /// (-50,-25), so (10,10) becomes (60,35).
    /// </summary>
    public static Vector2 GetPositionInPivot(this RectTransform host, Vector2 position, Vector2 pivot)
    {
        var pdlt = pivot - host.pivot;
        var rect = host.rect;
        var diffvec = new Vector2(rect.size.x * pdlt.x, rect.size.y * pdlt.y);

        return position - diffvec;
    }
}
