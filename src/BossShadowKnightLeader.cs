/*
 * Drives one boss's attack patterns as Unity coroutines, built on BossBehavie. SetBehavie must run
 * first: it stores the BossMain and fills the edge-point tables that the lance, arrow and spear
 * volleys index into. The IAttackMode_ overrides chain timed waits, strikes, core bursts and word
 * spawns, and every one of them ends by setting boss.isLockNewAction to false. Shared state links
 * the pieces: floor selects a row in floorHeights, OnBreaking sets checkReset and ReturnFirstPos
 * consumes it, and the bomber lists decide whether CustomUpdate keeps boss.isDramaNoHurt raised.
 * CustomUpdate also switches the boss's automatic energy creation on or off to match
 * currentEnergies.
 */
using DG.Tweening;
using FinalSTART;
using MyTool;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;


/// <summary>
/// Strike coroutines treat boss.isFaceFlip == true as a run to the right (x 14 or 26) and false as
/// a run to the left, and they set the facing for the return run once they finish.
/// </summary>
public class BossShadowKnightLeader : BossBehavie, IBossBehavie
{
    private bool isKnightFaceRight;
    /// <summary>
    /// Row index into floorHeights, 0 (y -3.75) or 1 (y 6). SwitchFloor toggles it and
    /// IReturnFirstPos resets it to 0. On floor 1 the strike coroutines pass knightStrikeBig, and
    /// on floor 0 they pass knightStrikeBigPartCut.
    /// </summary>
    private int floor = 0;
    /// <summary>
    /// True from the start of ISkillCreateWord until its last word has been passed on, including
    /// the optional 10 s wait.
    /// </summary>
    private bool isCreating;

    /// <summary>
    /// ISkillCreateWord keeps spawns named mWord_No_CanKill in currentBombers and every other word
    /// name in currentOthersBombers, so this exact value is what separates the two lists.
    /// </summary>
    private const string mWord_No_CanKill = "mWord_No_CanKill";
    private const string mWord_A00 = "mWord_A00";
    private const string mWord_A01 = "mWord_A01";
    private const string mWord_A02 = "mWord_A02";

    /// <summary>
    /// ISpearFormation, FireRect and the normal DoubleLancer pairs use the plain spear name.
    /// ILancerFly and the isCanKill pairs of DoubleLancer use the CanKill name.
    /// </summary>
    private const string mKnightSpearBomberLeader = "mKnightSpearBomberLeader";
    private const string mKnightSpearBomberLeaderCanKill = "mKnightSpearBomberLeaderCanKill";
    private const string mKnightSquareCoreBomber = "mKnightSquareCoreBomber";


    private const string mBomberNone = "mBomberNone";
    /// <summary>
    /// The strike coroutines pass one of these two as the third argument to m.FireAdvanced, chosen
    /// by floor.
    /// </summary>
    private const string knightStrikeBig = "knightStrikeBig";
    private const string knightStrikeBigPartCut = "knightStrikeBigPartCut";
    /// <summary>
    /// The field names and string values differ here, for example mBomberKnightStrikeBig holds
    /// "mBomberKnightLeaderStrike", so look up assets by the value and not the name.
    /// </summary>
    private const string mBomberKnightStrikeBig = "mBomberKnightLeaderStrike";
    private const string mBomberKnightStrikeFastBig = "mBomberKnightStrikeLeaderFast";
    private const string mBomberKnightStrikeLeaderFast_forScan = "mBomberKnightStrikeLeaderFast_forScan";

    /// <summary>
    /// The wall entity created eight times by IAttackMode_continueBattle and IAttackMode_00, each
    /// created wall kept in tempWallRects.
    /// </summary>
    private const string mSafetyPixelKillRectWallSmall = "mSafetyPixelKillRectWallSmall";
    private const string mSafetyPixelKillRectSmall = "mSafetyPixelKillRectSmall";
    private const string bgBossSecurityKnightLeader = "bgBossSecurityKnightLeader";
    /// <summary>
    /// SwitchFloor passes this at x knightLeftWarning or knightRightWarning, one unit below the new
    /// floor height, unless noTip is set.
    /// </summary>
    private const string mBomberKnightWarningLeader = "mBomberKnightWarningLeader";
    /// <summary>
    /// ISkillLancerMaze passes these two as a pair for every y value, placed above and below that
    /// y.
    /// </summary>
    private const string mBomberLancerMazeTop = "mBomberLancerMazeTop";
    private const string mBomberLancerMazeBot = "mBomberLancerMazeBot";

    private const string bgStar = "bgStar";

    /// <summary>
    /// Origin of the 9 by 5 posArrary grid, stepped by wSpace and hSpace (4), so the grid spans x
    /// -16..16 and y -8..8. The two wall rows also take their x start from connerLT.x.
    /// </summary>
    private Vector2 connerLT = new Vector2(-16, -8);

    /// <summary>
    /// End points of the normal strikes (x ±14). The strikes replace y with floorHeights[floor],
    /// but IReturnFirstPos moves to knightRightPos as is, which is floor 0's height.
    /// </summary>
    private Vector2 knightLeftPos = new Vector2(-14f, -3.75f);
    private Vector2 knightRightPos = new Vector2(14, -3.75f);

    /// <summary>
    /// Run targets for IKnightStrikeOver at x ±26, beyond the ±14 strike ends. SwitchFloor then
    /// teleports to one of these x values at the new floor's height.
    /// </summary>
    private Vector2 knightLeftOverPos = new Vector2(-26, -3.75f);
    private Vector2 knightRightOverPos = new Vector2(26, -3.75f);

    /// <summary>
    /// Row-end targets at x ±12 for IAttackMode_07's scan strikes and the spots that IAttackMode_08
    /// snaps to.
    /// </summary>
    private Vector2 knightLeftInScenePos = new Vector2(-12f, -3.75f);
    private Vector2 knightRightInScenePos = new Vector2(12f, -3.75f);

    private float[] boomHeights = new[] { -5f, 5f };
    private float[] bulletHorzionY = new[] { -10f, 2.5f };
    /// <summary>
    /// Heights of the two rows the knight runs on, indexed by floor; ReturnFirstPos also checks
    /// both rows for an already-home boss.
    /// </summary>
    private float[] floorHeights = new[] { -3.75f, 6f };

    /// <summary>
    /// x values for the floor-switch warning, one unit inside the ±14 strike ends.
    /// </summary>
    private float knightLeftWarning = -13f;
    private float knightRightWarning = 13f;

    private const string mBomberStrikeScanLeader = "mBomberStrikeScanLeader";

    /// <summary>
    /// Live mWord_No_CanKill spawns. While any entry reports isDead == false, CustomUpdate keeps
    /// boss.isDramaNoHurt true.
    /// </summary>
    List<Bomber> currentBombers = new List<Bomber>();
    /// <summary>
    /// Every other word spawn from the last ISkillCreateWord. The next call passes any still alive
    /// to DashKillCustom and then empties the list.
    /// </summary>
    List<Bomber> currentOthersBombers = new List<Bomber>();

    private Rect wordRect = new Rect(-18, -11, 18, 11);


    string[] s = new[] { mWord_No_CanKill, mWord_A00, mWord_A01, mWord_A02 };

    /// <summary>
    /// Grid for word placement, 4 rows by 4 columns, filled by ISkillCreateWord. Word i goes to
    /// entry i.
    /// </summary>
    List<Vector2> wordPosArray = new List<Vector2>();
    /// <summary>
    /// Four rows at x -12 (and x 12 in the right list) with y -3, 0.5, 4 and 7.5, from posFix + 1 +
    /// i * 3.5 with posFix = -4. IAttackMode_07 steps along them by index.
    /// </summary>
    List<Vector2> skyStrikeLeftPos = new List<Vector2>();
    List<Vector2> skyStrikeRightPos = new List<Vector2>();

    /// <summary>
    /// Column and row spacing of posArrary, so neighbouring grid points are 4 units apart.
    /// </summary>
    private float wSpace = 4f;
    private float hSpace = 4f;
    /// <summary>
    /// Set by OnBreaking and cleared by ReturnFirstPos, so the knight repositions at most once per
    /// break.
    /// </summary>
    bool checkReset;

