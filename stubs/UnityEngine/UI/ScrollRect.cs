// Stand-in for Unity's ScrollRect (UnityEngine.UI): a plain component; scrolls nothing.
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
    [RequireComponent(typeof(RectTransform))]
    public class ScrollRect : UIBehaviour
    {
    }
}
