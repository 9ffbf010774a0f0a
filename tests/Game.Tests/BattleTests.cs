/*
 * Drives battle pieces from Lua the way battle scripts do. It covers Spine heroes and monsters
 * changing state and moving; effects that play once, loop, follow rounds or fly as bullets; camera
 * input and shake; tile materials; the FPS label; and line drawing. The shared Prelude sets Lua
 * globals for the loader, the Gfx config rows by id and a battle parent transform. Clips
 * subscribes to a Spine view's completion events and PlayedAfter reads the list this fills, so
 * clip order is checked from what actually finished while frames ran.
 */
using System.Collections.Generic;
using Spine.Unity;
using UnityEngine;
using Xunit;

namespace GameTests
{
    /// <summary>
    /// There is no Dispose here: each test calls GameBoot.Start and GameBoot.Quit itself.
    /// </summary>
    public class BattleTests
    {
        // Battle scripts reach the loader and the shipped effect config like this.
        const string Prelude = @"
            loader = CS.ResourcesManager.Instance.loader
            gfxRows = {}
            for _, r in ipairs(require('rapidjson').decode(loader:LoadTextAsset_Cfg('Gfx').text)) do gfxRows[r.id] = r end
            battle = CS.UnityEngine.GameObject('battle').transform";

        // The names of the clips a Spine view plays through, in order (loops count each pass).
        static List<string> Clips(Transform view)
        {
            // The list is live. Complete fires each time a clip finishes, so names arrive in
            // finishing order and a looping clip is added once per pass. Callers Clear it to start
            // watching again.
            var names = new List<string>();
            view.GetComponent<SkeletonAnimation>().AnimationState.Complete += e => names.Add(e.Animation.Name);
            return names;
        }

        /// <summary>
        /// True only when first occurs and then appears at a later position. For enter, idle it is
        /// true (0, then 1). For idle, enter it is false, since enter is at 1 and the last idle is
        /// at 0. If first is missing, i is -1 and the guard gives false.
        /// </summary>
        static bool PlayedAfter(List<string> clips, string first, string then)
        {
            int i = clips.IndexOf(first);
            return i >= 0 && clips.LastIndexOf(then) > i;
        }

