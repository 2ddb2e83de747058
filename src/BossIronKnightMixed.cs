/*
 * Runs a multi-phase boss fight in which three knight entities, spear strikes, gear shots and
 * edge-spawned spears are timed by coroutines. SetBehavie must run first, because it fills the
 * four edge-point arrays that most phases index by number. Each IAttackMode_NN coroutine plays one
 * phase, reads MyGame.difficultyValue for counts and delays, and clears boss.isLockNewAction as
 * its last step so that the next phase can start. Later phases dereference the knight fields
 * created in IAttackMode_00 or IAttackMode_continueBattle, and the arounds array filled in
 * IAttackMode_03. Helper coroutines started with StartCoroutine keep running after a phase has
 * released its lock.
 */
using System.Collections;
using System.Collections.Generic;
using DG.Tweening;
using UnityEngine;
using Random = UnityEngine.Random;

/// <summary>
/// Every phase assumes SetBehavie already ran and that the three knight fields are set. Without
/// that, the array indexing and the enityBossMove calls would meet null references.
/// </summary>
public class BossIronKnightMixed : BossBehavie, IBossBehavie {
    /// <summary>
    /// Used as the bomber tag whenever the FireAdvanced call also names a bullet tag in its third
    /// argument, as with the small tip, the hard gear bullet and the blue ball.
    /// </summary>
    private const string mBomberNone = "mBomberNone";

    /// <summary>
    /// Only IAttackMode_01 uses the CanKill variant, at loop indices 4 and 8 of its two shuffled
    /// waves. Every other spear in the file uses the plain tag.
    /// </summary>
    private const string mKnightSpearBomber = "mKnightSpearBomber";
    private const string mKnightSpearBomberCanKill = "mKnightSpearBomberCanKill";

    /// <summary>
    /// Prefab tags passed to CreateEnity to spawn the three knight entities kept in enityBedivere,
    /// enityGawain and enityLancelot.
    /// </summary>
    private const string mBossIronKnightBedivere = "mBossIronKnightBedivere";
    private const string mBossIronKnightGawain = "mBossIronKnightGawain";
    private const string mBossIronKnightLancelot = "mBossIronKnightLancelot";

    /// <summary>
    /// Effects spawned at Bedivere's position when a bottom-row sweep starts (Out) and when the
    /// top-row return starts (In). Each is flipped to match Bedivere's isHasFlip.
    /// </summary>
    private const string mEffectBedivereLancerInTip = "mEffectBedivereLancerInTip";
    private const string mEffectBedivereLancerOutTip = "mEffectBedivereLancerOutTip";

    /// <summary>
    /// The gear bomber fired first by both gear coroutines. One second later bulletGearHard follows
    /// from the same spot.
    /// </summary>
    private const string mBomberGear = "mBomberGear"; //蓝

    private const string bulletGearHard = "bulletGearHard"; //蓝

    /// <summary>
    /// The warning is fired once in IAttackMode_05 at knightRightWarningPos. The two strike tags
    /// are fired by IKnightStrike and IKnightLancelotStrike, at angle 180 when the knight is
    /// flipped and 0 when it is not.
    /// </summary>
    private const string mBomberKnightWarning = "mBomberKnightWarning";
    private const string mBomberKnightStrike = "mBomberKnightStrike"; //3号老狗水平冲击波

    private const string mBomberKnightStrikeChariot = "mBomberKnightStrikeChariot"; //4号兰斯C型水平冲击波

    /// <summary>
    /// Fired in IAttackMode_09. OnBreaking at process 6 looks bullets up by this exact tag and
    /// kills them, so the two places must keep the same string.
    /// </summary>
    private const string bulletMazeCircleIronBallBlue = "bulletMazeCircleIronBallBlue";

    /// <summary>
    /// The four entries of mazeGroup01. IAttackMode_08 passes one picked entry to FireAdvanced at
    /// each of its two maze waves.
    /// </summary>
    private const string mBomberMaze11 = "mBomberMaze11";
    private const string mBomberMaze11r = "mBomberMaze11r";
    private const string mBomberMaze12 = "mBomberMaze12";
    private const string mBomberMaze12r = "mBomberMaze12r";

    /// <summary>
    /// The small marker that SpearBomber fires 0.25 s before the spear itself, offset by one of the
    /// tipAdjust vectors.
    /// </summary>
    private const string bulletTipCommonSmall = "bulletTipCommonSmall";

    /// <summary>
    /// Null until a phase creates them. OnBreaking only resets them when all three convert to true
    /// under Unity's object test, which is false for null or destroyed objects.
    /// </summary>
    private EnityInBattle enityBedivere;
    private EnityInBattle enityGawain;
    private EnityInBattle enityLancelot;

    //两端
    private UnityEngine.Vector2[] leftSideArrary;

    /// <summary>
    /// Both column arrays hold 16 points, from y = -9.5 to y = 9.25 in steps of 1.25. The left
    /// column sits at x = -16 and the right at x = 16. Valid indices are 0 to 15.
    /// </summary>
    private UnityEngine.Vector2[] rightSideArrary;
    //顶部 底部
    private UnityEngine.Vector2[] topSideArrary;

    /// <summary>
    /// Both row arrays hold 26 points, from x = -17.5 to x = 17.5 in steps of 1.4. The top row sits
    /// at y = 10.5 and the bottom at y = -10.5. Valid indices are 0 to 25, and the sweeps and
    /// IAttackMode_10 rely on that range.
    /// </summary>
    private UnityEngine.Vector2[] bottomSideArrary;


    /// <summary>
    /// The ground height shared by movePosGroundFull, movePosGroundFullEX, the strike positions and
    /// the lower follow bound. groundYAir is the y that Bedivere rises to before the sweep in
    /// IAttackMode_02.
    /// </summary>
    private const float groundY = -4f;
    private const float groundYAir = 2f;



    /// <summary>
    /// Filled in IAttackMode_03 from Gawain's children, inactive ones included, and switched off in
    /// IAttackMode_07. That switch-off checks for null because the field stays unset if phase 03
    /// never ran.
    /// </summary>
    private PointAround[] arounds;

    /// <summary>
    /// IKnightThrowSpear fires the Performance tag first. One second later it fires the scan and
    /// the fast spear together, along a freshly computed angle.
    /// </summary>
    private const string mBomberKnightSpearAimPerformance = "mBomberKnightSpearAimPerformance";
    private const string mBomberKnightSpearAimFast = "mBomberKnightSpearAimFast";
    private const string mBomberScanStrikeFast = "mBomberScanStrikeFast";


    /// <summary>
    /// Stores the boss and builds the four edge arrays, then returns this so the caller can chain
    /// the call. One list buffer is reused: List.ToArray copies the contents, so the Clear calls do
    /// not empty the arrays already built.
    /// </summary>
    public IBossBehavie SetBehavie(BossMain bossMain) {
        boss = bossMain;

        List<Vector2> buff = new List<Vector2>();


        // Row i lands at y = -9.5 + 1.25 i. For example, i = 0 gives (-16, -9.5) and i = 15 gives
        // (-16, 9.25).
        for (int i = 0; i < 16; i++) {
            buff.Add(new Vector2(-16, -9.5f + (1.25f * i)));
        }

        leftSideArrary = buff.ToArray();
        buff.Clear();
        for (int i = 0; i < 16; i++) {
            buff.Add(new Vector2(16, -9.5f + (1.25f * i)));
        }

        rightSideArrary = buff.ToArray();
        buff.Clear();
        // Column i lands at x = -17.5 + 1.4 i. For example, i = 0 gives -17.5, i = 12 gives -0.7
        // and i = 25 gives 17.5.
        for (int i = 0; i < 26; i++) {
            buff.Add(new Vector2(-17.5f + (1.4f * i), 10.5f));
        }

        topSideArrary = buff.ToArray();
        buff.Clear();
        for (int i = 0; i < 26; i++) {
            buff.Add(new Vector2(-17.5f + (1.4f * i), -10.5f));
        }

        bottomSideArrary = buff.ToArray();

        return this;
    }

    public void CustomUpdate() { }


    /// <summary>
    /// Re-applies the energy setting with its first flag false, then handles the current process.
    /// At 6 it kills all blue ball bullets and falls through to the knight reset. At 7 it calls the
    /// base and returns at once, skipping the reset.
    /// </summary>
    public override void OnBreaking() {
        //触发能量
        boss.AutoCreateEnergySetting(false, 1, -1f, 0.1f, 0.1f, 0.9f, 0.9f);
        switch (boss.currentProcess) {
            case 6: //节点6的时候释放蓝色子弹回收
                foreach (Enity i in MyGame.m.toolLoadMusicLevel
                             .GeEntListByTagName<Bullet>(bulletMazeCircleIronBallBlue)) {
                    i.Dead();
                }

                break;
            case 7: //节点7结束战斗
                base.OnBreaking();
                return;
        }


        // Restores the knights' sprite colours (Lancelot is tinted red during a strike) and turns
        // flight off. This step is skipped if any knight is missing.
        if (enityBedivere && enityGawain && enityLancelot) {
            enityGawain.enityBossMove.ResetSpriteColor();
            enityLancelot.enityBossMove.ResetSpriteColor();


            enityBedivere.enityBossMove.ResetSpriteColor();
            enityBedivere.enityBossMove.FlyPerformer(false);

            enityGawain.enityBossMove.FlyPerformer(false);
            enityLancelot.enityBossMove.FlyPerformer(false);
        }

        base.OnBreaking();
    }

