/*
 * Runs a special-mode menu: a horizontal selector picks one of three vertical lists (invade,
 * adventure, level), each paired with its own scroll bar. Start wires the selector callbacks and
 * hides the screen. Open rebuilds the option elements, dims the locked ones, loads best times from
 * a JSON file and then shows the list for the current horizontal tab. Choosing an unlocked zone
 * closes the menu and starts a game in that zone's mode. Best times sit in one dictionary that the
 * record object shares once loaded, so AddRecord changes reach disk only when SaveRecord is
 * called.
 */
using InControl;
using UnityEngine;
using System.Collections.Generic;
using Sirenix.OdinInspector;
using UnityEngine.Networking;
using UnityEngine.UI;
using TMPro;
using UnityEngine.Events;


public class UISpecialMode : UIBase
{
    public UICommonSelectManager horizonSelectManager;

    public UICommonSelectManager modeInvadeSelectManager;
    public UICommonSelectManager modeAdventureSelectManager;
    public UICommonSelectManager modeLevelSelectManager;

    public UICommonScrollBar scrollBarModeInvade;
    public UICommonScrollBar scrollBarModeAdventure;
    public UICommonScrollBar scrollBarModeLevel;
    public TextMeshProUGUI optionContent;
    /// <summary>
    /// Best time per zone tag, where 0 means no time yet; after LoadRecord this is the same
    /// instance as jsonZoneScoreRecord.timeRecord.
    /// </summary>
    Dictionary<string, float> currentTimeRecord = new Dictionary<string, float>();

    /// <summary>
    /// Set by OnHorizonSwitch to the list and scroll bar currently shown; OnSwitchOptionVertical
    /// reads these instead of the manager that raised the event.
    /// </summary>
    private UICommonScrollBar currentScrollBar;
    private UICommonSelectManager currentSelectManager;
    public GameObject sample;
    public CommonPool commonPool;

    JsonZoneScoreRecord jsonZoneScoreRecord;
    const string pathModeRecord = "pathModeRecord.json";
    /// <summary>
    /// Wires the callbacks before any input can arrive, then calls Close so the screen starts
    /// hidden before base.Start runs.
    /// </summary>
    public override void Start()
    {
        horizonSelectManager.OnSwitchOption = OnHorizonSwitch;

        //回退设置
        horizonSelectManager.OnEsc = OnEsc;

        // All three vertical lists share one switch handler, and the level list gets no DoOption
        // handler here.
        modeInvadeSelectManager.OnSwitchOption = OnSwitchOptionVertical;
        modeInvadeSelectManager.DoOption = ModeInvadeDoOption;
        modeAdventureSelectManager.OnSwitchOption = OnSwitchOptionVertical;
        modeAdventureSelectManager.DoOption = ModeAdventureDoOption;
        modeLevelSelectManager.OnSwitchOption = OnSwitchOptionVertical;

        horizonSelectManager.Lock(true);
        modeInvadeSelectManager.Lock(true);
        modeAdventureSelectManager.Lock(true);
        modeLevelSelectManager.Lock(true);


        currentTimeRecord = new Dictionary<string, float>();
        jsonZoneScoreRecord = new JsonZoneScoreRecord();

        Close();
        base.Start();
    }

    /// <summary>
    /// Seeds a zero entry for every invade and adventure tag; tags must be distinct across both
    /// lists, because Dictionary.Add throws on a key that already exists.
    /// </summary>
    private void InitData()
    {
        foreach (UICustomOptionElement itemObj in this.modeInvadeSelectManager.currentUICustomOptionElements)
        {
            currentTimeRecord.Add(itemObj.buttonTag, 0);
        }
        foreach (UICustomOptionElement itemObj in this.modeAdventureSelectManager.currentUICustomOptionElements)
        {
            currentTimeRecord.Add(itemObj.buttonTag, 0);
        }
    }

    Dictionary<int, int> levelDic = new Dictionary<int, int>()
    {
    };

