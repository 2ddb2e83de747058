/*
 * A bomb that counts up from spawn and detonates after three seconds, or earlier when Action is
 * called directly. On detonation it spawns the configured effect and, if a boss exists and its
 * heart is closer than 4 units, hurts the boss with the stand's counter-buffed damage. SetDamage
 * and SetEffectTagName should be called before detonation, because Action reads both values. Dead
 * plays the blast sound and removes the bomb from the stand's bomb list before the base death
 * runs.
 */
using UnityEngine;

public class BombBall : EnityInBattle
{
    private const float lifeTime = 3;
    private float count;
    private int damageSetting;
    private string mEffectTagName;
   
    protected override void Start()
    {
        this.count = 0;
        SoundManager.m.Play("battle_equipCreBombBall", true);
        SoundManager.m.PlayLoopAudio("battle_equipCreBombBallLoop", lifeTime, 1, -1, false);

        base.Start();        
    }

    protected override void Update()
    {
        // Returns before the base update and the timer once hasDead is true.
        if (this.hasDead == true)
        {
            return;
        }
        base.Update();
        this.count += Time.deltaTime;
        if (this.count > lifeTime)
        {
            this.Action();
        }
    }

    public void SetDamage(int damage)
    {
        this.damageSetting = damage;
    }
    public void SetEffectTagName(string s)
    {
        this.mEffectTagName = s;
    }
    public void Action()
    {
        if(MyGame.m.toolLoadMusicLevel.currentBossMain != null)
        {
            bool isOnwerPlayer = MyGame.m.stand.haveEquipCreItemSkillBuff;

            bool isForceHit = MyGame.m.stand.haveEquipIgnoreBossShield;//先替代功能,有藥水被動才設定


            float distance = Vector2.Distance(MyGame.m.toolLoadMusicLevel.currentBossMain.heartPos, gameObject.transform.position);
            float damage = MyGame.m.stand.GetCounterBuffDamage(damageSetting, false);

            MyGame.m.toolLoadMusicLevel.CreateEffect(mEffectTagName, gameObject.transform.position);

            if (distance < 4f)
            {
                bool isForceExecuteDamage = false;
                if (isForceHit)
                {
                    isForceExecuteDamage = true;
                }
                // With the item-skill buff, damage is always forced and StableCurrentHp(0, false)
                // is then called on the boss; without it, forcing depends only on the
                // shield-ignore flag.
                if (isOnwerPlayer)
                {
                    isForceExecuteDamage = true;
                    MyGame.m.toolLoadMusicLevel.currentBossMain.Hurt(damage, MyGame.m.toolLoadMusicLevel.currentBossMain.heartPos, isForceExecuteDamage);
                    MyGame.m.toolLoadMusicLevel.currentBossMain.StableCurrentHp(0, false);
                }
                else
                {
                    MyGame.m.toolLoadMusicLevel.currentBossMain.Hurt(damage, MyGame.m.toolLoadMusicLevel.currentBossMain.heartPos, isForceExecuteDamage);
                }
            }
        }

        // Death and vibration run on every detonation, even when there is no boss or it was out of
        // range.
        Dead();
        MyControll.m.Vibrate(0.8f, 0.15f);
    }

    public override void Dead()
    {
        SoundManager.m.Play("battle_equipCreBombBallAction", true);
        MyGame.m.stand.RemoveBombBall(this);
        base.Dead();
    }
}
