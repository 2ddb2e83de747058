/*
 * Sets a TextMeshPro font size for each language, falling back to the size the text had before any
 * change. OnEnable and Update wait until the resource database is ready and the game language
 * differs from the last one applied, then call Refresh. Refresh first runs Init lazily to capture
 * the default size. When both text components are assigned, the UI one takes priority.
 */
using InControl;
using UnityEngine;
using Sirenix.OdinInspector;
using DG.Tweening;
using TMPro;

public class CommonFontSizeByLangue : MonoBehaviour
{
    public LangueFontSize[] langueFontSizes;

    [Header("預設優先(會自動抓可不填)")]
    public TextMeshProUGUI textUIMeshPro;

    [Header("非UI的textPro")]
    public TextMeshPro textMeshPro;
    private float originDefaultFontSize;

    /// <summary>
    /// Starts at None so the first eligible check always triggers Refresh.
    /// </summary>
    private Language currentLanguage = Language.None;

    private bool hasInit = false;

    public void Init()
    {
        // Runs only once, so originDefaultFontSize always holds the size from before any language
        // override.
        if (hasInit) return;

        hasInit = true;
        if (textUIMeshPro != null)
        {
            originDefaultFontSize = textUIMeshPro.fontSize;
        }
        else if (textMeshPro != null)
        {
            originDefaultFontSize = textMeshPro.fontSize;
        }
    }

    void OnEnable()
    {
        if (MyGame.m == null || !MyGame.m.isResDataBaseDone) return;
        if (currentLanguage == MyGame.m.language) return;
        Refresh();
    }

    void Update()
    {
        if (MyGame.m == null || !MyGame.m.isResDataBaseDone) return;
        if (currentLanguage == MyGame.m.language) return;
        // While the settings screen is open, the update is postponed. currentLanguage stays
        // unchanged, so Refresh runs once the screen closes.
        if (MyGame.m.uiGameSetting.isOpen) return;//語言轉換時會誤觸發,偷偷關掉!

        if (!this.enabled) return;
        Refresh();
    }



    void Refresh()
    {

        Init();

        // Recorded first, so Update and OnEnable stop calling Refresh until the language changes
        // again.
        currentLanguage = MyGame.m.language;

        bool isPick = false;

        foreach (var item in langueFontSizes)
        {
            // The first matching entry wins, and later duplicates for the same language are
            // ignored.
            if (currentLanguage == item.language)
            {


                if (textUIMeshPro != null)
                {
                    textUIMeshPro.fontSize = item.fontSize;
                }
                else if (textMeshPro != null)
                {
                    textMeshPro.fontSize = item.fontSize;
                }

                isPick = true;

                Debug.LogError("字體大小更新更新更新!");
                break;

            }
        }


        // With no entry for the language, the size captured by Init is restored.
        if (!isPick)
        {
            if (textUIMeshPro != null)
            {
                textUIMeshPro.fontSize = originDefaultFontSize;
            }
            else if (textMeshPro != null)
            {
                textMeshPro.fontSize = originDefaultFontSize;
            }
        }
    }

}
