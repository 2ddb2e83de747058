/*
 * A projectile with the same two-phase flight as Missile, easing to a point near its spawn and
 * then accelerating toward a fixed target, but with no collision handling of its own. Its only
 * payload is SP. When it dies, it adds spRecoverValue to the stand and, if SetExplosion was
 * called, plays an effect where it ended.
 */
using UnityEngine;

public class MissileRecoverSp : MissileBase
{
    private Vector2 velocity = Vector3.zero;
    private float smoothTime = 0.5f;
    float addSpeed;
    float baseSpeed = 10;
    float maxSpeed = 2000;

    float lifeTime;

    float phaseCount = 0;
    float phaseTime = 0;
    int movePhase = 0;

    private Vector2 firstPos;
    private Vector2 targetPos;

    private Enity owner;

    private float phaseOneSpeed = 25;
    bool isDeadByDistance = false;

    float speedScale = 1;
    bool isFollowForwardRotate = true;

    private bool isCreateExplosion;
    private string explosionTagName;

    float spRecoverValue;
    protected override void Start()
    {
        base.Start();
    }

    public void Init(Vector2 targetPos, Enity owner, float spRecoverValue)
    {
        this.targetPos = targetPos;
        this.owner = owner;
        this.spRecoverValue = spRecoverValue;

        addSpeed = 10;
        // Lifetime is reset to 10 seconds on each Init. If SetDeadByDistance is not called, the
        // missile waits at the target until this runs out, so the recovery comes only when the
        // lifetime ends.
        lifeTime = 10;
        phaseCount = 0;
        phaseTime = 0;
        movePhase = 0;

        // firstPos is drawn with distance 3 around the spawn position, and Update switches to
        // phase 1 once the missile is within 0.1 units of it.
        firstPos = AngleTool.GetRandomPointFromGameObject(3, transform.position);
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

        lifeTime -= Time.deltaTime;

        if (lifeTime <= 0)
        {
            Dead();
            return;
        }

        if (Vector2.Distance(firstPos, transform.position) < 0.1f)
        {
            movePhase = 1;
        }

        Vector2 targetDistination = Vector2.zero;
        switch (movePhase)
        {
            case 0:
                targetDistination = Vector2.SmoothDamp(transform.position, firstPos, ref velocity, 0.1f, phaseOneSpeed * speedScale);
                break;
            case 1:
                addSpeed += Time.deltaTime * 100;

                float currentSpeed = baseSpeed + addSpeed;
                if (currentSpeed > maxSpeed)
                {
                    currentSpeed = maxSpeed;
                }
                // Speed starts near 20 units per second (base 10 plus addSpeed 10) and rises by
                // 100 each second, scaled by speedScale.
                targetDistination = Vector2.MoveTowards(transform.position, targetPos, currentSpeed * Time.deltaTime * speedScale);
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

    public override void Dead()
    {
        // Because of the isDead guard, a missile that has already slept does not recover SP or
        // play the effect again when Dead is called twice.
        if (!isDead)
        {
            if (isCreateExplosion)
            {
                MyGame.m.toolLoadMusicLevel.CreateEffect(explosionTagName, transform.position, Vector2.zero);
            }
            Explosion();
        }
        Sleep();
    }

    public Vector2 GetRandomPointFromGameObject(float dis)
    {
        var dir = AngleTool.Angle2dir(Random.Range(0, 360));
        var p = ((Vector2)transform.position) + (dir * dis);
        return p;
    }

    /// <summary>
    /// Public, so callers can grant the recovery without killing the missile; it reads
    /// MyGame.m.stand at call time.
    /// </summary>
    public void Explosion()
    {
        MyGame.m.stand.RecoverSp(spRecoverValue);
    }
}
