/*
 * Checks StoryEventManager: event tags go into the ready queue or straight into RefreshCounter,
 * counters count up to an event's needCount, and the event's command fires when the count is met.
 * The constructor swaps the tutorial and phone-page callbacks for recorders, so tests count calls
 * instead of opening UI. Other tests cover back-to-map arguments, lose-line rotation, the level
 * page of an unplayed level, task display on the map compass, and the good-end flag.
 */
using System.Collections.Generic;
using System.Linq;
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

namespace Game.Tests
{
    public class StoryTests : GameWorldFixture
    {
        readonly StoryEventManager story;
        readonly List<int> tutorials = new List<int>();
        int phonePages;

        public StoryTests()
        {
            // Story mode is on, which the queued events need before they fire.
            NewMyGame().isStoryMode = true;
            NewControls();
            // The menu and level page start on inactive objects, so they are present but closed.
            MyGame.m.uiInGameMenu = Closed<UIInGameMenu>();
            MyGame.m.uiLevelPage = Closed<UILevelPage>();
            story = MyGame.m.storyEventManager = new GameObject("StoryEventManager").AddComponent<StoryEventManager>();
            // Recorders replace the real actions: tutorial numbers are listed, and phone pages are
            // counted.
            story.TriggerTutorial = i => tutorials.Add(i);
            story.TriggerPhoneLevelPage = () => phonePages++;
        }

        static T Closed<T>() where T : Component
        {
            var go = new GameObject(typeof(T).Name);
            go.SetActive(false);
            return go.AddComponent<T>();
        }

        /// <summary>
        /// Events default to needing one count and to firing only once.
        /// </summary>
        static EventAssetData Event(string name, TalkCommandType command, int needCount = 1, bool isRepeat = false)
        {
            var e = Asset<EventAssetData>(name);
            e.talkCommandType = command;
            e.needCount = needCount;
            e.isRepeat = isRepeat;
            return e;
        }

        void Load(params EventAssetData[] events)
        {
            Catalogue("tEvent", events);
            LoadResData();
            // Init runs after LoadResData, so the catalogued events are loaded when it runs.
            story.Init();
        }

        [Fact]
        public void AQueuedEventFiresInStoryModeOnceItsCountIsMet()
        {
            Load(Event("evtTutorialDash", TalkCommandType.TriggerTutorial, needCount: 2));

            // A tag's text after the comma is passed on, here 3 to the tutorial. With needCount 2,
            // the first queued tag only counts, and the second fires and marks the event done.
            story.AddEventToReadyToList(new[] { "evtTutorialDash,3" });
            Engine.Step();
            Assert.Empty(tutorials);

            story.AddEventToReadyToList(new[] { "evtTutorialDash,3" });
            Engine.Step();
            Assert.Equal(new[] { 3 }, tutorials);
            Assert.True(story.CheckTriggerHasDone("evtTutorialDash"));
        }

        [Fact]
        public void TheQueueWaitsWhileTheMenuIsOpen()
        {
            Load(Event("evtPhone", TalkCommandType.TriggerPhoneLevelPage));
            // While the in-game menu is open, queued events wait. Three steps pass with no page,
            // and the first step after closing fires it.
            MyGame.m.uiInGameMenu.isOpen = true;

            story.AddEventToReadyToList(new[] { "evtPhone" });
            Engine.Run(3);
            Assert.Equal(0, phonePages);

            MyGame.m.uiInGameMenu.isOpen = false;
            Engine.Step();
            Assert.Equal(1, phonePages);
        }

        [Theory]
        [InlineData(false, 1)]
        [InlineData(true, 2)]
        public void ADoneEventFiresAgainOnlyIfRepeatable(bool isRepeat, int expected)
        {
            Load(Event("evtPhone", TalkCommandType.TriggerPhoneLevelPage, isRepeat: isRepeat));

            // The same tag is refreshed twice. A one-shot event fires once and then can no longer
            // trigger, while a repeatable one fires both times and stays triggerable.
            story.RefreshCounter(new[] { "evtPhone" });
            story.RefreshCounter(new[] { "evtPhone" });

            Assert.Equal(expected, phonePages);
            Assert.Equal(isRepeat, story.CheckCanTrigger("evtPhone"));
        }

