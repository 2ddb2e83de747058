/*
 * Moves the game between phases: starting a run, loading zone scenes additively through
 * Addressables, returning to the zone map, and opening or closing a desktop scene. Start stores
 * three story-event callbacks that point back into this component. EnterZoneMapChapter and
 * UnloadScene both run the ILoadScene coroutine, which covers the screen, unloads the registered
 * zone and its music, loads the new scene and its music, and then replays entry story events, save
 * data and mode-specific equipment. The isSceneLoading flag and the MyGame.gameStop flag bracket
 * that work, and EnterZoneMap clears MyGame.gameStop at the end. CheckFe and ChechBanList read
 * files on Windows, or a JSON virtual file system elsewhere, to choose story branches.
 */
using SolvaRo.GameEvent;
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.AddressableAssets;
using UnityEngine.ResourceManagement.AsyncOperations;
using UnityEngine.ResourceManagement.ResourceProviders;
using UnityEngine.SceneManagement;
using static ElementStateManeger;

public class GamePhaseManeger : MonoBehaviour
{
    /// <summary>
    /// True while ILoadScene is running. Starting another load while it is set only logs an error,
    /// and both loads then run at the same time.
    /// </summary>
    public bool isSceneLoading;

    int displayProgress;
    int toProgress;
    /// <summary>
    /// Cached yield instruction shared by the progress loops, so polling each frame does not
    /// allocate a new WaitForEndOfFrame.
    /// </summary>
    WaitForEndOfFrame waitForEndOfFrame = new WaitForEndOfFrame();

    private void Start()
    {
        // Plain assignment replaces whatever delegate storyEventManager held, so story events
        // return to the map, open the phone page or advance the tutorial through this component.
        MyGame.m.storyEventManager.TriggerBackToMap = EnterZoneMap;
        MyGame.m.storyEventManager.TriggerPhoneLevelPage = EnterPhoneLevelPage;
        MyGame.m.storyEventManager.TriggerTutorial = TriggerTutorial00;
    }

    /// <summary>
    /// Stops scene music, cancels title art, sets the in-game flag and mode, and resets story and
    /// tutorial state before any save data is built. The JSON manager is called last.
    /// </summary>
    public void StartGame(string zoneTag = null, ModeType modeType = ModeType.Story)
    {
        MyGame.m.musicScenePlayer.Stop();
        MyGame.m.TittleArtCancel();
        MyGame.isInGame = true;
        MyGame.modeType = modeType;
        MyGame.m.storyEventManager.Init();
        MyGame.m.tutorial.Init();

        // Null and empty tags both start from the default "Zone103" with NewJson's first argument
        // false. Any other tag passes true together with that tag.
        if (string.IsNullOrEmpty(zoneTag))
        {
            MyGame.m.jsonManager.NewJson(false, "Zone103");
        }
        else
        {
            MyGame.m.jsonManager.NewJson(true, zoneTag);
        }
        // Replaces the map section active state with an empty list before LoadMapZone(true) runs.
        MyGame.m.uiMap.ReplaceMapSectionActiveState(new List<MapSectionJsonObject>());

        MyGame.m.jsonManager.LoadMapZone(true);
    }

    /// <summary>
    /// Runs the same sequence as StartGame with a zone tag. It leaves MyGame.isInGame and
    /// MyGame.modeType untouched, so the mode switches in ILoadScene see whatever mode was set
    /// earlier.
    /// </summary>
    public void StartRushMode(string zoneTag, ModeType modeType = ModeType.None)
    {
        MyGame.m.musicScenePlayer.Stop();
        MyGame.m.TittleArtCancel();
        MyGame.m.storyEventManager.Init();
        MyGame.m.tutorial.Init();
        MyGame.m.jsonManager.NewJson(true, zoneTag);
        MyGame.m.jsonManager.LoadMapZone(true);
    }


    /// <summary>
    /// Thin entry point whose default arguments match LoadingEnterStoryLevelNew.
    /// </summary>
    public void EnterZoneMapChapter(string zoneName, bool isFirstEnter = false, int phaseIndex = 0)
    {
        LoadingEnterStoryLevelNew(zoneName, isFirstEnter, phaseIndex);
    }



    /// <summary>
    /// Maps a tutorial index to a tutorial task. Only index 0 also returns to the map, at phase 0
    /// with black cover and from-battle handling. Index 2 also unlocks the equip button. Indices 3,
    /// 4 and any others do nothing.
    /// </summary>
    public void TriggerTutorial00(int tutorIndex)
    {
        switch (tutorIndex)
        {
            case 0:
                EnterZoneMap(0, true, true);
                Debug.Log("TriggerTutorial00");
                MyGame.m.tutorial.SetTask(Tutorial.BossTutorialPhase.tryMove);
                break;
            case 1:
                Debug.Log("TriggerTutorial02");
                MyGame.m.tutorial.SetTask(Tutorial.BossTutorialPhase.tryFind);
                break;
            case 2:
                Debug.Log("TriggerTutorial03");
                MyGame.m.tutorial.SetTask(Tutorial.BossTutorialPhase.tryGetCore);
                MyGame.m.tutorial.lockBtnEquip = false;
                break;
            case 5:
                Debug.Log("TriggerTutorial05");
                MyGame.m.tutorial.SetTask(Tutorial.BossTutorialPhase.tryDash);
                break;
        }
    }