    /// <summary>
    /// CustomUpdate checks this list: when every entry compares equal to null, auto energy is
    /// switched on, otherwise it is switched off.
    /// </summary>
    List<Energy> currentEnergies = new List<Energy>();
    /// <summary>
    /// Walls created by IAttackMode_continueBattle and IAttackMode_00 are appended here after their
    /// ActionOn(2f) call.
    /// </summary>
    List<PermanentObject> tempWallRects = new List<PermanentObject>();
    List<PermanentObject> dangerousRects = new List<PermanentObject>();

    /// <summary>
    /// Point set passed to boss.AutoCreateEnergySetting whenever CustomUpdate or IAttackMode_00
    /// switches auto energy on with an explicit list.
    /// </summary>
    private Vector2[] allowArray01 = new[]
    {
        new Vector2(-8f, -6f),
        new Vector2(-8f, 6f),

        new Vector2(0f, -6f),
        new Vector2(0f, 6f),

        new Vector2(8f, -6f),
        new Vector2(-8f, 6f)
    };

    private Vector2[] allowArray02 = new[]
    {
        new Vector2(6f, -3f),
        new Vector2(6f, 3f),

        new Vector2(6f, 0f),

        new Vector2(-7f, 3f),
        new Vector2(-7f, -3f),

        new Vector2(-7f, 0f)
    };

    private Vector2[] allowArray03 = new[]
    {
        new Vector2(0f, -6f),
        new Vector2(8f, -6f)
    };

    #region LeftAndRightSideArrary
    /// <summary>
    /// 20 points at x -19 with y from -9.5 to 9.5, one unit apart. Entries i and i + 10 are exactly
    /// 10 units apart vertically, which DoubleLancer relies on.
    /// </summary>
    Vector2[] leftSideArrary;

    /// <summary>
    /// Same 20 heights as leftSideArrary but at x 24.
    /// </summary>
    Vector2[] rightSideArrary;

    /// <summary>
    /// 36 points along y 9.5 with x from -24 to 28.5 in 1.5 steps; ArrowFormation indices must be
    /// below 36.
    /// </summary>
    Vector2[] topSideArrary;

    Vector2[] downSideArrary;
    #endregion


    int[] energyDefautArray;
    string[] actions;
    /// <summary>
    /// 45 grid points from SetBehavie, where index i * 5 + j holds column i and row j.
    /// </summary>
    Vector2[] posArrary;

    /// <summary>
    /// Last value returned by DontRepeat, used to push the next pick off the same number.
    /// </summary>
    int currentRandomNumber;
    /// <summary>
    /// Mirrors the last on/off value CustomUpdate sent to AutoCreateEnergySetting, so the setting
    /// is only resent when the state changes. OnBreaking resets it to false.
    /// </summary>
    bool currentEnergyAuto;

    private int arrowAainTimes;
    private float clearPlayerEnergyCount;
    private float clearPlayerEnergyTime = 15f;

    /// <summary>
    /// Stores the BossMain and builds every point table once, then returns this so the caller can
    /// keep the IBossBehavie. Running it twice would append a second set of points to the two
    /// skyStrike lists.
    /// </summary>
    public IBossBehavie SetBehavie(BossMain bossMain)
    {
        boss = bossMain;

        float posFix = -4f;




        for (int i = 0; i < 4; i++)
        {
            skyStrikeLeftPos.Add(new Vector2(-12f, posFix + 1f + i * 3.5f));
        }
        for (int i = 0; i < 4; i++)
        {
            skyStrikeRightPos.Add(new Vector2(12f, posFix + 1f + i * 3.5f));
        }


        #region LeftAndRightSideArrary
        // One scratch list builds all three edge arrays. ToArray copies the current contents, so
        // the Clear before the next loop leaves the stored array intact.
        List<Vector2> v2List = new List<Vector2>();
        for (int i = 0; i < 20; i++)
        {
            float oneSpace = 1f;
            v2List.Add(new Vector2(-19f, -9.5f + oneSpace * i));
        }
        leftSideArrary = v2List.ToArray();
        v2List.Clear();

        for (int i = 0; i < 20; i++)
        {
            float oneSpace = 1f;
            // 19 + 5 puts the right column at x 24, five units further out than the left column's
            // mirror position.
            v2List.Add(new Vector2(19f + 5f, -9.5f + oneSpace * i));
        }
        rightSideArrary = v2List.ToArray();
        v2List.Clear();


        
        for (int i = 0; i < 36; i++)
        {
            float oneSpace = 1.5f;
            v2List.Add(new Vector2(-24f + oneSpace*i, 9.5f));
        }
        topSideArrary = v2List.ToArray();
        #endregion


        energyDefautArray = new[] { 0, 4, 6, 8, 20, 24, 36, 38, 40, 44 , 10 , 30 };

        // Worked case: i = 2, j = 3 lands at index 13 with position (-16 + 8, -8 + 12) = (-8, 4).
        posArrary = new Vector2[45];
        int pix = 9;
        int piy = 5;
        for (int i = 0; i < pix; i++)
        {
            for (int j = 0; j < piy; j++)
            {
                this.posArrary[(i * piy) + j] = new Vector2
                   (
                   this.connerLT.x + (i * this.wSpace),
                   this.connerLT.y + (j * this.hSpace)
                   );
            }
        }
        return this;
    }

    /// <summary>
    /// Syncs two flags with the live objects. Auto energy goes on only once every tracked energy
    /// compares equal to null, and goes off when some remain or the list is empty.
    /// boss.isDramaNoHurt is recomputed from scratch on each call.
    /// </summary>
    public void CustomUpdate()
    {
        if (this.currentEnergies.Count > 0)
        {
            int destroyCount = 0;

            foreach (var item in currentEnergies)
            {
                if (item == null)
                {
                    destroyCount++;
                }
            }


            // The count of nulls can only reach Count when all entries are null. With 3 entries, 3
            // nulls switches auto energy on and 2 nulls switches it off.
            if (destroyCount >= this.currentEnergies.Count)
            {
                if (currentEnergyAuto == false)
                {
                    currentEnergyAuto = true;
                    boss.AutoCreateEnergySetting(true, 1, -1, 0.1f, 0.1f, 0.9f, 0.9f, allowArray01);
                }
            }
            else
            {
                if (currentEnergyAuto == true)
                {
                    currentEnergyAuto = false;
                    boss.AutoCreateEnergySetting(false, 1, -1, 0.1f, 0.1f, 0.9f, 0.9f);
                    Debug.Log("被關掉了 ?");
                }
            }


        }
        else
        {
            // With no tracked energies at all, auto creation is forced off rather than on.
            if (currentEnergyAuto == true)
            {
                currentEnergyAuto = false;
                boss.AutoCreateEnergySetting(false, 1, -1, 0.1f, 0.1f, 0.9f, 0.9f);
                Debug.Log("被關掉了 ?"); 

            }
        }

        // Reset first so the flag drops as soon as neither condition below holds. It is raised
        // while any word in currentBombers is alive, or while killToWin is not null.
        boss.isDramaNoHurt = false;
        if (this.currentBombers.Count > 0)
        {
            foreach (var item in currentBombers)
            {
                if (item.isDead == false)
                {
                    boss.isDramaNoHurt = true;
                }
            }
        }

        if (this.killToWin != null)
        {
            boss.isDramaNoHurt = true;
        }
    }

    /// <summary>
    /// Stops auto energy unless the base class's dontClearOnBreaking is set, halts the boss's
    /// action and movement, and marks checkReset so the next attack mode's ReturnFirstPos sends the
    /// knight home. The base OnBreaking runs last, after this state is reset.
    /// </summary>
    public override void OnBreaking()
    {
        Debug.Log("OnBreaking");

        if (dontClearOnBreaking == false)
        {
            currentEnergyAuto = false;
            boss.AutoCreateEnergySetting(false, 1, -1, 0.1f, 0.1f, 0.9f, 0.9f);
        }

        boss.CancelAction();
        boss.MoveEnd();
        boss.KillMove();
        boss.FlipFace(boss.isFaceFlip, false);
        isStrikeing = false;

        checkReset = true;

        // Only in process 9 is the stand's hp refilled to hpMax here.
        if (boss.currentProcess == 9)
        {
            MyGame.m.stand.hp = MyGame.m.stand.hpMax;
        }

        base.OnBreaking();
    }

