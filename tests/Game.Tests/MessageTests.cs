/*
 * Story-mode tests of the message page and talk backlog. The constructor builds MyGame with
 * keyboard controls, a database with an empty UI table, a StoryEventManager, and a UIMessageCall
 * page whose entries appear under a Layout transform. Events registers event assets through
 * ResDataBase's private init, then initialises the story manager and the page in that order.
 * Commands run through StoryEventManager.RefreshCounter with comma-separated strings, keys are
 * pressed one engine step at a time, and results are read from the active entries under the
 * layout. GameUi builds the shared UI pieces, and Dispose puts back the statics they change before
 * the fixture's own Dispose.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using TMPro;
using UnityEngine;
using Xunit;
using Object = UnityEngine.Object;

namespace Game.Tests
{
    public class MessageTests : EngineFixture, IDisposable
    {
        readonly MyGame game;
        readonly StoryEventManager story;
        readonly UIMessageCall call;
        readonly Transform layout;

        public MessageTests()
        {
            game = NewMyGame();
            // Story mode is on for every test here, which the compass tip test needs.
            game.isStoryMode = true;
            game.myMusicLineManager = game.gameObject.AddComponent<MusicLineManager>();
            GameUi.Controls();
            game.resDataBase = GameUi.Plain<ResDataBase>("ResDataBase");
            // An empty langUI table, so UI tags read as themselves.
            GameUi.AddLanguage(game.resDataBase, "langUI");
            story = game.storyEventManager = new GameObject("StoryEventManager").AddComponent<StoryEventManager>();
            game.uiMapCompass = GameUi.Plain<UIMapCompass>("UIMapCompass");
            game.uiCommonFrameBg = GameUi.FrameBg();
            game.uiButtonActionTipBar = GameUi.TipBar(3);

            var page = new GameObject("UIMessageCall");
            call = game.uiMessageCall = page.AddComponent<UIMessageCall>();
            // The select manager starts with no options of its own.
            call.uiCommonSelectManager = page.AddComponent<UICommonSelectManager>();
            call.uiCommonSelectManager.currentUICustomOptionElements = new UICustomOptionElement[0];
            // Listed and NewMarks read the page's entries as the children of this transform.
            layout = call.layout = new GameObject("Layout").transform;
            layout.SetParent(page.transform);
            // The sample has a text and a NewMark object, the two parts the tests read from each
            // entry under layout.
            call.sample = GameUi.Option("Sample");
            // One step so the components added above finish their start-up before any test runs.
            Engine.Step();
        }

        void IDisposable.Dispose()
        {
            // Statics go back first, then the fixture's own Dispose runs.
            GameUi.PutStaticsBack();
            Dispose();
        }

        /// <summary>
        /// A message event. Its displayName, "name of " plus the tag, is the text the page shows,
        /// so tests compare against that; the class defaults to Fe.
        /// </summary>
        EventAssetData Message(string tag, MessageClass messageClass = MessageClass.Fe)
        {
            var e = ScriptableObject.CreateInstance<EventAssetData>();
            e.name = e.tagEventName = tag;
            e.isMessage = true;
            e.messageClass = messageClass;
            e.displayName = "name of " + tag;
            return e;
        }

        /// <summary>
        /// An event that runs a talk command; the RefreshCounter string supplies its arguments
        /// after the first comma.
        /// </summary>
        EventAssetData Command(string tag, TalkCommandType type)
        {
            var e = ScriptableObject.CreateInstance<EventAssetData>();
            e.name = e.tagEventName = tag;
            e.talkCommandType = type;
            return e;
        }

        void Events(params EventAssetData[] events)
        {
            // The events go in as a List<Object> through the private EventAssetDatasInit. The
            // story manager is initialised after that and the page last, the order every test here
            // uses.
            typeof(ResDataBase).GetMethod("EventAssetDatasInit", BindingFlags.NonPublic | BindingFlags.Instance)
                .Invoke(game.resDataBase, new object[] { events.Cast<Object>().ToList() });
            story.Init();
            call.InitOnce();
        }

        string[] Listed()
        {
            // Only active entries count, in child order, so hidden entries don't appear.
            return layout.Cast<Transform>().Where(t => t.gameObject.activeSelf)
                .Select(t => t.GetComponent<UICustomOptionElement>().textMesh.text).ToArray();
        }

        [Fact]
        public void AddMessageCommandListsTheMessageOnThePhonePage()
        {
            Events(Command("cmd_add", TalkCommandType.AddMessage), Message("msg_a"), Message("msg_b"));

            // The first field names the command event and the rest are its arguments: two messages
            // added in that order.
            story.RefreshCounter(new[] { "cmd_add,msg_a,msg_b" });
            call.Open();

            Assert.Equal(new[] { "name of msg_a", "name of msg_b" }, Listed());
        }

        [Fact]
        public void MessagesAreSavedByTagAndLoadBackMarkedNewUntilTheirTalkRan()
        {
            Events(Message("msg_a"), Message("msg_b"));
            // msg_b is added before msg_a, and the save is expected to keep that order rather than
            // sort the tags.
            call.AddOption(game.resDataBase.GetEventAssetData("msg_b"));
            call.AddOption(game.resDataBase.GetEventAssetData("msg_a"));
            // msg_b's counter marks its talk as already run, so after the load msg_b comes back
            // read and msg_a new.
            story.GetEventTriggerCounter("msg_b").hasMessageCall = true;
            var json = SaveWorld();

            json.SaveJson();
            call.ClearAllMessage();                     // a new start of the game, then the load:
            story.Init();
            var saved = json.LoadJsonObject(0);         // what LoadJson reads before the zone loads,
            // Reload on the saved object, then the two private fields are set as LoadJson would
            // leave them, so LoadTriggerCounters applies this object.
            saved.Reload();
            GameUi.Set(json, "loaddingInJsonObject", saved);
            GameUi.Set(json, "isCanLoad", true);
            json.LoadTriggerCounters();                 // and what the zone loader then applies
            call.Open();

            Assert.Equal(new[] { "msg_b", "msg_a" }, saved.messageCallEventAssetTagNames);
            Assert.Equal(new[] { "name of msg_b", "name of msg_a" }, Listed());
            // Marks follow the listed order: msg_b read (false), msg_a new (true).
            Assert.Equal(new[] { false, true }, NewMarks());
            Assert.True(call.IsHasNewMessage());
        }

        [Fact]
        public void ANewMessageLightsTheCompassTipAndBeepsASecondLater()
        {
            Events(Command("cmd_add", TalkCommandType.AddMessage), Message("msg_a"));
            // The compass is built before the command so its tip exists when the message arrives.
            var tip = CompassTip();
            // The only source of the sound manager, with the beep's sound registered in the
            // database.
            var speaker = GameUi.Sounds(game.resDataBase, "scene_computerBi");

            story.RefreshCounter(new[] { "cmd_add,msg_a" });
            Engine.Step();
            // Read one step after the command; the tip is expected to be shown already.
            bool lit = tip.activeSelf;
            Engine.Run(30);
            // Thirty steps in, the beep is not expected yet; by seventy steps it plays.
            bool beepedEarly = speaker.isPlaying;
            Engine.Run(40);

            Assert.True(lit);
            Assert.False(beepedEarly);
            Assert.True(speaker.isPlaying);
        }

        [Fact]
        public void ChoosingAMessagePlaysItsTalkThenReturnsToThePageWithTheMessageRead()
        {
            // msg_b carries a two-line talk; msg_a has no script.
            Events(Message("msg_a"), Talk(Message("msg_b"), "Fe", "Hello", "Bye"));
            call.AddOption(game.resDataBase.GetEventAssetData("msg_a"));
            call.AddOption(game.resDataBase.GetEventAssetData("msg_b"));
            var menu = TalkWorld();
            menu.Open();
            Engine.Step();

            Press(KeyCode.Return);            // the menu's first option: messages
            Press(KeyCode.DownArrow);         // the second message
            Press(KeyCode.Return);
            // Read right after choosing: the menu and the message page are both expected closed
            // while the talk plays.
            bool menuClosedForTheTalk = !menu.isOpen && !call.isOpen;
            Press(KeyCode.Return);
            // One Return per talk line ends the talk.
            Press(KeyCode.Return);

            Assert.True(menuClosedForTheTalk);
            Assert.True(call.isOpen);
            // The page comes back with the second entry, msg_b, still selected and now read, while
            // msg_a stays new.
            Assert.Equal(1, call.uiCommonSelectManager.GetSelectIndex());
            Assert.Equal(new[] { true, false }, NewMarks());
            // No chapter story event is left running after the talk.
            Assert.Null(story.currentChapterStoryEvent);
        }

        [Fact]
        public void TheMenuMarksTheMessageOptionOnlyWhileAMessageIsNew()
        {
            Events(Message("msg_a"));
            var menu = TalkWorld();
            // The menu option found by its button tag; its customObject is the new mark.
            var mark = Menu(menu).GetOption("uiCommonOption_MessageCall").customObject;
            menu.Open();
            // Read before any message exists; after one is added, reopening the menu must show the
            // mark.
            bool markedWithoutMessages = mark.activeSelf;
            menu.Close();

            call.AddOption(game.resDataBase.GetEventAssetData("msg_a"));
            menu.Open();

            Assert.False(markedWithoutMessages);
            Assert.True(mark.activeSelf);
        }

        [Fact]
        public void AOnceMessageIsGoneAfterItIsChosen()
        {
            var once = Message("msg_once");
            once.isOnceMessage = true;
            Events(once, Message("msg_b"));
            call.AddOption(once);
            call.AddOption(game.resDataBase.GetEventAssetData("msg_b"));
            TalkWorld();
            call.Open();
            Engine.Step();

            // Return chooses the first entry, msg_once. Reopening the page then lists only msg_b,
            // and msg_once's counter records it as done.
            Press(KeyCode.Return);
            call.Open();

            Assert.True(story.GetEventTriggerCounter("msg_once").hasDone);
            Assert.Equal(new[] { "name of msg_b" }, Listed());
        }

        [Fact]
        public void RemoveMessageCommandClearsACharacterClassAddsAnyOtherNamedMessageOrClearsAll()
        {
            var remove = Command("cmd_remove", TalkCommandType.RemoveMessage);
            // Repeatable, so the same command event can run all three times below.
            remove.isRepeat = true;
            Events(remove, Message("msg_fe1"), Message("msg_fe2"), Message("msg_samurai", MessageClass.Samurai), Message("msg_d"));
            // Two Fe-class messages with the Samurai one added between them.
            foreach (var tag in new[] { "msg_fe1", "msg_samurai", "msg_fe2" }) call.AddOption(game.resDataBase.GetEventAssetData(tag));

            // An argument naming a message class removes every message of that class, leaving only
            // msg_samurai.
            story.RefreshCounter(new[] { "cmd_remove,Fe" });
            var afterClass = call.GetEventAssetTagNames();
            // An argument that is not a class but names a message adds that message instead, at
            // the end of the list.
            story.RefreshCounter(new[] { "cmd_remove,msg_d" });
            var afterName = call.GetEventAssetTagNames();
            // The argument all empties the list.
            story.RefreshCounter(new[] { "cmd_remove,all" });

            Assert.Equal(new[] { "msg_samurai" }, afterClass);
            Assert.Equal(new[] { "msg_samurai", "msg_d" }, afterName);
            Assert.Empty(call.GetEventAssetTagNames());
        }

        [Fact]
        public void AFallbackMessageShowsOnlyWhileItsCharacterHasNoOtherAndIsNeverNew()
        {
            var fallback = Message("msg_fe_last");
            // The fallback is the only message of its class here, so it is listed alone and not
            // counted as new.
            fallback.isLastMessage = true;
            Events(fallback, Message("msg_fe"), Message("msg_samurai", MessageClass.Samurai));
            call.AddOption(fallback);
            call.Open();
            var alone = Listed();
            bool newAlone = call.IsHasNewMessage();

            call.AddOption(game.resDataBase.GetEventAssetData("msg_samurai"));
            // Once another message of the same class exists, the fallback's entry is no longer
            // active, though it was added first.
            call.AddOption(game.resDataBase.GetEventAssetData("msg_fe"));

            Assert.Equal(new[] { "name of msg_fe_last" }, alone);
            Assert.False(newAlone);
            Assert.Equal(new[] { "name of msg_samurai", "name of msg_fe" }, Listed());
        }

        [Fact]
        public void AMessageAddedTwiceIsKeptOnceAndLoadSkipsTagsWithoutEvents()
        {
            Events(Command("cmd_add", TalkCommandType.AddMessage), Message("msg_a"));

            // The same tag twice in one command is kept once.
            story.RefreshCounter(new[] { "cmd_add,msg_a,msg_a" });
            var added = call.GetEventAssetTagNames();
            // Load's list has a tag with no event, which is skipped, and msg_a, which is not
            // duplicated.
            call.Load(new List<string> { "msg_gone", "msg_a" });

            Assert.Equal(new[] { "msg_a" }, added);
            Assert.Equal(new[] { "msg_a" }, call.GetEventAssetTagNames());
        }

        [Fact]
        public void TalkLinesAreKeptInTheBacklogOpenedFromTheMenu()
        {
            // The NPC's talk is two lines spoken by Fe.
            Events(Talk(Command("npc_hello", TalkCommandType.TriggerEvent), "Fe", "Hello", "Bye"));
            var menu = TalkWorld();

            story.RefreshCounter(new[] { "npc_hello" });
            // Twenty steps let the talk start. Two Returns step through its lines, then the menu
            // opens on its first option.
            Engine.Run(20);
            Press(KeyCode.Return);
            Press(KeyCode.Return);
            menu.Open();
            Engine.Step();
            // Down moves to the second option, the backlog, and Return opens it.
            Press(KeyCode.DownArrow);
            Press(KeyCode.Return);

            Assert.True(game.uiMessageLog.isOpen);
            // Each line is the speaker, a full-width colon and the text, with ten hyphens marking
            // the end of the talk.
            Assert.Equal("Fe：Hello\nFe：Bye\n----------", game.uiMessageLog.contentTextMesh.text);
        }

        [Fact]
        public void ALineOfACharacterTheEventDoesNotHaveIsSaidAtThePlayer()
        {
            var e = Talk(Command("npc_far", TalkCommandType.TriggerEvent), "Fe");
            // The script's first row sets the column layout. The next row names Fe as speaker,
            // while the event's NPC holds only the one StoryObject that Talk adds.
            Script(e, "DinayaCreSpiritVincent", "none\t5\tFe\tnone\tHello");
            Events(e);
            TalkWorld();
            var bubble = Bubble();
            // Exceptions logged while the talk starts are collected, and none are allowed.
            var exceptions = Logged(() =>
            {
                story.RefreshCounter(new[] { "npc_far" });
                Engine.Run(20);
            }, LogType.Exception);
            string said = bubble.talk.GetComponent<TextMeshProUGUI>().text;
            Press(KeyCode.Return);

            Assert.Empty(exceptions);
            Assert.Equal("Hello", said);
            Assert.Same(game.stand.transform, bubble.followTransform);
            Assert.Null(story.currentChapterStoryEvent);
        }

        [Fact]
        public void ARowWithABlankFirstColumnStillTakesItsTranslatedLine()
        {
            game.language = Language.EN;
            // OneToMuilt lets one tag hold several rows; all three English rows belong to the
            // script's name, in order.
            GameUi.AddLanguage(game.resDataBase, "langStoryRecord", LanguageAssetFomat.OneToMuilt,
                "npc_tr_script\tT0\nnpc_tr_script\tT1\nnpc_tr_script\tT2");
            var e = Talk(Command("npc_tr", TalkCommandType.TriggerEvent), "X");
            // The middle row's first column is blank.
            Script(e, "none\t99\tX\tS0", "\t99\tX\tS1", "none\t99\tX\tS2");
            Events(e);
            TalkWorld();

            story.RefreshCounter(new[] { "npc_tr" });
            Engine.Run(20);
            Press(KeyCode.Return);

            // The talker is expected to show T2, the third translation, so the blank-first-column
            // row still took T1 and the rows stay matched by position.
            Assert.Equal("T2", game.uiBattleMessage.chapterTalker[0].talk.GetComponent<TextMeshProUGUI>().text);
        }

        [Fact]
        public void TheBacklogKeepsNarrationAloneSkipsEmptyLinesAndShowsNewLinesWhileOpen()
        {
            var log = Log();
            // Narration with no speaker is kept without a name or colon.
            log.AddLine("", "The wind blows.");
            log.Open();

            // An empty line is skipped, and a line added while the log is open shows at once.
            log.AddLine("Fe", "");
            log.AddLine("Fe", "Hi");

            Assert.Equal("The wind blows.\nFe：Hi", log.contentTextMesh.text);
        }

        [Fact]
        public void TheSeparatorClosesATalkOnceAndNeverComesFirst()
        {
            var log = Log();
            // A separator before any line is dropped, and two separators in a row collapse to one.
            log.AddEnddingLine();
            log.AddLine("Fe", "Hi");
            log.AddEnddingLine();
            log.AddEnddingLine();

            log.Open();

            Assert.Equal("Fe：Hi\n----------", log.contentTextMesh.text);
        }

        [Fact]
        public void ATalkLineWithAPortraitFadesItInOverItsFramesWithoutErrors()
        {
            var hub = PortraitHub(out Sprite sprite);
            var errors = Logged(() =>
            {
                // The third argument names the portrait and, after the semicolon, the slot's axis
                // Ll; 60 steps give the fade time to run.
                hub.ShowNpcCG(new TalkLine(99, "", "Fe;Ll", "Hello", null, null, null));
                Engine.Run(60);
            }, LogType.Error, LogType.Exception);

            var layer = hub.uiBattleMessageSubParent.GetComponentInChildren<TalkerBigImage>().images[0];
            Assert.Empty(errors);
            Assert.True(layer.enabled);
            Assert.Same(sprite, layer.sprite);
            Assert.True(layer.material.GetFloat("_SpriteFade") > 0.9f);
        }

        [Fact]
        public void ATalkLineWithAnExpressionThePortraitLacksShowsItsCommonSprite()
        {
            var hub = PortraitHub(out Sprite sprite);

            // Smile has no sprite in this portrait, which holds only Common, and Common is
            // expected in its place.
            hub.ShowNpcCG(new TalkLine(99, "", "Fe;Ll;Smile", "Hello", null, null, null));
            Engine.Run(60);

            var layer = hub.uiBattleMessageSubParent.GetComponentInChildren<TalkerBigImage>().images[0];
            Assert.Same(sprite, layer.sprite);
        }

        // Fe's portrait with only its Common sprite, and the battle message hub that shows portraits.
        UIBattleMessage PortraitHub(out Sprite sprite)
        {
            sprite = Sprite.Create(null, new Rect(0, 0, 4, 4), Vector2.zero);
            var portrait = ScriptableObject.CreateInstance<BigImageAssetData>();
            portrait.matchName = "Fe";
            portrait.spriteDic = new Dictionary<CharacterExpression, Sprite> { { CharacterExpression.Common, sprite } };
            // Registered through the private BigImageAssetDatasInit, as the load would register
            // it.
            typeof(ResDataBase).GetMethod("BigImageAssetDatasInit", BindingFlags.NonPublic | BindingFlags.Instance)
                .Invoke(game.resDataBase, new object[] { new List<Object> { portrait } });
            var hub = GameUi.BattleMessage();
            hub.uiBattleMessageSubParent = new GameObject("SubParent").transform;
            hub.talkerBigImageManagerSample = PortraitManagerPrefab();
            return hub;
        }

        UIMessageLog Log()
        {
            // The log is built with its own two-slot tip bar on MyGame.
            game.uiButtonActionTipBar = GameUi.TipBar(2);
            return game.uiMessageLog = GameUi.MessageLog();
        }

        static UICommonSelectManager Menu(UIInGameMenu menu)
        {
            return (UICommonSelectManager)typeof(UIInGameMenu).GetField("uiCommonSelectManager", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(menu);
        }

        /// <summary>
        /// The key is held for exactly one step, then released, and 20 more steps let its effect
        /// settle.
        /// </summary>
        void Press(KeyCode key)
        {
            Input.SetKey(key, true);
            Engine.Step();
            Input.SetKey(key, false);
            Engine.Run(20);
        }

        // An event that spawns an NPC at the player whose talk is these lines, shown by the chapter talker (index 99).
        EventAssetData Talk(EventAssetData e, string speaker, params string[] lines)
        {
            e.talkCommandType = TalkCommandType.TriggerEvent;
            e.bornPosIndex = -1;
            var npc = new GameObject("Npc");
            npc.SetActive(false);
            // The NPC stays inactive until the talk spawns it, and one StoryObject child stands
            // for its speaker.
            e.storyEvent = npc.AddComponent<StoryEvent>();
            new GameObject("Speaker").AddComponent<StoryObject>().transform.SetParent(npc.transform);
            e.isOverrideTextAsset = true;
            // Each line becomes a tab-separated row of none, 99, the speaker and the text.
            var script = new TextAsset(string.Join("\n", lines.Select(l => "none\t99\t" + speaker + "\t" + l)));
            // Named after the event plus _script, the tag under which a OneToMuilt table holds
            // this script's rows.
            script.name = e.name + "_script";
            e.textAssetRes = new[] { script };
            return e;
        }

        // Replaces the talk's script with these rows.
        static void Script(EventAssetData e, params string[] rows)
        {
            // Same name as Talk's script, so language tables keyed by it still apply.
            e.textAssetRes = new[] { new TextAsset(string.Join("\n", rows)) { name = e.name + "_script" } };
        }

        // One speech bubble over the speaker, as the dialogue hub's scene has it.
        StoryTalk Bubble()
        {
            var go = new GameObject("Bubble", typeof(RectTransform));
            go.AddComponent<TextMeshProUGUI>();
            var bubble = new StoryTalk
            {
                talk = go.AddComponent<Febucci.UI.TextAnimatorPlayer>(),
                titleName = new GameObject("Title").AddComponent<TextMeshProUGUI>(),
                tittleBG = new GameObject("TitleBG", typeof(RectTransform)).GetComponent<RectTransform>(),
                axis = go.GetComponent<RectTransform>(),
                talkBg = new GameObject("BG", typeof(RectTransform)).GetComponent<RectTransform>(),
            };
            bubble.Init();
            // Replaces the hub's private list, so this bubble is its only one.
            GameUi.Set(game.uiBattleMessage, "storyTalks", new List<StoryTalk> { bubble });
            return bubble;
        }

        // What a talk reaches through MyGame: the menu that reopens on the message page, the chapter talker, the player.
        UIInGameMenu TalkWorld()
        {
            game.uiFocusManager = GameUi.Plain<UIFocusManager>("UIFocusManager");
            game.uiFocusManager.uiValueBars = new UIValueBar[0];
            game.uiMapPos = GameUi.Plain<UIValueBar>("UIMapPos");
            game.uiTriggerTip = GameUi.Plain<UIValueBar>("UITriggerTip");
            game.cameraFollow = GameUi.Plain<CameraFollow>("CameraFollow");
            game.toolLoadMusicLevel = GameUi.Plain<ToolLoadMusicLevel>("ToolLoadMusicLevel");
            game.uiNpcNameManager = GameUi.Plain<UINpcNameManager>("UINpcNameManager");
            game.uiNpcNameManager.pool = GameUi.Plain<CommonPool>("Pool");
            // ShakeManager.m is static and is put back to null by PutStaticsBack.
            ShakeManager.m = GameUi.Plain<ShakeManager>("ShakeManager");
            game.uiMessageLog = GameUi.MessageLog();
            // The message page and the log are the menu's pages, with the battle pause page added
            // last.
            var menu = GameUi.InGameMenu(game, call, game.uiMessageLog);
            var stand = game.stand;
            GameUi.Set(stand.standStory, "standScanEffect", stand.gameObject.AddComponent<ParticleSystem>());
            // Init runs only after its scan effect is set.
            stand.standStory.Init(stand);
            stand.scanModeEffect = GameUi.Plain<PointAround>("ScanEffect");
            GameUi.Set(stand.scanModeEffect, "standTailStayEffectSample", new GameObject("TailPoint", typeof(SpriteRenderer)));
            GameUi.Set(stand, "hurtColl", GameUi.Plain<ColliderListener>("HurtColl"));
            return menu;
        }

        bool[] NewMarks()
        {
            return layout.Cast<Transform>().Where(t => t.gameObject.activeSelf)
                .Select(t => t.GetComponent<UICustomOptionElement>().customObject.activeSelf).ToArray();
        }

        // The compass of the map screen in story play; its tip shows while a message is new.
        GameObject CompassTip()
        {
            // isInGame is static and is put back by PutStaticsBack.
            MyGame.isInGame = true;
            game.stand = GameUi.Plain<Stand>("Stand");
            game.uiInGameMenu = GameUi.Plain<UIInGameMenu>("UIInGameMenu");
            var go = new GameObject("UIMapCompass");
            go.SetActive(false);
            var compass = game.uiMapCompass = go.AddComponent<UIMapCompass>();
            GameUi.Set(compass, "completePerformce", new GameObject("Performance", typeof(RectTransform)));
            GameUi.Set(compass, "completePerformceImage", new GameObject("Image").AddComponent<UnityEngine.UI.Image>());
            compass.uiMessageCallTip = new GameObject("MessageTip");
            // The tip starts hidden, and the compass is activated only after its fields are set.
            compass.uiMessageCallTip.SetActive(false);
            go.SetActive(true);
            Engine.Step();
            return compass.uiMessageCallTip;
        }

        // The portrait manager prefab: one slot (axis Ll) of three image layers with its five effect materials, and the two backdrops.
        static GameObject PortraitManagerPrefab()
        {
            var holder = new GameObject("Prefabs");
            holder.SetActive(false);
            var manager = new GameObject("TalkerBigImageManager", typeof(RectTransform)).AddComponent<TalkerBigImageManager>();
            manager.transform.SetParent(holder.transform);
            var slot = new GameObject("Slot", typeof(RectTransform)).AddComponent<TalkerBigImage>();
            slot.transform.SetParent(manager.transform);
            slot.imagesAxis = slot.layerAxis = slot.transform;
            slot.images = Enumerable.Range(0, 3).Select(i => new GameObject("Layer" + i, typeof(RectTransform)).AddComponent<UnityEngine.UI.Image>()).ToArray();
            foreach (var image in slot.images) image.transform.SetParent(slot.transform);
            slot.sourceMats = Enumerable.Range(0, 5).Select(i => new Material(Shader.Find("Portrait"))).ToArray();
            manager.bigImages = new[] { slot };
            // Two backdrops, each with an image and a canvas group.
            manager.talkerBlackBgs = new[] { "Bg0", "Bg1" }.Select(name =>
            {
                var bg = new GameObject(name, typeof(RectTransform), typeof(UnityEngine.UI.Image), typeof(CanvasGroup)).AddComponent<TalkerBlackBg>();
                bg.transform.SetParent(manager.transform);
                return bg;
            }).ToArray();
            return manager.gameObject;
        }

        // What JsonManager.SaveJson reads besides the messages: an empty zone, bag, account and map.
        JsonManager SaveWorld()
        {
            game.uiAutoSaveTip = GameUi.Plain<UIBase>("UIAutoSaveTip");
            game.myEquipBag = new MyEquipBag();
            game.playerAccount = new PlayerAccount();
            game.mapZone = GameUi.Plain<MapZone>("Zone01");
            game.mapZone.derivativeGroup = new GameObject("Derivative").transform;
            // No story events in the zone, so the save has none of its own to write.
            GameUi.Set(game.mapZone, "storyEventGroup", new StoryEvent[0]);
            game.stand = GameUi.Plain<Stand>("Stand");
            game.uiTimerCountDown = GameUi.Plain<UITimerCountDown>("UITimerCountDown");
            game.uiMap = GameUi.Plain<UIMap>("UIMap");
            // No map containers, so the save has no map sections.
            GameUi.Set(game.uiMap, "_mapContainers", new UIMapContainer[0]);
            game.uiRestartPage = GameUi.Plain<UIRestartPage>("UIRestartPage");
            game.uiSceneTitle = GameUi.Plain<UISceneTitle>("UISceneTitle");
            game.cameraFollow = GameUi.Plain<CameraFollow>("CameraFollow");
            game.toolLoadMusicLevel = GameUi.Plain<ToolLoadMusicLevel>("ToolLoadMusicLevel");
            // The manager is left on MyGame for the test's SaveJson and load calls.
            return game.jsonManager = new GameObject("JsonManager").AddComponent<JsonManager>();
        }
    }

    // Small builders of the game's UI pieces that the message and battle pages reach through MyGame.
    internal static class GameUi
    {
        // A component on an inactive object: no Awake or Start runs, as for objects whose scene setup the test plays.
        public static T Plain<T>(string name) where T : Component
        {
            var go = new GameObject(name);
            go.SetActive(false);
            return go.AddComponent<T>();
        }

        // The statics that these worlds change, as they were.
        public static void PutStaticsBack()
        {
            MyGame.isInGame = false;
            MyGame.gameStop = false;
            MyGame.difficultyValue = 0;
            SoundManager.m = null;
            ShakeManager.m = null;
            MyControll.m = null;
            GameKeyWord.importantKeyTag.Clear();
            GameKeyWord.isCurrentControll = false;
            GameKeyWord.currnetControllerType = default(ControllerType);
            // Time.timeScale is global as well and goes back to 1.
            Time.timeScale = 1f;
        }

        // The collider lists of an entity, empty as a scene leaves them.
        public static void EmptyColliders(Enity e)
        {
            // The chained assignment leaves all six fields sharing one empty array.
            e.blockColls = e.hurtedColls = e.attackColls = e.regionColls = e.virtualColls = e.blockMissileColls = new Collider2D[0];
        }

        // Sets a [SerializeField] private field, as the scene would.
        public static void Set(object target, string field, object value)
        {
            var type = target.GetType();
            while (type.GetField(field, BindingFlags.NonPublic | BindingFlags.Public | BindingFlags.Instance) == null) type = type.BaseType;
            // The loop climbs base types until one declares the field, so inherited private fields
            // are found. A name that no type has ends with a null type and a
            // NullReferenceException.
            type.GetField(field, BindingFlags.NonPublic | BindingFlags.Public | BindingFlags.Instance).SetValue(target, value);
        }

        public static MyControll Controls()
        {
            // The settings page is on MyGame before MyControll is added, and one step then lets it
            // start.
            MyGame.m.uiGameSetting = Plain<UIGameSetting>("UIGameSetting");
            var c = new GameObject("MyControll").AddComponent<MyControll>();
            Engine.Step();
            return c;
        }

        // A sound manager with one source, and the named sounds in the database; returns the source.
        public static AudioSource Sounds(ResDataBase res, params string[] tags)
        {
            var go = new GameObject("SoundManager");
            // Kept inactive until the groups, loop list and source are in place, then activated.
            go.SetActive(false);
            var manager = go.AddComponent<SoundManager>();
            manager.commonGroup = new GameObject("Common").transform;
            manager.typeWordGroup = new GameObject("TypeWord").transform;
            manager.loopAudioSources = new AudioSource[0];
            var source = new GameObject("Source").AddComponent<AudioSource>();
            source.transform.SetParent(manager.commonGroup);
            go.SetActive(true);
            var sounds = new List<Object>();
            foreach (var tag in tags)
            {
                var data = ScriptableObject.CreateInstance<SoundAssetData>();
                data.tag = tag;
                // Each clip is 100 samples at 100 Hz on one channel, so one second long.
                data.source = AudioClip.Create(tag, 100, 1, 100, false);
                sounds.Add(data);
            }
            // Registered through the private SoundAssetDatasInit, as the load would register them.
            typeof(ResDataBase).GetMethod("SoundAssetDatasInit", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(res, new object[] { sounds });
            return source;
        }

        // A language table with no entries (a tag then reads as itself), or with the given English text.
        public static void AddLanguage(ResDataBase res, string tag, LanguageAssetFomat format = LanguageAssetFomat.OneToOne, string en = null)
        {
            var lang = ScriptableObject.CreateInstance<LanguageAssetData>();
            lang.name = tag;
            // The format is a private field, so it goes through Set.
            Set(lang, "languageAssetFormat", format);
            lang.asset_CH = new TextAsset("");
            if (en != null) lang.asset_EN = new TextAsset(en);
            typeof(ResDataBase).GetMethod("LangueDatasInit", BindingFlags.NonPublic | BindingFlags.Instance)
                .Invoke(res, new object[] { new List<Object> { lang } });
        }

        // The dialogue hub with only a chapter talker (the one that shows lines of index 99) and an empty battle talker.
        public static UIBattleMessage BattleMessage()
        {
            var hub = Plain<UIBattleMessage>("UIBattleMessage");
            // One chapter talker, at index 0.
            hub.chapterTalker = new[] { Talker("Chapter") };
            hub.battleTalker = Talker("Battle");
            hub.spineBaseUGUIs = new SpineBaseUGUI[0];
            hub.battleTalkNextTip = new GameObject("NextTip");
            return hub;
        }

        static ChapterTalker Talker(string name)
        {
            var go = new GameObject(name, typeof(RectTransform));
            go.AddComponent<TextMeshProUGUI>();
            var talker = new ChapterTalker { talk = go.AddComponent<Febucci.UI.TextAnimatorPlayer>() };
            talker.talkerBG = new GameObject(name + "BG", typeof(RectTransform)).GetComponent<RectTransform>();
            talker.axis = go.GetComponent<RectTransform>();
            talker.Init();
            return talker;
        }

        public static UIMessageLog MessageLog()
        {
            var log = new GameObject("UIMessageLog").AddComponent<UIMessageLog>();
            log.contentTextMesh = new GameObject("Content").AddComponent<TextMeshProUGUI>();
            return log;
        }

        // The in-game menu (options: messages, backlog; pages: the given ones and the battle pause page) with what its Open and
        // Close read: the player, the talkers, the pages that block it, the bag and tutorial and a sound manager.
        public static UIInGameMenu InGameMenu(MyGame game, params UIBase[] pages)
        {
            Sounds(game.resDataBase);
            MyGame.isInGame = true;
            game.myEquipBag = new MyEquipBag();
            game.tutorial = Plain<Tutorial>("Tutorial");
            game.uiRestartPage = Plain<UIRestartPage>("UIRestartPage");
            game.videoController = Plain<VideoController>("VideoController");
            game.uiSupportPage = Plain<UISupportPage>("UISupportPage");
            game.uiSaveAndLoad = Plain<UISaveAndLoad>("UISaveAndLoad");
            game.stand = Plain<Stand>("Stand");
            game.stand.standStory = game.stand.gameObject.AddComponent<StandStory>();
            game.uiBattleMessage = BattleMessage();
            game.uiPage_inBattle = new GameObject("UIPage_inBattle").AddComponent<UIMenuInBattle>();
            // A message page already on MyGame is kept.
            if (game.uiMessageCall == null) game.uiMessageCall = Plain<UIMessageCall>("UIMessageCall");

            var go = new GameObject("UIInGameMenu");
            var menu = game.uiInGameMenu = go.AddComponent<UIInGameMenu>();
            menu.mainPage = new GameObject("MainPage").AddComponent<UIBase>();
            menu.uiPages = pages.Concat(new UIBase[] { game.uiPage_inBattle }).ToArray();
            var select = go.AddComponent<UICommonSelectManager>();
            select.currentUICustomOptionElements = new[] { Option("uiCommonOption_MessageCall"), Option("uiCommonOption_Book") }
                .Select(o => { var e = o.GetComponent<UICustomOptionElement>(); e.buttonTag = o.name; return e; }).ToArray();
            Set(menu, "uiCommonSelectManager", select);
            Set(menu, "commonLanguageTextMeshes", new CommonLanguageTextMesh[0]);
            Set(menu, "buttonTips", new ButtonTip[0]);
            // One step so the menu and its select manager start.
            Engine.Step();
            return menu;
        }

        public static UICommonFrameBg FrameBg()
        {
            var bg = Plain<UICommonFrameBg>("UICommonFrameBg");
            Set(bg, "menuNameTabletText", new GameObject("Tablet").AddComponent<TextMeshProUGUI>());
            return bg;
        }

        public static UIButtonActionTipBar TipBar(int slots)
        {
            var tips = new ButtonLinkTip[slots];
            // One LinkTip per slot, named Tip0, Tip1 and so on.
            for (int i = 0; i < slots; i++) tips[i] = LinkTip("Tip" + i);
            return TipBar(tips);
        }

        public static UIButtonActionTipBar TipBar(params ButtonLinkTip[] tips)
        {
            var bar = Plain<UIButtonActionTipBar>("UIButtonActionTipBar");
            bar.gameObject.SetActive(true);
            bar.textMesh = new GameObject("Text").AddComponent<TextMeshProUGUI>();
            bar.sizeFitter = Fitter("Fitter");
            bar.uiCommonAlphaControl = new GameObject("Alpha").AddComponent<UICommonAlphaControl>();
            // The alpha control's private canvas group sits on its own object.
            Set(bar.uiCommonAlphaControl, "canvasGroup", bar.uiCommonAlphaControl.gameObject.AddComponent<CanvasGroup>());
            Set(bar, "buttonLinkTip", tips);
            return bar;
        }

        public static CommonContentSizeFitter Fitter(string name, params RectTransform[] parts)
        {
            var go = new GameObject(name, typeof(RectTransform));
            var fitter = go.AddComponent<CommonContentSizeFitter>();
            // The fitter's own RectTransform goes in selfRectTransforms; parts may be empty.
            Set(fitter, "selfRectTransforms", go.GetComponent<RectTransform>());
            Set(fitter, "rectTransforms", parts);
            return fitter;
        }

        public static ButtonLinkTip Slot(UIButtonActionTipBar bar, int index)
        {
            // Reads the bar's private tip array and returns the slot at index.
            return ((ButtonLinkTip[])typeof(UIButtonActionTipBar).GetField("buttonLinkTip", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(bar))[index];
        }

        public static ButtonLinkTip LinkTip(string name)
        {
            var tip = new GameObject(name).AddComponent<ButtonLinkTip>();
            tip.textMesh = new GameObject("Text").AddComponent<TextMeshProUGUI>();
            tip.buttonTip = ButtonTip("Key");
            tip.buttonTipExtra = ButtonTip("KeyExtra");
            tip.sizeFitter = Fitter("Fitter");
            tip.boardScaleFromContents = new BoardScaleFromContent[0];
            return tip;
        }

        public static ButtonTip ButtonTip(string name)
        {
            var go = new GameObject(name, typeof(RectTransform));
            var tip = go.AddComponent<ButtonTip>();
            tip.image = go.AddComponent<UnityEngine.UI.Image>();
            tip.textMesh = go.AddComponent<TextMeshProUGUI>();
            return tip;
        }

        public static GameObject Option(string name)
        {
            var go = new GameObject(name);
            var option = go.AddComponent<UICustomOptionElement>();
            option.textMesh = new GameObject("Text").AddComponent<TextMeshProUGUI>();
            option.textMesh.transform.SetParent(go.transform);
            // The NewMark object is the entry's new mark, the part NewMarks reads.
            option.customObject = new GameObject("NewMark");
            option.customObject.transform.SetParent(go.transform);
            return go;
        }
    }
}
