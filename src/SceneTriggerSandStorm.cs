/*
 * Turns the sand storm effect on or off according to isTriggerOn when its trigger gate passes.
 */
using Cinemachine;
using InControl;
using UnityEngine;
using UnityEngine.UI;

public class SceneTriggerSandStorm : SceneTriggerBase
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
            ShakeManager.m.SwitchSandStorm(isTriggerOn);
            return true;
        }
        else { return false; }
    }
}
