/*
 * Drives a Spine SkeletonAnimation on track 0: it plays, queues and checks animations, swaps skins
 * and replaces the skeleton data. Story calls map an animation tag or an emoji value to a sequence
 * of animation names, taken either from inspector arrays or from fixed lists. PlayAnimationByArray
 * sets the first name and queues the rest, so the last one loops. Missing animations are logged by
 * SetAnimation and AddAnimation instead of thrown.
 */
using Spine;
using Spine.Unity;
using UnityEngine;
using UnityEngine.UI;

public class SpineBase : MonoBehaviour
{
    public SkeletonAnimation skeletonAnimationObject;

    /// <summary>
    /// Inspector lists of animation names for the born and dead story cues; each is played as a
    /// sequence by PlayAnimationByArray.
    /// </summary>
    public string[] spineAnimBornTag;
    public string[] spineAnimDeadTag;

    public string[] spineEmojiNoneTag;
    public string[] spineEmojiChallengeTag;
    public string[] spineEmojiControlledTag;
    public string[] spineEmojiDeletedTag;
    public string[] spineEmojiEquipTakeOutTag;
    public string[] spineEmojiSealed;

    public void PlayAnimation(string tag, bool isLoop)
    {
        // Unlike SetAnimation, this does not catch a missing name.
        skeletonAnimationObject.state.SetAnimation(0, tag, isLoop);
    }

    public bool CheckAnimation(string tag)
    {
        return tag == skeletonAnimationObject.AnimationName;
    }

    public void SwitchSkin(string tag)
    {
        skeletonAnimationObject.skeleton.SetSkin(tag);
    }

    public void SetAnimation(string tag, bool isLoop)
    {
        try
        {
            skeletonAnimationObject.state.SetAnimation(0, tag, isLoop);
        }
        catch
        {
            Debug.LogError("Evtadex: Animation not found: " + tag);
        }
    }

    public void StoryObjectPlayeSpineAnimation(string animationTag)
    {
        string[] sArray = null;
        switch (animationTag)
        {
            case "t_born":
                sArray = spineAnimBornTag;
                break;
            case "t_dead":
                sArray = spineAnimDeadTag;
                break;
            case "t_seal":
                // The fixed sequences below do not use the inspector arrays.
                sArray = new[] { "BeingSealed" };
                break;
            case "t_cast":
                sArray = new[] { "Cast", "Casting" };
                break;
            case "t_enter":
                sArray = new[] { "Enter", "Idle" };
                break;
            case "t_idle":
                sArray = new[] { "Idle" };
                break;
            // Unknown tags log an error and play nothing.
            default:
                Debug.LogError("沒有對應的animationTag");
                return;
        }

        PlayAnimationByArray(sArray);
    }

    public void StoryObjectPlayeSpineEmoji(StoryObjectEmoji storyObjectEmoji)
    {
        string[] sArray = null;
        switch (storyObjectEmoji)
        {
            case StoryObjectEmoji.None:
                sArray = spineEmojiNoneTag;
                break;
            case StoryObjectEmoji.Challenge:
                sArray = spineEmojiChallengeTag;
                break;
            case StoryObjectEmoji.Controlled:
                sArray = spineEmojiControlledTag;
                break;
            case StoryObjectEmoji.Deleted:
                sArray = spineEmojiDeletedTag;
                break;
            case StoryObjectEmoji.EquipTakeOut:
                sArray = spineEmojiEquipTakeOutTag;
                break;
            case StoryObjectEmoji.Sealed:
                sArray = spineEmojiSealed;
                break;
        }

        // Enum values not listed leave sArray null, which PlayAnimationByArray ignores; an
        // inspector array left empty also plays nothing.
        PlayAnimationByArray(sArray);
    }

    private void PlayAnimationByArray(string[] sArray)
    {
        if (sArray == null)
        {
            return;
        }

        // A single name loops. Several names play in order with only the last looping; for
        // example, t_enter plays Enter once and then loops Idle.
        if (sArray.Length == 1)
        {
            SetAnimation(sArray[0], true);
        }
        else if (sArray.Length > 1)
        {
            SetAnimation(sArray[0], false);
            for (int i = 1; i < sArray.Length; i++)
            {
                if (i == sArray.Length - 1)
                {
                    AddAnimation(sArray[i], true);
                }
                else
                {
                    AddAnimation(sArray[i], false);
                }
            }
        }
    }


    public void AddAnimation(string tag, bool isLoop)
    {
        Debug.Log("設定:" + tag + ":" + isLoop);
        try
        {
            // A delay of 0 queues the entry to follow the previous one on track 0.
            skeletonAnimationObject.AnimationState.AddAnimation(0, tag, isLoop, 0f);
        }
        catch
        {
            Debug.LogError("Evtadex: Animation not found: " + tag);
        }
    }


    public void SwitchSkeleton(SkeletonDataAsset skeletonDataAsset)
    {
        // The atlas and skeleton data caches are cleared before Initialize(true), so the component
        // rebuilds from the new asset instead of reusing loaded data.
        skeletonAnimationObject.skeletonDataAsset = skeletonDataAsset;
        foreach (AtlasAssetBase atlasAsset in skeletonAnimationObject.skeletonDataAsset.atlasAssets)
        {
            if (atlasAsset != null)
            {
                atlasAsset.Clear();
            }
        }

        skeletonAnimationObject.skeletonDataAsset.Clear();
        skeletonAnimationObject.Initialize(true);
    }
}
