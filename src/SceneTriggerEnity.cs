/*
 * Scene trigger that runs one of several scripted sequences chosen by sceneTriggerType. Most
 * sequences freeze the player, hide a teleport behind a flash, curtain or screen wave, move the
 * player to an entry of mapZone.teleplotPosArray picked by teleplotToIndex, re-attach the camera,
 * release the player, and sometimes refresh a story event counter. Each sequence runs as a
 * coroutine started from Trigger, so Trigger returns before the sequence finishes. The equipment
 * checks run their sequence only when an item is missing.
 */
using Cinemachine;
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

public class SceneTriggerEnity : SceneTriggerBase
{
    public SceneTriggerType sceneTriggerType;
    public int teleplotToIndex;
    public string checkEquipTagName;
    public string[] checkEquipTagNameArray;
    public string dramaTagName;

    [Header("是否是有計數器條件觸發的?")]
    public bool isCondition;
    [Header("檢查計數器")]
    public string eventConditionTag;
    private bool isDramaing;

    protected override void Start()
    {
        base.Start();
    }

    public override bool Trigger()
    {
        // Trigger returns true whenever the gate passes, even if the chosen case starts nothing.
        // That covers None, SceneEventTriggerTeleplot (which falls to default), and a
        // CheckEquipGet blocked by isDramaing or an unmet condition.
        if (CheckTrigger())
        {
            switch (sceneTriggerType)
            {
                case (SceneTriggerType.TeleplotWhite):
                    StartCoroutine(ITeleplotWhite());
                    break;
                case (SceneTriggerType.Torii):
                    StartCoroutine(ITorii());
                    break;
                case (SceneTriggerType.ToriiTeleplot):
                    StartCoroutine(IToriiTeleplot());
                    break;
                case (SceneTriggerType.RelativePosTeleplot):
                    // The player's offset from this trigger is captured at the moment of
                    // triggering, so the player keeps the same offset at the destination. For
                    // example, player (12, 5) and trigger (10, 5) give (2, 0); a destination at
                    // (100, 40) then puts the player at (102, 40).
                    StartCoroutine(IRelativePosTeleplot(MyGame.m.stand.transform.position - transform.position));
                    break;
                case (SceneTriggerType.RelativePosTeleplotHime):
                    StartCoroutine(IRelativePosTeleplotHime(MyGame.m.stand.transform.position - transform.position));
                    break;
                case (SceneTriggerType.CheckEquip):
                    StartCoroutine(ICheckEquip());
                    break;
                case (SceneTriggerType.CheckEquipGet):
                    // isDramaing blocks re-entry for 0.5 s after a drama starts, so a player still
                    // standing in the trigger does not start it again each frame.
                    if (!isDramaing)
                    {
                        if (isCondition)
                        {
                            // With isCondition set, the equipment check runs only after the story
                            // event eventConditionTag has been recorded as done.
                            if (MyGame.m.storyEventManager.CheckTriggerHasDone(eventConditionTag))
                            {
                                StartCoroutine(ICheckEquipGet());
                            }
                        }
                        else
                        {
                            StartCoroutine(ICheckEquipGet());
                        }
                    }
                    break;
                case (SceneTriggerType.ToriiEnterChapther):
                    StartCoroutine(ITeleplotEnterChapther());
                    break;
                default:
                    break;
            }
            return true;
        }
        else { return false; }
    }

    /// <summary>
    /// The sequence rings the bell, locks input, walks the player upward, and after 4 s clears the
    /// compass task and loads a fixed level. Input is not unlocked here, and the level load ends
    /// the sequence.
    /// </summary>
    IEnumerator ITeleplotEnterChapther()
    {
        SoundManager.m.Play("scene_japBell");
        MyGame.m.stand.isLockPlayerInputMove = true;
        MyGame.m.stand.isLockPlayerInputCommand = true;
        MyGame.m.stand.ForceDirMove(BtnKey.Up);
        MyGame.m.uiTransferBG.darkCurtain(true, Color.white, 0.25f);
        yield return new WaitForSeconds(4);
        MyGame.m.uiMapCompass.ClearTask();
        MyGame.m.gamePhaseManeger.LoadingEnterStoryLevelNew("Zone04Cstandard");
    }

    /// <summary>
    /// Plays only a white flash and the bell; nothing is moved.
    /// </summary>
    IEnumerator ITorii()
    {
        MyGame.m.uiTransferBG.Flash(Color.white, 0.5f);
        SoundManager.m.Play("scene_japBell");
        yield return new WaitForSeconds(0.5f);
    }

    IEnumerator IToriiTeleplot()
    {
        MyGame.m.stand.StopAndWatchDrama(b: true);
        MyGame.m.uiTransferBG.darkCurtain(true, Color.white, 8f);
        // The short wait gives the curtain time to start before the teleport. The camera is
        // re-attached right after the teleport, while the curtain still covers the jump.
        yield return new WaitForSeconds(0.125f);
        MyGame.m.stand.Teleplot(MyGame.m.mapZone.teleplotPosArray[teleplotToIndex].transform.position);
        MyGame.m.cameraFollow.SetFollow(MyGame.m.stand.transform, true, true);
        MyGame.m.uiTransferBG.darkCurtain(false, Color.white, 8f);
        MyGame.m.stand.StopAndWatchDrama();
        MyGame.m.stand.standStory.SwitchScanTalkMode(true);

    }

