// Stand-in for Post Processing v2's PostProcessVolume and PostProcessProfile (UnityEngine.Rendering.PostProcessing): a volume holds a profile, a profile holds a list of effect settings; nothing blends or renders.
using System;
using System.Collections.Generic;

namespace UnityEngine.Rendering.PostProcessing
{
    public sealed class PostProcessVolume : MonoBehaviour
    {
        PostProcessProfile m_Profile;

        // A new empty profile unless one was set.
        public PostProcessProfile profile
        {
            get
            {
                if (m_Profile == null)
                    m_Profile = ScriptableObject.CreateInstance<PostProcessProfile>();
                return m_Profile;
            }
            set { m_Profile = value; }
        }
    }

    public sealed class PostProcessProfile : ScriptableObject
    {
        public List<PostProcessEffectSettings> settings = new List<PostProcessEffectSettings>();

        // Finds the settings of exactly type T, as the real profile does.
        public bool TryGetSettings<T>(out T outSetting) where T : PostProcessEffectSettings
        {
            foreach (var s in settings)
            {
                if (s != null && s.GetType() == typeof(T))
                {
                    outSetting = (T)s;
                    return true;
                }
            }
            outSetting = null;
            return false;
        }

        // For the host or a test to fill a profile.
        public T AddSettings<T>() where T : PostProcessEffectSettings
        {
            var s = ScriptableObject.CreateInstance<T>();
            settings.Add(s);
            return s;
        }
    }
}