    //初始化Boss配置
    protected override IEnumerator IAttackMode_continueBattle() {
        // Unlike IAttackMode_00, this path spawns Lancelot at strikePosOutsideLeft (-24, -4)
        // instead of (24, -4). As a result, the distance-based travel time in IAttackMode_05 comes
        // out as zero.
        enityBedivere = (EnityInBattle)MyGame.m.toolLoadMusicLevel.CreateEnity(mBossIronKnightBedivere, originBediverePos);
        enityGawain = (EnityInBattle)MyGame.m.toolLoadMusicLevel.CreateEnity(mBossIronKnightGawain, originGawainPos);
        enityLancelot = (EnityInBattle)MyGame.m.toolLoadMusicLevel.CreateEnity(mBossIronKnightLancelot, strikePosOutsideLeft);


        enityBedivere.enityBossMove.Flip(true);
        enityGawain.enityBossMove.Flip(true);
        enityLancelot.enityBossMove.Flip(true);

        enityBedivere.enityBossMove.Init(enityBedivere);
        enityGawain.enityBossMove.Init(enityGawain);
        enityLancelot.enityBossMove.Init(enityLancelot);


        // Releases the lock straight away, so the next phase is picked one frame later with the
        // knights freshly spawned.
        boss.isLockNewAction = false;
        yield return null;
    }

    //step1 //左右冲撞刺
    protected override IEnumerator IAttackMode_00() {
        // The energy setting starts with its first flag false here; later phases pass true with a
        // phase-specific point array.
        boss.AutoCreateEnergySetting(false, 1, -1f, 0.1f, 0.1f, 0.9f, 0.9f);


        // Bedivere and Lancelot both spawn at (24, -4) and Gawain at (0, 16). Only Bedivere moves
        // in this phase.
        enityBedivere = (EnityInBattle)MyGame.m.toolLoadMusicLevel.CreateEnity(mBossIronKnightBedivere, originBediverePos);
        enityGawain = (EnityInBattle)MyGame.m.toolLoadMusicLevel.CreateEnity(mBossIronKnightGawain, originGawainPos);

        enityLancelot = (EnityInBattle)MyGame.m.toolLoadMusicLevel.CreateEnity(mBossIronKnightLancelot, originLancelotPos);


        enityBedivere.enityBossMove.Flip(true);
        enityGawain.enityBossMove.Flip(true);
        enityLancelot.enityBossMove.Flip(true);

        enityBedivere.enityBossMove.Init(enityBedivere);
        enityGawain.enityBossMove.Init(enityGawain);
        enityLancelot.enityBossMove.Init(enityLancelot);


        yield return new WaitForSeconds(2f);

        // Bedivere walks to the ground centre (0, -4) over 1 s. Counting the waits before and
        // after, the phase lasts 5.5 s.
        enityBedivere.enityBossMove.MoveTo(new Vector2(0, groundY), 1f, Ease.OutQuad, 2f);


        yield return new WaitForSeconds(3.5f);

        boss.isLockNewAction = false;
        yield return null;
    }

    //step2 //地面左右冲刺
    protected override IEnumerator IAttackMode_01() {
        // Creates the energy setting only if none is active, so repeating the phase does not
        // replace one already running.
        if (!boss.CheckAutoEnergyActive()) {
            boss.AutoCreateEnergySetting(true, 1, -1, 0.1f, 0.1f, 0.9f, 0.9f, allowArray01);
        }

        #region 数值难度

        //难度数值
        float commonFeq = 0.5f;
        // These defaults are the easy values. Normal replaces all five. Hard and value 3 change
        // only the interval, to 0.35 s.
        int verticalDensity = 13;
        int horzionDensity = 8;
        int commonCut = 2;
        int commonFirstCut = 1;
        switch (MyGame.difficultyValue) {
            case 0: //easy
                commonFeq = 0.5f;
                break;
            case 1: //normal
                commonFeq = 1f;
                verticalDensity = 6;
                commonCut = 4;

                horzionDensity = 4;
                commonFirstCut = 2;
                break;
            case 2: //hard
            case 3:
                commonFeq = 0.35f;
                break;
        }

        #endregion

        #region 垂直

        // Each pass fires a pair of spears: one from the top row pointing down (270) and one from
        // the bottom row pointing up (90). Index i goes from 0 to 11, so 12 pairs fire at
        // commonFeq intervals.
        Vector2[] shuffleTop = m.ShuffleVector2List(topSideArrary);
        Vector2[] shuffleDown = m.ShuffleVector2List(bottomSideArrary);
        for (int i = 0; i < 12; i++) {
            if (i == 4 || i == 8) {
                StartCoroutine(SpearBomber(mKnightSpearBomberCanKill, shuffleTop[i], 270f)); //上方准备开始生成 红色
                StartCoroutine(SpearBomber(mKnightSpearBomberCanKill, shuffleDown[i], 90f)); //下方准备开始生成 红色
            }
            else {
                StartCoroutine(SpearBomber(mKnightSpearBomber, shuffleTop[i], 270f)); //上方准备开始生成 红色
                StartCoroutine(SpearBomber(mKnightSpearBomber, shuffleDown[i], 90f)); //下方准备开始生成 红色
            }


            yield return new WaitForSeconds(commonFeq);
        }


        yield return new WaitForSeconds(3f);


        // Fires a fixed comb of spears all at once, with row index firstCut + cut × i. On easy
        // that is 1 + 2i for i = 0 to 12, giving 1, 3, …, 25 (the last valid index). On normal it
        // is 2 + 4i for i = 0 to 5, giving 2, 6, …, 22.
        for (int i = 0; i < verticalDensity; i++) {
            StartCoroutine(SpearBomber(mKnightSpearBomber, topSideArrary[commonFirstCut + (commonCut * i)], 270f)); //上方准备开始生成 红色
            StartCoroutine(SpearBomber(mKnightSpearBomber, bottomSideArrary[commonFirstCut + (commonCut * i)], 90f)); //下方准备开始生成 红色
        }


        yield return new WaitForSeconds(5f);

        #endregion

        #region 水平

        Vector2[] shuffleLeft = m.ShuffleVector2List(leftSideArrary);
        Vector2[] shuffleRight = m.ShuffleVector2List(rightSideArrary);
        for (int i = 0; i < 12; i++) {
            if (i == 4 || i == 8) {
                StartCoroutine(SpearBomber(mKnightSpearBomberCanKill, shuffleLeft[i], 0f)); //左方准备开始生成 红色
                StartCoroutine(SpearBomber(mKnightSpearBomberCanKill, shuffleRight[i], 180f)); //右方准备开始生成 红色
            }
            else {
                StartCoroutine(SpearBomber(mKnightSpearBomber, shuffleLeft[i], 0f)); //左方准备开始生成 红色
                StartCoroutine(SpearBomber(mKnightSpearBomber, shuffleRight[i], 180f)); //右方准备开始生成 红色
            }


            yield return new WaitForSeconds(commonFeq);
        }

        yield return new WaitForSeconds(3f);

        // Random.Range with int bounds excludes the upper bound, so mod is 0 or 1 and picks the
        // odd or the even rows. On easy, mod + 2 × 7 is at most 15, the last column index. On
        // normal, mod + 4 × 3 is at most 13.
        int mod = Random.Range(0, 2);
        for (int i = 0; i < horzionDensity; i++) {
            StartCoroutine(SpearBomber(mKnightSpearBomber, leftSideArrary[mod + (commonCut * i)], 0f)); //左方准备开始生成 红色
            StartCoroutine(SpearBomber(mKnightSpearBomber, rightSideArrary[mod + (commonCut * i)], 180f)); //右方准备开始生成 红色
        }

        yield return new WaitForSeconds(5f);

        #endregion

        boss.isLockNewAction = false;
        yield return null;
    }

