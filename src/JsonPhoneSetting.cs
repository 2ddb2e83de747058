/*
 * Stores player settings and key bindings in forms that Unity's JsonUtility can save and load.
 * JsonPhoneSetting is plain public fields, filled in one go by RefreshValue. JsonKeySetting keeps
 * the keyboard and gamepad binding dictionaries beside string copies, because JsonUtility does not
 * serialize Dictionary fields. Its RefreshValue writes the dictionaries into the strings before
 * saving, and JsonDictionaryCovert rebuilds the dictionaries from the strings after loading.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;




//宣告此Class屬性 將其序列化 轉換成JSON資料 加入了應該要轉換的成員
//玩家按鍵狀態資訊 及設定資訊(音樂 音效 全螢幕 難度) 
public class JsonPhoneSetting
{
    public int musicVolume;
    public int soundVolume;
    public bool isFullScreenMode;
    public int screenPickIndex;
    public int difficultyValue;
    public int languageValueIndex;
    public bool isDashAdjust;
    public bool isForce8DirDash;
    public string tittleBGTag;
    public string mainSkinTag;
    public bool isOriginArt;
    public string girlSkinTag;

    public int indexVsync;
    public bool isLowWhiteMode;
    public bool isVibrate;
    public int colorBlindValueIndex;
    public bool isDashShowTip;
    /// <summary>
    /// The argument order differs from the field order: isForce8DirDash comes after girlSkinTag,
    /// and the vsync index arrives as IndexVsync. Callers must follow this parameter list, not the
    /// field layout.
    /// </summary>
    public void RefreshValue(int musicVolume, int soundVolume, bool isFullScreen, int screenPickIndex, int difficultyValue, int languageValueIndex
        , bool isDashAdjust, string tittleBGTag, string mainSkinTag, bool isOriginArt
        , string girlSkinTag, bool isForce8DirDash, int IndexVsync, bool isLowWhiteMode, bool isVibrate, int colorBlindValueIndex
        , bool isDashShowTip
        )
    {
        this.musicVolume = musicVolume;
        this.soundVolume = soundVolume;
        this.isFullScreenMode = isFullScreen;
        this.screenPickIndex = screenPickIndex;
        this.difficultyValue = difficultyValue;
        this.languageValueIndex = languageValueIndex;
        this.isDashAdjust = isDashAdjust;
        this.isForce8DirDash = isForce8DirDash; 
        this.tittleBGTag = tittleBGTag;
        this.mainSkinTag = mainSkinTag;
        this.isOriginArt = isOriginArt;
        this.girlSkinTag = girlSkinTag;
        this.indexVsync = IndexVsync;
        this.isLowWhiteMode = isLowWhiteMode;
        this.isVibrate = isVibrate;
        this.colorBlindValueIndex = colorBlindValueIndex;
        this.isDashShowTip = isDashShowTip;
    }
}


/// <summary>
/// 設定按鍵專用資料
/// </summary>
public class JsonKeySetting
{
    public int moveGroupKeyIndex;

    //鍵盤對應
    public Dictionary<BtnKey, KeyCode> keyValuePairs = new Dictionary<BtnKey, KeyCode>();
    /// <summary>
    /// This JSON text is what actually persists the keyboard map. The dictionary above is only the
    /// live form, rebuilt from this string by JsonDictionaryCovert.
    /// </summary>
    public string jsonKeyValuePairs;

    //手把對應
    public Dictionary<BtnKey, InControl.InputControlType> gamePadValuePairs = new Dictionary<BtnKey, InControl.InputControlType>();
    public string jsonGamePadValuePairs;
    public void RefreshValue()
    {
        // This assigns the controller's own Dictionary reference rather than a copy, so later
        // changes in MyControll.m show up here until the next load replaces it.
        keyValuePairs = MyControll.m.keyValuePairs;
        // The dictionary is wrapped in Serialization because JsonUtility cannot write a Dictionary
        // directly.
        jsonKeyValuePairs = JsonUtility.ToJson(new Serialization<BtnKey, KeyCode>(keyValuePairs));

        gamePadValuePairs = MyControll.m.gamePadValuePairs;
        jsonGamePadValuePairs = JsonUtility.ToJson(new Serialization<BtnKey, InControl.InputControlType>(gamePadValuePairs));
    }


    /// <summary>
    /// Run this after the object has been filled from JSON and before either dictionary is read. It
    /// replaces both dictionaries with ones decoded from the two string fields.
    /// </summary>
    public void JsonDictionaryCovert()
    {



        keyValuePairs = JsonUtility.FromJson<Serialization<BtnKey, KeyCode>>(jsonKeyValuePairs).ToDictionary();
        gamePadValuePairs = JsonUtility.FromJson<Serialization<BtnKey, InControl.InputControlType>>(jsonGamePadValuePairs).ToDictionary();
    }

}
