/*
 * A base component for game entities that groups colliders by role: block, hurt, attack, region,
 * virtual and missile-blocking. Start registers the entity in allEntsList and OnDestroy removes
 * it, so subclasses that override Start or OnDestroy must call the base to keep the list right.
 * CheckColl maps a collider to its CollType, and each Switch method enables or disables one whole
 * group.
 */
using UnityEngine;

public class Enity : MonoBehaviour
{
    [HideInInspector]
    public bool isDead;

    public bool hasDead;

    [Header("換階段時不要被清掉")]
    public bool dontDeadByCommand;

    [Header("場景物件不刪除")]
    public bool existWithZone;

    [HideInInspector]
    public string tagName;

    [Header("阻擋物碰撞體")]
    public Collider2D[] blockColls;

    [Header("受傷碰撞體")]
    public Collider2D[] hurtedColls;

    [Header("攻擊碰撞體")]
    public Collider2D[] attackColls;

    [Header("區域效果碰撞體(戰鬥中特殊用途碰撞")]
    public Collider2D[] regionColls;

    [Header("虛擬碰撞(觸發用)")]
    public Collider2D[] virtualColls;

    [Header("可以擋住Missile的碰撞")]
    public Collider2D[] blockMissileColls;

    private void CheckDebug2DColl()
    {
        // Looks for 3D Collider components anywhere under this object and logs an error for each
        // object that has them.
        if (GetComponentsInChildren<Collider>().Length != 0)
        {
            Debug.LogError(name + ":物件裡面有3D碰撞，請刪除並且用2D碰撞取代!");
        }
    }

    /// <summary>
    /// Groups are searched in a fixed order: hurt, attack, block, region, virtual, missile. A
    /// collider listed in two groups returns the first match. A collider in no group logs an error
    /// and returns CollType.None.
    /// </summary>
    public CollType CheckColl(Collider2D collider2D)
    {
        for (int i = 0; i < hurtedColls.Length; i++)
        {
            if (hurtedColls[i] == collider2D)
            {
                return CollType.Hurted;
            }
        }
        for (int i = 0; i < attackColls.Length; i++)
        {
            if (attackColls[i] == collider2D)
            {
                return CollType.Harmful;
            }
        }
        for (int i = 0; i < blockColls.Length; i++)
        {
            if (blockColls[i] == collider2D)
            {
                return CollType.Block;
            }
        }
        for (int i = 0; i < regionColls.Length; i++)
        {
            if (regionColls[i] == collider2D)
            {
                return CollType.Region;
            }
        }
        for (int i = 0; i < virtualColls.Length; i++)
        {
            if (virtualColls[i] == collider2D)
            {
                return CollType.Virtual;
            }
        }
        for (int i = 0; i < blockMissileColls.Length; i++)
        {
            if (blockMissileColls[i] == collider2D)
            {
                return CollType.BlockMissile;
            }
        }
        Debug.LogError(name + ":不應該回傳CollType.None，請檢查是否有Coll沒有登記?");
        return CollType.None;
    }

    protected virtual void Start()
    {
        CheckDebug2DColl();
        MyGame.m.myMusicLineManager.allEntsList.Add(this);
        // Block colliders are moved to the BlockColl layer, except those already on 3DBuild, which
        // keep their layer.
        foreach (var item in blockColls)
        {
            if(item.gameObject.layer != LayerMask.NameToLayer( "3DBuild"))
            {
            item.gameObject.layer = LayerMask.NameToLayer( "BlockColl");

            }
        }
    }

    protected virtual void Update()
    {
    }

    /// <summary>
    /// Sets only hasDead; isDead is a separate flag that subclasses set themselves.
    /// </summary>
    public virtual void Dead()
    {
        hasDead = true;
    }

    protected virtual void OnDestroy()
    {
        MyGame.m.myMusicLineManager.allEntsList.Remove(this);
    }

    protected void SwitchBlockCollision(bool b)
    {
        for (int i = 0; i < blockColls.Length; i++)
        {
            blockColls[i].enabled = b;
        }
    }

    public void SwitchAttackCollision(bool b)
    {
        for (int i = 0; i < attackColls.Length; i++)
        {
            attackColls[i].enabled = b;
        }
    }

    public void SwitchRegionCollision(bool b)
    {
        for (int i = 0; i < regionColls.Length; i++)
        {
            regionColls[i].enabled = b;
        }
    }

    protected void SwitchVirtualCollision(bool b)
    {
        for (int i = 0; i < virtualColls.Length; i++)
        {
            virtualColls[i].enabled = b;
        }
    }

    protected void SwitchBlockMissileCollision(bool b)
    {
        for (int i = 0; i < blockMissileColls.Length; i++)
        {
            blockMissileColls[i].enabled = b;
        }
    }
}
