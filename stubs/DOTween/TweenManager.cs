// Stand-in for DOTween's engine (DG.Tweening.Core): keeps the live tweens and advances them from a hidden "[DOTween]" driver object each frame.
using System;
using System.Collections.Generic;
using System.Text;
using UnityEngine;

namespace DG.Tweening.Core
{
    internal class DOTweenComponent : MonoBehaviour, IDOTweenInit
    {
        void Update()
        {
            // Every tween advances in Update here, whereas DOTween can also run tweens in
            // LateUpdate or FixedUpdate through SetUpdate.
            TweenManager.Update(Time.deltaTime, Time.unscaledDeltaTime);
        }

        /// <summary>
        /// The capacities are ignored here, whereas DOTween resizes its tween pools to them.
        /// </summary>
        public IDOTweenInit SetCapacity(int tweenersCapacity, int sequencesCapacity)
        {
            return this;
        }
    }

    internal static class TweenManager
    {
        static readonly List<Tween> tweens = new List<Tween>();
        static DOTweenComponent driver;

        internal static IDOTweenInit InitSettings
        {
            get { return driver; }
        }

        internal static void EnsureDriver()
        {
            if (driver != null) return;
            // A destroyed driver means the engine was reset: the tweens of the old world go with it.
            if (!ReferenceEquals(driver, null)) tweens.Clear();
            GameObject go = new GameObject("[DOTween]");
            UnityEngine.Object.DontDestroyOnLoad(go);
            driver = go.AddComponent<DOTweenComponent>();
        }

        internal static void Add(Tween t)
        {
            EnsureDriver();
            tweens.Add(t);
        }

        internal static void Remove(Tween t)
        {
            tweens.Remove(t);
        }

        internal static TweenerCore<T, T, TOpt> Make<T, TOpt>(object target, Func<T> read, Action<T> write, T endValue, float duration,
            Func<T, T, float, T> lerp, Func<T, T, T> add) where TOpt : struct
        {
            TweenerCore<T, T, TOpt> t = new TweenerCore<T, T, TOpt>();
            t.target = target;
            t.read = read;
            t.write = write;
            t.endValue = endValue;
            t.duration = duration;
            t.lerp = lerp;
            t.add = add;
            Add(t);
            return t;
        }

        // Safe mode: a tween whose target is a destroyed engine object is not updated.
        internal static bool IsDead(object target)
        {
            UnityEngine.Object o = target as UnityEngine.Object;
            return !ReferenceEquals(o, null) && o == null;
        }

        internal static void Call(TweenCallback callback)
        {
            if (callback == null) return;
            try { callback(); }
            catch (Exception e) { Debug.LogException(e); }
        }

        internal static void Update(float deltaTime, float unscaledDeltaTime)
        {
            foreach (Tween t in tweens.ToArray())
            {
                if (!t.active) continue;
                if (IsDead(t.target))
                {
                    Kill(t);
                    continue;
                }
                if (!t.isPlaying) continue;
                float d = t.isIndependentUpdate ? unscaledDeltaTime : deltaTime;
                if (t.delayElapsed < t.delay)
                {
                    t.delayElapsed += d;
                    if (t.delayElapsed < t.delay) continue;
                    d = t.delayElapsed - t.delay;
                }
                Advance(t, t.position + d);
            }
        }

        static void Advance(Tween t, float pos)
        {
            if (!t.GotoPosition(pos)) return;
            t.isComplete = true;
            Call(t.onComplete);
            Kill(t);
        }

        internal static void Complete(Tween t)
        {
            if (!t.active || t.isComplete || t.parent != null || t.loops < 0) return;
            t.delayElapsed = t.delay;
            Advance(t, t.FullDuration);
        }

        internal static void Kill(Tween t)
        {
            if (!t.active || t.parent != null) return;
            t.active = false;
            tweens.Remove(t);
            Call(t.onKill);
        }

        internal static int Kill(object target, bool complete)
        {
            int n = 0;
            foreach (Tween t in tweens.ToArray())
            {
                if (!t.active || !ReferenceEquals(t.target, target)) continue;
                if (complete) Complete(t);
                Kill(t);
                n++;
            }
            return n;
        }
    }

    // Standard Penner easing curves over a normalised time 0..1.
    internal static class EaseManager
    {
        /// <summary>
        /// The Back overshoot and the elastic period (0.3, or 0.45 for in-out) are fixed here,
        /// whereas DOTween lets SetEase's overshoot and period arguments change them.
        /// </summary>
        const float Back = 1.70158f;

