/*
 * Runs a tutorial boss's attack modes as Unity coroutines: an opening mode that plays the battle
 * lines and sets up energy, then three laser patterns fired from the left and right sides. Each
 * mode steps through fixed waits and clears boss.isLockNewAction as its last step, after all of
 * its waits have passed. Mode 03 also starts ICircle and ISniper as separate coroutines. Both use
 * the firePos field as their spawn point and keep running on their own after the mode returns.
 */
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;


public class BossTutorialBlue : BossBehavie, IBossBehavie
{

		#region Core
			// Behieve
			// ----- 攻撃中の [基本] 行動 -----

			// ------ 定数 ------
			// 新設 - Behavie の場合、Bomber で記述する
			private const string mBomber = "mBomber";
			private const string mBomberNone = "mBomberNone";
			private const string mBomberArchonLaser = "mBomberArchonLaser";
			private const string bulletArchonLaser = "bulletArchonLaser";
			private const string bulletArchonLaserBlue = "bulletArchonLaserBlue";
			private const string bulletArchonLaserWhite = "bulletArchonLaserWhite";

			private const string mKnightSquareCoreBomber = "mKnightSquareCoreBomber";

			private const string bulletBossArchon = "bulletBossArchon";

			private const string mBomberScanStrikeFast = "mBomberScanStrikeFast";

			// ------ 変数 ------
			private Vector2 posRight = new Vector2(12f, 0f);
			private Vector2 posLeft = new Vector2(-12f, 0f);
			private Vector2 firePos = new Vector2(0f, 4.5f);
		#endregion

	#region インターフェイスの実装
	public IBossBehavie SetBehavie(BossMain bossMain)
	{
		this.boss = bossMain;
		return this;
	}

	public void CustomUpdate ()
	{
	}
	#endregion

	public override void OnBreaking()
	{
		base.OnBreaking();
	}

	#region IAttackMode
	// コンティニューで再開した時の挙動
	override protected IEnumerator IAttackMode_continueBattle ()
	{
		switch (boss.currentProcess) {
		}
		// Resuming from a continue only releases the lock and waits one frame.
		boss.isLockNewAction = false;
		yield return null;
	}

	override protected IEnumerator IAttackMode_00 ()
	{
		MyGame.m.stand.StopAndWatchDrama(true);
		                                                                       // Both "inBattleStart" and "inBattleTip01" are read
		                                                                       // from contentDic by key with no check, so both
		                                                                       // entries must exist.
		                                                                       var contents = boss.contentDic ["inBattleStart"].ToArray ();
		MyGame.m.uiBattleMessage.ActivateLineTrack (contents);

		// Polls every MyHash.waitMiniSce until the line track stops, so the tip and the energy
		// setup come only after the last line.
		while (MyGame.m.uiBattleMessage.CheckLineTrackIsRuning ()) { yield return MyHash.waitMiniSce; }

		yield return new WaitForSeconds (1f);

		MyGame.m.uiBattleMessage.SetTextInBattleTipBottom (boss.contentDic ["inBattleTip01"] [0]);

		// A frequency of -1 is passed here, with at most one energy at a time; the next action is
		// unlocked right after.
		boss.AutoCreateEnergySetting (true, num: 1, feq: -1);       boss.isLockNewAction = false;
		yield return null;
	}
	override protected IEnumerator IAttackMode_01()
	{
		// Define the two firing positions first
		Vector2 posRight = new Vector2(12f, 0f);
		Vector2 posLeft = new Vector2(-12f, 0f);
	
		// Left first
		m.FireAdvanced(mBomberNone, "Advance", bulletArchonLaserBlue, posLeft, 
			225f, 1, 0, 0, 6, rotateLogic: 0, isBomberFlip: 0, bommberFirstMoveTime: 0, 0, 1);
		// The right laser mirrors the left one, with angle 135 instead of 225 and isBomberFlip 1.
		// It leaves the two trailing arguments that the left call passes as 0 and 1 at their
		// defaults.
		m.FireAdvanced(mBomberNone, "Advance", bulletArchonLaserBlue, posRight, 
			135f, 1, 0, 0, 6, rotateLogic: 0, isBomberFlip: 1);
		// The gaps after the four pairs run 6, 4.5, 3 and 6 seconds, so the mode lasts 19.5
		// seconds.
		yield return new WaitForSeconds(6f);

		// Left first
		m.FireAdvanced(mBomberNone, "Advance", bulletArchonLaserBlue, posLeft, 
			225f, 1, 0, 0, 6, rotateLogic: 0, isBomberFlip: 0, bommberFirstMoveTime: 0, 0, 1);
		m.FireAdvanced(mBomberNone, "Advance", bulletArchonLaserBlue, posRight, 
			135f, 1, 0, 0, 6, rotateLogic: 0, isBomberFlip: 1);
		yield return new WaitForSeconds(4.5f);
		     
		// Left first
		m.FireAdvanced(mBomberNone, "Advance", bulletArchonLaserBlue, posLeft, 
			225f, 1, 0, 0, 6, rotateLogic: 0, isBomberFlip: 0, bommberFirstMoveTime: 0, 0, 1);
		m.FireAdvanced(mBomberNone, "Advance", bulletArchonLaserBlue, posRight, 
			135f, 1, 0, 0, 6, rotateLogic: 0, isBomberFlip: 1);
		yield return new WaitForSeconds(3f);

		// Left first
		m.FireAdvanced(mBomberNone, "Advance", bulletArchonLaserBlue, posLeft, 
			225f, 1, 0, 0, 6, rotateLogic: 0, isBomberFlip: 0, bommberFirstMoveTime: 0, 0, 1);
		m.FireAdvanced(mBomberNone, "Advance", bulletArchonLaserBlue, posRight, 
			135f, 1, 0, 0, 6, rotateLogic: 0, isBomberFlip: 1);
		yield return new WaitForSeconds(6f);
		
		boss.isLockNewAction = false;
		yield return null;
	}

