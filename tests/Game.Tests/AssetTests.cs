/*
 * Boots the game on a temporary Resources folder and checks, through C# calls and Lua chunks, how
 * assets, configs, views, Lua controllers, pools and cache clearing behave. MakeRoot builds that
 * folder once for the class. Boot chooses the loader and the root before GameBoot.Start. Dispose
 * quits the game and empties the caches and static settings after each test, so no test sees
 * another's loaded assets. Many checks run frames or wait on callbacks, because preloads, Start
 * calls and destroys happen only as frames pass.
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
    /// Assets and Lua components, through the game as it boots, on a copy of the shipped Resources folder
    /// with the test's own files added (views, placeholder art, controller scripts).
    /// </summary>
    public class AssetTests : IDisposable
    {
        /// <summary>
        /// Static readonly, so the folder is written once, when the class is first used, and every
        /// test in this class shares it.
        /// </summary>
        static readonly string TestRoot = MakeRoot();

        /// <summary>
        /// Keys are paths relative to Resources and values are file contents. Entries with empty
        /// content are placeholder art and materials. Prefab entries are JSON that gives names,
        /// children and components.
        /// </summary>
        static string MakeRoot()
        {
            // TestPanel169 differs from TestPanel only by a child named wide, so finding that
            // child shows the 16:9 variant was used. Injected carries a LuaComponentMultiple that
            // runs TestCtrlB with two injections: the string title, and the Transform child bound
            // to its own child c. TestCtrlB copies title into seen in its Awake.
            return GameBoot.ResourcesWith(new Dictionary<string, string>
            {
                { "Image/UI/Common.spriteatlas", "" }, { "Image/UI/Common/icon.png", "" }, { "Texture/Bg/bg1.png", "" },
                { "Materials/Battle/mat_test.mat", "" }, { "TextAsset/Config/CJson/Note.txt", "note" },
                { "Prefab/UI/TestPanel.prefab", "{}" }, { "Prefab/UI/TestPanel169.prefab", "{\"children\": [{\"name\": \"wide\"}]}" },
                { "Prefab/Free/TestFree.prefab", "{}" }, { "Prefab/UI/Unit/TestUnit.prefab", "{}" }, { "Prefab/Ctrl/Unit.prefab", "{}" },
                { "Lua/TestCtrl.lua.txt", "function Awake() go = self.gameObject end\nfunction Start() started = true end" },
                { "Lua/TestCtrlB.lua.txt", "function Awake() go = self.gameObject seen = title end" },
                { "Prefab/Ctrl/Injected.prefab", "{\"components\": [{\"type\": \"LuaComponentMultiple\", \"fields\": {\"LuaScriptName\": \"TestCtrlB\", " +
                    "\"injections\": [{\"type\": \"String\", \"key\": \"title\", \"valueString\": \"hi\"}, " +
                    "{\"type\": \"Transform\", \"key\": \"child\", \"valueTransform\": \"c\"}]}}], \"children\": [{\"name\": \"c\"}]}" },
                { "Lua/Sub/TestSub.lua.txt", "return 'sub'" }, { "Test/A/a.txt", "a" }, { "Test/A/b.mat", "" }, { "Test/B/c.txt", "c" }, { "Spine/Model/hero1/hero1_SkeletonData.asset", "{\"animations\": {\"idle\": 1}}" },
            });
        }

        /// <summary>
        /// Both statics must be set before GameBoot.Start, because the loader is chosen at boot:
        /// the first test expects an AddressableLoader exactly when the flag is true.
        /// </summary>
        static void Boot(bool addressables)
        {
            Define.UseAddressables = addressables;
            Resources.Root = TestRoot;
            GameBoot.Start();
        }

        /// <summary>
        /// xUnit calls this after each test. It quits the game, empties the asset, not-destroy and
        /// Lua text caches, and resets both statics, so the next Boot starts from nothing.
        /// </summary>
        public void Dispose()
        {
            GameBoot.Quit();
            ResourcesManager.Instance.ClearAllResources();
            ResourcesManager.Instance.ClearAllNotDestroyResources();
            ResourcesManager.Instance.ClearAllLuaText();
            Define.UseAddressables = false;
            Resources.Root = null;
        }

        [Fact]
        public void TypedLoadsAndCheckResourcesThroughBothLoaders()
        {
            // The same checks run under both loaders, and each pass boots its own game so that the
            // second pass gets a newly chosen loader.
            foreach (bool addressables in new[] { false, true })
            {
                Boot(addressables);
                BaseAssetsLoader loader = ResourcesManager.Instance.loader;
                Assert.Equal(addressables, loader is AddressableLoader);
                Assert.Equal("note", loader.LoadTextAsset("TextAsset/Config/CJson/Note").text);
                // Model is a shipped config, not one of the added files, and LoadTextAsset_Cfg
                // takes only the config name.
                Assert.Contains("1001", loader.LoadTextAsset_Cfg("Model").text);
                // The sprite comes through the Common atlas, so only the start of its name is
                // pinned.
                Assert.StartsWith("icon", loader.LoadSprite("Image/UI/Common/icon").name);
                // A sprite that is not found gives EmptyImage, both in a folder with an atlas and
                // in one without.
                Assert.Equal("EmptyImage", loader.LoadSprite("Image/UI/Common/none").name);
                Assert.Equal("EmptyImage", loader.LoadSprite("Image/Other/none").name);
                // ShowBg is called from Lua with just the file name, and the texture ends up on
                // the RawImage of imgBg under m_NodeBg.
                GameBoot.Lua("CS.UIManager.Instance:ShowBg('bg1')");
                Assert.Equal("bg1", UIManager.Instance.m_NodeBg.Find("imgBg").GetComponent<RawImage>().texture.name);
                Assert.Equal("mat_test", loader.LoadMaterial("Materials/Battle/mat_test").name);
                // CheckResources takes the path with its extension plus a type, and returns false
                // for a file that is not in the folder.
                Assert.True(loader.CheckResources("Texture/Bg/bg1.png", typeof(Texture)));
                Assert.False(loader.CheckResources("Texture/Bg/none.png", typeof(Texture)));
                // The 16:9 variant is found by CheckResources under either loader.
                Assert.NotNull(loader.InstantiatePrefabUI("TestPanel", null).transform.Find("wide"));
                // Quitting inside the loop ends the first boot before the second one starts;
                // Dispose still runs once after the test.
                GameBoot.Quit();
            }
        }

        [Fact]
        public void AddressablesPreloadTwoFoldersFillTheLuaCacheAndRelease()
        {
            Boot(true);
            // With addressables, boot preloads the Lua text: Main.lua.txt is cached under its full
            // path, and the global MsgRouter is a table once boot is done.
            Assert.True(ResourcesManager.Instance.m_luaTextAssetCache.ContainsKey("Lua/Main.lua.txt"));
            Assert.Equal("table", GameBoot.Lua("return type(MsgRouter)"));
            // require turns the dotted name Sub.TestSub into Lua/Sub/TestSub.lua.txt, one of the
            // added files.
            Assert.Equal("sub", GameBoot.Lua("return require 'Sub.TestSub'"));
            BaseAssetsLoader loader = ResourcesManager.Instance.loader;
            var events = new List<string>();
            // Folders and single files can be mixed. Test/A holds a.txt and b.mat, so the total is
            // 2 + 1 = 3. The total is reported once at the start, progress once per asset, and
            // then the end callback runs.
            loader.LoadResourcesByArr(new List<string> { "Test/A", "Test/B/c.txt" },
                total => events.Add("start " + total), (done, total) => events.Add(done + "/" + total), () => events.Add("all"));
            GameBoot.Assert(() => events.Contains("all"), 10, "the preload did not finish");
            // The extra frames show that nothing arrives after all.
            GameBoot.Frames(3);
            Assert.Equal(new[] { "start 3", "1/3", "2/3", "3/3", "all" }, events);
            Assert.Equal("a", loader.LoadTextAssetRawPath("Test/A/a.txt").text);
            Assert.NotNull(loader.LoadSkeletonDataAsset("Spine/Model/hero1/hero1_SkeletonData"));
            // Clearing also releases the preloaded handles: the file then checks as absent and
            // m_assetsCacheHandle is empty.
            ResourcesManager.Instance.ClearAllResources();
            Assert.False(loader.CheckResources("Test/A/a.txt", typeof(TextAsset)));
            Assert.Empty(ResourcesManager.Instance.m_assetsCacheHandle);

            // A folder listed with its parent: the keys already loaded by the first group count in the second.
            events.Clear();
            // There is no start callback here. Test counts a.txt, b.mat and c.txt, and Test/A
            // counts a.txt and b.mat again, so the total is 5. Only the last two progress reports
            // and the end are pinned, by skipping the first three events.
            loader.LoadResourcesByArr(new List<string> { "Test", "Test/A" }, null, (done, total) => events.Add(done + "/" + total), () => events.Add("all"));
            GameBoot.Assert(() => events.Contains("all"), 10, "the nested preload did not finish");
            Assert.Equal(new[] { "4/5", "5/5", "all" }, events.Skip(3));
            // An empty list starts and ends at once.
            events.Clear();
            // Both callbacks have run by the time the call returns, with no frame in between.
            loader.LoadResourcesByArr(new List<string>(), total => events.Add("start " + total), null, () => events.Add("all"));
            Assert.Equal(new[] { "start 0", "all" }, events);
            // While a request's assets or the Lua text load, another request is refused and the first still ends.
            events.Clear();
            ResourcesManager.Instance.ClearAllResources();
            // The cache was just cleared, so this request has real loading to do over several
            // frames.
            loader.LoadResourcesByArr(new List<string> { "Test/A" }, null, null, () => events.Add("first"));
            GameBoot.Frames(1);
            loader.LoadResourcesByArr(new List<string> { "Test/B" }, null, null, () => events.Add("second"));
            // The Lua text cache is emptied while the first request is still in flight; the last
            // check sees it filled again by the later load.
            ResourcesManager.Instance.ClearAllLuaText();
            GameBoot.Assert(() => events.Contains("first"), 10, "the first request did not end");
            // This starts a Lua text load, and the third request is made while that load is
            // running.
            loader.LoadLuaTextAsset(null, () => events.Add("lua"));
            loader.LoadResourcesByArr(new List<string> { "Test/B" }, null, null, () => events.Add("third"));
            GameBoot.Frames(5);
            // Five frames later only first and lua have arrived.
            Assert.Equal(new[] { "first", "lua" }, events);
            Assert.True(ResourcesManager.Instance.m_luaTextAssetCache.ContainsKey("Lua/Main.lua.txt"));
        }

        [Fact]
        public void ModelConfigGivesTheRowOrNullWithALog()
        {
            Boot(false);
            // Row 1001 has name hero1 and an idle field holding idle.
            Assert.Equal("hero1 idle", GameBoot.Lua("local c = CS.ConfigMgr.Instance:GetModelCfg(1001) return c.name .. ' ' .. c.idle"));
            // A key with no row returns nil to Lua and writes a log line that names the key.
            Assert.Equal(true, GameBoot.Lua("return CS.ConfigMgr.Instance:GetModelCfg(4242) == nil"));
            Assert.Contains(GameBoot.Logs, l => l.Contains("配置缺失, _key:4242"));
        }

        [Fact]
        public void ViewsAndLuaControllersComeUnderTheirParentWithTheirComponent()
        {
            Boot(false);
            // Holder is a Lua global, so the later chunk below reaches this same transform.
            var parent = (Transform)GameBoot.Lua("Holder = CS.UnityEngine.GameObject('Holder').transform return Holder");
            // InstantiateUI goes through resourcesLoader and InstantiateUnit through loader. Each
            // adds the generic component to the new object, and the panel again comes in its 16:9
            // variant.
            GameObject ui = ResourcesManager.Instance.resourcesLoader.InstantiateUI<UIBase>("TestPanel", parent);
            Assert.True(ui.transform.parent == parent && ui.GetComponent<UIBase>() != null && ui.transform.Find("wide") != null);
            GameObject unit = ResourcesManager.Instance.loader.InstantiateUnit<UIBase>("TestUnit", parent);
            Assert.True(unit.transform.parent == parent && unit.GetComponent<UIBase>() != null);
            GameBoot.Frames(1);
            // Each returns (table, component type): the controller's script ran with self reaching its object under Holder.
            object r = GameBoot.Lua(@"
                local loader, parent = CS.ResourcesManager.Instance.loader, Holder
                local function ok(t, ctype)
                    return t.go ~= nil and t.go.transform.parent == parent and t.go:GetComponent(ctype) == t.self
                end
                local panel = CS.UIManager.Instance:LuaShowInChild(parent, 'TestPanel', 'TestCtrl')
                local free = CS.UIManager.Instance:LuaFreeShowInChild(parent, 'Free/TestFree', 'TestCtrl')
                local ctrl1 = loader:InstantiateLuaCtrl1('Ctrl/Unit', 'TestCtrl', parent)
                local go = loader:InstantiateLuaMultipleCtrls('Ctrl/Unit', {'TestCtrl', 'TestCtrlB'}, parent)
                return ok(panel, 'LuaUIBase') and panel.go.transform:Find('wide') ~= nil and panel.go.name == 'TestPanel'
                    and ok(free, 'LuaUIBase') and free.go.name == 'Free/TestFree'
                    and ok(loader:InstantiateLuaCtrl('Ctrl/Unit', 'TestCtrl', parent), 'LuaComponent')
                    and ok(ctrl1.luaEnv, 'LuaComponent')
                    and ok(loader:InstantiateLuaMultipleCtrl('Prefab/Ctrl/Unit', 'TestCtrl', parent), 'LuaComponentMultiple')
                    and go:GetLuaComponentMultiple('TestCtrlB').go == go and go:GetLuaComponentMultiple('TestCtrl').go == go");
            Assert.Equal(true, r);
            GameBoot.Frames(1);
            // Holder's children were added as the view (0), the unit (1) and then the panel (2),
            // so child 2 is the panel. One frame on, its Start has set started in its scripteEnv.
            Assert.Equal(true, GameBoot.Lua("return Holder:GetChild(2).gameObject:GetComponent('LuaUIBase').scripteEnv.started"));
        }

        [Fact]
        public void LuaPoolsFromLua()
        {
            Boot(false);
            // The string gathers results in order. It gets 2 objects and 2 active, then 0 after
            // Hide, then true and 1 when GetAnyHide brings back t1, then 2 after Show. After
            // Remove(1) come 1 left and true for index 1 reaching t2. Then 0 after RemoveAll, and
            // 0 after GetObj(1) and Destory. Last come the LuasUnitPool and LuasUnitFreePool
            // checks, each true followed by 0 active after ClearPool.
            object r = GameBoot.Lua(@"
                PoolA, PoolB = CS.UnityEngine.GameObject('PoolA').transform, CS.UnityEngine.GameObject('PoolB').transform
                local a, b = PoolA, PoolB
                local p = CS.LuaUnitPool(a, 'Ctrl/Unit', 'TestCtrl')
                local t1, t2 = p:GetObj(1), p:GetObj(2)
                local s = p:GetCount() .. p:GetActivityCount()
                p:Hide() s = s .. p.iActivityCount
                s = s .. tostring(p:GetAnyHide() == t1) .. p:GetActivityCount()
                p:Show() s = s .. p:GetActivityCount()
                p:Remove(1) s = s .. p:GetCount() .. tostring(p:GetObjOnly(1) == t2)
                p:RemoveAll() s = s .. p:GetCount()
                p:GetObj(1) p:Destory() s = s .. p:GetCount() .. ' '
                -- Released objects are reused oldest first; the free pool moves them under the parent given.
                local lp = CS.LuasUnitPool(a, 'Ctrl/Unit', {'TestCtrl', 'TestCtrlB'})
                local g1, g2, t3 = lp:Instantiate(), lp:Instantiate(), lp:Instantiate1()
                lp:Destroy(g2) lp:Destroy1(t3) lp:Destroy(g1)
                s = s .. tostring(lp:Instantiate() == g2 and lp:Instantiate1() == t3 and lp:Instantiate() == g1 and t3.go.transform.parent == a)
                lp:ClearPool() s = s .. lp:GetAllActive().Count .. ' '
                local fp = CS.LuasUnitFreePool('Ctrl/Unit', {'TestCtrl'})
                local f1, f2 = fp:Instantiate1(a), fp:Instantiate(a)
                fp:Destroy1(f1) fp:Destroy(f2)
                s = s .. tostring(fp:Instantiate1(b) == f1 and f1.go.transform.parent == b and fp:Instantiate(b) == f2 and f2.transform.parent == b)
                fp:ClearPool() s = s .. fp:GetAllActive().Count
                return s");
            Assert.Equal("220true121true00 true0 true0", r);
            GameBoot.Frames(1);
            // Destroyed and cleared objects are gone one frame later, so neither pool parent keeps
            // a child.
            Assert.Equal(0, Convert.ToInt32(GameBoot.Lua("return PoolA.childCount + PoolB.childCount")));
        }

        [Fact]
        public void ExtensionsFromLuaAttachFindAndSetArt()
        {
            Boot(false);
            // AddLuaComponentMultiple works on a GameObject and on a Transform.
            // GetLuaComponentMultiple gives the script's table, GetLuaComponentMultiple_ gives the
            // component, and GetOrAddLuaComponentMultiple returns m1 instead of adding another.
            // The art setters load by path without an extension. The GetComponentExtensions
            // helpers take a GameObject or a component and give nil when the component is missing.
            object r = GameBoot.Lua(@"
                local go = CS.UnityEngine.GameObject('Ext')
                local t = go:AddLuaComponent('TestCtrl')
                local m1, m2 = go:AddLuaComponentMultiple('TestCtrl'), go.transform:AddLuaComponentMultiple('TestCtrlB')
                local img = CS.UnityEngine.GameObject('Img'):AddComponent(typeof(CS.UnityEngine.UI.Image))
                local raw = CS.UnityEngine.GameObject('Raw'):AddComponent(typeof(CS.UnityEngine.UI.RawImage))
                CS.ComponentExtension.SetSpriteNativePath(img, 'Image/UI/Common/icon')
                CS.ComponentExtension.SetTextureNativePath(raw, 'Texture/Bg/bg1')
                local E = CS.GetComponentExtensions
                -- A Lua component placed on a view gets its injected values before its Awake.
                local v = CS.ResourcesManager.Instance.loader:InstantiatePrefab('Prefab/Ctrl/Injected', nil)
                local vt = v:GetLuaComponentMultiple('TestCtrlB')
                return t.go == go and go:GetLuaComponent() == t and CS.ComponentExtension.GetLuaComponent(go.transform) == t
                    and go:GetLuaComponentMultiple('TestCtrlB') == m2 and go:GetLuaComponentMultiple_('TestCtrlB').LuaScriptName == 'TestCtrlB'
                    and go:GetLuaComponentMultiples('TestCtrl').Length == 1 and go:GetOrAddLuaComponentMultiple('TestCtrl') == m1
                    and go:GetLuaComponentMultiple('None') == nil and img.sprite.name:sub(1, 4) == 'icon' and raw.texture.name == 'bg1'
                    and E.GetComponentImage(img.gameObject) == img and E.GetComponentRawImage(raw) == raw
                    and E.GetComponentRectTransform(img) == img.transform and E.GetComponentText(img) == nil
                    and vt.go == v and vt.seen == 'hi' and vt.child == v.transform:Find('c')");
            Assert.Equal(true, r);
        }

        [Fact]
        public void CacheDeleteClearsAndEndsTheGame()
        {
            // Booting with addressables makes the asset cache non-empty before CacheDelete runs.
            Boot(true);
            PlayerPrefs.SetString("pid", "7");
            Assert.NotEmpty(ResourcesManager.Instance.m_assetsCache);
            // Adding the component is all it takes: the saved pid, both caches and the game itself
            // are ended, and the test sees the quit through Player.QuitRequested.
            new GameObject("CacheDelete").AddComponent<CacheDelete>();
            GameBoot.Assert(() => Player.QuitRequested, 150, "CacheDelete did not end the game");
            Assert.False(PlayerPrefs.HasKey("pid"));
            Assert.Empty(ResourcesManager.Instance.m_assetsCache);
            Assert.Empty(ResourcesManager.Instance.m_luaTextAssetCache);
        }
    }
}
