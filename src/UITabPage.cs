using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 带tab页方式的显示。每个tab对应一个page，选中tab时显示对应的page。
/// </summary>
public class UITabPage : MonoBehaviour
{
    //tag页签ui的对象
    public Transform tfTabs;
    //多组ui的对象，内容物
    public Transform tfPages;
    /// <summary>
    /// 初始化UITabPage，根据数据生成界面
    /// </summary>
    /// <param name="_data">数据</param>
    /// <param name="_selectLuaIdx">默认选中的tab（从1起始）</param>
    public void InitUI(UITabPageData _data, int _selectLuaIdx)
    {
        // Old tabs and pages are cleared first. Indices restart at 0 and overwrite the map entries
        // with the same keys, and no page is selected yet.
        tfTabs.RemoveAllChild();
        tfPages.RemoveAllChild();
        mLastSelectIdx = -1;
        var tabPrefab = _data.tabPrefab; var tabScript = _data.tabScript;
        BaseAssetsLoader mLoader = ResourcesManager.Instance.loader;
        for (int i = 0; i < _data.list.Length; i++)
        {
            var item = _data.list[i];
            UITab tab = mLoader.InstantiateLuaCtrl1(tabPrefab, tabScript, tfTabs).gameObject.AddComponent<UITab>();
            tab.InitUI(i, this, item.text, false);
            mTabMap[i] = tab;
            UIPage page = mLoader.InstantiateLuaCtrl1(item.prefab, item.script, tfPages).gameObject.AddComponent<UIPage>();
            mPageMap[i] = page;
            // Pages start hidden. Only the selected one is shown, by OnTabSelect.
            page.gameObject.SetActive(false);
        }
        // The caller passes a 1-based index, so 1 selects tab 0. An index with no tab throws
        // KeyNotFoundException.
        SelectTab(_selectLuaIdx - 1); //lua默认从1起始
    }
    /// <summary>
    /// 选择页签
    /// </summary>
    public void SelectTab(int _idx)
    {
        var tab = mTabMap[_idx];
        // The page does not switch here. Turning the toggle on reaches OnTabSelect through the
        // tab's value-changed handler.
        tab.SetIsOn(true);
    }
    //按钮组对象映射字典
    public Dictionary<int, UITab> mTabMap = new Dictionary<int, UITab>();
    //页面对象映射面板
    public Dictionary<int, UIPage> mPageMap = new Dictionary<int, UIPage>();
    private int mLastSelectIdx = -1;
    /// <summary>
    /// 页签改变事件
    /// </summary>
    public void OnTabSelect(int _idx)// UITab调用
    {
        // Reselecting the current tab does nothing, so its page stays shown.
        if (_idx == mLastSelectIdx) { Debug.Log("OnTabSelect, repeated: _idx:" + _idx); return; }
        // -1 means no page is shown yet, so there is nothing to hide.
        if (mLastSelectIdx >= 0) { mPageMap[mLastSelectIdx].gameObject.SetActive(false); }
        mPageMap[_idx].gameObject.SetActive(true);
        mLastSelectIdx = _idx;
    }
}
