/*
 * A pooled enemy projectile. Init supplies the FireBehavie settings; Set then fixes direction,
 * speed, lifetime, collider size and facing; Reborn and Sleep bring an instance back and put it
 * away by toggling its GameObject. FixedUpdate moves it along a straight or turning heading and
 * adds wind, a sine sway across the path and accumulated gravity. Update handles the pause flags,
 * off-screen death, white-bullet harmlessness driven by the stand's bulletVirtualValue, a grey
 * harmless warm-up before damage, timed invalidation and lifetime expiry. Init must run before
 * Set, Update or FixedUpdate, because all three read data.
 */
using UnityEngine;

public class Bullet : EnityBattleBase
{
    [HideInInspector]
    public Enity owner;

    private Vector3 shootDir;  //飛行方向
    private float shootSpeed;
    /// <summary>
    /// Seconds left before expiry. Update counts it down unless data.isIgnoreLifeTime is set, and
    /// it does not count while the bullet is invalidated.
    /// </summary>
    private float lifeTime;
    private bool isDeadbyCollided;
    public int damage;


    private Vector2 flyDir;        //飛行方向
    /// <summary>
    /// Flip writes pivot0 into each particle renderer's x pivot when the bullet faces normally, and
    /// pivot1 when it is mirrored.
    /// </summary>
    [Header("particle的中心軸:0")]
    public float pivot0; //為了particle的中心軸要RotateAxis()時會修正
    [Header("particle的中心軸:1")]
    public float pivot1;
    /// <summary>
    /// Perpendicular to flyDir and fixed in Set; FixedUpdate scales it by a sine wave to sway the
    /// bullet sideways.
    /// </summary>
    private Vector2 flyDirVertical;

    [HideInInspector]
    public bool canNotKillByPlayer; //無敵子彈

    [Header("視覺與碰撞的軸物件")]
    [SerializeField]
    private Transform spriteObj;   //單純的Transform
    [HideInInspector]
    public bool isInvalidated;   //把子彈改成無效化

    private float invalidatedTime; //無效化的維持時間
    private float invalidatedCount; //無效化的計時器

    [Header("延遲傷害(沒傷害前會是灰色)")]
    [SerializeField]
    public float delayDamageSet; //被最接近玩家的子彈時會提供這個預警時間表示"無害"

    private float delayDamageCount; //上一個變數的計時器
    private bool isDealyDamege; //上一個變數的布林值

    [Header("非必要(要勾deayByEffect才有效)")]
    [SerializeField]
    private Animator deadAnimator;

    [SerializeField]
    [Header("子彈旗下的所有particle")]
    private ParticleSystem[] particleSystems;

    [SerializeField]
    [Header("有使用自製的spriteMat嗎?")]
    private bool isUseCustomSpriteMat;

    [SerializeField]
    [Header("子彈休眠影響的spriteMatrial")]
    private SpriteRenderer[] spriteRenderers;

    /// <summary>
    /// Materials captured in Awake, one for each sprite renderer. InvalidatedCancel and Reborn put
    /// them back after the grey or white materials have been swapped in.
    /// </summary>
    private Material[] originMats;

    [Header("白子彈")]
    public bool isWhite;

    private Vector3 toHSV = new Vector3(1, 1, 1);  //借用hsv的轉換色相的公式
    /// <summary>
    /// Update lerps the hue, saturation and value from commonBulletVirtualColor at
    /// bulletVirtualValue 0 to this value at 1.
    /// </summary>
    private Vector3 commonBulletOriginColor = new Vector3(1, 1.5f, 0.9f);  //顏色屬性有需調整在prefab上調整
    [HideInInspector]
    public Vector3 commonBulletVirtualColor = new Vector3(1, 0, 0.75f);  //顏色屬性有需調整在prefab上調整

    [Header("藍子彈")]
    public bool isBlue;

    private bool isFireDirReverse;
    private bool isNoHurt;
    private float angleMove;
    private float angleMoveCount;
    private float timeSeed;
    private Vector2 movePos;
    private float baseGrivate;
    /// <summary>
    /// Allocated in Awake only when a custom sprite material is used and the bullet is white or has
    /// delayed damage. While it is null, every HSV write in Update is skipped.
    /// </summary>
    private Vector3[] origiHSVs; //子彈預設HSV

