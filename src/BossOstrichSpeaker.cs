/*
 * Runs a boss fight as a set of coroutine attack modes that move the shared BossMain between fixed
 * points, fire feather patterns through helper coroutines, and in several modes type a random
 * arithmetic equation into a text entity before firing mBomberDataBrokenLaser columns over one
 * half of the arena. Whether those columns fall left or right depends on whether the equation was
 * shown correct. SetBehavie must supply the BossMain first, and CustomUpdate must run before any
 * question mode, because it creates the question entity and caches its TextMeshPro. Helpers
 * started with StartCoroutine run alongside the mode that started them, so each mode's own waits
 * set its pacing. Every attack mode ends by clearing boss.isLockNewAction.
 */
using UnityEngine;
using TMPro;
using System.Collections;
using System.Collections.Generic;

public class BossOstrichSpeaker : BossBehavie, IBossBehavie {
	/// <summary>
	/// Tag strings passed as the name argument to the firing helpers and to m.FireAdvanced. The
	/// Delay variants go to ISkillSwirlSmall and the straight-line patterns; the plain ones go to
	/// the ring bursts, the fans and ISkillSwirl.
	/// </summary>
	private const string mBomberFeatherWhite = "mBomberFeatherWhite";
	private const string mBomberFeather = "mBomberFeather";
	private const string mBomberFeatherWhiteDelay = "mBomberFeatherWhiteDelay";
	private const string mBomberFeatherDelay = "mBomberFeatherDelay";
	private const string mBomberNone = "mBomberNone";
	private const string bulletAnsYes = "bulletAnsYes";
	private const string bulletAnsNo = "bulletAnsNo";
	/// <summary>
	/// Entity names given to CreateEnity: enityQuestion for the text display, enityQusitionLineSide
	/// for the two side entities.
	/// </summary>
	private const string enityQuestion = "enityQuestion";
	private const string mBomberDataBrokenLaser = "mBomberDataBrokenLaser";
	private const string enityQusitionLineSide = "enityQusitionLineSide";

	/// <summary>
	/// standLeftPos and standRightPos mirror each other at y -3. standGroundRight is the right spot
	/// lowered to the ground height spearkerGround (-6), the same height the ground walks in modes
	/// 05, 18 and 19 use.
	/// </summary>
	Vector2 standLeftPos = new Vector2(-12.5f,-3f);
	Vector2 standRightPos = new Vector2(12.5f,-3f);
	Vector2 standGroundRight = new Vector2(12.5f,-6f);
	float spearkerGround = -6f;

	/// <summary>
	/// Facing applied at the end of the next ICommonStrike, which flips this value on every call so
	/// the boss alternates sides.
	/// </summary>
	bool isFaceRight = false;
	/// <summary>
	/// Point sets handed to boss.AutoCreateEnergySetting, with each mode picking one: allowArray01
	/// in modes 00 and 12, allowArray03 in 03 and 15, allowArray04 in 17 and 19, allowArray05 in 05
	/// and 18.
	/// </summary>
	Vector2[] allowArray01 = new Vector2[]{
		new Vector2(-10-0f, 0f), new Vector2(0-0f, 0f),
		new Vector2(-5f, 6f), new Vector2(-5f, -6f),
		new Vector2(13.5f, -6f)};
	Vector2[] allowArray02 = new Vector2[]{
		new Vector2(10f, 0f), new Vector2(0f, 0f),
		new Vector2(5f, 6f), new Vector2(5f, -6f),
		new Vector2(-12f, -6f)};
	Vector2[] allowArray03 = new Vector2[]{
		new Vector2(10f, 0f), new Vector2(0f, 0f),
		new Vector2(5f, 6f), new Vector2(5f, -6f),
		new Vector2(-12f, -6f),new Vector2(13.5f, -6f)};
	Vector2[] allowArray04 = new Vector2[]{
		new Vector2(12f, 3f), new Vector2(10f, -5f),
		new Vector2(-12f, 3f), new Vector2(-10f, -5f)};
	Vector2[] allowArray05 = new Vector2[]{
		new Vector2(10f, 3f), new Vector2(10f, -5f),
		new Vector2(-10f, 3f), new Vector2(-10f, -5f)};

	/// <summary>
	/// Created once by CustomUpdate. Its TextMeshPro child is cached in myEnityQuestionTextMesh and
	/// rewritten by every question mode.
	/// </summary>
	Enity myEnityQuestion;
	TextMeshPro myEnityQuestionTextMesh;
	/// <summary>
	/// Two side entities at x 5 and -5, filled by CreateQustionLine and toggled by
	/// ShowEnityQusitionLineSide.
	/// </summary>
	Enity[] myEnityQusitionLineSide = new Enity[2];
	/// <summary>
	/// Stores the BossMain that every movement, facing and action call here goes through. Returns
	/// this so the caller can keep the IBossBehavie directly.
	/// </summary>
	public IBossBehavie SetBehavie(BossMain bossMain){
		boss = bossMain;
		return this;
	}

	/// <summary>
	/// Moves to the opposite stand point over 2.5 seconds, then faces inward. Arriving at
	/// standRightPos sets isFaceRight false and arriving at standLeftPos sets it true. FlipFace
	/// runs only after the wait, so the turn happens at the end of the move rather than at its
	/// start.
	/// </summary>
	IEnumerator ICommonStrike(){
		float ranTime = 2.5f;
		if (isFaceRight)
		{
			boss.MoveTo(standRightPos, ranTime, false , 2f, false);
			isFaceRight = false;
		}else{
			boss.MoveTo(standLeftPos, ranTime, false , 2f, false);
			isFaceRight = true;
		}
		yield return new WaitForSeconds (ranTime);
		boss.FlipFace (isFaceRight, false);

	}
	IEnumerator ICommonAction(){
		// Shows the action tip, then waits 3 seconds before restoring the stored facing and
		// calling DoAction.
		boss.TriggerActionTip (true, 0,1f);
		yield return new WaitForSeconds (3f);
		boss.FlipFace (isFaceRight, false);
		boss.DoAction (1f);
	}
	IEnumerator ICommonSpell(){
		// Fires six ring bursts from firePos[0], 0.5 seconds apart, alternating white at start
		// angle 0 and dark at 10. With 18 shots per ring each ring steps 20 degrees, so the dark
		// rings land between the white ones at 10, 30, 50 and so on. The closing 1.5-second wait
		// lets the last ring (18 × 0.05 = 0.9 s) finish before facing is reset.
		boss.TriggerActionTip (true, 0,1f);
		yield return new WaitForSeconds (0.5f);
		StartCoroutine( IKnightCoreBoom02 (mBomberFeatherWhite, 1, 18, 0f, 1));

		yield return new WaitForSeconds (0.5f);
		StartCoroutine( IKnightCoreBoom02 (mBomberFeather, 1, 18, 10f, 1));
		yield return new WaitForSeconds (0.5f);
		StartCoroutine( IKnightCoreBoom02 (mBomberFeatherWhite, 1, 18, 0f, 1));
		yield return new WaitForSeconds (0.5f);
		StartCoroutine( IKnightCoreBoom02 (mBomberFeather, 1, 18, 10f, 1));
		yield return new WaitForSeconds (0.5f);
		StartCoroutine( IKnightCoreBoom02 (mBomberFeatherWhite, 1, 18, 0f, 1));
		yield return new WaitForSeconds (0.5f);
		StartCoroutine( IKnightCoreBoom02 (mBomberFeather, 1, 18, 10f, 1));
		yield return new WaitForSeconds (1.5f);

		boss.FlipFace (isFaceRight, false);
	}
	void CreateQustionLine(){
		// Creates both side entities when either slot is null, so if only one is null both slots
		// are reassigned with new entities. Once both are filled this does nothing, which lets
		// modes call it every time before showing the pair.
		if (myEnityQusitionLineSide [0] == null || myEnityQusitionLineSide [1] == null) {
			myEnityQusitionLineSide [0] = MyGame.m.toolLoadMusicLevel.CreateEnity (enityQusitionLineSide, new Vector2( 5f, 0f), null);
			myEnityQusitionLineSide [1] = MyGame.m.toolLoadMusicLevel.CreateEnity (enityQusitionLineSide, new Vector2(-5f, 0f), null);
		}
	}
	void ShowEnityQusitionLineSide(bool b){
		// Skips null slots, so calling this before CreateQustionLine, as OnBreaking can, does
		// nothing.
		foreach (Enity item in myEnityQusitionLineSide) {
			if(item != null){
				item.gameObject.SetActive (b);
			}
		}
	}


