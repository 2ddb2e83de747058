/*
 * Moves an object back and forth between its starting local position and endPos with tweens,
 * pausing sleepTime at each end. Each enable snaps the object back to the start and schedules the
 * first leg after firstDelay. Each finished tween flips the direction and schedules the next leg.
 * Disabling cancels the pending call and any running tweens, so the cycle can restart cleanly.
 */
using UnityEngine;
using DG.Tweening;

public class CommonPinponMove : MonoBehaviour
{

    bool hasInit;
    Vector2 originPos;

    [Header("位移的終點位置")]
    public Vector2 endPos;

    bool isPinponBack;

    public float firstDelay;

    [Header("移動速度(如果耗時為0)")]

    public float moveSpeed = 1;

    public Ease easeMode = Ease.Linear;

    RectTransform rectTransform;

    [Header("移動耗時")]
    public float costTime;//動畫帶過去使用的時間
    [Header("到達目的地後的冷卻時間")]
    public float sleepTime;//停放時間

    private void OnEnable()
    {
        // The start position and the computed duration are captured only on the first enable.
        if (!hasInit)
        {
            originPos = transform.localPosition;
            hasInit = true;

            if (costTime == 0)
            {
                // Travel time comes from the length of endPos measured from zero, e.g. endPos
                // (300, 400) at moveSpeed 100 gives 5 seconds per leg.
                costTime = Vector2.Distance(Vector2.zero, endPos) / moveSpeed;
            }
        }
   
        Debug.Log("我要Enable!:" + name);
        transform.localPosition = originPos;
        isPinponBack = false;
        Invoke("Move", firstDelay);
    }
    void OnDisable()
    {
        CancelInvoke();
        transform.DOKill();
    }

    void Move()
    {
        if (!isPinponBack)
        {
            transform.DOLocalMove(endPos, costTime).SetEase(easeMode).onComplete = EndMove;
        }
        else
        {
            transform.DOLocalMove(originPos, costTime).SetEase(easeMode).onComplete = EndMove;
        }

    }

    void EndMove()
    {
        isPinponBack = !isPinponBack;
        Invoke("Move", sleepTime);
    }
}
