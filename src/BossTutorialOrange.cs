/*
 * Runs a second tutorial boss's attack modes as Unity coroutines. Mode 00 lays out eight fixed
 * blocks, plays the battle lines and shows a tip, then fires a gear bullet and sets up energy.
 * Mode 01 only waits. Mode 02 is a timed run of fans and volleys from the origin. Each mode clears
 * boss.isLockNewAction only after all of its waits.
 */
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;


public class BossTutorialOrange : BossBehavie, IBossBehavie
{

		#region Core
			// Behieve
			// ----- 攻撃中の [基本] 行動 -----

			// ------ 定数 ------
			// 新設 - Behavie の場合、Bomber で記述する
			private const string mBomber = "mBomber";
			private const string mBomberNone = "mBomberNone";
			private const string mKnightSquareCoreBomber = "mKnightSquareCoreBomber";
			private const string mBomberFeatherWhite = "mBomberFeatherWhite";
			private const string mBomberPixelLongBlock = "mBomberPixelLongBlock";

			private const string bulletGearWhiteRightNoDestory = "bulletGearWhiteRightNoDestory";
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
		boss.isLockNewAction = false;
		yield return null;
	}

	override protected IEnumerator IAttackMode_00 ()
	{
		// Blocks at x ±17.7 and ±11.04 use angle 0, and those at y ±3.34 and ±10 use angle 90. Six
		// of the eight get dontDeadByCommand, but not the pair at x ±11.04.
		m.FireAdvanced (mBomberPixelLongBlock, "Advance", null, new Vector2 (-17.7f, 0), 0, 1, 0, 0, -1f).dontDeadByCommand = true;
		m.FireAdvanced (mBomberPixelLongBlock, "Advance", null, new Vector2 (17.7f, 0), 0, 1, 0, 0, -1f).dontDeadByCommand = true;
		m.FireAdvanced (mBomberPixelLongBlock, "Advance", null, new Vector2 (11.04f, 0), 0, 1, 0, 0, -1f);
		m.FireAdvanced (mBomberPixelLongBlock, "Advance", null, new Vector2 (-11.04f, 0), 0, 1, 0, 0, -1f);
		m.FireAdvanced (mBomberPixelLongBlock, "Advance", null, new Vector2 (0f, -3.34f), 90f, 1, 0, 0, -1f).dontDeadByCommand = true;
		m.FireAdvanced (mBomberPixelLongBlock, "Advance", null, new Vector2 (0f, 3.34f), 90f, 1, 0, 0, -1f).dontDeadByCommand = true;

		m.FireAdvanced (mBomberPixelLongBlock, "Advance", null, new Vector2 (0f, 10f), 90f, 1, 0, 0, -1f).dontDeadByCommand = true;
		m.FireAdvanced (mBomberPixelLongBlock, "Advance", null, new Vector2 (0f, -10f), 90f, 1, 0, 0, -1f).dontDeadByCommand = true;


		// The blocks are placed before the lines start, so they are already on the field while the
		// lines play.
		MyGame.m.stand.StopAndWatchDrama(true);
		                                                                       var contents = boss.contentDic ["inBattleStart"].ToArray ();
		MyGame.m.uiBattleMessage.ActivateLineTrack (contents);

		while (MyGame.m.uiBattleMessage.CheckLineTrackIsRuning ()) { yield return MyHash.waitMiniSce; }

		yield return new WaitForSeconds (1f);

		MyGame.m.uiBattleMessage.SetTextInBattleTipBottom (boss.contentDic ["inBattleTip01"] [0]);

		m.FireAdvanced(mBomberNone, "Advance",
			bulletTagName: bulletGearWhiteRightNoDestory, new Vector2(0,0), 0, 1, 0, 0, -1f);

		boss.AutoCreateEnergySetting (true, num: 1, feq: -1);       boss.isLockNewAction = false;
		yield return null;
	}
	override protected IEnumerator IAttackMode_01()
	{
		// Mode 01 has no attack; it holds for 2 seconds and then releases the lock.
		yield return new WaitForSeconds (2f);
		
		boss.isLockNewAction = false;
		yield return null;
	}

	override protected IEnumerator IAttackMode_02()
	{
		float redSpeed = 7f;
		// Each step fires two shots mirrored about -90 degrees: step 0 fires both at -90, step 1
		// at -105 and -75, and step 11 at -255 and 75. The 12 steps are 0.1 seconds apart.
		for (int i = 0; i < 12; i++) 
		{
			m.FireAdvanced(mKnightSquareCoreBomber, "Advance", "", Vector2.zero, -90 - i * 15, 
				1, 0, speed: redSpeed, 8f);;
			m.FireAdvanced(mKnightSquareCoreBomber, "Advance", "", Vector2.zero, -90 + i * 15, 
				1, 0, speed: redSpeed, 8f);;

			yield return new WaitForSeconds(0.1f);
		}

		// Each wait is written as a sum. After the fan, the mode waits 2 + 0.65 + 2 + 1 + 1 + 1 +
		// 2 + 4 = 13.65 seconds in all.
		yield return new WaitForSeconds(0.5f + 1.5f);
		m.FireAdvanced(mBomberFeatherWhite, "Advance", "", Vector2.zero, 0, 12, 30f,
			speed: redSpeed, 8f);
		yield return new WaitForSeconds(0.6f + 0.05f);
		m.FireAdvanced(mBomberFeatherWhite, "Advance", "", Vector2.zero, 15f, 12, 30f,
			speed: redSpeed, 8f);
		yield return new WaitForSeconds(1.5f + 0.5f);
		// The mBomber volleys come in facing pairs: 180 then 0, first with 4 and 45 and then with
		// 5 and 36. The last pair, at 270 and 90, fires together.
		m.FireAdvanced(mBomber, "Advance", "", Vector2.zero, 180, 4, 45,
			speed: redSpeed, 12f);	
		yield return new WaitForSeconds(0.75f + 0.25f);
		m.FireAdvanced(mBomber, "Advance", "", Vector2.zero, 0, 4, 45,
			speed: redSpeed, 12f);	
		yield return new WaitForSeconds(0.5f + 0.5f);
		m.FireAdvanced(mBomber, "Advance", "", Vector2.zero, 180, 5, 36,
			speed: redSpeed , 12f);	
		yield return new WaitForSeconds(0.25f + 0.75f);
		m.FireAdvanced(mBomber, "Advance", "", Vector2.zero, 0, 5, 36,
			speed: redSpeed, 12f);	
		yield return new WaitForSeconds(1.25f + 0.75f);
		m.FireAdvanced(mBomber, "Advance", "", Vector2.zero, 270, 5, 36,
			speed: redSpeed, 12f);	
		m.FireAdvanced(mBomber, "Advance", "", Vector2.zero, 90, 5, 36,
			speed: redSpeed, 12f);	

		yield return new WaitForSeconds(4f);


		boss.isLockNewAction = false;
		yield return null;
	}

	#endregion
}
