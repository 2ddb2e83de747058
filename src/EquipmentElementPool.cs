using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Pools UI elements that each display one equipment item, reusing hidden elements and adding new
/// ones when the pool runs out. Refresh sleeps every pooled element and then fills them again from
/// the given items. It then rebuilds activeList, which holds the visible elements with worn items
/// placed first. In bag mode, worn and unworn items go to two separate parents. In slot mode, each
/// new element goes into the next fixed point in equipmentPoints.
/// </summary>
public class EquipmentElementPool : MonoBehaviour {
    //簡易物件池 只要給一次成員 會放到裡面 之後會真實刷新
    //不會縮減 會採用反覆呈現方案
    [HideInInspector]public List<UIEquipmentElement> pool = new List<UIEquipmentElement>();//物件池列表
    /// <summary>
    /// Visible elements in display order: all worn elements first, then the rest, keeping pool
    /// order inside each group.
    /// </summary>
    [HideInInspector] public List<UIEquipmentElement> activeList = new List<UIEquipmentElement>();//刷新後數量

    public UICommonSelectManager uiCommonSelectManager;
    public UICommonSelectManager uiCommonSelectManagerSub;//子用途
    public Transform equipmentGroup;
    public Transform equipmentSubGroup;//子用途
    public Transform[] equipmentPoints;
    /// <summary>
    /// Next free slot in equipmentPoints. It is only increased when a new element is created in
    /// slot mode, and nothing here resets it.
    /// </summary>
    private int pointIndex;


    public UIEquipmentElement sample;
    [Header("是背包還是裝備欄?")]
    public bool isBag;

    /// <summary>
    /// The pool never shrinks. Each refresh puts every element to sleep, then hands one element to
    /// each item that qualifies.
    /// </summary>
    public void Refresh(List<EquipmentItem> inputList){
        //發動後清除所有可見物件
        foreach (UIEquipmentElement e in pool){
            e.Sleep();
        }
        //有輸入值的部分 加入使用 沒有再創新的
        foreach (EquipmentItem val in inputList){
            //是裝備條件
            if (!val.assetData.isNeedHide) {
                //可是要看是空裝還是裝備?
                if (!val.assetData.isEmpty || !isBag) {
                    // GetPool treats any element whose GameObject is inactive as free, so this
                    // depends on the Sleep calls above having cleared the pool first.
                    UIEquipmentElement element = GetPool(val.assetData.isActive);
                    if (element != null) {
                        //現有找物件直接呈現
                        element.Init(val);
                    }
                    else {
                        //沒有可使用的物件
                        //創造新的
                        if (isBag) {
                            if (val.assetData.isActive) {
                                // In bag mode, worn and unworn items are created under different
                                // parents, which is why GetPool in bag mode only reuses an element
                                // with a matching isActive.
                                element = Instantiate(sample, equipmentGroup);
                            }
                            else {
                                element = Instantiate(sample, equipmentSubGroup);
                            }
                        }
                        else {
                            //實裝用具(數量固定)
                            element = Instantiate(sample, equipmentPoints[pointIndex]);
                            pointIndex++;
                        }
                        element.Init(val);
                        // Only newly created elements are added, so each element sits in the pool
                        // exactly once.
                        pool.Add(element);
                    }
                }
            }
        }//foreach end.

        #region 區分穿戴及未穿戴
        activeList.Clear();
        List<UIEquipmentElement> activeTemp = new List<UIEquipmentElement>();
        List<UIEquipmentElement> offTemp = new List<UIEquipmentElement>();
        foreach (UIEquipmentElement e in pool) {
            // Only elements that are visible after this refresh are listed; sleeping ones are left
            // out.
            if (e.gameObject.activeSelf) {
                if (e.isActive) {
                    activeTemp.Add(e);
                }
                else {
                    offTemp.Add(e);
                }
            }
        }
        foreach (UIEquipmentElement e in activeTemp) {
            activeList.Add(e);
        }
        foreach (UIEquipmentElement e in offTemp) {
            activeList.Add(e);
        }
        #endregion
    }

    /// <summary>
    /// Rebuilds activeList as a stable split: worn entries first, then unworn ones, each group in
    /// its current order. For example, [off A, on B, off C] becomes [B, A, C].
    /// </summary>
    private void SortActiveListByActive(){
        List<UIEquipmentElement> source = new List<UIEquipmentElement>(activeList);
        activeList.Clear();
        List<UIEquipmentElement> activeTemp = new List<UIEquipmentElement>();
        List<UIEquipmentElement> offTemp = new List<UIEquipmentElement>();
        foreach (UIEquipmentElement e in source){
            if (e.isActive){
                activeTemp.Add(e);
            }
            else{
                offTemp.Add(e);
            }
        }
        foreach (UIEquipmentElement e in activeTemp) {
            activeList.Add(e);
        }
        foreach (UIEquipmentElement e in offTemp) {
            activeList.Add(e);
        }
    }

    /// <summary>
    /// Returns the first inactive element in pool order, or null when every element is in use. In
    /// bag mode the element's isActive must also match the requested value.
    /// </summary>
    public UIEquipmentElement GetPool(bool isActive){
        foreach (UIEquipmentElement e in pool){
            //不使用隨身欄位 才會被篩選
            if (!isBag || isActive == e.isActive) {
                if (!e.gameObject.activeSelf) {
                    return e;
                }
            }
        
        }
        //找不到
        return null;
    }
    /// <summary>
    /// Only visible elements are matched, so a sleeping element with the same tagName is ignored.
    /// On duplicates, the first one in pool order is returned.
    /// </summary>
    public UIEquipmentElement GetObjectByTagInPool(string tagName) {
        foreach (UIEquipmentElement e in pool) {
            //tagName 是內容類似
            if (e.gameObject.activeSelf && e.tagName == tagName) {
                return e;
            }

        }
        //找不到
        return null;
    }
}
