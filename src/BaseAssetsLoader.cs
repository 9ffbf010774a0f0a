/*
 * Defines the shared loading layer that turns short asset names into full asset paths and builds
 * ready-to-use game objects from them. Concrete subclasses provide the actual lookups
 * (LoadResources, CheckResources, LoadLua, LoadSpriteRawPath and the batch and release methods).
 * The helpers here append file extensions, add folder prefixes and cast the results to the
 * expected type. Prefab helpers build on each other: InstantiateUI calls InstantiatePrefabUI,
 * which calls InstantiatePrefab, which calls LoadPrefab, which calls LoadResources. The Spine
 * helpers combine a common prefab shell with a skeleton built by LoadSkeletonAnimFromData, then
 * attach a controller once the hierarchy is complete.
 */
using UnityEngine;
using XLua;
using Spine.Unity;
using UnityEngine.U2D;
using System;
using System.Collections.Generic;
using UnityEngine.ResourceManagement.AsyncOperations;

public abstract class BaseAssetsLoader
{
    /// <summary>
    /// Cached Type objects passed to LoadResources and CheckResources, so each typed helper asks
    /// for exactly one asset type. Only typeSprite is protected, which lets subclasses use it in
    /// their own LoadSpriteRawPath.
    /// </summary>
    private static readonly Type typeTextAsset = typeof(TextAsset);
    private static readonly Type typeGameObject = typeof(GameObject);
    private static readonly Type typeTexture = typeof(Texture);
    protected static readonly Type typeSprite = typeof(Sprite);
    private static readonly Type typeSpriteAtlas = typeof(SpriteAtlas);
    private static readonly Type typeMaterial = typeof(Material);
    private static readonly Type typeAudioClip = typeof(AudioClip);
    private static readonly Type typeSpineAtlasAsset = typeof(SpineAtlasAsset);
    private static readonly Type typeSkeletonDataAsset = typeof(SkeletonDataAsset);
    private static readonly Type typeAnimationReferenceAsset = typeof(AnimationReferenceAsset);
    /// <summary>
    /// Used by LoadSprite to reach the manager's resourcesLoader for the placeholder sprite when a
    /// requested sprite is missing.
    /// </summary>
    protected ResourcesManager m_resourcesManager;
    /// <summary>
    /// Stored for subclasses only; no method in this class reads it.
    /// </summary>
    protected string m_pathPrefix;

    /// <summary>
    /// Progress callback shapes for batch loads: one call with the total count, then per-element
    /// calls with finished and total counts, then a completion call.
    /// </summary>
    public delegate void StartLoadCallback(int totalAssetsCount);
    public delegate void ElementCompletedCallback(int finishedAssetsCount, int totalAssetsCount);
    public delegate void AllCompletedCallback();

    public abstract void LoadResourcesByArr(List<string> assetPathList, StartLoadCallback startLoadCallback, ElementCompletedCallback elementCompletedCallback, AllCompletedCallback allCompletedCallback, bool notDestroy = false);
    public abstract void LoadLuaTextAsset(ElementCompletedCallback elementCompletedCallback, AllCompletedCallback allCompletedCallback);
    /// <summary>
    /// Handles are grouped first by asset Type and then by a string key, and subclasses release
    /// them from that structure.
    /// </summary>
    public abstract void ReleaseResources(Dictionary<Type, Dictionary<string, AsyncOperationHandle>> resourcesHandleDic);

    /// <summary>
    /// Every typed RawPath helper goes through this method and casts the result with `as`, so an
    /// asset of a different type comes back as null rather than throwing.
    /// </summary>
    public abstract UnityEngine.Object LoadResources(string assetPath, Type type);
    /// <summary>
    /// 检查资源是否存在
    /// </summary>
    /// <param name="assetPath">资源名</param>
    /// <param name="type">资源类型</param>
    public abstract bool CheckResources(string assetPath, Type type);
    /// <summary>
    /// Receives the path already stripped by GetLuaScriptPath when called through
    /// LoadTextAsset_Lua.
    /// </summary>
    public abstract TextAsset LoadLua(string luaPath);
    /// <summary>
    /// Sprites have their own abstract lookup instead of going through LoadResources; LoadSprite
    /// relies on a null return here to choose its placeholder.
    /// </summary>
    public abstract Sprite LoadSpriteRawPath(string assetPath);

