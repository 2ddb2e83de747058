// Stand-in for InControl's InputDevice (InControl): a device whose buttons and sticks a host or test sets; all released at first; vibration is kept, not felt.
using System.Collections.Generic;

namespace InControl
{
    public class InputDevice
    {
        static readonly InputControl NullControl = new InputControl(InputControlType.None);

        readonly Dictionary<InputControlType, InputControl> controls = new Dictionary<InputControlType, InputControl>();
        float leftStickX, leftStickY, dPadX, dPadY;

        public string Name { get; set; }
        public InputDeviceClass DeviceClass { get; set; }
        public InputDeviceStyle DeviceStyle { get; set; }

        public TwoAxisInputControl Direction { get; } = new TwoAxisInputControl();

        public float Vibration { get; private set; }

        public InputDevice(string name = "", InputDeviceClass deviceClass = InputDeviceClass.Unknown, InputDeviceStyle deviceStyle = InputDeviceStyle.Unknown)
        {
            Name = name;
            DeviceClass = deviceClass;
            DeviceStyle = deviceStyle;
        }

        public InputControl GetControl(InputControlType controlType)
        {
            if (controlType == InputControlType.None)
            {
                return NullControl;
            }
            InputControl control;
            // A control type asked for the first time is created and kept, so every type gives a
            // live control. InControl instead returns its shared null control for a control the
            // device lacks.
            if (!controls.TryGetValue(controlType, out control))
            {
                control = new InputControl(controlType);
                controls.Add(controlType, control);
            }
            return control;
        }

        public InputControl Action1 { get { return GetControl(InputControlType.Action1); } }
        public InputControl Action2 { get { return GetControl(InputControlType.Action2); } }
        public InputControl Action3 { get { return GetControl(InputControlType.Action3); } }
        public InputControl Action4 { get { return GetControl(InputControlType.Action4); } }
        public InputControl Command { get { return GetControl(InputControlType.Command); } }
        public InputControl RightBumper { get { return GetControl(InputControlType.RightBumper); } }
        public InputControl LeftStickUp { get { return GetControl(InputControlType.LeftStickUp); } }
        public InputControl LeftStickDown { get { return GetControl(InputControlType.LeftStickDown); } }
        public InputControl LeftStickLeft { get { return GetControl(InputControlType.LeftStickLeft); } }
        public InputControl LeftStickRight { get { return GetControl(InputControlType.LeftStickRight); } }

        public float LeftStickX { get { return leftStickX; } }
        public float LeftStickY { get { return leftStickY; } }
        public float DPadX { get { return dPadX; } }
        public float DPadY { get { return dPadY; } }

        public void SetLeftStick(float x, float y)
        {
            leftStickX = x;
            leftStickY = y;
            LeftStickUp.SetValue(y > 0f ? y : 0f);
            LeftStickDown.SetValue(y < 0f ? -y : 0f);
            LeftStickLeft.SetValue(x < 0f ? -x : 0f);
            LeftStickRight.SetValue(x > 0f ? x : 0f);
            UpdateDirection();
        }

        public void SetDPad(float x, float y)
        {
            dPadX = x;
            dPadY = y;
            UpdateDirection();
        }

        // Direction follows the d-pad while it is held, else the left stick.
        void UpdateDirection()
        {
            if (dPadX != 0f || dPadY != 0f)
            {
                Direction.Set(dPadX, dPadY);
            }
            else
            {
                Direction.Set(leftStickX, leftStickY);
            }
        }

        public void Vibrate(float intensity)
        {
            Vibration = intensity;
        }

        public void StopVibration()
        {
            Vibration = 0f;
        }
    }
}
