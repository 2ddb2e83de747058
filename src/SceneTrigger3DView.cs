/*
 * When its trigger gate passes, switches the follow camera into or out of 3D view according to
 * isTriggerOn, and reports whether it fired.
 */
using Cinemachine;
using InControl;
using UnityEngine;
using UnityEngine.UI;

public class SceneTrigger3DView : SceneTriggerBase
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
            MyGame.m.cameraFollow.Switch3DView(isTriggerOn);
            return true;
        }
        return false;
    }

}
