/*
 * Drives a spawned enemy that flies, bobs and falls while firing bullets through the game's fire
 * behaviour manager. SetValue must run before Init, because it picks the Class or Advance argument
 * layout and parses the numeric args that Init reads for spawn angle, facing and the opening move.
 * FixedUpdate moves the body each physics step. Update first runs MonsterBase's animator-state
 * handling, then position-triggered shots, the auto-fire timer and the lifetime limit, and it
 * calls OnFire on entering the Fire state. Dead deactivates the object instead of destroying it,
 * so Init rebuilds cached renderers and materials on reuse, and it binds and activates an attached
 * IBomberMinionBehavie that is later told of death.
 */
using DG.Tweening;
using System.Collections;
using System.Linq;
using UnityEngine;
// CAN 旗標系統
using MyCanFunc = CanFlag.MyCanFunc;
using CanFlag;
/// <summary>
/// 發射類的敵人
/// </summary>
public class Bomber : MonsterBase
{
    /// <summary>
    /// Spawn point for Advance-mode bullets; Init falls back to this object's own transform when it
    /// is not assigned.
    /// </summary>
    [UnityEngine.SerializeField][UnityEngine.HeaderAttribute("發射器核心")] public Transform fireCore;
    /// <summary>
    /// 子彈旗下的所有particle
    /// </summary>
    [UnityEngine.SerializeField][UnityEngine.HeaderAttribute("子彈旗下的所有particle")] ParticleSystem[] particleSystems;
    /// <summary>
    /// 每個particle對應的renderer
    /// </summary>
    ParticleSystemRenderer[] particleSystemRenderers = new ParticleSystemRenderer[0];

    Collider2D coll;
    /// <summary>
    /// 初始位置
    /// </summary>
    Vector2 originPos;
    /// <summary>
    /// 可否自動發射
    /// </summary>
    bool canAutoFire;
    /// <summary>
    /// 多久自動發射一次
    /// </summary>
    float autoFireFeq;
    /// <summary>
    /// 自動發射的計時
    /// </summary>
    float autoFireCount;
    /// <summary>
    /// 是否正在發射..有的enity的攻擊方式會有積滿然後發射的設計..
    /// </summary>
    bool isFiring;
    /// <summary>
    /// 自動發射週期是否已經被設定過
    /// </summary>
    bool autoFireFeqBlockSet;
    [UnityEngine.HideInInspector] public bool isFreezeHorizonMode;
    /// <summary>
    /// 發射的方式
    /// </summary>
    FreezeHorizonMode freezeHorizonMode;
    /// <summary>
    /// 發射子彈的角度
    /// </summary>
    public Vector2 bulletFireDir;

    /// <summary>
    /// 面前方
    /// </summary>
    public bool isFaceRight;

    /// <summary>
    /// 此物件生成的角度..Bomber有默認的一些角度
    /// </summary>
    [UnityEngine.HideInInspector] public float bornAngle;

    /// <summary>
    /// 第一次出來時往左飛離的角度
    /// </summary>
    float firstMoveAngle;

    /// <summary>
    /// 第一次出來時往左飛離的距離
    /// </summary>
    float firstMoveDis;

    /// <summary>
    /// 第一次出來時往左飛離的速度
    /// </summary>
    float firstMoveSpeed;
    /// <summary>
    /// 第一次推出時是否是實體發射中心.攻擊類型0時往後
    /// </summary>
    bool isFireCenter;
    /// <summary>
    /// 第一次推出時要前往的位置
    /// </summary>
    Vector2 firstTargetPos;

    /// <summary>
    /// 第一次去範的目標點
    /// </summary>
    Vector2 firstMoveDir;

