// Stand-in for Unity's plain enums (UnityEngine): the members the scripts and the other stand-ins use.
namespace UnityEngine
{
    [System.Flags]
    public enum HideFlags
    {
        DontSave = 52,
        HideAndDontSave = 61
    }

    public enum FogMode
    {
        Linear = 1,
        Exponential = 2,
        ExponentialSquared = 3
    }

    public enum CursorLockMode
    {
        None = 0,
        Locked = 1
    }

    public enum SystemLanguage
    {
        Chinese = 6,
        English = 10,
        Japanese = 22,
        Korean = 23,
        Russian = 30,
        Ukrainian = 38,
        ChineseSimplified = 40,
        ChineseTraditional = 41,
        Unknown = 42
    }

    public enum TextureFormat
    {
        R8 = 63
    }

    public enum TextureWrapMode
    {
        Repeat = 0,
        Clamp = 1
    }

    public enum ParticleSystemCustomData
    {
        Custom1 = 0
    }

    public enum AudioType
    {
        OGGVORBIS = 14,
        WAV = 20
    }
}
