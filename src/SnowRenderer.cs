using System;

using UnityEngine;
using UnityEngine.Rendering.PostProcessing;

/// <summary>
/// Passes the Snow settings to the hidden Snow shader. The values are packed into vectors to save
/// on properties.
/// </summary>
public sealed class SnowRenderer : PostProcessEffectRenderer<Snow>
{
    Vector2 _parallaxDistance = Vector2.zero;

    private static class ShaderIDs
    {
        /// <summary>
        /// This is a shader keyword, not a property ID, so it is kept as a string.
        /// </summary>
        internal static readonly string FastMode            = "_FastMode";
        internal static readonly int    SnowColor           = Shader.PropertyToID("_SnowColor");
        internal static readonly int    SnowAmountLayer     = Shader.PropertyToID("_SnowAmountLayer");
        internal static readonly int    SnowSpeedSize       = Shader.PropertyToID("_SnowSpeedSize");
        internal static readonly int    SnowRandomMovement  = Shader.PropertyToID("_SnowRandomMovement");
        internal static readonly int    SnowParallax        = Shader.PropertyToID("_SnowParallax");
        internal static readonly int    HashTexture         = Shader.PropertyToID("_HashTexture");
    }

    public override void Render(PostProcessRenderContext context)
    {
        // The texture is set globally, so every shader that reads _HashTexture sees it.
        Shader.SetGlobalTexture(ShaderIDs.HashTexture, settings.HashTexture.value);

        var sheet = context.propertySheets.Get(Shader.Find("Hidden/Last Command/Snow"));

        // Fast Mode
        if (settings.FastMode)
        {
            sheet.EnableKeyword(ShaderIDs.FastMode);
        }
        else
        {
            sheet.DisableKeyword(ShaderIDs.FastMode);
        }

        // Snow Color and Amount
        sheet.properties.SetColor(ShaderIDs.SnowColor, settings.SnowColor);
        // x holds the amount and y the floored layer count, so 3.7 becomes 3.
        sheet.properties.SetVector(ShaderIDs.SnowAmountLayer, new Vector4(settings.SnowAmount, (float)Mathf.FloorToInt(settings.SnowLayer)));
        // Speed and Size
        var snowSpeedSize = new Vector4(settings.SnowSpeed.value.x, settings.SnowSpeed.value.y, settings.SnowSize.value.x, settings.SnowSize.value.y);
        sheet.properties.SetVector(ShaderIDs.SnowSpeedSize, snowSpeedSize);
        // Random Movement
        sheet.properties.SetFloat(ShaderIDs.SnowRandomMovement, settings.SnowRandomMovement);
        // Camera Parallax
        _parallaxDistance += (Vector2)context.camera.velocity;
        // x holds the parallax strength, y the depth, and zw the accumulated camera offset.
        var parallaxInfo = new Vector4(settings.CameraParallax.value, settings.SnowDepth.value, _parallaxDistance.x, _parallaxDistance.y);
        sheet.properties.SetVector(ShaderIDs.SnowParallax, parallaxInfo);

        // Blit
        RuntimeUtilities.BlitFullscreenTriangle(context.command, context.source, context.destination, sheet);
    }
}
