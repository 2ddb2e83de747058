// Helper for the engine stand-in (UnityEngine): the stable name hash behind Animator.StringToHash and Shader.PropertyToID.
namespace UnityEngine
{
    internal static class NameHash
    {
        // 32-bit FNV-1a over the UTF-16 code units: the same name always gives the same id.
        internal static int Of(string name)
        {
            unchecked
            {
                uint h = 2166136261;
                if (name != null)
                {
                    foreach (char c in name)
                    {
                        h ^= c;
                        h *= 16777619;
                    }
                }
                return (int)h;
            }
        }
    }
}
