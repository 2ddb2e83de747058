/*
 * A difficulty-selection page. Start wires the select manager's callbacks: moving between options
 * shows that difficulty's tip title and text, and confirming stores the chosen difficulty, saves
 * the settings and closes the page. Init should run before Open to record whether the page was
 * reached from the story. That flag decides both the preselected option and where confirming
 * leads: either the story counter resumes with nextEventTag, or the game settings reopen.
 */
using UnityEngine;
using TMPro;
using UnityEngine.UI;
public class UISupportPage : UIBase
{
    public TextMeshProUGUI textMeshTiitle;
    public TextMeshProUGUI textMeshContent;

    bool isFromStory;
    public UICommonSelectManager uiCommonSelectManager;
    public override void Start()
    {
        uiCommonSelectManager.RefreshOptionElements(null);
        uiCommonSelectManager.DoOption = () => { EnterOption(); };
        uiCommonSelectManager.OnSwitchOption = () => { SelectOption(); };
        base.Start();
    }

    public void Init(bool isFromStory = false, string nextEventTag = null)
    {
        this.isFromStory = isFromStory;
        this.nextEventTag = nextEventTag;
    }

    public override void Open()
    {
        base.Open();
        uiCommonSelectManager.ShowOption();

        if (isFromStory)
        {
            // Coming from the story always preselects option 1, whatever difficulty is stored.
            uiCommonSelectManager.SetSelectIndexForce(1);
            return;
        }

        // Stored difficultyValue maps to an option index as 0 to 1, 1 to 0, 2 to 2 and 3 to 3. Any
        // other value leaves the manager's current selection.
        switch (MyGame.difficultyValue)
        {
            case 0:
                uiCommonSelectManager.SetSelectIndexForce(1);
                break;
            case 1:
                uiCommonSelectManager.SetSelectIndexForce(0);
                break;
            case 2:
                uiCommonSelectManager.SetSelectIndexForce(2);
                break;

            case 3:
                uiCommonSelectManager.SetSelectIndexForce(3);
                break;
        }
    }

    string nextEventTag;
    void EnterOption()
    {
        // Button tags map to difficultyValue as easy 1, normal 0, hard 2 and nightmare 3. An
        // unmatched tag keeps the current value but still saves and closes.
        switch (uiCommonSelectManager.GetSelectButtonTag())
        {
            case "easy":
                MyGame.difficultyValue = 1;
                break;
            case "normal":
                MyGame.difficultyValue = 0;
                break;
            case "hard":
                MyGame.difficultyValue = 2;
                break;
            case "nightmare":
                MyGame.difficultyValue = 3;
                break;
            default:
                break;
        }
        // Saving comes before the branch, so both exit paths keep the choice.
        MyGame.m.uiGameSetting.Save();
        if (isFromStory)
        {
            Close();
            MyGame.m.storyEventManager.RefreshCounter(new string[] {nextEventTag});
        }
        else
        {
            Close();
            MyGame.m.uiGameSetting.Open();
        }
    }

    /// <summary>
    /// Hides the page first, then runs the base close.
    /// </summary>
    public override void Close()
    {
        Hide();
        base.Close();
    }
    void SelectOption()
    {
        string word = "";
        string tittle = "";
        // Each tag picks a pair of "langUI" keys, one for the tip text and one for its title. Only
        // the title lookup passes the extra true argument.
        switch (uiCommonSelectManager.GetSelectButtonTag())
        {
            case "easy":
                word = "uiSetting_difficultyTipDrama";
                tittle = "uiSetting_difficultyTipDramaTittle";
                break;
            case "normal":
                word = "uiSetting_difficultyTipNormal";
                tittle = "uiSetting_difficultyTipNormalTittle";
                break;
            case "hard":
                word = "uiSetting_difficultyTipHard";
                tittle = "uiSetting_difficultyTipHardTittle";
                break;
            case "nightmare":
                word = "uiSetting_difficultyTipNightmare";
                tittle = "uiSetting_difficultyTipNightmareTittle";
                break;
            default:
                break;
        }
        textMeshContent.text = MyGame.m.resDataBase.GetLanguageAssetData("langUI", word);
        textMeshTiitle.text = MyGame.m.resDataBase.GetLanguageAssetData("langUI", tittle,true);
    }
}
