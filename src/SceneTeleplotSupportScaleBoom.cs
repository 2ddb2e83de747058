/*
 * Runs a repeating grow-and-shrink attack. After firstDelay the linked SceneTeleplot flashes white
 * as a warning, then the object scales up to endScale, holds, and scales back. Invoke drives the
 * warning and grow steps, and a coroutine drives the hold, shrink and restart. One cycle takes
 * tipToAttackTime + costTimeToBig + coldTimeWhenBig + readyToAttackDelay; for example 0.5 + 1 + 2
 * + 1 = 4.5 s.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using DG.Tweening;

public class SceneTeleplotSupportScaleBoom : MonoBehaviour
{
    public SceneTeleplot sceneTeleplot;

    private Vector3 originScale;

    [Header("位移的終點位置")]
    public Vector3 endScale;
    [Header("起始的延遲時間")]
    public float firstDelay;
    [Header("復活後多少時間後攻擊")]
    public float readyToAttackDelay;
    [Header("花多久時間變大方塊")]
    public float costTimeToBig;
    [Header("花多久時間變小方塊")]
    public float costTimeToSmall;
    [Header("維持巨大方塊的時間")]
    public float coldTimeWhenBig;
    [Header("閃白到攻擊的時間")]
    public float tipToAttackTime;

    private bool hasInit;

    private void OnEnable()
    {
        if (!hasInit)
        {
            // The resting scale is captured only on the first enable. DOKill in OnDisable stops a
            // tween wherever it is, so a later capture could record an enlarged scale.
            originScale = transform.localScale;
            hasInit = true;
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
        sceneTeleplot.FlashWhite(tipToAttackTime, 0.25f);
        Invoke("Action", tipToAttackTime);
    }

    private void Action()
    {
        transform.DOScale(endScale, costTimeToBig).SetEase(Ease.InOutBack).onComplete = ActionEnd;
    }

    private void ActionEnd()
    {
        StartCoroutine(IReBorn());
    }

    IEnumerator IReBorn()
    {
        yield return new WaitForSeconds(coldTimeWhenBig);
        // The shrink tween is not awaited. readyToAttackDelay counts from the start of the shrink,
        // so a value below costTimeToSmall starts the next warning before the object is back at
        // originScale.
        transform.DOScale(originScale, costTimeToSmall).SetEase(Ease.Linear);
        yield return new WaitForSeconds(readyToAttackDelay);
        Born();
    }
}
