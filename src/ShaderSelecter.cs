/*
 * Picks a material for the Image or RawImage on this object from a set of active string flags.
 * Each materailData entry lists the flags it stands for. _SetFlag edits the active set, and
 * _ResetView chooses the first entry whose flags equal that set exactly, in any order. The static
 * helpers apply either step across a transform hierarchy.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

[System.Serializable]
public class ShaderSelecterMaterail
{
    public Material material;
    public List<string> flag;
}

public class ShaderSelecter : MonoBehaviour
{
    public List<ShaderSelecterMaterail> materailData;

    [SerializeField] Image m_targetImage = null;
    [SerializeField] RawImage m_targetRawImage = null;

    [SerializeField] List<string> m_flag = null;

    /// <summary>
    /// The Image takes priority when both components exist; when neither exists, nothing changes.
    /// </summary>
    private void SetMaterail(Material material)
    {
        if (m_targetImage != null)
        {
            m_targetImage.material = material;
        }
        else if (m_targetRawImage != null)
        {
            m_targetRawImage.material = material;
        }
    }

    /// <summary>
    /// Replaces any serialized targets with this object's own components. Sorting each entry's
    /// flags once here lets _ResetView compare the lists position by position after sorting m_flag
    /// the same way.
    /// </summary>
    private void Awake()
    {
        m_targetImage = GetComponent<Image>();
        m_targetRawImage = GetComponent<RawImage>();

        foreach (var one in materailData)
        {
            one.flag.Sort();
        }
    }

    /// <summary>
    /// Adding a flag that is already present, or removing one that is absent, changes nothing, so
    /// m_flag never holds duplicates. Passing resetView false lets several changes be applied
    /// together later.
    /// </summary>
    public void _SetFlag(string flag, bool isOn, bool resetView)
    {
        if (isOn)
        {
            if (!m_flag.Contains(flag))
            {
                m_flag.Add(flag);
            }
        }
        else
        {
            if (m_flag.Contains(flag))
            {
                m_flag.Remove(flag);
            }
        }

        if (resetView)
        {
            _ResetView();
        }
    }

    public void _ResetView()
    {
        m_flag.Sort();

        int count = m_flag.Count;
        Material choose = null;
        // The match must be exact. For example, the active flags {"b","a"} sort to {"a","b"} and
        // match an entry listing "b","a", but not one listing "a","b","c". An empty set matches an
        // entry with no flags. With no match, choose stays null and null is applied as the
        // material.
        foreach (var one in materailData)
        {
            int count1 = one.flag.Count;
            bool same = true;

            if (count1 == count)
            {
                for (int i = 0; i < count1; i++)
                {
                    if (one.flag[i] != m_flag[i])
                    {
                        same = false;
                        break;
                    }
                }
            }
            else
            {
                same = false;
            }

            if (same)
            {
                choose = one.material;
                break;
            }
        }
        SetMaterail(choose);
    }

    /// <summary>
    /// Applies to target first, then, when recursion is true, depth-first to every descendant;
    /// transforms without a ShaderSelecter are passed over.
    /// </summary>
    public static void SetFlag(Transform target, string flag, bool isOn, bool recursion, bool resetView)
    {
        var script = target.GetComponent<ShaderSelecter>();
        if (script != null)
        {
            script._SetFlag(flag, isOn, resetView);
        }

        int childCount = target.childCount;
        if (recursion && childCount != 0)
        {
            for (int i = 0; i < childCount; i++)
            {
                SetFlag(target.GetChild(i), flag, isOn, recursion, resetView);
            }
        }
    }

    public static void ResetView(Transform target, bool recursion)
    {
        var script = target.GetComponent<ShaderSelecter>();
        if (script != null)
        {
            script._ResetView();
        }

        int childCount = target.childCount;
        if (recursion && childCount != 0)
        {
            for (int i = 0; i < childCount; i++)
            {
                ResetView(target.GetChild(i), recursion);
            }
        }
    }
}
