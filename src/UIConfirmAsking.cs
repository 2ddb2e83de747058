/*
 * Shows a two-choice prompt over another option list. SetQuestion fills the text and key hints of
 * both buttons and locks the given UICommonSelectManager. Update waits for either key, then
 * unlocks and redraws that manager, closes the prompt and runs the matching callback. SetQuestion
 * has to run before Update sees a click, since Update uses the stored manager.
 */
using System;
using UnityEngine;
using TMPro;
using Spine.Unity;

public class UIConfirmAsking : UIBase
{
    private Action OnConfirmLeft;
    private Action OnConfirmRight;
    public ButtonLinkTip buttonLinkTipLeft;
    public ButtonLinkTip buttonLinkTipRight;
    public TextMeshProUGUI content;
    private UICommonSelectManager externalSelectManager;
    private BtnKey btnKeyLeft;
    private BtnKey btnKeyRight;
    public override void Start()
    {
        base.Start();
    }
    public void SetQuestion(
        string content, 
        UICommonSelectManager inputSelectManager, 
        Action actionLeft, 
        BtnKey btnKeyLeft,
        string leftContent, 
        Action actionRight,
        BtnKey btnKeyRight,
        string rightContent
    )
    {
        OnConfirmLeft = actionLeft;
        this.btnKeyLeft = btnKeyLeft;
        this.buttonLinkTipLeft.textMesh.text = leftContent;
        this.buttonLinkTipLeft.buttonTip.Set(btnKeyLeft);
        this.buttonLinkTipLeft.buttonTipExtra.gameObject.SetActive(false);
        
        OnConfirmRight = actionRight;
        this.btnKeyRight = btnKeyRight;
        this.buttonLinkTipRight.textMesh.text = rightContent;
        this.buttonLinkTipRight.buttonTip.Set(btnKeyRight);
        this.buttonLinkTipRight.buttonTipExtra.gameObject.SetActive(false);
        
        this.content.text = content;
        externalSelectManager = inputSelectManager;
        // Locking unselects the manager's elements and stops its input while the prompt is open.
        externalSelectManager.Lock(true);
        // Sizes are refreshed after the new text is set, so each button board is measured against
        // that text.
        foreach (var i in buttonLinkTipLeft.boardScaleFromContents)
        {
            i.ForceRefreshSize();
        }  
        foreach (var i in buttonLinkTipRight.boardScaleFromContents)
        {
            i.ForceRefreshSize();
        }
        buttonLinkTipLeft.sizeFitter.RefreshSize();
        buttonLinkTipRight.sizeFitter.RefreshSize();
    }
    void Update()
    {
        if (MyControll.m.ClickButton(btnKeyLeft) || MyControll.m.ClickButton(btnKeyRight) )
        {
            externalSelectManager.Lock(false);
            // Forcing the current index redraws the highlight that Lock(true) cleared, without
            // moving it.
            externalSelectManager.SetSelectIndexForce(externalSelectManager.GetSelectIndex());
            // The prompt closes before the callbacks run, so a callback can open a new prompt.
            // Both callbacks are cleared before they run, so a prompt never fires twice.
            Close();
            // The keys are read again so each callback runs only for its own key; if both report a
            // click, left runs first, then right.
            bool clickLeft = MyControll.m.ClickButton(btnKeyLeft);
            bool clickRight = MyControll.m.ClickButton(btnKeyRight);
            Action confirmLeft = OnConfirmLeft;
            Action confirmRight = OnConfirmRight;
            OnConfirmLeft = null;
            OnConfirmRight = null;
            if (clickLeft && confirmLeft != null)
            {
                confirmLeft();
            }
            if (clickRight && confirmRight != null)
            {
                confirmRight();
            }
        }
    }
    public override void Open()
    {
        base.Open();
    }
    public override void Close()
    {
        base.Close();
    }
}