	override protected IEnumerator IAttackMode_02()
	{
		Vector2 posRight = new Vector2(12f, 0f);
		Vector2 posLeft = new Vector2(-12f, 0f);
		
		// Lasers go out one at a time, left then right 1.5 seconds later, with 3 seconds before
		// the next pair. Each side alternates between bulletArchonLaserBlue and bulletArchonLaser.
		// With the lead-in and the final pause the mode lasts 3 + 4 × 4.5 + 2 = 23 seconds.
		yield return new WaitForSeconds(3f);
		m.FireAdvanced(mBomberNone, "Advance", bulletArchonLaserBlue, posLeft, 
			225f, 1, 0, 0, 6, rotateLogic: 0, isBomberFlip: 0, bommberFirstMoveTime: 0, 0, 1);
		yield return new WaitForSeconds(1.5f);
		m.FireAdvanced(mBomberNone, "Advance", bulletArchonLaser, posRight, 
			135f, 1, 0, 0, 6, rotateLogic: 0, isBomberFlip: 1);
		yield return new WaitForSeconds(3f);

		m.FireAdvanced(mBomberNone, "Advance", bulletArchonLaser, posLeft, 
			225f, 1, 0, 0, 6, rotateLogic: 0, isBomberFlip: 0, bommberFirstMoveTime: 0, 0, 1);
		yield return new WaitForSeconds(1.5f);
		m.FireAdvanced(mBomberNone, "Advance", bulletArchonLaserBlue, posRight, 
			135f, 1, 0, 0, 6, rotateLogic: 0, isBomberFlip: 1);
		yield return new WaitForSeconds(3f);
		m.FireAdvanced(mBomberNone, "Advance", bulletArchonLaserBlue, posLeft, 
			225f, 1, 0, 0, 6, rotateLogic: 0, isBomberFlip: 0, bommberFirstMoveTime: 0, 0, 1);
		yield return new WaitForSeconds(1.5f);
		m.FireAdvanced(mBomberNone, "Advance", bulletArchonLaser, posRight, 
			135f, 1, 0, 0, 6, rotateLogic: 0, isBomberFlip: 1);
		yield return new WaitForSeconds(3f);

		m.FireAdvanced(mBomberNone, "Advance", bulletArchonLaser, posLeft, 
			225f, 1, 0, 0, 6, rotateLogic: 0, isBomberFlip: 0, bommberFirstMoveTime: 0, 0, 1);
		yield return new WaitForSeconds(1.5f);
		m.FireAdvanced(mBomberNone, "Advance", bulletArchonLaserBlue, posRight, 
			135f, 1, 0, 0, 6, rotateLogic: 0, isBomberFlip: 1);
		yield return new WaitForSeconds(3f);
		// --- Final pause ---
		yield return new WaitForSeconds(2f);
		
		boss.isLockNewAction = false;
		yield return null;
	}
	#endregion
	
