/*
 * StoryData wraps an array of TalkLine values. The TalkLine constructor splits the
 * semicolon-separated speaker key into a name tag, a screen slot, an expression or effect, and an
 * extra effect. It reads the current language and skin setting from MyGame.m and splits the event
 * names. The display name is converted from the tag, while bigTagName keeps the raw tag and passes
 * through ExtraAnotherCheck last, which may swap it for a skin variant.
 */
using System.Collections.Generic;


public struct StoryData
{
    public StoryData(TalkLine[] talkLines)
    {
        this.talkLines = talkLines;
    }
    public TalkLine[] talkLines;
}
/// <summary>
/// 說話資料
/// </summary>
public struct TalkLine
{
    public TalkLine(int characterIndex, string tagEventName, string characterName, string content, Dictionary<string, string[]> questionerArgs, string otherCommand, List<string[]> spineAnimationList)
    {
        this.characterIndex = characterIndex;
        // Example: "[Fe];R;Smile" splits into [Fe], R and Smile, giving slot 3, expression Smile
        // and no effect.
        string[] inTalkKey = characterName.Split(';'); // 要習慣使用
        Language language = MyGame.m.language;
        string nameTag = inTalkKey[0];

        if (language == Language.RUS)
        {//HOCK
            // Only the shown name takes the Russian tag; the portrait keeps the speaker tag.
            nameTag = nameTag.Replace("[SafeKnight]", "[SafeKnight4]");
        }
        this.characterName = GameKeyWord.KeyTagCoverted(nameTag, false);
        // These defaults stay whenever a segment is missing or unmatched: slot 1 (the same as L),
        // the Common expression and no effect.
        bigImageAxisIndex = 1;
        bigImageEffect = null;
        bigTagName = inTalkKey[0];
        expression = CharacterExpression.Common;
        this.spineAnimationList = spineAnimationList;

        // Slot, expression and effect are parsed only when there is no spine animation list; with
        // one, the key's extra segments are ignored and the defaults stay.
        if (spineAnimationList == null)
        {
            if (inTalkKey.Length >= 2)
            {
                switch (inTalkKey[1])
                {
                    case "Ll":
                        bigImageAxisIndex = 0;
                        break;
                    case "L":
                        bigImageAxisIndex = 1;
                        break;
                    case "M":
                        bigImageAxisIndex = 2;
                        break;
                    case "R":
                        bigImageAxisIndex = 3;
                        break;
                    case "Rr":
                        bigImageAxisIndex = 4;
                        break;
                }
            }
            if (inTalkKey.Length >= 3)
            {
                //ooxx or name or audio
                bool isEffectTag = true;
                switch (inTalkKey[2])
                {
                    case "Smile":
                        expression = CharacterExpression.Smile;
                        isEffectTag = false;
                        break;
                    case "Sad":
                        expression = CharacterExpression.Sad;
                        isEffectTag = false;
                        break;
                    case "Angry":
                        expression = CharacterExpression.Angry;
                        isEffectTag = false;
                        break;
                    case "Confused":
                        expression = CharacterExpression.Confused;
                        isEffectTag = false;
                        break;
                    // Any third segment that is not a known expression is taken as the effect
                    // name; for example, "[Fe];M;Shake" gives slot 2, Common and effect Shake.
                    default:
                        expression = CharacterExpression.Common;
                        isEffectTag = true;
                        break;
                }
                if (isEffectTag)
                {
                    bigImageEffect = inTalkKey[2];
                }
            }
            // A fourth segment overrides the effect, so "[Fe];L;Shake;Glow" ends with effect Glow,
            // while "[Fe];L;Sad;Glow" keeps Sad and also gets Glow.
            if (inTalkKey.Length >= 4)
            {
                bigImageEffect = inTalkKey[3];
            }
        }
        this.content = content;
        // A tag string without ';' yields a one-element array; tagEventName and characterName must
        // not be null, since Split is called on both.
        tagEventNames = tagEventName.Split(';');

        this.questionerArgs = questionerArgs;
        this.otherCommand = otherCommand;


        // Runs last, so only bigTagName takes the skin variant and the already converted
        // characterName does not.
        bigTagName = ExtraAnotherCheck(bigTagName);
    }

    /// <summary>
    /// 角色標籤名稱
    /// </summary>
    public int characterIndex;

    /// <summary>
    /// 講者標籤名稱
    /// </summary>
    public string characterName;

    /// <summary>
    /// 講稿
    /// </summary>
    public string content;


    /// <summary>
    /// 激發效果
    /// 1. 教學事件(只有在教學關卡才有效)
    /// 2. 角色表情
    /// 3. 程式動畫撥放
    /// 4. 設置角色說話頻率
    /// 5. 讀取下個關卡場景
    /// 6. 撥關卡結束介面
    /// 7. 修改梯子LightNode位置          
    /// </summary>
    public string[] tagEventNames;
    /// <summary>
    /// 詢問教學問題答項
    /// </summary>
    public Dictionary<string, string[]> questionerArgs;

    /// <summary>
    /// 剛好給教學一個執行下一行文件的方法命令 詳見下文
    /// </summary>
    public string otherCommand;

    /// <summary>
    /// bigImage
    /// </summary>
    public string bigTagName;
    public CharacterExpression expression;

    public int bigImageAxisIndex;
    // Ll L M R Rr
    public string bigImageEffect;

    public List<string[]> spineAnimationList;


    private string ExtraAnotherCheck(string tag)
    {
        // Only the [Fe] tag is remapped: skins FeSkin01 and FeSkin02 give [Fe]EX, while FeSkin00
        // or any other skin value returns the tag unchanged.
        switch (tag)
        {
            case "[Fe]":
                switch (MyGame.m.supportSettingGirlSkinTag)
                {
                    case "FeSkin00":
                        break;
                    case "FeSkin01":
                        return "[Fe]EX";
                    case "FeSkin02":
                        return "[Fe]EX";
                }
                break;
        }
        return tag;
    }
}
