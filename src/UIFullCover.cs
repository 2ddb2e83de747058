/*
 * Drives the full-screen loading cover. On first load it fades a sequence of logo canvas groups in
 * and out, then starts the main loading page, where a generated log of fake file paths scrolls up
 * line by line while loading music plays. Callers push progress through SetTargetPersent or
 * SeForcetLoadIndex. The ILoadingOperate coroutine moves loadIndex toward the matching line, and
 * Update turns loadIndex into the percent text, bar width and stage caption. When the log reaches
 * its end, the cover fades out and two flags are set. TriggerEnd, IRestartMainLoadding and
 * CanExitLoadingPage wait on those flags. SceneStart reuses the same coroutine with shorter text
 * for scene, battle and desktop transitions.
 */
using System.Collections;
using System.Collections.Generic;
using System.IO;
using TMPro;
using UnityEngine;
using UnityEngine.AddressableAssets;
using UnityEngine.ResourceManagement.AsyncOperations;
using UnityEngine.UI;

public class UIFullCover : UIBase
{
    /// <summary>
    /// Fade-out rate per second for a logo; fade-in always uses raw deltaTime, so it takes one
    /// second.
    /// </summary>
    private float loadingLogoAlphaSpeed = 1f;
    /// <summary>
    /// Seconds a logo stays at full alpha before fading out.
    /// </summary>
    private float stayTime = 5;

    [Header("讀取時背景音樂")]
    [SerializeField]
    private AssetReference loadingMusicDataReference;
    /// <summary>
    /// NextLogo polls IsDone on this handle and does not start the main loading until the music
    /// asset has loaded.
    /// </summary>
    private AsyncOperationHandle<MusicAssetData> loadingMusicDataHandler;
    [HideInInspector]
    public MusicAssetData loadingMusicData;

    private MusicPlayer loadingMusicPlayer;

    public TextMeshProUGUI textLog;
    public TextMeshProUGUI textLogArt;
    public TextMeshProUGUI textDebugState;
    public TextMeshProUGUI textPlayerViewState;
    public GameObject bgObject;
    public UIEffectError[] uiEffectErrors;

    /// <summary>
    /// One of these extensions is picked at random and appended to each generated log line.
    /// </summary>
    string[] pickedPoolObject = new string[]{
        ".exe",
        ".zip",
        ".package",
        ".txt",
        ".xml",
        ".cs",
        ".ini",
        ".ogg",
        ".wav",
        ".png",
        ".jpg"
    };

    [SerializeField]
    private CanvasGroup[] canvasGroups;
    private CanvasGroup currentLogoCanvasGroup;
    [SerializeField]
    private CanvasGroup loadingCanvasGroup;
    private int logoIndex;
    private float loadingCanvasTargetAlpha;
    private bool hasShow;
    bool isToShow;
    float stayCount;
    /// <summary>
    /// Set together with isPlayerViewLoaddingDone at the end of ILoadingOperate; Init clears this
    /// one, and ILoadingOperate clears the other when it begins.
    /// </summary>
    private bool isCanExitLoaddingPage;
    private bool isPlayerViewLoaddingDone;
    private string stateDebugContentTittle;
    private string stateDebugContentNum;

    const string pathScript = @"Assets\Script\";
    /// <summary>
    /// Update shows the last entry whose threshold 0.2×i is below the current percent; e.g. at 0.5,
    /// entries 0, 1 and 2 pass (0, 0.2, 0.4), so the third is shown. At exactly 0 no entry passes
    /// and the previous text stays.
    /// </summary>
    string[] playerViewState = new string[]{
        "Building connection...",
        "Getting information about the target world...",
        "Praying for little luck when necessary...",
        "Passing the gate...",
        "Activating the game"
    };
    string[] playerViewStateForScene = new string[]{
        "Buildding connection...",
        "Getting information about the target world...",
        "Passing the gate...",
        "Enter the zone"
    };
    string[] playerViewStateForBattle = new string[]{
        "Switch to combat mode...",
        "Connecting target program...",
        "Converting logic dimension...",
        "Conversion complete"
    };
    string[] playerViewStateForDesktop = new string[]{
        "Uninstalling data...",
        "Free temporary memory...",
        "Exit program"
    };
    string[] currentPlayerViewState;
    [SerializeField]
    private TextAsset textAsset;
    [SerializeField]
    private TextAsset textAssetIngame;
    public RectTransform axisLog;
    float baseHeight = -887;
    const float heightCut = 40.2f;

