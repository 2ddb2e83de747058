/*
 * Turns the night effect on or off according to isTriggerOn. It sets both the level loader's flag
 * and ShakeManager's visual effect, so the two stay in step.
 */
using Cinemachine;
using InControl;
using UnityEngine;
using UnityEngine.UI;

public class SceneTriggerNightEffect : SceneTriggerBase
{
    public bool isTriggerOn;
    protected override void Start()
    {
        base.Start();
    }

    public override bool Trigger()
    {
        if (CheckTrigger())
        {
            MyGame.m.toolLoadMusicLevel.isNightEffect =  isTriggerOn;
            ShakeManager.m.NightEffect(isTriggerOn);
            return true;
        }
        else { return false; }
    }
}