    //step3 //封闭式追捕
    protected override IEnumerator IAttackMode_02() {
        if (!boss.CheckAutoEnergyActive()) {
            boss.AutoCreateEnergySetting(true, 1, -1, 0.1f, 0.1f, 0.9f, 0.9f, allowArray02);
        }

        // Spacing in bottom/top row indices between sweep spears: 4 on normal, otherwise 2.
        int commonCut = 2;
        switch (MyGame.difficultyValue) {
            case 0: //easy
                break;
            case 1: //normal
                commonCut = 4;
                break;
            case 2: //hard
                break;
        }

        // Picks the ground point nearest the stand transform as Bedivere's charge target.
        Vector2 strikePos =
            AngleTool.FindNearestVector2InRange(movePosGroundFull, MyGame.m.stand.transform.position);
        //防止triker贴在proper杀死的问题
        if (Vector2.Distance(strikePos, enityBedivere.transform.position) < 0.1f) {
            strikePos = AngleTool.FindFurthestVector2InRange(movePosGroundFull, MyGame.m.stand.transform.position);
        }

        // Travel time is 0.1 s per unit of distance. It is measured from this component's own
        // transform, not from Bedivere. For example, a distance of 12 gives 1.2 s.
        float moveSpentCost = Vector2.Distance(transform.position, strikePos) * 0.1f;


        // IKnightStrike runs in parallel: a 2 s warning, then a linear move lasting moveSpentCost.
        StartCoroutine(IKnightStrike(strikePos, moveSpentCost));


        // Waits 2 + moveSpentCost + 0.05 s, which outlasts IKnightStrike by 0.05 s, so Bedivere
        // has arrived and is visible again before the sweep starts.
        yield return new WaitForSeconds(2f + moveSpentCost + 0.05f);

        enityBedivere.enityBossMove.FaceTo(Vector2.zero);
        enityBedivere.TriggerAnim("t_preAction");

        enityBedivere.enityBossMove.FlyPerformer(true);

        yield return new WaitForSeconds(0.75f);

        // Rises to y = groundYAir while keeping the current x. The following 0.75 s wait lets the
        // 0.5 s rise finish first.
        enityBedivere.enityBossMove.MoveTo(new Vector2(enityBedivere.transform.position.x, groundYAir), 0.5f,
            Ease.OutQuad, 1f, true);

        yield return new WaitForSeconds(0.75f);

        MyGame.m.toolLoadMusicLevel.CreateEffect(mEffectBedivereLancerOutTip, enityBedivere.transform.position,
            Vector2.zero).Flip(enityBedivere.enityBossMove.isHasFlip);

        // The bottom-row index closest to Bedivere's x becomes the centre of the sweep.
        int firstIndex =
            AngleTool.FindNearestArrayInt(bottomSideArrary, enityBedivere.transform.position);


        yield return new WaitForSeconds(0.1f);
        StartCoroutine(SpearBomber(mKnightSpearBomber, bottomSideArrary[firstIndex], 90f)); //正上方擦拭攻击


        yield return new WaitForSeconds(0.1f);

        // Each step places spears at firstIndex ± i × commonCut, moving outward every 0.1 s. The
        // left guard skips indices 0 and 1, and the right guard skips index 25. For example, with
        // firstIndex 12 and cut 2: i = 1 gives 10 and 14, i = 5 gives 2 and 22, and i = 6 fires
        // only 24.
        for (int i = 1; i < 13; i++) {
            int leftIndex = firstIndex - (i * commonCut);
            int rightIndex = firstIndex + (i * commonCut);
            if (leftIndex > 1) {
                StartCoroutine(SpearBomber(mKnightSpearBomber, bottomSideArrary[leftIndex], 90f));
            }

            if (rightIndex < bottomSideArrary.Length - 1) {
                StartCoroutine(SpearBomber(mKnightSpearBomber, bottomSideArrary[rightIndex], 90f));
            }


            yield return new WaitForSeconds(0.1f);
        }


        // Hard and above go straight into the return sweep. Easy and normal get a 0.6 s gap.
        if (MyGame.difficultyValue > 1) {
            yield return new WaitForSeconds(0.1f);
        }
        else {
            yield return new WaitForSeconds(0.6f);
        }


        //飞回来
        MyGame.m.toolLoadMusicLevel.CreateEffect(mEffectBedivereLancerInTip, enityBedivere.transform.position,
            Vector2.zero).Flip(enityBedivere.enityBossMove.isHasFlip);
        // Shifts the return sweep one column to the right of the outgoing one. With cut 2, the top
        // spears then fall between the earlier bottom ones.
        firstIndex++;


        // Runs i from 12 down to 1, so the top-row spears close in toward firstIndex, the reverse
        // of the outgoing sweep. The same edge guards apply.
        for (int i = 12; i > 0; i--) {
            int leftIndex = firstIndex - (i * commonCut);
            int rightIndex = firstIndex + (i * commonCut);
            if (leftIndex > 1) {
                StartCoroutine(SpearBomber(mKnightSpearBomber, topSideArrary[leftIndex], 270f));
            }

            if (rightIndex < topSideArrary.Length - 1) {
                StartCoroutine(SpearBomber(mKnightSpearBomber, topSideArrary[rightIndex], 270f));
            }


            yield return new WaitForSeconds(0.1f);
        }

        //头顶攻击
        StartCoroutine(SpearBomber(mKnightSpearBomber, topSideArrary[firstIndex], 270f));

        yield return new WaitForSeconds(0.1f);

        // Recovery time before landing: 4 s on normal, 2 s on easy and 0.1 s on hard and above.
        if (MyGame.difficultyValue == 1) {
            yield return new WaitForSeconds(4f);
        }
        else if (MyGame.difficultyValue == 0) {
            yield return new WaitForSeconds(2f);
        }
        else {
            yield return new WaitForSeconds(0.1f);
        }


        // Lands on the ground point nearest Bedivere's current position and turns flight off.
        strikePos = AngleTool.FindNearestVector2InRange(movePosGroundFull, enityBedivere.transform.position);


        enityBedivere.enityBossMove.MoveTo(strikePos, 0.5f, Ease.OutQuad, 1f);

        enityBedivere.enityBossMove.FlyPerformer(false);


        enityBedivere.TriggerAnim("t_onAction");

        yield return new WaitForSeconds(1f);

        boss.isLockNewAction = false;
        yield return null;
    }


    //step4 Gawain
    protected override IEnumerator IAttackMode_03() {
        #region 前摇 和 出现

        // Bedivere is hidden and walks back to (24, -4) off to the right while Gawain enters from
        // (0, 16) toward the centre.
        enityBedivere.enityBossMove.Hide(4);

        yield return new WaitForSeconds(1f);

        //前摇



        enityBedivere.enityBossMove.FaceTo(originBediverePos);
        enityBedivere.enityBossMove.MoveTo(originBediverePos, 2f, Ease.OutQuad, 1f);


        yield return new WaitForSeconds(2f);

        //出现
        enityGawain.enityBossMove.Show(4);
        enityGawain.enityBossMove.FaceTo(Vector2.zero);
        enityGawain.enityBossMove.MoveTo(Vector2.zero, 2f, Ease.OutQuad, 1f);

        #endregion


        yield return new WaitForSeconds(2f);

        #region 激光预警

        // Includes inactive children, and the order returned decides which index counts as 0, 1
        // and 2. Hard and easy use indices 0 to 2, so at least three are expected under Gawain.
        arounds = enityGawain.GetComponentsInChildren<PointAround>(true);
        arounds[0].TriggerOn(3, 3, 0, 7f);


        yield return new WaitForSeconds(0.75f);


        // Normal arms only the first PointAround and gives Gawain only its colliders. Other
        // difficulties arm three at 0.75 s intervals and collect colliders from every PointAround
        // found.
        if (MyGame.difficultyValue == 1) {
            List<Collider2D> collBuff = new List<Collider2D>();

            collBuff.AddRange(arounds[0].GetComponentsInChildren<Collider2D>());
            enityGawain.attackColls = collBuff.ToArray();
        }
        else {
            arounds[1].TriggerOn(3, 3, 0, 7f);
            yield return new WaitForSeconds(0.75f);
            arounds[2].TriggerOn(3, 3, 0, 7f);

            List<Collider2D> collBuff = new List<Collider2D>();
            for (int i = 0; i < arounds.Length; i++) {
                collBuff.AddRange(arounds[i].GetComponentsInChildren<Collider2D>());
            }

            enityGawain.attackColls = collBuff.ToArray();
        }


        #endregion

        #region 激光正式发射

        // Gawain's attack colliders stay off for 0.5 s after the lasers are armed, then go back
        // on. Gawain then starts following the stand transform.
        enityGawain.SwitchAttackCollision(false);
        yield return new WaitForSeconds(0.5f);
        enityGawain.SwitchAttackCollision(true);
        enityGawain.enityBossMove.SwitchAutoFollowMove(true, MyGame.m.stand.transform, 2f, -10f, groundY, 10f, 4f);


        #endregion

        boss.isLockNewAction = false;
        yield return null;
    }

    //step5 开始抛出棒棒糖
    protected override IEnumerator IAttackMode_04() {
        // Gears thrown: 1 on normal, otherwise 2, each 2 s apart.
        int fireNum = 2;
        switch (MyGame.difficultyValue) {
            case 0: //easy
                break;
            case 1: //normal
                fireNum = 1;
                break;
            case 2: //hard
                break;
        }

        if (!boss.CheckAutoEnergyActive()) {
            boss.AutoCreateEnergySetting(true, 1, -1, 0.1f, 0.1f, 0.9f, 0.9f, allowArray03);
        }

        enityGawain.TriggerAnim("t_preAction");


        // Stops the follow while throwing. These bounds span the same ±17.5 by ±11 area as the
        // edge arrays.
        enityGawain.enityBossMove.SwitchAutoFollowMove(false, null, 1f, -17.5f, -11f, 17.5f, 11f);
        for (int i = 0; i < fireNum; i++) {
            // The direction is recomputed before each throw from Gawain's and the stand's current
            // positions. Index 2 places the gear at offset (0, 5), above Gawain.
            Vector3 dir = (MyGame.m.stand.transform.position - enityGawain.transform.position).normalized;
            StartCoroutine(FireShingleBomberGear(2, dir));


            yield return new WaitForSeconds(2f);
        }

        enityGawain.TriggerAnim("t_onAction");
        // The follow bounds here match those set in phase 3.
        enityGawain.enityBossMove.SwitchAutoFollowMove(true, MyGame.m.stand.transform, 2f, -10f, groundY, 10f, 4f);


        yield return new WaitForSeconds(7f);


        boss.isLockNewAction = false;
        yield return null;
    }

    //step6 蓝兰斯第一次 Lancelot
    protected override IEnumerator IAttackMode_05() {
        // Parks Gawain at (0, 3) without follow, while Lancelot enters from the left.
        enityGawain.enityBossMove.SwitchAutoFollowMove(false, null, 1f, -17.5f, -11f, 17.5f, 11f);
        enityGawain.enityBossMove.MoveTo(new Vector2(0, 3), 2f, Ease.OutQuad, 1f, false);

        m.FireAdvanced(mBomberKnightWarning, "Advance", null, knightRightWarningPos, 0f, 1, 0f, 0f, 2f);

        // Travel time is distance ÷ 24, a fixed speed of 24 units/s. From (24, -4) to (-24, -4)
        // that is 48 ÷ 24 = 2 s. If the continue-battle path already placed Lancelot at (-24, -4),
        // it is 0 s.
        float lanceSpentTime =
            Vector2.Distance(strikePosOutsideLeft, enityLancelot.transform.position) / 24f;
        StartCoroutine(IKnightLancelotStrike(strikePosOutsideLeft, lanceSpentTime));
        yield return new WaitForSeconds(2f);

        enityGawain.enityBossMove.Flip(true);

        yield return new WaitForSeconds(2f);

        enityLancelot.enityBossMove.FaceTo(Vector2.zero);


        yield return new WaitForSeconds(0.5f);


        // A second linear move to (-12, -4) over 2 s after the strike, so Lancelot ends this phase
        // at strikePosLeft.
        enityLancelot.enityBossMove.MoveTo(strikePosLeft, 2f, Ease.Linear, 1f, false);


        yield return new WaitForSeconds(2f);


        boss.isLockNewAction = false;
        yield return null;
    }

