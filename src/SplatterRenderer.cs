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
}