    public BaseAssetsLoader(ResourcesManager resourcesManager, string pathPrefix = null)
    {
        m_resourcesManager = resourcesManager;
        m_pathPrefix = pathPrefix;
    }

    public TextAsset LoadTextAssetRawPath(string assetPath)
    {
        return LoadResources(assetPath, typeTextAsset) as TextAsset;
    }

    /// <summary>
    /// Convention for every pair below: the RawPath variant takes a path that already includes the
    /// extension, and the short variant appends one, e.g. "Config/x" becomes "Config/x.txt".
    /// </summary>
    public TextAsset LoadTextAsset(string assetSimplePath)
    {
        return LoadTextAssetRawPath(assetSimplePath + ".txt");
    }

    public TextAsset LoadJsonAsset(string assetSimplePath)
    {
        return LoadTextAssetRawPath(assetSimplePath + ".json");
    }

    public GameObject LoadPrefabRawPath(string assetPath)
    {
        return LoadResources(assetPath, typeGameObject) as GameObject;
    }

    public GameObject LoadPrefab(string assetSimplePath)
    {
        return LoadPrefabRawPath(assetSimplePath + ".prefab");
    }

    public Texture LoadTextureRawPath(string assetPath)
    {
        return LoadResources(assetPath, typeTexture) as Texture;
    }

    public Texture LoadTexture(string assetSimplePath)
    {
        return LoadTextureRawPath(assetSimplePath + ".png");
    }

    public Sprite LoadSprite(string assetSimplePath)
    {
        // If the .png lookup returns null, the shared placeholder image is loaded through the
        // manager's resourcesLoader, so callers get a visible placeholder instead of null.
        Sprite sprite = LoadSpriteRawPath(assetSimplePath + ".png");
        if (sprite == null )
        {
            sprite = m_resourcesManager.resourcesLoader.LoadSprite("Image/EmptyImage");
        }
        return sprite;
    }

    public SpriteAtlas LoadSpriteAtlasRawPath(string assetPath)
    {
        return LoadResources(assetPath, typeSpriteAtlas) as SpriteAtlas;
    }

    public SpriteAtlas LoadSpriteAtlas(string assetSimplePath)
    {
        return LoadSpriteAtlasRawPath(assetSimplePath + ".spriteatlas");
    }

    public Material LoadMaterialRawPath(string assetPath)
    {
        return LoadResources(assetPath, typeMaterial) as Material;
    }

    public Material LoadMaterial(string assetSimplePath)
    {
        return LoadMaterialRawPath(assetSimplePath + ".mat");
    }

    public AudioClip LoadAudioClipRawPath(string assetPath)
    {
        return LoadResources(assetPath, typeAudioClip) as AudioClip;
    }

    public AudioClip LoadAudioClip(string assetSimplePath)
    {
        // Two audio helpers exist because the extension is part of the key: LoadAudioClip looks
        // for ".mp3" and LoadAudioClipOGG looks for ".ogg".
        return LoadAudioClipRawPath(assetSimplePath + ".mp3");
    }

    public AudioClip LoadAudioClipOGG(string assetSimplePath)
    {
        return LoadAudioClipRawPath(assetSimplePath + ".ogg");
    }

    public SpineAtlasAsset LoadSpineAtlasAssetRawPath(string assetPath)
    {
        return LoadResources(assetPath, typeSpineAtlasAsset) as SpineAtlasAsset;
    }

    public SpineAtlasAsset LoadSpineAtlasAsset(string assetSimplePath)
    {
        // All three Spine asset kinds use the ".asset" extension, so only the requested Type tells
        // them apart.
        return LoadSpineAtlasAssetRawPath(assetSimplePath + ".asset");
    }

    public SkeletonDataAsset LoadSkeletonDataAssetRawPath(string assetPath)
    {
        return LoadResources(assetPath, typeSkeletonDataAsset) as SkeletonDataAsset;
    }

    public SkeletonDataAsset LoadSkeletonDataAsset(string assetSimplePath)
    {
        return LoadSkeletonDataAssetRawPath(assetSimplePath + ".asset");
    }

    public AnimationReferenceAsset LoadAnimationReferenceAssetRawPath(string assetPath)
    {
        return LoadResources(assetPath, typeAnimationReferenceAsset) as AnimationReferenceAsset;
    }

