/*
 * A mail panel that handles confirmations from its own select manager by index. Indices 0 and 1
 * open external links. Index 2 or Esc closes the panel and returns to the title through
 * BackToMainMemu(false), which uses the shorter wait.
 */
using UnityEngine;
using DG.Tweening;
using TMPro;

public class UIMail : UIBase
{
    public UICommonSelectManager uiCommonSelectManager;

    public override void Start()
    {
        uiCommonSelectManager.DoOption = EnterOption;
        uiCommonSelectManager.OnEsc = OnEsc;

        foreach (var element in uiCommonSelectManager.currentUICustomOptionElements)
        {
            element.SetAnimator("Highlighted", "Normal");
        }

        // Start ends by closing, so the panel stays hidden until UIListTabsManager.PanelAnim calls
        // Open.
        Close();
    }

    public override void Close()
    {
        uiCommonSelectManager.HideOption();
        Hide();
        base.Close();
    }

    public override void Open()
    {
        base.Open();

        uiCommonSelectManager.ShowOption();

        MyGame.m.uiCommonFrameBg.SetTabletText("uiTittle_BtnMail");
        MyGame.m.uiButtonActionTipBar.ActiveActionOptionTip("uiExitNote", BtnKey.Esc);
        MyGame.m.uiButtonActionTipBar.ActiveActionOptionTip("uiSelectOption_Confirmed", BtnKey.Enter);
        MyGame.m.uiButtonActionTipBar.ActiveActionOptionTip("uiActionSwitchOptions", BtnKey.Up, BtnKey.Down);
    }

    void EnterOption()
    {
        int currentIndex = uiCommonSelectManager.GetSelectIndex();

        // The switch is by position, so reordering the option elements changes which action each
        // one runs.
        switch (currentIndex)
        {
            case 0:
                Application.OpenURL("https://chat.example/invite/studio");
                break;

            case 1:
                Application.OpenURL("https://links.example/studio");
                break;

            case 2:
                Close();
                MyGame.m.uiListTabsManager.BackToMainMemu(false);
                break;

            default:
                break;
        }
    }

    void OnEsc()
    {
        Close();
        MyGame.m.uiListTabsManager.BackToMainMemu(false);
    }
}
