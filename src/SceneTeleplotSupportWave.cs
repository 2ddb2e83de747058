using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using DG.Tweening;
/// <summary>
/// Loops a dash attack. The object returns to its home position, the SceneTeleplot plays its born
/// step, then the object tweens by the offset endPos, the dash-kill step runs, and after coldTime
/// the cycle restarts. Invoke drives the wait before the dash, and a coroutine drives the cooldown.
/// One cycle lasts readyToAttackDelay + costTime + coldTime.
/// </summary>
public class SceneTeleplotSupportWave : MonoBehaviour
{
    public SceneTeleplot sceneTeleplot;

    [Header("移動速度(如果耗時為0)")]
    public float moveSpeed = 1;
    private Vector2 originPos;

    [Header("位移的終點位置")]
    public Vector2 endPos;
    [Header("起始的延遲時間")]
    public float firstDelay;
    [Header("復活後多少時間後攻擊")]
    public float readyToAttackDelay;
    [Header("移動所耗費時間")]
    public float costTime;
    [Header("死亡後多久復活")]
    public float coldTime;
    public Ease easeMode = Ease.Linear;

    private bool hasInit;

    private void OnEnable()
    {
        if (!hasInit)
        {
            originPos = transform.position;
            hasInit = true;
            // A costTime of zero is replaced once with distance divided by speed. For example,
            // endPos (6, 8) at moveSpeed 2 gives 10 / 2 = 5 s. The result is written back to the
            // field, so later enables keep it. moveSpeed must be nonzero for this to hold.
            if (costTime == 0)
            {
                costTime = Vector2.Distance(Vector2.zero, endPos) / moveSpeed;              
            }
        }
        Invoke("Born", firstDelay);
    }

    private void OnDisable()
    {
        CancelInvoke();
        transform.DOKill();
    }
    private void Born()
    {
        // Each cycle snaps back to the captured home position first, so the dash always starts
        // from the same place.
        transform.position = originPos;
        sceneTeleplot.GoToBorn();
        Invoke("Action", readyToAttackDelay);

    }

    private void Action()
    {
        // endPos is an offset added to the home position, not an absolute target.
        transform.DOMove(originPos + endPos, costTime).SetEase(easeMode).onComplete = ActionEnd;
    }

    private void ActionEnd()
    {
        sceneTeleplot.DashKillCustom();
        StartCoroutine(IReBorn());
    }

    IEnumerator IReBorn()
    {
        yield return new WaitForSeconds(coldTime);
        Born();
    }
}
