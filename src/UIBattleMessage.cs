/*
 * Manages the on-screen dialogue: story speech bubbles, chapter boxes, the battle narrator box
 * with a timed line track, a post-battle message, a bottom tip line, and Spine or legacy character
 * portraits. Start initializes every talker, routes each typewriter's per-character event to a
 * typing sound, and then clears everything. The text setters share one pattern. If the target
 * boxes have finished typing, they mark the box busy and show the new text. Otherwise they only
 * skip the current typewriter, and the new message is not shown. ActivateLineTrack runs a
 * coroutine that feeds battle lines on a timer and holds isOccupy until it ends or
 * ClearBattleTalker stops it.
 */
using UnityEngine;
using System.Collections;
using Spine;
using TMPro;
using static MyHash;
using System.Collections.Generic;
using System;
using System.Linq;
using Sirenix.OdinInspector;
using UnityEngine.UI;
using UnityEngine.Events;
using DG.Tweening;
using Febucci.UI;

public class UIBattleMessage : MonoBehaviour {

    #region "一般劇情對話的內容"

    [Header("一般劇情對話的內容")]
    [SerializeField] List<StoryTalk> storyTalks = new List<StoryTalk>();

    [SerializeField]
    public ChapterTalker battleTalker;

    public bool StoryTalksIsAllDone => storyTalksIsAllDone;
    /// <summary>
    /// Cleared whenever SetTextStory shows a line and set again only by ClearAllTalker, so it
    /// tracks whether story dialogue has been cleared, not whether typing has finished.
    /// </summary>
    bool storyTalksIsAllDone = false;

    // 戰鬥過場 - NPC旁白 字幕框位置
    Vector2 battleTalkerOriginPos;                                  // 置中
    Vector2 battleTalkerTopPos = new Vector2(0, 420f);                            // 話框位於上方
    Vector2 battleTalkerTopPosMovie = new Vector2(0, 455f);            // 話框位於上方 電影模式

    [SerializeField]
    public ChapterTalker[] chapterTalker; // 章節標題、章節結尾

    public Febucci.UI.TextAnimatorPlayer battleEndTalk; // 戰鬥後給的訊息

    /// <summary>
    /// Shown when a line track starts. It is hidden again at Start and by CheckLineTrackIsRuning
    /// once no track holds the box.
    /// </summary>
    public GameObject battleTalkNextTip;

    #endregion

    [HideInInspector]
    public bool isBlockActivateLineTrack = false;

    [HideInInspector]
    public bool npcDontHide;

    public SpineBaseUGUI[] spineBaseUGUIs;

    /// <summary>
    /// 主要的跑字執行序
    /// </summary>
    IEnumerator coroutineLineTrack = null;

    public bool IsOccupy => isOccupy;
    /// <summary>
    /// Set by ActivateLineTrack. Cleared when LineTrack ends, or when ClearBattleTalker stops the
    /// coroutine.
    /// </summary>
    bool isOccupy = false; // the is occupy by other
    bool isDramaAutoStopTrack; // 跑字軌道結束時解除觀劇

    /// <summary>
    /// Compared against each line's costTime in LineTrack, which adds 0.1 per MyHash.waitMiniSce
    /// wait. ButtonNextBattleTalker sets it to infinity to end a wait at once.
    /// </summary>
    protected float currentMessageCount; // 1 count = 100 ms

    /// <summary>
    /// 讓打字中斷的時候不發聲
    /// </summary>
    [HideInInspector]
    public bool isClearTypeCharIgnoreSound = false;

    #region Init

