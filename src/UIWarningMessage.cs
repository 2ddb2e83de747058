/*
 * Shows a warning popup that plays t_action with either text queued by SetText or a localized
 * default, plus a warning sound. It ignores repeat opens for 1.25 seconds.
 */
using TMPro;
using UnityEngine;

public class UIWarningMessage : UIBase
{
    public Animator animator;
    private bool isAnimtePlaying;
    float time = 1.25f;
    private float count = 0;
    [SerializeField] TextMeshProUGUI warningContent;
    string currentText = string.Empty;
    private void Update()
    {
        if (isAnimtePlaying)
        {
            count += Time.deltaTime;
            if (count > time)
            {
                isAnimtePlaying = false;
            }
        }

    }

    public void SetText(string text)
    {
        currentText = text;
    }

    public override void Open()
    {
        // During the 1.25 s window, the text, trigger and sound are skipped but base.Open still
        // runs. A queued text is used only once.
        if (isAnimtePlaying == false)
        {
            if (currentText != string.Empty)
            {
                warningContent.text = currentText;
                currentText = string.Empty;
            }
            else
            {
                warningContent.text = MyGame.m.resDataBase.GetLanguageAssetData("langUI", "uiWarningCantDoOption",true);
            }
            animator.SetTrigger("t_action");
            isAnimtePlaying = true;
            count = 0;
            SoundManager.m.Play("ui_limitWarning", true);
        }

        base.Open();
    }

    public override void Close()
    {
        //成功關閉畫面
        Hide();
        base.Close();
    }

}
