/*
 * Asset that only holds an array of story text assets.
 */
using UnityEngine;

[CreateAssetMenu(menuName = "StoryAssetData")]
public class StoryAssetData : ScriptableObject
{
    public TextAsset[] textAssetRes;
}
