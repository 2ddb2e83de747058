/*
 * Moves in right-angle steps toward a target entity. On arrival it heals the target if it is a
 * Stand, or hurts it if it is a BossMain. Init must run first, since it sets the target, the first
 * waypoint and a ten-second lifetime; SetDamage sets the amount applied. Dead only calls Sleep,
 * and Update does nothing once isDead is set or while the game is stopped.
 */
using UnityEngine;

/*
 * 特化導彈
 *  */

public class WeaknessMissile : MissileBase
{
    private Vector2 velocity = Vector2.zero;
    private float smoothTime = 0.1f;
    private float baseSpeed = 10f;
    private float maxSpeed = 2000f;
    private float addSpeed;
    private float lifeTime;

    [SerializeField, Header("與Hurt有關的互動")]
    private ColliderListener hurtColl;

    /*以下是移動用變數宣告*/
    private bool isHorizon = true;
    /// <summary>
    /// -1 means no hit angle has been captured yet. Update stores one snapped angle when the
    /// missile first comes within 2.5 units, and the hit effect uses it.
    /// </summary>
    private float hitEffectAngle= -1;
    private float phaseCount;
    private float phaseTime;

    private int movePhase;
    private Vector2 firstPos;

    public void Init(Transform targetTransform, Enity ent)
    {
        target = targetTransform;
        originPos = this.transform.position;
        targetEnt = ent;
        Vector2 tempV2 = target.position - this.transform.position;
        // The first waypoint is halfway to the target: from (0,0) toward a target at (10,4), it is
        // (5,2).
        currentTargetPos = (Vector2)this.transform.position + tempV2 * 0.5f;
        addSpeed = 10f;
        lifeTime = 10f;
        phaseCount = 0f;
        phaseTime = 0f;
        movePhase = 0;
        firstPos = AngleTool.GetRandomPointFromGameObject(3f, this.transform.position);
    }
    Transform target; Enity owner;
    Vector2 midPos;
    Vector2 originPos;
    Vector2 currentTargetPos;
    float currentVelocity;
    int switchTargetTimes = 0;
    Enity targetEnt;
    float damage;
    public void SetDamage(float damage)
    {
        this.damage = damage;
    }
    protected override void Start()
    {
        base.Start();
    }
    const string healMisslieDead = "healMisslieDead";
    const string mEffectMissileDeadMini = "mEffectMissileDeadMini";
    protected override void Update()
    {
        if (MyGame.gameStop)
            return;
        if (!isDead)
        {
            if(MyGame.m.toolLoadMusicLevel.currentBossMain == null)
            {
                Dead();
                Debug.LogError("此時的currentBossMin是NULL哦:所以自殺(可能會跟其它Clear事件有衝突,請留意)");
            }
            // lifeTime counts down from the 10 seconds set in Init; at zero the missile dies
            // without attacking.
            lifeTime -= Time.deltaTime;
            if (lifeTime <= 0)
            {
                Dead();
                return;
            }
            if (hitEffectAngle == -1)
            {
                float dis = Vector2.Distance(this.transform.position,target.position);

                if (dis < 2.5f)
                {
                    Vector2 forwardDir = (Vector2)(target.position - this.transform.position).normalized;
                    float angle = AngleTool.dir2DtoAngleZ(forwardDir);
                    hitEffectAngle = AngleTool.SnapAngleFourWay(angle);
                }
            }
            // Within 0.5 units of the target, the missile attacks the target entity, if one was
            // given, and dies in the same frame.
            if (Mathf.Abs(Vector2.Distance(this.transform.position, target.position)) < 0.5f)
            {
                if (targetEnt != null)
                    Attack(targetEnt);

                Dead();
                return;
            }
            switch (movePhase)
            {
                case 0:
                    // Each step moves at 50 units per second, first along x to the waypoint's x,
                    // then along y. Reaching y within 0.1 resets the waypoint to the target's
                    // current position, so the path is a staircase that follows a moving target.
                    if (isHorizon)
                    {
                        Vector2 origin = this.transform.position;
                        this.transform.position = Vector2.MoveTowards(this.transform.position, new Vector2(currentTargetPos.x, this.transform.position.y) , 50 * Time.deltaTime);
                        if (Mathf.Abs(this.transform.position.x - currentTargetPos.x) < 0.1f)
                        {
                            isHorizon = false;
                        }
                    }
                    else
                    {
                        Vector2 origin = this.transform.position;
                        this.transform.position = Vector2.MoveTowards(this.transform.position, new Vector2(this.transform.position.x, currentTargetPos.y) , 50 * Time.deltaTime);

                        if (Mathf.Abs(this.transform.position.y - currentTargetPos.y) < 0.1f)
                        {
                            isHorizon = true;
                            currentTargetPos = target.position;
                            switchTargetTimes++;
                        }
                    }
                    break;
            }


        }
    }
    
    public override void Dead()
    {
        Sleep();
    }
    public Vector2 GetRandomPointFromGameObject(float dis)
    {
        Vector2 dir = AngleTool.Angle2dir(Random.Range(0, 360));
        return (Vector2)this.transform.position + (dir * dis);
    }
    public bool Attack(Enity ent)
    {
        if (ent == null)
            return false;
        // Any non-null entity returns true, even one that is neither Stand nor BossMain and so
        // receives nothing.
        switch (ent)
        {
            case Stand x:
                {
                    x.Heal(damage);
                    break;
                }
            case BossMain y:
                {
                    // The effect spawns slightly above the missile and is rotated by the snapped
                    // angle from Update.
                    Instantiate(MyGame.m.resDataBase.GetObjectSource(mEffectMissileDeadMini), this.transform.position + new Vector3(0f, 0.2f, 0f), Quaternion.Euler(0f, 0f, hitEffectAngle));
                    y.Hurt(damage, this.transform.position,false);
                    break;
                }
        }

        return true;
    }
}
