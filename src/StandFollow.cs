/*
 * One body segment in a chain that trails the player's stand. Index 0 follows the stand, and each
 * later segment follows the one whose index is one lower. Move replays poses from the followed
 * object's step history while recording this segment's own steps for the one behind. Hits are
 * filtered here and forwarded to the master through CheckHurt with the segment's index. Init needs
 * master set first.
 */
using System.Collections.Generic;
using UnityEngine;

public class StandFollow : SnakeEnity
{
    [HideInInspector]
    public Stand master;

    public int followIndex;

    public SnakeEnity followTarget;
    public GameObject blueBuff;
    public GameObject commonBuff;

    [HideInInspector]
    public EnergyDataType energyDataType;

    bool isBornTempInvincible = false;
    float bornTempInvincibleCount = 0;
    const float bornTempInvincibleTime = 0.05f;

    bool isSubstance = false;
    public Collider2D tailCollider;
    protected override void Start()
    {
        base.Start();
    }

    protected override void Update()
    {
        if (MyGame.gameStop) return;
        if (isDead) return;

        // Front segments draw on top: index 0 gets order 100 and index 3 gets 97.
        spriteRenderer.sortingOrder = 100 - followIndex;

        if (isBornTempInvincible)
        {
            bornTempInvincibleCount -= Time.deltaTime;
            if (bornTempInvincibleCount < 0)
            {
                bornTempInvincibleCount = 0;
                isBornTempInvincible = false;
            }
        }

        base.Update();
    }

    public void Init(int followIndex, List<StandFollow> list, int matIndex, EnergyDataType energyDataType)
    {
        isDead = false;

        // The follow index is set before the colour is computed, because UpdateOrigiColor derives
        // brightness from it. energyDataType is likewise stored before SwitchMat reads it.
        RefreshFollowIndex(followIndex, list);
        if (spriteRenderer == null)
        {
            spriteRenderer = GetComponent<SpriteRenderer>();
        }

        UpdateOrigiColor();
        this.energyDataType = energyDataType;
        commonBuff.SetActive(false);
        SwitchMat(matIndex);
        SwitchSprite(master.currentSpriteTag);
    }

    public void SwitchMat(int matIndex)
    {
        // Gold segments always use material 2, whatever index is asked for; other types use the
        // requested index into master.standMat.
        if (matIndex != 2 && energyDataType == EnergyDataType.Gold)
        {
            spriteRenderer.material = master.standMat[2];
        }
        else
        {
            spriteRenderer.material = master.standMat[matIndex];
        }
    }

    public void SwitchAlpha(float a)
    {
        spriteRenderer.color = new Color(spriteRenderer.color.r, spriteRenderer.color.g, spriteRenderer.color.b, a);
    }

    public void RefreshFollowIndex(int followIndex, List<StandFollow> list)
    {
        this.followIndex = followIndex;
        FindFollowTarget(list);
    }

    public void UpdateOrigiColor(bool isUseFollowIndex = true)
    {
        blueBuff.SetActive(false);
        commonBuff.SetActive(false);

        // Both branches set isSubstance to true. Until Init runs this, the segment ignores every
        // trigger in OnTriggerEnter2D.
        Color regularColor = Color.white;
        // Index 0 gets 0.8 brightness and index 1 gets 0.9. With isUseFollowIndex false, even
        // these two fall into the graded branch below.
        if (isUseFollowIndex && followIndex < 2)
        {
            isSubstance = true;
            if (followIndex % 2 == 1)
            {
                float  p = 0.9f;
                spriteRenderer.color = new Color(regularColor.r * p, regularColor.g * p, regularColor.b * p);
            }
            else
            {
                float p = 0.8f;
                spriteRenderer.color = new Color(regularColor.r * p, regularColor.g * p, regularColor.b * p); 
            }
        }
        else
        {
            isSubstance = true;
            // Brightness falls 0.05 per index with a floor of 0.15: index 4 gives 0.4, index 9
            // reaches 0.15, and every later index stays there.
            float brightness = 0.6f - followIndex * 0.05f;
            if (brightness < 0.15f)
            {
                brightness = 0.15f;
            }
            spriteRenderer.color = new Color(regularColor.r * brightness, regularColor.g * brightness, regularColor.b * brightness);
        }
        originColor = spriteRenderer.color;
    }

    public void VisualState(bool b)
    {
    }

    public void Hide()
    {
        tailCollider.enabled = false;
        spriteRenderer.enabled = false;
    }

    public void Show()
    {
        tailCollider.enabled = true;
        spriteRenderer.enabled = true;
    }

