/*
 * Runs the tutorial boss. Setup assigns the tryEat task and calls StopAndWatchDrama(true), and
 * modes 01 to 03 only wait 0.25 s before freeing the next action. Mode 04 plays the inBattleStart
 * dialogue with energy creation paused, then keeps one line as a bottom battle tip until
 * OnBreaking clears it.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Lean.Pool;
using I2.Loc;
using Core;
using DG.Tweening;
using SupanthaPaul;


public class BossTutorial : BossBehavie, IBossBehavie
{
    BossTutorialPhase bossTutorialPhase;
    BossTutorialPhase preBossTutorialPhase;

    enum BossTutorialPhase
    {
        None,
        tryMove,
        tryEat,
        tryUpload,
        tryAttack
    }
    Tutorial tutorial;

    public IBossBehavie SetBehavie(BossMain bossMain)
    {
        boss = bossMain;
        tutorial = MyGame.m.tutorial;
        // Uses Tutorial's own phase enum, which is a different type from the private
        // BossTutorialPhase declared here.
        tutorial.SetTask(Tutorial.BossTutorialPhase.tryEat);
        MyGame.m.stand.StopAndWatchDrama(true);
        return this;
    }

    public void CustomUpdate()
    {
    }

    protected override IEnumerator IAttackMode_01()
    {
        yield return new WaitForSeconds(0.25f);
        boss.isLockNewAction = false;
    }

    protected override IEnumerator IAttackMode_02()
    {
        yield return new WaitForSeconds(0.25f);
        boss.isLockNewAction = false;
    }

    protected override IEnumerator IAttackMode_03()
    {
        yield return new WaitForSeconds(0.25f);
        boss.isLockNewAction = false;
    }

    protected override IEnumerator IAttackMode_04()
    {
        boss.AutoCreateEnergySetting(false, 1, -1, 0.1f, 0.1f, 0.9f, 0.9f);
        var lines = boss.contentDic["inBattleStart"].ToArray();
        MyGame.m.uiBattleMessage.ActivateLineTrack(lines, true);
        while (MyGame.m.uiBattleMessage.CheckLineTrackIsRuning())
        {
            yield return MyHash.waitMiniSce;
        }
        boss.AutoCreateEnergySetting(true, 1, -1, 0.1f, 0.1f, 0.9f, 0.9f);
        // Index Length - 2 needs at least two lines; with five lines the tip shows lines[3], the
        // second-to-last line.
        MyGame.m.uiBattleMessage.SetTextInBattleTipBottom(lines[lines.Length - 2], true);
        yield return new WaitForSeconds(0.25f);
        boss.isLockNewAction = false;
    }

    public override void OnBreaking()
    {
        MyGame.m.uiBattleMessage.ClearTextInBattleTipBottom();
        base.OnBreaking();
    }

}
