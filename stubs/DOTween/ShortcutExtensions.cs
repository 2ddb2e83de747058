// Stand-in for DOTween's shortcut extensions (DG.Tweening.ShortcutExtensions, DOTweenModuleUI): tweens on transforms and UI graphics, targeted at the object so DOKill finds them.
using DG.Tweening.Core;
using DG.Tweening.Plugins.Options;
using UnityEngine;
using UnityEngine.UI;

namespace DG.Tweening
{
    public static class ShortcutExtensions
    {
        public static int DOKill(this Component target, bool complete = false)
        {
            return TweenManager.Kill(target, complete);
        }

        public static TweenerCore<Vector3, Vector3, VectorOptions> DOMove(this Transform target, Vector3 endValue, float duration, bool snapping = false)
        {
            return TweenManager.Make<Vector3, VectorOptions>(target, () => target.position, v => target.position = Snap(v, snapping),
                endValue, duration, Lerps.Vec3, Lerps.AddVec3);
        }

        public static TweenerCore<Vector3, Vector3, VectorOptions> DOLocalMove(this Transform target, Vector3 endValue, float duration, bool snapping = false)
        {
            return TweenManager.Make<Vector3, VectorOptions>(target, () => target.localPosition, v => target.localPosition = Snap(v, snapping),
                endValue, duration, Lerps.Vec3, Lerps.AddVec3);
        }

        public static TweenerCore<Vector3, Vector3, VectorOptions> DOScale(this Transform target, Vector3 endValue, float duration)
        {
            return TweenManager.Make<Vector3, VectorOptions>(target, () => target.localScale, v => target.localScale = v,
                endValue, duration, Lerps.Vec3, Lerps.AddVec3);
        }

        /// <summary>
        /// There is no RotateMode parameter, so each call turns as DOTween's default
        /// RotateMode.Fast does.
        /// </summary>
        public static TweenerCore<Quaternion, Vector3, QuaternionOptions> DOLocalRotate(this Transform target, Vector3 endValue, float duration)
        {
            TweenerCore<Quaternion, Vector3, QuaternionOptions> t = new TweenerCore<Quaternion, Vector3, QuaternionOptions>();
            t.target = target;
            t.read = () => target.localEulerAngles;
            t.write = v => target.localRotation = Quaternion.Euler(v.x, v.y, v.z);
            t.endValue = endValue;
            t.duration = duration;
            t.lerp = Lerps.Vec3;
            t.add = Lerps.AddVec3;
            t.fixEnd = Lerps.ShortestEuler;
            TweenManager.Add(t);
            return t;
        }

        public static TweenerCore<Quaternion, Quaternion, NoOptions> DORotateQuaternion(this Transform target, Quaternion endValue, float duration)
        {
            return TweenManager.Make<Quaternion, NoOptions>(target, () => target.rotation, v => target.rotation = v,
                endValue, duration, Lerps.Slerp, (a, b) => a * b);
        }

        public static TweenerCore<Quaternion, Quaternion, NoOptions> DOLocalRotateQuaternion(this Transform target, Quaternion endValue, float duration)
        {
            return TweenManager.Make<Quaternion, NoOptions>(target, () => target.localRotation, v => target.localRotation = v,
                endValue, duration, Lerps.Slerp, (a, b) => a * b);
        }

        static Vector3 Snap(Vector3 v, bool snapping)
        {
            return snapping ? new Vector3(Mathf.Round(v.x), Mathf.Round(v.y), Mathf.Round(v.z)) : v;
        }
    }

    public static class DOTweenModuleUI
    {
        public static TweenerCore<Vector2, Vector2, VectorOptions> DOSizeDelta(this RectTransform target, Vector2 endValue, float duration, bool snapping = false)
        {
            return TweenManager.Make<Vector2, VectorOptions>(target, () => target.sizeDelta,
                v => target.sizeDelta = snapping ? new Vector2(Mathf.Round(v.x), Mathf.Round(v.y)) : v,
                endValue, duration, Lerps.Vec2, Lerps.AddVec2);
        }

        public static TweenerCore<Color, Color, ColorOptions> DOFade(this Image target, float endValue, float duration)
        {
            return Fade(target, () => target.color, c => target.color = c, endValue, duration);
        }

        public static TweenerCore<Color, Color, ColorOptions> DOFade(this Text target, float endValue, float duration)
        {
            return Fade(target, () => target.color, c => target.color = c, endValue, duration);
        }

        /// <summary>
        /// Scrambling happens only in Custom mode with characters given, whereas DOTween's
        /// ScrambleMode also has All, Uppercase, Lowercase and Numerals, which this enum lacks.
        /// </summary>
        public static TweenerCore<string, string, StringOptions> DOText(this Text target, string endValue, float duration, bool richTextEnabled = true,
            ScrambleMode scrambleMode = ScrambleMode.None, string scrambleChars = null)
        {
            return TweenManager.Make<string, StringOptions>(target, () => target.text, v => target.text = v, endValue, duration,
                (a, b, k) => Lerps.TypeText(a, b, k, richTextEnabled, scrambleMode, scrambleChars), null);
        }

        // A fade tweens only the alpha: the colour's other channels stay as they are each frame.
        static TweenerCore<Color, Color, ColorOptions> Fade(object target, System.Func<Color> read, System.Action<Color> write, float endAlpha, float duration)
        {
            Color end = read();
            end.a = endAlpha;
            return TweenManager.Make<Color, ColorOptions>(target, read, c => { Color k = read(); k.a = c.a; write(k); },
                end, duration, Lerps.Col, (a, b) => new Color(a.r + b.r, a.g + b.g, a.b + b.b, a.a + b.a));
        }
    }
}
