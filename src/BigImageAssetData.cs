/*
 * Serialized asset for one large character image: a base sprite, sprites keyed by
 * CharacterExpression in two dictionaries, a default entrance effect name, and position and scale
 * corrections; the Odin base class lets the dictionaries be saved.
 */
using Sirenix.OdinInspector;
using System.Collections.Generic;
using UnityEngine;



[CreateAssetMenu(menuName = "BigImageAssetData")]
public class BigImageAssetData : SerializedScriptableObject
{
    bool isUseCommonPerfab = false;

    //設定標籤名(就是AssetData的名稱)
    [EnableIf("isUseCommonPerfab")] public string tagName;

    //配合腳本的對應名稱
    public string matchName;

    public Sprite image;

    public Dictionary<CharacterExpression, Sprite> spriteDic;

    public Dictionary<CharacterExpression, Sprite> spriteOriginDic;

    [Header("預設效果(如果腳本上不覆蓋，則一律預設以此效果出場")]
    public string defaulEffect;

    [Header("偏移校正值(高一點、往下一點等操作")]
    public Vector2 adjustPos;

    [Header("校正縮放")]
    public float adjustScale = 1f;
}