    IEnumerator ITeleplotWhite()
    {
        MyGame.m.stand.StopAndWatchDrama(b: true);
        MyGame.m.uiTransferBG.darkCurtain(true, Color.white, 2f);
        yield return new WaitForSeconds(0.5f);
        // The destination comes from the stand's TeleplotNearPoint rather than from
        // teleplotToIndex, with 0.5 s of covered time on each side of the jump.
        MyGame.m.stand.TeleplotNearPoint();
        yield return new WaitForSeconds(0.5f);
        MyGame.m.uiTransferBG.darkCurtain(false, Color.white, 2f);
        MyGame.m.stand.StopAndWatchDrama();
        MyGame.m.stand.standStory.SwitchScanTalkMode(true);
    }
    IEnumerator IRelativePosTeleplot(Vector2 releationPos)
    {
        MyGame.m.stand.StopAndWatchDrama(b: true);
        ShakeManager.m.SwitchWaveScreen(true);
        MyGame.m.uiTransferBG.Flash(Color.white, 0.125f);
        yield return new WaitForSeconds(0.25f);
        // The Vector2 offset is cast back to Vector3 with z = 0, so the destination's z is kept.
        MyGame.m.stand.Teleplot(MyGame.m.mapZone.teleplotPosArray[teleplotToIndex].transform.position + (Vector3)releationPos);
        MyGame.m.cameraFollow.SetFollow(MyGame.m.stand.transform, true, true);
        ShakeManager.m.SwitchWaveScreen(false);
        MyGame.m.stand.StopAndWatchDrama();
        MyGame.m.stand.standStory.SwitchScanTalkMode(true);
    }

    IEnumerator IRelativePosTeleplotHime(Vector2 releationPos)
    {
        MyGame.m.stand.StopAndWatchDrama(b: true);
        ShakeManager.m.SwitchWaveScreen(true);
        MyGame.m.uiTransferBG.Flash(Color.white, 0.125f);
        yield return new WaitForSeconds(0.25f);
        MyGame.m.stand.Teleplot(MyGame.m.mapZone.teleplotPosArray[teleplotToIndex].transform.position + (Vector3)releationPos);
        MyGame.m.cameraFollow.SetFollow(MyGame.m.stand.transform, true, true);
        ShakeManager.m.SwitchWaveScreen(false);
        // Unlike IRelativePosTeleplot, this waits a further second before releasing the player,
        // then refreshes the counter for one fixed event tag.
        yield return new WaitForSeconds(1f);
        MyGame.m.stand.StopAndWatchDrama();
        MyGame.m.stand.standStory.SwitchScanTalkMode(true);
        string[] eventTags = new string[]
{
            "event_core_CalculationHime_Trigger"
};
        MyGame.m.storyEventManager.RefreshCounter(eventTags);
    }

    IEnumerator ICheckEquip()
    {
        // The sequence runs only when no item with checkEquipTagName is currently equipped. In
        // that case the player is sent back to the teleport point and the dramaTagName counter is
        // refreshed; otherwise nothing happens.
        if (MyGame.m.myEquipBag.GetCurrentEquipByTagName(checkEquipTagName) == null)
        {
            MyGame.m.stand.StopAndWatchDrama(b: true);
            yield return new WaitForSeconds(0.25f);
            MyGame.m.stand.Teleplot(MyGame.m.mapZone.teleplotPosArray[teleplotToIndex].transform.position);
            MyGame.m.cameraFollow.SetFollow(MyGame.m.stand.transform, true, true);
            MyGame.m.stand.StopAndWatchDrama();
            MyGame.m.stand.standStory.SwitchScanTalkMode(true);
            string[] eventTags = new string[]
{
            dramaTagName
};
            MyGame.m.storyEventManager.RefreshCounter(eventTags);
        }
    }

    /// <summary>
    /// Called by Invoke 0.5 s after an equipment drama starts, so the CheckEquipGet case of Trigger
    /// can run again.
    /// </summary>
    public void DramaTriggerReset()
    {
        isDramaing = false;
    }

    IEnumerator ICheckEquipGet()
    {
        // A null array means nothing is checked. The tags are checked in order, and the first tag
        // missing from the bag runs the drama once; the break stops the loop, so several missing
        // items still give one drama per trigger.
        if (checkEquipTagNameArray != null)
        {
            foreach (var c in checkEquipTagNameArray)
            {
                if (MyGame.m.myEquipBag.GetBagItemByTagName(c) == null)
                {
                    isDramaing = true;
                    Invoke("DramaTriggerReset", 0.5f);
                    MyGame.m.stand.StopAndWatchDrama(b: true);
                    yield return new WaitForSeconds(0.25f);
                    // Here a teleplotToIndex of -1 means the player is stopped and the drama runs
                    // without a teleport. The other sequences index the array directly.
                    if (teleplotToIndex != -1)
                    {
                        MyGame.m.stand.Teleplot(MyGame.m.mapZone.teleplotPosArray[teleplotToIndex].transform.position);
                    }
                    MyGame.m.cameraFollow.SetFollow(MyGame.m.stand.transform, true, true);
                    MyGame.m.stand.StopAndWatchDrama();
                    MyGame.m.stand.standStory.SwitchScanTalkMode(true);
                    string[] eventTags = new string[]
        {
            dramaTagName
        };
                    MyGame.m.storyEventManager.RefreshCounter(eventTags);
                    break;
                }
            }  
        }
    }

    /// <summary>
    /// SceneEventTriggerTeleplot and None have no case in Trigger and start nothing.
    /// </summary>
    public enum SceneTriggerType
    {
        None,
        Torii,
        TeleplotWhite,
        ToriiTeleplot,
        RelativePosTeleplot,
        RelativePosTeleplotHime,
        CheckEquip,
        CheckEquipGet,
        SceneEventTriggerTeleplot,
        ToriiEnterChapther,
    }
}
