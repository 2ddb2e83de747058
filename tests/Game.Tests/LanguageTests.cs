/*
 * Language tables are built from raw tab-separated text, one row per tag, and fed to a ResDataBase
 * through the Addressables catalogue under the "tLang" label. Lookups then give the text for
 * MyGame's language with key words replaced and coloured. Other tests drive components that choose
 * their text by language when enabled, and the LangToolCollectCreate editor tool, which writes one
 * language file from a folder of story texts. LoadLanguages puts back ResDataBase.isFirstLoad and
 * empties the catalogue after loading, and InProjectFolder puts back the working directory, so
 * tests don't leak that state into each other.
 */
using System;
using System.IO;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.AddressableAssets;
using Xunit;

namespace Game.Tests
{
    public class LanguageTests : EngineFixture
    {
        // A language table as the game ships it: one tab-separated text per language, none for the others.
        static LanguageAssetData Table(string name, string en, string ch)
        {
            var table = ScriptableObject.CreateInstance<LanguageAssetData>();
            table.name = name;
            // A null English text leaves asset_EN unset, as for a table with no English rows at
            // all; the Chinese text is set in every table.
            table.asset_EN = en == null ? null : new TextAsset(en);
            table.asset_CH = new TextAsset(ch);
            return table;
        }

        // MyGame's start (keyword table, then GameKeyWord) and the database loading the "tLang" label through Addressables.
        static ResDataBase LoadLanguages(Language language, string uiEn)
        {
            MyGame m = NewMyGame();
            m.language = language;
            // The key-word table is set and initialised before GameKeyWord.Init, in the same order
            // as MyGame's start, with an English and a Chinese replacement for its one tag.
            m.keyWordAsset = Table("langKeyWords", "[boss]\tVincent", "[boss]\t文森");
            m.keyWordAsset.Init();
            GameKeyWord.Init();

            var db = new GameObject("ResDataBase").AddComponent<ResDataBase>();
            db.gameObjectsRes = new GameObject[0];
            db.effectObjRes = new GameObject[0];
            db.mapZonesRes = new MapZone[0];
            m.resDataBase = db;
            // Cleared before adding, so only this UI table answers the "tLang" label during the
            // load.
            AddressablesCatalog.Clear();
            AddressablesCatalog.Add("tLang", Table("langUI", uiEn, "uiHello\t見 [boss]"));
            bool firstLoad = ResDataBase.isFirstLoad;
            // isFirstLoad is static. It is turned off for this load, and its earlier value is put
            // back in finally even when the load fails.
            ResDataBase.isFirstLoad = false;
            try
            {
                db.AddressableLoad();
                // RunUntil steps the engine until loadingIsDone turns true, with 300 as its limit;
                // the assertion fails if the load never finishes.
                Assert.True(Engine.RunUntil(() => db.loadingIsDone, 300));
            }
            finally
            {
                ResDataBase.isFirstLoad = firstLoad;
                AddressablesCatalog.Clear();
            }
            return db;
        }

        [Fact]
        public void LookupShowsTheTextWithKeyWordsInColour()
        {
            var db = LoadLanguages(Language.EN, "uiHello\tMeet [boss][n]now");

            // Trace: [boss] becomes the English replacement wrapped in the yellow colour tag, and
            // [n] becomes a line break between the two words.
            Assert.Equal("Meet <color=#FFFF77>Vincent</color>\nnow", db.GetLanguageAssetData("langUI", "uiHello"));
        }

        [Fact]
        public void MissingTagShowsTheTagItselfAndLogsAnError()
        {
            var db = LoadLanguages(Language.EN, "uiHello\tMeet [boss]");
            // Looking up an unknown tag returns the tag text unchanged and logs exactly one error.
            var errors = Logged(() => Assert.Equal("uiMissing", db.GetLanguageAssetData("langUI", "uiMissing")), LogType.Error);
            Assert.Single(errors);
        }

