using UnityEngine;

/// <summary>
/// The boss's heart. Its two masks show the locked hp (SetMaskValue) and the live hp that
/// regenerates up to it (SetMaskVirtualValue), both as 0..1 of the current hp segment.
/// </summary>
public class Heart : MonoBehaviour
{
    [Header("護盾")]
    public GameObject shield;
    [Header("血量回復中的提示")]
    public GameObject downTip;
    [Header("正式血量遮罩")]
    public SpriteRenderer mask;
    [Header("虛擬血量遮罩")]
    public SpriteRenderer maskVirtual;

    private bool isShieldShow;
    private Material maskMat;
    private Material maskVirtualMat;

    /// <summary>
    /// 護盾是否顯示中
    /// </summary>
    public bool isActive()
    {
        return isShieldShow;
    }

    public void ShowShield(bool b)
    {
        isShieldShow = b;
        if (shield != null)
        {
            shield.SetActive(b);
        }
    }

    /// <summary>
    /// 血量回復中提示(BossBase每幀呼叫，只有狀態改變時才切換)
    /// </summary>
    public void ShowDownTip(bool b)
    {
        if (downTip != null && downTip.activeSelf != b)
        {
            downTip.SetActive(b);
        }
    }

    /// <summary>
    /// 正式血量: 1 is a full segment. The mask's cutoff is the missing part, as the break
    /// countdown's _Cutoff grows while it empties.
    /// </summary>
    public void SetMaskValue(float value)
    {
        if (mask == null)
        {
            return;
        }
        if (maskMat == null)
        {
            maskMat = mask.material;
        }
        maskMat.SetFloat("_Cutoff", 1 - Mathf.Clamp01(value));
    }

    /// <summary>
    /// 虛擬血量(會不斷變化)
    /// </summary>
    public void SetMaskVirtualValue(float value)
    {
        if (maskVirtual == null)
        {
            return;
        }
        if (maskVirtualMat == null)
        {
            maskVirtualMat = maskVirtual.material;
        }
        maskVirtualMat.SetFloat("_Cutoff", 1 - Mathf.Clamp01(value));
    }
}