    public void Move(bool isForward = true)
    {
        var moveStepDataSheets = followTarget.moveStepDataSheets;

        // A segment stays still until the followed object's history reports full, so it moves only
        // after the one ahead has recorded enough steps.
        if (moveStepDataSheets.IsFull())
        {
            var item = moveStepDataSheets.GetItem();

            if (isForward)
            {
                // Going forward, the segment records its current pose before jumping, so the one
                // behind replays this segment's previous pose.
                moveStepData.Set(transform.position, transform.rotation);

                if (master.isGravity)
                {
                    // Under gravity, the recorded point is lowered by deltaTime times gravityPower
                    // times 2; for example, 0.02 seconds at power 5 gives 0.2 units.
                    moveStepData.Set(transform.position + new Vector3(0, -1) * Time.deltaTime * master.gravityPower * 2, transform.rotation);
                }
                this.moveStepDataSheets.AddItem(moveStepData);
                transform.position = item.prePos;
                transform.rotation = item.rotation;
            }
            else
            {
                transform.position = item.prePos;
                transform.rotation = item.rotation;

                moveStepData.Set(transform.position, transform.rotation);
                this.moveStepDataSheets.AddItem(moveStepData);
            }
        }
    }

    public override void Dead()
    {
        isDead = true;
        transform.position = new Vector3(100, 0, 0);
        gameObject.SetActive(false);

        base.Dead();
    }

    public void Hurt(Enity ent)
    {
        if (isDead)
        {
            return;
        }

        if (master.isNearDeath)
        {
            return;
        }

        int damage = 25;

        if (ent != null)
        {
            if (ent as Bullet)
            {
                Bullet bullet = ent as Bullet;
                // Blue bullets do no harm while the master is in scan mode and staying on the same
                // spot; other bullets deal their own damage.
                if (bullet.isBlue && master.GetIsScanMode() && master.isStayOnSamePos)
                {
                    return;
                }
                else
                {
                    damage = bullet.damage;
                }

            }
            else if (ent as MonsterBase)
            {
                damage = (ent as MonsterBase).damage;
            }
        }
        else
        {
            damage = 25;
        }

        // The third CheckHurt argument is 3 when both equipment flags are set and 2 otherwise; the
        // segment's index is always passed along.
        if (master.haveEquipCreInvincible && master.haveEquipCreItemSkillBuff)
        {
            master.CheckHurt(followIndex, damage, 3, ent);
            return;
        }

        master.CheckHurt(followIndex, damage, 2, ent);
    }

    private void OnTriggerEnter2D(Collider2D collision)
    {
        if (!isSubstance)
        {
            return;
        }

        if (master.invincible)
        {
            return;
        }

        if (master.ignoreEveryColl)
        {
            return;
        }

        if (isBornTempInvincible)
        {
            return;
        }

        Enity ent = collision.GetComponentInParent<Enity>();
        if (ent == null) return;
        bool collWhiteBullet = false;
        switch (ent)
        {
            case BeatHit _:
            case Missile _:
                return;
            case SceneTeleplot sceneTeleplot:
                {
                    // A teleport object is skipped while dashing into a virtual one or while
                    // hidden; otherwise the master teleports to a near point.
                    if (master.isDash && sceneTeleplot.CheckVirtual())
                    {
                        return;
                    }
                    if (master.isHide)
                    {
                        return;
                    }
                    if (sceneTeleplot.CheckTriggerTelepotToNearPoint() == false)
                    {
                        return;
                    }

                    master.currentSceneTeleplot = sceneTeleplot;
                    master.TriggerTelepotToNearPoint();
                    return;
                }
            case Bullet bullet:
                {
                    // A dashing master leaves the bullet alive, yet the collision still goes on to
                    // the damage check below.
                    if (!master.isDash)
                    {
                        bullet.CollideDead();
                    }
                    if (bullet.isWhite)
                    {
                        // A white bullet does no damage unless bulletVirtualValue is exactly 1;
                        // the collision type is still checked.
                        if (master.bulletVirtualValue != 1)
                        {
                            collWhiteBullet = true;
                        }
                    }
                    break;
                }
            case BossBase _:
                {
                    ent.CheckColl(collision);
                    return;
                }
        }

        var hitType = ent.CheckColl(collision);
        if (hitType == CollType.Harmful)
        {
            if (!collWhiteBullet)
            {
                Hurt(ent);
            }
        }
    }

    public void FindFollowTarget(List<StandFollow> list)
    {
        // If no segment in the list has the previous index, followTarget keeps whatever it held
        // before.
        if (followIndex == 0)
        {
            followTarget = MyGame.m.stand;
        }
        else
        {
            foreach (var item in list)
            {
                if (item.followIndex == followIndex - 1)
                {
                    followTarget = item;
                    return;
                }
            }
        }
    }

    public void BornInvincible()
    {
        bornTempInvincibleCount = bornTempInvincibleTime;
        isBornTempInvincible = true;
    }
}
