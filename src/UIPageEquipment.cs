/*
 * Runs an equipment menu with two lists. The bag list is split into an active-skill group and a
 * passive-skill group by each item's asset isActive flag, and the second list holds the currently
 * equipped slots. Init wires the select-manager callbacks once: moving the cursor calls
 * PredictionDetail to preview how installing or removing the highlighted item would change the
 * stat lines, and confirming calls SwitchInstall or SelectAndSwitch. Open must run Init before
 * Refresh, because RefreshDetail writes into the stat texts that Init creates. The fields isBag,
 * fixIndexValue, currentBagSelectManager and equipSelectingIndex carry the current page, group and
 * slot between these calls.
 */
using System;
using System.Collections.Generic;
using TMPro;
using UnityEngine;
using UnityEngine.Video;
using UnityEngine.UI;
using DG.Tweening;
using I2.Loc;
using UnityEngine.Scripting;


public class UIPageEquipment : UIBase
{
    /// <summary>
    /// Bag entries. Init takes this pool's uiCommonSelectManager as the active group and its
    /// uiCommonSelectManagerSub as the passive group, so both groups index into the same
    /// bagPool.activeList.
    /// </summary>
    [Header("背包裝備欄")]
    public EquipmentElementPool bagPool;

    UICommonSelectManager bagActiveSelectManager;//主動技能
    UICommonSelectManager bagPassiveSelectManager;//被動技能

    /// <summary>
    /// 目前選取的群組（主動，被動）
    /// </summary>
    UICommonSelectManager currentBagSelectManager;
    Dictionary<string, string> tagTittleDic = new Dictionary<string, string>();

    /// <summary>
    /// Init creates one text per entry of the stand's equipValues, in the same order.
    /// PredictionDetail treats index 0 as the equipHpMaxAdd value, 1 and 2 as the data-limit and
    /// fever conditions, and 3 as the dash supplement.
    /// </summary>
    List<TextMeshProUGUI> detailTestMeshs = new List<TextMeshProUGUI>();
    /// <summary>
    /// Offset added to the current bag group's selected index to reach bagPool.activeList: 0 while
    /// the active group is current, otherwise the active group's option count. Example: with 3
    /// active options, passive index 1 maps to list index 4.
    /// </summary>
    int fixIndexValue;
    [Header("裝備中欄位")]
    public EquipmentElementPool equipedPool;
    [Header("裝備資訊相關")]
    public GameObject detailSample; //商店物品詳細說明的字
    public Transform detailGroup; //detail的資訊面板群組
    [Header("模組套裝相關")]
    public Image[] moduleImage;//三個組合裝備顯示區
    public TextMeshProUGUI moduleText;//組合裝備顯示文字敘述
    public TextMeshProUGUI equipDescription;//指向背包裝備顯示文字敘述
    public TextMeshProUGUI equipName;//指向背包裝備顯示文字敘述
    public TextMeshProUGUI equipType;//指向背包裝備顯示文字敘述
    public Image equipIcon;//指向背包裝備顯示文字敘述
    public Animator equipNameAnim; //判定換裝時的字幕敘述
    public RawImage videoImage; //動畫遮罩
    public VideoPlayer videoPlayer; //動畫播放器
    bool isBag; //目前是否是背包頁面
    public ButtonLinkTip buttonLinkTip;
    public CanvasGroup rightCanvasGroup;
    bool hasInit = false; //初始化
    int debugUXtargetHint;
    public UICommonScrollBar uiCommonScrollBar;
    /// <summary>
    /// The detail header is cleared on every call, but the wiring and text creation below run only
    /// once, guarded by hasInit, so repeated Open calls don't create duplicate detail texts.
    /// </summary>
    public void Init()
    {
        equipName.text = "";
        equipDescription.text = "";
        equipType.text = "";
        equipIcon.enabled = false;
        buttonLinkTip.gameObject.SetActive(false);
        if (hasInit)
        {
            return;
        }
        Debug.Log("-------------裝備初始化--------------");
        hasInit = true;
        bagActiveSelectManager = bagPool.uiCommonSelectManager;
        // Confirming an item in either bag group installs it, and moving the cursor redraws the
        // preview.
        bagActiveSelectManager.DoOption = SwitchInstall;
        bagActiveSelectManager.OnSwitchOption = PredictionDetail;
        // Moving past the active group's last option hands the cursor to the passive group; the
        // passive group's head callback hands it back.
        bagActiveSelectManager.OnSwitchOverTail = SwitchToPassiveSelectGroup;
        bagPassiveSelectManager = bagPool.uiCommonSelectManagerSub;
        bagPassiveSelectManager.DoOption = SwitchInstall;
        // The passive group has its own switch handler, which also scrolls the bar before
        // redrawing the preview.
        bagPassiveSelectManager.OnSwitchOption = OnSwitchOptionBagPassive;
        bagPassiveSelectManager.OnSwitchOverHead = SwitchToActiveSelectGroup;
        // At the passive group's tail, OnBagPassiveToBottom snaps to the last option unless the
        // cursor is already on the last row.
        bagPassiveSelectManager.OnSwitchOverTail = OnBagPassiveToBottom;
        // Confirming an equipped slot jumps to the bag page with the matching bag entry
        // highlighted.
        equipedPool.uiCommonSelectManager.DoOption = SelectAndSwitch;
        equipedPool.uiCommonSelectManager.OnSwitchOption = PredictionDetail;
        //建立物件螢幕面板內的實體文字
        foreach (EquipValue item in MyGame.m.stand.e.equipValues)
        {
            // The iteration variable is not read; the loop only makes the text count equal to the
            // number of stat values.
            detailTestMeshs.Add(Instantiate(detailSample, detailGroup).GetComponent<TextMeshProUGUI>());
        }
    }
    //先略過
    public override void Start()
    {

    }