    /// <summary>
    /// Picks an index that differs from the last one returned and records it. Example: last 2,
    /// input 2 and max 3 gives 3, which wraps to 0. Only one maxLimit is subtracted, so inputs from
    /// 2 * maxLimit up come back still out of range.
    /// </summary>
    private int DontRepeat(int currentValue, int maxLimit)
    {
        //鎖住重複值
        if (currentValue == currentRandomNumber)
        {
            currentValue++;
        }

        if (currentValue >= maxLimit)
        {
            currentValue -= maxLimit;
        }

        currentRandomNumber = currentValue;
        return currentValue;

    }

    /// <summary>
    /// Wraps by one period in either direction: 10 with max 10 gives 0, and -1 gives 9. Values
    /// beyond one period, such as -11, stay out of range.
    /// </summary>
    private int ArrayIndexCircle(int value, int maxLimit)
    {
        if (value >= maxLimit)
        {
            value -= maxLimit;
        }
        else if (value < 0)
        {
            value = maxLimit + value;
        }

        return value;

    }

    /// <summary>
    /// Adds no filtering of its own and returns the base decision unchanged.
    /// </summary>
    protected override bool FilterTriggerCoroutine(int boxIndex, int pureIndex)
    {
        return base.FilterTriggerCoroutine(boxIndex, pureIndex);
    }

    #region 一發射彈

    /// <summary>
    /// Shuffles the given indices into topSideArrary and passes one point to m.FireBase every 0.02
    /// s. ToArray hands the shuffle a copy, so the caller's array keeps its order. Indices must lie
    /// in 0..35.
    /// </summary>
    IEnumerator ArrowFormation(int[] indexArray)
    {
        int[] shffuleIndex = m.ShuffleIntList(indexArray.ToArray());
        foreach (int index in shffuleIndex)
        {
            yield return new WaitForSeconds(0.02f);

            m.FireBase(mKnightSquareCoreBomber,
           topSideArrary[index],
           240f,
           1,
           0f,
           6f,
           8f, 0, 0, 0);
        }

    }
    /// <summary>
    /// Like ArrowFormation but on the side columns, with indices in 0..19. The right column passes
    /// 180 and 1, 1 where the left passes 0 and 0, 0, the same pairing ILancerPlan uses for angle
    /// and flip.
    /// </summary>
    IEnumerator ISpearFormation(int[] indexArray, bool isRight)
    {
        int[] shffuleIndex = m.ShuffleIntList(indexArray.ToArray());
        if (isRight)
        {

            foreach (int index in shffuleIndex)
            {
                yield return new WaitForSeconds(0.02f);

                m.FireBase(mKnightSpearBomberLeader,
                rightSideArrary[index],
                180f,
                1,
                0f,
                8f,
                8f, 0, 1, 1);
            }
        }
        else
        {

            foreach (int index in shffuleIndex)
            {
                yield return new WaitForSeconds(0.02f);

                m.FireBase(mKnightSpearBomberLeader,
                leftSideArrary[index],
                0f,
                1,
                0f,
                8f,
                8f, 0, 0, 0);
            }
        }
    }
    /// <summary>
    /// True while a strike coroutine is running. Each strike clears it at its end and OnBreaking
    /// clears it as well.
    /// </summary>
    bool isStrikeing;
    /// <summary>
    /// Shows the tip, passes a strike to m.FireAdvanced from the boss position, and after a 2 s
    /// wind-up hides the boss and moves it to the far strike end on the current floor. After 1 s it
    /// flips and shows the boss again. The move time is distance / 30: from x 14 to -14 on one row
    /// that is 28 / 30 ≈ 0.93 s, which fits inside the 1 s wait before the flip.
    /// </summary>
    IEnumerator IKnightStrike()
    {

        isStrikeing = true;

        boss.TriggerActionTip(false, 0, 1f);
        Vector2 leftDown = Vector2.zero;

        string targetObj = knightStrikeBigPartCut;
        if (floor == 1)
        {
            targetObj = knightStrikeBig;
        }

        // A flipped face passes 0 with trailing 0, 0 and heads for the right end. An unflipped
        // face passes 180 with 1, 0 and heads for the left end.
        if (boss.isFaceFlip)
        {
            m.FireAdvanced(mBomberKnightStrikeBig, "Advance", targetObj, (Vector2)boss.transform.position + leftDown, 0, 1, 0, 28, 2, 4, 0, 0);
        }
        else
        {
            m.FireAdvanced(mBomberKnightStrikeBig, "Advance", targetObj, (Vector2)boss.transform.position + leftDown, 180, 1, 0, 28, 2, 4, 1, 0);
        }
        yield return new WaitForSeconds(2f);

        SoundManager.m.PlayLoopAudio(Sound.battle_horseStep.ToString(), duration: -1f);


        ShakeManager.KnightStrikeShakeShort();
        boss.DoAction(1f);
        boss.Hide(4);
        bool toFlip = false;

        if (boss.isFaceFlip)
        {
            Vector2 toPos = new Vector2(knightRightPos.x, floorHeights[floor]);
            float dis = Vector2.Distance(transform.position, toPos);
            boss.MoveTo(toPos, dis / 30f);
            toFlip = false;
        }
        else
        {
            Vector2 toPos = new Vector2(knightLeftPos.x, floorHeights[floor]);
            float dis = Vector2.Distance(transform.position, toPos);
            boss.MoveTo(toPos, dis / 30f);
            toFlip = true;
        }

        yield return new WaitForSeconds(1f);

        boss.FlipFace(toFlip, false);
        boss.Show(4);
        isStrikeing = false;
        SoundManager.m.StopLoopAudio(Sound.battle_horseStep.ToString());

    }

    /// <summary>
    /// Same wind-up as IKnightStrike, but the run goes past the arena to x ±26 and is followed by
    /// SwitchFloor. Example: from 14 to -26 is 40 units, so the move takes 40 / 30 ≈ 1.33 s, inside
    /// the 2 s wait. The whole coroutine lasts about 4 s, which is what the callers' 4 s waits
    /// cover. noTip is passed on to suppress the floor-switch warning.
    /// </summary>
    IEnumerator IKnightStrikeOver(bool noTip = false)
    {
        isStrikeing = true;
        boss.TriggerActionTip(false, 0, 1f);
        Vector2 leftDown = Vector2.zero;


        string targetObj = knightStrikeBigPartCut;
        if (floor == 1)
        {
            targetObj = knightStrikeBig;
        }

        if (boss.isFaceFlip)
        {
            m.FireAdvanced(mBomberKnightStrikeBig, "Advance", targetObj, (Vector2)boss.transform.position + leftDown, 0, 1, 0, 28, 2, 4, 0, 0);
        }
        else
        {
            m.FireAdvanced(mBomberKnightStrikeBig, "Advance", targetObj, (Vector2)boss.transform.position + leftDown, 180, 1, 0, 28, 2, 4, 1, 0);
        }
        yield return new WaitForSeconds(2f);
        SoundManager.m.PlayLoopAudio(Sound.battle_horseStep.ToString(), duration: -1f);

        ShakeManager.KnightStrikeShake();
        boss.DoAction(1f);
        boss.Hide(4);
        bool toFlip = false;
        if (boss.isFaceFlip)
        {
            Vector2 toPos = new Vector2(knightRightOverPos.x, floorHeights[floor]);
            float dis = Vector2.Distance(transform.position, toPos);
            boss.MoveTo(toPos, dis / 30f);
            toFlip = false;

        }
        else
        {
            Vector2 toPos = new Vector2(knightLeftOverPos.x, floorHeights[floor]);
            float dis = Vector2.Distance(transform.position, toPos);
            boss.MoveTo(toPos, dis / 30f);

            toFlip = true;
        }

        // The move uses the old floor's height. floor only changes in SwitchFloor after this wait.
        yield return new WaitForSeconds(2f);
        boss.FlipFace(toFlip, false);
        SwitchFloor(noTip);
        SoundManager.m.StopLoopAudio(Sound.battle_horseStep.ToString());
        isStrikeing = false;
    }

