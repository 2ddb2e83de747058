// Stand-in for Unity's RenderSettings, QualitySettings, LightmapSettings, LightProbes, Graphics and GUI (UnityEngine): keep the values set on them; Blit and Label draw nothing.
using UnityEngine.Rendering;

namespace UnityEngine
{
    public sealed class RenderSettings
    {
        /// <summary>
        /// These start at fixed defaults, unlike Unity, where each loaded scene supplies its own
        /// lighting settings.
        /// </summary>
        public static AmbientMode ambientMode { get; set; } = AmbientMode.Skybox;
        public static Color ambientLight { get; set; } = new Color(0.212f, 0.227f, 0.259f, 1f);
        public static Color ambientSkyColor { get; set; } = new Color(0.212f, 0.227f, 0.259f, 1f);
        public static Color ambientEquatorColor { get; set; } = new Color(0.114f, 0.125f, 0.133f, 1f);
        public static Color ambientGroundColor { get; set; } = new Color(0.047f, 0.043f, 0.035f, 1f);
        public static float ambientIntensity { get; set; } = 1f;
        public static DefaultReflectionMode defaultReflectionMode { get; set; } = DefaultReflectionMode.Skybox;
        public static int reflectionBounces { get; set; } = 1;
        public static float reflectionIntensity { get; set; } = 1f;
        public static bool fog { get; set; }
        public static FogMode fogMode { get; set; } = FogMode.ExponentialSquared;
        public static Color fogColor { get; set; } = new Color(0.5f, 0.5f, 0.5f, 1f);
        public static float fogDensity { get; set; } = 0.01f;
        public static float fogStartDistance { get; set; } = 0f;
        public static float fogEndDistance { get; set; } = 300f;
        public static Material skybox { get; set; }
        public static Light sun { get; set; }
    }

    public sealed class QualitySettings
    {
        public static int vSyncCount { get; set; } = 1;
    }

    public sealed class LightmapSettings
    {
        public static LightProbes lightProbes { get; set; } = new LightProbes();
    }

    public sealed class LightProbes : Object
    {
        public SphericalHarmonicsL2[] bakedProbes { get; set; }
    }

    public sealed class Graphics
    {
        /// <summary>
        /// Leaves dest unchanged, unlike Unity, which copies source into dest, through the material
        /// when one is given.
        /// </summary>
        public static void Blit(Texture source, RenderTexture dest)
        {
        }

        public static void Blit(Texture source, RenderTexture dest, Material mat)
        {
        }
    }

    public class GUI
    {
        public static void Label(Rect position, string text)
        {
        }
    }
}