    //轉換到背包頁面
    void SwitchToBagPage()
    {
        isBag = true; //現在是背包頁面
        // The groups are rebuilt first because RefreshSelectList picks a current group when none
        // is set, and ShowOption needs one.
        RefreshSelectList();
        if (currentBagSelectManager != null)
        {
            currentBagSelectManager.ShowOption();
        }
        equipedPool.uiCommonSelectManager.SoftLockUp(true);
        PredictionDetail();
        Debug.Log("equipedPool.activeList:" + equipedPool.activeList.Count);
        Debug.Log("equipSelectingIndex:" + equipSelectingIndex);
        // Lights the equipped slot last chosen in SelectAndSwitch, at full colour and with a
        // flash. equipSelectingIndex starts at 0, so slot 0 flashes on the first open.
        equipedPool.activeList[equipSelectingIndex].icon.color = new Color(1, 1, 1, 1);
        equipedPool.activeList[equipSelectingIndex].flashAnim.SetTrigger("t_flash");
    }
    //轉換到裝備頁面
    void SwitchToEquipPage()
    {
        isBag = false;//現在是裝備頁面
        RefreshSelectList();
        bagPool.uiCommonSelectManager.Lock(true);
        equipedPool.uiCommonSelectManager.ShowOption(); //把icon放上
        // Restores the cursor to the slot last confirmed in SelectAndSwitch.
        equipedPool.uiCommonSelectManager.AssignSelectIndex(equipSelectingIndex);
        PredictionDetail();
        foreach (UIEquipmentElement item in equipedPool.activeList)
        {
            item.icon.color = new Color(1, 1, 1, 1);
        }
        // The tag is null until SelectAndSwitch first sets it, so the action trigger plays only
        // after a slot has been confirmed.
        if (!string.IsNullOrEmpty(equipSelectingTagName))
        {
            Debug.Log("equipSelectingTagName:" + equipSelectingTagName);
            equipedPool.activeList[equipSelectingIndex].flashAnim.SetTrigger("t_action");
        }
    }

    // Update is called once per frame
    void Update()
    {

    }
    //打開介面
    public override void Open()
    {
        Init();
        Refresh();
        //生存裝備
        MyGame.m.uiCommonFrameBg.SetTabletText("uiInGameMenu_Equipment");
        var langSetting = MyGame.m.language;//如果顯示語言是EN的話，顯示的字調整大一些
        if (langSetting == Language.EN)
        {
            equipDescription.fontSize = 24;
            moduleText.fontSize = 24;
        }
        else
        {
            equipDescription.fontSize = 28;
            moduleText.fontSize = 24;
        }
        // Opens on the bag page, which regroups the options and previews the highlighted bag item
        // over the base stats that Refresh just wrote.
        SwitchToBagPage();
        videoPlayer.enabled = true;
        uiCommonScrollBar.Open();
        base.Open();
        buttonLinkTip.sizeFitter.RefreshSizeDelay();
        MyGame.m.uiButtonActionTipBar.ActiveActionOptionTip("uiExitNote", BtnKey.Esc, BtnKey.None);
    }

