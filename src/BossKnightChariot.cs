/*
 * Drives a two-phase charging-knight boss by running coroutine attack modes on a shared boss
 * object. SetBehavie builds the ground and sky position lists. FilterTriggerCoroutine uses
 * skillCount to decide which trigger boxes are forced through before the base check runs. Each
 * IAttackMode_xx composes the helpers below: charges (IKnightStrike, KnightStrikeEX,
 * KnightStrikeFire), iron-ball lines (IFireByLine) and spear throws (IKnightThrowSpear). Most
 * modes first wait on CancelFourConner, which repositions the boss once after OnBreaking has set
 * checkReset. Every mode ends by clearing boss.isLockNewAction so the next action can start.
 */
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

/// <summary>
/// 战车级骑士，单关二阶段boss 2017.9.11
/// 代号：马蜂
/// </summary>
public class BossKnightChariot : BossBehavie,IBossBehavie
{
    #region 常量
    //弓弩炸弹级技能常量
    const string mBomberKnightSpearAimPerformance = "mBomberKnightSpearAimPerformance"; //击剑表演型
    /// <summary>
    /// Each bomber name is passed as the first argument to m.FireAdvanced or m.FireBase; the iron
    /// ball below is the projectile for every line attack in this class.
    /// </summary>
    const string mBomberKnightSpearAimFast = "mBomberKnightSpearAimFast"; //击剑扫射型
    const string mBomberIronBall = "mBomberIronBall"; //铁球销毁型

    /// <summary>
    /// The double block is created once in IAttackMode_06 and parented to the boss heart.
    /// </summary>
    const string mBlockDouble = "mBlockDouble";//震爆盾
    const string mBomberMazeCircleIronBall = "mBomberMazeCircleIronBall";  //追踪铁球
    const string mBomberScanStrikeFast = "mBomberScanStrikeFast";//扫描警戒线
    const string mBomberKnightWarning = "mBomberKnightWarning";//马车预警警示
    const string mBomberStrikeScan = "mBomberStrikeScan";//扫描横切马车
    const string mBomberKnightStrikeChariotFast = "mBomberKnightStrikeChariotFast";//快速马车
    /// <summary>
    /// Used only by the row-scan charge in IAttackMode_05, in place of the plain fast chariot.
    /// </summary>
    const string mBomberKnightStrikeChariotFast_forScan = "mBomberKnightStrikeChariotFast_forScan";
    const string mBomberKnightStrikeChariot = "mBomberKnightStrikeChariot"; //冲锋破坏碰撞
    /// <summary>
    /// KnightStrikeFire picks the Immediate bomber when the boss is face-flipped and the Reverse
    /// one otherwise.
    /// </summary>
    const string mBomberKnightStrikeChariotImmediate = "mBomberKnightStrikeChariotImmediate";
    const string mBomberKnightStrikeChariotReverseImmediate = "mBomberKnightStrikeChariotReverseImmediate";
    #endregion

    #region 变量
    /// <summary>
    /// Set by OnBreaking and consumed by CancelFourConner, so only the first attack mode after a
    /// break pays the reposition delay.
    /// </summary>
    bool checkReset = false;//转场重置控制
    /// <summary>
    /// Holds the block entity created in IAttackMode_06; nothing else in this class reads it.
    /// </summary>
    PermanentObject blocker = null;

    /// <summary>
    /// Counter shared by FilterTriggerCoroutine across calls. Box 4 is forced through while it is
    /// positive, other boxes decrement it, and it is refilled with a random value once it drops to
    /// zero or below.
    /// </summary>
    int skillCount = 0;
    #endregion

    #region 位置定义
    /// <summary>
    /// Off-screen charge end points at x ±24; IKnightStrike runs to one of them, and knightRightPos
    /// is also where ICancelFourConner teleports the boss.
    /// </summary>
    Vector2 knightLeftPos = new Vector2(-24f, -4f);
    Vector2 knightRightPos = new Vector2(24f, -4f);
    /// <summary>
    /// Resting points just inside the arena, where the boss returns after charges and corner runs.
    /// </summary>
    Vector2 knightLeftInScenePos = new Vector2(-12f, -4f);
    Vector2 knightRightInScenePos = new Vector2(12f, -4f);

    /// <summary>
    /// Spawn points for the chariot warning in IAttackMode_01, two units lower than the resting
    /// points.
    /// </summary>
    Vector2 knightLeftWarningPos = new Vector2(-12f, -6f);
    Vector2 knightRightWarningPos = new Vector2(12f, -6f);
    /// <summary>
    /// Target of IAttackMode_09.
    /// </summary>
    Vector2 knightFirePos = new Vector2(-12f, 0f);

    /// <summary>
    /// Rectangle of 25 by 7.5 units that the boss drives around in the corner runs of
    /// IAttackMode_04 and 08.
    /// </summary>
    Vector2 cornerLB = new Vector2(-12.5f, -3.75f);
    Vector2 cornerLT = new Vector2(-12.5f, 3.75f);
    Vector2 cornerRT = new Vector2(12.5f, 3.75f);
    Vector2 cornerRB = new Vector2(12.5f, -3.75f);

    /// <summary>
    /// Wider rectangle (35 by 20) whose sides are the start and end points of the iron-ball lines
    /// fired during the corner runs.
    /// </summary>
    Vector2 cornerFireLB = new Vector2(-17.5f, -10f);
    Vector2 cornerFireLT = new Vector2(-17.5f, 10f);
    Vector2 cornerFireRT = new Vector2(17.5f, 10f);
    Vector2 cornerFireRB = new Vector2(17.5f, -10f);

    /// <summary>
    /// Passed to boss.AutoCreateEnergySetting whenever the energy spawner is enabled with a
    /// position array; IAttackMode_06, 07 and 08 pass null instead.
    /// </summary>
    Vector2[] allowArray01 = new Vector2[]
    {
        new Vector2(9f,-7f),
        new Vector2(-9f,-7f),
        new Vector2(3f,-7f),
        new Vector2(-3f,-7f),
        new Vector2(0f,8f),
        new Vector2(11f,6f),
        new Vector2(-11f,6f)
    };
    /// <summary>
    /// Filled in SetBehavie with 24 ground points; RunAway and the nearest-point search in
    /// IAttackMode_01 read it.
    /// </summary>
    List<Vector2> canMoveGroundPos = new List<Vector2>();
    /// <summary>
    /// Four sky rows per side filled in SetBehavie; IAttackMode_05 steps an index through them.
    /// </summary>
    List<Vector2> skyStrikeLeftPos = new List<Vector2>();
    List<Vector2> skyStrikeRightPos = new List<Vector2>();

    /// <summary>
    /// Full-width bottom line from x -17.5 to 17.5 at the bottom edge of the fire rectangle, used
    /// for the first ball line of several modes.
    /// </summary>
    Vector2 horizonBotRight = new Vector2(17.5f, -10f);
    Vector2 horizonBotLeft = new Vector2(-17.5f, -10f);
    #endregion

    #region 功能函数

