/*
 * Controls a boss's presentation and movement: tweened moves that trigger move and stay
 * animations, alpha fades of its sprite, following a target within limits, facing and flipping,
 * and a floating child motion. Init must run first, to save the sprite's original color and to
 * find and disable the CommonFloatMove child. Update advances any fade and, while following is on,
 * moves toward the target each frame.
 */
using DG.Tweening;
using UnityEngine;

public class EnityBossMove : MonoBehaviour
{
    //Component
    public Animator animator;

    public SpriteRenderer spriteRenderer;

    //motion
    private bool isMoveBySelf;

    private Vector2 currentVelocity;
    private Vector2 moveTargetPos;
    private float moveSpeed;
    private bool isPlayAnimMove;

    //hide function
    private bool isAlphaChange;
    private float alphaChangeSpeed;
    private float targetAlpha = 1;
    private float currentAlpha = 1;
    protected bool isSpriteHide;
    private Color originColor;

    //flymmove
    private CommonFloatMove floatMove;

    //follow
    private bool isAutoFollowMove; //自動追蹤目標設定
    private float followSpeed; //自動追蹤速度
    private Transform followMoveTarget; //自動追蹤目標
    private Vector2 limitLT; //極限追蹤左上
    private Vector2 limitRT; //極限追蹤右下

    //Flip
    public bool isHasFlip;

    [Header("如果有翻轉碰撞也要")] public GameObject collFlip;

    public void Init(EnityInBattle enityInBattle = null)
    {
        if (spriteRenderer != null) originColor = spriteRenderer.color;
        floatMove = GetComponentInChildren<CommonFloatMove>();
        if (floatMove != null) floatMove.enabled = false;
    }

    // Update is called once per frame
    private void Update()
    {
        if (isAlphaChange)
        {
            // Alpha changes by alphaChangeSpeed per second, so a fade from 1 to 0 at speed 1 takes
            // about one second. It snaps to the target once within 0.01.
            currentAlpha = Mathf.MoveTowards(currentAlpha, targetAlpha, Time.deltaTime * alphaChangeSpeed);
            if (Mathf.Abs(currentAlpha - targetAlpha) < 0.01f)
            {
                currentAlpha = targetAlpha;
                isAlphaChange = false;
            }

            // The RGB comes from the color saved in Init, so a tint set with SetSpriteColor is
            // lost during a fade.
            spriteRenderer.color = new Color(originColor.r, originColor.g, originColor.b, currentAlpha);
        }

        if (isAutoFollowMove) AutoFollowMoveRefresh();
    }

    private void AutoFollowMoveRefresh()
    {
        //重新計算位置
        Vector2 targetPos = AngleTool.FilterCustomOutline(followMoveTarget.position, limitLT, limitRT);

        Vector2 dir = targetPos - ((Vector2)transform.position);
        dir = dir.normalized;

        FaceTo(followMoveTarget.position);
        
        // A normalized direction times followSpeed gives a constant speed in units per second.
        // followMoveTarget must be set while following is on.
        transform.position += (Vector3) dir * Time.deltaTime * followSpeed;
    }

    #region motion
    /// <summary>
    /// 自動跟隨目標
    /// </summary>
    /// <param name="b">開關</param>
    /// <param name="target">跟隨的目標</param>
    /// <param name="speed">速度</param>
    /// <param name="posLtX">限制串流範圍左上X</param>
    /// <param name="posLtY">限制串流範圍左上Y</param>
    /// <param name="posRtX">限制串流範圍右下X</param>
    /// <param name="posrtY">限制串流範圍右下Y</param>
    public void SwitchAutoFollowMove(bool b, Transform target = null, float speed = 1,
        float posLtX = -17.5f, float posLtY = -11, float posRtX = 17.5f, float posrtY = 11)
    {
        // The limits are always overwritten, even when following is switched off. The defaults
        // span -17.5 to 17.5 in x and -11 to 11 in y.
        limitLT = new Vector2(posLtX, posLtY);
        limitRT = new Vector2(posRtX, posrtY);
        isAutoFollowMove = b;
        followMoveTarget = target;
        followSpeed = speed;
    }