    public AnimationReferenceAsset LoadAnimationReferenceAsset(string assetSimplePath)
    {
        return LoadAnimationReferenceAssetRawPath(assetSimplePath + ".asset");
    }

    public TextAsset LoadTextAsset_Cfg(string cfgFileName)
    {
        // The double extension is part of the key, e.g. "Item" becomes
        // "TextAsset/Config/CJson/Item.json.txt".
        return LoadTextAssetRawPath("TextAsset/Config/CJson/"+ cfgFileName+".json.txt");
    }

    public TextAsset LoadTextAsset_Lua(string luaScriptName)
    {
        string fullLuaScriptPath = GetLuaScriptPath(luaScriptName);
        return LoadLua(fullLuaScriptPath);
    }

    public TextAsset LoadTextAsset_Proto(string protoName)
    {
        // No extension is appended, so the caller passes the proto file name with its extension.
        return LoadTextAssetRawPath("TextAsset/Proto/" + protoName);
    }

    public GameObject InstantiatePrefab(string prefabPath, Transform tfParent)
    {
        // Logs the path and returns null when the prefab is missing; callers in this class that
        // use the result straight away depend on the prefab existing.
        GameObject go = LoadPrefab(prefabPath);
        if (go == null)
        {
            UnityEngine.Debug.LogError("go == null. prefabPath:" + prefabPath);
            return null;
        }
        return UnityEngine.Object.Instantiate(go, tfParent);
    }

    public GameObject InstantiatePrefabUI(string uiPath, Transform tfParent)
    {
        string path = "Prefab/UI/" + uiPath;

        string uiFullPath;
        //分辨率处理
        if (ScreenAutoAdjust.Instance.mode == ScreenAdjustMode.M_16_9)
        {
            // CheckResources needs the full ".prefab" name, but uiFullPath stays extensionless
            // because LoadPrefab appends ".prefab" later. For example, "Main" in 16:9 mode uses
            // "Prefab/UI/Main169" if that prefab exists and "Prefab/UI/Main" otherwise.
            if (CheckResources(path + "169.prefab", typeGameObject))
            {
                uiFullPath = path + "169";
            }
            else
            {
                uiFullPath = path;
            }
        }
        else if (ScreenAutoAdjust.Instance.mode == ScreenAdjustMode.M_16_12)
        {
            if (CheckResources(path + "1612.prefab", typeGameObject))
            {
                uiFullPath = path + "1612";
            }
            else
            {
                uiFullPath = path;
            }
        }
        else
        {
            uiFullPath = path;
        }


        GameObject go = InstantiatePrefab(uiFullPath, tfParent);
        // A missing prefab is replaced by an empty GameObject so that the renaming, rescaling and
        // AddComponent calls in InstantiateUI still have an object to work on.
        if (go == null)
        {
            go = new GameObject("default prefab");
        }
        // The instance is named after the requested uiPath, not the resolution variant, so lookups
        // by name do not depend on which variant was chosen.
        go.name = uiPath;
        go.transform.localScale = Vector3.one;
        return go;
    }

    public GameObject InstantiateUI<T>(string uiPath, Transform tfParent) where T : UIBase
    {
        GameObject go = InstantiatePrefabUI(uiPath, tfParent);
        go.AddComponent<T>();
        return go;
    }

    public GameObject InstantiateUI(string uiPath, Type type, Transform tfParent)
    {
        GameObject go = InstantiatePrefabUI(uiPath, tfParent);
        go.AddComponent(type);
        return go;
    }

    /// <summary>
    /// The instance is renamed and rescaled without a null check, so the prefab must exist under
    /// "Prefab/".
    /// </summary>
    public GameObject InstantiatePrefabFreeUI(string freeUIPath, Transform tfParent)
    {
        string prefabPath = "Prefab/" + freeUIPath;
        GameObject go = InstantiatePrefab(prefabPath, tfParent);
        go.name = freeUIPath;
        go.transform.localScale = Vector3.one;
        return go;
    }

