/*
 * Resets this UI element's anchored position to the origin when it wakes.
 */
using UnityEngine;

public class UIPage : MonoBehaviour
{
    private void Awake()
    {
        gameObject.GetComponent<RectTransform>().anchoredPosition = Vector2.zero;
    }
}