    int lineSum;
    int targetLine;
    public TextMeshProUGUI processPlayerView;
    public Image bar;
    float targetPercent;
    float playerViewPercent;

    int loadIndex;
    int loadIndexCombo;
    int loadIndexSpeed;

    /// <summary>
    /// Caps the per-frame line step: 10 for the main and desktop logs, 3 for scene and battle.
    /// </summary>
    int loadIndexSpeedMax = 10;
    const int loadIndexSpeedMax_main = 10;
    const int loadIndexSpeedMax_normal = 3;
    string tempDataLogReleaseContent;
    string tempDataLogContent;
    int tempDataLogContentLineSum;
    string tempNormalContent;
    bool hasStartMainLoadding;
    public override void Start()
    {
        Init();
        LoadTextAsset();
        LoadLoadingMusicAsset();
        logoIndex = 0;
        // Without the logo sequence, every flag is set to done at once, so CanExitLoadingPage
        // reports true immediately and NextLogo can never start the main loading.
        if (ResDataBase.isFirstLoad)
        {
            StartLogo(logoIndex);
        }
        else
        {
            isToShow = false;
            foreach (CanvasGroup cg in canvasGroups)
            {
                cg.alpha = 0;
            }
            hasStartMainLoadding = isCanExitLoaddingPage = isPlayerViewLoaddingDone = true;
            ClearTextContent();
            processPlayerView.text = "";
        }

    }
    private void Init()
    {

        ClearTextContent();
        foreach (CanvasGroup cg in canvasGroups)
        {
            cg.gameObject.SetActive(false);
        }
        foreach (UIEffectError uIEffectError in uiEffectErrors)
        {
            uIEffectError.gameObject.SetActive(false);
        }
        isCanExitLoaddingPage = false;
        loadingCanvasTargetAlpha = 0;
        loadingCanvasGroup.alpha = loadingCanvasTargetAlpha;
        axisLog.anchoredPosition = new Vector2(0, baseHeight);
        targetLine = 0;
        loadIndex = 0;
        loadIndexCombo = 0;
        loadIndexSpeed = 1;
        // Falls back to a scene search when the game singleton is not set yet.
        loadingMusicPlayer = MyGame.m == null ? FindObjectOfType<MusicPlayer>() : MyGame.m.musicScenePlayer;
    }
    // Update is called once per frame
    void Update()
    {
        targetLine = (int)(lineSum * targetPercent);

        if (lineSum > 0)
        {
            // The displayed progress follows the scrolled line, not the target, so it lags behind
            // SetTargetPersent.
            playerViewPercent = Mathf.Clamp((float)loadIndex / lineSum, 0, 1);
            processPlayerView.text = AngleTool.GetFloatString(playerViewPercent * 100f);
            bar.rectTransform.localScale = new Vector3(playerViewPercent, 1, 1);
        }
        if (currentPlayerViewState != null)
        {
            for (int i = 0; i < currentPlayerViewState.Length; i++)
            {
                if (playerViewPercent > 0.2f * i)
                {
                    textPlayerViewState.text = currentPlayerViewState[i];
                }
            }
        }
        // velocity is kept across frames for SmoothDamp; alpha is snapped to 0 or 1 near the ends
        // so the threshold checks elsewhere are reached.
        loadingCanvasGroup.alpha = Mathf.SmoothDamp(loadingCanvasGroup.alpha, loadingCanvasTargetAlpha, ref velocity, 0.3f);
        if (loadingCanvasGroup.alpha < 0.01f)
        {
            loadingCanvasGroup.alpha = 0;
        }
        else
        if (loadingCanvasGroup.alpha >= 0.99f)
        {
            loadingCanvasGroup.alpha = 1;
        }
        LogoUpdate();
        DebugStateRefresh();
    }

