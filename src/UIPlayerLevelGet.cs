/*
 * Animates an experience bar filling by a given amount and prints the fill percentage after a
 * localized title. Init sets the starting exp, the level and the amount to add, SetTittle picks
 * the title, and Play starts the run. Update then moves exp from addExp into currentExp at a rate
 * that empties addExp in about one second, until CheckPerformceDone reports done. ForceRefresh
 * stops the run and snaps the bar to a given exp and level.
 */
using UnityEngine;
using TMPro;
using UnityEngine.UI;

public class UIPlayerLevelGet : UIBase
{
    [SerializeField] private Animator axisAmim;
    [SerializeField] private Image expBar;
    [SerializeField] private TextMeshProUGUI levelTextMesh;

    private bool isPerformce;
    private float currentExp;
    private float addExp;
    private int tempLevel;
    private float addValueSpeed;
    private string tittleName;

    private bool isCurrentRefresh;

    public void Update()
    {

        if (CheckPerformceDone())
        {
            return;
        }

        float tempValue = Time.deltaTime * addValueSpeed;

        addExp -= tempValue;
        currentExp += tempValue;
        // The fill is measured against the exp the level needs. With 50 of 200 the bar scales to
        // 0.25 and the text shows 25 as formatted by AngleTool.GetFloatString, followed by %.
        float tempPer = currentExp/ MyGame.m.playerAccount.GetCurrentLevelNeedExp(tempLevel);

        expBar.rectTransform.localScale = new Vector2(tempPer,1f);

        // The run ends on the first frame addExp reaches zero or below, so the last step can carry
        // currentExp past the target by up to one frame's worth.
        if (addExp <= 0)
        {
            isPerformce = false;
        }

        levelTextMesh.text = tittleName +" "+ AngleTool.GetFloatString(tempPer*100f, false) + "%";
    }

    public void Init(float currentExp, int currentLevel, float addExp)
    {
        this.addExp = addExp;
        this.currentExp = currentExp;
        tempLevel = currentLevel;

        // The rate is addExp per second, so any amount takes about one second: 30 exp adds 30 per
        // second.
        addValueSpeed = addExp / 1f;

        float tempPer = currentExp / MyGame.m.playerAccount.GetCurrentLevelNeedExp(tempLevel);
        expBar.rectTransform.localScale = new Vector2(tempPer, 1f);
    }

    public void SetTittle(string tittleTag) 
    {
        // A null tag is looked up as an empty key.
        if(tittleTag == null)
        {
            tittleTag = "";
        }

        tittleName = MyGame.m.resDataBase.GetLanguageAssetData("langUI", tittleTag, false);
    }

    public void SetTittle(ExpTittleType expTittleType)
    {


        Debug.Log("嘗試改標題:" + expTittleType);

        switch (expTittleType)
        {

            // Null and Fake both use the empty-key title; only True looks up uiExpTittleTrue.
            case ExpTittleType.uiExpTittleNull:
                SetTittle(null);
                break;
            
            case ExpTittleType.uiExpTittleFake:
                SetTittle(null);
                break;
            case ExpTittleType.uiExpTittleTrue:
                SetTittle("uiExpTittleTrue");
                break;
        }
    }



    public void Play()
    {

        isPerformce = true;
        // Shows just the title, or an empty string if none was set, until Update writes the
        // percentage.
        levelTextMesh.text = tittleName??"";
    }

    public bool CheckPerformceDone()
    {
        return !isPerformce;
    }

    
    /// <summary>
    /// 在證章檢查時，強制讓柞狀中執行程式，讓里程表立刻刷新
    /// </summary>
    public void ForceRefresh(float realRemainExp, int realLevel)
    {
        // isCurrentRefresh rejects a nested call while one is running and is cleared before the
        // method returns. Unlike in Update, the fraction here is clamped to 0..1.
        if (isCurrentRefresh)
        {
            Debug.LogError("ForceRefresh被重複執行了");
            return;
        }
        
        isCurrentRefresh = true;

        isPerformce = false;

        float tempPer = Mathf.Clamp(realRemainExp / MyGame.m.playerAccount.GetCurrentLevelNeedExp(realLevel), 0, 1f);



        expBar.rectTransform.localScale = new Vector2(tempPer, 1f);

        levelTextMesh.text = tittleName + " " + AngleTool.GetFloatString(tempPer * 100f, false) + "%";

        isCurrentRefresh = false;

    }
}
