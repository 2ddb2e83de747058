/*
 * Shows a countdown digit as a sprite and, on Start, hooks the yes and no buttons to the level
 * loader's continue and give-up handlers.
 */
using UnityEngine;
using UnityEngine.UI;

public class UICountdownContinue : UIBase
{
    public Image number;
    public Sprite[] sprites;
    public Button btnYes;
    public Button btnNo;

    public override void Start()
    {
        btnYes.onClick.AddListener(MyGame.m.toolLoadMusicLevel.BtnWantContinue);
        btnNo.onClick.AddListener(MyGame.m.toolLoadMusicLevel.BtnGiveUp);
        base.Start();
    }
    public void SetNumber(int num)
    {
        // num indexes sprites directly, so 3 shows sprites[3].
        number.sprite = sprites[num];
    }
}
