// Stand-in for Unity's legacy UI Text (UnityEngine.UI): keeps the text as set; no layout or drawing.
namespace UnityEngine.UI
{
    public class Text : MaskableGraphic
    {
        public virtual string text { get; set; } = "";
    }
}
