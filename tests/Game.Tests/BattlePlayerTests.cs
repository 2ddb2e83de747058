using System.Linq;
using TMPro;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
    public class BattlePlayerTests : EngineFixture, System.IDisposable
    {
        /// <summary>
        /// xUnit disposes each test-class instance after its test, so this runs once per test.
        /// GameUi.PutStaticsBack is called before the fixture's Dispose.
        /// </summary>
        void System.IDisposable.Dispose()
        {
            GameUi.PutStaticsBack();
            Dispose();
        }

        // The player as the drama calls reach it: its own sprite and the "I'm here" marker (Awake, which builds the body, not run).
        static Stand Player(bool storyMode)
        {
            MyGame game = NewMyGame();
            game.isStoryMode = storyMode;
            game.stand = game.gameObject.AddComponent<Stand>();
            game.stand.spriteRenderer = game.gameObject.AddComponent<SpriteRenderer>();
            // The marker starts inactive, so the battle tests can see StopAndWatchDrama switch it
            // on and back off.
            game.stand.mEffectImHereCommunication = new GameObject("ImHere");
            game.stand.mEffectImHereCommunication.SetActive(false);
            // This position is asserted later as the spot where the "mEffectPlayerStart" effect
            // appears on release.
            game.stand.transform.position = new Vector3(3, -1, 0);
            return game.stand;
        }

        [Fact]
        public void DramaInAStoryZoneFreezesThePlayerAndTheShortCallReleasesIt()
        {
            Stand stand = Player(storyMode: true);

            // Passing b: true freezes the player. The test then checks the freeze flag,
            // invincibility and forced scan mode.
            stand.StopAndWatchDrama(b: true);
            Assert.True(stand.CheckStopAndWatchDrama());
            Assert.True(stand.invincible);
            Assert.True(stand.isForceScanMode);

            // With no argument, the call releases the player. In a story zone, all three flags go
            // back to false.
            stand.StopAndWatchDrama();
            Assert.False(stand.CheckStopAndWatchDrama());
            Assert.False(stand.invincible);
            Assert.False(stand.isForceScanMode);
        }

        [Fact]
        public void InBattleTheFrozenPlayerIsMarkedAndOnReleaseStartsAgainStillInvincible()
        {
            Stand stand = Player(storyMode: false);
            BattleRig.Game();
            // The "tEnity" table gets a single entry whose prefab is an Effect tagged
            // "mEffectPlayerStart", so releasing the player has something to spawn.
            BattleRig.Load(("tEnity", BattleRig.Entity(BattleRig.Prefab("mEffectPlayerStart", typeof(Effect)), MonsterType.notMonsterBase)));

            stand.StopAndWatchDrama(b: true);
            Assert.True(stand.mEffectImHereCommunication.activeSelf);

            stand.StopAndWatchDrama();
            Assert.False(stand.CheckStopAndWatchDrama());
            Assert.False(stand.mEffectImHereCommunication.activeSelf);
            // Unlike the story-zone case, invincibility stays on after release here.
            Assert.True(stand.invincible);
            // Assert.Single also proves that exactly one Effect is live, so release spawned the
            // start effect once.
            Effect start = Assert.Single(Object.FindObjectsOfType<Effect>());
            Assert.Equal("mEffectPlayerStart", start.tagName);
            Assert.Equal(new Vector3(3, -1, 0), start.transform.position);
        }

        [Fact]
        public void ABattleDialogueClearedBeforeItsLastLineReleasesThePlayerItFroze()
        {
            Stand stand = Player(storyMode: false);
            BattleRig.Game();
            BattleRig.Load(("tEnity", BattleRig.Entity(BattleRig.Prefab("mEffectPlayerStart", typeof(Effect)), MonsterType.notMonsterBase)));
            UIBattleMessage hub = MyGame.m.uiBattleMessage = GameUi.BattleMessage();
            hub.gameObject.SetActive(true);

            // Starting a two-line track with true freezes the player, as the next assertion shows.
            hub.ActivateLineTrack(new[] { "Stay there.", "Watch this." }, true);
            Assert.True(stand.CheckStopAndWatchDrama());
            // Clearing the talker while the first line is still up must release the player, with
            // no second line ever shown.
            hub.ClearBattleTalker();

            Assert.False(stand.CheckStopAndWatchDrama());
            Assert.False(stand.mEffectImHereCommunication.activeSelf);
        }

        // Stand.SwitchScanMode's calls: three body points, then the tail, whose first two parts hold red energy.
        [Fact]
        public void TheScanCircleShowsTheRedEnergyPointsInRed()
        {
            var scan = new GameObject("ScanModeEffect").AddComponent<PointAround>();
            // The sample point carries a SpriteRenderer, so every point that TriggerOn makes has a
            // colour to read back.
            BattleRig.Wire(scan, "standTailStayEffectSample", new GameObject("Point", typeof(SpriteRenderer)));

            scan.SetColorRule(3, 2);
            scan.TriggerOn(6, 3, 2, 0.6f);

            Color[] colours = scan.GetComponentsInChildren<SpriteRenderer>().Select(s => s.color).ToArray();
            // Children come back in creation order. With three body points first, the two
            // red-energy tail parts are at indices 3 and 4, and the last tail part stays white.
            Assert.Equal(new[] { Color.white, Color.white, Color.white, Color.red, Color.red, Color.white }, colours);
        }

        [Fact]
        public void WithTheScanCircleOnThePlayerAHeldArrowTurnsTheHead()
        {
            Stand stand = Player(storyMode: false);
            GameUi.Controls();
            MyGame.m.tutorial = GameUi.Plain<Tutorial>("Tutorial");
            MyGame.m.uiStandUploadProcess = GameUi.Plain<UIStandUploadProcess>("UIStandUploadProcess");
            stand.pointCircleDir = stand.gameObject.AddComponent<PointCircleDir>();
            // The scan circle as the player prefab holds it: the points around the head and their outline.
            var scan = new GameObject("ScanModeEffect", typeof(PointAround), typeof(DrawCircle));
            // PointAround reaches its outline through the private "drawCircle" field, so it is
            // wired by reflection, as the prefab would set it.
            BattleRig.Wire(scan.GetComponent<PointAround>(), "drawCircle", scan.GetComponent<DrawCircle>());
            stand.scanModeEffect = scan.GetComponent<PointAround>();
            BattleRig.Wire(stand, "tipNearLineRenderer", stand.gameObject.AddComponent<LineRenderer>());
            foreach (string coll in new[] { "pointColl", "hurtColl" })
                BattleRig.Wire(stand, coll, new GameObject(coll, typeof(CircleCollider2D), typeof(ColliderListener)).GetComponent<ColliderListener>());
            foreach (string effect in new[] { "effectMagneticRange", "effectMagneticRangePlus", "effectStandFirstShoot" })
                BattleRig.Wire(stand, effect, new GameObject(effect));
            // This first step lets Start run on the newly added components before any input is
            // read.
            Engine.Step();

            // Stand.Update's input steps, in its order (the rest of it reads the whole HUD): commands, which leave scan mode
            // while Stay is up, then steering.
            Input.SetKey(KeyCode.UpArrow, true);
            // Each round runs the command step, then steering, then a frame. Three rounds give the
            // held key time to turn the head fully.
            for (int i = 0; i < 3; i++)
            {
                stand.SnakeBattleControll();
                stand.SnakeMoveControll();
                Engine.Step();
            }

            // The assertion uses three decimal places; holding UpArrow is expected to leave the
            // head pointing at 90 degrees.
            Assert.Equal(90f, stand.transform.eulerAngles.z, 3);
        }

        // The player as a battle runs it, on the battle managers (BattleRig.Game): Start joins its hit areas to its handlers;
        // returned is the hurt area, whose trigger callback the physics calls. The player's frame update reads the whole HUD,
        // which is no part of these jobs, so that first frame runs paused and the player is then held. A dash kill also
        // reaches the sounds, the tip over the player (in the main camera's view) and the camera shake.
        static ColliderListener HurtArea()
        {
            MyGame game = MyGame.m;
            game.gamePhaseManeger = GameUi.Plain<GamePhaseManeger>("GamePhaseManeger");
            game.tutorial = GameUi.Plain<Tutorial>("Tutorial");
            GameUi.Sounds(game.resDataBase);
            GameUi.AddLanguage(game.resDataBase, "langUI");
            // Camera.main returns the first enabled camera tagged "MainCamera", so the tag is what
            // lets the dash kill find this camera for the tip and the shake.
            new GameObject("Main Camera", typeof(Camera), typeof(EZCameraShake.CameraShaker)).tag = "MainCamera";
            GameObject tip = BattleRig.Prefab("Tip", typeof(RectTransform), typeof(UIComboTipElement), typeof(Animator));
            var element = tip.GetComponent<UIComboTipElement>();
            element.rectTransform = (RectTransform)tip.transform;
            element.anim = tip.GetComponent<Animator>();
            element.bg = new GameObject("Bg").AddComponent<UnityEngine.UI.Image>();
            element.textMesh = new GameObject("Text").AddComponent<TextMeshProUGUI>();
            game.uiMessageTip = new GameObject("UIMessageTip").AddComponent<UIComboTip>();
            game.uiMessageTip.sample = element;

            var go = new GameObject("Stand", typeof(StandStory), typeof(EquipmentProcess), typeof(SpriteRenderer), typeof(ParticleSystem));
            Stand stand = game.stand = go.AddComponent<Stand>();
            GameUi.EmptyColliders(stand);
            BattleRig.Wire(stand, "dashParticleSystem", go.GetComponent<ParticleSystem>());
            ColliderListener hurt = null;
            // The loop assigns hurt on every pass, so once it ends hurt holds the last area,
            // "hurtColl".
            foreach (string area in new[] { "pointColl", "absorbColl", "hurtColl" })
                BattleRig.Wire(stand, area, hurt = new GameObject(area, typeof(CircleCollider2D), typeof(ColliderListener)).GetComponent<ColliderListener>());
            // With gameStop set, this single step lets Start wire the areas while the player's
            // HUD-reading update does nothing. Clearing it afterwards lets later frames run.
            MyGame.gameStop = true;
            Engine.Step();
            MyGame.gameStop = false;
            stand.enabled = false;
            return hurt;
        }

        [Fact]
        public void DashingIntoABulletADashCanKillKillsItAndGivesTheDashBackAndOneItCannotIsLeft()
        {
            NewMyGame();
            BattleRig.Game();
            ColliderListener hurtArea = HurtArea();
            Stand stand = MyGame.m.stand;
            // The first bullet is fired with canKillByDash still unset; the flag is set only
            // before the second Fire. The two bullets share the one FireBehavie.
            FireBehavie fire = BattleRig.Bullet("bulletRed");
            var sample = fire.bulletSample.GetComponent<Bullet>();
            sample.hurtedColls = new Collider2D[] { fire.bulletSample.AddComponent<CircleCollider2D>() };
            BattleRig.Wire(sample, "particleSystems", new ParticleSystem[0]);
            BattleRig.Wire(sample, "spriteRenderers", new SpriteRenderer[0]);
            MyGame.m.fireBehavieManager.Fire(fire, Vector2.zero, 0, 1, 0);
            Bullet hard = Object.FindObjectOfType<Bullet>();
            fire.canKillByDash = true;
            MyGame.m.fireBehavieManager.Fire(fire, Vector2.zero, 0, 1, 0);
            // Array.Find picks whichever live Bullet is not the first one, because the lookup
            // order of the two is not relied on.
            Bullet soft = System.Array.Find(Object.FindObjectsOfType<Bullet>(), b => b != hard);
            // A dash under way, its stack spent.
            stand.dashStack = 0;
            stand.isDash = true;

            // A bullet that a dash cannot kill leaves the spent stack at 0. The one that can
            // raises it to 1.
            hurtArea.onTriggerEnter(hard.GetComponent<Collider2D>());
            Assert.Equal(0, stand.dashStack);
            hurtArea.onTriggerEnter(soft.GetComponent<Collider2D>());
            Assert.Equal(1, stand.dashStack);

            // Twenty frames of 0.1 s give two seconds, enough for the killed bullet to deactivate
            // while the other stays live.
            Engine.Run(20, 0.1f);
            Assert.True(hard.gameObject.activeSelf);
            Assert.False(soft.gameObject.activeSelf);
        }

        [Fact]
        public void WithTheStrikeBossChipADashIntoTheBossHurtAreaTakesExtraHpOffIt()
        {
            BossMain boss = BossTests.Boss(dontClearOnBreaking: false);
            // The boss as the level runs it; its frame update (regeneration, hp bar) is no part of this job.
            MyGame.m.toolLoadMusicLevel.currentBossMain = boss;
            boss.enabled = false;
            MyGame.m.uiBossHp.gameObject.SetActive(false);
            Popups(MyGame.m);
            GameUi.Controls();
            MyGame.m.playerAccount = new PlayerAccount();
            ColliderListener hurtArea = HurtArea();
            Stand stand = MyGame.m.stand;
            stand.haveEquipCreStrikeBoss = true; // as ResetItem leaves it with the strike-boss chip on
            Transform heart = boss.GetComponentInChildren<Heart>().transform;
            // The dash hit is detected through the boss's hurt colliders, so the heart gets one to
            // pass to the trigger.
            boss.hurtedColls = new Collider2D[] { heart.gameObject.AddComponent<CircleCollider2D>() };
            boss.Hurt(10, heart.position);
            stand.isDash = true;

            hurtArea.onTriggerEnter(boss.hurtedColls[0]);

            // The asserted hp reflects both the direct Hurt(10) and the extra hit the dash takes
            // with the strike-boss chip.
            Assert.Equal(72f, boss.GetHp());
        }

        // The damage popups: a number prefab (text, animator, and the jump motion on a child) and the list that shows them.
        static UIDamageNumber Popups(MyGame game)
        {
            // CreateDamageText places numbers through this camera's WorldToScreenPoint, which the
            // last assertion of the white-number test repeats.
            game.logicCamera = new GameObject("LogicCamera").AddComponent<Camera>();
            game.canvasScaleValue = 1;
            game.cameraFollow = game.gameObject.AddComponent<CameraFollow>();
            GameObject sample = BattleRig.Prefab("DamageNumber");
            var element = sample.AddComponent<UIDamageNumberElement>();
            element.rectTransform = sample.AddComponent<RectTransform>();
            element.textMesh = sample.AddComponent<TextMeshProUGUI>();
            element.anim = sample.AddComponent<Animator>();
            var jump = new GameObject("Jump", typeof(RectTransform));
            jump.transform.SetParent(sample.transform);
            // The jump motion sits on a child with its own RectTransform, as the number prefab
            // holds it.
            element.jumpMotion = jump.AddComponent<CommonJumpMotion>();
            game.uiDamageNumber = new GameObject("UIDamageNumber").AddComponent<UIDamageNumber>();
            game.uiDamageNumber.sample = element;
            game.uiDamageNumber.list = new GameObject("List", typeof(RectTransform)).transform;
            return game.uiDamageNumber;
        }

        [Fact]
        public void HitNumberShortFormIsWhiteSize36WithinTwoUnitsOfTheHit()
        {
            UIDamageNumber popups = Popups(NewMyGame());

            popups.CreateDamageText(new Vector2(2, 1), 25, true);

            UIDamageNumberElement shown = Assert.Single(popups.list.GetComponentsInChildren<UIDamageNumberElement>());
            Assert.Equal("25", shown.textMesh.text);
            Assert.Equal(Color.white, shown.textMesh.color);
            Assert.Equal(36f, shown.textMesh.fontSize);
            Vector2 hit = MyGame.m.logicCamera.WorldToScreenPoint(new Vector2(2, 1));
            float pixelsPerUnit = Screen.height / (2f * MyGame.m.logicCamera.orthographicSize);
            // The popup may land up to two world units from the hit, converted to pixels, plus
            // 0.01 for float rounding. With 108 pixels per unit, that allows 216.01.
            Assert.InRange(Vector2.Distance(hit, shown.rectTransform.anchoredPosition), 0f, 2f * pixelsPerUnit + 0.01f);
        }

        [Fact]
        public void SpentNumberIsReusedAndNoneShowInThe3DView()
        {
            UIDamageNumber popups = Popups(NewMyGame());
            popups.CreateDamageText(Vector2.zero, 25, false);
            UIDamageNumberElement first = popups.list.GetComponentInChildren<UIDamageNumberElement>();
            // Eleven one-second frames let the first popup finish and go inactive.
            Engine.Run(11, 1f);
            Assert.False(first.gameObject.activeSelf);

            // Asking for a new popup while the spent one is inactive reuses that same element
            // rather than making another, with the new text and colour.
            popups.CreateDamageText(Vector2.zero, 40, false, color: Color.red);
            Assert.True(first.gameObject.activeSelf);
            Assert.Equal("40", first.textMesh.text);
            Assert.Equal(Color.red, first.textMesh.color);

            MyGame.m.cameraFollow.is3DViweForBattle = true;
            popups.CreateDamageText(Vector2.zero, 7, false);
            // GetComponentsInChildren(true) counts inactive elements too. Finding still a single
            // element, with its text unchanged, shows that the 3D battle view made no popup at
            // all.
            Assert.Single(popups.list.GetComponentsInChildren<UIDamageNumberElement>(true));
            Assert.Equal("40", first.textMesh.text);
        }
    }
}
