/*
 * Swaps the TextMeshPro font and material on the same object whenever the game's selected language
 * differs from the one last applied. OnEnable applies the change at once, while Update also waits
 * until the settings panel is closed. Refresh picks a font group by language, then the variant for
 * fontSubType, and writes it to both the UI text and the world-space text when they are assigned.
 */
using UnityEngine;
using TMPro;
using UnityEngine.UI;

//語言切換,字型格式修正
public class CommonLanguageFont : MonoBehaviour
{
    [Header("字型分類")]
    public FontSubType fontSubType;
    [Header("預設優先(會自動抓可不填)")]
    public TextMeshProUGUI textUIMeshPro;

    [Header("非UI的textPro")]
    public TextMeshPro textMeshPro;

    /// <summary>
    /// Starts at None so that the first check after the database is ready differs from the game
    /// language and triggers a Refresh.
    /// </summary>
    Language currentLanguage = Language.None;

    void OnEnable()
    {
        if (MyGame.m == null)
        {
            return;
        }
        if (!MyGame.m.isResDataBaseDone)
        {
            return;
        }
        if (currentLanguage == MyGame.m.language)
        {
            return;
        }

        Refresh();
    }
    void Update()
    {
        if (MyGame.m==null)
        {
            return;
        }
        if (!MyGame.m.isResDataBaseDone)
        {
            return;
        }
        if (currentLanguage == MyGame.m.language)
        {
            return;
        }
        // Switching is held back while the settings UI is open, so fonts change after it closes.
        if (MyGame.m.uiGameSetting.isOpen)
        {
            return;
        }
        if (!this.enabled)
        {
            return;
        }
        Refresh();
    }
    void Refresh()
    {
        // This is recorded before the lookup, so if the font is missing the same language is not
        // retried until the language changes again.
        currentLanguage = MyGame.m.language;
        FontAssetData fontAssetData = null;
        switch (currentLanguage)
        {
            case Language.CH:
                fontAssetData = MyGame.m.resDataBase.GetFontAssetData(FontTag.NotoSansTC);
                break;
            case Language.CH_Simple:
                fontAssetData = MyGame.m.resDataBase.GetFontAssetData(FontTag.NotoSansCJK);
                break;
            case Language.JP:
                fontAssetData = MyGame.m.resDataBase.GetFontAssetData(FontTag.NotoSansJP);
                break;
            case Language.RUS:
                fontAssetData = MyGame.m.resDataBase.GetFontAssetData(FontTag.NotoSansRUS);
                break;
            case Language.KR:
                fontAssetData = MyGame.m.resDataBase.GetFontAssetData(FontTag.NotoSansKR);
                break;
            // Languages without their own case share the CJK font used for simplified Chinese.
            default:
                fontAssetData = MyGame.m.resDataBase.GetFontAssetData(FontTag.NotoSansCJK);
                break;
        }
        if (fontAssetData==null)
        {
            Debug.LogError("字型回傳為NULL,停止換字型的程式碼");
            return;
        }

        FontObjectData fontObjectData = fontAssetData.GetLanguageFont(this.fontSubType);

        if (textUIMeshPro != null)
        {
            textUIMeshPro.font = fontObjectData.tMP_FontAsset;
            textUIMeshPro.material = fontObjectData.tMP_Material;
            textUIMeshPro.UpdateFontAsset();
        }

        if (textMeshPro != null)
        {
            textMeshPro.font = fontObjectData.tMP_FontAsset;
            textMeshPro.material = fontObjectData.tMP_Material;
            textMeshPro.UpdateFontAsset();
        }
    }
}