    /// <summary>
    /// Every talker's Init runs before anything touches their cached text components.
    /// ClearAllTalker runs last because its ClearBattleTalker call uses battleTalkerOriginPos,
    /// captured just before it.
    /// </summary>
    void Start() {

        foreach (SpineBaseUGUI s in this.spineBaseUGUIs) {
            s.HideClear();
        }

        battleTalkNextTip.SetActive(false);

        foreach (StoryTalk s in storyTalks) {
            s.Init();
        }

        foreach (var s in chapterTalker) {
            s.Init();
        }

        battleTalker.Init();

        // Captured after Init and before ClearAllTalker, because ClearBattleTalker moves the axis
        // back to this value.
        battleTalkerOriginPos = battleTalker.axis.anchoredPosition;

        ClearTextInBattleTipBottom();

        // 持續監聽 打字的時候會發聲
        foreach (StoryTalk s in storyTalks) {
            s.talk.onCharType.AddListener(ListenTypeSounds);
        }

        foreach (var s in chapterTalker) {
            s.talk.onCharType.AddListener(ListenTypeSounds);
        }

        battleTalker.talk.onCharType.AddListener(ListenTypeSounds);
        battleEndTalk.onCharType.AddListener(ListenTypeSounds);

        ClearAllTalker();
        ClearTextBattleEnd();
    }

    #endregion

    void Update() {
        foreach (StoryTalk storyTalk in storyTalks) {
            if (storyTalk.followTransform != null && storyTalk.isFollowObjectPos) {
                // Converts the target's world position to screen pixels, scales it into canvas
                // units by canvasScaleValue, and adds adjustPos (0, 50 by default). Running every
                // frame keeps the bubble on a moving target.
                storyTalk.axis.anchoredPosition = (Vector2)Camera.main.WorldToScreenPoint(storyTalk.followTransform.position) * MyGame.m.canvasScaleValue + storyTalk.adjustPos;
            }
        }
    }

    #region 戰鬥系統的訊息框

    /// <summary>
    /// Two-stage advance. If the line has finished typing, the infinite count lets LineTrack's next
    /// tick pass costTime and move on. Otherwise the typewriter is skipped and the count restarts
    /// at 0, so the full line stays up for its whole costTime.
    /// </summary>
    public void ButtonNextBattleTalker() {
        if (CheckTextBattleDone()) {
            currentMessageCount = Mathf.Infinity;
        } else {
            currentMessageCount = 0;
            battleTalker.talk.SkipTypewriter();
        }
    }

    void FixedUpdate() {
    }

    public void SetTextBattleEnd(string message) {
        battleEndTalk.gameObject.SetActive(true);
        message = GameKeyWord.KeyTagCoverted(message, false);
        battleEndTalk.ShowText(message);
    }

    /// <summary>
    /// Empties the text before deactivating, so a later SetTextBattleEnd starts from a blank
    /// animator.
    /// </summary>
    public void ClearTextBattleEnd() {
        battleEndTalk.ShowText("");
        battleEndTalk.gameObject.SetActive(false);
    }

    /// <summary>
    /// "[n]" becomes a line break and "[noAuto]" is removed. If the previous line is still typing,
    /// the call only skips that typewriter and this message is discarded rather than queued.
    /// </summary>
    public void SetTextBattle(string message) {
        message = GameKeyWord.KeyTagCoverted(message, true);
        message = message.Replace("[n]", "\n");
        message = message.Replace("[noAuto]", "");

        if (CheckTextBattleDone()) {
            battleTalker.isStoryTalkDone = false;
            battleTalker.talk.ShowText(message);
            // RefreshBG hides the background when the message is empty, which ClearBattleTalker
            // uses to clear the box.
            battleTalker.RefreshBG(message);
        } else {
            battleTalker.talk.SkipTypewriter();
        }
    }

    public bool CheckTextBattleDone() {
        return battleTalker.isStoryTalkDone;
    }

    public void ListenTypeSounds() {
        if (isClearTypeCharIgnoreSound) {
            return;
        }

        SoundManager.m.PlayTypeWord();
    }

    #endregion

    #region 故事的對話

    /// <summary>
    /// The gate checks every chapter box, not just the target. A call for box 0 while box 1 is
    /// typing only skips box 0's typewriter and drops the message.
    /// </summary>
    public void SetTextChapter(string message, int characterIndex) {
        if (CheckAllTalkinDone(Talker.ChapterTalker)) {
            Debug.Log(characterIndex);
            chapterTalker[characterIndex].isStoryTalkDone = false;
            Debug.Log(message);
            chapterTalker[characterIndex].talk.ShowText(message);
        } else {
            chapterTalker[characterIndex].talk.SkipTypewriter();
        }
    }

