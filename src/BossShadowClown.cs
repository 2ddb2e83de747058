/*
 * Runs a boss fight as a set of coroutine phases. SetBehavie binds the boss and collects its
 * PointAround children. Each IAttackMode coroutine stages one phase: dialogue, fans of small
 * pokers, side strikes, falling pokers, gears, a gravity stage or a ring of words. Each phase ends
 * by clearing boss.isLockNewAction. ISkillCreateWord fills currentBombers, which CustomUpdate
 * scans to keep the boss from taking hurt while any of those words live. IAttackMode_07 stores
 * killToWin and IAttackMode_08 reads it, so 07 has to run first for 08 to end the fight.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using DG.Tweening;
using UnityEngine;

public class BossShadowClown : BossBehavie, IBossBehavie
{
	private const string mBomberShootScan = "mBomberShootScan";

	private const string mBomberScanStrikeFast = "mBomberScanStrikeFast";

	private const string mEffectWaveBlueTip = "mEffectWaveBlueTip";

	private const string mBomberNone = "mBomberNone";

	private const string mBomber = "mBomber";

	private const string bulletClownBall = "bulletClownBall";

	private const string BigBullet = "BigBullet";

	private const string mBomberClownBoom = "mBomberClownBoom";

	private const string mBomberPoker = "mBomberPoker";

	private const string mBomberPokerSmall = "mBomberPokerSmall";

	private const string bulletPokerFloat = "bulletPokerFloat";

	private const string bulletPokerRotate = "bulletPokerRotate";

	private const string mBomberClownBall = "mBomberClownBall";

	private const string bulletPokerSmall = "bulletPokerSmall";

	private const string mBomberClownShadowBall = "mBomberClownShadowBall";

	private const string bulletGearWhiteRight = "bulletGearWhiteRight";

	private const string bulletGearWhiteLeft = "bulletGearWhiteLeft";

	private const string mBomberPiranhaSideAttack = "mBomberPiranhaSideAttack";

	private const string mBomberPiranhaSideAttack02 = "mBomberPiranhaSideAttack02";

	/// <summary>
	/// Assigned only in IAttackMode_07. While it is non-null, CustomUpdate keeps the boss from
	/// taking hurt whether or not it is dead, and IAttackMode_08 ends the fight once it is dead.
	/// </summary>
	private Bomber killToWin;

	private const string bgGravity = "bgGravity";

	private Enity myEnityQuestion;

	private TMPro.TextMeshPro myEnityQuestionTextMesh;

	/// <summary>
	/// Spot the boss teleports to in the opening phase, after it has been hidden.
	/// </summary>
	private Vector2 battlePos = new Vector2(0f, -2.2f);

	private Vector2 sideRT = new Vector2(15.6f, 7.8f);

	private Vector2 sideLB = new Vector2(-15.6f, -7.8f);

	private Vector2 moveSideRT = new Vector2(13.6f, 5.8f);

	private Vector2 moveSideLB = new Vector2(-11f, -5.8f);

	/// <summary>
	/// Six points handed to AutoCreateEnergySetting in IAttackMode_00 and IAttackMode_09.
	/// </summary>
	private Vector2[] allowArray01 = new Vector2[]
	{
		new Vector2(-10f, 5f),
		new Vector2(-10f, 0f),
		new Vector2(-10f, -5f),
		new Vector2(10f, 5f),
		new Vector2(10f, 0f),
		new Vector2(10f, -5f)
	};

	/// <summary>
	/// Four points handed to AutoCreateEnergySetting at the end of the gravity phase in
	/// IAttackMode_05.
	/// </summary>
	private Vector2[] allowArray02 = new Vector2[]
	{
		new Vector2(5f, 4f),
		new Vector2(-5f, 4f),
		new Vector2(5f, 0f),
		new Vector2(-5f, 0f)
	};

	private Vector2[] fourPos = new Vector2[]
	{
		new Vector2(-13.5f, 0f),
		new Vector2(-4.45f, 0f),
		new Vector2(4.45f, 0f),
		new Vector2(13.5f, 0f)
	};

	private const string mBomberDanceAimTypeC = "mBomberDanceAimTypeC";

	private const string mBomberDanceAimTypeD = "mBomberDanceAimTypeD";

	private const string bulletDanceTypeA = "bulletDanceTypeA";

	private const string bulletDanceTypeACanKill = "bulletDanceTypeACanKill";

	private const string bulletDanceTypeB = "bulletDanceTypeB";

	private const string bulletDanceTypeBCanKill = "bulletDanceTypeBCanKill";

	private Enity[] myEnityQusitionLineSide = new Enity[3];

	private const string mBomberClownPokerCore = "mBomberClownPokerCore";

	private const string mBomberPhonographDanceVertical = "mBomberPhonographDanceVertical";

	/// <summary>
	/// Holds the words spawned under the name mWord_No_CanKill. CustomUpdate keeps the boss from
	/// taking hurt while any of them is not dead.
	/// </summary>
	private List<Bomber> currentBombers = new List<Bomber>();

	/// <summary>
	/// Holds every other spawned word. The next ISkillCreateWord call dash-kills them before it
	/// spawns a new set.
	/// </summary>
	private List<Bomber> currentOthersBombers = new List<Bomber>();

	private const string mWord_No_CanKill = "mWord_No_CanKill";

	/// <summary>
	/// Filled in SetBehavie. OnBreaking uses index 0, so the boss needs at least one PointAround
	/// child.
	/// </summary>
	private PointAround[] pokerArounds;

	private Rect wordRect = new Rect(-18f, -11f, 18f, 11f);

	/// <summary>
	/// ISkillCreateWord appends 16 ring points per call, and word k is placed at index k.
	/// </summary>
	private List<Vector2> wordPosArray = new List<Vector2>();

	private List<Vector2> canMovePos = new List<Vector2>();

	/// <summary>
	/// Four x columns for SkillDropPoker. Random.Range(0, 4) on ints excludes 4, so every index
	/// 0..3 is valid.
	/// </summary>
	private float[] pokerShootPosXArray = new float[]
	{
		3f,
		1f,
		-1f,
		-3f
	};

	private Bomber bossClownBall;

	private BomberMinionControlled anotherBossClownBall;

	/// <summary>
	/// Builds a grid with 24 columns (|-12| * 2) and 8 rows (|-4| * 2). That gives 192 points, from
	/// x -12 to 11 and y -4 to 3. Each call appends to the list again. Returns itself so the caller
	/// can use it as the behaviour.
	/// </summary>
	public IBossBehavie SetBehavie(BossMain bossMain)
	{
		float startX = -12f;
		float startY = -4f;
		for (int i = 0; i < (int)(Math.Abs(startX) * 2.0); i++)
		{
			for (int j = 0; j < (int)(Math.Abs(startY) * 2.0); j++)
			{
				this.canMovePos.Add(new Vector2(startX + (float)i, startY + (float)j));
			}
		}
		this.boss = bossMain;
		this.pokerArounds = this.boss.gameObject.GetComponentsInChildren<PointAround>();
		return this;
	}

	/// <summary>
	/// Clears the flag first, so the boss takes hurt again as soon as every tracked word is dead.
	/// Exception: a set killToWin forces the flag back to true.
	/// </summary>
	public void CustomUpdate()
	{
		this.boss.isDramaNoHurt = false;
		if (this.currentBombers.Count > 0)
		{
			foreach (Bomber current in this.currentBombers)
			{
				if (!current.isDead)
				{
					this.boss.isDramaNoHurt = true;
				}
			}
		}
		if (this.killToWin != null)
		{
			this.boss.isDramaNoHurt = true;
		}
	}

	/// <summary>
	/// Halts movement, releases the heart from its static position, blanks the question text and
	/// switches off the first PointAround. After that it stops auto chase and hands over to the
	/// base class.
	/// </summary>
	public override void OnBreaking()
	{
		this.boss.KillMove();
		this.boss.SwitchHeartPutStaticPos(false, Vector2.zero);
		// Guarded because the text mesh may be unset.
		if (this.myEnityQuestionTextMesh != null)
		{
			this.myEnityQuestionTextMesh.text = "";
		}
		this.pokerArounds[0].TriggerOff();
		this.StopAutoChase();
		base.OnBreaking();
	}

	private string PickBulletNameCommon()
	{
		// Random.Range on floats gives roughly a 50/50 split between the two names.
		if (UnityEngine.Random.Range(0f, 100f) < 50f)
		{
			return "bulletDanceTypeB";
		}
		return "bulletDanceTypeA";
	}

	private string PickBulletNamePurple()
	{
		if (UnityEngine.Random.Range(0f, 100f) < 50f)
		{
			return "bulletDanceTypeACanKill";
		}
		return "bulletDanceTypeBCanKill";
	}

	protected override IEnumerator IAttackMode_continueBattle()
	{
		int currentProcess = this.boss.currentProcess;
		// The first test adds nothing, so only process 1 teleports the boss to x = -13, keeping
		// its y.
		if (currentProcess != 0 && currentProcess == 1)
		{
			this.boss.TelepleTo(new Vector2(-13f, this.boss.transform.position.y));
		}
		this.boss.isLockNewAction = false;
		yield return null;
	}

	/// <summary>
	/// Opening: freeze the player to watch, hide and reappear at battlePos, and play the start
	/// lines. Then start the word ring in parallel and fire four shadow balls one second apart.
	/// Finally, turn energy creation on with allowArray01.
	/// </summary>
	protected override IEnumerator IAttackMode_00()
	{
		MyGame.m.stand.StopAndWatchDrama(true, false, 0f, false);
		this.boss.Hide(1f);
		yield return new WaitForSeconds(1.5f);
		this.boss.AnimCustomTrigger("t_startLoop", 1f);
		this.boss.TelepleTo(this.battlePos);
		this.boss.Show(1f);
		string[] args = this.boss.contentDic["inBattleStartClown"].ToArray();
		MyGame.m.uiBattleMessage.ActivateLineTrack(args, true);
		// Polls each short tick until the dialogue track finishes, so the fight waits for the
		// lines.
		while (MyGame.m.uiBattleMessage.CheckLineTrackIsRuning())
		{
			yield return MyHash.waitMiniSce;
		}
		yield return new WaitForSeconds(3f);
		this.boss.FlyPerformer(true);
		// Started without waiting, so the words spawn while the shadow balls below are fired.
		base.StartCoroutine(this.ISkillCreateWord(false));
		this.m.FireAdvanced("mBomberClownShadowBall", "Advance", null, Vector2.zero, 0f, 1, 0f, 0f, 0f, 0, 0, 0f, 0f, 1f);
		yield return new WaitForSeconds(1f);
		this.m.FireAdvanced("mBomberClownShadowBall", "Advance", null, Vector2.zero, 0f, 1, 0f, 0f, 0f, 0, 0, 0f, 0f, 1f);
		yield return new WaitForSeconds(1f);
		this.m.FireAdvanced("mBomberClownShadowBall", "Advance", null, Vector2.zero, 0f, 1, 0f, 0f, 0f, 0, 0, 0f, 0f, 1f);
		yield return new WaitForSeconds(1f);
		this.m.FireAdvanced("mBomberClownShadowBall", "Advance", null, Vector2.zero, 0f, 1, 0f, 0f, 0f, 0, 0, 0f, 0f, 1f);
		yield return new WaitForSeconds(1f);
		this.boss.AutoCreateEnergySetting(true, 1, -1f, 0.1f, 0.1f, 0.9f, 0.9f, this.allowArray01, null);
		this.boss.isLockNewAction = false;
		yield return null;
	}

	/// <summary>
	/// Shifts startAngle so it marks the centre of the fan. It then fires one burst of num pokers
	/// per wave, each step rangeAngle / wave apart. Example: start 0, range 90, wave 7 gives -45,
	/// -32.1, ... up to 32.1, so the +45 edge is never reached. With isReverse the angles begin at
	/// +45 and step down to -32.1. A wave of 0 fires nothing.
	/// </summary>
	private IEnumerator IBomberFan(Vector2 pos, int num, int wave, float startAngle, float rangeAngle, float delayTime = 0.05f, bool isReverse = false)
	{
		startAngle -= rangeAngle * 0.5f;
		for (int i = 0; i < wave; i++)
		{
			float angle = 0f;
			if (isReverse)
			{
				angle = startAngle + rangeAngle - (float)i * (rangeAngle / (float)wave);
			}
			else
			{
				angle = startAngle + (float)i * (rangeAngle / (float)wave);
			}
			this.m.FireAdvanced("mBomberPoker", "Advance", "bulletPokerSmall", pos, angle, num, 7.5f, 6f, 12f, 0, 0, 0f, 0f, 1f);
			yield return new WaitForSeconds(delayTime);
		}
		yield break;
	}

	/// <summary>
	/// A plain five-second pause before the next action.
	/// </summary>
	protected override IEnumerator IAttackMode_01()
	{
		yield return new WaitForSeconds(5f);
		this.boss.isLockNewAction = false;
		yield return null;
	}

	/// <summary>
	/// Spawns words on two rings of eight points. One ring has radius 6 around (-7.7, 0), the other
	/// radius 7 around (7.7, 0), each spaced 45° from its own random start angle. The name list
	/// from OnlyForShadowWordSort decides which word lands on each point. Words named
	/// mWord_No_CanKill go to currentBombers and the rest to currentOthersBombers.
	/// </summary>
	private IEnumerator ISkillCreateWord(bool isNeedWait)
	{
		// Cleared before any wait, so earlier words stop keeping the boss from taking hurt as soon
		// as this starts.
		this.currentBombers.Clear();
		if (isNeedWait)
		{
			yield return new WaitForSeconds(10f);
		}
		foreach (Bomber current in this.currentOthersBombers)
		{
			// Null-checked because the "as Bomber" casts below store null when the fired object is
			// not a Bomber.
			if (current != null && !current.isDead)
			{
				current.DashKillCustom();
			}
		}
		this.currentOthersBombers.Clear();
		yield return new WaitForSeconds(2f);
		string[] sShffleArray = this.m.OnlyForShadowWordSort();
		float randomAngle = UnityEngine.Random.Range(0f, 360f);
		for (int i = 0; i < 8; i++)
		{
			this.wordPosArray.Add(AngleTool.GetCirelePos(randomAngle + (float)(45 * i), 6f, new Vector2(-7.7f, 0f)));
		}
		randomAngle = UnityEngine.Random.Range(0f, 360f);
		for (int j = 0; j < 8; j++)
		{
			this.wordPosArray.Add(AngleTool.GetCirelePos(randomAngle + (float)(45 * j), 7f, new Vector2(7.7f, 0f)));
		}
		ShakeManager.OneShot();
		// Index k reads wordPosArray, so the name list must not be longer than the points held
		// there.
		for (int k = 0; k < sShffleArray.Length; k++)
		{
			yield return new WaitForSeconds(0.02f);
			if (sShffleArray[k] == "mWord_No_CanKill")
			{
				this.currentBombers.Add(this.m.FireAdvanced(sShffleArray[k], "Advance", null, this.wordPosArray[k], 0f, 1, 0f, 0f, 0f, 0, 0, -1f, 180f, 0f) as Bomber);
			}
			else
			{
				float time = 0f;
				this.currentOthersBombers.Add(this.m.FireAdvanced(sShffleArray[k], "Advance", null, this.wordPosArray[k], 0f, 1, 0f, 0f, 0f, 0, 0, -1f, 180f, time) as Bomber);
			}
		}
		yield break;
	}

	protected override IEnumerator IAttackMode_02()
	{
		// Move's return value is used as the wait length, so the fans start only after the boss
		// reaches (-13, 0).
		yield return new WaitForSeconds(this.Move(new Vector2(-13f, 0f), 0.2f, true, 1f, false));
		base.StartCoroutine(this.IBomberFan(this.boss.heartPos, 1, 7, 0f, 90f, 0.05f, false));
		yield return new WaitForSeconds(1f);
		base.StartCoroutine(this.IBomberFan(this.boss.heartPos, 1, 9, 0f, 270f, 0.05f, false));
		if (MyGame.difficultyValue >= 2)
		{
			yield return new WaitForSeconds(1f);
		}
		else
		{
			yield return new WaitForSeconds(3f);
		}
		// currentArgs[0] picks the pattern. Any value other than 0, 1 or 2 skips straight to the
		// closing wait.
		int state = (int)this.currentArgs[0];
		switch (state)
		{
		// Top and bottom columns at x = 0, 4, 8, 12 fire fans centred on 225° and 135°. Then
		// columns at x = 6, 2, -2, -6 fire fans centred on 315° and 45°, one column pair every
		// half second.
		case 0:
			for (int i = 0; i < 4; i++)
			{
				base.StartCoroutine(this.IBomberFan(new Vector2((float)(i * 4), 9f), 1, 3, 225f, 60f, 0.05f, false));
				base.StartCoroutine(this.IBomberFan(new Vector2((float)(i * 4), -9f), 1, 3, 135f, 60f, 0.05f, true));
				yield return new WaitForSeconds(0.5f);
			}
			for (int j = 0; j < 4; j++)
			{
				base.StartCoroutine(this.IBomberFan(new Vector2((float)(6 + j * -4), 9f), 1, 3, 315f, 60f, 0.05f, false));
				base.StartCoroutine(this.IBomberFan(new Vector2((float)(6 + j * -4), -9f), 1, 3, 45f, 60f, 0.05f, true));
				yield return new WaitForSeconds(0.5f);
			}
			break;
		// Ten column pairs from x = -12 to 15 in steps of 3 fire fans straight down from y 10 and
		// straight up from y -10.
		case 1:
			for (int k = 0; k < 10; k++)
			{
				base.StartCoroutine(this.IBomberFan(new Vector2((float)(-12 + k * 3), 10f), 1, 3, 270f, 60f, 0.05f, false));
				base.StartCoroutine(this.IBomberFan(new Vector2((float)(-12 + k * 3), -10f), 1, 3, 90f, 60f, 0.05f, true));
				yield return new WaitForSeconds(0.5f);
			}
			break;
		// Wide 180° fans from the four corners, then from four points nearer the middle, paired
		// with short pauses between pairs.
		case 2:
			base.StartCoroutine(this.IBomberFan(new Vector2(-12f, 8f), 1, 6, 315f, 180f, 0.05f, false));
			base.StartCoroutine(this.IBomberFan(new Vector2(-12f, -8f), 1, 6, 45f, 180f, 0.05f, false));
			yield return new WaitForSeconds(1f);
			base.StartCoroutine(this.IBomberFan(new Vector2(12f, -8f), 1, 6, 135f, 180f, 0.05f, false));
			base.StartCoroutine(this.IBomberFan(new Vector2(12f, 8f), 1, 6, 225f, 180f, 0.05f, false));
			yield return new WaitForSeconds(2f);
			base.StartCoroutine(this.IBomberFan(new Vector2(-9f, -8f), 1, 6, 45f, 180f, 0.05f, false));
			base.StartCoroutine(this.IBomberFan(new Vector2(9f, -8f), 1, 6, 135f, 180f, 0.05f, false));
			yield return new WaitForSeconds(1f);
			base.StartCoroutine(this.IBomberFan(new Vector2(-9f, 8f), 1, 6, 315f, 180f, 0.05f, false));
			base.StartCoroutine(this.IBomberFan(new Vector2(9f, 8f), 1, 6, 225f, 180f, 0.05f, false));
			yield return new WaitForSeconds(0.5f);
			break;
		}
		// Higher difficulty shortens the rest before the next action: 4.5, 6 or 7 seconds, plus
		// 1.5.
		if (MyGame.difficultyValue >= 3)
		{
			yield return new WaitForSeconds(4.5f);
		}
		else if (MyGame.difficultyValue >= 2)
		{
			yield return new WaitForSeconds(6f);
		}
		else
		{
			yield return new WaitForSeconds(7f);
		}
		yield return new WaitForSeconds(1.5f);
		this.boss.isLockNewAction = false;
		yield return null;
	}

	/// <summary>
	/// Always places gears on the left and right. Difficulty 2 adds one at the bottom and
	/// difficulty 3 one at the top as well, so two, three or four gears appear.
	/// </summary>
	protected override IEnumerator IAttackMode_03()
	{
		if (MyGame.difficultyValue >= 3)
		{
			this.m.FireAdvanced("mBomberNone", "Advance", "bulletGearWhiteRight", new Vector2(0f, 11f), 0f, 1, 0f, 0f, -1f, 0, 0, 0f, 0f, 1f);
		}
		if (MyGame.difficultyValue >= 2)
		{
			this.m.FireAdvanced("mBomberNone", "Advance", "bulletGearWhiteLeft", new Vector2(0f, -11f), 0f, 1, 0f, 0f, -1f, 0, 0, 0f, 0f, 1f);
		}
		this.m.FireAdvanced("mBomberNone", "Advance", "bulletGearWhiteRight", new Vector2(-12f, 0f), 0f, 1, 0f, 0f, -1f, 0, 0, 0f, 0f, 1f);
		this.m.FireAdvanced("mBomberNone", "Advance", "bulletGearWhiteLeft", new Vector2(12f, 0f), 0f, 1, 0f, 0f, -1f, 0, 0, 0f, 0f, 1f);
		this.boss.isLockNewAction = false;
		yield return null;
	}

	/// <summary>
	/// For each x in args, fires two piranha side attacks from (x + space, 12) and (x - space, 12),
	/// then waits perSec. Example: x = 0 with space 8 gives (8, 12) and (-8, 12).
	/// </summary>
	private IEnumerator ISkillSideAttack(float[] args, float space = 3.5f, float perSec = 0.5f)
	{
		Vector2 adjust = new Vector2(space, 0f);
		for (int i = 0; i < args.Length; i++)
		{
			Vector2 mid = new Vector2(args[i], 12f);
			this.m.FireAdvanced("mBomberPiranhaSideAttack", "Advance", null, mid + adjust, 0f, 1, 0f, 0f, 0f, 0, 1, 20f, 270f, 8f);
			this.m.FireAdvanced("mBomberPiranhaSideAttack", "Advance", null, mid - adjust, 0f, 1, 0f, 0f, 0f, 0, 0, 20f, 270f, 8f);
			yield return new WaitForSeconds(perSec);
		}
		yield break;
	}

	protected override IEnumerator IAttackMode_04()
	{
		float[] args = new float[]
		{
			0f,
			2f,
			4f,
			6f,
			4f,
			2f,
			0f,
			-2f,
			-4f,
			-6f,
			-6f,
			-6f,
			-4f,
			-4f,
			-2f,
			-0f
		};
		// 16 entries at 0.5 s each last 8 s, which matches the wait below, so the lock is released
		// once the last strike is out.
		base.StartCoroutine(this.ISkillSideAttack(args, 8f, 0.5f));
		yield return new WaitForSeconds(8f);
		this.boss.isLockNewAction = false;
		yield return null;
	}

	/// <summary>
	/// Stops energy creation, moves the boss to (0, 5), and spawns the gravity background. It then
	/// sets player gravity to 7 and lays four phonograph dancers along the bottom. Energy creation
	/// resumes with allowArray02.
	/// </summary>
	protected override IEnumerator IAttackMode_05()
	{
		this.boss.AutoCreateEnergySetting(false, 1, -1f, 0.1f, 0.1f, 0.9f, 0.9f, null, null);
		yield return new WaitForSeconds(this.Move(new Vector2(0f, 5f), 0.2f, true, 1f, false));
		MyGame.m.toolLoadMusicLevel.CreateEnity("bgGravity", new Vector2(0f, -2.5f), null);
		MyGame.m.stand.SetGravity(true, 7f);
		this.boss.AnimCustomTrigger("t_startEnd", 1f);
		yield return new WaitForSeconds(4f);
		this.boss.AnimCustomTrigger("t_preAction", 1.5f);
		this.m.FireAdvanced("mBomberPhonographDanceVertical", "Advance", "", new Vector2(-15f, -10.5f), 0f, 0, 0f, 0f, 0f, 0, 0, 0f, 0f, 1f);
		this.m.FireAdvanced("mBomberPhonographDanceVertical", "Advance", "", new Vector2(14.25f, -9.5f), 0f, 0, 0f, 0f, 0f, 0, 1, 0f, 0f, 1f);
		yield return new WaitForSeconds(0.025f);
		this.m.FireAdvanced("mBomberPhonographDanceVertical", "Advance", "", new Vector2(-7f, -11.25f), 0f, 0, 0f, 0f, 0f, 0, 0, 0f, 0f, 1f);
		yield return new WaitForSeconds(0.025f);
		this.m.FireAdvanced("mBomberPhonographDanceVertical", "Advance", "", new Vector2(6.5f, -12f), 0f, 0, 0f, 0f, 0f, 0, 1, 0f, 0f, 1f);
		yield return new WaitForSeconds(1f);
		this.boss.AutoCreateEnergySetting(true, 1, -1f, 0.1f, 0.1f, 0.9f, 0.9f, this.allowArray02, null);
		this.boss.isLockNewAction = false;
		yield return null;
	}

	protected override IEnumerator IAttackMode_06()
	{
		float[] args = new float[]
		{
			0f,
			2f,
			4f,
			6f,
			4f,
			2f,
			0f,
			-2f,
			-4f,
			-6f,
			-6f,
			-6f,
			-4f,
			-4f,
			-2f,
			-0f
		};
		// 16 entries at 0.375 s take 6 s. The loop below also takes 2 × (0.6 + 2.4) = 6 s, so both
		// finish together.
		base.StartCoroutine(this.ISkillSideAttack(args, 8f, 0.375f));
		for (int i = 0; i < 2; i++)
		{
			base.StartCoroutine(this.SkillDropPoker());
			yield return new WaitForSeconds(0.6f);
			// On difficulty 2 and up, a second drop follows 0.6 s later. It picks its column on
			// its own, so it can repeat the first.
			if (MyGame.difficultyValue >= 2)
			{
				base.StartCoroutine(this.SkillDropPoker());
			}
			yield return new WaitForSeconds(2.4f);
		}
		this.boss.isLockNewAction = false;
		yield return null;
	}

	/// <summary>
	/// Shows the warning effect twice, one short tick apart, at a random column at y 10. It then
	/// drops a poker at 270°, and after half a second fires a scan from the same point.
	/// </summary>
	private IEnumerator SkillDropPoker()
	{
		int randomIndex = UnityEngine.Random.Range(0, 4);
		Vector2 shootPos = new Vector2(this.pokerShootPosXArray[randomIndex], 10f);
		this.m.FireBase("mEffectWaveBlueTip", shootPos, 0f, 1, 0f, 0f, 2f, 0, 0, 0);
		yield return MyHash.waitMiniSce;
		this.m.FireBase("mEffectWaveBlueTip", shootPos, 0f, 1, 0f, 0f, 2f, 0, 0, 0);
		this.m.FireAdvanced("mBomberPoker", "Advance", null, shootPos, 270f, 1, 0f, 10f, 6f, 0, 0, 0f, 0f, 1f);
		yield return new WaitForSeconds(0.5f);
		this.m.FireAdvanced("mBomberShootScan", "Advance", null, shootPos, 270f, 1, 0f, 20f, 6f, 0, 0, 0f, 0f, 1f);
		yield break;
	}

	protected override IEnumerator IAttackMode_07()
	{
		this.boss.AnimCustomTrigger("t_startLoop", 1f);
		// OnlyForShadowWordEvent supplies the target. From here on, CustomUpdate keeps the boss
		// from taking hurt.
		this.killToWin = this.m.OnlyForShadowWordEvent();
		this.boss.isLockNewAction = false;
		yield return null;
	}

	protected override IEnumerator IAttackMode_08()
	{
		// Waits one short tick before checking killToWin. If it is unset or still alive, this
		// phase only unlocks the next action.
		yield return MyHash.waitMiniSce;
		if (this.killToWin != null && this.killToWin.isDead)
		{
			yield return new WaitForSeconds(0.5f);
			MyGame.m.toolLoadMusicLevel.currentBossMain.DeadPerformer(false);
		}
		this.boss.isLockNewAction = false;
		yield return null;
	}

	/// <summary>
	/// Dialogue break: energy creation stops and the player watches until the lines end. Then
	/// control returns and energy creation resumes with allowArray01.
	/// </summary>
	protected override IEnumerator IAttackMode_09()
	{
		MyGame.m.stand.StopAndWatchDrama(true, false, 0f, false);
		this.boss.AutoCreateEnergySetting(false, 1, -1f, 0.1f, 0.1f, 0.9f, 0.9f, this.allowArray01, null);
		string[] args = this.boss.contentDic["inBattleContent01"].ToArray();
		MyGame.m.uiBattleMessage.ActivateLineTrack(args, true);
		while (MyGame.m.uiBattleMessage.CheckLineTrackIsRuning())
		{
			yield return MyHash.waitMiniSce;
		}
		MyGame.m.stand.StopAndWatchDrama(false, false, 0f, false);
		this.boss.AutoCreateEnergySetting(true, 1, -1f, 0.1f, 0.1f, 0.9f, 0.9f, this.allowArray01, null);
		this.boss.isLockNewAction = false;
		yield return null;
	}
}
