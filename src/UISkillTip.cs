/*
 * Fills a fixed row of skill slots from equipment tags. Init walks skillTips by index: it opens
 * and refreshes each slot whose tag resolves to equipment other than "equipEmpty01", and closes
 * the rest. Close closes every slot before the base close.
 */
using UnityEngine;
using UnityEngine.UI;
using TMPro;
public class UISkillTip : UIBase
{
    public UISkillElement[] skillTips;
    public enum SkillShot
    {
        skillFirstAidKit = 0,
        skillWeaknessAttack = 1,
        skillResonance = 2
    }
    public override void Start()
    {
    }

    public override void Close()
    {
        for (int i = 0; i < skillTips.Length; i++)
        {
            skillTips[i].Close();
        }
        base.Close();
    }

    public void Init(string[] strTag)
    {

        // strTag is read at the same index as skillTips, so it needs at least as many entries.
        for (int i = 0; i < skillTips.Length; i++)
        {
            EquipmentAssetData currentAsset = MyGame.m.resDataBase.GetEquipmentAssetData(strTag[i]);
            if (currentAsset != null && (currentAsset.tagName!= "equipEmpty01"))
            {
                string name = MyGame.m.resDataBase.GetLanguageAssetData("langEquip", currentAsset.displayName);
                skillTips[i].Open();
                if (currentAsset.isActive)
                {
                    // The slot index goes into the tag, so slot 1 gets "[sItem01]" appended.
                    name = GameKeyWord.KeyTagCoverted($"{name} [sItem0{i}]", isKeyColor:false);
                }
                if (currentAsset.tagName == "equipCreRevivalInBattle")
                {
                    // Revival equipment skips RefreshState and uses its own refresh, which sets
                    // its own icon and count.
                    name = "";
                    skillTips[i].RefreshStateEquipCreRevivalInBattle(currentAsset.tagName);
                }
                else
                {
                    skillTips[i].RefreshState(name, currentAsset.isCost, currentAsset.tagName, currentAsset.skillIcon);
                }
            }
            else
            {
                skillTips[i].Close();
            }
        }
    }

}
