/*
 * Collects the game's shared enumerations: languages and fonts, collision and monster kinds, input
 * buttons, menu pages, camera colours, story-talk commands, unlock items, and post-processing
 * quality options in their own namespaces. Members without explicit values are numbered from 0 in
 * declaration order. Unity stores enum fields by that number, so inserting or reordering members
 * changes what previously saved scenes and assets read back. New members are therefore safest
 * appended at the end.
 */
using UnityEngine;

/// <summary>
/// None is the last member, so a default Language is CH (0), not None.
/// </summary>
public enum Language
{
    CH,
    CH_Simple,
    EN,
    JP,
    RUS,
    KR,
    None
}



/// <summary>
/// The explicit values keep serialized collision types stable even if members are reordered in the
/// source.
/// </summary>
public enum CollType
{
    None = 0, //什麼就都不是
    Hurted = 1, //會受傷
    Harmful = 2, //傷害
    Block = 3, //擋子彈
    Region = 4, //區域
    Virtual = 5,
    BlockMissile = 6 //擋飛彈
}

/// <summary>
/// This enum has no explicit values, so its members keep their positional numbers from common = 0
/// to missile = 8.
/// </summary>
public enum MonsterType
{
    common, //一般怪物
    bossMain, //boss本體
    bossPart, //boss零件
    energy, //能量團
    permanent, //永久
    region, //區域
    bomber, //自爆人 
    notMonsterBase,//有並非怪物的基底
    missile //飛彈
}

/// <summary>
/// None is pinned to 0, so an unassigned BtnKey field reads as None rather than as a real button.
/// </summary>
public enum BtnKey
{
    None = 0,
    Left,
    Right,
    Up,
    Down,
    Enter,
    Tab,
    Dash,
    Stay,
    Esc,
    Special,
    TriggerTalk,
    Item00,
    Item01,
    Item02,
    Item03,
    Item04,
    Cancel
}

public enum MemuPage
{
    Tittle,
    LevelSelect,
    InGame
}

/// <summary>
/// Zone is 6, and City through Torii_Destroy follow it as 7 to 11.
/// </summary>
public enum CamBackgroundColor
{
    Black,
    Yellow,
    Blue,
    Pink,
    Red,
    Gray,
    Zone, //Title->Zone
    City,
    Ruins,
    Aisle,
    Torii_Complete,
    Torii_Destroy,
}

/// <summary>
/// NULL sits at 0, so a freshly created action defaults to doing nothing.
/// </summary>
public enum MonsterActionType
{
    NULL,
    BornTailPoint,
    Teleplot,
    RecoverHP,
    Action,
    MoveTo,
    AutoCreatePoint,//自動建立
    EnterBreakState,
    On,
    Off,
    RotateOnce,
    AutoRotateSwitch,
    RotateOff,
    Scattering,
    CustomTipTime
}


public enum EnergyDataType
{
    Red,
    White,
    Blue,
    Gold,
    Buff,
    Disappear,
    Immortal,
    Temp,
    Boss
}


public enum EnergyFollowBornEffect
{
    None,
    AnotherGift
}


/// <summary>
/// None is 0, so an unset execute type means no execution.
/// </summary>
public enum ExecuteType
{
    None,
    TakeControl,
    Format,
    Block //格式化後進入
}

public enum EquipmentShape
{
    LeftGun,
    RightGun,
    Square,
    RightSnake,
    LightSnake,
    T,
    Stick,
    Dot,
    Tow,
    Thhree
}


public enum ExecuteDisplayName
{
    DisplayConfirmed,
    DisplayController,
    DisplayNoise
}


/// <summary>
/// Hack is 0, so an unset option name defaults to Hack, not to an empty option.
/// </summary>
public enum OptionName
{
    Hack,
    Data,
    Format,
    Decompile,
    Back,
    CoreHack
}

/// <summary>
/// NormalVision is 0, so a new setting starts with no colour-blind adjustment.
/// </summary>
public enum ColorBlindMode
{
    NormalVision,
    ColorIncrease,
    Protanopia,
    Deuteranopia,
    Tritanopia
}

public enum ColorBlindColor
{
    None,
    Red,
    Purple,
    Blue,
    Orange,
    Gray,
}

public enum CharacterExpression
{
    Common,
    Smile,
    Angry,
    Sad,
    Confused
}

public enum AskSelectType
{
    Common,
    Chapter,
    Executing,
}


/// <summary>
/// None is 0 here, while FontSubType has no None member and defaults to Regular.
/// </summary>
public enum FontTag
{
    None,
    NotoSansCJK,
    NotoSansTC,
    NotoSansJP,
    NotoSansRUS,
    NotoSansKR,
}

public enum FontSubType
{
    Regular,
    Medium,
    Bold,
    PixelCubic,
    MINGLIU
}

public enum FreezeHorizonMode
{
    FreeAngle_FreeAngle,
    Horizon_Horizon,
    Horizon_FreeAngle,
    FreeAngle_Horzion,
    Horizon_FreezeButFreeAngle,
    Horizon_FreeAngleNoFlip,
    FreeAngle_FreeAngleNoCenter
}


/// <summary>
/// Class is 0 and is the default speed mode.
/// </summary>
public enum TimeSpeedMode
{
    Class,
    ClassToNormalSmooth,
    ClassToAddSpeedSmooth,
    StableToClass
}

public enum MessageClass
{
    None,
    TutorialProgram,//程式教學
    Fe,//小芙
    Honest,//誠實的話語
    CalculationHime,//輝姬
    Samurai,//武士
    Leader//總管
}

