/*
 * Serializable struct wrapping one sprite reference so it can be set in the inspector.
 */
using UnityEngine;

[System.Serializable]
public struct SpriteDicObject
{
    public Sprite sprite;
}
