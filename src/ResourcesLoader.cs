/*
 * Loads assets synchronously from Unity's Resources folders, prepending m_pathPrefix and dropping
 * the file extension, since Resources.Load takes extension-less paths. The batch and Lua preload
 * methods load nothing and only invoke their callbacks at once, and release is empty.
 */
using System.Collections.Generic;
using UnityEngine.ResourceManagement.AsyncOperations;
using System;
using UnityEngine;

/**资源加载器*/
public class ResourcesLoader : BaseAssetsLoader
{
    public ResourcesLoader(ResourcesManager resourcesManager, string pathPrefix = null)
        : base(resourcesManager, pathPrefix)
    {
    }

    public override void LoadResourcesByArr(List<string> assetPathList, StartLoadCallback startLoadCallback, ElementCompletedCallback elementCompletedCallback, AllCompletedCallback allCompletedCallback, bool notDestroy = false)
    {
        if (startLoadCallback != null)
        {
            // The start callback is given a count of 0, and elementCompletedCallback is never
            // invoked.
            startLoadCallback(0);
        }

        if (allCompletedCallback != null)
        {
            allCompletedCallback();
        }
    }

    public override void LoadLuaTextAsset(ElementCompletedCallback elementCompletedCallback, AllCompletedCallback allCompletedCallback)
    {
        if (allCompletedCallback != null)
        {
            allCompletedCallback();
        }
    }

    public override void ReleaseResources(Dictionary<Type, Dictionary<string, AsyncOperationHandle>> resourcesHandleDic)
    {
    }

    public override UnityEngine.Object LoadResources(string assetPath, Type type)
    {
        // For example, with prefix "Res/", "ui/icon.png" becomes "Res/ui/icon".
        assetPath = m_pathPrefix + DeleteFormat(assetPath);
        UnityEngine.Object asset = Resources.Load(assetPath, type);
        if (asset == null)
        {
            Debug.LogWarning("企图获取空资源[R] -> type:" + type.FullName + "    path:" + assetPath);
            return null;
        }
        return asset;
    }

    public override bool CheckResources(string assetPath, Type type)
    {
        assetPath = m_pathPrefix + DeleteFormat(assetPath);
        // Existence is tested by actually loading the asset.
        UnityEngine.Object asset = Resources.Load(assetPath, type);
        return asset != null;
    }

    public override TextAsset LoadLua(string luaPath)
    {
        // For luaPath "main", the path ends in "/main.lua.txt", and DeleteFormat strips only
        // ".txt", so "main.lua" is loaded.
        var path =  Define.luaTxtDirName + "/" +luaPath + ".lua.txt";
        return Resources.Load(m_pathPrefix + DeleteFormat(path), typeof(TextAsset)) as TextAsset;
    }

    public override Sprite LoadSpriteRawPath(string assetPath)
    {
        return LoadResources(assetPath, typeSprite) as Sprite;
    }

    /**删除字符串后缀名*/
    public string DeleteFormat(string fullPath)
    {
        // Only the text after the last dot is cut, so a dot inside a folder name is cut too when
        // the file has no extension.
        int sufixIndex = fullPath.LastIndexOf('.');
        if (sufixIndex == -1)
        {
            return fullPath;
        }
        return fullPath.Substring(0, sufixIndex);
    }
}
