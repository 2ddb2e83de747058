/*
 * Maps a FontTag to TextMeshPro font assets and materials, one entry per font subtype.
 */
using UnityEngine;
using Sirenix.OdinInspector;
using TMPro;



[CreateAssetMenu(menuName = "FontAssetData")]
public class FontAssetData : ScriptableObject
{
    /// <summary>
    /// Stays false, so tagName is read-only in the Inspector; Init copies the asset name into it.
    /// </summary>
    bool isUseCommonPerfab;
    [EnableIf("isUseCommonPerfab")]
    public string tagName;
    [Header("唯一不可跟其它人重複")]
    public FontTag fontTag;
    public FontObjectData[] languageFonts;

    public void Init()
    {
        tagName = name;
    }

    /// <summary>
    /// Returns the first entry in array order whose subtype matches, or null when none matches.
    /// </summary>
    public FontObjectData GetLanguageFont(FontSubType fontSubType)
    {
        foreach (FontObjectData d in languageFonts)
        {
            if (d.fontSubType == fontSubType) return d;
        }
        return null;
    }
}

[System.Serializable]
public class FontObjectData
{
    public FontSubType fontSubType;
    public TMP_FontAsset tMP_FontAsset;
    public Material tMP_Material;

}
