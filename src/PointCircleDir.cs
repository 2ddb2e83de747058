/*
 * Rotates an axis transform to a given angle or direction every frame and briefly fades in a white
 * sprite as a hint. ShowTip(true) targets alpha 0.8 for showTime seconds of unscaled time, after
 * which the target drops back to 0. Update eases alpha toward the target with SmoothDamp and snaps
 * to it once within 0.025.
 */
using UnityEngine;

public class PointCircleDir : MonoBehaviour
{
    public Transform axis;
    public SpriteRenderer spriteRenderer;
    float angle;
    const float showTime = 0.6f;
    float showCount;
    bool isShow = false;
    public void Start()
    {
        spriteRenderer.color = new Color(1, 1, 1, 0);
    }
    void Update()
    {
        axis.localRotation = Quaternion.Euler(0, 0, angle);
        if (isShow)
        {
            if (showCount < 0)
            {
                isShow = false;
                targetAlpha = 0;
                showCount = 0;
            }
            else
            {
                showCount -= Time.unscaledDeltaTime;
            }
        }

        if (alpha != targetAlpha)
        {
            alpha = Mathf.SmoothDamp(alpha, targetAlpha, ref currentValue, 0.1f);
            if (Mathf.Abs(alpha - targetAlpha) < 0.025f)
            {
                alpha = targetAlpha;
            }

            spriteRenderer.color = new Color(1, 1, 1, alpha);
        }
    }

    public void InputByDir(Vector2 dir)
    {
        dir = dir.normalized;
        // The normalised direction is converted to a Z angle through AngleTool and applied on the
        // next Update.
        angle = AngleTool.dir2DtoAngleZ(dir);
    }

    public void InputByAngle(float angle)
    {
        this.angle = angle;
    }

    public void ShowTip(bool b)
    {
        if (b)
        {
            isShow = true;
            showCount = showTime;
            targetAlpha = 0.8f;
        }
    }

    // 淡入淡出
    float alpha;
    float targetAlpha;
    float currentValue;
}
