// Stand-in for Post Processing v2's built-in effects that the scripts reach (UnityEngine.Rendering.PostProcessing): Bloom, Vignette, ColorGrading; settings only.
using System;

namespace UnityEngine.Rendering.PostProcessing
{
    [Serializable]
    public sealed class Bloom : PostProcessEffectSettings
    {
    }

    [Serializable]
    public sealed class Vignette : PostProcessEffectSettings
    {
        public FloatParameter intensity = new FloatParameter { value = 0f };
        public FloatParameter smoothness = new FloatParameter { value = 0.2f };
    }

    [Serializable]
    public sealed class ColorGrading : PostProcessEffectSettings
    {
        public ColorParameter colorFilter = new ColorParameter { value = Color.white };
        public FloatParameter hueShift = new FloatParameter { value = 0f };
        public FloatParameter saturation = new FloatParameter { value = 0f };
    }
}
