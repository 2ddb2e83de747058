/*
 * Minimal boss behaviour. It binds to a BossMain, opens by placing a missile circle at the boss
 * heart, and idles one second in its first numbered mode before releasing the action lock.
 */
using System.Collections;
using UnityEngine;

public class BossCommonVer01 : BossBehavie, IBossBehavie
{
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
        // Logs, then the base handling starts energy spawning unless dontClearOnBreaking is set.
        Debug.Log("OnBreaking");
        base.OnBreaking();
    }
    protected override IEnumerator IAttackMode_00()
    {
        // The spawned entity must be a PermanentObject; otherwise the as-cast gives null and the
        // ActionOn call throws.
        yield return new WaitForSeconds(1f);
        boss.AutoCreateEnergySetting();
        (MyGame.m.toolLoadMusicLevel.CreateEnity("mBlockMissileCircle", boss.heartPos) as PermanentObject).ActionOn(-1);

        yield return new WaitForSeconds(1f);

        boss.isLockNewAction = false;
        yield return null;
    }

    protected override IEnumerator IAttackMode_01()
    {
        yield return new WaitForSeconds(1f);
        boss.isLockNewAction = false;
        yield return null;
    }

}