    /// <summary>
    /// bomber有一開始會飛出來的效果.這是判斷進行此移動效果的flag
    /// </summary>
    bool isDoFirstMoveAction;
    /// <summary>
    /// 第一次移動的時間
    /// </summary>
    float firstMoveTime;
    /// <summary>
    /// Seconds elapsed in the opening move, counted in FixedUpdate and compared against
    /// firstMoveTime.
    /// </summary>
    float firstMoveCount;
    /// <summary>
    /// 加速度
    /// </summary>
    float baseGrivate;
    /// <summary>
    /// 重力
    /// </summary>
    float addGrivate;
    /// <summary>
    /// 操作桿子的autoEnity如果有
    /// </summary>
    IBomberMinionBehavie bomberMinionBehavie;
    /// <summary>
    /// 存活時間
    /// </summary>
    float lifeCount;
    /// <summary>
    /// Argument layout chosen by SetValue: Advance when the first string arg is "Advance", Class
    /// otherwise; Init and Fire read args at different indices for each.
    /// </summary>
    enum FireMode
    {
        /// <summary>
        /// 使用舊的
        /// </summary>
        Class = 0,
        Advance = 1
    }
    FireMode fireMode;
    /// <summary>
    /// 發射者
    /// </summary>
    FireBehavie fireBehavie;
    /// <summary>
    /// 發射者的tagName
    /// </summary>
    string fireBehavieTagName;
    /// <summary>
    /// 浮動橫移的亂數
    /// </summary>
    float floatMoveSeed;

    /// <summary>
    ///  浮動橫移的數值
    /// </summary>
    float floatMovePower;
    /// <summary>
    /// 水平
    /// </summary>
    Vector2 flyDir;
    /// <summary>
    /// 垂直
    /// </summary>
    Vector2 flyDirVertical;
    /// <summary>
    /// 記錄目前movePos讓外部可以clone使用
    /// </summary>
    Vector2 movePos;

    SpriteRenderer sprite;
    [UnityEngine.SerializeField] Transform spriteObj;
    /// <summary>
    /// Captured on the first Init and put back on later Inits, because GoToEnd swaps in a white
    /// material before the object is pooled.
    /// </summary>
    Material originMat;

    /// <summary>
    /// particle的中心軸
    /// </summary>
    [UnityEngine.HeaderAttribute("particle的中心軸:0")] public float pivot0;
    /// <summary>
    /// particle的中心軸
    /// </summary>
    [UnityEngine.HeaderAttribute("particle的中心軸:1")] public float pivot1;

    /// <summary>
    /// Set by Killed; Fire returns early while it is true, so a dying bomber does not shoot.
    /// </summary>
    bool isKilled;
    [UnityEngine.SerializeField][UnityEngine.HeaderAttribute("外部CallTip的特效")] ParticleSystem callTipParticleSystem;

    [UnityEngine.HideInInspector] public bool canBeKillBySkill;

