/*
 * Scrolls a ScrollRect so that a point in its content lands at a chosen point of the viewport.
 * ScrollP2P does the math on normalizedPosition. Each ScrollT2 method first maps a RectTransform's
 * world position into content coordinates, through screen space with a null camera and then
 * GetPositionInPivot with pivot (0,0). It then picks the viewport target: the centre or one of the
 * four corners.
 */
using UnityEngine;
using UnityEngine.UI;

public static class ScrollRectExtensions
{
    /// <summary>
    /// Identity rotation, used as the comparison value in CheckRectTransform.
    /// </summary>
    private static Quaternion _zero = Quaternion.Euler(Vector3.zero);

    private static Vector2 _half = new Vector2(0.5f, 0.5f);

    private static bool CheckRectTransform(RectTransform rtf)
    {
        // Returns true only for a centred anchor and pivot, no rotation and unit scale.
        if (rtf.anchorMin != _half || rtf.anchorMax != _half || rtf.pivot != _half || rtf.rotation != _zero || rtf.localScale != Vector3.one)
        {
            return false;
        }

        return true;
    }

    public static void ScrollP2P(this ScrollRect host, Vector2 movePos, Vector2 toPos)
    {
        // Scrollable range on each axis: content size minus viewport size.
        var size = host.content.rect.size - host.viewport.rect.size; 
        Vector2 offset = -movePos + toPos;
        Vector2 value;
        // With no range on either axis, for example when the content is the same size as the
        // viewport, the position is set to zero.
        if (size == Vector2.zero)
        {
            value = Vector2.zero;
        }
        else
        {
            // Example: content 1000 high and viewport 400 give a range of 600; moving y 500 to
            // target y 200 gives offset -300 and value 300/600 = 0.5.
            value = -offset / size;
        }

        // Clamping turns targets beyond the ends into 0 or 1, so the content stops at its edge
        // instead of overshooting.
        host.normalizedPosition = new Vector2(Mathf.Clamp(value.x, 0, 1), Mathf.Clamp(value.y, 0, 1));
    }

    public static void ScrollT2P(this ScrollRect host, RectTransform moveRtf, Vector2 toPos)
    {
        // A null camera matches a Screen Space - Overlay canvas.
        Vector2 screenMove = RectTransformUtility.WorldToScreenPoint(null, moveRtf.transform.position);
        RectTransformUtility.ScreenPointToLocalPointInRectangle(host.content, screenMove, null, out Vector2 content_movePos);

        Vector2 movePos = RectTransformExtension.GetPositionInPivot(host.content, content_movePos, Vector2.zero);
        host.ScrollP2P(movePos, toPos);
    }
    
    public static void ScrollT2C(this ScrollRect host, RectTransform moveRtf)
    {
        Vector2 screenMove = RectTransformUtility.WorldToScreenPoint(null, moveRtf.transform.position);
        RectTransformUtility.ScreenPointToLocalPointInRectangle(host.content, screenMove, null, out Vector2 content_movePos);

        Vector2 movePos = RectTransformExtension.GetPositionInPivot(host.content, content_movePos, Vector2.zero);
        // The target is half the viewport size, for example (400, 300) for an 800 by 600 viewport.
        host.ScrollP2P(movePos, host.viewport.rect.size * 0.5f);
    }

    public static void ScrollT2TL(this ScrollRect host, RectTransform moveRtf)
    {
        Vector2 screenMove = RectTransformUtility.WorldToScreenPoint(null, moveRtf.transform.position);
        RectTransformUtility.ScreenPointToLocalPointInRectangle(host.content, screenMove, null, out Vector2 content_movePos);

        Vector2 movePos = RectTransformExtension.GetPositionInPivot(host.content, content_movePos, Vector2.zero);
        // Scaling by (0,1) gives (0, height), the top-left corner when the viewport origin is
        // bottom-left. The other corner methods use (1,1), (0,0) and (1,0).
        host.ScrollP2P(movePos, Vector2.Scale(host.viewport.rect.size, new Vector2(0, 1)));
    }

    public static void ScrollT2TR(this ScrollRect host, RectTransform moveRtf)
    {
        Vector2 screenMove = RectTransformUtility.WorldToScreenPoint(null, moveRtf.transform.position);
        RectTransformUtility.ScreenPointToLocalPointInRectangle(host.content, screenMove, null, out Vector2 content_movePos);

        Vector2 movePos = RectTransformExtension.GetPositionInPivot(host.content, content_movePos, Vector2.zero);
        host.ScrollP2P(movePos, Vector2.Scale(host.viewport.rect.size, new Vector2(1, 1)));
    }

    public static void ScrollT2BL(this ScrollRect host, RectTransform moveRtf)
    {
        Vector2 screenMove = RectTransformUtility.WorldToScreenPoint(null, moveRtf.transform.position);
        RectTransformUtility.ScreenPointToLocalPointInRectangle(host.content, screenMove, null, out Vector2 content_movePos);

        Vector2 movePos = RectTransformExtension.GetPositionInPivot(host.content, content_movePos, Vector2.zero);
        host.ScrollP2P(movePos, Vector2.Scale(host.viewport.rect.size, new Vector2(0, 0)));
    }

    public static void ScrollT2BR(this ScrollRect host, RectTransform moveRtf)
    {
        Vector2 screenMove = RectTransformUtility.WorldToScreenPoint(null, moveRtf.transform.position);
        RectTransformUtility.ScreenPointToLocalPointInRectangle(host.content, screenMove, null, out Vector2 content_movePos);

        Vector2 movePos = RectTransformExtension.GetPositionInPivot(host.content, content_movePos, Vector2.zero);
        host.ScrollP2P(movePos, Vector2.Scale(host.viewport.rect.size, new Vector2(1, 0)));
    }
}
