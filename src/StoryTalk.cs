/*
 * Drives one story speech bubble: its text, title, background and anchor axis. The axis can be
 * parked offscreen, restored to its starting spot, or moved each frame by UIBattleMessage to
 * follow a world object. Init records the starting axis position for ShowFake and sets a default
 * offset of 50 units upward for following. It also hooks typewriter end to TalkDone and caches the
 * text component. IRefreshBG shows the background and title after the frame ends, then sizes the
 * background from the text bounds in follow mode.
 */
using UnityEngine;
using DG.Tweening;
using MyUILibrary;
using static MyHash;
using TMPro;

using System.Collections;

[System.Serializable]
public class StoryTalk {

    [HideInInspector]
    public Transform followTransform;        // 讓主角不被遮蔽的對話

    public Febucci.UI.TextAnimatorPlayer talk;
    TextMeshProUGUI mainTextMeshProUGUI;
    public TextMeshProUGUI titleName;
    public RectTransform tittleBG;

    [HideInInspector]
    public bool isStoryTalkDone;

    Vector2 defaultPos;
    public RectTransform axis;
    public RectTransform talkBg;

    [HideInInspector]
    public Vector2 adjustPos;

    [Header("是否對話框attack說話物件上")]
    public bool isFollowObjectPos = true;

    public void Init() {
        defaultPos = axis.anchoredPosition;

        adjustPos = new Vector2(0, 50);

        talk.onTypeWriterEnded += TalkDone;
        isStoryTalkDone = true;

        mainTextMeshProUGUI = talk.GetComponent<TextMeshProUGUI>();
    }

    public void TalkDone() {
        isStoryTalkDone = true;
    }

    public void RefreshBG(string message, int tittleNameNum) {
        talkBg.gameObject.SetActive(true);

        // The height becomes whole rows of 31 bounds units, each drawn 40 tall, and the width is
        // divided by 0.9. Bounds of 180 by 95 give int(95/31)=3 rows, so 120 tall, and
        // int(180/0.9)=200 wide.
        int height = (int)(mainTextMeshProUGUI.textBounds.size.y / 31);
        int width = (int)(mainTextMeshProUGUI.textBounds.size.x / 0.9f);

        talkBg.sizeDelta = new Vector2(width, height * 40);
    }

    public void SetAlpha(float value) {
        mainTextMeshProUGUI.color = new Color(mainTextMeshProUGUI.color.r, mainTextMeshProUGUI.color.g, mainTextMeshProUGUI.color.b, value);
    }

    public void HideFake() {
        // Moves the bubble 1000 units down instead of deactivating it, so ShowFake can bring it
        // back at defaultPos.
        axis.anchoredPosition = new Vector2(0, -1000);
    }

    public void ShowFake() {
        axis.anchoredPosition = defaultPos;
    }

    // https://forum.unity.com/threads/ui-text-does-not-update-bounds-until-second-frame.519694/
    public IEnumerator IRefreshBG() {
        // Waiting until the frame ends lets the layout from this frame's ShowText settle, so
        // textBounds below describe the new line rather than the previous one.
        yield return new WaitForEndOfFrame();

        // 播出主要背景
        talkBg.gameObject.SetActive(true);
        tittleBG.gameObject.SetActive(true);

        // 背景大小不一定需要

        if (isFollowObjectPos) {
            int height = (int)(mainTextMeshProUGUI.textBounds.size.y / 31);
            int width = (int)(mainTextMeshProUGUI.textBounds.size.x / 0.9f);

            talkBg.sizeDelta = new Vector2(width, height * 40);
        }
    }

}
