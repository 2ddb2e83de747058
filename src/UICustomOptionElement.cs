/*
 * Drives the look of one selectable option. Selected and UnSelected switch its highlight image,
 * group, animator trigger, and tinted texts and images between two registered colors;
 * UICommonSelectManager calls them as its index moves. currentSelectedState makes both calls do
 * nothing when the state already matches, unless isForce is passed. SelectedLocking paints the
 * selected color without changing that state. The remaining methods set text, localized text, icon
 * and trigger names.
 */
using Febucci.UI.Core;
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Rendering;
using Spine.Unity;

//這個腳本要自來掛在選項上面
public class UICustomOptionElement : MonoBehaviour
{
    //小圓圖
    public Image icon;
    //文字
    public TextMeshProUGUI textMesh;
    //小文字
    public TextMeshProUGUI textMeshSub;
    //寵物文字
    public TextMeshProUGUI textMeshAnother;
    public TextMeshProUGUI textMeshSupport;
    //所屬的選色板
    public Image selectImg;
    //執行改變群組的動畫
    public GameObject selecGroup;
    //執行Material改變的動畫
    public Animator animator;
    //確認後的執行方法
    private string triggerOnSpell;
    /// <summary>
    /// May be empty, in which case UnSelected skips the off trigger.
    /// </summary>
    private string triggerOffSpell;
    //文字參照索引
    private string currentTag;
    //隱性的控制用按鈕參照
    public string buttonTag;
    //鎖定文字色版
    public Image selectedLockingImg;
    //鎖定群組
    public GameObject selectedLockingGroup;
    //選色板的選到自訂物件
    public Image customImage;
    public GameObject customObject;
    public CanvasGroup customCanvasGroup;
    //選色板的文字變色
    private float textMeshsSelectColorAlpha = 1;
    //選色板的文字變色陣列
    public TextMeshProUGUI[] textMeshsSelectColor;
    //選色板的一般圖形變色
    public Image[] imagesForChangesColor;
    //Select顏色
    public CommonRegisterColor selectedColor;
    //UnSelect顏色
    public CommonRegisterColor unSelectColor;
    /// <summary>
    /// Records the last Selected or UnSelected call so that repeat calls can be skipped.
    /// </summary>
    private bool currentSelectedState = false;
    [Header("是否會有通用選擇指示icon")]
    public RectTransform selectInstructRectTransform;
    [Header("透明閃爍")]
    public CommonStabilityFlash stabilityFlash;
    //SortIndex
    [HideInInspector]
    public int sortIndex;
    [Header("判斷DLC的")]
    public UnlockItemAccessType unlockItemAccessType;

    public void SelectedLocking(bool b)
    {
        if (selectedLockingImg != null)
        {
            selectedLockingImg.enabled = b;
        }
        if (selectedLockingGroup != null)
        {
            selectedLockingGroup.SetActive(b);
        }

        if (b)
        {
            if (textMeshsSelectColor != null)
            {
                var getColor = GameCommonColor.GetColor(selectedColor);
                // The registered color keeps its RGB but takes its alpha from
                // textMeshsSelectColorAlpha.
                getColor = new Color(getColor.r, getColor.g, getColor.b, textMeshsSelectColorAlpha);
                foreach (var i in textMeshsSelectColor)
                {
                    i.color = getColor;
                }
            }
            if (imagesForChangesColor != null)
            {
                var getColor = GameCommonColor.GetColor(selectedColor);
                getColor = new Color(getColor.r, getColor.g, getColor.b, textMeshsSelectColorAlpha);
                foreach (var i in imagesForChangesColor)
                {
                    i.color = getColor;
                }
            }
        }
    }

