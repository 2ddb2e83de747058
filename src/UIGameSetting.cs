/*
 * Runs the settings screen: a main option list plus key-binding, support and skin sub-pages, each
 * a UICommonSelectManager whose Enter, cursor-move and Esc callbacks are wired to methods here in
 * InitOnce. Entering an option locks its list, dims the other rows and sets currentOptionName.
 * Update then turns Left/Right presses into changes of the matching field and calls a Refresh
 * method that wraps or clamps the value, relabels the row and pushes it into the mixer, screen,
 * language, skin or a MyGame.m setting field. After a short delay Enter confirms and unlocks the
 * list again, unless a locked skin is on display. Settings go through Load, Apply and Save, key
 * bindings through LoadKeyCode and SaveKeyCode, and defaults are written back whenever a file is
 * empty, missing or fails to parse.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using InfinityEngine;
using UnityEngine;
using UnityEngine.UI;
using InControl;
using TMPro;
using Michsky.UI.Hexart;
using GameDataJson;
/// <summary>
/// A UIBase page whose Open and Close overrides call the base versions. Open resets every sub-page
/// before reloading both files, and Close hides everything before calling base.Close, so the page
/// never reopens on a sub-page.
/// </summary>
public class UIGameSetting : UIBase
{
    /// <summary>
    /// Names the setting that Update is currently editing. None means no row is entered, and
    /// Left/Right presses are then ignored. The values are set by the Enter handlers of the main,
    /// support and skin pages, and they are matched by name in Update's switch.
    /// </summary>
    public enum OptionName
    {
        Music,
        Sound,
        Resolution,
        WindowMode,
        Vsync,
        DifficultyValue,
        Language,
        None,
        DashAdjust,
        TittleBG,
        MainSkin,
        OriginArt,
        GirlSkin,
        Force8DirDash,
        LowWhiteMode,
        Vibrate,
        ColorBlindMode,
        DashShowTip
    }
    /// <summary>
    /// Raw list taken from Screen.resolutions in Awake. RefreshResolution returns at once while it
    /// is null, so the resolution row then does nothing.
    /// </summary>
    private Resolution[] resolutions;
    /// <summary>
    /// Holds only resolutions that are larger than 800x600 in both width and height.
    /// screenPickIndex indexes this list, not resolutions, and the default setting picks its last
    /// entry.
    /// </summary>
    private List<Resolution> resolutionsFilter = new List<Resolution>();
    /// <summary>
    /// Set by the three skin refreshes while the item on display is still locked. While it is true,
    /// Enter in Update shows a warning instead of confirming, so a locked skin cannot be committed
    /// as the choice.
    /// </summary>
    private bool isBlockEnter;
    private bool isSupportPage;
    /// <summary>
    /// The four select lists are the main settings list, the key page, the support page and the
    /// skin page. EnterOption and ExitGameSetPage switch between them, and Open and Close hide all
    /// three sub-pages.
    /// </summary>
    [Header("轉動輪按鈕")]
    public UICommonSelectManager uiCommonSelectManager;
    public UICommonSelectManager uiCommonSelectPageKeyCodeManager;
    public UICommonSelectManager uiCommonSelectSupportManager;
    public UICommonSelectManager uiCommonSelectSkinManager;
    /// <summary>
    /// Set to the manager whose row is entered, in DoFocusSelectOption. Update unlocks this manager
    /// on confirm, and CancelFocusSelectOption picks the tip bar by comparing against it.
    /// </summary>
    private UICommonSelectManager currentSelectManager;
    /// <summary>
    /// Supplies the unlock badges that IUnlockIconPerformer creates. Open, Close and
    /// ExitGameSetPage all call AllSleep on it, so badges never outlive the page that showed them.
    /// </summary>
    public CommonPool unlockIconPool;
    /// <summary>
    /// Bare file names. CommonOperateFile.AllPlatformdParsePath turns them into the real
    /// per-platform paths for the settings file and the key binding file.
    /// </summary>
    private const string pathSetting = "evtadexPhoneSettingEX.txt";
    private const string pathKeySetting = "evtadexKeySetting.txt";
    /// <summary>
    /// Each array holds the CanvasGroup of the same-index option element of one manager, and
    /// InitOnce builds them. The focus methods dim and restore rows through these arrays, so they
    /// must stay parallel to currentUICustomOptionElements.
    /// </summary>
    private CanvasGroup[] optionsCanvasGroups;
    private CanvasGroup[] optionsSupportCanvasGroups;
    private CanvasGroup[] optionsKeysCanvas;
    private CanvasGroup[] optionsSkinCanvasGroups;
    [Header("音樂設置的方式")]
    private OptionName currentOptionName = OptionName.None;
    /// <summary>
    /// Parents of the volume bar images. InitOnce collects their Image children in hierarchy order,
    /// including an Image on the zone itself if it has one.
    /// </summary>
    public GameObject zoneMusic;
    public GameObject zoneSound;

    /// <summary>
    /// Volume bars for music and sound. For a volume of N, the first N images are drawn lit.
    /// </summary>
    private Image[] musicImages;
    private Image[] soundImages;
    [Header("螢幕解析度")]
    public TextMeshProUGUI resolutionModeTextMesh;
    [Header("迷你顯示模式")]
    public TextMeshProUGUI screenModeTextMesh;
    [Header("難度說明")]
    public TextMeshProUGUI localDifficultyValueTextMesh;
    [Header("語言選擇")]
    public TextMeshProUGUI localLanguageTextMesh;

    [Header("垂直同步數")]
    public TextMeshProUGUI vSnycTextMesh;

    [Header("獎勵不可解開懶人包")]
    public TextMeshProUGUI unlockTipTextMesh;
    /// <summary>
    /// Apply dims this to 0.5 during a game and sets it back to 1 outside one.
    /// </summary>
    public CanvasGroup spCanvasLanguage;

    [Header("該菜單是否允許加或減按鈕")]
    private bool isSetting;
    public SwitchAnim fourDir;
    /// <summary>
    /// In-memory copy of the settings file. Load replaces it when parsing succeeds, and the default
    /// branch in Load and Save refill it before writing.
    /// </summary>
    private JsonPhoneSetting currentJsonPhoneSetting = new JsonPhoneSetting();
    /// <summary>
    /// Holds the key bindings and moveGroupKeyIndex. LoadKeyCode replaces it from the file, and
    /// SaveKeyCode refreshes and writes it.
    /// </summary>
    private JsonKeySetting currentJsonKeySetting = new JsonKeySetting();
    //全螢幕
    private bool isFullScreen;
    /// <summary>
    /// The full-screen state that Update last saw. The window-mode label is only rewritten on
    /// frames where Screen.fullScreen differs from this value.
    /// </summary>
    private bool preScreenCheck;
    //音樂音量
    private int musicVolume;
    //音效音量
    private int soundVolume;
    //垂直同步
    private int indexVsync;
    /// <summary>
    /// Label keys in setting order. difficultyValueIndex points into this array, and
    /// ToGameDifficulty turns that index into MyGame.difficultyValue, which differs for rows 0 and
    /// 1.
    /// </summary>
    private string[] difficultyValueOptionName = new string[] { "uiSetting_difficultyValueOptionName00", "uiSetting_difficultyValueOptionName01", "uiSetting_difficultyValueOptionName02", "uiSetting_difficultyValueOptionName03" };
    /// <summary>
    /// Label keys for colorBlindValueIndex 0 to 4. They are in the same order as the
    /// SwitchColorBlind cases in RefreshColorBlindMode.
    /// </summary>
    private string[] colorBlindValueOptionName = new string[] { "uiSetting_isClose", "uiSetting_optionColorBlindModeStrengthen", "uiSetting_optionColorBlindModeTritanopia", "uiSetting_optionColorBlindModeProtanopia", "uiSetting_optionColorBlindModeDeuteranopia" };
    /// <summary>
    /// Language names shown as they stand for languageValueIndex 0 to 5. The order must match the
    /// SwitchLangue cases and the system-language defaults in Load.
    /// </summary>
    private string[] languageValueOptionName = new string[] { "ENGLISH", "繁體中文", "简体中文", "日本語", "Русский", "한국어" };
    /// <summary>
    /// Local copies of the toggle and index settings. Left/Right edit these fields, and the
    /// matching Refresh method applies each one or copies it into a MyGame.m field.
    /// </summary>
    private bool isDashAdjust;
    private bool isForce8DirDash;
    private bool isLowWhiteMode;
    private int tittleBGIndex;
    private int mainSkinIndex;
    private bool isOriginArt;
    private int girlSkinIndex;
    private bool isVibrate;
    private bool isDashShowTip;

    //dB
    private float[] dbArray = new float[] { -80, -28, -22, -18, -16, -14, -11.2f, -8.4f, -5.6f, -2.8f, 0f };
    //設定可以用哪幾個分解度(只有在切換成Windows模式時才允許)
    private int screenPickIndex;
    private int screenHzIndex;
    /// <summary>
    /// Index into difficultyValueOptionName in setting order (0 to 3). It is not the game's
    /// difficulty value; the two differ for 0 and 1.
    /// </summary>
    private int difficultyValueIndex;
    //色盲語言
    private int colorBlindValueIndex;
    /// <summary>
    /// Index into languageValueOptionName. RefreshLanguageValue wraps it into 0 to 5.
    /// </summary>
    private int languageValueIndex;


    /// <summary>
    /// RefreshMuiscView sets this to musicVolume / 10, so it runs from 0 to 1 in steps of 0.1.
    /// </summary>
    public float musicVolumeForVideoPlayer;//讓片尾的視訊音量能夠設定
    /// <summary>
    /// The running IUnlockIconPerformer, kept so that Open, Close and ExitGameSetPage can stop it
    /// before the badges are put to sleep.
    /// </summary>
    private Coroutine coroutine;

    /// <summary>
    /// Parallel arrays filled in Awake. Row i of the key page performs btnKeys[i] and is labelled
    /// with stringKeys[i]. Rows whose key is None are told apart by their stringKeys text, so both
    /// arrays must keep the same length and order as the page's rows.
    /// </summary>
    private BtnKey[] btnKeys;
    private string[] stringKeys;
    /// <summary>
    /// 初始化分辨率
    /// </summary>
    public void Awake()
    {
        // Read once here, so the filter below reflects the display list at the time Awake ran.
        resolutions = Screen.resolutions;

        // Rows 6 and 7 hold None because they are the move-group row and the restore-defaults row,
        // which KeyCodeManagerEnterOption recognises by their stringKeys entries. Row 2 is Enter,
        // which cannot be rebound.
        btnKeys = new BtnKey[]{
        BtnKey.Dash,
        BtnKey.Stay,
        BtnKey.Enter,
        BtnKey.TriggerTalk,
        BtnKey.Item01,
        BtnKey.Item00,
        BtnKey.None,
        BtnKey.None};

        stringKeys = new string[] {
        "uiKeySetting_Dash",
        "uiKeySettings_Analyze",
        "uiKeySetting_Enter",
        "uiKeySetting_Trigger",
        "uiKeySetting_Equipment02",
        "uiKeySetting_Equipment01",
        "uiKeySetting_Move",
        "uiSetting_optionDefault"
        };
        // The key arrays are already assigned before this return, so the key page still works when
        // resolutionsFilter stays empty.
        if (resolutions == null)
        {
            return;
        }

        // Clearing first keeps a second Awake from adding duplicate entries.
        resolutionsFilter.Clear();
        //只擷取大於800X600的解析度
        foreach (Resolution resolution in resolutions)
        {
            // Both bounds are strict. 800x600 itself is left out, and so is 1024x600, because its
            // height does not exceed 600.
            if ((resolution.width > 800) &&
                (resolution.height > 600))
            {
                resolutionsFilter.Add(resolution);
            }
        }
    }

    /// <summary>
    /// 初始化
    /// </summary>
    public void InitOnce()
    {
        // Cached here and read every frame by Update and by CancelFocusSelectOption, so InitOnce
        // must run before the page is opened or updated.
        musicImages = zoneMusic.transform.GetComponentsInChildren<Image>();
        soundImages = zoneSound.transform.GetComponentsInChildren<Image>();

        // Each manager reports Enter through DoOption, cursor moves through OnSwitchOption and Esc
        // through OnEsc. The support and skin pages share one Esc handler.
        uiCommonSelectManager.DoOption = EnterOption;
        uiCommonSelectManager.OnSwitchOption = SelectOption;
        uiCommonSelectManager.OnEsc = OnEsc;

        uiCommonSelectPageKeyCodeManager.DoOption = KeyCodeManagerEnterOption;
        uiCommonSelectPageKeyCodeManager.OnSwitchOption = SelectKeyCodeManagerOption;
        // This runs before the canvas group arrays below exist, which is why
        // CancelFocusSelectOption null-checks them. It puts the key rows, isSetting and the alphas
        // into a known unlocked state.
        KeyCodeManagerEnterOptionDone();
        uiCommonSelectPageKeyCodeManager.OnEsc = OnEscKeyCodeManager;

        uiCommonSelectSupportManager.DoOption = SupportPageEnterOption;
        uiCommonSelectSupportManager.OnSwitchOption = SelectSupportSettingOption;
        uiCommonSelectSupportManager.OnEsc = OnEscSupportSettingOption;

        uiCommonSelectSkinManager.DoOption = SkinPageEnterOption;
        uiCommonSelectSkinManager.OnSwitchOption = SelectSkinSettingOption;
        uiCommonSelectSkinManager.OnEsc = OnEscSupportSettingOption;

        // Gives every element of all four managers the same pair of animator state names.
        foreach (var item in uiCommonSelectManager.currentUICustomOptionElements)
        {
            item.SetAnimator("Highlighted", "Normal");
        }

        foreach (var item in uiCommonSelectPageKeyCodeManager.currentUICustomOptionElements)
        {
            item.SetAnimator("Highlighted", "Normal");
        }

        foreach (var item in uiCommonSelectSupportManager.currentUICustomOptionElements)
        {
            item.SetAnimator("Highlighted", "Normal");
        }

        foreach (var item in uiCommonSelectSkinManager.currentUICustomOptionElements)
        {
            item.SetAnimator("Highlighted", "Normal");
        }

        // Uses one entry per option element. GetComponent gives null for an element without a
        // CanvasGroup, so every option element needs one for the dimming and restoring to work.
        optionsCanvasGroups = new CanvasGroup[uiCommonSelectManager.currentUICustomOptionElements.Length];
        for (int i = 0; i < optionsCanvasGroups.Length; i++)
        {
            optionsCanvasGroups[i] = uiCommonSelectManager.currentUICustomOptionElements[i].GetComponent<CanvasGroup>();
        }

        optionsSupportCanvasGroups = new CanvasGroup[uiCommonSelectSupportManager.currentUICustomOptionElements.Length];
        for (int i = 0; i < optionsSupportCanvasGroups.Length; i++)
        {
            optionsSupportCanvasGroups[i] = uiCommonSelectSupportManager.currentUICustomOptionElements[i].GetComponent<CanvasGroup>();
        }

        optionsKeysCanvas = new CanvasGroup[uiCommonSelectPageKeyCodeManager.currentUICustomOptionElements.Length];
        for (int i = 0; i < optionsKeysCanvas.Length; i++)
        {
            optionsKeysCanvas[i] = uiCommonSelectPageKeyCodeManager.currentUICustomOptionElements[i].GetComponent<CanvasGroup>();
        }

        optionsSkinCanvasGroups = new CanvasGroup[uiCommonSelectSkinManager.currentUICustomOptionElements.Length];
        for (int i = 0; i < optionsSkinCanvasGroups.Length; i++)
        {
            optionsSkinCanvasGroups[i] = uiCommonSelectSkinManager.currentUICustomOptionElements[i].GetComponent<CanvasGroup>();
        }

        // Labels the window mode first. Load then applies the stored values, LoadKeyCode restores
        // the bindings, and Close hides the page until Open is called.
        CustomRefreshCustomTextMesh();
        Load();
        LoadKeyCode();
        Close();
    }

    public void CustomRefreshCustomTextMesh()
    {
        // Chooses the label from Screen.fullScreen rather than isFullScreen, so it shows the mode
        // that is actually in effect.
        if (Screen.fullScreen)
        {
            screenModeTextMesh.text = MyGame.m.resDataBase.GetLanguageAssetData("langUI", "uiSetting_isWindowsModeTrue");
        }
        else
        {
            screenModeTextMesh.text = MyGame.m.resDataBase.GetLanguageAssetData("langUI", "uiSetting_isWindowsModeFail");
        }
    }

    void Update()
    {
        // Debug aid that only works while MyGame.m.isEvtadexMode is set. Pressing O logs every
        // filtered resolution and shows the current refresh rate in the warning box.
        if (MyGame.m.isEvtadexMode)
        {
            if (Input.GetKeyDown(KeyCode.O))
            {
                foreach (Resolution item in resolutionsFilter)
                {
                    Debug.Log(string.Format("{0}x{1}", item.width, item.height));
                }
                MyGame.m.uiWarningMessage.SetText("螢幕更新率:" + Screen.currentResolution.refreshRate);
                MyGame.m.uiWarningMessage.Open();
            }
        }
        // Polls Screen.fullScreen every frame and rewrites the label only when the value changes.
        // Full-screen changes made outside this menu therefore show up here too.
        if (Screen.fullScreen == true)
        {
            if (preScreenCheck != Screen.fullScreen)
            {
                preScreenCheck = Screen.fullScreen;
                screenModeTextMesh.text = MyGame.m.resDataBase.GetLanguageAssetData("langUI", "uiSetting_isWindowsModeTrue");
            }
        }
        else
        {
            if (preScreenCheck != Screen.fullScreen)
            {
                preScreenCheck = Screen.fullScreen;
                screenModeTextMesh.text = MyGame.m.resDataBase.GetLanguageAssetData("langUI", "uiSetting_isWindowsModeFail");
            }
        }

        // Routes Left/Right to the field of the entered option. Each helper takes the field by ref
        // and, after a press, calls the refresh that wraps or clamps and then applies it. With
        // None, or with a value that has no case, no input is read.
        switch (currentOptionName)
        {
            case OptionName.Music:
                // While music is being edited, any bar in the dim lit colour is switched to the
                // bright scale colour. CancelFocusSelectOption swaps them back, so only the edited
                // bar set looks active.
                foreach (var item in musicImages)
                {
                    if (item.color == GameCommonColor.optionWordColorDark)
                    {
                        item.color = GameCommonColor.optionScaleColorLight;
                    }
                }
                ClickIntCheckUpdate(ref musicVolume, RefreshMuiscView);
                break;
            case OptionName.Sound:
                foreach (var item in soundImages)
                {
                    if (item.color == GameCommonColor.optionWordColorDark)
                    {
                        item.color = GameCommonColor.optionScaleColorLight;
                    }
                }
                ClickIntCheckUpdate(ref soundVolume, RefreshSoundView);
                break;
            case OptionName.Resolution:
                ClickIntCheckUpdate(ref screenPickIndex, RefreshResolution);
                break;
            case OptionName.WindowMode:
                ClickBoolCheckUpdate(ref isFullScreen, RefreshWindowMode);
                break;
            case OptionName.Vsync:
                ClickIntCheckUpdate(ref indexVsync, RefreshVsync);
                break;
            case OptionName.DifficultyValue:
                ClickIntCheckUpdate(ref difficultyValueIndex, RefreshDifficultyValue);
                break;
            case OptionName.Language:
                ClickIntCheckUpdate(ref languageValueIndex, RefreshLanguageValue);
                break;
            case OptionName.DashAdjust:
                ClickBoolCheckUpdate(ref isDashAdjust, RefreshDashAdjustValue);
                break;
            case OptionName.Force8DirDash:
                ClickBoolCheckUpdate(ref isForce8DirDash, RefreshForce8DirDash);
                break;
            case OptionName.LowWhiteMode:
                ClickBoolCheckUpdate(ref isLowWhiteMode, RefreshLowWhiteMode);
                break;
            case OptionName.ColorBlindMode:
                ClickIntCheckUpdate(ref colorBlindValueIndex, RefreshColorBlindMode);
                break;
            case OptionName.TittleBG:
                ClickIntCheckUpdate(ref tittleBGIndex, RefreshTittleBGValue);
                break;
            case OptionName.MainSkin:
                ClickIntCheckUpdate(ref mainSkinIndex, RefreshMainSkinValue);
                break;
            case OptionName.GirlSkin:
                ClickIntCheckUpdate(ref girlSkinIndex, RefreshGirlSkinValue);
                break;
            case OptionName.Vibrate:
                ClickBoolCheckUpdate(ref isVibrate, RefreshVibrate);
                break;
            case OptionName.DashShowTip:
                ClickBoolCheckUpdate(ref isDashShowTip, RefreshDashShowTipValue);
                break;
        }

        // Enter confirms the entered row only after DelayAction has set isSetting. It is refused
        // with a warning while a locked skin is on display.
        if (isSetting)
        {
            if (MyControll.m.ClickButton(BtnKey.Enter))
            {
                if (isBlockEnter)
                {
                    MyGame.m.uiWarningMessage.SetText(MyGame.m.resDataBase.GetLanguageAssetData("langUI", "uiWarningNoteUnlockItem", true));
                    MyGame.m.uiWarningMessage.Open();
                }
                else
                {
                    // Clearing isSetting and currentOptionName first stops Update from handling
                    // further Left/Right or Enter presses for this row.
                    isSetting = false;
                    this.currentOptionName = OptionName.None;
                    MyGame.m.uiSupportPage.Hide();
                    // Unlocks the list that DoFocusSelectOption locked and marks its current row
                    // as selected again.
                    RefresUICommonSelectManager(currentSelectManager);
                    CancelFocusSelectOption();
                    // Ends with the main-list tip bar, replacing whichever bar
                    // CancelFocusSelectOption chose for the manager.
                    ActionTipBarChange(0);

                    SoundManager.m.Play("clickOption", true);
                }
            }
        }
    }

    /// <summary>
    /// Left lowers the value by one and Right raises it by one; Left wins when both register in the
    /// same frame. The value is not bounded here, so the action must wrap or clamp it. For example,
    /// music at 10 plus Right gives 11, which RefreshMuiscView clamps back to 10 while the switch
    /// sound still plays.
    /// </summary>
    private void ClickIntCheckUpdate(ref int currentValue, Action action)
    {
        bool isClicked = false;

        if (MyControll.m.ClickButton(BtnKey.Left))
        {
            currentValue--;
            isClicked = true;
        }
        else if (MyControll.m.ClickButton(BtnKey.Right))
        {
            currentValue++;
            isClicked = true;
        }

        if (isClicked)
        {
            SoundManager.m.Play("switchOption", true);

            if (action != null)
            {
                action();
            }
        }
    }

    /// <summary>
    /// Either direction flips the flag, so Left and Right behave the same. The sound and the action
    /// only run when a press was read.
    /// </summary>
    private void ClickBoolCheckUpdate(ref bool currentBoolean, Action action)
    {
        if (MyControll.m.ClickButton(BtnKey.Left))
        {
            currentBoolean = !currentBoolean;
            SoundManager.m.Play("switchOption", true);

            if (action != null)
            {
                action();
            }
        }
        else if (MyControll.m.ClickButton(BtnKey.Right))
        {
            currentBoolean = !currentBoolean;
            SoundManager.m.Play("switchOption", true);

            if (action != null)
            {
                action();
            }
        }
    }

    /// <summary>
    /// Until MyHash.waitMiniSce has elapsed, Update's confirm check stays off. An Enter read right
    /// as the row is entered therefore does not confirm it at once.
    /// </summary>
    private IEnumerator DelayAction()
    {
        yield return MyHash.waitMiniSce;
        isSetting = true;
    }

    /// <summary>
    /// Dims every row except the one at index to half opacity and leaves that row as it is.
    /// CancelFocusSelectOption later sets all rows back to 1.
    /// </summary>
    private void AllOptionAlphaExceptOne(int index, CanvasGroup[] canvasGroups)
    {
        for (int i = 0; i < canvasGroups.Length; i++)
        {
            if (i != index)
            {
                canvasGroups[i].alpha = 0.5f;
            }
        }
    }

    private void EnterOption()
    {
        // Rows are matched by position: 0 music, 1 sound, 2 resolution, 3 window mode, 4 language,
        // 5 difficulty, 6 key page, 7 support page, 8 skin page, 9 reload from file. Reordering
        // the rows requires changing these cases.
        switch (uiCommonSelectManager.GetSelectIndex())
        {
            case 0:
                this.currentOptionName = OptionName.Music;
                DoFocusSelectOption(uiCommonSelectManager, optionsCanvasGroups);
                break;
            case 1:
                this.currentOptionName = OptionName.Sound;
                DoFocusSelectOption(uiCommonSelectManager, optionsCanvasGroups);
                break;
            case 2:
                this.currentOptionName = OptionName.Resolution;
                DoFocusSelectOption(uiCommonSelectManager, optionsCanvasGroups);
                break;
            case 3:
                this.currentOptionName = OptionName.WindowMode;
                DoFocusSelectOption(uiCommonSelectManager, optionsCanvasGroups);
                break;
            case 4:
                // Language cannot be entered during a game. The warning is shown and the list is
                // left unlocked, with nothing focused.
                if (MyGame.isInGame)
                {
                    MyGame.m.uiWarningMessage.SetText(MyGame.m.resDataBase.GetLanguageAssetData("langUI", "uiWarningInGameBlockSetting", true));
                    MyGame.m.uiWarningMessage.Open();
                    return;
                }

                this.currentOptionName = OptionName.Language;
                DoFocusSelectOption(uiCommonSelectManager, optionsCanvasGroups);
                break;
            case 5:
                this.currentOptionName = OptionName.DifficultyValue;
                DoFocusSelectOption(uiCommonSelectManager, optionsCanvasGroups);
                break;
            case 6:
                // Switches page instead of focusing a row. The key rows are relabelled from the
                // current bindings before use.
                uiCommonSelectManager.HideOption();
                uiCommonSelectPageKeyCodeManager.ShowOption();

                ActionTipBarChange(1);

                MyGame.m.uiCommonFrameBg.SetTabletText("ui_tiitleKeysPage");
                RefreshKeyCodePage();

                break;
            case 7:
                // Clears any entered option before showing the support page, so Update does not
                // keep editing a value from the main list.
                this.currentOptionName = OptionName.None;
                uiCommonSelectManager.HideOption();
                uiCommonSelectSupportManager.ShowOption();

                ActionTipBarChange(2);

                MyGame.m.uiCommonFrameBg.SetTabletText("ui_tiitleSupportPage");

                RefresUICommonSelectManager(uiCommonSelectSupportManager);

                // Greys the rows of each unlock kind that has nothing unlocked.
                // SkinPageEnterOption refuses those rows with a warning.
                if (MyGame.m.achievementManager.currentUnLockTittleBgs.Count == 0)
                {
                    uiCommonSelectSupportManager.GetOption("settingOptionTittleBG").SetTextColor(GameCommonColor.selectBlockColor);
                    uiCommonSelectSupportManager.GetOption("settingOptionTittleBG").SetSubTextColor(GameCommonColor.selectBlockColor, false);
                }
                if (MyGame.m.achievementManager.currentUnLockSnakeSkins.Count == 0)
                {
                    uiCommonSelectSupportManager.GetOption("settingOptionSnakeSkin").SetTextColor(GameCommonColor.selectBlockColor);
                    uiCommonSelectSupportManager.GetOption("settingOptionSnakeSkin").SetSubTextColor(GameCommonColor.selectBlockColor, false);
                }
                if (MyGame.m.achievementManager.currentUnLockFeSkins.Count == 0)
                {
                    uiCommonSelectSupportManager.GetOption("settingOptionFe").SetTextColor(GameCommonColor.selectBlockColor);
                    uiCommonSelectSupportManager.GetOption("settingOptionFe").SetSubTextColor(GameCommonColor.selectBlockColor, false);
                }
                // The badge reveal coroutine is stored so that leaving the page can stop it
                // partway through.
                this.coroutine = StartCoroutine(IUnlockIconPerformer());
                break;
            case 8:
                this.currentOptionName = OptionName.None;
                uiCommonSelectManager.HideOption();
                uiCommonSelectSkinManager.ShowOption();

                ActionTipBarChange(2);

                MyGame.m.uiCommonFrameBg.SetTabletText("ui_tiitleSupportPage");

                RefresUICommonSelectManager(uiCommonSelectSkinManager);

                if (MyGame.m.achievementManager.currentUnLockTittleBgs.Count == 0)
                {
                    uiCommonSelectSkinManager.GetOption("settingOptionTittleBG").SetTextColor(GameCommonColor.selectBlockColor);
                    uiCommonSelectSkinManager.GetOption("settingOptionTittleBG").SetSubTextColor(GameCommonColor.selectBlockColor, false);
                }
                if (MyGame.m.achievementManager.currentUnLockSnakeSkins.Count == 0)
                {
                    uiCommonSelectSkinManager.GetOption("settingOptionSnakeSkin").SetTextColor(GameCommonColor.selectBlockColor);
                    uiCommonSelectSkinManager.GetOption("settingOptionSnakeSkin").SetSubTextColor(GameCommonColor.selectBlockColor, false);
                }
                if (MyGame.m.achievementManager.currentUnLockFeSkins.Count == 0)
                {
                    uiCommonSelectSkinManager.GetOption("settingOptionFe").SetTextColor(GameCommonColor.selectBlockColor);
                    uiCommonSelectSkinManager.GetOption("settingOptionFe").SetSubTextColor(GameCommonColor.selectBlockColor, false);
                }
                this.coroutine = StartCoroutine(IUnlockIconPerformer());
                break;
            case 9:
                // Reloads and applies the stored file. This replaces every value changed since the
                // last save, because Apply reruns all refreshes.
                this.Load();
                break;
        }
    }

    /// <summary>
    /// Indexes 0 and 1 show the same save-and-exit tips for the main and key lists. Index 2 uses a
    /// return label for the support and skin pages, 3 shows confirm with Left/Right while a row is
    /// entered, and 4 shows a single text tip during key capture. Any other index changes nothing.
    /// </summary>
    private void ActionTipBarChange(int index)
    {
        switch (index)
        {
            case 0:
                MyGame.m.uiButtonActionTipBar.Open();
                MyGame.m.uiButtonActionTipBar.ActiveActionOptionTip("uiSetting_optionSaveAndExit", BtnKey.Esc, BtnKey.None, null);
                MyGame.m.uiButtonActionTipBar.ActiveActionOptionTip("uiOptionTipBarEdit", BtnKey.Enter, BtnKey.None, null);
                MyGame.m.uiButtonActionTipBar.ActiveActionOptionTip("uiActionSwitchOptions", BtnKey.Up, BtnKey.Down, null);
                break;
            case 1:
                MyGame.m.uiButtonActionTipBar.Open();
                MyGame.m.uiButtonActionTipBar.ActiveActionOptionTip("uiSetting_optionSaveAndExit", BtnKey.Esc, BtnKey.None, null);
                MyGame.m.uiButtonActionTipBar.ActiveActionOptionTip("uiOptionTipBarEdit", BtnKey.Enter, BtnKey.None, null);
                MyGame.m.uiButtonActionTipBar.ActiveActionOptionTip("uiActionSwitchOptions", BtnKey.Up, BtnKey.Down, null);
                break;
            case 2:
                MyGame.m.uiButtonActionTipBar.Open();
                MyGame.m.uiButtonActionTipBar.ActiveActionOptionTip("uiInGameMenuBattle_Return", BtnKey.Esc, BtnKey.None, null);
                MyGame.m.uiButtonActionTipBar.ActiveActionOptionTip("uiOptionTipBarEdit", BtnKey.Enter, BtnKey.None, null);
                MyGame.m.uiButtonActionTipBar.ActiveActionOptionTip("uiActionSwitchOptions", BtnKey.Up, BtnKey.Down, null);
                break;
            case 3:
                MyGame.m.uiButtonActionTipBar.Open();
                MyGame.m.uiButtonActionTipBar.ActiveActionOptionTip("uiSelectOption_Confirmed", BtnKey.Enter, BtnKey.None, null);
                MyGame.m.uiButtonActionTipBar.ActiveActionOptionTip("uiActionSwitchOptions", BtnKey.Left, BtnKey.Right, null);
                break;
            case 4:
                MyGame.m.uiButtonActionTipBar.Open();
                MyGame.m.uiButtonActionTipBar.ActiveActionOnlyTextTip(MyGame.m.resDataBase.GetLanguageAssetData("langUI", "uiActionTip", true));
                break;
        }
    }

    /// <summary>
    /// Takes one pool element for each owned flag, in a fixed order, and sets its sprite and label
    /// with everything hidden. It then reveals the badges one per second and fires t_trigger on
    /// each. A null from Create skips that badge, and with no flag set the coroutine ends at once.
    /// </summary>
    private IEnumerator IUnlockIconPerformer()
    {
        List<CommonPoolElement> commonPoolElements = new List<CommonPoolElement>();

        if (AchievementManager.isClearTheGame)
        {
            CommonPoolElement t = unlockIconPool.Create();
            if (t != null)
            {
                commonPoolElements.Add(t);
                t.GetImage().sprite = MyGame.m.resDataBase.GetSprite("SpriteUnlockIcon", "unlockIconBg_ClearTheGame");
                t.GetTextMesh().text = GameKeyWord.KeyTagCoverted("[proveClearTheGame]", false);
                // Kept disabled until the reveal loop, so the badges appear one after another
                // rather than all at once.
                t.GetAnimator().enabled = false;
                t.GetImage().enabled = false;
                t.GetTextMesh().enabled = false;
                t = null;
            }
        }

        if (AchievementManager.isDLC_Extra)
        {
            CommonPoolElement t = unlockIconPool.Create();
            if (t != null)
            {
                commonPoolElements.Add(t);
                t.GetImage().sprite = MyGame.m.resDataBase.GetSprite("SpriteUnlockIcon", "unlockIconBg_Extra");
                t.GetTextMesh().text = GameKeyWord.KeyTagCoverted("[proveExtraDLC]", false);
                t.GetAnimator().enabled = false;
                t.GetImage().enabled = false;
                t.GetTextMesh().enabled = false;
                t = null;
            }
        }

        if (AchievementManager.isDLC_Crowdfunding)
        {
            CommonPoolElement t = unlockIconPool.Create();
            if (t != null)
            {
                commonPoolElements.Add(t);
                t.GetImage().sprite = MyGame.m.resDataBase.GetSprite("SpriteUnlockIcon", "unlockIconBg_Founding02");
                t.GetTextMesh().text = GameKeyWord.KeyTagCoverted("[proveFundingDLC]", false);
                t.GetAnimator().enabled = false;
                t.GetImage().enabled = false;
                t.GetTextMesh().enabled = false;
                t = null;
            }
        }

        if (AchievementManager.isDLC_HalloweenMini)
        {
            CommonPoolElement t = unlockIconPool.Create();
            if (t != null)
            {
                commonPoolElements.Add(t);
                t.GetImage().sprite = MyGame.m.resDataBase.GetSprite("SpriteUnlockIcon", "unlockIconBg_HalloweenMini");
                t.GetTextMesh().text = GameKeyWord.KeyTagCoverted("[proveHalloweenMiniDLC]", false);
                t.GetAnimator().enabled = false;
                t.GetImage().enabled = false;
                t.GetTextMesh().enabled = false;
                t = null;
            }
        }

        foreach (var item in commonPoolElements)
        {
            item.GetTextMesh().enabled = true;
            item.GetImage().enabled = true;
            item.GetAnimator().enabled = true;
            item.GetAnimator().SetTrigger("t_trigger");
            // The wait comes after each reveal, so with three badges the last one appears two
            // seconds after the first.
            yield return new WaitForSeconds(1f);
        }
    }

    private void KeyCodeManagerEnterOption()
    {
        BtnKey btnKey = BtnKey.None;

        // The row index picks the action. For rows holding None, the stringKeys entry at the same
        // index decides what the row does.
        btnKey = btnKeys[uiCommonSelectPageKeyCodeManager.GetSelectIndex()];

        if (btnKey == BtnKey.None)
        {
            string indexString = stringKeys[uiCommonSelectPageKeyCodeManager.GetSelectIndex()];
            if (indexString == "uiKeySetting_Move")
            {
                // The move group only cycles when the active device is not a controller. It
                // alternates 0, 1, 0, and the binding switch and page redraw happen at once.
                if (!GameKeyWord.isCurrentControll)
                {
                    currentJsonKeySetting.moveGroupKeyIndex++;
                    if (currentJsonKeySetting.moveGroupKeyIndex > 1)
                    {
                        currentJsonKeySetting.moveGroupKeyIndex = 0;
                    }
                    MyControll.m.SwitchMoveGroupKeyCode(currentJsonKeySetting.moveGroupKeyIndex);
                    RefreshKeyCodePage();
                }
            }
            else if (indexString == "uiSetting_optionDefault")
            {
                // Defaults are restored only if the user confirms, with ButtonOptionDefault as the
                // confirm callback. The key-list manager is handed to the dialog together with the
                // question.
                MyGame.m.uiConfirmAsking.SetQuestion(MyGame.m.resDataBase.GetLanguageAssetData("langUI", "uiConfirmAskingRevertDefault", false), uiCommonSelectPageKeyCodeManager, null, BtnKey.Cancel, MyGame.m.resDataBase.GetLanguageAssetData("langUI", "uiCommon_Cancel", false), ButtonOptionDefault, BtnKey.Enter, MyGame.m.resDataBase.GetLanguageAssetData("langUI", "uiSelectOption_Confirmed", false));
                MyGame.m.uiConfirmAsking.Open();
            }
            else if (indexString == "uiInGameMenuBattle_Return")
            {
                ExitGameSetPage();
            }
        }
        else
        {
            // Enter and the four directions cannot be rebound. With the btnKeys set in Awake,
            // choosing row 2 (Enter) lands here and only shows a warning.
            if (btnKey == BtnKey.Down || btnKey == BtnKey.Up || btnKey == BtnKey.Left || btnKey == BtnKey.Right || btnKey == BtnKey.Enter)
            {
                MyGame.m.uiWarningMessage.SetText(MyGame.m.resDataBase.GetLanguageAssetData("langUI", "uiWarningCantDoOption", true));
                MyGame.m.uiWarningMessage.Open();
            }
            else
            {
                // Starts capture for this action and hands over KeyCodeManagerEnterOptionDone as
                // the callback that unlocks the rows again. The row flashes and the others dim
                // while capture runs.
                MyControll.m.ChangeKeyCode(btnKey, KeyCodeManagerEnterOptionDone);
                uiCommonSelectPageKeyCodeManager.GetOptionCurrentElement().stabilityFlash.enabled = true;
                DoFocusSelectOption(uiCommonSelectPageKeyCodeManager, optionsKeysCanvas);
            }
        }
    }

    /// <summary>
    /// Resets the keyboard and gamepad bindings and the move group to 0, then redraws the page.
    /// Nothing is written until SaveKeyCode runs when the page is left.
    /// </summary>
    private void ButtonOptionDefault()
    {
        MyControll.m.KeyCodeDefault();
        MyControll.m.GamePadDefault();
        currentJsonKeySetting.moveGroupKeyIndex = 0;
        MyControll.m.SwitchMoveGroupKeyCode(currentJsonKeySetting.moveGroupKeyIndex);
        RefreshKeyCodePage();
    }

    /// <summary>
    /// Uses the same values that Load uses as defaults for these six settings. Each refresh
    /// relabels its row and applies or copies the value, so Save picks the reset up.
    /// </summary>
    private void SupportOptionDefault()
    {
        isDashAdjust = true;
        isDashShowTip = false;
        isForce8DirDash = false;
        isLowWhiteMode = false;
        isVibrate = true;
        colorBlindValueIndex = 0;

        RefreshDashAdjustValue();
        RefreshForce8DirDash();
        RefreshLowWhiteMode();
        RefreshColorBlindMode();
        RefreshVibrate();
        RefreshDashShowTipValue();
    }

    /// <summary>
    /// Returns from any sub-page to the main list. It hides all three sub-pages, stops the badge
    /// coroutine, sleeps the pool, hides the description text, and restores the main title and tip
    /// bar.
    /// </summary>
    private void ExitGameSetPage()
    {
        uiCommonSelectSkinManager.HideOption();
        uiCommonSelectSupportManager.HideOption();
        uiCommonSelectPageKeyCodeManager.HideOption();
        if (this.coroutine != null)
        {
            StopCoroutine(coroutine);
        }
        unlockIconPool.AllSleep();
        this.uiCommonSelectManager.ShowOption();
        unlockTipTextMesh.gameObject.SetActive(false);
        MyGame.m.uiCommonFrameBg.SetTabletText("ui_tiitleSettingPage");
        ActionTipBarChange(0);
    }

    /// <summary>
    /// Undoes the locking done for key capture. It unlocks all rows and the manager, redraws the
    /// bindings so conflicts turn red, and re-selects the same index to refresh its highlight. It
    /// also clears isSetting so Update no longer waits for a confirm.
    /// </summary>
    private void KeyCodeManagerEnterOptionDone()
    {
        foreach (var item in uiCommonSelectPageKeyCodeManager.currentUICustomOptionElements)
        {
            item.SelectedLocking(false);
        }

        uiCommonSelectPageKeyCodeManager.Lock(false);
        RefreshKeyCodePage();
        uiCommonSelectPageKeyCodeManager.SetSelectIndexForce(uiCommonSelectPageKeyCodeManager.GetSelectIndex());

        this.isSetting = false;

        CancelFocusSelectOption();
    }

    private void SupportPageEnterOption()
    {
        // Support rows are matched by button tag rather than index, so their order on the page can
        // change without editing these cases.
        string currnetButtonTag = uiCommonSelectSupportManager.GetSelectButtonTag();
        switch (currnetButtonTag)
        {
            case "settingOptionDash":
                currentOptionName = OptionName.DashAdjust;
                DoFocusSelectOption(uiCommonSelectSupportManager, optionsSupportCanvasGroups);
                break;
            case "settingOptionArrowDashDisplay":
                currentOptionName = OptionName.DashShowTip;
                DoFocusSelectOption(uiCommonSelectSupportManager, optionsSupportCanvasGroups);
                break;
            case "settingOptionArrowVibrate":
                currentOptionName = OptionName.Vibrate;
                DoFocusSelectOption(uiCommonSelectSupportManager, optionsSupportCanvasGroups);
                break;
            case "settingForce8DirDash":
                currentOptionName = OptionName.Force8DirDash;
                DoFocusSelectOption(uiCommonSelectSupportManager, optionsSupportCanvasGroups);
                break;
            case "settingOptionArrowLowWhiteMode":
                currentOptionName = OptionName.LowWhiteMode;
                DoFocusSelectOption(uiCommonSelectSupportManager, optionsSupportCanvasGroups);
                break;
            case "settingOptionArrowColorBlindMode":
                currentOptionName = OptionName.ColorBlindMode;
                DoFocusSelectOption(uiCommonSelectSupportManager, optionsSupportCanvasGroups);
                break;
            case "settingOptionDefault":

                // Restoring the support defaults asks for confirmation first. SupportOptionDefault
                // runs only on Enter in the dialog.
                MyGame.m.uiConfirmAsking.SetQuestion(MyGame.m.resDataBase.GetLanguageAssetData("langUI", "uiConfirmAskingRevertDefault", false), uiCommonSelectSupportManager, null, BtnKey.Cancel, MyGame.m.resDataBase.GetLanguageAssetData("langUI", "uiCommon_Cancel", false), SupportOptionDefault, BtnKey.Enter, MyGame.m.resDataBase.GetLanguageAssetData("langUI", "uiSelectOption_Confirmed", false));
                MyGame.m.uiConfirmAsking.Open();
                break;
        }
    }

    private void SkinPageEnterOption()
    {
        // A skin kind can only be entered when at least one item of it is unlocked. Otherwise a
        // warning replaces focusing and the list stays free.
        string currentButtonTag = uiCommonSelectSkinManager.GetSelectButtonTag();

        switch (currentButtonTag)
        {
            case "settingOptionTittleBG":
                if (MyGame.m.achievementManager.currentUnLockTittleBgs.Count == 0)
                {
                    MyGame.m.uiWarningMessage.SetText(MyGame.m.resDataBase.GetLanguageAssetData("langUI", "uiWarningNoteUnlockItem", true));
                    MyGame.m.uiWarningMessage.Open();
                }
                else
                {
                    currentOptionName = OptionName.TittleBG;
                    DoFocusSelectOption(uiCommonSelectSkinManager, optionsSkinCanvasGroups);
                }
                break;
            case "settingOptionSnakeSkin":
                if (MyGame.m.achievementManager.currentUnLockSnakeSkins.Count == 0)
                {
                    MyGame.m.uiWarningMessage.SetText(MyGame.m.resDataBase.GetLanguageAssetData("langUI", "uiWarningNoteUnlockItem", true));
                    MyGame.m.uiWarningMessage.Open();
                }
                else
                {
                    currentOptionName = OptionName.MainSkin;
                    DoFocusSelectOption(uiCommonSelectSkinManager, optionsSkinCanvasGroups);
                }
                break;
            case "settingOptionFe":
                if (MyGame.m.achievementManager.currentUnLockFeSkins.Count == 0)
                {
                    MyGame.m.uiWarningMessage.SetText(MyGame.m.resDataBase.GetLanguageAssetData("langUI", "uiWarningNoteUnlockItem", true));
                    MyGame.m.uiWarningMessage.Open();
                }
                else
                {
                    currentOptionName = OptionName.GirlSkin;
                    DoFocusSelectOption(uiCommonSelectSkinManager, optionsSkinCanvasGroups);
                }
                break;
        }
    }

    /// <summary>
    /// Saves before closing so that changes made on this visit persist. During a game the in-game
    /// menu closes as well; otherwise control goes back to the main menu.
    /// </summary>
    private void OnEsc()
    {
        Save();

        if (MyGame.isInGame)
        {
            MyGame.m.uiInGameMenu.Close();
            this.Close();
        }
        else
        {
            this.Close();
            MyGame.m.uiListTabsManager.BackToMainMemu(false);
        }
    }

    /// <summary>
    /// Leaving the key page is blocked while any two actions share a key. IsAllCheckHasSameKey has
    /// already shown the warning naming one of them.
    /// </summary>
    private void OnEscKeyCodeManager()
    {
        if (IsAllCheckHasSameKey())
        {
            return;
        }

        SaveKeyCode();
        // Called after SaveKeyCode has applied the new bindings.
        GameKeyWord.ControllerTagRefresh();

        ExitGameSetPage();
    }

    /// <summary>
    /// Shared Esc handler of the support and skin pages. Nothing is saved here; settings are only
    /// written by the main list's Esc.
    /// </summary>
    private void OnEscSupportSettingOption()
    {
        currentOptionName = OptionName.None;
        ExitGameSetPage();
    }

    /// <summary>
    /// Enters the selected row of a manager. It records and locks the manager, schedules isSetting
    /// through DelayAction, locks the row and dims the others. The key manager gets the capture
    /// tip, and the other three get the Left/Right tip.
    /// </summary>
    private void DoFocusSelectOption(UICommonSelectManager selectManager, CanvasGroup[] canvasGroups)
    {
        this.currentSelectManager = selectManager;
        this.currentSelectManager.Lock(true);
        StartCoroutine(DelayAction());
        this.currentSelectManager.currentUICustomOptionElements[this.currentSelectManager.GetSelectIndex()].SelectedLocking(true);
        AllOptionAlphaExceptOne(this.currentSelectManager.GetSelectIndex(), canvasGroups);

        if (currentSelectManager == this.uiCommonSelectManager || currentSelectManager == this.uiCommonSelectSupportManager || currentSelectManager == this.uiCommonSelectSkinManager)
        {
            ActionTipBarChange(3);
        }
        else if (currentSelectManager == this.uiCommonSelectPageKeyCodeManager)
        {
            ActionTipBarChange(4);
        }
    }

    /// <summary>
    /// Reverses DoFocusSelectOption on all four lists at once, whichever one was entered. It
    /// restores full opacity, turns off every capture flash, and returns the music and sound bars
    /// from the bright colour to the normal lit colour. The canvas arrays are null-checked because
    /// InitOnce calls this before building them.
    /// </summary>
    private void CancelFocusSelectOption()
    {
        //不再焦點在選項時，讓其他項目恢復不透明  

        if (optionsCanvasGroups != null)
        {
            foreach (var item in optionsCanvasGroups)
            {
                item.alpha = 1;
            }
        }

        if (optionsSupportCanvasGroups != null)
        {
            foreach (var item in optionsSupportCanvasGroups)
            {
                item.alpha = 1;
            }
        }

        if (optionsKeysCanvas != null)
        {
            foreach (var item in optionsKeysCanvas)
            {
                item.alpha = 1;
            }
        }

        if (optionsSkinCanvasGroups != null)
        {
            foreach (var item in optionsSkinCanvasGroups)
            {
                item.alpha = 1;
            }
        }

        foreach (var item in uiCommonSelectPageKeyCodeManager.currentUICustomOptionElements)
        {
            item.stabilityFlash.enabled = false;
        }

        // Only lit bars can carry optionScaleColorLight, so unlit bars in optionScaleColorDark
        // keep their colour.
        foreach (var item in musicImages)
        {
            if (item.color == GameCommonColor.optionScaleColorLight)
            {
                item.color = GameCommonColor.optionWordColorDark;
            }
        }

        foreach (var item in soundImages)
        {
            if (item.color == GameCommonColor.optionScaleColorLight)
            {
                item.color = GameCommonColor.optionWordColorDark;
            }
        }

        if (currentSelectManager == this.uiCommonSelectManager)
        {
            ActionTipBarChange(0);
        }
        else if (currentSelectManager == this.uiCommonSelectSupportManager || currentSelectManager == this.uiCommonSelectSkinManager)
        {
            ActionTipBarChange(2);
        }
        else if (currentSelectManager == this.uiCommonSelectPageKeyCodeManager)
        {
            ActionTipBarChange(1);
        }
    }

    /// <summary>
    /// Runs on each cursor move in the main list. Both volume bar sets are drawn in the unselected
    /// style first, then the one under the cursor (row 0 music, row 1 sound) is drawn in the
    /// selected style.
    /// </summary>
    private void SelectOption()
    {
        //把所有的加減視覺樣式都刷新一次
        RefreshSacleImages(musicImages, musicVolume, false);
        RefreshSacleImages(soundImages, soundVolume, false);

        switch (uiCommonSelectManager.GetSelectIndex())
        {
            case 0:
                RefreshSacleImages(musicImages, musicVolume, true);
                break;
            case 1:
                RefreshSacleImages(soundImages, soundVolume, true);
                break;
        }
    }

    private void SelectKeyCodeManagerOption()
    {
    }

    private void SelectSupportSettingOption()
    {
        // Shows the description for the support row under the cursor in unlockTipTextMesh. The
        // back row hides it, and the old-art row and any unlisted tag leave the last description
        // in place.
        switch (uiCommonSelectSupportManager.GetSelectButtonTag())
        {
            case "settingOptionDash":
                // Deactivating before activating makes the text object go through a fresh disable
                // and enable each time the cursor moves, even if it was already shown.
                unlockTipTextMesh.gameObject.SetActive(false);

                unlockTipTextMesh.gameObject.SetActive(true);
                unlockTipTextMesh.text = MyGame.m.resDataBase.GetLanguageAssetData("langUI", "uiSetting_optionDashAdjustDes");
                break;
            case "settingOptionArrowDashDisplay":
                unlockTipTextMesh.gameObject.SetActive(false);

                unlockTipTextMesh.gameObject.SetActive(true);
                unlockTipTextMesh.text = MyGame.m.resDataBase.GetLanguageAssetData("langUI", "uiSetting_optionDashShowTipDes");
                break;
            case "settingOptionArrowVibrate":
                unlockTipTextMesh.gameObject.SetActive(false);

                unlockTipTextMesh.gameObject.SetActive(true);
                unlockTipTextMesh.text = MyGame.m.resDataBase.GetLanguageAssetData("langUI", "uiSetting_optionVibrateDes");
                break;
            case "settingForce8DirDash":
                unlockTipTextMesh.gameObject.SetActive(false);

                unlockTipTextMesh.gameObject.SetActive(true);
                unlockTipTextMesh.text = MyGame.m.resDataBase.GetLanguageAssetData("langUI", "uiSetting_optionForce8DirDashDes");
                break;
            case "settingOptionArrowLowWhiteMode":
                unlockTipTextMesh.gameObject.SetActive(false);

                unlockTipTextMesh.gameObject.SetActive(true);
                unlockTipTextMesh.text = MyGame.m.resDataBase.GetLanguageAssetData("langUI", "uiSetting_optionLowWhiteModeDes");
                break;
            case "settingOptionArrowColorBlindMode":
                unlockTipTextMesh.gameObject.SetActive(false);

                unlockTipTextMesh.gameObject.SetActive(true);
                unlockTipTextMesh.text = MyGame.m.resDataBase.GetLanguageAssetData("langUI", "uiSetting_optionColorBlindDes");
                break;
            case "settingOptionTittleBG":
                unlockTipTextMesh.gameObject.SetActive(false);

                unlockTipTextMesh.gameObject.SetActive(true);
                unlockTipTextMesh.text = MyGame.m.resDataBase.GetLanguageAssetData("langUI", "uiSetting_optionTittleBGDes");
                break;
            case "settingOptionSnakeSkin":
                unlockTipTextMesh.gameObject.SetActive(false);

                unlockTipTextMesh.gameObject.SetActive(true);
                unlockTipTextMesh.text = MyGame.m.resDataBase.GetLanguageAssetData("langUI", "uiSetting_optionMainSkinDes");
                break;
            case "settingOptionOldArt":
                break;
            case "settingOptionFe":
                unlockTipTextMesh.gameObject.SetActive(false);

                unlockTipTextMesh.gameObject.SetActive(true);
                unlockTipTextMesh.text = MyGame.m.resDataBase.GetLanguageAssetData("langUI", "uiSetting_optionGirlSkinDes");
                break;
            case "settingOptionBack":
                unlockTipTextMesh.gameObject.SetActive(false);
                break;
        }
    }

    private void SelectSkinSettingOption()
    {
        // Uses the same description logic as the support page, for the three skin rows and the
        // back row.
        switch (uiCommonSelectSkinManager.GetSelectButtonTag())
        {
            case "settingOptionTittleBG":
                unlockTipTextMesh.gameObject.SetActive(false);

                unlockTipTextMesh.gameObject.SetActive(true);
                unlockTipTextMesh.text = MyGame.m.resDataBase.GetLanguageAssetData("langUI", "uiSetting_optionTittleBGDes");
                break;
            case "settingOptionSnakeSkin":
                unlockTipTextMesh.gameObject.SetActive(false);

                unlockTipTextMesh.gameObject.SetActive(true);
                unlockTipTextMesh.text = MyGame.m.resDataBase.GetLanguageAssetData("langUI", "uiSetting_optionMainSkinDes");
                break;
            case "settingOptionFe":
                unlockTipTextMesh.gameObject.SetActive(false);

                unlockTipTextMesh.gameObject.SetActive(true);
                unlockTipTextMesh.text = MyGame.m.resDataBase.GetLanguageAssetData("langUI", "uiSetting_optionGirlSkinDes");
                break;
            case "settingOptionBack":
                unlockTipTextMesh.gameObject.SetActive(false);
                break;
        }
    }

    /// <summary>
    /// JsonUtility serialises only the public and [SerializeField] fields of the object. Anything
    /// else in JsonPhoneSetting or JsonKeySetting is not written.
    /// </summary>
    private string GetJson<T>(T classObject)
    {
        return JsonUtility.ToJson(classObject);
    }

    public override void Open()
    {
        // The base open runs first. Everything after it resets the page to the main list and
        // reloads both files, so the page shows stored values rather than edits left over from
        // before.
        base.Open();

        ActionTipBarChange(0);
        MyGame.m.uiCommonFrameBg.SetTabletText("ui_tiitleSettingPage");
        foreach (var item in uiCommonSelectManager.currentUICustomOptionElements)
        {
            item.SelectedLocking(false);
        }
        uiCommonSelectManager.ShowOption();
        uiCommonSelectPageKeyCodeManager.HideOption();
        if (this.coroutine != null)
        {
            StopCoroutine(coroutine);
        }
        unlockIconPool.AllSleep();
        uiCommonSelectSupportManager.HideOption();
        uiCommonSelectSkinManager.HideOption();
        Load();
        LoadKeyCode();
    }

    public override void Close()
    {
        //攔截獎勵不可解開頁面說明
        unlockTipTextMesh.gameObject.SetActive(false);


        uiCommonSelectManager.HideOption();
        uiCommonSelectPageKeyCodeManager.HideOption();
        if (this.coroutine != null)
        {
            StopCoroutine(coroutine);
        }
        unlockIconPool.AllSleep();
        uiCommonSelectSupportManager.HideOption();
        uiCommonSelectSkinManager.HideOption();
        Hide();
        base.Close();
        MyGame.m.uiButtonActionTipBar.Close();
    }

    /// <summary>
    /// 存檔
    /// </summary>
    public void Save()
    {
        // Several values come from live state rather than this class's fields: Screen.fullScreen,
        // QualitySettings.vSyncCount, the MyGame.m support fields and the current skin tag. A
        // change is therefore only saved once its refresh has run. Difficulty is converted back to
        // setting order, so game value 0 is stored as 1.
        currentJsonPhoneSetting.RefreshValue(
            musicVolume, soundVolume, Screen.fullScreen, screenPickIndex,
            ToSettingDifficulty(MyGame.difficultyValue), languageValueIndex,
            MyGame.m.supportSettingDashAdjust, MyGame.m.supportSettingTittleBgTag, MyGame.m.stand.currentSpriteTag,
            MyGame.m.supportSettingOriginArt, MyGame.m.supportSettingGirlSkinTag,
            MyGame.m.supportSettingForce8DirDash, QualitySettings.vSyncCount, MyGame.m.supportSettingLowWhiteMode,
            MyGame.m.supportSettingVibrate, colorBlindValueIndex, isDashShowTip
            );

        Save(GetJson<JsonPhoneSetting>(this.currentJsonPhoneSetting), pathSetting);
    }

    /// <summary>
    /// Returns true when any non-ignored key in the array has the same keyboard binding as some
    /// other non-ignored action. Unlike the other checks, Enter and TriggerTalk get no exemption
    /// here. It is used for the four move directions on the Move row.
    /// </summary>
    private bool IsCheckArrayKeyHasSameKey(BtnKey[] btnKeys)
    {
        for (int i = 0; i < btnKeys.Length; i++)
        {
            if (MyControll.m.IsInIgnoreArray(btnKeys[i]) == false)
            {
                foreach (var item in MyControll.m.keyValuePairsPreview)
                {
                    if (btnKeys[i] != item.Key)
                    {
                        if (MyControll.m.IsInIgnoreArray(item.Key) == false)
                        {
                            // Looks the key up by indexer, so every key passed in must exist in
                            // keyValuePairsPreview.
                            if (MyControll.m.keyValuePairsPreview[btnKeys[i]] == item.Value)
                            {
                                return true;
                            }
                        }
                    }
                }
            }
        }
        return false;
    }

    /// <summary>
    /// Checks one action against the gamepad or keyboard preview map, depending on the device.
    /// Item03 never counts as conflicting, ignored actions are skipped, and Enter and TriggerTalk
    /// may share a binding. If Dash and Stay are bound to the same key, this returns true for each,
    /// so both rows turn red.
    /// </summary>
    private bool IsCheckSingleKeyHasSameKey(BtnKey btnKey, bool isPadController)
    {
        if (isPadController)
        {
            foreach (var item in MyControll.m.gamePadValuePairsPreview)
            {
                // Tested inside the loop, so for Item03 the loop still runs but can never return
                // true.
                if (btnKey != BtnKey.Item03)
                {
                    if (btnKey != item.Key)
                    {
                        if (MyControll.m.IsInIgnoreArray(item.Key) == false)
                        {
                            if (!(item.Key == BtnKey.Enter && btnKey == BtnKey.TriggerTalk))
                            {
                                if (!(item.Key == BtnKey.TriggerTalk && btnKey == BtnKey.Enter))
                                {
                                    if (MyControll.m.gamePadValuePairsPreview[btnKey] == item.Value)
                                    {
                                        return true;
                                    }
                                }
                            }

                        }

                    }

                }
            }

        }
        else
        {
            foreach (var item in MyControll.m.keyValuePairsPreview)
            {
                if (btnKey != BtnKey.Item03)
                {
                    if (btnKey != item.Key)
                    {
                        if (MyControll.m.IsInIgnoreArray(item.Key) == false)
                        {
                            if (!(item.Key == BtnKey.Enter && btnKey == BtnKey.TriggerTalk))
                            {
                                if (!(item.Key == BtnKey.TriggerTalk && btnKey == BtnKey.Enter))
                                {
                                    if (MyControll.m.keyValuePairsPreview[btnKey] == item.Value)
                                    {
                                        return true;
                                    }
                                }
                            }
                        }

                    }

                }
            }
        }
        return false;
    }

    /// <summary>
    /// Compares every pair of non-ignored actions, the keyboard map first and then the gamepad map.
    /// On the first clash it warns, naming the outer action of the pair, and returns true. Enter
    /// and TriggerTalk may share a binding.
    /// </summary>
    private bool IsAllCheckHasSameKey()
    {
        foreach (var item in MyControll.m.keyValuePairsPreview)
        {
            foreach (var item2 in MyControll.m.keyValuePairsPreview)
            {
                if (item.Key != item2.Key)
                {
                    // An ignored outer key leaves the inner loop at the first different key, so it
                    // is never compared with anything.
                    if (MyControll.m.IsInIgnoreArray(item.Key))
                    {
                        break;
                    }
                    // An ignored inner key is skipped but the loop carries on, so the outer key is
                    // still compared with the rest.
                    if (MyControll.m.IsInIgnoreArray(item2.Key))
                    {
                        continue;
                    }
                    if (!(item.Key == BtnKey.Enter && item2.Key == BtnKey.TriggerTalk))
                    {
                        if (!(item.Key == BtnKey.TriggerTalk && item2.Key == BtnKey.Enter))
                        {
                            if (item.Value == item2.Value)
                            {
                                MyGame.m.uiWarningMessage.SetText(MyGame.m.resDataBase.GetLanguageAssetData("langUI", "uiKeyConflict", false) + MyControll.m.GetKeyCodeMatch(item.Key, GameKeyWord.currnetControllerType));
                                MyGame.m.uiWarningMessage.Open();
                                return true;
                            }
                        }
                    }
                }
            }
        }

        // Checked only when the keyboard map had no clash, so at most one warning is shown per
        // call.
        foreach (var item in MyControll.m.gamePadValuePairsPreview)
        {
            foreach (var item2 in MyControll.m.gamePadValuePairsPreview)
            {
                if (item.Key != item2.Key)
                {
                    if (MyControll.m.IsInIgnoreArray(item.Key))
                    {
                        break;
                    }
                    if (MyControll.m.IsInIgnoreArray(item2.Key))
                    {
                        continue;
                    }

                    if (!(item.Key == BtnKey.Enter && item2.Key == BtnKey.TriggerTalk))
                    {
                        if (!(item.Key == BtnKey.TriggerTalk && item2.Key == BtnKey.Enter))
                        {
                            if (item.Value == item2.Value)
                            {
                                MyGame.m.uiWarningMessage.SetText(MyGame.m.resDataBase.GetLanguageAssetData("langUI", "uiKeyConflict", false) + MyControll.m.GetKeyCodeMatch(item.Key, GameKeyWord.currnetControllerType));
                                MyGame.m.uiWarningMessage.Open();
                                return true;
                            }
                        }
                    }
                }
            }
        }
        return false;
    }

    public void SaveKeyCode()
    {
        // Applies the preview bindings first, so the data that RefreshValue collects reflects
        // them, and then writes the key file.
        MyControll.m.ApplyChange();

        currentJsonKeySetting.RefreshValue();
        Debug.Log(JsonUtility.ToJson(currentJsonKeySetting));
        Save(GetJson<JsonKeySetting>(this.currentJsonKeySetting), pathKeySetting);
    }

    public void LoadKeyCode()
    {
        // With a readable file, the preview maps are replaced by the stored ones and applied. With
        // empty or missing content, or any exception while loading, defaults are restored and
        // written back at once through SaveKeyCode.
        string realPath = CommonOperateFile.AllPlatformdParsePath(pathKeySetting, false, null);
        Debug.Log(realPath);
        string content = CommonOperateFile.AllPlatformdLoadContent(realPath);

        bool success = false;

        if (string.IsNullOrEmpty(content) == false)
        {
            try
            {
                currentJsonKeySetting = JsonUtility.FromJson<JsonKeySetting>(content);

                // Rebuilds the dictionaries from their serialised form; the maps assigned below
                // are read from it.
                currentJsonKeySetting.JsonDictionaryCovert();
                // The loaded maps become the previews, and ApplyChange then makes them the active
                // bindings.
                MyControll.m.gamePadValuePairsPreview = currentJsonKeySetting.gamePadValuePairs;
                MyControll.m.keyValuePairsPreview = currentJsonKeySetting.keyValuePairs;
                MyControll.m.SwitchMoveGroupKeyCode(currentJsonKeySetting.moveGroupKeyIndex);
                MyControll.m.ApplyChange();
                success = true;
            }
            catch
            {
                Debug.LogError("LoadKeyCode() 讀取 evtadexKeySetting.txt 失敗，跳出錯誤");
            }
        }

        if (!success)
        {
            Debug.Log("找不到按鍵設定檔案");
            MyControll.m.KeyCodeDefault();
            MyControll.m.GamePadDefault();
            // Uses the moveGroupKeyIndex the current object already holds. That is the previous
            // object if FromJson threw, and the newly parsed one if a later step threw.
            MyControll.m.SwitchMoveGroupKeyCode(currentJsonKeySetting.moveGroupKeyIndex);
            SaveKeyCode();
        }

        // Runs on both paths, so the key rows always show the bindings that are in effect after
        // loading.
        RefreshKeyCodePage();
    }

    /// <summary>
    /// Returns true once the content has been written, and false after logging any exception. The
    /// callers in this class ignore the result.
    /// </summary>
    private bool Save(string saveContent, string customPath)
    {
        try
        {
            string path = CommonOperateFile.AllPlatformdParsePath(customPath, false, null);
            CommonOperateFile.AllPlatformdSaveContent(saveContent, path);
            Debug.Log("Evtadex Command:" + path);
            return true;
        }
        catch
        {
            Debug.LogError("有東西錯了");
        }
        return false;
    }

    /// <summary>
    /// 讀檔
    /// </summary>
    public void Load(bool isPreLoad = false)
    {
        // Empty or missing content and a parse exception both lead to the default branch below.
        string realPath = CommonOperateFile.AllPlatformdParsePath(pathSetting, false, null);
        Debug.Log(realPath);
        string content = CommonOperateFile.AllPlatformdLoadContent(realPath);

        bool success = false;

        if (string.IsNullOrEmpty(content) == false)
        {
            try
            {
                // A file that parses but lacks some fields keeps JsonPhoneSetting's own default
                // values for them.
                currentJsonPhoneSetting = JsonUtility.FromJson<JsonPhoneSetting>(content);
                success = true;

            }
            catch
            {
                Debug.LogError("UIGameSetting Load() 讀取 evtadexPhoneSettingEX.txt 失敗，跳出錯誤");
            }
        }

        if (!success)
        {
            Debug.Log("檔案不存在於路徑，因此嘗試創一個預設的設定檔");
            // Defaults are volumes of 5 out of 10, full screen, the last entry of
            // resolutionsFilter, and difficulty row 0 (game difficulty 1). The assist options
            // match SupportOptionDefault, and the skin indexes are 0.
            musicVolume = 5;
            soundVolume = 5;
            isFullScreen = true;
            indexVsync = 0;
            screenPickIndex = resolutionsFilter.Count - 1;
            difficultyValueIndex = 0;

            isDashAdjust = true;
            isDashShowTip = false;
            isForce8DirDash = false;
            tittleBGIndex = 0;
            mainSkinIndex = 0;
            isOriginArt = false;
            girlSkinIndex = 0;
            isLowWhiteMode = false;
            isVibrate = true;
            colorBlindValueIndex = 0;

            try
            {
                // Maps the OS language to an index of languageValueOptionName. Generic and
                // simplified Chinese give 2, traditional Chinese 1, Japanese 3, Russian and
                // Ukrainian 4, Korean 5, and any other language 0.
                switch (Application.systemLanguage)
                {
                    //中文
                    case SystemLanguage.Chinese:
                    case SystemLanguage.ChineseSimplified:
                        languageValueIndex = 2;
                        break;
                    case SystemLanguage.ChineseTraditional:
                        languageValueIndex = 1;
                        break;
                    case SystemLanguage.Japanese:
                        languageValueIndex = 3;
                        break;
                    case SystemLanguage.Russian:
                    case SystemLanguage.Ukrainian:
                        languageValueIndex = 4;
                        break;
                    case SystemLanguage.Korean:
                        languageValueIndex = 5;
                        break;
                    default:
                        //除以上幾種原生語言，全部設置為英文
                        languageValueIndex = 0;
                        break;
                }
            }
            catch
            {

            }

            // Skin tags are written as null, so the new file holds no skin choice until a later
            // Save writes the current tags.
            currentJsonPhoneSetting.RefreshValue(musicVolume, soundVolume, isFullScreen, screenPickIndex, difficultyValueIndex, languageValueIndex, isDashAdjust, null, null, isOriginArt, null, isForce8DirDash, indexVsync, isLowWhiteMode, isVibrate, colorBlindValueIndex, isDashShowTip);
            Save(GetJson<JsonPhoneSetting>(this.currentJsonPhoneSetting), pathSetting);
        }

        // Runs on both paths, so the fields and the game state always follow
        // currentJsonPhoneSetting after a load.
        Apply(currentJsonPhoneSetting, isPreLoad);
    }

    private void Apply(JsonPhoneSetting jsonPhoneSetting, bool isPreLoad = false)
    {
        // With isPreLoad, only the audio, screen, low-white and vibrate fields are copied and no
        // refresh runs, so nothing reaches the game yet.
        musicVolume = jsonPhoneSetting.musicVolume;
        soundVolume = jsonPhoneSetting.soundVolume;
        screenPickIndex = jsonPhoneSetting.screenPickIndex;
        isFullScreen = jsonPhoneSetting.isFullScreenMode;
        indexVsync = jsonPhoneSetting.indexVsync;
        isLowWhiteMode = jsonPhoneSetting.isLowWhiteMode;
        isVibrate = jsonPhoneSetting.isVibrate;
        if (isPreLoad)
        {
            return;
        }
        difficultyValueIndex = jsonPhoneSetting.difficultyValue;
        languageValueIndex = jsonPhoneSetting.languageValueIndex;

        isDashAdjust = jsonPhoneSetting.isDashAdjust;
        isDashShowTip = jsonPhoneSetting.isDashShowTip;
        isForce8DirDash = jsonPhoneSetting.isForce8DirDash;
        // Skins are stored as tags and turned back into list indexes here. The refreshes below
        // wrap any index that falls outside the unlocked lists.
        tittleBGIndex = MyGame.m.achievementManager.GetIndex(UnlockItemClassType.TittleBg, jsonPhoneSetting.tittleBGTag);
        mainSkinIndex = MyGame.m.achievementManager.GetIndex(UnlockItemClassType.SnakeSkin, jsonPhoneSetting.mainSkinTag);

        isOriginArt = jsonPhoneSetting.isOriginArt;
        girlSkinIndex = MyGame.m.achievementManager.GetIndex(UnlockItemClassType.FeSkin, jsonPhoneSetting.girlSkinTag);
        colorBlindValueIndex = jsonPhoneSetting.colorBlindValueIndex;

        // Each refresh clamps or wraps its field before applying it, so a file holding musicVolume
        // 14 ends up at 10.
        RefreshSoundView();
        RefreshMuiscView();
        RefreshDifficultyValue();
        // During a game the language is not refreshed, so a stored language is not switched in
        // mid-game. Element 5 gets the blocked colour and spCanvasLanguage is dimmed.
        if (MyGame.isInGame)
        {
            uiCommonSelectManager.currentUICustomOptionElements[5].SetTextColor(GameCommonColor.selectBlockColor);
            spCanvasLanguage.alpha = 0.5f;
        }
        else
        {
            uiCommonSelectManager.currentUICustomOptionElements[5].SetTextColor(Color.white);
            spCanvasLanguage.alpha = 1f;
            RefreshLanguageValue();
        }

        RefreshResolution();
        RefreshWindowMode();
        RefreshVsync();
        RefreshDashAdjustValue();
        RefreshForce8DirDash();
        RefreshLowWhiteMode();
        // The three skin refreshes run in this order, so isBlockEnter ends with the last one's
        // result. Each refresh also clears it while the skin page is hidden.
        RefreshTittleBGValue();
        RefreshMainSkinValue();
        RefreshGirlSkinValue();
        RefreshVibrate();
        RefreshColorBlindMode();
    }

    /// <summary>
    /// Lights the first value images and darkens the rest. Lit images use the bright scale colour
    /// when selected and the word colour when not. For example, value 3 over 10 images lights
    /// indexes 0 to 2 and darkens 3 to 9. Update and CancelFocusSelectOption rely on these two lit
    /// colours to swap styles.
    /// </summary>
    private void RefreshSacleImages(Image[] images, int value, bool isSelected)
    {
        if (isSelected)
        {
            for (int i = 0; i < images.Length; i++)
            {
                if (i < value)
                {
                    images[i].color = GameCommonColor.optionScaleColorLight;
                }
                else
                {
                    images[i].color = GameCommonColor.optionScaleColorDark;
                }
            }
        }
        else
        {
            for (int i = 0; i < images.Length; i++)
            {
                if (i < value)
                {
                    images[i].color = GameCommonColor.optionWordColorDark;
                }
                else
                {
                    images[i].color = GameCommonColor.optionScaleColorDark;
                }
            }
        }


    }

    private void RefreshMuiscView()
    {
        // Clamps rather than wraps, so the volume stops at 0 and at 10. The same index picks the
        // mixer value from dbArray: 5 gives -14 and 10 gives 0, and the video player volume
        // becomes 0.5 and 1.0.
        musicVolume = Mathf.Clamp(musicVolume, 0, 10);
        RefreshSacleImages(musicImages, musicVolume, currentOptionName == OptionName.Music);

        MyGame.m.audioMixer.SetFloat("MusicVolume", dbArray[musicVolume]);

        musicVolumeForVideoPlayer = musicVolume / 10f;
    }

    private void RefreshSoundView()
    {
        // Clamps to 0 to 10 and passes sound volume to SoundManager as a linear ratio, so 7
        // becomes 0.7. Music, by contrast, goes through dbArray.
        soundVolume = Mathf.Clamp(soundVolume, 0, 10);
        RefreshSacleImages(soundImages, soundVolume, currentOptionName == OptionName.Sound);
        SoundManager.SetVolumRatio(soundVolume / 10f);
    }

    public void RefreshDifficultyValue()
    {
        // Wraps rather than clamps, so 4 becomes 0 and -1 becomes 3. The game value is then set
        // from the setting index; choosing row 0 sets MyGame.difficultyValue to 1.
        if (difficultyValueIndex > difficultyValueOptionName.Length - 1)
        {
            difficultyValueIndex = 0;
        }
        else if (difficultyValueIndex < 0)
        {
            difficultyValueIndex = difficultyValueOptionName.Length - 1;
        }

        MyGame.difficultyValue = ToGameDifficulty(difficultyValueIndex);

        localDifficultyValueTextMesh.text = MyGame.m.resDataBase.GetLanguageAssetData("langUI", difficultyValueOptionName[difficultyValueIndex]);
    }

    public void RefreshLanguageValue()
    {
        // Wraps over the six names, switches the game language and shows the native name. Pressing
        // Left from 0 gives 5, which selects Korean.
        if (languageValueIndex > languageValueOptionName.Length - 1)
        {
            languageValueIndex = 0;
        }
        else if (languageValueIndex < 0)
        {
            languageValueIndex = languageValueOptionName.Length - 1;
        }


        switch (languageValueIndex)
        {
            case 0:
                MyGame.m.SwitchLangue(Language.EN);
                break;
            case 1:
                MyGame.m.SwitchLangue(Language.CH);
                break;
            case 2:
                MyGame.m.SwitchLangue(Language.CH_Simple);
                break;
            case 3:
                MyGame.m.SwitchLangue(Language.JP);
                break;
            case 4:
                MyGame.m.SwitchLangue(Language.RUS);
                break;
            case 5:
                MyGame.m.SwitchLangue(Language.KR);
                break;
        }
        Debug.LogError("Evtadex:更新語言文字:" + languageValueIndex);

        localLanguageTextMesh.text = languageValueOptionName[languageValueIndex];
    }

    private void RefreshResolution()
    {
        // Wraps screenPickIndex over resolutionsFilter and applies the result at once, keeping the
        // current full-screen state. The label reads width x height x refresh rate.
        if (resolutions == null)
        {
            return;
        }

        if (screenPickIndex >= resolutionsFilter.Count)
        {
            screenPickIndex = 0;
        }
        else if (screenPickIndex < 0)
        {
            screenPickIndex = resolutionsFilter.Count - 1;
        }
        Resolution currentResolution = resolutionsFilter[screenPickIndex];


        resolutionModeTextMesh.text = string.Format("{0} x {1} x {2}", currentResolution.width, currentResolution.height, currentResolution.refreshRate);

        // Applied on every Left/Right step rather than on confirm, and the battle message Spine is
        // resized to match.
        Screen.SetResolution(currentResolution.width, currentResolution.height, Screen.fullScreen, currentResolution.refreshRate);

        MyGame.m.uiBattleMessage.ResizeSpineByResolution(currentResolution.width, currentResolution.height);
    }

    private void RefreshWindowMode()
    {
        // Sets the mode directly. Update's polling of Screen.fullScreen then brings the label up
        // to date.
        Screen.fullScreen = this.isFullScreen;
    }

    private void RefreshVsync()
    {

    }

    /// <summary>
    /// 刷新分頁
    /// </summary>
    public void RefresUICommonSelectManager(UICommonSelectManager selectManager)
    {
        // Unlocks every row and the manager, then marks the row at the current index as selected.
        foreach (var item in selectManager.currentUICustomOptionElements)
        {
            item.SelectedLocking(false);
        }
        selectManager.Lock(false);
        selectManager.currentUICustomOptionElements[selectManager.GetSelectIndex()].Selected(true);
    }

    /// <summary>
    /// 刷新按鍵設定頁面
    /// </summary>
    public void RefreshKeyCodePage()
    {
        // Returns early while Awake has not yet filled btnKeys.
        if (btnKeys == null || btnKeys.Length == 0)
        {
            Debug.LogError("btnKeys is null");
            return;
        }

        Debug.LogError("btnKeys.Length:" + btnKeys.Length);
        // Element i is indexed directly, so the key manager needs at least btnKeys.Length rows.
        for (int i = 0; i < btnKeys.Length; i++)
        {
            uiCommonSelectPageKeyCodeManager.currentUICustomOptionElements[i].SetText(MyGame.m.resDataBase.GetLanguageAssetData("langUI", stringKeys[i]));

            float alphaColor = 1f;

            // Rows that cannot be rebound on the active device are drawn at half opacity. That is
            // always Enter and the directions, and also Move on a controller, where the move group
            // cannot be changed.
            if (GameKeyWord.isCurrentControll)
            {
                if (btnKeys[i] == BtnKey.Down || btnKeys[i] == BtnKey.Up || btnKeys[i] == BtnKey.Left || btnKeys[i] == BtnKey.Right || btnKeys[i] == BtnKey.Enter || stringKeys[i] == "uiKeySetting_Move")
                {
                    alphaColor = 0.5f;
                }
                else
                {
                    alphaColor = 1f;
                }
            }
            else
            {
                if (btnKeys[i] == BtnKey.Down || btnKeys[i] == BtnKey.Up || btnKeys[i] == BtnKey.Left || btnKeys[i] == BtnKey.Right || btnKeys[i] == BtnKey.Enter)
                {
                    alphaColor = 0.5f;
                }
                else
                {
                    alphaColor = 1f;
                }
            }
            uiCommonSelectPageKeyCodeManager.currentUICustomOptionElements[i].SetTextMeshsColorAlpha(alphaColor);

            // The icon and the key text are both hidden first, and only the one that fits the
            // device is turned on below. Switching device therefore leaves no stale display.
            if (uiCommonSelectPageKeyCodeManager.currentUICustomOptionElements[i].customImage != null)
            {
                uiCommonSelectPageKeyCodeManager.currentUICustomOptionElements[i].customImage.enabled = false;
            }

            if (uiCommonSelectPageKeyCodeManager.currentUICustomOptionElements[i].textMeshSub != null)
            {
                uiCommonSelectPageKeyCodeManager.currentUICustomOptionElements[i].textMeshSub.enabled = false;
            }

            if (btnKeys[i] != BtnKey.None)
            {
                bool hasSameKeyCode = IsCheckSingleKeyHasSameKey(btnKeys[i], GameKeyWord.isCurrentControll);

                if (GameKeyWord.isCurrentControll)
                {
                    InputControlType inputControlType;
                    // TryGetValue leaves the enum's default value when the action is missing, and
                    // ButtonTipCheck turns the value's name into a sprite tag.
                    MyControll.m.gamePadValuePairsPreview.TryGetValue(btnKeys[i], out inputControlType);
                    string buttonTag = GameKeyWord.ButtonTipCheck(inputControlType.ToString());

                    if (buttonTag != null)
                    {
                        Sprite sprite = MyGame.m.resDataBase.GetSprite("SpriteButton", buttonTag);
                        if (sprite != null)
                        {
                            uiCommonSelectPageKeyCodeManager.currentUICustomOptionElements[i].customImage.enabled = true;
                            uiCommonSelectPageKeyCodeManager.currentUICustomOptionElements[i].customImage.sprite = sprite;

                            // A conflicting binding is tinted with skillRed while keeping the
                            // row's alpha, and the icon is reset to its native size at scale 1.
                            if (hasSameKeyCode)
                            {
                                uiCommonSelectPageKeyCodeManager.currentUICustomOptionElements[i].customImage.color = new Color(GameCommonColor.skillRed.r, GameCommonColor.skillRed.g, GameCommonColor.skillRed.b, alphaColor);
                            }
                            else
                            {
                                uiCommonSelectPageKeyCodeManager.currentUICustomOptionElements[i].customImage.color = new Color(1, 1, 1, alphaColor);
                            }

                            uiCommonSelectPageKeyCodeManager.currentUICustomOptionElements[i].customImage.SetNativeSize();
                            uiCommonSelectPageKeyCodeManager.currentUICustomOptionElements[i].customImage.rectTransform.localScale = new Vector3(1f, 1f, 1f);
                        }
                    }
                    else
                    {
                        Debug.LogError("tag怎麼爆炸了~");
                    }
                }
                else
                {
                    uiCommonSelectPageKeyCodeManager.currentUICustomOptionElements[i].textMeshSub.enabled = true;
                    // On keyboard a conflict shows as red rich text wrapped around the key name.
                    if (hasSameKeyCode)
                    {
                        uiCommonSelectPageKeyCodeManager.currentUICustomOptionElements[i].SetTextSub("<color=#D14C51>" + MyControll.m.GetKeyCodeMatch(btnKeys[i], GameKeyWord.currnetControllerType) + "</color>");
                    }
                    else
                    {
                        uiCommonSelectPageKeyCodeManager.currentUICustomOptionElements[i].SetTextSub(MyControll.m.GetKeyCodeMatch(btnKeys[i], GameKeyWord.currnetControllerType));
                    }
                }
            }
            else
            {
                // The Move row turns red when any direction shares a key with another non-ignored
                // action, including another direction.
                bool hasSameKeyCode = IsCheckArrayKeyHasSameKey(new BtnKey[] { BtnKey.Up, BtnKey.Down, BtnKey.Left, BtnKey.Right });
                if (stringKeys[i] == "uiKeySetting_Move")
                {
                    uiCommonSelectPageKeyCodeManager.currentUICustomOptionElements[i].textMeshSub.enabled = true;

                    // The label follows moveGroupKeyIndex: 0 shows the arrow label and 1 the WASD
                    // label. Any other value leaves the text unchanged.
                    switch (currentJsonKeySetting.moveGroupKeyIndex)
                    {
                        //UP/Down/Left/Right
                        case 0:
                            if (hasSameKeyCode)
                            {
                                uiCommonSelectPageKeyCodeManager.currentUICustomOptionElements[i].SetTextSub("<color=#D14C51>" + MyGame.m.resDataBase.GetLanguageAssetData("langUI", "uiKeySetting_MoveArrow") + "</color>");
                            }
                            else
                            {
                                uiCommonSelectPageKeyCodeManager.currentUICustomOptionElements[i].SetTextSub(MyGame.m.resDataBase.GetLanguageAssetData("langUI", "uiKeySetting_MoveArrow"));
                            }
                            break;
                        //W/A/S/D
                        case 1:
                            if (hasSameKeyCode)
                            {
                                uiCommonSelectPageKeyCodeManager.currentUICustomOptionElements[i].SetTextSub("<color=#D14C51>" + MyGame.m.resDataBase.GetLanguageAssetData("langUI", "uiKeySetting_MoveWASD") + "</color>");
                            }
                            else
                            {
                                uiCommonSelectPageKeyCodeManager.currentUICustomOptionElements[i].SetTextSub(MyGame.m.resDataBase.GetLanguageAssetData("langUI", "uiKeySetting_MoveWASD"));
                            }
                            break;
                    }
                }
            }
        }
    }

    public void RefreshDashAdjustValue()
    {
        // When active the row shows a highlighted label, otherwise the plain close label. The flag
        // is copied to MyGame.m.supportSettingDashAdjust, which Save reads.
        string targetString = null;
        if (isDashAdjust)
        {
            targetString = "<color=#FFF4C1>" + MyGame.m.resDataBase.GetLanguageAssetData("langUI", "uiSetting_isActive") + "</color>";
        }
        else
        {
            targetString = MyGame.m.resDataBase.GetLanguageAssetData("langUI", "uiSetting_isClose");
        }

        uiCommonSelectSupportManager.GetOption("settingOptionDash").SetTextSub(targetString);
        MyGame.m.supportSettingDashAdjust = isDashAdjust;
    }

    public void RefreshForce8DirDash()
    {
        // Same pattern for the forced eight-direction dash. Save reads
        // MyGame.m.supportSettingForce8DirDash, so this copy must run for a change to persist.
        string targetString = null;
        if (isForce8DirDash)
        {
            targetString = "<color=#FFF4C1>" + MyGame.m.resDataBase.GetLanguageAssetData("langUI", "uiSetting_isActive") + "</color>";
        }
        else
        {
            targetString = MyGame.m.resDataBase.GetLanguageAssetData("langUI", "uiSetting_isClose");
        }

        uiCommonSelectSupportManager.GetOption("settingForce8DirDash").SetTextSub(targetString);
        MyGame.m.supportSettingForce8DirDash = isForce8DirDash;
    }

    public void RefreshLowWhiteMode()
    {
        // Same pattern for low-white mode, copied into MyGame.m.supportSettingLowWhiteMode for
        // Save.
        string targetString = null;
        if (isLowWhiteMode)
        {
            targetString = "<color=#FFF4C1>" + MyGame.m.resDataBase.GetLanguageAssetData("langUI", "uiSetting_isActive") + "</color>";
        }
        else
        {
            targetString = MyGame.m.resDataBase.GetLanguageAssetData("langUI", "uiSetting_isClose");
        }

        uiCommonSelectSupportManager.GetOption("settingOptionArrowLowWhiteMode").SetTextSub(targetString);
        MyGame.m.supportSettingLowWhiteMode = isLowWhiteMode;
    }

    public void RefreshColorBlindMode()
    {
        string targetString = null;
        // Wraps over the five modes, so 5 becomes 0 and -1 becomes 4. It applies the mode through
        // SwitchColorBlind and labels the row; Save reads colorBlindValueIndex directly.
        if (colorBlindValueIndex > colorBlindValueOptionName.Length - 1)
        {
            colorBlindValueIndex = 0;
        }
        else if (colorBlindValueIndex < 0)
        {
            colorBlindValueIndex = colorBlindValueOptionName.Length - 1;
        }
        targetString = MyGame.m.resDataBase.GetLanguageAssetData("langUI", colorBlindValueOptionName[colorBlindValueIndex]);

        switch (colorBlindValueIndex)
        {
            case 0:
                MyGame.m.SwitchColorBlind(ColorBlindMode.NormalVision);
                break;
            case 1:
                MyGame.m.SwitchColorBlind(ColorBlindMode.ColorIncrease);
                break;
            case 2:
                MyGame.m.SwitchColorBlind(ColorBlindMode.Tritanopia);
                break;
            case 3:
                MyGame.m.SwitchColorBlind(ColorBlindMode.Protanopia);
                break;
            case 4:
                MyGame.m.SwitchColorBlind(ColorBlindMode.Deuteranopia);
                break;
        }

        uiCommonSelectSupportManager.GetOption("settingOptionArrowColorBlindMode").SetTextSub(targetString);
    }

    public void RefreshDashShowTipValue()
    {
        // Same toggle pattern. Save reads isDashShowTip itself, while the copy in MyGame.m feeds
        // the game.
        string targetString = null;
        if (isDashShowTip)
        {
            targetString = "<color=#FFF4C1>" + MyGame.m.resDataBase.GetLanguageAssetData("langUI", "uiSetting_isActive") + "</color>";
        }
        else
        {
            targetString = MyGame.m.resDataBase.GetLanguageAssetData("langUI", "uiSetting_isClose");
        }

        uiCommonSelectSupportManager.GetOption("settingOptionArrowDashDisplay").SetTextSub(targetString);
        MyGame.m.supportSettingDashShowTip = isDashShowTip;
    }

    public void RefreshVibrate()
    {
        // Same toggle pattern, copied into MyGame.m.supportSettingVibrate for Save.
        string targetString = null;
        if (isVibrate)
        {
            targetString = "<color=#FFF4C1>" + MyGame.m.resDataBase.GetLanguageAssetData("langUI", "uiSetting_isActive") + "</color>";
        }
        else
        {
            targetString = MyGame.m.resDataBase.GetLanguageAssetData("langUI", "uiSetting_isClose");
        }

        uiCommonSelectSupportManager.GetOption("settingOptionArrowVibrate").SetTextSub(targetString);
        MyGame.m.supportSettingVibrate = isVibrate;
    }

    public void RefreshTittleBGValue()
    {
        // Returns early when nothing is unlocked, leaving the index and the label as they were.
        // Otherwise it wraps over the list and shows the item's lock condition and preview, with a
        // fallback sprite. The tag is adopted only when the item is unlocked; a locked item is
        // drawn at 0.2 alpha and blocks confirm.
        List<UnlockItemObject> currentItemObjs = MyGame.m.achievementManager.currentUnLockTittleBgs;

        if (currentItemObjs.Count == 0)
        {
            return;
        }

        if (tittleBGIndex >= currentItemObjs.Count)
        {
            tittleBGIndex = 0;
        }
        else if (tittleBGIndex < 0)
        {
            tittleBGIndex = currentItemObjs.Count - 1;
        }

        uiCommonSelectSkinManager.GetOption("settingOptionTittleBG").SetTextSub(MyGame.m.achievementManager.GetLockCondition(currentItemObjs[tittleBGIndex]));

        uiCommonSelectSkinManager.GetOption("settingOptionTittleBG").customImage.sprite = MyGame.m.GetTittlePreviewSprite(currentItemObjs[tittleBGIndex].data.tagName);
        if (uiCommonSelectSkinManager.GetOption("settingOptionTittleBG").customImage.sprite == null)
        {
            uiCommonSelectSkinManager.GetOption("settingOptionTittleBG").customImage.sprite = MyGame.m.resDataBase.GetSprite("SpriteMainTittle", "mainOriginBgPreView");
        }

        if (currentItemObjs[tittleBGIndex].isLock == true)
        {
            isBlockEnter = true;
            uiCommonSelectSkinManager.GetOption("settingOptionTittleBG").customImage.color = new Color(1, 1, 1, 0.2f);
        }
        else
        {
            MyGame.m.supportSettingTittleBgTag = currentItemObjs[tittleBGIndex].data.tagName;
            isBlockEnter = false;
            uiCommonSelectSkinManager.GetOption("settingOptionTittleBG").customImage.color = new Color(1, 1, 1, 1);
        }

        // When the skin page is not shown, as during Apply, the block is cleared so that it cannot
        // stop Enter on another page.
        if (!uiCommonSelectSkinManager.CheckIsShowOption())
        {
            isBlockEnter = false;
        }
    }

    public void RefreshMainSkinValue()
    {
        // Works like the title background, but an unlocked skin is applied at once through
        // SwitchSkin, and Save reads its tag back from MyGame.m.stand.
        List<UnlockItemObject> currentItemObjs = MyGame.m.achievementManager.currentUnLockSnakeSkins;

        if (currentItemObjs.Count == 0)
        {
            return;
        }

        if (mainSkinIndex >= currentItemObjs.Count)
        {
            mainSkinIndex = 0;
        }
        else if (mainSkinIndex < 0)
        {
            mainSkinIndex = currentItemObjs.Count - 1;
        }

        uiCommonSelectSkinManager.GetOption("settingOptionSnakeSkin").SetTextSub(MyGame.m.achievementManager.GetLockCondition(currentItemObjs[mainSkinIndex]));

        uiCommonSelectSkinManager.GetOption("settingOptionSnakeSkin").customImage.sprite = MyGame.m.stand.GetSnakeSprite(currentItemObjs[mainSkinIndex].data.tagName);
        uiCommonSelectSkinManager.GetOption("settingOptionSnakeSkin").customImage.SetNativeSize();


        if (currentItemObjs[mainSkinIndex].isLock == true)
        {
            isBlockEnter = true;
            uiCommonSelectSkinManager.GetOption("settingOptionSnakeSkin").customImage.color = new Color(1, 1, 1, 0.2f);
        }
        else
        {
            MyGame.m.stand.SwitchSkin(currentItemObjs[mainSkinIndex].data.tagName);
            isBlockEnter = false;
            uiCommonSelectSkinManager.GetOption("settingOptionSnakeSkin").customImage.color = new Color(1, 1, 1, 1);
        }

        if (!uiCommonSelectSkinManager.CheckIsShowOption())
        {
            isBlockEnter = false;
        }
    }

    public void RefreshOriginArtSkinValue()
    {
        // Relabels the old-art row on the support page and copies isOriginArt into MyGame.m, where
        // Save reads it.
        string targetString = null;
        if (isOriginArt)
        {
            targetString = "<color=#FFF4C1>" + MyGame.m.resDataBase.GetLanguageAssetData("langUI", "uiSetting_isActive") + "</color>";
        }
        else
        {
            targetString = MyGame.m.resDataBase.GetLanguageAssetData("langUI", "uiSetting_isClose");
        }

        uiCommonSelectSupportManager.GetOption("settingOptionOldArt").SetTextSub(targetString);
        MyGame.m.supportSettingOriginArt = isOriginArt;
    }

    public void RefreshGirlSkinValue()
    {
        // Unlike the other two, the lock state and colour are set before the label and preview.
        // FeSkin00 uses the first preview sprite, while FeSkin01 and FeSkin02 share the second;
        // any other tag keeps the previous sprite.
        List<UnlockItemObject> currentItemObjs = MyGame.m.achievementManager.currentUnLockFeSkins;

        if (currentItemObjs.Count == 0)
        {
            return;
        }

        if (girlSkinIndex >= currentItemObjs.Count)
        {
            girlSkinIndex = 0;
        }
        else if (girlSkinIndex < 0)
        {
            girlSkinIndex = currentItemObjs.Count - 1;
        }

        if (currentItemObjs[girlSkinIndex].isLock == true)
        {
            isBlockEnter = true;
            uiCommonSelectSkinManager.GetOption("settingOptionFe").customImage.color = new Color(1, 1, 1, 0.2f);
        }
        else
        {
            MyGame.m.supportSettingGirlSkinTag = currentItemObjs[girlSkinIndex].data.tagName;
            MyGame.m.uiBattleMessage.OperateSpineNpcSkin(MyGame.m.supportSettingGirlSkinTag);
            isBlockEnter = false;
            uiCommonSelectSkinManager.GetOption("settingOptionFe").customImage.color = new Color(1, 1, 1, 1);
        }

        uiCommonSelectSkinManager.GetOption("settingOptionFe").SetTextSub(MyGame.m.achievementManager.GetLockCondition(currentItemObjs[girlSkinIndex]));

        switch (currentItemObjs[girlSkinIndex].data.tagName)
        {
            case "FeSkin00":
                uiCommonSelectSkinManager.GetOption("settingOptionFe").customImage.sprite = MyGame.m.resDataBase.GetSprite("SpriteCharacterImagePreView", "characterPreViewFe01");
                break;
            case "FeSkin01":
                uiCommonSelectSkinManager.GetOption("settingOptionFe").customImage.sprite = MyGame.m.resDataBase.GetSprite("SpriteCharacterImagePreView", "characterPreViewFe02");
                break;
            case "FeSkin02":
                uiCommonSelectSkinManager.GetOption("settingOptionFe").customImage.sprite = MyGame.m.resDataBase.GetSprite("SpriteCharacterImagePreView", "characterPreViewFe02");
                break;
        }
        uiCommonSelectSkinManager.GetOption("settingOptionFe").customImage.SetNativeSize();

        if (!uiCommonSelectSkinManager.CheckIsShowOption())
        {
            isBlockEnter = false;
        }
    }

    public string GetCurrentDifficultString()
    {
        // Labels the game's difficulty by undoing the swap of 0 and 1, so game value 0 shows row
        // 1's label. Any other value falls back to the label of difficultyValueIndex.
        switch (MyGame.difficultyValue)
        {
            case 0:
                return MyGame.m.resDataBase.GetLanguageAssetData("langUI", difficultyValueOptionName[1]);
            case 1:
                return MyGame.m.resDataBase.GetLanguageAssetData("langUI", difficultyValueOptionName[0]);
            case 2:
                return MyGame.m.resDataBase.GetLanguageAssetData("langUI", difficultyValueOptionName[2]);
            case 3:
                return MyGame.m.resDataBase.GetLanguageAssetData("langUI", difficultyValueOptionName[3]);
        }
        return MyGame.m.resDataBase.GetLanguageAssetData("langUI", difficultyValueOptionName[difficultyValueIndex]);
    }

    private int ToSettingDifficulty(int value)
    {
        // Converts a game value to a setting index. The table swaps 0 and 1 and keeps 2 and 3, so
        // it is its own inverse and matches ToGameDifficulty. Any other input logs an error and
        // returns -1.
        switch (value)
        {
            case 0:
                return 1;
            case 1:
                return 0;
            case 2:
                return 2;
            case 3:
                return 3;
        }
        Debug.LogError("壞掉了");
        return -1;
    }

    private int ToGameDifficulty(int value)
    {
        // Converts a setting index to a game value using the same table, so
        // ToSettingDifficulty(ToGameDifficulty(x)) equals x for 0 to 3.
        switch (value)
        {
            case 0:
                return 1;
            case 1:
                return 0;
            case 2:
                return 2;
            case 3:
                return 3;
        }
        Debug.LogError("壞掉了");
        return -1;
    }
}
