/*
 * The title screen, which swaps its logo art by language and its look and music by whether the
 * title is broken. Open runs the language, style and music refreshes in that order. It shows the
 * experience-version label only when MyGame.isExperienceVersion is set. Each refresh reads global
 * state, so calling one again after a language or state change updates just that part. Close only
 * logs and does not call the base close.
 */
using UnityEngine;
using UnityEngine.UI;

public class UITitle : UIBase
{

    [SerializeField]
    private Image tittleFront;
    [SerializeField]
    private Image tittleBG;
    [SerializeField]
    private Sprite spriteFornt_CH;
    [SerializeField]
    private Sprite spriteBg_CH;
    [SerializeField]
    private Sprite spriteFornt_EN;
    [SerializeField]
    private Sprite spriteBg_EN;
    [SerializeField]
    private Sprite spriteFornt_JP;
    [SerializeField]
    private Sprite spriteBg_JP;
    [SerializeField]
    private Material originMat;
    [SerializeField]
    private Material brokenMat;
    [SerializeField]
    private GameObject textExperienceVersion;
    public override void Start()
    {
    }


    public override void Open()
    {
        base.Open();
        LangRefresh();
        StyleRefresh();
        MusicRefresh();
        textExperienceVersion.SetActive(MyGame.isExperienceVersion);
    }

    public void StyleRefresh()
    {
        // Both branches set material and color every time, so leaving the broken state restores
        // the original material and a white tint.
        if (MyGame.m.IsBrokenTittle())
        {
            tittleFront.material = brokenMat;
            tittleFront.color = Color.black;
        }
        else
        {
            tittleFront.material = originMat;
            tittleFront.color = Color.white;
        }
    }

    public void MusicRefresh()
    {
        Debug.Log("MusicRefresh");
        if (MyGame.m.IsBrokenTittle())
        {
            // The track starts only when it is not already playing, so reopening the title does
            // not restart music that is running.
            if (!MyGame.m.musicScenePlayer.CheckTheMusicIsPlaying("TitleBroken"))
            {
                MyGame.m.musicScenePlayer.Play(MyGame.m.resDataBase.GetMusicAssetData("TitleBroken"), true);
            }
        }
        else
        {
            if (!MyGame.m.musicScenePlayer.CheckTheMusicIsPlaying("Title"))
            {
                MyGame.m.musicScenePlayer.Play(MyGame.m.resDataBase.GetMusicAssetData("Title"), true);
            }
        }
    }

    public override void Close()
    {
        Debug.Log("關閉選單");
    }

    public void LangRefresh()
    {
        // Both Chinese variants share the CH sprites, and any language not listed falls back to
        // the EN sprites.
        switch (MyGame.m.language)
        {
            case Language.CH:
            case Language.CH_Simple:
                tittleFront.sprite = spriteFornt_CH;
                // SetNativeSize sizes each image to its sprite's pixel size, and the language's
                // scale then sets the shown size. A sprite 1500 pixels wide appears 495 wide at
                // 0.33, or 1875 at the EN scale of 1.25.
                tittleFront.SetNativeSize();
                tittleFront.transform.localScale = new Vector3(0.33f,0.33f);
                tittleBG.sprite = spriteBg_CH;
                tittleBG.SetNativeSize();
                tittleBG.transform.localScale = new Vector3(0.33f, 0.33f);
                break;
            case Language.JP:
                tittleFront.sprite = spriteFornt_JP;
                tittleFront.SetNativeSize();
                tittleFront.transform.localScale = new Vector3(1.6f, 1.6f);
                tittleBG.sprite = spriteBg_JP;
                tittleBG.SetNativeSize();
                tittleBG.transform.localScale = new Vector3(1.6f, 1.6f);
                break; default:
                tittleFront.sprite = spriteFornt_EN;
                tittleFront.SetNativeSize();
                tittleFront.transform.localScale = new Vector3(1.25f, 1.25f);
                tittleBG.sprite = spriteBg_EN;
                tittleBG.SetNativeSize();
                tittleBG.transform.localScale = new Vector3(1.25f, 1.25f);
                break;
        }
    }
}