    private bool isCoverting;


    [Header("3D音效")]
    public bool is3Dsound;
    /// <summary>
    /// Per-shot behaviour settings given by Init and read every frame; they are null until Init
    /// runs.
    /// </summary>
    private FireBehavie data;

    /// <summary>
    /// Tag and random ID of the looping sound started by SoundBornPlay, so that StopLoopSound can
    /// stop that exact instance.
    /// </summary>
    private string currentLoopSoundTag;
    private int currentLoopSoundRandomID;

    private bool isColliderSizeRecorded;
    private float originColliderRadius;
    private Vector2 originColliderSize;

    public void Awake()
    {
        // The warm-up countdown starts full, and collision goes off at once when there is any
        // warm-up.
        this.delayDamageCount = this.delayDamageSet;
        if (this.delayDamageSet > 0)
        {
            SwitchAttackCollision(false);
        }

        // Reading Renderer.material gives each renderer its own material instance, so the later
        // SetFloat calls change only this bullet.
        originMats = new Material[spriteRenderers.Length];
        //記錄預設材質
        for (int i = 0; i < spriteRenderers.Length; i++)
        {
            originMats[i] = spriteRenderers[i].material;
        }
        if(isUseCustomSpriteMat == true)
        {

            if(isWhite == true || delayDamageSet > 0)
            {
                this.origiHSVs = new Vector3[spriteRenderers.Length];
                for (int i = 0; i < spriteRenderers.Length; i++)
                {
                    // Starting hue, saturation and value are read from the custom shader's _Hue,
                    // _Sat and _Val properties.
                    this.origiHSVs[i] = new Vector3(spriteRenderers[i].material.GetFloat("_Hue"), spriteRenderers[i].material.GetFloat("_Sat"), spriteRenderers[i].material.GetFloat("_Val"));
                }
            }
        }
    }

    public void Init(FireBehavie data)
    {
        this.data = data;
    }

