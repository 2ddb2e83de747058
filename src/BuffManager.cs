/*
 * Keeps one BuffItem per tag name and calls every stored item's Update each frame from Unity's
 * Update.
 */
using System.Collections.Generic;
using UnityEngine;

public class BuffManager : MonoBehaviour
{
    private Dictionary<string, BuffItem> buffItemsPool = new Dictionary<string, BuffItem>();
    public void BuffStart(BuffItem buffItem)
    {
        string tag = buffItem.GetTagName();
        Debug.Log(tag);

        // A tag already stored restarts the stored item; the passed item is then not kept, so its
        // callbacks and times are not used.
        if (buffItemsPool.ContainsKey(tag))
        {
            buffItemsPool[tag].Start();
        }
        else
        {
            buffItemsPool.Add(buffItem.GetTagName(), buffItem);
            buffItem.Start();
        }
    }
    public void BuffCancel(BuffItem buffItem)
    {
        string tag = buffItem.GetTagName();
        Debug.Log(tag);
        buffItemsPool[tag].Stop();
    }

    private void Update()
    {
        foreach (var item in buffItemsPool.Values)
        {
            item.Update();
        }
    }

    public void CurrentLog()
    {
        foreach (var item in buffItemsPool.Values)
        {
            item.GetLog();
        }
    }

}