    /// <summary>
    /// 返回到某一村莊
    /// </summary>
    public void EnterZoneMap(int gotoPhase, bool isBlack, bool isFromBattle)
    {
        //如果返回地圖，代表要再次更新地圖狀態(抵達>確認>防止誤觸)
        Debug.Log("EnterZoneMap:該更新地圖狀態了");

        //返回初始化材料
        if (isFromBattle)
        {
            // From-battle returns reset the music level with BackToMap(false) before the overlay
            // changes or the phase moves.
            MyGame.m.toolLoadMusicLevel.BackToMap(false);
        }

        //遮罩
        if (isBlack)
        {
            // Both overlay calls pass false, the same value ILoadScene uses to lift the cover it
            // raised with true.
            MyGame.m.uiTransferBG.darkCurtain(false, Color.black, 1);
            MyGame.m.uiTransferBG.CoverGameScene(false, Color.black);
        }

        // -1 keeps the current phase. For example, gotoPhase 2 calls NextPhase(2), while -1 goes
        // straight to showing the player.
        if (gotoPhase != -1)
        {
            MyGame.m.mapZone.NextPhase(gotoPhase);
        }
        Debug.Log("進入地圖");

        Debug.LogError("注意：可能遊戲備暫停了！！！");
        // The player is shown and reborn before the map refresh, so the refresh runs with the
        // player active.
        MyGame.m.stand.Show();
        MyGame.m.stand.Reborn();
        MyGame.m.mapZone.Refresh();

        if (isFromBattle)
        {
            MyGame.m.uiSceneTitle.Open();
        }

        // Within this component, only this method clears gameStop after LoadingEnterStoryLevelNew
        // sets it. Load paths that never call EnterZoneMap leave it true.
        MyGame.gameStop = false;
    }

    public void EnterPhoneLevelPageChapter()
    {
        // Raises the story counter for the phone preface event.
        string[] state = { "event_phone_preface" };
        MyGame.m.storyEventManager.RefreshCounter(state);
    }

    public void EnterPhoneLevelPage()
    {
        // Stored as storyEventManager's TriggerPhoneLevelPage in Start. It completes the current
        // level through toolLoadMusicLevel with both flags false.
        MyGame.m.toolLoadMusicLevel.CompleteLevel(false, false);
        Debug.LogError("進入手機選單囉!");
    }


    /// <summary>
    /// 載入節奏遊戲模式中
    /// </summary>
    public void LoadingEnterStoryLevelNew(string zoneName, bool isFirstEnter = false, int phaseIndex = 0)
    {
        // Halts gameplay for the whole transition. EnterZoneMap releases it later.
        MyGame.gameStop = true;

        // Only a registered zone is unloaded. On the first load mapZone is null, so ILoadScene
        // skips unloading.
        bool isUnloadCurrentScene = false;
        if (MyGame.m.mapZone != null)
        {
            isUnloadCurrentScene = true;
        }

        MyGame.m.stand.Hide();
        if (isFirstEnter)
        {
            // Compass tasks are cleared only on a first entry, so resumed loads keep their tasks.
            MyGame.m.uiMapCompass.ClearTask();
        }
        StartCoroutine(ILoadScene(zoneName, isFirstEnter, phaseIndex, isUnloadCurrentScene));
    }

    public void UnloadScene()
    {
        MyGame.m.stand.SwitchColl(false);
        // Runs ILoadScene in unload-only mode: no zone name, unloading enabled, and an early exit
        // before any load.
        StartCoroutine(ILoadScene(null, false, 0, true, true));
    }

