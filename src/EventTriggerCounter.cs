/*
 * Counts occurrences against the needCount of an EventAssetData. The asset's tagEventName is kept
 * so that ReloadEventAssetData can look the runtime asset up again in the resource database. Reset
 * clears count and hasDone but leaves hasMessageCall as it is.
 */
using System.Runtime.CompilerServices;
using UnityEngine;
using System;

[Serializable]
public class EventTriggerCounter //敵人關卡 使自由間得計數器
{
    public int count;
    public bool hasDone;
    public bool hasMessageCall;
    public string assetTagName;
    //runTime
    public EventAssetData asset;
    public EventTriggerCounter(EventAssetData eventAssetData)
    {
        this.asset = eventAssetData;
        this.assetTagName = eventAssetData.tagEventName;
    }
    public void ReloadEventAssetData()
    {
        this.asset = MyGame.m.resDataBase.GetEventAssetData(this.assetTagName);
    }
    public void AddCount()
    {
        this.count++;
    }
    public void Reset()
    {
        this.count = 0;
        this.hasDone = false;
    }
    /// <summary>
    /// Becomes true once count reaches needCount; with needCount 3, the third AddCount makes it
    /// true. asset must be set before this is called.
    /// </summary>
    public bool CheckCountDown()
    {
        if(this.count >= this.asset.needCount)
        {
            return true;
        }
        return false;
    }
}
