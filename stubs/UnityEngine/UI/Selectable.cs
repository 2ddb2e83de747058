// Stand-in for Unity's Selectable, Button and Scrollbar (UnityEngine.UI): keep interactable as set; Button.onClick is a real UnityEvent (nothing presses it but a caller's Invoke).
using UnityEngine.Events;
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
    public class Selectable : UIBehaviour
    {
        public bool interactable { get; set; } = true;
    }

    public class Button : Selectable
    {
        public class ButtonClickedEvent : UnityEvent
        {
        }

        public ButtonClickedEvent onClick { get; set; } = new ButtonClickedEvent();
    }

    public class Scrollbar : Selectable
    {
    }
}
