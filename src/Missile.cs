/*
 * A homing projectile that flies in two phases. It first eases toward firstPos, picked around its
 * spawn position with distance 3, then accelerates in a straight line toward its target, which is
 * refreshed each frame from the main boss's heart when it follows the boss. A separate hurt
 * collider, wired in Start, decides what a hit does. Init must run before updates, since it resets
 * speed, lifetime, phase and the first point.
 */
using UnityEngine;

public class Missile : MissileBase
{
    private Vector2 velocity = Vector3.zero;
    private float smoothTime = 0.5f;
    float addSpeed;
    float baseSpeed = 10;
    float maxSpeed = 2000;

    float lifeTime;

    [SerializeField]
    [Header("與Hurt有關的互動")]
    ColliderListener hurtColl;

    float phaseCount = 0;
    float phaseTime = 0;
    /// <summary>
    /// 0 means easing toward firstPos and 1 means accelerating toward targetPos; SkipFirstPhase
    /// sets 1 directly.
    /// </summary>
    int movePhase = 0;

    private Vector2 firstPos;
    private Vector2 targetPos;

    private Enity owner;

    private int damege;

    private float phaseOneSpeed = 25;
    bool isDeadByDistance = false;

    float speedScale = 1;
    bool isFollowForwardRotate = true;

    private bool isCreateExplosion;
    private string explosionTagName;
    private bool isFollowBoss;
    const string MissileDeadDirEffect = "mEffectMissileDeadDirEffect";
    const string MissileDeadEffect = "mEffectMissileDeadEffect";
    const string mEffectBreakingLineByMissile = "mEffectBreakingLineByMissile";
    bool isPenetrate;

    protected override void Start()
    {
        if (hurtColl != null)
        {
            // The listener is hooked before base.Start so hits on the hurt collider reach
            // onHurtCollTriggerEnter; with no listener assigned, the missile never reacts to hits.
            hurtColl.onTriggerEnter = onHurtCollTriggerEnter;
        }
        base.Start();
    }

    public void Init(Vector2 targetPos, Enity owner, int damage, bool isFollowBoss, bool isPenetrate)
    {
        this.targetPos = targetPos;
        this.owner = owner;
        this.damege = damage;
        this.isFollowBoss = isFollowBoss;
        this.isPenetrate = isPenetrate;

        addSpeed = 10;
        // Every launch gets 10 seconds of life and a starting extra speed of 10, so a reused
        // missile does not keep its last flight's values.
        lifeTime = 10;
        phaseCount = 0;
        phaseTime = 0;
        movePhase = 0;

        firstPos = AngleTool.GetRandomPointFromGameObject(3, transform.position);

        SoundManager.m.Play("battle_shoot", true);

    }

    public void SetExplosion(string tagName)
    {
        isCreateExplosion = true;
        explosionTagName = tagName;
    }

    public void SetNoRotation()
    {
        isFollowForwardRotate = false;
    }

    public void SetSpeed(float speedScale)
    {
        this.speedScale = speedScale;
    }

    public void SetDeadByDistance()
    {
        isDeadByDistance = true;
    }
    public void SkipFirstPhase()
    {
        movePhase = 1;
    }

    protected override void Update()
    {
        if (MyGame.gameStop) return;

        if (isDead) return;

        // If the missile follows the boss and there is no boss, it dies but the frame
        // carries on.
        if (MyGame.m.toolLoadMusicLevel.currentBossMain != null && isFollowBoss)
        {
            targetPos = MyGame.m.toolLoadMusicLevel.currentBossMain.heartPos;
        }
        else if (isFollowBoss)
        {
            Dead();
            Debug.LogError("此時的currentBossMin是NULL哦:所以自殺(可能會跟其它Clear事件有衝突,請留意)");
        }

        lifeTime -= Time.deltaTime;

        if (lifeTime <= 0)
        {
            Dead();
            return;
        }

        // The phase switch is tested before moving, so it takes effect on the frame after the
        // missile reaches firstPos; nothing here sets the phase back to 0.
        if (Vector2.Distance(firstPos, transform.position) < 0.1f)
        {
            movePhase = 1;
        }

        Vector2 targetDistination = Vector2.zero;
        switch (movePhase)
        {
            case 0:
                // Speed in this phase is capped at phaseOneSpeed times speedScale, which is 25
                // units per second by default.
                targetDistination = Vector2.SmoothDamp(transform.position, firstPos, ref velocity, 0.1f, phaseOneSpeed * speedScale);
                break;
            case 1:
                // Acceleration grows by 100 per second. After 2 seconds in this phase, addSpeed is
                // 10 + 200 = 210, so the step speed is 10 + 210 = 220 units per second before
                // speedScale.
                addSpeed += Time.deltaTime * 100;

                float currentSpeed = baseSpeed + addSpeed;
                if (currentSpeed > maxSpeed)
                {
                    currentSpeed = maxSpeed;
                }
                targetDistination = Vector2.MoveTowards(transform.position, targetPos, currentSpeed * Time.deltaTime * speedScale);
                // Without SetDeadByDistance, MoveTowards stops the missile on the target, and it
                // stays there until a hit or its lifetime ends it.
                if (isDeadByDistance && Vector2.Distance(targetPos, transform.position) < 0.1f)
                {
                    Dead();
                    return;
                }

                break;
        }

        if (isFollowForwardRotate)
        {
            Vector2 dir = targetDistination - (Vector2)transform.position;

            dir = dir.normalized;

            transform.localRotation = Quaternion.Euler(0, 0, AngleTool.dir2DtoAngleZ(dir));
        }
        transform.position = targetDistination;
    }

