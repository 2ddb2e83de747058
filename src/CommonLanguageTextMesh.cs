/*
 * Fills a TextMeshPro label with localized text looked up by tag, and restyles the UI label's
 * font, material and size from per-language format settings. On enable it runs Refresh once the
 * resource database is ready; until then Update keeps retrying, and after the first success Update
 * does nothing. When isNeedInitiativeInit is set, the enable path stops before Refresh and another
 * script must call Init.
 */
using UnityEngine;
using TMPro;
using Sirenix.OdinInspector;
using UnityEngine.UI;

public class CommonLanguageTextMesh : MonoBehaviour
{
    [Header("預設優先(會自動抓可不填)")]
    public TextMeshProUGUI textUIMeshPro;

    [Header("非UI的textPro")]
    public TextMeshPro textMeshPro;

    [Header("需要script主動Call")]
    public bool isNeedInitiativeInit;
    //從langUI去撈資料
    public string contentMatchTag;

    [Header("如果要使用langUI以外的tag資料則需要手動填寫")]
    public string bigTag = null;

    [Header("切換語言後字型與大小的變動設定")]
    public LanguageWordFomatUseType languageWordFomatUseType;

    [Header("關鍵字不要黃色")]
    public bool isNoYellow;

    /// <summary>
    /// Set on the first enable that finds the database ready and never cleared, so it ends the
    /// Update polling for good.
    /// </summary>
    bool isFirstEnable;

    public void Init()
    {
        // The text component is looked up only when neither component was assigned in the
        // inspector.
        if (textUIMeshPro == null&&textMeshPro==null)
        {
            textUIMeshPro = GetComponent<TextMeshProUGUI>();
        }
        Refresh();
    }


    public void WordStyle()
    {


    }


    public void Refresh()
    {
        if (string.IsNullOrEmpty(contentMatchTag))
        {
            Debug.LogError(name + "沒有填入contentMatchTag");
            return;
        }

        //判斷排版中的字型與語言
        foreach (var data in MyGame.m.resDataBase.languageWordFomatAssetData.languageWordFomats)
        {
            if (data.languageWordFomatUseType == languageWordFomatUseType)
            {
                foreach (var settingData in data.languageSettingDatas)
                {
                    if (settingData.languages == MyGame.m.language)
                    {
                        if (textUIMeshPro == null)
                        {
                            break;
                        }
                        textUIMeshPro.font = settingData.tMP_FontAsset;

                        // A null material, or a size of zero or less, keeps the label's current
                        // value.
                        if (settingData.tMP_Material != null)
                        {
                            textUIMeshPro.fontSharedMaterial = settingData.tMP_Material;
                        }

                        if (settingData.wordSize > 0)
                        {
                            textUIMeshPro.fontSize = settingData.wordSize;
                        }
                        
                        textUIMeshPro.UpdateFontAsset();
                        break;
                    }
                }
                break;
            }
        }
  

     


        // Without bigTag the text comes from the langUI group; the yellow-highlight flag is passed
        // both to the lookup and to the keyword conversion.
        string content = null;
        if (!string.IsNullOrEmpty(bigTag))
        {
            content = MyGame.m.resDataBase.GetLanguageAssetData(bigTag, contentMatchTag, !isNoYellow);
        }
        else
        {
            content = MyGame.m.resDataBase.GetLanguageAssetData("langUI", contentMatchTag, !isNoYellow);
        }

        // If both components are set, only the world-space text receives the content.
        if (textMeshPro != null)
        {
            textMeshPro.text = GameKeyWord.KeyTagCoverted(content, !isNoYellow);
        }
        else if (textUIMeshPro != null)
        {
            textUIMeshPro.text = GameKeyWord.KeyTagCoverted(content, !isNoYellow);
        }
    }

    private void OnEnable()
    {

        DoEnable();

    }

    void DoEnable()
    {
        if (MyGame.m == null)
        {
            return;
        }

        if (!MyGame.m.isResDataBaseDone)
        {
            return;
        }

        isFirstEnable = true;

        if (isNeedInitiativeInit)
        {
            return;
        }


        if (textUIMeshPro == null && textMeshPro == null)
        {
            textUIMeshPro = GetComponent<TextMeshProUGUI>();
        }
        Refresh();
    }

    void Update()
    {
        if (isFirstEnable)
        {
            return;
        }

        // Polls until the database finishes loading, which covers an object that was enabled
        // before the data was ready.
        if (MyGame.m.isResDataBaseDone)
        {
            DoEnable();
        }
    }
}
