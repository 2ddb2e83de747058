// Stand-in for DOTween's chaining and control methods (DG.Tweening.TweenSettingsExtensions, TweenExtensions): settings, callbacks, sequence building, Kill/Complete/Pause/Play.
using DG.Tweening.Core;
using DG.Tweening.Plugins.Options;
using UnityEngine;

namespace DG.Tweening
{
    public static class TweenSettingsExtensions
    {
        /// <summary>
        /// Each setter writes its value with no check. For a null tween, this stub throws where
        /// DOTween returns it unchanged. A killed tween is still changed here, where DOTween leaves
        /// it as it is.
        /// </summary>
        public static T SetEase<T>(this T t, Ease ease) where T : Tween
        {
            t.ease = ease;
            return t;
        }

        public static T SetLoops<T>(this T t, int loops) where T : Tween
        {
            // Zero becomes one loop, as in DOTween. Values below -1 are kept here, where DOTween
            // turns them into -1 (infinite).
            t.loops = loops == 0 ? 1 : loops;
            return t;
        }

        public static T SetLoops<T>(this T t, int loops, LoopType loopType) where T : Tween
        {
            t.loopType = loopType;
            return t.SetLoops(loops);
        }

        public static T SetDelay<T>(this T t, float delay) where T : Tween
        {
            t.delay = delay;
            return t;
        }

        public static T SetUpdate<T>(this T t, bool isIndependentUpdate) where T : Tween
        {
            t.isIndependentUpdate = isIndependentUpdate;
            return t;
        }

        public static T SetRelative<T>(this T t, bool isRelative = true) where T : Tween
        {
            t.isRelative = isRelative;
            return t;
        }

        public static T SetTarget<T>(this T t, object target) where T : Tween
        {
            t.target = target;
            return t;
        }

        public static T OnStart<T>(this T t, TweenCallback action) where T : Tween
        {
            t.onStart = action;
            return t;
        }

        public static T OnUpdate<T>(this T t, TweenCallback action) where T : Tween
        {
            t.onUpdate = action;
            return t;
        }

        public static T OnComplete<T>(this T t, TweenCallback action) where T : Tween
        {
            t.onComplete = action;
            return t;
        }

        public static T OnKill<T>(this T t, TweenCallback action) where T : Tween
        {
            t.onKill = action;
            return t;
        }

        // From(value): the tween starts at the given value (set at once) and keeps its end value.
        public static TweenerCore<T1, T2, TPlugOptions> From<T1, T2, TPlugOptions>(this TweenerCore<T1, T2, TPlugOptions> t, T2 fromValue)
            where TPlugOptions : struct
        {
            t.SetStart(fromValue);
            return t;
        }

        public static TweenerCore<Color, Color, ColorOptions> From(this TweenerCore<Color, Color, ColorOptions> t, float fromAlphaValue)
        {
            Color c = t.read();
            c.a = fromAlphaValue;
            t.SetStart(c);
            return t;
        }

        /// <summary>
        /// Any tween is placed with no check. DOTween refuses to add a killed tween or one already
        /// nested in a sequence.
        /// </summary>
        public static Sequence Append(this Sequence s, Tween t)
        {
            s.lastInsert = s.duration;
            s.Place(t, s.duration);
            return s;
        }

        public static Sequence Join(this Sequence s, Tween t)
        {
            s.Place(t, s.lastInsert);
            return s;
        }

        public static Sequence Insert(this Sequence s, float atPosition, Tween t)
        {
            s.lastInsert = atPosition;
            s.Place(t, atPosition);
            return s;
        }

        public static Sequence Prepend(this Sequence s, Tween t)
        {
            float shift = t.delay + t.FullDuration;
            foreach (Tween c in s.children) c.sequenceStart += shift;
            s.duration += shift;
            s.lastInsert = 0f;
            s.Place(t, 0f);
            return s;
        }

        public static Sequence AppendInterval(this Sequence s, float interval)
        {
            s.duration += interval;
            return s;
        }

        public static Sequence AppendCallback(this Sequence s, TweenCallback callback)
        {
            SequenceCallback c = new SequenceCallback();
            c.onComplete = callback;
            s.Place(c, s.duration);
            return s;
        }
    }

    public static class TweenExtensions
    {
        public static void Kill(this Tween t, bool complete = false)
        {
            if (complete) TweenManager.Complete(t);
            TweenManager.Kill(t);
        }

        public static void Complete(this Tween t)
        {
            TweenManager.Complete(t);
        }

        public static T Pause<T>(this T t) where T : Tween
        {
            t.isPlaying = false;
            return t;
        }

        public static T Play<T>(this T t) where T : Tween
        {
            t.isPlaying = true;
            return t;
        }
    }
}