    public LuaTable InstantiateLuaCtrl(string prefabPath, string luaScriptName, Transform tfParent)
    {
        // Resets position, rotation and scale so the instance sits exactly at the parent's origin
        // before the Lua component is attached, and returns the LuaTable produced by
        // AddLuaComponent.
        GameObject go = InstantiatePrefab("Prefab/" + prefabPath, tfParent);
        go.transform.localPosition = Vector3.zero;
        go.transform.localScale = Vector3.one;
        go.transform.localRotation = Quaternion.Euler(0, 0, 0);
        go.name = prefabPath;
        return go.AddLuaComponent(luaScriptName);
    }

    /// <summary>
    /// Same setup as InstantiateLuaCtrl, but returns the LuaComponent that GetComponent finds on
    /// the object instead of the script table.
    /// </summary>
    public LuaComponent InstantiateLuaCtrl1(string prefabPath, string luaScriptName, Transform tfParent)
    {
        GameObject go = InstantiatePrefab("Prefab/" + prefabPath, tfParent);
        go.transform.localPosition = Vector3.zero;
        go.transform.localScale = Vector3.one;
        go.transform.localRotation = Quaternion.Euler(0, 0, 0);
        go.name = prefabPath;
        go.AddLuaComponent(luaScriptName);
        return go.GetComponent<LuaComponent>();
    }

    public LuaTable InstantiateLuaMultipleCtrl(string prefabPath, string luaScriptName, Transform tfParent)
    {
        // Unlike the sibling Lua helpers, this one adds no "Prefab/" prefix, so prefabPath must be
        // the full path under the loader root.
        GameObject go = InstantiatePrefab(prefabPath, tfParent);
        go.transform.localPosition = Vector3.zero;
        go.transform.localScale = Vector3.one;
        go.transform.localRotation = Quaternion.Euler(0, 0, 0);
        go.name = prefabPath;
        return go.AddLuaComponentMultiple(luaScriptName);
    }

    public GameObject InstantiateLuaMultipleCtrls(string prefabPath, List<string> luaScriptNameList, Transform tfParent)
    {
        GameObject go = InstantiatePrefab("Prefab/" + prefabPath, tfParent);
        go.transform.localPosition = Vector3.zero;
        go.transform.localScale = Vector3.one;
        go.transform.localRotation = Quaternion.Euler(0, 0, 0);
        go.name = prefabPath;
        // Each script name is attached with AddLuaComponentMultiple in list order, and the
        // GameObject itself is returned rather than any script table.
        foreach (var item in luaScriptNameList)
        {
            go.AddLuaComponentMultiple(item);
        }
        return go;
    }

    public GameObject InstantiatePrefabUnit(string unitPath, Transform tfParent)
    {
        string prefabPath = "Prefab/UI/Unit/" + unitPath;
        GameObject go = InstantiatePrefab(prefabPath, tfParent);
        return go;
    }

    public GameObject InstantiateUnit<T>(string unitName, Transform tfParent) where T : MonoBehaviour
    {
        GameObject go = InstantiatePrefabUnit(unitName, tfParent);
        go.name = unitName;
        go.transform.localScale = Vector3.one;
        go.AddComponent<T>();
        return go;
    }

    public GameObject InstantiateUnit<T>(Transform tfParent) where T : MonoBehaviour
    {
        // The prefab is found by the type's full name, e.g. a class Game.BagUnit loads
        // "Prefab/UI/Unit/Game.BagUnit".
        string unitName = typeof(T).FullName;
        return this.InstantiateUnit<T>(unitName, tfParent);
    }

    public Texture LoadTexture_Bg(string bgName)
    {

        return LoadTexture("Texture/Bg/" + bgName);
    }
   