    private void LogoUpdate()
    {
        if (currentLogoCanvasGroup == null)
        {
            return;
        }
        if (isToShow)
        {
            currentLogoCanvasGroup.alpha += Time.deltaTime;
            // Any key pressed after the logo is half visible skips straight to the next one.
            if (currentLogoCanvasGroup.alpha > 0.5f && Input.anyKeyDown)
            {
                NextLogo();
            }
            if (currentLogoCanvasGroup.alpha >= 1)
            {
                // stayCount is set only on the first frame at full alpha, so the hold lasts
                // stayTime seconds once.
                if (!hasShow)
                {
                    stayCount = stayTime;
                    hasShow = true;
                }
                if (stayCount > 0)
                {
                    stayCount -= Time.deltaTime;
                }
                else
                {
                    isToShow = false;
                }
            }
        }
        else
        {
            currentLogoCanvasGroup.alpha -= Time.deltaTime * loadingLogoAlphaSpeed;
            if (currentLogoCanvasGroup.alpha <= 0)
            {
                NextLogo();
            }
        }
    }
    private void NextLogo()
    {
        currentLogoCanvasGroup.alpha = 0;
        currentLogoCanvasGroup.gameObject.SetActive(false);
        logoIndex += 1;
        // After the last logo, this branch runs each frame because the faded group stays at alpha
        // 0. It retries until the music handle is done, then starts the main loading exactly once.
        if (logoIndex >= canvasGroups.Length)
        {
            if (hasStartMainLoadding)
            {
                return;
            }

            if (!loadingMusicDataHandler.IsDone)
            {
                return;
            }
            hasStartMainLoadding = true;
            StartMainLoadding();
        }
        else
        {
            StartLogo(logoIndex);
        }
    }
    private void StartLogo(int index)
    {
        currentLogoCanvasGroup = canvasGroups[index];
        currentLogoCanvasGroup.gameObject.SetActive(true);
        currentLogoCanvasGroup.alpha = 0.0f;
        isToShow = true;
        hasShow = false;
        stayCount = 0;
    }

    /// <summary>
    /// Each frame that loadIndex is at or below targetLine, the step grows by one up to
    /// loadIndexSpeedMax; e.g. with a cap of 3 it advances 2, 3, 3, …, so it can overshoot the
    /// target by up to one step. Once ahead, the step resets to 1 and it rechecks every half second
    /// until the target moves on.
    /// </summary>
    IEnumerator ILoadingOperate()
    {
        foreach (UIEffectError uIEffectError in uiEffectErrors)
        {
            uIEffectError.gameObject.SetActive(true);
        }
        isPlayerViewLoaddingDone = false;
        while (true)
        {
            if (loadIndex >= lineSum)
            {
                // Final position once every line has been passed.
                axisLog.anchoredPosition = new Vector2(0, baseHeight + heightCut * lineSum);
                break;
            }

            if (loadIndex > targetLine)
            {
                loadIndexSpeed = 1;
                loadIndexCombo = 0;
                yield return new WaitForSeconds(0.5f);
            }
            else
            {
                axisLog.anchoredPosition = new Vector2(0, baseHeight + heightCut * loadIndex);
                yield return new WaitForEndOfFrame();
                loadIndexCombo += 1;
                if (loadIndexCombo > 0)
                {
                    loadIndexSpeed += 1;
                }
                loadIndexSpeed = Mathf.Clamp(loadIndexSpeed, 1, loadIndexSpeedMax);
                loadIndex = loadIndex + loadIndexSpeed;
                loadIndex = Mathf.Clamp(loadIndex, 0, lineSum);
            }
        }
        Debug.Log(">>>>>>>>>>>>>>>>>>>>::" + lineSum + "::" + loadIndex);
        // The cover is faded out and the music stopped. The done flags are set only after alpha
        // falls to 0.1, so callers never exit while the page is still clearly visible.
        loadingCanvasTargetAlpha = 0;
        foreach (UIEffectError uIEffectError in uiEffectErrors)
        {
            uIEffectError.gameObject.SetActive(false);
        }
        loadingMusicPlayer.Stop();
        while (true)
        {
            if (loadingCanvasGroup.alpha <= 0.1f)
            {
                break;
            }
            yield return MyHash.waitMiniSce;
        }
        isCanExitLoaddingPage = true;
        isPlayerViewLoaddingDone = true;
    }