    /// <summary>
    /// Returns true only when the battle box is hidden, ClearAllTalker has run since the last
    /// SetTextStory, and every chapter box is hidden. Any visible chapter box returns false early.
    /// </summary>
    public bool CheckAllTalkIsDone() {
        bool storyTalkerIsDone = battleTalker.isHidden && storyTalksIsAllDone;
        bool chapterTalkerIsDone = false;
        if (storyTalkerIsDone) {
            chapterTalkerIsDone = true;
            foreach (ChapterTalker cTalker in chapterTalker) {
                if (!cTalker.isHidden) { 
                    return false; 
                }
            }
            storyTalkerIsDone &= chapterTalkerIsDone;
            return storyTalkerIsDone;
        }
        return false;
    }

    /// <summary>
    /// For NpcTalker or ChapterTalker, returns true when every box in that group has finished
    /// typing, which includes an empty list. Any other Talker value, such as LevelTalker, returns
    /// false.
    /// </summary>
    public bool CheckAllTalkinDone(Talker talker) {
        switch (talker) {
            case Talker.NpcTalker:
                foreach (StoryTalk s in storyTalks) {
                    if (!s.isStoryTalkDone) {
                        return false;
                    }
                }
                return true;

            case Talker.ChapterTalker:
                foreach (ChapterTalker s in chapterTalker) {
                    if (!s.isStoryTalkDone) {
                        return false;
                    }
                }
                return true;

            default:
                break;
        }

        return false;
    }

    /// <summary>
    /// The talker and arguments are stored in fields because QuestionerResult, passed as the
    /// selection callback, reads them later. The dictionary keys become the option labels.
    /// LevelTalker opens the selector without calling Init on it.
    /// </summary>
    public void QuestionerTrigger(Dictionary<string, string[]> questionerArgs, Talker talker, StoryEvent storyEvent = null, StoryObject storyObject = null) {
        currentTalker = talker;
        currentQuestionerArgs = questionerArgs;

        switch (currentTalker) {
            case Talker.NpcTalker:
                MyGame.m.uiAskSelect.ClearBattleLog();
                MyGame.m.uiAskSelect.Init(AskSelectType.Common, currentQuestionerArgs.Keys.ToArray(), QuestionerResult, false, storyEvent, storyObject);
                break;

            case Talker.ChapterTalker:
                MyGame.m.uiAskSelect.ClearBattleLog();
                MyGame.m.uiAskSelect.Init(AskSelectType.Chapter, currentQuestionerArgs.Keys.ToArray(), QuestionerResult, false, storyEvent, storyObject);
                break;

            case Talker.LevelTalker:
                break;
        }

        MyGame.m.uiAskSelect.Open();
        MyGame.m.uiAskSelect.FreezeShort();
    }

    /// <summary>
    /// 按下確認選擇後的結果
    /// </summary>
    /// <param name="result"></param>
    /// <param name="storyEvent"></param>
    /// <param name="storyObject"></param>
    public void QuestionerResult(int result, StoryEvent storyEvent = null, StoryObject storyObject = null) {
        // Keys and Values of an unchanged Dictionary enumerate in the same order, so option i
        // picks the value array that belongs to the i-th label passed to Init.
        string[] args = currentQuestionerArgs.Values.ToArray()[result];
        MyGame.m.storyEventManager.RefreshCounter(args, storyEvent, storyObject, isPassCounter: false, isDebug: false);
        Debug.Log("結果:");
        Debug.Log(args[0]);
        MyGame.m.uiAskSelect.Close();
    }

    int index;
    Talker currentTalker;
    Dictionary<string, string[]> currentQuestionerArgs;
    int questionReplyIndex; // 前面那一句預回話的對象的index
    Action<string> TriggerEvent;

    /// <summary>
    /// Routes chapter text to chapter box 0. NpcTalker and other talkers do nothing here.
    /// </summary>
    void SetMessage(string message) {

        switch (currentTalker) {
            case Talker.NpcTalker:
                break;

            case Talker.ChapterTalker:
                SetTextChapter(message, 0);
                break;

            default:
                break;
        }
    }

