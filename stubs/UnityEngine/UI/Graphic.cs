// Stand-in for Unity's Graphic and MaskableGraphic (UnityEngine.UI): keep colour and material as set (the default UI material when none is); draw nothing.
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
    [RequireComponent(typeof(RectTransform))]
    public abstract class Graphic : UIBehaviour
    {
        public virtual Color color { get; set; } = Color.white;

        static Material s_DefaultMaterial;
        Material m_Material;

        // With no material of its own, a graphic gives the default UI material, shared by all graphics.
        public virtual Material material
        {
            get { return m_Material != null ? m_Material : s_DefaultMaterial ?? (s_DefaultMaterial = new Material(Shader.Find("UI/Default"))); }
            set { m_Material = value; }
        }

        public RectTransform rectTransform { get { return transform as RectTransform; } }

        public virtual void SetNativeSize() { }
    }

    public abstract class MaskableGraphic : Graphic
    {
    }
}
