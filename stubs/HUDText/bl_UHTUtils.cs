// Stand-in for the UGUI HUD Text asset (bl_UHTUtils, BlHUDText, bl_Guidance): plain, not the asset.
using UnityEngine;

public static class bl_UHTUtils
{
    public static BlHUDText GetHUDText { get; set; }
}

public class BlHUDText : MonoBehaviour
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
