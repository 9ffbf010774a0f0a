using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class UITabPage : MonoBehaviour
{
    //tag页签ui的对象
    public Transform tfTabs;

    //多组ui的对象，内容物
    public Transform tfPages;

    //按钮组对象映射字典
    public Dictionary<int, UITab> mTabMap = new Dictionary<int, UITab>();

    //页面对象映射面板
    public Dictionary<int, UIPage> mPageMap = new Dictionary<int, UIPage>();

    /// <summary>
    /// 搭建以UITabPage为核心的UI界面
    /// </summary>
    /// <param name="data"></param>
    /// <param name="tabIndex"></param>
    public void InitUI(UITabPageData data, int tabIndex)
    {
        //没有在预设体上挂脚本，则挂上脚本
        {
            // A ToggleGroup is added if the tab root does not already have one.
            if (tfTabs.GetComponent<ToggleGroup>() == null)
                tfTabs.gameObject.AddComponent<ToggleGroup>();
        }

        //循环初始化页签数据，创建对应的页面
        for (int i = 0; i < data.list.Length; i++)
        {
            UITabPagePageData tabData = data.list[i];
            // This copy of i lets each listener keep its own index.
            int index = i;

            //页签
            Transform tfTabModel = tfTabs.Find("UITabModel");
            // The template is cloned under the same parent and activated, because the clone keeps
            // the template's active state.
            GameObject goTab = GameObject.Instantiate(tfTabModel.gameObject, tfTabs);
            goTab.SetActive(true);
            goTab.name = "tab-" + i;
            UITab tab = goTab.GetComponent<UITab>();
            tab.Set(i, tabData.text);

            //页面
            Transform tfPageModel = tfPages.Find("UIPageModel");
            GameObject goPage = GameObject.Instantiate(tfPageModel.gameObject, tfPages);
            goPage.SetActive(true);
            goPage.name = "page-" + i;
            UIPage page = goPage.GetComponent<UIPage>();

            {
                // The script is looked up by type name. If it is missing, it is added through
                // Type.GetType. It is stored only when it implements ISister.
                ISister component = goPage.GetComponent(tabData.script) as ISister;
                if (component == null)
                    component = goPage.AddComponent(System.Type.GetType(tabData.script)) as ISister;
                if (component != null)
                {
                    page.iObj = component;
                }
            }

            page.Set(i);
            mPageMap[i] = page;

            //注册点击事件
            tfTabs.GetChild(i).GetComponent<Toggle>().onValueChanged.AddListener(delegate (bool isOn)
                {
                    if (isOn)
                    {
                        OnTabSelect(index);
                    }
                    else
                    {
                        // Turning a toggle off passes -1, which hides every page.
                        OnTabSelect(-1);
                    }
                });
        }

        //默认选择指定的页签
        tfTabs.GetChild(tabIndex).GetComponent<Toggle>().isOn = true;
        // The start page is also shown directly here, not only through the toggle event.
        SelectTab(tabIndex);
    }

    /// <summary>
    /// 选择页签
    /// </summary>
    /// <param name="selIndex"></param>
    public void SelectTab(int selIndex)
    {
        // Page i stays active only when selIndex equals i. Children without a UIPage are logged
        // and skipped.
        for (int i = 0; i < tfPages.childCount; i++)
        {
            var page = tfPages.GetChild(i).GetComponent<UIPage>();
            if (page == null)
            {
                Debug.LogError("该UITabPage，子节点身上没有加载UIPage脚本 " + this.gameObject);
                continue;
            }
            page.gameObject.SetActive(selIndex == i);
        }
    }

    /// <summary>
    /// 页签改变事件 
    /// </summary>
    /// <param name="selIndex">sel index.</param>
    public void OnTabSelect(int selIndex)
    {
        SelectTab(selIndex);
    }
}