        internal static float Evaluate(Ease ease, float t)
        {
            if (t <= 0f) return 0f;
            if (t >= 1f) return 1f;
            double x = t;
            switch (ease)
            {
                case Ease.Unset: return Evaluate(Ease.OutQuad, t);
                case Ease.InSine: return (float)(1 - Math.Cos(x * Math.PI / 2));
                case Ease.OutSine: return (float)Math.Sin(x * Math.PI / 2);
                case Ease.InOutSine: return (float)(-(Math.Cos(Math.PI * x) - 1) / 2);
                case Ease.InQuad: return In(x, 2);
                case Ease.OutQuad: return Out(x, 2);
                case Ease.InOutQuad: return InOut(x, 2);
                case Ease.InCubic: return In(x, 3);
                case Ease.OutCubic: return Out(x, 3);
                case Ease.InOutCubic: return InOut(x, 3);
                case Ease.InQuart: return In(x, 4);
                case Ease.OutQuart: return Out(x, 4);
                case Ease.InOutQuart: return InOut(x, 4);
                case Ease.InQuint: return In(x, 5);
                case Ease.OutQuint: return Out(x, 5);
                case Ease.InOutQuint: return InOut(x, 5);
                case Ease.InExpo: return (float)Math.Pow(2, 10 * (x - 1));
                case Ease.OutExpo: return (float)(1 - Math.Pow(2, -10 * x));
                case Ease.InOutExpo: return (float)(x < 0.5 ? Math.Pow(2, 20 * x - 10) / 2 : (2 - Math.Pow(2, -20 * x + 10)) / 2);
                case Ease.InCirc: return (float)(1 - Math.Sqrt(1 - x * x));
                case Ease.OutCirc: return (float)Math.Sqrt(1 - (x - 1) * (x - 1));
                case Ease.InOutCirc: return (float)(x < 0.5 ? (1 - Math.Sqrt(1 - 4 * x * x)) / 2 : (Math.Sqrt(1 - Math.Pow(-2 * x + 2, 2)) + 1) / 2);
                case Ease.InElastic: return (float)(-Math.Pow(2, 10 * (x - 1)) * Math.Sin((x - 1 - 0.075) * 2 * Math.PI / 0.3));
                case Ease.OutElastic: return (float)(Math.Pow(2, -10 * x) * Math.Sin((x - 0.075) * 2 * Math.PI / 0.3) + 1);
                case Ease.InOutElastic:
                    x = x * 2 - 1;
                    return (float)(x < 0
                        ? -0.5 * Math.Pow(2, 10 * x) * Math.Sin((x - 0.1125) * 2 * Math.PI / 0.45)
                        : 0.5 * Math.Pow(2, -10 * x) * Math.Sin((x - 0.1125) * 2 * Math.PI / 0.45) + 1);
                case Ease.InBack: return (float)(x * x * ((Back + 1) * x - Back));
                case Ease.OutBack: x -= 1; return (float)(x * x * ((Back + 1) * x + Back) + 1);
                case Ease.InOutBack:
                {
                    double s = Back * 1.525;
                    x *= 2;
                    if (x < 1) return (float)(0.5 * (x * x * ((s + 1) * x - s)));
                    x -= 2;
                    return (float)(0.5 * (x * x * ((s + 1) * x + s) + 2));
                }
                case Ease.InBounce: return 1f - OutBounce(1 - x);
                case Ease.OutBounce: return OutBounce(x);
                case Ease.InOutBounce: return x < 0.5 ? (1f - OutBounce(1 - 2 * x)) / 2 : OutBounce(2 * x - 1) / 2 + 0.5f;
                // Linear and also the Flash, InFlash, OutFlash, InOutFlash and INTERNAL eases all
                // come out linear here, unlike DOTween's flashing and custom-curve eases.
                default: return t;
            }
        }

        static float In(double x, int p) { return (float)Math.Pow(x, p); }
        static float Out(double x, int p) { return (float)(1 - Math.Pow(1 - x, p)); }
        static float InOut(double x, int p) { return (float)(x < 0.5 ? Math.Pow(2, p - 1) * Math.Pow(x, p) : 1 - Math.Pow(-2 * x + 2, p) / 2); }

