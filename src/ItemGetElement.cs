/*
 * Shows a timed "item obtained" notice with an icon, text and, for equipment, a row of fragment
 * markers. Set or SetEquipGetMessage fills the notice and calls WakeUp. WakeUp shows it and starts
 * a timer that, after a light UI shake, only marks it readyToSleep. The actual hiding is done by
 * DoSleep, which also re-arms WakeUp.
 */
using System.Collections;
using System.Collections.Generic;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class ItemGetElement : UIBase {
    [SerializeField] private Image icon;
    [SerializeField] private TextMeshProUGUI textMesh;
    [SerializeField] private Animator animator;
    [SerializeField] private RectTransform rectTransform;
    /// <summary>
    /// Blocks a second WakeUp while the timer is running; only DoSleep clears it.
    /// </summary>
    bool isWake;//防止重複啟動
    public bool readyToSleep;//可被回收

    public CommonPool commonPool;

    public HorizontalLayoutGroup sideGroupLayout;



    public CommonPoolElement commonPoolElement;

    /// <summary>
    /// Overridden with an empty body so the base Start's Hide does not run, and the notice stays as
    /// placed in the scene until WakeUp or DoSleep.
    /// </summary>
    public override void Start() {
    }

    public void Set(string content,Color color) {
        icon.color = color;
        textMesh.text = content;
        WakeUp();
    }

    public void SetSize(Vector3 size) {
        rectTransform.localScale = size;
    }

    public void SetEquipGetMessage(EquipmentItem equipmentItem) {
        icon.sprite = equipmentItem.assetData.skillIcon;
        //獲得UI語言
        string equipText = MyGame.m.resDataBase.GetLanguageAssetData(
            "langEquip", equipmentItem.assetData.displayName);//裝備名稱語言顯示

        textMesh.text = string.Format(
            "{0}   ( {1} / {2} )",
            MyGame.m.resDataBase.GetLanguageAssetDataReplace("langUI", "equipGet", false, equipText),
            equipmentItem.fragmentsNum,
            equipmentItem.assetData.needFragments);

        
        //修改為啟用物件池
        commonPool.ActiveCustomObjectNum(equipmentItem.assetData.needFragments);
        if (equipmentItem.assetData.needFragments == 0) {
            sideGroupLayout.spacing = 40f;
        }else{
            // The spacing grows with the marker count, e.g. 3 fragments gives 40 + 2*130 = 300,
            // leaving room for the row.
            sideGroupLayout.spacing = 40 + (equipmentItem.assetData.needFragments - 1) * 130;
        }

        WakeUp();

        //icon變換
        int val = equipmentItem.fragmentsNum - 1;
        if (val < 0)
            val = 0;

        List<CommonPoolElement> activedObjectList = commonPool.GetActivedObjects();
        if (activedObjectList.Count == 0)
            return;
        // Earlier fragments are set to their resting state, and the newest one plays the gain
        // animation. For example, 3 fragments puts markers 0 and 1 at rest and animates marker 2.
        for (int i = 0; i < val; i++) {
            activedObjectList[i].GetAnimator().SetTrigger("t_stay");
        }
        activedObjectList[val].GetAnimator().SetTrigger("t_action");
    }

    public void ForceHide() {
        Sleep();
    }

    private void WakeUp() {
        if (isWake) {
            return;
        }
        Show();
        commonPoolElement.SetActive(true);
        StartCoroutine(IWakeUp());
    }
    /// <summary>
    /// Total display time is 2.5 s before the shake plus 3.1 s after it, then the notice is flagged
    /// for collection.
    /// </summary>
    IEnumerator IWakeUp() {
        isWake = true;
        readyToSleep = false;
        this.animator.enabled = true;
        yield return new WaitForSeconds(2.5f);
        ShakeManager.m.OneUIShakeLight();
        yield return new WaitForSeconds(3.1f);
        Sleep();
    }
    private void Sleep() {
        readyToSleep = true;
    }

    /// <summary>
    /// Undoes everything WakeUp did and clears isWake, so the same notice can be shown again.
    /// </summary>
    public void DoSleep() {
        isWake = false;
        this.animator.enabled = false;
        Hide();
        commonPoolElement.SetActive(false);
    }
}
