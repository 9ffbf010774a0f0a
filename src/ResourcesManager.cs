using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.ResourceManagement.AsyncOperations;

/// <summary>
/// Owns the two asset loaders and the Addressables caches that AddressableLoader fills.
/// `loader` serves game content: Resources by default, the Addressables preload when
/// Define.UseAddressables is set. `resourcesLoader` always serves the assets built into the app.
/// </summary>
public class ResourcesManager
{
    public static readonly ResourcesManager Instance = new ResourcesManager();

    public class GroupConfig
    {
        // Replaces '/' of a folder path to form its group name. "/" keeps group names equal to
        // folder paths, which is how the Addressables here name their groups.
        public string m_groupSpecialKeyword = "/";
        // Sprites under this folder come from the atlas "<their folder>.spriteatlas", so
        // "Image/UI/<atlas>/<name>.png" (BaseAssetsLoader.GetUISprite) is found in
        // "Image/UI/<atlas>.spriteatlas".
        public string m_spriteFolderName = "Image/UI/";
    }

    public GroupConfig m_groupConfig = new GroupConfig();

    public readonly ResourcesLoader resourcesLoader;
    private AddressableLoader m_addressableLoader;

    public BaseAssetsLoader loader
    {
        get
        {
            if (!Define.UseAddressables)
            {
                return resourcesLoader;
            }
            if (m_addressableLoader == null)
            {
                m_addressableLoader = new AddressableLoader(this);
            }
            return m_addressableLoader;
        }
    }

    // Preloaded assets by (resource type, address); the not-destroy ones live for the session.
    public Dictionary<Type, Dictionary<string, UnityEngine.Object>> m_assetsCache = new Dictionary<Type, Dictionary<string, UnityEngine.Object>>();
    public Dictionary<Type, Dictionary<string, UnityEngine.Object>> m_notDestroyAssetsCache = new Dictionary<Type, Dictionary<string, UnityEngine.Object>>();
    public Dictionary<string, AsyncOperationHandle> m_assetsCacheHandle = new Dictionary<string, AsyncOperationHandle>();
    public Dictionary<string, AsyncOperationHandle> m_notDestroyAssetsCacheHandle = new Dictionary<string, AsyncOperationHandle>();
    // Lua sources by address "<Define.luaTxtDirName>/<path>.lua.txt", kept by one handle.
    public Dictionary<string, TextAsset> m_luaTextAssetCache = new Dictionary<string, TextAsset>();
    public AsyncOperationHandle<IList<TextAsset>> m_luaTextAssetsCacheHandle;

    // Handles only come from the Addressables loader, even after the setting was turned off.
    private BaseAssetsLoader Releaser
    {
        get { return (BaseAssetsLoader)m_addressableLoader ?? resourcesLoader; }
    }

    private ResourcesManager()
    {
        resourcesLoader = new ResourcesLoader(this);
    }

    /// <summary>
    /// The group of an asset is its folder ("Prefab/UI/Bag.prefab" gives "Prefab/UI" with '/'
    /// replaced by the keyword). A folder path or a group name is returned as its own group.
    /// </summary>
    public string GetGroupName(string assetPath)
    {
        string folder = assetPath;
        int slash = assetPath.LastIndexOf('/');
        if (slash >= 0 && assetPath.IndexOf('.', slash) >= 0)
        {
            folder = assetPath.Substring(0, slash);
        }
        return folder.Replace("/", m_groupConfig.m_groupSpecialKeyword);
    }

    /// <summary>
    /// Caches the asset under the location's type and under its own class and that class's bases
    /// (a Texture2D is also found as a Texture, a Spine asset listed as Object as its own class),
    /// so the typed getters find it.
    /// </summary>
    public void AddAssetToCache(Type type, string key, UnityEngine.Object asset, bool notDestroy)
    {
        var cache = notDestroy ? m_notDestroyAssetsCache : m_assetsCache;
        AddToCache(cache, type, key, asset);
        for (Type t = asset == null ? null : asset.GetType(); t != null && t != typeof(UnityEngine.Object); t = t.BaseType)
        {
            AddToCache(cache, t, key, asset);
        }
    }

    private static void AddToCache(Dictionary<Type, Dictionary<string, UnityEngine.Object>> cache, Type type, string key, UnityEngine.Object asset)
    {
        if (!cache.TryGetValue(type, out var dic))
        {
            dic = new Dictionary<string, UnityEngine.Object>();
            cache.Add(type, dic);
        }
        dic[key] = asset;
    }

    public void ClearAllResources()
    {
        ReleaseAll(m_assetsCache, m_assetsCacheHandle);
    }

    public void ClearAllNotDestroyResources()
    {
        ReleaseAll(m_notDestroyAssetsCache, m_notDestroyAssetsCacheHandle);
    }

    public void ClearAllLuaText()
    {
        if (m_luaTextAssetCache.Count > 0)
        {
            var handles = new Dictionary<string, AsyncOperationHandle> { { Define.luaTxtDirName, m_luaTextAssetsCacheHandle } };
            Releaser.ReleaseResources(new Dictionary<Type, Dictionary<string, AsyncOperationHandle>> { { typeof(TextAsset), handles } });
        }
        m_luaTextAssetCache.Clear();
        m_luaTextAssetsCacheHandle = default;
    }

    // Releases each handle once, filed under the type its asset is cached as, then forgets them.
    private void ReleaseAll(Dictionary<Type, Dictionary<string, UnityEngine.Object>> cache, Dictionary<string, AsyncOperationHandle> handles)
    {
        var byType = new Dictionary<Type, Dictionary<string, AsyncOperationHandle>>();
        foreach (var pair in handles)
        {
            Type type = typeof(UnityEngine.Object);
            foreach (var typed in cache)
            {
                if (typed.Value.ContainsKey(pair.Key))
                {
                    type = typed.Key;
                    break;
                }
            }
            if (!byType.TryGetValue(type, out var dic))
            {
                dic = new Dictionary<string, AsyncOperationHandle>();
                byType.Add(type, dic);
            }
            dic[pair.Key] = pair.Value;
        }
        if (byType.Count > 0)
        {
            Releaser.ReleaseResources(byType);
        }
        cache.Clear();
        handles.Clear();
    }
}