    /// <summary>
    /// 加载章节场景
    /// </summary>
    IEnumerator ILoadScene(string zoneName, bool isFirstEnter, int phaseIndex, bool isUnloadCurrentScene, bool isOnlyUnload = false)
    {
        // Only logs the overlap; the second coroutine still proceeds.
        if (isSceneLoading)
            Debug.LogError("同時有兩個ILoadScene在跑，這可能會導致不可預期的BUG，請修正");
        isSceneLoading = true;

        // The screen is covered only if the dark curtain is not already black. The one-second wait
        // lets the cover finish before the scenes change.
        if (!MyGame.m.uiTransferBG.CheckDarkCurtainIsBlack())
        {
            MyGame.m.uiTransferBG.CoverGameScene(true, Color.black);
            yield return new WaitForSeconds(1);
        }


        displayProgress = 0; //設定顯示是為0    
        // Recorded before any unloading, so in unload-only mode this becomes null.
        MyGame.m.nowLoaddingZoneName = zoneName;
        if (isUnloadCurrentScene)
        {
            if (MyGame.m.mapZone != null)//unload search
            {
                // The scene is unloaded by the zone's ZoneName, so that name must match the loaded
                // scene's name. The unload is started but not awaited.
                string tmpName = MyGame.m.mapZone.ZoneName;

                // Mirrors the MusicAssetDatasInit calls made after a zone loads. It must run while
                // mapZone still points at the outgoing zone.
                if (MyGame.m.mapZone.sceneMusicData != null) MyGame.m.resDataBase.MusicAssetDatasRemove(new List<MusicAssetData> { MyGame.m.mapZone.sceneMusicData });
                if (MyGame.m.mapZone.sceneAnotherMusicDatas != null && MyGame.m.mapZone.sceneAnotherMusicDatas.Count > 0) MyGame.m.resDataBase.MusicAssetDatasRemove(MyGame.m.mapZone.sceneAnotherMusicDatas);

                //讀取章節清除過場
                SceneManager.UnloadSceneAsync(tmpName);
            }

            // Video state is cleared on every unload, even when no zone was registered.
            MyGame.m.videoController.Clear();
            MyGame.m.resDataBase.currentVideoSourceRes = null;
        }

        // The unload-only exit clears isSceneLoading itself because the end of the coroutine is
        // never reached. The cover stays up.
        if (isOnlyUnload)
        {
            isSceneLoading = false;
            yield break;
        }

        // The loading page opens before the scene load starts, so progress updates have somewhere
        // to show.
        MyGame.m.uiFullCover.SceneStart(LoadPageType.Scene);
        //取得載入區域的非同步控制操作
        AsyncOperationHandle<SceneInstance> asyncOperationHandle = Addressables.LoadSceneAsync(zoneName, LoadSceneMode.Additive, true, 100);

        MyGame.m.uiFullCover.SetDebugStateString("Sx10_Connecting...");
        // Polls once per frame. For example, PercentComplete 0.5 shows "50%" and sets the load
        // index to 0.5.
        while (!asyncOperationHandle.IsDone) //如果讀取中        
        {
            MyGame.m.uiFullCover.SetDebugStateValue((asyncOperationHandle.PercentComplete * 100f).ToString() + "%");
            MyGame.m.uiFullCover.SeForcetLoadIndex(asyncOperationHandle.PercentComplete);
            yield return waitForEndOfFrame;
        }
        // Forces the display to full once the handle is done, whatever the last polled value was.
        MyGame.m.uiFullCover.SetDebugStateValue("100%");
        MyGame.m.uiFullCover.SeForcetLoadIndex(1f);

        // Zones without a chapter music label get null and skip the music block entirely.
        string musicTagName = GetAddressTagByZoneName(zoneName);
        if (musicTagName != null)//load music
        {
            MyGame.m.uiFullCover.SetDebugStateString("音樂讀取...");
            // A default handle is assigned first, so op is still defined if LoadAssetsAsync throws
            // and the exception is only logged.
            AsyncOperationHandle<IList<MusicAssetData>> op = new AsyncOperationHandle<IList<MusicAssetData>>();
            try
            {
                op = Addressables.LoadAssetsAsync<MusicAssetData>(musicTagName, null);
            }
            catch (Exception e)
            {
                Debug.LogError("該標籤可能沒有讀到檔案:" + e.Message);
            }

            // Waits frame by frame for the labelled music assets, then hands the result list to
            // resDataBase.
            while (!op.IsDone) //如果讀取中        
            {
                MyGame.m.uiFullCover.SetDebugStateValue((asyncOperationHandle.PercentComplete * 100f).ToString() + "%");
                yield return waitForEndOfFrame;
            }

            MyGame.m.resDataBase.MusicAssetDatasInit(op.Result);
            MyGame.m.uiFullCover.SetDebugStateValue("100%");
            // Replaces op with a default handle after its result has been passed on.
            op = new AsyncOperationHandle<IList<MusicAssetData>>();
        }


        // A fixed one-second pause plus one physics step, taken before searching the new scene for
        // its root object.
        MyGame.m.uiFullCover.SetDebugStateString("Sx11_Connecting...");
        yield return new WaitForSeconds(1);

        yield return new WaitForFixedUpdate();

        //讀取章節
        MyGame.m.mapZone = GameObject.Find(zoneName).GetComponent<MapZone>();
        // The lookup above requires the loaded scene to contain a GameObject named exactly
        // zoneName with a MapZone component. Init then receives the same name.
        MyGame.m.mapZone.Init(zoneName);

        // Registers the zone's own music. The unload block removes these same entries.
        if (MyGame.m.mapZone.sceneMusicData != null) MyGame.m.resDataBase.MusicAssetDatasInit(new List<MusicAssetData> { MyGame.m.mapZone.sceneMusicData });
        if (MyGame.m.mapZone.sceneAnotherMusicDatas != null && MyGame.m.mapZone.sceneAnotherMusicDatas.Count > 0) MyGame.m.resDataBase.MusicAssetDatasInit(MyGame.m.mapZone.sceneAnotherMusicDatas);


        // Only the Zone97 variants take a video source, and only when the controller does not
        // already hold a video.
        if (zoneName == "Zone97" || zoneName == "Zone97standard")
        {
            if (MyGame.m.videoController.IsHasVideo() == false)
            {
                MyGame.m.resDataBase.currentVideoSourceRes = MyGame.m.mapZone.GetComponent<VideoSourceRes>();
            }
        }

        // Waits, one physics step at a time, until the loading page reports the player view is
        // done.
        while (!MyGame.m.uiFullCover.CheckPlayerViewIsDone())
        {
            yield return new WaitForFixedUpdate();
        }


        MyGame.m.uiFullCover.SceneEnd();
        yield return new WaitForSeconds(1);

        Debug.Log("--------- " + zoneName + " 載入完成 ----------");

        // The scene title is prepared from the new zone's data here and opened later by
        // EnterZoneMap on from-battle returns.
        MyGame.m.uiSceneTitle.Set(MyGame.m.mapZone.titleName, MyGame.m.mapZone.chName, MyGame.m.mapZone.isUseLangUI);
        if (isFirstEnter)
        {
            MyGame.m.uiMessageCall.ClearAllMessage();
        }

        // Trigger counters always load first. Player state loads here only on a first entry;
        // otherwise it loads after LoadZoneSceneTrigger below.
        MyGame.m.jsonManager.LoadTriggerCounters();
        if (isFirstEnter)
        {
            MyGame.m.jsonManager.LoadPlayerState();
        }
        // Set only by the Zone05standard branch, to stop the forced-drama resume at the end from
        // running.
        bool isSpecialHandling = false;
        MyGame.m.uiStoryFastForward.ShowButtonTip = false;
        // A first entry at phase 0 plays the zone's entry event. Every other load jumps to the
        // saved phase through EnterZoneMap, except the Zone05standard case below.
        if (isFirstEnter && phaseIndex == 0)
        {
            // Resets the music level before any entry event is raised.
            MyGame.m.toolLoadMusicLevel.BackToMap(true); //進遊戲也初始化遊戲
            string[] state = null;

            //觸發劇情
            switch (zoneName)
            {
                // Every case from here through Zone99 raises one entry event and does not call
                // EnterZoneMap. Only Zone06 and the default case call it.
                case "Zone00":
                case "Zone00standard":
                    state = new string[] { "event_enterToZone00" };
                    MyGame.m.storyEventManager.RefreshCounter(state);
                    break;

                case "Zone01":
                    state = new string[] { "event_enterToZone01" };
                    MyGame.m.storyEventManager.RefreshCounter(state);
                    break;

                case "Zone01standard":
                    state = new string[] { "event_enterToZone01standard" };
                    MyGame.m.storyEventManager.RefreshCounter(state);
                    break;

                case "Zone02standard":
                case "Zone02standardClone":
                    state = new string[] { "event_enterToZone02standard" };
                    MyGame.m.storyEventManager.RefreshCounter(state);
                    break;

                case "Zone03standard":
                    state = new string[] { "event_enterToZone03standard" };
                    MyGame.m.storyEventManager.RefreshCounter(state);
                    break;

                case "Zone03":
                    state = new string[] { "event_forest_enterToZone03" };
                    MyGame.m.storyEventManager.RefreshCounter(state);
                    break;

                case "Zone04":
                    state = new string[] { "event_enterToZone04Chapter" };
                    MyGame.m.storyEventManager.RefreshCounter(state);
                    break;



                case "Zone04Astandard":
                case "Zone04AstandardClone":
                    state = new string[] { "event_enterToZone04standard" };
                    MyGame.m.storyEventManager.RefreshCounter(state);
                    break;

                case "Zone04Bstandard":

                    state = new string[] { "event04std_TeleplotEnterCore" };
                    MyGame.m.storyEventManager.RefreshCounter(state);
                    break;

                case "Zone04Cstandard"://小森部分開頭劇情
                    state = new string[] { "event04std_Enter3dFirstView" };
                    MyGame.m.storyEventManager.RefreshCounter(state);
                    break;

                case "Zone04Dstandard":
                    state = new string[] { "event04std_Enter3dFirstView02" };
                    MyGame.m.storyEventManager.RefreshCounter(state);
                    break;




                // Three cases. If virusIndex is nonzero, CheckFe is true and ChechBanList is
                // false, titleEvent10 is chosen; for example, index 3 with the file present and no
                // banned word gives 10. Otherwise indices 0 to 6 pick their matching event. Any
                // other index goes to the default case: titleEvent08 when CheckFe is false,
                // titleEvent07 or 09 when the ban list matches, depending on whether the index is
                // 7. Both checks read files, can complete achievements, and may run twice here.
                case "Zone05":
                case "Zone05standard":
                    bool isSpecialEvent10 = false;
                    //DA彩蛋部分
                    if (MyGame.m.virusObject.virusIndex != 0 && CheckFe() && !ChechBanList())
                    {
                        state = new string[] { "event_last_titleEvent10" };
                        isSpecialEvent10 = true;
                    }

                    if (!isSpecialEvent10)
                    {
                        switch (MyGame.m.virusObject.virusIndex)
                        {
                            case 0: state = new string[] { "event_last_titleEvent00" }; break;
                            case 1: state = new string[] { "event_last_titleEvent01" }; break;
                            case 2: state = new string[] { "event_last_titleEvent02" }; break;
                            case 3: state = new string[] { "event_last_titleEvent03" }; break;
                            case 4: state = new string[] { "event_last_titleEvent04" }; break;
                            case 5: state = new string[] { "event_last_titleEvent05" }; break;
                            case 6: state = new string[] { "event_last_titleEvent06" }; break;
                            default:

                                if (!CheckFe())
                                {
                                    state = new string[] { "event_last_titleEvent08" };
                                }
                                else if (ChechBanList())
                                {
                                    if (MyGame.m.virusObject.virusIndex == 7)
                                    {
                                        state = new string[] { "event_last_titleEvent07" };
                                    }
                                    else
                                    {
                                        state = new string[] { "event_last_titleEvent09" };
                                    }
                                }
                                else
                                {
                                    state = new string[] { "event_last_titleEvent10" };
                                }

                                break;
                        }
                    }

                    // Logs the virus index if no event was chosen. RefreshCounter is still called
                    // with the result.
                    if (state == null)
                    {
                        Debug.LogError(string.Format("ERROR:未預期的病毒狀態 {0} 請檢查流程是否有錯", MyGame.m.virusObject.virusIndex));
                    }
                    MyGame.m.storyEventManager.RefreshCounter(state);
                    break;

                // Raises the event, jumps to the phase, resets the music level and completes the
                // game-clear achievement. Further down, Zone06 also hides and locks the player.
                case "Zone06":
                    state = new string[] { "event_allGameTemp" };
                    MyGame.m.storyEventManager.RefreshCounter(state);
                    EnterZoneMap(phaseIndex, true, true); //讀取V2存檔之後，直接跳轉Phase
                    MyGame.m.toolLoadMusicLevel.BackToMap(true); //進遊戲也初始化遊戲
                    MyGame.m.achievementManager.CompleteAchievement("ACHV_Game_GameClear");
                    break;

                case "Zone97":
                case "Zone97standard":
                    state = new string[] { "event_enterToZone97" };
                    MyGame.m.storyEventManager.RefreshCounter(state);
                    break;

                // Forces an upward move and turns scan mode off. This is the only place the
                // fast-forward tip is turned back on after being reset above.
                case "Zone99":
                    state = new string[] { "event_enterToZone99" };
                    MyGame.m.storyEventManager.RefreshCounter(state);
                    MyGame.m.stand.ForceDirMove(BtnKey.Up);
                    MyGame.m.stand.SwitchScanMode(false);
                    MyGame.m.uiStoryFastForward.ShowButtonTip = true;
                    break;
                // Zones without an entry event behave like a resumed save: they jump to phaseIndex
                // and lift the black cover.
                default:
                    EnterZoneMap(phaseIndex, true, true); //讀取V2存檔之後，直接跳轉Phase
                    MyGame.m.toolLoadMusicLevel.BackToMap(true); //進遊戲也初始化遊戲
                    MyGame.m.uiTransferBG.CoverGameScene(false, Color.black);
                    break;
            }
        }
        else
        {
            // Runs on any other load of Zone05standard when CheckFe is false. It raises the
            // deletion event, resets the phase to 0 and flips the local isFirstEnter to true. That
            // flip skips the later player-state load and cover lift, and lets the
            // missing-equipment helper run when phaseIndex is 0.
            if (zoneName == "Zone05standard" && !CheckFe())
            {
                MyGame.m.toolLoadMusicLevel.BackToMap(true); //進遊戲也初始化遊戲

                string[] state = { "event05std_WhenPlayerDeleteFei" };
                MyGame.m.storyEventManager.RefreshCounter(state);
                isSpecialHandling = true;

                isFirstEnter = true;
                MyGame.m.mapZone.currentPhase = 0;
            }
            else
            {
                EnterZoneMap(phaseIndex, true, true); //讀取V2存檔之後，直接跳轉Phase
                MyGame.m.toolLoadMusicLevel.BackToMap(true); //進遊戲也初始化遊戲
            }
        }



        // Runs after the phase is settled. It loads zone triggers, then player state for non-first
        // entries, then equipment and NPCs.
        MyGame.m.jsonManager.LoadZoneSceneTrigger();
        if (!isFirstEnter) //不知道是怎麼bug的，劇情會跑兩次，要在後面讀取離開劇情的時候。
        {
            MyGame.m.jsonManager.LoadPlayerState();
        }
        MyGame.m.jsonManager.LoadEquip();
        MyGame.m.jsonManager.LoadZoneNpc();
        MyGame.m.jsonManager.LoadCreatedNpc();

        // The equip button stays locked only in Zone99 and Zone00. Tutorial index 2 unlocks it.
        if (zoneName == "Zone99" || zoneName == "Zone00")
        {
            MyGame.m.tutorial.lockBtnEquip = true;
        }
        else
        {
            MyGame.m.tutorial.lockBtnEquip = false;
        }

        // Zone05standard always switches to its special mode. The rush-mode equipment set is given
        // only when the bag lacks "equipDashExpand".
        if (zoneName == "Zone05standard")
        {
            MyGame.m.mapZone.Zone05stadardSpecialMode();

            if (MyGame.m.myEquipBag.GetBagItemByTagName("equipDashExpand", false) == null)
            {
                MyGame.m.DefaultBossRushModeEquip(); //特殊模式
            }

        }

        // Any exception from the missing-equipment helper is caught and logged, so the load
        // continues to the end.
        try
        {
            if (isFirstEnter && phaseIndex == 0)
            {
                MyGame.m.BugHelperForMissEquip(zoneName);
            }
        }
        catch
        {
            Debug.LogError("BugHelperForMissEquip()出錯了!");
        }

        // Story mode grants nothing here. LimitEquip starts from the invade defaults, adds one
        // item for Zone202, Zone203 or Zone204, then adds "equipDashExpand".
        switch (MyGame.modeType)
        {
            case ModeType.Invade:
                MyGame.m.DefaultInvadeModeEquip();
                break;
            case ModeType.BossRush:
                MyGame.m.DefaultBossRushModeEquip();
                break;
            case ModeType.LimitEquip:
                MyGame.m.DefaultInvadeModeEquip();
                switch (zoneName)
                {
                    case "Zone202":
                        MyGame.m.myEquipBag.PlayerGetEuipment("equipSpModeBombBall");
                        break;
                    case "Zone203":
                        MyGame.m.myEquipBag.PlayerGetEuipment("equipSpModeStrikeBoss");
                        break;
                    case "Zone204":
                        MyGame.m.myEquipBag.PlayerGetEuipment("equipSpModeSingleShoot");
                        break;
                }
                MyGame.m.myEquipBag.PlayerGetEuipment("equipDashExpand", false);
                Debug.LogError("給裝備");
                break;
            case ModeType.Advanture:
                MyGame.m.DefaultInvadeModeEquip();
                break;
        }

        // Checks the registered zone's ZoneName rather than the zoneName argument. Zone06 hides
        // the player and locks both movement and command input.
        if (MyGame.m.mapZone.ZoneName == "Zone06")
        {
            MyGame.m.stand.FakeHide();
            MyGame.m.stand.SwitchScanMode(false);

            MyGame.m.stand.isLockPlayerInputMove = true;
            MyGame.m.stand.isLockPlayerInputCommand = true;
        }

        // Runs after every equipment grant above, so the dash equipment reflects the final bag.
        MyGame.m.stand.ExceptionRefreshDashEquipment();

        // On first entry, the cover is lifted only by the branches above that call EnterZoneMap or
        // CoverGameScene.
        if (!isFirstEnter)
        {
            MyGame.m.uiTransferBG.CoverGameScene(false, Color.black);
        }

        // Only Invade does anything here: the countdown is stopped and then its UI is opened.
        switch (MyGame.modeType)
        {
            case ModeType.Invade:
                MyGame.m.uiTimerCountDown.StopCount();
                MyGame.m.uiTimerCountDown.Open();
                break;
            case ModeType.Advanture:
                break;
            case ModeType.Story:
                break;
            case ModeType.BossRush:
                break;
            case ModeType.LimitEquip:
                break;
        }

        // Resumes a story interrupted in the saved data. Value 1 restarts the stored trigger's
        // story from its first object, or re-raises the tag when no event is found. Value 2
        // replays the battle-end event with the last result, the level index and the story object
        // at the saved index, passing nulls when nothing is found.
        if (MyGame.m.jsonManager.IsCanLoad() && MyGame.m.jsonManager.IsForceEnterDrama() > 0 && !isSpecialHandling)
        {
            MyGame.m.uiSceneTitle.Close();
            Debug.LogError("強制執行上次的劇情:");

            StoryEvent 強制從這個trigger觸發component事件延續 = MyGame.m.mapZone.GetStoryEvent(MyGame.m.storyEventManager.lastTriggerEventTagName);
            switch (MyGame.m.jsonManager.IsForceEnterDrama())
            {
                case 1:
                    if (強制從這個trigger觸發component事件延續 != null)
                    {
                        MyGame.m.stand.standStory.ForceStory(強制從這個trigger觸發component事件延續.GetFirstStoryObject(), false);
                    }
                    else
                    {
                        Debug.LogError("注意:這是少數情況由trigger觸發的戰鬥事件，請留意是否是BUG");

                        string[] state = { MyGame.m.storyEventManager.lastTriggerEventTagName };
                        MyGame.m.storyEventManager.RefreshCounter(state);
                    }
                    break;
                case 2:
                    if (強制從這個trigger觸發component事件延續 != null)
                    {

                        Debug.LogError("找到了!!:" + 強制從這個trigger觸發component事件延續.name);
                        MyGame.m.mapZone.RunBattleEndMapZoneEvent(MyGame.m.toolLoadMusicLevel.currentExecuteResult, MyGame.m.currentLevelIndex, 強制從這個trigger觸發component事件延續, 強制從這個trigger觸發component事件延續.GetStroyObjectByIndex(MyGame.m.storyEventManager.triggerBattleStoryObjectIndex));

                    }
                    else
                    {
                        Debug.LogError("沒找到東西:" + MyGame.m.storyEventManager.lastTriggerEventTagName);

                        MyGame.m.mapZone.RunBattleEndMapZoneEvent(MyGame.m.toolLoadMusicLevel.currentExecuteResult, MyGame.m.currentLevelIndex, null, null);
                    }
                    break;
            }
        }

        Debug.Log("isSceneLoading == false");
        // Cleared before LoadSuccessAndEnd, so that call runs with no load marked as active.
        isSceneLoading = false;

        MyGame.m.jsonManager.LoadSuccessAndEnd();
    }

