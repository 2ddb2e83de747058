/*
 * Moves a Bomber minion in steps along its birth angle and attacks once per pass when it crosses a
 * vertical fire line. When it leaves the camera's outside rect, it wraps back beyond the right
 * side of that rect. SetBehavie stores the Bomber, Active clears isFired and starts the first leg,
 * and Update re-targets on arrival, checks the fire line and tests the outside margin. Teleplot
 * kills the running tween, moves the object, re-arms firing and starts a fresh leg from the new
 * spot.
 */
using DG.Tweening;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 往前行走的砲台小兵
/// </summary>
public class BomberMinionHorizonRecycle : MonoBehaviour, IBomberMinionBehavie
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
    /// <summary>
    /// The attack triggers once the minion's x drops below this value.
    /// </summary>
    public float fireLineX; //開火點x position
    private bool isFired; //是否已開火旗
    private float autoFireCount;

    //logic
    private bool isBusy;

    //some flag
    private bool isDead;

    private bool isTeleplot;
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
        isFired = false;
        NextPos();
    }

    // Update is called once per frame
    private void Update()
    {
        if (!isConnected) return;
        if (Vector2.Distance(nextPos, transform.position) <= 0.01f) NextPos();

        if (!isFired)
        {
            // Only a leftward crossing triggers the attack. isFired limits it to one attack until
            // Teleplot or Active re-arms it.
            if (transform.position.x < fireLineX)
            {
                isFired = true;
                StartCoroutine(FlipAttack());
            }
        }

        // outsideRect.width serves as the right edge's x coordinate. y is kept, so the minion
        // re-enters on the same row.
        if (MyGame.m.cameraFollow.CheckOverLimitOutside(transform.position, 2))
            Teleplot(new Vector2(x: MyGame.m.cameraFollow.outsideRect.width + 1.9f, transform.position.y));
    }

    public void Teleplot(Vector2 pos)
    {
        // Without killing the tween first, the old DOMove would keep pulling the object back
        // toward its previous target.
        transform.DOKill();

        transform.position = pos;
        isFired = false;
        NextPos();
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
            t = bomber.CallTriggerFire();
            yield return new WaitForSeconds(t);
        }
        Debug.Log("FlipAttack");
        if (isFlipAttack)
        {
            
            Debug.Log("FlipAttackEX");
            bomber.Flip(!bomber.isFaceRight);
            t = bomber.CallTriggerFire();
            yield return new WaitForSeconds(t);
            // Adds an extra 0.2 s hold after the flipped shot before turning back.
            yield return new WaitForSeconds(0.2f);
            bomber.Flip(!bomber.isFaceRight);
        }

        isBusy = false;
        yield return null;
    }

    private void NextPos()
    {
        Vector2 dir = AngleTool.Angle2dir(bomber.bornAngle);
        nextPos = ((Vector2)bomber.transform.position) + dir * moveDistanceOnce;
        // Leg time is distance times weight: 15 units at weight 1 gives 15 s.
        float time = Vector2.Distance(nextPos, transform.position) * weight;

        transform.DOMove(nextPos, time);

        bool isRightAndLeft = AngleTool.IsAngleRightAndLeft(AngleTool.dir2DtoAngleZ(dir), false);
        bomber.Flip(!isRightAndLeft);
    }
}
