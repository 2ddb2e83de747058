/*
 * Scripts a samurai boss fight as Unity coroutines. Each overridden IAttackMode_ coroutine steps
 * the shared boss object through tips, dialogue, movement, animation and shake calls. It also
 * starts helper coroutines from the bullet-pattern region, which fire named objects at fixed or
 * random positions. Most patterns first fire mBomberSlashPre, then fire mBomberSlash at the same
 * position and angle about a second later. Helpers started with StartCoroutine run alongside the
 * mode that started them, so a mode can end while they are still firing. All seven attack modes
 * end by clearing boss.isLockNewAction.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class BossSamurai1st : BossBehavie,IBossBehavie
{
    // 寫死物件名稱
    const string mBomber = "mBomber";
    const string mBomberNone = "mBomberNone";
    /// <summary>
    /// These two names work as a pair. Each slash helper fires the Pre name at a list of positions
    /// and angles, then fires the plain name with the identical list after a delay, so an edit to
    /// one list must be mirrored in the other.
    /// </summary>
    const string mBomberSlashPre = "mBomberSlashPre";
    const string mBomberSlash = "mBomberSlash";
    /// <summary>
    /// WaveFire picks one of the three numbered wave names at random for non-blue waves; the blue
    /// and white names are each fired by their own helper.
    /// </summary>
    const string bulletSamuraiWave00 = "bulletSamuraiWave00";
    const string bulletSamuraiWave01 = "bulletSamuraiWave01";
    const string bulletSamuraiWave02 = "bulletSamuraiWave02";
    const string bulletSamuraiWaveBlue = "bulletSamuraiWaveBlue";
    const string bulletSamuraiWaveWhite = "bulletSamuraiWaveWhite";
    const string mEffectWind = "mEffectWind";
    const string mEffectSamuraiFreezeTime = "mEffectSamuraiFreezeTime";
    const string mEffectWaveBlueTip = "mEffectWaveBlueTip";

    /// <summary>
    /// Spot the boss moves to when it enters, used by both the opening mode and the re-entry in
    /// IAttackMode_continueBattle.
    /// </summary>
    Vector2 battlePos = new Vector2(0, -4);

    #region Constructor
    /// <summary>
    /// Stores bossMain in the inherited boss field, which every coroutine below reads. It returns
    /// this so the caller can keep the instance through the IBossBehavie interface.
    /// </summary>
    public IBossBehavie SetBehavie(BossMain bossMain)
    {
        boss = bossMain;

        return this;
    }

    public void CustomUpdate()
    {
    }
    #endregion

    #region Overrride        
    public override void OnBreaking()
    {
        base.OnBreaking();
    }
    #endregion

    #region IAttack
    /// <summary>
    /// 戰鬥中暫時離場
    /// </summary>
    protected override IEnumerator IAttackMode_continueBattle()
    {
        // The entrance only runs when boss.currentProcess is 1. It lasts 3.5 seconds: 1.5 s after
        // hiding, 1 s after the move and 1 s after showing. Any other process value skips straight
        // to clearing the lock.
        int currentProcess = boss.currentProcess;        
        if (currentProcess == 1)
        {
            // 開場入場
            boss.Hide(1);
            yield return new WaitForSeconds(1.5f);
            boss.MoveTo(battlePos, 1, true);
            yield return new WaitForSeconds(1f);
            boss.Show(1);
            yield return new WaitForSeconds(1f);
        }

        boss.isLockNewAction = false;
        yield return null;
    }

    /// <summary>
    /// 首航戰
    /// </summary>
    protected override IEnumerator IAttackMode_00()
    {
        // 開場入場
        boss.Hide(1);
        yield return new WaitForSeconds(1.5f);
        // The dialogue lines come from the "inBattleStart" entry, and the boss stays hidden until
        // the line track stops running.
        string[] m_content = boss.contentDic["inBattleStart"].ToArray();
        MyGame.m.uiBattleMessage.ActivateLineTrack(m_content, true);
        // Polls the message UI once per MyHash.waitMiniSce until the line track finishes, so the
        // move and show happen only after the dialogue ends.
        while (MyGame.m.uiBattleMessage.CheckLineTrackIsRuning())
        {
            yield return MyHash.waitMiniSce;
        }
        boss.MoveTo(battlePos, 1, true);
        yield return new WaitForSeconds(1f);
        boss.Show(1);
        yield return new WaitForSeconds(1f);
        yield return new WaitForSeconds(2);

        // Turns on automatic energy creation with these arguments. IAttackMode_03 calls it with
        // false and the same remaining arguments.
        boss.AutoCreateEnergySetting(true, 1, -1, 0.1f, 0.1f, 0.9f, 0.9f);

        boss.isLockNewAction = false;
        yield return null;
    }

    /// <summary>
    /// 砍劍-01
    /// </summary>
    protected override IEnumerator IAttackMode_01()
    {
        // 展示提示框
        boss.TriggerActionTip();
        yield return new WaitForSeconds(2f);

        // ISlash01 runs alongside the action. Its slashes land 1 s after this call, the shake
        // comes at 1.25 s and EndAction at 1.5 s.
        StartCoroutine(ISlash01());
        // 開始攻擊動作
        boss.DoAction();

        yield return new WaitForSeconds(1.25f);

        // 震動
        ShakeManager.SamuraiSlash();

        yield return new WaitForSeconds(0.25f);

        // 結束攻擊動作
        boss.EndAction();

        // 等待判定子彈飛行
        yield return new WaitForSeconds(1f);

        boss.AnimSpeedSet(1f);
        yield return new WaitForSeconds(2f);

        boss.isLockNewAction = false;
        yield return null;
    }

    /// <summary>
    /// 砍劍-02
    /// </summary>
    protected override IEnumerator IAttackMode_02()
    {
        // 展示提示框
        boss.TriggerActionTip();
        yield return new WaitForSeconds(2f);

        // ISlash00 fires its last slash about 1.75 s after it starts, so the shake and EndAction
        // at 2 s follow the whole pattern.
        StartCoroutine(ISlash00());
        // 開始攻擊動作
        boss.DoAction();

        yield return new WaitForSeconds(2f);

        // 震動
        ShakeManager.SamuraiSlash();

        // 結束攻擊動作
        boss.EndAction();

        // 等待判定子彈飛行
        yield return new WaitForSeconds(1f);

        boss.AnimSpeedSet(1f);
        yield return new WaitForSeconds(2f);

        boss.isLockNewAction = false;
        yield return null;
    }

    /// <summary>
    /// 雙形態
    /// </summary>
    protected override IEnumerator IAttackMode_03()
    {
        // Registers the on-hurt condition and switches off automatic energy creation before the
        // dialogue and wave phase begins.
        boss.RegisterOnHurtWhenCondition(true, null, 0f);
        boss.AutoCreateEnergySetting(false, 1, -1, 0.1f, 0.1f, 0.9f, 0.9f);

        boss.EndAction();

        // 等待判定子彈飛行
        yield return new WaitForSeconds(1f);        
        
        boss.AnimSpeedSet(1f);
        yield return new WaitForSeconds(1.5f);
                
        // 展示提示框
        boss.TriggerActionTip();
        string[] m_content = boss.contentDic["inBattleContent01"].ToArray();
        MyGame.m.uiBattleMessage.ActivateLineTrack(m_content, true);
        while (MyGame.m.uiBattleMessage.CheckLineTrackIsRuning())
        {
            yield return MyHash.waitMiniSce;
        }

        yield return new WaitForSeconds(0.5f);

        // Waves come from boss.heartPos: blue at 0 s, white at 2 s, then ILoopCircleAttack carries
        // on the same blue/white alternation every 2 s from 4 s.
        StartCoroutine(IBlueWave(2, boss.heartPos));
        yield return new WaitForSeconds(2f);
        StartCoroutine(IWhiteWave(2, boss.heartPos));
        yield return new WaitForSeconds(2f);
        StartCoroutine(ILoopCircleAttack());

        // The lock is cleared while ILoopCircleAttack is still running, so the waves continue
        // through whatever action follows.
        boss.isLockNewAction = false;
        yield return null;
    }

    /// <summary>
    /// 狂戰1
    /// </summary>
    protected override IEnumerator IAttackMode_04()
    {
        // Each round waits delay twice, and delay drops by 0.1 per round with a floor of 0.2.
        // Rounds wait about 1.0, 0.9 … 0.2, 0.2 s, roughly 11.2 s of waiting over the ten rounds.
        float delay = 1f;
        for (int i = 0; i < 10; i++)
        {
            yield return new WaitForSeconds(delay);
            // The player aim is computed again for each burst. The triangle burst comes first and
            // the stacked burst a delay later, each landing 1.15 s after its warning.
            StartCoroutine(IBladeBomberFireLockOn(0.15f, m.AimPlayerPos(100f, 5f, -2.5f), 0, true));
            yield return new WaitForSeconds(delay);
            StartCoroutine(IBladeBomberFireLockOn(0.15f, m.AimPlayerPos(100f, 5f, -2.5f), 0, false));

            delay -= 0.1f;
            if (delay < 0.2f)
            {
                delay = 0.2f;
            }
        }

        boss.EndAction();
        // 等待判定子彈飛行
        yield return new WaitForSeconds(2.5f);
        boss.AnimSpeedSet(1f);
        // 展示提示框
        boss.TriggerActionTip();
        boss.isLockNewAction = false;
        yield return null;
    }

    /// <summary>
    /// Alternates a two-wave blue burst and a two-wave white burst every 2 s with no exit
    /// condition, so it keeps firing until the coroutine is stopped from outside.
    /// </summary>
    IEnumerator ILoopCircleAttack()
    {
        while (true)
        {
            StartCoroutine(IBlueWave(2, boss.heartPos));
            yield return new WaitForSeconds(2f);
            StartCoroutine(IWhiteWave(2, boss.heartPos));
            yield return new WaitForSeconds(2f);
        }
    }

    /// <summary>
    /// 狂戰2
    /// </summary>
    protected override IEnumerator IAttackMode_05()
    {
        // args[0] is truncated to int to choose the opening pattern: 0 gives ISlash00, 1 gives
        // ISlash03 and 2 gives ISlash04. Any other value starts no pattern, and an empty array
        // throws when indexed.
        float[] args = currentArgs;

        // 展示提示框
        boss.TriggerActionTip();
        yield return new WaitForSeconds(1f);

        // 開始攻擊動作
        boss.DoAction();

        yield return new WaitForSeconds(0.5f);

        switch ((int)args[0])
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

        // 等待判定子彈飛行
        yield return new WaitForSeconds(0.25f);
        // 播放動畫核爆
        boss.AnimCustomTrigger("t_onAction02");

        yield return new WaitForSeconds(1.25f);

        // 結束攻擊動作
        boss.EndAction();

        // 等待判定子彈飛行
        yield return new WaitForSeconds(1f);

        boss.AnimSpeedSet(1f);
        yield return new WaitForSeconds(0.5f);

        // 展示提示框
        boss.TriggerActionTip();

        // Second half of the mode: a vertical column from ISlash01, then a horizontal row from
        // ISlash02 1 s later. Each is preceded by DoAction and followed by the t_onAction02
        // trigger.
        yield return new WaitForSeconds(1f);
                
        boss.DoAction();

        yield return new WaitForSeconds(0.5f);
        StartCoroutine(ISlash01());

        // 播放動畫核爆
        boss.AnimCustomTrigger("t_onAction02");

        yield return new WaitForSeconds(1f);

        // 開始攻擊動作
        boss.DoAction();

        yield return new WaitForSeconds(0.5f);
        StartCoroutine(ISlash02());

        // 播放動畫核爆
        boss.AnimCustomTrigger("t_onAction02");

        yield return new WaitForSeconds(1f);

        // 結束攻擊動作
        boss.EndAction();

        // 等待判定子彈飛行
        yield return new WaitForSeconds(1f);

        boss.AnimSpeedSet(1f);
        yield return new WaitForSeconds(2.5f);

        boss.isLockNewAction = false;
        yield return null;
    }
    #endregion

    #region 子彈模式
    /// <summary>
    /// Fires eight warnings over 0.375 s (0.125 s, then 0.05 s steps, with two pairs fired
    /// together), waits 1 s, then repeats the same timing with the real slashes, about 1.75 s in
    /// all.
    /// </summary>
    IEnumerator ISlash00()
    {
        // 特效
        m.FireAdvanced(mBomberSlashPre, "Advance", null, new Vector2(-1.25f, -4), 0);

        yield return new WaitForSeconds(0.125f);

        m.FireAdvanced(mBomberSlashPre, "Advance", null, new Vector2(-7.75f, 0.5f), 15);
        yield return new WaitForSeconds(0.05f);
        m.FireAdvanced(mBomberSlashPre, "Advance", null, new Vector2(5.75f, 1.25f), -15);
        yield return new WaitForSeconds(0.05f);
        m.FireAdvanced(mBomberSlashPre, "Advance", null, new Vector2(9, -5), 25);
        yield return new WaitForSeconds(0.05f);
        m.FireAdvanced(mBomberSlashPre, "Advance", null, new Vector2(-10.25f, -5.25f), -25);
        yield return new WaitForSeconds(0.05f);
        m.FireAdvanced(mBomberSlashPre, "Advance", null, new Vector2(-12, 3), 80);
        m.FireAdvanced(mBomberSlashPre, "Advance", null, new Vector2(12, -3), -80);
        yield return new WaitForSeconds(0.05f);
        m.FireAdvanced(mBomberSlashPre, "Advance", null, new Vector2(4, 7), 0);
        m.FireAdvanced(mBomberSlashPre, "Advance", null, new Vector2(-4, 7), 0);

        yield return new WaitForSeconds(1f);

        // Same positions, angles and gaps as the warning block above, so each slash lands about
        // 1.375 s after its own warning.
        m.FireAdvanced(mBomberSlash, "Advance", null, new Vector2(-1.25f, -4), 0);

        yield return new WaitForSeconds(0.125f);

        m.FireAdvanced(mBomberSlash, "Advance", null, new Vector2(-7.75f, 0.5f), 15);
        yield return new WaitForSeconds(0.05f);
        m.FireAdvanced(mBomberSlash, "Advance", null, new Vector2(5.75f, 1.25f), -15);
        yield return new WaitForSeconds(0.05f);
        m.FireAdvanced(mBomberSlash, "Advance", null, new Vector2(9, -5), 25);
        yield return new WaitForSeconds(0.05f);
        m.FireAdvanced(mBomberSlash, "Advance", null, new Vector2(-10.25f, -5.25f), -25);
        yield return new WaitForSeconds(0.05f);
        m.FireAdvanced(mBomberSlash, "Advance", null, new Vector2(-12, 3), 80);
        m.FireAdvanced(mBomberSlash, "Advance", null, new Vector2(12, -3), -80);
        yield return new WaitForSeconds(0.05f);
        m.FireAdvanced(mBomberSlash, "Advance", null, new Vector2(4, 7), 0);
        m.FireAdvanced(mBomberSlash, "Advance", null, new Vector2(-4, 7), 0);
    }

    /// <summary>
    /// Five slashes at x = 0 and angle 0, stacked down the y axis. The top one's y is drawn from 7
    /// to 9, because the int overload of Random.Range excludes its maximum.
    /// </summary>
    IEnumerator ISlash01()
    {
        int random = UnityEngine.Random.Range(7, 10);
        StartCoroutine(IBladeMBomberFire(0, new Vector2(0, random), 0));
        random = UnityEngine.Random.Range(2, 5);
        StartCoroutine(IBladeMBomberFire(0, new Vector2(0, 3), 0));
        random = UnityEngine.Random.Range(-2, 1);
        StartCoroutine(IBladeMBomberFire(0, new Vector2(0, -1), 0));
        random = UnityEngine.Random.Range(-6, -3);
        StartCoroutine(IBladeMBomberFire(0, new Vector2(0, -5), 0));
        random = UnityEngine.Random.Range(-10, -7);
        StartCoroutine(IBladeMBomberFire(0, new Vector2(0, -9), 0));

        yield return MyHash.waitMiniSce;
    }

    /// <summary>
    /// Seven slashes at y = 0 with angle 90. Each x is drawn from its own band, for example
    /// Range(3, 7) gives 3 to 6, and gaps between the bands keep neighbouring slashes apart.
    /// </summary>
    IEnumerator ISlash02()
    {
        int random = UnityEngine.Random.Range(3, 7);
        StartCoroutine(IBladeMBomberFire(0, new Vector2(random, 0), 90));
        random = UnityEngine.Random.Range(8, 12);
        StartCoroutine(IBladeMBomberFire(0, new Vector2(random, 0), 90));
        random = UnityEngine.Random.Range(13, 17);
        StartCoroutine(IBladeMBomberFire(0, new Vector2(random, 0), 90));
        random = UnityEngine.Random.Range(-2, 2);
        StartCoroutine(IBladeMBomberFire(0, new Vector2(random, 0), 90));
        random = UnityEngine.Random.Range(-7, -3);
        StartCoroutine(IBladeMBomberFire(0, new Vector2(random, 0), 90));
        random = UnityEngine.Random.Range(-12, -8);
        StartCoroutine(IBladeMBomberFire(0, new Vector2(random, 0), 90));
        random = UnityEngine.Random.Range(-17, -13);
        StartCoroutine(IBladeMBomberFire(0, new Vector2(random, 0), 90));
        yield return MyHash.waitMiniSce;
    }

    /// <summary>
    /// Same warning-then-slash timing as ISlash00, with a different set of positions and angles.
    /// </summary>
    IEnumerator ISlash03()
    {
        m.FireAdvanced(mBomberSlashPre, "Advance", null, new Vector2(-9, -5), 135);

        yield return new WaitForSeconds(0.125f);

        m.FireAdvanced(mBomberSlashPre, "Advance", null, new Vector2(-5, 0), 45);
        yield return new WaitForSeconds(0.05f);
        m.FireAdvanced(mBomberSlashPre, "Advance", null, new Vector2(0, 5), 0);
        yield return new WaitForSeconds(0.05f);
        m.FireAdvanced(mBomberSlashPre, "Advance", null, new Vector2(9, -5), 45);
        yield return new WaitForSeconds(0.05f);
        m.FireAdvanced(mBomberSlashPre, "Advance", null, new Vector2(5f, 3f), 135);
        yield return new WaitForSeconds(0.05f);
        m.FireAdvanced(mBomberSlashPre, "Advance", null, new Vector2(-12, 3), -80);
        m.FireAdvanced(mBomberSlashPre, "Advance", null, new Vector2(12, -3), 80);
        yield return new WaitForSeconds(0.05f);
        m.FireAdvanced(mBomberSlashPre, "Advance", null, new Vector2(4, -4.5f), 0);
        m.FireAdvanced(mBomberSlashPre, "Advance", null, new Vector2(-4, -4.5f), 0);

        yield return new WaitForSeconds(1f);

        m.FireAdvanced(mBomberSlash, "Advance", null, new Vector2(-9, -5), 135);

        yield return new WaitForSeconds(0.125f);

        m.FireAdvanced(mBomberSlash, "Advance", null, new Vector2(-5, 0), 45);
        yield return new WaitForSeconds(0.05f);
        m.FireAdvanced(mBomberSlash, "Advance", null, new Vector2(0, 5), 0);
        yield return new WaitForSeconds(0.05f);
        m.FireAdvanced(mBomberSlash, "Advance", null, new Vector2(9, -5), 45);
        yield return new WaitForSeconds(0.05f);
        m.FireAdvanced(mBomberSlash, "Advance", null, new Vector2(5f, 3f), 135);
        yield return new WaitForSeconds(0.05f);
        m.FireAdvanced(mBomberSlash, "Advance", null, new Vector2(-12, 3), -80);
        m.FireAdvanced(mBomberSlash, "Advance", null, new Vector2(12, -3), 80);
        yield return new WaitForSeconds(0.05f);
        m.FireAdvanced(mBomberSlash, "Advance", null, new Vector2(4, -4.5f), 0);
        m.FireAdvanced(mBomberSlash, "Advance", null, new Vector2(-4, -4.5f), 0);
    }

    /// <summary>
    /// Same timing again. The first five fire along a diagonal from (15, 10) to (-9, -10), turning
    /// 30 degrees per step, and then the four corners fire at angle 0.
    /// </summary>
    IEnumerator ISlash04()
    {
        m.FireAdvanced(mBomberSlashPre, "Advance", null, new Vector2(15, 10), 30);
        yield return new WaitForSeconds(0.125f);
        m.FireAdvanced(mBomberSlashPre, "Advance", null, new Vector2(9f, 5f), 60);
        yield return new WaitForSeconds(0.05f);
        m.FireAdvanced(mBomberSlashPre, "Advance", null, new Vector2(3f, 0f), 90);
        yield return new WaitForSeconds(0.05f);
        m.FireAdvanced(mBomberSlashPre, "Advance", null, new Vector2(-3, -5f), 120);
        yield return new WaitForSeconds(0.05f);
        m.FireAdvanced(mBomberSlashPre, "Advance", null, new Vector2(-9, -10f), 150);
        yield return new WaitForSeconds(0.05f);
        m.FireAdvanced(mBomberSlashPre, "Advance", null, new Vector2(-12, 6), 0);
        m.FireAdvanced(mBomberSlashPre, "Advance", null, new Vector2(12, 6), 0);
        yield return new WaitForSeconds(0.05f);
        m.FireAdvanced(mBomberSlashPre, "Advance", null, new Vector2(-12, -6), 0);
        m.FireAdvanced(mBomberSlashPre, "Advance", null, new Vector2(12, -6), 0);

        yield return new WaitForSeconds(1f);

        m.FireAdvanced(mBomberSlash, "Advance", null, new Vector2(15, 10), 30);
        yield return new WaitForSeconds(0.125f);
        m.FireAdvanced(mBomberSlash, "Advance", null, new Vector2(9f, 5f), 60);
        yield return new WaitForSeconds(0.05f);
        m.FireAdvanced(mBomberSlash, "Advance", null, new Vector2(3f, 0f), 90);
        yield return new WaitForSeconds(0.05f);
        m.FireAdvanced(mBomberSlash, "Advance", null, new Vector2(-3, -5f), 120);
        yield return new WaitForSeconds(0.05f);
        m.FireAdvanced(mBomberSlash, "Advance", null, new Vector2(-9, -10f), 150);
        yield return new WaitForSeconds(0.05f);
        m.FireAdvanced(mBomberSlash, "Advance", null, new Vector2(-12, 6), 0);
        m.FireAdvanced(mBomberSlash, "Advance", null, new Vector2(12, 6), 0);
        yield return new WaitForSeconds(0.05f);
        m.FireAdvanced(mBomberSlash, "Advance", null, new Vector2(-12, -6), 0);
        m.FireAdvanced(mBomberSlash, "Advance", null, new Vector2(12, -6), 0);
    }

    /// <summary>
    /// Warning and slash for a single position. The slash comes 1 s plus addDelayTime after the
    /// warning, so with 0 it lands after exactly 1 s.
    /// </summary>
    IEnumerator IBladeMBomberFire(float addDelayTime, Vector2 pos, float angle)
    {
        m.FireAdvanced(mBomberSlashPre, "Advance", null, pos, angle);
        yield return new WaitForSeconds(1 + addDelayTime);
        m.FireAdvanced(mBomberSlash, "Advance", null, pos, angle);
    }

    /// <summary>
    /// Creates the tip effect at pos once, then fires waveNum blue waves 0.5 s apart; with waveNum
    /// 2 it finishes after 1 s.
    /// </summary>
    IEnumerator IBlueWave(int waveNum, Vector2 pos)
    {
        MyGame.m.toolLoadMusicLevel.CreateEnity(mEffectWaveBlueTip, pos);

        for (int i = 0; i < waveNum; i++)
        {
            WaveFire(pos, 0.5f, 0, 1, 0, true);
            yield return new WaitForSeconds(0.5f);
        }
    }

    /// <summary>
    /// Fires a single wave at pos. The blue flag always uses the blue wave name; otherwise one of
    /// the three numbered names is chosen with equal chance.
    /// </summary>
    private void WaveFire(Vector2 pos, float dis, float angle, int num, float addAngle, bool isBlue)
    {
        Vector2 lookDir = AngleTool.Angle2dir(angle).normalized;

        int ramdom = UnityEngine.Random.Range(0, 3);
        // Index 0 to 3 picks a launch angle of 0, 90, 180 or 270 from DIR. The int Range excludes
        // 4, so the index always stays in bounds.
        int ramdomDir = UnityEngine.Random.Range(0, 4);
        int[] DIR = { 0, 90, 180, 270 };

        if (isBlue)
        {
            m.FireAdvanced(mBomberNone, "Advance", bulletSamuraiWaveBlue, pos, DIR[ramdomDir], num, addAngle, 0f, 20f);
            return;
        }

        // ramdom is 0 to 2, so one of the three cases always matches and default is never reached.
        switch (ramdom)
        {
            case 0:
                m.FireAdvanced(mBomberNone, "Advance", bulletSamuraiWave00, pos, DIR[ramdomDir], num, addAngle, 0f, 20f);
                break;
            case 1:
                m.FireAdvanced(mBomberNone, "Advance", bulletSamuraiWave01, pos, DIR[ramdomDir], num, addAngle, 0f, 20f);
                break;
            case 2:
                m.FireAdvanced(mBomberNone, "Advance", bulletSamuraiWave02, pos, DIR[ramdomDir], num, addAngle, 0f, 20f);
                break;
            default:
                break;
        }
    }

    /// <summary>
    /// Fires waveNum white waves at angle 0, 0.5 s apart; unlike the blue helper, it creates no tip
    /// effect.
    /// </summary>
    IEnumerator IWhiteWave(int waveNum, Vector2 pos)
    {
        for (int i = 0; i < waveNum; i++)
        {
            m.FireAdvanced(mBomberNone, "Advance", bulletSamuraiWaveWhite, pos, 0f, 1, 0f, 0f, 20f);
            yield return new WaitForSeconds(0.5f);
        }
    }

    /// <summary>
    /// Triangle mode places three shots 1.5 units from pos along directions 0, 120 and 240.
    /// Otherwise all three angles fire from pos itself. Either way the slashes repeat the warnings
    /// after 1 s plus addDelayTime.
    /// </summary>
    IEnumerator IBladeBomberFireLockOn(float addDelayTime, Vector2 pos, float angle, bool isTriangle)
    {
        float dis = 1.5f;
        if (isTriangle)
        {
            dis = 1.5f;

            // Each offset point is paired with a different angle (0° offset with 120, 120° with
            // 240, 240° with 0), and the slash block below repeats the same pairs.
            m.FireAdvanced(mBomberSlashPre, "Advance", null, pos + (AngleTool.Angle2dir(0f) * dis), 120);
            m.FireAdvanced(mBomberSlashPre, "Advance", null, pos + (AngleTool.Angle2dir(120f) * dis), 240);
            m.FireAdvanced(mBomberSlashPre, "Advance", null, pos + (AngleTool.Angle2dir(240f) * dis), 0);

            yield return new WaitForSeconds(1 + addDelayTime);

            m.FireAdvanced(mBomberSlash, "Advance", null, pos + (AngleTool.Angle2dir(0f) * dis), 120);
            m.FireAdvanced(mBomberSlash, "Advance", null, pos + (AngleTool.Angle2dir(120f) * dis), 240);
            m.FireAdvanced(mBomberSlash, "Advance", null, pos + (AngleTool.Angle2dir(240f) * dis), 0);
        }
        else
        {
            m.FireAdvanced(mBomberSlashPre, "Advance", null, pos, 120);
            m.FireAdvanced(mBomberSlashPre, "Advance", null, pos, 240);
            m.FireAdvanced(mBomberSlashPre, "Advance", null, pos, 0);

            yield return new WaitForSeconds(1 + addDelayTime);

            m.FireAdvanced(mBomberSlash, "Advance", null, pos, 120);
            m.FireAdvanced(mBomberSlash, "Advance", null, pos, 240);
            m.FireAdvanced(mBomberSlash, "Advance", null, pos, 0);
        }
    }
    #endregion
}
