/*
 * Drives a level menu with three selection lists: main (enter or close), sub (the level's options)
 * and core hack (answer choices). OpenPage loads the level data and its text dictionary, clones
 * one button per level option and per "ans" line, greys locked or finished options, and shows the
 * main list. Sub options start the level, show a log entry, run the core dialogue that leads to
 * the answer list, or fire map zone events. The answer index is checked against correctOptionIndex
 * to grant core equipment. Open sets gameStop, and Close clears it and destroys every cloned
 * button.
 */
using DG.Tweening;
using System.Collections.Generic;
using System.Runtime.CompilerServices;
using TMPro;
using UnityEngine;




public class UILevelPage : UIBase
{
    [Header("主頁")]
    [SerializeField] private UICommonSelectManager uiCommonSelectManagerMain;

    [Header("次頁")]
    [SerializeField] private UICommonSelectManager uiCommonSelectManagerSub;

    [Header("核心入侵三選項")]
    [SerializeField] private UICommonSelectManager uiCommonSelectManagerCoreHack;

    /// <summary>
    /// Buttons cloned for the sub list in OpenPage, destroyed and cleared in Close so each opening
    /// rebuilds them.
    /// </summary>
    private List<UICustomOptionElement> uiCustomOptionElements = new List<UICustomOptionElement>();

    private List<UICustomOptionElement> uiAnsOptionElements = new List<UICustomOptionElement>();

    [Header("短按鈕")]
    [SerializeField] private UICustomOptionElement sample;
    [Header("長按鈕")]
    [SerializeField] private UICustomOptionElement sampleLong;

    private LevelAssetData currentLevelData;

    [Header("選項描述")]
    public TextMeshProUGUI descriptionTextMesh;

    [Header("選項內容")]
    public TextMeshProUGUI contentTextMesh;

    [Header("程式狀態描述")]
    public TextMeshProUGUI stateTextMesh;

    /// <summary>
    /// Parallel to the sub options by index; true means the option may be used. It comes from the
    /// saved level state, or is all false when there is none.
    /// </summary>
    bool[] optionUnLock;
    int currentLevelID;
    string currentEventTagName;
    StoryEvent currentStoryEvent;
    StoryObject currentStoryObject;

    /// <summary>
    /// Text lines keyed by tag. This code reads "ans", "core", "resultSuccess", "resultFail" and
    /// "log" plus a two-digit index.
    /// </summary>
    Dictionary<string, List<string>> contentDic;


    [SerializeField] CommonTalker coreTalker;
    /// <summary>
    /// Main and sub are bound and start locked; the core hack list gets only a confirm callback.
    /// </summary>
    public override void Start()
    {
        uiCommonSelectManagerSub.OnSwitchOption = ShowDescriptionSub;
        uiCommonSelectManagerSub.DoOption = EnterOptionSub;

        uiCommonSelectManagerSub.Lock(true);

        uiCommonSelectManagerMain.OnSwitchOption = ShowDescriptionMain;
        uiCommonSelectManagerMain.DoOption = EnterOptionMain;
        uiCommonSelectManagerMain.Lock(true);

        uiCommonSelectManagerCoreHack.DoOption = EnterAnsOption;

        base.Start();
    }


    public void ShowDescriptionMain()
    {
    }

    public void EnterOptionMain()
    {
        // Index 0 switches to the sub list and describes its current option; index 1 closes the
        // page.
        switch (uiCommonSelectManagerMain.GetSelectIndex())
        {

            case 0:
                Debug.Log("開啟進入");
                GoBackSubPage();
                ShowDescriptionSub();
                break;
            case 1:
                Debug.Log("關閉關閉");
                Close();
                break;
            default:
                break;
        }
    }

