/*
 * Lets the player hold the talk button to fast-forward story dialogue. This works only while talk
 * is still pending, CheckHashUnskippableMessage is false and no selection prompt is open. The hold
 * runs in two stages. PreCheckTime first fades the panel in over the first 0.35 s, then the hold
 * time builds toward 0.5 s, filling the icon and setting the story manager's IsFastForward once it
 * passes. Releasing the button resets both stages through ResetFastForward. The button tip's
 * visibility comes from ShowButtonTip, the pre-check count and the boss-battle skip flag.
 */
using Sirenix.OdinInspector;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class UIStoryFastForward : MonoBehaviour
{

    [SerializeField]
    private Image _fastForwardIcon;
    private const float _fastForwardTalkDurtation = 0.5f;

    [SerializeField]
    private ButtonTip _buttonTip;

    [SerializeField]
    private GameObject buttonTipGroup;

    [SerializeField]
    private TextMeshProUGUI _buttonTipLabel;

    [ShowInInspector, ReadOnly]
    private float _currentPressTriggerTalkTime;
    private bool _alreadyTriggerFastForward;

    [ReadOnly]
    public bool ShowButtonTip;

    public CommonStabilityFlash stabilityFlash;

    public CanvasGroup canvasGroup;

    private void Start()
    {
        _buttonTip.Init();
        stabilityFlash.enabled = true;
        ShowFastForwardButtonTip(false);
    }

    void Update()
    {
        if (!MyGame.m.uiBattleMessage.CheckAllTalkIsDone() 
            && !CheckHashUnskippableMessage() && !MyGame.m.uiAskSelect.isOpen)
        {
            /* Press lasting*/
            if (MyControll.m.CheckPress(BtnKey.TriggerTalk))
            {
                // Fast-forward therefore needs a hold of about 0.35 s of pre-check plus just over
                // 0.5 s of accumulation, roughly 0.85 s in all.
                if (PreCheckTime())
                {
                    _currentPressTriggerTalkTime += Time.deltaTime;
                    _fastForwardIcon.fillAmount = _currentPressTriggerTalkTime / _fastForwardTalkDurtation;
                    // The comparison is strict, so IsFastForward turns on only on the first frame
                    // after the accumulated time passes 0.5 s.
                    bool _isFastForward = _currentPressTriggerTalkTime > _fastForwardTalkDurtation;
                    MyGame.m.storyEventManager.IsFastForward = _isFastForward;
                    if (_isFastForward)
                    {
                        // Nothing in this class clears this flag, so once fast-forward has fired,
                        // the ShowButtonTip branch below is never taken again.
                        _alreadyTriggerFastForward = true;
                    }
                }
            }
            /* Reset state*/
            else
            {
                ResetFastForward();
                // ResetFastForward has just zeroed preCheckCount, so this leaves it slightly
                // negative after a release. As a result, the preCheckCount > 0 test below holds
                // only while the button is held.
                preCheckCount -= Time.deltaTime;
            }

            if (!_alreadyTriggerFastForward && ShowButtonTip)
            {
                ShowFastForwardButtonTip(true, true);
            }
            else
            {
                if(preCheckCount > 0)
                {
                    ShowFastForwardButtonTip(true,false);
                }
                else
                {
                    if (MyGame.m.isCanFastSkipInBossBattle)
                    {
                        ShowFastForwardButtonTip(true, true);
                    }
                    else
                    {
                        ShowFastForwardButtonTip(false);
                    }
                }
            }
        }
        else
        {
            ResetFastForward();
            ShowFastForwardButtonTip(false);
        }
    }

    private void OnDisable()
    {
        // Clears fast-forward on disable so the story manager does not stay in fast mode, and
        // hides the tip.
        MyGame.m.storyEventManager.IsFastForward = false;
        _currentPressTriggerTalkTime = 0;
        preCheckCount = 0;
        ShowFastForwardButtonTip(false);
        buttonTipGroup.gameObject.SetActive(false);
    }

    /// <summary>
    /// Showing refreshes the tip and turns the flash on only when isShowForTip is set. It never
    /// turns the flash off, so a flash already running keeps going. Hiding always turns the flash
    /// off.
    /// </summary>
    private void ShowFastForwardButtonTip(bool state,bool isShowForTip = false)
    {
        if (state)
        {
            buttonTipGroup.gameObject.SetActive(true);
            _buttonTip.Refresh();
            if (isShowForTip && !this.stabilityFlash.enabled)
            {
                stabilityFlash.enabled = true;
            }
        }
        else
        {
            buttonTipGroup.gameObject.SetActive(false);
            stabilityFlash.enabled = false;
        }
    }

    /// <summary>
    /// In story mode this is true only during the tryFind or tryDash boss-tutorial phases, and only
    /// once story talks are all done. Outside story mode, and when currentLevelIndex is not 50, it
    /// is true unless the stand is stopped to watch drama or the message box is occupied. Otherwise
    /// it returns false.
    /// </summary>
    private bool CheckHashUnskippableMessage()
    {
        bool state = false;
        if (MyGame.m.isStoryMode)
        {
            state = (MyGame.m.tutorial.bossTutorialPhase == Tutorial.BossTutorialPhase.tryFind
                || MyGame.m.tutorial.bossTutorialPhase == Tutorial.BossTutorialPhase.tryDash)
                && MyGame.m.uiBattleMessage.StoryTalksIsAllDone;
        }
        else if(MyGame.m.currentLevelIndex != 50)
        {
            state = !MyGame.m.stand.IsStopAndWatchDrama && !MyGame.m.uiBattleMessage.IsOccupy && !MyGame.m.isStoryMode;
        }
        return state;
    }

    float preCheckCount;
    const float preCheckTime = 0.35f;
    const float preCheckTimeAdjust = 0.15f;
    /// <summary>
    /// 預檢查是否超過時間
    /// </summary>
    bool PreCheckTime()
    {
        if (preCheckCount > preCheckTime)
        {
            return true;
        }

        preCheckCount += Time.deltaTime;

        // Alpha stays at 0 for the first 0.15 s, then ramps over the next 0.2 s. At 0.25 s the
        // factor is (0.25 - 0.15) / 0.2 = 0.5.
        if (preCheckCount > preCheckTimeAdjust)
        {
            float value = preCheckCount - preCheckTimeAdjust;
            canvasGroup.alpha = Mathf.Lerp(0, 1, value / (preCheckTime-preCheckTimeAdjust));
        }
        else
        {
            canvasGroup.alpha = 0f;
        }
        return false;
    }

    private void ResetFastForward()
    {
        MyGame.m.storyEventManager.IsFastForward = false;
        _currentPressTriggerTalkTime = 0;
        _fastForwardIcon.fillAmount = 0;
        preCheckCount = 0;
    }
}
