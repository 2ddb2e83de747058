/*
 * Builds a quick level-select list from the level asset data and starts the chosen level. InitOnce
 * keeps only levels flagged canFastSelect, sorts them by index, creates one option element per
 * level from the sample prefab, and hands the elements to a shared select manager. levelDic
 * records which level index each list position stands for, so DoOption can turn the manager's
 * selected position into a level to start. Update shows or hides the options while the in-game
 * menu opens and closes, but only while tab panel 4 is current. InitOnce must run before selection
 * is used, because it sets the manager's DoOption and OnSwitchOption callbacks.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class UIFastLevelSelect : UIBase
{
    [SerializeField]
    private UICommonSelectManager uiCommonSelectManager;
    [SerializeField]
    private UICommonSelectManager uiequipselectmanager;
    [SerializeField]
    private Transform layout;
    [SerializeField]
    private GameObject sample;

    /// <summary>
    /// Elements in the order they were created, which is also the order passed to
    /// RefreshOptionElements.
    /// </summary>
    private List<UICustomOptionElement> uiCustomOptionElements = new List<UICustomOptionElement>();
    /// <summary>
    /// Maps a list position to a level index; e.g. if only levels 1 and 4 can be fast-selected, it
    /// holds {0→1, 1→4}.
    /// </summary>
    private Dictionary<int, int> levelDic = new Dictionary<int, int>();
    public override void Start()
    {
        uiCommonSelectManager.Lock(true);
    }
    public void InitOnce()
    {
        int count=0;
        // Both collections are emptied first so a second InitOnce call rebuilds the list;
        // otherwise levelDic.Add would throw on the repeated key 0.
        levelDic.Clear();
        foreach (UICustomOptionElement value in uiCustomOptionElements)
        {
            Destroy(value);
        }
        uiCustomOptionElements.Clear();
        List<LevelAssetData> levelAssetDataList = MyGame.m.resDataBase.GetLevelAssetData();
        // Sorting by index makes the displayed order, and so the position keys in levelDic, ascend
        // by level index.
        levelAssetDataList.Sort(new System.Comparison<LevelAssetData>((LevelAssetData a, LevelAssetData b) =>
        {
            return a.index.CompareTo(b.index);
        }));
        foreach (LevelAssetData data in levelAssetDataList)
        {
            if (data.canFastSelect)
            { 
            UICustomOptionElement uICustomOptionElement = Instantiate(sample, layout).GetComponent<UICustomOptionElement>();
            string label = string.Format("No.{0} {1}", data.index, MyGame.m.resDataBase.GetLanguageAssetData("langOther", data.infoProgramName, false));
            uICustomOptionElement.SetText(
            GameKeyWord.KeyTagCoverted(
            label,
                                        false)
                                        );
            uICustomOptionElement.SetAnimator("Highlighted", "Normal");
            uiCustomOptionElements.Add(uICustomOptionElement);
            // count only advances for levels that pass canFastSelect, so keys stay contiguous and
            // line up with the element positions.
            levelDic.Add(count,data.index);
            count++;
            }
        }

        uiCommonSelectManager.RefreshOptionElements(uiCustomOptionElements.ToArray(), false);

        uiCommonSelectManager.Lock(true);
        uiCommonSelectManager.DoOption = this.DoOption;
        uiCommonSelectManager.OnSwitchOption = this.OnSelected;
    }

    private void Update()
    {
        // Only panel 4 is handled; on other panels the options are left as they are.
        if (MyGame.m.uiListTabsManager.currentPanelIndex != 4)
        {
            return;
        }
        // CheckLock is tested first so Hide/Show is called once per menu state change instead of
        // every frame.
        if (MyGame.m.uiInGameMenu.isOpen)
        {
            if (!uiCommonSelectManager.CheckLock())
            {
                uiCommonSelectManager.HideOption();
            }
        }
        else
        {
            if (uiCommonSelectManager.CheckLock())
            {
                uiCommonSelectManager.ShowOption();
            }
        }

    }
    private void DoOption()
    {
        // Confirming does nothing while the in-game menu is open.
        if (MyGame.m.uiInGameMenu.isOpen)
        {
            return;
        }
        Debug.Log(string.Format("AAA{0}  {1}", uiCommonSelectManager.GetSelectIndex(), levelDic[uiCommonSelectManager.GetSelectIndex()]));
        int key = levelDic[uiCommonSelectManager.GetSelectIndex()];
        MyGame.m.toolLoadMusicLevel.FastLevelStart(key);
        // The level is started first, then the tab manager is switched to panel 2.
        MyGame.m.uiListTabsManager.PanelAnim(2);
    }

    void OnSelected()
    {
        Debug.Log(string.Format("{0}  {1}", uiCommonSelectManager.GetSelectIndex(), levelDic[uiCommonSelectManager.GetSelectIndex()]));
    }

    public override void Open()
    {
        Debug.Log("快速選單 開");
        base.Open();
        uiCommonSelectManager.ShowOption();
        MyGame.m.GiveDefaultEquip(true);
    }
    public override void Close()
    {
        Debug.Log("快速選單 關");
        // Options are hidden before the base hide and close run.
        uiCommonSelectManager.HideOption();
        base.Hide();
        base.Close();
    }
}
