/*
 * Runs the PC boss-fight tutorial as a phase machine. TutorialUpdate switches on bossTutorialPhase
 * and, when IsFirstTrigger() returns true, starts an intro coroutine, stores a completion
 * coroutine in OnTaskSuccess or OnTaskFail, or both. Each coroutine plays localized lines from the
 * langTutorial table through uiBattleMessage's line track, polling CheckLineTrackIsRuning until it
 * stops, and most bracket this with StopAndWatchDrama(true) and StopAndWatchDrama(false).
 * Completion coroutines write the next phase: eat, first upload, strike heart, upload, attack,
 * kill boss. A failed attack detours through re-eat and re-upload and then returns to attack.
 * While a coroutine holds the shared isLockUpdate flag, TutorialUpdate does nothing, and
 * lockBtnDash and lockBtnStay are switched on entry to several phases.
 */
using Sirenix.OdinInspector;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;


/// <summary>
/// Extends Tutorial, from which the phase field, the isLockUpdate and button-lock flags, the
/// OnTaskSuccess and OnTaskFail callbacks, isActive and the stand and boss references come, since
/// none are declared here.
/// </summary>
public class TutorialPC : Tutorial
{
    /// <summary>
    /// 設定教學階段
    /// </summary>
    /// <param name="toPhase"></param>
    public override void SetTask(BossTutorialPhase toPhase)
    {
        // Logs once before delegating; all other handling of the new phase is left to
        // base.SetTask.
        Debug.Log("PC教學開始!");
        base.SetTask(toPhase);
    }
    /// <summary>
    /// 教學更新
    /// </summary>
    public override void TutorialUpdate()
    {
        // While any coroutine holds isLockUpdate, every case is skipped, including the tail-count
        // checks in tryEat and tryReEat that run on every call. This lock is what stops a
        // completion coroutine from being started again on each update while its dialogue plays.
        if (isLockUpdate) return;
        // Threshold for the tail checks below. It stays 0 for every phase that does not set it.
        int difficultyNeedCount = 0;
        switch (bossTutorialPhase)
        {
            // Phases with no case here, including None, which completion coroutines set while
            // their dialogue runs, fall through and do nothing.
            default:
                break;

            case BossTutorialPhase.trySkillUse:
                // Only the callback is stored. CompleteSkillUse starts when OnTaskSuccess is
                // raised, which this class never does itself.
                if (IsFirstTrigger())
                {
                    OnTaskSuccess = () =>
                    {
                        StartCoroutine(CompleteSkillUse());
                    };
                }
                break;
            case BossTutorialPhase.tryScanMove:
                if (IsFirstTrigger())
                {
                    // No callback is stored. TaskScanMove ends this tutorial by itself, clearing
                    // isActive five seconds after its lines finish.
                    StartCoroutine(TaskScanMove());
                }
                break;

            case BossTutorialPhase.tryDash:
                if (IsFirstTrigger())
                {
                    // The callback is stored before TaskDash starts, so a success raised during
                    // the intro line already leads to CompleteDash.
                    OnTaskSuccess = () =>
                    {
                        StartCoroutine(CompleteDash());
                    };
                    StartCoroutine(TaskDash());
                }
                break;
            case BossTutorialPhase.tryFind:
                if (IsFirstTrigger())
                {
                    OnTaskSuccess = () =>
                    {
                        StartCoroutine(CompleteFind());
                    };
                    // TaskFind only sets a battle text. The phase then waits for OnTaskSuccess,
                    // and CompleteFind sets None without choosing a next phase.
                    StartCoroutine(TaskFind());
                }
                break;
            case BossTutorialPhase.tryNear:
                if (IsFirstTrigger())
                {
                    Debug.LogError("執行tryNear");
                    OnTaskSuccess = () =>
                    {
                        StartCoroutine(CompleteNear());
                    };
                    // TaskNear shows one battle text and unlocks lockBtnStay. CompleteNear locks
                    // it again through MyGame.m.tutorial before moving on to tryTalk.
                    StartCoroutine(TaskNear());
                }
                break;

            case BossTutorialPhase.tryTalk:
                if (IsFirstTrigger())
                {
                    OnTaskSuccess = () =>
                    {
                        StartCoroutine(CompleteTalk());
                    };
                }
                break;
            case BossTutorialPhase.tryEat:
                if (IsFirstTrigger())
                {
                    // The eating phases unlock dash and lock stay. The three upload phases flip
                    // both flags.
                    lockBtnDash = false;
                    lockBtnStay = true;
                    // TaskEat sets isLockUpdate before its first yield, so this case is skipped
                    // from the next call onward. That lasts until its script has played and the
                    // tail count has reached the threshold.
                    StartCoroutine(TaskEat());
                    
                }
                // This part runs on every unlocked call, not only the first. Even in the call that
                // started TaskEat, the check still runs after TaskEat's first yield, so a count
                // already at 3 starts CompleteEat in that same frame.
                difficultyNeedCount = 3;
               
                Debug.Log(stand.tailDataNum);
                // Example: a tailDataNum of 2 keeps the phase waiting, while 3 or more starts
                // CompleteEat. CompleteEat takes isLockUpdate at once, so the check cannot start
                // it a second time before it moves the phase to tryFirstUpload.
                if (stand.tailDataNum >= difficultyNeedCount)
                {
                    StartCoroutine(CompleteEat());
                }
                break;
            case BossTutorialPhase.tryReEat:
                if (IsFirstTrigger())
                {
                    lockBtnDash = false;
                    lockBtnStay = true;
                    MyGame.m.uiBattleMessage.ClearBattleTalker();
                    // CheckReEat holds isLockUpdate while it turns energy creation back on and
                    // waits for the same tail threshold that tryEat uses.
                    StartCoroutine(CheckReEat());
                    
                }
                difficultyNeedCount = 3;
                // CompleteReEat writes tryReUpload before its first yield, so this check cannot
                // start it twice.
                if (stand.tailDataNum >= difficultyNeedCount)
                {
                    StartCoroutine(CompleteReEat());
                }
                break;
            case BossTutorialPhase.tryStrikeHeart:
                if (IsFirstTrigger())
                {
                    lockBtnStay = true;
                    lockBtnDash = false;
                    MyGame.m.uiBattleMessage.ClearBattleTalker();
                    // Unlike TaskEat, ITryStrikeHeart does not take isLockUpdate, so updates keep
                    // running while its line and its forced move play out.
                    StartCoroutine(ITryStrikeHeart());
                    OnTaskSuccess = () =>
                    {
                        StartCoroutine(CompleteStrikeHeart());
                    };
                }
                break;
            case BossTutorialPhase.tryFirstUpload:
                if (IsFirstTrigger())
                {

                    // Stay is unlocked and dash locked for the upload phases. The prompt is set
                    // directly as battle text with no line track, and the phase waits for
                    // OnTaskSuccess.
                    lockBtnStay = false;
                    lockBtnDash = true;
                    MyGame.m.uiBattleMessage.SetTextBattle(MyGame.   m.resDataBase.GetLanguageAssetData("langTutorial", "tutorial_tryUpload00", true));
                    OnTaskSuccess = () =>
                    {
                        StartCoroutine(CompleteFirstUpload());
                    };
                }
                break;
            case BossTutorialPhase.tryUpload:
                if (IsFirstTrigger())
                {
                    lockBtnStay = false;
                    lockBtnDash = true;

                    MyGame.m.uiBattleMessage.ClearBattleTalker();
                    // ITryUpload plays its line, restores drama state and leaves the line as the
                    // bottom tip. Only CompleteyUpload, through the callback, advances the phase.
                    StartCoroutine(ITryUpload());
                    OnTaskSuccess = () =>
                    {
                        StartCoroutine(CompleteyUpload());
                    };
                }
                break;
            case BossTutorialPhase.tryReUpload:
                if (IsFirstTrigger())
                {
                    lockBtnDash = true;
                    lockBtnStay = false;
                    MyGame.m.uiBattleMessage.ClearBattleTalker();
                   // Entered only from CompleteReEat. Success returns to tryAttack through
                   // CompleteReUpload.
                   StartCoroutine(IReTryUpload());
                    OnTaskSuccess = () =>
                    {
                        StartCoroutine(CompleteReUpload());
                    };
                }
                break;
            case BossTutorialPhase.tryAttack:
                if (IsFirstTrigger())
                {
                    lockBtnDash = false;
                    lockBtnStay = false;
                    // Both outcomes are wired for this phase. A fail goes through FailAttack to
                    // tryReEat, and a success goes through CompleteAttack to tryKillBoss.
                    OnTaskFail = () =>
                    {
                        StartCoroutine(FailAttack());
                    };
                    OnTaskSuccess = () =>
                    {
                        StartCoroutine(CompleteAttack());
                    };
                    Debug.Log("DevUser執行提示玩家斬擊的教學");

                    lockBtnDash = false;
                    MyGame.m.uiBattleMessage.ClearBattleTalker();
                    StartCoroutine(ITryAttack());
                }
                break;
            case BossTutorialPhase.tryKillBoss:
                if (IsFirstTrigger())
                {
                    OnTaskSuccess = () =>
                    {
                        StartCoroutine(CompleteKillBoss());
                    };
                    // Turns energy creation on with the same argument set used by TaskEat,
                    // CheckReEat, CompleteStrikeHeart, CompleteAttack and FailAttack.
                    boss.AutoCreateEnergySetting(true, 1, -1f, 0.25f, 0.25f, 0.75f, 0.75f);
                }
                break;
            case BossTutorialPhase.tryGetCore:
                if (IsFirstTrigger())
                {
                    OnTaskSuccess = () =>
                    {
                        // CompleteGetCore does not write a phase, so the phase stays tryGetCore
                        // after it finishes.
                        StartCoroutine(CompleteGetCore());
                    };
                }
                break;
            case BossTutorialPhase.tryEquip:
                if (IsFirstTrigger())
                {
                    MyGame.m.uiBattleMessage.ClearBattleTalker();
                    // The prompt is set as battle text right after clearing the talker, and the
                    // phase then waits for OnTaskSuccess.
                    MyGame.m.uiBattleMessage.SetTextBattle(MyGame.m.resDataBase.GetLanguageAssetData("langTutorial", "tutorial_tryEquip00", true));
                    OnTaskSuccess = () =>
                    {
                        // Called directly rather than through StartCoroutine, because
                        // CompleteEquip is a plain void method and not an iterator.
                        CompleteEquip();
                    };
                }
                break;
            case BossTutorialPhase.tryMove:
                break;
            case BossTutorialPhase.tryStay:
                break;

        }
    }
    /// <summary>
    /// 完成裝備
    /// </summary>
    void CompleteEquip()
    {
 
    }
    /// <summary>
    /// Starts no line track of its own. It holds the lock and checks once a second until the line
    /// track already running stops, then refreshes the story counter for one event key.
    /// </summary>
    IEnumerator CompleteGetCore()
    {
        isLockUpdate = true;
        MyGame.m.stand.StopAndWatchDrama(true,false,0);
        while (MyGame.m.uiBattleMessage.CheckLineTrackIsRuning() == true)
        {
            yield return new WaitForSeconds(1);
        }
        // RefreshCounter takes an array of keys, so the single key is wrapped in a one-element
        // array, and the two other arguments are passed as null.
        string[] tmpRefresh = { "event_tutorial05a02" };
        MyGame.m.storyEventManager.RefreshCounter(tmpRefresh, null, null);
        MyGame.m.stand.StopAndWatchDrama(false,false,0);
        isLockUpdate = false;
    }
    /// <summary>
    /// Holds the update lock for one line, then sets lockBtnDash to false when the line ends. The
    /// phase stays tryDash, so only CompleteDash, reached through the callback, moves it on.
    /// </summary>
    IEnumerator TaskDash()
    {
        isLockUpdate = true;
        MyGame.m.stand.StopAndWatchDrama(true,false,0);
        string[] message = { MyGame.m.resDataBase.GetLanguageAssetData("langTutorial", "tutorial_TaskDash00", true) };
        MyGame.m.uiBattleMessage.ActivateLineTrack(message);
        while (MyGame.m.uiBattleMessage.CheckLineTrackIsRuning() == true)
        {
            yield return MyHash.waitMiniSce;
        }
        lockBtnDash = false;
        MyGame.m.stand.StopAndWatchDrama(false,false,0);
        isLockUpdate = false;
    }
    /// <summary>
    /// Plays two lines under the update lock, then restores drama state so the player can act
    /// during the pause below.
    /// </summary>
    IEnumerator TaskScanMove()
    {
        isLockUpdate = true;
        MyGame.m.stand.StopAndWatchDrama(true,false,0);
        string[] message = { MyGame.m.resDataBase.GetLanguageAssetData("langTutorial", "tutorial_TaskScanMove00", true)
            ,MyGame.m.resDataBase.GetLanguageAssetData("langTutorial", "tutorial_TaskScanMove01", true) };
        MyGame.m.uiBattleMessage.ActivateLineTrack(message);
        while (MyGame.m.uiBattleMessage.CheckLineTrackIsRuning() == true)
        {
            yield return MyHash.waitMiniSce;
        }
        MyGame.m.stand.StopAndWatchDrama(false,false,0);
        // Waits five seconds after control returns, then clears isActive and every talker, which
        // ends the tutorial without writing a new phase.
        yield return new WaitForSeconds(5f);
        isActive = false;
        MyGame.m.uiBattleMessage.ClearAllTalker();
        isLockUpdate = false;
    }
    /// <summary>
    /// Clears the battle talker and sets the move prompt as battle text, then finishes after one
    /// frame.
    /// </summary>
    IEnumerator TaskMove()
    {
        MyGame.m.uiBattleMessage.ClearBattleTalker();
        MyGame.m.uiBattleMessage.SetTextBattle(MyGame.m.resDataBase.GetLanguageAssetData("langTutorial", "tutorial_TaskMove00", true));
        yield return null;
    }
    IEnumerator TaskNear()
    {
        MyGame.m.uiBattleMessage.ClearBattleTalker();
        MyGame.m.uiBattleMessage.SetTextBattle(MyGame.m.resDataBase.GetLanguageAssetData("langTutorial", "tutorial_TaskNear00", true));
        // This coroutine changes lockBtnStay, but it never takes isLockUpdate.
        lockBtnStay = false;
        yield return null;
    }
    IEnumerator TaskFind()
    {
        MyGame.m.uiBattleMessage.ClearBattleTalker();
        // Sets one battle text and finishes after a frame. It does not lock updates or change any
        // button flag.
        MyGame.m.uiBattleMessage.SetTextBattle(MyGame.m.resDataBase.GetLanguageAssetData("langTutorial", "tutorial_TaskFind00", true));
        yield return null;
    }
    /// <summary>
    /// 觸發吃頭Buff數量相關劇情
    /// </summary>
    /// <returns></returns>
    IEnumerator TaskEat()
    {
        // The lock is held for the whole method, including the final tail wait. TutorialUpdate's
        // own tail check in tryEat can only act once this method has returned.
        isLockUpdate = true;
        string[] message;
        if (MyGame.m.mapZone != null)
        {
            // Zone97 and Zone97standard get a single six-line script. Any other zone, or a null
            // mapZone, gets the two-part script with a screen wave and the boss program name
            // between the parts.
            if (MyGame.m.mapZone.ZoneName == "Zone97" || MyGame.m.mapZone.ZoneName == "Zone97standard")
            {
                message = new string[]
                { MyGame.m.resDataBase.GetLanguageAssetData("langTutorial", "tutorial_TaskEat9700", true),
                  MyGame.m.resDataBase.GetLanguageAssetData("langTutorial", "tutorial_TaskEat9701", true),
                  MyGame.m.resDataBase.GetLanguageAssetData("langTutorial", "tutorial_TaskEat9702", true),
                  MyGame.m.resDataBase.GetLanguageAssetData("langTutorial", "tutorial_TaskEat9703", true),
                  MyGame.m.resDataBase.GetLanguageAssetData("langTutorial", "tutorial_TaskEat9704", true),
                  MyGame.m.resDataBase.GetLanguageAssetData("langTutorial", "tutorial_TaskEat9705", true),
                ""
                 };
                MyGame.m.uiBattleMessage.ActivateLineTrack(message);

                while (MyGame.m.uiBattleMessage.CheckLineTrackIsRuning() == true)
                {
                    yield return MyHash.waitMiniSce;
                }
            }
            else
            {
                message = new string[]
                { MyGame.m.resDataBase.GetLanguageAssetData("langTutorial", "tutorial_TaskEat00", true),
                  MyGame.m.resDataBase.GetLanguageAssetData("langTutorial", "tutorial_TaskEat01", true),
                ""
                 };
                MyGame.m.uiBattleMessage.ActivateLineTrack(message);

                while (MyGame.m.uiBattleMessage.CheckLineTrackIsRuning() == true)
                {
                    yield return MyHash.waitMiniSce;
                }
                // After the first part ends, it waves the screen and waits a second. It then sets
                // the boss HP bar's program name and waits another second before the second part.
                ShakeManager.m.WaveScreen(4, 2f);
                yield return new WaitForSeconds(1f);

                MyGame.m.uiBossHp.InitProgramName("BossPracticeProgram");
                yield return new WaitForSeconds(1f);
                message = new string[]
                { MyGame.m.resDataBase.GetLanguageAssetData("langTutorial", "tutorial_TaskEat02", true),
                  MyGame.m.resDataBase.GetLanguageAssetData("langTutorial", "tutorial_TaskEat03", true),
                  MyGame.m.resDataBase.GetLanguageAssetData("langTutorial", "tutorial_TaskEat04", true),
                  MyGame.m.resDataBase.GetLanguageAssetData("langTutorial", "tutorial_TaskEat05", true),
                  MyGame.m.resDataBase.GetLanguageAssetData("langTutorial", "tutorial_TaskEat06", true),
                  MyGame.m.resDataBase.GetLanguageAssetData("langTutorial", "tutorial_TaskEat07", true),
                ""
                 };

                MyGame.m.uiBattleMessage.ActivateLineTrack(message);
                while (MyGame.m.uiBattleMessage.CheckLineTrackIsRuning() == true)
                {
                    yield return MyHash.waitMiniSce;
                }
            }
        }
        else
        {
            // When mapZone is null, it runs the same sequence as the non-Zone97 branch above, so a
            // missing zone is treated like any ordinary zone.
            message = new string[]
                { MyGame.m.resDataBase.GetLanguageAssetData("langTutorial", "tutorial_TaskEat00", true),
                  MyGame.m.resDataBase.GetLanguageAssetData("langTutorial", "tutorial_TaskEat01", true),
                ""
                 };
            MyGame.m.uiBattleMessage.ActivateLineTrack(message);

            while (MyGame.m.uiBattleMessage.CheckLineTrackIsRuning() == true)
            {
                yield return MyHash.waitMiniSce;
            }
            ShakeManager.m.WaveScreen(4, 2f);
            yield return new WaitForSeconds(1f);

            MyGame.m.uiBossHp.InitProgramName("BossPracticeProgram");
            yield return new WaitForSeconds(1f);
            message = new string[]
            { MyGame.m.resDataBase.GetLanguageAssetData("langTutorial", "tutorial_TaskEat02", true),
                  MyGame.m.resDataBase.GetLanguageAssetData("langTutorial", "tutorial_TaskEat03", true),
                  MyGame.m.resDataBase.GetLanguageAssetData("langTutorial", "tutorial_TaskEat04", true),
                  MyGame.m.resDataBase.GetLanguageAssetData("langTutorial", "tutorial_TaskEat05", true),
                  MyGame.m.resDataBase.GetLanguageAssetData("langTutorial", "tutorial_TaskEat06", true),
                  MyGame.m.resDataBase.GetLanguageAssetData("langTutorial", "tutorial_TaskEat07", true),
                ""
                 };

            MyGame.m.uiBattleMessage.ActivateLineTrack(message);
            while (MyGame.m.uiBattleMessage.CheckLineTrackIsRuning() == true)
            {
                yield return MyHash.waitMiniSce;
            }
        }
        // Energy creation is turned on only after whichever script branch ran has finished.
        boss.AutoCreateEnergySetting(true, 1, -1f, 0.25f, 0.25f, 0.75f, 0.75f);
        MyGame.m.stand.StopAndWatchDrama(false,false,0);
        // The bottom tip repeats the last spoken line of the script that was played: TaskEat9705
        // for the Zone97 zones and TaskEat07 otherwise, including a null mapZone.
        if (MyGame.m.mapZone != null)
        {
            if (MyGame.m.mapZone.ZoneName == "Zone97" || MyGame.m.mapZone.ZoneName == "Zone97standard")
            {
                MyGame.m.uiBattleMessage.SetTextInBattleTipBottom(
                MyGame.m.resDataBase.GetLanguageAssetData("langTutorial", "tutorial_TaskEat9705", true), false);
            }
            else
            {
                MyGame.m.uiBattleMessage.SetTextInBattleTipBottom(
                MyGame.m.resDataBase.GetLanguageAssetData("langTutorial", "tutorial_TaskEat07", true), false);
            }
        }
        else
        {
            MyGame.m.uiBattleMessage.SetTextInBattleTipBottom(
                MyGame.m.resDataBase.GetLanguageAssetData("langTutorial", "tutorial_TaskEat07", true), false);
        }
        // Polls every MyHash.waitMiniSce until stand.tailDataNum is at least 3. For example, a
        // count of 2 keeps the lock held, and 3 ends the loop and releases it.
        while (true)
        {
            int difficultyNeedCount = 3;
            if (stand.tailDataNum >= difficultyNeedCount)
            {
                break;
            }
            yield return MyHash.waitMiniSce;
        }
        isLockUpdate = false;
        yield return null;
    }
    /// <summary>
    /// 完成Dash教學
    /// </summary>
    /// <returns></returns>
    IEnumerator CompleteDash()
    {
        // Setting None at once is what stops TutorialUpdate from handling tryDash again. This
        // coroutine takes no lock, sets no next phase and leaves isActive unchanged.
        bossTutorialPhase = BossTutorialPhase.None;
        string[] message = { MyGame.m.resDataBase.GetLanguageAssetData("langTutorial", "tutorial_CompleteDash00", true)
            ,MyGame.m.resDataBase.GetLanguageAssetData("langTutorial", "tutorial_CompleteDash01", true), "" };
        MyGame.m.uiBattleMessage.ActivateLineTrack(message);
        while (MyGame.m.uiBattleMessage.CheckLineTrackIsRuning() == true)
        {
            yield return MyHash.waitMiniSce;
        }
        yield return new WaitForSeconds(2f);
        yield return null;
    }
    /// <summary>
    /// 完成相克教學
    /// </summary>
    IEnumerator CompleteStay()
    {
        // Plays four lines under the update lock, then sets tryEat so that the next unlocked
        // update enters the eating phase and starts TaskEat.
        isLockUpdate = true;
        bossTutorialPhase = BossTutorialPhase.None;
        string[] message;

        message = new string[]{ MyGame.m.resDataBase.GetLanguageAssetData("langTutorial", "tutorial_CompleteStay00", true),
            MyGame.m.resDataBase.GetLanguageAssetData("langTutorial", "tutorial_CompleteStay01", true),
            MyGame.m.resDataBase.GetLanguageAssetData("langTutorial", "tutorial_CompleteStay02", true),
            MyGame.m.resDataBase.GetLanguageAssetData("langTutorial", "tutorial_CompleteStay03", true),
            ""};
        MyGame.m.uiBattleMessage.ActivateLineTrack(message);
        while (MyGame.m.uiBattleMessage.CheckLineTrackIsRuning() == true)
        {
            yield return MyHash.waitMiniSce;
        }
        bossTutorialPhase = BossTutorialPhase.tryEat;
        isLockUpdate = false;
        yield return null;
    }
    /// <summary>
    /// 完成相克教學
    /// </summary>
    IEnumerator CompleteTalk()
    {
        // Ends the talk phase with no dialogue. It clears the talker, restores drama state and
        // clears isActive, so the tutorial deactivates.
        bossTutorialPhase = BossTutorialPhase.None;
        MyGame.m.uiBattleMessage.ClearBattleTalker();
        MyGame.m.stand.StopAndWatchDrama(false,false,0);
        isActive = false;
        yield return null;
    }
    /// <summary>
    /// 完成蠻折跡點教學
    /// </summary>
    /// <returns></returns>
    IEnumerator CompleteNear()
    {
        // Under the lock, the phase is set to None so tryNear is not handled again, and drama
        // state is entered for the four lines.
        isLockUpdate = true;
        bossTutorialPhase = BossTutorialPhase.None;
        MyGame.m.stand.StopAndWatchDrama(true,false,0);
        MyGame.m.tutorial.lockBtnStay = true;
        string[] message = { MyGame.m.resDataBase.GetLanguageAssetData("langTutorial", "tutorial_CompleteNear00", true),
            MyGame.m.resDataBase.GetLanguageAssetData("langTutorial", "tutorial_CompleteNear01", true),
            MyGame.m.resDataBase.GetLanguageAssetData("langTutorial", "tutorial_CompleteNear02", true),
            MyGame.m.resDataBase.GetLanguageAssetData("langTutorial", "tutorial_CompleteNear03", true) };
        MyGame.m.uiBattleMessage.ActivateLineTrack(message);
        while (MyGame.m.uiBattleMessage.CheckLineTrackIsRuning() == true)
        {
            // Polls every 0.125 seconds, which is eight checks a second, instead of
            // MyHash.waitMiniSce.
            yield return new WaitForSeconds(0.125f);
        }
        yield return new WaitForSeconds(1f);
        // After a one-second pause, tryTalk follows. Its setup only stores CompleteTalk as the
        // success callback.
        bossTutorialPhase = BossTutorialPhase.tryTalk;
        isLockUpdate = false;
        yield return null;
    }
    /// <summary>
    /// 完成蠻折跡點教學
    /// </summary>
    /// <returns></returns>
    IEnumerator CompleteFind()
    {
        // Uses StopAndWatchDramaPure rather than StopAndWatchDrama, and locks both buttons while
        // the lines play. Both are unlocked afterwards, and the phase stays None.
        isLockUpdate = true;
        bossTutorialPhase = BossTutorialPhase.None;
        MyGame.m.stand.StopAndWatchDramaPure(true);
        lockBtnStay = true;
        lockBtnDash = true;
        string[] message = { MyGame.m.resDataBase.GetLanguageAssetData("langTutorial", "tutorial_CompleteFind00", true),
            MyGame.m.resDataBase.GetLanguageAssetData("langTutorial", "tutorial_CompleteFind01", true)
        ,""};
        MyGame.m.uiBattleMessage.ActivateLineTrack(message);
        while (MyGame.m.uiBattleMessage.CheckLineTrackIsRuning() == true)
        {
            yield return MyHash.waitMiniSce;
        }
        MyGame.m.stand.StopAndWatchDramaPure(false);
        lockBtnStay = false;
        lockBtnDash = false;
        isLockUpdate = false;
    }
    /// <summary>
    /// 完成蠻擊教學
    /// </summary>
    /// <returns></returns>
    IEnumerator CompleteKillBoss()
    {

        isLockUpdate = true;
        // Both callbacks are dropped first, so nothing stored by earlier phases stays attached
        // once the tutorial ends.
        OnTaskFail = null;
        OnTaskSuccess = null;
        string[] message = { 
            MyGame.m.resDataBase.GetLanguageAssetData("langTutorial", "tutorial_CompleteKillBoss00", true),
            MyGame.m.resDataBase.GetLanguageAssetData("langTutorial", "tutorial_CompleteKillBoss01", true),
            MyGame.m.resDataBase.GetLanguageAssetData("langTutorial", "tutorial_CompleteKillBoss02", true),
            ""
        };
        // The default script is replaced by the 9700 series only in Zone97 and Zone97standard. A
        // null mapZone keeps the default lines.
        if (MyGame.m.mapZone != null)
        {
            if (MyGame.m.mapZone.ZoneName == "Zone97" || MyGame.m.mapZone.ZoneName == "Zone97standard")
            {
                message = new string[]
                {
                    MyGame.m.resDataBase.GetLanguageAssetData("langTutorial", "tutorial_CompleteKillBoss9700", true),
                    MyGame.m.resDataBase.GetLanguageAssetData("langTutorial", "tutorial_CompleteKillBoss9701", true),
                    MyGame.m.resDataBase.GetLanguageAssetData("langTutorial", "tutorial_CompleteKillBoss9702", true),
                    ""
                };
            }
        }
        MyGame.m.uiBattleMessage.ActivateLineTrack(message);
       
        while (MyGame.m.uiBattleMessage.CheckLineTrackIsRuning() == true)
        {
            yield return MyHash.waitMiniSce;
        }
        // This is the last step of the chain: phase None and isActive false end the tutorial, and
        // the lock is released.
        bossTutorialPhase = BossTutorialPhase.None;
        isActive = false;
        isLockUpdate = false;
        yield return null;
    }
    /// <summary>
    /// 檢查是否可以重新吃頭教學
    /// </summary>
    /// <returns></returns>
    IEnumerator CheckReEat()
    {
        // Energy creation is turned on before the wait, with the same arguments TaskEat uses, so
        // the tail count can rise again after a failed attack.
        isLockUpdate = true;
        boss.AutoCreateEnergySetting(true, 1, -1f, 0.25f, 0.25f, 0.75f, 0.75f);
        
        while (true)
        {
            int difficultyNeedCount = 3;
            if (stand.tailDataNum >= difficultyNeedCount)
            {
                break;
            }
            yield return MyHash.waitMiniSce;
        }
        isLockUpdate = false;
        yield return null;
    }
    /// <summary>
    /// 完成吃頭教學
    /// </summary>
    /// <returns></returns>
    IEnumerator CompleteEat()
    {
        // Under the lock and drama state, it clears the tip, calls the argument-less
        // AutoCreateEnergySetting and clears Energy objects from the level through
        // ClearLevelByClass before the script plays.
        isLockUpdate = true;
        MyGame.m.stand.StopAndWatchDrama(true,false,0);
        MyGame.m.uiBattleMessage.ClearTextInBattleTipBottom();
        boss.AutoCreateEnergySetting();
        MyGame.m.toolLoadMusicLevel.ClearLevelByClass<Energy>();
        string[] message = { MyGame.m.resDataBase.GetLanguageAssetData("langTutorial", "tutorial_CompleteEat00", true),
            MyGame.m.resDataBase.GetLanguageAssetData("langTutorial", "tutorial_CompleteEat01", true),
            MyGame.m.resDataBase.GetLanguageAssetData("langTutorial", "tutorial_CompleteEat02", true),
            MyGame.m.resDataBase.GetLanguageAssetData("langTutorial", "tutorial_CompleteEat03", true),
            MyGame.m.resDataBase.GetLanguageAssetData("langTutorial", "tutorial_CompleteEat05", true),
            ""};
        MyGame.m.uiBattleMessage.ActivateLineTrack(message);
        while (MyGame.m.uiBattleMessage.CheckLineTrackIsRuning() == true)
        {
            yield return MyHash.waitMiniSce;
        }
        yield return new WaitForSeconds(1f);
        MyGame.m.stand.StopAndWatchDrama(false,false,0);
        // CompleteEat05, the last spoken line, stays as the bottom tip into the upload phase that
        // follows.
        MyGame.m.uiBattleMessage.SetTextInBattleTipBottom(
           MyGame.m.resDataBase.GetLanguageAssetData("langTutorial", "tutorial_CompleteEat05", true), false);
        // The first argument is false here, while TaskEat, CheckReEat and the tryKillBoss setup
        // pass true with the other values the same.
        boss.AutoCreateEnergySetting(false, 1, -1f, 0.25f, 0.25f, 0.75f, 0.75f);
        // The phase is set before the lock is released, so the next update enters tryFirstUpload
        // and shows its battle text.
        bossTutorialPhase = BossTutorialPhase.tryFirstUpload;
        isLockUpdate = false;
        yield return null;
    }
    /// <summary>
    /// 完成第一次 被動 裝備 教學
    /// </summary>
    /// <returns></returns>
    IEnumerator CompleteFirstUpload()
    {
        isLockUpdate = true;
        // The next phase is written before the dialogue, but isLockUpdate stays true until after
        // the final one-second pause. The tryStrikeHeart setup therefore waits until this
        // coroutine ends.
        bossTutorialPhase = BossTutorialPhase.tryStrikeHeart;
        MyGame.m.stand.StopAndWatchDrama(true,false,0);
        MyGame.m.uiBattleMessage.ClearTextInBattleTipBottom();
        boss.AutoCreateEnergySetting();
        MyGame.m.toolLoadMusicLevel.ClearLevelByClass<Energy>();
        string[] message;
        if (MyGame.m.mapZone != null)
        {

           
            // Both zone branches and the null-mapZone branch build the same six keys and wait the
            // same way, so the script is identical in every zone.
            if (MyGame.m.mapZone.ZoneName == "Zone97" || MyGame.m.mapZone.ZoneName == "Zone97standard")
            {
                message = new string[]{ MyGame.m.resDataBase.GetLanguageAssetData("langTutorial", "tutorial_CompleteFirstUpload00", true),
            MyGame.m.resDataBase.GetLanguageAssetData("langTutorial", "tutorial_CompleteFirstUpload01", true),
            MyGame.m.resDataBase.GetLanguageAssetData("langTutorial", "tutorial_CompleteFirstUpload02", true),
                MyGame.m.resDataBase.GetLanguageAssetData("langTutorial", "tutorial_CompleteFirstUpload03", true),
             MyGame.m.resDataBase.GetLanguageAssetData("langTutorial", "tutorial_CompleteFirstUpload04", true),
             MyGame.m.resDataBase.GetLanguageAssetData("langTutorial", "tutorial_CompleteFirstUpload05", true),
            ""};

                MyGame.m.uiBattleMessage.ActivateLineTrack(message);
                while (MyGame.m.uiBattleMessage.CheckLineTrackIsRuning() == true)
                {
                    yield return MyHash.waitMiniSce;
                }
            }
            else
            {
                message = new string[]{ MyGame.m.resDataBase.GetLanguageAssetData("langTutorial", "tutorial_CompleteFirstUpload00", true),
            MyGame.m.resDataBase.GetLanguageAssetData("langTutorial", "tutorial_CompleteFirstUpload01", true),
            MyGame.m.resDataBase.GetLanguageAssetData("langTutorial", "tutorial_CompleteFirstUpload02", true),
                MyGame.m.resDataBase.GetLanguageAssetData("langTutorial", "tutorial_CompleteFirstUpload03", true),
             MyGame.m.resDataBase.GetLanguageAssetData("langTutorial", "tutorial_CompleteFirstUpload04", true),
             MyGame.m.resDataBase.GetLanguageAssetData("langTutorial", "tutorial_CompleteFirstUpload05", true),
            ""};

                MyGame.m.uiBattleMessage.ActivateLineTrack(message);
                while (MyGame.m.uiBattleMessage.CheckLineTrackIsRuning() == true)
                {
                    yield return MyHash.waitMiniSce;
                }
            }
        }
        else
        {
            message = new string[]{ MyGame.m.resDataBase.GetLanguageAssetData("langTutorial", "tutorial_CompleteFirstUpload00", true),
            MyGame.m.resDataBase.GetLanguageAssetData("langTutorial", "tutorial_CompleteFirstUpload01", true),
            MyGame.m.resDataBase.GetLanguageAssetData("langTutorial", "tutorial_CompleteFirstUpload02", true),
                MyGame.m.resDataBase.GetLanguageAssetData("langTutorial", "tutorial_CompleteFirstUpload03", true),
             MyGame.m.resDataBase.GetLanguageAssetData("langTutorial", "tutorial_CompleteFirstUpload04", true),
             MyGame.m.resDataBase.GetLanguageAssetData("langTutorial", "tutorial_CompleteFirstUpload05", true),
            ""};

            MyGame.m.uiBattleMessage.ActivateLineTrack(message);
            while (MyGame.m.uiBattleMessage.CheckLineTrackIsRuning() == true)
            {
                yield return MyHash.waitMiniSce;
            }
        }
       
        yield return new WaitForSeconds(1f);
        isLockUpdate = false;
        yield return null;
    }
    /// <summary>
    /// 嘗試攻擊Core教學
    /// </summary>
    /// <returns></returns>
    IEnumerator ITryStrikeHeart()
    {
        string[] message;
       
      
           message = new string[]{
            MyGame.m.resDataBase.GetLanguageAssetData("langTutorial", "tutorial_tryStrikeHeart00", true),
            ""};
            MyGame.m.uiBattleMessage.ActivateLineTrack(message);

            while (MyGame.m.uiBattleMessage.CheckLineTrackIsRuning() == true)
            {
                yield return MyHash.waitMiniSce;
            }
       
        // The wait and the restore of drama state come before the forced move, so the move happens
        // with control handed back.
        yield return new WaitForSeconds(1f);
        MyGame.m.stand.StopAndWatchDrama(false,false,0);
        // Takes the vector from the stand's position to the current boss's heartPos and turns it
        // into a four-way index through AngleTool. Indices 0 to 3 map to Left, Right, Up and Down,
        // and any other value leaves the stand unmoved.
        switch (AngleTool.GetAngleFourWay(AngleTool.dir2DtoAngleZFlip(MyGame.m.toolLoadMusicLevel.currentBossMain.heartPos - (Vector2)MyGame.m.stand.transform.position)))
        {
            case 0:
                MyGame.m.stand.ForceMove(BtnKey.Left);
                break;
            case 1:
                MyGame.m.stand.ForceMove(BtnKey.Right);
                break;
            case 2:
                MyGame.m.stand.ForceMove(BtnKey.Up);
                break;
            case 3:
                MyGame.m.stand.ForceMove(BtnKey.Down);
                break;
            default:
                break;
        }
     
        // The same line that was just spoken stays on screen as the bottom tip until
        // CompleteStrikeHeart clears it.
        MyGame.m.uiBattleMessage.SetTextInBattleTipBottom(
            MyGame.m.resDataBase.GetLanguageAssetData("langTutorial", "tutorial_tryStrikeHeart00", true),false);
    }
    /// <summary>
    /// 嘗試 再次 上傳相克教學
    /// </summary>
    /// <returns></returns>
    IEnumerator IReTryUpload()
    {

        // Brackets a one-line track with StopAndWatchDrama(true) and StopAndWatchDrama(false),
        // then leaves the line as the tip. No lock is taken and the phase is not changed.
        MyGame.m.stand.StopAndWatchDrama(true,false,0);
        string[] message;
        message = new string[]{
            MyGame.m.resDataBase.GetLanguageAssetData("langTutorial", "tutorial_tryReUpload00", true),
            ""};
        MyGame.m.uiBattleMessage.ActivateLineTrack(message);

        while (MyGame.m.uiBattleMessage.CheckLineTrackIsRuning() == true)
        {
            yield return MyHash.waitMiniSce;
        }
        yield return new WaitForSeconds(1f);
        MyGame.m.stand.StopAndWatchDrama(false,false,0);
        MyGame.m.uiBattleMessage.SetTextInBattleTipBottom(
            MyGame.m.resDataBase.GetLanguageAssetData("langTutorial", "tutorial_tryReUpload00", true),false);
    }
    /// <summary>
    /// 嘗試斬擊教學
    /// </summary>
    /// <returns></returns>
    IEnumerator ITryAttack()
    {
        // Has the same shape as IReTryUpload: it plays one line, pauses a second, restores drama
        // state and keeps the line as the bottom tip until CompleteAttack or FailAttack clears it.
        MyGame.m.stand.StopAndWatchDrama(true,false,0);
        string[] message;
        message = new string[]{
            MyGame.m.resDataBase.GetLanguageAssetData("langTutorial", "tutorial_tryAttack00", true),
            ""};
        MyGame.m.uiBattleMessage.ActivateLineTrack(message);

        while (MyGame.m.uiBattleMessage.CheckLineTrackIsRuning() == true)
        {
            yield return MyHash.waitMiniSce;
        }
        yield return new WaitForSeconds(1f);
        MyGame.m.stand.StopAndWatchDrama(false,false,0);
        MyGame.m.uiBattleMessage.SetTextInBattleTipBottom(
            MyGame.m.resDataBase.GetLanguageAssetData("langTutorial", "tutorial_tryAttack00", true), false);
    }
    /// <summary>
    /// 完成攻擊Core教學
    /// </summary>
    /// <returns></returns>
    IEnumerator CompleteStrikeHeart()
    {
        // Under the lock and drama state, it clears the tip from ITryStrikeHeart and plays four
        // lines.
        isLockUpdate = true;
        MyGame.m.stand.StopAndWatchDrama(true,false,0);
        MyGame.m.uiBattleMessage.ClearTextInBattleTipBottom();
        string[] message;
        message = new string[]{
             MyGame.m.resDataBase.GetLanguageAssetData("langTutorial", "tutorial_CompleteStrikeHeart00", true),
                MyGame.m.resDataBase.GetLanguageAssetData("langTutorial", "tutorial_CompleteStrikeHeart01", true),
                MyGame.m.resDataBase.GetLanguageAssetData("langTutorial", "tutorial_CompleteStrikeHeart02", true),
                MyGame.m.resDataBase.GetLanguageAssetData("langTutorial", "tutorial_CompleteStrikeHeart03", true),

            ""};
        MyGame.m.uiBattleMessage.ActivateLineTrack(message);

        while (MyGame.m.uiBattleMessage.CheckLineTrackIsRuning() == true)
        {
            yield return MyHash.waitMiniSce;
        }
        yield return new WaitForSeconds(1f);
        // Turns energy creation on again before tryUpload, which ITryUpload and the success
        // callback then handle.
        boss.AutoCreateEnergySetting(true, 1, -1f, 0.25f, 0.25f, 0.75f, 0.75f);
        bossTutorialPhase = BossTutorialPhase.tryUpload;
        isLockUpdate = false;
        yield return null;
    }
    /// <summary>
    /// 嘗試上傳相克教學
    /// </summary>
    /// <returns></returns>
    IEnumerator ITryUpload()
    {
        // Plays one line with no lock, then restores drama state after a one-second pause and
        // keeps the line as the tip.
        string[] message;
        message = new string[]{
            MyGame.m.resDataBase.GetLanguageAssetData("langTutorial", "tutorial_tryUpload00", true),
            ""};
        MyGame.m.uiBattleMessage.ActivateLineTrack(message);

        while (MyGame.m.uiBattleMessage.CheckLineTrackIsRuning() == true)
        {
            yield return MyHash.waitMiniSce;
        }
       
        yield return new WaitForSeconds(1f);
        MyGame.m.stand.StopAndWatchDrama(false,false,0);
        MyGame.m.uiBattleMessage.SetTextInBattleTipBottom(
            MyGame.m.resDataBase.GetLanguageAssetData("langTutorial", "tutorial_tryUpload00", true), false);
    }
    /// <summary>
    /// 完成重新食頭教學
    /// </summary>
    /// <returns></returns>
    IEnumerator CompleteReEat()
    {
        // Clears the tip and moves straight to tryReUpload, with no dialogue or lock. The phase
        // change happens before the first yield.
        MyGame.m.uiBattleMessage.ClearTextInBattleTipBottom();
        bossTutorialPhase = BossTutorialPhase.tryReUpload;
        yield return null;
    }
    /// <summary>
    /// 完成再次上傳教學
    /// </summary>
    /// <returns></returns>
    IEnumerator CompleteReUpload()
    {
        // Returns to tryAttack, which stores the fail and success callbacks and runs ITryAttack
        // again, giving another attempt.
        MyGame.m.uiBattleMessage.ClearTextInBattleTipBottom();
        bossTutorialPhase = BossTutorialPhase.tryAttack;
        yield return null;
    }
    /// <summary>
    /// 完成上傳教學
    /// </summary>
   
