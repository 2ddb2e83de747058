/*
 * Defines a Unity asset type that holds one piece of equipment's data: display text and media,
 * where it sorts in the equipment UI, its suit type, space and cost, ownership and stacking rules,
 * and a long list of stat modifiers and effect flags that other code reads. The asset only stores
 * values and does not apply any of them. Odin inspector attributes tint fields by value: the suit
 * type field uses TypeColor, and each modifier passes its own value to a ColorCheckValue overload,
 * so any modifier changed from its default stands out in yellow. Init copies the asset's own name
 * into tagName.
 */
using UnityEngine;

/// <summary>
/// Adds an "EquipmentAssetData" entry to Unity's asset creation menu, so each piece of equipment is
/// a separate asset file.
/// </summary>
[CreateAssetMenu(menuName = "EquipmentAssetData")]
public class EquipmentAssetData : ScriptableObject
{
    /// <summary>
    /// Private and never assigned here, so it stays false; it exists only to act as the EnableIf
    /// condition below.
    /// </summary>
    private bool isFalse = false;
    /// <summary>
    /// Because isFalse is false, tagName shows greyed out in the inspector and cannot be edited
    /// there; Init is how it gets a value.
    /// </summary>
    [Sirenix.OdinInspector.EnableIf("isFalse")]
    public string tagName;
    public string displayName;
    /// <summary>
    /// Shows the description in a three-line text box in the inspector.
    /// </summary>
    [Sirenix.OdinInspector.MultiLineProperty(3)]
    public string displayDescription;

    /// <summary>
    /// Sorts equipment within one SuitType in the equipment UI, using the number in the equipment
    /// name; for example, an item named C2 gets order 2.
    /// </summary>
    [Header("同個SuitType中位於裝備UI顯示的排序"), Tooltip("個SuitType中位於裝備UI顯示的排序，排序為裝備名稱中的數字，如C2就可以直接填2")]
    public int order;
    [Header("是否是作為程式邏輯用的Empty物件")]
    public bool isEmpty;

    /// <summary>
    /// Odin calls TypeColor on each inspector draw, so the field's colour follows the currently
    /// selected suit type.
    /// </summary>
    [Header("套裝類別"), Sirenix.OdinInspector.GUIColor("TypeColor")]
    public SuitType suitType;

    [Header("特殊裝備(不需要裝備上去就有效果)")]
    public bool isSpecial;
    [Header("隱藏，不給玩家操作的裝備")]
    public bool isNeedHide;
    public Sprite skillIcon;
    public UnityEngine.Video.VideoClip videoClip;

    [Header("所需空間")]
    public int needSpace;

    [Header("是主動")]
    public bool isActive;
    [Header("消耗型")]
    public bool isCost;
    /// <summary>
    /// costAmount and costSp are only editable in the inspector while isCost is ticked; their
    /// stored values are kept either way.
    /// </summary>
    [Sirenix.OdinInspector.EnableIf("isCost")]
    public int costAmount;
    [Sirenix.OdinInspector.EnableIf("isCost")]
    public float costSp;

    public int needFragments;
    /// <summary>
    /// Defaults to one copy per owner unless an asset overrides it.
    /// </summary>
    public int ownerNumLimit = 1;
    /// <summary>
    /// When set, the inventory can hold this chip in more than one slot under the same name instead
    /// of stacking it.
    /// </summary>
    [Header("不可堆疊(這表示背包會有一個位置以上，出現同名晶片)")]
    public bool isNotStacked;

    /// <summary>
    /// The expression picks the ColorCheckValue overload that matches the field's type, float here;
    /// equipAccurate 0 draws white and 0.5 draws yellow.
    /// </summary>
    [Header("連擊(越來越準確)"), Sirenix.OdinInspector.GUIColor("@ColorCheckValue(equipAccurate)")]
    public float equipAccurate;//增加準準確性

    /// <summary>
    /// Same colouring pattern with the int overload: a value of 0 shows white, and any value other
    /// than 0, including negatives such as -3, shows yellow.
    /// </summary>
    [Header("增加基礎傷害"), Sirenix.OdinInspector.GUIColor("@ColorCheckValue(equipBaseDamage)")]
    public int equipBaseDamage;//增加基礎傷害

    [Header("增加浮動傷害"), Sirenix.OdinInspector.GUIColor("@ColorCheckValue(equipFloatDamage)")]
    public int equipFloatDamage;//增加浮動傷害

    [Header("集氣速度變快"), Sirenix.OdinInspector.GUIColor("@ColorCheckValue(uploadSpeedAdd)")]
    public float uploadSpeedAdd;//集氣速度變快

    [Header("生命恢復補包"), Sirenix.OdinInspector.GUIColor("@ColorCheckValue(equipFirstAidKit)")]
    public float equipFirstAidKit;

    [Header("生命恢復速度(%)"), Sirenix.OdinInspector.GUIColor("@ColorCheckValue(equipHpRecoverSpeed)")]
    public float equipHpRecoverSpeed;

