using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;
using Sirenix.OdinInspector;

[CreateAssetMenu(menuName = "ProgramAssetData")]
public class ProgramAssetData : ScriptableObject
{
    /// <summary>
    /// 讀進來的
    /// </summary>
    [HideInInspector]
    public Dictionary<string, List<string>> contentDic;

    /// <summary>
    /// 程式名字 標籤
    /// </summary>
    public string tagName;
    /// <summary>
    /// 撥放的動畫名稱
    /// </summary>
    public string animTriggerName;

    /// <summary>
    /// 畫面顯示的程式順序
    /// </summary>
    public int matchIndex;

    /// <summary>
    /// 攤開後外殼貼合的軸心座標
    /// </summary>
    public Vector2 adjustAxisPos;

    /// <summary>
    /// 排版(用物品檔做字彙和音檔設置的格式)
    /// </summary>
    public EquipmentAssetData equipmentAssetForFormat;

    /// <summary>
    /// 程式文字資料
    /// </summary>
    public TextAsset infoText;
    /// <summary>
    /// Init reads only infoText; these two localized assets are not loaded here.
    /// </summary>
    public TextAsset infoText_EN;
    public TextAsset infoText_JP;

    /// <summary>
    /// 物品更新後儲存的
    /// </summary>
    private EquipmentAssetData equipmentAssetDatas;



    /// <summary>
    /// 把scriptTableObject中 存的Txt轉成字典
    /// </summary>
    public void Init()
    {
        //分割string進來的字串
        contentDic = AngleTool.LoadTextAsset(infoText);
    }

}
