using System;
using UnityEngine;

public enum ScreenAdjustMode
{
    M_16_9,
    M_16_12,
    M_Other
}

/// <summary>
/// The screen's ratio bucket, read from Screen.width/height each time, which chooses the
/// "...169" / "...1612" variant of a UI view.
/// </summary>
public class ScreenAutoAdjust
{
    public static readonly ScreenAutoAdjust Instance = new ScreenAutoAdjust();

    public ScreenAdjustMode mode
    {
        get
        {
            float w = Math.Max(Screen.width, Screen.height);
            float h = Math.Min(Screen.width, Screen.height);
            if (h <= 0)
            {
                return ScreenAdjustMode.M_Other;
            }
            float ratio = w / h;
            if (Math.Abs(ratio - 16f / 9f) < 0.02f)
            {
                return ScreenAdjustMode.M_16_9;
            }
            if (Math.Abs(ratio - 16f / 12f) < 0.02f)
            {
                return ScreenAdjustMode.M_16_12;
            }
            return ScreenAdjustMode.M_Other;
        }
    }
}