    //刷新目前武器清單
    void RefreshSelectList()
    {
        // Splits bagPool.activeList into the two groups by each tag's isActive asset flag, keeping
        // list order within each group. The same list object is reused for all three option
        // arrays, hence the Clear calls between them.
        List<UICustomOptionElement> li = new List<UICustomOptionElement>();
        foreach (UIEquipmentElement item in bagPool.activeList)
        {
            if (MyGame.m.resDataBase.GetEquipmentAssetData(item.tagName).isActive)
            {
                li.Add(item.optionElement);
            }
        }
        bagActiveSelectManager.RefreshOptionElements(li.ToArray());
        li.Clear();
        foreach (UIEquipmentElement item in bagPool.activeList)
        {
            if (!MyGame.m.resDataBase.GetEquipmentAssetData(item.tagName).isActive)
            {
                li.Add(item.optionElement);
            }
        }
        bagPassiveSelectManager.RefreshOptionElements(li.ToArray());
        // A group is chosen only when none is current (first open, or after Close clears it), and
        // the active group is preferred. If both groups are empty, SwitchToPassiveSelectGroup
        // returns early and the field stays null.
        if (currentBagSelectManager == null)
        {
            if (bagActiveSelectManager.GetOptionsCount() > 0)
            {
                SwitchToActiveSelectGroup();
            }
            else
            {
                SwitchToPassiveSelectGroup();
            }
        }
        li.Clear();
        // The equipped list keeps every pooled slot as an option, in pool order.
        foreach (UIEquipmentElement item in equipedPool.activeList)
        {
            li.Add(item.optionElement);
        }
        equipedPool.uiCommonSelectManager.RefreshOptionElements(li.ToArray());
    }
    //關閉
    public override void Close()
    {
        videoPlayer.Stop();
        videoPlayer.enabled = false;
        // The bag managers are assigned only in Init, so they are null-checked here in case the
        // page closes before Init has run.
        if (bagActiveSelectManager)
        {
            bagActiveSelectManager.Lock();
        }
        if (bagPassiveSelectManager)
        {
            bagPassiveSelectManager.Lock();
        }
        equipedPool.uiCommonSelectManager.Lock();
        Hide();
        if (MyGame.m.isStoryMode)
        {
            MyGame.m.stand.Reborn(false);
        }
        uiCommonScrollBar.Close();
        // Clearing the current group makes the next RefreshSelectList choose a group again.
        currentBagSelectManager = null;
        base.Close();
    }
    //刷新武器清單
    public void Refresh()
    {
        //① 先刷新背包
        bagPool.Refresh(MyGame.m.myEquipBag.equipElementInBag);
        // Pools are refilled from the bag and equipped collections before RefreshDetail redraws
        // the stats from them.
        equipedPool.Refresh(MyGame.m.myEquipBag.currentEquipedItem);
        //拿身上獲得的本次的資訊資料刷新
        RefreshDetail();
    }
    void SwitchToActiveSelectGroup()
    {
        // The offset is reset even when the active group is empty and the method returns without
        // switching.
        fixIndexValue = 0;
        if (bagActiveSelectManager.GetOptionsCount() <= 0)
        {
            return;
        }
        bagPassiveSelectManager.Lock();
        currentBagSelectManager = bagActiveSelectManager;
        currentBagSelectManager.ShowOption();
        // The index read from the passive group through GetSelectIndexFilterLimitNum seeds the
        // active group's selection, so the cursor keeps a matching position across groups.
        currentBagSelectManager.SetSelectIndexForce(bagPassiveSelectManager.GetSelectIndexFilterLimitNum());
    }
    void SwitchToPassiveSelectGroup()
    {
        if (bagPassiveSelectManager.GetOptionsCount() <= 0)
        {
            return;
        }
        // Passive entries are indexed after all active ones, so the offset is the active option
        // count.
        fixIndexValue = bagActiveSelectManager.GetOptionsCount();
        bagActiveSelectManager.Lock();
        currentBagSelectManager = bagPassiveSelectManager;
        currentBagSelectManager.ShowOption();
        currentBagSelectManager.SetSelectIndexForce(bagActiveSelectManager.GetSelectIndexFilterLimitNum());
    }
    void OnBagPassiveToBottom()
    {
        // When the passive group is not on its last row, the cursor jumps to the last option; when
        // it is already on the last row, the cursor stays where it is.
        if (bagPassiveSelectManager.GetSelectSumRow() != bagPassiveSelectManager.GetSelectIndexRow())
        {
            bagPassiveSelectManager.SetSelectIndexForce(bagPassiveSelectManager.currentUICustomOptionElements.Length - 1);
        }
    }
    /// <summary>
    /// Row of the passive selection after the previous move; starts at 0.
    /// </summary>
    int preBagPassiveRow;
    void OnSwitchOptionBagPassive()
    {
        // The bar scrolls one step only when the row changes: down when moving down to a row above
        // 1, up when moving up to row 0 or 1. Example: row 1 to 2 scrolls down, 2 to 1 scrolls up,
        // 0 to 1 and 3 to 2 do not scroll.
        int index = bagPassiveSelectManager.GetSelectIndexRow();
        if (preBagPassiveRow != index)
        {
            if (index > preBagPassiveRow)
            {
                if (index > 1)
                {
                    uiCommonScrollBar.BarDownLadder();
                }
            }
            else
            {
                if (index < 2)
                {
                    uiCommonScrollBar.BarUpLadder();
                }
            }
            preBagPassiveRow = bagPassiveSelectManager.GetSelectIndexRow();
        }
        PredictionDetail();
    }
    //切換左邊的選擇視窗
    void PredictionDetail()
    {
        //用來接的tag
        string tag = "";
        //如果是裝備頁面
        if (isBag)
        {
            //如果裝備數小於等於0則return
            if (bagPool.activeList.Count <= 0)
            {
                // With an empty bag, nothing below runs and the panel keeps its previous texts.
                return;
            }
            // Reads the tag of the highlighted bag entry through the group index plus
            // fixIndexValue. An out-of-range index is logged and tag stays empty.
            try
            {
                //攔截目前指到的武器tag
                tag = bagPool.activeList[currentBagSelectManager.GetSelectIndex() + fixIndexValue].tagName;
            }
            catch
            {
                Debug.LogError("報錯A:" + (currentBagSelectManager.GetSelectIndex() + fixIndexValue) + " | " + bagPool.activeList.Count);
            }
        }
        else
        {
            //如果背包武器數量<=0 則return
            if (equipedPool.activeList.Count <= 0)
            {
                return;
            }
            try
            {
                // On the equipped page, the tag comes from the equipped select index plus the same
                // offset.
                tag = equipedPool.activeList[equipedPool.uiCommonSelectManager.GetSelectIndex() + fixIndexValue].tagName;
            }
            catch
            {
                Debug.LogError("報錯B:" + (equipedPool.uiCommonSelectManager.GetSelectIndex() + fixIndexValue) + " | " + equipedPool.activeList.Count);
            }

        }
        //============以下為右方視窗更動============
        //右方欄的item 則是以左方欄位item的tag為索引
        EquipmentItem item = MyGame.m.myEquipBag.GetBagItemByTagName(tag);
        // When no bag item matches the tag, the preview stops here and earlier texts stay.
        if (item == null)
        {
            return;
        }
        //秀出名稱
        equipName.text = MyGame.m.resDataBase.GetLanguageAssetData(LangHead.langEquip, item.assetData.displayName);
        // Active items show the cost keyword as their type; all others show the passive keyword.
        if (item.assetData.isActive)
        {
            equipType.text = MyGame.m.keyWordAsset.GetContent("[EquipCost]");
        }
        else
        {
            equipType.text = MyGame.m.keyWordAsset.GetContent("[EquipPassive]");
        }
        //顯示圖案
        equipIcon.enabled = true;
        equipIcon.sprite = item.assetData.skillIcon;
        //影片介入(裝備影片部分)
        if (item.assetData.videoClip != null && item.CheckFragmentEnough())
        {
            // The video plays only when the item has a clip and enough fragments; otherwise the
            // player is stopped and disabled so the previous clip doesn't linger.
            videoImage.enabled = true;
            videoPlayer.enabled = true;
            videoPlayer.clip = item.assetData.videoClip;
            videoPlayer.Play();
        }
        else
        {
            videoImage.enabled = false;
            videoPlayer.Stop();
            videoPlayer.enabled = false;
        }
        //===================
        //零件說明
        if (item.CheckFragmentEnough())
        {
            equipDescription.text = MyGame.m.resDataBase.GetLanguageAssetData(LangHead.langEquip, item.assetData.displayDescription, true);
            buttonLinkTip.gameObject.SetActive(true);
            buttonLinkTip.sizeFitter.RefreshSizeDelay();
        }
        else
        {
            // Incomplete items show a placeholder description plus their fragment count. Example:
            // 2 of 5 needed fragments appends (2/5).
            equipDescription.text = MyGame.m.resDataBase.GetLanguageAssetData(LangHead.langEquip, "equipNone_description") + string.Format("({0}/{1})", item.fragmentsNum, item.assetData.needFragments);
        }
        //裝備切換指標模式
        bool isNotOwn = false;
        // On the bag page, an item with numberOwned at 0 or less gets the uninstall prompt and
        // sets isNotOwn. That makes every preview below subtract the item's values instead of
        // adding them.
        if (isBag)
        {
            //如果這個零件我沒有
            if (item.numberOwned <= 0)
            {
                buttonLinkTip.textMesh.SetText(MyGame.m.resDataBase.GetLanguageAssetData(LangHead.langUI, "uiEquipElementUnInstall"));
                isNotOwn = true;
            }
            else
            {
                buttonLinkTip.textMesh.SetText(MyGame.m.resDataBase.GetLanguageAssetData(LangHead.langUI, "uiEquipElementInstall"));
                // The empty item, when owned, replaces the name and description with its own
                // special texts.
                if (item.assetDataTagName == "equipEmpty01")
                {
                    equipName.text = MyGame.m.resDataBase.GetLanguageAssetData(LangHead.langEquip, "equipEmptySp_name", true);
                    equipDescription.text = MyGame.m.resDataBase.GetLanguageAssetData(LangHead.langEquip, "equipEmptySp_description");
                }
                MyGame.m.stand.e.FakeRefreshCurrentEquipContent(item.assetData);
            }
        }
        else
        {
            MyGame.m.stand.e.FakeRefreshCurrentEquipContent(item.assetData, false);
        }
        float currentValue = 0; //目前數值
        float predictValue = 0; //預期數值
        float diffValue = 0; //差異數值
        // The equipped item of the same active or passive kind that this one would replace; it may
        // be null.
        EquipmentItem unInstallItem = MyGame.m.myEquipBag.GetCurrentEquipAuto(item.assetData.isActive); //拆除的物品
        // All switch tips are cleared so that only the slot affected by this item is marked.
        foreach (UIEquipmentElement element in equipedPool.activeList)
        {
            element.switchTip.SetActive(false);
        }
        if (isNotOwn)
        {
            // When removing, the tip marks the equipped slot holding this item's tag.
            equipedPool.GetObjectByTagInPool(item.assetData.tagName).switchTip.SetActive(true);
        }
        else
        {
            if (item.assetData.isActive)
            {
                int indexActive = MyGame.m.myEquipBag.GetIndexCurrentEquipAuto(item.assetData.isActive);
                equipedPool.activeList[indexActive].switchTip.SetActive(true);
            }
            else
            {
                // For passive items, -1 means no slot was found and no tip is shown.
                int indexPassive = MyGame.m.myEquipBag.GetIndexCurrentEquipAuto(item.assetData.isActive);
                if (indexPassive != -1)
                {
                    equipedPool.activeList[indexPassive].switchTip.SetActive(true);
                }
            }
        }

        if (unInstallItem != null)
        {
            Debug.Log("unstallItem準備拆除的:" + unInstallItem.assetData.displayName);
        }
        // Predicts the suit after the change. Removing passes None with the item's suit.
        // Installing passes the item's suit with the replaced item's suit, or with None when
        // nothing would be replaced.
        SuitType suitType = SuitType.None; //預期的模式
        if (unInstallItem != null)
        {
            if (isNotOwn)
            {
                suitType = MyGame.m.myEquipBag.PredictType(SuitType.None, item.assetData.suitType);
            }
            else
            {
                suitType = MyGame.m.myEquipBag.PredictType(item.assetData.suitType, unInstallItem.assetData.suitType);
            }
        }
        else
        {
            suitType = MyGame.m.myEquipBag.PredictType(item.assetData.suitType, SuitType.None);
        }
        //第一個位是體力
        int count = 0;
        //目前使用的數值
        float iconTypeValue = 0;
        // Current HP comes from equipValues[0]. The prediction adds the item's equipHpMaxAdd and
        // subtracts the replaced item's, or subtracts the item's when removing. Example: display
        // 100, item +20, replaced +10 gives 110.
        currentValue = MyGame.m.stand.e.equipValues[count].GetDisplayValue();
        if (isNotOwn)
        {
            predictValue = MyGame.m.stand.e.equipValues[count].GetDisplayValue() - item.assetData.equipHpMaxAdd;
        }
        else
        {
            predictValue = MyGame.m.stand.e.equipValues[count].GetDisplayValue() + item.assetData.equipHpMaxAdd;
            if (unInstallItem != null)
            {
                predictValue -= unInstallItem.assetData.equipHpMaxAdd;
            }
        }

        SuitType currentType = MyGame.m.myEquipBag.GetCurretSuit();
        // Suit TypeC is worth 10 HP. It is added to the current value and the shown base when worn
        // now, and to the prediction when predicted.
        if (currentType == SuitType.TypeC)//如果目前是ＣＣ的話
        {
            iconTypeValue += 10;
            currentValue += 10;
        }
        if (suitType == SuitType.TypeC)//預測會有ＣＣ的話
        {
            predictValue += 10;
        }
        float modifyVal = 1; //修正ＨＰ

        // With equipCreStealHeal in effect, HP values scale by 0.75; the prediction skips the
        // scale only when removing that very item. Without the flag, the prediction is scaled only
        // when the item is that equipment. Example: a current value of 120 shows as 90.
        if (MyGame.m.stand.e.equipCreStealHeal)
        {
            modifyVal = 0.75f;
            currentValue *= 0.75f;
            if (isNotOwn)
            {
                //如果一解裝的是這個裝備的話
                if (item.assetData.tagName != MyHash.equipCreStealHeal)
                {
                    predictValue *= 0.75f;
                }
            }
            else
            {
                predictValue *= 0.75f;
            }
        }
        else
        {
            if (item.assetData.tagName == MyHash.equipCreStealHeal)
            {
                predictValue *= 0.75f;
            }
        }

        // The diff sets the colour: positive is green with a plus sign, negative is red with its
        // own minus sign, and zero shows no diff. The printed base, (display + iconTypeValue) *
        // modifyVal, equals currentValue.
        diffValue = predictValue - currentValue;
        if (diffValue > 0)
        {
            detailTestMeshs[count].text = string.Format("{0} {1} <color=#99CC99>+{2}</color>", MyGame.m.stand.e.equipValues[count].GetDisplayName(), (MyGame.m.stand.e.equipValues[count].GetDisplayValue() + iconTypeValue) * modifyVal, diffValue);
        }
        else if (diffValue < 0)
        {
            detailTestMeshs[count].text = string.Format("{0} {1} <color=#FF7575>{2}</color>", MyGame.m.stand.e.equipValues[count].GetDisplayName(), (MyGame.m.stand.e.equipValues[count].GetDisplayValue() + iconTypeValue) * modifyVal, diffValue);
        }
        else
        {
            detailTestMeshs[count].text = MyGame.m.stand.e.equipValues[count].GetDisplayName() + " " + (MyGame.m.stand.e.equipValues[count].GetDisplayValue() + iconTypeValue) * modifyVal;
        }
        //第二個位是數量A可用條件
        count = 1;
        // Condition A: the current value is the current suit's constant (TypeA red, TypeB blue,
        // others base) plus the stand's equipSuitDataLimitCondition. The prediction uses the
        // predicted suit's constant with the same bonus.
        switch (MyGame.m.myEquipBag.GetCurretSuit())
        {
            case SuitType.TypeA:
                currentValue = Stand.redSuitDataLimitCondition;
                break;
            case SuitType.TypeB:
                currentValue = Stand.blueSuitDataLimitCondition;
                break;
            default:
                currentValue = Stand.baseDataLimitCondition;
                break;
        }
        currentValue += MyGame.m.stand.e.equipSuitDataLimitCondition; //生成裝備修正
        switch (suitType)
        {
            case SuitType.TypeA:
                predictValue = Stand.redSuitDataLimitCondition;
                break;
            case SuitType.TypeB:
                predictValue = Stand.blueSuitDataLimitCondition;
                break;
            default:
                predictValue = Stand.baseDataLimitCondition;
                break;
        }
        predictValue += MyGame.m.stand.e.equipSuitDataLimitCondition; //生成裝備修正

        // Example: current 5 with no suit change, and an item worth +1 replacing one worth +2,
        // gives 4, shown red as -1.
        if (isNotOwn)
        {
            predictValue -= item.assetData.equipSuitDataLimitCondition;
        }
        else
        {
            predictValue += item.assetData.equipSuitDataLimitCondition;
            if (unInstallItem != null)
            {
                predictValue -= unInstallItem.assetData.equipSuitDataLimitCondition;
            }
        }

        diffValue = predictValue - currentValue;
        if (diffValue > 0)
        {
            detailTestMeshs[count].text = string.Format("{0} {1} <color=#99CC99>+{2}</color>", MyGame.m.stand.e.equipValues[count].GetDisplayName(), currentValue, diffValue);
        }
        else if (diffValue < 0)
        {
            detailTestMeshs[count].text = string.Format("{0} {1} <color=#FF7575>{2}</color>", MyGame.m.stand.e.equipValues[count].GetDisplayName(), currentValue, diffValue);
        }
        else
        {
            detailTestMeshs[count].text = string.Format("{0} {1}", MyGame.m.stand.e.equipValues[count].GetDisplayName(), currentValue);
        }
        //第三個位是數量B可用條件
        count = 2;
        // Condition B follows the same steps as condition A, using the fever constants and
        // equipSuitFerverCondition.
        switch (MyGame.m.myEquipBag.GetCurretSuit())
        {
            case SuitType.TypeA:
                currentValue = Stand.redSuitFerverCondition;
                break;
            case SuitType.TypeB:
                currentValue = Stand.blueSuitFerverCondition;
                break;
            default:
                currentValue = Stand.baseFerverCondition;
                break;
        }
        currentValue += MyGame.m.stand.e.equipSuitFerverCondition; //生成裝備修正
        switch (suitType)
        {
            case SuitType.TypeA:
                predictValue = Stand.redSuitFerverCondition;
                break;
            case SuitType.TypeB:
                predictValue = Stand.blueSuitFerverCondition;
                break;
            default:
                predictValue = Stand.baseFerverCondition;
                break;
        }
        predictValue += MyGame.m.stand.e.equipSuitFerverCondition; //生成裝備修正

        //先扣除基本本身的
        if (isNotOwn)
        {
            predictValue -= item.assetData.equipSuitFerverCondition;
        }
        else
        {
            predictValue += item.assetData.equipSuitFerverCondition;
            if (unInstallItem != null)
            {
                predictValue -= unInstallItem.assetData.equipSuitFerverCondition;
            }
        }
        diffValue = predictValue - currentValue;
        if (diffValue > 0)
        {
            detailTestMeshs[count].text = string.Format("{0} {1} <color=#99CC99>+{2}</color>", MyGame.m.stand.e.equipValues[count].GetDisplayName(), currentValue, diffValue);
        }
        else if (diffValue < 0)
        {
            detailTestMeshs[count].text = string.Format("{0} {1} <color=#FF7575>{2}</color>", MyGame.m.stand.e.equipValues[count].GetDisplayName(), currentValue, diffValue);
        }
        else
        {
            detailTestMeshs[count].text = string.Format("{0} {1}", MyGame.m.stand.e.equipValues[count].GetDisplayName(), currentValue);
        }
        //度過點
        count = 3;
        // The dash line shows no diff when its compute and display values match or the item is
        // special. Otherwise the item's own equipDashSupplementAdd is shown as the diff, not a
        // computed difference. A zero add leaves the text from the last refresh unchanged.
        if (MyGame.m.stand.e.equipValues[count].GetComputeValue() == MyGame.m.stand.e.equipValues[count].GetDisplayValue() || item.assetData.isSpecial)
        {
            detailTestMeshs[count].text = string.Format("{0} {1}", MyGame.m.stand.e.equipValues[count].GetDisplayName(), MyGame.m.stand.e.equipValues[count].GetDisplayValue());
        }
        else
        {
            if (item.assetData.equipDashSupplementAdd > 0)
            {
                detailTestMeshs[count].text = string.Format("{0} {1} <color=#99CC99>+{2}</color>", MyGame.m.stand.e.equipValues[count].GetDisplayName(), MyGame.m.stand.e.equipValues[count].GetDisplayValue(), item.assetData.equipDashSupplementAdd);
            }
            else if (item.assetData.equipDashSupplementAdd < 0)
            {
                detailTestMeshs[count].text = string.Format("{0} {1} <color=#FF7575>{2}</color>", MyGame.m.stand.e.equipValues[count].GetDisplayName(), MyGame.m.stand.e.equipValues[count].GetDisplayValue(), item.assetData.equipDashSupplementAdd);
            }
        }
    }

