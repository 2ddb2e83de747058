/*
 * Holds the inspector-edited settings for one spawned entity, with Odin attributes showing, hiding
 * or locking fields according to monsterType and other flags. Init fills the derived name fields
 * from the referenced Enity and turns pooling on for bombers. The remaining methods reach the
 * referenced object's GameObject. GetGameObject and GetGameObjectID dereference enity directly,
 * and IsEnityNull lets callers test the reference first.
 */
using Sirenix.OdinInspector;
using UnityEngine;

[System.Serializable]
public struct EnityData
{
    /// <summary>
    /// Private, not serialized and never assigned here, so it stays false and the EnableIf on
    /// resName keeps that field read-only in the inspector.
    /// </summary>
    bool alwayFalse;

    public MonsterType monsterType;

    [Header("是否與其他物件共用Simple資源?(如果有請填獨特的TagName)")]
    public bool isUseCommonPerfab;

    [EnableIf("isUseCommonPerfab")]
    public string tagName;
    /// <summary>
    /// Filled by Init from the referenced entity's name rather than typed by hand.
    /// </summary>
    [EnableIf("alwayFalse")]
    public string resName;

    [SerializeField]
    Enity enity;

    [Header("出生音效")]
    public SoundAssetData soundAssetData;
    [Header("Fire音效")]
    public SoundAssetData soundFireAssetData;
    [Header("PreFire音效")]
    public SoundAssetData soundPreFireAssetData;
    /// <summary>
    /// These timing fields are hidden for bossMain, and their values are still serialized.
    /// </summary>
    [HideIf("monsterType", MonsterType.bossMain)]
    public float actionTime;
    [HideIf("monsterType", MonsterType.bossMain)]
    public float preTipTime;
    [HideIf("monsterType", MonsterType.bossMain)]
    public float tipTime;
    [HideIf("monsterType", MonsterType.bossMain)]
    public float endTime;
    [HideIf("monsterType", MonsterType.bossMain)]
    public float stayTime;
    [HideIf("monsterType", MonsterType.bossMain)]
    public float angleRotate;
    [HideIf("monsterType", MonsterType.bossMain)]
    public float preDeadTime;
    [ShowIf("monsterType", MonsterType.bomber)]
    public float preFireActionTime;
    [ShowIf("monsterType", MonsterType.bomber)]
    public float fireActionTime;
    [Header("數字越大越底層(後面) 可能只影響一個Sprite(依順序為主)")]
    public int depth;
    [ShowIf("monsterType", MonsterType.bomber)]
    public bool isFromOutside;
    [ShowIf("monsterType", MonsterType.bomber)]
    public bool isOnlyHorizon;
    [ShowIf("monsterType", MonsterType.bomber)]
    [Header("子彈物件")]
    public FireBehavie fireBehavie;
    [ShowIf("monsterType", MonsterType.bomber)]
    [Header("動畫控制或永久起填0")]
    public float lifeTime;

    /// <summary>
    /// The expression form is needed because this field shows for two types, bomber or region.
    /// </summary>
    [ShowIf("@this.monsterType == MonsterType.bomber || this.monsterType == MonsterType.region", true)]
    [Header("初始狀態時碰撞就開啟(特殊)")]
    public bool isOpenCollOnFirst;
    [ShowIf("monsterType", MonsterType.region)]
    public bool isCantDash;
    [ShowIf("monsterType", MonsterType.region)]
    public bool isGravity;
    [ShowIf("monsterType", MonsterType.region)]
    public bool isInverseMove;
    [ShowIf("monsterType", MonsterType.region)]
    public bool isCantStay;
    [Header("死亡時是否觸發子彈攻擊玩家")]
    [ShowIf("monsterType", MonsterType.energy)]
    public bool isPunishment;
    [Header("是否是掉落的資料,是否被記入遺失資料數量")]
    [ShowIf("monsterType", MonsterType.energy)]
    public bool isLossCounted;

    /// <summary>
    /// Set by Init for bombers; Init never clears it, so other types keep whatever value was
    /// serialized.
    /// </summary>
    [HideInInspector]
    public bool isUsePool;

    [Header("注意:如果勾選的話，將不會執行IBomberMinion的攻擊行為!")]
    [Header("如果時間設太快，會導致動作時間還沒射出去又被觸發")]
    [Header("Bomber需要Action才可以被觸發isAutoAction")]
    [ShowIf("monsterType", MonsterType.bomber)]
    public bool isAutoAction;
    /// <summary>
    /// This field and autoFireFeq are editable only while isAutoAction is ticked.
    /// </summary>
    [EnableIf("isAutoAction")]
    public bool isFireOnce;
    [EnableIf("isAutoAction")]
    public float autoFireFeq;

    [ShowIf("monsterType", MonsterType.bomber)]
    [Header("此物件可否被Dash殺掉")]
    public bool canKillByDash;
    [Header("此物件可否被玩家技能消除")]
    public bool canKillBySkill;
    [Header("Kill事件是否需要以Amimator處理(Killed事件)")]
    [ShowIf("monsterType", MonsterType.bomber)]
    public bool isKillByAnim;

    [ShowIf("monsterType", MonsterType.bomber)]
    [Header("漂動(填0表示無) 如果有外掛行為可能無效因為會被DOMove占用")]
    public float floatMoveFeq;
    [ShowIf("monsterType", MonsterType.bomber)]
    public float floatMovePower;

    [ShowIf("monsterType", MonsterType.bomber)]
    public float baseGrivate;

    [ShowIf("monsterType", MonsterType.bomber)]
    public float addGrivate;

    [ShowIf("monsterType", MonsterType.bomber)]
    public float maxGrivate;

    [Header("傷害(填0表示預設傷害")]
    public int damage;

    /// <summary>
    /// Because this is a struct, Init must be called on the stored value and not on a copy, or the
    /// derived fields are lost. Example: an entity named Slime with isUseCommonPerfab false gives
    /// resName and tagName both Slime.
    /// </summary>
    public void Init()
    {
        // With no entity, resName keeps its serialized value.
        if (enity != null)
        {
            resName = enity.name;
        }

        // This runs after resName is set, so a non-shared entity's tag becomes its own name.
        if (!isUseCommonPerfab)
        {
            tagName = resName;
        }

        // A null enity fails this type test, so it leaves isUsePool unchanged.
        if (enity is Bomber)
        {
            isUsePool = true;
        }
    }

    public GameObject GetGameObject()
    {
        return enity.gameObject;
    }

    public int GetGameObjectID()
    {
        return enity.gameObject.GetInstanceID();
    }

    public bool IsEnityNull()
    {
        if (enity == null)
        {
            return true;
        }
        return false;
    }

}
