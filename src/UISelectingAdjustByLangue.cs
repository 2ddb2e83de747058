/*
 * Switches a set of RectTransforms between their original layout and a long layout from
 * rectLongMode when the game language is Russian. OnEnable and Update apply the switch once
 * MyGame.m is ready and the language differs from the last one applied. Update also waits while
 * the game settings are open.
 */
using UnityEngine;
using UnityEngine.UI;
using TMPro;
public class UISelectingAdjustByLangue : MonoBehaviour
{
    /// <summary>
    /// Starts as None, so the first check after MyGame.m is ready always refreshes.
    /// </summary>
    Language currentLangue = Language.None;
    private bool isLongMode = false;
    public RectTransform[] rectTransforms;
    private Rect[] rectOrigin;
    public Rect[] rectLongMode;
    private bool hasInit = false;
    private void Init()
    {
        if (hasInit)
        {
            return;
        }
        // The originals are recorded lazily, only once, on the first Refresh, so they hold the
        // layout as it was at that moment.
        rectOrigin = new Rect[rectTransforms.Length];
        hasInit = true;
        for (int i = 0; i < rectTransforms.Length; i++)
        {
            // Rect is a struct, so these writes go straight into the array element.
            rectOrigin[i].position = rectTransforms[i].anchoredPosition;
            rectOrigin[i].size = rectTransforms[i].sizeDelta;
        }
    }
    private void OnEnable()
    {
        if (MyGame.m == null || !MyGame.m.isResDataBaseDone)
        {
            return;
        }
        if (currentLangue == MyGame.m.language)
        {
            return;
        }
        Refresh();
    }
    private void Update()
    {
        if (MyGame.m == null || !MyGame.m.isResDataBaseDone)
        {
            return;
        }
        if (currentLangue == MyGame.m.language)
        {
            return;
        }
        if (MyGame.m.uiGameSetting.isOpen)
        {
            return;
        }
        if (!enabled)
        {
            return;
        }
        Refresh();
    }
    private void Refresh()
    {
        Init();
        currentLangue = MyGame.m.language;
        switch (currentLangue)
        {
            case Language.RUS:
                // Only RUS uses the long layout; every other language restores the originals.
                isLongMode = true;
                break;
            default:
                isLongMode = false;
                break;
        }
        currentLangue = MyGame.m.language;
        if (isLongMode)
        {
            // rectLongMode needs at least as many entries as rectTransforms.
            for (int i = 0; i < rectTransforms.Length; i++)
            {
                rectTransforms[i].anchoredPosition = rectLongMode[i].position;
                rectTransforms[i].sizeDelta = rectLongMode[i].size;
            }
        }
        else
        {
            for (int i = 0; i < rectTransforms.Length; i++)
            {
                rectTransforms[i].anchoredPosition = rectOrigin[i].position;
                rectTransforms[i].sizeDelta = rectOrigin[i].size;
            }
        }
    }
}