    protected override void Update()
    {
        // Either pause flag stops all of Update, including off-screen death, the timers and
        // base.Update.
        if (MyGame.gameStop == true)
        {
            return;
        }

        if (MyGame.bulletStop == true)
        {
            return;
        }
        if(data.isDeadByOutside == true)
        {
            // Off-screen death uses the camera limit widened by data.outsideExtend.
            if(MyGame.m.cameraFollow.CheckOverLimitOutside(transform.position, data.outsideExtend))
            {
                Dead();
            }
        }
        // White bullets never enter the warm-up branch below. They deal damage only when
        // bulletVirtualValue is exactly 1, and are harmless for any other value.
        if(isWhite)
        {
            if (MyGame.m.stand.bulletVirtualValue == 1)
            {
                Hurtness(false);
            }
            else
            {
                //不傷
                Hurtness(true);
            }

            if (this.origiHSVs != null)
            {
                for (int i = 0; i < origiHSVs.Length; i++)
                {
                    // Every renderer gets the same lerped colour; for example, bulletVirtualValue
                    // 0.5 gives hue 1, saturation 0.75 and value 0.825.
                    origiHSVs[i] = Vector3.Lerp(commonBulletVirtualColor, commonBulletOriginColor, MyGame.m.stand.bulletVirtualValue);
                    spriteRenderers[i].material.SetFloat("_Hue", origiHSVs[i].x);
                    spriteRenderers[i].material.SetFloat("_Sat", origiHSVs[i].y);
                    spriteRenderers[i].material.SetFloat("_Val", origiHSVs[i].z);
                }
            }
        }
        else if (this.delayDamageCount > 0)
        {
            // Warm-up: on its first frame collision is turned off and, when HSV data exists, the
            // sprites go grey (saturation 0, value 0.5) at 0.6 alpha. Later frames only count
            // down.
            this.delayDamageCount -= Time.deltaTime;
            if (isDealyDamege == false)
            {
                this.isDealyDamege = true;
                SwitchAttackCollision(false);

                if(this.origiHSVs != null)
                for (int i = 0; i < origiHSVs.Length; i++)
                {
                    spriteRenderers[i].material.SetFloat("_Hue", origiHSVs[i].x); 
                    spriteRenderers[i].material.SetFloat("_Sat", 0);
                    spriteRenderers[i].material.SetFloat("_Val", 0.5f);
                    spriteRenderers[i].material.color = new Color(spriteRenderers[i].color.r, spriteRenderers[i].color.r, spriteRenderers[i].color.r, 0.6f);
                }
                    
            }
        }
        // Once the countdown is used up, collision returns and the recorded HSV and full alpha are
        // restored. Clearing isDealyDamege makes this run only once.
        if(this.isDealyDamege == true && delayDamageCount <= 0)
        {
            this.isDealyDamege = false;
            SwitchAttackCollision(true);
            if (this.origiHSVs != null)
                for (int i = 0; i < origiHSVs.Length; i++)
                {
                    spriteRenderers[i].material.SetFloat("_Hue", origiHSVs[i].x);
                    spriteRenderers[i].material.SetFloat("_Sat", origiHSVs[i].y);
                    spriteRenderers[i].material.SetFloat("_Val", origiHSVs[i].z);
                    spriteRenderers[i].material.color = new Color(spriteRenderers[i].color.r, spriteRenderers[i].color.r, spriteRenderers[i].color.r, 1f);
                }
        }
        if(isInvalidated == true)
        {
            // With a time limit set, Update returns here, so the lifetime and base.Update pause
            // until the cancel. With -1 the invalidation never ends on its own, but base.Update
            // still runs each frame.
            if(invalidatedTime != -1)
            {
                invalidatedCount += Time.deltaTime;
                if (invalidatedCount > invalidatedTime)
                {
                    InvalidatedCancel();
                }
                return;
            }
        }




        if (isInvalidated == false)
        {
            if(data.isIgnoreLifeTime == false)
            {
                lifeTime -= Time.deltaTime;
                if (lifeTime <= 0)
                {
                    // On expiry, bullets set to die by effect play the animated or white death;
                    // other bullets are hidden at once.
                    if (data.isDeadByEffect == true)
                    {
                        DeadByWhite();
                    }
                    else
                    {
                        Dead();
                    }
                }
            }
        }
        

        base.Update();
    }

    /// <summary>
    /// Pauses the bullet for invalidatedTime seconds, or with no limit when it is -1; FixedUpdate
    /// stops moving it meanwhile. Unless isStillHurt is set, the particles stop and the sprites
    /// switch to the shared grey material.
    /// </summary>
    public void Invalidated(float invalidatedTime, bool isStillHurt = false)
    {
        
        this.isInvalidated = true;
        this.invalidatedCount = 0;
        this.invalidatedTime = invalidatedTime;
        if (isStillHurt == false)
        {
            foreach (var particle in this.particleSystems)
            {
                var main = particle.main;
                particle.Stop();
            }

            foreach (var spriteRenderer in this.spriteRenderers)
            {
                spriteRenderer.material = MyGame.m.resDataBase.commonHSVMatGray;
            }
        }
    }

    public void InvalidatedCancel()
    {
        // While a white bullet is harmless, this returns and leaves isInvalidated true, so Update
        // calls it again each frame until the bullet can do damage again.
        if (isNoHurt == true)
        {
            //無害
            return;
        }
        foreach (var particle in this.particleSystems)
        {
            particle.Play();
        }

        if (originMats != null)
        {
            //覆蓋成預設材質
            for (int i = 0; i < spriteRenderers.Length; i++)
            {
                spriteRenderers[i].material = originMats[i];
            }
        }
        isInvalidated = false;
    }
    
    

    /// <summary>
    /// Enters or leaves the white-bullet harmless state. Entering stops the particles; leaving
    /// plays them again unless the bullet is invalidated. A call that repeats the current state
    /// does nothing. Collision is not changed here.
    /// </summary>
    private void Hurtness(bool b)
    {
        if (b)
        {
            if (isNoHurt == true)
            {
                return;
            }
            else
            {
                isNoHurt = true;
                foreach (var particle in this.particleSystems)
                {
                    var main = particle.main;
                    particle.Stop();
                }
            }
        }
        else
        {
            if (isNoHurt == false)
            {
                return;
            }
            else
            {
                isNoHurt = false;
                if(isInvalidated == true)
                {
                    return;
                }
                foreach (var particle in this.particleSystems)
                {
                    particle.Play();
                }
            }
        }
    }

    
     


