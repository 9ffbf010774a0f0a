using UnityEngine;

public struct UITabPageData
{
    public string tabPrefab;
    public string tabScript;

    /// <summary>
    /// Copying this struct copies only the array reference, so the copies share the pages.
    /// </summary>
    public UITabPagePageData[] list;
}

public struct UITabPagePageData
{
    public string text;
    public string prefab;
    public string script;
}
