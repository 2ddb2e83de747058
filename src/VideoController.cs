/*
 * Plays an in-game trailer on a VideoPlayer shown through a RawImage. PlayTrailerVideo picks the
 * clip by zone and language, stops both music players, locks player movement and sets
 * MyGame.gameStop; Update then shows the end card, holds the final frame, lets Enter skip ahead,
 * and on a later Enter opens the store page and returns to the main menu.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.Video;
public class VideoController : MonoBehaviour
{
    public VideoPlayer trailerVideoPlayer;
    public RawImage rawImage;
    [HideInInspector] public bool isPlayerTrailer;

    [Header("體驗版完結卡")]
    public GameObject enddingCut;

    // Use this for initialization
    void Start()
    {
        rawImage.enabled = false;
        enddingCut.SetActive(false);
    }

    // Update is called once per frame
    void Update()
    {
        if (isPlayerTrailer == true)
        {
            // Track 0's direct-output volume is reapplied every frame, so changes to the setting
            // take effect while the video plays.
            trailerVideoPlayer.SetDirectAudioVolume(0, MyGame.m.uiGameSetting.musicVolumeForVideoPlayer);
            if (trailerVideoPlayer.time >= 68)
            {
                if (enddingCut.activeSelf == false)
                {
                    enddingCut.SetActive(true);
                }
            }
            // At 75 seconds the time is clamped and the player paused, so the last frame stays on
            // screen until Enter is pressed.
            if (trailerVideoPlayer.time >= 75)
            {
                trailerVideoPlayer.time = 75;
                trailerVideoPlayer.Pause();
            }

            if (MyControll.m.ClickButton(BtnKey.Enter))
            {
                // Enter before 3 seconds, or between 66.8 and 68, does nothing; from 3 up to 66.8
                // it jumps to 66.8, and from 68 on it exits.
                if (trailerVideoPlayer.time >= 3 && trailerVideoPlayer.time < 66.8f)
                {
                    trailerVideoPlayer.time = 66.8f;
                }
                else if (trailerVideoPlayer.time >= 68)   //超過時間 前往購買頁面
                {
                    Application.OpenURL("https://store.steampowered.com/app/1487270/Last_Command");
                    rawImage.enabled = false;
                    trailerVideoPlayer.Stop();
                    MyGame.m.uiTransferBG.CoverGameScene(false, Color.black);
                    MyGame.m.uiListTabsManager.BackToMainMemu(true);
                    isPlayerTrailer = false;
                    enddingCut.SetActive(false);
                }
            }
        }
    }

    public void PreLoadVideoSource(VideoClip videoClip)
    {
        trailerVideoPlayer.clip = videoClip;
    }

    /// <summary>
    /// 有沒有片子
    /// </summary>
    public bool IsHasVideo()
    {
        if (trailerVideoPlayer.clip == null)
        {
            return false;
        }
        return true;
    }
    /// <summary>
    /// 刪掉影片
    /// </summary>
    public void Clear()
    {
        trailerVideoPlayer.clip = null;
    }

    /// <summary>
    /// 播放影片
    /// </summary>
    public void PlayTrailerVideo()
    {
        if (MyGame.m.resDataBase.currentVideoSourceRes != null)
        {
            string clipName = string.Empty;
            // Only the two Zone97 names set a clip name; Chinese and Simplified Chinese get
            // TrailerInGame, and every other language gets the _EN clip.
            switch (MyGame.m.mapZone.ZoneName)
            {
                case "Zone97":
                case "Zone97standard":
                    switch (MyGame.m.language)
                    {
                        case Language.CH:
                        case Language.CH_Simple:
                            clipName = "TrailerInGame";
                            break;
                        default:
                            clipName = "TrailerInGame_EN";
                            break;
                    }
                    break;
            }

            VideoClip clip = MyGame.m.resDataBase.currentVideoSourceRes.GetClip(clipName);
            MyGame.m.videoController.PreLoadVideoSource(clip);
        }
        else
        {
            // Returning here leaves playback, music, input locks and gameStop unchanged.
            Debug.LogError("沒有影片可以播");
            return;
        }

        isPlayerTrailer = true;

        MyGame.m.musicBattlePlayer.ForceStop();
        MyGame.m.musicScenePlayer.ForceStop();
        // Time is reset to 0 so each call starts from the beginning, even after an earlier run
        // paused at 75.
        trailerVideoPlayer.time = 0;
        trailerVideoPlayer.Play();
        StartCoroutine(IPlayTrailerVideo());


        //鎖角色
        MyGame.m.stand.isLockPlayerInputMove = true;
        MyGame.m.stand.isLockMoveControll = true;

        MyGame.gameStop = true;
    }

    IEnumerator IPlayTrailerVideo()
    {
        // The image is enabled only after a stop and replay about 0.45 seconds after the call, so
        // the RawImage stays hidden until this restart.
        yield return new WaitForSeconds(0.2f);
        trailerVideoPlayer.Stop();
        yield return new WaitForSeconds(0.25f);
        trailerVideoPlayer.Play();
        Debug.Log("開啟");
        rawImage.enabled = true;
    }

}