    /// <summary>
    /// Stores the boss and appends the derived position lists to this object's fields; the lists
    /// are not cleared first. Returns this so the call can be chained.
    /// </summary>
    public IBossBehavie SetBehavie(BossMain bossMain)
    {
        boss = bossMain;

        // The loop bound is |left * 2| = 24, so the ground points run from x -12 to x 11 in steps
        // of 1, all at height -4.6.
        float left = -12f;
        float height = -4.6f;
        for (int i = 0; i < Mathf.Abs(left * 2f); i++)
        {
            canMoveGroundPos.Add(new Vector2(left + i, height));
        }
        for (int i = 0; i < 4; i++)
        {
            // Rows start one unit above the ground height and are 3.5 apart, giving y = -3.6,
            // -0.1, 3.4 and 6.9 at x = -12. The right list below uses the same rows at x = 12.
            skyStrikeLeftPos.Add(new Vector2(-12f, (height + 1f) + i * 3.5f));
        }
        for (int i = 0; i < 4; i++)
        {
            skyStrikeRightPos.Add(new Vector2(12f, (height + 1f) + i * 3.5f));
        }
        return this;
    }
    public void CustomUpdate()
    {
        
    }
    /// <summary>
    /// A break can interrupt a charge or a corner run midway, so movement, the looping shake and
    /// the hoof loop are stopped here. The checkReset flag makes the next attack mode run
    /// CancelFourConner's reposition before doing anything else.
    /// </summary>
    public override void OnBreaking()
    {
        boss.MoveEnd();
        boss.KillMove();
        this.checkReset = true;
        ShakeManager.LoopShakeOff();
        SoundManager.m.StopLoopAudio("battle_horseStep");

        base.OnBreaking();
    }

    /// <summary>
    /// Resumes a fight after an interruption. Only process 4 re-enables the energy spawner with
    /// allowArray01 and pins the heart; the other processes just unlock new actions.
    /// </summary>
    protected override IEnumerator IAttackMode_continueBattle()
    {
        switch (boss.currentProcess)
        {
            case 0:
                break;
            case 4:
                boss.AutoCreateEnergySetting(true, 1, -1f, 0.1f, 0.1f, 0.9f, 0.9f, allowArray01);
                boss.SwitchHeartPutStaticPos(true);
                break;
            default:
                break;
        }
        boss.isLockNewAction = false;
        yield return null;
    }

    /// <summary>
    /// Returning true here skips the base filter for this box. Box 1 depends on player height and a
    /// roll. Box 4 is gated by skillCount, and any other box in processes 2 to 5 decrements the
    /// counter, so box 4 keeps being forced until other boxes have triggered enough times.
    /// </summary>
    protected override bool FilterTriggerCoroutine(int boxIndex, int pureIndex)
    {
        switch (boss.currentProcess)
        {
            case 1:
                if (boxIndex == 1)
                {
                    // Random.Range(0, 100) returns 0 to 99, so a result above 20 passes in 79 of
                    // 100 rolls, and only while the player stands at y -5 or higher.
                    if (MyGame.m.stand.transform.position.y >= -5f && UnityEngine.Random.Range(0, 100) > 20)
                    {
                        return true;
                    }
                }
                break;
            case 2:
            case 3:
                {
                    Debug.Log("skillCount:"+skillCount);
                    switch (boxIndex)
                    {
                        case 1:
                            // Same check with a threshold of 15, which passes 84 of 100 rolls.
                            if (MyGame.m.stand.transform.position.y >= -5f && UnityEngine.Random.Range(0, 100) > 15)
                            {
                                return true;
                            }
                            break;
                        case 4:
                            if (skillCount > 0)
                            {
                                return true;
                            }
                            else
                            {
                                // The upper bound is exclusive, so the refill is 2 or 3. The call
                                // then falls through to the base filter instead of returning true.
                                skillCount = UnityEngine.Random.Range(2, 4);
                            }
                            break;
                        default:
                            // The counter can go negative here; box 4 then refills it on its next
                            // check.
                            skillCount--;
                            break;
                    }
                }
                break;
            case 4:
                {
                    switch (boxIndex)
                    {
                        case 4:
                            if (skillCount > 0)
                            {
                                return true;
                            }
                            else
                            {
                                // Processes 4 and 5 refill with 1 or 2, so fewer other boxes have
                                // to fire before box 4 is no longer forced.
                                skillCount = UnityEngine.Random.Range(1, 3);
                            }
                            break;
                        default:
                            skillCount--;
                            break;
                    }
                }
                break;
            case 5:
                {
                    switch (boxIndex)
                    {
                        case 4:
                            if (skillCount > 0)
                            {
                                return true;
                            }
                            else
                            {
                                skillCount = UnityEngine.Random.Range(1, 3);
                            }
                            break;
                        default:
                            skillCount--;
                            break;
                    }
                }
                break;
        }

        return base.FilterTriggerCoroutine(boxIndex, pureIndex);
    }

    #region 攻击模式行为函数

