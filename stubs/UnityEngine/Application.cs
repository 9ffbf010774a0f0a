// Stand-in for Unity's Application, Debug, Time, PlayerPrefs and Caching: plain, not the engine.
using System;
using System.Collections.Generic;
using System.IO;
using System.Runtime.InteropServices;
using Newtonsoft.Json.Linq;

namespace UnityEngine
{
    public enum RuntimePlatform
    {
        OSXPlayer = 1,
        WindowsPlayer = 2,
        LinuxPlayer = 13
    }

    public enum LogType
    {
        Error = 0,
        Assert = 1,
        Warning = 2,
        Log = 3,
        Exception = 4
    }

    public static class Application
    {
        public delegate void LogCallback(string condition, string stackTrace, LogType type);

        static string s_dataRoot;

        public static event LogCallback logMessageReceived;
        public static event LogCallback logMessageReceivedThreaded;

        // The one folder under which the data paths live (a setting; default: a folder in the system temp).
        public static string DataRoot
        {
            get { return s_dataRoot ?? (s_dataRoot = Path.Combine(Path.GetTempPath(), "UnityPlayerData")); }
            set { s_dataRoot = value; }
        }

        static string Dir(string name)
        {
            string dir = Path.Combine(DataRoot, name);
            Directory.CreateDirectory(dir);
            return dir;
        }

        /// <summary>
        /// Unity gives fixed per-platform locations; in this stub each data path is a folder under
        /// DataRoot, created whenever the property is read.
        /// </summary>
        public static string dataPath
        {
            get { return Dir("Data"); }
        }

        public static string persistentDataPath
        {
            get { return Dir("Persistent"); }
        }

        public static string streamingAssetsPath
        {
            get { return Dir("StreamingAssets"); }
        }

        public static string temporaryCachePath
        {
            get { return Dir("Cache"); }
        }

        public static RuntimePlatform platform
        {
            // Only three players are told apart here; any system that is neither Windows nor macOS
            // reports LinuxPlayer.
            get
            {
                if (RuntimeInformation.IsOSPlatform(OSPlatform.Windows))
                {
                    return RuntimePlatform.WindowsPlayer;
                }
                return RuntimeInformation.IsOSPlatform(OSPlatform.OSX) ? RuntimePlatform.OSXPlayer : RuntimePlatform.LinuxPlayer;
            }
        }

        public static void Quit()
        {
            Player.QuitRequested = true;
        }

        /// <summary>
        /// Only logs the address in this stub; Unity opens it with the system's default handler.
        /// </summary>
        public static void OpenURL(string url)
        {
            Debug.Log("OpenURL: " + url);
        }

        // For Player.Reset: the log handlers of destroyed objects go with them (a stale one could log forever).
        internal static void DropObjectHandlers()
        {
            foreach (Delegate d in logMessageReceived?.GetInvocationList() ?? new Delegate[0])
            {
                if (d.Target is Object) logMessageReceived -= (LogCallback)d;
            }
            foreach (Delegate d in logMessageReceivedThreaded?.GetInvocationList() ?? new Delegate[0])
            {
                if (d.Target is Object) logMessageReceivedThreaded -= (LogCallback)d;
            }
        }

        internal static void Log(string condition, string stackTrace, LogType type)
        {
            logMessageReceivedThreaded?.Invoke(condition, stackTrace, type);
            if (Player.s_mainThread == 0 || Player.s_mainThread == Environment.CurrentManagedThreadId)
            {
                logMessageReceived?.Invoke(condition, stackTrace, type);
            }
            else
            {
                Player.s_mainThreadQueue.Enqueue(() => logMessageReceived?.Invoke(condition, stackTrace, type));
            }
        }
    }

    public static class Debug
    {
        static void Write(object message, LogType type, string stackTrace)
        {
            string text = message == null ? "Null" : message.ToString();
            Console.WriteLine(type == LogType.Log ? text : type == LogType.Exception ? text + "\n" + stackTrace : type + ": " + text);
            Application.Log(text, stackTrace, type);
        }

