/*
 * Drives the title menu. A list of panels, each with an Animator and optionally a UIBase, has one
 * current panel at currentPanelIndex. Two UICommonSelectManager groups, a main list and a
 * horizontal row, hold the buttons. Init wires the select callbacks, fades in the current panel
 * and builds the buttons. RefreshButtons rebuilds both groups from game state, and
 * DoOption/DoHorionzOption map the selected tag to a PanelAnim switch, a game start or an exit.
 * BackToMainMemu resets game-wide state and tears down in-game UI in a coroutine before returning
 * to panel 0, with input blocked through MyControll.m.isBlockBtn meanwhile.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using HutongGames.PlayMaker;
using Sirenix.OdinInspector;
using Sirenix.Utilities;
using static AchievementRes;
using UnityEngine.UI;
using UnityEngine.Rendering.PostProcessing;
using DG.Tweening;
using UnityEngine.Events;
using TMPro;
using UnityEngine.SceneManagement;
using InControl;
using static SoundManager;
using UnityEngine.Video;
using UnityEngine.EventSystems;
using System.Linq;
using static AchievementRes.Element;
using static AchievementRes.TriggerArgs;
using System;
using UnityEngine.ResourceManagement.AsyncOperations;


public class UIListTabsManager : MonoBehaviour
{
    //Title Object
    public CanvasGroup titleCanvasGroup;

    [HeaderAttribute("PANEL LIST")]
    public List<GameObject> panels = new List<GameObject>();

    private GameObject currentPanel;
    private GameObject nextPanel;
    private GameObject currentButtons;

    /// <summary>
    /// Animator state names passed to Play. They must match states in each panel's Animator
    /// controller.
    /// </summary>
    private string panelFadeIn = "MP Fade-in";
    private string panelFadeInHex = "MP Fade-in Hexagon";
    private string panelFadeOut = "MP Fade-out";
    private string buttonFadeIn = "TPB Pressed";
    private string buttonFadeOut = "TPB Dissolve";

    List<UICustomOptionElement> currentPageButtons = new List<UICustomOptionElement>();
    /// <summary>
    /// True while the horizontal row has focus. Update sets it on Right, and OnSwitchToMainGroup
    /// and RefreshButtons clear it.
    /// </summary>
    private bool isInHorizonGroup = false;

    public UICommonSelectManager uiCommonSelectManager;
    public UICommonSelectManager uiHorizonSelectManager;

    [HeaderAttribute("SETTINGS")]
    public int currentPanelIndex = 0;
    private int currentButtonIndex = 0;
    bool isHexagonAnimEnabled = false;
    Animator currentPanelAnimator;
    Animator nextPanelAnimator;
    Animator currentButtonAnimator;
    private bool isActive = false;
    /// <summary>
    /// Each button in buttonsAll is moved here before every rebuild. Only the selected ones go back
    /// under layoutsTransform, so unused buttons stay out of the layout.
    /// </summary>
    public Transform tempDiscardTransform;
    public Transform layoutsTransform;
    /// <summary>
    /// 普通模式
    /// </summary>
    public UICustomOptionElement[] buttonsAll;
    public UICustomOptionElement buttonStartGame;
    public UICustomOptionElement buttonLoadGame;
    public UICustomOptionElement buttonRushMode;
    
    public UICustomOptionElement buttonMail;
    public UICustomOptionElement buttonSetting;
    public UICustomOptionElement buttonExit;

    /// <summary>
    /// Horizon
    /// </summary>
    public UICustomOptionElement buttonSteam;
    public UICustomOptionElement buttonDiscord;
    public UICustomOptionElement buttonTwitter;
    public UICustomOptionElement buttonCredit;

    /// <summary>
    /// All panels start in the fade-out state and both groups are hidden. Nothing shows until Init
    /// runs.
    /// </summary>
    private void Start()
    {
        foreach (var panel in panels)
        {
            panel.GetComponent<Animator>().Play(panelFadeOut);
        }
     
        uiCommonSelectManager.HideOption();
        uiHorizonSelectManager.HideOption();
    }

    public void Init()
    {
       
        foreach (var element in uiCommonSelectManager.currentUICustomOptionElements)
        {
            element.SetAnimator("Highlighted", "Normal");
        }

        // The horizontal row hands focus back to the main list when navigation runs past its up,
        // down or left edge. The row starts locked, so only the main list reacts at first.
        uiCommonSelectManager.OnSwitchOption = OnSwitchOption;
        uiCommonSelectManager.DoOption = DoOption;

        uiHorizonSelectManager.DoOption = DoHorionzOption;
        uiHorizonSelectManager.OnSwitchOverUp = OnSwitchToMainGroup;
        uiHorizonSelectManager.OnSwitchOverDown = OnSwitchToMainGroup;
        uiHorizonSelectManager.OnSwitchOverLeft = OnSwitchToMainGroup;
        uiHorizonSelectManager.Lock(true);

        // With an empty panels list no panel fades in. currentPanelIndex must still be a valid
        // index before PanelAnim or ModalAnim run.
        if (panels.Count>0)
        {
            currentPanel = panels[currentPanelIndex];
            currentPanelAnimator = currentPanel.GetComponent<Animator>();
            currentPanelAnimator.Play(panelFadeIn);
        }

        isActive = true;

        RefreshButtons();

        Debug.Log("isActive => true A");
        // Input stays blocked until DelayOperateTiitleOption sees the title fully faded in.
        MyControll.m.isBlockBtn = true;
        StartCoroutine(DelayOperateTiitleOption());
    }

    IEnumerator DelayOperateTiitleOption()
    {
        // Polls every 0.1 s until the alpha equals exactly 1.
        while (true)
        {
            if (titleCanvasGroup.alpha==1f)
            {
                break;
            }
            yield return new WaitForSeconds(0.1f);
        }

        MyControll.m.isBlockBtn = false;
    }

    public void BackToMainMemu(bool isFromScene = true)
    {
        // Game-wide flags are reset and input is blocked at once. The UI teardown runs in
        // IBackToMainMenu, which unblocks input at its end.
        MyGame.gameStop = true;
        MyControll.m.isBlockBtn = true;
        MyGame.isInGame = false;
        MyGame.modeType = ModeType.None;
        MyGame.m.hidePrayLevel = 0;
        MyGame.m.isCanFastSkipInBossBattle = false;
        MyGame.m.bossRestartCount = 0;

        Debug.Log("isActive => true B");
        // Scene-bound systems are unloaded only when returning from a game scene. Menu panels such
        // as mail pass false.
        if (isFromScene)
        {
            MyGame.m.uiMapCompass.Clear();
            MyGame.m.gamePhaseManeger.UnloadScene();
            MyGame.m.storyEventManager.UnloadCounter();
            MyGame.m.uiBattleMessage.ClearAllTalker();
        }

        StartCoroutine(IBackToMainMenu(isFromScene));
    }

    IEnumerator IBackToMainMenu(bool isFromScene)
    {
        // Teardown starts after 1 s from a scene (two 0.5 s waits) or 0.2 s from a menu panel.
        // Input unlocks 0.25 s after that.
        float waitTime = 0.5f;
        if (!isFromScene)
        {
            waitTime = 0.1f;
        }

        yield return new WaitForSeconds(waitTime);

        MyGame.m.uiMapCompass.Clear();
    
        yield return new WaitForSeconds(waitTime);

        // 回復解鎖點
        MyGame.m.TittleArtRefresh();

        if (isFromScene)
        {
            MyGame.m.canvasUIEventTimeGoal.Close();
            MyGame.m.uiTransferBG.darkCurtain(false, Color.black, 1);
            MyGame.m.uiTransferBG.CoverGameScene(false, Color.black, 1);
        }

        ShakeManager.m.NightEffect(false, true);
        ShakeManager.m.SwitchSandStorm(false);
        MyGame.m.cameraFollow.Switch3DView(false);
        MyGame.m.uiFocusManager.Clear();
        MyGame.m.uiTriggerTip.Hide();
        MyGame.m.stand.SwitchColl(false);
        MyGame.m.stand.Hide();
        MyGame.m.stand.StopAndWatchDrama();
        MyGame.m.stand.currentSceneTeleplot = null;
        MyGame.m.stand.ClearAllEffectVisible();
        SoundManager.m.StopAllLoopAudio();
        MyGame.m.toolLoadMusicLevel.ClearLevel();
        MyGame.m.uiSceneTitle.Close();
        MyGame.m.uiNpcNameManager.Close();
        MyGame.m.uiTimerCountDown.StopCount();
        MyGame.m.uiTimerCountDown.Close();

        // Fades back to panel 0 and rebuilds the buttons, because the buttons depend on clear
        // state and save data.
        PanelAnim(0);
        RefreshButtons();

        yield return new WaitForSeconds(0.25f);
        MyControll.m.isBlockBtn = false;
    }

    void Update()
    {
        // Checked before the isActive and alpha gates, so Backspace on panel 4 returns to the
        // title even when those gates would stop Update.
        if (MyGame.m.uiListTabsManager.currentPanelIndex == 4)
        {
            if (Input.GetKeyDown(KeyCode.Backspace))
            {
                MyGame.m.uiListTabsManager.BackToMainMemu(false);
            }
        }

        if (!isActive)
        {
            return;
        }

        // Ignore input while the title is fully transparent.
        if (titleCanvasGroup.alpha==0f)
        {
            return;
        }

        // F1 debug shortcut, only when isEvtadexMode is set.
        if (MyGame.m.isEvtadexMode && Input.GetKeyDown(KeyCode.F1))
        {
            MyGame.m.storyEventManager.Init();
            PanelAnim(4);
            uiCommonSelectManager.HideOption();
        }

        // Right moves focus to the horizontal row, except on the broken title, where that row is
        // hidden.
        if (!isInHorizonGroup && MyControll.m.ClickButton(BtnKey.Right) && !MyGame.m.IsBrokenTittle())
        {
            isInHorizonGroup = true;
            uiCommonSelectManager.Lock(true);
            uiHorizonSelectManager.ShowOption();
        }
    }

    private void OnSwitchToMainGroup()
    {
        // On the broken title the switch back is ignored.
        if (MyGame.m.IsBrokenTittle())
        {
            return;
        }

        isInHorizonGroup = false;
        uiCommonSelectManager.ShowOption();
        uiHorizonSelectManager.Lock(true);
    }

    private void RefreshButtons()
    {
        isInHorizonGroup = false;

        bool isHasContinue = false;
        
        // The main list is built in display order. Start and load come first, then rush mode only
        // after clearing the game and mail only in the experience version, then settings and exit.
        List<UICustomOptionElement> temp = new List<UICustomOptionElement>();
        temp.Add(buttonStartGame);
        temp.Add(buttonLoadGame);
        if (AchievementManager.isClearTheGame)
        {
            temp.Add(buttonRushMode);
        }
        if (MyGame.isExperienceVersion)
        {
            temp.Add(buttonMail);
        }
        temp.Add(buttonSetting);
        temp.Add(buttonExit);

        foreach (var button in buttonsAll)
        {
            button.transform.SetParent(tempDiscardTransform);
        }

        // The broken title drops start, rush mode and mail. List.Remove does nothing for a button
        // that was never added.
        if (MyGame.m.IsBrokenTittle())
        {
            temp.Remove(buttonStartGame);
            temp.Remove(buttonRushMode);
            temp.Remove(buttonMail);
            uiHorizonSelectManager.HideOption();
        }
        else
        {
            // Load stays when slot 0 has data or IsAnyExistExtraFirst reports another save. For
            // example, an empty slot 0 with no extra save removes it.
            if (MyGame.m.jsonManager.LoadJsonObject(0) == null)
            {
                isHasContinue = false;

                if (MyGame.m.jsonManager.IsAnyExistExtraFirst())
                {
                    isHasContinue = true;
                }
            }
            else
            {
                isHasContinue = true;
            }

            if (!isHasContinue)
            {
                temp.Remove(buttonLoadGame);
            }

            List<UICustomOptionElement> tempHorzions = new List<UICustomOptionElement>();
            uiHorizonSelectManager.HideOption();
            // The first horizontal option is added only after the game is cleared. The other three
            // are always present.
            if (AchievementManager.isClearTheGame)
            {
                tempHorzions.Add(buttonSteam);
                tempHorzions.Add(buttonDiscord);
                tempHorzions.Add(buttonTwitter);
                tempHorzions.Add(buttonCredit);
            }
            else
            {
                tempHorzions.Add(buttonDiscord);
                tempHorzions.Add(buttonTwitter);
                tempHorzions.Add(buttonCredit);
            }
            uiHorizonSelectManager.RefreshOptionElements(tempHorzions.ToArray());
            uiHorizonSelectManager.ShowOption();
        }
        uiCommonSelectManager.RefreshOptionElements(temp.ToArray());
        foreach (var element in uiCommonSelectManager.currentUICustomOptionElements)
        {
            element.transform.SetParent(layoutsTransform);
        }
        uiCommonSelectManager.ShowOption();
        uiHorizonSelectManager.Lock(true);

        // When a save exists, the cursor starts on the option tagged BtnContinue.
        if (isHasContinue)
        {
            uiCommonSelectManager.SetSelectIndexForceByTag("BtnContinue");
        }

        RefreshButtonText();

        
        // The pop-tip object on the option looked up below is shown on the first refresh after
        // clearing and hidden on later ones. MyGame.m.isHasPopTip records that it was shown.
        if (!MyGame.m.IsBrokenTittle() && AchievementManager.isClearTheGame)
        {
            buttonRushMode.animator.SetTrigger("t_performer");
            if (!MyGame.m.isHasPopTip)
            {
                uiHorizonSelectManager.GetOption("BtnSteam").animator.gameObject.SetActive(true);
                MyGame.m.isHasPopTip = true;
            }else
            {
                uiHorizonSelectManager.GetOption("BtnSteam").animator.gameObject.SetActive(false);
            }
        }
    }

    void OnSwitchOption()
    {
      
    }

    void DoHorionzOption()
    {
        // Options are matched by tag string, and unknown tags do nothing.
        string tag = uiHorizonSelectManager.GetSelectButtonTag();
      
        switch (tag)
        {
            case "BtnDiscord":
                Application.OpenURL("https://chat.example/invite/studio");
                break;

            case "BtnTwitter":
                Application.OpenURL("https://social.example/studio");
                break;

            case "BtnThanksCrowdfunding":
                PanelAnim(8);
                uiCommonSelectManager.HideOption();
                break;

            case "BtnSteam":
                Application.OpenURL("https://store.example/app/studio-game");
                break;

            default:
                break;
        }
    }

    void DoOption()
    {
        string tag = uiCommonSelectManager.GetSelectButtonTag();

        switch (tag)
        {
            case "BtnStartGame":
                PanelAnim(2);
                MyGame.m.gamePhaseManeger.StartGame(null,ModeType.Story);
                uiCommonSelectManager.HideOption();
              

                // Starting a new story resets a nonzero virusIndex to 0 and saves it.
                if (MyGame.m.virusObject.virusIndex != 0)
                {
                    MyGame.m.virusObject.virusIndex = 0;
                    MyGame.m.SaveDrama();
                }

                MyGame.m.achievementManager.CompleteAchievement("ACHV_Drama_StartGame",1);
                break;

            case "BtnContinue":

                // Under forced loading, continue loads slot 0 directly instead of opening the load
                // panel. Missing or unreadable slot 0 data falls back to
                // HotFixForZone05AutoSaveBroken.
                if (MyGame.m.IsForceLoading())
                {
                    // Emergency Stop
                    PanelAnim(2);
                    uiCommonSelectManager.HideOption();
                    try
                    {
                        if (MyGame.m.jsonManager.LoadJsonObject(0) == null)
                        {
                            HotFixForZone05AutoSaveBroken();

                        } else
                        {
                            MyGame.m.jsonManager.LoadJson(0);
                        }

                    } catch
                    {
                        Debug.LogError("世界崩壞的情況下，自動存檔壞掉了!!!");
                        HotFixForZone05AutoSaveBroken();
                    }
                } else
                {
                    PanelAnim(6);
                    MyGame.m.uiSaveAndLoad.ActiveUIOperating(false);
                    uiCommonSelectManager.HideOption();
                }
                break;

            case "BtnRushMode":
                PanelAnim(7);
                uiCommonSelectManager.HideOption();
                break;
             
            case "BtnMail":
                PanelAnim(5);
                uiCommonSelectManager.HideOption();
                break;

            case "BtnSetting":
                PanelAnim(3);
                uiCommonSelectManager.HideOption();
                break;

            case "BtnCredit":
                PanelAnim(8);
                uiCommonSelectManager.HideOption();
                break;

            case "BtnExit":
                // Exit goes to the virtual desktop when IsCanEnterVirtulDesktop allows it.
                // Otherwise the game quits, and first grants ACHV_Drama_ExitGame if virusIndex is
                // nonzero.
                if (MyGame.m.IsCanEnterVirtulDesktop())
                {
                    PanelAnim(2);
                    uiCommonSelectManager.HideOption();
                    MyGame.m.gamePhaseManeger.LoadVirtualDesktop();
                    MyGame.m.musicScenePlayer.Stop();

                } else
                {
                    int index = MyGame.m.virusObject.virusIndex;
                    if (index!=0)
                    {
                        MyGame.m.achievementManager.CompleteAchievement("ACHV_Drama_ExitGame", 1);
                    }
                    
                    MyGame.m.ExitGame();
                }
              
                break;

            default:
                break;
        }
    }

    /// <summary>
    /// Fades the old panel out and plays the hexagon fade-in on the new one. The new UIBase is
    /// opened before the old one is closed. newPanel must be a valid index into panels. If it
    /// equals the current index, that same panel gets Open and then Close.
    /// </summary>
    public void PanelAnim(int newPanel)
    {
        uiHorizonSelectManager.HideOption();

        currentPanel = panels[currentPanelIndex];
        currentPanelIndex = newPanel;
        nextPanel = panels[currentPanelIndex];
        currentPanelAnimator = currentPanel.GetComponent<Animator>();
        nextPanelAnimator = nextPanel.GetComponent<Animator>();       
        currentPanelAnimator.Play(panelFadeOut);        
        nextPanelAnimator.Play(panelFadeInHex);
        Debug.Log("currentPanelAnimator.gameObject.name:" + currentPanelAnimator.gameObject.name);
        Debug.Log("nextPanel.gameObject.name:" + nextPanel.gameObject.name);

        var currentUI = currentPanel.GetComponent<UIBase>();
        var nextUI = nextPanel.GetComponent<UIBase>();

        if (nextUI!=null)
        {
            nextUI.Open();
        }
         
        if (currentUI!=null)
        {
            currentUI.Close();
        }
      
    }

    /// <summary>
    /// Same swap as PanelAnim, but skipped when the index is unchanged. It leaves the horizontal
    /// row's visibility to RefreshButtons and rebuilds the buttons afterwards.
    /// </summary>
    public void PanelAnimSpForInBattle(int newPanel)
    {
        if (newPanel != currentPanelIndex)
        {
            currentPanel = panels[currentPanelIndex];
            currentPanelIndex = newPanel;
            nextPanel = panels[currentPanelIndex];
            currentPanelAnimator = currentPanel.GetComponent<Animator>();
            nextPanelAnimator = nextPanel.GetComponent<Animator>();
            currentPanelAnimator.Play(panelFadeOut);
            nextPanelAnimator.Play(panelFadeInHex);
            Debug.Log("currentPanelAnimator.gameObject.name:" + currentPanelAnimator.gameObject.name);
            Debug.Log("nextPanel.gameObject.name:" + nextPanel.gameObject.name);

            var currentUI = currentPanel.GetComponent<UIBase>();
            var nextUI = nextPanel.GetComponent<UIBase>();

            if (nextUI != null)
            {
                nextUI.Open();
            }

            if (currentUI != null)
            {
                currentUI.Close();
            }

            RefreshButtons();
        }
    }

    public void RefreshButtonText()
    {
        // The broken title tints every main option dark red with purple text and copies the text
        // into the sub label. The normal look restores a faint black selection and white text and
        // hides the sub label.
        if (MyGame.m.IsBrokenTittle())
        {
            foreach (var element in uiCommonSelectManager.currentUICustomOptionElements)
            {
                element.selectImg.color=new Color(0.5f,0,0,1f);
                element.textMesh.color = new Color(0.51f, 0.37f, 0.66f,1f);
                element.textMeshSub.gameObject.SetActive(true);
                element.SetTextSub(element.textMesh.text);
            }

        }
        else
        {
            foreach (var element in uiCommonSelectManager.currentUICustomOptionElements)
            {
                element.selectImg.color = new Color(0f, 0f, 0f, 0.25f);
                element.textMeshSub.gameObject.SetActive(false);
                element.textMesh.color = new Color(1f, 1f, 1f, 1f);
            }

        }
    }

    public void HexagonAnim(bool hexAnimEnabled)
    {
        if (hexAnimEnabled)
        {
            isHexagonAnimEnabled = true;
        }
        else
        {
            isHexagonAnimEnabled = false;
        }
    }

    public void ModalAnim(bool isOn)
    {
        currentPanel = panels[currentPanelIndex];

        if (isOn)
        {
            currentPanelAnimator = currentPanel.GetComponent<Animator>();
            currentPanelAnimator.Play("MP Modal Out");
        }
        else
        {
            currentPanelAnimator = currentPanel.GetComponent<Animator>();
            currentPanelAnimator.Play("MP Modal In");
        }
    }

    /// <summary>
    /// Starts a new story game at Zone05standard. It is used when forced loading finds no readable
    /// autosave.
    /// </summary>
    public void HotFixForZone05AutoSaveBroken()
    {
        Debug.LogError("啟動補救措施");
        MyGame.m.gamePhaseManeger.StartGame("Zone05standard",ModeType.Story);
    }

}