    /// <summary>
    /// Resets per-spawn state on a fresh or reused object; args and fireMode must already be set by
    /// SetValue. Attack collision starts off and is turned on here only when isOpenCollOnFirst is
    /// set, otherwise later by Action.
    /// </summary>
    public override void Init(Vector2 posID, EnityAssetData data)
    {
        SwitchAttackCollision(false);
        isDead = false;
        count = 0;
        base.Init(posID, data);
        canBeKillBySkill = data.enityData.canKillBySkill;

        // 第一次敵方自動發射..外部中斷
        if (!autoFireFeqBlockSet)
        {
            // When SetAutoFireTimeByScript ran before this Init, its frequency survives and the
            // timer is not reset.
            autoFireFeq = data.enityData.autoFireFeq;
            autoFireCount = 0;
        }
        else
        {
            Debug.Log(autoFireFeq);
        }
        isKilled = false;
        isFireY = false;
        isFireX = false;

        isFiring = false;
        canKillByDash = data.enityData.canKillByDash;
        floatMovePower = data.enityData.floatMovePower;
        baseGrivate = data.enityData.baseGrivate;
        addGrivate = data.enityData.addGrivate;
        // 如果沒有自定義發射者
        if (string.IsNullOrEmpty(fireBehavieTagName))
        {
            // The asset default is used only when no tag name came from an Advance SetValue; the
            // name is kept across reuse, so once set, the behaviour looked up by that name
            // replaces the asset's.
            fireBehavie = data.enityData.fireBehavie;
        }
        else
        {
            // 讓外部可以設定發射者
            fireBehavie = MyGame.m.resDataBase.GetFireBehavie(fireBehavieTagName);
        }

        // 如果是由外部產生的..例如第二鼠都會出現的敵人.彈出後會走回預設玩家位置
        if (data.enityData.isFromOutside)
        {
            ToOusidePos();
        }
        // The renderer cache is rebuilt only when its size differs from the particle list, so a
        // reused bomber skips the GetComponent calls.
        if (particleSystems != null && particleSystemRenderers.Length != particleSystems.Length)
        {
            particleSystemRenderers = new ParticleSystemRenderer[particleSystems.Length];
            for (int i = 0; i < particleSystems.Length; i++)
            {
                particleSystemRenderers[i] = particleSystems[i].GetComponent<ParticleSystemRenderer>();
            }
        }

        bornAngle = args[0];
        bool isOpenFlip = false;
        // Class layout: args[6] is the freeze mode and args[7] the flip flag. Advance layout,
        // after SetValue drops the two leading strings: args[5] mode, args[6] flip, args[7]
        // opening-move time, args[8] its angle, args[9] its speed.
        switch (fireMode)
        {
            case FireMode.Class:
                freezeHorizonMode = (FreezeHorizonMode)args[6];
                isOpenFlip = args[7] == 0;
                break;
            case FireMode.Advance:
                freezeHorizonMode = (FreezeHorizonMode)args[5];
                isOpenFlip = args[6] == 0;
                firstMoveTime = args[7];
                firstMoveAngle = args[8]; ;
                firstMoveDir = AngleTool.Angle2dir(firstMoveAngle);
                firstMoveCount = 0;
                firstMoveSpeed = args[9];
                // A positive time runs a timed opening move; -1 means drifting along firstMoveDir
                // for the whole life (see FixedUpdate); any other value leaves the flag as it was.
                if (firstMoveTime > 0)
                {
                    Debug.Log("啟動第一步移動");
                    isDoFirstMoveAction = true;
                }
                else if (firstMoveTime == -1)
                {
                    isDoFirstMoveAction = false;
                }
                break;
            default:
                break;
        }
        // 如果是水平 和 死鎖水平則有替臉
        if (freezeHorizonMode == FreezeHorizonMode.Horizon_Horizon || freezeHorizonMode == FreezeHorizonMode.FreeAngle_Horzion || freezeHorizonMode == FreezeHorizonMode.FreeAngle_FreeAngleNoCenter)
        {
            // Only these three modes turn the body to the spawn angle. The bullet direction set
            // next uses isFaceRight as it stands before the Flip below; OnFire recomputes it with
            // the final facing before each shot.
            transform.rotation = Quaternion.Euler(0, 0, bornAngle);
        }

        // 設定弧度和左右翻轉
        AngleTool.SetBulletDir(freezeHorizonMode, out bulletFireDir, bornAngle, isFaceRight);

        flyDir = AngleTool.Angle2dir(firstMoveAngle);
        // Perpendicular to the spawn direction; FixedUpdate bobs the body along it.
        flyDirVertical = AngleTool.GetVerticalDir(AngleTool.Angle2dir(bornAngle));

        // A flip arg of 0 faces left; anything else faces right.
        if (isOpenFlip)
        {
            Flip(false);
        }
        else
        {
            Flip(true);
        }


        // 抓看看有沒有掛操作桿子的autoEnity
        bomberMinionBehavie = GetComponent<IBomberMinionBehavie>();
        if (bomberMinionBehavie != null)
        {
            Debug.Log("竟然有找到耶~");
            bomberMinionBehavie.SetBehavie(this);
            // With an opening move pending, FixedUpdate activates the behaviour when the move
            // ends; with firstMoveTime -1 it is not activated here.
            if (!isDoFirstMoveAction && firstMoveTime != -1)
            {
                bomberMinionBehavie.Active();
            }
        }

        if (fireCore == null)
        {
            fireCore = this.transform;
        }
        lifeCount = 0;

        // 如果生成後又立刻出現攻擊判定的
        if (data.enityData.isOpenCollOnFirst)
        {
            SwitchAttackCollision(true);
        }

        if (spriteObj != null)
        {
            if (sprite == null)
            {
                sprite = spriteObj.GetComponentInChildren<SpriteRenderer>();
                originMat = sprite.material;
            }
            else
            {
                sprite.material = originMat;
            }
        }

        if (sprite != null)
        {
            // The sprite sorts at -depth and each particle renderer sits just behind it: depth 3
            // gives the sprite -3 and three particles -4, -5, -6.
            sprite.sortingOrder = -data.enityData.depth;
            for (int i = 0; i < particleSystemRenderers.Length; i++)
            {

                int particleSystemDepth = -1 - data.enityData.depth - i;
                if (particleSystemDepth == sprite.sortingOrder)
                {
                    particleSystemDepth--;
                }
                particleSystemRenderers[i].sortingOrder = particleSystemDepth;
            }
        }

        // Random phase so bombers spawned together do not bob in step.
        floatMoveSeed = UnityEngine.Random.Range(0f, 1f);
    }

