/*
 * Makes the Image ignore pointer hits on pixels whose alpha is below 0.1, so clicks follow the
 * sprite's visible shape.
 */
using UnityEngine;
using UnityEngine.UI;

[RequireComponent(typeof(Image))]
public class PolygonTouchImage : MonoBehaviour
{
    public Image image;

    private void Awake()
    {
        image = GetComponent<Image>();
        image.alphaHitTestMinimumThreshold = 0.1f;
    }
}