    /// <summary>
    /// Quick variant: hides first and skips TriggerActionTip, so only 0.3 s plus 0.2 s pass before
    /// the run starts, against 2 s in IKnightStrike. It moves to the ±14 end, then flips and shows
    /// after 2 s.
    /// </summary>
    IEnumerator IKnightStrikeFast()
    {
        isStrikeing = true;

        boss.Hide(4);
        yield return new WaitForSeconds(0.3f);
        Vector2 leftDown = Vector2.zero;
        string targetObj = knightStrikeBigPartCut;
        if (floor == 1)
        {
            targetObj = knightStrikeBig;
        }

        if (boss.isFaceFlip)
        {
            m.FireAdvanced(mBomberKnightStrikeFastBig, "Advance", targetObj, (Vector2)boss.transform.position + leftDown, 0, 1, 0, 28, 2, 4, 0, 0);
        }
        else
        {
            m.FireAdvanced(mBomberKnightStrikeFastBig, "Advance", targetObj, (Vector2)boss.transform.position + leftDown, 180, 1, 0, 28, 2, 4, 1, 0);
        }
        yield return new WaitForSeconds(0.2f);
        SoundManager.m.PlayLoopAudio(Sound.battle_horseStep.ToString(), duration: -1f);

        ShakeManager.KnightStrikeShake();
        boss.DoAction(1f);
        bool toFlip = false;
        if (boss.isFaceFlip)
        {
            Vector2 toPos = new Vector2(knightRightPos.x, floorHeights[floor]);
            float dis = Vector2.Distance(transform.position, toPos);
            boss.MoveTo(toPos, dis / 30f);
            toFlip = false;
        }
        else
        {
            Vector2 toPos = new Vector2(knightLeftPos.x, floorHeights[floor]);
            float dis = Vector2.Distance(transform.position, toPos);
            boss.MoveTo(toPos, dis / 30f);
            toFlip = true;
        }

        yield return new WaitForSeconds(2f);
        boss.FlipFace(toFlip, false);
        boss.Show(4);
        isStrikeing = false;
        SoundManager.m.StopLoopAudio(Sound.battle_horseStep.ToString());

    }

    /// <summary>
    /// Toggles floor between 0 and 1, then teleports the boss to an over position at the new
    /// height. A flipped face picks the left x (-26) and left warning x (-13), otherwise the right
    /// ones (26 and 13). The warning sits one unit below the floor, for example y 5 on floor 1.
    /// </summary>
    private void SwitchFloor(bool noTip)
    {
        if (floor == 0)
        {
            floor = 1;
        }
        else if (floor == 1)
        {
            floor = 0;
        }

        if (boss.isFaceFlip)
        {
            boss.TelepleTo(new Vector2(knightLeftOverPos.x, floorHeights[floor]));
            if (noTip == false)
            {
                m.FireBase(mBomberKnightWarningLeader, new Vector2(knightLeftWarning, floorHeights[floor] - 1f), 180f, 1, 0f, 0f, 0f, 0, 0, 0);
            }
        }
        else
        {
            boss.TelepleTo(new Vector2(knightRightOverPos.x, floorHeights[floor]));
            if (noTip == false)
            {
                m.FireBase(mBomberKnightWarningLeader, new Vector2(knightRightWarning, floorHeights[floor] - 1f), 0f, 1, 0f, 0f, 0f, 0, 0, 0);
            }
        }
    }
    #endregion 一發射彈

    #region BattleMode
    //持續戰鬥
    protected override IEnumerator IAttackMode_continueBattle()
    {
        // Raises eight short walls at y -0.75 with x = -16.5 + 3i for i from 0 to 11, skipping i =
        // 2, 3, 8 and 9. That leaves gaps around x -10.5 to -7.5 and 7.5 to 10.5, and the walls
        // appear in shuffled order 0.02 s apart. It then shakes, moves the boss to the right
        // strike end and releases the action lock.
        List<Vector2> posList = new List<Vector2>();
        for (int i = 0; i < 12; i++)
        {
            if (i != 2 && i != 3 && i != 9 && i != 8)
            {
                posList.Add(new Vector2(connerLT.x -0.5f + i * 3f, -0.75f));
            }
        }


        Vector2[] shuffleInt = m.ShuffleVector2List(posList.ToArray());
        foreach (Vector2 item in shuffleInt)
        {
            PermanentObject shortWall = (MyGame.m.toolLoadMusicLevel.CreateEnity(mSafetyPixelKillRectWallSmall,
            item, null) as PermanentObject);

            shortWall.ActionOn(2f);
            tempWallRects.Add(shortWall);
            yield return new WaitForSeconds(0.02f);
        }

        yield return new WaitForSeconds(1f);
        ShakeManager.SomeBigObjectTriggerShort();

        yield return new WaitForSeconds(1.5f);


        boss.MoveTo(knightRightPos, 1f, true, 1f);
        SoundManager.m.PlayLoopAudio(Sound.battle_horseStep.ToString(), duration: 1f);
        yield return new WaitForSeconds(1.5f);
        boss.isLockNewAction = false;
        yield return null;
    }
    //試玩版 1/3遊玩戰鬥
    protected override IEnumerator IAttackMode_00()
    {
        // Auto energy is turned off before the dialogue and turned back on, with allowArray01,
        // only after the walls and words are out.
        boss.AutoCreateEnergySetting(false, 1, -1, 0.1f, 0.1f, 0.9f, 0.9f, allowArray01);
        yield return new WaitForSeconds(ReturnFirstPos());

        boss.MoveTo(knightRightPos, 0.75f, true, 2f);
        SoundManager.m.PlayLoopAudio(Sound.battle_horseStep.ToString(), duration: 1f);
        yield return new WaitForSeconds(1f);
        //請撿拾食物補充體力值吧！
        string[] s = boss.contentDic["inBattleStartKnight"].ToArray();
        MyGame.m.uiBattleMessage.ActivateLineTrack(s, true);

        // Polls every 0.13 s, so the walls below only appear after the dialogue has finished.
        while (MyGame.m.uiBattleMessage.CheckLineTrackIsRuning())
        {
            yield return new WaitForSeconds(0.13f);
        }

        List<Vector2> posList = new List<Vector2>();
        for (int i = 0; i < 12; i++)
        {
            if (i != 2 && i != 3 && i != 9 && i != 8)
            {
                // Same eight x positions as IAttackMode_continueBattle, here at y -0.5.
                posList.Add(new Vector2(connerLT.x - 0.5f + i * 3f, -0.5f));
            }
        }


        Vector2[] shuffleInt = m.ShuffleVector2List(posList.ToArray());
        foreach (Vector2 item in shuffleInt)
        {
            PermanentObject shortWall = (MyGame.m.toolLoadMusicLevel.CreateEnity(mSafetyPixelKillRectWallSmall,
            item, null) as PermanentObject);

            shortWall.ActionOn(2f);
            tempWallRects.Add(shortWall);
            yield return new WaitForSeconds(0.02f);
        }

        yield return new WaitForSeconds(1f);
        ShakeManager.SomeBigObjectTriggerShort();

        yield return new WaitForSeconds(1.5f);

        yield return new WaitForSeconds(2f);

        // Not waited on. The words start spawning during the following 2 s wait.
        StartCoroutine(ISkillCreateWord(false));
        yield return new WaitForSeconds(2f);

        boss.AutoCreateEnergySetting(true, 1, -1, 0.1f, 0.1f, 0.9f, 0.9f, allowArray01);

        boss.isLockNewAction = false;
        yield return null;
    }
    //A00
    protected override IEnumerator IAttackMode_01()
    {
        // ReturnFirstPos gives the time needed to get home, or 0. Random.Range(0, 4) picks lance
        // pattern 0 to 3 from the side the boss faces.
        yield return new WaitForSeconds(ReturnFirstPos());

        StartCoroutine(ILancerPlan(0f, UnityEngine.Random.Range(0, 4), boss.isFaceFlip));


        // At difficulty 2 or more, a second pattern comes from the opposite side 2.5 s later. Both
        // branches take 5 s in total.
        if (MyGame.difficultyValue >= 2)
        {
            yield return new WaitForSeconds(2.5f);
            StartCoroutine(ILancerPlan(0f, UnityEngine.Random.Range(0, 4), !boss.isFaceFlip));

            yield return new WaitForSeconds(2.5f);
        }
        else
        {
            yield return new WaitForSeconds(5f);
        }



        // Random.Range(0, 2) yields 0 or 1. Branch 0 is one strike with a core-burst line. Branch
        // 1 is an over strike, which switches floor, followed by a fast strike, each with its own
        // burst line.
        if (UnityEngine.Random.Range(0, 2) == 0)
        {

            StartCoroutine(IKnightStrike());
            StartCoroutine(ISkillKnightCoreBoom(2f, 0.5f));
            yield return new WaitForSeconds(4f);
        }
        else
        {
            StartCoroutine(IKnightStrikeOver());
            StartCoroutine(ISkillKnightCoreBoom(2f, 0.5f));
            yield return new WaitForSeconds(4f);

            yield return new WaitForSeconds(1.5f);

            StartCoroutine(IKnightStrikeFast());
            StartCoroutine(ISkillKnightCoreBoom(1f, 0.5f));
            yield return new WaitForSeconds(3f);
        }
        yield return new WaitForSeconds(5.5f);
        boss.isLockNewAction = false;
        yield return null;
    }
    //A01
    protected override IEnumerator IAttackMode_02()
    {
        // Only repositions and releases the action lock.
        yield return new WaitForSeconds(ReturnFirstPos());
        boss.isLockNewAction = false;
        yield return null;
    }
    //A02
    protected override IEnumerator IAttackMode_03()
    {
        // Same flow as IAttackMode_01 without the core bursts, and with a 2 s tail instead of 5.5
        // s.
        yield return new WaitForSeconds(ReturnFirstPos());
        StartCoroutine(ILancerPlan(0f, UnityEngine.Random.Range(0, 4), boss.isFaceFlip));

        if (MyGame.difficultyValue >= 2)
        {
            yield return new WaitForSeconds(2.5f);
            StartCoroutine(ILancerPlan(0f, UnityEngine.Random.Range(0, 4), !boss.isFaceFlip));

            yield return new WaitForSeconds(2.5f);
        }
        else
        {
            yield return new WaitForSeconds(5f);
        }


        if (UnityEngine.Random.Range(0, 2) == 0)
        {

            StartCoroutine(IKnightStrike());
            yield return new WaitForSeconds(4f);
        }
        else
        {
            StartCoroutine(IKnightStrikeOver());
            yield return new WaitForSeconds(4f);

            yield return new WaitForSeconds(1.5f);

            StartCoroutine(IKnightStrikeFast());
            yield return new WaitForSeconds(3f);
        }

        yield return new WaitForSeconds(2f);
        boss.isLockNewAction = false;
        yield return null;


    }

