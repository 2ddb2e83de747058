/*
 * Bounces an object between the edges of the camera's outside rect. Start takes the bounds from
 * that rect, and OnEnable fires the first strike unless dontAuto is set. Update waits delayMove
 * seconds, applies optional chasing, detects an edge hit and then steps toward moveTargetPos at
 * moveSpeed. Each hit shakes the screen, spawns the optional effect, picks a random point on the
 * edge chosen from the nearest-side index, and sets a speed that reaches that point at
 * moveSpeedSet. ActiveAutoChase and CancelAutoChase switch on and off an extra pull toward a
 * sampled target position.
 */
using DG.Tweening;
using UnityEngine;

/// <summary>
/// 撞到牆壁，往貼牆方向移動
/// </summary>
public class EnityBallConnerMove : MonoBehaviour
{
    /// <summary>
    /// These are overwritten in Start, where the width and height of outsideRect are used as the
    /// right and top coordinates.
    /// </summary>
    private Vector2 sideRT = new Vector2(x: 15.6f, y: 7.8f);
    private Vector2 sideLB = new Vector2(x: -15.6f, y: -7.8f);

    public float delayMove; //移動前的延遲時間
    private float delayCount; //累差時間

    public bool dontAuto;

    /// <summary>
    /// spaceH narrows the y range for targets on the left and right edges; spaceW narrows the x
    /// range for targets on the top and bottom edges.
    /// </summary>
    public float spaceH = 2;
    public float spaceW = 4;
    private Vector2 nextPos = Vector2.zero;

    //firecontroller
    private Vector2 strikePos;

    private bool isLockCheck;

    //motion 
    public float moveSpeedSet = 10; //移動速度設定
    private float moveSpeed; //移動速度
    private Vector2 moveTargetPos;

    [Header("撞到時的特效Tag")] public string effectTag;

    //自動追蹤
    public bool isAutoChasing;

    private float autoChasingSpeed; 
    private Transform autoChasingTarget;
    private Vector2 temporaryPos;
    private Vector2 autoChasingLB = Vector2.zero;
    private Vector2 autoChasingRT = Vector2.zero;

    private float autoTargetPosUpdateFeq; //自動追蹤的，去抓取目標位置的頻率
    private float autoTargetPosUpdateCount; //累差時間
    
    private void Start()
    {
        sideRT = new Vector2(x: MyGame.m.cameraFollow.outsideRect.width,
            y: MyGame.m.cameraFollow.outsideRect.height);
        sideLB = new Vector2(x: MyGame.m.cameraFollow.outsideRect.x,
            y: MyGame.m.cameraFollow.outsideRect.y);
    }

    private void OnEnable()
    {
        if (dontAuto) return;
        StrikeAndMoveNextPos();
    }

    private void Update()
    {
        // delayCount is only ever increased, so the delay runs once per component lifetime.
        if (delayCount <= delayMove)
        {
            delayCount += Time.deltaTime;
            return;
        }

        Tracking();
        
        if (!dontAuto)
        {
            // isLockCheck blocks a second hit while the object is still near the edge it just
            // struck. It is released below once the object is more than 1 unit from strikePos.
            if (!isLockCheck && MyGame.m.cameraFollow.CheckOverLimitOutside(transform.position,-2.25f))
            {
                ShakeManager.StrikeAttack();
                strikePos = transform.position;
                StrikeAndMoveNextPos();
            }
            else if (Vector2.Distance(transform.position, strikePos) > 1f)
            {
                isLockCheck = false;
            }
        }
        
        // This runs after Tracking, so during a chase both movements apply in the same frame.
        transform.position = Vector2.MoveTowards(transform.position, moveTargetPos, moveSpeed * Time.deltaTime);
    }

    /// <summary>
    /// 任意方向攻擊並重新計算到其他點
    /// </summary>
    private void StrikeAndMoveNextPos()
    {
        isLockCheck = true;
        if (!string.IsNullOrEmpty(effectTag))
            MyGame.m.toolLoadMusicLevel.CreateEffect(effectTag, transform.position, Vector2.zero);
        // Index 0 sends the object to the right edge, 1 to the left, 2 to the bottom and 3 to the
        // top. Any other value keeps the previous nextPos.
        int type = MyGame.m.cameraFollow.FindFourDirectionsNearestSide(point: transform.position);

        switch (type)
        {
            case 0:
                nextPos = StrikeToRight(spaceH);
                break;
            case 1:
                nextPos = StrikeToLeft(spaceH);
                break;
            case 2:
                nextPos = StrikeToBottom(spaceW);
                break;
            case 3:
                nextPos = StrikeToTop(spaceW);
                break;
        }

        transform.DOKill();
        // Time is distance over moveSpeedSet, and MoveTo divides the distance by it again, so
        // moveSpeed ends up equal to moveSpeedSet: 20 units at 10 gives 2 s and a speed of 10.
        float time = EstimateCostTime(transform.position, nextPos, moveSpeedSet);
        MoveTo(nextPos, time, false);
    }