    float velocity = 0;

    /// <summary>
    /// Same effect as SetTargetPersent; the value is a fraction from 0 to 1 of the log's lines.
    /// </summary>
    public void SeForcetLoadIndex(float percent)
    {
        targetPercent = percent;
    }

    public bool CheckPlayerViewIsDone()
    {
        return isPlayerViewLoaddingDone;
    }

    public void SetTargetPersent(float v)
    {
        targetPercent = v;
    }


    private void DebugStateRefresh()
    {
        textDebugState.text = stateDebugContentTittle + stateDebugContentNum;
    }

    public void SetDebugStateValue(string num)
    {
        stateDebugContentNum = num;
    }

    public void SetDebugStateString(string tittle)
    {
        stateDebugContentTittle = tittle;
    }

    public void TriggerEnd()
    {
        StartCoroutine(ITriggerEnd());
    }
    /// <summary>
    /// Waits for the exit flag, then one more second, before opening the title and closing the
    /// cover.
    /// </summary>
    private IEnumerator ITriggerEnd()
    {
        while (true)
        {
            if (isCanExitLoaddingPage)
            {
                break;
            }
            yield return MyHash.waitMiniSce;
        }
        yield return new WaitForSeconds(1);
        MyGame.m.uiTitle.Open();
        MyGame.m.uiListTabsManager.Init();
        Close();
        ClearTextContent();
        currentPlayerViewState = null;
    }

    void StartMainLoadding()
    {
        // Takes the text and line count that LoadTextAsset prepared; a main-loading start before
        // those exist would show an empty log.
        loadingMusicPlayer.Play(loadingMusicData, true);
        bgObject.SetActive(true);
        textLog.text = tempDataLogContent;
        textLogArt.text = tempDataLogContent;
        lineSum = tempDataLogContentLineSum;
        loadIndexSpeedMax = loadIndexSpeedMax_main;
        loadingCanvasTargetAlpha = 1;
        currentPlayerViewState = playerViewState;
        StartCoroutine(ILoadingOperate());
    }

    public void RestartMainLoadding()
    {
        // Init resets positions and counters so the log replays from its first line.
        Init();
        StartMainLoadding();
        StartCoroutine(IRestartMainLoadding());

    }

    IEnumerator IRestartMainLoadding()
    {
        MyGame.m.gamePhaseManeger.EnterGameFromDesktop();
        //現檢查單純透過物件是否終止使用，但可能會因為Bug造成無法關閉
        while (!MyGame.m.uiFullCover.CheckPlayerViewIsDone())
        {
            yield return new WaitForFixedUpdate();
        }
        MyGame.m.uiListTabsManager.BackToMainMemu(true);
        ClearTextContent();
        currentPlayerViewState = null;
        Close();
    }
    public void ClearTextContent()
    {
        textDebugState.text = "";
        textPlayerViewState.text = "";
    }

