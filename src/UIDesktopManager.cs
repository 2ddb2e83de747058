/*
 * Runs the in-game desktop: a four-entry menu that restarts loading, opens the recycle bin, opens
 * the ban list or exits, shown behind a black cover that fades out at start. Start registers this
 * instance as MyGame.m.uiDesktopManager and loads the saved virtual file system, writing defaults
 * if none exists. It then initializes both child panels from that data; the panels call Save after
 * each change. Input is refused until the cover has fully faded.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
public class UIDesktopManager : UIBase
{
    public UIDesktopRecycleBin uiDesktopRecycleBin;
    public UIDesktopBanList uiDesktopBanList;
    public UICommonSelectManager selectManager;
    public JsonVirtualSystem currentJsonVirtualSystem;
    private string[] strBanList;
    private string[] strRecycleList;
    /// <summary>
    /// Cover opacity. Any nonzero value means the fade is still running, and DoOption rejects
    /// input.
    /// </summary>
    private float alpha = 1f;
    public Image blackCover;
    public override void Start()
    {
        selectManager.RefreshOptionElements(null);
        selectManager.DoOption = DoOption;
        MyGame.m.uiDesktopManager = this;
        // The defaults must be read before Load, which falls back to them when no save exists.
        strBanList = MyGame.m.strBanList;
        strRecycleList = MyGame.m.strRecycleList;
        Load();
        uiDesktopRecycleBin.Init(currentJsonVirtualSystem.recycleBinlist.ToArray());
        uiDesktopBanList.Init(currentJsonVirtualSystem.banlist.ToArray());
        Open();
        // The menu stays locked until the fade; IFirstUnlock shows it again.
        selectManager.Lock(true);
    }
    private void Update()
    {
        if (MyControll.m.isBlockBtn)
        {
            return;
        }
        if (alpha == 0)
        {
            return;
        }
        // Fades at 4 per second, so going from 1 to 0 takes about 0.25 s of unblocked frames. Each
        // fading frame starts an IFirstUnlock, so the menu reappears 0.5 s after those frames.
        alpha -= Time.deltaTime * 4f;
        alpha = Mathf.Clamp(alpha, 0, 1);
        blackCover.color = new Color(0f, 0f, 0f, alpha);
        StartCoroutine(IFirstUnlock());
    }
    private IEnumerator IFirstUnlock()
    {
        yield return new UnityEngine.WaitForSeconds(0.5f);
        selectManager.ShowOption();
    }
    public override void Open()
    {
        selectManager.ShowOption();
        base.Open();
    }
    private void DoOption()
    {
        if (alpha != 0)
        {
            MyGame.m.uiWarningMessage.SetText(MyGame.m.resDataBase.GetLanguageAssetData("langUI", "uiWarningCantControl"));
            MyGame.m.uiWarningMessage.Open();
            return;
        }
        // Index 0 restarts main loading, 1 opens the recycle bin, 2 opens the ban list, and 3
        // grants an achievement and exits. The desktop menu is locked whenever a panel takes over;
        // that panel reopens the desktop on return.
        switch (selectManager.GetSelectIndex())
        {
            case 0:
                selectManager.Lock(true);
                MyGame.m.uiFullCover.Open();
                MyGame.m.uiFullCover.RestartMainLoadding();
                break;
            case 1:
                selectManager.Lock(true);
                uiDesktopRecycleBin.Open();
                break;
            case 2:
                selectManager.Lock(true);
                uiDesktopBanList.Open();
                break;
            case 3:
                MyGame.m.achievementManager.CompleteAchievement("ACHV_Drama_ExitGame");
                MyGame.m.ExitGame();
                break;
            default:
                break;
        }
    }
    public void Save()
    {
        string savedPath = CommonOperateFile.AllPlatformdParsePath(MyGame.m.virtualSystemPath);
        List<string> banlist = new List<string>();
        List<string> recyclebinlist = new List<string>();
        // Count - 1 leaves out each panel's last option, which is its return entry. For example, 3
        // IDs plus return give Count 4, and indices 0 to 2 are saved.
        for (int i = 0; i < uiDesktopBanList.currentOptions.Count - 1; i++)
        {
            banlist.Add(uiDesktopBanList.currentOptions[i].buttonTag);
        }
        for (int i = 0; i < uiDesktopRecycleBin.currentOptions.Count - 1; i++)
        {
            recyclebinlist.Add(uiDesktopRecycleBin.currentOptions[i].buttonTag);
        }
        // Replaces the in-memory copy so later reads, such as the ban list adding to
        // recycleBinlist, start from the saved state.
        currentJsonVirtualSystem = new JsonVirtualSystem(banlist.ToArray(), recyclebinlist.ToArray());
        CommonOperateFile.AllPlatformdSaveContent(JsonUtility.ToJson(currentJsonVirtualSystem).ToString(), savedPath);
    }
    public void Load()
    {
        string savedPath = CommonOperateFile.AllPlatformdParsePath(MyGame.m.virtualSystemPath);
        string json = CommonOperateFile.AllPlatformdLoadContent(savedPath);
        // A missing or empty file falls back to the defaults, which are written out so the next
        // load finds a file.
        if (!string.IsNullOrEmpty(json))
        {
            currentJsonVirtualSystem = JsonUtility.FromJson<JsonVirtualSystem>(json);
        }
        else
        {
            currentJsonVirtualSystem = new JsonVirtualSystem(strBanList, strRecycleList);
            json = JsonUtility.ToJson(currentJsonVirtualSystem);
            CommonOperateFile.AllPlatformdSaveContent(json, savedPath);
        }
    }
}
/// <summary>
/// Serialized form of the virtual file system. Both lists are public fields, which JsonUtility
/// writes and reads.
/// </summary>
public class JsonVirtualSystem
{
    public List<string> banlist = new List<string>();
    public List<string> recycleBinlist = new List<string>();
    public JsonVirtualSystem(string[] banlist, string[] recycleBinlist)
    {
        this.banlist.Clear();
        this.recycleBinlist.Clear();
        this.banlist.AddRange(banlist);
        this.recycleBinlist.AddRange(recycleBinlist);
    }
}
