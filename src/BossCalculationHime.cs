/*
 * Scripts one boss's attack phases as timed Unity coroutines. SetBehavie fills the edge position
 * tables, CustomUpdate creates the grid and side-line helper entities on first use and applies the
 * phase-6 gray tint, and each IAttackMode_NN override runs a fixed script of m.FireAdvanced calls,
 * helper coroutines and waits, then clears boss.isLockNewAction. Most modes first call
 * SwitchViewMode, which toggles is3Dview and runs ISwitchViewMode's camera change; callers wait 6
 * s only when a switch actually began. State carries across modes: IAttackMode_08 stores
 * currentUmbrella for IAttackMode_06, and IAttackMode_11 fills enityBallConnerMoves for
 * IAttackMode_12 and sets phase06NeedBlack, which OnBreaking clears.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class BossCalculationHime : BossBehavie, IBossBehavie {
    /// <summary>
    /// Tag strings passed by value to m.FireAdvanced, CreateEnity and CreateCantDashArea. The text
    /// of every constant equals its own identifier, so renaming an identifier while leaving its
    /// string alone keeps the same lookup.
    /// </summary>
    const string mBomber = "mBomber", bulletFan = "bulletFan",
    bulletFanSmall = "bulletFanSmall", bulletFanSmallBlue = "bulletFanSmallBlue",
    bulletFanBlue = "bulletFanBlue", bulletFanCanKill = "bulletFanCanKill",
    bulletFlowerWaveSmall = "bulletFlowerWaveSmall", bulletFlowerWave = "bulletFlowerWave",
    bulletFlowerCanKill = "bulletFlowerCanKill", bulletFlowerSmallCanKill = "bulletFlowerSmallCanKill",
    enityQusitionLineSide = "enityQusitionLineSide", enity3DGridHelperLine = "enity3DGridHelperLine",
    bullet3DHelpDash = "bullet3DHelpDash",
    mBomberNone = "mBomberNone", mBomberUmbrella = "mBomberUmbrella", mBomberUmbrellaNoMove = "mBomberUmbrellaNoMove",
    bulletFlowerSmall = "bulletFlowerSmall", mBomberFlowerSmall = "mBomberFlowerSmall", bulletBossArchonNormal = "bulletBossArchonNormal", bulletArchonLaserNoRotate = "bulletArchonLaserNoRotate", mBomberHimeScan = "mBomberHimeScan",
    areaGravity = "areaGravity",
    bulletTipCommon = "bulletTipCommon";
    #region AllowPos
    /// <summary>
    /// Edge tables filled by SetBehavie. The left and right tables hold four rows at y = -8, -3, 2
    /// and 7, so any posIndex given to PokerFire or PokerFireFar must be 0..3.
    /// </summary>
    Vector2[] leftSideArrary;
    Vector2[] rightSideArrary;
    /// <summary>
    /// The tip tables sit 2 units nearer the centre (x = ±17 instead of ±19). PokerFire places its
    /// bulletTipCommon marker here half a second before the real shot leaves the matching side row.
    /// </summary>
    Vector2[] leftTipSideArrary;
    Vector2[] rightTipSideArrary;
    /// <summary>
    /// The far tables use x = ±40 with the same four row heights. Only PokerFireFar reads them, and
    /// it fires without a tip marker.
    /// </summary>
    Vector2[] leftFarSideArrary;
    Vector2[] rightFarSideArrary;
    /// <summary>
    /// The top and down tables hold seven columns at x = -16 + 5.3i, which gives -16, -10.7, -5.4,
    /// -0.1, 5.2, 10.5 and 15.8. PokerFireVertical's posIndex must therefore be 0..6, and the tip
    /// rows sit one unit inside, at y = ±9.
    /// </summary>
    Vector2[] topSideArrary;
    Vector2[] downSideArrary;
    Vector2[] topTipSideArrary;
    Vector2[] downTipSideArrary;
    #endregion
    /// <summary>
    /// IAttackMode_11 sets this flag and OnBreaking clears it. While it is true,
    /// boss.currentProcess is 6 and the boss is not breaking, CustomUpdate re-applies a gray sprite
    /// colour on every call.
    /// </summary>
    bool phase06NeedBlack;
    /// <summary>
    /// Holds the camera mode last requested. ISwitchViewMode writes it at its very start, so
    /// SwitchViewMode already refuses a repeat request while the transition animation is still
    /// playing.
    /// </summary>
    bool is3Dview;
    /// <summary>
    /// Only IAttackMode_08 assigns this field. IAttackMode_06 reads its transform on every volley,
    /// so mode 8 must run before mode 6.
    /// </summary>
    Bomber currentUmbrella;
    /// <summary>
    /// CustomUpdate creates this at the origin and deactivates it. ISwitchViewMode later activates
    /// it and calls animatorMain.SetTrigger on it, so CustomUpdate must have run once before any
    /// view switch.
    /// </summary>
    EnityInBattle gridHelperLine;
    bool isNeedBlackMode;
    /// <summary>
    /// Builds the ten edge tables from fixed spacings and returns this. The two List buffers are
    /// reused between tables. ToArray copies their current contents, which makes the following
    /// Clear calls safe to use for the next table.
    /// </summary>
    public IBossBehavie SetBehavie(BossMain bossMain) {
        boss = bossMain;
        List<Vector2> ps = new List<Vector2>();
        List<Vector2> ps_Tip = new List<Vector2>();

        // Four rows 5 units apart, starting at y = -8: i = 3 gives -8 + 15 = 7. Each tip entry
        // shares its row's y and sits 2 units inward.
        for (int i = 0; i < 4; i++) {
            float diffHeight = 5f;
            ps.Add(new Vector2(-19, -8 + diffHeight * i));
            ps_Tip.Add(new Vector2(-17, -8 + diffHeight * i));
        }
        leftSideArrary = ps.ToArray();
        leftTipSideArrary = ps_Tip.ToArray();
        ps.Clear();
        ps_Tip.Clear();
        for (int i = 0; i < 4; i++) {
            float diffHeight = 5f;
            ps.Add(new Vector2(19, -8 + diffHeight * i));
            ps_Tip.Add(new Vector2(17, -8 + diffHeight * i));
        }
        rightSideArrary = ps.ToArray();
        rightTipSideArrary = ps_Tip.ToArray();
        ps.Clear();
        ps_Tip.Clear();
        // Seven columns 5.3 units apart: i = 6 gives -16 + 31.8 = 15.8. The tip row is one unit
        // nearer the centre, at y = 9 above and y = -9 below.
        for (int i = 0; i < 7; i++) {
            float diffWidth = 5.3f;
            ps.Add(new Vector2(-16+ diffWidth*i, 10));
            ps_Tip.Add(new Vector2(-16+ diffWidth * i, 9));
        }
        topSideArrary = ps.ToArray();
        topTipSideArrary = ps_Tip.ToArray();
        ps.Clear();
        ps_Tip.Clear();
        for (int i = 0; i < 7; i++) {
            float diffWidth = 5.3f;
            ps.Add(new Vector2(-16+ diffWidth * i, -10));
            ps_Tip.Add(new Vector2(-16+ diffWidth * i, -9));
        }
        downSideArrary = ps.ToArray();
        downTipSideArrary = ps_Tip.ToArray();
        ps.Clear();

        // The far rows reuse the side tables' y spacing, so row index k is at the same height in
        // leftSideArrary, leftTipSideArrary and leftFarSideArrary.
        for (int i = 0; i < 4; i++) {
            float diffHeight = 5f;
            ps.Add(new Vector2(-40, -8 + diffHeight * i));
        }
        leftFarSideArrary = ps.ToArray();
        ps.Clear();

        for (int i = 0; i < 4; i++) {
            float diffHeight = 5f;
            ps.Add(new Vector2(40, -8 + diffHeight * i));
        }
        rightFarSideArrary = ps.ToArray();

        return this;
    }
    /// <summary>
    /// Runs on each update. It creates the helper entities once, keeping them hidden until a view
    /// switch needs them, and re-applies the phase-6 tint.
    /// </summary>
    public void CustomUpdate() {
        // The null check makes this creation happen only once. ISwitchViewMode calls
        // gridHelperLine.animatorMain in both directions, so the object must exist before the
        // first switch.
        if (gridHelperLine == null) {
            gridHelperLine = MyGame.m.toolLoadMusicLevel.CreateEnity(enity3DGridHelperLine, new Vector2(0, 0)) as EnityInBattle;
            gridHelperLine.gameObject.SetActive(false);
        }

        // Both side lines, at x = 6 and x = -6, are added in one pass. The Count < 2 test
        // therefore passes only once, and sideLine then holds two hidden entries.
        if (sideLine.Count < 2) {
            sideLine.Add(MyGame.m.toolLoadMusicLevel.CreateEnity(enityQusitionLineSide, new Vector2(6, 0)));
            sideLine.Add(MyGame.m.toolLoadMusicLevel.CreateEnity(enityQusitionLineSide, new Vector2(-6, 0)));
            foreach (Enity q in sideLine) { q.gameObject.SetActive(false); }

        }
        // The colour is set again on every call while the condition holds, so any other
        // recolouring of the sprite during process 6 is overwritten on the next call. The
        // isBreakState test suspends the tint while the boss is breaking.
        if (boss.currentProcess == 6 && !boss.isBreakState) {
            if (phase06NeedBlack) {
                boss.SetSpriteColor(new Color(0.5f, 0.5f, 0.5f));
            }

        }
    }
    #region Mode
    /// <summary>
    /// Position arrays passed as the last argument of boss.AutoCreateEnergySetting. allowArray01
    /// holds six points at x = ±10, and modes 0, 8 and 15 use it.
    /// </summary>
    Vector2[] allowArray01 = new Vector2[] { new Vector2(-10,5), new Vector2(-10, 0), new Vector2(-10, -5),
    new Vector2(10,5), new Vector2(10, 0), new Vector2(10, -5)};
    /// <summary>
    /// allowArray02 holds two points at (±2, 8.5) and is used by IAttackMode_09. allowArray03 holds
    /// four points at (±4, ±5) and is used by IAttackMode_11.
    /// </summary>
    Vector2[] allowArray02 = new Vector2[] { new Vector2(2, 8.5f), new Vector2(-2, 8.5f) };
    Vector2[] allowArray03 = new Vector2[] { new Vector2(4, 5f), new Vector2(4, -5),
    new Vector2(-4, 5),new Vector2(-4, -5)};
    /// <summary>
    /// Clears phase06NeedBlack first, so the next CustomUpdate stops tinting the sprite. It then
    /// calls boss.CancelAction and finally the base handler.
    /// </summary>
    public override void OnBreaking() {
        phase06NeedBlack = false;
        boss.CancelAction();
        base.OnBreaking();

    }

    /// <summary>
    /// Replays the entrance for processes 0, 4 and 7. The boss hides, waits 2 s, teleports to the
    /// origin, shows and waits 2 s more, 4 s in all. Every other process goes straight to
    /// unlocking.
    /// </summary>
    protected override IEnumerator IAttackMode_continueBattle() {
        switch (boss.currentProcess) {
            case 0:
            case 4:
            case 7:
                boss.Hide(8);
                boss.FlyPerformer(true);
                yield return new WaitForSeconds(2);
                boss.TelepleTo(Vector2.zero);
                boss.Show(0.5f);
                yield return new WaitForSeconds(2);
                break;
        }

        // Every attack coroutine in this class ends by clearing boss.isLockNewAction. A new mode
        // that returns without doing so leaves the flag set.
        boss.isLockNewAction = false;
        yield return null;

    }
    #endregion
    #region AttackMode
    //演出1，drama_ft01_17_1
    protected override IEnumerator IAttackMode_00() {

        // Opening entrance before any dialogue: the preCast animation, hide and fly, then a
        // teleport to the origin and show, then the close animation. That is 2 + 4 + 2.5 = 8.5 s
        // of waits.
        SoundManager.m.DelayPlay("aciton_himeOpenUnberella", 0.57f);
        boss.AnimCustomTrigger("t_preCast", 1.5f);
        boss.Hide(8);
        boss.FlyPerformer(true);
        yield return new WaitForSeconds(2);
        boss.TelepleTo(Vector2.zero);
        boss.Show(0.5f);
        yield return new WaitForSeconds(4f);
        SoundManager.m.Play("aciton_himeCloseUnberella");
        boss.AnimCustomTrigger("t_endCastToStay", 1.5f);
        yield return new WaitForSeconds(2.5f);
        //演出剧情
        string[] strs = boss.contentDic["inBattleStart"].ToArray();
        MyGame.m.uiBattleMessage.ActivateLineTrack(strs);
        // Polls every MyHash.waitMiniSce until the message track reports that it has stopped. The
        // battle therefore waits for the lines however long they take.
        while (MyGame.m.uiBattleMessage.CheckLineTrackIsRuning()) {
            yield return MyHash.waitMiniSce;
        }
        yield return new WaitForSeconds(1);
        // Energy spawning starts with allowArray01 only after the dialogue has finished and a
        // further 1 s has passed.
        boss.AutoCreateEnergySetting(true, 1, -1, 0.1f, 0.1f, 0.9f, 0.9f, allowArray01);

        boss.isLockNewAction = false;
        yield return null;
    }
    //演出2
    protected override IEnumerator IAttackMode_01() {
        // SwitchViewMode returns true only when it started a transition. The 6 s wait is therefore
        // skipped when the 3D view is already active.
        if (SwitchViewMode(true)) {
            yield return new WaitForSeconds(6);
        }

        boss.TriggerActionTip(false, 0, 1.5f);
        yield return new WaitForSeconds(4);

        // Switches back to the flat view. Whatever is3Dview was on entry, this mode always leaves
        // it false.
        if (SwitchViewMode(false)) {
            yield return new WaitForSeconds(6);
        }

        yield return new WaitForSeconds(4);
        boss.isLockNewAction = false;
        yield return null;
    }
    //演出3
    protected override IEnumerator IAttackMode_02() {
        if (SwitchViewMode(true)) {
            yield return new WaitForSeconds(6);
        }

        boss.TriggerActionTip(false, 0, 1.5f);
        yield return new WaitForSeconds(2);

        yield return new WaitForSeconds(1);
        // On difficulty 2 and above, two helper dashes are placed at (±6, 0). Below that, four are
        // placed at (±6, 4) and (±6, -2).
        if (MyGame.difficultyValue >= 2) {
            m.FireAdvanced(mBomberNone, "Advance", bullet3DHelpDash, new Vector2(6, 0),0, 1, 0, 0, 13.5f);
            m.FireAdvanced(mBomberNone, "Advance", bullet3DHelpDash, new Vector2(-6, 0), 0, 1, 0, 0, 13.5f);
        }
        else {
            m.FireAdvanced(mBomberNone, "Advance", bullet3DHelpDash, new Vector2(6, 4), 0, 1, 0, 0, 13.5f);
            m.FireAdvanced(mBomberNone, "Advance", bullet3DHelpDash, new Vector2(-6, 4), 0, 1, 0, 0, 13.5f);
            m.FireAdvanced(mBomberNone, "Advance", bullet3DHelpDash, new Vector2(6, -2), 0, 1, 0, 0, 13.5f);
            m.FireAdvanced(mBomberNone, "Advance", bullet3DHelpDash, new Vector2(-6, -2), 0, 1, 0, 0, 13.5f);
        }
       
        yield return new WaitForSeconds(1);
        // IFanSkill runs as its own coroutine, so it does not block this one. Pattern 0 has six
        // rows at 0.5 s, which keeps it firing for 3 s, one second past the EndAction below.
        boss.DoAction(1.5f);
        StartCoroutine(IFanSkill(0, 0.5f));

        yield return new WaitForSeconds(2);
        boss.EndAction(1.5f);
        yield return new WaitForSeconds(2);

        // Patterns 1 and 2 also have six rows each. At 0.5 s per row each lasts 3 s, and the 4 s
        // and 3 s waits that follow cover them.
        StartCoroutine(IFanSkill(1, 0.5f));
        yield return new WaitForSeconds(4);
        StartCoroutine(IFanSkill(2, 0.5f));

        yield return new WaitForSeconds(3);


        boss.isLockNewAction = false;
        yield return null;
    }
    //演出3
    protected override IEnumerator IAttackMode_03() {
        // Same opening as IAttackMode_02, except that the helper dashes get 16 instead of 13.5 as
        // their last argument.
        if (SwitchViewMode(true)) {
            yield return new WaitForSeconds(6);
        }
        boss.TriggerActionTip(false, 0, 1.5f);
        yield return new WaitForSeconds(2);

        yield return new WaitForSeconds(1);

        if (MyGame.difficultyValue >= 2) {
            m.FireAdvanced(mBomberNone, "Advance", bullet3DHelpDash, new Vector2(6, 0), 0, 1, 0, 0, 16f);
            m.FireAdvanced(mBomberNone, "Advance", bullet3DHelpDash, new Vector2(-6, 0), 0, 1, 0, 0, 16f);
        }
        else {
            m.FireAdvanced(mBomberNone, "Advance", bullet3DHelpDash, new Vector2(6, 4), 0, 1, 0, 0, 16f);
            m.FireAdvanced(mBomberNone, "Advance", bullet3DHelpDash, new Vector2(-6, 4), 0, 1, 0, 0, 16f);
            m.FireAdvanced(mBomberNone, "Advance", bullet3DHelpDash, new Vector2(6, -2), 0, 1, 0, 0, 16f);
            m.FireAdvanced(mBomberNone, "Advance", bullet3DHelpDash, new Vector2(-6, -2), 0, 1, 0, 0, 16f);
        }
    
        yield return new WaitForSeconds(1);
        boss.DoAction(1.5f);
        // Pattern 3 has three rows at 0.575 s, about 1.7 s in all. Pattern 4, started two seconds
        // later, has two rows at 0.35 s.
        StartCoroutine(IFanSkill(3, 0.575f));

        yield return new WaitForSeconds(2);
        boss.EndAction(1.5f);
        StartCoroutine(IFanSkill(4, 0.35f));

        yield return new WaitForSeconds(3);
        // The int form of Random.Range(0, 2) returns 0 or 1. This makes a coin flip between
        // pattern 6 followed by pattern 2, and pattern 5 followed by pattern 8.
        if (Random.Range(0, 2) == 0) {
            StartCoroutine(IFanSkill(6, 0.35f));
            yield return new WaitForSeconds(2);
            boss.TriggerActionTip(false, 0, 1.5f);

            yield return new WaitForSeconds(2.5f);
            boss.DoAction(1.5f);

            StartCoroutine(IFanSkill(2, 0.5f));
        }
        else {
            StartCoroutine(IFanSkill(5, 0.35f));
            yield return new WaitForSeconds(2);
            boss.TriggerActionTip(false, 0, 1.5f);

            yield return new WaitForSeconds(2.5f);
            boss.DoAction(1.5f);
            StartCoroutine(IFanSkill(8, 0.5f));
        }

        yield return new WaitForSeconds(2);
        boss.EndAction(1.5f);
        yield return new WaitForSeconds(2);


        StartCoroutine(IFanSkill(1, 0.5f));
        yield return new WaitForSeconds(3);
        boss.isLockNewAction = false;
        yield return null;
    }
    //演出4
    protected override IEnumerator IAttackMode_04() {


        // Four near-identical rounds. Each runs 5.3 s from its tip to its last small wave (1 + 0.4
        // + 0.4 + 1.2 + 1 + 1.3). It then waits 8 s on difficulty 2+ or 5 s otherwise, about 53 s
        // or 41 s in total.
        if (SwitchViewMode(true)) {
            yield return new WaitForSeconds(6);
        }

        boss.TriggerActionTip(false, 0, 1.5f);
        yield return new WaitForSeconds(1);


        boss.DoAction(1.5f);
        //花伞
        m.FireAdvanced(mBomber, "Advance", bulletFlowerCanKill, flowerPos[4], 270, 1, 0, 12, 12);
        yield return new WaitForSeconds(0.4f);
        // Waves always come from fanPos[1], at x = 0. Between rounds only the flowerPos indices of
        // the can-kill flowers change: 4 and 5 here, then 3 and 2, 3 and 4, and 5 and 4.
        m.FireAdvanced(mBomber, "Advance", bulletFlowerWave, fanPos[1], 270, 1, 0, 12, 12);
        yield return new WaitForSeconds(0.4f);
        m.FireAdvanced(mBomber, "Advance", bulletFlowerCanKill, flowerPos[5], 270, 1, 0, 12, 12);


        yield return new WaitForSeconds(1.2f);
        boss.EndAction(1.5f);
        //小花伞
        m.FireAdvanced(mBomber, "Advance", bulletFlowerWaveSmall, fanPos[1], 270, 1, 0, 12, 12);
        m.FireAdvanced(mBomber, "Advance", bulletFlowerSmallCanKill, flowerPos[3], 270, 1, 0, 12, 12);
        yield return new WaitForSeconds(1);
        m.FireAdvanced(mBomber, "Advance", bulletFlowerWaveSmall, fanPos[1], 270, 1, 0, 12, 12);
        yield return new WaitForSeconds(1.3f);
        m.FireAdvanced(mBomber, "Advance", bulletFlowerWaveSmall, fanPos[1], 270, 1, 0, 12, 12);


        // PokerFireDesignHalfEX is started but not awaited. Its longest mode, mode 1, ends its
        // coroutine after about 4 s, inside the 7 s wait that follows.
        if (MyGame.difficultyValue >= 2) {
            yield return new WaitForSeconds(1);
            StartCoroutine(PokerFireDesignHalfEX(Random.Range(0, 3)));
            yield return new WaitForSeconds(7);
        }
        else {
            yield return new WaitForSeconds(5);
        }


        boss.TriggerActionTip(false, 0, 1.5f);
        yield return new WaitForSeconds(1);
        boss.DoAction(1.5f);
        //花伞
        m.FireAdvanced(mBomber, "Advance", bulletFlowerCanKill, flowerPos[3], 270, 1, 0, 12, 12);
        yield return new WaitForSeconds(0.4f);
        m.FireAdvanced(mBomber, "Advance", bulletFlowerWave, fanPos[1], 270, 1, 0, 12, 12);
        yield return new WaitForSeconds(0.4f);
        m.FireAdvanced(mBomber, "Advance", bulletFlowerCanKill, flowerPos[2], 270, 1, 0, 12, 12);


        yield return new WaitForSeconds(1.2f);
        boss.EndAction(1.5f);
        //小花伞
        m.FireAdvanced(mBomber, "Advance", bulletFlowerWaveSmall, fanPos[1], 270, 1, 0, 12, 12);
        m.FireAdvanced(mBomber, "Advance", bulletFlowerSmallCanKill, flowerPos[1], 270, 1, 0, 12, 12);
        yield return new WaitForSeconds(1);
        m.FireAdvanced(mBomber, "Advance", bulletFlowerWaveSmall, fanPos[1], 270, 1, 0, 12, 12);
        yield return new WaitForSeconds(1.3f);
        m.FireAdvanced(mBomber, "Advance", bulletFlowerWaveSmall, fanPos[1], 270, 1, 0, 12, 12);



        if (MyGame.difficultyValue >= 2) {
            yield return new WaitForSeconds(1);
            StartCoroutine(PokerFireDesignHalfEX(Random.Range(0, 3)));
            yield return new WaitForSeconds(7);
        }
        else {
            yield return new WaitForSeconds(5);
        }


        boss.TriggerActionTip(false, 0, 1.5f);
        yield return new WaitForSeconds(1);
        boss.DoAction(1.5f);
        //花伞
        m.FireAdvanced(mBomber, "Advance", bulletFlowerCanKill, flowerPos[3], 270, 1, 0, 12, 12);
        yield return new WaitForSeconds(0.4f);
        m.FireAdvanced(mBomber, "Advance", bulletFlowerWave, fanPos[1], 270, 1, 0, 12, 12);
        yield return new WaitForSeconds(0.4f);
        m.FireAdvanced(mBomber, "Advance", bulletFlowerCanKill, flowerPos[4], 270, 1, 0, 12, 12);


        yield return new WaitForSeconds(1.2f);
        boss.EndAction(1.5f);
        //小花伞
        m.FireAdvanced(mBomber, "Advance", bulletFlowerWaveSmall, fanPos[1], 270, 1, 0, 12, 12);
        m.FireAdvanced(mBomber, "Advance", bulletFlowerSmallCanKill, flowerPos[2], 270, 1, 0, 12, 12);
        yield return new WaitForSeconds(1);
        m.FireAdvanced(mBomber, "Advance", bulletFlowerWaveSmall, fanPos[1], 270, 1, 0, 12, 12);
        yield return new WaitForSeconds(1.3f);
        m.FireAdvanced(mBomber, "Advance", bulletFlowerWaveSmall, fanPos[1], 270, 1, 0, 12, 12);


        if (MyGame.difficultyValue >= 2) {
            yield return new WaitForSeconds(1);
            StartCoroutine(PokerFireDesignHalfEX(Random.Range(0, 3)));
            yield return new WaitForSeconds(7);
        }
        else {
            yield return new WaitForSeconds(5);
        }


        boss.TriggerActionTip(false, 0, 1.5f);
        yield return new WaitForSeconds(1);
        boss.DoAction(1.5f);
        //花伞
        m.FireAdvanced(mBomber, "Advance", bulletFlowerCanKill, flowerPos[5], 270, 1, 0, 12, 12);
        yield return new WaitForSeconds(0.4f);
        m.FireAdvanced(mBomber, "Advance", bulletFlowerWave, fanPos[1], 270, 1, 0, 12, 12);
        yield return new WaitForSeconds(0.4f);
        m.FireAdvanced(mBomber, "Advance", bulletFlowerCanKill, flowerPos[4], 270, 1, 0, 12, 12);

        yield return new WaitForSeconds(1.2f);
        boss.EndAction(1.5f);
        //小花伞
        m.FireAdvanced(mBomber, "Advance", bulletFlowerWaveSmall, fanPos[1], 270, 1, 0, 12, 12);
        m.FireAdvanced(mBomber, "Advance", bulletFlowerSmallCanKill, flowerPos[5], 270, 1, 0, 12, 12);
        yield return new WaitForSeconds(1);
        m.FireAdvanced(mBomber, "Advance", bulletFlowerWaveSmall, fanPos[1], 270, 1, 0, 12, 12);
        yield return new WaitForSeconds(1.3f);
        m.FireAdvanced(mBomber, "Advance", bulletFlowerWaveSmall, fanPos[1], 270, 1, 0, 12, 12);



        if (MyGame.difficultyValue >= 2) {
            yield return new WaitForSeconds(1);
            StartCoroutine(PokerFireDesignHalfEX(Random.Range(0, 3)));
            yield return new WaitForSeconds(7);
        }
        else {
            yield return new WaitForSeconds(5);
        }
        boss.isLockNewAction = false;
        yield return null;
    }
    //演出5
    protected override IEnumerator IAttackMode_05() {
        if (SwitchViewMode(true)) {
            yield return new WaitForSeconds(6);
        }

        // Two independent rolls. roll (0 or 1) picks the side the small waves come from, and
        // rollDashPath (0..2) picks the order IFlowerDashPath uses.
        int roll = Random.Range(0, 2);
        int rollDashPath = Random.Range(0, 3);

        boss.TriggerActionTip(false, 0, 1.5f);
        yield return new WaitForSeconds(2);

        StartCoroutine(IFlowerDashPath(rollDashPath));
        yield return new WaitForSeconds(0.5f);
        m.FireAdvanced(mBomber, "Advance", bulletFlowerWave, fanPos[1], 270, 1, 0, 12, 12);
        yield return new WaitForSeconds(0.3f);
        boss.DoAction(1.5f);

        yield return new WaitForSeconds(0.5f);
        m.FireAdvanced(mBomber, "Advance", bulletFlowerWave, fanPos[1], 270, 1, 0, 12, 12);
        yield return new WaitForSeconds(0.5f);


        yield return new WaitForSeconds(1.2f);
        boss.EndAction(1.5f);

        yield return new WaitForSeconds(0.6f);
        // With roll 0 the waves come from the right at x = 20 and 21, with angles 180 and -180.
        // With roll 1 they come from the left at x = -20 and -21, with angle 0. The second
        // can-kill flower is offset 4 units in y: up on the right, down on the left.
        if (roll == 0) {

            m.FireAdvanced(mBomber, "Advance", bulletFlowerWaveSmall, new Vector2(20,0), 180, 1, 0, 12, 12);
            m.FireAdvanced(mBomber, "Advance", bulletFlowerSmallCanKill, new Vector2(21,0), -180, 1, 0, 12, 12);
            yield return new WaitForSeconds(1);
            m.FireAdvanced(mBomber, "Advance", bulletFlowerWaveSmall, new Vector2(20, 0), 180, 1, 0, 12, 12);
            m.FireAdvanced(mBomber, "Advance", bulletFlowerSmallCanKill, new Vector2(21, 4), -180, 1, 0, 12, 12);
        }
        else {
            m.FireAdvanced(mBomber, "Advance", bulletFlowerWaveSmall, new Vector2(-20, 0), 0, 1, 0, 12, 12);
            m.FireAdvanced(mBomber, "Advance", bulletFlowerSmallCanKill, new Vector2(-21, 0), 0, 1, 0, 12, 12);
            yield return new WaitForSeconds(1);
            m.FireAdvanced(mBomber, "Advance", bulletFlowerWaveSmall, new Vector2(-20, 0), 0, 1, 0, 12, 12);
            m.FireAdvanced(mBomber, "Advance", bulletFlowerSmallCanKill, new Vector2(-21, -4), 0, 1, 0, 12, 12);


        }

        yield return new WaitForSeconds(1);

        if (MyGame.difficultyValue >= 2) {
            // The two arrays are read in step, so tip code randomTipPos[i] pairs with position
            // randomFanPos[i]. With the codes {1,1,2}, FanFire gives two bulletFanBlue and one
            // bulletFanCanKill across the positions.
            int[] randomTipPos = m.ShuffleIntList(new int[] { 1, 1, 2 });
            int[] randomFanPos = m.ShuffleIntList(new int[] { 0,1,2 });
            for (int i = 0; i<randomFanPos.Length;i++) {
                FanFire(randomTipPos[i], randomFanPos[i]);

            }

        }
        else {
            // The int form of Random.Range excludes its maximum, so fanIndex is 0 or 1. The single
            // can-kill fan therefore comes from x = -12 or x = 0, never from 11.85.
            int fanIndex = Random.Range(0, 2);
            FanFire(2, fanIndex);
        }

        yield return new WaitForSeconds(1.4f);

        // The follow-up small waves repeat on the side chosen by roll. Between the two, the wait
        // is 0.6 s on difficulty 2+ and 1 s otherwise.
        if (roll == 0)
            m.FireAdvanced(mBomber, "Advance", bulletFlowerWaveSmall, new Vector2(20, 0), 180, 1, 0, 12, 12);
        else
            m.FireAdvanced(mBomber, "Advance", bulletFlowerWaveSmall, new Vector2(-20, 0), 0, 1, 0, 12, 12);

        if (MyGame.difficultyValue >= 2) {
            yield return new WaitForSeconds(0.6f);
        }
        else {
            yield return new WaitForSeconds(1);
        }

        if (roll == 0)
            m.FireAdvanced(mBomber, "Advance", bulletFlowerWaveSmall, new Vector2(20, 0), 180, 1, 0, 12, 12);
        else
            m.FireAdvanced(mBomber, "Advance", bulletFlowerWaveSmall, new Vector2(-20, 0), 0, 1, 0, 12, 12);

        yield return new WaitForSeconds(5);
        boss.isLockNewAction = false;
        yield return null;
    }
    //演出6
    protected override IEnumerator IAttackMode_06() {

        // This mode has no view switch. It reads currentUmbrella's position on every volley, so
        // the umbrella may move between shots, and IAttackMode_08 must have assigned it.
        int roll = Random.Range(0, 3);
        switch (roll) {
            case 0:
                // Case 0 fires three rounds of five volleys, at angles 0, 5, 10, 15 and 20 and
                // then 0 to -20. Volleys are 0.4 s apart with 1 s added per round, 15 s in all.
                for (int t = 0; t < 3; t++) {
                    for (int i = 0; i < 5; i++) {
                        m.FireAdvanced(mBomberNone, "Advance", bulletFlowerSmall, currentUmbrella.transform.position, i * 5, 15, 24, 4f,12);

                        yield return new WaitForSeconds(0.4f);
                    }
                    for (int i = 0; i < 5; i++) {
                        m.FireAdvanced(mBomberNone, "Advance", bulletFlowerSmall, currentUmbrella.transform.position, i * -5, 15, 24, 4f, 12);

                        yield return new WaitForSeconds(0.4f);
                    }

                    yield return new WaitForSeconds(1);
                }

                break;
            case 1:
                // In case 1, angle = t*18 + i*3 gives bursts at 0-9, 18-27 and 36-45 degrees, then
                // the mirrored negatives. That is six bursts of 4 × 0.33 s plus 0.5 s each, about
                // 10.9 s.
                for (int t = 0; t < 3; t++) {
                    for (int i = 0; i < 4; i++) {
                        m.FireAdvanced(mBomberNone, "Advance", bulletFlowerSmall, currentUmbrella.transform.position, t * 18 + i * 3, 15, 24, 4f, 12);

                        yield return new WaitForSeconds(0.33f);
                    }

                    yield return new WaitForSeconds(0.5f);
                }
                for (int t = 0; t < 3; t++) {
                    for (int i = 0; i < 4; i++) {
                        m.FireAdvanced(mBomberNone, "Advance", bulletFlowerSmall, currentUmbrella.transform.position, t * -18 + i * -3, 15, 24, 4f, 12);

                        yield return new WaitForSeconds(0.33f);
                    }

                    yield return new WaitForSeconds(0.5f);
                }

                break;
            case 2:

                // Case 2 fires two sets of five volleys at 0..20 degrees, 0.6 s apart with a 0.5 s
                // gap between sets, 6.5 s in all. Its sixth and seventh arguments are swapped
                // relative to cases 0 and 1.
                for (int t = 0; t < 5; t++) {
                    m.FireAdvanced(mBomberNone, "Advance", bulletFlowerSmall, currentUmbrella.transform.position, 5 * t, 24, 15, 4f, 12);

                    yield return new WaitForSeconds(0.6f);
                }
                yield return new WaitForSeconds(0.5f);
                for (int t = 0; t < 5; t++) {
                    m.FireAdvanced(mBomberNone, "Advance", bulletFlowerSmall, currentUmbrella.transform.position, 5 * t, 24, 15, 4f, 12);

                    yield return new WaitForSeconds(0.6f);
                }



                break;
        }

        // On difficulty 2+, a PokerFireDesignEX burst is followed 7 s later by a vertical burst
        // and then 3 s more. Otherwise the mode pauses for a flat 6 s.
        if (MyGame.difficultyValue >= 2) {
            StartCoroutine(PokerFireDesignEX(Random.Range(0, 3)));
            yield return new WaitForSeconds(7);
            StartCoroutine(PokerFireDesignVertical());
            yield return new WaitForSeconds(3);
        }
        else {
            yield return new WaitForSeconds(6);
        }
        boss.isLockNewAction = false;
        yield return null;
    }
    //演出7
    protected override IEnumerator IAttackMode_07() {
        if (SwitchViewMode(false)) {
            yield return new WaitForSeconds(6);
        }

        // PokerFireDesign runs alongside the waits. On difficulty 2+, two cycles of 5 s, a
        // vertical burst and 6 s add up to 22 s, the same length as the easier branch's single
        // wait.
        StartCoroutine(PokerFireDesign(Random.Range(0, 3)));
        if (MyGame.difficultyValue >= 2) {
            for (int i = 0; i < 2; i++) {
                yield return new WaitForSeconds(5f);
                StartCoroutine(PokerFireDesignVertical());
                yield return new WaitForSeconds(6);
            }
        }
        else {
            yield return new WaitForSeconds(22); 
        }



        boss.isLockNewAction = false;
        yield return null;
    }
    //演出8
    protected override IEnumerator IAttackMode_08() {
        // Energy spawning is switched off for the cutscene. It is switched back on with
        // allowArray01 once the umbrella is placed.
        boss.AutoCreateEnergySetting(false, 1, -1, 0.1f, 0.1f, 0.9f, 0.9f);
        if (SwitchViewMode(false)) {
            yield return new WaitForSeconds(6);
        }

        // StopAndWatchDrama(true, false) holds the stand through the dialogue and the cast
        // animation. It is released with false just before the umbrella is created.
        MyGame.m.stand.StopAndWatchDrama(true, false);
        string[] strs = boss.contentDic["inBattleContent03"].ToArray();
        MyGame.m.uiBattleMessage.ActivateLineTrack(strs, false);
        while (MyGame.m.uiBattleMessage.CheckLineTrackIsRuning()) {
            yield return MyHash.waitMiniSce;
        }
        yield return new WaitForSeconds(1);
        SoundManager.m.DelayPlay("aciton_himeOpenUnberella", 0.57f);
        boss.AnimCustomTrigger("t_preCast", 1.5f);
        yield return new WaitForSeconds(2);
        boss.Hide(0.5f);
        boss.AnimCustomTrigger("t_onAction", 1.5f);
        yield return new WaitForSeconds(1);
        MyGame.m.stand.StopAndWatchDrama(false);
        // The result is cast with as, so currentUmbrella is null if the returned object is not a
        // Bomber. No FireAdvanced tag is given, only the mBomberUmbrella bomber at (0, -1.2).
        currentUmbrella = m.FireAdvanced(mBomberUmbrella, "Advance", null, new Vector2(0, -1.2f),0, 1, 0, 0, 0) as Bomber;
        yield return new WaitForSeconds(2);
        boss.AutoCreateEnergySetting(true, 1, -1, 0.1f, 0.1f, 0.9f, 0.9f, allowArray01);
        boss.isLockNewAction = false;
        yield return null;
    }
    //演出9 area+start
    protected override IEnumerator IAttackMode_09() {
        boss.AutoCreateEnergySetting(false, 1, -1, 0.1f, 0.1f, 0.9f, 0.9f);
        if (SwitchViewMode(true)) {
            yield return new WaitForSeconds(6);
        }
        MyGame.m.stand.StopAndWatchDrama(true, false);
        string[] strs = boss.contentDic["inBattleContent05"].ToArray();
        MyGame.m.uiBattleMessage.ActivateLineTrack(strs, false);
        while (MyGame.m.uiBattleMessage.CheckLineTrackIsRuning()) {
            yield return MyHash.waitMiniSce;
        }
        yield return new WaitForSeconds(1);

        // Creates three areaGravity zones on the centre line, at x = -12, 0 and 12. IAttackMode_10
        // creates the same three, and IAttackMode_11 calls CancelAllArea.
        CreateCantDashArea(areaGravity, new Vector2(-12, 0));
        CreateCantDashArea(areaGravity, new Vector2(0, 0));
        CreateCantDashArea(areaGravity, new Vector2(12, 0));
        yield return new WaitForSeconds(1.5f);
        strs = boss.contentDic["inBattleContent06"].ToArray();
        MyGame.m.uiBattleMessage.ActivateLineTrack(strs);
        while (MyGame.m.uiBattleMessage.CheckLineTrackIsRuning()) {
            yield return MyHash.waitMiniSce;
        }
        yield return new WaitForSeconds(1);
        // Spawning resumes only after the second dialogue, and now uses the two points in
        // allowArray02.
        boss.AutoCreateEnergySetting(true, 1, -1, 0.1f, 0.1f, 0.9f, 0.9f, allowArray02);

        boss.isLockNewAction = false;
        yield return null;
    }
    //演出10
    protected override IEnumerator IAttackMode_10() {
        // No dialogue and no energy change. The mode switches to 3D if needed, creates the same
        // three gravity areas as IAttackMode_09 and unlocks at once.
        if (SwitchViewMode(true)) {
            yield return new WaitForSeconds(6);
        }

        CreateCantDashArea(areaGravity, new Vector2(-12, 0));
        CreateCantDashArea(areaGravity, new Vector2(0, 0));
        CreateCantDashArea(areaGravity, new Vector2(12, 0));

        boss.isLockNewAction = false;
        yield return null;
    }
    //演出11
    protected override IEnumerator IAttackMode_11() {

        boss.AutoCreateEnergySetting(false, 1, -1, 0.1f, 0.1f, 0.9f, 0.9f);
        if (SwitchViewMode(false)) {
            yield return new WaitForSeconds(6);
        }
        // CancelAllArea runs after the return to the flat view. It comes 2 s before the fixed
        // umbrellas appear.
        CancelAllArea();
        yield return new WaitForSeconds(2);

        boss.TriggerActionTip(false, 0, 1.5f);
       
        // Each fixed umbrella contributes its child EnityBallConnerMove, which
        // GetComponentInChildren returns as null if none exists. The list is appended to and never
        // cleared, and IAttackMode_12 fires from entries 0 and 1 while moving every entry.
        enityBallConnerMoves.Add(m.FireAdvanced(mBomberUmbrellaNoMove, "Advance", null, new Vector2(12, 8), 0, 1, 0, 0, 0)
            .GetComponentInChildren<EnityBallConnerMove>());
        enityBallConnerMoves.Add(m.FireAdvanced(mBomberUmbrellaNoMove, "Advance", null, new Vector2(-12, 8), 0, 1, 0, 0, 0)
          .GetComponentInChildren<EnityBallConnerMove>());

        // Turns on CustomUpdate's gray tint, which applies only while boss.currentProcess is 6 and
        // no break is in progress.
        phase06NeedBlack = true;
        boss.AutoCreateEnergySetting(true, 1, -1, 0.1f, 0.1f, 0.9f, 0.9f, allowArray03);
        boss.isLockNewAction = false;
        yield return null;
    }
    //演出12
    protected override IEnumerator IAttackMode_12() {
        if (SwitchViewMode(false)) {
            yield return new WaitForSeconds(6);
        }

        // Keeps each ball's x and sends it to y = -6. The 3 s wait that follows runs before any
        // shot.
        foreach (EnityBallConnerMove e in enityBallConnerMoves) {
            e.MoveTo(new Vector2(e.transform.position.x, -6), 3, true, 1);
        }
        yield return new WaitForSeconds(3);
        // Case 0 fires from both balls at 0 and 5 degrees, twice over. Case 1 runs t only at 0, so
        // its angles are 0, 3, 6, 9 and then 0, -3, -6, -9.
        int roll = Random.Range(0, 2);
        switch (roll) {
            case 0:
                for (int t = 0; t < 2; t++) {
                    m.FireAdvanced(mBomberNone, "Advance", bulletFlowerSmall, enityBallConnerMoves[0].transform.position, 5 * t, 36, 10, 4f, 12);

                    m.FireAdvanced(mBomberNone, "Advance", bulletFlowerSmall, enityBallConnerMoves[1].transform.position, 5 * t, 36, 10, 4f, 12);

                    yield return new WaitForSeconds(0.6f);
                }
                yield return new WaitForSeconds(0.5f);
                for (int t = 0; t < 2; t++) {
                    m.FireAdvanced(mBomberNone, "Advance", bulletFlowerSmall, enityBallConnerMoves[0].transform.position, 5 * t, 36, 10, 4f, 12);

                    m.FireAdvanced(mBomberNone, "Advance", bulletFlowerSmall, enityBallConnerMoves[1].transform.position, 5 * t, 36, 10, 4f, 12);

                    yield return new WaitForSeconds(0.6f);
                }



                break;
            case 1:

                for (int t = 0; t < 1; t++) {
                    for (int i = 0; i < 4; i++) {
                        m.FireAdvanced(mBomberNone, "Advance", bulletFlowerSmall, enityBallConnerMoves[0].transform.position, t * 18 + i * 3, 18, 20, 4f, 12);

                        m.FireAdvanced(mBomberNone, "Advance", bulletFlowerSmall, enityBallConnerMoves[1].transform.position, t * 18 + i * 3, 18, 20, 4f, 12);

                        yield return new WaitForSeconds(0.33f);
                    }



                    yield return new WaitForSeconds(0.5f);
                }
                for (int t = 0; t < 1; t++) {
                    for (int i = 0; i < 4; i++) {
                        m.FireAdvanced(mBomberNone, "Advance", bulletFlowerSmall, enityBallConnerMoves[0].transform.position, t * -18 + i * -3, 18, 20, 4f, 12);

                        m.FireAdvanced(mBomberNone, "Advance", bulletFlowerSmall, enityBallConnerMoves[1].transform.position, t * -18 + i * -3, 18, 20, 4f, 12);

                        yield return new WaitForSeconds(0.33f);
                    }

                    yield return new WaitForSeconds(0.5f);
                }

                break;
        }

        yield return new WaitForSeconds(3);
        // On difficulty 2+ a PokerFireDesign starts here. It lasts about 14 s, so it is still
        // firing when this mode clears its lock.
        if (MyGame.difficultyValue >= 2) {
            StartCoroutine(PokerFireDesign(Random.Range(0, 3)));
        }
        // The balls then return to y = 6, and the same random choice of spreads is rolled again.
        foreach (EnityBallConnerMove e in enityBallConnerMoves) {
            e.MoveTo(new Vector2(e.transform.position.x, 6), 3, true, 1);
        }

        yield return new WaitForSeconds(3);

      roll = Random.Range(0, 2);
        switch (roll) {
            case 0:
                for (int t = 0; t < 2; t++) {
                    m.FireAdvanced(mBomberNone, "Advance", bulletFlowerSmall, enityBallConnerMoves[0].transform.position, 5 * t, 36, 10, 4f, 12);

                    m.FireAdvanced(mBomberNone, "Advance", bulletFlowerSmall, enityBallConnerMoves[1].transform.position, 5 * t, 36, 10, 4f, 12);

                    yield return new WaitForSeconds(0.6f);
                }
                yield return new WaitForSeconds(0.5f);
                for (int t = 0; t < 2; t++) {
                    m.FireAdvanced(mBomberNone, "Advance", bulletFlowerSmall, enityBallConnerMoves[0].transform.position, 5 * t, 36, 10, 4f, 12);

                    m.FireAdvanced(mBomberNone, "Advance", bulletFlowerSmall, enityBallConnerMoves[1].transform.position, 5 * t, 36, 10, 4f, 12);

                    yield return new WaitForSeconds(0.6f);
                }



                break;
            case 1:

                for (int t = 0; t < 1; t++) {
                    for (int i = 0; i < 4; i++) {
                        m.FireAdvanced(mBomberNone, "Advance", bulletFlowerSmall, enityBallConnerMoves[0].transform.position, t * 18 + i * 3, 18, 20, 4f, 12);

                        m.FireAdvanced(mBomberNone, "Advance", bulletFlowerSmall, enityBallConnerMoves[1].transform.position, t * 18 + i * 3, 18, 20, 4f, 12);

                        yield return new WaitForSeconds(0.33f);
                    }



                    yield return new WaitForSeconds(0.5f);
                }
                for (int t = 0; t < 1; t++) {
                    for (int i = 0; i < 4; i++) {
                        m.FireAdvanced(mBomberNone, "Advance", bulletFlowerSmall, enityBallConnerMoves[0].transform.position, t * -18 + i * -3, 18, 20, 4f, 12);

                        m.FireAdvanced(mBomberNone, "Advance", bulletFlowerSmall, enityBallConnerMoves[1].transform.position, t * -18 + i * -3, 18, 20, 4f, 12);

                        yield return new WaitForSeconds(0.33f);
                    }

                    yield return new WaitForSeconds(0.5f);
                }

                break;
        }

        yield return new WaitForSeconds(3);


        boss.isLockNewAction = false;
        yield return null;
    }


    //演出13
    protected override IEnumerator IAttackMode_13() {

        // Places helper dashes at x = ±6 and starts IFanSkill pattern 10. That pattern has ten
        // rows at 0.5 s, each firing plain bulletFan from fanPos 0 and 2 (x = -12 and 11.85), 5 s
        // per call.
        if (SwitchViewMode(true)) {
            yield return new WaitForSeconds(6);
        }

        m.FireAdvanced(mBomberNone, "Advance", bullet3DHelpDash, new Vector2(6, 0), 0, 1, 0, 0, 15f);
        m.FireAdvanced(mBomberNone, "Advance", bullet3DHelpDash, new Vector2(-6, 0), 0, 1, 0, 0, 15f);
        StartCoroutine(IFanSkill(10, 0.5f));

        //花斩幻梦
        m.FireAdvanced(mBomberHimeScan, "Advance", "", scanPos[0], 0f, 1, 0, 0, 0.25f);
        // The scan sequence walks scanPos 0, 2, 1, 2, 1, which is x = -4, 4, 0, 4, 0, one second
        // apart. Each cycle lasts 5 s and ends as the next IFanSkill call begins.
        yield return new WaitForSeconds(1);
        m.FireAdvanced(mBomberHimeScan, "Advance", "", scanPos[2], 0f, 1, 0, 0, 0.25f);
        yield return new WaitForSeconds(1);
        m.FireAdvanced(mBomberHimeScan, "Advance", "", scanPos[1], 0f, 1, 0, 0, 0.25f);

        // On difficulty 2+, a small flower wave from fanPos[1] joins the third scan of the cycle.
        if (MyGame.difficultyValue >= 2) {
            FlowerWaveFire(0, 1);
        }

        yield return new WaitForSeconds(1);
        m.FireAdvanced(mBomberHimeScan, "Advance", "", scanPos[2], 0f, 1, 0, 0, 0.25f);
        yield return new WaitForSeconds(1);
        m.FireAdvanced(mBomberHimeScan, "Advance", "", scanPos[1], 0f, 1, 0, 0, 0.25f);


        yield return new WaitForSeconds(1);
        StartCoroutine(IFanSkill(10, 0.5f));

        //花斩幻梦
        m.FireAdvanced(mBomberHimeScan, "Advance", "", scanPos[0], 0f, 1, 0, 0, 0.25f);
        yield return new WaitForSeconds(1);
        m.FireAdvanced(mBomberHimeScan, "Advance", "", scanPos[2], 0f, 1, 0, 0, 0.25f);
        yield return new WaitForSeconds(1);
        m.FireAdvanced(mBomberHimeScan, "Advance", "", scanPos[1], 0f, 1, 0, 0, 0.25f);

        if (MyGame.difficultyValue >= 2) {
            FlowerWaveFire(0, 1);
        }
        yield return new WaitForSeconds(1);
        m.FireAdvanced(mBomberHimeScan, "Advance", "", scanPos[2], 0f, 1, 0, 0, 0.25f);
        yield return new WaitForSeconds(1);
        m.FireAdvanced(mBomberHimeScan, "Advance", "", scanPos[1], 0f, 1, 0, 0, 0.25f);

        yield return new WaitForSeconds(1);
        StartCoroutine(IFanSkill(10, 0.5f));
        //花斩幻梦
        m.FireAdvanced(mBomberHimeScan, "Advance", "", scanPos[0], 0f, 1, 0, 0, 0.25f);
        yield return new WaitForSeconds(1);
        m.FireAdvanced(mBomberHimeScan, "Advance", "", scanPos[2], 0f, 1, 0, 0, 0.25f);
        yield return new WaitForSeconds(1);
        m.FireAdvanced(mBomberHimeScan, "Advance", "", scanPos[1], 0f, 1, 0, 0, 0.25f);

        if (MyGame.difficultyValue >= 2) {
            FlowerWaveFire(Random.Range(0,3), 1);
        }

        yield return new WaitForSeconds(1);
        m.FireAdvanced(mBomberHimeScan, "Advance", "", scanPos[2], 0f, 1, 0, 0, 0.25f);
        yield return new WaitForSeconds(1);
        m.FireAdvanced(mBomberHimeScan, "Advance", "", scanPos[1], 0f, 1, 0, 0, 0.25f);

        yield return new WaitForSeconds(1);
        // A fourth fan pattern closes the mode, followed by 5 s with no scans.
        StartCoroutine(IFanSkill(10, 0.5f));

        yield return new WaitForSeconds(5f);

        boss.isLockNewAction = false;
        yield return null;
    }

    /// <summary>
    /// 花斩幻梦随机区域
    /// </summary>
    protected override IEnumerator IAttackMode_14() {

        // Like IAttackMode_13, but with IFanSkill pattern 7, which fires bulletFanBlue from x =
        // -12 and 11.85. It also adds a shake loop, a white flash and a PokerFireDesignEX burst in
        // the middle.
        if (SwitchViewMode(true)) {
            yield return new WaitForSeconds(6);
        }
        m.FireAdvanced(mBomberNone, "Advance", bullet3DHelpDash, new Vector2(6, 0), 0, 1, 0, 0, 15f);
        m.FireAdvanced(mBomberNone, "Advance", bullet3DHelpDash, new Vector2(-6, 0), 0, 1, 0, 0, 15f);
        StartCoroutine(IFanSkill(7, 0.5f));

        //花斩幻梦
        m.FireAdvanced(mBomberHimeScan, "Advance", "", scanPos[0], 0f, 1, 0, 0, 0.25f);
        yield return new WaitForSeconds(1);
        m.FireAdvanced(mBomberHimeScan, "Advance", "", scanPos[2], 0f, 1, 0, 0, 0.25f);
        boss.TriggerActionTip(false, 0, 1.5f);
        yield return new WaitForSeconds(1);
        m.FireAdvanced(mBomberHimeScan, "Advance", "", scanPos[1], 0f, 1, 0, 0, 0.25f);
        yield return new WaitForSeconds(1);
        m.FireAdvanced(mBomberHimeScan, "Advance", "", scanPos[2], 0f, 1, 0, 0, 0.25f);
     

        // The loop shake stays on until LoopShakeOff below, seven one-second waits later.
        ShakeManager.LoopShakeSet(2, 8, 1);
        ShakeManager.LoopShakeOn(true);
        yield return new WaitForSeconds(1);
        boss.DoAction(1.5f);
        m.FireAdvanced(mBomberHimeScan, "Advance", "", scanPos[1], 0f, 1, 0, 0, 0.25f);
        yield return new WaitForSeconds(1);
        MyGame.m.uiTransferBG.Flash(GameCommonColor.whiteFlashColor, 0.2f);

        StartCoroutine(IFanSkill(7, 0.5f));
        StartCoroutine(PokerFireDesignEX(Random.Range(0, 3)));

        m.FireAdvanced(mBomberHimeScan, "Advance", "", scanPos[0], 0f, 1, 0, 0, 0.25f);

        yield return new WaitForSeconds(1);
        boss.EndAction(1.5f);
      
        yield return new WaitForSeconds(1);

        yield return new WaitForSeconds(1);


        yield return new WaitForSeconds(1);


        yield return new WaitForSeconds(1);


        // The second and third IFanSkill calls are 5 s apart, which equals pattern 7's ten rows at
        // 0.5 s. Each fan run therefore starts as the previous one ends.
        ShakeManager.LoopShakeOff();
        StartCoroutine(IFanSkill(7, 0.5f));

        yield return new WaitForSeconds(1);
        yield return new WaitForSeconds(1);
        m.FireAdvanced(mBomberHimeScan, "Advance", "", scanPos[1], 0f, 1, 0, 0, 0.25f);
        yield return new WaitForSeconds(1);
        m.FireAdvanced(mBomberHimeScan, "Advance", "", scanPos[2], 0f, 1, 0, 0, 0.25f);

        if (MyGame.difficultyValue >= 2) {
            FlowerWaveFire(0, 1);
        }

        yield return new WaitForSeconds(1);
        m.FireAdvanced(mBomberHimeScan, "Advance", "", scanPos[1], 0f, 1, 0, 0, 0.25f);
        yield return new WaitForSeconds(1);

        StartCoroutine(IFanSkill(7, 0.5f));
        //花斩幻梦序列1
        m.FireAdvanced(mBomberHimeScan, "Advance", "", scanPos[0], 0f, 1, 0, 0, 0.25f);
        yield return new WaitForSeconds(1);
        m.FireAdvanced(mBomberHimeScan, "Advance", "", scanPos[2], 0f, 1, 0, 0, 0.25f);
        // On difficulty 2+, scanPos[0] fires together with scanPos[2], so two scans start in the
        // same step.
        if (MyGame.difficultyValue >= 2)
            m.FireAdvanced(mBomberHimeScan, "Advance", "", scanPos[0], 0f, 1, 0, 0, 0.25f);

        yield return new WaitForSeconds(1);
        m.FireAdvanced(mBomberHimeScan, "Advance", "", scanPos[1], 0f, 1, 0, 0, 0.25f);
        yield return new WaitForSeconds(1);
        //花斩幻梦序列2
        m.FireAdvanced(mBomberHimeScan, "Advance", "", scanPos[2], 0f, 1, 0, 0, 0.25f);
        if (MyGame.difficultyValue >= 2)
            m.FireAdvanced(mBomberHimeScan, "Advance", "", scanPos[0], 0f, 1, 0, 0, 0.25f);
        yield return new WaitForSeconds(1);
        m.FireAdvanced(mBomberHimeScan, "Advance", "", scanPos[1], 0f, 1, 0, 0, 0.25f);

        yield return new WaitForSeconds(1);

        if (MyGame.difficultyValue >= 2) {
            FlowerWaveFire(0, 1);
        }
        boss.isLockNewAction = false;
        yield return null;


    }

    /// <summary>
    /// Plays a dialogue, switches to 3D and plays a second dialogue. Energy spawning then resumes
    /// with allowArray01.
    /// </summary>
    protected override IEnumerator IAttackMode_15() {

        boss.AutoCreateEnergySetting(false, 1, -1, 0.1f, 0.1f, 0.9f, 0.9f);
        MyGame.m.stand.StopAndWatchDrama(true, false);
        string[] strs = boss.contentDic["inBattleContent01"].ToArray();
        MyGame.m.uiBattleMessage.ActivateLineTrack(strs, false);
        while (MyGame.m.uiBattleMessage.CheckLineTrackIsRuning()) {
            yield return MyHash.waitMiniSce;
        }
        yield return new WaitForSeconds(1);
        if (SwitchViewMode(true)) {
            yield return new WaitForSeconds(6);
        }
        strs = boss.contentDic["inBattleContent02"].ToArray();
        MyGame.m.uiBattleMessage.ActivateLineTrack(strs);
        while (MyGame.m.uiBattleMessage.CheckLineTrackIsRuning()) {
            yield return MyHash.waitMiniSce;
        }
        yield return new WaitForSeconds(1);
        boss.AutoCreateEnergySetting(true, 1, -1, 0.1f, 0.1f, 0.9f, 0.9f, allowArray01);

        boss.isLockNewAction = false;
        yield return null;
    }
    /// <summary>
    /// Switches to 3D first, then holds the stand for the inBattleContent04 lines and releases it.
    /// Energy spawning resumes without an allowed-position array.
    /// </summary>
    protected override IEnumerator IAttackMode_16() {
        boss.AutoCreateEnergySetting(false, 1, -1, 0.1f, 0.1f, 0.9f, 0.9f);
        if (SwitchViewMode(true)) {
            yield return new WaitForSeconds(6);
        }
        MyGame.m.stand.StopAndWatchDrama(true, false);
        string[] strs = boss.contentDic["inBattleContent04"].ToArray();
        MyGame.m.uiBattleMessage.ActivateLineTrack(strs, false);
        while (MyGame.m.uiBattleMessage.CheckLineTrackIsRuning()) {
            yield return MyHash.waitMiniSce;
        }
        yield return new WaitForSeconds(1);
        MyGame.m.stand.StopAndWatchDrama(false);

        boss.AutoCreateEnergySetting(true, 1, -1, 0.1f, 0.1f, 0.9f, 0.9f);
        boss.isLockNewAction = false;
        yield return null;
    }
    #endregion

    /// <summary>
    /// Places num spawners evenly on a circle. perAngle = 360/num, so num = 8 puts them 45 degrees
    /// apart at distance radis from centerPos, and spawner i gets an auto-fire time of i*delay.
    /// With num = 0 the float division gives infinity and the loop never runs; the coroutine then
    /// only waits 16 s.
    /// </summary>
    IEnumerator CircleAttack(Vector2 centerPos, int num, float radis, float initAngle, float delay, int bulletNum = 1) {
        float perAngle = 360f / num;

        for (int i = 0; i < num; i++) {

            float currentAngle = initAngle + perAngle * i;
            Vector2 targetPosition = centerPos + AngleTool.Angle2dir(currentAngle).normalized * radis;
            Bomber b = m.FireAdvanced(mBomberFlowerSmall, "Advance", "", targetPosition, currentAngle, bulletNum, 7.5f, 5f, 10f) as Bomber;
            b.SetAutoFireTimeByScript(i * delay);
        }

        yield return new WaitForSeconds(16f);
    }
    /// <summary>
    /// Does nothing and returns false when the requested view is already current. Otherwise it
    /// starts ISwitchViewMode and returns true, and callers use that result to decide whether to
    /// wait 6 s.
    /// </summary>
    bool SwitchViewMode(bool b) {

        if (is3Dview == b) {
            return false;
        }
        StartCoroutine(ISwitchViewMode(b));
        return true;
    }

    #region TipPathMode
    /// <summary>
    /// Drops can-kill flowers along flowerPos, where x = -12 + 4k. Mode 0 goes from the centre
    /// outwards (0, then ±8, then ±12), mode 1 right to left (8, 4, -4, -8) and mode 2 left to
    /// right. Any other mode fires nothing.
    /// </summary>
    IEnumerator IFlowerDashPath(int mode) {
        switch (mode) {
            case 0:
                yield return MyHash.waitMiniSce;
                m.FireAdvanced(mBomber, "Advance", bulletFlowerCanKill, flowerPos[3], 270, 1, 0, 12, 12);

                yield return new WaitForSeconds(0.6f);


                m.FireAdvanced(mBomber, "Advance", bulletFlowerCanKill, flowerPos[5], 270, 1, 0, 12, 12);
                m.FireAdvanced(mBomber, "Advance", bulletFlowerCanKill, flowerPos[1], 270, 1, 0, 12, 12);
                yield return new WaitForSeconds(0.7f);
                m.FireAdvanced(mBomber, "Advance", bulletFlowerCanKill, flowerPos[0], 270, 1, 0, 12, 12);
                m.FireAdvanced(mBomber, "Advance", bulletFlowerCanKill, flowerPos[6], 270, 1, 0, 12, 12);
                break;

            case 1:
                m.FireAdvanced(mBomber, "Advance", bulletFlowerCanKill, flowerPos[5], 270, 1, 0, 12f, 12);
                yield return new WaitForSeconds(0.7f);
                m.FireAdvanced(mBomber, "Advance", bulletFlowerCanKill, flowerPos[4], 270, 1, 0, 12f, 12);
                yield return MyHash.waitMiniSce;
                m.FireAdvanced(mBomber, "Advance", bulletFlowerCanKill, flowerPos[2], 270, 1, 0, 12, 12);
                yield return new WaitForSeconds(0.6f);
                m.FireAdvanced(mBomber, "Advance", bulletFlowerCanKill, flowerPos[1], 270, 1, 0, 12, 12);

                break;
            case 2:
                m.FireAdvanced(mBomber, "Advance", bulletFlowerCanKill, flowerPos[1], 270, 1, 0, 12, 12);
                yield return new WaitForSeconds(0.7f);
                m.FireAdvanced(mBomber, "Advance", bulletFlowerCanKill, flowerPos[2], 270, 1, 0, 12, 12);
                yield return MyHash.waitMiniSce;
                m.FireAdvanced(mBomber, "Advance", bulletFlowerCanKill, flowerPos[4], 270, 1, 0, 12, 12);
                yield return new WaitForSeconds(0.6f);
                m.FireAdvanced(mBomber, "Advance", bulletFlowerCanKill, flowerPos[5], 270, 1, 0, 12, 12);
                break;
        }

    }
    #endregion

    /// <summary>
    /// Writes is3Dview first, so SwitchViewMode sees the new state at once. Entering 3D: cast, move
    /// up to (0, 17), stand up, point the camera at the stand, hide the level background and lower
    /// the boss to y = -5. Leaving: the helpers are hidden before the camera returns, and the boss
    /// is moved back to (0, 0). Both directions close the umbrella, and entering then shows the
    /// grid and, 2.5 s later, the side lines.
    /// </summary>
    IEnumerator ISwitchViewMode(bool b) {
        is3Dview = b;
        if (b) {
            SoundManager.m.DelayPlay("aciton_himeOpenUnberella", 0.57f);
            boss.AnimCustomTrigger("t_preCast", 1.5f);
            yield return new WaitForSeconds(2);

          
          
            // Move's return value is used as the wait length, so the coroutine resumes once that
            // many seconds have passed.
            yield return new WaitForSeconds(Move(new Vector2(0,17), 0.1f, true, 1, true));
            boss.SwitchStandUp(true);
            MyGame.m.cameraFollow.SetFollowSpeed(1);
            yield return new WaitForSeconds(0.9f);
            // Follow speed was raised to 1 for the 0.9 s before the camera retargets to the stand
            // with a 3D offset.
            MyGame.m.cameraFollow.SetFollow(MyGame.m.stand.transform, false, false, 0);
            MyGame.m.cameraFollow.ActiveOutside(false);
            MyGame.m.cameraFollow.Switch3DViewForBattle(true, -67.5f, new Vector3(0, -31.5f, 0));
            MyGame.m.toolLoadMusicLevel.SwitchShowLevelBg(false);
            boss.MoveVerticalTo(-5, 2);
        }
        else {
            MyGame.m.cameraFollow.SetFollowSpeed(0.5f);
            MyGame.m.cameraFollow.Switch3DViewForBattle(false, -67.5f, new Vector3(0, -31.5f, 0));
            MyGame.m.cameraFollow.SetFollow(MyGame.m.transform, false, false, 0);

            // The side lines are hidden and the grid gets t_Off before the 1.5 s wait, so both are
            // gone by the time the outside camera is reactivated.
            foreach (Enity e in sideLine) {
                e.gameObject.SetActive(false);
            }
            gridHelperLine.animatorMain.SetTrigger("t_Off");
            yield return new WaitForSeconds(1.5f);
            MyGame.m.cameraFollow.ActiveOutside(true);
            MyGame.m.cameraFollow.ActiveFollow(false);
            SoundManager.m.DelayPlay("aciton_himeOpenUnberella", 0.57f);
            boss.AnimCustomTrigger("t_preCast", 1.5f);
            yield return MyHash.waitMiniSce;
            // The boss is snapped back to y = 0 and the stand-up is cleared before the camera
            // returns to its origin and the level background shows again.
            boss.MoveVerticalTo(0, 0.1f);
            boss.SwitchStandUp(false);
            MyGame.m.cameraFollow.SetInOrigin();
            MyGame.m.toolLoadMusicLevel.SwitchShowLevelBg(true);
            
            yield return new WaitForSeconds(2);
            yield return new WaitForSeconds(Move(new Vector2(0, 0), 0.1f, true, 1, true));
        }

        // This tail is shared by both directions: follow speed drops to 0.3, then the close sound
        // and animation play.
        MyGame.m.cameraFollow.SetFollowSpeed(0.3f);
        SoundManager.m.Play("aciton_himeCloseUnberella");
        boss.AnimCustomTrigger("t_endCastToStay", 1.5f);
        yield return new WaitForSeconds(2);
        // Only when entering 3D: the grid is activated with t_On, and the side lines appear 2.5 s
        // later as the final step.
        if (b) {
            gridHelperLine.gameObject.SetActive(true);
            gridHelperLine.animatorMain.SetTrigger("t_On");
            yield return new WaitForSeconds(2.5f);
            foreach (Enity e in sideLine) {
                e.gameObject.SetActive(true);
            }
        }
    }
    /// <summary>
    /// Builds a list of row arrays for the chosen pattern and hands them to FanFireByArray one at a
    /// time, delay seconds apart. A pattern of n rows therefore lasts n*delay. An unknown index
    /// leaves the list empty, and the coroutine ends at once.
    /// </summary>
    IEnumerator IFanSkill(int index, float delay) {
        List<int[,]> skillIndexList = new List<int[,]>();
        //{normal,red,blue} {L,M,R}
        int[,] pattern = new int[,] {
            {1,2}, {3,4}
        };
        // Each row is {fanPos index, colour code}. Column 0 picks x = -12, 0 or 11.85. Column 1
        // picks, in FanFireByArray, bulletFan for 0, bulletFanBlue for 1 and bulletFanCanKill for
        // 2.
        switch (index) {
            //a angry
            case 0:
                pattern = new int[,] {{0,0}};
                skillIndexList.Add(pattern);
                pattern = new int[,] {{1,0}};
                skillIndexList.Add(pattern);
                pattern = new int[,] {{2,0}};
                skillIndexList.Add(pattern);
                pattern = new int[,] {{2,0}};
                skillIndexList.Add(pattern);
                pattern = new int[,] {{1,0}};
                skillIndexList.Add(pattern);
                pattern = new int[,] {{0,0}};
                skillIndexList.Add(pattern);
                break;
            //a happiness
            case 1:
                pattern = new int[,] {{1,0}};
                skillIndexList.Add(pattern);
                pattern = new int[,] {{1,0}};
                skillIndexList.Add(pattern);
                pattern = new int[,] {{2,0}};
                skillIndexList.Add(pattern);
                pattern = new int[,] {{0,0}};
                skillIndexList.Add(pattern);
                pattern = new int[,] {{2,0}};
                skillIndexList.Add(pattern);
                pattern = new int[,] {{1,0}};
                skillIndexList.Add(pattern);

                break;
            //a smilie
            case 2:
                pattern = new int[,] {{0,0}};
                skillIndexList.Add(pattern);
                pattern = new int[,] {{0,0}};
                skillIndexList.Add(pattern);
                pattern = new int[,] {{1,0}};
                skillIndexList.Add(pattern);
                pattern = new int[,] {{1,0}};
                skillIndexList.Add(pattern);
                pattern = new int[,] {{0,0}};
                skillIndexList.Add(pattern);
                pattern = new int[,] {{2,0}};
                skillIndexList.Add(pattern);

                break;

            //b angry 
            case 3:
                // Multi-row arrays fire several fans in the same step. {0,0},{1,1},{2,0} gives
                // plain fans at both sides and a blue one in the middle.
                pattern = new int[,] {{0,0},{1,1},{2,0}};
                skillIndexList.Add(pattern);
                pattern = new int[,] {{1,0}};
                skillIndexList.Add(pattern);
                pattern = new int[,] {{0,1},{1,0},{2,1}};
                skillIndexList.Add(pattern);

                break;

            //b happiness
            case 4:
                pattern = new int[,] {{0,0},{1,2},{2,0}};
                skillIndexList.Add(pattern);
                pattern = new int[,] {
                    {0,0},{1,0},{2,0}  };
                skillIndexList.Add(pattern);

                break;

            //b smilie
            case 5:
                pattern = new int[,] {{0,0},{1,0},{2,2}};
                skillIndexList.Add(pattern);
                pattern = new int[,] {
                    {0,0},{1,0},{2,0}  };
                skillIndexList.Add(pattern);

                break;
            //b smilie
            case 6:
                pattern = new int[,] {{0,2},{1,0},{2,0}};
                skillIndexList.Add(pattern);
                pattern = new int[,] {
                    {0,0},{1,0},{2,0}  };
                skillIndexList.Add(pattern);
                break;
            case 7:
                // Ten identical rows of blue fans at positions 0 and 2, leaving fanPos[1] empty.
                // At 0.5 s per row this lasts 5 s.
                for (int i = 0; i < 10; i++) {
                    pattern = new int[,] { { 0, 1 }, { 2, 1 } };
                    skillIndexList.Add(pattern);
                }
            



                break;
            //花skill1
            //happy
            case 8:
                pattern = new int[,] {{2,0}};
                skillIndexList.Add(pattern);
                pattern = new int[,] {
                    {2,0}    };
                skillIndexList.Add(pattern);
                pattern = new int[,] {{1,0}};
                skillIndexList.Add(pattern);
                pattern = new int[,] {
                    {1,0}
                    };
                skillIndexList.Add(pattern);

                pattern = new int[,] {{2,0}};
                skillIndexList.Add(pattern);
                pattern = new int[,] {{0,0}};
                skillIndexList.Add(pattern);
                break;
            //花斩幻梦序列
            case 9:
                pattern = new int[,] {
                    {0,0},{1,0},{2,0}  };
                skillIndexList.Add(pattern);
                break;
            case 10:
                // Same layout as case 7, but with plain bulletFan instead of blue.
                for (int i = 0; i < 10; i++) {
                    pattern = new int[,] {

                    {0,0},{2,0}  };
                    skillIndexList.Add(pattern);
                }

                break;
        }

        // Each row is followed by its wait, so the coroutine lasts count*delay plus the one frame
        // of the closing yield.
        for (int i = 0; i < skillIndexList.Count; i++) {
            FanFireByArray(skillIndexList[i]);
            yield return new WaitForSeconds(delay);
        }

        yield return null;
    }

    /// <summary>
    /// Fires one fan per row: array[i, 0] selects the fanPos entry and array[i, 1] the tag. A code
    /// other than 0, 1 or 2 matches no case, and that row fires nothing. GetLength(0) counts rows,
    /// so {{0,0},{2,0}} fires two fans.
    /// </summary>
    void FanFireByArray(int[,] array) {

        for (int i = 0; i <= array.GetLength(0) - 1; i++) {
            switch (array[i, 1]) {

                case 2:
                    m.FireAdvanced(mBomber, "Advance", bulletFanCanKill, fanPos[array[i, 0]], 270f, 1, 0, 20, 8);
                    break;
                case 1:
                    m.FireAdvanced(mBomber, "Advance", bulletFanBlue, fanPos[array[i, 0]], 270f, 1, 0, 20, 8);
                    break;

                case 0:
                    m.FireAdvanced(mBomber, "Advance", bulletFan, fanPos[array[i, 0]], 270f, 1, 0, 20, 8);
                    break;
            }
        }

    }
    /// <summary>
    /// Fires one bulletFlowerWaveSmall from fanPos[1] (x = 0, y = 30) at angle 270, the same call
    /// IAttackMode_04 uses for its small waves.
    /// </summary>
    void FlowerWaveFire(int index,int posIndex) {
        m.FireAdvanced(mBomber, "Advance", bulletFlowerWaveSmall, fanPos[1], 270, 1, 0, 12, 12);

    }

    /// <summary>
    /// Fires a single fan, the one-shot form of FanFireByArray. index is the tag code (0 plain, 1
    /// blue, 2 can-kill), and posIndex must be 0..2 to stay inside fanPos.
    /// </summary>
    void FanFire(int index, int posIndex) {
        switch (index) {

            case 0:
                m.FireAdvanced(mBomber, "Advance", bulletFan, fanPos[posIndex], 270f, 1, 0, 20, 8);
                break;
            case 1:
                m.FireAdvanced(mBomber, "Advance", bulletFanBlue, fanPos[posIndex], 270f, 1, 0, 20, 8);
                break;
            case 2:
                m.FireAdvanced(mBomber, "Advance", bulletFanCanKill, fanPos[posIndex], 270f, 1, 0, 20, 8);
                break;


        }
    }
    #region Poke
    /// <summary>
    /// Opens with a sweep over all four side rows from both edges at once, 0.5 s per row, then
    /// sweeps back after 1 s. After a 6 s pause, mode 0..2 plays one of the same follow-ups that
    /// PokerFireDesignEX uses.
    /// </summary>
    IEnumerator PokerFireDesign(int mode) {

        // PokerFire is called with num = 1 throughout. delay therefore only prolongs each
        // PokerFire coroutine after its single shot, and mode 1's value of 2 does not change when
        // anything fires.
        float delay = 0.3f;
        // Branch 0 puts the blue small fan on row 2 going up and row 0 coming down. Branch 1 puts
        // it on row 3 going up and row 1 coming down.
        if (Random.Range(0, 2) == 0) {
            StartCoroutine(PokerFire(bulletFanSmall,  0, 1, delay, true));
            StartCoroutine(PokerFire(bulletFanSmall, 0, 1, delay, false));
            yield return new WaitForSeconds(0.5f);
            StartCoroutine(PokerFire(bulletFanSmall,  1, 1, delay, true));
            StartCoroutine(PokerFire(bulletFanSmall,1, 1, delay, false));
            yield return new WaitForSeconds(0.5f);
            StartCoroutine(PokerFire(bulletFanSmallBlue,2, 1, delay, true));
            StartCoroutine(PokerFire(bulletFanSmallBlue,  2, 1, delay, false));

            yield return new WaitForSeconds(0.5f);
            StartCoroutine(PokerFire(bulletFanSmall, 3, 1, delay, true));
            StartCoroutine(PokerFire(bulletFanSmall,  3, 1, delay, false));




            yield return new WaitForSeconds(1f);
            StartCoroutine(PokerFire(bulletFanSmall, 3, 1, delay, true));
            StartCoroutine(PokerFire(bulletFanSmall,  3, 1, delay, false));
            yield return new WaitForSeconds(0.5f);
            StartCoroutine(PokerFire(bulletFanSmall, 2, 1, delay, true));
            StartCoroutine(PokerFire(bulletFanSmall,  2, 1, delay, false));
            yield return new WaitForSeconds(0.5f);
            StartCoroutine(PokerFire(bulletFanSmall, 1, 1, delay, true));
            StartCoroutine(PokerFire(bulletFanSmall, 1, 1, delay, false));
            yield return new WaitForSeconds(0.5f);
            StartCoroutine(PokerFire(bulletFanSmallBlue, 0, 1, delay, true));
            StartCoroutine(PokerFire(bulletFanSmallBlue, 0, 1, delay, false));
        }
        else {
            StartCoroutine(PokerFire(bulletFanSmall, 0, 1, delay, true));
            StartCoroutine(PokerFire(bulletFanSmall,  0, 1, delay, false));
            yield return new WaitForSeconds(0.5f);
            StartCoroutine(PokerFire(bulletFanSmall, 1, 1, delay, true));
            StartCoroutine(PokerFire(bulletFanSmall,  1, 1, delay, false));
            yield return new WaitForSeconds(0.5f);
            StartCoroutine(PokerFire(bulletFanSmall, 2, 1, delay, true));
            StartCoroutine(PokerFire(bulletFanSmall, 2, 1, delay, false));

            yield return new WaitForSeconds(0.5f);
            StartCoroutine(PokerFire(bulletFanSmallBlue, 3, 1, delay, true));
            StartCoroutine(PokerFire(bulletFanSmallBlue,  3, 1, delay, false));


            yield return new WaitForSeconds(1f);
            StartCoroutine(PokerFire(bulletFanSmall, 3, 1, delay, true));
            StartCoroutine(PokerFire(bulletFanSmall,  3, 1, delay, false));
            yield return new WaitForSeconds(0.5f);
            StartCoroutine(PokerFire(bulletFanSmall, 2, 1, delay, true));
            StartCoroutine(PokerFire(bulletFanSmall,  2, 1, delay, false));
            yield return new WaitForSeconds(0.5f);
            StartCoroutine(PokerFire(bulletFanSmallBlue, 1, 1, delay, true));
            StartCoroutine(PokerFire(bulletFanSmallBlue, 1, 1, delay, false));
            yield return new WaitForSeconds(0.5f);
            StartCoroutine(PokerFire(bulletFanSmall, 0, 1, delay, true));
            StartCoroutine(PokerFire(bulletFanSmall, 0, 1, delay, false));

        }

        yield return new WaitForSeconds(6);



        switch (mode) {
            case 0:
                // Mode 0 fires opposite edges on crossing rows: four rows at once first, then
                // pairs 1 s apart.
                StartCoroutine(PokerFire(bulletFanSmall, 0, 1, delay, true));
                StartCoroutine(PokerFire(bulletFanSmall, 1, 1, delay, false));
                StartCoroutine(PokerFire(bulletFanSmall, 2, 1, delay, true));
                StartCoroutine(PokerFire(bulletFanSmall, 3, 1, delay, false));
                yield return new WaitForSeconds(1f);
                StartCoroutine(PokerFire(bulletFanSmall, 3, 1, delay, true));
                StartCoroutine(PokerFire(bulletFanSmall, 2, 1, delay, false));
                yield return new WaitForSeconds(1f);
                StartCoroutine(PokerFire(bulletFanSmall, 2, 1, delay, true));
                StartCoroutine(PokerFire(bulletFanSmall, 1, 1, delay, false));
                yield return new WaitForSeconds(1f);
                StartCoroutine(PokerFire(bulletFanSmall, 1, 1, delay, true));
                StartCoroutine(PokerFire(bulletFanSmall, 0, 1, delay, false));
                yield return new WaitForSeconds(1f);
                StartCoroutine(PokerFire(bulletFanSmall, 0, 1, delay, true));
                StartCoroutine(PokerFire(bulletFanSmall, 3, 1, delay, false));

                break;
            case 1:
                // Mode 1 fires one row at a time, every 0.5 s: nine shots, with the side switching
                // after every two.
                StartCoroutine(PokerFire(bulletFanSmall, 0, 1, 2, true));

                yield return new WaitForSeconds(0.5f);
                StartCoroutine(PokerFire(bulletFanSmall, 2, 1, 2, true));

                yield return new WaitForSeconds(0.5f);
                StartCoroutine(PokerFire(bulletFanSmall, 1, 1, 2, false));

                yield return new WaitForSeconds(0.5f);
                StartCoroutine(PokerFire(bulletFanSmall, 3, 1, 2, false));

                yield return new WaitForSeconds(0.5f);
                StartCoroutine(PokerFire(bulletFanSmall, 1, 1, 2, true));

                yield return new WaitForSeconds(0.5f);
                StartCoroutine(PokerFire(bulletFanSmall, 3, 1, 2, true));

                yield return new WaitForSeconds(0.5f);
                StartCoroutine(PokerFire(bulletFanSmall, 0, 1, 2, false));

                yield return new WaitForSeconds(0.5f);
                StartCoroutine(PokerFire(bulletFanSmall, 2, 1, 2, false));

                yield return new WaitForSeconds(0.5f);
                StartCoroutine(PokerFire(bulletFanSmall, 0, 1, 2, true));


                break;
            // Mode 2 uses the right edge only for the first six shots, rows 0, 1, 2 and then 3, 2,
            // 1. It then fires inner rows 1 and 2 from both sides, and finally outer rows 0 and 3
            // from both sides.
            case 2:
                StartCoroutine(PokerFire(bulletFanSmall, 0, 1, delay, true));
                yield return new WaitForSeconds(0.35f);
                StartCoroutine(PokerFire(bulletFanSmall, 1, 1, delay, true));
                yield return new WaitForSeconds(0.35f);
                StartCoroutine(PokerFire(bulletFanSmall, 2, 1, delay, true));
                yield return new WaitForSeconds(1f);
                StartCoroutine(PokerFire(bulletFanSmall, 3, 1, delay, true));
                yield return new WaitForSeconds(0.35f);
                StartCoroutine(PokerFire(bulletFanSmall, 2, 1, delay, true));
                yield return new WaitForSeconds(0.35f);
                StartCoroutine(PokerFire(bulletFanSmall, 1, 1, delay, true));

                yield return new WaitForSeconds(1f);

                StartCoroutine(PokerFire(bulletFanSmall, 1, 1, delay, false));
                StartCoroutine(PokerFire(bulletFanSmall, 2, 1, delay, false));
                StartCoroutine(PokerFire(bulletFanSmall, 1, 1, delay, true));
                StartCoroutine(PokerFire(bulletFanSmall, 2, 1, delay, true));

                yield return new WaitForSeconds(1f);
                StartCoroutine(PokerFire(bulletFanSmall, 0, 1, delay, false));
                StartCoroutine(PokerFire(bulletFanSmall, 3, 1, delay, false));
                StartCoroutine(PokerFire(bulletFanSmall, 0, 1, delay, true));
                StartCoroutine(PokerFire(bulletFanSmall, 3, 1, delay, true));



                break;
        }

        yield return null;
    }
    /// <summary>
    /// Plays only the second half of PokerFireDesign: the same three mode patterns, without the
    /// opening sweep. A mode outside 0..2 fires nothing.
    /// </summary>
    IEnumerator PokerFireDesignEX(int mode) {

        float delay = 0.3f;

            switch (mode) {
                case 0:
                    StartCoroutine(PokerFire(bulletFanSmall, 0, 1, delay, true));
                    StartCoroutine(PokerFire(bulletFanSmall, 1, 1, delay, false));
                    StartCoroutine(PokerFire(bulletFanSmall, 2, 1, delay, true));
                    StartCoroutine(PokerFire(bulletFanSmall, 3, 1, delay, false));
                    yield return new WaitForSeconds(1f);
                    StartCoroutine(PokerFire(bulletFanSmall, 3, 1, delay, true));
                    StartCoroutine(PokerFire(bulletFanSmall, 2, 1, delay, false));
                    yield return new WaitForSeconds(1f);
                    StartCoroutine(PokerFire(bulletFanSmall, 2, 1, delay, true));
                    StartCoroutine(PokerFire(bulletFanSmall, 1, 1, delay, false));
                    yield return new WaitForSeconds(1f);
                    StartCoroutine(PokerFire(bulletFanSmall, 1, 1, delay, true));
                    StartCoroutine(PokerFire(bulletFanSmall, 0, 1, delay, false));
                    yield return new WaitForSeconds(1f);
                    StartCoroutine(PokerFire(bulletFanSmall, 0, 1, delay, true));
                    StartCoroutine(PokerFire(bulletFanSmall, 3, 1, delay, false));

                    break;
                case 1:
                    StartCoroutine(PokerFire(bulletFanSmall, 0, 1, 2, true));

                    yield return new WaitForSeconds(0.5f);
                    StartCoroutine(PokerFire(bulletFanSmall, 2, 1, 2, true));

                    yield return new WaitForSeconds(0.5f);
                    StartCoroutine(PokerFire(bulletFanSmall, 1, 1, 2, false));

                    yield return new WaitForSeconds(0.5f);
                    StartCoroutine(PokerFire(bulletFanSmall, 3, 1, 2, false));

                    yield return new WaitForSeconds(0.5f);
                    StartCoroutine(PokerFire(bulletFanSmall, 1, 1, 2, true));

                    yield return new WaitForSeconds(0.5f);
                    StartCoroutine(PokerFire(bulletFanSmall, 3, 1, 2, true));

                    yield return new WaitForSeconds(0.5f);
                    StartCoroutine(PokerFire(bulletFanSmall, 0, 1, 2, false));

                    yield return new WaitForSeconds(0.5f);
                    StartCoroutine(PokerFire(bulletFanSmall, 2, 1, 2, false));

                    yield return new WaitForSeconds(0.5f);
                    StartCoroutine(PokerFire(bulletFanSmall, 0, 1, 2, true));


                    break;
                case 2:
                    StartCoroutine(PokerFire(bulletFanSmall, 0, 1, delay, true));
                    yield return new WaitForSeconds(0.35f);
                    StartCoroutine(PokerFire(bulletFanSmall, 1, 1, delay, true));
                    yield return new WaitForSeconds(0.35f);
                    StartCoroutine(PokerFire(bulletFanSmall, 2, 1, delay, true));
                    yield return new WaitForSeconds(1f);
                    StartCoroutine(PokerFire(bulletFanSmall, 3, 1, delay, true));
                    yield return new WaitForSeconds(0.35f);
                    StartCoroutine(PokerFire(bulletFanSmall, 2, 1, delay, true));
                    yield return new WaitForSeconds(0.35f);
                    StartCoroutine(PokerFire(bulletFanSmall, 1, 1, delay, true));

                    yield return new WaitForSeconds(1f);

                    StartCoroutine(PokerFire(bulletFanSmall, 1, 1, delay, false));
                    StartCoroutine(PokerFire(bulletFanSmall, 2, 1, delay, false));
                    StartCoroutine(PokerFire(bulletFanSmall, 1, 1, delay, true));
                    StartCoroutine(PokerFire(bulletFanSmall, 2, 1, delay, true));

                    yield return new WaitForSeconds(1f);
                    StartCoroutine(PokerFire(bulletFanSmall, 0, 1, delay, false));
                    StartCoroutine(PokerFire(bulletFanSmall, 3, 1, delay, false));
                    StartCoroutine(PokerFire(bulletFanSmall, 0, 1, delay, true));
                    StartCoroutine(PokerFire(bulletFanSmall, 3, 1, delay, true));

                    break;
            }
        yield return null;
    }

    /// <summary>
    /// Shortened far-edge version. It fires PokerFireFar shots from x = ±40 without tip markers: 8,
    /// 5 and 6 shots for modes 0, 1 and 2, against 12, 9 and 14 in PokerFireDesignEX.
    /// </summary>
    IEnumerator PokerFireDesignHalfEX(int mode) {

        float delay = 0.3f;

        switch (mode) {
            case 0:
                StartCoroutine(PokerFireFar(bulletFanSmall, 0, 1, delay, true));
                StartCoroutine(PokerFireFar(bulletFanSmall, 1, 1, delay, false));
                StartCoroutine(PokerFireFar(bulletFanSmall, 2, 1, delay, true));
                StartCoroutine(PokerFireFar(bulletFanSmall, 3, 1, delay, false));
                yield return new WaitForSeconds(1f);
                StartCoroutine(PokerFireFar(bulletFanSmall, 3, 1, delay, true));
                StartCoroutine(PokerFireFar(bulletFanSmall, 2, 1, delay, false));
                yield return new WaitForSeconds(1f);
                StartCoroutine(PokerFireFar(bulletFanSmall, 2, 1, delay, true));
                StartCoroutine(PokerFireFar(bulletFanSmall, 1, 1, delay, false));
                break;
            case 1:
                StartCoroutine(PokerFireFar(bulletFanSmall, 0, 1, 2, true));

                yield return new WaitForSeconds(0.5f);
                StartCoroutine(PokerFireFar(bulletFanSmall, 2, 1, 2, true));

                yield return new WaitForSeconds(0.5f);
                StartCoroutine(PokerFireFar(bulletFanSmall, 1, 1, 2, false));

                yield return new WaitForSeconds(0.5f);
                StartCoroutine(PokerFireFar(bulletFanSmall, 3, 1, 2, false));

                yield return new WaitForSeconds(0.5f);
                StartCoroutine(PokerFireFar(bulletFanSmall, 1, 1, 2, true));

                break;
            case 2:
                StartCoroutine(PokerFireFar(bulletFanSmall, 0, 1, delay, true));
                yield return new WaitForSeconds(0.35f);
                StartCoroutine(PokerFireFar(bulletFanSmall, 1, 1, delay, true));
                yield return new WaitForSeconds(0.35f);
                StartCoroutine(PokerFireFar(bulletFanSmall, 2, 1, delay, true));
                yield return new WaitForSeconds(1f);
                StartCoroutine(PokerFireFar(bulletFanSmall, 3, 1, delay, true));
                yield return new WaitForSeconds(0.35f);
                StartCoroutine(PokerFireFar(bulletFanSmall, 2, 1, delay, true));
                yield return new WaitForSeconds(0.35f);
                StartCoroutine(PokerFireFar(bulletFanSmall, 1, 1, delay, true));


                break;
        }
        yield return null;
    }


    /// <summary>
    /// Picks one of two orders at random and fires each of the seven columns exactly once, 0.33 s
    /// apart, about 2 s in all. The bool chooses the top or the bottom edge for each column.
    /// </summary>
    IEnumerator PokerFireDesignVertical() {
        // With a delay of 0, each PokerFireVertical coroutine ends right after its shot, 0.5 s
        // after its tip.
        float delay = 0;
        int mode = Random.Range(0, 2);
        switch (mode) {
            case 0:
                StartCoroutine(PokerFireVertical(bulletFanSmall, 6, 1, delay, false));
                yield return new WaitForSeconds(0.33f);
                StartCoroutine(PokerFireVertical(bulletFanSmall, 1, 1, delay, true));
                yield return new WaitForSeconds(0.33f);
                StartCoroutine(PokerFireVertical(bulletFanSmall, 4, 1, delay, false));
                yield return new WaitForSeconds(0.33f);
                StartCoroutine(PokerFireVertical(bulletFanSmall, 3, 1, delay, true));
                yield return new WaitForSeconds(0.33f);
                StartCoroutine(PokerFireVertical(bulletFanSmall, 2, 1, delay, false));
                yield return new WaitForSeconds(0.33f);
                StartCoroutine(PokerFireVertical(bulletFanSmall, 5, 1, delay, true));
                yield return new WaitForSeconds(0.33f);
                StartCoroutine(PokerFireVertical(bulletFanSmall, 0, 1, delay, false));
                break;
            case 1:
                StartCoroutine(PokerFireVertical(bulletFanSmall, 2, 1, delay, true));
                yield return new WaitForSeconds(0.33f);
                StartCoroutine(PokerFireVertical(bulletFanSmall, 5, 1, delay, false));
                yield return new WaitForSeconds(0.33f);
                StartCoroutine(PokerFireVertical(bulletFanSmall, 0, 1, delay, true));
                yield return new WaitForSeconds(0.33f);
                StartCoroutine(PokerFireVertical(bulletFanSmall, 3, 1, delay, true));
                yield return new WaitForSeconds(0.33f);
                StartCoroutine(PokerFireVertical(bulletFanSmall, 6, 1, delay, true));
                yield return new WaitForSeconds(0.33f);
                StartCoroutine(PokerFireVertical(bulletFanSmall, 1, 1, delay, false));
                yield return new WaitForSeconds(0.33f);
                StartCoroutine(PokerFireVertical(bulletFanSmall, 4, 1, delay, true));


                break;
        }




        yield return null;
    }
    /// <summary>
    /// For each of num repetitions, places a bulletTipCommon at the tip row (x = ±17). Half a
    /// second later the real tagName shot leaves the same row at x = ±19, with angle 180 from the
    /// right and 0 from the left, then delay seconds pass. Example: row 1 on the left is tipped at
    /// (-17, -3) and fires from (-19, -3).
    /// </summary>
    IEnumerator PokerFire(string tagName,  int posIndex, int num, float delay,bool isRight) {
        for (int i = 0; i < num; i++) {

            if (isRight) {
                m.FireAdvanced(mBomberNone, "Advance", bulletTipCommon, rightTipSideArrary[posIndex], 180, 1, 0, 0, 1);
            }
            else {
                m.FireAdvanced(mBomberNone, "Advance", bulletTipCommon, leftTipSideArrary[posIndex], 0, 1, 0, 0, 1);
            }
            yield return new WaitForSeconds(0.5f);
            if (isRight) {
                m.FireAdvanced(mBomberNone, "Advance",tagName, rightSideArrary[posIndex], 180, 1, 0, 10, 7);
            }
            else {
                m.FireAdvanced(mBomberNone, "Advance",tagName, leftSideArrary[posIndex], 0, 1, 0, 10, 7);
            }

            yield return new WaitForSeconds(delay);
        }

    }
    /// <summary>
    /// Far-edge variant with no tip marker. The shot leaves x = ±40 at once, and delay only
    /// separates repetitions.
    /// </summary>
    IEnumerator PokerFireFar(string tagName,  int posIndex, int num, float delay, bool isRight) {
        for (int i = 0; i < num; i++) {

            if (isRight) {
                m.FireAdvanced(mBomberNone, "Advance",tagName, rightFarSideArrary[posIndex], 180, 1, 0, 10, 7);
            }
            else {
                m.FireAdvanced(mBomberNone, "Advance",tagName, leftFarSideArrary[posIndex], 0, 1, 0, 10, 7);
            }

            yield return new WaitForSeconds(delay);
        }

    }
    /// <summary>
    /// Vertical counterpart of PokerFire. Tips sit at y = ±9 and shots leave y = ±10, with angle
    /// 270 from the top and 90 from the bottom. Example: column 3 from the top is tipped at (-0.1,
    /// 9) and fires from (-0.1, 10).
    /// </summary>
    IEnumerator PokerFireVertical(string tagName,  int posIndex, int num, float delay, bool isTop) {
        for (int i = 0; i < num; i++) {


            if (isTop) {
                m.FireAdvanced(mBomberNone, "Advance", bulletTipCommon, topTipSideArrary[posIndex], 270, 1, 0, 0, 1);
            }
            else {
                m.FireAdvanced(mBomberNone, "Advance", bulletTipCommon, downTipSideArrary[posIndex], 90, 1, 0, 0, 1);
            }
            yield return new WaitForSeconds(0.5f);
            if (isTop) {
                m.FireAdvanced(mBomberNone, "Advance",tagName, topSideArrary[posIndex], 270, 1, 0, 10, 7);
            }
            else {
                m.FireAdvanced(mBomberNone, "Advance",tagName, downSideArrary[posIndex], 90, 1, 0, 10, 7);
            }

            yield return new WaitForSeconds(delay);
        }

    }
    #endregion
    #region SpecialPos
    /// <summary>
    /// Three fan columns at y = 30, at x = -12, 0 and 11.85. IFanSkill rows and FanFire use indices
    /// 0..2 into this array.
    /// </summary>
    Vector2[] fanPos = new Vector2[] { new Vector2(-12f, 30), new Vector2(0, 30), new Vector2(11.85f, 30) };
    /// <summary>
    /// Seven flower columns at y = 30, at x = -12 + 4k for k = 0..6. IAttackMode_04, IAttackMode_05
    /// and IFlowerDashPath index them.
    /// </summary>
    Vector2[] flowerPos = new Vector2[] { new Vector2(-12f, 30), new Vector2(-8f, 30), new Vector2(-4, 30), new Vector2(0f, 30), new Vector2(4f, 30), new Vector2(8f, 30), new Vector2(12f, 30) };
    /// <summary>
    /// Three scan positions at y = 10, at x = -4, 0 and 4, used by the mBomberHimeScan calls in
    /// modes 13 and 14.
    /// </summary>
    Vector2[] scanPos = new Vector2[] { new Vector2(-4f, 10), new Vector2(0, 10), new Vector2(4, 10) };
    #endregion

    /// <summary>
    /// CustomUpdate fills this once with two lines at x = ±6. ISwitchViewMode shows them on
    /// entering 3D and hides them on leaving.
    /// </summary>
    List<Enity> sideLine = new List<Enity>();
    /// <summary>
    /// IAttackMode_11 appends to this list. IAttackMode_12 moves every entry and fires from entries
    /// 0 and 1.
    /// </summary>
    List<EnityBallConnerMove> enityBallConnerMoves = new List<EnityBallConnerMove>();
}
