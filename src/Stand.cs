/*
 * Runs the player's snake head in battle and story play. Each frame it reads input, turns the head
 * toward the newest held arrow and moves it at a grid step rate, while a list of StandFollow
 * segments replays the head's recorded steps as its tail. Eating energy adds tail segments.
 * Holding the stay button enters scan mode, which hides the tail and, with a boss present, spends
 * data segments one at a time as missiles fired at the boss heart. Dashes spend a recharging
 * stack, and hits pass through a short dodge window before they cost hp or segments. A tail at the
 * fever threshold raises the fever level, and ResetItem copies the equipment flags and suit type
 * that Reborn and most other methods read.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using Sirenix.OdinInspector;
using System.Linq;
using System;

public class Stand : SnakeEnity
{
    /// <summary>
    /// Equipment source for nearly every bonus read here, fetched from the same GameObject in
    /// Start.
    /// </summary>
    [HideInInspector] public EquipmentProcess e;
    /// <summary>
    /// Suit chosen by the equip bag in ResetItem. It selects the fever threshold and data cap in
    /// DataLimitConditionBySuitEquip, and TypeC also adds 10 max hp in Reborn.
    /// </summary>
    private SuitType resultSuitType;
    /// <summary>
    /// Set by DashBossAttack. While it is set, the next dash stack takes twice as long to refill
    /// and the combo UI turns red; Update clears it when that stack arrives.
    /// </summary>
    private bool isDashRecoverPunishment;
    [Header("通訊中特效")]
    public GameObject mEffectImHereCommunication;

    /// <summary>
    /// Tag names that the level loader uses to look up effects and entities to spawn, so each must
    /// match a tag the loader knows.
    /// </summary>
    private const string mEffectImHere = "mEffectImHere";
    private const string mEffectPlayerStart = "mEffectPlayerStart";
    private const string mEffectStandAccelerateActionLv1 = "mEffectStandAccelerateActionLv1";
    private const string standAccelerateBornEffect = "standAccelerateBornEffect";
    private const string mEffectStandDataBuffShoot = "mEffectStandDataBuffShoot";
    private const string mEffectStandFirstShootBoom = "mEffectStandFirstShootBoom";
    private const string mEffectHpRecover01 = "mEffectHpRecover01";
    private const string mEffectEquipBombBall = "mEffectEquipBombBall";
    private const string enityEquipBombBall = "enityEquipBombBall";
    private const string mEffectEquipPearlMilkTea = "mEffectEquipPearlMilkTea";
    private const string enityEquipPearlMilkTea = "enityEquipPearlMilkTea";
    private const string mEffectCreateManyData = "mEffectCreateManyData";
    private const string mEffectDash = "mEffectDash";
    private const string mEffectDashExtra = "mEffectDashExtra";
    private const string mEffectDashBright = "mEffectDashBright";
    private const string mEffectDashExtraBright = "mEffectDashExtraBright";
    private const string healMisslie = "healMisslie";
    private const string weaknessMisslie = "weaknessMisslie";
    private const string mEffectAnotherGift = "mEffectAnotherGift";
    private const string mEffectKeepingData = "mEffectKeepingData";
    private const string mEffectDashBattlePlus = "mEffectDashBattlePlus";
    private const string mEffectStrikeBoss = "mEffectStrikeBoss";
    private const string Missile = "Missile";
    private const string MissileDataBuff = "MissileDataBuff";
    private const string MissileBuster = "MissileBuster";
    private const string MissileFirstShoot = "MissileFirstShoot";
    private const string trackDataMissile = "trackDataMissile";
    private const string trackDataMissileForWhite = "trackDataMissileForWhite";
    private const string mEffectTrackDataMissileExplosion = "mEffectTrackDataMissileExplosion";
    private const string mEnergyPlayerCreate = "mEnergyPlayerCreate";
    private const string mEnergyPlayerCreateAuto = "mEnergyPlayerCreateAuto";
    private const string mEnergyPlayerCreateAddTime = "mEnergyPlayerCreateAddTime";
    private const string mEffectOneShotLine = "mEffectOneShotLine";
    private const string mEffectBreakExplosionEffect = "mEffectBreakExplosionEffect";
    private const string mEffectBreakExplosionSupportEffect = "mEffectBreakExplosionSupportEffect";
    private const string mEffectBreakingLine = "mEffectBreakingLine";
    private const string MissileHpRecover = "MissileHpRecover";
    private const string BulletKiller = "BulletKiller";
    private const string MissileHpRecoverBig = "MissileHpRecoverBig";
    private const string mEffectBoomKillerMini = "mEffectBoomKillerMini";
    private const string mEffectBoomKillerGold = "mEffectBoomKillerGold";
    private const string mEffectBoomKillerPlus = "mEffectBoomKillerPlus";
    private const string mEffectBoomKiller = "mEffectBoomKiller";
    private const string standTeleplotEffect = "standTeleplotEffect";
    private const string mEffectHpRecoverExplosion = "mEffectHpRecoverExplosion";
    private const string mEffectEquipCreInvincible = "mEffectEquipCreInvincible";

    /// <summary>
    /// Live balls from the bomb-ball skill. While the list is non-empty a second ball can't be
    /// cast, and ClearAllBombBall fires and empties it.
    /// </summary>
    private List<BombBall> bombBalls = new List<BombBall>();
    /// <summary>
    /// Marker effects attached by TriggerImHereEffect to the head and the first two segments.
    /// Update cancels them once imHereEffectTime has elapsed.
    /// </summary>
    private List<Effect> mEffectImHeres = new List<Effect>();
    private float stunTime = 1;
    private float stayMoveSpeedAddRatio = 1;
    /// <summary>
    /// Active segments in follow order; LossPart always removes from the end of this list. With
    /// ontologyLengthBase 3, the first two entries are body and the rest are data.
    /// </summary>
    private List<StandFollow> standFollowsList = new List<StandFollow>();
    /// <summary>
    /// Every segment ever instantiated. LossPart kills segments but leaves them here, and
    /// GetPartPoint reuses a dead one before it creates another.
    /// </summary>
    private List<StandFollow> standFollowsPool = new List<StandFollow>();

    [Header("磁力特效")]
    [SerializeField] GameObject effectMagneticRange;
    [Header("磁力特效_進階")]
    [SerializeField] GameObject effectMagneticRangePlus;
    [Header("磁力特效(觸發)")]
    [SerializeField] ParticleSystem effectMagneticRangeTriiger;
    [Header("加速特效(一般)")]
    [SerializeField] GameObject effectSpeedRush;
    [Header("加速特效(裝備)")]
    [SerializeField] GameObject effectSpeedEquipRush;
    [Header("不可衝刺的BUFF")]
    [SerializeField] GameObject effectCantDoAction;
    [Header("不可解析的BUFF")]
    [SerializeField] GameObject effectCantStay;
    [Header("移動相反的BUFF")]
    [SerializeField] GameObject effectInverseMove;
    [Header("首次集氣特效(裝備)")]
    [SerializeField] GameObject effectStandFirstShoot;
    /// <summary>
    /// Charges of the first aid kit, filled to skillItemNumMax by ResetItem and spent one per
    /// successful heal.
    /// </summary>
    [HideInInspector] public int equipFirstAidKitAmount = 0;
    [HideInInspector] public bool haveEquipItemAbsorb;
    [HideInInspector] public bool haveEquipSupportAttack;
    [HideInInspector] public bool haveEquipMagneticRange;
    [HideInInspector] public bool haveEquipPerfectAttack;
    [HideInInspector] public bool haveEquipBoom;
    [HideInInspector] public int equipBoomAmount;
    [HideInInspector] public bool haveEquipStrikeEnergy;
    [HideInInspector] public bool haveEquipRunSpeed;
    [HideInInspector] public bool haveEquipGold;
    [HideInInspector] public bool haveEquipFirstShoot;
    [HideInInspector] public bool haveEquipGraze;
    [HideInInspector] public bool haveEquipPurpleKiller;
    [HideInInspector] public bool haveEquipPearlMilkTea;
    [HideInInspector] public bool haveEquipCreStrikeBoss;
    /// <summary>
    /// Recomputed on each dash that isn't a one-shot while a boss exists, as 6% of the boss's
    /// hp-to-stable-hp gap rounded: a gap of 100 gives 6. DashBossAttack adds it to its base of 18.
    /// </summary>
    [HideInInspector] int equipCreStrikeBossTempBonusDamage = 0;
    [HideInInspector] public bool haveEquipCreReduceDashColddown;
    [HideInInspector] public bool haveEquipCreKeepingData;
    /// <summary>
    /// Data segments beyond the two body segments that a hit must leave in place when the
    /// keeping-data equipment is owned.
    /// </summary>
    int equipCreKeepingDataNum = 0;
    [HideInInspector] public bool haveEquipCrossSide;
    [HideInInspector] public bool haveEquipCreStayModeSpeeUp;
    [HideInInspector] public bool haveEquipCreStealHeal;
    [HideInInspector] public bool haveEquipCreInvincible;
    int equipCreInvincibleAmount = 0;
    [HideInInspector] public bool haveEquipCreProtectTail;
    [HideInInspector] public bool haveEquipCreExpendSkillCoda;
    [HideInInspector] public bool haveEquipCreAutoNearCreateData;
    [HideInInspector] public bool haveEquipCreCreateManyData;
    int equipCreCreateManyDataAmount = 0;
    [HideInInspector] public bool haveEquipCreItemSkillBuff;
    [HideInInspector] public bool haveEquipEatDataBonus;
    [HideInInspector] public bool haveEquipShootingAttatkUp;
    [HideInInspector] public bool haveEquipRecoverSkillNum;
    [HideInInspector] public bool haveEquipCreBombBall;
    int equipCreBombBallAmount = 0;
    [HideInInspector] public bool haveEquipCreRevivalInBattle;
    [HideInInspector] public bool canRevivalInBattle;
    [HideInInspector] public bool haveEquipCreCurseDamege;
    [HideInInspector] public bool haveEquipCreHealPosion;
    [HideInInspector] public bool haveEquipIgnoreBossShield;
    [HideInInspector] public bool haveEquipBlockScan;
    [HideInInspector] public bool haveEquipSpModeStrikeBoss;
    [HideInInspector] public bool haveEquipCreConditionRunSpeed;
    /// <summary>
    /// The heal potion is worth half of hpMax: all at once with the skill-buff equipment, otherwise
    /// one fifteenth of that half per tick of the buff.
    /// </summary>
    const float healPosionRatio = 0.5f;
    const float healPosionDuration = 15;
    [HideInInspector] public bool haveTypeD;
    /// <summary>
    /// TypeD adds 5 to each value passed through GetCounterBuffDamage; the curse equipment then
    /// multiplies by 1.15 during fever.
    /// </summary>
    const float typeDamageRate = 1.15f;
    const int typeDamageAdd = 5;

    int equipMainSkillItemAmount = 0;
    int recoverSkillNumCount = 0;
    bool isEquipRunSpeed = false;
    int magneticLevel = 0;
    BuffItem equipBoomBuff;
    BuffItem equipMagneticRangeBuff;
    BuffItem equipCreInvincibleBuff;
    BuffItem equipCreInvincibleLongBuff;
    BuffItem blueOutsideBlockBuff;
    BuffItem equipHealPosionBuff;
    BuffItem equipCreateManyData;
    bool isBuffEquipCreInvincibleHurtedCheck = false;
    const float equipCreAutoNearCreateDataTime = 5;
    float equipCreAutoNearCreateDataCount = 0;
    /// <summary>
    /// Every fourth consecutive pickup that happens while the boss allows energy creation launches
    /// one tracking data missile; CreateDataByEquip keeps the count.
    /// </summary>
    const int equipCreAutoNearCreateDataNumMax = 4;
    int equipCreAutoNearCreateDataNum = 0;
    /// <summary>
    /// imHereEffectTime of -1 means the markers stay until they are replaced or cancelled;
    /// otherwise Update counts imHereEffectCount up to it.
    /// </summary>
    float imHereEffectCount = 0;
    float imHereEffectTime = 0;
    /// <summary>
    /// Remaining seconds of a temporary pause started by StopAndWatchDrama with isTempStop; Update
    /// resumes play when it drops below zero.
    /// </summary>
    float stopAndWatchDramaCount = 0;
    bool isStopAndWatchDrama;
    public bool IsStopAndWatchDrama { get { return isStopAndWatchDrama; } }

    /// <summary>
    /// The setter clamps only from above, so damage can push hp to zero or below, and onHurt treats
    /// that as death.
    /// </summary>
    [HideInInspector] public float hp
    {
        get { return _hp; }
        set
        {
            _hp = value;
            if (_hp > hpMax)
                _hp = hpMax;
        }
    }
    float _hp;

    /// <summary>
    /// Set in Update when hp is 20 or less on difficulty below 2, and used to pick the smallest
    /// hurt-collider size.
    /// </summary>
    [HideInInspector] public bool isNearDeath;
    [HideInInspector] public bool isBossBlockDash;
    [HideInInspector] public bool isBlockStay;
    public bool isInverseMove;
    [HideInInspector] public float hpMax;
    [HideInInspector] public float hpRecover;
    /// <summary>
    /// The setter caps sp at spMax but lets it fall freely; CheckAndDoCost only subtracts what it
    /// has already checked is available.
    /// </summary>
    [HideInInspector] public float sp
    {
        get { return _sp; }
        set
        {
            _sp = value;
            if (_sp > spMax)
                _sp = spMax;
        }
    }
    float _sp;
    [HideInInspector] public float spMax;
    [HideInInspector] public float spRecover;
    /// <summary>
    /// Idle check for sp regeneration: lingering within 3 units of this anchor for more than 2 s
    /// stops regeneration until the head leaves the circle, which moves the anchor and restarts the
    /// count.
    /// </summary>
    Vector2 checkStayRecoverSpPos;
    const float checkStayRecoverSpRange = 3f;
    float checkStayRecoverSpCount;
    const float checkStayRecoverSpTime = 2;

    float[] stayEulerArray = new float[] { 0, 90, 180, -90 };
    /// <summary>
    /// Set to 0 when scan mode ends. Inside scan mode it rises 2.5 per second and snaps to 1 once
    /// above 0.5, about 0.2 s later; a white bullet touching the head while it is not 1 does no
    /// harm.
    /// </summary>
    [HideInInspector] public float bulletVirtualValue = 1;

    //硬控
    float stunCount = 0;
    /// <summary>
    /// Set by Stun. Update clears it once stunCount passes stunTime, and input and movement are
    /// skipped until then.
    /// </summary>
    bool isStun;
    /// <summary>
    /// Set on contact with a wall or a Block collider; it stops both input and movement. If it
    /// stays set for more than 0.5 s of otherwise unlocked play, Update clears it and, in story
    /// mode, returns the head to the last dash origin.
    /// </summary>
    public bool inBlockCollLockControl;
    private float inBlockCollStuckCount = 0;
    private const float inBlockCollStuckTime = 0.5f;
    /// <summary>
    /// Input locks: the move lock skips facing changes, and the command lock skips stay, item and
    /// dash handling; isAutoMove keeps the head walking with no arrow held.
    /// </summary>
    public bool isLockPlayerInputMove = false;
    public bool isLockPlayerInputCommand = false;
    public bool isAutoMove = true;


    /// <summary>
    /// Seconds per grid step. Speed is grid / moveStepTime units per second, so 0.055 with a grid
    /// of 1 is about 18.2 units per second, and a larger value is slower.
    /// </summary>
    [HideInInspector] public float moveStepTime;
    /// <summary>
    /// Step presets from Start: index 0 is the normal step and index 2 the fast step used by
    /// run-speed and the boosted invincibility skill.
    /// </summary>
    [HideInInspector] public float[] moveStepSetting;

    /// <summary>
    /// Scan-mode speed in units per second along the stick, multiplied by stayMoveSpeedAddRatio and
    /// halved while an armed first shot is being charged.
    /// </summary>
    const float stayMoveSpeed = 3;

    [Header("提示正在藍色中")]
    [SerializeField] GameObject tipBlueObject;

    [SerializeField] StandFollow standFollowSample;

    /// <summary>
    /// Material set shared with the segments by index: 0 story normal, 1 battle normal, 2 gold
    /// fever, 3 death, 4 blue invincibility.
    /// </summary>
    public Material[] standMat;
    bool preSwitchMatOutlineState = false;
    int currentMatIndex;

    [HideInInspector] public string currentSpriteTag;

    /// <summary>
    /// Raised by each pickup and lowered by each removed segment, then clamped every Update to
    /// between ontologyLengthBase and 999.
    /// </summary>
    [HideInInspector] public int ontologyLength;
    int ontologyLengthMax = 999;
    /// <summary>
    /// Body size counting the head; Reborn sets it to 3, so data = segment count + 1 - 3.
    /// FilterLossNum never lets the body be lost.
    /// </summary>
    [HideInInspector] public int ontologyLengthBase;


    int readyTurnRed = 0;

    /// <summary>
    /// invincibleTime of -1 means no countdown: InvincibleUpdate leaves the flag on until
    /// InvincibleEnd or a timed trigger replaces it.
    /// </summary>
    [HideInInspector] public bool invincible = false;
    Enity lastHurtEnity;
    float invincibleCount = 0;
    float invincibleTime = 0;
    [HideInInspector] public bool ignoreEveryColl;

    /// <summary>
    /// Upper bound for the segment-count damage of AttackOneShot.
    /// </summary>
    float maxDamage = 9999;

    /// <summary>
    /// Once Blocked(false) sets this, SnakeMove stops writing the computed position, so the head
    /// and tail no longer move under their own control.
    /// </summary>
    bool isImpackBack;
    /// <summary>
    /// Knockback state: KnockedUpdate moves the head by knockedSpeed along knockedDir each fixed
    /// step and lowers the speed by 5 per second.
    /// </summary>
    bool isKnocked = false;
    Vector2 knockedDir;
    float knockedSpeed;
    [HideInInspector] public bool isLockMoveControll = false;
    /// <summary>
    /// Colours and alphas of the two line ends of the dash line; DashEffectUpdate fades the alphas
    /// and writes them back into the colours.
    /// </summary>
    Color[] lineColor = new Color[2];
    float[] lineAlpha = new float[2];
    LineRenderer lineRenderer;
    [HideInInspector] public bool isDash;
    /// <summary>
    /// Buffers a dash pressed during a dash. The next unlocked frame retries it, and any fresh
    /// arrow press drops it.
    /// </summary>
    [HideInInspector] bool nextAutoDash;
    /// <summary>
    /// Set when GetOverWallDashPos finds a clear landing spot past a wall. While it is set, walls
    /// and Block colliders neither knock back nor stop the dash.
    /// </summary>
    bool isSuperDash;
    /// <summary>
    /// isTryDodge marks the 0.05 s window between CheckHurt and the damage. Dashing or casting the
    /// invincibility or boom skill inside it sets isDodgeSuccess and cancels the hit.
    /// </summary>
    bool isTryDodge;
    bool isDodgeSuccess;
    float dodgeTime = 0.1f;
    float dodgeCount = 0;
    /// <summary>
    /// Dash travel speed in units per second, multiplied by dashSpeedAdjust, which lies between 1
    /// and 2.
    /// </summary>
    float dashSpeed = 75;
    float dashSpeedAdjust = 1;
    Vector2 dashDir;
    Vector2 dashTargetPos;
    Vector2 preControlMoveDirection;
    Vector2 controlMoveDirection;
    Vector2 lastDashTeleplot;
    /// <summary>
    /// Held arrow keys in press order, up to 4. The newest sets the facing, and releasing a key
    /// removes it so an older held key takes over.
    /// </summary>
    LimitList<BtnKey> arrowKeyLimitList = new LimitList<BtnKey>(4);
    /// <summary>
    /// Dash refuses while this is 0 or more; each dash sets it to dashColdDownTime, and DashUpdate
    /// counts it down every fixed step.
    /// </summary>
    float dashColdDownCount;
    float dashColdDownTime;

    [HideInInspector] public int dashStackMax = 1;

    /// <summary>
    /// The setter clamps at dashStackMax, so adding to a full stack has no effect on the count.
    /// </summary>
    [HideInInspector] public int dashStack
    {
        get { return _dashStack; }
        set
        {
            _dashStack = value;
            if (_dashStack > dashStackMax)
                _dashStack = dashStackMax;
        }
    }
    int _dashStack;
    float dashStackCount;
    float dashStackTime;
    /// <summary>
    /// Refill times: the first stack when empty and each further one, before the punishment and
    /// equipment multipliers applied in Update.
    /// </summary>
    float dashStackTimeFirst = 3.3f;
    float dashStackTimePlural = 3.3f;

    [HideInInspector] public float dashEnergyValueMax = 100;
    float dashTipColdDown = 0;
    bool isDeadPerforme = false;

    [SerializeField]
    [Header("dash粒子特效")]
    ParticleSystem dashParticleSystem;
    [SerializeField]
    LineRenderer tipNearLineRenderer;

    /// <summary>
    /// Upload seconds per missile, indexed by closeToAttackLevel, which rises after each shot and
    /// holds at the last entry. The fever set shortens to 0, so late fever shots come every fixed
    /// step while data lasts.
    /// </summary>
    public readonly float[] closeToAttackTimeSet = new float[] { 0.75f, 0.75f };
    public readonly float[] closeToAttackTimeSetPlus = new float[] { 0.75f, 0.75f };
    public readonly float[] closeToAttackTimeFerverSet = new float[] { 0.3f, 0.3f, 0.2f, 0.2f, 0.2f, 0.1f, 0.1f, 0.1f, 0.1f, 0.0f };
    /// <summary>
    /// Extra missile damage by shot number within one hold: combo 0 adds nothing, combo 4 adds 16,
    /// and combo 5 onward adds 20. The TypeA table is added on top when haveEquipShootingAttatkUp
    /// is set.
    /// </summary>
    public readonly int[] shootingComboDamageBonus = new int[] { 0, 4, 8, 12, 16, 20, 20,20,20,20 };
    public readonly int[] shootingTypeABonus = new int[] {0, 10, 10,10, 20,20, 30,30,30 ,30};

    /// <summary>
    /// Scan-mode upload state: uploadLevel is the fever level captured on entry, closeToAttackCount
    /// fills toward closeToAttackTime, and currentCloseAttackTimeSet is the interval table in use.
    /// </summary>
    int uploadLevel = 1;
    float closeToAttackCount = 0;
    float closeToAttackTime;
    int closeToAttackLevel;
    int shootingComboCount;
    float[] currentCloseAttackTimeSet;

    float snakeCrossMoveAngle;

    int preTailDataNum;

    [SerializeField]
    [Header("與Get有關的互動")]
    ColliderListener pointColl;
    [SerializeField]
    [Header("與Hurt有關的互動")]
    ColliderListener hurtColl;
    /// <summary>
    /// Radius of hurtColl: 0.25 normally and 0.175 in scan mode. The near-death size of 0.05 takes
    /// priority over both.
    /// </summary>
    const float origiHurtCollSize = 0.25f;
    const float nearDeathHurtCollSize = 0.05f;
    const float scanHurtCollSize = 0.175f;
    [SerializeField]
    [Header("與實體碰撞(非Trigger)有關的互動")]
    ColliderListener blockColl;
    [SerializeField]
    [Header("擦彈功能")]
    ColliderListener absorbColl;
    [SerializeField]
    ParticleSystem absorbParticle;

    Enity touchEnt;

    /// <summary>
    /// Item tags for the skill tip, filled by Reborn in equipped order; ClickItemSkill only casts
    /// slot 0.
    /// </summary>
    string[] itmeTagNames = new string[4];
    /// <summary>
    /// Charge cap per skill item: 1, or 1 plus the expansion bonus once ResetItem sees that
    /// equipment.
    /// </summary>
    int skillItemNumMax = 1;

    [HideInInspector] public bool isHide = false;
    [HideInInspector] public StandStory standStory;
    [HideInInspector] BuffManager buffManager;
    /// <summary>
    /// Count of data segments. A fresh Reborn gives two segments and 0 data, and five segments with
    /// base 3 give 3.
    /// </summary>
    public int tailDataNum { get { return standFollowsList.Count + 1 - ontologyLengthBase; } }

    /// <summary>
    /// Scan-mode flags: isFirstShoot marks an armed first missile, and isPressMainStay means the
    /// main stay button, not an item button, is held.
    /// </summary>
    float stayCount = 0;
    bool isScanMode;
    bool isFirstShoot;
    bool isPressMainStay;

    [Header("滯留特效")]
    public PointAround scanModeEffect;
    [Header("第五章用的燈")]
    public GameObject Zone05standardPlayerPointLight;
    [Header("第三章用的燈")]
    public GameObject Zone03standardPlayerPointLight;
    [Header("不吃旋轉的同步座標位置")]
    public Transform standVirtualAxis;

    [Header("導航功能與特效")]
    [SerializeField]
    public UIGuide uiGuide;
    /// <summary>
    /// Turns on the UI guide handling in Update, which shows the guide only in story-mode scan mode
    /// while control is free.
    /// </summary>
    [HideInInspector] public bool isCanUIGuideMode=false;
    /// <summary>
    /// Energy currently highlighted while the special button is held; it is unfocused when the
    /// button is released.
    /// </summary>
    Energy currentFocusEnergy;
    /// <summary>
    /// While true, releasing the stay buttons does not leave scan mode.
    /// </summary>
    bool isInShielderCircle;
    /// <summary>
    /// Keeps scan mode entered regardless of buttons; StopAndWatchDrama sets it on pause and clears
    /// it on resume.
    /// </summary>
    [HideInInspector] public bool isForceScanMode;
    float getEnergyComboCount;
    /// <summary>
    /// isFever becomes true only after a level rise in TriggerFeverNew. ferverLevel holds the last
    /// level passed in, which Update keeps at 0 or 2.
    /// </summary>
    bool isFever = false;
    int ferverLevel;
    float feverColddownCount = 0;
    float feverColddownTime;
    private bool isSpecial;
    /// <summary>
    /// Accumulates unscaled fixed time across FindNearSafePos calls. Under 0.05 s a short backstep
    /// is tried, after that a ring of points; any success resets it.
    /// </summary>
    float forceEscape = 0;
    float trappedTimes = 0;
    int tutorialKncokWallTimes = 0;
    Vector2 scanModeMoveDir;
    bool stopAndWatchDrama;

    /// <summary>
    /// Counts the segments by iteration and subtracts the body the same way as tailDataNum, so the
    /// two always agree.
    /// </summary>
    public int energyRedNum
    {
        get
        {
            int count = 0;
            foreach (var v in standFollowsList)
            {
                count++;
            }
            return count + 1 - ontologyLengthBase;
        }
    }

    /// <summary>
    /// Tip anchors one unit below and two units above the head.
    /// </summary>
    Vector2 tipPosBot
    {
        get
        {
            return (Vector2)transform.position + new Vector2(0, -1);
        }
    }

    Vector2 tipPosTop
    {
        get
        {
            return (Vector2)transform.position + new Vector2(0, 2);
        }
    }

    /// <summary>
    /// Set when scan mode is entered with the main stay held at fever level 2, alongside the
    /// full-attack tip.
    /// </summary>
    [HideInInspector] public bool isFullShoot;

    [HideInInspector] public float dashEnergyValue
    {
        get { return _dashEnergyValue; }
        // Clamps to between 0 and dashEnergyValueMax before storing, so 120 stores 100 and -5
        // stores 0.
        set
        {
            if (value > dashEnergyValueMax)
            {
                value = dashEnergyValueMax;
            }
            else if (value <= 0)
            {
                value = 0;
            }
            _dashEnergyValue = value;
        }
    }
    float _dashEnergyValue;
    /// <summary>
    /// FixedUpdate compares against this; a move of 0.01 or less counts as standing still, which is
    /// what lets blue bullets pass harmlessly in scan mode.
    /// </summary>
    Vector2 prePos;
    public bool isStayOnSamePos;
    /// <summary>
    /// Downward pull in units per second, added to the step in SnakeMove; SetGravity also starts or
    /// stops the loop sound.
    /// </summary>
    [HideInInspector] public float gravityPower = 0;
    [HideInInspector] public bool isGravity = false;

    [HideInInspector] public SceneTeleplot currentSceneTeleplot;
    /// <summary>
    /// When set, a hit that gets past invincibility and story mode in onHurt calls it with true and
    /// stops before any damage.
    /// </summary>
    public Action<bool> onHurtWhenFeProtect;
    /// <summary>
    /// Called instead of damage when a head hit would take hp to conditionHpValue or below. While
    /// it is registered, hits are not counted in hurtedCount.
    /// </summary>
    Action onHurtWhenCondition;
    float conditionHpValue;
    [HideInInspector] public bool isFinalBossReduceHeal;

    [Header("衝刺方向提示")]
    public PointCircleDir pointCircleDir;
    protected override void Start()
    {
        // standStory, buffManager and the skill buffs are built here, so IsInvincibleBuffActive,
        // which Update calls every frame, needs Start to have run first.
        standStory = GetComponent<StandStory>();
        standStory.Init(this);
        buffManager = GetComponent<BuffManager>();
        equipBoomBuff = new BuffItem("equipBoomBuff", 0.5f, null, 1, null, false);
        equipCreateManyData = new BuffItem("equipCreateManyData", 1f, null, 1, null, false);
        // Lasts 7 s after a successful item cast; when it ends, magneticLevel returns to 0.
        equipMagneticRangeBuff = new BuffItem("equipMagneticRangeBuff", 7f, () => { magneticLevel = 0; }, 1, null, false);
        equipCreInvincibleBuff = new BuffItem("equipCreInvincibleBuff", 1.5f, EquipCreInvincibleBuffEnd, 1, null, false);
        equipCreInvincibleLongBuff = new BuffItem("equipCreInvincibleBuff", 2.5f, EquipCreInvincibleBuffEnd, 1, null, false);
        // After a wrap-around teleport, wrapping is blocked for 13 s and the edge knocks the head
        // back instead.
        blueOutsideBlockBuff = new BuffItem("blueOutsideBlockBuff", 13f, BlueOutsideBlockBuffEnd, 1, null, false);
        // The timed heal potion; each tick runs SkillEquipCreHealPosionBuff, and a hit with
        // positive damage cancels it in onHurt.
        equipHealPosionBuff = new BuffItem("equipHealPosionBuff", healPosionDuration, null, 1, SkillEquipCreHealPosionBuff,true);
        e = GetComponent<EquipmentProcess>();
        lineRenderer = GetComponent<LineRenderer>();

        // Turns dash particle emission on and switches it off again after the coroutine's
        // zero-length wait, so it starts off.
        StartCoroutine(SwitchDashParticleSystem(0));

        dashEnergyValue = dashEnergyValueMax;
        spriteRenderer = GetComponentInChildren<SpriteRenderer>();
        originColor = spriteRenderer.color;
        // Routes the collider callbacks to the handlers below; blockColl gets no callback here.
        pointColl.onTriggerStay = onPointCollTriggerStay;
        hurtColl.onTriggerEnter = onHurtCollTriggerEnter;
        hurtColl.onTriggerStay = onHurtCollTriggerStay;
        hurtColl.onTriggerExit = onHurtCollTriggerExit;
        absorbColl.onTriggerStay = onAbsorbCollTriggerStay;
        hurtColl.SetCircleSize(origiHurtCollSize);

        // Normal, middle and fast seconds per step; SwitchSpeed reads indices 0 and 2.
        moveStepSetting = new float[] { 0.055f, 0.055f, 0.035f};
        base.Start();
    }
    //切換場景不會LOAD的東西的重製方式
    public void ExceptionRefreshDashEquipment()
    {
        // The scan-speed ratio is floored at 1, so equipment values of 0 or 0.8 leave scan
        // movement at base speed.
        dashStackMax = 1 + e.equipDashSupplementAdd;
        stayMoveSpeedAddRatio = e.equipCreStayModeSpeeUp;
        if (stayMoveSpeedAddRatio <= 1)
        {
            stayMoveSpeedAddRatio = 1;
        }
        haveEquipPurpleKiller = e.equipPurpleKiller > 0;
    }
    /// <summary>
    /// Resets the player to a fresh life: hp from base plus equipment, tail trimmed to the body,
    /// speed, materials and effects cleared. In battle it also moves to the level's spawn, grants
    /// 2.5 s of invincibility, fills the skill tip and pauses control for 2 s.
    /// </summary>
    public void Reborn(bool isBattle = false)
    {
        isFinalBossReduceHeal = false;
        onHurtWhenFeProtect = null;
        onHurtWhenCondition = null;
        MyGame.m.stand.isLockPlayerInputMove = false;
        MyGame.m.stand.isLockPlayerInputCommand = false;
        SoundManager.m.StopAllLoopAudio();
        tipBlueObject.SetActive(false);
        isDeadPerforme = false;
        // TypeC adds 10 max hp, and steal-heal then scales the total by 0.75: base 100 with no
        // bonus becomes 82.5 under TypeC.
        if (resultSuitType == SuitType.TypeC)
        {
            hpMax = baseHpMax + e.equipHpMaxAdd + 10;
        }
        else
        {
            hpMax = baseHpMax + e.equipHpMaxAdd;
        }
        if (haveEquipCreStealHeal)
        {
            hpMax = hpMax * 0.75f;
        }
        hpRecover = baseHpRecover + e.equipHpRecoverSpeed;
        // hp is set after hpMax, so the setter clamps against the new cap.
        hp = hpMax;
        dashStackMax = 1 + e.equipDashSupplementAdd;
        // In fast level mode, these level indices cap the dash stack at one regardless of
        // equipment.
        if (MyGame.m.toolLoadMusicLevel.GetIsFastLevelMode())
        {
            if (MyGame.m.currentLevelIndex == 14
            || MyGame.m.currentLevelIndex == 15
            || MyGame.m.currentLevelIndex == 13
            || MyGame.m.currentLevelIndex == 0
             || MyGame.m.currentLevelIndex == 19
            )
            {
                dashStackMax = 1;
            }
        }
        // Fever combo window: 4.65 s plus the equipment delay, refilled on every pickup.
        feverColddownTime = feverColddownTimeOrigin + e.equipFerverComboDelay;
        MyGame.m.uiCombo.VisualizeInit(dashStackMax);
        MyGame.m.stand.SwitchColl(true);
        
        isBossBlockDash = false;
        isForceScanMode = false;
        // The body is reset to 3 before LossAllPart(true), which keeps two segments because
        // FilterLossNum caps the loss at Count + 1 - ontologyLengthBase.
        ontologyLengthBase = 3;
        ontologyLength = 3;
        SetGravity(false, 0);
        //重置移動數據
        LossAllPart(true);
        //受傷等級清除
        MyGame.m.uiHurtLevelControl.Clear();
        if (isBattle)
        {
            // The head alone moves to the spawn; segments are not moved because the force flag is
            // false.
            Teleplot(MyGame.m.toolLoadMusicLevel.currentLevelAssetData.playerBornPos, false);
            transform.rotation = Quaternion.Euler(0, 0, 0);
            MyGame.m.stand.InvincibleTrigger(2.5f, true);
            //介面
            int itemIndex = 0;
            // Slots are cleared first so an earlier loadout leaves no stale tags. Only items that
            // are active and not hidden take a slot, and the in-battle revival takes the next free
            // one.
            for (int i = 0; i < itmeTagNames.Length; i++)
            {
                itmeTagNames[i] = string.Empty;
            }
            foreach (EquipmentItem v in MyGame.m.myEquipBag.currentEquipedItem)
            {
                if (!v.assetData.isNeedHide && v.assetData.isActive)
                {
                    itmeTagNames[itemIndex] = v.assetDataTagName;
                    itemIndex++;
                }
            }
            if (haveEquipCreRevivalInBattle)
            {
                itmeTagNames[itemIndex] = "equipCreRevivalInBattle";
            }
            MyGame.m.uiSkillTip.Show();
            MyGame.m.uiSkillTip.Init(itmeTagNames);
            MyGame.m.uiPlayerHp.Open();
        }
        else
        {
            MyGame.m.uiSkillTip.Close();
            MyGame.m.uiCombo.Show();
        }
        // Tops the list up to the two body segments, reusing pooled segments when any are dead.
        while (standFollowsList.Count < 2)
        {
            GetPartPoint(1, EnergyDataType.White, EnergyFollowBornEffect.None);
        }

        getEnergyComboCount = 0;
        isEquipRunSpeed = false;
        // Passing no fever level picks the normal step unless the conditional run-speed equipment
        // is active.
        SwitchSpeed();
        effectSpeedEquipRush.SetActive(false);
        effectSpeedRush.SetActive(false);
        SetIsFirstShoot(false);
        SwitchMatFilter(MatType.Commom);
        // Forced so the outline is switched off even if the cached state already says off.
        SwitchMatOutline(false,true);

        effectMagneticRange.SetActive(false);
        effectMagneticRangePlus.SetActive(false);
        magneticLevel = 0;

        ClearAllBombBall();
        isBuffEquipCreInvincibleHurtedCheck = false;

        //初始戰鬥模式 預設進去
        if (isBattle)
        {
            // Temporary 2 s pause with invincibility; Update resumes play when the count runs out.
            StopAndWatchDrama(true, true, 2, false);
        }
    }
    /// <summary>
    /// Copies equipment flags and charge counts from EquipmentProcess and the equip bag, and sets
    /// sp capacity and the suit bonuses. Charges of owned skill items start full at
    /// skillItemNumMax.
    /// </summary>
    public void ResetItem()
    {
        haveEquipItemAbsorb = true;
        haveEquipSupportAttack = e.equipSupportAttack > 0;
        haveEquipMagneticRange = e.equipMagneticRange > 0;
        haveEquipPerfectAttack = true;
        haveEquipGraze = e.equipGraze > 0;
        haveEquipPurpleKiller = e.equipPurpleKiller > 0;
        haveEquipGold = e.equipGold > 0;

        haveEquipStrikeEnergy = e.equipStrikeEnergy > 0;
        haveEquipRunSpeed = e.equipRunSpeed > 0;
        haveEquipCrossSide = e.equipCrossSide;
        haveEquipCreStrikeBoss = e.equipCreStrikeBoss;
            
        haveEquipCreItemSkillBuff = e.equipCreItemSkillBuff;
        haveEquipCreStealHeal = e.equipCreStealHeal;
        haveEquipCreCurseDamege = e.equipCreCurseDamege;
        haveEquipFirstShoot = e.equipFirstShoot > 0;
        haveEquipCreKeepingData = e.equipCreKeepingData > 0;
        if (haveEquipCreKeepingData)
        {
            equipCreKeepingDataNum = e.equipCreKeepingData;
        }
        haveEquipCreRevivalInBattle = e.equipCreRevivalInBattle;
        canRevivalInBattle = haveEquipCreRevivalInBattle;
        
        haveEquipCreExpendSkillCoda = e.equipCreExpendSkillCoda > 0;
        if (haveEquipCreExpendSkillCoda)
        {
            // With the expansion, each skill item holds 1 plus the bonus charges: a bonus of 2
            // gives 3.
            skillItemNumMax = 1 + e.equipCreExpendSkillCoda;
        }
        stayMoveSpeedAddRatio = e.equipCreStayModeSpeeUp;
        if (stayMoveSpeedAddRatio <= 1)
        {
            stayMoveSpeedAddRatio = 1;
        }
        //是否繼承肉鴿技能數量
        if (e.equipFirstAidKit > 0)
        {
            // The kit's charges are taken from the cap computed just above, so this runs after the
            // expansion check.
            equipFirstAidKitAmount = skillItemNumMax;
        }
        // The expansion also raises sp capacity to 1250 and regeneration to 2 per second;
        // otherwise they are 1000 and 1.2.
        if (haveEquipCreExpendSkillCoda)
        {
            spMax = 1250;
            spRecover = 2f;
        }
        else
        {
            spMax = 1000;
            spRecover = 1.2f;
        }
        // sp is refilled after spMax is set, so the setter clamps against the new capacity.
        sp = spMax;
        //珍奶技能名稱
        if (e.equipPearlMilkTea > 0)
        {
            haveEquipPearlMilkTea = true;
        }
        else
        {
            haveEquipPearlMilkTea = false;
        }
        haveEquipCreBombBall = e.equipCreBombBall;

        if (haveEquipCreBombBall)
        {
            equipCreBombBallAmount = skillItemNumMax;
        }
        haveEquipCreHealPosion = e.equipCreHealPosion;
        haveEquipIgnoreBossShield = e.equipIgnoreBossShield;
        haveEquipBlockScan = e.equipBlockScan;
        haveEquipCreConditionRunSpeed = e.equipCreConditionRunSpeed;
        haveEquipBoom = e.equipBoom > 0;

        if (haveEquipBoom)
        {
            equipBoomAmount = skillItemNumMax;
        }
        if (e.equipCreInvincible)
        {
            haveEquipCreInvincible = true;
            equipCreInvincibleAmount = skillItemNumMax;
        }
        if (e.equipCreCreateManyData)
        {
            haveEquipCreCreateManyData = true;
            equipCreCreateManyDataAmount = skillItemNumMax;
        }

        if (MyGame.m.myEquipBag.GetCurrentEquipByTagName("equipSpModeStrikeBoss") != null)
        {
            haveEquipSpModeStrikeBoss = true;
        }
        else
        {
            haveEquipSpModeStrikeBoss = false;
        }

        // These flags are cleared before the suit switch, so only the current suit's cases turn
        // any of them back on.
        haveEquipShootingAttatkUp = false;
        haveEquipEatDataBonus = false;
        haveEquipGold = false;
        haveEquipRecoverSkillNum = false;
        haveTypeD = false;
        haveEquipCreAutoNearCreateData = false;
        // TypeB gets the eat bonus and automatic data spawn, TypeC gets sp recovery on a one-shot,
        // TypeD gets the damage bonus, and TypeA adds nothing here.
        resultSuitType = MyGame.m.myEquipBag.GetCurretSuit();
        switch (resultSuitType)
        {
            case SuitType.TypeB:
                haveEquipEatDataBonus = true;
                haveEquipCreAutoNearCreateData = true;
                break;
            case SuitType.TypeC:
                haveEquipRecoverSkillNum = true;
                recoverSkillNumCount = 0;
                break;
            case SuitType.TypeA:
                break;
            case SuitType.TypeD:
                haveTypeD = true;
                break;
        }
    }

    /// <summary>
    /// Adds the same count to every skill item's charges and caps each at skillItemNumMax: 1 charge
    /// plus 3 under a cap of 2 gives 2. A negative count lowers them with no floor at zero.
    /// </summary>
    public void AddSkillEquipAmount(int addNum)
    {
        equipBoomAmount += addNum;
        equipCreInvincibleAmount += addNum;
        equipCreCreateManyDataAmount += addNum;
        equipCreBombBallAmount += addNum;

        if (equipBoomAmount > skillItemNumMax)
        {
            equipBoomAmount = skillItemNumMax;
        }
        if (equipCreInvincibleAmount > skillItemNumMax)
        {
            equipCreInvincibleAmount = skillItemNumMax;
        }
        if (equipCreCreateManyDataAmount > skillItemNumMax)
        {
            equipCreCreateManyDataAmount = skillItemNumMax;
        }
        if (equipCreBombBallAmount > skillItemNumMax)
        {
            equipCreBombBallAmount = skillItemNumMax;
        }
    }
    public void ClearSkillEquipAmount()
    {
        equipBoomAmount = 0;
        equipCreInvincibleAmount = 0;
        equipCreCreateManyDataAmount = 0;
        equipCreBombBallAmount = 0;
    }
    /// <summary>
    /// Per-frame player logic: status icons, near-death collider, timers, input and facing, fever
    /// level, hp regeneration, dash stack refill, sp regeneration and material filters. Nothing
    /// runs while hidden or while the game is stopped.
    /// </summary>
    protected override void Update()
    {
        if (isHide)
        {
            return;
        }
        if (MyGame.gameStop)
        {
            return;
        }
        if (isBossBlockDash)
        {
            effectCantDoAction.SetActive(true);
        }
        else
        {
            effectCantDoAction.SetActive(false);
        }
        if (isInverseMove)
        {
            effectInverseMove.SetActive(true);
        }
        else
        {
            effectInverseMove.SetActive(false);
        }
        if (isBlockStay)
        {
            effectCantStay.SetActive(true);
        }
        else
        {
            effectCantStay.SetActive(false);
        }

        
        if (MyGame.m.tutorial.bossTutorialPhase == Tutorial.BossTutorialPhase.tryFirstUpload)
        {
            if (tailDataNum == 0)
            {
                MyGame.m.tutorial.TriggerTask(Tutorial.BossTutorialPhase.tryFirstUpload, true);
            }
        }

        // Entering near death shrinks the hurt collider to 0.05. Leaving it restores the size for
        // the current mode, 0.175 in scan mode or 0.25 otherwise.
        if (!isNearDeath && hp <= 20)
        {
            if (MyGame.difficultyValue < 2)
            {
                isNearDeath = true;
                hurtColl.SetCircleSize(nearDeathHurtCollSize);
            }
        }
        else if (isNearDeath && hp > 20)
        {
            isNearDeath = false;
            if (isScanMode)
            {
                hurtColl.SetCircleSize(scanHurtCollSize);
            }
            else
            {
                hurtColl.SetCircleSize(origiHurtCollSize);
            }
        }

        // When a temporary pause runs out, StopAndWatchDrama(false, false) resumes play and leaves
        // isStopAndWatchDrama false.
        if (isStopAndWatchDrama)
        {
            stopAndWatchDramaCount -= Time.deltaTime;
            if (stopAndWatchDramaCount < 0)
            {
                isStopAndWatchDrama = true;
                stopAndWatchDramaCount = 0;
                StopAndWatchDrama(false, false);
            }
        }
        if (imHereEffectTime != -1)
        {
            imHereEffectCount += Time.deltaTime;
            if (imHereEffectCount > imHereEffectTime)
            {
                CancelImHereEffect();
            }
        }
        // Counts only while play isn't locked in another way, so a wall lock is undone after more
        // than 0.5 s of free play; the count resets whenever the lock clears.
        if (inBlockCollLockControl)
        {
            if (inBlockCollStuckCount > inBlockCollStuckTime)
            {
                inBlockCollLockControl = false;
                inBlockCollStuckCount = 0;
                Debug.LogError("出現卡Dash了，補救措施執行解決");
                if (MyGame.m.isStoryMode)
                {
                    MyGame.m.stand.TeleplotLastDashPoint();
                }
            }
            else
            {
                if (!MyGame.m.stand.stopAndWatchDrama
                    && !MyGame.m.stand.isLockMoveControll
                    && !isHide)
                {
                    inBlockCollStuckCount += Time.deltaTime;
                }
            }
        }
        else
        {
            inBlockCollStuckCount = 0;
        }
        InvincibleUpdate();
        if (ontologyLength > ontologyLengthMax)
        {
            ontologyLength = ontologyLengthMax;
        }
        if (ontologyLength < ontologyLengthBase)
        {
            ontologyLength = ontologyLengthBase;
        }

        // Input runs before facing, so a dash with no direction held uses the facing from the
        // previous frame.
        SnakeBattleControll();
        SnakeMoveControll();
        // Reaching the fever threshold sets level 2, and dropping below it while raised sets 0.
        // TriggerFeverNew ignores repeats, so the level-up effects fire once per crossing.
        if (tailDataNum >= DataLimitConditionBySuitEquip(true))
        {
            TriggerFeverNew(2);
        }
        else if (ferverLevel > 0 && tailDataNum < DataLimitConditionBySuitEquip(true))
        {
            TriggerFeverNew(0);
        }
        // While invincible from anything other than the invincibility skill, the blink effect is
        // reapplied to the head and segments every frame.
        if (invincible)
        {
            if (!IsInvincibleBuffActive())
            {
                InvincibleEffect();
                foreach (var v in standFollowsList)
                {
                    v.InvincibleEffect();
                }
            }
        }
        DashEffectUpdate();

        // hpRecover is a fraction of hpMax per second: 0.01 with hpMax 100 regains 1 hp per
        // second.
        hp += Time.deltaTime * hpRecover * hpMax;
        ComboUpdate();
        MapCompassUpdate();

        // Points the focus line at the boss heart when a one-shot is in range (8) or the dash
        // assist would aim there; otherwise the line stays as SnakeBattleControll left it this
        // frame.
        if (MyGame.m.toolLoadMusicLevel.currentBossMain != null &&
            (MyGame.m.toolLoadMusicLevel.currentBossMain.CheckCanBeDashOneShot(transform.position, 8)))
        {
            SwitchFocusLine(true, MyGame.m.toolLoadMusicLevel.currentBossMain.heartPos);
        }
        else if (CheckCanAutoDashToBoss())
        {
            SwitchFocusLine(true, MyGame.m.toolLoadMusicLevel.currentBossMain.heartPos);
        }
        //DashStack&DashColdDown
        if (dashStack < dashStackMax)
        {
            if (dashStack == 0)
            {
                dashStackTime = dashStackTimeFirst;
            }
            else
            {
                dashStackTime = dashStackTimePlural;
            }
            if (isDashRecoverPunishment)
            {
                dashStackTime = dashStackTime * 2;
            }
            if (e.equipGoldReduceDashColddown != 1 && isFever)
            {
                dashStackTime *= e.equipGoldReduceDashColddown;
            }
            else
            {
                dashStackTime *= e.equipCreReduceDashColddown;
            }
            // The recharge rate scales by 1 plus the recovery speed bonus, so a bonus of 0.5 fills a
            // 3.3 s stack in 2.2 s.
            dashStackCount += Time.deltaTime * (1 + e.equipDashRecoverSpeed);

            // Passing the time adds one stack and clears the punishment; AddDashStack resets the
            // counter.
            if (dashStackCount > dashStackTime)
            {
                isDashRecoverPunishment = false;
                AddDashStack(false, transform.position);
            }
        }
        if (dashTipColdDown < 0)
        {
            dashTipColdDown = 0;
        }
        else
        {
            dashTipColdDown -= Time.deltaTime;
        }
        if (isDashRecoverPunishment)
        {
            MyGame.m.uiCombo.SetColor(Color.red);
        }
        else
        {
            MyGame.m.uiCombo.SetColor(Color.white);
        }
        // Fraction of the current refill shown on the combo bar, followed by the stack count.
        MyGame.m.uiCombo.UpdateValue(dashStackCount / dashStackTime);
        MyGame.m.uiCombo.SetText(dashStack.ToString());
        MyGame.m.uiCombo.RefreshVisualize(dashStack);
        if (isStun)
        {
            stunCount += Time.deltaTime;
            if (stunCount > stunTime)
            {
                isStun = false;
            }
        }
        //SpRecover
        bool recoverSpActive = false;
        // sp regenerates only while a boss with automatic energy is present and scan mode is off,
        // at spRecover per second, unless the head has lingered in one spot.
        if (MyGame.m.toolLoadMusicLevel.currentBossMain != null &&
            (MyGame.m.toolLoadMusicLevel.currentBossMain.CheckAutoEnergyActive() &&
            !isScanMode))
        {
            if (sp < spMax)
            {
                recoverSpActive = true;
            }
            if (Vector2.Distance(checkStayRecoverSpPos, transform.position) < checkStayRecoverSpRange)
            {
                if (checkStayRecoverSpCount > checkStayRecoverSpTime)
                {
                    recoverSpActive = false;
                }
                else
                {
                    checkStayRecoverSpCount += Time.deltaTime;
                }
            }
            else
            {
                checkStayRecoverSpCount = 0;
                checkStayRecoverSpPos = transform.position;
            }
            if (recoverSpActive == true)
            {
                sp += spRecover * Time.deltaTime;
            }
        }
        MyGame.m.uiPlayerHp.RecoverSpVisiable(recoverSpActive);

        // With the first-shoot equipment and exactly one data segment outside scan mode, the third
        // segment shows its blue marker. Otherwise the blue-all material is reverted unless the
        // invincibility skill is holding it.
        if (haveEquipFirstShoot && tailDataNum == 1 && !isScanMode)
        {
            SwitchMatFilter(MatType.Blue);
        }
        else if (!IsInvincibleBuffActive())
        {
            SwitchMatFilter(MatType.CancelBlue);
        }
        if (IsEquipCreConditionRunSpeedActive())
        {
            SwitchEquipRunSpeed(true);
        }
        else
        {
            SwitchEquipRunSpeed(false);
        }

        if (isCanUIGuideMode)
        {
            // The guide shows only in story mode during scan mode while movement control is free.
            if (isScanMode && !isLockMoveControll && MyGame.m.isStoryMode)
            {
                UIGuideActive(true);
            }
            else
            {
                UIGuideActive(false);
            }
        }
    }

    private bool IsEquipCreConditionRunSpeedActive()
    {
        // True only when the equipment is owned and at least 3 data segments are carried.
        if (!haveEquipCreConditionRunSpeed)
        {
            return false;
        }
        else
        {
            if (tailDataNum >= 3)
            {
                return true;
            }
        }
        return false;
    }

    private bool IsInvincibleBuffActive()
    {
        // True while either the short or the long invincibility-skill buff is running.
        if (equipCreInvincibleLongBuff.isActive || equipCreInvincibleBuff.isActive)
        {
            return true;
        }
        return false;
    }

    public void AddDashStack(bool activeEffect, Vector2 pos, bool allColdDownCancel = false, bool isNoResetDashStackCount = false)
    {
        // Adds one stack and, with activeEffect, shows a tip and may heal. At full stack the
        // setter clamps the count, so only the sound and the counter reset take effect.
        if (!isStopAndWatchDrama)
        {
            SoundManager.m.Play("battle_dashRestore",true);
        }
        // isNoResetDashStackCount keeps partial refill progress, but the counter is always reset
        // to 0 once the stack becomes full.
        if (!isNoResetDashStackCount)
        {
            dashStackCount = 0;
        }
        dashStack++;
        if (dashStack >= dashStackMax)
        {
            dashStackCount = 0;
        }
        if (activeEffect)
        {
            float recoverHpAdd = 0;
            // On level index 50 a regained stack fires one standard missile and heals 999 unless
            // isFinalBossReduceHeal is set; on other levels the purple-killer equipment heals 2.
            if (MyGame.m.currentLevelIndex == 50)
            {
                ShootSingleMissile(1, false, 0);
                if (!isFinalBossReduceHeal)
                {
                    recoverHpAdd += 999;
                }
                // Integer Range excludes its upper bound, so the tip key ends in 0, 1 or 2.
                int tipLangIndex = UnityEngine.Random.Range(0, 3);
                MyGame.m.uiMessageTip.CreateTipCustom(pos, MyGame.m.resDataBase.GetLanguageAssetData("langUI","uiTipDashFinalBattle0"+tipLangIndex.ToString(),isCanYellow:true), GameCommonColor.alphaColor, default);
            }
            else
            {
                MyGame.m.uiMessageTip.CreateTipCustom(pos, MyGame.m.resDataBase.GetLanguageAssetData("langUI", "uiTipDashRecover", true), GameCommonColor.alphaColor, default);
            }
            if (haveEquipPurpleKiller && MyGame.m.currentLevelIndex!=50)
            {
                recoverHpAdd += 2;
            }
            if (recoverHpAdd > 0)
            {
                Heal(recoverHpAdd);
            }
        }
        if (allColdDownCancel)
        {
            dashColdDownCount = 0;
        }
    }
    private void EquipCreInvincibleBuffEnd()
    {
        // When the invincibility skill ends, 0.5 s of plain invincibility follows without the
        // marker, and speed is recomputed so the skill's step override drops.
        isBuffEquipCreInvincibleHurtedCheck = false;
        InvincibleTrigger(0.5f, false);
        SwitchSpeed(ferverLevel);
    }
    private void ComboUpdate()
    {
        // The pickup combo resets once feverColddownCount, which is refilled on every pickup, runs
        // out.
        if (feverColddownCount <= 0)
        {
            getEnergyComboCount = 0;
            feverColddownCount = 0;
        }
        else
        {
            feverColddownCount -= Time.deltaTime;
        }
    }
    private void MapCompassUpdate()
    {
    }

    private void AutoCreateDataBySelfUpdate()
    {
    }
    public void ClearAllEffectVisible()
    {
        effectCantDoAction.SetActive(false);
        effectInverseMove.SetActive(false);
        effectCantStay.SetActive(false);
    }
    private void CreateDataByEquip(Vector2 bornPos)
    {
        // Counts pickups toward the automatic data spawn. The fourth consecutive pickup while
        // creation is allowed launches a tracking missile from the head to a random spot within 7
        // units, passed through the camera's FilterOutline; a pickup while creation is blocked
        // resets the count.
        if (haveEquipCreAutoNearCreateData)
        {
            if (MyGame.m.toolLoadMusicLevel.currentBossMain != null)
            {
                if (MyGame.m.toolLoadMusicLevel.currentBossMain.CheckEnergyCanCreate())
                {
                    equipCreAutoNearCreateDataNum++;
                    if (equipCreAutoNearCreateDataNum >= equipCreAutoNearCreateDataNumMax)
                    {
                        Vector2 spawnPos = AngleTool.GetRandomCircleInsideRadiusPos(7, transform.position);
                        spawnPos = MyGame.m.cameraFollow.FilterOutline(spawnPos, 0.9f);
                        EffectMissile missile = MyGame.m.toolLoadMusicLevel.CreateEnity(trackDataMissile, transform.position) as EffectMissile;
                        if (missile != null)
                        {
                            SoundManager.m.Play("battle_equipCreateDataByEquip", true);
                            missile.Init(spawnPos, 2, mEffectTrackDataMissileExplosion, mEnergyPlayerCreateAuto);
                        }
                        equipCreAutoNearCreateDataNum = 0;
                    }
                }
                else
                {
                    equipCreAutoNearCreateDataNum = 0;
                }
            }
        }
    }
    public bool GetIsScanMode()
    {
        return isScanMode;
    }
    private void ScanUpdate()
    {
        // Runs every fixed step in scan mode. It keeps the segments on the head and refreshes the
        // ring effect; while the main stay is held with a boss present and data carried, it fills
        // the upload timer and fires one missile per completed interval, spending one segment
        // each.
        if (isScanMode)
        {
            bulletVirtualValue += Time.deltaTime * 2.5f;
            if (bulletVirtualValue > 0.5f)
            {
                bulletVirtualValue = 1;
            }
            AllTailToZero(false);
            scanModeEffect.SetColorRule(ontologyLengthBase, energyRedNum);
            scanModeEffect.SetNum(tailDataNum + ontologyLengthBase);
            if (isPressMainStay)
            {
                MyGame.m.uiStandUploadProcess.Refresh(closeToAttackTime, closeToAttackCount, transform.position, tailDataNum, uploadLevel, hp);
                if (MyGame.m.toolLoadMusicLevel.currentBossMain != null)
                {
                    if (tailDataNum > 0)
                    {
                        // An armed first shot charges at half rate, and every other tail charges
                        // at uploadSpeedAdd per second: with a rate of 1 and a 0.75 s interval the
                        // first shot takes 1.5 s.
                        if (haveEquipFirstShoot && isFirstShoot)
                        {
                            closeToAttackCount += Time.deltaTime * 1 * e.uploadSpeedAdd * 0.5f;
                        }
                        else if (GetTailPartColorType() == EnergyDataType.Blue)
                        {
                            closeToAttackCount += Time.deltaTime * 1 * e.uploadSpeedAdd;
                        }
                        else
                        {
                            closeToAttackCount += Time.deltaTime * 1 * e.uploadSpeedAdd;
                        }
                        // The level rises before the missile is chosen, so the next interval comes
                        // from the following entry and holds at the last one.
                        if (closeToAttackCount > closeToAttackTime)
                        {

                            int missileNum = 1;
                            closeToAttackLevel++;
                            if (closeToAttackLevel >= currentCloseAttackTimeSet.Length)
                            {
                                closeToAttackLevel = currentCloseAttackTimeSet.Length - 1;
                            }
                            closeToAttackTime = currentCloseAttackTimeSet[closeToAttackLevel];
                            // uploadLevel 2, captured from fever on entry, fires a buster missile.
                            // Otherwise an armed first shot fires level 2 and disarms, and any
                            // other shot is standard.
                            if (uploadLevel == 2 && haveEquipPerfectAttack)
                            {
                                ShootSingleMissile(missileNum, false, 1, GetTailPartColorType() == EnergyDataType.Buff, shootingComboCount);
                            }
                            else
                            {
                                if (haveEquipFirstShoot && isFirstShoot)
                                {
                                    ShootSingleMissile(missileNum, false, 2, GetTailPartColorType() == EnergyDataType.Buff, shootingComboCount);
                                    SetIsFirstShoot(false);
                                }
                                else
                                {
                                    ShootSingleMissile(missileNum, false, 0, GetTailPartColorType() == EnergyDataType.Buff, shootingComboCount);
                                }
                            }
                            // The combo may reach the array length, one past the last index;
                            // ShootSingleMissile clamps it again before indexing.
                            shootingComboCount++;
                            if (shootingComboCount > shootingComboDamageBonus.Length)
                            {
                                shootingComboCount = shootingComboDamageBonus.Length;
                            }
                            anim.SetTrigger("t_attack");
                            // Each missile spends one data segment from the tail end; the flag
                            // doesn't change FilterLossNum, which keeps the body.
                            LossPart(missileNum, true);
                            closeToAttackCount = 0;

                        }
                    }
                    else
                    {
                        // With no data left, the upload timer, level and combo all restart from
                        // zero.
                        closeToAttackLevel = 0;
                        closeToAttackCount = 0;
                        shootingComboCount = 0;
                    }
                }
            }
        }
    }

    void FixedUpdate()
    {
        // Movement runs in fixed steps: knockback, dash travel, then the normal step, followed by
        // the stillness check and the scan upload. Nothing runs while hidden or while the game is
        // stopped.
        if (isHide)
        {
            return;
        }
        if (MyGame.gameStop)
        {
            return;
        }
        KnockedUpdate();
        DashUpdate();
        SnakeMove();
        // Moving more than 0.01 since the last stored position also hides the blue-bullet hint.
        if (Vector2.Distance(transform.position, prePos) > 0.01f)
        {
            isStayOnSamePos = false;
            prePos = transform.position;
            tipBlueObject.SetActive(false);
        }
        else
        {
            isStayOnSamePos = true;
        }
        // The virtual axis copies position but not rotation, so effects parented to it don't turn
        // with the head.
        standVirtualAxis.transform.position = transform.position;
        ScanUpdate();
        AutoCreateDataBySelfUpdate();
    }
    bool CheckNextIsRedData()
    {
        if (tailDataNum == energyRedNum)
        {
            return true;
        }
        else
        {
            return false;
        }
    }
    void SwitchFocusLine(bool b, Vector2 targetPos)
    {
        // Point 0 is the target and point 1 the head. Hiding sets alpha 0 and disables the
        // renderer.
        tipNearLineRenderer.startWidth = 0.5f;
        tipNearLineRenderer.endWidth = 0.5f;

        if (b)
        {
            tipNearLineRenderer.enabled = true;
            tipNearLineRenderer.SetPosition(1, transform.position);
            tipNearLineRenderer.SetPosition(0, targetPos);
            tipNearLineRenderer.startColor = new Color(1, 1, 1, 1);
            tipNearLineRenderer.endColor = new Color(1, 1, 1, 1);
        }
        else
        {
            tipNearLineRenderer.startColor = new Color(1, 1, 1, 0);
            tipNearLineRenderer.endColor = new Color(1, 1, 1, 0);
            tipNearLineRenderer.enabled = false;
        }
    }
    private void DashUpdate()
    {
        // The cooldown keeps counting down until it is below zero, which is the state Dash needs.
        if (dashColdDownCount >= 0)
        {
            dashColdDownCount -= Time.deltaTime;
        }

        if (isDash)
        {
            // Moves at dashSpeed times dashSpeedAdjust: a 5-unit dash at 75 units per second and a
            // factor of 1 takes about 0.067 s.
            transform.position = Vector2.MoveTowards(transform.position, dashTargetPos, Time.deltaTime * dashSpeed * dashSpeedAdjust);
            if (Vector2.Distance(transform.position, dashTargetPos) < 0.1f)
            {
                // Within 0.1 of the target the dash ends, and every segment is pulled onto the
                // head with the recorded paths cleared and resized.
                StopDash();
                AllTailToZero(true);
            }
        }
    }
    private void DashEffectUpdate()
    {
        // Fades both line ends by 2.5 alpha per second down to 0, so a line set at 1 and 0.5 is
        // gone after 0.4 s.
        for (int i = 0; i < lineAlpha.Length; i++)
        {
            lineAlpha[i] -= Time.deltaTime * 2.5f;
            if (lineAlpha[i] < 0)
            {
                lineAlpha[i] = 0;
            }
            lineColor[i].a = lineAlpha[i];
        }
        lineRenderer.startColor = lineColor[0];
        lineRenderer.endColor = lineColor[1];
    }

    /// <summary>
    /// Fires on stay. Each energy is pulled in once, since already-magnetised or
    /// scattering ones are skipped. While the invincibility skill is active nothing is attracted.
    /// </summary>
    private void onPointCollTriggerStay(Collider2D collision)
    {
        // Loading and ignore-all states come first, so no energy is pulled while either is set.
        if (MyGame.m.gamePhaseManeger.isSceneLoading)
        {
            return;
        }
        if (ignoreEveryColl)
        {
            return;
        }
        Enity enity = collision.GetComponentInParent<Enity>();
        if (enity == null)
        {
            return;
        }
        if (enity is Energy)
        {
            Energy energy = enity as Energy;
            if (energy.isScattering)
            {
                return;
            }
            if (IsInvincibleBuffActive())
            {
                return;
            }
            if (!energy.isMagneticForce)
            {
                if (haveEquipMagneticRange)
                {
                    // The burst plays only when pointColl is enlarged, that is, its size isn't the
                    // default of 1 that SwitchEquipMagneticRange sets when the magnet is off.
                    if (pointColl.GetCircleSize() != 1)
                    {
                        effectMagneticRangeTriiger.Play();
                    }
                }
                energy.TriggerMagneticForce(transform);
            }
        }
    }
    private void onHurtCollisionStay(Collider2D collision)
    {
        // Same wall handling as the wall branch of onHurtCollTriggerStay: knock back, lock
        // control, and relocate when boxed in.
        if (MyGame.m.gamePhaseManeger.isSceneLoading)
        {
            return;
        }
        if (ignoreEveryColl)
        {
            return;
        }

        if (collision.GetComponentInParent<Enity>() == null)
        {

            // Walls are colliders with no Enity on the 3DBuild layer. In scan mode the push is
            // opposite the movement direction; otherwise it points away from a spot beside the
            // wall's centre along the facing.
            if (collision.gameObject.layer == LayerMask.NameToLayer("3DBuild"))
            {

                if (isSuperDash)
                {
                    return;
                }
                if (isScanMode)
                {
                    Knocked(transform.position + (Vector3)scanModeMoveDir);
                }
                else
                {
                    Knocked(collision.bounds.center + transform.right);
                }
                inBlockCollLockControl = true;
                if (CheckWallSurrounded(transform.position))
                {
                    transform.position = FindNearSafePos(transform.position);
                }
            }
            return;
        }
    }
    private void onHurtCollTriggerStay(Collider2D collision)
    {
        // Handles ongoing contact. Walls and Block colliders push back and lock control until
        // exit; scene teleports, area buffs, outlines and the blue hint are handled by entity
        // type, then Block and Harmful contact are resolved by collider type.
        if (MyGame.m.gamePhaseManeger.isSceneLoading)
        {
            return;
        }
        if (ignoreEveryColl)
        {
            return;
        }
        Enity enity = collision.GetComponentInParent<Enity>();
        if (enity == null)
        {
            if (collision.gameObject.layer == LayerMask.NameToLayer("3DBuild"))
            {
                if (isSuperDash)
                {
                    return;
                }
                if (isScanMode)
                {
                    Knocked(transform.position + (Vector3)scanModeMoveDir);
                }
                else
                {
                    Knocked(collision.bounds.center + transform.right);
                }
                inBlockCollLockControl = true;
                if (CheckWallSurrounded(transform.position))
                {
                    transform.position = FindNearSafePos(transform.position);
                }
            }
        }
        else
        {
            bool isIgnoreHurt = false;
            switch (enity)
            {
                case SceneTeleplot sceneTeleplot:
                    if (invincible)
                    {
                        return;
                    }
                    // The teleport is skipped when invincible, hidden or not armed, or during a
                    // dash through a teleport that is virtual or doesn't block dashes.
                    if (isDash && sceneTeleplot.CheckVirtual() || isDash && !sceneTeleplot.CheckBlockDash() || isHide || !sceneTeleplot.CheckTriggerTelepotToNearPoint())
                    {
                        return;
                    }
                    currentSceneTeleplot = sceneTeleplot;
                    TriggerTelepotToNearPoint();
                    return;
                case AreaDominate areaDominate:
                    areaDominate.StayAreaBuff();
                    return;
                case BossBase:
                    if (enity.CheckColl(collision) == CollType.Virtual || enity.CheckColl(collision) == CollType.Hurted)
                    {
                        SwitchMatOutline(true);
                    }
                    break;
                // Only battle entities that declare an outline collider highlight, and only
                // through their virtual collider.
                case EnityInBattle { isHasOutlineColl: true } enityInBattle when enity.CheckColl(collision) == CollType.Virtual:
                    SwitchMatOutline(true);
                    break;
                // Shows the hint while a blue bullet overlaps a head that is standing still.
                case Bullet { isBlue: true } bullet when isStayOnSamePos:
                    tipBlueObject.SetActive(true);
                    break;
            }


            // Every entity not returned above falls through to this switch, bosses and bullets
            // included.
            switch (enity.CheckColl(collision))
            {
                case CollType.Block:
                    {
                        if (isSuperDash)
                        {
                            return;
                        }
                        if (isScanMode)
                        {
                            Knocked(transform.position + (Vector3)scanModeMoveDir);
                        }
                        else
                        {
                            Knocked(enity.transform.position + transform.right);
                        }
                        inBlockCollLockControl = true;
                        // If every probed direction is blocked, FindNearSafePos moves the head
                        // out.
                        if (CheckWallSurrounded(transform.position))
                        {
                            transform.position = FindNearSafePos(transform.position);
                        }
                        break;
                    }
                case CollType.Harmful:
                    if (!isIgnoreHurt)
                    {
                        // A dead entity does no harm, and bosses are passed to Hurt with the
                        // repeat flag off.
                        if (enity.isDead)
                        {
                            return;
                        }
                        if (enity is BossBase)
                        {
                            Hurt(enity, false);
                        }
                        else
                        {
                            Hurt(enity);
                        }

                    }
                    break;
            }
        }
    }
    private void onHurtCollTriggerExit(Collider2D collision)
    {
        // Undoes what stay and enter set: the wall lock, area buffs, scene triggers and outlines.
        if (MyGame.m.gamePhaseManeger.isSceneLoading)
        {
            return;
        }
        if (ignoreEveryColl)
        {
            return;
        }
        Enity enity = collision.GetComponentInParent<Enity>();
        if (enity == null)
        {
            if (collision.gameObject.layer == LayerMask.NameToLayer("3DBuild"))
            {
                inBlockCollLockControl = false;
            }
            return;
        }

        switch (enity)
        {
            case AreaDominate areaDominate:
                areaDominate.ExitAreaBuff();
                return;
            case SceneTriggerBase sceneTriggerBase:
                sceneTriggerBase.CancelTrigger();
                return;
            case BossBase:

                if (enity.CheckColl(collision) == CollType.Virtual || enity.CheckColl(collision) == CollType.Hurted)
                {
                    SwitchMatOutline(false);
                }

                return;
            case EnityInBattle enityInBattle:
                if (enityInBattle.isHasOutlineColl && enity.CheckColl(collision) == CollType.Virtual)
                {
                    SwitchMatOutline(false);
                }
                return;
            case Bullet bullet:
                // Leaving a blue bullet while standing still hides the hint and, with the
                // purple-killer equipment, sends an sp recovery missile worth 8.
                if (bullet.isBlue && isStayOnSamePos)
                {
                    tipBlueObject.SetActive(false);
                    if (haveEquipPurpleKiller)
                    {
                        CreateMissileRecoverSp(transform.position, 8);
                    }
                }
                return;
        }


        // Only types that didn't return above reach this Block release.
        switch (enity.CheckColl(collision))
        {
            case CollType.Block:
                inBlockCollLockControl = false;
                break;
        }
    }

    
    private void onHurtCollTriggerEnter(Collider2D collision)
    {
        // Handles first contact. Scene triggers fire, energy is eaten, bullets and bombers may be
        // dash-killed, boss contact is resolved by collider type, and any remaining harmful or
        // blocking contact ends in Hurt or a knock.
        if (MyGame.m.gamePhaseManeger.isSceneLoading)
        {
            return;
        }
        Enity enity = collision.GetComponentInParent<Enity>();
        if (isHide)
        {
            return;
        }
        if (ignoreEveryColl)
        {
            return;
        }
        // Any contact without an Enity knocks the head back, whatever its layer.
        if (enity == null)
        {
            if (isScanMode)
            {
                Knocked(transform.position + (Vector3)scanModeMoveDir);
            }
            else
            {
                Knocked(transform.position + transform.right);
            }
            return;
        }

        bool isIgnoreHurt = false;
        switch (enity)
        {
            case SceneEventTrigger sceneEventTrigger:
                // A scene event that accepts the trigger ends any dash and switches the story into
                // scan talk mode.
                if (sceneEventTrigger.Trigger())
                {
                    StopDash();
                    standStory.SwitchScanTalkMode(true);
                }
                return;
            case SceneTriggerBase sceneTriggerBase:
                sceneTriggerBase.Trigger();
                return;
            case SceneTriggerCamEffect sceneTriggerCamEffect:
                sceneTriggerCamEffect.Trigger();
                return;
            case SceneTriggerBlack sceneTriggerBlack:
                sceneTriggerBlack.Trigger();
                return;
            case BeatHit bulletDataPart:
                return;
            case global::Missile:
                return;
            case Energy energy:
                // Eating is blocked while the energy scatters or the invincibility skill runs. The
                // automatic-spawn count advances before the segment is added, and with
                // isIgnoreMetronomeMode each pickup also fires a missile.
                if (energy.isScattering)
                {
                    return;
                }
                if (IsInvincibleBuffActive())
                {
                    return;
                }
                CreateDataByEquip(transform.position);
                GetPartPoint(1, energy.dataType);
                SoundManager.m.Play("battle_eatData",true);
                energy.Dead();
                if (MyGame.m.isIgnoreMetronomeMode)
                {
                    ShootSingleMissile(1);
                }
                return;
            case Bomber bomber:
                // A dash kills the bomber through DashKill, then its collider type is still
                // checked in the final switch.
                if (isDash)
                {
                    bomber.DashKill();
                }
                break;
            case Bullet bullet:
                if (isHide)
                {
                    return;
                }
                if (isDash)
                {
                    bullet.DashKill();
                }
                CollType collType = bullet.CheckColl(collision);
                switch (collType)
                {
                    // A bullet touched while dashing is killed above when a dash can kill it
                    // (DashKill checks); its hurt area then does nothing more. A harmful bullet
                    // is destroyed on contact when not dashing, and damage is still checked below.
                    case CollType.Hurted when isDash:
                        return;
                    case CollType.Harmful when !isDash:
                        bullet.CollideDead();
                        break;
                }

                // The hurt skip stops the final switch from calling Hurt for this bullet.
                if (bullet.isWhite && bulletVirtualValue != 1)
                {
                    isIgnoreHurt = true;
                }
                break;
            case BossBase bossBase:
                // A Block collider shoves the head one unit back along its facing, and harmful
                // contact hurts. Every boss case returns before the final switch.
                CollType bossCollType = bossBase.CheckColl(collision);
                switch (bossCollType)
                {
                    case CollType.Block:
                        Blocked(true);
                        return;
                    case CollType.Hurted:
                        if (MyGame.m.tutorial.bossTutorialPhase == Tutorial.BossTutorialPhase.tryEat)
                        {
                            return;
                        }

                        // Touching the boss's hurt area only settles its stable hp if the boss
                        // reports a difference. A dash strikes first with the strike-boss equipment
                        // (DashBossAttack checks), settles twice as much, then ends unless it is a
                        // super dash. Either way 1 s of invincibility follows.
                        if (bossBase.CheckStableHpDefferent())
                        {
                            if (isDash)
                            {
                                DashBossAttack();
                                if (MyGame.m.toolLoadMusicLevel.currentBossMain != null)
                                {
                                    MyGame.m.toolLoadMusicLevel.currentBossMain.StableCurrentHp(2, haveEquipStrikeEnergy);
                                }

                                if (!isSuperDash)
                                {
                                    isDash = false;
                                }
                            }
                            else
                            {
                                if (MyGame.m.toolLoadMusicLevel.currentBossMain != null)
                                {
                                    MyGame.m.toolLoadMusicLevel.currentBossMain.StableCurrentHp(1, haveEquipStrikeEnergy);
                                }

                            }
                            InvincibleTrigger(1.0f);
                        }
                        else
                        {
                            isIgnoreHurt = true;
                        }
                        return;
                    case CollType.Harmful:
                        if (!isIgnoreHurt)
                        {
                            Hurt(enity);
                        }
                        return;
                    default:
                        return;
                }
            // The outside-zone trigger fires, then its collider type is still checked below.
            case ZoneOutside zoneOutside:
                zoneOutside.Trigger();
                break;
        }

        // Harmful contact calls Hurt, and Block knocks back but, unlike the stay handler, doesn't
        // lock control.
        switch (enity.CheckColl(collision))
        {
            case CollType.Harmful when !isIgnoreHurt:
                Hurt(enity);
                break;
            case CollType.Block:
                if (isScanMode)
                {
                    Knocked(transform.position + (Vector3)scanModeMoveDir);
                }
                else
                {
                    Knocked(transform.position + transform.right);
                }
                break;
        }
    }
    public void TeleplotLastDashPoint()
    {


        // Vector2.zero means no dash has been recorded, so a dash that started exactly at the
        // origin also falls back to TeleplotNearPoint.
        if (lastDashTeleplot != Vector2.zero)
        {
            Teleplot(lastDashTeleplot);
        }
        else
        {
            TeleplotNearPoint();
        }
    }
    public void TeleplotNearPoint()
    {
        // The head alone is moved; when mapZone is present, the zone's save point from
        // GetSaveTeleplot replaces the nearest point.
        Vector2 teleplotPoint = (Vector2)AngleTool.FindNearestInRange(MyGame.m.mapZone.teleplotPosArray, MyGame.m.stand.transform.position).position;
        if (MyGame.m.mapZone != null)
        {
            teleplotPoint = (Vector2)MyGame.m.mapZone.GetSaveTeleplot().position;
        }
        Teleplot(teleplotPoint);
    }

    /// <summary>
    /// 復刻紅蛇 與Boss主體做碰撞後補擊100%傷害
    /// </summary>
    public void DashBossAttack()
    {
        // Requires the strike-boss equipment. Damage is 18 plus the bonus captured at dash start,
        // passed through GetCounterBuffDamage: a bonus of 6 and no other buffs gives 24.
        if (!haveEquipCreStrikeBoss)
        {
            return;
        }
        float damage = GetCounterBuffDamage(18 + equipCreStrikeBossTempBonusDamage);
        bool ignoreShield = true;
        if (haveEquipIgnoreBossShield)
        {
            ignoreShield = true;
        }
        if (haveEquipSpModeStrikeBoss)
        {
            // The special-mode variant instead deals 35 per data segment plus 35, so 3 data give
            // 140, and then spends the whole tail.
            damage = baseDamage + tailDataNum * baseDamage;
            for (int i = 0; i < standFollowsList.Count; i++)
            {
                // Index 2 onward are the data segments when the body is 3.
                if (i >= ontologyLengthBase - 1)
                {
                    MyGame.m.toolLoadMusicLevel.CreateEffect(mEffectHpRecoverExplosion, standFollowsList[i].transform.position);
                }
            }
            LossAllPart(true);
        }

        MyGame.m.toolLoadMusicLevel.currentBossMain.Hurt(damage, transform.position, ignoreShield);
        // A strike doubles the next dash stack refill and freezes time for 0.5 s.
        isDashRecoverPunishment = true;
        MyGame.m.toolLoadMusicLevel.currentBossMain.StableCurrentHp(2, haveEquipStrikeEnergy);
        MyGame.m.toolLoadMusicLevel.CreateEffect(mEffectStrikeBoss, MyGame.m.toolLoadMusicLevel.currentBossMain.heartPos, AngleTool.GetVerticalDir(dashDir));
        MyGame.m.FreezeTime(0.5f);
    }
    public void EquipStealHeal()
    {
        if(haveEquipCreStealHeal)
        {
            // Spawns a heal missile one unit from the boss heart in a random direction, aimed at
            // this stand with damage 1; it needs a loaded boss.
            Vector2 targetSpawn = RandomPointOnUnitCircle(1);
            targetSpawn += MyGame.m.toolLoadMusicLevel.currentBossMain.heartPos;
            WeaknessMissile mainMissile = MyGame.m.toolLoadMusicLevel.CreateEnity(healMisslie, targetSpawn) as WeaknessMissile;
            mainMissile.Init(transform, this);
            mainMissile.SetDamage(1);
        }
    }

    private void TouchBossAttack()
    {

    }

    private void onAbsorbCollTriggerStay(Collider2D collision)
    {
    }
    private void Hurt(Enity ent, bool canIgnoreRepeat = true)
    {
        // A dash makes the head immune. Blue bullets spare a still head in scan mode and white
        // bullets spare it outside scan mode. Otherwise damage comes from the bullet or monster,
        // or 25 for other sources, and goes through CheckHurt with 2 s of invincibility, or 3 s
        // with both invincibility equipments.
        if (!isDash)
        {
            int damage = 0;
            switch (ent)
            {
                case Bullet { isBlue: true } when isScanMode && isStayOnSamePos:
                    return;
                case Bullet bullet when bullet.isWhite && !isScanMode:
                    return;
                case Bullet bullet:
                    damage = bullet.damage;
                    break;
                case MonsterBase monster:
                    damage = monster.damage;
                    break;
                default:
                    damage = 25;
                    break;
            }
            if (haveEquipCreInvincible && haveEquipCreItemSkillBuff)
            {
                CheckHurt(0, damage, 3, ent);
            }
            else
            {
                CheckHurt(0, damage, 2, ent);
            }
        }
    }

    /// <summary>
    /// Reports the tail as a percentage of the fever threshold, using 100 as the
    /// scale. For example, 3 of 6 shows 50.
    /// </summary>
    public float GetComboPersent()
    {
        // Floors the result, so 5 of 6 gives 83.
        return Mathf.Floor(((float)tailDataNum / (float)DataLimitConditionBySuitEquip(true)) * 100f);
    }

    public bool CheckIsRepeatHurtSource(Enity ent)
    {
        // lastHurtEnity is cleared when a hurt check finishes and when invincibility ends.
        if (lastHurtEnity != null && lastHurtEnity == ent)
        {
            return true;
        }
        return false;
    }

    public void Hide()
    {
        // Hides visuals and effects but leaves the segments in place. isHide also makes Update and
        // FixedUpdate return early, which FakeHide avoids by clearing it again.
        isHide = true;
        spriteRenderer.enabled = false;
        foreach (var v in standFollowsList)
        {
            v.Hide();
        }
        tipNearLineRenderer.enabled=false;
        lineRenderer.enabled=false;
        effectMagneticRange.SetActive(false);
        effectMagneticRangePlus.SetActive(false);
        scanModeEffect.TriggerOff();
        MyGame.m.uiCombo.Hide();
        standStory.SwitchScanEffect(false);
        MyGame.m.stand.UIGuideActive(false);
        effectSpeedEquipRush.SetActive(false);
        effectSpeedRush.SetActive(false);
    }
    public void FakeHide()
    {
        Hide();
        isHide = false;
    }
    public void Show()
    {
        // Restores only the head sprite and segments; lines, magnet and speed effects come back
        // through their own updates.
        isHide = false;
        spriteRenderer.enabled = true;
        foreach (var v in standFollowsList)
        {
            v.Show();
        }
    }
    bool IsHitsHasCollType(RaycastHit2D[] hits)
    {
        // True when the cast hit anything at all.
        if (hits.Length == 0)
        {
            return false;
        }
        else
        {
            return true;
        }
    }
    private bool CheckTargetLineColl(Vector2 startPos, Vector2 endPos, bool isPointCheck)
    {
        // Point mode tests a circle of the hurt radius at endPos and, outside story mode, also
        // counts a spot past the camera limit as blocked. Line mode casts from start to end. Both
        // test the block-collider layers.
        RaycastHit2D[] hits;
        int layerMask = MyGame.layerMaskBlockColl;
        float circleSize = origiHurtCollSize;
        Vector2 endDir = (endPos - startPos);
        endDir.Normalize();
        if (isPointCheck)
        {
            hits = Physics2D.CircleCastAll(endPos, circleSize, Vector2.zero, 0, layerMask);
            if (!MyGame.m.isStoryMode)
            {
                if (MyGame.m.cameraFollow.CheckOverLimitOutside(endPos + endDir * circleSize))
                {
                    return true;
                }
            }
            // When debugSample is set, a marker is placed at the first hit.
            if (MyGame.m.debugSample != null)
            {
                if (hits.Length > 0)
                {
                    var v = Instantiate(MyGame.m.debugSample, hits[0].point, Quaternion.identity);
                    v.transform.localScale *= circleSize;
                }
            }
        }
        else
        {
            hits = Physics2D.LinecastAll(startPos, endPos, layerMask);
        }
        return IsHitsHasCollType(hits);
    }
    private Vector2 FindCastFrontPos(Vector2 startPos, Vector2 endPos)
    {
        // Casts two lines offset by the hurt radius on either side of the path and keeps the hit
        // nearest the start, stepped back 0.25 toward the start. With no hit the end point stands.
        List<RaycastHit2D> hits = new List<RaycastHit2D>();
        Vector2 resultPos = endPos;
        int layerMask = MyGame.layerMaskBlockColl;

        var dashDir = (endPos - startPos);
        var hitDir = AngleTool.GetVerticalDir(dashDir.normalized);
        var verticalDir = hitDir.normalized;
        float circleSize = origiHurtCollSize;
        Vector2 vAdd = verticalDir * circleSize;
        hits.AddRange(Physics2D.LinecastAll(startPos + vAdd, endPos + vAdd, layerMask));
        hits.AddRange(Physics2D.LinecastAll(startPos - vAdd, endPos - vAdd, layerMask));

        if (hits.Count > 0)
        {
            Vector2 minDistancePos = Vector2.zero;
            float minDistance = float.PositiveInfinity;
            hitDir = startPos - endPos;
            Vector2 virtualBack = hitDir.normalized;

            foreach (RaycastHit2D hit in hits)
            {
                Vector2 pointHit = hit.point + virtualBack * origiHurtCollSize;
                float minimunDistance = Vector2.Distance(pointHit, startPos);
                if (minimunDistance < minDistance)
                {
                    minDistance = minimunDistance;
                    minDistancePos = pointHit;
                }
            }
            resultPos = minDistancePos;
        }



        var resultOffset = resultPos - startPos;

        var resultDir = resultOffset.normalized;
        var dashDirNormalized = dashDir.normalized;

        // Projects the chosen point onto the dash line. The ratio is the dot of the two directions
        // over the dot of their absolute values, so a hit straight ahead keeps its full distance
        // and a point with no hit returns endPos unchanged.
        float dot_product = Vector2.Dot(resultDir, dashDirNormalized);
        float projectRatio = dot_product / Vector2.Dot(AngleTool.Abs(resultDir), AngleTool.Abs(dashDirNormalized));

        var distanceHitToStart = Vector2.Distance(startPos, resultPos);
        var distanceFinishTohit = projectRatio * distanceHitToStart;
        resultPos = startPos + distanceFinishTohit * dashDirNormalized;

        return resultPos;
    }
    private bool CheckRefreshDashPosLimitWallLineColl(Vector2 startPos, Vector2 endPos, out Vector2 inputDashTargetPos)
    {
        RaycastHit2D[] hits = null;
        // On a 3DBuild hit, the target is hits[0] pulled back one unit toward the start and the
        // result is true; otherwise endPos and false.
        inputDashTargetPos = endPos;
        bool result = false;
        int layerMask = MyGame.layerMask3dBuild;
        hits = Physics2D.LinecastAll(startPos, endPos, layerMask);
        if (hits.Count() > 0)
        {
            result = true;
            var dir = (startPos - endPos).normalized;
            inputDashTargetPos = hits[0].point + dir;
        }

        return result;
    }
    private Vector2 GetOverWallDashPos(Vector2 checkPos, Vector2 dashDir, float minAddPower, float maxAddPower)
    {
        // If the straight path meets a block, tries landing points further along the dash from
        // minAddPower to maxAddPower in 0.1 steps. The first clear spot becomes the target and
        // marks a super dash.
        bool isSucess = false;
        var orignalPos = checkPos;
        if (CheckTargetLineColl(transform.position, checkPos, false))
        {

            float addPow = minAddPower;
            do
            {
                checkPos = orignalPos + dashDir * addPow;
                if (!CheckTargetLineColl(orignalPos, checkPos, true))
                {
                    isSuperDash = true;
                    isSucess = true;
                    break;
                }
                else
                {
                    checkPos = orignalPos;
                    addPow += 0.1f;
                }
            } while (addPow <= maxAddPower);
            // With no clear spot, the dash stops in front of the wall, and the cooldown is set to
            // half its length.
            if (!isSucess)
            {
                checkPos = FindCastFrontPos(transform.position, orignalPos);
                dashColdDownCount = dashColdDownTime * 0.5f;
            }
        }

        return checkPos;
    }
    private void AutoTurnWhenStrikeWall(Vector2 checkPos)
    {
        // For a diagonal move, tries the horizontal and then the vertical facing. It turns to the
        // first one whose line to a point one unit past checkPos is clear and inside the camera
        // limits.
        Vector2 moveDir = (checkPos - (Vector2)transform.position).normalized;
        if (Mathf.Abs(moveDir.x) != 1 && Mathf.Abs(moveDir.x) != 0)
        {
            float[] angleArray = { 0, 0 };
            if (moveDir.x > 0)
            {
                angleArray[0] = 0;
            }
            else
            {
                angleArray[0] = 180;
            }
            if (moveDir.y > 0)
            {
                angleArray[1] = 90;
            }
            else
            {
                angleArray[1] = 270;
            }

            int layerMask = ~MyGame.layerMaskCommon;
            for (int i = 0; i < angleArray.Length; i++)
            {
                Vector2 verticalDir = AngleTool.Angle2dir(angleArray[i]).normalized;
                Vector2 endPoint = checkPos + verticalDir * 1f;
                var hitInfo = Physics2D.Linecast(transform.position, endPoint, layerMask);
                if (hitInfo.collider == null && !MyGame.m.cameraFollow.CheckOverLimitOutside(endPoint))
                {
                    transform.rotation = Quaternion.Euler(0, 0, angleArray[i]);
                    break;
                }
            }
        }
    }
    private bool CheckWallSurrounded(Vector2 checkPos, float radius = 0.01f)
    {
        // Probes 18 directions at 20-degree steps with a tiny circle cast starting 0.5 out. It
        // returns false as soon as one probe is free and inside the camera limits, and true only
        // if none is.
        Vector2 orignalPos = checkPos;
        var layerMask = MyGame.layerMaskBlockColl;
        const float dirDistance = 0.5f;

        for (int i = 0; i < 360; i += 20)
        {
            Vector2 dir = AngleTool.Angle2dir(i).normalized;
            Vector2 posCheck = orignalPos + dir * dirDistance;
            var cast = Physics2D.CircleCastAll(posCheck, radius, dir, dirDistance, layerMask);
            if (cast.Length == 0)
            {
                if (!MyGame.m.cameraFollow.CheckOverLimitOutside(posCheck))
                {
                    return false;
                }
            }
        }
        return true;
    }
    private bool CheckWallCircleLine(Vector2 startPos, Vector2 endPos, float radius, float backValue, out Vector2 lastPosNotWall, int layerMask = MyGame.layerMask3dBuild)
    {
        // Sweeps a circle of the given radius along the segment. On a hit, lastPosNotWall is
        // cast[0]'s point pulled back by backValue along the path; Dash uses radius 0.175 and a
        // pull-back of 0.25.
        RaycastHit2D[] hits = null;
        var dir = (endPos - startPos).normalized;
        var distance = Vector2.Distance(startPos, endPos);
        var cast = Physics2D.CircleCastAll(startPos, radius, dir, distance, layerMask);
        if (cast.Length > 0)
        {
            lastPosNotWall = cast[0].point - dir * backValue;
            if (MyGame.m.debugSample != null)
            {
                var v = Instantiate(MyGame.m.debugSample, cast[0].point, Quaternion.identity);
                v.transform.localScale *= radius;
                var v2 = Instantiate(MyGame.m.debugSample, lastPosNotWall, Quaternion.identity);
                v2.transform.localScale *= radius;
            }
            return true;
        }
        else
        {
            lastPosNotWall = endPos;
            return false;
        }
    }

    Vector2 FindNearSafePos(Vector2 checkPos)
    {
        Vector2 outValue = default;
        // Early calls test one point 0.2 units back against the dash with a radius-1 circle. When
        // nothing passes, the current position is returned and the timer keeps growing.
        forceEscape += Time.fixedUnscaledDeltaTime;
        int times = 0;
        RaycastHit2D hitInfo = default;
        int layerMask = ~MyGame.layerMaskCommon;
        if (forceEscape < 0.05f)
        {
            times++;
            var dir = -(dashDir.normalized);
            outValue = checkPos + dir * times * 0.2f;
            hitInfo = Physics2D.CircleCast(outValue, 1, Vector2.zero, 0, layerMask);
            if (hitInfo.collider == null)
            {
                if (!MyGame.m.cameraFollow.CheckOverLimitOutside(outValue))
                {
                    forceEscape = 0;
                    return outValue;
                }
            }
        }
        else
        {
            for (int i = 0; i < 360; i += 20)
            {
                Vector2 dir = AngleTool.Angle2dir(i).normalized;
                // `times` is 0 here, so every candidate is `checkPos` itself.
                outValue = checkPos + dir * times * origiHurtCollSize;
                hitInfo = Physics2D.CircleCast(outValue, 1, Vector2.zero, 0, layerMask);
                if (hitInfo.collider == null)
                {
                    if (!MyGame.m.cameraFollow.CheckOverLimitOutside(outValue))
                    {
                        forceEscape = 0;
                        return outValue;
                    }
                }
            }
        }
        return transform.position;
    }

    private IEnumerator ICheckHurt(int partIndex, int damage, float invincibleTime, Enity ent)
    {
        // Waits 0.03 s, marks a dodge for a bullet that can't harm in the current mode, waits 0.02
        // s more, then applies onHurt unless a dodge was marked during the window by this check, a
        // dash or a skill. The times are scaled game time.
        yield return new WaitForSeconds(0.03f);
        if (ent is Bullet bullet)
        {
            if (bullet.isBlue && isScanMode && isStayOnSamePos)
            {
                isDodgeSuccess = true;
                if (MyGame.m.isEvtadexMode)
                {
                    SoundManager.m.Play("scene_japBell", true);
                }
            }
            if (bullet.isWhite && !isScanMode)
            {
                if (MyGame.m.isEvtadexMode)
                {
                    SoundManager.m.Play("battle_attackPurple", true);
                }
                isDodgeSuccess = true;
            }
        }

        yield return new WaitForSeconds(0.02f);
        isTryDodge = false;
        if (isDodgeSuccess)
        {
            if (MyGame.m.isEvtadexMode)
            {
                SoundManager.m.Play("clickOption", true);
            }
        }
        else
        {
            onHurt(partIndex, damage, invincibleTime, ent);
        }
        lastHurtEnity = null;
    }

    public void CheckHurt(int partIndex, int damage, float invincibleTime, Enity ent = null)
    {
        // Only one check runs at a time: hits arriving during the 0.05 s window are dropped, not
        // queued.
        if (isTryDodge)
        {
            return;
        }
        isTryDodge = true;
        isDodgeSuccess = false;
        StartCoroutine(ICheckHurt(partIndex, damage, invincibleTime, ent));

    }
    public void onHurt(int partIndex, int damage, float invincibleTime, Enity ent = null)
    {

        // Applies a hit unless invincible. partIndex 0 is a head hit that costs hp and scatters
        // all data; a higher index only cuts the tail from that segment. A hit during the
        // invincibility skill clears its hurt-check flag.
        if (invincible)
        {
            if (IsInvincibleBuffActive())
            {
                isBuffEquipCreInvincibleHurtedCheck = false;
            }
            return;
        }

        // Any positive damage, even when later absorbed, cancels the timed heal potion.
        if (damage > 0)
        {
            if (equipHealPosionBuff.isActive)
            {
                buffManager.BuffCancel(equipHealPosionBuff);
            }
        }
        if (isDeadPerforme)
        {
            Debug.LogError("防表演時,背景角色再次受傷導致");
            return;
        }
        // In story mode no hp is lost; the head is sent back to a safe point instead.
        if (MyGame.m.isStoryMode)
        {
            TriggerTelepotToNearPoint();
            return;
        }
        // The loss starts as every segment from partIndex to the end; FilterLossNum later keeps
        // the body.
        int standardKeepNum = standFollowsList.Count;
        int lossNum = standardKeepNum - partIndex;
        int resultKeepNum = 0;
        int dataKeepNum = 0;
        // Keeping data, for head hits only: with 8 segments (6 data) and a keep bonus of 1, damage
        // drops by 12, the cap, and the loss becomes ceil((8 - 2) / 2) = 3. Five segments remain,
        // which is more than 2 + 1, so 3 are lost.
        if (haveEquipCreKeepingData && partIndex < 1)
        {
            resultKeepNum = tailDataNum * 2;
            if (resultKeepNum > blueSuitDataLimitCondition)
            {
                resultKeepNum = blueSuitDataLimitCondition;
            }
            lossNum = Mathf.CeilToInt(((float)lossNum - 2) / 2);
            dataKeepNum = standardKeepNum - lossNum;
            // When too few would remain, the loss is cut so that exactly 2 +
            // equipCreKeepingDataNum segments stay.
            if (dataKeepNum <= 2 + equipCreKeepingDataNum)
            {
                lossNum = standardKeepNum - equipCreKeepingDataNum - 2;
                dataKeepNum = standardKeepNum - lossNum;
            }

            foreach (Enity e in MyGame.m.toolLoadMusicLevel.GeEntListByTagName<Effect>(mEffectKeepingData))
            {
                e.Dead();
            }
            // Old keep markers are removed first, then the segments that will survive carry new
            // ones.
            for (int i = 0; i < standFollowsList.Count; i++)
            {
                if (i >= 2 && i < dataKeepNum)
                {
                    MyGame.m.toolLoadMusicLevel.CreateEffect(mEffectKeepingData, standFollowsList[i].transform.position, Vector2.zero, standFollowsList[i].transform);
                }
            }
        }
        if (onHurtWhenFeProtect != null)
        {
            onHurtWhenFeProtect(true);
            MyGame.m.FreezeTime(0.5f);
            return;
        }
        if (partIndex < 1)
        {
            // Damage is floored at 0 and adjusted by difficulty: at 1 the pray defence for
            // hidePrayLevel is subtracted, and at 2 or more it is multiplied by 1.4 and rounded.
            // The keep reduction comes off last, then a second floor: 25 at difficulty 2 gives 35,
            // or 23 with a reduction of 12.
            if (damage < 0)
            {
                damage = 0;
            }
            if (MyGame.difficultyValue == 1)
            {
                damage -= MyGame.m.prayHpDefenseSchedule[MyGame.m.hidePrayLevel];
            }
            else if (MyGame.difficultyValue >= 2)
            {
                damage = Mathf.RoundToInt(damage * 1.4f);
            }
            damage -= resultKeepNum;
            if (damage <= 0)
            {
                damage = 0;
            }
            int damageTipNumber = damage;

            if (onHurtWhenCondition != null && hp - damage <= conditionHpValue)
            {
                onHurtWhenCondition();
                return;
            }
            //傷害數值
            hp -= damage;
            // Hits taken while a condition callback is registered are not counted.
            if (!MyGame.m.stand.IsAdovideStandDead())
            {
                MyGame.m.hurtedCount ++;
            }
            //Dead
            if (hp <= 0)
            {
                // The in-battle revival is used once per `Reborn`. It restores hp to a quarter of
                // `hpMax`, which is 25 at `hpMax` 100, refills half of sp and clears
                // every skill charge.
                if (canRevivalInBattle)
                {
                    hp = hpMax * 0.25f;
                    RecoverSp(spMax * 0.5f);
                    canRevivalInBattle = false;
                    ShakeManager.Resonance();
                    InvincibleTrigger(2);
                    MyGame.m.toolLoadMusicLevel.CreateEffect(mEffectBoomKillerGold,transform.position,dashDir);
                    LossAllPart();
                    ClearSkillEquipAmount();
                }
                else
                {
                    TriggerDeadPerformer(ent);
                    return;
                }

            }
            else if (haveEquipBoom)
            {
                SkillEquipBoom();
            }
            InvincibleTrigger(invincibleTime);
            ShakeManager.OneShotNew();
            SoundManager.m.Play("battle_hurted",true);
            // The effect and the scatter use standFollowsList[partIndex], so a head hit needs at
            // least one segment.
            Instantiate(MyGame.m.resDataBase.GetObjectSource("mEffectStandHurted"), standFollowsList[partIndex].transform.position, Quaternion.identity);
            MyGame.m.FreezeTime(0.5f);
            MyGame.m.uiDamageNumber.CreateDamageText(transform.position, damageTipNumber, true, 2, GameCommonColor.standHurt);
            PointScattered(standFollowsList[partIndex].transform.position, FilterLossNum(lossNum), true);
            MyControll.m.Vibrate(1, 0.4f);
        }
        else
        {
            // Tail hits cost no hp. The try block swallows any exception from the keep and scatter
            // steps, such as a partIndex past the end of the list.
            if (ent)
            {
                MyGame.m.uiComboTip.CreateTipCustom(ent.transform.position, MyGame.m.resDataBase.GetLanguageAssetData("langUI", "uiTipHurtedLittle",false), default, default);
            }
            try
            {
                if (haveEquipCreKeepingData)
                {
                    dataKeepNum = standardKeepNum - lossNum;
                    if (dataKeepNum <= 2 + equipCreKeepingDataNum)
                    {
                        lossNum = standardKeepNum - equipCreKeepingDataNum - 2;
                        dataKeepNum = standardKeepNum - lossNum;
                        foreach (Enity e in MyGame.m.toolLoadMusicLevel.GeEntListByTagName<Effect>(mEffectKeepingData))
                        {
                            e.Dead();
                        }
                        for (int i = 0; i < standFollowsList.Count; i++)
                        {
                            if (i >= 2 && i < dataKeepNum)
                            {
                                MyGame.m.toolLoadMusicLevel.CreateEffect(mEffectKeepingData, standFollowsList[i].transform.position, Vector2.zero, standFollowsList[i].transform);
                            }
                        }
                    }
                }
                PointScattered(standFollowsList[partIndex].transform.position, FilterLossNum(lossNum), false);
            }
            catch
            {
            }
        }

        // Both paths end by removing the lost segments; FilterLossNum keeps the body, so at most
        // the data segments go.
        LossPart(lossNum);
        RefreshUIHurt();
    }

    public void TriggerDeadPerformer(Enity ent)
    {
        // Does nothing once the level is complete. The killer, and a bullet's owner, move to the
        // SnakePart layer before the game stops and the main camera's projection is copied to the
        // death camera.
        if (MyGame.m.toolLoadMusicLevel.isICompleteLevel)
        {
            return;
        }
        isDeadPerforme = true;
        if (ent != null)
        {
            foreach (Transform v in ent.GetComponentsInChildren<Transform>())
            {
                v.gameObject.layer = LayerMask.NameToLayer("SnakePart");
            }
            if (ent is Bullet)
            {
                Bullet bullet = ent as Bullet;
                if (bullet.owner != null)
                {
                    foreach (Transform v in bullet.owner.GetComponentsInChildren<Transform>())
                    {
                        v.gameObject.layer = LayerMask.NameToLayer("SnakePart");
                    }
                }
            }
        }
        MyGame.gameStop = true;
        MyGame.m.musicBattlePlayer.Stop();
        SoundManager.m.StopAllLoopAudio();
        MyGame.m.uiCombo.Hide();
        MyGame.m.uiBossHp.Hide();
        MyGame.m.toolLoadMusicLevel.HideBattleUI();
        MyGame.m.uiComboTip.HideAllTip();
        MyGame.m.FreezeTime(-1, TimeSpeedMode.Class, 0, 1);
        MyGame.m.playerDeadPerformerCamera.enabled = true;
        MyGame.m.playerDeadPerformerCamera.orthographic = MyGame.m.mainCamera.orthographic;
        MyGame.m.playerDeadPerformerCamera.fieldOfView = MyGame.m.mainCamera.fieldOfView;
        MyGame.m.playerDeadPerformerCamera.orthographicSize = MyGame.m.mainCamera.orthographicSize;
        SwitchMatOutline(false, true);
        StartCoroutine(IPlayerDeadPerforme());
    }

    IEnumerator IPlayerDeadPerforme()
    {
        // Uses real-time waits because time is frozen. Segments burst from the tail end forward
        // every 0.25 s, then the head bursts twice and takes the death material; with 4 segments
        // EndDeadPerformer runs after about 2.35 s.
        float delayTime = 0.25f;
        for (int i = standFollowsList.Count - 1; i >= 0; i--)
        {
            yield return new WaitForSecondsRealtime(delayTime);
            StandFollow v = standFollowsList[i];
            Instantiate(MyGame.m.resDataBase.GetObjectSource("mEffectPlayerDotDead"), v.transform.position, Quaternion.Euler(0, 0, UnityEngine.Random.Range(0, 360)));
            v.SwitchMat(3);
            ShakeManager.m.PlayerDeadPerformerSmall();
            SoundManager.m.Play("battle_playerDeadBody", false);
            MyControll.m.Vibrate(0.75f, 0.1f);
        }
        yield return new WaitForSecondsRealtime(0.25f);
        yield return new WaitForSecondsRealtime(delayTime);
        Instantiate(MyGame.m.resDataBase.GetObjectSource("mEffectPlayerDotDeadBig"), transform.position, Quaternion.Euler(0, 0, 15));
        yield return new WaitForSecondsRealtime(0.1f);
        Instantiate(MyGame.m.resDataBase.GetObjectSource("mEffectPlayerDotDeadBig"), transform.position, Quaternion.Euler(0, 0, 0));
        ShakeManager.m.PlayerDeadPerformerBig();
        spriteRenderer.material = standMat[3];
        MyControll.m.Vibrate(1, 0.4f);
        SoundManager.m.Play("battle_playerDeadMain", true);
        yield return new WaitForSecondsRealtime(0.5f);
        yield return new WaitForSecondsRealtime(delayTime);
        EndDeadPerformer();
    }
    public void EndDeadPerformer()
    {
        MyGame.m.toolLoadMusicLevel.PlayerDeadPerformerEnd();
    }

    private void RefreshUIHurt()
    {
        // Level 0 to 2 by how many thresholds hp is below, 55% and 33% of hpMax: at hpMax 100, hp
        // 40 gives 1 and hp 30 gives 2.
        int refreshValue = 0;
        float[] valueRatio = { hpMax * 0.55f, hpMax * 0.33f };
        for (int i = 0; i < valueRatio.Length; i++)
        {
            if (hp < valueRatio[i])
            {
                refreshValue++;
            }
        }
        MyGame.m.uiHurtLevelControl.SetLevel(refreshValue,hp,valueRatio);
    }

    /// <summary>
    /// Debug用於強制爆頭
    /// </summary>
    public void ForcePointScattered()
    {
        // Scatters and removes every data segment; both calls filter the count, so the body stays.
        int dataNum = standFollowsList.Count;
        PointScattered(transform.position, FilterLossNum(dataNum));
        LossPart(dataNum);
    }

    private int FilterLossNum(int lossNum, bool isCanLossRed = false)
    {
        // Caps a loss at the data count, Count + 1 - ontologyLengthBase: 5 segments with a base of
        // 3 allow at most 3.
        int alldataNum = standFollowsList.Count + 1;
        int redDataNum = alldataNum - ontologyLengthBase;
        if (lossNum > redDataNum)
        {
            lossNum = redDataNum;
        }
        return lossNum;
    }

    public void Blocked(bool b,Enity ent=null)
    {
        // true shoves the head one unit back along its facing at once; false sets isImpackBack,
        // after which SnakeMove stops committing positions.
        if (b)
        {
            transform.position = (Vector2)transform.position - (Vector2)transform.right * 1;
        }
        else
        {
            isImpackBack = true;
        }
        touchEnt = ent;
    }
    public void Knocked(Vector2 strikePos, float power = 0.5f)
    {
        // Ignored during a super dash or while already knocked. The push points away from
        // strikePos and ends any dash. At power 0.5 and a 0.02 s fixed step it lasts 5 steps and
        // covers about one unit.
        if (isSuperDash)
        {
            return;
        }
        if (isKnocked)
        {
            return;
        }
        knockedDir = (Vector2)transform.position - strikePos;
        knockedDir = knockedDir.normalized;
        isKnocked = true;
        knockedSpeed = power;
        StopDash();
    }
    public void KnockedUpdate()
    {
        if (isKnocked)
        {
            knockedSpeed -= 5 * Time.deltaTime;
            if (knockedSpeed < 0)
            {
                knockedSpeed = 0;
                isKnocked = false;
            }
            transform.position = (Vector2)transform.position + knockedDir * knockedSpeed;
        }
    }
    public bool AttackOneShot(Enity ent)
    {
        // Damage equals the segment count, capped at 9999, and 1.5 s of invincibility follows. A
        // BossMain takes it without shield bypass and breaks; item absorb heals 20, or 30 with
        // TypeD, and TypeC sends an sp missile worth 125. The tail is spent either way.
        if (ent == null)
        {
            return false;
        }
        float damage = standFollowsList.Count;
        if (damage > maxDamage)
        {
            damage = maxDamage;
        }
        InvincibleTrigger(1.5f);
        switch (ent)
        {
            case BossMain:
                (ent as BossMain).Hurt(damage, ent.transform.position, false);
                (ent as BossMain).OnBreaking();
                if (haveEquipItemAbsorb)
                {
                    float recoverHp = 20;
                    if (resultSuitType == SuitType.TypeD)
                    {
                        recoverHp += 10;
                    }
                    Heal(recoverHp);
                }
                if (haveEquipRecoverSkillNum)
                {
                    CreateMissileRecoverSp(transform.position, 125);
                }
                break;
        }
        anim.SetTrigger("t_attack");
        LossAllPart();
        return true;
    }

    //給技能
    public void CreateMissileRecoverSp(Vector2 pos, float value)
    {

        // Values over 100 use the big missile. It flies from pos to a random point within 0.2 of
        // the sp gauge head, converted to world space at depth 10.
        MissileRecoverSp missile = null;
        if (value > 100f)
        {
            missile = MyGame.m.toolLoadMusicLevel.CreateEnity(MissileHpRecoverBig, pos) as MissileRecoverSp;
        }
        else
        {
            missile = MyGame.m.toolLoadMusicLevel.CreateEnity(MissileHpRecover, pos) as MissileRecoverSp;
        }
        Vector3 spawnPos = AngleTool.GetRandomCircleInsideRadiusPos(0.2f, Camera.main.ScreenToWorldPoint(new Vector3(MyGame.m.uiPlayerHp.spHead.transform.position.x, MyGame.m.uiPlayerHp.spHead.transform.position.y, 10)));

        if (missile != null)
        {
            missile.Init(spawnPos, this, value);
        }
        missile.SetSpeed(0.5f);
        missile.SetDeadByDistance();
        missile.SetExplosion(mEffectHpRecoverExplosion);
    }

    public void RefreshFollowIndex()
    {
        // Sorts by followIndex, then reinitialises each segment with its list position, the
        // current material and its data type, so indices run 0 to Count - 1 after removals.
        standFollowsList.Sort((left, right) => left.followIndex.CompareTo(right.followIndex));
        for (int i = 0; i < standFollowsList.Count; i++)
        {
            standFollowsList[i].Init(i, standFollowsList, currentMatIndex, standFollowsList[i].energyDataType);
        }
    }
    public void LossAllPart(bool isCanLossRed = false)
    {
        LossPart(standFollowsList.Count, isCanLossRed);
    }

    EnergyDataType GetTailPartColorType()
    {
        // Reads the data type of the last segment, which Last requires to exist.
        return standFollowsList.Last().energyDataType;
    }

    public bool LossPart(int lossNum, bool isCanLossRed = false)
    {
        // Removes up to the filtered count from the end of the list. Each segment is killed and
        // unlisted but stays in the pool for reuse; the result is always true.
        lossNum = FilterLossNum(lossNum, isCanLossRed);
        List<StandFollow> takeOuts = new List<StandFollow>();
        for (int i = 0; i < lossNum; i++)
        {
            takeOuts.Add(standFollowsList[standFollowsList.Count - 1 - i]);
        }
        foreach (var v in takeOuts)
        {
            ontologyLength--;
            v.Dead();
            standFollowsList.Remove(v);
        }
        takeOuts.Clear();
        RefreshFollowIndex();
        return true;
    }

    public StandFollow GetLastTailPoint()
    {
        return standFollowsList.Last();
    }

    public void PointScattered(Vector2 center, int num, bool isCauseHurt = false)
    {
        // Spawns one flying energy per lost segment, from the head, with a random direction passed
        // as text data. Graze makes every one a buff energy; otherwise even indices are
        // collectable and odd ones are not, so with 6 segments and num 3, indices 3 and 5 can't be
        // collected and index 4 can.
        for (int i = standFollowsList.Count - num; i < standFollowsList.Count; i++)
        {
            Vector2 dir = AngleTool.GetRandomDir();
            string[] data = new string[] { "Scattering", dir.x.ToString(), dir.y.ToString() };
            if (haveEquipGraze)
            {
                MyGame.m.toolLoadMusicLevel.CreateEnity("mEnergyBuff", transform.position, data);
                SoundManager.m.Play("battle_hurtTail", true);
            }
            else
            {
                if (i % 2 == 0)
                {
                    MyGame.m.toolLoadMusicLevel.CreateEnity("mEnergyScattered", transform.position, data);
                    SoundManager.m.Play("battle_hurtTail", true);
                }
                else
                {
                    MyGame.m.toolLoadMusicLevel.CreateEnity("mEnergyCantGet", transform.position, data);
                    SoundManager.m.Play("battle_hurtTail", true);
                }
            }
        }
    }
    public void InvincibleTrigger(float time, bool isShowEffect = true)
    {
        // Starts or extends invincibility for time seconds, with -1 meaning until ended. A shorter
        // timed call never cuts a longer remaining one, so with 1.2 s left a 0.5 s call returns
        // early, but a timed call does replace an unlimited one.
        if (isShowEffect)
        {
            TriggerImHereEffect(time);
        }
        if (invincible && time != -1 && invincibleCount > time)
        {
            return;
        }
        invincible = true;
        ResetToCurrentColor();
        foreach (var v in standFollowsList)
        {
            v.ResetToCurrentColor();
        }
        invincibleCount = time;
        invincibleTime = time;

    }
    private void InvincibleUpdate()
    {
        if (!invincible)
        {
            return;
        }
        // An unlimited period never counts down.
        if (invincibleTime == -1)
        {
            return;
        }
        invincibleCount -= Time.deltaTime;
        if (invincibleCount < 0)
        {
            invincibleCount = 0;
            InvincibleEnd();
        }
    }
    private void InvincibleEnd()
    {
        // Ending invincibility also forgets the last hurt source.
        invincible = false;
        ResetToCurrentColor();
        foreach (var v in standFollowsList)
        {
            v.ResetToCurrentColor();
        }
        lastHurtEnity = null;
    }
    public void SwitchSpeed(int ferverLevel=-1)
    {
        // Sets moveStepTime and resizes the step buffers. Zone99 and Zone06 use fixed steps.
        // Otherwise the conditional run-speed equipment picks the fast step while active and
        // ignores fever; without it, fever level 2 maps to speed level 1, which uses the same step
        // as level 0.
        if (MyGame.m.mapZone != null)
        {
            //先不考慮其他區域
            if (MyGame.m.mapZone.ZoneName == "Zone99")
            {
                moveStepTime = 0.075f;
                RefreshMoveStep();
                return;
            }
            if (MyGame.m.mapZone.ZoneName == "Zone06")
            {
                moveStepTime = 0.1f;
                RefreshMoveStep();
                return;
            }
        }
        int speedLevel = 0;
        if (haveEquipCreConditionRunSpeed)
        {
            if (isEquipRunSpeed)
            {
                speedLevel = 2;
            }
        }
        else if (ferverLevel != -1)
        {
            if (ferverLevel == 2)
            {
                speedLevel = 1;
            }
            else
            {
                speedLevel = 0;
            }
        }
        switch (speedLevel)
        {
            case 0:
            case 1:
                // The normal step plus the equipment bonus; since this is seconds per step, a
                // positive bonus slows the head. During the invincibility skill, the boosted
                // version forces the fast step and the plain one the base step.
                moveStepTime = moveStepSetting[0] + e.equipNormalMoveSpeed;
                effectSpeedRush.SetActive(false);
                if (IsInvincibleBuffActive())
                {
                    if (haveEquipCreItemSkillBuff)
                    {
                        moveStepTime = moveStepSetting[2];
                    }
                    else
                    {
                        moveStepTime = moveStepSetting[0];
                    }
                }
                break;
            case 2:
                {
                    moveStepTime = moveStepSetting[2];
                    effectSpeedRush.SetActive(true);
                    break;
                }

            case 3:
                moveStepTime = 0.15f;
                break;
        }
        RefreshMoveStep();
    }

    void TriggerBossWeakness(Transform[] points, Enity ent)
    {
        // One weakness missile per point, spawned one unit from the head at a random angle and
        // aimed at that point with damage 5 through GetCounterBuffDamage.
        for (int i = 0; i < points.Length; i++)
        {
            Vector2 targetSpawn = RandomPointOnUnitCircle(1);
            targetSpawn += (Vector2)transform.position;
            WeaknessMissile mainMissile = MyGame.m.toolLoadMusicLevel.CreateEnity(weaknessMisslie, targetSpawn) as WeaknessMissile;
            mainMissile.Init(points[i], ent);
            mainMissile.SetDamage(GetCounterBuffDamage(5));
        }
    }
    bool CheckCanAutoDashToBoss()
    {
        // With the dash-assist setting on, true when the boss heart is within 3 units and
        // CheckAngleInRange accepts it within 30 degrees of the input direction.
        if (!MyGame.m.supportSettingDashAdjust)
        {
            return false;
        }
        if (MyGame.m.toolLoadMusicLevel.currentBossMain != null)
        {
            Vector2 forceDir = MyGame.m.toolLoadMusicLevel.currentBossMain.heartPos - (Vector2)this.transform.position;
            forceDir = forceDir.normalized;
            if (AngleTool.CheckAngleInRange(AngleTool.dir2DtoAngleZ(controlMoveDirection.normalized), AngleTool.dir2DtoAngleZ(forceDir), 30)
                && Vector2.Distance(MyGame.m.toolLoadMusicLevel.currentBossMain.heartPos, transform.position) < 3)
            {
                return true;
            }
        }
        return false;
    }

    public bool CheckCanStay()
    {
        // true means staying is refused here, after showing the tip and warning.
        if (isBlockStay)
        {
            MyGame.m.uiComboTip.CreateTipCustom(transform.position, MyGame.m.resDataBase.GetLanguageAssetData("langUI", "uiTipCantStayByArea",false), GameCommonColor.highRedColor, default(Color));
            MyGame.m.uiWarningMessage.SetText(MyGame.m.resDataBase.GetLanguageAssetData("langUI", "uiWarningCantStay", true));
            MyGame.m.uiWarningMessage.Open();
            return true;
        }
        return false;
    }
    private void Dash()
    {
        // A one-shot on the boss heart and a weakness point within 1.5 skip the stack cost. A boss
        // block refuses every dash except a one-shot, and an empty stack refuses the rest with a
        // tip throttled to once per 0.5 s.
        if (dashColdDownCount >= 0)
        {
            return;
        }
        bool oneShot = false;
        bool weakness = false;
        bool autoDashPos = false;
        Vector2 forceDir = Vector2.zero;
        if (MyGame.m.toolLoadMusicLevel.currentBossMain != null)
        {
            forceDir = MyGame.m.toolLoadMusicLevel.currentBossMain.heartPos - (Vector2)this.transform.position;
            forceDir.Normalize();
            if (MyGame.m.toolLoadMusicLevel.currentBossMain.CheckCanBeDashOneShot(transform.position, 8))
            {
                oneShot = true;
            }
            if (MyGame.m.toolLoadMusicLevel.currentBossMain.CheckWeaknessActivePointInRange(transform.position, 1.5f))
            {
                weakness = true;
            }
            if (CheckCanAutoDashToBoss() || isSpecial)
            {
                autoDashPos = true;
            }
        }
        if (isBossBlockDash && !oneShot)
        {
            MyGame.m.uiComboTip.CreateTipCustom(transform.position, MyGame.m.resDataBase.GetLanguageAssetData("langUI", "uiTipCantDashByArea",false), GameCommonColor.highRedColor, default);
            MyGame.m.uiWarningMessage.SetText(MyGame.m.resDataBase.GetLanguageAssetData("langUI", "uiWarningCantDash", true));
            MyGame.m.uiWarningMessage.Open();
            return;
        }
        else
        {
            if (!oneShot && !weakness)
            {
                if (dashStack <= 0)
                {
                    if (dashTipColdDown <= 0)
                    {
                        SoundManager.m.Play("battle_dashUnReady", true);
                        MyGame.m.uiComboTip.CreateTipCustom(transform.position, MyGame.m.resDataBase.GetLanguageAssetData("langUI", "uiTipCantDashByCost",false), GameCommonColor.highRedColor, default);
                        dashTipColdDown = 0.5f;
                    }
                    return;
                }
            }
        }
        // Dashing during the hurt window cancels the pending hit.
        if (isTryDodge)
        {
            isDodgeSuccess = true;
        }
        SoundManager.m.Play("battle_dash",true);
        dashColdDownCount = dashColdDownTime;
        InvincibleTrigger(0.1f);
        float dashDisadd = 5;
        isDash = true;
        // The direction comes from input and is redirected to the boss heart by the assist, the
        // special button or a one-shot. A one-shot reaches 7.5 units instead of 5 and strikes at
        // once.
        dashDir = controlMoveDirection.normalized;
        MyControll.m.phoneDashDir = Vector2.zero;
        if (autoDashPos)
        {
            dashDir = forceDir;
        }
        if (oneShot)
        {
            dashDir = forceDir;
            dashDisadd = 7.5f;
            Instantiate(MyGame.m.resDataBase.GetObjectSource(mEffectOneShotLine), MyGame.m.toolLoadMusicLevel.currentBossMain.heartPos, Quaternion.Euler(0, 0, AngleTool.dir2DtoAngleZ(dashDir)));
            Instantiate(MyGame.m.resDataBase.GetObjectSource(mEffectBreakExplosionEffect), MyGame.m.toolLoadMusicLevel.currentBossMain.heartPos, Quaternion.identity, MyGame.m.toolLoadMusicLevel.currentBossMain.transform);
            Instantiate(MyGame.m.resDataBase.GetObjectSource(mEffectBreakExplosionSupportEffect), MyGame.m.toolLoadMusicLevel.currentBossMain.heartPos, Quaternion.identity, MyGame.m.toolLoadMusicLevel.currentBossMain.transform);
            MyGame.m.FreezeTime(0.5f);
            AttackOneShot(MyGame.m.toolLoadMusicLevel.currentBossMain);
            TriggerImHereEffect(2.5f);
            oneShot = true;
        }


        // With assist or special, the dash turns toward a live dash-killable bullet or bomber
        // found within 5 units in a 60-degree cone while special is held, or 25 degrees otherwise.
        if (MyGame.m.supportSettingDashAdjust || isSpecial)
        {
            List<Enity> enities = new List<Enity>();
            foreach (Enity v in MyGame.m.toolLoadMusicLevel.GeEntListEX<Bullet>().Where(x => x.canKillByDash))
            {
                if (!v.isDead)
                {
                    enities.Add(v);
                }
            }
            foreach (Enity v in MyGame.m.toolLoadMusicLevel.GeEntListEX<Bomber>().Where(x => x.canKillByDash))
            {
                if (!v.isDead)
                {
                    enities.Add(v);
                }
            }
            Enity targetEnity = null;
            if (isSpecial)
            {
                targetEnity = MyGame.m.toolLoadMusicLevel.SearchRangeEnity(transform.position, enities, dashDir, 5, 60, true);
            }
            else
            {
                targetEnity = MyGame.m.toolLoadMusicLevel.SearchRangeEnity(transform.position, enities, dashDir, 5, 25, true);
            }
            if (targetEnity != null)
            {
                dashDir = (targetEnity.transform.position - transform.transform.position).normalized;
                forceDir = dashDir;
                autoDashPos = true;
            }
        }

        dashTargetPos = (Vector2)transform.position + dashDir * dashDisadd;
        var beforeContect = Vector2.Distance(dashTargetPos, transform.position);
        //檢測型射線彈開牆壁
        if (!CheckWallCircleLine(transform.position, dashTargetPos, scanHurtCollSize, origiHurtCollSize, out dashTargetPos))
        {
            //牆壁切線移動衝刺
            dashTargetPos = GetOverWallDashPos(dashTargetPos, dashDir, 0.1f, 0.5f);
        }
        var afterContect = Vector2.Distance(dashTargetPos, (Vector2)transform.position);
        // The factor is 2 - clamp(after / before, 0, 1): a dash cut from 5 to 2 units runs at 1.6
        // times speed, and a full one at 1.
        dashSpeedAdjust = 2 - Mathf.Clamp(afterContect / beforeContect, 0, 1);
        // For a normal dash, the strike bonus is captured now for DashBossAttack, and a bullet
        // killer effect is spawned along the dash.
        if (!oneShot)
        {
            if (MyGame.m.toolLoadMusicLevel.currentBossMain != null)
            {
                equipCreStrikeBossTempBonusDamage = Mathf.RoundToInt(MyGame.m.toolLoadMusicLevel.currentBossMain.GetHpAndStableHpGap() * 0.06f);
            }
            MyGame.m.toolLoadMusicLevel.CreateEffect(BulletKiller, transform.position, dashDir);
        }
        MyGame.m.toolLoadMusicLevel.CreateEffect(mEffectDash, transform.position, dashDir);
        MyGame.m.toolLoadMusicLevel.CreateEffect(mEffectDashExtra, transform.position, Vector2.zero,standVirtualAxis);

        if (haveEquipCreStrikeBoss)
        {
            MyGame.m.toolLoadMusicLevel.CreateEffect(mEffectDashBattlePlus, transform.position, Vector2.zero, standVirtualAxis);
        }
        if (!oneShot)
        {
            // Only a dash that isn't a one-shot spends a stack; with purple-killer it also grants
            // 0.5 s of invincibility.
            dashStack--;
            if (haveEquipPurpleKiller)
            {
                InvincibleTrigger(0.5f);
            }
        }
        if (autoDashPos && MyGame.m.supportSettingDashShowTip)
        {
            MyGame.m.uiMessageTip.CreateTipCustom(transform.position, "<size=18><color=#BEBEBE>" + MyGame.m.resDataBase.GetLanguageAssetData("langUI", "uiSetting_optionDashSupportMessage", false) + "</color></size>", GameCommonColor.alphaColor, default);
        }
        // The dash origin is stored for TeleplotLastDashPoint.
        lastDashTeleplot = transform.position;
        MyGame.m.achievementManager.CompleteAchievement("ACHV_Game_Dash1000",1);
    }

    public void TriggerImHereEffect(float time)
    {
        // Returns with no segments; otherwise it marks the head and indices 0 and 1, so two
        // segments must exist. An unlimited request while unlimited markers exist keeps them, and
        // any other call replaces the markers and restarts the timer.
        if (standFollowsList.Count <= 0)
        {
            return;
        }

        if (mEffectImHeres.Count > 0)
        {
            if (time == -1 && imHereEffectTime == -1)
            {
                return;
            }
            CancelImHereEffect();
        }
        imHereEffectTime = time;
        imHereEffectCount = 0;
        mEffectImHeres.Add(MyGame.m.toolLoadMusicLevel.CreateEffect(mEffectImHere, transform.position, Vector2.zero, transform));
        for (int i = 0; i < 2; i++)
        {
            mEffectImHeres.Add(MyGame.m.toolLoadMusicLevel.CreateEffect(mEffectImHere, standFollowsList[i].transform.position, Vector2.zero, standFollowsList[i].transform));
        }
    }

    public void CancelImHereEffect()
    {
        for (int i = 0; i < mEffectImHeres.Count; i++)
        {
            if (mEffectImHeres[i] != null)
            {
                mEffectImHeres[i].Dead();
            }
        }
        mEffectImHeres.Clear();
    }

    void StopDash()
    {
        // Also clears super dash, so wall contact applies again.
        isDash = false;
        isSuperDash = false;
    }
    public void Teleplot(Vector2 teleplotPos, bool isForce = false)
    {
        // Segments jump with the head only when isForce is set; otherwise they stay where they
        // are.
        StopDash();
        transform.position = teleplotPos;
        if (isForce)
        {
            foreach (var v in standFollowsList)
            {
                v.transform.position = teleplotPos;
            }
        }
    }
    private void DashLineEffect(Vector2 moveToPos, Color color)
    {
        // Lights the line from the head to moveToPos at full start alpha and half end alpha, for
        // DashEffectUpdate to fade.
        lineRenderer.enabled = true;
        if (GetLastTailPoint() != null)
        {
            for (int i = 0; i < lineColor.Length; i++)
            {
                lineColor[i] = color;
            }
            lineRenderer.startColor = lineColor[0];
            lineRenderer.endColor = lineColor[1];
            lineAlpha[0] = 1;
            lineAlpha[1] = 0.5f;
            lineRenderer.SetPosition(1, transform.position);
            lineRenderer.SetPosition(0, moveToPos);
        }
        else
        {
            Debug.LogError("空");
        }
    }
    public void SnakeBattleControll()
    {
        // Reads battle input each frame unless movement is locked, a wall lock or stun holds, the
        // pause is on, or commands are locked.
        if (isLockMoveControll)
        {
            return;
        }
        if (inBlockCollLockControl)
        {
            //強制按靠牆了
            return;
        }
        if (isStun)
        {
            return;
        }
        if (stopAndWatchDrama)
        {
            return;
        }
        if (isLockPlayerInputCommand)
        {
            return;
        }
        if (MyControll.m.CheckPress(BtnKey.Special))
        {
            isSpecial = true;
        }
        else
        {
            isSpecial = false;
        }
        if (MyControll.m.CheckPress(BtnKey.Special))
        {
            if (energyRedNum + readyTurnRed < energyRedNum)
            {
                List<Enity> enities = MyGame.m.toolLoadMusicLevel.GeEntListByTagName<Energy>("mEnergy");
                Enity targetEnity = MyGame.m.toolLoadMusicLevel.SearchRangeEnity(transform.position, enities, controlMoveDirection, float.PositiveInfinity, 120, false);
                if (currentFocusEnergy != targetEnity)
                {
                    if (currentFocusEnergy != null)
                    {
                        currentFocusEnergy.SwitchFocus(false);
                    }
                    currentFocusEnergy = targetEnity as Energy;
                    if (currentFocusEnergy != null)
                    {
                        currentFocusEnergy.SwitchFocus(true);
                    }
                }
            }
            if (currentFocusEnergy != null)
            {
                SwitchFocusLine(true, currentFocusEnergy.transform.position);
            }
            else
            {
                SwitchFocusLine(false, Vector2.zero);
            }
        }
        else
        {
            // Releasing special unfocuses any energy and hides the line.
            if (currentFocusEnergy != null)
            {
                currentFocusEnergy.SwitchFocus(false);
                currentFocusEnergy = null;
            }
            SwitchFocusLine(false, Vector2.zero);
        }
        // The input direction, snapped to eight ways when that setting is on, then normalised;
        // with no input the dash uses the current facing.
        controlMoveDirection = MyControll.m.DashDir();

        if (MyGame.m.supportSettingForce8DirDash)
        {
            if (controlMoveDirection != Vector2.zero)
            {
                controlMoveDirection = GetForce8DirDir(controlMoveDirection);
            }
        }
        controlMoveDirection=controlMoveDirection.normalized;
        if (controlMoveDirection == Vector2.zero)
        {
            controlMoveDirection = transform.right;
        }
        else if(MyGame.m.supportSettingDashShowTip)
        {
            pointCircleDir.ShowTip(true);
        }
        pointCircleDir.InputByDir(controlMoveDirection);

        if (MyControll.m.ClickButton(BtnKey.Item00))
        {
            ClickItemSkill(0);
        }

        // Any stay-type button holds the magnet.
        PressStaySkill(MyControll.m.CheckPress(BtnKey.Stay) || MyControll.m.CheckPress(BtnKey.Item01) || MyControll.m.CheckPress(BtnKey.Item03));

        // The main stay counts only without the block-scan equipment and outside stay-blocked
        // areas. Releasing it outside story mode resets upload progress and hides the bar.
        if (MyControll.m.CheckPress(BtnKey.Stay) && !haveEquipBlockScan && !isBlockStay)
        {
            isPressMainStay = true;
            //選關卡模式當中會直接開啟做第二之機制
            if (!MyGame.m.isStoryMode)
            {
                if (!MyGame.m.uiStandUploadProcess.isActiveAndEnabled)
                {
                    MyGame.m.uiStandUploadProcess.Show();
                }
            }
        }
        else
        {
            isPressMainStay = false;
            if (!MyGame.m.isStoryMode)
            {
                if (MyGame.m.uiStandUploadProcess.isActiveAndEnabled)
                {
                    closeToAttackCount = 0;
                    MyGame.m.uiStandUploadProcess.Hide();
                }
            }
        }
        if (!MyGame.m.isStoryMode) { 
            if (isForceScanMode
                || MyControll.m.ClickButton(BtnKey.Stay)
                || MyControll.m.ClickButton(BtnKey.Item01)
                || MyControll.m.ClickButton(BtnKey.Item03)
                && !isDash && !isKnocked)
            {
                // A tutorial lock or a stay-blocked area refuses scan mode. Forced scan skips the
                // tutorial warning.
                if (MyGame.m.tutorial != null && MyGame.m.tutorial.lockBtnStay)
                {
                    if (!isForceScanMode)
                    {
                        MyGame.m.uiWarningMessage.SetText(MyGame.m.resDataBase.GetLanguageAssetData("langUI", "uiWarningCommon", true));
                        MyGame.m.uiWarningMessage.Open();
                    }
                    return;
                }
                if (CheckCanStay())
                {
                    return;
                }
                if (!isScanMode)
                {
                    if (ferverLevel == 2 && isPressMainStay)
                    {
                        MyGame.m.uiComboTip.CreateTipCustom(tipPosTop, MyGame.m.resDataBase.GetLanguageAssetData("langUI", "uiTipFullyAttack", false), GameCommonColor.skillRed, default(Color));
                        isFullShoot = true;
                    }
                }
                SwitchScanMode(true);
            }
            // Leaving scan mode needs every stay-type button released and no force, and it is
            // skipped inside a shielder circle.
            if (!isInShielderCircle)
            {
                if (!isForceScanMode && !MyControll.m.CheckPress(BtnKey.Stay)
                    && !MyControll.m.CheckPress(BtnKey.Item01)
                     && !MyControll.m.CheckPress(BtnKey.Item03))
                {
                    SwitchScanMode(false);
                }
            }
        }
        // A press during a dash is buffered in nextAutoDash. A tutorial lock or the pause refuses
        // it with a warning, and starting a dash resets upload progress.
        if (MyControll.m.PhoneDash() || MyControll.m.ClickButton(BtnKey.Dash) || nextAutoDash)
        {
            if (!isDash)
            {
                nextAutoDash = false;
                if (MyGame.m.tutorial != null && MyGame.m.tutorial.lockBtnDash || stopAndWatchDrama)
                {
                    if (!stopAndWatchDrama)
                    {
                        MyGame.m.uiWarningMessage.SetText(MyGame.m.resDataBase.GetLanguageAssetData("langUI", "uiWarningCommon", true));
                    }
                    MyGame.m.uiWarningMessage.Open();
                    return;
                }
                closeToAttackCount = 0;
                Dash();
            }
            else
            {
                nextAutoDash = true;
            }
        }

    }

    private void SwitchEquipRunSpeed(bool b)
    {
        // Acts only on a change. Turning on plays the tip, effect, shake and sound; either way
        // speed is recomputed.
        if (isEquipRunSpeed == b)
        {
            return;
        }
        isEquipRunSpeed = b;
        if (isEquipRunSpeed)
        {
            MyGame.m.uiComboTip.CreateTipCustom(tipPosTop, "啟動加速", Color.white, Color.black);
            MyGame.m.toolLoadMusicLevel.CreateEffect(mEffectStandAccelerateActionLv1, transform.position, Vector2.zero);
            ShakeManager.ItemSpeedRush();
            SoundManager.m.Play("battle_equipCreConditionRunSpeed",true);
        }
        SwitchSpeed();
    }

    private void ClickItemSkill(int index)
    {
        // Casts the item in the given slot, except in story mode. Each case checks its own
        // blocking conditions, then pays sp through CheckAndDoCost before the effect; any success
        // also starts the 7 s magnet buff when that equipment is owned.
        if (MyGame.m.isStoryMode)
        {
            return;
        }
        bool isSuccess = false;

        switch (itmeTagNames[index])
        {
            default:
                break;
            case "equipCreHealPosion":
                if (haveEquipCreHealPosion && CheckAndDoCost("equipCreHealPosion"))
                {
                    SkillEquipCreHealPosion();
                    isSuccess = true;
                }
                break;
            case "equipSpModeBombBall":
                
                // These checks read currentBossMain, so a boss must be loaded, and only one ball
                // may exist at a time.
                if (!MyGame.m.toolLoadMusicLevel.currentBossMain.CheckEnergyCanCreate())
                {
                    MyGame.m.uiWarningMessage.SetText(MyGame.m.resDataBase.GetLanguageAssetData("langUI", "uiWarningCheckAutoCreate", true));
                    MyGame.m.uiWarningMessage.Open();
                    break;
                }
                if(bombBalls.Count != 0)
                {
                    MyGame.m.uiWarningMessage.SetText(MyGame.m.resDataBase.GetLanguageAssetData("langUI", "uiWarningUsing", true));
                    MyGame.m.uiWarningMessage.Open();
                    break;
                }
                if (haveEquipCreBombBall && CheckAndDoCost("equipSpModeBombBall"))
                {
                    SkillEquipCreBombBall();
                    isSuccess = true;
                }
                    break;
            case "equipCreBombBall":
            // The pearl tea tag shares the bomb-ball path and pays the bomb ball's sp cost.
            case "equipPearlMilkTea":
                if (!MyGame.m.toolLoadMusicLevel.currentBossMain.CheckEnergyCanCreate())
                {
                    MyGame.m.uiWarningMessage.SetText(MyGame.m.resDataBase.GetLanguageAssetData("langUI", "uiWarningCheckAutoCreate", true));
                    MyGame.m.uiWarningMessage.Open();
                    break;
                }
                if (bombBalls.Count != 0)
                {
                    MyGame.m.uiWarningMessage.SetText(MyGame.m.resDataBase.GetLanguageAssetData("langUI", "uiWarningUsing", true));
                    MyGame.m.uiWarningMessage.Open();
                    break;
                }
                if (haveEquipCreBombBall && CheckAndDoCost("equipCreBombBall"))
                {
                    SkillEquipCreBombBall();
                    isSuccess = true;
                }
                break;
            case "equipCreCreateManyData":
                if (equipCreateManyData.isActive)
                {
                    MyGame.m.uiWarningMessage.SetText(MyGame.m.resDataBase.GetLanguageAssetData("langUI", "uiWarningUsing", true));
                    MyGame.m.uiWarningMessage.Open();
                    break;
                }
                if (!MyGame.m.toolLoadMusicLevel.currentBossMain.CheckEnergyCanCreate())
                {
                    MyGame.m.uiWarningMessage.SetText(MyGame.m.resDataBase.GetLanguageAssetData("langUI", "uiWarningCheckAutoCreate", true));
                    MyGame.m.uiWarningMessage.Open();
                    break;
                }
                if (haveEquipCreCreateManyData && CheckAndDoCost("equipCreCreateManyData"))
                {
                    SkillEquipCreCreateManyData();
                    isSuccess = true;
                }

                break;
            case "equipCreInvincible":
                if (IsInvincibleBuffActive())
                {
                    MyGame.m.uiWarningMessage.SetText(MyGame.m.resDataBase.GetLanguageAssetData("langUI", "uiWarningUsing", true));
                    MyGame.m.uiWarningMessage.Open();
                    break;
                }
                if (haveEquipCreInvincible && CheckAndDoCost("equipCreInvincible"))
                {
                    // Casting inside the hurt window cancels the pending hit.
                    if (isTryDodge)
                    {
                        isDodgeSuccess = true;
                    }
                    SkillEquipCreInvincible();
                    isSuccess = true;
                }
                break;
            case "equipBoom":
                if (equipBoomBuff.isActive)
                {
                    MyGame.m.uiWarningMessage.SetText(MyGame.m.resDataBase.GetLanguageAssetData("langUI", "uiWarningUsing", true));
                    MyGame.m.uiWarningMessage.Open();
                    break;
                }
                if (haveEquipBoom && CheckAndDoCost("equipBoom"))
                {
                    if (isTryDodge)
                    {
                        isDodgeSuccess = true;
                    }
                    SkillEquipBoom();
                    buffManager.BuffStart(equipBoomBuff);
                    isSuccess = true;
                    MyGame.m.tutorial.TriggerTask(Tutorial.BossTutorialPhase.trySkillUse, true);
                }
                break;
            case "equipFirstAidKit":
                if (equipFirstAidKitAmount > 0)
                {
                    if (SkillEquipFirstAidKitAmount())
                    {
                        equipFirstAidKitAmount--;
                        isSuccess = true;
                    }
                }
                break;
        }
        if (isSuccess)
        {
            if (haveEquipMagneticRange)
            {
                buffManager.BuffStart(equipMagneticRangeBuff);
                magneticLevel = 1;
            }
        }
    }

    public bool CheckAndDoCost(string tagName)
    {
        // Pays the item's sp cost from its equipment data when affordable, and an equal amount is
        // enough: 300 sp pays a 300 cost and leaves 0. Otherwise it warns and returns false with
        // sp untouched.
        var equipmentData = MyGame.m.resDataBase.GetEquipmentAssetData(tagName);
        if (sp >= equipmentData.costSp)
        {
            sp -= equipmentData.costSp;
            return true;
        }
        MyGame.m.uiWarningMessage.SetText(MyGame.m.resDataBase.GetLanguageAssetData("langUI", "uiWarningSp", true));
        MyGame.m.uiWarningMessage.Open();
        return false;
    }

    public int GetAmount(string tag)
    {
        // Remaining charges for a skill tag; unknown tags report 0.
        switch (tag)
        {
            case "equipBoom":
                return equipBoomAmount;
            case "equipFirstAidKit":
                return equipFirstAidKitAmount;
            case "equipCreInvincible":
                return equipCreInvincibleAmount;
            case "equipCreCreateManyData":
                return equipCreCreateManyDataAmount;
            case "equipCreBombBall":
                return equipCreBombBallAmount;
            default:
                return 0;
        }
    }

    private void PressItemSkill(int index, bool isPress)
    {

    }

    private void PressStaySkill(bool isPress)
    {
        if (MyGame.m.isStoryMode)
        {
            return;
        }
        SwitchEquipMagneticRange(isPress);
    }
    private void SkillEquipCreBombBall()
    {
        // Spawns the ball, or its pearl tea variant, with damage 105 + 43 per data segment: 3 data
        // give 234. Damage is computed before the tail is spent.
        string enityTag = enityEquipBombBall;
        string effectTag = mEffectEquipBombBall;
        if (haveEquipPearlMilkTea)
        {
            enityTag = enityEquipPearlMilkTea;
            effectTag = mEffectEquipPearlMilkTea;
        }
        BombBall bombBall = MyGame.m.toolLoadMusicLevel.CreateEnity(enityTag, transform.position) as BombBall;
        int damage = 105 + tailDataNum * 43;
        // Each data segment sends a value-0 recovery missile toward the ball before LossAllPart
        // removes the segments.
        for (int i = 0; i < standFollowsList.Count; i++)
        {
            if (i >= ontologyLengthBase -1)
            {
                MissileRecoverSp missile = null;
                missile = MyGame.m.toolLoadMusicLevel.CreateEnity(MissileHpRecover, standFollowsList[i].transform.position) as MissileRecoverSp;
                if (missile != null)
                {
                    missile.Init(bombBall.transform.position, this, 0);
                }
                missile.SetSpeed(0.5f);
                missile.SetDeadByDistance();
                missile.SetExplosion(mEffectHpRecoverExplosion);
            }
        }
        LossAllPart(true);
        bombBall.SetDamage(damage);
        bombBall.SetEffectTagName(effectTag);
        bombBalls.Add(bombBall);
        MyControll.m.Vibrate(0.5f, 0.15f);
    }

    public void RemoveBombBall(BombBall bombBall)
    {
        bombBalls.Remove(bombBall);
    }

    public void ClearAllBombBall()
    {
        // Fires each remaining ball through Action before the list is emptied.
        for (int i = 0; i < bombBalls.Count; i++)
        {
            if (bombBalls[i] != null)
            {
                if (bombBalls[i].gameObject != null)
                {
                    bombBalls[i].Action();
                }
            }
        }
        bombBalls.Clear();
    }

    private void SkillEquipCreHealPosion()
    {
        // With the skill buff, heals half of hpMax at once (50 at hpMax 100); otherwise the timed
        // buff starts.
        SoundManager.m.Play("battle_equipCreHealPosion", true);
        if (haveEquipCreItemSkillBuff)
        {
            Heal(hpMax * healPosionRatio);
        }
        else
        {
            buffManager.BuffStart(equipHealPosionBuff);
        }

    }

    private void SkillEquipCreHealPosionBuff()
    {
        // One tick is hpMax * 0.5 / 15, about 3.33 at hpMax 100.
        Heal(hpMax * healPosionRatio / healPosionDuration);
    }

    private void SkillEquipCreCreateManyData()
    {
        // Launches 6 tracking missiles to points 7 units out, spaced 60 degrees from a random
        // start. A point outside the camera limits is clamped, moved 13 units along the opposite
        // angle and clamped again; the skill buff changes the energy tag spawned.
        buffManager.BuffStart(equipCreateManyData);

        SoundManager.m.Play("battle_equipCreCreateManyData",true);
        MyGame.m.toolLoadMusicLevel.CreateEnity(mEffectCreateManyData, transform.position);

        float randomStart = UnityEngine.Random.Range(0f, 360f);
        int createEnergyNum = 0;
        if (haveEquipCreItemSkillBuff)
        {
            createEnergyNum = 6;
        }
        else
        {
            createEnergyNum = 6;
        }
        const float createDistance = 7;
        for (int i = 0; i < createEnergyNum; i++)
        {
            float distanceAngle = 360 / createEnergyNum;
            Vector2 spawnPos = AngleTool.GetCirelePos(randomStart + i * distanceAngle, createDistance, transform.position);
            if (MyGame.m.cameraFollow.CheckOverLimitOutside(spawnPos))
            {
                spawnPos = MyGame.m.cameraFollow.FilterOutline(spawnPos, 0.9f);
                spawnPos = AngleTool.GetCirelePos(randomStart + i * distanceAngle + 180, createDistance + 6, spawnPos);
                spawnPos = MyGame.m.cameraFollow.FilterOutline(spawnPos, 0.9f);

            }
            EffectMissile missile = MyGame.m.toolLoadMusicLevel.CreateEnity(trackDataMissileForWhite, transform.position) as EffectMissile;
            if (missile != null)
            {
                if (haveEquipCreItemSkillBuff)
                {
                    missile.Init(spawnPos, 2, mEffectTrackDataMissileExplosion, mEnergyPlayerCreateAddTime);
                }
                else
                {
                    missile.Init(spawnPos, 2, mEffectTrackDataMissileExplosion, mEnergyPlayerCreate);
                }
            }
        }
    }
    private void SkillEquipCreInvincible()
    {
        // Blue-all material and invincibility without a marker, 2.5 s with the skill buff or 1.5 s
        // without, plus the matching buff, then speed recomputed. SnakeMove also casts this on
        // every wrap-around.
        SoundManager.m.Play("battle_equipCrossSide",true);
        MyGame.m.toolLoadMusicLevel.CreateEffect(mEffectEquipCreInvincible, transform.position);
        SwitchMatFilter(MatType.BlueAll);
        isBuffEquipCreInvincibleHurtedCheck = true;
        if (haveEquipCreItemSkillBuff)
        {
            InvincibleTrigger(2.5f,false);
            buffManager.BuffStart(equipCreInvincibleLongBuff);
        }
        else
        {
            InvincibleTrigger(1.5f,false);
            buffManager.BuffStart(equipCreInvincibleBuff);
        }
        SwitchSpeed(ferverLevel);
    }
    private void SkillEquipBoom()
    {
        // Grants 0.5 s of invincibility and spawns the boosted or normal boom effect along the
        // last dash direction.
        InvincibleTrigger(0.5f);
        ShakeManager.Resonance();
        if (haveEquipCreItemSkillBuff)
        {
            MyGame.m.toolLoadMusicLevel.CreateEffect(mEffectBoomKillerPlus, transform.position, dashDir);
        }
        else
        {
            MyGame.m.toolLoadMusicLevel.CreateEffect(mEffectBoomKiller, transform.position, dashDir);
        }

        MyControll.m.Vibrate(0.8f, 0.2f);
    }

    private bool SkillEquipFirstAidKitAmount()
    {
        // Heals 75 only below full hp. At full hp it warns and returns false, so the caller keeps
        // the charge.
        if (hp < hpMax)
        {
            MyGame.m.uiComboTip.CreateTipCustom(tipPosBot, MyGame.m.resDataBase.GetLanguageAssetData("langUI", "uiTipItemHpRecover",false), GameCommonColor.skillGreen, default);
            MyGame.m.uiTransferBG.InSceneFlash(GameCommonColor.healingBg, 0.1f);
            Heal(75);
            return true;
        }
        MyGame.m.uiWarningMessage.SetText(MyGame.m.resDataBase.GetLanguageAssetData("langUI", "uiWarningFullHp", true));
        MyGame.m.uiWarningMessage.Open();
        return false;
    }
    private void SwitchEquipMagneticRange(bool b)
    {
        // Held with the magnet equipment, pointColl grows to 2.1 with the range effect shown;
        // release or a stay-blocked area restores size 1 and hides both effects.
        if (isBlockStay)
        {
            b = false;
        }
        if (b)
        {
            if (haveEquipMagneticRange)
            {
                switch (magneticLevel)
                {
                    case 0:
                    case 1:
                        effectMagneticRange.SetActive(true);
                        effectMagneticRangePlus.SetActive(false);
                        pointColl.SetCircleSize(2.1f);
                        break;
                }
            }
        }
        else
        {
            effectMagneticRangePlus.SetActive(false);
            effectMagneticRange.SetActive(false);
            pointColl.SetCircleSize(1);
        }
    }

    public void RecoverSp(float value)
    {
        // Gains are capped at spMax by the setter.
        sp += value;
    }

    public void Heal(float value)
    {
        // The shown number is truncated to an int, and hp is capped at hpMax by the setter.
        MyGame.m.uiDamageNumber.CreateDamageText(transform.position, (int)value, false, 0, GameCommonColor.skillGreen);
        MyGame.m.toolLoadMusicLevel.CreateEffect(mEffectHpRecover01, transform.position, Vector2.zero, standVirtualAxis);
        hp += value;
        RefreshUIHurt();
    }
    private void Stun(float time)
    {
        // Stops input and movement for time seconds, counted in Update.
        isStun = true;
        stunTime = time;
        stunCount = 0;
    }

    public void SnakeMoveControll()
    {
        // Releases are dropped from the record before the move-lock check, so they are tracked
        // even while locked. New presses are then added and the head faces the newest held key,
        // reversed when inverse move is on.
        if (MyControll.m.ClickButton(BtnKey.Right) || MyControll.m.ClickButton(BtnKey.Down) || MyControll.m.ClickButton(BtnKey.Left) || MyControll.m.ClickButton(BtnKey.Up))
        {
            nextAutoDash = false;
        }

        if (!MyControll.m.ArrowKeysIsPress(BtnKey.Right))
        {
            arrowKeyLimitList.RemoveAt(BtnKey.Right);
        }
        if (!MyControll.m.ArrowKeysIsPress(BtnKey.Left))
        {
            arrowKeyLimitList.RemoveAt(BtnKey.Left);
        }
        if (!MyControll.m.ArrowKeysIsPress(BtnKey.Up))
        {
            arrowKeyLimitList.RemoveAt(BtnKey.Up);
        }
        if (!MyControll.m.ArrowKeysIsPress(BtnKey.Down))
        {
            arrowKeyLimitList.RemoveAt(BtnKey.Down);
        }

        if (isLockPlayerInputMove)
        {
            return;
        }
        string moveMode = "Record";
        //檢視方法 1.最後鍵按住的壓倒優先權 2.最先壓的優先權
        switch (moveMode)
        {
            case "Class":
                if (MyControll.m.ArrowKeys(BtnKey.Right))
                {
                    transform.rotation = Quaternion.Euler(0, 0, 0);
                    MyGame.m.tutorial.CompleteCondition(Tutorial.BossTutorialPhase.tryMove, 0);
                    if (isInverseMove)
                    {
                        transform.rotation = Quaternion.Euler(0, 0, 180);
                    }
                }
                if (MyControll.m.ArrowKeys(BtnKey.Left))
                {
                    transform.rotation = Quaternion.Euler(0, 0, 180);
                    MyGame.m.tutorial.CompleteCondition(Tutorial.BossTutorialPhase.tryMove, 1);
                    if (isInverseMove)
                    {
                        transform.rotation = Quaternion.Euler(0, 0, 0);
                    }
                }
                if (MyControll.m.ArrowKeys(BtnKey.Up))
                {
                    transform.rotation = Quaternion.Euler(0, 0, 90);
                    MyGame.m.tutorial.CompleteCondition(Tutorial.BossTutorialPhase.tryMove, 2);
                    if (isInverseMove)
                    {
                        transform.rotation = Quaternion.Euler(0, 0, -90);
                    }
                }
                if (MyControll.m.ArrowKeys(BtnKey.Down))
                {
                    transform.rotation = Quaternion.Euler(0, 0, -90);
                    MyGame.m.tutorial.CompleteCondition(Tutorial.BossTutorialPhase.tryMove, 3);
                    if (isInverseMove)
                    {
                        transform.rotation = Quaternion.Euler(0, 0, 90);
                    }
                }
                break;
            case "Record":
                if (MyControll.m.ArrowKeys(BtnKey.Right))
                {
                    arrowKeyLimitList.AddItemDontSame(BtnKey.Right);
                    MyGame.m.tutorial.CompleteCondition(Tutorial.BossTutorialPhase.tryMove, 0);
                }
                if (MyControll.m.ArrowKeys(BtnKey.Left))
                {
                    arrowKeyLimitList.AddItemDontSame(BtnKey.Left);
                    MyGame.m.tutorial.CompleteCondition(Tutorial.BossTutorialPhase.tryMove, 1);
                }
                if (MyControll.m.ArrowKeys(BtnKey.Up))
                {
                    arrowKeyLimitList.AddItemDontSame(BtnKey.Up);
                    MyGame.m.tutorial.CompleteCondition(Tutorial.BossTutorialPhase.tryMove, 2);

                }
                if (MyControll.m.ArrowKeys(BtnKey.Down))
                {
                    arrowKeyLimitList.AddItemDontSame(BtnKey.Down);
                    MyGame.m.tutorial.CompleteCondition(Tutorial.BossTutorialPhase.tryMove, 3);
                }

                // Only the newest held key sets the facing; an empty record keeps the current
                // facing.
                if (arrowKeyLimitList.CountItem() > 0)
                {
                    switch (arrowKeyLimitList.GetItemNewest())
                    {
                        case BtnKey.Right:
                            transform.rotation = Quaternion.Euler(0, 0, 0);
                            if (isInverseMove)
                            {
                                transform.rotation = Quaternion.Euler(0, 0, 180);
                            }
                            break;
                        case BtnKey.Left:
                            transform.rotation = Quaternion.Euler(0, 0, 180);
                            if (isInverseMove)
                            {
                                transform.rotation = Quaternion.Euler(0, 0, 0);
                            }
                            break;
                        case BtnKey.Up:
                            transform.rotation = Quaternion.Euler(0, 0, 90);
                            if (isInverseMove)
                            {
                                transform.rotation = Quaternion.Euler(0, 0, -90);
                            }
                            break;
                        case BtnKey.Down:
                            transform.rotation = Quaternion.Euler(0, 0, -90);
                            if (isInverseMove)
                            {
                                transform.rotation = Quaternion.Euler(0, 0, 90);
                            }
                            break;
                    }
                }
                break;
        }

    }

    public void ForceDirMove(BtnKey btnKey)
    {
        // Records the key as pressed and faces it directly, without inverse move.
        switch (btnKey)
        {
            case BtnKey.Right:
            case BtnKey.Left:
            case BtnKey.Up:
            case BtnKey.Down:
                arrowKeyLimitList.AddItemDontSame(btnKey);
                ForceMove(btnKey);
                break;
        }
    }

    public IEnumerator SwitchDashParticleSystem(float delayTime)
    {
        var v = dashParticleSystem.emission;
        v.enabled = true;
        yield return new WaitForSeconds(delayTime);
        v.enabled = false;
    }

    private void StayUpdate()
    {

    }

    public void SwitchScanMode(bool b)
    {
        // Entering hides the segments and shrinks the hurt collider. If the main stay is held, it
        // picks the upload interval table from the fever level and may arm the first shot. Leaving
        // resets upload state, bulletVirtualValue and the collider, and shows the segments except
        // in Zone06.
        if (isBlockStay)
        {
            b = false;
        }
        if (b)//滯留模式
        {
            if (MyGame.m.isEvtadexMode)
            {
                Debug.Log("測試模式下的LOG:用來看一直DaDaDa縮起來的BUG問題");
            }
            SoundManager.m.Play("battle_stay",true);
            scanModeEffect.SetColorRule(ontologyLengthBase, energyRedNum);
            float timeAdd = 0.3f;
            //滯留
            if (isNearDeath)
            {
                hurtColl.SetCircleSize(nearDeathHurtCollSize);
            }
            else
            {
                hurtColl.SetCircleSize(scanHurtCollSize);
            }
            scanModeEffect.TriggerOn(tailDataNum + ontologyLengthBase, ontologyLengthBase, energyRedNum, timeAdd * 2);
            MyControll.m.SwitchPhoenController(true);
            isScanMode = true;
            //隱身物件
            foreach (var v in standFollowsList)
            {
                v.Hide();
            }
            if (isPressMainStay)
            {
                if (haveEquipFirstShoot)
                {
                    // The first shot arms only outside fever level 2 with exactly one data
                    // segment.
                    if (ferverLevel != 2 && isPressMainStay)
                    {
                        if (tailDataNum == 1)
                        {
                            SetIsFirstShoot(true);
                        }
                    }
                }
                MyGame.m.tutorial.TriggerTask(Tutorial.BossTutorialPhase.tryStay, true);
                if (!MyGame.m.isStoryMode)
                {
                    MyGame.m.uiStandUploadProcess.Show();
                }
                // Fever level 1 shares the normal interval table; only level 2 uses the fever
                // table.
                uploadLevel = ferverLevel;

                switch (uploadLevel)
                {
                    case 0:
                    case 1:
                        currentCloseAttackTimeSet = closeToAttackTimeSet;
                        if (haveEquipShootingAttatkUp)
                        {
                            currentCloseAttackTimeSet = closeToAttackTimeSetPlus;
                        }
                        break;
                    case 2:
                        currentCloseAttackTimeSet = closeToAttackTimeFerverSet;
                        break;
                }
                closeToAttackTime = currentCloseAttackTimeSet[0];
            }

            return;
        }
        MyControll.m.SwitchPhoenController(false);
        scanModeEffect.TriggerOff();
        isScanMode = false;
        SetIsFirstShoot(false);
        bulletVirtualValue = 0;
        closeToAttackCount = 0;
        uploadLevel = 0;
        closeToAttackLevel = 0;
        shootingComboCount = 0;
        MyGame.m.uiStandUploadProcess.Hide();
        if (MyGame.m.mapZone != null)
        {
            if (MyGame.m.mapZone.ZoneName == "Zone06")
            {
                foreach (var v in standFollowsList)
                {
                    v.Hide();
                }
            }
            else
            {
                foreach (var v in standFollowsList)
                {
                    v.Show();
                }
            }
        }
        else
        {
            foreach (var v in standFollowsList)
            {
                v.Show();
            }
        }
        if (isNearDeath)
        {
            hurtColl.SetCircleSize(nearDeathHurtCollSize);
        }
        else
        {
            hurtColl.SetCircleSize(origiHurtCollSize);
        }


    }

    public void SetGravity(bool b, float gravityPower = 7)
    {
        // The loop sound toggles only on a change, but the power is always stored, so Reborn's
        // call sets it to 0.
        if (isGravity != b)
        {
            if (b)
            {
                SoundManager.m.PlayLoopAudio("zone_gravity", -1, 1, -1);
            }
            else
            {
                SoundManager.m.StopLoopAudio("zone_gravity", -1);
            }
        }
        isGravity = b;
        this.gravityPower = gravityPower;
    }
    void SetIsFirstShoot(bool b)
    {
        // Arming needs at least one data segment; disarming always hides the effect.
        if (b)
        {
            if (tailDataNum > 0)
            {
                isFirstShoot = true;
                effectStandFirstShoot.SetActive(true);
            }
        }
        else
        {
            isFirstShoot = false;
            effectStandFirstShoot.SetActive(false);
        }
    }
    public void ForceMove(BtnKey btnKey)
    {

        // Faces the key without the inverse-move reversal.
        switch (btnKey)
        {
            case BtnKey.Right:
                transform.rotation = Quaternion.Euler(0, 0, 0);
                break;
            case BtnKey.Left:
                transform.rotation = Quaternion.Euler(0, 0, 180);
                break;
            case BtnKey.Up:
                transform.rotation = Quaternion.Euler(0, 0, 90);
                break;
            case BtnKey.Down:
                transform.rotation = Quaternion.Euler(0, 0, -90);
                break;
        }
    }

    public void SnakeMove()
    {
        // Computes the next head position, applies the edge rules, then commits it and records a
        // step for the tail. Knockback, scan mode and dash override the normal step in that order,
        // each later one winning.
        if (isLockMoveControll)
        {
            return;
        }
        if (stopAndWatchDrama)
        {
            return;
        }
        if (isStun)
        {
            return;
        }
        if (inBlockCollLockControl)
        {
            return;
        }
        Vector3 snakeMovePos = transform.position;
        if (isAutoMove)
        {
            // Walks grid / moveStepTime units per second along the facing, or only while an arrow
            // is held when auto move is off.
            snakeMovePos = transform.position + transform.right * MyGame.m.grid * Time.deltaTime * (1 / moveStepTime);
        }
        else
        {
            if (MyControll.m.ArrowKeysIsPress(BtnKey.Up) || MyControll.m.ArrowKeysIsPress(BtnKey.Down) || MyControll.m.ArrowKeysIsPress(BtnKey.Left) || MyControll.m.ArrowKeysIsPress(BtnKey.Right))
            {
                snakeMovePos = transform.position + transform.right * MyGame.m.grid * Time.deltaTime * (1 / moveStepTime);
            }
        }
        if (isGravity)
        {
            snakeMovePos += new Vector3(0, -1) * Time.deltaTime * gravityPower;
        }
        if (isKnocked)
        {
            snakeMovePos = transform.position;
        }
        if (isScanMode)
        {
            // Scan mode moves along the stick at 3 units per second times the ratio, halved while
            // an armed first shot is charged.
            if (haveEquipFirstShoot && isFirstShoot && isPressMainStay)
            {
                snakeMovePos = (Vector2)transform.position + MyControll.m.StickDir().normalized * Time.deltaTime * stayMoveSpeed * stayMoveSpeedAddRatio * 0.5f;
            }
            else
            {
                snakeMovePos = (Vector2)transform.position + MyControll.m.StickDir().normalized * Time.deltaTime * stayMoveSpeed * stayMoveSpeedAddRatio;
            }
            // Stored for knockbacks that happen in scan mode.
            scanModeMoveDir = ((Vector2)snakeMovePos - (Vector2)transform.position).normalized;
            if (isGravity)
            {
                snakeMovePos += new Vector3(0, -1) * Time.deltaTime * gravityPower;
            }
        }
        if (isDash)
        {
            snakeMovePos = transform.position;
        }

        // Outside story mode, crossing the camera's outer rect wraps to the opposite side with
        // cross-side equipment, unless knocked or within the 13 s block; otherwise the head is
        // clamped and knocked back.
        if (!MyGame.m.isStoryMode)
        {
            bool isTeleplot = false;
            if (!isKnocked && !blueOutsideBlockBuff.isActive && haveEquipCrossSide)
            {
                snakeMovePos = CheckTeleplot(snakeMovePos, out isTeleplot);
            }
            else
            {
                snakeMovePos = CheckLimitOutside(snakeMovePos);
            }

            if (isTeleplot)
            {
                // A dash through the edge ends, but its remaining distance is added past the wrap
                // point. The wrap also casts the invincibility skill at no cost and starts the
                // block buff.
                if (isDash)
                {
                    StopDash();
                    var dashDistance = Vector2.Distance(dashTargetPos, transform.position);
                    snakeMovePos = snakeMovePos + (Vector3)(dashDistance * dashDir);
                }
                MyControll.m.Vibrate(0.6f, 0.15f);
                MyGame.m.toolLoadMusicLevel.CreateEffect(standTeleplotEffect, snakeMovePos);
                SkillEquipCreInvincible();
                EffectMissile missile = MyGame.m.toolLoadMusicLevel.CreateEnity(trackDataMissile, transform.position) as EffectMissile;
                if (missile != null)
                {
                    missile.Init(snakeMovePos, 2, standTeleplotEffect, null);
                }
                buffManager.BuffStart(blueOutsideBlockBuff);
                MyGame.m.battleBlueOutsideLine.Show(false);
                MyGame.m.battleBlueOutsideLine.TriggerAnim("t_show");
            }

        }

        bool needCheckTailControll = !isImpackBack;
        if (needCheckTailControll)
        {
            transform.position = snakeMovePos;

            foreach (var v in standFollowsList)
            {
                v.Move(needCheckTailControll);
            }
            // The recorded step is what the segments replay; with gravity it records a point ahead
            // by twice this frame's fall.
            moveStepData.Set(transform.position, transform.rotation);
            if (isGravity)
            {
                moveStepData.Set(transform.position + new Vector3(0, -1) * Time.deltaTime * gravityPower*2, transform.rotation);
            }
            moveStepDataSheets.AddItem(moveStepData);
        }
    }
    Vector3 CheckTeleplot(Vector3 nextPos, out bool isTeleplot)
    {
        // area.x and area.y act as the low edges, and area.width and area.height as the high
        // edges. Only one axis wraps per call, x first.
        Rect area = MyGame.m.cameraFollow.outsideRect;
        isTeleplot = false;
        if (nextPos.x > area.width)
        {
            isTeleplot = true;
            nextPos = new Vector3(area.x, nextPos.y, nextPos.z);
        }
        else if (nextPos.x < area.x)
        {
            isTeleplot = true;
            nextPos = new Vector3(area.width, nextPos.y, nextPos.z);
        }
        else if (nextPos.y > area.height)
        {
            isTeleplot = true;
            nextPos = new Vector3(nextPos.x, area.y, nextPos.z);
        }
        else if (nextPos.y < area.y)
        {
            isTeleplot = true;
            nextPos = new Vector3(nextPos.x, area.height, nextPos.z);
        }
        return nextPos;
    }
    Vector3 CheckLimitOutside(Vector3 nextPos)
    {
        // Clamps to the same edges and knocks the head away from a point one unit past the
        // crossing, so the push points back inside.
        Rect area = MyGame.m.cameraFollow.outsideRect;
        bool isDamagedCross = false;
        Vector2 virtualDir = Vector2.zero;
        if (nextPos.x > area.width)
        {
            isDamagedCross = true;
            virtualDir = (Vector2)nextPos + Vector2.right;
            nextPos = new Vector3(area.width, nextPos.y, nextPos.z);
        }
        else if (nextPos.x < area.x)
        {
            isDamagedCross = true;
            virtualDir = (Vector2)nextPos - Vector2.right;
            nextPos = new Vector3(area.x, nextPos.y, nextPos.z);
        }
        else if (nextPos.y > area.height)
        {
            isDamagedCross = true;
            virtualDir = (Vector2)nextPos + Vector2.up;
            nextPos = new Vector3(nextPos.x, area.height, nextPos.z);
        }
        else if (nextPos.y < area.y)
        {
            isDamagedCross = true;
            virtualDir = (Vector2)nextPos - Vector2.up;
            nextPos = new Vector3(nextPos.x, area.y, nextPos.z);
        }
        if (isDamagedCross)
        {
            float controllRatio = (MyGame.m.grid * (1.0f / moveStepTime));
            if (isScanMode)
            {
                controllRatio = 3;
            }
            controllRatio /= 14;
            if (controllRatio > 1)
            {
                controllRatio = 1;
            }
            Knocked(virtualDir);
            MyGame.m.battleOutsideLine.TriggerCollide();
            if (blueOutsideBlockBuff.isActive)
            {
                MyGame.m.uiWarningMessage.SetText(MyGame.m.resDataBase.GetLanguageAssetData("langUI", "uiWarningBlockCorss", true));
                MyGame.m.uiWarningMessage.Open();
            }
        }
        return nextPos;
    }

    private void AllTailToZero(bool heavyCost = true)
    {
        // Puts every segment on the head and clears its path. heavyCost also clears the head's
        // path and resizes the buffers.
        if (heavyCost)
        {
            foreach (var v in standFollowsList)
            {
                v.moveStepDataSheets.Clear();
                v.transform.position = transform.position;
            }
            moveStepDataSheets.Clear();
            RefreshMoveStep();
        }
        else
        {
            foreach (var v in standFollowsList)
            {
                v.moveStepDataSheets.Clear();
                v.transform.position = transform.position;
            }
        }
    }

    public void TriggerFeverNew(int inPutFerverLevel, bool isShowTip = false)
    {
        // Ignores a repeat of the current level. A rise to 2 plays the trigger effects, schedules
        // onFeverSpeedUp after 0.3 s, which also cancels other pending Invokes on this component,
        // and gives 2 s of invincibility with gold.
        bool isLevelUp = false;
        //已經到最高了就不送升級訊息
        if (inPutFerverLevel == ferverLevel)
        {
            return;
        }
        else
        {
            if (inPutFerverLevel > ferverLevel)
            {
                isLevelUp = true;
            }
            else
            {
                isLevelUp = false;
            }
        }
        ferverLevel = inPutFerverLevel;
        if (isLevelUp)
        {
            switch (inPutFerverLevel)
            {
                case 1:
                    break;
                case 2:
                    MyGame.m.toolLoadMusicLevel.CreateEffect(standAccelerateBornEffect, transform.position, Vector2.zero);
                    SoundManager.m.Play("battle_feverTrigger",true);
                    CancelInvoke();
                    Invoke("onFeverSpeedUp", 0.3f);
                    if (haveEquipGold == true)
                    {
                        InvincibleTrigger(2);
                    }
                    break;
            }
            // Any rise reveals boss weakness points at the equipment's attack level (1 to 3, else
            // 0) and fires missiles at them, so a boss must be loaded.
            int triggerLevel = 0;
            switch (e.equipWeaknessAttackLevel)
            {
                case 1:
                    triggerLevel = 1;
                    break;
                case 2:
                    triggerLevel = 2;
                    break;
                case 3:
                    triggerLevel = 3;
                    break;
                case 0:
                    break;
            }
            var attackPoints = MyGame.m.toolLoadMusicLevel.currentBossMain.ShowAttackPoint(triggerLevel);
            if (attackPoints != null && attackPoints.Length > 0)
            {
                TriggerBossWeakness(attackPoints, MyGame.m.toolLoadMusicLevel.currentBossMain);
            }
        }
        else
        {
            // A drop while in fever ends it: speed, material, combo and loop sound are reset, and
            // the boss hides its weakness points.
            if (isFever)
            {
                effectSpeedEquipRush.SetActive(false);
                SoundManager.m.StopLoopAudio("battle_feverKeeping", -1);
                SwitchSpeed();
                SwitchMatFilter(MatType.Commom);
                getEnergyComboCount = 0;
                MyGame.m.uiComboTip.CreateTipCustom(transform.position, MyGame.m.resDataBase.GetLanguageAssetData("langUI", "uiTipColdDown", false));
                if (MyGame.m.toolLoadMusicLevel.currentBossMain != null)
                {
                    MyGame.m.toolLoadMusicLevel.currentBossMain.DelayHideWeaknessPoint();
                }
            }
        }
        isFever = isLevelUp;
    }

    public void StopAndWatchDramaPure(bool b)
    {
        // Sets only the pause flag, without any effects.
        stopAndWatchDrama = b;
    }
    public void StopAndWatchDrama(bool b = false, bool isTempStop = false, float tempStopTime = 0, bool noEffect = false)
    {
        // Pauses (b true) or resumes control. With isTempStop, Update resumes after tempStopTime.
        // Pausing collapses the tail, forces scan mode and, unless noEffect, grants unlimited
        // invincibility, plus the communication effect for a battle pause that isn't temporary.
        stopAndWatchDrama = b;
        if (isTempStop)
        {
            isStopAndWatchDrama = true;
            stopAndWatchDramaCount = tempStopTime;
        }
        else
        {
            isStopAndWatchDrama = false;
            stopAndWatchDramaCount = 0;
        }
        if (b)
        {
            AllTailToZero();
            MyGame.m.stand.isForceScanMode = true;
            if (!noEffect)
            {
                if (MyGame.m.isStoryMode)
                {
                    MyGame.m.stand.InvincibleTrigger(-1, false);
                }
                else
                {
                    MyGame.m.stand.InvincibleTrigger(-1);
                    if (!isTempStop)
                    mEffectImHereCommunication.SetActive(true);
                }
            }
        }
        else
        {
            // Resuming ends invincibility in story mode, or leaves 2 s of it in battle along with
            // a start effect.
            MyGame.m.stand.isForceScanMode = false;
            mEffectImHereCommunication.SetActive(false);
            if (MyGame.m.isStoryMode)
            {
                InvincibleEnd();
            }
            else
            {
                MyGame.m.stand.InvincibleTrigger(2, !noEffect);
                MyGame.m.toolLoadMusicLevel.CreateEffect(mEffectPlayerStart, transform.position, Vector2.zero);
            }
        }
    }
    public bool CheckStopAndWatchDrama()
    {
        return stopAndWatchDrama;
    }
    private void onFeverSpeedUp()
    {
        // Runs only if fever is still on when the delayed call fires.
        if (isFever)
        {

            effectSpeedEquipRush.SetActive(true);
            SoundManager.m.PlayLoopAudio("battle_feverKeeping", -1f,1f,-1);

            SwitchSpeed(ferverLevel);
            SwitchMatFilter(MatType.Gold);
            ShakeManager.OneShot();
            Instantiate(MyGame.m.resDataBase.GetObjectSource("standAccelerateActionEffect"), transform.position, Quaternion.identity, transform);
            MyGame.m.uiComboTip.CreateTipCustom(transform.position, MyGame.m.resDataBase.GetLanguageAssetData("langUI", "uiInBattleTip_OverLoad",false), Color.white, Color.black);
            InvincibleTrigger(0.5f, false);
            if (haveEquipGold == true)
            {
                ShakeManager.Resonance();
                Instantiate(MyGame.m.resDataBase.GetObjectSource(mEffectBoomKillerGold), transform.position, Quaternion.Euler(0, 0, AngleTool.dir2DtoAngleZFlip(dashDir)));
            }
        }
    }

    Vector2 GetForce8DirDir(Vector2 inputDir)
    {
        // The index comes from GetAngleEightWay with a 12.5 margin. The diagonals returned are not
        // unit length, and the caller normalises them.
        switch (AngleTool.GetAngleEightWay(AngleTool.dir2DtoAngleZ(inputDir), 12.5f))
        {
            case 0:
                inputDir = new Vector2(-1, 0);
                break;
            case 1:
                inputDir = new Vector2(-1, -1);
                break;
            case 2:
                inputDir = new Vector2(0, -1);
                break;
            case 3:
                inputDir = new Vector2(1, -1);
                break;
            case 4:
                inputDir = new Vector2(1, 0);
                break;
            case 5:
                inputDir = new Vector2(1, 1);
                break;
            case 6:
                inputDir = new Vector2(0, 1);
                break;
            case 7:
                inputDir = new Vector2(-1, 1);
                break;
        }
        return inputDir;
    }
    public void SwitchColl(bool b)
    {
        // Turns the hurt and block colliders on or off together.
        hurtColl.circleCollider2D.enabled = b;
        blockColl.circleCollider2D.enabled = b;
    }
    public void SwitchMatFilter(MatType type)
    {
        // Blue needs a third segment (index 2). CancelBlue reverts only the blue-all material: to
        // gold during fever level 2, otherwise to normal.
        switch (type)
        {
            case MatType.Commom:
                if (MyGame.m.isStoryMode)
                {
                    SwitchMat(0);
                }
                else
                {
                    SwitchMat(1);
                }
                break;
            case MatType.Blue:
                if (standFollowsList[2] != null)
                {
                    standFollowsList[2].blueBuff.SetActive(true);
                }
                break;
            case MatType.BlueAll:
                SwitchMat(4);
                break;
            case MatType.Gold:
                SwitchMat(2);
                break;
            case MatType.CancelBlue:
                if (currentMatIndex == 4)
                {
                    if (isFever && ferverLevel == 2)
                    {
                        SwitchMatFilter(MatType.Gold);
                    }
                    else
                    {
                        SwitchMatFilter(MatType.Commom);
                    }
                }
                break;
        }
    }
    public void SwitchMat(int index)
    {
        // Applies the material index to the head and every segment; newly added segments take
        // currentMatIndex in Init.
        currentMatIndex = index;
        spriteRenderer.material = standMat[index];
        foreach (var v in standFollowsList)
        {
            v.SwitchMat(index);
        }
    }
    /// <summary>
    /// 最小單位獲得一份數據 數據種類:藍 黑 紫
    /// </summary>
    public void GetPartPoint(int value = 1, EnergyDataType energyDataType = EnergyDataType.White, EnergyFollowBornEffect energyFollowBornEffect = EnergyFollowBornEffect.None)
    {
        //1.尾巴長度增加
        ontologyLength++;

        // ontologyLength and the fever cooldown update even when the cap stops the segment from
        // being added. Support attack fires a weakness missile at the boss heart on every pickup
        // except the extra gift, so it needs a loaded boss, and buff energy sends an 8-sp recovery
        // missile.
        if (haveEquipSupportAttack && energyFollowBornEffect != EnergyFollowBornEffect.AnotherGift)
        {
            Transform[] transforms = { MyGame.m.toolLoadMusicLevel.currentBossMain.heart.transform };
            TriggerBossWeakness(transforms, MyGame.m.toolLoadMusicLevel.currentBossMain);
        }

        if (energyDataType == EnergyDataType.Buff)
        {
            CreateMissileRecoverSp(transform.position, 8);
        }

        getEnergyComboCount = tailDataNum;
        feverColddownCount = feverColddownTime;

        int tailDataMax = DataLimitConditionBySuitEquip(false);
        // At or above the data cap, 6 by default or 12 for TypeB, no segment is added and a max
        // tip shows.
        if (tailDataNum >= tailDataMax)
        {
            MyGame.m.uiComboTip.CreateTipCustom(transform.position, MyGame.m.resDataBase.GetLanguageAssetData("langUI", "uiTipDataGetMax", false));
            return;
        }
        for (int i = 0; i < value; i++)
        {
            // A dead pooled segment is reused first. A new one is instantiated far from play at
            // (100, 0) and added to both the list and the pool.
            StandFollow newStand = GetStandFollowPool();
            if (newStand != null)
            {
                newStand.gameObject.SetActive(true);
                standFollowsList.Add(newStand);
                newStand.Init(standFollowsList.Count - 1, standFollowsList, currentMatIndex, energyDataType);
                newStand.Show();
                newStand.master = this;
                newStand.BornInvincible();
            }
            else
            {
                StandFollow newFollow = Instantiate(standFollowSample, new Vector3(100, 0, 0), Quaternion.identity).GetComponent<StandFollow>();
                standFollowsList.Add(newFollow);
                standFollowsPool.Add(newFollow);
                newFollow.master = this;
                newFollow.Init(standFollowsList.Count - 1, standFollowsList, currentMatIndex, energyDataType);
                newFollow.Show();
                newFollow.BornInvincible();
                newStand = newFollow;
            }

            switch (energyFollowBornEffect)
            {
                case EnergyFollowBornEffect.None:
                    break;
                case EnergyFollowBornEffect.AnotherGift:
                    MyGame.m.toolLoadMusicLevel.CreateEffect(mEffectAnotherGift, newStand.transform.position, Vector2.zero, newStand.transform);
                    break;
                default:
                    break;
            }
        }

        // Reindexes and resizes the step buffers, then shows the combo tip with the fever level
        // and the percentage.
        RefreshFollowIndex();
        RefreshMoveStep();
        MyGame.m.uiComboTip.CreateTip(transform.position + new Vector3(0, 1, 0), ferverLevel, GetComboPersent());
    }

    private void RefreshMoveStep(int spaceAdjustValue = 0)
    {
        // Steps of lag per segment: ceil(moveStepTime / 0.0175), overridden to 3, 4 or 5 for steps
        // in [0.05, 0.07), [0.07, 0.09) and [0.09, 0.11). So 0.055 gives 3 and 0.15 gives 9. The
        // head and segment buffers take that size, and the smoothing buffers one more.
        int refreshValue = (int)Mathf.Ceil(moveStepTime / 0.0175f);
        if (moveStepTime >= 0.05f && moveStepTime < 0.07f)
        {
            refreshValue = 3;
        }
        if (moveStepTime >= 0.07f && moveStepTime < 0.09f)
        {
            refreshValue = 4;
        }
        if (moveStepTime >= 0.09f && moveStepTime < 0.11f)
        {
            refreshValue = 5;
        }
        if (spaceAdjustValue > 0)
        {
            refreshValue = spaceAdjustValue;
        }
        moveStepDataSheets.RefreshSize(refreshValue + 1 - 1);
        SwitchVirtualSmoothMoveStepDatas(refreshValue + 2 - 1);
        foreach (var v in standFollowsList)
        {
            v.moveStepDataSheets.RefreshSize(refreshValue);
            v.SwitchVirtualSmoothMoveStepDatas(refreshValue + 1);
        }
    }

    public void SwitchMatOutline(bool b,bool isForce=false)
    {
        // Writes the outline size, 10 on or 0 off, into the material assets in standMat, so every
        // renderer using them changes. The write is skipped when unchanged unless forced.
        if (!isForce && preSwitchMatOutlineState == b)
        {
            return;
        }
        preSwitchMatOutlineState = b;
        foreach (Material v in standMat)
        {
            if (b)
            {
                v.SetFloat("_OutlineEmpty_Size_1", 10);
            }
            else
            {
                v.SetFloat("_OutlineEmpty_Size_1", 0);
            }
        }
    }
    StandFollow GetStandFollowPool()
    {
        // Returns the first dead pooled segment, or null when every pooled segment is in use.
        foreach (var v in standFollowsPool)
        {

            if (v.isDead)
            {
                return v;
            }
        }
        return null;
    }
    public void ShootSingleMissile(int missileSum = 1, bool isBonus = false, int missileLevel = 0, bool isBuffData = false, int combo = 0)
    {
        // Fires missileSum missiles from random points one unit around the head toward the boss
        // heart, and does nothing without a boss. Level 0 rolls between 35 and the max, exclusive;
        // level 1 is a buster that ignores shields; level 2 is the max value times 1.5.
        if (MyGame.m.toolLoadMusicLevel.currentBossMain == null)
        {
            return;
        }
        bool isIgnoreBoss = false;
        string missileType = string.Empty;
        if (haveEquipIgnoreBossShield)
        {
            isIgnoreBoss = true;
        }
        for (int i = 0; i < missileSum; i++)
        {
            Vector2 targetSpawn = RandomPointOnUnitCircle(1);
            targetSpawn += (Vector2)transform.position;
            int maxDamage = baseDamage + e.equipFloatDamage;
            int createDamage = 0;
            int dataBuff = 0;
            // Clamped so combo 10 or more uses the last entry.
            if (combo >= shootingComboDamageBonus.Length)
            {
                combo = shootingComboDamageBonus.Length - 1;
            }
            int comboDamageAdd = shootingComboDamageBonus[combo];
            if (haveEquipShootingAttatkUp)
            {
                comboDamageAdd += shootingTypeABonus[combo];
            }
            if (isBuffData)
            {
                dataBuff = 5;
                MyGame.m.toolLoadMusicLevel.CreateEnity(mEffectStandDataBuffShoot, transform.position);
            }
            switch (missileLevel)
            {
                //標準值
                case 0:
                    ShakeManager.m.PlayerShootingMissile();
                    createDamage = UnityEngine.Random.Range(baseDamage, maxDamage) + dataBuff + comboDamageAdd;
                    if (isBuffData)
                    {
                        missileType = MissileDataBuff;
                    }
                    else
                    {
                        missileType = Missile;
                    }
                    break;
                //完美攻擊
                case 1:
                    ShakeManager.m.PlayerShootingMissile();
                    createDamage = UnityEngine.Random.Range(baseDamage, maxDamage) + dataBuff + comboDamageAdd;
                    isIgnoreBoss = true;
                    missileType = MissileBuster;
                    break;
                //第一發發射
                case 2:
                    ShakeManager.m.PlayerShootingMissile();
                    createDamage = baseDamage + e.equipFloatDamage + dataBuff + comboDamageAdd;
                    MyGame.m.toolLoadMusicLevel.CreateEnity(mEffectStandFirstShootBoom, transform.position);
                    missileType = MissileFirstShoot;
                    isIgnoreBoss = true;
                    break;
            }

            if (missileLevel == 2)
            {
                // Level 2 with no equipment at combo 2: (35 + 8) × 1.5 = 64.5, which RoundToInt
                // turns into 64. Level 1 counts as fever for the curse bonus.
                createDamage = GetCounterBuffDamage(Mathf.RoundToInt(createDamage * 1.5f));
            }
            else
            {
                createDamage = GetCounterBuffDamage(createDamage, missileLevel == 1);
            }
            Missile mainMissile = MyGame.m.toolLoadMusicLevel.CreateEnity(missileType, targetSpawn) as Missile;
            if (mainMissile != null)
            {
                mainMissile.Init(MyGame.m.toolLoadMusicLevel.currentBossMain.heartPos, this, createDamage, true, isIgnoreBoss);
            }
        }
    }

    public int DataLimitConditionBySuitEquip(bool isFerverCondition)
    {
        // TypeA uses a fever threshold of 3 and a cap of 6, TypeB 6 and 12, and the others the
        // base 6 and 6. Equipment adds to both values, and gold adds 2 to the cap only.
        var feverCondition = baseFerverCondition;
        var dataLimit = baseDataLimitCondition;
        switch (resultSuitType)
        {
            case SuitType.TypeA:
                feverCondition = redSuitFerverCondition;
                dataLimit = redSuitDataLimitCondition;
                break;
            case SuitType.TypeB:
                feverCondition = blueSuitFerverCondition;
                dataLimit = blueSuitDataLimitCondition;
                break;
            case SuitType.TypeC:
            case SuitType.TypeD:
                break;
        }
        dataLimit += e.equipSuitDataLimitCondition;
        //連擊模式要求等級調整
        feverCondition += e.equipSuitFerverCondition;
        if (haveEquipGold)
        {
            dataLimit += 2;
        }
        if (isFerverCondition)
        {
            return feverCondition;
        }
        return dataLimit;
    }
    private void BlueOutsideBlockBuffEnd()
    {
        MyGame.m.battleBlueOutsideLine.TriggerAnim("t_hide");
    }
    public Vector2 RandomPointOnUnitCircle(float radius)
    {
        // A point at the given distance from the origin at a random angle.
        float angle = UnityEngine.Random.Range(0f, Mathf.PI * 2f);
        float x = Mathf.Sin(angle) * radius;
        float y = Mathf.Cos(angle) * radius;
        return new Vector2(x, y);
    }

    public void SwitchSkin(string tag)
    {
        // Stores the tag so later changes apply it to the head and every current segment.
        currentSpriteTag = tag;
        SwitchSprite(tag);
        foreach (var v in standFollowsList)
        {
            v.SwitchSprite(currentSpriteTag);
        }
    }

    /// <summary>
    /// 遇到虛空實體 回到完全安全的位置
    /// </summary>
    public void TriggerTelepotToNearPoint()
    {
        // Runs the safe-point sequence as a coroutine on this stand.
        StartCoroutine(ITriggerTelepotToNearPoint());
    }

    public int GetCounterBuffDamage(int inputBaseDamage, bool isForceFerver = false)
    {
        // Adds equipment base damage and TypeD's 5, then multiplies by 1.15 and rounds during
        // fever, or when forced, if the curse equipment is owned: 35 + 0 + 5 = 40 becomes 46.
        inputBaseDamage += e.equipBaseDamage;
        if (haveTypeD)
        {
            inputBaseDamage += typeDamageAdd;
        }
        bool isFeverActive = isFever;
        if (!isFeverActive)
        {
            isFeverActive = isForceFerver;
        }
        if (haveEquipCreCurseDamege && isFeverActive)
        {
            inputBaseDamage = Mathf.RoundToInt((float)inputBaseDamage * typeDamageRate);
        }
        return inputBaseDamage;
    }
    IEnumerator ITriggerTelepotToNearPoint()
    {
        // Pauses and hides, waits 0.8 s, moves to the save point, waits 0.4 s, then shows and
        // resumes. Afterwards it refills every dash stack and re-arms the scene teleport that
        // triggered it.
        MyGame.m.stand.StopAndWatchDrama(true);
        MyGame.m.uiTransferBG.Flash(GameCommonColor.lowRedColor, 0.1f);
        Instantiate(MyGame.m.resDataBase.GetObjectSource("mEffectTeleplotHurt"), MyGame.m.stand.transform.position, Quaternion.identity);
        Instantiate(MyGame.m.resDataBase.GetObjectSource("mEffectTeleplotDoorImmediateIn"), MyGame.m.stand.transform.position, Quaternion.identity);
        MyGame.m.stand.Hide();
        yield return new WaitForSeconds(0.8f);
        MyGame.m.stand.TeleplotNearPoint();
        Instantiate(MyGame.m.resDataBase.GetObjectSource("mEffectTeleplotDoorImmediateOut"), MyGame.m.stand.transform.position, Quaternion.identity);
        yield return new WaitForSeconds(0.4f);
        MyGame.m.stand.Show();
        MyGame.m.uiCombo.Show();
        MyGame.m.stand.StopAndWatchDrama(false);
        MyGame.m.stand.standStory.SwitchScanTalkMode(true);
        for (int i = 0; i < dashStackMax; i++)
        {
            MyGame.m.stand.AddDashStack(false, new Vector2(0, 9999));
        }
        if (currentSceneTeleplot != null)
        {
            currentSceneTeleplot.ReSetTrigger();
            currentSceneTeleplot = null;
        }
    }

    public void RegisterOnHurtWhenCondition(Action action, float hpCondition = 0)
    {
        // Replaces any earlier callback; onHurt calls it instead of damage once hp would reach
        // hpCondition or below.
        onHurtWhenCondition = action;
        conditionHpValue = hpCondition;
    }

    public bool IsAdovideStandDead()
    {
        // true while a condition callback is registered.
        if (onHurtWhenCondition != null)
        {
            return true;
        }
        return false;
    }

    public void UIGuideActive(bool b)
    {
        uiGuide.StartGuiding(b);
    }
    public void UIGuideAddTarget(Transform[] transforms)
    {
        uiGuide.AddTarget(transforms);
    }
    public void UIGuideRemoveTarget(Transform transforms)
    {
        uiGuide.RemoveTarget(transforms);
    }
    public void UIGuideRemoveAll()
    {
        uiGuide.RemoveTargetAll();
    }

    /// <summary>
    /// Base values read by Reborn, ResetItem, missile damage and the suit table in
    /// DataLimitConditionBySuitEquip.
    /// </summary>
    public const int baseDamage = 35;
    public const int baseFloatDamage = 0;
    public const float uploadSpeedBase = 1;
    public const float baseHpRecover = 0;
    public const float baseHpMax = 100;
    public const float feverColddownTimeOrigin = 4.65f;
    public const float baseDashRecoverSpeed = 1;
    public const int baseDashSupplementAdd = 1;
    public const int baseFerverCondition = 6;
    public const int baseDataLimitCondition = 6;
    public const int redSuitFerverCondition = 3;
    public const int redSuitDataLimitCondition = 6;
    public const int blueSuitFerverCondition = 6;
    public const int blueSuitDataLimitCondition = 12;

}
