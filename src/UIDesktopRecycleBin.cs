using System;
using TMPro;
using UnityEngine;
public class UIDesktopRecycleBin : UIDesktopSystemControllBase
{
    public TextMeshProUGUI textMesh;
    /// <summary>
    /// A return option placed in the scene and reused across rebuilds instead of being
    /// instantiated, so ClearOptions never destroys it.
    /// </summary>
    public UICustomOptionElement anotherReturn;
    public override void Init(string[] strArray)
    {
        for (int i = 0; i < strArray.Length; i++)
        {
            UICustomOptionElement newOption = UnityEngine.Object.Instantiate(sample, axis);
            newOption.SetText(strArray[i]);
            newOption.buttonTag = strArray[i];
            // The icon's sprite tag is looked up in MyGame.m.strRecycleMatchSpriteTag by file
            // name, so every name passed in needs an entry there.
            newOption.SetIcon("SpriteIcon", MyGame.m.strRecycleMatchSpriteTag[strArray[i]]);

            currentOptions.Add(newOption);
        }
        // The horizontal limit counts the files only, not the return entry.
        selectManager.horizonLimitNum = strArray.Length;
        // Added after the files so it is last, which Save relies on to skip it.
        currentOptions.Add(anotherReturn);
        base.Init(strArray);
        // These switch callbacks are wired after base.Init, which has already refreshed the menu
        // and closed the panel.
        selectManager.OnSwitchOption = OnSwitchSelect;
        selectManager.OnSwitchOverTail = OnSwitchOverTail;
        selectManager.OnSwitchOverHead = OnSwitchOverHead;
    }
    public override void Open()
    {
        base.Open();
        selectManager.ShowOption();
        selectSubManager.HideOption();
    }
    /// <summary>
    /// Destroys every instantiated file option but keeps anotherReturn, then empties the list. Init
    /// must follow to rebuild the panel, as the ban list does.
    /// </summary>
    public void ClearOptions()
    {
        Debug.Log("準備清除:" + currentOptions.Count);
        for (int i = 0; i < currentOptions.Count; i++)
        {
            if (currentOptions[i] != anotherReturn)
            {
                UnityEngine.Object.Destroy(currentOptions[i].gameObject);
            }
        }
        currentOptions.Clear();
    }
    private void OnSwitchSelect()
    {
        // The description is picked by matching the selected tag against the first five names in
        // MyGame.m.strRecycleList. The return entry clears the text, and any other tag leaves the
        // previous text in place.
        if (selectManager.GetSelectButtonTag() == MyGame.m.strRecycleList[0])
        {
            textMesh.text = MyGame.m.resDataBase.GetLanguageAssetData("langUI", "uiDeskBinText00", true);
        }
        else if (selectManager.GetSelectButtonTag() == MyGame.m.strRecycleList[1])
        {
            textMesh.text = MyGame.m.resDataBase.GetLanguageAssetData("langUI", "uiDeskBinText01", true);
        }
        else if (selectManager.GetSelectButtonTag() == MyGame.m.strRecycleList[2])
        {
            textMesh.text = MyGame.m.resDataBase.GetLanguageAssetData("langUI", "uiDeskBinText02", true);
        }
        else if (selectManager.GetSelectButtonTag() == MyGame.m.strRecycleList[3])
        {
            textMesh.text = MyGame.m.resDataBase.GetLanguageAssetData("langUI", "uiDeskBinText03", true);
        }
        else if (selectManager.GetSelectButtonTag() == MyGame.m.strRecycleList[4])
        {
            textMesh.text = MyGame.m.resDataBase.GetLanguageAssetData("langUI", "uiDeskBinText04", true);
        }
        else if (selectManager.GetSelectButtonTag() == anotherReturn.buttonTag)
        {
            textMesh.text = "";
        }
    }
    protected override void OnDoOption()
    {
        if (selectManager.GetSelectButtonTag() == "uiInGameMenuBattle_Return")
        {
            MyGame.m.uiDesktopManager.Open();
            Close();
        }
        else
        {
            // The return option is hidden while the sub menu is open for a file.
            selectManager.GetOption("uiInGameMenuBattle_Return").Hide();
            selectManager.SoftLockUp(false);
            selectSubManager.ShowOption();
        }
        base.OnDoOption();
    }
    protected override void OnCommand()
    {
        switch (selectSubManager.GetSelectIndex())
        {
            case 0:
                if (selectManager.GetSelectButtonTag() == "Fei.program")
                {
                    MyGame.m.uiWarningMessage.SetText(MyGame.m.resDataBase.GetLanguageAssetData("langUI", "uiWarningCantDelete", true));
                    MyGame.m.uiWarningMessage.Open();
                }
                else
                {
                    DeleteOption(selectManager.GetOption(selectManager.GetSelectButtonTag()));
                }
                break;
            case 1:
                // Unlike index 0, this command deletes without the "Fei.program" check.
                DeleteOption(selectManager.GetOption(selectManager.GetSelectButtonTag()));
                break;
            case 2:
                CancelOption();
                break;
            default:
                break;
        }
    }
    void OnSwitchOverTail()
    {
        // Moving past the last item forces the selection to the index equal to GetOptionsCount().
        selectManager.SetSelectIndexForce(selectManager.GetOptionsCount());
    }
    void OnSwitchOverHead()
    {
    }
}