    public void Selected(bool isForce = false)
    {
        if (!isForce && currentSelectedState)
        {
            return;
        }
        if (selectImg)
        {
            selectImg.enabled = true;
        }
        if (selecGroup != null)
        {
            selecGroup.SetActive(true);
        }
        if (animator)
        {
            // Fires the trigger name stored by SetAnimator.
            animator.SetTrigger(triggerOnSpell);
        }
        if (textMeshsSelectColor != null)
        {
            var getColor = GameCommonColor.GetColor(selectedColor);
            getColor = new Color(getColor.r, getColor.g, getColor.b, textMeshsSelectColorAlpha);
            foreach (var i in textMeshsSelectColor)
            {
                i.color = getColor;
            }
        }
        if (imagesForChangesColor != null)
        {
            var getColor = GameCommonColor.GetColor(selectedColor);
            getColor = new Color(getColor.r, getColor.g, getColor.b, textMeshsSelectColorAlpha);
            foreach (var i in imagesForChangesColor)
            {
                i.color = getColor;
            }
        }
        currentSelectedState = true;

        // Only elements with a selectInstructRectTransform move the shared select indicator to
        // themselves and open it; UnSelected does not close it.
        if (selectInstructRectTransform)
        {
            MyGame.m.uiSelectInstruct.SetPos(selectInstructRectTransform);
            MyGame.m.uiSelectInstruct.Open();
        }
    }

    public void UnSelected(bool isForce = false)
    {
        if (!isForce && !currentSelectedState)
        {
            return;
        }
        if (selectImg)
        {
            selectImg.enabled = false;
        }
        if (selecGroup != null)
        {
            selecGroup.SetActive(false);
        }
        if (animator && !string.IsNullOrEmpty(triggerOffSpell))
        {
            animator.SetTrigger(triggerOffSpell);
        }
        if (textMeshsSelectColor != null)
        {
            var getColor = GameCommonColor.GetColor(unSelectColor);
            getColor = new Color(getColor.r, getColor.g, getColor.b, textMeshsSelectColorAlpha);
            foreach (var i in textMeshsSelectColor)
            {
                i.color = getColor;
            }
        }
        if (imagesForChangesColor != null)
        {
            var getColor = GameCommonColor.GetColor(unSelectColor);
            getColor = new Color(getColor.r, getColor.g, getColor.b, textMeshsSelectColorAlpha);
            foreach (var i in imagesForChangesColor)
            {
                i.color = getColor;
            }
        }
        currentSelectedState = false;
    }

    public void SetTextColor(Color color)
    {
        // Applies only when textMeshsSelectColor is null; otherwise the select-state colors set
        // the text color.
        if (textMeshsSelectColor != null)
        {
            return;
        }
        textMesh.color = color;
        Debug.Log(textMesh.color);
    }
    public void SetSubTextColor(Color color, bool isForce = false)
    {
        // isForce recolors the sub text even when select-state colors are in use.
        if (textMeshsSelectColor != null && !isForce)
        {
            return;
        }
        textMeshSub.color = color;
        Debug.Log(textMeshSub.color);
    }
    public void SetText(string content)
    {
        textMesh.text = content;
    }
    public void SetTextSub(string content)
    {
        textMeshSub.text = content;
    }
    //設定選文字的Alpha
    public void SetTextMeshsColorAlpha(float v)
    {
        // Takes effect on the next Selected, UnSelected or SelectedLocking call, since they
        // rebuild their colors with this alpha.
        textMeshsSelectColorAlpha = v;
    }
    public void SetTextTag(string tag, bool isColor)
    {
        // The tag is kept so LangRefresh can look the text up again in the langUI table.
        currentTag = tag;
        textMesh.text = MyGame.m.resDataBase.GetLanguageAssetData("langUI", tag);
    }
    //強制刷新
    public void LangRefresh()
    {
        // Elements whose text was never set by tag are left unchanged.
        if (string.IsNullOrEmpty(currentTag))
        {
            return;
        }
        textMesh.text = MyGame.m.resDataBase.GetLanguageAssetData("langUI", currentTag);
    }
    public void SetAnimator(string triggerOnSpell, string triggerOffSpell)
    {
        this.triggerOnSpell = triggerOnSpell;
        this.triggerOffSpell = triggerOffSpell;
    }
    public void SetIcon(string spriteClassTag, string spriteTag, bool isFit = false)
    {
        icon.sprite = MyGame.m.resDataBase.GetSprite(spriteClassTag, spriteTag);
    }
    public void Show()
    {
        gameObject.SetActive(true);
    }
    public void Hide()
    {
        gameObject.SetActive(false);
    }
}