    /// <summary>
    /// An over strike then a fast strike. The 4 s wait matches IKnightStrikeOver's 2 s wind-up plus
    /// 2 s run, and the 3 s wait covers IKnightStrikeFast's 0.5 s lead plus 2 s run.
    /// </summary>
    protected override IEnumerator IAttackMode_05()
    {
        yield return new WaitForSeconds(ReturnFirstPos());
        yield return new WaitForSeconds(1f);
        StartCoroutine(IKnightStrikeOver());
        yield return new WaitForSeconds(4f);

        yield return new WaitForSeconds(1.5f);

        StartCoroutine(IKnightStrikeFast());
        yield return new WaitForSeconds(3f);

        yield return new WaitForSeconds(2f);
        boss.isLockNewAction = false;
        yield return null;
    }

    /// <summary>
    /// A single IKnightStrike. Its 2 s wind-up plus 1 s run fit inside the 4.5 s wait.
    /// </summary>
    protected override IEnumerator IAttackMode_06()
    {




        yield return new WaitForSeconds(ReturnFirstPos());
        StartCoroutine(IKnightStrike());
        yield return new WaitForSeconds(4.5f);

        yield return new WaitForSeconds(2f);
        boss.isLockNewAction = false;
        yield return null;
    }

    protected override IEnumerator IAttackMode_07()
    {
        // currentArgs[0] == 1 adds core-burst lines to each scan strike, and currentArgs[1] sets
        // the number of rounds.
        bool isAdvance = currentArgs[0] == 1;
        int strikeRounds = (int)currentArgs[1];

        boss.FaceToTarget(Vector2.zero, false);
        boss.FlyPerformer(true);

        boss.TriggerActionTip(false, 0, 1f);

        yield return new WaitForSeconds(0.2f);

        // Declared outside the round loop, so the row index carries over between rounds.
        int currentIndex = 0;

        for (int k = 0; k < strikeRounds; k++)
        {
            boss.FaceToTarget(Vector2.zero, false);
            boss.FlyPerformer(true);

            boss.TriggerActionTip(false, 0, 1f);

            yield return new WaitForSeconds(0.2f);

            // The second round (k == 1) takes two steps and every other round takes three.
            int times = 3;

            if (k == 1)
            {
                times = 2;
            }


            Vector2 toDir = Vector2.zero;
            for (int i = 0; i < times; i++)
            {
                // Compared again after each step, so the boss climbs or descends one row at a time
                // toward the stand's height and stops at the clamp. Example: from row 0 with the
                // stand above, three steps reach rows 1, 2 and 3 (y 0.5, 4, 7.5). A fourth step up
                // would stay at 3.
                if (transform.position.y < MyGame.m.stand.transform.position.y)
                {
                    currentIndex += 1;
                    if (currentIndex >= skyStrikeLeftPos.Count())
                    {
                        currentIndex = skyStrikeLeftPos.Count() - 1;
                    }

                }
                else
                {
                    currentIndex -= 1;
                    if (currentIndex < 0)
                    {
                        currentIndex = 0;
                    }
                }

                if (boss.isFaceFlip)
                {
                    toDir = skyStrikeLeftPos[currentIndex];
                }
                else
                {
                    toDir = skyStrikeRightPos[currentIndex];
                }

                yield return new WaitForSeconds(Move(toDir, 0.15f, true, 1f, true));

                if (MyGame.difficultyValue >= 2)
                {
                    yield return new WaitForSeconds(0.05f);
                }
                else
                {
                    yield return new WaitForSeconds(0.25f);
                }


            }


            // A flipped face places the scan at x -17.5 and strikes to x 12 on the boss's row.
            // Otherwise it mirrors to x 17.5 and x -12, passing 1 and 180 where the flipped side
            // passes 0 and 0.
            if (boss.isFaceFlip)
            {
                m.FireAdvanced(mBomberStrikeScanLeader,
                "Advance",
                "",
                new Vector2(-17.5f, transform.position.y),
                0f, 0, 0f, 0f, 0f, 0, 0, 2f, 0f, 100);
                if (MyGame.difficultyValue >= 2)
                {
                    yield return new WaitForSeconds(0.15f);
                }
                else
                {
                    yield return new WaitForSeconds(0.5f);
                }

                SoundManager.m.PlayLoopAudio(Sound.battle_horseStep.ToString(), duration: -1f);


                boss.Hide(4);
                if (isAdvance)
                {
                    StartCoroutine(ISkillKnightCoreBoom02(boss.heartPos ,new Vector2(knightRightInScenePos.x, transform.position.y), 0.25f, 0.5f));
                }

                ShakeManager.KnightStrikeShakeShort();
                // KnightStrikeEX returns tip time plus travel time, so this wait ends when the run
                // ends and Show comes after it.
                yield return new WaitForSeconds(KnightStrikeEX(new Vector2(knightRightInScenePos.x, transform.position.y), 0.3f, mBomberKnightStrikeLeaderFast_forScan));
                boss.Show(4);
            }
            else
            {
                m.FireAdvanced(mBomberStrikeScanLeader,
                    "Advance",
                    "",
                    new Vector2(17.5f, transform.position.y),
                    0f, 0, 0f, 0f, 0f, 0, 1, 2f, 180, 100);
                if (MyGame.difficultyValue >= 2)
                {
                    yield return new WaitForSeconds(0.15f);
                }
                else
                {
                    yield return new WaitForSeconds(0.5f);
                }
                SoundManager.m.PlayLoopAudio(Sound.battle_horseStep.ToString(), duration: -1f);

                boss.Hide(4);
                if (isAdvance)
                {
                    StartCoroutine(ISkillKnightCoreBoom02(boss.heartPos, new Vector2(knightLeftInScenePos.x, transform.position.y), 0.25f, 0.5f));

                }

                ShakeManager.KnightStrikeShakeShort();
                yield return new WaitForSeconds(KnightStrikeEX(new Vector2(knightLeftInScenePos.x, transform.position.y), 0.3f, mBomberKnightStrikeLeaderFast_forScan));
                boss.Show(4);
            }
            SoundManager.m.StopLoopAudio(Sound.battle_horseStep.ToString());
            yield return new WaitForSeconds(0.25f);
            boss.FaceToTarget(Vector2.zero, false);


            yield return new WaitForSeconds(0.75f);
        }

        boss.FaceToTarget(Vector2.zero, false);
        yield return new WaitForSeconds(0.3f);
        boss.CancelAction();
        yield return new WaitForSeconds(4f);
        boss.isLockNewAction = false;
        yield return null;
    }

