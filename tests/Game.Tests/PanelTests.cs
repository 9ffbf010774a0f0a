/*
 * Each test boots the game on a temporary copy of the Resources root, and then drives panels, tips
 * and loading screens through Lua calls, clicks and counted frames. The copy adds panel X, with
 * its view tree and a Lua script that counts OnEnable calls, plus an empty UILoading prefab. The
 * constructor points Resources.Root at the copy before GameBoot.Start. If booting throws, the
 * constructor calls Dispose itself, because an object whose constructor failed is never handed to
 * the test framework to dispose. Node, Shown and Text read the live tree under UIManager's Canvas,
 * so assertions check what is actually active.
 */
using System;
using System.Collections.Generic;
using System.IO;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using Xunit;

namespace GameTests
{
    /// <summary>
    /// Lua panels, tips and loading screens in the booted game. A test-only panel X (script ui/x, with a
    /// FullTopLeftUI under X/NodeTop) lives in a copy of the Resources root made for each test.
    /// </summary>
    public class PanelTests : IDisposable
    {
        /// <summary>
        /// JSON view tree: X holds NodeTop, which holds a FullTopLeftUI component with three
        /// Buttons, BtnBack, BtnReturn and BtnHelp, that the last test clicks.
        /// </summary>
        const string ViewX = @"{""name"": ""X"", ""children"": [{""name"": ""NodeTop"", ""children"": [{""name"": ""FullTopLeftUI"",
 ""components"": [{""type"": ""FullTopLeftUI""}], ""children"": [{""name"": ""BtnBack"", ""components"": [{""type"": ""Button""}]},
 {""name"": ""BtnReturn"", ""components"": [{""type"": ""Button""}]}, {""name"": ""BtnHelp"", ""components"": [{""type"": ""Button""}]}]}]}]}";
        /// <summary>
        /// The global enables goes up by one on each OnEnable. A value of 1 means a fresh open, and
        /// 2 means the same table was shown again.
        /// </summary>
        const string ScriptX = "enables = 0\nfunction OnEnable() enables = enables + 1 end\n";

        /// <summary>
        /// Field initializers run before the constructor body, so the copy already exists when Root
        /// is pointed at it. Each test instance gets its own directory.
        /// </summary>
        readonly string m_root = GameBoot.ResourcesWith(new Dictionary<string, string>
        {
            { "Prefab/UI/X.prefab", ViewX }, { "Lua/ui/x.lua.txt", ScriptX }, { "Prefab/UI/UILoading.prefab", "{\"name\": \"UILoading\"}" },
        });

        public PanelTests()
        {
            Resources.Root = m_root;
            try
            {
                GameBoot.Start();
            }
            catch
            {
                // Without this, a failed boot would leave the Root override and the copied
                // directory behind.
                Dispose();
                throw;
            }
        }

        public void Dispose()
        {
            GameBoot.Quit();
            Resources.Root = null;
            Directory.Delete(m_root, true);
        }

        static Transform Node(string path)
        {
            // Path relative to the Canvas. Transform.Find returns null when the node is missing,
            // which the close test relies on.
            return UIManager.Instance.transform.Find("Canvas/" + path);
        }

        // How many units under a tip node are shown.
        static int Shown(string node)
        {
            // Counts direct children only, and by activeSelf, so a hidden unit kept for reuse does
            // not count as shown.
            int n = 0;
            foreach (Transform t in Node("NodeTip/" + node))
            {
                n += t.gameObject.activeSelf ? 1 : 0;
            }
            return n;
        }

        static string Text(Transform unit, string path = "txtText")
        {
            // Defaults to the unit's own text child. Hint units keep their text under spBg/txtText
            // instead.
            return unit.Find(path).GetComponent<Text>().text;
        }

        [Fact]
        public void LuaShowOpensAPanelWithItsScriptAndReusesItThenHidesAndCloses()
        {
            // Expected "1 true true true X X": one OnEnable, shown, GetUI returns the same table,
            // GetThis maps the GameObject back to that table, X is the current UI, and the object
            // is named X.
            Assert.Equal("1 true true true X X", GameBoot.Lua(@"
                local ui = CS.UIManager.Instance
                local t = ui:LuaShow('X', 'ui/x')
                return t.enables .. ' ' .. tostring(ui:IsUIShow('X')) .. ' ' .. tostring(ui:GetUI('X') == t) .. ' '
                    .. tostring(ui:GetThis(t.self.gameObject) == t) .. ' ' .. ui:GetCurUI().name .. ' ' .. t.self.gameObject.name"));
            // After LuaHide, X is not shown and there is no current UI. Showing it again returns
            // the same table with enables at 2, so the panel is reused rather than rebuilt.
            Assert.Equal("false nil 2 true", GameBoot.Lua(@"
                local ui = CS.UIManager.Instance
                local t = ui:GetUI('X')
                ui:LuaHide('X')
                local hidden, cur = ui:IsUIShow('X'), ui:GetCurUI()
                local again = ui:LuaShow('X', 'ui/x')
                return tostring(hidden) .. ' ' .. tostring(cur) .. ' ' .. again.enables .. ' ' .. tostring(again == t)"));
            // LuaHide also accepts the panel object itself, not only its name.
            Assert.Equal("false", GameBoot.Lua("local ui = CS.UIManager.Instance ui:LuaHide(ui:GetUI('X').self) return tostring(ui:IsUIShow('X'))"));
            // The panel is parented under m_NodeUITop, and enables reads 1 on the table returned
            // here.
            Assert.Equal("true 1", GameBoot.Lua(@"
                local ui = CS.UIManager.Instance
                local t = ui:LuaFreeShowInChild(ui.m_NodeUITop, 'UI/X', 'ui/x')
                return tostring(t.self.transform.parent == ui.m_NodeUITop) .. ' ' .. t.enables"));
            // The object is destroyed at the end of the frame, so one frame must pass before both
            // the registry entry and the node are gone.
            GameBoot.Lua("local ui = CS.UIManager.Instance ui:LuaClose(ui:GetUI('X').self)");
            GameBoot.Frames(1);
            Assert.Null(GameBoot.Lua("return CS.UIManager.Instance:GetUI('X')"));
            Assert.Null(Node("NodeUI/X"));
        }

        [Fact]
        public void DialogHintsAndChoicesShowAndCloseAsTheirUnitsSay()
        {
            // The third hint passes the raw number 3 as its type rather than an eHintType member.
            GameBoot.Lua(@"CS.Tips.Instance:ShowDialog('hello')
                local tips = CS.Tips.Instance
                tips:ShowHint('i', CS.eHintType.Info) tips:ShowHint('w', CS.eHintType.Warn) tips:ShowHint('e', 3)");
            // Each tip node holds its units as children, and the first child is the one just
            // shown.
            Transform dialog = Node("NodeTip/NodeDialog").GetChild(0);
            Assert.Equal("hello", Text(dialog));
            GameBoot.Click(dialog.Find("btnClose"));
            Assert.False(dialog.gameObject.activeSelf);

            Transform hints = Node("NodeTip/NodeHint");
            Assert.Equal(3, Shown("NodeHint"));
            // Each hint type gets its own text color. The unit shown for the raw 3 gets the third
            // color.
            Assert.Equal(Color.white, hints.GetChild(0).Find("spBg/txtText").GetComponent<Text>().color);
            Assert.Equal(new Color(0.91f, 0.8f, 0.43f), hints.GetChild(1).Find("spBg/txtText").GetComponent<Text>().color);
            Assert.Equal(new Color(1f, 0.36f, 0.36f), hints.GetChild(2).Find("spBg/txtText").GetComponent<Text>().color);
            Assert.Equal("e", Text(hints.GetChild(2), "spBg/txtText"));
            // The hints outlast 55 frames and are gone within 10 more, which brackets their
            // lifetime between those frame counts.
            GameBoot.Frames(55);
            Assert.Equal(3, Shown("NodeHint"));
            GameBoot.Assert(() => Shown("NodeHint") == 0, 10, "the hints hide after 2 s");

            // The yes and no globals count which callback each choice invokes.
            GameBoot.Lua("yes, no = 0, 0 CS.Tips.Instance:ShowChoice('sure?', function() yes = yes + 1 end, function() no = no + 1 end)");
            Transform choice = Node("NodeTip/NodeChoice").GetChild(0);
            Assert.Equal("sure?", Text(choice));
            GameBoot.Click(choice.Find("btnYes"));
            GameBoot.Lua("CS.Tips.Instance:ShowChoice('again?', function() yes = yes + 1 end, function() no = no + 1 end)");
            // The unit closed by Yes is reused for the next choice, so NodeChoice still has a
            // single child.
            Assert.Equal(1, Node("NodeTip/NodeChoice").childCount);
            // Close invokes the no callback, which makes no equal 1 below.
            GameBoot.Click(choice.Find("btnClose"));
            GameBoot.Lua("CS.Tips.Instance:ShowChoice('third', function() yes = yes + 1 end, function() no = no + 1 end)");
            Assert.Equal(1, Shown("NodeChoice"));
            // HideChoice hides the unit without invoking either callback, so the counts stay at
            // one yes and one no.
            GameBoot.Lua("CS.Tips.Instance:HideChoice()");
            Assert.Equal(0, Shown("NodeChoice"));
            Assert.Equal("1 1", GameBoot.Lua("return yes .. ' ' .. no"));
        }

        [Fact]
        public void WaitTimesOutSafeHintsComeFramesApartAndPayingTooMuchShowsADialog()
        {
            // A wait tip with a timeout of 1: still up after 25 frames and closed within 10 more.
            GameBoot.Lua("CS.Tips.Instance:ShowWait('wait', 1)");
            Transform wait = Node("NodeTip/NodeHint").GetChild(0);
            Assert.Equal("wait", Text(wait));
            GameBoot.Frames(25);
            Assert.True(wait.gameObject.activeSelf);
            GameBoot.Assert(() => !wait.gameObject.activeSelf, 10, "the wait tip closes on its timeout");
            // The timeout opens a dialog with this fixed text.
            Assert.Equal("等待超时", Text(Node("NodeTip/NodeDialog").GetChild(0)));
            // Opening a bundle whose name holds UILoading closes a wait tip at once.
            GameBoot.Lua("CS.Tips.Instance:ShowWait('wait', 15)");
            // The Lua script argument is the main panel's script. Only the bundle name is what
            // closes the wait tip.
            GameBoot.Lua("local ui = CS.UIManager.Instance ui:LuaFreeShowInChild(ui.m_NodeLoading, 'UI/UILoading', 'UI/Main/MainUI')");
            Assert.False(wait.gameObject.activeSelf);

            GameBoot.Lua("CS.Tips.Instance:SafeShowHint('a', 1)");
            // One hint is queued from Lua and one from C#. SafeShowHint only queues, so nothing is
            // shown until later frames drain the queue.
            Tips.Instance.SafeShowHint("b", 2);
            Assert.Equal(0, Shown("NodeHint"));
            int first = 0, second = 0;
            for (int i = 1; i <= 30 && second == 0; i++)
            {
                GameBoot.Frames(1);
                // first keeps the earliest frame on which a queued hint is shown.
                first = first == 0 && Shown("NodeHint") >= 1 ? i : first;
                // second drops back to 0 on any frame with fewer than two hints shown, so the loop
                // stops on the first frame showing both.
                second = Shown("NodeHint") == 2 ? i : 0;
            }
            // The queued hints come out exactly 9 frames apart.
            Assert.True(first > 0 && second - first == 9, "first " + first + ", second " + second);
            // Hints queued from several threads at once are all kept.
            System.Threading.Tasks.Parallel.For(0, 4, t => { for (int i = 0; i < 5000; i++) Tips.Instance.SafeShowHint("w", eHintType.Info); });
            // 4 threads times 5000 calls must leave 20000 entries, with none lost to concurrent
            // enqueues.
            Assert.Equal(20000, Tips.Instance.SafeTipQue.Count);
            // Cleared so that 20000 hints do not drain into the frames of the later checks or
            // tests.
            Tips.Instance.SafeTipQue.Clear();

            // Paying 6 from an amount of 5 fails, returns false and opens a dialog, which is the
            // newest child of NodeDialog.
            Assert.Equal(false, GameBoot.Lua("local coin = CS.Coin() coin.amount = 5 return coin:Pay(6)"));
            Transform dialogs = Node("NodeTip/NodeDialog");
            Assert.Equal("钱两不足", Text(dialogs.GetChild(dialogs.childCount - 1)));
            // The wait-timeout dialog from earlier is still open, so two dialogs are shown.
            Assert.Equal(2, Shown("NodeDialog"));
        }

        [Fact]
        public void LoadingWaitsForItsDataThenFinishesAndASecondLoadEndsToo()
        {
            var finished = new System.Collections.Generic.List<string>();
            Action<string> onFinished = finished.Add;
            // Collects the scene name passed with each LoadingFinished dispatch, in order.
            Inform<string>.Listen(eInfomId.LoadingFinished, onFinished);
            try
            {
                GameBoot.Lua("CS.XLuaManager.Instance:LuaCallLoadingScene('BattlePve1', true)");
                Transform panel = Node("NodeLoading/LoadingUI");
                Slider bar = panel.Find("sdProcess").GetComponent<Slider>();
                // With the data flag set, the bar passes 30 within 60 frames but has not yet
                // reached 60 at that point.
                GameBoot.Assert(() => bar.value >= 30, 60, "the bar climbs");
                Assert.True(bar.value < 60);
                // A load requested while another runs: the finish list and active scene below name
                // only BattlePve1, so this call did not replace the running load.
                GameBoot.Lua("CS.XLuaManager.Instance:LuaCallLoadingScene('BattlePve2', false)");
                // The load stops one step short, at 100 of 101, until data step 101 arrives.
                GameBoot.Assert(() => Text(panel, "sdProcess/Text") == "100/101", 120, "the load waits at 100/101");
                GameBoot.Frames(10);
                Assert.True(panel.gameObject.activeSelf);
                Assert.Empty(finished);
                // Step 101 finishes the load inside this call: the panel hides and LoadingFinished
                // fires before the next line.
                GameBoot.Lua("CS.XLuaManager.Instance:OnLoadingGetData(101)");
                Assert.False(panel.gameObject.activeSelf);
                Assert.Equal(new[] { "BattlePve1" }, finished);
                Assert.Equal("BattlePve1", UnityEngine.SceneManagement.SceneManager.GetActiveScene().name);

                // Without the data flag the panel shows at once, the load ends on its own at
                // 100/100 and it fires LoadingFinished a second time.
                GameBoot.Lua("CS.XLuaManager.Instance:LuaCallLoadingScene('BattlePve1', false)");
                Assert.True(panel.gameObject.activeSelf);
                GameBoot.Assert(() => finished.Count == 2, 150, "a second load ends");
                Assert.Equal("100/100", Loading.Instance.m_stepCur + "/" + Loading.Instance.m_stepMax);
                Assert.False(panel.gameObject.activeSelf);
                // A late data message after the end finishes nothing again.
                GameBoot.Lua("CS.XLuaManager.Instance:OnLoadingGetData(101)");
                Assert.Equal(2, finished.Count);
            }
            finally
            {
                Inform<string>.Cancel(eInfomId.LoadingFinished, onFinished);
            }
        }

        [Fact]
        public void LoadingMulteShakesHandsWithThePlayersAndWaitsForPvpData()
        {
            var finished = new System.Collections.Generic.List<string>();
            int playersDone = 0;
            Action<string> onFinished = finished.Add;
            Action onPlayers = () => playersDone++;
            Inform<string>.Listen(eInfomId.LoadingFinished, onFinished);
            // LoadingPlayersFinished takes no argument, so it uses the plain Inform rather than
            // Inform<string>.
            Inform.Listen(eInfomId.LoadingPlayersFinished, onPlayers);
            try
            {
                GameBoot.Lua("CS.XLuaManager.Instance:LuaCallLoadingMulteScene('BattlePvp1', true)");
                Transform panel = Node("NodeLoading/LoadingMulteUI");
                // The players data call with 201, 1, 7 fires LoadingPlayersFinished within the
                // call itself.
                GameBoot.Lua("CS.XLuaManager.Instance:OnLoadingGetPlayersData(201, 1, 7)");
                Assert.Equal(1, playersDone);
                GameBoot.Lua("CS.XLuaManager.Instance:OnLoadingPlayersFinished(201, 1, 7)");
                // The players-finished call logs its completion line synchronously.
                Assert.Contains(GameBoot.Logs, l => l.Contains("XX玩家加载等待消息完成."));
                // Both player bars stop at 100/101 while the data is outstanding.
                GameBoot.Assert(() => Text(panel, "Player1/sdProcess/Text") == "100/101", 150, "the load waits at 100/101");
                Assert.Equal("100/101", Text(panel, "Player2/sdProcess/Text"));
                // Step 101 alone does not finish a multi-player load. The finish comes only with
                // 201.
                GameBoot.Lua("CS.XLuaManager.Instance:OnLoadingGetData(101)");
                Assert.Empty(finished);
                GameBoot.Lua("CS.XLuaManager.Instance:OnLoadingGetData(201)");
                Assert.Equal(new[] { "BattlePvp1" }, finished);
                Assert.False(panel.gameObject.activeSelf);

                GameBoot.Lua("CS.XLuaManager.Instance:LuaCallLoadingMulteScene('BattlePve2', false)");
                GameBoot.Assert(() => finished.Count == 2, 150, "a second load ends");
                // The second, data-free load ends with m_loading2 at 100/100 and reports its own
                // scene name.
                Assert.Equal("100/100", LoadingMulte.Instance.m_loading2.m_stepCur + "/" + LoadingMulte.Instance.m_loading2.m_stepMax);
                Assert.Equal("BattlePve2", finished[1]);
                // A late 201 after that end fires nothing further.
                GameBoot.Lua("CS.XLuaManager.Instance:OnLoadingGetData(201)");
                Assert.Equal(2, finished.Count);
            }
            finally
            {
                Inform<string>.Cancel(eInfomId.LoadingFinished, onFinished);
                // Both static handlers are removed even on failure, in the reverse order of
                // listening.
                Inform.Cancel(eInfomId.LoadingPlayersFinished, onPlayers);
            }
        }

        [Fact]
        public void FullTopLeftBackHidesItsPanelReturnOpensMainAndHelpHints()
        {
            GameBoot.Lua("CS.UIManager.Instance:LuaShow('X', 'ui/x')");
            // Found once and reused across the later shows, because LuaShow reuses the same X
            // object.
            Transform bar = Node("NodeUI/X/NodeTop/FullTopLeftUI");
            // Back only hides its own panel.
            GameBoot.Click(bar.Find("BtnBack"));
            Assert.False(UIManager.Instance.IsUIShow("X"));

            GameBoot.Lua("CS.UIManager.Instance:LuaShow('X', 'ui/x')");
            // Return hides X and opens Main/MainUI, which becomes the current UI.
            GameBoot.Click(bar.Find("BtnReturn"));
            Assert.False(UIManager.Instance.IsUIShow("X"));
            Assert.True(UIManager.Instance.IsUIShow("Main/MainUI"));
            Assert.Equal("Main/MainUI", UIManager.Instance.GetCurUI().name);

            GameBoot.Lua("CS.UIManager.Instance:LuaShow('X', 'ui/x')");
            // Help shows one hint with fixed text, within 10 frames.
            GameBoot.Click(bar.Find("BtnHelp"));
            GameBoot.Assert(() => Shown("NodeHint") == 1, 10, "help shows its hint");
            Assert.Equal("没有功能说明", Text(Node("NodeTip/NodeHint").GetChild(0), "spBg/txtText"));
        }
    }
}
