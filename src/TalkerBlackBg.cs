/*
 * Fades a background in and out through its CanvasGroup alpha. Show and Hide set a target of 1 or
 * 0, and Update eases the alpha toward that target with SmoothDamp, using a 0.3 s smooth time and
 * starting hidden.
 */
using UnityEngine;
using UnityEngine.UI;

public class TalkerBlackBg : MonoBehaviour
{
    Image image;
    CanvasGroup canvasGroup;

    float smoothTime = 0.3f;
    float targetValue;
    float currentValue;
    float velocity;

    public void Start()
    {
        image = GetComponent<Image>();
        canvasGroup = GetComponent<CanvasGroup>();
        currentValue = 0;
        Hide();
    }

    // Update is called once per frame
    void Update()
    {
        currentValue = Mathf.SmoothDamp(currentValue, targetValue, ref velocity, smoothTime);

        canvasGroup.alpha = currentValue;
    }

    public void Show()
    {
        targetValue = 1;
    }
    public void Hide()
    {
        targetValue = 0;
    }
}