    /// <returns></returns>
    IEnumerator CompleteyUpload()
    {
        // Phase None and the lock keep tryUpload from being handled again while two lines play.
        // Afterwards, tryAttack is set and the lock is released.
        isLockUpdate = true;
        bossTutorialPhase = BossTutorialPhase.None;
        MyGame.m.stand.StopAndWatchDrama(true,false,0);
        MyGame.m.uiBattleMessage.ClearTextInBattleTipBottom();
        string[] message =
        {
            MyGame.m.resDataBase.GetLanguageAssetData("langTutorial", "tutorial_CompleteyUpload00", true)
            ,MyGame.m.resDataBase.GetLanguageAssetData("langTutorial", "tutorial_CompleteyUpload01", true),""
        };
        MyGame.m.uiBattleMessage.ActivateLineTrack(message);
        while (MyGame.m.uiBattleMessage.CheckLineTrackIsRuning() == true)
        {
            yield return MyHash.waitMiniSce;
        }
        bossTutorialPhase = BossTutorialPhase.tryAttack;
        isLockUpdate = false;
        yield return null;
    }
    /// <summary>
    /// 失敗上傳教學
    /// </summary>
    /// <returns></returns>
    IEnumerator FailUpload()
    {
        isLockUpdate = true;
        isLockUpdate = false;
        yield return null;
    }
    /// <summary>
    /// 完成攻擊教學
    /// </summary>
    /// <returns></returns>
    IEnumerator CompleteAttack()
    {
        // None is set before any yield, so tryAttack is not handled again during the script. No
        // lock is taken here.
        bossTutorialPhase = BossTutorialPhase.None;
        MyGame.m.uiBattleMessage.ClearTextInBattleTipBottom();
        boss.AutoCreateEnergySetting();
        MyGame.m.toolLoadMusicLevel.ClearLevelByClass<Energy>();
        MyGame.m.stand.StopAndWatchDrama(true,false,0);
        string[] message = { MyGame.m.resDataBase.GetLanguageAssetData("langTutorial", "tutorial_CompleteAttack00", true),
        MyGame.m.resDataBase.GetLanguageAssetData("langTutorial", "tutorial_CompleteAttack01", true),
            MyGame.m.resDataBase.GetLanguageAssetData("langTutorial", "tutorial_CompleteAttack02", true),
            MyGame.m.resDataBase.GetLanguageAssetData("langTutorial", "tutorial_CompleteAttack03", true),""};
        MyGame.m.uiBattleMessage.ActivateLineTrack(message);

        while (MyGame.m.uiBattleMessage.CheckLineTrackIsRuning() == true)
        {
            yield return MyHash.waitMiniSce;
        }
        MyGame.m.stand.StopAndWatchDrama(false,false,0);
        // Energy creation is turned back on, and tryKillBoss follows, whose setup stores
        // CompleteKillBoss as the success callback.
        boss.AutoCreateEnergySetting(true, 1, -1f, 0.25f, 0.25f, 0.75f, 0.75f);
        bossTutorialPhase = BossTutorialPhase.tryKillBoss;
        yield return null;
    }
    /// <summary>
    /// 失敗攻擊教學
    /// </summary>
    /// <returns></returns>
    IEnumerator FailAttack()
    {
        // Energy creation is called with false while the failure lines play and with true once
        // they end. The tip then shows the re-eat prompt, which is also the last spoken line.
        bossTutorialPhase = BossTutorialPhase.None;
        boss.AutoCreateEnergySetting(false, 1, -1f, 0.25f, 0.25f, 0.75f, 0.75f);
        MyGame.m.uiBattleMessage.ClearTextInBattleTipBottom();
        MyGame.m.stand.StopAndWatchDrama(true,false,0);
        string[] message = { MyGame.m.resDataBase.GetLanguageAssetData("langTutorial", "tutorial_FailAttack00", true),
        MyGame.m.resDataBase.GetLanguageAssetData("langTutorial", "tutorial_FailAttack01", true),
            MyGame.m.resDataBase.GetLanguageAssetData("langTutorial", "tutorial_tryReEat00", true),
            ""};
        MyGame.m.uiBattleMessage.ActivateLineTrack(message);
        while (MyGame.m.uiBattleMessage.CheckLineTrackIsRuning() == true)
        {
            yield return MyHash.waitMiniSce;
        }
        boss.AutoCreateEnergySetting(true, 1, -1f, 0.25f, 0.25f, 0.75f, 0.75f);
        MyGame.m.stand.StopAndWatchDrama(false,false,0);
        MyGame.m.uiBattleMessage.SetTextInBattleTipBottom(
           MyGame.m.resDataBase.GetLanguageAssetData("langTutorial", "tutorial_tryReEat00", true), false);
        // tryReEat follows, and its setup starts CheckReEat, which waits for the tail count to
        // reach 3 again.
        bossTutorialPhase = BossTutorialPhase.tryReEat;
        yield return null;
    }
    /// <summary>
    /// 完成技能使用教學
    /// </summary>
    /// <returns></returns>
    IEnumerator CompleteSkillUse()
    {
        // Under the lock and drama state, it clears the tip and resets energy creation and
        // existing Energy objects the same way CompleteEat does before its script.
        isLockUpdate = true;
        bossTutorialPhase = BossTutorialPhase.None;
        MyGame.m.stand.StopAndWatchDrama(true,false,0);
        MyGame.m.uiBattleMessage.ClearTextInBattleTipBottom();
        boss.AutoCreateEnergySetting();
        MyGame.m.toolLoadMusicLevel.ClearLevelByClass<Energy>();

        string[] message =
        {
            MyGame.m.resDataBase.GetLanguageAssetData("langTutorial", "tutorial_CompleteSkillUse00", true)
            ,MyGame.m.resDataBase.GetLanguageAssetData("langTutorial", "tutorial_CompleteSkillUse01", true)
            ,MyGame.m.resDataBase.GetLanguageAssetData("langTutorial", "tutorial_CompleteSkillUse02", true),""

        };
        MyGame.m.uiBattleMessage.ActivateLineTrack(message);
        while (MyGame.m.uiBattleMessage.CheckLineTrackIsRuning() == true)
        {
            yield return MyHash.waitMiniSce;
        }
        yield return new WaitForSeconds(1f);
        // Four points placed symmetrically about x = 0: x = 4 and x = -4, each at y = -3 and at y
        // = -8.
        Vector2[] points =
        {
            new Vector2(4, -3),new Vector2(-4, -3),new Vector2(4, -8),new Vector2(-4, -8)
        };
        // Passes the points, with 0.1 and 0.9 in place of the 0.25 and 0.75 that the other calls
        // in this class use.
        boss.AutoCreateEnergySetting(true, 1, -1, 0.1f,0.1f,0.9f,0.9f,points);
        MyGame.m.stand.StopAndWatchDrama(false,false,0);
        // Japanese shows CompleteSkillUse01 as the tip and every other language shows 02. This is
        // the only tip call in the class whose second argument is true.
        if (MyGame.m.language == Language.JP)
        {
            MyGame.m.uiBattleMessage.SetTextInBattleTipBottom(
            MyGame.m.resDataBase.GetLanguageAssetData("langTutorial", "tutorial_CompleteSkillUse01", true), true);
        }
        else
        {
            MyGame.m.uiBattleMessage.SetTextInBattleTipBottom(
            MyGame.m.resDataBase.GetLanguageAssetData("langTutorial", "tutorial_CompleteSkillUse02", true), true);
        }
        
        // The tutorial deactivates here with phase None, so no later phase follows the skill-use
        // step.
        isActive = false;
        isLockUpdate = false;
        yield return null;
    }
   
}