    /// <summary>
    /// Opening sequence. It holds the player for 2 seconds, charges off screen, rakes the bottom
    /// edge with six-segment iron-ball lines, drives back into the arena, plays the start dialogue,
    /// and then turns on the energy spawner.
    /// </summary>
    protected override IEnumerator IAttackMode_00()
    {
        MyGame.m.stand.StopAndWatchDrama(true);
        yield return new WaitForSeconds(2f);
        MyGame.m.stand.StopAndWatchDrama(false);
        yield return new WaitForSeconds(2f);

        // IKnightStrike flips the facing only at its end, so the direction is captured here to
        // keep the ball line running the same way as the charge.
        bool strikeDir = boss.isFaceFlip;
        StartCoroutine(IKnightStrike());
        yield return new WaitForSeconds(2f);

        if (strikeDir)
        {
            StartCoroutine(IFireByLine(mBomberIronBall, horizonBotLeft, horizonBotRight, 6, true));
        }
        else
        {
            StartCoroutine(IFireByLine(mBomberIronBall, horizonBotRight, horizonBotLeft, 6, false));
        }
        yield return new WaitForSeconds(4f);
        // Started 6 seconds after the strike, after IKnightStrike has flipped the boss, so the
        // boss re-enters on the side it charged toward.
        StartCoroutine(IKnightStrikeInScene());

        yield return new WaitForSeconds(2f);
        // A zone named Zone97 or Zone97standard swaps in the inBattleStart97 lines; with no map
        // zone the default lines are kept.
        string[] k01 = boss.contentDic["inBattleStart"].ToArray();
        if (MyGame.m.mapZone != null)
        {
            if (MyGame.m.mapZone.ZoneName == "Zone97" || MyGame.m.mapZone.ZoneName == "Zone97standard")
            {
                k01 = boss.contentDic["inBattleStart97"].ToArray();
            }
        }
        MyGame.m.uiBattleMessage.ActivateLineTrack(k01, true);
        // Blocks the sequence until the dialogue track has finished.
        while (MyGame.m.uiBattleMessage.CheckLineTrackIsRuning())
        {
            yield return MyHash.waitMiniSce;
        }

        boss.AutoCreateEnergySetting(true, 1, -1f, 0.1f, 0.1f, 0.9f, 0.9f, allowArray01);
        boss.SwitchHeartPutStaticPos(true);
        yield return new WaitForSeconds(1f);
        boss.isLockNewAction = false;
        yield return null;
    }
    /// <summary>
    /// Charge plus ground chase. The boss charges off screen and ball lines cover the ground it
    /// crossed. A warning follows, then a fast charge to the ground point nearest the player, and a
    /// second ball line covers the span of that charge. From difficulty 2, a half-segment-offset
    /// second line follows each first line.
    /// </summary>
    protected override IEnumerator IAttackMode_01()
    {
        yield return new WaitForSeconds(CancelFourConner());

        StartCoroutine(IKnightStrike());
        yield return new WaitForSeconds(2f);

        int cutNum = 0;
        float dis = 0f;
        if (boss.isFaceFlip)
        {
            // Segments are about 6 units long. For example, from x = 0 facing flipped, dis = 17.5,
            // so cutNum = ceil(2.92) = 3 and IFireByLine fires 4 balls.
            dis = Mathf.Abs(transform.position.x - horizonBotRight.x);
            cutNum = Mathf.CeilToInt(dis / 6f);
            StartCoroutine(IFireByLine(mBomberIronBall, new Vector2(transform.position.x, cornerFireRB.y), horizonBotRight, cutNum, true));

            if (MyGame.difficultyValue >= 2)
            {
                // The x is captured before the 2 second wait so the offset line starts where the
                // first one did, not where the boss has moved to.
                var originPosX = transform.position.x;
                yield return new WaitForSeconds(2f);
                cutNum = Mathf.CeilToInt(dis / 6f);
                StartCoroutine(IFireByLine(mBomberIronBall, new Vector2(originPosX, cornerFireRB.y), horizonBotRight, cutNum, true,0.5f));
            }
        }
        else
        {
            dis = Mathf.Abs(transform.position.x - horizonBotLeft.x);
            cutNum = Mathf.CeilToInt(dis / 6f);
            StartCoroutine(IFireByLine(mBomberIronBall, new Vector2(transform.position.x, cornerFireLB.y), horizonBotLeft, cutNum, false));

            if (MyGame.difficultyValue >= 2)
            {
                var originPosX = transform.position.x;
                yield return new WaitForSeconds(2f);
                cutNum = Mathf.CeilToInt(dis / 6f);
                StartCoroutine(IFireByLine(mBomberIronBall, new Vector2(originPosX, cornerFireLB.y), horizonBotLeft, cutNum, false,0.5f));
            }
        }

        if (MyGame.difficultyValue >= 2)
        {
            yield return new WaitForSeconds(1.5f);
        }
        else
        {
            yield return new WaitForSeconds(3f);
        }
        if (boss.isFaceFlip)
        {
            m.FireAdvanced(mBomberKnightWarning, "Advance", null, this.knightLeftWarningPos, 180f, 1, 0f, 0f, 2f);
        }
        else
        {
            m.FireAdvanced(mBomberKnightWarning, "Advance", null, this.knightRightWarningPos, 0f, 1, 0f, 0f, 2f);
        }
        yield return new WaitForSeconds(0.5f);
        // Snaps the player's position to one of the 24 ground points, so the charge always ends on
        // the ground row.
        Vector2 nextPos = AngleTool.FindNearestVector2InRange(canMoveGroundPos.ToArray(), MyGame.m.stand.transform.position);
        float tempPosX = transform.position.x;
        // KnightStrikeEX returns the 0.5 second tip time plus travel time, and the move itself
        // starts after the tip.
        float costTime = KnightStrikeEX(nextPos, 0.5f, mBomberKnightStrikeChariotFast);

        yield return new WaitForSeconds(0.5f);

        // Measured after the 0.5 second tip wait, when the move is only starting, so dis covers
        // the full charge distance.
        dis = Mathf.Abs(transform.position.x - nextPos.x);
        cutNum = Mathf.CeilToInt(dis / 6f);
        if (boss.isFaceFlip)
        {
            StartCoroutine(IFireByLine(mBomberIronBall, new Vector2(tempPosX, cornerFireLB.y), new Vector2(nextPos.x, cornerFireLB.y), cutNum, true));

            if (MyGame.difficultyValue >= 2)
            {
                yield return new WaitForSeconds(2f);
                cutNum = Mathf.CeilToInt(dis / 6f);
                StartCoroutine(IFireByLine(mBomberIronBall, new Vector2(tempPosX, cornerFireLB.y), new Vector2(nextPos.x, cornerFireLB.y), cutNum, true,0.5f));
            }
        }
        else
        {
            StartCoroutine(IFireByLine(mBomberIronBall, new Vector2(tempPosX, cornerFireLB.y), new Vector2(nextPos.x, cornerFireLB.y), cutNum, false));
            if (MyGame.difficultyValue >= 2)
            {
                yield return new WaitForSeconds(2f);
                cutNum = Mathf.CeilToInt(dis / 6f);
                StartCoroutine(IFireByLine(mBomberIronBall, new Vector2(tempPosX, cornerFireLB.y), new Vector2(nextPos.x, cornerFireLB.y), cutNum, false,0.5f));
            }
        }
        if (MyGame.difficultyValue >= 2)
        {
            // Subtracting the 0.5 already waited leaves the travel time. On difficulty 2 the 2
            // seconds spent before the offset line are subtracted as well.
            yield return new WaitForSeconds(costTime - 0.5f - 2f);
        }
        else
        {
            yield return new WaitForSeconds(costTime - 0.5f);
        }

        // Undoes the red tint that IKnightStrikeEX applied for the charge.
        boss.ResetSpriteColor();

        yield return new WaitForSeconds(3f);
        boss.isLockNewAction = false;
        yield return null;
    }
    /// <summary>
    /// Retreats to a ground point chosen by RunAway, faces the player, and throws spearTimes spears
    /// taken from currentArgs[0]. Throws start 0.5 seconds apart on difficulty 2 and 1 second apart
    /// otherwise; each throw runs in its own coroutine, so throws overlap.
    /// </summary>
    protected override IEnumerator IAttackMode_02()
    {
        yield return new WaitForSeconds(CancelFourConner());

        int spearTimes = (int)currentArgs[0];
        yield return new WaitForSeconds(RunAway(canMoveGroundPos.ToArray()));

        boss.FaceToStand(false);
        boss.TriggerActionTip(false, 0);

        if (MyGame.difficultyValue >= 2)
        {
            yield return new WaitForSeconds(0.5f);
        }
        else
        {
            yield return new WaitForSeconds(1.5f);
        }
        

        for (int i = 0; i < spearTimes; i++)
        {
            boss.TriggerActionTip(false, 0);
            StartCoroutine(IKnightThrowSpear(1));
            if (MyGame.difficultyValue >= 2)
            {
                yield return new WaitForSeconds(0.5f);
            }
            else
            {
                yield return new WaitForSeconds(1f);
            }
            boss.DoAction();
        }
        yield return new WaitForSeconds(0.75f);
        boss.isLockNewAction = false;
        yield return null;
    }
    /// <summary>
    /// Only brings the boss back into the arena when it lies outside the camera limits; otherwise
    /// it unlocks at once.
    /// </summary>
    protected override IEnumerator IAttackMode_03()
    {
        if (MyGame.m.cameraFollow.CheckOverLimitOutside(transform.position))
        {
            StartCoroutine(IKnightStrikeInScene());

            yield return new WaitForSeconds(2f);

            yield return new WaitForSeconds(2f);
        }
        boss.isLockNewAction = false;
        yield return null;
    }
    /// <summary>
    /// Corner run with counts taken from the trigger's arguments. It charges to a bottom corner,
    /// then turns 90 degrees at each corner and circles the 25 by 7.5 rectangle. Every side is
    /// drawn as a ball line along the wider fire rectangle, and on difficulty 2 a second line is
    /// added with the extra 0.5 and 1.5 arguments.
    /// </summary>
    protected override IEnumerator IAttackMode_04()
    {
        yield return new WaitForSeconds(CancelFourConner());
        int shortNum = ((int)currentArgs[0]);
        int longNum = ((int)currentArgs[1]);

        float rotateCostTime = 0.25f;

        float strikeWeight = 0.075f;
        float waitTime = 0f;
        if (boss.isFaceFlip)
        {
            boss.FaceToTarget(cornerRB, false);
            // KnightStrikeEX returns 2 seconds of tip time plus travel time; subtracting 2 leaves
            // only the travel, because the 2 seconds are waited separately before the bottom ball
            // line is fired.
            waitTime = KnightStrikeEX(cornerRB, 2f, mBomberKnightStrikeChariot)-2f;
            yield return new WaitForSeconds(2f);
            StartCoroutine(IFireByLineEX(mBomberIronBall, horizonBotLeft, horizonBotRight, longNum, true,0f,0f));
            if (MyGame.difficultyValue >= 2)
            {
                StartCoroutine(IFireByLineEX(mBomberIronBall, horizonBotLeft, horizonBotRight, longNum, true,0.5f,1.5f));
            }
            yield return new WaitForSeconds(waitTime);

            boss.Rotate(90f, 0.25f);
            yield return new WaitForSeconds(rotateCostTime);
            // The hoof loop and looping shake run only during the corner laps; they are stopped
            // after the last corner here and also in OnBreaking.
            SoundManager.m.PlayLoopAudio("battle_horseStep", -1f, 1f, -1);
            ShakeManager.LoopShakeSet(0.5f, 10f, 0.5f);
            ShakeManager.LoopShakeOn(true);
            StartCoroutine(IFireByLineEX(mBomberIronBall, cornerFireRB, cornerFireRT, shortNum, true,0f,0f));
            if (MyGame.difficultyValue >= 2)
            {
                StartCoroutine(IFireByLineEX(mBomberIronBall, cornerFireRB, cornerFireRT, shortNum, true,0.5f,1.5f));
            }
            yield return new WaitForSeconds(0.25f);
            // KnightStrikeFire's time is distance times 0.075. From cornerRB to cornerRT is 7.5
            // units, so 0.5625 seconds; the 25-unit top side takes 1.875 seconds.
            yield return new WaitForSeconds(KnightStrikeFire( cornerRT, 90f, strikeWeight, new Vector2(1f, 0f)));
            boss.Rotate(180f, 0.25f);
            yield return new WaitForSeconds(rotateCostTime);
            // The top and left sides use one more segment than the bottom and right sides.
            StartCoroutine(IFireByLineEX(mBomberIronBall, cornerFireRT, cornerFireLT, longNum + 1, true,0f,0f));
            if (MyGame.difficultyValue >= 2)
            {
                StartCoroutine(IFireByLineEX(mBomberIronBall, cornerFireRT, cornerFireLT, longNum + 1, true,0.5f,1.5f));
            }
            yield return new WaitForSeconds(0.25f);
            yield return new WaitForSeconds(KnightStrikeFire(cornerLT, 180f, strikeWeight, new Vector2(0f, 3f)));
            boss.Rotate(270f, 0.25f);
            yield return new WaitForSeconds(rotateCostTime);
            StartCoroutine(IFireByLineEX(mBomberIronBall, cornerFireLT, cornerFireLB, shortNum + 1, true,0f,0f));
            if (MyGame.difficultyValue >= 2)
            {
                StartCoroutine(IFireByLineEX(mBomberIronBall, cornerFireLT, cornerFireLB, shortNum + 1, true,0.5f,1.5f));
            }
            yield return new WaitForSeconds(0.25f);
            yield return new WaitForSeconds(KnightStrikeFire(cornerLB, 270f, strikeWeight, new Vector2(-1f, 0f)));
            boss.Rotate(0f, 0.25f);
            yield return new WaitForSeconds(rotateCostTime);
            yield return new WaitForSeconds(0.25f);
            // After the lap the boss slides back to the left resting point, on the side where the
            // lap ended.
            boss.MoveTo(this.knightLeftInScenePos, 0.25f, true, 2f);
            ShakeManager.LoopShakeOff();
            SoundManager.m.StopLoopAudio("battle_horseStep");

            yield return new WaitForSeconds(0.25f);
            boss.ResetSpriteColor();
        }
        else
        {
            boss.FaceToTarget(cornerLB, false);
            waitTime = KnightStrikeEX(cornerLB, 2f, mBomberKnightStrikeChariot) - 2f;
            yield return new WaitForSeconds(2f);
            StartCoroutine(IFireByLineEX(mBomberIronBall, horizonBotRight, horizonBotLeft, longNum, false,0f,0f));

            if (MyGame.difficultyValue >= 2)
            {
                StartCoroutine(IFireByLineEX(mBomberIronBall, horizonBotRight, horizonBotLeft, longNum, false,0.5f,1.5f));
            }
            yield return new WaitForSeconds(waitTime);

            // Mirror of the branch above for a boss that is not face-flipped. It turns through
            // negative angles and circles the rectangle the other way, ending at the right resting
            // point.
            boss.Rotate(-90f, 0.25f);
            yield return new WaitForSeconds(rotateCostTime);
            SoundManager.m.PlayLoopAudio("battle_horseStep", -1f, 1f, -1);
            ShakeManager.LoopShakeSet(0.5f, 10f, 0.5f);
            ShakeManager.LoopShakeOn(true);
            StartCoroutine(IFireByLineEX(mBomberIronBall, cornerFireLB, cornerFireLT, shortNum, false,0f,0f));
            if (MyGame.difficultyValue >= 2)
            {
                StartCoroutine(IFireByLineEX(mBomberIronBall, cornerFireLB, cornerFireLT, shortNum, false,0.5f,1.5f));
            }

            yield return new WaitForSeconds(0.25f);
            yield return new WaitForSeconds(KnightStrikeFire( cornerLT, -90f, strikeWeight, new Vector2(-1f, 0f)));
            boss.Rotate(-180f, 0.25f);
            yield return new WaitForSeconds(rotateCostTime);
            StartCoroutine(IFireByLineEX(mBomberIronBall, cornerFireLT, cornerFireRT, longNum + 1, false,0f,0f));
            if (MyGame.difficultyValue >= 2)
            {
                StartCoroutine(IFireByLineEX(mBomberIronBall, cornerFireLT, cornerFireRT, longNum + 1, false,0.5f,1.5f));
            }
            yield return new WaitForSeconds(0.25f);
            yield return new WaitForSeconds(KnightStrikeFire(cornerRT, -180f, strikeWeight, new Vector2(0f, 3f)));
            boss.Rotate(-270f, 0.25f);
            yield return new WaitForSeconds(rotateCostTime);
            StartCoroutine(IFireByLineEX(mBomberIronBall, cornerFireRT, cornerFireRB, shortNum + 1, false,0f,0f));
            if (MyGame.difficultyValue >= 2)
            {
                StartCoroutine(IFireByLineEX(mBomberIronBall, cornerFireRT, cornerFireRB, shortNum + 1, false,0.5f,1.5f));
            }
            yield return new WaitForSeconds(0.25f);
            yield return new WaitForSeconds(KnightStrikeFire(cornerRB, -270f, strikeWeight, new Vector2(1f, 0f)));
            boss.Rotate(0f, 0.25f);
            yield return new WaitForSeconds(rotateCostTime);
            yield return new WaitForSeconds(0.25f);
            boss.MoveTo(this.knightRightInScenePos, 0.25f, true, 2f);
            ShakeManager.LoopShakeOff();
            SoundManager.m.StopLoopAudio("battle_horseStep");

            yield return new WaitForSeconds(0.25f);
            boss.ResetSpriteColor();
        }
        yield return new WaitForSeconds(3.5f);
        boss.isLockNewAction = false;
        yield return null;
    }
    /// <summary>
    /// Sky scan. The boss moves to the in-scene point it is nearest to, then flies and steps three
    /// times through the sky rows toward the player's height. It fires a horizontal scan, charges
    /// across that row, throws three spears and drops back to ground height. currentArgs[0] == 1
    /// selects link mode, which lengthens two waits on difficulty 2 only.
    /// </summary>
    protected override IEnumerator IAttackMode_05()
    {
        bool isLinkMode = ((int)currentArgs[0])==1;
        yield return new WaitForSeconds(CancelFourConner());
        // Skips the move when the boss already sits within 0.1 units of either in-scene point.
        if (Vector2.Distance(transform.position, knightLeftInScenePos) >= 0.1f
            && Vector2.Distance(transform.position, knightRightInScenePos) >= 0.1f)
        {
            if (Vector2.Distance(transform.position, knightLeftInScenePos) < Vector2.Distance(transform.position, knightRightInScenePos))
            {
                yield return new WaitForSeconds(Move(this.knightLeftInScenePos, 0.05f, true, 2f));
            }
            else
            {
                yield return new WaitForSeconds(Move(this.knightRightInScenePos, 0.05f, true, 2f));
            }
        }

        if (MyGame.difficultyValue >= 2)
        {
            if (isLinkMode)
            {
                yield return new WaitForSeconds(1f);
            }
            else
            {
                yield return new WaitForSeconds(0.4f);
            }
        }
        else
        {
            yield return new WaitForSeconds(0.4f);
        }

        boss.FaceToTarget(Vector2.zero, false);
        boss.FlyPerformer(true);
        boss.TriggerActionTip(false, 0);
        yield return new WaitForSeconds(0.2f);
        //开始扫描
        int currentIndex = 0;
        Vector2 movePos= Vector2.zero;
        // The index starts at 0 and each step moves it one row up if the player is higher than the
        // boss, otherwise one row down. It is clamped to the 0 to 3 range, so after three steps it
        // can reach at most row 3.
        for (int i = 0; i < 3; i++)
        {
            if (transform.position.y < MyGame.m.stand.transform.position.y)
            {
                currentIndex++;
                if (currentIndex >= this.skyStrikeLeftPos.Count())
                {
                    currentIndex = this.skyStrikeLeftPos.Count() - 1;
                }
            }
            else
            {
                currentIndex--;
                if (currentIndex < 0)
                {
                    currentIndex = 0;
                }
            }
            if (boss.isFaceFlip)
            {
                movePos = skyStrikeLeftPos[currentIndex];
            }
            else
            {
                movePos = skyStrikeRightPos[currentIndex];
            }

            yield return new WaitForSeconds(Move(movePos, 0.15f, true, 1f, true));
            if (MyGame.difficultyValue >= 2)
            {
                yield return new WaitForSeconds(0.05f);
            }
            else
            {
                yield return new WaitForSeconds(0.25f);
            }
        }

        if (boss.isFaceFlip)
        {
            // The scan is fired from the arena edge at x -17.5 on the boss's current row; the
            // right-facing branch fires from x 17.5 with a 180 degree angle.
            m.FireAdvanced(mBomberStrikeScan, "Advance", "",new Vector2(-17.5f, this.transform.position.y), 0f, 0, 0f, 0f, 0f, 0, 0, 2f, 0f, 100f);
            if (MyGame.difficultyValue >= 2)
            {
                yield return new WaitForSeconds(0.15f);
            }
            else
            {
                yield return new WaitForSeconds(0.5f);
            }
            // The charge target keeps the current row height and only crosses to the opposite
            // in-scene x.
            yield return new WaitForSeconds(KnightStrikeEX(new Vector2(this.knightRightInScenePos.x, transform.position.y), 0.3f, mBomberKnightStrikeChariotFast_forScan));

            boss.ResetSpriteColor();
        }
        else
        {
            m.FireAdvanced(mBomberStrikeScan, "Advance", "", new Vector2(17.5f, this.transform.position.y), 0f, 0, 0f, 0f, 0f, 0, 1, 2f, 180f, 100f);
            if (MyGame.difficultyValue >= 2)
            {
                yield return new WaitForSeconds(0.15f);
            }
            else
            {
                yield return new WaitForSeconds(0.5f);
            }
            yield return new WaitForSeconds(KnightStrikeEX(new Vector2(this.knightLeftInScenePos.x, transform.position.y), 0.3f, mBomberKnightStrikeChariotFast_forScan));

            boss.ResetSpriteColor();
        }

        yield return new WaitForSeconds(0.25f);
        boss.TriggerActionTip(false, 0);
        boss.FaceToStand(false);
        yield return new WaitForSeconds(0.3f);
        for (int i = 0; i < 3; i++)
        {
            StartCoroutine(IKnightThrowSpear(1));
            if (MyGame.difficultyValue >= 2)
            {
                yield return new WaitForSeconds(0.35f);
            }
            else
            {
                yield return new WaitForSeconds(1.1f);
            }
        }
        yield return new WaitForSeconds(0.25f);

        // Returns to the resting height (-4) while keeping the x the charge ended at.
        yield return new WaitForSeconds(Move(new Vector2(transform.position.x, knightRightInScenePos.y), 0.05f, true, 1f, true));
        boss.CancelAction();
        boss.FlyPerformer(false);
        if (MyGame.difficultyValue >= 2)
        {
            if (isLinkMode)
            {
                yield return new WaitForSeconds(2f);
            }
            else
            {
                yield return new WaitForSeconds(0.25f);
            }
        }
        else
        {
            yield return new WaitForSeconds(4f);
        }
        boss.isLockNewAction = false;
        yield return null;
    }
    /// <summary>
    /// Pauses the energy spawner while the dialogue runs. It then pins the heart, spawns the double
    /// block at the heart's position and parents it to the heart so the block follows it, and
    /// re-enables the spawner without a position array.
    /// </summary>
    protected override IEnumerator IAttackMode_06()
    {
        boss.AutoCreateEnergySetting(false, 1, -1f, 0.1f, 0.1f, 0.9f, 0.9f, null);
        yield return new WaitForSeconds(CancelFourConner());

        string[] k01 = boss.contentDic["inBattleContent01"].ToArray();
        MyGame.m.uiBattleMessage.ActivateLineTrack(k01, true);
        while (MyGame.m.uiBattleMessage.CheckLineTrackIsRuning())
        {
            yield return MyHash.waitMiniSce;
        }
        boss.SwitchHeartPutStaticPos(true);
        yield return new WaitForSeconds(1f);

        // The created entity is cast with 'as', so a result that is not a PermanentObject becomes
        // null before SetParent is called.
        blocker = MyGame.m.toolLoadMusicLevel.CreateEnity(mBlockDouble, boss.heartPos) as PermanentObject;
        blocker.transform.SetParent(boss.heart.transform);
        blocker.ActionOn();
        yield return new WaitForSeconds(1f);
        boss.AutoCreateEnergySetting(true, 1, -1f, 0.1f, 0.1f, 0.9f, 0.9f, null);
        boss.isLockNewAction = false;
        yield return null;
    }
    /// <summary>
    /// Pauses energy for the dialogue, pins the heart, then fires tracking iron balls from the
    /// origin: three at 120 degree spacing on difficulty 2, two at 180 degree spacing otherwise.
    /// </summary>
    protected override IEnumerator IAttackMode_07()
    {
        boss.AutoCreateEnergySetting(false, 1, -1f, 0.1f, 0.1f, 0.9f, 0.9f, null);
        yield return new WaitForSeconds(CancelFourConner());

        string[] k01 = boss.contentDic["inBattleContent02"].ToArray();
        MyGame.m.uiBattleMessage.ActivateLineTrack(k01, true);
        while (MyGame.m.uiBattleMessage.CheckLineTrackIsRuning())
        {
            yield return MyHash.waitMiniSce;
        }
        boss.SwitchHeartPutStaticPos(true);
        yield return new WaitForSeconds(1f);

        if (MyGame.difficultyValue >= 2)
        {
            m.FireAdvanced(mBomberMazeCircleIronBall, "Advance", "", new Vector2(0f, 0f), 0f, 0, 0f, 0f, 0f, 0, 0, 0f, 0f, 0f);
            m.FireAdvanced(mBomberMazeCircleIronBall, "Advance", "", new Vector2(0f, 0f), 120f, 0, 0f, 0f, 0f, 0, 0, 0f, 0f, 0f);
            m.FireAdvanced(mBomberMazeCircleIronBall, "Advance", "", new Vector2(0f, 0f), 240f, 0, 0f, 0f, 0f, 0, 0, 0f, 0f, 0f);
        }
        else
        {
            m.FireAdvanced(mBomberMazeCircleIronBall, "Advance", "", new Vector2(0f, 0f), 0f, 0, 0f, 0f, 0f, 0, 0, 0f, 0f, 0f);
            m.FireAdvanced(mBomberMazeCircleIronBall, "Advance", "", new Vector2(0f, 0f), 180f, 0, 0f, 0f, 0f, 0, 0, 0f, 0f, 0f);
        }

        yield return new WaitForSeconds(1f);
        boss.AutoCreateEnergySetting(true, 1, -1f, 0.1f, 0.1f, 0.9f, 0.9f, null);
        boss.isLockNewAction = false;
        yield return null;
    }
    /// <summary>
    /// Corner run with fixed counts (2 on short sides, 4 on long sides) after the inBattleContent01
    /// dialogue. Unlike IAttackMode_04, it waits for the whole first charge, tip plus travel,
    /// before firing the bottom line, and it does not pause 0.25 seconds after each line starts.
    /// </summary>
    protected override IEnumerator IAttackMode_08()
    {
        int shortNum = 2;
        int longNum = 4;
        boss.AutoCreateEnergySetting(false, 1, -1f, 0.1f, 0.1f, 0.9f, 0.9f, null);
        yield return new WaitForSeconds(CancelFourConner());
        float rotateCostTime = 0.25f;

        float strikeWeight = 0.075f;

        string[] k01 = boss.contentDic["inBattleContent01"].ToArray();
        MyGame.m.uiBattleMessage.ActivateLineTrack(k01, true);
        while (MyGame.m.uiBattleMessage.CheckLineTrackIsRuning())
        {
            yield return MyHash.waitMiniSce;
        }
        yield return new WaitForSeconds(1f);
        boss.AutoCreateEnergySetting(true, 1, -1f, 0.1f, 0.1f, 0.9f, 0.9f, null);
        if (boss.isFaceFlip)
        {
            boss.FaceToTarget(cornerRB, false);
            // The full return of KnightStrikeEX is waited here, so the boss has reached the corner
            // before the bottom ball line starts.
            yield return new WaitForSeconds(KnightStrikeEX(cornerRB, 2f, mBomberKnightStrikeChariot));
            StartCoroutine(IFireByLineEX(mBomberIronBall, horizonBotLeft, horizonBotRight, longNum, true));
            if (MyGame.difficultyValue >= 2)
            {
                StartCoroutine(IFireByLineEX(mBomberIronBall, horizonBotLeft, horizonBotRight, longNum, true,0.5f,1.5f));
            }

            boss.Rotate(90f, 0.25f);
            yield return new WaitForSeconds(rotateCostTime);
            SoundManager.m.PlayLoopAudio("battle_horseStep", -1f, 1f, -1);
            ShakeManager.LoopShakeSet(0.5f, 10f, 0.5f);
            ShakeManager.LoopShakeOn(true);
            StartCoroutine(IFireByLineEX(mBomberIronBall, cornerFireRB, cornerFireRT, shortNum, true));
            if (MyGame.difficultyValue >= 2)
            {
                StartCoroutine(IFireByLineEX(mBomberIronBall, cornerFireRB, cornerFireRT, shortNum, true,0.5f,1.5f));
            }

            yield return new WaitForSeconds(KnightStrikeFire(cornerRT, 90f, strikeWeight, new Vector2(1f, 0f)));
            boss.Rotate(180f, 0.25f);
            yield return new WaitForSeconds(rotateCostTime);
            StartCoroutine(IFireByLineEX(mBomberIronBall, cornerFireRT, cornerFireLT, longNum, true));
            if (MyGame.difficultyValue >= 2)
            {
                StartCoroutine(IFireByLineEX(mBomberIronBall, cornerFireRT, cornerFireLT, longNum, true,0.5f,1.5f));
            }
            yield return new WaitForSeconds(KnightStrikeFire(cornerLT, 180f, strikeWeight, new Vector2(0f, 3f)));
            boss.Rotate(270f, 0.25f);
            yield return new WaitForSeconds(rotateCostTime);

            StartCoroutine(IFireByLineEX(mBomberIronBall, cornerFireLT, cornerFireLB, shortNum, true,0.5f,1.5f));
            if (MyGame.difficultyValue >= 2)
            {
                StartCoroutine(IFireByLineEX(mBomberIronBall, cornerFireLT, cornerFireLB, shortNum, true));
            }

            yield return new WaitForSeconds(KnightStrikeFire(cornerLB, 270f, strikeWeight, new Vector2(-1f, 0f)));
            boss.Rotate(0f, 0.25f);
            yield return new WaitForSeconds(rotateCostTime);

            boss.MoveTo(this.knightLeftInScenePos, 0.25f, true, 2f);
            SoundManager.m.StopLoopAudio("battle_horseStep");
            ShakeManager.LoopShakeOff();
            yield return new WaitForSeconds(0.25f);
            boss.ResetSpriteColor();
        }
        else
        {
            // Mirror branch for a boss that is not face-flipped, lapping the other way with
            // negative angles.
            boss.FaceToTarget(cornerLB, false);
            yield return new WaitForSeconds(KnightStrikeEX(cornerLB, 2f, mBomberKnightStrikeChariot));
            StartCoroutine(IFireByLineEX(mBomberIronBall, horizonBotRight, horizonBotLeft, longNum, false));
            if (MyGame.difficultyValue >= 2)
            {
                StartCoroutine(IFireByLineEX(mBomberIronBall, horizonBotRight, horizonBotLeft, longNum, false,0.5f,1.5f));
            }
            boss.Rotate(-90f, 0.25f);
            yield return new WaitForSeconds(rotateCostTime);
            SoundManager.m.PlayLoopAudio("battle_horseStep", -1f, 1f, -1);
            ShakeManager.LoopShakeSet(0.5f, 10f, 0.5f);
            ShakeManager.LoopShakeOn(true);
            StartCoroutine(IFireByLineEX(mBomberIronBall, cornerFireLB, cornerFireLT, shortNum, false));
            if (MyGame.difficultyValue >= 2)
            {
                StartCoroutine(IFireByLineEX(mBomberIronBall, cornerFireLB, cornerFireLT, shortNum, false,0.5f,1.5f));
            }

            yield return new WaitForSeconds(KnightStrikeFire(cornerLT, -90f, strikeWeight, new Vector2(-1f, 0f)));
            boss.Rotate(-180f, 0.25f);
            yield return new WaitForSeconds(rotateCostTime);
            StartCoroutine(IFireByLineEX(mBomberIronBall, cornerFireLT, cornerFireRT, longNum, false));
            if (MyGame.difficultyValue >= 2)
            {
                StartCoroutine(IFireByLineEX(mBomberIronBall, cornerFireLT, cornerFireRT, longNum, false,0.5f,1.5f));
            }
            yield return new WaitForSeconds(KnightStrikeFire(cornerRT, -180f, strikeWeight, new Vector2(0f, 3f)));
            boss.Rotate(-270f, 0.25f);
            yield return new WaitForSeconds(rotateCostTime);
            StartCoroutine(IFireByLineEX(mBomberIronBall, cornerFireRT, cornerFireRB, shortNum, false));
            if (MyGame.difficultyValue >= 2)
            {
                StartCoroutine(IFireByLineEX(mBomberIronBall, cornerFireRT, cornerFireRB, shortNum, false,0.5f,1.5f));
            }

            yield return new WaitForSeconds(KnightStrikeFire(cornerRB, -270f, strikeWeight, new Vector2(1f, 0f)));
            boss.Rotate(0f, 0.25f);
            yield return new WaitForSeconds(rotateCostTime);

            boss.MoveTo(this.knightRightInScenePos, 0.25f, true, 2f);
            SoundManager.m.StopLoopAudio("battle_horseStep");
            ShakeManager.LoopShakeOff();
            yield return new WaitForSeconds(0.25f);
            boss.ResetSpriteColor();
        }
        yield return new WaitForSeconds(2.5f);
        boss.isLockNewAction = false;
        yield return null;
    }
    /// <summary>
    /// Straightens the boss and moves it to (-12, 0) over 1.5 seconds, waiting 2 seconds so the
    /// move has finished before the facing is set.
    /// </summary>
    protected override IEnumerator IAttackMode_09()
    {
        boss.Rotate(0f,0.5f);
        yield return new WaitForSeconds(0.5f);
        boss.FaceToTarget(knightFirePos, false);
        boss.MoveTo(knightFirePos, 1.5f, true, 2f);
        yield return new WaitForSeconds(2f);
        boss.FlipFace(true, false);
        boss.TriggerActionTip(true,0);
        boss.isLockNewAction = false;
        yield return null;
    }
    /// <summary>
    /// Spear barrage in growing volleys of 1, 2 and 3 throws, each 0.5 seconds apart. Pauses
    /// between volleys are 1 second on difficulty 2 and 2.5 otherwise. A final run of 9 throws
    /// follows with a shrinking gap.
    /// </summary>
    protected override IEnumerator IAttackMode_10()
    {

        for (int i = 0; i < 1; i++)
        {
            StartCoroutine(IKnightThrowSpear(1));
            yield return new WaitForSeconds(0.5f);
        }
        if (MyGame.difficultyValue >= 2)
        {
            yield return new WaitForSeconds(1f);
        }
        else
        {
            yield return new WaitForSeconds(2.5f);
        }
        for (int i = 0; i < 2; i++)
        {
            StartCoroutine(IKnightThrowSpear(1));
            yield return new WaitForSeconds(0.5f);
        }
        if (MyGame.difficultyValue >= 2)
        {
            yield return new WaitForSeconds(1f);
        }
        else
        {
            yield return new WaitForSeconds(2.5f);
        }

        for (int i = 0; i < 3; i++)
        {
            StartCoroutine(IKnightThrowSpear(1));
            yield return new WaitForSeconds(0.5f);
        }
        if (MyGame.difficultyValue >= 2)
        {
            yield return new WaitForSeconds(1f);
        }
        else
        {
            yield return new WaitForSeconds(2.5f);
        }

        float cd = 1f;
        // The gap drops by 0.1 before each wait: 0.9, 0.8, 0.7, 0.6, 0.5, and from the sixth throw
        // the 0.45 floor, so the last four gaps are 0.45 seconds.
        for (int i = 0; i < 9; i++)
        {
            StartCoroutine(IKnightThrowSpear(1));
            cd -= 0.1f;
            if (cd < 0.45f)
            {
                cd = 0.45f;
            }
            yield return new WaitForSeconds(cd);
        }
        yield return new WaitForSeconds(2.5f);
        boss.isLockNewAction = false;
        yield return null;
    }
    #endregion

