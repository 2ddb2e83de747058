/*
 * A panel that follows a stand on screen and shows an upload countdown bar, an overload level, the
 * remaining data and the HP. Each Refresh call does the whole update. It positions the panel from
 * the stand's world position, sizes the bar from count / time, and colors the state label by
 * uploadLevel. It hides the bar and its labels while progress is zero.
 */
using Spine.Unity;
using UnityEngine;
using UnityEngine.UI;
using TMPro;
using Spine;
public class UIStandUploadProcess : UIBase
{
    public RectTransform mainRectTransform;
    public Image countdownBar;
    public Image barBg;
    public TextMeshProUGUI title;
    public TextMeshProUGUI barCountTmp;
    public Image stateBg;
    public TextMeshProUGUI stateTmp;
    public TextMeshProUGUI remainCountTmp;

    float width = 120f;
    Stand stand;
    public TextMeshProUGUI hpTextMesh;

    int state;
    string[] stateText = { "正常", "超載", "嚴重超載" };

    public override void Start()
    {
        base.Start();
    }

    public void Refresh(float time, float count, Vector2 standPos, int energyNum, int uploadLevel,float hp)
    {
        // width is re-read only when the background's size changes. The bar's anchored x is then
        // set to -width / 2, half the background width left of center.
        if (width != barBg.rectTransform.sizeDelta.x)
        {
            width = barBg.rectTransform.sizeDelta.x;
            countdownBar.rectTransform.anchoredPosition = new Vector2(-width / 2, countdownBar.rectTransform.anchoredPosition.y);
        }

        // The camera's screen point is multiplied by canvasScaleValue to turn it into canvas
        // units.
        mainRectTransform.anchoredPosition3D = MyGame.m.mainCamera.WorldToScreenPoint(standPos) * MyGame.m.canvasScaleValue;
        float currentValue = count / time;
        // Mathf.Lerp clamps its factor, so a count past time fills the bar to full width. Count 3
        // of time 10 gives 0.3, which is 36 at the default width of 120.
        float fillWidth = Mathf.Lerp(0, width, currentValue);
        countdownBar.rectTransform.sizeDelta = new Vector2(fillWidth, countdownBar.rectTransform.sizeDelta.y);

        // Level 0 is white on black, and levels 1 and 2 are white text on two reds. Other values
        // leave the previous colors in place.
        switch (uploadLevel)
        {
            case 0:
                stateBg.color = GameCommonColor.whiteColor;
                stateTmp.color = GameCommonColor.blackColor;
                break;
            case 1:
                stateBg.color = GameCommonColor.lowRedColor;
                stateTmp.color = Color.white;
                break;
            case 2:
                stateBg.color = GameCommonColor.highRedColor;
                stateTmp.color = Color.white;
                break;
            default:
                break;
        }
        stateTmp.text = stateText[uploadLevel];


        if (currentValue != 0)
        {
            barBg.gameObject.SetActive(true);
            title.enabled = true;
            barCountTmp.enabled = true;
            // The label shows the time left, time - count. For time 10 and count 3 it shows 7,
            // formatted by AngleTool.GetFloatString with an "s" suffix.
            float value = time - count;
            barCountTmp.text = AngleTool.GetFloatString(value) + "s";
        }
        else
        {
            barBg.gameObject.SetActive(false);
            barCountTmp.enabled = false;
            title.enabled = false;
        }
        remainCountTmp.text = string.Format("剩餘資料 : {0}", energyNum);
        hpTextMesh.text = "生命值:" + AngleTool.GetFloatString(hp);
    }
}