	override protected IEnumerator IAttackMode_03()
	{
		// Define the two firing positions first
		Vector2 posRight = new Vector2(12f, -2.5f);
		// These locals hide the fields of the same name and sit 2.5 lower, so this mode's lasers
		// start below those of modes 01 and 02.
		Vector2 posLeft = new Vector2(-12f, -2.5f);
		// ICircle runs beside this coroutine: 36 shots at 0.33 seconds take 11.88 seconds, just
		// under the 12 seconds of waits here.
		StartCoroutine(ICircle());
	
		m.FireAdvanced(mBomberNone, "Advance", bulletArchonLaserBlue, posLeft, 
			225f, 1, 0, 0, 6, rotateLogic: 0, isBomberFlip: 0, bommberFirstMoveTime: 0, 0, 1);
		yield return new WaitForSeconds(3);
		// Snipers start at 3, 6, 9 and 12 seconds, each one 3 seconds after a laser.
		StartCoroutine(ISniper());
	
		m.FireAdvanced(mBomberNone, "Advance", bulletArchonLaserBlue, posRight, 
			135f, 1, 0, 0, 6, rotateLogic: 0, isBomberFlip: 1);
		yield return new WaitForSeconds(3);
		StartCoroutine(ISniper());
	
		m.FireAdvanced(mBomberNone, "Advance", bulletArchonLaserBlue, posLeft, 
			225f, 1, 0, 0, 6, rotateLogic: 0, isBomberFlip: 0, bommberFirstMoveTime: 0, 0, 1);
		yield return new WaitForSeconds(3);
		StartCoroutine(ISniper());
	
		m.FireAdvanced(mBomberNone, "Advance", bulletArchonLaserBlue, posRight, 
			135f, 1, 0, 0, 6, rotateLogic: 0, isBomberFlip: 1);
		yield return new WaitForSeconds(3);
		StartCoroutine(ISniper());
	
		// The fourth sniper was started just before this, so its second shot fires 0.75 seconds
		// after the lock is released.
		boss.isLockNewAction = false;
		yield return null;
	}

	/// <summary>
	/// Fires 9 rounds of four shots 90 degrees apart, and each round is turned a further 10
	/// degrees. Odd rounds add 180, which keeps the same four directions but starts from the
	/// opposite one. Round 1 fires at 190, 280, 370 and 460, that is 190, 280, 10 and 100.
	/// </summary>
	private IEnumerator ICircle() {
		float redSpeed = 7f;
		for (int i = 0; i < 9; i++) 
		{
			for (var j = 0; j < 4; j++) 
			{
				if (i % 2 == 0) 
				{
					m.FireAdvanced(mKnightSquareCoreBomber, "Advance", "", firePos, 10 * i + j * 90f, 
						1, 0, speed: redSpeed, 8f);;
				} else {
					m.FireAdvanced(mKnightSquareCoreBomber, "Advance", "", firePos, 10 * i + 180 + j * 90f, 
						1, 0, speed: redSpeed, 8f);;
				}
				// The wait sits inside the inner loop, so the four shots of a round come out one
				// by one.
				yield return new WaitForSeconds(0.33f);
		    }
		}
	}

	/// <summary>
	/// The angle is worked out once, from boss.heartPos offset by firePos. That is the same offset
	/// both shots spawn at, so the second shot follows the line of the first even if the player
	/// moves during the 0.75-second gap.
	/// </summary>
	private IEnumerator ISniper() {
		float angle = m.AimPlayerAngle(boss.heartPos + firePos, usePersent: 75f, aimDis: 7f);
		m.FireAdvanced(mBomberScanStrikeFast, "Advance", null, firePos, angle, 1, 0f, 0f, 0.5f);
		yield return new WaitForSeconds(0.75f);
		m.FireAdvanced(mBomberNone, "Advance", bulletBossArchon, firePos, angle, 1, 0f, 35f, 6f);;
	}
}
