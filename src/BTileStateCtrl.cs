/*
 * Keeps a tile's show type (state mod 5) and sets its MeshRenderer material to the entry at that
 * index in the shared static list. It also remembers the previous different show type so
 * BackLastState can switch back to it.
 */
using UnityEngine;
using System.Collections.Generic;

public class BTileStateCtrl : MonoBehaviour
{ 
    public MeshRenderer m_MeshRender;

    /// <summary>
    /// 状态对应的材质
    /// </summary>
    static List<Material> s_ResMatList;
    public static List<Material> sResMatList
    {
        get
        {

            // The list is created empty on first read, so until materials are added SetState only
            // records the state.
            if (s_ResMatList == null)
            {
                s_ResMatList = new List<Material>(6);
            }

            return s_ResMatList;
        }
    }

    void Awake()
    {
        m_MeshRender = this.transform.GetComponent<MeshRenderer>();
    }

    #region MyRegion


    /// <summary>
    /// 2000格子的状态。表现ShowType。但限制为1-4. 0显示前景图，5-9显示背景图
    /// 状态：  -1: 初始化，SetCtrl调用以后设置为0
    /// </summary>
    private int curState = -1;

    //上一个不同的状态，用于显示区域聚焦和局部大厅的撒点
    private int lastLastState = 0;

    #endregion


    #region 接口
    public void SetState(int _state)
    {
        // For example, 7 and 2 both give show type 2. A negative state gives a negative show type,
        // and the range check below keeps it from touching the material.
        var _showType = _state % 5;

        if (_showType == curState)
        {
            return;
        }
        if (curState != -1)   //-1 请求2000和3000协议，第一次设置。0 3000 协议设置
        {
            lastLastState = curState;
        }
        curState = _showType;

        // The tile shows the material of its show type, when sResMatList has one for it.
        if (m_MeshRender != null && _showType >= 0 && _showType < sResMatList.Count)
        {
            m_MeshRender.material = sResMatList[_showType];
        }
    }

    //撒豆子用
    public void BackLastState()
    {
        if (lastLastState <= 0)
        {
            return;
        }

        // Restoring also stores the current type as the last one, so repeated calls swap between
        // the two types.
        SetState(lastLastState);
    }
    #endregion
}