	public void CustomUpdate(){
		//當Boss出現時
		if (myEnityQuestion == null) {
			myEnityQuestion = MyGame.m.toolLoadMusicLevel.CreateEnity (enityQuestion , new Vector2(0f, 3.5f), null);
			// GetComponentInChildren searches the entity's own object first and then its children,
			// taking the first TextMeshPro it finds.
			myEnityQuestionTextMesh = myEnityQuestion.gameObject.GetComponentInChildren<TextMeshPro> ();
			myEnityQuestionTextMesh.text = "";
		}
	}
	public override void OnBreaking(){
		// Cancels the running action, hides the side pair and blanks the question before the base
		// handler runs. The text mesh is null-checked because breaking can happen before
		// CustomUpdate has created it.
		boss.CancelAction ();

		ShowEnityQusitionLineSide (false);
		if (myEnityQuestionTextMesh != null) {
			myEnityQuestionTextMesh.text = "";
		}

		base.OnBreaking ();
	}
	//---------------攻擊設定-----------
	//---------------攻擊設定-----------
	protected override IEnumerator IAttackMode_continueBattle(){
		// Only process 0 and 5 get extra steps: 0 adds nothing, and 5 brackets the walk to
		// standGroundRight between StopAndWatchDrama(true) and StopAndWatchDrama(false) two
		// seconds apart. Any other value goes straight to releasing the lock.
		int tatalProcess = boss.currentProcess;
		if (tatalProcess == 0) {

		} else if (tatalProcess == 5) {
			MyGame.m.stand.StopAndWatchDrama (true, false, 0f, false);
			boss.MoveTo (standGroundRight, 1f, false, 1f);
			yield return new WaitForSeconds (2f);
			MyGame.m.stand.StopAndWatchDrama (false, false, 0f, false);
		}
		// A mode stopped before this line leaves isLockNewAction as it was.
		boss.isLockNewAction = false;
		yield return null;
	}
	protected override IEnumerator IAttackMode_00(){
		// Walks to the ground spot, plays the inBattleStart lines, then takes off to the right
		// stand point and switches the energy setting on with allowArray01.
		MyGame.m.stand.StopAndWatchDrama (true,false,0f,false);
		boss.MoveTo (standGroundRight, 1f, false, 1f);
		yield return new WaitForSeconds (2f);
		string[] myStrings  = boss.contentDic ["inBattleStart"].ToArray();
		MyGame.m.uiBattleMessage.ActivateLineTrack (myStrings, true);
		// Polls once per MyHash.waitMiniSce, so the mode resumes only after the line track reports
		// it has stopped.
		while (MyGame.m.uiBattleMessage.CheckLineTrackIsRuning ()) {
			yield return MyHash.waitMiniSce;
		}
		boss.FlyPerformer (true);
		boss.MoveTo (new Vector2(12.5f,-3f), 0.75f, false , 1f);
		yield return new WaitForSeconds (2f);

		boss.AutoCreateEnergySetting (true, 1, -1f, 0.1f, 0.1f, 0.9f, 0.9f, allowArray01);
		boss.isLockNewAction = false;
		yield return null;
	}
	protected override IEnumerator IAttackMode_02(){
		// Fires two rounds of six rings from firePos[0], 0.5 seconds apart. Round one alternates
		// start angles 0 and 10, and round two uses 5 and 15, so over both rounds the rings sit
		// every 5 degrees. Each round spends 3 seconds launching, then calls EndAction and rests
		// 3.5 seconds.
		int bulletNum = 18;
		boss.TriggerActionTip (true, 0,1f);
		yield return new WaitForSeconds (0.5f);
		StartCoroutine( IKnightCoreBoomFireRight (mBomberFeatherWhite, 1, bulletNum, 0f, 1));

		yield return new WaitForSeconds (0.5f);
		StartCoroutine( IKnightCoreBoomFireRight (mBomberFeather, 1, bulletNum, 10f, 1));
		yield return new WaitForSeconds (0.5f);
		StartCoroutine( IKnightCoreBoomFireRight (mBomberFeatherWhite, 1, bulletNum, 0f, 1));
		yield return new WaitForSeconds (0.5f);
		StartCoroutine( IKnightCoreBoomFireRight (mBomberFeather, 1, bulletNum, 10f,1));
		yield return new WaitForSeconds (0.5f);
		StartCoroutine( IKnightCoreBoomFireRight (mBomberFeatherWhite, 1, bulletNum, 0f,1));
		yield return new WaitForSeconds (0.5f);
		StartCoroutine( IKnightCoreBoomFireRight (mBomberFeather, 1, bulletNum, 10f,1));
		boss.EndAction (1f);
		yield return new WaitForSeconds (3.5f);

		boss.TriggerActionTip (true, 0,1f);
		yield return new WaitForSeconds (0.5f);
		StartCoroutine( IKnightCoreBoomFireRight (mBomberFeatherWhite, 1, bulletNum, 5f, 1));
		yield return new WaitForSeconds (0.5f);
		StartCoroutine( IKnightCoreBoomFireRight (mBomberFeather, 1, bulletNum, 15f, 1));
		yield return new WaitForSeconds (0.5f);
		StartCoroutine( IKnightCoreBoomFireRight (mBomberFeatherWhite, 1, bulletNum, 5f, 1));
		yield return new WaitForSeconds (0.5f);
		StartCoroutine( IKnightCoreBoomFireRight (mBomberFeather, 1, bulletNum, 15f,1));
		yield return new WaitForSeconds (0.5f);
		StartCoroutine( IKnightCoreBoomFireRight (mBomberFeatherWhite, 1, bulletNum, 5f,1));
		yield return new WaitForSeconds (0.5f);
		StartCoroutine( IKnightCoreBoomFireRight (mBomberFeather, 1, bulletNum, 15f,1));
		boss.EndAction (1f);
		yield return new WaitForSeconds (3.5f);

		boss.isLockNewAction = false;
		yield return null;
	}
	protected override IEnumerator IAttackMode_03(){
		// Flies to standLeftPos and faces right, then switches the energy setting on with
		// allowArray03. It waits 3 seconds before releasing the lock.
		boss.FlyPerformer (true);
		boss.MoveTo(standLeftPos, 2f, false , 1f);
		yield return new WaitForSeconds (2f);
		boss.FlipFace (true, false);

		boss.AutoCreateEnergySetting (true, 1, -1f, 0.1f, 0.1f, 0.9f, 0.9f, allowArray03);
		yield return new WaitForSeconds (3f);

		boss.isLockNewAction = false;
		yield return null;
	}
	protected override IEnumerator IAttackMode_04(){
		// Runs the same two-round ring schedule as IAttackMode_02, launched from firePos[1]
		// through IKnightCoreBoomFireLeft.
		int bulletNum = 18;
		boss.TriggerActionTip (true, 0,1f);
		yield return new WaitForSeconds (0.5f);
		StartCoroutine( IKnightCoreBoomFireLeft (mBomberFeatherWhite, 1, bulletNum, 0f, -1));

		yield return new WaitForSeconds (0.5f);
		StartCoroutine( IKnightCoreBoomFireLeft (mBomberFeather, 1, bulletNum, 10f, 1));
		yield return new WaitForSeconds (0.5f);
		StartCoroutine( IKnightCoreBoomFireLeft (mBomberFeatherWhite, 1, bulletNum, 0f, 1));
		yield return new WaitForSeconds (0.5f);
		StartCoroutine( IKnightCoreBoomFireLeft (mBomberFeather, 1, bulletNum, 10f,1));
		yield return new WaitForSeconds (0.5f);
		StartCoroutine( IKnightCoreBoomFireLeft (mBomberFeatherWhite, 1, bulletNum, 0f,1));
		yield return new WaitForSeconds (0.5f);
		StartCoroutine( IKnightCoreBoomFireLeft (mBomberFeather, 1, bulletNum, 10f,1));
		boss.EndAction (1f);
		yield return new WaitForSeconds (3.5f);

		boss.TriggerActionTip (true, 0,1f);
		yield return new WaitForSeconds (0.5f);
		StartCoroutine( IKnightCoreBoomFireLeft (mBomberFeatherWhite, 1, bulletNum, 5f, 1));
		yield return new WaitForSeconds (0.5f);
		StartCoroutine( IKnightCoreBoomFireLeft (mBomberFeather, 1, bulletNum, 15f, 1));
		yield return new WaitForSeconds (0.5f);
		StartCoroutine( IKnightCoreBoomFireLeft (mBomberFeatherWhite, 1, bulletNum, 5f, 1));
		yield return new WaitForSeconds (0.5f);
		StartCoroutine( IKnightCoreBoomFireLeft (mBomberFeather, 1, bulletNum, 15f,1));
		yield return new WaitForSeconds (0.5f);
		StartCoroutine( IKnightCoreBoomFireLeft (mBomberFeatherWhite, 1, bulletNum, 5f,1));
		yield return new WaitForSeconds (0.5f);
		StartCoroutine( IKnightCoreBoomFireLeft (mBomberFeather, 1, bulletNum, 15f,1));
		boss.EndAction (1f);
		yield return new WaitForSeconds (3.5f);

		boss.isLockNewAction = false;
		yield return null;
	}
	protected override IEnumerator IAttackMode_05(){
		// Switches the energy setting off and drops straight down at the current x to
		// spearkerGround. It then walks to x 0 and plays the inBattleContent01 lines. Only after
		// the lines finish are the side entities created and shown and the setting switched back
		// on with allowArray05.
		boss.AutoCreateEnergySetting (false, 1, -1f, 0.1f, 0.1f, 0.9f, 0.9f, allowArray05);
		 
		boss.FlyPerformer (false);
		// Keeps transform.position.x, so this first move is a vertical drop to ground height.
		boss.MoveTo(new Vector2(transform.position.x, spearkerGround), 1f, false , 1f, true);
		yield return new WaitForSeconds (2f);

		boss.MoveTo(new Vector2(0f, spearkerGround), 1f, false , 1.5f);
		yield return new WaitForSeconds (2f);
		boss.FlipFace (true, false);
		MyGame.m.stand.StopAndWatchDrama (true,false,0f,false);
		string[] myStrings  = boss.contentDic ["inBattleContent01"].ToArray();
		MyGame.m.uiBattleMessage.ActivateLineTrack (myStrings, true);
		while (MyGame.m.uiBattleMessage.CheckLineTrackIsRuning ()) {
			yield return MyHash.waitMiniSce;
		}

		CreateQustionLine ();
		ShowEnityQusitionLineSide (true);
		// The setting stays off from the start of the mode until here, across both moves and the
		// dialogue.
		boss.AutoCreateEnergySetting (true, 1, -1f, 0.1f, 0.1f, 0.9f, 0.9f, allowArray05);
		boss.isLockNewAction = false;
		yield return null;
	}
	protected override IEnumerator IAttackMode_06(){
		// On difficulty 2 or more, ISkillVerticalForQuestionLine(2) runs alongside the question
		// for 2 × 2.5 = 5 seconds.
		if (MyGame.difficultyValue >= 2) {
			StartCoroutine (ISkillVerticalForQuestionLine(2));
		}
		// Random.Range with ints excludes the upper bound, so the index is 0 to 4, matching the
		// five cases of each question table. answerRoll is true when the 0-or-1 roll comes up 1.
		int qusitionIndex = Random.Range (0, 5);
		bool answerRoll = Random.Range (0, 2) == 1;
		string[] lines = QustionCollectionBase (qusitionIndex, answerRoll);
		string currentStr = "";
		// Each token is appended with a trailing space and the whole string rewritten, so 5 + 4 =
		// 9 builds up over five steps of 0.25 seconds, 1.25 seconds in all.
		for (int i = 0; i < lines.Length; i++) {
			currentStr = currentStr + lines [i]+" ";
			myEnityQuestionTextMesh.text = currentStr;
			SoundManager.m.Play ("scene_talkKeysSpBattle", true);
			yield return new WaitForSeconds (0.25f);
		}
		m.FireAdvanced (mBomberNone, "Advance", bulletAnsYes, new Vector2( 11f, -2f), 0f , 1,   0f,   0f,3f,0,0,0f,0f,1f);
		m.FireAdvanced (mBomberNone, "Advance", bulletAnsNo , new Vector2(-11f, -2f), 0f , 1,   0f,   0f,3f,0,0,0f,0f,1f);
		// The markers stay up for 2.5 seconds here, against 3.5 in modes 11 and 17, before the
		// text is cleared and the answer resolved.
		yield return new WaitForSeconds (2.5f);
		myEnityQuestionTextMesh.text = "";
		SkillAnsIs (answerRoll);
		yield return new WaitForSeconds (2f);
		boss.isLockNewAction = false;
		yield return null;
	}
	//作廢
	IEnumerator IQustionFire(){
		string[] lines = new string[]{"5","+","5","+","5","+","5","=","20"};
		string currentStr = "";
		for (int i = 0; i < lines.Length; i++) {
			currentStr = currentStr + lines [i]+" ";
			myEnityQuestionTextMesh.text = currentStr;
			SoundManager.m.Play ("scene_talkKeysSpBattle", true);
			yield return new WaitForSeconds (0.25f);
		}
	}
	void SkillAnsIs(bool b){
		// Fires 26 shots at angle 90 from y -12, one per unit of x. For true (equation shown
		// correct) x runs 4.5, 3.5 … -20.5, covering the left side where bulletAnsNo was placed at
		// x -11. For false x runs -4.5 … 20.5, covering the right side where bulletAnsYes was
		// placed at x 11. Both ranges include the centre strip from -4.5 to 4.5.
		if (b) {
			for (int i = 0; i < 26; i++) {
				m.FireAdvanced (mBomberDataBrokenLaser, "Advance", null, new Vector2(4.5f-i, -12f), 90f , 1,   0f,   0f,6f,0,0,0f,0f,1f);
			}
		} else {
			for (int i = 0; i < 26; i++) {
				m.FireAdvanced (mBomberDataBrokenLaser, "Advance", null, new Vector2(-4.5f+i, -12f), 90f , 1,   0f,   0f,6f,0,0,0f,0f,1f);
			}
		}
	}
	//---
	protected override IEnumerator IAttackMode_07(){
		// Runs three waves 2.5 seconds apart. Each wave is a fan volley from firePos[0] (35, then
		// 70, then 35 degrees wide) plus two rows from the left edge, and on difficulty 2 or more
		// two columns from the top as well.
		boss.TriggerActionTip (false, 0,1f);
		yield return new WaitForSeconds (0.5f);
		StartCoroutine (ISkillWatering (0, 35f));
		StartCoroutine (ISkillHorizonEX (mBomberFeatherDelay));
		if (MyGame.difficultyValue >= 2) {
			StartCoroutine (ISkillVerticalEX (mBomberFeatherWhiteDelay));
		}
		yield return new WaitForSeconds (2.5f);
		StartCoroutine (ISkillWatering (0, 70f));
		StartCoroutine (ISkillHorizonEX (mBomberFeatherDelay));
		if (MyGame.difficultyValue >= 2) {
			StartCoroutine (ISkillVerticalEX (mBomberFeatherWhiteDelay));
		}
		yield return new WaitForSeconds (2.5f);
		StartCoroutine (ISkillWatering( 0, 35f));
		StartCoroutine (ISkillHorizonEX (mBomberFeatherDelay));
		if (MyGame.difficultyValue >= 2) {
			StartCoroutine (ISkillVerticalEX (mBomberFeatherWhiteDelay));
		}
		yield return new WaitForSeconds (2.5f);

		// EndAction follows the three fan waves, and the last two row waves run after it.
		boss.EndAction (1f);
		//横刺
		StartCoroutine (ISkillHorizonEX (mBomberFeatherDelay));
		if (MyGame.difficultyValue >= 2) {
			StartCoroutine (ISkillVerticalEX (mBomberFeatherWhiteDelay));
		}
		yield return new WaitForSeconds (2.5f);

		StartCoroutine (ISkillHorizonEX (mBomberFeatherDelay));
		if (MyGame.difficultyValue >= 2) {
			StartCoroutine (ISkillVerticalEX (mBomberFeatherWhiteDelay));
		}
		yield return new WaitForSeconds (2f);
		boss.isLockNewAction = false;
		yield return null;
	}
	protected override IEnumerator IAttackMode_09(){
		// Mirrors IAttackMode_07 with firePos[1], rows from the right edge and columns from the
		// bottom. The third watering volley gets its own 2.5-second wait before its rows, so this
		// mode runs 15 seconds against 12.5.
		boss.TriggerActionTip (false, 0,1f);
		yield return new WaitForSeconds (0.5f);
		StartCoroutine (ISkillWatering (1, 35f));
		StartCoroutine (ISkillHorizon (mBomberFeatherDelay));
		if (MyGame.difficultyValue >= 2) {
			StartCoroutine (ISkillVertical (mBomberFeatherWhiteDelay));  
		}
		yield return new WaitForSeconds (2.5f);
		StartCoroutine (ISkillWatering (1, 70f));
		StartCoroutine (ISkillHorizon (mBomberFeatherDelay));
		if (MyGame.difficultyValue >= 2) {
			StartCoroutine (ISkillVertical (mBomberFeatherWhiteDelay));  
		}
		yield return new WaitForSeconds (2.5f);
		StartCoroutine (ISkillWatering (1, 35f));
		yield return new WaitForSeconds (2.5f);
		StartCoroutine (ISkillHorizon (mBomberFeatherDelay));
		if (MyGame.difficultyValue >= 2) {
			StartCoroutine (ISkillVertical (mBomberFeatherWhiteDelay));  
		}
		yield return new WaitForSeconds (2.5f);

		boss.EndAction (1f);
		//横刺
		StartCoroutine (ISkillHorizon (mBomberFeatherDelay));
		if (MyGame.difficultyValue >= 2) {
			StartCoroutine (ISkillVertical (mBomberFeatherWhiteDelay));  
		}
		yield return new WaitForSeconds (2.5f);

		StartCoroutine (ISkillHorizon (mBomberFeatherDelay));
		if (MyGame.difficultyValue >= 2) {
			StartCoroutine (ISkillVertical (mBomberFeatherWhiteDelay));  
		}
		yield return new WaitForSeconds (2f);
		boss.isLockNewAction = false;
		yield return null;
	}
	protected override IEnumerator IAttackMode_11(){
		// Same flow as IAttackMode_06 with four-term sums: nine tokens take 2.25 seconds to type
		// and the markers stay 3.5 seconds. On difficulty 2 or more the question-line columns
		// start before typing and run 3 cycles, 7.5 seconds.
		int qusitionIndex = Random.Range (0, 5);
		bool answerRoll = Random.Range(0, 2) == 1;
		string[] lines = QustionCollection (qusitionIndex, answerRoll);
		string currentStr = "";
		if (MyGame.difficultyValue >= 2) {
			StartCoroutine (ISkillVerticalForQuestionLine(3));
		}
		for (int i = 0; i < lines.Length; i++) {
			currentStr = currentStr + lines [i]+" ";
			myEnityQuestionTextMesh.text = currentStr;
			SoundManager.m.Play ("scene_talkKeysSpBattle", true);
			yield return new WaitForSeconds (0.25f);
		}
		m.FireAdvanced (mBomberNone, "Advance", bulletAnsYes, new Vector2( 11f, -2f), 0f , 1,   0f,   0f,3f,0,0,0f,0f,1f);
		m.FireAdvanced (mBomberNone, "Advance", bulletAnsNo , new Vector2(-11f, -2f), 0f , 1,   0f,   0f,3f,0,0,0f,0f,1f);
		yield return new WaitForSeconds (3.5f);
		myEnityQuestionTextMesh.text = "";
		SkillAnsIs (answerRoll);
		yield return new WaitForSeconds (2f);
		boss.isLockNewAction = false;
		yield return null;
	}
	protected override IEnumerator IAttackMode_12(){
		// Lands at standGroundRight, turns to face left and rises back to standRightPos. The lock
		// is released before the energy setting is switched on with allowArray01, and no further
		// wait follows.
		boss.FlipFace (true, false);
		boss.MoveTo(standGroundRight, 1f, false , 1.5f);
		yield return new WaitForSeconds (1.5f);
		boss.FlipFace (false, false);
		yield return new WaitForSeconds (0.5f);
		boss.MoveTo(standRightPos, 1f, false , 1f, true);
		yield return new WaitForSeconds (1.5f);
		boss.isLockNewAction = false;
		boss.AutoCreateEnergySetting( true,1,    -1f,0.1f,0.1f,0.9f,0.9f,allowArray01);
		yield return null;
	}
	//---
	protected override IEnumerator IAttackMode_15(){
		// Sets up the energy setting and side pair only when boss reports the setting inactive. If
		// it is already on, for example after mode 05, the earlier point set stays in effect.
		if (!boss.CheckAutoEnergyActive ()) {
			boss.AutoCreateEnergySetting (true, 1, -1f, 0.1f, 0.1f, 0.9f, 0.9f, allowArray03);
			CreateQustionLine ();
			ShowEnityQusitionLineSide (true);
		}
		int qusitionIndex = Random.Range (0, 5);
		bool answerRoll = Random.Range(0, 2) == 1;
		string[] lines = QustionCollectionCross (qusitionIndex, answerRoll);
		string currentStr = "";
		for (int i = 0; i < lines.Length; i++) {
			currentStr = currentStr + lines [i]+" ";
			myEnityQuestionTextMesh.text = currentStr;
			SoundManager.m.Play ("scene_talkKeysSpBattle", true);
			yield return new WaitForSeconds (0.25f);
		}
		// On the harder difficulty the markers get 3 instead of 4 as their ninth argument, and the
		// wait before resolving drops from 4.5 to 3 seconds.
		if (MyGame.difficultyValue >= 2) {
			m.FireAdvanced (mBomberNone, "Advance", bulletAnsYes, new Vector2( 11f, -2f), 0f , 1,   0f,   0f,3f,0,0,0f,0f,1f);
			m.FireAdvanced (mBomberNone, "Advance", bulletAnsNo , new Vector2(-11f, -2f), 0f , 1,   0f,   0f,3f,0,0,0f,0f,1f);
			yield return new WaitForSeconds (3f);
		} else {
			m.FireAdvanced (mBomberNone, "Advance", bulletAnsYes, new Vector2( 11f, -2f), 0f , 1,   0f,   0f,4f,0,0,0f,0f,1f);
			m.FireAdvanced (mBomberNone, "Advance", bulletAnsNo , new Vector2(-11f, -2f), 0f , 1,   0f,   0f,4f,0,0,0f,0f,1f);
			yield return new WaitForSeconds (4.5f);
		}
		myEnityQuestionTextMesh.text = "";
		SkillAnsIs (answerRoll);
		yield return new WaitForSeconds (2.5f);

		// Gap between swirl launches: 1.5 seconds, or 1 on difficulty 2 or more, so the four-point
		// set below spans 6 or 4 seconds.
		float delayTime = 1.5f;
		if (MyGame.difficultyValue >= 2) {
			delayTime = 1f;
		}
		boss.FlipFace (true, false);
		boss.TriggerActionTip (false, 0,1f);
		// Each ISkillSwirlSmall here fires three 10-shot rings 0.75 seconds apart. These four
		// points sit near the corners; the next set uses top centre and the two sides.
		StartCoroutine (ISkillSwirlSmall(new Vector2(8.5f, 5f), 1, 0.75f, 10));
		yield return new WaitForSeconds (delayTime);
		StartCoroutine (ISkillSwirlSmall(new Vector2(-8.5f, 5f), 1, 0.75f, 10));
		yield return new WaitForSeconds (delayTime);
		StartCoroutine (ISkillSwirlSmall(new Vector2(12f, -3f), 1, 0.75f, 10));
		yield return new WaitForSeconds (delayTime);
		StartCoroutine (ISkillSwirlSmall(new Vector2(-12f, -3f), 1, 0.75f, 10));
		yield return new WaitForSeconds (delayTime);
		boss.EndAction (1f);

		if (MyGame.difficultyValue >= 2) {
			yield return new WaitForSeconds (2f);
		} else {
			yield return new WaitForSeconds (3f);
		}

		boss.FlipFace (false, false);
		boss.TriggerActionTip (false, 0,1f);
		StartCoroutine (ISkillSwirlSmall(new Vector2(0f, 6f), 1, 0.75f, 10));
		yield return new WaitForSeconds (delayTime);
		StartCoroutine (ISkillSwirlSmall(new Vector2(12f, 2.5f), 1, 0.75f, 10));
		yield return new WaitForSeconds (delayTime);
		StartCoroutine (ISkillSwirlSmall(new Vector2(-12f, 2.5f), 1, 0.75f, 10));
		yield return new WaitForSeconds (delayTime);
		boss.EndAction (1f);

		if (MyGame.difficultyValue >= 2) {
			yield return new WaitForSeconds (2f);
		} else {
			yield return new WaitForSeconds (4f);
		}
		boss.isLockNewAction = false;
		yield return null;
	}
	protected override IEnumerator IAttackMode_17(){
		// Fires three swirls along y 2.5 at x -10, 0 and 10, half a second apart, with 8 shots per
		// ring, or 12 on difficulty 2 or more. Typing starts 5.5 seconds after the first launch,
		// by which point the last swirl (started at 1 s, about 2.25 s of rings) has finished
		// launching.
		if (!boss.CheckAutoEnergyActive ()) {
			boss.AutoCreateEnergySetting (true, 1, -1f, 0.1f, 0.1f, 0.9f, 0.9f, allowArray04);
			CreateQustionLine ();
			ShowEnityQusitionLineSide (true);
		}

		int num = 8;
		if (MyGame.difficultyValue >= 2) {
			StartCoroutine (ISkillVerticalForQuestionLine(5));
			num = 12;
		}
		StartCoroutine (ISkillSwirlSmall(new Vector2(-10f, 2.5f), 1, 0.75f, num));
		yield return new WaitForSeconds (0.5f);
		StartCoroutine (ISkillSwirlSmall(new Vector2(0f, 2.5f), 1, 0.75f, num));
		yield return new WaitForSeconds (0.5f);
		StartCoroutine (ISkillSwirlSmall(new Vector2(10f, 2.5f), 1, 0.75f, num));
		yield return new WaitForSeconds (4.5f);
		int qusitionIndex = Random.Range (0, 5);
		bool answerRoll = Random.Range(0, 2) == 1;
		string[] lines = QustionCollection (qusitionIndex, answerRoll);
		string currentStr = "";
		for (int i = 0; i < lines.Length; i++) {
			currentStr = currentStr + lines [i]+" ";
			myEnityQuestionTextMesh.text = currentStr;
			SoundManager.m.Play ("scene_talkKeysSpBattle", true);
			yield return new WaitForSeconds (0.25f);
		}
		m.FireAdvanced (mBomberNone, "Advance", bulletAnsYes, new Vector2( 11f, -2f), 0f , 1,   0f,   0f,3f,0,0,0f,0f,1f);
		m.FireAdvanced (mBomberNone, "Advance", bulletAnsNo , new Vector2(-11f, -2f), 0f , 1,   0f,   0f,3f,0,0,0f,0f,1f);
		yield return new WaitForSeconds (3.5f);
		myEnityQuestionTextMesh.text = "";
		SkillAnsIs (answerRoll);

		yield return new WaitForSeconds (2.5f);
		boss.isLockNewAction = false;
		yield return null;
	}
	protected override IEnumerator IAttackMode_18(){
		// Same sequence as IAttackMode_05, but it plays the inBattleContent02 lines.
		boss.AutoCreateEnergySetting (false, 1, -1f, 0.1f, 0.1f, 0.9f, 0.9f, allowArray05);

		boss.FlyPerformer (false);
		boss.MoveTo(new Vector2(transform.position.x, spearkerGround), 1f, false , 1f, true);
		yield return new WaitForSeconds (2f);

		boss.MoveTo(new Vector2(0f, spearkerGround), 1f, false , 1.5f);
		yield return new WaitForSeconds (2f);
		boss.FlipFace (true, false);
		MyGame.m.stand.StopAndWatchDrama (true,false,0f,false);
		string[] myStrings  = boss.contentDic ["inBattleContent02"].ToArray();
		MyGame.m.uiBattleMessage.ActivateLineTrack (myStrings, true);
		while (MyGame.m.uiBattleMessage.CheckLineTrackIsRuning ()) {
			yield return MyHash.waitMiniSce;
		}

		CreateQustionLine ();
		ShowEnityQusitionLineSide (true);
		boss.AutoCreateEnergySetting (true, 1, -1f, 0.1f, 0.1f, 0.9f, 0.9f, allowArray05);
		boss.isLockNewAction = false;
		yield return null;
	}
	protected override IEnumerator IAttackMode_19(){
		// Walks to centre ground, then plays one of two random swirl layouts while a
		// multiply-add-subtract question is typed, using the HardEX table on difficulty 2 or more.
		if (!boss.CheckAutoEnergyActive ()) {
			boss.AutoCreateEnergySetting (true, 1, -1f, 0.1f, 0.1f, 0.9f, 0.9f, allowArray04);
			CreateQustionLine ();
			ShowEnityQusitionLineSide (true);
		}
		// Waits for the float that Move returns before any pattern starts.
		yield return new WaitForSeconds(Move(new Vector2(0f, spearkerGround), 0.2f, true , 1f));
		int num = 0;
		// Layout A puts three swirls along y 2.5 with 8 or 12 shots. Layout B puts four
		// near-corner swirls one second apart with 10 or 14 shots. On difficulty 2 or more the
		// question-line columns run 5 or 6 cycles, 12.5 or 15 seconds.
		if (Random.Range (0, 2) == 0) {
			num = 8;
			if (MyGame.difficultyValue >= 2) {
				StartCoroutine (ISkillVerticalForQuestionLine(5));
				num = 12;
			}
			StartCoroutine (ISkillSwirlSmall(new Vector2(-10f, 2.5f), 1, 0.75f, num));
			yield return new WaitForSeconds (0.5f);
			StartCoroutine (ISkillSwirlSmall(new Vector2(0f, 2.5f), 1, 0.75f, num));
			yield return new WaitForSeconds (0.5f);
			StartCoroutine (ISkillSwirlSmall(new Vector2(10f, 2.5f), 1, 0.75f, num));
		} else {
			num = 10;
			if (MyGame.difficultyValue >= 2) {
				StartCoroutine (ISkillVerticalForQuestionLine(6));
				num = 14;
			}
			StartCoroutine (ISkillSwirlSmall(new Vector2(8.5f, 5f), 1, 0.75f, num));
			yield return new WaitForSeconds (1f);
			StartCoroutine (ISkillSwirlSmall(new Vector2(-8.5f, 5f), 1, 0.75f, num));
			yield return new WaitForSeconds (1f);
			StartCoroutine (ISkillSwirlSmall(new Vector2(12f, -3f), 1, 0.75f, num));
			yield return new WaitForSeconds (1f);
			StartCoroutine (ISkillSwirlSmall(new Vector2(-12f, -3f), 1, 0.75f, num));
		}


		int qusitionIndex = Random.Range (0, 5);
		bool answerRoll = Random.Range(0, 2) == 1;
		string[] lines;
		if (MyGame.difficultyValue >= 2) {
			lines = QustionCollectionHardEX (qusitionIndex, answerRoll);
		} else {
			lines = QustionCollectionHard (qusitionIndex, answerRoll);
		}
		string currentStr = "";
		for (int i = 0; i < lines.Length; i++) {
			currentStr = currentStr + lines [i]+" ";
			myEnityQuestionTextMesh.text = currentStr;
			SoundManager.m.Play ("scene_talkKeysSpBattle", true);
			yield return new WaitForSeconds (0.25f);
		}
		// The markers get 10 as their ninth argument. The text stays up for 4.5 + 2.5 + 2 = 9
		// seconds on difficulty 2 or more, or 10 seconds otherwise, before SkillAnsIs runs.
		m.FireAdvanced (mBomberNone, "Advance", bulletAnsYes, new Vector2( 11f, -2f), 0f , 1,   0f,   0f,10f,0,0,0f,0f,1f);
		m.FireAdvanced (mBomberNone, "Advance", bulletAnsNo , new Vector2(-11f, -2f), 0f , 1,   0f,   0f,10f,0,0,0f,0f,1f);
		yield return new WaitForSeconds (4.5f);
		yield return new WaitForSeconds (2.5f);
		if (MyGame.difficultyValue >= 2) {
			yield return new WaitForSeconds (2f);
		} else {
			yield return new WaitForSeconds (3f);
		}
		myEnityQuestionTextMesh.text = "";
		SkillAnsIs (answerRoll);

		yield return new WaitForSeconds (2.5f);
		boss.isLockNewAction = false;
		yield return null;
	}

