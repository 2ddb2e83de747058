/*
 * A minion that a Bomber moves through IBomberMinionBehavie. MoveTo hands a smooth move to a
 * DOTween tween on the transform. A non-smooth move instead stores a constant speed that Update
 * applies with MoveTowards each frame. In both cases MoveEnd runs after costTime through Invoke,
 * resets the animator speed and stops the self-move. SetBehavie stores the bomber and clears
 * isDead, and Dead kills tweens and marks the minion disconnected.
 */
using DG.Tweening;
using UnityEngine;

public class BomberMinionControlled : MonoBehaviour, IBomberMinionBehavie
{
    private Bomber bomber;

    private Animator spriteAnim;

    private bool isDead;

    private bool _isConnected;

    private bool isMoveBySelf;

    private float moveSpeed;

    private Vector2 moveTargetPos;

    public void MoveTo(Vector2 targetPos, float costTime, bool isSmooth = true, float baseWalkSpeed = 1f, bool noAction = false)
    {
        if (isDead)
        {
            return;
        }
        moveTargetPos = targetPos;
        if (isSmooth)
        {
            isMoveBySelf = false;
            // In smooth mode moveSpeed holds costTime rather than a speed; only the self-move path
            // in Update reads moveSpeed.
            moveSpeed = costTime;
            base.transform.DOMove(targetPos, costTime);
        }
        else
        {
            // Speed is distance over time: 4 units away with costTime 2 gives 2 units per second,
            // so the target is reached when MoveEnd fires.
            float num = Vector2.Distance(base.transform.position, moveTargetPos);
            moveSpeed = num / costTime;
            isMoveBySelf = true;
        }
        if (spriteAnim != null)
        {
            spriteAnim.speed = baseWalkSpeed;
        }
        // MoveEnd resets the animation speed after costTime. Earlier Invokes are cancelled, so
        // a new move runs its full time.
        CancelInvoke("MoveEnd");
        Invoke("MoveEnd", costTime);
    }

    public void KillMove()
    {
        // Only the tween is stopped; a self-move driven by Update keeps going until MoveEnd clears
        // isMoveBySelf.
        DG.Tweening.ShortcutExtensions.DOKill(this.transform);
    }

    public void MoveEnd()
    {
        if (spriteAnim != null)
        {
            spriteAnim.speed = 1f;
        }
        isMoveBySelf = false;
    }

    public bool isConnected
    {
        get
        {
            return this._isConnected;
        }
        set
        {
            this._isConnected = value;
        }
    }

    public IBomberMinionBehavie SetBehavie(Bomber bomber)
    {
        this.bomber = bomber;
        isDead = false;
        return this;
    }

    public void Active()
    {
        isConnected = true;
    }

    private void Update()
    {
        if (isMoveBySelf)
        {
            // Steps at most moveSpeed times the frame time, so it stops exactly on moveTargetPos
            // without overshooting.
            base.transform.position = Vector2.MoveTowards(base.transform.position, moveTargetPos, moveSpeed * Time.deltaTime);
        }
    }

    public void Dead()
    {
        DG.Tweening.ShortcutExtensions.DOKill(this.transform);
        isConnected = false;
    }
}