    private void FixedUpdate()
    {
        // Only gameStop stops movement here; bulletStop, which freezes Update, does not.
        if (MyGame.gameStop == true)
        {
            return;
        }

        if(isInvalidated == true)
        {
            return;
        }
        movePos = (Vector2)transform.position;
        if(data.isAngleMove == true)
        {
            // Turning motion: angleMove gains angleMoveSpeed degrees per second until
            // angleMoveCount passes the limit. A limit of 0 turns it off, leaving the heading from
            // Set.
            if (data.angleMoveSpeedLimit != 0 && Mathf.Abs(this.angleMoveCount) <= Mathf.Abs(data.angleMoveSpeedLimit))
            {
                this.angleMoveCount += Time.deltaTime * data.angleMoveSpeed;
                this.angleMove += (Time.deltaTime * data.angleMoveSpeed) % 360;
            }

            // Moves along the current turning heading instead of along flyDir.
            movePos += AngleTool.Angle2dir(this.angleMove) * Time.deltaTime * this.shootSpeed;
        }
        else
        {
            movePos += this.flyDir * Time.deltaTime * this.shootSpeed;
        }
        if(data.isWind == true)
        {
            movePos += MyGame.m.windDir * MyGame.m.windPower * Time.deltaTime;
        }
        // The sway is scaled by deltaTime, and the next step starts from this position, so the
        // offsets build up into a wave. timeSeed puts bullets fired together out of phase.
        transform.position = movePos + Time.deltaTime * flyDirVertical * Mathf.Sin((Time.time+ this.timeSeed)* data.floatMoveFeq) * data.floatMovePower;

        
        
        // Gravity grows by addGrivate per second and, when maxGrivate is not 0, is clamped on the
        // side it moves toward. For example, base 0, add 2 and max 3 reaches 3 after 1.5 s and
        // then stays there.
        baseGrivate += data.addGrivate * Time.deltaTime;
        if(data.maxGrivate != 0)
        {
            if(data.addGrivate > 0)
            {
                if(this.baseGrivate > data.maxGrivate)
                {
                    baseGrivate = data.maxGrivate;
                }
            }
            else
            {
                if (this.baseGrivate < data.maxGrivate)
                {
                    baseGrivate = data.maxGrivate;
                }
            }
        }
        transform.position = new Vector2(this.transform.position.x,
            this.transform.position.y - baseGrivate * Time.deltaTime);
    }

    /// <summary>
    /// Filled by Set from particleSystems. Until then it is empty, so Flip and SetDepth leave the
    /// particles alone.
    /// </summary>
    ParticleSystemRenderer[] particleSystemRenderers = new ParticleSystemRenderer[0];
    /// <summary>
    /// Depth 0 leaves sorting as it is. Otherwise sprites get -depth, -depth-1 and so on, and
    /// particles continue below the last sprite. For example, depth 5 with two sprites and two
    /// particle renderers gives sprites -5 and -6 and particles -7 and -8.
    /// </summary>
    public void SetDepth(int depth)
    {
        if (depth == 0)
        {
            return;
        }

        int spriteSortingOrder = -1;
        if (this.spriteRenderers != null)
        {
            for (int i = 0; i < spriteRenderers.Length; i++)
            {
                spriteRenderers[i].sortingOrder = -depth - i;
                spriteSortingOrder = spriteRenderers[i].sortingOrder - 1;
            }

            for (int i = 0; i < particleSystemRenderers.Length; i++)
            {
                particleSystemRenderers[i].sortingOrder = spriteSortingOrder - i;
            }
        }
    }

    

