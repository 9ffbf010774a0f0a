using UnityEngine;

/// <summary>Debug logs that only show with Define.DebugMode.</summary>
public static class DebugEx
{
    public static void Log(object _msg)
    {
        if (Define.DebugMode)
        {
            Debug.Log(_msg);
        }
    }
}