    /// <summary>
    /// Keeps the raw strings, then parses the numeric part with float.Parse, which throws on a
    /// non-numeric token. Example: ["Advance", "tagA", "90", ...] selects Advance, stores tagA as
    /// the fire behaviour name and parses from "90", so args[0] is 90. Without the Advance prefix,
    /// every token from the first becomes an arg.
    /// </summary>
    public override void SetValue(string[] strinArgs)
    {
        this.strinArgs = strinArgs;
        string tip = strinArgs[0];
        if (tip == "Advance")
        {
            fireMode = FireMode.Advance;
            fireBehavieTagName = strinArgs[1];
            strinArgs = strinArgs.Skip(2).ToArray();
        }
        else
        {
            fireMode = FireMode.Class;
        }
        args = System.Array.ConvertAll<string, float>(strinArgs, s => float.Parse(s));
        base.SetValue(strinArgs);
    }
    protected override void Start()
    {
        base.Start();
    }
    protected override void OnDestroy()
    {

        // Removes itself from the pool manager's list; a false result means the pool was cleared
        // earlier, which is only logged.
        if (!MyGame.m.enityPoolManager.RemoveFromPool(this))
        {
            Debug.LogError("子彈物件早就被clear掉了...注意一下執行順序");
        }
        base.OnDestroy();
    }
    /// <summary>
    /// 因為指定位置所以使用fixedUpdate
    /// </summary>
    private void FixedUpdate()
    {
        // Movement runs here, where Time.deltaTime equals the fixed step, so each speed below is a
        // per-second rate times the step.
        if (MyGame.gameStop)
        {
            return;
        }
        // A bomber placed without Init has no data, so a default asset is loaded to keep the
        // movement code running.
        if (data == null)
        {
            SetEnityData(MyGame.m.resDataBase.ReadData("mBomberDefault"));
            Debug.LogError("非正規手段產生的Bomber因此做例外處理");
        }

        if (isDoFirstMoveAction)
        {
            firstMoveCount += Time.deltaTime;
            // When the opening move ends, the minion behaviour is activated once.
            if (firstMoveCount > firstMoveTime)
            {
                isDoFirstMoveAction = false;
                if (bomberMinionBehavie != null)
                {
                    bomberMinionBehavie.Active();
                }
            }
        }

        // Straight-line travel at firstMoveSpeed units per second along firstMoveDir, either
        // during the opening move or for the whole life when firstMoveTime is -1.
        if (isDoFirstMoveAction || firstMoveTime == -1)
        {
            transform.position = transform.position + (Vector3)firstMoveDir * Time.deltaTime * firstMoveSpeed;
        }

        movePos = transform.position;
        // Bobbing: a sine of time plus the random seed, scaled by floatMoveFeq and floatMovePower,
        // pushes the body along the perpendicular direction. CheckFireX/Y zero the power to stop
        // it. After this, fall speed grows by addGrivate per second.
        transform.position = movePos + Time.deltaTime *
            flyDirVertical * Mathf.Sin((Time.time + floatMoveSeed) * data.enityData.floatMoveFeq) * floatMovePower;

        // 重力 加速度
        baseGrivate += addGrivate * Time.deltaTime;


        // A maxGrivate of 0 means no cap. The sign of the asset's addGrivate, not of the field
        // that firing can zero, decides whether the cap is an upper or lower bound. Example: base
        // 0, add 2 and max 5 reach 5 after 2.5 seconds and stay there.
        if (data.enityData.maxGrivate != 0)
        {
            // 正加
            if (data.enityData.addGrivate > 0)
            {
                if (baseGrivate > data.enityData.maxGrivate)
                {
                    baseGrivate = data.enityData.maxGrivate;
                }
            }
            else
            {
                // 如果是負減
                if (baseGrivate < data.enityData.maxGrivate)
                {
                    baseGrivate = data.enityData.maxGrivate;
                }
            }
        }
        // Moves down by the current fall speed; a negative speed moves up.
        transform.position = new Vector2(transform.position.x, transform.position.y - baseGrivate * Time.deltaTime);
    }
    /// <summary>
    /// base.Update runs the animator-state hooks, Action included, even during the opening move;
    /// only the firing and lifetime logic below waits for the move to end.
    /// </summary>
    protected override void Update()
    {
        if (data == null)
        {
            SetEnityData(MyGame.m.resDataBase.ReadData("mBomberDefault"));
            Debug.LogError("非正規手段產生的Bomber因此做例外處理");
        }
        base.Update();

        if (isDoFirstMoveAction)
        {
            return;
        }


        // After SetFireX/Y, the position checks wait fireXYDelay seconds.
        if (fireXYDelay <= 0)
        {
            CheckFireY();
            CheckFireX();
        }
        else
        {
            fireXYDelay -= Time.deltaTime;
        }

        AutoFireUpdate();

        // A lifeTime of 0 means unlimited; otherwise Dead runs once the bomber has lived that long
        // after its opening move.
        if (data.enityData.lifeTime != 0)
        {
            lifeCount += Time.deltaTime;
            if (lifeCount > data.enityData.lifeTime)
            {
                Dead();
            }
        }

        if (anim != null)
        {
            // Entering Fire shoots once. The base Update's last branch leaves preAnimName as Fire
            // or preFire, so this entry check does not repeat every frame.
            if (CheckCurrentAnimName("Fire"))
            {
                if (preAnimName != "Fire")
                {
                    preAnimName = "Fire";
                    if (data.enityData.fireActionTime == 0)
                    {
                        anim.speed = 1f;
                    }
                    else
                    {
                        // Animator speed is a multiplier: fireActionTime 0.5 gives speed 2, so a
                        // one-second clip lasts 0.5 seconds.
                        anim.speed = 1f / data.enityData.fireActionTime;
                    }
                    OnFire();
                }
            }
            else if (CheckCurrentAnimName("preFire"))
            {
                if (preAnimName != "preFire")
                {
                    PreFire();
                }
                preAnimName = "preFire";
                // Unlike Fire, this speed is reapplied on every frame the state lasts.
                if (data.enityData.preFireActionTime == 0)
                {
                    anim.speed = 1f;
                }
                else
                {
                    anim.speed = 1f / data.enityData.preFireActionTime;
                }
            }
        }
    }
    /// <summary>
    /// Stops the current loop sound and plays the asset's pre-fire sound when the preFire state is
    /// entered.
    /// </summary>
    void PreFire()
    {
        SoundManager.m.StopLoopAudio(currentLoopSoundTag);
        PlaySound(data.enityData.soundPreFireAssetData);
    }
    /// <summary>
    ///  觸發開槍
    /// </summary>
    public float CallTriggerFire()
    {
        // Auto-action bombers ignore outside triggers and return -1. Otherwise the return is the
        // expected seconds until the shot ends: 0.3 pre-fire plus 0.2 fire gives 0.5.
        if (data.enityData.isAutoAction)
        {
            return -1;
        }
        else
        {
            TriggerFire();
            return data.enityData.preFireActionTime + data.enityData.fireActionTime;
        }
    }
    void TriggerFire()
    {
        // Only sets the animator trigger; the shot itself happens in OnFire when Update sees the
        // Fire state.
        anim.SetTrigger(MyHash.t_fire);
    }
    void OnFire()
    {
        // A dead bomber, including one that was dash-killed, does not shoot.
        if (isDead)
        {
            return;
        }
        // 設定弧度和左右翻轉
        AngleTool.SetBulletDir(freezeHorizonMode, out bulletFireDir, bornAngle, isFaceRight, true);
        Fire();
        // Clearing isFiring lets AutoFireUpdate count again.
        isFiring = false;
    }