    [Header("最大生命值"), Sirenix.OdinInspector.GUIColor("@ColorCheckValue(equipHpMaxAdd)")]
    public float equipHpMaxAdd;

    [Header("Combo維持時間"), Sirenix.OdinInspector.GUIColor("@ColorCheckValue(equipFerverComboDelay)")]
    public float equipFerverComboDelay;//Combo維持時間

    [Header("過熱時的移動速度下降"), Sirenix.OdinInspector.GUIColor("@ColorCheckValue(equipFerverMoveSpeed)")]
    public float equipFerverMoveSpeed;

    [Header("基礎速度增加"), Sirenix.OdinInspector.GUIColor("@ColorCheckValue(equipNormalMoveSpeed)")]
    public float equipNormalMoveSpeed;

    [Header("Dash恢復速度"), Sirenix.OdinInspector.GUIColor("@ColorCheckValue(equipDashRecoverSpeed)")]
    public float equipDashRecoverSpeed;

    [Header("Dash儲備格"), Sirenix.OdinInspector.GUIColor("@ColorCheckValue(equipDashSupplementAdd)")]
    public int equipDashSupplementAdd;

    [Header("弱點突破核心"), Sirenix.OdinInspector.GUIColor("@ColorCheckValue(equipWeaknessAttackLevel)")]
    public int equipWeaknessAttackLevel;

    [Header("共鳴技能"), Sirenix.OdinInspector.GUIColor("@ColorCheckValue(equipResonanceLevel)")]
    public int equipResonanceLevel;

    [Header("吸收晶片"), Sirenix.OdinInspector.GUIColor("@ColorCheckValue(equipItemAbsorb)")]
    public int equipItemAbsorb;

    [Header("輔助攻擊晶片"), Sirenix.OdinInspector.GUIColor("@ColorCheckValue(equipSupportAttack)")]
    public int equipSupportAttack;

    [Header("磁力晶片"), Sirenix.OdinInspector.GUIColor("@ColorCheckValue(equipMagneticRange)")]
    public int equipMagneticRange;

    [Header("完美解析晶片"), Sirenix.OdinInspector.GUIColor("@ColorCheckValue(equipPerfectAttack)")]
    public int equipPerfectAttack;

    [Header("震波晶片"), Sirenix.OdinInspector.GUIColor("@ColorCheckValue(equipBoom)")]
    public int equipBoom;

    [Header("敲擊晶片"), Sirenix.OdinInspector.GUIColor("@ColorCheckValue(equipStrikeEnergy)")]
    public int equipStrikeEnergy;

    [Header("限界突破晶片"), Sirenix.OdinInspector.GUIColor("@ColorCheckValue(equipRunSpeed)")]
    public int equipRunSpeed;

    [Header("超載強化晶片"), Sirenix.OdinInspector.GUIColor("@ColorCheckValue(equipGold)")]
    public int equipGold;

    [Header("專注晶片"), Sirenix.OdinInspector.GUIColor("@ColorCheckValue(equipFirstShoot)")]
    public int equipFirstShoot;

    [Header("資料固態晶片"), Sirenix.OdinInspector.GUIColor("@ColorCheckValue(equipGraze)")]
    public int equipGraze;
    [Header("紫色殺手晶片"), Sirenix.OdinInspector.GUIColor("@ColorCheckValue(equipPurpleKiller)")]
    public int equipPurpleKiller;

    [Header("珍珠奶茶晶片"), Sirenix.OdinInspector.GUIColor("@ColorCheckValue(equipPearlMilkTea)")]
    public int equipPearlMilkTea;

    /// <summary>
    /// Bool fields use the bool overload, so the header turns yellow exactly when the box is
    /// ticked.
    /// </summary>
    [Header("衝刺對BOSS造成傷害"), Sirenix.OdinInspector.GUIColor("@ColorCheckValue(equipCreStrikeBoss)")]
    public bool equipCreStrikeBoss;

    [Header("減少衝刺冷卻所需時間"), Sirenix.OdinInspector.GUIColor("@ColorCheckValue(equipCreReduceDashColddown)")]
    public float equipCreReduceDashColddown;

    [Header("減少高校時衝刺冷卻所需時間"), Sirenix.OdinInspector.GUIColor("@ColorCheckValue(equipGoldReduceDashColddown)")]
    public float equipGoldReduceDashColddown;

    [Header("保底尾巴"), Sirenix.OdinInspector.GUIColor("@ColorCheckValue(equipCreKeepingData)")]
    public int equipCreKeepingData;

    [Header("(常駐)可以穿過邊界"), Sirenix.OdinInspector.GUIColor("@ColorCheckValue(equipCrossSide)")]
    public bool equipCrossSide;

