// Stand-in for Spine's Unity components (Spine.Unity): SkeletonAnimation, SkeletonGraphic and their data assets keep the skeleton data, skin and animation state set on them; they draw nothing.
using Spine;
using UnityEngine;
using UnityEngine.UI;

namespace Spine.Unity
{
    public class AtlasAssetBase : ScriptableObject
    {
        /// <summary>
        /// Empty here; Spine's atlas assets drop their loaded atlas data on Clear.
        /// </summary>
        public void Clear()
        {
        }
    }

    public class SkeletonDataAsset : ScriptableObject
    {
        public AtlasAssetBase[] atlasAssets = new AtlasAssetBase[0];

        public void Clear()
        {
        }
    }

    public class SkeletonRenderer : MonoBehaviour
    {
        public SkeletonDataAsset skeletonDataAsset;
        public Skeleton skeleton;

        protected virtual void Awake()
        {
            Initialize(true);
        }

        /// <summary>
        /// Ignores skeletonDataAsset, unlike Spine's, which builds the skeleton from that asset's
        /// data: here overwrite or a missing skeleton just gives an empty Skeleton.
        /// </summary>
        public virtual void Initialize(bool overwrite)
        {
            if (overwrite || skeleton == null)
            {
                skeleton = new Skeleton();
            }
        }
    }

    public class SkeletonAnimation : SkeletonRenderer
    {
        public AnimationState state;

        public AnimationState AnimationState
        {
            get { return state; }
        }

        // The animation now on track 0.
        public string AnimationName
        {
            get
            {
                var current = state == null ? null : state.GetCurrent(0);
                return current == null ? null : current.Animation.Name;
            }
        }

        public override void Initialize(bool overwrite)
        {
            bool rebuild = overwrite || state == null;
            base.Initialize(overwrite);
            if (rebuild)
            {
                state = new AnimationState();
            }
        }
    }

    public class SkeletonGraphic : MaskableGraphic
    {
        public SkeletonDataAsset skeletonDataAsset;
        public string startingAnimation;
        public bool startingLoop;

        Skeleton skeleton;
        AnimationState state;

        public Skeleton Skeleton
        {
            get { return skeleton; }
        }

        public AnimationState AnimationState
        {
            get { return state; }
        }

        void Awake()
        {
            Initialize(true);
        }

        // Builds a fresh skeleton and state and starts startingAnimation on track 0 when one is named.
        public void Initialize(bool overwrite)
        {
            if (!overwrite && state != null)
            {
                return;
            }
            skeleton = new Skeleton();
            state = new AnimationState();
            if (!string.IsNullOrEmpty(startingAnimation))
            {
                state.SetAnimation(0, startingAnimation, startingLoop);
            }
        }

        public void LateUpdate()
        {
        }
    }
}

namespace Spine.Unity.AttachmentTools
{
    internal static class NamespacePlaceholder
    {
    }
}
