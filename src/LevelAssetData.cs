/*
 * Describes one boss level as a ScriptableObject: selection and credit info, spawn positions, beat
 * and design text assets, music, per-phase boss skills, rewards and coin cost. Init derives
 * several name fields from the assigned assets and from the asset's own name, and it also
 * initializes the boss entity data. When pure per-phase HP values are given, Init recomputes hpMax
 * as their sum and processDatas as each phase's share of it. It then checks that there is one
 * attack skill box per HP phase, logging an error rather than stopping when the counts differ.
 */
using System.Collections.Generic;
using UnityEngine;
using Sirenix.OdinInspector;
using UnityEngine.AddressableAssets;

[CreateAssetMenu(menuName = "LevelAssetData")]
public class LevelAssetData : ScriptableObject
{
    /// <summary>
    /// Because it stays false, the EnableIf attributes on infoCreator and spThanks keep both fields
    /// read-only; Init fills them from the asset name.
    /// </summary>
    bool isBlock; // 這個變數是為了讓他沒有實質用途(應付identity)，所以便只有隨意設定為false

    [Header("是否與其他物件共用Simple資源?(如果有請填獨特的TagName)")]
    public bool isUseCommonPerfab;
    [EnableIf("isUseCommonPerfab")]
    public string tagName;

    [HideInInspector]
    public string beatName;
    [HideInInspector]
    public string designName;


    [Header("關卡編號")]
    public int index;
    [Header("出現在快速選單")]
    public bool canFastSelect;
    [Header("是否是正規BOSS關卡")]
    public bool isStandardBoss;
    [Header("是否是必敗戰")]
    public bool isMustFail;
    [Header("玩家無法脫離戰鬥")]
    public bool isCantRunAway;
    [Header("勝利後是否接續關卡")]
    public bool isFastEnterAnotherLevel;
    [ShowIf("isFastEnterAnotherLevel", true)]
    public int anotherLevelIndex;
    [Header("是否關卡會列入控制")]
    public bool isCanFormatLevel;
    [Header("Icon(選關會用)")]
    [PreviewField(100, ObjectFieldAlignment.Left)]
    [HideLabel]
    public Sprite sprite;
    [Header("關卡程式名稱")]
    public string infoProgramName;
    [EnableIf("isBlock")][Header("遊戲中的開發者(贊助者)")]
    public string infoCreator;
    [Header("音樂作者")]
    public string infoMusic;
    [Header("BOSS繪製作者")]
    public string infoDraw;
    [EnableIf("isBlock")][Header("特別感謝")]
    public string spThanks;
    [Header("Icon底色")]
    [HideLabel]
    [ColorPalette]
    public Color spriteBgColor;
    [Header("Boss的EnityAssetData(只能是BossMain)")]
    public EnityData enityData;

    [Header("初始BOSS位置")]
    public Vector2 bossBornPos;
    [Header("初始玩家位置")]
    public Vector2 playerBornPos;
    public TextAsset beatTextAsset;
    public TextAsset designTextAsset;
    [Header("關卡固定背景")]
    public EnityAssetData enityBg;
    [Header("位移時的音效")]
    public SoundAssetData stepMoveSound;

    public bool isRepeat;
    [Header("repeat後的坐落的時間點")]
    public float repeatAtTime;
    public bool isFully;
    [Header("BGM是否不要照程序播放")]
    public bool isCustomPlay;
    [Header("關卡中所使用的音樂資源")]
    public List<AssetReference> musicAssetDataReferences;
    public AudioClip sound;
    [Header("音樂主音軌Tag")]
    public string soundName;
    public string[] soundNameSub;

    [Header("戰鬥中臺詞")]
    public TextAsset inBattleTextAsset;

    [Header("Boss技能模組(現在不需要，都直接過在Boss Enity物件上了)")]
    public BossBehavie bossBehavie;
    [Header("Boss個階段技能組合設定")]
    [GUIColor(1f, 0.93f, 0.77f)]
    public AttackSkillBox[] attackSkillBoxs;
    /// <summary>
    /// Init recomputes this only when processPureHpDatas is non-empty; otherwise the serialized
    /// value stays.
    /// </summary>
    [Header("血量")]
    public float hpMax = 0;//改為自動計算(判斷設定的pure)
    [Header("直接設定血量階段")]
    public float[] processPureHpDatas;
    /// <summary>
    /// Init overwrites this with each phase's share of hpMax whenever pure per-phase HP values are
    /// set.
    /// </summary>
    [Header("血量階段設定")]
    public float[] processDatas; //比例
    [Header("紅區出現最小數量")]
    public float UploadMixLimit;
    [Header("光點出生處")]
    public Vector2[] energryRebornPos;
    [Header("關卡選項")]
    public LevelOption[] levelOptions;
    [Header("初次過關獲得的晶片")]
    public EquipmentAssetData[] firstEquipments;
    [Header("打完BOSS會補你缺的裝備")]
    public bool isGetLostEquipInStoryMode;
    [Header("格式化或破解心防後獲得的晶片")]
    public EquipmentAssetData[] coreEquipments;
    [Header("初次過關Exp")]
    public float bossLevelExp;
    [Header("算力槽標題")]
    public ExpTittleType expTittleType;
    [Header("深度駭客正確選項")]
    public int correctOptionIndex;
    [Header("結算畫面按鈕的內容判斷")]
    public ExecuteDisplayName executeDisplayName;

    [Header("需要的代幣消耗")]
    public int costCoins = 1;

    /// <summary>
    /// Reads names from the assigned sound, beatTextAsset and designTextAsset, so those three must
    /// be set before this runs.
    /// </summary>
    public void Init()
    {
        soundName = sound.name;

        tagName = name;
        infoProgramName = tagName ?? "";
        // For an asset named Level01, tagName and infoProgramName become "Level01", infoCreator
        // becomes "Level01_info" and spThanks becomes "Level01_spThanks".
        infoCreator = tagName + "_info";
        spThanks = tagName + "_spThanks";

        beatName = beatTextAsset.name;
        designName = designTextAsset.name;

        enityData.Init();

        // For example, processPureHpDatas {300, 100} gives hpMax 400 and processDatas {0.75,
        // 0.25}.
        float[] pureLifeDatas = new float[processPureHpDatas.Length];
        for (int i = 0; i < processPureHpDatas.Length; ++i)
        {
            pureLifeDatas[i] = processPureHpDatas[i];
        }

        if (pureLifeDatas != null && pureLifeDatas.Length != 0)
        {
            // Reset before summing, so calling Init again does not add onto the previous total.
            hpMax = 0;
            foreach (float f in pureLifeDatas)
            {
                hpMax += f;
            }

            processDatas = new float[pureLifeDatas.Length];

            for (int i = 0; i < processDatas.Length; ++i)
            {
                processDatas[i] = pureLifeDatas[i] / hpMax;
            }
        }

        // A mismatch, such as 3 skill boxes against 2 HP phases, is only logged, and Init still
        // completes.
        if (attackSkillBoxs.Length != processDatas.Length)
        {
            Debug.LogError($"{name} 的Boss各階段攻擊技能設定 和 Boss的血量階段 數量不合 {attackSkillBoxs.Length}:{processDatas.Length}");
        }
    }
}