        [Fact]
        public void PassingTheCounterFiresOnlyEventsThatNeedNoCount()
        {
            Load(Event("evtCounted", TalkCommandType.TriggerPhoneLevelPage, needCount: 1),
                 Event("evtFree", TalkCommandType.TriggerTutorial, needCount: 0));

            // With isPassCounter, the event needing a count neither fires nor counts, and the
            // event needing none fires with its argument 5.
            story.RefreshCounter(new[] { "evtCounted", "evtFree,5" }, isPassCounter: true);

            Assert.Equal(0, phonePages);
            Assert.Equal(0, story.GetEventTriggerCounter("evtCounted").count);
            Assert.Equal(new[] { 5 }, tutorials);
        }

        [Fact]
        public void AConditionalEventRunsItsListOnlyAfterTheCheckedEvent()
        {
            var conditional = Event("evtIfMet", TalkCommandType.TriggerEventByCondition, isRepeat: true);
            // The conditional event checks evtMet's counter. The tags after its name are the list
            // it runs, here evtPhone.
            conditional.checkCounterName = new[] { "evtMet" };
            Load(conditional, Event("evtMet", TalkCommandType.None), Event("evtPhone", TalkCommandType.TriggerPhoneLevelPage, isRepeat: true));

            // Before evtMet has been counted, the conditional runs nothing. After one evtMet, the
            // same tag opens the phone page.
            story.RefreshCounter(new[] { "evtIfMet,evtPhone" });
            Assert.Equal(0, phonePages);

            story.RefreshCounter(new[] { "evtMet" });
            story.RefreshCounter(new[] { "evtIfMet,evtPhone" });
            Assert.Equal(1, phonePages);
        }

        [Fact]
        public void AResetCommandLetsAFinishedEventFireAgain()
        {
            Load(Event("evtPhone", TalkCommandType.TriggerPhoneLevelPage),
                 Event("evtReset", TalkCommandType.ResetEventTriggerCounter, isRepeat: true));

            story.RefreshCounter(new[] { "evtPhone" });
            // The reset command takes evtPhone as its target. The one-shot evtPhone then fires
            // again, for 2 pages in all.
            story.RefreshCounter(new[] { "evtReset,evtPhone" });
            story.RefreshCounter(new[] { "evtPhone" });

            Assert.Equal(2, phonePages);
        }

        [Theory]
        [InlineData("evtBack", 4, true, false)]
        [InlineData("evtBack,2", 2, true, false)]
        [InlineData("evtBack,3,0,1", 3, false, true)]
        public void BackToMapTakesItsPhaseFromTheTagOrTheAsset(string tag, int phase, bool flash, bool bornAtPlayer)
        {
            var back = Event("evtBack", TalkCommandType.TriggerBackToMap);
            // gotoPhase 4 is used when the tag gives no phase. Case by case: "evtBack" gives phase
            // 4 with flash on and not born at the player; "evtBack,2" gives phase 2;
            // "evtBack,3,0,1" gives phase 3, with 0 turning flash off and 1 setting born at the
            // player.
            back.gotoPhase = 4;
            Load(back);
            var calls = new List<(int, bool, bool)>();
            story.TriggerBackToMap = (p, f, b) => calls.Add((p, f, b));

            story.RefreshCounter(new[] { tag });

            Assert.Equal(new[] { (phase, flash, bornAtPlayer) }, calls);
        }

        [Fact]
        public void AnUnknownTagIsReportedAndChangesNothing()
        {
            Load(Event("evtPhone", TalkCommandType.TriggerPhoneLevelPage));

            // Exactly one error mentions "evtMissing", and evtPhone's counter stays at 0.
            story.RefreshCounter(new[] { "evtMissing", "none", "" });

            Assert.Single(errors, e => e.Contains("evtMissing"));
            Assert.Equal(0, story.GetEventTriggerCounter("evtPhone").count);
        }