    #region 调度用内部方法
    /// <summary>
    /// 用于发射一个直线由点a到点的攻击
    /// </summary>
    /// <returns></returns>
    /// <param name="bulletName">炸弹名称</param>
    /// <param name="startPos">发射起点</param>
    /// <param name="endPos">发射终点</param>
    /// <param name="bulletNum">分段切片数量</param>
    /// <param name="isReverse">是否逆时针发射</param>
    IEnumerator IFireByLine(string bulletName, Vector2 startPos, Vector2 endPos, int bulletNum, bool isReverse,float offsetScale =0f)
    {

        // Splits the line into bulletNum equal cuts and fires bulletNum + 1 balls, the first one
        // cut past startPos. For example, horizonBotLeft to horizonBotRight with 6 gives dis = 35
        // and cut of about 5.83, with balls from x of about -11.67 onward, the last one one cut
        // beyond endPos. offsetScale shifts every ball along the line by that fraction of a cut.
        float dis = Vector2.Distance(startPos, endPos);

        float cut = (dis / bulletNum);

        Vector2 lineDir = endPos - startPos;
        lineDir = lineDir.normalized;
        // The perpendicular of the line direction, chosen by isReverse, gives the fire angle
        // shared by every ball on the line.
        Vector2 hDir = AngleTool.GetVerticalDir(lineDir, isReverse);
        float fireAngle = AngleTool.dir2DtoAngleZFlip(hDir);
        for (int i = 0; i < (bulletNum + 1); i++)
        {
            // Fires one ball per frame-sized wait, so the line appears in quick succession rather
            // than all at once.
            yield return MyHash.waitMiniSce;
            // Even-indexed balls get the arguments 5 and 10, odd-indexed ones 4 and 12, so
            // neighbouring balls differ.
            m.FireAdvanced(mBomberIronBall, "Advance", "", startPos + lineDir * cut * (i + 1) + offsetScale * lineDir * cut, fireAngle, 1, 0f, i % 2 == 0 ? 5f : 4f, i % 2 == 0 ? 10f : 12f, 4);
        }
    }

