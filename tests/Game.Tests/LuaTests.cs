/*
 * Tests the Lua bridge: XLuaManager after boot, Main.lua's LuaGame tables, and calls between C#
 * and Lua. Chunks run through XLuaManager.DoString. Their values come back as object arrays, or
 * tests leave them in Lua globals and read them later with GameBoot.Lua. Network tests bind
 * loopback TcpListeners, point Define.ServerPort or Define.WEB_ROOT at them before GameBoot.Start,
 * and restore the old values in finally. Socket and HTTP answers arrive over frames, so the tests
 * poll them with GameBoot.WaitFor.
 */
using System;
using System.Collections.Generic;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading.Tasks;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using XLua;
using Xunit;

namespace GameTests
{
    /// <summary>The Lua side: XLuaManager as Game.Init starts it, Main.lua, and the C#↔Lua calls.</summary>
    public class LuaTests
    {
        /// <summary>
        /// Returns every value the chunk returns, where GameBoot.Lua keeps only the first; a chunk
        /// that returns nothing gives null.
        /// </summary>
        static object[] Do(string chunk) => XLuaManager.Instance.DoString(chunk);

        [Fact]
        public void InitRunsMainLuaCachesDispatchAndRunsAgainAfterDispose()
        {
            GameBoot.Start();
            Assert.Contains(GameBoot.Logs, l => l.Contains("XLuaManager.Init()"));
            Assert.Equal("function", GameBoot.Lua("return type(MsgRouter.Dispatch)"));
            Assert.NotNull(JsonLuaTable.Json2LuaTable("{}"));
            XLuaManager.Instance.Dispose();
            // After Dispose, DoString throws ObjectDisposedException instead of running.
            Assert.Throws<ObjectDisposedException>(() => Do("return 1"));
            XLuaManager.Instance.Init();
            Assert.NotNull(JsonLuaTable.Json2LuaTable("{}"));
            // The Dispatch cached by the second Init belongs to the new state: a game message reaches MainPlayer.OnInfo.
            GameBoot.Lua("LuaGame.inform:Listen('MainPlayerInfo', function(i) seen = i.idCard end)");
            // Command GAME_CMD, sub-id 1001 and the body "card7|1" form a main-player info
            // message.
            var msg = new Message(eCmd.GAME_CMD);
            msg.AddInt(1001);
            msg.AddBytes(Encoding.UTF8.GetBytes("card7|1"));
            // Serialising with ToFrame and parsing it back feeds in the message as it would come
            // off the socket.
            XLuaManager.Instance.OnG2CLuaMsg(new Message(msg.ToFrame()));
            Assert.Equal("card7", GameBoot.Lua("return seen"));
            // The "1" after the card id makes isGuest true; RequestMainPlayerInfo below sends "0"
            // for false.
            Assert.True((bool)GameBoot.Lua("return LuaGame.MainPlayer.info.isGuest"));
            // Lua runtime, indexing, require and syntax errors all surface as LuaException.
            Assert.Contains("boom 1", Assert.Throws<LuaException>(() => Do("local x = 1\nerror('boom ' .. x)")).Message);
            Assert.Contains("attempt to index", Assert.Throws<LuaException>(() => Do("return nothing.field")).Message);
            Assert.Contains("NoSuchModule", Assert.Throws<LuaException>(() => Do("require 'NoSuchModule'")).Message);
            Assert.Throws<LuaException>(() => Do("return 1 +"));
            GameBoot.Quit();
        }

