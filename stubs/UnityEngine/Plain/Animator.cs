// Stand-in for Unity's Animator (UnityEngine): keeps its parameters, triggers, speed and a settable current state per layer; plays nothing.
using System.Collections.Generic;

namespace UnityEngine
{
    public class Animator : Behaviour
    {
        private readonly Dictionary<int, bool> bools = new Dictionary<int, bool>();
        private readonly Dictionary<int, float> floats = new Dictionary<int, float>();
        private readonly Dictionary<int, int> ints = new Dictionary<int, int>();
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
        public void SetTrigger(int id) { bools[id] = true; }
        public void ResetTrigger(string name) { ResetTrigger(StringToHash(name)); }
        public void ResetTrigger(int id) { bools[id] = false; }

        public void SetBool(string name, bool value) { SetBool(StringToHash(name), value); }
        public void SetBool(int id, bool value) { bools[id] = value; }
        public bool GetBool(string name) { return GetBool(StringToHash(name)); }
        public bool GetBool(int id) { bool v; return bools.TryGetValue(id, out v) && v; }

        public void SetFloat(string name, float value) { SetFloat(StringToHash(name), value); }
        public void SetFloat(int id, float value) { floats[id] = value; }
        public float GetFloat(string name) { return GetFloat(StringToHash(name)); }
        public float GetFloat(int id) { float v; return floats.TryGetValue(id, out v) ? v : 0f; }

        public void SetInteger(string name, int value) { SetInteger(StringToHash(name), value); }
        public void SetInteger(int id, int value) { ints[id] = value; }
        public int GetInteger(string name) { return GetInteger(StringToHash(name)); }
        public int GetInteger(int id) { int v; return ints.TryGetValue(id, out v) ? v : 0; }

        // Host hook: makes GetCurrentAnimatorStateInfo(layer).IsName(name) true.
        public void SetCurrentState(string name, int layer = 0)
        {
            states[layer] = name;
        }

        public void Play(string stateName, int layer = -1, float normalizedTime = float.NegativeInfinity)
        {
            SetCurrentState(stateName, layer < 0 ? 0 : layer);
        }

        public AnimatorStateInfo GetCurrentAnimatorStateInfo(int layerIndex)
        {
            string name;
            states.TryGetValue(layerIndex, out name);
            return new AnimatorStateInfo(name, speed);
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

        internal AnimatorStateInfo(string stateName, float speed)
        {
            this.stateName = stateName;
            this.speed = speed;
        }

        public float speed { get; }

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
