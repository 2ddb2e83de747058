/*
 * Drives a Bomber minion that walks in steps along the Bomber's birth angle and attacks on a
 * timer. SetBehavie must come first to store the Bomber and clear the flags, then Active starts
 * the first leg. Update starts a new leg whenever the tween reaches its target, and it counts fire
 * time only while no attack is running. Each attack fires forward, then turns round, fires again
 * and turns back.
 */
using DG.Tweening;
using System.Collections;
using UnityEngine;

/// <summary>
/// 往前行走的砲台小兵
/// </summary>
public class BomberMinionForward : MonoBehaviour, IBomberMinionBehavie
{
    private Bomber bomber;

    [SerializeField] private float autoFireFeq = 2.5f;

    [SerializeField] private bool isFlipAttack = true;
    [SerializeField] private bool isForwardAttack = true;

    //motion
    private Animator movePathAnim;
    [SerializeField] private float moveDistanceOnce = 15;
    private float moveFeq;
    private float moveCount;
    private Vector2 nextPos;
    [SerializeField] private float weight = 1;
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
        NextPos();
    }

    // Update is called once per frame
    private void Update()
    {
        if (!isConnected) return;
        // The tween ends exactly on nextPos, so this starts the next leg, measured again from the
        // Bomber's current position.
        if (Vector2.Distance(nextPos, transform.position) <= 0.01f) NextPos();
        if (!isBusy)
        {
            autoFireCount += Time.deltaTime;
            // The comparison is strictly greater-than, so with 2.5 the attack starts on the first
            // frame after 2.5 s of idle time.
            if (autoFireCount > autoFireFeq)
            {
                StartCoroutine(FlipAttack());
                // isBusy pauses the timer until FlipAttack clears it at its end.
                isBusy = true;
                autoFireCount = 0;
            }
        }
    }

    //死亡返廠
    public void Dead()
    {
        transform.DOKill();
        isConnected = false;
    }

    private IEnumerator FlipAttack()
    {
        float t = 0f;
        if (isForwardAttack)
        {
            // CallTriggerFire returns how long to wait before the next step.
            t = bomber.CallTriggerFire();
            yield return new WaitForSeconds(t);
        }

        if (isFlipAttack)
        {
            bomber.Flip(!bomber.isFaceRight);
            t = bomber.CallTriggerFire();
            yield return new WaitForSeconds(t);
            // Toggling isFaceRight twice restores the facing the minion had before the attack.
            bomber.Flip(!bomber.isFaceRight);
        }

        isBusy = false;
        yield return null;
    }

    private void NextPos()
    {
        Vector2 dir = AngleTool.Angle2dir(bomber.bornAngle);
        nextPos = ((Vector2)bomber.transform.position) + dir * moveDistanceOnce;
        // Duration grows with distance, so weight acts as seconds per unit: 15 units at weight 1
        // take 15 s.
        float time = Vector2.Distance(nextPos, transform.position) * weight;

        transform.DOMove(nextPos, time);

        bool isRightAndLeft = AngleTool.IsAngleRightAndLeft(AngleTool.dir2DtoAngleZ(dir), false);
        // The result of IsAngleRightAndLeft is passed inverted to Flip.
        bomber.Flip(!isRightAndLeft);
    }
}
