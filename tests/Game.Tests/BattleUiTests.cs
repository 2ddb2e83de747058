/*
 * Drives battle HUD and field-edge components through the engine fixture and checks what they show
 * over frames: edge line colours, the boss heart's mask cutoffs and tip, the break circle's arc
 * and colour, board sizing around prompt text, keyboard key icons and the in-battle pause page.
 * The constructor gives every test a fresh game with a music line manager, UI controls and a
 * resource database holding the "langUI" language. Dispose puts the statics back before the
 * fixture's own teardown. The private builders at the end assemble a boss with its heart, break
 * circle, damage popups and hp bar, or a scene-coloured battle edge, so each test wires only the
 * parts it reads.
 */
using System;
using System.Collections.Generic;
using System.Reflection;
using TMPro;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
    public class BattleUiTests : EngineFixture, IDisposable
    {
        /// <summary>
        /// The game made for this test. The edge tests set fields on it and read them back through
        /// MyGame.m, so they depend on NewMyGame making it the current instance.
        /// </summary>
        readonly MyGame game;

        /// <summary>
        /// xUnit builds a new instance of the class for each test, so this setup runs again before
        /// every test and no game is shared between tests.
        /// </summary>
        public BattleUiTests()
        {
            game = NewMyGame();
            game.myMusicLineManager = game.gameObject.AddComponent<MusicLineManager>();
            GameUi.Controls();
            game.resDataBase = GameUi.Plain<ResDataBase>("ResDataBase");
            GameUi.AddLanguage(game.resDataBase, "langUI");
        }

        /// <summary>
        /// Restores the statics GameUi replaced before the fixture's own Dispose runs, so no later
        /// test inherits this test's controls or languages.
        /// </summary>
        void IDisposable.Dispose()
        {
            GameUi.PutStaticsBack();
            Dispose();
        }

        [Fact]
        public void AZoneEdgeIsHiddenUntilThePlayerRunsIntoItThenFadesBack()
        {
            var zone = new GameObject("ZoneOutside");
            // Kept inactive while its parts are added, so the components' activation code runs
            // only after the empty outside-line array and the colliders are in place.
            zone.SetActive(false);
            var line = new GameObject("Edge").AddComponent<LineRenderer>();
            line.transform.SetParent(zone.transform);
            zone.AddComponent<OutsideLine>();
            var outside = zone.AddComponent<ZoneOutside>();
            outside.customOutsideLine = new OutsideLine[0];
            GameUi.EmptyColliders(outside);
            zone.SetActive(true);
            Engine.Step();
            // After one frame the resting edge is expected to be fully transparent.
            float resting = line.startColor.a;

            outside.Trigger();                   // as Stand does when it runs into the zone edge
            float hit = line.startColor.a;
            // The asserted values pin the fade: alpha 1 right at the hit, 0.5 (to two places)
            // after 15 frames, and an endColor alpha of 0 once 30 more frames have run.
            Engine.Run(15);
            float fading = line.startColor.a;
            Engine.Run(30);

            Assert.Equal(0f, resting);
            Assert.Equal(1f, hit);
            Assert.Equal(0.5f, fading, 2);
            Assert.Equal(0f, line.endColor.a);
        }

        [Fact]
        public void TheBattleEdgeKeepsItsSceneColourAndFlashesWhenThePlayerCrossesIt()
        {
            // The scene colour has alpha 0.3. The test expects Show to keep it, a collision to
            // raise only the alpha to 1, and the colour to return to 0.3 after 60 frames.
            var blue = new Color(0.2f, 0.4f, 1f, 0.3f);
            var line = BattleLine("BattleOutsideLine", blue);
            // GetComponentInParent checks the Line object first and then its parents, so it finds
            // the OutsideLine on the named parent that BattleLine built.
            game.battleOutsideLine = line.GetComponentInParent<OutsideLine>();

            MyGame.m.battleOutsideLine.Show(true);
            var shown = line.startColor;
            MyGame.m.battleOutsideLine.TriggerCollide();
            var hit = line.startColor;
            Engine.Run(60);
            var after = line.startColor;
            MyGame.m.battleOutsideLine.Hide();

            Assert.Equal(blue, shown);
            Assert.Equal(new Color(0.2f, 0.4f, 1f, 1f), hit);
            Assert.Equal(blue, after);
            Assert.False(line.gameObject.activeInHierarchy);
        }

        [Fact]
        public void TheBlueEdgeEntersAndLeavesThroughItsAnimation()
        {
            var line = BattleLine("BattleBlueOutsideLine", Color.blue);
            var edge = game.battleBlueOutsideLine = line.GetComponentInParent<OutsideLine>();
            var animator = edge.gameObject.AddComponent<Animator>();
            // Hidden first, so Show(false) has to reactivate the object. The asserts check that
            // the show leaves the inspector colour alone and that each trigger name reaches the
            // Animator.
            edge.Hide();

            MyGame.m.battleBlueOutsideLine.Show(false);
            MyGame.m.battleBlueOutsideLine.TriggerAnim("t_show");
            bool entering = animator.GetBool("t_show");
            MyGame.m.battleBlueOutsideLine.TriggerAnim("t_hide");

            Assert.True(edge.gameObject.activeSelf);
            Assert.True(entering);
            Assert.True(animator.GetBool("t_hide"));
            Assert.Equal(Color.blue, line.startColor);
        }

        [Fact]
        public void TheHeartMasksShowLockedAndLiveHpAndItsTipShowsWhileHpComesBack()
        {
            var boss = Boss(out var heart);
            var mask = heart.mask.material;
            var live = heart.maskVirtual.material;

            // 20 damage against the boss's first 50-hp phase is 20 / 50 = 0.4. The test expects
            // that ratio on the live mask's cutoff while the locked mask stays at 0.
            boss.Hurt(20, Vector2.zero);
            Engine.Step();
            float lockedCut = mask.GetFloat("_Cutoff"), liveCut = live.GetFloat("_Cutoff");
            bool tipWhileWaiting = heart.downTip.activeSelf;
            // 6.5 seconds at 60 frames a second. By then hp is expected to be coming back, and the
            // down tip should be visible while it does.
            Engine.Run(60 * 6 + 30);
            bool tipWhileRecovering = heart.downTip.activeSelf;
            // At the 5 hp a second set in Boss, the 20 lost hp take 4 seconds to return. After
            // that the live cutoff should be back at 0 and the tip hidden again.
            Engine.Run(60 * 4);

            Assert.Equal(0f, lockedCut, 3);
            Assert.Equal(0.4f, liveCut, 3);
            Assert.False(tipWhileWaiting);
            Assert.True(tipWhileRecovering);
            Assert.Equal(0f, live.GetFloat("_Cutoff"), 3);
            Assert.False(heart.downTip.activeSelf);
        }

        [Fact]
        public void TheBreakCircleCountsDownTheBreakAndTurnsToAimInDashRange()
        {
            var boss = Boss(out _);
            var circle = boss.GetComponentInChildren<SFCircle>(true);
            var line = circle.lineRenderer;

            // 60 damage is more than the 50 hp of the first phase. The test expects this hit to
            // put the boss into its break, with the break circle active.
            boss.Hurt(60, Vector2.zero);
            Engine.Run(60 * 15 + 15);            // a little over half of the 30 s break
            bool breaking = circle.gameObject.activeSelf;
            // Just past half of the break, the arc is expected to hold 31 points and to end within
            // 0.06 of the circle's bottom point, (0, -radius, 0).
            int halfArc = line.positionCount;
            var arcEnd = line.GetPosition(halfArc - 1);
            var farColour = line.startColor;
            // Moving the player from x=100 to x=3 brings it into dash range. One more frame should
            // switch the line from normalColor to aimColor.
            game.stand.transform.position = new Vector3(3, 0, 0);
            Engine.Step();

            Assert.True(breaking);
            Assert.Equal(31, halfArc);
            Assert.InRange(Vector3.Distance(arcEnd, new Vector3(0, -circle.radius, 0)), 0f, 0.06f);
            Assert.Equal(circle.normalColor, farColour);
            Assert.Equal(circle.aimColor, line.startColor);
        }

        // The text stand-in measures 18 wide per character and 36 high per line at the default size.
        [Fact]
        public void ATipBarSlotBoardFitsItsTextAtTheEndOfTheFrame()
        {
            var slot = GameUi.LinkTip("Tip");
            var board = Board(slot.textMesh, 40, 12);
            slot.boardScaleFromContents = new[] { board };
            slot.sizeFitter = GameUi.Fitter("SlotFitter", (RectTransform)board.transform, (RectTransform)slot.buttonTip.transform);
            var bar = game.uiButtonActionTipBar = GameUi.TipBar(slot);
            bar.Open();

            bar.ActiveActionOptionTip("uiExitNote", BtnKey.Esc);
            // Read before the frame ends, to show that the board is not resized at the moment the
            // tip is set but only during the next step.
            var before = ((RectTransform)board.transform).sizeDelta;
            Engine.Step();

            // "uiExitNote" has 10 characters, so the width is 10 × 18 + 40 = 220 and the height is
            // 36 + 12 = 48. The slot's fitter is expected to be 124 wider, 344.
            var fitted = new Vector2(10 * 18 + 40, 36 + 12);
            Assert.NotEqual(fitted, before);
            Assert.Equal(fitted, ((RectTransform)board.transform).sizeDelta);
            Assert.Equal(10 * 18 + 40 + 124, ((RectTransform)slot.sizeFitter.transform).sizeDelta.x);
        }

        [Fact]
        public void AKeyboardPromptWithItsKeyIconKeepsItsKeyboardOffsetAndScale()
        {
            ButtonTip tip = GameUi.ButtonTip("Key");
            tip.isAdjustForKeyboard = true;
            tip.deviceAdjustPos = new Vector2(6, -2);
            tip.deviceScale = 0.8f;

            // With isAdjustForKeyboard set, the key icon is expected to be enabled, placed at
            // deviceAdjustPos, and scaled by deviceScale on x and y, with z left at 1.
            tip.Set(BtnKey.Esc);

            Assert.True(tip.image.enabled);
            Assert.Equal(new Vector2(6, -2), tip.rectTransform.anchoredPosition);
            Assert.Equal(new Vector3(0.8f, 0.8f, 1f), tip.rectTransform.localScale);
        }

        [Fact]
        public void AConfirmPromptSizesEachLabelBoardAndCollapsesTheUnusedExtraKeyBoard()
        {
            var ask = new GameObject("UIConfirmAsking").AddComponent<UIConfirmAsking>();
            ask.content = new GameObject("Question").AddComponent<TextMeshProUGUI>();
            var boards = new List<BoardScaleFromContent>();
            // Each side gets a label board with 30 × 10 padding and an extra-key board with 8 × 4
            // padding. Both go into the boards list in order: left label, left extra, right label,
            // right extra.
            foreach (var side in new[] { "Left", "Right" })
            {
                var tip = GameUi.LinkTip(side);
                tip.buttonTipExtra.textMesh.text = "Down";       // left from a prompt that had two keys
                var label = Board(tip.textMesh, 30, 10);
                var extra = Board(tip.buttonTipExtra.textMesh, 8, 4);
                tip.boardScaleFromContents = new[] { label, extra };
                tip.sizeFitter = GameUi.Fitter(side + "Fitter", (RectTransform)label.transform, (RectTransform)extra.transform);
                boards.Add(label);
                boards.Add(extra);
                // The left tip receives the first key (Cancel) of SetQuestion and the right tip
                // receives the second (Enter).
                if (side == "Left") ask.buttonLinkTipLeft = tip; else ask.buttonLinkTipRight = tip;
            }
            var page = new GameObject("Options").AddComponent<UICommonSelectManager>();
            page.currentUICustomOptionElements = new UICustomOptionElement[0];

            // Worked sizes: "Cancel" is 6 × 18 + 30 = 138 by 36 + 10 = 46. The left extra board,
            // which keeps its leftover "Down" text, is expected to shrink to its bare 8 × 4
            // padding. "Confirm" is 7 × 18 + 30 = 156 by 46. The right fitter is expected to span
            // label plus extra, 164 × 50.
            ask.SetQuestion("Revert?", page, null, BtnKey.Cancel, "Cancel", () => { }, BtnKey.Enter, "Confirm");

            Assert.Equal(new Vector2(6 * 18 + 30, 36 + 10), Size(boards[0]));
            Assert.Equal(new Vector2(8, 4), Size(boards[1]));
            Assert.Equal(new Vector2(7 * 18 + 30, 36 + 10), Size(boards[2]));
            Assert.Equal(new Vector2(7 * 18 + 30 + 8, 36 + 10 + 4), ((RectTransform)ask.buttonLinkTipRight.sizeFitter.transform).sizeDelta);
        }

        [Fact]
        public void OpeningTheMenuInABattleStopsTimeOnThePausePageAndClosingLeavesIt()
        {
            // A non-story battle with a three-slot tip bar and level index 3. The pause page under
            // test is the in-battle one that InGameMenu sets on the game.
            game.isStoryMode = false;
            game.uiButtonActionTipBar = GameUi.TipBar(3);
            game.toolLoadMusicLevel = GameUi.Plain<ToolLoadMusicLevel>("ToolLoadMusicLevel");
            game.toolLoadMusicLevel.currentLevelAssetData = ScriptableObject.CreateInstance<LevelAssetData>();
            game.toolLoadMusicLevel.currentLevelAssetData.index = 3;
            var menu = GameUi.InGameMenu(game);
            var pause = game.uiPage_inBattle;
            var exitTip = GameUi.Slot(game.uiButtonActionTipBar, 0);

            menu.Open();
            // The state is captured while the menu is open, before Close, so the asserts can check
            // both the open state and the state after closing.
            bool paused = pause.isOpen && pause.gameObject.activeSelf && MyGame.gameStop;
            float timeScale = Time.timeScale;
            string tip = exitTip.textMesh.text;
            menu.Close();

            Assert.True(paused);
            Assert.Equal(0f, timeScale);
            // Slot 0 of the tip bar is expected to carry the exit prompt key while the pause page
            // is open.
            Assert.Equal("uiExitNote", tip);
            Assert.False(pause.isOpen || pause.gameObject.activeSelf);
            Assert.False(MyGame.gameStop);
        }

        /// <summary>
        /// Board objects are created with a RectTransform, so this cast holds for every board that
        /// Board makes.
        /// </summary>
        static Vector2 Size(BoardScaleFromContent board)
        {
            return ((RectTransform)board.transform).sizeDelta;
        }

        /// <summary>
        /// Creates a board that sizes itself from the given text plus the fixed width and height it
        /// adds on top.
        /// </summary>
        static BoardScaleFromContent Board(TMP_Text content, float addWidth, float addHeight)
        {
            // Passing typeof(RectTransform) to the GameObject constructor gives the board a
            // RectTransform from the start, which Size and the tests cast to.
            var board = new GameObject("Board", typeof(RectTransform)).AddComponent<BoardScaleFromContent>();
            board.content = content;
            board.anotherAddWidth = addWidth;
            board.anotherAddHeight = addHeight;
            return board;
        }

        // A boss of 100 hp in two phases of 50, without shields, set up as the level loader does (BossMain.Init with the
        // level's data), with its heart (shield, tip, two masks) and its break circle; the player stands far from it.
        BossMain Boss(out Heart heart)
        {
            var res = game.resDataBase;
            MyGame.difficultyValue = 0;                  // hp comes back at 5 a second
            var level = ScriptableObject.CreateInstance<LevelAssetData>();
            // The name, tag, asset index and the game's current level index all agree on level 7,
            // so lookups by any of them find this level.
            level.name = level.tagName = "Lv7";
            level.index = game.currentLevelIndex = 7;
            level.hpMax = 100;
            level.processDatas = new[] { 0.5f, 0.5f };
            var box = new AttackSkillBox { attackSkillIndexs = new int[0], attackSkillDaras = new AttackSkillDara[0] };
            // One empty attack box is shared by both phases, so neither phase has attacks to run.
            level.attackSkillBoxs = new[] { box, box };
            level.energryRebornPos = new Vector2[0];
            ((List<LevelAssetData>)typeof(ResDataBase).GetField("levelAssetDatas", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(res)).Add(level);
            // The boss's battle language is added in OneToMuilt format next to the "langUI"
            // language the constructor added.
            GameUi.AddLanguage(res, "langBossInBattle", LanguageAssetFomat.OneToMuilt);
            GameUi.Sounds(res);
            game.bubbleManager = GameUi.Plain<BubbleManager>("BubbleManager");
            game.tutorial = GameUi.Plain<Tutorial>("Tutorial");
            game.cameraFollow = GameUi.Plain<CameraFollow>("CameraFollow");
            game.uiDamageNumber = DamageNumbers();
            game.stand = GameUi.Plain<Stand>("Stand");
            // x=100 keeps the player well out of dash range until a test moves it.
            game.stand.transform.position = new Vector3(100, 0, 0);
            game.toolLoadMusicLevel = GameUi.Plain<ToolLoadMusicLevel>("ToolLoadMusicLevel");
            game.uiBossHp = BossHpBar();

            var go = new GameObject("Boss");
            // Inactive while the heart, break effect and empty arrays are wired. Activation then
            // runs the boss's components with every field set, and Init and a frame follow only
            // after that.
            go.SetActive(false);
            var boss = go.AddComponent<BossMain>();
            go.AddComponent<BossSample>();
            GameUi.EmptyColliders(boss);
            GameUi.Set(boss, "otherSpriteRenderer", new SpriteRenderer[0]);
            GameUi.Set(boss, "weaknessPoints", new WeaknessPoint[0]);
            heart = new GameObject("Heart").AddComponent<Heart>();
            heart.transform.SetParent(go.transform);
            heart.shield = new GameObject("Shield");
            heart.downTip = new GameObject("DownTip");
            heart.mask = new GameObject("Mask").AddComponent<SpriteRenderer>();
            heart.maskVirtual = new GameObject("MaskVirtual").AddComponent<SpriteRenderer>();
            var breakEffect = new GameObject("BreakEffect");
            breakEffect.transform.SetParent(go.transform);
            // The break circle draws on a LineRenderer on the same object. The break circle test
            // reads this renderer's points and colours.
            breakEffect.AddComponent<SFCircle>().lineRenderer = breakEffect.AddComponent<LineRenderer>();
            GameUi.Set(boss, "breakEffect", breakEffect);
            GameUi.Set(boss, "breakEffectCountDown", new GameObject("CountDown").AddComponent<SpriteRenderer>());
            go.SetActive(true);
            game.toolLoadMusicLevel.currentBossMain = boss;
            boss.Init();
            Engine.Step();
            return boss;
        }

        // The damage popups: a pool that copies its sample number, placed through the logic camera.
        UIDamageNumber DamageNumbers()
        {
            game.logicCamera = new GameObject("LogicCamera").AddComponent<Camera>();
            var numbers = GameUi.Plain<UIDamageNumber>("UIDamageNumber");
            var sample = new GameObject("Number", typeof(RectTransform));
            // The sample stays inactive, so only its copies are shown as popups.
            sample.SetActive(false);
            var element = numbers.sample = sample.AddComponent<UIDamageNumberElement>();
            element.rectTransform = sample.GetComponent<RectTransform>();
            element.textMesh = sample.AddComponent<TextMeshProUGUI>();
            element.anim = sample.AddComponent<Animator>();
            element.jumpMotion = sample.AddComponent<CommonJumpMotion>();
            numbers.list = new GameObject("List").transform;
            return numbers;
        }

        UIBossHp BossHpBar()
        {
            var barObject = new GameObject("UIBossHp", typeof(RectTransform));
            // Both the bar and its groove start inactive while GameUi.Set fills their fields. Only
            // the bar is switched back on afterwards.
            barObject.SetActive(false);
            var bar = barObject.AddComponent<UIBossHp>();
            var groove = new GameObject("Groove", typeof(RectTransform));
            groove.SetActive(false);
            var g = groove.AddComponent<UIHpGroove>();
            // The groove's three Image fields are set by these field names.
            foreach (var part in new[] { "value", "bg", "outline" })
                GameUi.Set(g, part, new GameObject(part, typeof(RectTransform)).AddComponent<UnityEngine.UI.Image>());
            GameUi.Set(bar, "hpGrooveSimple", groove);
            GameUi.Set(bar, "group", new GameObject("Group", typeof(RectTransform)).transform);
            GameUi.Set(bar, "pointsGroup", new GameObject("Points", typeof(RectTransform)).transform);
            var cover = GameUi.Plain<UICoverAlpha>("Cover");
            cover.canvasGroup = cover.gameObject.AddComponent<CanvasGroup>();
            GameUi.Set(bar, "uiCoverAlpha", cover);
            barObject.SetActive(true);
            return bar;
        }

        // A battle edge as the scene holds it: an OutsideLine with its line renderer coloured in the inspector.
        LineRenderer BattleLine(string name, Color color)
        {
            var go = new GameObject(name);
            go.AddComponent<OutsideLine>();
            var line = new GameObject("Line").AddComponent<LineRenderer>();
            line.transform.SetParent(go.transform);
            // Both ends get the scene colour, since the tests compare startColor against it.
            line.startColor = line.endColor = color;
            return line;
        }
    }
}
