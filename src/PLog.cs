/*
 * Writes an error to the Unity log, prefixed with "[PLog]".
 */
using UnityEngine;

public static class PLog
{
    public static void LogError(string _msg)
    {
        Debug.LogError("[PLog] " + _msg);
    }
}