    //击剑表演
    IEnumerator IKnightThrowSpear(int num)
    {
        for (int i = 0; i < num; i++)
        {
            // Each throw shows the aim animation, waits 1 second, aims at the player, fires a scan
            // line and the spear along the same angle, then shakes 0.55 seconds later, so one
            // throw lasts 1.55 seconds.
            m.FireAdvanced(mBomberKnightSpearAimPerformance, "Advance", null, this.boss.transform.position, 0f, 1, 0f, 0f, 0.5f);

            yield return new WaitForSeconds(1f);
            // The aim is taken after the 1 second wait, so it uses the player's position at that
            // moment.
            float angle = AngleTool.dir2DtoAngleZFlip(m.AimPlayerDir(this.boss.transform.position, 75f, 7f));
            m.FireAdvanced(mBomberScanStrikeFast, "Advance", null, this.boss.transform.position, angle, 1, 0f, 0f, 0.5f);

            m.FireBase(mBomberKnightSpearAimFast, this.boss.transform.position, angle, 1, 0, 35f, 4f, 0);

            yield return new WaitForSeconds(0.5f);
            yield return new WaitForSeconds(0.05f);
            ShakeManager.OneShotNew();
        }
    }

    /// <summary>
    /// Moves back to the in-scene point on the side the boss faces, over 1 second, and holds the
    /// coroutine for 2 seconds.
    /// </summary>
    IEnumerator IKnightStrikeInScene()
    {
        boss.DoAction();
        if (boss.isFaceFlip)
        {
            boss.MoveTo(knightLeftInScenePos, 1f, true, 2f);
        }
        else
        {
            boss.MoveTo(knightRightInScenePos, 1f, true,2f);
        }
        yield return new WaitForSeconds(2f);
    }

