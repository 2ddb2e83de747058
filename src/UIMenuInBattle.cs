/// <summary>
/// The pause page shown when the in-game menu opens during a battle. UIInGameMenu freezes time
/// before opening it and releases it on Close; Esc is handled by MyGame, which closes the menu.
/// </summary>
public class UIMenuInBattle : UIBase
{
    public override void Open()
    {
        base.Open();

        MyGame.m.uiButtonActionTipBar.Open();
        MyGame.m.uiButtonActionTipBar.ActiveActionOptionTip("uiExitNote", BtnKey.Esc);
    }
}
