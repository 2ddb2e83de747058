/*
 * Draws a boss health bar. ReSize lays out the background, fill and outline for a given width, and
 * SetValue fixes the HP range this bar covers. Refresh scales the fill horizontally by the HP
 * share within that range, and RefreshColor turns the outline grey once HP falls to the range
 * floor. SetValue must run before Refresh or RefreshColor.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;
/// <summary>
/// Boss血條，會調整自己的大小，以適應Boss的HP容量
/// </summary>
public class UIHpGroove : MonoBehaviour
{
    [SerializeField] Image value;
    [SerializeField] Image bg;
    [SerializeField] Image outline;
    
    Color bossHPOrangeColor = new Color(1, 0.627f, 0);
    Color bossHPBlackColor = new Color(0.5f, 0.5f, 0.5f);
    float minValue;
    float maxValue;

    public void ReSize(float width)
    {

        bg.rectTransform.sizeDelta = new Vector3(width, bg.rectTransform.sizeDelta.y, 1);

        // The fill is inset by 4 units on each side. A width of 200 gives a fill of 192, offset
        // left by half its own width (96).
        float fillWidth = width - (4 * 2);
        value.rectTransform.sizeDelta = new Vector3(fillWidth, bg.rectTransform.sizeDelta.y, 1);
        value.rectTransform.anchoredPosition = new Vector2(-fillWidth * 0.5f, value.rectTransform.anchoredPosition.y);

        outline.rectTransform.sizeDelta = new Vector3(width,bg.rectTransform.sizeDelta.y,1);

    }



    public Vector2 GetLeftPos()
    {
        return bg.rectTransform.anchoredPosition;
    }


    public void SetValue(float minS, float maxS) {
        minValue = minS;
        maxValue = maxS;
    }

    public void Refresh(float bossHp) {
        float t2 = bossHp - minValue;
        float t1 = maxValue - minValue;
        // The HP share is clamped to 0..1. For example, min 100, max 200 and HP 150 give 0.5, and
        // HP 80 gives 0. This expects SetValue to have set maxS above minS.
        float t = Mathf.Clamp(t2 / t1, 0, 1);
        value.rectTransform.localScale = new Vector2(t, value.rectTransform.localScale.y);
    }

    public void RefreshColor(float bossHp)
    {
        // Grey once HP is at or below this bar's minimum, meaning this segment is emptied; orange
        // otherwise.
        if (bossHp - minValue <= 0)
        {
            outline.color = bossHPBlackColor;
        }
        else
        {
            outline.color = bossHPOrangeColor;

        }
    }
}
