/*
 * A timed buff that counts down from its duration each frame after Start. It runs OnBuffEnd when
 * the count drops below zero and can run OnRateAction every rateTime seconds while active. Update
 * is driven from outside and does nothing while inactive; calling Start again restarts the full
 * duration.
 */
using UnityEngine;
using System;


public class BuffItem
{
    private string tagName;

    private bool _isActive;

    public bool isActive
    {
        get
        {
            return _isActive;
        }
    }



    private float count;
    private float time;

    private float rateTime;
    private float rateCount;

    private Action OnBuffEnd;
    private Action OnRateAction;

    private bool isRateActionOnTime;
    public BuffItem(string tag, float time, Action OnBuffEnd, float rateTime = 1f, Action OnRateAction = null, bool isRateActionOnTime = false)
    {
        tagName = tag;
        this.OnBuffEnd = OnBuffEnd;
        this.OnRateAction = OnRateAction;

        this.time = time;
        this.rateTime = rateTime;

        this.isRateActionOnTime = isRateActionOnTime;
    }

    public void Start()
    {
        _isActive = true;
        count = time;
        rateCount = 0;
        // With isRateActionOnTime set, the rate action also fires immediately on Start.
        if (isRateActionOnTime == true)
        {
            if (OnRateAction != null)
            {
                OnRateAction();
            }
        }
    }

    public void Stop()
    {
        _isActive = false;
        count = 0;
        rateCount = 0;
    }
    public void Update()
    {
        if (_isActive == false) return;

        count -= Time.deltaTime;
        if (count < 0)
        {
            _isActive = false;
            if (OnBuffEnd != null)
            {
                Debug.Log("XXX  tagName 時間結束");
                OnBuffEnd();
            }
            // With isRateActionOnTime set, the expiring frame returns here. Otherwise that frame
            // still advances the rate timer and may run OnRateAction once more.
            if (isRateActionOnTime == true) return;
        }

        if (OnRateAction != null)
        {
            rateCount += Time.deltaTime;
            // rateCount resets to 0 rather than subtracting rateTime, so any overshoot past
            // rateTime is dropped.
            if (rateCount > rateTime)
            {
                rateCount = 0;
                OnRateAction();
            }
        }
    }
    public string GetLog()
    {
        return string.Format("{0} : {1} : {2} ({3})", tagName, _isActive, count, time);
    }

    public string GetTagName()
    {
        return tagName;
    }
}
