/*
 * Each test starts from a MyGame whose key-word table holds two tags, keyboard controls, and five
 * UI lines catalogued under "tLang". The resource data is then loaded, and the key-word table and
 * GameKeyWord are set up for a keyboard before any line is read. Lines come back through
 * ResDataBase.GetLanguageAssetData, so each assertion sees the finished text a label would get.
 * Tests that need buttons call InitByController again, and the colour tests change MyGame's
 * colour-blind and story settings just before the lookup.
 */
using InControl;
using Xunit;

namespace Game.Tests
{
    // Key-word replacement (GameKeyWord) in every line the game shows: the key-word table, the player's keys or
    // buttons, colour markers and colour-blind colours.
    public class KeyWordTests : GameWorldFixture
    {
        /// <summary>
        /// Opening tag the tests expect around each replaced key word and around the player's key
        /// when colouring is allowed; each coloured word is closed by &lt;/color&gt;.
        /// </summary>
        const string Yellow = "<color=#FFFF77>";

        public KeyWordTests()
        {
            NewMyGame().keyWordAsset = Lang("langKeyWords", "[Fe]\tFei", "[data]\tData");
            NewControls();
            Catalogue("tLang", Lang("langUI",
                "uiTalkDash\t[Fe] takes [data] with [sPressDash].[n]Go!",
                "uiTalkPlain\t[noYellow][Fe] takes [data].",
                "uiTalkSpace\t[Fe][space] takes [data].",
                "uiTalkColor\t<color=#79f6ff>[Fe]</color>",
                "uiTalkEnter\tPress [sPressEnter]"));
            LoadResData();
            // The table's Init runs before GameKeyWord.Init, and both run after LoadResData.
            // InitByController(false, Unknown) then gives keyboard names, so [sPressEnter] reads
            // ENTER unless a test changes the device.
            MyGame.m.keyWordAsset.Init();
            GameKeyWord.Init();
            GameKeyWord.InitByController(false, InputDeviceStyle.Unknown);
        }

        static string Line(string tag, bool isCanYellow = true)
        {
            return MyGame.m.resDataBase.GetLanguageAssetData("langUI", tag, isCanYellow);
        }

        [Fact]
        public void ALineShowsKeyWordsInYellowAndThePlayersKey()
        {
            // Trace: [Fe] becomes Fei and [data] becomes Data. [sPressDash] becomes the keyboard
            // key shown as [F], and [n] becomes a line break. Each of the three replacements is
            // wrapped in the yellow tag.
            Assert.Equal(Yellow + "Fei</color> takes " + Yellow + "Data</color> with " + Yellow + "[F]</color>.\nGo!", Line("uiTalkDash"));
        }

        [Theory]
        [InlineData("uiTalkPlain", true)]
        [InlineData("uiTalkSpace", true)]
        [InlineData("uiTalkDash", false)]
        public void MarkedOrUncolouredLinesGetPlainKeyWords(string tag, bool isCanYellow)
        {
            string line = Line(tag, isCanYellow);

            Assert.DoesNotContain("<color", line);
            // The keyboard key keeps its brackets as [F], so it is removed before checking that no
            // tag was left unreplaced.
            Assert.DoesNotContain("[", line.Replace("[F]", ""));
            // [noYellow] and [space] leave no text of their own behind, so both marked lines start
            // the same way.
            Assert.StartsWith("Fei takes Data", line);
        }

        [Theory]
        [InlineData(false, InputDeviceStyle.Unknown, "Press ENTER")]
        [InlineData(true, InputDeviceStyle.PlayStation4, "Press <sprite name=button_psDown>")]
        [InlineData(true, InputDeviceStyle.Unknown, "Press <sprite name=button_XBoxDown>")]
        [InlineData(true, InputDeviceStyle.NintendoSwitch, "Press <sprite name=button_XBoxRight>")]
        public void TheButtonTagsFollowTheDeviceInUse(bool isController, InputDeviceStyle style, string expected)
        {
            GameKeyWord.InitByController(isController, style);

            Assert.Equal(expected, Line("uiTalkEnter", false));
        }

        [Fact]
        public void RebuildingTheKeyWordTableKeepsTheButtonTags()
        {
            GameKeyWord.InitByController(true, InputDeviceStyle.PlayStation4);

            GameKeyWord.Init();
            GameKeyWord.ControllerTagRefresh();

            Assert.Equal("Press <sprite name=button_psDown>", Line("uiTalkEnter", false));
        }

        [Theory]
        [InlineData(ColorBlindMode.Deuteranopia, false, "#0073ff")]
        [InlineData(ColorBlindMode.Tritanopia, false, "#00f0ff")]
        [InlineData(ColorBlindMode.Deuteranopia, true, "#79f6ff")]
        [InlineData(ColorBlindMode.ColorIncrease, false, "#79f6ff")]
        public void ColourBlindModesSwapTheTextColoursOutsideTheStory(ColorBlindMode mode, bool isStoryMode, string colour)
        {
            // Expected: Deuteranopia and Tritanopia swap the line's own colour only outside story
            // mode, and ColorIncrease leaves it as written.
            MyGame.m.supportSettingColorBlind = mode;
            MyGame.m.isStoryMode = isStoryMode;

            Assert.Equal("<color=" + colour + ">Fei</color>", Line("uiTalkColor", false));
        }
    }
}
