// Stand-in for Unity's Light (UnityEngine): keeps colour and intensity; lights nothing.
namespace UnityEngine
{
    public class Light : Behaviour
    {
        public Color color { get; set; } = Color.white;
        public float intensity { get; set; } = 1f;

        public Light()
        {
        }
    }
}