    #endregion
    /// <summary>
    /// Changes only the text alpha of bubble 0; its background and title stay as they are.
    /// </summary>
    public void SetTextMainHide(bool b) {
        if (b == true) {
            storyTalks[0].SetAlpha(0.0f);
        } else {
            storyTalks[0].SetAlpha(1.0f);
        }
    }

    /// <summary>
    /// Runs when every story bubble has finished typing, or when isForce is set. In that case it
    /// marks the bubble busy, positions it, shows the text, refreshes the background after the
    /// frame, and updates the portrait. Otherwise it only skips that bubble's typewriter, and the
    /// message, title and portrait change are dropped.
    /// </summary>
    public void SetTextStory(TalkLine talkLine, string message, string tittleName, Transform targetTrasform, int index = 0, bool isForce = false, bool isHide = false) { // 一般的對話

        if (CheckAllTalkinDone(Talker.NpcTalker) | isForce) {
            if (index == 0) {
                MyGame.m.uiBattleMessage.SetTextMainHide(false);
            }

            storyTalks[index].isStoryTalkDone = false;
            storyTalksIsAllDone = false;

            if (!storyTalks[index].isFollowObjectPos) {
                // 一般的NPC對話
                storyTalks[index].ShowFake();
            }

            // Physics類別的對話框
            if (storyTalks[index].isFollowObjectPos) {
                // In follow mode, setting the target lets Update move the bubble every frame from
                // then on.
                storyTalks[index].followTransform = targetTrasform;
            } else {
                // For a fixed bubble, ShowFake has just run, so isHide parks it offscreen for this
                // line.
                if (isHide) {
                    storyTalks[index].HideFake();
                }
            }

            storyTalks[index].talk.ShowText(message);

            // 如果有輸入頭銜的話
            if (tittleName != null) {
                // A null title keeps the previous one; an empty string clears it.
                storyTalks[index].titleName.SetText(tittleName);
            }

            // 但角色頭上說話的時候 文字的背景 需要刷新
            StartCoroutine(storyTalks[index].IRefreshBG());

            ShowNpcCG(talkLine);
        } else {
            // 打字中斷
            storyTalks[index].talk.SkipTypewriter();
        }
    }

    public void StoryTalksSkipTypewriter(int index) {
        storyTalks[index].talk.SkipTypewriter();
    }

