using UnityEngine;

/// <summary>
/// The pause page shown when the in-game menu opens during a battle. UIInGameMenu freezes time
/// before opening it and releases it on Close; Esc is handled by MyGame, which closes the menu.
/// </summary>
public class UIMenuInBattle : UIBase
{
    [Header("選項(可不指定): uiCommonOption_Continue / uiCommonOption_Setting")]
    public UICommonSelectManager uiCommonSelectManager;

    public override void Start()
    {
        if (uiCommonSelectManager != null)
        {
            uiCommonSelectManager.DoOption = EnterOption;
            uiCommonSelectManager.Lock(true);
        }
        base.Start();
    }

    public override void Open()
    {
        base.Open();

        MyGame.m.uiButtonActionTipBar.Open();
        MyGame.m.uiButtonActionTipBar.ActiveActionOptionTip("uiExitNote", BtnKey.Esc);
        if (uiCommonSelectManager != null)
        {
            MyGame.m.uiButtonActionTipBar.ActiveActionOptionTip("uiSelectOption_Confirmed", BtnKey.Enter);
            MyGame.m.uiButtonActionTipBar.ActiveActionOptionTip("uiActionSwitchOptions", BtnKey.Up, BtnKey.Down);
            uiCommonSelectManager.RefreshOptionElements();
            uiCommonSelectManager.Lock(false);
        }
    }

    public override void Close()
    {
        if (uiCommonSelectManager != null)
        {
            uiCommonSelectManager.Lock(true);
        }
        base.Close();
    }

    void EnterOption()
    {
        switch (uiCommonSelectManager.GetSelectButtonTag())
        {
            //回到戰鬥
            case "uiCommonOption_Continue":
                MyGame.m.uiInGameMenu.CloseNoSoundOnce();
                MyGame.m.uiInGameMenu.Close();
                break;
            //設定(離開設定時會關閉整個選單)
            case "uiCommonOption_Setting":
                Close();
                MyGame.m.uiGameSetting.Open();
                break;
            default:
                break;
        }
    }
}
