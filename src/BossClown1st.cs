/*
 * Supplies the first clown boss's attack modes as coroutines overriding BossBehavie. SetBehavie
 * must run first: it binds the BossMain and caches the PointAround components under it, and both
 * numbered modes read the first of them. Each mode clears boss.isLockNewAction only after all of
 * its waits have finished.
 */
using System.Collections;
using UnityEngine;

public class BossClown1st : BossBehavie, IBossBehavie
{
    UnityEngine.Vector2 moveSideRT = new UnityEngine.Vector2(13.6f, 5.8f);
    UnityEngine.Vector2 moveSideLB = new UnityEngine.Vector2(-11f, -5.8f);
    UnityEngine.Vector2 battlePos = new UnityEngine.Vector2(0f, 0f);
    const string mEffectWaveBlueTip = "mEffectWaveBlueTip";
    const string mBomberShootScan = "mBomberShootScan";
    const string mBomberScanStrikeFast = "mBomberScanStrikeFast";
    const string mBomberNone = "mBomberNone";
    const string mBomberPoker = "mBomberPoker";
    const string bulletPokerFloat = "bulletPokerFloat";
    const string bulletPokerRotate = "bulletPokerRotate";
    const string bulletPokerNoDamage = "bulletPokerNoDamage";
    /// <summary>
    /// Filled in SetBehavie from the boss's children in hierarchy order, the boss object itself
    /// included; index 0 must exist for modes 00 and 01.
    /// </summary>
    PointAround[] pokerArounds;
    public IBossBehavie SetBehavie(BossMain bossMain)
    {
        boss = bossMain;

        pokerArounds = boss.gameObject.GetComponentsInChildren<PointAround>();
        return this;
    }
    public void CustomUpdate()
    {
        
    }
    public override void OnBreaking()
    {
        base.OnBreaking();
    }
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
    /// <summary>
    /// Opening sequence. It calls stand.StopAndWatchDrama and hides the boss for 1.5s, then
    /// reappears at battlePos. It then polls until the inBattleStart lines finish, and only then
    /// starts energy spawning and the first ring.
    /// </summary>
    protected override IEnumerator IAttackMode_00()
    {
        MyGame.m.stand.StopAndWatchDrama();
        boss.Hide();
        yield return new WaitForSeconds(1.5f);
        boss.FlyPerformer();
        boss.TelepleTo(battlePos);
        boss.Show();

        var content = boss.contentDic["inBattleStart"].ToArray();
        MyGame.m.uiBattleMessage.ActivateLineTrack(content);
        while (MyGame.m.uiBattleMessage.CheckLineTrackIsRuning())
        {
            yield return MyHash.waitMiniSce;
        }
        yield return new WaitForSeconds(1f);
        boss.AutoCreateEnergySetting();

        pokerArounds[0].TriggerOn(3,3,0,4,-10);

        boss.isLockNewAction = false;
        yield return null;
    }
    protected override IEnumerator IAttackMode_01()
    {

        // Three volleys, one per queue slot 0..2 of the first ring. Each volley takes 0.5 + 1 +
        // 1.5 = 3s, so the lock is released after 3 × 3 + 2 = 11s.
        for (int i = 0; i < 3; i++)
        {
            StopAutoChase();
            var pos = pokerArounds[0].GetQueuePos(i);
            m.FireBase(mEffectWaveBlueTip, pos);
            // The angle is measured from the slot's own position, so the middle card follows
            // AimPlayerDir from there and the other two fan out 25° to either side of it.
            var angle = AngleTool.dir2DtoAngleZFlip(m.AimPlayerDir(pos));
            m.FireAdvanced(mBomberPoker, "Advance", bulletPokerNoDamage, pos, angle - 25f, 1, 0f, 14f, 6f);
            m.FireAdvanced(mBomberPoker, "Advance", bulletPokerNoDamage, pos, angle + 25f, 1, 0f, 14f, 6f);
            m.FireAdvanced(mBomberPoker, "Advance", bulletPokerNoDamage, pos, angle, 1, 0f, 20f, 6f);
            yield return new WaitForSeconds(0.5f);
            m.FireAdvanced(mBomberShootScan, "Advance", null, pos, angle, 1, 0f, 20f, 6f);
            yield return new WaitForSeconds(1f);
            yield return new WaitForSeconds(1.5f);
        }

        yield return new WaitForSeconds(2f);
        boss.isLockNewAction = false;
        yield return null;
    }
}
