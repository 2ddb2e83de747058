/*
 * Stores one story object's local position, found flag and emoji as public fields, set once by the
 * constructor.
 */
using UnityEngine;

[System.Serializable]
public class StoryObjectJsonObject
{
    public Vector3 storyObjectsPos;
    public bool hasFound;
    public StoryObjectEmoji storyObjectEmoji;

    public StoryObjectJsonObject(Vector3 storyObjectsPos, bool hasFound, StoryObjectEmoji storyObjectEmojis)
    {
        this.storyObjectsPos = storyObjectsPos;
        this.hasFound = hasFound;
        storyObjectEmoji = storyObjectEmojis;

    }
}
