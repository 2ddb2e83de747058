/*
 * Runs a boss fight as Unity coroutines. The base class starts one IAttackMode_ routine per
 * action; each routine moves the boss with Chase, RunAway or MoveTo and waits on the returned or
 * fixed times. It then starts helper skill coroutines that spawn projectiles through
 * m.FireAdvanced, and ends by clearing boss.isLockNewAction so another action can be chosen.
 * Summoned minions are kept in the bombers list so ISkillSummonCancel can kill them later, and ivy
 * pieces are cleared through ivyBommbers. Looping camera shake is switched on and off by several
 * routines and forced off in OnBreaking. SetBehavie must run before any routine, because most of
 * them read the boss field it sets.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// One behaviour object serves one boss: it implements IBossBehavie and takes its per-mode hooks
/// from BossBehavie, which the IAttackMode_ overrides below fill in.
/// </summary>
public class BossOstrichPiranha : BossBehavie, IBossBehavie {

	/// <summary>
	/// World height of the floor line used for every ground position, landing checks and the ivy
	/// depth offsets; skyY is the height the boss rises to before its airborne casts.
	/// </summary>
	private const float groundY = -6.0f;
	private const float skyY = -2.0f;

    /// <summary>
    /// Prefab keys handed to m.FireAdvanced; they are looked up by string, so a rename here must
    /// match the spawner's entries.
    /// </summary>
    private const string mEffectWaveBlueTip = "mEffectWaveBlueTip";
    private const string mBomberIvy = "mBomberIvy";
    private const string mBomberIvyTypeB = "mBomberIvyTypeB";
    private const string mBomberIvyTypeC = "mBomberIvyTypeC";
    private const string mBomberIvyTypeBR = "mBomberIvyTypeBR";
    private const string mBomberIvyTypeCR = "mBomberIvyTypeCR";
    private const string mBomberIvyTypeA = "mBomberIvyTypeA";
    private const string mBomberIvyTypeAR = "mBomberIvyTypeAR";
    private const string mBomberMinionPiranhaRecycle = "mBomberMinionPiranhaRecycle";
    private const string mBomberBigBulletCurveBigR = "mBomberBigBulletCurveBigR";
    private const string mBomberBigBulletCurveMidR = "mBomberBigBulletCurveMidR";
    private const string mBomberDoubleHeadPiranha = "mBomberDoubleHeadPiranha";
    private const string mBomberDoubleHeadPiranhaCanKill = "mBomberDoubleHeadPiranhaCanKill";
    private const string mBomberIvyAttack = "mBomberIvyAttack";
    private const string mBomberIvySeed = "mBomberIvySeed";

    /// <summary>
    /// Entry and reset spot for the boss, on the ground line at x 11.5; used by the opening scene
    /// and by the continue-battle path for process 3.
    /// </summary>
    Vector2 bossStartPos = new Vector2(11.5f, -6.0f);

    /// <summary>
    /// Minions from the horizontal summon waves; filled by ISkillSummonHorizonMinion and
    /// ISkillSummonHorizonMinionTypeB and emptied only by ISkillSummonCancel.
    /// </summary>
    List<Bomber> bombers = new List<Bomber>();

    /// <summary>
    /// Point set passed to AutoCreateEnergySetting in the first phase; it holds one more entry than
    /// allowArray02, the centre point (0, 0).
    /// </summary>
    Vector2[] allowArray01 = new Vector2[7] {
        new Vector2(-5f, 7f),
        new Vector2(5f, 7f),
        new Vector2(0f, 0f),
        new Vector2(-10f, 7f),
        new Vector2(-10f, 0f),
        new Vector2(10f, 0f),
        new Vector2(10f, 7f)
    };

    /// <summary>
    /// Same points as allowArray01 without the centre (0, 0); used from IAttackMode_12 onward when
    /// the boss sits hidden at the origin.
    /// </summary>
    Vector2[] allowArray02 = new Vector2[6] {
        new Vector2(-5f, 7f),
        new Vector2(5f, 7f),
        new Vector2(-10f, 7f),
        new Vector2(-10f, 0f),
        new Vector2(10f, 0f),
        new Vector2(10f, 7f)
    };

    /// <summary>
    /// Binds this behaviour to its BossMain and returns itself, so the caller can keep the
    /// interface reference in one step; call this before any attack mode runs, since they read
    /// boss.
    /// </summary>
    public IBossBehavie SetBehavie(BossMain bossMain) {
        boss = bossMain;
        return this;
    }

    public void CustomUpdate() {
    }

    /// <summary>
    /// Looping shake has to be stopped before the base break logic runs, because IAttackMode_12
    /// turns it on and never turns it off, and ICastPerformance can still be mid-cast.
    /// </summary>
    public override void OnBreaking() {
        ShakeManager.LoopShakeOff();
        base.OnBreaking();
    }

    /// <summary>
    /// Eleven ground stops 2 units apart from x 10 down to x -10, all at groundY; handed to Chase
    /// when the boss should stay inside the inner arena.
    /// </summary>
    Vector2[] movePosGround = new Vector2[] {
        new Vector2(10.0f, groundY),
        new Vector2(8.0f, groundY),
        new Vector2(6.0f, groundY),
        new Vector2(4.0f, groundY),
        new Vector2(2.0f, groundY),
        new Vector2(0.0f, groundY),
        new Vector2(-2.0f, groundY),
        new Vector2(-4.0f, groundY),
        new Vector2(-6.0f, groundY),
        new Vector2(-8.0f, groundY),
        new Vector2(-10.0f, groundY)
    };

    /// <summary>
    /// Same stops as movePosGround plus the two outer edges at x 12.5 and -12.5, giving thirteen
    /// points; used by Chase and RunAway when the full width is allowed.
    /// </summary>
    Vector2[] movePosGroundFull = new Vector2[] {
        new Vector2(12.5f, groundY),
        new Vector2(10.0f, groundY),
        new Vector2(8.0f, groundY),
        new Vector2(6.0f, groundY),
        new Vector2(4.0f, groundY),
        new Vector2(2.0f, groundY),
        new Vector2(0.0f, groundY),
        new Vector2(-2.0f, groundY),
        new Vector2(-4.0f, groundY),
        new Vector2(-6.0f, groundY),
        new Vector2(-8.0f, groundY),
        new Vector2(-10.0f, groundY),
        new Vector2(-12.5f, groundY)
    };

    /// <summary>
    /// Ivy pieces to be removed by ISkillCancelIvy, which calls Dead on each live entry.
    /// </summary>
    List<Bomber> ivyBommbers = new List<Bomber>();

    /// <summary>
    /// Resumes a fight that was interrupted: process 3 walks the boss back to bossStartPos and
    /// restarts energy spawning with allowArray01. Process 0 does nothing extra, and any other
    /// value goes straight to unlocking.
    /// </summary>
    protected override IEnumerator IAttackMode_continueBattle() {
        int process = boss.currentProcess;
        if (process == 0) {
            
        }
        else if (process == 3) {
            // The action tip, the 3 s move and the 3 s wait are kept equal, so CancelAction fires
            // right as the move should end.
            boss.TriggerActionTip(true, 0);
            boss.MoveTo(bossStartPos, 3.0f, true, 1, true);
            yield return new WaitForSeconds(3.0f);
            boss.CancelAction();
            // Energy spawning is switched back on only after the boss is in place, so pickups do
            // not appear while it is still walking in.
            boss.AutoCreateEnergySetting(true, 1, -1, 0.1f, 0.1f, 0.9f, 0.9f, allowArray01);
        }
        boss.isLockNewAction = false;
        yield return null;
    }

    //第一幕开始
    protected override IEnumerator IAttackMode_00() {
        MyGame.m.stand.StopAndWatchDrama(true, false, 0, false);
        // Throws if contentDic has no "inBattleStart" entry, so the dialogue data must contain
        // that key.
        string[] content = boss.contentDic["inBattleStart"].ToArray();
        MyGame.m.uiBattleMessage.ActivateLineTrack(content);
        // Polls once per MyHash.waitMiniSce until the line track stops, so the walk-in never
        // overlaps the dialogue.
        while (MyGame.m.uiBattleMessage.CheckLineTrackIsRuning()) {
            yield return MyHash.waitMiniSce;
        }
        // The shake is armed before it is turned on, and it is turned off again once the boss has
        // arrived, so the walk-in is the only part that shakes.
        ShakeManager.LoopShakeSet(0.5f, 10, 0.5f);
        ShakeManager.LoopShakeOn(true);
        yield return new WaitForSeconds(2.0f);
        boss.TriggerActionTip(true, 0);
        boss.MoveTo(bossStartPos, 3.0f, true, 1, true);
        yield return new WaitForSeconds(3.0f);
        boss.CancelAction();
        ShakeManager.LoopShakeOff();
        // The stand is released before energy spawning and the action lock reopen, so the player
        // can act as soon as attacks may begin.
        MyGame.m.stand.StopAndWatchDrama(false, false, 0, false);
        boss.AutoCreateEnergySetting(true, 1, -1, 0.1f, 0.1f, 0.9f, 0.9f, allowArray01);
        boss.isLockNewAction = false;
        yield return null;
    }
    //第一幕结束

    //第二幕开始
    protected override IEnumerator IAttackMode_01() {
        boss.isLockNewAction = false;
        yield return null;
    }

    /// <summary>
    /// Airborne summon combo followed by three ground bites. The boss chases across the full width,
    /// rises to skyY, spawns minion waves while the cast effect plays, lands, then alternates chase
    /// and ISkillBob three times before killing the summoned minions.
    /// </summary>
    protected override IEnumerator IAttackMode_02() {
        float costTime = 0f;
        // Chase returns the seconds the move takes; the extra wait pads the step to at least 2 s.
        // For example, a cost of 1.2 s adds 0.8 s, while a cost of 2.5 s adds nothing.
        costTime = Chase(movePosGroundFull, 0.15f, 1.5f);
        yield return new WaitForSeconds(costTime);
        if (2f - costTime > 0f) {
            yield return new WaitForSeconds(2f - costTime);
        }
        boss.FaceToStand();
        boss.TriggerActionTip(true, 1);
        // Only the y changes, so the boss rises straight up from wherever the chase left it, over
        // the same 1 s it then waits.
        boss.MoveTo(new Vector2(transform.position.x, skyY), 1.0f, true, 1f, true);
        // Cast starts 1.2 s in and lasts 6 s, so it ends at 7.2 s; the summon waves take 7.5 s,
        // and both finish inside the 8 s airborne wait.
        StartCoroutine(ICastPerformance(1.2f, 6.0f));
        yield return new WaitForSeconds(1f);
        boss.FlyPerformer(true);
        StartCoroutine(ISkillSummonHorizonMinion());
        yield return new WaitForSeconds(8f);
        // Lands only if the boss is still more than one unit above the ground line (above y -5),
        // so a boss already down skips the 1 s landing.
        if (transform.position.y > groundY + 1.0f) {
            boss.MoveTo(new Vector2(transform.position.x, groundY), 1.0f, true, 1f, true);
            boss.FlyPerformer(false);
            yield return new WaitForSeconds(1f);
            boss.CancelAction();
            yield return MyHash.waitMiniSce;
        }
        // Three bites; the 4 s gap is skipped after the last one, so the closing summon cancel
        // comes 4 s sooner.
        for (int i = 0; i < 3; i++) {
            costTime = Chase(movePosGround, 0.15f, 1.5f);
            yield return new WaitForSeconds(costTime);
            if (2f - costTime > 0f) {
                yield return new WaitForSeconds(2f - costTime);
            }
            // Facing the origin means the boss turns toward the arena centre from whichever stop
            // Chase chose, and isFaceFlip then picks the bite direction.
            boss.FaceToTarget(Vector2.zero);
            StartCoroutine(ISkillBob(boss.heartPos, boss.isFaceFlip, 0f, 12.0f));
            if (i < 2) {
                yield return new WaitForSeconds(4f);
            }
        }
        // Kills the minions still alive from this mode's waves and clears the list, so later
        // summons start from an empty list.
        StartCoroutine(ISkillSummonCancel());
        yield return new WaitForSeconds(2f);
        boss.isLockNewAction = false;
        yield return null;
    }

    /// <summary>
    /// Plays the boss cast effect at the sprite position for keepTime seconds after delayTime. The
    /// shake runs for the whole span, including the delay, and both the effect and the shake stop
    /// together at the end.
    /// </summary>
    IEnumerator ICastPerformance(float delayTime, float keepTime) {
        ShakeManager.LoopShakeOn(true);
        yield return new WaitForSeconds(delayTime);
        Bomber tempBomber;
        // The two calls differ in a single argument, 0 when isFaceFlip is set and 1 otherwise, so
        // the effect matches the boss's facing at the moment it spawns.
        if (boss.isFaceFlip) {
            tempBomber = m.FireAdvanced("mBomberBossOstrichPiranhaCast",
                "Advance",
                "",
                boss.GetSpriteObjectPos(),
                0f,
                0,
                0f,
                0f,
                0f,
                1,
                0,
                0f,
        0f,
        1F) as Bomber;
        }
        else {
            tempBomber = m.FireAdvanced("mBomberBossOstrichPiranhaCast",
                "Advance",
                "",
                boss.GetSpriteObjectPos(),
                0f,
                0,
                0f,
                0f,
                0f,
                1,
                1,
                0f,
0f,
1F) as Bomber;
        }
        // tempBomber is held across the wait and then killed with Dead, so the effect's lifetime
        // is set here rather than by the spawner.
        yield return new WaitForSeconds(keepTime);
        tempBomber.Dead();
        ShakeManager.LoopShakeOff();
    }

    //召唤物管理
    IEnumerator ISkillSummonCancel()
    {
        foreach (Bomber b in bombers) {
            if (b != null) {
                b.Killed();
            }
        }
        bombers.Clear();
        yield return null;
    }

    /// <summary>
    /// Six summon waves from x 17, each taking 1.25 s, for 7.5 s in all. Every wave first fires
    /// mEffectWaveBlueTip warnings on a mirrored pair of rows, then 0.25 s later minions on those
    /// same rows. The rows run ±7, ±4.5, ±2, ±2, ±4.5, ±7. At difficulty 2 or more, waves one, two,
    /// five and six add a minion on row 0, raising the count from 12 to 16, and all minions are
    /// pushed onto bombers.
    /// </summary>
    IEnumerator ISkillSummonHorizonMinion() {
        // Warnings and minions share this speed and the same start x, so each warning travels
        // ahead of its minion by the 0.25 s delay.
        float spd = 7.5f;
        float setX = 17;
        m.FireAdvanced(mEffectWaveBlueTip,
            "Advance",
            "",
            new Vector2(setX, 7), //setX
            180f,
            1,
            0f,
            spd,
            8f,
            1,
            0,
            0f,
0f,
1f);
        m.FireAdvanced(mEffectWaveBlueTip,
            "Advance",
            "",
            new Vector2(setX, -7), //setX
            180f,
            1,
            0f,
            spd,
            8f,
            1,
            0,
            0f,
0f,
1f);
        // This short gap lets the player read the warning rows before the minions on those rows
        // appear.
        yield return new WaitForSeconds(0.25f);
        bombers.Add(m.FireAdvanced(mBomberMinionPiranhaRecycle,
            "Advance",
            "",
            new Vector2(setX, 7), //setX
            180f,
            1,
            0f,
            spd,
            8f,
            1,
            0,
            0f,
0f,
            1F) as Bomber
        );
		bombers.Add(m.FireAdvanced(mBomberMinionPiranhaRecycle,
			"Advance",
			"",
			new Vector2(setX, -7), //setX
			180f,
			1,
			0f,
			spd,
			8f,
			1,
			1,
			0f,
0f,
			1F) as Bomber
		);
		// The centre-row minion is added only at higher difficulty, leaving row 0 as a safe lane
		// on easier settings.
		if (MyGame.difficultyValue >= 2) {
			bombers.Add(m.FireAdvanced(mBomberMinionPiranhaRecycle,
				"Advance",
				"",
				new Vector2(setX, 0), //setX
				180f,
				1,
				0f,
				spd,
				8f,
				1,
				1,
				0f,
	0f,
				1F) as Bomber
			);
		}
        // The gap between waves; with the 0.25 s warning delay each wave takes 1.25 s.
        yield return new WaitForSeconds(1f);
        m.FireAdvanced(mEffectWaveBlueTip,
            "Advance",
            "",
            new Vector2(setX, 4.5f), //setX
            180f,
            1,
            0f,
            spd,
            8f,
            1,
            0,
            0f,
0f,
1f);
        m.FireAdvanced(mEffectWaveBlueTip,
            "Advance",
            "",
            new Vector2(setX, -4.5f), //setX
            180f,
            1,
            0f,
            spd,
            8f,
            1,
            0,
            0f,
0f,
1f);
        yield return new WaitForSeconds(0.25f);
        bombers.Add(m.FireAdvanced(mBomberMinionPiranhaRecycle,
            "Advance",
            "",
            new Vector2(setX, 4.5f), //setX
            180f,
            1,
            0f,
            spd,
            8f,
            1,
            1,
            0f,
0f,
            1F) as Bomber
        );
		bombers.Add(m.FireAdvanced(mBomberMinionPiranhaRecycle,
			"Advance",
			"",
			new Vector2(setX, -4.5f), //setX
			180f,
			1,
			0f,
			spd,
			8f,
			1,
			1,
			0f,
0f,
			1F) as Bomber
		);
		if (MyGame.difficultyValue >= 2) {
			bombers.Add(m.FireAdvanced(mBomberMinionPiranhaRecycle,
				"Advance",
				"",
				new Vector2(setX, 0), //setX
				180f,
				1,
				0f,
				spd,
				8f,
				1,
				1,
				0f,
	0f,
				1F) as Bomber
			);
		}
        // Third and fourth waves both use rows ±2, so the inner lanes are hit twice in a row
        // before the pattern opens back out.
        yield return new WaitForSeconds(1f);
        m.FireAdvanced(mEffectWaveBlueTip,
            "Advance",
            "",
            new Vector2(setX, 2), //setX
            180f,
            1,
            0f,
            spd,
            8f,
            1,
            0,
            0f,
0f,
1f);
        m.FireAdvanced(mEffectWaveBlueTip,
            "Advance",
            "",
            new Vector2(setX, -2), //setX
            180f,
            1,
            0f,
            spd,
            8f,
            1,
            0,
            0f,
0f,
1f);
        yield return new WaitForSeconds(0.25f);
        bombers.Add(m.FireAdvanced(mBomberMinionPiranhaRecycle,
            "Advance",
            "",
            new Vector2(setX, 2), //setX
            180f,
            1,
            0f,
            spd,
            8f,
            1,
            1,
            0f,
0f,
            1F) as Bomber
        );
        bombers.Add(m.FireAdvanced(mBomberMinionPiranhaRecycle,
        "Advance",
        "",
        new Vector2(setX, -2), //setX
        180f,
        1,
        0f,
        spd,
        8f,
        1,
        1,
        0f,
0f,
        1F) as Bomber
    );
        yield return new WaitForSeconds(1f);
        m.FireAdvanced(mEffectWaveBlueTip,
            "Advance",
            "",
            new Vector2(setX, 2), //setX
            180f,
            1,
            0f,
            spd,
            8f,
            1,
            0,
            0f,
0f,
1f);
        m.FireAdvanced(mEffectWaveBlueTip,
            "Advance",
            "",
            new Vector2(setX, -2), //setX
            180f,
            1,
            0f,
            spd,
            8f,
            1,
            0,
            0f,
0f,
1f);
        yield return new WaitForSeconds(0.25f);
        bombers.Add(m.FireAdvanced(mBomberMinionPiranhaRecycle,
            "Advance",
            "",
            new Vector2(setX, 2), //setX
            180f,
            1,
            0f,
            spd,
            8f,
            1,
            1,
            0f,
0f,
            1F) as Bomber
        );
        bombers.Add(m.FireAdvanced(mBomberMinionPiranhaRecycle,
        "Advance",
        "",
        new Vector2(setX, -2), //setX
        180f,
        1,
        0f,
        spd,
        8f,
        1,
        1,
        0f,
0f,
        1F) as Bomber
    );
        yield return new WaitForSeconds(1f);
        m.FireAdvanced(mEffectWaveBlueTip,
            "Advance",
            "",
            new Vector2(setX, 4.5f), //setX
            180f,
            1,
            0f,
            spd,
            8f,
            1,
            0,
            0f,
0f,
1f);
        m.FireAdvanced(mEffectWaveBlueTip,
            "Advance",
            "",
            new Vector2(setX, -4.5f), //setX
            180f,
            1,
            0f,
            spd,
            8f,
            1,
            0,
            0f,
0f,
1f);
        yield return new WaitForSeconds(0.25f);
        bombers.Add(m.FireAdvanced(mBomberMinionPiranhaRecycle,
            "Advance",
            "",
            new Vector2(setX, 4.5f), //setX
            180f,
            1,
            0f,
            spd,
            8f,
            1,
            1,
            0f,
0f,
            1F) as Bomber
        );
        bombers.Add(m.FireAdvanced(mBomberMinionPiranhaRecycle,
        "Advance",
        "",
        new Vector2(setX, -4.5f), //setX
        180f,
        1,
        0f,
        spd,
        8f,
        1,
        1,
        0f,
0f,
        1F) as Bomber
    );
		// Only waves one, two, five and six, the ones on rows ±7 and ±4.5, get the extra centre
		// minion; the ±2 waves never do.
		if (MyGame.difficultyValue >= 2) {
			bombers.Add(m.FireAdvanced(mBomberMinionPiranhaRecycle,
				"Advance",
				"",
				new Vector2(setX, 0), //setX
				180f,
				1,
				0f,
				spd,
				8f,
				1,
				1,
				0f,
	0f,
				1F) as Bomber
			);
		}
        yield return new WaitForSeconds(1f);
        m.FireAdvanced(mEffectWaveBlueTip,
            "Advance",
            "",
            new Vector2(setX, 7), //setX
            180f,
            1,
            0f,
            spd,
            8f,
            1,
            0,
            0f,
0f,
1f);
        m.FireAdvanced(mEffectWaveBlueTip,
            "Advance",
            "",
            new Vector2(setX, -7), //setX
            180f,
            1,
            0f,
            spd,
            8f,
            1,
            0,
            0f,
0f,
1f);
        yield return new WaitForSeconds(0.25f);
        bombers.Add(m.FireAdvanced(mBomberMinionPiranhaRecycle,
            "Advance",
            "",
            new Vector2(setX, 7), //setX
            180f,
            1,
            0f,
            spd,
            8f,
            1,
            1,
            0f,
0f,
            1F) as Bomber
        );
        bombers.Add(m.FireAdvanced(mBomberMinionPiranhaRecycle,
        "Advance",
        "",
        new Vector2(setX, -7), //setX
        180f,
        1,
        0f,
        spd,
        8f,
        1,
        1,
        0f,
0f,
        1F) as Bomber
    );
		if (MyGame.difficultyValue >= 2) {
			bombers.Add(m.FireAdvanced(mBomberMinionPiranhaRecycle,
				"Advance",
				"",
				new Vector2(setX, 0), //setX
				180f,
				1,
				0f,
				spd,
				8f,
				1,
				1,
				0f,
	0f,
				1F) as Bomber
			);
		}
        // Final pause so the routine ends 1 s after the last minions, at 7.5 s.
        yield return new WaitForSeconds(1f);
    }

	/// <summary>
	/// Fires six minions at once from x 16 on rows 7, 4.5, -4.5, 2, -7 and -2, with no warnings and
	/// no waits, and tracks each one in bombers. Row -2 and row 2 are included but row 0 is not.
	/// </summary>
	IEnumerator ISkillSummonHorizonMinionTypeB() {
		float spd = 7.5f;
		float setX = 16f;
		bombers.Add(m.FireAdvanced(mBomberMinionPiranhaRecycle,
			"Advance",
			"",
			new Vector2(setX, 7), //setX
			180f,
			1,
			0f,
			spd,
			8.0f,
			1,
			1,
			0f,
0f,
			1F) as Bomber
		);
		bombers.Add(m.FireAdvanced(mBomberMinionPiranhaRecycle,
			"Advance",
			"",
			new Vector2(setX, 4.5f), //setX
			180f,
			1,
			0f,
			spd,
			8.0f,
			1,
			1,
			0f,
0f,
			1F) as Bomber
		);
		bombers.Add(m.FireAdvanced(mBomberMinionPiranhaRecycle,
			"Advance",
			"",
			new Vector2(setX, -4.5f), //setX
			180f,
			1,
			0f,
			spd,
			8.0f,
			1,
			1,
			0f,
0f,
			1F) as Bomber
		);
		bombers.Add(m.FireAdvanced(mBomberMinionPiranhaRecycle,
		"Advance",
		"",
		new Vector2(setX, 2), //setX
		180f,
		1,
		0f,
		spd,
		8.0f,
		1,
		1,
		0f,
0f,
		1F) as Bomber
		);
		bombers.Add(m.FireAdvanced(mBomberMinionPiranhaRecycle,
		"Advance",
		"",
		new Vector2(setX, -7), //setX
		180f,
		1,
		0f,
		spd,
		8.0f,
		1,
		1,
		0f,
0f,
		1F) as Bomber
		);
		bombers.Add(m.FireAdvanced(mBomberMinionPiranhaRecycle,
		"Advance",
		"",
		new Vector2(setX, -2), //setX
		180f,
		1,
		0f,
		spd,
		8.0f,
		1,
		1,
		0f,
0f,
		1F) as Bomber
		);
		yield return null;
	}

    /// <summary>
    /// Fires a row sweep cycle times: num shots left to right, then num shots right to left, one
    /// MyHash.waitMiniSce apart. With range 10 and num 5, cut is 2, so the x offsets are -5, -3,
    /// -1, 1, 3 and then 5, 3, 1, -1, -3. If num is 0, both loops are skipped.
    /// </summary>
    IEnumerator ISkillThangLong(string sample, Vector2 pos, float range, int cycle, int num, float speed, float lifeTime = 8.0f) {
        // The spacing comes from range / num, so the outermost forward shot sits at -range/2 and
        // the last one stops one cut short of +range/2.
        float cut = range / num;
        for (int k = 0; k < cycle; k++) {
            for (int i = 0; i < num; i++) {
                m.FireAdvanced(sample,
                    "Advance",
                    "bulletDimondCommon",
                    pos + new Vector2(-range * 0.5f + i * cut, pos.y),
                    90f,
                    1,
                    0f,
                    speed,
                    lifeTime,
                    0,
                    0,
                    0f,
0f,
1F);
                yield return MyHash.waitMiniSce;
            }
            for (int i = 0; i < num; i++) {
                m.FireAdvanced(sample,
                    "Advance",
                    "bulletDimondCommon",
                    pos + new Vector2(range * 0.5f - i * cut, pos.y),
                    90f,
                    1,
                    0f,
                    speed,
                    lifeTime,
                    0,
                    0,
                    0f,
0f,
1F);
                yield return MyHash.waitMiniSce;
            }
        }
    }


    /// <summary>
    /// Empty phase step: it only unlocks the next action.
    /// </summary>
    protected override IEnumerator IAttackMode_03() {
        boss.isLockNewAction = false;
        yield return null;
    }

	/// <summary>
	/// Seed and ivy phase. It clears old ivy, scatters seeds, opens with a bite combo, then runs
	/// three chase-and-ivy rounds with a random spread, and closes with another bite combo.
	/// </summary>
	protected override IEnumerator IAttackMode_04() {
        // Old ivy is removed before the new seeds land, so the two sets never overlap.
        StartCoroutine(ISkillCancelIvy());
        StartCoroutine(ISkillSeedSummon());
        yield return new WaitForSeconds(1.5f);
        boss.CancelAction();
        yield return MyHash.waitMiniSce;

        // At difficulty 2 or more this is a plain bite then the advanced bite, 3.25 s in all;
        // otherwise only the advanced bite, over 2.25 s.
        if (MyGame.difficultyValue >= 2) {

            StartCoroutine(ISkillBob(boss.heartPos, boss.isFaceFlip, 0f, 12.0f));
            yield return new WaitForSeconds(1.5f);
            StartCoroutine(ISkillBobAdvance(boss.heartPos, boss.isFaceFlip, 0f, 12.0f));
            yield return new WaitForSeconds(1.75f);
        }
        else {
            StartCoroutine(ISkillBobAdvance(boss.heartPos, boss.isFaceFlip, 0f, 12.0f));
            yield return new WaitForSeconds(2.25f);
        }

        for (int h = 0; h < 3; h++) {
			// Chase's returned move time is used directly as the wait, with no 2 s padding, and
			// the boss then attacks from where it stopped.
			yield return new WaitForSeconds(Chase(movePosGroundFull, 0.14f, 1f));
			yield return MyHash.waitMiniSce;
			boss.TriggerActionTip(true, 1);
			// Random.Range with int arguments excludes the upper bound, so the roll is 0, 1 or 2.
			// That gives three ivy spreads around the boss: 3 pairs over 6 units, 3 pairs over 12,
			// or 4 pairs over 20.
			switch(Random.Range(0,3)) {
				case 0:
                boss.FaceToStand();
					StartCoroutine(ISkillIvyAttack(transform.position, 3, 6.0f, 0.2f));
					break;
				case 1:
                    boss.FaceToStand();
					StartCoroutine(ISkillIvyAttack(transform.position, 3, 12.0f, 0.2f));
					break;
				case 2:
                boss.FaceToStand();
					StartCoroutine(ISkillIvyAttack(transform.position, 4, 20f, 0.2f));
					break;
			}
			// The ivy spread takes delay times (num + 1), which is 0.8 s or 1.0 s here, so it is
			// done well before this 2.5 s wait ends.
			yield return new WaitForSeconds(2.5f);
			boss.CancelAction();
			yield return MyHash.waitMiniSce;
		}


        if (MyGame.difficultyValue >= 2) {
            StartCoroutine(ISkillBob(boss.heartPos, boss.isFaceFlip, 0f, 12.0f));
            yield return new WaitForSeconds(1.5f);
            StartCoroutine(ISkillBobAdvance(boss.heartPos, boss.isFaceFlip, 0f, 12.0f));
            yield return new WaitForSeconds(1.75f);
        }
        else {
            StartCoroutine(ISkillBobAdvance(boss.heartPos, boss.isFaceFlip, 0f, 12.0f));
            yield return new WaitForSeconds(2.25f);
        }
        yield return MyHash.waitMiniSce;

        boss.isLockNewAction = false;
        yield return null;
    }

    /// <summary>
    /// Raises ivy from the floor below the boss. One piece goes at pos.x, then num mirrored pairs
    /// step outward by range / num and each pair sits 2 units deeper. With range 12 and num 3, cut
    /// is 4, giving pairs at ±4, ±8 and ±12 with y -14, -16 and -18. Only pos.x is read, so the
    /// boss's height does not move the ivy.
    /// </summary>
    IEnumerator ISkillIvyAttack(Vector2 pos, int num, float range, float delay) {
		// The base depth is 6 below the ground line, y -12; each piece's own motion is left to the
		// mBomberIvyAttack prefab.
		float selfGroundY = groundY + -6.0f;
		float cut = range / num;
		m.FireAdvanced(mBomberIvyAttack,
				"Advance",
				"",
				new Vector2(pos.x, selfGroundY),
				0f,
				0,
				0f,
				0f,
				0f,
				0,
				0,
				0f,
	0f,
			1f);
		// One delay after the centre piece and after each pair, so a call lasts delay times (num +
		// 1) seconds.
		yield return new WaitForSeconds(delay);
		for (int i = 0; i < num; i++) {
			m.FireAdvanced(mBomberIvyAttack,
				"Advance",
				"",
				new Vector2(pos.x + (i + 1) * cut, selfGroundY - (i + 1) * 2f),
				0f,
				0,
				0f,
				0f,
				0f,
				0,
				0,
				0f,
	0f,
			1f);
			m.FireAdvanced(mBomberIvyAttack,
				"Advance",
				"",
				new Vector2(pos.x - (i + 1) * cut, selfGroundY - (i + 1) * 2f),
				0f,
				0,
				0f,
				0f,
				0f,
				0,
				0,
				0f,
	0f,
			1f);
			yield return new WaitForSeconds(delay);
		}
		yield return null;
	}

	/// <summary>
	/// Raises num + 1 mirrored ivy pairs outside a clear band of width range around pos.x, working
	/// from far to near. With num 10, range 5 and space 3, the first pair is 35.5 units out at y
	/// -10 and the last is 5.5 units out at y -20, so nearer pieces start deeper.
	/// </summary>
	IEnumerator ISkillIvyAttackOutside(Vector2 pos, int num, float range, float space, float delay) {
		float selfGroundY = groundY + -6.0f;
		float cut = space;
		// The routine waits one delay before the first pair and one after each pair, (num + 2)
		// delays in all; for num 10 and delay 0.2 that is 2.4 s.
		yield return new WaitForSeconds(delay);
		// Counting down from num to 0 gives num + 1 iterations, and the (i + 1) factor keeps even
		// the last pair one space beyond the band edge.
		for (int i = num; i >=0; i--) {
			m.FireAdvanced(mBomberIvyAttack,
				"Advance",
				"",
				new Vector2(pos.x + range * 0.5f + (i + 1) * cut, selfGroundY - num * 0.8f + i),
				0f,
				0,
				0f,
				0f,
				0f,
				0,
				0,
				0f,
	0f,
			1f);
			m.FireAdvanced(mBomberIvyAttack,
				"Advance",
				"",
				new Vector2(pos.x - range * 0.5f - (i + 1) * cut, selfGroundY - num * 0.8f + i),
				0f,
				0,
				0f,
				0f,
				0f,
				0,
				0,
				0f,
	0f,
			1f);
			yield return new WaitForSeconds(delay);
		}
		yield return null;
	}

	/// <summary>
	/// Runs in one frame: Dead is called on each live ivy piece, then the list is emptied, unlike
	/// ISkillSummonCancel, which uses Killed.
	/// </summary>
	IEnumerator ISkillCancelIvy() {
		foreach(Bomber b in ivyBommbers) {
			if(b != null) {
				b.Dead();
			}
		}
		ivyBommbers.Clear();
		yield return null;
	}

	/// <summary>
	/// Drops ivy seeds in two timed batches, with a layout picked at random. Layout 0 seeds the
	/// upper left first and the right edge 4 s later; layout 1 seeds the upper middle first and the
	/// left edge later. Each batch fires three seeds one tick apart, and difficulty 2 or more adds
	/// two seeds to each batch, taken from the other layout's positions.
	/// </summary>
	IEnumerator ISkillSeedSummon() {
		switch(Random.Range(0,2)) {
			case 0:
				m.FireAdvanced(mBomberIvySeed,
					"Advance",
					"",
					new Vector2(-13.5f, 5.5f),
					0f,
					12,
					30f,
					7.5f,
					8.0f,
					0,
					0,
					0f,
		0f,
				1F);
				yield return MyHash.waitMiniSce;
				m.FireAdvanced(mBomberIvySeed,
					"Advance",
					"",
					new Vector2(-9.25f, 5.25f),
					0f,
					12,
					30f,
					7.5f,
					8.0f,
					0,
					0,
					0f,
		0f,
				1F);
				yield return MyHash.waitMiniSce;
				m.FireAdvanced(mBomberIvySeed,
					"Advance",
					"",
					new Vector2(-5.25f, 6.75f),
					0f,
					12,
					30f,
					7.5f,
					8.0f,
					0,
					0,
					0f,
		0f,
				1F);
				if (MyGame.difficultyValue >= 2) {
					m.FireAdvanced(mBomberIvySeed,
						"Advance",
						"",
						new Vector2(2.5f, 5.25f),
						0f,
						12,
						30f,
						7.5f,
						8.0f,
						0,
						0,
						0f,
			0f,
					1F);
					yield return MyHash.waitMiniSce;
					m.FireAdvanced(mBomberIvySeed,
						"Advance",
						"",
						new Vector2(-1.75f, 6.75f),
						0f,
						12,
						30f,
						7.5f,
						8.0f,
						0,
						0,
						0f,
			0f,
					1F);
				}

				// The gap between the two batches, so the second side's seeds come 4 s after the
				// first side's.
				yield return new WaitForSeconds(4.0f);

				m.FireAdvanced(mBomberIvySeed,
					"Advance",
					"",
					new Vector2(14.5f, 0.75f),
					0f,
					12,
					30f,
					7.5f,
					8.0f,
					0,
					0,
					0f,
		0f,
				1F);
				yield return MyHash.waitMiniSce;
				m.FireAdvanced(mBomberIvySeed,
					"Advance",
					"",
					new Vector2(12f, 4.25f),
					0f,
					12,
					30f,
					7.5f,
					8.0f,
					0,
					0,
					0f,
		0f,
				1F);
				yield return MyHash.waitMiniSce;
				m.FireAdvanced(mBomberIvySeed,
					"Advance",
					"",
					new Vector2(14.75f, 6f),
					0f,
					12,
					30f,
					7.5f,
					8.0f,
					0,
					0,
					0f,
		0f,
				1F);
				if (MyGame.difficultyValue >= 2) {
					m.FireAdvanced(mBomberIvySeed,
						"Advance",
						"",
						new Vector2(-15.5f, 0.5f),
						0f,
						12,
						30f,
						7.5f,
						8.0f,
						0,
						0,
						0f,
			0f,
					1F);
					yield return MyHash.waitMiniSce;
					m.FireAdvanced(mBomberIvySeed,
						"Advance",
						"",
						new Vector2(-15.75f, 4.25f),
						0f,
						12,
						30f,
						7.5f,
						8.0f,
						0,
						0,
						0f,
			0f,
					1F);
				}
				break;
			case 1:
				m.FireAdvanced(mBomberIvySeed,
					"Advance",
					"",
					new Vector2(6.0f, 6.0f),
					0f,
					12,
					30f,
					7.5f,
					8.0f,
					0,
					0,
					0f,
		0f,
				1F);
				yield return MyHash.waitMiniSce;
				m.FireAdvanced(mBomberIvySeed,
					"Advance",
					"",
					new Vector2(2.5f, 5.25f),
					0f,
					12,
					30f,
					7.5f,
					8.0f,
					0,
					0,
					0f,
		0f,
				1F);
				yield return MyHash.waitMiniSce;
				m.FireAdvanced(mBomberIvySeed,
					"Advance",
					"",
					new Vector2(-1.75f, 6.75f),
					0f,
					12,
					30f,
					7.5f,
					8.0f,
					0,
					0,
					0f,
		0f,
				1F);
				if (MyGame.difficultyValue >= 2) {
					m.FireAdvanced(mBomberIvySeed,
						"Advance",
						"",
						new Vector2(-9.25f, 5.25f),
						0f,
						12,
						30f,
						7.5f,
						8.0f,
						0,
						0,
						0f,
			0f,
					1F);
					yield return MyHash.waitMiniSce;
					m.FireAdvanced(mBomberIvySeed,
						"Advance",
						"",
						new Vector2(-5.25f, 6.75f),
						0f,
						12,
						30f,
						7.5f,
						8.0f,
						0,
						0,
						0f,
			0f,
					1F);
				}

				yield return new WaitForSeconds(4.0f);

				m.FireAdvanced(mBomberIvySeed,
					"Advance",
					"",
					new Vector2(-13.25f, 2.25f),
					0f,
					12,
					30f,
					7.5f,
					8.0f,
					0,
					0,
					0f,
		0f,
				1F);
				yield return MyHash.waitMiniSce;
				m.FireAdvanced(mBomberIvySeed,
					"Advance",
					"",
					new Vector2(-15.5f, 0.5f),
					0f,
					12,
					30f,
					7.5f,
					8.0f,
					0,
					0,
					0f,
		0f,
				1F);
				yield return MyHash.waitMiniSce;
				m.FireAdvanced(mBomberIvySeed,
					"Advance",
					"",
					new Vector2(-15.75f, 4.25f),
					0f,
					12,
					30f,
					7.5f,
					8.0f,
					0,
					0,
					0f,
		0f,
				1F);
				if (MyGame.difficultyValue >= 2) {
					m.FireAdvanced(mBomberIvySeed,
						"Advance",
						"",
						new Vector2(14.5f, 0.75f),
						0f,
						12,
						30f,
						7.5f,
						8.0f,
						0,
						0,
						0f,
			0f,
					1F);
					yield return MyHash.waitMiniSce;
					m.FireAdvanced(mBomberIvySeed,
						"Advance",
						"",
						new Vector2(12f, 4.25f),
						0f,
						12,
						30f,
						7.5f,
						8.0f,
						0,
						0,
						0f,
			0f,
					1F);
				}
				break;
		}

		yield return null;
	}

	/// <summary>
	/// A single bite: chase, pad to 2 s, face the centre, run ISkillBob, and unlock after 2.5 s,
	/// which covers the bite's 0.6 s tell.
	/// </summary>
	protected override IEnumerator IAttackMode_06() {
		float costTime = Chase(movePosGround, 0.15f, 1.5f);
        yield return new WaitForSeconds(costTime);
        if (2f - costTime > 0f) {
            yield return new WaitForSeconds(2f - costTime);
        }
        boss.FaceToTarget(Vector2.zero);
        StartCoroutine(ISkillBob(boss.heartPos, boss.isFaceFlip, 0f, 12.0f));
        yield return new WaitForSeconds(2.5f);
        boss.isLockNewAction = false;
		yield return null;
	}

	/// <summary>
	/// Like IAttackMode_06 but with the double or advanced bite chosen by difficulty; the waits
	/// after each call (1.5 and 1.75 s, or 2.25 s) cover each bite's 0.6 s tell.
	/// </summary>
	protected override IEnumerator IAttackMode_07() {
		float costTime = Chase(movePosGround, 0.15f, 1.5f);
		yield return new WaitForSeconds(costTime);
		if (2f - costTime > 0f) {
			yield return new WaitForSeconds(2f - costTime);
		}
		boss.FaceToTarget(Vector2.zero);

        if (MyGame.difficultyValue >= 2) {
            StartCoroutine(ISkillBob(boss.heartPos, boss.isFaceFlip, 0f, 12.0f));
            yield return new WaitForSeconds(1.5f);
            StartCoroutine(ISkillBobAdvance(boss.heartPos, boss.isFaceFlip, 0f, 12.0f));
            yield return new WaitForSeconds(1.75f);
        }
        else {
            StartCoroutine(ISkillBobAdvance(boss.heartPos, boss.isFaceFlip, 0f, 12.0f));
            yield return new WaitForSeconds(2.25f);
        }
        boss.isLockNewAction = false;
        yield return null;
    }

    /// <summary>
    /// Mid-fight interlude: ends any flying pose, plays the "inBattleContent01" lines to the end,
    /// then spawns the ivy background effect at the origin once.
    /// </summary>
    protected override IEnumerator IAttackMode_08() {
        boss.FlyPerformer(false);
        string[] content = boss.contentDic["inBattleContent01"].ToArray();
        // The extra true argument is the only difference from the opening dialogue call, and the
        // routine again polls each tick until the track stops.
        MyGame.m.uiBattleMessage.ActivateLineTrack(content, true);
        while (MyGame.m.uiBattleMessage.CheckLineTrackIsRuning()) {
            yield return MyHash.waitMiniSce;
        }
        m.FireAdvanced(mBomberIvyBG, "Advance", "", Vector2.zero, 0f, 0, 0f, 0f, 0f, 0, 0, 0f, 0f, 1F);
        boss.isLockNewAction = false;
        yield return null;
    }

    const string mBomberIvyBG = "mBomberIvyBG";
    /// <summary>
    /// Retreat phase. It clears ivy, does one to three bites, then runs away once and raises
    /// outside ivy around the new spot, and finally kills the summoned minions.
    /// </summary>
    protected override IEnumerator IAttackMode_09() {
        StartCoroutine(ISkillCancelIvy());
        yield return new WaitForSeconds(1.5f);
        boss.CancelAction();
        yield return MyHash.waitMiniSce;
        // Random.Range(1, 4) gives 1, 2 or 3 bite waves, each taking the chase time, padding to 2
        // s, then 3 s.
        int waveRoll = Random.Range(1, 4);
        for (int i = 0; i < waveRoll; i++) {
            float costTime = Chase(movePosGround, 0.15f, 1.5f);
            yield return new WaitForSeconds(costTime);
            if (2f - costTime > 0f) {
                yield return new WaitForSeconds(2f - costTime);
            }
            boss.FaceToTarget(Vector2.zero);
            StartCoroutine(ISkillBob(boss.heartPos, boss.isFaceFlip, 0f, 12.0f));
            yield return new WaitForSeconds(3f);
        }
        for (int h = 0; h < 1; h++) {
            // RunAway's returned time is used as the wait, so the ivy starts only once the boss
            // has stopped at its new spot.
            yield return new WaitForSeconds(RunAway(movePosGroundFull, 10f, 0.1f, 1f));
            yield return MyHash.waitMiniSce;
            boss.TriggerActionTip(true, 1);
            boss.FaceToStand();
            // With num 10, range 5, space 3 and delay 0.2, the ivy takes 2.4 s, inside the 4.5 s
            // wait; the 5-unit band around the boss stays clear.
            StartCoroutine(ISkillIvyAttackOutside(transform.position, 10, 5f, 3f, 0.2f));
            yield return new WaitForSeconds(4.5f);
            boss.CancelAction();
            yield return MyHash.waitMiniSce;
        }
        StartCoroutine(ISkillSummonCancel());
        boss.isLockNewAction = false;
        yield return null;
    }

    /// <summary>
    /// Like IAttackMode_09 but with new seeds and advanced bites, then two run-away rounds, each
    /// with a randomly chosen ivy pattern.
    /// </summary>
    protected override IEnumerator IAttackMode_10() {
        StartCoroutine(ISkillCancelIvy());
        StartCoroutine(ISkillSeedSummon());
        yield return new WaitForSeconds(1.5f);
        boss.CancelAction();
        yield return MyHash.waitMiniSce;

        int waveRoll = Random.Range(1, 4);
        for (int i = 0; i < waveRoll; i++) {
            float costTime = Chase(movePosGround, 0.15f, 1.5f);
            yield return new WaitForSeconds(costTime);
            if (2f - costTime > 0f) {
                yield return new WaitForSeconds(2f - costTime);
            }
            boss.FaceToTarget(Vector2.zero);
            StartCoroutine(ISkillBobAdvance(boss.heartPos, boss.isFaceFlip, 0f, 12.0f));
            yield return new WaitForSeconds(3f);
        }
        for (int h = 0; h < 2; h++) {
			yield return new WaitForSeconds(RunAway(movePosGroundFull, 10f, 0.1f, 1f));
			yield return MyHash.waitMiniSce;
			boss.TriggerActionTip(true, 1);
			// Random.Range(0, 3) returns 0, 1 or 2. Roll 0 is the outside ivy; roll 1 is two inner
			// spreads, 6 then 12 units wide, 2 s apart; roll 2 goes straight to CancelAction.
			switch(Random.Range(0,3)) {
				case 0:
                boss.FaceToStand();
					StartCoroutine(ISkillIvyAttackOutside(transform.position, 10, 5f, 3f, 0.2f));
					yield return new WaitForSeconds(4.5f);
					break;
				case 1:
                    boss.FaceToStand();
					StartCoroutine(ISkillIvyAttack(transform.position, 3, 6.0f, 0.2f));
					yield return new WaitForSeconds(2f);
                boss.FaceToStand();
					StartCoroutine(ISkillIvyAttack(transform.position, 3, 12.0f, 0.2f));
					yield return new WaitForSeconds(2f);
					break;
				case 2:
					
					break;
				case 3:
					
					break;
			}
			boss.CancelAction();
			yield return MyHash.waitMiniSce;
		}
        boss.isLockNewAction = false;
        yield return null;
    }

	/// <summary>
	/// Airborne combo that mixes summons with ivy. The boss chases across the full width, clears
	/// old minions, rises, starts the wave summon and the cast, and fires two random ivy spreads 4
	/// s apart before landing if still airborne.
	/// </summary>
	protected override IEnumerator IAttackMode_11() {
		yield return new WaitForSeconds(Chase(movePosGroundFull, 0.2f, 1.0f));
        boss.FaceToStand();
        // Old minions are killed before the new summon starts, so the list only tracks this mode's
        // waves afterward.
        StartCoroutine(ISkillSummonCancel());
        boss.TriggerActionTip(true, 1);
		boss.MoveTo(new Vector2(transform.position.x, skyY), 1.0f, true, 1f, true);
        yield return new WaitForSeconds(1f);
        boss.FlyPerformer(true);
        StartCoroutine(ISkillSummonHorizonMinion());
        StartCoroutine(ICastPerformance(0.5f, 6.0f));
		// The first roll is taken before the 2 s wait but used after it; the second is taken 2 s
		// after the first spread. Both spread from the boss's x, with the floor depth fixed.
		int roll = Random.Range(0, 3);
        yield return new WaitForSeconds(2.0f);
		switch (roll) {
			case 0:
				StartCoroutine(ISkillIvyAttack(transform.position, 3, 6.0f, 0.2f));
				break;
			case 1:
				StartCoroutine(ISkillIvyAttack(transform.position, 3, 12.0f, 0.2f));
				break;
			case 2:
				StartCoroutine(ISkillIvyAttack(transform.position, 4, 20f, 0.2f));
				break;
		}
		yield return new WaitForSeconds(2.0f);
		roll = Random.Range(0, 3);
		yield return new WaitForSeconds(2.0f);
		switch (roll) {
			case 0:
				StartCoroutine(ISkillIvyAttack(transform.position, 3, 6.0f, 0.2f));
				break;
			case 1:
				StartCoroutine(ISkillIvyAttack(transform.position, 3, 12.0f, 0.2f));
				break;
			case 2:
				StartCoroutine(ISkillIvyAttack(transform.position, 4, 20f, 0.2f));
				break;
		}
        yield return new WaitForSeconds(2.0f);
        // After 8 s in the air, roughly the 7.5 s summon span, the boss drops back to groundY if
        // it is still over y -5.
        if(transform.position.y > groundY + 1.0f) {
            boss.MoveTo(new Vector2(transform.position.x, groundY), 1.0f, true, 1f, true);
            boss.FlyPerformer(false);
            yield return new WaitForSeconds(1f);
            boss.CancelAction();
            yield return MyHash.waitMiniSce;
        }
		boss.isLockNewAction = false;
		yield return null;
	}

	/// <summary>
	/// Phase change to a hidden boss. It stops energy spawning, moves the boss to the origin and
	/// hides it, then after 2.5 s starts a stronger looping shake and restarts spawning with
	/// allowArray02, which lacks the centre point the boss now occupies.
	/// </summary>
	protected override IEnumerator IAttackMode_12() {
        boss.AutoCreateEnergySetting(false, 1, -1, 0.1f, 0.1f, 0.9f, 0.9f, allowArray02);
        // The current move is killed first so the new MoveTo to the origin is not fighting a
        // leftover chase.
        boss.KillMove();
        boss.MoveTo(Vector2.zero, 2f, true, 1, false);
        boss.Hide();
        yield return new WaitForSeconds(2.5f);
        // This shake is left running when the routine ends; OnBreaking is where it is switched
        // off.
        ShakeManager.LoopShakeSet(1.5f, 6, 1.0f);
        ShakeManager.LoopShakeOn(true);
        boss.AutoCreateEnergySetting(true, 1, -1, 0.1f, 0.1f, 0.9f, 0.9f, allowArray02);
        boss.isLockNewAction = false;
        yield return null;
	}

    const string mKnightSquareCoreBomber = "mKnightSquareCoreBomber";
    /// <summary>
    /// Ivy that targets the player from the hidden state. It fires three volleys of three ivy
    /// pieces at the player's current x, with 0.33 s between pieces and 1 s between volleys, then a
    /// spread around the boss, then one last aimed piece. The whole routine lasts about 8.3 s.
    /// </summary>
    protected override IEnumerator IAttackMode_13() {
        int roll = Random.Range(0, 2);
        // Ten below the ground line (y -16), deeper than the -12 used by the spread routines.
        float selfGroundY = groundY -10.0f;
        float delayTime = 1.5f;

		yield return new WaitForSeconds(delayTime);

		for(int i = 0; i < 3; i++) {
			// The player's x is read through AimPlayerHorizon on every shot, so each piece follows
			// the player's latest position.
			m.FireAdvanced(mBomberIvyAttack,
				"Advance",
				"",
                    new Vector2(m.AimPlayerHorizon(100f, 1f).x, selfGroundY),
				0f,
				0,
				0f,
				0f,
				0f,
				0,
				0,
				0f,
	0f,
			1f);
			yield return new WaitForSeconds(0.33f);
		}
		yield return new WaitForSeconds(1.0f);

		for (int i = 0; i < 3; i++) {
			m.FireAdvanced(mBomberIvyAttack,
				"Advance",
				"",
				new Vector2(m.AimPlayerHorizon(100f, 1f).x, selfGroundY),
				0f,
				0,
				0f,
				0f,
				0f,
				0,
				0,
				0f,
	0f,
			1f);
			yield return new WaitForSeconds(0.33f);
		}
		yield return new WaitForSeconds(1.0f);

		for (int i = 0; i < 3; i++) {
			m.FireAdvanced(mBomberIvyAttack,
				"Advance",
				"",
				new Vector2(m.AimPlayerHorizon(100f, 1f).x, selfGroundY),
				0f,
				0,
				0f,
				0f,
				0f,
				0,
				0,
				0f,
	0f,
			1f);
			yield return new WaitForSeconds(0.33f);
		}
		// The roll is fixed at the start of the routine; with Range(0, 2) only the 12-unit and
		// 20-unit spreads can occur.
		switch (roll) {
			case 0:
				StartCoroutine(ISkillIvyAttack(transform.position, 3, 12.0f, 0.2f));
				break;
			case 1:
				StartCoroutine(ISkillIvyAttack(transform.position, 4, 20f, 0.2f));
				break;
		}
		yield return new WaitForSeconds(1.3f);

		for (int i = 0; i < 1; i++) {
			m.FireAdvanced(mBomberIvyAttack,
				"Advance",
				"",
				new Vector2(m.AimPlayerHorizon(100f, 1f).x, selfGroundY),
				0f,
				0,
				0f,
				0f,
				0f,
				0,
				0,
				0f,
	0f,
			1f);
		}
		yield return new WaitForSeconds(0.5f);

        boss.isLockNewAction = false;
        yield return null;
    }

    /// <summary>
    /// Fires wave rings of num shots from the boss's heart, 0.35 s apart, with a random start angle
    /// per ring. With num 12, shots are 30° apart and each ring starts somewhere in [0, 30), so
    /// successive rings are offset from each other.
    /// </summary>
    IEnumerator IKillCircleBoom(string name, int num, int wave) {
        float addAngle = 360f / num;
        for (int i = 0; i < wave; i++) {
            float startAngle = Random.Range(0f, addAngle);
            m.FireAdvanced(name,
                "Advance",
                "",
                boss.heartPos,
                startAngle,
                num,
                addAngle,
                10f,
                3f,
                0,
                0,
                0f,
				0f,
                1f);
            yield return new WaitForSeconds(0.35f);
        }
    }

    const string bulletTypeNormal = "mBomberSample";

    /// <summary>
    /// Fires one fan of num shots from pos with the normal bullet key. The step is always fanAngle
    /// / 12 whatever num is, so a 60° fan gives 5° steps and num 12 covers the full fan.
    /// </summary>
    IEnumerator IKillFanBoom(Vector2 pos, float startAngle, float fanAngle, int num, float speed) {
        float addAngle = fanAngle / 12;
        m.FireAdvanced(bulletTypeNormal,
            "Advance",
            "",
            pos,
            startAngle,
            num,
            addAngle,
            speed,
            10f,
            0,
            0,
            0f,
0f,
            1f);
        yield return null;
    }

    /// <summary>
    /// A three-fish bite whose target heights depend on the player's height. After a 0.6 s tell the
    /// boss acts, then one of three fish, picked at random, is the killable kind. Each fish leaves
    /// a different fire point and gets a target y through SetFireY, set 3.5 units apart.
    /// </summary>
    IEnumerator ISkillBob(Vector2 pos, bool isFaceRight, float startAngle, float speed) {
        boss.TriggerActionTip(true, 0);
        yield return new WaitForSeconds(0.6f);
        boss.DoAction(1f);
        float addAngle = 0f;
        // isFaceRight comes from boss.isFaceFlip at the call site, so the fish are sent at 0 or
        // 180 degrees to match the boss's facing.
        if (isFaceRight) {
            addAngle = 0;
        }
        else {
            addAngle = 180;
        }
        int roll = Random.Range(0, 4);
        UnityEngine.Debug.LogError(roll);
        // These fish are never added to the bombers list, so ISkillSummonCancel does not reach
        // them.
        string[] fishNames = new string[3];
        // number picks which fish (0 to 2) is the killable kind; offset shifts all three target
        // heights together by -1, 0 or 1.
        int i;
        int number = Random.Range(0, 3);
        int offset = Random.Range(-1, 2);
        // The random roll above is replaced here by the player's height. At or below y -3 the roll
        // is case 3; at or below y 3 it is case 2; above that it is case 0 or 1 at random.
        if (MyGame.m.stand.transform.position.y <= groundY + 3f) {
            roll = 3;
        }
        else if (MyGame.m.stand.transform.position.y <= groundY + 9f) {
            roll = 2;
        }
        else {
            roll = Random.Range(0, 2);
        }
        for (i = 0; i < fishNames.Length; i++) {
            if (number == i) {
                fishNames[i] = mBomberDoubleHeadPiranhaCanKill;
            }
            else {
                fishNames[i] = mBomberDoubleHeadPiranha;
            }
        }
        switch (roll) {
            case 0: {
                    // Case 0 with offset 0 targets y 8, 4.5 and 1, high lanes for a player who is
                    // far above the floor.
                    for (i = 0; i < 3; i++) {
                        (m.FireAdvanced(fishNames[i],
                            "Advance",
                            "",
                            boss.firePos[i].position,
                            startAngle,
                            2,
                            180f,
                            speed,
                            10f,
                            6,
                            0,
                            -1,
                            addAngle + 0,
                            1 + i) as Bomber).SetFireY(groundY + 14f + offset - i * 3.5f, true, 0.5f);
                    }
                    break;
                }
            // Case 1 sits one unit lower than case 0 (7, 3.5, 0) and uses a 3 + i * 2 last
            // argument (3, 5, 7) instead of 1 + i.
            case 1: {
                    for (i = 0; i < 3; i++) {
                        (m.FireAdvanced(fishNames[i],
                            "Advance",
                            "",
                            boss.firePos[i].position,
                            startAngle,
                            2,
                            180f,
                            speed,
                            10f,
                            6,
                            0,
                            -1,
                            addAngle + 0,
                            3 + i * 2) as Bomber).SetFireY(groundY + 13f + offset - i * 3.5f, true, 0.5f);
                    }
                    break;
                }
            // Case 2 with offset 0 targets y 2, -1.5 and -5, for a player in the middle band.
            case 2: {
                    for (i = 0; i < 3; i++) {
                        (m.FireAdvanced(fishNames[i],
                            "Advance",
                            "",
                            boss.firePos[i].position,
                            startAngle,
                            2,
                            180f,
                            speed,
                            10f,
                            6,
                            0,
                            -1,
                            addAngle + 0,
                            1 + i) as Bomber).SetFireY(groundY + 8.0f + offset - i * 3.5f, true, 0.5f);
                    }
                    break;
                }
            // Case 3 passes -999 to SetFireY with a 1.0 third argument instead of 0.5, for a
            // player near the floor.
            case 3: {
                    for (i = 0; i < 3; i++) {
                        (m.FireAdvanced(fishNames[i],
                            "Advance",
                            "",
                            boss.firePos[i].position,
                            startAngle,
                            2,
                            180f,
                            speed,
                            10f,
                            6,
                            0,
                            -1,
                            addAngle + 0,
                            1 + i) as Bomber).SetFireY(-999f, true, 1.0f);
                    }
                    break;
                }
        }
        yield return null;
    }

    /// <summary>
    /// Larger variant of ISkillBob with four fish in most cases and different height bands. Fire
    /// points 0 to 3 must exist on the boss, and only indexes 0 to 2 can hold the killable fish.
    /// </summary>
    IEnumerator ISkillBobAdvance(Vector2 pos, bool isFaceRight, float startAngle, float speed) {
        boss.TriggerActionTip(true, 0);
        yield return new WaitForSeconds(0.6f);
        boss.DoAction(1f);
        float addAngle = 0f;
        if (isFaceRight) {
            addAngle = 0;
        }
        else {
            addAngle = 180;
        }
        int roll = Random.Range(0, 4);
        UnityEngine.Debug.LogError(roll);
        int offset = Random.Range(-1, 2);
        // Thresholds are y -1 for case 3 and y 6 for a random case 1 or 2; above that the roll is
        // always case 0.
        if (MyGame.m.stand.transform.position.y <= groundY + 5) {
            roll = 3;
        }
        else if (MyGame.m.stand.transform.position.y <= skyY + 8) {
            roll = Random.Range(1, 3);
        }
        else {
            roll = 0;
        }
        // This local array of prefab keys hides the bombers field inside the method, so none of
        // these fish are added to the summon list.
        string[] bombers = new string[4];
        int i;
        // number is 0 to 2, so the fourth key is always the plain piranha.
        int number = Random.Range(0, 3);
        for (i = 0; i < bombers.Length; i++) {
            if (number == i) {
                bombers[i] = mBomberDoubleHeadPiranhaCanKill;
            }
            else {
                bombers[i] = mBomberDoubleHeadPiranha;
            }
        }
        switch (roll) {
            // Case 0 with offset 0 targets y 9, 5.5, 2 and -1.5; case 1 below is the same pattern
            // four units lower.
            case 0: {
                    for (i = 0; i < 4; i++) {
                        (m.FireAdvanced(bombers[i],
                            "Advance",
                            "",
                            boss.firePos[i].position,
                            startAngle,
                            2,
                            180f,
                            speed,
                            10f,
                            6,
                            0,
                            -1,
                            addAngle + 0,
                            0.8f + i) as Bomber).SetFireY(groundY + 15f + offset - i * 3.5f, true, 0.5f);
                    }
                    break;
                }
            case 1: {
                    for (i = 0; i < 4; i++) {
                        (m.FireAdvanced(bombers[i],
                            "Advance",
                            "",
                            boss.firePos[i].position,
                            startAngle,
                            2,
                            180f,
                            speed,
                            10f,
                            6,
                            0,
                            -1,
                            addAngle + 0,
                            0.8f + i) as Bomber).SetFireY(groundY + 11f + offset - i * 3.5f, true, 0.5f);
                    }
                    break;
                }
            // Case 2 fires only three fish, spaced 4 units apart from y 4 with offset 0 (4, 0,
            // -4), with the wider 3 + i * 2 last argument.
            case 2: {
                    for (i = 0; i < 3; i++) {
                        (m.FireAdvanced(bombers[i],
                            "Advance",
                            "",
                            boss.firePos[i].position,
                            startAngle,
                            2,
                            180f,
                            speed,
                            10f,
                            6,
                            0,
                            -1,
                            addAngle + 0,
                            3 + i * 2) as Bomber).SetFireY(groundY + 10f + offset - i * 4, true, 0.5f);
                    }
                    break;
                }
            // Case 3 fires from two units below each fire point, toward y -2, -4, -6 and -8 with
            // offset 0, a tight low spread for a player near the floor.
            case 3: {
                    for (i = 0; i < 4; i++) {
                        (m.FireAdvanced(bombers[i],
                            "Advance",
                            "",
                            (boss.firePos[i].position + new Vector3(0f, -2f, 0f)),
                            startAngle,
                            2,
                            180f,
                            speed,
                            10f,
                            6,
                            0,
                            -1,
                            addAngle + 0,
                            1 + i) as Bomber).SetFireY(groundY + 4f + offset - i * 2, true, 0.5f);
                    }
                    break;
                }
        }
        yield return null;
    }
}