        [Fact]
        public void TheLoseLineRotatesToTheLeastHeardLine()
        {
            var lose = Event("evtFeLose", TalkCommandType.FeTalkWhenLose, isRepeat: true);
            // Five lines with their own repeatable events, so each line's counter shows how often
            // it has played.
            lose.tagNameAboutFeLose = new[] { "feLine0", "feLine1", "feLine2", "feLine3", "feLine4" };
            var lines = new List<EventAssetData> { lose };
            foreach (var name in lose.tagNameAboutFeLose) lines.Add(Event(name, TalkCommandType.None, isRepeat: true));
            Load(lines.ToArray());
            // The player's bag, stand and account are set before the lose command runs.
            MyGame.m.myEquipBag = new MyEquipBag();
            var standObject = new GameObject("Stand");
            standObject.SetActive(false);
            MyGame.m.stand = standObject.AddComponent<Stand>();
            MyGame.m.playerAccount = new PlayerAccount();

            // A free equipment slot picks line 0 while it has been heard no more than the others.
            story.RefreshCounter(new[] { "evtFeLose" });
            Assert.Equal(1, story.GetEventTriggerCounter("feLine0").count);

            // Now line 0 has been heard more than lines 1..4, so the least heard one, line 1, plays instead.
            story.RefreshCounter(new[] { "evtFeLose" });
            Assert.Equal(1, story.GetEventTriggerCounter("feLine0").count);
            Assert.Equal(1, story.GetEventTriggerCounter("feLine1").count);
        }

        [Fact]
        public void ALevelNeverPlayedOpensWithItsOptionsBlockedAndDescribesItsCoreHack()
        {
            var level = NewLevel(7);
            // Level 7 has three options and has never been played.
            level.levelOptions = new[] { OptionName.Hack, OptionName.CoreHack, OptionName.Back }
                .Select(o => new LevelOption { optionName = o }).ToArray();
            level.inBattleTextAsset = new TextAsset("ans\tA\nans\tB\nans\tC") { name = "Text7" };
            Catalogue("tLevel", level);
            LoadResData();
            NewSoundManager();
            MyGame.m.playerAccount = new PlayerAccount();
            var page = MyGame.m.uiLevelPage;
            // Builds a select menu under the page with the given options and stores it in the page
            // field of the same name. The main menu has two options; the sub and core-hack menus
            // start empty.
            UICommonSelectManager Menu(string name, params string[] options)
            {
                var menu = new GameObject(name).AddComponent<UICommonSelectManager>();
                menu.transform.SetParent(page.transform);
                menu.currentUICustomOptionElements = options.Select(o => GameUi.Option(o).GetComponent<UICustomOptionElement>()).ToArray();
                SetField(page, name, menu);
                return menu;
            }
            Menu("uiCommonSelectManagerMain", "enter", "leave");
            var sub = Menu("uiCommonSelectManagerSub");
            Menu("uiCommonSelectManagerCoreHack");
            SetField(page, "sample", GameUi.Option("sample").GetComponent<UICustomOptionElement>());
            SetField(page, "sampleLong", GameUi.Option("sampleLong").GetComponent<UICustomOptionElement>());
            page.descriptionTextMesh = new GameObject("description").AddComponent<TextMeshProUGUI>();
            page.contentTextMesh = new GameObject("content").AddComponent<TextMeshProUGUI>();
            var talker = new GameObject("coreTalker", typeof(TextMeshProUGUI)).AddComponent<CommonTalker>();
            // The talker's animator player comes from the Febucci text animator library.
            talker.talk = talker.gameObject.AddComponent<Febucci.UI.TextAnimatorPlayer>();
            SetField(page, "coreTalker", talker);
            // The page is activated and stepped once before OpenPage.
            page.gameObject.SetActive(true);
            Engine.Step();

            page.OpenPage(7, "evtLevel7", null, null);
            Engine.Step();

            // OpenPage fills the sub menu with the level's three options. Because the level was
            // never played, every option's text uses the block colour.
            Assert.Equal(3, sub.GetOptionsCount());
            Assert.All(sub.currentUICustomOptionElements, o => Assert.Equal(GameCommonColor.selectBlockColor, o.textMesh.color));
            // Return leads to the option descriptions. The description shows one text, and after
            // the Down arrow it shows the next option's.
            Press(KeyCode.Return);
            Assert.Equal("再次入侵這個程式", page.descriptionTextMesh.text);
            Press(KeyCode.DownArrow);
            Assert.Equal("深度入侵", page.descriptionTextMesh.text);
        }

