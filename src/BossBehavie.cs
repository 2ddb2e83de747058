/*
 * Drives a boss's attacks and movement, with subclasses overriding the numbered attack coroutines.
 * RefreshAttackBox loads an AttackSkillBox into a list of attack numbers and its phase flags.
 * TriggerAttackMode then picks a list slot, and TriggerCoroutine copies that slot's args into
 * currentArgs, asks FilterTriggerCoroutine, and starts the matching IAttackMode coroutine on this
 * component. The movement helpers turn distance times a weight into a duration for boss.MoveTo,
 * and Update steps the boss toward a target each frame while auto chasing is on. Shared helpers
 * fire a line of bullets, push the player under a looping shake, and track spawned areas for
 * removal.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Sirenix.OdinInspector;

/// <summary>
/// 假掛在超載BOSS上的 Boss行為腳本，所有BOSS一律都會套用這支程式，若有個別行為連結請使用Partion
/// </summary>
public class BossBehavie: MonoBehaviour
{
    /// <summary>
    /// Boss本體，隨時可叫用
    /// </summary>
    protected BossMain boss;
    /// <summary>
    /// Bullet helper; in this class IFireByLineEX fires every bullet through it.
    /// </summary>
    protected BossBehaviesSupport m = new BossBehaviesSupport();
    /// <summary>
    /// 此攻擊招式不要在被破壞時強行跳轉
    /// </summary>
    protected bool dontClearOnBreaking;
    /// <summary>
    /// 攻擊時會先拿攻擊模式參數套用這，不同攻擊模式得自行攥寫
    /// </summary>
    protected float[] currentArgs;
    #region 攻擊號碼表
    /// <summary>
    /// 當下攻擊模式的攻擊序列,因為玩家會重複挑戰同一隻BOSS，所以正確來說要用step來代表
    /// </summary>
    protected List<int> currentAttackList = new List<int>();
    /// <summary>
    /// 當下攻擊模式的盒子
    /// </summary>
    private AttackSkillBox currentAttackSkillBox;
    #endregion

    #region  避免重複挑選該攻擊招式而干擾上一次的Action
    private IEnumerator currentIE;
    private Coroutine currentC;
    #endregion

    /// <summary>
    /// 是不是進入怪物的第一動
    /// </summary>
    protected bool isAttackModePhaseFirst;

    /// <summary>
    /// 忽略第一次的隨機（通常第一段都卡死了）
    /// </summary>
    protected bool isIgnorePhaseFirst;
    /// <summary>
    ///自動追蹤開關
    /// </summary>
    [BoxGroup("自動追蹤系統"), LabelText("開啟自動追蹤")]
    public bool isAutoChasing;
    /// <summary>
    /// Set only by ActiveAutoChase; Chase passes it to boss.MoveTo as the no-action flag, and it
    /// stays at its last value after StopAutoChase.
    /// </summary>
    [BoxGroup("自動追蹤系統"), LabelText("獲得特殊標籤"), ReadOnly]
    private bool isNoMoveAction;
    /// <summary>
    /// 自動追蹤速度( 每秒可移動的世界座標單位距離）
    /// </summary>
    [BoxGroup("自動追蹤系統"), LabelText("自動追蹤速度"), ReadOnly]
    private float autoChasingSpeed;
    /// <summary>
    ///自動追蹤目標
    /// </summary>
    [BoxGroup("自動追蹤系統"), LabelText("自動追蹤目標"), ReadOnly]
    private Transform autoChasingTarget;
    /// <summary>
    /// 低頻自動追蹤法的暫存設定
    /// </summary>
    [BoxGroup("自動追蹤系統"), LabelText("自動追蹤低頻加速暫存座標"), ReadOnly]
    private Vector2 temporaryPos;
    /// <summary>
    /// 如果錨定物件沒有被遮罩限制的話，限制Boss在可走動範圍內
    /// </summary>
    [BoxGroup("自動追蹤系統"), LabelText("自動追蹤範圍 左下"), ReadOnly]
    private Vector2 autoChasingLB;
    /// <summary>
    /// 如果錨定物件沒有被遮罩限制的話，限制Boss在可走動範圍內
    /// </summary>
    [BoxGroup("自動追蹤系統"), LabelText("自動追蹤範圍 右上"), ReadOnly]
    private Vector2 autoChasingRT;
    /// <summary>
    ///自動追蹤的錨定更新頻率
    /// </summary>
    [BoxGroup("自動追蹤系統"), LabelText("自動追蹤目標更新頻率"), ReadOnly]
    private float autoTargetPosUpdateFeq;
    /// <summary>
    ///自動追蹤的錨定更新頻率
    /// </summary>
    [BoxGroup("自動追蹤系統"), LabelText("自動追蹤目標更新計數器"), ReadOnly]
    private float autoTargetPosUpdateCount;
    /// <summary>
    /// 每招都要記得自己清一次
    /// </summary>
    [BoxGroup("自動追蹤系統"), LabelText("是否為面讓玩家接近逆向"), ReadOnly]
    private bool isAutoFaceReverse;

    /// <summary>
    ///燃燒光波1
    /// </summary>
    const string mEffectRoar = "mEffectRoar";
    /// <summary>
    /// 燃燒光波1
    /// </summary>
    const string mEffectRoarBlue = "mEffectRoarBlue";

    /// <summary>
    /// 進入第一次怪物攻擊模式後續接的模式
    /// </summary>
    /// <returns>The attack mode index.</returns>
    public int GetCurrentAttackModeNum()
    {
        // Returns how many slots the current box holds, not an index; the box's explicit list or
        // its data entries decide that count.
        return currentAttackList.Count;
    }

    /// <summary>
    /// Replaces the whole attack list and both phase flags, so attacks picked after this call come
    /// only from the new box; attackSkillIndexs must not be null because its Length is read.
    /// </summary>
    public void RefreshAttackBox(AttackSkillBox attackSkillBox)
    {
        currentAttackList.Clear();
        currentAttackSkillBox = attackSkillBox;
        isAttackModePhaseFirst = attackSkillBox.isAttackModePhaseFirst;
        isIgnorePhaseFirst = attackSkillBox.isIgnorePhaseFirst;
        // A non-empty explicit index list wins; otherwise each data entry adds its
        // matchAttackSkillIndex, so slot i holds the attack of attackSkillDaras[i].
        if (attackSkillBox.attackSkillIndexs.Length != 0)
        {
            currentAttackList.AddRange(attackSkillBox.attackSkillIndexs);
        }
        else
        {
            foreach (var item in attackSkillBox.attackSkillDaras)
            {
                currentAttackList.Add(item.matchAttackSkillIndex);
            }
        }
        // Copied fresh from each box because OnBreaking clears it after one break.
        dontClearOnBreaking = attackSkillBox.dontClearOnBreaking;
    }

    /// <summary>
    /// pureIndex is a list slot and is used directly as the attackSkillDaras index; slot 2 reads
    /// attackSkillDaras[2].args.
    /// </summary>
    private void RefreshArgs(int pureIndex)
    {
        // With no data entries the method returns early, and currentArgs keeps whatever the
        // previous attack left in it.
        if (currentAttackSkillBox.attackSkillDaras == null || currentAttackSkillBox.attackSkillDaras.Length == 0)
        {
            Debug.LogError("我還沒準備好，跳過!");
            return;
        }
        currentArgs = currentAttackSkillBox.attackSkillDaras[pureIndex].args;
    }

    /// <summary>
    /// With isCustom the index is used both as the attack number and as the slot, so the default -1
    /// starts IAttackMode_continueBattle and loads no args.
    /// </summary>
    public virtual void TriggerAttackMode(bool isCustom, int index = -1)

    {
        if (isCustom)
        {
            TriggerCoroutine(index, index);
            return;
        }
        // The first call after RefreshAttackBox always plays slot 0 and then clears the flag, so
        // every later call draws at random.
        if (isAttackModePhaseFirst)
        {
            TriggerCoroutine(currentAttackList[0], 0);
            isAttackModePhaseFirst = false;
            return;
        }
        if (isIgnorePhaseFirst)
        {
            // Skips list slot 0, so the draw is from 1 to Count-1 inclusive. With a single entry
            // slot 0 is the only choice.
            index = currentAttackList.Count > 1 ? UnityEngine.Random.Range(1, currentAttackList.Count) : 0;
        }
        else
        {
            // The integer Random.Range excludes its upper bound; with four entries it returns 0 to
            // 3. Example: list [5, 7, 9] with isIgnorePhaseFirst draws slot 1 or 2, which gives
            // attack 7 or 9.
            index = UnityEngine.Random.Range(0, currentAttackList.Count);
        }
        Debug.Log("抽到~" + index + " currentAttackList[index]:" + currentAttackList[index]);
        // Both the attack number and its slot are passed, so the coroutine that runs and the args
        // it reads come from the same slot.
        TriggerCoroutine(currentAttackList[index], index);
    }



    /// <summary>
    /// 一律都要實作戰鬥限制內容
    /// </summary>
    public virtual void StopAction()
    {
        Debug.Log("Stopppppp:可能有BUG");
        // This stops every coroutine on this component, including a running PushPlayer, whose
        // shake is then turned off here.
        StopAllCoroutines();
        // The flag is true only while a PushPlayer loop is running, so LoopShakeOff is only called
        // for a shake that PushPlayer started.
        if (isPushShaking)
        {
            isPushShaking = false;
            ShakeManager.LoopShakeOff();
        }
    }

    /// <summary>
    /// 攻擊號碼下達前過濾一下某些行為是否重複，或者以特定腳步更新參數避免狂踢槌道具腳本
    /// </summary>
    protected virtual bool FilterTriggerCoroutine(int boxIndex, int pureIndex)
    {
        // The base filter lets every attack through; a subclass returns true to skip one.
        return false;
    }

    /// <summary>
    /// 移動過程中也可以進行轉向
    /// </summary>
    /// <param name="isAutoFaceReverse"></param>
    public void SetAutoFaceIs(bool isAutoFaceReverse)
    {
        // The stored flag is read by Update, ChaseSmooth, Chase and RunAway whenever they turn the
        // boss.
        this.isAutoFaceReverse = isAutoFaceReverse;
    }


    /// <summary>
    /// Runs one attack by number; boxIndex picks the coroutine and pureIndex picks the args slot.
    /// </summary>
    protected void TriggerCoroutine(int boxIndex, int pureIndex)
    {

        // A slot of -1 means no box slot, so currentArgs is left as it was.
        if (pureIndex != -1)
        {
            RefreshArgs(pureIndex);
        }

        //這個動作有前提才給招
        if (FilterTriggerCoroutine(boxIndex, pureIndex))
        {
            //若過濾掉也放行解鎖,縱使實際上是卡死
            boss.isLockNewAction = false;
            return;
        }

        // The numbers -1 and 0 to 40 each start one coroutine on this component, so StopAction's
        // StopAllCoroutines also ends it. Any other number starts nothing and leaves
        // boss.isLockNewAction unchanged.
        switch (boxIndex)
        {//由盒子攻擊模式號碼判斷
            case -1:
                StartCoroutine(IAttackMode_continueBattle());
                break;
            case 0:
                StartCoroutine(IAttackMode_00());
                break;
            case 1:
                StartCoroutine(IAttackMode_01());
                break;
            case 2:
                StartCoroutine(IAttackMode_02());
                break;
            case 3:
                StartCoroutine(IAttackMode_03());
                break;
            case 4:
                StartCoroutine(IAttackMode_04());
                break;
            case 5:
                StartCoroutine(IAttackMode_05());
                break;
            case 6:
                StartCoroutine(IAttackMode_06());
                break;
            case 7:
                StartCoroutine(IAttackMode_07());
                break;
            case 8:
                StartCoroutine(IAttackMode_08());
                break;
            case 9:
                StartCoroutine(IAttackMode_09());
                break;

            case 10:
                StartCoroutine(IAttackMode_10());
                break;
            case 11:
                StartCoroutine(IAttackMode_11());
                break;
            case 12:
                StartCoroutine(IAttackMode_12());
                break;
            case 13:
                StartCoroutine(IAttackMode_13());
                break;
            case 14:
                StartCoroutine(IAttackMode_14());
                break;
            case 15:
                StartCoroutine(IAttackMode_15());
                break;
            case 16:
                StartCoroutine(IAttackMode_16());
                break;
            case 17:
                StartCoroutine(IAttackMode_17());
                break;
            case 18:
                StartCoroutine(IAttackMode_18());
                break;
            case 19:
                StartCoroutine(IAttackMode_19());
                break;

            case 20:
                StartCoroutine(IAttackMode_20());
                break;
            case 21:
                StartCoroutine(IAttackMode_21());
                break;
            case 22:
                StartCoroutine(IAttackMode_22());
                break;
            case 23:
                StartCoroutine(IAttackMode_23());
                break;
            case 24:
                StartCoroutine(IAttackMode_24());
                break;
            case 25:
                StartCoroutine(IAttackMode_25());
                break;
            case 26:
                StartCoroutine(IAttackMode_26());
                break;
            case 27:
                StartCoroutine(IAttackMode_27());
                break;
            case 28:
                StartCoroutine(IAttackMode_28());
                break;
            case 29:
                StartCoroutine(IAttackMode_29());
                break;

            case 30:
                StartCoroutine(IAttackMode_30());
                break;
            case 31:
                StartCoroutine(IAttackMode_31());
                break;
            case 32:
                StartCoroutine(IAttackMode_32());
                break;
            case 33:
                StartCoroutine(IAttackMode_33());
                break;
            case 34:
                StartCoroutine(IAttackMode_34());
                break;
            case 35:
                StartCoroutine(IAttackMode_35());
                break;
            case 36:
                StartCoroutine(IAttackMode_36());
                break;
            case 37:
                StartCoroutine(IAttackMode_37());
                break;
            case 38:
                StartCoroutine(IAttackMode_38());
                break;
            case 39:
                StartCoroutine(IAttackMode_39());
                break;

            case 40:
                StartCoroutine(IAttackMode_40());
                break;
        }
    }

    /// <summary>
    /// Runs every frame, but does nothing unless ActiveAutoChase has turned chasing on and set the
    /// target.
    /// </summary>
    private void Update()
    {
        if (isAutoChasing)
        {

            // The boss chases a position snapshot that is refreshed once the counter passes the
            // interval. With the default interval 0, the counter is 0 on the first frame and does
            // not pass it, so the snapshot refreshes on every other frame.
            if (autoTargetPosUpdateCount > autoTargetPosUpdateFeq)
            {
                temporaryPos = autoChasingTarget.transform.position;
                autoTargetPosUpdateCount = 0;
            }
            else
            {
                autoTargetPosUpdateCount += Time.deltaTime;
            }
            //位移向量的標準化取得後相乘提供該單位於T時間的走路計算向量
            Vector2 pos0 = (temporaryPos - (Vector2)boss.transform.position).normalized;
            Vector2 movePos = (Vector2)boss.transform.position + pos0 * Time.deltaTime * autoChasingSpeed;
            // AngleTool.FilterCustomOutline checks the stepped point against the LB and RT corners
            // given to ActiveAutoChase.
            movePos = AngleTool.FilterCustomOutline(movePos, autoChasingLB, autoChasingRT);
            // Facing is updated only while the boss is more than one unit from the snapshot, so it
            // stays fixed in the last unit of approach.
            if (Vector2.Distance(boss.transform.position, temporaryPos) > 1)
            {
                boss.FaceToTarget(movePos, isAutoFaceReverse);
            }
            // The position is written directly instead of going through boss.MoveTo, so there is
            // no smoothing between frames.
            boss.transform.position = movePos;
        }
    }
    #region 跑動核心
    /// <summary>
    /// 最基本的讀取 通常不太使用
    /// </summary>
    /// <param name="targetPos">Target position.</param>
    /// <param name="weight">Weight.</param>
    public float Move(Vector2 targetPos, float weight = 0.2f, bool isSmooth = true, float baseWalkSpeed = 1, bool noAction = false)
    {

        // The duration grows with distance; 10 units at weight 0.2 give 2. Distance is measured
        // from this component's transform.
        var timer = Vector2.Distance(this.transform.position, targetPos) * weight;
        boss.MoveTo(targetPos, timer, isSmooth, baseWalkSpeed, noAction);
        Vector2 headTo = targetPos - (Vector2)this.transform.position;

        // The same duration is returned so a calling coroutine can wait until the move ends.
        return timer;
    }

    /// <summary>
    /// 啟動開啟自動追蹤(會將內部參數做相對應的修正）
    /// </summary>
    /// <param name="speed"></param>
    public void ActiveAutoChase(Transform target, float speed, Vector2 LB, Vector2 RT, float posUpdateFeq = 0, bool isNoMoveAction = false)
    {
        // Sets every chase setting together, because Update reads the target, speed, bounds and
        // interval on its next frame.
        isAutoChasing = true;
        this.isNoMoveAction = isNoMoveAction;
        autoChasingSpeed = speed;
        autoChasingTarget = target;
        autoChasingLB = LB;
        autoChasingRT = RT;
        // Takes the snapshot at once, so the first Update steps toward the target's current
        // position and not an older one.
        temporaryPos = autoChasingTarget.transform.position;
        autoTargetPosUpdateFeq = posUpdateFeq;
        autoTargetPosUpdateCount = 0;

    }
    /// <summary>
    /// 啟動關閉自動追蹤(會將內部參數做相對應的修正）
    /// </summary>
    public void StopAutoChase()
    {
        // Clears only the switch; the target and bounds stay until the next ActiveAutoChase
        // replaces them.
        isAutoChasing = false;
    }

    /// <summary>
    /// 平滑移動到指定距離（建議單發指定移動）
    /// </summary>
    /// <param name="targetPos"></param>
    /// <param name="speedWeight">1為不變，參數調整來加速或減速</param>
    public float ChaseSmooth(Vector2 targetPos, float dis, Vector2 LB, Vector2 RT, float speedWeight = 0.2f, float animSpeed = 1)
    {

        // Moves a fixed distance toward targetPos, which may stop short of it or pass it. Example:
        // boss at (0,0), target (3,4), dis 2 gives direction (0.6,0.8) and point (1.2,1.6).
        Vector2 pos0 = (targetPos - (Vector2)boss.transform.position).normalized;
        Vector2 movePos = (Vector2)boss.transform.position + pos0 * dis;
        // Facing uses the point before the LB/RT filter is applied, while the duration below uses
        // the filtered point.
        boss.FaceToTarget(movePos, isAutoFaceReverse);
        movePos = AngleTool.FilterCustomOutline(movePos, LB, RT);
        var timer = Vector2.Distance(this.transform.position, movePos) * speedWeight;
        // animSpeed goes in as MoveTo's fourth argument, the argument Move fills with
        // baseWalkSpeed.
        boss.MoveTo(movePos, timer, true, animSpeed);
        return timer;
    }

    /// <summary>
    /// 尋找最近的點移動過去，移動過程轉向
    /// </summary>
    /// <param name="posArray">判定點集</param>
    /// <param name="speedWeight">1為不變，參數調整來加速或減速</param>
    public float Chase(Vector2[] posArray, float speedWeight = 0.2f, float animSpeed = 1)
    {
        //尋找最近的點
        Vector2 target = AngleTool.FindNearestVector2InRange(posArray, MyGame.m.stand.transform.position, Mathf.Infinity);
        //讓這隻boss面向移動點
        boss.FaceToTarget(target, isAutoFaceReverse);
        //移動點到目標點的距離，乘上速度權重
        var timer = Vector2.Distance(this.transform.position, target) * speedWeight;
        //移動
        boss.MoveTo(target, timer, true, animSpeed, isNoMoveAction);
        // The nearest point is measured from the player's stand position with unlimited range.
        // isNoMoveAction from the last ActiveAutoChase is passed on, and the returned duration is
        // distance times speedWeight.
        return timer;
    }
    /// <summary>
    /// 尋找最遠的點移動過去，移動過程轉向
    /// </summary>
    /// <param name="posArray">判定點集</param>
    /// <param name="speedWeight">1為不變，參數調整來加速或減速</param>
    public float RunAway(Vector2[] posArray, float range = float.PositiveInfinity, float speedWeight = 0.2f, float animSpeed = 1)
    {
        //尋找最遠的點
        Vector2 target = AngleTool.FindFarthestVector2InRange(posArray, new Vector2(MyGame.m.stand.transform.position.x, posArray[0].y), range);
        //讓這隻boss面向移動點
        boss.FaceToTarget(target, isAutoFaceReverse);
        //移動點到目標點的距離，乘上速度權重
        var timer = Vector2.Distance(this.transform.position, target) * speedWeight;
        //移動
        boss.MoveTo(target, timer, true, animSpeed);
        // The farthest point is measured from a point with the player's x and the first entry's y,
        // so posArray must not be empty. Unlike Chase, this call does not pass isNoMoveAction to
        // MoveTo.
        return timer;
    }
    #endregion

    /// <summary>
    /// 測試用繼續戰鬥JJJJ
    /// </summary>
    protected virtual IEnumerator IAttackMode_continueBattle()
    {

        // The base version waits one frame and does nothing; subclasses override it to act when
        // TriggerAttackMode is called with isCustom and index -1.
        yield return null;

    }

    /// <summary>
    /// Each base IAttackMode waits one frame and does nothing, so an attack number with no override
    /// in the subclass has no effect.
    /// </summary>
    protected virtual IEnumerator IAttackMode_00()
    {

        yield return null;

    }

    protected virtual IEnumerator IAttackMode_01()
    {

        yield return null;

    }

    protected virtual IEnumerator IAttackMode_02()
    {

        yield return null;

    }

    protected virtual IEnumerator IAttackMode_03()
    {

        yield return null;

    }

    protected virtual IEnumerator IAttackMode_04()
    {

        yield return null;

    }

    protected virtual IEnumerator IAttackMode_05()
    {

        yield return null;

    }

    protected virtual IEnumerator IAttackMode_06()
    {

        yield return null;

    }

    protected virtual IEnumerator IAttackMode_07()
    {

        yield return null;

    }

    protected virtual IEnumerator IAttackMode_08()
    {

        yield return null;

    }

    protected virtual IEnumerator IAttackMode_09()
    {

        yield return null;

    }

    protected virtual IEnumerator IAttackMode_10()
    {

        yield return null;

    }

    protected virtual IEnumerator IAttackMode_11()
    {

        yield return null;

    }

    protected virtual IEnumerator IAttackMode_12()
    {

        yield return null;

    }

    protected virtual IEnumerator IAttackMode_13()
    {

        yield return null;

    }

    protected virtual IEnumerator IAttackMode_14()
    {

        yield return null;

    }

    protected virtual IEnumerator IAttackMode_15()
    {

        yield return null;

    }

    protected virtual IEnumerator IAttackMode_16()
    {

        yield return null;

    }

    protected virtual IEnumerator IAttackMode_17()
    {

        yield return null;

    }

    protected virtual IEnumerator IAttackMode_18()
    {

        yield return null;

    }

    protected virtual IEnumerator IAttackMode_19()
    {

        yield return null;

    }

    protected virtual IEnumerator IAttackMode_20()
    {

        yield return null;

    }

    protected virtual IEnumerator IAttackMode_21()
    {

        yield return null;

    }

    protected virtual IEnumerator IAttackMode_22()
    {

        yield return null;

    }

    protected virtual IEnumerator IAttackMode_23()
    {

        yield return null;

    }

    protected virtual IEnumerator IAttackMode_24()
    {

        yield return null;

    }

    protected virtual IEnumerator IAttackMode_25()
    {

        yield return null;

    }

    protected virtual IEnumerator IAttackMode_26()
    {

        yield return null;

    }

    protected virtual IEnumerator IAttackMode_27()
    {

        yield return null;

    }

    protected virtual IEnumerator IAttackMode_28()
    {

        yield return null;

    }

    protected virtual IEnumerator IAttackMode_29()
    {

        yield return null;

    }

    protected virtual IEnumerator IAttackMode_30()
    {

        yield return null;

    }

    protected virtual IEnumerator IAttackMode_31()
    {

        yield return null;

    }

    protected virtual IEnumerator IAttackMode_32()
    {

        yield return null;

    }

    protected virtual IEnumerator IAttackMode_33()
    {

        yield return null;

    }

    protected virtual IEnumerator IAttackMode_34()
    {

        yield return null;

    }

    protected virtual IEnumerator IAttackMode_35()
    {

        yield return null;

    }

    protected virtual IEnumerator IAttackMode_36()
    {

        yield return null;

    }

    protected virtual IEnumerator IAttackMode_37()
    {

        yield return null;

    }

    protected virtual IEnumerator IAttackMode_38()
    {

        yield return null;

    }

    protected virtual IEnumerator IAttackMode_39()
    {

        yield return null;

    }

    protected virtual IEnumerator IAttackMode_40()
    {

        // IAttackMode_40 is the highest number that TriggerCoroutine can start.
        yield return null;

    }

    /// <summary>
    /// 當戰鬥斷法情境下執行的方法，若之後沒有再踢動物件那基本上會被抓去做被破壞動畫
    /// </summary>
    public virtual void OnBreaking()
    {
        // Unless the current attack set the flag, breaking calls the boss's energy setup with no
        // arguments.
        if (!dontClearOnBreaking)
        {
            boss.AutoCreateEnergySetting();
        }
        // Reset on every break, so the flag covers only one break until RefreshAttackBox copies it
        // again.
        dontClearOnBreaking = false;
    }

    /// <summary>
    /// 能量自動生成的常用設定（全畫面 0.1~0.9，一次一顆），allowArray 為允許的出生點
    /// </summary>
    protected void BossAutoCreateSetting(bool b, Vector2[] allowArray = null)
    {
        // Only b and allowArray vary; the other arguments are fixed, and a null allowArray is
        // passed on as null.
        boss.AutoCreateEnergySetting(b, 1, -1, 0.1f, 0.1f, 0.9f, 0.9f, allowArray);
    }

    /// <summary>
    /// Splits the line into bulletNum + 1 equal gaps and fires at the inner points. Example: (0,0)
    /// to (10,0) with 4 bullets gives cut 2 and shots at x = 2, 4, 6, 8; offsetScale 0.5 moves all
    /// of them half a gap, to 3, 5, 7, 9.
    /// </summary>
    protected IEnumerator IFireByLineEX(string bulletName, Vector2 startPos, Vector2 endPos, int bulletNum, bool isReverse,float offsetScale =0f, float delay = 0f)
    {
        yield return new WaitForSeconds(delay);
        float dis = Vector2.Distance(startPos, endPos);

        float cut = (dis / (bulletNum + 1));

        Vector2 lineDir = endPos - startPos;
        lineDir = lineDir.normalized;
        // Every bullet gets the same angle, at right angles to the line; isReverse picks which
        // side.
        Vector2 hDir = AngleTool.GetVerticalDir(lineDir, isReverse);
        float fireAngle = AngleTool.dir2DtoAngleZFlip(hDir);
        for (int i = 0; i < bulletNum; i++)
        {
            // The wait comes before each shot, so bullets appear one after another, and a
            // bulletNum of 0 fires nothing.
            yield return MyHash.waitMiniSce;
            // Even and odd bullets alternate between two fixed argument pairs, 5 and 10 or 4 and
            // 12.
            m.FireAdvanced(bulletName, "Advance", "", startPos + lineDir * cut * (i + 1)+offsetScale*lineDir*cut, fireAngle, 1, 0f, i % 2 == 0 ? 5f : 4f, i % 2 == 0 ? 10f : 12f, 4);
        }
    }

    /// <summary>
    /// Repeats once per MyHash.waitMiniSce wait, ceil(durtion × 10) times; 1.25 gives 13 passes. A
    /// roar effect spawns on passes 0, 5 and 10, and the player is knocked toward pos on every
    /// pass.
    /// </summary>
    public IEnumerator PushPlayer(float durtion, Vector2 pos, Vector2 effectPos, bool isBlue = false)
    {
        ShakeManager.LoopShakeSet(3, 10, 0.5f);
        ShakeManager.LoopShakeOn(true);
        // Set after the shake starts so that StopAction knows to turn it off if it stops this
        // coroutine early.
        isPushShaking = true;
        int times = Mathf.CeilToInt(durtion * 10);

        for (int i = 0; i < times; i++)
        {
            if (i % 5 == 0)
            {
                //生火
                if (isBlue)
                {
                    MyGame.m.toolLoadMusicLevel.CreateEnity(mEffectRoarBlue, effectPos);
                }
                else
                {

                    MyGame.m.toolLoadMusicLevel.CreateEnity(mEffectRoar, effectPos);
                }
            }
            if (isBlue)
            {
                // In the blue version the knock is skipped on any pass where the stand is in scan
                // mode; the effect still spawns.
                if (!MyGame.m.stand.GetIsScanMode())
                {
                    MyGame.m.stand.Knocked(pos, 0.45f);
                }
            }
            else
            {
                MyGame.m.stand.Knocked(pos, 0.45f);
            }

            yield return MyHash.waitMiniSce;
        }
        // The looping shake is turned off when the loop finishes. If the coroutine is stopped
        // early through StopAction, the shake is turned off there.
        isPushShaking = false;
        ShakeManager.LoopShakeOff();

    }

    /// <summary>
    /// True only between the start and the normal end of a PushPlayer loop, and also cleared by
    /// StopAction.
    /// </summary>
    protected bool isPushShaking;

    /// <summary>
    /// Holds the areas made by CreateCantDashArea until CancelAllArea removes them.
    /// </summary>
    List<AreaDominate> areaDominates = new List<AreaDominate>();

    /// <summary>
    /// Calls DoDead on every recorded area and then empties the list, so a second call does
    /// nothing.
    /// </summary>
    protected void CancelAllArea()
    {

        foreach (var item in areaDominates)
        {
            item.DoDead();
        }
        areaDominates.Clear();
    }

    protected void CreateCantDashArea(string tagName, Vector2 pos)
    {

        // The new entity is recorded so that CancelAllArea can remove it later.
        areaDominates.Add(MyGame.m.toolLoadMusicLevel.CreateEnity(tagName, pos) as AreaDominate);
    }
}
