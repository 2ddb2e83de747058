/*
 * A debug page inside the tabbed menu: the three test options only log their tags, and "exitPage"
 * closes the page. Opening from panel 0 animates to panel 9 and hides the tab menu. Closing from
 * panel 0 or 9 returns to the main menu.
 */
using UnityEngine;
public class UIPlatformDebugInGame : UIBase
{
    public UICommonSelectManager selectManager;
    public override void Start()
    {
        selectManager.DoOption = DoOption;
        selectManager.OnSwitchOption = OnSwitchOption;
        base.Start();
    }
    void DoOption()
    {
        switch (selectManager.GetSelectButtonTag())
        {
            case "test01":
                Debug.Log("test01");
                break;
            case "test02":
                Debug.Log("test02");
                break;
            case "test03":
                Debug.Log("test03");
                break;
            case "exitPage":
                Close();
                break;
            default:
                break;
        }
    }
    void OnSwitchOption()
    {

    }
    public override void Open()
    {
        // The options are refreshed with null before being shown, on every Open.
        selectManager.RefreshOptionElements(null);
        selectManager.ShowOption();
        if (MyGame.m.uiListTabsManager.currentPanelIndex == 0)
        {
            MyGame.m.uiListTabsManager.PanelAnim(9);
            MyGame.m.uiListTabsManager.uiCommonSelectManager.HideOption();
        }
        base.Open();
    }
    public override void Close()
    {
        Debug.Log("exitPage");
        selectManager.HideOption();
        // Panel 9 is checked as well as 0, since Open moves from panel 0 to panel 9.
        if (MyGame.m.uiListTabsManager.currentPanelIndex == 0 || MyGame.m.uiListTabsManager.currentPanelIndex == 9)
        {
            MyGame.m.uiListTabsManager.BackToMainMemu(true);
        }
        base.Close();
    }
}
