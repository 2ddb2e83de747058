/*
 * A monster whose trigger kills bullets that enter it, unless canNotKillByPlayer is set. GoDead
 * only fires the action animation trigger.
 */
using UnityEngine;

public class EnityBlockBullet : MonsterBase
{
    public void GoDead()
    {
        anim.SetTrigger("t_action");
    }

    private void OnTriggerEnter2D(Collider2D collision)
    {
        Enity enity = collision.GetComponentInParent<Enity>();
        if (enity == null)
        {
            return;
        }
        Bullet bullet;
        if (enity as Bullet != null)
        {
            bullet = (Bullet)enity;
            if (bullet.canNotKillByPlayer)
            {
                return;
            }
            // Only the bullet's attack colliders count; its other colliders pass through without
            // effect.
            if (bullet.CheckColl(collision) == CollType.Harmful)
            {
                bullet.BlockKill();
            }
        }
    }
}
