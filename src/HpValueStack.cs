/*
 * Sizes a health bar whose total width grows with maximum HP and whose fill shrinks with the
 * current fraction. When the value reaches zero, the white frame is swapped for the black one.
 */
using InControl;
using UnityEngine;
using UnityEngine.UI;
using Sirenix.OdinInspector;
using DG.Tweening;

//血蛋用的血條
public class HpValueStack : MonoBehaviour
{

    const float widthSet = 62f;
    const float heightSet = 14f;
    const float matchHp = 20f;

    public RectTransform[] rects;
    public RectTransform valueRect;

    public Image blackFrame;
    public Image whiteFrame;


    public float stackHpMax;
    float supportValue;

    //for梯形計算
    const float conerLen = 14.88f;
    float currentStackMaxValue = 0f;

    float TrapezoidalConvet(float scale)
    {
        // Corner correction. It is zero at a scale of 1 and grows negative as the scale rises; at
        // scale 2 it is −14.88.
        return conerLen - scale * conerLen;
    }

    public void Init(float hpSet)
    {
        this.stackHpMax = hpSet;

        // 62 units per 20 HP plus the corner correction. For 40 HP: 62×2 − 14.88 = 109.12. For 20
        // HP: exactly 62.
        currentStackMaxValue = widthSet * (hpSet / matchHp) + TrapezoidalConvet(hpSet / matchHp);

        var w = currentStackMaxValue;

        
        foreach (var item in rects)
        {
            item.sizeDelta = new Vector2(w, heightSet);
        }

        // Offset by half its width along x.
        valueRect.anchoredPosition = new Vector2(w/2, 0f);
        valueRect.sizeDelta = new Vector2(w, heightSet);
    }



    public void Refresh(float scale)
    {

        // scale is the fraction of the full width; 0.5 gives half of currentStackMaxValue. Init
        // must run first to set that width.
        valueRect.sizeDelta = new Vector2(currentStackMaxValue * scale, heightSet);
        // Any scale of zero or less shows the black frame instead of the white one.
        if (scale > 0f)
        {
            whiteFrame.enabled = true;
            blackFrame.enabled = false;
        }
        else
        {
            whiteFrame.enabled = false;
            blackFrame.enabled = true;
        }
    }
}