        static float OutBounce(double x)
        {
            if (x < 1 / 2.75) return (float)(7.5625 * x * x);
            if (x < 2 / 2.75) { x -= 1.5 / 2.75; return (float)(7.5625 * x * x + 0.75); }
            if (x < 2.5 / 2.75) { x -= 2.25 / 2.75; return (float)(7.5625 * x * x + 0.9375); }
            x -= 2.625 / 2.75;
            return (float)(7.5625 * x * x + 0.984375);
        }
    }

    // Unclamped interpolation of the value types the shortcuts tween (eases like OutBack overshoot 1).
    internal static class Lerps
    {
        internal static float Float(float a, float b, float t) { return a + (b - a) * t; }

        internal static Vector2 Vec2(Vector2 a, Vector2 b, float t) { return new Vector2(a.x + (b.x - a.x) * t, a.y + (b.y - a.y) * t); }

        internal static Vector2 AddVec2(Vector2 a, Vector2 b) { return new Vector2(a.x + b.x, a.y + b.y); }

        internal static Vector3 Vec3(Vector3 a, Vector3 b, float t)
        {
            return new Vector3(a.x + (b.x - a.x) * t, a.y + (b.y - a.y) * t, a.z + (b.z - a.z) * t);
        }

        internal static Vector3 AddVec3(Vector3 a, Vector3 b) { return new Vector3(a.x + b.x, a.y + b.y, a.z + b.z); }

        internal static Color Col(Color a, Color b, float t)
        {
            return new Color(a.r + (b.r - a.r) * t, a.g + (b.g - a.g) * t, a.b + (b.b - a.b) * t, a.a + (b.a - a.a) * t);
        }

        internal static Quaternion Slerp(Quaternion a, Quaternion b, float t)
        {
            double dot = a.x * b.x + a.y * b.y + a.z * b.z + a.w * b.w;
            float sign = 1f;
            if (dot < 0) { dot = -dot; sign = -1f; }
            double wa, wb;
            if (dot > 0.9995) { wa = 1 - t; wb = t; }
            else
            {
                double theta = Math.Acos(dot), sin = Math.Sin(theta);
                wa = Math.Sin((1 - t) * theta) / sin;
                wb = Math.Sin(t * theta) / sin;
            }
            wb *= sign;
            float x = (float)(wa * a.x + wb * b.x), y = (float)(wa * a.y + wb * b.y), z = (float)(wa * a.z + wb * b.z), w = (float)(wa * a.w + wb * b.w);
            float len = (float)Math.Sqrt(x * x + y * y + z * z + w * w);
            return new Quaternion(x / len, y / len, z / len, w / len);
        }

        // Each euler axis turns the short way round (DOTween's RotateMode.Fast).
        internal static Vector3 ShortestEuler(Vector3 from, Vector3 to)
        {
            return new Vector3(from.x + Wrap(to.x - from.x), from.y + Wrap(to.y - from.y), from.z + Wrap(to.z - from.z));
        }

        static float Wrap(float d)
        {
            d %= 360f;
            if (d > 180f) d -= 360f;
            if (d < -180f) d += 360f;
            return d;
        }

        static readonly System.Random scrambleRandom = new System.Random();

        // DOText: reveals the first part of the end text, the rest is the old text or scrambled characters.
        internal static string TypeText(string from, string to, float t, bool richText, ScrambleMode mode, string customChars)
        {
            from = from ?? "";
            to = to ?? "";
            if (t >= 1f) return to;
            int visible = 0;
            for (int i = 0; i < to.Length; i++)
            {
                int close = richText && to[i] == '<' ? to.IndexOf('>', i) : -1;
                if (close >= 0) i = close;
                else visible++;
            }
            int shown = Math.Max(0, Math.Min(visible, (int)Math.Round(visible * t)));
            StringBuilder sb = new StringBuilder();
            int count = 0;
            for (int i = 0; i < to.Length; i++)
            {
                int close = richText && to[i] == '<' ? to.IndexOf('>', i) : -1;
                if (close >= 0) { sb.Append(to, i, close - i + 1); i = close; }
                else if (count < shown) { sb.Append(to[i]); count++; }
            }
            string chars = ScrambleChars(mode, customChars);
            if (chars == null) sb.Append(from.Length > shown ? from.Substring(shown) : "");
            else for (int i = shown; i < visible; i++) sb.Append(chars[scrambleRandom.Next(chars.Length)]);
            return sb.ToString();
        }

        static string ScrambleChars(ScrambleMode mode, string custom)
        {
            return mode == ScrambleMode.Custom && !string.IsNullOrEmpty(custom) ? custom : null;
        }
    }
}