    /// <summary>
    /// Each entry is a string array. A single element is an operation tag with index -1, so "none"
    /// and "allClear" work, while "end" and "clear" do nothing and any other tag logs an error.
    /// With more elements, the first is the portrait index and the second is the tag. Unknown tags
    /// fall through to per-index parsing: 0 for a character portrait, 1 for a background animation
    /// or effect. Other indices are ignored.
    /// </summary>
    public void ShowSpineNpcCG(TalkLine talkLine) {
        if (talkLine.spineAnimationList.Count == 0) {
            return;
        }

        foreach (string[] spineAnimationArguments in talkLine.spineAnimationList) {
            int index = 0;
            string operateTag = string.Empty;

            if (spineAnimationArguments.Length == 1) {
                index = -1;
                operateTag = spineAnimationArguments[0];
            } else {
                // Int32.Parse throws FormatException when the first element is not an integer,
                // ending the whole loop.
                index = Int32.Parse(spineAnimationArguments[0]);
                operateTag = spineAnimationArguments[1];
            }

            if (OperateSpineNpcCG(index, operateTag)) {
                continue;
            }

            if (index == -1) {
                Debug.LogError(String.Format("ERROR:index = {0} 可能輸入的字串沒有match OperateSpineNpcCG中的tag 請檢查拼字 或 格式錯誤", index));
            } else {
                switch (index) {
                    case 0:
                        // Portrait 0 takes "0, prefab[, expression or position][, position]" and
                        // is activated before parsing.
                        spineBaseUGUIs[index].gameObject.SetActive(true);

                        // 顯示目標立繪
                        // EX:Fe
                        string prefab = "Fe";
                        string pos = "Middle";
                        string expression = string.Empty;

                        // 自定義的顯示Npc立繪狀態
                        // EX:Fe, Left, S
                        // EX:Honest, M, N
                        prefab = spineAnimationArguments[1];

                        // With "Mat", the third element names a material for SwitchMat. The break
                        // then leaves the index switch, so no placement or animation change
                        // happens. Any other prefab clears the material first.
                        if (prefab == "Mat") {
                            // 立繪的材質特效
                            spineBaseUGUIs[index].SwitchMat(spineAnimationArguments[2]);
                            break;
                        } else {
                            // 所有效果都關掉
                            spineBaseUGUIs[index].SwitchMat(null);
                        }

                        // With three elements, an M, L or R third element sets the position;
                        // anything else is an expression with the Middle position. "0, Fe, L"
                        // plays "Left/Fe", and "0, Fe, S" plays "Middle/Fe/S".
                        if (spineAnimationArguments.Length == 3) {
                            switch (spineAnimationArguments[2]) {
                                case "M":
                                    pos = "Middle";
                                    break;
                                case "L":
                                    pos = "Left";
                                    break;
                                case "R":
                                    pos = "Right";
                                    break;

                                default:
                                    expression = spineAnimationArguments[2];
                                    break;
                            }
                        } else if (spineAnimationArguments.Length == 4) {
                            expression = spineAnimationArguments[2];

                            switch (spineAnimationArguments[3]) {
                                case "M":
                                    pos = "Middle";
                                    break;
                                case "L":
                                    pos = "Left";
                                    break;
                                case "R":
                                    pos = "Right";
                                    break;

                                default:
                                    break;
                            }
                        } else if (spineAnimationArguments.Length == 2) {
                        } else {
                            // Five or more elements log this error, but the portrait still plays
                            // with Middle and no expression.
                            Debug.LogError("這句的立繪參數填入錯誤:" + talkLine.content);
                        }


                        // Per-prefab placement and scale always apply to portrait 0. Unlisted
                        // prefabs are put back at the origin with unit scale.
                        switch (prefab) {
                            case "Fe":
                                spineBaseUGUIs[0].gameObject.GetComponent<RectTransform>().anchoredPosition = new Vector2(0, 0);
                                spineBaseUGUIs[0].gameObject.GetComponent<RectTransform>().localScale = new Vector3(1, 1, 1);
                                break;

                            case "Honest":
                                spineBaseUGUIs[0].gameObject.GetComponent<RectTransform>().anchoredPosition = new Vector2(0, -20);
                                spineBaseUGUIs[0].gameObject.GetComponent<RectTransform>().localScale = new Vector3(1.05f, 1.05f, 1f);
                                break;

                            case "CalculationHime":
                                spineBaseUGUIs[0].gameObject.GetComponent<RectTransform>().anchoredPosition = new Vector2(35, -150);
                                spineBaseUGUIs[0].gameObject.GetComponent<RectTransform>().localScale = new Vector3(1.4f, 1.4f, 1f);
                                break;

                            case "Mat":

                                break;
                            default:
                                //擺回去原始的位置
                                spineBaseUGUIs[0].gameObject.GetComponent<RectTransform>().anchoredPosition = new Vector2(0, 0);
                                spineBaseUGUIs[0].gameObject.GetComponent<RectTransform>().localScale = new Vector3(1, 1, 1);
                                break;
                        }

                        if (expression == string.Empty) {
                            spineBaseUGUIs[index].SetAnimation(pos + "/" + prefab, false);
                        } else {
                            spineBaseUGUIs[index].SetAnimation(pos + "/" + prefab + "/" + expression, false);
                        }
                        break;

                    // "1, Effect, BlurOn" or "BlurOff" toggles the background blur through
                    // ShakeManager, and other third values do nothing. Any other second element is
                    // played as an animation name on portrait 1, with null becoming an empty name.
                    case 1:
                        prefab = spineAnimationArguments[1];
                        if (prefab == "Effect") {
                            Debug.Log("啟動背景特效");
                            switch (spineAnimationArguments[2]) {
                                case "BlurOn":
                                    ShakeManager.m.SwitchEffectBgBlurDefault(true);
                                    break;
                                case "BlurOff":
                                    ShakeManager.m.SwitchEffectBgBlurDefault(false);
                                    break;

                                default:
                                    break;
                            }
                        } else {
                            spineBaseUGUIs[index].SetAnimation(prefab ?? "", false);
                        }

                        break;

                    default:
                        break;
                }
            }
        }
    }

