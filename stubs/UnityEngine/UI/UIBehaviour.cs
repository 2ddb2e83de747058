// Stand-in for Unity's UIBehaviour (UnityEngine.EventSystems): the plain base of the UI components.
namespace UnityEngine.EventSystems
{
    public abstract class UIBehaviour : MonoBehaviour
    {
    }
}
