/*
 * Frame background panel: Open shows the menu name tablet, whose text comes from the langUI table,
 * and Close hides the dark background that ActiveDrakBg turns on.
 */
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class UICommonFrameBg : UIBase
{
    [SerializeField]
    TextMeshProUGUI menuNameTabletText;

    [SerializeField]
    GameObject menuNameTabletObj;

    [SerializeField]
    GameObject darkBg;

    public override void Start()
    {

    }

    public void SetTabletText(string tagName)
    {
        menuNameTabletText.text = MyGame.m.resDataBase.GetLanguageAssetData("langUI", tagName, false);
    }

    public void HideTabletText()
    {
        menuNameTabletObj.SetActive(false);
    }

    public override void Open()
    {
        ShowTabletText();
        base.Open();
    }

    public void ShowTabletText()
    {

        menuNameTabletObj.SetActive(true);
    }

    public override void Close()
    {
        // The dark background is hidden only after base.Close, and Open does not turn it back on,
        // so it stays off until ActiveDrakBg is called again.
        base.Close();

        darkBg.SetActive(false);
    }

    public void ActiveDrakBg()
    {
        darkBg.SetActive(true);
    }
}