    /// <summary>
    /// 自動發射
    /// </summary>
    void AutoFireUpdate()
    {
        // Counting pauses while a shot is in progress or a position-triggered shot is armed, so
        // the interval runs from one OnFire to the next trigger. Example: autoFireFeq 2 triggers
        // once more than 2 seconds of eligible time have passed.
        if (!data.enityData.isAutoAction)
        {
            return;
        }
        if (!canAutoFire)
        {
            return;
        }
        if (isFiring)
        {
            return;
        }
        if (isFireY || isFireX)
        {
            return;
        }
        autoFireCount += Time.deltaTime;
        if (autoFireCount > autoFireFeq)
        {
            TriggerFire();
            // isFireOnce stops further auto shots until Action enables them again.
            if (data.enityData.isFireOnce)
            {
                canAutoFire = false;
            }
            autoFireCount = 0;
            isFiring = true;
            // Lets the next Init reload autoFireFeq from the asset.
            autoFireFeqBlockSet = false;
        }
    }

    /// <summary>
    /// Armed by SetFireY/SetFireX and cleared when the threshold is crossed.
    /// </summary>
    bool isFireY;
    bool isFireX;
    /// <summary>
    /// fire時機
    /// </summary>
    float fireValueY;

    /// <summary>
    /// fire時機
    /// </summary>
    float fireValueX;
    /// <summary>
    /// 設定開火
    /// </summary>
    /// <param name="value">Y軸值..藉由外部設定時間的Fire</param>
    public void SetFireY(float value, bool isOver, float fireXYDelay = 0.5f)
    {
        // Arms a one-shot fire when y passes value: above it when isOver is true, below it
        // otherwise. fireXYDelay and isOver are shared with SetFireX, so whichever call comes
        // later sets both.
        isFireY = true;
        fireValueY = value;
        this.fireXYDelay = fireXYDelay;
        this.isOver = isOver;
    }