    public void ShowDescriptionSub()
    {
        switch (currentLevelData.levelOptions[uiCommonSelectManagerSub.GetSelectIndex()].optionName)
        {
            case OptionName.Hack:
                descriptionTextMesh.text = "再次入侵這個程式";
                break;
            case OptionName.Data:
                descriptionTextMesh.text = "查閱該程式的資料記錄";
                break;
            case OptionName.CoreHack:
                 // ?. lets a level with no saved state fall through to the plain description.
                 if(MyGame.m.playerAccount.GetMatchPlayerLevelState(currentLevelID)?.isTakeOut == true)
                {
                    descriptionTextMesh.text = "深度入侵(已完成)";
                }
                 else
                {
                    descriptionTextMesh.text = "深度入侵";
                }
                break;
            case OptionName.Format:
                descriptionTextMesh.text = "永久的刪除這個程式，獲得這支程式的晶體，注意這是不可逆的操作！";
                break;
            case OptionName.Decompile:
                descriptionTextMesh.text = "達到一定條件後，可以完全掌握這支程式的構成，並進一步獲得晶體";
                break;
            case OptionName.Back:
                descriptionTextMesh.text = "";
                break;
            default:
                break;
        }

    }

    /// <summary>
    /// Invoked through coreTalker.OnTalkAllDone once the core dialogue finishes, revealing the
    /// answer choices.
    /// </summary>
    void ShowAnsOption()
    {

        uiCommonSelectManagerCoreHack.ShowOption();
    }

    public void EnterAnsOption()
    {
        // The check uses the sub list's selection, which is the CoreHack option that led here.
        if (!optionUnLock[uiCommonSelectManagerSub.GetSelectIndex()])
        {
            return;
        }

        List<string> texts;
        string correctTag = "";

        // A correct answer grants the core equipment and plays the success lines. Reaching it
        // during the tryGetCore tutorial phase marks the first core as obtained, which Close then
        // acts on.
        if (uiCommonSelectManagerCoreHack.GetSelectIndex() == currentLevelData.correctOptionIndex)
        {
            MyGame.m.playerAccount.GetLevelCoreEquipment(currentLevelData);

            correctTag = "resultSuccess";
            texts = contentDic[correctTag];
            texts.Add("");
            coreTalker.ActivateLineTrack(texts.ToArray());

            if (MyGame.m.tutorial.bossTutorialPhase == Tutorial.BossTutorialPhase.tryGetCore)
            {
                MyGame.m.tutorial.isFirstCoreGet = true;
            }
        }
        else
        {
            // A wrong answer flashes red, shakes the UI and plays the fail lines; nothing is
            // granted.
            MyGame.m.uiTransferBG.Flash(Color.red, 0.1f);
            ShakeManager.m.OneUIShake();
            correctTag = "resultFail";
            texts = contentDic[correctTag];
            texts.Add("");
            coreTalker.ActivateLineTrack(texts.ToArray());
        }
        uiCommonSelectManagerCoreHack.Lock(true);
        uiCommonSelectManagerCoreHack.HideOption();
        // Set after the lines start, so finishing this result talk returns to the main list and
        // closes the page.
        coreTalker.OnTalkAllDone = AnsOptionResultEnd;
    }


    public void AnsOptionResultEnd()
    {
        // Cleared first so later talks on coreTalker do not close this page again.
        coreTalker.OnTalkAllDone = null;
        coreTalker.ClearTalk();
        GoBackMainPage();
        Close();
    }

