/*
 * Shows a horizontal list of UIListData entries by creating cells only for the entries that fit
 * the scroll viewport, and it reuses hidden cells from a pool. SetData stores the list and calls
 * UpdateGrid. UpdateGrid sizes content for every entry, returns the shown cells to the pool and
 * shows the entries from beginIndex on, taking cells from the pool or cloning the view template.
 * Each frame, Update reads content's x position and picks a new first entry to lay out from. In
 * refreshing mode, set by BeginRefreshing or the two-argument SetData, it instead works out a
 * located index and passes it to scroRect.ScrollTo. The selection is a stored data index that is
 * broadcast to the shown cells.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// UpdateGrid fills items so that items[i] shows entry beginIndex + i, and SelectAtIndex and
/// SelectCurrentItem rely on that offset. UpdateGrid and EndRefreshing hide each cell they return
/// to itemsPool and set its index to -1.
/// </summary>
public class UIList : MonoBehaviour
{
    //当前索引
    public int selectedIndex;

    //模板
    public GameObject view;

    //虚拟Content的Rect
    public RectTransform content;

    /// <summary>
    /// Its viewport's width sets how many cells are shown, and it receives the ScrollTo calls made
    /// in refreshing mode and the UIDragBegin calls made while scrolling.
    /// </summary>
    public UIScrollRect scroRect;

    //数据
    public List<UIListData> mData;

    //所有可显示的Item
    private List<UIListItem> items = new List<UIListItem>();

    //item池
    private LinkedList<UIListItem> itemsPool = new LinkedList<UIListItem>();

    //当前可以显示的item下标
    private int cur;

    // 总Item数量
    private int totalCount;

    // 可以显示的item数量
    private int num;

    //第一个item下标
    private int beginIndex = 0;

    //定位到的下标
    private int locatIndex = -1;

    //item的大小
    public Vector2 size;

    //记录Horizontal布局Padding的位置
    private Vector4 padding;

    //记录Horizontal布局spacing
    public int spacing;

    /// <summary>
    /// Holds content's x from the last frame that reached the end of Update, truncated to int;
    /// comparing against it tells which way the content moved. The early returns in Update leave it
    /// unchanged.
    /// </summary>
    int lastposx = 0;

    //当前绘制指针的下标
    public int viewIndex = 0;

    //用于绘制size的变量
    private Rect viewRect = new Rect();

    //是否正在刷新
    private bool bRefreshing = false;

    public void Awake()
    {
        // -1 stands for no selected entry.
        selectedIndex = -1;
    }

    //每次view的改变都会调用
    public GameObject View
    {
        get { return view; }
        set
        {
            view = value;
            if (view != null)
            {
                // A null template keeps the old size. Every cell gets this one size in UpdateGrid,
                // because the size comes from the template's sizeDelta.
                size = view.GetComponent<RectTransform>().sizeDelta;
            }
        }
    }

    /// <summary>
    /// Goes back to the first entry: refreshing mode ends, which pools its cells, and content
    /// returns to x 0 before the layout. A null list is stored but nothing is laid out, and Update
    /// then does nothing each frame.
    /// </summary>
    public void SetData(List<UIListData> data)
    {
        selectedIndex = -1;
        beginIndex = 0;
        mData = data;
        if (mData != null)
        {
            EndRefreshing();
            ResetContentPosition();
            UpdateGrid();
        }
    }

    /// <summary>
    /// Unlike the one-argument form, this keeps content's position and enters refreshing mode.
    /// Update then computes locatIndex from the scroll position instead of recycling cells, and the
    /// layout starts from the beginIndex given.
    /// </summary>
    public void SetData(List<UIListData> data, int beginIndex)
    {
        selectedIndex = -1;
        this.beginIndex = beginIndex;
        mData = data;
        if (mData != null)
        {
            BeginRefreshing();
            UpdateGrid();
        }
    }

    public void SelectAtIndex(int index)
    {
        // Negative indices are ignored, so -1 cannot be passed here to clear the selection.
        if (index < 0)
            return;
        // If the selected item, when shown, no longer reports itself as selected, the stored selection is
        // dropped so the same index can be picked again.
        if (selectedIndex >= beginIndex && selectedIndex - beginIndex < items.Count && !items[selectedIndex - beginIndex].itemScript.onItemSelected)
            selectedIndex = -1;
        // An index past the end of mData leaves selectedIndex as it was but is still broadcast
        // below. Asking again for the index already stored returns early, so the cells are not
        // told twice.
        if (index >= 0 && index < mData.Count)
        {
            if (selectedIndex == index)
                return;
            selectedIndex = index;
        }
        int i = 0;

        // Every shown cell receives the index. In BaseItemSelected only the cell whose
        // ItemData.index equals it shows the effect, and the other cells do nothing, so a previous
        // effect is not hidden here.
        while (i < items.Count)
        {
            items[i].itemScript.BaseItemSelected(index);
            i++;
        }
    }

    public void SelectCurrentItem()
    {
        // Only a selection among the shown cells, which hold the entries from beginIndex on.
        if (selectedIndex < beginIndex || selectedIndex >= beginIndex + items.Count)
            return;

        // Example: beginIndex 3 with four shown cells covers entries 3 to 6, and selectedIndex 5
        // picks items[2].
        items[selectedIndex - beginIndex].itemScript.BaseItemSelected(selectedIndex);
    }

    public void BeginRefreshing()
    {
        bRefreshing = true;
        // locatIndex is set only in Update's refreshing branch and cleared by EndRefreshing, so
        // calling BeginRefreshing again scrolls back to the last located entry.
        if (locatIndex != -1)
            scroRect.ScrollTo(locatIndex);
    }

    public void EndRefreshing()
    {
        // Outside refreshing mode nothing changes and the shown cells stay where they are.
        if (bRefreshing == false)
            return;
        bRefreshing = false;
        locatIndex = -1;
        int i = 0;
        while (i < items.Count)
        {
            // Cells go to the pool's tail while getItem takes from its head, so the cell pooled
            // longest is reused first.
            itemsPool.AddLast(items[i]);
            items[i].setPosition(-1);
            items[i].gameObject.SetActive(false);
            i++;
        }

        items.Clear();
    }

    void ResetContentPosition()
    {
        // Only x is reset; the y position is kept.
        content.anchoredPosition = new Vector2(0, content.anchoredPosition.y);
    }

    //下一个添加的下标
    private int nextIndex = 0;
    //当前操作的item
    private UIListItem item;

    private void UpdateGrid()
    {
        // The shown cells go back to the pool, so laying out again reuses them.
        foreach (var old in items)
        {
            itemsPool.AddLast(old);
            old.setPosition(-1);
            old.gameObject.SetActive(false);
        }
        items.Clear();
        cur = beginIndex;
        num = displayNum();
        totalCount = mData.Count;

        // Content is sized for all entries, not just the shown ones, so the scroll range covers
        // the whole list while only num cells exist.
        content.sizeDelta = getContentSize();

        viewRect.size = size;

        // With fewer entries than slots, every entry is shown; for example, 4 slots and 3 entries
        // give num 3.
        if (num > totalCount)
            num = totalCount;

        // Shows entries beginIndex to beginIndex + num - 1 and stops early at the end of mData.
        // Example: beginIndex 5, num 4 and totalCount 7 show entries 5 and 6.
        while (cur >= beginIndex && cur < totalCount && cur < beginIndex + num)
        {
            // nextIndex tells getItem which slot of items to fill. It runs 0, 1, 2 in order, so
            // each call adds exactly one slot.
            nextIndex = cur - beginIndex;
            item = getItem();

            // Example: spacing 10, size.x 100, padding.x 0 and cur 2 give x = 220 from the content's left.
            viewRect.position = new Vector2(spacing * cur + cur * (int)size.x + padding.x + content.position.x, content.position.y);

            item.Show(viewRect, cur, mData[cur]);
            // Show runs Init on the cell's script, and Init hides any selection effect, so the
            // stored selection has to be applied again here.
            if (selectedIndex == cur)
                item.itemScript.BaseItemSelected(cur);
            // This break and the one below end on the same last cell; they differ only in the
            // value cur holds afterwards.
            if (beginIndex != 0 && cur == beginIndex + num - 1)
            {
                break;
            }
            cur++;
            if (cur - beginIndex >= num)
            {
                break;
            }
        }
        cur--;
    }

    public void RemoveOne()
    {
        // The flag is set directly instead of calling EndRefreshing, so locatIndex keeps its
        // value, and UpdateGrid still pools the cells. An empty list loses nothing but is still
        // laid out again.
        bRefreshing = false;
        if (mData.Count > 0)
        {
            mData.RemoveAt(mData.Count - 1);
        }
        UpdateGrid();
    }

    /// <summary>
    /// This runs every frame. It handles refreshing mode first, then stops when all data fits, then
    /// recycles items for the entries the scroll brings into view.
    /// </summary>
    private void Update()
    {
        if (mData == null)
            return;
        float width = content.anchoredPosition.x;
        // Example used below: totalCount 10, size.x 100 and spacing 10 give tempCount 5, tempX
        // 180, tempEX 60 and zjtempEX 70.
        int tempCount = totalCount / 2;
        int tempX = tempCount * (int)size.x - 320;
        int tempEX = (tempCount + 1) * spacing;
        int zjtempEX = (tempCount + 2) * spacing;
        DebugEx.Log(width + "UIList" + tempX + "UIList" + size.x);
        // With the example numbers, refreshing mode drops every cell through RefreshMiddle while
        // width is between 180 and 310.
        if (width >= tempX && width <= (tempX + size.x + spacing * 3) && bRefreshing)
        {
            RefreshMiddle();
            return;
        }
        if (bRefreshing)
        {
            // The cast applies to the difference before the integer division. Example: beginIndex
            // 0, width 400 and tempX 180 with a step of 110 give 220 / 110 = 2.
            locatIndex = beginIndex + (int)(width - tempX) / (int)(size.x + spacing);
            if (locatIndex >= 0)
            {
                // A result past the end is held at the last entry.
                if(locatIndex >= mData.Count)
                    locatIndex = mData.Count - 1;
                // Only the pool's head is taken: Find on the head's own value returns that head
                // node, and the break ends the loop after one cell. So each frame moves at most
                // one pooled cell into items, shown off at -1000, -1000 with the located entry's
                // data.
                for (int i = 0; i < itemsPool.Count; i++)
                {
                    var temp = itemsPool.Find(itemsPool.First.Value);
                    if (temp != null)
                    {
                        itemsPool.Remove(temp);
                        viewRect.position = new Vector2(-1000, -1000);
                        temp.Value.Show(viewRect, locatIndex, mData[locatIndex]);
                        items.Add(temp.Value);
                        // Init inside Show cleared the selection, so it is applied again when the
                        // located entry is the selected one.
                        if (locatIndex == selectedIndex)
                        {
                            temp.Value.itemScript.onItemSelected = true;
                            temp.Value.itemScript.BaseItemSelected(locatIndex);
                        }
                        break;
                    }
                }
                scroRect.ScrollTo(locatIndex);
            }
            // Refreshing mode never reaches the recycling below, and lastposx is not updated while
            // that mode lasts.
            return;
        }
        // When every entry already has a cell, there is nothing to recycle.
        if (totalCount <= num)
        {
            return;
        }

        // A rising width means content moved right since the last frame. With the example numbers,
        // UIDragBegin is called when moving right inside 70 to 390 or moving left inside -260 to
        // 60.
        if (width > lastposx)
        {
            if (width >= zjtempEX && width <= zjtempEX + 320)
            {
                scroRect.UIDragBegin();
            }
        }
        else if (width < lastposx)
        {
            if (width >= tempEX - 320 && width <= tempEX)
            {
                scroRect.UIDragBegin();
            }

            // Moving left below tempEX + 2 * spacing, 80 in the example, puts the template view's
            // first child back at local 0, 0; the shown cells are not touched.
            if(width < tempEX + spacing * 2)
            {
                view.transform.GetChild(0).localPosition = new Vector2(0, 0);
            }
        }

        // When the first entry in view changes, the pooled cells are laid out again from it.
        int first = (int)Mathf.Clamp(-width / (size.x + spacing), 0, totalCount - num);
        // Example: width -250, size.x 100 and spacing 10 give 250 / 110 = 2.27, truncated to 2. A
        // positive width clamps to 0, and the upper bound totalCount - num keeps the last num
        // entries covered. UpdateGrid runs only when the first entry changes.
        if (first != beginIndex)
        {
            beginIndex = first;
            UpdateGrid();
        }

        lastposx = (int)width;
    }

    public void RefreshMiddle()
    {
        // With no shown cells nothing is hidden, and the pool keeps its cells.
        if (items.Count <= 0)
            return;

        int i = 0;
        while (i < items.Count)
        {
            items[i].setPosition(-1);
            items[i].gameObject.SetActive(false);
            // Clearing itemScript makes the next Show look the script up again on the cell's first
            // child.
            items[i].itemScript = null;
            i++;
        }

        // Both lists are emptied, so getItem finds no pooled cell and clones the template again.
        // The old cells stay as hidden children of content, and the loop below moves them to
        // -1000, -1000.
        itemsPool.Clear();
        items.Clear();
        for (int j = 0; j < content.childCount; j++)
        {
            var temp = content.GetChild(j);
            temp.transform.position = new Vector2(-1000, -1000);
            temp.gameObject.SetActive(false);
        }
    }

    //重整Item
    private void reIndex()
    {
        // Shows items[i] with entry beginIndex + i, the same pairing that UpdateGrid uses.
        for (int i = 0; i < items.Count; i++)
        {
            viewRect.position = new Vector2((beginIndex + i) * (int)size.x + content.position.x + padding.x + spacing, content.position.y);
            viewRect.size = size;
            items[i].Show(viewRect, beginIndex + i, mData[i + beginIndex]);
        }
        if (beginIndex == 0)
        {
            items[0].transform.GetChild(0).localPosition = new Vector2(0, 0);
        }
    }

    private UIListItem getItem()
    {
        UIListItem item;
        // The pool head is used first. A new clone of view is made only when the pool is empty.
        //从池子中获得item
        if (itemsPool.Count > 0)
        {
            item = itemsPool.First.Value;
            itemsPool.RemoveFirst();
        }
        else
        {
            //采用模板动态生成一个item
            GameObject obj = Instantiate(view);
            obj.SetActive(true);
            item = ensureItem(obj, 0);
            // Setting parent this way keeps the clone's world position; Show places the cell
            // afterwards.
            item.transform.parent = content;
        }
        // Pads items with nulls up to nextIndex so that the slot exists. Within UpdateGrid the
        // list is cleared first and nextIndex rises by one each call, so one slot is added per
        // call.
        while (nextIndex >= items.Count)
        {
            items.Add(null);
        }
        //加入已显示的items
        items[nextIndex] = item;
        return item;
    }

    //限制item的属性正确
    private UIListItem ensureItem(GameObject obj, int index)
    {
        // Reuses a UIListItem already on the clone and adds one only when the template has none.
        UIListItem item = obj.GetComponent<UIListItem>();
        if (item == null)
        {
            item = obj.AddComponent<UIListItem>();
        }
        return item;
    }

    //获得Content的大小
    private Vector2 getContentSize()
    {
        // Example: spacing 10, size.x 100, totalCount 5 and padding.x 0 give a width of 550; the
        // height is the item's.
        float width = spacing * totalCount + (int)size.x * totalCount + padding.x;
        return new Vector2(width, size.y);
    }

    //是否是纵向布局
    public bool isVertical()
    {
        // This always returns true, so displayNum reads the viewport's width.
        return true;
    }
    //计算需要显示数量
    private int displayNum()
    {
        // With a viewport width of 0 and zero padding, the check below fails and 0 is returned, so
        // UpdateGrid shows no cells.
        var h = isVertical() ? scroRect.viewport.rect.width : scroRect.viewport.rect.height;
        var t = spacing + size.x;
        var num = 0;
        if (h + padding.z + padding.w > 0)
        {
            // Example: a viewport 300 wide, size.x 100 and spacing 10 give 300 / 110 + 1 = 3.7, which
            // rounds up to 4 (cells partly in view at both ends).
            float temp = h / t + num + 1;
            if (temp <= 0)
            {
                num = 1;
            }
            else
            {
                num = (int)Mathf.Ceil(temp);
            }
        }
        return num;
    }
}
