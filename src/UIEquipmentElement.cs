/*
 * Fills one equipment slot from an EquipmentItem. Init copies the item's tag, owned flag and icon,
 * shows customObject on small slots with none owned, and shows fragment hints until enough
 * fragments are held. Sleep hides the slot and Init shows it again.
 */
using UnityEngine;
using UnityEngine.UI;
using Spine.Unity;
using TMPro;

public class UIEquipmentElement : MonoBehaviour
{
    public bool isBig;
    public string tagName;
    public Image iconBG;
    public Image icon;
    public UICustomOptionElement optionElement;
    public Image needFragmentsTip;
    public Sprite fragmentFull;
    public Sprite fragmentEmpty;
    public CommonPool fragmentPool;
    public Image fragmentsGroupBG;
    public Animator flashAnim;
    //取得狀態
    public bool isActive;
    //反射設定對象
    public GameObject switchTip;
    //圖示閃爍
    public CommonStabilityFlash switchTipFlish;

    public void Init(EquipmentItem item)
    {
        tagName = item.assetData.tagName;
        //設定是否取得
        isActive = item.assetData.isActive;
        //設定Icon圖
        icon.sprite = item.assetData.skillIcon;

        // An icon with no sprite is hidden; otherwise SetNativeSize resizes the image to its
        // sprite.
        if (icon.sprite != null)
        {
            icon.enabled = true;
            icon.SetNativeSize();
        }
        else
        {
            icon.enabled = false;
        }
        // Big slots always take the owned look, even with none owned.
        if (!isBig && item.numberOwned <= 0)
        {
            if (optionElement.customObject)
            {
                optionElement.customObject.SetActive(true);
            }
        }
        else
        {
            icon.color = new Color(1, 1, 1);
            if (iconBG != null)
            {
                iconBG.color = new Color(1, 1, 1);
            }
            if (optionElement.customObject)
            {
                optionElement.customObject.SetActive(false);
            }
        }
        //如果缺精華的加號已放置
        if (needFragmentsTip != null)
        {
            //原來是缺漏 and 現在精華是滿的
            if (item.CheckFragmentEnough())
            {
                needFragmentsTip.enabled = false;
            }
            //被查出仍舊沒有滿的
            else
            {
                needFragmentsTip.enabled = true;
            }
        }

        // With enough fragments every marker sleeps. Otherwise needFragments markers are shown and
        // the first fragmentsNum get the full sprite; e.g. 3 needed and 1 held shows full, empty,
        // empty. When not enough are held and needFragments is 0 or less, the markers are left as
        // they were.
        if (fragmentPool != null)
        {
            //如果目前精華數量比需要的還要大
            if (item.CheckFragmentEnough())
            {
                //關閉背景
                fragmentsGroupBG.enabled = false;
                //因為原本有可能是滿的 所以關閉全部
                fragmentPool.AllSleep();
            }
            //如果需要的精華 
            else if (item.assetData.needFragments > 0)
            {
                //打開背景
                fragmentsGroupBG.enabled = true;
                //啟用需要的數目
                fragmentPool.ActiveCustomObjectNum(item.assetData.needFragments);
                //取得啟用物件
                var activeList = fragmentPool.GetActivedObjects();
                //指定改圖
                for (int i = 0; i < activeList.Count; i++)
                {
                    if (item.fragmentsNum > i)
                    {
                        activeList[i].GetImage().sprite = fragmentFull;
                    }
                    else
                    {
                        activeList[i].GetImage().sprite = fragmentEmpty;
                    }
                }
            }
        }
        if (flashAnim != null)
        {
            flashAnim.SetTrigger("t_stay");
        }
        this.gameObject.SetActive(true);

        //反射設定
        if (switchTip)
        {
            // switchTip is turned on by every Init and is not turned off here.
            switchTip.SetActive(true);
        }
    }
    public void Sleep()
    {
        this.gameObject.SetActive(false);
    }
}
