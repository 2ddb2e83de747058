/*
 * Jitters a RectTransform's anchored position around the origin with a strength that fades over
 * time. Every trigger method sets a starting power and a per-second decay rate, then picks a first
 * random target. Update eases toward that target with SmoothDamp and picks a new random target
 * within ±power on each axis once it is within 0.02 units. When power reaches zero it stops and
 * snaps back to zero.
 */
using UnityEngine;

public class UIShake : MonoBehaviour
{
    private RectTransform rectTransform;
    private Vector2 targetPos;
    private float power;
    private float shakeTime = 1f;
    private float shakeCount;
    private bool isStopShake;
    private float powerSlow;
    // Start is called before the first frame update
    private void Start()
    {
        rectTransform = GetComponent<RectTransform>();
    }

    // Update is called once per frame
    private void Update()
    {
        if (isStopShake)
            return;
        shakeCount += Time.deltaTime;
        // Power falls linearly in scaled time, so a shake lasts power / powerSlow seconds.
        // TriggerShake's 25 / 50 gives 0.5 s, and TriggerShakeMini's 2.5 / 10 gives 0.25 s.
        power -= Time.deltaTime * powerSlow;
        // The easing step uses unscaled delta time, so movement toward the target ignores
        // Time.timeScale, unlike the decay above.
        rectTransform.anchoredPosition = Vector2.SmoothDamp(rectTransform.anchoredPosition, targetPos, ref velocity, smoothTime, float.PositiveInfinity, Time.unscaledDeltaTime);
        if (Vector2.Distance(rectTransform.anchoredPosition, targetPos) < 0.02f)
        {
            // The random range is taken from the current, already decayed power, so later targets
            // sit closer to the origin.
            targetPos = new Vector2(Random.Range(-power, power), Random.Range(-power, power));
        }
        // The rest position is always Vector2.zero, not whatever anchored position the element had
        // before the shake began.
        if (power <= 0)
        {
            isStopShake = true;
            rectTransform.anchoredPosition = Vector2.zero;
        }
    }
    /// <summary>
    /// At 0.01 s the SmoothDamp lag is tiny, so each hop to a new target is close to instant.
    /// </summary>
    float smoothTime = 0.01f;
    private Vector2 velocity = Vector3.zero;

    /// <summary>
    /// Every trigger restarts from full strength, even while a shake is running. The variants
    /// differ only in power and powerSlow.
    /// </summary>
    public void TriggerShake()
    {
        isStopShake = false;
        power = 25;
        powerSlow = 50;
        shakeCount = 0;
        smoothTime = 0.01f;
        targetPos = new Vector2(Random.Range(-power, power), Random.Range(-power, power));
    }

    public void TriggerShake02()
    {
        isStopShake = false;
        power = 15;
        powerSlow = 35;
        shakeCount = 0;
        smoothTime = 0.01f;
        targetPos = new Vector2(Random.Range(-power, power), Random.Range(-power, power));
    }

    public void TriggerShake03()
    {
        isStopShake = false;
        power = 7.5f;
        powerSlow = 17.5f;
        shakeCount = 0;
        smoothTime = 0.01f;
        targetPos = new Vector2(Random.Range(-power, power), Random.Range(-power, power));
    }
    public void TriggerShakeSmall()
    {
        isStopShake = false;
        power = 5;
        powerSlow = 17.5f;
        shakeCount = 0;
        smoothTime = 0.01f;
        targetPos = new Vector2(Random.Range(-power, power), Random.Range(-power, power));
    }

    public void TriggerShakeMini()
    {
        isStopShake = false;
        power = 2.5f;
        powerSlow = 10;
        shakeCount = 0;
        smoothTime = 0.01f;
        targetPos = new Vector2(Random.Range(-power, power), Random.Range(-power, power));
    }

    public void UIShakeWhenDelete()
    {
        isStopShake = false;
        power = 7.5f;
        powerSlow = 35;
        shakeCount = 0;
        smoothTime = 0.01f;
        targetPos = new Vector2(Random.Range(-power, power), Random.Range(-power, power));
    }

    public void UIShakeWhenDeleteShoot()
    {
        isStopShake = false;
        power = 20;
        powerSlow = 20;
        shakeCount = 0;
        smoothTime = 0.01f;
        targetPos = new Vector2(Random.Range(-power, power), Random.Range(-power, power));
    }

    public void UIShakeWhenDeleteBlock()
    {
        isStopShake = false;
        power = 10;
        powerSlow = 20;
        shakeCount = 0;
        smoothTime = 0.01f;
        targetPos = new Vector2(Random.Range(-power, power), Random.Range(-power, power));
    }
}