    /// <summary>
    /// 設定開火
    /// </summary>
    /// <param name="value">X軸值..藉由外部設定時間的Fire</param>
    public void SetFireX(float value, bool isOver, float fireXYDelay = 0.5f)
    {
        isFireX = true;
        fireValueX = value;
        this.fireXYDelay = fireXYDelay;
        this.isOver = isOver;
    }

    /// <summary>
    /// Seconds to wait before CheckFireX/Y run; Update counts it down.
    /// </summary>
    float fireXYDelay;
    bool isOver;
    void CheckFireY()
    {
        if (!isFireY)
        {
            return;
        }
        // Example: isOver true and value 2 fire on the first check where y is above 2. The shot
        // freezes the body by zeroing the bobbing and both gravity terms, and it disables auto
        // fire.
        if ((isOver && transform.position.y > fireValueY) || (!isOver && transform.position.y < fireValueY))
        {
            floatMovePower = 0;
            baseGrivate = 0;
            addGrivate = 0;
            anim.SetTrigger(MyHash.t_fire);
            isFireY = false;
            isFiring = true;
            canAutoFire = false;
        }
    }
    void CheckFireX()
    {
        if (!isFireX)
        {
            return;
        }
        if ((isOver && transform.position.x > fireValueX) || (!isOver && transform.position.x < fireValueX))
        {
            floatMovePower = 0;
            baseGrivate = 0;
            addGrivate = 0;
            anim.SetTrigger(MyHash.t_fire);
            isFireX = false;
            isFiring = true;
            canAutoFire = false;
        }
    }

