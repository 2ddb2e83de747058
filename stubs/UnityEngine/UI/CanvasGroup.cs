// Stand-in for Unity's CanvasGroup (UnityEngine): keeps alpha, interactable and blocksRaycasts as set (alpha clamped to 0..1 as in Unity); draws nothing.
namespace UnityEngine
{
    public sealed class CanvasGroup : Behaviour
    {
        float m_Alpha = 1f;

        public float alpha
        {
            get { return m_Alpha; }
            set { m_Alpha = Mathf.Clamp01(value); }
        }

        public bool interactable { get; set; } = true;

        public bool blocksRaycasts { get; set; } = true;
    }
}
