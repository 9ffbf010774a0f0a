using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The boot panel that readies the game's resources: preloads the Lua text, then the content
/// folders (instant when content comes from Resources), showing the progress on `sdProcess`
/// (max 100) and its child `Text`; then reads the configs and starts the game.
/// </summary>
public class UpdateResUI : UIBase
{
    /// <summary>
    /// The content preloaded under Addressables: each path stands for its folder's group (the
    /// files in it and its sub-folders, so no path may lie inside another). These are the folders
    /// the code loads from; a view may list more.
    /// </summary>
    public List<string> m_preloadPaths = new List<string> { "Prefab", "TextAsset/Config/CJson", "Texture/Bg", "Image/UI", "Materials/Battle", "Sound", "Spine" };

    private Slider m_sdProcess;
    private Text m_txtProcess;

    void Awake()
    {
        m_sdProcess = transform.Find("sdProcess").GetComponent<Slider>();
        m_txtProcess = m_sdProcess.transform.Find("Text").GetComponent<Text>();
    }

    // Start runs once, in the frame after UIManager has cached the panel, so the panel can hide
    // itself at the end even when every load completes at once.
    void Start()
    {
        ShowProgress(0, 0, 1);
        BaseAssetsLoader loader = ResourcesManager.Instance.loader;
        // The Lua text first: chaining a load from the end of LoadResourcesByArr can be refused
        // while the Addressables loader is still busy with its group list.
        loader.LoadLuaTextAsset((done, total) => ShowProgress(0, done, total), () =>
        {
            loader.LoadResourcesByArr(m_preloadPaths, total => ShowProgress(1, 0, total), (done, total) => ShowProgress(1, done, total), OnAllLoaded);
        });
    }

    // Two phases (Lua, content) share the bar, half each.
    void ShowProgress(int phase, int done, int total)
    {
        int percent = (phase * 100 + (total > 0 ? done * 100 / total : 0)) / 2;
        m_sdProcess.value = percent;
        m_txtProcess.text = percent + "%";
    }

    void OnAllLoaded()
    {
        ShowProgress(2, 0, 0);
        ConfigMgr.Instance.LoadAll();
        Game.Instance.Init();
        UIManager.Instance.Hide<UpdateResUI>();
    }
}
