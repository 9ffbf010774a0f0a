/*
 * Tests the game's HTTP helpers, error logging and report forms against loopback servers. The
 * nested Web server records every request as a path and body pair, so tests can count hits and
 * parse posted forms. Each test boots the game with GameBoot.Start and drives requests through Lua
 * chunks or extension methods, keeping results in the global Lua table hr or a C# list. Answers
 * arrive on other threads, so tests poll with GameBoot.WaitFor, which runs frames until a
 * condition holds. A test that changes Define.WEB_ROOT or Define.ServerPort restores both in
 * finally; the report test runs without booting the game.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Web;
using Newtonsoft.Json.Linq;
using UnityEngine;
using Xunit;

namespace GameTests
{
    public class HttpTests
    {
        /// <summary>A loopback web server: /500 answers 500, /echo the request's body, anything else its body from Bodies (or "ok").</summary>
        sealed class Web : IDisposable
        {
            readonly HttpListener listener = new HttpListener();
            /// <summary>
            /// No trailing slash, so request paths are appended straight to Root; the constructor
            /// adds the "/" that HttpListener prefixes require.
            /// </summary>
            public readonly string Root = "http://127.0.0.1:" + FreePort();
            /// <summary>
            /// Answer bodies by path; Serve checks this before the /echo rule, so an entry here
            /// overrides echoing.
            /// </summary>
            public readonly Dictionary<string, string> Bodies = new Dictionary<string, string>();
            /// <summary>
            /// Serve appends on the listener's continuation thread while the test thread reads, so
            /// every access locks Hits.
            /// </summary>
            public readonly List<(string path, string body)> Hits = new List<(string, string)>();

            public Web()
            {
                listener.Prefixes.Add(Root + "/");
                listener.Start();
                // Serve runs synchronously until its first await, so the listener is already
                // accepting when the constructor returns.
                Serve();
            }

            /// <summary>
            /// Handles one request at a time. Dispose stops the listener, the pending
            /// GetContextAsync then throws, and the catch ends the loop.
            /// </summary>
            async void Serve()
            {
                while (true)
                {
                    HttpListenerContext c;
                    try { c = await listener.GetContextAsync(); } catch (Exception) { return; }
                    // The body is read before answering so Hits keeps posted forms for Forms and
                    // so /echo can send it back.
                    string body = new StreamReader(c.Request.InputStream).ReadToEnd();
                    string path = c.Request.Url.AbsolutePath;
                    lock (Hits) Hits.Add((path, body));
                    // Only /500 fails; it still gets a body, "ok" unless Bodies has an entry for
                    // it.
                    c.Response.StatusCode = path == "/500" ? 500 : 200;
                    // For example, /echo with body "a=1" answers "a=1", /data answers its Bodies
                    // JSON, and /text answers "ok".
                    byte[] answer = Encoding.UTF8.GetBytes(Bodies.TryGetValue(path, out string b) ? b : path == "/echo" ? body : "ok");
                    c.Response.OutputStream.Write(answer, 0, answer.Length);
                    c.Response.Close();
                }
            }

            /// <summary>
            /// AbsolutePath leaves out the query, so a request to "/data?run=…" counts as "/data".
            /// </summary>
            public int Count(string path)
            {
                lock (Hits) return Hits.Count(h => h.path == path);
            }

            public List<System.Collections.Specialized.NameValueCollection> Forms(string path)
            {
                // Each recorded body is parsed as a URL-encoded form, so "a=1&b=x%20y" gives a =
                // "1" and b = "x y".
                lock (Hits) return Hits.Where(h => h.path == path).Select(h => HttpUtility.ParseQueryString(h.body)).ToList();
            }

            public void Dispose()
            {
                listener.Stop();
            }
        }

        /// <summary>
        /// An empty behaviour that the Http extension methods run on in the extension-method test.
        /// </summary>
        class Host : MonoBehaviour { }

        /// <summary>
        /// Port 0 lets the OS pick a free port, which is read and then released. Nothing listens
        /// there afterwards, so it also serves as a URL whose connection is refused.
        /// </summary>
        static int FreePort()
        {
            TcpListener l = new TcpListener(IPAddress.Loopback, 0);
            l.Start();
            int port = ((IPEndPoint)l.LocalEndpoint).Port;
            l.Stop();
            return port;
        }

        /// <summary>
        /// Adds depth nested Deep frames between GetStackInfo and the calling test, so the test
        /// knows which frames the stack text must skip and keep.
        /// </summary>
        static string Deep(int depth)
        {
            return depth == 0 ? ReportMsgError.GetStackInfo() : Deep(depth - 1);
        }

        static long Num(string expr)
        {
            // Convert.ToInt64 accepts whichever numeric type the Lua value comes back as, so the
            // checks can compare with plain integers.
            return Convert.ToInt64(Lua("return " + expr));
        }

        static object Lua(string chunk) => GameBoot.Lua(chunk);

        [Fact]
        public void LuaGetsAndPostsReachTheirCallbacksAndACachedGetIsAnsweredFromTheCacheWithinCacheTime()
        {
            using Web web = new Web();
            web.Bodies["/data"] = "{\"cacheTime\":60}";
            web.Bodies["/json"] = "{\"a\":1}";
            GameBoot.Start();
            // A fresh query string each run, so no answer cached by an earlier run is found.
            string data = web.Root + "/data?run=" + Guid.NewGuid().ToString("N");
            // Results go into the global hr so later DoString calls can read them. Requests
            // expected to succeed share fail, so any hr.fail shows an unexpected error. The
            // refused URL uses a released port, and hget is global so it can be called again with
            // the cache flag set to true.
            Lua($@"hr = {{n = 0}}
                local root, fail = '{web.Root}', function(e) hr.fail = e end
                CS.HttpText.Get(root .. '/text', function(s) hr.text = s end, fail, false)
                CS.HttpText.Post(root .. '/form', {{a = '1', b = 'x y'}}, function(s) hr.post = s end, fail, false)
                CS.HttpJson.Get(root .. '/json', function(q) hr.json = q.downloadHandler.text end, fail)
                CS.HttpText.Get(root .. '/500', function(s) hr.got500 = s end, function(e) hr.err500 = e end, false)
                CS.HttpData.Get('http://127.0.0.1:{FreePort()}/x', function(m) hr.gotRefused = m end, function(e) hr.errRefused = e end, false)
                hget = function() CS.HttpData.Get('{data}', function(m) hr.n = hr.n + 1; hr.cacheTime = m.content.cacheTime; hr.url = m.url; hr.cost = m.cost end, fail, true) end
                hget()");
            // The callbacks arrive on later frames, so this waits until all of them, including the
            // first cached Get, have run.
            GameBoot.WaitFor(() => Lua("return hr.text and hr.post and hr.json and hr.err500 and hr.errRefused and hr.n == 1") is true, "every callback ran");
            Assert.Equal("ok|ok|{\"a\":1}", Lua("return hr.text .. '|' .. hr.post .. '|' .. hr.json"));
            var form = web.Forms("/form").Single();
            // The space in "x y" survives form encoding and decoding.
            Assert.Equal(("1", "x y"), (form["a"], form["b"]));
            Assert.Equal(60, Num("hr.cacheTime"));
            Assert.Equal(data, Lua("return hr.url"));
            Assert.Contains("500", (string)Lua("return hr.err500"));
            Assert.NotEmpty((string)Lua("return hr.errRefused"));
            // None of the success callbacks for the failing requests ran, and no request meant to
            // succeed failed.
            Assert.Null(Lua("return hr.got500 or hr.gotRefused or hr.fail"));

            // Within cacheTime the next Get is answered from the cache at once, its cost not the whole timestamp.
            Lua("hget()");
            // A cache hit calls back before hget returns, so hr.n is already 2 without waiting.
            Assert.Equal(2, Num("hr.n"));
            Assert.Equal(1, web.Count("/data"));
            // The cost reported for a cache hit is a small duration, not a raw timestamp.
            Assert.InRange(Num("hr.cost"), 0, 5);
            // Once cacheTime has passed since the answer was stored, the next Get asks the server again.
            PlayerPrefsHelper.SetInt(HttpCommon.CACHETIMEKEY + Http.MD5(data), (int)HttpCommon.GetTimestamp() - 60);
            Lua("hget()");
            GameBoot.WaitFor(() => Num("hr.n") == 3, "the Get after cacheTime was answered");
            Assert.Equal(2, web.Count("/data"));

            // Cached Posts of other forms to one URL each get their own answer.
            string echo = web.Root + "/echo?run=" + Guid.NewGuid().ToString("N");
            // Both Posts go to the same echo URL with the cache on and differ only in their form.
            Lua($"CS.HttpText.Post('{echo}', {{a = '1'}}, function(s) hr.p1 = s end, nil, true)");
            GameBoot.WaitFor(() => Lua("return hr.p1") != null, "the first Post was answered");
            Lua($"CS.HttpText.Post('{echo}', {{a = '2'}}, function(s) hr.p2 = s end, nil, true)");
            GameBoot.WaitFor(() => Lua("return hr.p2") != null, "the second Post was answered");
            // The second Post got "a=2", not the first Post's cached answer, so the form counts
            // toward the cache entry.
            Assert.Equal("a=1|a=2", Lua("return hr.p1 .. '|' .. hr.p2"));
        }

        [Fact]
        public void ExtensionMethodsRunOnTheirBehaviourAndSilenceKeepsTheLogQuiet()
        {
            using Web web = new Web();
            // The cacheTime value shows up in the dataGet and dataPost results as 7.
            web.Bodies["/data"] = "{\"cacheTime\":7}";
            GameBoot.Start();
            Host host = new GameObject("host").AddComponent<Host>();
            Dictionary<string, string> form = new Dictionary<string, string> { ["a"] = "1", ["b"] = "2" };
            List<string> got = new List<string>();
            // A final true asks for silence. Only the HttpTextPost below leaves it out, so it is
            // the one request expected in the log.
            host.HttpTextGet(web.Root + "/text", s => got.Add("textGet " + s), null, true);
            host.HttpTextPost(web.Root + "/form", form, s => got.Add("textPost " + s));
            host.HttpDataGet(web.Root + "/data", m => got.Add("dataGet " + m.content.cacheTime), null, true);
            host.HttpDataPost(web.Root + "/data", form, m => got.Add("dataPost " + m.content.cacheTime), null, true);
            host.HttpJsonGet(web.Root + "/text", q => got.Add("jsonGet " + q.downloadHandler.text), null, true);
            host.HttpJsonPost(web.Root + "/form", form, q => got.Add("jsonPost " + q.downloadHandler.text), null, true);
            // The 500 answer goes to the error callback, so this adds "fail".
            host.HttpTextGet(web.Root + "/500", s => got.Add("500 " + s), e => got.Add("fail"), true);
            // A request whose host is gone before the answer never calls back.
            Host gone = new GameObject("gone").AddComponent<Host>();
            gone.HttpTextGet(web.Root + "/gone", s => got.Add("gone " + s), e => got.Add("gone failed"), true);
            // The host is destroyed before any frame runs, so the request is sent but its
            // callbacks must never fire.
            UnityEngine.Object.DestroyImmediate(gone.gameObject);
            // Seven answers from eight requests, because /gone must reach the server without
            // calling back.
            GameBoot.WaitFor(() => got.Count == 7 && web.Count("/gone") == 1, "every request was answered");
            // A few more frames give a late /gone callback the chance to show up before the list
            // is checked.
            GameBoot.Frames(3);
            // Sorted because the answers complete in no fixed order.
            Assert.Equal(new[] { "dataGet 7", "dataPost 7", "fail", "jsonGet ok", "jsonPost ok", "textGet ok", "textPost ok" }, got.OrderBy(s => s).ToArray());
            Assert.All(web.Forms("/form"), f => Assert.Equal(("1", "2"), (f["a"], f["b"])));
            // Only the one request made without silence was logged.
            List<string> printed = GameBoot.Logs.Where(l => l.Contains("请求http") && l.Contains(web.Root)).ToList();
            Assert.Single(printed);
            Assert.Contains(web.Root + "/form", printed[0]);
        }

        [Fact]
        public void LogPostsErrorsOnlyWhileTheGameSocketIsConnectedAndSignedStepsOnlyWhenTheyRise()
        {
            using Web web = new Web();
            TcpListener game = new TcpListener(IPAddress.Loopback, 0);
            game.Start();
            // The original values are saved so finally can restore them for other tests.
            int port = Define.ServerPort;
            string root = Define.WEB_ROOT;
            try
            {
                Define.WEB_ROOT = web.Root;
                // Nothing listens on this port, so the game socket stays disconnected while the
                // "offline" error is logged.
                Define.ServerPort = FreePort();
                GameBoot.Start();
                Log.Error("offline");
                // Steps go 3, 3, 2, 5: the repeat of 3 and the drop to 2 are not posted, leaving
                // "3 a" and "5 d". Together with a "1 -" step posted at boot, that makes three.
                Lua("local log = CS.Log.Instance; log:PostClientBehaviour(3, 'a'); log:PostClientBehaviour(3, 'b'); log:PostClientBehaviour(2, 'c'); log:PostClientBehaviour(5, 'd')");
                GameBoot.WaitFor(() => web.Count("/api/action/index") == 3, "three steps were posted");
                var steps = web.Forms("/api/action/index");
                // Sorted because the posts may arrive in any order.
                Assert.Equal(new[] { "1 -", "3 a", "5 d" }, steps.Select(f => JObject.Parse(f["_data"])).Select(d => d["step"] + " " + d["stepParams"]).OrderBy(s => s));
                foreach (var f in steps)
                {
                    Assert.Equal("playerTrace", f["_action"]);
                    Assert.InRange(long.Parse(f["_time"]), DateTimeOffset.UtcNow.ToUnixTimeSeconds() - 60, DateTimeOffset.UtcNow.ToUnixTimeSeconds() + 60);
                    // Each step is signed with the MD5 of the key text plus its own _time.
                    Assert.Equal(MD5.Encryption("SIGN_KEY_PLACEHOLDER" + f["_time"]), f["_sign"]);
                    Assert.Equal(GameVersion.GetVersionNumber(), (string)JObject.Parse(f["_data"])["version"]);
                }

                // Points the game at the listener and drops the connection so that the game
                // reconnects there.
                Define.ServerPort = ((IPEndPoint)game.LocalEndpoint).Port;
                Game.Instance.CloseNetWork();
                GameBoot.WaitFor(() => Game.Instance.GetNet().IsConnected(), "the game socket connected");
                Log.Error("x");
                GameBoot.WaitFor(() => web.Forms("/api/log/logadd").Any(f => f["title"] == "[Error] x"), "the error was posted");
                var form = web.Forms("/api/log/logadd").Single(f => f["title"] == "[Error] x");
                // The eight fields, joined with "|", must match exactly, including the empty ones.
                Assert.Equal("13232323232|ddddddd|||||0|0", string.Join("|", new[] { "_time", "_sign", "pid", "group_id", "server_id", "channel_id", "type", "step" }.Select(k => form[k])));
                // The content carries the stack, which names this test method.
                Assert.Contains(nameof(LogPostsErrorsOnlyWhileTheGameSocketIsConnectedAndSignedStepsOnlyWhenTheyRise), form["content"]);
                // An error logged while the socket was down is not posted later.
                Assert.DoesNotContain(web.Forms("/api/log/logadd"), f => f["title"] == "[Error] offline");
                // An error logged on a worker thread is posted too.
                System.Threading.Tasks.Task.Run(() => Log.Error("worker")).Wait();
                GameBoot.WaitFor(() => web.Forms("/api/log/logadd").Any(f => f["title"] == "[Error] worker"), "the worker's error was posted");
                // Connecting and posting errors added no further steps.
                Assert.Equal(3, web.Count("/api/action/index"));
            }
            finally
            {
                // The socket is closed before the port is restored, so later tests do not inherit
                // this connection.
                Game.Instance.CloseNetWork();
                Define.ServerPort = port;
                Define.WEB_ROOT = root;
                game.Stop();
            }
        }

        [Fact]
        public void ReportsBuildTheirUrlAndFormAndErrorsKeepTheirDedupeList()
        {
            static string Body(WWWForm form) => Encoding.UTF8.GetString(form.data);
            var before = new ReportMsgBeforeLogin(eReportMsgID.None) { m_openid = "o1", m_param2 = "p 2" };
            // The space in param2 is percent-encoded, unset fields are left out, and optype is
            // appended.
            Assert.Equal(ReportMsg.ADDR + "/report", before.m_url);
            Assert.Equal("openid=o1&param2=p%202&optype=0", Body(before.GetWWWForm()));
            ReportMsgAfterLogin.SetUid(77);
            // SetUid(0) leaves the earlier uid in place, as the form's uid=77 shows.
            ReportMsgAfterLogin.SetUid(0);
            var after = new ReportMsgAfterLogin(eReportMsgID.None) { m_openid = "o2", m_param1 = "p1", m_param3 = "p3" };
            Assert.Equal(ReportMsg.ADDR + "/lifestep", after.m_url);
            Assert.Equal("openid=o2&param1=p1&param3=p3&step=0&uid=77", Body(after.GetWWWForm()));
            var error = new ReportMsgError { m_openid = "o3", m_log = "boom", m_level = 2 };
            Assert.Equal(ReportMsg.ADDR + "/exp", error.m_url);
            Assert.Equal("openid=o3&exptype=0&level=2&log=boom", Body(error.GetWWWForm()));
            // Eight frames are skipped (the helper and the logging above it); seven are kept as "Type.cs.Method().line".
            error.m_stack = Deep(8);
            // Eight lines: lines[1] is Deep and lines[2] is this test, each in the
            // "Type.cs.Method().line" form.
            string[] lines = error.m_stack.Split("\r\n");
            Assert.Equal(8, lines.Length);
            Assert.Matches(@"^GameTests\.HttpTests\.cs\.Deep\(\)\.\d+$", lines[1]);
            Assert.Matches(@"^GameTests\.HttpTests\.cs\.ReportsBuildTheirUrlAndFormAndErrorsKeepTheirDedupeList\(\)\.\d+$", lines[2]);
            error.m_uid = 5;
            error.m_idfa = "i";
            // Once uid and idfa are set they join the form, and the stack is percent-escaped as
            // one value.
            Assert.Equal("openid=o3&exptype=0&level=2&log=boom&idfa=i&stack=" + Uri.EscapeDataString(error.m_stack) + "&uid=5", Body(error.GetWWWForm()));

            // The dedupe list holds at most 500 logs: adding to a full list empties it first.
            ReportMsgError.AddAlreadyReport("first");
            // "first" plus these 499 entries fills the list to exactly 500.
            for (int i = 1; i < 500; i++)
            {
                ReportMsgError.AddAlreadyReport("log " + i);
            }
            Assert.True(ReportMsgError.IsAlreadyReport("first") && ReportMsgError.IsAlreadyReport("log 499"));
            // The lookup is case-sensitive.
            Assert.False(ReportMsgError.IsAlreadyReport("First"));
            // Adding to the full list empties it first, so only "last" remains.
            ReportMsgError.AddAlreadyReport("last");
            Assert.False(ReportMsgError.IsAlreadyReport("first") || ReportMsgError.IsAlreadyReport("log 499"));
            Assert.True(ReportMsgError.IsAlreadyReport("last"));
        }
    }
}
