/*
 * Floor button. Init shows the floor number zero-padded to three digits and appends a two-digit
 * form of it to a talk tag. Selected sends that tag to the story event manager.
 */
using DG.Tweening;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// 樓層的按鈕
/// </summary>
public class UILevel : UIBaseButton
{
    public TextMeshProUGUI levelNumber;

    private string baseTalkTagName = "event_phone_level";
    public  void Init(int num)
    {
        if (num >= 100)
        {
            levelNumber.text = "" + num;
        }
        else if (num >= 10)
        {
            levelNumber.text = "0" + num;
        }
        else
        {
            levelNumber.text = "00" + num;
        }

        // Uses > 10, so 7 gives event_phone_level07, 10 gives event_phone_level010, and 12 gives
        // event_phone_level12. Each Init call appends to the tag rather than replacing it.
        if (num > 10)
        {
            baseTalkTagName += num;
        }
        else
        {
            baseTalkTagName += "0" + num;
        }

    }

    public void Selected()
    {
        //主動簡訊發送
        Debug.LogError(baseTalkTagName);
        string[] commands = new string[] { baseTalkTagName };
        MyGame.m.storyEventManager.RefreshCounter(commands);
    }

}
