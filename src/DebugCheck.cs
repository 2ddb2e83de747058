/*
 * Developer-only keyboard shortcuts. DebugKeyUpdate polls numpad keys 0–9 and the 1 key on each
 * call to toggle collision, the FPS display and the camera view, hide battle UI, queue message
 * options, step a test dialogue script and check for test folders. The dialogue helpers share
 * debugLines and lineIndex: an init method loads a language package and sets lineIndex to -1, and
 * each later play call may move the index before showing that line, so an init key must be pressed
 * before the play keys. Every action reads or drives the global MyGame.m instance.
 */
using System.Collections.Generic;
using System.Xml.Schema;
using DG.Tweening;
using TMPro;
using UnityEngine;

public class DebugCheck : MonoBehaviour
{
    /// <summary>
    /// Position in debugLines of the line last shown; it is -1 after an init, so the first
    /// advancing play call shows index 0.
    /// </summary>
    int lineIndex = 0;
    List<string> debugLines = new List<string>();
    /// <summary>
    /// 其他Debug
    /// </summary>
    public void DebugKeyUpdate()
    {
        #region 燈 開發者專用 
        if (Input.GetKeyDown(KeyCode.Keypad0))
        {
            MyGame.m.stand.ignoreEveryColl = !MyGame.m.stand.ignoreEveryColl;

        }
        if (Input.GetKeyDown(KeyCode.Keypad1))
        {
            FPStool fPStool = GetComponent<FPStool>();
            fPStool.isShowFps = !fPStool.isShowFps;
            // Only the FPS flag toggles; the object named version is deactivated on each press and
            // nothing here turns it back on.
            GameObject.Find("version").SetActive(false);
        }


        if (Input.GetKeyDown(KeyCode.Keypad2))
        {
            // Hides the battle outlines, HP bars, skill tip, compass and program title, and clears
            // the bottom battle tip text; nothing in this class shows them again.
            MyGame.m.battleOutsideLine.Hide();
            MyGame.m.battleBlueOutsideLine.Hide();
            MyGame.m.uiPlayerHp.Hide();
            MyGame.m.uiSkillTip.Hide();
            MyGame.m.uiProgramTitle.Close();
            MyGame.m.uiBattleMessage.ClearTextInBattleTipBottom();
            MyGame.m.uiBossHp.Hide();
            MyGame.m.uiMapCompass.Close();
        }


        if (Input.GetKeyDown(KeyCode.Keypad3))
        {
            // Passes the negation of the current 3D flag, so each press flips between the two
            // views.
            MyGame.m.cameraFollow.Switch3DView(!MyGame.m.cameraFollow.is3DViwe);
        }


        if (Input.GetKeyDown(KeyCode.Keypad4))
        {



            MyGame.m.SwitchColorBlind(ColorBlindMode.NormalVision);

            Debug.Log("???");

            MyGame.m.uiMessageCall.AddOption(MyGame.m.resDataBase.GetEventAssetData("msg_ch01_Fe_04_Maybe"));
            MyGame.m.uiMessageCall.AddOption(MyGame.m.resDataBase.GetEventAssetData("msg_ch04_Tp_02_GoAction"));

            MyGame.m.uiMessageCall.AddOption(MyGame.m.resDataBase.GetEventAssetData("msg_ch03_Samurai_03_AboutLeader02"));

            MyGame.m.uiMessageCall.AddOption(MyGame.m.resDataBase.GetEventAssetData("msg_ch04_Tp_01_AboutHonest02"));


        }
        if (Input.GetKeyDown(KeyCode.Keypad5))
        {
            MyGame.m.uiBattleMessage.ClearBattleTalker();
        }
        if (Input.GetKeyDown(KeyCode.Keypad6))
        {
            InitBattleDrama();
        }

        if (Input.GetKeyDown(KeyCode.Keypad7))
        {
            PlayBattleDrama();
        }

        if (Input.GetKeyDown(KeyCode.Keypad8))
        {
            // Steps back through whichever package the last init call loaded, showing the line
            // through the story text path rather than the battle one.
            PlayDramaBack();
        }

        if (Input.GetKeyDown(KeyCode.Keypad9))
        {

            MyGame.m.tutorial.Init();
        }


        if (Input.GetKeyDown(KeyCode.Alpha1))
        {
            // Rebuilds the parent of the current folder. For example, C:\A\B\C splits into C:, A,
            // B and C; i=1 and i=2 append \A and \B, and the last segment is replaced by a
            // trailing backslash, giving C:\A\B\.
            string[] path = CommonOperateFile.GetCurrentFolderPath().Split('\\');
            string streaming = path[0];
            for (int i = 1; i < path.Length; i++)
            {
                if (i == path.Length - 1)
                {
                    streaming += "\\";

                }
                else
                {
                    streaming = streaming + "\\" + path[i];
                }
            }
            Debug.Log(streaming);


            // Only checks whether each test folder exists under that parent folder and logs the
            // result; nothing is created.
            CommonOperateFile.CheckDirectory(streaming + "\\TEVI");
            CommonOperateFile.CheckDirectory(streaming + "\\Crying Pony");
            CommonOperateFile.CheckDirectory(streaming + "\\UnderTale");
            CommonOperateFile.CheckDirectory(streaming + "\\星詠之詩 Demo");
        }
        #endregion
    }

    #region 播放滾動文字的方法
    void InitDrama()
    {
        debugLines = MyGame.m.resDataBase.DebugGetLanguageAssetDataPackage("langStoryCh05", 1);
        lineIndex = -1;

    }



    //劇情推進伺服器
    void PlayDrama()
    {
        TalkLine talkLine = new TalkLine();

        // lineIndex advances only once every NPC talk line has finished; otherwise the current
        // line is shown again.
        if (MyGame.m.uiBattleMessage.CheckAllTalkinDone(Talker.NpcTalker))
            lineIndex++;

        MyGame.m.uiBattleMessage.SetTextStory(talkLine, GameKeyWord.KeyTagCoverted(debugLines[lineIndex]), "測試排版", transform, 0);

        Debug.Log($"{lineIndex}/{debugLines.Count}");
    }
    void PlayDramaBack()
    {
        TalkLine talkLine = new TalkLine();

        if (MyGame.m.uiBattleMessage.CheckAllTalkinDone(Talker.NpcTalker))
            lineIndex--;

        MyGame.m.uiBattleMessage.SetTextStory(talkLine, GameKeyWord.KeyTagCoverted(debugLines[lineIndex]), "測試排版", transform, 0);

        Debug.Log($"{lineIndex}/{debugLines.Count}");
    }
    #endregion

    #region 戰鬥滾動文字(對話框)方法
    void InitBattleDrama()
    {
        debugLines = MyGame.m.resDataBase.DebugGetLanguageAssetDataPackage("langBossInBattle", 2);

        lineIndex = -1;

    }



    //劇情推進伺服器
    void PlayBattleDrama()
    {
        // Advances only when the battle text reports it is done, so a press in the middle of a
        // line shows the same line again.
        if (MyGame.m.uiBattleMessage.CheckTextBattleDone())
            lineIndex++;

        MyGame.m.uiBattleMessage.SetTextBattle(debugLines[lineIndex]);

        Debug.Log($"{lineIndex}/{debugLines.Count}");
    }
    #endregion
}
