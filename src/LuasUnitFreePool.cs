/*
 * Recycles GameObjects built from one prefab with several Lua controllers, keeping an active list
 * and a cache of deactivated ones. Instantiate reuses the oldest cached object before loading a
 * new one, and Destroy parks an active object in the cache instead of destroying it. The parent is
 * given on each Instantiate, so reused objects are reparented.
 */
using System.Collections.Generic;
using UnityEngine;
using XLua;

public class LuasUnitFreePool
{
    private string mb_vPrefabPath;
    private List<string> mb_vLuaScripts;

    private List<GameObject> m_activeGameObjectList = new List<GameObject>();
    private List<GameObject> m_cacheGameObjectList = new List<GameObject>();

    public LuasUnitFreePool(string vPrefabPath, List<string> luaScripts = null)
    {
        mb_vPrefabPath = vPrefabPath;
        mb_vLuaScripts = luaScripts == null ? new List<string>() : luaScripts;
    }

    public GameObject Instantiate(Transform tfParent)
    {
        GameObject go = null;
        if (m_cacheGameObjectList.Count > 0)
        {
            go = m_cacheGameObjectList[0];
            m_cacheGameObjectList.RemoveAt(0);
            go.transform.SetParent(tfParent);
            go.SetActive(true);
        }
        else
        {
            go = ResourcesManager.Instance.loader.InstantiateLuaMultipleCtrls(mb_vPrefabPath, mb_vLuaScripts, tfParent);
        }
        m_activeGameObjectList.Add(go);
        return go;
    }

    public LuaTable Instantiate1(Transform tfParent)
    {
        // Returns the Lua table of the first script, so the pool needs at least one script name.
        return Instantiate(tfParent).GetLuaComponentMultiple(mb_vLuaScripts[0]);
    }

    public void Destroy(GameObject gameObject)
    {
        // Objects not in the active list, including ones already cached, only produce a warning.
        if (!m_activeGameObjectList.Contains(gameObject))
        {
            Debug.LogWarning("非池中物体");
            return;
        }
        gameObject.SetActive(false);
        m_activeGameObjectList.Remove(gameObject);
        m_cacheGameObjectList.Add(gameObject);
    }

    public void Destroy1(LuaTable luaTable)
    {
        // Reads the GameObject the Lua table holds under this key and returns it to the cache.
        var go = luaTable.Get<GameObject>("__this.gameObject");
        Destroy(go);
    }

    public List<GameObject> GetAllActive()
    {
        return m_activeGameObjectList;
    }

    public void ClearActive()
    {
        // Walks backward because each Destroy call removes its entry from the active list.
        for (int i = m_activeGameObjectList.Count; i > 0 ; i--)
        {
            Destroy(m_activeGameObjectList[i-1]);
        }
    }

    public void ClearCache()
    {
        foreach (var item in m_cacheGameObjectList)
        {
            GameObject.Destroy(item);
        }
        m_cacheGameObjectList.Clear();
    }

    public void ClearPool()
    {
        foreach (var item in m_activeGameObjectList)
        {
            GameObject.Destroy(item);
        }
        m_activeGameObjectList.Clear();
        foreach (var item in m_cacheGameObjectList)
        {
            GameObject.Destroy(item);
        }
        m_cacheGameObjectList.Clear();
    }
}