	//---發射物件---
	//---發射物件---
	//---發射物件---
	IEnumerator ISkillWatering(int firePosIndex, float angleRange){
		// Fires four fan volleys 0.6 seconds apart from the chosen fire point, alternating a dark
		// forward sweep and a white reversed sweep. boss.firePos must hold the given index.
		StartCoroutine (IBomberFan (boss.firePos [firePosIndex].position, mBomberFeather, 1, 4, angleRange, 0.05f , false));
		yield return new WaitForSeconds (0.6f);
		StartCoroutine (IBomberFan (boss.firePos [firePosIndex].position, mBomberFeatherWhite, 1, 4, angleRange , 0.05f, true));
		yield return new WaitForSeconds (0.6f);
		StartCoroutine (IBomberFan (boss.firePos [firePosIndex].position, mBomberFeather, 1, 4, angleRange, 0.05f , false));
		yield return new WaitForSeconds (0.6f);
		StartCoroutine (IBomberFan (boss.firePos [firePosIndex].position, mBomberFeatherWhite, 1, 4, angleRange , 0.05f, true));

	}

	IEnumerator IKnightCoreBoom(string name, int num, int wave){
		// Fires wave volleys 0.35 seconds apart from boss.heartPos, each with a random start
		// offset in [0, 360/num] and 360/num passed as the step. num 12 gives a step of 30 and an
		// offset between 0 and 30. With num 0 the float division yields infinity rather than
		// throwing.
		float addAngle = 360f / num;
		for (int i = 0; i < wave; i++) {
			float addAllAngle = Random.Range(0f, addAngle);
			m.FireBase (name, boss.heartPos, addAllAngle,   num, addAngle,   10f, 3f, 0, 0, 0);
			yield return new WaitForSeconds (0.35f);
		}
	}
	IEnumerator ISkillSwirl(Vector2 pos, int isReverse, float delayTime = 0.5f, int num = 18){
		// Opens with a wait, then starts six rings from pos delayTime apart, alternating white at
		// 0 and dark at 10 degrees. The rings run on their own, so this method ends right after
		// starting the last one.
		yield return new WaitForSeconds (delayTime);
		StartCoroutine( IBomberFromPos (pos, mBomberFeatherWhite, 1, num, 0f, isReverse));
		yield return new WaitForSeconds (delayTime);
		StartCoroutine( IBomberFromPos (pos, mBomberFeather, 1, num, 10f, isReverse));
		yield return new WaitForSeconds (delayTime);
		StartCoroutine( IBomberFromPos (pos, mBomberFeatherWhite, 1, num, 0f, isReverse));
		yield return new WaitForSeconds (delayTime);
		StartCoroutine( IBomberFromPos (pos, mBomberFeather, 1, num, 10f,isReverse));
		yield return new WaitForSeconds (delayTime);
		StartCoroutine( IBomberFromPos (pos, mBomberFeatherWhite, 1, num, 0f,isReverse));
		yield return new WaitForSeconds (delayTime);
		StartCoroutine( IBomberFromPos (pos, mBomberFeather, 1, num, 10f,isReverse));
	}
	IEnumerator ISkillSwirlSmall(Vector2 pos, int isReverse, float delayTime = 0.5f, int num = 18){
		// Fires three rings from pos, delayTime apart: dark-delay at 10, white-delay at 0, then
		// dark-delay at 10, ending with one more delayTime wait. With num 10 the rings step 36
		// degrees, so the 10-degree offset moves the dark rings off the white ring's lines.
		StartCoroutine( IBomberFromPos (pos, mBomberFeatherDelay, 1, num, 10f, isReverse));

		yield return new WaitForSeconds (delayTime);
		StartCoroutine( IBomberFromPos (pos, mBomberFeatherWhiteDelay, 1, num, 0f,isReverse));
		yield return new WaitForSeconds (delayTime);
		StartCoroutine( IBomberFromPos (pos, mBomberFeatherDelay, 1, num, 10f,isReverse));
		yield return new WaitForSeconds (delayTime);
	}
	IEnumerator ISkillHorizon(string tagName){
		// Fires two rows at angle 180 from x 16, at y -4 and then, 1.5 seconds later, at y 4. Each
		// row is four shots 0.35 seconds apart.
		StartCoroutine (IBomberNoRotate (new Vector2 (16f, -4f), tagName, 1, 4, 180f, 0.35f ,-1) );
		yield return new WaitForSeconds (1.5f);
		StartCoroutine (IBomberNoRotate (new Vector2 (16f, 4f), tagName, 1, 4, 180f, 0.35f ,-1) );
	}
	IEnumerator ISkillHorizonEX(string tagName){
		// Works like ISkillHorizon, but fires from x -17 at angle 0.
		StartCoroutine (IBomberNoRotate (new Vector2 (-17f, -4f), tagName, 1, 4, 0f, 0.35f ,-1) );
		yield return new WaitForSeconds (1.5f);
		StartCoroutine (IBomberNoRotate (new Vector2 (-17f, 4f), tagName, 1, 4, 0f, 0.35f ,-1) );
	}
	IEnumerator ISkillVertical(string tagName){
		// Fires two columns at angle 90 from y -10, at x 8 and then x -2.
		StartCoroutine (IBomberNoRotate (new Vector2 (8f, -10f), tagName, 1, 4, 90f, 0.35f ,-1) );
		yield return new WaitForSeconds (1.5f);
		StartCoroutine (IBomberNoRotate (new Vector2 (-2f, -10f), tagName, 1, 4, 90f, 0.35f ,-1) );
	}
	IEnumerator ISkillVerticalEX(string tagName){
		// Fires two columns at angle 270 from y 10, at x -8 and then x 2, mirroring
		// ISkillVertical.
		StartCoroutine (IBomberNoRotate (new Vector2 (-8f, 10f), tagName, 1, 4, 270f, 0.35f ,-1) );
		yield return new WaitForSeconds (1.5f);
		StartCoroutine (IBomberNoRotate (new Vector2 (2f, 10f), tagName, 1, 4, 270f, 0.35f ,-1) );
	}
	IEnumerator ISkillVerticalForQuestionLine(int times){
		// Each cycle fires four shots down from (-5, 10) and, 1.5 seconds later, four up from (5,
		// -10), matching the x of the two side entities CreateQustionLine places. A cycle takes
		// 2.5 seconds, so times 3 runs 7.5 seconds.
		for (int i = 0; i < times; i++) {
			StartCoroutine (IBomberNoRotate (new Vector2 (-5f, 10f), mBomberFeatherDelay, 1, 4, 270f, 0.35f ,-1) );
			yield return new WaitForSeconds (1.5f);
			StartCoroutine (IBomberNoRotate (new Vector2 (5f, -10f), mBomberFeatherDelay, 1, 4, 90f, 0.35f ,-1) );
			yield return new WaitForSeconds (1f);
		}
	}
	//環形發射
	IEnumerator IKnightCoreBoom02(string name, int num, int wave, float startAngle, int isReverse = 1){
		for (int i = 0; i < wave; i++) {
			// Shot i gets startAngle + i × 360/wave, with the step negated when isReverse is -1.
			// wave 18 and startAngle 10 give 10, 30, 50 … 350, one shot every 0.05 seconds, so a
			// ring takes 0.9 seconds.
			float addAllAngle = startAngle + i * (360f / wave) * isReverse;
			m.FireBase (name, (Vector2)boss.firePos [0].position, addAllAngle,   num, 0,   7.5f, 6f, 0, 0, 0);
			yield return new WaitForSeconds (0.05f);
		}
	}
	/// <summary>
	/// Fires the same ring as IKnightCoreBoom02 from firePos[0]. IKnightCoreBoomFireLeft below
	/// differs only in using firePos[1].
	/// </summary>
	IEnumerator IKnightCoreBoomFireRight(string name, int num, int wave, float startAngle, int isReverse = 1){
		for (int i = 0; i < wave; i++) {
			float addAllAngle = startAngle + i * (360f / wave) * isReverse;
			m.FireBase (name, (Vector2)boss.firePos [0].position, addAllAngle,   num, 0,   7.5f, 6f, 0, 0, 0);
			yield return new WaitForSeconds (0.05f);
		}
	}
	/// <summary>
	/// Reads firePos[1], so boss.firePos needs at least two entries.
	/// </summary>
	IEnumerator IKnightCoreBoomFireLeft(string name, int num, int wave, float startAngle, int isReverse = 1){
		for (int i = 0; i < wave; i++) {
			float addAllAngle = startAngle + i * (360f / wave) * isReverse;
			m.FireBase (name, (Vector2)boss.firePos [1].position, addAllAngle,   num, 0,   7.5f, 6f, 0, 0, 0);
			yield return new WaitForSeconds (0.05f);
		}
	}

