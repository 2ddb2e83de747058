/*
 * A battle entity that the player's dash can kill. DashKill does nothing if the entity is dead or
 * canKillByDash is false. Otherwise it runs the DashKillCustom hook, then adds a dash stack,
 * grants invincibility and freezes time.
 */
using UnityEngine;

public class EnityBattleBase : Enity
{
    [Header("永遠不可被玩家行為破壞")]
    public bool isUnbreakableByPlayer;

    [HideInInspector]
    public bool canKillByDash;

    public virtual void DashKillCustom()
    {
    }

    public void DashKill()
    {
        if (isDead) return;
        if (!canKillByDash)
        {
            return;
        }
        DashKillCustom();
        SoundManager.m.Play("battle_attackPurple", true);
        MyGame.m.stand.AddDashStack(true, base.transform.position);
        // Level index 50 grants 2 s of invincibility; every other level grants 0.5 s.
        if (MyGame.m.currentLevelIndex == 50)
        {
            MyGame.m.stand.InvincibleTrigger(2f);
        }
        else
        {
            MyGame.m.stand.InvincibleTrigger(0.5f);
        }
        MyGame.m.FreezeTime(0.25f, TimeSpeedMode.Class, 0.1f, 1f);
        if (MyGame.m.isStoryMode)
        {
            MyGame.m.FreezeFixedTime(0.25f, 0.1f);
        }
    }
}