        [Fact]
        public void DoStringGivesTheChunkValuesAndCSharpReachesLuaGame()
        {
            var server = new TcpListener(IPAddress.Loopback, 0);
            server.Start();
            int oldPort = Define.ServerPort;
            // The port is set before Start, so the game's socket connects to this listener.
            Define.ServerPort = ((IPEndPoint)server.LocalEndpoint).Port;
            try
            {
                GameBoot.Start();
                // The connection can land before this accept starts, because it waits in the
                // listener's backlog.
                Task<TcpClient> accept = server.AcceptTcpClientAsync();
                object[] r = XLuaManager.Instance.DoStringReturnObjs("return 7, 'a', true, 2.5, {x = 1}, nil");
                // Lua integers come back as int and floats as double.
                Assert.Equal(new object[] { 7, "a", true, 2.5 }, r[..4]);
                Assert.Equal(1, ((LuaTable)r[4]).Get<int>("x"));
                // A trailing nil still takes a slot in the results.
                Assert.Null(r[5]);
                Assert.Null(Do("local y = 1"));

                GameBoot.Lua("LuaGame.MainPlayer.info = {}; oldInform = LuaGame.inform");
                XLuaManager.Instance.CleanLuaGameAndRebuild();
                // The rebuild drops MainPlayer.info and replaces LuaGame.inform with a new table.
                Assert.Equal(true, GameBoot.Lua("return LuaGame.MainPlayer.info == nil and LuaGame.inform ~= oldInform"));

                GameBoot.WaitFor(() => accept.IsCompleted && Game.Instance.GetNet().IsConnected(), "the game did not connect", 10);
                XLuaManager.Instance.RequestMainPlayerInfo("card9", false);
                // Two frames let the game write the request to the socket.
                GameBoot.Frames(2);
                NetworkStream stream = accept.Result.GetStream();
                // The timeout makes a missing frame fail the read instead of blocking the test.
                stream.ReadTimeout = 5000;
                byte[] frame = ReadFrame(stream);
                var sent = new Message(frame);
                Assert.Equal(eCmd.GAME_CMD, sent.Cmd);
                Assert.Equal(1001, sent.GetInt());
                Assert.Equal("card9|0", Encoding.UTF8.GetString(sent.GetBytes()));
                // The server's answer with the same command comes back through MsgRouter.
                stream.Write(frame);
                GameBoot.WaitFor(() => "card9".Equals(GameBoot.Lua("return LuaGame.MainPlayer.info and LuaGame.MainPlayer.info.idCard")), "no answer reached Lua", 10);
                accept.Result.Close();
            }
            finally
            {
                GameBoot.Quit();
                Define.ServerPort = oldPort;
                server.Stop();
            }
        }

        /// <summary>
        /// A frame is a 4-byte length in BitConverter's byte order followed by that many body
        /// bytes. The length prefix is kept because Message parses the full frame that ToFrame
        /// produces.
        /// </summary>
        static byte[] ReadFrame(NetworkStream stream)
        {
            byte[] head = ReadExactly(stream, 4);
            byte[] body = ReadExactly(stream, BitConverter.ToInt32(head));
            var frame = new byte[4 + body.Length];
            head.CopyTo(frame, 0);
            body.CopyTo(frame, 4);
            return frame;
        }

        static byte[] ReadExactly(NetworkStream stream, int n)
        {
            var b = new byte[n];
            // Blocks until n bytes have arrived and throws at end of stream, so a short read
            // cannot pass silently.
            stream.ReadExactly(b);
            return b;
        }

