using UnityEngine;

/// <summary>
/// The aim circle shown around the boss during the break state. Its arc counts down the remaining
/// break time, and it changes colour when the player can finish the boss with one dash.
/// </summary>
public class SFCircle : MonoBehaviour
{
    [Header("圓圈")]
    public LineRenderer lineRenderer;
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

    public void SwitchAim(bool b)
    {
        // BossBase calls this every frame, so only a change is applied.
        if (isAim == b)
        {
            return;
        }
        isAim = b;
        if (lineRenderer != null)
        {
            Color color = b ? aimColor : normalColor;
            lineRenderer.startColor = color;
            lineRenderer.endColor = color;
        }
    }

    /// <summary>
    /// The arc keeps the share of the circle that matches the time left: 15 of 30 seconds draws
    /// half a circle.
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
    }
}