    //A06
    protected override IEnumerator IAttackMode_08()
    {
        yield return new WaitForSeconds(ReturnFirstPos());

        yield return new WaitForSeconds(0.5f);
        // A boss already within 0.1 of either in-scene spot stays put. Otherwise it moves to the
        // nearer of x -12 and x 12.
        if (Vector2.Distance(transform.position, knightLeftInScenePos) < 0.1f || Vector2.Distance(transform.position, knightRightInScenePos) < 0.1f)
        {

        }
        else
        {
            if (Vector2.Distance(transform.position, knightLeftInScenePos) < Vector2.Distance(transform.position, knightRightInScenePos))
            {
                yield return new WaitForSeconds(Move(knightLeftInScenePos, 0.1f, true, 1f));
            }
            else
            {
                yield return new WaitForSeconds(Move(knightRightInScenePos, 0.1f, true, 1f));
            }
        }


        yield return new WaitForSeconds(1f);
        // LoopTopAndDownSpear has no exit, so the maze keeps coming after this mode releases the
        // lock. Each run of mode 08 or 09 starts one more loop.
        StartCoroutine(LoopTopAndDownSpear());
        boss.isLockNewAction = false;
        yield return null;
    }
    //A07
    protected override IEnumerator IAttackMode_09()
    {
        StartCoroutine(LoopTopAndDownSpear());

        boss.isLockNewAction = false;
        yield return null;
    }
    //A08 影字進場
    Bomber killToWin;
    protected override IEnumerator IAttackMode_10()
    {
        killToWin = m.OnlyForShadowWordEvent();
        boss.isLockNewAction = false;
        yield return null;
    }
    //A09 靈魂收集完成 觸發
    protected override IEnumerator IAttackMode_11()
    {
        // After MyHash.waitMiniSce, death is triggered only if killToWin exists and reports
        // isDead. The 0.5 s pause comes before DeadPerformer(false) on the current BossMain.
        yield return MyHash.waitMiniSce;

        if (killToWin != null && killToWin.isDead == true)
        {
            yield return new WaitForSeconds(0.5f);
            MyGame.m.toolLoadMusicLevel.currentBossMain.DeadPerformer(false);
        }


        boss.isLockNewAction = false;
        yield return null;
    }
    //A010 靈魂收集完成 對話
    protected override IEnumerator IAttackMode_12()
    {
        // Freezes the stand and switches auto energy off for the dialogue, then restores both. The
        // re-enable passes no point array, unlike CustomUpdate and IAttackMode_00.
        MyGame.m.stand.StopAndWatchDrama(true);
        boss.AutoCreateEnergySetting(false, 1, -1, 0.1f, 0.1f, 0.9f, 0.9f);
        string[] s = boss.contentDic["inBattleContent01"].ToArray();
        MyGame.m.uiBattleMessage.ActivateLineTrack(s, true);

        while (MyGame.m.uiBattleMessage.CheckLineTrackIsRuning())
        {
            yield return MyHash.waitMiniSce;
        }
        MyGame.m.stand.StopAndWatchDrama(false, false);
        boss.AutoCreateEnergySetting(true, 1, -1, 0.1f, 0.1f, 0.9f, 0.9f);

        boss.isLockNewAction = false;
        yield return null;
    }

    #endregion BattleMode

    /// <summary>
    /// Every 8 s starts a maze of 16 pairs spaced 0.5 s apart, which also takes 8 s, so mazes chain
    /// without a gap. The y offsets trace one wave: up to 1, back to 0, down to -1 and back.
    /// </summary>
    IEnumerator LoopTopAndDownSpear()
    {

        while (true)
        {
            float[] arrayList = new[] { 0f, 0.5f, 1f, 1f, 1f, 0.5f, 0f, 0f, 0f, -0.5f, -1f, -1f, -1f, -0.5f, 0f, 0f };

            // Difficulty 2 or more narrows the half-gap from 8 to 6.5.
            if (MyGame.difficultyValue >= 2)
            {
                StartCoroutine(ISkillLancerMaze(arrayList, 6.5f, 0.5f));
            }
            else
            {
                StartCoroutine(ISkillLancerMaze(arrayList, 8f, 0.5f));
            }
            yield return new WaitForSeconds(8f);
        }
    }

    /// <summary>
    /// For each y in args, passes one top piece at (17.5, y + space) and one bottom piece at (17.5,
    /// y - space) to m.FireAdvanced, perSec apart. Example: y 1 with space 8 gives 9 and -7,
    /// leaving a 2 * space corridor centred on y.
    /// </summary>
    IEnumerator ISkillLancerMaze(float[] args,float space = 3.5f, float perSec = 0.5f)
    {
        Vector2 adjust = new Vector2(0f, space);

        foreach (float item in args)
        {
            Vector2 pos = new Vector2(17.5f, item);
            m.FireAdvanced(mBomberLancerMazeTop,
                "Advance",
                null,
                pos + adjust,
                0f, 1, 0f, 0f, 0f, 0, 0, 20, 180, 8f);
            m.FireAdvanced(mBomberLancerMazeBot,
                "Advance",
                null,
                pos - adjust,
                0f, 1, 0f, 0f, 0f, 0, 0, 20, 180, 8f);

            yield return new WaitForSeconds(perSec);
        }
    }

    /// <summary>
    /// Builds the line of burst points from boss.heartPos to the end that IKnightStrike and
    /// IKnightStrikeFast run to on the current floor. The end is taken when the coroutine starts,
    /// so it must start together with the strike, before any floor switch. After delayStart, one
    /// IKnightCoreBoom starts per point, delay apart.
    /// </summary>
    IEnumerator ISkillKnightCoreBoom(float delayStart, float delay)
    {

        Vector2 toPos = Vector2.zero;
        if (boss.isFaceFlip)
        {
            toPos = new Vector2(knightRightPos.x, floorHeights[floor]);
        }
        else
        {
            toPos = new Vector2(knightLeftPos.x, floorHeights[floor]);
        }
        Vector2[] posList = m.GetLineAvgPos(boss.heartPos, toPos, 3, boss.isFaceFlip);
        if (MyGame.difficultyValue >= 2)
        {
            m.GetLineAvgPos(boss.heartPos, toPos, 4, boss.isFaceFlip);

        }
        yield return new WaitForSeconds(delayStart);

        foreach (Vector2 item in posList)
        {
            StartCoroutine(IKnightCoreBoom(item, 9, 1));
            yield return new WaitForSeconds(delay);
        }

    }

    /// <summary>
    /// Like ISkillKnightCoreBoom but with caller-given ends. IAttackMode_07 passes the heart and
    /// the far in-scene x on the boss's row.
    /// </summary>
    IEnumerator ISkillKnightCoreBoom02(Vector2 startPos ,Vector2 endPos, float delayStart, float delay)
    {
        Vector2 toPos = endPos;

        Vector2[] posList = m.GetLineAvgPos(startPos, toPos, 3, boss.isFaceFlip);
        if (MyGame.difficultyValue >= 2)
        {
            m.GetLineAvgPos(startPos, toPos, 4, boss.isFaceFlip);

        }
        yield return new WaitForSeconds(delayStart);

        foreach (Vector2 item in posList)
        {
            StartCoroutine(IKnightCoreBoom(item, 9, 1));
            yield return new WaitForSeconds(delay);
        }
    }