    //step7 组合拳攻击
    protected override IEnumerator IAttackMode_06() {
        // Alternates Gawain gears (offset indices 0 to 4) with Lancelot charges and spear volleys.
        // On normal only the first gear is thrown, since every later gear is skipped when
        // difficultyValue is 1.
        if (!boss.CheckAutoEnergyActive()) {
            boss.AutoCreateEnergySetting(true, 1, -1, 0.1f, 0.1f, 0.9f, 0.9f, allowArray06);
        }

        #region 蓝色gear1

        enityGawain.TriggerAnim("t_preAction");
        Vector2 gearDir = (MyGame.m.stand.transform.position - enityGawain.transform.position).normalized;

        StartCoroutine(FireShingleBomberGear(0, gearDir));
        yield return new WaitForSeconds(1f);
        enityGawain.TriggerAnim("t_onAction");
        if (MyGame.difficultyValue == 0) {
            yield return new WaitForSeconds(2f);
        }

        #endregion

        #region 蓝兰斯1次

        // Distance ÷ 24 again. From strikePosLeft (-12, -4) to strikePosRight (12, -4) that is 24
        // ÷ 24 = 1 s.
        float costTime =
            Vector2.Distance(strikePosRight, enityLancelot.transform.position) / 24f;
        StartCoroutine(IKnightLancelotStrike(strikePosRight, costTime));
        yield return new WaitForSeconds(1f);

        #endregion

        #region 红gear2

        enityGawain.TriggerAnim("t_preAction");
        gearDir = (MyGame.m.stand.transform.position - enityGawain.transform.position).normalized;
        if (MyGame.difficultyValue != 1) {
            StartCoroutine(FireShingleBomberGear(1, gearDir));
        }


        yield return new WaitForSeconds(1f);
        enityGawain.TriggerAnim("t_onAction");

        #endregion

        // Since the strike began, 2 s have passed plus this wait of costTime + 0.9 s. That exceeds
        // the strike's own 1.9 s + costTime, so Lancelot has stopped before he turns and throws.
        yield return new WaitForSeconds(costTime + 0.9f);

        #region 蓝兰斯矛三连拳

        enityLancelot.enityBossMove.FaceTo(Vector2.zero);
        yield return new WaitForSeconds(0.5f);
        // The position is read now and passed by value, so the spear fires from where Lancelot
        // stands at this moment even if he moves later. Hard and above add two more spears 0.33 s
        // apart.
        StartCoroutine(IKnightThrowSpear(enityLancelot.transform.position, 1));

        if (MyGame.difficultyValue > 1) {
            for (int i = 0; i < 2; i++) {
                yield return new WaitForSeconds(0.33f);
                StartCoroutine(IKnightThrowSpear(enityLancelot.transform.position, 1));
            }
        }

        #endregion

        #region 粉gear3

        enityGawain.TriggerAnim("t_preAction");
        gearDir = (MyGame.m.stand.transform.position - enityGawain.transform.position).normalized;
        if (MyGame.difficultyValue != 1) {
            StartCoroutine(FireShingleBomberGear(2, gearDir));
        }


        yield return new WaitForSeconds(1f);
        enityGawain.TriggerAnim("t_onAction");
        if (MyGame.difficultyValue == 0) {
            yield return new WaitForSeconds(2f);
        }

        #endregion

        #region 蓝兰斯2次

        // Recomputed from Lancelot's current position, so the second charge back to the left takes
        // its own time.
        costTime = Vector2.Distance(strikePosLeft, enityLancelot.transform.position) / 24f;
        StartCoroutine(IKnightLancelotStrike(strikePosLeft, costTime));
        yield return new WaitForSeconds(1f);

        #endregion

        #region 紫gear4

        enityGawain.TriggerAnim("t_preAction");
        gearDir = (MyGame.m.stand.transform.position - enityGawain.transform.position).normalized;
        if (MyGame.difficultyValue != 1) {
            StartCoroutine(FireShingleBomberGear(3, gearDir));
        }


        yield return new WaitForSeconds(1f);
        enityGawain.TriggerAnim("t_onAction");

        #endregion

        yield return new WaitForSeconds(costTime + 0.9f);


        #region 蓝兰斯矛三连拳

        enityLancelot.enityBossMove.FaceTo(Vector2.zero);
        yield return new WaitForSeconds(0.5f);
        StartCoroutine(IKnightThrowSpear(enityLancelot.transform.position, 1));

        if (MyGame.difficultyValue > 1) {
            for (int i = 0; i < 2; i++) {
                yield return new WaitForSeconds(0.33f);
                StartCoroutine(IKnightThrowSpear(enityLancelot.transform.position, 1));
            }
        }

        #endregion

        #region 蓝gear1

        enityGawain.TriggerAnim("t_preAction");
        gearDir = (MyGame.m.stand.transform.position - enityGawain.transform.position).normalized;
        if (MyGame.difficultyValue != 1) {
            // Index 4 is offset (4, 0.5), the last valid entry of gearFireAdjustPos.
            StartCoroutine(FireShingleBomberGear(4, gearDir));
        }


        yield return new WaitForSeconds(1f);
        enityGawain.TriggerAnim("t_onAction");

        #endregion

        boss.isLockNewAction = false;
        yield return null;
    }

    //step8 三人组回到地面
    protected override IEnumerator IAttackMode_07() {
        // Turns off any lasers armed in IAttackMode_03 before the three knights regroup.
        if (arounds != null && arounds.Length > 0) {
            foreach (PointAround around in arounds) {
                around.TriggerOff();
            }
        }

        enityGawain.enityBossMove.Show(1);
        enityLancelot.enityBossMove.Show(1);
        enityBedivere.enityBossMove.Show(1);

        enityGawain.enityBossMove.Flip(true);

        enityLancelot.enityBossMove.FaceTo(Vector2.zero);
        enityBedivere.enityBossMove.FaceTo(Vector2.zero);


        // All three move over 2 s to the triple positions: Bedivere right (14, -4), Lancelot left
        // (-14, -4) and Gawain above at (0, 6). They then face back after the wait.
        enityGawain.enityBossMove.MoveTo(tripleGawainPos, 2f, Ease.OutQuad, 1f);
        enityLancelot.enityBossMove.MoveTo(tripleLancelotPos, 2f, Ease.OutQuad, 2f);
        enityBedivere.enityBossMove.MoveTo(tripleBediverePos, 2f, Ease.OutQuad, 2f);

        yield return new WaitForSeconds(2f);

        enityGawain.enityBossMove.Flip(true);
        enityLancelot.enityBossMove.FaceTo(Vector2.zero);
        enityBedivere.enityBossMove.FaceTo(Vector2.zero);

        enityGawain.enityBossMove.HideValue(0.5f);
        enityLancelot.enityBossMove.HideValue(0.5f);
        enityBedivere.enityBossMove.HideValue(0.5f);

        boss.isLockNewAction = false;
        yield return null;
    }

    //step 9 直线临时焦土压迫
    protected override IEnumerator IAttackMode_08() {
        if (!boss.CheckAutoEnergyActive()) {
            boss.AutoCreateEnergySetting(true, 1, -1, 0.1f, 0.1f, 0.9f, 0.9f, allowArray05);
        }

        yield return MyHash.waitMiniSce;

        // First block defaults (easy): 3 s between single throws, a 3 s delay, 1 wave. Normal: 5 s
        // spacing and a 0.1 s delay. Hard and value 3: 1.5 s spacing and 2 waves.
        float spearCutFeq = 3f;
        float waveAfterWait = 0.1f;
        float firstDelay = 3f;
        int waveTimes = 1;
        switch (MyGame.difficultyValue) {
            case 0: //easy
                break;
            case 1: //normal
                spearCutFeq = 5f;
                waveAfterWait = 0.1f;
                firstDelay = 0.1f;
                waveTimes = 1;
                break;
            case 2: //hard
            case 3:
                spearCutFeq = 1.5f;
                waveAfterWait = 0.1f;
                firstDelay = 3f;
                waveTimes = 2;
                break;
        }

        m.FireAdvanced(AngleTool.PickStringInArray(mazeGroup01), "Advance", "", new Vector2(0, -14f), 0f, 0, 0f, 0f, 0f, 0,
            0, 20f, 90f, 2f); //左侧底部Maze



        yield return new WaitForSeconds(firstDelay);


        // Each wave throws from the three knights in turn, spearCutFeq apart. On easy that is 3 ×
        // 3 = 9 s per wave.
        for (int i = 0; i < waveTimes; i++) {
            StartCoroutine(IKnightThrowSpear(enityBedivere.transform.position, 1));
            yield return new WaitForSeconds(spearCutFeq);
            StartCoroutine(IKnightThrowSpear(enityGawain.transform.position, 1));
            yield return new WaitForSeconds(spearCutFeq);
            StartCoroutine(IKnightThrowSpear(enityLancelot.transform.position, 1));
            yield return new WaitForSeconds(spearCutFeq);
        }

        yield return new WaitForSeconds(waveAfterWait);


        // Resets the values to the second block's easy defaults before the switch. Any difficulty
        // without a case keeps them.
        firstDelay = 0.1f;
        waveAfterWait = 3f;
        waveTimes = 3;
        spearCutFeq = 3f;
        switch (MyGame.difficultyValue) {
            case 0: //easy
                break;
            case 1: //normal
                firstDelay = 3f;
                waveAfterWait = 4.5f;
                waveTimes = 2;
                spearCutFeq = 4.5f;
                break;
            case 2: //hard
            case 3:
                firstDelay = 0.1f;
                waveAfterWait = 2f;
                waveTimes = 5;
                spearCutFeq = 2f;
                break;
        }

        m.FireAdvanced(AngleTool.PickStringInArray(mazeGroup01), "Advance", "", new Vector2(0, -14f), 0f, 0, 0f, 0f, 0f, 0,
            0, 20f, 90f, 2f); //左侧底部Maze

        yield return new WaitForSeconds(firstDelay);


        // In this block all three knights throw together each wave. For example, hard runs 5 waves
        // × 2 s + 2 s = 12 s after the 0.1 s delay.
        for (int i = 0; i < waveTimes; i++) {
            StartCoroutine(IKnightThrowSpear(enityBedivere.transform.position, 1));
            StartCoroutine(IKnightThrowSpear(enityGawain.transform.position, 1));
            StartCoroutine(IKnightThrowSpear(enityLancelot.transform.position, 1));
            yield return new WaitForSeconds(spearCutFeq);
        }

        yield return new WaitForSeconds(waveAfterWait);

        boss.isLockNewAction = false;
        yield return null;
    }

