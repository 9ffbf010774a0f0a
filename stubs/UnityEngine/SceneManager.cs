// Stand-in for Unity's SceneManager: no scene files; loading a scene by name clears the scene's objects. Plain, not the engine.
using System;
using System.Collections.Generic;

namespace UnityEngine.SceneManagement
{
    public enum LoadSceneMode
    {
        Single = 0
    }

    public struct Scene
    {
        internal string m_name;

        public string name
        {
            get { return m_name; }
        }
    }

    public static class SceneManager
    {
        static string s_active = "";
        static readonly List<KeyValuePair<string, AsyncOperation>> s_pending = new List<KeyValuePair<string, AsyncOperation>>();
        static bool s_hooked;

        public static event Action<Scene, LoadSceneMode> sceneLoaded;

        public static Scene GetActiveScene()
        {
            return new Scene { m_name = s_active };
        }

        public static void LoadScene(string sceneName)
        {
            LoadSceneAsync(sceneName);
        }

        // The load happens at the start of the next frame: the root objects not kept by DontDestroyOnLoad are
        // destroyed, sceneLoaded is raised and the operation completes.
        public static AsyncOperation LoadSceneAsync(string sceneName)
        {
            if (!s_hooked)
            {
                s_hooked = true;
                Player.EarlyFrame += LoadPending;
            }
            var op = new AsyncOperation();
            s_pending.Add(new KeyValuePair<string, AsyncOperation>(sceneName, op));
            return op;
        }

        static void LoadPending()
        {
            KeyValuePair<string, AsyncOperation>[] loads = s_pending.ToArray();
            s_pending.Clear();
            foreach (KeyValuePair<string, AsyncOperation> load in loads)
            {
                foreach (Transform t in Player.s_roots.ToArray())
                {
                    if (!t.gameObject.m_keepOnLoad)
                    {
                        Player.DestroyNow(t.gameObject);
                    }
                }
                s_active = load.Key;
                load.Value.progress = 0.9f;
                sceneLoaded?.Invoke(GetActiveScene(), LoadSceneMode.Single);
                load.Value.Complete();
            }
        }

        internal static void ResetState()
        {
            s_pending.Clear();
            s_active = "";
        }
    }
}