    /// <summary>
    /// Stores the spawn point and jumps to the point returned by the camera follower's
    /// FindFourDirectionsNearestPoint, horizontal only when isOnlyHorizon is set. It then tweens
    /// back over tipTime, so the entry lasts as long as the Born clip.
    /// </summary>
    void ToOusidePos()
    {
        originPos = transform.position;

        if (data.enityData.isOnlyHorizon)
        {
            transform.position = MyGame.m.cameraFollow.FindFourDirectionsNearestPoint(transform.position, true);
        }
        else
        {
            transform.position = MyGame.m.cameraFollow.FindFourDirectionsNearestPoint(transform.position, false);
        }

        transform.DOMove(originPos, tipTime);
    }

    /// <summary>
    /// Called by MonsterBase on entering the Action state. Auto-action bombers start their timer
    /// from zero; others fire at once unless a minion behaviour is attached.
    /// </summary>
    protected override void Action()
    {
        SwitchAttackCollision(true);
        if (data.enityData.isAutoAction)
        {
            canAutoFire = true;
            autoFireCount = 0;
        }
        else
        {
            if (bomberMinionBehavie == null)
            {
                Fire();
            }
        }
        base.Action();
    }

    void Fire()
    {
        // isKilled blocks shots; the fire sound plays even when no fire behaviour is set.
        if (isKilled)
        {
            return;
        }
        PlaySound(data.enityData.soundFireAssetData);
        if (fireBehavie != null)
        {
            switch (fireMode)
            {
                // Class layout fires from the transform rather than fireCore, passing three args
                // to the short OldFire overload and six or more to the long one.
                case FireMode.Class:
                    // 如果是子彈
                    if (args.Length == 3)
                    {
                        MyGame.m.fireBehavieManager.OldFire(fireBehavie, transform.position, args[0], (int)args[1], args[2]);
                    }
                    else if (args.Length >= 6)
                    {
                        MyGame.m.fireBehavieManager.OldFire(fireBehavie, transform.position, args[0], (int)args[1], args[2], args[3], args[4], args[5] == 1, args[6] == 1, args[7] == 1);
                    }
                    break;
                // Advance layout fires from fireCore at the angle of bulletFireDir. The eighth
                // argument is true for Horizon_Horizon, FreeAngle_Horzion and
                // Horizon_FreezeButFreeAngle. Horizon_FreeAngleNoFlip passes false instead of
                // isFaceRight, FreeAngleNoCenter passes an extra false, and modes not listed fire
                // nothing.
                case FireMode.Advance:
                    // 不是子彈
                    switch (freezeHorizonMode)
                    {
                        case FreezeHorizonMode.Horizon_Horizon:
                            MyGame.m.fireBehavieManager.Fire(fireBehavie, fireCore.position, AngleTool.dir2DtoAngleZFlip(bulletFireDir), (int)args[1], args[2], args[3], args[4], true, isFaceRight, this);
                            break;
                        case FreezeHorizonMode.FreeAngle_FreeAngle:
                            MyGame.m.fireBehavieManager.Fire(fireBehavie, fireCore.position, AngleTool.dir2DtoAngleZFlip(bulletFireDir), (int)args[1], args[2], args[3], args[4], false, isFaceRight, this);
                            break;
                        case FreezeHorizonMode.FreeAngle_Horzion:
                            MyGame.m.fireBehavieManager.Fire(fireBehavie, fireCore.position, AngleTool.dir2DtoAngleZFlip(bulletFireDir), (int)args[1], args[2], args[3], args[4], true, isFaceRight, this);
                            break;
                        case FreezeHorizonMode.FreeAngle_FreeAngleNoCenter:
                            MyGame.m.fireBehavieManager.Fire(fireBehavie, fireCore.position, AngleTool.dir2DtoAngleZFlip(bulletFireDir), (int)args[1], args[2], args[3], args[4], false, isFaceRight, this, false);
                            break;
                        case FreezeHorizonMode.Horizon_FreeAngle:
                            MyGame.m.fireBehavieManager.Fire(fireBehavie, fireCore.position, AngleTool.dir2DtoAngleZFlip(bulletFireDir), (int)args[1], args[2], args[3], args[4], false, isFaceRight, this);
                            break;
                        case FreezeHorizonMode.Horizon_FreeAngleNoFlip:
                            MyGame.m.fireBehavieManager.Fire(fireBehavie, fireCore.position, AngleTool.dir2DtoAngleZFlip(bulletFireDir), (int)args[1], args[2], args[3], args[4], false, false, this);
                            break;
                        case FreezeHorizonMode.Horizon_FreezeButFreeAngle:
                            MyGame.m.fireBehavieManager.Fire(fireBehavie, fireCore.position, AngleTool.dir2DtoAngleZFlip(bulletFireDir), (int)args[1], args[2], args[3], args[4], true, isFaceRight, this);
                            break;
                    }
                    break;
                default:
                    break;
            }
        }
    }
    /// <summary>
    /// Overrides MonsterBase.Dead without calling it, so Sleep deactivates the object rather than
    /// destroying it, and it can return via Reborn and Init.
    /// </summary>
    public override void Dead()
    {
        StopLoopSound();
        SwitchAttackCollision(false);
        if (bomberMinionBehavie != null)
        {
            bomberMinionBehavie.Dead();
        }
        autoFireFeqBlockSet = false;
        isDead = true;
        Sleep();
    }

