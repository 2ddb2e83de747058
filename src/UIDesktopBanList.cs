/*
 * Runs a desktop-style ban list panel with two menus: a root menu of folder-like entries, and the
 * ban list itself. It also uses the confirm sub menu that comes from the shared base class. Init
 * builds one option per banned ID, then a return option, and hands them to the base class, which
 * wires the main menu and sub menu. The root menu is rebuilt on every Open, and its entries depend
 * on MyGame.m.gamePhaseManeger.CheckFe(): when it is true, an extra "Fei.program" entry appears.
 * Confirming that entry moves "Fei.program" into the recycle bin and saves through
 * UIDesktopManager.
 */
using System;
using System.Collections.Generic;
using TMPro;
using UnityEngine;
using UnityEngine.UI;
public class UIDesktopBanList : UIDesktopSystemControllBase
{
    public UICommonSelectManager anotherRootSelectManager;
    /// <summary>
    /// Root entries used when CheckFe() is true. The first two entries must stay equal to those in
    /// strAnotherRootListCommon, because OnAnotherRootDoOption compares the selected tag against
    /// this array whichever list is shown.
    /// </summary>
    private readonly string[] strAnotherRootListFeExist = new string[]
     {
        "_root/..",
        "BanList/..",
        "Fei.program",
        returnTag
     };
    private readonly string[] strAnotherRootListCommon = new string[]
     {
        "_root/..",
        "BanList/..",
        returnTag
     };
    private const string returnTag = "uiInGameMenuBattle_Return";
    public List<UICustomOptionElement> anotherRootOptions = new List<UICustomOptionElement>();
    public TextMeshProUGUI tittle;
    public override void Init(string[] strArray)
    {
        for (int i = 0; i < strArray.Length; i++)
        {
            // Each ban entry keeps the raw ID as its tag, while its label gets the "ID: " prefix.
            UICustomOptionElement newOption = UnityEngine.Object.Instantiate(sample, axis);
            newOption.SetText("ID: " + strArray[i]);
            newOption.buttonTag = strArray[i];
            currentOptions.Add(newOption);
        }
        // The return option must be added last: UIDesktopManager.Save skips the final element of
        // currentOptions when it writes the ban list.
        UICustomOptionElement returnOption = UnityEngine.Object.Instantiate(sample, axis);
        returnOption.SetText(MyGame.m.resDataBase.GetLanguageAssetData("langUI", returnTag, true));
        returnOption.buttonTag = returnTag;
        currentOptions.Add(returnOption);
        // The root callback is set before base.Init, which closes the panel at its end.
        anotherRootSelectManager.DoOption = OnAnotherRootDoOption;
        base.Init(strArray);
        RefreshAnotherSelectManager();
        tittle.text = "World";
    }
    /// <summary>
    /// Destroys the previous root options and builds fresh ones, so repeated calls never pile up
    /// duplicates. The new set is then pushed to anotherRootSelectManager.
    /// </summary>
    public void RefreshAnotherSelectManager()
    {
        bool flag = MyGame.m.gamePhaseManeger.CheckFe();
        for (int i = 0; i < anotherRootOptions.Count; i++)
        {
            UnityEngine.Object.Destroy(anotherRootOptions[i].gameObject);
        }
        anotherRootOptions.Clear();
        string[] array = null;
        if (flag)
        {
            array = strAnotherRootListFeExist;
        }
        else
        {
            array = strAnotherRootListCommon;
        }
        for (int i = 0; i < array.Length; i++)
        {
            UICustomOptionElement newOption = UnityEngine.Object.Instantiate(sample, axis);
            // Only the return entry gets a localized label; the path entries show their literal
            // text.
            if (array[i] == returnTag)
            {
                newOption.SetText(MyGame.m.resDataBase.GetLanguageAssetData("langUI", returnTag, false));
            }
            else
            {
                newOption.SetText(array[i]);
            }
            newOption.buttonTag = array[i];
            anotherRootOptions.Add(newOption);
            Debug.Log(array[i]);
        }
        anotherRootSelectManager.RefreshOptionElements(anotherRootOptions.ToArray());
    }
    public override void Open()
    {
        // The root menu is rebuilt before base.Open so it reflects the current CheckFe() state.
        // After that, only the root menu is left visible.
        RefreshAnotherSelectManager();
        base.Open();
        selectManager.HideOption();
        selectSubManager.HideOption();
        anotherRootSelectManager.ShowOption();
    }
    private void OnAnotherRootDoOption()
    {
        // "_root/.." only shows a blocked warning and changes nothing.
        if (anotherRootSelectManager.GetSelectButtonTag() == strAnotherRootListFeExist[0])
        {
            MyGame.m.uiWarningMessage.SetText(MyGame.m.resDataBase.GetLanguageAssetData("langUI", "uiWarningRootBlock", true));
            MyGame.m.uiWarningMessage.Open();
        }
        else if (anotherRootSelectManager.GetSelectButtonTag() == strAnotherRootListFeExist[1])
        {
            // "BanList/.." swaps from the root menu to the ban list menu and changes the title to
            // match.
            anotherRootSelectManager.HideOption();
            selectManager.ShowOption();
            tittle.text = "Ban List";
        }
        else if (anotherRootSelectManager.GetSelectButtonTag() == strAnotherRootListFeExist[2])
        {
            // The root menu is locked while the sub menu is open, so input goes to the sub menu's
            // commands.
            anotherRootSelectManager.Lock(true);
            selectSubManager.ShowOption();
        }
        else if (anotherRootSelectManager.GetSelectButtonTag() == returnTag)
        {
            MyGame.m.uiDesktopManager.Open();
            Close();
        }
    }
    protected override void OnDoOption()
    {
        // Inside the ban list, return goes back to the root menu rather than to the desktop.
        if (selectManager.GetSelectButtonTag() == returnTag)
        {
            anotherRootSelectManager.ShowOption();
            selectManager.HideOption();
            tittle.text = "World";
        }
        else
        {
            // An ID was picked: the main menu is soft-locked and the sub menu opens to confirm or
            // cancel.
            selectManager.SoftLockUp(false);
            selectSubManager.ShowOption();
        }
        base.OnDoOption();
    }
    protected override void OnCommand()
    {
        // Index 0 acts and index 1 cancels. A visible root menu means the sub menu was opened from
        // the "Fei.program" root entry; otherwise it was opened from a ban list ID.
        switch (selectSubManager.GetSelectIndex())
        {
            case 0:
                if (anotherRootSelectManager.CheckIsShowOption())
                {
                    MyGame.m.uiDesktopManager.uiDesktopRecycleBin.ClearOptions();
                    // The recycle bin is rebuilt from scratch. ClearOptions empties it, the tag is
                    // added to the persisted list, and Init re-creates every option. Save then
                    // writes both lists back from the rebuilt options.
                    MyGame.m.uiDesktopManager.currentJsonVirtualSystem.recycleBinlist.Add("Fei.program");
                    MyGame.m.uiDesktopManager.uiDesktopRecycleBin.Init(MyGame.m.uiDesktopManager.currentJsonVirtualSystem.recycleBinlist.ToArray());
                    MyGame.m.uiDesktopManager.Save();
                    RefreshAnotherSelectManager();
                    anotherRootSelectManager.ShowOption();
                    selectSubManager.HideOption();
                }
                else
                {
                    // DeleteOption removes the ID from the menu, destroys it and saves the
                    // shortened list.
                    DeleteOption(selectManager.GetOption(selectManager.GetSelectButtonTag()));
                }
                break;
            case 1:
                if (anotherRootSelectManager.CheckIsShowOption())
                {
                    anotherRootSelectManager.ShowOption();
                    selectSubManager.HideOption();
                }
                else
                {
                    CancelOption();
                }
                break;
            default:
                break;
        }
    }
}
