/*
 * When its gate passes, marks section _index of the current zone as active on the map UI. It logs
 * the zone name joined with the index on every call, even when the gate fails.
 */
using Cinemachine;
using UnityEngine;
using UnityEngine.UI;

public class SceneTriggerMapSection : SceneTriggerBase
{
    [SerializeField] private int _index;

    public override bool Trigger()
    {
        Debug.Log(MyGame.m.mapZone.ZoneName + _index);

        if (CheckTrigger())
        {
            MyGame.m.uiMap.SetMapSectionActive(MyGame.m.mapZone.ZoneName, _index);
            return true;
        }
        else { return false; }
    }
}
