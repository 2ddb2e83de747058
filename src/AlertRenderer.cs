using UnityEngine;
using UnityEngine.Rendering.PostProcessing;

/// <summary>
/// Passes the Alert settings to the hidden Alert shader and bakes the spline into a one-row lookup
/// texture.
/// </summary>
public sealed class AlertRenderer : PostProcessEffectRenderer<Alert>
{
    private Texture2D _curveTexture;

    private static class ShaderIDs
    {
        /// <summary>
        /// 256 is a texel count, not a shader property ID. Each texel reads the entry of
        /// spline.cachedData at its scaled position, however many entries the cache holds.
        /// </summary>
        internal static readonly int CurveTextureResolution = 256;
        internal static readonly int Alert_Speed            = Shader.PropertyToID("_Speed");
        internal static readonly int Vignette_Color         = Shader.PropertyToID("_Vignette_Color");
        internal static readonly int Vignette_Settings      = Shader.PropertyToID("_Vignette_Settings");
        internal static readonly int Alert_CurveTex         = Shader.PropertyToID("_CurveTex");
    }

    private void BakeCurveToTexture(ref Spline spline, ref Texture2D curveTexture)
    {
        if (curveTexture == null)
        {
            // An R8 linear texture with no mipmaps holds one curve value per texel. Clamp stops
            // the ends from wrapping into each other when sampled.
            curveTexture        = new Texture2D(ShaderIDs.CurveTextureResolution, 1, TextureFormat.R8, false, true);
            curveTexture.wrapMode = TextureWrapMode.Clamp;
        }

        // The texture is resized if its width no longer matches the resolution.
        if (curveTexture.width != ShaderIDs.CurveTextureResolution)
        {
            curveTexture.Resize(ShaderIDs.CurveTextureResolution, 1);
        }

        Color[] pixels = new Color[ShaderIDs.CurveTextureResolution];
        for (int i = 0; i < ShaderIDs.CurveTextureResolution; i++)
        {
            pixels[i].r = spline.cachedData[i * spline.cachedData.Length / ShaderIDs.CurveTextureResolution];
        }

        curveTexture.SetPixels(pixels);
        // Apply(false) uploads the pixels to the GPU without building mipmaps.
        curveTexture.Apply(false);
    }

    public override void Render(PostProcessRenderContext context)
    {
        // A missing shader name gives no usable sheet, so the shader has to be included in the
        // build.
        var cs = context.propertySheets.Get(Shader.Find("Hidden/Last Command/Alert"));

        cs.properties.SetFloat(ShaderIDs.Alert_Speed, settings.speed.value);

        // シェーダーに描画に必要な色を渡す
        cs.properties.SetColor(ShaderIDs.Vignette_Color,    settings.color.value);

        // x:中心からの強さ, y:外縁部分の強さ, zw:描画する外縁部分の範囲
        cs.properties.SetVector(ShaderIDs.Vignette_Settings, new Vector4(settings.intensity.value, settings.width.value, settings.range.value.x, settings.range.value.y));

        // シェーダーに勾配情報を渡す
        BakeCurveToTexture(ref settings.spline.value, ref _curveTexture);
        // The curve is baked again every frame, so spline edits show at once.
        cs.properties.SetTexture(ShaderIDs.Alert_CurveTex, _curveTexture);

        // 更新した値をGPU側に渡す
        RuntimeUtilities.BlitFullscreenTriangle(context.command, context.source, context.destination, cs);
    }
}