    /// <summary>
    /// Returns how long the caller must wait before acting. The value is 0 unless a break has set
    /// checkReset; the flag is cleared on first use. It is also 0 when the boss is already upright
    /// (z angle within 1 degree of 0), at or below y -3 (knightRightPos.y + 1), and inside the
    /// camera limits.
    /// </summary>
    float CancelFourConner()
    {
        if (!checkReset) { return 0f; }
        checkReset = false;
        Debug.Log("________::" + boss.transform.rotation.z + "  " + boss.transform.position.y);
        if (boss.transform.eulerAngles.z >= -1f && boss.transform.eulerAngles.z <= 1f
            && boss.transform.position.y <= this.knightRightPos.y + 1f
            && !MyGame.m.cameraFollow.CheckOverLimitOutside(boss.transform.position))
        {
            return 0f;
        }

        StartCoroutine(ICancelFourConner());
        // ICancelFourConner takes about 2 + 2 + one short wait + 1 seconds, so 5.5 covers it with
        // a margin.
        return 5f + 0.5f;
    }

    IEnumerator ICancelFourConner()
    {
       
        // An active energy spawner is switched off during the reposition and switched back on at
        // the end; an inactive one is left off.
        bool autoMode = false;
        if (boss.CheckAutoEnergyActive())
        {
            autoMode = true;
            boss.AutoCreateEnergySetting(false, 1, -1f, 0.1f, 0.1f, 0.9f, 0.9f, null);
        }

        boss.Hide(2f);
        yield return new WaitForSeconds(2f);

        // Hidden over 2 seconds, the boss rises straight up to y 18 and is straightened there,
        // then teleported to the right off-screen point and driven in to (12, -4).
        boss.MoveTo(new Vector2(transform.position.x, 18f), 2f, true, 2f,true);
        yield return new WaitForSeconds(2f);
        boss.Rotate(0f, 0.1f);
        yield return MyHash.waitMiniSce;

        boss.TelepleTo(this.knightRightPos);
        boss.Show(1f);
        boss.FlipFace(false, false);
        boss.MoveTo(this.knightRightInScenePos, 1f, true,2f);
        yield return new WaitForSeconds(1f);

        if (autoMode)
        {
            boss.AutoCreateEnergySetting(true, 1, -1f, 0.1f, 0.1f, 0.9f, 0.9f, null);
        }
    }
    /// <summary>
    /// Starts a move to strikePos taking distance times speedWeight seconds and returns that time
    /// for the caller to wait on. The strike bomber is fired at the boss's position at call time
    /// plus adjustPos, with the facing choosing the normal or reverse variant.
    /// </summary>
    float KnightStrikeFire(Vector2 strikePos, float fireAngle, float speedWeight, Vector2 adjustPos)
    {
        float costTime = Vector2.Distance(transform.position, strikePos) * speedWeight;
        boss.MoveTo(strikePos, costTime, true, 2f);
        if (boss.isFaceFlip)
        {
            m.FireAdvanced(mBomberKnightStrikeChariotImmediate, "Advance", null, this.boss.transform.position + (Vector3)adjustPos, fireAngle, 1, 0f, 28f, 3f);
        }
        else
        {
            m.FireAdvanced(mBomberKnightStrikeChariotReverseImmediate, "Advance", null, this.boss.transform.position + (Vector3)adjustPos, fireAngle, 1, 0f, 28f, 3f, 0, 1);
        }
        return costTime;
    }

