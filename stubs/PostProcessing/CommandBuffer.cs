// Stand-in for Unity's CommandBuffer and RenderTargetIdentifier (UnityEngine.Rendering), used only by post-processing renderers: they record nothing.
namespace UnityEngine.Rendering
{
    public class CommandBuffer
    {
    }

    public struct RenderTargetIdentifier
    {
    }
}
