// Stand-in for InControl's enums (InControl): the control types, device classes and device styles the scripts name.
namespace InControl
{
    public enum InputControlType
    {
        None,
        LeftStickUp,
        LeftStickDown,
        LeftStickLeft,
        LeftStickRight,
        LeftTrigger,
        RightTrigger,
        LeftBumper,
        RightBumper,
        Action1,
        Action2,
        Action3,
        Action4,
        Command
    }

    public enum InputDeviceClass
    {
        Unknown,
        Controller
    }

    public enum InputDeviceStyle
    {
        Unknown,
        PlayStation3,
        PlayStation4,
        PlayStation5,
        PlayStationVR,
        NintendoSwitch,
        IPhone
    }
}