        [Fact]
        public void LanguageWithoutATableFallsBackToTraditionalChinese()
        {
            // JP has no text in these tables, so the expected result is the Chinese row with the
            // Chinese key-word replacement.
            var db = LoadLanguages(Language.JP, "uiHello\tMeet [boss]");

            Assert.Equal("見 <color=#FFFF77>文森</color>", db.GetLanguageAssetData("langUI", "uiHello"));
        }

        [Fact]
        public void KeyWordsTableIsReadFromMyGameNotTheDatabase()
        {
            var db = LoadLanguages(Language.EN, "uiHello\tMeet [boss]");

            // The key-word table was never put in the catalogue, yet it answers through the same
            // lookup.
            Assert.Equal("Vincent", db.GetLanguageAssetData("langKeyWords", "[boss]"));
        }

        [Fact]
        public void ANonUiTextWithALanguageFormatStillGetsItsText()
        {
            var db = LoadLanguages(Language.EN, "uiHello\tMeet [boss]");
            db.languageWordFomatAssetData = ScriptableObject.CreateInstance<LanguageWordFomatAssetData>();
            db.languageWordFomatAssetData.languageWordFomats = new[] { new LanguageWordFomat
            {
                // A single format entry for English, so the current language has a format while
                // the label is refreshed.
                languageSettingDatas = new[] { new LanguageSettingData { languages = Language.EN } }
            } };
            var go = new GameObject("Sign");
            // Kept inactive so the components added next don't run Awake before their fields are
            // set; Refresh is then called directly.
            go.SetActive(false);
            var text = go.AddComponent<TMPro.TextMeshPro>();
            var label = go.AddComponent<CommonLanguageTextMesh>();
            label.textMeshPro = text;
            label.contentMatchTag = "uiHello";

            label.Refresh();

            Assert.Equal("Meet <color=#FFFF77>Vincent</color>", text.text);
        }

        [Fact]
        public void TextAssetShownAgainAfterALanguageSwitchIsInTheNewLanguage()
        {
            MyGame m = NewMyGame();
            m.language = Language.EN;
            var go = new GameObject("Credits");
            go.SetActive(false);
            var text = go.AddComponent<TMPro.TextMeshProUGUI>();
            var switcher = go.AddComponent<CommonTextAssetSwitcLang>();
            // Writes a private instance field by reflection, as the scene's saved values would.
            // Only fields declared on CommonTextAssetSwitcLang itself are found this way.
            void Set(string field, object value) =>
                typeof(CommonTextAssetSwitcLang).GetField(field, BindingFlags.Instance | BindingFlags.NonPublic).SetValue(switcher, value);
            Set("textUIMeshPro", text);
            Set("textAssetEN", new TextAsset("Thanks"));
            Set("textAssetCH", new TextAsset("感謝"));
            // Enabling the object while the language is EN is expected to show the English asset.
            go.SetActive(true);
            Assert.Equal("Thanks", text.text);

            // SwitchLangue sets this field and refreshes the pages it knows, not this text, which reloads when shown again.
            m.language = Language.CH;
            go.SetActive(false);
            go.SetActive(true);

            Assert.Equal("感謝", text.text);
        }

        [Fact]
        public void AWordEnemyInKoreanShowsTheEnglishWordAtTheEnglishSize()
        {
            MyGame m = NewMyGame();
            // Korean has no word or collider size of its own here. The English word and the
            // English size (3, 1) are expected, the size arriving as the object's local scale with
            // z at 0.
            m.language = Language.KR;
            var go = new GameObject("WordEnemy");
            go.SetActive(false);
            var text = go.AddComponent<TMPro.TextMeshPro>();
            var coll = go.AddComponent<CapsuleCollider2D>();
            var word = go.AddComponent<EnityWordSupport>();
            void Set(string field, object value) =>
                typeof(EnityWordSupport).GetField(field, BindingFlags.Instance | BindingFlags.NonPublic).SetValue(word, value);
            Set("textMesh", text);
            Set("capsuleColl", coll);
            Set("word_EN", "Fear");
            Set("word_CH", "恐懼");
            Set("coll_EN", new Vector2(3f, 1f));
            Set("coll_CH", new Vector2(2f, 1f));

            go.SetActive(true);

            Assert.Equal("Fear", text.text);
            Assert.Equal(new Vector3(3f, 1f, 0f), coll.transform.localScale);
        }

