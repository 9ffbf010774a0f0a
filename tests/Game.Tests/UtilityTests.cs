/*
 * Boots the game for each fact through GameBoot and checks utility types, mostly by running Lua
 * chunks in the game's xLua state and comparing the text that J joins with the expected text; some
 * checks run from C# as well. Each fact calls GameBoot.Start first and GameBoot.Quit last. The
 * boot is reached only through static calls, so the assembly attribute runs the test collections
 * one at a time. The facts cover the Inform dispatchers and their hop to the main thread, seeded
 * values, phase timers, string helpers, currency, Poco nodes with the JSON-RPC parser, account
 * sign-in, enum access, TextMeshPro lookups and events, and the DOTween quaternion plugin.
 */
using System;
using System.Reflection;
using System.Threading;
using System.Threading.Tasks;
using DG.Tweening.Core;
using DG.Tweening.CustomPlugins;
using DG.Tweening.Plugins.Options;
using UnityEngine;
using XLua;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace GameTests
{
    public class UtilityTests
    {
        // J(...) joins its values by spaces, floats in %g form.
        const string JoinFn = "local function J(...) local r = table.pack(...) for i = 1, r.n do local v = r[i] "
            + "r[i] = math.type(v) == 'float' and string.format('%g', v) or tostring(v) end return table.concat(r, ' ') end\n";

        /// <summary>
        /// Prepends JoinFn so that every chunk can call J, then casts the chunk's result to string,
        /// so each chunk must return a string. J keeps nil holes because table.pack records n:
        /// J(nil, false) yields "nil false", which the TextMeshPro glyph check relies on.
        /// </summary>
        static string Lua(string chunk) => (string)GameBoot.Lua(JoinFn + chunk);

        [Fact]
        public void InformCallsItsListenersAndInformMainThreadHopsToTheMainThread()
        {
            GameBoot.Start();
            // a and b both hear the first dispatch. Once a is cancelled, b alone hears the second,
            // and after both are cancelled the third reaches nobody, which gives "a b b".
            Assert.Equal("a b b", Lua(@"
            local hits, id = {}, CS.eInfomId.SenceChange
            local a, b = function() hits[#hits + 1] = 'a' end, function() hits[#hits + 1] = 'b' end
            CS.Inform.Listen(id, a) CS.Inform.Listen(id, b) CS.Inform.Dispatch(id)
            CS.Inform.Cancel(id, a) CS.Inform.Dispatch(id)
            CS.Inform.Cancel(id, b) CS.Inform.Dispatch(id)
            return J(table.unpack(hits))"));

            // The C# listeners append to one string. Only two hears the 7, because one was
            // cancelled before the dispatch. three hears the first Inform<int, int, long> dispatch
            // but not the one after its cancel.
            string got = "";
            Action<int> one = v => got += "one" + v + " ", two = v => got += "two" + v + " ";
            Action<int, int, long> three = (a, b, c) => got += a + "," + b + "," + c + " ";
            Inform<int>.Listen(eInfomId.LoadingGetData, one);
            Inform<int>.Listen(eInfomId.LoadingGetData, two);
            Inform<int>.Cancel(eInfomId.LoadingGetData, one);
            Inform<int>.Dispatch(eInfomId.LoadingGetData, 7);
            Inform<int>.Cancel(eInfomId.LoadingGetData, two);
            Inform<int, int, long>.Listen(eInfomId.LoadingPlayersStart, three);
            // 5000000000 is above int.MaxValue, so the expected "1,2,5000000000" shows that the
            // long third argument arrives unchanged.
            Inform<int, int, long>.Dispatch(eInfomId.LoadingPlayersStart, 1, 2, 5000000000L);
            Inform<int, int, long>.Cancel(eInfomId.LoadingPlayersStart, three);
            Inform<int, int, long>.Dispatch(eInfomId.LoadingPlayersStart, 3, 4, 5);
            Assert.Equal("two7 1,2,5000000000 ", got);

            // As the socket thread does on a failed connect (own ids: the game's socket may fail meanwhile).
            Lua(@"hops = {}
            hopC = function() hops[#hops + 1] = CS.System.Threading.Thread.CurrentThread.ManagedThreadId end
            CS.Inform.Listen(CS.eInfomId.SenceChange, hopC)
            LuaGame.inform:Listen('Hop""1', function() hops[#hops + 1] = -CS.System.Threading.Thread.CurrentThread.ManagedThreadId end)");
            // Both dispatches are made from a thread-pool thread and awaited. The Lua listener
            // stores the negated thread id, so the two hops can be told apart in the result.
            Task.Run(() =>
            {
                InformMainThread.Instance.Dispatch(eInfomId.SenceChange);
                // The event name holds a double quote (written "" inside the verbatim Lua above);
                // the listener registered under that name must still be reached.
                InformMainThread.Instance.DispatchLua("Hop\"1");
            }).Wait();
            // Neither listener has run yet, and an empty hops table joins to the empty string.
            Assert.Equal("", Lua("return J(table.unpack(hops))"));
            GameBoot.Frames(1);
            int main = Thread.CurrentThread.ManagedThreadId;
            // After one frame, both listeners have run on the thread that advanced it, which is
            // this one, giving "id -id". hopC is cancelled in the same chunk, so later SenceChange
            // dispatches no longer reach it.
            Assert.Equal(main + " " + -main, Lua("CS.Inform.Cancel(CS.eInfomId.SenceChange, hopC) return J(table.unpack(hops))"));
            GameBoot.Quit();
        }

        /// <summary>
        /// TimeCounter traced: Init(1, 2, 1, false) gives -1 at 0.5 s and at 4 s, and 0.5 at 2 s,
        /// one second into two. With speed 2, the phase is 0.5 already at 1 s. The looping counter
        /// at 5.5 s is 4.5 s past the start, which is 0.5 s into its third 2 s round, so the phase
        /// is 0.25.
        /// </summary>
        [Fact]
        public void UtilitiesWorkFromLua()
        {
            // Common traced: '1| 2|3' parses to three ints despite the space, and Split on ',' and
            // ';' gives four parts, the last empty. A PlayerPrefs value stored under
            // PLAYER_PREF.LOCATION reads back under the literal key 'LOCATION'.
            GameBoot.Start();
            // SeedTool: same seeds, same value, whatever the order of the bounds; values within them, both ends reached.
            ulong raw = ulong.Parse(MD5.Encryption("hero7").Substring(0, 16), System.Globalization.NumberStyles.HexNumber);
            // The expected GetValue(1, 6, 'hero', 7) is derived here: the first 16 hex digits of
            // the MD5 of "hero7" are read as a ulong, reduced modulo the six values of the range,
            // and shifted by the lower bound 1. MD5.Encryption returns lower-case hex by default
            // and upper case when its second argument is false.
            Assert.Equal("900150983cd24fb0d6963f7d28e17f72 900150983CD24FB0D6963F7D28E17F72 " + (raw % 6 + 1) + " true true true", Lua(@"
            local S, inside, seen = CS.SeedTool, true, {}
            for i = 1, 200 do
                local v = S.GetValue(-2, 2, 'seed', i)
                inside, seen[v] = inside and v >= -2 and v <= 2, true
            end
            return J(CS.MD5.Encryption('abc'), CS.MD5.Encryption('abc', false), S.GetValue(1, 6, 'hero', 7),
                S.GetValue(6, 1, 'hero', 7) == S.GetValue(1, 6, 'hero', 7), inside, seen[-2] and seen[2])"));

            // A phase from 1 s for 2 s: before, within, after; twice as fast; looping.
            Assert.Equal("-1 0.5 -1 0.5 0.25", Lua(@"
            local t, l = CS.TimeCounter(), CS.TimeCounter()
            t:Init(1, 2, 1, false)
            l:Init(1, 2, 1, true)
            local r = { t:ComputePhase(0.5), t:ComputePhase(2), t:ComputePhase(4) }
            t:Reset() t:Init(1, 2, 2, false)
            return J(r[1], r[2], r[3], t:ComputePhase(1), l:ComputePhase(5.5))"));

            // The PLAYER_PREF keys are what the game saves under.
            Assert.Equal("3 1 2 3 男 女 未映射 4 a b c  zh ACCOUNT_CACHE VOLUME_MUSIC", Lua(@"
            local l, p, C = CS.Common.ParseIntList('1| 2|3'), CS.stringExtensions.Split('a,b;c;', ',', ';'), CS.Common
            CS.UnityEngine.PlayerPrefs.SetString(CS.PLAYER_PREF.LOCATION, 'zh')
            return J(l.Count, l[0], l[1], l[2], C.TEXT_SEX(CS.eSex.Male), C.TEXT_SEX(CS.eSex.Female), C.TEXT_SEX(CS.eSex.__CastFrom(0)),
                p.Length, p[0], p[1], p[2], p[3], CS.UnityEngine.PlayerPrefs.GetString('LOCATION'), CS.PLAYER_PREF.ACCOUNT_CACHE, CS.PLAYER_PREF.VOLUME_MUSIC)"));
            GameBoot.Quit();
        }

        [Fact]
        public void CoinAndDiamondPayWithinTheBalanceAndShowTheDialogAboveIt()
        {
            GameBoot.Start();
            // Coin 12005 renders as 12 of the larger unit plus a zero-padded 005 remainder; the
            // short form drops the padding. Pay(5) leaves 12000, and Pay(12001) fails and leaves
            // 12000 untouched. Diamond 10 pays 3 down to 7, and PayCheck(8) fails without taking
            // anything.
            Assert.Equal("12两 005文 12两 5文 true true 12000 false 12000 | true 7 7 false 7", Lua(@"
            local c, d = CS.Coin(), CS.Diamond()
            c.amount, d.amount = 12005, 10
            local r = J(c:ToStr(), c:ToShortStr(), c:PayCheck(12005), c:Pay(5), c.amount, c:Pay(12001), c.amount)
            return r .. ' | ' .. J(d:Pay(3), d.amount, d:ToStr(), d:PayCheck(8), d.amount)"));
            // Each failed check showed the game's dialog (TipsUI's dialog units under NodeDialog).
            var texts = new System.Collections.Generic.List<string>();
            // Only active dialog units are collected. The expected list therefore holds exactly
            // the two failures, Pay(12001) for the coin first and PayCheck(8) for the diamond
            // second; the successful checks showed none.
            foreach (Transform unit in UIManager.Instance.transform.Find("Canvas/NodeTip/NodeDialog"))
            {
                if (unit.gameObject.activeSelf)
                {
                    texts.Add(unit.Find("txtText").GetComponent<UnityEngine.UI.Text>().text);
                }
            }
            Assert.Equal(new[] { "钱两不足", "钻石" }, texts);
            GameBoot.Quit();
        }

        /// <summary>
        /// Methods added from Lua receive params as a zero-based list, so p[0] + p[1] is 5 for [2,
        /// 3], while tables decoded by rapidjson are one-based. The error codes are JSON-RPC 2.0's:
        /// -32601 for an unknown method, -32700 for unparsable text, and -32000 for a method that
        /// raised, each returned with the request's id. formatRequest with no id and no params
        /// gives id 2 and an empty params array.
        /// </summary>
        [Fact]
        public void PocoNodesDescribeTheObjectTreeAndRpcParserHandlesRequests()
        {
            GameBoot.Start();
            // On the 1920 x 1080 screen, the 192 x 108 label is 0.1 of each side, and its pos
            // values fit 960 / 1920 = 0.5 and 1 - 810 / 1080 = 0.25. The text attribute reads 9000
            // because J's arguments are evaluated after SetText. NodeTip has none of the listed
            // types, so it gets the default GameObject. btnOk, which has Image and Button, is
            // typed Button and is clickable, while the label is not.
            Assert.Equal("lblCoin Text true 9000 0.5 0.25 0.1 0.1 0.5 Canvas true Text 9000 NodeTip GameObject 2 Button true false", Lua(@"
            local canvas, go = CS.UIManager.Instance.transform:Find('Canvas'), CS.UnityEngine.GameObject('lblCoin')
            go:AddComponent(typeof(CS.UnityEngine.RectTransform)).sizeDelta = CS.UnityEngine.Vector2(192, 108)
            go:AddComponent(typeof(CS.UnityEngine.UI.Text)).text = '5000'
            go.transform:SetParent(canvas, false)
            go.transform.localPosition = CS.UnityEngine.Vector3(960, 810, 0)
            local node = CS.Poco.UnityNode(go)
            local pos, size, parent = node:getAttr('pos'), node:getAttr('size'), node:getParent()
            local kids, found, tip = parent:getChildren(), false, nil
            for i = 0, kids.Count - 1 do
                found = found or kids[i]:getAttr('name') == 'lblCoin'
                if kids[i]:getAttr('name') == 'NodeTip' then tip = kids[i] end
            end
            CS.Poco.UnityNode.SetText(go, '9000')
            -- The type table: the first listed component the object has names it; others get the default name.
            local btn = CS.UnityEngine.GameObject('btnOk')
            btn:AddComponent(typeof(CS.UnityEngine.UI.Image))
            btn:AddComponent(typeof(CS.UnityEngine.UI.Button))
            local b = CS.Poco.UnityNode(btn)
            return J(node:getAttr('name'), node:getAttr('type'), node:getAttr('visible'), node:getAttr('text'), pos[0], pos[1], size[0], size[1],
                node:getAttr('anchorPoint')[1], parent:getAttr('name'), found, node:enumerateAttrs()['type'], go:GetComponent(typeof(CS.UnityEngine.UI.Text)).text,
                tip:getAttr('name'), tip:getAttr('type'), tip:getAttr('components').Count, b:getAttr('type'), b:getAttr('clickable'), node:getAttr('clickable'))"));

            // A request runs the method added from Lua; an unknown method, a failing one and bad JSON give errors.
            Assert.Equal("5 7 -32601 8 -32000 9 -32700 Add 1 4 5 2 0", Lua(@"
            local rpc, json = CS.RPCParser(), require('rapidjson')
            rpc:addRpcMethod('Add', function(p) return p[0] + p[1] end)
            rpc:addRpcMethod('Boom', function(p) error('boom') end)
            local function call(method, id) return json.decode(rpc:HandleMessage('{""jsonrpc"":""2.0"",""method"":""' .. method .. '"",""params"":[2,3],""id"":' .. id .. '}')) end
            local ok, missing, boom, bad = call('Add', 7), call('Nope', 8), call('Boom', 9), json.decode(rpc:HandleMessage('{not json'))
            local req, auto = json.decode(rpc:formatRequest('Add', 10, { 4, 5 })), json.decode(rpc:formatRequest('Ping', nil))
            return J(ok.result, ok.id, missing.error.code, missing.id, boom.error.code, boom.id, bad.error.code,
                req.method, req.id, req.params[1], req.params[2], auto.id, #auto.params)"));
            GameBoot.Quit();
        }

        [Fact]
        public void TapTapSignsInWithTheLocalAccountAndOut()
        {
            GameBoot.Start();
            // The nickname the SDK reports for the local account is the OS user name, or "player"
            // when that name is empty.
            string name = string.IsNullOrEmpty(Environment.UserName) ? "player" : Environment.UserName;
            // The leading logout clears any account left over from before, so the first cache load
            // fails. After login, the cache load succeeds and the user has a 24-character
            // objectId. After logout, the cache load fails again, and both User and the nickname
            // are nil.
            Assert.Equal("cache-fail login-ok cache-ok true " + name + " 24 logout-ok cache-fail true true", Lua(@"
            local sdk, log = CS.TapTapSDK.Instance, {}
            local function cb(what) return function() log[#log + 1] = what end end
            sdk:Init()
            sdk:LogoutAsync(nil, nil)
            sdk:LoadCacheUserAsync(cb('cache-ok'), cb('cache-fail'))
            sdk:LoginAsync(cb('login-ok'), cb('login-fail'))
            sdk:LoadCacheUserAsync(cb('cache-ok'), cb('cache-fail'))
            log[#log + 1] = J(sdk.User ~= nil, sdk:GetUserData('nickname'), #sdk:GetUserData('objectId'))
            sdk:LogoutAsync(cb('logout-ok'), cb('logout-fail'))
            sdk:LoadCacheUserAsync(cb('cache-ok'), cb('cache-fail'))
            return J(table.unpack(log)) .. ' ' .. J(sdk.User == nil, sdk:GetUserData('nickname') == nil)"));
            GameBoot.Quit();
        }

        [Fact]
        public void HudTextAndTheEnumsAreReachableFromLua()
        {
            GameBoot.Start();
            // GetHUDText is a static that starts as nil and holds the component assigned from Lua.
            // Enums convert from Lua both by number (2 gives Left) and by name ('Up').
            Assert.Equal("true true true true true", Lua(@"
            local before, hud = CS.bl_UHTUtils.GetHUDText == nil, CS.UnityEngine.GameObject('HUD'):AddComponent(typeof(CS.bl_HUDText))
            CS.bl_UHTUtils.GetHUDText = hud
            return J(before, CS.bl_UHTUtils.GetHUDText == hud, CS.bl_Guidance.__CastFrom(2) == CS.bl_Guidance.Left,
                CS.bl_Guidance.__CastFrom('Up') == CS.bl_Guidance.Up, CS.LuaIdeDebugInsTypeEnum.__CastFrom(1) == CS.LuaIdeDebugInsTypeEnum.List)"));
            // Set back to nil from Lua and then checked from C#, so that code after this fact
            // starts from null again.
            GameBoot.Lua("CS.bl_UHTUtils.GetHUDText = nil");
            Assert.Null(bl_UHTUtils.GetHUDText);
            // An enum value returned from Lua arrives in C# as that enum, so it compares equal to
            // the C# constant.
            Assert.Equal(bl_Guidance.RightDown, GameBoot.Lua("return CS.bl_Guidance.RightDown"));
            Assert.Equal(LuaIdeDebugInsTypeEnum.None, GameBoot.Lua("return CS.LuaIdeDebugInsTypeEnum.None"));
            GameBoot.Quit();
        }

        /// <summary>
        /// The event half traced: both TEXT_CHANGED listeners hear the label, which gives "text
        /// lbl" twice. The material listener gets the label and then m1 and m2, and the settings
        /// listener gets no argument. Once every listener is removed, the last two ON_ calls add
        /// nothing.
        /// </summary>
        [Fact]
        public void TextMeshProFindsCharactersInFontAssetsAndRaisesItsEvents()
        {
            GameBoot.Start();
            // main holds 'A' (65) with glyph 3 and lists fallback, which holds U+4E2D with glyph
            // 9. Each entry is the glyph index followed by the value returned for the out
            // parameter. 'A' gives "3 false". U+4E2D gives "9 true" when fallbacks are searched
            // and "nil false" when they are not. The list search finds it in fallback after the
            // empty asset. Only 0xE000 is in the sprite table, so 0xE001 gives nil.
            Assert.Equal("3 false 9 true nil false 9 true coin nil", Lua(@"
            local T, U, r = CS.TMPro, CS.TMPro.TMP_FontAssetUtilities, {}
            local main, fallback, sprites = T.TMP_FontAsset(), T.TMP_FontAsset(), T.TMP_SpriteAsset()
            local function add(list, kind, code, key, value) local c = T[kind]() c.unicode, c[key] = code, value list:Add(c) end
            add(main.characterTable, 'TMP_Character', 65, 'glyphIndex', 3)
            add(fallback.characterTable, 'TMP_Character', 0x4E2D, 'glyphIndex', 9)
            main.fallbackFontAssetTable:Add(fallback)
            add(sprites.spriteCharacterTable, 'TMP_SpriteCharacter', 0xE000, 'name', 'coin')
            local s, w = T.FontStyles.Normal, T.FontWeight.Regular
            local function glyph(c, alt) r[#r + 1] = J(c and c.glyphIndex, alt) end
            glyph(U.GetCharacterFromFontAsset(65, main, true, s, w))
            glyph(U.GetCharacterFromFontAsset(0x4E2D, main, true, s, w))
            glyph(U.GetCharacterFromFontAsset(0x4E2D, main, false, s, w))
            glyph(U.GetCharacterFromFontAssets(0x4E2D, main, { T.TMP_FontAsset(), fallback }, false, s, w))
            local function sprite(code) local c = U.GetSpriteCharacterFromSpriteAsset(code, sprites, true) return c and c.name end
            return J(table.unpack(r)) .. ' ' .. J(sprite(0xE000), sprite(0xE001))"));

            // Listeners added from Lua hear the ON_* calls, with their arguments, until removed.
            Assert.Equal("text lbl text lbl drag lbl m1 m2 settings", Lua(@"
            local E, heard = CS.TMPro.TMPro_EventManager, {}
            local go, m1, m2 = CS.UnityEngine.GameObject('lbl'), CS.UnityEngine.Material(), CS.UnityEngine.Material()
            m1.name, m2.name = 'm1', 'm2'
            local function hear(what) return function(...) heard[#heard + 1] = what for _, v in ipairs({...}) do heard[#heard + 1] = v.name end end end
            local on = { TEXT_CHANGED_EVENT = hear('text'), DRAG_AND_DROP_MATERIAL_EVENT = hear('drag'), TMP_SETTINGS_PROPERTY_EVENT = hear('settings') }
            local text2 = hear('text')
            for event, fn in pairs(on) do E[event]:Add(fn) end
            E.TEXT_CHANGED_EVENT:Add(text2)
            E.ON_TEXT_CHANGED(go) E.ON_DRAG_AND_DROP_MATERIAL_CHANGED(go, m1, m2) E.ON_TMP_SETTINGS_CHANGED()
            for event, fn in pairs(on) do E[event]:Remove(fn) end
            E.TEXT_CHANGED_EVENT:Remove(text2)
            E.ON_TEXT_CHANGED(go) E.ON_TMP_SETTINGS_CHANGED()
            return J(table.unpack(heard))"));
            GameBoot.Quit();
        }

        [Fact]
        public void PureQuaternionPluginWorksFromLua()
        {
            // Start (0,0,0,1), change (1,2,3,-0.5), duration 2. Elapsed 0.5 is a quarter of the
            // duration, giving (0.25, 0.5, 0.75, 0.875). Elapsed 9 is past the end and gives start
            // + change = (1, 2, 3, 0.5). Plug() returns the same instance on every call.
            GameBoot.Start();
            // EvaluateAndApply hands the setter start + change * elapsed / duration (the end once the time is up).
            Assert.Equal("true 0.25 0.5 0.75 0.875 1 2 3 0.5", Lua(@"
            local P, Q, got = CS.DG.Tweening.CustomPlugins.PureQuaternionPlugin, CS.UnityEngine.Quaternion, nil
            local p = P.Plug()
            local function apply(elapsed)
                p:EvaluateAndApply(nil, nil, false, function() return Q(0, 0, 0, 1) end, function(q) got = q end,
                    elapsed, Q(0, 0, 0, 1), Q(1, 2, 3, -0.5), 2, false, CS.DG.Tweening.Core.Enums.UpdateNotice.None)
                return got
            end
            local half, fin = apply(0.5), apply(9)
            return J(p == P.Plug(), half.x, half.y, half.z, half.w, fin.x, fin.y, fin.z, fin.w)"));

            // The other six, as their wrapper calls them, on a quaternion tweener as DOTween hands it to the plugin.
            Quaternion current = new Quaternion(0, 0, 0, 1), set = default;
            // TweenerCore's constructor is not public, so the first non-public instance
            // constructor is invoked by reflection. It gets the plugin, the getter and setter, end
            // value (0,1,0,0) and duration 1.
            var t = (TweenerCore<Quaternion, Quaternion, NoOptions>)typeof(TweenerCore<Quaternion, Quaternion, NoOptions>)
                .GetConstructors(BindingFlags.Instance | BindingFlags.NonPublic)[0].Invoke(new object[]
                {
                    PureQuaternionPlugin.Plug(), (DOGetter<Quaternion>)(() => current), (DOSetter<Quaternion>)(q => set = q), new Quaternion(0, 1, 0, 0), 1f
                });
            // SetFrom(t, false) takes the getter's (0,0,0,1) as end and the old end (0,1,0,0) as
            // start. ConvertToStartValue's result keeps z = 1. The speed-based duration is the
            // length 5 of (3,0,4,0) over 2 units a second, which is 2.5. SetChangeValue then
            // stores end - start. SetFrom with a value and true makes (1,0,0,0) the start and
            // hands it straight to the setter.
            var calls = (LuaFunction)GameBoot.Lua(JoinFn + @"return function(t)
                local p, Q = CS.DG.Tweening.CustomPlugins.PureQuaternionPlugin.Plug(), CS.UnityEngine.Quaternion
                p:Reset(t)
                p:SetFrom(t, false)
                local r = J(p:ConvertToStartValue(t, Q(0, 0, 1, 0)).z, p:GetSpeedBasedDuration(nil, 2, Q(3, 0, 4, 0)))
                p:SetChangeValue(t)
                p:SetFrom(t, Q(1, 0, 0, 0), true)
                p:SetRelativeEndValue(t)
                return r
            end");
            Assert.Equal("1 2.5", calls.Call(t)[0]);
            // SetFrom: the current value becomes the end / a value given becomes the start; a relative end follows the start.
            Func<string, Quaternion> field = n => (Quaternion)t.GetType().GetField(n, BindingFlags.Instance | BindingFlags.NonPublic).GetValue(t);
            // The tween's fields are read by reflection by name because they are not public.
            Assert.Equal(new Quaternion(1, 0, 0, 0), set);
            // (0,0,0,1) - (0,1,0,0): the change computed before the second SetFrom moved the
            // start.
            Assert.Equal(new Quaternion(0, -1, 0, 1), field("changeValue"));
            Assert.Equal(new Quaternion(1, 0, 0, 0), field("startValue"));
            // The relative end is the new start times the end value held at that point, (0,0,0,1).
            Assert.Equal(new Quaternion(1, 0, 0, 0) * new Quaternion(0, 0, 0, 1), field("endValue"));
            GameBoot.Quit();
        }
    }
}
