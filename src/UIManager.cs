/*
 * Keeps one scene-surviving manager that opens, hides and destroys UI panels under fixed canvas
 * nodes. Each panel is cached in UIDic, so a second open reuses it. C# panels are keyed by their
 * type's full name and Lua panels by the bundle name passed as the first parameter. Opening a
 * cached panel reactivates it instead of instantiating again. Hide only deactivates a cached
 * panel, while Clean, CleanExceptLoading and LuaClose destroy panels and drop their keys.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
using XLua;

public class UIManager : MonoBehaviour
{
    /// <summary>
    /// Set in Awake, so it stays null until then, and the most recently woken manager wins.
    /// </summary>
    public static UIManager Instance;


    public Transform m_NodeBg;
    public Transform m_NodeUI;
    public Transform m_NodeLoading;
    public Transform m_NodeTip;
    public Transform m_NodeUITop;


    //界面打开字典
    private Dictionary<string, UIBase> m_UIDic;
    public Dictionary<string, UIBase> UIDic
    {
        get
        {
            if (m_UIDic == null)
            {
                m_UIDic = new Dictionary<string, UIBase>();
            }
            return m_UIDic;
        }
    }

    UIBase m_curUI;


    private RawImage m_imgBg;

    public Camera m_camera; // ui摄像机

    public bool m_isScreenClip;

    private void Awake()
    {
        Instance = this;

        // Keeps the manager, and with it every cached panel, across scene loads.
        DontDestroyOnLoad(this);

        m_camera = transform.Find("Camera").GetComponent<Camera>();

        m_NodeBg = transform.Find("Canvas/NodeBg");
        m_NodeUI = transform.Find("Canvas/NodeUI");
        m_NodeLoading = transform.Find("Canvas/NodeLoading");
        m_NodeTip = transform.Find("Canvas/NodeTip");
        // Top is a child of NodeUI, so it shares sibling order with the panels placed there.
        m_NodeUITop = m_NodeUI.Find("Top");

        m_imgBg = m_NodeBg.Find("imgBg").GetComponent<RawImage>();
    }

    private void OnEnable()
    {
        // Listening only while enabled, paired with Cancel in OnDisable, so a disabled manager
        // does not clean panels on scene change.
        Inform.Listen(eInfomId.SenceChange, CleanExceptLoading);
    }
    private void OnDisable()
    {
        Inform.Cancel(eInfomId.SenceChange, CleanExceptLoading);
    }

    /// <summary>
    /// Puts the panel directly after Top, then Top directly after the panel, so the two end up
    /// adjacent with the panel first. With children [Top, X, P], P moves to [Top, P, X] and then
    /// Top to [P, Top, X].
    /// </summary>
    public UIBase Show<T>(params object[] _params) where T : UIBase
    {
        UIBase uibase = ShowInChild<T>(m_NodeUI, _params);

        MoveRootUp(uibase.transform, m_NodeUITop);

        MoveRootUp(m_NodeUITop, uibase.transform);

        return uibase;
    }

    public UIBase Show(string typeName, params object[] _params)
    {
        UIBase uibase = ShowInChild(typeName, m_NodeUI, _params);

        MoveRootUp(uibase.transform, m_NodeUITop);

        MoveRootUp(m_NodeUITop, uibase.transform);

        return uibase;
    }


    /// <summary>
    /// A cached panel gets Show again with the new parameters. _tfParent is used only on first
    /// instantiation, so a reused panel stays under its original parent.
    /// </summary>
    public UIBase ShowInChild<T>(Transform _tfParent, params object[] _params) where T : UIBase
    {
        string uiName = typeof(T).FullName;
        if (UIDic.ContainsKey(uiName))
        {
            UIDic[uiName].gameObject.SetActive(true);
            UIDic[uiName].Show(_params);
            return UIDic[uiName];
        }
        else
        {
            T uiObj = ResourcesManager.Instance.resourcesLoader.InstantiateUI<T>(uiName, _tfParent).GetComponent<T>();
            uiObj.Show(_params);
            UIDic.Add(uiName, uiObj);
            return uiObj;
        }
    }

    public UIBase ShowInChild(string typeName, Transform _tfParent, params object[] _params)
    {

        // typeName must be a name Type.GetType can resolve, such as an assembly-qualified name for
        // types outside the calling assembly.
        System.Type type = System.Type.GetType(typeName);
        string uiName = type.FullName;

        if (UIDic.ContainsKey(uiName))
        {
            UIDic[uiName].gameObject.SetActive(true);
            UIDic[uiName].Show(_params);
            return UIDic[uiName];
        }
        else
        {

            UIBase uiObj = ResourcesManager.Instance.resourcesLoader.InstantiateUI(uiName, type, _tfParent).GetComponent(type) as UIBase;
            uiObj.Show(_params);

            UIDic.Add(uiName, uiObj);
            return uiObj;
        }
    }

    public void Hide<T>() where T : UIBase
    {
        // Hiding keeps the panel cached and calls its Hide before deactivating. An entry whose
        // object was destroyed is dropped instead.
        string uiName = typeof(T).FullName;
        if (!UIDic.ContainsKey(uiName))
        {
            Debug.LogError("缓存中 没找到该UI uiName:" + uiName);
            return;
        }
        if (UIDic[uiName] == null)
        {
            UIDic.Remove(uiName);
            return;
        }
        UIDic[uiName].Hide();
        UIDic[uiName].gameObject.SetActive(false);
    }

    public void Hide(string typeName)
    {
        string uiName = System.Type.GetType(typeName).FullName;
        if (!UIDic.ContainsKey(uiName))
        {
            Debug.LogError("缓存中 没找到该UI uiName:" + uiName);
            return;
        }
        if (UIDic[uiName] == null)
        {
            UIDic.Remove(uiName);
            return;
        }
        UIDic[uiName].Hide();
        UIDic[uiName].gameObject.SetActive(false);
    }

    public void HideAll()
    {
        // Deactivates every cached panel without calling its Hide method and keeps all entries.
        foreach (var item in UIDic)
        {
            item.Value.gameObject.SetActive(false);
        }
    }

    public void ShowBg(string _name)
    {
        if (!m_imgBg.gameObject.activeSelf)
        {
            m_imgBg.gameObject.SetActive(true);
        }
        // Loads the texture on every call, even when the same name is already shown.
        Texture tx = ResourcesManager.Instance.loader.LoadTexture_Bg(_name);
        m_imgBg.texture = tx;
    }

    public void HideBg()
    {
        if (m_imgBg.gameObject.activeSelf)
        {
            m_imgBg.gameObject.SetActive(false);
        }
    }

    public void Clean()
    {
        foreach (var item in UIDic)
        {
            // A panel destroyed elsewhere has no object left to destroy.
            if (item.Value != null)
            {
                Destroy(item.Value.gameObject);
            }
        }
        UIDic.Clear();
        HideBg();
    }

    public void CleanExceptLoading()
    {
        List<string> removelist = new List<string>();
        foreach (var item in UIDic)
        {
            // Only panels whose direct parent is NodeLoading survive. A panel nested deeper under
            // NodeLoading is still destroyed, and one destroyed elsewhere leaves the cache.
            if (item.Value == null || item.Value.transform.parent != m_NodeLoading)
            {
                if (item.Value != null)
                {
                    Destroy(item.Value.gameObject);
                }
                removelist.Add(item.Key);
            }
        }

        // Keys are removed after the loop because a Dictionary cannot change while being
        // enumerated.
        for (int i = 0; i < removelist.Count; i++)
        {
            UIDic.Remove(removelist[i]);
        }

        removelist.Clear();
        HideBg();
    }

    public void CloseCamera()
    {
        m_camera.gameObject.SetActive(false);
    }

    public void ShowCamera()
    {
        if (m_camera)
        {
            m_camera.gameObject.SetActive(true);
        }
    }

    /// <summary>
    /// Places _Tf1 directly after _Tf2. With [A, B, C], MoveRootUp(A, C) sets A to index 2, giving
    /// [B, C, A], and MoveRootUp(C, A) sets C to index 1, giving [A, C, B].
    /// </summary>
    public void MoveRootUp(Transform _Tf1, Transform _Tf2)
    {
        // Moving _Tf1 from before _Tf2 shifts _Tf2 down by one first.
        int idx = _Tf2.GetSiblingIndex();
        _Tf1.SetSiblingIndex(_Tf1.GetSiblingIndex() < idx ? idx : idx + 1);
    }

    #region Lua

    public LuaTable LuaShow(params object[] _params)
    {
        // _params[0] is the bundle name and cache key, and _params[1] the Lua script name, needed
        // only when the panel is first created.
        string _bundleName = _params[0].ToString();
        LuaTable table = LuaShowInChild(m_NodeUI, _params);
        UIBase uibase = UIDic[_bundleName];
        MoveRootUp(uibase.transform, m_NodeUITop);

        MoveRootUp(m_NodeUITop, uibase.transform);

        return table;
    }

    public void LuaHide(LuaUIBase _luaBehaviour)
    {
        string uiName = _luaBehaviour.UIKey;
        LuaHide(uiName);
    }

    public void LuaHide(string _uiName)
    {
        if (!UIDic.ContainsKey(_uiName))
        {
            // A missing key only warns here, where Hide logs an error.
            Debug.LogWarning("缓存中 没找到该UI _uiName:" + _uiName);
            return;
        }
        if (UIDic[_uiName] == null)
        {
            UIDic.Remove(_uiName);
            return;
        }
        UIDic[_uiName].Hide();
        UIDic[_uiName].gameObject.SetActive(false);
    }

    public LuaTable LuaShowInChild(Transform _tfParent, params object[] _params)
    {
        string _bundleName = _params[0].ToString();
        LuaUIBase lubehaviour = null;

        // A cached panel is just reactivated and its Lua environment returned; no Show call passes
        // the new parameters.
        if (UIDic.ContainsKey(_bundleName))
        {
            UIDic[_bundleName].gameObject.SetActive(true);
            lubehaviour = UIDic[_bundleName] as LuaUIBase;
            return lubehaviour.scripteEnv;
        }
        else
        {
            string scriptName = _params[1].ToString();

            GameObject uiobj = ResourcesManager.Instance.loader.InstantiatePrefabUI(_bundleName, _tfParent);
            LuaUIBase.BindLua(uiobj, scriptName);

            lubehaviour = uiobj.AddComponent<LuaUIBase>();
            lubehaviour.UIKey = _bundleName;

            UIDic.Add(_bundleName, lubehaviour);

            return lubehaviour.scripteEnv;
        }
    }


    public LuaTable LuaFreeShowInChild(Transform _tfParent, params object[] _params)
    {
        string _bundleName = _params[0].ToString();

        // Any bundle name containing UILoading dispatches TipWaitClose first, whether or not the
        // panel is cached.
        if (_bundleName.Contains("UILoading"))
        {
            Inform.Dispatch(eInfomId.TipWaitClose);
        }

        LuaUIBase lubehaviour = null;

        if (UIDic.ContainsKey(_bundleName))
        {
            UIDic[_bundleName].gameObject.SetActive(true);
            lubehaviour = UIDic[_bundleName] as LuaUIBase;
            return lubehaviour.scripteEnv;
        }
        else
        {
            string scriptName = _params[1].ToString();

            GameObject uiobj = ResourcesManager.Instance.loader.InstantiatePrefabFreeUI(_bundleName, _tfParent);

            LuaUIBase.BindLua(uiobj, scriptName);

            lubehaviour = uiobj.AddComponent<LuaUIBase>();
            lubehaviour.UIKey = _bundleName;
            UIDic.Add(_bundleName, lubehaviour);
            return lubehaviour.scripteEnv;
        }
    }

    /// <summary>
    /// Unlike LuaHide, this destroys the panel and forgets its key, so the next open instantiates
    /// it again; an unknown key does nothing.
    /// </summary>
    public void LuaClose(LuaUIBase _luaBehaviour)
    {
        string uiName = _luaBehaviour.UIKey;
        if (UIDic.ContainsKey(uiName))
        {
            Destroy(UIDic[uiName].gameObject);
            UIDic.Remove(uiName);
        }
    }


    public LuaTable GetThis(GameObject gobj)
    {
        LuaUIBase baseObj = gobj.GetComponent<LuaUIBase>();
        if (baseObj == null)
        {
            return null;
        }
        return baseObj.scripteEnv;
    }

    public GameObject GetCurUI()
    {
        // Walks NodeUI's children from last to first, skipping Top, and returns the first active
        // one. That is the panel latest in sibling order, which is drawn over the others.
        for (int i = m_NodeUI.childCount; i > 0; i--)
        {
            Transform temptf = m_NodeUI.GetChild(i - 1);
            if (temptf != m_NodeUITop)
            {
                if (temptf.gameObject.activeSelf)
                {
                    return temptf.gameObject;
                }
            }
        }
        return null;
    }

    public LuaTable GetUI(string uiName)
    {
        // Unknown names give null; a known name is expected to hold a LuaUIBase.
        if (!UIDic.ContainsKey(uiName))
        {
            return null;
        }
        LuaUIBase baseObj = UIDic[uiName] as LuaUIBase;
        return baseObj.scripteEnv;
    }

    public bool IsUIShow(string uiName)
    {
        if (!UIDic.ContainsKey(uiName) || UIDic[uiName] == null)
        {
            return false;
        }
        // activeSelf ignores parents, so a panel reports shown even while an ancestor is inactive.
        return UIDic[uiName].gameObject.activeSelf;
    }

    public void ChangeAlpha(Transform _tf, float _alpha)
    {
        // Includes _tf's own Image but skips inactive ones. Only alpha changes, and the colour
        // channels are kept.
        var imgs = _tf.GetComponentsInChildren<Image>();

        for (int i = 0; i < imgs.Length; i++)
        {

            var cc = imgs[i].color;
            imgs[i].color = new Color(cc.r, cc.g, cc.b, _alpha);
        }
    }
    #endregion
}
