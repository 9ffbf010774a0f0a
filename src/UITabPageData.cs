using System;
using UnityEngine;

[Serializable]
public struct UITabPagePageData
{
    //显示文本
    public string text;

    //代码控制的预设体路径
    public string prefab;

    //代码控制的脚本名
    //1、如果目标UI上没有脚本，则会自动加上
    //2、若没有脚本，提供的script就是空字符串，也是可以工作的
    public string script;
}

/// <summary>
/// The length of list sets how many tabs and pages InitUI builds.
/// </summary>
public struct UITabPageData
{
    //页签含有的tabPageData数据数量和按钮数量是一致的
    //在ui界面上，页签和页面是对应关系，都是自适应的，自动对应的，也是自适应和程序员传入的数据一致的
    //和数据相关的，前两个字段没啥用 似乎
    /// <summary>
    /// 控制预制体路径
    /// </summary>
    public string tabPrefab;

    public string tabScript;

    //list[0]对应1号按钮背后的数据，list[1]对应2号按钮的数据，依次类推
    /// <summary>
    /// Copying this struct copies only the array reference, so the copies share the pages.
    /// </summary>
    public UITabPagePageData[] list;
}
