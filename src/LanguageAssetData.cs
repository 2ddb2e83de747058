/*
 * Loads one localized text table per asset. Init picks the TextAsset for MyGame.m.language,
 * falling back to asset_CH. It then parses that asset into either a flat tag-to-line dictionary or
 * a tag-to-list dictionary, depending on languageAssetFormat. GetContent and GetDictionary read
 * the flat dictionary and GetContentPackage reads the list one, so the getter has to match the
 * configured format.
 */
using Sirenix.OdinInspector;
using System.Collections.Generic;
using UnityEngine;

[CreateAssetMenu(menuName = "LanguageAssetData")]
public class LanguageAssetData : ScriptableObject
{
    bool isUseCommonPerfab;

    [SerializeField, Header("資料的對應格式類型")]
    LanguageAssetFomat languageAssetFormat;

    public TextAsset asset_CH;
    public TextAsset asset_CH_Simple;
    public TextAsset asset_EN;
    public TextAsset asset_JP;
    public TextAsset asset_RUS;
    public TextAsset asset_KR;

    [HideInInspector]
    Dictionary<string, string> contentDic;
    [HideInInspector]
    public Dictionary<string, List<string>> contentPackageDic;

    [EnableIf("isUseCommonPerfab")]
    public string tagName;

    public void Init()
    {
        tagName = name;

        TextAsset textAsset = null;
        switch (MyGame.m.language)
        {
            case Language.CH: textAsset = asset_CH; break;
            case Language.CH_Simple: textAsset = asset_CH_Simple; break;
            case Language.EN: textAsset = asset_EN; break;
            case Language.JP: textAsset = asset_JP; break;
            case Language.RUS: textAsset = asset_RUS; break;
            case Language.KR: textAsset = asset_KR; break;
        }

        // Also covers a language that has no case above. For example, with JP selected and
        // asset_JP unassigned, the error is logged and asset_CH loads instead.
        if (textAsset == null)
        {
            Debug.LogError($"{MyGame.m.language} 對應的{name}資料是NULL,因此強制改為繁體中文");
            textAsset = asset_CH;
        }

        // Only the dictionary for the selected format gets filled; the other keeps its previous
        // value, which is null on a fresh load.
        switch (languageAssetFormat)
        {
            case LanguageAssetFomat.OneToOne:
                contentDic = AngleTool.LoadTextAssetBasic(textAsset);
                break;

            case LanguageAssetFomat.OneToMuilt:
                contentPackageDic = AngleTool.LoadTextAsset(textAsset);
                break;

            case LanguageAssetFomat.OneToOneToMuilt:
                contentPackageDic = AngleTool.LoadTextAssetLayer(textAsset, 3);
                break;
        }
    }

    /// <summary>
    /// 一個標記一句話
    /// </summary>
    public string GetContent(string tag, bool isCanYellow = true)
    {
        // Any exception, such as a missing tag or a contentDic that is still null, is logged and
        // the raw tag is returned, so a missing entry shows up as its tag text.
        try
        {
            return GameKeyWord.KeyTagCoverted(contentDic[tag], isCanYellow);
        }
        catch
        {
            Debug.LogError("錯誤請修正：" + tag);
            return tag;
        }

    }



    /// <summary>
    /// ToArray hands the caller a new array; the result is null when the tag is absent.
    /// </summary>
    public string[] GetContentPackage(string tag)
    {
        if (contentPackageDic.TryGetValue(tag, out var list))
        {
            return list.ToArray();
        }

        return null;
    }

    /// <summary>
    /// Returns the live dictionary, not a copy. It is null unless the format is OneToOne and Init
    /// has run.
    /// </summary>
    public Dictionary<string, string> GetDictionary()
    {
        return contentDic;
    }
}
