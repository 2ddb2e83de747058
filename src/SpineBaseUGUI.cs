/*
 * Controls a UI SkeletonGraphic: it sets and queues animations on track 0, swaps skins and
 * skeleton data, and switches by name between the original material and optional black, broken or
 * glitch ones. The original material is captured in Start. SwitchMat falls back to it for an empty
 * or unknown tag, or when the named material is unassigned. HideClear plays an exit animation for
 * big images before settling on Default.
 */
using Spine;
using Spine.Unity;
using UnityEngine;
using UnityEngine.UI;
using static UnityEngine.UI.Image;

public class SpineBaseUGUI : MonoBehaviour
{
    [Header("立繪有特殊處理")]
    public bool isBigImage = false;
    public SkeletonGraphic skeletonGraphic;
    Material originMat;
    public Material matSpineBlack;
    public Material matSpineBroken;
    public Material spineMatGlitch;
    float smoothTime = 0.1f;
    private Color currentColor;
    private float targetAlpha;
    private float alpha;
    private float velocity;
    private void Start()
    {
        originMat = skeletonGraphic.material;
    }

    public void SetAnimation(string tag, bool isLoop)
    {
        try
        {
            skeletonGraphic.AnimationState.SetAnimation(0, tag, isLoop);
            targetAlpha = 1;
        }
        catch
        {
            Debug.LogError("Evtadex: Animation not found: " + tag);
        }
    }
    public void AddAnimation(string tag, bool isLoop)
    {
        try
        {
            skeletonGraphic.AnimationState.AddAnimation(0, tag, isLoop, 0f);
        }
        catch
        {
            Debug.LogError("Evtadex: Animation not found: " + tag);
        }
    }
    public void PlayAnimationEX(string tag, bool isLoop)
    {
        skeletonGraphic.AnimationState.SetAnimation(0, tag, isLoop);
        if (!isLoop)
        {
            // A one-shot animation is followed by the looping idle named in MyHash.spineIdle;
            // looping ones are left to run.
            skeletonGraphic.AnimationState.AddAnimation(0, MyHash.spineIdle, true, 0f);
        }
    }

    public bool CheckAnimation(string tag)
    {
        // Checks the configured startingAnimation, not whatever is currently playing.
        return tag == skeletonGraphic.startingAnimation;
    }
    public void SwitchSkin(string tag)
    {
        try
        {
            skeletonGraphic.Skeleton.SetSkin(tag);
            // The setup pose resets slot attachments to the new skin, and LateUpdate redraws it
            // without waiting for the next frame.
            skeletonGraphic.Skeleton.SetSlotsToSetupPose();
            skeletonGraphic.LateUpdate();
        }
        catch
        {
            Debug.LogError("tag: " + tag + " 沒有對應Spine " + gameObject.name + "的東西:");
        }
    }

    public void SwitchMat(string tagName)
    {
        // Starting from the original means a named material that is unassigned leaves the original
        // in place; for example, Black without matSpineBlack keeps the original.
        Material mat = originMat;

        if (string.IsNullOrEmpty(tagName))
        {
            mat = originMat;
        }
        else
        {
            switch (tagName)
            {
                case "Black":
                    if (matSpineBlack)
                    {
                        mat = matSpineBlack;
                    }
                    break;

                case "Broken":
                    if (matSpineBroken)
                    {
                        mat = matSpineBroken;
                    }
                    break;

                case "Glitch":
                    if (spineMatGlitch)
                    {
                        mat = spineMatGlitch;
                    }
                    break;
                default:
                    mat = originMat;
                    break;
            }
        }

        skeletonGraphic.material = mat;
    }

    public void SwitchSkeleton(SkeletonDataAsset skeletonDataAsset)
    {
        skeletonGraphic.skeletonDataAsset = skeletonDataAsset;
        // The cached atlas and skeleton data are cleared so Initialize(true) rebuilds from the new
        // asset.
        foreach (AtlasAssetBase atlasAsset in skeletonGraphic.skeletonDataAsset.atlasAssets)
        {
            if (atlasAsset != null)
            {
                atlasAsset.Clear();
            }
        }
        skeletonGraphic.skeletonDataAsset.Clear();
        skeletonGraphic.Initialize(true);
    }

    void Update()
    {

    }

    public void HideClear()
    {
        if(isBigImage)
        {
            // End plays once, and Default is queued after it to play once too.
            SetAnimation("End", false);
            AddAnimation("Default", false);
        }
        else
        {
            SetAnimation("Default", false);
        }
    }
    public void End()
    {
        SetAnimation("End", false);
    }
}
