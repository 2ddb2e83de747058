/*
 * Runs the save and load slot screen. ActiveUIOperating chooses the mode, sets the title, pauses
 * the game when saving, and reads every slot through MyGame.m.jsonManager. It labels the options
 * and records which slots hold data. It must run before DoOption, which reads that record.
 * Confirming a slot saves or loads it, and closing from save mode releases the pause.
 */
using UnityEngine;
using TMPro;
using UnityEngine.SceneManagement;
public class UISaveAndLoad : UIBase
{
    public UICommonSelectManager selectManager;
    public TextMeshProUGUI[] fileTittleName;
    /// <summary>
    /// One flag per slot, true when the slot holds data. It is sized from fileTittleName and built
    /// in ActiveUIOperating.
    /// </summary>
    private bool[] listenSelectOptionIsCanLoads;
    private bool isSaveOperate = false;
    public override void Start()
    {
        selectManager.DoOption = DoOption;
        selectManager.OnSwitchOption = OnSwitchOption;
        selectManager.OnEsc = OnEsc;
        base.Start();
    }
    void DoOption()
    {
        int tempIndex = selectManager.GetSelectIndex();

        if (isSaveOperate)
        {
            // Only indices 0 to 4 count as slots. The time release below runs for any index, so
            // picking a non-slot option in save mode resumes the game while the panel stays open.
            if (tempIndex >= 0 && tempIndex <= 4)
            {
                // The panel closes before saving, and its Close also releases the pause.
                Close();
                MyGame.m.jsonManager.SaveJson(tempIndex);
            }
            MyGame.m.FreezeReleaseTime();
            MyGame.gameStop = false;
        }
        else
        {
            // Loads only slots with data. The panel animation is started before the load.
            if ((tempIndex >= 0 && tempIndex <= 4) && listenSelectOptionIsCanLoads[tempIndex])
            {
                Close();
                MyGame.m.uiListTabsManager.PanelAnim(2);
                MyGame.m.jsonManager.LoadJson(tempIndex);
            }
        }
    }
    void OnEsc()
    {
        Close();
        // In game, Esc only closes the panel; outside the game it also returns to the main menu.
        if (MyGame.isInGame)
        {
            Debug.Log("關閉");
        }
        else
        {
            MyGame.m.uiListTabsManager.BackToMainMemu();
        }
    }
    void OnSwitchOption()
    {

    }
    void Check()
    {
        // Layout rules: one more option than slots, and one title per slot. Breaking them is only
        // logged.
        if (selectManager.currentUICustomOptionElements.Length != listenSelectOptionIsCanLoads.Length + 1)
        {
            Debug.LogError("選項數量要比這個array大於1");
        }
        if (listenSelectOptionIsCanLoads.Length != fileTittleName.Length)
        {
            Debug.LogError("兩個陣列的數量要一致");
        }
    }
    public void ActiveUIOperating(bool isSave)
    {
        selectManager.RefreshOptionElements(null);
        selectManager.ShowOption();

        listenSelectOptionIsCanLoads = new bool[fileTittleName.Length];
        foreach (UICustomOptionElement t in selectManager.currentUICustomOptionElements)
        {
            t.SetAnimator("t_select", "t_stay");
        }
        isSaveOperate = isSave;
        if (isSaveOperate)
        {
            MyGame.m.uiCommonFrameBg.SetTabletText("uiSaveAndLoad_save");
            // Save mode pauses the game; Close and DoOption undo the pause.
            MyGame.gameStop = true;
        }
        else
        {
            MyGame.m.uiCommonFrameBg.SetTabletText("uiSaveAndLoad_load");
        }
        Check();
        Refresh();
    }
    public override void Open()
    {
        base.Open();
        MyGame.m.uiButtonActionTipBar.ActiveActionOptionTip("uiExitNote", BtnKey.Esc);
        MyGame.m.uiButtonActionTipBar.ActiveActionOptionTip("uiSelectOption_Confirmed", BtnKey.Enter);
        MyGame.m.uiButtonActionTipBar.ActiveActionOptionTip("uiActionSwitchOptions", BtnKey.Up, BtnKey.Down);
    }
    /// <summary>
    /// A slot with data shows its zone title, "CODE:" followed by the position's x and y strings,
    /// the save date and time, and its extra object. An empty slot gets the no-data text and hides
    /// the extra object.
    /// </summary>
    void Refresh()
    {
        for (int i = 0; i < fileTittleName.Length; i++)
        {
            JsonObject tempJsonObj = MyGame.m.jsonManager.LoadJsonObject(i);

            if (tempJsonObj != null)
            {
                fileTittleName[i].text = ZoneNameMatchTagName(tempJsonObj.zoneName);
                selectManager.currentUICustomOptionElements[i].SetText("CODE:" + AngleTool.GetFloatString(tempJsonObj.standPos.x) + AngleTool.GetFloatString(tempJsonObj.standPos.y));

                selectManager.currentUICustomOptionElements[i].SetTextSub(tempJsonObj.saveTimeDateLog);
                selectManager.currentUICustomOptionElements[i].textMeshAnother.text = tempJsonObj.saveTimeTimeLog;
                fileTittleName[i].alignment = TextAlignmentOptions.MidlineLeft;
                selectManager.currentUICustomOptionElements[i].customObject.SetActive(true);
                listenSelectOptionIsCanLoads[i] = true;
            }
            else
            {
                fileTittleName[i].text = MyGame.m.resDataBase.GetLanguageAssetData("langUI", "uiSaveAndLoad_noData");
                fileTittleName[i].alignment = TextAlignmentOptions.MidlineLeft;
                selectManager.currentUICustomOptionElements[i].customObject.SetActive(false);

                listenSelectOptionIsCanLoads[i] = false;
            }
        }

    }
    public string ZoneNameMatchTagName(string zoneName)
    {
        // An unknown zone name keeps this empty tag, which is passed to KeyTagCoverted as it is.
        string tempTag = "";
        switch (zoneName)
        {
            case "Zone99":
                tempTag = "NULL - [Ch99]";
                break;
            case "Zone00standard":
                tempTag = "NULL - [Ch00]";
                break;
            case "Zone01standard":
                tempTag = "Ⅰ-[DigitalProjectZone]";
                break;
            case "Zone02standard":
                tempTag = "Ⅱ-[MapStreet]";
                break;
            case "Zone03standard":
                tempTag = "Ⅲ-[DataForest]";
                break;
            case "Zone04Astandard":
                tempTag = "Ⅳ-[MapStreet]";
                break;
            case "Zone04Bstandard":
            case "Zone04Cstandard":
            case "Zone04Dstandard":
                tempTag = "Ⅳ-[CoreProgramGroup]";
                break;
            case "Zone05standard":
                tempTag = "Ⅴ-[CreatorUnKnow]";
                break;
            case "Zone06":
                tempTag = "Ⅵ-[zone06SceneName]";
                break;
            case "Zone201":
                tempTag = "[specialModeLevel]";
                break;
            case "Zone202":
                tempTag = "[equipSpModeBombBall]";
                break;
            case "Zone203":
                tempTag = "[equipSpModeStrikeBoss]";
                break;
            case "Zone204":
                tempTag = "[equipSpModeSingleShoot]";
                break;
        }
        return GameKeyWord.KeyTagCoverted(tempTag);
    }
    public override void Close()
    {
        selectManager.HideOption();
        Hide();
        // The pause is released only in save mode, because only that mode set it.
        if (isSaveOperate)
        {
            MyGame.m.FreezeReleaseTime();
            MyGame.gameStop = false;
        }
        base.Close();
    }
}
