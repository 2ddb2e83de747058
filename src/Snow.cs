using System;

using UnityEngine;
using UnityEngine.Rendering.PostProcessing;

/// <summary>
/// Settings for the screen-space snow overlay, drawn after the stack.
/// </summary>
[Serializable]
[PostProcess(typeof(SnowRenderer), PostProcessEvent.AfterStack, "Last Command/Snow", true)]
public sealed class Snow : PostProcessEffectSettings
{
    [Tooltip("Fast Mode")]
    public BoolParameter FastMode = new BoolParameter() { value = false };

    [Tooltip("Snow Color")]
    public ColorParameter SnowColor = new ColorParameter() { value = Color.clear };

    [Tooltip("Snow Amount"), Range(0f, 1f)]
    public FloatParameter SnowAmount = new FloatParameter() { value = 0f };

    /// <summary>
    /// The layer count is floored to a whole number by the renderer.
    /// </summary>
    [Tooltip("Snow Layer"), Range(0f, 32f)]
    public NonInterpolateFloatParameter SnowLayer = new NonInterpolateFloatParameter() { value = 32.0f };

    [Tooltip("Snow Speed")]
    public NonInterpolateVector2arameter SnowSpeed = new NonInterpolateVector2arameter() { value = new Vector2(1.0f, 1.0f) };

    [Tooltip("Snow Random Speed"), Range(0f, 2f)]
    public NonInterpolateFloatParameter SnowRandomMovement = new NonInterpolateFloatParameter() { value = 0.5f };

    [Tooltip("Snow Size")]
    public NonInterpolateVector2arameter SnowSize = new NonInterpolateVector2arameter() { value = new Vector2(1.0f, 1.0f) };

    [Tooltip("Snow Depth"), Range(0f, 2f)]
    public NonInterpolateFloatParameter SnowDepth = new NonInterpolateFloatParameter() { value = 1.0f };

    [Tooltip("Camera Parallax"), Range(0f, 2f)]
    public NonInterpolateFloatParameter CameraParallax = new NonInterpolateFloatParameter() { value = 0.0f };

    /// <summary>
    /// The renderer sets this texture as a global shader texture.
    /// </summary>
    public NonInterpolateTextureParameter HashTexture = new NonInterpolateTextureParameter();
}
