/*
 * Adds up stat bonuses from owned and equipped items into public fields, then copies some of those
 * totals into a list of EquipValue rows that pair a current value with a previewed one.
 * RefreshCurrentEquipContent clears the totals with Init, adds the bonuses, then calls
 * RefreshEquipValues to push them into the rows. FakeRefreshCurrentEquipContent builds a preview
 * by adding or taking away one asset's bonuses from the current totals, then pushes through the
 * same path. Start must run before either refresh, because rows are matched by tagName and only
 * the rows added in Start can receive values.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Holds the summed bonuses as public fields so other code can read them directly. Most start at 0
/// and are added to; a few start at 1 and are changed from there. Bool fields stay true once any
/// item sets them, until the next Init.
/// </summary>
public class EquipmentProcess : MonoBehaviour {
    [HideInInspector]
    /// <summary>
    /// 装备额外精度
    /// </summary>
    public float equipAccurate;

    /// <summary>
    /// 装备额外攻击力
    /// </summary>
    [HideInInspector]
    public int equipBaseDamage;

    [HideInInspector]
    public int equipFloatDamage;

    /// <summary>
    /// Init sets this to 1, so it is a multiplier: bonuses are added to 1. Two items at 0.1 give
    /// 1.2.
    /// </summary>
    [HideInInspector]
    public float uploadSpeedAdd;

    [HideInInspector]
    public float equipFirstAidKit;

    [HideInInspector]
    public float equipHpRecoverSpeed;

    [HideInInspector]
    public float equipHpMaxAdd;

    [HideInInspector]
    public float equipFerverComboDelay;

    [HideInInspector]
    public float equipFerverMoveSpeed;

    [HideInInspector]
    public float equipNormalMoveSpeed;

    [HideInInspector]
    public float equipDashRecoverSpeed;

    [HideInInspector]
    public int equipDashSupplementAdd;

    [HideInInspector]
    public int equipWeaknessAttackLevel;

    [HideInInspector]
    public int equipResonanceLevel;

    [HideInInspector]
    public int equipItemAbsorb;

    [HideInInspector]
    public int equipSupportAttack;

    [HideInInspector]
    public int equipMagneticRange;

    [HideInInspector]
    public int equipPerfectAttack;

    [HideInInspector]
    public int equipBoom;

    [HideInInspector]
    public int equipStrikeEnergy;

    [HideInInspector]
    public int equipRunSpeed;

    [HideInInspector]
    public int equipGold;

    [HideInInspector]
    public int equipFirstShoot;

    [HideInInspector]
    public int equipGraze;

    [HideInInspector]
    public int equipPurpleKiller;

    [HideInInspector]
    public int equipPearlMilkTea;

    /// <summary>
    /// True if any counted item has the flag; numberOwned does not change it.
    /// </summary>
    [HideInInspector]
    public bool equipCreStrikeBoss;

    /// <summary>
    /// Starts at 1 and every bonus is subtracted. One owned piece at 0.1 plus one equipped piece at
    /// 0.1 give 1 - 0.1 - 0.1 = 0.8.
    /// </summary>
    [HideInInspector]
    public float equipCreReduceDashColddown;

    /// <summary>
    /// Follows the same rule as equipCreReduceDashColddown: starts at 1 and bonuses are subtracted.
    /// </summary>
    [HideInInspector]
    public float equipGoldReduceDashColddown;

    [HideInInspector]
    public int equipCreKeepingData;

    [HideInInspector]
    public bool equipCrossSide;

    /// <summary>
    /// Starts at 1 in Init and bonuses are added, so it acts as a multiplier like uploadSpeedAdd.
    /// </summary>
    [HideInInspector]
    public float equipCreStayModeSpeeUp;

    [HideInInspector]
    public bool equipCreStealHeal;

    [HideInInspector]
    public int equipCreExpendSkillCoda;

    [HideInInspector]
    public bool equipCreInvincible;

    [HideInInspector]
    public bool equipCreAutoNearCreateData;

    [HideInInspector]
    public bool equipCreCreateManyData;

    [HideInInspector]
    public bool equipCreItemSkillBuff;

    [HideInInspector]
    public bool equipCreBombBall;

    [HideInInspector]
    public bool equipCreRevivalInBattle;

    [HideInInspector]
    public bool equipCreCurseDamege;

    [HideInInspector]
    public bool equipCreHealPosion;

    [HideInInspector]
    public bool equipIgnoreBossShield;

    /// <summary>
    /// Summed like the other int stats. The list row with this display name has an empty tagName,
    /// so this total never reaches that row.
    /// </summary>
    [HideInInspector]
    public int equipSuitFerverCondition;

    [HideInInspector]
    public int equipSuitDataLimitCondition;

    [HideInInspector]
    public bool equipBlockScan;

    [HideInInspector]
    public bool equipCreConditionRunSpeed;

    /// <summary>
    /// Preview totals written only by FakeRefreshCurrentEquipContent. RefreshCurrentEquipContent
    /// does not recompute them, so it pushes whatever the last preview left, or 0 if no preview has
    /// run.
    /// </summary>
    private float fakeEquipAccurate;
    private int fakeEquipBaseDamage;
    private int fakeEquipFloatDamage;
    private float fakeUploadSpeedAdd;
    private float fakeEquipFirstAidKit;
    private float fakeEquipHpRecoverSpeed;
    private float fakeEquipHpMaxAdd;
    private float fakeEquipFerverComboDelay;
    private float fakeEquipFerverMoveSpeed;
    private float fakeEquipNormalMoveSpeed;
    private float fakeEquipDashRecoverSpeed;
    private int fakeEquipDashSupplementAdd;
    private int fakeEquipWeaknessAttackLevel;
    private int fakeEquipResonanceLevel;

    /// <summary>
    /// Rows for the stat panel, filled once in Start. SetEquipValue updates only rows whose tagName
    /// matches a pushed stat name.
    /// </summary>
    public List<EquipValue> equipValues = new List<EquipValue>();
    /// <summary>
    /// The value passed here is the field as it stands when Start runs, so it is 0 unless a refresh
    /// ran earlier. The two rows with an empty tagName are never matched by SetEquipValue and keep
    /// value 0, so they always show their baseValue of 6. The HP row shows 100 plus the HP bonus.
    /// </summary>
    public void Start() {
        equipValues.Add(new EquipValue("equipHpMaxAdd", "uiEquipPredictTypeHp", equipHpMaxAdd, 100));
        equipValues.Add(new EquipValue(string.Empty, "uiEquipPredictTypeDataLimitCondition", 0, 6));
        equipValues.Add(new EquipValue(string.Empty, "uiEquipPredictTypeFerverCondition", 0, 6));
        equipValues.Add(new EquipValue("equipDashSupplementAdd", "uiEquipPredictTypeDash", equipDashSupplementAdd, 1));
    }
    
    /// <summary>
    /// Rebuilds every total from scratch on each call. Owned items in the bag count per copy;
    /// equipped items count once each.
    /// </summary>
    public void RefreshCurrentEquipContent(EquipmentItem[] equipmentDatas, EquipmentItem[] inBagEquipmentDatas) {
        // Without this reset each call would add on top of the previous totals, and the multiplier
        // fields would not start again from 1.
        Init();
        foreach(EquipmentItem equipment in inBagEquipmentDatas) {
            // Only special items in the bag give passive bonuses, and only when their fragment
            // check passes.
            if (equipment.assetData.isSpecial) {
                if (!equipment.CheckFragmentEnough()) {
                    continue;
                }
                // Each numeric bonus is scaled by the number owned. For example 0.05 accuracy with
                // 3 owned adds 0.15.
                equipAccurate += equipment.assetData.equipAccurate * equipment.numberOwned;
                equipBaseDamage += equipment.assetData.equipBaseDamage * equipment.numberOwned;
                equipFloatDamage += equipment.assetData.equipFloatDamage * equipment.numberOwned;
                uploadSpeedAdd += equipment.assetData.uploadSpeedAdd * equipment.numberOwned;
                equipFirstAidKit += equipment.assetData.equipFirstAidKit * equipment.numberOwned;
                equipHpRecoverSpeed += equipment.assetData.equipHpRecoverSpeed * equipment.numberOwned;
                equipHpMaxAdd += equipment.assetData.equipHpMaxAdd * equipment.numberOwned;
                equipFerverComboDelay += equipment.assetData.equipFerverComboDelay * equipment.numberOwned;
                equipFerverMoveSpeed += equipment.assetData.equipFerverMoveSpeed * equipment.numberOwned;
                equipNormalMoveSpeed += equipment.assetData.equipNormalMoveSpeed * equipment.numberOwned;
                equipDashRecoverSpeed += equipment.assetData.equipDashRecoverSpeed * equipment.numberOwned;
                equipDashSupplementAdd += equipment.assetData.equipDashSupplementAdd * equipment.numberOwned;
                equipWeaknessAttackLevel += equipment.assetData.equipWeaknessAttackLevel * equipment.numberOwned;
                equipResonanceLevel += equipment.assetData.equipResonanceLevel * equipment.numberOwned;
                equipItemAbsorb += equipment.assetData.equipItemAbsorb * equipment.numberOwned;
                equipSupportAttack += equipment.assetData.equipSupportAttack * equipment.numberOwned;
                equipMagneticRange += equipment.assetData.equipMagneticRange * equipment.numberOwned;
                equipPerfectAttack += equipment.assetData.equipPerfectAttack * equipment.numberOwned;
                equipBoom += equipment.assetData.equipBoom * equipment.numberOwned;
                equipStrikeEnergy += equipment.assetData.equipStrikeEnergy * equipment.numberOwned;
                equipRunSpeed += equipment.assetData.equipRunSpeed * equipment.numberOwned;
                equipGold += equipment.assetData.equipGold * equipment.numberOwned;
                equipFirstShoot += equipment.assetData.equipFirstShoot * equipment.numberOwned;
                equipGraze += equipment.assetData.equipGraze * equipment.numberOwned;
                equipPurpleKiller += equipment.assetData.equipPurpleKiller * equipment.numberOwned;
                equipPearlMilkTea += equipment.assetData.equipPearlMilkTea * equipment.numberOwned;
                // These two are subtracted from their starting value of 1, unlike the other stats,
                // which are added.
                equipCreReduceDashColddown -= equipment.assetData.equipCreReduceDashColddown * equipment.numberOwned;
                equipGoldReduceDashColddown -= equipment.assetData.equipGoldReduceDashColddown * equipment.numberOwned;
                equipCreKeepingData += equipment.assetData.equipCreKeepingData * equipment.numberOwned;
                equipCreStayModeSpeeUp += equipment.assetData.equipCreStayModeSpeeUp * equipment.numberOwned;
                // Flags are ORed in and ignore numberOwned, so one qualifying item is enough to
                // turn a flag on.
                equipCreStrikeBoss = equipCreStrikeBoss || equipment.assetData.equipCreStrikeBoss;
                equipCreExpendSkillCoda += equipment.assetData.equipCreExpendSkillCoda * equipment.numberOwned;
                equipCrossSide = equipCrossSide || equipment.assetData.equipCrossSide;
                equipCreStealHeal = equipCreStealHeal || equipment.assetData.equipCreStealHeal;
                equipCreInvincible = equipCreInvincible || equipment.assetData.equipCreInvincible;
                equipCreAutoNearCreateData = equipCreAutoNearCreateData || equipment.assetData.equipCreAutoNearCreateData;
                equipCreCreateManyData = equipCreCreateManyData || equipment.assetData.equipCreCreateManyData;
                equipCreItemSkillBuff = equipCreItemSkillBuff || equipment.assetData.equipCreItemSkillBuff;
                equipCreBombBall = equipCreBombBall || equipment.assetData.equipCreBombBall;
                equipCreRevivalInBattle = equipCreRevivalInBattle || equipment.assetData.equipCreRevivalInBattle;
                equipCreCurseDamege = equipCreCurseDamege || equipment.assetData.equipCreCurseDamege;
                equipCreHealPosion = equipCreHealPosion || equipment.assetData.equipCreHealPosion;
                equipIgnoreBossShield = equipIgnoreBossShield || equipment.assetData.equipIgnoreBossShield;
                equipSuitFerverCondition += equipment.assetData.equipSuitFerverCondition * equipment.numberOwned;
                equipSuitDataLimitCondition += equipment.assetData.equipSuitDataLimitCondition * equipment.numberOwned;
                equipBlockScan = equipBlockScan || equipment.assetData.equipBlockScan;
                equipCreConditionRunSpeed = equipCreConditionRunSpeed || equipment.assetData.equipCreConditionRunSpeed;

            }
        }
        // Equipped items are added once each with no isSpecial or fragment check, on top of what
        // the bag loop already added.
        foreach(EquipmentItem equipment in equipmentDatas) {
            equipAccurate += equipment.assetData.equipAccurate;
            equipBaseDamage += equipment.assetData.equipBaseDamage;
            equipFloatDamage += equipment.assetData.equipFloatDamage;
            uploadSpeedAdd += equipment.assetData.uploadSpeedAdd;
            equipFirstAidKit += equipment.assetData.equipFirstAidKit;
            equipHpRecoverSpeed += equipment.assetData.equipHpRecoverSpeed;
            equipHpMaxAdd += equipment.assetData.equipHpMaxAdd;
            equipFerverComboDelay += equipment.assetData.equipFerverComboDelay;
            equipFerverMoveSpeed += equipment.assetData.equipFerverMoveSpeed;
            equipNormalMoveSpeed += equipment.assetData.equipNormalMoveSpeed;
            equipDashRecoverSpeed += equipment.assetData.equipDashRecoverSpeed;
            equipDashSupplementAdd += equipment.assetData.equipDashSupplementAdd;
            equipWeaknessAttackLevel += equipment.assetData.equipWeaknessAttackLevel;
            equipResonanceLevel += equipment.assetData.equipResonanceLevel;
            equipItemAbsorb += equipment.assetData.equipItemAbsorb;
            equipSupportAttack += equipment.assetData.equipSupportAttack;
            equipMagneticRange += equipment.assetData.equipMagneticRange;
            equipPerfectAttack += equipment.assetData.equipPerfectAttack;
            equipBoom += equipment.assetData.equipBoom;
            equipStrikeEnergy += equipment.assetData.equipStrikeEnergy;
            equipRunSpeed += equipment.assetData.equipRunSpeed;
            equipSuitFerverCondition += equipment.assetData.equipSuitFerverCondition;
            equipSuitDataLimitCondition += equipment.assetData.equipSuitDataLimitCondition;
            equipGold += equipment.assetData.equipGold;
            equipFirstShoot += equipment.assetData.equipFirstShoot;
            equipGraze += equipment.assetData.equipGraze;
            equipPurpleKiller += equipment.assetData.equipPurpleKiller;
            equipPearlMilkTea += equipment.assetData.equipPearlMilkTea;
            equipCreStrikeBoss = equipCreStrikeBoss || equipment.assetData.equipCreStrikeBoss;
            equipCreReduceDashColddown -= equipment.assetData.equipCreReduceDashColddown;
            equipGoldReduceDashColddown -= equipment.assetData.equipGoldReduceDashColddown;
            equipCreKeepingData += equipment.assetData.equipCreKeepingData;
            equipCrossSide = equipCrossSide || equipment.assetData.equipCrossSide;
            equipCreStayModeSpeeUp += equipment.assetData.equipCreStayModeSpeeUp;
            equipCreStealHeal = equipCreStealHeal || equipment.assetData.equipCreStealHeal;
            equipCreExpendSkillCoda += equipment.assetData.equipCreExpendSkillCoda;
            equipCreInvincible = equipCreInvincible || equipment.assetData.equipCreInvincible;
            equipCreAutoNearCreateData = equipCreAutoNearCreateData || equipment.assetData.equipCreAutoNearCreateData;
            equipCreCreateManyData = equipCreCreateManyData || equipment.assetData.equipCreCreateManyData;
            equipCreItemSkillBuff = equipCreItemSkillBuff || equipment.assetData.equipCreItemSkillBuff;
            equipCreBombBall = equipCreBombBall || equipment.assetData.equipCreBombBall;
            equipCreRevivalInBattle = equipCreRevivalInBattle || equipment.assetData.equipCreRevivalInBattle;
            equipCreCurseDamege = equipCreCurseDamege || equipment.assetData.equipCreCurseDamege;
            equipCreHealPosion = equipCreHealPosion || equipment.assetData.equipCreHealPosion;
            equipIgnoreBossShield = equipIgnoreBossShield || equipment.assetData.equipIgnoreBossShield;
            equipBlockScan = equipBlockScan || equipment.assetData.equipBlockScan;
            equipCreConditionRunSpeed = equipCreConditionRunSpeed || equipment.assetData.equipCreConditionRunSpeed;
        }
        // Writes the summed max HP bonus to the Unity console each time the totals are rebuilt.
        Debug.Log("生命:" + equipHpMaxAdd);
        // Pushes the new totals into the rows. The after-values come from the fake fields, which
        // this method leaves as they were.
        RefreshEquipValues();
    }

    /// <summary>
    /// Previews equipping (isEquip true) or removing (false) one asset without changing the real
    /// totals. Only the fourteen stats with fake fields are previewed, and the current totals must
    /// already be filled by RefreshCurrentEquipContent.
    /// </summary>
    public void FakeRefreshCurrentEquipContent(EquipmentAssetData e, bool isEquip = true) {
        // Sign applied to each bonus: +1 adds the asset, -1 takes it away.
        float r = 1;
        if (!isEquip) {
            r = -1;
        }
        fakeEquipAccurate = e.equipAccurate * r + equipAccurate;
        // Int stats are multiplied as floats and then cast. An asset base damage of 5 with r = -1
        // gives (int)(-5f) = -5, which is added to the current total.
        fakeEquipBaseDamage = (int)(e.equipBaseDamage * r) + equipBaseDamage;
        fakeEquipFloatDamage = (int)(e.equipFloatDamage * r) + equipFloatDamage;
        fakeUploadSpeedAdd = e.uploadSpeedAdd * r + uploadSpeedAdd;
        fakeEquipFirstAidKit = e.equipFirstAidKit * r + equipFirstAidKit;
        fakeEquipHpRecoverSpeed = e.equipHpRecoverSpeed * r + equipHpRecoverSpeed;
        fakeEquipHpMaxAdd = e.equipHpMaxAdd * r + equipHpMaxAdd;
        fakeEquipFerverComboDelay = e.equipFerverComboDelay * r + equipFerverComboDelay;
        fakeEquipFerverMoveSpeed = e.equipFerverMoveSpeed * r + equipFerverMoveSpeed;
        fakeEquipNormalMoveSpeed = e.equipNormalMoveSpeed * r + equipNormalMoveSpeed;
        fakeEquipDashRecoverSpeed = e.equipDashRecoverSpeed * r + equipDashRecoverSpeed;
        fakeEquipDashSupplementAdd = (int)(e.equipDashSupplementAdd * r) + equipDashSupplementAdd;
        fakeEquipWeaknessAttackLevel = (int)(e.equipWeaknessAttackLevel * r) + equipWeaknessAttackLevel;
        fakeEquipResonanceLevel = (int)(e.equipResonanceLevel * r) + equipResonanceLevel;
        // Rows now hold the real total as value and the previewed total as afterValue.
        RefreshEquipValues();
    }

    /// <summary>
    /// Returns every total to its empty state before summing. The multiplier fields uploadSpeedAdd,
    /// equipCreReduceDashColddown, equipGoldReduceDashColddown and equipCreStayModeSpeeUp go back
    /// to 1; all the others go back to 0 or false.
    /// </summary>
    public void Init() {
        equipAccurate = 0;
        equipBaseDamage = 0;
        equipFloatDamage = 0;
        uploadSpeedAdd = 1;
        equipFirstAidKit = 0;
        equipHpRecoverSpeed = 0;
        equipHpMaxAdd = 0;
        equipFerverComboDelay = 0;
        equipFerverMoveSpeed = 0;
        equipNormalMoveSpeed  = 0;
        equipDashRecoverSpeed = 0;
        equipDashSupplementAdd = 0;
        equipWeaknessAttackLevel = 0;
        equipResonanceLevel = 0;
        equipItemAbsorb = 0;
        equipSupportAttack = 0;
        equipMagneticRange = 0;
        equipPerfectAttack = 0;
        equipBoom = 0;
        equipStrikeEnergy = 0;
        equipRunSpeed = 0;
        equipGold = 0;
        equipFirstShoot = 0;
        equipGraze = 0;
        equipPurpleKiller = 0;
        equipPearlMilkTea = 0;
        equipCreStrikeBoss = false;
        equipCreReduceDashColddown = 1;
        equipGoldReduceDashColddown = 1;
        equipCreKeepingData = 0;
        equipCrossSide = false;
        equipCreStayModeSpeeUp = 1;
        equipCreStealHeal = false;
        equipCreExpendSkillCoda = 0;
        equipCreInvincible = false;
        equipCreAutoNearCreateData = false;
        equipCreCreateManyData = false;
        equipCreItemSkillBuff = false;
        equipCreBombBall = false;
        equipCreRevivalInBattle = false;
        equipCreCurseDamege = false;
        equipCreHealPosion = false;
        equipIgnoreBossShield = false;
        equipSuitFerverCondition = 0;
        equipSuitDataLimitCondition = 0;
        equipBlockScan = false;
        equipCreConditionRunSpeed = false;
    }

    /// <summary>
    /// Offers twelve stats to the rows by name. With the rows added in Start, only equipHpMaxAdd
    /// and equipDashSupplementAdd find a match; the other names find none and are skipped.
    /// </summary>
    private void RefreshEquipValues() {
        SetEquipValue("equipAccurate", equipAccurate, fakeEquipAccurate);
        SetEquipValue("equipBaseDamage", equipBaseDamage, fakeEquipBaseDamage);
        SetEquipValue("equipFloatDamage", equipFloatDamage, fakeEquipFloatDamage);
        SetEquipValue("uploadSpeedAdd", uploadSpeedAdd, fakeUploadSpeedAdd);
        SetEquipValue("equipFirstAidKit", equipFirstAidKit, fakeEquipFirstAidKit);
        SetEquipValue("equipHpRecoverSpeed", equipHpRecoverSpeed, fakeEquipHpRecoverSpeed);
        SetEquipValue("equipHpMaxAdd", equipHpMaxAdd, fakeEquipHpMaxAdd);
        SetEquipValue("equipFerverComboDelay", equipFerverComboDelay, fakeEquipFerverComboDelay);
        SetEquipValue("equipFerverMoveSpeed", equipFerverMoveSpeed, fakeEquipFerverMoveSpeed);
        SetEquipValue("equipNormalMoveSpeed", equipNormalMoveSpeed, fakeEquipNormalMoveSpeed);
        SetEquipValue("equipDashRecoverSpeed", equipDashRecoverSpeed, fakeEquipDashRecoverSpeed);
        SetEquipValue("equipDashSupplementAdd", equipDashSupplementAdd, fakeEquipDashSupplementAdd);
    }

    /// <summary>
    /// Linear search that updates only the first row whose tagName matches. If no row matches,
    /// nothing happens and no error is raised.
    /// </summary>
    private void SetEquipValue(string tagName, float value, float afterValue) {
        foreach (EquipValue equipValue in equipValues) {
            if (equipValue.tagName == tagName) {
                equipValue.SetValue(value, afterValue);
                return;
            }
        }
    }
}

/// <summary>
/// One row of the stat panel. It keeps a fixed base, the current bonus and a previewed bonus, and
/// gives sums of base plus either bonus.
/// </summary>
public class EquipValue {
    public string displayTagName;
    public string tagName;
    /// <summary>
    /// afterValue stays 0 until SetValue is called. baseValue is set only in the constructor.
    /// </summary>
    float value, afterValue, baseValue;
    public EquipValue(string tagName, string displayName, float value, float baseValue) {
        this.displayTagName = displayName;
        this.tagName = tagName;
        this.value = value;
        this.baseValue = baseValue;
    }

    /// <summary>
    /// Base plus the current bonus. For example, HP with base 100 and a bonus of 20 shows 120.
    /// </summary>
    public float GetDisplayValue() {
        return baseValue + value;
    }

    /// <summary>
    /// Base plus the previewed bonus, so it gives the stat as it would be after the change being
    /// previewed.
    /// </summary>
    public float GetComputeValue() {
        return baseValue + afterValue;
    }

    /// <summary>
    /// The previewed bonus alone, without baseValue.
    /// </summary>
    public float GetAfterValue() {
        return afterValue;
    }

    /// <summary>
    /// Overwrites both bonuses together; baseValue is not touched.
    /// </summary>
    public void SetValue(float value, float afterValue) {
        this.value = value;
        this.afterValue = afterValue;
    }

    /// <summary>
    /// Looks up the localized label in the "langUI" language table through the global MyGame.m
    /// database, using displayTagName as the key.
    /// </summary>
    public string GetDisplayName() {
        return MyGame.m.resDataBase.GetLanguageAssetData("langUI", displayTagName, false);
    }
}
