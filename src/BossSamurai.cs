/*
 * Scripts a multi-phase boss fight as Unity coroutines. Each overridden IAttackMode_ coroutine
 * runs a timed sequence of movement, dialogue, warnings and bullet patterns, then clears
 * boss.isLockNewAction so the next action can be picked. CustomUpdate runs alongside; in the windy
 * processes it rerolls the wind direction every windTime seconds, using the two wind effects that
 * some modes create, so one of those modes has to run before CustomUpdate touches them. Patterns
 * are built from small helpers around m.FireAdvanced, and each slash is fired first as a warning
 * and then as the real strike at the same spot. A freeze, shared through isCantLeafWave and
 * FreezeBullet, halts falling leaves during slashes, and OnBreaking undoes the freeze and the
 * shared loops.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class BossSamurai : BossBehavie, IBossBehavie
{
    /// <summary>
    /// Pattern name for the falling leaves in ISkillWaveLeaf. mBomberNone below is the pattern
    /// every coloured wave is fired with.
    /// </summary>
    private const string mBomber = "mBomber";
    private const string mBomberNone = "mBomberNone";

    /// <summary>
    /// Every use in this class fires the Pre version first and the plain version later at the same
    /// position and angle, so the warning shows exactly where the strike will land.
    /// </summary>
    private const string mBomberSlashPre = "mBomberSlashPre"; //看不穿
    private const string mBomberSlash = "mBomberSlash"; //看不穿

    /// <summary>
    /// WaveFire picks one of these three at random whenever isBlue is false.
    /// </summary>
    private const string bulletSamuraiWave00 = "bulletSamuraiWave00"; //可穿透红
    private const string bulletSamuraiWave01 = "bulletSamuraiWave01"; //可穿透绿

    private const string bulletSamuraiWave02 = "bulletSamuraiWave02"; //可穿透紫

    /// <summary>
    /// Blue is fired by WaveFire when isBlue is true; white is fired directly by IWhiteWave.
    /// </summary>
    private const string bulletSamuraiWaveBlue = "bulletSamuraiWaveBlue"; //看不穿蓝
    private const string bulletSamuraiWaveWhite = "bulletSamuraiWaveWhite"; //看不穿白
    /// <summary>
    /// Spawned twice per setup, at x = -17 and x = 17, to form the two wind-direction emitters.
    /// </summary>
    private const string mEffectWind = "mEffectWind"; //风向
    /// <summary>
    /// Created at boss.heartPos by ISamuraiFreeze just before leaves are frozen.
    /// </summary>
    private const string mEffectSamuraiFreezeTime = "mEffectSamuraiFreezeTime"; //武士减速特效
    private const string mEffectWaveBlueTip = "mEffectWaveBlueTip"; //提示
    /// <summary>
    /// Fired at boss.heartPos as the warning before blue or white waves when their isTip argument
    /// is true.
    /// </summary>
    private const string mBomberShadowWarning = "mBomberShadowWarning02"; //提示
    /// <summary>
    /// Passed to FreezeBullet and FreezeBulletAllCancel. ISkillWaveLeaf fires the same name as a
    /// string literal, so the two must stay equal or the freeze will not reach the leaves.
    /// </summary>
    private const string bulletLeaf = "bulletLeaf";

    /// <summary>
    /// Destination for boss.MoveTo whenever a mode repositions the boss for a fight segment.
    /// </summary>
    private UnityEngine.Vector2 battlePos = new UnityEngine.Vector2(0, -4.0f);
    /// <summary>
    /// Where mode 14 teleports the player before its dialogue.
    /// </summary>
    private UnityEngine.Vector2 playerBornPos = new UnityEngine.Vector2(-8f, -2f);
    /// <summary>
    /// Seconds of accumulated windCount between wind rolls. Mode 02 raises it to 999 to hold off
    /// rolls during its scene, then sets it back to 20.
    /// </summary>
    private float windTime = 20f;

    /// <summary>
    /// Stores the owning BossMain that every mode reads and drives, and returns this so the call
    /// can be chained.
    /// </summary>
    public IBossBehavie SetBehavie(BossMain bossMain)
    {
        boss = bossMain;
        return this;
    }

    #region 风向

    /// <summary>
    /// The effect for rightward wind, at x = -17, and the one for leftward wind, at x = 17. Both
    /// are null until a setup mode creates them.
    /// </summary>
    private Effect windDirRight;
    private Effect windDirLeft;
    /// <summary>
    /// Seconds since the last wind roll, compared against windTime.
    /// </summary>
    private float windCount;

    /// <summary>
    /// Adds Time.deltaTime on each call, so windCount measures seconds only when this is called
    /// once per frame. It dereferences both wind effects in every branch.
    /// </summary>
    public void CustomUpdate()
    {
        // Processes 0, 4 and 6 take the calm branch below; every other process from 1 up rolls
        // wind.
        if (boss.currentProcess >= 1 && boss.currentProcess != 4 && boss.currentProcess != 6)
        {
            windCount += UnityEngine.Time.deltaTime;
            // With windTime 20 at 60 frames per second, a roll happens about every 1200 calls.
            if (windCount > windTime)
            {
                // The integer Range excludes 3, so r is 0, 1 or 2 with equal chance. Case 2
                // changes nothing, so the current wind simply carries on.
                int r = UnityEngine.Random.Range(0, 3);

                switch (r)
                {
                    case 0:
                        // ParticleSystem.MainModule is a struct handle, so setting loop on this
                        // local copy still changes the live particle system.
                        var mainWindDirRight = windDirRight.particleSystems[0].main;

                        // Play is only called when the emitter is stopped, so a wind that is
                        // already blowing right is not restarted and does not visibly pop.
                        if (!windDirRight.particleSystems[0].isPlaying)
                        {
                            mainWindDirRight.loop = true;
                            windDirRight.particleSystems[0].Play();
                        }

                        var mainWindDirLeft = windDirLeft.particleSystems[0].main;
                        // The other side only stops looping; it finishes its current cycle and
                        // fades out instead of being cut off.
                        mainWindDirLeft.loop = false;
                        // The sign of the second argument matches the side that is playing: 2 here
                        // with the right-hand emitter, -2 in case 1 with the left one.
                        MyGame.m.WindSet(Vector2.right, 2f, 1);
                        break;
                    case 1:
                        var mainWindDirLeft1 = windDirLeft.particleSystems[0].main;

                        if (!windDirLeft.particleSystems[0].isPlaying)
                        {
                            mainWindDirLeft1.loop = true;
                            windDirLeft.particleSystems[0].Play();
                        }

                        var mainWindDirRight1 = windDirRight.particleSystems[0].main;
                        mainWindDirRight1.loop = false;
                        MyGame.m.WindSet(Vector2.right, -2f, 1);
                        break;
                    case 2:
                        break;
                }

                // Reset only after a roll, including the no-op case 2, so rolls stay windTime
                // seconds apart.
                windCount = 0;
            }
        }
        else
        {
            // Runs on every call during a calm process: both emitters are allowed to run out and
            // the game wind is cancelled again each frame.
            if (windDirRight.particleSystems[0].isPlaying)
            {
                var mainWindDirRight = windDirRight.particleSystems[0].main;
                mainWindDirRight.loop = false;
            }

            if (windDirLeft.particleSystems[0].isPlaying)
            {
                var mainWindDirLeft = windDirLeft.particleSystems[0].main;
                mainWindDirLeft.loop = false;
            }

            MyGame.m.WindCancel();
        }
    }

    #endregion


    /// <summary>
    /// Cleanup when the boss is broken. Leaves are unfrozen first. In process 2 every live Bullet
    /// is also removed through CommandDeadLevelByClass. Then both shared flags are cleared before
    /// the base handler runs.
    /// </summary>
    public override void OnBreaking()
    {
        CancelFreeze();

        if (boss.currentProcess == 2)
        {
            MyGame.m.toolLoadMusicLevel.CommandDeadLevelByClass<Bullet>(true);
        }

        // LoopWaveCommom checks this flag only after its 7-second wait, so the loop ends when the
        // current wait runs out and fires no further wave.
        isLoopWaveCommom = false;
        isCantLeafWave = false;
        boss.CancelAction();

        base.OnBreaking();
    }

    #region 一阶段

    /// <summary>
    /// Setup mode that rebuilds both wind emitters, then, for processes 3 and 7, replays the hide,
    /// move, show entry before unlocking. Any other process skips straight to unlocking.
    /// </summary>
    protected override IEnumerator IAttackMode_continueBattle()
    {
        // Each call spawns new effects and overwrites the two fields, so CustomUpdate always
        // steers the most recently created pair.
        var windRight = MyGame.m.toolLoadMusicLevel.CreateEnity(mEffectWind, new Vector2(-17f, 0));
        windDirRight = windRight as Effect;
        var shapeRight = windDirRight.particleSystems[0].shape;
        // Only the emitter at x = -17 has its shape turned by -90 degrees around z; the one at x =
        // 17 keeps its default shape.
        shapeRight.rotation = new Vector3(0, 0, -90);

        var windLeft = MyGame.m.toolLoadMusicLevel.CreateEnity(mEffectWind, new Vector2(17f, 0));
        windDirLeft = windLeft as Effect;

        switch (boss.currentProcess)
        {
            case 3:
                // Entry takes 1.5 + 2 + 1 = 4.5 s: hide, wait, move to battlePos, wait, show,
                // wait.
                boss.Hide(1f);
                yield return new WaitForSeconds(1.5f);
                boss.MoveTo(battlePos, 1, true, 1.0f, true);
                yield return new WaitForSeconds(2f);
                boss.Show(1);
                yield return new WaitForSeconds(1f);
                break;
            case 7:
                boss.Hide(1f);
                yield return new WaitForSeconds(1.5f);
                boss.MoveTo(battlePos, 1, true, 1.0f, true);
                yield return new WaitForSeconds(2f);
                boss.Show(1);
                yield return new WaitForSeconds(1f);
                break;
        }

        boss.isLockNewAction = false;
        yield return null;
    }

    #endregion

    #region 二阶段

    /// <summary>
    /// Opening mode. It builds the wind emitters, starts a leaf wave so leaves already fall during
    /// the 4.5 s entry, plays the inBattleStart dialogue, then turns on energy creation and holds
    /// for 11 s before unlocking.
    /// </summary>
    protected override IEnumerator IAttackMode_00()
    {
        var windRight = MyGame.m.toolLoadMusicLevel.CreateEnity(mEffectWind, new Vector2(-17f, 0));
        windDirRight = windRight as Effect;
        var shapeRight = windDirRight.particleSystems[0].shape;
        shapeRight.rotation = new Vector3(0, 0, -90);

        var windLeft = MyGame.m.toolLoadMusicLevel.CreateEnity(mEffectWind, new Vector2(17f, 0));
        windDirLeft = windLeft as Effect;

        MyGame.m.stand.StopAndWatchDrama(true);
        StartCoroutine(ISkillWaveLeaf());
        boss.Hide(1f);
        yield return new WaitForSeconds(1.5f);
        boss.MoveTo(battlePos, 1, true, 1.0f, true);
        yield return new WaitForSeconds(2f);
        boss.Show(1);
        yield return new WaitForSeconds(1f);

        boss.TriggerActionTip(false, 0, 1f);
        var content = boss.contentDic["inBattleStart"].ToArray();
        MyGame.m.uiBattleMessage.ActivateLineTrack(content);
        // Polls every MyHash.waitMiniSce until the dialogue track stops, so the rest of the mode
        // waits for the player to finish reading.
        while (MyGame.m.uiBattleMessage.CheckLineTrackIsRuning())
        {
            yield return MyHash.waitMiniSce;
        }

        boss.AutoCreateEnergySetting(true);
        yield return new WaitForSeconds(11f);
        boss.isLockNewAction = false;
        yield return null;
    }

    /// <summary>
    /// Runs one leaf wave and holds 18 s. A wave takes 2 × 9 × 0.4 = 7.2 s on normal and 3 × 11 ×
    /// 0.3 = 9.9 s on hard, so it always ends well before the unlock.
    /// </summary>
    protected override IEnumerator IAttackMode_01()
    {
        StartCoroutine(ISkillWaveLeaf());
        yield return new WaitForSeconds(18);
        boss.isLockNewAction = false;
        yield return null;
    }

    /// <summary>
    /// Scripted freeze scene. Wind rolls are suspended and energy is stopped. Leaves are frozen and
    /// blocked, dialogue plays, then a rightward wind is forced and everything is released.
    /// </summary>
    protected override IEnumerator IAttackMode_02()
    {
        // At 999 s, CustomUpdate cannot reach a roll during the scene, even though windCount keeps
        // counting.
        windTime = 999f;
        boss.TriggerActionTip(false, 0, 1f);
        boss.AutoCreateEnergySetting(false);
        StartCoroutine(ISamuraiFreeze());
        MyGame.m.stand.StopAndWatchDrama(true);
        StartCoroutine(ISamuraiFreeze());
        yield return new WaitForSeconds(1f);
        // Re-applies the freeze at 1 s and 2 s into the scene, so leaf bullets that exist by then
        // are frozen too.
        MyGame.m.toolLoadMusicLevel.FreezeBullet(bulletLeaf);
        yield return new WaitForSeconds(1f);
        MyGame.m.toolLoadMusicLevel.FreezeBullet(bulletLeaf);
        yield return new WaitForSeconds(1f);

        var content = boss.contentDic["inBattleContent01"].ToArray();

        // Unlike the other dialogue calls, this one passes false as the second argument, and the
        // poll below waits 0.125 s per check.
        MyGame.m.uiBattleMessage.ActivateLineTrack(content, false);
        while (MyGame.m.uiBattleMessage.CheckLineTrackIsRuning())
        {
            yield return new WaitForSeconds(0.125f);
        }


        // Forces the same rightward setup that case 0 of CustomUpdate uses, so the scene always
        // ends with wind blowing right.
        MyGame.m.WindSet(Vector2.right, 2f, 1);

        var mainWinRight = windDirRight.particleSystems[0].main;
        if (!windDirRight.particleSystems[0].isPlaying)
        {
            mainWinRight.loop = true;
            windDirRight.particleSystems[0].Play();
        }

        var mainWinLeft = windDirLeft.particleSystems[0].main;


        mainWinLeft.loop = false;

        // Restarting the count with windTime back at 20 puts the next random roll 20 s after the
        // scene.
        windCount = 0;
        windTime = 20f;
        yield return new WaitForSeconds(1f);
        // Unfreezes the leaves and lets new leaf waves fire, one second before player control
        // returns.
        CancelFreeze();
        MyGame.m.stand.StopAndWatchDrama(false);
        yield return new WaitForSeconds(1f);
        boss.AutoCreateEnergySetting(true);
        boss.isLockNewAction = false;
        yield return null;
    }

    /// <summary>
    /// Long barrage. It starts nine triangle lock-on strikes plus four leaf waves spaced 10 s
    /// apart.
    /// </summary>
    protected override IEnumerator IAttackMode_03()
    {
        if (MyGame.difficultyValue >= 2)
        {
            // With 9 strikes over 40 s, each strike waits 40 / 9 ≈ 4.44 s, so the last one starts
            // about 40 s in, matching the four 10-second leaf gaps below.
            StartCoroutine(IInvokeIBladeBomberFireLockOn(9, 40, true));
        }
        else
        {
            StartCoroutine(IInvokeIBladeBomberFireLockOn(9, 40, true));
        }

        StartCoroutine(ISkillWaveLeaf());
        yield return new WaitForSeconds(10);
        StartCoroutine(ISkillWaveLeaf());
        yield return new WaitForSeconds(10);
        StartCoroutine(ISkillWaveLeaf());
        yield return new WaitForSeconds(10);
        StartCoroutine(ISkillWaveLeaf());
        yield return new WaitForSeconds(10);
        boss.isLockNewAction = false;
        yield return null;
    }

    /// <summary>
    /// Two-part slash mode. args[0] of 0, 1 or 2 picks ISlash00, ISlash03 or ISlash04; any other
    /// value starts no pattern, but all timings still run. Then a pair of cross slashes follows.
    /// </summary>
    protected override IEnumerator IAttackMode_05()
    {
        float[] args = currentArgs;
        boss.TriggerActionTip(false, 0, 2f);
        yield return new WaitForSeconds(1f);
        boss.DoAction(1f);
        yield return new WaitForSeconds(0.5f);

        // The pattern starts 1.5 s into the mode. Its warnings end 0.375 s later, and its real
        // slashes begin 1.375 s after the start, so the animation trigger 0.8 s later comes just
        // before they land.
        switch ((int) args[0])
        {
            case 0:
                StartCoroutine(ISlash00());
                break;
            case 1:
                StartCoroutine(ISlash03());
                break;
            case 2:
                StartCoroutine(ISlash04());
                break;
        }

        yield return new WaitForSeconds(0.55f);
        yield return new WaitForSeconds(0.25f);

        boss.AnimCustomTrigger("t_onAction02", 1f);
        yield return new WaitForSeconds(1.25f);
        boss.EndAction(2f);
        yield return new WaitForSeconds(1f);
        // Animation speed is set back to 1 after EndAction, before the second part begins.
        boss.AnimSpeedSet(1f);
        yield return new WaitForSeconds(0.5f);
        boss.TriggerActionTip(false, 0, 2f);
        yield return new WaitForSeconds(1f);
        boss.DoAction(1f);
        yield return new WaitForSeconds(0.5f);
        StartCoroutine(ISlash01());
        boss.AnimCustomTrigger("t_onAction02", 1f);
        yield return new WaitForSeconds(1f);
        boss.DoAction(1f);
        yield return new WaitForSeconds(0.5f);
        StartCoroutine(ISlash02());
        boss.AnimCustomTrigger("t_onAction02", 1f);
        yield return new WaitForSeconds(1f);
        boss.EndAction(2f);
        yield return new WaitForSeconds(1f);
        boss.AnimSpeedSet(1f);
        yield return new WaitForSeconds(2.5f);
        boss.isLockNewAction = false;
        yield return null;
    }

    /// <summary>
    /// Shorter version of mode 05's second half: only the horizontal then vertical cross slashes,
    /// each with its own DoAction and animation trigger.
    /// </summary>
    protected override IEnumerator IAttackMode_06()
    {
        boss.TriggerActionTip(false, 0, 2f);
        yield return new WaitForSeconds(2f);
        boss.DoAction(1f);
        yield return new WaitForSeconds(0.5f);
        StartCoroutine(ISlash01());
        boss.AnimCustomTrigger("t_onAction02", 1f);
        yield return new WaitForSeconds(1f);
        yield return new WaitForSeconds(1f);
        boss.DoAction(1f);
        yield return new WaitForSeconds(0.5f);
        StartCoroutine(ISlash02());
        boss.AnimCustomTrigger("t_onAction02", 1f);
        yield return new WaitForSeconds(1f);
        boss.EndAction(2f);
        yield return new WaitForSeconds(1f);
        boss.AnimSpeedSet(1f);
        yield return new WaitForSeconds(2f);
        yield return new WaitForSeconds(2f);
        boss.isLockNewAction = false;
        yield return null;
    }

    #endregion

    #region 三阶段

    /// <summary>
    /// Lifts the freeze. Any leaf coroutine that met the blocking flag has already ended, so this
    /// only lets leaf waves started afterwards fire.
    /// </summary>
    private void CancelFreeze()
    {
        isCantLeafWave = false;
        MyGame.m.toolLoadMusicLevel.FreezeBulletAllCancel(bulletLeaf);
    }

    /// <summary>
    /// Shows the freeze effect at the boss's heart and flashes the screen white at 0.05 alpha.
    /// After 0.2 s it freezes existing leaves and blocks further leaf firing.
    /// </summary>
    private IEnumerator ISamuraiFreeze()
    {
        MyGame.m.toolLoadMusicLevel.CreateEffect(mEffectSamuraiFreezeTime, boss.heartPos, UnityEngine.Vector2.zero);
        MyGame.m.uiTransferBG.Flash(new Color(1, 1, 1, 0.05f), 0.2f);
        yield return new WaitForSeconds(0.2f);
        MyGame.m.toolLoadMusicLevel.FreezeBullet(bulletLeaf);
        isCantLeafWave = true;
    }

    /// <summary>
    /// Slash mode with leaves falling during the fight. A freeze starts with each DoAction and is
    /// lifted right after each EndAction, so leaves hang still only while slashes are on screen.
    /// </summary>
    protected override IEnumerator IAttackMode_07()
    {
        float[] args = currentArgs;
        StartCoroutine(ISkillWaveLeaf());
        // Starts only one frame of waiting; ISkillWaveLeafEX fires nothing.
        StartCoroutine(ISkillWaveLeafEX());
        yield return new WaitForSeconds(2f);
        boss.TriggerActionTip(false, 0, 2f);

        yield return new WaitForSeconds(1f);
        boss.DoAction(1f);
        StartCoroutine(ISamuraiFreeze());
        yield return new WaitForSeconds(0.5f);

        // Same args[0] mapping as mode 05: 0, 1 or 2 picks ISlash00, ISlash03 or ISlash04.
        switch ((int) args[0])
        {
            case 0:
                StartCoroutine(ISlash00());
                break;
            case 1:
                StartCoroutine(ISlash03());
                break;
            case 2:
                StartCoroutine(ISlash04());
                break;
        }

        yield return new WaitForSeconds(0.55f);
        yield return new WaitForSeconds(0.25f);
        // Freeze is re-applied 0.8 s and 2.05 s after the pattern starts, covering leaves that
        // exist at those times.
        MyGame.m.toolLoadMusicLevel.FreezeBullet(bulletLeaf);
        boss.AnimCustomTrigger("t_onAction02", 1f);
        yield return new WaitForSeconds(1.25f);
        MyGame.m.toolLoadMusicLevel.FreezeBullet(bulletLeaf);
        boss.EndAction(2f);


        CancelFreeze();
        yield return new WaitForSeconds(0.5f);
        boss.AnimSpeedSet(1f);
        yield return new WaitForSeconds(0.5f);
        boss.TriggerActionTip(false, 0, 2f);
        yield return new WaitForSeconds(1f);
        StartCoroutine(ISamuraiFreeze());
        boss.DoAction(1f);
        yield return new WaitForSeconds(0.5f);
        StartCoroutine(ISlash01());
        boss.AnimCustomTrigger("t_onAction02", 1f);
        yield return new WaitForSeconds(1f);
        boss.DoAction(1f);
        yield return new WaitForSeconds(0.5f);
        StartCoroutine(ISlash02());
        boss.AnimCustomTrigger("t_onAction02", 1f);
        yield return new WaitForSeconds(1f);
        boss.EndAction(2f);
        yield return new WaitForSeconds(0.5f);
        CancelFreeze();
        yield return new WaitForSeconds(0.5f);
        boss.AnimSpeedSet(1f);
        yield return new WaitForSeconds(2.5f);

        boss.isLockNewAction = false;
        yield return null;
    }

    /// <summary>
    /// Dialogue break with leaves falling. Energy creation is paused for the inBattleContent02
    /// lines and turned back on 2.5 s after they end.
    /// </summary>
    protected override IEnumerator IAttackMode_08()
    {
        boss.AutoCreateEnergySetting(false);
        MyGame.m.stand.StopAndWatchDrama(true);
        StartCoroutine(ISkillWaveLeaf());
        StartCoroutine(ISkillWaveLeafEX());
        yield return new WaitForSeconds(5f);

        var content = boss.contentDic["inBattleContent02"].ToArray();

        MyGame.m.uiBattleMessage.ActivateLineTrack(content);
        while (MyGame.m.uiBattleMessage.CheckLineTrackIsRuning())
        {
            yield return MyHash.waitMiniSce;
        }

        yield return new WaitForSeconds(2.5f);

        boss.AutoCreateEnergySetting(true);
        boss.isLockNewAction = false;
        yield return null;
    }

    /// <summary>
    /// Hides the boss and waits for the number of seconds that Move returns for its trip to the
    /// origin, with energy creation paused during the move.
    /// </summary>
    protected override IEnumerator IAttackMode_09()
    {
        boss.AutoCreateEnergySetting(false);
        boss.Hide(5f);
        yield return new WaitForSeconds(0.5f);
        yield return new WaitForSeconds(Move(Vector2.zero, 0.2f, true, 1f, false));
        boss.AutoCreateEnergySetting(true);
        boss.isLockNewAction = false;
        yield return null;
    }

    /// <summary>
    /// Nine coloured waves from the origin, 5 s apart, so the mode lasts 40 s. Four of the gaps
    /// also carry a warned white or blue burst, and on hard a single wave of the other colour
    /// follows 1.5 s later.
    /// </summary>
    protected override IEnumerator IAttackMode_10()
    {
        StartCoroutine(ISkillWaveLeaf());
        WaveFire(Vector2.zero, 1f / 2f, 0, 1, 0, false);
        // IWhiteWave with isTip waits 0.5 s after its warning and then fires two white waves 0.5 s
        // apart, all in parallel with this coroutine.
        StartCoroutine(IWhiteWave(2, Vector2.zero, true));
        if (MyGame.difficultyValue >= 2)
        {
            //快
            yield return new WaitForSeconds(1.5f);
            StartCoroutine(IBlueWave(1, Vector2.zero, false));
            yield return new WaitForSeconds(3.5f);
        }
        else
        {
            //慢
            yield return new WaitForSeconds(5);
        }


        WaveFire(Vector2.zero, 1f / 2f, 0, 1, 0, false);
        yield return new WaitForSeconds(5);
        WaveFire(Vector2.zero, 1f / 2f, 0, 1, 0, false);
        StartCoroutine(IBlueWave(2, Vector2.zero, true));
        if (MyGame.difficultyValue >= 2)
        {
            //快
            yield return new WaitForSeconds(1.5f);
            StartCoroutine(IWhiteWave(2, Vector2.zero, false));
            yield return new WaitForSeconds(3.5f);
        }
        else
        {
            //慢
            yield return new WaitForSeconds(5);
        }


        WaveFire(Vector2.zero, 1f / 2f, 0, 1, 0, false);
        StartCoroutine(ISkillWaveLeaf());
        yield return new WaitForSeconds(5);
        WaveFire(Vector2.zero, 1f / 2f, 0, 1, 0, false);
        StartCoroutine(IWhiteWave(2, Vector2.zero, true));
        StartCoroutine(ISkillWaveLeaf());
        if (MyGame.difficultyValue >= 2)
        {
            //快
            yield return new WaitForSeconds(1.5f);
            StartCoroutine(IBlueWave(2, Vector2.zero, false));
            yield return new WaitForSeconds(3.5f);
        }
        else
        {
            //慢
            yield return new WaitForSeconds(5);
        }


        WaveFire(Vector2.zero, 1f / 2f, 0, 1, 0, false);
        yield return new WaitForSeconds(5);
        WaveFire(Vector2.zero, 1f / 2f, 0, 1, 0, false);
        StartCoroutine(IBlueWave(2, Vector2.zero, true));
        if (MyGame.difficultyValue >= 2)
        {
            //快
            yield return new WaitForSeconds(1.5f);
            StartCoroutine(IWhiteWave(2, Vector2.zero, false));
            yield return new WaitForSeconds(3.5f);
        }
        else
        {
            //慢
            yield return new WaitForSeconds(5);
        }


        WaveFire(Vector2.zero, 1f / 2f, 0, 1, 0, false);
        yield return new WaitForSeconds(5);
        WaveFire(Vector2.zero, 1f / 2f, 0, 1, 0, false);
        boss.isLockNewAction = false;
        yield return null;
    }

    /// <summary>
    /// Repositions the boss to battlePos while hidden and starts a leaf wave. Energy creation is
    /// paused for the 4 s of movement.
    /// </summary>
    protected override IEnumerator IAttackMode_11()
    {
        boss.AutoCreateEnergySetting(false);
        boss.Hide(5f);
        StartCoroutine(ISkillWaveLeaf());
        boss.MoveTo(battlePos, 2, true, 1f, false);
        yield return new WaitForSeconds(2.5f);
        boss.Show(5f);
        yield return new WaitForSeconds(1.5f);
        boss.AutoCreateEnergySetting(true);
        boss.isLockNewAction = false;
        yield return null;
    }

    /// <summary>
    /// Longest slash mode. args[0] picks the opening pattern like mode 05. args[1] == 1 adds blue
    /// and white wave bursts before the opening and after the lock-on strikes. Every slash phase
    /// runs under a leaf freeze.
    /// </summary>
    protected override IEnumerator IAttackMode_12()
    {
        float[] args = currentArgs;
        int advIndex = (int) args[1];
        yield return new WaitForSeconds(2f);
        boss.TriggerActionTip(false, 0, 2f);

        yield return new WaitForSeconds(1f);


        if (advIndex == 1)
        {
            // Range(0, 4) gives 0 to 3, so the alternating blue and white opening happens with a
            // one-in-four chance. Otherwise a double blue wave leads.
            if (UnityEngine.Random.Range(0, 4) == 0)
            {
                StartCoroutine(IBlueWave(1, boss.heartPos, true));
                yield return new WaitForSeconds(1.5f);
                StartCoroutine(IWhiteWave(1, boss.heartPos, false));
                yield return new WaitForSeconds(0.5f);
                if (MyGame.difficultyValue >= 2)
                {
                    StartCoroutine(IBlueWave(1, boss.heartPos, false));
                    yield return new WaitForSeconds(0.5f);
                    StartCoroutine(IWhiteWave(1, boss.heartPos, false));
                }
                else
                {
                    yield return new WaitForSeconds(1f);
                    StartCoroutine(IBlueWave(1, boss.heartPos, false));
                }
            }
            else
            {
                StartCoroutine(IBlueWave(2, boss.heartPos, true));
                if (MyGame.difficultyValue >= 2)
                {
                    yield return new WaitForSeconds(1.5f);
                    StartCoroutine(IBlueWave(1, boss.heartPos, false));
                    yield return new WaitForSeconds(0.5f);
                    StartCoroutine(IWhiteWave(1, boss.heartPos, false));
                    yield return new WaitForSeconds(0.5f);
                    StartCoroutine(IBlueWave(1, boss.heartPos, false));
                    yield return new WaitForSeconds(0.5f);
                    StartCoroutine(IWhiteWave(1, boss.heartPos, false));
                }
                else
                {
                    yield return new WaitForSeconds(2.5f);
                    StartCoroutine(IWhiteWave(2, boss.heartPos, false));
                }
            }

            yield return new WaitForSeconds(1.5f);
        }


        // Freezing starts together with DoAction, and the pattern launches 0.5 s later.
        boss.DoAction(1f);
        StartCoroutine(ISamuraiFreeze());
        yield return new WaitForSeconds(0.5f);

        switch ((int) args[0])
        {
            case 0:
                StartCoroutine(ISlash00());
                break;
            case 1:
                StartCoroutine(ISlash03());
                break;
            case 2:
                StartCoroutine(ISlash04());
                break;
        }

        yield return new WaitForSeconds(0.55f);
        yield return new WaitForSeconds(0.25f);
        MyGame.m.toolLoadMusicLevel.FreezeBullet(bulletLeaf);
        boss.AnimCustomTrigger("t_onAction02", 1f);
        yield return new WaitForSeconds(1.25f);
        MyGame.m.toolLoadMusicLevel.FreezeBullet(bulletLeaf);
        boss.EndAction(2f);

        yield return new WaitForSeconds(0.5f);
        CancelFreeze();
        yield return new WaitForSeconds(0.5f);
        boss.AnimSpeedSet(1f);
        yield return new WaitForSeconds(0.5f);

        // Range(0, 2) yields 0 or 1, so triangle or single-point lock-ons are a coin flip. On
        // hard, the extra strike uses the opposite shape.
        var shapeRoll = UnityEngine.Random.Range(0, 2) == 1;

        boss.TriggerActionTip(false, 0, 2f);

        yield return new WaitForSeconds(1f);

        boss.DoAction(1f);
        StartCoroutine(ISamuraiFreeze());
        yield return new WaitForSeconds(0.5f);

        // An addDelayTime of 0.15 makes each lock-on land 1.15 s after its warning. The target is
        // taken from AimPlayerPos when each strike starts.
        StartCoroutine(IBladeBomberFireLockOn(0.15f, m.AimPlayerPos(100f, 5f, -2.5f), 0, shapeRoll));
        yield return new WaitForSeconds(1.5f);
        if (MyGame.difficultyValue >= 2)
        {
            yield return new WaitForSeconds(0.5f);
            StartCoroutine(IBladeBomberFireLockOn(0.15f, m.AimPlayerPos(100f, 5f, -2.5f), 0, !shapeRoll));
        }

        yield return new WaitForSeconds(0.9f);
        StartCoroutine(IBladeBomberFireLockOn(0.15f, m.AimPlayerPos(100f, 5f, -2.5f), 0, shapeRoll));
        yield return new WaitForSeconds(0.45f);
        StartCoroutine(IBladeBomberFireLockOn(0.15f, m.AimPlayerPos(100f, 5f, -2.5f), 0, shapeRoll));
        boss.AnimCustomTrigger("t_onAction02", 1f);


        boss.TriggerActionTip(false, 0, 2f);

        // Optional burst between the lock-ons and the cross slashes, with white first this time.
        if (advIndex == 1)
        {
            StartCoroutine(IWhiteWave(2, boss.heartPos, false));
            yield return new WaitForSeconds(2.5f);
            StartCoroutine(IBlueWave(2, boss.heartPos, false));
            if (MyGame.difficultyValue >= 2)
            {
                yield return new WaitForSeconds(1.5f);
                StartCoroutine(IWhiteWave(1, boss.heartPos, false));
                yield return new WaitForSeconds(0.5f);
                StartCoroutine(IBlueWave(1, boss.heartPos, false));
            }
            else
            {
                yield return new WaitForSeconds(1.5f);
            }
        }

        if (MyGame.difficultyValue >= 2)
        {
            yield return new WaitForSeconds(1f);
        }
        else
        {
            yield return new WaitForSeconds(2f);
        }

        boss.DoAction(1f);
        yield return new WaitForSeconds(0.5f);
        // Unlike modes 05 and 07, both crosses share one DoAction here, with ISlash02 starting 1 s
        // after ISlash01.
        StartCoroutine(ISlash01());
        boss.AnimCustomTrigger("t_onAction02", 1f);
        yield return new WaitForSeconds(1f);
        StartCoroutine(ISlash02());
        yield return new WaitForSeconds(1f);
        boss.EndAction(2f);
        yield return new WaitForSeconds(0.5f);
        CancelFreeze();
        yield return new WaitForSeconds(0.5f);
        boss.AnimSpeedSet(1f);
        yield return new WaitForSeconds(0.5f);

        CancelFreeze();
        yield return new WaitForSeconds(0.5f);
        boss.AnimSpeedSet(1f);
        if (MyGame.difficultyValue >= 2)
        {
            yield return new WaitForSeconds(1.25f);
        }
        else
        {
            yield return new WaitForSeconds(2.5f);
        }


        // The freezes ended the earlier leaf coroutines, so fresh waves are started before
        // unlocking.
        StartCoroutine(ISkillWaveLeaf());
        StartCoroutine(ISkillWaveLeafEX());
        boss.isLockNewAction = false;
        yield return null;
    }

    /// <summary>
    /// Nine rounds. Each round has lock-on strikes, one random coloured wave from the origin, then
    /// a blue and white burst in rounds 0, 4 and 8, a blue-led pair in rounds 2 and 6, or a 4 s
    /// rest.
    /// </summary>
    protected override IEnumerator IAttackMode_13()
    {
        for (var i = 0; i < 9; i++)
        {
            // Hard fires a triangle and then a single-point star, 1 s apart, so an ordinary round
            // lasts 2 + 4 = 6 s on hard against 1 + 4 = 5 s on normal.
            if (MyGame.difficultyValue >= 2)
            {
                StartCoroutine(IBladeBomberFireLockOn(0, m.AimPlayerPos(100f, 3f, -2.5f), 0, true));
                yield return new WaitForSeconds(1f);
                StartCoroutine(IBladeBomberFireLockOn(0, m.AimPlayerPos(100f, 3f, -2.5f), 0, false));
                yield return new WaitForSeconds(1f);
            }
            else
            {
                StartCoroutine(IBladeBomberFireLockOn(0, m.AimPlayerPos(100f, 3f, -2.5f), 0, true));
                yield return new WaitForSeconds(1f);
            }


            WaveFire(Vector2.zero, 1f / 2f, 0, 1, 0, false);

            if (i == 0 || i == 4 || i == 8)
            {
                StartCoroutine(IBlueWave(1, Vector2.zero, true));
                yield return new WaitForSeconds(1f);
                StartCoroutine(IWhiteWave(1, Vector2.zero, false));
                yield return new WaitForSeconds(0.5f);
                StartCoroutine(IBlueWave(1, Vector2.zero, false));
                yield return new WaitForSeconds(0.5f);
                if (MyGame.difficultyValue >= 2)
                {
                    yield return new WaitForSeconds(0.75f);
                    StartCoroutine(IBlueWave(1, Vector2.zero, false));
                }

                yield return new WaitForSeconds(0.75f);
            }
            else if (i == 2 || i == 6)
            {
                StartCoroutine(IBlueWave(2, Vector2.zero, true));

                yield return new WaitForSeconds(1.5f);
                if (MyGame.difficultyValue >= 2)
                {
                    StartCoroutine(IWhiteWave(1, Vector2.zero, false));

                    yield return new WaitForSeconds(1f);
                    StartCoroutine(IBlueWave(1, Vector2.zero, false));
                    yield return new WaitForSeconds(1.5f);
                }
                else
                {
                    StartCoroutine(IWhiteWave(2, Vector2.zero, false));
                    yield return new WaitForSeconds(2.5f);
                }
            }
            else
            {
                yield return new WaitForSeconds(4f);
            }
        }

        yield return new WaitForSeconds(4f);
        boss.isLockNewAction = false;
        yield return null;
    }

    /// <summary>
    /// Final setup. The player is moved back to playerBornPos and the boss is hidden and moved.
    /// Leaves and dialogue play, then the endless common wave loop starts before unlocking.
    /// </summary>
    protected override IEnumerator IAttackMode_14()
    {
        boss.AutoCreateEnergySetting(false);
        MyGame.m.stand.Teleplot(playerBornPos, false);
        MyGame.m.stand.StopAndWatchDrama(true);
        boss.Hide(5f);
        boss.MoveTo(battlePos, 2, true, 1f, false);
        yield return new WaitForSeconds(2.5f);
        StartCoroutine(ISkillWaveLeaf());
        StartCoroutine(ISkillWaveLeafEX());
        boss.Show(5f);


        yield return new WaitForSeconds(1.5f);

        var content = boss.contentDic["inBattleContent03"].ToArray();

        MyGame.m.uiBattleMessage.ActivateLineTrack(content);
        while (MyGame.m.uiBattleMessage.CheckLineTrackIsRuning())
        {
            yield return MyHash.waitMiniSce;
        }

        boss.AutoCreateEnergySetting(true);
        // Every run of this mode starts another loop. All loops share isLoopWaveCommom, so
        // OnBreaking stops all of them.
        StartCoroutine(LoopWaveCommom());
        boss.isLockNewAction = false;
        yield return null;
    }

    /// <summary>
    /// Same entry as mode 00, without the leaf wave or the 11 s hold, and it hands control back to
    /// the player after the dialogue.
    /// </summary>
    protected override IEnumerator IAttackMode_15()
    {
        var windRight = MyGame.m.toolLoadMusicLevel.CreateEnity(mEffectWind, new Vector2(-17f, 0));
        windDirRight = windRight as Effect;
        var shapeRight = windDirRight.particleSystems[0].shape;
        shapeRight.rotation = new Vector3(0, 0, -90);

        var windLeft = MyGame.m.toolLoadMusicLevel.CreateEnity(mEffectWind, new Vector2(17f, 0));
        windDirLeft = windLeft as Effect;

        MyGame.m.stand.StopAndWatchDrama(true);
        boss.Hide(1f);
        yield return new WaitForSeconds(1.5f);
        boss.MoveTo(battlePos, 1, true, 1.0f, true);
        yield return new WaitForSeconds(2f);
        boss.Show(1);
        yield return new WaitForSeconds(1f);
        var content = boss.contentDic["inBattleStart"].ToArray();
        MyGame.m.uiBattleMessage.ActivateLineTrack(content);
        while (MyGame.m.uiBattleMessage.CheckLineTrackIsRuning())
        {
            yield return MyHash.waitMiniSce;
        }

        boss.AutoCreateEnergySetting(true);
        MyGame.m.stand.StopAndWatchDrama(false);
        boss.isLockNewAction = false;
        yield return null;
    }

    /// <summary>
    /// Idle mode: no attack, just 10 s before unlocking.
    /// </summary>
    protected override IEnumerator IAttackMode_16()
    {
        yield return new WaitForSeconds(10f);
        boss.isLockNewAction = false;
        yield return null;
    }

    #endregion

    #region 通用

    /// <summary>
    /// True while LoopWaveCommom should keep firing. Set when the loop starts, cleared by
    /// OnBreaking.
    /// </summary>
    private bool isLoopWaveCommom = false;

    /// <summary>
    /// Fires one random coloured wave from boss.heartPos every 7 s. heartPos is read each pass, so
    /// the source follows the boss.
    /// </summary>
    private IEnumerator LoopWaveCommom()
    {
        isLoopWaveCommom = true;
        while (isLoopWaveCommom)
        {
            WaveFire(boss.heartPos, 1f / 2f, 0, 1, 0, false);
            yield return new WaitForSeconds(7);
        }

        yield return null;
    }

    /// <summary>
    /// Optional warning, then waveNum blue waves from pos, 0.5 s apart. With waveNum 2 and a
    /// warning, the waves fire at 0.5 s and 1.0 s and the coroutine ends at 1.5 s.
    /// </summary>
    private IEnumerator IBlueWave(int waveNum, UnityEngine.Vector2 pos, bool isTip)
    {
        if (isTip)
        {
            // The warning always appears at boss.heartPos, even when pos is elsewhere such as the
            // origin.
            m.FireAdvanced(mBomberShadowWarning, "Advance", null, boss.heartPos, 90f, 1, 0f, 0f, 0.25f, 2);
            yield return new WaitForSeconds(0.5f);
        }

        for (int i = 0; i < waveNum; i++)
        {
            WaveFire(pos, 1f / 2f, 0, 1, 0, true);
            yield return new WaitForSeconds(0.5f);
        }
    }


    /// <summary>
    /// Same timing as IBlueWave, but fires white waves directly at angle 0 instead of going through
    /// WaveFire's random direction.
    /// </summary>
    private IEnumerator IWhiteWave(int waveNum, UnityEngine.Vector2 pos, bool isTip)
    {
        if (isTip)
        {
            m.FireAdvanced(mBomberShadowWarning, "Advance", null, boss.heartPos, 90f, 1, 0f, 0f, 0.25f, 2);
            yield return new WaitForSeconds(0.5f);
        }


        for (int i = 0; i < waveNum; i++)
        {
            m.FireAdvanced(mBomberNone, "Advance", bulletSamuraiWaveWhite, pos, 0, 1, 0, 0, 20f);
            yield return new WaitForSeconds(0.5f);
        }
    }

    /// <summary>
    /// Fires num waves from pos with one random direction out of 0, 90, 180 and 270. Non-blue waves
    /// also get one of three colours with equal chance. Both rolls are drawn every time, even when
    /// isBlue makes the colour roll irrelevant.
    /// </summary>
    private void WaveFire(UnityEngine.Vector2 pos, float dis, float angle, int num, float addAngle, bool isBlue)
    {
        UnityEngine.Vector3 fireDir = AngleTool.Angle2dir(angle).normalized;
        int r = UnityEngine.Random.Range(0, 3);
        int dir = UnityEngine.Random.Range(0, 4);
        int[] dirAngles = new int[] {0, 90, 180, 270};

        if (isBlue)
        {
            m.FireAdvanced(mBomberNone, "Advance", bulletSamuraiWaveBlue, pos, dirAngles[dir], num, addAngle, 0, 20f);
        }
        else
        {
            switch (r)
            {
                case 0:
                    m.FireAdvanced(mBomberNone, "Advance", bulletSamuraiWave00, pos, dirAngles[dir], num, addAngle, 0,
                        20f);
                    break;
                case 1:
                    m.FireAdvanced(mBomberNone, "Advance", bulletSamuraiWave01, pos, dirAngles[dir], num, addAngle, 0,
                        20f);
                    break;
                case 2:
                    m.FireAdvanced(mBomberNone, "Advance", bulletSamuraiWave02, pos, dirAngles[dir], num, addAngle, 0,
                        20f);
                    break;
            }
        }
    }

    #endregion

    /// <summary>
    /// Yields one frame and ends without firing anything.
    /// </summary>
    private IEnumerator ISkillWaveLeafEX()
    {
        yield return null;
    }

    private float leafWaveCount;
    private float leafWaveTime;
    private float leafWaveNum;
    private float leafWaveFeq;
    /// <summary>
    /// Checked before each leaf is fired. Set by ISamuraiFreeze, cleared by CancelFreeze and
    /// OnBreaking.
    /// </summary>
    private bool isCantLeafWave = false;

    /// <summary>
    /// Drops leaves from y = 10 in shuffled lanes at angle 270. Normal uses 9 lanes, 2 cycles and
    /// 0.4 s spacing, giving 18 leaves over 7.2 s. Hard uses 11 lanes, 3 cycles and 0.3 s spacing,
    /// giving 33 leaves over 9.9 s.
    /// </summary>
    private IEnumerator ISkillWaveLeaf()
    {
        int[] allLineIntArray = new[] {-16, -12, -8, -4, 0, 4, 8, 12, 16};
        int cycleTimes = 2;
        float delay = 0.4f;


        if (MyGame.difficultyValue >= 2)
        {
            cycleTimes = 3;
            delay = 0.3f;
            allLineIntArray = new[] {-16, -13, -10, -7, -4, 0, 4, 7, 10, 13, 16};
        }

        // The shuffle happens once, so every cycle reuses the same lane order.
        allLineIntArray = m.ShuffleIntList(allLineIntArray);

        for (int i = 0; i < cycleTimes; i++)
        {
            foreach (var line in allLineIntArray)
            {
                if (isCantLeafWave)
                {
                    // The break only leaves the inner loop, but each later cycle hits the same
                    // check without yielding, so the whole coroutine ends in the same frame.
                    break;
                }


                m.FireAdvanced(mBomber, "Advance", "bulletLeaf", new UnityEngine.Vector2(line, 10), 270, 1, 0f, 0.5f,
                    25f, 3);
                yield return new WaitForSeconds(delay);
            }
        }
    }

    /// <summary>
    /// Two player-aimed strikes plus eight fixed slashes across the arena. The eight warnings are
    /// spread over 0.125 + 5 × 0.05 = 0.375 s, and the real slashes repeat that exact stagger after
    /// a 1 s pause, so each lands 1 s after its own warning.
    /// </summary>
    private IEnumerator ISlash00()
    {
        StartCoroutine(IBladeMBomberFire(0, m.AimPlayerPos(100, 7f, -2.5f), 45f));
        StartCoroutine(IBladeMBomberFire(0, m.AimPlayerPos(0, 7f, -2.5f), 0));


        m.FireAdvanced(mBomberSlashPre, "Advance", null, new Vector2(-1.25f, -4),
            0);

        yield return new WaitForSeconds(1f / 8f);

        m.FireAdvanced(mBomberSlashPre, "Advance", null, new Vector2(-7.75f, .5f),
            15f);

        yield return new WaitForSeconds(0.05f);

        m.FireAdvanced(mBomberSlashPre, "Advance", null, new Vector2(5.75f, 1.25f),
            -15f);

        yield return new WaitForSeconds(0.05f);

        m.FireAdvanced(mBomberSlashPre, "Advance", null, new Vector2(9f, -5f),
            25f);

        yield return new WaitForSeconds(0.05f);

        m.FireAdvanced(mBomberSlashPre, "Advance", null, new Vector2(-10.25f, -5.25f),
            -25f);
        yield return new WaitForSeconds(0.05f);

        m.FireAdvanced(mBomberSlashPre, "Advance", null, new Vector2(-12.0f, 3.0f),
            80f);
        m.FireAdvanced(mBomberSlashPre, "Advance", null, new Vector2(12.0f, -3f),
            -80f);
        yield return new WaitForSeconds(0.05f);

        m.FireAdvanced(mBomberSlashPre, "Advance", null, new Vector2(4f, 7f),
            0);
        m.FireAdvanced(mBomberSlashPre, "Advance", null, new Vector2(-4f, 7f),
            0);
        yield return new WaitForSeconds(1f);


        m.FireAdvanced(mBomberSlash, "Advance", null, new Vector2(-1.25f, -4),
            0);

        yield return new WaitForSeconds(1f / 8f);

        m.FireAdvanced(mBomberSlash, "Advance", null, new Vector2(-7.75f, .5f),
            15f);

        yield return new WaitForSeconds(0.05f);

        m.FireAdvanced(mBomberSlash, "Advance", null, new Vector2(5.75f, 1.25f),
            -15f);

        yield return new WaitForSeconds(0.05f);

        m.FireAdvanced(mBomberSlash, "Advance", null, new Vector2(9f, -5f),
            25f);

        yield return new WaitForSeconds(0.05f);

        m.FireAdvanced(mBomberSlash, "Advance", null, new Vector2(-10.25f, -5.25f),
            -25f);
        yield return new WaitForSeconds(0.05f);

        m.FireAdvanced(mBomberSlash, "Advance", null, new Vector2(-12.0f, 3.0f),
            80f);
        m.FireAdvanced(mBomberSlash, "Advance", null, new Vector2(12.0f, -3f),
            -80f);
        yield return new WaitForSeconds(0.05f);

        m.FireAdvanced(mBomberSlash, "Advance", null, new Vector2(4f, 7f),
            0);
        m.FireAdvanced(mBomberSlash, "Advance", null, new Vector2(-4f, 7f),
            0);
    }

    private IEnumerator ISlash01()
    {
        // The integer Range excludes 10, so the top horizontal line sits at y = 7, 8 or 9. The
        // other four lines below are at fixed heights.
        int r = UnityEngine.Random.Range(7, 10);

        // This aimed strike uses angle 90; the horizontal lines use angle 0.
        StartCoroutine(IBladeMBomberFire(0, m.AimPlayerPos(100, 7f, -2.5f), 90f));
        StartCoroutine(IBladeMBomberFire(0, new Vector2(0, r), 0));
        r = UnityEngine.Random.Range(2, 5);
        StartCoroutine(IBladeMBomberFire(0, new Vector2(0, 3), 0));
        r = UnityEngine.Random.Range(-2, 1);
        StartCoroutine(IBladeMBomberFire(0, new Vector2(0, -1), 0));
        r = UnityEngine.Random.Range(-6, -3);
        StartCoroutine(IBladeMBomberFire(0, new Vector2(0, -5), 0));
        r = UnityEngine.Random.Range(-10, -7);
        StartCoroutine(IBladeMBomberFire(0, new Vector2(0, -9), 0));
        yield return MyHash.waitMiniSce;
    }

    private IEnumerator ISlash02()
    {
        // Seven vertical lines at angle 90, one per band. Each integer Range excludes its upper
        // bound, so the first band gives x = 3 to 6, and the others cover 8 to 11, 13 to 16, -2 to
        // 1, -7 to -4, -12 to -9 and -17 to -14.
        int r = UnityEngine.Random.Range(3, 7);

        StartCoroutine(IBladeMBomberFire(0, m.AimPlayerPos(100, 7f, -2.5f), 0));
        StartCoroutine(IBladeMBomberFire(0, new Vector2(r, 0), 90f));
        r = UnityEngine.Random.Range(8, 12);
        StartCoroutine(IBladeMBomberFire(0, new Vector2(r, 0), 90f));
        r = UnityEngine.Random.Range(13, 17);
        StartCoroutine(IBladeMBomberFire(0, new Vector2(r, 0), 90f));
        r = UnityEngine.Random.Range(-2, 2);
        StartCoroutine(IBladeMBomberFire(0, new Vector2(r, 0), 90f));
        r = UnityEngine.Random.Range(-7, -3);
        StartCoroutine(IBladeMBomberFire(0, new Vector2(r, 0), 90f));
        r = UnityEngine.Random.Range(-12, -8);
        StartCoroutine(IBladeMBomberFire(0, new Vector2(r, 0), 90f));
        r = UnityEngine.Random.Range(-17, -13);
        StartCoroutine(IBladeMBomberFire(0, new Vector2(r, 0), 90f));
        yield return MyHash.waitMiniSce;
    }

    /// <summary>
    /// Same timing as ISlash00 (warnings over 0.375 s, strikes 1 s behind each warning), with a
    /// different fixed layout of angled slashes.
    /// </summary>
    private IEnumerator ISlash03()
    {
        StartCoroutine(IBladeMBomberFire(0, m.AimPlayerPos(100, 7f, -2.5f), 45f));
        StartCoroutine(IBladeMBomberFire(0, m.AimPlayerPos(0, 7f, -2.5f), 0));


        m.FireAdvanced(mBomberSlashPre, "Advance", null, new Vector2(-9, -5),
            135);

        yield return new WaitForSeconds(1f / 8f);

        m.FireAdvanced(mBomberSlashPre, "Advance", null, new Vector2(-5, 0f),
            45f);

        yield return new WaitForSeconds(0.05f);

        m.FireAdvanced(mBomberSlashPre, "Advance", null, new Vector2(0, 5f),
            0f);

        yield return new WaitForSeconds(0.05f);

        m.FireAdvanced(mBomberSlashPre, "Advance", null, new Vector2(9, -5),
            45f);

        yield return new WaitForSeconds(0.05f);

        m.FireAdvanced(mBomberSlashPre, "Advance", null, new Vector2(5f, 3f),
            135f);
        yield return new WaitForSeconds(0.05f);

        m.FireAdvanced(mBomberSlashPre, "Advance", null, new Vector2(-12.0f, 3.0f),
            -80f);
        m.FireAdvanced(mBomberSlashPre, "Advance", null, new Vector2(12.0f, -3f),
            80f);
        yield return new WaitForSeconds(0.05f);

        m.FireAdvanced(mBomberSlashPre, "Advance", null, new Vector2(4f, -4.5f),
            0);
        m.FireAdvanced(mBomberSlashPre, "Advance", null, new Vector2(-4f, -4.5f),
            0);
        yield return new WaitForSeconds(1f);


        m.FireAdvanced(mBomberSlash, "Advance", null, new Vector2(-9, -5),
            135);

        yield return new WaitForSeconds(1f / 8f);

        m.FireAdvanced(mBomberSlash, "Advance", null, new Vector2(-5, 0f),
            45f);

        yield return new WaitForSeconds(0.05f);

        m.FireAdvanced(mBomberSlash, "Advance", null, new Vector2(0, 5f),
            0f);

        yield return new WaitForSeconds(0.05f);

        m.FireAdvanced(mBomberSlash, "Advance", null, new Vector2(9, -5),
            45f);

        yield return new WaitForSeconds(0.05f);

        m.FireAdvanced(mBomberSlash, "Advance", null, new Vector2(5f, 3f),
            135f);
        yield return new WaitForSeconds(0.05f);

        m.FireAdvanced(mBomberSlash, "Advance", null, new Vector2(-12.0f, 3.0f),
            -80f);
        m.FireAdvanced(mBomberSlash, "Advance", null, new Vector2(12.0f, -3f),
            80f);
        yield return new WaitForSeconds(0.05f);

        m.FireAdvanced(mBomberSlash, "Advance", null, new Vector2(4f, -4.5f),
            0);
        m.FireAdvanced(mBomberSlash, "Advance", null, new Vector2(-4f, -4.5f),
            0);
    }

    /// <summary>
    /// Same timing again. This layout runs a diagonal chain from (15, 10) down to (-9, -10) with
    /// angles rising by 30 each step, plus four edge slashes at angle 0.
    /// </summary>
    private IEnumerator ISlash04()
    {
        StartCoroutine(IBladeMBomberFire(0, m.AimPlayerPos(100, 7f, -2.5f), 45f));
        StartCoroutine(IBladeMBomberFire(0, m.AimPlayerPos(0, 7f, -2.5f), 0));

        m.FireAdvanced(mBomberSlashPre, "Advance", null, new Vector2(15f, 10f),
            30f);

        yield return new WaitForSeconds(1f / 8f);
        m.FireAdvanced(mBomberSlashPre, "Advance", null, new Vector2(9, 5),
            60);

        yield return new WaitForSeconds(0.05f);

        m.FireAdvanced(mBomberSlashPre, "Advance", null, new Vector2(3, 0f),
            90f);

        yield return new WaitForSeconds(0.05f);

        m.FireAdvanced(mBomberSlashPre, "Advance", null, new Vector2(-3, -5f),
            120f);

        yield return new WaitForSeconds(0.05f);

        m.FireAdvanced(mBomberSlashPre, "Advance", null, new Vector2(-9, -10),
            150f);

        yield return new WaitForSeconds(0.05f);

        m.FireAdvanced(mBomberSlashPre, "Advance", null, new Vector2(-12.0f, 6.0f),
            0);
        m.FireAdvanced(mBomberSlashPre, "Advance", null, new Vector2(12.0f, 6f),
            0);
        yield return new WaitForSeconds(0.05f);

        m.FireAdvanced(mBomberSlashPre, "Advance", null, new Vector2(-12.0f, -6.0f),
            0);
        m.FireAdvanced(mBomberSlashPre, "Advance", null, new Vector2(12.0f, -6f),
            0);
        yield return new WaitForSeconds(1f);


        m.FireAdvanced(mBomberSlash, "Advance", null, new Vector2(15f, 10f),
            30f);

        yield return new WaitForSeconds(1f / 8f);
        m.FireAdvanced(mBomberSlash, "Advance", null, new Vector2(9, 5),
            60);

        yield return new WaitForSeconds(0.05f);

        m.FireAdvanced(mBomberSlash, "Advance", null, new Vector2(3, 0f),
            90f);

        yield return new WaitForSeconds(0.05f);

        m.FireAdvanced(mBomberSlash, "Advance", null, new Vector2(-3, -5f),
            120f);

        yield return new WaitForSeconds(0.05f);

        m.FireAdvanced(mBomberSlash, "Advance", null, new Vector2(-9, -10),
            150f);

        yield return new WaitForSeconds(0.05f);

        m.FireAdvanced(mBomberSlash, "Advance", null, new Vector2(-12.0f, 6.0f),
            0);
        m.FireAdvanced(mBomberSlash, "Advance", null, new Vector2(12.0f, 6f),
            0);
        yield return new WaitForSeconds(0.05f);

        m.FireAdvanced(mBomberSlash, "Advance", null, new Vector2(-12.0f, -6.0f),
            0);
        m.FireAdvanced(mBomberSlash, "Advance", null, new Vector2(12.0f, -6f),
            0);
    }

    /// <summary>
    /// Single warning-then-strike at one position. The strike follows 1 + addDelayTime seconds
    /// after the warning, and every caller here passes 0.
    /// </summary>
    private IEnumerator IBladeMBomberFire(float addDelayTime, UnityEngine.Vector2 pos, float angle)
    {
        m.FireAdvanced(mBomberSlashPre, "Advance", null, pos,
            angle);

        yield return new WaitForSeconds(1f + addDelayTime);

        m.FireAdvanced(mBomberSlash, "Advance", null, pos,
            angle);
    }

    /// <summary>
    /// Spreads a number of lock-on strikes evenly over sumTimes, waiting before each one. With
    /// times 9 and sumTimes 40, the gap is 40 / 9 ≈ 4.44 s. The aim is taken fresh for every
    /// strike.
    /// </summary>
    private IEnumerator IInvokeIBladeBomberFireLockOn(int times, float sumTimes, bool isTriangle)
    {
        float feq = sumTimes / times;


        for (int i = 0; i < times; i++)
        {
            yield return new WaitForSeconds(feq);
            StartCoroutine(IBladeBomberFireLockOn(0, m.AimPlayerPos(100, 3f, -2.5f), 0, isTriangle));
        }
    }

    /// <summary>
    /// Three slashes around a point captured when the coroutine starts, so the strike does not
    /// track the player after the warning. In triangle mode the slashes are offset 1.5 units along
    /// 0, 120 and 240 degrees with angles 120, 240 and 0. Otherwise all three cross at pos as a
    /// six-pointed star.
    /// </summary>
    private IEnumerator IBladeBomberFireLockOn(float addDelayTime, UnityEngine.Vector2 pos, float angle, bool isTriangle)
    {
        float dis = 1.5f;
        if (isTriangle)
        {
            dis = 1.5f;
            m.FireAdvanced(mBomberSlashPre, "Advance", null, pos + AngleTool.Angle2dir(0) * dis,
                120);
            m.FireAdvanced(mBomberSlashPre, "Advance", null, pos + AngleTool.Angle2dir(120) * dis,
                240);
            m.FireAdvanced(mBomberSlashPre, "Advance", null, pos + AngleTool.Angle2dir(240) * dis,
                0);

            yield return new WaitForSeconds(1f + addDelayTime);

            m.FireAdvanced(mBomberSlash, "Advance", null, pos + AngleTool.Angle2dir(0) * dis,
                120);
            m.FireAdvanced(mBomberSlash, "Advance", null, pos + AngleTool.Angle2dir(120) * dis,
                240);
            m.FireAdvanced(mBomberSlash, "Advance", null, pos + AngleTool.Angle2dir(240) * dis,
                0);
        }
        else
        {
            m.FireAdvanced(mBomberSlashPre, "Advance", null, pos,
                120);
            m.FireAdvanced(mBomberSlashPre, "Advance", null, pos,
                240);
            m.FireAdvanced(mBomberSlashPre, "Advance", null, pos,
                0);

            yield return new WaitForSeconds(1f + addDelayTime);

            m.FireAdvanced(mBomberSlash, "Advance", null, pos,
                120);
            m.FireAdvanced(mBomberSlash, "Advance", null, pos,
                240);
            m.FireAdvanced(mBomberSlash, "Advance", null, pos,
                0);
        }
    }
}
