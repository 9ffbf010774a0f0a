/*
 * Boots the game against an in-process loopback Server and checks the network path end to end. Lua
 * SendLuaMsg calls must arrive as byte-exact frames, and their echoes must reach MsgRouter
 * handlers. Connect failures must surface in C# and Lua on the main thread, and the reconnect tip
 * must be able to reconnect. StartServer points the static Define.ServerHost and ServerPort at the
 * server before GameBoot.Start, so it has to run first. The server's Accepted, Received and Closed
 * handlers run off the test thread and feed the counters and frame queue. Dispose quits the game,
 * disposes the server and puts the saved host and port back.
 */
using System;
using System.Collections.Concurrent;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Threading;
using GameServer;
using UnityEngine;
using UnityEngine.EventSystems;
using Xunit;

namespace GameTests
{
    /// <summary>The game and the game server stand-in on loopback: Net, Message, SocketClient, InformMainThread.</summary>
    public class NetTests : IDisposable
    {
        /// <summary>
        /// Captured when the test class is constructed, before any test rewrites Define, so Dispose
        /// can restore these shared static settings.
        /// </summary>
        private readonly string m_savedHost = Define.ServerHost;
        private readonly int m_savedPort = Define.ServerPort;
        /// <summary>
        /// Bodies the server received, in arrival order. The server's callbacks write to it while
        /// assertions read it, hence the concurrent queue.
        /// </summary>
        private readonly ConcurrentQueue<byte[]> m_frames = new ConcurrentQueue<byte[]>();
        private Server m_server;
        /// <summary>
        /// Bumped with Interlocked from server callbacks. Tests compare these with 1 to require
        /// exactly one accept or one close.
        /// </summary>
        private int m_accepted;
        private int m_closed;

        private void StartServer()
        {
            // A port of 0 lets the operating system choose a free port, which is read back through
            // m_server.Port below.
            m_server = new Server(0, 0);
            m_server.Accepted += id => Interlocked.Increment(ref m_accepted);
            m_server.Received += (id, body) => m_frames.Enqueue(body);
            m_server.Closed += id => Interlocked.Increment(ref m_closed);
            Define.ServerHost = "127.0.0.1";
            Define.ServerPort = m_server.Port;
        }

        private void BootConnected()
        {
            StartServer();
            GameBoot.Start();
            // Waits for both sides, the game's own connected flag and the server's accept count,
            // so that a later send cannot run ahead of the accept.
            GameBoot.WaitFor(() => Game.Instance.GetNet().IsConnected() && m_accepted == 1, "the game did not connect");
        }

        private static byte[] GameCmd(int cmd, string payload)
        {
            byte[] bytes = payload.Select(c => (byte)c).ToArray();
            // The GAME_CMD header from Server.Body carries the cmd and the payload length, and the
            // payload bytes follow it. For cmd 8 with an empty payload the frame is the header
            // alone.
            return Server.Body(Server.GAME_CMD, cmd, bytes.Length).Concat(bytes).ToArray();
        }

        private static bool Logged(string text)
        {
            // Substring match over every captured log line so far.
            return GameBoot.Logs.Any(l => l.Contains(text));
        }

        public void Dispose()
        {
            // The game is quit before the server is disposed. The null check covers a test that
            // fails before any server was started.
            GameBoot.Quit();
            m_server?.Dispose();
            Define.ServerHost = m_savedHost;
            Define.ServerPort = m_savedPort;
        }

