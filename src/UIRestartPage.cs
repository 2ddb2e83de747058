/*
 * Runs the page shown after a level is lost. It offers retry, full restart and running away, and
 * in state 3 on difficulty 1 also raising the hidden pray level. pageState picks which option
 * group is live: SwitchState hides all four groups, hands the chosen one to UICommonSelectManager,
 * shows it and fills its texts. InitOnce wires OnSelect as the selection callback and has to run
 * before anything else touches uiCommonSelect. OnSelect sends the chosen index to Restart, RunAway
 * or the pray-level step, depending on the state. Retries spend a chance, except on difficulty 1
 * or level index 50.
 */
using UnityEngine;
using UnityEngine.UI;
using TMPro;

public class UIRestartPage : UIBase
{
    private UICommonSelectManager uiCommonSelect;

    

    /// <summary>
    /// Retries per run. Init resets chance to this value, and Restart(false) spends one except on
    /// difficulty 1 or level index 50.
    /// </summary>
    private int chanceMax = 3;
    private int chance;
    public Image[] remainImgs;

    /// <summary>
    /// OnSelect ignores input while this is true; Open clears it.
    /// </summary>
    private bool isLock;
    /// <summary>
    /// Set by RefreshFormatInfo to the index of the first passed level that can be formatted and
    /// has not been, or to -1 if there is none.
    /// </summary>
    private int currentFocusIndex;

    /// <summary>
    /// Values 0, 1, 2 and 3 pick the surface, deep, special-event and drama-hard groups. Any other
    /// value leaves the previous group in place.
    /// </summary>
    public int pageState;


    [SerializeField] private RectTransform bar;
    [SerializeField] private GameObject barGroups;
    /// <summary>
    /// Set through Set. It is false when the caller passes -1, which blocks retry and greys the
    /// retry option.
    /// </summary>
    private bool isCanAgainByPhase;

    /// <summary>
    /// The group SwitchState last chose, the one shown and handed to uiCommonSelect.
    /// </summary>
    private UICustomOptionElement[] currentOptionElements;

    public UICustomOptionElement[] surfaceOptionElements;
    public UICustomOptionElement[] deepOptionElements;
    public UICustomOptionElement[] spEventOptionElements;
    public UICustomOptionElement[] dramaHardOptions;

    public TextMeshProUGUI[] supportTip;
    public TextMeshProUGUI randomTip;

    public TextMeshProUGUI remainTextTip;

    /// <summary>
    /// Refills chances, hides the remain icons and reapplies the current pageState. It needs
    /// uiCommonSelect, so it only works after InitOnce has fetched it.
    /// </summary>
    public void Init()
    {
        chance = chanceMax;
        RefreshRemainImg();
        SwitchState(pageState);
    }

    /// <summary>
    /// A nearPhase of -1 means there is no retry point; any other value allows retry.
    /// </summary>
    public void Set(int nearPhase)
    {
        if (nearPhase == -1)
        {
            isCanAgainByPhase = false;
            return;
        }

        isCanAgainByPhase = true;
    }



    /// <summary>
    /// Every state other than 0 counts as format mode.
    /// </summary>
    public bool IsOpenFormatMode()
    {
        // 預設是指 try Again page的狀態

        if (pageState == 0)
        {
            return false;
        }
        else
        {
            return true;
        }
    }