    /// <summary>
    /// 移動到目的地
    /// </summary>
    /// <param name="targetPos">目的位置</param>
    /// <param name="costTime">移動總時間</param>
    /// <param name="animPlaySpeed">動畫播放速度</param>
    /// <param name="noAction">不要改動動作</param>
    /// <param name="ease">移動曲線</param>
    public void MoveTo(Vector2 targetPos, float costTime, Ease ease = Ease.OutQuad, float animPlaySpeed = 1,
        bool noAction = false)
    {
        moveTargetPos = targetPos;
        // The move animation is triggered only when there is an animator and noAction is false.
        // isPlayAnimMove then makes MoveEnd return to the stay animation.
        if (animator != null && !noAction)
        {
            isPlayAnimMove = true;
            animator.SetTrigger(MyHash.t_onMove);
        }

        isMoveBySelf = false;
        moveSpeed = costTime;

        // Assigning onComplete makes MoveEnd run when this tween finishes.
        transform.DOMove(targetPos, costTime).SetEase(ease).onComplete = MoveEnd;

        // Playback stays at animPlaySpeed until MoveEnd resets it to 1.
        if (animator != null) animator.speed = animPlaySpeed;
    }

    public void MoveEnd()
    {
        if (animator != null) animator.speed = 1;
        isMoveBySelf = false;
        if (isPlayAnimMove)
        {
            isPlayAnimMove = false;
            CancelAction();
        }
    }

    public void CancelAction()
    {
        Debug.Log("被強制恢復了!!!!");
        if (animator != null) animator.SetTrigger(MyHash.t_stay);
    }
    #endregion

    #region hide
    public void Hide(float alpahChangeSpeed = 1)
    {
        if (spriteRenderer == null) return;
        // A second Hide or HideValue is ignored until Show clears isSpriteHide.
        if (isSpriteHide) return;
        isSpriteHide = true;
        this.alphaChangeSpeed = alpahChangeSpeed;
        currentAlpha = spriteRenderer.color.a;
        targetAlpha = 0;
        isAlphaChange = true;
    }

    public void HideValue(float targetAlpha, float alpahChangeSpeed = 1)
    {
        if (spriteRenderer == null) return;
        if (isSpriteHide) return;
        // Even a partial fade sets isSpriteHide, which also blocks SetSpriteColor until Show is
        // called.
        isSpriteHide = true;
        this.alphaChangeSpeed = alpahChangeSpeed;
        currentAlpha = spriteRenderer.color.a;
        this.targetAlpha = targetAlpha;
        isAlphaChange = true;
    }

    public void Show(float alpahChangeSpeed = 1)
    {
        if (spriteRenderer == null) return;
        isSpriteHide = false;
        this.alphaChangeSpeed = alpahChangeSpeed;
        // The fade starts from the current alpha, so Show can reverse a fade partway through.
        currentAlpha = spriteRenderer.color.a;
        Debug.Log(string.Format("從{0}開始隱形", currentAlpha));
        targetAlpha = 1;
        isAlphaChange = true;
    }

    public void SetSpriteColor(Color c)
    {
        if (spriteRenderer == null) return;
        if (isSpriteHide) return;
        spriteRenderer.color = c;
    }

    public void ResetSpriteColor()
    {
        // Restores the Init color, including its alpha, whatever the hide state. An active fade
        // overwrites it on the next frame.
        spriteRenderer.color = originColor;
    }
    #endregion

    #region Other
    public void FlyPerformer(bool b)
    {
        // ResetPos runs before the float motion is disabled. floatMove is the child found in Init.
        if (!b) floatMove.ResetPos();
        floatMove.enabled = b;
    }

    #endregion

    public void FaceTo(Vector2 pos, bool isReverse = false)
    {
        bool b = true;
        // A target strictly to the right leaves the sprite unflipped; a target at the same x or to
        // the left flips it. isReverse inverts the result.
        if (pos.x > transform.position.x)
            b = false;
        else
            b = true;
        if (isReverse) b = !b;
        Flip(b);
    }

    public void Flip(bool isFlip)
    {
        if (isFlip)
        {
            spriteRenderer.flipX = true;

            // collFlip is mirrored through its x scale so its colliders follow the sprite.
            if (collFlip)
                collFlip.transform.localScale = new Vector3(-1, 1, 1);
        }
        else
        {
            spriteRenderer.flipX = false;

            if (collFlip)
                collFlip.transform.localScale = new Vector3(1, 1, 1);
        }

        isHasFlip = isFlip;
    }
}