        [Fact]
        public void HeroAndMonsterEnterIdleAttackWalkTurnAndShowSelection()
        {
            GameBoot.Start();
            GameBoot.Lua(Prelude + @"
                hero = loader:LoadSpineHeroGo(battle, 1001)
                heroCtrl = hero:GetComponent(typeof(CS.EHeroAtorCtrl))");
            // Lua hands back the hero GameObject itself, and its Spine view is at tf/model.
            var hero = (GameObject)GameBoot.Lua("return hero");
            var ctrl = hero.GetComponent<EHeroAtorCtrl>();
            var clips = Clips(hero.transform.Find("tf/model"));
            GameBoot.Assert(() => PlayedAfter(clips, "enter", "idle"), 60, "the hero enters, then idles");

            clips.Clear();
            // SetState returns a number, compared here to three decimals: 0.8 for attack1. Two
            // frames later the state machine reports that it is handling the state.
            Assert.Equal(0.8, (double)GameBoot.Lua("return heroCtrl:SetState(CS.eHeroState.attack1)"), 3);
            GameBoot.Frames(2);
            Assert.True(ctrl.m_stateMachineHandle.m_isHandleState);
            GameBoot.Assert(() => PlayedAfter(clips, "attack1", "idle"), 60, "idle follows attack1");

            clips.Clear();
            // Movement ends exactly on the target, so an exact float compare is used, and walk is
            // followed by idle.
            GameBoot.Lua("heroCtrl:PlayMoveX(4, 1)");
            GameBoot.Assert(() => hero.transform.localPosition.x == 4f, 60, "the hero walks to x 4");
            GameBoot.Assert(() => PlayedAfter(clips, "walk", "idle"), 60, "the hero idles where it stopped");

            // After the 180 degree turn, PlayMoveX with -1 takes the hero back to x 1.
            GameBoot.Lua("heroCtrl:PlayRotateY(180, 360)");
            GameBoot.Assert(() => Mathf.Abs(hero.transform.localEulerAngles.y - 180f) < 0.01f, 30, "the hero turns in place");
            GameBoot.Lua("heroCtrl:PlayMoveX(1, -1)");
            GameBoot.Assert(() => hero.transform.localPosition.x == 1f, 60, "turned round, it walks back to x 1");
            clips.Clear();
            GameBoot.Lua("heroCtrl:PlayMoveY(3, 1)");
            GameBoot.Assert(() => hero.transform.localPosition.y == 3f && PlayedAfter(clips, "walk", "idle"), 90, "the hero walks up to y 3 and idles");

            // ShowSelected swaps the shadow between the select and normal materials, checked by
            // name.
            var shadow = hero.transform.Find("tf/tfBottom/shadow").GetComponent<MeshRenderer>();
            GameBoot.Lua("heroCtrl:ShowSelected(true)");
            Assert.Equal("mat_shadow_select", shadow.material.name);
            GameBoot.Lua("heroCtrl:ShowSelected(false)");
            Assert.Equal("mat_shadow_normal", shadow.material.name);

            // The monster is loaded with the same id and has its view at tf/model too; its hurt
            // state returns 0.4.
            var monster = (GameObject)GameBoot.Lua("monster = loader:LoadSpineMonsterGo(battle, 1001) return monster");
            var mclips = Clips(monster.transform.Find("tf/model"));
            GameBoot.Assert(() => PlayedAfter(mclips, "enter", "idle"), 60, "the monster enters, then idles");
            Assert.Equal(0.4, (double)GameBoot.Lua("return monster:GetComponent(typeof(CS.EMonsterAtorCtrl)):SetState(CS.eMonsterState.hurt)"), 3);
            GameBoot.Assert(() => PlayedAfter(mclips, "hurt", "idle"), 60, "idle follows hurt");
            mclips.Clear();
            // PlayMoveY(-3, -1) walks the monster down to y -3, after which it idles.
            GameBoot.Lua("monster:GetComponent(typeof(CS.EMonsterAtorCtrl)):PlayMoveY(-3, -1)");
            GameBoot.Assert(() => monster.transform.localPosition.y == -3f && PlayedAfter(mclips, "walk", "idle"), 90, "the monster walks down and idles");
            GameBoot.Quit();
        }
        [Fact]
        public void EffectsPlayOnceLoopFollowRoundsLeaveAndBulletsArrive()
        {
            GameBoot.Start();
            // Hints raised on TipHint are collected here for the empty-skeleton case below.
            var hints = new List<string>();
            System.Action<TipData> onHint = d => hints.Add(d.m_text);
            Inform<TipData>.Listen(eInfomId.TipHint, onHint);
            // Row 2001 plays enter, one loop pass and leave, then hides itself; the last sound
            // played is gfx1.
            var once = (EGfxCtrl)GameBoot.Lua(Prelude + " once = loader:LoadSpineGfx(battle, gfxRows[2001]) return once");
            var clips = Clips(once.transform.Find("view"));
            GameBoot.Assert(() => !once.gameObject.activeSelf, 60, "a one-shot effect hides when it is done");
            Assert.Equal(new[] { "enter", "loop", "leave" }, clips);
            var played = SoundManager.Instance.GetComponent<AudioSource>().played;
            Assert.Equal("gfx1", played[played.Count - 1].name);

            // With the arguments false, 0, 2, row 2002 keeps looping. The check wants enter first,
            // at least three loop passes, and leave last.
            var loop = (EGfxCtrl)GameBoot.Lua("loop = loader:LoadSpineGfx(battle, gfxRows[2002], false, 0, 2) return loop");
            clips = Clips(loop.transform.Find("view"));
            GameBoot.Assert(() => clips.Contains("leave"), 120, "a looping effect leaves after its duration");
            Assert.True(clips[0] == "enter" && clips.FindAll(c => c == "loop").Count >= 3 && clips[clips.Count - 1] == "leave", string.Join(",", clips));

            // With 3 and 1, the effect is still shown 60 frames after PassRound(1) and leaves
            // after PassRound(2).
            var round = (EGfxCtrl)GameBoot.Lua("round = loader:LoadSpineGfx(battle, gfxRows[2002], false, 3, 1) round:PassRound(1) return round");
            GameBoot.Frames(60);
            Assert.True(round.gameObject.activeSelf);
            GameBoot.Lua("round:PassRound(2)");
            GameBoot.Assert(() => !round.gameObject.activeSelf, 30, "a round-bound effect leaves when its round comes");
            // ReShow brings the hidden effect back at once. Watching starts only after that, so
            // AutoLeave is seen to play just leave.
            GameBoot.Lua("round:ReShow(0, 1)");
            Assert.True(round.gameObject.activeSelf);
            clips = Clips(round.transform.Find("view"));
            GameBoot.Frames(2);
            GameBoot.Lua("round:AutoLeave()");
            GameBoot.Assert(() => !round.gameObject.activeSelf, 30, "AutoLeave plays leave and hides");
            Assert.Equal(new[] { "leave" }, clips);

            // An effect whose skeleton data is empty, written for this case.
            Resources.Root = GameBoot.ResourcesWith(new Dictionary<string, string> { { "Spine/Gfx/gfx_empty/gfx_empty_SkeletonData.asset", "" } });
            // The row is given inline, and loading it with the empty skeleton data raises a
            // TipHint that names gfx_empty and id 2003.
            GameBoot.Lua("broken = loader:LoadSpineGfx(battle, {id = 2003, name = 'gfx_empty', enter = 'enter', animation = 'loop', leave = 'leave', layer2 = '', audio = ''})");
            System.IO.Directory.Delete(Resources.Root, true);
            Resources.Root = null;
            Assert.Contains(hints, h => h.StartsWith("请检查特效or配置. gfx.name:gfx_empty, cid:2003"));
            // A second layer whose clip the skeleton lacks: the one-shot still plays and hides.
            var layered = (EGfxCtrl)GameBoot.Lua("return loader:LoadSpineGfx(battle, {id = 2004, name = 'gfx1', isLoop = 0, enter = 'enter', animation = 'loop', leave = 'leave', layer2 = 'none', audio = ''})");
            // A layer2 clip of none still builds a view2 child.
            Assert.NotNull(layered.transform.Find("view2"));
            GameBoot.Assert(() => !layered.gameObject.activeSelf, 60, "an effect with an unknown second-layer clip hides when it is done");
            // Inform is static, so the listener is removed before the test goes on.
            Inform<TipData>.Cancel(eInfomId.TipHint, onHint);

            // to sits 10 units along x from from, and the callback passed to Init counts arrivals.
            GameBoot.Lua(@"
                from = CS.UnityEngine.GameObject('from').transform  from:SetParent(battle)
                to = CS.UnityEngine.GameObject('to').transform  to:SetParent(battle)  to.localPosition = CS.UnityEngine.Vector3(10, 0, 0)
                bullet = loader:LoadSpineGfxBullet(battle, gfxRows[2002]):AddComponent(typeof(CS.EBulletCtrl))
                arrived = 0
                bullet:Init(from, to, 5001, 'monster', function() arrived = arrived + 1 end, 30)");
            // The callback fires once and the bullet then lies within 2 units of m_tfTo. Five more
            // frames leave the count at 1.
            GameBoot.Assert(() => System.Convert.ToInt32(GameBoot.Lua("return arrived")) == 1, 30, "the bullet arrives and calls back");
            var bullet = (EBulletCtrl)GameBoot.Lua("return bullet");
            Assert.True(Vector3.Distance(bullet.transform.position, bullet.m_tfTo.position) < 2f);
            GameBoot.Frames(5);
            Assert.Equal(1, System.Convert.ToInt32(GameBoot.Lua("return arrived")));
            GameBoot.Quit();
        }
        [Fact]
        public void BattleCameraPicksTaggedObjectsAndCameraControlFollowsAndShakes()
        {
            GameBoot.Start();
            // The tiles get BoxColliders, unit boxes by default, at x 0, 3 and 6, seen by a camera
            // at z -10. Only the first two tiles are tagged tile.
            GameBoot.Lua(@"
                local V3 = CS.UnityEngine.Vector3
                local camGo = CS.UnityEngine.GameObject('BattleCamera')
                camGo.transform.position = V3(0, 0, -10)
                camGo:AddComponent(typeof(CS.UnityEngine.Camera))
                camGo:AddComponent(typeof(CS.UnityEngine.Animator))
                mouse = camGo:AddComponent(typeof(CS.BattleCameraMouseCtrl))
                taps, hovers, ready = {}, {}, false
                mouse:Init(nil, function(p, go) taps[#taps + 1] = string.format('%s@%.2f,%.2f', go.name, p.x, p.z) end)
                mouse.m_OnPointGoCall = function(go) hovers[#hovers + 1] = go.name end
                mouse.m_OnBattleCameraEnterCall = function() ready = true end
                for i, x in ipairs({0, 3, 6}) do
                    local tile = CS.UnityEngine.GameObject('tile' .. i)
                    tile:AddComponent(typeof(CS.UnityEngine.BoxCollider))
                    tile.transform.position = V3(x, 0, 0)
                    if i < 3 then tile.tag = 'tile' end
                end");
            var mouse = (BattleCameraMouseCtrl)GameBoot.Lua("return mouse");
            GameBoot.Frames(1);
            // at(x) projects the point (x, 0, -0.5), which lies on each box's face nearest the
            // camera. The tap reports that hit point, hence 3.00,-0.50.
            System.Func<float, Vector3> at = x => mouse.m_Camera.WorldToScreenPoint(new Vector3(x, 0, -0.5f));
            // The press starts on tile1, drags over tile3 and onto tile2, and is released there.
            Input.SetMouse(at(0));
            Input.SetMouseButton(0, true);
            GameBoot.Frames(2);
            Input.SetMouse(at(6));
            GameBoot.Frames(1);
            Input.SetMouse(at(3));
            GameBoot.Frames(1);
            Input.SetMouseButton(0, false);
            GameBoot.Frames(1);
            // Hovers come only for the tagged tiles, tile1 and tile2. The single tap reports the
            // tile under the release, tile2.
            Assert.Equal("tile1,tile2", GameBoot.Lua("return table.concat(hovers, ',')"));
            Assert.Equal("tile2@3.00,-0.50", GameBoot.Lua("return table.concat(taps, ' ')"));
            // A tap pressed and released within one frame.
            Input.SetMouse(at(0));
            Input.SetMouseButton(0, true);
            Input.SetMouseButton(0, false);
            GameBoot.Frames(1);
            // tile1 is added after tile2 with its own hit point, and m_isOnTouch is cleared
            // afterwards.
            Assert.Equal("tile2@3.00,-0.50 tile1@0.00,-0.50", GameBoot.Lua("return table.concat(taps, ' ')"));
            Assert.False(mouse.m_isOnTouch);

            GameBoot.Lua(@"
                local ui = CS.UnityEngine.GameObject('skillButton')
                ui:AddComponent(typeof(CS.UnityEngine.UI.Image))
                ui.transform.position = CS.UnityEngine.Vector3(960, 540, 0)
                ui.transform.sizeDelta = CS.UnityEngine.Vector2(200, 200)");
            // With the button image in place, this press and release adds no tap, so the count
            // stays 2.
            Input.SetMouse(at(0));
            Input.SetMouseButton(0, true);
            GameBoot.Frames(1);
            Input.SetMouseButton(0, false);
            GameBoot.Frames(1);
            Assert.Equal(2, System.Convert.ToInt32(GameBoot.Lua("return #taps")));

            // PlayCameraEnter starts the battle_camera_enter state. SendMessage then delivers
            // OnCameraReady with that name, which runs m_OnBattleCameraEnterCall.
            GameBoot.Lua("mouse:PlayCameraEnter()");
            Assert.True(mouse.m_Animator.GetCurrentAnimatorStateInfo(0).IsName("battle_camera_enter"));
            mouse.gameObject.SendMessage("OnCameraReady", "battle_camera_enter");
            Assert.Equal(true, GameBoot.Lua("return ready"));

            // The camera is a child of shell, and getCamreaShell returns that parent.
            var cam = (CameraControl)GameBoot.Lua(@"
                local shell = CS.UnityEngine.GameObject('shell')
                local go = CS.UnityEngine.GameObject('camera')
                go.transform:SetParent(shell.transform)
                cameraControl = go:AddComponent(typeof(CS.CameraControl))
                cameraControl.mb_vOffset = CS.UnityEngine.Vector3(0, 5, -8)
                target = CS.UnityEngine.Vector3(2, 0, 1)
                return cameraControl");
            GameBoot.Frames(1);
            GameBoot.Lua("cameraControl:FixPosition(target) cameraControl:ShakeCamera(2)");
            // FixPosition puts the camera at target plus offset: (2, 0, 1) + (0, 5, -8) = (2, 5,
            // -7).
            Assert.Equal(new Vector3(2, 5, -7), cam.transform.localPosition);
            var shell = cam.getCamreaShell();
            bool moved = false;
            // ShakeCamera(2) moves only the shell. Over 12 frames each axis stays within 0.15 and
            // at least one frame is off zero; afterwards the shell is back at zero while the
            // camera keeps (2, 5, -7).
            for (int i = 0; i < 12; i++)
            {
                GameBoot.Frames(1);
                GameBoot.Lua("cameraControl:FixPosition(target)");
                Vector3 p = shell.localPosition;
                moved |= p != Vector3.zero;
                Assert.True(Mathf.Abs(p.x) <= 0.15f && Mathf.Abs(p.y) <= 0.15f && Mathf.Abs(p.z) <= 0.15f);
            }
            Assert.True(moved, "the shell shakes");
            Assert.Equal(Vector3.zero, shell.localPosition);
            Assert.Equal(new Vector3(2, 5, -7), cam.transform.localPosition);
            GameBoot.Quit();
        }
        [Fact]
        public void TilesKeepTheirStateFpsIsShownAndLinesAreDrawn()
        {
            GameBoot.Start();
            // sResMatList is static, so it is cleared before use. It is filled as normal, select,
            // normal, select, normal: even positions hold normal and odd ones select. SetState(3)
            // followed by BackLastState shows select.
            var tile = (BTileStateCtrl)GameBoot.Lua(Prelude + @"
                local normal = loader:LoadMaterial('Materials/Battle/mat_shadow_normal')
                local select = loader:LoadMaterial('Materials/Battle/mat_shadow_select')
                local mats = CS.BTileStateCtrl.sResMatList
                mats:Clear()
                for _, m in ipairs({normal, select, normal, select, normal}) do mats:Add(m) end
                local go = CS.UnityEngine.GameObject('tile')
                go:AddComponent(typeof(CS.UnityEngine.MeshRenderer))
                tile = go:AddComponent(typeof(CS.BTileStateCtrl))
                tile:SetState(3) tile:BackLastState()
                return tile");
            var renderer = tile.GetComponent<MeshRenderer>();
            Assert.Equal("mat_shadow_select", renderer.material.name);
            // State 2 shows normal. SetState(6) is past the five materials, and BackLastState
            // after it returns to normal; one more BackLastState gives select again.
            GameBoot.Lua("tile:SetState(2)");
            Assert.Equal("mat_shadow_normal", renderer.material.name);
            GameBoot.Lua("tile:SetState(6) tile:BackLastState()");
            Assert.Equal("mat_shadow_normal", renderer.material.name);
            GameBoot.Lua("tile:BackLastState()");
            Assert.Equal("mat_shadow_select", renderer.material.name);

            // ShowFPS draws no label until SwitchDrawInGUI turns drawing on.
            GameBoot.Lua("fps = CS.UnityEngine.GameObject('fps'):AddComponent(typeof(CS.ShowFPS))");
            // A frame each 100 ms of real time or more: the rate shown is at most 10.
            for (int i = 0; i < 12; i++)
            {
                GameBoot.Frames(1);
                System.Threading.Thread.Sleep(100);
            }
            Assert.DoesNotContain(GUI.drawCalls, c => c.text != null && c.text.StartsWith("FPS:"));
            GameBoot.Lua("fps:SwitchDrawInGUI()");
            GameBoot.Frames(1);
            // The label is FPS: followed by the rate, and Substring(4) drops that prefix before
            // parsing.
            string label = GUI.drawCalls.Find(c => c.text != null).text;
            Assert.InRange(float.Parse(label.Substring(4)), 1f, 10.1f);

            // The line is drawn as a 1 by 1 rect at A, and its GUI matrix stretches it to B. With
            // A at (10, 20), the point one unit to the right, (11, 20), must map to B at (40, 60),
            // which is 50 units from A.
            GameBoot.Lua("CS.Drawing.DrawLine(CS.UnityEngine.Vector2(10, 20), CS.UnityEngine.Vector2(40, 60), CS.UnityEngine.Color(1, 0, 0, 1))");
            var line = GUI.drawCalls[GUI.drawCalls.Count - 1];
            Assert.Equal(new Rect(10, 20, 1, 1), line.position);
            Assert.Equal(new Color(1, 0, 0, 1), line.color);
            // MultiplyPoint3x4 is reached by reflection, as a non-public instance method.
            var end = (Vector3)typeof(Matrix4x4).GetMethod("MultiplyPoint3x4", System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic)
                .Invoke(line.matrix, new object[] { new Vector3(11, 20, 0) });
            Assert.True(Vector3.Distance(end, new Vector3(40, 60, 0)) < 0.01f, "the unit quad is stretched from A to B: " + end);
            // After the red line is drawn, GUI.color is white again.
            Assert.Equal(Color.white, GUI.color);
            GameBoot.Quit();
        }
    }
}