    //step10 三人组继续追击蓝色炸弹
    protected override IEnumerator IAttackMode_09() {
        yield return new WaitForSeconds(0.1f);
        enityGawain.enityBossMove.Show(1);


        // Lancelot is hidden for this phase while Gawain moves to the centre and the other two
        // stay shown.
        enityLancelot.enityBossMove.Hide(1);

        enityBedivere.enityBossMove.Show(1);
        enityGawain.enityBossMove.MoveTo(Vector2.zero, 1, Ease.OutQuad, 1f);


        yield return new WaitForSeconds(1f);

        yield return new WaitForSeconds(1f);
        enityGawain.TriggerAnim("t_preAction");

        // Blue balls fired from the centre: two at 0° and 180° on easy, one on normal, three at
        // 120° spacing otherwise. OnBreaking kills them at process 6.
        if (MyGame.difficultyValue == 0) {
            m.FireAdvanced(mBomberNone, "Advance", bulletMazeCircleIronBallBlue, Vector2.zero, 0, 1, 0f, 0f, 0f,
                0, 0); //蓝色科技Maze
            m.FireAdvanced(mBomberNone, "Advance", bulletMazeCircleIronBallBlue, Vector2.zero, 180, 1, 0f, 0f, 0f,
                0, 0); //蓝色科技Maze
        }
        else if (MyGame.difficultyValue == 1) {
            m.FireAdvanced(mBomberNone, "Advance", bulletMazeCircleIronBallBlue, Vector2.zero, 0, 1, 0f, 0f, 0f,
                0, 0); //蓝色科技Maze
        }
        else {
            m.FireAdvanced(mBomberNone, "Advance", bulletMazeCircleIronBallBlue, Vector2.zero, 0, 1, 0f, 0f, 0f,
                0, 0); //蓝色科技Maze
            m.FireAdvanced(mBomberNone, "Advance", bulletMazeCircleIronBallBlue, Vector2.zero, 120, 1, 0f, 0f, 0f,
                0, 0); //蓝色科技Maze
            m.FireAdvanced(mBomberNone, "Advance", bulletMazeCircleIronBallBlue, Vector2.zero, 240, 1, 0f, 0f, 0f,
                0, 0); //蓝色科技Maze
        }

        boss.isLockNewAction = false;
        yield return null;
    }

    //step11 三鬼上身地面两侧持续压迫
    protected override IEnumerator IAttackMode_10() {
        if (!boss.CheckAutoEnergyActive()) {
            boss.AutoCreateEnergySetting(true, 1, -1, 0.1f, 0.1f, 0.9f, 0.9f, allowArray02);
        }

        // Here commonCut is the gap in seconds between gear volleys: 4.5 on easy, 6 on normal, 4
        // on hard and value 3.
        float commonCut = 4.5f;
        switch (MyGame.difficultyValue) {
            case 0: //easy
                break;
            case 1: //normal
                commonCut = 6;
                break;
            case 2: //hard
            case 3:
                commonCut = 4;
                break;
        }


        yield return new WaitForSeconds(2.5f);

        // Moves the gears 1 unit below the top row (y = 9.5) and fires them straight down. Each
        // volley uses three columns 8 indices apart, for example 3, 11 and 19, which is 8 × 1.4 =
        // 11.2 units.
        Vector2 adjustPos = new Vector2(0f, -1f);
        StartCoroutine(FireShingleBomberGearNoFollow(topSideArrary[3] + adjustPos, -Vector2.up));


        StartCoroutine(FireShingleBomberGearNoFollow(topSideArrary[11] + adjustPos, -Vector2.up));
        StartCoroutine(FireShingleBomberGearNoFollow(topSideArrary[19] + adjustPos, -Vector2.up));


        yield return new WaitForSeconds(commonCut);
        StartCoroutine(FireShingleBomberGearNoFollow(topSideArrary[7] + adjustPos, -Vector2.up));

        StartCoroutine(FireShingleBomberGearNoFollow(topSideArrary[15] + adjustPos, -Vector2.up));
        StartCoroutine(FireShingleBomberGearNoFollow(topSideArrary[23] + adjustPos, -Vector2.up));


        yield return new WaitForSeconds(commonCut);
        // Bedivere's charge and floor sweep run alongside the third volley instead of blocking it.
        StartCoroutine(BedivereOnceFollowStrike());
        StartCoroutine(FireShingleBomberGearNoFollow(topSideArrary[1] + adjustPos, -Vector2.up));


        StartCoroutine(FireShingleBomberGearNoFollow(topSideArrary[9] + adjustPos, -Vector2.up));
        StartCoroutine(FireShingleBomberGearNoFollow(topSideArrary[17] + adjustPos, -Vector2.up));


        yield return new WaitForSeconds(commonCut);
        StartCoroutine(FireShingleBomberGearNoFollow(topSideArrary[9] + adjustPos, -Vector2.up));

        StartCoroutine(FireShingleBomberGearNoFollow(topSideArrary[17] + adjustPos, -Vector2.up));
        StartCoroutine(FireShingleBomberGearNoFollow(topSideArrary[25] + adjustPos, -Vector2.up));


        yield return new WaitForSeconds(commonCut);

        // The second charge is started just before the lock is released, so its sweep goes on into
        // the next phase.
        StartCoroutine(BedivereOnceFollowStrike());

        boss.isLockNewAction = false;
        yield return null;
    }


    //step15 参数归位得到最后战斗准备
    protected override IEnumerator IAttackMode_11() {
        //强行避免结束节点还有残留
        enityGawain.enityBossMove.Show(1);
        // All three are shown again in case an earlier phase left one hidden, then moved over 1 s
        // to the left-side final positions while the boss moves to (-11, 0).
        enityLancelot.enityBossMove.Show(1);
        enityBedivere.enityBossMove.Show(1);

        enityBedivere.enityBossMove.FaceTo(finalBediverePos);
        enityGawain.enityBossMove.FaceTo(finalGawainPos);
        enityLancelot.enityBossMove.FaceTo(finalLancelotPos);

        enityBedivere.enityBossMove.MoveTo(finalBediverePos, 1, Ease.OutQuad, 2f);
        enityGawain.enityBossMove.MoveTo(finalGawainPos, 1, Ease.OutQuad, 2f);
        enityLancelot.enityBossMove.MoveTo(finalLancelotPos, 1, Ease.OutQuad, 2f);
        boss.MoveTo(finalBossPos, 1f, true, 1f, false);


        yield return new WaitForSeconds(1.2f);
        enityGawain.enityBossMove.FaceTo(Vector2.zero);
        enityLancelot.enityBossMove.FaceTo(Vector2.zero);
        enityBedivere.enityBossMove.FaceTo(Vector2.zero);

        enityBedivere.enityBossMove.FlyPerformer(true);
        enityGawain.enityBossMove.FlyPerformer(true);
        enityLancelot.enityBossMove.FlyPerformer(true);

        enityBedivere.enityBossMove.HideValue(0.8f);
        enityGawain.enityBossMove.HideValue(0.8f);
        enityLancelot.enityBossMove.HideValue(0.8f);


        enityBedivere.TriggerAnim("t_preAction");
        enityGawain.TriggerAnim("t_preAction");
        enityLancelot.TriggerAnim("t_preAction");


        boss.isLockNewAction = false;
        yield return null;
    }