    /// <summary>
    /// Rewrites option texts for the current pageState from localized strings. Option 0 starts
    /// fully opaque and the chance tip empty, then the state decides the rest. States 0 and 3 write
    /// options 0 to 2, so those groups need at least three elements.
    /// </summary>
    private void RefreshSlectContent()
    {
        uiCommonSelect.currentUICustomOptionElements[0].SetTextMeshsColorAlpha(1);
        remainTextTip.SetText("");

        switch (pageState)
        {
            case 0:
                // Without a retry point, option 0 shows the Again03 text at half alpha. With one,
                // it shows Again02, and the chance tip shows the chance count between two
                // localized parts.
                if (!isCanAgainByPhase)
                {
                    uiCommonSelect.currentUICustomOptionElements[0].SetText(MyGame.m.resDataBase.GetLanguageAssetData("langUI", "uiRestart_Again03", false));
                    uiCommonSelect.currentUICustomOptionElements[0].SetTextMeshsColorAlpha(0.5f);
                }
                else
                {
                    uiCommonSelect.currentUICustomOptionElements[0].SetText(MyGame.m.resDataBase.GetLanguageAssetData("langUI", "uiRestart_Again02", false));
                    remainTextTip.text = string.Format("{0} {1} {2}", MyGame.m.resDataBase.GetLanguageAssetData("langUI", "uiRestart_Again00", false), chance, MyGame.m.resDataBase.GetLanguageAssetData("langUI", "uiRestart_Again01", false));
                }
                uiCommonSelect.currentUICustomOptionElements[1].SetText(MyGame.m.resDataBase.GetLanguageAssetData("langUI", "uiRestart_Restart", false));
                uiCommonSelect.currentUICustomOptionElements[2].SetText(MyGame.m.resDataBase.GetLanguageAssetData("langUI", "uiRestart_RunAway", false));
                break;
            // States 1 and 2 only log an error here; their option text comes from
            // RefreshFormatInfo.
            case 1:
                Debug.LogError("就的功能沒有刪除乾淨，導致觸發這個錯誤");
                break;
            case 2:
                Debug.LogError("就的功能沒有刪除乾淨，導致觸發這個錯誤02");
                break;
            case 3:
                // On difficulty 1 the chance count is not shown, because Restart spends no chances
                // on that difficulty.
                if (MyGame.difficultyValue == 1  ) 
                {
                    if (!isCanAgainByPhase)
                    {
                        uiCommonSelect.currentUICustomOptionElements[0].SetText(MyGame.m.resDataBase.GetLanguageAssetData("langUI", "uiRestart_Again03", false));
                        uiCommonSelect.currentUICustomOptionElements[0].SetTextMeshsColorAlpha(0.5f);
                    }
                    else
                    {
                        uiCommonSelect.currentUICustomOptionElements[0].SetText(MyGame.m.resDataBase.GetLanguageAssetData("langUI", "uiRestart_Again02", false));
                    }


                    // Only a four-option group gets the pray-level option. Its text is the
                    // localized prefix, the current hidePrayLevel and a closing parenthesis. It is
                    // greyed at the last prayDamageSchedule index or on level index 50, the same
                    // test OnSelect uses to refuse it. With a schedule of length 5, it greys at
                    // level 4.
                    if(uiCommonSelect.currentUICustomOptionElements.Length == 4) 
                    {
                        uiCommonSelect.currentUICustomOptionElements[3].SetText( MyGame.m.resDataBase.GetLanguageAssetData("langUI", "uiRestart_AdjustHardLevel00", false) + MyGame.m.hidePrayLevel + ")");

                        if (MyGame.m.hidePrayLevel >= MyGame.m.prayDamageSchedule.Length - 1 ||  MyGame.m.currentLevelIndex == 50)
                        {
                            uiCommonSelect.currentUICustomOptionElements[3].SetTextMeshsColorAlpha(0.5f);
                        }
                        else
                        {
                            uiCommonSelect.currentUICustomOptionElements[3].SetTextMeshsColorAlpha(1);
                        }
                    }

                    
                }
                else
                {
                    if (!isCanAgainByPhase)
                    {
                        uiCommonSelect.currentUICustomOptionElements[0].SetText(MyGame.m.resDataBase.GetLanguageAssetData("langUI", "uiRestart_Again03", false));
                        uiCommonSelect.currentUICustomOptionElements[0].SetTextMeshsColorAlpha(0.5f);
                    }
                    else
                    {

                        uiCommonSelect.currentUICustomOptionElements[0].SetText(MyGame.m.resDataBase.GetLanguageAssetData("langUI", "uiRestart_Again02", false));

                        remainTextTip.text = string.Format("{0} {1} {2}", MyGame.m.resDataBase.GetLanguageAssetData("langUI", "uiRestart_Again00", false), chance, MyGame.m.resDataBase.GetLanguageAssetData("langUI", "uiRestart_Again01", false));
                    }
                }
                uiCommonSelect.currentUICustomOptionElements[1].SetText(MyGame.m.resDataBase.GetLanguageAssetData("langUI", "uiRestart_Restart", false) );
                uiCommonSelect.currentUICustomOptionElements[2].SetText(MyGame.m.resDataBase.GetLanguageAssetData("langUI", "uiRestart_RunAway", false));

                

                break;
            default:
                break;
        }

        // Level index 50 overrides option 0 with the Again04 text and clears the chance tip. On
        // that level OnSelect accepts only option 0.
        if(MyGame.m.currentLevelIndex == 50)
        {
            uiCommonSelect.currentUICustomOptionElements[0].SetText(MyGame.m.resDataBase.GetLanguageAssetData("langUI", "uiRestart_Again04", false));

            remainTextTip.text = "";
        }
    }