    public Sprite GetUISprite(string _atlas, string _name)
    {
        // For example, atlas "Common" and name "btn" become "Image/UI/Common/btn.png", and the
        // placeholder fallback in LoadSprite applies.
        string path = string.Format("Image/UI/{0}/{1}", _atlas, _name);
        return LoadSprite(path);
    }
    public GameObject LoadGo(string _path, string _name, Transform _parent)
    {
        // Plain concatenation, so _path must end with '/', e.g. "Prefab/Common/" and "hero" give
        // "Prefab/Common/hero".
        string fullPath = _path + _name;
        return InstantiatePrefab(fullPath, _parent);
    }
    public AnimationReferenceAsset LoadSpineAninRefAsset(string path, string model, string name)
    {
        // For example, path "Spine/Model/", model "m01" and name "idle" resolve to
        // "Spine/Model/m01/ReferenceAssets/idle.asset".
        string fullName = string.Format("{0}{1}/ReferenceAssets/{2}", path, model, name);
        var dataAsset = LoadAnimationReferenceAsset(fullName);
        if (dataAsset == null)
        {
            Debug.LogWarning("dataAsset == null. _fullName:" + fullName);
            return null;
        }
        return dataAsset;
    }
    public SkeletonAnimation LoadSkeletonAnimFromData(string _path, string _name, string _defaultAnim)
    {
        string fullPath = _path + _name;
        // The data asset is expected in a folder named after the model, e.g. "Spine/Model/" and
        // "m01" give "Spine/Model/m01/m01_SkeletonData.asset".
        string dataAssetFullName = string.Format("{0}/{1}_SkeletonData", fullPath, _name);
        var dataAsset = LoadSkeletonDataAsset(dataAssetFullName);
        if (dataAsset == null)
        {
            Debug.LogError("BaseAssetsLoader.LoadSkeletonAnimFromData. dataAsset == null. dataAssetFullName:" + dataAssetFullName);
            return null;
        }
        var tmpSkeletonData = dataAsset.GetSkeletonData(false);
        // Creates a new GameObject outside the caller's hierarchy; every caller here reparents it
        // and resets its local transform afterwards.
        var tmpSkeletonAnimation = SkeletonAnimation.NewSkeletonAnimationGameObject(dataAsset);
        try
        {
            // Exceptions during setup are logged and the object is still returned, so a null
            // result means only that the data asset was missing. A non-null default animation
            // loops on track 0.
            tmpSkeletonAnimation.Initialize(false);
            tmpSkeletonAnimation.Skeleton.SetSlotsToSetupPose();
            if (_defaultAnim != null)
            {
                tmpSkeletonAnimation.AnimationState.SetAnimation(0, _defaultAnim, true);
            }
        }
        catch (Exception e)
        {
            Debug.LogError("LoadSkeletonAnimFromData. fullName:" + fullPath + " Error. ex:" + e);
        }
        return tmpSkeletonAnimation;
    }

    public GameObject LoadSpineHeroGo(Transform _tfParent, int _cid)
    {
        var modelCfg = ConfigMgr.Instance.GetModelCfg(_cid);
        if (modelCfg == null)
        {
            Debug.LogError("ModelCfg == null. _cid:" + _cid);
            return null;
        }
        string name = modelCfg.name;
        //go
        var goTemp = LoadGo("Prefab/Common/", "hero", _tfParent);
        goTemp.transform.SetParent(_tfParent);
        goTemp.transform.localPosition = Vector3.zero;
        goTemp.transform.localScale = Vector3.one;
        goTemp.transform.localRotation = Quaternion.Euler(0, 0, 0);

        var tfTemp = goTemp.transform.Find("tf");
        tfTemp.localRotation = Quaternion.Euler(-50, 0, 0);
        //go model
        var modelTemp = LoadSkeletonAnimFromData("Spine/Model/", name, modelCfg.idle.Trim());
        // Without its skeleton data the object is not left half built.
        if (modelTemp == null)
        {
            GameObject.Destroy(goTemp);
            return null;
        }
        modelTemp.gameObject.name = "model";
        modelTemp.transform.SetParent(tfTemp);
        modelTemp.transform.localPosition = Vector3.zero;
        modelTemp.transform.localScale = Vector3.one;
        modelTemp.transform.localRotation = Quaternion.Euler(0, 0, 0);
        // The controller is added only after the model is in place under "tf", and is then given
        // the same model config that supplied the name and idle animation.
        var ctrl = goTemp.AddComponent<EHeroAtorCtrl>();
        ctrl.RefreshCfg(modelCfg);
        return goTemp;
    }