    //step14 左侧准备3波锥体对冲
    protected override IEnumerator IAttackMode_12() {
        if (!boss.CheckAutoEnergyActive()) {
            boss.AutoCreateEnergySetting(true, 1, -1, 0.1f, 0.1f, 0.9f, 0.9f, allowArray04);
        }


        // The return value is not kept, so later indexing in this phase reads leftSideArrary
        // directly.
        m.ShuffleVector2List(leftSideArrary);

        // Pairs of rows from the middle out: 7/8, 6/9, 5/10 … 0/15. The loops below read entries i
        // and i + 1 and then step by four.
        int[] schedule = { 7, 8, 6, 9, 5, 10, 4, 11, 3, 12, 2, 13, 1, 14, 0, 15 };


        #region 16个 锥体左右方向 花瓶形状

        // The extra i += 3 plus the loop's ++ makes i go 0, 4, 8, 12, firing row pairs 7/8, 5/10,
        // 3/12 and 1/14, one pair every 0.5 s.
        for (int i = 0; i < schedule.Length - 1; i++) {
            StartCoroutine(
                SpearBomber(mKnightSpearBomber, leftSideArrary[schedule[i]], 0f)); //左方准备开始生成 红色
            StartCoroutine(
                SpearBomber(mKnightSpearBomber, leftSideArrary[schedule[i + 1]], 0f)); //左方准备开始生成 红色


            yield return new WaitForSeconds(0.5f);

            i = i + 3;
        }

        // Between waves, normal only waits 4 s. Other difficulties throw gear 2 toward the stand.
        // Hard and above then throw three Lancelot spears and gear 0 along the same gearDir. Easy
        // throws one spear after 2 s.
        if (MyGame.difficultyValue == 1) {
            yield return new WaitForSeconds(4f);
        }
        else {
            Vector2 gearDir = (MyGame.m.stand.transform.position - enityGawain.transform.position).normalized;
            StartCoroutine(FireShingleBomberGear(2, gearDir));
            if (MyGame.difficultyValue > 1) {
                yield return new WaitForSeconds(1.2f);
                StartCoroutine(IKnightThrowSpear(enityLancelot.transform.position, 1));
                for (int i = 0; i < 2; i++) {
                    yield return new WaitForSeconds(0.4f);
                    StartCoroutine(IKnightThrowSpear(enityLancelot.transform.position, 1));
                }


                StartCoroutine(FireShingleBomberGear(0, gearDir));
            }
            else {
                yield return new WaitForSeconds(2f);
                StartCoroutine(IKnightThrowSpear(enityLancelot.transform.position, 1));
            }
        }


        // Steps of four from the bottom: rows 0, 4, 8 and 12, one spear each 0.5 s apart.
        for (int i = 0; i < leftSideArrary.Length; i++) {
            StartCoroutine(SpearBomber(mKnightSpearBomber, leftSideArrary[i], 0f)); //左方准备开始生成 红色


            yield return new WaitForSeconds(0.5f);
            i = i + 3;
        }

        if (MyGame.difficultyValue == 1) {
            yield return new WaitForSeconds(4f);
        }
        else {
            Vector2 gearDir = (MyGame.m.stand.transform.position - enityGawain.transform.position).normalized;
            StartCoroutine(FireShingleBomberGear(2, gearDir));
            if (MyGame.difficultyValue > 1) {
                yield return new WaitForSeconds(1.2f);
                StartCoroutine(IKnightThrowSpear(enityLancelot.transform.position, 1));
                for (int i = 0; i < 2; i++) {
                    yield return new WaitForSeconds(0.4f);
                    StartCoroutine(IKnightThrowSpear(enityLancelot.transform.position, 1));
                }


                StartCoroutine(FireShingleBomberGear(0, gearDir));
            }
            else {
                yield return new WaitForSeconds(2f);
                StartCoroutine(IKnightThrowSpear(enityLancelot.transform.position, 1));
            }
        }


        // Steps of four from the top: rows 15, 11, 7 and 3.
        for (int i = leftSideArrary.Length - 1; i >= 0; i--) {
            StartCoroutine(SpearBomber(mKnightSpearBomber, leftSideArrary[i], 0f)); //左方准备开始生成 红色


            yield return new WaitForSeconds(0.5f);
            i = i - 3;
        }

        if (MyGame.difficultyValue == 1) {
            yield return new WaitForSeconds(4f);
        }
        else {
            Vector2 gearDir = (MyGame.m.stand.transform.position - enityGawain.transform.position).normalized;
            StartCoroutine(FireShingleBomberGear(2, gearDir));
            if (MyGame.difficultyValue > 1) {
                yield return new WaitForSeconds(1.2f);
                StartCoroutine(IKnightThrowSpear(enityLancelot.transform.position, 1));
                for (int i = 0; i < 2; i++) {
                    yield return new WaitForSeconds(0.4f);
                    StartCoroutine(IKnightThrowSpear(enityLancelot.transform.position, 1));
                }


                StartCoroutine(FireShingleBomberGear(0, gearDir));
            }
            else {
                yield return new WaitForSeconds(2f);
                StartCoroutine(IKnightThrowSpear(enityLancelot.transform.position, 1));
            }
        }


        // Starts at i = 14 and steps down by four: i = 14, 10, 6, 2 fire pairs 0/15, 2/13, 4/11
        // and 6/9. These are the pairs the first pass skipped, now fired from the outside in.
        for (int i = schedule.Length - 2; i >= 0; i--) {
            StartCoroutine(
                SpearBomber(mKnightSpearBomber, leftSideArrary[schedule[i]], 0f)); //左方准备开始生成 红色
            StartCoroutine(
                SpearBomber(mKnightSpearBomber, leftSideArrary[schedule[i + 1]], 0f)); //左方准备开始生成 红色


            yield return new WaitForSeconds(0.5f);

            i = i - 3;
        }


        if (MyGame.difficultyValue == 1) {
            yield return new WaitForSeconds(4f);
        }
        else {
            Vector2 gearDir = (MyGame.m.stand.transform.position - enityGawain.transform.position).normalized;
            StartCoroutine(FireShingleBomberGear(2, gearDir));
            if (MyGame.difficultyValue > 1) {
                yield return new WaitForSeconds(1.2f);
                StartCoroutine(IKnightThrowSpear(enityLancelot.transform.position, 1));
                for (int i = 0; i < 2; i++) {
                    yield return new WaitForSeconds(0.4f);
                    StartCoroutine(IKnightThrowSpear(enityLancelot.transform.position, 1));
                }


                StartCoroutine(FireShingleBomberGear(0, gearDir));
            }
            else {
                yield return new WaitForSeconds(2f);
                StartCoroutine(IKnightThrowSpear(enityLancelot.transform.position, 1));
            }
        }

        #endregion


        yield return new WaitForSeconds(3f);
        boss.isLockNewAction = false;
        yield return null;
    }


    protected override IEnumerator IAttackMode_13() {
        // LoopGearWave keeps firing after this phase releases the lock. It stops only when boss
        // tests false or the coroutine ends with this component.
        StartCoroutine(LoopGearWave());
        boss.isLockNewAction = false;
        yield return null;
    }

    //step15 使用上下45度斜锥体
    protected override IEnumerator IAttackMode_14() {
        if (!boss.CheckAutoEnergyActive()) {
            boss.AutoCreateEnergySetting(true, 1, -1, 0.1f, 0.1f, 0.9f, 0.9f, allowArray04);
        }

        // Index spacing for the floor sweep at the end of this phase: 4 on normal, otherwise 2.
        int commonCut = 2;
        switch (MyGame.difficultyValue) {
            case 0: //easy
                break;
            case 1: //normal
                commonCut = 4;
                break;
            case 2: //hard
                break;
        }

        // The gaps between throws shrink by 0.3 s each time: 1.8, 1.5, 1.2, 0.9 and 0.6 s. Hard
        // and above add a second spear from the next knight in the rotation at each step.
        StartCoroutine(IKnightThrowSpear(enityBedivere.transform.position, 1));

        if (MyGame.difficultyValue > 1) {
            StartCoroutine(IKnightThrowSpear(enityGawain.transform.position, 1));
        }

        yield return new WaitForSeconds(1.8f);
        StartCoroutine(IKnightThrowSpear(enityGawain.transform.position, 1));

        if (MyGame.difficultyValue > 1) {
            StartCoroutine(IKnightThrowSpear(enityLancelot.transform.position, 1));
        }

        yield return new WaitForSeconds(1.5f);
        StartCoroutine(IKnightThrowSpear(enityLancelot.transform.position, 1));

        if (MyGame.difficultyValue > 1) {
            StartCoroutine(IKnightThrowSpear(enityBedivere.transform.position, 1));
        }

        yield return new WaitForSeconds(1.2f);
        StartCoroutine(IKnightThrowSpear(enityBedivere.transform.position, 1));

        if (MyGame.difficultyValue > 1) {
            StartCoroutine(IKnightThrowSpear(enityGawain.transform.position, 1));
        }

        yield return new WaitForSeconds(0.9f); //下三
        StartCoroutine(IKnightThrowSpear(enityGawain.transform.position, 1));

        if (MyGame.difficultyValue > 1) {
            StartCoroutine(IKnightThrowSpear(enityLancelot.transform.position, 1));
        }

        yield return new WaitForSeconds(0.6f);
        StartCoroutine(IKnightThrowSpear(enityLancelot.transform.position, 1));

        if (MyGame.difficultyValue > 1) {
            StartCoroutine(IKnightThrowSpear(enityBedivere.transform.position, 1));
        }

        yield return new WaitForSeconds(2f);
        StartCoroutine(IKnightThrowSpear(enityBedivere.transform.position, 1));
        StartCoroutine(IKnightThrowSpear(enityGawain.transform.position, 1));
        StartCoroutine(IKnightThrowSpear(enityLancelot.transform.position, 1));


        #region 下中上

        // The same floor-then-ceiling sweep as IAttackMode_02, but Bedivere does not rise first
        // and the gap between the two halves is a fixed 0.6 s.
        yield return new WaitForSeconds(4f);
        MyGame.m.toolLoadMusicLevel.CreateEffect(mEffectBedivereLancerOutTip, enityBedivere.transform.position,
            Vector2.zero).Flip(enityBedivere.enityBossMove.isHasFlip);

        int firstIndex =
            AngleTool.FindNearestArrayInt(bottomSideArrary, enityBedivere.transform.position);


        yield return new WaitForSeconds(0.1f);
        StartCoroutine(SpearBomber(mKnightSpearBomber, bottomSideArrary[firstIndex], 90f)); //正上方擦拭攻击


        yield return new WaitForSeconds(0.1f);

        for (int i = 1; i < 13; i++) {
            int leftIndex = firstIndex - (i * commonCut);
            int rightIndex = firstIndex + (i * commonCut);
            if (leftIndex > 1) {
                StartCoroutine(SpearBomber(mKnightSpearBomber, bottomSideArrary[leftIndex], 90f));
            }

            if (rightIndex < bottomSideArrary.Length - 1) {
                StartCoroutine(SpearBomber(mKnightSpearBomber, bottomSideArrary[rightIndex], 90f));
            }


            yield return new WaitForSeconds(0.1f);
        }


        yield return new WaitForSeconds(0.6f);

        //飞回来
        MyGame.m.toolLoadMusicLevel.CreateEffect(mEffectBedivereLancerInTip, enityBedivere.transform.position,
            Vector2.zero).Flip(enityBedivere.enityBossMove.isHasFlip);
        firstIndex++;


        for (int i = 12; i > 0; i--) {
            int leftIndex = firstIndex - (i * commonCut);
            int rightIndex = firstIndex + (i * commonCut);
            if (leftIndex > 1) {
                StartCoroutine(SpearBomber(mKnightSpearBomber, topSideArrary[leftIndex], 270f));
            }

            if (rightIndex < topSideArrary.Length - 1) {
                StartCoroutine(SpearBomber(mKnightSpearBomber, topSideArrary[rightIndex], 270f));
            }


            yield return new WaitForSeconds(0.1f);
        }

        //头顶攻击
        StartCoroutine(SpearBomber(mKnightSpearBomber, topSideArrary[firstIndex], 270f));

        yield return new WaitForSeconds(0.1f);

        #endregion


        yield return new WaitForSeconds(3f);

        boss.isLockNewAction = false;
        yield return null;
    }


