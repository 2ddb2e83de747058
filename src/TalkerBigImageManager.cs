/*
 * Drives the big character portraits of dialogue, with each slot in bigImages told its index at
 * Init. For each TalkLine, ShowLegacyNpcCG hides or darkens the other slots and picks a sprite for
 * the speaker's expression. It then fills and shows the chosen slot and sets the two black
 * backdrops by which side that slot is on. HideNpcCG and HideAll clear portraits, and HideAll
 * clears the backdrops too.
 */
using System.Collections.Generic;
using UnityEngine;

public class TalkerBigImageManager : MonoBehaviour
{
    public TalkerBigImage[] bigImages;
    public TalkerBlackBg[] talkerBlackBgs;

    public void Init()
    {
        for (int i = 0; i < bigImages.Length; i++)
        {
            bigImages[i].Init(i);
        }
    }

    public void HideNpcCG(int index)
    {
        // -1 means every slot; any other value must be a valid index into bigImages.
        if (index == -1)
        {
            //關閉全部
            foreach (var bigImage in bigImages)
            {
                bigImage.Hide();
            }
        }
        else
        {
            bigImages[index].Hide();
        }
    }

    public void HideAll()
    {
        foreach (var bigImage in bigImages)
        {
            bigImage.Hide();
        }
        foreach (var item in talkerBlackBgs)
        {
            item.Hide();
        }
    }

    public void ShowLegacyNpcCG(TalkLine talkLine)
    {
        Debug.Log("進入ShowNpcCG");
        // The slot and the asset lookup come before the null check below, so other portraits are
        // hidden or dimmed even when no asset data is found.
        TalkerBigImage currBigImage = bigImages[talkLine.bigImageAxisIndex];
        Debug.Log("嘗試抓取Tag");
        BigImageAssetData bigImageAssetData = MyGame.m.resDataBase.GetBigImageAssetData(talkLine.bigTagName);
        Debug.Log("抓完了");

        //隱藏其他位置的角色
        foreach (var bigImage in bigImages)
        {
            //如果檢查到與自己不同的位置上有角色，則隱藏
            if (bigImage.CheckDifferentPosExist(talkLine.bigImageAxisIndex, talkLine.characterName))
            {
                bigImage.Hide();
            }
            //如果有顯示，則變暗
            else if (bigImage.hasShow)
            {
                bigImage.Black();
            }
        }

        //不為null才交付
        if (bigImageAssetData != null)
        {
            //選差分圖
            Dictionary<CharacterExpression, Sprite> targetSptierDic = bigImageAssetData.spriteDic;

            // spriteDic is the default; spriteOriginDic replaces it only when this setting is on
            // and that table exists.
            if (MyGame.m.supportSettingOriginArt)
            {
                if (bigImageAssetData.spriteOriginDic != null)
                {
                    Debug.Log($"使用spriteOriginDic版本的立繪:{MyGame.m.supportSettingOriginArt}");
                    targetSptierDic = bigImageAssetData.spriteOriginDic;
                }
            }

            //使用差分圖
            Sprite sprite = targetSptierDic[CharacterExpression.Common];
            if (targetSptierDic.TryGetValue(talkLine.expression, out Sprite expressionSprite))
            {
                sprite = expressionSprite;
                Debug.Log("成功讀取差分表情");
            }
            else
            {
                Debug.LogError("有輸入差分tag,找不到對應的差分資料:" + talkLine.content);
            }

            // An empty effect string is passed on as null.
            if (string.IsNullOrEmpty(talkLine.bigImageEffect))
            {
                currBigImage.Set(talkLine.characterName, sprite, bigImageAssetData.adjustPos, bigImageAssetData.adjustScale, null);
            }
            else
            {
                currBigImage.Set(talkLine.characterName, sprite, bigImageAssetData.adjustPos, bigImageAssetData.adjustScale, talkLine.bigImageEffect);
            }
            Debug.Log("更新資料完成");
            currBigImage.Show();

            // Slots 0 and 1 show the first backdrop, slot 3 and up the second, and slot 2 hides
            // both; for example, bigImageAxisIndex 3 shows talkerBlackBgs[1] only.
            if (talkLine.bigImageAxisIndex < 2)
            {
                talkerBlackBgs[0].Show();
                talkerBlackBgs[1].Hide();
            }
            else if (talkLine.bigImageAxisIndex > 2)
            {
                talkerBlackBgs[0].Hide();
                talkerBlackBgs[1].Show();
            }
            else
            {
                talkerBlackBgs[0].Hide();
                talkerBlackBgs[1].Hide();
            }
        }
    }
}