    public GameObject LoadSpineMonsterGo(Transform _tfParent, int _cid)
    {
        // Mirrors LoadSpineHeroGo but uses the "monster" shell prefab and attaches
        // EMonsterAtorCtrl.
        var modelCfg = ConfigMgr.Instance.GetModelCfg(_cid);
        if (modelCfg == null)
        {
            Debug.LogError("ModelCfg == null. _cid:" + _cid);
            return null;
        }
        string name = modelCfg.name;
        //go
        var goTemp = LoadGo("Prefab/Common/", "monster", _tfParent);
        goTemp.transform.SetParent(_tfParent);
        goTemp.transform.localPosition = Vector3.zero;
        goTemp.transform.localScale = Vector3.one;
        goTemp.transform.localRotation = Quaternion.Euler(0, 0, 0);
        var tfTemp = goTemp.transform.Find("tf");
        tfTemp.localRotation = Quaternion.Euler(-50, 0, 0);
        //go model
        var modelTemp = LoadSkeletonAnimFromData("Spine/Model/", name, modelCfg.idle.Trim());
        // Without its skeleton data the object is not left half built.
        if (modelTemp == null)
        {
            GameObject.Destroy(goTemp);
            return null;
        }
        modelTemp.gameObject.name = "model";
        modelTemp.transform.SetParent(tfTemp);
        modelTemp.transform.localPosition = Vector3.zero;
        modelTemp.transform.localScale = Vector3.one;
        modelTemp.transform.localRotation = Quaternion.Euler(0, 0, 0);
        var ctrl = goTemp.AddComponent<EMonsterAtorCtrl>();
        ctrl.RefreshCfg(modelCfg);
        return goTemp;
    }

    public EGfxCtrl LoadSpineGfx(Transform _tfParent, GfxCfg _cfg, bool _isFlipY = false, int _endRound = 0, float _duration = 1f, long _dataId = 0)
    {
        var goGfx = LoadGo("Prefab/Common/", "gfxBase", _tfParent);
        goGfx.name = "goGfx_" + _cfg.name.Trim();
        var skeletonAnimation = LoadSkeletonAnimFromData("Spine/Gfx/", _cfg.name.Trim(), null);
        // If the skeleton fails to load, the gfxBase instance already placed under the parent is
        // removed again and null is returned.
        if (skeletonAnimation == null)
        {
            GameObject.Destroy(goGfx);
            return null;
        }
        skeletonAnimation.gameObject.name = "view";
        skeletonAnimation.transform.SetParent(goGfx.transform);
        skeletonAnimation.transform.localPosition = Vector3.zero;
        skeletonAnimation.transform.localEulerAngles = Vector3.zero;
        skeletonAnimation.transform.localScale = Vector3.one;
        // The two flip sources cancel each other out: a config flipY of 1 or _isFlipY alone turns
        // the effect 180 degrees on Y, and both together leave it unflipped.
        bool isFlipY = false;
        if (_cfg.flipY == 1)
        {
            isFlipY = !isFlipY;
        }
        if (_isFlipY)
        {
            isFlipY = !isFlipY;
        }
        if (!isFlipY)
        {
            goGfx.transform.localRotation = Quaternion.Euler(0, 0, 0);
        }
        else
        {
            goGfx.transform.localRotation = Quaternion.Euler(0, 180, 0);
        }
        // A non-zero rotationX replaces the X angle while keeping the Y angle (0 or 180) chosen by
        // the flip logic and setting Z to 0.
        if (_cfg.rotationX != 0)
        {
            goGfx.transform.localEulerAngles = new Vector3(_cfg.rotationX, goGfx.transform.localEulerAngles.y, 0);
        }
        // Config values are percentages: scale 20 gives 1.2, scale -50 gives 0.5, and offsetX 150
        // gives a local X of 1.5 units.
        float scale = (100 + _cfg.scale) / 100f;
        goGfx.transform.localScale = new Vector3(scale, scale, scale);
        float offsetX = _cfg.offsetX / 100f;
        float offsetY = _cfg.offsetY / 100f;
        goGfx.transform.localPosition = new Vector3(offsetX, offsetY, 0);
        // A non-blank layer2 adds a second skeleton, named "view2", built from the same Spine data
        // as "view".
        if (!string.IsNullOrEmpty(_cfg.layer2.Trim()))
        {
            var skeletonAnimation2 = LoadSkeletonAnimFromData("Spine/Gfx/", _cfg.name.Trim(), null);
            if (skeletonAnimation2 == null)
            {
                GameObject.Destroy(goGfx);
                return null;
            }
            skeletonAnimation2.gameObject.name = "view2";
            skeletonAnimation2.transform.SetParent(goGfx.transform);
            skeletonAnimation2.transform.localPosition = Vector3.zero;
            skeletonAnimation2.transform.localEulerAngles = Vector3.zero;
            skeletonAnimation2.transform.localScale = Vector3.one;
            // Moves view2 to the sibling index just before view, so it comes ahead of view in the
            // child order.
            skeletonAnimation2.transform.SetSiblingIndex(skeletonAnimation.transform.GetSiblingIndex() - 1);

        }
        // The controller is added last, when both views exist, and receives the config plus the
        // round, duration and data id arguments.
        var ctrl = goGfx.AddComponent<EGfxCtrl>();
        ctrl.Refresh(_cfg, _endRound, _duration, _dataId);
        return ctrl;
    }

