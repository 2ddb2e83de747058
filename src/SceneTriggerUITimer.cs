/*
 * Begins or ends a timed run when the base-class check passes: Trigger then starts one coroutine,
 * chosen by isTriggerOn, and returns true; otherwise it returns false and does nothing. Starting
 * opens and runs the countdown. Ending stops the countdown, stores and saves the zone's time,
 * shows that time, and then returns to the main menu.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class SceneTriggerUITimer : SceneTriggerBase
{
    public bool isTriggerOn = false;

    protected override void Start()
    {
        base.Start();
    }

    public override bool Trigger()
    {
        if (CheckTrigger())
        {
            if (isTriggerOn)
            {
                StartCoroutine(IPerformerStart());
            }
            else
            {
                StartCoroutine(IPerformerEnd());
            }

            return true;
        }

        return false;
    }
    IEnumerator IPerformerStart()
    {
        SoundManager.m.Play("scene_interactiveShort", true);
        MyGame.m.uiTimerCountDown.Open();
        MyGame.m.uiTimerCountDown.StartCount();
        MyGame.m.uiTransferBG.Flash(Color.white, 0.25f);
        yield return new WaitForSeconds(1);
    }
    IEnumerator IPerformerEnd()
    {
        SoundManager.m.Play("scene_goal", true);
        MyGame.m.uiTimerCountDown.StopCount();
        MyGame.m.uiSpecialMode.AddRecord(MyGame.m.mapZone.ZoneName, MyGame.m.uiTimerCountDown.GetCount());
        MyGame.m.uiSpecialMode.SaveRecord();
        MyGame.m.uiTransferBG.Flash(Color.white, 0.25f);
        MyGame.m.canvasUIEventTimeGoal.SetText(MyGame.m.uiTimerCountDown.GetString());
        MyGame.m.canvasUIEventTimeGoal.Open();

        // Buttons stay blocked through the 4-second sequence below (0.5 + 0.8 + 2.7 s) before the
        // return to the main menu; nothing in this method clears the flag.
        MyControll.m.isBlockBtn = true;
        yield return new WaitForSeconds(0.5f);
        SoundManager.m.Play("scene_goalEX", true);
        yield return new WaitForSeconds(0.8f);
        SoundManager.m.Play("scene_goalEnd", true);
        yield return new WaitForSeconds(2.7f);

        MyGame.m.uiListTabsManager.BackToMainMemu(true);
    }
    
}
