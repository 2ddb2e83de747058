/*
 * Base component for scripted tutorial phases. SetTask records the current phase, gets the stand
 * and current boss from MyGame.m, and activates the component. While active, Update forwards to
 * the virtual TutorialUpdate that subclasses override. TriggerTask and CompleteCondition act only
 * when the reported phase is the current one, firing OnTaskSuccess or OnTaskFail or ticking one
 * slot of a multi-part goal. Subclasses use IsFirstTrigger for one-time setup per phase, and
 * SetCondition with CheckCondition for goals with several parts.
 */
using System.Collections.Generic;
using UnityEngine;
using DG.Tweening;
using TMPro;
using VIDE_Data;
using System;
using Sirenix.OdinInspector;

public class Tutorial : MonoBehaviour
{
    //教練用教學
    [HideInInspector]
    public bool isLockUpdate;

    public enum BossTutorialPhase
    {
        None,
        tryDash,
        tryMove,
        tryEat,
        tryReEat,
        tryUpload,
        tryReUpload,
        tryAttack,
        tryKillBoss,
        tryStay,
        tryFind,
        tryNear,
        tryTalk,
        tryScanMove,
        tryGetCore,
        tryEquip,
        tryStrikeHeart,
        tryFirstUpload,
        trySkillUse,
    }
    public BossTutorialPhase bossTutorialPhase;
    protected BossTutorialPhase preBossTutorialPhase;
    protected System.Action OnTaskFail;
    protected System.Action OnTaskSuccess;
    protected Stand stand;
    protected BossMain boss;
    public bool isActive;
    public bool lockBtnDash;
    public bool lockBtnStay;
    public bool lockBtnEquip;
    [HideInInspector]
    public bool isFirstCoreGet;
    private List<bool> mulitCondition = new List<bool>();
    public void Init()
    {
        isFirstCoreGet = false;
        stand = MyGame.m.stand;
        boss = null;
        bossTutorialPhase = BossTutorialPhase.None;
        preBossTutorialPhase = BossTutorialPhase.None;
        isActive = false;
        isLockUpdate = false;
        lockBtnDash = false;
        lockBtnStay = false;
        mulitCondition.Clear();
        OnTaskSuccess = null;
        OnTaskFail = null;
        // Stops all coroutines on the tutorial registered in MyGame.m.
        MyGame.m.tutorial.ClearTutorial();
        MyGame.m.uiBattleMessage.ClearBattleTalker();
        Debug.Log("Tutorial Reset");
    }


    public void TriggerTask(BossTutorialPhase task, bool b = true)
    {
        if (task != bossTutorialPhase)
        {
            return;
        }
        if (b)
        {
            Debug.Log(string.Format("完成{0}", task));
            if (OnTaskSuccess != null)
            {
                OnTaskSuccess();
            }
        }
        else
        {
            if (OnTaskFail != null)
            {
                OnTaskFail();
            }
        }
    }
    public void CompleteCondition(BossTutorialPhase task, int i)
    {
        if (task != bossTutorialPhase)
        {
            return;
        }
        if (mulitCondition.Count <= 0)
        {
            return;
        }
        // i must be below the count passed to SetCondition, or the List indexer throws.
        mulitCondition[i] = true;
    }
    protected void SetCondition(int num)
    {
        mulitCondition.Clear();
        for (int i = 0; i < num; i++)
        {
            mulitCondition.Add(false);
        }
    }
    /// <summary>
    /// With no conditions set this returns true, because no false entry is found. A successful
    /// check clears the list, so CompleteCondition is ignored until SetCondition runs again.
    /// </summary>
    protected bool CheckCondition()
    {
        bool isF = true;
        foreach (bool f in mulitCondition)
        {
            if (!f)
            {
                isF = false;
                break;
            }
        }
        //完成後清空
        if (isF)
        {
            mulitCondition.Clear();
        }
        return isF;
    }

    public virtual void SetTask(BossTutorialPhase toPhase)
    {
        stand = MyGame.m.stand;
        boss = MyGame.m.toolLoadMusicLevel.currentBossMain;
        bossTutorialPhase = toPhase;
        // Resetting to None makes the next IsFirstTrigger return true, even when the same phase is
        // set again.
        preBossTutorialPhase = BossTutorialPhase.None;
        isActive = true;
        isLockUpdate = false;
        Debug.Log("Tur 01");
    }

    void Update()
    {
        if (isActive)
        {
            //模擬update
            TutorialUpdate();
        }
    }

    public virtual void TutorialUpdate()
    {
    }


    /// <summary>
    /// 判斷是不是剛觸發
    /// </summary>
    /// <returns></returns>
    protected bool IsFirstTrigger()
    {
        if (preBossTutorialPhase != bossTutorialPhase)
        {
            preBossTutorialPhase = bossTutorialPhase;
            return true;
        }
        return false;
    }

    //清除教學
    public void ClearTutorial()
    {
        StopAllCoroutines();
    }
}
