/*
 * Boots the game's managers and UI at startup, then runs several global per-frame systems from one
 * singleton MonoBehaviour. Awake sets the static m, fills most component fields by finding scene
 * objects by name, and starts InitLoading, which waits for the resource database flag before
 * running each UI's one-time init and building the title screen. Update then watches a hidden key
 * sequence that turns on dev mode, cycles glitch effects on the broken title, caches the canvas
 * scale, eases wind, toggles the Esc menu, restores slowed time and counts play seconds. Public
 * calls such as FreezeTime, WindSet, SwitchLangue, SwitchColorBlind and the equipment presets feed
 * these systems, and the virus state loaded from a JSON file decides the title look and several
 * gate checks.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using UnityEngine;
using UnityEngine.Audio;
using UnityEngine.UI;
using Debug = UnityEngine.Debug;
using Random = UnityEngine.Random;

public class MyGame : MonoBehaviour
{
    /// <summary>
    /// Relative path that SaveInitVirtual hands to CommonOperateFile.AllPlatformdParsePath when it
    /// writes the ban and recycle lists.
    /// </summary>
    [HideInInspector]
    public readonly string virtualSystemPath = "virtualSystem";

    [SerializeField, Header("轉場")] private GameObject wiggleDiamondTransitioner;

    /// <summary>
    /// Re-initialised in Awake and again in SwitchLangue, each time just before GameKeyWord.Init,
    /// so the keyword tables follow the current language.
    /// </summary>
    public LanguageAssetData keyWordAsset;
    /// <summary>
    /// Static flags live on the type, not on the instance, so they keep their values across scene
    /// loads and can be read without going through m; Awake sets gameStop to true so play starts
    /// halted.
    /// </summary>
    public static bool gameStop;
    public static bool bulletStop;
    public static ModeType modeType = ModeType.None;
    public Transform outsideTransform;

    /// <summary>
    /// While true, Update counts play seconds outside Zone05standard, and together with story mode
    /// in Zone06 it stops Esc from opening the in-game menu.
    /// </summary>
    public static bool isInGame;
    /// <summary>
    /// GetStringCurrentDifficulty maps 0 to normal, 1 to easy, 2 to hard and 3 to nightmare; any
    /// other value gives the string "null".
    /// </summary>
    public static int difficultyValue;
    public static bool isNightmareHard;

    /// <summary>
    /// Player support settings: TittleArtRefresh reads supportSettingTittleBgTag to pick the title
    /// background, and SwitchColorBlind compares against and writes supportSettingColorBlind.
    /// </summary>
    public bool supportSettingDashAdjust;
    public bool supportSettingForce8DirDash;
    public string supportSettingTittleBgTag;
    public bool supportSettingOriginArt;
    public string supportSettingGirlSkinTag;
    public bool supportSettingLowWhiteMode;
    public bool supportSettingVibrate;
    public ColorBlindMode supportSettingColorBlind;

    public bool supportSettingDashShowTip;

    /// <summary>
    /// Backing value of hidePrayLevel; as a public field it can also be written directly, which
    /// does not go through the property's 0 to 1 clamp.
    /// </summary>
    public int _hidePrayLevel;

    /// <summary>
    /// One flag per step of the dev-mode key sequence in Update; a flag only turns on while the
    /// flag before it is set, and Update clears all six when the 2-second window runs out.
    /// </summary>
    private bool[] spEvtadex = new bool[6];

    /// <summary>
    /// Whole seconds of play, advanced in Update and read by GetGamePlayMinute and GetGamePlaySec;
    /// as a uint it holds about 136 years of seconds, and Update stops adding at uint.MaxValue so
    /// the count does not wrap.
    /// </summary>
    public uint gameDramaPlayTimeCount;
    /// <summary>
    /// Sub-second accumulator for the play timer; Update resets it to 0 each time it passes 1.
    /// </summary>
    private float gameSceCount;

    /// <summary>
    /// Shared materials whose _TintColor SwitchColorBlind and ColorblindColorModifyForScene
    /// rewrite; changing a shared material changes every renderer that uses it.
    /// </summary>
    public Material matrialCommonScenePurple;
    public Material matrialCommonSceneBlue;

    [HideInInspector]
    public bool isCanFastSkipInBossBattle;

    [HideInInspector]
    public int bossRestartCount;

    /// <summary>
    /// Awake assigns both schedules two entries each, replacing any values set in the Inspector.
    /// </summary>
    public float[] prayDamageSchedule;
    public int[] prayHpDefenseSchedule;

    /// <summary>
    /// The setter clamps into 0..1: assigning 5 stores 1 and returns early, assigning -3 stores 0,
    /// and 0 or 1 are kept as given.
    /// </summary>
    [HideInInspector]
    public int hidePrayLevel
    {
        get => _hidePrayLevel;
        set
        {
            _hidePrayLevel = value;
            if (_hidePrayLevel > 1)
            {
                _hidePrayLevel = 1;
                return;
            }

            if (_hidePrayLevel < 0) _hidePrayLevel = 0;
        }
    }

    public AudioMixer audioMixer;

    /// <summary>
    /// SaveInitVirtual writes this list, together with strRecycleList, into the JsonVirtualSystem
    /// file.
    /// </summary>
    [HideInInspector]
    public readonly string[] strBanList = new string[]
    {
        "Quillon",
        "0x1011010",
        "Faker",
        "you(Python)",
        "0x1000010",
        "Evtadex",
        "vTansy",
        "bubble_tea",
        "0x1111010",
        "qwerasdf",
        "Ryu",
        "Ahoy!",
        "チャキチャキのピザくん",
        "Novelist who crazily loves caviar"
    };

    /// <summary>
    /// Start pairs this list by index with strRecycleSpriteTagList, so both arrays must keep the
    /// same length and order; Start reads the sprite list at each index of this one.
    /// </summary>
    [HideInInspector]
    public readonly string[] strRecycleList = new string[]
    {
        "HungerDungeon.exe",
        "asdf.txt",
        "Fei.program",
        "Sercert.zip",
        "Unname.txt"
    };

    /// <summary>
    /// Values may repeat, as iconText does for two entries, because they become dictionary values,
    /// not keys.
    /// </summary>
    [HideInInspector]
    public readonly string[] strRecycleSpriteTagList = new string[]
    {
        "iconHungerDungeon",
        "iconText",
        "npcIcon_Fe",
        "iconZip",
        "iconText"
    };

    /// <summary>
    /// Start fills this once from the two lists above; Dictionary.Add throws on a key that is
    /// already present, so each file name must be unique and the fill must not run twice.
    /// </summary>
    [HideInInspector]
    public Dictionary<string, string> strRecycleMatchSpriteTag = new Dictionary<string, string>();

    /// <summary>
    /// ToBrokenTittle sets this, and TittleArtCancel and the normal TittleArtRefresh path clear it;
    /// while it is set, Update switches glitch effects every tittleVirusEffectTime seconds.
    /// </summary>
    private bool tittleVirusActive;
    private const float tittleVirusEffectTime = 3f;
    private float tittleVirusEffectCount = 0f;

    public GameObject noiseObjec;
    public SpriteRenderer mainTittleSprite;


    public bool isIgnoreMetronomeMode;

    public bool isCloseToAttackMode;

    public int modeIndex;


    /// <summary>
    /// Per-level stats that the F2 dev key prints.
    /// </summary>
    [HideInInspector]
    public int hurtedCount;

    [HideInInspector]
    public int lossTailCount;

    [HideInInspector]
    public float levelSec;

    /// <summary>
    /// DefaultEquip and DefaultBossRushModeEquip pass these tags to PlayerGetEuipment in this
    /// order, after the empty entries.
    /// </summary>
    internal string[] equipInStroyMode = new string[]
    {
        "equipCreCrossSide",
        "equipCreCurseDamege",
        "equipCreStrikeBoss",
        "equipDashPlus",
        "equipPurpleKiller",
        "equipCreConditionRunSpeed",
        "equipSupportAttack",
        "equipMagneticRange",
        "equipCreKeepingData",
        "equipGraze",
        "equipCreStayModeSpeeUp",
        "equipFirstShoot",
        "equipCreItemSkillBuff",
        "equipCreExpendSkillCoda",
        "equipCreAddMaxHp",
        "equipCreRevivalInBattle",
        "equipCreStealHeal",
        "equipBoom",
        "equipCreInvincible",
        "equipCreBombBall",
        "equipCreCreateManyData",
        "equipCreHealPosion"
    };

    /// <summary>
    /// Cycling indexes for the F6 and F9 teleports; each wraps to 0 before use once it reaches the
    /// length of its array.
    /// </summary>
    private int debugFastTeleplotPlayerFlag;
    private int debugFastTeleplotStoryEventIndex;

    [HideInInspector]
    public bool isStoryMode;

    [HideInInspector]
    public bool justForDeubg;

    /// <summary>
    /// While true, IsCanEnterVirtulDesktop returns false whatever the virus state.
    /// </summary>
    public static bool isWindows = true;

    [HideInInspector]
    public static bool isExperienceVersion = false;

    public GameObject debugSample;

    [HideInInspector]
    public bool isHasPopTip;

    [HideInInspector]
    public MapZone mapZone;

    [HideInInspector]
    public string nowLoaddingZoneName;

    public OutsideLine battleOutsideLine;
    public OutsideLine battleBlueOutsideLine;

    public GameObject virtualTransform;

    [HideInInspector]
    public float dashTriggerValueLeft = 0;

    [HideInInspector]
    public float dashTriggerValueRight = 0;

    [HideInInspector]
    public float padZoneMin;

    [HideInInspector]
    public float padZoneMax;

    [HideInInspector]
    public bool fourDir;

    /// <summary>
    /// Singleton instance, assigned at the start of Awake; code that reads it before this Awake
    /// runs sees null.
    /// </summary>
    public static MyGame m;

    public ParticleSystem surroundingsParticleSystem;

    private float smoothTime = 5f;

    /// <summary>
    /// Captured in Start; the recovery branches in Update return Time.timeScale to this value.
    /// </summary>
    private float originTimeScale;

    /// <summary>
    /// Captured in Start; FreezeFixedTime multiplies it, and recovery in Update writes it back.
    /// </summary>
    private float originFixedDeltaTime;

    /// <summary>
    /// isFixedTimeSlow counts the slow duration and isRecoverFixedTimeSlow makes Update restore the
    /// physics step; a duration of -1 turns off the automatic release.
    /// </summary>
    private bool isFixedTimeSlow;
    private bool isRecoverFixedTimeSlow;
    private float fixedTimeSlowTime;
    private float fixedTimeSlowCount;


    /// <summary>
    /// Same pattern for Time.timeScale, with timeSpeedMode choosing how the recovery ramps back up.
    /// </summary>
    private bool isTimeSlow;
    private bool isRecoverTimeSlow;
    private float timeSlowTime;
    private float timeSlowCount;
    /// <summary>
    /// Each FreezeTime call overwrites this (its default argument is 1), so the initial 5 only
    /// applies before the first call.
    /// </summary>
    private float recoverSpeedAdd = 5;
    private Transform target;

    private float currentVelocity;

    private float recoverSpeedBase;

    private TimeSpeedMode timeSpeedMode;

    public RectTransform canvasReference;

    /// <summary>
    /// Last canvas x scale seen; Update recomputes canvasScaleValue only when the scale changes.
    /// </summary>
    private float preCanvasScaleValue;

    /// <summary>
    /// Inverse of the canvas x scale: a scale of 0.5 gives 2.
    /// </summary>
    [HideInInspector]
    public float canvasScaleValue;

    [Header("為了快速裝備使用")]
    public UIPageEquipment uiPageEquipment;

    [HideInInspector]
    public UIMenuInBattle uiPage_inBattle;

    public UnityEngine.Camera mainCamera;

    [HideInInspector]
    public UnityEngine.Camera logicCamera;

    public GameObject buildCamera;

    public UnityEngine.Camera playerDeadPerformerCamera;

    public DebugCheck debugCheck;

    [HideInInspector]
    public ResDataBase resDataBase;

    [HideInInspector]
    public MusicLineManager myMusicLineManager;

    [HideInInspector]
    public ToolLoadMusicLevel toolLoadMusicLevel;

    [HideInInspector]
    public EnityPoolManager enityPoolManager;

    [HideInInspector]
    public BubbleManager bubbleManager;

    [HideInInspector]
    public FireBehavieManager fireBehavieManager;

    [HideInInspector]
    public GamePhaseManeger gamePhaseManeger;

    [HideInInspector]
    public JsonManager jsonManager;

    [HideInInspector]
    public AchievementManager achievementManager;

    [HideInInspector]
    public StoryEventManager storyEventManager;

    [HideInInspector]
    public Stand stand;

    /// <summary>
    /// WindSet changes the direction at once, while windPower eases toward windPowerTarget in
    /// WindUpdate.
    /// </summary>
    [HideInInspector]
    public Vector2 windDir;

    [HideInInspector]
    public float grid;

    [HideInInspector]
    public MyEquipBag myEquipBag;

    [HideInInspector]
    public float windPower;

    [HideInInspector]
    public PlayerAccount playerAccount;
    /// <summary>
    /// Velocity state that Mathf.SmoothDamp reads and writes by ref; it has to persist between
    /// frames for the easing to stay continuous.
    /// </summary>
    private float windValue = 0f;
    private float windPowerTarget;
    private float windTransformSpeed = 0f;

    /// <summary>
    /// InitLoading waits on this flag before any of its one-time UI init runs.
    /// </summary>
    [HideInInspector]
    public bool isResDataBaseDone;
    private const string assetFolderPath = "AssetBundles";

    [HideInInspector]
    public string assetWebFolderPath;

    public VideoController videoController;

    [Header("測試遊戲專用UI")]
    public Canvas debugCanvas;

    [HideInInspector]
    public UIShake[] uiShakes;

    /// <summary>
    /// Awake fills this and the other HideInInspector UI references below by looking up scene
    /// objects by name, which replaces any Inspector value.
    /// </summary>
    [HideInInspector]
    public UIValueBar uiEnergy;

    [HideInInspector]
    public UIValueBar uiCombo;

    [HideInInspector]
    public UIPlayerHp uiPlayerHp;

    [HideInInspector]
    public UIBossHp uiBossHp;

    [HideInInspector]
    public UITransferBG uiTransferBG;

    [HideInInspector]
    public UIListTabsManager uiListTabsManager;

    [HideInInspector]
    public UIBattleMessage uiBattleMessage;

    [HideInInspector]
    public UIStoryFastForward uiStoryFastForward;

    [HideInInspector]
    public UIStandUploadProcess uiStandUploadProcess;

    [HideInInspector]
    public UIHurtLevelControl uiHurtLevelControl;

    [HideInInspector]
    public UIRestartPage uiRestartPage;

    [HideInInspector]
    public UIValueBar uiTriggerTip;

    [HideInInspector]
    public UIWarningMessage uiWarningMessage;

    [HideInInspector]
    public UIValueBar uiMapPos;

    [HideInInspector]
    public UIFocusManager uiFocusManager;

    [HideInInspector]
    public UIMapCompass uiMapCompass;

    [HideInInspector]
    public UIAskSelect uiAskSelect;

    [HideInInspector]
    public UIMap uiMap;

    [HideInInspector]
    public UIComboTip uiComboTip;

    [HideInInspector]
    public UIComboTip uiMessageTip;

    [HideInInspector]
    public UIDamageNumber uiDamageNumber;

    [HideInInspector]
    public UIInGameMenu uiInGameMenu;

    [HideInInspector]
    public UILevelPage uiLevelPage;

    [HideInInspector]
    public UISkillTip uiSkillTip;

    [HideInInspector]
    public UIBoardcastItemGet uiBoardcastItemGet;

    [HideInInspector]
    public UIPlayerLevelGet uiPlayerLevelGet;

    [HideInInspector]
    public UISceneTitle uiSceneTitle;

    [HideInInspector]
    public UIProgramTitle uiProgramTitle;

    [HideInInspector]
    public UIFastLevelSelect uiFastLevelSelect;

    [HideInInspector]
    public UIBase uiAutoSaveTip;

    [HideInInspector]
    public UITitle uiTitle;

    [HideInInspector]
    public UIFullCover uiFullCover;

    [HideInInspector]
    public UIGameSetting uiGameSetting;

    [HideInInspector]
    public UISupportPage uiSupportPage;

    [HideInInspector]
    public UIMail uiMail;

    [HideInInspector]
    public UIMessageLog uiMessageLog;

    [HideInInspector]
    public UISaveAndLoad uiSaveAndLoad;

    [HideInInspector]
    public UISpecialMode uiSpecialMode;

    [HideInInspector]
    public UITimerCountDown uiTimerCountDown;

    [HideInInspector]
    public UIDesktopManager uiDesktopManager;

    [HideInInspector]
    public GoalTween canvasUIEventTimeGoal;

    [HideInInspector]
    public UICommonFrameBg uiCommonFrameBg;

    [HideInInspector]
    public UIButtonActionTipBar uiButtonActionTipBar;

    [HideInInspector]
    public UIConfirmAsking uiConfirmAsking;

    [HideInInspector]
    public UIMessageLog uiCredit;

    [HideInInspector]
    public UIMessageCall uiMessageCall;

    [HideInInspector]
    public UIPlatformDebugInGame uiPlatformDebugInGame;

    [HideInInspector]
    public UIControllerSwitchTip uiControllerSwitchTip;

    [HideInInspector]
    public UISelectInstruct uiSelectInstruct;

    [HideInInspector]
    public UINpcNameManager uiNpcNameManager;

    [HideInInspector]
    public MusicPlayer musicScenePlayer;

    [HideInInspector]
    public MusicPlayer musicBattlePlayer;

    [HideInInspector]
    public int currentLevelIndex;

    [HideInInspector]
    public Tutorial tutorial;

    [HideInInspector]
    public CameraFollow cameraFollow;

    /// <summary>
    /// LoadDrama loads this from virusDataPath and SaveDrama writes it back; its virusIndex drives
    /// IsForceLoading, IsBrokenTittle, IsCanEnterVirtulDesktop and the broken title.
    /// </summary>
    [HideInInspector]
    public ViursObject virusObject;

    /// <summary>
    /// Makes GiveDefaultEquip hand out the fast-level preset only once; this class never sets it
    /// back to false.
    /// </summary>
    [HideInInspector]
    public bool hasFastLevelModeEquip;

    /// <summary>
    /// Awake forces this to false whatever the Inspector holds; StartUpDevMode turns it on, after
    /// which Update runs the debug keys and stops watching the key sequence.
    /// </summary>
    public bool isEvtadexMode;

    /// <summary>
    /// Awake sets this to EN; SwitchLangue does no work when asked for the current value.
    /// </summary>
    public Language language;

    /// <summary>
    /// Seconds left in the key-sequence window; each N press sets it back to 2.
    /// </summary>
    private float spEvtadexCount;

    private string testDebug;

    private const string virusDataPath = "HelloWorld.json";

    [HideInInspector]
    public const string version = "ver1.0.8b";

   /// <summary>
   /// Unity layer bitmasks: bits 9, 11 and 13 give 512 + 2048 + 8192 = 10752, and because the bits
   /// are distinct, adding them gives the same result as OR-ing them.
   /// </summary>
   public const int layerMaskCommon = (1 << 9) + (1 << 11) + (1 << 13);  //常見
    /// <summary>
    /// 1 &lt;&lt; 13 is 8192, the same bit that layerMaskCommon already includes.
    /// </summary>
    public const int layerMask3dBuild = 1 << 13; //混合層(環境與物體 沒有子彈 
    /// <summary>
    /// 1 &lt;&lt; 14 is 16384.
    /// </summary>
    public const int layerMaskBlockColl = 1 << 14; //不能穿越 根目錄

    /// <summary>
    /// Unity runs every Awake before any Start, which is why m is set here first. GameObject.Find
    /// returns only active objects whose name matches exactly, so renaming or disabling any of the
    /// objects looked up below leaves its field null and breaks the calls made through it.
    /// </summary>
    void Awake()
    {
        // Invariant culture becomes the default for threads, so numbers format and parse the same
        // way in every player locale; for example 1.5 is always written with a dot.
        CultureInfo.DefaultThreadCurrentCulture = CultureInfo.InvariantCulture;
        CultureInfo.DefaultThreadCurrentUICulture = CultureInfo.InvariantCulture;
       Debug.Log("-----Start-----");
        m = this;
        // These two schedules are set here, replacing any values from the Inspector.
        prayDamageSchedule = new[] {1.5f, 2f};
        prayHpDefenseSchedule = new[] {10, 20};

        // The web asset path is built from the AssetBundles folder name.
        assetWebFolderPath = AngleTool.ParseWebFolderPath(assetFolderPath);

        isEvtadexMode = false;
        language = Language.EN;

        debugCanvas.enabled = false;
        
        // The keyword asset is initialised before GameKeyWord.Init, the same order that
        // SwitchLangue uses.
        m.keyWordAsset.Init();
       GameKeyWord.Init();
       // A new equipment bag and a new account are created here; myEquipBag.Init runs only at the
       // very end of Awake, after the loading coroutine has started.
       myEquipBag = new MyEquipBag();
       playerAccount = new PlayerAccount();

       // These components must sit on the same GameObject as MyGame, since GetComponent searches
       // only this object and returns null when one is absent.
       resDataBase = GetComponent<ResDataBase>();
       myMusicLineManager = GetComponent<MusicLineManager>();
       toolLoadMusicLevel = GetComponent<ToolLoadMusicLevel>();
       fireBehavieManager = GetComponent<FireBehavieManager>();
       gamePhaseManeger = GetComponent<GamePhaseManeger>();
       jsonManager = GetComponent<JsonManager>();
       cameraFollow = GetComponentInChildren<CameraFollow>();
       // The objects below are found by name in the scene; each name must match its scene object
       // exactly.
       logicCamera = GameObject.Find("GameLogicCamera").GetComponent<UnityEngine.Camera>();
       storyEventManager = GetComponent<StoryEventManager>();
       enityPoolManager = GameObject.Find("EnityPoolManager").GetComponent<EnityPoolManager>();
       stand = GameObject.Find("Stand").GetComponent<Stand>();
       bubbleManager = GameObject.Find("BubbleManager").GetComponent<BubbleManager>();
       musicBattlePlayer = GameObject.Find("BattleMusic").GetComponent<MusicPlayer>();
       musicScenePlayer = GameObject.Find("SceneMusic").GetComponent<MusicPlayer>();

       uiPlayerHp = GameObject.Find("UIPlayerHp").GetComponent<UIPlayerHp>();
       uiBossHp = GameObject.Find("UIBossHp").GetComponent<UIBossHp>();
       uiTransferBG = GameObject.Find("UITransferBG").GetComponent<UITransferBG>();
       uiEnergy = GameObject.Find("UIEnergy").GetComponent<UIValueBar>();
       uiListTabsManager = GameObject.Find("UIMemuManagerCanvas").GetComponent<UIListTabsManager>();
       uiBattleMessage = GameObject.Find("UIBattleMessage").GetComponent<UIBattleMessage>();
       uiStoryFastForward = GameObject.Find("UIStoryFastForward").GetComponent<UIStoryFastForward>();
       uiStandUploadProcess = GameObject.Find("UIStandUploadProcess").GetComponent<UIStandUploadProcess>();
       uiHurtLevelControl = GameObject.Find("UIHurtLevelControl").GetComponent<UIHurtLevelControl>();
       uiCombo = GameObject.Find("UICombo").GetComponent<UIValueBar>();
       uiComboTip = GameObject.Find("UIComboTip").GetComponent<UIComboTip>();
       uiMessageTip = GameObject.Find("UIMessageTip").GetComponent<UIComboTip>();
       uiFocusManager = GameObject.Find("UIFocusManager").GetComponent<UIFocusManager>();
       uiMapPos = GameObject.Find("UIMapPos").GetComponent<UIValueBar>();
       uiMapCompass = GameObject.Find("UIMapCompass").GetComponent<UIMapCompass>();
       uiRestartPage = GameObject.Find("UIRestartPage").GetComponent<UIRestartPage>();
       uiAskSelect = GameObject.Find("UIAskSelect").GetComponent<UIAskSelect>();
       uiMap = GameObject.Find("UIMap").GetComponent<UIMap>();
       uiTriggerTip = GameObject.Find("UITriggerTip").GetComponent<UIValueBar>();
       uiLevelPage = GameObject.Find("UILevelPage").GetComponent<UILevelPage>();
       uiWarningMessage = GameObject.Find("UIWarningMessage").GetComponent<UIWarningMessage>();
       uiDamageNumber = GameObject.Find("UIDamageNumber").GetComponent<UIDamageNumber>();
       uiInGameMenu = GameObject.Find("UIInGameMenu").GetComponent<UIInGameMenu>();
       uiSkillTip = GameObject.Find("UISkillTip").GetComponent<UISkillTip>();
       uiBoardcastItemGet = GameObject.Find("UIBoardcastItemGet").GetComponent<UIBoardcastItemGet>();
       uiPlayerLevelGet = GameObject.Find("UIPlayerLevelGet").GetComponent<UIPlayerLevelGet>();
       uiSceneTitle = GameObject.Find("UISceneTitle").GetComponent<UISceneTitle>();
       uiProgramTitle = GameObject.Find("UIProgramTitleAdvance").GetComponent<UIProgramTitle>();
       uiAutoSaveTip = GameObject.Find("UIAutoSaveTip").GetComponent<UIBase>();
       uiTitle = GameObject.Find("UITittle").GetComponent<UITitle>();
       uiFastLevelSelect = GameObject.Find("UIFastLevelSelect").GetComponent<UIFastLevelSelect>();
       uiFullCover = GameObject.Find("UIFullCover").GetComponent<UIFullCover>();
       uiGameSetting = GameObject.Find("UIGameSetting").GetComponent<UIGameSetting>();
       uiSupportPage = GameObject.Find("UISupportPage").GetComponent<UISupportPage>();
       uiMessageLog = GameObject.Find("UIMessageLog").GetComponent<UIMessageLog>();
       uiMail = GameObject.Find("UIMail").GetComponent<UIMail>();
       uiSaveAndLoad = GameObject.Find("UISaveAndLoad").GetComponent<UISaveAndLoad>();
       uiSpecialMode = GameObject.Find("UISapcialModePage").GetComponent<UISpecialMode>();
       uiTimerCountDown = GameObject.Find("UITimerCountDown").GetComponent<UITimerCountDown>();

       canvasUIEventTimeGoal = GameObject.Find("CanvasUIEventTimeGoal").GetComponent<GoalTween>();
       uiSelectInstruct = GameObject.Find("UISelectInstruct").GetComponent<UISelectInstruct>();

       uiNpcNameManager = GameObject.Find("UINpcNameManager").GetComponent<UINpcNameManager>();

       uiCommonFrameBg = GameObject.Find("UICommonFrameBg").GetComponent<UICommonFrameBg>();

       uiButtonActionTipBar = GameObject.Find("UIButtonActionTipBar").GetComponent<UIButtonActionTipBar>();

       uiConfirmAsking = GameObject.Find("UIConfirmAsking").GetComponent<UIConfirmAsking>();
       
       uiPage_inBattle = GameObject.Find("UIPage_inBattle").GetComponent<UIMenuInBattle>();

       uiCredit = GameObject.Find("UICredit").GetComponent<UIMessageLog>();

       uiMessageCall = GameObject.Find("UIMessageCall").GetComponent<UIMessageCall>();
       
       uiPlatformDebugInGame = GameObject.Find("UIPlatformDebugInGame").GetComponent<UIPlatformDebugInGame>();

       uiControllerSwitchTip = GameObject.Find("UIControllerSwitchTip").GetComponent<UIControllerSwitchTip>();

       // A TutorialPC component is stored in the Tutorial-typed field.
       tutorial = GetComponent<TutorialPC>();

        // Starting state: grid step 0.5, energy bar set to 800, game halted, HP and energy UI
        // hidden, and story mode on.
        grid = 0.5f;
        uiEnergy.Set(800);
        gameStop = true;
        m.uiPlayerHp.Hide();
        uiEnergy.gameObject.SetActive(false);
        isStoryMode = true;

        // StartCoroutine runs InitLoading straight away up to its first yield, so LoadDrama, the
        // settings load and AddressableLoad all happen before myEquipBag.Init on the next line;
        // the rest of InitLoading waits for later frames.
        StartCoroutine(InitLoading());
        
        myEquipBag.Init();
    }

    /// <summary>
    /// Second startup stage. It waits until the resource database reports done, then runs the
    /// one-time init of the UI parts that need loaded resources, and sets up the title screen.
    /// </summary>
    private IEnumerator InitLoading()
    {
        LoadDrama();
        uiGameSetting.Load(true);
        resDataBase.AddressableLoad();
        // Polls once per frame end, plus the MyHash.waitMiniSce yield; if isResDataBaseDone never
        // becomes true, nothing after this loop runs.
        while (!isResDataBaseDone)
        {
            yield return new WaitForEndOfFrame();
            yield return MyHash.waitMiniSce;
        }
        
        // One more end-of-frame wait after the flag turns true, before the init calls.
        yield return new WaitForEndOfFrame();

        Debug.Log("UITitle 初始化");
        Debug.Log("UIRestartPage 初始化");
        uiRestartPage.InitOnce();
        Debug.Log("toolLoadMusicLevel 初始化");
        toolLoadMusicLevel.InitOnce();
        // The achievement manager only exists from this point on, so code that uses it, such as
        // StartUpDevMode and DebugAllAchinve, depends on loading having finished.
        achievementManager = new AchievementManager();
        Debug.Log("UISetting 初始化(會讀取設定並實作)");
        uiGameSetting.InitOnce();
        uiMessageCall.InitOnce();
        uiMap.InitOnce();
        cameraFollow.Init();
        // Cancel runs first so that the refresh starts with every title effect switched off.
        m.TittleArtCancel();
        m.TittleArtRefresh();
        m.toolLoadMusicLevel.HideBattleUI();
        m.stand.Hide();
        
        uiSupportPage.Hide();
        uiFullCover.TriggerEnd();
        GameKeyWord.ControllerTagRefresh();

        Debug.Log("UIFastLevelSelect 初始化");
        m.uiFastLevelSelect.InitOnce();

        m.uiBattleMessage.RefreshAllTalkerTextAnimator();
    }

    //tittle art
    public void TittleArtRefresh()
    {
        // Re-reads the virus file on each call so the title matches the saved state; any nonzero
        // virusIndex switches to the broken title and skips the background choice below.
        LoadDrama();
        m.cameraFollow.EvnLightingDefault();
        if (m.IsBrokenTittle())
        {
            ShakeManager.m.TittleConner(true, 0);

            ToBrokenTittle();
            return;
        }

        // Normal title: blue camera background and the sprite chosen by supportSettingTittleBgTag.
        // TittleBg00 and unknown tags hide the sprite and pass true to TittleConner; TittleBg01 to
        // TittleBg04 show it and pass false.
        cameraFollow.SetCameBackgroundColor(CamBackgroundColor.Blue);
        tittleVirusActive = false;
        mainTittleSprite.sprite = GetTittleSprite(supportSettingTittleBgTag);
        switch (supportSettingTittleBgTag)
        {
            case "TittleBg00":
                ShakeManager.m.TittleConner(true, 0);
                mainTittleSprite.gameObject.SetActive(false);
                break;
            case "TittleBg01":
                ShakeManager.m.TittleConner(false, 0);
                mainTittleSprite.gameObject.SetActive(true);
                break;
            case "TittleBg02":
                ShakeManager.m.TittleConner(false, 0);
                mainTittleSprite.gameObject.SetActive(true);
                break;
            case "TittleBg03":
                ShakeManager.m.TittleConner(false, 0);
                mainTittleSprite.gameObject.SetActive(true);
                break;
            case "TittleBg04":
                ShakeManager.m.TittleConner(false, 0);
                mainTittleSprite.gameObject.SetActive(true);
                break;
            default:
                ShakeManager.m.TittleConner(true, 0);
                mainTittleSprite.gameObject.SetActive(false);
                break;
        }
    }

    /// <summary>
    /// Returns the full title sprite from the SpriteMainTittle group for TittleBg01 to TittleBg04,
    /// and null for TittleBg00 or any other tag; TittleArtRefresh hides the sprite object in those
    /// null cases.
    /// </summary>
    public Sprite GetTittleSprite(string tag)
    {
        switch (tag)
        {
            case "TittleBg00":
                return null;
            case "TittleBg01":
                return m.resDataBase.GetSprite("SpriteMainTittle", "mainTittle_01_3840");
            case "TittleBg02":
                return m.resDataBase.GetSprite("SpriteMainTittle", "mainTittle_02_3840");
            case "TittleBg03":
                return m.resDataBase.GetSprite("SpriteMainTittle", "mainTittle_03_3840");
            case "TittleBg04":
                return m.resDataBase.GetSprite("SpriteMainTittle", "mainTittle_04_3840");
            default:
                return null;
        }
    }

    /// <summary>
    /// Preview counterpart of GetTittleSprite, with the same tags and the same null cases.
    /// </summary>
    public Sprite GetTittlePreviewSprite(string tag)
    {
        switch (tag)
        {
            case "TittleBg00":

                return null;
            case "TittleBg01":
                return m.resDataBase.GetSprite("SpriteMainTittle", "mainTittle_01_PreView");
            case "TittleBg02":
                return m.resDataBase.GetSprite("SpriteMainTittle", "mainTittle_02_PreView");
            case "TittleBg03":
                return m.resDataBase.GetSprite("SpriteMainTittle", "mainTittle_03_PreView");
            case "TittleBg04":
                return m.resDataBase.GetSprite("SpriteMainTittle", "mainTittle_04_PreView");
            default:
                return null;
        }
    }

    /// <summary>
    /// Turns off the noise object, the sprite, the flag that drives Update's glitch cycle, and the
    /// wave, memory and cutting effects.
    /// </summary>
    public void TittleArtCancel()
    {
        noiseObjec.SetActive(false);
        tittleVirusActive = false;
        mainTittleSprite.gameObject.SetActive(false);
        ShakeManager.m.SwitchWaveScreen(false);
        ShakeManager.m.MemoryMode(false);
        ShakeManager.m.CuttingEffect(false);
    }

    /// <summary>
    /// Broken title: noise on, gray background, no sprite, and tittleVirusActive set so that Update
    /// starts cycling glitch effects.
    /// </summary>
    private void ToBrokenTittle()
    {
        noiseObjec.SetActive(true);
        tittleVirusActive = true;
        cameraFollow.SetCameBackgroundColor(CamBackgroundColor.Gray);
        mainTittleSprite.gameObject.SetActive(false);
    }

    // Start is called before the first frame update
    void Start()
    {
        // Runs after every Awake, so stand and the UI references found there are ready. It records
        // the unslowed timeScale and fixedDeltaTime as the recovery targets and attaches the combo
        // and map-position bars to the stand.
        MyControll.MouseHide();
        originTimeScale = Time.timeScale;
        originFixedDeltaTime = Time.fixedDeltaTime;
        uiCombo.SetTarget(stand.transform);
        uiMapPos.SetTarget(stand.transform);


        // The Steam API starts before SteamInput, and RunFrame then polls Steam input once.
        Steamworks.SteamAPI.Init();
        Steamworks.SteamInput.Init();
        Steamworks.SteamInput.RunFrame();


        // Pairs file names with sprite tags by shared index; with 5 entries on each side this
        // makes 5 dictionary entries.
        for (int i = 0; i < strRecycleList.Length; i++)
        {
            strRecycleMatchSpriteTag.Add(strRecycleList[i], strRecycleSpriteTagList[i]);
        }
    }

    private void OnApplicationQuit()
    {
    }

    // Update is called once per frame
    void Update()
    {
        // Per-frame work in a fixed order: key sequence, title glitches, canvas scale, wind,
        // ambient particles, energy bar, Esc menu, dev keys, physics-step and time-scale
        // slow-down, then the play timer.
        if (!isEvtadexMode)
        {
            // Every N press opens or renews a 2-second window. This check comes before the window
            // test below, so the same press can also count as the later N step of the sequence.
            if (Input.GetKeyDown(KeyCode.N))
            {
                spEvtadexCount = 2;
            }

            if (spEvtadexCount > 0)
            {
                spEvtadexCount -= Time.deltaTime;
                // When the window runs out, every step flag is cleared, so the sequence has to be
                // typed again from its first key.
                if (spEvtadexCount <= 0)
                {
                    spEvtadexCount = 0;
                    for (var i = 0; i < spEvtadex.Length; i++)
                    {
                        spEvtadex[i] = false;
                    }
                }

                // Each key sets its flag only while the previous step's flag is on; a wrong key
                // changes nothing, so only the timeout clears progress.
                if (Input.GetKeyDown(KeyCode.D))
                {
                    spEvtadex[0] = true;
                }

                if (Input.GetKeyDown(KeyCode.I) && spEvtadex[0])
                {
                    spEvtadex[1] = true;
                }

                if (Input.GetKeyDown(KeyCode.N) && spEvtadex[1])
                {
                    spEvtadex[2] = true;
                }

                if (Input.GetKeyDown(KeyCode.A) && spEvtadex[2])
                {
                    spEvtadex[3] = true;
                }

                if (Input.GetKeyDown(KeyCode.Y) && spEvtadex[3])
                {
                    spEvtadex[4] = true;
                }

                if (Input.GetKeyDown(KeyCode.A) && spEvtadex[4])
                {
                    spEvtadex[5] = true;
                }

                // The last key starts dev mode only after all six earlier steps are set.
                if (Input.GetKeyDown(KeyCode.X) && spEvtadex[5])
                {
                    StartUpDevMode();
                }
            }
        }


//brokenTittle
        if (tittleVirusActive)
        {
            // Every 3 seconds the wave, memory and cutting effects are switched off, then a new
            // combination is turned on.
            tittleVirusEffectCount += Time.deltaTime;
            if (tittleVirusEffectCount > tittleVirusEffectTime)
            {
                tittleVirusEffectCount = 0;
                // Random.Range with int arguments excludes the maximum, so this yields 1, 2 or 3.
                int random = Random.Range(1, 4);
                ShakeManager.m.SwitchWaveScreen(false);
                ShakeManager.m.MemoryMode(false);
                ShakeManager.m.CuttingEffect(false);

                switch (random)
                {
                    case 0:
                        ShakeManager.m.SwitchWaveScreen(true);
                        ShakeManager.m.MemoryMode(true);
                        break;
                    case 1:
                        ShakeManager.m.Switch_glitch1(true);
                        ShakeManager.m.Switch_glitchNoColor(true);
                        break;
                    case 2:
                        ShakeManager.m.Switch_glitch1(true);
                        ShakeManager.m.Switch_compressionFX(true);
                        break;
                    case 3:
                        ShakeManager.m.Switch_glitch1(true);
                        ShakeManager.m.Switch_noiseAndScratches(true);
                        break;
                    case 4:
                        ShakeManager.m.SwitchWaveScreen(true);
                        ShakeManager.m.CuttingEffect(true);
                        break;
                }
            }
        }

        // The inverse scale is recomputed only when the x scale changes; for example, a scale of
        // 0.25 gives 4.
        if (canvasReference.localScale.x != preCanvasScaleValue)
        {
            preCanvasScaleValue = canvasReference.localScale.x;
            canvasScaleValue = 1f / canvasReference.localScale.x;
        }

        WindUpdate();


        // Ambient particles play only in story mode; the isPlaying checks avoid calling Play or
        // Stop when the system is already in that state.
        if (isStoryMode)
        {
            if (!surroundingsParticleSystem.isPlaying)
            {
                surroundingsParticleSystem.Play();
            }
        }
        else
        {
            if (surroundingsParticleSystem.isPlaying)
            {
                surroundingsParticleSystem.Stop();
            }
        }

        // Unity's null check also treats destroyed objects as false; the bar receives the current
        // dash energy divided by its maximum.
        if (uiEnergy)
        {
            uiEnergy.UpdateValue(m.stand.dashEnergyValue / m.stand.dashEnergyValueMax);
        }

        // Esc does nothing while the settings page is open; otherwise it toggles the in-game menu.
        if (MyControll.m.ClickButton(BtnKey.Esc) && !m.uiGameSetting.isOpen)
        {
            if (!uiInGameMenu.isOpen)
            {
                if (!(m.mapZone != null && m.mapZone.ZoneName == "Zone06" && isInGame &&
                      m.isStoryMode)) //死亡時 或關主線最終戰時不給退出
                    uiInGameMenu.Open();
            }
            else
            {
                uiInGameMenu.Close();
            }
        }


        if (isEvtadexMode)
        {
            debugCheck.DebugKeyUpdate();
            EvtadexDebugCheatUpdate();
        }

        // The duration is counted in unscaled time so a zero timeScale cannot stall the release; a
        // duration of -1 never releases on its own and waits for FreezeReleaseFixedTime.
        if (isFixedTimeSlow)
        {
            if (fixedTimeSlowTime != -1)
            {
                fixedTimeSlowCount += Time.unscaledDeltaTime;
                if (fixedTimeSlowCount > fixedTimeSlowTime)
                {
                    FreezeReleaseFixedTime();
                }
            }
        }


        // The flag stays set, so fixedDeltaTime is written back every frame until the next
        // FreezeFixedTime clears it.
        if (isRecoverFixedTimeSlow)
        {
            Time.fixedDeltaTime = originFixedDeltaTime;
        }

        // Same unscaled countdown for timeScale; -1 again means release only through
        // FreezeReleaseTime.
        if (isTimeSlow)
        {
            if (timeSlowTime != -1)
            {
                timeSlowCount += Time.unscaledDeltaTime;
                if (timeSlowCount > timeSlowTime)
                {
                    FreezeReleaseTime();
                }
            }
        }


        // Class snaps back in one frame. ClassToNormalSmooth adds recoverSpeedAdd per unscaled
        // second, so from 0 with the default of 1 it reaches 1 in about a second.
        // ClassToAddSpeedSmooth also grows the rate, so the scale rises roughly as add × t² / 2,
        // which reaches 1 in about 1.41 seconds. The smooth modes stop once the scale passes
        // originTimeScale and clamp to it.
        if (isRecoverTimeSlow)
        {
            switch (timeSpeedMode)
            {
                case TimeSpeedMode.Class:
                    Time.timeScale = originTimeScale;
                    isRecoverTimeSlow = false;
                    break;
                case TimeSpeedMode.ClassToNormalSmooth:
                    Time.timeScale += Time.unscaledDeltaTime * recoverSpeedAdd;
                    if (Mathf.Abs(Time.timeScale) > originTimeScale)
                    {
                        Time.timeScale = originTimeScale;
                        isRecoverTimeSlow = false;
                    }

                    break;
                case TimeSpeedMode.ClassToAddSpeedSmooth:
                    recoverSpeedBase += recoverSpeedAdd * Time.unscaledDeltaTime;
                    Time.timeScale += recoverSpeedBase * Time.unscaledDeltaTime;
                    if (Mathf.Abs(Time.timeScale) > originTimeScale)
                    {
                        Time.timeScale = originTimeScale;
                        isRecoverTimeSlow = false;
                    }

                    break;
            }
        }

        // Counts only while in game and outside Zone05standard. The accumulator is reset to 0
        // rather than reduced by 1, so the fraction past each second is dropped: frames adding up
        // to 1.03 count one second and discard 0.03.
        if (isInGame && m.mapZone != null && m.mapZone.ZoneName != "Zone05standard")
        {
            gameSceCount += Time.deltaTime;
            if (gameSceCount > 1)
            {
                gameSceCount = 0;
                //+1s
                if (gameDramaPlayTimeCount < uint.MaxValue)
                {
                    // Stops at uint.MaxValue so the count does not wrap to 0.
                    gameDramaPlayTimeCount += 1;
                }
            }
        }
    }

    /// <summary>
    /// Turns dev mode on once: marks the game as cleared through achievementManager and shows the
    /// FPS counter from the FPStool on this object. The sound plays on every call.
    /// </summary>
    private void StartUpDevMode()
    {
        if (!isEvtadexMode)
        {
            isEvtadexMode = true;
            achievementManager.ClearTheGame();
            GetComponent<FPStool>().isShowFps = true;
        }

        SoundManager.m.Play("battle_slashed", true);
    }


   

    //FreeCode
    private void DevFreeTest()
    {
    }

    private void DevFreeTest02()
    {
        // Refreshes the story counter for one fixed chapter-two event.
        string[] strList = new string[] {"event_ch02_Level01BattleSuccess"};
        m.storyEventManager.RefreshCounter(strList);
        Debug.Log("自訂故事");
    }

    /// <summary>
    /// Teleports the stand to the next entry of mapZone.eventBornPosArray, wrapping before use;
    /// with 3 entries, successive F9 presses visit 0, 1, 2, 0. mapZone has to be set.
    /// </summary>
    private void DevModeTeleplotKeyNPC()
    {
        if (debugFastTeleplotStoryEventIndex >= mapZone.eventBornPosArray.Length)
        {
            debugFastTeleplotStoryEventIndex = 0;
        }

        stand.Teleplot(mapZone.eventBornPosArray[debugFastTeleplotStoryEventIndex].transform.position);
        debugFastTeleplotStoryEventIndex++;
    }

    /// <summary>
    /// Same cycling as the key-NPC teleport, over mapZone.teleplotPosArray, for F6.
    /// </summary>
    private void DevModeTeleplotPosArray()
    {
        if (debugFastTeleplotPlayerFlag >= mapZone.teleplotPosArray.Length)
        {
            debugFastTeleplotPlayerFlag = 0;
        }

        stand.Teleplot(mapZone.teleplotPosArray[debugFastTeleplotPlayerFlag].transform.position);
        debugFastTeleplotPlayerFlag++;
    }

    private void DevModeDirectWinBoss()
    {
        // Plays the current boss's death through DeadPerformer(false), so a boss must be loaded in
        // toolLoadMusicLevel.
        toolLoadMusicLevel.currentBossMain.DeadPerformer(false);
    }

    private void DevModeFastGetEnergy()
    {
        // Gives one white energy part point with no spawn effect.
        stand.GetPartPoint(1, EnergyDataType.White, EnergyFollowBornEffect.None);
    }

    private void DevModeDirectLose()
    {
        // Forces the stand's hp below zero.
        m.stand.hp = -1;
    }

    public string GetGamePlayMinute()
    {
        // Integer division of the second counter: 125 seconds gives "2".
        return (gameDramaPlayTimeCount / 60).ToString();
    }

    public string GetGamePlaySec()
    {
        // Returns the full count, for example "125", not the seconds left over after whole
        // minutes.
        return gameDramaPlayTimeCount.ToString();
    }

    public string GetWhatTimeMeal()
    {
        // Buckets the local clock hour into six-hour blocks: 0–5 breakfast, 6–11 lunch, 12–17
        // dinner, 18–23 late-night snack; for example, 14:30 gives [dinner].
        int timeHour = DateTime.Now.Hour;
        if (timeHour >= 0 && timeHour < 6)
        {
            return "[breakfast]";
        }

        if (timeHour >= 6 && timeHour < 12)
        {
            return "[lunch]";
        }

        if (timeHour >= 12 && timeHour < 18)
        {
            return "[dinner]";
        }

        return "[lateNightSnack]";
    }

    public string GetStringCurrentDifficulty()
    {
        // Returns bracketed keyword strings; a value outside 0 to 3 gives "null".
        switch (difficultyValue)
        {
            case 0:
                return "[[white]uiSetting_difficultyNormal]";
            case 1:
                return "[[white]uiSetting_difficultyEasy]";
            case 2:
                return "[[white]uiSetting_difficultyHard]";
            case 3:
                return "[[white]uiSetting_difficultyNightmare]";
        }

        return "null";
    }

    public void SwitchLangue(Language language)
    {
        // Stops early if the language is unchanged. Otherwise it rebuilds the keyword tables, then
        // refreshes language assets, title and settings texts, each setting row and the battle
        // talker so they show the new language.
        if (this.language == language) return;
        this.language = language;

        // Only CH and EN write a log line; all of the refresh work below runs for every language.
        switch (m.language)
        {
            case Language.CH:
                Debug.Log("切換成中文");
                break;
            case Language.EN:
                Debug.Log("切換成英文");
                break;
            case Language.JP:
                break;
            case Language.RUS:
                break;
            case Language.KR:
                break;
        }

        // Keyword tables are rebuilt before anything that reads them is refreshed.
        m.keyWordAsset.Init();
        GameKeyWord.Init();

        GameKeyWord.ControllerTagRefresh();

        m.resDataBase.RefreshAllLanguageAssetData();

        m.uiGameSetting.CustomRefreshCustomTextMesh();
        m.uiGameSetting.RefreshDifficultyValue();
        m.uiTitle.LangRefresh();
        m.uiTitle.StyleRefresh();
        // GetComponentsInChildren skips inactive children by default, so text meshes on inactive
        // objects under the title are not refreshed here.
        CommonLanguageTextMesh[] uiTitlecommonLanguageTextMesh =
            m.uiTitle.GetComponentsInChildren<CommonLanguageTextMesh>();
        foreach (var commonLanguageTextMesh in uiTitlecommonLanguageTextMesh)
        {
            commonLanguageTextMesh.Refresh();
        }

        CommonLanguageTextMesh[] uiSettingcommonLanguageTextMesh =
            m.uiGameSetting.GetComponentsInChildren<CommonLanguageTextMesh>();
        foreach (var commonLanguageTextMesh in uiSettingcommonLanguageTextMesh)
        {
            commonLanguageTextMesh.Refresh();
        }

        //新SettingData
        m.uiGameSetting.RefreshDashAdjustValue();
        m.uiGameSetting.RefreshForce8DirDash();
        m.uiGameSetting.RefreshLowWhiteMode();
        m.uiGameSetting.RefreshTittleBGValue();
        m.uiGameSetting.RefreshMainSkinValue();
        m.uiGameSetting.RefreshGirlSkinValue();

        m.uiGameSetting.RefreshVibrate();
        m.uiGameSetting.RefreshColorBlindMode();
        m.uiGameSetting.RefreshDashShowTipValue();

        // The battle talker's axis subtree gets the same text refresh before its text animators
        // are rebuilt.
        CommonLanguageTextMesh[] uiCommonLanguageTextMesh =
            m.uiBattleMessage.battleTalker.axis.GetComponentsInChildren<CommonLanguageTextMesh>();
        foreach (var commonLanguageTextMesh in uiCommonLanguageTextMesh)
        {
            commonLanguageTextMesh.Refresh();
        }

        m.uiBattleMessage.RefreshAllTalkerTextAnimator();

        Debug.Log("語言切換完畢");
    }

    public void SaveDrama()
    {
        // Serialises virusObject with JsonUtility and writes it to HelloWorld.json through the
        // platform path helper; LoadDrama reads back from the same path.
        string json = JsonUtility.ToJson(virusObject);
        string strSaveDocumentPath = CommonOperateFile.AllPlatformdParsePath(virusDataPath);
        CommonOperateFile.AllPlatformdSaveContent(json, strSaveDocumentPath);
    }

    public void LoadDrama()
    {
        Debug.Log("讀取LoadDrama");
        // An absent or empty file yields a new ViursObject and an error log instead of a parsed
        // one.
        string json = CommonOperateFile.AllPlatformdLoadContent(
            CommonOperateFile.AllPlatformdParsePath(virusDataPath));
        if (!string.IsNullOrEmpty(json))
        {
            virusObject = JsonUtility.FromJson<ViursObject>(json);
        }
        else
        {
            virusObject = new ViursObject();
            Debug.LogError("沒有檔案");
        }

        Debug.Log("病毒狀態:" + virusObject.virusIndex);
        Debug.Log("isResDataBaseDone 開始讀取");
    }

    public void SwithcBattleSpUI(bool b)
    {
        // Shows or hides only the skill tip and player HP; SwithcBattleUI below also covers the
        // boss HP bar and the program title.
        if (b)
        {
            uiSkillTip.Show();
            uiPlayerHp.Show();
            return;
        }

        uiSkillTip.Hide();
        uiPlayerHp.Hide();
    }

    public void SwithcBattleUI(bool b)
    {
        // Full battle UI: the boss HP bar and program title switch together with the skill tip and
        // player HP.
        if (b)
        {
            uiSkillTip.Show();
            uiPlayerHp.Show();
            uiBossHp.Show();
            uiProgramTitle.Open();
            return;
        }

        uiSkillTip.Hide();
        uiPlayerHp.Hide();
        uiBossHp.Hide();
        uiProgramTitle.Close();
    }

    public void GiveDefaultEquip(bool isFastLevelMode)
    {
        // In fast-level mode the preset is given only on the first call, guarded by
        // hasFastLevelModeEquip; other calls always reset the bag to the full story preset.
        if (isFastLevelMode)
        {
            if (hasFastLevelModeEquip)
            {
                return;
            }

            hasFastLevelModeEquip = true;
        }

        DefaultEquip();
    }

    public void BugHelperForMissEquip(string zoneTag)
    {
        string equipTag;
        // For the three listed zone tags, each named item is granted only when GetBagItemByTagName
        // finds nothing, so repeated calls add nothing new; other zone tags do nothing. Zone02
        // passes true as the lookup's second argument, while the others pass false.
        switch (zoneTag)
        {
            case "Zone02standard":
                equipTag = "equipCreItemSkillBuff";
                if (myEquipBag.GetBagItemByTagName(equipTag, true) == null)
                {
                    myEquipBag.PlayerGetEuipment(equipTag, false, true, true, false);
                }

                break;
            case "Zone03standard":
                equipTag = "equipCreCurseDamege";
                if (myEquipBag.GetBagItemByTagName(equipTag, false) == null)
                {
                    myEquipBag.PlayerGetEuipment(equipTag, false, true, true, false);
                }

                equipTag = "equipCreCreateManyData";
                if (myEquipBag.GetBagItemByTagName(equipTag, false) == null)
                {
                    myEquipBag.PlayerGetEuipment(equipTag, false, true, true, false);
                }

                break;
            case "Zone04Astandard":
                equipTag = "equipCreConditionRunSpeed";
                if (myEquipBag.GetBagItemByTagName(equipTag, false) == null)
                {
                    myEquipBag.PlayerGetEuipment(equipTag, false, true, true, false);
                }

                equipTag = "equipCreRevivalInBattle";
                if (myEquipBag.GetBagItemByTagName(equipTag, false) == null)
                {
                    myEquipBag.PlayerGetEuipment(equipTag, false, true, true, false);
                }

                break;
        }
    }

    private void DefaultEquip()
    {
        // Clears the bag, then adds four empty entries with the first flag true and one with it
        // false, followed by every story-mode item and five extra tags.
        m.myEquipBag.ClearEquipBag();
        for (int i = 0; i < 4; i++)
        {
            m.myEquipBag.PlayerGetEuipment(MyHash.equipEmpty01, true, false, false, false);
        }

        m.myEquipBag.PlayerGetEuipment(MyHash.equipEmpty01, false, false, false, false);
        foreach (string equipTag in equipInStroyMode)
        {
            m.myEquipBag.PlayerGetEuipment(equipTag, false, false, true, false);
        }

        m.myEquipBag.PlayerGetEuipment("equipPearlMilkTea", false, false, true, false);
        m.myEquipBag.PlayerGetEuipment("equipDashExpand", false, false, true, false);
        m.myEquipBag.PlayerGetEuipment("equipSpModeBombBall", false, false, true, false);
        m.myEquipBag.PlayerGetEuipment("equipSpModeSingleShoot", false, false, true, false);
        m.myEquipBag.PlayerGetEuipment("equipSpModeStrikeBoss", false, false, true, false);
        Debug.LogError("給裝備");
    }

    public void DefaultBossRushModeEquip()
    {
        // Same empty entries and story items as DefaultEquip, but it adds the milk tea item only
        // when the crowdfunding DLC flag is set, and none of the SpMode items.
        m.myEquipBag.ClearEquipBag();
        for (int i = 0; i < 4; i++)
        {
            m.myEquipBag.PlayerGetEuipment(MyHash.equipEmpty01, true, false, false, false);
        }

        m.myEquipBag.PlayerGetEuipment(MyHash.equipEmpty01, false, false, false, false);
        foreach (string equipTag in equipInStroyMode)
        {
            m.myEquipBag.PlayerGetEuipment(equipTag, false, false, true, false);
        }

        if (AchievementManager.isDLC_Crowdfunding)
        {
            m.myEquipBag.PlayerGetEuipment("equipPearlMilkTea", false, false, true, false);
        }

        m.myEquipBag.PlayerGetEuipment("equipDashExpand", false, false, true, false);
        Debug.LogError("給全部裝備");
    }

    public void DefaultInvadeModeEquip()
    {
        // Only the five empty entries plus the dash expansion.
        m.myEquipBag.ClearEquipBag();
        for (int i = 0; i < 4; i++)
        {
            m.myEquipBag.PlayerGetEuipment(MyHash.equipEmpty01, true, false, false, false);
        }

        m.myEquipBag.PlayerGetEuipment(MyHash.equipEmpty01, false, false, false, false);
        m.myEquipBag.PlayerGetEuipment("equipDashExpand", false, false, true, false);
        Debug.LogError("給裝備");
    }

    public void JsonTest()
    {
        // Spawns the defender battle trigger event at the stand's position, initialises it, jumps
        // to phase 2 and sets its emoji to Controlled.
        EventTriggerCounter counter = storyEventManager.GetEventTriggerCounter("event_defenderBattle01_Trigger");
        StoryEvent storyEvent = storyEventManager.CreateStoryEvent(counter, m.stand.transform.position);
        storyEvent.Init();
        storyEvent.JumpPhase(2);
        storyEvent.SwitchStoryObjectEmoji(StoryObjectEmoji.Controlled);
    }

    public void WindSet(Vector2 dir, float power, float transformSpeed)
    {
        // Starts the looping wind sound and sets a new target. The direction changes at once,
        // while the power is eased in by WindUpdate with transformSpeed as SmoothDamp's smooth
        // time, so larger values ramp more slowly.
        SoundManager.m.PlayLoopAudio("bullet_windLooping", -1f, 1f, -1, false);
        windDir = dir;
        windPowerTarget = power;
        windTransformSpeed = transformSpeed;
    }

    public void WindCancel()
    {
        // Stops the loop sound and sets direction, power and target to zero at once, so WindUpdate
        // finds power equal to target and returns.
        SoundManager.m.StopLoopAudio("bullet_windLooping", -1);
        windDir = Vector2.zero;
        windPower = 0f;
        windPowerTarget = 0f;
    }

    private void WindUpdate()
    {
        // Returns early once power has reached the target.
        if (windPower == windPowerTarget)
        {
            return;
        }

        // SmoothDamp approaches its target ever more slowly, so power is snapped to it within
        // 0.02; for example, 0.985 heading to 1 becomes 1, after which the early return takes
        // over.
        windPower = Mathf.SmoothDamp(windPower, windPowerTarget, ref windValue, windTransformSpeed);
        if (Mathf.Abs(windPower - windPowerTarget) < 0.02f)
        {
            windPower = windPowerTarget;
        }
    }

    public bool IsForceLoading()
    {
        // True for any nonzero virusIndex, the same test as IsBrokenTittle.
        switch (m.virusObject.virusIndex)
        {
            case 0:
                return false;
            default:
                return true;
        }
    }

    public bool IsBrokenTittle()
    {
        switch (m.virusObject.virusIndex)
        {
            case 0:
                return false;
            default:
                return true;
        }
    }

    public bool IsCanEnterVirtulDesktop()
    {
        // False whenever isWindows is set; otherwise false for virusIndex 0 or 99 and true for any
        // other value.
        if (isWindows)
        {
            return false;
        }

        switch (m.virusObject.virusIndex)
        {
            case 0:
            case 99:
                return false;
            default:
                return true;
        }
    }

    public static string getBetween(string strSource, string strStart, string strEnd, bool isEnd = false)
    {
        // Returns the text after the first strStart, up to the next strEnd that follows it; for
        // example ("a[b]c", "[", "]") gives "b". Returns null when strStart is absent.
        if (strSource.Contains(strStart))
        {
            int Start, End;
            Start = strSource.IndexOf(strStart, 0) + strStart.Length;
            if (strSource.Contains(strEnd) && !isEnd)
            {
                // The search starts after the start marker, so an end marker before it is skipped:
                // ("]a[b]", "[", "]") gives "b".
                End = strSource.IndexOf(strEnd, Start);
            }
            else
            {
                // With isEnd true, or when strEnd is absent, the result runs to the end: ("a[b",
                // "[", "]") gives "b".
                End = strSource.Length;
            }

            return strSource.Substring(Start, End - Start);
        }
        else
        {
            return null;
        }
    }

    //時間緩凍
    public void FreezeFixedTime(float time, float scaleTime = 0f)
    {
        // Scales the physics step from the value saved in Start: with 0.02 and a scaleTime of 0.5
        // the step becomes 0.01. It also restarts the duration count and clears any pending
        // recovery, so Update does not overwrite the new step on the next frame.
        Time.fixedDeltaTime = originFixedDeltaTime * scaleTime;
        isFixedTimeSlow = true;
        fixedTimeSlowCount = 0;
        fixedTimeSlowTime = time;
        isRecoverFixedTimeSlow = false;
    }

    public void FreezeReleaseFixedTime()
    {
        // Ends the slow phase; from the next frame on, Update restores fixedDeltaTime.
        isFixedTimeSlow = false;
        isRecoverFixedTimeSlow = true;
    }


    public void FreezeTime(float time, TimeSpeedMode timeSpeedMode = TimeSpeedMode.Class, float scaleTime = 0f,
        float recoverSpeedAdd = 1)
    {
        // Sets timeScale at once and starts a new unscaled duration count, where -1 holds until
        // FreezeReleaseTime. It resets recoverSpeedBase so ClassToAddSpeedSmooth ramps from zero,
        // and stores the mode and rate for the later recovery.
        Time.timeScale = scaleTime;
        isTimeSlow = true;
        timeSlowCount = 0;
        timeSlowTime = time;
        recoverSpeedBase = 0;
        this.timeSpeedMode = timeSpeedMode;
        this.recoverSpeedAdd = recoverSpeedAdd;
    }

    public void FreezeReleaseTime()
    {
        // Hands control to the recovery branch in Update, which follows the mode chosen by the
        // last FreezeTime.
        isTimeSlow = false;
        isRecoverTimeSlow = true;
    }

    public void SaveInitVirtual()
    {
        // Writes the ban and recycle lists as JsonVirtualSystem JSON to virtualSystemPath.
        string json = JsonUtility.ToJson(new JsonVirtualSystem(strBanList, strRecycleList));
        string strSaveDocumentPath = CommonOperateFile.AllPlatformdParsePath(
            virtualSystemPath);
        CommonOperateFile.AllPlatformdSaveContent(json, strSaveDocumentPath);
    }

    #region 有關開發者用的專用功能

    /// <summary>
    /// These function keys work only in dev mode, because Update calls this method only when
    /// isEvtadexMode is set.
    /// </summary>
    private void EvtadexDebugCheatUpdate()
    {
        // F1 calls SaveJson with 3 and marks map sections 0 to 199 of the current zone as active,
        // so mapZone has to be set.
        if (Input.GetKeyDown(KeyCode.F1))
        {
            jsonManager.SaveJson(3);
            for (int i = 0; i < 200; i++)
            {
                m.uiMap.SetMapSectionActive(m.mapZone.ZoneName, i);
            }
        }

        if (Input.GetKeyDown(KeyCode.F2))
        {
            // F2 allows fast skipping in boss battles, logs level and play stats, grants the dash
            // expansion and calls GetLostEquipInStoryMode.
            m.isCanFastSkipInBossBattle = true;
            Debug.Log(m.currentLevelIndex);
            Debug.Log($"hurtedCount:{hurtedCount} lossTailCount:{lossTailCount} levelSec{levelSec}");
            Debug.Log(m.gameDramaPlayTimeCount);
            Debug.Log(m.stand.hpMax);
            Debug.Log(modeType);
            m.myEquipBag.PlayerGetEuipment("equipDashExpand");

            m.myEquipBag.GetLostEquipInStoryMode();
        }

        if (Input.GetKeyDown(KeyCode.F3))
        {
            DevModeDirectLose();
        }

        if (Input.GetKeyDown(KeyCode.F4))
        {
            DevModeDirectWinBoss();
        }


        if (Input.GetKeyDown(KeyCode.F5))
        {
            DevModeFastGetEnergy();
        }

        if (Input.GetKeyDown(KeyCode.F6))
        {
            DevModeTeleplotPosArray();
        }

        if (Input.GetKeyDown(KeyCode.F7))
        {
            // F7 writes a fixed text into the named file under the World folder; F8 deletes that
            // same file.
            string strSaveDocumentPath = CommonOperateFile.AllPlatformdParsePath(
                "Fei.program".Trim(), true, "World");
            CommonOperateFile.AllPlatformdSaveContent("My unique existence",
                strSaveDocumentPath);
        }

        if (Input.GetKeyDown(KeyCode.F8))
        {
            CommonOperateFile.DeleteFile("World", "Fei.program");
        }

        if (Input.GetKeyDown(KeyCode.F9))
        {
            DevModeTeleplotKeyNPC();
        }

        if (Input.GetKeyDown(KeyCode.F10))
        {
            m.storyEventManager.Init();
        }

        if (Input.GetKeyDown(KeyCode.F11))
        {
            // F11 heals 999, refills sp to spMax and passes 99 to AddSkillEquipAmount.
            stand.Heal(999);
            stand.sp = stand.spMax;
            stand.AddSkillEquipAmount(99);
        }
    }

    private void InProjectFind()
    {
        // Logs UI Images whose material is not the default UI material, in two passes. Images with
        // no material are logged with an empty value.
        List<Image> pageButtons = new List<Image>();
        // FindObjectsOfTypeAll also returns inactive objects and loaded assets that are not in the
        // scene.
        Image[] images = Resources.FindObjectsOfTypeAll<Image>();
        foreach (Image img in images)
        {
            if (img.material == null)
            {
                Debug.Log(string.Format("{0} :{1}", img.gameObject.name, null));
                continue;
            }

            if (img.material.name == "Default UI Material")
            {
                continue;
            }

            Debug.Log(img.gameObject.name + " <color=#A42D00> " + img.material.name + "</color> " +
                      img.material.shader.name);
        }

        // FindObjectsOfType returns only active objects in loaded scenes, so this second pass
        // lists a subset of the first.
        Image[] images02 = FindObjectsOfType<Image>();
        foreach (Image img in images02)
        {
            if (img.material == null)
            {
                Debug.Log(string.Format("{0} :{1}", img.gameObject.name, null));
                continue;
            }

            if (img.material.name == "Default UI Material")
            {
                continue;
            }

            Debug.Log(img.gameObject.name + " <color=#2a52be> " + img.material.name + "</color>");
        }
    }

    #endregion

    public void DebugAllAchinve()
    {
        // The inclusive bound makes 51 calls, for levels 0 through 50.
        for (int j = 0; j <= 50; j++)
        {
            m.achievementManager.ClearLevel(j);
        }
    }

    public void ExitGame() // Exit Game
    {
        // Stops both music players and all sounds before quitting; Application.Quit has no effect
        // in the Unity editor.
        m.musicBattlePlayer.ForceStop();
        m.musicScenePlayer.ForceStop();
        SoundManager.m.ForceStopAllSound();
        Application.Quit();
    }

    public void SwitchColorBlind(ColorBlindMode colorBlindMode)
    {
        // Returns early when the mode is unchanged, so choosing the current mode again reapplies
        // nothing.
        if (m.supportSettingColorBlind == colorBlindMode)
        {
            return;
        }

        m.supportSettingColorBlind = colorBlindMode;
        // NormalVision and ColorIncrease reset both teleport materials to their defaults. The
        // three colour-blind modes set only the purple material, leaving the blue one as it was,
        // and all three pass 50 to ColorGradingAdjustHSV.
        switch (m.supportSettingColorBlind)
        {
            case ColorBlindMode.NormalVision:
                ShakeManager.m.ColorGradingAdjustHSV(0f, -20f);
                matrialCommonScenePurple.SetColor("_TintColor", GameCommonColor.sceneTeleplotPurpleDefault);
                matrialCommonSceneBlue.SetColor("_TintColor", GameCommonColor.sceneTeleplotBlueDefault);
                break;
            case ColorBlindMode.ColorIncrease:
                ShakeManager.m.ColorGradingAdjustHSV(0f, 33f);
                matrialCommonScenePurple.SetColor("_TintColor", GameCommonColor.sceneTeleplotPurpleDefault);
                matrialCommonSceneBlue.SetColor("_TintColor", GameCommonColor.sceneTeleplotBlueDefault);
                break;
            case ColorBlindMode.Deuteranopia:
                ShakeManager.m.ColorGradingAdjustHSV(0f, 50f);
                matrialCommonScenePurple.SetColor("_TintColor",
                    GameCommonColor.cbSceneTeleplotPurpleProtanWhiteBlue);
                break;
            case ColorBlindMode.Protanopia:
                ShakeManager.m.ColorGradingAdjustHSV(0f, 50f);
                matrialCommonScenePurple.SetColor("_TintColor",
                    GameCommonColor.cbSceneTeleplotPurpleProtanWhiteGreen);
                break;
            case ColorBlindMode.Tritanopia:
                ShakeManager.m.ColorGradingAdjustHSV(0f, 50f);
                matrialCommonScenePurple.SetColor("_TintColor", GameCommonColor.cbSceneTeleplotPurpleTritan);
                break;
        }

        Debug.Log("顏色模式切換完畢");
    }

//角色傳送光環模仿色盲顏色微調 緊急用(沒有加進下一頁切換下一種色盲模式)
    public void ColorblindColorModifyForScene()
    {
        // Resets both materials to their defaults first, then overrides purple for the three
        // colour-blind modes. Unlike SwitchColorBlind, the result does not depend on the previous
        // mode, and it applies even when the mode has not changed.
        matrialCommonScenePurple.SetColor("_TintColor", GameCommonColor.sceneTeleplotPurpleDefault);
        matrialCommonSceneBlue.SetColor("_TintColor", GameCommonColor.sceneTeleplotBlueDefault);
        switch (m.supportSettingColorBlind)
        {
            case ColorBlindMode.ColorIncrease:
                break;
            case ColorBlindMode.Deuteranopia:
                matrialCommonScenePurple.SetColor("_TintColor",
                    GameCommonColor.cbSceneTeleplotPurpleProtanWhiteBlue);
                break;
            case ColorBlindMode.Protanopia:
                matrialCommonScenePurple.SetColor("_TintColor",
                    GameCommonColor.cbSceneTeleplotPurpleProtanWhiteGreen);
                break;
            case ColorBlindMode.Tritanopia:
                matrialCommonScenePurple.SetColor("_TintColor", GameCommonColor.cbSceneTeleplotPurpleTritan);
                break;
        }
    }
}