        [Fact]
        public void LuaMessagesReachTheServerAsFramesAndTheirEchoesReachMsgRouterDispatch()
        {
            BootConnected();
            // The first payload holds a zero byte and a 0xFF byte, and the second is empty. This
            // checks that the Lua string travels as raw bytes and that a zero-length body still
            // makes a frame.
            GameBoot.Lua(@"H5got = {}
                local function keep(bytes, cmd) H5got[#H5got + 1] = cmd .. ':' .. bytes end
                MsgRouter.Register(7, keep)
                MsgRouter.Register(8, keep)
                CS.XLuaManager.Instance:SendLuaMsg(7, 'a\0\255b')
                CS.XLuaManager.Instance:SendLuaMsg(8, '')
                CS.XLuaManager.Instance:SendLuaMsg(7, 'xyz')");
            GameBoot.WaitFor(() => Convert.ToInt32(GameBoot.Lua("return #H5got")) == 3, "the echoes did not reach MsgRouter");
            // The frames must arrive in send order, with each body equal byte for byte to the
            // GameCmd frame built from the same cmd and payload.
            Assert.Equal(new[] { GameCmd(7, "a\0\u00ffb"), GameCmd(8, ""), GameCmd(7, "xyz") }, m_frames.ToArray());
            // Each Lua handler stored "cmd:bytes", so this checks both the routing by cmd and the
            // echoed bytes, including the empty body of cmd 8.
            Assert.Equal(true, GameBoot.Lua(@"return H5got[1] == '7:a\0\255b' and H5got[2] == '8:' and H5got[3] == '7:xyz'"));
        }

        [Fact]
        public void ACheckAskFromTheServerIsAnswered()
        {
            BootConnected();
            m_server.SendCheckAsk();
            // The only thing the game should send back is the bare COMCMD_CHECK_ANSWER body, with
            // no payload.
            GameBoot.WaitFor(() => m_frames.Any(f => f.SequenceEqual(Server.Body(Server.COMCMD_CHECK_ANSWER))), "no check answer");
        }

        /// <summary>The player tells the tip view of a focus loss and its regain; the reconnect tip comes up.</summary>
        private static TipChoiceUnit ReconnectTipAfterFocusRegained()
        {
            // SendMessage calls OnApplicationFocus on every component of the tip root. The false
            // call followed by the true call is the sequence that brings up the reconnect tip.
            GameObject tips = UIManager.Instance.m_NodeTip.gameObject;
            tips.SendMessage("OnApplicationFocus", false);
            tips.SendMessage("OnApplicationFocus", true);
            // GetComponentsInChildren(false) skips inactive units, so a hidden, pooled choice unit
            // cannot be picked up here.
            TipChoiceUnit tip = tips.transform.Find("NodeChoice").GetComponentsInChildren<TipChoiceUnit>(false).FirstOrDefault();
            Assert.True(tip != null, "no reconnect tip");
            return tip;
        }

        [Fact]
        public void WithoutServerTheFailureReachesCSharpAndLuaOnTheMainThreadAndTheReconnectTipReconnects()
        {
            // Binding port 0 and then stopping the listener gives a port that was just free and
            // now has nothing listening, so the game's connect attempt fails.
            TcpListener probe = new TcpListener(IPAddress.Loopback, 0);
            probe.Start();
            Define.ServerPort = ((IPEndPoint)probe.LocalEndpoint).Port;
            probe.Stop();
            // The test thread runs GameBoot's frames, so its id is the main-thread id that both
            // failure handlers must report.
            int mainThread = Environment.CurrentManagedThreadId;
            ConcurrentQueue<int> csThreads = new ConcurrentQueue<int>();
            Action onFailed = () => csThreads.Enqueue(Environment.CurrentManagedThreadId);
            Inform.Listen(eInfomId.NetConnectFailed, onFailed);
            try
            {
                GameBoot.Start();
                // After the first failure, five more frames check that the game stays disconnected
                // and that the failure path logs no exception.
                GameBoot.WaitFor(() => csThreads.Count == 1, "the failure did not reach C#");
                GameBoot.Frames(5);
                Assert.False(Game.Instance.GetNet().IsConnected());
                Assert.DoesNotContain(GameBoot.Logs, l => l.StartsWith("Exception"));

                // Yes on the tip with still nothing listening: the failure reaches Lua as well.
                GameBoot.Lua(@"H5failed = nil
                    LuaGame.inform:Listen('NetConnectFailed', function() H5failed = CS.System.Environment.CurrentManagedThreadId end)");
                // Yes on the tip retries the connect. The port is still dead, so this retry fails
                // again, and this time the Lua listener is registered.
                GameBoot.Click(ReconnectTipAfterFocusRegained().m_BtnYes);
                GameBoot.WaitFor(() => GameBoot.Lua("return H5failed") != null, "the failure did not reach Lua");
                Assert.Equal(mainThread, Convert.ToInt32(GameBoot.Lua("return H5failed")));
                // Two failures in all, the boot and the retry, and the C# handler saw both on the
                // main thread.
                Assert.Equal(new[] { mainThread, mainThread }, csThreads.ToArray());

                // StartServer now repoints Define.ServerPort at a live server, so the next Yes on
                // the reconnect tip can succeed.
                StartServer();
                TipChoiceUnit tip = ReconnectTipAfterFocusRegained();
                GameBoot.Click(tip.m_BtnYes);
                GameBoot.WaitFor(() => Game.Instance.GetNet().IsConnected() && m_accepted == 1, "the tip did not reconnect");
                // The tip unit hides itself once its Yes has been handled.
                Assert.False(tip.gameObject.activeSelf);
            }
            finally
            {
                // Inform is static, so the handler is removed even when an assertion fails,
                // keeping it out of later tests.
                Inform.Cancel(eInfomId.NetConnectFailed, onFailed);
            }
        }

        [Fact]
        public void FramesLongerThanMsgLenMaxAreRefusedWithTheCodesLogAndTheGameGoesOn()
        {
            BootConnected();
            // A payload of exactly MSG_LEN_MAX characters is refused on send, while the short 'ok'
            // sent right after it must still go through.
            GameBoot.Lua($@"H5got = nil
                MsgRouter.Register(9, function(bytes) H5got = bytes end)
                CS.XLuaManager.Instance:SendLuaMsg(9, string.rep('x', {Message.MSG_LEN_MAX}))
                CS.XLuaManager.Instance:SendLuaMsg(9, 'ok')");
            GameBoot.WaitFor(() => "ok".Equals(GameBoot.Lua("return H5got")), "the message after the refused one was not echoed");
            Assert.True(Logged("[Error] m_sock.Send, msgLen > " + Message.MSG_LEN_MAX), "no send refusal logged");
            // The refused message never reached the server, so only the 'ok' frame is recorded.
            Assert.Equal(new[] { GameCmd(9, "ok") }, m_frames.ToArray());

            // A body one byte over MSG_LEN_MAX, sent from the server side, is refused on receive
            // and ends the connection.
            m_server.Broadcast(new byte[Message.MSG_LEN_MAX + 1]);
            GameBoot.WaitFor(() => m_closed == 1, "the refused frame did not end the connection");
            // The receive log puts the length straight after "msgLen" with no separator. In this
            // test that length is MSG_LEN_MAX + 1.
            Assert.True(Logged("[Error] m_sock.Receive, msgLen" + (Message.MSG_LEN_MAX + 1)), "no receive refusal logged");
            // After the refusal the game keeps running its frames, stays disconnected and logs no
            // exception.
            GameBoot.Frames(5);
            Assert.False(Game.Instance.GetNet().IsConnected());
            Assert.DoesNotContain(GameBoot.Logs, l => l.StartsWith("Exception"));
        }

        [Fact]
        public void AfterASceneLoadMessagesComeBackAndAQuitWithALuaPanelOpenDisposesOnceAndClosesTheConnection()
        {
            BootConnected();
            // Step 101 is the data step that releases the loading screen. Without it the load
            // waits at 100/101, as PanelTests shows.
            GameBoot.Lua("CS.XLuaManager.Instance:LuaCallLoadingScene('BattlePve1', true) CS.XLuaManager.Instance:OnLoadingGetData(101)");
            GameBoot.WaitFor(() => Loading.Instance.m_stepCur == 101, "the loading screen did not end");
            Assert.Equal("BattlePve1", UnityEngine.SceneManagement.SceneManager.GetActiveScene().name);
            // The Lua panel is opened after the scene change, so the Quit below runs with a Lua
            // panel whose OnDisable and OnDestroy must not throw.
            GameBoot.Lua(@"H5got = nil
                MsgRouter.Register(7, function(bytes) H5got = bytes end)
                CS.XLuaManager.Instance:SendLuaMsg(7, 'after')
                -- The panel's script table falls back to _G: these become MainUI's OnDisable and OnDestroy.
                function OnDisable() end  function OnDestroy() end
                CS.UIManager.Instance:LuaShow('Main/MainUI', 'UI/Main/MainUI.lua')");
            GameBoot.WaitFor(() => "after".Equals(GameBoot.Lua("return H5got")), "no answer after the scene load");
            // Quit must dispose Game and XLuaManager exactly once each and must close the socket.
            // The server's Closed event may arrive late, hence the 20 s spin.
            GameBoot.Quit();
            Assert.Single(GameBoot.Logs, l => l.Contains("Game.Dispose()."));
            Assert.Single(GameBoot.Logs, l => l.Contains("XLuaManager.Dispose()"));
            Assert.DoesNotContain(GameBoot.Logs, l => l.Contains("Exception"));
            Assert.True(SpinWait.SpinUntil(() => m_closed == 1, 20000), "the server did not see the connection close");
        }
    }
}
