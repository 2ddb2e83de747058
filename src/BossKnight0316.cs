/*
 * Drives one boss fight as a set of Unity coroutines on top of BossBehavie. SetBehavie must run
 * first, because it stores the boss and builds the spawn-point tables that every attack reads.
 * Each IAttackMode_NN override is one attack pattern. It reads its options from currentArgs,
 * usually waits for ReturnFirstPos to bring the knight home, then starts strike, spear, arrow,
 * flag or maze sub-coroutines, and finally sets boss.isLockNewAction to false so the next action
 * may begin. Shared state ties the coroutines together: floor picks which of two heights the
 * knight charges on, checkReset is set by OnBreaking and read once by ReturnFirstPos, the wall
 * lists carry objects from one mode to the next, and isOpenFeBuff makes CustomUpdate heal the
 * player every frame interval.
 */
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public partial class BossKnight0316 : BossBehavie, IBossBehavie
{
    private bool isKnightFaceRight;
    /// <summary>
    /// Index into floorHeights: 0 is the low lane (y -3.75) and 1 the high lane (y 6). SwitchFloor
    /// toggles it and IReturnFirstPos resets it to 0. The strike coroutines also use it to choose
    /// the part name: floor 1 fires knightStrikeBig, floor 0 fires the cut variant.
    /// </summary>
    private int floor;
    /// <summary>
    /// Set true at the end of IFeDrama and false in IAttackMode_12. While it is true, CustomUpdate
    /// heals the player and IAttackMode_03 spaces its flags 0.25 s apart instead of 0.1 s.
    /// </summary>
    private bool isOpenFeBuff;
    /// <summary>
    /// Seconds added up in CustomUpdate since the last buff heal; it resets to 0 after each heal.
    /// </summary>
    private float healCount;
    /// <summary>
    /// Holds the bomber spawned in IFeDrama so IAttackMode_12 can call Killed on it; the null check
    /// there covers the case where IFeDrama never ran.
    /// </summary>
    private Bomber mFe;

    /// <summary>
    /// Spawn keys handed to m.FireBase, m.FireAdvanced and CreateEnity. Lookups use the string
    /// value, not the field name.
    /// </summary>
    private const string mBomberScanStrike = "mBomberScanStrike";
    private const string mKnightSpearBomberLeader = "mKnightSpearBomberLeader";
    private const string mKnightSpearBomberLeaderCanKill = "mKnightSpearBomberLeaderCanKill";
    private const string mKnightSquareCoreBomber = "mKnightSquareCoreBomber";
    private const string mKnightSquareCoreBomberCanKill = "mKnightSquareCoreBomberCanKill";
    private const string mKnightSquareBomber = "mKnightSquareBomber";
    private const string mBomberKnightSpearAim = "mBomberKnightSpearAim";
    private const string mBomberMazeHorzion01 = "mBomberMazeHorzion01";
    private const string mBomberMazeHorzion02 = "mBomberMazeHorzion02";
    private const string mBomberMazeHorzion03 = "mBomberMazeHorzion03";
    private const string mBomberKnightSpearAimPerformanceLeader = "mBomberKnightSpearAimPerformanceLeader";
    private const string mBomberKnightSpearAimStrengtLeaderR = "mBomberKnightSpearAimStrengtLeaderR";
    private const string mBomberKnightSpearAimStrengtLeaderL = "mBomberKnightSpearAimStrengtLeaderL";
    private const string mBomberScanStrikeFast = "mBomberScanStrikeFast";
    private const string mBomberNone = "mBomberNone";
    private const string knightStrikeBig = "knightStrikeBig";
    private const string knightStrikeBigPartCut = "knightStrikeBigPartCut";
    /// <summary>
    /// The value of this constant differs from its field name (as does the next one); the value is
    /// what gets passed to FireAdvanced.
    /// </summary>
    private const string mBomberKnightStrikeBig = "mBomberKnightLeaderStrike";
    private const string mBomberKnightStrikeFastBig = "mBomberKnightStrikeLeaderFast";
    private const string mSafetyPixelKillRectWallSmall = "mSafetyPixelKillRectWallSmall";
    private const string mSafetyPixelKillRectSmall = "mSafetyPixelKillRectSmall";
    private const string mBomberKnightWarningLeader = "mBomberKnightWarningLeader";
    private const string mBomberLancerMazeTop = "mBomberLancerMazeTop";
    private const string mBomberLancerMazeBot = "mBomberLancerMazeBot";
    private const string mBomberKnightLeaderFlagRoll = "mBomberKnightLeaderFlagRoll";
    private const string mBomberFlag = "mBomberFlag";
    private const string mFeBuff = "mFeBuff";
    private const string bgStar = "bgStar";

    /// <summary>
    /// Raised by OnBreaking and cleared by the next ReturnFirstPos call. It is the only thing that
    /// makes ReturnFirstPos move the knight, so attacks run after an interruption first return the
    /// knight to its start position.
    /// </summary>
    private bool checkReset;
    /// <summary>
    /// Spawn columns and rows built in SetBehavie. Left and right hold 32 points each at x -19 and
    /// x 24, and top holds 36 points along y 9.5. Callers index them directly, so indices must stay
    /// below those lengths.
    /// </summary>
    private Vector2[] leftSideArrary;
    private Vector2[] rightSideArrary;
    private Vector2[] topSideArrary;
    private Vector2[] downSideArrary;
    private int[] energyDefautArray;
    private string[] actions;
    /// <summary>
    /// A 45-cell grid filled in SetBehavie: 9 columns by 5 rows, with spacing wSpace by hSpace,
    /// starting at connerLT.
    /// </summary>
    private Vector2[] posArrary;
    /// <summary>
    /// The last value returned by DontRepeat, kept so the following call can step off it.
    /// </summary>
    private int currentRandomNumber;
    /// <summary>
    /// Remembers the last on/off state CustomUpdate or OnBreaking sent to AutoCreateEnergySetting,
    /// so the setting is sent only when it changes rather than every frame.
    /// </summary>
    private bool currentEnergyAuto;
    /// <summary>
    /// True while a strike coroutine is between its start and end. OnBreaking also clears it,
    /// because a break can stop a strike before its last line runs.
    /// </summary>
    private bool isStrikeing;
    private int arrowAainTimes;
    private float clearPlayerEnergyCount;
    private int IAttackMode_03Count;

    /// <summary>
    /// Origin shared by the posArrary grid and the rows of wall rectangles, whose x starts at
    /// connerLT.x - 0.5 = -16.5.
    /// </summary>
    private Vector2 connerLT = new Vector2(-16f, -8f);
    /// <summary>
    /// On-screen rest points at x ±14 on the low lane. The Over points at ±26 lie outside them, so
    /// a charge to those points carries the knight past the arena edge.
    /// </summary>
    private Vector2 knightLeftPos = new Vector2(-14f, -3.75f);
    private Vector2 knightRightPos = new Vector2(14f, -3.75f);
    private Vector2 knightLeftOverPos = new Vector2(-26f, -3.75f);
    private Vector2 knightRightOverPos = new Vector2(26f, -3.75f);
    private float[] bulletHorzionY = new float[] { -10f, 2.5f };
    /// <summary>
    /// Lane heights chosen by floor. Strikes, SwitchFloor and ReturnFirstPos combine these with the
    /// x values above to build their targets.
    /// </summary>
    private float[] floorHeights = new float[] { -3.75f, 6f };
    /// <summary>
    /// x positions of the warning marker SwitchFloor places, 13 units either side of centre.
    /// </summary>
    private float knightLeftWarning = -13f;
    private float knightRightWarning = 13f;
    /// <summary>
    /// Interval in seconds between buff heals in CustomUpdate.
    /// </summary>
    private float healTime = 0.5f;
    /// <summary>
    /// Candidate maze spawn keys passed to AngleTool.PickStringInArray in IAttackMode_09.
    /// </summary>
    private string[] mazeGroup01 = new string[] { "mBomberMazeHorzion01", "mBomberMazeHorzion02", "mBomberMazeHorzion03" };
    /// <summary>
    /// Grid spacing used for posArrary: cell (x, y) sits at connerLT + (4x, 4y).
    /// </summary>
    private float wSpace = 4f;
    private float hSpace = 4f;
    /// <summary>
    /// Energies watched by CustomUpdate. An entry that Unity has destroyed compares equal to null
    /// there and counts as missing.
    /// </summary>
    private List<Energy> currentEnergies = new List<Energy>();
    /// <summary>
    /// Wall rectangles spawned by the opening modes. Later modes call ActionOff on each one, and
    /// some clear the list.
    /// </summary>
    private List<PermanentObject> tempWallRects = new List<PermanentObject>();
    /// <summary>
    /// Kill rectangles at the top and bottom edges, spawned only at difficulty 2 or above;
    /// IAttackMode_01 switches them off.
    /// </summary>
    private List<PermanentObject> dangerousRects = new List<PermanentObject>();
    /// <summary>
    /// Position sets passed as the allow list to boss.AutoCreateEnergySetting. allowArray02 is used
    /// only in IAttackMode_16 and allowArray03 only in the ending of IAttackMode_12.
    /// </summary>
    private Vector2[] allowArray01 = new Vector2[] { new Vector2(-8f, -6f), new Vector2(-8f, 6f), new Vector2(0f, -6f), new Vector2(0f, 6f), new Vector2(8f, -6f), new Vector2(-8f, 6f) };
    private Vector2[] allowArray02 = new Vector2[] { new Vector2(6f, -3f), new Vector2(6f, 3f), new Vector2(6f, 0f), new Vector2(-7f, 3f), new Vector2(-7f, -3f), new Vector2(-7f, 0f) };
    private Vector2[] allowArray03 = new Vector2[] { new Vector2(0f, -6f), new Vector2(8f, -6f) };
    private float clearPlayerEnergyTime = 15f;

    /// <summary>
    /// Stores the boss and builds the spawn tables, then returns this so the caller can hold the
    /// behaviour through IBossBehavie. Every attack indexes these arrays, so this call must come
    /// before any of them.
    /// </summary>
    public IBossBehavie SetBehavie(BossMain bossMain)
    {
        boss = bossMain;
        List<Vector2> points = new List<Vector2>();
        // Builds a left column one unit apart: i = 0 gives (-19, -9.5) and i = 31 gives (-19,
        // 21.5).
        for (int i = 0; i < 32; i++)
        {
            float space = 1f;
            points.Add(new Vector2(-19f, -9.5f + space * i));
        }
        leftSideArrary = points.ToArray();
        points.Clear();
        for (int i = 0; i < 32; i++)
        {
            float space = 1f;
            points.Add(new Vector2(24f, -9.5f + space * i));
        }
        rightSideArrary = points.ToArray();
        points.Clear();
        // Builds the top row 1.5 units apart: i = 0 gives x -24 and i = 35 gives x 28.5, all at y
        // 9.5.
        for (int i = 0; i < 36; i++)
        {
            float space = 1.5f;
            points.Add(new Vector2(-24f + space * i, 9.5f));
        }
        topSideArrary = points.ToArray();
        energyDefautArray = new int[] { 0, 4, 6, 8, 20, 24, 36, 38, 40, 44, 10, 30 };
        // Filled column by column at index x * rows + y. For example x = 2, y = 3 lands at index
        // 13 with position (-16 + 8, -8 + 12) = (-8, 4).
        posArrary = new Vector2[45];
        int columns = 9;
        int rows = 5;
        for (int x = 0; x < columns; x++)
        {
            for (int y = 0; y < rows; y++)
            {
                posArrary[x * rows + y] = new Vector2(connerLT.x + x * wSpace, connerLT.y + y * hSpace);
            }
        }
        return this;
    }

    /// <summary>
    /// Runs every frame. It switches automatic energy creation on when every tracked energy is gone
    /// and off otherwise, and it applies the buff heal on a timer.
    /// </summary>
    public void CustomUpdate()
    {
        // With three tracked energies, the setting turns on only once all three compare equal to
        // null, since missingCount must reach currentEnergies.Count.
        if (currentEnergies.Count > 0)
        {
            int missingCount = 0;
            foreach (Energy energy in currentEnergies)
            {
                if (energy == null)
                {
                    missingCount++;
                }
            }
            if (missingCount >= currentEnergies.Count)
            {
                if (!currentEnergyAuto)
                {
                    currentEnergyAuto = true;
                    boss.AutoCreateEnergySetting(true, 1, -1f, 0.1f, 0.1f, 0.9f, 0.9f, allowArray01, null);
                }
            }
            else if (currentEnergyAuto)
            {
                // At least one tracked energy still exists, so auto creation is switched off
                // again. The flag makes this happen once, not every frame.
                currentEnergyAuto = false;
                boss.AutoCreateEnergySetting(false, 1, -1f, 0.1f, 0.1f, 0.9f, 0.9f, null, null);
                Debug.Log("被關掉了 ?");
            }
        }
        else if (currentEnergyAuto)
        {
            // An empty list counts as nothing to wait for, and auto creation is switched off.
            currentEnergyAuto = false;
            boss.AutoCreateEnergySetting(false, 1, -1f, 0.1f, 0.1f, 0.9f, 0.9f, null, null);
            Debug.Log("被關掉了 ?");
        }
        if (isOpenFeBuff)
        {
            // healCount is reset to 0 rather than reduced by healTime, so each heal comes on the
            // first frame after 0.5 s has passed, slightly later than every 0.5 s.
            healCount += Time.deltaTime;
            if (healCount > healTime)
            {
                MyGame.m.stand.Heal(999f);
                healCount = 0f;
            }
        }
    }

    /// <summary>
    /// Callback that IAttackMode_17 registers on the player. When it fires, it registers the next,
    /// empty phase handler in its place and starts the IFeDrama cutscene.
    /// </summary>
    private void OnHurtConditionHp()
    {
        MyGame.m.stand.RegisterOnHurtWhenCondition(OnHurtConditionHpPhase02, 0f);
        StartCoroutine(IFeDrama());
    }

    private void OnHurtConditionHpPhase02()
    {
    }

    /// <summary>
    /// Interrupt handler. It stops the hoof loop, switches energy creation off unless
    /// dontClearOnBreaking is set, cancels and ends any move, keeps the current facing, and clears
    /// isStrikeing. Setting checkReset makes the next attack mode return the knight to its start
    /// position first.
    /// </summary>
    public override void OnBreaking()
    {
        SoundManager.m.StopLoopAudio("battle_horseStep", -1);
        Debug.Log("OnBreaking");
        if (!dontClearOnBreaking)
        {
            currentEnergyAuto = false;
            boss.AutoCreateEnergySetting(false, 1, -1f, 0.1f, 0.1f, 0.9f, 0.9f, null, null);
        }
        boss.CancelAction();
        boss.MoveEnd();
        boss.KillMove();
        boss.FlipFace(boss.isFaceFlip, false);
        isStrikeing = false;
        checkReset = true;
        // During process 8, a player at 30 hp or less is lifted to 35 before the base break logic
        // runs.
        if (boss.currentProcess == 8 && MyGame.m.stand.hp <= 30f)
        {
            MyGame.m.stand.hp = 35f;
        }
        base.OnBreaking();
    }

    /// <summary>
    /// Steps off a repeat of the last value and wraps by one period. For example, with maxLimit 4
    /// and last value 3, an input of 3 becomes 4 and then wraps to 0. The result is stored for the
    /// next call.
    /// </summary>
    private int DontRepeat(int currentValue, int maxLimit)
    {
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
    /// Wraps an index by exactly one period. With maxLimit 32, -1 becomes 31 and 33 becomes 1;
    /// values more than one period out remain out of range.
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

    protected override bool FilterTriggerCoroutine(int boxIndex, int pureIndex)
    {
        return base.FilterTriggerCoroutine(boxIndex, pureIndex);
    }

    /// <summary>
    /// Fires one square bomber per top-row index, 0.02 s apart, in the order ShuffleIntList
    /// returns, at angle 240. The first needPurpleNum shots use the CanKill key, so which column
    /// gets it depends on the shuffle. Every index must be below 36.
    /// </summary>
    private IEnumerator ArrowFormation(int[] indexArray, int needPurpleNum)
    {
        int[] shuffled = m.ShuffleIntList(indexArray.ToArray());
        foreach (int index in shuffled)
        {
            yield return new WaitForSeconds(0.02f);
            if (needPurpleNum > 0)
            {
                m.FireBase(mKnightSquareCoreBomberCanKill, topSideArrary[index], 240f, 1, 0f, 6f, 8f, 0, 0, 0);
                needPurpleNum--;
            }
            else
            {
                m.FireBase(mKnightSquareCoreBomber, topSideArrary[index], 240f, 1, 0f, 6f, 8f, 0, 0, 0);
            }
        }
    }

    /// <summary>
    /// Fires one spear per index, 0.02 s apart, in shuffled order. From the right column they fire
    /// at 180 degrees with the trailing args 1, 1; from the left at 0 degrees with 0, 0. An empty
    /// index array produces no spears, which ISearSkill relies on for waves with no CanKill spear.
    /// </summary>
    private IEnumerator ISpearFormation(int[] indexArray, bool isRight, bool canKill)
    {
        int[] shuffled = m.ShuffleIntList(indexArray.ToArray());
        if (isRight)
        {
            foreach (int index in shuffled)
            {
                yield return new WaitForSeconds(0.02f);
                if (canKill)
                {
                    m.FireBase(mKnightSpearBomberLeaderCanKill, rightSideArrary[index], 180f, 1, 0f, 8f, 8f, 0, 1, 1);
                }
                else
                {
                    m.FireBase(mKnightSpearBomberLeader, rightSideArrary[index], 180f, 1, 0f, 8f, 8f, 0, 1, 1);
                }
            }
        }
        else
        {
            foreach (int index in shuffled)
            {
                yield return new WaitForSeconds(0.02f);
                if (canKill)
                {
                    m.FireBase(mKnightSpearBomberLeaderCanKill, leftSideArrary[index], 0f, 1, 0f, 8f, 8f, 0, 0, 0);
                }
                else
                {
                    m.FireBase(mKnightSpearBomberLeader, leftSideArrary[index], 0f, 1, 0f, 8f, 8f, 0, 0, 0);
                }
            }
        }
    }

    /// <summary>
    /// Telegraphed charge along the current lane. It fires the strike warning bomber, waits 2 s,
    /// then moves the hidden knight to the opposite rest point at 30 units per second and turns it
    /// around. For example, going from x -14 to x 14 covers 28 units in about 0.93 s, inside the
    /// following 1 s wait.
    /// </summary>
    private IEnumerator IKnightStrike()
    {
        isStrikeing = true;
        boss.TriggerActionTip(false, 0, 1f);
        SoundManager.m.PlayLoopAudio("bullet_ironPreStrike", 2f, 1f, -1, false);
        Vector2 offset = Vector2.zero;
        string partName = knightStrikeBigPartCut;
        if (floor == 1)
        {
            partName = knightStrikeBig;
        }
        // A flipped knight fires at 0 degrees and charges to the right rest point, then unflips.
        // An unflipped knight fires at 180 degrees, charges left, and ends flipped, so each strike
        // alternates sides.
        if (boss.isFaceFlip)
        {
            m.FireAdvanced(mBomberKnightStrikeBig, "Advance", partName, (Vector2)boss.transform.position + offset, 0f, 1, 0f, 28f, 2f, 4, 0, 0f, 0f, 1f);
        }
        else
        {
            m.FireAdvanced(mBomberKnightStrikeBig, "Advance", partName, (Vector2)boss.transform.position + offset, 180f, 1, 0f, 28f, 2f, 4, 1, 0f, 0f, 1f);
        }
        // At difficulty 2 or above, a 6-bullet ring is fired twice from the start position, 0.35 s
        // apart.
        if (MyGame.difficultyValue >= 2)
        {
            StartCoroutine(IKnightCoreBoom(6, 2, boss.transform.position));
        }
        // This 2 s wait matches the warning time before the knight actually moves.
        yield return new WaitForSeconds(2f);
        SoundManager.m.PlayLoopAudio("battle_horseStep", -1f, 1f, -1, false);
        ShakeManager.KnightStrikeShakeShort();
        boss.DoAction(1f);
        boss.Hide(4f);
        bool toFlip = false;
        if (boss.isFaceFlip)
        {
            Vector2 target = new Vector2(knightRightPos.x, floorHeights[floor]);
            float distance = Vector2.Distance(transform.position, target);
            boss.MoveTo(target, distance / 30f, false, 2f, false);
            StartCoroutine(IFireByLineEX(mBomberNone, transform.position, target, 8, true));
            StartCoroutine(IFireByLineEX(mBomberNone, transform.position, target, 8, false));
            toFlip = false;
        }
        else
        {
            Vector2 target = new Vector2(knightLeftPos.x, floorHeights[floor]);
            float distance = Vector2.Distance(transform.position, target);
            boss.MoveTo(target, distance / 30f, false, 2f, false);
            StartCoroutine(IFireByLineEX(mBomberNone, transform.position, target, 8, true));
            StartCoroutine(IFireByLineEX(mBomberNone, transform.position, target, 8, false));
            toFlip = true;
        }
        yield return new WaitForSeconds(1f);
        SoundManager.m.StopLoopAudio("battle_horseStep", -1);
        boss.FlipFace(toFlip, false);
        boss.Show(4f);
        isStrikeing = false;
    }

    /// <summary>
    /// Same telegraph as IKnightStrike, but the charge ends at the off-screen Over point (x ±26).
    /// SwitchFloor then places the knight at an off-screen point on the other lane. For example,
    /// from x 14 to x -26 is 40 units, about 1.33 s at speed 30, inside the 2 s wait. Passing noTip
    /// as true suppresses the lane warning.
    /// </summary>
    private IEnumerator IKnightStrikeOver(bool noTip = false)
    {
        isStrikeing = true;
        boss.TriggerActionTip(false, 0, 1f);
        SoundManager.m.PlayLoopAudio("bullet_ironPreStrike", 2f, 1f, -1, false);
        Vector2 offset = Vector2.zero;
        string partName = knightStrikeBigPartCut;
        if (floor == 1)
        {
            partName = knightStrikeBig;
        }
        if (boss.isFaceFlip)
        {
            m.FireAdvanced(mBomberKnightStrikeBig, "Advance", partName, (Vector2)boss.transform.position + offset, 0f, 1, 0f, 28f, 2f, 4, 0, 0f, 0f, 1f);
        }
        else
        {
            m.FireAdvanced(mBomberKnightStrikeBig, "Advance", partName, (Vector2)boss.transform.position + offset, 180f, 1, 0f, 28f, 2f, 4, 1, 0f, 0f, 1f);
        }
        if (MyGame.difficultyValue >= 2)
        {
            StartCoroutine(IKnightCoreBoom(6, 2, boss.transform.position));
        }
        yield return new WaitForSeconds(2f);
        SoundManager.m.PlayLoopAudio("battle_horseStep", -1f, 1f, -1, false);
        // This uses the longer shake than IKnightStrike's short one, matching the longer charge.
        ShakeManager.KnightStrikeShake();
        boss.DoAction(1f);
        boss.Hide(4f);
        bool toFlip = false;
        if (boss.isFaceFlip)
        {
            Vector2 target = new Vector2(knightRightOverPos.x, floorHeights[floor]);
            float distance = Vector2.Distance(transform.position, target);
            boss.MoveTo(target, distance / 30f, false, 2f, false);
            StartCoroutine(IFireByLineEX(mBomberNone, transform.position, target, 8, true));
            StartCoroutine(IFireByLineEX(mBomberNone, transform.position, target, 8, false));
            toFlip = false;
        }
        else
        {
            Vector2 target = new Vector2(knightLeftOverPos.x, floorHeights[floor]);
            float distance = Vector2.Distance(transform.position, target);
            boss.MoveTo(target, distance / 30f, false, 2f, false);
            StartCoroutine(IFireByLineEX(mBomberNone, transform.position, target, 8, true));
            StartCoroutine(IFireByLineEX(mBomberNone, transform.position, target, 8, false));
            toFlip = true;
        }
        yield return new WaitForSeconds(2f);
        SoundManager.m.StopLoopAudio("battle_horseStep", -1);
        boss.FlipFace(toFlip, false);
        SwitchFloor(noTip);
        isStrikeing = false;
    }

    /// <summary>
    /// Untelegraphed charge. It skips the action tip and pre-strike sound, hides for 0.3 s, fires
    /// the fast strike bomber, and moves 0.2 s later. Like IKnightStrike, it stops at the on-screen
    /// rest point on the same lane.
    /// </summary>
    private IEnumerator IKnightStrikeFast()
    {
        isStrikeing = true;
        boss.Hide(4f);
        yield return new WaitForSeconds(0.3f);
        Vector2 offset = Vector2.zero;
        string partName = knightStrikeBigPartCut;
        if (floor == 1)
        {
            partName = knightStrikeBig;
        }
        if (boss.isFaceFlip)
        {
            m.FireAdvanced(mBomberKnightStrikeFastBig, "Advance", partName, (Vector2)boss.transform.position + offset, 0f, 1, 0f, 28f, 2f, 4, 0, 0f, 0f, 1f);
        }
        else
        {
            m.FireAdvanced(mBomberKnightStrikeFastBig, "Advance", partName, (Vector2)boss.transform.position + offset, 180f, 1, 0f, 28f, 2f, 4, 1, 0f, 0f, 1f);
        }
        yield return new WaitForSeconds(0.2f);
        SoundManager.m.PlayLoopAudio("battle_horseStep", -1f, 1f, -1, false);
        ShakeManager.KnightStrikeShake();
        boss.DoAction(1f);
        bool toFlip = false;
        Vector2 pos = Vector2.zero;
        if (boss.isFaceFlip)
        {
            pos = new Vector2(knightRightPos.x, floorHeights[floor]);
            float distance = Vector2.Distance(transform.position, pos);
            boss.MoveTo(pos, distance / 30f, false, 2f, false);
            StartCoroutine(IFireByLineEX(mBomberNone, transform.position, pos, 8, true));
            StartCoroutine(IFireByLineEX(mBomberNone, transform.position, pos, 8, false));
            toFlip = false;
        }
        else
        {
            pos = new Vector2(knightLeftPos.x, floorHeights[floor]);
            float distance = Vector2.Distance(transform.position, pos);
            boss.MoveTo(pos, distance / 30f, false, 2f, false);
            StartCoroutine(IFireByLineEX(mBomberNone, transform.position, pos, 8, true));
            StartCoroutine(IFireByLineEX(mBomberNone, transform.position, pos, 8, false));
            toFlip = true;
        }
        yield return new WaitForSeconds(1.5f);
        // At difficulty 2 or above, a single 18-bullet ring bursts at the destination 1.5 s after
        // the charge starts, which is after the move has finished.
        if (MyGame.difficultyValue >= 2)
        {
            StartCoroutine(IKnightCoreBoom(18, 1, pos));
        }
        yield return new WaitForSeconds(0.5f);
        SoundManager.m.StopLoopAudio("battle_horseStep", -1);
        boss.FlipFace(toFlip, false);
        boss.Show(4f);
        isStrikeing = false;
    }

    /// <summary>
    /// Plays a fixed set of top-row waves chosen by index, 1.5 s apart. An index other than 0, 1 or
    /// 2 leaves the list empty and nothing fires. Each wave runs as its own ArrowFormation, so a
    /// wave keeps spawning while the next wait runs.
    /// </summary>
    private IEnumerator IArrowSkill(int index, int needPurpleNum, int waveSplit)
    {
        List<int[]> list = new List<int[]>();
        switch (index)
        {
            case 0:
                // At difficulty 2 or above, the last three waves are full runs of seven indices.
                // Below that, each run has one index missing (12, 19, 26), leaving a gap.
                if (MyGame.difficultyValue >= 2)
                {
                    list.Add(new int[] { 2, 3, 4, 6, 7, 8 });
                    list.Add(new int[] { 9, 10, 11, 12, 13, 14, 15 });
                    list.Add(new int[] { 16, 17, 18, 19, 20, 21, 22 });
                    list.Add(new int[] { 23, 24, 25, 26, 27, 28, 29 });
                }
                else
                {
                    list.Add(new int[] { 2, 3, 4, 6, 7, 8 });
                    list.Add(new int[] { 9, 10, 11, 13, 14, 15 });
                    list.Add(new int[] { 16, 17, 18, 20, 21, 22 });
                    list.Add(new int[] { 23, 24, 25, 27, 28, 29 });
                }
                break;
            case 1:
                list.Add(new int[] { 0, 1, 2, 9, 10, 11, 18, 19, 20, 27, 28, 29 });
                list.Add(new int[] { 3, 4, 5, 12, 13, 14, 21, 22, 23, 30, 31, 32 });
                list.Add(new int[] { 6, 7, 8, 15, 16, 17, 24, 25, 26, 33, 34, 35 });
                break;
            case 2:
                list.Add(new int[] { 1, 3, 5, 10, 12, 14, 22, 24, 26 });
                list.Add(new int[] { 4, 6, 8, 14, 16, 18, 24, 26, 28, 30 });
                list.Add(new int[] { 2, 4, 6, 9, 11, 13, 21, 23, 25 });
                break;
        }
        for (int i = 0; i < list.Count; i++)
        {
            // waveSplit is used as a modulus and must not be 0. With waveSplit 2, waves 0 and 2
            // get needPurpleNum CanKill bombers and waves 1 and 3 get none.
            if (i % waveSplit == 0)
            {
                StartCoroutine(ArrowFormation(list[i], needPurpleNum));
            }
            else
            {
                StartCoroutine(ArrowFormation(list[i], 0));
            }
            yield return new WaitForSeconds(1.5f);
        }
    }

    /// <summary>
    /// Six side waves, 2 s apart. Each wave index i pairs a normal spear set list[i] with a CanKill
    /// set purpleList[i], so both lists must stay the same length. An index other than 0 or 1 fires
    /// nothing.
    /// </summary>
    private IEnumerator ISearSkill(int index, bool isRight)
    {
        List<int[]> list = new List<int[]>();
        List<int[]> purpleList = new List<int[]>();
        switch (index)
        {
            case 0:
                list.Add(new int[] { 2, 3, 4, 14, 15, 16 });
                purpleList.Add(new int[0]);
                list.Add(new int[] { 0, 1, 2, 11, 12, 13 });
                purpleList.Add(new int[] { 6 });
                list.Add(new int[] { 0, 1, 2, 14, 15, 16 });
                purpleList.Add(new int[0]);
                list.Add(new int[] { 4, 5, 6, 15, 16, 17 });
                purpleList.Add(new int[0]);
                list.Add(new int[] { 2, 3, 4, 14, 15, 16 });
                purpleList.Add(new int[] { 11 });
                list.Add(new int[] { 0, 1, 2, 14, 15, 16 });
                purpleList.Add(new int[0]);
                break;
            case 1:
                list.Add(new int[] { 2, 3, 4, 14, 15, 16 });
                purpleList.Add(new int[0]);
                list.Add(new int[] { 0, 1, 2, 5, 6, 7, 17, 18 });
                purpleList.Add(new int[] { 14 });
                list.Add(new int[] { 2, 3, 4, 13, 14, 15 });
                purpleList.Add(new int[0]);
                list.Add(new int[] { 0, 1, 6, 7, 17, 18, 19 });
                purpleList.Add(new int[0]);
                list.Add(new int[] { 2, 3, 4, 14, 15, 16 });
                purpleList.Add(new int[] { 7 });
                list.Add(new int[] { 2, 3, 4, 13, 14, 15 });
                purpleList.Add(new int[0]);
                break;
        }
        for (int i = 0; i < list.Count; i++)
        {
            StartCoroutine(ISpearFormation(list[i], isRight, false));
            StartCoroutine(ISpearFormation(purpleList[i], isRight, true));
            yield return new WaitForSeconds(2f);
        }
    }

    /// <summary>
    /// Flips floor between 0 and 1 and teleports the knight to the Over point on the side it faces
    /// away from, on the new lane. For example, after a strike-over that ends unflipped at x 26 on
    /// lane 0, the knight reappears at (26, 6). A floor value other than 0 or 1 is left as it is.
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
            if (!noTip)
            {
                // The warning marker sits 1 unit below the new lane, 13 units in from the side the
                // knight will come from, and points the way the charge will go.
                m.FireBase(mBomberKnightWarningLeader, new Vector2(knightLeftWarning, floorHeights[floor] - 1f), 180f, 1, 0f, 0f, 0f, 0, 0, 0);
            }
        }
        else
        {
            boss.TelepleTo(new Vector2(knightRightOverPos.x, floorHeights[floor]));
            if (!noTip)
            {
                m.FireBase(mBomberKnightWarningLeader, new Vector2(knightRightWarning, floorHeights[floor] - 1f), 0f, 1, 0f, 0f, 0f, 0, 0, 0);
            }
        }
    }

    /// <summary>
    /// Rebuilds the opening walls when the battle continues and walks the knight back in. Twelve
    /// walls are spaced 3 apart from x -16.5 to x 16.5 at y -0.75, spawned one every 0.02 s in
    /// shuffled order. The boss is unlocked only after the walk-in.
    /// </summary>
    protected override IEnumerator IAttackMode_continueBattle()
    {
        List<Vector2> wallPositions = new List<Vector2>();
        for (int i = 0; i < 12; i++)
        {
            wallPositions.Add(new Vector2(connerLT.x - 0.5f + i * 3f, -0.75f));
        }
        Vector2[] shuffled = m.ShuffleVector2List(wallPositions.ToArray());
        foreach (Vector2 pos in shuffled)
        {
            // At difficulty 2 or above, each wall gets a matching kill rectangle at y 9.8 and y
            // -9.8, stored in dangerousRects so IAttackMode_01 can remove them.
            if (MyGame.difficultyValue >= 2)
            {
                PermanentObject danger = MyGame.m.toolLoadMusicLevel.CreateEnity(mSafetyPixelKillRectSmall, new Vector2(pos.x, 9.8f), null) as PermanentObject;
                danger.ActionOn(2f);
                dangerousRects.Add(danger);
                danger = MyGame.m.toolLoadMusicLevel.CreateEnity(mSafetyPixelKillRectSmall, new Vector2(pos.x, -9.8f), null) as PermanentObject;
                danger.ActionOn(2f);
                dangerousRects.Add(danger);
            }
            PermanentObject wall = MyGame.m.toolLoadMusicLevel.CreateEnity(mSafetyPixelKillRectWallSmall, pos, null) as PermanentObject;
            wall.ActionOn(2f);
            tempWallRects.Add(wall);
            yield return new WaitForSeconds(0.02f);
        }
        yield return new WaitForSeconds(1f);
        ShakeManager.SomeBigObjectTriggerShort();
        yield return new WaitForSeconds(1.5f);
        boss.MoveTo(knightRightPos, 1f, true, 1f, false);
        SoundManager.m.PlayLoopAudio("battle_horseStep", 1f, 1f, -1, false);
        yield return new WaitForSeconds(1.5f);
        boss.isLockNewAction = false;
        yield return null;
    }

    /// <summary>
    /// Opening sequence. Energy creation is turned off, the knight returns and rides in to the
    /// right rest point, the start dialogue plays, the wall row is raised at y -0.5, and energy
    /// creation is turned back on with allowArray01 before unlocking.
    /// </summary>
    protected override IEnumerator IAttackMode_00()
    {
        boss.AutoCreateEnergySetting(false, 1, -1f, 0.1f, 0.1f, 0.9f, 0.9f, allowArray01, null);
        yield return new WaitForSeconds(ReturnFirstPos(false));
        boss.MoveTo(knightRightPos, 0.75f, true, 2f, false);
        SoundManager.m.PlayLoopAudio("battle_horseStep", 1f, 1f, -1, false);
        yield return new WaitForSeconds(1f);
        string[] lines = boss.contentDic["inBattleStart"].ToArray();
        MyGame.m.uiBattleMessage.ActivateLineTrack(lines, true);
        // Polls every 0.13 s until the dialogue track ends, so nothing after it runs while lines
        // are still showing. The same loop appears after every ActivateLineTrack call in this
        // class.
        while (MyGame.m.uiBattleMessage.CheckLineTrackIsRuning())
        {
            yield return new WaitForSeconds(0.13f);
        }
        List<Vector2> wallPositions = new List<Vector2>();
        for (int i = 0; i < 12; i++)
        {
            wallPositions.Add(new Vector2(connerLT.x - 0.5f + i * 3f, -0.5f));
        }
        Vector2[] shuffled = m.ShuffleVector2List(wallPositions.ToArray());
        foreach (Vector2 pos in shuffled)
        {
            if (MyGame.difficultyValue >= 2)
            {
                PermanentObject danger = MyGame.m.toolLoadMusicLevel.CreateEnity(mSafetyPixelKillRectSmall, new Vector2(pos.x, 9.8f), null) as PermanentObject;
                danger.ActionOn(2f);
                dangerousRects.Add(danger);
                danger = MyGame.m.toolLoadMusicLevel.CreateEnity(mSafetyPixelKillRectSmall, new Vector2(pos.x, -9.8f), null) as PermanentObject;
                danger.ActionOn(2f);
                dangerousRects.Add(danger);
            }
            PermanentObject wall = MyGame.m.toolLoadMusicLevel.CreateEnity(mSafetyPixelKillRectWallSmall, pos, null) as PermanentObject;
            wall.ActionOn(2f);
            tempWallRects.Add(wall);
            yield return new WaitForSeconds(0.02f);
        }
        yield return new WaitForSeconds(1f);
        ShakeManager.SomeBigObjectTriggerShort();
        yield return new WaitForSeconds(1.5f);
        boss.AutoCreateEnergySetting(true, 1, -1f, 0.1f, 0.1f, 0.9f, 0.9f, allowArray01, null);
        yield return new WaitForSeconds(2f);
        boss.isLockNewAction = false;
        yield return null;
    }

    /// <summary>
    /// Fires num flag rolls around pos, one every delay seconds. The angle is angle * i, so 45 with
    /// num 9 covers 0 through 360 degrees, with the first and last at the same heading.
    /// </summary>
    private IEnumerator IFireFlagRoll(Vector2 pos, float angle, int num, float delay)
    {
        for (int i = 0; i < num; i++)
        {
            FireFlagRoll(pos, angle * i);
            yield return new WaitForSeconds(delay);
        }
    }

    /// <summary>
    /// Spawns the flag 22 units from pos along the given angle. For example, angle 45 from the
    /// origin gives about (15.56, 15.56). The fire angle is converted back from the same direction
    /// vector.
    /// </summary>
    private void FireFlagRoll(Vector2 pos, float angle)
    {
        Vector2 dir = AngleTool.Angle2dir(angle);
        Vector2 firePos = pos + dir * 22f;
        float fireAngle = AngleTool.dir2DtoAngleZ(dir);
        m.FireAdvanced(mBomberKnightLeaderFlagRoll, "Advance", null, firePos, fireAngle, 1, 0f, 9f, 8f, 0, 0, 0f, 0f, 1f);
    }

    /// <summary>
    /// Phase change. After dialogue, it switches off every wall and edge rectangle 0.02 s apart,
    /// clears both lists, removes the level background, and creates bgStar at (20, 0) before
    /// turning energy creation back on.
    /// </summary>
    protected override IEnumerator IAttackMode_01()
    {
        boss.AutoCreateEnergySetting(false, 1, -1f, 0.1f, 0.1f, 0.9f, 0.9f, allowArray01, null);
        yield return new WaitForSeconds(ReturnFirstPos(true));
        string[] lines = boss.contentDic["inBattleContent10"].ToArray();
        MyGame.m.uiBattleMessage.ActivateLineTrack(lines, true);
        while (MyGame.m.uiBattleMessage.CheckLineTrackIsRuning())
        {
            yield return new WaitForSeconds(0.13f);
        }
        foreach (PermanentObject obj in tempWallRects)
        {
            yield return new WaitForSeconds(0.02f);
            obj.ActionOff();
        }
        foreach (PermanentObject obj in dangerousRects)
        {
            yield return new WaitForSeconds(0.02f);
            obj.ActionOff();
        }
        tempWallRects.Clear();
        dangerousRects.Clear();
        MyGame.m.toolLoadMusicLevel.DeleteLevelBg();
        yield return new WaitForSeconds(1f);
        MyGame.m.toolLoadMusicLevel.CreateEnity(bgStar, new Vector2(20f, 0f), null);
        yield return new WaitForSeconds(1f);
        boss.AutoCreateEnergySetting(true, 1, -1f, 0.1f, 0.1f, 0.9f, 0.9f, allowArray01, null);
        boss.isLockNewAction = false;
        yield return null;
    }

    /// <summary>
    /// currentArgs[0] equal to 1 selects the strike ending, and currentArgs[1] selects the flag
    /// pattern (0 or 1). Any other pattern value skips straight to the ending.
    /// </summary>
    protected override IEnumerator IAttackMode_02()
    {
        float[] args = currentArgs;
        bool activeStrike = args[0] == 1f;
        int mode = (int)args[1];
        yield return new WaitForSeconds(1f);
        switch (mode)
        {
            case 0:
                // The roll coroutine runs for about 9 s on its own, while this waits only 7.5 s,
                // so its last rolls overlap the ending.
                StartCoroutine(IFireFlagRoll(Vector2.zero, 45f, 9, 1f));
                yield return new WaitForSeconds(7.5f);
                break;
            case 1:
                yield return new WaitForSeconds(1f);
                FireFlagRoll(new Vector2(-10f, 0f), 45f);
                yield return new WaitForSeconds(1f);
                FireFlagRoll(new Vector2(0f, 0f), 45f);
                yield return new WaitForSeconds(1f);
                FireFlagRoll(new Vector2(10f, 0f), 45f);
                yield return new WaitForSeconds(1f);
                yield return new WaitForSeconds(1f);
                FireFlagRoll(new Vector2(10f, 0f), 135f);
                yield return new WaitForSeconds(1f);
                FireFlagRoll(new Vector2(0f, 0f), 135f);
                yield return new WaitForSeconds(1f);
                FireFlagRoll(new Vector2(-10f, 0f), 135f);
                yield return new WaitForSeconds(1f);
                FireFlagRoll(new Vector2(4f, 0f), 30f);
                yield return new WaitForSeconds(1f);
                FireFlagRoll(new Vector2(-4f, 0f), 150f);
                yield return new WaitForSeconds(1f);
                FireFlagRoll(new Vector2(4f, 0f), 30f);
                yield return new WaitForSeconds(1f);
                FireFlagRoll(new Vector2(-4f, 0f), 150f);
                break;
        }
        // Strike ending: a strike-over, two aimed spears 1 s apart, then a fast strike 5.5 s after
        // the strike-over began. That gap is past the strike-over's own 4 s, so the knight has
        // already switched lanes.
        if (activeStrike)
        {
            StartCoroutine(IKnightStrikeOver(false));
            for (int i = 0; i < 2; i++)
            {
                StartCoroutine(IKnightThrowSpear(1));
                yield return new WaitForSeconds(1f);
            }
            yield return new WaitForSeconds(2f);
            yield return new WaitForSeconds(1.5f);
            StartCoroutine(IKnightStrikeFast());
        }
        else
        {
            for (int i = 0; i < 3; i++)
            {
                StartCoroutine(IKnightThrowSpear(1));
                yield return new WaitForSeconds(1f);
            }
            yield return new WaitForSeconds(2.5f);
        }
        boss.isLockNewAction = false;
        yield return null;
    }

    /// <summary>
    /// Cutscene started from OnHurtConditionHp. The game is paused and the player made to watch
    /// while two dialogue blocks play around a white flash and the mFeBuff spawn. Then the player
    /// is fully healed, the healing buff turned on, the boss hurt condition cleared, and play
    /// resumed.
    /// </summary>
    private IEnumerator IFeDrama()
    {
        MyGame.gameStop = true;
        MyGame.m.stand.StopAndWatchDrama(true, false, 0f, false);
        string[] lines = boss.contentDic["inBattleContent13"].ToArray();
        MyGame.m.uiBattleMessage.ActivateLineTrack(lines, false);
        while (MyGame.m.uiBattleMessage.CheckLineTrackIsRuning())
        {
            yield return new WaitForSeconds(0.13f);
        }
        MyGame.m.uiTransferBG.Flash(Color.white, 0.25f, false);
        // The spawned bomber is kept in mFe so the ending in IAttackMode_12 can remove it.
        mFe = m.FireAdvanced(mFeBuff, "Advance", "", Vector2.zero, 0f, 0, 0f, 0f, 0f, 0, 0, 0f, 0f, 1f) as Bomber;
        lines = boss.contentDic["inBattleContent14"].ToArray();
        MyGame.m.uiBattleMessage.ActivateLineTrack(lines, false);
        while (MyGame.m.uiBattleMessage.CheckLineTrackIsRuning())
        {
            yield return new WaitForSeconds(0.13f);
        }
        MyGame.m.stand.Heal(999f);
        isOpenFeBuff = true;
        boss.RegisterOnHurtWhenCondition(false, null, 0f);
        MyGame.m.stand.StopAndWatchDrama(false, false, 0f, false);
        MyGame.gameStop = false;
    }

    /// <summary>
    /// Six flags from random right-column points at 180 degrees, 0.1 s apart, or 0.25 s apart while
    /// the buff is active. Random.Range with int bounds excludes the upper bound, so index stays
    /// within 0 to 31.
    /// </summary>
    protected override IEnumerator IAttackMode_03()
    {
        yield return new WaitForSeconds(ReturnFirstPos(false));
        float flagFeq = 0.1f;
        if (isOpenFeBuff)
        {
            flagFeq = 0.25f;
            IAttackMode_03Count++;
            if (flagFeq > 0.45f)
            {
                flagFeq = 0.45f;
            }
        }
        for (int i = 0; i < 6; i++)
        {
            int index = Random.Range(0, rightSideArrary.Length);
            m.FireAdvanced(mBomberFlag, "Advance", "", rightSideArrary[index], 180f, 1, 0f, 7.5f, 6f, 0, 0, 0f, 0f, 1f);
            yield return new WaitForSeconds(flagFeq);
        }
        boss.isLockNewAction = false;
        yield return null;
    }

    /// <summary>
    /// Slower flag stream: twelve flags 0.45 s apart, with the two speed arguments in the opposite
    /// order from IAttackMode_03.
    /// </summary>
    protected override IEnumerator IAttackMode_04()
    {
        yield return new WaitForSeconds(ReturnFirstPos(false));
        for (int i = 0; i < 12; i++)
        {
            int index = Random.Range(0, rightSideArrary.Length);
            m.FireAdvanced(mBomberFlag, "Advance", "", rightSideArrary[index], 180f, 1, 0f, 6f, 7.5f, 0, 0, 0f, 0f, 1f);
            yield return new WaitForSeconds(0.45f);
        }
        boss.isLockNewAction = false;
        yield return null;
    }

    /// <summary>
    /// Strike-over, then a fast strike. The 4 s plus 1.5 s gap lets the strike-over finish its lane
    /// switch before the fast strike starts from the new position.
    /// </summary>
    protected override IEnumerator IAttackMode_05()
    {
        yield return new WaitForSeconds(ReturnFirstPos(false));
        yield return new WaitForSeconds(1f);
        StartCoroutine(IKnightStrikeOver(false));
        yield return new WaitForSeconds(4f);
        yield return new WaitForSeconds(1.5f);
        StartCoroutine(IKnightStrikeFast());
        yield return new WaitForSeconds(3f);
        boss.isLockNewAction = false;
        yield return null;
    }

    /// <summary>
    /// One telegraphed strike. The 4.5 s wait covers its 2 s warning and 1 s travel with 1.5 s to
    /// spare.
    /// </summary>
    protected override IEnumerator IAttackMode_06()
    {
        yield return new WaitForSeconds(ReturnFirstPos(false));
        StartCoroutine(IKnightStrike());
        yield return new WaitForSeconds(4.5f);
        boss.isLockNewAction = false;
        yield return null;
    }

    /// <summary>
    /// Four arrow volleys using the pattern in currentArgs[0], interleaved with a strike-over and a
    /// fast strike. Difficulty 2 or above adds one more of each. The volleys are separate
    /// coroutines and overlap whatever strike is running.
    /// </summary>
    protected override IEnumerator IAttackMode_07()
    {
        yield return new WaitForSeconds(ReturnFirstPos(false));
        float[] args = currentArgs;
        int mode = (int)args[0];
        StartCoroutine(IArrowSkill(mode, 1, 2));
        yield return new WaitForSeconds(1f);
        StartCoroutine(IKnightStrikeOver(false));
        yield return new WaitForSeconds(1f);
        yield return new WaitForSeconds(1f);
        yield return new WaitForSeconds(1f);
        StartCoroutine(IArrowSkill(mode, 1, 2));
        yield return new WaitForSeconds(1f);
        yield return new WaitForSeconds(1.5f);
        StartCoroutine(IKnightStrikeFast());
        yield return new WaitForSeconds(1f);
        yield return new WaitForSeconds(1f);
        yield return new WaitForSeconds(1f);
        StartCoroutine(IArrowSkill(mode, 1, 2));
        yield return new WaitForSeconds(1f);
        if (MyGame.difficultyValue >= 2)
        {
            StartCoroutine(IKnightStrikeOver(false));
        }
        yield return new WaitForSeconds(1f);
        yield return new WaitForSeconds(1f);
        yield return new WaitForSeconds(1f);
        StartCoroutine(IArrowSkill(mode, 1, 2));
        yield return new WaitForSeconds(1f);
        if (MyGame.difficultyValue >= 2)
        {
            yield return new WaitForSeconds(1.5f);
            StartCoroutine(IKnightStrikeFast());
        }
        yield return new WaitForSeconds(1f);
        yield return new WaitForSeconds(1f);
        yield return new WaitForSeconds(1f);
        boss.isLockNewAction = false;
        yield return null;
    }

    /// <summary>
    /// Three arrow volleys with a strike alongside the first one, plus a second strike at
    /// difficulty 2 or above. currentArgs[0] picks the arrow pattern.
    /// </summary>
    protected override IEnumerator IAttackMode_08()
    {
        yield return new WaitForSeconds(ReturnFirstPos(false));
        float[] args = currentArgs;
        int mode = (int)args[0];
        StartCoroutine(IArrowSkill(mode, 1, 2));
        StartCoroutine(IKnightStrike());
        yield return new WaitForSeconds(4.5f);
        StartCoroutine(IArrowSkill(mode, 1, 2));
        yield return new WaitForSeconds(1f);
        yield return new WaitForSeconds(1f);
        if (MyGame.difficultyValue >= 2)
        {
            StartCoroutine(IKnightStrike());
        }
        yield return new WaitForSeconds(1f);
        yield return new WaitForSeconds(1f);
        StartCoroutine(IArrowSkill(mode, 1, 2));
        yield return new WaitForSeconds(1f);
        yield return new WaitForSeconds(1f);
        yield return new WaitForSeconds(1f);
        yield return new WaitForSeconds(1f);
        boss.isLockNewAction = false;
        yield return null;
    }

    protected override IEnumerator IAttackMode_09()
    {
        yield return new WaitForSeconds(ReturnFirstPos(false));
        float[] args = currentArgs;
        int mode = (int)args[0];
        int spearNum = (int)args[1];
        // Spawns one maze from mazeGroup01 at (17.5, 0) with the trailing args 52, 180, 1.5. A 5.5
        // s wait follows before the knight acts.
        m.FireAdvanced(AngleTool.PickStringInArray(mazeGroup01), "Advance", "", new Vector2(17.5f, 0f), 0f, 0, 0f, 0f, 0f, 0, 0, 52f, 180f, 1.5f);
        yield return new WaitForSeconds(5.5f);
        // currentArgs[0] of 0 strikes along the lane, and 1 does a strike-over without the lane
        // warning. Any other value skips the strike.
        switch (mode)
        {
            case 0:
                StartCoroutine(IKnightStrike());
                break;
            case 1:
                StartCoroutine(IKnightStrikeOver(true));
                break;
        }
        yield return new WaitForSeconds(5.5f);
        // This second ReturnFirstPos returns 0 unless OnBreaking ran after the first call and set
        // checkReset again.
        yield return new WaitForSeconds(ReturnFirstPos(false));
        // currentArgs[1] sets how many spears are thrown in each of the two volleys, one per
        // second.
        for (int i = 0; i < spearNum; i++)
        {
            StartCoroutine(IKnightThrowSpear(1));
            yield return new WaitForSeconds(1f);
        }
        yield return new WaitForSeconds(2.5f);
        StartCoroutine(IKnightStrike());
        yield return new WaitForSeconds(4.5f);
        for (int i = 0; i < spearNum; i++)
        {
            StartCoroutine(IKnightThrowSpear(1));
            yield return new WaitForSeconds(1f);
        }
        yield return new WaitForSeconds(8f);
        boss.isLockNewAction = false;
        yield return null;
    }

    /// <summary>
    /// Mid-fight dialogue that swaps the walls. The player watches while the old walls are switched
    /// off between two dialogue blocks, then ten kill rectangles take their place.
    /// </summary>
    protected override IEnumerator IAttackMode_10()
    {
        boss.AutoCreateEnergySetting(false, 1, -1f, 0.1f, 0.1f, 0.9f, 0.9f, allowArray01, null);
        yield return new WaitForSeconds(ReturnFirstPos(false));
        string[] lines = boss.contentDic["inBattleContent01"].ToArray();
        MyGame.m.stand.StopAndWatchDrama(true, false, 0f, false);
        MyGame.m.uiBattleMessage.ActivateLineTrack(lines, false);
        while (MyGame.m.uiBattleMessage.CheckLineTrackIsRuning())
        {
            yield return new WaitForSeconds(0.13f);
        }
        foreach (PermanentObject obj in tempWallRects)
        {
            yield return new WaitForSeconds(0.02f);
            obj.ActionOff();
        }
        lines = boss.contentDic["inBattleContent02"].ToArray();
        MyGame.m.uiBattleMessage.ActivateLineTrack(lines, false);
        while (MyGame.m.uiBattleMessage.CheckLineTrackIsRuning())
        {
            yield return new WaitForSeconds(0.13f);
        }
        MyGame.m.stand.StopAndWatchDrama(false, false, 0f, false);
        List<Vector2> wallPositions = new List<Vector2>();
        for (int i = 0; i < 12; i++)
        {
            // Skipping i 2 and 9 leaves gaps at x -10.5 and x 10.5 in the new row.
            if (i == 2 || i == 9)
            {
                continue;
            }
            wallPositions.Add(new Vector2(connerLT.x - 0.5f + i * 3f, -0.75f));
        }
        Vector2[] shuffled = m.ShuffleVector2List(wallPositions.ToArray());
        // The old walls are already switched off, so their references are dropped here before the
        // new rectangles are added to the same list.
        tempWallRects.Clear();
        foreach (Vector2 pos in shuffled)
        {
            PermanentObject wall = MyGame.m.toolLoadMusicLevel.CreateEnity(mSafetyPixelKillRectSmall, pos, null) as PermanentObject;
            wall.ActionOn(2f);
            tempWallRects.Add(wall);
            yield return new WaitForSeconds(0.02f);
        }
        ShakeManager.SomeBigObjectTriggerShort();
        yield return new WaitForSeconds(1.5f);
        boss.AutoCreateEnergySetting(true, 1, -1f, 0.1f, 0.1f, 0.9f, 0.9f, allowArray01, null);
        yield return new WaitForSeconds(1f);
        boss.isLockNewAction = false;
        yield return null;
    }

    /// <summary>
    /// A spear formation, a strike-over and a fast strike, followed by either three spear throws
    /// (currentArgs[1] equal to 1) or one more strike. The tail wait is 2 s shorter at difficulty 2
    /// or above.
    /// </summary>
    protected override IEnumerator IAttackMode_11()
    {
        yield return new WaitForSeconds(ReturnFirstPos(false));
        float[] args = currentArgs;
        int mode = (int)args[0];
        bool activeThrow = args[1] == 1f;
        // The formation comes from the right column when the knight is unflipped and from the left
        // when flipped.
        StartCoroutine(ISearSkill(mode, !boss.isFaceFlip));
        StartCoroutine(IKnightStrikeOver(false));
        yield return new WaitForSeconds(4f);
        yield return new WaitForSeconds(1.5f);
        StartCoroutine(IKnightStrikeFast());
        yield return new WaitForSeconds(6f);
        if (activeThrow)
        {
            for (int i = 0; i < 3; i++)
            {
                StartCoroutine(IKnightThrowSpear(1));
                yield return new WaitForSeconds(1f);
            }
        }
        else
        {
            StartCoroutine(IKnightStrike());
            yield return new WaitForSeconds(3f);
        }
        if (MyGame.difficultyValue >= 2)
        {
            yield return new WaitForSeconds(2f);
        }
        else
        {
            yield return new WaitForSeconds(4f);
        }
        yield return new WaitForSeconds(2f);
        boss.isLockNewAction = false;
        yield return null;
    }

    /// <summary>
    /// Scripted ending. Energy creation and the player hurt callback are switched off, the boss
    /// hurt condition is set, the walls are removed, and a chain of dialogue blocks and performer
    /// spawns (01 to 06) plays out. It ends by dealing 999 damage to the player.
    /// </summary>
    protected override IEnumerator IAttackMode_12()
    {
        List<Vector2> ignoreList = new List<Vector2>();
        boss.AutoCreateEnergySetting(false, 1, -1f, 0.1f, 0.1f, 0.9f, 0.9f, allowArray01, null);
        MyGame.m.stand.RegisterOnHurtWhenCondition(null, 0f);
        boss.RegisterOnHurtWhenCondition(true, null, 0f);
        foreach (PermanentObject obj in tempWallRects)
        {
            yield return new WaitForSeconds(0.02f);
            obj.ActionOff();
        }
        string[] lines = boss.contentDic["inBattleContent12"].ToArray();
        MyGame.m.stand.StopAndWatchDrama(true, false, 0f, false);
        MyGame.m.uiBattleMessage.ActivateLineTrack(lines, false);
        while (MyGame.m.uiBattleMessage.CheckLineTrackIsRuning())
        {
            yield return new WaitForSeconds(0.13f);
        }
        // mFe is null if IFeDrama never ran.
        if (mFe != null)
        {
            mFe.Killed();
        }
        yield return new WaitForSeconds(0.5f);
        MyGame.m.uiTransferBG.Flash(Color.white, 0.25f, false);
        ShakeManager.OneShotNew();
        isOpenFeBuff = false;
        // The buff is switched off before the player is teleported to (2, -6), so CustomUpdate
        // stops healing first.
        MyGame.m.stand.Teleplot(new Vector2(2f, -6f), true);
        yield return new WaitForSeconds(1.5f);
        lines = boss.contentDic["inBattleContent03"].ToArray();
        MyGame.m.uiBattleMessage.ActivateLineTrack(lines, false);
        while (MyGame.m.uiBattleMessage.CheckLineTrackIsRuning())
        {
            yield return new WaitForSeconds(0.13f);
        }
        yield return new WaitForSeconds(1f);
        m.FireBase("mBomberKnightEndPerformer01", Vector2.zero, 0f, 1, 0f, 0f, 0f, 0, 0, 0);
        yield return new WaitForSeconds(3f);
        lines = boss.contentDic["inBattleContent04"].ToArray();
        MyGame.m.uiBattleMessage.ActivateLineTrack(lines, false);
        while (MyGame.m.uiBattleMessage.CheckLineTrackIsRuning())
        {
            yield return new WaitForSeconds(0.13f);
        }
        m.FireBase("mBomberKnightEndPerformer02", Vector2.zero, 0f, 1, 0f, 0f, 0f, 0, 0, 0);
        yield return new WaitForSeconds(3f);
        lines = boss.contentDic["inBattleContent05"].ToArray();
        yield return new WaitForSeconds(2f);
        MyGame.m.uiBattleMessage.ActivateLineTrack(lines, false);
        while (MyGame.m.uiBattleMessage.CheckLineTrackIsRuning())
        {
            yield return new WaitForSeconds(0.13f);
        }
        m.FireBase("mBomberKnightEndPerformer03", Vector2.zero, 0f, 1, 0f, 0f, 0f, 0, 0, 0);
        yield return new WaitForSeconds(3f);
        MyGame.m.stand.StopAndWatchDrama(false, false, 0f, false);
        lines = boss.contentDic["inBattleContent06"].ToArray();
        MyGame.m.uiBattleMessage.ActivateLineTrack(lines, false);
        while (MyGame.m.uiBattleMessage.CheckLineTrackIsRuning())
        {
            yield return new WaitForSeconds(0.13f);
        }
        m.FireBase("mBomberKnightEndPerformer04", Vector2.zero, 0f, 1, 0f, 0f, 0f, 0, 0, 0);
        yield return new WaitForSeconds(3f);
        lines = boss.contentDic["inBattleContent07"].ToArray();
        MyGame.m.uiBattleMessage.ActivateLineTrack(lines, false);
        while (MyGame.m.uiBattleMessage.CheckLineTrackIsRuning())
        {
            yield return new WaitForSeconds(0.13f);
        }
        m.FireBase("mBomberKnightEndPerformer05", Vector2.zero, 0f, 1, 0f, 0f, 0f, 0, 0, 0);
        yield return new WaitForSeconds(3f);
        lines = boss.contentDic["inBattleContent08"].ToArray();
        MyGame.m.uiBattleMessage.ActivateLineTrack(lines, false);
        while (MyGame.m.uiBattleMessage.CheckLineTrackIsRuning())
        {
            yield return new WaitForSeconds(0.13f);
        }
        yield return new WaitForSeconds(1.5f);
        for (int i = 0; i < boss.energryRebornPosArray.Length; i++)
        {
            if (i == 5 || i == 3)
            {
                ignoreList.Add(boss.energryRebornPosArray[i]);
            }
        }
        boss.RegisterOnHurtWhenCondition(false, null, 0f);
        // Energy creation comes back with allowArray03, while the boss hurt condition is cleared
        // for the 12.5 s that follow.
        boss.AutoCreateEnergySetting(true, 1, -1f, 0.1f, 0.1f, 0.9f, 0.9f, allowArray03, null);
        yield return new WaitForSeconds(2f);
        yield return new WaitForSeconds(10.5f);
        lines = boss.contentDic["inBattleContent09"].ToArray();
        MyGame.m.uiBattleMessage.ActivateLineTrack(lines, false);
        while (MyGame.m.uiBattleMessage.CheckLineTrackIsRuning())
        {
            yield return new WaitForSeconds(0.13f);
        }
        m.FireBase("mBomberKnightEndPerformer06", Vector2.zero, 0f, 1, 0f, 0f, 0f, 0, 0, 0);
        yield return new WaitForSeconds(5f);
        MyGame.m.uiTransferBG.Flash(Color.red, 0.33f, false);
        yield return new WaitForSeconds(0.33f);
        // The final hit happens 0.33 s after the red flash starts, as the flash finishes.
        MyGame.m.stand.onHurt(0, 999, 0.1f, null);
        // 60000 s is over 16 hours, so the unlock below does not run within a normal session.
        yield return new WaitForSeconds(60000f);
        boss.isLockNewAction = false;
        yield return null;
    }

    protected override IEnumerator IAttackMode_13()
    {
        yield return new WaitForSeconds(ReturnFirstPos(true));
        int mode = (int)currentArgs[0];
        // Lane centres for the lancer maze: the default is a gentle wave, and currentArgs[0]
        // values 1 to 4 replace it. Every table has 11 entries, so the wait below is 2 + 0.5 × 11
        // = 7.5 s, covering the 5.5 s the maze takes to emit plus 2 s.
        float[] heights = new float[] { 0f, 1f, 2f, 3f, 3f, 2f, 1f, 0f, -1f, -2f, -3f };
        switch (mode)
        {
            case 1:
                heights = new float[] { 5f, 7f, 5f, 3f, 1f, 1f, 1f, 3f, 5f, 7f, 7f };
                break;
            case 2:
                heights = new float[] { -5f, -7f, -5f, -3f, -1f, -1f, -1f, -3f, -5f, -7f, -7f };
                break;
            case 3:
                heights = new float[] { -3f, -5f, -6f, -5f, -3f, 0f, 2f, 3f, 4f, 5f, 6f };
                break;
            case 4:
                heights = new float[] { 3f, 5f, 6f, 5f, 3f, 0f, -2f, -3f, -4f, -5f, -6f };
                break;
        }
        // At difficulty 2 or above, the maze gap is narrower (space 3 against 4) and a telegraphed
        // strike runs alongside it.
        if (MyGame.difficultyValue >= 2)
        {
            StartCoroutine(IKnightStrike());
            StartCoroutine(ISkillLancerMaze(heights, 3f, 0.5f));
            yield return new WaitForSeconds(2f + 0.5f * heights.Length);
        }
        else
        {
            StartCoroutine(ISkillLancerMaze(heights, 4f, 0.5f));
            yield return new WaitForSeconds(2f + 0.5f * heights.Length);
        }
        boss.isLockNewAction = false;
        yield return null;
    }

    /// <summary>
    /// Emits a top and bottom lancer pair at x 17.5 for each height, perSec apart, with a gap of 2
    /// × space between them. For example, height 3 with space 3 puts the top piece at y 6 and the
    /// bottom at y 0.
    /// </summary>
    private IEnumerator ISkillLancerMaze(float[] args, float space = 3.5f, float perSec = 0.5f)
    {
        Vector2 adjust = new Vector2(0f, space);
        foreach (float height in args)
        {
            Vector2 center = new Vector2(17.5f, height);
            m.FireAdvanced(mBomberLancerMazeTop, "Advance", null, center + adjust, 0f, 1, 0f, 0f, 0f, 0, 0, 20f, 180f, 5f);
            m.FireAdvanced(mBomberLancerMazeBot, "Advance", null, center - adjust, 0f, 1, 0f, 0f, 0f, 0, 0, 20f, 180f, 5f);
            yield return new WaitForSeconds(perSec);
        }
    }

    /// <summary>
    /// Two arrow volleys 4 s apart using pattern currentArgs[0]. Pattern 0 has four waves lasting 6
    /// s, so the two volleys overlap.
    /// </summary>
    protected override IEnumerator IAttackMode_14()
    {
        yield return new WaitForSeconds(ReturnFirstPos(false));
        float[] args = currentArgs;
        int mode = (int)args[0];
        StartCoroutine(IArrowSkill(mode, 1, 2));
        yield return new WaitForSeconds(4f);
        StartCoroutine(IArrowSkill(mode, 1, 2));
        yield return new WaitForSeconds(4f);
        boss.isLockNewAction = false;
        yield return null;
    }

    /// <summary>
    /// Throws num aimed spears. Each one shows an aim warning, waits 1 s, picks a target, fires a
    /// fast scan line and the spear, and shakes the screen 0.55 s later.
    /// </summary>
    private IEnumerator IKnightThrowSpear(int num)
    {
        for (int i = 0; i < num; i++)
        {
            m.FireAdvanced(mBomberKnightSpearAimPerformanceLeader, "Advance", null, boss.transform.position, 0f, 1, 0f, 0f, 0.5f, 0, 0, 0f, 0f, 1f);
            yield return new WaitForSeconds(1f);
            // Random.Range(0, 100) yields 0 to 99, so chance > 75 holds for 24 of 100 values.
            int chance = Random.Range(0, 100);
            // Leads the target by aiming at a point 7 units along the player's facing.
            Vector2 aheadPos = MyGame.m.stand.transform.position + MyGame.m.stand.transform.right * 7f;
            Vector2 dir = aheadPos - (Vector2)boss.transform.position;
            // It aims straight at the player instead in three cases: when the player is in scan
            // mode, on the 24 percent roll, or when the lead point falls outside the camera limit.
            if (MyGame.m.stand.GetIsScanMode() || chance > 75 || MyGame.m.cameraFollow.CheckOverLimitOutside(aheadPos, 0f))
            {
                dir = (Vector2)MyGame.m.stand.transform.position - (Vector2)boss.transform.position;
            }
            dir = dir.normalized;
            float angle = AngleTool.dir2DtoAngleZFlip(dir);
            m.FireAdvanced(mBomberScanStrikeFast, "Advance", null, boss.transform.position, angle, 1, 0f, 0f, 0.5f, 0, 0, 0f, 0f, 1f);
            // The right or left spear key is picked from the knight's facing; the angle is the
            // same either way.
            if (boss.isFaceFlip)
            {
                m.FireAdvanced(mBomberKnightSpearAimStrengtLeaderR, "Advance", null, boss.transform.position, angle, 1, 0f, 35f, 4f, 0, 0, 0f, 0f, 1f);
            }
            else
            {
                m.FireAdvanced(mBomberKnightSpearAimStrengtLeaderL, "Advance", null, boss.transform.position, angle, 1, 0f, 35f, 4f, 0, 0, 0f, 0f, 1f);
            }
            yield return new WaitForSeconds(0.5f);
            yield return new WaitForSeconds(0.05f);
            ShakeManager.OneShotNew();
        }
    }

    /// <summary>
    /// Lancer maze with spear throws. allTime = 2 + 0.5 × 11 = 7.5 s for every table.
    /// </summary>
    protected override IEnumerator IAttackMode_15()
    {
        yield return new WaitForSeconds(ReturnFirstPos(false));
        int mode = (int)currentArgs[0];
        float[] heights = new float[] { 0f, 1f, 2f, 3f, 3f, 2f, 1f, 0f, -1f, -2f, -3f };
        switch (mode)
        {
            case 1:
                heights = new float[] { 5f, 7f, 5f, 3f, 1f, 1f, 1f, 3f, 5f, 7f, 7f };
                break;
            case 2:
                heights = new float[] { -5f, -7f, -5f, -3f, -1f, -1f, -1f, -3f, -5f, -7f, -7f };
                break;
            case 3:
                heights = new float[] { -3f, -5f, -6f, -5f, -3f, 0f, 2f, 3f, 4f, 5f, 6f };
                break;
            case 4:
                heights = new float[] { 3f, 5f, 6f, 5f, 3f, 0f, -2f, -3f, -4f, -5f, -6f };
                break;
        }
        float allTime = 2f + 0.5f * heights.Length;
        if (MyGame.difficultyValue >= 2)
        {
            StartCoroutine(ISkillLancerMaze(heights, 3f, 0.5f));
            StartCoroutine(IKnightStrike());
            // At difficulty 2 or above, allTime becomes 3 after the fixed 4.5 s strike wait. The
            // four throws are then 3 × 0.165 = 0.495 s apart, and the final wait is 0.99 s.
            allTime -= 4.5f;
            yield return new WaitForSeconds(4.5f);
            yield return new WaitForSeconds(allTime * 0.165f);
            StartCoroutine(IKnightThrowSpear(1));
            yield return new WaitForSeconds(allTime * 0.165f);
            StartCoroutine(IKnightThrowSpear(1));
            yield return new WaitForSeconds(allTime * 0.165f);
            StartCoroutine(IKnightThrowSpear(1));
            yield return new WaitForSeconds(allTime * 0.165f);
            StartCoroutine(IKnightThrowSpear(1));
        }
        else
        {
            // Below difficulty 2, the two throws land at 2.475 s and 4.95 s, and the final wait
            // brings the total to about 7.4 s.
            StartCoroutine(ISkillLancerMaze(heights, 3.5f, 0.5f));
            yield return new WaitForSeconds(allTime * 0.33f);
            StartCoroutine(IKnightThrowSpear(1));
            yield return new WaitForSeconds(allTime * 0.33f);
            StartCoroutine(IKnightThrowSpear(1));
        }
        yield return new WaitForSeconds(allTime * 0.33f);
        boss.isLockNewAction = false;
        yield return null;
    }

    /// <summary>
    /// Switches energy creation to the allowArray02 positions and switches the walls off, leaving
    /// them in tempWallRects.
    /// </summary>
    protected override IEnumerator IAttackMode_16()
    {
        boss.AutoCreateEnergySetting(false, 1, -1f, 0.1f, 0.1f, 0.9f, 0.9f, allowArray02, null);
        yield return new WaitForSeconds(ReturnFirstPos(true));
        foreach (PermanentObject obj in tempWallRects)
        {
            yield return new WaitForSeconds(0.02f);
            obj.ActionOff();
        }
        boss.AutoCreateEnergySetting(true, 1, -1f, 0.1f, 0.1f, 0.9f, 0.9f, allowArray02, null);
        boss.isLockNewAction = false;
        yield return null;
    }

    /// <summary>
    /// Sets the boss hurt condition, plays dialogue, then arms OnHurtConditionHp on the player,
    /// which later starts IFeDrama.
    /// </summary>
    protected override IEnumerator IAttackMode_17()
    {
        boss.RegisterOnHurtWhenCondition(true, null, 0f);
        boss.AutoCreateEnergySetting(false, 1, -1f, 0.1f, 0.1f, 0.9f, 0.9f, allowArray01, null);
        yield return new WaitForSeconds(ReturnFirstPos(false));
        string[] lines = boss.contentDic["inBattleContent11"].ToArray();
        MyGame.m.uiBattleMessage.ActivateLineTrack(lines, true);
        while (MyGame.m.uiBattleMessage.CheckLineTrackIsRuning())
        {
            yield return new WaitForSeconds(0.13f);
        }
        boss.AutoCreateEnergySetting(true, 1, -1f, 0.1f, 0.1f, 0.9f, 0.9f, allowArray01, null);
        MyGame.m.stand.RegisterOnHurtWhenCondition(OnHurtConditionHp, 0f);
        boss.isLockNewAction = false;
        yield return null;
    }

    /// <summary>
    /// Returns how many seconds the caller should wait for the knight to reach its start position,
    /// and starts the move that gets it there.
    /// </summary>
    private float ReturnFirstPos(bool mustBeReturnFirstPos = false)
    {
        // With no pending reset, the knight is assumed to be in place and the wait is 0.
        if (!checkReset)
        {
            return 0f;
        }
        // The flag is consumed here, so only the first attack after a break does the return.
        checkReset = false;
        // Unless the return is forced, a knight within 0.2 units of any of the four lane rest
        // points counts as placed.
        if (!mustBeReturnFirstPos)
        {
            Vector2 bossPos = boss.transform.position;
            float rightLow = Vector2.Distance(bossPos, new Vector2(knightRightPos.x, floorHeights[0]));
            float rightHigh = Vector2.Distance(bossPos, new Vector2(knightRightPos.x, floorHeights[1]));
            float leftLow = Vector2.Distance(bossPos, new Vector2(knightLeftPos.x, floorHeights[0]));
            float leftHigh = Vector2.Distance(bossPos, new Vector2(knightLeftPos.x, floorHeights[1]));
            Debug.Log(string.Format("{0} _ {1}", rightLow, rightHigh) + string.Format("_ {0} _ {1}", leftLow, leftHigh));
            if (rightLow < 0.2f || rightHigh < 0.2f || leftLow < 0.2f || leftHigh < 0.2f)
            {
                return 0f;
            }
        }
        // When the camera check reports the knight outside the limits, IReturnFirstPos is called
        // with false. That path skips the strike-over and takes 2 s of waits plus the 1 s ride-in,
        // covered by the 3.5 s returned.
        if (MyGame.m.cameraFollow.CheckOverLimitOutside(boss.transform.position, 0f))
        {
            StartCoroutine(IReturnFirstPos(false));
            return 3.5f;
        }
        // A knight inside the camera first does a strike-over that carries it off-screen. That
        // adds 5 s, so this path returns 8.5 s.
        StartCoroutine(IReturnFirstPos(true));
        return 8.5f;
    }

    /// <summary>
    /// Brings the knight to the right rest point on the low lane. If isOnOutside is true, it first
    /// runs a strike-over with no warning and waits it out. It then hides, teleports to (26,
    /// -3.75), shows unflipped and rides to (14, -3.75) over 1 s.
    /// </summary>
    private IEnumerator IReturnFirstPos(bool isOnOutside)
    {
        if (isOnOutside)
        {
            yield return new WaitForSeconds(1f);
            StartCoroutine(IKnightStrikeOver(true));
            yield return new WaitForSeconds(4f);
        }
        boss.Hide(2f);
        yield return new WaitForSeconds(0.5f);
        boss.TelepleTo(knightRightOverPos);
        yield return new WaitForSeconds(0.5f);
        boss.Show(4f);
        boss.FlipFace(false, false);
        boss.MoveTo(knightRightPos, 1f, true, 2f, false);
        // The lane is reset after the teleport, because the strike-over above switches floor on
        // its own.
        floor = 0;
        yield return new WaitForSeconds(1f);
    }

    /// <summary>
    /// Fires wave rings of num evenly spaced bullets at pos, 0.35 s apart. For example, num 6 gives
    /// a 60-degree step. Each ring is rotated by a random start angle between 0 and one step, so
    /// successive rings do not line up.
    /// </summary>
    private IEnumerator IKnightCoreBoom(int num, int wave, Vector2 pos)
    {
        float addAngle = 360f / num;
        for (int i = 0; i < wave; i++)
        {
            float startAngle = Random.Range(0f, addAngle);
            m.FireBase(mKnightSquareCoreBomber, pos, startAngle, num, addAngle, 10f, 3f, 0, 0, 0);
            yield return new WaitForSeconds(0.35f);
        }
    }

}