    public GameObject LoadSpineGfxBullet(Transform _tfParent, GfxCfg cfg, bool _isFlipY = false)
    {
        var goH = LoadGo("Prefab/Common/", "gfxBase", _tfParent);
        var skeletonAnimation = LoadSkeletonAnimFromData("Spine/Gfx/", cfg.name, null);
        if (skeletonAnimation == null)
        {
            GameObject.Destroy(goH);
            return null;
        }
        skeletonAnimation.gameObject.name = "view";
        skeletonAnimation.transform.SetParent(goH.transform);
        // Defaults to the skeleton's first animation; when there is more than one, the first one
        // whose name equals cfg.animation is used, and if none matches the first stays selected.
        var anims = skeletonAnimation.skeletonDataAsset.GetSkeletonData(false).Animations.ToArray();
        Spine.Animation anim1 = anims[0];
        if (anims.Length > 1)
        {
            for (int i = 0; i < anims.Length; i++)
            {
                if (anims[i].Name == cfg.animation)
                {
                    anim1 = anims[i];
                    break;
                }
            }
        }
        Debug.Log("LoadSpineGfxBullet anim1.name:" + anim1.Name);

        bool loop = cfg.isLoop == 1;
        skeletonAnimation.state.SetAnimation(0, anim1, loop);
        // The tilt is applied to the view, not the shell: -52 degrees on X normally, or 52 on X
        // with a 180 turn on Y when flipped.
        if (!_isFlipY)
        {
            skeletonAnimation.transform.localRotation = Quaternion.Euler(-52f, 0, 0);
        }
        else
        {
            skeletonAnimation.transform.localRotation = Quaternion.Euler(52f, 180f, 0);
        }
        float scale = (100f + cfg.scale) / 100f;
        skeletonAnimation.transform.localScale = new Vector3(scale, scale, scale);
        float offsetX = cfg.offsetX / 100f;
        // Offsets are in hundredths of a unit like the scale, and the bullet view is also raised
        // by a fixed 2 units, e.g. offsetY 50 gives 2.5.
        float offsetY = cfg.offsetY / 100f + 2f;
        skeletonAnimation.transform.localPosition = new Vector3(offsetX, offsetY, 0);
        return goH;
    }


    public static string GetLuaScriptPath(string luaScriptName)
    {
        // ".lua.txt" is tested before ".txt", because otherwise "ui/Main.lua.txt" would come out
        // as "ui/Main.lua" instead of "ui/Main". Split keeps the text before the first occurrence
        // of the matched suffix.
        if (luaScriptName.EndsWith(".lua.txt"))
        {
            return luaScriptName.Split(new string[] { ".lua.txt" }, StringSplitOptions.None)[0];
        }
        else if (luaScriptName.EndsWith(".lua"))
        {
            return luaScriptName.Split(new string[] { ".lua" }, StringSplitOptions.None)[0];
        }
        else if (luaScriptName.EndsWith(".txt"))
        {
            return luaScriptName.Split(new string[] { ".txt" }, StringSplitOptions.None)[0];
        }
        else if (luaScriptName.IndexOf('.') != -1)
        {
            return luaScriptName.Replace('.', '/');
        }
        
        return luaScriptName;
    }

    public static string GetPathName(string path)
    {
        // Returns the text after the last '/', e.g. "Prefab/UI/Main" gives "Main". A path with no
        // '/' is returned whole, and a trailing '/' gives an empty string.
        int lastIndex = path.LastIndexOf('/');
        if (lastIndex == -1)
        {
            return path;
        }
        return path.Substring(lastIndex + 1);
    }
}