    /// <summary>
    /// Maps a zone to its Addressables music label. Zone04, Zone05, Zone06 and Zone05standard share
    /// "ch04"; for example, Zone02standard returns null and loads no label music.
    /// </summary>
    private string GetAddressTagByZoneName(string zoneName)
    {
        switch (zoneName)
        {
            case "Zone01":
                return "ch01";
            case "Zone02":
                return "ch02";
            case "Zone03":
                return "ch03";
            case "Zone04":
            case "Zone05":
            case "Zone06":
            case "Zone05standard":
                return "ch04";
            default:
                return null;
        }
    }

    /// <summary>
    /// 檢查是否要觸發完美結局一
    /// </summary>
    /// <returns></returns>
    private bool CheckBothLast1Condition()
    {
        // True only when CheckFe is true and ChechBanList is false, the same pair tested for
        // titleEvent10 but without the virus index check.
        if (CheckFe() && !ChechBanList())
        {
            return true;
        }

        return false;
    }

    /// <summary>
    /// On Windows, ensures the "World" folder exists and returns true if "Fei.program" is in it.
    /// Elsewhere, reads the virtual system JSON and returns true unless its recycle bin list holds
    /// that exact name. An empty JSON returns false. Every true result completes the save
    /// achievement.
    /// </summary>
    public bool CheckFe()
    {
        string fe = "Fei.program";
        string path = string.Empty;


        if (MyGame.isWindows)
        {

            string pathTrash = CommonOperateFile.AllPlatformdParsePath("World", true);
            if (MyGame.isWindows && !CommonOperateFile.CheckDirectory(pathTrash))
            {
                CommonOperateFile.CreateDirectory(pathTrash);
            }

            path = CommonOperateFile.AllPlatformdParsePath(fe, true, "World");
            if (CommonOperateFile.CheckFileExist(path))
            {
                MyGame.m.achievementManager.CompleteAchievement("ACHV_Drama_SaveFe");
                return true;
            }
        }
        else
        {
            string json = CommonOperateFile.AllPlatformdLoadContent(CommonOperateFile.AllPlatformdParsePath(MyGame.m.virtualSystemPath, false));
            if (!string.IsNullOrEmpty(json))
            {
                JsonVirtualSystem vsjson = JsonUtility.FromJson<JsonVirtualSystem>(json);
                // Exact, case-sensitive equality, so only an entry identical to the file name
                // counts as deleted.
                foreach (string i in vsjson.recycleBinlist)
                {
                    if (i == fe)
                    {
                        return false;
                    }
                }
                MyGame.m.achievementManager.CompleteAchievement("ACHV_Drama_SaveFe");
                return true;
            }
        }

        return false;
    }

