/*
 * Stores one bullet type's settings as an asset made from the FireBehavie create menu. Init must
 * run before resName or tagName are read, since it derives both from bulletSample.
 */
using UnityEngine;

[CreateAssetMenu(menuName = "FireBehavie")]
public class FireBehavie : ScriptableObject
{
    /// <summary>
    /// This field is never assigned, so the EnableIf below keeps resName read-only in the Odin
    /// inspector.
    /// </summary>
    bool alwayFalse;

    [Sirenix.OdinInspector.EnableIf("alwayFalse")]
    public string resName;
    
    [Header("是否與其他物件共用Simple資源?(如果有請填獨特的TagName)")]
    public bool isUseCommonPerfab;
    /// <summary>
    /// tagName is editable in the inspector only while isUseCommonPerfab is ticked.
    /// </summary>
    [Sirenix.OdinInspector.EnableIf("isUseCommonPerfab")]
    public string tagName;
    public GameObject bulletSample;
    [Header("出生音效")]
    public SoundAssetData soundAssetData;
    [Header("子彈撞到是否死亡")]
    public bool isDeadByCollided;
    [Header("圖層:數字越大越底層(後面)")]
    public int depth;
    public float floatMoveFeq;
    public float floatMovePower;
    public float baseGrivate;

    public float addGrivate;
    public float maxGrivate;
    [Header("旋轉移動")]
    public bool isAngleMove;
    public float angleMoveSpeed;
    public float angleMoveSpeedLimit;
    [Header("子彈飛行方向反轉")]
    public bool isFireDirReverse;
    
    
    [Header("子彈面向水平為主，以飛行方向判斷")]
    public bool isFlipByDir;
    
    [Header("子彈大分類")]
    public bool bulletType;
    
    [Header("傷害(填0表示預設傷害")]
    public int damage;
    [Header("是否會受到風的影響")]
    public bool isWind;

  
    [Header("超出界外時，自動死亡(省效能)")]
    public bool isDeadByOutside;
    
    [Sirenix.OdinInspector.EnableIf("isDeadByOutside")]
    [Header("超出界外的距離(預設4)")]
    public float outsideExtend = 4;
    
    public bool isShakeOnFire;
    public int shakeOnFireIndex;
    [Header("此物件死亡時，是否要反白效果")]
    public bool isDeadByEffect;

    public float deadAnimatorNeedTime;
    [Header("此物件可否被Dash殺掉")]
    public bool canKillByDash;
    [Header("此物件是否免疫被玩家消除")]
    public bool canNotKillByPlayer;
    [Header("不受LifeTime影響死亡")]
    public bool isIgnoreLifeTime;
    [Header("特殊(如果virtual覺得顏色不夠深可以自行自訂)")]
    public Vector3 commonBulletVirtualColor;
    
    [Header("本身有需要跟Bomber取得關聯關係請勾選")]
    public bool needRelated;

    public void Init()
    {
        try
        {
            // If reading the name throws, for example with no sample assigned, the error is logged
            // and resName keeps its previous value.
            resName = bulletSample.name;
        }
        catch
        {
            Debug.LogError(name+"的sample有狀況，讀不到name");
        }
        // Bullets that don't share a prefab are keyed by the prefab's name; shared ones keep the
        // tagName typed in the inspector.
        if (!isUseCommonPerfab)
        {
            tagName = resName;
        }

    }
}