    /// <summary>
    /// Keeps the smallest nonzero time per tag: with 0 stored, 95.3 is taken through the zero
    /// branch; then 80 replaces it because it is lower, and 90 is ignored. An unknown tag is added
    /// with its result as is.
    /// </summary>
    public void AddRecord(string tag, float result)
    {
        if (this.currentTimeRecord.ContainsKey(tag))
        {
            if (result < currentTimeRecord[tag])
            {
                currentTimeRecord[tag] = result;
            }
            else if (currentTimeRecord[tag] == 0)
            {
                currentTimeRecord[tag] = result;
            }
        }
        else
        {
            this.currentTimeRecord.Add(tag, result);
        }
    }

    public void Refresh()
    {
        // Each label gets the localized zone name, the formatted best time when the tag has an
        // entry, and a running number; index 3 gives "No.003".
        int index = 0;
        foreach (UICustomOptionElement item in this.modeInvadeSelectManager.currentUICustomOptionElements)
        {
            item.SetText(GameKeyWord.KeyTagCoverted("[spModeZonePreStr] " + (MyGame.m.resDataBase.GetLanguageAssetData("langUI", "spMode" + item.buttonTag, false)), false));
            float currentValue = 0;
            // On a miss TryGetValue leaves currentValue at 0, so a zone with no entry also has its
            // image disabled below.
            if (currentTimeRecord.TryGetValue(item.buttonTag, out currentValue))
            {
                string time = AngleTool.GetTimeFomat(currentValue) + "'" + AngleTool.GetFloatString(currentValue, true);
                item.SetTextSub(time);
            }
            // The custom image is enabled only for zones with a recorded time.
            if (currentValue == 0)
            {
                item.customImage.enabled = false;
            }
            else
            {
                item.customImage.enabled = true;
            }
            item.textMeshAnother.text = string.Format("No.00{0}", index);
            index++;
        }
        index = 0;
        foreach (UICustomOptionElement item in this.modeAdventureSelectManager.currentUICustomOptionElements)
        {
            item.SetText(GameKeyWord.KeyTagCoverted("[spModeZonePreStr] " + (MyGame.m.resDataBase.GetLanguageAssetData("langUI", "spMode" + item.buttonTag, false)), false));
            float currentValue = 0;
            if (currentTimeRecord.TryGetValue(item.buttonTag, out currentValue))
            {
                string time = AngleTool.GetTimeFomat(currentValue) + "'" + AngleTool.GetFloatString(currentValue, true);
                item.SetTextSub(time);
            }
            item.textMeshAnother.text = string.Format("No.00{0}", index);
            if (currentValue == 0)
            {
                item.customImage.enabled = false;
            }
            else
            {
                item.customImage.enabled = true;
            }
            index++;
        }
    }

    public void Update()
    {
        switch (horizonSelectManager.GetSelectIndex())
        {
            case 0:
                break;
            case 1:
                break;
            case 2:
                break;
        }
    }

    /// <summary>
    /// Acts only while open, closing this screen before returning to the main menu.
    /// </summary>
    private void OnEsc()
    {
        if (isOpen)
        {
            Close();
            MyGame.m.uiListTabsManager.BackToMainMemu(false);
        }
    }
    /// <summary>
    /// A missing or empty file is treated as a first run: zero entries are seeded and written out
    /// at once, so the next load takes the parse branch.
    /// </summary>
    private void LoadRecord()
    {
        string text = CommonOperateFile.AllPlatformdLoadContent(CommonOperateFile.AllPlatformdParsePath(pathModeRecord, false, null));
        if (string.IsNullOrEmpty(text))
        {
            InitData();
            this.SaveRecord();
        }
        else
        {
            // The record is stored in two layers, because JsonUtility does not serialize a
            // Dictionary: the outer object is parsed first, then its inner string is turned back
            // into the dictionary.
            this.jsonZoneScoreRecord = JsonUtility.FromJson<JsonZoneScoreRecord>(text);
            this.jsonZoneScoreRecord.JsonDictionaryCovert();
        }
        // Both branches end with currentTimeRecord pointing at the record's own dictionary, which
        // Refresh then draws from.
        currentTimeRecord = this.jsonZoneScoreRecord.timeRecord;
        this.Refresh();
    }
    /// <summary>
    /// RefreshValue packs the dictionary into jsonTimeRecord; JsonUtility skips the Dictionary
    /// field, so only that string reaches the file.
    /// </summary>
    public void SaveRecord()
    {
        jsonZoneScoreRecord.RefreshValue(currentTimeRecord);
        string jsonString = JsonUtility.ToJson(this.jsonZoneScoreRecord);
        string path = CommonOperateFile.AllPlatformdParsePath(UISpecialMode.pathModeRecord, false, null);
        CommonOperateFile.AllPlatformdSaveContent(jsonString, path);
    }

