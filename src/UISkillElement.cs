/*
 * One skill slot with an icon and, for skills that cost SP, the number of uses the current SP pays
 * for. RefreshState, or RefreshStateEquipCreRevivalInBattle, loads the equipment data and sets the
 * texts. Update then recounts every frame, rewrites the count only when it changes, and dims the
 * slot to half alpha when the count is zero. Open and Close show or hide the slot, and Open
 * ignores repeat calls while the slot is already open.
 */
using UnityEngine;
using UnityEngine.UI;
using TMPro;
public class UISkillElement : MonoBehaviour
{
    public TextMeshProUGUI supportDescript;
    public TextMeshProUGUI stateDescript;

    public Image icon;
    public ButtonTip buttonTip;

    bool isOpen;
    EquipmentAssetData currentDataAsset;
    public TextMeshProUGUI costTipDes;
    public CanvasGroup canvasGroup;

    bool isEquipCreRevivalInBattle;
    bool isCost;

    public void RefreshState(string skillName, bool isCost, string amountTag,  Sprite sprite)
    {
        this.isCost = isCost;
        isEquipCreRevivalInBattle = false;
        currentDataAsset = MyGame.m.resDataBase.GetEquipmentAssetData(amountTag);
        if (isCost)
        {
            this.amountTag = amountTag;
            // Uses are floor(sp / costSp). For example, 250 SP at cost 100 shows 2.
            stateDescript.text = ((Mathf.FloorToInt(MyGame.m.stand.sp / currentDataAsset.costSp)).ToString());
            supportDescript.text = "x";
            costTipDes.text = string.Format("{0} {1}",MyGame.m.resDataBase.GetLanguageAssetData("langUI", "uiSkillTipCost"), currentDataAsset.costSp);
        }
        else
        {
            // For skills without a cost, the texts are cleared and Update returns early because
            // isCost is false.
            stateDescript.text = "" ;
            supportDescript.text = "";
            costTipDes.text = "";
        }
        // A null sprite keeps whatever icon the slot already shows.
        if (sprite != null)
        {
            icon.sprite = sprite;
        }
    }

   
    public void RefreshStateEquipCreRevivalInBattle(string amountTag)
    {
        isEquipCreRevivalInBattle = true;
        this.amountTag = amountTag;
        currentDataAsset = MyGame.m.resDataBase.GetEquipmentAssetData(amountTag);
        // The count here is only ever 1 or 0, taken from canRevivalInBattle. Setting isCost to
        // true below keeps Update tracking it.
        int amoubt = MyGame.m.stand.canRevivalInBattle ? 1 : 0;
        stateDescript.text = (amoubt).ToString();
        supportDescript.text = "x";
        costTipDes.text = string.Format("{0}", MyGame.m.resDataBase.GetLanguageAssetData("langUI", "uiPassive"));

        buttonTip.gameObject.SetActive(false);
        icon.sprite = MyGame.m.resDataBase.GetSprite("SpriteIcon","ModulePassive_C5WhiteVer");
        isCost = true;
    }

    /// <summary>
    /// preAmount starts at 0, so when the first computed count is also 0, Update leaves the text
    /// set by the refresh methods untouched.
    /// </summary>
    int preAmount;
    string amountTag;
    private void Update()
    {
        if (currentDataAsset == null)
        {
            return;
        }
        if (!isCost)
        {
            return;
        }

        int amount = 0;

        if (isEquipCreRevivalInBattle)
        {
            amount = MyGame.m.stand.canRevivalInBattle ? 1 : 0;
        }
        else
        {
            amount = Mathf.FloorToInt(MyGame.m.stand.sp / currentDataAsset.costSp);
        }
        // The text is rewritten only on a change. Alpha is set every frame regardless.
        if (preAmount != amount)
        {
            stateDescript.text =( amount).ToString();
            preAmount = amount;
        }

        if (amount > 0)
        {
            canvasGroup.alpha = 1;
        }
        else
        {
            canvasGroup.alpha = 0.5f;
        }
    }
    public void Open()
    {
        if (isOpen)
        {
            return;
        }
        Show();
        buttonTip.gameObject.SetActive(true);
        buttonTip.Refresh();
        isOpen = true;
    }

    public void Close()
    {
        // Close hides unconditionally, even if the slot was never opened. Hide and Show also
        // toggle the icon Image itself.
        Hide();
        isOpen = false;
    }
    public void Hide()
    {
        icon.enabled = false;
        this.gameObject.SetActive(false);
    }

    public void Show()
    {
        icon.enabled = true;
        this.gameObject.SetActive(true);
    }
}
