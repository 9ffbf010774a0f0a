using UnityEngine;
using UnityEngine.SceneManagement;

public class SceneMgr
{
    public static readonly SceneMgr Instance = new SceneMgr();

    /// <summary>
    /// Starts loading the scene; the panels of the old scene are dropped at once (UIManager
    /// listens to SenceChange and keeps those under NodeLoading).
    /// </summary>
    public AsyncOperation LoadScene(string sceneName)
    {
        Inform.Dispatch(eInfomId.SenceChange);
        return SceneManager.LoadSceneAsync(sceneName);
    }
}
