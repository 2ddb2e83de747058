/*
 * Sprite collection asset whose Init sets the tag from the asset name and indexes the sprites by
 * name in dic.
 */
using UnityEngine;
using System.Collections.Generic;
using Sirenix.OdinInspector;
[CreateAssetMenu(menuName = "SpriteAssetData")]
public class SpriteAssetData : ScriptableObject
{
    /// <summary>
    /// 是否使用自訂命名
    /// </summary>
    private bool isUseCommonPerfab;

    [EnableIf("isUseCommonPerfab")]
    public string classTagName;

    public Sprite[] sprites;

    public Dictionary<string, Sprite> dic = new Dictionary<string, Sprite>();

    public void Init()
    {
        classTagName = name;
        foreach (Sprite sprite in sprites)
        {
            // Dictionary.Add throws on a duplicate sprite name, and dic is not cleared first, so a
            // second Init call throws on the first sprite.
            dic.Add(sprite.name, sprite);
        }
    }
}
