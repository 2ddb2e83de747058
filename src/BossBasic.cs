/*
 * Runs one boss's scripted attack patterns as Unity coroutines. Each IAttackMode_NN step spawns
 * scene objects through toolLoadMusicLevel.CreateEnity or m.FireAdvanced, using the string keys
 * below, and waits between volleys with WaitForSeconds. Every one of these coroutines ends by
 * setting boss.isLockNewAction to false, so a pattern's full timeline plays out before that flag
 * clears. SetBehavie must run first, because every step reads boss. The gears list is shared
 * state: modes 07, 09 and 14 append gears, and modes 08 and 11 to 16 switch them on, off or rotate
 * them by index, so those modes depend on a gear-creating mode having run earlier.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Sirenix.OdinInspector;
using System.Linq;
/// <summary>
/// 測試BOSS腳本
/// 紅色守門員
/// </summary>
public class BossBasic : BossBehavie, IBossBehavie
{

    #region 载入对象路径
    /// <summary>
    /// Each value is a lookup key passed to CreateEnity or as the first or third argument of
    /// m.FireAdvanced. Changing a string value changes what is requested, while renaming only the
    /// constant changes nothing at run time.
    /// </summary>
    private const string mBomber                    = "mBomber";
    private const string mKnightSpearBomber         = "mKnightSpearBomber";
    private const string mSafetyPixelKillRectWallSmall      ="mSafetyPixelKillRectWallSmall";
    private const string mSafetyPixelKillRectSmall = "mSafetyPixelKillRectSmall";
    
    /// <summary>
    /// These keys are passed as the third argument of m.FireAdvanced in modes 20 and 21, or as its
    /// first argument in mode 22, together with the mBomber or null keys.
    /// </summary>
    private const string bigBulletCurveBigCanKill   ="bigBulletCurveBigCanKill";
    private const string bulletCurveBigR            ="bulletCurveBigR";
    private const string mBomberDataBrokenLaserSlow = "mBomberDataBrokenLaserSlow";
    private const string mBomberBigBulletCurveSmallCanKill = "mBomberBigBulletCurveBigCanKill";

    /// <summary>
    /// Modes 17 to 19 fire mBomberNone together with a line key. The three tip effects are spawned
    /// on their own through CreateEnity at the right-middle point just before the lines.
    /// </summary>
    private const string mBomberNone              ="mBomberNone";
    private const string mHorseRefuse = "mHorseRefuse";

    /// <summary>
    /// The pairing is kept the same in modes 17 to 19: a red tip effect always comes before a
    /// bulletLineWhite shot and a blue tip before a bulletLineBlue shot, in the same order.
    /// </summary>
    private const string bulletLineWhite ="bulletLineWhite";
    private const string bulletLineBlue = "bulletLineBlue";
    private const string mEffectWaveBlueTip = "mEffectWaveBlueTip";
    private const string mEffectWaveBlueTipBlue = "mEffectWaveBlueTipBlue";
    private const string mEffectWaveBlueTipRed = "mEffectWaveBlueTipRed";

    /// <summary>
    /// These two keys alternate in modes 23 to 25. The CanKill variant is mixed in with the plain
    /// one at slightly offset angles, or on the opposite side of each pair.
    /// </summary>
    private const string mKnightSquareCoreBomber = "mKnightSquareCoreBomber";
    private const string mKnightSquareCoreBomberCanKill = "mKnightSquareCoreBomberCanKill";

    /// <summary>
    /// Gear key used by modes 07, 09 and 14. Each created gear is appended to the gears list so
    /// later modes can address it by index.
    /// </summary>
    private const string mGear = "mGear";
    #endregion

    // Boss相關
    [SerializeField] private List<PermanentObject> gears = new List<PermanentObject>();
    /// <summary>
    /// Only the x value (-16) is read, as the left edge for the grid columns built in modes 02 and
    /// 07.
    /// </summary>
    private Vector2 connerLT = new Vector2(-16, -8);
    /// <summary>
    /// Holds the three objects created by mode 04. Each run of that mode overwrites all three
    /// slots.
    /// </summary>
    private PermanentObject[] mHorseRefuses = new PermanentObject[3];


    // 變色處理
    private Color flashRed = new Color(GameCommonColor.standRed.r, GameCommonColor.standRed.g, GameCommonColor.standRed.b, 0.1f);
    /// <summary>
    /// Like the red colour declared just above, this copies the RGB of the shared standard colour
    /// and fixes alpha at 0.1.
    /// </summary>
    private Color flashBlue = new Color(GameCommonColor.standBlue.r, GameCommonColor.standBlue.g, GameCommonColor.standBlue.b, 0.1f);

    // 招式側綫內置參數(Built-in parameters)    
    private Vector2 rightMidPos   = new Vector2(18f, 0);
    /// <summary>
    /// rightMidPos and rightMidPosEX both hold (18, 0), so the effects and the shots in modes 17 to
    /// 19 start from the same point. Changing one of them moves only the calls that pass it.
    /// </summary>
    private Vector2 rightMidPosEX = new Vector2(18f, 0f);



    /// <summary>
    /// The left and right point pairs sit at x = ±16, y = ±3. Mode 22 passes them to
    /// boss.ForceChange and AutoCreateEnergySetting to choose the side for each half of that
    /// pattern.
    /// </summary>
    private Vector2[] purpleModeLeft  = new Vector2[2] { new Vector2(-16, 3), new Vector2(-16, -3) };
    private Vector2[] purpleModeRight = new Vector2[2] { new Vector2(16, 3), new Vector2(16, -3) };


    /// <summary>
    /// Shared argument array for gear creation. Modes 07, 09 and 14 reassign it to
    /// {"AutoRotateSwitch", "1"} before calling CreateEnity, and mode 09 passes the same instance
    /// for both of its gears.
    /// </summary>
    private string[] actions;

    #region Interface

    /// <summary>
    /// Stores the owning BossMain in the inherited boss field and returns this instance so the
    /// caller can keep it as an IBossBehavie. Every coroutine below dereferences boss, so this must
    /// run before any of them starts.
    /// </summary>
    public IBossBehavie SetBehavie(BossMain bossMain)
    {
        boss = bossMain;
        return this;
    }

    /// <summary>
    /// Does nothing each frame. All of this boss's behaviour is driven by the attack coroutines
    /// instead.
    /// </summary>
    public void CustomUpdate()
    {
        return;

    }
    #endregion

    #region Callback
    /// <summary>
    /// Adds nothing to the base breaking behaviour. It stays here as the override point for this
    /// boss.
    /// </summary>
    public override void OnBreaking()
    {
        base.OnBreaking();
    }
    #endregion
    #region Action Callback

    /// <summary>
    /// 初始化控制
    /// </summary>
    protected override IEnumerator IAttackMode_continueBattle()
    {
        // Both branches are empty, so whatever boss.currentProcess holds, this step only clears
        // the lock after one frame.
        switch (boss.currentProcess)
        {
            case 0:
                break;
            default:
                break;
        }
        // Clearing the lock before the yield means the flag is already false during the single
        // frame this coroutine still waits.
        boss.isLockNewAction = false;
        yield return null;
    }

    /// <summary>
    /// Test
    /// </summary>
    protected override IEnumerator IAttackMode_00()
    {
        // The same energy setup call, with arguments (true, 1, -1, 0.1, 0.1, 0.9, 0.9), is
        // repeated in modes 02, 04, 07, 09, 14 and 26, so changes to it must be made consistently
        // across them.
        boss.AutoCreateEnergySetting(true, 1, -1, 0.1f, 0.1f, 0.9f, 0.9f);
        yield return new WaitForSeconds(1.5f);
        boss.isLockNewAction = false;
        yield return null;
    }

    protected override IEnumerator IAttackMode_01()
    {
        // The four shots go around the corners (17, -9), (17, 9), (-17, 9) and (-17, -9), with
        // angles 135, 225, 315 and 45. Each step turns the angle by 90 degrees as the origin moves
        // to the next corner.
        m.FireAdvanced(mBomber, "Advance", "", new Vector2(17, -9), 135, 5, 20, 4f, 15, 0, 0, 0, 0, 1f);
        yield return new WaitForSeconds(3f);
        m.FireAdvanced(mBomber, "Advance", "", new Vector2(17, 9), 225, 5, 20, 4f, 15, 0, 0, 0, 0, 1f);
        yield return new WaitForSeconds(3f);
        m.FireAdvanced(mBomber, "Advance", "", new Vector2(-17, 9), 315, 5, 20, 4f, 15, 0, 0, 0, 0, 1f);
        yield return new WaitForSeconds(3f);
        // After the 3 + 3 + 3 second single-corner phase, the wait here doubles to 6 seconds
        // before all four corners fire together.
        m.FireAdvanced(mBomber, "Advance", "", new Vector2(-17, -9), 45, 5, 15, 4f, 15, 0, 0, 0, 0, 1f);
        yield return new WaitForSeconds(6f);
        // The four calls run in the same frame with a count of 3 instead of 5. They reuse the
        // corner and angle pairs from the sequential phase above. The whole pattern lasts 9 + 6 +
        // 6 = 21 seconds.
        m.FireAdvanced(mBomber, "Advance", "", new Vector2(17, -9), 135, 3, 20, 4f, 15, 0, 0, 0, 0, 1f);
        m.FireAdvanced(mBomber, "Advance", "", new Vector2(17, 9), 225, 3, 20, 4f, 15, 0, 0, 0, 0, 1f);
        m.FireAdvanced(mBomber, "Advance", "", new Vector2(-17, 9), 315, 3, 20, 4f, 15, 0, 0, 0, 0, 1f);
        m.FireAdvanced(mBomber, "Advance", "", new Vector2(-17, -9), 45, 3, 15, 4f, 15, 0, 0, 0, 0, 1f);
        yield return new WaitForSeconds(6f);
        boss.isLockNewAction = false;
    }

    /// <summary>
    /// 鎖小圈
    /// </summary>
    protected override IEnumerator IAttackMode_02()
    {
        // Builds 24 candidate points: 12 columns at y = 4 and 12 at y = -4. With connerLT.x = -16,
        // the column x runs from -16.5 (i = 0) to 16.5 (i = 11) in steps of 3.
        List<Vector2> considerALocation = new List<Vector2>();
        for (int i = 0; i < 12; i++)
        {
            considerALocation.Add(new Vector2(connerLT.x - 0.5f + i * 3f, 4));
        }
        for (int i = 0; i < 12; i++)
        {
            considerALocation.Add(new Vector2(connerLT.x - 0.5f + i * 3f, -4));
        }
        // The order is shuffled so the walls appear in random sequence. Spawning one per 0.02
        // seconds, all 24 appear within about 0.48 seconds.
        Vector2[] vectors = m.ShuffleVector2List(considerALocation.ToArray());
        foreach (var item in vectors)
        {
            (MyGame.m.toolLoadMusicLevel.CreateEnity(mSafetyPixelKillRectWallSmall, item) as PermanentObject).ActionOn(2f);
            yield return new WaitForSeconds(0.02f);
        }

        // The 2-second pause lets the walls settle before energy spawning starts. The lock clears
        // only after another 2 seconds.
        yield return new WaitForSeconds(2f);
        boss.AutoCreateEnergySetting(true, 1, -1, 0.1f, 0.1f, 0.9f, 0.9f);
        yield return new WaitForSeconds(2f);
        boss.isLockNewAction = false;
    }



    protected override IEnumerator IAttackMode_03()
    {
        // Spears all start at x = 18 with angle 180. Single spears come in three groups of three
        // (1 s, 1 s, 2 s gaps), so each group takes 4 seconds.
        m.FireAdvanced(mKnightSpearBomber, "Advance", "", new Vector2(18, 7), 180, 1, 0, 15, 8, 0, 0, 0, 0, 1f);
        yield return new WaitForSeconds(1f);
        m.FireAdvanced(mKnightSpearBomber, "Advance", "", new Vector2(18, 5), 180, 1, 0, 15, 8, 0, 0, 0, 0, 1f);
        yield return new WaitForSeconds(1f);
        m.FireAdvanced(mKnightSpearBomber, "Advance", "", new Vector2(18, 9), 180, 1, 0, 15, 8, 0, 0, 0, 0, 1f);
        yield return new WaitForSeconds(2f);
        m.FireAdvanced(mKnightSpearBomber, "Advance", "", new Vector2(18, 0), 180, 1, 0, 15, 8, 0, 0, 0, 0, 1f);
        yield return new WaitForSeconds(1f);
        m.FireAdvanced(mKnightSpearBomber, "Advance", "", new Vector2(18, 2), 180, 1, 0, 15, 8, 0, 0, 0, 0, 1f);
        yield return new WaitForSeconds(1f);
        m.FireAdvanced(mKnightSpearBomber, "Advance", "", new Vector2(18, -2), 180, 1, 0, 15, 8, 0, 0, 0, 0, 1f);
        yield return new WaitForSeconds(2f);
        m.FireAdvanced(mKnightSpearBomber, "Advance", "", new Vector2(18, -7), 180, 1, 0, 15, 8, 0, 0, 0, 0, 1f);
        yield return new WaitForSeconds(1f);
        m.FireAdvanced(mKnightSpearBomber, "Advance", "", new Vector2(18, -9), 180, 1, 0, 15, 8, 0, 0, 0, 0, 1f);
        yield return new WaitForSeconds(1f);
        m.FireAdvanced(mKnightSpearBomber, "Advance", "", new Vector2(18, -5), 180, 1, 0, 15, 8, 0, 0, 0, 0, 1f);
        yield return new WaitForSeconds(2f);
        // From here the spears come in pairs, again in three groups of three with the same 1, 1, 2
        // second rhythm. The whole pattern runs 12 + 12 = 24 seconds before the lock clears.
        m.FireAdvanced(mKnightSpearBomber, "Advance", "", new Vector2(18, 7), 180, 1, 0, 15, 8, 0, 0, 0, 0, 1f);
        m.FireAdvanced(mKnightSpearBomber, "Advance", "", new Vector2(18, -7), 180, 1, 0, 15, 8, 0, 0, 0, 0, 1f);
        yield return new WaitForSeconds(1f);
        m.FireAdvanced(mKnightSpearBomber, "Advance", "", new Vector2(18, 5), 180, 1, 0, 15, 8, 0, 0, 0, 0, 1f);
        m.FireAdvanced(mKnightSpearBomber, "Advance", "", new Vector2(18, -7), 180, 1, 0, 15, 8, 0, 0, 0, 0, 1f);
        yield return new WaitForSeconds(1f);
        m.FireAdvanced(mKnightSpearBomber, "Advance", "", new Vector2(18, 9), 180, 1, 0, 15, 8, 0, 0, 0, 0, 1f);
        m.FireAdvanced(mKnightSpearBomber, "Advance", "", new Vector2(18, -5), 180, 1, 0, 15, 8, 0, 0, 0, 0, 1f);
        yield return new WaitForSeconds(2f);
        m.FireAdvanced(mKnightSpearBomber, "Advance", "", new Vector2(18, 0), 180, 1, 0, 15, 8, 0, 0, 0, 0, 1f);
        m.FireAdvanced(mKnightSpearBomber, "Advance", "", new Vector2(18, 7), 180, 1, 0, 15, 8, 0, 0, 0, 0, 1f);
        yield return new WaitForSeconds(1f);
        m.FireAdvanced(mKnightSpearBomber, "Advance", "", new Vector2(18, 2), 180, 1, 0, 15, 8, 0, 0, 0, 0, 1f);
        m.FireAdvanced(mKnightSpearBomber, "Advance", "", new Vector2(18, 5), 180, 1, 0, 15, 8, 0, 0, 0, 0, 1f);
        yield return new WaitForSeconds(1f);
        m.FireAdvanced(mKnightSpearBomber, "Advance", "", new Vector2(18, -2), 180, 1, 0, 15, 8, 0, 0, 0, 0, 1f);
        m.FireAdvanced(mKnightSpearBomber, "Advance", "", new Vector2(18, 9), 180, 1, 0, 15, 8, 0, 0, 0, 0, 1f);
        yield return new WaitForSeconds(2f);
        m.FireAdvanced(mKnightSpearBomber, "Advance", "", new Vector2(18, -7), 180, 1, 0, 15, 8, 0, 0, 0, 0, 1f);
        m.FireAdvanced(mKnightSpearBomber, "Advance", "", new Vector2(18, 0), 180, 1, 0, 15, 8, 0, 0, 0, 0, 1f);
        yield return new WaitForSeconds(1f);
        m.FireAdvanced(mKnightSpearBomber, "Advance", "", new Vector2(18, -9), 180, 1, 0, 15, 8, 0, 0, 0, 0, 1f);
        m.FireAdvanced(mKnightSpearBomber, "Advance", "", new Vector2(18, 2), 180, 1, 0, 15, 8, 0, 0, 0, 0, 1f);
        yield return new WaitForSeconds(1f);
        m.FireAdvanced(mKnightSpearBomber, "Advance", "", new Vector2(18, -5), 180, 1, 0, 15, 8, 0, 0, 0, 0, 1f);
        m.FireAdvanced(mKnightSpearBomber, "Advance", "", new Vector2(18, -2), 180, 1, 0, 15, 8, 0, 0, 0, 0, 1f);
        yield return new WaitForSeconds(2f);
        boss.isLockNewAction = false;
    }

    protected override IEnumerator IAttackMode_04()
    {
        // The three objects are stacked vertically at y = 6.5 - 6.6 * i, which gives 6.5, -0.1 and
        // -6.7 for i = 0, 1 and 2.
        for (int i = 0; i < mHorseRefuses.Length; i++)
        {
            // The result is cast with as, so a created entity that is not a PermanentObject is
            // stored as null. The SleepSetting and ActionOn calls below then throw on that slot.
            mHorseRefuses[i] = MyGame.m.toolLoadMusicLevel.CreateEnity(mHorseRefuse, new Vector2(0, 6.5f - 6.6f * i)) as PermanentObject;
        }
        yield return new WaitForSeconds(2f);
        boss.AutoCreateEnergySetting(true, 1, -1, 0.1f, 0.1f, 0.9f, 0.9f);

        // The loop bound is the literal 3, so it matches mHorseRefuses only while that array keeps
        // length 3. A shorter array would throw here.
        for (int i = 0; i < 3; i++)
        {
            mHorseRefuses[i].SleepSetting(true, 1, 0);
            mHorseRefuses[i].ActionOn();
        }

        // No wait follows the activation. The lock clears in the same frame the three objects are
        // switched on, so the next action can overlap them.
        boss.isLockNewAction = false;
    }

    /// <summary>
    /// 特殊的鎖小圈
    /// </summary>
    protected override IEnumerator IAttackMode_05()
    {
        // A 3-second lead-in comes before the first spears. Then come two spears at y = ±6 and,
        // 4.5 seconds later, three at y = 8, 0 and -8.
        yield return new WaitForSeconds(3f);
        m.FireAdvanced(mKnightSpearBomber, "Advance", "", new Vector2(18, 6), 180, 1, 0, 15, 8, 0, 0, 0, 0, 1f);
        m.FireAdvanced(mKnightSpearBomber, "Advance", "", new Vector2(18, -6), 180, 1, 0, 15, 8, 0, 0, 0, 0, 1f);
        yield return new WaitForSeconds(4.5f);
        m.FireAdvanced(mKnightSpearBomber, "Advance", "", new Vector2(18, 8), 180, 1, 0, 15, 8, 0, 0, 0, 0, 1f);
        m.FireAdvanced(mKnightSpearBomber, "Advance", "", new Vector2(18, 0), 180, 1, 0, 15, 8, 0, 0, 0, 0, 1f);
        m.FireAdvanced(mKnightSpearBomber, "Advance", "", new Vector2(18, -8), 180, 1, 0, 15, 8, 0, 0, 0, 0, 1f);
        yield return new WaitForSeconds(3f);
        // The corner sequence from mode 01 repeats with a count of 4 and 4-second gaps. The whole
        // pattern lasts 3 + 4.5 + 3 + 16 = 26.5 seconds.
        m.FireAdvanced(mBomber, "Advance", "", new Vector2(17, -9), 135, 4, 20, 4, 15, 0, 0, 0, 0, 1f);
        yield return new WaitForSeconds(4f);
        m.FireAdvanced(mBomber, "Advance", "", new Vector2(17, 9), 225, 4, 20, 4, 15, 0, 0, 0, 0, 1f);
        yield return new WaitForSeconds(4f);
        m.FireAdvanced(mBomber, "Advance", "", new Vector2(-17, 9), 315, 4, 20, 4, 15, 0, 0, 0, 0, 1f);
        yield return new WaitForSeconds(4f);
        m.FireAdvanced(mBomber, "Advance", "", new Vector2(-17, -9), 45, 4, 15, 4, 15, 0, 0, 0, 0, 1f);
        yield return new WaitForSeconds(4f);
        boss.isLockNewAction = false;
    }
    protected override IEnumerator IAttackMode_06()
    {
        // Bottom and top shooters sit at (0, -9.5) angle 90 and (0, 9.5) angle 270. Their counts
        // of 5 and 7 swap on the next step, so the denser side alternates.
        m.FireAdvanced(mBomber, "Advance", "", new Vector2(0, -9.5f), 90, 5, 25, 4f, 8, 0, 0, 0, 0, 1f);
        m.FireAdvanced(mBomber, "Advance", "", new Vector2(0, 9.5f), 270, 7, 25, 4f, 8, 0, 0, 0, 0, 1f);
        yield return new WaitForSeconds(6f);
        m.FireAdvanced(mBomber, "Advance", "", new Vector2(0, -9.5f), 90, 7, 25, 4f, 8, 0, 0, 0, 0, 1f);
        m.FireAdvanced(mBomber, "Advance", "", new Vector2(0, 9.5f), 270, 5, 25, 4f, 8, 0, 0, 0, 0, 1f);
        yield return new WaitForSeconds(6f);
        m.FireAdvanced(mKnightSpearBomber, "Advance", "", new Vector2(18, 8), 180, 1, 0, 15, 8, 0, 0, 0, 0, 1f);
        m.FireAdvanced(mKnightSpearBomber, "Advance", "", new Vector2(18, -8), 180, 1, 0, 15, 8, 0, 0, 0, 0, 1f);
        yield return new WaitForSeconds(6f);
        m.FireAdvanced(mBomber, "Advance", "", new Vector2(0, -9.5f), 90, 5, 25, 4f, 8, 0, 0, 0, 0, 1f);
        m.FireAdvanced(mBomber, "Advance", "", new Vector2(0, 9.5f), 270, 7, 25, 4f, 8, 0, 0, 0, 0, 1f);
        yield return new WaitForSeconds(6f);
        m.FireAdvanced(mBomber, "Advance", "", new Vector2(0, -9.5f), 90, 7, 25, 4f, 8, 0, 0, 0, 0, 1f);
        m.FireAdvanced(mBomber, "Advance", "", new Vector2(0, 9.5f), 270, 5, 25, 4f, 8, 0, 0, 0, 0, 1f);
        yield return new WaitForSeconds(6f);
        // The last spear pair enters from the left edge at x = -18 with angle 0. It mirrors the
        // earlier pair from x = 18 with angle 180. Six steps of 6 seconds make the pattern 36
        // seconds long.
        m.FireAdvanced(mKnightSpearBomber, "Advance", "", new Vector2(-18, 8), 0, 1, 0, 15, 8, 0, 0, 0, 0, 1f);
        m.FireAdvanced(mKnightSpearBomber, "Advance", "", new Vector2(-18, -8), 0, 1, 0, 15, 8, 0, 0, 0, 0, 1f);
        yield return new WaitForSeconds(6f);
        boss.isLockNewAction = false;

    }

    /// <summary>
    /// 齒輪準備
    /// </summary>
    protected override IEnumerator IAttackMode_07()
    {
        // Unlike mode 02, this grid has gaps. Columns are placed at x = -10.5 and -7.5 and at x =
        // 7.5 and 10.5, each at y = 5 and y = -5, for 8 points in all.
        List<Vector2> considerALocation = new List<Vector2>();

        // The gear is created at the origin and appended to gears. Mode 08 later switches every
        // entry in gears on and off in its gear variant.
        actions = new string[2] { "AutoRotateSwitch", "1" };
        gears.Add(MyGame.m.toolLoadMusicLevel.CreateEnity(mGear, Vector2.zero, actions) as PermanentObject);

        for (int i = 0; i < 2; i++)
        {
            considerALocation.Add(new Vector2(connerLT.x + 6f - 0.5f + i * 3f, 5));
        }
        for (int i = 0; i < 2; i++)
        {
            considerALocation.Add(new Vector2(connerLT.x + 6f - 0.5f + i * 3f, -5));
        }
        for (int i = 0; i < 2; i++)
        {
            considerALocation.Add(new Vector2(connerLT.x + 24f - 0.5f + i * 3f, 5));
        }
        for (int i = 0; i < 2; i++)
        {
            considerALocation.Add(new Vector2(connerLT.x + 24f - 0.5f + i * 3f, -5));
        }
        // The eight small kill rects are shuffled and spawned 0.02 seconds apart. Each is
        // activated with ActionOn(2f) right after creation.
        Vector2[] vectors = m.ShuffleVector2List(considerALocation.ToArray());
        foreach (var item in vectors)
        {
            (MyGame.m.toolLoadMusicLevel.CreateEnity(mSafetyPixelKillRectSmall, item) as PermanentObject).ActionOn(2f);
            yield return new WaitForSeconds(0.02f);
        }

        // The pause structure matches mode 02: 2 seconds, then energy setup, then 2 more seconds
        // before the lock clears.
        yield return new WaitForSeconds(2f);
        boss.AutoCreateEnergySetting(true, 1, -1, 0.1f, 0.1f, 0.9f, 0.9f);
        yield return new WaitForSeconds(2f);
        boss.isLockNewAction = false;
    }
    protected override IEnumerator IAttackMode_08()
    {
        // currentArgs is inherited. Its first element selects the variant, so it must hold at
        // least one value, or the index below throws.
        float[] args = currentArgs;
        // Only an exact 1 selects gear mode. Any other value, such as 0 or 2, keeps the 4-second
        // delay and leaves the gears untouched.
        bool isGearMode = args[0] == 1;
        float delayTime = 4f;
        // Gear mode shortens the delay from 4 to 2.75 seconds. The four volleys then span 11
        // seconds instead of 16, and every gear in the list is switched on first.
        if (isGearMode)
        {
            delayTime = 2.75f;
            foreach (var item in gears)
            {
                item.ActionOn(2f);
            }
        }

        // Each volley starts 2 units from the origin along its angle and turns 90 degrees from the
        // last: 135, 225, 315 and then 45.
        Fire(Vector2.zero, 2, 135, 4, 30);
        yield return new WaitForSeconds(delayTime);
        Fire(Vector2.zero, 2, 225, 4, 30);
        yield return new WaitForSeconds(delayTime);
        Fire(Vector2.zero, 2, 315, 4, 30);
        yield return new WaitForSeconds(delayTime);
        Fire(Vector2.zero, 2, 45, 4, 30);
        yield return new WaitForSeconds(delayTime);

        // Gears switched on above are switched off again here, so this mode leaves them off when
        // it ends in gear mode.
        if (isGearMode)
        {
            foreach (var item in gears)
            {
                item.ActionOff();
            }
        }

        // The final 6 seconds run in both variants, so the lock clears 17 seconds (gear mode) or
        // 22 seconds after start.
        yield return new WaitForSeconds(6f);
        boss.isLockNewAction = false;
        yield return null;
    }



    /// <summary>
    /// 兩個齒輪出現
    /// </summary>
    protected override IEnumerator IAttackMode_09()
    {
        // The two gears are placed symmetrically at x = ±11.5, y = 3. Mode 12 fires from exactly
        // these points, so moving the gears without updating those positions separates the shots
        // from the gears.
        actions = new string[2] { "AutoRotateSwitch", "1" };
        gears.Add(MyGame.m.toolLoadMusicLevel.CreateEnity(mGear, new Vector2(-11.5f, 3), actions) as PermanentObject);
        gears.Add(MyGame.m.toolLoadMusicLevel.CreateEnity(mGear, new Vector2(11.5f, 3), actions) as PermanentObject);
        // Indexes follow insertion order in gears, which this class only appends to. gears[0] and
        // gears[1] are therefore the first two entries overall. They are the gears just created
        // only when the list was empty beforehand.
        gears[0].RotateOnce(-45, 3);
        gears[1].RotateOnce(45, 3);
        yield return new WaitForSeconds(3f);

        boss.AutoCreateEnergySetting(true, 1, -1, 0.1f, 0.1f, 0.9f, 0.9f);
        boss.isLockNewAction = false;
        yield return null;
    }

    protected override IEnumerator IAttackMode_10()
    {
        // Each wave fires one shot straight down (angle 270, distance 0) from every listed x at y
        // = 10. There is no wait between the shots of one wave, so the whole wave is issued in one
        // step.
        int[] array = null;
        array = new int[4] { -14, -7, 7, 14 };
        array = m.ShuffleIntList(array);
        float delayTime = 3.5f;
        float startY = 10;
        // The shuffle changes the order in which columns are issued within a wave. The set of
        // columns stays the same.
        foreach (var item in array)
        {
            Fire(new Vector2(item, startY), 0, 270, 1, 0);
        }
        
        yield return new WaitForSeconds(delayTime);

        

        // The waves hold 4, 9, 6, 6, 6 and 8 columns. The two six-column waves at -14..1 and
        // -1..14 step by 3 and cover opposite halves of the width.
        array = new int[9] { -16, -12, -8, -4, 0, 4, 8 ,12,16};
        array = m.ShuffleIntList(array);
        foreach (var item in array)
        {
            Fire(new Vector2(item, startY), 0, 270, 1, 0);
        }

        yield return new WaitForSeconds(delayTime);

        array = new int[6] { -15, -9, -3, 3, 9, 15 };
        array = m.ShuffleIntList(array);
        foreach (var item in array)
        {
            Fire(new Vector2(item, startY), 0, 270, 1, 0);
        }

        yield return new WaitForSeconds(delayTime);

        array = new int[6] { -14, -11, -8, -5, -2, 1 };
        array = m.ShuffleIntList(array);
        foreach (var item in array)
        {
            Fire(new Vector2(item, startY), 0, 270, 1, 0);
        }
          
        yield return new WaitForSeconds(delayTime);

        array = new int[6] { 14, 11, 8, 5, 2, -1 };
        array = m.ShuffleIntList(array);
        foreach (var item in array)
        {
            Fire(new Vector2(item, startY), 0, 270, 1, 0);
        }

        yield return new WaitForSeconds(delayTime);

        array = new int[8] { -14, -10, -6, -2, 2, 6, 10, 14 };
        array = m.ShuffleIntList(array);
        foreach (var item in array)
        {
            Fire(new Vector2(item, startY), 0, 270, 1, 0);
        }

        yield return new WaitForSeconds(delayTime);
        // Six waves with 3.5 seconds after each make the pattern 21 seconds long.
        boss.isLockNewAction = false;
    }

    protected override IEnumerator IAttackMode_11()
    {
        // This needs at least two entries in gears, normally created by mode 09. With fewer,
        // indexing gears[1] throws ArgumentOutOfRangeException.
        gears[0].ActionOn(2);
        gears[1].ActionOn(2);
        yield return new WaitForSeconds(3f);

        // The shake comes 3 seconds after the gears are switched on. A further 1.5 seconds pass
        // before rotation begins.
        ShakeManager.SomeBigObjectTrigger();
    
        yield return new WaitForSeconds(1.5f);
        // The two gears get opposite rotation values (-3 and 3), matching the opposite RotateOnce
        // angles they were given in mode 09.
        gears[0].AutoRotateSwitch(1,-3);
        gears[1].AutoRotateSwitch(1,3);
        yield return new WaitForSeconds(2f);
        boss.isLockNewAction = false;
    }
    /// <summary>
    /// Shared helper for the gear and column modes. It always uses the mBomber key, a null third
    /// argument and fixed trailing values. Only the position, the angle, the count and the angle
    /// step vary.
    /// </summary>
    void Fire(Vector2 pos , float dis , float angle , int num , float addAngle)
    {
        // The start point is pushed out from pos by dis along this direction. With dis = 2, the
        // shot starts 2 units from pos along the angle, and with dis = 0 it starts on pos itself.
        Vector2 dir = AngleTool.Angle2dir(angle).normalized;
        m.FireAdvanced(mBomber, "Advance", null, pos + dir * dis, angle, num, addAngle, 4f, 8, 0, 0, 0, 0, 1f);
    }


    protected override IEnumerator IAttackMode_12()
    {

        // This pattern opens with the shake, then waits 1.5 seconds before switching both gears
        // on. Like mode 11, it needs gears to hold at least two entries.
        ShakeManager.SomeBigObjectTrigger();

        yield return new WaitForSeconds(1.5f);
        gears[0].ActionOn(2);
        gears[1].ActionOn(2);

        // These two points equal the gear positions set in mode 09.
        Vector2 leftFire = new Vector2(-11.5f, 3);
        Vector2 rightFire = new Vector2(11.5f, 3);

        // Each round starts two FireDesign coroutines that run alongside this one. The left start
        // angle is 315 + 45i (315, 360, 405, 450) and the right is 225 - 45i (225, 180, 135, 90).
        // So each pair sums to 540.
        for (int i = 0; i < 4; i++)
        {
            // FireDesign lasts only 3 * 0.125 = 0.375 seconds, well inside the 4.5-second wait, so
            // rounds never overlap.
            StartCoroutine(FireDesign(leftFire, 1, 315 + 45 * i, 30, 3));
            StartCoroutine(FireDesign(rightFire, 1, 225 - 45 * i, 30, 3));

            yield return new WaitForSeconds(4.5f);
        }
        // The gears are switched off after the four rounds (18 seconds). The lock clears 5 seconds
        // later.
        gears[0].ActionOff();
        gears[1].ActionOff();
        yield return new WaitForSeconds(5f);
        boss.isLockNewAction = false;
    }
    /// <summary>
    /// 敘事曲
    /// </summary>
    protected override IEnumerator IAttackMode_13()
    {
        // The same downward column waves as mode 10, but with 4-second gaps. The column sets are
        // 4, 4, 5 and 5 wide.
        int[] array = null;
        float delayTime = 4f;
        float startY = 10;
        array = new int[4] { -14, -7, 7, 14 };
        array = m.ShuffleIntList(array);
        foreach (var item in array)
        {
            Fire(new Vector2(item, startY), 0, 270, 1, 0);
        }

        yield return new WaitForSeconds(delayTime);



        array = new int[4] { -11, -4, 4, 11 };
        array = m.ShuffleIntList(array);
        foreach (var item in array)
        {
            Fire(new Vector2(item, startY), 0, 270, 1, 0);
        }

        yield return new WaitForSeconds(delayTime);

        array = new int[5] { 15, 11, 7, 3, -1 };
        array = m.ShuffleIntList(array);
        foreach (var item in array)
        {
            Fire(new Vector2(item, startY), 0, 270, 1, 0);
        }

        yield return new WaitForSeconds(delayTime);

        // The gears are switched off after the third wave, just before the fourth one fires.
        gears[0].ActionOff();
        gears[1].ActionOff();

        array = new int[5] { -15, -11, -7, -3, 1 };
        array = m.ShuffleIntList(array);
        foreach (var item in array)
        {
            Fire(new Vector2(item, startY), 0, 270, 1, 0);
        }

        yield return new WaitForSeconds(delayTime);

        yield return new WaitForSeconds(1f);

        // The closing shake and reactivation leave both gears switched on when the lock clears.
        // Whatever mode runs next starts with them active.
        ShakeManager.SomeBigObjectTrigger();

        yield return new WaitForSeconds(1.5f);
        gears[0].ActionOn(2);
        gears[1].ActionOn(2);


        boss.isLockNewAction = false;

        boss.isLockNewAction = false;

    }

    /// <summary>
    /// 裡圈大齒輪
    /// </summary>
    protected override IEnumerator IAttackMode_14()
    {
        // The large gear is created at (8, 0). Modes 15 and 16 fire from the same point.
        actions = new string[2] { "AutoRotateSwitch", "1" };
        gears.Add(MyGame.m.toolLoadMusicLevel.CreateEnity(mGear, new Vector2(8, 0), actions) as PermanentObject);
        // The rotation goes to gears[0], the first entry in the list. That is the gear just added
        // only if gears was empty before this mode.
        gears[0].AutoRotateSwitch(1, 10);

        yield return new WaitForSeconds(4f);
        boss.AutoCreateEnergySetting(true, 1, -1, 0.1f, 0.1f, 0.9f, 0.9f);
        boss.isLockNewAction = false;
        yield return null;
    }

    protected override IEnumerator IAttackMode_15()
    {
        // Firing starts 2 units out from the gear centre at (8, 0), two shots per call with an
        // 8-degree step.
        Vector2 firPos = new Vector2(8f, 0);
        int addAngle = 8;


        // Builds 18 distinct start angles from 90 to 260 in steps of 10. For example, i = 0 gives
        // 90 and i = 17 gives 260.
        List<int> startAnglesT = new List<int>();
        for (int i = 0; i < 18; i++)
        {
            startAnglesT.Add(90 + 10 * i);
        }

        // Ordering by a fresh Guid for each item gives a random permutation, so no angle repeats
        // within one run.
        var orderID = startAnglesT.OrderBy(item => System.Guid.NewGuid());
        int[] startAngles = orderID.ToArray();


        // The first seven shuffled angles fire 0.7 seconds apart, about 4.9 seconds in all, before
        // the gear is switched on.
        for (int i = 0; i < 7; i++)
        {
            Fire(firPos, 2, startAngles[i], 2, addAngle);
            yield return new WaitForSeconds(0.7f);
        }
        gears[0].ActionOn(1);
        // The second phase reads shuffled indexes 8 through 15, eight more distinct angles 0.7
        // seconds apart, while the gear is active.
        for (int i = 8; i < 16; i++)
        {
            Fire(firPos, 2, startAngles[i], 2, addAngle);
            yield return new WaitForSeconds(0.7f);
        }
        // The gear is switched off before the final 4-second wait, so it never stays on past this
        // mode.
        gears[0].ActionOff();
        yield return new WaitForSeconds(4f);
        boss.isLockNewAction = false;
        yield return null;
    }
    /// <summary>
    /// 繞射下齒輪
    /// </summary>
    protected override IEnumerator IAttackMode_16()
    {
        // Three spreads of three shots each, 20 degrees apart, at angles 180, 135 and 225 from the
        // gear at (8, 0). They fire 2 seconds apart, before and after a 3-second gear burst.
        Vector2 firPos = new Vector2(8f, 0);
        Fire(firPos, 2, 180, 3, 20);
        yield return new WaitForSeconds(2f);
        Fire(firPos, 2, 135, 3, 20);
        yield return new WaitForSeconds(2f);
        Fire(firPos, 2, 225, 3, 20);
        yield return new WaitForSeconds(2f);

        yield return new WaitForSeconds(2f);
        // The gear runs for 3 seconds, between 8 seconds after start and its switch-off. The
        // second volley set then uses the order 180, 225, 135, and the lock clears 17 seconds
        // after start.
        gears[0].ActionOn(1);
        yield return new WaitForSeconds(3f);

        gears[0].ActionOff();
        Fire(firPos, 2, 180, 3, 20);
        yield return new WaitForSeconds(2f);
        Fire(firPos, 2, 225, 3, 20);
        yield return new WaitForSeconds(2f);
        Fire(firPos, 2, 135, 3, 20);
        yield return new WaitForSeconds(2f);
        boss.isLockNewAction = false;
        yield return null;
    }

    /// <summary>
    /// 側線變色 早紅色子彈 (ABCABC)
    /// </summary>
    protected override IEnumerator IAttackMode_17()
    {
        // The tip effect is spawned 0.2 seconds before its matching line: red before white and
        // blue before blue.
        MyGame.m.toolLoadMusicLevel.CreateEnity(mEffectWaveBlueTipRed, rightMidPosEX);
        yield return new WaitForSeconds(0.2f);
        // The line shot uses rightMidPos with angle 180. Each colour pair is followed by a
        // 3-second wait, so the pattern takes 6.4 seconds.
        m.FireAdvanced(mBomberNone, "Advance", bulletLineWhite, rightMidPos, 180, 1, 0f, 16, 8, 0, 0, 0, 0, 1f);
        yield return new WaitForSeconds(3f);

        MyGame.m.toolLoadMusicLevel.CreateEnity(mEffectWaveBlueTipBlue, rightMidPosEX);
        yield return new WaitForSeconds(0.2f);
        m.FireAdvanced(mBomberNone, "Advance", bulletLineBlue, rightMidPos, 180, 1, 0f, 16, 8, 0, 0, 0, 0, 1f);
        yield return new WaitForSeconds(3f);
        boss.isLockNewAction = false;
        yield return null;
    }

    protected override IEnumerator IAttackMode_18()
    {
        for (int i = 0; i < 3; i++)
        {
            MyGame.m.toolLoadMusicLevel.CreateEnity(mEffectWaveBlueTipBlue, rightMidPosEX);
            yield return new WaitForSeconds(0.2f);
        }
        yield return new WaitForSeconds(0.5f);
        for (int i = 0; i < 3; i++)
        {
            m.FireAdvanced(mBomberNone, "Advance", bulletLineBlue, rightMidPos, 180, 1, 0f, 16, 8, 0, 0, 0, 0, 1f);
            yield return new WaitForSeconds(0.5f);
        }
        yield return new WaitForSeconds(3f);

        // The second half uses red tips and white lines, keeping the red-to-white pairing of mode
        // 17. The lock clears after a closing 4-second wait.
        for (int i = 0; i < 3; i++)
        {
            MyGame.m.toolLoadMusicLevel.CreateEnity(mEffectWaveBlueTipRed, rightMidPosEX);
            yield return new WaitForSeconds(0.2f);
        }
        yield return new WaitForSeconds(0.5f);
        for (int i = 0; i < 3; i++)
        {
            m.FireAdvanced(mBomberNone, "Advance", bulletLineWhite, rightMidPos, 180, 1, 0f, 16, 8, 0, 0, 0, 0, 1f);
            yield return new WaitForSeconds(0.5f);
        }
        yield return new WaitForSeconds(4f);
        boss.isLockNewAction = false;
        yield return null;
    }
    protected override IEnumerator IAttackMode_19()
    {
        // Six tips in the order red, blue, red, blue, red, blue are shown first. The six lines
        // that follow use the same order, with red mapped to white.
        MyGame.m.toolLoadMusicLevel.CreateEnity(mEffectWaveBlueTipRed, rightMidPosEX);
        yield return new WaitForSeconds(0.2f);
        MyGame.m.toolLoadMusicLevel.CreateEnity(mEffectWaveBlueTipBlue, rightMidPosEX);
        yield return new WaitForSeconds(0.2f);
        MyGame.m.toolLoadMusicLevel.CreateEnity(mEffectWaveBlueTipRed, rightMidPosEX);
        yield return new WaitForSeconds(0.2f);
        MyGame.m.toolLoadMusicLevel.CreateEnity(mEffectWaveBlueTipBlue, rightMidPosEX);
        yield return new WaitForSeconds(0.2f);
        MyGame.m.toolLoadMusicLevel.CreateEnity(mEffectWaveBlueTipRed, rightMidPosEX);
        yield return new WaitForSeconds(0.2f);
        MyGame.m.toolLoadMusicLevel.CreateEnity(mEffectWaveBlueTipBlue, rightMidPosEX);


        // The lines are spaced 1 second apart. The first line follows the last tip effect in the
        // same frame, with no extra pause.
        m.FireAdvanced(mBomberNone, "Advance", bulletLineWhite, rightMidPos, 180, 1, 0f, 16, 8, 0, 0, 0, 0, 1f);
        yield return new WaitForSeconds(1f);
        m.FireAdvanced(mBomberNone, "Advance", bulletLineBlue, rightMidPos, 180, 1, 0f, 16, 8, 0, 0, 0, 0, 1f);
        yield return new WaitForSeconds(1f);
        m.FireAdvanced(mBomberNone, "Advance", bulletLineWhite, rightMidPos, 180, 1, 0f, 16, 8, 0, 0, 0, 0, 1f);
        yield return new WaitForSeconds(1f);
        m.FireAdvanced(mBomberNone, "Advance", bulletLineBlue, rightMidPos, 180, 1, 0f, 16, 8, 0, 0, 0, 0, 1f);
        yield return new WaitForSeconds(1f);
        m.FireAdvanced(mBomberNone, "Advance", bulletLineWhite, rightMidPos, 180, 1, 0f, 16, 8, 0, 0, 0, 0, 1f);
        yield return new WaitForSeconds(1f);
        m.FireAdvanced(mBomberNone, "Advance", bulletLineBlue, rightMidPos, 180, 1, 0f, 16, 8, 0, 0, 0, 0, 1f);

        yield return new WaitForSeconds(4f);

        // This second group spawns its tips at rightMidPos rather than rightMidPosEX. Both hold
        // (18, 0), so the position is unchanged. The tip order blue, red, blue, red, red, blue
        // again matches the line order below.
        MyGame.m.toolLoadMusicLevel.CreateEnity(mEffectWaveBlueTipBlue, rightMidPos);
        yield return new WaitForSeconds(0.2f);
        MyGame.m.toolLoadMusicLevel.CreateEnity(mEffectWaveBlueTipRed, rightMidPos);
        yield return new WaitForSeconds(0.2f);
        MyGame.m.toolLoadMusicLevel.CreateEnity(mEffectWaveBlueTipBlue, rightMidPos);
        yield return new WaitForSeconds(0.2f);
        MyGame.m.toolLoadMusicLevel.CreateEnity(mEffectWaveBlueTipRed, rightMidPos);
        yield return new WaitForSeconds(0.2f);
        MyGame.m.toolLoadMusicLevel.CreateEnity(mEffectWaveBlueTipRed, rightMidPos);
        yield return new WaitForSeconds(0.2f);
        MyGame.m.toolLoadMusicLevel.CreateEnity(mEffectWaveBlueTipBlue, rightMidPos);

        m.FireAdvanced(mBomberNone, "Advance", bulletLineBlue, rightMidPos, 180, 1, 0f, 16, 8, 0, 0, 0, 0, 1f);
        yield return new WaitForSeconds(1f);
        m.FireAdvanced(mBomberNone, "Advance", bulletLineWhite, rightMidPos, 180, 1, 0f, 16, 8, 0, 0, 0, 0, 1f);
        yield return new WaitForSeconds(1f);
        m.FireAdvanced(mBomberNone, "Advance", bulletLineBlue, rightMidPos, 180, 1, 0f, 16, 8, 0, 0, 0, 0, 1f);
        yield return new WaitForSeconds(1f);
        m.FireAdvanced(mBomberNone, "Advance", bulletLineWhite, rightMidPos, 180, 1, 0f, 16, 8, 0, 0, 0, 0, 1f);
        yield return new WaitForSeconds(1f);
        m.FireAdvanced(mBomberNone, "Advance", bulletLineWhite, rightMidPos, 180, 1, 0f, 16, 8, 0, 0, 0, 0, 1f);
        yield return new WaitForSeconds(1f);
        m.FireAdvanced(mBomberNone, "Advance", bulletLineBlue, rightMidPos, 180, 1, 0f, 16, 8, 0, 0, 0, 0, 1f);
        yield return new WaitForSeconds(4f);
        boss.isLockNewAction = false;

        yield return null;
    }

    protected override IEnumerator IAttackMode_20()
    {
        // Five shots at y = -8 + 4i (-8, -4, 0, 4, 8), then six at y = -10 + 4i (-10 to 10). The
        // rows are offset by 2, so each row covers the gaps of the other.
        for (int i = 0; i < 5; i++)
        {
            m.FireAdvanced(mBomber, "Advance", bigBulletCurveBigCanKill, new Vector2(16, -8 + i * 4), 180, 1, 0, 5f, 8, 0, 0, 0, 0, 1f);
        }
        yield return new WaitForSeconds(0.75f);
        // The three rows come 0.75 seconds apart. The lock clears after a final 4-second wait,
        // about 5.5 seconds after start.
        for (int i = 0; i < 6; i++)
        {
            m.FireAdvanced(mBomber, "Advance", bigBulletCurveBigCanKill, new Vector2(16, -10 + i * 4), 180, 1, 0, 5f, 8, 0, 0, 0, 0, 1f);
        }
        yield return new WaitForSeconds(0.75f);
        for (int i = 0; i < 5; i++)
        {
            m.FireAdvanced(mBomber, "Advance", bigBulletCurveBigCanKill, new Vector2(16, -8 + i * 4), 180, 1, 0, 5f, 8, 0, 0, 0, 0, 1f);
        }
        yield return new WaitForSeconds(4f);
        boss.isLockNewAction = false;
        yield return null;
    }
    protected override IEnumerator IAttackMode_21()
    {
        // The same staggered row pattern as mode 20, but each row mixes bulletCurveBigR with
        // bigBulletCurveBigCanKill at set heights. There are three groups of three rows, separated
        // by 3 and 4 second pauses.
        m.FireAdvanced(mBomber, "Advance", bulletCurveBigR, new Vector2(16, -8), 180, 1, 0, 5f, 8, 0, 0, 0, 0, 1f);
        m.FireAdvanced(mBomber, "Advance", bigBulletCurveBigCanKill, new Vector2(16, -4), 180, 1, 0, 5f, 8, 0, 0, 0, 0, 1f);
        m.FireAdvanced(mBomber, "Advance", bigBulletCurveBigCanKill, new Vector2(16, 0), 180, 1, 0, 5f, 8, 0, 0, 0, 0, 1f);
        m.FireAdvanced(mBomber, "Advance", bigBulletCurveBigCanKill, new Vector2(16, 4), 180, 1, 0, 5f, 8, 0, 0, 0, 0, 1f);
        m.FireAdvanced(mBomber, "Advance", bulletCurveBigR, new Vector2(16, 8), 180, 1, 0, 5f, 8, 0, 0, 0, 0, 1f);
        yield return new WaitForSeconds(0.75f);
        m.FireAdvanced(mBomber, "Advance", bulletCurveBigR, new Vector2(16, -10), 180, 1, 0, 5f, 8, 0, 0, 0, 0, 1f);
        m.FireAdvanced(mBomber, "Advance", bulletCurveBigR, new Vector2(16, -6), 180, 1, 0, 5f, 8, 0, 0, 0, 0, 1f);
        m.FireAdvanced(mBomber, "Advance", bigBulletCurveBigCanKill, new Vector2(16, -2), 180, 1, 0, 5f, 8, 0, 0, 0, 0, 1f);
        m.FireAdvanced(mBomber, "Advance", bigBulletCurveBigCanKill, new Vector2(16, 2), 180, 1, 0, 5f, 8, 0, 0, 0, 0, 1f);
        m.FireAdvanced(mBomber, "Advance", bulletCurveBigR, new Vector2(16, 6), 180, 1, 0, 5f, 8, 0, 0, 0, 0, 1f);
        m.FireAdvanced(mBomber, "Advance", bulletCurveBigR, new Vector2(16, 10), 180, 1, 0, 5f, 8, 0, 0, 0, 0, 1f);
        yield return new WaitForSeconds(0.75f);
        m.FireAdvanced(mBomber, "Advance", bulletCurveBigR, new Vector2(16, -8), 180, 1, 0, 5f, 8, 0, 0, 0, 0, 1f);
        m.FireAdvanced(mBomber, "Advance", bigBulletCurveBigCanKill, new Vector2(16, -4), 180, 1, 0, 5f, 8, 0, 0, 0, 0, 1f);
        m.FireAdvanced(mBomber, "Advance", bigBulletCurveBigCanKill, new Vector2(16, 0), 180, 1, 0, 5f, 8, 0, 0, 0, 0, 1f);
        m.FireAdvanced(mBomber, "Advance", bigBulletCurveBigCanKill, new Vector2(16, 4), 180, 1, 0, 5f, 8, 0, 0, 0, 0, 1f);
        m.FireAdvanced(mBomber, "Advance", bulletCurveBigR, new Vector2(16, 8), 180, 1, 0, 5f, 8, 0, 0, 0, 0, 1f);
        // After the first group, the CanKill shots move toward the lower part of the row in this
        // group and toward the upper part in the next, at y = 0 to 8.
        yield return new WaitForSeconds(3f);
        m.FireAdvanced(mBomber, "Advance", bigBulletCurveBigCanKill, new Vector2(16, -8), 180, 1, 0, 5f, 8, 0, 0, 0, 0, 1f);
        m.FireAdvanced(mBomber, "Advance", bigBulletCurveBigCanKill, new Vector2(16, -4), 180, 1, 0, 5f, 8, 0, 0, 0, 0, 1f);
        m.FireAdvanced(mBomber, "Advance", bigBulletCurveBigCanKill, new Vector2(16, 0), 180, 1, 0, 5f, 8, 0, 0, 0, 0, 1f);
        m.FireAdvanced(mBomber, "Advance", bulletCurveBigR, new Vector2(16, 4), 180, 1, 0, 5f, 8, 0, 0, 0, 0, 1f);
        m.FireAdvanced(mBomber, "Advance", bulletCurveBigR, new Vector2(16, 8), 180, 1, 0, 5f, 8, 0, 0, 0, 0, 1f);
        yield return new WaitForSeconds(0.75f);
        m.FireAdvanced(mBomber, "Advance", bulletCurveBigR, new Vector2(16, -10), 180, 1, 0, 5f, 8, 0, 0, 0, 0, 1f);
        m.FireAdvanced(mBomber, "Advance", bulletCurveBigR, new Vector2(16, -6), 180, 1, 0, 5f, 8, 0, 0, 0, 0, 1f);
        m.FireAdvanced(mBomber, "Advance", bigBulletCurveBigCanKill, new Vector2(16, -2), 180, 1, 0, 5f, 8, 0, 0, 0, 0, 1f);
        m.FireAdvanced(mBomber, "Advance", bigBulletCurveBigCanKill, new Vector2(16, 2), 180, 1, 0, 5f, 8, 0, 0, 0, 0, 1f);
        m.FireAdvanced(mBomber, "Advance", bulletCurveBigR, new Vector2(16, 6), 180, 1, 0, 5f, 8, 0, 0, 0, 0, 1f);
        m.FireAdvanced(mBomber, "Advance", bulletCurveBigR, new Vector2(16, 10), 180, 1, 0, 5f, 8, 0, 0, 0, 0, 1f);
        yield return new WaitForSeconds(0.75f);
        m.FireAdvanced(mBomber, "Advance", bulletCurveBigR, new Vector2(16, -8), 180, 1, 0, 5f, 8, 0, 0, 0, 0, 1f);
        m.FireAdvanced(mBomber, "Advance", bulletCurveBigR, new Vector2(16, -4), 180, 1, 0, 5f, 8, 0, 0, 0, 0, 1f);
        m.FireAdvanced(mBomber, "Advance", bigBulletCurveBigCanKill, new Vector2(16, 0), 180, 1, 0, 5f, 8, 0, 0, 0, 0, 1f);
        m.FireAdvanced(mBomber, "Advance", bigBulletCurveBigCanKill, new Vector2(16, 4), 180, 1, 0, 5f, 8, 0, 0, 0, 0, 1f);
        m.FireAdvanced(mBomber, "Advance", bigBulletCurveBigCanKill, new Vector2(16, 8), 180, 1, 0, 5f, 8, 0, 0, 0, 0, 1f);
        yield return new WaitForSeconds(4f);
        m.FireAdvanced(mBomber, "Advance", bulletCurveBigR, new Vector2(16, -8), 180, 1, 0, 5f, 8, 0, 0, 0, 0, 1f);
        m.FireAdvanced(mBomber, "Advance", bulletCurveBigR, new Vector2(16, -4), 180, 1, 0, 5f, 8, 0, 0, 0, 0, 1f);
        m.FireAdvanced(mBomber, "Advance", bigBulletCurveBigCanKill, new Vector2(16, 0), 180, 1, 0, 5f, 8, 0, 0, 0, 0, 1f);
        m.FireAdvanced(mBomber, "Advance", bigBulletCurveBigCanKill, new Vector2(16, 4), 180, 1, 0, 5f, 8, 0, 0, 0, 0, 1f);
        m.FireAdvanced(mBomber, "Advance", bigBulletCurveBigCanKill, new Vector2(16, 8), 180, 1, 0, 5f, 8, 0, 0, 0, 0, 1f);
        yield return new WaitForSeconds(0.75f);
        m.FireAdvanced(mBomber, "Advance", bulletCurveBigR, new Vector2(16, -10), 180, 1, 0, 5f, 8, 0, 0, 0, 0, 1f);
        m.FireAdvanced(mBomber, "Advance", bulletCurveBigR, new Vector2(16, -6), 180, 1, 0, 5f, 8, 0, 0, 0, 0, 1f);
        m.FireAdvanced(mBomber, "Advance", bigBulletCurveBigCanKill, new Vector2(16, -2), 180, 1, 0, 5f, 8, 0, 0, 0, 0, 1f);
        m.FireAdvanced(mBomber, "Advance", bigBulletCurveBigCanKill, new Vector2(16, 2), 180, 1, 0, 5f, 8, 0, 0, 0, 0, 1f);
        m.FireAdvanced(mBomber, "Advance", bulletCurveBigR, new Vector2(16, 6), 180, 1, 0, 5f, 8, 0, 0, 0, 0, 1f);
        m.FireAdvanced(mBomber, "Advance", bulletCurveBigR, new Vector2(16, 10), 180, 1, 0, 5f, 8, 0, 0, 0, 0, 1f);
        yield return new WaitForSeconds(0.75f);
        m.FireAdvanced(mBomber, "Advance", bigBulletCurveBigCanKill, new Vector2(16, -8), 180, 1, 0, 5f, 8, 0, 0, 0, 0, 1f);
        m.FireAdvanced(mBomber, "Advance", bigBulletCurveBigCanKill, new Vector2(16, -4), 180, 1, 0, 5f, 8, 0, 0, 0, 0, 1f);
        m.FireAdvanced(mBomber, "Advance", bigBulletCurveBigCanKill, new Vector2(16, 0), 180, 1, 0, 5f, 8, 0, 0, 0, 0, 1f);
        m.FireAdvanced(mBomber, "Advance", bulletCurveBigR, new Vector2(16, 4), 180, 1, 0, 5f, 8, 0, 0, 0, 0, 1f);
        m.FireAdvanced(mBomber, "Advance", bulletCurveBigR, new Vector2(16, 8), 180, 1, 0, 5f, 8, 0, 0, 0, 0, 1f);
        yield return new WaitForSeconds(4f);
        boss.isLockNewAction = false;
        yield return null;
    }

    /// <summary>
    /// 衝進光能堡壘
    /// </summary>
    protected override IEnumerator IAttackMode_22()
    {
        // One shot at the origin plus pairs at x = ±5 and ±10 (from i = 1 and 2), five shots in
        // all along y = 0.
        m.FireAdvanced(mBomberBigBulletCurveSmallCanKill, "Advance", null, Vector2.zero, 0, 1, 0, 0, 3, 0, 0, 0, 0, 1f);

        for (int i = 1; i < 3; i++)
        {
            m.FireAdvanced(mBomberBigBulletCurveSmallCanKill, "Advance", null, new Vector2(i *5f, 0), 0, 1, 0, 0, 3, 0, 0, 0, 0, 1f);
            m.FireAdvanced(mBomberBigBulletCurveSmallCanKill, "Advance", null, new Vector2(-i * 5f, 0), 0, 1, 0, 0, 3, 0, 0, 0, 0, 1f);

        }
        yield return new WaitForSeconds(0.5f);

        // The right-side point pair selects where the boss is forced and where energy appears
        // during the first laser half. Mode 22 later switches to the left pair.
        boss.ForceChange(true, purpleModeRight);
        boss.AutoCreateEnergySetting(true, 1, -1, 0.1f, 0.1f, 0.9f, 0.9f, purpleModeRight);

        

        //左方發射
        int u = 0;
        // Two rounds of lasers, 2 seconds apart. Each round fires 33 vertical shots (angle 90)
        // from y = -12.
        while (u < 2)
        {
            for (int i = 0; i < 33; i++)
            {
                // x runs from -17.5 (i = 0) to 14.5 (i = 32) in unit steps.
                m.FireAdvanced(mBomberDataBrokenLaserSlow, "Advance", null, new Vector2(-17.5f + i, -12), 90, 1, 0, 0, 6, 0, 0, 0, 0, 1f);
            }
            yield return new WaitForSeconds(2f);
            u++;
        }

        m.FireAdvanced(mBomberBigBulletCurveSmallCanKill, "Advance", null, Vector2.zero, 0, 1, 0, 0, 5, 0, 0, 0, 0, 1f);

        for (int i = 1; i < 3; i++)
        {
            m.FireAdvanced(mBomberBigBulletCurveSmallCanKill, "Advance", null, new Vector2(i *5f, 0), 0, 1, 0, 0, 3, 0, 0, 0, 0, 1f);
            m.FireAdvanced(mBomberBigBulletCurveSmallCanKill, "Advance", null, new Vector2(-i * 5f, 0), 0, 1, 0, 0, 3, 0, 0, 0, 0, 1f);

        }
        yield return new WaitForSeconds(0.5f);

        // The second half uses the left point pair. Its lasers start from the opposite edge, with
        // x running from 17.5 down to -14.5.
        boss.ForceChange(true, purpleModeLeft);
        boss.AutoCreateEnergySetting(true, 1, -1, 0.1f, 0.1f, 0.9f, 0.9f, purpleModeLeft);


        //右方發射
        u = 0;
        while (u < 2)
        {
            for (int i = 0; i < 33; i++)
            {
                m.FireAdvanced(mBomberDataBrokenLaserSlow, "Advance", null, new Vector2(17.5f - i, -12), 90, 1, 0, 0, 6, 0, 0, 0, 0, 1f);
            }
            yield return new WaitForSeconds(2f);
            u++;
        }
        boss.isLockNewAction = false;
        yield return null;
    }

    /// <summary>
    /// 紅核，紫核
    /// </summary>
    protected override IEnumerator IAttackMode_23()
    {
        // Both speeds are 7. A call's speed depends only on which of these two variables it
        // passes.
        float redSpeed = 7;
        float purpleSpeed = 7;
        // Each corner runs three steps: ten plain cores with a 15-degree step, five CanKill cores
        // with a 25-degree step, then three of each with a 30-degree step. The CanKill set is
        // turned 15 degrees further, for example 150 against 135.
        m.FireAdvanced(mKnightSquareCoreBomber, "Advance", "", new Vector2(17, -9), 135, 10, 15, redSpeed, 8, 0, 0, 0, 0, 1f);
        yield return new WaitForSeconds(0.75f);
        m.FireAdvanced(mKnightSquareCoreBomberCanKill, "Advance", "", new Vector2(17, -9), 135, 5, 25, purpleSpeed, 8, 0, 0, 0, 0, 1f);
        yield return new WaitForSeconds(0.75f);
        m.FireAdvanced(mKnightSquareCoreBomber, "Advance", "", new Vector2(17, -9), 135, 3, 30, redSpeed, 8, 0, 0, 0, 0, 1f);
        m.FireAdvanced(mKnightSquareCoreBomberCanKill, "Advance", "", new Vector2(17, -9), 150, 3, 30, purpleSpeed, 8, 0, 0, 0, 0, 1f);

        // Only a difficulty of exactly 1 gets the 3-second gap. Every other value, including 0,
        // gets 1 second.
        if (MyGame.difficultyValue == 1)
        { yield return new WaitForSeconds(3f); }
        else
        { yield return new WaitForSeconds(1f); }


        m.FireAdvanced(mKnightSquareCoreBomber, "Advance", "", new Vector2(17, 9), 225, 10, 15, redSpeed, 8, 0, 0, 0, 0, 1f);
        yield return new WaitForSeconds(0.75f);
        m.FireAdvanced(mKnightSquareCoreBomberCanKill, "Advance", "", new Vector2(17, 9), 225, 5, 30, purpleSpeed, 8, 0, 0, 0, 0, 1f);
        yield return new WaitForSeconds(0.75f);
        m.FireAdvanced(mKnightSquareCoreBomber, "Advance", "", new Vector2(17, 9), 225, 3, 30, redSpeed, 8, 0, 0, 0, 0, 1f);
        m.FireAdvanced(mKnightSquareCoreBomberCanKill, "Advance", "", new Vector2(17, 9), 240, 3, 30, purpleSpeed, 8, 0, 0, 0, 0, 1f);
        if (MyGame.difficultyValue == 1)
        { yield return new WaitForSeconds(3f); }
        else
        { yield return new WaitForSeconds(1f); }

        m.FireAdvanced(mKnightSquareCoreBomber, "Advance", "", new Vector2(-17, 9), 315, 10, 15, redSpeed, 8, 0, 0, 0, 0, 1f);
        yield return new WaitForSeconds(0.75f);
        m.FireAdvanced(mKnightSquareCoreBomberCanKill, "Advance", "", new Vector2(-17, 9), 315, 5, 25, purpleSpeed, 8, 0, 0, 0, 0, 1f);
        yield return new WaitForSeconds(0.75f);
        m.FireAdvanced(mKnightSquareCoreBomber, "Advance", "", new Vector2(-17, 9), 315, 3, 30, redSpeed, 8, 0, 0, 0, 0, 1f);
        m.FireAdvanced(mKnightSquareCoreBomberCanKill, "Advance", "", new Vector2(-17, 9), 330, 3, 30, purpleSpeed, 8, 0, 0, 0, 0, 1f);

        if (MyGame.difficultyValue == 1)
        { yield return new WaitForSeconds(3f); }
        else
        { yield return new WaitForSeconds(1f); }

        m.FireAdvanced(mKnightSquareCoreBomber, "Advance", "", new Vector2(-17, -9), 45, 10, 15, redSpeed, 8, 0, 0, 0, 0, 1f);
        yield return new WaitForSeconds(0.75f);
        m.FireAdvanced(mKnightSquareCoreBomberCanKill, "Advance", "", new Vector2(-17, -9), 45, 5, 25, purpleSpeed, 8, 0, 0, 0, 0, 1f);
        yield return new WaitForSeconds(0.75f);
        m.FireAdvanced(mKnightSquareCoreBomber, "Advance", "", new Vector2(-17, -9), 45, 3, 30, redSpeed, 8, 0, 0, 0, 0, 1f);
        m.FireAdvanced(mKnightSquareCoreBomberCanKill, "Advance", "", new Vector2(-17, -9), 60, 3, 30, purpleSpeed, 8, 0, 0, 0, 0, 1f);
        // At difficulty 2 or above, a final burst of CanKill cores fires from all four corners at
        // the offset angles, then 4 seconds pass. Below 2, the mode waits 7 seconds instead. At
        // difficulty 0, the short gaps above therefore combine with the long ending.
        if (MyGame.difficultyValue >= 2)
        {
            yield return new WaitForSeconds(1f);
            m.FireAdvanced(mKnightSquareCoreBomberCanKill, "Advance", "", new Vector2(-17, -9), 60, 5, 25, purpleSpeed, 8, 0, 0, 0, 0, 1f);
            m.FireAdvanced(mKnightSquareCoreBomberCanKill, "Advance", "", new Vector2(17, 9), 240, 5, 25, purpleSpeed, 8, 0, 0, 0, 0, 1f);
            m.FireAdvanced(mKnightSquareCoreBomberCanKill, "Advance", "", new Vector2(17, -9), 150, 5, 25, purpleSpeed, 8, 0, 0, 0, 0, 1f);
            m.FireAdvanced(mKnightSquareCoreBomberCanKill, "Advance", "", new Vector2(-17, 9), 330, 5, 25, purpleSpeed, 8, 0, 0, 0, 0, 1f);
            yield return new WaitForSeconds(4f);
        }
        else
        {
            yield return new WaitForSeconds(7f);
        }
        boss.isLockNewAction = false;
        yield return null;
    }
    /// <summary>
    /// 紅核，紫円
    /// </summary>
    protected override IEnumerator IAttackMode_24()
    {
        // Both speeds are 7, so either variable gives the same value for any call.
        float redSpeed = 7;
        float purpleSpeed =7;
        // Cores fire in left/right pairs at x = ±10, seven per call with a 52-degree step, from
        // angles 45 and 81. Each pair swaps which side gets the CanKill variant.
        m.FireAdvanced(mKnightSquareCoreBomber, "Advance", "", new Vector2(-10, 8), 45, 7, 52, redSpeed, 8, 0, 0, 0, 0, 1f);
        m.FireAdvanced(mKnightSquareCoreBomberCanKill, "Advance", "", new Vector2(10, 8), 81, 7, 52, purpleSpeed, 8, 0, 0, 0, 0, 1f);
        yield return new WaitForSeconds(2f);
        m.FireAdvanced(mKnightSquareCoreBomberCanKill, "Advance", "", new Vector2(-10, 4), 45, 7, 52, redSpeed, 8, 0, 0, 0, 0, 1f);
        m.FireAdvanced(mKnightSquareCoreBomber, "Advance", "", new Vector2(10, 4), 81, 7, 52, purpleSpeed, 8, 0, 0, 0, 0, 1f);

        // As in mode 23, a difficulty of exactly 1 gets the longer gap, here 2.5 instead of 1.5
        // seconds.
        if (MyGame.difficultyValue == 1)
        { yield return new WaitForSeconds(2.5f); }
        else
        { yield return new WaitForSeconds(1.5f); }

        m.FireAdvanced(mKnightSquareCoreBomber, "Advance", "", new Vector2(-10, 0), 45, 7, 52, redSpeed, 8, 0, 0, 0, 0, 1f);
        m.FireAdvanced(mKnightSquareCoreBomberCanKill, "Advance", "", new Vector2(10, 0), 81, 7, 52, purpleSpeed, 8, 0, 0, 0, 0, 1f);

        if (MyGame.difficultyValue == 1)
        { yield return new WaitForSeconds(2f); }
        else
        { yield return new WaitForSeconds(1f); }

        m.FireAdvanced(mKnightSquareCoreBomberCanKill, "Advance", "", new Vector2(-10, -4), 45, 7, 52, redSpeed, 8, 0, 0, 0, 0, 1f);
        m.FireAdvanced(mKnightSquareCoreBomber, "Advance", "", new Vector2(10, -4), 81, 7, 52, purpleSpeed, 8, 0, 0, 0, 0, 1f);

        if (MyGame.difficultyValue == 1)
        { yield return new WaitForSeconds(2f); }
        else
        { yield return new WaitForSeconds(1f); }

        m.FireAdvanced(mKnightSquareCoreBomber, "Advance", "", new Vector2(-10, -8), 45, 7, 52, redSpeed, 8, 0, 0, 0, 0, 1f);
        m.FireAdvanced(mKnightSquareCoreBomberCanKill, "Advance", "", new Vector2(10, -8), 81, 7, 52, purpleSpeed, 8, 0, 0, 0, 0, 1f);
        // The midpoint wait is 3 seconds at difficulty 2 or above and 6 seconds otherwise.
        if (MyGame.difficultyValue >= 2)
        { 
            yield return new WaitForSeconds(3f); }
        else
        { yield return new WaitForSeconds(6f);}



        // The second half swaps sides: angle 45 now fires from x = 10 and angle 81 from x = -10.
        // Heights step from 8 down to -4 in steps of 3.
        m.FireAdvanced(mKnightSquareCoreBomber, "Advance", "", new Vector2(10, 8), 45, 7, 52, redSpeed, 8, 0, 0, 0, 0, 1f);
        m.FireAdvanced(mKnightSquareCoreBomberCanKill, "Advance", "", new Vector2(-10, 8), 81, 7, 52, purpleSpeed, 8, 0, 0, 0, 0, 1f);
        if (MyGame.difficultyValue == 1)
        { yield return new WaitForSeconds(3f); }
        else
        { yield return new WaitForSeconds(2f); }

        m.FireAdvanced(mKnightSquareCoreBomberCanKill, "Advance", "", new Vector2(10, 5), 45, 7, 52, redSpeed, 8, 0, 0, 0, 0, 1f);
        m.FireAdvanced(mKnightSquareCoreBomber, "Advance", "", new Vector2(-10, 5), 81, 7, 52, purpleSpeed, 8, 0, 0, 0, 0, 1f);
        if (MyGame.difficultyValue == 1)
        { yield return new WaitForSeconds(2.5f); }
        else
        { yield return new WaitForSeconds(1.5f); }

        m.FireAdvanced(mKnightSquareCoreBomber, "Advance", "", new Vector2(10, 2), 45, 7, 52, redSpeed, 8, 0, 0, 0, 0, 1f);
        m.FireAdvanced(mKnightSquareCoreBomberCanKill, "Advance", "", new Vector2(-10, 2), 81, 7, 52, purpleSpeed, 8, 0, 0, 0, 0, 1f);
        if (MyGame.difficultyValue == 1)
        { yield return new WaitForSeconds(2f); }
        else
        { yield return new WaitForSeconds(1f); }

        m.FireAdvanced(mKnightSquareCoreBomberCanKill, "Advance", "", new Vector2(10, -1), 45, 7, 52, redSpeed, 8, 0, 0, 0, 0, 1f);
        m.FireAdvanced(mKnightSquareCoreBomber, "Advance", "", new Vector2(-10, -1), 81, 7, 52, purpleSpeed, 8, 0, 0, 0, 0, 1f);

        if (MyGame.difficultyValue == 1)
        { yield return new WaitForSeconds(2f); }
        else
        { yield return new WaitForSeconds(1f); }


        m.FireAdvanced(mKnightSquareCoreBomber, "Advance", "", new Vector2(10, -4), 45, 7, 52, redSpeed, 8, 0, 0, 0, 0, 1f);
        m.FireAdvanced(mKnightSquareCoreBomberCanKill, "Advance", "", new Vector2(-10, -4), 81, 7, 52, purpleSpeed, 8, 0, 0, 0, 0, 1f);
        if (MyGame.difficultyValue >= 2)
        {
            yield return new WaitForSeconds(3f);
        }
        else
        {
            yield return new WaitForSeconds(6f);
        }
        boss.isLockNewAction = false;
        yield return null;
    }
    /// <summary>
    /// 紅核，紫円
    /// </summary>
    protected override IEnumerator IAttackMode_25()
    {
        // Combines mode 24's left/right pairs at y = ±6 with mode 23's corner sequence. Each
        // corner is preceded by a pair, 0.75 seconds earlier, or 0.5 seconds for the last corner.
        float redSpeed = 7;
        float purpleSpeed = 7;
        m.FireAdvanced(mKnightSquareCoreBomber, "Advance", "", new Vector2(-10, 6), 45, 7, 52, redSpeed, 8, 0, 0, 0, 0, 1f);
        m.FireAdvanced(mKnightSquareCoreBomberCanKill, "Advance", "", new Vector2(10, 6), 81, 7, 52, purpleSpeed, 8, 0, 0, 0, 0, 1f);
        yield return new WaitForSeconds(0.75f);

        m.FireAdvanced(mKnightSquareCoreBomber, "Advance", "", new Vector2(17, -9), 135, 10, 15, redSpeed, 8, 0, 0, 0, 0, 1f);
        yield return new WaitForSeconds(0.75f);
        m.FireAdvanced(mKnightSquareCoreBomberCanKill, "Advance", "", new Vector2(17, -9), 135, 5, 25, purpleSpeed, 8, 0, 0, 0, 0, 1f);
        yield return new WaitForSeconds(0.75f);
        m.FireAdvanced(mKnightSquareCoreBomber, "Advance", "", new Vector2(17, -9), 135, 3, 30, redSpeed, 8, 0, 0, 0, 0, 1f);
        m.FireAdvanced(mKnightSquareCoreBomberCanKill, "Advance", "", new Vector2(17, -9), 150, 3, 30, purpleSpeed, 8, 0, 0, 0, 0, 1f);

        if (MyGame.difficultyValue == 1)
        { yield return new WaitForSeconds(3f); }
        else
        { yield return new WaitForSeconds(1f); }


        m.FireAdvanced(mKnightSquareCoreBomber, "Advance", "", new Vector2(-10, -6), 45, 7, 52, redSpeed, 8, 0, 0, 0, 0, 1f);
        m.FireAdvanced(mKnightSquareCoreBomberCanKill, "Advance", "", new Vector2(10, -6), 81, 7, 52, purpleSpeed, 8, 0, 0, 0, 0, 1f);
        yield return new WaitForSeconds(0.75f);

        m.FireAdvanced(mKnightSquareCoreBomber, "Advance", "", new Vector2(17, 9), 225, 10, 15, redSpeed, 8, 0, 0, 0, 0, 1f);
        yield return new WaitForSeconds(0.75f);
        m.FireAdvanced(mKnightSquareCoreBomberCanKill, "Advance", "", new Vector2(17, 9), 225, 5, 30, purpleSpeed, 8, 0, 0, 0, 0, 1f);
        yield return new WaitForSeconds(0.75f);
        m.FireAdvanced(mKnightSquareCoreBomber, "Advance", "", new Vector2(17, 9), 225, 3, 30, redSpeed, 8, 0, 0, 0, 0, 1f);
        m.FireAdvanced(mKnightSquareCoreBomberCanKill, "Advance", "", new Vector2(17, 9), 240, 3, 30, purpleSpeed, 8, 0, 0, 0, 0, 1f);
        if (MyGame.difficultyValue == 1)
        { yield return new WaitForSeconds(3f); }
        else
        { yield return new WaitForSeconds(1f); }

        m.FireAdvanced(mKnightSquareCoreBomber, "Advance", "", new Vector2(10, 6), 45, 7, 52, redSpeed, 8, 0, 0, 0, 0, 1f);
        m.FireAdvanced(mKnightSquareCoreBomberCanKill, "Advance", "", new Vector2(-10, 6), 81, 7, 52, purpleSpeed, 8, 0, 0, 0, 0, 1f);
        yield return new WaitForSeconds(0.75f);

        m.FireAdvanced(mKnightSquareCoreBomber, "Advance", "", new Vector2(-17, 9), 315, 10, 15, redSpeed, 8, 0, 0, 0, 0, 1f);
        yield return new WaitForSeconds(0.75f);
        m.FireAdvanced(mKnightSquareCoreBomberCanKill, "Advance", "", new Vector2(-17, 9), 315, 5, 25, purpleSpeed, 8, 0, 0, 0, 0, 1f);
        yield return new WaitForSeconds(0.75f);
        m.FireAdvanced(mKnightSquareCoreBomber, "Advance", "", new Vector2(-17, 9), 315, 3, 30, redSpeed, 8, 0, 0, 0, 0, 1f);
        m.FireAdvanced(mKnightSquareCoreBomberCanKill, "Advance", "", new Vector2(-17, 9), 330, 3, 30, purpleSpeed, 8, 0, 0, 0, 0, 1f);

        if (MyGame.difficultyValue == 1)
        { yield return new WaitForSeconds(3f); }
        else
        { yield return new WaitForSeconds(1f); }

        m.FireAdvanced(mKnightSquareCoreBomber, "Advance", "", new Vector2(10, -6), 45, 7, 52, redSpeed, 8, 0, 0, 0, 0, 1f);
        m.FireAdvanced(mKnightSquareCoreBomberCanKill, "Advance", "", new Vector2(-10, -6), 81, 7, 52, purpleSpeed, 8, 0, 0, 0, 0, 1f);
        yield return new WaitForSeconds(0.5f);
        m.FireAdvanced(mKnightSquareCoreBomber, "Advance", "", new Vector2(-17, -9), 45, 10, 15, redSpeed, 8, 0, 0, 0, 0, 1f);
        yield return new WaitForSeconds(0.75f);
        m.FireAdvanced(mKnightSquareCoreBomberCanKill, "Advance", "", new Vector2(-17, -9), 45, 5, 25, purpleSpeed, 8, 0, 0, 0, 0, 1f);
        yield return new WaitForSeconds(0.75f);
        m.FireAdvanced(mKnightSquareCoreBomber, "Advance", "", new Vector2(-17, -9), 45, 3, 30, redSpeed, 8, 0, 0, 0, 0, 1f);
        m.FireAdvanced(mKnightSquareCoreBomberCanKill, "Advance", "", new Vector2(-17, -9), 60, 3, 30, purpleSpeed, 8, 0, 0, 0, 0, 1f);
        // At difficulty 2 or above, the closing burst fires six CanKill cores with a 20-degree
        // step from each corner. It uses the base angles, not the 15-degree offset ones used in
        // mode 23.
        if (MyGame.difficultyValue >= 2)
        {
            yield return new WaitForSeconds(1f);
            m.FireAdvanced(mKnightSquareCoreBomberCanKill, "Advance", "", new Vector2(-17, -9), 45, 6, 20, purpleSpeed, 8, 0, 0, 0, 0, 1f);
            m.FireAdvanced(mKnightSquareCoreBomberCanKill, "Advance", "", new Vector2(17, 9), 225, 6, 20, purpleSpeed, 8, 0, 0, 0, 0, 1f);
            m.FireAdvanced(mKnightSquareCoreBomberCanKill, "Advance", "", new Vector2(17, -9), 135, 6, 20, purpleSpeed, 8, 0, 0, 0, 0, 1f);
            m.FireAdvanced(mKnightSquareCoreBomberCanKill, "Advance", "", new Vector2(-17, 9), 315, 6, 20, purpleSpeed, 8, 0, 0, 0, 0, 1f);

            yield return new WaitForSeconds(4f);
        }
        else
        {
            yield return new WaitForSeconds(7f);
        }
        boss.isLockNewAction = false;
        yield return null;
    }


    /// <summary>
    /// Fires symmetric shots on both sides of startAngles, one step further out each time, and
    /// never fires along startAngles itself. For example, start 315, step 30 and num 3 give
    /// 345/285, 375/255 and 405/225, 0.125 seconds apart.
    /// </summary>
    private IEnumerator FireDesign(Vector2 pos , float dis , int startAngles , int addAngle , int num)
    {
        for (int i = 0; i < num; i++)
        {
            Fire(pos, dis, startAngles + addAngle * (i + 1), 1, 0);
            Fire(pos, dis, startAngles - addAngle * (i + 1), 1, 0);
            yield return new WaitForSeconds(0.125f);
        }
    }

    /// <summary>
    /// 開場
    /// </summary>
    protected override IEnumerator IAttackMode_26()
    {
        // Puts the player stand into its watching state before the opening lines start.
        MyGame.m.stand.StopAndWatchDrama(true);//標準位置準備觀劇
        // The opening uses the contentDic entries under the keys "inBattleStart" and
        // "inBattleTip01"; those entries must exist on the boss.
        string[] contents = boss.contentDic["inBattleStart"].ToArray();
        MyGame.m.uiBattleMessage.ActivateLineTrack(contents, true);

        // Polls once per MyHash.waitMiniSce until the line track reports it has stopped. How long
        // the opening takes therefore depends on the message playback, not on a fixed time.
        while (MyGame.m.uiBattleMessage.CheckLineTrackIsRuning())
        {
            yield return MyHash.waitMiniSce;
        }
        yield return new WaitForSeconds(1f);
        // Only the first entry under "inBattleTip01" is shown, as the bottom tip.
        MyGame.m.uiBattleMessage.SetTextInBattleTipBottom(boss.contentDic["inBattleTip01"][0],true);
        boss.AutoCreateEnergySetting(true, 1, -1, 0.1f, 0.1f, 0.9f, 0.9f);
        // The lock clears right after the tip and the energy setup, so the first attack can start
        // as soon as the dialogue and the 1-second pause are over.
        boss.isLockNewAction = false;
        yield return null;
    }
    #endregion







}
