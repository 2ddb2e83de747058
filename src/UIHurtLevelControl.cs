/*
 * Shows a low-health glow in two tiers of images. SetLevel first clears everything, then enables
 * tier one for level 1 or more, and also tier two plus the ShakeManager hurt effect for level 2 or
 * more. Each HurtEffectGroup stores the HP value and the tier's maximum when triggered and enables
 * its images; Hide disables them.
 */
using UnityEngine;
using UnityEngine.UI;


/// <summary>
/// 血量危急效果：在角色血量低於一定值時將發光，根據傷害的嚴重程度不同，發光的範圍也會有所不同。
/// </summary>
public class UIHurtLevelControl : MonoBehaviour
{

    [SerializeField]private Image[] imagesLv1;
    [SerializeField]private Image[] imagesLv2;

    HurtEffectGroup[] hurtEffectGroups;

    private void Start()
    {
        // The groups are built only here, so Clear and SetLevel must not run before Start.
        hurtEffectGroups = new HurtEffectGroup[2];
        hurtEffectGroups[0] = new HurtEffectGroup(imagesLv1);
        hurtEffectGroups[1] = new HurtEffectGroup(imagesLv2);

    }
    public void Clear()
    {
        // Triggering with 0, 1, 1 resets each group's stored range to 1..1 before hiding. Clear
        // therefore leaves both tiers off, flagged as stopped, and with the shake effect off.
        hurtEffectGroups[1].TriggerOn(0, 1, 1);
        hurtEffectGroups[0].TriggerOn(0, 1, 1);
        hurtEffectGroups[1].Hide();
        hurtEffectGroups[0].Hide();
        ShakeManager.m.HurtEffect(false);
    }
    /// <summary>
    /// valueMax needs index 0 for tier one, and index 1 as well when inputLevel is 2 or more.
    /// </summary>
    public void SetLevel(int inputLevel,float currentHp,float [] valueMax)
    {
        Clear();
        if (inputLevel >= 1)
        {
            hurtEffectGroups[0].TriggerOn(inputLevel, currentHp, valueMax[0]);
 
        }

        if (inputLevel >= 2)
        {
            hurtEffectGroups[1].TriggerOn(inputLevel, currentHp, valueMax[1]);
            ShakeManager.m.HurtEffect(true);
        }
    }
}


public class HurtEffectGroup
{
    Image[] images;
    float alpha;
    float valueMin;
    float valueMax;
    float valueSum;
    float recoverToFullLimit;
    bool isStopUpdate;

    public HurtEffectGroup(Image[] images)
    {
        this.images = images;
    }

    public void TriggerOn(int inputLevel,float currentValue,float valueMax)
    {
        this.valueMax = valueMax;
        valueMin = currentValue;
        // The distance from the current value up to the maximum. For example, max 30 and current
        // 10 give 20.
        valueSum = valueMax - valueMin;
        isStopUpdate = false;
        foreach (var item in images)
        {
            item.enabled = true;
        }
    }

    public void Hide()
    {
        foreach (var item in images)
        {
            item.enabled = false;
        }
        isStopUpdate = true;
    }
}
