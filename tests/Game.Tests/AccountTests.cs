/*
 * Tests of the player's record and the experience bar, each on a fresh inactive MyGame whose
 * playerAccount is a new PlayerAccount. Levels are put under the "tLevel" label and read through
 * LoadResData. Tests that need the restart page build it on an inactive object and set its private
 * chance count, which changes which options count as met. The numbers fit 999 experience per
 * level: 1500 in total gives level 1 with 501 left, and a gain of 499.5 from zero fills the bar to
 * about half.
 */
using System.Linq;
using System.Reflection;
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

namespace Game.Tests
{
    // The player's record (PlayerAccount): solutions met per level, experience and level, the delete meter; and the
    // result page's experience bar (UIPlayerLevelGet).
    public class AccountTests : GameWorldFixture
    {
        readonly PlayerAccount account;

        public AccountTests()
        {
            NewMyGame();
            // The same account is placed on the singleton, so code that reaches it through
            // MyGame.m changes the object the test reads.
            account = MyGame.m.playerAccount = new PlayerAccount();
        }

        static LevelOption Option(LevelOptionConditionType condition)
        {
            // hasCondition is false only for None, so a None option is met on every win in the
            // test below.
            return new LevelOption { hasCondition = condition != LevelOptionConditionType.None, conditionsType = condition };
        }

        static LevelAssetData Level(int index, bool canFormat = false, params LevelOption[] options)
        {
            var level = NewLevel(index);
            level.isCanFormatLevel = canFormat;
            level.levelOptions = options;
            return level;
        }

        /// <summary>
        /// The page stays on an inactive object so its own start-up code does not run; only its
        /// private chance count is set.
        /// </summary>
        void RestartPage(int chancesLeft)
        {
            var go = new GameObject("UIRestartPage");
            go.SetActive(false);
            MyGame.m.uiRestartPage = go.AddComponent<UIRestartPage>();
            SetField(MyGame.m.uiRestartPage, "chance", chancesLeft);
        }

        [Fact]
        public void AWonBattleKeepsEverySolutionEverMet()
        {
            Catalogue("tLevel", Level(13, false, Option(LevelOptionConditionType.None),
                Option(LevelOptionConditionType.NoContinue), Option(LevelOptionConditionType.HurtLimit)));
            LoadResData();

            // With 3 chances left, None and NoContinue are met; with 2 left, only None is. The
            // record keeps the OR of both calls, {true, true, false}, while the current state
            // reads {true, false, false}; HurtLimit is met by neither.
            RestartPage(chancesLeft: 3);
            account.RefreshPlayerLevelState(13, account.GetLevelOptionState(13));
            RestartPage(chancesLeft: 2);
            account.RefreshPlayerLevelState(13, account.GetLevelOptionState(13));

            Assert.Equal(new[] { true, true, false }, account.GetMatchPlayerLevelState(13).isOptionPass);
            Assert.Equal(new[] { true, false, false }, account.GetLevelOptionState(13));
        }

