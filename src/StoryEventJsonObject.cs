/// <summary>
/// Holds a serializable snapshot of a story event: zone and tag names, dead and talk-trigger flags,
/// phase, and one entry per story object giving its local position, found flag and emoji, all
/// filled by Set.
/// </summary>
[System.Serializable]
public class StoryEventJsonObject
{
    public string zoneTag;
    public string tagName;
    public bool isDead;
    public bool hasTalkTrigger;
    public int phase;

    public StoryObjectJsonObject[] storyObjectJsonObjects;

    public void Set(string zoneTag, string tagName, bool isDead, bool hasTalkTrigger, int phase, StoryObject[] storyObjects)
    {
        this.zoneTag = zoneTag;
        this.tagName = tagName;
        this.isDead = isDead;
        this.hasTalkTrigger = hasTalkTrigger;
        this.phase = phase;
        // Each Set call makes a new array, so the entries follow the order of storyObjects.
        storyObjectJsonObjects = new StoryObjectJsonObject[storyObjects.Length];
        for (int i = 0; i < storyObjects.Length; i++)
        {
            storyObjectJsonObjects[i] = new StoryObjectJsonObject(storyObjects[i].transform.localPosition, storyObjects[i].HasFound, storyObjects[i].storyObjectEmoji);
        }
    }
}
