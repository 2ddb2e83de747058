/*
 * Wanders a Bomber minion between random points in the camera's outside rect. Active, called after
 * SetBehavie has set the Bomber, starts the first leg. Update picks a new point once the tween
 * arrives, and Dead kills the tween and disconnects.
 */
using DG.Tweening;
using UnityEngine;

public class BomberMinionRoamer : MonoBehaviour, IBomberMinionBehavie
{
    private Bomber bomber;
    
    //motion
    private Animator movePathAnim;
    private float moveFeq;
    private float moveCount;
    private Vector2 nextPos;
    [Header("移動權值")] [SerializeField] private float moveWeight = 1;
    

    private bool _isConnected;
    public bool isConnected
    {
        get { return _isConnected; }
        set { _isConnected = value; }
    }

    public IBomberMinionBehavie SetBehavie(Bomber bomber)
    {
        this.bomber = bomber;
        return this;
    }

    public void Dead()
    {
        transform.DOKill();
        isConnected = false;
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
        if (Vector2.Distance(nextPos, transform.position) <= 0.01f) NextPos();
    }

    private void NextPos()
    {
        nextPos = AngleTool.GetRandomPosInSide(rect: MyGame.m.cameraFollow.outsideRect,0);
        float time = Vector2.Distance(nextPos, transform.position);
        // Time is distance times moveWeight, which keeps the speed constant: 10 units at weight 1
        // take 10 s.
        time *= moveWeight;
        transform.DOMove(nextPos, time);

        // Facing comes from the direction toward the new point, computed before the tween has
        // moved the object.
        bool face = AngleTool.IsAngleRightAndLeft(AngleTool.dir2DtoAngleZ((nextPos - ((Vector2)transform.position)).normalized));
        bomber.Flip(!face);
        
    }
}
