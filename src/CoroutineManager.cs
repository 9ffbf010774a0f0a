using System.Collections;
using UnityEngine;

/// <summary>
/// Runs coroutines on one kept host, so they outlive panels and scene changes. A host placed in the
/// scene is used; otherwise one is created on first use.
/// </summary>
public class CoroutineManager : MonoBehaviour
{
    private static CoroutineManager s_host;

    void Awake()
    {
        s_host = this;
        DontDestroyOnLoad(gameObject);
    }

    public static new Coroutine StartCoroutine(IEnumerator _routine)
    {
        if (s_host == null)
        {
            new GameObject("CoroutineManager").AddComponent<CoroutineManager>();
        }
        return ((MonoBehaviour)s_host).StartCoroutine(_routine);
    }
}
