/*
 * A door trigger that moves the player to a numbered teleport point on the zone map, either behind
 * a black curtain or with instant in and out effects. A son door waits until the story event
 * manager is initialised, then shows or hides itself once, depending on whether its unlock tag is
 * done. Firing a mother door first unlocks its linked son door by advancing that door's tag. After
 * the move, the camera's 3D view can be switched on or off.
 */
using System.Collections;
using System.Collections.Generic;
using Sirenix.OdinInspector;
using UnityEngine;

// 傳送方式
public class SceneTeleplotDoor : SceneTriggerBase
{
    public TeleplotMethodType teleplotMethodType;
    public int teleplotToIndex;
    public Transform axis;
    public enum TeleplotMethodType
    {
        LongBlack,//暗螢幕黑很久
        ImmediateEffect, //立即性特效
    }

    public bool isMotherDoor; // 如果是母門，就有能力開啟子門
    [ShowIf("isMotherDoor", true)]
    [Header("可以開通的傳送門物件")]
    public SceneTeleplotDoor sceneTeleplotDoor;

    public bool isSonDoor; // 如果是被傳送門開通的傳送門
    [ShowIf("isSonDoor", true)]
    [Header("被開通的傳送門物件要填")]
    public string unlockEventTag; // 開啟傳送門的事件tag
    bool onceCheck;

    [Header("傳送後開啟3D")]
    public bool isOpenAfter3DView;
    [Header("傳送後關閉3D")]
    public bool isCloseAfter3DView;

    protected override void Start()
    {
        base.Start();
    }

    protected override void Update()
    {
        // The unlock state is read only once after the manager is ready; later changes go through
        // UnlockThisDoor.
        if (onceCheck) // 如果有執行過，就跳出
        {
            return;
        }

        // 如果是被傳送門開通的傳送門
        if (isSonDoor && MyGame.m.storyEventManager.CheckInit())
        {
            onceCheck = true;
            CheckUnlockState();
        }
    }

    void CheckUnlockState()
    {
        if (MyGame.m.storyEventManager.CheckTriggerHasDone(unlockEventTag))
        {
            axis.gameObject.SetActive(true);
        }
        else
        {
            axis.gameObject.SetActive(false);
        }
    }

    public void UnlockThisDoor()
    {
        string[] sArray = new string[] { unlockEventTag };
        // Advances the counter for this door's own tag, then re-evaluates visibility from that
        // same tag.
        MyGame.m.storyEventManager.RefreshCounter(sArray);
        CheckUnlockState();
    }

    public override bool Trigger()
    {
        if (CheckTrigger())
        {
            // 開啟瓜熟蒂落的條件
            if (isMotherDoor)
            {
                sceneTeleplotDoor.UnlockThisDoor();
            }

            switch (teleplotMethodType)
            {
                case TeleplotMethodType.LongBlack:
                    StartCoroutine(ITeleplot());
                    break;
                case TeleplotMethodType.ImmediateEffect:
                    StartCoroutine(ITeleplotImmediateEffect());
                    break;
            }
            // Returns as soon as the coroutine starts; the teleport itself finishes about 1 s
            // later (LongBlack) or 0.8 s later (ImmediateEffect).
            return true;
        }

        return false;
    }

    IEnumerator ITeleplot()
    {
        MyGame.m.stand.StopAndWatchDrama();
        MyGame.m.uiTransferBG.darkCurtain(true, Color.black, 2f);
        yield return new WaitForSeconds(0.5f);
        // The player moves while the screen is dark, half a second into the curtain.
        MyGame.m.stand.Teleplot(MyGame.m.mapZone.teleplotPosArray[teleplotToIndex].transform.position);
        CheckActive3Dview();
        yield return new WaitForSeconds(0.5f);
        MyGame.m.uiTransferBG.darkCurtain(false, Color.black, 2f);
        MyGame.m.stand.StopAndWatchDrama(false);
        MyGame.m.stand.standStory.SwitchScanTalkMode();
    }

    IEnumerator ITeleplotImmediateEffect()
    {
        MyGame.m.stand.StopAndWatchDrama();
        // The in effect spawns at the old position before the player is hidden; the out effect
        // spawns at the new one.
        Instantiate(MyGame.m.resDataBase.GetObjectSource("mEffectTeleplotDoorImmediateIn"), MyGame.m.stand.transform.position, Quaternion.identity);
        MyGame.m.stand.Hide();
        yield return new WaitForSeconds(0.4f);

        MyGame.m.stand.Teleplot(MyGame.m.mapZone.teleplotPosArray[teleplotToIndex].transform.position);
        Instantiate(MyGame.m.resDataBase.GetObjectSource("mEffectTeleplotDoorImmediateOut"), MyGame.m.stand.transform.position, Quaternion.identity);
        CheckActive3Dview();
        yield return new WaitForSeconds(0.4f);

        MyGame.m.stand.Show();
        MyGame.m.uiCombo.Show();
        MyGame.m.stand.StopAndWatchDrama(false);
        MyGame.m.stand.standStory.SwitchScanTalkMode();
    }

    void CheckActive3Dview()
    {
        // 如果要開啟或關閉3D，開啟或關閉
        if (isOpenAfter3DView)
        {
            MyGame.m.cameraFollow.Switch3DView(true);
        }
        if (isCloseAfter3DView)
        {
            MyGame.m.cameraFollow.Switch3DView(false);
        }
    }
}