    //白马预警
    private IEnumerator IKnightStrike(Vector2 targetPos, float moveSpentCost) {
        // The warning strike is fired from Bedivere's position along his facing: 180 when flipped,
        // 0 otherwise. After 2 s he is hidden, moves linearly over moveSpentCost and is shown on
        // arrival. Callers' waits rely on this 2 s + moveSpentCost length.
        enityBedivere.enityBossMove.FaceTo(targetPos);

        enityBedivere.TriggerAnim("t_preAction");

        SoundManager.m.PlayLoopAudio("bullet_ironPreStrike", 2f, 1f, -1, false);

        if (enityBedivere.enityBossMove.isHasFlip) {
            m.FireBase(mBomberKnightStrike, enityBedivere.transform.position, 180f, 1, 0f, 24f, 2f, 0, 1, 1);
        }
        else {
            m.FireBase(mBomberKnightStrike, enityBedivere.transform.position, 0f, 1, 0f, 24f, 2f, 0, 1, 0);
        }


        yield return new WaitForSeconds(2f);
        enityBedivere.enityBossMove.Hide(4f);
        enityBedivere.enityBossMove.MoveTo(targetPos, moveSpentCost, Ease.Linear, 2f);
        SoundManager.m.PlayLoopAudio("battle_horseStep", 1f, 1f, -1, false);
        yield return new WaitForSeconds(moveSpentCost);
        enityBedivere.enityBossMove.Show(4f);
    }

    /// <summary>
    /// Like IKnightStrike, but it waits 1.9 s and tints Lancelot red for the move instead of hiding
    /// him. The colour is reset on arrival, and OnBreaking resets it too if the strike is cut
    /// short.
    /// </summary>
    private IEnumerator IKnightLancelotStrike(Vector2 targetPos, float costTime) {
        enityLancelot.enityBossMove.FaceTo(targetPos);
        enityLancelot.TriggerAnim("t_preAction");
        SoundManager.m.PlayLoopAudio("bullet_ironPreStrike", 2f, 1f, -1, false);

        if (enityLancelot.enityBossMove.isHasFlip) {
            m.FireBase(mBomberKnightStrikeChariot, enityLancelot.transform.position, 180f, 1, 0f, 24f, 2f, 0, 1, 1);
        }
        else {
            m.FireBase(mBomberKnightStrikeChariot, enityLancelot.transform.position, 0f, 1, 0f, 24f, 2f, 0, 1, 0);
        }

        yield return new WaitForSeconds(1.9f);
        enityLancelot.enityBossMove.SetSpriteColor(GameCommonColor.standRed);
        enityLancelot.enityBossMove.MoveTo(targetPos, costTime, Ease.Linear, 2f);
        SoundManager.m.PlayLoopAudio("battle_horseStep", 1f, 1f, -1, false);
        yield return new WaitForSeconds(costTime);
        enityLancelot.enityBossMove.ResetSpriteColor();
    }


    //调用棒棒糖 发射
    private IEnumerator FireShingleBomberGear(int index, Vector2 dir) {
        // The offset index chooses one of five points around Gawain. The first gear flies along
        // dir.
        Vector2 firPos =
            enityGawain.transform.position + (Vector3)gearFireAdjustPos[index];
        m.FireAdvanced(mBomberGear, "Advance", null, firPos, AngleTool.dir2DtoAngleZFlip(dir), 1, 0f, 6f, 8f, 4, 0);
        yield return new WaitForSeconds(1f);
        // The second shot is aimed from the first spot, firPos, at the stand's current position.
        // It spawns at Gawain's current position plus the same offset, and the two match only if
        // Gawain has not moved in that second.
        dir = (MyGame.m.stand.transform.position -
               (Vector3)firPos).normalized;
        m.FireAdvanced(mBomberNone, "Advance", bulletGearHard,
            enityGawain.transform.position + (Vector3)gearFireAdjustPos[index],
            AngleTool.dir2DtoAngleZFlip(dir), 1, 0f, 3f, 15f, 4, 0);
    }

    /// <summary>
    /// Offsets from Gawain's position for gear launches, read by index 0 to 4. Any other index
    /// throws.
    /// </summary>
    private Vector2[] gearFireAdjustPos = {
        new(-3f, 0.5f),
        new(-2.5f, 3.5f),
        new(0, 5f),
        new(3, 3.5f),
        new(4, 0.5f),
    };


    /// <summary>
    /// Each repetition takes 1.55 s: a 1 s aim marker, then the aimed scan and fast spear, then a
    /// shake 0.55 s later. Every caller in this file passes num = 1.
    /// </summary>
    private IEnumerator IKnightThrowSpear(Vector2 firePos, int num) {
        for (int i = 0; i < num; i++) {
            m.FireAdvanced(mBomberKnightSpearAimPerformance, "Advance", null, firePos, 0f, 1, 0f, 0f, 0.5f);
            yield return new WaitForSeconds(1f);


            // The angle is computed only after the 1 s marker, so the shot aims at where the stand
            // is then, not where it was when the throw began.
            float angle = AngleTool.dir2DtoAngleZFlip(m.AimPlayerDir(firePos, 75f, 7f));

            m.FireAdvanced(mBomberScanStrikeFast, "Advance", null, firePos, angle, 1, 0f, 0f, 0.5f);
            m.FireBase(mBomberKnightSpearAimFast, firePos, angle, 1, 0f, 35f, 4f, 0, 0, 0);
            yield return new WaitForSeconds(0.5f);
            yield return new WaitForSeconds(0.05f);
            ShakeManager.OneShotNew();
            //震动1次
        }
    }


    /// <summary>
    /// Offsets applied to the tip marker in SpearBomber: the top and bottom tips sit 1.5 units
    /// toward the arena, and the side tips sit 1 unit out along x.
    /// </summary>
    private Vector2 tipAdjustTop = new(0f, -1.5f); //顶部敌人 朝下
    private Vector2 tipAdjustBottom = new(0, 1.5f); //底部朝上
    private Vector2 tipAdjustRight = new(1f, 0f); //右侧 朝左
    private Vector2 tipAdjustLeft = new(-1f, 0f);


    private string[] mazeGroup01 = {
        mBomberMaze11,
        mBomberMaze11r,
        mBomberMaze12,
        mBomberMaze12r
    };

    private float w = 4f;
    private float h = 4f;

    /// <summary>
    /// The four ground points Bedivere charges between in IAttackMode_02. movePosGroundFullEX keeps
    /// only the outer two, for BedivereOnceFollowStrike.
    /// </summary>
    private Vector2[] movePosGroundFull = {
        new(12f, groundY),
        new(6f, groundY),
        new(-6f, groundY),
        new(-12f, groundY)
    };

    private Vector2[] movePosGroundFullEX = {
        new(12f, groundY),
        new(-12f, groundY)
    };

    /// <summary>
    /// Lancelot's charge targets: ±12 on the ground line, and ±24 just past the edge arrays' ±17.5
    /// width.
    /// </summary>
    private Vector2 strikePosOutsideRight = new(24f, groundY);
    private Vector2 strikePosRight = new(12f, groundY);
    private Vector2 strikePosOutsideLeft = new(-24f, groundY);
    private Vector2 strikePosLeft = new(-12f, groundY);

    /// <summary>
    /// Spawn points for IAttackMode_00. Bedivere is also sent back to his spawn point in
    /// IAttackMode_03.
    /// </summary>
    private Vector2 originBediverePos = new(24f, -4f);
    private Vector2 originGawainPos = new(0f, 16f);
    private Vector2 originLancelotPos = new(24f, -4f);

    private Vector2 tripleBediverePos = new(14f, -4f);
    private Vector2 tripleGawainPos = new(0f, 6f);
    private Vector2 tripleLancelotPos = new(-14f, -4f);