    public void EnterOptionSub()
    {
        // Greyed options do nothing when confirmed.
        if (!optionUnLock[uiCommonSelectManagerSub.GetSelectIndex()])
        {
            return;
        }

        List<string> texts;

        string correctTag = "";

        OptionName optionName = currentLevelData.levelOptions[uiCommonSelectManagerSub.GetSelectIndex()].optionName;
        switch (optionName)
        {
            case OptionName.Hack:
                MyGame.m.toolLoadMusicLevel.LevelStart(currentLevelID, currentEventTagName, currentStoryEvent, currentStoryObject, isStandard: true);
                Close();

                break;
            case OptionName.Data:
                correctTag = "log";
                // Builds the log key from the option index. For example, 3 gives log03, 10 gives
                // log010 and 12 gives log12.
                if (uiCommonSelectManagerSub.GetSelectIndex() > 10)
                {
                    correctTag += uiCommonSelectManagerSub.GetSelectIndex();
                }
                else
                {
                    correctTag += "0" + uiCommonSelectManagerSub.GetSelectIndex();
                }
                contentTextMesh.text = contentDic[correctTag][0];
                break;
            case OptionName.CoreHack:


                if (MyGame.m.playerAccount.GetMatchPlayerLevelState(currentLevelID).isTakeOut)
                {
                    return;
                }
                // Set before the dialogue starts so the answers appear when it ends. Meanwhile the
                // main list is hidden and the sub list is locked, and the answer buttons are
                // refreshed but kept hidden.
                coreTalker.OnTalkAllDone = ShowAnsOption;//下面有續發
                correctTag = "core";
                texts = contentDic[correctTag];
                coreTalker.ActivateLineTrack(texts.ToArray());

                StopLeftPage();
                uiCommonSelectManagerCoreHack.RefreshOptionElements(uiAnsOptionElements.ToArray());

                uiCommonSelectManagerCoreHack.HideOption();
                break;
            case OptionName.Format:
                Close();
                MyGame.m.playerAccount.GetLevelCoreEquipment(currentLevelData);

                MyGame.m.mapZone.RunBattleEndMapZoneEvent(2, currentLevelID, currentStoryEvent, currentStoryObject);

                break;
            case OptionName.Decompile:
                Close();
                MyGame.m.mapZone.RunBattleEndMapZoneEvent(3, currentLevelID, currentStoryEvent, currentStoryObject);
                break;
            case OptionName.Back:
                Debug.Log("返回主頁");
                GoBackMainPage();
                break;
            default:
                break;
        }
        ClearDescription();
    }
    /// <summary>
    /// Shows only the main list and empties both text fields.
    /// </summary>
    public void GoBackMainPage()
    {
        uiCommonSelectManagerMain.ShowOption();
        uiCommonSelectManagerSub.HideOption();
        uiCommonSelectManagerCoreHack.HideOption();

        ClearDescription();

    }
    public void GoBackSubPage()
    {
        uiCommonSelectManagerMain.HideOption();
        uiCommonSelectManagerSub.ShowOption();
        uiCommonSelectManagerCoreHack.HideOption();
        ClearDescription();
    }

    /// <summary>
    /// Hides the main list and locks the sub list but leaves it visible, so the core dialogue can
    /// play beside it.
    /// </summary>
    public void StopLeftPage()
    {
        uiCommonSelectManagerMain.HideOption();
        uiCommonSelectManagerSub.Lock(true);

        ClearDescription();

    }

    public void ClearDescription()
    {
        descriptionTextMesh.text = "";
        contentTextMesh.text = "";
    }