        public static void Log(object message)
        {
            Write(message, LogType.Log, "");
        }

        public static void LogWarning(object message)
        {
            Write(message, LogType.Warning, "");
        }

        public static void LogError(object message)
        {
            Write(message, LogType.Error, new System.Diagnostics.StackTrace(1, false).ToString());
        }

        /// <summary>
        /// Internal here, while Unity's Debug.LogException is public and also has an overload
        /// taking a context object.
        /// </summary>
        internal static void LogException(Exception e)
        {
            Write(e.GetType().Name + ": " + e.Message, LogType.Exception, e.StackTrace ?? "");
        }

        /// <summary>
        /// Empty in this stub; Unity draws the line in the Scene view.
        /// </summary>
        public static void DrawLine(Vector3 start, Vector3 end)
        {
        }
    }

    public static class Time
    {
        public static float timeScale { get; set; } = 1f;

        public static float time
        {
            get { return (float)Player.s_time; }
        }

        public static float deltaTime
        {
            get { return (float)Player.Step * timeScale; }
        }

        public static float unscaledDeltaTime
        {
            get { return (float)Player.Step; }
        }

        static readonly System.Diagnostics.Stopwatch s_sinceStartup = System.Diagnostics.Stopwatch.StartNew();

        // Wall-clock seconds since the player started, whatever the frame rate.
        public static float realtimeSinceStartup
        {
            get { return (float)s_sinceStartup.Elapsed.TotalSeconds; }
        }

        public static int frameCount
        {
            get { return Player.FrameCount; }
        }
    }

    // Kept in memory, written as JSON to persistentDataPath/PlayerPrefs.json on Save (and on quit), read at first use.
    public static class PlayerPrefs
    {
        static JObject s_data;

        static string FilePath
        {
            get { return Path.Combine(Application.persistentDataPath, "PlayerPrefs.json"); }
        }

        static JObject Data
        {
            get
            {
                if (s_data == null)
                {
                    string file = FilePath;
                    try
                    {
                        s_data = File.Exists(file) ? JObject.Parse(File.ReadAllText(file)) : new JObject();
                    }
                    catch (Exception e)
                    {
                        Debug.LogWarning("PlayerPrefs: " + file + " unreadable: " + e.Message);
                        s_data = new JObject();
                    }
                }
                return s_data;
            }
        }

        internal static void Unload()
        {
            s_data = null;
        }

        public static void SetInt(string key, int value)
        {
            Data[key] = value;
        }

        public static int GetInt(string key, int defaultValue = 0)
        {
            JToken t = Data[key];
            return t != null && t.Type == JTokenType.Integer ? (int)t : defaultValue;
        }

        public static void SetFloat(string key, float value)
        {
            Data[key] = (double)value;
        }

        public static float GetFloat(string key, float defaultValue = 0f)
        {
            JToken t = Data[key];
            return t != null && t.Type == JTokenType.Float ? (float)t : defaultValue;
        }

        public static void SetString(string key, string value)
        {
            Data[key] = value ?? "";
        }

        public static string GetString(string key)
        {
            return GetString(key, "");
        }

        public static string GetString(string key, string defaultValue)
        {
            JToken t = Data[key];
            return t != null && t.Type == JTokenType.String ? (string)t : defaultValue;
        }

        public static bool HasKey(string key)
        {
            return Data[key] != null;
        }

        public static void DeleteKey(string key)
        {
            Data.Remove(key);
        }

        public static void DeleteAll()
        {
            Data.RemoveAll();
        }

        public static void Save()
        {
            if (s_data != null)
            {
                File.WriteAllText(FilePath, s_data.ToString());
            }
        }
    }

    // The cache of downloaded asset bundles: the folder UnityCache under temporaryCachePath.
    public static class Caching
    {
        public static bool ClearCache()
        {
            string path = Path.Combine(Application.temporaryCachePath, "UnityCache");
            if (Directory.Exists(path))
            {
                Directory.Delete(path, true);
            }
            return true;
        }
    }
}
