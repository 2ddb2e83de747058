/*
 * Runs the story-event system: it keeps one trigger counter per event asset and turns
 * comma-separated tag strings into game actions once a counter's conditions are met. Callers
 * either pass tag arrays straight to RefreshCounter or queue them with AddEventToReadyToList, and
 * Update drains that queue one entry per frame. RefreshCounter finds the counter, applies the
 * done/repeat and count rules, then calls TriggerStoryEvent, which switches on the asset's command
 * type. Some commands create StoryEvent objects, one of which can become currentChapterStoryEvent;
 * while it is set, the queue is held and talk-button presses advance that event until
 * ReleaseCurrentChapterStoryEvent clears it. A single companion StoryObject is also spawned near
 * the player and removed here, and other commands reach it by the index -1.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using System.Linq;

/// <summary>
/// Other systems reach the manager through MyGame.m.storyEventManager. Its counter list is built by
/// Init or replaced by SetEventTriggerCounters, and it must be filled before any tag can match.
/// </summary>
public class StoryEventManager : MonoBehaviour
{
    /// <summary>
    /// Raised by the TriggerTutorial command with the first support parameter parsed as an int. It
    /// is invoked only when something has subscribed.
    /// </summary>
    [HideInInspector] public Action<int> TriggerTutorial;

    /// <summary>
    /// (1_backToPhase 2_IsFlash 3_bornPosIndex)
    /// </summary>
    [HideInInspector] public Action<int, bool, bool> TriggerBackToMap;

    /// <summary>
    /// Raised by the TriggerPhoneLevelPage command when it has a subscriber. Nothing happens
    /// otherwise.
    /// </summary>
    [HideInInspector] public Action TriggerPhoneLevelPage;

    /// <summary>
    /// One counter per event asset. Every lookup here walks this list in order and stops at the
    /// first counter whose asset tagEventName matches, so if two assets share a tag, only the first
    /// is ever used.
    /// </summary>
    List<EventTriggerCounter> eventTriggerCounters = new List<EventTriggerCounter>();

    /// <summary>
    /// 等待被處理的隊列
    /// </summary>
    List<string[]> readyToTriggerEvent = new List<string[]>();

    /// <summary>
    /// Candidate offsets from the player tried in order by CreateFriendAndCheck: four units right,
    /// up, left, down, then two units in the same order, and last the player's own position.
    /// </summary>
    Vector3[] addPosArray = new Vector3[] { new Vector3(4, 0, 0), new Vector3(0, 4, 0), new Vector3(-4, 0, 0), new Vector3(0, -4, 0),
        new Vector3(2, 0, 0), new Vector3(0, 2, 0), new Vector3(-2, 0, 0), new Vector3(0, -2, 0), new Vector3(0, 0, 0)
    };

    /// <summary>
    /// The single companion object created by CreateFriendAndCheck. The Face and SpinePlay commands
    /// target it with index -1, and it stays non-null until the clear coroutine finishes.
    /// </summary>
    StoryObject tempFriendStoryObject;

    /// <summary>
    /// While this is non-null, Update holds back the queued events and sends talk-button presses to
    /// this event. It is set by RegisteredCurrentStoryEvent or the TriggerChapterEvent command and
    /// cleared by ReleaseCurrentChapterStoryEvent.
    /// </summary>
    [HideInInspector]
    /// <summary>
    /// 當前在劇情中的事件
    /// </summary>
    public StoryEvent currentChapterStoryEvent;

    [HideInInspector]
    /// <summary>
    /// 最近一次觸發的事件
    /// </summary>
    public string lastTriggerEventTagName;

    /// <summary>
    /// Set by the TriggerBattle command to the position of the triggering StoryObject within its
    /// StoryEvent, just before the game is saved and the level starts.
    /// </summary>
    [HideInInspector]
    /// <summary>
    /// 最近一次觸發的劇情obj
    /// </summary>
    public int triggerBattleStoryObjectIndex;

    /// <summary>
    /// Radius of the 2D circle casts that test a candidate companion position against the building
    /// and blocking collider layers.
    /// </summary>
    const float checkRangeColl = 1.5f;
    /// <summary>
    /// A candidate companion position is rejected if any StoryObject listed by the level loader is
    /// closer than this distance.
    /// </summary>
    const float checkRange = 2f;
    /// <summary>
    /// When true, Update acts as if the talk button were pressed on every frame, so dialogue
    /// advances once per frame.
    /// </summary>
    public bool IsFastForward = false;

    /// <summary>
    /// Rebuilds the counters from scratch with a fresh counter for each event asset in the resource
    /// database. This throws away all trigger progress, so loading saved progress must go through
    /// SetEventTriggerCounters after this call.
    /// </summary>
    public void Init()
    {
        // Clearing first keeps a second Init from doubling the list. A doubled list would leave
        // the duplicate counters unreachable, because lookups stop at the first match.
        UnloadCounter();

        foreach (var tempAsset in MyGame.m.resDataBase.eventAssetDatas)
        {
            EventTriggerCounter tempCounter = new EventTriggerCounter(tempAsset);
            eventTriggerCounters.Add(tempCounter);
        }
    }

    public void DebugCheckEventState()
    {
    }

    /// <summary>
    /// 註冊當前事件
    /// </summary>
    /// <param name="storyEvent"></param>
    public void RegisteredCurrentStoryEvent(StoryEvent storyEvent)
    {
        currentChapterStoryEvent = storyEvent;
    }

    private void Update()
    {
        // 按下下一則繼續推劇情
        if (MyControll.m.ClickButton(BtnKey.TriggerTalk) || IsFastForward)
        {
            // 如果有關卡開場事件正在進行
            if (CheckCurrentStoryEvent())
            {
                // The chapter event steps its own current talker, so this branch needs no other
                // checks.
                currentChapterStoryEvent.TriggerTalkerEvent(currentChapterStoryEvent.currentTalker);
            }
            // 來進行劇情對戰
            else if (MyGame.m.stand.standStory.CheckTheNpcTalkIsDone() &&
                MyGame.m.stand.standStory.CheckTheChapterTalkIsDone() &&
                !MyGame.m.uiPage_inBattle.isOpen)
            {
                // A battle-dialogue line advances only after both NPC and chapter talk have
                // finished and the in-battle UI is closed.
                MyGame.m.uiBattleMessage.ButtonNextBattleTalker();
            }
        }

        // 如果有關卡事件正在進行
        if (!CheckCurrentStoryEvent())
        {
            // 處理觸發隊列中的事件
            if (readyToTriggerEvent.Count == 0)
            {
                // An empty queue ends the frame here. The queue is also never touched while a
                // chapter event is registered.
                return;
            }

            // Queued events wait, rather than being dropped, while the in-game menu or level page
            // is open or the game is not in story mode.
            if (MyGame.m.uiInGameMenu.isOpen || MyGame.m.uiLevelPage.isOpen || !MyGame.m.isStoryMode)
            {
                return;
            }

            // Exactly one queued entry is handled per frame, in the order it was added. Its whole
            // tag array goes through RefreshCounter with no registered StoryEvent or StoryObject,
            // so commands that need those must not be queued.
            MyGame.m.storyEventManager.RefreshCounter(readyToTriggerEvent[0]);
            readyToTriggerEvent.RemoveAt(0);
        }
    }

    /// <summary>
    /// 將事件id添加到等待被執行的隊列中
    /// </summary>
    /// <param name="args"></param>
    public void AddEventToReadyToList(string[] args)
    {
        // The array is kept as given and read in a later frame. Each element is one tag string
        // that may carry comma-separated parameters.
        readyToTriggerEvent.Add(args);
    }

    /// <summary>
    /// 檢查是否有關卡開場事件正在進行
    /// </summary>
    /// <returns></returns>
    public bool CheckCurrentStoryEvent()
    {
        // True means a chapter event is registered. This is what Update uses to choose between
        // advancing that event and draining the queue.
        if (currentChapterStoryEvent == null)
        {
            return false;
        }
        else
        {
            return true;
        }
    }

    /// <summary>
    /// 獲取目前為止的觸發紀錄
    /// </summary>
    /// <returns></returns>
    public List<EventTriggerCounter> GetEventTriggerCounters()
    {
        // Returns the live list rather than a snapshot, so changes made by the caller act directly
        // on this manager's counters.
        return eventTriggerCounters;
    }

    public void UnloadCounter()
    {
        // Empties the current list in place. Any caller still holding that list through
        // GetEventTriggerCounters sees it emptied too.
        eventTriggerCounters.Clear();
    }

    /// <summary>
    /// 檢查EventAsset Init
    /// </summary>
    /// <returns></returns>
    public bool CheckInit()
    {
        // False when no counters exist, either because Init or a load has not run yet or because
        // the database had no event assets.
        if (eventTriggerCounters.Count == 0)
        {
            return false;
        }
        return true;
    }

    /// <summary>
    /// 將觸發紀錄讀入
    /// </summary>
    /// <param name="inputEventsTriggerCounter"></param>
    public void SetEventTriggerCounters(List<EventTriggerCounter> inputEventsTriggerCounter)
    {
        // The old list is emptied first. The passed list then becomes the manager's own, so both
        // sides share one list from here on.
        UnloadCounter();
        eventTriggerCounters = inputEventsTriggerCounter;
    }

    /// <summary>
    /// 刷新觸發紀錄
    /// </summary>
    /// <param name="tagNames"></param>
    /// <param name="registeredStoryEvent"></param>
    /// <param name="registeredStoryObject"></param>
    public void RefreshCounter(string[] tagNames, StoryEvent registeredStoryEvent = null, StoryObject registeredStoryObject = null, 
        bool isPassCounter = false,bool isDebug = false)
    {
        // 讀取 tagNames
        for (int i = 0; i < tagNames.Length; i++)
        {
            // 以逗號分隔文字
            var sparateSub = tagNames[i].Split(',');
            // The text before the first comma is the tag, and the rest are parameters for the
            // command. For example "myTag,3,true" gives tag "myTag" and parameters ["3","true"]. A
            // string with no comma gives an empty parameter array.
            var tagName = sparateSub[0];
            var supportParameters = sparateSub.Skip(1).ToArray();
            
            // "none" and empty tags are placeholders and are skipped without logging an error.
            if (tagName == "none" || String.IsNullOrEmpty(tagName))
            {
                continue;
            }

            // Stays false only when no counter carries this tag. That case is logged below with
            // the full string, parameters included.
            bool isFindEvent = false;

            // 檢查 tagName 是否在 eventTriggerCounters 裡面
            foreach (var tempCounter in eventTriggerCounters)
            {
                // Only the first counter with a matching tag is processed, because every path
                // through the match ends with a break.
                if (tagName != tempCounter.asset.tagEventName)
                {
                    continue;
                }

                // Set as soon as a match is found, so a counter that is skipped by the rules below
                // is still treated as found and not logged as missing.
                isFindEvent = true;

                // Debug mode skips both guards below and the count threshold, so the event fires
                // on every call whatever its saved state.
                if (!isDebug)
                    {
                    // With isPassCounter set, events that need a count above zero are not advanced
                    // at all here; only zero-count events pass through.
                    if (isPassCounter && tempCounter.asset.needCount>0)
                    {
                        break;
                    }

                    // A finished event fires again only if its asset allows repeats. Otherwise an
                    // error is logged and its count is left unchanged.
                    if (tempCounter.hasDone && !tempCounter.asset.isRepeat)
                    {
                        Debug.LogError(tagName + ":已經完成了");
                        break;
                    }
                }

                // The count grows on every qualifying call, even when it is still too low to fire.
                // For example, an event needing three hits fires on the third call and not before.
                tempCounter.AddCount();

                // 不符合所有計數需求，結束迴圈
                if (!isDebug && !tempCounter.CheckCountDown())
                {
                    // Count not yet reached: stop here, keeping the higher count and leaving
                    // hasDone false.
                    break;
                }

                // Marked done before dispatch, so if the command re-enters RefreshCounter for the
                // same tag, that call already sees this event as done.
                tempCounter.hasDone = true;

                // The parameters from this tag string and the registered event and object are
                // passed on to the command.
                TriggerStoryEvent(tempCounter, supportParameters, registeredStoryEvent, registeredStoryObject);

                // A message-type event flagged as once-only has its option removed from the
                // message UI right after it fires.
                if (tempCounter.asset.isMessage && tempCounter.asset.isOnceMessage)
                {
                    MyGame.m.uiMessageCall.RemoveOption(tempCounter.asset);
                }
                // Stops at the first matching counter, whether it fired or not.
                break;
            }

            // 沒在裡面遭到錯誤訊息
            if (!isFindEvent)
            {
                // The full original string is logged, parameters included, so a missing tag can be
                // traced back to the data that sent it.
                Debug.LogError(tagNames[i] + " 沒有在 eventTriggerCounters 裡面");
            }
        }
    }


    /// <summary>
    /// Debug 強制觸發
    /// </summary>
    /// <param name="tagNames"></param>
    public void DebugRefreshCounter(string[] tagNames)
    {
        RefreshCounter(tagNames, null, null,false, true);
    }

    /// <summary>
    /// 觸發一個完整的[故事事件] 
    /// </summary>
    /// <param name="eventTriggerCounter"></param>
    void TriggerStoryEvent(EventTriggerCounter eventTriggerCounter,string[] supportParameters = null, StoryEvent registeredStoryEvent = null, StoryObject registeredStoryObject = null)
    {
        // Runs one fired event according to its asset's command type. Parameters come from the tag
        // string; the registered StoryEvent and StoryObject come from the caller. Many branches
        // index the parameter array without checking its length, so the event data must supply
        // every position a command reads.
        StoryEvent tempStoryEvent;
        switch (eventTriggerCounter.asset.talkCommandType)
        {

            // Spawns or reuses a StoryEvent at a position chosen from the asset's bornPosIndex,
            // then forces the player's story onto its first StoryObject.
            case TalkCommandType.TriggerEvent:

                // 出生位置
                int tempSpwanPos = eventTriggerCounter.asset.bornPosIndex;

                // Negative indices are special modes. Any value zero or above is used directly as
                // an index into the map zone's event spawn points.
                switch (tempSpwanPos)
                {
                    // 出生位置 -3 代表當前主角位置30範圍內的deventBorn 最近位置
                    case -3:
                        // -3 picks the nearest spawn point within 30 units of the player. If none
                        // is found, it falls back to the player's own position and logs which
                        // event asked.
                        Transform nearest = AngleTool.FindNearestInRange(MyGame.m.mapZone.eventBornPosArray, MyGame.m.stand.transform.position, 30);
                        if (nearest == null)
                        {
                            Debug.LogError("範圍內沒有找到符合條件的位置，請將確定附近有位置 by " 
                                + eventTriggerCounter.asset.tagEventName);
                            tempStoryEvent = CreateStoryEvent(eventTriggerCounter, MyGame.m.stand.transform.position);
                        }
                        else
                        {
                            tempStoryEvent = CreateStoryEvent(eventTriggerCounter, nearest.position);
                        }
                        break;
                    // 出生位置 -2 代表當前 storyEvent 位置
                    case -2:
                        // -2 spawns at the registered StoryEvent's local position, so this mode
                        // needs a caller that registered an event.
                        tempStoryEvent = CreateStoryEvent(eventTriggerCounter, registeredStoryEvent.transform.localPosition);
                        break;
                    // 出生位置 -1 代表主角位置
                    case -1:
                        // -1 spawns on the player.
                        tempStoryEvent = CreateStoryEvent(eventTriggerCounter, MyGame.m.stand.transform.position);
                        break;
                    // spline case
                    case -4:
                        // -4 creates nothing and reuses the registered StoryEvent itself.
                        tempStoryEvent = registeredStoryEvent;
                        break;
                    //  正精確 index
                    default:
                        // For example, bornPosIndex 2 spawns at the third entry of
                        // eventBornPosArray.
                        tempStoryEvent = CreateStoryEvent(eventTriggerCounter, MyGame.m.mapZone.eventBornPosArray[tempSpwanPos].position);
                        break;
                }

                // Only a newly created event is initialised. The reused event from the -4 mode was
                // set up by whoever registered it.
                if (tempStoryEvent != registeredStoryEvent)
                {
                    tempStoryEvent.Init();
                }

                // For message events, the first firing only records that a message call happened.
                // Every later firing marks the new StoryEvent with
                // isCountRefreshCounterOnceByMessage.
                if (eventTriggerCounter.asset.isMessage)
                {
                    if (eventTriggerCounter.hasMessageCall)
                    {
                        tempStoryEvent.isCountRefreshCounterOnceByMessage = true;
                    }
                    else
                    {
                        eventTriggerCounter.hasMessageCall = true;
                    }
                }

                // The asset's isMessage flag is passed along with the first StoryObject, so the
                // player's story can treat message-driven events differently.
                MyGame.m.stand.standStory.ForceStory(tempStoryEvent.GetFirstStoryObject(), eventTriggerCounter.asset.isMessage);

                break;
            // 檢查超援對戰時使用的 Fe台詞
            case TalkCommandType.FeTalkWhenLose:
                // Chooses one reply from a list of tags. It prefers a reply that fits the player's
                // state, but falls back to the least-used reply when the preferred one has been
                // triggered more often.
                var tagNameAboutFeLose = eventTriggerCounter.asset.tagNameAboutFeLose;
                var decisionIndex = 0;

                // The first tag's count is the starting minimum. Because the comparison below is
                // strict, the earliest tag wins a tie.
                int minCount = MyGame.m.storyEventManager.GetEventTriggerCounter(tagNameAboutFeLose[0]).count;
                string trueEvent = tagNameAboutFeLose[0];
                // For example, counts [2,5,1,4,3] give a minimum of 1 at the third tag.
                foreach (var tempEvent in tagNameAboutFeLose)
                {
                    int tempCoount = MyGame.m.storyEventManager.GetEventTriggerCounter(tempEvent).count;
                    if(tempCoount<minCount)
                    {
                        minCount = tempCoount;
                        trueEvent = tempEvent;
                    }
                }

                // The first rule that matches picks the state-based index: free bag space, or
                // fewer than five equipment items in total from phase 1 on, gives 0; any first-aid
                // kit equipped gives 1; not full shoot gives 3; touchHeartCount below 15 gives 2;
                // otherwise 4. The list is therefore read up to its fifth entry.
                if (MyGame.m.myEquipBag.RemainSpace() > 0 || (MyGame.m.myEquipBag.currentEquipedItem.Count + MyGame.m.myEquipBag.equipElementInBag.Count < 5 && MyGame.m.mapZone.currentPhase >= 1))
                {
                    decisionIndex = 0;
                }
                else if (MyGame.m.stand.equipFirstAidKitAmount > 0)
                {
                    decisionIndex = 1;
                }
                else if (!MyGame.m.stand.isFullShoot)
                {
                    decisionIndex = 3;
                }
                else if (MyGame.m.playerAccount.touchHeartCount < 15)
                {
                    decisionIndex = 2;
                }
                else
                {
                    decisionIndex = 4;
                }

                // If the preferred tag has been used more often than the least-used one, the
                // least-used one fires instead. With counts [2,5,1,4,3] and index 1, count 5 is
                // above 1, so the third tag fires. The result fires through a nested
                // RefreshCounter, so its own counter rules apply.
                if (minCount < MyGame.m.storyEventManager.GetEventTriggerCounter(tagNameAboutFeLose[decisionIndex]).count)
                {
                    MyGame.m.storyEventManager.RefreshCounter(new string[] { trueEvent});
                }
                else
                {
                    MyGame.m.storyEventManager.RefreshCounter(new string[] { tagNameAboutFeLose[decisionIndex] });
                }

                break;
            //  避難 -> 對戰
            case TalkCommandType.TriggerBattle:
                // The index of the StoryObject inside its event is recorded before anything else,
                // which means this command needs both a registered event and a registered object.
                triggerBattleStoryObjectIndex = registeredStoryEvent.GetStroyObjectIndex(registeredStoryObject);
                // The game is saved before the level loads, so the save reflects the moment the
                // battle was entered.
                MyGame.m.jsonManager.SaveJson(0, 1);

                string eventTagName = eventTriggerCounter.asset.tagEventName;
                // A first parameter overrides the asset's levelIndex with the level number to
                // start.
                if (supportParameters.Length>0)
                {
                    int customLevelIndex = int.Parse(supportParameters[0]);
                    MyGame.m.toolLoadMusicLevel.LevelStart(customLevelIndex, eventTagName, registeredStoryEvent, registeredStoryObject);
                }
                else
                {
                    MyGame.m.toolLoadMusicLevel.LevelStart(eventTriggerCounter.asset.levelIndex, eventTagName, registeredStoryEvent, registeredStoryObject);
                }
                break;

            // Phase 1 ~ 3 關卡開場事件
            case TalkCommandType.TriggerChapterEvent:
                // Created at the manager's own position and stored as the current chapter event.
                // This pauses the queue in Update and sends talk-button presses to it until
                // ReleaseCurrentChapterStoryEvent is called.
                tempStoryEvent = CreateStoryEvent(eventTriggerCounter, this.transform.position);
                tempStoryEvent.Init();
                tempStoryEvent.TriggerTalkerEvent(Talker.ChapterTalker);
                // This store comes after TriggerTalkerEvent, so during that first call the event
                // is not yet registered.
                currentChapterStoryEvent = tempStoryEvent;
                break;
            // 開場的教學事件
            case TalkCommandType.TriggerEventSkipTalk:
                // Runs only the event's trigger step with Talker.OnlyTriggerEvent, and is not
                // registered as the chapter event, so the queue keeps draining.
                tempStoryEvent = CreateStoryEvent(eventTriggerCounter, this.transform.position);
                tempStoryEvent.Init();
                tempStoryEvent.TriggerTalkerEvent(Talker.OnlyTriggerEvent);
                break;
            // 觸發底圖重製事件
            case TalkCommandType.TriggerBackToMap:
                // Nothing happens without a subscriber. Otherwise the parameters give the phase, a
                // flash flag and a born-at-player flag, in that order.
                if (TriggerBackToMap != null)
                {
                    if (supportParameters.Length>0)
                    {
                        int tempPhase = int.Parse(supportParameters[0]);
                        // A lone phase parameter means flash on and born-at-player off.
                        if (supportParameters.Length == 1)
                        {
                            TriggerBackToMap(tempPhase, true, false);
                        }
                        else
                        {
                            // The flags are true only for the text "1". This branch reads both the
                            // second and the third parameter.
                            bool isFlash = int.Parse(supportParameters[1]) == 1 ? true : false;
                            bool isBornAtPlayer = int.Parse(supportParameters[2]) == 1 ? true : false;
                            TriggerBackToMap(tempPhase, isFlash, isBornAtPlayer);
                        }
                    }
                    else
                    {
                        // With no parameters, the asset's gotoPhase is used with flash on, and an
                        // error is logged to mark the path.
                        Debug.LogError("舊方法(由事件觸發器觸發) TriggerBackToMap:" + eventTriggerCounter.asset.name);
                        TriggerBackToMap.Invoke(eventTriggerCounter.asset.gotoPhase, true, false);
                    }
                }
                break;
            // 觸發教學事件
            case TalkCommandType.TriggerTutorial:
                // The tutorial number comes from the first parameter and must parse as an int.
                if (TriggerTutorial != null)
                {
                    TriggerTutorial.Invoke(int.Parse(supportParameters[0]));
                }

                break;
            // 打開手機關卡面板
            case TalkCommandType.TriggerPhoneLevelPage:
                // Fires only when a listener is attached.
                if (TriggerPhoneLevelPage != null)
                {
                    TriggerPhoneLevelPage();
                }

                break;
            // 觸發畫面震動
            case TalkCommandType.TriggerUIShake:
                ShakeManager.m.OneUIShake();
                break;
            // 觸發畫面震動
            case TalkCommandType.TriggerSceneShake:
                ShakeManager.SomeBigObjectTrigger();
                break;
            // 螢幕閃爍
            case TalkCommandType.TriggerFlash:
                // A first parameter overrides the asset's flashCostTime as the flash duration. The
                // colour always comes from the asset.
                if (supportParameters.Length > 0)
                {
                    MyGame.m.uiTransferBG.Flash(eventTriggerCounter.asset.color, float.Parse(supportParameters[0]));
                }
                else
                {
                    MyGame.m.uiTransferBG.Flash(eventTriggerCounter.asset.color, eventTriggerCounter.asset.flashCostTime);
                }
                break;
            case TalkCommandType.TriggerFlashLoop:
                MyGame.m.uiTransferBG.FlashLoop(eventTriggerCounter.asset.color, eventTriggerCounter.asset.flashCostTime);
                break;
            case TalkCommandType.MovieMode:
                MyGame.m.uiTransferBG.MovieMode();
                break;
            // 全黑遮幕(不會隨著提早對話跳過)
            case TalkCommandType.ChangeSceneColorUI:
                // With one or two parameters, the first is the cover duration. With any other
                // count, the duration is 1.
                if (supportParameters.Length == 1)
                {
                    MyGame.m.uiTransferBG.CoverGameScene(true, eventTriggerCounter.asset.color, float.Parse(supportParameters[0]));
                }
                else if (supportParameters.Length == 2)
                {
                    MyGame.m.uiTransferBG.CoverGameScene(true, eventTriggerCounter.asset.color, float.Parse(supportParameters[0]));
                }
                else
                {
                    MyGame.m.uiTransferBG.CoverGameScene(true, eventTriggerCounter.asset.color, 1);
                }
                break;
            // 遮幕清退
            case TalkCommandType.ChangeSceneOrigin:
                // Removes both the dark curtain and the scene cover together, using the first
                // parameter as the duration or 1 by default.
                if (supportParameters.Length == 1)
                {
                    MyGame.m.uiTransferBG.darkCurtain(false, eventTriggerCounter.asset.color, float.Parse(supportParameters[0]));
                    MyGame.m.uiTransferBG.CoverGameScene(false, eventTriggerCounter.asset.color, float.Parse(supportParameters[0]));
                }
                else
                {
                    MyGame.m.uiTransferBG.darkCurtain(false, eventTriggerCounter.asset.color, 1);
                    MyGame.m.uiTransferBG.CoverGameScene(false, eventTriggerCounter.asset.color, 1);
                }
                break;
            // 遮幕操控 1 出現 support1 時間
            case TalkCommandType.SceneBlockOn:
                MyGame.m.uiTransferBG.CoverGameScene(true, eventTriggerCounter.asset.color, float.Parse(supportParameters[0]));
                break;
            // 遮幕操控 0 退場 support0 時間
            case TalkCommandType.SceneBlockOff:
                MyGame.m.uiTransferBG.CoverGameScene(false, eventTriggerCounter.asset.color, float.Parse(supportParameters[0]));
                break;
            // 傳送回過去的 Map
            case TalkCommandType.TriggerTeleplotZoneMap:
                // The first parameter names the zone map to load. The mere presence of a second
                // parameter, whatever its value, clears the compass task and passes true to the
                // loader.
                if (supportParameters.Length > 0)
                {
                    // 讀取支援參數站存清除任務港
                    if (supportParameters.Length > 1)
                    {
                        MyGame.m.uiMapCompass.ClearTask();
                        MyGame.m.gamePhaseManeger.LoadingEnterStoryLevelNew(supportParameters[0], true, 0);
                    }
                    else
                    {
                        MyGame.m.gamePhaseManeger.LoadingEnterStoryLevelNew(supportParameters[0], false, 0);
                    }
                }
                else
                {
                    Debug.LogError("ZoneMap的名稱參數忘記填了!");
                }
                break;
            // 執行其他故事的旁白
            case TalkCommandType.TriggerOthersStoryEventAction:
                // Passes the asset's stroyEventAction to the registered StoryEvent. Without one,
                // only an error is logged.
                if (registeredStoryEvent != null)
                {
                    Debug.LogError("registeredStoryEvent:" + registeredStoryEvent.name);
                    registeredStoryEvent.CommandOthersStoryEvent(eventTriggerCounter.asset.stroyEventAction);
                }
                else
                {
                    Debug.LogError("registeredStoryEvent 是空的!");
                }
                break;
            // 檢查條件相依的事件
            case TalkCommandType.TriggerEventByCondition:
                // Fires other events only if the asset's first check counter is done. The
                // parameters themselves are the tags to fire.
                if (CheckTriggerHasDone(eventTriggerCounter.asset.checkCounterName[0]))
                {
                    // Since the outer split already used up the commas, each tag here is bare and
                    // has no parameters of its own. For example "cond,evA,evB" fires evA and evB
                    // with the same registered event and object.
                    this.RefreshCounter(supportParameters, registeredStoryEvent, registeredStoryObject);
                }
                break;
            case TalkCommandType.OpenLevelPage:
                // The first parameter is the page number. The tag and the registered event and
                // object go along with it.
                MyGame.m.uiLevelPage.OpenPage(int.Parse(supportParameters[0]), eventTriggerCounter.asset.tagEventName,
                    registeredStoryEvent, registeredStoryObject);
                break;
            case TalkCommandType.GetEquip:
                // The first parameter is the equipment tag. The item starts active only when a
                // second parameter equals "true".
                bool isActive = false;
                if (supportParameters.Length > 1)
                {
                    isActive = supportParameters[1] == "true" ? true : false;
                }
                MyGame.m.myEquipBag.PlayerGetEuipment(supportParameters[0], false, true, isActive);

                if (supportParameters[0] == "equipCreBombBall" && AchievementManager.isDLC_Crowdfunding )
                {
                    MyGame.m.myEquipBag.PlayerGetEuipment("equipPearlMilkTea", false, true, true);
                }
                break;
            case TalkCommandType.JumpTalkPhase:
                // Jumps the registered event to the phase given by the first parameter.
                registeredStoryEvent.JumpPhase(int.Parse(supportParameters[0]));
                break;
            case TalkCommandType.SwitchStoryObjectSprite:
                // The sprite comes from the asset's objectEmoji and is applied to the registered
                // StoryObject.
                registeredStoryObject.SwitchSprite(eventTriggerCounter.asset.objectEmoji);
                break;
            case TalkCommandType.Save:
                // "true" as the first parameter opens the save UI so the player can choose.
                // Anything else, or no parameter, saves directly with SaveJson(0, 0).
                bool isHaveUI = false;
                if (supportParameters.Length != 0)
                {
                    if (supportParameters[0] == "true")
                    {
                        isHaveUI = true;
                    }
                }

                if (isHaveUI)
                {
                    MyGame.m.uiSaveAndLoad.Open();
                    MyGame.m.uiSaveAndLoad.ActiveUIOperating(true);
                }
                else
                {
                    MyGame.m.jsonManager.SaveJson(0, 0);
                }
                break;
            case TalkCommandType.MusicInsert:
                // "stop" ends scene music. Any other first parameter is a music asset name, and
                // then a second parameter must be present to give the loop flag.
                if (supportParameters[0] == "stop")
                {
                    MyGame.m.musicScenePlayer.Stop();
                }
                else
                {
                    // Only the text "true" turns on looping.
                    var isLoop = supportParameters[1] == "true";
                    MyGame.m.musicScenePlayer.Play(MyGame.m.resDataBase.GetMusicAssetData(supportParameters[0]), true, isLoop);
                    // A third parameter seeks playback to that float position right after playback
                    // starts.
                    if (supportParameters.Length > 2)
                    {
                        MyGame.m.musicScenePlayer.Jump(float.Parse(supportParameters[2]));
                    }
                }
                break;
            // 打開遊戲標題
            case TalkCommandType.ShowSceneTitle:
                MyGame.m.uiSceneTitle.Open();
                break;
            // 雜訊震動
            case TalkCommandType.CameraEffectNoise:
                ShakeManager.m.WaveScreen(int.Parse(supportParameters[0]), float.Parse(supportParameters[1]));
                break;
            // 傳送主角
            case TalkCommandType.PlayerTeleplot:
                MyGame.m.stand.Teleplot(MyGame.m.mapZone.teleplotPosArray[int.Parse(supportParameters[0])].transform.position);
                break;
            // 環境-沙塵暴效果
            case TalkCommandType.CameraEffectSandStorm:
                ShakeManager.m.SwitchSandStorm(supportParameters[0] == "true");
                break;
            // 環境-黑夜效果
            case TalkCommandType.CameraEffectNight:
                ShakeManager.m.NightEffect(supportParameters[0] == "true");
                break;
            // 環境-記憶風格
            case TalkCommandType.CameraEffectMemoryMode:
                ShakeManager.m.MemoryMode(supportParameters[0] == "true");
                break;
            // 環境-鏡頭切換效果
            case TalkCommandType.CuttingEffect:
                ShakeManager.m.CuttingEffect(supportParameters[0] == "true");
                break;
            // 播放動畫
            case TalkCommandType.PlayVideo:
                MyGame.m.videoController.PlayTrailerVideo();
                break;
            // UI操作-開啟
            case TalkCommandType.OpenUI:
                // The first parameter names the UI. Names not listed here are ignored.
                switch (supportParameters[0])
                {
                    case "uiSupportPage":
                        MyGame.m.uiSupportPage.Init(true, supportParameters[1]);
                        MyGame.m.uiSupportPage.Open();
                        break;
                    case "uiMapCompass":
                        MyGame.m.uiMapCompass.Show();
                        break;
                    case "uiPlayerLevelGet":
                        MyGame.m.uiPlayerLevelGet.Show();
                        // uiPlayerLevelGet needs a second parameter: "true" picks the true title
                        // and anything else the fake one. The display is then refreshed with the
                        // player's current exp and level.
                        if (supportParameters[1] == "true")
                        {
                            MyGame.m.uiPlayerLevelGet.SetTittle(ExpTittleType.uiExpTittleTrue);
                        }
                        else
                        {
                            MyGame.m.uiPlayerLevelGet.SetTittle(ExpTittleType.uiExpTittleFake);
                        }
                        MyGame.m.uiPlayerLevelGet.ForceRefresh(MyGame.m.playerAccount.GetplayerCurrentExp(), MyGame.m.playerAccount.GetPlayerLevel());
                        break;
                    // "uiGuide" opens no panel; it switches the map zone into its special guide
                    // mode.
                    case "uiGuide":
                        MyGame.m.mapZone.Zone05stadardSpecialMode();
                        break;
                }
                break;
            // UI操作-關閉
            case TalkCommandType.CloseUI:
                // Hides the UI named by the first parameter. Unknown names do nothing.
                switch (supportParameters[0])
                {
                    case "uiSupportPage":
                    MyGame.m.uiSupportPage.Hide();
                    break;
                    case "uiMapCompass":
                        MyGame.m.uiMapCompass.Hide();
                        break;
                    case "uiPlayerLevelGet":
                        MyGame.m.uiPlayerLevelGet.Hide();
                        break;
                }
                break;
            case TalkCommandType.ChangeDifficultyValue:
                int nextValue = int.Parse(supportParameters[0]);
                // Only values 0 to 3 are accepted, and anything else is logged. The settings are
                // saved in both cases.
                if (nextValue>=0 && nextValue<=3)
                {
                    MyGame.difficultyValue = nextValue;
                }
                else
                {
                    Debug.LogError(eventTriggerCounter.asset.tagEventName + " 填入的數值不符合格式");
                }

                MyGame.m.uiGameSetting.Save();
                break;
            case TalkCommandType.WaveScreenSwitch:
                // The first parameter switches the wave effect. An optional second one sets the
                // second flag, which defaults to false.
                if (supportParameters.Length>1)
                {
                    ShakeManager.m.SwitchWaveScreen(supportParameters[0] == "true", supportParameters[1] == "true");
                }
                else
                {
                    ShakeManager.m.SwitchWaveScreen(supportParameters[0] == "true",false);
                }
                break;
            case TalkCommandType.SoundPlay:
                // One parameter plays a sound by name. Two parameters play it as a loop, with the
                // second parsed as a float. Any other count plays nothing.
                if (supportParameters.Length==1)
                {
                    SoundManager.m.Play(supportParameters[0],true);
                }
                else if (supportParameters.Length==2)
                {
                    SoundManager.m.PlayLoopAudio(supportParameters[0],float.Parse(supportParameters[1]));
                }
                break;
            case TalkCommandType.BackToTitle:
                MyGame.m.uiListTabsManager.BackToMainMemu(true);
                break;
            case TalkCommandType.CameraEffect3DView:
                MyGame.m.cameraFollow.Switch3DView(supportParameters[0] == "true");
                break;
            case TalkCommandType.ExitGame:
                MyGame.m.ExitGame();
                break;
            //  章節劇情修改病毒參照變數
            case TalkCommandType.ChangeVirusIndex:
                MyGame.m.virusObject.virusIndex = int.Parse(supportParameters[0]);
                MyGame.m.SaveDrama();
                break;
            //  [隱藏劇情] 特殊控制
            case TalkCommandType.DramaSpControl:
                // On Windows, the "World" directory is made sure to exist before any subcommand
                // runs, because the file subcommands below write into it.
                string spPath = CommonOperateFile.AllPlatformdParsePath("World", true);
                if (MyGame.isWindows)
                {
                    if (!CommonOperateFile.CheckDirectory(spPath))
                    {
                        CommonOperateFile.CreateDirectory(spPath);
                    }
                }

                // The first parameter picks the subcommand. Unknown values do nothing beyond the
                // directory check.
                switch (supportParameters[0])
                {
                    // 接入虛擬世界
                    case "AddFe":
                        // On Windows this writes a fixed text file into "World"; on other
                        // platforms it calls SaveInitVirtual instead.
                        if (MyGame.isWindows)
                        {
                            var tePATH = CommonOperateFile.AllPlatformdParsePath("Fei.program", true, "World");
                            CommonOperateFile.AllPlatformdSaveContent("The hope of the world", tePATH);
                        }
                        else
                        {
                            MyGame.m.SaveInitVirtual();
                        }
                        break;
                    // 退出虛擬世界
                    case "DeleteFe":
                        // Only Windows deletes the file; other platforms do nothing.
                        if (MyGame.isWindows)
                        {
                            CommonOperateFile.DeleteFile("World", "Fei.program");
                        }
                        break;
                    // Builds the file text from a localized header plus a fixed list of lines and
                    // writes it into "World", on Windows only.
                    case "AddBlockList":
                        if (MyGame.isWindows)
                        {
                            var banListContent = MyGame.m.resDataBase.GetLanguageAssetData("langUI", "banlistContent",false) + 
                                "\nBrannox\nQuillet\nTovik(Python)\nJessamo\nEvtadex\nvPell\nGrindle\nOrvanKu\nZ7\nSolvarin\nMeribeth\nEastgable\nTaoLinWei\nKorrinVash\nHullo!!\nもぐもぐのパンさん\nPoet who endlessly adores truffles";
                            CommonOperateFile.CreateFile("World", "BanList.txt", banListContent,true);
                        }
                        break;
                    // Runs on every platform: it writes fixed content to a file outside "World"
                    // and then re-initialises the achievement manager.
                    case "GoodEnd":
                        var tempPath = CommonOperateFile.AllPlatformdParsePath("evtadex.evtadex", false);
                        CommonOperateFile.AllPlatformdSaveContent("20211122", tempPath);
                        MyGame.m.achievementManager.Init();
                        break;
                }
                break;
            // 鏡頭操作
            case TalkCommandType.CameraPosition:
                // Three float parameters give the camera's x, y and z.
                MyGame.m.cameraFollow.SetCameraPosition(new Vector3(float.Parse(supportParameters[0]),float.Parse(supportParameters[1]), float.Parse(supportParameters[2])));
                break;
            // 覆蓋遮幕
            case TalkCommandType.SceneCoverAll:
                // The colour comes from the asset. The first parameter is the duration and the
                // second, read as "true", is the flag.
                MyGame.m.uiTransferBG.CoverAll(eventTriggerCounter.asset.color, float.Parse(supportParameters[0]), supportParameters[1] == "true");
                break;
            // 產生第一次啟動存檔提示
            case TalkCommandType.ShowFirstAutoSaveTip:
                MyGame.m.uiTransferBG.FirstNoteGameAutoSave(supportParameters[0] == "true");
                break;
            case TalkCommandType.SceneCGPerformerMode:
                // "false" turns CG mode off. Any other value turns it on and passes that value as
                // the CG to show.
                if (supportParameters[0] == "false")
                {
                    MyGame.m.uiTransferBG.SwitchCGMode(false);
                }
                else
                {
                    MyGame.m.uiTransferBG.SwitchCGMode(true, supportParameters[0]);
                }
                break;
            case TalkCommandType.SceneCGPerformerOperate:
                // Five floats: start x and y, speed x and y, then a last value passed as the third
                // argument.
                Vector2 startPos = new Vector2(float.Parse(supportParameters[0]), float.Parse(supportParameters[1]));
                Vector2 speedDir = new Vector2(float.Parse(supportParameters[2]), float.Parse(supportParameters[3]));
                MyGame.m.uiTransferBG.MoveCGMode(startPos, speedDir, float.Parse(supportParameters[4]));
                break;
            case TalkCommandType.TalkCharClear:
                MyGame.m.uiBattleMessage.HideNpcCG(int.Parse(supportParameters[0]));
                break;
            case TalkCommandType.ClearStoryTalk:
                MyGame.m.uiBattleMessage.ClearAllTalker();
                break;
            case TalkCommandType.StoryObjectMove:
                // The index refers to the StoryObject's own event's object list. For example,
                // parameters "1,0.5,3,0" move object 1 by the vector (3,0), with 0.5 as the last
                // argument.
                registeredStoryObject.storyEvent.storyObjects[int.Parse(supportParameters[0])].Move(
                    new Vector2(float.Parse(supportParameters[2]), float.Parse(supportParameters[3])), float.Parse(supportParameters[1]));
                break;
            case TalkCommandType.StoryObjectAction:
                // Parameters are the object index, the animation name and a "true" flag as the
                // second argument.
                registeredStoryObject.storyEvent.storyObjects[int.Parse(supportParameters[0])].spineBase.PlayAnimation(supportParameters[1], supportParameters[2] == "true");
                break;

            case TalkCommandType.Achievement:
                MyGame.m.achievementManager.CompleteAchievement(supportParameters[0]);
                break;
            case TalkCommandType.CovertFullSceneUI:
                // The first parameter sets the raycast-blocking flag. The second picks white,
                // black or red, and any other colour does nothing. The third is the duration.
                bool isBlocksRaycasts = supportParameters[0] == "true";
                switch (supportParameters[1])
                {
                    case "white":
                        MyGame.m.uiTransferBG.darkCurtain(isBlocksRaycasts, Color.white, float.Parse(supportParameters[2]));
                        break;
                    case "black":
                        MyGame.m.uiTransferBG.darkCurtain(isBlocksRaycasts, Color.black, float.Parse(supportParameters[2]));
                        break;
                    case "red":
                        MyGame.m.uiTransferBG.darkCurtain(isBlocksRaycasts, Color.red, float.Parse(supportParameters[2]));
                        break;
                }
                break;
            case TalkCommandType.RemoteJumpPhase:
                // Looks up another StoryEvent in the map zone by name and jumps it to the phase in
                // the second parameter. A missing event is only logged.
                tempStoryEvent = MyGame.m.mapZone.GetStoryEvent(supportParameters[0]);
                if (tempStoryEvent!=null)
                {
                    tempStoryEvent.JumpPhase(int.Parse(supportParameters[1]));
                }
                else
                {
                    Debug.LogError("找不到" + supportParameters[0]);
                }
                break;
            case TalkCommandType.AddMessage:
                // Each parameter is an event asset tag, added to the message UI as an option.
                foreach (var tempEvent in supportParameters)
                {
                    MyGame.m.uiMessageCall.AddOption(MyGame.m.resDataBase.GetEventAssetData(tempEvent));
                }
                break;
            // 移除封號
            case TalkCommandType.RemoveMessage:
                // Stays null when no parameter is given; that case is logged and the command ends
                // there.
                string supportDirectType = null; 
                if (supportParameters.Length > 0)
                {
                    supportDirectType = supportParameters[0];
                }
                // "all" is handled after this chain so that it clears every message. Any other
                // value is first tried as a message class name.
                if (supportDirectType==null)
                {
                    Debug.LogError("沒輸入參數");
                    break;
                }
                else if (supportDirectType=="all")
                {
                }
                else
                {
                    // A name that maps to a class removes every message of that class. A name that
                    // does not is looked up as an event asset and added as an option.
                    var tempType = MyGame.m.uiMessageCall.GetMessageClass(supportDirectType);
                    if (tempType != MessageClass.None)
                    {
                        MyGame.m.uiMessageCall.RemoveMessageByClass(tempType);
                    }
                    else
                    {
                        MyGame.m.uiMessageCall.AddOption(MyGame.m.resDataBase.GetEventAssetData(supportParameters[0]));
                    }
                }

                if (supportDirectType == "all")
                {
                    MyGame.m.uiMessageCall.ClearAllMessage();
                }
                break;
            case TalkCommandType.ForceInstallEquip:
                // Acts only on an item already in the bag. If it is already equipped, nothing
                // changes; otherwise it is logged as not owned when missing from the bag.
                if (MyGame.m.myEquipBag.GetBagItemByTagName(supportParameters[0]) != null)
                {
                    if (MyGame.m.myEquipBag.GetCurrentEquipByTagName(supportParameters[0]) == null)
                    {
                        EquipmentItem item = MyGame.m.myEquipBag.GetBagItemByTagName(supportParameters[0]);
                        // The slot to replace comes from GetCurrentEquipAuto, using the item's own
                        // isActive flag.
                        MyGame.m.myEquipBag.SwitchEquip(item, MyGame.m.myEquipBag.GetCurrentEquipAuto(item.assetData.isActive).assetDataTagName);
                    }
                }
                else
                {
                    Debug.LogError("未擁有:" + supportParameters[0]);
                }
                break;
            case TalkCommandType.RemoteAction:
                tempStoryEvent = MyGame.m.mapZone.GetStoryEvent(supportParameters[0]);
                if (tempStoryEvent != null)
                {
                    tempStoryEvent.CommandOthersStoryEvent(supportParameters[1]);
                }
                else
                {
                    Debug.LogError("找不到" + supportParameters[0]);
                }
                break;
            case TalkCommandType.Face:
                // Parameters are the target index, an auto flag and a face-right flag. Index -1
                // targets the companion object, and does nothing when no companion exists.
                int tempIndex = int.Parse(supportParameters[0]);
                bool isAuto = supportParameters[1] == "true";
                bool isToRight = supportParameters[2] == "true";
                // The same -1 rule appears in SpinePlay below, which also reuses this tempIndex
                // variable.
                if (tempIndex == -1)
                {
                    if (this.tempFriendStoryObject != null)
                    {
                        this.tempFriendStoryObject.FlipToPlayer(isAuto, isToRight);
                    }
                }
                else
                {
                    registeredStoryEvent.storyObjects[tempIndex].FlipToPlayer(isAuto, isToRight);
                }
                break;
            case TalkCommandType.RefreshTask:
                // Clears the compass, then shows the localized task name of the event asset named
                // by the first parameter and initialises the compass with that asset's tag.
                MyGame.m.uiMapCompass.Clear();
                EventAssetData tempEvent1 = MyGame.m.resDataBase.GetEventAssetData(supportParameters[0]);
                string tempShowName = MyGame.m.resDataBase.GetLanguageAssetData("langTask", tempEvent1.taskDisplayTagName);
                MyGame.m.uiMapCompass.AddElementNoStoryEvent(tempShowName);
                MyGame.m.uiMapCompass.Init(tempEvent1.tagEventName);
                break;
            case TalkCommandType.GetEquipSp:
                MyGame.m.myEquipBag.GetLostEquipInStoryMode();
                break;
            case TalkCommandType.ResetEventTriggerCounter:
                ResetTrigger(supportParameters[0]);
                break;
            case TalkCommandType.SpinePlay:
                tempIndex = int.Parse(supportParameters[0]);
                if (tempIndex == -1)
                {
                    if (this.tempFriendStoryObject != null)
                    {
                        this.tempFriendStoryObject.DramaPlaySpine(supportParameters[1]);
                    }
                }
                else
                {
                    registeredStoryEvent.storyObjects[tempIndex].DramaPlaySpine(supportParameters[1]);
                }
                break;
            case TalkCommandType.AddMessageCondition:
                // The first parameter names a counter. The second, read as "true", asks for
                // existing messages of one class to be removed first.
                var tempAssetData = GetEventTriggerCounter(supportParameters[0]);
                var needRemoveOldMessageCondition = supportParameters[1] == "true";
                if (tempAssetData != null)
                {
                    // New options are added only when the named counter has reached its required
                    // count. Before that, nothing changes.
                    if (tempAssetData.CheckCountDown())
                    {
                        // The class to remove is taken from the third parameter's asset. A class
                        // of None removes nothing.
                        if (needRemoveOldMessageCondition)
                        {
                            var tempMessageCondition = MyGame.m.resDataBase.GetEventAssetData(supportParameters[2]);
                            var tempClassMessageType = tempMessageCondition.messageClass;
                            if (tempClassMessageType != MessageClass.None)
                            {
                                MyGame.m.uiMessageCall.RemoveMessageByClass(tempClassMessageType);
                            }
                        }

                        // Every parameter from the third onward is added as an option, so the
                        // asset that supplied the class is also added.
                        for (int i = 2; i < supportParameters.Length; i++)
                        {
                            MyGame.m.uiMessageCall.AddOption(MyGame.m.resDataBase.GetEventAssetData(supportParameters[i]));
                        }
                    }
                }
                else
                {
                    Debug.LogError("TalkCommandType.AddMessageCondition找不到:" + supportParameters[0]);
                }

                break;
        }
    }

    /// <summary>
    /// Linear search returning the first counter with this tag, or null when none matches. Callers
    /// that read fields from the result right away need the tag to exist.
    /// </summary>
    public EventTriggerCounter GetEventTriggerCounter(string tagName)
    {
        foreach (var tempCounter in eventTriggerCounters)
        {
            if (tagName == tempCounter.asset.tagEventName)
            {
                return tempCounter;
            }
        }
        return null;
    }

    /// <summary>
    /// Uses the same rule as RefreshCounter: a finished event can fire again only if its asset
    /// allows repeats. An unknown tag returns false and logs an error.
    /// </summary>
    public bool CheckCanTrigger(string tagName)
    {
        foreach (var tempEvent in eventTriggerCounters)
        {
            if (tagName == tempEvent.asset.tagEventName)
            {
                if (tempEvent.hasDone && !tempEvent.asset.isRepeat)
                {
                    return false;
                }
                else
                {
                    return true;
                }
            }
        }
        Debug.LogError(tagName + ":沒有對應的tagName 是不是輸入錯了");
        return false;
    }

    /// <summary>
    /// 檢查事件是否執行過 - 輸入tagName
    /// </summary>
    /// <param name="tagName"></param>
    /// <returns></returns>
    public bool CheckTriggerHasDone(string tagName)
    {
        // True once the event has fired at least once, whatever its repeat setting. An unknown tag
        // is logged and returns false, so it looks the same as not done.
        foreach (var tempEvent in eventTriggerCounters)
        {
            if (tagName == tempEvent.asset.tagEventName)
            {
                if (tempEvent.hasDone)
                {
                    Debug.LogError(tagName + ":已經完成了");
                    return true;
                }
                else
                {
                    return false;
                }
            }
        }
        Debug.LogError(tagName + ":沒有對應的tagName 是不是輸入錯了");
        return false;
    }

    /// <summary>
    /// 檢查事件是否可以執行 - 輸入tagName
    /// </summary>
    /// <param name="tagName"></param>
    /// <returns></returns>
    public bool CheckTriggerCanTrigger(string tagName)
    {
        // Same result as CheckCanTrigger, but it also logs when a finished, non-repeatable event
        // is refused.
        foreach (var tempEvent in eventTriggerCounters)
        {
            if (tagName == tempEvent.asset.tagEventName)
            {
                if (tempEvent.hasDone && !tempEvent.asset.isRepeat)
                {
                    Debug.LogError(tagName + ":已經執行過且也未勾選可重複,因此不能在執行此事件");
                    return false;
                }
                else
                {
                    return true;
                }
            }
        }
        Debug.LogError(tagName + ":沒有對應的tagName 是不是輸入錯了");
        return false;
    }

    /// <summary>
    /// 重設觸發器
    /// </summary>
    /// <param name="tagName"></param>
    public void ResetTrigger(string tagName)
    {
        // Resets only the first matching counter and logs the reset. A tag that matches nothing is
        // logged as a failure.
        foreach (var tempEvent in eventTriggerCounters)
        {
            if (tagName == tempEvent.asset.tagEventName)
            {
                tempEvent.Reset();
                Debug.LogError(tagName + ":計數器重置");
                return;
            }
        }
        Debug.LogError(tagName + ":計數器重置失敗，沒有對應的tagName 是不是輸入錯了");
    }

    /// <summary>
    /// 開啟一個劇情事件場景，劇情事件場景就是指包含 storyObject 的非battle 場景
    /// </summary>
    /// <param name="e"></param>
    /// <param name="position"></param>
    public StoryEvent CreateStoryEvent(EventTriggerCounter e, Vector3 position)
    {
        // Creates the StoryEvent object but does not call Init. Each caller in TriggerStoryEvent
        // calls Init itself.
        StoryEvent tempStoryEvent = null;
        Transform tempParent = MyGame.m.transform;

        // In story mode with a map zone loaded, new events go under the zone's derivativeGroup.
        // Otherwise they go under the MyGame object.
        if (MyGame.m.mapZone != null && MyGame.m.isStoryMode)
        {
            tempParent = MyGame.m.mapZone.derivativeGroup;
        }

        // An asset without its own prefab uses the shared "storyEventSample" prefab, which always
        // has its text replaced from the asset.
        if (e.asset.storyEvent == null)
        {
            GameObject tempStoryEventobject = GameObject.Instantiate(MyGame.m.resDataBase.GetObjectSource("storyEventSample"),position,  Quaternion.identity, tempParent);
            tempStoryEvent = tempStoryEventobject.GetComponent<StoryEvent>();
            tempStoryEvent.ReplaceTextAssetRes(e.asset);
        }
        else
        {
            // An asset with its own prefab keeps that prefab's text unless isOverrideTextAsset is
            // set.
            if (e.asset.isOverrideTextAsset)
            {
                tempStoryEvent = GameObject.Instantiate(e.asset.storyEvent, position, Quaternion.identity, tempParent);
                tempStoryEvent.ReplaceTextAssetRes(e.asset);
            }
            else
            {
                tempStoryEvent = GameObject.Instantiate(e.asset.storyEvent, position, Quaternion.identity, tempParent);
            }
        }

        // Applied to every created event, whichever prefab was used.
        tempStoryEvent.ReplaceFriendStoryObject(e.asset);

        // 結束後再刪除
        tempStoryEvent.suicideByTalkEnd = e.asset.suicideByTalkEnd;
        // Records which counter tag produced this event, together with the suicideByTalkEnd
        // setting from the asset.
        tempStoryEvent.derivativeFromEventCounterTagName = e.asset.tagEventName;
        return tempStoryEvent;
    }

    /// <summary>
    /// Returns the companion's transform, creating it near the player on the first call. Later
    /// calls return the same object until it is cleared.
    /// </summary>
    public Transform CreateFriendAndCheck(StoryObject friendStoryObject)
    {
        // 如果已經有角色了
        if (tempFriendStoryObject != null)
        {
            // This stays true during the 0.5-second removal delay, so a call in that window
            // returns the object that is being removed.
            return tempFriendStoryObject.transform;
        }

        Vector3 tempPosition = Vector3.zero;
        // The first offset that passes all checks wins. If every offset fails, the loop leaves
        // tempPosition at the last offset, which is zero, so the companion appears on the player.
        foreach (var addPos in addPosArray)
        {
            tempPosition = MyGame.m.stand.transform.position + addPos;
            bool isTooNear = false;

            // Rejects a spot within checkRange of any StoryObject known to the level loader.
            foreach (var storyObject in MyGame.m.toolLoadMusicLevel.GeEntListEX<StoryObject>())
            {
                if (Vector2.Distance(tempPosition, storyObject.transform.position) < checkRange)
                {
                    Debug.LogError("-----Break!!");
                    isTooNear = true;
                    break;
                }
            }

            // 在層疊內檢測是否可產生 storyobject
            RaycastHit2D hit = Physics2D.CircleCast(tempPosition , checkRangeColl, Vector2.zero,0,
                MyGame.layerMask3dBuild);

            RaycastHit2D hit2 = Physics2D.CircleCast(tempPosition, checkRangeColl, Vector2.zero, 0,
                MyGame.layerMaskBlockColl);

            // Either circle cast touching a building or blocking collider also rejects the spot.
            if (hit.collider != null)
            {
                isTooNear = true;
            }
            if (hit2.collider != null)
            {
                isTooNear = true;
            }

            if (!isTooNear)
            {
                break;
            }
        }

        // The given prefab is used if there is one; otherwise the generic "storyObjectFriend"
        // resource. The new object gets no parent.
        GameObject friendStoryObjectgameObject = null;
        if (friendStoryObject != null)
        {
            friendStoryObjectgameObject = GameObject.Instantiate(friendStoryObject.gameObject, tempPosition, Quaternion.identity);
        }
        else
        {
            friendStoryObjectgameObject = GameObject.Instantiate(MyGame.m.resDataBase.GetObjectSource("storyObjectFriend"), tempPosition, Quaternion.identity);
        }

        // Kept in tempFriendStoryObject so that later calls and the -1 index reach this same
        // object.
        tempFriendStoryObject = friendStoryObjectgameObject.GetComponent<StoryObject>();
        tempFriendStoryObject.TriggerVisable();
        return tempFriendStoryObject.transform;
    }

    /// <summary>
    /// Does nothing when there is no companion. Otherwise removal runs as a coroutine on this
    /// component.
    /// </summary>
    public void ClearFriendAndCheck()
    {
        if (tempFriendStoryObject != null)
        {
            StartCoroutine(IClearFriendAndCheck());
        }
    }

    /// <summary>
    /// 獲取當前的夥伴StoryObject
    /// </summary>
    /// <returns></returns>
    public StoryObject GetCurrentFriend()
    {
        if (tempFriendStoryObject == null)
        {
            Debug.LogError("夥伴尚未被創造於場上");
            return null;
        }
        else
        {
            return tempFriendStoryObject;
        }
    }

    /// <summary>
    /// Plays the companion's death, waits half a second, then destroys it. The reference is cleared
    /// only at the end, which is when a new companion can be created.
    /// </summary>
    IEnumerator IClearFriendAndCheck()
    {
        tempFriendStoryObject.Dead();
        yield return new WaitForSeconds(0.5f);
        GameObject.Destroy(tempFriendStoryObject.transform.gameObject);
        tempFriendStoryObject = null;
    }

    /// <summary>
    /// Clears the chapter event, so Update starts draining queued events again and talk presses no
    /// longer go to that event.
    /// </summary>
    public void ReleaseCurrentChapterStoryEvent()
    {
        currentChapterStoryEvent = null;
    }
}