    /// <summary>
    /// Full-screen charge: a 2 second warning, then red tint and a move to the off-screen point
    /// ahead at 20 units per second. After 2 more seconds the tint is cleared and the facing is
    /// flipped for the return.
    /// </summary>
    IEnumerator IKnightStrike()
    {

        boss.TriggerActionTip(false, 0);
        boss.FlyPerformer(false);
        if (boss.isFaceFlip)
        {
            m.FireBase(mBomberKnightStrikeChariot, this.boss.transform.position, 0f, 1, 0f, 28f, 2f, 0, 1);
        }
        else
        {
            m.FireBase(mBomberKnightStrikeChariot, this.boss.transform.position, 180f, 1, 0f, 28f, 2f, 0, 1, 1);
        }
        SoundManager.m.PlayLoopAudio("bullet_ironPreStrike",duration:2f,randomID:-1, isFliter:false);

        yield return new WaitForSeconds(2f);
        boss.SetSpriteColor(GameCommonColor.standRed);
        boss.DoAction();
        ShakeManager.KnightStrikeShake();
        SoundManager.m.PlayLoopAudio("battle_horseStep",duration:2f, speed:2f, randomID:-1, false);

        bool toFlip = false;
        if (boss.isFaceFlip)
        {
            // Travel time is distance over 20; from (-12, -4) to (24, -4) it is 36 / 20 = 1.8
            // seconds, inside the 2 second wait that follows.
            float len = Vector2.Distance(transform.position, knightRightPos);
            boss.MoveTo(knightRightPos, len / 20f, true, 2f);
            toFlip = false;
        }
        else
        {
            float len = Vector2.Distance(transform.position, knightLeftPos);
            boss.MoveTo(knightLeftPos, len / 20f, true, 2f);
            toFlip = true;
        }

        yield return new WaitForSeconds(2f);
        boss.ResetSpriteColor();
        boss.FlipFace(toFlip, false);
    }