	/// <summary>
	/// Uses the same angle formula as IKnightCoreBoom02 around an arbitrary point. Only the
	/// position and the 3 in place of 6 after the 7.5 differ.
	/// </summary>
	IEnumerator IBomberFromPos(Vector2 pos, string name, int num, int wave, float startAngle, int isReverse = 1){
		for (int i = 0; i < wave; i++) {
			float addAllAngle = startAngle + i * (360f / wave) * isReverse;
			m.FireBase (name, pos, addAllAngle,   num, 0,   7.5f, 3f, 0, 0, 0);
			yield return new WaitForSeconds (0.05f);
		}
	}
	IEnumerator IBomberFan(Vector2 pos, string name, int num, int wave, float rangeAngle , float delayTime = 0.05f, bool isReverse = false){
		for (int i = 0; i < wave; i++) {
			// The base angle is recomputed from m.AimPlayerDir for every shot, so the fan's centre
			// can change between shots. Subtracting half the range centres the fan on that angle.
			float addAngle = AngleTool.dir2DtoAngleZFlip( m.AimPlayerDir (pos, 0f, 7f) )  - (rangeAngle * 0.5f) ;
			float addAllAngle = 0;
			// Forward adds i × range/wave and reversed adds range minus that. With range 35 and
			// wave 4 the step is 8.75, giving offsets -17.5, -8.75, 0, 8.75 forward and 17.5,
			// 8.75, 0, -8.75 reversed.
			if (isReverse) {
				addAllAngle = addAngle + (rangeAngle - i * (rangeAngle / wave));
			} else {
				addAllAngle = addAngle + i * (rangeAngle / wave);
			}
			m.FireBase (name, pos, addAllAngle,   num, 0,   7.5f, 9f, 0, 0, 0);
			yield return new WaitForSeconds (delayTime);
		}
	}
	IEnumerator IBomberNoRotate(Vector2 pos, string name, int num, int wave, float startAngle, float delay, int isReverse = 1){
		// Fires the same angle from the same point wave times, delay seconds apart. Four shots at
		// 0.35 keep the coroutine alive for 1.4 seconds.
		for (int i = 0; i < wave; i++) {
			m.FireBase (name, pos, startAngle,   num, 0,   5f, 7.5f, 0, 0, 0);
			yield return new WaitForSeconds (delay);
		}
	}
	//---題目集結---
	//---題目集結---
	//---題目集結---
	string[] QustionCollectionBase(int index , bool b){
		// Returns the tokens for equation index 0 to 4. When b is true the equation holds, and
		// when b is false the result is off: index 0 gives 5 + 4 = 9 or 5 + 4 = 8. An index
		// outside 0 to 4 falls to default and returns an empty array, so the typing loop writes
		// nothing.
		string[] myStrings = new string[0];
		if (b) {
			switch (index) {
			case 0:
				myStrings = new string[]{"5","+","4","=","9"};
				break;
			case 1:
				myStrings = new string[]{"7","+","4","=","11"};
				break;
			case 2:
				myStrings = new string[]{"8","+","4","=","12"};
				break;
			case 3:
				myStrings = new string[]{"2","+","6","=","8"};
				break;
			case 4:
				myStrings = new string[]{"5","+","7","=","12"};
				break;
			default:
				break;
			}
		} else {
			switch (index) {
			case 0:
				myStrings = new string[]{"5","+","4","=","8"};
				break;
			case 1:
				myStrings = new string[]{"7","+","4","=","12"};
				break;
			case 2:
				myStrings = new string[]{"8","+","4","=","11"};
				break;
			case 3:
				myStrings = new string[]{"2","+","6","=","9"};
				break;
			case 4:
				myStrings = new string[]{"5","+","7","=","13"};
				break;
			default:
				break;
			}
		}
		return myStrings;
	}
	string[] QustionCollection(int index , bool b){
		// Holds four-term sums with the same true/false rule. The false rows change the result or,
		// in case 2, one addend: 3 + 8 + 4 + 6 is 21, not the 20 shown.
		string[] myStrings = new string[0];
		if (b) {
			switch (index) {
			case 0:
				myStrings = new string[]{"5","+","5","+","4","+","6","=","20"};
				break;
			case 1:
				myStrings = new string[]{"7","+","4","+","5","+","1","=","17"};
				break;
			case 2:
				myStrings = new string[]{"3","+","8","+","4","+","5","=","20"};
				break;
			case 3:
				myStrings = new string[]{"4","+","1","+","2","+","6","=","13"};
				break;
			case 4:
				myStrings = new string[]{"3","+","5","+","7","+","3","=","18"};
				break;
			default:
				break;
			}
		} else {
			switch (index) {
			case 0:
				myStrings = new string[]{"5","+","5","+","4","+","6","=","18"};
				break;
			case 1:
				myStrings = new string[]{"7","+","4","+","5","+","1","=","15"};
				break;
			case 2:
				myStrings = new string[]{"3","+","8","+","4","+","6","=","20"};
				break;
			case 3:
				myStrings = new string[]{"4","+","1","+","2","+","6","=","17"};
				break;
			case 4:
				myStrings = new string[]{"3","+","5","+","7","+","3","=","17"};
				break;
			default:
				break;
			}
		}
		return myStrings;
	}
	string[] QustionCollectionCross(int index , bool b){
		// Holds single products. The false rows change a factor or the result, as in case 0, which
		// shows 5 x 2 = 11.
		string[] myStrings = new string[0];
		if (b) {
			switch (index) {
			case 0:
				myStrings = new string[]{"5","x","3","=","15"};
				break;
			case 1:
				myStrings = new string[]{"4","x","3","=","12"};
				break;
			case 2:
				myStrings = new string[]{"7","x","2","=","14"};
				break;
			case 3:
				myStrings = new string[]{"9","x","2","=","18"};
				break;
			case 4:
				myStrings = new string[]{"8","x","2","=","16"};
				break;
			default:
				break;
			}
		} else {
			switch (index) {
			case 0:
				myStrings = new string[]{"5","x","2","=","11"};
				break;
			case 1:
				myStrings = new string[]{"4","x","3","=","14"};
				break;
			case 2:
				myStrings = new string[]{"7","x","3","=","19"};
				break;
			case 3:
				myStrings = new string[]{"9","x","2","=","16"};
				break;
			case 4:
				myStrings = new string[]{"8","x","3","=","18"};
				break;
			default:
				break;
			}
		}
		return myStrings;
	}
	string[] QustionCollectionHard(int index , bool b){
		// Terms evaluate left to right: case 0 true is 5 × 3 + 5 − 10 = 10. The '=' is joined to
		// the last operand token, so the text reads '10= 10'.
		string[] myStrings = new string[0];
		if (b) {
			switch (index) {
			case 0:
				myStrings = new string[]{"5","x","3","+","5","-","10=","10"};
				break;
			case 1:
				myStrings = new string[]{"6","x","2","+","4","-","8=","8"};
				break;
			case 2:
				myStrings = new string[]{"7","x","2","+","5","-","7=","12"};
				break;
			case 3:
				myStrings = new string[]{"4","x","2","+","9","-","7=","10"};
				break;
			case 4:
				myStrings = new string[]{"3","x","2","+","8","-","9=","5"};
				break;
			default:
				break;
			}
		} else {
			switch (index) {
			case 0:
				myStrings = new string[]{"5","x","3","+","5","-","10=","15"};
				break;
			case 1:
				myStrings = new string[]{"6","x","2","+","4","-","8=","9"};
				break;
			case 2:
				myStrings = new string[]{"7","x","2","+","5","-","7=","7"};
				break;
			case 3:
				myStrings = new string[]{"4","x","2","+","9","-","7=","12"};
				break;
			case 4:
				myStrings = new string[]{"3","x","2","+","8","-","9=","10"};
				break;
			default:
				break;
			}
		}
		return myStrings;
	}
	string[] QustionCollectionHardEX(int index , bool b){
		// Larger versions used on difficulty 2 or more. Case 0 true is 5 × 5 + 5 − 8 = 22, while
		// the false row shows − 9, which gives 21, beside the same 22.
		string[] myStrings = new string[0];
		if (b) {
			switch (index) {
			case 0:
				myStrings = new string[]{"5","x","5","+","5","-","8=","22"};
				break;
			case 1:
				myStrings = new string[]{"4","x","6","+","4","-","7=","21"};
				break;
			case 2:
				myStrings = new string[]{"3","x","7","+","5","-","7=","19"};
				break;
			case 3:
				myStrings = new string[]{"2","x","9","+","9","-","7=","20"};
				break;
			case 4:
				myStrings = new string[]{"8","x","3","+","8","-","9=","23"};
				break;
			default:
				break;
			}
		} else {
			switch (index) {
			case 0:
				myStrings = new string[]{"5","x","5","+","5","-","9=","22"};
				break;
			case 1:
				myStrings = new string[]{"4","x","6","+","4","-","7=","22"};
				break;
			case 2:
				myStrings = new string[]{"3","x","7","+","5","-","7=","18"};
				break;
			case 3:
				myStrings = new string[]{"2","x","9","+","9","-","7=","19"};
				break;
			case 4:
				myStrings = new string[]{"8","x","3","+","8","-","9=","21"};
				break;
			default:
				break;
			}
		}
		return myStrings;
	}
}
