/*
 * Runs story-mode scanning and talking for the player's stand. In story mode, Stay or Item01
 * toggles scan mode, and ScanStoryObject collects interactive story objects in line of sight each
 * frame. In scan mode, it keeps the one SearchRangeEnity returns as the highlighted focus. A
 * TriggerTalk press moves that focus into currentTalkingTarget and starts its talk. TalkWasOver
 * reopens scanning behind a one-second cooldown, and EnddingTalk clears the target and returns
 * control. Init must supply the stand before Update runs.
 */
using System.Collections.Generic;
using UnityEngine;

public class StandStory : MonoBehaviour
{
    Stand stand;
    StoryObject currentFocusStoryObject;
    StoryObject currentTalkingTarget;

    bool isScanMode;
    [HideInInspector]
    public bool isTalkWasOver;

    [SerializeField]
    ParticleSystem standScanEffect;

    float triggerTalkColdDownCount;
    float triggerTalkColdDownTime = 1;
    bool isTriggerTalkColdDown;
    [HideInInspector]
    public bool isChaptherTalking;

    bool isCanOverWall;

    const float spScanRange = 11;
    const float normalScanRange = 7.5f;
    float scanRange;

    bool isMessageCall;
    public void Init(Stand stand)
    {
        this.stand = stand;
    }

    // Update is called once per frame
    void Update()
    {
        if (MyGame.gameStop) return;
        // While player input is locked, nothing here runs, including the talk cooldown timer.
        if (MyGame.m.stand.isLockPlayerInputCommand) return;

        // The cooldown counts up to triggerTalkColdDownTime, 1 second, after TalkWasOver, and
        // blocks a new talk in the meantime.
        if (isTriggerTalkColdDown)
        {
            triggerTalkColdDownCount += Time.deltaTime;
            if (triggerTalkColdDownCount > triggerTalkColdDownTime)
            {
                isTriggerTalkColdDown = false;
                triggerTalkColdDownCount = 0;
            }
        }

        if (MyGame.m.isStoryMode)
        {
            // Dashing always leaves scan mode.
            if (stand.isDash)
            {
                SwitchScanTalkMode(false);
            }

            if (!stand.isLockMoveControll)
            {
                if ((MyControll.m.ClickButton(BtnKey.Stay) || MyControll.m.ClickButton(BtnKey.Item01)))
                {
                    if (MyGame.m.tutorial != null && MyGame.m.tutorial.lockBtnStay)
                    {
                        Debug.Log("被教學擋住了");
                        MyGame.m.uiWarningMessage.SetText(MyGame.m.resDataBase.GetLanguageAssetData("langUI", "uiWarningCommon"));
                        MyGame.m.uiWarningMessage.Open();
                        return;
                    }

                    // When CheckCanStay returns true, the press is consumed without toggling scan
                    // mode.
                    if (MyGame.m.stand.CheckCanStay())
                    {
                        return;
                    }

                    SwitchScanTalkMode(!isScanMode);
                }

                // After a talk finishes, the first direction press leaves scan mode, which also
                // clears isTalkWasOver.
                if (isTalkWasOver)
                {
                    if ((MyControll.m.ClickButton(BtnKey.Up) || MyControll.m.ClickButton(BtnKey.Down)
                    || MyControll.m.ClickButton(BtnKey.Left) || MyControll.m.ClickButton(BtnKey.Right)))
                    {
                        SwitchScanTalkMode(false);
                    }
                }
            }
            ScanStoryObject();
        }

        // isScanMode changes only through SwitchScanTalkMode, so this also runs outside story mode
        // if scan mode was left on.
        if (isScanMode)
        {
            if (MyControll.m.ClickButton(BtnKey.TriggerTalk) && !isTriggerTalkColdDown && !MyGame.m.tutorial.isLockUpdate &&
                MyGame.m.tutorial.bossTutorialPhase != Tutorial.BossTutorialPhase.tryNear)
            {
                MyGame.m.tutorial.TriggerTask(Tutorial.BossTutorialPhase.tryTalk);

                // A talk starts only when none is running, something is focused and no chapter
                // talk is on. The focus is handed over so the scan no longer highlights it.
                if (currentTalkingTarget == null && currentFocusStoryObject != null && !isChaptherTalking)
                {
                    currentFocusStoryObject.SwitchFocus(false);
                    currentTalkingTarget = currentFocusStoryObject;
                    currentFocusStoryObject = null;

                    // Position tasks without a talk trigger save progress to JSON before their
                    // talk starts.
                    if (currentTalkingTarget.storyEvent.isPositionTask &&
                        !currentTalkingTarget.storyEvent.hasTalkTrigger)
                    {
                        MyGame.m.jsonManager.SaveJson();
                    }

                    if (currentTalkingTarget != null)
                    {
                        MyGame.m.storyEventManager.RegisteredCurrentStoryEvent(currentTalkingTarget.storyEvent);
                        currentTalkingTarget.TriggerTalk();
                    }
                    else
                    {
                        Debug.Log("currentTalkingTarget 是 NULL");
                    }
                }
            }
        }
    }

