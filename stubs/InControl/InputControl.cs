// Stand-in for InControl's OneAxisInputControl and InputControl (InControl): a control whose value a host or test sets; a change is seen from the first read after it, and WasPressed holds for that frame only.
using UnityEngine;

namespace InControl
{
    public class OneAxisInputControl
    {
        const float FirstRepeatDelay = 0.8f;
        const float RepeatDelay = 0.1f;

        float value;
        bool seenPressed;
        int changedFrame = -1;
        float changedTime;
        internal float threshold = 0.5f;

        public void SetState(bool pressed)
        {
            value = pressed ? 1f : 0f;
        }

        public void SetValue(float v)
        {
            value = v;
        }

        void Sample()
        {
            bool pressed = value > threshold;
            if (pressed != seenPressed)
            {
                seenPressed = pressed;
                changedFrame = Time.frameCount;
                changedTime = Time.unscaledTime;
            }
        }

        public bool IsPressed
        {
            get { Sample(); return seenPressed; }
        }

        public bool WasPressed
        {
            get { Sample(); return seenPressed && changedFrame == Time.frameCount; }
        }

        // Held past FirstRepeatDelay, a repeat comes every RepeatDelay; true on the frames where one falls.
        public bool WasRepeated
        {
            get
            {
                Sample();
                if (!seenPressed || changedFrame == Time.frameCount)
                {
                    return false;
                }
                float held = Time.unscaledTime - changedTime;
                return Repeats(held) > Repeats(held - Time.unscaledDeltaTime);
            }
        }

        static int Repeats(float held)
        {
            return held < FirstRepeatDelay ? 0 : (int)((held - FirstRepeatDelay) / RepeatDelay) + 1;
        }
    }

    public class InputControl : OneAxisInputControl
    {
        public readonly InputControlType Target;

        public InputControl(InputControlType target)
        {
            Target = target;
        }
    }
}
