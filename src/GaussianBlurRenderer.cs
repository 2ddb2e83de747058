using UnityEngine;
using UnityEngine.Rendering.PostProcessing;

/// <summary>
/// Passes the GaussianBlur radius to the hidden blur shader in one fullscreen pass.
/// </summary>
public sealed class GaussianBlurRenderer : PostProcessEffectRenderer<GaussianBlur>
{
    private static class ShaderIDs
    {
        internal static readonly int BlurRadius = Shader.PropertyToID("_BlurRadius");
    }

    public override void Render(PostProcessRenderContext context)
    {
        var sheet = context.propertySheets.Get(Shader.Find("Hidden/Last Command/GaussianBlur"));

        sheet.properties.SetFloat(ShaderIDs.BlurRadius, settings.BlurRadius.value);

        // Blit
        RuntimeUtilities.BlitFullscreenTriangle(context.command, context.source, context.destination, sheet);
    }
}