    public void Killed()
    {
        Debug.Log("動畫速度:" + anim.speed);
        anim.speed = 1f;
        SwitchAttackCollision(false);
        isKilled = true;
        // isKillByAnim plays the dead animation, whose Dead state makes the base Update call Dead.
        // Otherwise GoToEnd flashes white and calls Dead after a short wait.
        if (data.enityData.isKillByAnim)
        {
            anim.SetTrigger(MyHash.t_dead);
        }
        else
        {
            // 內部計時死亡
            StartCoroutine(GoToEnd());
        }
    }
    /// <summary>
    /// 外部call
    /// </summary>
    public void CallTipParticleSystemPlay()
    {
        callTipParticleSystem.Play();
    }
    IEnumerator GoToEnd()
    {
        // The next Init undoes this swap through originMat.
        sprite.material = MyGame.m.resDataBase.commonBossMatWhite;
        yield return MyHash.waitMiniSce;
        Dead();
    }

    public override void DashKillCustom()
    {
        if (anim != null)
        {
            anim.speed = 1f;
        }
        SwitchAttackCollision(false);
        // isDead is set before Killed, so an OnFire reached in between does nothing.
        isDead = true;
        Killed();
        base.DashKillCustom();
    }
    /// <summary>
    /// 翻轉 True 朝右
    /// </summary>
    /// <param name="b"></param>
    public void Flip(bool b)
    {
        // Facing right mirrors the sprite with x scale -1, sets each particle renderer's x flip
        // and uses pivot1 as the pivot x; facing left undoes the mirror and uses pivot0. Without
        // spriteObj nothing changes, isFaceRight included.
        if (spriteObj != null)
        {
            if (b)
            {
                isFaceRight = true;
                foreach (var renderer in particleSystemRenderers)
                {
                    renderer.flip = new Vector3(1f, 0, 0);
                    renderer.pivot = new Vector3(pivot1, renderer.pivot.y, renderer.pivot.z);
                }

                spriteObj.localScale = new Vector3(-1f, 1, 1);
            }
            else
            {
                isFaceRight = false;
                foreach (var renderer in particleSystemRenderers)
                {
                    renderer.flip = new Vector3(0f, 0, 0);
                    renderer.pivot = new Vector3(pivot0, renderer.pivot.y, renderer.pivot.z);
                }
                spriteObj.localScale = new Vector3(1, 1, 1);
            }
        }
    }

    /// <summary>
    /// 可以由外部設定時間如果有的話
    /// </summary>
    public void SetAutoFireTimeByScript(float autoFireFeq)
    {
        // Marks the value so the next Init keeps it instead of the asset's; the mark clears after
        // the next auto shot or on Dead.
        this.autoFireFeq = autoFireFeq;
        autoFireFeqBlockSet = true;
        Debug.Log("設定:" + autoFireFeq);
    }

}