    /// <summary>
    /// Deactivates every option group and then activates only the group for state i, so at most one
    /// group is visible. uiCommonSelect receives the new group and is locked. States 1 and 2 also
    /// run RefreshFormatInfo to write the format option, and RefreshSlectContent then fills the
    /// remaining texts.
    /// </summary>
    public void SwitchState(int i)
    {
        foreach ( UICustomOptionElement uiCustomOptionElement in surfaceOptionElements)
        {
            uiCustomOptionElement.gameObject.SetActive(false);
        }

        foreach (UICustomOptionElement uiCustomOptionElement in deepOptionElements)
        {
            uiCustomOptionElement.gameObject.SetActive(false);
        }

        foreach (UICustomOptionElement uiCustomOptionElement in spEventOptionElements)
        {
            uiCustomOptionElement.gameObject.SetActive(false);
        }

        foreach (UICustomOptionElement uiCustomOptionElement in dramaHardOptions)
        {
            uiCustomOptionElement.gameObject.SetActive(false);
        }

        pageState = i;


        switch (pageState)
        {
            case 0:
                currentOptionElements = surfaceOptionElements;
                uiCommonSelect.RefreshOptionElements(currentOptionElements);
                uiCommonSelect.Lock(true);
                break;
            case 1:
                currentOptionElements = deepOptionElements;
                uiCommonSelect.RefreshOptionElements(currentOptionElements);
                uiCommonSelect.Lock(true);
                RefreshFormatInfo();
                break;
            case 2:
                currentOptionElements = spEventOptionElements;
                uiCommonSelect.RefreshOptionElements(currentOptionElements);
                uiCommonSelect.Lock(true);
                RefreshFormatInfo();
                break;
            case 3:
                currentOptionElements = dramaHardOptions;
                uiCommonSelect.RefreshOptionElements(currentOptionElements);
                uiCommonSelect.Lock(true);
                break;
            default:
                break;
        }

        foreach (UICustomOptionElement uiCustomOptionElement in currentOptionElements)
        {
            uiCustomOptionElement.gameObject.SetActive(true);
        }

        RefreshSlectContent();
    }

