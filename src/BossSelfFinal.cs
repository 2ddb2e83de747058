/*
 * Runs a scripted final boss fight as a chain of coroutine steps: each step pauses the player,
 * plays a story or message sequence, changes the camera, music or screen effects, then clears the
 * boss's isLockNewAction flag. SetBehavie must run first, because it stores the boss and the
 * spawn-point array that every bullet volley reads. CustomUpdate is a per-frame timer: it fires
 * bullet volleys while a flag set by SwitchAutoBulletString is on, and isForceBreak makes volleys
 * already in flight stop. The steps share state, so their order matters: storyEventHime is created
 * in mode 00 and reused in mode 02, and storyEventFe is created in mode 07 or the continue-battle
 * step and then reused by the later modes. Mode 11 sets up hurt callbacks that run two extra
 * dialogue phases, one after the other.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class BossSelfFinal : BossBehavie, IBossBehavie
{
	/// <summary>
	/// Stores the boss that all later steps call into, fills the spawn-point array used by
	/// IKoDoBaFly, and returns itself so the caller can chain the call.
	/// </summary>
	public IBossBehavie SetBehavie(BossMain bossMain)
	{
		this.boss = bossMain;
		List<Vector2> list = new List<Vector2>();
		list.Clear();
		// Builds three identical passes of 16 spawn points each, so the array holds 48 entries. Mode
		// 1 fires up to 36 bullets from one shuffle, so there must be at least 36.
		for (int i = 0; i < 3; i++)
		{
			for (int j = 0; j < 16; j++)
			{
				// Every point has x = 40; y steps by 1.25 from -9.5 (j = 0) to -9.5 + 1.25 * 15 =
				// 9.25 (j = 15).
				list.Add(new Vector2(40f, -9.5f + 1.25f * (float)j));
			}
		}
		this.rightSideArrary = list.ToArray();
		return this;
	}

	/// <summary>
	/// Advances the volley timer by the frame time and starts new volleys when it passes
	/// bulletStringFeTime (4 s). Volleys run as separate coroutines, so a long volley can overlap
	/// the next one.
	/// </summary>
	public void CustomUpdate()
	{
		if (!this.isAutoBulletString)
		{
			return;
		}
		switch (this.autoBulletStringMode)
		{
		// Mode 0: every 4 s, four bullets 2 s apart. A volley starting at t fires at t, t+2, t+4
		// and t+6, so it is still running when the next volley starts at t+4.
		case 0:
			this.bulletStringFeCount += Time.deltaTime;
			if (this.bulletStringFeCount > this.bulletStringFeTime)
			{
				this.bulletStringFeCount = 0f;
				base.StartCoroutine(this.IKoDoBaFly(4, 2f, this.bulletFeTag));
			}
			break;
		// Mode 1: two tagged bullets 8 s apart, plus a dense stream of 36 bullets 0.22 s apart
		// that lasts about 36 * 0.22 = 7.92 s, always with the fixed "bulletBossSelfString" tag.
		case 1:
			this.bulletStringFeCount += Time.deltaTime;
			if (this.bulletStringFeCount > this.bulletStringFeTime)
			{
				this.bulletStringFeCount = 0f;
				base.StartCoroutine(this.IKoDoBaFly(2, 8f, this.bulletFeTag));
				base.StartCoroutine(this.IKoDoBaFly(36, 0.22f, "bulletBossSelfString"));
			}
			break;
		// Mode 2: 16 tagged bullets 0.5 s apart and 32 fixed-tag bullets 0.25 s apart; both
		// streams last about 8 s.
		case 2:
			this.bulletStringFeCount += Time.deltaTime;
			if (this.bulletStringFeCount > this.bulletStringFeTime)
			{
				this.bulletStringFeCount = 0f;
				base.StartCoroutine(this.IKoDoBaFly(16, 0.5f, this.bulletFeTag));
				base.StartCoroutine(this.IKoDoBaFly(32, 0.25f, "bulletBossSelfString"));
			}
			break;
		}
	}

	/// <summary>
	/// Sets the bullet tag and mode even when turning volleys off, so the defaults passed by the
	/// disabling calls overwrite the last tag.
	/// </summary>
	private void SwitchAutoBulletString(bool b, string tag = "bulletFeStringWhite", int mode = 0)
	{
		this.bulletFeTag = tag;
		this.isAutoBulletString = b;
		this.autoBulletStringMode = mode;
		if (this.isAutoBulletString)
		{
			// Presetting the counter to the interval makes the first volley start on the next
			// frame that has a positive deltaTime, because the check is a strict greater-than.
			this.bulletStringFeCount = this.bulletStringFeTime;
		}
	}

	/// <summary>
	/// Runs the per-stage break reaction for the boss's current process, then always calls the base
	/// handler last. Process values not listed only get the camera reset and the base call.
	/// </summary>
	public override void OnBreaking()
	{
		// The camera is turned back to zero Z rotation only in the flat view; in the 3D view the
		// rotation is left as it is.
		if (!this.is3Dview)
		{
			MyGame.m.cameraFollow.ZAxisRotate(0f, 1f);
		}
		int currentProcess = this.boss.currentProcess;
		switch (currentProcess)
		{
		// Covers the screen in white and starts the inBattleContent01 message lines. Mode 02 later
		// waits for these lines to finish, then uncovers the screen.
		case 1:
		{
			this.boss.DeadPerformer(true);
			MyGame.m.uiTransferBG.CoverGameScene(true, Color.white, 0.25f);
			string[] recordTextLine = this.boss.contentDic["inBattleContent01"].ToArray();
			MyGame.m.uiBattleMessage.ActivateLineTrack(recordTextLine, false);
			break;
		}
		// Turns the volleys off when process 10 breaks.
		case 10:
			this.SwitchAutoBulletString(false, "bulletFeStringWhite", 0);
			break;
		case 11:
		case 12:
		case 13:
			MyGame.m.uiTransferBG.darkCurtain(true, Color.white, 4f, false);
			this.boss.isLockNewAction = false;
			break;
		case 14:
			MyGame.m.stand.Teleplot(Vector2.zero, true);
			MyGame.m.stand.StopAndWatchDrama(true, false, 0f, false);
			break;
		}
		base.OnBreaking();
	}

	/// <summary>
	/// Only process 10 gets the full transition here: UI hidden, white curtain, switch to the 3D
	/// view, the Fe entity created in front of the boss, and the battle camera and music restored.
	/// Every process ends by clearing isLockNewAction.
	/// </summary>
	protected override IEnumerator IAttackMode_continueBattle()
	{
		if (this.boss.currentProcess == 10)
		{
			MyGame.m.uiBossHp.Hide();
			MyGame.m.uiProgramTitle.Close();
			MyGame.m.uiTransferBG.darkCurtain(true, Color.white, 4f, false);
			MyGame.m.stand.StopAndWatchDrama(true, false, 0f, false);
			this.SwitchViewMode(true);
			yield return new WaitForSeconds(2f);
			// Creates entFe and takes its StoryEvent. The later dialogue modes reuse this
			// storyEventFe through ClearInit and Init.
			this.entFe = (EnityInBattle)MyGame.m.toolLoadMusicLevel.CreateEnity("enityFe", this.bossFrontPos, null);
			this.storyEventFe = this.entFe.GetComponent<StoryEvent>();
			this.boss.AnimCustomTrigger("phase02", 1f);
			this.CameraMoveToSpPosition(-1);
			MyGame.m.uiTransferBG.darkCurtain(false, Color.white, 1f, false);
			yield return new WaitForSeconds(1f);
			base.StartCoroutine(this.PlayMainMusic());
			this.entFe.animatorMain.SetTrigger("t_stand");
		}
		this.boss.isLockNewAction = false;
		yield return null;
		yield break;
	}

	/// <summary>
	/// Opening scene: switches to the 3D view, lifts the curtain and starts the music, then creates
	/// storyEventHime from event data and waits for its dialogue to end before it triggers the
	/// boss's breaking step.
	/// </summary>
	protected override IEnumerator IAttackMode_00()
	{
		MyGame.m.uiBossHp.Hide();
		MyGame.m.uiProgramTitle.Close();
		MyGame.m.stand.StopAndWatchDrama(true, false, 0f, false);
		this.SwitchViewMode(true);
		yield return new WaitForSeconds(2f);
		MyGame.m.uiTransferBG.darkCurtain(false, Color.white, 1f, false);
		yield return new WaitForSeconds(1f);
		base.StartCoroutine(this.PlayMainMusic());
		EventAssetData eventAssetData = MyGame.m.resDataBase.GetEventAssetData("event_last_finalBattle00");
		// storyEventHime is kept in a field because mode 02 reloads the same instance with new
		// text instead of creating a new one.
		this.storyEventHime = UnityEngine.Object.Instantiate<StoryEvent>(eventAssetData.storyEvent, this.bossFrontPos, Quaternion.identity);
		this.storyEventHime.ReplaceTextAssetRes(eventAssetData);
		this.storyEventHime.Init();
		MyGame.m.stand.standStory.ForceStory(this.storyEventHime.GetFirstStoryObject(), false);
		// Polls with MyHash.waitMiniSce until the forced story reports that the NPC talk is done.
		// The do-while always waits at least once before the first check.
		do
		{
			yield return MyHash.waitMiniSce;
		}
		while (!MyGame.m.stand.standStory.CheckTheNpcTalkIsDone());
		this.boss.TriggerBreaking();
		yield return new WaitForSeconds(1f);
		MyGame.m.stand.StopAndWatchDrama(false, false, 0f, false);
		this.boss.isLockNewAction = false;
		yield return null;
		yield return new WaitForSeconds(1f);
		this.boss.isLockNewAction = false;
		yield return null;
		yield break;
	}

	/// <summary>
	/// A pause step: waits one second, then unlocks.
	/// </summary>
	protected override IEnumerator IAttackMode_01()
	{
		yield return new WaitForSeconds(1f);
		this.boss.isLockNewAction = false;
		yield return null;
		yield break;
	}

	/// <summary>
	/// Long interlude. It first waits for the message lines started by OnBreaking in process 1,
	/// reuses storyEventHime with a second text set, then removes it and plays a chapter event at
	/// camera position 0. Next it spawns five text objects at x = 2250, which camera position 1
	/// looks at, and returns to the battle camera.
	/// </summary>
	protected override IEnumerator IAttackMode_02()
	{
		MyGame.m.stand.Teleplot(Vector2.zero, true);
		MyGame.m.stand.StopAndWatchDrama(true, false, 0f, false);
		this.boss.RefreshHpStack();
		while (MyGame.m.uiBattleMessage.CheckLineTrackIsRuning())
		{
			yield return MyHash.waitMiniSce;
		}
		yield return new WaitForSeconds(2f);
		MyGame.m.uiTransferBG.CoverGameScene(false, Color.white, 1f);
		yield return new WaitForSeconds(1f);
		EventAssetData eventAssetData = MyGame.m.resDataBase.GetEventAssetData("event_last_finalBattle01");
		this.storyEventHime.ReplaceTextAssetRes(eventAssetData);
		// ClearInit comes before Init because this StoryEvent was already set up in mode 00; the
		// same pattern repeats wherever storyEventFe is reloaded.
		this.storyEventHime.ClearInit();
		this.storyEventHime.Init();
		MyGame.m.stand.standStory.ForceStory(this.storyEventHime.GetFirstStoryObject(), false);
		do
		{
			yield return MyHash.waitMiniSce;
		}
		while (!MyGame.m.stand.standStory.CheckTheNpcTalkIsDone());
		yield return new WaitForSeconds(1f);
		this.storyEventHime.Dead();
		yield return new WaitForSeconds(1f);
		MyGame.m.musicBattlePlayer.Stop();
		this.CameraMoveToSpPosition(0);
		string[] events = new string[]
		{
			"event_last_finalBattle02chapter"
		};
		MyGame.m.storyEventManager.RefreshCounter(events, null, null, false, false);
		// Waits on the chapter-talk check, not the NPC-talk check, because this step runs a
		// chapter event through RefreshCounter.
		for (;;)
		{
			yield return MyHash.waitMiniSce;
			if (MyGame.m.stand.standStory.CheckTheChapterTalkIsDone())
			{
				break;
			}
		}
		// Collects every text object spawned below so that all of them can be removed once the
		// closing message lines end.
		List<EnityInBattle> feMemory = new List<EnityInBattle>();
		this.CameraMoveToSpPosition(1);
		yield return new WaitForSeconds(1.5f);
		MyGame.m.musicBattlePlayer.Play(MyGame.m.resDataBase.GetMusicAssetData("BossSelf_glitch"), true, false);
		// The first object keeps the rotation it is created with; each later one sets its own axis
		// angles.
		EnityInBattle enityInBattle = (EnityInBattle)MyGame.m.toolLoadMusicLevel.CreateEnity("enityFinalDramaTextObject", new Vector2(2250f, 0f), null);
		feMemory.Add(enityInBattle);
		MyControll.m.Vibrate(0.75f, 5f, false);
		yield return new WaitForSeconds(1f);
		enityInBattle = (EnityInBattle)MyGame.m.toolLoadMusicLevel.CreateEnity("enityFinalDramaTextObject", new Vector2(2250f, 0f), null);
		enityInBattle.axis.transform.localEulerAngles = new Vector3(0f, 0f, 0f);
		feMemory.Add(enityInBattle);
		yield return new WaitForSeconds(1f);
		enityInBattle = (EnityInBattle)MyGame.m.toolLoadMusicLevel.CreateEnity("enityFinalDramaTextObject", new Vector2(2250f, 0f), null);
		enityInBattle.axis.transform.localEulerAngles = new Vector3(-90f, 90f, 0f);
		MyGame.m.uiTransferBG.CoverGameScene(true, Color.white, 0.5f);
		feMemory.Add(enityInBattle);
		yield return new WaitForSeconds(0.75f);
		enityInBattle = (EnityInBattle)MyGame.m.toolLoadMusicLevel.CreateEnity("enityFinalDramaTextObject", new Vector2(2250f, 0f), null);
		enityInBattle.axis.transform.localEulerAngles = new Vector3(0f, 0f, 90f);
		feMemory.Add(enityInBattle);
		yield return new WaitForSeconds(0.5f);
		enityInBattle = (EnityInBattle)MyGame.m.toolLoadMusicLevel.CreateEnity("enityFinalDramaTextObject", new Vector2(2250f, 0f), null);
		enityInBattle.axis.transform.localEulerAngles = new Vector3(-90f, -90f, 0f);
		feMemory.Add(enityInBattle);
		yield return new WaitForSeconds(1f);
		MyGame.m.uiTransferBG.CoverGameScene(false, Color.white, 0.5f);
		base.StartCoroutine(this.PlayMainMusic());
		this.boss.AnimCustomTrigger("phase02", 1f);
		this.CameraMoveToSpPosition(-1);
		string[] recordTextLine = this.boss.contentDic["inBattleContent01b"].ToArray();
		MyGame.m.uiBattleMessage.ActivateLineTrack(recordTextLine, false);
		while (MyGame.m.uiBattleMessage.CheckLineTrackIsRuning())
		{
			yield return MyHash.waitMiniSce;
		}
		for (int i = 0; i < feMemory.Count; i++)
		{
			feMemory[i].Dead();
		}
		feMemory.Clear();
		MyGame.m.stand.StopAndWatchDrama(false, false, 0f, false);
		// Every step that returns the player to normal battle makes this same
		// AutoCreateEnergySetting call with identical arguments.
		this.boss.AutoCreateEnergySetting(true, 1, -1f, 0.1f, 0.1f, 0.9f, 0.9f, null, null);
		this.boss.isLockNewAction = false;
		yield return null;
		yield break;
	}

	/// <summary>
	/// Modes 03 to 06 share the same shape and differ only in the contentDic key: pause the player,
	/// run the message lines until they finish, resume, restore the energy setting, unlock.
	/// </summary>
	protected override IEnumerator IAttackMode_03()
	{
		MyGame.m.stand.StopAndWatchDrama(true, false, 0f, false);
		string[] recordTextLine = this.boss.contentDic["inBattleContent02"].ToArray();
		MyGame.m.uiBattleMessage.ActivateLineTrack(recordTextLine, false);
		while (MyGame.m.uiBattleMessage.CheckLineTrackIsRuning())
		{
			yield return MyHash.waitMiniSce;
		}
		MyGame.m.stand.StopAndWatchDrama(false, false, 0f, false);
		this.boss.AutoCreateEnergySetting(true, 1, -1f, 0.1f, 0.1f, 0.9f, 0.9f, null, null);
		this.boss.isLockNewAction = false;
		yield return null;
		yield break;
	}

	protected override IEnumerator IAttackMode_04()
	{
		MyGame.m.stand.StopAndWatchDrama(true, false, 0f, false);
		string[] recordTextLine = this.boss.contentDic["inBattleContent03"].ToArray();
		MyGame.m.uiBattleMessage.ActivateLineTrack(recordTextLine, false);
		while (MyGame.m.uiBattleMessage.CheckLineTrackIsRuning())
		{
			yield return MyHash.waitMiniSce;
		}
		MyGame.m.stand.StopAndWatchDrama(false, false, 0f, false);
		this.boss.AutoCreateEnergySetting(true, 1, -1f, 0.1f, 0.1f, 0.9f, 0.9f, null, null);
		this.boss.isLockNewAction = false;
		yield return null;
		yield break;
	}

	protected override IEnumerator IAttackMode_05()
	{
		MyGame.m.stand.StopAndWatchDrama(true, false, 0f, false);
		string[] recordTextLine = this.boss.contentDic["inBattleContent04"].ToArray();
		MyGame.m.uiBattleMessage.ActivateLineTrack(recordTextLine, false);
		while (MyGame.m.uiBattleMessage.CheckLineTrackIsRuning())
		{
			yield return MyHash.waitMiniSce;
		}
		MyGame.m.stand.StopAndWatchDrama(false, false, 0f, false);
		this.boss.AutoCreateEnergySetting(true, 1, -1f, 0.1f, 0.1f, 0.9f, 0.9f, null, null);
		this.boss.isLockNewAction = false;
		yield return null;
		yield break;
	}

	protected override IEnumerator IAttackMode_06()
	{
		MyGame.m.stand.StopAndWatchDrama(true, false, 0f, false);
		string[] recordTextLine = this.boss.contentDic["inBattleContent05"].ToArray();
		MyGame.m.uiBattleMessage.ActivateLineTrack(recordTextLine, false);
		while (MyGame.m.uiBattleMessage.CheckLineTrackIsRuning())
		{
			yield return MyHash.waitMiniSce;
		}
		MyGame.m.stand.StopAndWatchDrama(false, false, 0f, false);
		this.boss.AutoCreateEnergySetting(true, 1, -1f, 0.1f, 0.1f, 0.9f, 0.9f, null, null);
		this.boss.isLockNewAction = false;
		yield return null;
		yield break;
	}

	/// <summary>
	/// Plays the finalBattle04 event, stops the music, then creates the Fe entity and its
	/// StoryEvent and forces the 04b dialogue.
	/// </summary>
	protected override IEnumerator IAttackMode_07()
	{
		MyGame.m.stand.StopAndWatchDrama(true, false, 0f, false);
		string[] events = new string[]
		{
			"event_last_finalBattle04"
		};
		MyGame.m.storyEventManager.RefreshCounter(events, null, null, false, false);
		for (;;)
		{
			yield return MyHash.waitMiniSce;
			if (MyGame.m.stand.standStory.CheckTheNpcTalkIsDone())
			{
				break;
			}
		}
		MyGame.m.musicBattlePlayer.Stop();
		EventAssetData eventAssetData = MyGame.m.resDataBase.GetEventAssetData("event_last_finalBattle04b");
		this.entFe = (EnityInBattle)MyGame.m.toolLoadMusicLevel.CreateEnity("enityFe", this.bossFrontPos, null);
		this.storyEventFe = this.entFe.GetComponent<StoryEvent>();
		this.storyEventFe.ReplaceTextAssetRes(eventAssetData);
		this.storyEventFe.Init();
		MyGame.m.stand.standStory.ForceStory(this.storyEventFe.GetFirstStoryObject(), false);
		// White mode-0 volleys start before the 04b dialogue ends, so bullets are already firing
		// during that talk.
		this.SwitchAutoBulletString(true, "bulletFeStringWhite", 0);
		do
		{
			yield return MyHash.waitMiniSce;
		}
		while (!MyGame.m.stand.standStory.CheckTheNpcTalkIsDone());
		base.StartCoroutine(this.PlayMainMusic());
		MyGame.m.stand.StopAndWatchDrama(false, false, 0f, false);
		this.boss.AutoCreateEnergySetting(true, 1, -1f, 0.1f, 0.1f, 0.9f, 0.9f, null, null);
		this.boss.isLockNewAction = false;
		yield return null;
		yield break;
	}

	/// <summary>
	/// Same message-line pattern as modes 03 to 06, but the player is also moved to the origin
	/// first.
	/// </summary>
	protected override IEnumerator IAttackMode_08()
	{
		MyGame.m.stand.Teleplot(Vector2.zero, true);
		MyGame.m.stand.StopAndWatchDrama(true, false, 0f, false);
		string[] recordTextLine = this.boss.contentDic["inBattleContent06"].ToArray();
		MyGame.m.uiBattleMessage.ActivateLineTrack(recordTextLine, false);
		while (MyGame.m.uiBattleMessage.CheckLineTrackIsRuning())
		{
			yield return MyHash.waitMiniSce;
		}
		MyGame.m.stand.StopAndWatchDrama(false, false, 0f, false);
		this.boss.AutoCreateEnergySetting(true, 1, -1f, 0.1f, 0.1f, 0.9f, 0.9f, null, null);
		this.boss.isLockNewAction = false;
		yield return null;
		yield break;
	}

	/// <summary>
	/// Two dialogues on storyEventFe in a row. Between them the Fe entity gets its stand animation,
	/// and the volleys switch to the purple-tip tag in mode 0.
	/// </summary>
	protected override IEnumerator IAttackMode_09()
	{
		MyGame.m.stand.Teleplot(Vector2.zero, true);
		MyGame.m.stand.StopAndWatchDrama(true, false, 0f, false);
		EventAssetData eventAssetData = MyGame.m.resDataBase.GetEventAssetData("event_last_finalBattle05");
		this.storyEventFe.ReplaceTextAssetRes(eventAssetData);
		this.storyEventFe.ClearInit();
		this.storyEventFe.Init();
		MyGame.m.stand.standStory.ForceStory(this.storyEventFe.GetFirstStoryObject(), false);
		do
		{
			yield return MyHash.waitMiniSce;
		}
		while (!MyGame.m.stand.standStory.CheckTheNpcTalkIsDone());
		yield return new WaitForSeconds(2f);
		this.entFe.animatorMain.SetTrigger("t_stand");
		yield return new WaitForSeconds(1f);
		this.SwitchAutoBulletString(true, "bulletFeStringPurpleTip", 0);
		eventAssetData = MyGame.m.resDataBase.GetEventAssetData("event_last_finalBattle05b");
		this.storyEventFe.ReplaceTextAssetRes(eventAssetData);
		this.storyEventFe.ClearInit();
		this.storyEventFe.Init();
		MyGame.m.stand.standStory.ForceStory(this.storyEventFe.GetFirstStoryObject(), false);
		do
		{
			yield return MyHash.waitMiniSce;
		}
		while (!MyGame.m.stand.standStory.CheckTheNpcTalkIsDone());
		MyGame.m.stand.StopAndWatchDrama(false, false, 0f, false);
		this.boss.isLockNewAction = false;
		yield return null;
		yield break;
	}

	/// <summary>
	/// One dialogue, then mode-0 volleys with the plain purple tag.
	/// </summary>
	protected override IEnumerator IAttackMode_10()
	{
		MyGame.m.stand.Teleplot(Vector2.zero, true);
		MyGame.m.stand.StopAndWatchDrama(true, false, 0f, false);
		EventAssetData eventAssetData = MyGame.m.resDataBase.GetEventAssetData("event_last_finalBattle06");
		this.storyEventFe.ReplaceTextAssetRes(eventAssetData);
		this.storyEventFe.ClearInit();
		this.storyEventFe.Init();
		MyGame.m.stand.standStory.ForceStory(this.storyEventFe.GetFirstStoryObject(), false);
		do
		{
			yield return MyHash.waitMiniSce;
		}
		while (!MyGame.m.stand.standStory.CheckTheNpcTalkIsDone());
		MyGame.m.stand.StopAndWatchDrama(false, false, 0f, false);
		this.SwitchAutoBulletString(true, "bulletFeStringPurple", 0);
		this.boss.isLockNewAction = false;
		yield return null;
		yield break;
	}

	/// <summary>
	/// Runs when the player's first hurt condition fires. It swaps that callback for
	/// AttackMode_11Phase02 with a threshold of 0, then plays the 07b interlude.
	/// </summary>
	private void AttackMode_11Phase01()
	{
		MyGame.m.stand.RegisterOnHurtWhenCondition(new Action(this.AttackMode_11Phase02), 0f);
		base.StartCoroutine(this.IAttackMode_11Phase01());
	}

	/// <summary>
	/// The second hurt callback: it turns off the reduced healing, starts the final 07c/08
	/// sequence, and clears both the player's and the boss's hurt registrations so that neither
	/// fires again.
	/// </summary>
	private void AttackMode_11Phase02()
	{
		MyGame.m.stand.isFinalBossReduceHeal = false;
		base.StartCoroutine(this.IAttackMode_11Phase02());
		MyGame.m.stand.RegisterOnHurtWhenCondition(null, 0f);
		this.boss.RegisterOnHurtWhenCondition(false, null, 0f);
	}

	/// <summary>
	/// Sets up the damage-driven phase: fills the player's HP, turns on reduced healing, and
	/// registers AttackMode_11Phase01 with a threshold of half of hpMax (hpMax 100 gives 50). HP is
	/// set to the maximum again after the drama pause starts, then mode-1 volleys start under a
	/// two-second loop of screen shake and red flash.
	/// </summary>
	protected override IEnumerator IAttackMode_11()
	{
		MyGame.m.stand.Teleplot(Vector2.zero, true);
		MyGame.m.stand.hp = MyGame.m.stand.hpMax;
		MyGame.m.stand.isFinalBossReduceHeal = true;
		MyGame.m.stand.RegisterOnHurtWhenCondition(new Action(this.AttackMode_11Phase01), MyGame.m.stand.hpMax * 0.5f);
		this.boss.RegisterOnHurtWhenCondition(true, null, 0.5f);
		MyGame.m.stand.StopAndWatchDrama(true, false, 0f, false);
		MyGame.m.stand.hp = MyGame.m.stand.hpMax;
		EventAssetData eventAssetData = MyGame.m.resDataBase.GetEventAssetData("event_last_finalBattle07");
		this.storyEventFe.ReplaceTextAssetRes(eventAssetData);
		this.storyEventFe.ClearInit();
		this.storyEventFe.Init();
		MyGame.m.stand.standStory.ForceStory(this.storyEventFe.GetFirstStoryObject(), false);
		do
		{
			yield return MyHash.waitMiniSce;
		}
		while (!MyGame.m.stand.standStory.CheckTheNpcTalkIsDone());
		MyGame.m.stand.StopAndWatchDrama(false, false, 0f, false);
		this.SwitchAutoBulletString(true, "bulletFeStringPurple", 1);
		ShakeManager.LoopShakeSet(2f, 10f, 0.5f);
		ShakeManager.LoopShakeOn(true);
		MyGame.m.uiTransferBG.FlashLoop(GameCommonColor.redFlashColor, 1f);
		yield return new WaitForSeconds(2f);
		MyGame.m.uiTransferBG.Flash(GameCommonColor.redFlashColor, 1f, false);
		ShakeManager.LoopShakeOff();
		this.boss.isLockNewAction = false;
		yield return null;
		yield break;
	}

	/// <summary>
	/// Interlude for the first hurt callback. It sets the global bulletStop and isForceBreak so
	/// that running IKoDoBaFly volleys quit at their next check, and turns the timer off. After the
	/// dialogue it clears both flags and goes back to purple mode-1 volleys.
	/// </summary>
	private IEnumerator IAttackMode_11Phase01()
	{
		MyGame.bulletStop = true;
		this.isForceBreak = true;
		this.SwitchAutoBulletString(false, "bulletFeStringWhite", 0);
		MyGame.m.stand.StopAndWatchDrama(true, false, 0f, false);
		EventAssetData eventAssetData = MyGame.m.resDataBase.GetEventAssetData("event_last_finalBattle07b");
		this.storyEventFe.ReplaceTextAssetRes(eventAssetData);
		this.storyEventFe.ClearInit();
		this.storyEventFe.Init();
		MyGame.m.stand.standStory.ForceStory(this.storyEventFe.GetFirstStoryObject(), false);
		do
		{
			yield return MyHash.waitMiniSce;
		}
		while (!MyGame.m.stand.standStory.CheckTheNpcTalkIsDone());
		this.isForceBreak = false;
		this.SwitchAutoBulletString(true, "bulletFeStringPurple", 1);
		MyGame.m.stand.StopAndWatchDrama(false, false, 0f, false);
		MyGame.bulletStop = false;
		yield break;
	}

	/// <summary>
	/// Interlude for the second hurt callback. It stops the music and bullets, passes 0 to the
	/// boss's StableCurrentHp, and plays the 07c dialogue. Then it restarts bullets in the densest
	/// mode 2, heals by 999, switches music, and plays 08 while mode-2 volleys are already running.
	/// </summary>
	private IEnumerator IAttackMode_11Phase02()
	{
		MyGame.m.musicBattlePlayer.Stop();
		MyGame.bulletStop = true;
		this.SwitchAutoBulletString(false, "bulletFeStringWhite", 0);
		this.isForceBreak = true;
		MyGame.m.stand.StopAndWatchDrama(true, false, 0f, false);
		this.boss.StableCurrentHp(0, false);
		this.entFe.animatorSub[0].SetTrigger("t_action");
		EventAssetData eventAssetData = MyGame.m.resDataBase.GetEventAssetData("event_last_finalBattle07c");
		this.storyEventFe.ReplaceTextAssetRes(eventAssetData);
		this.storyEventFe.ClearInit();
		this.storyEventFe.Init();
		MyGame.m.stand.standStory.ForceStory(this.storyEventFe.GetFirstStoryObject(), false);
		do
		{
			yield return MyHash.waitMiniSce;
		}
		while (!MyGame.m.stand.standStory.CheckTheNpcTalkIsDone());
		this.isForceBreak = false;
		MyGame.bulletStop = false;
		this.SwitchAutoBulletString(true, "bulletFeStringPurple", 2);
		MyGame.m.stand.Heal(999f);
		MyGame.m.musicBattlePlayer.Play(MyGame.m.resDataBase.GetMusicAssetData("myLittlePatch"), true, false);
		eventAssetData = MyGame.m.resDataBase.GetEventAssetData("event_last_finalBattle08");
		this.storyEventFe.ReplaceTextAssetRes(eventAssetData);
		this.storyEventFe.ClearInit();
		this.storyEventFe.Init();
		MyGame.m.stand.standStory.ForceStory(this.storyEventFe.GetFirstStoryObject(), false);
		do
		{
			yield return MyHash.waitMiniSce;
		}
		while (!MyGame.m.stand.standStory.CheckTheNpcTalkIsDone());
		MyGame.m.stand.StopAndWatchDrama(false, false, 0f, false);
		yield break;
	}

	/// <summary>
	/// Modes 12, 13 and 16 share one shape: move the player to the origin, pause, trigger a boss
	/// animation phase, lift the curtain raised by OnBreaking for processes 11 to 13, run one
	/// storyEventFe dialogue, heal by 999, resume.
	/// </summary>
	protected override IEnumerator IAttackMode_12()
	{
		MyGame.m.stand.Teleplot(Vector2.zero, true);
		MyGame.m.stand.StopAndWatchDrama(true, false, 0f, false);
		yield return new WaitForSeconds(0.5f);
		this.boss.AnimCustomTrigger("phase03", 1f);
		yield return new WaitForSeconds(0.5f);
		MyGame.m.uiTransferBG.darkCurtain(false, Color.white, 1f, false);
		this.entFe.animatorSub[0].SetTrigger("t_pray");
		EventAssetData eventAssetData = MyGame.m.resDataBase.GetEventAssetData("event_last_finalBattle08b");
		this.storyEventFe.ReplaceTextAssetRes(eventAssetData);
		this.storyEventFe.ClearInit();
		this.storyEventFe.Init();
		MyGame.m.stand.standStory.ForceStory(this.storyEventFe.GetFirstStoryObject(), false);
		do
		{
			yield return MyHash.waitMiniSce;
		}
		while (!MyGame.m.stand.standStory.CheckTheNpcTalkIsDone());
		MyGame.m.stand.Heal(999f);
		MyGame.m.stand.StopAndWatchDrama(false, false, 0f, false);
		this.boss.isLockNewAction = false;
		yield return null;
		yield break;
	}

	protected override IEnumerator IAttackMode_13()
	{
		MyGame.m.stand.Teleplot(Vector2.zero, true);
		MyGame.m.stand.StopAndWatchDrama(true, false, 0f, false);
		yield return new WaitForSeconds(0.5f);
		this.boss.AnimCustomTrigger("phase04", 1f);
		yield return new WaitForSeconds(0.5f);
		MyGame.m.uiTransferBG.darkCurtain(false, Color.white, 1f, false);
		EventAssetData eventAssetData = MyGame.m.resDataBase.GetEventAssetData("event_last_finalBattle08c");
		this.storyEventFe.ReplaceTextAssetRes(eventAssetData);
		this.storyEventFe.ClearInit();
		this.storyEventFe.Init();
		MyGame.m.stand.standStory.ForceStory(this.storyEventFe.GetFirstStoryObject(), false);
		do
		{
			yield return MyHash.waitMiniSce;
		}
		while (!MyGame.m.stand.standStory.CheckTheNpcTalkIsDone());
		MyGame.m.stand.Heal(999f);
		MyGame.m.stand.StopAndWatchDrama(false, false, 0f, false);
		this.boss.isLockNewAction = false;
		yield return null;
		yield break;
	}

	/// <summary>
	/// Ending: it runs the last dialogue, plays the boss death, and covers the screen. It then
	/// leaves the 3D view, moves to camera position 2 for the closing chapter event, fades the
	/// cover out over 8 s and completes the level.
	/// </summary>
	protected override IEnumerator IAttackMode_14()
	{
		MyGame.m.stand.Teleplot(Vector2.zero, true);
		MyGame.m.stand.StopAndWatchDrama(true, false, 0f, false);
		yield return new WaitForSeconds(0.5f);
		this.boss.AnimCustomTrigger("phase05", 1f);
		yield return new WaitForSeconds(0.5f);
		MyGame.m.uiTransferBG.darkCurtain(false, Color.white, 1f, false);
		EventAssetData eventAssetData = MyGame.m.resDataBase.GetEventAssetData("event_last_finalBattle09");
		this.storyEventFe.ReplaceTextAssetRes(eventAssetData);
		this.storyEventFe.ClearInit();
		this.storyEventFe.Init();
		MyGame.m.stand.standStory.ForceStory(this.storyEventFe.GetFirstStoryObject(), false);
		do
		{
			yield return MyHash.waitMiniSce;
		}
		while (!MyGame.m.stand.standStory.CheckTheNpcTalkIsDone());
		this.boss.DeadPerformer(true);
		MyGame.m.uiTransferBG.CoverGameScene(true, Color.white, 0.25f);
		yield return new WaitForSeconds(3f);
		// The view is switched back before the camera jump, because ISwitchViewMode's flat branch
		// resets the camera follow state.
		this.SwitchViewMode(false);
		yield return new WaitForSeconds(1f);
		this.CameraMoveToSpPosition(2);
		string[] events = new string[]
		{
			"event_last_finalBattle09chapter"
		};
		MyGame.m.storyEventManager.RefreshCounter(events, null, null, false, false);
		for (;;)
		{
			yield return MyHash.waitMiniSce;
			if (MyGame.m.stand.standStory.CheckTheChapterTalkIsDone())
			{
				break;
			}
		}
		MyGame.m.uiTransferBG.CoverGameScene(false, Color.white, 8f);
		MyGame.m.stand.StopAndWatchDrama(false, false, 0f, false);
		MyGame.m.toolLoadMusicLevel.CompleteLevel(true, false);
		this.boss.isLockNewAction = false;
		yield return null;
		yield break;
	}

	/// <summary>
	/// Returns to the 3D view with the curtain lifted, the music restarted and the white cover
	/// removed, with no dialogue.
	/// </summary>
	protected override IEnumerator IAttackMode_15()
	{
		MyGame.m.stand.StopAndWatchDrama(true, false, 0f, false);
		this.SwitchViewMode(true);
		yield return new WaitForSeconds(2f);
		MyGame.m.uiTransferBG.darkCurtain(false, Color.white, 1f, false);
		yield return new WaitForSeconds(1f);
		base.StartCoroutine(this.PlayMainMusic());
		MyGame.m.stand.StopAndWatchDrama(false, false, 0f, false);
		MyGame.m.uiTransferBG.CoverGameScene(false, Color.white, 1f);
		this.boss.isLockNewAction = false;
		yield return null;
		yield break;
	}

	/// <summary>
	/// Same as modes 12 and 13, but with the phase05 animation and the 08d event.
	/// </summary>
	protected override IEnumerator IAttackMode_16()
	{
		MyGame.m.stand.Teleplot(Vector2.zero, true);
		MyGame.m.stand.StopAndWatchDrama(true, false, 0f, false);
		yield return new WaitForSeconds(0.5f);
		this.boss.AnimCustomTrigger("phase05", 1f);
		yield return new WaitForSeconds(0.5f);
		MyGame.m.uiTransferBG.darkCurtain(false, Color.white, 1f, false);
		EventAssetData eventAssetData = MyGame.m.resDataBase.GetEventAssetData("event_last_finalBattle08d");
		this.storyEventFe.ReplaceTextAssetRes(eventAssetData);
		this.storyEventFe.ClearInit();
		this.storyEventFe.Init();
		MyGame.m.stand.standStory.ForceStory(this.storyEventFe.GetFirstStoryObject(), false);
		do
		{
			yield return MyHash.waitMiniSce;
		}
		while (!MyGame.m.stand.standStory.CheckTheNpcTalkIsDone());
		MyGame.m.stand.Heal(999f);
		MyGame.m.stand.StopAndWatchDrama(false, false, 0f, false);
		this.boss.isLockNewAction = false;
		yield return null;
		yield break;
	}

	/// <summary>
	/// Each run waits 1 s and adds 1 to toTipPlayer. On the run that takes the count past 45 (the
	/// 46th run, counting from 0), the count resets and the inBattleContent07 hint lines play.
	/// Meanwhile the boss's hurt condition is registered with true, then set back to false when the
	/// lines finish.
	/// </summary>
	protected override IEnumerator IAttackMode_17()
	{
		yield return new WaitForSeconds(1f);
		this.toTipPlayer += 1f;
		if (this.toTipPlayer > 45f)
		{
			this.toTipPlayer = 0f;
			this.boss.RegisterOnHurtWhenCondition(true, null, 0f);
			MyGame.m.stand.StopAndWatchDrama(true, false, 0f, false);
			string[] recordTextLine = this.boss.contentDic["inBattleContent07"].ToArray();
			MyGame.m.uiBattleMessage.ActivateLineTrack(recordTextLine, false);
			while (MyGame.m.uiBattleMessage.CheckLineTrackIsRuning())
			{
				yield return MyHash.waitMiniSce;
			}
			this.boss.RegisterOnHurtWhenCondition(false, null, 0f);
			MyGame.m.stand.StopAndWatchDrama(false, false, 0f, false);
			yield return null;
		}
		this.boss.isLockNewAction = false;
		yield return null;
		yield break;
	}

	/// <summary>
	/// Plays the glitch track with the wave-screen effect, switches to the main boss track after
	/// 0.5 s, and turns the wave effect off 0.5 s later.
	/// </summary>
	private IEnumerator PlayMainMusic()
	{
		MyGame.m.musicBattlePlayer.Play(MyGame.m.resDataBase.GetMusicAssetData("BossSelf_glitch"), true, false);
		ShakeManager.m.SwitchWaveScreen(true, false);
		yield return new WaitForSeconds(0.5f);
		MyGame.m.musicBattlePlayer.Play(MyGame.m.resDataBase.GetMusicAssetData("BossSelf"), true, false);
		yield return new WaitForSeconds(0.5f);
		ShakeManager.m.SwitchWaveScreen(false, false);
		yield break;
	}

	/// <summary>
	/// Fires num bullets, one every feq seconds, from a shuffled copy of the spawn points, so each
	/// volley uses its own random order of points. isForceBreak is checked before every shot, so
	/// setting it ends the volley early.
	/// </summary>
	private IEnumerator IKoDoBaFly(int num, float feq, string bulletTag)
	{
		Vector2[] posList = this.m.ShuffleVector2List(this.rightSideArrary);
		int i = 0;
		while (i < num)
		{
			if (this.isForceBreak)
			{
				yield break;
			}
			// Each bullet is fired at angle 180 from posList[i], in the order given by the
			// shuffle.
			this.m.FireAdvanced("mBomberNone", "Advance", bulletTag, posList[i], 180f, 1, 0f, 7.5f, 9f, 3, 0, 0f, 0f, 1f);
			yield return new WaitForSeconds(feq);
			i++;
		}
		yield break;
	}

	/// <summary>
	/// Returns false and does nothing when the view is already in the requested mode; otherwise it
	/// starts the transition and returns true.
	/// </summary>
	private bool SwitchViewMode(bool b)
	{
		if (this.is3Dview == b)
		{
			return false;
		}
		base.StartCoroutine(this.ISwitchViewMode(b));
		return true;
	}

	/// <summary>
	/// Moves the camera to a fixed spot: -1 goes back to the 3D battle view that follows the
	/// player; 0, 1 and 2 are fixed spots at x = 500, 2250 and 2500. Any other index does nothing.
	/// </summary>
	public void CameraMoveToSpPosition(int index)
	{
		switch (index)
		{
		default:
			return;
		case -1:
			MyGame.m.cameraFollow.SetCameraPosition(new Vector3(0f, -31.5f, -10f));
			MyGame.m.SwithcBattleSpUI(true);
			ShakeManager.m.SwitchOldMovie2(false);
			MyGame.m.cameraFollow.SetFollow(MyGame.m.stand.transform, false, false, 0f);
			MyGame.m.cameraFollow.ActiveOutside(false);
			MyGame.m.cameraFollow.Switch3DViewForBattle(true, -67.5f, new Vector3(0f, -31.5f, 0f));
			return;
		case 0:
			MyGame.m.cameraFollow.SetCameraPosition(new Vector3(500f, -31.5f, -10f));
			MyGame.m.SwithcBattleSpUI(false);
			ShakeManager.m.SwitchOldMovie2(true);
			return;
		case 1:
			MyGame.m.cameraFollow.SetCameraPosition(new Vector3(2250f, -31.5f, -10f));
			MyGame.m.SwithcBattleSpUI(false);
			ShakeManager.m.SwitchOldMovie2(true);
			return;
		case 2:
			MyGame.m.cameraFollow.SetCameraPosition(new Vector3(2500f, -31.5f, -10f));
			return;
		}
	}

	/// <summary>
	/// is3Dview changes at once, before any waiting, so repeated SwitchViewMode calls made during
	/// the transition are already treated as done.
	/// </summary>
	private IEnumerator ISwitchViewMode(bool b)
	{
		this.is3Dview = b;
		if (b)
		{
			// The boss first glides toward (0, 19), then is teleported there after 1 s so that it
			// lands exactly on the point.
			this.Move(new Vector2(0f, 19f), 0.1f, true, 1f, true);
			yield return new WaitForSeconds(1f);
			this.boss.TelepleTo(new Vector2(0f, 19f));
			this.boss.SwitchStandUp(true);
			MyGame.m.cameraFollow.SetFollowSpeed(1f);
			yield return new WaitForSeconds(0.9f);
			MyGame.m.cameraFollow.SetFollow(MyGame.m.stand.transform, false, false, 0f);
			MyGame.m.cameraFollow.ActiveOutside(false);
			MyGame.m.cameraFollow.Switch3DViewForBattle(true, -67.5f, new Vector3(0f, -31.5f, 0f));
			this.boss.MoveVerticalTo(-5f, 2f);
		}
		else
		{
			MyGame.m.cameraFollow.SetFollowSpeed(0.5f);
			MyGame.m.cameraFollow.Switch3DViewForBattle(false, -67.5f, new Vector3(0f, -31.5f, 0f));
			// The camera follow target changes from the player to the game root before the outside
			// view turns on.
			MyGame.m.cameraFollow.SetFollow(MyGame.m.transform, false, false, 0f);
			yield return new WaitForSeconds(1.5f);
			MyGame.m.cameraFollow.ActiveOutside(true);
			MyGame.m.cameraFollow.ActiveFollow(false);
			yield return MyHash.waitMiniSce;
			this.boss.MoveVerticalTo(0f, 0.1f);
			this.boss.SwitchStandUp(false);
			MyGame.m.cameraFollow.SetInOrigin();
			// Waits for the duration returned by Move, so the coroutine ends only when the boss is
			// back at bossDefaultPos.
			yield return new WaitForSeconds(this.Move(this.bossDefaultPos, 0.05f, true, 1f, true));
		}
		// Both branches leave the follow speed at 0.3.
		MyGame.m.cameraFollow.SetFollowSpeed(0.3f);
		yield break;
	}

	private const string mBomberNone = "mBomberNone";

	private const string bulletFeStringPurple = "bulletFeStringPurple";

	private const string bulletFeStringPurpleTip = "bulletFeStringPurpleTip";

	private const string bulletFeStringWhite = "bulletFeStringWhite";

	private const string bulletBossSelfString = "bulletBossSelfString";

	/// <summary>
	/// Spawn points for IKoDoBaFly, filled once in SetBehavie.
	/// </summary>
	private Vector2[] rightSideArrary;

	/// <summary>
	/// True while the 3D battle view is active. It gates the camera reset in OnBreaking and makes
	/// SwitchViewMode do nothing on repeat calls.
	/// </summary>
	private bool is3Dview;

	/// <summary>
	/// Dialogue source on the Fe entity; reloaded with new text by modes 09 to 16 and the mode-11
	/// phases.
	/// </summary>
	private StoryEvent storyEventFe;

	/// <summary>
	/// Dialogue object created in mode 00 and removed at the end of mode 02's use of it.
	/// </summary>
	private StoryEvent storyEventHime;

	private const string enityFinalDramaTextObject = "enityFinalDramaTextObject";

	/// <summary>
	/// Entity created by the continue-battle step and by mode 07; later modes use its animators.
	/// </summary>
	private EnityInBattle entFe;

	private const string enityFe = "enityFe";

	/// <summary>
	/// Where the boss returns to when the flat view is restored.
	/// </summary>
	private Vector2 bossDefaultPos = new Vector2(0f, 5f);

	/// <summary>
	/// Where entFe and storyEventHime are spawned.
	/// </summary>
	private Vector2 bossFrontPos = new Vector2(0f, 3.5f);

	/// <summary>
	/// Seconds between volleys started by CustomUpdate.
	/// </summary>
	private float bulletStringFeTime = 4f;

	/// <summary>
	/// Time since the last volley; reset to 0 on each volley and preset to the interval when
	/// volleys are enabled.
	/// </summary>
	private float bulletStringFeCount;

	private bool isAutoBulletString;

	private string bulletFeTag;

	private int autoBulletStringMode;

	/// <summary>
	/// When true, running IKoDoBaFly coroutines stop at their next shot.
	/// </summary>
	private bool isForceBreak;

	/// <summary>
	/// Counts runs of mode 17 toward the hint shown past 45.
	/// </summary>
	private float toTipPlayer;
}
