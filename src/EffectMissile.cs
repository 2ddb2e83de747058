/*
 * Moves a projectile toward a fixed point with SmoothDamp. When it comes within 0.1 units of that
 * point, or its lifetime runs out, it spawns an optional entity and an optional effect at the
 * target point and then sleeps. Init supplies the target, lifetime and both tag names, and a null
 * tag name skips that spawn.
 */
using UnityEngine;

public class EffectMissile : MissileBase
{
    private Vector2 velocity = Vector3.zero;
    private float smoothTime = 0.1f;
    float lifeTime;

    private Vector2 targetPos;

    private string mEffectExplosion;
    private string mEnergyTagName;

    public void Init(Vector2 targetPos, float lifeTime, string mEffectExplosion, string mEnergyTagName)
    {
        this.targetPos = targetPos;
        this.lifeTime = lifeTime;
        this.mEffectExplosion = mEffectExplosion;
        this.mEnergyTagName = mEnergyTagName;
    }

    protected override void Update()
    {
        if (MyGame.gameStop) return;

        if (isDead) return;

        lifeTime -= Time.deltaTime;

        if (lifeTime <= 0)
        {
            Dead();
            return;
        }

        if (Mathf.Abs(Vector2.Distance(transform.position, targetPos)) < 0.1f)
        {
            Dead();
            return;
        }

        transform.position = Vector2.SmoothDamp(transform.position, targetPos, ref velocity, smoothTime);
    }

    public override void Dead()
    {
        // The isDead check makes the spawns happen once; a second Dead call only sleeps again.
        if (!isDead)
        {
            Explosion();
        }
        Sleep();
    }

    public void Explosion()
    {

        if (mEnergyTagName != null)
        {
            MyGame.m.toolLoadMusicLevel.CreateEnity(mEnergyTagName, targetPos, null);
        }

        if (mEffectExplosion != null)
        {
            MyGame.m.toolLoadMusicLevel.CreateEffect(mEffectExplosion, targetPos, Vector2.zero, null);
        }
    }
}