    public void Set(string tagName, float angle, float shootSpeed, float lifeTime, bool isDeadbyCollided, bool isSpriteFreezeRotate, bool isFlip, bool isFireDirReverse = false, bool isFlipByDir = false)
    {
        // The collider is set to 0.75 of its first recorded size on every call, so reused
        // instances keep the same size. For example, radius 1 becomes 0.75 each time.
        var circleSize= GetComponent<Collider2D>();
        if (isColliderSizeRecorded == false)
        {
            isColliderSizeRecorded = true;
            if (circleSize is CircleCollider2D)
            {
                originColliderRadius = (circleSize as CircleCollider2D).radius;
            }
            if (circleSize is BoxCollider2D)
            {
                originColliderSize = (circleSize as BoxCollider2D).size;
            }
        }
        if (circleSize is CircleCollider2D)
        {
            (circleSize as CircleCollider2D).radius = originColliderRadius * 0.75f;
        }
        if (circleSize is BoxCollider2D)
        {
            (circleSize as BoxCollider2D).size = new Vector2(originColliderSize.x * 0.75f, originColliderSize.y * 0.75f);
        }

        if (this.particleSystems != null)
        {
            // The renderer cache is rebuilt only when its length differs from the number of
            // particle systems.
            if (particleSystemRenderers.Length != this.particleSystems.Length)
            {
                particleSystemRenderers = new ParticleSystemRenderer[particleSystems.Length];
                for (int i = 0; i < this.particleSystems.Length; i++)
                {
                    particleSystemRenderers[i] = this.particleSystems[i].GetComponent<ParticleSystemRenderer>();
                }
            }
        }
        // A reversed shot turns flyDir by 180°. In angleMove the % applies only to the constant,
        // so angle 270 gives an angleMove of 450, not 90.
        if(isFireDirReverse == true)
        {
            this.flyDir = AngleTool.Angle2dir((angle + 180f) % 360f);
            this.angleMove = angle + 180f%360f;
        }
        else
        {
            this.flyDir = AngleTool.Angle2dir(angle);
            this.angleMove = angle;
        }
        
        this.flyDirVertical = AngleTool.GetVerticalDir(this.flyDir);
        // Gravity starts again from data.baseGrivate each time a pooled bullet is reused.
        this.baseGrivate = data.baseGrivate;
        this.timeSeed = Random.Range(0f, 10f);
        // Frozen or direction-flipped bullets keep their sprite unrotated.
        if ( isSpriteFreezeRotate ||isFlipByDir)
        {
            RotateAxis(0);
        }
        else
        {
            RotateAxis(angle);
        }

        if (isFlipByDir == false)
        {
            if (isFlip == true)
            {
                Flip(true);
            }
            else
            {
                Flip(false);
            }
        }
        else  //子彈會按方向翻轉左右
        {
            // A rightward angle keeps the normal facing; any other angle mirrors the bullet.
            bool isRightDir = AngleTool.IsAngleRightAndLeft(angle);
            if (isRightDir)
            {
                Flip(false);
            }
            else
            {
                Flip(true);
            }    
        }


        // Speed, lifetime, collide-death flag and tag are set last, after the collider, the caches
        // and the facing.
        this.shootSpeed = shootSpeed;
        this.lifeTime = lifeTime;
        this.isDeadbyCollided = isDeadbyCollided;
        this.tagName = tagName;
    }

    private void RotateAxis(float angle)
    {
        if (this.spriteObj != null)
        {
            this.spriteObj.rotation = Quaternion.Euler(0, 0, angle);
        }
    }

    /// <summary>
    /// Mirrors the sprite by negating its x scale and flips the particle renderers with the
    /// matching pivot. Without spriteObj nothing changes, not even the particles.
    /// </summary>
    private void Flip(bool b)
    {
        if (this.spriteObj != null)
        {
            if (b == true)
            {
                foreach (var r in particleSystemRenderers)
                {
                    r.flip = new Vector3(1, 0, 0);
                    r.pivot = new Vector3(pivot1, r.pivot.y, r.pivot.z);
                }

                this.spriteObj.localScale = new Vector3(-1, 1, 1);
            }
            else
            {
                foreach (var r in particleSystemRenderers)
                {
                    r.flip = new Vector3(0, 0, 0);
                    r.pivot = new Vector3(pivot0, r.pivot.y, r.pivot.z);
                }
                this.spriteObj.localScale = new Vector3(1, 1, 1);
            }
        }
    }

