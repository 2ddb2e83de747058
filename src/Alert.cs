using System;

using UnityEngine;
using UnityEngine.Rendering.PostProcessing;

/// <summary>
/// Settings for the alarm vignette, drawn after the rest of the post-processing stack.
/// </summary>
[Serializable]
[PostProcess(typeof(AlertRenderer), PostProcessEvent.AfterStack, "Last Command/Alert", true)]
public sealed class Alert : PostProcessEffectSettings
{
    /* 変動する速度 */
    [Range(0.01f, 8f)]
    public NonInterpolateFloatParameter speed = new NonInterpolateFloatParameter { value = 0.01f };

    /* 範囲 */
    [MinMax(0f, 1f)]
    public NonInterpolateVector2arameter range = new NonInterpolateVector2arameter { value = Vector2.up };

    /* 色 */
    [Tooltip("Vignette color.")]
    public ColorParameter color = new ColorParameter { value = new Color(0, 0, 0, 1) };

    /// <summary>
    /// インスペクタから値を設定するフィールド
    /// </summary>
    [Range(0f, 1f), Tooltip("Amount of vignetting on screen.")]
    public FloatParameter intensity = new FloatParameter { value = 0f };

    /* 外縁部分の強さ */
    [Range(0f, 1f), Tooltip("Width of vignetting.")]
    public FloatParameter width = new FloatParameter { value = 0f };

    /* 中心から外縁部分に描画する勾配 */
    [Range(0f, 1f), Tooltip("Curve of vignetting.")]
    public NonInterpolateSplineParameter spline = new NonInterpolateSplineParameter { value = new Spline(new AnimationCurve(new Keyframe(0, 0), new Keyframe(1, 1)), 0.5f, true, new Vector2(0f, 1f)) };
}
