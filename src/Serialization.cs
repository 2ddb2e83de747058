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

/// <summary>
/// The dictionary form: JsonUtility cannot serialize a Dictionary, so the pairs are kept as two
/// parallel lists, keys[i] belonging to values[i].
/// </summary>
[System.Serializable]
public class Serialization<TKey, TValue>
{
    [SerializeField]
    List<TKey> keys;
    [SerializeField]
    List<TValue> values;

    public Dictionary<TKey, TValue> ToDictionary()
    {
        Dictionary<TKey, TValue> target = new Dictionary<TKey, TValue>();
        for (int i = 0; i < keys.Count; i++)
        {
            target[keys[i]] = values[i];
        }
        return target;
    }

    public Serialization(Dictionary<TKey, TValue> target)
    {
        this.keys = new List<TKey>(target.Keys);
        this.values = new List<TValue>(target.Values);
    }
}
