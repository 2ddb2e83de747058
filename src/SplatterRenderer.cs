using UnityEngine;
using UnityEngine.Rendering.PostProcessing;

/// <summary>
/// Caches the property IDs for the Splatter shader.
/// </summary>
public sealed class SplatterRenderer : PostProcessEffectRenderer<Splatter>
{
    private static class ShaderIDs
    {
        internal static readonly int Speed          = Shader.PropertyToID("_Speed");
        internal static readonly int OverlayTexture = Shader.PropertyToID("_Overlay_Texture");
        internal static readonly int MoveToCenter   = Shader.PropertyToID("_MoveToCenter");
        internal static readonly int Scale          = Shader.PropertyToID("_Scale");
        internal static readonly int Color          = Shader.PropertyToID("_Color");
        internal static readonly int Layer          = Shader.PropertyToID("_Layer");
        internal static readonly int Seed           = Shader.PropertyToID("_Seed");
    }

    public override void Render(PostProcessRenderContext context)
    {
        var sheet = context.propertySheets.Get(Shader.Find("Hidden/Last Command/Splatter"));

        sheet.properties.SetFloat(ShaderIDs.Speed, settings.speed.value);
        // 沒有指定貼圖時不設定，讓Shader使用預設的白色貼圖(defaultState = White)
        if (settings.overlayMap.value != null)
        {
            sheet.properties.SetTexture(ShaderIDs.OverlayTexture, settings.overlayMap.value);
        }
        sheet.properties.SetVector(ShaderIDs.MoveToCenter, settings.moveToCenter.value);
        sheet.properties.SetVector(ShaderIDs.Scale, settings.overlayScale);
        sheet.properties.SetColor(ShaderIDs.Color, settings.overlayColor.value);
        sheet.properties.SetFloat(ShaderIDs.Layer, settings.layer.value);
        sheet.properties.SetFloat(ShaderIDs.Seed, settings.seed.value);

        // Blit
        RuntimeUtilities.BlitFullscreenTriangle(context.command, context.source, context.destination, sheet);
    }
}
