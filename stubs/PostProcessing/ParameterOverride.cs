// Stand-in for Post Processing v2's parameter types (UnityEngine.Rendering.PostProcessing): each keeps the value set on it.
using System;

namespace UnityEngine.Rendering.PostProcessing
{
    public abstract class ParameterOverride
    {
        protected virtual void OnEnable()
        {
        }
    }

    [Serializable]
    public class ParameterOverride<T> : ParameterOverride
    {
        public T value;

        // Blending between volumes (not run here: nothing renders): this base form steps to the target once t is above zero.
        public virtual void Interp(T from, T to, float t)
        {
            value = t > 0f ? to : from;
        }

        public static implicit operator T(ParameterOverride<T> prop)
        {
            return prop.value;
        }
    }

    [Serializable]
    public sealed class FloatParameter : ParameterOverride<float>
    {
    }

    [Serializable]
    public sealed class BoolParameter : ParameterOverride<bool>
    {
    }

    [Serializable]
    public sealed class ColorParameter : ParameterOverride<Color>
    {
    }

    [Serializable]
    public sealed class Vector2Parameter : ParameterOverride<Vector2>
    {
    }

    public enum TextureParameterDefault
    {
        None,
        Black,
        White
    }
}