    public void TalkWasOver()
    {
        // isTalkWasOver lets the next direction press close scan mode. currentTalkingTarget stays
        // set until EnddingTalk, so CheckTheNpcTalkIsDone still reports false here.
        isTalkWasOver = true;
        currentFocusStoryObject = null;
        SwitchScanTalkMode(true);
        isTriggerTalkColdDown = true;
    }

    public void ForceStory(StoryObject forceStoryObject, bool isMessageCall = false)
    {
        Debug.Log("Dev:ForceStory:" + isMessageCall.ToString());

        // ForceStory skips the focus, range and cooldown checks and talks to the given object
        // directly. isMessageCall is kept until EnddingTalk, which then opens the message-call
        // menu and resets it.
        this.isMessageCall = isMessageCall;

        currentTalkingTarget = forceStoryObject;
        MyGame.m.storyEventManager.RegisteredCurrentStoryEvent(currentTalkingTarget.storyEvent);
        currentTalkingTarget.TriggerTalk();
        MyGame.m.stand.standStory.SwitchScanTalkMode(true);
    }

    public void EnddingTalk()//劇情結束的結束！
    {
        currentTalkingTarget = null;
        MyGame.m.cameraFollow.SetFollow(MyGame.m.stand.transform);
        MyGame.m.stand.isLockMoveControll = false;
        if (isMessageCall)
        {
            MyGame.m.uiInGameMenu.ForceOpenMessageCall();
        }
        isMessageCall = false;
    }

    public void SwitchScanEffect(bool b)
    {
        if (b)
        {
            var mainEditer = standScanEffect.main;
            // Turning the effect off only clears loop, so the particle system finishes its current
            // cycle instead of stopping at once.
            mainEditer.loop = true;
            standScanEffect.Play();
        }
        else
        {
            var mainEditer = standScanEffect.main;
            mainEditer.loop = false;
        }
    }

    public void SwitchScanTalkMode(bool b = true)
    {
        SwitchScanEffect(b);

        if (b)
        {
            MyGame.m.uiNpcNameManager.HideAllNpcIcon();

            // In zone Zone04Dstandard, the range is 11 and walls do not block scanning; everywhere
            // else it is 7.5 with line-of-sight checks.
            if (MyGame.m.mapZone != null && MyGame.m.mapZone.ZoneName == "Zone04Dstandard")
            {
                isCanOverWall = true;
                scanRange = spScanRange;
            }
            else
            {
                isCanOverWall = false;
                scanRange = normalScanRange;
            }
        }
        else
        {
            // Leaving scan mode clears isTalkWasOver and drops any focus. scanRange keeps its last
            // value and is 0 until scan mode is first entered.
            isTalkWasOver = false;

            if (currentFocusStoryObject != null)
            {
                currentFocusStoryObject.SwitchFocus(false);
                currentFocusStoryObject = null;
            }

            MyGame.m.uiFocusManager.Clear();
        }

        isScanMode = b;
        stand.SwitchScanMode(isScanMode);
    }