    /// <summary>
    /// Passes num pieces spaced 360 / num degrees to m.FireAdvanced, with the whole ring turned by
    /// a random offset within one spacing, repeated wave times 0.35 s apart. Example: num 9 gives
    /// 40° spacing and an offset between 0 and 40.
    /// </summary>
    IEnumerator IKnightCoreBoom(Vector2 pos, int num, int wave)
    {
        Vector2 firePos = pos;
        int i = 0;
        float addAngle = 360f / num;

        while (i < wave)
        {
            float offsetAngle = UnityEngine.Random.Range(0f, addAngle);

            m.FireAdvanced(mKnightSquareCoreBomber,
                "Advance",
                null,
                firePos,
                offsetAngle,
                num,
                addAngle,
                8f,
                3f, 0, 0, 0f, 0f, 1f);

            yield return new WaitForSeconds(0.35f);
            i++;
        }


    }



    /// <summary>
    /// Returns how long the caller should wait before attacking. It returns 0 when no reset is
    /// pending, or, unless forced, when the boss is within 0.2 of a ±14 end on either floor. The
    /// pending flag is consumed even when 0 is returned.
    /// </summary>
    private float ReturnFirstPos(bool mustBeReturnFirstPos = false)
    {
        if (checkReset == false)
        {
            return 0;
        }
        checkReset = false;

        if (mustBeReturnFirstPos == false)
        {
            Debug.Log(string.Format("{0} _ {1}",
                Vector2.Distance(boss.transform.position, new Vector2(knightRightPos.x, floorHeights[0])),
                Vector2.Distance(boss.transform.position, new Vector2(knightRightPos.x, floorHeights[1])))
                + string.Format("_ {0} _ {1}",
                Vector2.Distance(boss.transform.position, new Vector2(knightLeftPos.x, floorHeights[0])),
                Vector2.Distance(boss.transform.position, new Vector2(knightLeftPos.x, floorHeights[1]))));

            if (Vector2.Distance(boss.transform.position, new Vector2(knightRightPos.x, floorHeights[0])) < 0.2f ||
                             Vector2.Distance(boss.transform.position, new Vector2(knightRightPos.x, floorHeights[1])) < 0.2f ||
             Vector2.Distance(boss.transform.position, new Vector2(knightLeftPos.x, floorHeights[0])) < 0.2f ||
            Vector2.Distance(boss.transform.position, new Vector2(knightLeftPos.x, floorHeights[1])) < 0.2f
            )
            {
                return 0;
            }
        }

        // When CheckOverLimitOutside is false, the return path first runs an over strike, so the
        // wait is 8.5 s and not 3.5 s. IReturnFirstPos takes 7 s or 2 s, so both waits leave 1.5 s
        // of slack.
        if (MyGame.m.cameraFollow.CheckOverLimitOutside(boss.transform.position) == true)
        {
            StartCoroutine(IReturnFirstPos(false));
            return 3.5f;
        }
        else
        {
            StartCoroutine(IReturnFirstPos(true));
            return 8.5f;
        }

    }

    /// <summary>
    /// Optionally runs a warning-free over strike (noTip true) and waits 4 s for it. It then hides,
    /// teleports to (26, -3.75), shows facing unflipped, and moves to the right strike end. floor
    /// is forced to 0 to match that position.
    /// </summary>
    private IEnumerator IReturnFirstPos(bool isOnOutside)
    {

        if (isOnOutside)
        {
            yield return new WaitForSeconds(1f);
            StartCoroutine(IKnightStrikeOver(true));
            yield return new WaitForSeconds(4f);
        }
        
        boss.Hide(2);
        yield return new WaitForSeconds(0.5f);
        boss.TelepleTo(knightRightOverPos);
        yield return new WaitForSeconds(0.5f);
        boss.Show(4);
        boss.FlipFace(false, false);
        boss.MoveTo(knightRightPos, 1f, true, 2f);
        floor = 0;
        yield return new WaitForSeconds(1f);
    }


    /// <summary>
    /// Respawns the word set. currentBombers is emptied without killing its entries, and after the
    /// optional 10 s wait the living other words are passed to DashKillCustom. Names come from
    /// m.OnlyForShadowWordSort and are shuffled, while positions stay in grid order, so the shuffle
    /// alone decides which word lands where.
    /// </summary>
    IEnumerator ISkillCreateWord(bool isNeedWait)
    {
        isCreating = true;

        Debug.Log("刷-------------新:" + currentBombers.Count);
        if (currentBombers.Count > 0)
        {
            currentBombers.Clear();
        }



        if (isNeedWait)
        {
            yield return new WaitForSeconds(10f);
        }

        foreach (Bomber item in currentOthersBombers)
        {
            if (item != null && item.isDead == false)
            {
                item.DashKillCustom();
            }
        }
        currentOthersBombers.Clear();

        for (int i = 0; i < 4; i++)
        {
            for (int j = 0; j < 4; j++)
            {
                // Columns at x -12, -4, 4 and 12 and rows at y 7, 2.3, -2.4 and -7.1, from 7 -
                // 4.7i.
                wordPosArray.Add(new Vector2(-12 + 8* j , 7f - 4.7f * i) );
            }
        }

        string[] kyList = m.OnlyForShadowWordSort();
        string[] sShffuleArray = m.ShuffleStringList(kyList);
        Vector2[] posShffuleArray = wordPosArray.ToArray();

        ShakeManager.OneShot();
        for (int i = 0; i < sShffuleArray.Length; i++)
        {
            yield return new WaitForSeconds(0.02f);


            // Only mWord_No_CanKill spawns go into currentBombers, which is what CustomUpdate
            // checks for boss.isDramaNoHurt.
            if (sShffuleArray[i] == mWord_No_CanKill)
            {
                currentBombers.Add(m.FireAdvanced(sShffuleArray[i],
                    "Advance",
                    null,
                    posShffuleArray[i],
                    0f,
                    1, 0f, 0f, 0f, 0, 0, -1f, 180, 0) as Bomber);
            }
            else
            {
                float upOrDown = 0f;


                currentOthersBombers.Add(m.FireAdvanced(sShffuleArray[i],
                    "Advance",
                    null,
                    posShffuleArray[i],
                    0f,
                    1, 0f, 0f, 0f, 0, 0, -1f, 180, upOrDown) as Bomber);



            }
        }

        isCreating = false;
    }


    /// <summary>
    /// Forwards its arguments to m.FireBase with the plain spear name and 0, 0 as the last two
    /// arguments.
    /// </summary>
    private void FireRect(Vector2 pos, float angle, int num, float addAngle, float speed, float lifeTime, int isDeadByCollided)
    {
        //左右都可以 自訂義角度方向
        Vector2 toDir = AngleTool.Angle2dir(angle).normalized;

            m.FireBase(mKnightSpearBomberLeader,
                pos, angle ,
            num, addAngle, speed, lifeTime, isDeadByCollided, 0, 0);

    }

    /// <summary>
    /// Shuffles the side column the boss faces and uses its first num points, 0 to 20, feq seconds
    /// apart. The left side passes 0 with 8, 8 and 0, 0, and the right side passes 180 with 15, 3
    /// and 1, 1.
    /// </summary>
    private IEnumerator ILancerFly(int num, float feq)
    {

        if (boss.isFaceFlip)
        {
            Vector2[] posList = m.ShuffleVector2List(leftSideArrary);
            for (int i = 0; i < num; i++)
            {
                m.FireBase(mKnightSpearBomberLeaderCanKill,
                posList[i], 0,
                1, 0f, 8f, 8f, 0, 0, 0);
                yield return new WaitForSeconds(feq);
            }
        }
        else
        {
            Vector2[] posList = m.ShuffleVector2List(rightSideArrary);
            for (int i = 0; i < num; i++)
            {
                m.FireBase(mKnightSpearBomberLeaderCanKill,
                posList[i], 180,
                1, 0f, 15f, 3f, 0, 1, 1);
                yield return new WaitForSeconds(feq);
            }
        }
    }

