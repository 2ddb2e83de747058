using System;

using UnityEngine;
using UnityEngine.Rendering.PostProcessing;

/// <summary>
/// Settings for the background blur. ShakeManager eases BlurRadius and switches the effect off at
/// 0.
/// </summary>
[Serializable]
[PostProcess(typeof(GaussianBlurRenderer), PostProcessEvent.AfterStack, "Last Command/GaussianBlur", true)]
public sealed class GaussianBlur : PostProcessEffectSettings
{
    /* ぼかしの半径 */
    [Tooltip("Blur Radius"), Range(0f, 8f)]
    public FloatParameter BlurRadius = new FloatParameter() { value = 0f };
}
