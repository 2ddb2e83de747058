/*
 * Fires a fan of bullets described by a FireBehavie asset. Each bullet is taken from the entity
 * pool by sample name or, if none is free, instantiated and added to the pool. It is then set up
 * with angle, speed, lifetime, depth, damage and kill rules from the asset. Camera shake follows
 * the asset's setting, except in story mode when the player is more than 15 units from the firing
 * point.
 */
using UnityEngine;

public class FireBehavieManager : MonoBehaviour
{
    public void OldFire(FireBehavie fireBehavie, Vector2 pos, float startAngle, int num, float addAngle, float speed = 6f, float lifeTime = 8f, bool isDeadByCollided = false, bool isFreezeRotate = false, bool isFlip = false)
    {
        Fire(fireBehavie, pos, startAngle, num, addAngle, speed, lifeTime, isFreezeRotate, isFlip, null);
    }

    public void Fire(FireBehavie fireBehavie, Vector2 pos, float startAngle, int num, float addAngle, float speed = 6f, float lifeTime = 8f, bool isFreezeRotate = false, bool isFlip = false, Enity enity = null, bool isFireCenter = true)
    {
        bool isShakeOnFire = fireBehavie.isShakeOnFire;
        if (MyGame.m.isStoryMode && Vector2.Distance(MyGame.m.stand.transform.position, pos) > 15f)
        {
            isShakeOnFire = false;
        }
        if (isShakeOnFire)
        {
            switch (fireBehavie.shakeOnFireIndex)
            {
                case 0:
                    ShakeManager.BulletTriggerShort();
                    break;
                case 1:
                    ShakeManager.SamuraiSlash();
                    break;
            }
        }
        bool isFromPool = false;
        Bullet bullet = null;
        float firstAngle = startAngle;
        if (isFireCenter)
        {
            // Centring spreads the fan evenly around startAngle. For startAngle 90, num 3 and
            // addAngle 15, the first angle is 90 - 2*15/2 = 75, giving 75, 90 and 105. A num of
            // zero or less fires nothing.
            firstAngle = startAngle - (num - 1) * addAngle / 2f;
        }
        string key = fireBehavie.bulletSample.name;
        for (int i = 0; i < num; i++)
        {
            // The pool is keyed by the sample's name, so bullets of the same sample are reused for
            // each other.
            bullet = MyGame.m.enityPoolManager.GetItemFromPool(key) as Bullet;
            if (bullet != null)
            {
                isFromPool = true;
                bullet.Init(fireBehavie);
            }
            else
            {
                isFromPool = false;
                // A new bullet is created at pos under the pool manager's transform and
                // registered, so it can be reused after it dies.
                bullet = UnityEngine.Object.Instantiate(fireBehavie.bulletSample, pos, Quaternion.identity, MyGame.m.enityPoolManager.transform).GetComponent<Bullet>();
                bullet.Init(fireBehavie);
                MyGame.m.enityPoolManager.AddToPool(bullet);
            }
            bullet.Set(key, firstAngle + addAngle * (float)i, speed, lifeTime, fireBehavie.isDeadByCollided, isFreezeRotate, isFlip, fireBehavie.isFireDirReverse, fireBehavie.isFlipByDir);
            bullet.SetDepth(fireBehavie.depth);
            // Damage comes from the asset, falling back to 25 when the asset leaves it at zero.
            bullet.damage = fireBehavie.damage != 0 ? fireBehavie.damage : 25;
            bullet.canKillByDash = fireBehavie.canKillByDash;
            bullet.canNotKillByPlayer = fireBehavie.canNotKillByPlayer;
            // A zero vector in the asset means the bullet keeps its current virtual colour.
            if (fireBehavie.commonBulletVirtualColor != Vector3.zero)
            {
                bullet.commonBulletVirtualColor = fireBehavie.commonBulletVirtualColor;
            }
            // Only reused bullets need Reborn to move them to pos; new instances are already
            // created there.
            if (isFromPool)
            {
                bullet.Reborn(pos);
            }
            // The firing entity becomes the owner only when the asset sets needRelated; otherwise
            // any previous owner is cleared.
            if (fireBehavie.needRelated)
            {
                bullet.owner = enity;
            }
            else
            {
                bullet.owner = null;
            }
            if (fireBehavie.soundAssetData != null)
            {
                bullet.SoundBornPlay(fireBehavie.soundAssetData);
            }
        }
    }
}
