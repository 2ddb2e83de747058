/*
 * Shows a row of button hints. Each ActiveActionOptionTip call fills the next ButtonLinkTip with
 * localized text and one or two key icons, then sets the bar's alpha to 0. A coroutine then fades
 * the bar in and resizes the layout at the end of the frame. Open and Close hide all tips and
 * reset the slot counter.
 */
using System.Collections;
using TMPro;
using UnityEngine;

public class UIButtonActionTipBar : UIBase
{
    [SerializeField]
    ButtonLinkTip[] buttonLinkTip;

    /// <summary>
    /// Next free slot in buttonLinkTip; Open and Close reset it to 0, so the calls between them
    /// must not exceed the number of slots.
    /// </summary>
    int activeIndex;

    public CommonContentSizeFitter sizeFitter;
    public UICommonAlphaControl uiCommonAlphaControl;
    public TextMeshProUGUI textMesh;

    public void ActiveActionOptionTip(string tagName, BtnKey btnKey, BtnKey btnKeyExtra = BtnKey.None, string[] tagNameExtra = null)
    {
        if (buttonLinkTip[activeIndex].isDebug)
        {
            Debug.Log($"前: {buttonLinkTip[activeIndex].textMesh.textBounds.size.x}");
        }
        string txt = MyGame.m.resDataBase.GetLanguageAssetData("langUI", tagName, false);
        // Extra tags are appended directly to the first text, with no separator.
        if (tagNameExtra != null)
        {
            foreach (var item in tagNameExtra)
            {
                txt += MyGame.m.resDataBase.GetLanguageAssetData("langUI", item, false);
            }
        }
        buttonLinkTip[activeIndex].textMesh.SetText(txt);

        //先強制更新Canvas ，否則會有時間差導致length算錯
        Canvas.ForceUpdateCanvases();
        if (buttonLinkTip[activeIndex].isDebug)
        {
            Debug.Log($"後: {buttonLinkTip[activeIndex].textMesh.textBounds.size.x}");
        }


        buttonLinkTip[activeIndex].buttonTip.Set(btnKey);

        buttonLinkTip[activeIndex].gameObject.SetActive(true);

        if (btnKeyExtra == BtnKey.None)
        {
            buttonLinkTip[activeIndex].buttonTipExtra.gameObject.SetActive(false);
        }
        else
        {
            buttonLinkTip[activeIndex].buttonTipExtra.gameObject.SetActive(true);
            buttonLinkTip[activeIndex].buttonTipExtra.Set(btnKeyExtra);
        }


        uiCommonAlphaControl.SetAlpha(0f);
        // The index is passed by value because activeIndex is incremented right after, before the
        // coroutine resumes.
        StartCoroutine(ILateUpdateOnce(activeIndex));

        activeIndex++;
    }

    IEnumerator ILateUpdateOnce(int index)
    {
        //等一幀
        yield return new WaitForEndOfFrame();
        uiCommonAlphaControl.PlayShow(0.1f);
        // Inner board sizes are refreshed first, then the tip's fitter, then this bar's fitter, so
        // each outer size uses the updated inner ones.
        foreach (var item in buttonLinkTip[index].boardScaleFromContents)
        {
            item.ForceRefreshSize();
        }
        buttonLinkTip[index].sizeFitter.RefreshSize();
        this.sizeFitter.RefreshSize();
    }
    public void ActiveActionOnlyTextTip(string content)
    {
        textMesh.gameObject.SetActive(true);
        textMesh.SetText(content);
    }

    public override void Start()
    {

    }


    public override void Open()
    {
        foreach (var item in buttonLinkTip)
        {
            item.gameObject.SetActive(false);
        }

        textMesh.gameObject.SetActive(false);

        activeIndex = 0;
        base.Open();
    }
    public override void Close()
    {
        foreach (var item in buttonLinkTip)
        {
            item.gameObject.SetActive(false);
        }

        textMesh.gameObject.SetActive(false);

        activeIndex = 0;
        base.Close();
    }
}
