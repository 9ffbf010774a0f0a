using System;
using UnityEngine;

/// <summary>
/// Static settings of the client. Addresses are settings with this machine as default; the host or
/// a test may set the fields, or the environment variables GAME_SERVER_HOST, GAME_SERVER_PORT,
/// GAME_WEB_ROOT and GAME_USE_ADDRESSABLES (1) before the first use.
/// </summary>
public static class Define
{
    public static bool DebugMode = true;

    /// <summary>Game server (TCP): an IPv4 literal, as SocketClient.Init parses it.</summary>
    public static string ServerHost = Environment.GetEnvironmentVariable("GAME_SERVER_HOST") ?? "127.0.0.1";
    public static int ServerPort = int.TryParse(Environment.GetEnvironmentVariable("GAME_SERVER_PORT"), out int port) ? port : 7000;

    /// <summary>Web API root with no trailing slash.</summary>
    public static string WEB_ROOT = Environment.GetEnvironmentVariable("GAME_WEB_ROOT") ?? "http://127.0.0.1:8080";

    /// <summary>Content (ResourcesManager.loader) comes from Addressables, preloaded by UpdateResUI, instead of Resources.</summary>
    public static bool UseAddressables = Environment.GetEnvironmentVariable("GAME_USE_ADDRESSABLES") == "1";

    /// <summary>Folder of the Lua scripts (*.lua.txt) under Resources.</summary>
    public static string luaTxtDirName = "Lua";
    /// <summary>Loose Lua text files on disk (read first by the Windows player).</summary>
    public static string luaTxtDirPath => Application.dataPath + "/Resources/" + luaTxtDirName;
    /// <summary>The same folder relative to the project.</summary>
    public static string luaDirPath => "Assets/Resources/" + luaTxtDirName;
}