    /// <summary>
    /// Returns true when the tag is a known operation, including "none", which does nothing.
    /// Returning false makes ShowSpineNpcCG go on to its per-index parsing. "end" and "clear" act
    /// only on a non-negative index.
    /// </summary>
    bool OperateSpineNpcCG(int index, string operateTag) {
        bool correct = true;

        switch (operateTag) {
            case "none":
                break;

            case "end":
                if (index >= 0) {
                    spineBaseUGUIs[index].End();
                }
                break;

            case "clear":
                if (index >= 0) {
                    spineBaseUGUIs[index].HideClear();
                }
                break;

            case "allClear":
                foreach (SpineBaseUGUI sb in spineBaseUGUIs) {
                    sb.HideClear();
                }
                break;

            default:
                correct = false;
                break;
        }

        return correct;
    }

    /// <summary>
    /// "FeSkin00" maps to "Fe_Normal", "FeSkin01" to "Fe_DLC", and any other tag to "Fe". The skin
    /// is applied to every portrait.
    /// </summary>
    public void OperateSpineNpcSkin(string tagName) {
        string skin = "Fe";

        switch (tagName) {
            case "FeSkin00":
                skin = "Fe_Normal";
                break;

            case "FeSkin01":
                skin = "Fe_DLC";
                break;
        }

        foreach (SpineBaseUGUI s in spineBaseUGUIs) {
            s.SwitchSkin(skin);
        }
    }

    bool isInitLegacyNpcCG = false;
    public GameObject talkerBigImageManagerSample;
    public Transform uiBattleMessageSubParent;
    private TalkerBigImageManager talkerBigImageManager;
    [SerializeField]
    RectTransform talkerBigImageManagerNew;
    /// <summary>
    /// Creates the legacy portrait manager lazily under uiBattleMessageSubParent on first use; the
    /// flag keeps later calls from instantiating again.
    /// </summary>
    void InitOnceLegacyNpcCG() {
        if (isInitLegacyNpcCG) {
            return;
        }

        talkerBigImageManager = Instantiate(talkerBigImageManagerSample, uiBattleMessageSubParent).GetComponent<TalkerBigImageManager>();
        talkerBigImageManager.Init();

        isInitLegacyNpcCG = true;
    }

    /// <summary>
    /// A null spineAnimationList selects the legacy portraits, creating their manager on first use.
    /// Any non-null list goes to the Spine path, where an empty list returns at once.
    /// </summary>
    public void ShowNpcCG(TalkLine talkLine) {
        if (talkLine.spineAnimationList == null) {
            if (talkerBigImageManager == null) {
                InitOnceLegacyNpcCG();
            }

            talkerBigImageManager.ShowLegacyNpcCG(talkLine);
        } else {
            ShowSpineNpcCG(talkLine);
        }
    }

    /// <summary>
    /// val is 16:9 divided by the screen's aspect ratio. At 1024x768, val = 1.7778/1.3333 ≈ 1.33,
    /// so the portraits scale up. At 1920x1080, val is 1, so the scale is 1. At 2560x1080, val ≈
    /// 0.75 and the method returns without changing the scale.
    /// </summary>
    public void ResizeSpineByResolution(float width, float height) {
        float originalWindth = 1.7777778f; ///平板的16:9 = MAX的 16:9
        float val = originalWindth / (width / height);

        if (val < 1) {
            return;
        }

        talkerBigImageManagerNew.localScale = new Vector3(val, val, 1);
    }

    /// <summary>
    /// Does nothing until the legacy manager has been created by ShowNpcCG.
    /// </summary>
    public void HideNpcCG(int index) {
        if (talkerBigImageManager != null) {
            talkerBigImageManager.HideNpcCG(index);
        }
    }

    #region 劇情對話下方提示
    public GameObject inBattleTipBottomObj;
    public TextMeshProUGUI inBattleTipBottom;

    /// <summary>
    /// isCovert runs the same keyword conversion that SetTextBattle uses before the text is set.
    /// </summary>
    public void SetTextInBattleTipBottom(string message, bool isCovert = false) {
        inBattleTipBottomObj.SetActive(true);
        if (isCovert) {
            inBattleTipBottom.text = GameKeyWord.KeyTagCoverted(message, true);
        } else {
            inBattleTipBottom.text = message;
        }
    }

