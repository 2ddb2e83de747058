/*
 * Runs the credits sequence from music playback. Once the "Credit" track is playing, the stand
 * object scrolls down in step with the music time. Near the end of the track it freezes, waits
 * waitWhenOver seconds, then fires the end-of-game story event. Holding Enter for pressTime
 * seconds switches to fast mode, which skips the track forward through DoFast and forfeits the
 * full-credits achievement. Update also fades the hold indicator in and out. isOver and
 * triggerGameEndEvent are never reset, so each phase happens once.
 */
using DG.Tweening;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class CreditsControl : MonoBehaviour
{
    private bool isOver = false;
    bool isFast = false;
    float pressCount = 0f;
    const float pressTime = 1f;
    float waitRemainTime;

    bool triggerGameEndEvent;
    float processWhenOver;
    float overYPos;

    [SerializeField]
    [Tooltip("製作人員名單結束後要停等多少秒？播放片尾曲的時間裡面分成向下滾動與停等兩個部分。")]
    float waitWhenOver = 5f;
    bool isWatchFullCredits = true;

    [SerializeField]
    ButtonTip buttonTip;

    /// <summary>
    /// 打勾的特效圖
    /// </summary>
    [SerializeField]
    Image pressView;

    /// <summary>
    /// 下端的提示文
    /// </summary>
    [SerializeField]
    TextMeshProUGUI textMeshPro;


    [SerializeField]
    CanvasGroup canvasGroup;



    [SerializeField]
    MeshRenderer creditRenderer;
    /// <summary>
    /// 戰士站立的動畫
    /// </summary>
    [SerializeField]
    GameObject bossAnimation;


    float _pressViewAlpha;
    /// <summary>
    /// Clamped to the range 0 to 1 on every write.
    /// </summary>
    float pressViewAlpha
    {
        get { return _pressViewAlpha; }
        set
        {
            _pressViewAlpha = value;
            if (_pressViewAlpha > 1f) _pressViewAlpha = 1f;
            if (_pressViewAlpha < 0f) _pressViewAlpha = 0f;
        }
    }
    void OnEnable()
    {

    }

    /// <summary>
    /// Stays false until the credit music starts. Until then Update returns early, so scrolling,
    /// input and the indicator are all idle.
    /// </summary>
    bool isCompleteEnterZone06AnpPlayMuisc;
    void Update()
    {

        if (!isCompleteEnterZone06AnpPlayMuisc)
        {

            if (MyGame.m.musicScenePlayer.CheckTheMusicIsPlaying("Credit"))
            {
                buttonTip.Init();
                textMeshPro.text = MyGame.m.resDataBase.GetLanguageAssetData("langUI", "uiPlayFast", false); ;
                waitRemainTime = waitWhenOver;
                // Progress fraction at which scrolling stops. With a 200 s track and a 5 s wait:
                // 195/200 − 0.01 = 0.965, so scrolling stops at 193 s.
                processWhenOver = (MyGame.m.musicScenePlayer.GetMusicSumTime() - waitRemainTime) / MyGame.m.musicScenePlayer.GetMusicSumTime() - 0.01f;

                isCompleteEnterZone06AnpPlayMuisc = true;
            }
            else
            {

                return;
            }


        }

        if (!isOver)
        {
            // The y position is −2 times the music time, so at 10 s into the track the stand sits
            // at y −20.
            MyGame.m.stand.transform.position = new Vector3(0f, MyGame.m.musicScenePlayer.GetMusicTime() * (-2), 0f);
            if (MyGame.m.musicScenePlayer.GetMusicProcess() >= processWhenOver)
            {
                if (isWatchFullCredits)
                {
                    MyGame.m.achievementManager.CompleteAchievement("ACHV_Game_ReadFullCredits", 1);
                }

                isOver = true;
                // Records the final scroll position so the frozen phase holds exactly where
                // scrolling ended.
                overYPos = MyGame.m.musicScenePlayer.GetMusicTime() * (-2);
            }
        }
        else
        {


            if (!triggerGameEndEvent)
            {
                MyGame.m.stand.transform.position = new Vector3(0f, overYPos, 0f);
                waitRemainTime -= Time.deltaTime;
                // Once the countdown passes zero, the block below runs once, because
                // triggerGameEndEvent blocks re-entry.
                if (waitRemainTime < 0f)
                {


                    string[] evenNames = new string[1] { "event_allGameEnd00" };
                    MyGame.m.storyEventManager.RefreshCounter(evenNames);

                    triggerGameEndEvent = true;

                    creditRenderer.enabled = false;

                    bossAnimation.SetActive(false);

                    // On Windows only, writes a text file into a "World" folder, creating the
                    // folder first if needed.
                    if (MyGame.isWindows)
                    {
                        string auraSpiritFolderPath = CommonOperateFile.AllPlatformdParsePath("World");
                        if (MyGame.isWindows && !CommonOperateFile.CheckDirectory(auraSpiritFolderPath))
                        {
                            CommonOperateFile.CreateDirectory(auraSpiritFolderPath);
                        }
                        string savePath = CommonOperateFile.AllPlatformdParsePath("last command.txt", true, "World");
                        string auraSpiritContent = "最後指令因你而完美。\nLAST COMMAND is PERFECT because of YOU.\n\nYours,\nEvtadex N";
                        CommonOperateFile.AllPlatformdSaveContent(auraSpiritContent, savePath);
                    }
                }
            }

        }

      

        // Enter counts only while scrolling. After isOver, every frame goes through the reset
        // branch.
        if (!isOver && MyControll.m.CheckPress(BtnKey.Enter))
        {
            if (isFast)
            {
                DoFast();
            }
            else
            {
                pressCount += Time.deltaTime;
                // Indicator alpha rises at 5 per second, reaching full in 0.2 s. Fast mode starts
                // after more than one second of continuous holding.
                pressViewAlpha += Time.deltaTime * 5;
                if (pressCount > pressTime)
                {
                    isWatchFullCredits = false;
                    isFast = true;
                }
            }
        }
        else
        {
            // Releasing Enter clears both the hold progress and fast mode, so the next press must
            // be held a full second again.
            pressCount = 0f;
            isFast = false;
            pressViewAlpha -= Time.deltaTime * 5;
        }

        canvasGroup.alpha = pressViewAlpha;
        buttonTip.textMesh.color = new Color(0.23f, 0.23f, 0.23f, pressViewAlpha);
        // Fill shows the hold progress; for example, 0.5 s held gives a fill of 0.5.
        pressView.fillAmount = Mathf.Clamp(pressCount / pressTime, 0f, 1f);
    }


    void FastControllUpdate()
    {

    }

    void DoFast()
    {
        // Adds 30 times the frame time on top of normal playback; at 60 fps that is about 0.5 s
        // per frame. The result is clamped just below the track length.
        float tempTime = MyGame.m.musicScenePlayer.GetMusicTime() + Time.deltaTime * 30;
        if (tempTime < MyGame.m.musicScenePlayer.GetMusicSumTime())
        {
            MyGame.m.musicScenePlayer.SetTrackTime(tempTime);
        }
        else
        {
            MyGame.m.musicScenePlayer.SetTrackTime(MyGame.m.musicScenePlayer.GetMusicSumTime() - 0.01f);
        }
    }
}
