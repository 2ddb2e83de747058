/*
 * Shows a title line and an optional second line on a UI panel. It keeps the raw keys last passed
 * to Set, so callers can use CheckTitleIsSame to skip setting the same title again. Open fires the
 * child Animator's "t_On" trigger, so Start has to run first to find that Animator.
 */
using UnityEngine;
using UnityEngine.UI;
using TMPro;
public class UISceneTitle : UIBase
{
    public TextMeshProUGUI textMeshTitle;
    public TextMeshProUGUI textMeshCh;
    Animator animator;
    // Start is called before the first frame update
    public override void Start()
    {
        animator = GetComponentInChildren<Animator>();
        base.Start();
    }
    public string currentTitleName;
    public string currentChName;

    public bool CheckTitleIsSame(string titleName)
    {
        if(currentTitleName == titleName)
        {
            return true;
        }
        return false;
    }

    /// <summary>
    /// A null or empty titleName returns before anything changes. A null chName keeps the previous
    /// second line and currentChName.
    /// </summary>
    public void Set(string titleName, string chName = null, bool isUseLangUI = false)
    {
        if (string.IsNullOrEmpty(titleName))
        {
            return;
        }
        Debug.Log("設定:" + titleName);
        currentTitleName = titleName;
        // When isUseLangUI is true, titleName is a key into the "langUI" language table. Otherwise
        // the text is shown after keyword-tag conversion.
        if (isUseLangUI)
        {
            textMeshTitle.text = MyGame.m.resDataBase.GetLanguageAssetData("langUI", titleName);
        }
        else
        {
            textMeshTitle.text = GameKeyWord.KeyTagCoverted(titleName);
        }
        if (chName != null)
        {
            textMeshCh.text = GameKeyWord.KeyTagCoverted(chName);
            currentChName = chName;
        }

    }

    public override void Open()
    {
        Debug.LogError("標題跑跑跑");
        base.Open();
        animator.SetTrigger("t_On");
    }
}