    /// <summary>
    /// The black background is shown only when noBlackBg is true. Line counts here come from Split,
    /// which counts the empty piece after the trailing newline, so "a\nb\n" gives 3.
    /// </summary>
    public void SceneStart(LoadPageType loadPageType, bool noBlackBg = false)
    {
        Init();
        bgObject.SetActive(noBlackBg);
        gameObject.SetActive(true);
        loadingCanvasTargetAlpha = 1;
        switch (loadPageType)
        {
            case LoadPageType.Scene:
            case LoadPageType.Battle:
                loadIndexSpeedMax = loadIndexSpeedMax_normal;
                textLog.text = tempNormalContent;
                textLogArt.text = tempNormalContent;
                lineSum = tempNormalContent.Split('\n').Length;
                currentPlayerViewState = playerViewStateForScene;
                break;
            case LoadPageType.VirtualDesktop:
                MyGame.m.musicScenePlayer.Play(MyGame.m.resDataBase.GetMusicAssetData("SceneComputerUnload"), true);
                loadIndexSpeedMax = loadIndexSpeedMax_main;
                textLog.text = tempDataLogReleaseContent;
                textLogArt.text = tempDataLogReleaseContent;
                lineSum = tempDataLogReleaseContent.Split('\n').Length;
                currentPlayerViewState = playerViewStateForDesktop;
                break;
        }
        StartCoroutine(ILoadingOperate());
    }

    public bool CanExitLoadingPage()
    {
        return isCanExitLoaddingPage && isPlayerViewLoaddingDone;
    }

    public void SceneEnd()
    {
        currentPlayerViewState = null;
        Close();
    }

    /// <summary>
    /// Builds all log texts once. Each line of the first asset gets a random path prefix and
    /// extension and becomes a "Loading …" line for the main log and a matching "Release …" line
    /// for the desktop log. Each line of the second asset is cut by AngleTool.CutStr at 90, and
    /// each piece is written on its own line after a ":" prefix.
    /// </summary>
    void LoadTextAsset()
    {
        textLog.text = "";

        StringReader sr = new StringReader(textAsset.text);
        string pathBase = CommonOperateFile.AllPlatformFullPath("/");
        string pathData = "";
        string[] pathType = new string[]{
            pathBase+"\\...\\World\\",
            pathBase+"\\...\\World\\Assets\\",
            pathBase+"\\...\\World\\Plugin\\Owner\\",
            pathBase+"\\...\\World\\Folder\\",
            pathBase+"\\...\\World\\Patch\\ver1217\\",
            pathBase+"\\...\\World\\Patch\\",
        };
        List<string> unityPath = new List<string>();
        string pickedObject = "";

        for (; ; )
        {
            string strLine = sr.ReadLine();
            if (strLine == null)
            {
                break;
            }
            pickedObject = AngleTool.PickStringInArray(pickedPoolObject);
            pathData = AngleTool.PickStringInArray(pathType);
            unityPath.Add(pathData + strLine + pickedObject);
            tempDataLogContent += "Loading " + pathData + strLine + pickedObject + "\n";
            tempDataLogReleaseContent += "Release " + pathData + strLine + pickedObject + "\n";

        }
        // The main log's line count is the number of source lines, with no extra count for the
        // trailing newline.
        tempDataLogContentLineSum = unityPath.Count;
        string functionString = "";
        functionString = ":";
        sr = new StringReader(textAssetIngame.text);
        for (; ; )
        {
            string strLine = sr.ReadLine();
            if (strLine == null)
            {
                break;
            }
            string[] splitString = AngleTool.CutStr(strLine, 90);

            for (int i = 0; i < splitString.Length; i++)
            {
                if (i == 0)
                {
                    tempNormalContent += functionString + splitString[i] + "\n";
                }
                else
                {
                    tempNormalContent += ":" + splitString[i] + "\n";
                }
            }

        }
    }
    void LoadLoadingMusicAsset()
    {
        loadingMusicDataHandler = loadingMusicDataReference.LoadAssetAsync<MusicAssetData>();
        // The result is stored when loading completes; NextLogo checks the handle itself rather
        // than this field.
        loadingMusicDataHandler.Completed += (x) =>
        {
            loadingMusicData = x.Result;
        };
    }
}
