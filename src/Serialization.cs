using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Wraps a list so JsonUtility, which cannot take a bare List at the root, can serialize it.
/// </summary>
[System.Serializable]
public class Serialization<T>
{
    [SerializeField]
    List<T> target;
    public List<T> ToList() { return target; }

    public Serialization(List<T> target)
    {
        this.target = target;
    }
}