public enum ExpTittleType
{
    uiExpTittleNull,
    uiExpTittleFake,
    uiExpTittleTrue,
}

public enum LoadContentType
{
    None,
    Boss,
    Music,
    Object,
    Art
}

public enum LoadPageType
{
    MainTittle,
    Scene,
    Battle,
    VirtualDesktop
}

public enum ControllerType
{
    Keyboard,
    PS,
    XBOX,
    NS
}

public enum StroyEventAction
{
    None,
    Dead
}

/// <summary>
/// This is the longest enum here, and saved talk data refers to each command by its index. For
/// example, TriggerEvent is 1 and AddMessageCondition is the last. Adding a command anywhere but
/// the end shifts every later command.
/// </summary>
public enum TalkCommandType
{
    None,
    TriggerEvent,
    TriggerBattle,
    TriggerChapterEvent,
    TriggerBackToMap,
    TriggerPhoneLevelPage,
    TriggerPhoneLevelIntroduction,
    TriggerTutorial,
    TriggerUIShake,
    TriggerFlash,
    TriggerTeleplotZoneMap,
    TriggerEventSkipTalk,
    TriggerOthersStoryEventAction,
    TriggerSceneShake,
    OpenLevelPage,
    GetEquip,
    TriggerFlashLoop,
    MovieMode,
    ChangeSceneColorUI,
    ChangeSceneOrigin,
    JumpTalkPhase,
    SwitchStoryObjectSprite,
    Save,
    MusicInsert,
    BattleMusicEarly,
    SceneBlockOn,
    SceneBlockOff,
    ShowSceneTitle,
    CameraEffectNoise,
    FeTalkWhenLose,
    PlayerTeleplot,
    CameraEffectSandStorm,
    CameraEffectMemoryMode,
    TriggerEventByCondition,
    CameraEffectNight,
    CuttingEffect,
    PlayVideo,
    ChangeDifficultyValue,
    OpenUI,
    CloseUI,
    WaveScreenSwitch,
    SoundPlay,
    BackToTitle,
    CameraEffect3DView,
    ExitGame,
    ChangeVirusIndex,
    DramaSpControl,
    CameraPosition,
    SceneCoverAll,
    ShowFirstAutoSaveTip,
    SceneCGPerformerMode,
    SceneCGPerformerOperate,
    TalkModeSwitch,
    TalkCharClear,
    ClearStoryTalk,
    StoryObjectMove,
    StoryObjectAction,
    Achievement,
    CovertFullSceneUI,
    RemoteJumpPhase,
    AddMessage,
    RemoveMessage,
    ForceInstallEquip,
    GetEquipSp,
    RemoteAction,
    Face,
    RefreshTask,
    ResetEventTriggerCounter,
    SpinePlay,
    AddMessageCondition
}

public enum Talker
{
    NpcTalker,
    ChapterTalker,
    LevelTalker,
    OnlyTriggerEvent
}

public enum StoryObjectEmoji
{
    None,
    Controlled,
    Deleted,
    EquipTakeOut,
    Challenge,
    Sealed
}

public enum SuitType
{
    None,
    TypeA,
    TypeB,
    TypeC,
    TypeD,
}

public enum LevelOptionConditionType
{
    None,
    HurtLimit,
    TimeLimit,
    NoContinue,
    NoDash
}

public enum ModeType
{
    None,
    Invade,
    Advanture,
    Story,
    BossRush,
    LimitEquip
}

namespace LPWAsset
{
    /// <summary>
    /// Flags lets the values combine bitwise. Reflective | Refractive is 3. Simple is 0, the
    /// absence of both bits, so HasFlag(Simple) is true for every value.
    /// </summary>
    [System.Flags]
    public enum WaterMode
    {
        Simple = 0,
        Reflective = 1,
        Refractive = 2
    }
}
public enum StoryObjectTriggerType
{
    Talk,
    Combat,
    Check,
    Save,
    ActiveTeleplot,
    Take,
    Interact,
}

namespace XPostProcessing
{
    /// <summary>
    /// Members run from fewest to most blur taps, so a larger value means a higher-quality,
    /// costlier blur.
    /// </summary>
    public enum RadialBlurQuality
    {
        RadialBlur_4Tap_Fatest,
        RadialBlur_6Tap,
        RadialBlur_8Tap_Balance,
        RadialBlur_10Tap,
        RadialBlur_12Tap,
        RadialBlur_20Tap_Quality,
        RadialBlur_30Tap_Extreme
    }
    public enum TiltShiftBlurQualityLevel
    {
        High_Quality,
        Normal_Quality
    }
    public enum IrisBlurQualityLevel
    {
        High_Quality,
        Normal_Quality
    }
    public enum Direction
    {
        Horizontal,
        Vertical
    }
    /// <summary>
    /// DirectionEX adds a combined Horizontal_Vertical member to the two values in Direction.
    /// </summary>
    public enum DirectionEX
    {
        Horizontal,
        Vertical,
        Horizontal_Vertical
    }
    public enum VignetteType
    {
        ClassicMode,
        ColorMode
    }
    public enum IntervalType { Infinite, Periodic, Random }

}

public enum CommonRegisterColor
{
    None,
    OptionLight,
    OptionDark
}

/// <summary>
/// None is 0, so an unset unlock item belongs to no class.
/// </summary>
public enum UnlockItemClassType
{
    None,
    SnakeSkin,
    FeSkin,
    TittleBg
}
public enum UnlockItemAccessType
{
    None,
    Default,
    ClearTheGame,
    CrowdfundingDLC,
    Extra,
    HalloweenMini
}
