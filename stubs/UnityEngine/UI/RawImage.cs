// Stand-in for Unity's RawImage (UnityEngine.UI): a plain graphic; draws nothing.
namespace UnityEngine.UI
{
    public class RawImage : MaskableGraphic
    {
    }
}