    /// <summary>
    /// Matching is a case-sensitive substring test. For example, "Python3" or "Young" matches, but
    /// "YOU" does not. On Windows it reads World/BanList.txt. Elsewhere it checks every entry in
    /// the virtual system's banlist, and empty JSON content returns true with an error log.
    /// </summary>
    public bool ChechBanList()
    {
        string[] banWord = { "you", "You", "Python" };

        string path = string.Empty;

        string str = string.Empty;

        if (MyGame.isWindows)
        {
            string pathBan = CommonOperateFile.AllPlatformdParsePath("World", true);

            if (MyGame.isWindows && !CommonOperateFile.CheckDirectory(pathBan))
            {
                CommonOperateFile.CreateDirectory(pathBan);
            }

            path = CommonOperateFile.AllPlatformdParsePath("BanList.txt", true, "World");
            str = CommonOperateFile.LoadContent(path);
            // On Windows, a missing ban file skips this block and falls through to the closing
            // return: achievement completed, result false.
            if (CommonOperateFile.CheckFileExist(path))
            {
                if (str.Contains(banWord[0]) || str.Contains(banWord[1]) || str.Contains(banWord[2]))
                {
                    return true;
                }
                else
                {
                    MyGame.m.achievementManager.CompleteAchievement("ACHV_Drama_BanList");
                    return false;
                }
            }
        }
        else
        {
            str = CommonOperateFile.AllPlatformdLoadContent(CommonOperateFile.AllPlatformdParsePath(MyGame.m.virtualSystemPath, false));
            if (!string.IsNullOrEmpty(str))
            {
                JsonVirtualSystem jsonVirtualSystem = JsonUtility.FromJson<JsonVirtualSystem>(str);
                List<string> jsonBanlist = jsonVirtualSystem.banlist;
                foreach (string i in jsonBanlist)
                {
                    if (i.Contains(banWord[0]) || i.Contains(banWord[1]) || i.Contains(banWord[2]))
                    {
                        return true;
                    }
                }
                MyGame.m.achievementManager.CompleteAchievement("ACHV_Drama_BanList");
                return false;
            }
            else
            {
                Debug.LogError("流程有問題,不應該沒有檔案存在");
                return true;
            }
        }
        // Reached only on Windows when BanList.txt does not exist.
        MyGame.m.achievementManager.CompleteAchievement("ACHV_Drama_BanList");
        return false;
    }

