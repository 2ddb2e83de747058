/*
 * Shared base class for the desktop panels. Subclasses fill currentOptions and then call Init.
 * Init feeds those options to the main select menu, wires the main and sub menus to OnDoOption and
 * OnCommand, and closes the panel. DeleteOption and CancelOption are the common ways back from the
 * sub menu.
 */
using System.Collections.Generic;
using UnityEngine;
public class UIDesktopSystemControllBase : UIBase
{
    public UICommonSelectManager selectManager;
    public UICommonSelectManager selectSubManager;
    public List<UICustomOptionElement> currentOptions = new List<UICustomOptionElement>();
    public Transform axis;
    public UICustomOptionElement sample;
    public override void Start()
    {
    }
    public virtual void Init(string[] strArray)
    {
        // Subclasses must fill currentOptions before this call, since the menu is built from it
        // here.
        selectManager.RefreshOptionElements(currentOptions.ToArray());
        selectSubManager.RefreshOptionElements(null);
        selectManager.DoOption = OnDoOption;
        selectSubManager.DoOption = OnCommand;
        Close();
    }
    public override void Close()
    {
        selectManager.Lock(true);
        selectSubManager.HideOption();
        base.Close();
        Hide();
    }
    protected virtual void OnDoOption()
    {
    }
    protected virtual void OnCommand()
    {
    }
    public void DeleteOption(UICustomOptionElement obj)
    {
        // The entry leaves the list and the menu before its object is destroyed and before Save
        // runs. Save rebuilds the stored lists from currentOptions.
        currentOptions.Remove(obj);
        selectManager.RefreshOptionElements(currentOptions.ToArray());
        UnityEngine.Object.Destroy(obj.gameObject);
        CancelOption();
        MyGame.m.uiDesktopManager.Save();
    }
    public void CancelOption()
    {
        selectSubManager.HideOption();
        selectManager.ShowOption();
    }
}