        UIMapCompass Compass()
        {
            // The task element prefab: a text child and an Animator on the sample itself.
            var sample = Prefab("task", typeof(RectTransform), typeof(UIMapCompassElement));
            var element = sample.GetComponent<UIMapCompassElement>();
            element.textMesh = new GameObject("text", typeof(RectTransform), typeof(TextMeshProUGUI)).GetComponent<TextMeshProUGUI>();
            element.textMesh.transform.SetParent(sample.transform);
            element.animator = sample.AddComponent<Animator>();
            var go = new GameObject("UIMapCompass", typeof(RectTransform));
            // The compass stays inactive while its private fields are set, and is activated once
            // they are in place.
            go.SetActive(false);
            var compass = MyGame.m.uiMapCompass = go.AddComponent<UIMapCompass>();
            SetField(compass, "sample", sample);
            SetField(compass, "group", go.transform);
            var performance = new GameObject("complete", typeof(RectTransform), typeof(Image));
            SetField(compass, "completePerformce", performance);
            SetField(compass, "completePerformceImage", performance.GetComponent<Image>());
            compass.uiMessageCallTip = new GameObject("tip");
            go.SetActive(true);
            // A camera tagged MainCamera and an inactive stand are created before the compass is
            // used.
            new GameObject("Main Camera", typeof(Camera)).tag = "MainCamera";
            var standObject = new GameObject("Stand");
            standObject.SetActive(false);
            MyGame.m.stand = standObject.AddComponent<Stand>();
            return compass;
        }

        [Fact]
        public void ATaskShowsItsEventsCountAndFollowsIt()
        {
            var collect = Event("evtCollectData", TalkCommandType.TriggerPhoneLevelPage, needCount: 3);
            // The task's display key is looked up in langTask, and the event's count and needCount
            // are appended as "(0/3)".
            collect.taskDisplayTagName = "taskCollect";
            Catalogue("tLang", Lang("langTask", "taskCollect\tCollect the data"));
            Load(Event("evtNewTask", TalkCommandType.RefreshTask), collect);
            var compass = Compass();
            Engine.Step();

            // RefreshTask registers evtCollectData as the task. The text is already set before any
            // step.
            story.RefreshCounter(new[] { "evtNewTask,evtCollectData" });
            var text = compass.GetComponentInChildren<UIMapCompassElement>().textMesh;
            Assert.Equal("Collect the data (0/3)", text.text);

            // Counting the event updates the display to "(1/3)" only after a step, and the compass
            // then reports evtCollectData as its current event.
            story.RefreshCounter(new[] { "evtCollectData" });
            Engine.Step();
            Assert.Equal("Collect the data (1/3)", text.text);
            Assert.Equal("evtCollectData", compass.GetCurrentEventTag());
        }
    

        [Fact]
        public void TheGoodEndMarksTheStoryClearedForTheUnlocks()
        {
            // An unlock asset is catalogued before the story loads.
            Catalogue("tUnlock", Asset<UnlockItemAssetData>("skinSnakeA"));
            Load(Event("evtGoodEnd", TalkCommandType.DramaSpControl, needCount: 0));
            MyGame.m.achievementManager = new AchievementManager();
            // isClearTheGame is static, so the test first confirms it starts false.
            Assert.False(AchievementManager.isClearTheGame);

            // The DramaSpControl event needs no count. Its "GoodEnd" argument sets the static
            // cleared flag.
            story.RefreshCounter(new[] { "evtGoodEnd,GoodEnd" });

            Assert.True(AchievementManager.isClearTheGame);
        }
    }
}
