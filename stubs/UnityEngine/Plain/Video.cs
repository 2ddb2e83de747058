// Stand-in for Unity's VideoPlayer and VideoClip (UnityEngine.Video): keeps the clip, time, audio volumes and play state as set; shows nothing and does not advance.
using System.Collections.Generic;

namespace UnityEngine.Video
{
    public class VideoClip : Object
    {
    }

    public class VideoPlayer : Behaviour
    {
        private readonly Dictionary<ushort, float> volumes = new Dictionary<ushort, float>();

        public VideoClip clip { get; set; }
        public double time { get; set; }
        public bool isPlaying { get; private set; }

        public VideoPlayer()
        {
        }

        public void Play()
        {
            isPlaying = true;
        }

        public void Pause()
        {
            isPlaying = false;
        }

        public void Stop()
        {
            isPlaying = false;
            time = 0;
        }

        public void SetDirectAudioVolume(ushort trackIndex, float volume)
        {
            volumes[trackIndex] = volume;
        }

        public float GetDirectAudioVolume(ushort trackIndex)
        {
            float volume;
            return volumes.TryGetValue(trackIndex, out volume) ? volume : 1f;
        }
    }
}
