/*
 * Drives one floating tip: the Set overloads fill text, colors and position, start the animator,
 * activate the object and arm a two-second countdown. Update counts the countdown down and calls
 * Sleep at zero, which disables the animator and deactivates the object so the pool can reuse it.
 */
using UnityEngine;
using UnityEngine.UI;

public class UIComboTipElement : MonoBehaviour
{
    public RectTransform rectTransform;
    public Image bg;
    public TMPro.TextMeshProUGUI textMesh;
    public Animator anim;
    float lifeTime = 2f;
    float lifeTimeCount;
    void Update()
    {
        // A non-positive count means no countdown is running; deactivation also stops Update.
        if (lifeTimeCount > 0)
        {
            lifeTimeCount -= Time.deltaTime;
            if (lifeTimeCount <= 0)
            {
                Sleep();
            }
        }
    }
    public void Set(Vector2 pos,string content,Color color,Color textColor)
    {
        rectTransform.anchoredPosition = pos;
        textMesh.color = textColor;
        textMesh.text = content;
        bg.color = color;
        lifeTimeCount = lifeTime;

        anim.enabled = true;
        gameObject.SetActive(true);
    }
    /// <summary>
    /// Builds a row of marks, one per slot up to DataLimitConditionBySuitEquip(false): slots below
    /// tailDataNum show "I", others a dot, and slots at or beyond
    /// DataLimitConditionBySuitEquip(true) are drawn red, with "-" in place of the dot.
    /// </summary>
    public void Set(Vector2 pos,int feverLevel,float feverProcess)
    {
        rectTransform.anchoredPosition = pos;
        string dash = "";
        int limitNum = MyGame.m.stand.DataLimitConditionBySuitEquip(true);
        // Example: limits 5 and 3 with tailDataNum 2 give "I", "I", a dot, then two red "-".
        for (int i = 0; i < MyGame.m.stand.DataLimitConditionBySuitEquip(false); i++)
        {
            if (i < MyGame.m.stand.tailDataNum)
            {
                if (i >= limitNum)
                {
                    dash += "<color=#EA0000>I</color>";
                }
                else
                {
                    dash += "I";
                }
            }
            else
            {
                if (i >= limitNum)
                {
                    dash += "<color=#EA0000>-</color>";
                }
                else
                {
                    dash += "·";
                }
            }
        }
        // Levels 0 to 2 all use black text on white; any other level leaves text and colors from
        // the previous use.
        switch (feverLevel)
        {
            case 0:
                textMesh.color = Color.black;
                // The row of marks is substituted into the localized tip text, and a null lookup
                // becomes an empty string.
                textMesh.text = MyGame.m.resDataBase.GetLanguageAssetDataReplace("langUI","uiInBattleTip_Efficacy",false,dash) ?? "";
                bg.color = Color.white;
                break;
            case 1:
                textMesh.color = Color.black;
                textMesh.text = MyGame.m.resDataBase.GetLanguageAssetDataReplace("langUI", "uiInBattleTip_Efficacy",false, dash) ?? "";
                bg.color = Color.white;
                break;
            case 2:
                textMesh.color = Color.black;
                textMesh.text = MyGame.m.resDataBase.GetLanguageAssetDataReplace("langUI", "uiInBattleTip_Efficacy",false, dash) ?? "";
                bg.color = Color.white;
                break;
        }
        lifeTimeCount = lifeTime;
        anim.enabled = true;
        gameObject.SetActive(true);
    }
    public void Sleep()
    {
        anim.enabled = false;
        gameObject.SetActive(false);
    }
}