    /// <summary>
    /// Logs every level state, then searches for the first level that is passed, can be formatted
    /// and has not been, storing its index or -1.
    /// </summary>
    private void RefreshFormatInfo()
    {
        Debug.Log("-------已通過的關卡列表------");
        foreach (PlayerLevelState accountLevelState in MyGame.m.playerAccount.GetPlayerLevelStates())
        {
            Debug.Log(string.Format("{0}  {1}", accountLevelState.matchLevelIndex, accountLevelState.isPass));
        }


        currentFocusIndex = -1;

        foreach (PlayerLevelState accountLevelState in MyGame.m.playerAccount.GetPlayerLevelStates())
        {
            if(MyGame.m.resDataBase.GetLevelAssetDataByIndex(accountLevelState.matchLevelIndex).isCanFormatLevel && accountLevelState.isPass && !accountLevelState.hasFormat)
            {
                currentFocusIndex = accountLevelState.matchLevelIndex;
                break;
            }
        }

        if (currentFocusIndex != -1)
        {
            string supportInfo = "";
            string optionInfo = "";

            // Both branches write the same fixed text, converted by GameKeyWord and coloured
            // white: into the first option in state 2 and into the last option in state 1.
            if (pageState == 2)
            {
                supportInfo = "開啟「解析程式進度」頁面";

                currentOptionElements[0].SetText(GameKeyWord.KeyTagCoverted(supportInfo, true));
                currentOptionElements[0].SetTextColor(Color.white);
            }
            else if(pageState == 1)
            {
                supportInfo = "開啟「解析程式進度」頁面";

                currentOptionElements[currentOptionElements.Length - 1].SetText(GameKeyWord.KeyTagCoverted(supportInfo, true));
                currentOptionElements[currentOptionElements.Length- 1].SetTextColor(Color.white);
            }

            foreach (TextMeshProUGUI textMeshProUGUI in supportTip)
            {
                textMeshProUGUI.SetText(GameKeyWord.KeyTagCoverted(optionInfo,false));
            }
        }
        else
        {
            // With no level to format, every supportTip text is cleared.
            foreach (TextMeshProUGUI textMeshProUGUI in supportTip)
            {
                textMeshProUGUI.SetText("");
            }

            string optionInfo = "";

            if (pageState == 2)
            {
                optionInfo = "開啟「解析程式進度」頁面";

                currentOptionElements[0].SetText(GameKeyWord.KeyTagCoverted(optionInfo, true));
                currentOptionElements[0].SetTextColor(Color.white);


            }
            else if (pageState == 1)
            {
                optionInfo = "開啟「解析程式進度」頁面";

                currentOptionElements[currentOptionElements.Length -1].SetText(GameKeyWord.KeyTagCoverted(optionInfo, true));
                currentOptionElements[currentOptionElements.Length - 1].SetTextColor(Color.white);
            }


        }
    }

    /// <summary>
    /// True while chance still equals chanceMax, meaning no retry has been spent since the last
    /// Init.
    /// </summary>
    public bool IsNoChanceUsed()
    {
        return chance == chanceMax;
    }

    public override void Start()
    {

    }

    /// <summary>
    /// Must run once before Open or any selection. It fetches the UICommonSelectManager on this
    /// object and routes its DoOption to OnSelect. Start is left empty, so UIBase's Start runs
    /// here, after the page is set up.
    /// </summary>
    public void InitOnce()
    {
        uiCommonSelect = GetComponent<UICommonSelectManager>();
        uiCommonSelect.DoOption = OnSelect;
        barGroups.SetActive(false);
        
        Init();
        base.Start();
    }

    /// <summary>
    /// Hides the remain icons through the global MyGame.m.uiRestartPage instance.
    /// </summary>
    private void RefreshRemainImg()
    {
        MyGame.m.uiRestartPage.HideIcon();
    }

    /// <summary>
    /// Resets the lock, hides and clears the options, hides the chance tip, whitens the option
    /// texts and picks a random tip, then refreshes the texts before base.Open. The options stay
    /// hidden until ShowSelectOption runs.
    /// </summary>
    public override void Open()
    {
        isLock = false;
        uiCommonSelect.HideOption();
        uiCommonSelect.RefreshOptionElements(null);
        remainTextTip.enabled = false;
        Debug.Log("ResatertUI");
        int random;

        foreach (UICustomOptionElement option in uiCommonSelect.currentUICustomOptionElements)
        {
            option.SetTextColor(Color.white);
        }


        // The int overload of Range excludes its max, so random runs from 0 to 10. The value 10
        // maps to the key RandomTip10; smaller values get a leading zero, as in RandomTip03.
        random = UnityEngine.Random.Range(0, 11);

        if (random > 9)
        {
            randomTip.SetText(MyGame.m.resDataBase.GetLanguageAssetData("langUI", "uiRestart_RandomTip" + random , true));
        }
        else
        {
            randomTip.SetText(MyGame.m.resDataBase.GetLanguageAssetData("langUI", "uiRestart_RandomTip0" + random, true));
        }

        RefreshSlectContent();

        base.Open();
    }

