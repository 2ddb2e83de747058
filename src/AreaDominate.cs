/*
 * A monster that uses its region colliders to turn area effects on and off on MyGame.m.stand. Init
 * copies the effect flags from the entity data. It keeps the region colliders off unless
 * isOpenCollOnFirst is set, and Action switches them on. StayAreaBuff sets the stand flags and
 * starts a looping sound only when a flag goes from unset to set. ExitAreaBuff clears the same
 * flags and stops the loop. Dead turns the region colliders off before sleeping, while DoDead only
 * fires the end animation trigger.
 */
using UnityEngine;

public class AreaDominate : MonsterBase
{
    [Header("不可衝刺(會被資料檔覆蓋")]
    public bool isCantDash;

    [Header("不可解析(會被資料檔覆蓋")]
    public bool isCantStay;

    [Header("重力效果(會被資料檔覆蓋")]
    public bool isGravity;

    [Header("移動相反(會被資料檔覆蓋")]
    public bool isInverseMove;

    private bool isOpenCollOnFirst;

    public override void Init(Vector2 posID, EnityAssetData data)
    {
        // Region colliders are switched off before base setup, so no area effect can apply until
        // isOpenCollOnFirst or Action turns them on.
        SwitchRegionCollision(false);
        isDead = false;
        base.Init(posID, data);
        // The Inspector values of these flags are overwritten from data.enityData on every Init.
        isCantDash = data.enityData.isCantDash;
        isCantStay = data.enityData.isCantStay;
        isGravity = data.enityData.isGravity;
        isOpenCollOnFirst = data.enityData.isOpenCollOnFirst;
        isInverseMove = data.enityData.isInverseMove;
        if (isOpenCollOnFirst)
        {
            SwitchRegionCollision(true);
        }
    }

    protected override void Update()
    {
        base.Update();
    }

    protected override void Action()
    {
        SwitchRegionCollision(true);
        base.Action();
    }

    public void StayAreaBuff()
    {
        if (isCantDash)
        {
            // Reading the stand flag before setting it makes the loop sound start only on the
            // first call, not on each repeated call while the flag stays set.
            if (!MyGame.m.stand.isBossBlockDash)
            {
                SoundManager.m.PlayLoopAudio("zone_cantDash");
            }
            MyGame.m.stand.isBossBlockDash = true;
        }
        if (isCantStay)
        {
            if (!MyGame.m.stand.isBlockStay)
            {
                MyGame.m.stand.standStory.SwitchScanTalkMode(false);
                SoundManager.m.PlayLoopAudio("zone_cantDash");
            }
            MyGame.m.stand.isBlockStay = true;
        }
        if (isInverseMove)
        {
            if (!MyGame.m.stand.isInverseMove)
            {
                SoundManager.m.PlayLoopAudio("zone_cantDash");
            }
            MyGame.m.stand.isInverseMove = true;
        }
        if (isGravity)
        {
            // Gravity is set again on every call, with 3.5; ExitAreaBuff switches it off with 7.
            MyGame.m.stand.SetGravity(true, 3.5f);
        }
    }

    public void ExitAreaBuff()
    {
        if (isInverseMove)
        {
            MyGame.m.stand.isInverseMove = false;
            SoundManager.m.StopLoopAudio("zone_cantDash");
        }
        if (isCantStay)
        {
            MyGame.m.stand.isBlockStay = false;
            SoundManager.m.StopLoopAudio("zone_cantDash");
        }
        if (isCantDash)
        {
            MyGame.m.stand.isBossBlockDash = false;
            SoundManager.m.StopLoopAudio("zone_cantDash");
        }
        if (isGravity)
        {
            MyGame.m.stand.SetGravity(false, 7f);
        }
    }

    public void DoDead()
    {
        anim.SetTrigger(MyHash.t_end);
    }

    public override void Dead()
    {
        SwitchRegionCollision(false);
        isDead = true;
        Sleep();
    }

    /// <summary>
    /// Left empty, so it replaces the base End with no action.
    /// </summary>
    protected override void End()
    {
    }
}
