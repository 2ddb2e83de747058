/*
 * Maps logical BtnKey actions to keyboard KeyCodes and InControl gamepad controls, answers the
 * per-frame input queries other code makes (button edges, held states, movement and dash vectors),
 * and drives gamepad vibration. Each device has a live dictionary that gameplay reads and a
 * preview copy that the settings panel edits. ChangeKeyCode arms a capture, Update writes the next
 * key or button press into the preview, and ApplyChange copies the previews into the live maps.
 * Start must fill the defaults before any query runs, since the queries index the live maps
 * directly. Device attach and detach events, plus presses seen while the settings panel is closed,
 * switch isController and refresh GameKeyWord.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Sirenix.OdinInspector;
using UnityEngine.Assertions;
using UnityEngine.SceneManagement;
using TMPro;

using InControl;
using System;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using Steamworks;

/// <summary>
/// Awake stores the instance in the static field m, and other code reaches the input layer through
/// MyControll.m.
/// </summary>
public class MyControll : MonoBehaviour
{
    private float stayTime=3f;
    private float moveTime=0.2f;
    LimitList<Vector2> limitList=new LimitList<Vector2>(10);
    Vector2 prePos;
    float stayCount;
    float moveCount;

    /// <summary>
    /// Each query method refreshes this from the active device's Direction before reading it. The
    /// 0.5 StateThreshold set in Awake means State and the Up/Down/Left/Right presses only count
    /// once the stick passes half deflection.
    /// </summary>
    TwoAxisInputControl filteredDirection;

    bool phoneDash;
    /// <summary>
    /// StickDir falls back to this only when the d-pad, keyboard axes and left stick all read zero.
    /// DashDir never reads it.
    /// </summary>
    public Vector2 phoneDashDir;
    public float dashTriggerValueRight;
    public float dashTriggerValueLeft;

    bool isPressSpcial;
    /// <summary>
    /// Defaults to false, which makes StickDir and DashDir read the "Horizontal"/"Vertical" axes.
    /// Only SwitchMoveGroupKeyCode changes it.
    /// </summary>
    bool isWASD;

    /// <summary>
    /// Set by OnDeviceAttached when InputManager lists a device of class Controller. Cleared by
    /// OnDeviceDetached, and flipped either way by WhenSwitchControllerOnUISettingPage when the
    /// other kind of device is pressed.
    /// </summary>
    [HideInInspector]
    public bool isController;

    [HideInInspector]
    public static  MyControll m;

    /// <summary>
    /// Live keyboard map that the query methods index directly, so a BtnKey missing from it throws
    /// KeyNotFoundException. KeyCodeDefault fills every mapped key; Tab and Special are answered
    /// from fixed controls instead.
    /// </summary>
    [HideInInspector]
    public Dictionary<BtnKey, KeyCode> keyValuePairs = new Dictionary<BtnKey, KeyCode>();
    /// <summary>
    /// Edited by the rebinding capture in Update and SwitchMoveGroupKeyCode, and read by
    /// GetKeyCodeMatch for labels. Gameplay queries see these edits only after ApplyChange copies
    /// them.
    /// </summary>
    public Dictionary<BtnKey, KeyCode> keyValuePairsPreview = new Dictionary<BtnKey, KeyCode>();

    public Dictionary<BtnKey, InputControlType> gamePadValuePairs = new Dictionary<BtnKey, InputControlType>();
    /// <summary>
    /// Gamepad counterpart of keyValuePairsPreview: captures write here and GetKeyCodeMatch reads
    /// from here.
    /// </summary>
    public Dictionary<BtnKey, InputControlType> gamePadValuePairsPreview = new Dictionary<BtnKey, InputControlType>();

    /// <summary>
    /// IsInIgnoreArray scans this list; it holds only Cancel.
    /// </summary>
    [HideInInspector]
    public BtnKey[] IgnoreMatchBtnKey = new BtnKey[]
    {
        BtnKey.Cancel
    };

    /// <summary>
    /// Every KeyCode value, including Unity's mouse and joystick-button codes, is polled in enum
    /// order each frame while a keyboard capture is armed.
    /// </summary>
    private readonly Array keyCodesForDetect = Enum.GetValues(typeof(KeyCode));
    /// <summary>
    /// These eight controls are the only ones a gamepad capture can bind. Stick directions and
    /// Command appear in the default map but cannot be picked here.
    /// </summary>
    InputControlType[] inControllForDetect = new InputControlType[]
    {
        InputControlType.LeftTrigger,
        InputControlType.RightTrigger,
        InputControlType.LeftBumper,
        InputControlType.RightBumper,
        InputControlType.Action1,
        InputControlType.Action2,
        InputControlType.Action3,
        InputControlType.Action4,
    };

    InputControl customDash;

    /// <summary>
    /// 設定面板，準備修改鍵位設定時，建立此方法
    /// </summary>
    /// <param name="matchKey"></param>
    /// <param name="action"></param>
    public void ChangeKeyCode(BtnKey matchKey, Action action)
    {
        // Only one capture flag is set, chosen by GameKeyWord.isCurrentControll. The stored
        // callback replaces any earlier one and runs once, from Update, when the press is
        // captured.
        selectKeyType = matchKey;
        if (GameKeyWord.isCurrentControll)
        {
            isCustomGamePad = true;
        }
        else
        {
            isCustomKeyCode = true;
        }

        actionChangeKeyCodeDone = action;
    }

    /// <summary>
    /// Changes only the preview. isWASD selects the keyboard axis pair in StickDir and DashDir
    /// right away, even before the change is applied.
    /// </summary>
    public void SwitchMoveGroupKeyCode(int moveGroupKeyIndex)
    {
        Debug.Log("SwitchMoveGroupKeyCode:Start");
        // An index other than 0 or 1 changes neither the preview nor isWASD.
        switch (moveGroupKeyIndex)
        {
            case 0:
                keyValuePairsPreview[BtnKey.Up] = KeyCode.UpArrow;
                keyValuePairsPreview[BtnKey.Down] = KeyCode.DownArrow;
                keyValuePairsPreview[BtnKey.Left] = KeyCode.LeftArrow;
                keyValuePairsPreview[BtnKey.Right] = KeyCode.RightArrow;
                isWASD = false;
                break;

            case 1:
                keyValuePairsPreview[BtnKey.Up] = KeyCode.W;
                keyValuePairsPreview[BtnKey.Down] = KeyCode.S;
                keyValuePairsPreview[BtnKey.Left] = KeyCode.A;
                keyValuePairsPreview[BtnKey.Right] = KeyCode.D;
                isWASD = true;
                break;
        }

        Debug.Log("SwitchMoveGroupKeyCode:" + moveGroupKeyIndex);
    }

    /// <summary>
    /// 設定面板，依照總管輸入值去會的按鍵設定文字內容
    /// </summary>
    /// <param name="matchKey"></param>
    /// <param name="controllerType"></param>
    /// <returns></returns>
    public string GetKeyCodeMatch(BtnKey matchKey,ControllerType controllerType)
    {
        // Stays at the enum default when TryGetValue fails, so the "ERROR:" text then names that
        // default value, not the missing key.
        InputControlType matchType = default(InputControlType);
        switch (controllerType)
        {
            case ControllerType.Keyboard:
                // Unlike the gamepad branches, this indexes the preview directly, so a BtnKey
                // without a keyboard entry throws. Keys not listed are shown in brackets: for
                // example, the default Dash key F gives "[F]" and Space gives "[Space]".
                switch (keyValuePairsPreview[matchKey].ToString())
                {
                    case "Return":
                        return "ENTER";
                    case "Escape":
                        return "ESC";
                    case "UpArrow":
                        return "<sprite name=button_keyboard_Up>";
                    case "DownArrow":
                        return "<sprite name=button_keyboard_Down>";
                    case "LeftArrow":
                        return "<sprite name=button_keyboard_Left>";
                    case "RightArrow":
                        return "<sprite name=button_keyboard_Right>";
                    default:
                        return "[" + keyValuePairsPreview[matchKey].ToString() + "]";
                }

            case ControllerType.PS:
                if (gamePadValuePairsPreview.TryGetValue(matchKey, out matchType))
                {
                    // The "<sprite name=...>" strings are TextMeshPro inline sprite tags. A
                    // control type not listed breaks out of the switch and falls to the error
                    // string.
                    switch (matchType.ToString())
                    {
                        case "Action4":
                            return "<sprite name=button_psDown>";
                        case "Action3":
                            return "<sprite name=button_psRight>";
                        case "Action1":
                            return "<sprite name=button_psLeft>";
                        case "Action2":
                            return "<sprite name=button_psTop>";
                        case "RightBumper":
                            return "<sprite name=button_psR1>";
                        case "LeftBumper":
                            return "<sprite name=button_psL1>";
                        case "RightTrigger":
                            return "<sprite name=button_psR2>";
                        case "LeftTrigger":
                            return "<sprite name=button_psL2>";

                        case "Command":
                            return "<sprite name=button_psEsc>";
                        case "LeftStickUp":
                            return "<sprite name=button_StickLeft_Up>";
                        case "LeftStickDown":
                            return "<sprite name=button_StickLeft_Down>";
                        case "LeftStickLeft":
                            return "<sprite name=button_StickLeft_Left>";
                        case "LeftStickRight":
                            return "<sprite name=button_StickLeft_Right>";
                    }
                }

                break;
            case ControllerType.XBOX:
                if (gamePadValuePairsPreview.TryGetValue(matchKey, out matchType))
                {
                    switch (matchType.ToString())
                    {
                        case "Action4":
                            return "<sprite name=button_XBoxDown>";
                        case "Action3":
                            return "<sprite name=button_XBoxRight>";
                        case "Action1":
                            return "<sprite name=button_XBoxLeft>";
                        case "Action2":
                            return "<sprite name=button_XBoxTop>";
                        case "RightBumper":
                            return "<sprite name=button_RB>";
                        case "LeftBumper":
                            return "<sprite name=button_LB>";
                        case "RightTrigger":
                            return "<sprite name=button_RT>";
                        case "LeftTrigger":
                            return "<sprite name=button_LT>";
                        case "Command":
                            return "<sprite name=button_XBoxEsc>";
                        case "LeftStickUp":
                            return "<sprite name=button_StickLeft_Up>";
                        case "LeftStickDown":
                            return "<sprite name=button_StickLeft_Down>";
                        case "LeftStickLeft":
                            return "<sprite name=button_StickLeft_Left>";
                        case "LeftStickRight":
                            return "<sprite name=button_StickLeft_Right>";
                    }
                }

                break;
            case ControllerType.NS:
                if (gamePadValuePairsPreview.TryGetValue(matchKey, out matchType))
                {
                    // Uses the XBox face sprites with the positions rotated relative to the XBOX
                    // branch: Action4 shows XBoxRight, Action3 XBoxDown, Action1 XBoxTop and
                    // Action2 XBoxLeft.
                    switch (matchType.ToString())
                    {
                        case "Action4":
                            return "<sprite name=button_XBoxRight>";
                        case "Action3":
                            return "<sprite name=button_XBoxDown>";
                        case "Action1":
                            return "<sprite name=button_XBoxTop>";
                        case "Action2":
                            return "<sprite name=button_XBoxLeft>";
                        case "RightBumper":
                            return "<sprite name=button_NS_R>";
                        case "LeftBumper":
                            return "<sprite name=button_NS_L>";
                        case "RightTrigger":
                            return "<sprite name=button_NS_ZR>";
                        case "LeftTrigger":
                            return "<sprite name=button_NS_ZL>";
                        case "Command":
                            return "<sprite name=button_NS_EscPlus>";
                        case "LeftStickUp":
                            return "<sprite name=button_StickLeft_Up>";
                        case "LeftStickDown":
                            return "<sprite name=button_StickLeft_Down>";
                        case "LeftStickLeft":
                            return "<sprite name=button_StickLeft_Left>";
                        case "LeftStickRight":
                            return "<sprite name=button_StickLeft_Right>";
                    }
                }

                break;
        }

        // Reached when a gamepad key has no preview entry, when its control type has no sprite
        // case, or when controllerType matches none of the cases.
        return "ERROR:" + matchType.ToString();

    }

    /// <summary>
    /// 設定面板，修改完畢後按下確定，透過此方法將設定好的字典加回來
    /// </summary>
    public void ApplyChange()
    {
        // Copies are made so that later preview edits do not reach the live maps until the next
        // ApplyChange.
        keyValuePairs = new Dictionary<BtnKey, KeyCode>(keyValuePairsPreview);
        gamePadValuePairs = new Dictionary<BtnKey, InputControlType>(gamePadValuePairsPreview);
    }

    private void Awake()
    {
        // Runs before any Start, so other components can use MyControll.m from their own Start.
        m = this;
        filteredDirection = new TwoAxisInputControl();
        filteredDirection.StateThreshold = 0.5f;
    }

    private void Start()
    {
        MouseHide();

        var inputDevice = InputManager.ActiveDevice;
        InputManager.OnActiveDeviceChanged += OnActiveDeviceChanged;
        InputManager.OnDeviceAttached += OnDeviceAttached;
        InputManager.OnDeviceDetached += OnDeviceDetached;

        // Captured once from whatever device is active at startup.
        customDash = inputDevice.RightBumper;
        // The defaults must be filled before OnDeviceAttached runs below. Its
        // keyValuePairsPreview.Count check decides whether to refresh the settings page, and later
        // queries index these maps.
        KeyCodeDefault();
        GamePadDefault();
        isInitDone = true;
        // Called by hand so isController and GameKeyWord reflect devices already connected at
        // launch, not just those attached later.
        OnDeviceAttached(inputDevice);
    }

    public bool isInitDone;

    public void KeyCodeDefault()
    {
        // Clear comes first because Add throws on a duplicate key. Enter and TriggerTalk share
        // Return, and Esc and Cancel share Escape. This also replaces the preview with a fresh
        // copy, discarding unapplied edits.
        keyValuePairs.Clear();
        keyValuePairs.Add(BtnKey.Esc, KeyCode.Escape);
        keyValuePairs.Add(BtnKey.Enter, KeyCode.Return);
        keyValuePairs.Add(BtnKey.Stay, KeyCode.D);
        keyValuePairs.Add(BtnKey.Dash, KeyCode.F);
        keyValuePairs.Add(BtnKey.TriggerTalk, KeyCode.Return);
        keyValuePairs.Add(BtnKey.Item00, KeyCode.S);
        keyValuePairs.Add(BtnKey.Item01, KeyCode.Space);

        keyValuePairs.Add(BtnKey.Up, KeyCode.UpArrow);
        keyValuePairs.Add(BtnKey.Down, KeyCode.DownArrow);
        keyValuePairs.Add(BtnKey.Left, KeyCode.LeftArrow);
        keyValuePairs.Add(BtnKey.Right, KeyCode.RightArrow);
        keyValuePairs.Add(BtnKey.Cancel, KeyCode.Escape);
        keyValuePairsPreview = new Dictionary<BtnKey, KeyCode>(keyValuePairs);
        Debug.Log(string.Format("keyValuePairsPreview Count: {0}",keyValuePairsPreview.Keys.Count));
    }
    public void GamePadDefault()
    {
        // Enter and TriggerTalk share Action4, and Stay and Cancel share Action3.
        gamePadValuePairs.Clear();
        gamePadValuePairs.Add(BtnKey.Esc, InputControlType.Command);
        gamePadValuePairs.Add(BtnKey.Enter, InputControlType.Action4);
        gamePadValuePairs.Add(BtnKey.Stay, InputControlType.Action3);
        gamePadValuePairs.Add(BtnKey.Dash, InputControlType.RightBumper);
        gamePadValuePairs.Add(BtnKey.TriggerTalk, InputControlType.Action4);
        gamePadValuePairs.Add(BtnKey.Item00, InputControlType.LeftBumper);
        gamePadValuePairs.Add(BtnKey.Item01, InputControlType.Action2);

        gamePadValuePairs.Add(BtnKey.Up, InputControlType.LeftStickUp);
        gamePadValuePairs.Add(BtnKey.Down, InputControlType.LeftStickDown);
        gamePadValuePairs.Add(BtnKey.Left, InputControlType.LeftStickLeft);
        gamePadValuePairs.Add(BtnKey.Right, InputControlType.LeftStickRight);
        gamePadValuePairs.Add(BtnKey.Cancel, InputControlType.Action3);
        gamePadValuePairsPreview = new Dictionary<BtnKey, InputControlType>(gamePadValuePairs);
    }

    public void OnActiveDeviceChanged(InputDevice inputDevice)
    {
        Debug.Log(">>>>>>>>OnActiveDeviceChanged!");
    }

    public void OnDeviceAttached(InputDevice inputDevice)
    {
        // Ignores its argument and rescans InputManager.Devices. With several controllers, the
        // last one in the list supplies the style, and the switch tip is triggered once per
        // controller found.
        isController = false;
        var debugStyle = InputDeviceStyle.Unknown;
        foreach (var item in InputManager.Devices)
        {
            if (item.DeviceClass == InputDeviceClass.Controller)
            {
                Debug.Log("偵測到搖桿");
                isController = true;
                debugStyle = item.DeviceStyle;
                // Steam Input can replace InControl's style for PlayStation and Switch pads.
                debugStyle = CheckControllerBySteam(debugStyle);
                if (MyGame.m.uiControllerSwitchTip != null)
                {
                    MyGame.m.uiControllerSwitchTip.Tirgger(true);
                }
            }
        }
        // Style stays Unknown when no controller is listed.
        Debug.Log("哪一家的搖桿:" + debugStyle);
        GameKeyWord.InitByController(isController,debugStyle);

        // Skips the settings page refresh until KeyCodeDefault has filled the preview.
        if (keyValuePairsPreview.Count>0)
        {
            MyGame.m.uiGameSetting.RefreshKeyCodePage();
        }
    }

    public void OnDeviceDetached(InputDevice inputDevice)
    {
        Debug.Log(">>>>>>>>OnDeviceDetached!");
        // Clears isController without rescanning the device list, and passes the detached device's
        // own style to GameKeyWord.
        isController = false;
        GameKeyWord.InitByController(isController, inputDevice.DeviceStyle);
        if (keyValuePairsPreview.Count > 0)
        {
            MyGame.m.uiGameSetting.RefreshKeyCodePage();
        }

        if (MyGame.m.uiControllerSwitchTip != null)
        {
            MyGame.m.uiControllerSwitchTip.Tirgger(false);
        }
    }

    public InputDeviceStyle CheckControllerBySteam(InputDeviceStyle inputDeviceStyle)
    {
        // Only runs when Steam is initialized; otherwise the InControl style is returned
        // unchanged.
        if (SteamManager.Initialized)
        {
            // Refreshes Steam Input's state before the connected controllers are queried.
            SteamInput.RunFrame();

            InputHandle_t[] inputControllers = new InputHandle_t[16];
            SteamInput.GetConnectedControllers(inputControllers);
            ESteamInputType controllerType = ESteamInputType.k_ESteamInputType_Unknown;
            // Unfilled handle slots are skipped because their type reads Unknown. The last
            // recognized type wins when several controllers are connected.
            foreach (InputHandle_t item in inputControllers)
            {
                var typeInput = SteamInput.GetInputTypeForHandle(item);
                if (typeInput != ESteamInputType.k_ESteamInputType_Unknown)
                {
                    controllerType = typeInput;
                }
            }

            Debug.LogError(controllerType);

            // Only the PlayStation and Switch families override the style; Xbox and every other
            // type keep InControl's value. For example, a PS5 pad that InControl reports as
            // Unknown becomes PlayStation4.
            switch (controllerType)
            {
                case ESteamInputType.k_ESteamInputType_PS4Controller:
                case ESteamInputType.k_ESteamInputType_PS3Controller:
                case ESteamInputType.k_ESteamInputType_PS5Controller:
                    inputDeviceStyle = InputDeviceStyle.PlayStation4;
                    break;
                case ESteamInputType.k_ESteamInputType_SwitchJoyConPair:
                case ESteamInputType.k_ESteamInputType_SwitchJoyConSingle:
                case ESteamInputType.k_ESteamInputType_SwitchProController:
                    inputDeviceStyle = InputDeviceStyle.NintendoSwitch;
                    break;
                default:
                    break;
            }
        }

        return inputDeviceStyle;
    }

    public void SwitchPhoenController(bool isFree)
    {
    }

    /// <summary>
    /// isCustomKeyCode and isCustomGamePad are the capture flags set by ChangeKeyCode and cleared
    /// by Update after the first press. While isBlockBtn is true, ClickButton, CheckPress and
    /// CheckWasRepeated return false; the arrow and direction queries ignore it.
    /// </summary>
    public bool isCustomKeyCode;
    public bool isCustomGamePad;
    public bool isBlockBtn;

    System.Action actionChangeKeyCodeDone;
    private BtnKey selectKeyType;
    private void Update()
    {
        MouseVisiableUpdate();
        var inputDevice = InputManager.ActiveDevice;
        var dashRight = inputDevice.Action1.WasPressed;

        // The first KeyCode down this frame is bound and the loop stops. The code does not check
        // whether another BtnKey already uses that code, so two actions can end up sharing a key.
        if (isCustomKeyCode)
        {
            foreach (KeyCode code in keyCodesForDetect)
            {
                if (Input.GetKeyDown(code))
                {
                    Debug.Log("KeyCode down: " + code);
                    keyValuePairsPreview[selectKeyType] = code;
                    if (actionChangeKeyCodeDone != null)
                    {
                        actionChangeKeyCodeDone();
                    }
                    isCustomKeyCode = false;
                    break;
                }
            }
        }

        // Stores the control's Target, the InputControlType the device maps it to, not the loop
        // value itself.
        if (isCustomGamePad)
        {
            foreach (InputControlType inputControlType in inControllForDetect)
            {
                if (inputDevice.GetControl(inputControlType).WasPressed)
                {
                    Debug.Log(string.Format("playerSettingKey:{0}:{1} to {2}:{3}",
                        selectKeyType,
                        gamePadValuePairsPreview[selectKeyType],
                        inputControlType,
                        inputDevice.GetControl(inputControlType).Target));
                    gamePadValuePairsPreview[selectKeyType] = inputDevice.GetControl(inputControlType).Target;
                    if (actionChangeKeyCodeDone != null)
                    {
                        actionChangeKeyCodeDone();
                    }
                    isCustomGamePad = false;
                    break;
                }
            }
        }

        // Device switching is only watched while the settings panel is closed.
        if(!MyGame.m.uiGameSetting.isOpen)
        {
            WhenSwitchControllerOnUISettingPage();
        }

        // Each queued vibration request is ticked every frame.
        foreach (var item in vibrateObjects)
        {
            item.Update();
        }

        // Counts with unscaled time, so looping vibration keeps ageing while Time.timeScale is 0.
        if(loopVibrateLifeTime>0)
        {
            loopVibrateLifeTime -= Time.unscaledDeltaTime;
        }
        
        // When the current vibration's duration runs out, ActivateVibrate re-evaluates. It drops
        // requests that now report isDead, then moves to the next strongest request, the loop
        // vibration, or stops.
        if(currentDuration > 0)
        {
            currentDuration -= Time.unscaledDeltaTime;
            if(currentDuration <= 0)
            {
                ActivateVibrate();
            }
        }
    }

    private float currentIntensity;
    private float currentDuration;

    /// <summary>
    /// Consumes the flag: true is returned once, and later calls return false until phoneDash is
    /// set again.
    /// </summary>
    public bool PhoneDash()
    {
        if (phoneDash)
        {
            phoneDash = false;
            return true;
        }
        else
        {
            return false;
        }
    }

    /// <summary>
    /// Checks the four fixed arrow keys and ignores both rebinding and WASD.
    /// </summary>
    public bool HasPressArrowKeys()
    {
        if (Input.GetKey(KeyCode.RightArrow) || Input.GetKey(KeyCode.LeftArrow) || Input.GetKey(KeyCode.UpArrow) || Input.GetKey(KeyCode.DownArrow))
        {
            return true;
        }
        else
        {
            return false;
        }
    }

    /// <summary>
    /// Reports keyboard key-up from the live map only. The stick is filtered but never read here.
    /// </summary>
    public bool ArrowKeysReless(BtnKey btnKey)
    {
        var inputDevice = InputManager.ActiveDevice;

        filteredDirection.Filter(inputDevice.Direction, Time.deltaTime);

        switch (btnKey)
        {
            case BtnKey.Right:
                return Input.GetKeyUp(keyValuePairs[BtnKey.Right]);
            case BtnKey.Left:
                return Input.GetKeyUp(keyValuePairs[BtnKey.Left]);
            case BtnKey.Up:
                return Input.GetKeyUp(keyValuePairs[BtnKey.Up]);
            case BtnKey.Down:
                return Input.GetKeyUp(keyValuePairs[BtnKey.Down]);
            default:
                return false;
        }
    }


    public bool ArrowKeysIsPress(BtnKey btnKey)
    {
        var inputDevice = InputManager.ActiveDevice;

        filteredDirection.Filter(inputDevice.Direction, Time.deltaTime);
        // The sectors below treat the angle as degrees clockwise from 0 at up: 90 falls in Right
        // and 180 in Down. An upper bound is inclusive, so 135 counts as Right and 136 as Down.
        // State gates the stick to deflection past the 0.5 threshold.
        var angle = filteredDirection.Angle;

        switch (btnKey)
        {
            case BtnKey.Right:
                return Input.GetKey(keyValuePairs[BtnKey.Right]) ||
                    (angle > 45 && angle <= 135 && filteredDirection.State == true);
            case BtnKey.Left:
                return Input.GetKey(keyValuePairs[BtnKey.Left]) ||
                  ((angle > 225 && angle <= 315) && filteredDirection.State == true);
            case BtnKey.Up:
                return Input.GetKey(keyValuePairs[BtnKey.Up]) ||
                    ((angle > 315 || angle <= 45) && filteredDirection.State == true);
            case BtnKey.Down:
                return Input.GetKey(keyValuePairs[BtnKey.Down]) ||
                    (angle > 135 && angle <= 225 && filteredDirection.State == true);
            default:
                return false;
        }
    }

    public bool ArrowKeys(BtnKey btnKey)
    {
        var inputDevice = InputManager.ActiveDevice;

        filteredDirection.Filter(inputDevice.Direction, Time.deltaTime);
        // The keyboard side is a key-down edge, but the stick side is a level test, so a held
        // stick returns true on every call.
        var angle = filteredDirection.Angle;

        switch (btnKey)
        {
            case BtnKey.Right:
                return Input.GetKeyDown(keyValuePairs[BtnKey.Right]) ||
                    (angle > 45 && angle <= 135 && filteredDirection.State == true);
            case BtnKey.Left:
                return Input.GetKeyDown(keyValuePairs[BtnKey.Left]) ||
                  ((angle > 225 && angle <= 315) && filteredDirection.State == true);
            case BtnKey.Up:
                return Input.GetKeyDown(keyValuePairs[BtnKey.Up]) ||
                    ((angle > 315 || angle <= 45) && filteredDirection.State == true);
            case BtnKey.Down:
                return Input.GetKeyDown(keyValuePairs[BtnKey.Down]) ||
                    (angle > 135 && angle <= 225 && filteredDirection.State == true);
            default:
                return false;
        }
    }

    /// <summary>
    /// 按下鍵
    /// </summary>
    /// <param name="btnKey"></param>
    /// <returns></returns>
    public bool ClickButton(BtnKey btnKey)
    {
        if (isBlockBtn)
        {
            return false;
        }


        var inputDevice = InputManager.ActiveDevice;

        // Direction presses use the filter's per-direction WasPressed edges, so the stick acts
        // like a button here.
        filteredDirection.Filter(inputDevice.Direction, Time.deltaTime);

        switch (btnKey)
        {
            case BtnKey.Right:
                return Input.GetKeyDown(keyValuePairs[BtnKey.Right]) || filteredDirection.Right.WasPressed;

            case BtnKey.Left:
                return Input.GetKeyDown(keyValuePairs[BtnKey.Left]) || filteredDirection.Left.WasPressed;
            case BtnKey.Up:
                return Input.GetKeyDown(keyValuePairs[BtnKey.Up]) || filteredDirection.Up.WasPressed;
            case BtnKey.Down:
                return Input.GetKeyDown(keyValuePairs[BtnKey.Down]) || filteredDirection.Down.WasPressed;

            case BtnKey.Enter:
            case BtnKey.TriggerTalk:
                // Enter and TriggerTalk share one case, so either binding on either device
                // satisfies either key.
                return Input.GetKeyDown(keyValuePairs[BtnKey.Enter]) ||
                    inputDevice.GetControl(gamePadValuePairs[BtnKey.Enter]).WasPressed ||
                     Input.GetKeyDown(keyValuePairs[BtnKey.TriggerTalk]) ||
                    inputDevice.GetControl(gamePadValuePairs[BtnKey.TriggerTalk]).WasPressed;

            case BtnKey.Dash:
                return Input.GetKeyDown(keyValuePairs[BtnKey.Dash]) || inputDevice.GetControl(gamePadValuePairs[BtnKey.Dash]).WasPressed;
            case BtnKey.Tab:
                return Input.GetKeyDown(KeyCode.Tab);

            case BtnKey.Esc:
                // Esc and Cancel read fixed controls (Escape with Command, and Escape with
                // Action3), not the dictionaries.
                return Input.GetKeyDown(KeyCode.Escape) || inputDevice.Command.WasPressed;
            case BtnKey.Cancel:
                return Input.GetKeyDown(KeyCode.Escape) || inputDevice.Action3.WasPressed;
            case BtnKey.Stay:
                return Input.GetKeyDown(keyValuePairs[BtnKey.Stay]) || inputDevice.GetControl(gamePadValuePairs[BtnKey.Stay]).WasPressed;
            case BtnKey.Special:
                return false;
            case BtnKey.Item00:
                return Input.GetKeyDown(keyValuePairs[BtnKey.Item00]) || inputDevice.GetControl(gamePadValuePairs[BtnKey.Item00]).WasPressed;
            case BtnKey.Item01:
                return Input.GetKeyDown(keyValuePairs[BtnKey.Item01]) || inputDevice.GetControl(gamePadValuePairs[BtnKey.Item01]).WasPressed;
            // Item03 has no entry of its own and answers to the TriggerTalk binding.
            case BtnKey.Item03:
                return Input.GetKeyDown(keyValuePairs[BtnKey.TriggerTalk]) || inputDevice.GetControl(gamePadValuePairs[BtnKey.TriggerTalk]).WasPressed;
        }

        return false;
    }

    public bool IsInIgnoreArray(BtnKey btnKey)
    {
        foreach (BtnKey item in IgnoreMatchBtnKey)
        {
            if (btnKey == item)
            {
                return true;
            }
        }
        return false;
    }

    /// <summary>
    /// Odin's Button attribute draws an inspector button that calls this with the defaults. Nothing
    /// is queued when MyGame.m.supportSettingVibrate is false.
    /// </summary>
    [Button]
    public void Vibrate(float intensity = 1f, float duration = 1f, bool isLoopVibrate = false)
    {
        var inputDevice = InputManager.ActiveDevice;
        
        if(!MyGame.m.supportSettingVibrate)
        {
            return;
        }
        
        if (isLoopVibrate)
        {
            // The loop keeps the strongest intensity it has been asked for. Every loop call resets
            // its lifetime to 12 seconds, and it runs until StopLoopVirbrate or expiry.
            if (intensity > loopVibrateIntensity)
            {
                loopVibrateIntensity = intensity;
            }
            isLoopVibrateActive = true;
            loopVibrateLifeTime = 12;
        }
        else
        {
            vibrateObjects.Add(new VibrateObject(intensity, duration));
        }

        ActivateVibrate();
    }

    /// <summary>
    /// Initial capacity only; the list grows past 30 if needed.
    /// </summary>
    List<VibrateObject> vibrateObjects = new List<VibrateObject>(30);

    public void StopLoopVirbrate()
    {
        isLoopVibrateActive = false;
        loopVibrateIntensity = 0;
        loopVibrateLifeTime = 0;
        ActivateVibrate();
    }

    bool isLoopVibrateActive;
    float loopVibrateIntensity;
    float loopVibrateLifeTime;
    /// <summary>
    /// Returns true while the pad is vibrating. One-shot requests always win over the loop,
    /// whatever the loop's intensity.
    /// </summary>
    bool ActivateVibrate()
    {
        var inputDevice = InputManager.ActiveDevice;
        List<VibrateObject> removeList = new List<VibrateObject>();
        // Dead requests are gathered first and removed afterwards, because removing from a list
        // while enumerating it throws.
        foreach (VibrateObject vibrateObject in vibrateObjects)
        {
            if (vibrateObject.isDead)
            {
                removeList.Add(vibrateObject);
            }
        }

        for (int i = 0; i < removeList.Count; i++)
        {
            vibrateObjects.Remove(removeList[i]);
        }

        if (vibrateObjects!=null && vibrateObjects.Count>0)
        {
            // OrderByDescending is a stable sort, so among equal intensities the earliest queued
            // request is chosen.
            var firstObj = vibrateObjects.OrderByDescending(x => x.intensity).First();
            if (firstObj != null)
            {
                currentIntensity = firstObj.intensity;
                currentDuration = firstObj.lifeTime;
                inputDevice.Vibrate(currentIntensity);
                return true;
            }
        }

        if(isLoopVibrateActive == true && loopVibrateLifeTime>0)
        {
            currentIntensity = loopVibrateIntensity;
            // Each activation runs for at most 5 seconds. Starting from a fresh 12-second loop,
            // the runs are 5, then about 7 capped to 5, then about 2, and then the loop stops.
            if(loopVibrateLifeTime>5)
            {
                currentDuration = 5;
            }
            else
            {
                currentDuration = loopVibrateLifeTime;
            }
            
            inputDevice.Vibrate(currentIntensity);
            return true;
        }

        // With nothing left to play, the counters are zeroed so Update stops re-triggering this
        // method.
        inputDevice.StopVibration();
        currentIntensity = 0;
        currentDuration = 0;
        return false;
    }

    /// <summary>
    /// 檢查單一按鍵，私喜歡持續狀態顯示才符合回傳值的功能使用此方法
    /// </summary>
    /// <param name="btnKey"></param>
    /// <returns></returns>
    public bool CheckWasRepeated(BtnKey btnKey)
    {
        if (isBlockBtn)
        {
            return false;
        }
        var inputDevice = InputManager.ActiveDevice;

        filteredDirection.Filter(inputDevice.Direction, Time.deltaTime);

        // The keyboard side is a plain held test, while the gamepad side uses InControl's repeat
        // pulses. TriggerTalk is the only key handled; every other key returns false.
        switch (btnKey)
        {
            case BtnKey.TriggerTalk:
                return Input.GetKey(keyValuePairs[BtnKey.TriggerTalk]) || inputDevice.GetControl(gamePadValuePairs[BtnKey.TriggerTalk]).WasRepeated;
        }

        return false;
    }

    /// <summary>
    /// 偵測單一按鍵，使用顯示持續狀態時使用此方法
    /// </summary>
    /// <param name="btnKey"></param>
    /// <returns></returns>
    public bool CheckPress(BtnKey btnKey)
    {
        if (isBlockBtn)
        {
            return false;
        }
        var inputDevice = InputManager.ActiveDevice;

        filteredDirection.Filter(inputDevice.Direction, Time.deltaTime);

        // Held-state counterpart of ClickButton. Enter and TriggerTalk again share one test,
        // Item03 uses the TriggerTalk binding, and directions and Esc fall through to false.
        switch (btnKey)
        {
            case BtnKey.Stay:
                return Input.GetKey(keyValuePairs[BtnKey.Stay]) || inputDevice.GetControl(gamePadValuePairs[BtnKey.Stay]).IsPressed;
            case BtnKey.Special:
                return false;
            case BtnKey.Item00:
                return Input.GetKey(keyValuePairs[BtnKey.Item00]) || inputDevice.GetControl(gamePadValuePairs[BtnKey.Item00]).IsPressed;
            case BtnKey.Item01:
                return Input.GetKey(keyValuePairs[BtnKey.Item01]) || inputDevice.GetControl(gamePadValuePairs[BtnKey.Item01]).IsPressed;
            case BtnKey.Item03:
                return Input.GetKey(keyValuePairs[BtnKey.TriggerTalk]) || inputDevice.GetControl(gamePadValuePairs[BtnKey.TriggerTalk]).IsPressed;

            case BtnKey.Enter:
            case BtnKey.TriggerTalk:
                return Input.GetKey(keyValuePairs[BtnKey.Enter]) ||
                    inputDevice.GetControl(gamePadValuePairs[BtnKey.Enter]).IsPressed ||
                    Input.GetKey(keyValuePairs[BtnKey.TriggerTalk]) ||
                    inputDevice.GetControl(gamePadValuePairs[BtnKey.TriggerTalk]).IsPressed;

            case BtnKey.Dash:
                return Input.GetKey(keyValuePairs[BtnKey.Dash]) || inputDevice.GetControl(gamePadValuePairs[BtnKey.Dash]).IsPressed;

        }

        return false;
    }

    /// <summary>
    /// 外部角色移動呼叫的
    /// </summary>
    /// <returns></returns>
    public Vector2 StickDir()
    {
        var inputDevice = InputManager.ActiveDevice;
        // Sources are tried in order and the first non-zero one wins: d-pad, keyboard axes, left
        // stick, then phoneDashDir. For example, a zero d-pad with the right arrow held returns
        // the keyboard axes, about (1,0) once fully ramped, and the stick is ignored.
        var m = new Vector2(inputDevice.DPadX, inputDevice.DPadY);
        if (m == Vector2.zero)
        {
            if (isWASD == true)
            {
                // Unity's Input.GetAxis throws if this axis name is not defined in the Input
                // Manager.
                m = new Vector2(Input.GetAxis("HorizontalWASD"), Input.GetAxis("VerticalWASD"));
            }
            else
            {
                m = new Vector2(Input.GetAxis("Horizontal"), Input.GetAxis("Vertical"));
            }
        }

        if (m == Vector2.zero)
        {
            m = new Vector2(inputDevice.LeftStickX, inputDevice.LeftStickY);
        }

        if (m == Vector2.zero)
        {
            m = phoneDashDir;
        }

        return m;
    }

    /// <summary>
    /// 外部角色衝刺方向呼叫的
    /// </summary>
    /// <returns></returns>
    public Vector2 DashDir()
    {
        // Same priority as StickDir but without the phoneDashDir fallback, so the result is zero
        // when nothing is pushed.
        var inputDevice = InputManager.ActiveDevice;
        var m = new Vector2(inputDevice.DPadX, inputDevice.DPadY);
        if (m == Vector2.zero)
        {
            if (isWASD == true)
            {
                m = new Vector2(Input.GetAxis("HorizontalWASD"), Input.GetAxis("VerticalWASD"));
            }
            else
            {
                m = new Vector2(Input.GetAxis("Horizontal"), Input.GetAxis("Vertical"));
            }
        }

        if (m == Vector2.zero)
        {
            m = new Vector2(inputDevice.LeftStickX, inputDevice.LeftStickY);
        }

        return m;
    }

    private void MouseVisiableUpdate()
    {
        // Runs every Update, so anything that shows the cursor is overridden on the next frame.
        if (Cursor.visible == true)
        {
            MouseHide();
        }
    }

    /// <summary>
    /// Static so it can be called without the instance. The Locked mode also pins the cursor to the
    /// window centre.
    /// </summary>
    public static void MouseHide()
    {
        Cursor.visible = false;
        Cursor.lockState = CursorLockMode.Locked;
    }

    void MouseShow()
    {
        Cursor.visible = true;
        Cursor.lockState = CursorLockMode.None;
    }

    public void WhenSwitchControllerOnUISettingPage()
    {
        var inputDevice = InputManager.ActiveDevice;

        // In keyboard mode, a press of the live Enter binding or of any listed pad control re-runs
        // OnDeviceAttached. That call rescans the devices and sets isController true only if a
        // controller is listed.
        if (isController == false)
        {
            if (inputDevice.GetControl(gamePadValuePairs[BtnKey.Enter]).WasPressed ||
                inputDevice.Command.WasPressed ||
                inputDevice.Action1.WasPressed ||
                inputDevice.Action2.WasPressed ||
                inputDevice.Action3.WasPressed ||
                inputDevice.Action4.WasPressed ||
                inputDevice.LeftStickDown.WasPressed ||
                inputDevice.LeftStickLeft.WasPressed ||
                inputDevice.LeftStickRight.WasPressed ||
                inputDevice.LeftStickUp.WasPressed
                )
            {
                OnDeviceAttached(inputDevice);
                // Returning here keeps the keyboard check below from undoing the switch in the
                // same frame.
                return;
            }
        }
        // In controller mode, any listed keyboard key switches back through OnDeviceDetached. Only
        // Enter comes from the live map; the rest are fixed keys covering both the arrow and WASD
        // groups.
        if (isController == true)
        {
            if (Input.GetKeyDown(keyValuePairs[BtnKey.Enter]) ||
                Input.GetKeyDown(KeyCode.Escape) ||
                Input.GetKeyDown(KeyCode.Space) ||
                Input.GetKeyDown(KeyCode.UpArrow) ||
                Input.GetKeyDown(KeyCode.DownArrow) ||
                Input.GetKeyDown(KeyCode.LeftArrow) ||
                Input.GetKeyDown(KeyCode.RightArrow) ||
                Input.GetKeyDown(KeyCode.W) ||
                Input.GetKeyDown(KeyCode.S) ||
                Input.GetKeyDown(KeyCode.A) ||
                Input.GetKeyDown(KeyCode.D)
                )
            {
                OnDeviceDetached(inputDevice);
                return;
            }
        }
    }
}