    /// <summary>
    /// Signed adjustments such as this one can be negative; a negative value still counts as
    /// changed and shows yellow.
    /// </summary>
    [Header("Ferver門檻增減"), Sirenix.OdinInspector.GUIColor("@ColorCheckValue(equipSuitFerverCondition)")]
    public int equipSuitFerverCondition;

    [Header("攜帶資料數量增減"), Sirenix.OdinInspector.GUIColor("@ColorCheckValue(equipSuitDataLimitCondition)")]
    public int equipSuitDataLimitCondition;

    [Header("Stay狀態的移動速度(倍數)"), Sirenix.OdinInspector.GUIColor("@ColorCheckValue(equipCreStayModeSpeeUp)")]
    public float equipCreStayModeSpeeUp;

    [Header("造成傷害時偷竊生命"), Sirenix.OdinInspector.GUIColor("@ColorCheckValue(equipCreStealHeal)")]
    public bool equipCreStealHeal;
    [Header("技能充能上限數"), Sirenix.OdinInspector.GUIColor("@ColorCheckValue(equipCreExpendSkillCoda)")]
    public int equipCreExpendSkillCoda;

    [Header("(主動)短暫無敵"), Sirenix.OdinInspector.GUIColor("@ColorCheckValue(equipCreInvincible)")]
    public bool equipCreInvincible;

    [Header("尾巴不會掉落"), Sirenix.OdinInspector.GUIColor("@ColorCheckValue(equipProtectTail)")]
    public bool equipProtectTail;

    [Header("定時自動在附近產生Data"), Sirenix.OdinInspector.GUIColor("@ColorCheckValue(equipCreAutoNearCreateData)")]
    public bool equipCreAutoNearCreateData;//定時自動在附近產生Data
    [Header("主動技能創造許多資料在周圍"), Sirenix.OdinInspector.GUIColor("@ColorCheckValue(equipCreCreateManyData)")]
    public bool equipCreCreateManyData;
    [Header("強化全部主動技能"), Sirenix.OdinInspector.GUIColor("@ColorCheckValue(equipCreItemSkillBuff)")]
    public bool equipCreItemSkillBuff;
    [Header("定時炸彈"), Sirenix.OdinInspector.GUIColor("@ColorCheckValue(equipCreBombBall)")]
    public bool equipCreBombBall;
    [Header("重生復活"), Sirenix.OdinInspector.GUIColor("@ColorCheckValue(equipCreRevivalInBattle)")]
    public bool equipCreRevivalInBattle;
    [Header("特殊傷害增加"), Sirenix.OdinInspector.GUIColor("@ColorCheckValue(equipCreCurseDamege)")]
    public bool equipCreCurseDamege;
    [Header("技能持續恢復生命"), Sirenix.OdinInspector.GUIColor("@ColorCheckValue(equipCreHealPosion)")]
    public bool equipCreHealPosion;
    [Header("無視護盾"), Sirenix.OdinInspector.GUIColor("@ColorCheckValue(equipIgnoreBossShield)")]
    public bool equipIgnoreBossShield;
    [Header("禁止使用一般攻擊"), Sirenix.OdinInspector.GUIColor("@ColorCheckValue(equipBlockScan)")]
    public bool equipBlockScan;
    [Header("達成條件時開啟加速"), Sirenix.OdinInspector.GUIColor("@ColorCheckValue(equipCreConditionRunSpeed)")]
    public bool equipCreConditionRunSpeed;

    /// <summary>
    /// Sets tagName to the asset's object name, which in the editor is the asset file name. If the
    /// asset is renamed later, tagName keeps the old name until Init runs again.
    /// </summary>
    public void Init()
    {
        tagName = this.name;
    }
    /// <summary>
    /// Colours the suitType field for each suit: None is white, and TypeA, TypeB and TypeC are red,
    /// blue and green. Any other enum value falls to the default branch and also shows white.
    /// </summary>
    private Color TypeColor()
    {
        switch (suitType)
        {
            case SuitType.None: return Color.white;
            case SuitType.TypeA: return Color.red;
            case SuitType.TypeB: return Color.blue;
            case SuitType.TypeC: return Color.green;
            default:
                return Color.white;
        }
    }
    /// <summary>
    /// Uses exact equality, so only 0 (or -0) counts as unset; a tiny value such as 0.0001 already
    /// shows yellow.
    /// </summary>
    private Color ColorCheckValue(float v)
    {
        if (v == 0) return Color.white;
        else return Color.yellow;
    }
    /// <summary>
    /// Ticked shows yellow and unticked shows white, matching the numeric overloads' rule that a
    /// non-default value is highlighted.
    /// </summary>
    private Color ColorCheckValue(bool b)
    {
        return b ? Color.yellow : Color.white;
    }
    /// <summary>
    /// The int version of the same check, kept separate so the inspector expressions on int fields
    /// bind to it directly.
    /// </summary>
    private Color ColorCheckValue(int v)
    {
        if (v == 0) return Color.white;
        else return Color.yellow;
    }
}