    /// <summary>
    /// Greys every option with the block colour and locks selection.
    /// </summary>
    public void BlockOption()
    {
        foreach (UICustomOptionElement option in uiCommonSelect.currentUICustomOptionElements)
        {
            option.SetTextColor(GameCommonColor.selectBlockColor);
        }

        uiCommonSelect.Lock(true);
    }

    /// <summary>
    /// The energy bar group appears only in state 1, with its width scaled by the account's
    /// delete-energy fraction.
    /// </summary>
    public void ShowSelectOption()
    {
        Debug.Log("RestartPage Open");


        uiCommonSelect.ShowOption();
        remainTextTip.enabled = true;


        if(pageState == 1)
        {
            barGroups.SetActive(true);
            bar.localScale = new Vector3(MyGame.m.playerAccount.GetDeleteEnergyPersent(),1,1);
        }
        else
        {
            barGroups.SetActive(false);
        }

    }

    public void HideSelectOption()
    {
        uiCommonSelect.HideOption();
        barGroups.SetActive(false);
        remainTextTip.enabled = false;
    }

    public void HideIcon()
    {
        foreach (Image img in remainImgs)
        {
            img.enabled = false;
        }
    }

    public void ShowIcon()
    {
        foreach (Image img in remainImgs)
        {
            img.enabled = true;
        }
    }

    /// <summary>
    /// Locks selection and hides the page. State 2 falls back to 1, so the next Init switches to
    /// the deep group.
    /// </summary>
    public override void Close()
    {
        uiCommonSelect.Lock(true);
        Hide();

        if(pageState == 2)
        {
            pageState = 1;
        }

        base.Close();
    }

    /// <summary>
    /// Callback from uiCommonSelect. It reads the selected index and acts on it according to
    /// pageState; state 1 and unknown states do nothing.
    /// </summary>
    void OnSelect()
    {
        if (isLock)
        {
            return;
        }

        int index;

        #region 特殊狀況
        // On level index 50, option 0 retries without spending a chance, and any other option
        // shows the cannot-do warning.
        if (MyGame.m.currentLevelIndex == 50)
        {
            index = uiCommonSelect.GetSelectIndex();

            if (index == 0)
            {
                Restart(false);
                HideSelectOption();
                return;
            }
            else
            {
                //不執行
                MyGame.m.uiWarningMessage.SetText(MyGame.m.resDataBase.GetLanguageAssetData("langUI", "uiWarningCantDoOption", true));
                MyGame.m.uiWarningMessage.Open();
                return;
            }
        }
        #endregion




        switch (pageState)
        {
            case 0:
                index = uiCommonSelect.GetSelectIndex();

                switch (index)
                {
                    case 0:
                        
                        // A retry needs chances left and a retry point. Otherwise a warning is
                        // shown and the page stays open.
                        if (!IsNoChange() && isCanAgainByPhase)
                        {
                            Restart(false);
                            HideSelectOption();
                        }
                        else
                        {
                            MyGame.m.uiWarningMessage.SetText(MyGame.m.resDataBase.GetLanguageAssetData("langUI", "uiWarningCantDoOption", true));
                            MyGame.m.uiWarningMessage.Open();
                        }

                        break;
                    case 1:

                        // Option 1 is a full restart, which refills chances through Init inside
                        // Restart.
                        Restart(true);

                        HideSelectOption();
                        break;
                    case 2:
                        RunAway();
                        break;
                    default:
                        break;
                }


                break;
            case 2:
                index = uiCommonSelect.GetSelectIndex();

                switch (index)
                {
                    case 0:

                        // In state 2, option 0 opens the book through the in-game menu before
                        // hiding the options.
                        MyGame.m.uiInGameMenu.ForceSafeOpenBook();
                        DoKillFriend();

                        HideSelectOption();

                        break;
                    case 1:
                        RunAway();
                        break;
                    default:
                        break;
                }
                break;
            case 3:

                index = uiCommonSelect.GetSelectIndex();



                switch (index)
                {
                    case 0:
                        if (!IsNoChange() && isCanAgainByPhase)
                        {
                            Restart(false);
                            HideSelectOption();
                        }
                        else
                        {
                            MyGame.m.uiWarningMessage.SetText(MyGame.m.resDataBase.GetLanguageAssetData("langUI", "uiWarningCantDoOption", true));
                            MyGame.m.uiWarningMessage.Open();
                        }

                        break;
                    case 1:

                        Restart(true);

                        HideSelectOption();
                        break;
                    case 2:
                        RunAway();
                        break;

                    case 3:
                        // Raising the pray level stops at the last prayDamageSchedule index. The
                        // new level is saved before the full restart. With a schedule of length 4,
                        // levels 0 to 2 can step up, ending at 3.
                        if (MyGame.m.hidePrayLevel < MyGame.m.prayDamageSchedule.Length - 1 && MyGame.m.currentLevelIndex != 50)
                        {
                            MyGame.m.hidePrayLevel +=1;

                            MyGame.m.jsonManager.SaveJson_hidePrayLevel();
                            Restart(true);
                            HideSelectOption();
                        }
                        else
                        {
                            MyGame.m.uiWarningMessage.SetText(MyGame.m.resDataBase.GetLanguageAssetData("langUI", "uiWarningCantDoOption", true));
                            MyGame.m.uiWarningMessage.Open();
                        }
                        break;
                    default:
                        break;
                }
                break;
            case 1:
                break;
            default:
                break;
        }


    }