    public void LoadVirtualDesktop()
    {
        // Buttons stay blocked until ILoadVirtualDesktop finishes, including its final waits.
        MyControll.m.isBlockBtn = true;
        StartCoroutine(ILoadVirtualDesktop());
    }

    IEnumerator ILoadVirtualDesktop()
    {
        if (!MyGame.m.uiTransferBG.CheckDarkCurtainIsBlack())
        {
            // The desktop path uses the dark curtain rather than CoverGameScene, and lifts the
            // same curtain at the end.
            MyGame.m.uiTransferBG.darkCurtain(true, Color.black, 1);
            yield return new WaitForSeconds(1);
        }

        displayProgress = 0; //設定顯示是為0    

        MyGame.m.uiFullCover.SceneStart(LoadPageType.VirtualDesktop);
        //取得載入區域的非同步控制操作
        AsyncOperationHandle<SceneInstance> asyncOperationHandle = Addressables.LoadSceneAsync("Desktop", LoadSceneMode.Additive, true, 100);

        MyGame.m.uiFullCover.SetDebugStateString("Disconnecting...");
        while (!asyncOperationHandle.IsDone) //如果讀取中        
        {
            MyGame.m.uiFullCover.SetDebugStateValue((asyncOperationHandle.PercentComplete * 100f).ToString() + "%");
            MyGame.m.uiFullCover.SeForcetLoadIndex(asyncOperationHandle.PercentComplete);
            yield return waitForEndOfFrame;
        }
        MyGame.m.uiFullCover.SetDebugStateValue("100%");
        MyGame.m.uiFullCover.SeForcetLoadIndex(1f);
        MyGame.m.uiFullCover.SetDebugStateString("...");

        yield return new WaitForSeconds(1);

        yield return new WaitForFixedUpdate();
        while (!MyGame.m.uiFullCover.CheckPlayerViewIsDone())
        {
            yield return new WaitForFixedUpdate();
        }



        MyGame.m.uiFullCover.SceneEnd();
        yield return new WaitForSeconds(1);

        // The curtain starts fading before input is unblocked on the next line.
        MyGame.m.uiTransferBG.darkCurtain(false, Color.black, 1);
        MyControll.m.isBlockBtn = false;
    }


    public void EnterGameFromDesktop()
    {
        StartCoroutine(IEnterGameFromDesktop());
    }

    /// <summary>
    /// Darkens the screen if needed and then starts unloading "Desktop". It neither lifts the
    /// curtain nor loads a zone itself.
    /// </summary>
    IEnumerator IEnterGameFromDesktop()
    {
        if (!MyGame.m.uiTransferBG.CheckDarkCurtainIsBlack())
        {
            MyGame.m.uiTransferBG.darkCurtain(true, Color.black, 1);
            yield return new WaitForSeconds(1);
        }

        SceneManager.UnloadSceneAsync("Desktop");
    }
}
