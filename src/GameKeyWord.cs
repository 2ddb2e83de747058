/*
 * Static text helper that expands bracketed keyword tags in game text into replacement words,
 * button names and rich-text colour, using one shared tag table. Init first fills the table from
 * the game's keyword asset. InitByController then records whether a controller is in use,
 * classifies the device as PS, Xbox, Switch or keyboard, and writes six button tags from
 * MyControll. KeyTagCoverted applies zone-specific placeholders, colour-blind colour swaps and
 * every table entry to a string. ButtonTipCheck and KeyCodeWordCovert map abstract button names to
 * sprite names from the stored controller type, and GetInteractionString picks a localized prompt
 * for a trigger type.
 */
using InControl;
using System;
using System.Collections.Generic;
using UnityEngine;

//遊戲關鍵字基底檔
public class GameKeyWord
{

    /// <summary>
    /// Written only by InitByController; ButtonTipCheck and KeyCodeWordCovert read it to choose a
    /// sprite name, and until the first InitByController call it holds the enum's default value.
    /// </summary>
    public static ControllerType currnetControllerType;
    /// <summary>
    /// False until InitByController runs; while false, ButtonTipCheck answers with the keyboard
    /// name for every tag.
    /// </summary>
    public static bool isCurrentControll;
    /// <summary>
    /// Kept so ControllerTagRefresh can rerun InitByController without the caller passing the
    /// device again.
    /// </summary>
    public static InputDeviceStyle currentDeviceStyle;


    /// <summary>
    /// 文字中重要詞彙
    /// </summary>
    public static Dictionary<string, string> importantKeyTag = new Dictionary<string, string>();
    /// <summary>
    /// Only prefixes the argument with the fixed "obtained" text; the argument is not looked up or
    /// translated here.
    /// </summary>
    public static string TextGetItem(string arg) { return "獲得 " + arg; }
    /// <summary>
    /// Clearing removes the button tags too, so the next InitByController finds no [sPressAnalyze]
    /// and takes its Add branch; call InitByController or ControllerTagRefresh after this to
    /// restore them.
    /// </summary>
    public static void Init()
    {
        importantKeyTag.Clear();

        foreach (KeyValuePair<string, string> pair in MyGame.m.keyWordAsset.GetDictionary())
        {
            importantKeyTag.Add(pair.Key, pair.Value);
        }

        // Maps the [space] marker to an empty string so it disappears from output; while still
        // present in a text it also stops the yellow colouring in KeyTagCoverted.
        importantKeyTag.Add("[space]", "");

    }

    /// <summary>
    /// Recomputes the button tags from the last stored controller flag and device style, so
    /// GetKeyCodeMatch is asked again for the current key of each action.
    /// </summary>
    public static void ControllerTagRefresh()
    {
        InitByController(isCurrentControll, currentDeviceStyle);
    }

    /// <summary>
    /// 檢查TAG是否是按鍵類型
    /// </summary>
    /// <param name="textTag"></param>
    /// <returns></returns>
    public static string ButtonTipCheck(string textTag)
    {
        // Keyboard input returns one fixed sprite name whatever the tag, including tags the switch
        // below does not know.
        if (isCurrentControll == false)
        {
            //不為是控制器，則給予鍵盤
            return "FunctionBT";
        }
        else
        {
            // The Switch rows rotate the face buttons and reuse Xbox sprite names: Action4 gives
            // button_XBoxRight on NS but button_XBoxDown on XBOX, and Action1 gives button_XBoxTop
            // on NS.
            switch (textTag)
            {
                case "Action4":

                    switch (currnetControllerType)
                    {
                        case ControllerType.PS:
                            return "button_psDown";
                        case ControllerType.XBOX:
                            return "button_XBoxDown";
                        case ControllerType.NS:
                            return "button_XBoxRight";
                    }



                    // Reached when the controller type is none of PS, XBOX or NS; the break falls
                    // through to the null return below.
                    break;

                case "Action3":

                    switch (currnetControllerType)
                    {
                        case ControllerType.PS:
                            return "button_psRight";
                        case ControllerType.XBOX:
                            return "button_XBoxRight";
                        case ControllerType.NS:
                            return "button_XBoxDown";
                    }

                    break;

                case "Action1":

                    switch (currnetControllerType)
                    {
                        case ControllerType.PS:
                            return "button_psLeft";
                        case ControllerType.XBOX:
                            return "button_XBoxLeft";
                        case ControllerType.NS:
                            return "button_XBoxTop";
                    }

                    break;

                case "Action2":

                    switch (currnetControllerType)
                    {
                        case ControllerType.PS:
                            return "button_psTop";
                        case ControllerType.XBOX:
                            return "button_XBoxTop";
                        case ControllerType.NS:
                            return "button_XBoxLeft";
                    }


                    break;

                case "RightBumper":

                    switch (currnetControllerType)
                    {
                        case ControllerType.PS:
                            return "button_psR1";
                        case ControllerType.XBOX:
                            return "button_RB";
                        case ControllerType.NS:
                            return "button_NS_R";
                    }

                    break;

                case "LeftBumper":

                    switch (currnetControllerType)
                    {
                        case ControllerType.PS:
                            return "button_psL1";
                        case ControllerType.XBOX:
                            return "button_LB";
                        case ControllerType.NS:
                            return "button_NS_L";
                    }

                    break;

                case "RightTrigger":

                    switch (currnetControllerType)
                    {
                        case ControllerType.PS:
                            return "button_psR2";
                        case ControllerType.XBOX:
                            return "button_RT";
                        case ControllerType.NS:
                            return "button_NS_ZR";
                    }

                    break;

                case "LeftTrigger":
                    switch (currnetControllerType)
                    {
                        case ControllerType.PS:
                            return "button_psL2";
                        case ControllerType.XBOX:
                            return "button_LT";
                        case ControllerType.NS:
                            return "button_NS_ZL";
                    }

                    break;

                case "Command":
                    switch (currnetControllerType)
                    {
                        case ControllerType.PS:
                            return "button_psEsc";
                        case ControllerType.XBOX:
                            return "button_XBoxEsc";
                        case ControllerType.NS:
                            return "button_NS_EscPlus";
                    }

                    break;
            }
        }

        // Null means the tag is not a known button name, or no sprite exists for the current
        // controller type.
        return null;

    }