    public void ClearTextInBattleTipBottom() {
        inBattleTipBottom.text = "";
        inBattleTipBottomObj.SetActive(false);
    }

    #endregion 劇情對話下方提示

    /// <summary>
    /// Clears the bubbles whose index is greater than sameTalkLine and marks them done. The default
    /// of -1 clears all of them, while 0 keeps bubble 0. Neither storyTalksIsAllDone nor the
    /// portraits change.
    /// </summary>
    public void ClearOthersStoryTalks(int sameTalkLine = -1) {
        for (int i = 0; i < storyTalks.Count; i++) {
            if (i > sameTalkLine) {
                storyTalks[i].titleName.SetText("");
                storyTalks[i].talk.ShowText("");
                storyTalks[i].talkBg.gameObject.SetActive(false);
                storyTalks[i].tittleBG.gameObject.SetActive(false);

                storyTalks[i].isStoryTalkDone = true;
            }
        }
    }

    /// <summary>
    /// Full reset. Legacy and Spine portraits are hidden, and all bubbles are emptied and marked
    /// done. The battle box is reset, which also stops any line track. Chapter text is emptied and
    /// marked done. Finally storyTalksIsAllDone is set, so CheckAllTalkIsDone can succeed again.
    /// </summary>
    public void ClearAllTalker() {

        if (talkerBigImageManager != null) {
            talkerBigImageManager.HideAll();
        }

        foreach (StoryTalk s in storyTalks) {
            s.titleName.SetText("");
            s.talk.ShowText("");
            s.talkBg.gameObject.SetActive(false);
            s.tittleBG.gameObject.SetActive(false);

            s.isStoryTalkDone = true;
        }

        ClearBattleTalker();

        foreach (SpineBaseUGUI s in spineBaseUGUIs) {
            s.HideClear();
        }

        foreach (ChapterTalker c in chapterTalker) {
            c.talk.ShowText("");

            // ChapterTalker 也是啟動序列
            c.isStoryTalkDone = true;
        }

        Debug.Log("ClearAllTalker");
        storyTalksIsAllDone = true;
    }

    /// <summary>
    /// 根據當前遊戲的語言進行選擇
    /// </summary>
    public void RefreshAllTalkerTextAnimator() {
        // EN and RUS use container 1, KR uses 2, and every other language uses 0. The index is
        // applied to the animator of every talker and of the battle-end message.
        int AppearancesContainerIndex = 0;
        switch (MyGame.m.language) {
            case Language.EN:
                AppearancesContainerIndex = 1;
                break;
            case Language.RUS:
                AppearancesContainerIndex = 1;
                break;
            case Language.KR:
                AppearancesContainerIndex = 2;
                break;
            default:
                AppearancesContainerIndex = 0;
                break;
        }

        foreach (StoryTalk s in storyTalks) {
            s.talk.textAnimator.ResetAppearancesContainer(AppearancesContainerIndex);
        }

        foreach (ChapterTalker s in chapterTalker) {
            s.talk.textAnimator.ResetAppearancesContainer(AppearancesContainerIndex);
        }

        battleTalker.talk.textAnimator.ResetAppearancesContainer(AppearancesContainerIndex);
        battleEndTalk.textAnimator.ResetAppearancesContainer(AppearancesContainerIndex);
    }

