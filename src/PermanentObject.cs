/*
 * A monster-based hazard whose attack and block colliders follow its animation stages: both start
 * off in Init, Action turns attack on, Stay can swap it for blocking when the object is wall-like,
 * and End turns both off before AfterEnd puts it to sleep. ActionOn and ActionOff drive the
 * animator's On and Off triggers, and isOn makes a second ActionOn refuse to act until ActionOff
 * runs. In Stay the animator can also be frozen for a random time, and an Invoke timer restores it
 * later.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using DG.Tweening;

//會活動的敵對存在的物件
public class PermanentObject : MonsterBase
{
    private AnimRotate animRotate;

    [SerializeField]
    [Header("每次旋轉的角度")]
    float actionAngle = 18.5f;
    [SerializeField]
    [Header("迴轉的旋轉的角度")]
    float bornAngle = 5;
    [SerializeField]
    [Header("出現時會給予一次傷害,隨後變成障礙物")]
    bool isWallLike;
    bool isOn;

    [SerializeField]
    [Header("Stay動畫是否會睡眠?")]
    bool isStayAnimSleep;
    float beforeSleepAnimSpeed;

    private List<SpriteRenderer> srList = new List<SpriteRenderer>();

    /// <summary>
    /// Extra seconds added on top of sleepBase; the Stay pause is drawn between sleepBase and
    /// sleepBase plus this value, so 1 and 0.5 give a pause of 1 to 1.5 seconds.
    /// </summary>
    float sleepRandomRange;
    float sleepBase = 1;
    protected override void Update()
    {
        base.Update();
    }

    public override void Init(Vector2 posID, EnityAssetData data)
    {
        animRotate = GetComponent<AnimRotate>();
        if (animRotate != null)
        {
            srList.AddRange(GetComponentsInChildren<SpriteRenderer>());
            Debug.Log("說好的虛擬化呢?????");
        }

        SwitchAttackCollision(false);
        SwitchBlockCollision(false);

        base.Init(posID, data);
    }

    public void RotateOnce(float angle, float tipTime)
    {
        count = 0;
        if (animRotate)
        {
            animRotate.TriggerRotate(angle, tipTime, RotateComplete, true);
            anim.SetTrigger("t_Action01");
        }
        
    }

    /// <summary>
    /// A b of 0 stops auto rotation, and any other value starts it.
    /// </summary>
    public void AutoRotateSwitch(int b, float rotateValue = 10)
    {
        if (b == 0)
        {
            animRotate.SwitchAutoRotate(false, rotateValue);
        }
        else
        {
            animRotate.SwitchAutoRotate(true, rotateValue);
        }
    }



    protected override void End()
    {
        SwitchAttackCollision(false);
        SwitchBlockCollision(false);

    }
    protected override void AfterEnd()
    {
        Sleep();
    }

    public void TriggerDeadPerformer()
    {
        anim.SetTrigger("t_deadPerformer");
    }

    protected override void Action()
    {
        SwitchAttackCollision(true);
        base.Action();
    }

    protected override void Stay()
    {
        if (isWallLike)
        {
            SwitchAttackCollision(false);
            SwitchBlockCollision(true);
        }

        if (isStayAnimSleep)
        {
            var sleepTime = UnityEngine.Random.Range(sleepBase, sleepBase + sleepRandomRange);
            SleepTrigger(sleepTime);
            Debug.Log(string.Format("動畫進入睡眠 骰出了...{0}", sleepTime));
        }

        base.Stay();
    }

    public void SleepSetting(bool isCanSleep, float sleepBase, float sleepRandomRange = 0)
    {
        this.isStayAnimSleep = isCanSleep;
        this.sleepBase = sleepBase;
        this.sleepRandomRange = sleepRandomRange;
    }

    private void SleepTrigger(float time)
    {
        beforeSleepAnimSpeed = anim.speed;
        anim.speed = 0;
        // Cancelling a pending SleepEnd means only the newest pause restores the speed, on its own
        // delay.
        if (IsInvoking("SleepEnd"))
        {
            CancelInvoke("SleepEnd");
        }
        Invoke("SleepEnd", time);
    }

    void SleepEnd()
    {
        anim.speed = beforeSleepAnimSpeed;
    }




    public void ActionOn(float time = -1)
    {
        if(isOn)
        {
            Debug.LogError("這個物件已經On了，所以不動作");
            return;
        }

        anim.enabled = true;

        gameObject.SetActive(true);
        // Only a time above -1 replaces tipTime; the default of -1 leaves it unchanged and instead
        // plays the On animation at double speed, which ActionOff sets back to 1.
        if (time > -1)
        {
            tipTime = time;
        }
        else
        {
            anim.speed = 2f;

        }
        anim.SetTrigger("On");
        isOn = true;
    }
    public void ActionOff()
    {

        anim.speed = 1f;
        isOn = false;
        anim.SetTrigger("Off");
    }

    #region 動畫事件
    void RotateComplete()
    {

    }

    public void TriggerAction()
    {
        anim.SetTrigger("t_Action");
    }
    #endregion
}