    public void DebugScanStoryObject()
    {
        List<Enity> storyObject = MyGame.m.toolLoadMusicLevel.GeEntList<StoryObject>();

        for (int i = 0; i < storyObject.Count; i++)
        {
            StoryObject item = storyObject[i] as StoryObject;

            if (item.storyEvent.gameObject.activeSelf)
            {
                Debug.Log(item.storyEvent.name);
            }
        }
    }

    void ScanStoryObject()
    {
        if (stand.isLockMoveControll)
        {
            MyGame.m.uiNpcNameManager.HideAllNpcNames();
            return;
        }

        List<StoryObject> storyObject = MyGame.m.toolLoadMusicLevel.GeEntListEX<StoryObject>();

        List<Enity> inCamList = new List<Enity>(32);

        // Outside scan mode, every story object's name is shown, and the filtered list is still
        // built so the tutorial check below can run.
        if (!isScanMode)
        {
            MyGame.m.uiNpcNameManager.ShowAllNpcNames(storyObject.ToArray());
        }

        for (int i = 0; i < storyObject.Count; i++)
        {
            if (storyObject[i].IsCanInteractive())
            {
                //如果有東西擋著，就不掃描！
                if (isCanOverWall || !AngleTool.CheckTargetLineColl(MyGame.layerMask3dBuild, MyGame.m.stand.transform.position, storyObject[i].transform.position))
                {
                    inCamList.Add(storyObject[i]);
                }
            }
        }

        if (inCamList.Capacity > inCamList.Count)
        {
            inCamList.TrimExcess();
        }

        // The search is around this component's position, within scanRange over the full 360
        // degrees, using only the filtered candidates.
        var target = MyGame.m.toolLoadMusicLevel.SearchRangeEnity(transform.position, inCamList, Vector2.zero, scanRange, 360, true);

        if (target != null)
        {
            // During the tryFind tutorial phase, finding a position-task object triggers that
            // tutorial task.
            if (MyGame.m.tutorial.bossTutorialPhase == Tutorial.BossTutorialPhase.tryFind)
            {
                var storyEvent = (target as StoryObject).storyEvent;
                if (storyEvent.isPositionTask)
                {
                    MyGame.m.tutorial.TriggerTask(Tutorial.BossTutorialPhase.tryFind);
                }
            }
        }
        else
        {
            // With no target, any focus is dropped and the focus UI is cleared, in or out of scan
            // mode.
            if (currentFocusStoryObject != null)
            {
                currentFocusStoryObject.SwitchFocus(false);
                currentFocusStoryObject = null;
            }

            MyGame.m.uiFocusManager.Clear();
            return;
        }

        if (isScanMode)
        {
            // Focus changes only in scan mode and only when the target differs, so the same object
            // is not refocused every frame.
            if (currentFocusStoryObject != target)
            {
                if (currentFocusStoryObject != null)
                {
                    currentFocusStoryObject.SwitchFocus(false);
                }
                currentFocusStoryObject = target as StoryObject;
                if (currentFocusStoryObject != null)
                {
                    currentFocusStoryObject.SwitchFocus(true);
                    MyGame.m.uiNpcNameManager.HideAllNpcIcon();
                    MyGame.m.uiNpcNameManager.ShowSingleFocus(currentFocusStoryObject);
                }
            }
        }
    }

    public bool CheckTheNpcTalkIsDone()//劇情對話劇情對話
    {
        if (currentTalkingTarget != null)
        {
            return false;
        }
        return true;
    }

    public bool CheckTheChapterTalkIsDone()
    {
        if (MyGame.m.stand.standStory.isChaptherTalking)
        {
            return false;
        }
        return true;
    }
}