    /// <summary>
    /// The unlock check uses the highlighted element; if it passes, the matching zone tag closes
    /// the menu and starts an invade game, and an unmatched tag does nothing. A failed check shows
    /// the localized warning instead.
    /// </summary>
    private void ModeInvadeDoOption()
    {
        if (MyGame.m.achievementManager.IsMatchActivingDLC(this.modeInvadeSelectManager.GetOptionCurrentElement().unlockItemAccessType))
        {
            switch (this.modeInvadeSelectManager.GetSelectButtonTag())
            {
                case "Zone101":
                    Close();
                    MyGame.m.gamePhaseManeger.StartGame("Zone101", ModeType.Invade);
                    break;
                case "Zone102":
                    Close();
                    MyGame.m.gamePhaseManeger.StartGame("Zone102", ModeType.Invade);
                    break;
                case "Zone103":
                    Close();
                    MyGame.m.gamePhaseManeger.StartGame("Zone103", ModeType.Invade);
                    break;
                case "Zone104":
                    Close();
                    MyGame.m.gamePhaseManeger.StartGame("Zone104", ModeType.Invade);
                    break;
                case "Zone105":
                    Close();
                    MyGame.m.gamePhaseManeger.StartGame("Zone105", ModeType.Invade);
                    break;
            }

            return;
        }
        MyGame.m.uiWarningMessage.SetText(MyGame.m.resDataBase.GetLanguageAssetData("langUI", "uiWarningNoteUnlockItem", true));
        MyGame.m.uiWarningMessage.Open();

    }
    /// <summary>
    /// Works like the invade handler, but Zone201 starts in BossRush mode and Zone202 to Zone204
    /// start in LimitEquip mode.
    /// </summary>
    private void ModeAdventureDoOption()
    {
        if (MyGame.m.achievementManager.IsMatchActivingDLC(this.modeAdventureSelectManager.GetOptionCurrentElement().unlockItemAccessType))
        {
            switch (this.modeAdventureSelectManager.GetSelectButtonTag())
            {
                case "Zone201":
                    Close();
                    MyGame.m.gamePhaseManeger.StartGame("Zone201", ModeType.BossRush);
                    break;
                case "Zone202":
                    Close();
                    MyGame.m.gamePhaseManeger.StartGame("Zone202", ModeType.LimitEquip);
                    break;
                case "Zone203":
                    Close();
                    MyGame.m.gamePhaseManeger.StartGame("Zone203", ModeType.LimitEquip);
                    break;
                case "Zone204":
                    Close();
                    MyGame.m.gamePhaseManeger.StartGame("Zone204", ModeType.LimitEquip);
                    break;
            }

            return;
        }
        MyGame.m.uiWarningMessage.SetText(MyGame.m.resDataBase.GetLanguageAssetData("langUI", "uiWarningNoteUnlockItem", true));
        MyGame.m.uiWarningMessage.Open();
    }

    private void ModeLevelDoOption()
    {
    }


    private void OnSwitchOption()
    {

    }

