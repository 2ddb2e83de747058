/*
 * Drives full-screen transition effects through Animator triggers. The effects are a static
 * curtain, a second cover curtain, a flashing background layer, an in-scene flash material,
 * letterbox bars for movie mode, and a CG image that can drift. Each effect passes its color
 * through CheckToDoAdjustWhite, writes color and alpha onto an Image or CanvasGroup, sets the
 * Animator speed, then fires a trigger such as t_On, t_Off or t_flash. darkCurtain and
 * CoverGameScene keep their last state and color to reject repeats, while the background effects
 * restart by toggling bgAnim's GameObject. Start caches the Image and material and hides the
 * background, backwind effect and CG image.
 */
using System.Collections;
using System.Collections.Generic;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class UITransferBG : UIBase
{
    [Header("閃爍用、變換表演用")]
    [SerializeField] private Animator bgAnim;
    private Image bgImage;
    [SerializeField] private CanvasGroup bgCurtainCanvasGroup;

    [SerializeField] private Animator backwindEffectAnim;

    [Header("黑幕(靜態)")]
    [SerializeField] private Animator darkCurtainAnim;
    [SerializeField] private Image darkCurtainImage;
    [SerializeField] private CanvasGroup darkCurtainCanvasGroup;
    [Header("不覆蓋任何UI的黑幕")]
    [SerializeField] private Animator coverGameSceneAnim;
    [SerializeField] private Image coverGameSceneImage;
    [SerializeField] private CanvasGroup coverGameSceneCanvasGroup;

    [SerializeField] private Animator inSceneBgAnim;
    private Material inSceneBgMat;

    [Header("電影模式")]
    [SerializeField] private Animator topAndDownMovieBlackAnim;
    private bool isMovieMode;

    [SerializeField,Header("自動存檔的首次說明")] private GameObject firstNoteGameAutoSave;
    [SerializeField,Header("不覆蓋任何UI的黑幕")] private Image cgImage;

    /// <summary>
    /// Holds the color stored by the last accepted darkCurtain call, after the white adjustment.
    /// Together with isDarkCurtainActive it decides whether a new call is a repeat.
    /// </summary>
    private Color preDarkCurtainColor = Color.black;
    private Color preCoverGameSceneColor = Color.black;

    /// <summary>
    /// Holds the CG drift velocity in anchored units per second, set by MoveCGMode and cleared by
    /// SwitchCGMode.
    /// </summary>
    private Vector2 speedDir;
    private float durationCgCanMove;
    private bool isDarkCurtainActive = false;
    private bool isCoverGameSceneActive = false;

    public override void Start()
    {
        bgImage = bgAnim.gameObject.GetComponent<Image>();
        inSceneBgMat = inSceneBgAnim.gameObject.GetComponent<MeshRenderer>().material;
        backwindEffectAnim.gameObject.SetActive(false);

        bgAnim.gameObject.SetActive(false);

        cgImage.enabled = false;
        FirstNoteGameAutoSave(false);


        base.Start();

        Show();
    }

    private void Update()
    {
        if(durationCgCanMove > 0)
        {
            durationCgCanMove -= Time.deltaTime;
            // Moves by speedDir times frame time, so speedDir (20, 0) moves 20 units right per
            // second. The time is checked before the step, so the last step can run up to one
            // frame past the duration.
            cgImage.rectTransform.anchoredPosition = cgImage.rectTransform.anchoredPosition + (speedDir * Time.deltaTime);
        }
    }

    public void FirstNoteGameAutoSave(bool b)
    {
        firstNoteGameAutoSave.SetActive(b);
    }

    public void darkCurtain(bool isOn, Color color, float speed = 1f, bool isForce = false)
    {
        // Unless isForce is set, a call that matches the current on/off state and the stored color
        // only logs an error and changes nothing. isForce re-triggers the animation anyway.
        if (!isForce && (isDarkCurtainActive == isOn) && (preDarkCurtainColor == color))
        {
            Debug.LogError("黑幕已經關閉或是開啟了，不需要重複再執行");
            return; 
        }
        color = CheckToDoAdjustWhite(color);
        isDarkCurtainActive = isOn;
        preDarkCurtainColor = color;
        darkCurtainAnim.speed = speed;
        darkCurtainImage.color = new Color(color.r, color.g, color.b);//不帶入A值是因為交給其他Component處理
        darkCurtainCanvasGroup.alpha = color.a;
        SetDarkCurtainMainAlpha(color.a);

        if (isOn)
        {
            darkCurtainAnim.SetTrigger("t_On");
        }
        else
        {
            darkCurtainAnim.SetTrigger("t_Off");
        }
    }

    /// <summary>
    /// Reports black only when the curtain CanvasGroup alpha is exactly 1. It reads the alpha, not
    /// the image color.
    /// </summary>
    public bool CheckDarkCurtainIsBlack()
    {
        if (darkCurtainCanvasGroup.alpha == 1)
        {
            return true;
        }
        return false;
    }

    public void CoverGameScene(bool isOn,Color color,float speed = 1f)
    {
        // Uses the same repeat check as darkCurtain but has no force option. Here the full color,
        // alpha included, goes onto the Image as well as the CanvasGroup.
        if ((isCoverGameSceneActive == isOn) && preCoverGameSceneColor == color)
        {
            Debug.LogError("黑幕已經關閉或是開啟了，不需要重複再執行");
            return;
        }
        color = CheckToDoAdjustWhite(color);
        preCoverGameSceneColor = color;
        isCoverGameSceneActive = isOn;
        coverGameSceneImage.color = color;
        coverGameSceneAnim.speed = speed;
        coverGameSceneCanvasGroup.alpha = color.a;
        if (isOn)
        {
            coverGameSceneAnim.SetTrigger("t_On");
        }
        else
        {
            coverGameSceneAnim.SetTrigger("t_Off");
        }
    }

    public void CoverAll(Color color, float speed, bool isOn)
    {
        color = CheckToDoAdjustWhite(color);
        // Deactivating and reactivating the object restarts its Animator from the default state,
        // so the new trigger does not begin from wherever the last effect stopped.
        bgAnim.gameObject.SetActive(false);
        SetBgMainAlpha(color.a);
        bgAnim.gameObject.SetActive(true);
        bgImage.color = color;
        bgAnim.speed = speed;
        if (isOn)
        {
            bgAnim.SetTrigger("t_On");
        }
        else
        {
            bgAnim.SetTrigger("t_Off");
        }
    }

    public void Flash(Color color,float time, bool noTween = false)
    {
        color = CheckToDoAdjustWhite(color);
        bgAnim.gameObject.SetActive(false);
        SetBgMainAlpha(color.a);
        bgAnim.gameObject.SetActive(true);
        bgImage.color = color;
        // Speed is the reciprocal of time, so with time 0.5 a one-second clip plays in half a
        // second.
        bgAnim.speed = 1f / time;
        if(!noTween)
        {
            bgAnim.SetTrigger("t_flash");
        }
        else
        {
            bgAnim.SetTrigger("t_flashNoTween");
        }


    }
    /// <summary>
    /// Only exact pure white is dimmed, to 0.65 grey with the caller's alpha kept, and only in the
    /// low-white setting. Near-white colors pass through unchanged.
    /// </summary>
    private Color CheckToDoAdjustWhite(Color color)
    {
        if(MyGame.m.supportSettingLowWhiteMode && color == Color.white)
        {
            color = new Color(0.65f, 0.65f, 0.65f,color.a);
        }
        return color;
    }

    private void SetDarkCurtainMainAlpha(float a)
    {
        darkCurtainCanvasGroup.alpha = a;
    }

    private void SetBgMainAlpha(float a)
    {
        bgCurtainCanvasGroup.alpha = a;
    }

    /// <summary>
    /// Puts both main CanvasGroups back to full opacity, since each effect leaves them at the alpha
    /// its last color carried.
    /// </summary>
    public void ResetAllMainAlpha()
    {
        bgCurtainCanvasGroup.alpha = 1;
        darkCurtainCanvasGroup.alpha = 1;
    }

    public void MovieMode()
    {
        // Each call flips the letterbox state, so two calls return to the starting state.
        isMovieMode = !isMovieMode;
        if (isMovieMode)
        {
            topAndDownMovieBlackAnim.SetTrigger("t_On");
        }
        else
        {
            topAndDownMovieBlackAnim.SetTrigger("t_Off");
        }
    }

    public bool CheckMovieMode()
    {
        return isMovieMode;
    }

    public void MovieDisplaySwitch(bool b)
    {
        if (b)
        {
            topAndDownMovieBlackAnim.SetTrigger("t_Show");
        }
        else
        {
            topAndDownMovieBlackAnim.SetTrigger("t_Hide");
        }
    }

    public void FlashLoop(Color color,float time)
    {
        color = CheckToDoAdjustWhite(color);
        bgAnim.gameObject.SetActive(false);
        SetBgMainAlpha(color.a);
        bgAnim.gameObject.SetActive(true);
        bgImage.color = color;
        bgAnim.speed = 1 / time;
        bgAnim.SetTrigger("t_flashLoop");
    }

    /// <summary>
    /// Tints the mesh material rather than a UI Image. Unlike Flash, it activates the object
    /// without deactivating it first.
    /// </summary>
    public void InSceneFlash(Color color, float time, bool noTween = false)
    {
        color = CheckToDoAdjustWhite(color);
        inSceneBgAnim.gameObject.SetActive(true);
        inSceneBgMat.color = color;
        inSceneBgAnim.speed = 1 / time;
        inSceneBgAnim.SetTrigger("t_flash");
    }

    public void Backwind(float time)
    {
        backwindEffectAnim.gameObject.SetActive(true);
        StartCoroutine(BackwindCoroutine(time));
    }

    /// <summary>
    /// Sequence after Backwind(time): the effect shows for time seconds, then a white Flash with
    /// time 1 starts. After another 0.5 s the backwind object hides, and 0.5 s later the background
    /// layer is deactivated. So Backwind(2) finishes 3 s after the call.
    /// </summary>
    IEnumerator BackwindCoroutine(float time)
    {
        yield return new WaitForSeconds(time);
        Flash(Color.white, 1,false);
        yield return new WaitForSeconds(0.5f);
        backwindEffectAnim.gameObject.SetActive(false);
        yield return new WaitForSeconds(0.5f);
        bgAnim.gameObject.SetActive(false);
    }

    /// <summary>
    /// Every switch also stops any drift and puts the image back at anchored position zero. A null
    /// tag clears the sprite.
    /// </summary>
    public void SwitchCGMode(bool b, string tagName = null)
    {
        cgImage.enabled = b;
        if(tagName != null)
        {
            cgImage.sprite = MyGame.m.resDataBase.GetSprite("SpriteMainTittle", tagName);
        }
        else
        {
            cgImage.sprite = null;
        }
        durationCgCanMove = 0;
        speedDir = Vector2.zero;
        cgImage.rectTransform.anchoredPosition = Vector2.zero;
    }

    /// <summary>
    /// Call this after SwitchCGMode, because SwitchCGMode resets movement. For example, firstPos
    /// (0,0), speedDir (-10,0) and duration 3 drift the image about 30 units left.
    /// </summary>
    public void MoveCGMode(Vector2 firstPos,Vector2 speedDir,float duration)
    {
        cgImage.rectTransform.anchoredPosition = firstPos;
        this.speedDir = speedDir;
        durationCgCanMove = duration;
    }
}