    //扩展
    float KnightStrikeEX(Vector2 targetPos,float tipTime=2f,string bomberName= mBomberKnightStrikeChariot)
    {
        boss.TriggerActionTip(false, 0);
        boss.FlyPerformer(false);
        if (boss.isFaceFlip)
        {
            m.FireBase(bomberName, this.boss.transform.position, 0f, 1, 0f, 28f, 2f, 0, 1);
        }
        else
        {
            m.FireBase(bomberName, this.boss.transform.position, 180f, 1, 0f, 28f, 2f, 0, 1, 1);
        }
        SoundManager.m.PlayLoopAudio("bullet_ironPreStrike",duration:tipTime,randomID:-1, isFliter:false);
        float costTime = Vector2.Distance((Vector2)transform.position, targetPos) / 20f;
        StartCoroutine(IKnightStrikeEX(targetPos, costTime, tipTime));
        return costTime + tipTime;
    }

    /// <summary>
    /// Waits out the tip, then starts the shake, hoof audio, red tint and the move together. The
    /// tint stays until the caller calls ResetSpriteColor.
    /// </summary>
    IEnumerator IKnightStrikeEX(Vector2 targetPos, float costTime, float tipTime)
    {
        yield return new WaitForSeconds(tipTime);
        ShakeManager.KnightStrikeShake();

        SoundManager.m.PlayLoopAudio("battle_horseStep",duration:costTime, speed:2f, randomID:-1, false);

        boss.DoAction();
        boss.SetSpriteColor(GameCommonColor.standRed);
        if (boss.isFaceFlip)
        {
            boss.MoveTo(targetPos, costTime, true, 2f);
        }
        else
        {
            boss.MoveTo(targetPos, costTime,true, 2f);
        }
    }

    #endregion

    #endregion
}
