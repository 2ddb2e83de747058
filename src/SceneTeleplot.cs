/*
 * A scene obstacle with optional behaviours. Virtual ones can be killed by a dash; they then flash
 * white, hide and, if isRevival is set, return after a delay with collision and material restored.
 * Unless isAlwaysActive is set, its virtual colliders start disabled, and a check repeating every
 * 0.5 s turns them on only while the player is within a range that depends on the view mode.
 * CheckTriggerTelepotToNearPoint hands out a one-shot flag that OnEnable resets.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class SceneTeleplot : EnityBattleBase
{
    // 紫色就是安全物件
    [Header("紫色物件")]
    public bool isVirtual;
    [Header("黃色物件")]
    public bool isBlockDash;
    [Header("藍色物件")]
    public bool isBlue = false;
    [Header("是否自動復活")]
    public bool isRevival = true;
    public MeshRenderer meshRenderer;
    Material matOrigin;
    Coroutine flashWhiteCoroutine;
    [Header("不要省效能")]
    public bool isAlwaysActive;
    [Header("不要自動縮小")]
    public bool isKeepScale = false;

    protected override void Start()
    {
        if (isVirtual)
        {
            canKillByDash = true;
        }
        if (meshRenderer != null)
        {
            // The shared material is remembered so Born and the flash can restore it after the
            // white boss material is swapped in.
            matOrigin = meshRenderer.sharedMaterial;
        }
        base.Start();
        FPS_Savior();

        if (!isOnceScale && !isKeepScale)
        {
            // Shrinks the object once by 0.1 percent unless isKeepScale is set.
            transform.localScale = transform.localScale * 0.999f;
            isOnceScale = true;
        }
    }

    void FPS_Savior()
    {
        if (isAlwaysActive)
        {
            return;
        }

        foreach (var item in virtualColls)
        {
            item.gameObject.SetActive(false);
        }

        isHide = true;
        // The first check runs after 1 s, then every 0.5 s; it is invoked by name, so renaming
        // CheckActive stops it.
        InvokeRepeating("CheckActive", 1, 0.5f);
    }
    bool isHide;
    public void CheckActive()
    {
        float range = 0;
        if (MyGame.m.cameraFollow.is3DViwe)
        {
            range = MyHash.fpsSaviorRange3D;
        }
        else
        {
            range = MyHash.fpsSaviorRange2D;
        }
        // Distance is measured in XY only. Colliders are toggled only when the inside or outside
        // state changes, so staying in range keeps returning early.
        if (Vector2.Distance(MyGame.m.stand.transform.position, transform.position) < range)
        {
            if (!isHide)
            {
                return;
            }

            foreach (var item in virtualColls)
            {
                item.gameObject.SetActive(true);
            }
            isHide = false;
        }
        else
        {
            if (isHide)
            {
                return;
            }

            foreach (var item in virtualColls)
            {
                item.gameObject.SetActive(false);
            }
            isHide = true;
        }
    }
    bool isOnceScale = false;

    void OnEnable()
    {
        ReSetTrigger();
    }

    public bool CheckVirtual()
    {
        return isVirtual;
    }

    public bool CheckBlockDash()
    {
        return isBlockDash;
    }

    public override void DashKillCustom()
    {
        SwitchVirtualCollision(false);
        StartCoroutine(GoToEnd());
        base.DashKillCustom();
    }

    IEnumerator GoToEnd()
    {
        meshRenderer.sharedMaterial = MyGame.m.resDataBase.commonBossMatWhite;
        yield return MyHash.waitMiniSce;
        TempDead();
    }

    public void TempDead()
    {
        meshRenderer.enabled = false;
        if (isRevival)
        {
            // On the dash kill path the object turns white for MyHash.waitMiniSce, hides, becomes
            // visible 1.5 s later and is fully restored after another waitMiniSce.
            GoToBorn(1.5f);
        }
    }

    /// <summary>
    /// 閃光燈
    /// </summary>
    public void FlashWhite(float duration, float stayTime)
    {
        if (flashWhiteCoroutine != null)
        {
            // A new flash replaces any running one.
            StopCoroutine(flashWhiteCoroutine);
        }
        flashWhiteCoroutine = StartCoroutine(IFlashWhite(duration, stayTime));
    }

    IEnumerator IFlashWhite(float duration, float stayTime)
    {
        float count = 0;
        while (count < duration)
        {
            meshRenderer.sharedMaterial = MyGame.m.resDataBase.commonBossMatWhite;
            count += stayTime;
            // Each pulse shortens as count grows. With duration 1 and stayTime 0.2, the white and
            // original waits are 0.08, 0.06, 0.04, 0.02 and finally 0.01 (clamped), over five
            // pulses and about 0.42 s in all.
            float waitSec = Mathf.Clamp(stayTime * 0.5f * (duration - count) / duration, 0.01f, Mathf.Infinity);

            yield return new WaitForSeconds(waitSec);
            meshRenderer.sharedMaterial = matOrigin;
            yield return new WaitForSeconds(waitSec);
        }
    }

    public void GoToBorn(float countToRevival = 0)
    {
        StartCoroutine(IGoToBorn(countToRevival));
    }

    IEnumerator IGoToBorn(float countToRevival)
    {
        // YIELD DURATION
        yield return new WaitForSeconds(countToRevival);
        meshRenderer.enabled = true;
        yield return MyHash.waitMiniSce;
        Born();
    }

    public void Born()
    {
        SwitchVirtualCollision(true);
        meshRenderer.sharedMaterial = matOrigin;
    }

    bool tempHasTrigger;
    public bool CheckTriggerTelepotToNearPoint()
    {

        if (tempHasTrigger)
        {
            return false;
        }

        // 如果是停在藍色上，就忽略
        if (isBlue && MyGame.m.stand.isStayOnSamePos)
        {
            return false;
        }

        tempHasTrigger = true;
        return true;
    }

    public void ReSetTrigger()
    {
        tempHasTrigger = false;
    }
}