        [Fact]
        public void LuaCallsWrappedEnumsStructsAndCurrency()
        {
            GameBoot.Start();
            // pcall turns the bad cast of 'NOPE' into false plus an error message. Casts from the
            // number 101 and from the name both give GAME_CMD.
            object[] r = Do(@"local E = CS.eCmd
                local ok, err = pcall(E.__CastFrom, 'NOPE')
                return E.GAME_CMD, E.__CastFrom(101) == E.GAME_CMD, E.__CastFrom('GAME_CMD') == E.GAME_CMD, ok, err,
                    CS.eServerState.Fine, CS.eServerState.__CastFrom('Fine')");
            Assert.Equal(new object[] { eCmd.GAME_CMD, true, true, false }, r[..4]);
            Assert.Contains("invalid string for eCmd", (string)r[4]);
            Assert.Equal(eServerState.Fine, r[5]);
            Assert.Equal(eServerState.Fine, r[6]);

            // The Lua table assigned to list is converted into the C# list, which Lua then indexes
            // from 0. Assigning a string fails, so ok is false.
            r = Do(@"local d = CS.UITabPageData()
                d.tabPrefab = 'Tab'
                d.list = { { text = 'one', prefab = 'P' } }
                local ok = pcall(function() d.list = 'x' end)
                return d, d.tabPrefab, d.list[0].text, ok");
            var data = (UITabPageData)r[0];
            Assert.Equal("Tab", data.tabPrefab);
            Assert.Equal("P", data.list[0].prefab);
            Assert.Equal(new object[] { "Tab", "one", false }, r[1..]);

            r = Do(@"local c = CS.Coin()
                c.amount = 100
                return c:Pay(30), c.amount, c:PayCheck(70), c:Pay(70), c.amount");
            // Pay(30) leaves 70, PayCheck(70) passes without paying, and Pay(70) then brings the
            // amount to 0.
            Assert.Equal(new object[] { true, 70, true, true, 0 }, r);
            GameBoot.Quit();
        }

        [Fact]
        public void LuaCallsHttpTextGetByArgumentCount()
        {
            var hits = new List<string>();
            var web = new TcpListener(IPAddress.Loopback, 0);
            web.Start();
            string oldRoot = Define.WEB_ROOT;
            // A random path segment gives every run new URLs, so no earlier cached answer matches.
            Define.WEB_ROOT = "http://127.0.0.1:" + ((IPEndPoint)web.LocalEndpoint).Port + "/" + Guid.NewGuid().ToString("N");
            Task.Run(() => Serve(web, hits));
            try
            {
                GameBoot.Start();
                // Get is called with one to four arguments. A string where a callback belongs
                // raises an error, and pcall keeps its message.
                Do(@"local root = CS.Define.WEB_ROOT
                    got = {}
                    CS.HttpText.Get(root .. '/one')
                    CS.HttpText.Get(root .. '/two', function(t) got.two = t end)
                    CS.HttpText.Get(root .. '/missing', function(t) got.three = t end, function(e) got.fail = e end)
                    CS.HttpText.Get(root .. '/four', function(t) got.four = t end, nil, true)
                    got.bad = select(2, pcall(CS.HttpText.Get, root, 'not a function'))");
                // /one has no callback and /missing calls only its error callback, so these three
                // fields show that all requests finished.
                GameBoot.WaitFor(() => GameBoot.Lua("return got.two and got.fail and got.four") != null, "requests did not finish", 10);
                Assert.Equal("text of /two", GameBoot.Lua("return got.two"));
                Assert.Null(GameBoot.Lua("return got.three"));
                Assert.Contains("404", (string)GameBoot.Lua("return got.fail"));
                Assert.Contains("invalid arguments to HttpText.Get", (string)GameBoot.Lua("return got.bad"));
                // Asked again with the cache on, /four comes from the cache: the server sees it once.
                Do("CS.HttpText.Get(CS.Define.WEB_ROOT .. '/four', function(t) got.again = t end, nil, true)");
                GameBoot.WaitFor(() => GameBoot.Lua("return got.again") != null, "cached request did not finish", 10);
                lock (hits)
                {
                    // The server saw /four once, so the second answer came from the cache.
                    Assert.Single(hits, h => h.EndsWith("/four"));
                    Assert.Single(hits, h => h.EndsWith("/one"));
                }
            }
            finally
            {
                GameBoot.Quit();
                Define.WEB_ROOT = oldRoot;
                web.Stop();
            }
        }

        // A loopback HTTP server: "text of <path>" for each path, 404 for /…/missing.
        static void Serve(TcpListener web, List<string> hits)
        {
            // web.Stop makes AcceptTcpClient throw, and the catch ends the server thread.
            try
            {
                while (true)
                {
                    using TcpClient c = web.AcceptTcpClient();
                    NetworkStream s = c.GetStream();
                    var head = new StringBuilder();
                    // The header is read byte by byte up to the blank line; the GET requests here
                    // carry no body to read.
                    while (!head.ToString().EndsWith("\r\n\r\n"))
                    {
                        int b = s.ReadByte();
                        if (b < 0) break;
                        head.Append((char)b);
                    }
                    // The request line looks like "GET /path HTTP/1.1", so the second token is the
                    // path.
                    string path = head.ToString().Split(' ')[1];
                    // The last segment keeps its slash, so ".../missing" gives "/missing" and
                    // answers 404.
                    string last = path.Substring(path.LastIndexOf('/'));
                    lock (hits) hits.Add(path);
                    byte[] body = Encoding.UTF8.GetBytes("text of " + last);
                    string status = last == "/missing" ? "404 Not Found" : "200 OK";
                    // Content-Length and Connection: close tell the client where the body ends.
                    // The using block then closes the connection.
                    s.Write(Encoding.ASCII.GetBytes("HTTP/1.1 " + status + "\r\nContent-Length: " + body.Length + "\r\nConnection: close\r\n\r\n"));
                    s.Write(body);
                }
            }
            catch (Exception)
            {
            }
        }

        [Fact]
        public void LuaCallsUnwrappedClassesByReflection()
        {
            GameBoot.Start();
            // OnLoadingGetData logs its type, which is checked below. GameObject, LuaUnitPool and
            // OnPointer are created from Lua, and SetGameObjectActive given a string fails under
            // pcall.
            object[] r = Do(@"CS.XLuaManager.Instance:OnLoadingGetData()
                local go = CS.UnityEngine.GameObject('FromLua')
                local pool = CS.LuaUnitPool(go.transform, 'Unit', 'Script')
                local p = go:AddComponent(typeof(CS.OnPointer))
                p.Down = function(e) downAt = e.position.x end
                go:SetGameObjectActive(false)
                return go, pool:GetCount(), CS.Http.MD5('abc'), select(2, pcall(function() go:SetGameObjectActive('no') end))");
            Assert.Contains(GameBoot.Logs, l => l.Contains("OnLoadingGetData. _type:0"));
            var go = (GameObject)r[0];
            Assert.False(go.activeSelf);
            Assert.Equal(new object[] { 0, "900150983cd24fb0d6963f7d28e17f72" }, r[1..3]);
            Assert.Contains("invalid arguments", (string)r[3]);
            // ExecuteEvents only reaches handlers that are active and enabled, so the object is
            // turned back on first.
            go.SetActive(true);
            ExecuteEvents.Execute(go, new PointerEventData(EventSystem.current) { position = new Vector2(7, 0) }, ExecuteEvents.pointerDownHandler);
            Assert.Equal(7.0, GameBoot.Lua("return downAt"));
            GameBoot.Quit();
        }

        [Fact]
        public void JsonLocationToolsAndMainThreadInformsReachLua()
        {
            GameBoot.Start();
            LuaTable t = JsonLuaTable.Json2LuaTable("{\"a\": 1, \"b\": {\"c\": \"x\"}}");
            Assert.Equal(1, t.Get<int>("a"));
            Assert.Equal("x", t.Get<LuaTable>("b").Get<string>("c"));
            // JSON that is not an object gives null.
            Assert.Null(JsonLuaTable.Json2LuaTable("5"));
            // Both bracketed numbers are pulled out in order, giving a two-item table.
            Assert.Equal(new object[] { 2, 12, 3 }, Do("local t = CS.LocationTool.GetReplaceCode('a[12]b[3]') return #t, t[1], t[2]"));

            var go = new GameObject("Location");
            Text text = go.AddComponent<Text>();
            go.AddComponent<LocationContent>().ID = 3;
            // The text is filled in at once for location ID 3.
            Assert.Equal("网络连接失败", text.text);

            // A name containing a quote checks that DispatchLua passes it through intact.
            GameBoot.Lua("LuaGame.inform:Listen('Pi\"ng', function() pinged = (pinged or 0) + 1 end)");
            Task.Run(() => InformMainThread.Instance.DispatchLua("Pi\"ng")).Wait();
            // The inform from the worker thread is queued and does not reach Lua until the next
            // frame runs on the main thread.
            Assert.Null(GameBoot.Lua("return pinged"));
            GameBoot.Frames(1);
            Assert.Equal(1, GameBoot.Lua("return pinged"));
            GameBoot.Quit();
        }
    }
}
