/*
 * Runs the pause menu. Open passes a series of guards, then either shows the story-mode main page
 * with button tips and an unlocked selection, or freezes time and shows the in-battle page. It
 * remembers whether the game was already stopped and sets MyGame.gameStop. Close plays a click
 * unless suppressed, unpauses only when this menu did the pausing, closes the sub pages and
 * releases the battle freeze. EnterPage is the selection manager's confirm callback and switches
 * pages by the chosen option's tag.
 */
using DG.Tweening;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class UIInGameMenu : UIBase
{

    public UIBase mainPage;//主要選單

    public UIBase[] uiPages;

    public enum OptionTag
    {
        Log = 0,
        Equipment = 1,
        Knowledge = 99,
        Setting = 2,
        BackMenu = 3,
        Exit = 4,

    }

    [SerializeField] private UICommonSelectManager uiCommonSelectManager;

    [SerializeField] private CommonLanguageTextMesh[] commonLanguageTextMeshes;
    [SerializeField] private ButtonTip[] buttonTips;

    /// <summary>
    /// Captures MyGame.gameStop as it was before this menu set it, so Close does not unpause a game
    /// that something else had paused.
    /// </summary>
    bool isSomeOneDoGameStop;
    /// <summary>
    /// Set by CloseNoSoundOnce to skip the click sound on the next Close only; Close resets it.
    /// </summary>
    bool noSoundOnce;


 

    /// <summary>
    /// Closes every sub page, the main page and the action tip bar, but not this menu itself.
    /// </summary>
    private void CloseAllInGamePage()
    {
        for (int i = 0; i < uiPages.Length; i++)
        {
            uiPages[i].Close();
        }
        mainPage.Close();
        MyGame.m.uiButtonActionTipBar.Close();
    }

    private void Update()
    {
    }

    /// <summary>
    /// 是否進行鎖定
    /// </summary>
    /// <param name="b"></param>
    public void Lock(bool b)
    {
        // Passing true blocks input on the option list.
        if (b)
        {
            uiCommonSelectManager.Lock(true);
        }
        else
        {
            uiCommonSelectManager.Lock(false);
        }
    }

    public override void Start()
    {
        // Binds the confirm callback before refreshing the options, and starts locked so no option
        // fires until the menu is opened.
        uiCommonSelectManager.DoOption = EnterPage;

        uiCommonSelectManager.RefreshOptionElements();
        //選項已經綁定 通知玩家能夠進行遊戲
        Lock(true);
        base.Start();
    }

    /// <summary>
    /// Opens only the menu frame through base.Open, skipping the guards in Open and leaving
    /// gameStop unchanged. All pages are closed and input is locked.
    /// </summary>
    public void ForceSafeOpenBook()
    {
        Lock(true);
        base.Open();
        CloseAllInGamePage();
    }
    /// <summary>
    /// 強制開啟背包
    /// </summary>
    public void ForceSafeOpenEquip()
    {
        // Recorded before anything else so that Close restores the pause state as it was found.
        // The equipment page then opens and the stand is reset and hidden.
        isSomeOneDoGameStop = MyGame.gameStop;
        Lock(true);
        base.Open();
        CloseAllInGamePage();
        MyGame.m.uiPageEquipment.Open();
        MyGame.m.stand.Reborn(false);
        MyGame.m.stand.Hide();
    }


    public override void Open()
    {
        // Opening is refused while a trailer is playing or the support, restart or save/load page
        // is open.
        if (MyGame.m.videoController.isPlayerTrailer)
        {
            return;
        }

        if (MyGame.m.uiSupportPage.isOpen)
        {
            return;
        }

        if (MyGame.m.uiRestartPage.isOpen)
        {
            return;
        }

        if (MyGame.m.uiSaveAndLoad.isOpen)
        {
            return;
        }

        // When the player cannot act (movement locked, already paused, not in game, or
        // chapter/NPC/story talk unfinished), the only exception is that tab panel 4 opens the
        // equipment page through the forced path. Otherwise nothing opens.
        if (MyGame.m.stand.isLockMoveControll || MyGame.gameStop || !MyGame.isInGame || !MyGame.m.uiBattleMessage.CheckAllTalkinDone(Talker.ChapterTalker) || !MyGame.m.uiBattleMessage.CheckAllTalkinDone(Talker.NpcTalker) || !MyGame.m.stand.standStory.CheckTheChapterTalkIsDone())
        {

            if (MyGame.m.uiListTabsManager.currentPanelIndex == 4)
            {
                ForceSafeOpenEquip();
            }


            return;
        }


        // Outside story mode, a level whose index is 0 shows a common warning instead of the menu.
        if (!MyGame.m.isStoryMode && MyGame.m.toolLoadMusicLevel.currentLevelAssetData.index== 0)
        {
            MyGame.m.uiWarningMessage.SetText(MyGame.m.resDataBase.GetLanguageAssetData("langUI", "uiWarningCommon", true));
            MyGame.m.uiWarningMessage.Open();
            return;
        }


        // Story mode shows the main page with the Esc, Enter and Up/Down tips, then unlocks
        // selection.
        if (MyGame.m.isStoryMode)
        {


            CloseAllInGamePage();
            mainPage.Open();

            MyGame.m.uiButtonActionTipBar.Open();
            MyGame.m.uiButtonActionTipBar.ActiveActionOptionTip("uiExitNote", BtnKey.Esc);
            MyGame.m.uiButtonActionTipBar.ActiveActionOptionTip("uiSelectOption_Confirmed", BtnKey.Enter);
            MyGame.m.uiButtonActionTipBar.ActiveActionOptionTip("uiActionSwitchOptions", BtnKey.Up, BtnKey.Down);
            uiCommonSelectManager.RefreshOptionElements();
            Lock(false);
        }
        else
        {

            // Battle mode freezes time, which Close undoes with FreezeReleaseTime. Selection stays
            // locked because the in-battle page takes over.
            MyGame.m.FreezeTime(-1, TimeSpeedMode.Class, 0, 0);
            CloseAllInGamePage();
            MyGame.m.uiPage_inBattle.Open();
            //選項已經綁定 通知玩家能夠進行遊戲
            Lock(true);
        }


        // Read after the branches but before setting gameStop, so it still reflects the state
        // before this menu opened.
        isSomeOneDoGameStop = MyGame.gameStop;
        MyGame.gameStop = true;

        foreach (var item in commonLanguageTextMeshes)
        {
            item.Init();
        }

        foreach (var item in buttonTips)
        {
            item.Init();
        }

        // The message option's marker object is shown only when there is a new message.
        uiCommonSelectManager.GetOption("uiCommonOption_MessageCall").customObject.SetActive(MyGame.m.uiMessageCall.IsHasNewMessage());
        base.Open();
    }


    public void CloseNoSoundOnce()
    {
        noSoundOnce = true;
    }

    /// <summary>
    /// The click sound plays only when the menu was actually open and no silent close was
    /// requested.
    /// </summary>
    public override void Close()
    {
        //讓他們可以播放遊戲音效
        if (isOpen)
        {
            if (noSoundOnce)
            {
                noSoundOnce = false;
            }
            else
            {
                SoundManager.m.Play("clickOption", true);
            }
        }


        // The game resumes only if the restart page is not showing and the game was not already
        // paused when the menu opened.
        if (!MyGame.m.uiRestartPage.isOpen && !isSomeOneDoGameStop)
        {

            MyGame.gameStop = false;
        }

        Hide();
        //關閉所有子視窗
        for (int i = 0; i < uiPages.Length; i++)
        {
            uiPages[i].Close();
        }

        if (MyGame.m.isStoryMode)
        {
            // In story mode, having at least one item equipped while the tutorial waits at
            // tryEquip completes that tutorial step.
            if (MyGame.m.myEquipBag.currentEquipedItem.Count > 0 && MyGame.m.tutorial.bossTutorialPhase == Tutorial.BossTutorialPhase.tryEquip)
            {
                MyGame.m.tutorial.TriggerTask(Tutorial.BossTutorialPhase.tryEquip);
            }
            
        }
        else
        {
            // Releases the freeze set by the battle branch of Open.
            MyGame.m.FreezeReleaseTime();
        }

        base.Close();
    }
    /// <summary>
    /// Goes through the guarded Open, then replaces whatever page it showed with the message call's
    /// previous page and locks selection.
    /// </summary>
    public void ForceOpenMessageCall()
    {
        Open();
        CloseAllInGamePage();
        MyGame.m.uiMessageCall.BackPrePageOpen();
        Lock(true);
    }
    private void EnterPage()
    {
        // Stays true except when the map is unavailable. In that case the selection is left
        // unlocked so the player can choose again.
        bool openNewPage = true;

        switch (uiCommonSelectManager.GetSelectButtonTag())
        {
            case "uiCommonOption_MessageCall":
                CloseAllInGamePage();
                MyGame.m.uiMessageCall.Open();
                break;
            case "uiCommonOption_Book":
                CloseAllInGamePage();
                MyGame.m.uiMessageLog.Open();

                break;
            case "uiCommonOption_Map":
                if (MyGame.m.uiMap.CheckMapAvailable())
                {
                    CloseAllInGamePage();
                    MyGame.m.uiMap.Open();
                }
                else
                {
                    MyGame.m.uiWarningMessage.SetText(MyGame.m.resDataBase.GetLanguageAssetData("langUI", "uiWarningCantDoOption", true));
                    MyGame.m.uiWarningMessage.Open();
                    openNewPage = false;
                }

                break;
            case "uiCommonOption_Equipment":
                // When the tutorial locks equipment, the whole menu closes and a warning shows.
                // The tablet title is set in both cases.
                if (MyGame.m.tutorial.lockBtnEquip)
                {
                    Close();
                    MyGame.m.uiWarningMessage.Open();
                }
                else
                {
                    CloseAllInGamePage();
                    MyGame.m.uiPageEquipment.Open();
                }
                MyGame.m.uiCommonFrameBg.SetTabletText("uiInGameMenu_Equipment");
                break;
            case "uiCommonOption_Setting":
                CloseAllInGamePage();
                MyGame.m.uiGameSetting.Open();
                break;
            case "uiCommonOption_BackMenu":

                // Closes the menu first so the pause state and freeze are released before
                // returning to the main menu.
                Close();
                MyGame.m.uiListTabsManager.BackToMainMemu();

                break;
            default:
                break;
        }


        // Locks the option list while a sub page is active so keys go to that page.
        if (openNewPage)
        {
            Lock(true);
        }
    }
}
