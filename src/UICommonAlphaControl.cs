/*
 * Fades a CanvasGroup's alpha toward 1 or 0 with SmoothDamp. PlayShow and PlayHide set the target,
 * while SetAlpha jumps straight to a value and stops any fade.
 */
using UnityEngine;

public class UICommonAlphaControl : MonoBehaviour
{
    [SerializeField]
    CanvasGroup canvasGroup;

    float smoothTime = 0.3f;

    bool isPlay;
    float velocity;
    float target;

    private void Update()
    {
        if (isPlay)
        {
            // Unscaled time keeps fades running while Time.timeScale is 0.
            canvasGroup.alpha = Mathf.SmoothDamp(canvasGroup.alpha, target, ref velocity, smoothTime, Mathf.Infinity, Time.unscaledDeltaTime);
            // SmoothDamp only approaches its target, so once within 0.01 the alpha is snapped to
            // it and the fade ends.
            if (Mathf.Abs(canvasGroup.alpha - target) < 0.01f)
            {
                isPlay = false;
                canvasGroup.alpha = target;
            }
        }
    }

    public void SetAlpha(float value)
    {
        canvasGroup.alpha = value;
        isPlay = false;
    }

    public void PlayShow(float smoothTime = 0.3f)
    {
        target = 1;
        isPlay = true;
        this.smoothTime = smoothTime;
    }

    public void PlayHide(float smoothTime = 0.3f)
    {
        target = 0;
        isPlay = true;
        this.smoothTime = smoothTime;
    }

}