    private void DoKillFriend()
    {

    }

    /// <summary>
    /// True once chance reaches 0 or below.
    /// </summary>
    public bool IsNoChange()
    {

        if (chance > 0)
        {
            return false;
        }

        return true;
    }

    /// <summary>
    /// Counts full restarts and turns on boss fast skip when chances are gone and a retry point
    /// exists, or from the second full restart on. This method only ever sets the flag to true.
    /// </summary>
    private void CheckBossRestartCount()
    {
        MyGame.m.bossRestartCount++;

        if (IsNoChange() && isCanAgainByPhase)
        {
            MyGame.m.isCanFastSkipInBossBattle = true;
        }

        if (MyGame.m.bossRestartCount >= 2)
        {
            MyGame.m.isCanFastSkipInBossBattle = true;
        }
    }

    /// <summary>
    /// Passes the choice to BtnWantContinueNoCoin first. A full restart counts toward fast skip and
    /// refills chances through Init. A retry spends one chance unless difficulty is 1 or the level
    /// index is 50, so three retries take chance from 3 to 0 and block any further retry.
    /// </summary>
    private void Restart(bool isTrueRestart)
    {

        MyGame.m.toolLoadMusicLevel.BtnWantContinueNoCoin(isTrueRestart);

        if (isTrueRestart)
        {
            CheckBossRestartCount();

            Init();
            return;
        }




        if(MyGame.difficultyValue != 1 && MyGame.m.currentLevelIndex != 50)
        {
            chance -= 1;
        }

        RefreshRemainImg();
    }

    /// <summary>
    /// Does the same bookkeeping as Restart(true), but without calling BtnWantContinueNoCoin.
    /// </summary>
    public void DoTrueRestart()
    {
        CheckBossRestartCount();

        Init();
    }

    /// <summary>
    /// Levels flagged isCantRunAway show a warning and keep the page open. Otherwise the player
    /// gives up through toolLoadMusicLevel and the options are hidden.
    /// </summary>
    private void RunAway()
    {
        if (MyGame.m.toolLoadMusicLevel.currentLevelAssetData.isCantRunAway)
        {
            MyGame.m.uiWarningMessage.SetText(MyGame.m.resDataBase.GetLanguageAssetData("langUI", "uiMustFailCantRun02", true));
            MyGame.m.uiWarningMessage.Open();

            return;
        }

        MyGame.m.toolLoadMusicLevel.BtnGiveUp();
        HideSelectOption();
    }

}