    /// <summary>
    /// Resets the battle box to top alignment, font size 56 in every language, and its original
    /// position. It also stops any running line track and clears the text and background.
    /// </summary>
    public void ClearBattleTalker() { // 清除戰鬥跑 文字框

        battleTalker.SetAlignmentTop();
        switch (MyGame.m.language) {
            case Language.EN:
                MyGame.m.uiBattleMessage.battleTalker.SetFontSize(56);
                break;
            case Language.RUS:
                MyGame.m.uiBattleMessage.battleTalker.SetFontSize(56);
                break;

            default:
                MyGame.m.uiBattleMessage.battleTalker.SetFontSize(56);
                break;
        }
        
        battleTalker.axis.anchoredPosition = battleTalkerOriginPos;// 戰鬥NPC字幕位置移動至原位置

        // Stopping the coroutine skips the end of LineTrack, so isOccupy and a running track's
        // drama watch are released here.
        if (coroutineLineTrack != null) {
            StopCoroutine(coroutineLineTrack);
            coroutineLineTrack = null;
            if (isOccupy && isDramaAutoStopTrack) {
                MyGame.m.stand.StopAndWatchDrama(b: false, isTempStop: false);
            }
            isOccupy = false;
        }

        // The box is marked done first, so this empty text is shown even mid-typing
        // and RefreshBG hides its background. The done flag is then forced back on.
        battleTalker.isStoryTalkDone = true;
        SetTextBattle("");
        battleTalker.isStoryTalkDone = true; // 文字框的初始化狀態是這樣改要小心

        // 隱藏字幕背景
        battleTalker.talkerBG.gameObject.SetActive(false);
    }

    /// <summary>
    /// Movie mode puts the box 35 units higher than the normal top position.
    /// </summary>
    public void BattleTalkSetTop() { // 劇情NPC對話 -移至上方
        if (MyGame.m.uiTransferBG.CheckMovieMode()) {
            battleTalker.axis.anchoredPosition = battleTalkerTopPosMovie;
        } else {
            battleTalker.axis.anchoredPosition = battleTalkerTopPos;
        }
    }

    /// <summary>
    /// ClearBattleTalker runs first and stops any running track, so a new call replaces the current
    /// track instead of queuing behind it. A blocked call still clears the box.
    /// </summary>
    public void ActivateLineTrack(string[] lines, bool isDramaAutoActive = false) {
        MyGame.m.uiBattleMessage.ClearBattleTalker();

        if (isBlockActivateLineTrack) {
            return;
        }

        if (!isOccupy) {
            isOccupy = true;
            isDramaAutoStopTrack = isDramaAutoActive;

            battleTalkNextTip.SetActive(true);
            // The coroutine is kept in a field so ClearBattleTalker can stop it.
            coroutineLineTrack = LineTrack(lines, isDramaAutoActive);
            StartCoroutine(coroutineLineTrack);
            return;
        }

        Debug.LogError("有人嘗試call正在被占用的對話軌道，確認一下流程有沒有地方沒有擋好?");
    }

    /// <summary>
    /// Each line stays up for costTime = 1 + 0.125 × its length, so a 40-character line gets 6, or
    /// roughly 60 ticks of 0.1. Any line equal to the last line gets 0 and advances after one tick.
    /// If the previous line is still typing when SetTextBattle runs, it is skipped and the new line
    /// is not shown.
    /// </summary>
    public IEnumerator LineTrack(string[] lines, bool isDramaAutoStop = false) {
        if (isDramaAutoStop) {
            MyGame.m.stand.StopAndWatchDrama(b: true, isTempStop: false);
        }

        foreach (string message in lines) {
            if (isBlockActivateLineTrack) {
                break;
            }

            float costTime = 1f + message.Length * 0.125f;

            // 當進入到最後一句 最後一句直接提早換掉 因為切換是有延遲的
            if (message == lines[lines.Length - 1]) {
                costTime = 0;
            }

            currentMessageCount = 0;
            // update count
            MyGame.m.uiBattleMessage.SetTextBattle(message);

            while (true) {
                yield return MyHash.waitMiniSce;
                currentMessageCount += 0.1f;
                // 時間到代表可以換下一句
                if (currentMessageCount > costTime) {
                    break;
                }
            }
        }

        // Releases the drama watch that LineTrack started; ClearBattleTalker does this instead
        // when the coroutine is stopped early.
        if (isDramaAutoStop) {
            MyGame.m.stand.StopAndWatchDrama(b: false, isTempStop: false);
        }

        // 停止序列
        isOccupy = false;
    }

    /// <summary>
    /// Polling this also hides the next-line tip once no track holds the box.
    /// </summary>
    public bool CheckLineTrackIsRuning() {
        if (!isOccupy) {
            battleTalkNextTip.SetActive(false);
        }

        return isOccupy;
    }

}
