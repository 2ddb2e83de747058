/*
 * Runs the Archon boss fight as coroutine attack modes that override BossBehavie's IAttackMode
 * hooks. Each mode drives the shared boss (BossMain) through moves, animation triggers, dialogue
 * tracks and timed bullet, laser and lightning spawns made through m.FireAdvanced. Helper
 * coroutines for lock-on markers, laser sweeps, bomber fans, lightning columns and the player push
 * are launched with StartCoroutine and run alongside the mode that started them, often past its
 * end. Every mode clears boss.isLockNewAction only after all of its own waits. The rocks list is
 * the state kept between calls: mode 03 fills and empties it, and OnBreaking kills whatever is
 * left. MyGame.difficultyValue of 2 or more selects the denser patterns.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class BossArchon : BossBehavie, IBossBehavie {
    /// <summary>
    /// Four offsets of ±1.5 on x and ±3.5 on y, in the order top-left, bottom-right, bottom-left,
    /// top-right.
    /// </summary>
    private Vector2[] allowArray01 = new Vector2[] {
new Vector2(-1.5f,3.5f),
new Vector2(1.5f,-3.5f),
new Vector2(-1.5f,-3.5f),
new Vector2(1.5f,3.5f)
};

    /// <summary>
    /// Offsets of ±1.5 that modes 04 and 05 add to a centre point to build the four-point array
    /// given to ForceChange and AutoCreateEnergySetting, forming a 3-by-3 square around that
    /// centre.
    /// </summary>
    private Vector2[] standPosCornerPlus = new Vector2[] {
new Vector2(-1.5f,1.5f),
new Vector2(1.5f,-1.5f),
new Vector2(1.5f,1.5f),
new Vector2(-1.5f,-1.5f)
};

    /// <summary>
    /// Wider ±3 offsets that modes 00 and 03 add to boss.heartPos, forming a 6-by-6 square. The
    /// loops that read this array take their count from standPosCornerPlus.Length, so both arrays
    /// must keep four entries.
    /// </summary>
    private Vector2[] standPosCornerPlus02 = new Vector2[] {
new Vector2(-3,3),
new Vector2(3,-3),
new Vector2(3,3),
new Vector2(-3,-3)
};

    /// <summary>
    /// Rock entity names spawned by mode 03. Index k here pairs with effectRuneRock[k], so one roll
    /// of 0..3 picks both the rock that survives and the rune effect shown for it.
    /// </summary>
    string[] ebbBossArhonRock = new string[] {
    "ebbBossArhonRockA",
    "ebbBossArhonRockB",
    "ebbBossArhonRockC",
    "ebbBossArhonRockD"
};

    /// <summary>
    /// Rune effect names spawned by ISkillRuneTip, indexed by the same roll as ebbBossArhonRock.
    /// </summary>
    string[] effectRuneRock = new string[] {
    "effectRuneRockA",
    "effectRuneRockB",
    "effectRuneRockC",
    "effectRuneRockD"
};

    /// <summary>
    /// Rocks spawned by mode 03. OnBreaking also reads this list, so entries must be cleared after
    /// they are killed, or a later break would call Dead on them again.
    /// </summary>
    List<EnityBlockBullet> rocks = new List<EnityBlockBullet>();

    /// <summary>
    /// Stand spots two units either side of the centre, used by the lightning sweeps of modes 06
    /// and 09.
    /// </summary>
    Vector2 lightningPosLeft = new Vector2(-2, 0);
    Vector2 lightningPosRight = new Vector2(2, 0);

    /// <summary>
    /// Side stand spots for modes 01 and 02. Which one is used follows boss.isFaceFlip, and the
    /// mode flips the face in the same branch.
    /// </summary>
    Vector2 standPosLeft = new Vector2(-12, 0);
    Vector2 standPosRight = new Vector2(12, 0);

    /// <summary>
    /// Stand spot for mode 04, just above the centre.
    /// </summary>
    Vector2 standPosCenterTop = new Vector2(0, 2);

    /// <summary>
    /// Corner stand spots for mode 05. Index i pairs with standKnockCenter[i], a point further out
    /// past the same corner; for example roll 0 pairs (-12,6) with (-18,10), which is used as the
    /// push target.
    /// </summary>
    Vector2[] standPosCorners = new Vector2[] {
new Vector2(-12,6),
new Vector2(12,-5),
new Vector2(-12,-5),
new Vector2(12,6),
};

    /// <summary>
    /// Push targets that mode 05 passes to PushPlayer, each one beyond the matching entry of
    /// standPosCorners.
    /// </summary>
    Vector2[] standKnockCenter = new Vector2[] {
new Vector2(-18,10),
new Vector2(18,-10),
new Vector2(-18,-10),
new Vector2(18,10),
};

    /// <summary>
    /// Lower-left and upper-right bounds that mode 09 passes to ActiveAutoChase, a 34-wide, 1-tall
    /// band around the centre row.
    /// </summary>
    Vector2 moveLB = new Vector2(-17, -0.5f);
    Vector2 moveRT = new Vector2(17, 0.5f);

    /// <summary>
    /// Box from (-16,-8) to (16,8) that AngleTool.FilterCustomOutline uses in ISkillLockOn to keep
    /// arc markers inside the arena.
    /// </summary>
    Vector2 levelLB = new Vector2(-16, -8);
    Vector2 levelRT = new Vector2(16, 8);

    /// <summary>
    /// Spawn keys. FireAdvanced takes a bomber key as its first argument and a bullet key as its
    /// third; mEffectRoar goes to CreateEnity instead.
    /// </summary>
    const string mBomber = "mBomber";
    const string mBomberForArchon = "mBomberForArchon";
    const string mBomberNone = "mBomberNone";
    const string mBomberLockOn = "mBomberLockOn";
    const string bulletLockOn = "bulletLockOn";
    const string mBomberLightning = "mBomberLightning";
    const string mBomberLightningBlue = "mBomberLightningBlue";
    const string mBomberBulletSideTip = "mBomberBulletSideTip";

    const string mEffectRoar = "mEffectRoar";



    /// <summary>
    /// Bullet key for the straight shots fired at each lock-on marker at the end of ISkillLockOn.
    /// </summary>
    const string bulletArchonLaserNoRotate = "bulletArchonLaserNoRotate";

    const string mBomberArchonLaser = "mBomberArchonLaser";
    const string bulletArchonLaser = "bulletArchonLaser";
    const string bulletArchonLaserBlue = "bulletArchonLaserBlue";
    const string bulletArchonLaserWhite = "bulletArchonLaserWhite";

    /// <summary>
    /// Bomber key for the 36 charge markers placed around the heart in mode 03 and in
    /// ISkillFastShoot.
    /// </summary>
    const string mBomberBossArchonReadyShoot = "mBomberBossArchonReadyShoot";
    const string mBomberLockOnRelese = "mBomberLockOnRelese";
    const string bulletBossArchon = "bulletBossArchon";
    const string bulletBossArchonNormal = "bulletBossArchonNormal";


    /// <summary>
    /// Stores the BossMain this behaviour drives and turns on auto-facing. It returns itself so the
    /// caller can keep the IBossBehavie reference. All other members read boss, so this must run
    /// before any mode starts.
    /// </summary>
    public IBossBehavie SetBehavie(BossMain bossMain) {
        this.boss = bossMain;
        SetAutoFaceIs(true);
        return this;
    }

    /// <summary>
    /// Nothing is done per frame; all timing lives in the coroutines.
    /// </summary>
    public void CustomUpdate() {

    }



    /// <summary>
    /// Runs on a break. It first calls ForceChange with false and no points, then kills every rock
    /// still held from mode 03, skipping null slots. It clears the list before handing over to the
    /// base class.
    /// </summary>
    public override void OnBreaking() {
        boss.ForceChange(false, null);
        for (int i = 0; i < rocks.Count; i++) {
            if (rocks[i] != null) {
                rocks[i].Dead();

            }
        }
        rocks.Clear();
        base.OnBreaking();
    }

    /// <summary>
    /// Does no attack: it releases boss.isLockNewAction and ends after one frame.
    /// </summary>
    protected override IEnumerator IAttackMode_continueBattle() {
        int mode = boss.currentProcess;
        boss.isLockNewAction = false;
        yield return null;
    }

    protected override IEnumerator IAttackMode_00() {
        // Opening mode. Automatic energy creation is switched off during the intro and switched
        // back on with fixed points at the end.
        boss.AutoCreateEnergySetting(false, 1, -1, 0.1f, 0.1f, 0.9f, 0.9f, null, null);
        boss.AnimCustomTrigger("t_preCast", 2f);

        yield return new WaitForSeconds(2.0f);





        // The boss moves to the origin over 4 s, and the coroutine waits 4.5 s, so the move has
        // finished before the push starts.
        boss.MoveTo(Vector2.zero, 4, true, 1f, true);

        yield return new WaitForSeconds(4.5f);

        // Pushes the player away from the heart for 2 s (20 knock steps) while the roar effect
        // plays there.
        StartCoroutine(PushPlayer(2, boss.heartPos, boss.heartPos
));

        boss.AnimCustomTrigger("t_preRelese", 2f);

        yield return new WaitForSeconds(2.0f);


        boss.AnimCustomTrigger("t_endRelese", 1f);

        // Plays the battle-start dialogue. The loop below polls every mini-step until the track
        // reports it has stopped, so energy is only re-enabled after the talk ends.
        var talkArray = boss.contentDic[BossBehStoryID.inBattleStart].ToArray();
        MyGame.m.uiBattleMessage.ActivateLineTrack(talkArray, true);

        while (MyGame.m.uiBattleMessage.CheckLineTrackIsRuning()) {
            yield return MyHash.waitMiniSce;
        }



        // Builds four points at heart ± (3,3); for example a heart at (0,0) gives (-3,3), (3,-3),
        // (3,3) and (-3,-3).
        Vector2[] newArray = new Vector2[4];
        for (int i = 0; i < standPosCornerPlus.Length; i++) {
            newArray[i] = boss.heartPos + standPosCornerPlus02[i];
        }
        // The same four points go to both ForceChange and AutoCreateEnergySetting, so the two stay
        // in step.
        boss.ForceChange(true, newArray);
        boss.AutoCreateEnergySetting(true, 1, -1, 0.1f, 0.1f, 0.9f, 0.9f, newArray, null);

        boss.isLockNewAction = false;




        yield return null;
    }

    /// <summary>
    /// Lock-on mode with three rounds. The first two use 6 waves at 0.1 s on hard or 4 waves at 0.2
    /// s otherwise, and the third uses 8 or 5 waves at 0.1 s. Each round's markers detonate inside
    /// ISkillLockOn, in parallel with the DoAction calls here.
    /// </summary>
    protected override IEnumerator IAttackMode_01() {


        boss.TriggerActionTip(false, 0, 1.5f);
        // Crosses sides: a flipped boss turns back and goes to x = -12, otherwise it flips and
        // goes to x = 12. Move returns the wait used here.
        if (boss.isFaceFlip) {
            boss.FlipFace(false, false);
            yield return new WaitForSeconds(Move(standPosLeft, 0.1f, true));

        } else {
            boss.FlipFace(true, false);
            yield return new WaitForSeconds(Move(standPosRight, 0.1f, true));
        }

        if (MyGame.difficultyValue >= 2) {
            StartCoroutine(ISkillLockOn(2.25f, 0.1f, 6));
        } else {
            StartCoroutine(ISkillLockOn(2.25f, 0.2f, 4));
        }

        // 1.5 s after the lock-on starts the attack action is played. ISkillLockOn(2.25, …)
        // releases its markers at about 1.75 s, so the animation leads the shot.
        yield return new WaitForSeconds(1.5f);
        boss.DoAction(2f);
        yield return new WaitForSeconds(1.25f);

        boss.TriggerActionTip(false, 0, 1.5f);
        if (MyGame.difficultyValue >= 2) {
            StartCoroutine(ISkillLockOn(2.25f, 0.1f, 6));
        } else {
            StartCoroutine(ISkillLockOn(2.25f, 0.2f, 4));
        }

        yield return new WaitForSeconds(1.5f);
        boss.DoAction(2f);
        yield return new WaitForSeconds(1.25f);

        boss.TriggerActionTip(false, 0, 1f);
        if (MyGame.difficultyValue >= 2) {
            StartCoroutine(ISkillLockOn(2.25f, 0.1f, 8));
        } else {
            StartCoroutine(ISkillLockOn(2.25f, 0.1f, 5));
        }

        yield return new WaitForSeconds(2f);
        boss.DoAction(2f);
        yield return new WaitForSeconds(1f);
        // Ends the action after the last round; the 2.5 s wait below lets the last lasers finish
        // before the flag is released.
        boss.EndAction(1f);

        yield return new WaitForSeconds(2.5f);

        boss.isLockNewAction = false;

        yield return null;
    }


    /// <summary>
    /// Sweeping laser mode. Its side and sweep direction come from the face flag, and its colour
    /// sequence comes from currentArgs[0], cast to int and handled for the values 0 to 3. It
    /// finishes with one lock-on round.
    /// </summary>
    protected override IEnumerator IAttackMode_02() {


        boss.TriggerActionTip(false, 0, 1f);

        float scanAngle = 225;
        int scanFlip = 0;

        // A flipped boss goes left and sweeps from 225° with flip 0; otherwise it goes right and
        // sweeps from 135° with flip 1. The same angle and flip are reused by every shot below.
        if (boss.isFaceFlip) {
            scanAngle = 225;
            scanFlip = 0;
            boss.FlipFace(false, false);
            yield return new WaitForSeconds(Move(standPosLeft, 0.1f, true));

        } else {
            scanAngle = 135;
            scanFlip = 1;
            boss.FlipFace(true, false);
            yield return new WaitForSeconds(Move(standPosRight, 0.1f, true));
        }

        yield return new WaitForSeconds(1f);

        // The first call uses the laser bomber with no bullet key. The following calls use
        // mBomberNone with a coloured laser bullet on the same angle, so each sweep repeats the
        // first one.
        m.FireAdvanced(mBomberArchonLaser, "Advance", null, boss.firePos[0].position, scanAngle, 1, 0, 0, 3.5f, 0, scanFlip);
        yield return new WaitForSeconds(0.6f);

        // Each case sets the colour order and the gaps between sweeps. Case 3 fires only three
        // sweeps 2.5 s apart, while case 0 fires seven sweeps mostly 0.6 s apart.
        switch ((int)currentArgs[0]) {
            case 0:
                m.FireAdvanced(mBomberNone, "Advance", bulletArchonLaserBlue, boss.firePos[0].position, scanAngle, 1, 0, 0, 3.5f, 0, scanFlip);
                yield return new WaitForSeconds(0.6f);
                m.FireAdvanced(mBomberNone, "Advance", bulletArchonLaserBlue, boss.firePos[0].position, scanAngle, 1, 0, 0, 3.5f, 0, scanFlip);
                yield return new WaitForSeconds(0.6f);
                m.FireAdvanced(mBomberNone, "Advance", bulletArchonLaser, boss.firePos[0].position, scanAngle, 1, 0, 0, 3.5f, 0, scanFlip);
                yield return new WaitForSeconds(0.6f);
                m.FireAdvanced(mBomberNone, "Advance", bulletArchonLaserBlue, boss.firePos[0].position, scanAngle, 1, 0, 0, 3.5f, 0, scanFlip);
                yield return new WaitForSeconds(0.6f);
                m.FireAdvanced(mBomberNone, "Advance", bulletArchonLaserBlue, boss.firePos[0].position, scanAngle, 1, 0, 0, 3.5f, 0, scanFlip);
                yield return new WaitForSeconds(0.6f);
                m.FireAdvanced(mBomberNone, "Advance", bulletArchonLaserWhite, boss.firePos[0].position, scanAngle, 1, 0, 0, 3.5f, 0, scanFlip);
                yield return new WaitForSeconds(1f);
                m.FireAdvanced(mBomberNone, "Advance", bulletArchonLaser, boss.firePos[0].position, scanAngle, 1, 0, 0, 3.5f, 0, scanFlip);
                break;
            case 1:
                m.FireAdvanced(mBomberNone, "Advance", bulletArchonLaser, boss.firePos[0].position, scanAngle, 1, 0, 0, 3.5f, 0, scanFlip);
                yield return new WaitForSeconds(1f);
                m.FireAdvanced(mBomberNone, "Advance", bulletArchonLaserBlue, boss.firePos[0].position, scanAngle, 1, 0, 0, 3.5f, 0, scanFlip);
                yield return new WaitForSeconds(0.75f);
                m.FireAdvanced(mBomberNone, "Advance", bulletArchonLaserWhite, boss.firePos[0].position, scanAngle, 1, 0, 0, 3.5f, 0, scanFlip);
                yield return new WaitForSeconds(0.75f);
                m.FireAdvanced(mBomberNone, "Advance", bulletArchonLaserBlue, boss.firePos[0].position, scanAngle, 1, 0, 0, 3.5f, 0, scanFlip);
                yield return new WaitForSeconds(1f);
                m.FireAdvanced(mBomberNone, "Advance", bulletArchonLaser, boss.firePos[0].position, scanAngle, 1, 0, 0, 3.5f, 0, scanFlip);
                break;
            case 2:
                m.FireAdvanced(mBomberNone, "Advance", bulletArchonLaserBlue, boss.firePos[0].position, scanAngle, 1, 0, 0, 3.5f, 0, scanFlip);
                yield return new WaitForSeconds(1f);
                m.FireAdvanced(mBomberNone, "Advance", bulletArchonLaserBlue, boss.firePos[0].position, scanAngle, 1, 0, 0, 3.5f, 0, scanFlip);
                yield return new WaitForSeconds(1f);
                m.FireAdvanced(mBomberNone, "Advance", bulletArchonLaserWhite, boss.firePos[0].position, scanAngle, 1, 0, 0, 3.5f, 0, scanFlip);
                yield return new WaitForSeconds(1f);
                m.FireAdvanced(mBomberNone, "Advance", bulletArchonLaser, boss.firePos[0].position, scanAngle, 1, 0, 0, 3.5f, 0, scanFlip);
                yield return new WaitForSeconds(1f);
                m.FireAdvanced(mBomberNone, "Advance", bulletArchonLaserBlue, boss.firePos[0].position, scanAngle, 1, 0, 0, 3.5f, 0, scanFlip);
                break;
            case 3:
                m.FireAdvanced(mBomberNone, "Advance", bulletArchonLaser, boss.firePos[0].position, scanAngle, 1, 0, 0, 3.5f, 0, scanFlip);
                yield return new WaitForSeconds(2.5f);
                m.FireAdvanced(mBomberNone, "Advance", bulletArchonLaserBlue, boss.firePos[0].position, scanAngle, 1, 0, 0, 3.5f, 0, scanFlip);
                yield return new WaitForSeconds(2.5f);
                m.FireAdvanced(mBomberNone, "Advance", bulletArchonLaser, boss.firePos[0].position, scanAngle, 1, 0, 0, 3.5f, 0, scanFlip);
                break;
        }

        yield return new WaitForSeconds(2.5f);

        // Same lock-on settings as the first two rounds of mode 01.
        if (MyGame.difficultyValue >= 2) {
            StartCoroutine(ISkillLockOn(2.25f, 0.1f, 6));
        } else {
            StartCoroutine(ISkillLockOn(2.25f, 0.2f, 4));
        }

        yield return new WaitForSeconds(1.5f);

        boss.DoAction(1.5f);
        yield return new WaitForSeconds(1f);
        boss.EndAction(1f);

        boss.isLockNewAction = false;

        yield return null;
    }


    /// <summary>
    /// Rock puzzle mode. currentArgs[0] is read as talkId. currentArgs[1] of 1 breaks the other
    /// rocks, 2 breaks them and plays dialogue, and any other value does neither. Four rocks are
    /// spawned with shuffled names. The rune effect shows which one is kept, and lightning then
    /// falls around or on the rock positions.
    /// </summary>
    protected override IEnumerator IAttackMode_03() {
        int talkId = (int)currentArgs[0];
        bool isBlasting = currentArgs[1] == 1 || currentArgs[1] == 2;
        bool isTalk = currentArgs[1] == 2;

        yield return new WaitForSeconds(Move(new Vector2(0, 3), 0.1f, true));
        boss.FaceToStand(true);



        // Re-enables automatic energy at heart ± 3 only when it is not already active. When isTalk
        // is set it is then switched off for the dialogue.
        if (!boss.CheckAutoEnergyActive()) {
            Vector2[] newArray = new Vector2[4];
            for (int i = 0; i < standPosCornerPlus.Length; i++) {
                newArray[i] = boss.heartPos + standPosCornerPlus02[i];
            }
            boss.ForceChange(true, newArray);
            boss.AutoCreateEnergySetting(true, 1, -1, 0.1f, 0.1f, 0.9f, 0.9f, newArray, null);
        }
        if (isTalk) {
            boss.AutoCreateEnergySetting(false, 1, -1, 0.1f, 0.1f, 0.9f, 0.9f, null, null);
        }
        // Picks the marked rock by name index 0..3; Unity's integer Random.Range excludes its
        // upper bound.
        int rollMark = Random.Range(0, 4);

        boss.AnimCustomTrigger("t_preCast", 2f);
        yield return new WaitForSeconds(1f);
        Vector2[] rockPos = new Vector2[]
        {
new Vector2(-12,-2),
new Vector2(-5,-5.5f),
new Vector2(5,-5.5f),
new Vector2(12,-2),

        };
        // Rocks are placed in shuffled order at the fixed positions. The loop records the slot
        // where the marked name landed, so rockPos[shuffledMarkIndex] is where the kept rock
        // stands.
        string[] vNameArray = m.ShuffleStringList(ebbBossArhonRock);
        int shuffledMarkIndex = 0;
        for (int i = 0; i < rockPos.Length; i++) {
            if (ebbBossArhonRock[rollMark] == vNameArray[i]) {
                shuffledMarkIndex = i;
            }

            rocks.Add(MyGame.m.toolLoadMusicLevel.CreateEnity(vNameArray[i], rockPos[i], null) as EnityBlockBullet);
        }

        // Shows the rune for the marked rock; effectRuneRock uses the unshuffled index, so the
        // rune matches the rock's name rather than its slot.
        StartCoroutine(ISkillRuneTip(rollMark));

        yield return new WaitForSeconds(1f);

        List<Bomber> bombers = new List<Bomber>();
        // Builds 36 angles 10° apart; rotateMode 1 shifts them by 5°, for example 5, 15, …, 355
        // instead of 0, 10, …, 350.
        var angleArray = new int[36];
        var rotateMode = Random.Range(0, 2);
        for (int i = 0; i < 36; i++) {
            var angle = i * 10 + 5 * rotateMode;
            angleArray[i] = angle;
        }
        int index = 0;
        foreach (var i in angleArray) {
            var vPos = Vector2.zero;
            // Alternates the marker radius between 1 and 2 so neighbouring markers are staggered.
            if (index % 2 == 0) {
                vPos = boss.heartPos + AngleTool.Angle2dir(i) * 1;
            } else {
                vPos = boss.heartPos + AngleTool.Angle2dir(i) * 2;
            }
            bombers.Add(m.FireAdvanced(mBomberBossArchonReadyShoot, "Advance", "", vPos, i, 1, 10) as Bomber);
            index++;

            boss.FaceToStand(true);
        }

        if (isTalk) {
            StartCoroutine(ISkillRuneTip(rollMark));
            MyGame.m.stand.StopAndWatchDrama(true, false);
            boss.FaceToStand(true);
            var talkArray = boss.contentDic[BossBehStoryID.inBattleContent01].ToArray();
            MyGame.m.uiBattleMessage.ActivateLineTrack(talkArray, false);
            while (MyGame.m.uiBattleMessage.CheckLineTrackIsRuning()) {
                yield return MyHash.waitMiniSce;
            }
        }


        // Breaks every rock except the one in the marked slot. The kept rock stays in the list and
        // is removed later together with the rest.
        if (isBlasting) {
            yield return new WaitForSeconds(0.5f);
            ShakeManager.SamuraiSlash();
            //打碎石頭
            for (int i = 0; i < rocks.Count; i++) {
                if (i != shuffledMarkIndex) {
                    rocks[i].Dead();
                }
            }
        }



        //如果對話開啟打碎石頭後進行對話
        if (isTalk) {
            StartCoroutine(ISkillRuneTip(rollMark));

            var talkArray = boss.contentDic[BossBehStoryID.inBattleContent02].ToArray();
            MyGame.m.uiBattleMessage.ActivateLineTrack(talkArray, false);
            while (MyGame.m.uiBattleMessage.CheckLineTrackIsRuning()) {
                yield return MyHash.waitMiniSce;
            }
            //解除對話
            MyGame.m.stand.StopAndWatchDrama(false, false);

            StartCoroutine(ISkillRuneTip(rollMark));

            yield return new WaitForSeconds(1.75f);
        }
        yield return new WaitForSeconds(0.7f);


        //解除對話，開始炸彈
        StartCoroutine(ISkillRuneTip(rollMark));
        // Both branches play the same release trigger; blasting only adds a 0.5 s lead before it.
        if (isBlasting) {
            yield return new WaitForSeconds(0.5f);
            boss.AnimCustomTrigger("t_preRelese", 2f);
        } else {
            boss.AnimCustomTrigger("t_preRelese", 2f);
        }

        // The 36 charge markers are removed just before the two rings go out.
        foreach (var i in bombers) {
            i.Dead();
        }

        // Two rings of 36 bullets from the heart at start angles 0 and 5, one right after the
        // other.
        m.FireAdvanced(mBomberNone, "Advance", bulletBossArchon, boss.heartPos, 0, 36, 10, 20, 6);
        m.FireAdvanced(mBomberNone, "Advance", bulletBossArchon, boss.heartPos, 5, 36, 10, 20, 6);
        ShakeManager.SamuraiSlash();

        yield return new WaitForSeconds(1.5f);
        boss.AnimCustomTrigger("t_endRelese", 1f);


        if (isBlasting) {
            // With blasting, the first bolt falls on the kept rock's x and the rest fan out from
            // it.
            m.FireAdvanced(mBomberLightning, "Advance", null, new Vector2(rockPos[shuffledMarkIndex].x, 8), 270, 1, 0, 90, 1, 2, 1);
            yield return new WaitForSeconds(0.33f);

            // One time in three the pairs land at x ± 4, ± 12 and ± 20; otherwise at x ± 4, ± 8
            // and ± 12. The third pair (i = 2) is always the blue bolt.
            if (Random.Range(0, 3) == 0) {
                for (int i = 0; i < 3; i++) {
                    if (i == 2) {
                        m.FireAdvanced(mBomberLightningBlue, "Advance", null, new Vector2(rockPos[shuffledMarkIndex].x + 4 * (i * 2 + 1), 8), 270, 1, 0, 90, 1, 2, (i) % 2);
                        m.FireAdvanced(mBomberLightningBlue, "Advance", null, new Vector2(rockPos[shuffledMarkIndex].x - 4 * (i * 2 + 1), 8), 270, 1, 0, 90, 1, 2, (i) % 2);
                    } else {
                        m.FireAdvanced(mBomberLightning, "Advance", null, new Vector2(rockPos[shuffledMarkIndex].x + 4 * (i * 2 + 1), 8), 270, 1, 0, 90, 1, 2, (i) % 2);
                        m.FireAdvanced(mBomberLightning, "Advance", null, new Vector2(rockPos[shuffledMarkIndex].x - 4 * (i * 2 + 1), 8), 270, 1, 0, 90, 1, 2, (i) % 2);
                    }
                    yield return new WaitForSeconds(0.33f);
                }
            } else {
                for (int i = 0; i < 3; i++) {
                    if (i == 2) {
                        m.FireAdvanced(mBomberLightningBlue, "Advance", null, new Vector2(rockPos[shuffledMarkIndex].x + 4 * (i + 1), 8), 270, 1, 0, 90, 1, 2, (i) % 2);
                        m.FireAdvanced(mBomberLightningBlue, "Advance", null, new Vector2(rockPos[shuffledMarkIndex].x - 4 * (i + 1), 8), 270, 1, 0, 90, 1, 2, (i) % 2);
                    } else {
                        m.FireAdvanced(mBomberLightning, "Advance", null, new Vector2(rockPos[shuffledMarkIndex].x + 4 * (i + 1), 8), 270, 1, 0, 90, 1, 2, (i) % 2);
                        m.FireAdvanced(mBomberLightning, "Advance", null, new Vector2(rockPos[shuffledMarkIndex].x - 4 * (i + 1), 8), 270, 1, 0, 90, 1, 2, (i) % 2);
                    }
                    yield return new WaitForSeconds(0.33f);
                }
            }

        } else {

            // Without blasting, one bolt falls on each rock position and a blue bolt falls at x =
            // 0.
            foreach (var i in rockPos) {
                m.FireAdvanced(mBomberLightning, "Advance", null, new Vector2(i.x, 8), 270, 1, 0, 90, 1, 2, 0);
            }
            m.FireAdvanced(mBomberLightningBlue, "Advance", null, new Vector2(0, 8), 270, 1, 0, 90, 1, 2, 0);

            yield return new WaitForSeconds(1);
        }





        // GoDead is called on every rock still held, skipping nulls, and the list is then cleared,
        // so OnBreaking finds nothing left from this mode.
        foreach (var i in rocks) {
            if (i != null) {
                i.GoDead();
            }
        }
        rocks.Clear();
        yield return new WaitForSeconds(2.5f);

        boss.isLockNewAction = false;

        yield return null;
    }
    /// <summary>
    /// Centre barrage mode. currentArgs[0] picks one of three bullet patterns. The boss moves above
    /// the centre, places energy at heart ± 1.5 and pushes the player upward while the pattern
    /// fires.
    /// </summary>
    protected override IEnumerator IAttackMode_04() {
        int mode = (int)currentArgs[0];
        boss.AutoCreateEnergySetting(false, 1, -1, 0.1f, 0.1f, 0.9f, 0.9f, null, null);
        yield return new WaitForSeconds(Move(standPosCenterTop, 0.1f, true));

        Vector2[] newArray = new Vector2[4];
        for (int i = 0; i < standPosCornerPlus.Length; i++) {
            newArray[i] = boss.heartPos + standPosCornerPlus[i];
        }

        boss.AnimCustomTrigger("t_preCast", 2f);

        yield return new WaitForSeconds(2);

        boss.ForceChange(true, newArray);
        boss.AutoCreateEnergySetting(true, 1, -1, 0.1f, 0.1f, 0.9f, 0.9f, newArray, null);


        boss.AnimCustomTrigger("t_preRelese", 2f);


        // Makes the player invulnerable for 1.5 s at the start of the 2.3 s push.
        MyGame.m.stand.InvincibleTrigger(1.5f, true);

        // PushPlayer(2.3, …) runs 23 knock steps toward (0,10) and spawns the roar 5 times at the
        // heart.
        StartCoroutine(PushPlayer(2.3f, new Vector2(0, 10), boss.heartPos));

        // Keeps a reference to the side marker so it can be killed once the pattern loop is done.
        Bomber tempBomber = m.FireAdvanced(mBomberBulletSideTip, "Advance", null, boss.heartPos, 0, 1, 0, 0, 0) as Bomber;


        // On hard, six pairs of blue columns close in from x = ±17 in steps of 3.4 every 1.1 s
        // after a 3 s delay. The last pair meets at x = 0.
        if (MyGame.difficultyValue >= 2) {
            StartCoroutine(SkillLightningDoor(6, 1.1f, 3));
        }



        switch (mode) {
            case 0:
                // Case 0: three rounds of five rings, each ring 18 bullets. The start angle steps
                // 0, 5, … 20 and then 0, -5, … -20, with 0.4 s between rings and 1 s between
                // rounds.
                for (int i = 0; i < 3; i++) {
                    for (int j = 0; j < 5; j++) {
                        m.FireAdvanced(mBomberNone, "Advance", bulletBossArchonNormal, boss.heartPos, j * 5, 18, 20, 4, 12);
                        yield return new WaitForSeconds(0.4f);
                    }
                    for (int j = 0; j < 5; j++) {
                        m.FireAdvanced(mBomberNone, "Advance", bulletBossArchonNormal, boss.heartPos, j * -5, 18, 20, 4, 12);
                        yield return new WaitForSeconds(0.4f);
                    }
                    yield return new WaitForSeconds(1);

                }
                break;
            case 1:
                // Case 1: ring angles climb in 3° steps inside each round and jump 18° per round,
                // giving 0..15, 18..33 and 36..51. The same is then repeated with negative angles.
                for (int i = 0; i < 3; i++) {
                    for (int j = 0; j < 6; j++) {
                        m.FireAdvanced(mBomberNone, "Advance", bulletBossArchonNormal, boss.heartPos, i * 18 + j * 3, 18, 20, 4, 12);
                        yield return new WaitForSeconds(0.25f);
                    }
                    yield return new WaitForSeconds(0.5f);
                }
                for (int i = 0; i < 3; i++) {
                    for (int j = 0; j < 6; j++) {
                        m.FireAdvanced(mBomberNone, "Advance", bulletBossArchonNormal, boss.heartPos, i * -18 + j * -3, 18, 20, 4, 12);
                        yield return new WaitForSeconds(0.25f);
                    }
                    yield return new WaitForSeconds(0.5f);
                }
                break;
            case 2:
                // Case 2: two sets of five 36-bullet rings at 0, 5, 10, 15, 20°, 0.6 s apart.
                for (int i = 0; i < 5; i++) {
                    m.FireAdvanced(mBomberNone, "Advance", bulletBossArchonNormal, boss.heartPos, 5 * i, 36, 10, 4, 12);
                    yield return new WaitForSeconds(0.6f);
                }
                yield return new WaitForSeconds(0.5f);
                for (int i = 0; i < 5; i++) {
                    m.FireAdvanced(mBomberNone, "Advance", bulletBossArchonNormal, boss.heartPos, 5 * i, 36, 10, 4, 12);
                    yield return new WaitForSeconds(0.6f);
                }
                break;
        }


        tempBomber.Dead();
        yield return new WaitForSeconds(1f);
        boss.AnimCustomTrigger("t_endRelese", 1f);

        yield return new WaitForSeconds(1f);

        boss.isLockNewAction = false;

        yield return null;
    }


    /// <summary>
    /// Drops blue bolts above the player's aimed x. The x is taken before a half-delay wait, so
    /// each bolt lands where the player was delay/2 seconds earlier.
    /// </summary>
    IEnumerator SkillLightningPush(int times, float delay, float startDelay) {
        yield return new WaitForSeconds(startDelay);
        for (int i = 0; i < times; i++) {
            var targetPos = new Vector2(m.AimPlayerPos(0, 0, -2.5f).x, 8);

            yield return new WaitForSeconds(delay * 0.5f);
            m.FireAdvanced(mBomberLightningBlue, "Advance", null, targetPos, 270, 1, 0, 90, 1, 2, i % 2);
            yield return new WaitForSeconds(delay * 0.5f);
        }
    }


    /// <summary>
    /// Fires pairs of blue columns from both edges inward: x = -17 + 3.4i and 17 - 3.4i. With 6
    /// steps the last pair meets at 0.
    /// </summary>
    IEnumerator SkillLightningDoor(int times, float delay, float startDelay) {
        yield return new WaitForSeconds(startDelay);
        for (int i = 0; i < times; i++) {
            m.FireAdvanced(mBomberLightningBlue, "Advance", null, new Vector2(-17 + i * 3.4f, 8), 270, 1, 0, 90, 1, 2, i % 2);
            m.FireAdvanced(mBomberLightningBlue, "Advance", null, new Vector2(17 - i * 3.4f, 8), 270, 1, 0, 90, 1, 2, i % 2);

            yield return new WaitForSeconds(delay);
        }
    }

    /// <summary>
    /// Same closing pattern as SkillLightningDoor, but blue and plain bolts alternate, with blue on
    /// even steps.
    /// </summary>
    IEnumerator SkillLightningDoorEX(int times, float delay, float startDelay) {
        yield return new WaitForSeconds(startDelay);
        for (int i = 0; i < times; i++) {
            string bullet = mBomberLightning;
            if (i % 2 == 0) {
                bullet = mBomberLightningBlue;
            }
            m.FireAdvanced(bullet, "Advance", null, new Vector2(-17 + i * 3.4f, 8), 270, 1, 0, 90, 1, 2, i % 2);
            m.FireAdvanced(bullet, "Advance", null, new Vector2(17 - i * 3.4f, 8), 270, 1, 0, 90, 1, 2, i % 2);

            yield return new WaitForSeconds(delay);
        }
    }

    /// <summary>
    /// Sends one column across from the left edge when isFace is true and from the right edge
    /// otherwise, 3.4 units per step.
    /// </summary>
    IEnumerator SkillLightningSideDoor(bool isFace, int times, float delay, float startDelay) {
        yield return new WaitForSeconds(startDelay);
        for (int i = 0; i < times; i++) {
            if (isFace) {
                m.FireAdvanced(mBomberLightningBlue, "Advance", null, new Vector2(-17 + i * 3.4f, 8), 270, 1, 0, 90, 1, 2, i % 2);
            } else {
                m.FireAdvanced(mBomberLightningBlue, "Advance", null, new Vector2(17 - i * 3.4f, 8), 270, 1, 0, 90, 1, 2, i % 2);
            }

            yield return new WaitForSeconds(delay);
        }
    }


    /// <summary>
    /// Knocks the player toward pos once per mini-step for ceil(durtion × 10) steps; for example 2
    /// gives 20 steps and 2.3 gives 23. The roar effect spawns on every fifth step, so 2 gives 4
    /// roars and 2.3 gives 5. The loop shake and isPushShaking bracket the whole push.
    /// </summary>
    IEnumerator PushPlayer(float durtion, Vector2 pos, Vector2 effectPos) {
        ShakeManager.LoopShakeSet(3, 10, 0.5f);
        ShakeManager.LoopShakeOn();
        isPushShaking = true;
        int times = Mathf.CeilToInt(durtion * 10);
        for (int i = 0; i < times; i++) {
            if (i % 5 == 0) {
                MyGame.m.toolLoadMusicLevel.CreateEnity(mEffectRoar, effectPos, null);
            }
            MyGame.m.stand.Knocked(pos, 0.45f);
            yield return MyHash.waitMiniSce;
        }
        isPushShaking = false;
        ShakeManager.LoopShakeOff();
    }

    /// <summary>
    /// Corner mode. The boss moves to a random corner other than the one it stands on, puts energy
    /// around that corner and pushes the player out past it. It then fires bomber fans from the
    /// heart and starts one laser sweep from ISkillLaser on the second round.
    /// </summary>
    protected override IEnumerator IAttackMode_05() {

        boss.AutoCreateEnergySetting(false, 1, -1, 0.1f, 0.1f, 0.9f, 0.9f, null, null);
        int mode = (int)currentArgs[0];
        int laserRoll = Random.Range(0, 3);
        Vector2 standPos = boss.heartPos;
        int roll = 0;

        // Rerolls until the chosen corner differs from the boss's current position. If the boss
        // stands at none of them, the first roll is kept.
        do {
            roll = Random.Range(0, 4);
            standPos = standPosCorners[roll];
        } while (standPos == (Vector2)boss.transform.position);
        yield return new WaitForSeconds(Move(standPos, 0.1f, true));

        Vector2[] newArray = new Vector2[4];
        for (int i = 0; i < standPosCornerPlus.Length; i++) {
            // The energy points come from the chosen corner, not the heart. For example, corner
            // (-12,6) gives (-13.5,7.5), (-10.5,4.5), (-10.5,7.5) and (-13.5,4.5).
            newArray[i] = standPosCorners[roll] + standPosCornerPlus[i];
        }


        boss.FaceToTarget(Vector2.zero, true);
        boss.AnimCustomTrigger("t_preCast", 2f);

        yield return new WaitForSeconds(1.25f);
        boss.ForceChange(true, newArray);
        boss.AutoCreateEnergySetting(true, 1, -1, 0.1f, 0.1f, 0.9f, 0.9f, newArray, null);


        // standPos is reused to hold the paired push target beyond the same corner.
        standPos = standKnockCenter[roll];

        boss.AnimCustomTrigger("t_preRelese", 2f);


        MyGame.m.stand.InvincibleTrigger(1.5f, true);

        StartCoroutine(PushPlayer(2, standPos, boss.heartPos));

        Bomber tempBomber = m.FireAdvanced(mBomberBulletSideTip, "Advance", null, boss.heartPos, 0, 1, 0, 0, 0) as Bomber;

        // Twelve blue columns cross from the side given by the face flag, one every 0.8 s after 3
        // s, which keeps going after the fan loop below has ended.
        StartCoroutine(SkillLightningSideDoor(boss.isFaceFlip, 12, 0.8f, 3));


        // Case 0: nine rounds 1 s apart, five fans 72° apart around the circle, rotated by 0, 24
        // or 48°. Case 1: twelve rounds 0.75 s apart, nine fans 40° apart, rotated by 0 or 20°.
        // Case 2: six rounds 1.5 s apart with wider 50° fans. Fan direction reverses on odd
        // rounds.
        switch (mode) {
            case 0:
                for (int i = 0; i < 9; i++) {
                    for (int j = 0; j < 5; j++) {
                        StartCoroutine(IBomberFan(boss.heartPos, 1, 8, i % 3 * 24 + j * 72, 30, 0.05f, i % 2 == 1));
                    }
                    yield return new WaitForSeconds(1);
                    if (i == 1) {
                        StartCoroutine(ISkillLaser(laserRoll));
                    }
                }
                break;
            case 1:
                for (int i = 0; i < 12; i++) {
                    for (int j = 0; j < 9; j++) {
                        StartCoroutine(IBomberFan(boss.heartPos, 1, 5, i % 2 * 20 + j * 40, 20, 0.05f, i % 2 == 1));
                    }
                    yield return new WaitForSeconds(0.75f);
                    if (i == 1) {
                        StartCoroutine(ISkillLaser(laserRoll));
                    }
                }
                break;
            case 2:
                for (int i = 0; i < 6; i++) {
                    for (int j = 0; j < 5; j++) {
                        StartCoroutine(IBomberFan(boss.heartPos, 1, 12, i % 3 * 24 + j * 72, 50, 0.05f, i % 2 == 1));
                    }
                    yield return new WaitForSeconds(1.5f);
                    if (i == 1) {
                        StartCoroutine(ISkillLaser(laserRoll));
                    }
                }
                break;
        }


        tempBomber.Dead();



        boss.AnimCustomTrigger("t_endRelese", 1f);

        // The long 5 s wait covers the side columns and the laser that are still running.
        yield return new WaitForSeconds(5f);

        boss.isLockNewAction = false;

        yield return null;

    }

    /// <summary>
    /// Lightning and laser mode. Nine columns sweep across from one side and one of them is blue.
    /// Twin lasers follow from firePos[1], then a bolt pattern centred on the boss, plus on hard a
    /// closing lightning door.
    /// </summary>
    protected override IEnumerator IAttackMode_06() {
        boss.TriggerActionTip(false, 0, 1f);
        if (boss.isFaceFlip) {
            boss.FlipFace(false, false);
            yield return new WaitForSeconds(Move(lightningPosLeft, 0.1f, true));
        } else {
            boss.FlipFace(true, false);
            yield return new WaitForSeconds(Move(lightningPosRight, 0.1f, true));
        }



        yield return new WaitForSeconds(1);

        StartCoroutine(IDelayDoAction(0.5f));

        // Columns start at x = -16.5 and step +4, or at 16.5 and step -4 when flipped, covering
        // -16.5 to 15.5 or the mirror of that.
        float startX = -16.5f;
        float addX = 4;
        if (boss.isFaceFlip) {
            startX = 16.5f;
            addX = -4;
        }

        // The blue column is one of indexes 4..7, so it never falls among the first four columns
        // of the sweep.
        int lightningRoll = Random.Range(4, 8);

        for (int i = 0; i < 9; i++) {
            if (i == lightningRoll) {
                m.FireAdvanced(mBomberLightningBlue, "Advance", null, new Vector2(startX + i * addX, 8), 270, 1, 0, 90, 1, 2, i % 2);
            } else {
                m.FireAdvanced(mBomberLightning, "Advance", null, new Vector2(startX + i * addX, 8), 270, 1, 0, 90, 1, 2, i % 2);
            }


            yield return new WaitForSeconds(0.25f);
        }

        yield return new WaitForSeconds(1);

        boss.EndAction(1f);
        yield return new WaitForSeconds(1);



        boss.AnimCustomTrigger("t_preCast", 2f);

        yield return new WaitForSeconds(1);

        int mode = Random.Range(0, 3);

        // Two lasers start at 270° with flip 0 and 105° with flip 1 from the second fire point.
        // The follow-up pairs in the switch use 260° and 105°.
        m.FireAdvanced(mBomberArchonLaser, "Advance", null, boss.firePos[1].position, 270, 1, 0, 0, 3.5f, 0, 0);
        m.FireAdvanced(mBomberArchonLaser, "Advance", null, boss.firePos[1].position, 105, 1, 0, 0, 3.5f, 0, 1);
        yield return new WaitForSeconds(0.6f);

        switch (mode) {
            case 0:
                m.FireAdvanced(mBomberNone, "Advance", bulletArchonLaserBlue, boss.firePos[1].position, 260, 1, 0, 0, 3.5f, 0, 0);
                m.FireAdvanced(mBomberNone, "Advance", bulletArchonLaserBlue, boss.firePos[1].position, 105, 1, 0, 0, 3.5f, 0, 1);
                yield return new WaitForSeconds(0.6f);
                m.FireAdvanced(mBomberNone, "Advance", bulletArchonLaserBlue, boss.firePos[1].position, 260, 1, 0, 0, 3.5f, 0, 0);
                m.FireAdvanced(mBomberNone, "Advance", bulletArchonLaserBlue, boss.firePos[1].position, 105, 1, 0, 0, 3.5f, 0, 1);
                break;
            case 1:
                m.FireAdvanced(mBomberNone, "Advance", bulletArchonLaser, boss.firePos[1].position, 260, 1, 0, 0, 3.5f, 0, 0);
                m.FireAdvanced(mBomberNone, "Advance", bulletArchonLaserBlue, boss.firePos[1].position, 105, 1, 0, 0, 3.5f, 0, 1);
                yield return new WaitForSeconds(0.6f);
                m.FireAdvanced(mBomberNone, "Advance", bulletArchonLaserBlue, boss.firePos[1].position, 260, 1, 0, 0, 3.5f, 0, 0);
                m.FireAdvanced(mBomberNone, "Advance", bulletArchonLaser, boss.firePos[1].position, 105, 1, 0, 0, 3.5f, 0, 1);
                break;
            case 2:
                m.FireAdvanced(mBomberNone, "Advance", bulletArchonLaserBlue, boss.firePos[1].position, 260, 1, 0, 0, 3.5f, 0, 0);
                m.FireAdvanced(mBomberNone, "Advance", bulletArchonLaserBlue, boss.firePos[1].position, 105, 1, 0, 0, 3.5f, 0, 1);
                yield return new WaitForSeconds(0.6f);
                m.FireAdvanced(mBomberNone, "Advance", bulletArchonLaser, boss.firePos[1].position, 260, 1, 0, 0, 3.5f, 0, 0);
                m.FireAdvanced(mBomberNone, "Advance", bulletArchonLaser, boss.firePos[1].position, 105, 1, 0, 0, 3.5f, 0, 1);
                break;
        }



        yield return new WaitForSeconds(3);


        // One bolt falls at the boss's x, then pairs 0.25 s apart at ±6, ±12 and ±18 from it.
        m.FireAdvanced(mBomberLightning, "Advance", null, new Vector2(boss.heartPos.x, 8), 270, 1, 0, 90, 1, 2, 1);
        yield return new WaitForSeconds(0.25f);
        for (int i = 0; i < 3; i++) {
            m.FireAdvanced(mBomberLightning, "Advance", null, new Vector2(boss.heartPos.x + (i + 1) * 6, 8), 270, 1, 0, 90, 1, 2, i % 2);
            m.FireAdvanced(mBomberLightning, "Advance", null, new Vector2(boss.heartPos.x - (i + 1) * 6, 8), 270, 1, 0, 90, 1, 2, i % 2);
            yield return new WaitForSeconds(0.25f);
        }




        boss.AnimCustomTrigger("t_preRelese", 2f);

        yield return new WaitForSeconds(1);
        // On hard, an alternating-colour door of six steps 0.25 s apart starts after one extra
        // second, and the mode waits one more second before ending the release.
        if (MyGame.difficultyValue >= 2) {
            yield return new WaitForSeconds(1);
            StartCoroutine(SkillLightningDoorEX(6, 0.25f, 0));
            yield return new WaitForSeconds(1);
        }

        boss.AnimCustomTrigger("t_endRelese", 1f);


        yield return new WaitForSeconds(1);

        boss.isLockNewAction = false;
        yield return null;

    }

    /// <summary>
    /// Only re-enables automatic energy creation, passing no points, and releases the flag at once.
    /// </summary>
    protected override IEnumerator IAttackMode_07() {
        boss.AutoCreateEnergySetting(true, 1, -1, 0.1f, 0.1f, 0.9f, 0.9f, null, null);

        boss.isLockNewAction = false;


        yield return null;

    }

    /// <summary>
    /// Plays the third in-battle dialogue with automatic energy switched off, then switches it back
    /// on once the track stops running.
    /// </summary>
    protected override IEnumerator IAttackMode_08() {
        boss.AutoCreateEnergySetting(false, 1, -1, 0.1f, 0.1f, 0.9f, 0.9f, null, null);
        var talkArray = boss.contentDic[BossBehStoryID.inBattleContent03].ToArray();
        MyGame.m.uiBattleMessage.ActivateLineTrack(talkArray, true);
        while (MyGame.m.uiBattleMessage.CheckLineTrackIsRuning()) {
            yield return MyHash.waitMiniSce;
        }
        boss.AutoCreateEnergySetting(true, 1, -1, 0.1f, 0.1f, 0.9f, 0.9f, null, null);
        boss.isLockNewAction = false;


        yield return null;

    }

    /// <summary>
    /// Like mode 06, but with two lightning sweeps and a chasing phase. The blue column index is
    /// rolled once from 3..7 and reused in both sweeps.
    /// </summary>
    protected override IEnumerator IAttackMode_09() {
        boss.TriggerActionTip(false, 0, 1f);
        if (boss.isFaceFlip) {
            boss.FlipFace(false, false);
            yield return new WaitForSeconds(Move(lightningPosLeft, 0.1f, true));
        } else {
            boss.FlipFace(true, false);
            yield return new WaitForSeconds(Move(lightningPosRight, 0.1f, true));
        }



        yield return new WaitForSeconds(1);

        StartCoroutine(IDelayDoAction(0.5f));

        float startX = -16.5f;
        float addX = 4;
        if (boss.isFaceFlip) {
            startX = 16.5f;
            addX = -4;
        }

        int lightningRoll = Random.Range(3, 8);
        for (int k = 0; k < 2; k++) {
            for (int i = 0; i < 9; i++) {
                if (i == lightningRoll) {
                    m.FireAdvanced(mBomberLightningBlue, "Advance", null, new Vector2(startX + i * addX, 8), 270, 1, 0, 90, 1, 2, i % 2);
                } else {
                    m.FireAdvanced(mBomberLightning, "Advance", null, new Vector2(startX + i * addX, 8), 270, 1, 0, 90, 1, 2, i % 2);
                }


                yield return new WaitForSeconds(0.25f);
            }
            yield return new WaitForSeconds(1);
            // Negating both the step and the start makes the second sweep run back from the
            // opposite edge; for example -16.5 with +4 becomes 16.5 with -4.
            addX = -addX;
            startX = -startX;
        }


        boss.EndAction(1);
        yield return new WaitForSeconds(1);



        boss.AnimCustomTrigger("t_preCast", 2f);

        yield return new WaitForSeconds(1);

        // The boss chases the player's transform within the moveLB–moveRT band during the four
        // volleys below. StopAutoChase must follow, so the final bolts are aimed from a fixed x.
        ActiveAutoChase(MyGame.m.stand.transform, 8, moveLB, moveRT, 1, false);

        for (int k = 0; k < 4; k++) {
            // Each volley is either a centre bolt followed a mini-step later by bolts at ±6, or
            // one pair at ±3, chosen with even odds. The x is read from the moving boss each time.
            if (Random.Range(0, 2) == 1) {
                m.FireAdvanced(mBomberLightning, "Advance", null, new Vector2(boss.heartPos.x, 8), 270, 1, 0, 90, 1, 2, 1);
                yield return MyHash.waitMiniSce;
                m.FireAdvanced(mBomberLightning, "Advance", null, new Vector2(boss.heartPos.x + 6, 8), 270, 1, 0, 90, 1, 2, 1);
                m.FireAdvanced(mBomberLightning, "Advance", null, new Vector2(boss.heartPos.x - 6, 8), 270, 1, 0, 90, 1, 2, 1);
            } else {
                m.FireAdvanced(mBomberLightning, "Advance", null, new Vector2(boss.heartPos.x + 3, 8), 270, 1, 0, 90, 1, 2, 1);
                m.FireAdvanced(mBomberLightning, "Advance", null, new Vector2(boss.heartPos.x - 3, 8), 270, 1, 0, 90, 1, 2, 1);
            }
            yield return new WaitForSeconds(1.5f);
        }


        StopAutoChase();
        m.FireAdvanced(mBomberLightning, "Advance", null, new Vector2(boss.heartPos.x, 8), 270, 1, 0, 90, 1, 2, 1);
        yield return new WaitForSeconds(0.25f);
        for (int i = 0; i < 3; i++) {
            m.FireAdvanced(mBomberLightning, "Advance", null, new Vector2(boss.heartPos.x + (i + 1) * 6, 8), 270, 1, 0, 90, 1, 2, i % 2);
            m.FireAdvanced(mBomberLightning, "Advance", null, new Vector2(boss.heartPos.x - (i + 1) * 6, 8), 270, 1, 0, 90, 1, 2, i % 2);
            yield return new WaitForSeconds(0.25f);
        }




        boss.AnimCustomTrigger("t_preRelese", 2f);

        yield return new WaitForSeconds(1);
        if (MyGame.difficultyValue >= 2) {
            yield return new WaitForSeconds(1);
            StartCoroutine(SkillLightningDoorEX(6, 0.25f, 0));
            yield return new WaitForSeconds(1);
        }


        boss.AnimCustomTrigger("t_endRelese", 1f);



        yield return new WaitForSeconds(1);

        boss.isLockNewAction = false;
        yield return null;

    }

    /// <summary>
    /// Places one charge marker per angle at alternating radii 1 and 2 around the heart, 0.1 s
    /// apart. It then waits out the rest of shootReadyTime and fires one bullet from each marker
    /// along its angle. For example, 10 angles with shootReadyTime 2 wait 1 s more. The marker list
    /// and angleArray share indexes.
    /// </summary>
    IEnumerator ISkillFastShoot(int[] angleArray, float shootReadyTime) {
        List<Bomber> bombers = new List<Bomber>();
        float dealyTime = 0.1f;
        int index = 0;
        foreach (var i in angleArray) {
            var vPos = Vector2.zero;
            if (index % 2 == 0) {
                vPos = boss.heartPos + AngleTool.Angle2dir(i) * 1;
            } else {
                vPos = boss.heartPos + AngleTool.Angle2dir(i) * 2;
            }
            bombers.Add(m.FireAdvanced(mBomberBossArchonReadyShoot, "Advance", "", vPos, i) as Bomber);
            yield return new WaitForSeconds(dealyTime);
            index++;
        }

        yield return new WaitForSeconds(shootReadyTime - (dealyTime * angleArray.Length));

        for (int i = 0; i < angleArray.Length; i++) {
            m.FireAdvanced(mBomberNone, "Advance", bulletBossArchon, bombers[i].transform.position, angleArray[i], 1, 0, 20, 6);
        }
        foreach (var i in bombers) {
            i.Dead();
        }
    }


    /// <summary>
    /// Plays the attack action after a delay, so the sweeps in modes 06 and 09 start before the
    /// animation.
    /// </summary>
    IEnumerator IDelayDoAction(float delayTime) {
        yield return new WaitForSeconds(delayTime);
        boss.DoAction(2f);
    }

    /// <summary>
    /// Shows the marked rune three times, 0.75 s apart, at heart ± 7 horizontally. Mode 03 starts
    /// it several times, so pulses can overlap.
    /// </summary>
    IEnumerator ISkillRuneTip(int rollMark) {
        for (int i = 0; i < 3; i++) {
            MyGame.m.toolLoadMusicLevel.CreateEnity(effectRuneRock[rollMark], boss.heartPos + new Vector2(7, 0), null);
            MyGame.m.toolLoadMusicLevel.CreateEnity(effectRuneRock[rollMark], boss.heartPos + new Vector2(-7, 0), null);
            yield return new WaitForSeconds(0.75f);
        }
        yield return MyHash.waitMiniSce;
    }

    /// <summary>
    /// Fires wave shots across rangeAngle ending at startAngle, delayTime apart. With startAngle 0,
    /// range 30 and 8 waves, the forward order is -30, -26.25, … -3.75 and the reverse order is 0,
    /// -3.75, … -26.25, so the two directions cover slightly different ends.
    /// </summary>
    IEnumerator IBomberFan(Vector2 pos, int num, int wave, float startAngle, float rangeAngle, float delayTime = 0.05f, bool isReverse = false) {
        startAngle = startAngle - (rangeAngle);
        for (int i = 0; i < wave; i++) {
            float angle = 0;
            if (isReverse) {
                angle = startAngle + rangeAngle - i * (rangeAngle / wave);
            } else {
                angle = startAngle + i * (rangeAngle / wave);
            }

            m.FireAdvanced(mBomber, "Advance", bulletBossArchonNormal, pos, angle, num, 7.5f, 4, 12);
            yield return new WaitForSeconds(delayTime);
        }
    }


    /// <summary>
    /// Places two lock-on markers per wave, waiting waveDelay after each. The remaining time is
    /// delayBoomTime - 2·waveDelay·wave - 0.5; for 2.25, 0.1 and 6 that is 0.55 s. Each marker is
    /// then released, and 0.5 s later a laser fires from firePos[0] toward it before the marker is
    /// removed.
    /// </summary>
    IEnumerator ISkillLockOn(float delayBoomTime, float waveDelay, int wave) {
        List<Enity> enities = new List<Enity>();
        float rangeMin = 2;
        Vector2 aimPos = Vector2.zero;


        // The sign turns the arc direction: facing unflipped, the arc runs -90, -45, 0, 45 for 4
        // waves; flipped, it runs -90, -135, -180, -225.
        float isFaceLeft = 1;
        if (boss.isFaceFlip) {
            isFaceLeft = -1;
        } else {
            isFaceLeft = 1;
        }

        for (int i = 0; i < wave; i++) {
            // The arc radius is the current distance from the fire point to the player, so each
            // arc marker lands on the circle through the player before it is clamped to the level
            // box.
            float range = Vector2.Distance(boss.firePos[0].position, MyGame.m.stand.transform.position);
            // 180 / wave is integer division: 4 waves gives 45°, 5 gives 36°, 6 gives 30° and 8
            // gives 22°.
            var outterOval = AngleTool.Angle2dir(-90 + isFaceLeft * i * (180 / wave));
            aimPos = (Vector2)boss.firePos[0].position + range * outterOval;
            aimPos = AngleTool.FilterCustomOutline(aimPos, levelLB, levelRT);
            enities.Add(m.FireAdvanced(mBomberLockOn, "Advance", "", aimPos));
            yield return new WaitForSeconds(waveDelay);
            // The second marker aims at the player for even waves and the last wave. The closer
            // 2.5 aim only happens when wave - 2 is odd, for example wave 3 of 5. The remaining
            // waves fall at a random point within 2 units of the player.
            if (i % 2 == 0 || i == wave - 1) {
                aimPos = m.AimPlayerPos(100, 7, -2.5f);
            } else if (i == wave - 2) {
                aimPos = m.AimPlayerPos(100, 2.5f, -2.5f);
            } else {
                aimPos = AngleTool.GetRandomCircleRangePos(rangeMin, MyGame.m.stand.transform.position);
            }
            enities.Add(m.FireAdvanced(mBomberLockOn, "Advance", "", aimPos));
            yield return new WaitForSeconds(waveDelay);
        }

        yield return new WaitForSeconds(delayBoomTime - (waveDelay * 2) * wave - 0.5f);
        foreach (var i in enities) {
            m.FireAdvanced(mBomberLockOnRelese, "Advance", bulletLockOn, i.transform.position, 0, 1, 0, 0, 0.5f);
        }
        yield return new WaitForSeconds(0.5f);
        ShakeManager.OneShotNew();
        foreach (var i in enities) {
            // The laser angle is the direction from the fire point to each marker's current
            // position, so markers that move before release change the shot.
            var angle = AngleTool.dir2DtoAngleZFlip(((Vector2)((i.transform.position) - boss.firePos[0].position)).normalized);
            m.FireAdvanced(mBomberNone, "Advance", bulletArchonLaserNoRotate, boss.firePos[0].position, angle, 1, 0, 0, 0.5f);
            i.Dead();
        }
    }



    /// <summary>
    /// Fires one laser sweep from firePos[0] after turning toward the player. A flipped face sweeps
    /// from 135° with flip 1, otherwise from 225° with flip 0. Mode 0..2 chooses the colours of the
    /// two follow-up sweeps, fired 1 s apart.
    /// </summary>
    IEnumerator ISkillLaser(int mode) {
        float scanAngle = 225;
        int scanFlip = 0;
        boss.FaceToStand(true);
        if (boss.isFaceFlip) {
            scanAngle = 135;
            scanFlip = 1;

        } else {
            scanAngle = 225;
            scanFlip = 0;
        }
        m.FireAdvanced(mBomberArchonLaser, "Advance", null, boss.firePos[0].position, scanAngle, 1, 0, 0, 3.5f, 0, scanFlip);
        yield return new WaitForSeconds(0.6f);

        switch (mode) {
            case 0:
                m.FireAdvanced(mBomberNone, "Advance", bulletArchonLaserBlue, boss.firePos[0].position, scanAngle, 1, 0, 0, 3.5f, 0, scanFlip);
                yield return new WaitForSeconds(1);
                m.FireAdvanced(mBomberNone, "Advance", bulletArchonLaserBlue, boss.firePos[0].position, scanAngle, 1, 0, 0, 3.5f, 0, scanFlip);
                break;
            case 1:
                m.FireAdvanced(mBomberNone, "Advance", bulletArchonLaserBlue, boss.firePos[0].position, scanAngle, 1, 0, 0, 3.5f, 0, scanFlip);
                yield return new WaitForSeconds(1);
                m.FireAdvanced(mBomberNone, "Advance", bulletArchonLaserWhite, boss.firePos[0].position, scanAngle, 1, 0, 0, 3.5f, 0, scanFlip);
                break;
            case 2:
                m.FireAdvanced(mBomberNone, "Advance", bulletArchonLaserWhite, boss.firePos[0].position, scanAngle, 1, 0, 0, 3.5f, 0, scanFlip);
                yield return new WaitForSeconds(1);
                m.FireAdvanced(mBomberNone, "Advance", bulletArchonLaserWhite, boss.firePos[0].position, scanAngle, 1, 0, 0, 3.5f, 0, scanFlip);
                break;
        }
    }
}