    /// <summary>
    /// Stores the input state, turns the device style into a ControllerType, then writes the six
    /// button tags into the table.
    /// </summary>
    public static void InitByController(bool isController, InputDeviceStyle deviceStyle)
    {
        isCurrentControll = isController;
        currentDeviceStyle = deviceStyle;

        // The presence of [sPressAnalyze] decides between overwriting with the indexer and
        // inserting with Add; Dictionary.Add throws on a key that already exists, so only a table
        // without the tags may take the Add path.
        if (importantKeyTag.ContainsKey("[sPressAnalyze]"))
        {
            if (isController)
            {
                // PlayStation models and IPhone are shown with PS buttons, Switch with NS buttons,
                // and any other controller falls back to XBOX.
                if (deviceStyle == InputDeviceStyle.PlayStation5 || deviceStyle == InputDeviceStyle.PlayStation4 || deviceStyle == InputDeviceStyle.PlayStation3 || deviceStyle == InputDeviceStyle.PlayStationVR || deviceStyle == InputDeviceStyle.IPhone)
                {
                    currnetControllerType = ControllerType.PS;
                }
                else if (deviceStyle == InputDeviceStyle.NintendoSwitch)
                {
                    currnetControllerType = ControllerType.NS;
                }
                else
                {
                    currnetControllerType = ControllerType.XBOX;
                }
            }
            else
            {
                //否者鍵盤的任意設備類型
                currnetControllerType = ControllerType.Keyboard;

            }

            //特例:一律使用Stay
            importantKeyTag["[sPressAnalyze]"] = MyControll.m.GetKeyCodeMatch(BtnKey.Stay, currnetControllerType);
            importantKeyTag["[sPressDash]"] = MyControll.m.GetKeyCodeMatch(BtnKey.Dash, currnetControllerType);
            importantKeyTag["[sPressEnter]"] = MyControll.m.GetKeyCodeMatch(BtnKey.TriggerTalk, currnetControllerType);
            importantKeyTag["[sEsc]"] = MyControll.m.GetKeyCodeMatch(BtnKey.Esc, currnetControllerType);
            importantKeyTag["[sItem00]"] = MyControll.m.GetKeyCodeMatch(BtnKey.Item00, currnetControllerType);
            importantKeyTag["[sItem01]"] = MyControll.m.GetKeyCodeMatch(BtnKey.Item01, currnetControllerType);
            // Returning here keeps the Add block below from running when the tags were just
            // overwritten.
            return;

        }

        // Same device classification as above, for a table that does not yet hold the button tags.
        if (isController)
        {
            if (deviceStyle == InputDeviceStyle.PlayStation5 || deviceStyle == InputDeviceStyle.PlayStation4 || deviceStyle == InputDeviceStyle.PlayStation3 || deviceStyle == InputDeviceStyle.PlayStationVR || deviceStyle == InputDeviceStyle.IPhone)
            {
                currnetControllerType = ControllerType.PS;
            }
            else if (deviceStyle == InputDeviceStyle.NintendoSwitch)
            {
                currnetControllerType = ControllerType.NS;
            }
            else
            {
                currnetControllerType = ControllerType.XBOX;
            }
        }
        else
        {
            //否者鍵盤的任意設備類型
            currnetControllerType = ControllerType.Keyboard;

        }


        // Each value is whatever key name MyControll reports for the action under the chosen
        // controller type; [sPressAnalyze] deliberately uses the Stay action.
        importantKeyTag.Add("[sPressAnalyze]", MyControll.m.GetKeyCodeMatch(BtnKey.Stay, currnetControllerType));
        importantKeyTag.Add("[sPressDash]", MyControll.m.GetKeyCodeMatch(BtnKey.Dash, currnetControllerType));
        importantKeyTag.Add("[sPressEnter]", MyControll.m.GetKeyCodeMatch(BtnKey.TriggerTalk, currnetControllerType));
        importantKeyTag.Add("[sEsc]", MyControll.m.GetKeyCodeMatch(BtnKey.Esc, currnetControllerType));
        importantKeyTag.Add("[sItem00]", MyControll.m.GetKeyCodeMatch(BtnKey.Item00, currnetControllerType));
        importantKeyTag.Add("[sItem01]", MyControll.m.GetKeyCodeMatch(BtnKey.Item01, currnetControllerType));
    }

