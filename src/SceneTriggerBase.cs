/*
 * Base class for scene triggers. It supplies the CheckTrigger gate, which derived Trigger
 * overrides call first, and no-op Trigger and CancelTrigger defaults.
 */
using Cinemachine;
using UnityEngine;
using UnityEngine.UI;

public class SceneTriggerBase : Enity
{
    [Header("目前因為讀存檔問題不支援isRepeat = false")]
    public bool isRepeat;
    private bool hasTrigger;

    protected override void Start()
    {
        base.Start();
    }

    /// <summary>
    /// With isRepeat set, this returns true on every call. Without it, the first call returns true
    /// and later calls return false until a derived class calls CancelHasTrigger.
    /// </summary>
    public bool CheckTrigger()
    {
        if (hasTrigger)
        {
            return false;
        }
        if (!isRepeat)
        {
            hasTrigger = true;
        }
        return true;
    }

    protected void CancelHasTrigger()
    {
        hasTrigger = false;
    }

    /// <summary>
    /// The default does nothing and returns false, so a plain base instance never reports a firing.
    /// </summary>
    public virtual bool Trigger()
    {
        return false;
    }
    public virtual void CancelTrigger()
    {
        return;
    }
}
