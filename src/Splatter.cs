using System;

using UnityEngine;
using UnityEngine.Rendering.PostProcessing;

/// <summary>
/// Settings for the splatter overlay effect, drawn after the stack.
/// </summary>
[Serializable]
[PostProcess(typeof(SplatterRenderer), PostProcessEvent.AfterStack, "Last Command/Splatter", true)]
public sealed class Splatter : PostProcessEffectSettings
{
    /* 変動する速度 */
    [Range(0.01f, 8f)]
    public NonInterpolateFloatParameter speed = new NonInterpolateFloatParameter { value = 0.01f };

    /* テクスチャマップ */
    [Tooltip("Map to Overlay")]
    public NonInterpolateTextureParameter overlayMap = new NonInterpolateTextureParameter { value = null, defaultState = TextureParameterDefault.White };

    /* UVを中央に寄せる */
    public Vector2Parameter moveToCenter = new Vector2Parameter { value = new Vector2(0f, 0f) };

    /* マップのスケール */
    [Tooltip("Scale of Ovelay Map ")]
    public NonInterpolateVector2arameter overlayScale = new NonInterpolateVector2arameter { value = new Vector2(1f, 1f) };

    /* マップへの乗算する色 */
    [Tooltip("Color To Tint Ovelay Map")]
    public ColorParameter overlayColor = new ColorParameter { value = Color.clear };

    /* スプラッターの範囲 */
    [Range(0f, 16f)]
    public NonInterpolateFloatParameter layer = new NonInterpolateFloatParameter { value = 0f };

    /* ランダム */
    [Range(0f, 32f)]
    public NonInterpolateFloatParameter seed = new NonInterpolateFloatParameter { value = 0f };
}
