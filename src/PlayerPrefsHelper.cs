using UnityEngine;

public static class PlayerPrefsHelper
{
    /// <summary>0 when the key is missing.</summary>
    public static int GetInt(string _key)
    {
        return PlayerPrefs.GetInt(_key, 0);
    }

    public static void SetInt(string _key, int _value)
    {
        PlayerPrefs.SetInt(_key, _value);
    }
}
