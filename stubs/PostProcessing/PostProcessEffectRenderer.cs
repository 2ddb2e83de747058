// Stand-in for Post Processing v2's renderer side (UnityEngine.Rendering.PostProcessing): the render context, property sheets and the blit helper.
// Nothing calls Render here (nothing renders); the sheets keep the values set on them and the blit draws nothing.
using System.Collections.Generic;

namespace UnityEngine.Rendering.PostProcessing
{
    public abstract class PostProcessEffectRenderer<T> where T : PostProcessEffectSettings
    {
        public T settings { get; internal set; }

        public abstract void Render(PostProcessRenderContext context);
    }

    public sealed class PostProcessRenderContext
    {
        public Camera camera;
        public CommandBuffer command = new CommandBuffer();
        public RenderTargetIdentifier source;
        public RenderTargetIdentifier destination;
        public PropertySheetFactory propertySheets = new PropertySheetFactory();
    }

    public sealed class PropertySheetFactory
    {
        readonly Dictionary<Shader, PropertySheet> m_Sheets = new Dictionary<Shader, PropertySheet>();

        // One sheet per shader, made on first use.
        public PropertySheet Get(Shader shader)
        {
            if (shader == null)
                return new PropertySheet();
            PropertySheet sheet;
            if (!m_Sheets.TryGetValue(shader, out sheet))
                m_Sheets[shader] = sheet = new PropertySheet();
            return sheet;
        }
    }

    public sealed class PropertySheet
    {
        readonly HashSet<string> m_Keywords = new HashSet<string>();

        public MaterialPropertyBlock properties { get; } = new MaterialPropertyBlock();

        public void EnableKeyword(string keyword)
        {
            m_Keywords.Add(keyword);
        }

        public void DisableKeyword(string keyword)
        {
            m_Keywords.Remove(keyword);
        }
    }

    public static class RuntimeUtilities
    {
        public static void BlitFullscreenTriangle(this CommandBuffer cmd, RenderTargetIdentifier source, RenderTargetIdentifier destination, PropertySheet propertySheet, int pass = 0)
        {
        }
    }
}
