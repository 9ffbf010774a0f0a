using UnityEngine;

/// <summary>
/// The first scene's start object: builds what the scene holds from the boot view, opens the splash,
/// and runs the game's main loop once the game is ready.
/// </summary>
public class VH515 : MonoBehaviour
{
    void Awake()
    {
        ResourcesManager.Instance.resourcesLoader.InstantiatePrefab("Prefab/Boot", null);
        UIManager.Instance.Show<UISplash>();
    }

    void Update()
    {
        if (Game.Instance.IsInit())
        {
            Game.Instance.MainLoop();
        }
    }

    void OnApplicationQuit()
    {
        Game.Instance.Dispose();
    }
}
