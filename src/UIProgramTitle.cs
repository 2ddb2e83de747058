/*
 * Runs an animated credits title. Set looks up localized texts for the program name, creator,
 * special thanks and difficulty, and converts the music and art names through GameKeyWord. It also
 * sizes the creator block by its line count and blanks every text. Performance blanks the texts
 * again and starts the Performe coroutine, which fires the animator's t_On trigger and then
 * reveals the texts in three timed groups. Set has to run before Performance, because the
 * coroutine shows whatever strings Set last stored.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Febucci.UI;

public class UIProgramTitle : UIBase
{
    public TextAnimatorPlayer programNameTextAnim;
    public TextAnimatorPlayer creatorNameTextAnim;
    public TextAnimatorPlayer artNameTextAnim;
    public TextAnimatorPlayer soundNameTextAnim;
    public TextAnimatorPlayer spThanksTextAnim;
    public TextAnimatorPlayer difficultyTextAnim;

    private string textMeshProgramName;
    private string textMeshCreator;
    private string textMeshMusic;
    private string textMeshDraw;
    private string textMeshSpThanks;
    private string textMeshDifficulty;


    public Animator animator;

    public RectTransform creatorAxis;
    public RectTransform creatorTitle;
    public RectTransform rectSpThanks;
    // Start is called before the first frame update
    public override void Start()
    {
        base.Start();
    }

    public void Set(string programName, string creatorName, string musicName, string drawName, string spThanks = "")
    {
        textMeshProgramName = MyGame.m.resDataBase.GetLanguageAssetData("langOther", programName, false);
        textMeshCreator = MyGame.m.resDataBase.GetLanguageAssetData("langOther", creatorName, false);

        // Split always returns at least one part. A two-line creator text makes the title box 84.2
        // tall and moves the thanks block to y -109.
        int lines = textMeshCreator.Split('\n').Length; // 计算换行数量

        if (lines < 1)
            lines = 1;


        creatorTitle.anchoredPosition = new Vector2(creatorTitle.anchoredPosition.x, -25);
        creatorTitle.sizeDelta = new Vector2(creatorTitle.sizeDelta.x, 42.1f * lines);

        rectSpThanks.anchoredPosition = new Vector2(rectSpThanks.anchoredPosition.x, -42f*lines-25);

        textMeshDifficulty = "(" + MyGame.m.uiGameSetting.GetCurrentDifficultString() + ")";
        textMeshSpThanks = MyGame.m.resDataBase.GetLanguageAssetData("langOther", spThanks, false);

        // A localized value of "none" means no thanks line is shown.
        if(textMeshSpThanks == "none")
        {
            textMeshSpThanks = "";
        }

        // Null names become empty strings before conversion.
        textMeshMusic = GameKeyWord.KeyTagCoverted(musicName ?? "", false);
        textMeshDraw = GameKeyWord.KeyTagCoverted(drawName ?? "", false);

        // All six texts are cleared so nothing shows until Performe reveals them.
        programNameTextAnim.ShowText("");
        creatorNameTextAnim.ShowText("");
        artNameTextAnim.ShowText("");
        soundNameTextAnim.ShowText("");

        spThanksTextAnim.ShowText("");

        difficultyTextAnim.ShowText("");
    }

    IEnumerator Performe()
    {
        // Normal timing is 0.75 s before each of the first two groups, 2.5 s before the art and
        // music names, and 0.03 s per character. When boss fast skip is on, these shrink to 0.25
        // s, 0.833 s and 0.01 s.
        float waitT1 = 0.75f;
        float waitT2 = 2.5f;
        float waitTG = 0.01f * 3f;


        if (MyGame.m.isCanFastSkipInBossBattle)
        {
            waitT1 = 0.25f;
            waitT2 = 0.833f;
            waitTG = 0.01f;
        }

        // The per-character delay is set on all six players before any text is shown.
        programNameTextAnim.EvtadexSetWaitForNormalChars(waitTG);
        creatorNameTextAnim.EvtadexSetWaitForNormalChars(waitTG);
        artNameTextAnim.EvtadexSetWaitForNormalChars(waitTG);
        soundNameTextAnim.EvtadexSetWaitForNormalChars(waitTG);

        difficultyTextAnim.EvtadexSetWaitForNormalChars(waitTG);

        spThanksTextAnim.EvtadexSetWaitForNormalChars(waitTG);

        animator.SetTrigger("t_On");
        yield return new WaitForSeconds(waitT1);

        // Texts appear in this order: program and creator, then thanks and difficulty, then art
        // and music.
        programNameTextAnim.ShowText(textMeshProgramName);
        creatorNameTextAnim.ShowText(textMeshCreator);

        yield return new WaitForSeconds(waitT1);

        spThanksTextAnim.ShowText(textMeshSpThanks);
        difficultyTextAnim.ShowText(textMeshDifficulty);

        yield return new WaitForSeconds(waitT2);

        artNameTextAnim.ShowText(textMeshDraw);
        soundNameTextAnim.ShowText(textMeshMusic);
    }

    public override void Open()
    {
        base.Open();      
    }

    public void Performance()
    {
        // Clears the texts again so each run starts blank before the coroutine reveals them.
        programNameTextAnim.ShowText("");
        creatorNameTextAnim.ShowText("");
        artNameTextAnim.ShowText("");
        soundNameTextAnim.ShowText("");
        difficultyTextAnim.ShowText("");

        spThanksTextAnim.ShowText("");

        StartCoroutine(Performe());
    }

    public override void Close()
    {
        Hide();
        base.Close();
    }

    /// <summary>
    /// Sets the animator's playback speed; the default 1 is normal speed.
    /// </summary>
    public void SetAnimSpeed(float speed = 1)
    {
        animator.speed = speed;
    }


}
