/*
 * Implements the minion lifecycle for a Bomber. SetBehavie stores the Bomber and clears the busy,
 * dead and timer state, Active marks it connected, and Dead stops tweens on this transform and
 * disconnects it. Both update loops return early while disconnected and do nothing else.
 */
using DG.Tweening;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class BomberMinionMoveUp : MonoBehaviour, IBomberMinionBehavie
{
    private Bomber bomber;

    [SerializeField] private float autoFireFeq = 2.5f;

    [SerializeField] private bool isFlipAttack = true;
    [SerializeField] private bool isForwardAttack = true;

    //motion
    [SerializeField] private float moveDistanceOnce = 15;

    [SerializeField] private float weight = 1;
    private Vector2 nextPos;
    private float autoFireCount;

    //logic
    private bool isBusy;

    //some flag
    private bool isDead;

    private bool _isConnected;

    public bool isConnected
    {
        get { return _isConnected; }
        set { _isConnected = value; }
    }

    public IBomberMinionBehavie SetBehavie(Bomber bomber)
    {
        this.bomber = bomber;
        isDead = false;
        isBusy = false;
        autoFireCount = 0;
        return this;
    }

    public void Active()
    {
        isConnected = true;
    }

    // Update is called once per frame
    private void Update()
    {
        if (!isConnected) return;
    }

    private void FixedUpdate()
    {
        if (!isConnected) return;
    }
    
    //死亡返廠
    public void Dead()
    {
        // DOKill stops any DOTween tween on this transform before the minion is disconnected.
        transform.DOKill();
        isConnected = false;
    }

    /// <summary>
    /// Each shot is gated by its own flag. After each shot the coroutine waits the time
    /// CallTriggerFire returns, and the flipped shot toggles facing twice to restore it. isBusy is
    /// cleared only after both shots.
    /// </summary>
    private IEnumerator FlipAttack()
    {
        float t = 0f;
        if (isForwardAttack)
        {
            t = bomber.CallTriggerFire();
            yield return new WaitForSeconds(t);
        }

        if (isFlipAttack)
        {
            bomber.Flip(!bomber.isFaceRight);
            t = bomber.CallTriggerFire();
            yield return new WaitForSeconds(t);
            bomber.Flip(!bomber.isFaceRight);
        }

        isBusy = false;
        yield return null;
    }
}
