// Stand-in for InControl's InputManager (InControl): no devices are detected; a host or test attaches and detaches devices itself; with none attached the active device has every control released.
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;

namespace InControl
{
    public static class InputManager
    {
        static readonly List<InputDevice> devices = new List<InputDevice>();
        static InputDevice activeDevice;
        static InputDevice noDevice = new InputDevice("None");

        public static event Action<InputDevice> OnDeviceAttached;
        public static event Action<InputDevice> OnDeviceDetached;
        public static event Action<InputDevice> OnActiveDeviceChanged;

        public static ReadOnlyCollection<InputDevice> Devices { get; } = devices.AsReadOnly();

        public static InputDevice ActiveDevice
        {
            get { return activeDevice ?? noDevice; }
        }

        public static void AttachDevice(InputDevice inputDevice)
        {
            if (devices.Contains(inputDevice))
            {
                return;
            }
            devices.Add(inputDevice);
            OnDeviceAttached?.Invoke(inputDevice);
            SetActiveDevice(inputDevice);
        }

        public static void DetachDevice(InputDevice inputDevice)
        {
            if (!devices.Remove(inputDevice))
            {
                return;
            }
            OnDeviceDetached?.Invoke(inputDevice);
            if (activeDevice == inputDevice)
            {
                SetActiveDevice(devices.Count > 0 ? devices[devices.Count - 1] : null);
            }
        }

        static void SetActiveDevice(InputDevice inputDevice)
        {
            activeDevice = inputDevice;
            OnActiveDeviceChanged?.Invoke(ActiveDevice);
        }

        // For a host or test: no devices, a fresh released device, no subscribers.
        public static void Reset()
        {
            devices.Clear();
            activeDevice = null;
            noDevice = new InputDevice("None");
            OnDeviceAttached = null;
            OnDeviceDetached = null;
            OnActiveDeviceChanged = null;
        }
    }
}
