/*
 * Scrolls a content RectTransform vertically by writing its anchoredPosition.y each frame. The
 * position either follows the value set by the step methods or, in fade mode, eases toward
 * targetValue with SmoothDamp. Open resets the content to 0 and flags the next Update to clear the
 * scroll state.
 */
using UnityEngine;
using UnityEngine.UI;


public class UICommonScrollBar : MonoBehaviour
{
    [Header("內容")]
    public RectTransform controllRectTransform;//內容
    [Header("內容的上一層")]
    public ScrollRect scrollRect;//內容的上一層
    [Header("Scrollbar")]
    public Scrollbar scrollbar;

    [Header("卷軸每次上下速度")]
    public float speedRate = 400;

    float targetValue;
    float value;
    float preHeight;
    bool isWhenOpen;

    [Header("漸變移動")]
    public bool isFadeMove;
    float velocity;
    float smoothTime = 0.1f;



    public void Update()
    {
        if (isFadeMove)
        {
            value = Mathf.SmoothDamp(value, targetValue, ref velocity, smoothTime);
        }
        else
        {
            // Without fading, value follows the current position, so movement made elsewhere is
            // kept.
            value = controllRectTransform.anchoredPosition.y;
        }

        if (preHeight != controllRectTransform.sizeDelta.y)
        {
            preHeight = controllRectTransform.sizeDelta.y;
            controllRectTransform.anchoredPosition = new Vector2(0, controllRectTransform.sizeDelta.y / 2);
        }

        // The first Update after Open zeroes value, target and velocity so that no earlier fade
        // carries over.
        if (isWhenOpen)
        {
            //進入後的第一楨
            isWhenOpen = false;
            value = 0;
            targetValue = 0;
            velocity = 0;
            controllRectTransform.anchoredPosition = new Vector2(0, value);
        }
        else
        {
            //之後正常運作
            controllRectTransform.anchoredPosition = new Vector2(0, value);
        }
    }

    public void BarDownDelta()
    {
        // Frame-time based step for held input: at speedRate 400 and 0.02 s per frame, this moves
        // 8 units.
        value += speedRate * Time.deltaTime;
        // targetValue follows value so that fade mode does not pull the content back.
        targetValue = value;
        controllRectTransform.anchoredPosition = new Vector2(0, value);
    }

    public void BarUpDelta()
    {
        value -= speedRate * Time.deltaTime;
        targetValue = value;
        controllRectTransform.anchoredPosition = new Vector2(0, value);
    }

    public void BarDownLadder()
    {
        value += speedRate;
        targetValue = value;
        controllRectTransform.anchoredPosition = new Vector2(0, value);

    }

    public void BarUpLadder()
    {
        value -= speedRate;
        targetValue = value;
        controllRectTransform.anchoredPosition = new Vector2(0, value);
    }

    public void BarFadeToDownLadder()
    {
        // Only the target moves; Update eases value toward it when isFadeMove is set.
        targetValue = value + speedRate;
    }
    public void BarFadeToUpLadder()
    {
        targetValue = value - speedRate;
    }

    public void BarResetLadder()
    {
        // value is left unchanged, so in fade mode Update eases from it toward 0.
        targetValue = 0;
        controllRectTransform.anchoredPosition = new Vector2(0, 0);
    }

    public void Open()
    {
        gameObject.SetActive(true);

        controllRectTransform.anchoredPosition = new Vector2(0, 0);

        isWhenOpen = true;
    }
    public void Close()
    {
        gameObject.SetActive(false);
    }
}