    /// <summary>
    /// isFlip selects the left column with angle 0 and flip 0, otherwise the right column with 180
    /// and 1. The mode picks one of four timed DoubleLancer patterns over lanes 0 to 9, and any
    /// other mode fires nothing. Each pattern marks exactly two pairs as killable, and a final 1 s
    /// wait follows.
    /// </summary>
    private IEnumerator ILancerPlan(float feq, int mode, bool isFlip)
    {
        //0 = left side
        //1 = right side
        float angle = 0f;
        int flip = 0;

        Vector2[] posList;
        if (isFlip)
        {
            posList = leftSideArrary;
            angle = 0;
            flip = 0;
        }
        else
        {
            posList = rightSideArrary;
            angle = 180;
            flip = 1;
        }


        float delay = 0f;
        switch (mode)
        {
            // Sweeps lanes 0 to 4, then 9 down to 5, then 0 to 4 again, 0.25 s apart with 0.66 s
            // pauses: 4.32 s before the closing wait.
            case 0:
                delay = 0.25f;

                DoubleLancer(0,posList, angle, flip, false);
                yield return new WaitForSeconds(delay);
                DoubleLancer(1, posList, angle, flip, false);
                yield return new WaitForSeconds(delay);
                DoubleLancer(2, posList, angle, flip, false);
                yield return new WaitForSeconds(delay);
                DoubleLancer(3, posList, angle, flip, false);
                yield return new WaitForSeconds(delay);
                DoubleLancer(4, posList, angle, flip, false);
                yield return new WaitForSeconds(0.66f);
                DoubleLancer(9, posList, angle, flip, false);
                yield return new WaitForSeconds(delay);
                DoubleLancer(8, posList, angle, flip, true);
                yield return new WaitForSeconds(delay);
                DoubleLancer(7, posList, angle, flip, false);
                yield return new WaitForSeconds(delay);
                DoubleLancer(6, posList, angle, flip, false);
                yield return new WaitForSeconds(delay);
                DoubleLancer(5, posList, angle, flip, false);
                yield return new WaitForSeconds(0.66f);

                DoubleLancer(0, posList, angle, flip, false);
                yield return new WaitForSeconds(delay);
                DoubleLancer(1, posList, angle, flip, false);
                yield return new WaitForSeconds(delay);
                DoubleLancer(2, posList, angle, flip, false);
                yield return new WaitForSeconds(delay);
                DoubleLancer(3, posList, angle, flip, true);
                yield return new WaitForSeconds(delay);
                DoubleLancer(4, posList, angle, flip, false);
                break;
            // Fires three lanes at once every second, four times in total.
            case 1:
                delay = 0.5f;

                DoubleLancer(0,posList, angle, flip, false);
                DoubleLancer(2, posList, angle, flip, false);
                DoubleLancer(4, posList, angle, flip, false);
                yield return new WaitForSeconds(1f);
                DoubleLancer(5, posList, angle, flip, false);
                DoubleLancer(7, posList, angle, flip, true);
                DoubleLancer(9, posList, angle, flip, false);
                yield return new WaitForSeconds(1f);
                DoubleLancer(1, posList, angle, flip, false);
                DoubleLancer(3, posList, angle, flip, false);
                DoubleLancer(5, posList, angle, flip, false);
                yield return new WaitForSeconds(1f);
                DoubleLancer(2, posList, angle, flip, true);
                DoubleLancer(4, posList, angle, flip, false);
                DoubleLancer(6, posList, angle, flip, false);
                break;
            case 2:
                delay = 0.5f;

                DoubleLancer(0, posList, angle, flip, false);
                yield return new WaitForSeconds(delay);
                DoubleLancer(3, posList, angle, flip, true);
                yield return new WaitForSeconds(delay);
                DoubleLancer(6, posList, angle, flip, false);
                yield return new WaitForSeconds(delay);
                DoubleLancer(9, posList, angle, flip, false);
                yield return new WaitForSeconds(1f);
                DoubleLancer(8, posList, angle, flip, false);
                yield return new WaitForSeconds(delay);
                DoubleLancer(5, posList, angle, flip, false);
                yield return new WaitForSeconds(delay);
                DoubleLancer(2, posList, angle, flip, false);
                yield return new WaitForSeconds(1f);

                yield return new WaitForSeconds(delay);
                DoubleLancer(1, posList, angle, flip, false);
                yield return new WaitForSeconds(delay);
                DoubleLancer(4, posList, angle, flip, false);
                yield return new WaitForSeconds(delay);
                DoubleLancer(7, posList, angle, flip, true);
                break;
            case 3:
                delay = 0.5f;

                DoubleLancer(1, posList, angle, flip, true);
                DoubleLancer(3, posList, angle, flip, false);
                DoubleLancer(5, posList, angle, flip, false);
                yield return new WaitForSeconds(1f);
                DoubleLancer(4, posList, angle, flip, false);
                DoubleLancer(6, posList, angle, flip, false);
                DoubleLancer(8, posList, angle, flip, false);
                yield return new WaitForSeconds(1f);
                DoubleLancer(2, posList, angle, flip, false);
                DoubleLancer(4, posList, angle, flip, false);
                DoubleLancer(6, posList, angle, flip, true);
                yield return new WaitForSeconds(1f);
                DoubleLancer(5, posList, angle, flip, false);
                DoubleLancer(7, posList, angle, flip, false);
                DoubleLancer(9, posList, angle, flip, false);
                break;
            default:
                break;
        }
        yield return new WaitForSeconds(1f);

    }

    /// <summary>
    /// Fires the same lane from rows i and i + 10 of the column, so i must be 0 to 9. Example: i =
    /// 3 on the left uses y -6.5 and 3.5. isCanKill swaps in the killable spear name for both
    /// shots.
    /// </summary>
    private void DoubleLancer(int i, Vector2[] posList ,float angle, int flip, bool isCanKill)
    {
        if (isCanKill)
        {
            m.FireBase(mKnightSpearBomberLeaderCanKill,
               posList[i], angle,
               1, 0f, 15f, 3f, 0, flip, flip);
            m.FireBase(mKnightSpearBomberLeaderCanKill,
                posList[i + 10], angle,
                1, 0f, 15f, 3f, 0, flip, flip);
            return;
        }

        m.FireBase(mKnightSpearBomberLeader,
           posList[i], angle,
           1, 0f, 15f, 3f, 0, flip, flip);
        m.FireBase(mKnightSpearBomberLeader,
            posList[i + 10], angle,
            1, 0f, 15f, 3f, 0, flip, flip);
    }

    /// <summary>
    /// Passes the strike from the boss position to m.FireBase, then schedules the run. The returned
    /// tipTime + distance / 30 is what the caller waits. Example: 24 units with tipTime 0.3 gives
    /// 0.8 + 0.3 = 1.1 s.
    /// </summary>
    private float KnightStrikeEX(Vector2 targetPos, float tipTime = 2f, string bomberName = mBomberKnightStrikeBig)
    {

        boss.TriggerActionTip(false, 0, 1f);
        boss.FlyPerformer(false);
        if (boss.isFaceFlip) 
        { 
        m.FireBase(bomberName,
            boss.transform.position, 0, 1,
            0f, 28f, 2f, 0, 1, 0);

        }
        else
        {
        m.FireBase(bomberName,
            boss.transform.position, 180, 1,
            0f, 28f, 2f, 0, 1, 1);
        }


        float costTime = (Vector2.Distance(this.transform.position, targetPos) / 30);
        StartCoroutine(IKnightStrikeEX(targetPos, costTime, tipTime));
        return costTime + tipTime;
    }

    /// <summary>
    /// Waits tipTime, then calls DoAction and moves the boss over costTime, so the move ends when
    /// KnightStrikeEX's returned wait does.
    /// </summary>
    private IEnumerator IKnightStrikeEX(Vector2 targetPos, float costTime, float tipTime)
    {
        yield return new WaitForSeconds(tipTime);
        boss.DoAction(1f);
        if (boss.isFaceFlip)
        {
            boss.MoveTo(targetPos, costTime);

        }
        else
        {
            boss.MoveTo(targetPos, costTime);
        }
    }


}
