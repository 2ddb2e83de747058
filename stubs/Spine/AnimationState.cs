// Stand-in for Spine's AnimationState, TrackEntry and Animation (Spine): keeps the animation set on each track and the ones queued after it; plays nothing and no time passes on a track.
using System.Collections.Generic;

namespace Spine
{
    public class Animation
    {
        public string Name { get; }
        public float Duration { get; }

        public Animation(string name, float duration = 0f)
        {
            Name = name;
            Duration = duration;
        }

        public override string ToString()
        {
            return Name;
        }
    }

    public class TrackEntry
    {
        public int TrackIndex { get; internal set; }
        public Animation Animation { get; internal set; }
        public bool Loop { get; set; }
        public float Delay { get; set; }
        public TrackEntry Next { get; internal set; }

        public override string ToString()
        {
            return Animation == null ? "<none>" : Animation.Name;
        }
    }

    public class AnimationState
    {
        readonly List<TrackEntry> tracks = new List<TrackEntry>();

        public TrackEntry SetAnimation(int trackIndex, string animationName, bool loop)
        {
            var entry = NewEntry(trackIndex, animationName, loop, 0f);
            while (tracks.Count <= trackIndex)
            {
                tracks.Add(null);
            }
            tracks[trackIndex] = entry;
            return entry;
        }

        // Queued after the last entry of the track; on an empty track it becomes the current one.
        public TrackEntry AddAnimation(int trackIndex, string animationName, bool loop, float delay)
        {
            var last = GetCurrent(trackIndex);
            if (last == null)
            {
                var first = SetAnimation(trackIndex, animationName, loop);
                first.Delay = delay;
                return first;
            }
            while (last.Next != null)
            {
                last = last.Next;
            }
            var entry = NewEntry(trackIndex, animationName, loop, delay);
            last.Next = entry;
            return entry;
        }

        public TrackEntry GetCurrent(int trackIndex)
        {
            return trackIndex >= 0 && trackIndex < tracks.Count ? tracks[trackIndex] : null;
        }

        static TrackEntry NewEntry(int trackIndex, string animationName, bool loop, float delay)
        {
            return new TrackEntry { TrackIndex = trackIndex, Animation = new Animation(animationName), Loop = loop, Delay = delay };
        }
    }
}
