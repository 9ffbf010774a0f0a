/*
 * Loads Unity Addressables assets in two asynchronous stages and serves them from the resources
 * manager's caches. A request first maps each asset path to a group name, fetches each group's
 * resource locations, and builds a group, type and key table. For a general request, keys already
 * cached are then dropped, and the remaining groups load one after another while all types inside
 * a group load at once. Progress reaches the caller through the start, per-element and
 * all-completed callbacks, counted in integer slots of a shared counter dictionary. Two busy flags
 * allow one request at a time, because the table, callbacks and handle map are instance state that
 * every stage shares.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.AddressableAssets;
using UnityEngine.ResourceManagement.AsyncOperations;
using UnityEngine.U2D;

public class AddressableLoader : BaseAssetsLoader
{
    //资源组名列表是否正在加载
    private bool m_isLoadingGroupList = false;
    //资源列表中的资源是否正在加载
    private bool m_isLoadingAssets = false;

    private static int m_assetsLoadTaskSize = 2; // 每次加载数量
    private static int m_curAssetsLoadTaskCount = 0; // 当前正在加载的数量

    //加载开始时调用
    private StartLoadCallback m_startLoadCallback;
    //加载一个资源完成时调用
    private ElementCompletedCallback m_elementCompletedCallback;
    //加载整个资源列表完成时调用
    private AllCompletedCallback m_allCompletedCallback;
    //获取所有资源的完整名列表委托
    private GetFullAddressableNameDicCallback m_GetFullAddressableNameDicCallback;
    //是否不销毁
    private bool m_notDestroy;

    //加载组名资源列表的次数(用于判断是否加载完毕组名资源列表)
    private int m_loadGroupFinishedCount = 0;

    //加载所有资源时的临时key数据
    private Dictionary<int, int> m_loadCountDataArray = new Dictionary<int, int>();
    //准备加载所有资源时的临时key数据
    private Dictionary<int, int> m_loadStartedCountDataArray = new Dictionary<int, int>();
    //m_loadCountDataArray 最后一个key
    private int m_lastLoadCountDataIdx = Int32.MinValue;

    //资源句柄List[不可Release的那种资源]
    private Dictionary<Type, Dictionary<string, System.Object>> m_resourcesHandleList;

    //组名列表
    private List<string> m_groupNameList = new List<string>();
    //获取所有资源的完整名列表
    private Dictionary<string, Dictionary<Type, List<string>>> m_fullAddressableNameDic = new Dictionary<string, Dictionary<Type, List<string>>>();

    public delegate void GetFullAddressableNameDicCallback();
    /// <summary>
    /// Fired once per type, after every key of that type has been counted; the group stage counts
    /// these calls against its number of types.
    /// </summary>
    public delegate void LoadAllAssetsCallback();
    /// <summary>
    /// Receives the key and the Addressables operation handle, boxed as object, for one asset that
    /// was loaded or already held.
    /// </summary>
    public delegate void LoadOneAssetCallback(string name, System.Object resourcesHandle);

    public AddressableLoader(ResourcesManager resourcesManager, string pathPrefix = null) : base(resourcesManager, pathPrefix)
    {

    }

    /// <summary>
    /// Starts a general load: the paths only select groups, and every asset in those groups is
    /// loaded, not just the listed paths. The method returns before any asset loads, unless no
    /// group name is found.
    /// </summary>
    public override void LoadResourcesByArr(List<string> assetPathList, StartLoadCallback startLoadCallback, ElementCompletedCallback elementCompletedCallback, AllCompletedCallback allCompletedCallback, bool notDestroy = false)
    {
        // A request is refused until the previous one has completed, since they share the lists
        // and callbacks below.
        if (m_isLoadingGroupList || m_isLoadingAssets)
        {
            Debug.LogError("!m_isLoadingGroupList. 正在加载资源列表中");
            return;
        }

        // The group flag is cleared when the location stage ends; the asset flag is cleared only
        // by the wrapped all-completed callback below.
        m_isLoadingGroupList = true;
        m_isLoadingAssets = true;

        m_startLoadCallback = startLoadCallback;
        m_elementCompletedCallback = elementCompletedCallback;
        // The busy flag clears before the caller's callback, so the caller can chain a request.
        m_allCompletedCallback = delegate { m_isLoadingAssets = false; allCompletedCallback?.Invoke(); };
        // Runs once the location table is complete, to filter it and start the asset chain.
        m_GetFullAddressableNameDicCallback = OnLoadResourcesByArrGetFullAddressableNameListCompleted;
        m_notDestroy = notDestroy;

        GetFullAddressableNameList(ref assetPathList);
    }

    //当加载资源列表时，获取完整资源名列表已完成
    private void OnLoadResourcesByArrGetFullAddressableNameListCompleted()
    {
        //过滤出原始资源(不在 原始资源缓存或不可释放资源缓存 列表中的资源)
        List<string> groupNameList = m_fullAddressableNameDic.Keys.ToList();

        // The keys are copied with ToList so entries can be removed while looping, and each loop
        // runs backwards so RemoveAt does not shift unvisited items.
        for (int j = groupNameList.Count - 1; j >= 0; j--)
        {
            string groupName = groupNameList[j];

            List<Type> typeList = m_fullAddressableNameDic[groupName].Keys.ToList();
            for (int i = typeList.Count - 1; i >= 0; i--)
            {
                Type type = typeList[i];

                List<string> nameList = m_fullAddressableNameDic[groupName][type];
                for (int k = nameList.Count - 1; k >= 0; k--)
                {
                    string name = nameList[k];
                    // A key counts as loaded if the same type's releasable cache or not-destroy
                    // cache already holds it under that name.
                    if (
                        (m_resourcesManager.m_assetsCache.ContainsKey(type) && m_resourcesManager.m_assetsCache[type].ContainsKey(name))
                        || (m_resourcesManager.m_notDestroyAssetsCache.ContainsKey(type) && m_resourcesManager.m_notDestroyAssetsCache[type].ContainsKey(name)))
                    {
                        // An emptied type list is removed, and an emptied group too. This keeps
                        // the position-based group walk from visiting groups with nothing to load.
                        m_fullAddressableNameDic[groupName][type].RemoveAt(k);
                        if (m_fullAddressableNameDic[groupName][type].Count == 0)
                        {
                            m_fullAddressableNameDic[groupName].Remove(type);

                            if (m_fullAddressableNameDic[groupName].Count == 0)
                            {
                                m_fullAddressableNameDic.Remove(groupName);
                            }
                        }

                        continue;
                    }
                }
            }
        }

        // The total covers only keys that still need work, for example 2 sprites plus 1 clip gives
        // 3. It is the denominator in every element progress report.
        int totalAssetsCount = 0;
        foreach (KeyValuePair<string, Dictionary<Type, List<string>>> valuePairs1 in m_fullAddressableNameDic)
        {
            foreach (KeyValuePair<Type, List<string>> valuePairs2 in valuePairs1.Value)
            {
                totalAssetsCount += valuePairs2.Value.Count;
            }
        }

        // The start callback gets the filtered count, which can be smaller than the number of
        // assets in the groups.
        m_startLoadCallback?.Invoke(totalAssetsCount);

        // When everything is already cached, the request completes at once and no counter slot is
        // allocated.
        if (totalAssetsCount == 0)
        {
            m_allCompletedCallback?.Invoke();
            return;
        }

        // Allocates the request-wide counter slot. Keys come from a running index that starts at
        // Int32.MinValue and wraps back to it on reaching Int32.MaxValue, so Int32.MaxValue itself
        // is never used as a key.
        m_loadCountDataArray.Add(m_lastLoadCountDataIdx, 0);
        int countDataIdx = m_lastLoadCountDataIdx;

        m_lastLoadCountDataIdx++;
        if (m_lastLoadCountDataIdx == Int32.MaxValue)
        {
            m_lastLoadCountDataIdx = Int32.MinValue;
        }

        // A fresh map per request collects the handle for each type and key reported by the
        // loading stage.
        m_resourcesHandleList = new Dictionary<Type, Dictionary<string, System.Object>>();
        _LoadResourcesByArr(0, countDataIdx, totalAssetsCount, m_notDestroy);
    }

    //当加载资源列表时，获取完整资源名列表已完成 (递归加载)
    private void _LoadResourcesByArr(int curLoadIdx, int countDataIdx, int totalAssetsCount, bool notDestroy = false)
    {
        // Groups are picked by position in the dictionary, so the group dictionary must not change
        // while this chain runs; a new request is refused until the chain has completed.
        KeyValuePair<string, Dictionary<Type, List<string>>> groupNameValuePair = m_fullAddressableNameDic.ElementAt(curLoadIdx);
        string groupName = groupNameValuePair.Key;

        // This slot counts finished types in the current group, separately from the request-wide
        // element counter.
        m_loadCountDataArray.Add(m_lastLoadCountDataIdx, 0);
        int dataIdx = m_lastLoadCountDataIdx;

        m_lastLoadCountDataIdx++;
        if(m_lastLoadCountDataIdx == Int32.MaxValue)
        {
            m_lastLoadCountDataIdx = Int32.MinValue;
        }

        Dictionary<Type, List<string>> typeNameDic = groupNameValuePair.Value;
        // A group with no types finishes at once, moving on to the next position or completing the
        // request.
        if (typeNameDic.Count == 0)
        {
            //资源组中资源已加载完成
            if (curLoadIdx == m_fullAddressableNameDic.Count - 1)
            {
                m_allCompletedCallback?.Invoke();
            }
            else
            {
                this._LoadResourcesByArr(curLoadIdx + 1, countDataIdx, totalAssetsCount, notDestroy);
            }
            return;
        }

        // Every type in the group starts loading here without waiting; only the next group waits,
        // through the type-finished callback below.
        foreach (KeyValuePair<Type, List<string>> valuePair in typeNameDic)
        {
            Type type = valuePair.Key;

            List<string> nameList = valuePair.Value;

            // Shared by all keys of this type: it records the handle and advances the request-wide
            // counter. With 3 assets the caller sees (1,3), (2,3) and (3,3) in completion order.
            LoadOneAssetCallback loadOneAssetCallback = delegate (string name, object resourcesHandle)
            {
                if (!m_resourcesHandleList.ContainsKey(type))
                {
                    m_resourcesHandleList.Add(type, new Dictionary<string, object>());
                }
                m_resourcesHandleList[type][name] = resourcesHandle;

                int loadCount = ++m_loadCountDataArray[countDataIdx];

                m_elementCompletedCallback?.Invoke(loadCount, totalAssetsCount);
            };

            // Example: a group with Sprite [a, b] and AudioClip [c] has 2 types. The sprite slot
            // reaches 2 and fires this once; the clip slot reaches 1 and fires it again. The group
            // slot then equals 2 and the chain advances.
            LoadAllAssetsCallback loadAllAssetsCallback = delegate
            {
                int loadCount = ++m_loadCountDataArray[dataIdx];

                if (loadCount == typeNameDic.Count)
                {
                    // The last position completes the whole request; any other position recurses
                    // into the next group from inside an asset completion.
                    if (curLoadIdx == m_fullAddressableNameDic.Count - 1)
                    {
                        m_allCompletedCallback?.Invoke();
                    }
                    else
                    {
                        this._LoadResourcesByArr(curLoadIdx + 1, countDataIdx, totalAssetsCount, notDestroy);
                    }
                }
            };

            //根据资源类型调用不同加载方法
            if (type == typeof(Sprite))// 图片
            {
                // Types are matched exactly against the listed classes, so the generic argument
                // passed to LoadAssetAsync matches the location's resource type.
                __LoadResourcesByArr<Sprite>(type, nameList, loadOneAssetCallback, loadAllAssetsCallback, notDestroy);
            }
            else if (type == typeof(Texture2D)) // 图片
            {
                __LoadResourcesByArr<Texture2D>(type, nameList, loadOneAssetCallback, loadAllAssetsCallback, notDestroy);
            }
            else if (type == typeof(AudioClip))//音效资源
            {
                __LoadResourcesByArr<AudioClip>(type, nameList, loadOneAssetCallback, loadAllAssetsCallback, notDestroy);
            }
            else if (type == typeof(TextAsset)) //TextAsset格式
            {
                __LoadResourcesByArr<TextAsset>(type, nameList, loadOneAssetCallback, loadAllAssetsCallback, notDestroy);
            }
            else if (type == typeof(AnimationClip))//animation格式
            {
                __LoadResourcesByArr<AnimationClip>(type, nameList, loadOneAssetCallback, loadAllAssetsCallback, notDestroy);
            }
            else if (type == typeof(RuntimeAnimatorController))//animationController格式
            {
                __LoadResourcesByArr<RuntimeAnimatorController>(type, nameList, loadOneAssetCallback, loadAllAssetsCallback, notDestroy);
            }
            else if (type == typeof(SpriteAtlas))
            {
                __LoadResourcesByArr<SpriteAtlas>(type, nameList, loadOneAssetCallback, loadAllAssetsCallback, notDestroy);
            }
            else if (type == typeof(Material))
            {
                __LoadResourcesByArr<Material>(type, nameList, loadOneAssetCallback, loadAllAssetsCallback, notDestroy);
            }
            else if (type == typeof(TMPro.TMP_FontAsset))
            {
                __LoadResourcesByArr<TMPro.TMP_FontAsset>(type, nameList, loadOneAssetCallback, loadAllAssetsCallback, notDestroy);
            }
            else if (type == typeof(Spine.Unity.AnimationReferenceAsset))
            {
                __LoadResourcesByArr<Spine.Unity.AnimationReferenceAsset>(type, nameList, loadOneAssetCallback, loadAllAssetsCallback, notDestroy);
            }
            else if (type == typeof(Spine.Unity.SpineAtlasAsset))
            {
                __LoadResourcesByArr<Spine.Unity.SpineAtlasAsset>(type, nameList, loadOneAssetCallback, loadAllAssetsCallback, notDestroy);
            }
            else if (type == typeof(Spine.Unity.SkeletonDataAsset))
            {
                __LoadResourcesByArr<Spine.Unity.SkeletonDataAsset>(type, nameList, loadOneAssetCallback, loadAllAssetsCallback, notDestroy);
            }
            else if (type == typeof(GameObject))//prefab格式
            {
                __LoadResourcesByArr<GameObject>(type, nameList, loadOneAssetCallback, loadAllAssetsCallback, notDestroy);
            }
            else if (type == typeof(Shader))
            {
                __LoadResourcesByArr<Shader>(type, nameList, loadOneAssetCallback, loadAllAssetsCallback, notDestroy);
            }
            else //剩余格式
            {
                // Any type not listed above is loaded as UnityEngine.Object, with a warning naming
                // the type.
                Debug.LogWarning("默认加载 -------->>" + type.FullName);
                __LoadResourcesByArr<UnityEngine.Object>(type, nameList, loadOneAssetCallback, loadAllAssetsCallback, notDestroy);
            }
        }
    }

    //根据资源类型加载数据
    private void __LoadResourcesByArr<T1>(Type type, List<string> keys, LoadOneAssetCallback loadOneAssetCallback, LoadAllAssetsCallback loadAllAssetsCallback, bool notDestroy = false) where T1 : UnityEngine.Object
    {
        // The per-type done count is compared with keys.Count, so every key must complete.
        int totalLoadCount = keys.Count;

        // Per-type slot: it counts keys, loaded or already held, against keys.Count.
        m_loadCountDataArray.Add(m_lastLoadCountDataIdx, 0);
        int dataIdx = m_lastLoadCountDataIdx;

        m_lastLoadCountDataIdx++;
        if (m_lastLoadCountDataIdx == Int32.MaxValue)
        {
            m_lastLoadCountDataIdx = Int32.MinValue;
        }

        // A key already held in a handle cache (listed in an earlier group too) counts as loaded
        // with that handle, so this type and its group still report done.
        Action<string, System.Object> countHeldKey = delegate (string key, System.Object handle)
        {
            int loadCount = ++m_loadCountDataArray[dataIdx];
            loadOneAssetCallback?.Invoke(key, handle);
            if (loadCount == totalLoadCount)
            {
                loadAllAssetsCallback?.Invoke();
            }
        };

        // Held keys are counted synchronously inside this loop. If every key is held, the
        // type-finished callback can fire before this method returns, and so advance the group
        // while its caller is still starting other types.
        for (int i = 0; i < keys.Count; i++)
        {
            string key = keys[i];

            // The handle caches are keyed by name alone, so the same name under another type is
            // also treated as held.
            if (m_resourcesManager.m_assetsCacheHandle.ContainsKey(key))
            {
                Debug.LogWarning("repeated. res:" + key);
                countHeldKey(key, m_resourcesManager.m_assetsCacheHandle[key]);
            }
            else if (m_resourcesManager.m_notDestroyAssetsCacheHandle.ContainsKey(key))
            {
                Debug.LogWarning("repeated 2. res:" + key);
                countHeldKey(key, m_resourcesManager.m_notDestroyAssetsCacheHandle[key]);
            }
            else
            {
                // Each key is its own async operation; completions can arrive in any order, so
                // only the counter decides when the type is done.
                Addressables.LoadAssetAsync<T1>(key).Completed += handle =>
                {
                    // The notDestroy flag chooses which asset cache receives the result and,
                    // below, which handle cache keeps the handle.
                    m_resourcesManager.AddAssetToCache(type, key, handle.Result, notDestroy);

                    if (!notDestroy)
                    {
                        // The ContainsKey guards avoid a duplicate-key exception from
                        // Dictionary.Add when another load of the same key has already stored its
                        // handle.
                        if (!m_resourcesManager.m_assetsCacheHandle.ContainsKey(key))
                        {
                            m_resourcesManager.m_assetsCacheHandle.Add(key, handle);
                        }
                    }
                    else
                    {
                        if (!m_resourcesManager.m_notDestroyAssetsCacheHandle.ContainsKey(key))
                        {
                            m_resourcesManager.m_notDestroyAssetsCacheHandle.Add(key, handle);
                        }
                    }

                    // The count is taken before the per-element callback, so that callback runs
                    // before the type-finished callback for the last key.
                    int loadCount = ++m_loadCountDataArray[dataIdx];

                    loadOneAssetCallback?.Invoke(key, handle);

                    if (loadCount == totalLoadCount)
                    {
                        loadAllAssetsCallback?.Invoke();
                    }
                };
            }
        }
    }


    //获取资源组中完整可寻址资源名列表
    private void GetFullAddressableNameList(ref List<string> addressableNameList)
    {
        //每次加载资源列表时 组名资源只需加载一次
        m_loadGroupFinishedCount = 0;

        //根据资源名列表获取资源组名列表
        m_groupNameList.Clear();
        // The order of first appearance in the path list becomes the order of groups in the
        // location table.
        for (int i = 0; i < addressableNameList.Count; i++)
        {
            // Several asset paths can share a group; each group is fetched once, and an empty
            // group name is not fetched at all.
            string groupName = m_resourcesManager.GetGroupName(addressableNameList[i]);

            if (!string.IsNullOrEmpty(groupName) && !m_groupNameList.Contains(groupName))
            {
                m_groupNameList.Add(groupName);
            }
        }

        // Cleared before any locations request starts, so results from the previous request cannot
        // mix into this one.
        m_fullAddressableNameDic.Clear();

        // With no group to fetch, the follow-up step runs at once.
        if (m_groupNameList.Count == 0)
        {
            // The follow-up runs before the group flag is cleared, against an empty table.
            m_GetFullAddressableNameDicCallback?.Invoke();
            m_isLoadingGroupList = false;
        }

        //根据组名获取资源列表
        for (int i = 0; i < m_groupNameList.Count; i++)
        {
            string groupName = m_groupNameList[i];
            if (string.IsNullOrEmpty(groupName))
            {
                continue;
            }

            // groupName is declared inside the loop, so each completion closure captures its own
            // group rather than the last one.
            Addressables.LoadResourceLocationsAsync(groupName).Completed += delegate (AsyncOperationHandle<IList<UnityEngine.ResourceManagement.ResourceLocations.IResourceLocation>> handle)
            {
                OnLoadAssetsGroupCompleted(ref groupName, ref handle);
            };
        }
    }

    //加载资源组完成时调用
    private void OnLoadAssetsGroupCompleted(ref string groupName, ref AsyncOperationHandle<IList<UnityEngine.ResourceManagement.ResourceLocations.IResourceLocation>> handle)
    {
        // Completion order across groups is not fixed; each group writes only its own entry in the
        // table.
        IList<UnityEngine.ResourceManagement.ResourceLocations.IResourceLocation> locList = handle.Result;

        if (!m_fullAddressableNameDic.ContainsKey(groupName))
        {
            m_fullAddressableNameDic.Add(groupName, new Dictionary<Type, List<string>>());
        }

        // Each location contributes its primary key under its resource type, so one group can
        // produce several type lists.
        foreach (var loc in locList)
        {
            Dictionary<Type, List<string>> typeNameDic = m_fullAddressableNameDic[groupName];
            if (!typeNameDic.ContainsKey(loc.ResourceType))
            {
                typeNameDic.Add(loc.ResourceType, new List<string>());
            }

            typeNameDic[loc.ResourceType].Add(loc.PrimaryKey);
        }

        // The locations handle is released after its keys have been copied into the table.
        Addressables.Release(handle);

        // The follow-up starts only when the number of completed groups equals the number of
        // distinct groups requested.
        m_loadGroupFinishedCount++;
        if (m_loadGroupFinishedCount == m_groupNameList.Count)
        {
            Debug.Log("m_loadGroupFinishedCount == m_groupNameList.Count. m_loadGroupFinishedCount:" + m_loadGroupFinishedCount);

            m_GetFullAddressableNameDicCallback?.Invoke();
            m_isLoadingGroupList = false;
        }
    }

    /// <summary>
    /// Loads every TextAsset in the Lua group into the Lua cache, with element progress but no
    /// start callback and no check against existing caches.
    /// </summary>
    public override void LoadLuaTextAsset(ElementCompletedCallback elementCompletedCallback, AllCompletedCallback allCompletedCallback)
    {
        if (m_isLoadingGroupList || m_isLoadingAssets)
        {
            Debug.LogError("!m_isLoadingGroupList. 正在加载资源列表中");
            return;
        }

        m_isLoadingGroupList = true;
        m_isLoadingAssets = true;

        // The group name is the Lua folder name with each '/' replaced by the configured group
        // keyword.
        string groupName = Define.luaTxtDirName.Replace("/", ResourcesManager.Instance.m_groupConfig.m_groupSpecialKeyword);
        List <string> assetPathList = new List<string>(new string[] { groupName });

        m_startLoadCallback = null;
        m_elementCompletedCallback = elementCompletedCallback;
        m_allCompletedCallback = delegate { m_isLoadingAssets = false; allCompletedCallback?.Invoke(); };
        m_GetFullAddressableNameDicCallback = OnLoadLuaTextAssetGetFullAddressableNameListCompleted;
        // Lua assets go through their own cache and shared handle, so the notDestroy choice is not
        // used in this path.
        m_notDestroy = false;

        GetFullAddressableNameList(ref assetPathList);
    }

    //当加载lua资源时，获取完整资源名列表已完成
    private void OnLoadLuaTextAssetGetFullAddressableNameListCompleted()
    {
        // This must produce the same group name as the request did, because the table is indexed
        // by it.
        string groupName = Define.luaTxtDirName.Replace("/", ResourcesManager.Instance.m_groupConfig.m_groupSpecialKeyword);
        // Requires the group to be in the table with a TextAsset list; the dictionary indexer
        // throws KeyNotFoundException otherwise.
        List<string> fullAddressableNameList = m_fullAddressableNameDic[groupName][typeof(TextAsset)];

        int totalAssetsCount = fullAddressableNameList.Count;
        Debug.Log ("--------------------------->>> lua count:" + totalAssetsCount);

        m_loadCountDataArray.Add(m_lastLoadCountDataIdx, 0);
        int countDataIdx = m_lastLoadCountDataIdx;
        m_lastLoadCountDataIdx++;
        if (m_lastLoadCountDataIdx == Int32.MaxValue)
        {
            m_lastLoadCountDataIdx = Int32.MinValue;
        }

        // A single batched operation loads all keys with Union; its per-asset callback drives the
        // element progress count.
        Addressables.LoadAssetsAsync<TextAsset>(fullAddressableNameList.AsEnumerable<string>(), (textAsset) =>
        {
            int loadCount = ++m_loadCountDataArray[countDataIdx];

            m_elementCompletedCallback?.Invoke(loadCount, totalAssetsCount);
        }, Addressables.MergeMode.Union).Completed += delegate(AsyncOperationHandle<IList<TextAsset>> handle)
        {
            IList<TextAsset> assetList = handle.Result;
            // Names and loaded assets are paired by position, so this relies on the result list
            // following the key list's order.
            for (int i = 0; i < totalAssetsCount; i++)
            {
                m_resourcesManager.m_luaTextAssetCache.Add(fullAddressableNameList[i], assetList[i]);
            }

            // One handle owns every Lua asset, so they are released together.
            m_resourcesManager.m_luaTextAssetsCacheHandle = handle;

            // Unlike the general path, this slot is removed once the batch is done.
            m_loadCountDataArray.Remove(countDataIdx);

            m_allCompletedCallback?.Invoke();
        };
    }

    //释放资源
    public override void ReleaseResources(Dictionary<Type, Dictionary<string, AsyncOperationHandle>> resourcesHandleDic)
    {
        // Each handle is released once. The asset is dropped from the releasable cache for its
        // type, and its handle entry is removed by path.
        foreach (KeyValuePair<Type, Dictionary<string, AsyncOperationHandle>> valuePairs1 in resourcesHandleDic)
        {
            Type type = valuePairs1.Key;

            foreach (KeyValuePair<string, AsyncOperationHandle> valuePairs2 in valuePairs1.Value)
            {
                string assetPath = valuePairs2.Key;

                if (m_resourcesManager.m_assetsCache.ContainsKey(type))
                {
                    if (m_resourcesManager.m_assetsCache[type].ContainsKey(assetPath))
                    {
                        m_resourcesManager.m_assetsCache[type].Remove(assetPath);
                    }
                }
                // The handle cache is keyed by path alone; Remove on a missing key simply returns
                // false.
                m_resourcesManager.m_assetsCacheHandle.Remove(assetPath);

                Addressables.Release(valuePairs2.Value);
            }
        }
    }

    //从资源缓存中获取资源
    public override UnityEngine.Object LoadResources(string assetPath, Type type)
    {
        // The releasable cache is checked first and the not-destroy cache second, so a name in
        // both returns the releasable copy.
        UnityEngine.Object ao = null;
        if (m_resourcesManager.m_assetsCache.ContainsKey(type))
        {
            if (m_resourcesManager.m_assetsCache[type].ContainsKey(assetPath))
            {
                ao = m_resourcesManager.m_assetsCache[type][assetPath];
            }
        }

        // Unity's overloaded == treats a destroyed object as null, so a destroyed entry in the
        // first cache falls through to the second.
        if (ao == null && m_resourcesManager.m_notDestroyAssetsCache.ContainsKey(type))
        {
            if (m_resourcesManager.m_notDestroyAssetsCache[type].ContainsKey(assetPath))
            {
                ao = m_resourcesManager.m_notDestroyAssetsCache[type][assetPath];
            }
        }

        if (ao == null)
        {
            Debug.LogWarning("企图获取空资源[A] -> type:" + type.FullName + "    path:" + assetPath);
            return null;
        }
        else
        {
            return ao;
        }
    }

    //检查资源缓存中是否存在资源
    public override bool CheckResources(string assetPath, Type type)
    {
        // Same lookup as LoadResources, but without the warning, and reduced to whether a live
        // object was found.
        UnityEngine.Object ao = null;
        if (m_resourcesManager.m_assetsCache.ContainsKey(type))
        {
            if (m_resourcesManager.m_assetsCache[type].ContainsKey(assetPath))
            {
                ao = m_resourcesManager.m_assetsCache[type][assetPath];
            }
        }

        if (ao == null && m_resourcesManager.m_notDestroyAssetsCache.ContainsKey(type))
        {
            if (m_resourcesManager.m_notDestroyAssetsCache[type].ContainsKey(assetPath))
            {
                ao = m_resourcesManager.m_notDestroyAssetsCache[type][assetPath];
            }
        }

        return ao != null;
    }

    //从资源缓存中获取lua文本资源
    public override TextAsset LoadLua(string luaPath)
    {
        // Example: luaPath "ui/main" becomes the Lua folder name followed by "/ui/main.lua.txt",
        // the form of key stored by the Lua load.
        string assetPath = Define.luaTxtDirName + "/" + luaPath + ".lua.txt";

        if (m_resourcesManager.m_luaTextAssetCache.ContainsKey(assetPath))
        {
            return m_resourcesManager.m_luaTextAssetCache[assetPath];
        }
        else
        {
            return null;
        }
    }

    //从资源缓存中获取图片资源
    public override Sprite LoadSpriteRawPath(string assetPath)
    {
        // Paths under the sprite folder are resolved through their atlas; other paths are read as
        // standalone sprites from the caches.
        if (assetPath.StartsWith(m_resourcesManager.m_groupConfig.m_spriteFolderName))
        {
            // The atlas path reverses the group naming by turning the keyword back into '/'.
            string spriteAtlasAssetPath = m_resourcesManager.GetGroupName(assetPath).Replace(m_resourcesManager.m_groupConfig.m_groupSpecialKeyword, "/");
            SpriteAtlas spriteAtlas = LoadSpriteAtlas(spriteAtlasAssetPath);

            // The sprite name is the file name without its extension: "x/icons/hero.png" gives idx
            // 7 and dotIdx 12, so Substring(8, 4) is "hero".
            int idx = assetPath.LastIndexOf('/');
            int dotIdx = assetPath.LastIndexOf('.');
            string spriteName = assetPath.Substring(idx + 1, dotIdx - idx - 1);

            // GetSprite returns null when the atlas has no sprite of that name; the warning below
            // reports it and null is returned.
            Sprite sp = spriteAtlas.GetSprite(spriteName);

            if (sp == null)
            {
                Debug.LogWarning("企图获取空资源(图集中不存在此子图片)[A] -> path:" + assetPath + "    spriteAtlasAssetPath:" + spriteAtlasAssetPath);
            }

            return sp;
        }
        else
        {
            // A cache miss returns null after LoadResources has logged its warning.
            return LoadResources(assetPath, typeSprite) as Sprite;
        }
    }
}