    /// <summary>
    /// Picks the localized prompt shown for an interaction type from the langUI table.
    /// </summary>
    public static string GetInteractionString(StoryObjectTriggerType storyObjectTriggerType)
    {
        // Empty prefix, so every branch returns exactly the looked-up text.
        var result = "";


        switch (storyObjectTriggerType)
        {
            case StoryObjectTriggerType.Talk:

                return result + MyGame.m.resDataBase.GetLanguageAssetData("langUI", "uiInteractionString_talk", false);

            case StoryObjectTriggerType.Combat:

                return result + MyGame.m.resDataBase.GetLanguageAssetData("langUI", "uiInteractionString_combat", false);

            case StoryObjectTriggerType.Check:

                return result + MyGame.m.resDataBase.GetLanguageAssetData("langUI", "uiInteractionString_check", false);

            case StoryObjectTriggerType.Save:

                return result + MyGame.m.resDataBase.GetLanguageAssetData("langUI", "uiInteractionString_upload", false);

            case StoryObjectTriggerType.ActiveTeleplot:

                return result + MyGame.m.resDataBase.GetLanguageAssetData("langUI", "uiInteractionString_teleplot", false);

            // Take shares the same prompt text as Check.
            case StoryObjectTriggerType.Take:
                return result + MyGame.m.resDataBase.GetLanguageAssetData("langUI", "uiInteractionString_check", false);

            // Any other trigger type gets the generic interaction prompt.
            default:
                return result + MyGame.m.resDataBase.GetLanguageAssetData("langUI", "uiInteractionString_interacte", false);


        }
    }

    /// <summary>
    /// Order matters: meal time first, then zone placeholders, then colour swaps, then every table
    /// tag, and finally [noYellow] removal and [n] line breaks; isKeyColor false substitutes tags
    /// without any colour wrapping.
    /// </summary>
    public static string KeyTagCoverted(string origiContent, bool isKeyColor = true)
    {
        string newContent = origiContent;

        // Meal time is substituted in every zone, unlike the placeholders below.
        newContent = newContent.Replace("[sysMealTime]", MyGame.m.GetWhatTimeMeal());



        // These placeholders are filled only in the listed zones; elsewhere, or with no map zone,
        // they stay in the text unless the tag table happens to hold them.
        if (MyGame.m.mapZone != null)
        {
            switch (MyGame.m.mapZone.ZoneName)
            {
                case "Zone99":
                case "Zone97standard":
                case "Zone97":
                    newContent = newContent.Replace("[sysTime]", AngleTool.GetNowTime());
                    newContent = newContent.Replace("[sysDifficulty]", MyGame.m.GetStringCurrentDifficulty());
                    break;

                case "Zone04Dstandard":
                case "Zone05standard":
                    newContent = newContent.Replace("[gameTimeMin]", MyGame.m.GetGamePlaySec());
                    break;


                default:
                    break;
            }
        }


        //如果色盲可以使用，則進行顏色置換
        //否則剛好用這些
        //#79f6ff
        //#c692ff
        //#ffc700
        if (MyGame.m.supportSettingColorBlind != ColorBlindMode.NormalVision && MyGame.m.supportSettingColorBlind != ColorBlindMode.ColorIncrease && !MyGame.m.isStoryMode)
        {

            switch (MyGame.m.supportSettingColorBlind)
            {
                // Each mode remaps the same three source colours; the yellow one becomes #ffff00
                // in all three modes.
                case ColorBlindMode.Deuteranopia:

                    newContent = newContent.Replace("#79f6ff", "#0073ff");
                    newContent = newContent.Replace("#c692ff", "#ff00ff");
                    newContent = newContent.Replace("#ffc700", "#ffff00");


                    break;
                case ColorBlindMode.Protanopia:

                    newContent = newContent.Replace("#79f6ff", "#0079ff");
                    newContent = newContent.Replace("#c692ff", "#00feb5");
                    newContent = newContent.Replace("#ffc700", "#ffff00");

                    break;
                case ColorBlindMode.Tritanopia:

                    newContent = newContent.Replace("#79f6ff", "#00f0ff");
                    newContent = newContent.Replace("#c692ff", "#00ff00");
                    newContent = newContent.Replace("#ffc700", "#ffff00");
                    break;
            }
        }

        // Example with isKeyColor true: a tag [k] mapped to "v" turns "Press [k]" into "Press
        // <color=#FFFF77>v</color>" unless one of the plain-replacement conditions below holds.
        foreach (KeyValuePair<string, string> pair in importantKeyTag)
        {

            if (isKeyColor)
            {

                // The checks run again for each pair: a text still containing [space], a key
                // containing [white], or a text containing [noYellow] gets the bare value; once
                // the [space] pair itself has been replaced, later pairs no longer see it.
                if (newContent.Contains("[space]"))
                {
                    newContent = newContent.Replace(pair.Key, pair.Value);

                }
                else if (pair.Key.Contains("[white]")) { newContent = newContent.Replace(pair.Key, pair.Value); }
                else if (newContent.Contains("[noYellow]")) { newContent = newContent.Replace(pair.Key, pair.Value); }
                else { newContent = newContent.Replace(pair.Key, "<color=#FFFF77>" + pair.Value + "</color>"); }
            }
            else
            {
                // With isKeyColor false every value is inserted as is, without any colour tag.
                newContent = newContent.Replace(pair.Key, pair.Value);
            }
        }


        // [noYellow] is removed only after the loop, so it suppresses colouring for every pair in
        // the text.
        newContent = newContent.Replace("[noYellow]", "");
        newContent = newContent.Replace("[n]", "\n");
        return newContent;
    }