        [Fact]
        public void OnLevel50TryAgainRetriesWithoutAWarningEvenWithNoPhaseToReturnTo()
        {
            Catalogue("tLang", Lang("langUI"));
            LoadResData();
            NewControls();
            NewSoundManager();
            MyGame.m.currentLevelIndex = 50;
            var tool = MyGame.m.toolLoadMusicLevel = GameUi.Plain<ToolLoadMusicLevel>("ToolLoadMusicLevel");
            var warning = MyGame.m.uiWarningMessage = GameUi.Plain<UIWarningMessage>("UIWarningMessage");
            warning.animator = warning.gameObject.AddComponent<Animator>();
            SetField(warning, "warningContent", new GameObject("Content").AddComponent<TextMeshProUGUI>());
            var go = new GameObject("UIRestartPage");
            go.AddComponent<UICommonSelectManager>();
            var page = MyGame.m.uiRestartPage = go.AddComponent<UIRestartPage>();
            // Three surface options in the order Again, Restart, RunAway; every other option list
            // is empty.
            page.surfaceOptionElements = new[] { "Again", "Restart", "RunAway" }.Select(n => GameUi.Option(n).GetComponent<UICustomOptionElement>()).ToArray();
            page.deepOptionElements = page.spEventOptionElements = page.dramaHardOptions = new UICustomOptionElement[0];
            page.remainImgs = new Image[0];
            page.randomTip = page.remainTextTip = new GameObject("Tip").AddComponent<TextMeshProUGUI>();
            SetField(page, "bar", new GameObject("Bar", typeof(RectTransform)).GetComponent<RectTransform>());
            SetField(page, "barGroups", new GameObject("BarGroups"));
            page.InitOnce();

            // What a lost battle does (ToolLoadMusicLevel.AskContinued), failing before any phase to return to.
            page.Set(-1);
            page.Open();
            page.SwitchState(0);
            page.ShowSelectOption();
            // One frame passes between showing the options and the key press, which is down for a
            // frame and up for the next.
            Engine.Step();
            // Return picks the option in focus; the assertions show it was Again: the tool's
            // wantContinue is set, the Again option is hidden and no warning opened.
            Press(KeyCode.Return);

            // wantContinue is private to ToolLoadMusicLevel, so it is read by reflection.
            Assert.True((bool)typeof(ToolLoadMusicLevel).GetField("wantContinue", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(tool));
            Assert.False(page.surfaceOptionElements[0].gameObject.activeSelf);
            Assert.False(warning.isOpen);
        }

        [Fact]
        public void AnOptionRecordOfTheWrongLengthIsIgnored()
        {
            // Level 5 is in no catalogue. The first call makes a record with two options, and a
            // later array of three is dropped rather than merged, leaving {false, false}.
            account.RefreshPlayerLevelState(5, new[] { false, false });

            account.RefreshPlayerLevelState(5, new[] { true, true, true });

            Assert.Equal(new[] { false, false }, account.GetMatchPlayerLevelState(5).isOptionPass);
        }

        [Theory]
        [InlineData(500f, 0, 500f)]
        [InlineData(1500f, 1, 501f)]
        [InlineData(2500f, 2, 502f)]
        public void TheLevelComesFromTheTotalExperience(float total, int level, float left)
        {
            // The total arrives in two gains to show that they add up. At 999 per level, 1500
            // gives level 1 with 501 left, and 2500 gives level 2 with 2500 − 1998 = 502.
            account.PlayerGetExp(total - 100f);
            account.PlayerGetExp(100f);

            account.PlayerLevelRefresh();

            Assert.Equal(level, account.GetPlayerLevel());
            Assert.Equal(left, account.GetplayerCurrentExp());
        }

        [Fact]
        public void TheDeleteMeterStopsWhenFullAndEmptiesOnUse()
        {
            // 90 + 25 goes past full and the percentage stays at 1; one use empties it to 0.
            account.AddDeleteEnergy(90);
            account.AddDeleteEnergy(25);
            Assert.Equal(1f, account.GetDeleteEnergyPersent());

            account.AddDeleteCost();
            Assert.Equal(0f, account.GetDeleteEnergyPersent());
        }

        [Fact]
        public void OnlyClearedFormattableLevelsCanBeFormatted()
        {
            Catalogue("tLevel", Level(1, canFormat: true), Level(2, canFormat: true), Level(3, canFormat: false));
            LoadResData();
            foreach (int index in new[] { 1, 2, 3 })
            {
                // An empty option array makes a record for the level, which
                // GetMatchPlayerLevelState then returns; level 2 is left uncleared.
                account.RefreshPlayerLevelState(index, new bool[0]);
                account.GetMatchPlayerLevelState(index).isPass = index != 2;
            }

            var states = account.GetCurrentCanFormatPlayerLevelStates();

            // Level 2 is formattable but not cleared, and level 3 is cleared but not formattable,
            // so only level 1 is listed.
            Assert.Equal(new[] { 1 }, states.ConvertAll(s => s.matchLevelIndex));
        }

        [Fact]
        public void TheExperienceBarFillsToTheGainInAboutASecond()
        {
            var page = new GameObject("UIPlayerLevelGet").AddComponent<UIPlayerLevelGet>();
            var bar = new GameObject("expBar", typeof(Image)).GetComponent<Image>();
            var text = new GameObject("level", typeof(TextMeshProUGUI)).GetComponent<TextMeshProUGUI>();
            SetField(page, "expBar", bar);
            SetField(page, "levelTextMesh", text);
            // A frame runs so the page starts before Init and Play.
            Engine.Step();

            // Starts at 0 experience on level 0 and gains 499.5, which is 499.5 / 999 = 0.5 of the
            // level, the bar's final scale.
            page.Init(0f, 0, 499.5f);
            page.Show();
            page.Play();
            // 30 frames, half a second at the 60 frames a second these tests count in, leave the
            // bar between 0.2 and 0.3; it finishes within 40 more.
            Engine.Run(30);
            Assert.False(page.CheckPerformceDone());
            Assert.InRange(bar.rectTransform.localScale.x, 0.2f, 0.3f);

            Assert.True(Engine.RunUntil(page.CheckPerformceDone, 40));
            Assert.InRange(bar.rectTransform.localScale.x, 0.5f, 0.52f);
            Assert.StartsWith(" 5", text.text);
        }

        [Fact]
        public void TheExperienceBarEndsAtOnceWhenNothingWasGained()
        {
            var page = new GameObject("UIPlayerLevelGet").AddComponent<UIPlayerLevelGet>();
            SetField(page, "expBar", new GameObject("expBar", typeof(Image)).GetComponent<Image>());
            SetField(page, "levelTextMesh", new GameObject("level", typeof(TextMeshProUGUI)).GetComponent<TextMeshProUGUI>());
            Engine.Step();

            // With no gain, the performance is done within 5 frames.
            page.Init(0f, 0, 0f);
            page.Show();
            page.Play();

            Assert.True(Engine.RunUntil(page.CheckPerformceDone, 5));
        }
    }
}
