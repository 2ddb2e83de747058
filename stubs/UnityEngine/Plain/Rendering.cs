// Stand-in for Unity's UnityEngine.Rendering lighting types: AmbientMode, DefaultReflectionMode and SphericalHarmonicsL2 (a probe that records no lighting).
namespace UnityEngine.Rendering
{
    public enum AmbientMode
    {
        Skybox = 0,
        Trilight = 1,
        Flat = 3,
        Custom = 4
    }

    public enum DefaultReflectionMode
    {
        Skybox = 0,
        Custom = 1
    }

    public struct SphericalHarmonicsL2
    {
        public void Clear()
        {
        }

        public void AddAmbientLight(Color color)
        {
        }

        public void AddDirectionalLight(Vector3 direction, Color color, float intensity)
        {
        }
    }
}