    public void OpenPage(int levelID, string eventTagName, StoryEvent storyEvent, StoryObject storyObject)
    {
        Open();


        currentLevelData = MyGame.m.resDataBase.GetLevelAssetDataByIndex(levelID);

        Debug.Log("levelIndex:" + levelID);

        currentLevelID = levelID;
        currentEventTagName = eventTagName;
        currentStoryEvent = storyEvent;
        currentStoryObject = storyObject;

        PlayerLevelState levelState = MyGame.m.playerAccount.GetMatchPlayerLevelState(levelID);
        if (levelState == null)
        {
            Debug.Log("資料未建立");
        }
        else
        {
            Debug.Log("取得資料:" + levelState.matchLevelIndex);
        }



        #region 內文
        coreTalker.ClearTalk();
        if (currentLevelData.inBattleTextAsset != null)
        {
            // The dictionary is replaced only when the level has a text asset; otherwise the one
            // from an earlier level stays. The "ans" lookup below reads it regardless.
            contentDic = AngleTool.LoadTextAsset(currentLevelData.inBattleTextAsset);
        }

        #endregion


        #region 開合建立
        foreach (var item in currentLevelData.levelOptions)
        {
            // Each option is cloned from the short button sample under the sub list and labelled
            // by its type. A core hack already taken out is greyed.
            UICustomOptionElement op = GameObject.Instantiate(sample, uiCommonSelectManagerSub.transform);
            switch (item.optionName)
            { 
                case OptionName.Hack:
                    op.SetText("駭客");
                    break;
                case OptionName.CoreHack:
                    op.SetText("核心駭客");
                    Debug.Log(levelID);
                    if(levelState != null && levelState.isTakeOut)
                    {
                        op.SetTextColor(GameCommonColor.selectBlockColor);
                    }
                    break;
                case OptionName.Data:
                    op.SetText("隱藏資料");
                    break;
                case OptionName.Format:
                    op.SetText("格式化");
                    break;
                case OptionName.Decompile:
                    op.SetText("反編譯");
                    break;
                case OptionName.Back:
                    op.SetText("返回");
                    break;
                default:
                    break;
            }

            uiCustomOptionElements.Add(op);
        }

        // With no saved state, a fresh all-false array locks every option, so all of them are
        // greyed below.
        optionUnLock = levelState != null ? levelState.isOptionPass : new bool[uiCustomOptionElements.Count];

        for (int i = 0; i < uiCustomOptionElements.Count; i++)
        {
            if (!optionUnLock[i])
            {
                uiCustomOptionElements[i].SetTextColor(GameCommonColor.selectBlockColor);
            }

        }

        // One long button per "ans" line. Its position in the list is the index EnterAnsOption
        // compares with correctOptionIndex.
        foreach (var item in contentDic["ans"])
        {
            UICustomOptionElement op = GameObject.Instantiate(sampleLong, uiCommonSelectManagerCoreHack.transform);
            op.SetText(item);
            uiAnsOptionElements.Add(op);
        }


        //3選項建立
        uiCommonSelectManagerCoreHack.RefreshOptionElements(uiAnsOptionElements.ToArray());
        //副選項建立一個對應的選項

        uiCommonSelectManagerSub.RefreshOptionElements(uiCustomOptionElements.ToArray());
        #endregion


        // The page always starts on the main list with the sub and answer lists hidden.
        GoBackMainPage();
    }

    public override void Open()
    {
        // Pauses the game while this page is up; Close clears it unconditionally.
        MyGame.gameStop = true;
        base.Open();
    }
    public override void Close()
    {
        Debug.LogError("temp不知不決完成了這個任務呢~~~~~");
        // Completes the tryGetCore tutorial step only if a core was gained during that phase.
        if(MyGame.m.tutorial.isFirstCoreGet && MyGame.m.tutorial.bossTutorialPhase == Tutorial.BossTutorialPhase.tryGetCore)
        {
            MyGame.m.tutorial.TriggerTask(Tutorial.BossTutorialPhase.tryGetCore);
        }
        MyGame.gameStop = false;
        uiCommonSelectManagerSub.Lock(true);
        uiCommonSelectManagerMain.Lock(true);
        uiCommonSelectManagerCoreHack.Lock(true);
        // Destroys the cloned buttons and empties both lists so the next OpenPage starts from
        // nothing.
        for (int i = 0; i < uiCustomOptionElements.Count; i++)
        {
            Destroy(uiCustomOptionElements[i].gameObject);
        }

        uiCustomOptionElements.Clear();

        for (int i = 0; i < uiAnsOptionElements.Count; i++)
        {
            Destroy(uiAnsOptionElements[i].gameObject);
        }

        uiAnsOptionElements.Clear();

        Hide();
        base.Close();
    }
}
