/*
 * Runs one boss's attacks and scripted scenes as Unity coroutines. Each IAttackMode_ override
 * plays one timed attack or cutscene, and its last step sets boss.isLockNewAction to false.
 * SetBehavie must be called first: it stores the BossMain and builds the four 20-entry lane arrays
 * that PokerFire reads. The attacks start helper coroutines (fans, lock-on rounds, corner volleys,
 * lane volleys) with StartCoroutine and never wait for them. CustomUpdate and OnBreaking react to
 * boss.currentProcess stages 6 and 8, and currentArgs[0] picks the variant in modes 01, 08 and 09.
 * Timings branch on MyGame.difficultyValue, with 2 or more taking the harder path.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// boss, m, currentArgs and Move are not declared in this class, so they come from BossBehavie; the
/// IAttackMode_ coroutines override its hooks.
/// </summary>
public class BossArchonRebuild : BossBehavie, IBossBehavie
{
    /// <summary>
    /// Key strings: each value repeats its constant's name, and each is used only as a key argument
    /// to m.FireAdvanced, m.FireBase or CreateEnity, so editing a value changes the key that is
    /// sent, not just an identifier.
    /// </summary>
    const string mBomberLockOn = "mBomberLockOn";
    const string bulletLockOn = "bulletLockOn";
    const string mBomberLockOnRelese = "mBomberLockOnRelese";
    const string bulletArchonLaserNoRotate = "bulletArchonLaserNoRotate";
    const string mBomberNone = "mBomberNone";
    const string bulletPokerFloatStright = "bulletPokerFloatStright";
    const string mBomberPoker = "mBomberPoker";
    const string mEffectWaveBlueTip = "mEffectWaveBlueTip";
    const string mEffectWaveBlueTipDouble = "mEffectWaveBlueTipDouble";
    const string mBomberShootScan = "mBomberShootScan";
    const string mBomberCirclePoker = "mBomberCirclePoker";
    const string mBomber = "mBomber";
    const string bulletMiniLine = "bulletMiniLine";
    const string mBomberBulletSideTip = "mBomberBulletSideTip";
    const string bulletBossArchonNormal = "bulletBossArchonNormal";
    const string bulletArchonLaser = "bulletArchonLaser";
    const string bulletArchonLaserBlue = "bulletArchonLaserBlue";
    const string bulletArchonLaserWhite = "bulletArchonLaserWhite";
    const string mBomberArchonLaser = "mBomberArchonLaser";
    const string mBomberLightning = "mBomberLightning";
    const string mBomberLightningBlue = "mBomberLightningBlue";
    const string bulletSamuraiWaveBlueFast = "bulletSamuraiWaveBlueFast";
    const string bulletSamuraiWavePurpleFast = "bulletSamuraiWavePurpleFast";
    const string bulletSamuraiWaveWhiteFast = "bulletSamuraiWaveWhiteFast";
    const string enityHonestBroken = "enityHonestBroken";
    const string enityHonestBrokenFull = "enityHonestBrokenFull";
    const string enityHonestSmile = "enityHonestSmile";
    const string bulletTipCommonSmall = "bulletTipCommonSmall";

    /// <summary>
    /// Bottom-left and top-right corners of the arena box; ISkillLockOn and ISkillLockOnOneShot
    /// pass both to AngleTool.FilterCustomOutline with every lock-on target they pick.
    /// </summary>
    private Vector2 levelLB = new Vector2(-16f, -8f);
    private Vector2 levelRT = new  Vector2(16f, 8f);
    /// <summary>
    /// The four corners of the levelLB/levelRT box; IAttackMode_01 and AutoShootConnerPoker use
    /// each one as the origin of a corner shot whose angle comes from m.AimPlayerDir.
    /// </summary>
    private Vector2[] connerPosArray = new Vector2[]
    {
        new Vector2(-16f,8f),
        new Vector2(-16f,-8f),
        new Vector2(16f,8f),
        new Vector2(16f,-8f),
    };
    /// <summary>
    /// Offsets added to boss.heartPos in IAttackMode_05; with a heartPos of (0,2) they give
    /// (-1.5,3.5), (1.5,0.5), (1.5,3.5) and (-1.5,0.5), and these points are passed to ForceChange
    /// and AutoCreateEnergySetting.
    /// </summary>
    private Vector2[] standPosCornerPlus = new Vector2[]
    {
        new Vector2(-1.5f,1.5f),
        new Vector2(1.5f,-1.5f),
        new Vector2(1.5f,1.5f),
        new Vector2(-1.5f,-1.5f),
    };
    private Vector2[] standPosCornerPlus02 = new Vector2[]
    {
        new Vector2(-3f,3f),
        new Vector2(3f,-3f),
        new Vector2(3f,3f),
        new Vector2(-3f,-3f),
    };
    private float pushTime = 2f;
    /// <summary>
    /// Nine drop points along y=8, four units apart from x=-16.5 to 15.5; IAttackMode_10 reads this
    /// array with the same index as the shuffled lightningRandomSeed, so the two arrays must keep
    /// the same length.
    /// </summary>
    private Vector2[] lightningPosArray = new Vector2[]
    {
        new Vector2(-16.5f,8f),
        new Vector2(-12.5f,8f),
        new Vector2(-8.5f,8f),
        new Vector2(-4.5f,8f),
        new Vector2(-0.5f,8f),
        new Vector2(3.5f,8f),
        new Vector2(7.5f,8f),
        new Vector2(11.5f,8f),
        new Vector2(15.5f,8f),
    };
    /// <summary>
    /// Nine flags, three 1s and six 0s; in IAttackMode_10 a 1 at index i picks mBomberLightningBlue
    /// for the drop point with that index, and a 0 picks mBomberLightning.
    /// </summary>
    private int[] lightningRandomSeed = new int[]
    {
        1,1,1,0,0,0,0,0,0
    };

    /// <summary>
    /// Must run before any attack that uses PokerFire: it stores bossMain in boss and fills the
    /// left and right lane arrays with their tip-marker arrays, then returns this as the
    /// IBossBehavie.
    /// </summary>
    public IBossBehavie SetBehavie(BossMain bossMain)
    {
        boss = bossMain;
        var tempSpPos = new List<Vector2>();
        var tempSpPosTip = new List<Vector2>();

        
        // Twenty lanes one unit apart: i=0 gives y=-9.5 and i=19 gives y=9.5, so valid lane
        // indices are 0 to 19, which is the range PokerFireDesign uses.
        const float gap = 1f;
        for (int i = 0; i < 20; i++)
        {
            // Left lanes start at x=-19 and their tip markers sit two units further in, at x=-17.
            tempSpPos.Add(new Vector2(-19f, -9.5f + gap * i));
            tempSpPosTip.Add(new Vector2(-17f, -9.5f + gap * i));
        }
        leftSideArrary = tempSpPos.ToArray();
        leftTipSideArrary = tempSpPosTip.ToArray();

        // The lists are cleared and reused; ToArray has already copied the left values, so filling
        // the lists again does not change leftSideArrary or leftTipSideArrary.
        tempSpPos.Clear();
        tempSpPosTip.Clear();
        
        for (int i = 0; i < 20; i++)
        {
            // Right lanes start at x=24 and their tips sit at x=17, so a right-side shot starts
            // seven units beyond its marker while a left-side shot starts two units beyond its
            // own.
            tempSpPos.Add(new Vector2(24f, -9.5f + gap * i));
            tempSpPosTip.Add(new Vector2(17f, -9.5f + gap * i));
        }
        rightSideArrary = tempSpPos.ToArray(); 
        rightTipSideArrary = tempSpPosTip.ToArray();

        return this;
    }
    
    /// <summary>
    /// Acts on boss.currentProcess each time it is called: stage 6 creates the enityHonestBroken
    /// entity at the origin, and stage 8 kills it, creates enityHonestBrokenFull and stops the
    /// battle music.
    /// </summary>
    public void CustomUpdate()
    {
        switch (boss.currentProcess)
        {
            case 6:
                // hasHonestBrokenExist is set here and never cleared in this class, so repeated
                // calls during stage 6 create the entity only once.
                if (!hasHonestBrokenExist)
                {
                    // The cast result is kept in honestBroken so that the stage 8 branch can call
                    // Dead on it.
                    honestBroken = (EnityInBattle)MyGame.m.toolLoadMusicLevel.CreateEnity(enityHonestBroken, new Vector2(0,0));
                    hasHonestBrokenExist = true;
                }
                break;
            case 8:
                // The null and hasDead checks stop stage 8 from acting if stage 6 never created
                // the entity; the Full entity and the music stop sit inside the same guard, so
                // they run only when the broken entity is still alive.
                if (honestBroken != null && !honestBroken.hasDead)
                {
                    honestBroken.Dead();
                    MyGame.m.toolLoadMusicLevel.CreateEnity(enityHonestBrokenFull, new Vector2(0,0));
                    MyGame.m.musicBattlePlayer.Stop();
                }
                break;
        }
    }

    /// <summary>
    /// On a break, the stand is teleported to (0,7.5) and enityHonestSmile is created only when the
    /// boss is in stage 8 with no HP left; in every case ForceChange(false, null) runs before the
    /// base handler.
    /// </summary>
    public override void OnBreaking()
    {
        if (boss.currentProcess == 8 && boss.GetHp() <= 0f)
        {
            MyGame.m.stand.Teleplot(new Vector2(0, 7.5f), true);
            MyGame.m.toolLoadMusicLevel.CreateEnity(enityHonestSmile, new Vector2(0,0));
        }
        boss.ForceChange(false, null);
        base.OnBreaking();
    }

    private EnityInBattle honestBroken;
    private bool hasHonestBrokenExist = false;
    private bool hasHonestSmileExist = false;

    private Vector2[] leftSideArrary;
    private Vector2[] rightSideArrary;
    private Vector2[] leftTipSideArrary;
    private Vector2[] rightTipSideArrary;
    private float pushCount;
    
    /// <summary>
    /// Resumes a stage: stage 4 repeats the closing steps of IAttackMode_03 (loop shake, rise to
    /// (0,7.5), glitch music, phase name), and stage 8 stops the music and teleports the boss to
    /// (0,7.5); any other stage only unlocks.
    /// </summary>
    protected override IEnumerator IAttackMode_continueBattle()
    {
        switch (boss.currentProcess)
        {
            case 4:
                boss.CancelAction();
               
                MyGame.m.musicBattlePlayer.Stop();
                ShakeManager.LoopShakeSet(2,10);
                ShakeManager.LoopShakeOn(true);
                
              
                // Move's float result is used as the wait time, so the loop shake is switched off
                // only after that wait and the one-second pauses on either side of it.
                yield return new WaitForSeconds(1);
                yield return new WaitForSeconds(Move(new Vector2(0,7.5f),0.4f,true, 1.0f, false));
                ShakeManager.LoopShakeOff();
                yield return new WaitForSeconds(1);
                
                // The music key and program name match the end of IAttackMode_03, so a resumed
                // stage 4 ends in the same state as the scripted entry.
                MyGame.m.musicBattlePlayer.Play(MyGame.m.resDataBase.GetMusicAssetData("BossArchonGlitch"), true, true);
                MyGame.m.uiBossHp.InitProgramName("BossArchonRebuildPhase02");
                break;
            case 8:
                boss.CancelAction();
                MyGame.m.musicBattlePlayer.Stop();
                boss.TelepleTo(new Vector2(0,7.5f));
                MyGame.m.uiBossHp.InitProgramName("BossArchonRebuildPhase02");
                break;
            default:
                break;
        }
        
        // Every attack coroutine in this class ends by clearing isLockNewAction; a path that
        // exited before this line would leave the flag set.
        boss.isLockNewAction = false;
        yield return null;
    }

    /// <summary>
    /// Opening move: it triggers t_spStart, plays the inBattleStart line track until it ends,
    /// switches to t_spStay and then calls AutoCreateEnergySetting with true.
    /// </summary>
    protected override IEnumerator IAttackMode_00()
    {
        boss.AnimCustomTrigger("t_spStart", 1f);
        yield return new WaitForSeconds(0.5f);
        // Move's returned time is not waited for here, so the line track below starts 0.5 s after
        // the trigger whatever time Move reports.
        Move(Vector2.zero, 0.2f, true,1, true);
        // 首次攻击能量槽
        boss.AutoCreateEnergySetting(false, 1, -1f);
        string[] lineTrackArray = boss.contentDic["inBattleStart"].ToArray();
        MyGame.m.uiBattleMessage.ActivateLineTrack(lineTrackArray, true);
        // Polls every MyHash.waitMiniSce until the line track stops, so the rest of the opening
        // waits for the dialogue however long it runs.
        while (MyGame.m.uiBattleMessage.CheckLineTrackIsRuning())
        {
            yield return MyHash.waitMiniSce;
        }
        
        yield return new WaitForSeconds(1f);
        boss.AnimCustomTrigger("t_spStay", 1f);
        yield return new WaitForSeconds(2f);
        // The first call passes false before the dialogue and this one passes true after it;
        // attacks 03, 05 and 11 wrap their scripted parts in the same false-then-true pair.
        boss.AutoCreateEnergySetting(true, 1, -1f);
        boss.isLockNewAction = false;
        yield return null;
    }

    
    /// <summary>
    /// Corner-volley attack: currentArgs[0] picks the lane pattern for PokerFireDesign, which runs
    /// alongside, while this coroutine sends four rounds from all four corners.
    /// </summary>
    protected override IEnumerator IAttackMode_01()
    {
        // Tips 给后面预警
        int mode = (int)currentArgs[0];
        // Started without waiting; PokerFireDesign needs roughly 10.7 s, which fits inside this
        // attack's total of 15 or 18 s.
        StartCoroutine(PokerFireDesign(mode));
        // Four rounds: with difficultyValue 2 or more each round waits 3 s and the final wait is 3
        // s, giving 4×3+3 = 15 s; otherwise each round waits 4 s and the final wait is 2 s, giving
        // 4×4+2 = 18 s.
        for (int boom = 0; boom < 4; boom++)
        {
            if (MyGame.difficultyValue >= 2)
            {
                yield return new WaitForSeconds(3f);
            }
            else
            {
                yield return new WaitForSeconds(4f);
            }
            
            foreach (Vector2 temp in connerPosArray)
            {
                // Each corner gets a mEffectWaveBlueTip marker, a mBomberPoker shot and, 0.5 s
                // later through PokerScanDelayShow, a mBomberShootScan; the angle is computed once
                // here and reused for the delayed scan.
                m.FireBase(mEffectWaveBlueTip, temp);
                float angle = AngleTool.dir2DtoAngleZFlip(m.AimPlayerDir(temp));
                m.FireAdvanced(mBomberPoker, "Advance",null,temp, angle, 1, 0f,16f,6f);
                StartCoroutine(PokerScanDelayShow(temp, angle));
            }
        }

        if (MyGame.difficultyValue >= 2)
        {
            yield return new WaitForSeconds(3f);
        }
        else
        {
            yield return new WaitForSeconds(2f);
        }
        
        boss.isLockNewAction = false;
        yield return null;
    }

    /// <summary>
    /// Four waves 4.2 s apart: a single shot from (22.5,0) at angle 0 alternates with a pair from
    /// y=±5 at angle 180, while AutoShootConnerPoker runs alongside.
    /// </summary>
    protected override IEnumerator IAttackMode_02()
    {
        // x=22.5 lies outside the levelLB/levelRT box, whose right edge is at x=16.
        var startPosX = 22.5f;
        // Tips 给后面预警
        if (MyGame.difficultyValue >= 2)
        {
            // Both settings last 16.8 s, the same as the four 4.2 s waits below: 4 cycles of 4.2
            // s, or 2 cycles of 8.4 s with half as many corner volleys.
            StartCoroutine(AutoShootConnerPoker(4, 4.2f));
        }
        else
        {
            StartCoroutine(AutoShootConnerPoker(2, 8.4f));
        }
        
        // 第一波
        m.FireAdvanced(mBomberCirclePoker , "Advance", null, new Vector2(startPosX,0f), 0f, 1, 0f,0f,0f,0,0,-1,180f,2f);
        yield return new WaitForSeconds(4.2f);
        m.FireAdvanced(mBomberCirclePoker , "Advance", null, new Vector2(startPosX,5f), 180f, 1, 0f,0f,0f,0,0,-1,180f,2f);
        m.FireAdvanced(mBomberCirclePoker , "Advance", null, new Vector2(startPosX,-5f), 180f, 1, 0f,0f,0f,0,0,-1,180f,2f);
        yield return new WaitForSeconds(4.2f);
        m.FireAdvanced(mBomberCirclePoker , "Advance", null, new Vector2(startPosX,0f), 0f, 1, 0f,0f,0f,0,0,-1,180f,2f);
        yield return new WaitForSeconds(4.2f);
        m.FireAdvanced(mBomberCirclePoker , "Advance", null, new Vector2(startPosX,5f), 180f, 1, 0f,0f,0f,0,0,-1,180f,2f);
        m.FireAdvanced(mBomberCirclePoker , "Advance", null, new Vector2(startPosX,-5f), 180f, 1, 0f,0f,0f,0,0,-1,180f,2f);
        yield return new WaitForSeconds(4.2f);

        boss.isLockNewAction = false;
        yield return null;
    }

    /// <summary>
    /// Scripted transition with no attacks: the line tracks inBattleContent01 to 04 play in order,
    /// separated by animation triggers, flashes, shakes and a teleport to (0,20); the boss then
    /// rises to (0,7.5), the glitch music starts and the program title is shown.
    /// </summary>
    protected override IEnumerator IAttackMode_03()
    {
        // 初始化Tips  
        boss.AutoCreateEnergySetting(false, 1, -1f);
        boss.AnimCustomTrigger("t_spStartLoop", 1f);
        MyGame.m.stand.StopAndWatchDrama(true);
        // The first line track starts only after Move's returned time has passed.
        yield return new WaitForSeconds(Move(new Vector2(0,3), 0.2f, true,1, true));
        string[] lineTrackArray = boss.contentDic["inBattleContent01"].ToArray();
        MyGame.m.uiBattleMessage.ActivateLineTrack(lineTrackArray, false);
        while (MyGame.m.uiBattleMessage.CheckLineTrackIsRuning())
        {
            yield return MyHash.waitMiniSce;
        }
        MyGame.m.musicBattlePlayer.Stop();
        boss.AnimCustomTrigger("t_drama01", 1f);
        // One short wait after t_drama01 comes before the white flash, and 2.4 s pass before the
        // slash shake and vibration.
        yield return MyHash.waitMiniSce;
        MyGame.m.uiTransferBG.Flash(GameCommonColor.whiteFlashColor,0.2f,false);
        yield return new WaitForSeconds(2.4f);
        
        ShakeManager.SamuraiSlash();
        MyControll.m.Vibrate(0.75f,0.15f,false);
        lineTrackArray = boss.contentDic["inBattleContent02"].ToArray();
        MyGame.m.uiBattleMessage.ActivateLineTrack(lineTrackArray, false);
        while (MyGame.m.uiBattleMessage.CheckLineTrackIsRuning())
        {
            yield return MyHash.waitMiniSce;
        }
        boss.AnimCustomTrigger("t_drama02", 1f);
        yield return new WaitForSeconds(2f);
        
        boss.AnimCustomTrigger("t_bron", 1f);
        // The teleport puts the boss at y=20, above the arena's top edge at y=8, while
        // inBattleContent03 plays; the Move below brings it back to (0,7.5).
        boss.TelepleTo(new Vector2(0,20f));
        MyGame.m.uiTransferBG.Flash(GameCommonColor.redFlashColor,0.25f,false);
        MyControll.m.Vibrate(0.75f,0.15f,false);
        ShakeManager.m.OneUIShake();
        ShakeManager.SomeBigObjectTrigger();
        lineTrackArray = boss.contentDic["inBattleContent03"].ToArray();
        MyGame.m.uiBattleMessage.ActivateLineTrack(lineTrackArray, false);
        while (MyGame.m.uiBattleMessage.CheckLineTrackIsRuning())
        {
            yield return MyHash.waitMiniSce;
        }
        yield return new WaitForSeconds(1);
        // CancelAction comes before the shake and rise, the same order IAttackMode_continueBattle
        // uses for stage 4.
        boss.CancelAction();
        
        ShakeManager.LoopShakeSet(2,10);
        ShakeManager.LoopShakeOn(true);
        
      
        yield return new WaitForSeconds(1);
        yield return new WaitForSeconds(Move(new Vector2(0,7.5f),0.4f,true, 1.0f, false));
        ShakeManager.LoopShakeOff();
        yield return new WaitForSeconds(1);
        lineTrackArray = boss.contentDic["inBattleContent04"].ToArray();
        MyGame.m.uiBattleMessage.ActivateLineTrack(lineTrackArray, true);
        while (MyGame.m.uiBattleMessage.CheckLineTrackIsRuning())
        {
            yield return MyHash.waitMiniSce;
        }
        
        // 变身BGM APGRADE 紧张基调
        MyGame.m.musicBattlePlayer.Play(MyGame.m.resDataBase.GetMusicAssetData("BossArchonGlitch"), true, true);
        MyGame.m.uiProgramTitle.Open();
        MyGame.m.uiProgramTitle.Set("BossArchonRebuildPhase02","BossArchonRebuildPhase02_info","Nomvera","Tal-Orimen","BossArchonRebuildPhase02_spThanks");
        MyGame.m.uiProgramTitle.Performance();
        MyGame.m.uiBossHp.InitProgramName("BossArchonRebuildPhase02");
        boss.AutoCreateEnergySetting(true, 1, -1f);
        boss.isLockNewAction = false;
        yield return null;
    }

    /// <summary>
    /// Three fan waves from fire points 0 to 3, one second apart (forward, reversed, forward), then
    /// aimed bursts from IBomberRodFire on points 1, 2, 0 and 3, with two more bursts on harder
    /// settings.
    /// </summary>
    protected override IEnumerator IAttackMode_04()
    {
        // Either 225/315 or, with a 0 from Random.Range(0, 2), 200/340; points 0 and 1 use the
        // second value and points 2 and 3 the first. With 315 and a 270 range the fan covers 180
        // to 432 degrees in 18-degree steps; with 340 it covers 205 to 457.
        float[] startAngle = new float[] { 225, 315 };
        if (Random.Range(0, 2) == 0)
        {
            startAngle = new float[] { 200, 340};
        }
        // firePos needs at least four entries here, and a fifth wherever firePos[4] is used by the
        // laser and one-shot lock-on helpers.
        StartCoroutine(IBomberFan(boss.firePos[0].position, 1, 15, startAngle[1], 270, 0.05f,false));
        StartCoroutine(IBomberFan(boss.firePos[1].position, 1, 15, startAngle[1], 270, 0.05f,false));
        StartCoroutine(IBomberFan(boss.firePos[2].position, 1, 15, startAngle[0], 270, 0.05f,false));
        StartCoroutine(IBomberFan(boss.firePos[3].position, 1, 15, startAngle[0], 270, 0.05f,false));
            
        // The middle wave passes isReverse true, so its 15 angles run from the top of the range
        // down: for 315 they are 450, 432, … , 198.
        yield return new WaitForSeconds(1f);
            
        StartCoroutine(IBomberFan(boss.firePos[0].position, 1, 15, startAngle[1], 270, 0.05f,true));
        StartCoroutine(IBomberFan(boss.firePos[1].position, 1, 15, startAngle[1], 270, 0.05f,true));
        StartCoroutine(IBomberFan(boss.firePos[2].position, 1, 15, startAngle[0], 270, 0.05f,true));
        StartCoroutine(IBomberFan(boss.firePos[3].position, 1, 15, startAngle[0], 270, 0.05f,true));
           
        yield return new WaitForSeconds(1f);
           
        StartCoroutine(IBomberFan(boss.firePos[0].position, 1, 15, startAngle[1], 270, 0.05f,false));
        StartCoroutine(IBomberFan(boss.firePos[1].position, 1, 15, startAngle[1], 270, 0.05f,false));
        StartCoroutine(IBomberFan(boss.firePos[2].position, 1, 15, startAngle[0], 270, 0.05f,false));
        StartCoroutine(IBomberFan(boss.firePos[3].position, 1, 15, startAngle[0], 270, 0.05f,false));

        // Pause before the aimed bursts: 2 s when difficultyValue is 2 or more, 4 s otherwise.
        if (MyGame.difficultyValue >= 2)
        {
            yield return new WaitForSeconds(2f);
        }
        else
        {
            yield return new WaitForSeconds(4f);
        }
        
        
        // Bursts start one second apart, and each IBomberRodFire runs its own 1.5 s of staggered
        // fans, so neighbouring bursts overlap.
        StartCoroutine(IBomberRodFire(1));
        yield return new WaitForSeconds(1f);
        StartCoroutine(IBomberRodFire(2));
        yield return new WaitForSeconds(1f);
        StartCoroutine(IBomberRodFire(0));
        yield return new WaitForSeconds(1f);
        StartCoroutine(IBomberRodFire(3));

        // Harder settings add bursts from points 1 and 2 and end 5 s after the fourth burst
        // (1+1+3); the easier path ends 6 s after it.
        if (MyGame.difficultyValue >= 2)
        {
            yield return new WaitForSeconds(1f);
            StartCoroutine(IBomberRodFire(1));
            yield return new WaitForSeconds(1f);
            StartCoroutine(IBomberRodFire(2));
            yield return new WaitForSeconds(3f);
        }
        else
        {
            yield return new WaitForSeconds(6f);
        }
        
     
        
        boss.isLockNewAction = false;
        yield return null;
    }

    /// <summary>
    /// Three fan waves, then a channelled barrage from boss.heartPos: a pre-cast, ForceChange with
    /// four points around heartPos, a push away from heartPos, and one of two barrage patterns
    /// before the side-tip object is killed.
    /// </summary>
    protected override IEnumerator IAttackMode_05()
    {
        
        boss.AutoCreateEnergySetting(false, 1, -1f);

        if (MyGame.difficultyValue >= 2)
        {
            // On harder settings the laser sequence of ISkill_05_ForDiffacfule runs alongside and
            // starts 1.4 s into this attack.
            StartCoroutine(ISkill_05_ForDiffacfule());
        }
        float[] startAngle = new float[] { 225, 315 };
        if (Random.Range(0, 2) == 0)
        {
            startAngle = new float[] { 200, 340};
        }
        
        // These calls leave out isReverse, so IBomberFan's default of false applies to the first
        // and third waves.
        StartCoroutine(IBomberFan(boss.firePos[0].position, 1, 15, startAngle[1], 270, 0.05f));
        StartCoroutine(IBomberFan(boss.firePos[1].position, 1, 15, startAngle[1], 270, 0.05f));
        StartCoroutine(IBomberFan(boss.firePos[2].position, 1, 15, startAngle[0], 270, 0.05f));
        StartCoroutine(IBomberFan(boss.firePos[3].position, 1, 15, startAngle[0], 270, 0.05f));
        yield return new WaitForSeconds(1f);
        
        StartCoroutine(IBomberFan(boss.firePos[0].position, 1, 15, startAngle[1], 270, 0.05f, true));
        StartCoroutine(IBomberFan(boss.firePos[1].position, 1, 15, startAngle[1], 270, 0.05f, true));
        StartCoroutine(IBomberFan(boss.firePos[2].position, 1, 15, startAngle[0], 270, 0.05f, true));
        StartCoroutine(IBomberFan(boss.firePos[3].position, 1, 15, startAngle[0], 270, 0.05f, true));
        yield return new WaitForSeconds(1f);
        
        StartCoroutine(IBomberFan(boss.firePos[0].position, 1, 15, startAngle[1], 270, 0.05f));
        StartCoroutine(IBomberFan(boss.firePos[1].position, 1, 15, startAngle[1], 270, 0.05f));
        StartCoroutine(IBomberFan(boss.firePos[2].position, 1, 15, startAngle[0], 270, 0.05f));
        StartCoroutine(IBomberFan(boss.firePos[3].position, 1, 15, startAngle[0], 270, 0.05f));
        yield return new WaitForSeconds(4f);
        
        // 核弹一个方向摆开，一个方向集中
        int randomSeed = Random.Range(0, 2);
        // Random.Range with int bounds excludes the maximum, so randomSeed above is 0 or 1;
        // tempPos has one slot for each of the four standPosCornerPlus offsets.
        var tempPos = new Vector2[4];
        for (int i = 0; i < standPosCornerPlus.Length; i++)
        {
            tempPos[i] = boss.heartPos + standPosCornerPlus[i];
        }
        boss.AnimCustomTrigger("t_preCast", 2);
        yield return new WaitForSeconds(2f);
        
        // The same four points go to ForceChange and to AutoCreateEnergySetting along with its
        // extra 0.1 and 0.9 arguments; OnBreaking later calls ForceChange(false, null).
        boss.ForceChange(true, tempPos);
        boss.AutoCreateEnergySetting(true, 1, -1f, 0.1f, 0.1f, 0.9f, 0.9f,tempPos);
        boss.AnimCustomTrigger("t_preRelese", 2);
        // InvincibleTrigger(1.5f) is started together with the 3 s PushPlayer, which is given the
        // vector (0,10) and boss.heartPos.
        MyGame.m.stand.InvincibleTrigger(1.5f);
        StartCoroutine(PushPlayer(3f, new Vector2(0,10), boss.heartPos));
        // The returned object is kept so that Dead can be called on it after the barrage.
        var swordFlyNormal = m.FireAdvanced(mBomberBulletSideTip,"Advance",null, boss.heartPos, 0f,1) as Bomber;

        yield return new WaitForSeconds(2f);
        // Pattern 0: in each of two rounds the angles are 0,5,…,20 and then 0,-5,…,-20 at 0.4 s
        // steps plus 0.5 s, so 4.5 s per round and 9 s in all. Pattern 1: i*18+j*3 gives 0 to 15
        // and then 18 to 33, followed by the negatives, at 0.25 s steps with 0.5 s after each
        // group, 8 s in all.
        switch (randomSeed)
        {
            case 0:
                for (int i = 0; i < 2; i++)
                {
                    for (int j = 0; j < 5; j++)
                    {
                        m.FireAdvanced(mBomberNone,"Advance", bulletBossArchonNormal,  boss.heartPos, j * 5f,18,20f,4f,12f);
                        yield return new WaitForSeconds(0.4f);
                    }
                    for (int j = 0; j < 5; j++)
                    {
                        m.FireAdvanced(mBomberNone,  "Advance", bulletBossArchonNormal,  boss.heartPos, j * -5f,18,20f,4f,12f);
                        yield return new WaitForSeconds(0.4f); 
                    }
                    yield return new WaitForSeconds(0.5f);
                }
                break;
            case 1:
                for (int i = 0; i < 2; i++)
                {
                    for (int j = 0; j < 6; j++)
                    {
                        m.FireAdvanced(mBomberNone,  "Advance", bulletBossArchonNormal,  boss.heartPos, i * 18f + j * 3f,18,20f,4f,12f);
                        yield return new WaitForSeconds(0.25f);
                    }
                    yield return new WaitForSeconds(0.5f);
                }
                for (int i = 0; i < 2; i++)
                {
                    for (int j = 0; j < 6; j++)
                    {
                        m.FireAdvanced(mBomberNone, "Advance", bulletBossArchonNormal,  boss.heartPos, i * -18f + j * -3f,18,20f,4f,12f);
                        yield return new WaitForSeconds(0.25f);
                    }
                    yield return new WaitForSeconds(0.5f);
                }
                break;
            case 2:
                for (int i = 0; i < 5; i++)
                {
                    m.FireAdvanced(mBomberNone, "Advance", bulletBossArchonNormal,  boss.heartPos, 5 * i,36,10,4f,12f);
                    yield return new WaitForSeconds(0.6f);
                }
                yield return new WaitForSeconds(0.5f);
                for (int i = 0; i < 5; i++)
                {
                    m.FireAdvanced(mBomberNone,  "Advance", bulletBossArchonNormal,  boss.heartPos, 5 * i,36,10,4f,12f);
                    yield return new WaitForSeconds(0.6f);
                }
                break;
        }

        // Dead is called only after the chosen pattern finishes, so the side-tip object lasts
        // through the whole barrage.
        swordFlyNormal.Dead();
        
        boss.AnimCustomTrigger("t_endRelese", 1);
        yield return new WaitForSeconds(1.5f);
        boss.isLockNewAction = false;
        yield return null;
    }

    /// <summary>
    /// Makes sure the energy setting is active, starts ISkillLockOn, calls boss.DoAction(2) after
    /// 1.5 s, runs three fixed-angle fan waves and ends with ISkillLockOnOneShot.
    /// </summary>
    protected override IEnumerator IAttackMode_07()
    {
        // AutoCreateEnergySetting is called only when CheckAutoEnergyActive returns false, so
        // entering this attack with the setting already active does not call it again.
        if (!boss.CheckAutoEnergyActive())
        {
            boss.AutoCreateEnergySetting(true, 1, -1f);
        }

        if (MyGame.difficultyValue >= 2)
        {
            // ISkillLockOn places 8 targets on harder settings and 6 otherwise, 0.25 s apart, then
            // runs its four rounds at them.
            StartCoroutine(ISkillLockOn(4,0.25f,8));
        }
        else
        {
            StartCoroutine(ISkillLockOn(4,0.25f,6));
        }
        yield return new WaitForSeconds(1.5f);
        boss.DoAction(2);
        
        yield return new WaitForSeconds(4f);
        
        
        var startAngle = new float[] { 225, 315 };
        if (Random.Range(0, 2) == 0)
        {
            startAngle = new float[] { 200, 340};
        }
        if (MyGame.difficultyValue >= 2)
        {
            StartCoroutine(ISkill_05_ForDiffacfule());
        }
        // Unlike IAttackMode_04, these waves use the fixed angles 315 and 225, not the values in
        // startAngle.
        StartCoroutine(IBomberFan(boss.firePos[0].position, 1, 15, 315f, 270f, 0.05f,false));
        StartCoroutine(IBomberFan(boss.firePos[1].position, 1, 15, 315f, 270f, 0.05f,false));
        StartCoroutine(IBomberFan(boss.firePos[2].position, 1, 15, 225f, 270f, 0.05f,false));
        StartCoroutine(IBomberFan(boss.firePos[3].position, 1, 15, 225f, 270f, 0.05f,false));
        yield return new WaitForSeconds(1f);
        
        StartCoroutine(IBomberFan(boss.firePos[0].position, 1, 15, 315f, 270f, 0.05f,true));
        StartCoroutine(IBomberFan(boss.firePos[1].position, 1, 15, 315f, 270f, 0.05f,true));
        StartCoroutine(IBomberFan(boss.firePos[2].position, 1, 15, 225f, 270f, 0.05f,true));
        StartCoroutine(IBomberFan(boss.firePos[3].position, 1, 15, 225f, 270f, 0.05f,true));
        yield return new WaitForSeconds(1f);
        
        StartCoroutine(IBomberFan(boss.firePos[0].position, 1, 15, 315f, 270f, 0.05f,false));
        StartCoroutine(IBomberFan(boss.firePos[1].position, 1, 15, 315f, 270f, 0.05f,false));
        StartCoroutine(IBomberFan(boss.firePos[2].position, 1, 15, 225f, 270f, 0.05f,false));
        StartCoroutine(IBomberFan(boss.firePos[3].position, 1, 15, 225f, 270f, 0.05f,false));
        
        yield return new WaitForSeconds(4f);
        
        // 手持光束辅助
        if (MyGame.difficultyValue >= 2)
        {
            // ISkillLockOnOneShot's waits add up to its first argument, 2 s on harder settings and
            // 3 s otherwise, both shorter than the 6 s of waiting that follows.
            StartCoroutine(ISkillLockOnOneShot(2,0.07f,5)); 
        }
        else
        {
            StartCoroutine(ISkillLockOnOneShot(3,0.125f,5)); 
        }
        
        yield return new WaitForSeconds(4f);
        yield return new WaitForSeconds(2f);
        boss.isLockNewAction = false;
        yield return null;
    }

    /// <summary>
    /// Laser sequence from firePos[4] at 120 degrees with flip 0: a marker after 1.4 s, a laser 0.6
    /// s later, a second marker 1.4 s after that and a last laser 0.6 s on. The two random branches
    /// differ only in that last laser, white in case 0 and blue in case 1.
    /// </summary>
    IEnumerator ISkill_05_ForDiffacfule()
    {
        yield return new WaitForSeconds(1.4f);
        float scanAngle = 120;
        int scanFlip = 0;
        // The position is read into a Vector2 once, so later movement of the fire point does not
        // shift this sequence.
        Vector2 shootPos = boss.firePos[4].position;
        m.FireAdvanced(mBomberArchonLaser,"Advance", null, shootPos, scanAngle, 1, 0f,0f,3.5f,0,scanFlip);
        yield return new WaitForSeconds(0.6f);
        switch (Random.Range(0, 2))
        {
            case 0:
                m.FireAdvanced(mBomberNone,"Advance",bulletArchonLaserBlue,shootPos,scanAngle,1,0f,0f,6f,0,scanFlip);
                yield return new WaitForSeconds(1.4f);
                m.FireAdvanced(mBomberArchonLaser,"Advance", null, shootPos, scanAngle, 1, 0f, 0f, 6f,0,scanFlip);
                yield return new WaitForSeconds(0.6f);
                m.FireAdvanced(mBomberNone,"Advance",bulletArchonLaserWhite,shootPos,scanAngle,1,0f,0f,6f,0,scanFlip);
                break;
            case 1:
                m.FireAdvanced(mBomberNone,"Advance",bulletArchonLaserBlue,shootPos,scanAngle,1,0f,0f,6f,0,scanFlip);
                yield return new WaitForSeconds(1.4f);
                m.FireAdvanced(mBomberArchonLaser,"Advance", null, shootPos, scanAngle, 1, 0f, 0f, 6f,0,scanFlip);
                yield return new WaitForSeconds(0.6f);
                m.FireAdvanced(mBomberNone,"Advance",bulletArchonLaserBlue,shootPos, scanAngle,1,0f,0f,6f,0,scanFlip);
                break;
        }
    }

    /// <summary>
    /// ISkillLockOn runs alongside; after 3.4 s a marker and then a colour sequence of lasers come
    /// from firePos[4] at 120 degrees. currentArgs[0] picks one of three sequences, and on harder
    /// settings each adds a second volley that mixes shots at 240 degrees with flip 1 among the
    /// others.
    /// </summary>
    protected override IEnumerator IAttackMode_08()
    {
        if (MyGame.difficultyValue >= 2)
        {
            StartCoroutine(ISkillLockOn(4,0.25f,8));
        }
        else
        {
            StartCoroutine(ISkillLockOn(4,0.25f,6));
        }
        yield return new WaitForSeconds(3.4f);
        float scanAngle = 120;
        int scanFlip = 0;
        int mode = (int) currentArgs[0];
        Vector2 shootPos = boss.firePos[4].position;
        m.FireAdvanced(mBomberArchonLaser , "Advance",null, shootPos, scanAngle, 1, 0f,0f,3.5f,0,scanFlip);
        yield return new WaitForSeconds(0.6f);
        // A mode other than 0, 1 or 2 sends nothing after the marker and goes on to the 3 s wait.
        switch (mode)
        {
            case 0:
                m.FireAdvanced(mBomberNone, "Advance",bulletArchonLaserBlue,shootPos,scanAngle,1,0f,0f,6f,0,scanFlip);
                yield return new WaitForSeconds(0.6f);
                m.FireAdvanced(mBomberNone, "Advance",bulletArchonLaserBlue,shootPos,scanAngle,1,0f,0f,6f,0,scanFlip);
                yield return new WaitForSeconds(0.6f);
                m.FireAdvanced(mBomberNone, "Advance",bulletArchonLaser,shootPos,scanAngle,1,0f,0f,6f,0,scanFlip);
                yield return new WaitForSeconds(0.6f);
                m.FireAdvanced(mBomberNone, "Advance",bulletArchonLaserBlue,shootPos,scanAngle,1,0f,0f,6f,0,scanFlip);
                yield return new WaitForSeconds(0.6f);
                m.FireAdvanced(mBomberNone, "Advance",bulletArchonLaserBlue,shootPos,scanAngle,1,0f,0f,6f,0,scanFlip);
                yield return new WaitForSeconds(0.6f);
                m.FireAdvanced(mBomberNone, "Advance",bulletArchonLaserWhite,shootPos,scanAngle,1,0f,0f,6f,0,scanFlip);
                yield return new WaitForSeconds(1f);
                m.FireAdvanced(mBomberNone, "Advance",bulletArchonLaser,shootPos,scanAngle,1,0f,0f,6f,0,scanFlip);
                if (MyGame.difficultyValue >= 2)
                {
                    // At difficultyValue exactly 2 a 0.33 s pause comes before the second volley;
                    // above 2 the volley starts at once.
                    if (MyGame.difficultyValue == 2)
                    {
                        yield return new WaitForSeconds(0.33f);
                    }
                    // scanAngle becomes 60 only inside this branch; case 1 sets it to 60 again and
                    // case 2 keeps 120.
                    scanAngle = 60;
                    m.FireAdvanced(mBomberArchonLaser,  "Advance",null, shootPos, 240, 1, 0f,0f,3.5f,0,1);
                    yield return new WaitForSeconds(0.6f);
                    yield return new WaitForSeconds(0.15f);
                    m.FireAdvanced(mBomberNone, "Advance",bulletArchonLaserBlue,shootPos, 240,1,0f,0f,6f,0,1);
                    yield return new WaitForSeconds(0.75f);
                    m.FireAdvanced(mBomberNone, "Advance",bulletArchonLaserBlue,shootPos, 240,1,0f,0f,6f,0,1);
                    yield return new WaitForSeconds(0.75f);
                    m.FireAdvanced(mBomberNone, "Advance",bulletArchonLaserWhite,shootPos,scanAngle,1,0f,0f,6f,0,scanFlip);
                    yield return new WaitForSeconds(0.75f);
                    m.FireAdvanced(mBomberNone, "Advance",bulletArchonLaserBlue,shootPos,scanAngle,1,0f,0f,6f,0,scanFlip);
                    yield return new WaitForSeconds(0.75f);
                    m.FireAdvanced(mBomberNone,"Advance",bulletArchonLaser,shootPos,0,1,0f,0f,6f,0,1);
                }
                break;
            case 1:
                m.FireAdvanced(mBomberNone,"Advance",bulletArchonLaser,shootPos,scanAngle,1,0f,0f,6f,0,scanFlip);
                yield return new WaitForSeconds(1f);
                m.FireAdvanced(mBomberNone, "Advance",bulletArchonLaserBlue,shootPos,scanAngle,1,0f,0f,6f,0,scanFlip);
                yield return new WaitForSeconds(0.75f);
                m.FireAdvanced(mBomberNone, "Advance",bulletArchonLaserWhite,shootPos,scanAngle,1,0f,0f,6f,0,scanFlip);
                yield return new WaitForSeconds(0.75f);
                m.FireAdvanced(mBomberNone, "Advance",bulletArchonLaserBlue,shootPos,scanAngle,1,0f,0f,6f,0,scanFlip);
                yield return new WaitForSeconds(1f);
                m.FireAdvanced(mBomberNone, "Advance",bulletArchonLaser,shootPos,scanAngle,1,0f,0f,6f,0,scanFlip);
                if (MyGame.difficultyValue >= 2)
                {
                    if (MyGame.difficultyValue == 2)
                    {
                        yield return new WaitForSeconds(0.33f);
                    }
                    scanAngle = 60;
                    m.FireAdvanced(mBomberArchonLaser,  "Advance",null, shootPos, 240, 1, 0f,0f,6f,0,1);
                    yield return new WaitForSeconds(0.6f);
                    yield return new WaitForSeconds(0.15f);
                    m.FireAdvanced(mBomberNone, "Advance",bulletArchonLaser,shootPos, 240,1,0f,0f,6f,0,1);
                    yield return new WaitForSeconds(0.75f);
                    m.FireAdvanced(mBomberNone, "Advance",bulletArchonLaserBlue,shootPos, 240,1,0f,0f,6f,0,1);
                    yield return new WaitForSeconds(0.75f);
                    m.FireAdvanced(mBomberNone, "Advance",bulletArchonLaserWhite,shootPos,scanAngle,1,0f,0f,6f,0,scanFlip);
                    yield return new WaitForSeconds(0.75f);
                    m.FireAdvanced(mBomberNone, "Advance",bulletArchonLaserBlue,shootPos,scanAngle,1,0f,0f,6f,0,scanFlip);
                    yield return new WaitForSeconds(0.75f);
                    m.FireAdvanced(mBomberNone,"Advance",bulletArchonLaserWhite,shootPos,240,1,0f,0f,6f,0,1);
                }
                break;
            case 2:
                m.FireAdvanced(mBomberNone, "Advance",bulletArchonLaserBlue,shootPos,scanAngle,1,0f,0f,6f,0,scanFlip);
                yield return new WaitForSeconds(1f);
                m.FireAdvanced(mBomberNone, "Advance",bulletArchonLaserBlue,shootPos,scanAngle,1,0f,0f,6f,0,scanFlip);
                yield return new WaitForSeconds(1f);
                m.FireAdvanced(mBomberNone, "Advance",bulletArchonLaserWhite,shootPos,scanAngle,1,0f,0f,6f,0,scanFlip);
                yield return new WaitForSeconds(1f);
                m.FireAdvanced(mBomberNone, "Advance",bulletArchonLaser,shootPos,scanAngle,1,0f,0f,6f,0,scanFlip);
                yield return new WaitForSeconds(1f);
                m.FireAdvanced(mBomberNone, "Advance",bulletArchonLaserBlue,shootPos,scanAngle,1,0f,0f,6f,0,scanFlip);
                if (MyGame.difficultyValue >= 2)
                {
                    if (MyGame.difficultyValue == 2)
                    {
                        yield return new WaitForSeconds(0.33f);
                    }
                    m.FireAdvanced(mBomberArchonLaser,  "Advance",null, shootPos, scanAngle, 1, 0f,0f,6f,0,scanFlip);
                    yield return new WaitForSeconds(0.6f);
                    yield return new WaitForSeconds(0.15f);
                    m.FireAdvanced(mBomberNone, "Advance",bulletArchonLaserBlue,shootPos,scanAngle,1,0f,0f,6f,0,scanFlip);
                    yield return new WaitForSeconds(0.75f);
                    m.FireAdvanced(mBomberNone, "Advance",bulletArchonLaserBlue,shootPos,scanAngle,1,0f,0f,6f,0,scanFlip);
                    yield return new WaitForSeconds(0.75f);
                    m.FireAdvanced(mBomberNone, "Advance",bulletArchonLaserWhite,shootPos, 240,1,0f,0f,6f,0,1);
                    yield return new WaitForSeconds(0.75f);
                    m.FireAdvanced(mBomberNone, "Advance",bulletArchonLaser,shootPos,240,1,0f,0f,6f,0,1);
                    yield return new WaitForSeconds(0.75f);
                    m.FireAdvanced(mBomberNone,"Advance",bulletArchonLaserBlue,shootPos,scanAngle,1,0f,0f,6f,0,scanFlip);
                }
                break;
        }
        // ISkillLockOnOneShot starts 3 s after the chosen sequence ends, and 6 s more pass before
        // unlocking.
        yield return new WaitForSeconds(3f);
        // 手持光束辅助
        if (MyGame.difficultyValue >= 2)
        {
            StartCoroutine(ISkillLockOnOneShot(2,0.07f,5)); 
        }
        else
        {
            StartCoroutine(ISkillLockOnOneShot(3,0.125f,5)); 
        }
        yield return new WaitForSeconds(4f);
        yield return new WaitForSeconds(2f);
        boss.isLockNewAction = false;
        yield return null;
    }

    /// <summary>
    /// ISkillLockOn runs alongside; after 5.5 s currentArgs[0] picks one of two colour patterns of
    /// fast waves from the four fire points, with mEffectWaveBlueTipDouble markers at those points.
    /// </summary>
    protected override IEnumerator IAttackMode_09()
    {
        if (MyGame.difficultyValue >= 2)
        {
            StartCoroutine(ISkillLockOn(4,0.25f,8));
        }
        else
        {
            StartCoroutine(ISkillLockOn(4,0.25f,6));
        }
        yield return new WaitForSeconds(5.5f);
        
        int mode = (int) currentArgs[0];
        switch (mode)
        {
            case 0:
                // 蓝紫发射
                int[] blueRedList = new int[8]{0,1,0,1,0,1,0,1};
                // Eight steps cycle through fire points 0,1,2,3,0,1,2,3 using i % 4; an entry of 0
                // sends a blue wave and 1 a purple one, and each step has 0.5 s of marker lead
                // plus 0.5 s after, 8 s in all.
                for (int i = 0; i < blueRedList.Length; i++)
                {
                    int index = i % 4;
                    m.FireBase(mEffectWaveBlueTipDouble, boss.firePos[index].position);
                    yield return new WaitForSeconds(0.5f);
                    if (blueRedList[i] == 0)
                    {
                        m.FireAdvanced(mBomberNone, "Advance",bulletSamuraiWaveBlueFast, boss.firePos[index].position, 0f,1,0f,0f,5f);
                    }
                    else
                    {
                        m.FireAdvanced(mBomberNone, "Advance",bulletSamuraiWavePurpleFast, boss.firePos[index].position, 0f,1,0f,0f,5f);
                    }
                    yield return new WaitForSeconds(0.5f);
                }
                if (MyGame.difficultyValue >= 2)
                {
                    yield return new WaitForSeconds(0.75f);
                    m.FireAdvanced(mBomberNone, "Advance",bulletSamuraiWaveBlueFast, boss.firePos[0].position, 0f,1,0f,0f,5f);
                    m.FireAdvanced(mBomberNone, "Advance",bulletSamuraiWaveBlueFast, boss.firePos[3].position, 0f,1,0f,0f,5f);
                    yield return new WaitForSeconds(0.75f);
                    m.FireAdvanced(mBomberNone, "Advance",bulletSamuraiWavePurpleFast, boss.firePos[1].position, 0f,1,0f,0f,5f);
                    m.FireAdvanced(mBomberNone, "Advance",bulletSamuraiWavePurpleFast, boss.firePos[2].position, 0f,1,0f,0f,5f);
                }
                break;
            case 1:
                // Case 1 reuses blueRedList: four single shots 1 s apart with no lead time, then
                // all four points marked and sent blue together, then all four marked again and
                // sent the white wave, because every entry in that last list is 1.
                blueRedList = new int[4]{0,1,0,1};
                for (int i = 0; i < blueRedList.Length; i++)
                {
                    int temp = i % 4;
                    m.FireBase(mEffectWaveBlueTipDouble, boss.firePos[temp].position);
                    if (blueRedList[i] == 0)
                    {
                        m.FireAdvanced(mBomberNone, "Advance",bulletSamuraiWaveBlueFast, boss.firePos[temp].position, 0f,1,0f,0f,5f);
                    }
                    else
                    {
                        m.FireAdvanced(mBomberNone, "Advance",bulletSamuraiWavePurpleFast, boss.firePos[temp].position, 0f,1,0f,0f,5f);
                    }
                    yield return new WaitForSeconds(1f);
                }
                yield return new WaitForSeconds(1.5f);
                for (int i = 0; i < 4; i++)
                {
                    m.FireBase(mEffectWaveBlueTipDouble, boss.firePos[i].position);
                }
                yield return new WaitForSeconds(0.5f);
                blueRedList = new int[4]{0,0,0,0};
                for (int i = 0; i < blueRedList.Length; i++)
                {
                    int temp = i % 4;
                    if (blueRedList[i] == 0)
                    {
                        m.FireAdvanced(mBomberNone, "Advance",bulletSamuraiWaveBlueFast, boss.firePos[temp].position, 0f,1,0f,0f,5f);
                    }
                    else
                    {
                        m.FireAdvanced(mBomberNone, "Advance",bulletSamuraiWavePurpleFast, boss.firePos[temp].position, 0f,1,0f,0f,5f);
                    }
                }
                yield return new WaitForSeconds(1.5f);
                for (int i = 0; i < 4; i++)
                {
                    m.FireBase(mEffectWaveBlueTipDouble, boss.firePos[i].position);
                }
                yield return new WaitForSeconds(0.5f);
                blueRedList = new int[4]{1,1,1,1};
                for (int i = 0; i < blueRedList.Length; i++)
                {
                    int temp = i % 4;
                    m.FireBase(mEffectWaveBlueTipDouble, boss.firePos[temp].position);
                    if (blueRedList[i] == 0)
                    {
                        m.FireAdvanced(mBomberNone, "Advance",bulletSamuraiWaveBlueFast, boss.firePos[temp].position, 0f,1,0f,0f,5f);
                    }
                    else
                    {
                        m.FireAdvanced(mBomberNone, "Advance",bulletSamuraiWaveWhiteFast, boss.firePos[temp].position, 0f,1,0f,0f,5f);
                    }
                }
                // Harder settings add four more shots 0.66 s apart on points 0 to 3, alternating
                // purple and blue.
                if (MyGame.difficultyValue >= 2)
                {
                    blueRedList = new int[4]{1,0,1,0};
                    for (int i = 0; i < blueRedList.Length; i++)
                    {
                        yield return new WaitForSeconds(0.66f);
                        int temp = i % 4;
                        m.FireBase(mEffectWaveBlueTipDouble, boss.firePos[temp].position);
                        if (blueRedList[i] == 0)
                        {
                            m.FireAdvanced(mBomberNone, "Advance",bulletSamuraiWaveBlueFast, boss.firePos[temp].position, 0f,1,0f,0f,5f);
                        }
                        else
                        {
                            m.FireAdvanced(mBomberNone, "Advance",bulletSamuraiWavePurpleFast, boss.firePos[temp].position, 0f,1,0f,0f,5f);
                        }
                    }
                }
                break;
        }
        yield return new WaitForSeconds(2f);
        // 手持光束辅助
        if (MyGame.difficultyValue >= 2)
        {
            StartCoroutine(ISkillLockOnOneShot(2,0.07f,5)); 
        }
        else
        {
            StartCoroutine(ISkillLockOnOneShot(3,0.125f,5)); 
        }
        yield return new WaitForSeconds(4f);
        yield return new WaitForSeconds(2f);
        boss.isLockNewAction = false;
        yield return null;
    }

    /// <summary>
    /// The energy setting is turned off, inBattleContent05 plays until it ends, then a UI shake and
    /// a 2 s PushPlayer from heartPos, after which the energy setting is turned back on.
    /// </summary>
    protected override IEnumerator IAttackMode_11()
    {
        boss.AutoCreateEnergySetting(false, 1, -1f);
        string[] lineTrackArray = boss.contentDic["inBattleContent05"].ToArray();
        MyGame.m.uiBattleMessage.ActivateLineTrack(lineTrackArray, true);
        while (MyGame.m.uiBattleMessage.CheckLineTrackIsRuning())
        {
            yield return MyHash.waitMiniSce;
        }
        
        // The shake and the push start together with the 2 s wait, which matches the 2 passed to
        // PushPlayer.
        ShakeManager.m.UIShakeWhenDeleteShoot();
        StartCoroutine(PushPlayer(2,new Vector2(0,10), boss.heartPos));
        yield return new WaitForSeconds(2f);
        boss.AutoCreateEnergySetting(true, 1, -1f);
        boss.isLockNewAction = false;
        yield return null;
    }

    /// <summary>
    /// Lightning sweep over the nine lightningPosArray points: left to right and back, 0.25 s
    /// apart, then one or two passes over a reordered set of the points.
    /// </summary>
    protected override IEnumerator IAttackMode_10()
    {
        // 闪电雷击
        int[] shffleSeed = m.ShuffleIntList(lightningRandomSeed);
        // The result of m.ShuffleIntList is read with the same index as lightningPosArray, so it
        // needs nine entries; the last argument, i % 2, alternates 0 and 1 along the row.
        for (int i = 0; i < lightningPosArray.Length; i++)
        {
            if (shffleSeed[i] == 1)
            {
                m.FireAdvanced(mBomberLightningBlue, "Advance", null, lightningPosArray[i], 270, 1, 0f, 60F, 2f, 2,
                    i % 2);
            }
            else
            {
                m.FireAdvanced(mBomberLightning, "Advance", null, lightningPosArray[i], 270, 1, 0f, 60F, 2f, 2,
                    i % 2);
            }
            yield return new WaitForSeconds(0.25f);
        }

        // The return pass reuses the same flags, so each point keeps the colour it had on the
        // first pass.
        yield return new WaitForSeconds(1.5f);
        
        for (int i = lightningPosArray.Length - 1; i >= 0; i--)
        {
            if (shffleSeed[i] == 1)
            {
                m.FireAdvanced(mBomberLightningBlue, "Advance", null, lightningPosArray[i], 270, 1, 0f, 60F, 2f, 2,
                    i % 2);
            }
            else
            {
                m.FireAdvanced(mBomberLightning, "Advance", null, lightningPosArray[i], 270, 1, 0f, 60F, 2f, 2,
                    i % 2);
            }
            yield return new WaitForSeconds(0.25f);
        }
        
        
        yield return new WaitForSeconds(3f);
        
        // From here the positions come from m.ShuffleVector2List and the flags from a new
        // ShuffleIntList call, and the last argument is Random.Range(0, 2), so 0 or 1 for each
        // shot.
        var shuffle = m.ShuffleVector2List(lightningPosArray);
        shffleSeed = m.ShuffleIntList(lightningRandomSeed);
        for (int i = 0; i < shuffle.Length; i++)
        {
            if (shffleSeed[i] == 1)
            {
                m.FireAdvanced(mBomberLightningBlue, "Advance", null, shuffle[i], 270, 1, 0f, 60F, 2f, 2,
                    Random.Range(0, 2));
            }
            else
            {
                m.FireAdvanced(mBomberLightning, "Advance", null, shuffle[i], 270, 1, 0f,60F, 2f, 2,
                    Random.Range(0, 2));
            }
            yield return new WaitForSeconds(0.25f);
        }
        
        // Each pass takes 9×0.25 = 2.25 s; harder settings run a second pass over the same
        // reordered points with fresh flags and then wait 2 s, while the other path waits 4 s.
        if (MyGame.difficultyValue >= 2)
        {
            shffleSeed = m.ShuffleIntList(lightningRandomSeed);
            for (int i = 0; i < shuffle.Length; i++)
            {
                if (shffleSeed[i] == 1)
                {
                    m.FireAdvanced(mBomberLightningBlue, "Advance", null, shuffle[i], 270, 1, 0f, 60F, 2f, 2,
                        Random.Range(0, 2));
                }
                else
                {
                    m.FireAdvanced(mBomberLightning, "Advance", null, shuffle[i], 270, 1, 0f, 60, 2f, 2,
                        Random.Range(0, 2));
                }
                yield return new WaitForSeconds(0.25f);
            }
            yield return new WaitForSeconds(2f);
        }
        else
        {
            yield return new WaitForSeconds(4f);
        }
        
        boss.isLockNewAction = false;
        yield return null;
    }

    /// <summary>
    /// Only makes sure the energy setting is active, then waits 2 s before unlocking.
    /// </summary>
    protected override IEnumerator IAttackMode_12()
    {
        if (!boss.CheckAutoEnergyActive())
        {
            boss.AutoCreateEnergySetting(true, 1, -1f);
        }
        yield return new WaitForSeconds(2f);
        boss.isLockNewAction = false;
        yield return null;
    }

    /// <summary>
    /// Idle step: waits one second, then unlocks.
    /// </summary>
    protected override IEnumerator IAttackMode_13()
    {
        yield return new WaitForSeconds(1f);
        boss.isLockNewAction = false;
        yield return null;
    }

    /// <summary>
    /// Places wave lock-on markers, then runs four rounds (one per fire point) of scans, releases
    /// and lasers aimed at all of them; the markers are killed in the fourth round.
    /// </summary>
    IEnumerator ISkillLockOn(float delayBoomTime, float waveDelay, int wave, bool isNeedRoar = false)
    {
        List<Enity> enities = new List<Enity>();
        float rangeMin = 5;

        Vector2 targetPos = Vector2.zero;
        for (int i = 0; i < wave; i++)
        {
            // Even waves call GetRandomCircleRangePos with one argument and odd waves also pass
            // the stand's position; both results go through FilterCustomOutline with the arena
            // corners.
            if (i % 2 == 0)
            {
                targetPos = AngleTool.GetRandomCircleRangePos(rangeMin);
                targetPos = AngleTool.FilterCustomOutline(targetPos,levelLB,levelRT);
                enities.Add(m.FireAdvanced(mBomberLockOn,"Advance","",targetPos));
            }
            else
            {
                targetPos = AngleTool.GetRandomCircleRangePos(rangeMin,MyGame.m.stand.transform.position);
                targetPos = AngleTool.FilterCustomOutline(targetPos,levelLB,levelRT);
                enities.Add(m.FireAdvanced(mBomberLockOn,"Advance","",targetPos));
            }
            // The loop waits waveDelay once per wave, so 6 waves at 0.25 s take 1.5 s.
            yield return new WaitForSeconds(waveDelay);

        }
        
        // Derived wait: for ISkillLockOn(4, 0.25, 6) it is 4 − 0.25×2×6 − 0.5 = 0.5 s.
        yield return new WaitForSeconds(delayBoomTime - waveDelay * 2 * wave - 0.5f);
        
        // Fire-point order for the four rounds: 0,1,2,3, or 1,2,0,3 when difficultyValue is 2 or
        // more.
        int [] bossBombIndex = {0,1,2,3};
        if (MyGame.difficultyValue >= 2)
        {
            bossBombIndex = new [] { 1, 2,  0, 3 };
        }

        for (int i = 0; i < 4; i++)
        {
            int index = bossBombIndex[i];
            // Each round runs in this order: scans from the fire point to each marker, release
            // effects at each marker, an optional push, a 0.5 s wait, a shake, then the lasers; a
            // round takes 1 s, or 1.15 s when isNeedRoar is true.
            foreach (var item in enities)
            {
                // The angle uses the marker's current transform position, read when the round
                // starts, not the point chosen when the marker was placed.
                float angle2 = AngleTool.dir2DtoAngleZFlip((item.transform.position - boss.firePos[index].position).normalized);
                m.FireAdvanced(mBomberShootScan, "Advance",null, boss.firePos[index].position, angle2, 1, 0f,0f,0.5f);
            }
            foreach (var item2 in enities)
            {
                m.FireAdvanced(mBomberLockOnRelese, "Advance", bulletLockOn,item2.transform.position, 0f, 1, 0f, 0f, 0.5f);
            }

            if (isNeedRoar)
            {
                StartCoroutine(PushPlayer(0.2f, boss.firePos[index].position, boss.firePos[index].position));
                yield return new WaitForSeconds(0.15f);
            }
            
            yield return new WaitForSeconds(0.5f);
            ShakeManager.OneShotNew();
            foreach (var item2 in enities)
            {
                float angle2 = AngleTool.dir2DtoAngleZFlip((item2.transform.position - boss.firePos[index].position).normalized);
                m.FireAdvanced(mBomberNone, "Advance", bulletArchonLaserNoRotate, boss.firePos[index].position, angle2, 1, 0f,0f,0.5f);
                // Markers are killed only in the last round (i == 3), after their final laser,
                // because the earlier rounds still aim at them.
                if (i == 3)
                {
                    item2.Dead();
                }
            }
            yield return new WaitForSeconds(0.5f);
        }
    }
    
    /// <summary>
    /// Places two markers per wave, one on a half-ring around firePos[4] and one near the stand,
    /// then sends one laser from firePos[4] at each marker and calls Dead on every marker.
    /// </summary>
    IEnumerator ISkillLockOnOneShot(float delayBoomTime, float waveDelay, int wave)
    {
        List<Enity> enities = new List<Enity>();
        float rangeMin = 5;

        Vector2 targetPos = Vector2.zero;
        for (int i = 0; i < wave; i++)
        {
            float radius = 5f;
            // 180/wave is integer division: for wave 5 the step is 36 and the half step 18, giving
            // 198, 234, 270, 306 and 342 degrees on a 5-unit radius; for wave 7 the step would be
            // 25, not 25.7.
            Vector2 dir = AngleTool.Angle2dir(180 + i * (180/wave) + (180/wave) * 0.5f);
            targetPos = (Vector2)boss.firePos[4].position + radius * dir;
            targetPos = AngleTool.FilterCustomOutline(targetPos,levelLB,levelRT);
            enities.Add(m.FireAdvanced(mBomberLockOn,"Advance","",targetPos));
            yield return new WaitForSeconds(waveDelay);
            targetPos = AngleTool.GetRandomCircleRangePos(rangeMin,MyGame.m.stand.transform.position);
            targetPos = AngleTool.FilterCustomOutline(targetPos,levelLB,levelRT);
            enities.Add(m.FireAdvanced(mBomberLockOn,"Advance","",targetPos));
            yield return new WaitForSeconds(waveDelay);
            m.FireBase(mEffectWaveBlueTipDouble, boss.firePos[4].position);
        }
        
        // The waits add up to delayBoomTime: two waveDelay per wave, this wait, and 0.5 s. For (3,
        // 0.125, 5) that is 1.25+1.25+0.5 = 3 s; for (2, 0.07, 5) it is 0.7+0.8+0.5 = 2 s.
        yield return new WaitForSeconds(delayBoomTime - waveDelay * 2 * wave - 0.5f);
        m.FireBase(mEffectWaveBlueTipDouble, boss.firePos[4].position);
        foreach (var item2 in enities)
        {
            m.FireAdvanced(mBomberLockOnRelese, "Advance", bulletLockOn,item2.transform.position, 0f, 1, 0f, 0f, 0.5f);
        }
        yield return new WaitForSeconds(0.5f);
        ShakeManager.OneShotNew();
        
        // Each marker's Dead call comes right after its laser, so every marker placed by this
        // coroutine is killed here.
        foreach (var item in enities)
        {
            float angle2 = AngleTool.dir2DtoAngleZFlip((item.transform.position - boss.firePos[4].position).normalized);
            m.FireAdvanced(mBomberNone, "Advance", bulletArchonLaserNoRotate, boss.firePos[4].position, angle2, 1, 0f,0f,0.5f);
            item.Dead();
        }
    }

    /// <summary>
    /// Aimed burst from one fire point: the angle from m.AimPlayerAngle is taken once, then four
    /// narrow fans 0.5 s apart alternate 6 forward and 5 reversed shots, all at bullet speed 10.
    /// </summary>
    IEnumerator IBomberRodFire(int index)
    {
        m.FireBase(mEffectWaveBlueTipDouble, boss.firePos[index].position);
        float angle = m.AimPlayerAngle(boss.firePos[index].position);
        // With a 20-degree range and aim a, the 6-shot fan covers a−10 to a+6.67 in 3.33-degree
        // steps, and the 5-shot reversed fan goes from a+10 down to a−6 in 4-degree steps.
        StartCoroutine(IBomberFan(boss.firePos[index].position, 1, 6, angle, 20, 0.05f, false,10));
        yield return new WaitForSeconds(0.5f);
        StartCoroutine(IBomberFan(boss.firePos[index].position, 1, 5, angle, 20, 0.05f, true,10));
        yield return new WaitForSeconds(0.5f);
        StartCoroutine(IBomberFan(boss.firePos[index].position, 1, 6, angle, 20, 0.05f, false,10));
        yield return new WaitForSeconds(0.5f);
        StartCoroutine(IBomberFan(boss.firePos[index].position, 1, 5, angle, 20, 0.05f, true,10));
    }
    
    /// <summary>
    /// Sends wave shots, one every delayTime, across rangeAngle centred on startAngle; each
    /// m.FireAdvanced call receives num, 7.5, bulletSpeed and 12 as given.
    /// </summary>
    IEnumerator IBomberFan(Vector2 pos, int num, int wave, float startAngle, float rangeAngle, float delayTime = 0.05f,
        bool isReverse = false, float bulletSpeed = 6f)
    {
        // Moves startAngle from the centre to the low edge: 315 with a range of 270 becomes 180.
        startAngle -= rangeAngle * 0.5f;
        for (int i = 0; i < wave; i++)
        {
            float finalAngle = 0;
            if (isReverse)
            {
                // The step is rangeAngle/wave, so the forward order stops one step short of the
                // high edge (15 shots of 18 degrees from 180 end at 432), while the reversed order
                // starts at the high edge, 450, and ends at 198.
                finalAngle = (startAngle + rangeAngle) - i * (rangeAngle / wave);
            }
            else
            {
                finalAngle = startAngle + i * (rangeAngle / wave);
            }
            m.FireAdvanced(mBomber, "Advance", bulletMiniLine,pos,finalAngle,num,7.5f,bulletSpeed,12f);
            yield return new WaitForSeconds(delayTime);
        }
    }

    /// <summary>
    /// Runs times cycles of delay seconds each: t_spAction, a wait of delay − 2, t_spAction02, 1 s,
    /// the four-corner volley, then 1 s. With delay 4.2 the first wait is 2.2 s, and delay must be
    /// at least 2 for that wait to be non-negative.
    /// </summary>
    IEnumerator AutoShootConnerPoker(int times, float delay)
    {
        float preTipTime = 1f;
        float afterTipTime = 1f;
        for (int i = 0; i < times; i++)
        {
            boss.AnimCustomTrigger("t_spAction",1.5f);
            yield return new WaitForSeconds(delay - preTipTime - afterTipTime );
            boss.AnimCustomTrigger("t_spAction02",1.5f);
            yield return new WaitForSeconds(preTipTime);
            foreach (Vector2 temp in connerPosArray)
            {
                m.FireBase(mEffectWaveBlueTip, temp);
                float angle = AngleTool.dir2DtoAngleZFlip(m.AimPlayerDir(temp));
                m.FireAdvanced(mBomberPoker, "Advance",null,temp, angle, 1, 0f,16f,6f);
                StartCoroutine(PokerScanDelayShow(temp, angle));
            }
            yield return new WaitForSeconds(afterTipTime);
        }
    }
    
    /// <summary>
    /// Sends the corner scan 0.5 s after its corner shot, at the angle the caller computed.
    /// </summary>
    IEnumerator PokerScanDelayShow(Vector2 pos, float angle)
    {
        yield return new WaitForSeconds(0.5f);
        m.FireAdvanced(mBomberShootScan, "Advance",null, pos, angle, 1, 0f,20f,6f);
    }

    /// <summary>
    /// One lane volley: a tip marker, then num shots from lane posIndex, delay seconds apart; left
    /// lanes use angle 0 and right lanes angle 180.
    /// </summary>
    IEnumerator PokerFire(int posIndex, int num, float delay, bool isRight)
    {
        // The two sides place the 0.5 s wait differently: the left tip appears at once and the
        // right tip after 0.5 s, but on both sides the first shot comes 0.5 s after the start.
        // posIndex must be 0 to 19 to fit the arrays built in SetBehavie.
        if (isRight)
        {
            yield return new WaitForSeconds(0.5f);
            m.FireAdvanced(mBomberNone, "Advance", bulletTipCommonSmall, rightTipSideArrary[posIndex], 180, 1,  0f,0f,1);
        }
        else
        {
            m.FireAdvanced(mBomberNone, "Advance", bulletTipCommonSmall, leftTipSideArrary[posIndex], 0, 1,  0f,0f,1);
            yield return new WaitForSeconds(0.5f);
        }
     
        // With num 4 and delay 0.3, as PokerFireDesign passes, a volley lasts 0.5 + 4×0.3 = 1.7 s.
        for (int i = 0; i < num; i++)
        {
            if (isRight)
            {
                m.FireAdvanced(mBomberNone,"Advance",bulletPokerFloatStright,rightSideArrary[posIndex],180,1,0f,10,7);
            }
            else
            {
                m.FireAdvanced(mBomberNone,"Advance",bulletPokerFloatStright,leftSideArrary[posIndex],0,1,0f,10,7);
            }
            yield return new WaitForSeconds(delay);
        }
    }

    /// <summary>
    /// mode picks one of three lane patterns, each taking 5 s; after a further 4 s the ten even
    /// lanes 0 to 18 are fired with sides alternating. Any other mode skips straight to the 4 s
    /// wait.
    /// </summary>
    IEnumerator PokerFireDesign(int mode)
    {
        float delay = 0.3f;
        switch (mode)
        {
            // Mode 0: six lanes from 0 to 15 in steps of 3 with sides alternating, then after 1.75
            // s six lanes from 19 down to 4, then 3.25 s.
            case 0:
                StartCoroutine(PokerFire(0, 4, delay, true));
                StartCoroutine(PokerFire(3, 4, delay, false));
                StartCoroutine(PokerFire(6, 4, delay, true));
                StartCoroutine(PokerFire(9, 4, delay, false));
                StartCoroutine(PokerFire(12, 4, delay, true));
                StartCoroutine(PokerFire(15, 4, delay, false));
                yield return new WaitForSeconds(1.75f);
                StartCoroutine(PokerFire(19, 4, delay, true));
                StartCoroutine(PokerFire(16, 4, delay, false));
                StartCoroutine(PokerFire(13, 4, delay, true));
                StartCoroutine(PokerFire(10, 4, delay, false));
                StartCoroutine(PokerFire(7, 4, delay, true));
                StartCoroutine(PokerFire(4, 4, delay, false));
                yield return new WaitForSeconds(3.25f);
                break;
            // Mode 1: even lanes 0 to 10, then after 2.5 s odd lanes 9 to 19, then a further 2.5
            // s.
            case 1:
                StartCoroutine(PokerFire(0, 4, delay, false));
                StartCoroutine(PokerFire(2, 4, delay, true));
                StartCoroutine(PokerFire(4, 4, delay, false));
                StartCoroutine(PokerFire(6, 4, delay, true));
                StartCoroutine(PokerFire(8, 4, delay, false));
                StartCoroutine(PokerFire(10, 4, delay, true));
                yield return new WaitForSeconds(2.5f);
                StartCoroutine(PokerFire(9, 4, delay, true));
                StartCoroutine(PokerFire(11, 4, delay, false));
                StartCoroutine(PokerFire(13, 4, delay, true));
                StartCoroutine(PokerFire(15, 4, delay, false));
                StartCoroutine(PokerFire(17, 4, delay, true));
                StartCoroutine(PokerFire(19, 4, delay, false));
                yield return new WaitForSeconds(2.5f);
                break;
            // Mode 2: eleven single volleys 0.5 s apart, climbing from lane 0 to lane 19 with
            // sides alternating; its ten waits also add up to 5 s.
            case 2:
                StartCoroutine(PokerFire(0, 4, delay, true));
                yield return new WaitForSeconds(0.5f);
                StartCoroutine(PokerFire(2, 4, delay, false));
                yield return new WaitForSeconds(0.5f);
                StartCoroutine(PokerFire(4, 4, delay, true));
                yield return new WaitForSeconds(0.5f);
                StartCoroutine(PokerFire(6, 4, delay, false));
                yield return new WaitForSeconds(0.5f);
                StartCoroutine(PokerFire(8, 4, delay, true));
                yield return new WaitForSeconds(0.5f);
                StartCoroutine(PokerFire(10, 4, delay, false));
                yield return new WaitForSeconds(0.5f);
                StartCoroutine(PokerFire(11, 4, delay, true));
                yield return new WaitForSeconds(0.5f);
                StartCoroutine(PokerFire(13, 4, delay, false));
                yield return new WaitForSeconds(0.5f);
                StartCoroutine(PokerFire(15, 4, delay, true));
                yield return new WaitForSeconds(0.5f);
                StartCoroutine(PokerFire(17, 4, delay, false));
                yield return new WaitForSeconds(0.5f);
                StartCoroutine(PokerFire(19, 4, delay, true));
                break;
        }
        // For modes 0 to 2 the final volleys start 9 s after PokerFireDesign begins and finish
        // about 1.7 s later, inside IAttackMode_01's 15 or 18 s.
        yield return new WaitForSeconds(4f);
        StartCoroutine(PokerFire(0, 4, delay, true));
        StartCoroutine(PokerFire(2, 4, delay, false));
        StartCoroutine(PokerFire(4, 4, delay, true));
        StartCoroutine(PokerFire(6, 4, delay, false));
        StartCoroutine(PokerFire(8, 4, delay, true));
        StartCoroutine(PokerFire(10, 4, delay, false));
        StartCoroutine(PokerFire(12, 4, delay, true));
        StartCoroutine(PokerFire(14, 4, delay, false));
        StartCoroutine(PokerFire(16, 4, delay, true));
        StartCoroutine(PokerFire(18, 4, delay, false));
    }
}
