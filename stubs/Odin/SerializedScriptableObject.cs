// Stand-in for Odin's SerializedScriptableObject (Sirenix.OdinInspector): a plain ScriptableObject base; no extra serialization.
namespace Sirenix.OdinInspector
{
    public abstract class SerializedScriptableObject : UnityEngine.ScriptableObject
    {
    }
}
