/*
 * Provides the second clown boss's attack modes as coroutines. The opening and PokerMagic share
 * one spawn pattern: fire a poker core at the origin, start its PointAround ring, hand the ring's
 * colliders to the core as attack colliders, and keep them off for 0.5s. Modes 02 and 03 pause
 * energy spawning and play dialogue. They then run PokerMagic alongside a timed DoAction/EndAction
 * window before resuming energy and releasing isLockNewAction.
 */
using System.Collections;
using UnityEngine;

public class BossClown2nd : BossBehavie, IBossBehavie
{
    const string mBomberClownPokerCoreNoDamage = "mBomberClownPokerCoreNoDamage";
    const string bulletClownBall = "bulletClownBall";

    UnityEngine.Vector2 battlePos = new UnityEngine.Vector2(0f, 0f);
    public IBossBehavie SetBehavie(BossMain bossMain)
    {
        boss = bossMain;

        return this;
    }
    public void CustomUpdate()
    {

    }
    public override void OnBreaking()
    {
        base.OnBreaking();
    }
    /// <summary>
    /// Every currentProcess value falls into default, so this only releases the action lock.
    /// </summary>
    protected override IEnumerator IAttackMode_continueBattle()
    {
        var i = boss.currentProcess;
        switch (i)
        {
            default:
                {
                    break;
                }
        }
        boss.isLockNewAction = false;
        yield return null;
    }
    protected override IEnumerator IAttackMode_00()
    {
        MyGame.m.stand.StopAndWatchDrama();
        boss.Hide();
        boss.FlyPerformer();
        yield return new WaitForSeconds(1.5f);
        boss.TelepleTo(battlePos);
        boss.Show();

        var content = boss.contentDic["inBattleStart"].ToArray();
        MyGame.m.uiBattleMessage.ActivateLineTrack(content);
        while (MyGame.m.uiBattleMessage.CheckLineTrackIsRuning())
        {
            yield return MyHash.waitMiniSce;
        }

        yield return new WaitForSeconds(1f);

        // Attack colliders are taken from under the ring, so only the circling cards can hit. They
        // are switched off right away and turned on 0.5s later.
        var obj = m.FireAdvanced(mBomberClownPokerCoreNoDamage, "Advance", null, Vector2.zero, 0f);
        PointAround red = obj.GetComponentInChildren<PointAround>();
        red.TriggerOn(3,3,0,3,30);
        obj.attackColls = red.GetComponentsInChildren<Collider2D>();
        obj.SwitchAttackCollision(false);

        yield return new WaitForSeconds(0.5f);
        obj.SwitchAttackCollision(true);
        boss.AutoCreateEnergySetting();

        boss.isLockNewAction = false;
        yield return null;
    }



    /// <summary>
    /// Idle mode: five seconds with no attack before the lock is released.
    /// </summary>
    protected override IEnumerator IAttackMode_01()
    {
        yield return new WaitForSeconds(5f);

        boss.isLockNewAction = false;
        yield return null;
    }

    protected override IEnumerator IAttackMode_02()
    {
        // Energy spawning stays paused for the whole sequence and is restarted just before the
        // lock is released.
        boss.AutoCreateEnergySetting(false);
        boss.AnimCustomTrigger("t_startEnd");
        yield return new WaitForSeconds(2f);

        boss.TriggerActionTip(false, 0);
        yield return new WaitForSeconds(1f);
        var content = boss.contentDic["inBattleContent01"].ToArray();
        MyGame.m.uiBattleMessage.ActivateLineTrack(content);
        while (MyGame.m.uiBattleMessage.CheckLineTrackIsRuning())
        {
            yield return MyHash.waitMiniSce;
        }

        // PokerMagic(1) runs on its own. Its two rings finish enabling collision at 0.5 + 0.5 +
        // 0.5 = 1.5s, inside the 2s wait before EndAction.
        boss.DoAction(2f);
        StartCoroutine(PokerMagic(1));
        yield return new WaitForSeconds(2f);
        boss.EndAction();

        boss.AutoCreateEnergySetting();

        boss.isLockNewAction = false;
        yield return null;
    }

    protected override IEnumerator IAttackMode_03()
    {
        boss.AutoCreateEnergySetting(false);
        boss.TriggerActionTip(false, 0);

        var content = boss.contentDic["inBattleContent02"].ToArray();
        MyGame.m.uiBattleMessage.ActivateLineTrack(content);
        while (MyGame.m.uiBattleMessage.CheckLineTrackIsRuning())
        {
            yield return MyHash.waitMiniSce;
        }

        boss.DoAction(2f);

        // Level 2 takes 0.5 + (0.5 + 0.5) + (1 + 0.5) = 3s, matching the 3s wait, so the last ring
        // arms about when EndAction runs.
        StartCoroutine(PokerMagic(2));
        
        yield return new WaitForSeconds(3f);
        boss.EndAction();
        boss.AutoCreateEnergySetting();

        boss.isLockNewAction = false;
        yield return null;
    }

    /// <summary>
    /// Levels stack: each level from 0 up to the given one adds a larger ring after a further
    /// delay. Level 0 spawns one core, 1 spawns two, 2 or more spawn three, and a negative level
    /// spawns none.
    /// </summary>
    IEnumerator PokerMagic(int level)
    {

        if (level>=0)
        {
            var obj = m.FireAdvanced(mBomberClownPokerCoreNoDamage, "Advance", null, Vector2.zero, 0f);
            PointAround red = obj.GetComponentInChildren<PointAround>();
            // Same ring settings as the opening in IAttackMode_00.
            red.TriggerOn(3, 3, 0, 3, 30);
            obj.attackColls = red.GetComponentsInChildren<Collider2D>();
            obj.SwitchAttackCollision(false);

            yield return new WaitForSeconds(0.5f);
            obj.SwitchAttackCollision(true);
        }
        if (level >= 1)
        {
            yield return new WaitForSeconds(0.5f);
            var obj = m.FireAdvanced(mBomberClownPokerCoreNoDamage, "Advance", null, Vector2.zero, 0f);
            PointAround red = obj.GetComponentInChildren<PointAround>();
            red.TriggerOn(5, 4, 0, 9, -25);
            obj.attackColls = red.GetComponentsInChildren<Collider2D>();
            obj.SwitchAttackCollision(false);

            yield return new WaitForSeconds(0.5f);
            obj.SwitchAttackCollision(true);
        }
        if (level >= 2)
        {
            yield return new WaitForSeconds(1f);
            var obj = m.FireAdvanced(mBomberClownPokerCoreNoDamage, "Advance", null, Vector2.zero, 0f);
            PointAround red = obj.GetComponentInChildren<PointAround>();
            red.TriggerOn(8, 5, 0, 15, 20);
            obj.attackColls = red.GetComponentsInChildren<Collider2D>();
            obj.SwitchAttackCollision(false);

            yield return new WaitForSeconds(0.5f);
            obj.SwitchAttackCollision(true);
        }
    }
}
