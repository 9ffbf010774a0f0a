// Stand-in for the UGUI HUD Text asset (bl_UHTUtils, bl_HUDText, bl_Guidance): plain, not the asset.
using UnityEngine;

public static class bl_UHTUtils
{
    public static bl_HUDText GetHUDText { get; set; }
}

public class bl_HUDText : MonoBehaviour
{
}

public enum bl_Guidance
{
    Up,
    Down,
    Left,
    Right,
    LeftUp,
    RightUp,
    LeftDown,
    RightDown,
}
