/*
 * Snapshots a story event for serialization: its zone tag, event counter tag name, phase and 2D
 * position, plus each story object's local position, found flag and emoji, copied into public
 * fields by Set.
 */
using UnityEngine;

[System.Serializable]
public class StoryEventDerivativeObject
{
    public string zoneTag;
    public string eventCounterTagName;
    public int phase;

    public Vector2 pos;

    public StoryObjectJsonObject[] storyObjectJsonObjects;

    public void Set(string zoneTag, string eventCounterTagName, int phase, Vector2 pos, StoryObject[] storyObjects)
    {
        this.zoneTag = zoneTag;
        this.eventCounterTagName = eventCounterTagName;

        this.phase = phase;
        this.pos = pos;
        // Set rebuilds the array on every call and drops any earlier snapshot; an empty
        // storyObjects gives an empty array, while null throws on Length.
        storyObjectJsonObjects = new StoryObjectJsonObject[storyObjects.Length];
        for (int i = 0; i < storyObjects.Length; i++)
        {
            storyObjectJsonObjects[i] = new StoryObjectJsonObject(storyObjects[i].transform.localPosition, storyObjects[i].HasFound, storyObjects[i].storyObjectEmoji);
        }
    }
}
