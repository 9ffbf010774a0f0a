/*
 * When its component is enabled, runs a timed coroutine that waits a frame and a second, clears
 * the resource manager's caches, then clears Unity's cache and all PlayerPrefs, and finally quits
 * the game.
 */
using System.Collections;
using UnityEngine;

public class CacheDelete : MonoBehaviour
{
    private void OnEnable()
    {
        StartCoroutine(Delete());
    }

    IEnumerator Delete()
    {
        yield return null;
        yield return new WaitForSeconds(1);
        ResourcesManager.Instance.ClearAllResources();
        ResourcesManager.Instance.ClearAllNotDestroyResources();
        ResourcesManager.Instance.ClearAllLuaText();
        yield return new WaitForSeconds(1);
        if (!Caching.ClearCache())
        {
            Debug.LogWarning("清理失败");
        }

        PlayerPrefs.DeleteAll();
        yield return new WaitForSeconds(1);
        Game.Instance.QuitGame();
    }
}
