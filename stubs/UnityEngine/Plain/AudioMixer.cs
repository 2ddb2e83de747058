// Stand-in for Unity's AudioMixer and AudioMixerGroup (UnityEngine.Audio): keeps the exposed parameters set on it; mixes nothing.
using System.Collections.Generic;

namespace UnityEngine.Audio
{
    public class AudioMixer : Object
    {
        private readonly Dictionary<string, float> parameters = new Dictionary<string, float>();

        public bool SetFloat(string name, float value)
        {
            parameters[name] = value;
            return true;
        }

        public bool GetFloat(string name, out float value)
        {
            return parameters.TryGetValue(name, out value);
        }
    }

    public class AudioMixerGroup : Object
    {
    }
}
