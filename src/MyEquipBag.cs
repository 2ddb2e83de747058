/*
 * Tracks a player's equipment as two lists: owned stacks in equipElementInBag and installed slots
 * in currentEquipedItem, plus one shared placeholder item for the empty slot tag. Each bag entry's
 * numberOwned counts copies not installed, while each installed slot is a separate EquipmentItem
 * built from the same asset data, so equipping, unequipping and swapping must move counts and
 * usedEquipSpace together. PlayerGetEuipment adds or stacks an item, optionally installs it,
 * re-sorts the bag by the computed order and refreshes the stand. Load rebuilds both lists from
 * saved data and recomputes the non-serialized order, and the suit queries count suit types among
 * installed slots.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
[Serializable]
public class EquipmentItem
{
    [HideInInspector]
    public int totalNumberOwned; // alreay owned + numberOwned
    [HideInInspector]
    public int numberOwned; // alreay owned;
    [HideInInspector]
    public string assetDataTagName; // store tag
    [HideInInspector]
    public int fragmentsNum; // for special mode equip
    /// <summary>
    /// Not serialized, so it is zero after deserialization; Load recomputes it, and
    /// PlayerGetEuipment sorts the bag by it.
    /// </summary>
    [HideInInspector, NonSerialized]
    public int order;
    [HideInInspector]
    public EquipmentAssetData assetData; // equip data brought by tag
    /// <summary>
    /// Counts and fragments start at zero; callers set numberOwned and totalNumberOwned themselves,
    /// as PlayerGetEuipment does for a new stack.
    /// </summary>
    public EquipmentItem(EquipmentAssetData assetData)
    {
        this.assetData = assetData;
        this.assetDataTagName = assetData.tagName;
        this.order = MyEquipBag.GetEquipSortingOrder(assetData);
    }
    /// <summary>
    /// An item whose asset needs zero fragments counts as complete, since 0 &gt;= 0;
    /// GetBagItemByTagName relies on this check when isNeedComplete is set.
    /// </summary>
    public bool CheckFragmentEnough()
    {
        if (fragmentsNum >= assetData.needFragments)
            return true;
        else
            return false;
    }
    /// <summary>
    /// Adds i fragments and caps the total at needFragments; e.g. needFragments 5 and fragmentsNum
    /// 4 plus 99 gives 103, stored as 5. Items needing no fragments, or already at the cap, are
    /// only logged and left unchanged.
    /// </summary>
    public void AddFragments(int i)
    {
        if (assetData.needFragments == 0)
        {
            Debug.LogError($"{assetData.name}不是碎片制物件");
            return;
        }
        if (fragmentsNum >= assetData.needFragments)
        {
            Debug.LogError($"{assetData.name}超過碎片數量");
            return;
        }
        fragmentsNum += i;
        if (fragmentsNum >= assetData.needFragments)
            fragmentsNum = assetData.needFragments;
    }
    public void ReloadAssetData()
    {
        // Looks the asset up again by the stored tag name, so the item follows whatever data the
        // resource database now holds for that tag.
        assetData = MyGame.m.resDataBase.GetEquipmentAssetData(assetDataTagName);
    }
    // when the suit mode, use this to replace some equip data;
    public void ReplaceAssetData(EquipmentAssetData assetData)
    {
        // Swaps the slot's asset in place, keeping the item object and its position in
        // currentEquipedItem, which SwitchEquip relies on.
        this.assetData = assetData;
        this.assetDataTagName = assetData.tagName;
        assetData = MyGame.m.resDataBase.GetEquipmentAssetData(this.assetDataTagName);
    }
}
public class MyEquipBag
{
    /// <summary>
    /// 剛進遊戲的空間
    /// </summary>
    public const int equipSpaceBasic = 4;
    /// <summary>
    /// 目前裝備上去的裝備
    /// </summary>
    public List<EquipmentItem> currentEquipedItem = new List<EquipmentItem>();
    /// <summary>
    /// 背包裡的裝備
    /// </summary>
    public List<EquipmentItem> equipElementInBag = new List<EquipmentItem>();
    /// <summary>
    /// Single shared instance for the empty slot tag; it is never added to equipElementInBag, is
    /// created lazily by PlayerGetEuipment or anew by Load, and is what GetBagItemByTagName returns
    /// for that tag.
    /// </summary>
    EquipmentItem emptyItemEquipElement;
    [HideInInspector]
    public int equipSpaceMax = equipSpaceBasic;
    /// <summary>
    /// Sum of needSpace over installed slots; DoEquip, DoUnequip, SwitchEquip and Load adjust it,
    /// ClearEquipBag and DoUnequipAllEquip reset it, and RemainSpace subtracts it from
    /// equipSpaceMax.
    /// </summary>
    [HideInInspector]
    public int usedEquipSpace;
    //==================
    // ALL EQUIP
    //==================
    string[] equipBelongingZone01Array = new string[]
        {
            "equipCreCrossSide",
            "equipCreCurseDamege",
            "equipCreStrikeBoss",
            "equipDashExpand",
            "equipPurpleKiller",
        };
    /// <summary>
    /// Tag list checked by CheckOwnEquipNum for Zone03; the list above is used for the other zone
    /// names it accepts.
    /// </summary>
    string[] equipBelongingZone03Array = new string[] {
            "equipCreStealHeal",
            "equipCreCrossSide",
            "equipCreKeepingData",
            "equipCreRevivalInBattle",
            "equipCreConditionRunSpeed",
        };

    public MyEquipBag()
    {
        this.usedEquipSpace = 0;
    }
    public void Init()
    {

    }
    public void RefreshEquipSpaceMax(int level)
    {
    }
    /// <summary>
    /// 獲得剩餘的容量
    /// </summary>
    /// <returns></returns>
    public int RemainSpace()
    {
        // Negative when usedEquipSpace exceeds equipSpaceMax, which is why DoEquip and SwitchEquip
        // clamp after adding space.
        return equipSpaceMax - usedEquipSpace;
    }
    /// <summary>
    /// 玩家獲得裝備
    /// </summary>
    public void PlayerGetEuipment(string tagName, bool isInstall = false, bool showMessage = false, bool isFragmentFull = false, bool isSmall = false)
    {

        bool alreadyInTheBag = false;
        EquipmentItem targetEquipmentItem = null;
        // The empty slot tag skips the bag search and reuses the shared placeholder, resetting its
        // available count to its total before the stacking branch below runs.
        if (tagName == MyHash.equipEmpty01)
        {
            // it is empty equip
            alreadyInTheBag = true;
            if (emptyItemEquipElement == null)
            {
                emptyItemEquipElement = new EquipmentItem(MyGame.m.resDataBase.GetEquipmentAssetData(tagName));
            }
            targetEquipmentItem = emptyItemEquipElement;
            targetEquipmentItem.numberOwned = targetEquipmentItem.totalNumberOwned;
        }
        else
        {
            // Linear search by tag; the first matching stack is used.
            foreach (EquipmentItem equip in equipElementInBag)
            {
                if (equip.assetData.tagName == tagName)
                {
                    alreadyInTheBag = true;
                    targetEquipmentItem = equip;
                    break;
                }
            }
        }

        if (alreadyInTheBag == false)
        {
            // New stack: starts with one copy and one fragment, or a full fragment set when
            // isFragmentFull, since 99 is capped at needFragments.
            targetEquipmentItem = new EquipmentItem(MyGame.m.resDataBase.GetEquipmentAssetData(tagName));
            if (isFragmentFull)
                targetEquipmentItem.AddFragments(99);
            else
                targetEquipmentItem.AddFragments(1);
            targetEquipmentItem.numberOwned = 1;
            targetEquipmentItem.totalNumberOwned = 1;
            equipElementInBag.Add(targetEquipmentItem);
        }
        else
        {
            // Existing stack: fragments are added before the limit test, so a stack already at
            // ownerNumLimit still gains fragments.
            if (isFragmentFull)
                targetEquipmentItem.AddFragments(99);
            else
                targetEquipmentItem.AddFragments(1);

            // Example: ownerNumLimit 3 with totalNumberOwned 3 leaves both counts unchanged; at 2
            // both rise to 3, so the new copy is free to install.
            if (targetEquipmentItem.totalNumberOwned >= targetEquipmentItem.assetData.ownerNumLimit)
            {
                Debug.LogError("超過上限數量,數量保持原樣");
            }
            else
            {
                targetEquipmentItem.numberOwned++;
                targetEquipmentItem.totalNumberOwned++;
            }
        }

        if (showMessage)
        {
            MyGame.m.uiBoardcastItemGet.ShowEquipGetMessage(targetEquipmentItem, isSmall);
        }

        // Install routing: the empty tag is equipped as an extra slot; special items are not
        // installed here; hidden items are added as a new slot via DoEquip; visible ones replace
        // the slot chosen by GetCurrentEquipAuto via SwitchEquip.
        if (isInstall)
        {
            if (tagName == MyHash.equipEmpty01)
            {
                DoEquip(targetEquipmentItem);
            }
            else
            {
                if (targetEquipmentItem.assetData.isSpecial != true)
                {
                    // 永久被動晶片不會佔用空間
                    if (targetEquipmentItem.assetData.isNeedHide)
                    {
                        DoEquip(targetEquipmentItem);
                    }
                    else
                    {
                        SwitchEquip(targetEquipmentItem, GetCurrentEquipAuto(targetEquipmentItem.assetData.isActive).assetDataTagName);
                    }
                }
            }
        }

        if (tagName == "equipWeaknessCore")
        {
            Debug.Log("觸發第一次獲得弱點攻擊晶片劇情 (目前被暫時移除)(如果跟戰鬥SUCCESS End劇情同時觸發的話，會BUG)");
        }

        // Re-sorted on every pickup so new stacks land in suit-then-order position; OrderBy is
        // stable, so equal orders keep insertion order.
        equipElementInBag = equipElementInBag.OrderBy(x => x.order).ToList();
        // Passes array copies of both lists, so later edits to the lists do not change what was
        // handed over.
        MyGame.m.stand.e.RefreshCurrentEquipContent(this.currentEquipedItem.ToArray(), this.equipElementInBag.ToArray());
        Debug.Log($"裝完後{targetEquipmentItem.assetDataTagName}擁有: {targetEquipmentItem.numberOwned}");
        MyGame.m.stand.Reborn(false);
        // Runs last so the collection check sees the stack just added or filled.
        CheckGetAllEquip();
    }

    // 每次獲得裝備或者是讀檔的時候做檢查
    public void CheckGetAllEquip()
    {
        // Only story mode checks; the achievement is reported when no story equipment tag is
        // missing.
        if (MyGame.modeType == ModeType.Story)
        {
            if (CheckAndGetLostEquipInStoryModeTag() == null)
                MyGame.m.achievementManager.CompleteAchievement("ACHV_Drama_CollectEquip", 1);
        }
    }

    /// <summary>
    /// Returns the first tag from the story-mode list that has no bag stack with enough fragments,
    /// or null when all are complete; a stack still short of fragments counts as missing.
    /// </summary>
    public string CheckAndGetLostEquipInStoryModeTag()
    {
        foreach (var item in MyGame.m.equipInStroyMode)
        {
            if (GetBagItemByTagName(item, true) == null)
                return item;
        }
        return null;
    }

    public bool GetLostEquipInStoryMode(bool isBlockWarning = false)
    {
        // Grants the first missing story item with full fragments and a pickup message, without
        // installing it.
        string lostTag = CheckAndGetLostEquipInStoryModeTag();
        if (lostTag != null)
        {
            MyGame.m.myEquipBag.PlayerGetEuipment(lostTag, false, true, true);
            // This one tag also grants a second item when the crowdfunding flag is set.
            if (lostTag == "equipCreBombBall" && AchievementManager.isDLC_Crowdfunding)
                MyGame.m.myEquipBag.PlayerGetEuipment("equipPearlMilkTea", false, true, true);
            return true;
        }
        else
        {
            // Nothing missing: shows a warning message instead and reports false.
            MyGame.m.uiWarningMessage.SetText(MyGame.m.resDataBase.GetLanguageAssetData("langUI", "uiYouGotAllEquip", true));
            MyGame.m.uiWarningMessage.Open();

        }
        return false;
    }

    /// <summary>
    /// 找到資源場袋中的裝備
    /// </summary>
    /// <param name="tagName"></param>
    /// <returns></returns>
    public EquipmentItem GetBagItemByTagName(string tagName, bool isNeedComplete = false)
    {
        // The placeholder is returned for the empty tag even when isNeedComplete is set, and is
        // null before it is first created.
        if (tagName == MyHash.equipEmpty01)
        {
            return emptyItemEquipElement;
        }
        else
        {
            foreach (EquipmentItem equipmentItem in this.equipElementInBag)
            {
                if (equipmentItem.assetData.tagName == tagName)
                {
                    // With isNeedComplete, a stack short of fragments is skipped and the scan
                    // continues, so the result is null unless a complete stack with that tag
                    // exists.
                    if (isNeedComplete)
                    {
                        if (equipmentItem.CheckFragmentEnough())
                            return equipmentItem;
                    }
                    else
                    {
                        return equipmentItem;
                    }
                }
            }
        }
        return null;
    }
    /// <summary>
    /// 找到已安裝的裝備
    /// </summary>
    /// <param name="tagName"></param>
    /// <returns></returns>
    public EquipmentItem GetCurrentEquipByTagName(string tagName)
    {
        // Returns the first installed slot with the tag, or null when none matches.
        foreach (EquipmentItem equipmentItem in this.currentEquipedItem)
        {
            if (equipmentItem.assetData.tagName == tagName)
            {
                return equipmentItem;
            }
        }
        return null;
    }
    /// <summary>
    /// 取得 "目前已安裝的可視裝備"。
    /// </summary>
    /// <param name="index"></param>
    /// <returns></returns>
    public EquipmentItem GetCurrentEquipByIndex(int index)
    {
        // index counts only visible slots; e.g. slots [hidden, A, hidden, B] map index 0 to A, 1
        // to B and 2 to null.
        int visibleIndex = 0;
        foreach (EquipmentItem equipmentItem in this.currentEquipedItem)
        {
            if (equipmentItem.assetData.isNeedHide == false)
            {
                if (visibleIndex == index)
                {
                    return equipmentItem;
                }
                visibleIndex++;
            }
        }
        return null;
    }
    /// <summary>
    /// 在目前所有的裝備中，找到填入ui用的裝備
    /// </summary>
    public EquipmentItem GetCurrentEquipAuto(bool isWantActive)
    {
        // Picks the slot to replace: for active, the first visible slot; otherwise it skips the
        // first visible slot and returns the first later empty-tag slot, else the last later
        // visible slot. E.g. visible [A, B, empty, C] gives the empty slot, [A, B, C] gives C, and
        // [A] or no slots gives null.
        int visibleIndex = 0;
        EquipmentItem returnEquipment = null;

        foreach (EquipmentItem equipmentItem in this.currentEquipedItem)
        {
            if (equipmentItem.assetData.isNeedHide == false)
            {
                if (isWantActive)
                {
                    returnEquipment = equipmentItem;
                    break;
                }
                else
                {
                    if (visibleIndex == 0)
                    {
                        // the first equip is always active in battle, so just skip it
                    }
                    else
                    {
                        if (equipmentItem.assetData.tagName == MyHash.equipEmpty01)
                        {
                            returnEquipment = equipmentItem;
                            break;
                        }
                        else
                        {
                            returnEquipment = equipmentItem;
                        }
                    }
                    visibleIndex++;
                }


            }
        }

        return returnEquipment;
    }

    public int GetIndexCurrentEquipAuto(bool isWantActive)
    {
        // Index form of GetCurrentEquipAuto in raw list positions, hidden slots included; the
        // non-active search only returns an empty-tag slot, else -1, and its skip test compares
        // the raw position, so only the slot at position 0 is skipped.
        int rawIndex = -1;

        foreach (EquipmentItem equipmentItem in this.currentEquipedItem)
        {
            rawIndex++;
            if (equipmentItem.assetData.isNeedHide == false)
            {
                if (isWantActive)
                {
                    return rawIndex;
                }
                else
                {
                    if (rawIndex == 0)
                    {
                        // the first equip is always active in battle, so just skip it
                    }
                    else
                    {
                        if (equipmentItem.assetData.tagName == MyHash.equipEmpty01)
                        {
                            return rawIndex;
                        }
                    }
                }
            }
        }

        return -1;
    }


    public void ClearEquipBag()
    {
        // Resets space together with the lists; equipSpaceMax and the placeholder are left as they
        // are.
        this.usedEquipSpace = 0;
        this.currentEquipedItem.Clear();
        this.equipElementInBag.Clear();
    }

    /// <summary>
    /// 轉換成EquipmentItem之後，把實際的array放置進MyEquipBag。
    /// </summary>
    /// <param name="jsonObject"></param>
    public void Load(JsonObject jsonObject)
    {
        RefreshEquipSpaceMax(jsonObject.playerLevel);

        // Cleared before adding so loaded items replace the current ones rather than join them.
        ClearEquipBag();

        foreach (EquipmentItem equipmentItem in jsonObject.equipElementInBag)
        {
            Debug.Log($"裝備名稱 {equipmentItem.assetData.tagName} 數量 {equipmentItem.numberOwned} 對高數量 {equipmentItem.totalNumberOwned}");
            EquipmentAssetData data = MyGame.m.resDataBase.GetEquipmentAssetData(equipmentItem.assetDataTagName);
            // order is not serialized, so it is recomputed from the asset looked up by the saved
            // tag.
            equipmentItem.order = GetEquipSortingOrder(data);
            this.equipElementInBag.Add(equipmentItem);
        }
        Debug.Log($"-----");
        foreach (EquipmentItem equipmentItem in jsonObject.currentEquipedItem)
        {
            Debug.Log($"裝備名稱 {equipmentItem.assetData.tagName} 數量 {equipmentItem.numberOwned} 對高數量 {equipmentItem.totalNumberOwned}");
            // Space is rebuilt from the installed slots' needSpace, with no clamp to
            // equipSpaceMax.
            this.usedEquipSpace += equipmentItem.assetData.needSpace;
            EquipmentAssetData data = MyGame.m.resDataBase.GetEquipmentAssetData(equipmentItem.assetDataTagName);
            equipmentItem.order = GetEquipSortingOrder(data);
            this.currentEquipedItem.Add(equipmentItem);
        }

        // A new placeholder replaces any earlier one, so its counts start at zero after a load.
        this.emptyItemEquipElement = new EquipmentItem(MyGame.m.resDataBase.GetEquipmentAssetData(MyHash.equipEmpty01));
        MyGame.m.stand.e.RefreshCurrentEquipContent(this.currentEquipedItem.ToArray(), this.equipElementInBag.ToArray());
        MyGame.m.stand.Reborn(false);
    }
    public void DoUnequip(string tagName)
    {

        // The tag must have a bag stack, or be the empty tag once the placeholder exists, since
        // the result is used without a null check; that stack regains one free copy.
        EquipmentItem movingBackEq = MyGame.m.myEquipBag.GetBagItemByTagName(tagName);
        movingBackEq.numberOwned++;
        this.usedEquipSpace -= movingBackEq.assetData.needSpace;
        // Clamped at zero after the subtraction so the count stays non-negative.
        if (this.usedEquipSpace < 0)
        {
            Debug.LogError("空間計算壞掉了??");
            this.usedEquipSpace = 0;
        }
        EquipmentItem installedItem = GetCurrentEquipByTagName(tagName);
        Debug.Log("嘗試移除裝備(後)---->" + this.currentEquipedItem.Count);
        // Removes the first installed slot with the tag; List.Remove does nothing when the item is
        // null or absent.
        this.currentEquipedItem.Remove(installedItem);
        Debug.Log("嘗試移除裝備(前)---->" + this.currentEquipedItem.Count);
        MyGame.m.stand.e.RefreshCurrentEquipContent(this.currentEquipedItem.ToArray(), this.equipElementInBag.ToArray());
    }
    public void DoEquip(EquipmentItem equipmentItem)
    {
        // Refuses with a log when no copy is free or needSpace exceeds RemainSpace; e.g. max 4,
        // used 3 and needSpace 2 is rejected.
        if (equipmentItem.numberOwned <= 0)
        {
            Debug.LogError(equipmentItem.assetData.tagName + " :裝備沒有剩餘了");
            return;
        }

        if (equipmentItem.assetData.needSpace > this.RemainSpace())
        {
            Debug.LogError(equipmentItem.assetData.tagName + " :沒有剩餘空間了");
            return;
        }
        equipmentItem.numberOwned--;
        this.usedEquipSpace += equipmentItem.assetData.needSpace;
        if (this.usedEquipSpace > this.equipSpaceMax)
        {
            Debug.Log("裝備可能有BUG，超出上限了");
            this.usedEquipSpace = this.equipSpaceMax;
        }
        // Installs a new item built from the asset rather than the bag stack itself, so the stack
        // keeps counting free copies and the slot carries its own order.
        this.currentEquipedItem.Add(new EquipmentItem(equipmentItem.assetData));
        MyGame.m.stand.e.RefreshCurrentEquipContent(this.currentEquipedItem.ToArray(), this.equipElementInBag.ToArray());
        MyGame.m.stand.ExceptionRefreshDashEquipment();
    }

    /// <summary>
    /// assetData替換
    /// </summary>
    /// <param name="newEquipmentFromBag"></param>
    public void SwitchEquip(EquipmentItem newEquipmentFromBag, string unstallTag)
    {
        Debug.LogError(newEquipmentFromBag.assetData.tagName + ":" + newEquipmentFromBag.numberOwned);
        if (newEquipmentFromBag.numberOwned <= 0)
        {
            Debug.LogError(newEquipmentFromBag.assetData.tagName + " :裝備沒有剩餘了");
        }
        EquipmentItem selectedEqiupment = null;
        // An empty unstallTag lets GetCurrentEquipAuto pick the slot, matching on whether the
        // incoming item is active.
        if (string.IsNullOrEmpty(unstallTag))
        {
            selectedEqiupment = MyGame.m.myEquipBag.GetCurrentEquipAuto(newEquipmentFromBag.assetData.isActive);
        }
        else
        {
            selectedEqiupment = MyGame.m.myEquipBag.GetCurrentEquipByTagName(unstallTag);
        }
        Debug.Log("newEquipmentFromBag:" + newEquipmentFromBag.assetData.tagName);
        Debug.Log("selectedEqiupment.assetDataTagName:" + selectedEqiupment.assetDataTagName);


        // The outgoing slot's bag stack is looked up so its free count can be restored.
        EquipmentItem bagEqItem = MyGame.m.myEquipBag.GetBagItemByTagName(selectedEqiupment.assetDataTagName);

        // The space check counts the outgoing slot as freed: e.g. RemainSpace 1, outgoing
        // needSpace 2 and incoming 3 gives 0 and passes; incoming 4 gives -1 and is rejected.
        if (RemainSpace() + selectedEqiupment.assetData.needSpace - newEquipmentFromBag.assetData.needSpace < 0)
        {
            Debug.LogError(newEquipmentFromBag.assetData.tagName + " :沒有剩餘空間了");
            return;
        }
        // Counts move both ways: the outgoing stack gains a free copy and the incoming one loses
        // one.
        bagEqItem.numberOwned++;
        this.usedEquipSpace -= selectedEqiupment.assetData.needSpace;

        newEquipmentFromBag.numberOwned--;
        this.usedEquipSpace += newEquipmentFromBag.assetData.needSpace;
        if (this.usedEquipSpace > this.equipSpaceMax)
        {
            Debug.Log("裝備可能有BUG，超出上限了");
            this.usedEquipSpace = this.equipSpaceMax;
        }

        Debug.Log("舊裝備:" + selectedEqiupment.assetData.tagName);
        Debug.Log("準備用這個來取代:" + newEquipmentFromBag.assetData.tagName);
        // The slot object is kept and only its asset replaced, so its position in
        // currentEquipedItem, which decides the first visible slot, stays the same.
        selectedEqiupment.ReplaceAssetData(newEquipmentFromBag.assetData);
        Debug.Log("新裝備:" + selectedEqiupment.assetData.tagName);

        MyGame.m.stand.e.RefreshCurrentEquipContent(this.currentEquipedItem.ToArray(), this.equipElementInBag.ToArray());
        MyGame.m.stand.ExceptionRefreshDashEquipment();
    }
    /// <summary>
    /// 解除所有裝備
    /// </summary>
    public void DoUnequipAllEquip()
    {
        // Each installed slot returns one copy to every bag stack with its tag; slots with no bag
        // stack, such as the placeholder, return nothing.
        foreach (EquipmentItem currentEquip in this.currentEquipedItem)
        {
            foreach (EquipmentItem bagEquip in this.equipElementInBag)
            {
                if (bagEquip.assetDataTagName == currentEquip.assetDataTagName)
                {
                    bagEquip.numberOwned++;
                }
            }
        }
        this.currentEquipedItem.Clear();
        this.usedEquipSpace = 0;
        MyGame.m.stand.e.RefreshCurrentEquipContent(this.currentEquipedItem.ToArray(), this.equipElementInBag.ToArray());
    }
    public SuitType GetCurretSuit()
    {
        // Suit rule: two or more slots of one type win, tested A, then B, then C; one each of A, B
        // and C gives TypeD; otherwise None. E.g. [A, A, B] gives TypeA, [A, B, C] gives TypeD,
        // [A, B] gives None.
        int countTypeA = 0;
        int countTypeB = 0;
        int countTypeC = 0;

        foreach (var item in currentEquipedItem)
        {
            switch (item.assetData.suitType)
            {
                case SuitType.TypeA:
                    countTypeA++;
                    break;
                case SuitType.TypeB:
                    countTypeB++;
                    break;
                case SuitType.TypeC:
                    countTypeC++;
                    break;
                default:
                    break;
            }
        }

        if (countTypeA >= 2)
            return SuitType.TypeA;
        if (countTypeB >= 2)
            return SuitType.TypeB;
        if (countTypeC >= 2)
            return SuitType.TypeC;

        if (countTypeA == 1 && countTypeB == 1 & countTypeC == 1)
            return SuitType.TypeD;

        return SuitType.None;
    }



    public SuitType PredictType(SuitType testInSuitType, SuitType testOutSuitType)
    {
        // Same rule as GetCurretSuit after adding testInSuitType and removing testOutSuitType from
        // the counts, without touching the slots; e.g. installed [A, B] with in A and out B counts
        // A as 2 and gives TypeA.
        int countTypeA = 0;
        int countTypeB = 0;
        int countTypeC = 0;

        foreach (var item in currentEquipedItem)
        {
            switch (item.assetData.suitType)
            {
                case SuitType.TypeA:
                    countTypeA++;
                    break;
                case SuitType.TypeB:
                    countTypeB++;
                    break;
                case SuitType.TypeC:
                    countTypeC++;
                    break;
                default:
                    break;
            }
        }

        switch (testInSuitType)
        {
            case SuitType.TypeA:
                countTypeA++;
                break;
            case SuitType.TypeB:
                countTypeB++;
                break;
            case SuitType.TypeC:
                countTypeC++;
                break;
            default:
                break;
        }

        switch (testOutSuitType)
        {
            case SuitType.TypeA:
                countTypeA--;
                break;
            case SuitType.TypeB:
                countTypeB--;
                break;
            case SuitType.TypeC:
                countTypeC--;
                break;
            default:
                break;
        }

        if (countTypeA >= 2)
            return SuitType.TypeA;
        if (countTypeB >= 2)
            return SuitType.TypeB;
        if (countTypeC >= 2)
            return SuitType.TypeC;

        if (countTypeA == 1 && countTypeB == 1 & countTypeC == 1)
            return SuitType.TypeD;

        return SuitType.None;
    }


    public int CheckOwnEquipNum(string zoneName)
    {
        // Returns how many tags in the zone's list have no bag stack at all, regardless of
        // fragments; e.g. five listed tags with two owned gives 3. Unlisted zone names return 0.
        string[] targetEquipArray = null;
        switch (zoneName)
        {
            case "Zone01":
                targetEquipArray = equipBelongingZone01Array;
                break;
            case "Zone02":
                targetEquipArray = equipBelongingZone01Array;
                break;
            case "Zone03":
                targetEquipArray = equipBelongingZone03Array;
                break;
            case "Zone04":
                targetEquipArray = equipBelongingZone01Array;
                break;
            default:
                Debug.Log("輸入的tag沒有要求檢察");
                return 0;
        }

        var len = targetEquipArray.Length;
        foreach (var tagName in targetEquipArray)
        {
            foreach (var ownItem in equipElementInBag)
            {
                if (tagName == ownItem.assetData.tagName)
                {
                    len--;
                    break;
                }
            }
        }
        return len;
    }

    public void DebugShowAllEquipCurrent()
    {

        foreach (var item in currentEquipedItem)
        {
            Debug.Log($"{item.assetDataTagName} {item.fragmentsNum} {item.numberOwned} {item.totalNumberOwned}");
        }

        foreach (var item in equipElementInBag)
        {
            Debug.Log($"{item.assetDataTagName} {item.fragmentsNum} {item.numberOwned} {item.totalNumberOwned}");
        }

    }

    public static int GetEquipSortingOrder(EquipmentAssetData assetData)
    {
        // Groups by suit type first, then asset order: order 7 with a suitType whose integer value
        // is 2 gives 2007, which keeps groups apart while order stays below 1000.
        return assetData.order + (int)assetData.suitType * 1000;

    }

}
