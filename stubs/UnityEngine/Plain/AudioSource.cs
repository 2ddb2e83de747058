// Stand-in for Unity's AudioSource (UnityEngine): keeps clip, volume, position and play state as set; plays no sound and does not advance.
using UnityEngine.Audio;

namespace UnityEngine
{
    public class AudioSource : Behaviour
    {
        private AudioClip m_Clip;
        private float m_Time;

        public float volume { get; set; } = 1f;
        public float pitch { get; set; } = 1f;
        public bool loop { get; set; }
        public bool mute { get; set; }
        public float spatialBlend { get; set; }
        public float minDistance { get; set; } = 1f;
        public float maxDistance { get; set; } = 500f;
        public AudioMixerGroup outputAudioMixerGroup { get; set; }
        public bool isPlaying { get; private set; }

        public AudioSource()
        {
        }

        // Changing the clip stops the source and rewinds it, as in Unity.
        public AudioClip clip
        {
            get { return m_Clip; }
            set
            {
                if (value != m_Clip)
                {
                    isPlaying = false;
                    m_Time = 0f;
                }
                m_Clip = value;
            }
        }

        public float time
        {
            get { return m_Time; }
            set { m_Time = value < 0f ? 0f : value; }
        }

        public int timeSamples
        {
            get { return m_Clip == null ? 0 : (int)(m_Time * m_Clip.frequency); }
            set
            {
                if (m_Clip != null && m_Clip.frequency > 0)
                {
                    m_Time = (float)value / m_Clip.frequency;
                }
            }
        }

        /// <summary>
        /// Only sets the flag: time never advances and isPlaying never clears by itself, whereas
        /// Unity stops a non-looping clip at its end.
        /// </summary>
        public void Play()
        {
            isPlaying = true;
        }

        public void Stop()
        {
            isPlaying = false;
            m_Time = 0f;
        }

    }

    public sealed class AudioSettings
    {
        /// <summary>
        /// Read from Time.realtimeSinceStartup, not from the audio system's own clock as in Unity.
        /// </summary>
        public static double dspTime { get { return (double)Time.realtimeSinceStartup; } }
    }
}