    /// <summary>
    /// Moves the scroll bar of the shown list only when the selection actually moved: index 0
    /// resets it, moving to the next entry fades it down and any other move fades it up.
    /// </summary>
    private void OnSwitchOptionVertical()
    {

        if (!currentSelectManager.isSelectMove)
        {
            return;
        }
        else if (currentSelectManager.GetSelectIndex() == 0)
        {
            currentScrollBar.BarResetLadder();
        }
        else if (currentSelectManager.IsSelectToNext())
        {
            currentScrollBar.BarFadeToDownLadder();
        }
        else
        {
            currentScrollBar.BarFadeToUpLadder();
        }
    }

    /// <summary>
    /// Hides every list and closes every scroll bar, then shows only the pair that matches the
    /// horizontal tag and puts its localized description in optionContent. Any other tag leaves the
    /// previous pair as the current one.
    /// </summary>
    private void OnHorizonSwitch()
    {
        modeInvadeSelectManager.HideOption();
        modeAdventureSelectManager.HideOption();
        modeLevelSelectManager.HideOption();
        scrollBarModeInvade.Close();
        scrollBarModeAdventure.Close();
        scrollBarModeLevel.Close();
        int currentIndex = horizonSelectManager.GetSelectIndex();

        switch (horizonSelectManager.GetSelectButtonTag())
        {
            case "specialModeAdventure":
                currentSelectManager = modeAdventureSelectManager;
                currentScrollBar = scrollBarModeAdventure;
                optionContent.text = MyGame.m.resDataBase.GetLanguageAssetData("langUI", "specialModeAdventureDes", true);
                break;
            case "specialModeInvade":
                currentSelectManager = modeInvadeSelectManager;
                currentScrollBar = scrollBarModeInvade;
                optionContent.text = MyGame.m.resDataBase.GetLanguageAssetData("langUI", "specialModeInvadeDes", true);
                break;
            case "specialModeLevel":
                currentSelectManager = modeLevelSelectManager;
                currentScrollBar = scrollBarModeLevel;
                optionContent.text = MyGame.m.resDataBase.GetLanguageAssetData("langUI", "specialModeLevelDes", true);
                break;
        }
        currentSelectManager.ShowOption();
        currentScrollBar.Open();
    }

    /// <summary>
    /// Unlocked entries are drawn at full opacity with the condition text hidden; locked ones drop
    /// to 0.25 opacity and show their unlock condition.
    /// </summary>
    private void CheckLockCustomOptionElement(UICustomOptionElement[] arrays)
    {
        foreach (UICustomOptionElement item in arrays)
        {
            if (MyGame.m.achievementManager.IsMatchActivingDLC(item.unlockItemAccessType))
            {
                item.customCanvasGroup.alpha = 1;
                item.textMeshSupport.gameObject.SetActive(false);
            }
            else
            {
                item.customCanvasGroup.alpha = 0.25f;
                item.textMeshSupport.gameObject.SetActive(true);
                item.textMeshSupport.text = MyGame.m.achievementManager.GetLockConditionByType(item.unlockItemAccessType);
            }
        }
    }