    //更新
    void RefreshDetail()
    {
        //再依序秀出動態的數造，再刷新一次
        //HP秀出
        int count = 0;
        Debug.LogError("detailTestMeshs有多少個:" + detailTestMeshs.Count);
        foreach (var item in MyGame.m.stand.e.equipValues)
        {
            detailTestMeshs[count].text = string.Format("{0} {1} ", item.GetDisplayName(), item.GetDisplayValue());
            count++;
        }
        // Condition A is the current suit's constant plus the stand's bonus, the same value
        // PredictionDetail uses as its current value.
        count = 1;
        //A部分可用條件
        switch (MyGame.m.myEquipBag.GetCurretSuit())
        {
            case SuitType.TypeA:
                detailTestMeshs[count].text = string.Format("{0} {1}", MyGame.m.stand.e.equipValues[count].GetDisplayName(), Stand.redSuitDataLimitCondition + MyGame.m.stand.e.equipSuitDataLimitCondition);
                break;
            case SuitType.TypeB:
                detailTestMeshs[count].text = string.Format("{0} {1}", MyGame.m.stand.e.equipValues[count].GetDisplayName(), Stand.blueSuitDataLimitCondition + MyGame.m.stand.e.equipSuitDataLimitCondition);
                break;
            default:
                detailTestMeshs[count].text = string.Format("{0} {1}", MyGame.m.stand.e.equipValues[count].GetDisplayName(), Stand.baseDataLimitCondition + MyGame.m.stand.e.equipSuitDataLimitCondition);
                break;
        }
        count = 2;
        //B部用條件
        switch (MyGame.m.myEquipBag.GetCurretSuit())
        {
            case SuitType.TypeA:
                detailTestMeshs[count].text = string.Format("{0} {1}", MyGame.m.stand.e.equipValues[count].GetDisplayName(), Stand.redSuitFerverCondition + MyGame.m.stand.e.equipSuitFerverCondition);
                break;
            case SuitType.TypeB:
                detailTestMeshs[count].text = string.Format("{0} {1}", MyGame.m.stand.e.equipValues[count].GetDisplayName(), Stand.blueSuitFerverCondition + MyGame.m.stand.e.equipSuitFerverCondition);
                break;
            default:
                detailTestMeshs[count].text = string.Format("{0} {1}", MyGame.m.stand.e.equipValues[count].GetDisplayName(), Stand.baseFerverCondition + MyGame.m.stand.e.equipSuitFerverCondition);
                break;
        }
        //套組條件
        SuitType suitType = MyGame.m.myEquipBag.GetCurretSuit();
        //先全暗
        foreach (var item in moduleImage)
        {
            // All module images start black, and only those matching the active suit are tinted
            // afterwards.
            item.color = Color.black;
        }
        switch (suitType)
        {
            case SuitType.None:
                // With no suit, only the text changes and every image stays black.
                moduleText.text = MyGame.m.resDataBase.GetLanguageAssetData(LangHead.langEquip, "equipSuitTypeNone_description", true);
                break;
            case SuitType.TypeA:
                moduleText.text = MyGame.m.resDataBase.GetLanguageAssetData(LangHead.langEquip, "equipSuitTypeA_description", true);
                //判定這三格顏色
                for (int i = 1; i < equipedPool.activeList.Count; i++)
                {
                    if (MyGame.m.myEquipBag.GetCurrentEquipByIndex(i).assetData.suitType == SuitType.TypeA)
                    {
                        moduleImage[i - 1].color = GameCommonColor.moduleImageColorRed;
                    }
                }
                break;
            case SuitType.TypeB:
                moduleText.text = MyGame.m.resDataBase.GetLanguageAssetData(LangHead.langEquip, "equipSuitTypeB_description", true);
                for (int i = 1; i < equipedPool.activeList.Count; i++)
                {
                    if (MyGame.m.myEquipBag.GetCurrentEquipByIndex(i).assetData.suitType == SuitType.TypeB)
                    {
                        moduleImage[i - 1].color = GameCommonColor.moduleImageColorBlue;
                    }
                }
                break;
            case SuitType.TypeC:
                moduleText.text = MyGame.m.resDataBase.GetLanguageAssetData(LangHead.langEquip, "equipSuitTypeC_description", true);
                for (int i = 1; i < equipedPool.activeList.Count; i++)
                {
                    if (MyGame.m.myEquipBag.GetCurrentEquipByIndex(i).assetData.suitType == SuitType.TypeC)
                    {
                        moduleImage[i - 1].color = GameCommonColor.moduleImageColorGreen;
                    }
                }
                break;
            case SuitType.TypeD:
                moduleText.text = MyGame.m.resDataBase.GetLanguageAssetData(LangHead.langEquip, "equipSuitTypeD_description", true);
                // Suit D tints each slot by its own item's suit, so mixed colours can show
                // together.
                for (int i = 1; i < equipedPool.activeList.Count; i++)
                {
                    switch (MyGame.m.myEquipBag.GetCurrentEquipByIndex(i).assetData.suitType)
                    {
                        case SuitType.TypeA:
                            moduleImage[i - 1].color = GameCommonColor.moduleImageColorRed;
                            break;
                        case SuitType.TypeB:
                            moduleImage[i - 1].color = GameCommonColor.moduleImageColorBlue;
                            break;
                        case SuitType.TypeC:
                            moduleImage[i - 1].color = GameCommonColor.moduleImageColorGreen;
                            break;
                    }
                }
                break;
        }
    }


