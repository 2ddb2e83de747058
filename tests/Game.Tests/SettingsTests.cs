/*
 * Checks that a rebound key survives a save and reload, that an unreadable key file falls back to
 * defaults and is rewritten, that skin refreshes with nothing unlocked leave the title background
 * tag alone, and that colour-blind modes recolour sprites and battle text and then undo it. The
 * key tests share StartSession, and the key file lives in the per-test temp folder that the base
 * fixture sets as the persistent data path.
 */
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
    public class SettingsTests : EngineFixture
    {
        /// <summary>
        /// LoadKeyCode reads this file and SaveKeyCode writes it, under the fresh data path of each
        /// test.
        /// </summary>
        const string KeyFile = "evtadexKeySetting.txt";

        // A session: the settings page (its Awake, which builds the page, not run) and the controls, whose Start sets the default bindings.
        static UIGameSetting StartSession()
        {
            // A second call in one test reuses MyGame.m, adding a new page to the same object and
            // overwriting game.uiGameSetting.
            MyGame game = MyGame.m ?? NewMyGame();
            game.uiGameSetting = game.gameObject.AddComponent<UIGameSetting>();
            new GameObject("MyControll").AddComponent<MyControll>();
            // One step runs the controls' Start, so the defaults are in place before the caller
            // loads any saved keys over them.
            Engine.Step();
            return game.uiGameSetting;
        }

        [Fact]
        public void ReboundKeyIsSavedAndTakesEffectInTheNextSession()
        {
            UIGameSetting page = StartSession();
            page.LoadKeyCode();
            // Rebinding waits for a held key, and G is held for exactly one step.
            MyControll.m.ChangeKeyCode(BtnKey.Dash, null);
            Input.SetKey(KeyCode.G, true);
            Engine.Step();
            Input.SetKey(KeyCode.G, false);
            // Right after the press, this session's map still reads F for Dash, so G is only
            // proven through the saved file in the next session.
            Assert.Equal(KeyCode.F, MyControll.m.keyValuePairs[BtnKey.Dash]);
            page.SaveKeyCode();

            StartSession().LoadKeyCode();

            // F stays held while G is checked, so the true result comes from G being bound, not
            // from F being released.
            Input.SetKey(KeyCode.F, true);
            Assert.False(MyControll.m.ClickButton(BtnKey.Dash));
            Input.SetKey(KeyCode.G, true);
            Assert.True(MyControll.m.ClickButton(BtnKey.Dash));
            // The keyboard rebind leaves the pad binding for Dash at its default.
            Assert.Equal(InControl.InputControlType.RightBumper, MyControll.m.gamePadValuePairs[BtnKey.Dash]);
        }

        [Fact]
        public void UnreadableKeyFileFallsBackToDefaultsAndIsRewritten()
        {
            // The malformed JSON is written before the session starts, so LoadKeyCode meets it on
            // its first read.
            File.WriteAllText(Path.Combine(dataPath, KeyFile), "{ not json");

            StartSession().LoadKeyCode();

            Assert.Equal(KeyCode.F, MyControll.m.keyValuePairs[BtnKey.Dash]);
            JsonKeySetting saved = JsonUtility.FromJson<JsonKeySetting>(File.ReadAllText(Path.Combine(dataPath, KeyFile)));
            // Called before the dictionaries are read from the parsed setting.
            saved.JsonDictionaryCovert();
            Assert.Equal(KeyCode.Return, saved.keyValuePairs[BtnKey.Enter]);
            Assert.Equal(InControl.InputControlType.Action4, saved.gamePadValuePairs[BtnKey.Enter]);
        }

        [Fact]
        public void SkinRowsWithNothingUnlockedLeaveTheSettingsAsTheyAre()
        {
            MyGame game = NewMyGame();
            game.resDataBase = GameUi.Plain<ResDataBase>("ResDataBase");
            // A fresh achievement manager, so no skin is unlocked.
            game.achievementManager = new AchievementManager();
            game.supportSettingTittleBgTag = "bgOrigin";
            UIGameSetting page = game.uiGameSetting = game.gameObject.AddComponent<UIGameSetting>();
            page.uiCommonSelectSkinManager = new GameObject("SkinPage").AddComponent<UICommonSelectManager>();
            page.uiCommonSelectSkinManager.currentUICustomOptionElements = new[] { "settingOptionTittleBG", "settingOptionSnakeSkin", "settingOptionFe" }
                .Select(tag => { var e = GameUi.Option(tag).GetComponent<UICustomOptionElement>(); e.buttonTag = tag; return e; }).ToArray();

            // All three refreshes run over rows carrying the tags the page looks for, and the
            // title tag must keep the value set above.
            page.RefreshTittleBGValue();
            page.RefreshMainSkinValue();
            page.RefreshGirlSkinValue();

            Assert.Equal("bgOrigin", game.supportSettingTittleBgTag);
        }

        [Fact]
        public void TurningColourBlindModeOffGivesARecolouredSpriteItsOwnColourBack()
        {
            MyGame game = NewMyGame();
            var sprite = new GameObject("Orb").AddComponent<SpriteRenderer>();
            sprite.color = new Color(0.2f, 0.4f, 1f);
            var modify = sprite.gameObject.AddComponent<ColorblindColorModify>();
            modify.originColorType = ColorBlindColor.Blue;
            // The lists the component reads are set as the inspector would set them, and only the
            // sprite list has an entry.
            BattleRig.Wire(modify, "spriteRenderers", new[] { sprite });
            BattleRig.Wire(modify, "particleSystems", new ParticleSystem[0]);
            BattleRig.Wire(modify, "particleSystemsDark", new ParticleSystem[0]);
            BattleRig.Wire(modify, "lineRenderers", new LineRenderer[0]);
            BattleRig.Wire(modify, "meshRenders", new MeshRenderer[0]);

            game.supportSettingColorBlind = ColorBlindMode.Protanopia;
            // One step lets the component see the mode change and recolour the sprite.
            Engine.Step();
            Assert.Equal(GameCommonColor.cbBlueProtan, sprite.color);
            game.supportSettingColorBlind = ColorBlindMode.NormalVision;
            Engine.Step();

            // The expected colour is the one the sprite had before the component was added.
            Assert.Equal(new Color(0.2f, 0.4f, 1f), sprite.color);
        }

        /// <summary>
        /// NormalVision and ColorIncrease keep both text colours, the three colour-blind modes swap
        /// both, and story mode keeps them even under Tritanopia.
        /// </summary>
        [Theory]
        [InlineData(ColorBlindMode.NormalVision, false, "<color=#79f6ff>Dash</color> <color=#ffc700>Item</color>")]
        [InlineData(ColorBlindMode.ColorIncrease, false, "<color=#79f6ff>Dash</color> <color=#ffc700>Item</color>")]
        [InlineData(ColorBlindMode.Deuteranopia, false, "<color=#0073ff>Dash</color> <color=#ffff00>Item</color>")]
        [InlineData(ColorBlindMode.Protanopia, false, "<color=#0079ff>Dash</color> <color=#ffff00>Item</color>")]
        [InlineData(ColorBlindMode.Tritanopia, false, "<color=#00f0ff>Dash</color> <color=#ffff00>Item</color>")]
        [InlineData(ColorBlindMode.Tritanopia, true, "<color=#79f6ff>Dash</color> <color=#ffc700>Item</color>")]
        public void ColourBlindModeSwapsTheBattleTextColours(ColorBlindMode mode, bool storyMode, string shown)
        {
            MyGame game = NewMyGame();
            game.supportSettingColorBlind = mode;
            game.isStoryMode = storyMode;

            Assert.Equal(shown, GameKeyWord.KeyTagCoverted("<color=#79f6ff>Dash</color> <color=#ffc700>Item</color>"));
        }
    }
}