    public void CollideDead()
    {
        // Only bullets set to die on collision are hidden here; other bullets keep flying.
        if (this.isDeadbyCollided == true)
        {
            Dead();
        }
    }


    public void BlockKill()
    {
        // A repeated call on a dead bullet returns at once.
        if(this.isDead == true)
        {
            return;
        }
        this.isDead = true;
        Dead();
    }


    public override void DashKillCustom()
    {
        // Starts the effect death first, so the base dash-kill handling runs while the bullet is
        // still visible.
        DeadByWhite();
        base.DashKillCustom();
    }



    public void DeadByWhite()
    {
        // isDead is set at once, so a second call during the wait does nothing. Dead runs later
        // through Invoke, after the animator's deadAnimatorNeedTime or after a 0.1 s white flash.
        if(this.isDead == true)
        {
            return;
        }
        if (this.deadAnimator != null)
        {
            this.deadAnimator.SetTrigger(MyHash.t_dead);
            this.isDead = true;
            this.Invoke("Dead", data.deadAnimatorNeedTime);
        }
        else
        {
            foreach (var particle in this.particleSystems)
            {
                var main = particle.main;
                particle.Stop();
            }

            foreach (var spriteRenderer in this.spriteRenderers)
            {
                spriteRenderer.material = MyGame.m.resDataBase.commonBossMatWhite;
            }
            this.isDead = true;
            this.Invoke("Dead", 0.1f);
        }
    }

    public override void Dead()
    {
        Sleep();
    }

    /// <summary>
    /// 死亡 睡眠
    /// </summary>
    public void Sleep()
    {
        // The loop sound stops before the bullet hides. Clearing isInvalidated and the harmless
        // state means a reused bullet starts able to move and do damage, and deactivating the
        // object stops its Update and FixedUpdate.
        StopLoopSound();

        this.isDead = true;
        this.isInvalidated = false;
        Hurtness(false);

        this.gameObject.SetActive(false);
    }

    /// <summary>
    /// 重生
    /// </summary>
    /// <param name="rebornPos"></param>
    public void Reborn(Vector2 rebornPos)
    {
        // Undoes what Sleep left and repeats the warm-up setup from Awake. Lifetime, direction and
        // speed are not reset here; Set assigns them.
        this.isDead = false;
        this.gameObject.SetActive(true);
        this.transform.position = rebornPos;
        Hurtness(false);
        if (this.delayDamageSet > 0)
        {
            SwitchAttackCollision(false);
        }
        this.delayDamageCount = delayDamageSet;
        this.isDealyDamege = false;
        if(originMats != null)
        {
            //覆蓋成預設材質
            for (int i = 0; i < spriteRenderers.Length; i++)
            {
                spriteRenderers[i].material = originMats[i];
            }
        }
        this.angleMoveCount = 0;
    }

    public void SoundBornPlay(SoundAssetData soundAssetData)
    {
        // Looping sounds get a new random ID, kept for StopLoopSound. One-shot sounds are delayed
        // by delayDamageSet seconds when it is positive.
        if (soundAssetData != null)
        {
            if (this.is3Dsound)
            {

            }
            else
            {
                if (soundAssetData.isLoop == true)
                {
                    currentLoopSoundTag = soundAssetData.tag;
                    currentLoopSoundRandomID = AngleTool.GetRandomID();
                    SoundManager.m.PlayLoopAudio(currentLoopSoundTag, -1, 1, currentLoopSoundRandomID, false);
                }
                else
                {
                    if (this.delayDamageSet > 0)
                    {
                        SoundManager.m.DelayPlay(soundAssetData.tag, this.delayDamageSet, true);
                    }
                    else
                    {
                        SoundManager.m.Play(soundAssetData.tag, true);

                    }
                }
            }
        }
    }

    private void StopLoopSound()
    {
        if(string.IsNullOrEmpty(currentLoopSoundTag) == false)
        {
            SoundManager.m.StopLoopAudio(currentLoopSoundTag, currentLoopSoundRandomID);
        }
    }


    protected override void OnDestroy()
    {
        // Removes this bullet from the entity pool before the base cleanup.
        MyGame.m.enityPoolManager.RemoveFromPool(this);
        base.OnDestroy();
    }
}