    /// <summary>
    /// 移動到目的地
    /// </summary>
    /// <param name="targetPos">目的位置</param>
    /// <param name="costTime">移動總時間</param>
    /// <param name="isSmooth">是否平滑移動</param>
    /// <param name="baseWalkSpeed">輸入走到一半的速度，若指定NoAction將不會作用</param>
    public void MoveTo(Vector2 targetPos, float costTime, bool isSmooth = true, float baseWalkSpeed = 1,
        bool noAction = false)
    {
        transform.DOKill();

        moveTargetPos = targetPos;
        if (isSmooth)
        {
            // The smooth path tweens with DOMove and leaves moveSpeed unchanged, while Update
            // still steps toward the same moveTargetPos.
            transform.DOMove(targetPos, costTime);
            return;
        }

        float distance = Vector2.Distance(transform.position, moveTargetPos);
        moveSpeed = distance / costTime;
    }

    /// <summary>
    /// 評估移動到該座標的總時間
    /// </summary>
    /// <param name="selfPos">出發點</param>
    /// <param name="targetPos">終點</param>
    /// <param name="speed">速度</param>
    /// <returns></returns>
    private float EstimateCostTime(Vector2 selfPos, Vector2 targetPos, float speed)
    {
        return Vector2.Distance(selfPos, targetPos) / speed;
    }
    
    //Strike
    private Vector2 StrikeToTop(float ignoreRange)
    {
        // Float Random.Range includes both ends: with bounds of -15.6 and 15.6 and an inset of 4,
        // x falls between -11.6 and 11.6.
        return new Vector2(Random.Range(sideLB.x + ignoreRange, sideRT.x - ignoreRange), sideRT.y);
    }

    private Vector2 StrikeToBottom(float ignoreRange)
    {
        return new Vector2(Random.Range(sideLB.x + ignoreRange, sideRT.x - ignoreRange), sideLB.y);
    }

    private Vector2 StrikeToLeft(float ignoreRange)
    {
        float Y = Random.Range(sideLB.y + ignoreRange, sideRT.y - ignoreRange);
        return new Vector2(sideLB.x, Y);
    }

    private Vector2 StrikeToRight(float ignoreRange)
    {
        float Y = Random.Range(sideLB.y + ignoreRange, sideRT.y - ignoreRange);
        return new Vector2(sideRT.x, Y);
    }

    
    //自動追蹤
    private void Tracking()
    {
        if (isAutoChasing)
        {
            // The target is sampled every autoTargetPosUpdateFeq seconds. With 0, the counter
            // passes 0 after one frame, so sampling happens every second frame.
            if (autoTargetPosUpdateCount > autoTargetPosUpdateFeq)
            {
                temporaryPos = autoChasingTarget.transform.position;
                autoTargetPosUpdateCount = 0f;
            }
            else
            {
                autoTargetPosUpdateCount += Time.deltaTime;
            }
            
            
            Vector2 dir = (temporaryPos - ((Vector2)transform.position));
            dir = dir.normalized;

            // The step moves autoChasingSpeed units per second toward the last sample.
            // FilterCustomOutline then applies the LB and RT limits.
            Vector2 tragetPos = (Vector2)transform.position + dir * Time.deltaTime * autoChasingSpeed;

            tragetPos = AngleTool.FilterCustomOutline(tragetPos, autoChasingLB, autoChasingRT);

            transform.position = tragetPos;
        }
    }

    public void ActiveAutoChase(Transform target, float speed, Vector2 LB, Vector2 RT,float posUpdateFeq = 0f)
    {
        isAutoChasing = true;
        autoChasingSpeed = speed;
        autoChasingTarget = target;
        autoChasingLB = LB;
        autoChasingRT = RT;
        // target must not be null. Its position is read at once, so the first steps have a goal
        // before the next sample.
        temporaryPos = autoChasingTarget.transform.position;
        autoTargetPosUpdateFeq = posUpdateFeq;
        autoTargetPosUpdateCount = 0f;
    }

    public void CancelAutoChase()
    {
        isAutoChasing = false;
    }
}
