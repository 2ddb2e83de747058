/*
 * Runs one boss battle from start to finish. LevelStart resets the counters and hands off to
 * ILevelStart, which loads the level's MusicAssetData through Addressables, plays the opening
 * sequence, parses the beat and design text into KeyBeatData and spawns the boss. While
 * isLevelStart is set, Update feeds beats to the shared music line manager. A death goes through
 * IPlayerDeadPerformerEnd and AskContinued to either ILevelReStart or CompleteLevel, whose
 * ICompleteLevel coroutine runs the result page state machine before returning to the map or the
 * fast-level title. ClearLevel and the GeEntList helpers act on
 * MyGame.m.myMusicLineManager.allEntsList, and ReleaseLevel frees the loaded music once the battle
 * player is silent.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using System.IO;
using System.Linq;
using TMPro;
using UnityEngine.Events;
using DG.Tweening;
using UnityEngine.Sprites;
using Sirenix.OdinInspector;
using UnityEngine.ResourceManagement.AsyncOperations;
using UnityEngine.ResourceManagement.ResourceLocations;
using UnityEngine.AddressableAssets;
using System;

/// <summary>
/// Most state here is shared with other systems through MyGame.m. LevelStart or FastLevelStart must
/// run before the restart, completion and release paths, because those read currentLevelAssetData
/// and the music handle that a start fills in.
/// </summary>
public class ToolLoadMusicLevel : MonoBehaviour
{
    [HideInInspector]
    public StoryEvent lastTriggerEventStroyEvnent;
    [HideInInspector]
    public StoryObject lastTriggerEventStroyObject;
    private MusicAssetData currentBattleMusicData;
    private MusicAssetData currentSceneMusicData;
    [HeaderAttribute("想要對齊存檔的檔案")]
    private string fileName;

    #region MusicLogic

    private string currentSceneMusicTag;
    /// <summary>
    /// Timing points read from the level's beat text, one per line after the header. Each design
    /// text line takes its sound name and key time from the entry with the same index.
    /// </summary>
    private List<KeyPoint> loadMusicEditCode = new List<KeyPoint>();
    private List<KeyBeatLevel> keyBeatLevelList = new List<KeyBeatLevel>();
    /// <summary>
    /// Every beat parsed from the design text, in file order. Update checks each one against the
    /// battle music time, and AllBeatReset resets them all for another pass.
    /// </summary>
    public List<KeyBeatData> keyBeatDatasList = new List<KeyBeatData>();
    private float countToStart;//用來倒數
    /// <summary>
    /// Set once ILevelStart or ILevelReStart has spawned the boss, and cleared by LevelEndPause.
    /// Update does nothing past the pause checks while it is false.
    /// </summary>
    private bool isLevelStart;//目前是否在跑
    /// <summary>
    /// True while the result page waits in phase 10 for the execute choice. ExecuteResult clears
    /// it, and that lets the page move on and close.
    /// </summary>
    private bool isExecuting;
    [HideInInspector]
    public int currentExecuteResult;
    [HideInInspector]
    public Vector2 currentMapStandPosition;
    [HideInInspector]
    public BossMain currentBossMain;
    /// <summary>
    /// Lets IPlayerDeadPerformerEnd open the continue prompt only once, until AskContinued,
    /// LevelStart or the Esc restart clears the flag.
    /// </summary>
    private bool askContinued;
    /// <summary>
    /// Set by BtnGiveUp and BtnWantContinue and polled by AskContinued; both are reset at the start
    /// of each battle.
    /// </summary>
    private bool continueGiveUp;
    private bool wantContinue;
    /// <summary>
    /// Chosen by BtnWantContinueNoCoin and handed to LevelReStart. BtnWantContinue leaves whatever
    /// value was set last.
    /// </summary>
    private bool isTrueRestart;
    /// <summary>
    /// Allows one Enter press in Update to advance the result page. The page loop sets it each time
    /// the phase changes, and Update clears it after use.
    /// </summary>
    private bool canNextSuccessPagePhase;
    /// <summary>
    /// Current step of the result page state machine in ICompleteLevel, starting at 0; any value
    /// above 10 ends the loop.
    /// </summary>
    private int successPagePhase;
    private int preSuccessPagePhase;
    /// <summary>
    /// Chooses per-beat spawning in Update; while it is false, Update passes justForBossKeyBeatData
    /// to the music line manager instead.
    /// </summary>
    private bool isMusicLogic;
    /// <summary>
    /// Single beat built by InitOnce with tag BossCommon and arguments Action and -1. Update hands
    /// it to CreateBeat every unpaused frame when isMusicLogic is off, so InitOnce has to run
    /// before a battle starts.
    /// </summary>
    KeyBeatData justForBossKeyBeatData;
    [HideInInspector]
    public LevelAssetData currentLevelAssetData;
    [HideInInspector]
    public bool isNightEffect;
    /// <summary>
    /// Set by FastLevelStart and cleared by BackToFastLevelTitle. While set, waits are shorter,
    /// completions count as failures, and the end of a battle leads to the title instead of the
    /// map.
    /// </summary>
    private bool isFastLevelMode;
    /// <summary>
    /// Handle for the MusicAssetData load started in ILevelStart. Its Result list is played from
    /// index 0 on start and restart, and OnReleaseLevel releases the handle.
    /// </summary>
    AsyncOperationHandle<IList<MusicAssetData>> asyncOperationHandle;
    #endregion

    /// <summary>
    /// Grade text shown instead of a letter for levels that are not standard bosses.
    /// </summary>
    const string stingPass = "PASS";
    [HideInInspector]
    public bool isICompleteLevel;
    /// <summary>
    /// IReleaseLevel coroutine currently waiting, if any. It is kept so that a new release request
    /// or a direct OnReleaseLevel call can stop it first.
    /// </summary>
    Coroutine CheckReleaseIEvent;

    // Start is called before the first frame update
    void Start()
    {
    }

    #region Ori
    /// <summary>
    /// Sets up state that Update relies on. justForBossKeyBeatData must exist before any frame
    /// where a boss is present and isMusicLogic is false.
    /// </summary>
    public void InitOnce()
    {
        countToStart = 1;
        this.justForBossKeyBeatData = new KeyBeatData("BossCommon", new Vector2(0f, 0),  null, 0, 0, new string[] { "Action", "-1" });
    }

    // Update is called once per frame
    void Update()
    {
        // Runs before the gameStop check because the result page keeps gameStop true. One Enter
        // press advances one phase, and only after the page loop has re-armed
        // canNextSuccessPagePhase. Enter cannot skip phases 9 and 10, nor a phase locked by a
        // pending JumpSuccessPagePhase.
        if (MyControll.m.ClickButton(BtnKey.Enter) && canNextSuccessPagePhase && !isLockSuccessPagePhase && successPagePhase != 10 && successPagePhase != 9)
        {
            successPagePhase++;
            canNextSuccessPagePhase = false;
        }

        // While gameStop is set, battle time and beat spawning pause, but the Enter check above
        // still runs.
        if (MyGame.gameStop)
        {
            return;
        }

        if (!isLevelStart)
        {
            return;
        }

        if (currentBossMain != null)
        {
            // Battle time only builds up while a boss exists and the game runs; the result page
            // grades this value.
            MyGame.m.levelSec += Time.deltaTime;
            if (isMusicLogic)
            {
                // Each beat is tested against the current battle music time with zero delay. Those
                // whose CheckPoint reports true are created through the music line manager.
                foreach (KeyBeatData t in this.keyBeatDatasList)
                {
                    if (t.CheckPoint(MyGame.m.musicBattlePlayer.GetMusicTime(),0f))
                    {
                        MyGame.m.myMusicLineManager.CreateBeat(t);
                    }
                }
            }
            else
            {
                MyGame.m.myMusicLineManager.CreateBeat(this.justForBossKeyBeatData);
            }
        }
    }



    #endregion
    #region SubActive
    private bool isResultCounting;
    private bool isIResultCountRuning;
    /// <summary>
    /// Called when the death presentation ends. The combo display is shown at once, while the fade
    /// and the continue prompt run in the coroutine.
    /// </summary>
    public void PlayerDeadPerformerEnd()
    {
        StartCoroutine(IPlayerDeadPerformerEnd());
        MyGame.m.uiCombo.Show();
       
    }

    /// <summary>
    /// Waits in real time because the death presentation may have frozen time; FreezeReleaseTime is
    /// called only after the fade-out has started.
    /// </summary>
    IEnumerator IPlayerDeadPerformerEnd()
    {
            //執行結束劇情
            MyGame.m.uiTransferBG.darkCurtain(true, Color.black, 2f);
            yield return new WaitForSecondsRealtime(0.75f);
            MyGame.m.uiTransferBG.darkCurtain(false, Color.black, 4f);
            MyGame.m.FreezeReleaseTime();
            MyGame.m.playerDeadPerformerCamera.enabled = false;


            // Timed modes close their countdown, since a death ends the current attempt.
            if (MyGame.modeType == ModeType.Advanture || MyGame.modeType == ModeType.LimitEquip)
            {
                MyGame.m.uiTimerCountDown.Close();
            }


            // Only the first call after a reset locks the player, stops the game, sets hp to -1
            // and starts AskContinued. Later calls while the prompt is open do nothing.
            if (!askContinued)
            {
                askContinued = true;
                MyGame.m.stand.isLockMoveControll = true;
                MyGame.m.stand.ignoreEveryColl = true;
                MyGame.gameStop = true;
                MyGame.m.stand.hp = -1;
                MyGame.m.tutorial.Init();
                StartCoroutine(AskContinued());
            }

    }

    /// <summary>
    /// Builds a one-off KeyBeatData at pos and lets the music line manager create the entity. The
    /// sound name is taken from the loadMusicEditCode entry at index currentLevelIndex, so LoadCode
    /// must already have filled that list with more entries than the level index.
    /// </summary>
    public Enity CreateEnity(string tagName, Vector2 pos, string[] arg = null)
    {
        KeyBeatData keyBeatData = new KeyBeatData(tagName, new Vector2(pos.x , pos.y), loadMusicEditCode[MyGame.m.currentLevelIndex].soundName, 0, 0, arg);
        return MyGame.m.myMusicLineManager.CreateBeat(keyBeatData);
    }

    /// <summary>
    /// Spawns the MonsterBase for a fire pattern. When the asset allows pooling it reuses a pooled
    /// instance; otherwise it instantiates a new one and registers it with the pool.
    /// </summary>
    public Enity CreateFireAdvancedDirect(string entAssetName, string fireMode, string bulletTagName, Vector2 pos, float angle, int num, float addAngle, float speed, float lifeTime, int rotateLogic = 0, int isBomberFlip = 0, float bommberFirstMoveTime = 0, float bommberFirstAngle = 0, float bomberSpeed = 1)
    {
        // The mBomberNone asset fires without a body. BossBehaviesSupport fires the pattern
        // directly, and null is returned because no entity is created.
        if (entAssetName == "mBomberNone")
        {
            BossBehaviesSupport.FireByNull(entAssetName, fireMode, bulletTagName, pos, angle, num, addAngle, speed, lifeTime, rotateLogic, isBomberFlip, bommberFirstMoveTime, bommberFirstAngle, bomberSpeed);
            return null;
        }
        
        bool isInPool = false;
        var entityAsssetData = MyGame.m.resDataBase.ReadData(entAssetName);
        MonsterBase monsterBase = null;
        // A pooled instance is revived at pos. If the pool has none to give, the method falls
        // through to instantiation.
        if (entityAsssetData.enityData.isUsePool)
        {
            monsterBase = MyGame.m.enityPoolManager.GetItemFromPool(entityAsssetData.enityData.tagName) as MonsterBase;
            if (monsterBase != null)
            {
                isInPool = true;
            }
        }

        if (isInPool)
        {
            var go = monsterBase.gameObject;
            monsterBase.Reborn(pos);
        }
        else
        {
            // New instances are parented under the pool manager, and they are added to the pool
            // only when the asset is marked for pooling.
            monsterBase = GameObject.Instantiate(MyGame.m.resDataBase.GetObjectSource(entityAsssetData.enityData.resName),pos,Quaternion.identity, MyGame.m.enityPoolManager.transform).GetComponent<MonsterBase>();
            if (entityAsssetData.enityData.isUsePool)
            {
                MyGame.m.enityPoolManager.AddToPool(monsterBase);
            }
        }

        

        // The fire arguments are turned into the string form that bomber data uses, and the first
        // element is dropped. SetValue runs before Init so the monster starts with these values.
        string[] valueTemp = BossBehaviesSupport.BomberValueCoverToString(entAssetName, fireMode, bulletTagName, pos, angle, num, addAngle, speed, lifeTime, rotateLogic, isBomberFlip, bommberFirstMoveTime, bommberFirstAngle, bomberSpeed);
        valueTemp = valueTemp.Skip(1).ToArray();
        monsterBase.SetValue(valueTemp);
        monsterBase.Init(pos, entityAsssetData);



        return monsterBase;
    }

    /// <summary>
    /// Returns a pooled effect for tagName when one exists; otherwise it instantiates one from the
    /// resource data and pools it. It returns null and logs an error when tagName has no asset
    /// data. Effects are parented to the pool manager unless targetTransform is given.
    /// </summary>
    public Effect CreateEffect(string tagName, Vector2 pos,Vector2 dir = default, Transform targetTransform = null)
    {
        
        Effect e = MyGame.m.enityPoolManager.GetItemFromPool(tagName) as Effect;
       
        if (targetTransform == null)
        {
            targetTransform = MyGame.m.enityPoolManager.transform;
        }
        if (e != null)
        {
            e.Reborn(pos,dir, targetTransform);
            return e;
        }
        var entityAsssetData = MyGame.m.resDataBase.ReadData(tagName);
        if (entityAsssetData != null)
        {
            GameObject thisGO = null;
            // A zero dir means no rotation; any other dir turns the effect around Z to face it.
            if (dir == Vector2.zero)
            {
                thisGO = GameObject.Instantiate(entityAsssetData.enityData.GetGameObject(), pos, Quaternion.identity, targetTransform);
            }
            else
            {
                thisGO = GameObject.Instantiate(entityAsssetData.enityData.GetGameObject(), pos, Quaternion.Euler(0, 0, AngleTool.dir2DtoAngleZFlip(dir)), targetTransform);
            }

            // The effect's sound plays only when a new instance is made; a pooled effect that is
            // reused does not replay it here.
            if (entityAsssetData.enityData.soundAssetData != null)
            {
                SoundManager.m.Play(entityAsssetData.enityData.soundAssetData.tag);
            }
            e = thisGO.GetComponent<Effect>();
            e.Init(tagName, true, entityAsssetData);
            MyGame.m.enityPoolManager.AddToPool(e);
            return e;
        }else
        {
            Debug.LogError("找不到 " + tagName);
            return null;
        }
        
    }

    /// <summary>
    /// Hides or closes every battle overlay and clears the bottom battle tip. BackToMap,
    /// BackToFastLevelTitle, the completion coroutines and the Esc exit all call it.
    /// </summary>
    public void HideBattleUI()
    {
        MyGame.m.uiCombo.Hide();
        MyGame.m.battleOutsideLine.Hide();
        MyGame.m.battleBlueOutsideLine.Hide();
        MyGame.m.uiPlayerHp.Hide();
        MyGame.m.uiSkillTip.Hide();
        MyGame.m.uiProgramTitle.Close();
        MyGame.m.uiStandUploadProcess.Hide();
        MyGame.m.uiBattleMessage.ClearTextInBattleTipBottom();
    }

    /// <summary>
    /// Returns from a fast-level battle to the title screen instead of the map. It undoes the
    /// battle camera, revives and hides the player, unlocks the tutorial buttons, clears fast mode
    /// and marks the game as out of play.
    /// </summary>
    public void BackToFastLevelTitle()
    {
        HideBattleUI();
        MyGame.m.stand.Reborn(false);
        MyGame.m.stand.Hide();
        MyGame.m.cameraFollow.Cancel3DViewForBattle();
        MyGame.m.mainCamera.orthographic = false;
        this.isFastLevelMode = false;
        MyGame.m.tutorial.lockBtnDash = false;
        MyGame.m.tutorial.lockBtnStay = false;
        MyGame.m.tutorial.lockBtnEquip = false;

        MyGame.m.tutorial.bossTutorialPhase = Tutorial.BossTutorialPhase.None;


        MyGame.m.isStoryMode = true;
        MyGame.isInGame = false;

        MyGame.m.uiListTabsManager.PanelAnim(4);
        MyGame.m.TittleArtRefresh();

        MyGame.m.mainTittleSprite.gameObject.SetActive(false);
    }

    /// <summary>
    /// Release waits until the battle music player reports silence. A repeated call restarts that
    /// wait instead of running two at once.
    /// </summary>
    public void ReleaseLevel()
    {

        if (this.CheckReleaseIEvent != null)
        {
            this.StopCoroutine(this.CheckReleaseIEvent);
        }
        this.CheckReleaseIEvent = this.StartCoroutine(this.IReleaseLevel());

    }
    /// <summary>
    /// Frees the music loaded for currentLevelAssetData right away and stops any release still
    /// waiting. The loaded asset data is removed from the resource database before the handle is
    /// released, and the level's own asset references are released too. Nothing happens when no
    /// level has been set.
    /// </summary>
    public void OnReleaseLevel()
    {
        if (this.CheckReleaseIEvent != null)
        {
            this.StopCoroutine(this.CheckReleaseIEvent);
        }
        if (currentLevelAssetData == null)
        {
            return;
        }
        if (this.asyncOperationHandle.IsValid()) //check if is valid
        {
            MyGame.m.resDataBase.MusicAssetDatasRemove(this.asyncOperationHandle.Result);
        }
        foreach (AssetReference a in currentLevelAssetData.musicAssetDataReferences)
        {
            if (a != null)
            {
                a.ReleaseAsset();
            }
        }
        if (this.asyncOperationHandle.IsValid()) //check if is valid
        {
            Addressables.Release(this.asyncOperationHandle);
        }
    }

    /// <summary>
    /// Silence is checked at each frame end, so a release always waits at least one frame even when
    /// the music is already silent.
    /// </summary>
    public IEnumerator IReleaseLevel()
    {
        do {
            yield return new WaitForEndOfFrame();
        } while (!MyGame.m.musicBattlePlayer.CheckIsSilence());


        OnReleaseLevel();
    }

    /// <summary>
    /// Returns the player to the map after a battle. With isFlyToTeleplot the player lands on the
    /// zone's saved teleport point; otherwise they land at the position stored by LevelStart. The
    /// zone's scene music restarts if it has any, and ClearLevel runs last to remove what is left
    /// of the battle.
    /// </summary>
    public void BackToMap(bool isFlyToTeleplot = false)
    {
        Debug.Log("回到大地圖");
        MyGame.m.mainCamera.orthographic = false;
        MyGame.m.isStoryMode = true;
        MyGame.m.mapZone.gameObject.SetActive(true);
        MyGame.m.stand.standStory.TalkWasOver();

        HideBattleUI();
        MyGame.m.stand.Reborn(false);
        MyGame.m.cameraFollow.Cancel3DViewForBattle();
        MyGame.m.isCanFastSkipInBossBattle = false;
        MyGame.m.bossRestartCount = 0;
        // Restores the night effect state that ILevelStart saved and switched off.
        ShakeManager.m.NightEffect(isNightEffect);
        MyGame.m.cameraFollow.Switch3DView(MyGame.m.cameraFollow.is3DViwe);
        if (isFlyToTeleplot)
        {
            MyGame.m.stand.Teleplot((Vector2)MyGame.m.mapZone.GetSaveTeleplot().position,false);
        }
        else
        {
            MyGame.m.stand.Teleplot(this.currentMapStandPosition, false);
        }
        
        MyGame.m.cameraFollow.SetFollow(MyGame.m.stand.transform, true,false,0.0f);
        MyGame.m.cameraFollow.ActiveOutside(false);
        MyGame.m.musicBattlePlayer.ForceStop();
        if (MyGame.m.mapZone.sceneMusicData != null)
        {
            MyGame.m.musicScenePlayer.Play(MyGame.m.mapZone.sceneMusicData);
        }
        MyGame.m.uiBattleMessage.ClearTextBattleEnd();
        ClearLevel();
    }

    /// <summary>
    /// Ends the battle. A success records the clear, resets dynamic difficulty and the restart
    /// counters, and saves them. Fast mode then forces the result to failure, so fast battles skip
    /// the result page and do not add to exitBattleTimes; a normal failure adds one. The game is
    /// paused, the matching coroutine starts, and the music is released once it is silent.
    /// </summary>
    public void CompleteLevel(bool isSuccess = true, bool isAnotherLevel = false)
    {
        if (isSuccess)
        {
            MyGame.m.achievementManager.ClearLevel(this.currentLevelAssetData.index);
            MyGame.m.hidePrayLevel = 0;
            MyGame.m.isCanFastSkipInBossBattle = false;
            MyGame.m.bossRestartCount = 0;
            MyGame.m.jsonManager.SaveJson_hidePrayLevel();
        }
       
        if (isFastLevelMode)
        {
            isSuccess = false;
        }
        else if(!isSuccess)
        {
            MyGame.m.playerAccount.exitBattleTimes += 1;
        }

        this.LevelEndPause();

        // Timed modes stop their countdown as soon as the battle ends.
        if (MyGame.modeType == ModeType.Advanture || MyGame.modeType == ModeType.LimitEquip)
        {
            MyGame.m.uiTimerCountDown.StopCount();
        }

        // A level that chains into another level in Story or None mode goes straight on to that
        // level, without the result page.
        if (isAnotherLevel && (MyGame.modeType == ModeType.Story || MyGame.modeType == ModeType.None))
        {
            StartCoroutine(ICompleteLevelOnlyForFinalBoss());
        }
        else
        {
            StartCoroutine(ICompleteLevel(isSuccess, 1f));
        }


        // Turns the movie display off before the ending coroutine fades the screen.
        MyGame.m.uiTransferBG.MovieDisplaySwitch(false);


        this.ReleaseLevel();
    }

    /// <summary>
    /// Chains a finished level into levelData.anotherLevelIndex. It waits for any running tutorial,
    /// fades to white, clears the battle and refreshes the stored level state, then starts the next
    /// level. The story trigger is kept unless fast mode is on.
    /// </summary>
    private IEnumerator ICompleteLevelOnlyForFinalBoss()
    {
        MyGame.m.uiBattleMessage.isBlockActivateLineTrack = true;
        // The level index and data are captured here because ClearLevel and LevelStart later
        // replace the shared level state.
        int levelID = MyGame.m.currentLevelIndex;
        var levelData = currentLevelAssetData;
        while (true)
        {
            if (MyGame.m.tutorial.isActive)
            {
                Debug.Log("教學script還在執行中，所以卡住");
                yield return new WaitForSeconds(1f);
            }
            else
            {
                break;
            }

        }

        // Fades to white and waits two seconds before clearing, so the removal happens behind the
        // curtain.
        MyGame.m.uiTransferBG.darkCurtain(true, Color.white, 1f);
        MyGame.m.uiBattleMessage.ClearBattleTalker();
        yield return new WaitForSeconds(2f);
        HideBattleUI();
        ClearLevel();

        //在此更新等級的時候也會保存成就
        var preStates = MyGame.m.playerAccount.GetLevelOptionState(levelID);
        MyGame.m.playerAccount.RefreshPlayerLevelState(levelID, preStates);

        yield return new WaitForSeconds(1f);
        MyGame.m.uiRestartPage.Close();
        MyGame.m.uiBattleMessage.isBlockActivateLineTrack = false;
        MyGame.gameStop = false;
        MyGame.m.tutorial.ClearTutorial();
        MyGame.m.uiBattleMessage.ClearBattleTalker();
        MyControll.m.isBlockBtn = true;
        MyGame.m.stand.isLockMoveControll = false;
        MyGame.m.stand.ignoreEveryColl = false;
        MyGame.m.stand.StopAndWatchDrama(false, false, 0, true);
        if (isFastLevelMode)
        {
            // Fast mode starts the next level with no story references and with the short
            // non-standard sequence.
            this.LevelStart(levelData.anotherLevelIndex, "", null, null, false);
        }
        else
        {
            this.LevelStart(levelData.anotherLevelIndex, "ICompleteLevelOnlyForFinalBoss()",lastTriggerEventStroyEvnent, lastTriggerEventStroyObject, false);
        }

        yield return new WaitForSeconds(1f);


        MyControll.m.isBlockBtn = false;
        yield return null;
    }

    /// <summary>
    /// Callback from the execute menu. The result page waits in phase 10 until isExecuting turns
    /// false. For example, picking the second option, index 1, stores 2, which later grants the
    /// core equipment.
    /// </summary>
    private void ExecuteResult(int result, StoryEvent storyEvent =null, StoryObject storyObject = null)
    {
        isExecuting = false; 
        currentExecuteResult = result+1;
        Debug.Log("玩家按下了處決選項:" + currentExecuteResult);
    }

    /// <summary>
    /// Counts up three result values on the page one after another, then sets isResultCounting. A
    /// second start while one is running exits at once. Each counter adds Time.deltaTime per step
    /// and passes the total to Mathf.Lerp, which clamps at 1, so each count takes about one second
    /// whatever its target. For example, levelSec 83 shows about 41.5 after half a second.
    /// </summary>
    private IEnumerator IResultCount()
    {
        if (isIResultCountRuning)
        {
            yield break;
        }
        isIResultCountRuning = true;
        float costTimeTarget = MyGame.m.levelSec;
        float costTimeCount = 0;
        float currentTimeValue = 0;
        // A target of zero still runs one step, because the loop condition is only checked after
        // the first update.
        do {
            costTimeCount += Time.deltaTime;
            currentTimeValue = Mathf.Lerp(0, costTimeTarget, costTimeCount);
            MyGame.m.uiAskSelect.resultCostTime.text = AngleTool.GetTimeFomat(currentTimeValue);
            yield return new WaitForFixedUpdate();
        } while (currentTimeValue < costTimeTarget);

        MyGame.m.uiAskSelect.logAnim[0].SetTrigger("t_action");
        yield return new WaitForSeconds(0.25f);

        float hurtCountTarget = MyGame.m.hurtedCount;
        float hurtCountCount = 0;
        int currenthurtCountValue = 0;
        do
        {
            hurtCountCount += Time.deltaTime;
            currenthurtCountValue = (int)Mathf.Lerp(0, hurtCountTarget, hurtCountCount);
            // Values below 10 get a leading zero so the field always shows two digits; 7 becomes
            // 07.
            if (currenthurtCountValue < 10)
            {
                MyGame.m.uiAskSelect.resultHurtedCount.text = string.Format("0{0}", currenthurtCountValue);
            }
            else
            {
                MyGame.m.uiAskSelect.resultHurtedCount.text = currenthurtCountValue.ToString();
            }
            yield return new WaitForFixedUpdate();
        } while (currenthurtCountValue < hurtCountTarget);

        MyGame.m.uiAskSelect.logAnim[1].SetTrigger("t_action");
        yield return new WaitForSeconds(0.25f);

        float lossTailTarget = MyGame.m.lossTailCount;
        float lossTailCount = 0;
        int currentlossTailValue = 0;
        do
        {
            lossTailCount += Time.deltaTime;
            currentlossTailValue = (int)Mathf.Lerp(0, lossTailTarget, lossTailCount);
            if (currentlossTailValue < 10)
            {
                MyGame.m.uiAskSelect.resultContinueCount.text = string.Format("0{0}", currentlossTailValue);
            }
            else
            {
                MyGame.m.uiAskSelect.resultContinueCount.text = currentlossTailValue.ToString();
            }
            yield return new WaitForFixedUpdate();
        } while (currentlossTailValue < lossTailTarget);

        MyGame.m.uiAskSelect.logAnim[2].SetTrigger("t_action");
        yield return new WaitForSeconds(1f);

        this.isResultCounting = true;

    }

    /// <summary>
    /// Runs the end of a battle that does not chain into another level. It waits for the tutorial,
    /// fades to white on success or black on failure, clears the battle and refreshes the stored
    /// level state. On success it then steps through the result page phases. Afterwards it returns
    /// to the map or the fast-level title, reports the outcome to the map zone, saves and fades
    /// back in.
    /// </summary>
    IEnumerator ICompleteLevel(bool isSuccess,float waitSec)
    {
        MyGame.m.uiBattleMessage.isBlockActivateLineTrack = true;
        isICompleteLevel = true;


        Debug.Log("成功與否:" + isSuccess);
        int levelID = MyGame.m.currentLevelIndex;
        var levelData = currentLevelAssetData;

        // Waits while a tutorial script is still running. For any level other than index 0, the
        // tutorial is re-initialised after one wait and the loop ends.
        while (true)
        {
            if (MyGame.m.tutorial.isActive)
            {
                Debug.Log("教學script還在執行中，所以卡住");
                yield return new WaitForEndOfFrame();
            }
            else
            {
                break;
            }
            if (currentLevelAssetData.index != 0)
            {
                MyGame.m.tutorial.Init();
                break;
            }
        }


        if (isSuccess)
        {
            MyGame.m.uiTransferBG.darkCurtain(true, Color.white, 1f);
        }
        else
        {
            MyGame.m.uiTransferBG.darkCurtain(true, Color.black, 1f);
        }
        MyGame.m.uiBattleMessage.ClearBattleTalker();

        // Fast mode waits only one MyHash.waitMiniSce before clearing, instead of two seconds.
        if (isFastLevelMode)
        {
            yield return MyHash.waitMiniSce;
        }
        else
        {
            yield return new WaitForSeconds(2f);
        }
        HideBattleUI();
        ClearLevel();

        //在此更新等級的時候也會保存成就
        var preStates = MyGame.m.playerAccount.GetLevelOptionState(levelID);
        MyGame.m.playerAccount.RefreshPlayerLevelState(levelID, preStates);


        // Result page for a win. Phase 0 plays the item animations, 1 runs IResultCount, 2 grades
        // the run, 3 grants equipment, and 4 waits for its animation. Phase 5 decides whether exp
        // is shown, 6 to 8 show the exp and level gain, 9 opens the execute menu, and 10 waits for
        // a choice. Any value above 10 closes the page.
        if (isSuccess) {
            yield return new WaitForSeconds(1f);
            MyGame.m.uiTransferBG.darkCurtain(false, Color.white, 1);
            isExecuting = true;

            MyGame.m.uiAskSelect.Open();
            MyGame.m.uiAskSelect.HideExecuteOption();

            var bossLevelExp = levelData.bossLevelExp;
            var bossLevelState = MyGame.m.playerAccount.GetMatchPlayerLevelState(levelData.index).isPass;

            // The level is marked as passed before the page runs, so the flag is set even if the
            // page is left early.
            MyGame.m.playerAccount.GetMatchPlayerLevelState(levelData.index).isPass = true;

            MyGame.m.uiAskSelect.SwitchBG(true);
            MyGame.m.uiAskSelect.titleName.text = MyGame.m.resDataBase.GetLanguageAssetData("langUI", "uiSelectTittle_PhaseSelect");
            MyGame.m.uiAskSelect.resultCostTime.text = "00:00:00";
            MyGame.m.uiAskSelect.resultHurtedCount.text = "00";
            MyGame.m.uiAskSelect.resultContinueCount.text = "00";
            MyGame.m.uiAskSelect.resultFinal.text = "";
            MyGame.m.uiAskSelect.resultFinal.gameObject.SetActive(false);
            MyGame.m.uiAskSelect.levelName.text = MyGame.m.resDataBase.GetLanguageAssetData("langOther", levelData.infoProgramName)+"<size=22> ("+ MyGame.m.uiGameSetting.GetCurrentDifficultString()+ ")<size=20>";
            MyGame.m.uiAskSelect.levelNameGroup.SetActive(true);

            this.successPagePhase = 0;
            float animCount = 0;
            float animTime = 0;
            this.isResultCounting = false;
            this.isIResultCountRuning = false;
            bool checkEquipPhaseNotSkip = false;
            while (true)
            {
                switch (this.successPagePhase)
                {
                    
                    case 0:
                        for (int i =0; i < MyGame.m.uiAskSelect.resultItemAnim.Length; i++)
                        {
                            MyGame.m.uiAskSelect.resultItemAnim[i].SetTrigger("t_action");
                            yield return new WaitForSeconds(0.25f);
                        }
                        yield return new WaitForSeconds(1f);
                        this.successPagePhase = 1;
                        break;
                    case 1:
                        // The counter coroutine is started once. The phase moves on only after
                        // IResultCount has both started and reported that it is done.
                        if (!this.isResultCounting && !this.isIResultCountRuning)
                        {
                            StartCoroutine(IResultCount());
                        }
                        if (this.isResultCounting && this.isIResultCountRuning)
                        {
                            this.successPagePhase = 2;
                        }
                        break;
                    case 2:
                        MyGame.m.uiAskSelect.resultFinalAnim.SetTrigger("t_action");
                        yield return new WaitForSeconds(1.25f);
                        int resultCount = 0;

                        // Time thresholds scale with the level's hpMax. For example, hpMax 700
                        // gives 100, 140, 233 and 350 seconds.
                        int[] levelSecRank = new int[] {(int)(currentLevelAssetData.hpMax / 7f),
                            (int)(currentLevelAssetData.hpMax / 5f),
                            (int)(currentLevelAssetData.hpMax / 3f),
                            (int)(currentLevelAssetData.hpMax / 2f)};
                        int[] lossTailRank = new int[] { 5,15,30,45};
                        int[] hurtRank = new int[] { 0,4,8,12 };
                        int[] weight = new int[] { 6,4,2,1 };
                        int[] passRank = new int[] { 16, 12, 8, 5, 2 };

                        string[] rank = new string[] {"EPIC", "S", "A", "B", "C", "D", "F" };


                        // Each of the three loops adds the weight of the first bracket the value
                        // fits, and nothing if it fits none, so the score ranges from 0 to 18.
                        for (int i = 0; i < weight.Length; i++)
                        {
                            if(MyGame.m.levelSec <= levelSecRank[i])
                            {
                                resultCount += weight[i];
                                break;
                            }
                        }

                        for (int i = 0; i < weight.Length; i++)
                        {
                            if (MyGame.m.lossTailCount <= lossTailRank[i])
                            {
                                resultCount += weight[i];
                                break;
                            }
                        }

                        for (int i = 0; i < weight.Length; i++)
                        {
                            if (MyGame.m.hurtedCount <= hurtRank[i])
                            {
                                resultCount += weight[i];
                                break;
                            }
                        }


                        // The grade starts at F. For standard bosses, the first passRank the score
                        // reaches picks the grade. With levelSec 120, lossTailCount 10 and
                        // hurtedCount 0 on hpMax 700, the score is 4 + 4 + 6 = 14; that reaches 12
                        // and gives S. A score of 16 or more gives EPIC and its achievement, and
                        // below 2 stays F.
                        MyGame.m.uiAskSelect.resultFinal.text = rank[rank.Length - 1];
                        if (currentLevelAssetData.isStandardBoss)
                        {
                            for (int i = 0; i < passRank.Length; i++)
                            {
                                if (resultCount >= passRank[i])
                                {
                                    MyGame.m.uiAskSelect.resultFinal.text = rank[i];
                                    if (i == 0)
                                    {
                                        MyGame.m.achievementManager.CompleteAchievement("ACHV_ClearLevel_ResultEpic", 1);
                                    }
                                    break;
                                }
                            }
                        }
                        else
                        {
                            MyGame.m.uiAskSelect.resultFinal.text = stingPass;
                        }
                        MyGame.m.uiAskSelect.resultFinal.gameObject.SetActive(true);
                        yield return new WaitForSeconds(0.25f);
                        this.successPagePhase = 3;

                        break;
                    case 3:
                        bool getEquipment = false;
                        bool isNormalEquip = false;
                        // Equipment is granted only in Story mode and outside the Zone97 and
                        // Zone97standard zones. Listed first equipments take priority over
                        // recovering lost equipment.
                        if (MyGame.modeType == ModeType.Story && MyGame.m.mapZone.ZoneName!="Zone97" && MyGame.m.mapZone.ZoneName != "Zone97standard")
                        {
                            if (levelData.firstEquipments != null && levelData.firstEquipments.Length != 0)
                            {
                                isNormalEquip = true;
                                getEquipment = true;
                            }
                            else if (levelData.isGetLostEquipInStoryMode)
                            {
                                isNormalEquip = false;
                                getEquipment = true;
                            }
                        }
                        Debug.Log(string.Format("獲得裝備動畫開始跑:{0} isWillGetEquip:{1} isNormal:{2}", levelData.isGetLostEquipInStoryMode, getEquipment, isNormalEquip));

                        if (getEquipment)
                        {
                            if (isNormalEquip)
                            {
                                foreach (var e in levelData.firstEquipments)
                                {
                                    MyGame.m.myEquipBag.PlayerGetEuipment(e.tagName);
                                }
                                // Each granted item adds five seconds of animation, which phase 4
                                // counts down.
                                animTime = levelData.firstEquipments.Length * 5f;
                            }
                            else
                            {
                                // Lost equipment sets a five second wait only when something is
                                // recovered. Otherwise animTime keeps its earlier value, which is
                                // 0 on the first pass.
                                if (MyGame.m.myEquipBag.GetLostEquipInStoryMode())
                                {
                                    animTime = 5f;
                                }
                            }

                            animCount = 0f;
                            this.successPagePhase = 4;
                        }
                        else
                        {
                            Debug.Log("沒東西跳到5");
                            JumpSuccessPagePhase(5);
                        }
                        // Records that equipment was handled inside the loop, so the check after
                        // the loop does not grant it a second time.
                        checkEquipPhaseNotSkip = true;
                        break;
                    case 4:
                        // animCount grows by 0.1 each loop pass. With animTime 10 for two items,
                        // this phase lasts about 100 passes of MyHash.waitMiniSce unless Enter
                        // moves it on.
                        if (animCount > animTime)
                        {

                            animCount = 0f;
                            JumpSuccessPagePhase(5);
                        }
                        break;
                    case 5:
                        // Phases 5, 6 and 9 clear the jump lock when they run, which lets Enter
                        // and later jumps work again.
                        CheckSuccessPagePhase(5);
                        Debug.Log("獲得裝備動畫結束");
                        if (MyGame.modeType == ModeType.Story)
                        {
                            // In Story mode, level 50 skips the exp phases; every other mode
                            // always skips them.
                            if (levelID == 50)
                            {
                                JumpSuccessPagePhase(9);
                            }
                            else
                            {
                                JumpSuccessPagePhase(6);
                            }
                        }
                        else
                        {
                            JumpSuccessPagePhase(9);
                        }

                        break;
                    case 6:

                        CheckSuccessPagePhase(6);
                        // The display is set up with the old exp and level before the exp is
                        // added, so it can animate the gain. Equipment space then follows the new
                        // level.
                        var preExp = MyGame.m.playerAccount.GetSumExp();
                        var prelevel = MyGame.m.playerAccount.GetPlayerLevel();

                        Debug.Log(string.Format("獲得經驗動畫開始跑: {0} ; {1}", preExp, prelevel));
                        
                        MyGame.m.uiPlayerLevelGet.Init(preExp, prelevel, bossLevelExp);
                        MyGame.m.uiPlayerLevelGet.SetTittle(levelData.expTittleType);
                        MyGame.m.uiPlayerLevelGet.Show();
                        MyGame.m.playerAccount.PlayerGetExp(bossLevelExp);
                        MyGame.m.playerAccount.PlayerLevelRefresh();
                        MyGame.m.myEquipBag.RefreshEquipSpaceMax(MyGame.m.playerAccount.GetPlayerLevel());
                        MyGame.m.uiPlayerLevelGet.Play();
                        this.successPagePhase = 7;
                        break;
                    case 7:
                        if (MyGame.m.uiPlayerLevelGet.CheckPerformceDone())
                        {
                            this.successPagePhase = 8;
                        }
                        break;
                    case 8:
                        Debug.Log(MyGame.m.playerAccount.GetPlayerLevel());
                        // Snaps the display to the final exp and level once the animation has
                        // reported that it is done.
                        MyGame.m.uiPlayerLevelGet.ForceRefresh(MyGame.m.playerAccount.GetplayerCurrentExp(), MyGame.m.playerAccount.GetPlayerLevel());
                        this.successPagePhase = 9;
                        Debug.Log("獲得經驗動畫結束");

                        break;
                    case 9:
                        CheckSuccessPagePhase(9);
                        string[] pickSelect = null;
                        MyGame.m.uiAskSelect.anotherTip.enabled = false;
                        // Only the three listed display kinds set pickSelect. DisplayConfirmed
                        // also shows its description tip under the options.
                        switch (levelData.executeDisplayName)
                        {
                            case ExecuteDisplayName.DisplayConfirmed:
                                pickSelect = new string[] { "uiSelectOption_Confirmed" };
                                MyGame.m.uiAskSelect.anotherTip.text = MyGame.m.resDataBase.GetLanguageAssetData("langUI", "uiSelectOption_ConfirmedDes");
                                MyGame.m.uiAskSelect.anotherTip.enabled = true;
                                break;

                            case ExecuteDisplayName.DisplayController:
                                pickSelect = new string[] { "uiSelectOption_Control" };
                                break;

                            case ExecuteDisplayName.DisplayNoise:
                                pickSelect = new string[] { "uiSelectOption_Confirmed" };
                                break;
                        }
                        MyGame.m.uiAskSelect.Init(AskSelectType.Executing, pickSelect.ToArray(), ExecuteResult, true,null, null);
                        this.successPagePhase = 10;
                        break;
                    case 10:
                        if (!isExecuting)
                        {
                            this.successPagePhase = 11;
                        }
                        break;
                }

                // Closes the page: it fades, hides the menus, stops Enter skipping, and grants the
                // level's core equipment when the second execute option was chosen.
                if (this.successPagePhase > 10)
                {
                    MyGame.m.uiTransferBG.darkCurtain(true, Color.black, 2f);
                    yield return new WaitForSeconds(0.5f);
                    MyGame.m.uiAskSelect.Close();
                    MyGame.m.uiPlayerLevelGet.Hide();
                    this.canNextSuccessPagePhase = false;
                    //送出隱藏要素
                    if (currentExecuteResult == 2)
                    {
                        MyGame.m.playerAccount.GetLevelCoreEquipment(levelData);
                    }
                    break;
                }
                else
                {
                    // Each pass waits MyHash.waitMiniSce. A phase change since the last pass
                    // re-arms the Enter skip in Update.
                    yield return MyHash.waitMiniSce;
                    animCount += 0.1f;
                    if (this.preSuccessPagePhase != this.successPagePhase)
                    {
                        this.canNextSuccessPagePhase = true;
                        this.preSuccessPagePhase = this.successPagePhase;
                    }
                }
            }

            // If phase 3 never ran during the loop, the equipment is granted here without an
            // animation.
            if (!checkEquipPhaseNotSkip)
            {
                bool getEquipment = false;
                bool isNormalEquip = false;
                if (MyGame.modeType == ModeType.Story && MyGame.m.mapZone.ZoneName != "Zone97" && MyGame.m.mapZone.ZoneName != "Zone97standard")
                {
                    if (levelData.firstEquipments != null)
                    {
                        isNormalEquip = true;
                        getEquipment = true;
                    }
                    else if (levelData.isGetLostEquipInStoryMode)
                    {
                        isNormalEquip = false;
                        getEquipment = true;
                    }
                }
                Debug.LogError("補救措施 : 獲得裝備動畫開始跑");
                if (getEquipment)
                {
                    if (isNormalEquip)
                    {

                        foreach (var e in levelData.firstEquipments)
                        {
                            MyGame.m.myEquipBag.PlayerGetEuipment(e.tagName);
                        }
                    }
                    else
                    {
                        MyGame.m.myEquipBag.GetLostEquipInStoryMode();
                    }


                }
            }
           

        }
        
        MyGame.m.uiRestartPage.Close();
        MyGame.m.uiBoardcastItemGet.ForceHideCurrentMessage();
        yield return new WaitForSeconds(waitSec);
        // Fast mode stays in place here; it returns to the title further down through
        // BackToFastLevelTitle.
        if (isFastLevelMode)
        {
            //滿元素表專用 不會回到Story
        }
        else
        {
            if (isSuccess)
            {
                this.BackToMap(false);
            }
            else
            {
                // A failed must-fail level returns the player to where the battle began. Any other
                // failure flies the player to the zone's saved teleport point.
                if (levelData.isMustFail)
                {
                    this.BackToMap(false);
                }
                else
                {
                    this.BackToMap(true);
                }


            }
        }


        MyGame.m.uiBattleMessage.isBlockActivateLineTrack = false;
        isICompleteLevel = false;
        MyGame.gameStop = false;
        MyGame.m.tutorial.ClearTutorial();
        MyGame.m.uiBattleMessage.ClearBattleTalker();
        MyControll.m.isBlockBtn = true;
        MyGame.m.stand.isLockMoveControll = false;
        MyGame.m.stand.ignoreEveryColl = false;
        MyGame.m.stand.StopAndWatchDrama(false,false,0,true);



        if (isFastLevelMode)
        {
            this.BackToFastLevelTitle();
        }
        else
        {
            // Stores where in the triggering story event the battle came from, then saves and
            // refreshes the zone. It runs the battle-end event with the execute choice on a win,
            // or with 0 on a failure.
            MyGame.m.storyEventManager.triggerBattleStoryObjectIndex = lastTriggerEventStroyEvnent.GetStroyObjectIndex(lastTriggerEventStroyObject);
            MyGame.m.jsonManager.SaveJson(0, 2);
            MyGame.m.mapZone.Refresh();
            if (isSuccess)
            {
                MyGame.m.mapZone.RunBattleEndMapZoneEvent(currentExecuteResult, levelID, lastTriggerEventStroyEvnent, lastTriggerEventStroyObject);
            }
            else
            {
                MyGame.m.mapZone.RunBattleEndMapZoneEvent(0, levelID, lastTriggerEventStroyEvnent, lastTriggerEventStroyObject);
            }
            MyGame.m.mapZone.BattaleEnddingChange(isSuccess);
        }


        MyGame.m.uiTransferBG.darkCurtain(false, Color.black, 1f);
        yield return new WaitForSeconds(1f);
        MyControll.m.isBlockBtn = false;
        yield return null;
    }

    /// <summary>
    /// Set by JumpSuccessPagePhase and cleared when the target phase runs. While it is set, Update
    /// ignores Enter and further jumps are ignored.
    /// </summary>
    bool isLockSuccessPagePhase;
    /// <summary>
    /// Jumps the result page to toPhase unless a jump is already pending. For example, phase 3 with
    /// no equipment jumps to 5 and locks. Phase 5 unlocks when it runs, then jumps to 6 or 9 and
    /// locks again.
    /// </summary>
    private void JumpSuccessPagePhase(int toPhase)
    {
        if (isLockSuccessPagePhase)
        {
            return;
        }

        successPagePhase = toPhase;
        isLockSuccessPagePhase = true;
    }

    /// <summary>
    /// Unlocks only if the page really is in checkPhase, so a stale call cannot release a jump
    /// aimed at another phase.
    /// </summary>
    private void CheckSuccessPagePhase(int checkPhase)
    {
        if (checkPhase == successPagePhase)
        {
            isLockSuccessPagePhase = false;
        }
    }

    /// <summary>
    /// Calls Reset on every parsed beat so the list can be checked against the music again.
    /// </summary>
    public void AllBeatReset()
    {
        foreach (KeyBeatData a in this.keyBeatDatasList)
        {
            a.Reset();
        }
    }

    /// <summary>
    /// Freezes the player and the game, clears the hurt display, and stops Update from spawning
    /// beats. Completion and restart both call it first.
    /// </summary>
    public void LevelEndPause()
    {
        MyGame.m.stand.isLockMoveControll = true;
        MyGame.m.stand.ignoreEveryColl = true;
        MyGame.gameStop = true;
        MyGame.m.uiHurtLevelControl.Clear();
        Debug.Log("EndPause");
        this.isLevelStart = false;
    }
    #endregion

    #region InByEvent

    /// <summary>
    /// Sets fast mode before starting, so every later step takes the short non-standard sequence
    /// with no story references.
    /// </summary>
    public void FastLevelStart(int levelID)
    {
        isFastLevelMode = true;
        LevelStart(levelID, "UnKnow", null, null, true);
    }

    /// <summary>
    /// Begins a battle. It stores the trigger, resets the per-battle counters, continue flags and
    /// checkpoint data, clears leftovers, sets the level data and title info, then hands off to
    /// ILevelStart. Dynamic difficulty and restart counts reset only when the level differs from
    /// the current one, so retrying the same level keeps them.
    /// </summary>
    public void LevelStart(int levelID = 0, string eventTagName = "UnKnow",StoryEvent storyEvent = null, StoryObject storyObject = null,bool isStandard = true)
    {
        MyGame.m.toolLoadMusicLevel.isICompleteLevel = false;
        MyGame.isInGame = true;
        MyControll.m.isBlockBtn = true;
        // Standard starts play the screen transition and its sound; fast starts skip both.
        if (isStandard)
        {
            Transitioner.Instance.TransitionOutWithoutChangingScene();
            SoundManager.m.Play("scene_switch");
        }
        MyGame.m.stand.StopAndWatchDramaPure(true);

        this.lastTriggerEventStroyObject = storyObject;
        this.lastTriggerEventStroyEvnent = storyEvent;

        print("StartBattle 由" + eventTagName + "觸發戰鬥");
        currentExecuteResult = 0;
        MyGame.m.isStoryMode = false;
        MyGame.m.cameraFollow.ActiveFollow(false);
        MyGame.m.stand.standStory.SwitchScanTalkMode(false);
        // Saved before the battle moves the player, so BackToMap can return them here.
        currentMapStandPosition = (Vector2)MyGame.m.stand.transform.position;
        MyGame.m.uiMapPos.Hide();
        MyGame.m.uiMapCompass.Hide();
        MyGame.m.uiNpcNameManager.Close();
        MyGame.m.uiSceneTitle.Close();
        MyGame.m.uiBattleMessage.ClearAllTalker();
        MyGame.m.uiRestartPage.Init();

        MyGame.m.hurtedCount = 0;
        MyGame.m.levelSec = 0;
        MyGame.m.lossTailCount = 0;

        MyGame.m.currentLevelIndex = levelID;
        continueGiveUp = false;
        askContinued = false;
        wantContinue = false;
        checkPointMatchPhase = 0;
        checkPointSaveCanRevivalInBattle = false;
        checkPointCurrentSp = 9999f;

        // ClearLevel runs before currentLevelAssetData is replaced, so the comparison below still
        // sees the previous level.
        ClearLevel();
        LevelAssetData levelData = MyGame.m.resDataBase.GetLevelAssetDataByIndex(levelID);
        if (this.currentLevelAssetData != levelData)
        {
            MyGame.m.hidePrayLevel = 0;
            MyGame.m.isCanFastSkipInBossBattle = false;
            MyGame.m.bossRestartCount = 0;
        }

        this.currentLevelAssetData = MyGame.m.resDataBase.GetLevelAssetDataByIndex(levelID);
        MyGame.m.musicScenePlayer.Stop();
        MyGame.m.musicBattlePlayer.Play(null,false,false);



        MyGame.m.uiProgramTitle.Set(levelData.infoProgramName, levelData.infoCreator, levelData.infoMusic, levelData.infoDraw, levelData.spThanks);
        MyGame.m.uiBossHp.InitProgramName(levelData.infoProgramName);

        Debug.LogError(string.Format("動態難度數值:{0}", MyGame.m.hidePrayLevel));



        StartCoroutine(ILevelStart(isStandard));

    }

    /// <summary>
    /// Releases the previous level's music, then loads the new music behind the full-screen cover
    /// while showing its progress. It plays the first loaded MusicAssetData unless the level has
    /// isCustomPlay set. After the cover closes, it builds the battle stage, spawns the boss and
    /// unlocks input. Each wait guarded by isStandard is skipped for fast starts.
    /// </summary>
    IEnumerator ILevelStart(bool isStandard = true,bool isFastStart =false)
    {
        OnReleaseLevel();
        MyGame.m.uiCombo.Hide();
        yield return new WaitForSeconds(1f); //叫出translator的時間
        MyGame.m.stand.Hide();
        // Every AssetReference of the level is used as a key, and MergeMode.Union gathers the
        // locations found for any of them.
        List<object> keys = new List<object>(currentLevelAssetData.musicAssetDataReferences.Count);
        
        currentLevelAssetData.musicAssetDataReferences.ForEach(r => keys.Add(r));
        var locations = Addressables.LoadResourceLocationsAsync(keys, Addressables.MergeMode.Union);
        this.asyncOperationHandle = Addressables.LoadAssetsAsync<MusicAssetData>(locations.Result, null);
        MyGame.m.uiFullCover.SceneStart(LoadPageType.Battle, false);
        MyGame.m.uiFullCover.SetDebugStateString("Covering dimension...");
        yield return new WaitForSeconds(0.33f);
        MyGame.m.uiFullCover.SetDebugStateString("Getting virtual data...");
        // PercentComplete runs from 0 to 1. Each frame it is shown as a percent and passed to the
        // cover's progress bar.
        while (!asyncOperationHandle.IsDone)
        {
            MyGame.m.uiFullCover.SetDebugStateValue(asyncOperationHandle.PercentComplete * 100+"%");
            MyGame.m.uiFullCover.SeForcetLoadIndex(asyncOperationHandle.PercentComplete);
            yield return new WaitForEndOfFrame();
        }
        // An empty result leaves the battle music unset; the cover still reports 100% below.
        if (asyncOperationHandle.Result.Count > 0)
        {
            MyGame.m.resDataBase.MusicAssetDatasInit(asyncOperationHandle.Result);
            if (!currentLevelAssetData.isCustomPlay)
            {
                MyGame.m.musicBattlePlayer.Play(asyncOperationHandle.Result[0]);
            }
        }
        MyGame.m.uiFullCover.SetDebugStateValue("100%");
        MyGame.m.uiFullCover.SeForcetLoadIndex(1f);
        
        yield return new WaitForSeconds(0.33f);
        MyGame.m.uiFullCover.SetDebugStateString("...");
        if (isStandard)
        {
            yield return new WaitForSeconds(1.5f);
        }
        // Waits for the cover to report that its player view is done before closing it.
        while (true)
        {
            if (MyGame.m.uiFullCover.CheckPlayerViewIsDone())
            {
                break;
            }
            yield return new WaitForFixedUpdate();
        }
        MyGame.m.uiFullCover.SceneEnd();
        // The current night effect is saved before it is turned off, so BackToMap can restore it.
        isNightEffect = ShakeManager.m.GetIsNightEffect();
        ShakeManager.m.NightEffect(false);
        if (isStandard)
        {
            Transitioner.Instance.TransitionInWithoutChangingScene();
        }
        MyGame.m.uiTransferBG.MovieDisplaySwitch(true);

        if (currentLevelAssetData.enityBg != null)
        {
            CreateLevelBg(currentLevelAssetData.enityBg.enityData.resName);
        }
        SoundManager.m.Play("scene_switchOut");

        MyGame.m.cameraFollow.ActiveOutside(true);
        MyGame.m.cameraFollow.EvnLightingDefault();
        ShakeManager.m.TittleConner(true, 1);
        MyGame.m.cameraFollow.SetCameBackgroundColor(CamBackgroundColor.Black);
        if (MyGame.m.mapZone != null)
        {
            MyGame.m.mapZone.gameObject.SetActive(false);
        }
        
        MyGame.m.cameraFollow.SetInOrigin();
        MyGame.m.battleOutsideLine.Show(true);
        MyGame.m.mainCamera.orthographic = true;

        //播動畫然後
        if (isStandard)
        {
            yield return new WaitForSeconds(1.5f);
        }
        MyGame.m.stand.ResetItem();
        MyGame.m.stand.isFullShoot = false;

        // Timed modes open their countdown here but start counting only once the boss exists.
        if (MyGame.modeType == ModeType.Advanture || MyGame.modeType == ModeType.LimitEquip)
        {
            MyGame.m.uiTimerCountDown.Open();
        }

        if (isStandard)
        {
            MyGame.m.uiProgramTitle.Open();
            MyGame.m.uiProgramTitle.Performance();
            MyGame.m.uiProgramTitle.SetAnimSpeed();
            yield return new WaitForSeconds(4.3f);
        }
        MyGame.m.uiBossHp.VirtualShow(currentLevelAssetData);
        if (isStandard)
        {
            yield return new WaitForSeconds(1.5f);
        }
        MyGame.m.stand.Reborn(true);

        if (isStandard)
        {
            GameObject.Instantiate(MyGame.m.resDataBase.GetObjectSource("mEffectStandBorn"), MyGame.m.stand.transform.position, Quaternion.identity);
            // The beat code is parsed only in the standard branch, and before the boss is created,
            // because CreateEnity reads the parsed key points.
            LoadCode(MyGame.m.currentLevelIndex);
            yield return new WaitForSeconds(2.5f);
        }
        MyGame.m.stand.Show();
        MyGame.m.uiCombo.Show();
        MyGame.m.uiCombo.SetColor(new Color(1, 1, 1));
        Debug.Log(currentLevelAssetData.enityData.resName);
        // The boss spawns at the level's born position. isLevelStart is set only after that, then
        // the game and input are released.
        CreateEnity(currentLevelAssetData.enityData.resName, currentLevelAssetData.bossBornPos);
        this.isLevelStart = true;

        MyGame.gameStop = false;
        MyControll.m.isBlockBtn = false;

        if (MyGame.modeType == ModeType.Advanture || MyGame.modeType == ModeType.LimitEquip)
        {
            MyGame.m.uiTimerCountDown.StartCount();
        }
    }


    /// <summary>
    /// Counts one continue toward its achievement, blocks input, and restarts the battle from
    /// battleFailOnPhase.
    /// </summary>
    public void LevelReStart(int battleFailOnPhase,bool isTrueRestart)
    {
        MyGame.m.achievementManager.CompleteAchievement("ACHV_Game_Continue100", 1);
        MyControll.m.isBlockBtn = true;
        Debug.LogError(string.Format("動態難度數值:{0}", MyGame.m.hidePrayLevel));
        StartCoroutine(ILevelReStart(battleFailOnPhase, isTrueRestart));
    }

   

    /// <summary>
    /// Rebuilds the battle in place without reloading assets. A true restart plays the full title
    /// sequence and resets the counters and checkpoints. Otherwise it fades briefly, restores the
    /// checkpoint state, and lets the boss jump back to the nearest continue point at or below the
    /// failed phase.
    /// </summary>
    IEnumerator ILevelReStart(int battleFailOnPhase,bool isTrueRestart)
    {
        Debug.Log("ReeeeStart");
        LevelEndPause();
        MyGame.m.stand.Hide();
        MyGame.m.uiCombo.Hide();
        // A true restart leaves the 3D battle view and uses the screen transition. The other kind
        // only flashes the dark curtain.
        if (isTrueRestart)
        {
            MyGame.m.mainCamera.orthographic = false;
            MyGame.m.cameraFollow.Cancel3DViewForBattle();
            Transitioner.Instance.TransitionInWithoutChangingScene();
            MyGame.m.stand.ResetItem();

        }
        else
        {
            MyGame.m.uiTransferBG.darkCurtain(true, Color.black, 2, true);
            yield return new WaitForSeconds(0.5f);
            MyGame.m.uiTransferBG.darkCurtain(false, Color.black, 2, true);
        }

        MyGame.m.cameraFollow.Cancel3DViewForBattle();
        MyGame.m.cameraFollow.ActiveFollow(false);
        MyGame.m.cameraFollow.ActiveOutside(true);
        MyGame.m.mainCamera.orthographic = true;
        MyGame.m.cameraFollow.SetInOrigin();
        MyGame.m.battleOutsideLine.Show(true);
        ClearLevel();
        // Music replays from the first loaded asset, reusing the handle that ILevelStart filled.
        if (asyncOperationHandle.IsValid() && !currentLevelAssetData.isCustomPlay)
        {
            MyGame.m.musicBattlePlayer.Play(asyncOperationHandle.Result[0]);
        }
        LevelAssetData levelData = currentLevelAssetData;
        MyGame.m.uiProgramTitle.Set(levelData.infoProgramName, levelData.infoCreator, levelData.infoMusic, levelData.infoDraw, levelData.spThanks);
        MyGame.m.uiBossHp.InitProgramName(levelData.infoProgramName);

        if (currentLevelAssetData.enityBg != null)
        {
            CreateLevelBg(currentLevelAssetData.enityBg.enityData.resName);
        }

        if (isTrueRestart)
        {
            yield return new WaitForSeconds(1f);
            if (MyGame.modeType == ModeType.Advanture || MyGame.modeType == ModeType.LimitEquip)
            {
                MyGame.m.uiTimerCountDown.Open();
            }

            MyGame.m.uiProgramTitle.Open();
            MyGame.m.uiProgramTitle.Performance();
            // Fast skip plays the title at 2.5 times speed, so the 4.3 second wait shrinks to 4.3
            // / 2.5 = 1.72 seconds.
            if (MyGame.m.isCanFastSkipInBossBattle)
            {
                MyGame.m.uiProgramTitle.SetAnimSpeed(2.5f);
                yield return new WaitForSeconds(1.72f);
            }
            else
            {
                MyGame.m.uiProgramTitle.SetAnimSpeed();
                yield return new WaitForSeconds(4.3f);
            }
        }
        else
        {
            if (MyGame.modeType == ModeType.Advanture || MyGame.modeType == ModeType.LimitEquip)
            {
                MyGame.m.uiTimerCountDown.Open();
            }
        }

        MyGame.m.uiBossHp.VirtualShow(levelData);



        // The player revives before the beat code is reloaded and before the boss is created.
        MyGame.m.stand.Reborn(true);
        GameObject.Instantiate(MyGame.m.resDataBase.GetObjectSource("mEffectStandBorn"), MyGame.m.stand.transform.position, Quaternion.identity);
        if (isTrueRestart)
        {
            if (MyGame.m.isCanFastSkipInBossBattle)
            {
                yield return new WaitForSeconds(0.25f);
            }
            else
            {
                yield return new WaitForSeconds(1.5f);
            }
        }
        LoadCode(MyGame.m.currentLevelIndex);
        if (isTrueRestart)
        {
            if (MyGame.m.isCanFastSkipInBossBattle)
            {
                yield return new WaitForSeconds(0.25f);
            }
            else
            {
                yield return new WaitForSeconds(2.5f);
            }
        }
        


        MyGame.m.stand.Show();
        MyGame.m.uiCombo.Show();
        MyGame.m.uiCombo.SetColor(new Color(1, 1, 1));
        CreateEnity(levelData.enityData.resName, levelData.bossBornPos);
        this.isLevelStart = true;

        MyGame.gameStop = false;
        MyGame.m.stand.isLockMoveControll = false;
        MyGame.m.stand.ignoreEveryColl = false;

        if (MyGame.modeType == ModeType.Advanture || MyGame.modeType == ModeType.LimitEquip)
        {
            MyGame.m.uiTimerCountDown.StartCount();

        }
       
        //檢查是否是同階段重進 如果不屬於檢查的點的時候則代表不成立
        var matchPhase = GetNearPhaseWithCurrentBossIndex(battleFailOnPhase, true);
        // matchPhase is computed after CreateEnity because it reads the continue points of the
        // boss just created. A true restart discards it and starts from the beginning.
        if (isTrueRestart)
        {
            
            MyGame.m.hurtedCount = 0;
            MyGame.m.levelSec = 0;
            MyGame.m.lossTailCount = 0;
            matchPhase = -1;
            checkPointSaveCanRevivalInBattle = false;
            checkPointMatchPhase = 0;
        }
        else
        {
            Debug.Log("嘗試讀檔");
            this.LoadTempStateByCheckPoint(matchPhase);
        }
        // For example, with continue points 0, 3 and 7 and a failure in process 5, matchPhase is
        // 3. The boss is marked as a continued battle and jumps to process 3.
        if (matchPhase != -1)
        {
            currentBossMain.isContinueBattle = true;
            currentBossMain.JumpProcess(matchPhase);
        }

        MyControll.m.isBlockBtn = false;
    }

    /// <summary>
    /// The tag argument is used only when the current level defines a background entity; the
    /// instance is kept for DeleteLevelBg and SwitchShowLevelBg.
    /// </summary>
    public void CreateLevelBg(string tag)
    {
        if (currentLevelAssetData.enityBg != null)
        {
            this.currentLevelBg = GameObject.Instantiate(MyGame.m.resDataBase.GetObjectSource(tag)).GetComponent<Enity>();
        }
    }
    public void DeleteLevelBg()
    {
        if (this.currentLevelBg != null)
        {
            this.currentLevelBg.Dead();
        }
    }

    Enity currentLevelBg;
    public void SwitchShowLevelBg(bool b)
    {
        if (this.currentLevelBg != null)
        {
            this.currentLevelBg.gameObject.SetActive(b);
        }
    }

    /// <summary>
    /// Finds the largest continue point of the current boss that is at or below inputPhase, or -1
    /// if there is none. With returnPhase false, the point is turned into its position in the list.
    /// For example, points 0, 3 and 7 with input 5 give 3, or 1 as a position; input 8 gives 7, or
    /// 2.
    /// </summary>
    public int GetNearPhaseWithCurrentBossIndex(int inputPhase,bool returnPhase)
    {
        int targetPhase = -1;
        if (currentBossMain.continuePoints.Count > 0)
        {
            foreach (var a in currentBossMain.continuePoints)
            {
                // targetPhase only ever rises, so the result does not depend on the order of the
                // points.
                if (inputPhase >= a && targetPhase <= a)
                {
                    targetPhase = a;
                }
            }
        }
        if (!returnPhase)
        {
            int c = 0;
            foreach (var a in currentBossMain.continuePoints)
            {
                if (a == targetPhase)
                {
                    targetPhase = c;
                    break;
                }
                c++;
            }
        }

        return targetPhase;
    }

    /// <summary>
    /// Checkpoint snapshot: the matched continue point, plus the player's revival flag and sp at
    /// that moment.
    /// </summary>
    int checkPointMatchPhase;
    bool checkPointSaveCanRevivalInBattle;
    float checkPointCurrentSp;
    /// <summary>
    /// Takes a snapshot when the boss reaches a new continue point. Repeated calls within the same
    /// point keep the first snapshot.
    /// </summary>
    public void SaveTempStateByCheckPoint(int inputProcess)
    {
        Debug.Log(string.Format("嘗試存檔{0}:{1}:{2}", checkPointMatchPhase, inputProcess, MyGame.m.stand.canRevivalInBattle));
        var result = MyGame.m.toolLoadMusicLevel.GetNearPhaseWithCurrentBossIndex(inputProcess,true);
        if (checkPointMatchPhase != result)
        {
            checkPointMatchPhase = result;
            checkPointSaveCanRevivalInBattle = MyGame.m.stand.canRevivalInBattle;
            checkPointCurrentSp = MyGame.m.stand.sp;
            Debug.Log("存檔成功");
        }
    }

    /// <summary>
    /// Restores the snapshot only when it belongs to the same continue point being resumed. A point
    /// of 0 or -1 never restores anything.
    /// </summary>
    public void LoadTempStateByCheckPoint(int inputProcess)
    {
        if (inputProcess <= 0)
        {
            return;
        }
        if (checkPointMatchPhase == inputProcess)
        {
            Debug.Log("讀檔成功");
            MyGame.m.stand.canRevivalInBattle = checkPointSaveCanRevivalInBattle;
            MyGame.m.stand.sp = checkPointCurrentSp;
        }
    }

    

    


    #endregion
    #region ClearLevel
    /// <summary>
    /// Removes what a battle leaves behind. It stops the timer in timed modes, clears the boss hp
    /// bar and bubbles, kills the boss, and empties the pool. It also cancels wind and shaking,
    /// destroys leftover battle entities, and stops looping sounds.
    /// </summary>
    public void ClearLevel()
    {
        if (MyGame.modeType == ModeType.Advanture || MyGame.modeType == ModeType.LimitEquip)
        {
            MyGame.m.uiTimerCountDown.StopCount();
            MyGame.m.uiTimerCountDown.Close();
        }

        MyGame.m.uiBossHp.Clear();
        MyGame.m.bubbleManager.Clear();
        if (currentBossMain != null)
        {
            currentBossMain.Dead();
            currentBossMain = null;
        }
        
        ShakeManager.LoopShakeOff();
        MyGame.m.enityPoolManager.ClearPool();
        MyGame.m.WindCancel();

        // Entities are collected first and removed afterwards, because removing from allEntsList
        // while enumerating it would throw.
        List<Enity> tempList = new List<Enity>();
        foreach (Enity e in MyGame.m.myMusicLineManager.allEntsList)
        {
            // Live bullets are always removed. The listed battle types are removed whatever their
            // dead state, but only when they do not belong to the zone.
            if(e is Bullet && !e.hasDead && e.gameObject !=null)
            {
                //顯示走訪
                tempList.Add(e);
            }
            else if(e is BossBase || 
                e is Gear || 
                e is PermanentObject || 
                e is MonsterBase || 
                e is Energy ||
                e is Missile ||
                e is Effect ||
                e is EnityInBattle)
            {
                if(e.existWithZone == false)
                {
                    tempList.Add(e);
                }
            }
        }

        for(int i=0;i< tempList.Count; i++)
        {
            MyGame.m.myMusicLineManager.allEntsList.Remove(tempList[i]);
            GameObject.Destroy(tempList[i].gameObject);
        }
        SoundManager.m.StopAllLoopAudio();
    }

    /// <summary>
    /// Returns the live entities of type T from the shared list, typed as Enity. TrimExcess is
    /// requested whenever capacity exceeds count, though a List only shrinks when it uses less than
    /// about 90% of its capacity.
    /// </summary>
    public List<Enity> GeEntList<T>()
    {
        List<Enity> t = new List<Enity>(32);
        foreach (Enity e in MyGame.m.myMusicLineManager.allEntsList)
        {
            if (e is T && !e.hasDead && (e.gameObject != null))
            {
                //顯示走訪
                t.Add(e);
            }
        }
        if(t.Capacity > t.Count)
        {
            t.TrimExcess();
        }
        return t;
    }
    /// <summary>
    /// 與GetEntList相同，而這邊是直接轉型。
    /// </summary>
    /// <typeparam name="T"></typeparam>
    /// <returns></returns>
    public List<T> GeEntListEX<T>()
    {
        // Entries are cast through object because T has no constraint tying it to Enity.
        List<T> tList = new List<T>(32);
        foreach (Enity e in MyGame.m.myMusicLineManager.allEntsList)
        {
            if (e is T && !e.hasDead && (e.gameObject != null))
            {
                //顯示走訪
                tList.Add((T)(object)e);
            }
        }
        if (tList.Capacity > tList.Count)
        {
            tList.TrimExcess();
        }
        return tList;
    }
    /// <summary>
    /// Same filter as GeEntList, with an added exact match on tagName.
    /// </summary>
    public List<Enity> GeEntListByTagName<T>(string tagName)
    {
        List<Enity> t = new List<Enity>();
        foreach (Enity e in MyGame.m.myMusicLineManager.allEntsList)
        {
            if (e is T && e.tagName== tagName && !e.hasDead && (e.gameObject != null))
            {
                //顯示走訪
                t.Add(e);
            }
        }
        return t;
    }



    /// <summary>
    /// Destroys the live entities of type T at once and removes them from the list.
    /// CommandDeadLevelByClass, by contrast, calls Dead.
    /// </summary>
    public void ClearLevelByClass<T>()
    {
        List<Enity> tempList = new List<Enity>();
        foreach (Enity e in MyGame.m.myMusicLineManager.allEntsList)
        {
            if (e is T && !e.hasDead && (e.gameObject != null))
            {
                //顯示走訪
                tempList.Add(e);
            }
        }

        for (int i = 0; i < tempList.Count; i++)
        {
            MyGame.m.myMusicLineManager.allEntsList.Remove(tempList[i]);
            GameObject.Destroy(tempList[i].gameObject);
        }
    }
    /// <summary>
    /// 清除命令存活的生物，如果想要強制清除可以加入第二個參數。
    /// </summary>
    /// <typeparam name="T"></typeparam>
    public void CommandDeadLevelByClass<T>(bool isForce = false)
    {
        // Entities with dontDeadByCommand set are spared unless isForce is passed. The rest get
        // Dead called on them and are not removed from allEntsList here.
        List<Enity> tempList = new List<Enity>();
        foreach (Enity e in MyGame.m.myMusicLineManager.allEntsList)
        {
            if (e is T && !e.hasDead && (e.gameObject != null))
            {
                //顯示走訪
                if (e.dontDeadByCommand == false || isForce)
                {
                    tempList.Add(e);
                }
            }
        }

        for (int i = 0; i < tempList.Count; i++)
        {
            tempList[i].Dead();
        }
    }
    #endregion

    #region Bulllet

    /// <summary>
    /// Calls Invalidated(-1f) on every live Bullet whose tag matches; FreezeBulletAllCancel calls
    /// InvalidatedCancel on the same set.
    /// </summary>
    public void FreezeBullet(string tagName)
    {
        foreach (Enity e in MyGame.m.toolLoadMusicLevel.GeEntList<Bullet>())
        {
            if (e.tagName == tagName)
            {
                ((Bullet)e).Invalidated(-1f);
            }
        }
    }
    public void FreezeBulletAllCancel(string tagName)
    {
        foreach (Enity e in MyGame.m.toolLoadMusicLevel.GeEntList<Bullet>())
        {
            if (e.tagName == tagName)
            {
                ((Bullet)e).InvalidatedCancel();
            }
        }
    }



    #endregion

    /// <summary>
    /// 範圍搜索
    /// </summary>
    /// <param name="selfPos">自己原點</param>
    /// <param name="entList">輸入要搜尋的ents</param>
    /// <param name="disRange">直徑</param>
    /// <param name="angleRange">角度</param>
    public Enity SearchRangeEnity(Vector2 selfPos, List<Enity> entList,Vector2 inputDir, float disRange, float angleRange, bool isSearchByDis)
    {

        // Returns the best target from entList, or null. In distance mode it takes the nearest
        // entity closer than disRange whose direction passes the angle check against inputDir with
        // angleRange. Otherwise it keeps entities within disRange that pass the check with 120
        // degrees, and takes the one with the smallest angle difference below angleRange.
        Enity resultEnt = null;
        float disTemp = disRange;
        float minDis = disTemp;
        float angleTemp = angleRange;
        float selfAngle = AngleTool.dir2DtoAngleZ(inputDir);
        foreach (Enity ent in entList)
        {
            var targetAngle = AngleTool.dir2DtoAngleZ((Vector2)ent.transform.position - selfPos);
            if (isSearchByDis)
            {
                if (AngleTool.CheckAngleInRange(selfAngle, targetAngle, angleRange))
                {
                    var targetMinDis = Vector2.Distance(ent.transform.position, selfPos);
                    //超過距離放棄
                    if (targetMinDis < minDis)
                    {
                        resultEnt = ent;
                        minDis = targetMinDis;
                    }
                }
            }
            else
            {
                var targetMinDis = Vector2.Distance(ent.transform.position, selfPos);
                //超過距離放棄
                if (targetMinDis <= disTemp)
                {
                    if (AngleTool.CheckAngleInRange(selfAngle, targetAngle, 120f))
                    {
                        var targetMinAngle = AngleTool.AngleDifference(selfAngle, targetAngle);
                        if (targetMinAngle < angleTemp)
                        {
                            resultEnt = ent;
                            angleTemp = targetMinAngle;
                        }
                    }
                }
            }
        }
        return resultEnt;
    }

    public void BtnWantContinue()
    {
        Debug.Log("我要接關");
        this.wantContinue = true;
            
    }

    /// <summary>
    /// isTrueRestart is stored before wantContinue, so AskContinued sees both values when it wakes.
    /// </summary>
    public void BtnWantContinueNoCoin(bool isTrueRestart)
    {
        this.isTrueRestart = isTrueRestart;
        this.wantContinue = true;

    }

    public void BtnGiveUp()
    {
        Debug.Log("放棄");
        this.continueGiveUp = true;           
    }

    /// <summary>
    /// Shows the continue page after a death and waits for a choice. The failing process is read
    /// first, because ClearLevel below sets currentBossMain to null.
    /// </summary>
    IEnumerator AskContinued()
    {
        int battleFailOnPhase = currentBossMain.currentProcess;

        MyGame.m.uiHurtLevelControl.Clear();
        MyGame.m.uiRestartPage.Set(GetNearPhaseWithCurrentBossIndex(battleFailOnPhase, false));
        MyGame.m.uiRestartPage.Open();
        if (currentBossMain.contentDic != null)
        {
            if (currentBossMain.contentDic.TryGetValue("inBattleFail", out List < string > tempList))
            {
                var message = tempList.ToArray();
                MyGame.m.uiBattleMessage.SetTextBattleEnd(message[0]);
                // The fail line stays for 0.04 seconds per character; a 50-character line waits 2
                // seconds.
                float waitTime = message[0].Length * 0.04f;
                yield return new WaitForSeconds(waitTime);
            }
        }
        

        MyGame.m.uiBossHp.Performerce();
        ClearLevel();
        yield return new WaitForSeconds(1f);

        // Bonus energy needs an unchanged restart page and either a loss on this same level last
        // time or three or more exits. It is cancelled when no level states can be formatted.
        bool isBonusEnergy = false;
        if (MyGame.m.uiRestartPage.IsNoChange())
        {
            if (MyGame.m.playerAccount.preLoseLevelIndex == currentLevelAssetData.index)
            {
                isBonusEnergy = true;
            }
            else if(MyGame.m.playerAccount.exitBattleTimes >= 3)
            {
                isBonusEnergy = true;
            }
        }
        if (MyGame.m.playerAccount.GetCurrentCanFormatPlayerLevelStates().Count == 0)
        {
            isBonusEnergy = false;
        }

        // Every death adds 25 delete energy, and a bonus while the page is in state 0 adds 100
        // more.
        MyGame.m.playerAccount.AddDeleteEnergy(25);
        if (isBonusEnergy && MyGame.m.uiRestartPage.pageState == 0)
        {
             MyGame.m.playerAccount.AddDeleteEnergy(100);
        }
        // Must-fail levels hide the options, and the wait loop below gives up on them after three
        // seconds.
        if (currentLevelAssetData.isMustFail)
        {
            //開關選項變成不影響。
            MyGame.m.uiRestartPage.BlockOption();
            MyGame.m.uiRestartPage.HideSelectOption();
            MyGame.m.uiRestartPage.HideIcon();
        }
        else
        {
            if (this.isFastLevelMode)
            {
                // Difficulty 1 opens the page in state 3; any other difficulty opens it in state
                // 0.
                if (MyGame.difficultyValue == 1)
                {
                    MyGame.m.uiRestartPage.SwitchState(3);
                }
                else
                {
                    MyGame.m.uiRestartPage.SwitchState(0);
                }
                
                MyGame.m.uiRestartPage.ShowSelectOption();
            }
            else
            {

                if (MyGame.difficultyValue == 1)
                {
                    MyGame.m.uiRestartPage.SwitchState(3);
                }
                else
                {
                    MyGame.m.uiRestartPage.SwitchState(0);
                }
                MyGame.m.uiRestartPage.ShowSelectOption();
            }
        }



       

    
        while (true)
        {
            if (currentLevelAssetData.isMustFail)
            {
                yield return new WaitForSeconds(3);
                break;
            }

            if (this.continueGiveUp || this.wantContinue)
            {
                break;
            }
            yield return MyHash.waitMiniSce;
        }

        MyGame.m.uiBattleMessage.ClearAllTalker();
        MyGame.m.uiBattleMessage.ClearTextBattleEnd();

        // Giving up is the default. Only a continue choice clears it and restarts from the failed
        // process.
        continueGiveUp = true;
        if (wantContinue)
        {
            MyGame.m.uiRestartPage.Close();
            continueGiveUp = false;
            askContinued = false;
            wantContinue = false;
            MyGame.m.stand.isLockMoveControll = false;
            MyGame.m.stand.ignoreEveryColl = false;
            MyGame.gameStop = false;
            this.LevelReStart(battleFailOnPhase, isTrueRestart);
        }
        else if (continueGiveUp)
        {
            // Remembers which level was lost, for the bonus check after the next death.
            MyGame.m.playerAccount.preLoseLevelIndex = currentLevelAssetData.index;
            CompleteLevel(false);
        }

        yield return null;
    }

    public bool GetIsFastLevelMode()
    {
        return isFastLevelMode;
    }

    #region OLD
    /// <summary>
    /// One timing entry from the beat text: a sound name, the music time it belongs to, and its
    /// position in the file.
    /// </summary>
    private class KeyPoint {
        public string soundName;
        int index;
        public float keyTime;
        bool isPass;

       public KeyPoint(string soundName,float keyTime,int index)
        {
            this.keyTime = keyTime;
            this.soundName = soundName;
            this.index = index;

        }

        /// <summary>
        /// Fires once: it returns true the first time time reaches keyTime - delay, and false after
        /// that. For example, keyTime 10 with delay 0.5 fires on the first call with time 9.5 or
        /// more. It logs the gap since the previous hit through the music line manager's shared
        /// preTime.
        /// </summary>
        public bool CheckPoint(float time, float delay = 0f)
        {
            if (isPass)
            {
                return false;
            }
            if (keyTime - delay <= time)
            {
                isPass = true;
                Debug.Log(string.Format("{0} : HIT:{1}  Time:{2} --- {3}",index + 1, keyTime, time, time- MyGame.m.myMusicLineManager.preTime));
                MyGame.m.myMusicLineManager.preTime = time;
                return true;
            }
            return false;
        }
    }

    /// <summary>
    /// Group of beats with a pass flag; LoadCode empties the list that holds these groups.
    /// </summary>
    public class KeyBeatLevel
    {
        public List<KeyBeatData> keyBeatDatas = new List<KeyBeatData>();
        public bool isPass;

        public KeyBeatLevel() { }

        public void Add(KeyBeatData k) { keyBeatDatas.Add(k); }
    }


    /// <summary>
    /// Pairs two paths; note that the constructor takes the sample path first.
    /// </summary>
    private struct PathMatch
    {
        public string levelPath;
        public string samplePath;

        public PathMatch(string samplePath,string levelPath)
        {
            this.samplePath = samplePath ;
            this.levelPath = levelPath ;
        }
    }

    

    /// <summary>
    /// Both lists are cleared before parsing because OnLoadCode appends to keyBeatDatasList and
    /// uses its count as the next beat's index. Without the clear, a restart would double every
    /// beat.
    /// </summary>
    public void LoadCode(int index)
    {
        this.keyBeatLevelList.Clear();
        this.keyBeatDatasList.Clear();

        OnLoadCode(index);

        
    }
    #endregion

    #region 按下ESC回到標題畫面
    //與原本死亡執行差不多，只是被MyGame.m.FreezeTime(-1, TimeSpeedMode.Class, 0, 1);抑制。

    public void LevelReStartByEsc()
    {
        // Leaves the battle from Esc. It stops the music and looping sounds, hides the battle UI,
        // and freezes time and the player, then lets ILevelReStartByEsc restart from the
        // beginning.
        MyGame.gameStop = true;
        MyGame.m.musicBattlePlayer.Stop();
        SoundManager.m.StopAllLoopAudio();
        MyGame.m.uiCombo.Hide();
        MyGame.m.uiBossHp.Hide();
        MyGame.m.toolLoadMusicLevel.HideBattleUI();
        MyGame.m.uiComboTip.HideAllTip();
        MyGame.m.FreezeTime(-1, TimeSpeedMode.Class, 0, 1);
        MyGame.m.stand.isLockMoveControll = true;
        MyGame.m.stand.ignoreEveryColl = true;
        MyGame.gameStop = true;
        MyGame.m.stand.mEffectImHereCommunication.SetActive(false);
        MyGame.m.stand.Hide();
        StartCoroutine(ILevelReStartByEsc());
    }




    /// <summary>
    /// Follows the death sequence with real-time waits while time is frozen, clears the battle, and
    /// resets the continue flags. It then asks the restart page for a true restart and restarts
    /// from phase 0.
    /// </summary>
    IEnumerator ILevelReStartByEsc()
    {
        MyGame.m.uiTransferBG.darkCurtain(true, Color.black, 2f);
        yield return new WaitForSecondsRealtime(0.75f);
        MyGame.m.uiTransferBG.darkCurtain(false, Color.black, 4f);
        MyGame.m.FreezeReleaseTime();
        MyGame.m.playerDeadPerformerCamera.enabled = false;


        if (MyGame.modeType == ModeType.Advanture || MyGame.modeType == ModeType.LimitEquip)
        {
            MyGame.m.uiTimerCountDown.Close();
        }


        MyGame.m.stand.hp = -1;
        MyGame.m.tutorial.Init();
        int state = currentBossMain.currentProcess;
        MyGame.m.uiHurtLevelControl.Clear();
        ClearLevel();
        MyGame.m.uiBattleMessage.ClearAllTalker();
        MyGame.m.uiBattleMessage.ClearTextBattleEnd();


        yield return new WaitForSeconds(1f);

        continueGiveUp = false;
        askContinued = false;
        wantContinue = false;
        MyGame.m.uiRestartPage.DoTrueRestart();
        MyGame.m.stand.isLockMoveControll = false;
        MyGame.m.stand.ignoreEveryColl = false;
        MyGame.gameStop = false;

        this.LevelReStart(0, true);
        yield return null;
    }
    #endregion
    #region LoadCode
    /// <summary>
    /// Parses the current level's two text assets. The beat text skips its first line, and each
    /// later line is split at ':' into a sound name and a key time. Each design text line matches
    /// the key point with the same index and holds beats separated by ';'.
    /// </summary>
    void OnLoadCode(int index) {
        loadMusicEditCode.Clear();
        LevelAssetData lmeData = currentLevelAssetData;

        //Level.txt
        StringReader sr1 = new StringReader(lmeData.beatTextAsset.text);
        int count1 = 0;
        int skipCount = 0;
        int skipLines = 1;
        string line;
        // For example, the line kick:12.5 becomes a key point with sound name kick, time 12.5 and
        // index count1. float.Parse uses the current culture and throws on a malformed number.
        while ((line = sr1.ReadLine()) != null)
        {
            if (skipCount < skipLines)
            {
                skipCount++;
            }
            else
            {
                string[] temp = line.Split(':');
                KeyPoint keyPoint = new KeyPoint(temp[0], float.Parse(temp[1]),count1);
                loadMusicEditCode.Add(keyPoint);
                count1++;
            }
        }

        //Design.txt
        StringReader sr2 = new StringReader(lmeData.designTextAsset.text);

        int inputIndex = 0;
        string inputStr;
        while ((inputStr = sr2.ReadLine()) != null)
        {
            string[] everyPoint = inputStr.Split(';');


            // Text after the last ';' is ignored. A line without ';' therefore yields no beats,
            // but it still uses up its key point, which keeps later lines aligned.
            int maxPoint = everyPoint.Length - 1;
            if (maxPoint >= 1)
            {
                // Each segment gives a tag between '#' and '(', x between '(' and ',', y between
                // ',' and ')', and comma-separated arguments after ')'. All beats on a line share
                // that line's sound name and key time.
                for (int i = 0; i < maxPoint; i++)
                {
                    //tag
                    string tagName = MyGame.getBetween(everyPoint[i], "#", "(");
                    float x = float.Parse(MyGame.getBetween(everyPoint[i], "(", ","));
                    float y = float.Parse(MyGame.getBetween(everyPoint[i], ",", ")"));
                    string[] arg = MyGame.getBetween(everyPoint[i], ")", "", true).Split(',');
                    if (string.IsNullOrEmpty(tagName))
                    {
                        Debug.LogError("Level.txt裡面是不是有指令少了 '#' ?");
                    }
                    // The design text must not have more lines than the beat text has entries
                    // after its header, or the key point lookup goes out of range.
                    KeyBeatData newBeat = new KeyBeatData(tagName,new Vector2(x, y), loadMusicEditCode[inputIndex].soundName, keyBeatDatasList.Count, loadMusicEditCode[inputIndex].keyTime, arg);
                    keyBeatDatasList.Add(newBeat);
                }
            }
            
            inputIndex++;
        }


        Debug.Log("loadMusicEditCode.Count :" + loadMusicEditCode.Count);
        Debug.Log("keyBeatDatasList.Count:" + keyBeatDatasList.Count);

        // Negative key times are only reported; the beats stay in the list.
        foreach (KeyBeatData j in keyBeatDatasList)
        {
            if (j.keyTime < 0)
            {
                Debug.LogError("時機點有負的,這可能導致時機點表現會有瑕疵哦!");
            }
        }
    }
    #endregion
}