    private void onHurtCollTriggerEnter(Collider2D collision)
    {
        Enity ent = collision.GetComponentInParent<Enity>();
        switch (ent)
        {
            case BossBase _:
                {
                    var collType = ent.CheckColl(collision);
                    switch (collType)
                    {
                        case CollType.Hurted:
                            {
                                // A Hurted collider counts only when it is the current main boss's
                                // heart collider; other hurtable boss colliders leave the missile
                                // flying.
                                if (MyGame.m.toolLoadMusicLevel.currentBossMain.heartCollsion != null &&
                                    collision == MyGame.m.toolLoadMusicLevel.currentBossMain.heartCollsion &&
                                    Attack(ent))
                                {
                                    Dead();
                                }
                                break;
                            }
                        case CollType.Block:
                            {

                                // When a boss blocks the missile, the break effects point at the
                                // boss's transform, without the on-hit extras, and the missile
                                // dies.
                                PlayDeadMissleEffect(ent.transform.position, false);

                                Dead();
                                break;
                            }
                    }
                    break;
                }
            case MonsterBase _:
                {
                    var collType = ent.CheckColl(collision);
                    switch (collType)
                    {
                        // Monsters stop a missile only on BlockMissile colliders. Any other
                        // collision type, and any collider without an Enity parent, is ignored.
                        case CollType.BlockMissile:
                            {
                                PlayDeadMissleEffect(ent.transform.position, false);

                                Dead();
                                break;
                            }
                    }
                    break;
                }
        }
    }

    public bool Attack(Enity ent)
    {
        if (ent == null)
        {
            return false;
        }

        // Only a BossMain takes damage. Any other non-null entity still returns true, which
        // onHurtCollTriggerEnter treats as a hit.
        switch (ent)
        {
            case BossMain _:
                {
                    var boss = ent as BossMain;
                    // The breaking-line effect and screen shake play only when the boss is not
                    // shielded.
                    PlayDeadMissleEffect(targetPos, !boss.isShield);
                    boss.Hurt(damege, transform.position, isPenetrate);
                    break;
                }
        }
        return true;
    }

    public override void Dead()
    {
        if (isCreateExplosion)
        {
            Instantiate(MyGame.m.resDataBase.GetObjectSource(explosionTagName), transform.position, Quaternion.identity);
        }

        Sleep();
    }

    private void PlayDeadMissleEffect(Vector3 targetPos, bool isOnHit)
    {
        // The angle points from the missile toward the given position, and the directional effect
        // faces the opposite way. For example, 30 becomes 210, and 270 becomes (270 + 180) % 360 =
        // 90.
        var angle = AngleTool.dir2DtoAngleZ(targetPos - transform.position);
        MyGame.m.toolLoadMusicLevel.CreateEffect(MissileDeadDirEffect, transform.position, AngleTool.Angle2dir((angle + 180) % 360));
        MyGame.m.toolLoadMusicLevel.CreateEffect(MissileDeadEffect, transform.position, AngleTool.Angle2dir(angle));

        if (isOnHit)
        {
            MyGame.m.toolLoadMusicLevel.CreateEffect(mEffectBreakingLineByMissile, transform.position, AngleTool.Angle2dir(angle));
            ShakeManager.m.MissileSmall();
        }
    }

    public Vector2 GetRandomPointFromGameObject(float dis)
    {
        var dir = AngleTool.Angle2dir(Random.Range(0, 360));
        var p = ((Vector2)transform.position) + (dir * dis);
        return p;
    }
}
