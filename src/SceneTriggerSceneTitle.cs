/*
 * Shows titleName as the scene title when the player enters.
 */
using Cinemachine;
using UnityEngine;
using UnityEngine.UI;

public class SceneTriggerSceneTitle : SceneTriggerBase
{
    public string titleName;

    protected override void Start()
    {
        base.Start();
    }

    public override bool Trigger()
    {
        if (CheckTrigger())
        {
            // If that title is already set, the banner is not reopened. This still counts as a
            // successful trigger.
            if (MyGame.m.uiSceneTitle.CheckTitleIsSame(titleName)) { return true; }
            MyGame.m.uiSceneTitle.Set(titleName);
            MyGame.m.uiSceneTitle.Open();
            return true;
        }
        else { return false; }
    }
}
