/*
 * Wraps one typewriter text box and its optional background for chapter or battle narration, and
 * tracks whether typing has finished. Init must run before any other member: it hooks TalkDone to
 * the typewriter-end event, starts the box as done, and caches the TextMeshProUGUI that the
 * alignment, font-size and background methods use. Callers clear isStoryTalkDone before showing
 * text, and the end event sets it again.
 */
using UnityEngine;
using DG.Tweening;
using MyUILibrary;
using static MyHash;
using TMPro;
using Sirenix.OdinInspector;

[System.Serializable]
public class ChapterTalker {

    public Febucci.UI.TextAnimatorPlayer talk;

    TextMeshProUGUI mainTextMeshProUGUI;
    public RectTransform talkerBG;

    [Header("不一定需要")]
    public RectTransform axis;
    [ReadOnly]
    public bool isStoryTalkDone;

    /// <summary>
    /// With a background, hidden means the background is inactive in the hierarchy. Without one,
    /// hidden means empty text and finished typing. With neither, the box counts as hidden.
    /// </summary>
    [ShowInInspector]
    public bool isHidden {
        get {
            if (talkerBG != null) {
                return !talkerBG.gameObject.activeInHierarchy;
            } else {
                if (mainTextMeshProUGUI != null) {
                    return string.IsNullOrEmpty(mainTextMeshProUGUI.text) && isStoryTalkDone;
                }

                return true;
            }
        }
    }

    public void Init() {
        talk.onTypeWriterEnded += TalkDone;
        isStoryTalkDone = true;
        mainTextMeshProUGUI = talk.GetComponent<TextMeshProUGUI>();
    }

    public void TalkDone() {
        isStoryTalkDone = true;
    }

    public void RefreshBG(string message) {
        // Empty text hides the background and skips resizing; UIBattleMessage.ClearBattleTalker
        // relies on this.
        if (message.Length == 0) {
            talkerBG.gameObject.SetActive(false);
            return;
        }

        talkerBG.gameObject.SetActive(true);

        // Pads the text bounds, so bounds of 200 by 40 give a background of 230 by 55.
        talkerBG.sizeDelta = new Vector2(mainTextMeshProUGUI.textBounds.size.x + 30f, mainTextMeshProUGUI.textBounds.size.y + 15f);
    }

    public void SetAlignmentCenter() {
        mainTextMeshProUGUI.alignment = TextAlignmentOptions.Center;
    }

    public void SetAlignmentTop() {
        mainTextMeshProUGUI.alignment = TextAlignmentOptions.Top;
    }

    public void SetAlignmentBottom() {
        mainTextMeshProUGUI.alignment = TextAlignmentOptions.Bottom;
    }

    public void SetFontSize(int size) {
        mainTextMeshProUGUI.fontSize = size;
    }

    public void testBG() {
        talkerBG.sizeDelta = new Vector2(mainTextMeshProUGUI.textBounds.size.x + 30f, mainTextMeshProUGUI.textBounds.size.y + 15f);
    }
}
