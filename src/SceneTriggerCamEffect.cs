/*
 * Plays a screen-wave effect of the given type and duration once, on the first Trigger call.
 */
using Cinemachine;
using UnityEngine;
using UnityEngine.UI;

public class SceneTriggerCamEffect : Enity
{
    public int type;
    public float duration = 1;
    private bool hasTrigger;
    public void Trigger()
    {
        if (hasTrigger) { return; }
        ShakeManager.m.WaveScreen(type, duration);
        hasTrigger = true;
    }
}
