using System;
using System.Collections.Generic;
using System.IO;
using UnityEngine;
using UnityEngine.EventSystems;

namespace GameTests
{
    /// <summary>
    /// Boots the game the way the player example does: a fresh scene with the VH515 object, then frames
    /// until the game is initialised.
    /// </summary>
    public static class GameBoot
    {
        static readonly System.Collections.Generic.List<string> logs = new System.Collections.Generic.List<string>();

        /// <summary>A copy of what the game logged since the last Start (the socket's thread logs too).</summary>
        public static System.Collections.Generic.List<string> Logs
        {
            get { lock (logs) return new System.Collections.Generic.List<string>(logs); }
        }

        public static void ClearLogs()
        {
            lock (logs) logs.Clear();
        }

        static GameBoot()
        {
            Application.logMessageReceivedThreaded += (text, stack, type) => { lock (logs) logs.Add(type + ": " + text); };
        }

        /// <summary>A copy of the shipped Resources root in a temporary folder, with the given files (path, text) added.</summary>
        public static string ResourcesWith(IDictionary<string, string> files)
        {
            Resources.Root = null;
            string shipped = Resources.Root, root = Path.Combine(Path.GetTempPath(), "GameTests-" + Guid.NewGuid().ToString("N"));
            foreach (string file in Directory.GetFiles(shipped, "*", SearchOption.AllDirectories))
            {
                string to = Path.Combine(root, Path.GetRelativePath(shipped, file));
                Directory.CreateDirectory(Path.GetDirectoryName(to));
                File.Copy(file, to);
            }
            foreach (var pair in files)
            {
                Directory.CreateDirectory(Path.GetDirectoryName(Path.Combine(root, pair.Key)));
                File.WriteAllText(Path.Combine(root, pair.Key), pair.Value);
            }
            return root;
        }

        public static void Start()
        {
            Quit();
            Player.Reset();
            ClearLogs();
            Game.Instance = new Game();
            new GameObject("VH515").AddComponent<VH515>();
            Assert(() => Game.Instance.IsInit(), 300, "the game did not finish booting");
        }

        /// <summary>Ends the running game as the player does on quit.</summary>
        public static void Quit()
        {
            Player.Quit();
        }

        public static void Frames(int count)
        {
            for (int i = 0; i < count; i++)
            {
                Player.Frame();
            }
        }

        /// <summary>Runs frames until the condition holds; fails after maxFrames.</summary>
        public static void Assert(Func<bool> condition, int maxFrames, string what)
        {
            for (int i = 0; i < maxFrames && !condition(); i++)
            {
                Player.Frame();
                System.Threading.Thread.Sleep(1);
            }
            Xunit.Assert.True(condition(), what);
        }

        /// <summary>Runs frames until the condition holds, for up to the given seconds of real time (sockets and HTTP answer on other threads).</summary>
        public static void WaitFor(Func<bool> condition, string what, int seconds = 20)
        {
            DateTime end = DateTime.UtcNow.AddSeconds(seconds);
            while (!condition() && DateTime.UtcNow < end)
            {
                Player.Frame();
                System.Threading.Thread.Sleep(2);
            }
            Xunit.Assert.True(condition(), what);
        }

        /// <summary>A click on the object, as the event system sends it.</summary>
        public static void Click(Component button)
        {
            ExecuteEvents.Execute(button.gameObject, new PointerEventData(EventSystem.current), ExecuteEvents.pointerClickHandler);
        }

        /// <summary>Runs Lua through the game's XLuaManager and returns its first result.</summary>
        public static object Lua(string chunk)
        {
            object[] r = XLuaManager.Instance.DoString(chunk);
            return r == null || r.Length == 0 ? null : r[0];
        }
    }
}
