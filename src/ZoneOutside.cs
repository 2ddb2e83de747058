/*
 * Uses the inspector's outside lines or, if that list is empty, its own OutsideLine components.
 * Start sets them up before base.Start, and Trigger makes each one collide.
 */
using UnityEngine;

public class ZoneOutside : Enity
{
    public OutsideLine[] customOutsideLine;
    OutsideLine[] outsideLine;
    protected override void Start()
    {
        if (customOutsideLine.Length != 0)
        {
            outsideLine = customOutsideLine;
        }
        else
        {
            outsideLine = GetComponents<OutsideLine>();
        }
        foreach (OutsideLine item in outsideLine)
        {
            item.Init();
            item.SetColor(new Color(1f, 1f, 1f),0f,1f);
        }
        if(blockColls.Length == 0)
        {
            // The fallback collects every Collider2D in the children and on this object.
            blockColls = GetComponentsInChildren<Collider2D>();
        }
        base.Start();
    }
    public void Trigger()
    {
        foreach(OutsideLine item in outsideLine)
            item.TriggerCollide();
    }
}
