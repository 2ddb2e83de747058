/*
 * Keeps a bounded list of items in insertion order and drops the oldest entry at the front when
 * the limit is reached. AddItemDontSame first removes any entry with the same ToString text, so a
 * repeated item moves to the newest end instead of appearing twice. RefreshPick and GetItem select
 * one entry by a 1-based position.
 */
using System.Collections.Generic;
using System;
using Sirenix.OdinInspector;

public class LimitList<T>
{
    private int limitSize;
    private int indexPick;
    private List<T> list = new List<T>();

    public LimitList(int size)
    {
        limitSize = size;
        indexPick = 0;
    }


    public void AddItem(T obj)
    {
        //清空
        if (list.Count >= limitSize)
        {
            // Removing index 0 drops the oldest entry. For example, with limit 3 and [a,b,c],
            // adding d gives [b,c,d].
            list.RemoveAt(0);
        }
        list.Add(obj);
    }
    public void AddItemDontSame(T obj)
    {
        RemoveAt(obj);
        //清空
        if (list.Count >= limitSize)
        {
            list.RemoveAt(0);
        }
        list.Add(obj);
    }

    /// <summary>
    /// Appends limitSize copies of obj on top of whatever the list already holds.
    /// </summary>
    public void Full(T obj)
    {
        for (int i = 0; i < limitSize; i++)
        {
            list.Add(obj);
        }
    }

    public T GetItemAt(int index)
    {
        return list[index];
    }

    public T GetItem()
    {
        return list[indexPick];
    }

    /// <summary>
    /// A size of 0 is ignored. Shrinking below the current count keeps the oldest entries, so
    /// [a,b,c,d] with size 2 becomes [a,b].
    /// </summary>
    public void RefreshSize(int size)
    {
        if (size == 0)
        {
            return;
        }
        if (limitSize == size)
        {
            return;
        }
        if (size < list.Count)
        {
            list.RemoveRange(size, list.Count - size);
        }
        limitSize = size;
    }

    /// <summary>
    /// pick is 1-based: pick 1 makes GetItem return list[0].
    /// </summary>
    public void RefreshPick(int pick)
    {
        if (indexPick == pick - 1)
        {
            return;
        }
        indexPick = pick - 1;
    }

    public void DebugShow()
    {
        UnityEngine.Debug.Log("-----------");

        foreach (T item in list)
        {
            UnityEngine.Debug.Log(item);
        }
    }

    public int CountItem()
    {
        return list.Count;
    }

    public void Clear()
    {
        list.Clear();
    }

    /// <summary>
    /// Returns the internal list itself, so changes made through it bypass the limit.
    /// </summary>
    public List<T> GetList()
    {
        return list;
    }
    public bool IsFull()
    {
        return list.Count == limitSize;
    }

    public T GetItemNewest()
    {
        return list[list.Count - 1];
    }


    public void RemoveAt(T obj)
    {
        if (list.Count == 0)
        {
            return;
        }
        int pickIndex = -1;
        for (int i = 0; i < list.Count; i++)
        {
            // Entries match by their ToString text rather than by reference or Equals, and only
            // the first match is removed.
            if (obj.ToString() == list[i].ToString())
            {
                pickIndex = i;
                break;
            }
        }
        if (pickIndex == -1)
        {
            return;
        }
        try
        {
            list.RemoveAt(pickIndex);
        }
        catch
        {
            UnityEngine.Debug.LogError(string.Format("壞了:{0} limitSize:{1} Count:{2}", pickIndex, limitSize, list.Count));
        }

    }
}
