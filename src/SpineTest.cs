/*
 * Test driver that maps keys to the same action on two Spine wrappers, a scene one and a UGUI one,
 * so their animation, skin and skeleton switches can be compared side by side.
 */
using Spine.Unity;
using UnityEngine;
using UnityEngine.UI;

public class SpineTest : MonoBehaviour
{
    public SpineBase spineBase;
    public SpineBaseUGUI skeletonGraphic;

    public SkeletonDataAsset skeletonDataAsset01;
    public SkeletonDataAsset skeletonDataAsset02;

    // Update is called once per frame
    void Update()
    {
        if (Input.GetKeyDown(KeyCode.A))
        {
            spineBase.PlayAnimation(MyHash.spineAttack, true);
            skeletonGraphic.PlayAnimationEX(MyHash.spineAttack, true);
        }
        if (Input.GetKeyDown(KeyCode.S))
        {
            spineBase.PlayAnimation(MyHash.spineIdle, true);
            // For S and D the UI wrapper is given literal animation paths instead of the shared
            // hashes, so the two wrappers play different clips.
            skeletonGraphic.PlayAnimationEX("Meddle/fe/Fe_Anger1", true);
        }
        if (Input.GetKeyDown(KeyCode.D))
        {
            // Same clip as A, but with false instead of true as the second argument.
            spineBase.PlayAnimation(MyHash.spineAttack, false);
            skeletonGraphic.PlayAnimationEX("Meddle/fe/Fe_Hurt", true);
        }
        if (Input.GetKeyDown(KeyCode.F))
        {
            spineBase.SwitchSkin("weapon/sword");
            skeletonGraphic.SwitchSkin("Fe");
        }
        if (Input.GetKeyDown(KeyCode.G))
        {
            spineBase.SwitchSkin("default");
            skeletonGraphic.SwitchSkin("default");
        }
        if (Input.GetKeyDown(KeyCode.H))
        {
            spineBase.SwitchSkeleton(skeletonDataAsset01);
            skeletonGraphic.SwitchSkeleton(skeletonDataAsset01);
        }
        if (Input.GetKeyDown(KeyCode.J))
        {
            spineBase.SwitchSkeleton(skeletonDataAsset02);
            skeletonGraphic.SwitchSkeleton(skeletonDataAsset02);
        }
    }
}
