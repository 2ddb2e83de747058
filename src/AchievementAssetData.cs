/*
 * Asset describing one achievement: a tag, its Steam achievement id and, when cumulative, a Steam
 * stat id and target count; Init fills the tag from the asset name.
 */
using UnityEngine;

using Sirenix.OdinInspector;


[CreateAssetMenu(menuName = "AchievementAssetData")]
public class AchievementAssetData : ScriptableObject
{
    //判斷是否是使用共用預置物
    //這部分標記，導致要抓prefab變得非常簡單，不需要額外再補上判斷
    //之後的所有共用預置物，都必須使用這個
    bool isUseCommonPerfab = false;

    //設定標籤名(就是AssetData的名稱)
    [EnableIf("isUseCommonPerfab")]public string tagName;

    //Steam上的標籤
    public string achievementSteamTag;

    [Header("是否是數量累積型成就")]
    public bool isCumulative;

    [ShowIf("isCumulative")]public string statsSteamTag;

    [ShowIf("isCumulative",true)] public int numberCondition;



    public void Init()
    {
        this.tagName = this.name;
    }
}
