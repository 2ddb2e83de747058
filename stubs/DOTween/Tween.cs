// Stand-in for DOTween's tween types (DG.Tweening, DG.Tweening.Core): Tween, Tweener, Sequence and TweenerCore, moved through time by TweenManager.
using System;
using System.Collections.Generic;
using DG.Tweening.Core;

namespace DG.Tweening
{
    public abstract class Tween
    {
        public TweenCallback onComplete;
        public TweenCallback onKill;
        public TweenCallback onStart;
        public TweenCallback onUpdate;
        public object target;

        internal float duration, delay, delayElapsed, position, sequenceStart;
        internal int loops = 1;
        internal LoopType loopType;
        internal Ease ease = Ease.OutQuad;
        internal bool isIndependentUpdate, isRelative, isPlaying = true, active = true, started, isComplete;
        internal Sequence parent;

        internal float FullDuration
        {
            get { return loops < 0 ? float.PositiveInfinity : duration * loops; }
        }

        internal virtual void Startup() { }

        // Applies the state at a time inside one loop.
        internal abstract void ApplyAt(int loop, float loopTime);

        // Moves to a time (delay excluded) and tells whether the tween has reached its end.
        internal bool GotoPosition(float pos)
        {
            if (!started)
            {
                started = true;
                Startup();
                TweenManager.Call(onStart);
            }
            float full = FullDuration;
            bool end = pos >= full;
            position = end ? full : pos;
            if (duration <= 0) ApplyAt(Math.Max(loops, 1) - 1, 0f);
            else if (end) ApplyAt(loops - 1, duration);
            else
            {
                int k = (int)(position / duration);
                ApplyAt(k, position - k * duration);
            }
            TweenManager.Call(onUpdate);
            return end;
        }
    }

    /// <summary>
    /// Tweener adds no members here, whereas DOTween's Tweener offers ChangeStartValue,
    /// ChangeEndValue and ChangeValues.
    /// </summary>
    public abstract class Tweener : Tween
    {
    }

    public sealed class Sequence : Tween
    {
        internal readonly List<Tween> children = new List<Tween>();
        internal float lastInsert;
        int lastLoop;

        internal Sequence()
        {
            ease = Ease.Linear;
        }

        internal void Place(Tween t, float at)
        {
            TweenManager.Remove(t);
            t.parent = this;
            t.sequenceStart = at;
            int i = children.Count;
            while (i > 0 && children[i - 1].sequenceStart > at) i--;
            children.Insert(i, t);
            duration = Math.Max(duration, at + t.delay + t.FullDuration);
        }

        internal override void ApplyAt(int loop, float loopTime)
        {
            if (loop != lastLoop)
            {
                lastLoop = loop;
                if (loopType != LoopType.Yoyo) foreach (Tween c in children) c.isComplete = false;
            }
            float time = duration > 0 ? EaseManager.Evaluate(ease, loopTime / duration) * duration : 0f;
            bool backwards = loopType == LoopType.Yoyo && loop % 2 == 1;
            if (backwards) time = duration - time;
            foreach (Tween c in children.ToArray())
            {
                float local = time >= duration ? float.PositiveInfinity : time - c.sequenceStart - c.delay;
                if (backwards)
                {
                    if (c.started) c.GotoPosition(Math.Max(0f, Math.Min(local, c.FullDuration)));
                    c.isComplete = false;
                    continue;
                }
                if (c.isComplete || local < 0f) continue;
                if (c.GotoPosition(local))
                {
                    c.isComplete = true;
                    TweenManager.Call(c.onComplete);
                }
            }
        }
    }

    // A callback placed in a sequence: fires its onComplete when the sequence reaches it.
    internal sealed class SequenceCallback : Tween
    {
        internal override void ApplyAt(int loop, float loopTime) { }
    }
}

namespace DG.Tweening.Core
{
    public delegate T DOGetter<out T>();
    public delegate void DOSetter<in T>(T pNewValue);

    public class TweenerCore<T1, T2, TPlugOptions> : Tweener where TPlugOptions : struct
    {
        public T2 startValue, endValue;
        internal Func<T2> read;
        internal Action<T2> write;
        internal Func<T2, T2, float, T2> lerp;
        internal Func<T2, T2, T2> add;
        internal Func<T2, T2, T2> fixEnd;
        internal bool startSet;

        internal TweenerCore() { }

        internal void SetStart(T2 value)
        {
            startValue = value;
            startSet = true;
            if (!TweenManager.IsDead(target)) write(value);
        }

        internal override void Startup()
        {
            if (!startSet) startValue = read();
            if (isRelative && add != null) endValue = add(startValue, endValue);
            if (fixEnd != null) endValue = fixEnd(startValue, endValue);
        }

        internal override void ApplyAt(int loop, float loopTime)
        {
            if (TweenManager.IsDead(target)) return;
            float f = duration > 0 ? loopTime / duration : 1f;
            if (loopType == LoopType.Yoyo && loop % 2 == 1) f = 1f - f;
            float e = EaseManager.Evaluate(ease, f);
            if (loopType == LoopType.Incremental) e += loop;
            write(lerp(startValue, endValue, e));
        }
    }
}

namespace DG.Tweening.Plugins.Options
{
    /// <summary>
    /// These option structs are empty here, whereas DOTween's carry settings such as snapping,
    /// alpha-only fades, rich text and scramble mode.
    /// </summary>
    public struct FloatOptions { }
    public struct VectorOptions { }
    public struct ColorOptions { }
    public struct QuaternionOptions { }
    public struct NoOptions { }
    public struct StringOptions { }
}
