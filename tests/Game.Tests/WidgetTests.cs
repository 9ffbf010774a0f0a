/*
 * Runs the booted game on a resources root written once from JSON view descriptions, and drives
 * its widgets with the test Input mouse and with frames advanced by GameBoot. xUnit gives each
 * fact a fresh instance. The constructor points Resources.Root at the shared root and boots;
 * Dispose releases the button, runs a frame, quits and clears the root. Make instantiates views
 * from Prefab/W. Click, Drag, Stroke and Mouse set the pointer and advance frames, and Mouse also
 * paces them in real time. Lua callbacks bound through L append to a global log, which Log reads
 * back run-length coded and then clears.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

namespace GameTests
{
    /// <summary>
    /// Widgets and input relays in the booted game, on views written into a copy of the shipped Resources
    /// folder, driven by the pointer (Input) and by Lua.
    /// </summary>
    public class WidgetTests : IDisposable
    {
        /// <summary>
        /// Built once, on the first use of the class, and shared by every fact. Each constructor
        /// sets Resources.Root to it again because Dispose clears it.
        /// </summary>
        static readonly string TestRoot = MakeRoot();

        /// <summary>
        /// A child named name with one Image. fields, when given, is raw JSON placed right after
        /// the type inside the component object, so it must begin with a comma.
        /// </summary>
        static string Img(string name, string fields = "") => "{\"name\": \"" + name + "\", \"components\": [{\"type\": \"Image\"" + fields + "}]}";

        /// <summary>
        /// The root carries one component of the given type and has children imgStar1..n. When refs
        /// is set, m_imgStar1..n name those children; otherwise fields is empty. For n = 2 with
        /// refs, the fields read "m_imgStar1": "imgStar1", "m_imgStar2": "imgStar2".
        /// </summary>
        static string Stars(string type, int n, bool refs) => "{\"components\": [{\"type\": \"" + type + "\", \"fields\": {"
            + (refs ? string.Join(", ", Enumerable.Range(1, n).Select(i => $"\"m_imgStar{i}\": \"imgStar{i}\"")) : "") + "}}], \"children\": ["
            + string.Join(", ", Enumerable.Range(1, n).Select(i => Img("imgStar" + i))) + "]}";

        // A rect hung from its parent's left middle.
        static string Left(int width, int x) => "{\"type\": \"RectTransform\", \"fields\": {\"sizeDelta\": [" + width + ", 100], \"anchorMin\": [0, 0.5], "
            + "\"anchorMax\": [0, 0.5], \"pivot\": [0, 0.5], \"anchoredPosition\": [" + x + ", 0]}}";

        /// <summary>
        /// An Image to take the raycast, a Button and both pointer relays. Num places Sub at x 300
        /// and Add at x 500, both on row 300.
        /// </summary>
        static string Btn(string name, int x) => "{\"name\": \"" + name + "\", \"position\": [" + x + ", 300, 0], \"components\": [{\"type\": \"Image\"}, {\"type\": \"Button\"}, "
            + "{\"type\": \"OnPointer\"}, {\"type\": \"OnPointerLongTouch\"}]}";

        /// <summary>
        /// Shows the W/icon sprite and carries one component of the given type. Drags lines five of
        /// these up along y 500, 200 px apart from x 100 to 900.
        /// </summary>
        static string At(string name, int x, int y, string type) => "{\"name\": \"" + name + "\", \"position\": [" + x + ", " + y + ", 0], \"components\": [{\"type\": \"Image\", "
            + "\"fields\": {\"sprite\": \"W/icon\"}}, {\"type\": \"" + type + "\"}]}";

        /// <summary>
        /// Keys are paths under the root and values are file texts. A prefab is a JSON tree of
        /// name, position, active, components (type plus fields, where a string field names a node
        /// by its path) and children. Ctrl.lua.txt appends self.name and ';' to the global built
        /// each time a script instance runs, which the tab fact reads back.
        /// </summary>
        static string MakeRoot()
        {
            // Pager and List are 300 x 100 and centred at x 150, so each spans 0 to 300 on screen.
            // Pager's Grid is 1200 wide, with P0..P3 at 0, 300, 600 and 900, which leaves 900 px
            // to scroll. List cells are 100 wide with spacing 10, a pitch of 110. In Drags, Hand
            // at (960, 0) holds Card 100 px up, and From at (200, 800) drives a Snake of 18
            // pieces.
            return GameBoot.ResourcesWith(new Dictionary<string, string>
            {
                { "Prefab/W/Stars3.prefab", Stars("UIStarList", 3, true) },
                { "Prefab/W/StarsUI.prefab", Stars("UnityEngine.UI.UIStarList", 3, false) },
                { "Prefab/W/Stars5.prefab", Stars("UIStarList1", 5, true) },
                { "Prefab/W/Tabs.prefab", "{\"components\": [{\"type\": \"UITabPage\", \"fields\": {\"tfTabs\": \"Tabs\", \"tfPages\": \"Pages\"}}], "
                    + "\"children\": [{\"name\": \"Tabs\", \"components\": [{\"type\": \"ToggleGroup\"}]}, {\"name\": \"Pages\"}]}" },
                { "Prefab/W/Tab.prefab", "{\"components\": [{\"type\": \"Toggle\"}, {\"type\": \"Image\"}], \"children\": [{\"name\": \"ImgSelect\", \"children\": [{\"name\": \"txtSelect\", "
                    + "\"components\": [{\"type\": \"Text\"}]}]}, {\"name\": \"ImgUnSelect\", \"children\": [{\"name\": \"txtUnSelect\", \"components\": [{\"type\": \"Text\"}]}]}]}" },
                { "Prefab/W/Page.prefab", "{\"components\": [{\"type\": \"RectTransform\"}]}" },
                { "Lua/W/Ctrl.lua.txt", "_G.built = (_G.built or '') .. self.name .. ';'" },
                { "Prefab/W/Pager.prefab", "{\"position\": [150, 50, 0], \"components\": [{\"type\": \"RectTransform\", \"fields\": {\"sizeDelta\": [300, 100]}}, "
                    + "{\"type\": \"Image\"}, {\"type\": \"ScrollRect\", \"fields\": {\"content\": \"Grid\", \"viewport\": \"\", \"m_Vertical\": false}}, "
                    + "{\"type\": \"UICenterOnChild\", \"fields\": {\"uUIGrid\": \"Grid\"}}], \"children\": [{\"name\": \"Grid\", \"components\": [" + Left(1200, 0)
                    + "], \"children\": [" + string.Join(", ", Enumerable.Range(0, 4).Select(i => "{\"name\": \"P" + i + "\", \"components\": [" + Left(300, 300 * i) + "]}")) + "]}]}" },
                { "Prefab/W/EmptyPager.prefab", "{\"position\": [150, 700, 0], \"components\": [{\"type\": \"RectTransform\", \"fields\": {\"sizeDelta\": [300, 100]}}, {\"type\": \"Image\"}, "
                    + "{\"type\": \"ScrollRect\", \"fields\": {\"content\": \"Grid\", \"viewport\": \"\"}}, {\"type\": \"UICenterOnChild\", \"fields\": {\"uUIGrid\": \"Grid\"}}], "
                    + "\"children\": [{\"name\": \"Grid\", \"components\": [" + Left(300, 0) + "]}]}" },
                { "Prefab/W/Num.prefab", "{\"components\": [{\"type\": \"NumberController\", \"fields\": {\"Min\": 0, \"Max\": 10, \"TextValue\": \"Text\", \"SliderValue\": \"Slider\", "
                    + "\"ControllerArr\": [{\"ButtonSub\": \"Sub\", \"ButtonAdd\": \"Add\", \"Step\": 1}]}}], \"children\": [{\"name\": \"Text\", \"components\": [{\"type\": \"Text\"}]}, "
                    + "{\"name\": \"Slider\", \"components\": [{\"type\": \"Slider\"}]}, " + Btn("Sub", 300) + ", " + Btn("Add", 500) + "]}" },
                { "Prefab/W/Link.prefab", "{\"components\": [{\"type\": \"LinkButton\", \"fields\": {\"m_url\": \"http://127.0.0.1/help\"}}], \"children\": [{\"name\": \"Text\", "
                    + "\"position\": [700, 700, 0], \"components\": [{\"type\": \"Text\", \"fields\": {\"text\": \"Help\"}}]}]}" },
                { "Prefab/W/Look.prefab", "{\"components\": [{\"type\": \"Image\"}, {\"type\": \"EfxGradient\", \"fields\": {\"m_colorBottomLeft\": [255, 0, 0, 255], "
                    + "\"m_colorTopRight\": [0, 0, 255, 255]}}, {\"type\": \"UIIcon\"}], \"children\": [{\"name\": \"Shaded\", \"components\": [{\"type\": \"Image\"}, "
                    + "{\"type\": \"ShaderSelecter\", \"fields\": {\"m_flag\": [], \"materailData\": [{\"material\": \"W/gray\", \"flag\": [\"gray\"]}, "
                    + "{\"material\": \"W/grayhl\", \"flag\": [\"hl\", \"gray\"]}]}}]}]}" },
                { "W/gray.mat", "" }, { "W/grayhl.mat", "" }, { "Sound/click.mp3", "" }, { "W/icon.png", "" },
                { "Prefab/W/Drags.prefab", "{\"children\": [" + At("Obj", 100, 500, "ObjDrag") + ", " + At("Mouse", 300, 500, "OnMouseDrug") + ", "
                    + At("UIDrag", 500, 500, "UnityEngine.UI.UIDrag") + ", " + At("Icon", 700, 500, "UnityEngine.UI.UIDragIcon") + ", " + At("Touch", 900, 500, "UnityEngine.UI.UIButtonTouch")
                    + ", {\"name\": \"Hand\", \"position\": [960, 0, 0], \"children\": [{\"name\": \"Card\", \"localPosition\": [0, 100, 0], \"components\": [{\"type\": \"Image\"}, "
                    + "{\"type\": \"Button\"}, {\"type\": \"ObjDragCardUnit\"}], \"children\": [{\"name\": \"tfView\", \"components\": [{\"type\": \"RectTransform\"}, {\"type\": \"CanvasGroup\"}]}]}]}, "
                    + "{\"name\": \"From\", \"position\": [200, 800, 0], \"components\": [{\"type\": \"Image\"}, {\"type\": \"UnityEngine.UI.UISnakeDrag\", \"fields\": {\"m_snake\": \"From/Snake\"}}], "
                    + "\"children\": [{\"name\": \"Snake\", \"components\": [{\"type\": \"Image\"}, {\"type\": \"UnityEngine.UI.UISnake\"}], \"children\": ["
                    + string.Join(", ", Enumerable.Range(1, 18).Select(i => Img("s" + i))) + "]}]}]}" },
                { "Prefab/W/List.prefab", "{\"position\": [150, 300, 0], \"components\": [{\"type\": \"RectTransform\", \"fields\": {\"sizeDelta\": [300, 100]}}, {\"type\": \"Image\"}, "
                    + "{\"type\": \"UIScrollRect\", \"fields\": {\"content\": \"Content\", \"viewport\": \"\", \"m_Vertical\": false}}, {\"type\": \"UIList\", \"fields\": {\"view\": \"Cell\", "
                    + "\"content\": \"Content\", \"scroRect\": \"\", \"size\": [100, 100], \"spacing\": 10}}], \"children\": [{\"name\": \"Content\", \"components\": [{\"type\": \"RectTransform\", "
                    + "\"fields\": {\"anchorMin\": [0, 0], \"anchorMax\": [0, 0], \"pivot\": [0, 0]}}]}, {\"name\": \"Cell\", \"active\": false, \"components\": [{\"type\": \"RectTransform\", "
                    + "\"fields\": {\"pivot\": [0, 1]}}, {\"type\": \"Image\"}, {\"type\": \"UIListItem\"}], \"children\": [{\"name\": \"View\", \"components\": [{\"type\": \"RectTransform\"}, "
                    + "{\"type\": \"UIListViewScript\", \"fields\": {\"selectedObject\": \"Effect\"}}], \"children\": [{\"name\": \"itemSelectedParent\", \"components\": [{\"type\": \"RectTransform\"}]}]}]}, "
                    + "{\"name\": \"Effect\", \"active\": false, \"components\": [{\"type\": \"RectTransform\"}]}]}" },
                { "Prefab/UI/UIBaseNormal.prefab", "{\"children\": [{\"name\": \"btnClose\", \"components\": [{\"type\": \"Button\"}]}]}" },
            });
        }

        /// <summary>
        /// The root is set before Start, so the boot already sees the test copy.
        /// </summary>
        public WidgetTests()
        {
            Resources.Root = TestRoot;
            GameBoot.Start();
        }

        public void Dispose()
        {
            // A fact can end with the button still held. Releasing it and running one frame lets
            // the release be handled before Quit.
            Input.SetMouseButton(0, false);
            GameBoot.Frames(1);
            GameBoot.Quit();
            Resources.Root = null;
        }

        /// <summary>
        /// Loads Prefab/W/&lt;view&gt; from the current root and instantiates it with no parent.
        /// </summary>
        static GameObject Make(string view) => ResourcesManager.Instance.loader.InstantiatePrefab("Prefab/W/" + view, null);

        // Runs a Lua function body with the given arguments as `...`; returns its first result.
        static object Lua(string body, params object[] args)
        {
            // Wrapping the body in a vararg function lets C# objects arrive as Lua's ...;
            // Lua("(...):SelectTab(1)", tabs) calls SelectTab on tabs.
            object[] r = ((XLua.LuaFunction)GameBoot.Lua("return function(...) " + body + " end")).Call(args);
            // A body that returns nothing yields null.
            return r == null || r.Length == 0 ? null : r[0];
        }

        /// <summary>
        /// One character per direct child: '1' when the child's own active flag is set, ignoring
        /// its parents. "010" means only the second child is on.
        /// </summary>
        static string Shown(Transform t) => string.Concat(Enumerable.Range(0, t.childCount).Select(i => t.GetChild(i).gameObject.activeSelf ? "1" : "0"));

        /// <summary>
        /// The press and the release each get their own frame, so the game sees a down at (x, y)
        /// and then an up there.
        /// </summary>
        static void Click(float x, float y)
        {
            Input.SetMouse(new Vector3(x, y));
            Input.SetMouseButton(0, true);
            GameBoot.Frames(1);
            Input.SetMouseButton(0, false);
            GameBoot.Frames(1);
        }

        [Fact]
        public void TabPageBuildsATabAndAPagePerEntryAndShowsTheSelectedPage()
        {
            var tabs = Make("Tabs").GetComponent<UITabPage>();
            // Three entries, each building a tab and a page that both run Ctrl. The last argument
            // 1 brings up the first page, as "100" below shows, whereas SelectTab counts from 0.
            Lua(@"(...):InitUI({tabPrefab = 'W/Tab', tabScript = 'W/Ctrl', list = {{text = 'A', prefab = 'W/Page', script = 'W/Ctrl'},
                {text = 'B', prefab = 'W/Page', script = 'W/Ctrl'}, {text = 'C', prefab = 'W/Page', script = 'W/Ctrl'}}}, 1)", tabs);
            // Ctrl ran once per built object, the tab before the page for each entry.
            Assert.Equal("W/Tab;W/Page;W/Tab;W/Page;W/Tab;W/Page;", GameBoot.Lua("return built"));
            Assert.Equal(3, tabs.tfTabs.childCount);
            Assert.Equal("C", tabs.tfTabs.GetChild(2).Find("ImgSelect/txtSelect").GetComponent<Text>().text);
            Assert.Equal("100", Shown(tabs.tfPages));
            Assert.True(tabs.tfTabs.GetChild(0).GetComponent<Toggle>().isOn);
            // The tabs lie on each other: a click hits the last one, which turns the first off and shows its page.
            Click(0, 0);
            Assert.Equal("001", Shown(tabs.tfPages));
            // mTabMap's values come in entry order, and only the third tab's toggle is on.
            Assert.Equal("001", string.Concat(tabs.mTabMap.Values.Select(t => t.tglSelf.isOn ? "1" : "0")));
            Lua("(...):SelectTab(1)", tabs);
            Assert.Equal("010", Shown(tabs.tfPages));
            // A listener that another part put on a tab stays through a hide and a show of the tabs.
            int heard = 0;
            tabs.mTabMap[0].tglSelf.onValueChanged.AddListener(on => heard++);
            tabs.gameObject.SetActive(false);
            tabs.gameObject.SetActive(true);
            Lua("(...):SelectTab(0)", tabs);
            Assert.Equal("100", Shown(tabs.tfPages));
            // Selecting tab 0 turned its toggle on. That is one value change, and the outside
            // listener heard it once.
            Assert.Equal(1, heard);
            // A reopened panel builds its tabs again: the page of the tab selected anew shows.
            Lua("(...):InitUI({tabPrefab = 'W/Tab', tabScript = 'W/Ctrl', list = {{text = 'A', prefab = 'W/Page', script = 'W/Ctrl'}, {text = 'B', prefab = 'W/Page', script = 'W/Ctrl'}}}, 2)", tabs);
            // The rebuild with two entries and 2 is checked after a frame: two pages, with the
            // second shown.
            GameBoot.Frames(1);
            Assert.Equal("01", Shown(tabs.tfPages));
        }

        /// <summary>
        /// Presses at (x0, y), moves a quarter of the way per frame over four frames, then
        /// releases; Drag(150, 550) passes 250, 350, 450 and 550. The default y of 50 is the
        /// Pager's middle row.
        /// </summary>
        static void Drag(float x0, float x1, float y = 50)
        {
            Input.SetMouse(new Vector3(x0, y));
            Input.SetMouseButton(0, true);
            GameBoot.Frames(1);
            for (int i = 1; i <= 4; i++)
            {
                Input.SetMouse(new Vector3(x0 + (x1 - x0) * i / 4, y));
                GameBoot.Frames(1);
            }
            Input.SetMouseButton(0, false);
            GameBoot.Frames(1);
        }

        [Fact]
        public void CenterOnChildSnapsToTheNearestPageAndScrollHelpersPlaceATarget()
        {
            GameObject pager = Make("Pager");
            var scroll = pager.GetComponent<ScrollRect>();
            var center = pager.GetComponent<UICenterOnChild>();
            // The drag-end callback, set from Lua, stores the page index it receives in the Lua
            // global page.
            Lua("(...).mb_vOnDragEndAction = function(i) page = i end", center);
            // It starts on the last page and eases there.
            GameBoot.Frames(40);
            // After 40 frames of easing, the pager is at the last page, position 1.
            Assert.Equal(1f, scroll.horizontalNormalizedPosition, 2);
            // Dragged 400 px right the content shows 500/900 = 0.56: the nearest page is 2 (0.67).
            Drag(150, 550);
            // Pages lie at 0, 1/3, 2/3 and 1 of the range, and 2/3 is the nearest to 0.56; the
            // callback reported 2 on release.
            Assert.Equal(2, GameBoot.Lua("return page"));
            GameBoot.Frames(40);
            Assert.Equal(2 / 3f, scroll.horizontalNormalizedPosition, 2);
            Lua("local c = ... c:ToLeft() c:ToLeft() c:ToLeft() c:ToRight()", center);
            // From page 2, the three left steps go to 1, then 0, then stay at 0, and the right
            // step gives 1, so ToLeft stops at the first page.
            Assert.Equal(1, center.GetCurrentPageIndex());
            GameBoot.Frames(40);
            Assert.Equal(1 / 3f, scroll.horizontalNormalizedPosition, 2);
            Lua("(...):TurnToIndex(0)", center);
            // TurnToIndex jumps there without easing: the position is 0 with no frame run.
            Assert.Equal(0f, scroll.horizontalNormalizedPosition, 3);
            Lua("(...):MoveToIndex(3)", center);
            GameBoot.Frames(1);
            // MoveToIndex eases: one frame after heading for page 3, the position has only reached
            // 0.2 to 0.4.
            Assert.InRange(scroll.horizontalNormalizedPosition, 0.2f, 0.4f);

            // Page 1's left middle goes to the viewport's centre: content offset 300 - 150 of 900.
            center.enabled = false;
            // Snapping is now off, so the positions the helpers set stay as they are.
            var p1 = (RectTransform)pager.transform.Find("Grid/P1");
            scroll.ScrollT2C(p1);
            Assert.Equal(150f / 900, scroll.horizontalNormalizedPosition, 3);
            // The pager spans 0 to 300, so its centre, where P1's left edge now sits, is x 150.
            Assert.Equal(150f, p1.position.x, 2);
            scroll.ScrollT2TR(p1);
            // ScrollT2TR puts P1's left edge at the viewport's right edge, x 300.
            Assert.Equal(300f, p1.position.x, 2);
            // (50, 50) less P1's 300 x 50 offset from its left-middle pivot to its top-right
            // corner (1, 1) gives (-250, 0).
            Assert.Equal(new Vector2(-250, 0), p1.GetPositionInPivot(new Vector2(50, 50), Vector2.one));
            p1.SetWidth(120);
            Assert.Equal(120f, p1.rect.width);

            // A pager whose pages are still to come opens and takes a drag.
            Make("EmptyPager");
            // This grid has no pages; a drag across it must leave no exception in the logs.
            Drag(150, 250, 700);
            Assert.DoesNotContain(GameBoot.Logs, l => l.StartsWith("Exception"));
        }

        static void Mouse(float x, float y, bool? press = null, int frames = 1)
        {
            Input.SetMouse(new Vector3(x, y));
            // With press null the button stays as it is, so Mouse(x, y) alone only moves the
            // pointer.
            if (press != null)
            {
                Input.SetMouseButton(0, press.Value);
            }
            // Long presses are timed by the client clock: the frames run at the player's 30 a second of real time.
            var clock = System.Diagnostics.Stopwatch.StartNew();
            for (int i = 1; i <= frames; i++)
            {
                GameBoot.Frames(1);
                // Sleeps until frame i is due, i / 30 s after the start, or not at all when
                // already behind; 60 frames take about 2 s.
                System.Threading.Thread.Sleep(Math.Max(0, i * 1000 / 30 - (int)clock.ElapsedMilliseconds));
            }
        }

        // Lua's log of the relays, with each run of one entry counted: "a;b*3;".
        static string Log()
        {
            // log is a global string of entries each ended by ';'. It is read run by run and then
            // reset to '', so each call sees only entries made since the previous call.
            return (string)GameBoot.Lua(@"local out, last, n = '', nil, 0
                for e in string.gmatch(log, '[^;]+') do
                    if e == last then n = n + 1 else
                        if last then out = out .. last .. (n > 1 and '*' .. n or '') .. ';' end
                        last, n = e, 1 end end
                if last then out = out .. last .. (n > 1 and '*' .. n or '') .. ';' end
                log = '' return out");
        }

        [Fact]
        public void PointerAndMouseRelaysReachLuaAndLongPressesRepeatEndOrCancel()
        {
            // L(s) returns a callback that appends s and ';' to log; every relay below is bound to
            // one of these.
            GameBoot.Lua("log = '' function L(s) return function() log = log .. s .. ';' end end");
            var touch = new GameObject("Touch");
            touch.AddComponent<Image>();
            touch.AddComponent<OnPointer>();
            touch.transform.position = new Vector3(100, 300);
            // Touch sits at (100, 300) with an Image to catch the pointer, and each of the five
            // OnPointer callbacks logs its own name.
            Lua("local p = ... for _, k in ipairs({'Enter', 'Exit', 'Down', 'Up', 'Click'}) do p[k] = L(k) end", touch.GetComponent<OnPointer>());
            var longTouch = touch.AddComponent<OnPointerLongTouch>();
            Lua(@"local t = ... t.OnLongTouchingStart, t.OnLongTouching, t.OnLongTouchingInterval = L('start'), L('touching'), L('interval')
                t.OnLongTouchingEnd, t.OnLongTouch, t.OnLongTouchCancle = L('end'), L('long'), L('cancel')", longTouch);
            // Lua hands the float back as a double, hence the double cast. Adding
            // PolygonTouchImage leaves its image's alpha hit threshold at 0.1.
            Assert.Equal(0.1f, (float)(double)Lua("return (...):AddComponent(typeof(CS.PolygonTouchImage)).image.alphaHitTestMinimumThreshold", touch), 5);

            // A 2 s press: start once after 500 ms, then every frame, and intervals from 500 ms down.
            Mouse(100, 300);
            // The first Mouse call only moves in, which gives Enter. The 60 paced frames hold the
            // button for about 2 s. The release gives Up, end, long and Click, and moving to (500,
            // 500) gives Exit.
            Mouse(100, 300, true, 60);
            Mouse(100, 300, false);
            Mouse(500, 500);
            string held = Log();
            Assert.Matches(@"^Enter;Down;start;touching;interval;(touching\*\d+;interval;){2,3}touching\*\d+;Up;end;long;Click;Exit;$", held);
            // Moved 20 px: ended and cancelled; a short press is cancelled too.
            Mouse(100, 300, true, 20);
            // Enter comes from returning to (100, 300). The press lasted past the 500 ms start, so
            // start was logged; the 20 px move brings no Exit; the release logs end and cancel
            // instead of long.
            Mouse(120, 300, null, 1);
            Mouse(120, 300, false);
            // Three frames, about 0.1 s, stay below the 500 ms start, so only Down, Up, cancel and
            // Click are logged.
            Mouse(100, 300, true, 3);
            Mouse(100, 300, false);
            string moved = Log();
            Assert.Matches(@"^Enter;Down;start;touching;interval;touching\*\d+;Up;end;cancel;Click;Down;Up;cancel;Click;$", moved);

            // Legacy messages: the box at the origin is under the screen's centre.
            var box = new GameObject("Box");
            box.AddComponent<BoxCollider>();
            box.AddComponent<OnMouse>();
            Lua("local m = ... for _, k in ipairs({'Enter', 'Over', 'Exit', 'Down', 'Up', 'UpAsButton', 'Drag'}) do m[k] = L('m' .. k) end", box.GetComponent<OnMouse>());
            // On the box, the long-touching callback logs 'long!', which the expected log holds
            // once, after at least 15 drag frames.
            Lua("local t = ... t.OnLongTouching, t.OnLongTouchingEnd, t.OnLongTouch, t.OnLongTouchCancle = L('long!'), L('end'), L('long'), L('cancel')",
                box.AddComponent<OnMouseLongTouch>());
            // The log opens with Exit because the pointer leaves Touch, last at (100, 300). The
            // box is then entered at the screen's centre and held for 20 frames.
            Mouse(960, 540);
            Mouse(960, 540, true, 20);
            Mouse(960, 540, false);
            // Moving to the corner gives mExit. The short press that follows ends in cancel rather
            // than long, and still sends mUpAsButton.
            Mouse(0, 0);
            Mouse(960, 540, true);
            Mouse(960, 540, false);
            Assert.Matches(@"^Exit;mEnter;mOver\*2;mDown;(mOver;mDrag;){15,}long!;(mOver;mDrag;)+mOver;mUp;end;long;mUpAsButton;"
                + "mExit;mEnter;mOver;mDown;mOver;mUp;cancel;mUpAsButton;$", Log());

            // The other party: each Collision2D below is built around this collider and sent by
            // SendMessage.
            var hit = new GameObject("Other").AddComponent<Collider2D>();
            var relay = new GameObject("Relay");
            // OnTrigger2D binds only enter and exit, so OnTriggerStay2D adds nothing. enter
            // receives the other collider and logs its name.
            Lua(@"local c, t = ... c.enter, c.stay, c.exit = L('cEnter'), L('cStay'), L('cExit')
                t.enter = function(o) log = log .. 'tEnter ' .. o.name .. ';' end t.exit = L('tExit')", relay.AddComponent<OnCollision2D>(), relay.AddComponent<OnTrigger2D>());
            foreach (string m in new[] { "OnCollisionEnter2D", "OnCollisionStay2D", "OnCollisionExit2D" })
            {
                relay.SendMessage(m, new Collision2D { collider = hit });
            }
            relay.SendMessage("OnTriggerEnter2D", hit);
            relay.SendMessage("OnTriggerStay2D", hit);
            relay.SendMessage("OnTriggerExit2D", hit);
            Assert.Equal("cEnter;cStay;cExit;tEnter Other;tExit;", Log());
        }

        [Fact]
        public void NumberControllerStepsWithinItsBoundsAndRepeatsOnALongPress()
        {
            var num = Make("Num").GetComponent<NumberController>();
            GameBoot.Lua("log = ''");
            // OnValueChange logs each new value, formatted with %g.
            Lua("local n = ... n.OnValueChange = function() log = log .. string.format('%g;', n.Value) end", num);
            // Add sits at (500, 300): one click takes the value from 0 to 1, shown as "1" and as
            // 0.1 on the slider over 0..10.
            Click(500, 300);
            Assert.Equal(1f, num.Value);
            Assert.Equal("1", num.TextValue.text);
            Assert.Equal(0.1f, num.SliderValue.value, 5);
            Assert.EndsWith("1;", (string)GameBoot.Lua("return log"));
            // Sub twice from 1: the first click gives 0, and the second is held at Min 0.
            Click(300, 300);
            Click(300, 300);
            Assert.Equal(0f, num.Value);
            // Held 2 s: repeats after 500 ms at shrinking intervals, then the release clicks once more.
            Mouse(500, 300, true, 60);
            Mouse(500, 300, false);
            Assert.InRange(num.Value, 4f, 5f);
            // 180 frames, about 6 s, would step past 10, but the value stays at Max.
            Mouse(500, 300, true, 180);
            Mouse(500, 300, false);
            Assert.Equal(10f, num.Value);
            Assert.Equal("10", num.TextValue.text);
            Assert.Equal(1f, num.SliderValue.value);
            // The slider sets the value too, rounded to a whole number.
            num.SliderValue.value = 0.26f;
            // 0.26 of the 0..10 range is 2.6, which rounds to 3.
            Assert.Equal(3f, num.Value);
            // Controllers set while it is disabled step once a click after it is enabled.
            num.enabled = false;
            num.SetController(num.ControllerArr);
            num.enabled = true;
            Click(500, 300);
            // From 3, the one click adds one step.
            Assert.Equal(4f, num.Value);
        }

        [Fact]
        public void ButtonsHelpersAndMeshEffectsDoTheirPart()
        {
            Make("Link");
            GameBoot.Frames(1);
            // The click lands on the link's Text at (700, 700), and the game logs the URL it
            // opens.
            Click(700, 700);
            Assert.Contains("Log: OpenURL: http://127.0.0.1/help", GameBoot.Logs);

            var button = new GameObject("Tool").AddComponent<Button>();
            button.gameObject.AddComponent<Image>().transform.position = new Vector3(900, 100);
            GameBoot.Lua("clicks = 0");
            // UIListen returns a handle, kept in the Lua global handle for UICancel. The last
            // argument names the clip played on click.
            Lua("handle = CS.ToolButton.UIListen(..., function() clicks = clicks + 1 end, 'click')", button);
            Click(900, 100);
            Assert.Equal(1, GameBoot.Lua("return clicks"));
            // The click played exactly one clip, named click.
            Assert.Equal("click", SoundManager.Instance.GetComponent<AudioSource>().played.Single().name);
            Lua("CS.ToolButton.UICancel(..., handle)", button);
            Click(900, 100);
            // After UICancel with the handle, the second click leaves clicks at 1.
            Assert.Equal(1, GameBoot.Lua("return clicks"));

            // The gradient: red at the bottom-left corner, blue at the top-right, half way at the other two.
            GameObject look = Make("Look");
            var verts = new List<UIVertex>();
            look.GetComponent<Image>().Rebuild().GetUIVertexStream(verts);
            // Corners are looked up at ±50, the 100 x 100 rect about its centre; the first colour
            // found at each corner position is kept.
            var corners = verts.GroupBy(v => (v.position.x, v.position.y)).ToDictionary(g => g.Key, g => g.First().color);
            Assert.Equal(new Color32(255, 0, 0, 255), corners[(-50, -50)]);
            Assert.Equal(new Color32(0, 0, 255, 255), corners[(50, 50)]);
            // Top-left is half way from red to blue: 255 / 2 gives 127 in both red and blue.
            Assert.Equal(new Color32(127, 0, 127, 255), corners[(-50, 50)]);

            var polygon = new GameObject("Poly").AddComponent<UIPolygon>();
            // A centre point followed by four outline points.
            polygon.m_VertexList = new List<Vector2> { Vector2.zero, new Vector2(0, 10), new Vector2(10, 0), new Vector2(0, -10), new Vector2(-10, 0) };
            polygon.Rebuild().GetUIVertexStream(verts);
            // Four triangles, three vertices each.
            Assert.Equal(12, verts.Count);
            // The last triangle runs from the last outline point back to the first, closing the
            // shape round the centre.
            Assert.Equal(new Vector3[] { new Vector3(-10, 0), new Vector3(0, 10), Vector3.zero }, verts.Skip(9).Select(v => v.position));

            var icon = look.GetComponent<UIIcon>();
            icon.m_Img.sprite = Resources.Load<Sprite>("W/icon");
            icon.Refresh(Vector3.one);
            Assert.Null(icon.m_Img.sprite);

            Image shaded = look.transform.Find("Shaded").GetComponent<Image>();
            // gray alone selects W/gray, whose flag set is exactly {gray}; adding hl then matches
            // W/grayhl's {hl, gray}.
            ShaderSelecter.SetFlag(look.transform, "gray", true, true, true);
            Assert.Equal("gray", shaded.material.name);
            ShaderSelecter.SetFlag(look.transform, "hl", true, true, true);
            Assert.Equal("grayhl", shaded.material.name);
            // Clearing gray with the second argument false leaves the material as it was. With it
            // true, the material becomes null, since no entry lists hl alone.
            ShaderSelecter.SetFlag(look.transform, "gray", false, false, true);
            Assert.Equal("grayhl", shaded.material.name);
            ShaderSelecter.SetFlag(look.transform, "gray", false, true, true);
            Assert.Null(shaded.material);
        }

        /// <summary>
        /// Presses at (x, y), then moves through each (x, y) pair in to, one frame per pair. The
        /// button stays down, so the caller must release it.
        /// </summary>
        static void Stroke(float x, float y, params float[] to)
        {
            Mouse(x, y, true);
            for (int i = 0; i < to.Length; i += 2)
            {
                Mouse(to[i], to[i + 1]);
            }
        }

        [Fact]
        public void DragsRelayTheirPhasesMoveCopiesAndSnapBack()
        {
            Transform drags = Make("Drags").transform;
            GameBoot.Lua("log = '' function L(s) return function() log = log .. s .. ';' end end");
            Lua(@"local o, m = ... o.InitializePotentialDrag, o.BeginDrag, o.Drag, o.EndDrag = L('init'), L('begin'), L('drag'), L('end')
                m.onBeginDragCallBack, m.OnDragCallBack, m.OnEndDragCallBack = L('mBegin'), L('mDrag'), L('mEnd')",
                drags.Find("Obj").GetComponent<ObjDrag>(), drags.Find("Mouse").GetComponent<OnMouseDrug>());
            // Each Drag makes four moves, hence drag*4 and mDrag*4 in the log.
            Drag(100, 200, 500);
            Drag(300, 400, 500);
            Assert.Equal("init;begin;drag*4;end;mBegin;mDrag*4;mEnd;", Log());

            // The card's view follows the pointer, shrinks with the distance and reports leaving and entering the area.
            Transform card = drags.Find("Hand/Card"), view = card.Find("tfView");
            Lua(@"local c = ... c.BeginDrag, c.EndDrag = L('begin'), L('end')
                c.OnDragAreaUpdate = function(inside) log = log .. tostring(inside) .. ';' end", card.GetComponent<ObjDragCardUnit>());
            // Card sits at (960, 100). The stroke ends 100 px above it, where the view follows the
            // pointer at a scale of 0.75, and the card's button is disabled while it is dragged.
            Stroke(960, 100, 960, 120, 960, 200);
            Assert.Equal(new Vector3(960, 200), view.position);
            Assert.Equal(0.75f, view.localScale.x, 4);
            Assert.False(card.GetComponent<Button>().interactable);
            // Back to 110 and released: the area reported leaving (false) on the way out and
            // entering (true) on the way back, and the view returns to full scale.
            Mouse(960, 110);
            Mouse(960, 110, false);
            Assert.Equal("begin;false;true;end;", Log());
            Assert.Equal(Vector3.one, view.localScale);
            GameBoot.Frames(40);
            // 40 frames after the release, the view is still 10 px up, where the pointer left it;
            // 10 frames later it is back on the card.
            Assert.Equal(new Vector3(0, 10), view.localPosition);
            GameBoot.Frames(10);
            Assert.Equal(Vector3.zero, view.localPosition);

            // UIDrag moves a copy of itself; UIDragIcon a copy made from Prefab/UI/Widget/UIDragIconCopy and dims itself.
            Transform uiDrag = drags.Find("UIDrag"), icon = drags.Find("Icon");
            Lua(@"local d = ... d:AddMouseDown(L('down')) d:AddMouseUp(L('up')) d.m_onDragBegin, d.m_onDragEnd, d.m_onResetCall = L('begin'), L('end'), L('reset')",
                uiDrag.GetComponent<UIDrag>());
            Stroke(500, 500, 520, 500, 600, 560);
            // Drags had seven children. The copy is the eighth and has followed the pointer to
            // (600, 560).
            Assert.Equal(8, drags.childCount);
            Assert.Equal(new Vector3(600, 560), drags.GetChild(7).position);
            Mouse(600, 560, false);
            // On release the copy is removed, and the original has not moved.
            Assert.Equal(7, drags.childCount);
            Assert.Equal(new Vector3(500, 500), uiDrag.position);
            Assert.Equal("down;begin;up;reset;end;", Log());
            Stroke(700, 500, 720, 500, 800, 560);
            Image copy = drags.GetChild(7).GetComponent<Image>();
            Assert.Equal(new Vector3(800, 560), copy.transform.position);
            Assert.Equal("icon", copy.sprite.name);
            Assert.False(copy.raycastTarget);
            // While its copy, which ignores raycasts, follows the pointer, the icon's own Image is
            // dimmed to 0.6 red.
            Assert.Equal(0.6f, icon.GetComponent<Image>().color.r, 4);
            Mouse(800, 560, false);
            Assert.Equal(7, drags.childCount);
            Assert.Equal(Color.white, icon.GetComponent<Image>().color);
            Assert.Equal(new Vector3(700, 500), icon.position);

            // f is removed before the click, so only down2 and up are logged.
            Lua("local t, f, g = ..., L('down'), L('up') t:AddMouseDown(f) t:AddMouseUp(g) t:RemoveMouseDown(f) t:AddMouseDown(L('down2'))",
                drags.Find("Touch").GetComponent<UIButtonTouch>());
            Click(900, 500);
            Assert.Equal("down2;up;", Log());

            // The snake runs from the dragged object to the pointer along a Bezier curve, its end piece turned along it.
            Stroke(200, 800, 220, 800, 600, 500);
            UISnake snake = drags.Find("From/Snake").GetComponent<UISnake>();
            Assert.True(snake.gameObject.activeSelf);
            // m_tfAry holds 19 transforms: the first sits on the dragged object, the 18th on the
            // pointer, and the last is the turned end piece.
            Assert.Equal(19, snake.m_tfAry.Length);
            Assert.Equal(new Vector3(200, 800), snake.m_tfAry[0].transform.position);
            Assert.Equal(new Vector3(600, 500), snake.m_tfAry[17].transform.position);
            Assert.Equal(225.42f, snake.m_tfAry[18].transform.localEulerAngles.z, 1);
            Mouse(600, 500, false);
            // Releasing hides the snake again.
            Assert.False(snake.gameObject.activeSelf);
        }

        // The active cells by entry: "index@x" of each, x being its left edge on the screen.
        static string Cells(Transform content) => string.Join(" ", Enumerable.Range(0, content.childCount).Select(i => content.GetChild(i))
            .Where(c => c.gameObject.activeSelf).Select(c => c.GetComponent<UIListItem>()).OrderBy(c => c.index).Select(c => c.index + "@" + c.transform.position.x));

        /// <summary>
        /// Entries carry only their index, 0 to count - 1.
        /// </summary>
        static List<UIListData> Data(int count) => Enumerable.Range(0, count).Select(i => new UIListData { index = i }).ToList();

        [Fact]
        public void ListLaysOutTheVisibleCellsRecyclesThemAndSelects()
        {
            UIList list = Make("List").GetComponent<UIList>();
            // Ten entries at a pitch of 110, so the four cells start at 0, 110, 220 and 330.
            Lua("local list, data = ... list:SetData(data)", list, Data(10));
            Assert.Equal("0@0 1@110 2@220 3@330", Cells(list.content));
            // Dragged 320 px left (the first step of 80 only starts the drag, as in Unity): 240 px in, entries 2 to 5 are shown by the same four cells.
            Drag(290, -30, 300);
            GameBoot.Frames(1);
            Assert.Equal(4, list.content.childCount);
            // 240 px in, entry 2 sits at 220 - 240 = -20 and entry 5 at 550 - 240 = 310.
            Assert.Equal("2@-20 3@90 4@200 5@310", Cells(list.content));
            // At the end, 800 px in: entries 6 to 9; a click on entry 8 selects it and shows the effect in it.
            Drag(290, -500, 300);
            // Ten entries span 1100 px, 800 more than the 300 px view, so the long drag stops 800
            // px in, with entry 6 at 660 - 800 = -140. Entry 8 spans 80 to 180, so x 130 hits it.
            Click(130, 300);
            Assert.Equal("6@-140 7@-30 8@80 9@190", Cells(list.content));
            Assert.Equal(8, list.selectedIndex);
            // Finds the pooled cell now showing the given entry.
            Transform Cell(int index) => Enumerable.Range(0, 4).Select(i => list.content.GetChild(i)).Single(c => c.GetComponent<UIListItem>().index == index);
            Assert.True(Cell(8).Find("View/itemSelectedParent").GetChild(0).gameObject.activeInHierarchy);
            Assert.True(Cell(8).GetComponentsInChildren<UIListViewScript>()[0].onItemSelected);
            Lua("(...):SelectAtIndex(9)", list);
            // SelectAtIndex(9) followed by SelectCurrentItem moves the selection effect into entry
            // 9's cell.
            Lua("(...):SelectCurrentItem()", list);
            Assert.True(Cell(9).Find("View/itemSelectedParent").GetChild(0).gameObject.activeInHierarchy);

            // RemoveOne drops the last entry; SetData again lays the new entries out from the start with the same cells.
            list.RemoveOne();
            Assert.Equal(9, list.mData.Count);
            // 9 entries × 110 = 990 px of content.
            Assert.Equal(990f, list.content.sizeDelta.x);
            Lua("local list, data = ... list:SetData(data)", list, Data(3));
            Assert.Equal("0@0 1@110 2@220", Cells(list.content));
            // Refreshing mode (from entry 0 of 2) shows the entry it locates in pooled cells and keeps them.
            list.SetData(Data(2), 0);
            // Two frames pass in refreshing mode before the plain SetData of three entries.
            GameBoot.Frames(2);
            Lua("local list, data = ... list:SetData(data)", list, Data(3));
            GameBoot.Frames(1);
            Assert.Equal("0@0 1@110 2@220", Cells(list.content));
            // The three entries are shown by the same four pooled cells, and none of them keeps a
            // selection effect.
            Assert.Equal(4, list.content.childCount);
            Assert.All(list.content.GetComponentsInChildren<UIListViewScript>(), v => Assert.Equal(0, v.itemSelectedParent.childCount));
        }

        /// <summary>
        /// Records, at each state entry, what seen returns, once seen has been set.
        /// </summary>
        class Probe : StateMachineBehaviour
        {
            public Func<bool> seen;
            public List<bool> log = new List<bool>();

            public override void OnStateEnter(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
            {
                if (seen != null)
                {
                    log.Add(seen());
                }
            }
        }

        [Fact]
        public void StarListsLightTheLowerStarsAndTheStateMachineOpensItsPanel()
        {
            GameObject s3 = Make("Stars3"), ui = Make("StarsUI"), s5 = Make("Stars5");
            Assert.Equal("000", Shown(s3.transform));
            Assert.Equal("00000", Shown(s5.transform));
            // For each n from 0 to 5, the three-star lists light their first n stars while n is at
            // most 3 and show none above 3; the five-star list lights its first n.
            for (int n = 0; n <= 5; n++)
            {
                s3.GetComponent<UIStarList>().Refresh(n);
                ui.GetComponent<UnityEngine.UI.UIStarList>().Refresh(n);
                string want = new string('1', n) + new string('0', 5 - n);
                Assert.Equal(n <= 3 ? want.Substring(0, 3) : "000", Shown(s3.transform));
                Assert.Equal(n <= 3 ? want.Substring(0, 3) : "000", Shown(ui.transform));
                // Through the wrapper, as Lua calls it.
                Lua("(...):GetComponent(typeof(CS.UIStarList)):Refresh(select(2, ...))", s5, n);
                Assert.Equal(want, Shown(s5.transform));
            }

            // The probe runs first in each state, so it sees the panel between the old state's exit and the new enter.
            var probe = new Probe();
            var animator = new GameObject("Anim").AddComponent<Animator>();
            // The probe is listed before the controller. The first assertion shows that Open
            // brings UIBaseNormal up.
            animator.behaviours.AddRange(new StateMachineBehaviour[] { probe, new UIStateMachineCtrl { m_uiName = "UIBaseNormal" } });
            animator.Play("Open");
            UIBase panel = UIManager.Instance.UIDic["UIBaseNormal"];
            // seen is assigned only after Open, so the log holds Idle's entry alone.
            probe.seen = () => panel.gameObject.activeSelf;
            Assert.True(panel.gameObject.activeInHierarchy);
            animator.Play("Idle");
            // At Idle's entry the panel was inactive, between the controller's exit and its enter;
            // after the enter it is active again.
            Assert.Equal(new[] { false }, probe.log);
            Assert.True(panel.gameObject.activeSelf);
        }
    }
}
