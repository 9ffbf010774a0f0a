using UnityEngine;

/// <summary>
/// Units of one kind under one parent: hands out a hidden one, or makes a new one from
/// "Prefab/UI/Unit/&lt;T&gt;" (built-in Resources); the unit is active when returned.
/// </summary>
public class UnitPool<T> where T : MonoBehaviour
{
    private readonly Transform m_tfParent;

    public UnitPool(Transform tfParent)
    {
        m_tfParent = tfParent;
    }

    public T GetAnyHide()
    {
        for (int i = 0; i < m_tfParent.childCount; i++)
        {
            T unit = m_tfParent.GetChild(i).GetComponent<T>();
            if (unit != null && !unit.gameObject.activeSelf)
            {
                unit.gameObject.SetActive(true);
                return unit;
            }
        }
        GameObject go = ResourcesManager.Instance.resourcesLoader.InstantiateUnit<T>(typeof(T).Name, m_tfParent);
        go.SetActive(true);
        return go.GetComponent<T>();
    }
}