    /// <summary>
    /// End positions used by IAttackMode_11, all on the left side of the arena.
    /// </summary>
    private Vector2 finalBediverePos = new(-6f, 0.3f);
    private Vector2 finalGawainPos = new(-11.5f, 2.5f);
    private Vector2 finalLancelotPos = new(-13.7f, -2f);
    private Vector2 finalBossPos = new(-11f, 0f);

    private Vector2 knightLeftWarningPos = new(-12f, -6f);
    private Vector2 knightRightWarningPos = new(12f, -6f);


    /// <summary>
    /// Same two-stage gear as FireShingleBomberGear, but from a fixed point and direction, so both
    /// shots leave the same spot along the same line.
    /// </summary>
    private IEnumerator FireShingleBomberGearNoFollow(Vector2 firePos, Vector2 fireDir) {
        m.FireAdvanced(mBomberGear, "Advance", null, firePos, AngleTool.dir2DtoAngleZFlip(fireDir), 1, 0f, 6f, 8f, 4, 0);
        yield return new WaitForSeconds(1f);

        m.FireAdvanced(mBomberNone, "Advance", bulletGearHard, firePos,
            AngleTool.dir2DtoAngleZFlip(fireDir), 1, 0f, 3f, 15f, 4, 0);
    }

    //可击坠的小型螺丝钉
    private IEnumerator SpearBomber(string boimberTag, Vector2 firePos, float angle) {
        // The tip is placed only for exact angles 0, 90, 180 and 270. Any other angle fires no
        // tip, but the spear still fires 0.25 s later.
        switch (angle) {
            case 0f: //重设方向
                m.FireAdvanced(mBomberNone, "Advance", bulletTipCommonSmall, firePos + tipAdjustLeft, 0f, 1, 0f, 0f, 1f);

                break;
            case 90f: //重设方向
                m.FireAdvanced(mBomberNone, "Advance", bulletTipCommonSmall, firePos + tipAdjustBottom, 90f, 1, 0f, 0f,
                    1f);
                break;
            case 180f: //重设方向
                m.FireAdvanced(mBomberNone, "Advance", bulletTipCommonSmall, firePos + tipAdjustRight, 180f, 1, 0f, 0f,
                    1f);
                break;
            case 270f: //重设方向
                m.FireAdvanced(mBomberNone, "Advance", bulletTipCommonSmall, firePos + tipAdjustTop, 270f, 1, 0f, 0f,
                    1f);
                break;
        }

        yield return new WaitForSeconds(0.25f);
        m.FireAdvanced(boimberTag, "Advance", null, firePos, angle, 1, 0f, 15f, 3f);
    }

    /// <summary>
    /// Bedivere's charge to the nearer of x = ±12, then an outgoing floor sweep without the return
    /// half. It waits 0.25 s instead of 0.1 s before the centre spear.
    /// </summary>
    private IEnumerator BedivereOnceFollowStrike() {
        int commonCut = 2;
        switch (MyGame.difficultyValue) {
            case 0: //easy
                break;
            case 1: //normal
                commonCut = 4;
                break;
            case 2: //hard
                break;
        }

        // Bedivere is moved to the outer point nearest the stand, or to the other one if he is
        // already there.
        Vector2 strikePos =
            AngleTool.FindNearestVector2InRange(movePosGroundFullEX, MyGame.m.stand.transform.position);

        if (Vector2.Distance(strikePos, enityBedivere.transform.position) < 0.1f) {
            strikePos = AngleTool.FindFurthestVector2InRange(movePosGroundFullEX, MyGame.m.stand.transform.position);
        }

        float moveSpentCost = Vector2.Distance(transform.position, strikePos) * 0.1f;


        StartCoroutine(IKnightStrike(strikePos, moveSpentCost));


        yield return new WaitForSeconds(2f + moveSpentCost + 0.05f);

        enityBedivere.enityBossMove.FaceTo(Vector2.zero);

        MyGame.m.toolLoadMusicLevel.CreateEffect(mEffectBedivereLancerOutTip, enityBedivere.transform.position,
            Vector2.zero).Flip(enityBedivere.enityBossMove.isHasFlip);


        int firstIndex = AngleTool.FindNearestArrayInt(bottomSideArrary, enityBedivere.transform.position);


        yield return new WaitForSeconds(0.25f);
        StartCoroutine(SpearBomber(mKnightSpearBomber, bottomSideArrary[firstIndex], 90f)); //正上方擦拭攻击


        yield return new WaitForSeconds(0.1f);

        int pickPurple = Random.Range(0, 13);
        for (int i = 1; i < 13; i++) {
            int leftIndex = firstIndex - (i * commonCut);
            int rightIndex = firstIndex + (i * commonCut);

            if (leftIndex > 1) {
                if (i == pickPurple) {
                    StartCoroutine(SpearBomber(mKnightSpearBomber, bottomSideArrary[leftIndex], 90f));
                }
                else {
                    StartCoroutine(SpearBomber(mKnightSpearBomber, bottomSideArrary[leftIndex], 90f));
                }
            }

            if (rightIndex < bottomSideArrary.Length - 1) {
                if (i == pickPurple) {
                    StartCoroutine(SpearBomber(mKnightSpearBomber, bottomSideArrary[rightIndex], 90f));
                }
                else {
                    StartCoroutine(SpearBomber(mKnightSpearBomber, bottomSideArrary[rightIndex], 90f));
                }
            }


            yield return new WaitForSeconds(0.1f);
        }


        yield return new WaitForSeconds(0.6f);
    }


    /// <summary>
    /// Every 4 s it fires four gears rightward from the left column. The rows are 12, 13, 3 and 2,
    /// then 9, 8, 7 and 6, then 15, 10, 5 and 0, and the cycle repeats while boss tests true.
    /// </summary>
    private IEnumerator LoopGearWave() {
        Vector2 adjustPos = new Vector2(0f, 0f);

        while (boss) {
            StartCoroutine(FireShingleBomberGearNoFollow(leftSideArrary[12] + adjustPos, Vector2.right));


            StartCoroutine(FireShingleBomberGearNoFollow(leftSideArrary[13] + adjustPos, Vector2.right));
            StartCoroutine(FireShingleBomberGearNoFollow(leftSideArrary[3] + adjustPos, Vector2.right));
            StartCoroutine(FireShingleBomberGearNoFollow(leftSideArrary[2] + adjustPos, Vector2.right));

            yield return new WaitForSeconds(4f);
            StartCoroutine(FireShingleBomberGearNoFollow(leftSideArrary[9] + adjustPos, Vector2.right));

            StartCoroutine(FireShingleBomberGearNoFollow(leftSideArrary[8] + adjustPos, Vector2.right));
            StartCoroutine(FireShingleBomberGearNoFollow(leftSideArrary[7] + adjustPos, Vector2.right));
            StartCoroutine(FireShingleBomberGearNoFollow(leftSideArrary[6] + adjustPos, Vector2.right));


            yield return new WaitForSeconds(4f);
            StartCoroutine(FireShingleBomberGearNoFollow(leftSideArrary[15] + adjustPos, Vector2.right));


            StartCoroutine(FireShingleBomberGearNoFollow(leftSideArrary[10] + adjustPos, Vector2.right));
            StartCoroutine(FireShingleBomberGearNoFollow(leftSideArrary[5] + adjustPos, Vector2.right));
            StartCoroutine(FireShingleBomberGearNoFollow(leftSideArrary[0] + adjustPos, Vector2.right));


            yield return new WaitForSeconds(4f);
        }
    }

    /// <summary>
    /// Point sets passed to AutoCreateEnergySetting. 01 is used in phase 01, 02 in phases 02 and
    /// 10, 03 in phase 04, 04 in phases 12 and 14, 05 in phase 08, and 06 in phase 06.
    /// </summary>
    private UnityEngine.Vector2[] allowArray01 =
        {
            new(-10f, -4f),
            new(-10f, 4f),
            new(10f, 4f),
            new(10f, -4f),
            new(0f, 4f),

        }
        ,
        allowArray02 = new[] {
            new UnityEngine.Vector2(0f, -6f),
            new UnityEngine.Vector2(-12f, -6f),
            new UnityEngine.Vector2(12f, -6f),
            new UnityEngine.Vector2(8f, 4f),

            new UnityEngine.Vector2(-8f, 4f),
        }
        , allowArray03 = new[] {
            new UnityEngine.Vector2(-10f, -4f),
            new UnityEngine.Vector2(-10f, 4f),
            new UnityEngine.Vector2(10f, 4f),
            new UnityEngine.Vector2(10f, -4f),
        }
        , allowArray04 = new[] {
            new UnityEngine.Vector2(-5f, 6f),
            new UnityEngine.Vector2(-5f, -6f),
            new UnityEngine.Vector2(10f, 4f),
            new UnityEngine.Vector2(10f, -4f),
            new UnityEngine.Vector2(0f, 4f),
            new UnityEngine.Vector2(0f, -4f),
        }
        , allowArray05 = new[] {
            new UnityEngine.Vector2(-10f, -4f),
            new UnityEngine.Vector2(-10f, 4f),
            new UnityEngine.Vector2(10f, 4f),
            new UnityEngine.Vector2(10f, -4f),
            new UnityEngine.Vector2(0f, 4f),
            new UnityEngine.Vector2(0f, -4f),
        }
        ,
        allowArray06 = new[] {
            new UnityEngine.Vector2(0f, -6f),
            new UnityEngine.Vector2(-12f, -6f),
            new UnityEngine.Vector2(12f, -6f),
            new UnityEngine.Vector2(10f, 4f),
            new UnityEngine.Vector2(-10f, 4f),
        }
        ;
}
