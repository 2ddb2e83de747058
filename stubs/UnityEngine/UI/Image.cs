// Stand-in for Unity's Image (UnityEngine.UI): keeps sprite and fillAmount (clamped to 0..1); SetNativeSize sizes the RectTransform to the sprite's rect; draws nothing.
namespace UnityEngine.UI
{
    public class Image : MaskableGraphic
    {
        float m_FillAmount = 1f;

        public Sprite sprite { get; set; }

        public float fillAmount
        {
            get { return m_FillAmount; }
            set { m_FillAmount = Mathf.Clamp01(value); }
        }

        public override void SetNativeSize()
        {
            if (sprite == null) return;
            rectTransform.sizeDelta = new Vector2(sprite.rect.width, sprite.rect.height);
        }
    }
}
