/*
 * Manages a growing list of LuaComponent instances created under one parent from a prefab and Lua
 * script through the resource loader. Callers address items by 1-based index; hidden items stay in
 * the list for reuse, and only Remove and RemoveAll destroy them. Lookups hand back each item's
 * Lua table (luaEnv) rather than the component.
 */
using System.Collections.Generic;
using UnityEngine;
using XLua;

public class LuaUnitPool
{
    private Transform mb_vParentTf;
    private string mb_vPrefabName;
    private string mb_vLuaScript;
    private List<LuaComponent> mb_vObjList;
    private List<LuaTable> mb_vLuaObjList;

    /// <summary>
    /// Counts items whose own active flag is set, ignoring whether the parent node is hidden.
    /// </summary>
    public int iActivityCount
    {
        get
        {
            var iCount = 0;
            if (mb_vObjList != null)
            {
                for (int i = 0; i < mb_vObjList.Count; i++)
                {
                    if (mb_vObjList[i].gameObject.activeSelf)
                    {
                        iCount++;
                    }
                }
            }
            return iCount;
        }
    }

    public int GetActivityCount()
    {
        return iActivityCount;
    }

    public int GetCount()
    {
        return vObjList.Count;
    }

    public List<LuaComponent> vObjList
    {
        get
        {
            if (mb_vObjList == null)
                mb_vObjList = new List<LuaComponent>();
            return mb_vObjList;
        }
    }

    public List<LuaTable> GetLuaObjList()
    {
        if (mb_vLuaObjList == null)
            mb_vLuaObjList = new List<LuaTable>();
        var vLuaComList = vObjList;
        // The same list instance is cleared and refilled on every call, so a list returned earlier
        // changes too.
        mb_vLuaObjList.Clear();
        for (int i = 0; i < vLuaComList.Count; i++)
        {
            mb_vLuaObjList.Add(vLuaComList[i].luaEnv);
        }
        return mb_vLuaObjList;
    }

    public LuaUnitPool(Transform _tfParent, string _prefabName, string _luaScript)
    {
        mb_vParentTf = _tfParent;
        mb_vPrefabName = _prefabName;
        mb_vLuaScript = _luaScript;
    }

    /// <summary>
    /// 全部隐藏
    /// </summary>
    public void Hide()
    {
        for (int i = 0; i < vObjList.Count; i++)
        {
            vObjList[i].gameObject.SetActive(false);
        }
    }

    /// <summary>
    /// 全部显示
    /// </summary>
    public void Show()
    {
        for (int i = 0; i < vObjList.Count; i++)
        {
            vObjList[i].gameObject.SetActive(true);
        }
    }

    /// <summary>
    /// 隐藏节点
    /// </summary>
    public void HideNode()
    {
        // Toggles only the parent; items keep their own active flags, which iActivityCount reads.
        mb_vParentTf.gameObject.SetActive(false);
    }

    /// <summary>
    /// 显示节点
    /// </summary>
    public void ShowNode()
    {
        mb_vParentTf.gameObject.SetActive(true);
    }

    /// <summary>
    /// 获取指定同索引对象
    /// </summary>
    /// <param name="index"></param>
    /// <returns></returns>
    public LuaTable GetObj(int index)
    {
        // Converts the 1-based index. Any index past the end appends exactly one new object: with
        // 2 items, asking for 3 or 7 both create the third. An existing item is reactivated before
        // being returned.
        index -= 1;
        if (index < vObjList.Count)
        {
            vObjList[index].gameObject.SetActive(true);
            return vObjList[index].luaEnv;
        }
        LuaComponent tfObj = ResourcesManager.Instance.loader.InstantiateLuaCtrl1(mb_vPrefabName, mb_vLuaScript, mb_vParentTf);
        vObjList.Add(tfObj);
        return tfObj.luaEnv;
    }

    /// <summary>
    /// 获取隐藏中的一个对象
    /// </summary>
    /// <returns></returns>
    public LuaTable GetAnyHide()
    {
        var iCount = vObjList.Count;
        for (int i = 0; i < iCount; i++)
        {
            if (!vObjList[i].gameObject.activeSelf)
            {
                vObjList[i].gameObject.SetActive(true);
                return vObjList[i].luaEnv;
            }
        }
        // With no hidden item, Count+1 always lands past the end, so GetObj creates a new one.
        return GetObj(iCount + 1);
    }

    /// <summary>
    /// 只是获取指定索引对象,如果没有不创建
    /// </summary>
    /// <param name="index"></param>
    /// <returns></returns>
    public LuaTable GetObjOnly(int index)
    {
        // Unlike GetObj, it neither activates nor creates; past the end it returns null.
        index -= 1;
        if (index < vObjList.Count)
        {
            return vObjList[index].luaEnv;
        }
        return null;
    }

    /// <summary>
    /// 删除指定索引对象
    /// </summary>
    /// <param name="index"></param>
    public void Remove(int index)
    {
        index -= 1;
        if (index >= vObjList.Count)
            return;
        // Destroy takes effect at the end of the frame, but the entry leaves the list now, so
        // later items shift down one index.
        GameObject.Destroy(vObjList[index].gameObject);
        vObjList.RemoveAt(index);
    }

    /// <summary>
    /// 删除全部
    /// </summary>
    public void RemoveAll()
    {
        for (int i = 0; i < vObjList.Count; i++)
        {
            GameObject.Destroy(vObjList[i].gameObject);
        }
        vObjList.Clear();
    }

    public void Destory() {
        RemoveAll();
    }
}
