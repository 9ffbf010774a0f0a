/*
 * Snaps a horizontal ScrollRect to evenly spaced pages, one per child of uUIGrid. InitPageArray
 * runs on every enable and maps page indexes to normalized scroll positions. Update eases the
 * scroll toward targetPagePosition whenever no drag is under way. The drag-end handler and the
 * navigation methods only change that target and currentPage.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class UICenterOnChild : MonoBehaviour, IBeginDragHandler, IEndDragHandler
{
    public Transform uUIGrid; //Panel
    public float scrollSpeed = 8f;
    List<Transform> items = new List<Transform>();
    ScrollRect scrollRect;
    private float[] pageArray;
    private float targetPagePosition;
    private bool isDrag = false;
    private bool isTurn = false;
    private int pageCount;
    private int currentPage = 0;

    public Action<int> mb_vOnDragEndAction;

    void Awake()
    {
        // The ScrollRect must be on this same GameObject, because Update uses it every frame.
        scrollRect = this.GetComponent<ScrollRect>();
    }

    void OnEnable()
    {
        InitPageArray();
    }

    void Start()
    {

    }

    public void InitPageArray()
    {
        foreach (Transform child in uUIGrid)
        {
            items.Add(child);
        }

        pageCount = uUIGrid.childCount;
        pageArray = new float[pageCount];
        for (int i = 0; i < pageCount; i++)
        {
            // Pages are spread over 0 to 1, so 5 children give 0, 0.25, 0.5, 0.75 and 1. A single
            // child sits at 0, which avoids dividing by zero.
            pageArray[i] = pageCount > 1 ? 1f / (pageCount - 1) * i : 0f;
        }

        // Starts on the last page, the right end of the scroll, once there are pages.
        if (pageCount > 0)
        {
            targetPagePosition = pageArray[pageCount - 1];
            currentPage = pageCount - 1;
        }
    }

    // Update is called once per frame
    void Update()
    {
        if (!isDrag && !isTurn)
        {
            // Each frame moves a fixed share of the remaining gap, for example 8 * 0.016 = 0.128
            // at about 60 fps, so the motion slows as it nears the page.
            scrollRect.horizontalNormalizedPosition =
                Mathf.Lerp(scrollRect.horizontalNormalizedPosition, targetPagePosition,
                    scrollSpeed * Time.deltaTime);
        }
    }

    public void OnBeginDrag(PointerEventData eventData)
    {
        isDrag = true;
    }

    public void OnEndDrag(PointerEventData eventData)
    {
        isDrag = false;
        // With no pages yet there is nothing to snap to.
        if (pageCount == 0)
        {
            return;
        }

        //找到距离当前位置最近的page
        float currPos = scrollRect.horizontalNormalizedPosition;

        // A linear search finds the nearest page, and ties keep the lower index. With 5 pages and
        // a release at 0.6 the distances are 0.6, 0.35, 0.1, 0.15 and 0.4, so page 2 wins.
        int _currentPage = 0;
        float distance = Math.Abs(pageArray[_currentPage] - currPos);
        for (int i = 1; i < pageArray.Length; i++)
        {
            float temp = Math.Abs(pageArray[i] - currPos);
            if (temp < distance)
            {
                _currentPage = i;
                distance = temp;
            }
        }

        targetPagePosition = pageArray[_currentPage];
        currentPage = _currentPage;

        if (mb_vOnDragEndAction != null)
            mb_vOnDragEndAction(_currentPage);
    }

    /// <summary>
    /// 左滑动
    /// </summary>
    public void ToLeft()
    {
        // Steps stop at either end, and Update then animates to the new target.
        if (currentPage > 0)
        {
            currentPage--;
            targetPagePosition = pageArray[currentPage];
        }
    }

    /// <summary>
    /// 右滑动
    /// </summary>
    public void ToRight()
    {
        if (currentPage < pageCount - 1)
        {
            currentPage++;
            targetPagePosition = pageArray[currentPage];
        }
    }

    /// <summary>
    /// 到指定索引处
    /// </summary>
    /// <param name="iIndex">定位</param>
    public void TurnToIndex(int iIndex)
    {
        if (iIndex >= 0 && iIndex < pageCount)
        {
            // Sets the scroll position outright instead of waiting for Update's easing; isTurn is
            // cleared again before the method returns.
            isTurn = true;
            targetPagePosition = pageArray[iIndex];
            currentPage = iIndex;


            scrollRect.horizontalNormalizedPosition = targetPagePosition;

            isTurn = false;
        }
    }
    
    /// <summary>
    /// 到指定索引处
    /// </summary>
    /// <param name="iIndex">定位</param>
    public void MoveToIndex(int iIndex)
    {
        if (iIndex >= 0 && iIndex < pageCount)
        {
            // Unlike TurnToIndex, this only moves the target, so Update animates the scroll there.
            targetPagePosition = pageArray[iIndex];
            currentPage = iIndex;
        }
    }

    //获取当前页面的index
    public int GetCurrentPageIndex()
    {
        return currentPage;
    }

    /// <summary>
    /// 刷新当前页面
    /// </summary>
    /// <param name="index"></param>
    public void SetCurrentPageIndex(int index)
    {
        // There is no range check here: index must lie between 0 and pageCount - 1, or the array
        // access throws.
        currentPage = index;
        targetPagePosition = pageArray[currentPage];
    }

    //获取总页数
    public int GetTotalPages()
    {
        return pageCount;
    }
}
