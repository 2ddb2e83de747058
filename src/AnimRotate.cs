/*
 * Rotates this transform around the Z axis in two ways that share currentAngle: continuous
 * spinning at rotateValue degrees per second, toggled by SwitchAutoRotate, and a one-off turn
 * started by TriggerRotate. The one-off turn tweens angleValue from 0 to 1 with DOTween, and
 * Update lerps between the stored start and target angles. RotateComplete then snaps to the target
 * and runs the caller's callback.
 */
using System;
using DG.Tweening;
using Sirenix.OdinInspector;
using UnityEngine;

public class AnimRotate : MonoBehaviour
{

    float rotateValue = 10;
    float angle, targetAngle, currentAngle, oriAngle;
    float angleValue;
    bool isClockwise;
    bool isRotatingOnce; 
    float count;

    Action completeEvent;
    bool isAuto;
    void Start()
    {
        // Sets up DOTween with room for 200 tweens and 10 sequences before any TriggerRotate tween
        // is created.
        DOTween.Init(true, true, LogBehaviour.Verbose).SetCapacity(200, 10);
    }

    void Update()
    {
        if (isAuto)
        {
            // Accumulates degrees, so a rotateValue of 10 turns the object 10 degrees per second
            // regardless of frame rate.
            currentAngle += Time.deltaTime * rotateValue;
            transform.rotation = Quaternion.Euler(0, 0, currentAngle);
        }

        // While a one-off turn runs, this overwrites the angle set by auto-rotation in the same
        // frame. Example: oriAngle 30, targetAngle 120, angleValue 0.5 gives 75.
        if (isRotatingOnce)
        {
            angle = Mathf.Lerp(oriAngle, targetAngle, angleValue);
            currentAngle = angle;
            transform.rotation = Quaternion.Euler(0, 0, currentAngle);
        }
    }

    public void SwitchAutoRotate(bool b, float rotateValue = 10)
    {
        this.rotateValue = rotateValue;
        isAuto = b;
    }

    /// <summary>
    /// 以旋轉多少角度
    /// </summary>
    /// <param name="addAngle"> 旋轉多少角度</param>
    /// <param name="spendTime">花幾秒</param>
    /// <param name="completeEvent">旋轉完成時的事件</param>
    public void TriggerRotate(float addAngle, float spendTime, Action completeEvent = null , bool isClockwise = true)
    {
        // Only one one-off turn can run at a time; a second call during it is logged and ignored.
        if (isRotatingOnce)
        {
            Debug.LogError("此物件還在旋轉");
            return;
        }
        this.completeEvent = completeEvent;

        isRotatingOnce = true;
        angleValue = 0;
        oriAngle = currentAngle;
        targetAngle = currentAngle + addAngle;
        this.isClockwise = isClockwise;

        DOTween.Kill(angleValue);

        DOTween.To(() => angleValue, x => angleValue = x, 1, spendTime).OnComplete(RotateComplete);
    }

    void RotateComplete()
    {
        isRotatingOnce = false;
        // Snaps to the exact target so the next turn starts from it, not from the last lerped
        // value.
        currentAngle = targetAngle;
        completeEvent?.Invoke();
    }

    public static float Lerp(float a, float b, float t)
    {
        t = Mathf.Clamp01(t);
        // t is clamped first, so a=0, b=10, t=1.5 returns 10.
        return a + (b - a) * t;
    }

}