    /// <summary>
    /// Element arrays are refreshed first so that the lock check, LoadRecord and Refresh all
    /// iterate the current elements. LoadRecord runs before OnHorizonSwitch so the labels already
    /// hold times when a list is shown.
    /// </summary>
    public override void Open()
    {
        this.horizonSelectManager.RefreshOptionElements(null, false);
        this.modeInvadeSelectManager.RefreshOptionElements(null, false);
        this.modeAdventureSelectManager.RefreshOptionElements(null, false);
        this.modeLevelSelectManager.RefreshOptionElements(null, false);

        this.CheckLockCustomOptionElement(this.modeInvadeSelectManager.currentUICustomOptionElements);
        this.CheckLockCustomOptionElement(this.modeAdventureSelectManager.currentUICustomOptionElements);
        this.CheckLockCustomOptionElement(this.modeLevelSelectManager.currentUICustomOptionElements);

        this.horizonSelectManager.ShowOption();
        LoadRecord();
        OnHorizonSwitch();
        base.Open();

        // Sets the title and lists the action hints: Esc exits, Enter enters a level, Up and Down
        // switch levels, and Left and Right switch modes.
        MyGame.m.uiCommonFrameBg.SetTabletText("uiTittle_BtnRushMode");
        MyGame.m.uiButtonActionTipBar.Open();
        MyGame.m.uiButtonActionTipBar.ActiveActionOptionTip("uiExitNote", BtnKey.Esc, BtnKey.None, null);
        MyGame.m.uiButtonActionTipBar.ActiveActionOptionTip("uiActionBarEnterLevel", BtnKey.Enter, BtnKey.None, null);
        MyGame.m.uiButtonActionTipBar.ActiveActionOptionTip("uiActionSwitchLevels", BtnKey.Up, BtnKey.Down, null);
        MyGame.m.uiButtonActionTipBar.ActiveActionOptionTip("uiActionSwitchMode", BtnKey.Left, BtnKey.Right, null);
    }

    /// <summary>
    /// Hides all four selectors and the hint bar along with the screen itself.
    /// </summary>
    public override void Close()
    {
        this.horizonSelectManager.HideOption();
        this.modeInvadeSelectManager.HideOption();
        this.modeAdventureSelectManager.HideOption();
        this.modeLevelSelectManager.HideOption();
        Hide();
        base.Close();
        MyGame.m.uiButtonActionTipBar.Close();
    }

    /// <summary>
    /// Rebuilds the level list from the pool: every element is put to sleep, then each level marked
    /// canFastSelect gets one element labelled with its level number and localized program name.
    /// </summary>
    public void RefreshFastLevelOption()
    {
        int index = 0;
        this.levelDic.Clear();
        this.commonPool.AllSleep();
        foreach (LevelAssetData itemTemp in MyGame.m.resDataBase.GetLevelAssetData())
        {
            if (!itemTemp.canFastSelect)
            {
                continue;
            }
            UICustomOptionElement tempElement = this.commonPool.Create().GetUICustomOptionElement();
            string optionKey = $"{index} No.{itemTemp.index} {MyGame.m.resDataBase.GetLanguageAssetData("langOther", itemTemp.infoProgramName, false)}"; ;
            tempElement.SetText(GameKeyWord.KeyTagCoverted(optionKey, false));
        }
        // The pool's currently active objects become the new element array for the level selector.
        List<UICustomOptionElement> listNew = new List<UICustomOptionElement>();
        foreach (CommonPoolElement itemTemp in this.commonPool.GetActivedObjects())
        {
            listNew.Add(itemTemp.GetUICustomOptionElement());
        }
        modeLevelSelectManager.RefreshOptionElements(listNew.ToArray(), true);

    }

}

public class JsonModeZoneObject
{
    string zoneTag;
    string bestResult;
}

/// <summary>
/// Persisted form of the best times: jsonTimeRecord holds the serialized dictionary, and timeRecord
/// is its runtime form, rebuilt by JsonDictionaryCovert after loading.
/// </summary>
public class JsonZoneScoreRecord
{
    public string jsonTimeRecord;

    /// <summary>
    /// Stores the caller's dictionary by reference, not as a copy, then serializes it into
    /// jsonTimeRecord.
    /// </summary>
    public void RefreshValue(Dictionary<string, float> timeRecord)
    {
        this.timeRecord = timeRecord;
        this.jsonTimeRecord = JsonUtility.ToJson(new Serialization<string, float>(this.timeRecord));
    }
    public void JsonDictionaryCovert()
    {
        this.timeRecord = JsonUtility.FromJson<Serialization<string, float>>(this.jsonTimeRecord).ToDictionary();
    }

    public Dictionary<string, float> timeRecord = new Dictionary<string, float>();
}
