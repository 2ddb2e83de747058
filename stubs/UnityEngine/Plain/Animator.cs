// Stand-in for Unity's Animator (UnityEngine): keeps its triggers, speed and a settable current state per layer; plays nothing.
using System.Collections.Generic;

namespace UnityEngine
{
    public class Animator : Behaviour
    {
        private readonly Dictionary<int, bool> bools = new Dictionary<int, bool>();
        private readonly Dictionary<int, string> states = new Dictionary<int, string>();
        private readonly Dictionary<string, AnimationClip> clips = new Dictionary<string, AnimationClip>();

        public float speed { get; set; } = 1f;

        public Animator()
        {
        }

        public static int StringToHash(string name)
        {
            return NameHash.Of(name);
        }

        public void SetTrigger(string name) { SetTrigger(StringToHash(name)); }
        /// <summary>
        /// Nothing here clears a trigger, so once set it stays true; in Unity a transition that
        /// uses it, or ResetTrigger, turns it off.
        /// </summary>
        public void SetTrigger(int id) { bools[id] = true; }
        // Reads a trigger back (true once set), as Unity's GetBool does.
        public bool GetBool(string name) { bool v; return bools.TryGetValue(StringToHash(name), out v) && v; }

        // Host hook: makes GetCurrentAnimatorStateInfo(layer).IsName(name) true.
        public void SetCurrentState(string name, int layer = 0)
        {
            states[layer] = name;
        }

        public void Play(string stateName, int layer = -1, float normalizedTime = float.NegativeInfinity)
        {
            // normalizedTime is ignored and a layer below 0 means layer 0; in Unity, -1 plays the
            // first state of that name on any layer.
            SetCurrentState(stateName, layer < 0 ? 0 : layer);
        }

        public AnimatorStateInfo GetCurrentAnimatorStateInfo(int layerIndex)
        {
            string name;
            states.TryGetValue(layerIndex, out name);
            return new AnimatorStateInfo(name);
        }

        public AnimatorClipInfo[] GetCurrentAnimatorClipInfo(int layerIndex)
        {
            string name;
            if (!states.TryGetValue(layerIndex, out name) || name == null)
            {
                return new AnimatorClipInfo[0];
            }
            // One clip per state, named like it.
            AnimationClip clip;
            // The clip has length 0 unless set, unlike the real clip Unity reports.
            if (!clips.TryGetValue(name, out clip))
            {
                clip = new AnimationClip { name = name };
                clips[name] = clip;
            }
            return new[] { new AnimatorClipInfo(clip) };
        }
    }

    public struct AnimatorStateInfo
    {
        private readonly string stateName;

        internal AnimatorStateInfo(string stateName)
        {
            this.stateName = stateName;
        }

        public bool IsName(string name)
        {
            if (stateName == null || name == null)
            {
                return false;
            }
            return name == stateName || name.EndsWith("." + stateName);
        }
    }

    public struct AnimatorClipInfo
    {
        private readonly AnimationClip m_Clip;

        internal AnimatorClipInfo(AnimationClip clip)
        {
            m_Clip = clip;
        }

        public AnimationClip clip { get { return m_Clip; } }
    }

    public class AnimationClip : Object
    {
        public float length { get; set; }
    }
}
