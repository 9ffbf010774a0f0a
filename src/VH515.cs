using UnityEngine;

/// <summary>
/// The first scene's start object: builds what the scene holds from the boot view, opens the splash,
/// and runs the game's main loop once the game is ready.
/// </summary>
public class VH515 : MonoBehaviour
{
    /// <summary>Set on quit once the Lua VM is disposed: the scene's Lua scripts are called no more.</summary>
    internal static bool s_disposed;

    void Awake()
    {
        s_disposed = false;
        // Kept across scene loads: its Update is the main loop and its quit disposes the game.
        DontDestroyOnLoad(gameObject);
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
        s_disposed = true;
    }
}