        // ---- LangToolCollectCreate: the editor tool that gathers story files into one language file ----

        // The tool works on paths relative to the project folder, joined with backslashes.
        const string StoryFolder = "Assets\\Data\\Story\\Chapter01";
        const string OutputFile = "Assets\\Data\\Language\\Story\\langChapter01.txt";

        /// <summary>
        /// The working directory is process-wide. It is switched to dataPath so the relative
        /// backslash paths resolve under it, both folders are created, and the old directory is put
        /// back even if the action throws.
        /// </summary>
        void InProjectFolder(Action action)
        {
            string old = Directory.GetCurrentDirectory();
            Directory.SetCurrentDirectory(dataPath);
            try
            {
                Directory.CreateDirectory(StoryFolder);
                Directory.CreateDirectory("Assets\\Data\\Language\\Story");
                action();
            }
            finally { Directory.SetCurrentDirectory(old); }
        }

        static LangToolCollectCreate NewTool()
        {
            var tool = new GameObject("LangTool").AddComponent<LangToolCollectCreate>();
            // The tool reads the folder named by catchFolderName under the story folder and writes
            // saveFileName plus .txt into the language story folder.
            tool.catchFolderName = "Chapter01";
            tool.saveFileName = "langChapter01";
            return tool;
        }

        [Fact]
        public void OnCreateCollectsEveryStoryLineIntoOneLanguageFile()
        {
            InProjectFolder(() =>
            {
                // Rows without their layout's text column (a name with no line) are skipped.
                File.WriteAllText(StoryFolder + "/s01.txt", "1\tx\tAlice\tHello there\n2\tx\tBob\tHi Alice\n3\tx\tBob\n");
                File.WriteAllText(StoryFolder + "/s02.txt", "DinayaCreSpiritVincent\ta\tb\tc\td\n1\tx\tVincent\tskip\tGood night\n2\tx\tVincent\tskip\n");
                File.WriteAllText(StoryFolder + "/notes.md", "1\tx\tNobody\tnot a story\n");

                // Trace: s01's first two rows give their fourth column, and its third row, with
                // only three columns, is skipped. s02's first row sets a layout whose text is the
                // fifth column, giving one line from the next row and none from the short last
                // row. The .md file gives nothing.
                NewTool().OnCreate();

                // Each output line is the file name without extension, a tab and the text. Lines
                // are sorted before comparing, so the order the files are read in doesn't matter.
                string[] lines = File.ReadAllText(OutputFile).Split('\n').Where(l => l.Length > 0).OrderBy(l => l).ToArray();
                Assert.Equal(new[] { "s01\tHello there", "s01\tHi Alice", "s02\tGood night" }, lines);
            });
        }

        [Fact]
        public void OnCreateWithNamesPutsTheSpeakerFirst()
        {
            InProjectFolder(() =>
            {
                File.WriteAllText(StoryFolder + "/s01.txt", "1\tx\tAlice\tHello there\n");
                var tool = NewTool();
                // With isOutPutName the speaker column comes first, before the file name and the
                // text.
                tool.isOutPutName = true;

                tool.OnCreate();

                Assert.StartsWith("Alice\ts01\tHello there\n", File.ReadAllText(OutputFile));
            });
        }

        [Fact]
        public void OnCreateRefusesWhenTheLanguageFileExists()
        {
            InProjectFolder(() =>
            {
                File.WriteAllText(StoryFolder + "/s01.txt", "1\tx\tAlice\tHello there\n");
                // An existing output file, here edited by hand, must be left exactly as it was.
                File.WriteAllText(OutputFile, "edited by hand");

                NewTool().OnCreate();

                Assert.Equal("edited by hand", File.ReadAllText(OutputFile));
            });
        }
    }
}
