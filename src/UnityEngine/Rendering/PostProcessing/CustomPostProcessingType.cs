/*
 * Adds a square vignette effect to Unity's post-processing stack. SquareVignette holds the
 * settings that volumes blend. The stack runs SquareVignetteRenderer after the rest of the stack.
 * The renderer packs those settings into shader values and blits the source image through a hidden
 * shader. The attribute's last argument also allows the effect in the scene view.
 */
using System;
using UnityEngine;

namespace UnityEngine.Rendering.PostProcessing
{
    [Serializable]
    [PostProcessAttribute(typeof(SquareVignetteRenderer), PostProcessEvent.AfterStack, "Last Command/SquareVignette", true)]
    public sealed class SquareVignette : PostProcessEffectSettings
    {
        [Tooltip("Vignette color.")]
        public ColorParameter color = new ColorParameter { value = new Color(0f, 0f, 0f, 1f) };

        [Tooltip("Sets the vignette center point (screen center is [0.5, 0.5]).")]
        public Vector2Parameter center = new Vector2Parameter { value = new Vector2(0.5f, 0.5f) };

        [Tooltip("Amount of vignetting on screen.")]
        [Range(0, 1)]
        public FloatParameter intensity = new FloatParameter { value = 0f };

        [Tooltip("Smoothness of the vignette borders.")]
        [Range(0.01f, 1)]
        public FloatParameter smoothness = new FloatParameter { value = 0.2f };

        [Tooltip("Lower values will make a square-ish vignette.")]
        [Range(0.001f, 1)]
        public FloatParameter roundness = new FloatParameter { value = 1f };
    }


    public sealed class SquareVignetteRenderer : PostProcessEffectRenderer<SquareVignette>
    {
        private static class ShaderIDs
        {
            internal static readonly int Vignette_Color = Shader.PropertyToID("_Vignette_Color");
            internal static readonly int Vignette_Center = Shader.PropertyToID("_Vignette_Center");
            internal static readonly int Vignette_Settings = Shader.PropertyToID("_Vignette_Settings");
        }

        public override void Render(PostProcessRenderContext context)
        {
            // Shader.Find looks the shader up by name, so the shader must be included in the
            // build.
            var sheet = context.propertySheets.Get(Shader.Find("Hidden/Last Command/SquareVignette"));
            sheet.properties.SetColor(ShaderIDs.Vignette_Color, settings.color.value);
            sheet.properties.SetVector(ShaderIDs.Vignette_Center, settings.center.value);
            // The reciprocal of roundness scales smoothness. At the default roundness of 1 it is
            // simply 1.
            var roundness = 1 / settings.roundness.value;
            var values = settings.smoothness.value * roundness;
            // With intensity 0.5, smoothness 0.2 and roundness 1, this packs (0.5*5+1-1, 0.2*1, 1,
            // 0) = (2.5, 0.2, 1, 0).
            sheet.properties.SetVector(ShaderIDs.Vignette_Settings, new Vector4((settings.intensity.value * 5 + 1) - settings.roundness.value, values, roundness, 0f));
            context.command.BlitFullscreenTriangle(context.source, context.destination, sheet, 0);
        }
    }
}
