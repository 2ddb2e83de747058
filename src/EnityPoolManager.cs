/*
 * Keeps two reuse lists of entities. Any entity that is a PermanentObject goes to its own list,
 * where it is found by spawn position and tag. Every other entity goes to a general pool, where it
 * is found by tag. Add, remove and clear route by runtime type, so GetItemFromPool never returns a
 * PermanentObject.
 */
using System.Collections.Generic;
using UnityEngine;

public class EnityPoolManager : MonoBehaviour
{
    private List<Enity> enitysPool = new List<Enity>();
    private List<PermanentObject> permanentObjectList = new List<PermanentObject>();
    public void AddToPool(Enity enity)
    {
        // Adding does not check for duplicates: an entity added twice is stored twice, and
        // RemoveFromPool then drops only the first copy.
        switch (enity)
        {
            case PermanentObject x:
                {
                    permanentObjectList.Add(x);
                    break;
                }
            default:
                enitysPool.Add(enity);
                break;
        }
    }
    public bool RemoveFromPool(Enity enity)
    {
        switch (enity)
        {
            case PermanentObject x:
                {
                    return permanentObjectList.Remove(x);
                }
            default:
                return enitysPool.Remove(enity);
        }

    }

    public PermanentObject GetPermanentInPool(Vector2 bornPos, string tagName)
    {
        foreach (PermanentObject item in permanentObjectList)
        {
            if (item.CheckID(bornPos, tagName))
            {
                return item;
            }
        }
        return null;
    }
    /// <summary>
    /// Returns the first entity, in insertion order, that has a matching tag and an inactive
    /// GameObject; active matches are skipped, and null means none is free.
    /// </summary>
    public Enity GetItemFromPool(string tagName)
    {
        foreach (Enity item in enitysPool)
        {
            if (tagName == item.tagName)
            {
                if (!item.gameObject.activeSelf)
                {
                    return item;
                }
            }
        }
        return null;
    }
    public void ClearPool()
    {
        enitysPool.Clear();
        permanentObjectList.Clear();
    }
}
