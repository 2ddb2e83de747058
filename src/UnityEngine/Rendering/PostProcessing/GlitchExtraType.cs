/*
 * Defines extra parameter types for post-processing effects: a glitch timing parameter that
 * converts to a Vector4, overrides that jump to their target value, and a gradient parameter.
 * Volume blending calls ParameterOverride.Interp with a blend factor t. The NonInterpolate types
 * ignore t and set value to the target at once, so these settings switch abruptly instead of
 * fading where volumes overlap.
 */
using System;
using UnityEngine.Rendering;

namespace UnityEngine.Rendering.PostProcessing
{
    [Serializable]
    public sealed class GlitchExtraParameters : ParameterOverride<GlitchExtra>
    {
        public TextureParameterDefault defaultState = TextureParameterDefault.Black;

        public static class ShaderIDs
        {
            public static readonly int Extra = Shader.PropertyToID("_Extra");
        }

        /// <summary>
        /// Lets the parameter be passed where a Vector4 is expected. Duration becomes a fraction of
        /// Interval. The defaults (0, 0.1, 1) give (0, 0.1, 1, 0).
        /// </summary>
        public static implicit operator Vector4(GlitchExtraParameters prop)
        {
            return new Vector4(prop.value.StartOffset, prop.value.Duration / prop.value.Interval, prop.value.Interval);
        }
    }

    [Serializable]
    public sealed class GlitchExtra
    {
        [Range(-8f, 8f)]
        public float StartOffset;
        [Range(0f, 1f)]
        public float Duration = 0.1f;

        [Range(0f, 8f)]
        public float Interval = 1f;
    }

    [Serializable]
    public sealed class NonInterpolateColorParameter : ParameterOverride<Color>
    {
        public override void Interp(Color from, Color to, float t)
        {
            value = to;
        }
    }

    [Serializable]
    public sealed class NonInterpolateFloatParameter : ParameterOverride<float>
    {
        public float defaultState = 0f;

        public override void Interp(float from, float to, float t)
        {
            value = to;
        }
    }

    [Serializable]
    public sealed class NonInterpolateSplineParameter : ParameterOverride<Spline>
    {
        public override void Interp(Spline from, Spline to, float t)
        {
            value = to;
            int hashCode = Time.renderedFrameCount; // Actual value doesn't matter
            // Cache keys its sampled data on the frame number passed in, so using the rendered
            // frame count refreshes the samples for the current frame.
            to.Cache(hashCode);
            for (int i = 0; i < 128; i++)
            {
                value.cachedData[i] = to.cachedData[i];
            }
        }

        protected override void OnEnable()
        {
            // Building the cache when the parameter is enabled gives the spline sampled data
            // before any blending reads it.
            if (value != null)
                value.Cache(int.MinValue);
        }
    }

    [Serializable]
    public sealed class NonInterpolateTextureParameter : ParameterOverride<Texture>
    {
        public override void Interp(Texture from, Texture to, float t)
        {
            value = to;
        }

        public TextureParameterDefault defaultState = TextureParameterDefault.Black;
    }

    [Serializable]
    public sealed class NonInterpolateVector2arameter : ParameterOverride<Vector2>
    {
        public override void Interp(Vector2 from, Vector2 to, float t)
        {
            value = to;
        }

        /// <summary>
        /// The implicit conversions let the parameter be passed straight into Vector3 or Vector4
        /// shader arguments, with the extra components set to zero.
        /// </summary>
        public static implicit operator Vector3(NonInterpolateVector2arameter prop)
        {
            return new Vector3(prop.value.x, prop.value.y);
        }

        public static implicit operator Vector4(NonInterpolateVector2arameter prop)
        {
            return new Vector4(prop.value.x, prop.value.y);
        }
    }

    /// <summary>
    /// This class adds no Interp override, so blending falls back to ParameterOverride's default
    /// behaviour for Gradient values.
    /// </summary>
    [Serializable]
    public sealed class GradientParameter : ParameterOverride<Gradient>
    {
    }
}
