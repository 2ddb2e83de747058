using UnityEngine;

/// <summary>
/// The border lines of the battle area or of a map zone. They rest at a base alpha and flash to a
/// hit alpha when the player collides with the edge, then fade back.
/// </summary>
public class OutsideLine : MonoBehaviour
{
    [Header("邊界線(沒指定則抓子物件)")]
    public LineRenderer[] lineRenderers;
    [Header("顯示/隱藏動畫(t_show / t_hide)")]
    public Animator animator;
    [Header("碰撞閃爍後回到原本透明度的速度(每秒)")]
    public float fadeSpeed = 2f;
    [Header("碰撞時的透明度")]
    public float collideAlpha = 1f;

    //線的顏色(Init時取自線本身)
    private Color lineColor = Color.white;
    //平常的透明度(Init時取自線本身)
    private float normalAlpha = 1f;
    //目前的透明度
    private float currentAlpha = 1f;
    private bool isInit;

    public void Init()
    {
        if (isInit)
        {
            return;
        }
        isInit = true;

        if (lineRenderers == null || lineRenderers.Length == 0)
        {
            lineRenderers = GetComponentsInChildren<LineRenderer>();
        }
        if (animator == null)
        {
            animator = GetComponent<Animator>();
        }
        // A line keeps the colour and alpha it has in the scene until SetColor changes them.
        if (lineRenderers.Length > 0)
        {
            lineColor = lineRenderers[0].startColor;
            normalAlpha = currentAlpha = lineColor.a;
        }
        RefreshColor();
    }

    /// <summary>
    /// normalAlpha is the resting alpha and collideAlpha the alpha a collision flashes to. For
    /// example (white, 0, 1) keeps the line hidden until it is hit.
    /// </summary>
    public void SetColor(Color color, float normalAlpha, float collideAlpha)
    {
        Init();
        lineColor = color;
        this.normalAlpha = normalAlpha;
        this.collideAlpha = collideAlpha;
        currentAlpha = normalAlpha;
        RefreshColor();
    }

    /// <summary>
    /// true shows the line at its resting alpha at once; false only activates it and leaves the
    /// entrance to an animation trigger such as t_show.
    /// </summary>
    public void Show(bool isImmediately)
    {
        Init();
        gameObject.SetActive(true);
        if (isImmediately)
        {
            currentAlpha = normalAlpha;
            RefreshColor();
        }
    }

    public void Hide()
    {
        gameObject.SetActive(false);
    }

    public void TriggerAnim(string triggerName)
    {
        Init();
        if (animator != null)
        {
            animator.SetTrigger(triggerName);
        }
    }

    /// <summary>
    /// 玩家撞到邊界時閃爍
    /// </summary>
    public void TriggerCollide()
    {
        Init();
        currentAlpha = collideAlpha;
        RefreshColor();
    }

    private void Update()
    {
        if (currentAlpha == normalAlpha)
        {
            return;
        }
        currentAlpha = Mathf.MoveTowards(currentAlpha, normalAlpha, fadeSpeed * Time.deltaTime);
        RefreshColor();
    }

    private void RefreshColor()
    {
        if (lineRenderers == null)
        {
            return;
        }
        Color color = new Color(lineColor.r, lineColor.g, lineColor.b, currentAlpha);
        foreach (var line in lineRenderers)
        {
            line.startColor = color;
            line.endColor = color;
        }
    }
}