    //使用武器
    public void SwitchInstall()
    {
        string overwriteTag = null;
        //如果武器數量<=0，則return
        if (bagPool.activeList.Count <= 0)
        {
            Debug.LogError("目前沒裝備");
            return;
        }
        // In LimitEquip mode every equipment change is blocked with a warning.
        if (MyGame.modeType == ModeType.LimitEquip)
        {
            MyGame.m.uiWarningMessage.SetText(MyGame.m.resDataBase.GetLanguageAssetData(LangHead.langUI, "uiWarningBlockSwitchEquip", true));
            MyGame.m.uiWarningMessage.Open();
            return;
        }
        // Uses the same group index plus offset as the preview, so the confirmed item is the one
        // previewed.
        string tag = bagPool.activeList[currentBagSelectManager.GetSelectIndex() + fixIndexValue].tagName;
        EquipmentItem item = MyGame.m.myEquipBag.GetBagItemByTagName(tag);
        //item.numberOwned>0這個零件存在
        if (item.numberOwned <= 0)
        {
            overwriteTag = item.assetDataTagName;
            item = MyGame.m.myEquipBag.GetBagItemByTagName(MyHash.equipEmpty01);
        }
        //如果裝備不足
        if (!item.CheckFragmentEnough())
        {
            MyGame.m.uiWarningMessage.SetText(MyGame.m.resDataBase.GetLanguageAssetData(LangHead.langUI, "uiEquipNeedFragments", true));
            MyGame.m.uiWarningMessage.Open();
            return;
        }
        // Special items are ignored silently, with no warning.
        if (item.assetData.isSpecial)
        {
            return;
        }
        // For any item other than the empty item, GetIndexCurrentEquipAuto returning -1 for its
        // kind shows the no-empty-slot warning and stops the change.
        if (item.assetData.tagName != MyHash.equipEmpty01)
        {
            if (MyGame.m.myEquipBag.GetIndexCurrentEquipAuto(item.assetData.isActive) == -1)
            {
                MyGame.m.uiWarningMessage.SetText(MyGame.m.resDataBase.GetLanguageAssetData(LangHead.langUI, "uiWarningNoEmpty", true));
                MyGame.m.uiWarningMessage.Open();
                return;
            }
        }
        //裝備切換
        MyGame.m.myEquipBag.SwitchEquip(item, overwriteTag);
        // After the swap, the order matters. Refresh refills the pools and the base stats,
        // RefreshSelectList regroups the new list, and PredictionDetail draws the preview over
        // those stats.
        Refresh();
        RefreshSelectList();
        PredictionDetail();
        equipedPool.uiCommonSelectManager.Lock();
    }
    string equipSelectingTagName;
    int equipSelectingIndex;
    public void SelectAndSwitch()
    {
        // Records the confirmed slot and its tag so that SwitchToBagPage and SwitchToEquipPage can
        // highlight that slot.
        equipSelectingIndex = equipedPool.uiCommonSelectManager.GetSelectIndex();
        UIEquipmentElement currentElement = equipedPool.activeList[equipedPool.uiCommonSelectManager.GetSelectIndex()];
        equipSelectingTagName = currentElement.tagName;
        SwitchToBagPage();
        int index = 0;
        // Finds the bag entry carrying the slot's tag, switches to that entry's group if needed,
        // and takes its index within the group. If no entry matches, the index stays 0.
        foreach (UIEquipmentElement item in bagPool.activeList)
        {
            if (item.tagName == equipSelectingTagName)
            {
                bool itemIsActive = MyGame.m.resDataBase.GetEquipmentAssetData(item.tagName).isActive;
                if (itemIsActive && currentBagSelectManager != bagActiveSelectManager)
                {
                    SwitchToActiveSelectGroup();
                }
                else if (!itemIsActive && currentBagSelectManager != bagPassiveSelectManager)
                {
                    SwitchToPassiveSelectGroup();
                }
                index = currentBagSelectManager.GetUICustomOptionElementsSelectIndex(item.optionElement);
                break;
            }
        }
        currentBagSelectManager.SetSelectIndexForce(index);
    }
}
