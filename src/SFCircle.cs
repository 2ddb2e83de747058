using TMPro;
using UnityEngine;

/// <summary>
/// The aim circle shown around the boss during the break state. Its arc and number count down the
/// remaining break time, and it changes colour when the player can finish the boss with one dash.
/// </summary>
public class SFCircle : MonoBehaviour
{
    [Header("圓圈")]
    public LineRenderer lineRenderer;
    [Header("剩餘秒數")]
    public TextMeshPro countDownText;
    [Header("瞄準中才顯示的物件")]
    public GameObject aimObject;
    [Header("一般顏色")]
    public Color normalColor = Color.white;
    [Header("瞄準時顏色")]
    public Color aimColor = Color.red;
    [Header("圓的半徑")]
    public float radius = 1f;
    [Header("圓的分段數")]
    public int segments = 60;
    [Header("倒數的總秒數(BossBase的破壞時間)")]
    public float countDownTime = 30f;

    private bool isAim;
    private int preShowSecond = -1;

    public void SwitchAim(bool b)
    {
        // BossBase calls this every frame, so only a change is applied.
        if (isAim == b)
        {
            return;
        }
        isAim = b;
        if (aimObject != null)
        {
            aimObject.SetActive(b);
        }
        if (lineRenderer != null)
        {
            Color color = b ? aimColor : normalColor;
            lineRenderer.startColor = color;
            lineRenderer.endColor = color;
        }
    }

    /// <summary>
    /// The arc keeps the share of the circle that matches the time left: 15 of 30 seconds draws
    /// half a circle. The number shows whole seconds rounded up.
    /// </summary>
    public void RefreshCountDown(float secondsLeft)
    {
        float ratio = Mathf.Clamp01(secondsLeft / countDownTime);

        if (lineRenderer != null)
        {
            int pointCount = Mathf.CeilToInt(segments * ratio) + 1;
            lineRenderer.useWorldSpace = false;
            lineRenderer.positionCount = pointCount;
            for (int i = 0; i < pointCount; i++)
            {
                // 從正上方開始順時針
                float angle = Mathf.Min(i * 360f / segments, 360f * ratio) * Mathf.Deg2Rad;
                lineRenderer.SetPosition(i, new Vector3(Mathf.Sin(angle) * radius, Mathf.Cos(angle) * radius, 0));
            }
        }

        int showSecond = Mathf.CeilToInt(Mathf.Max(0, secondsLeft));
        if (countDownText != null && showSecond != preShowSecond)
        {
            preShowSecond = showSecond;
            countDownText.text = showSecond.ToString();
        }
    }
}
