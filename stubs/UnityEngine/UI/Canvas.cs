// Stand-in for Unity's Canvas (UnityEngine): a plain component; draws nothing and has no layout to update.
namespace UnityEngine
{
    [RequireComponent(typeof(RectTransform))]
    public sealed class Canvas : Behaviour
    {
        public static void ForceUpdateCanvases() { }
    }
}
