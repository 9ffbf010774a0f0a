/*
 * Exercises the real boot and the core frame-driven services. The first test rebuilds the game by
 * hand, adds the VH515 component and steps frames. On each frame it samples the splash logos'
 * CanvasGroup alpha and the UpdateResUI progress bar. It then has MainLoop connect to a bare
 * TcpListener, answer check asks frame by frame, and close the socket on Quit. The other tests
 * cover Game's Init, Dispose and QuitGame, UIManager placement, reuse, hiding, cleaning and scene
 * change, and UIAutoClose with UITimer's trigger styles. The tests change static state such as
 * Define, Game.Instance and Player, and restore it in finally blocks or by ending with
 * GameBoot.Quit.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Threading.Tasks;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using Xunit;

namespace GameTests
{
    /// <summary>The game's start through VH515 and the frame loop, its panels, auto-close and timers.</summary>
    public class StartTests
    {
        /// <summary>
        /// ReadExactly fills all n bytes or throws at the end of the stream. With the 5000 ms
        /// ReadTimeout set below, a missing answer throws instead of hanging the test.
        /// </summary>
        static byte[] Read(NetworkStream stream, int n)
        {
            var b = new byte[n];
            stream.ReadExactly(b);
            return b;
        }

        [Fact]
        public void TheGameBootsThroughSplashAndUpdateResThenLoopsEveryFrameAndDisposesOnceOnQuit()
        {
            // Port 0 gives a free loopback port, and Define.ServerPort is pointed at it so the
            // game connects here.
            var server = new TcpListener(IPAddress.Loopback, 0);
            server.Start();
            int oldPort = Define.ServerPort;
            Define.ServerPort = ((IPEndPoint)server.LocalEndpoint).Port;
            try
            {
                // As GameBoot.Start, frame by frame: the logos' alpha and the progress bar each frame.
                GameBoot.Quit();
                Player.Reset();
                GameBoot.ClearLogs();
                Game.Instance = new Game();
                // Set for this boot only and switched back off in finally.
                Define.UseAddressables = true;
                new GameObject("VH515").AddComponent<VH515>();
                var alphas = new Dictionary<string, List<float>>();
                var progress = new List<float>();
                // Up to 300 frames. The loop stops as soon as Init completes.
                for (int i = 0; i < 300 && !Game.Instance.IsInit(); i++)
                {
                    GameBoot.Frames(1);
                    foreach (CanvasGroup logo in UIManager.Instance.m_NodeUI.GetComponentsInChildren<CanvasGroup>(true))
                    {
                        // TryAdd creates a logo's sample list the first time that name is seen.
                        alphas.TryAdd(logo.name, new List<float>());
                        alphas[logo.name].Add(logo.alpha);
                    }
                    Slider bar = UIManager.Instance.m_NodeUI.Find("UpdateResUI/sdProcess")?.GetComponent<Slider>();
                    // Only changed values are recorded, so progress.Count > 3 below means at least
                    // four distinct steps.
                    if (bar != null && (progress.Count == 0 || progress[^1] != bar.value))
                    {
                        progress.Add(bar.value);
                    }
                }
                Assert.True(Game.Instance.IsInit(), "the game did not finish booting");
                // Two logos, and each one fades in through partial alpha to 1 and ends at 0.
                Assert.Equal(2, alphas.Count);
                foreach (List<float> a in alphas.Values)
                {
                    Assert.Contains(a, v => v > 0 && v < 1);
                    Assert.Equal(1f, a.Max());
                    Assert.Equal(0f, a[^1]);
                }
                // The recorded values equal their own sorted order, so the bar never moved
                // backwards, and it ended at 100.
                Assert.Equal(progress.OrderBy(v => v), progress);
                Assert.Equal(100f, progress[^1]);
                Assert.True(progress.Count > 3, string.Join(",", progress));
                Assert.Equal("100%", UIManager.Instance.m_NodeUI.Find("UpdateResUI/sdProcess/Text").GetComponent<Text>().text);
                Assert.False(UIManager.Instance.IsUIShow("UISplash"));
                Assert.False(UIManager.Instance.IsUIShow("UpdateResUI"));
                // Lua is running and its MsgRouter global is a table.
                Assert.Equal("table", GameBoot.Lua("return type(MsgRouter)"));

                // MainLoop starts after Init and then runs the network each frame: each ask is answered within one frame.
                Task<TcpClient> accept = server.AcceptTcpClientAsync();
                // The last argument raises WaitFor's limit for a connect that starts only once
                // MainLoop runs.
                GameBoot.WaitFor(() => accept.IsCompleted && Game.Instance.GetNet().IsConnected(), "the game did not connect", 10);
                // The connecting log comes after XLuaManager.Init, so networking starts only after
                // Lua is initialized.
                Assert.True(GameBoot.Logs.FindIndex(l => l.Contains("[Net] connecting")) > GameBoot.Logs.FindIndex(l => l.Contains("XLuaManager.Init()")));
                NetworkStream stream = accept.Result.GetStream();
                stream.ReadTimeout = 5000;
                // The ask is written as a raw frame. The answer frame is 8 bytes, as Read below
                // expects.
                byte[] ask = new Message(eCmd.COMCMD_CHECK_ASK).ToFrame();
                for (int i = 0; i < 3; i++)
                {
                    stream.Write(ask);
                    // The sleep lets the ask arrive before the single frame, so that one frame
                    // alone must read the ask and send the answer.
                    System.Threading.Thread.Sleep(100);
                    GameBoot.Frames(1);
                    Assert.Equal(new Message(eCmd.COMCMD_CHECK_ANSWER).ToFrame(), Read(stream, 8));
                }

                GameBoot.Quit();
                Assert.Single(GameBoot.Logs, l => l.Contains("Game.Dispose()."));
                Assert.Single(GameBoot.Logs, l => l.Contains("XLuaManager.Dispose()"));
                // After Quit the Lua environment is disposed and any call throws.
                Assert.Throws<ObjectDisposedException>(() => GameBoot.Lua("return 1"));
                // A read returning 0 is end of stream, meaning the game closed its side of the
                // socket.
                Assert.Equal(0, stream.Read(new byte[1]));
                accept.Result.Close();
            }
            finally
            {
                // Runs again so the game is down even after a failed assertion, before the port,
                // the flag and the listener are restored.
                GameBoot.Quit();
                Define.ServerPort = oldPort;
                Define.UseAddressables = false;
                server.Stop();
            }
        }

        [Fact]
        public void GameInitsLuaOnceDisposesOnlyAfterInitAndQuitGameEndsThePlayer()
        {
            GameBoot.Start();
            GameBoot.Lua("marker = 1");
            // A second Init must not restart Lua: the global survives and Init logs once.
            Game.Instance.Init();
            Assert.Equal(1, GameBoot.Lua("return marker"));
            Assert.Single(GameBoot.Logs, l => l.Contains("XLuaManager.Init()"));
            // Disposing a Game that was never initialized leaves the running Lua untouched.
            new Game().Dispose();
            Assert.Equal(1, GameBoot.Lua("return marker"));
            // Rand is null until Init.
            Assert.Null(new Game().Rand);
            Assert.InRange(Game.Instance.Rand.Next(10), 0, 9);
            // GetNet returns the same object on every call.
            Assert.Same(Game.Instance.GetNet(), Game.Instance.GetNet());
            Assert.False(Player.QuitRequested);
            // QuitGame records the quit through Player.QuitRequested.
            Game.Instance.QuitGame();
            Assert.True(Player.QuitRequested);
            GameBoot.Quit();
        }

        [Fact]
        public void PanelsOpenBeneathTopAreReusedHiddenCleanedAndShowTheBackground()
        {
            GameBoot.Start();
            UIManager ui = UIManager.Instance;
            Transform top = ui.m_NodeUITop;
            // A panel opened into NodeUI without Show sits above Top; the next Show still lands directly beneath Top.
            UIBase list = ui.ShowInChild<UIBaseList>(ui.m_NodeUI);
            UIBase normal = ui.Show<UIBaseNormal>();
            Assert.Same(ui.m_NodeUI, normal.transform.parent);
            // Sibling index top minus 1 means directly beneath Top, even with the list panel
            // already above it.
            Assert.Equal(top.GetSiblingIndex() - 1, normal.transform.GetSiblingIndex());
            // Show by type and Show by name both return the existing instance.
            Assert.Same(normal, ui.Show<UIBaseNormal>());
            Assert.Same(normal, ui.Show("UIBaseNormal"));
            // No view for UIBase: the loader's empty "default prefab" object carries it.
            UIBase plain = ui.Show<UIBase>();
            Assert.Equal(0, plain.transform.childCount);
            Assert.Contains(GameBoot.Logs, l => l.Contains("prefabPath:Prefab/UI/UIBase"));

            // The panel's btnClose hides it.
            GameBoot.Click(normal.transform.Find("btnClose"));
            Assert.False(ui.IsUIShow("UIBaseNormal"));
            ui.Show<UIBaseNormal>();
            ui.Hide("UIBaseNormal");
            Assert.False(normal.gameObject.activeSelf);
            ui.Hide<UIBase>();
            Assert.False(plain.gameObject.activeSelf);
            // HideAll also hides the list panel that was opened through ShowInChild.
            ui.HideAll();
            Assert.False(list.gameObject.activeSelf);
            // A hidden panel is reactivated and reused, not rebuilt.
            Assert.Same(normal, ui.Show<UIBaseNormal>());
            Assert.True(normal.gameObject.activeSelf);

            RawImage bg = ui.m_NodeBg.Find("imgBg").GetComponent<RawImage>();
            ui.ShowBg("Login");
            Assert.True(bg.gameObject.activeSelf);
            Assert.Equal("Login", bg.texture.name);
            // The panel destroyed directly must be tolerated by Clean. Each frame step lets
            // pending destroys take effect.
            UnityEngine.Object.Destroy(plain.gameObject);
            GameBoot.Frames(1);
            ui.Clean();
            GameBoot.Frames(1);
            // Unity's == treats destroyed objects as null, so this checks that Clean destroyed
            // every panel, including the list panel.
            Assert.True(normal == null && list == null && plain == null);
            Assert.Empty(ui.UIDic);
            Assert.False(bg.gameObject.activeSelf);

            // A scene change keeps only the panels directly under NodeLoading, and drops one destroyed elsewhere.
            UIBase loading = ui.ShowInChild<UIBaseList>(ui.m_NodeLoading);
            plain = ui.Show<UIBase>();
            normal = ui.Show<UIBaseNormal>();
            ui.ShowBg("Login");
            UnityEngine.Object.Destroy(plain.gameObject);
            GameBoot.Frames(1);
            // The event id is used as spelled.
            Inform.Dispatch(eInfomId.SenceChange);
            GameBoot.Frames(1);
            Assert.True(normal == null);
            // Of the three panels, only the one under NodeLoading stays registered and active.
            Assert.Equal(new[] { "UIBaseList" }, ui.UIDic.Keys);
            Assert.True(loading.gameObject.activeSelf);
            Assert.False(bg.gameObject.activeSelf);
            GameBoot.Quit();
        }

        [Fact]
        public void AutoCloseHidesItsObjectAfterTwoAndAHalfSecondsAndTimersFireAsStyled()
        {
            GameBoot.Start();
            var go = new GameObject("AutoClose");
            go.AddComponent<UIAutoClose>();
            int once = 0, loop = 0, counted = 0;
            // The default style fires once.
            UITimer.Instance.Create(100, () => once++);
            UITimer.Data looping = UITimer.Instance.Create(100, () => loop++, UITimer.eTriggerStyle.Loop);
            // The Count style fires the given number of times, here 3.
            UITimer.Instance.Create(100, () => counted++, UITimer.eTriggerStyle.Count, 3);
            GameBoot.Frames(30);
            // In 30 frames the 100 ms loop fired 10 times, once every 3 frames.
            Assert.Equal((1, 10, 3), (once, loop, counted));
            UITimer.Instance.Remove(looping);
            // A loop timer that cancels itself from its own callback fires once.
            int self = 0;
            UITimer.Data selfCancelling = null;
            // The loop timer removes itself from its own callback.
            selfCancelling = UITimer.Instance.Create(100, () => { self++; UITimer.Instance.Remove(selfCancelling); }, UITimer.eTriggerStyle.Loop);
            GameBoot.Frames(44);
            // The loop removed earlier stays at 10, and removal from inside a callback throws
            // nothing.
            Assert.Equal((1, 10, 3, 1), (once, loop, counted, self));
            Assert.DoesNotContain(GameBoot.Logs, l => l.StartsWith("Exception"));
            // Still active after 74 frames (30 + 44) and hidden by 77, which brackets the 2.5 s
            // close at the 3-frames-per-100 ms rate seen above.
            Assert.True(go.activeSelf);
            GameBoot.Frames(3);
            Assert.False(go.activeSelf);
            GameBoot.Quit();
        }
    }
}