    /// <summary>
    /// Same button-to-sprite table as ButtonTipCheck, but with no keyboard shortcut: with the
    /// Keyboard type every known tag returns null.
    /// </summary>
    public static string KeyCodeWordCovert(string textTag)
    {
        switch (textTag)
        {
            case "Action4":

                switch (currnetControllerType)
                {
                    case ControllerType.PS:
                        return "button_psDown";
                    case ControllerType.XBOX:
                        return "button_XBoxDown";
                    case ControllerType.NS:
                        return "button_XBoxRight";
                }



                break;

            case "Action3":

                switch (currnetControllerType)
                {
                    case ControllerType.PS:
                        return "button_psRight";
                    case ControllerType.XBOX:
                        return "button_XBoxRight";
                    case ControllerType.NS:
                        return "button_XBoxDown";
                }

                break;

            case "Action1":

                switch (currnetControllerType)
                {
                    case ControllerType.PS:
                        return "button_psLeft";
                    case ControllerType.XBOX:
                        return "button_XBoxLeft";
                    case ControllerType.NS:
                        return "button_XBoxTop";
                }

                break;

            case "Action2":

                switch (currnetControllerType)
                {
                    case ControllerType.PS:
                        return "button_psTop";
                    case ControllerType.XBOX:
                        return "button_XBoxTop";
                    case ControllerType.NS:
                        return "button_XBoxLeft";
                }


                break;

            case "RightBumper":

                switch (currnetControllerType)
                {
                    case ControllerType.PS:
                        return "button_psR1";
                    case ControllerType.XBOX:
                        return "button_RB";
                    case ControllerType.NS:
                        return "button_NS_R";
                }

                break;

            case "LeftBumper":

                switch (currnetControllerType)
                {
                    case ControllerType.PS:
                        return "button_psL1";
                    case ControllerType.XBOX:
                        return "button_LB";
                    case ControllerType.NS:
                        return "button_NS_L";
                }

                break;

            case "RightTrigger":

                switch (currnetControllerType)
                {
                    case ControllerType.PS:
                        return "button_psR2";
                    case ControllerType.XBOX:
                        return "button_RT";
                    case ControllerType.NS:
                        return "button_NS_ZR";
                }

                break;

            case "LeftTrigger":
                switch (currnetControllerType)
                {
                    case ControllerType.PS:
                        return "button_psL2";
                    case ControllerType.XBOX:
                        return "button_LT";
                    case ControllerType.NS:
                        return "button_NS_ZL";
                }

                break;

            case "Command":
                switch (currnetControllerType)
                {
                    case ControllerType.PS:
                        return "button_psEsc";
                    case ControllerType.XBOX:
                        return "button_XBoxEsc";
                    case ControllerType.NS:
                        return "button_NS_EscPlus";
                }

                break;
        }

        // Null for an unknown tag, or when the controller type has no row in the table.
        return null;
    }
}
