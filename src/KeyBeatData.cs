/*
 * One timed event in a music level: it names an entity by tag and gives where and when it appears.
 * Set looks up the entity's resource data, moves the event earlier by the entity's tip and action
 * times, and parses an optional argument list. The first argument picks a MonsterActionType, and
 * the remaining ones become string and float arguments. CheckPoint is polled with the song time
 * and returns true once, storing that time as the music line manager's preTime; Reset arms it
 * again.
 */
using System.Linq;
using UnityEngine;

public class KeyBeatData
{
    public MonsterType type;
    public MonsterActionType actionType;
    public Vector2 bornPos;
    public string tagName;
    private string soundName;
    public float keyTime;
    private bool isPass;
    private int index;
    public float[] actionArgs;
    public string[] nativeArgs;

    public KeyBeatData(string tagName, Vector2 bornPos, string soundName, int index, float keyTime, string[] args)
    {
        Set(tagName, bornPos, soundName, index, keyTime, args);
    }

    public void Set(string tagName, Vector2 bornPos, string soundName, int index, float keyTime, string[] args)
    {
        this.tagName = tagName;
        this.bornPos = bornPos;
        this.soundName = soundName;
        this.index = index;
        var resData = MyGame.m.resDataBase.ReadData(tagName);
        this.type = resData.enityData.monsterType;

        //所有的按鈕都前置執行
        float tipTime = resData.enityData.tipTime + resData.enityData.actionTime;
        // For example, a keyTime of 10 with tipTime 0.5 and actionTime 0.25 is stored as 9.25.
        this.keyTime = keyTime - tipTime;

        // When args is null or empty, or the first argument matches no case, the earlier
        // actionType and argument arrays stay as they were.
        if (args != null)
        {
            if (args.Length > 0)
            {
                //switch-case 1 : 選擇動作type
                switch (args[0])
                {
                    case "BornTailPoint":
                        this.actionType = MonsterActionType.BornTailPoint;
                        break;
                    case "Teleplot":
                        this.actionType = MonsterActionType.Teleplot;
                        break;
                    case "RecoverHP":
                        this.actionType = MonsterActionType.RecoverHP;
                        break;
                    case "Action":
                        this.actionType = MonsterActionType.Action;
                        break;                   
                    case "MoveTo":
                        this.actionType = MonsterActionType.MoveTo;
                        break;
                    case "AutoCreatePoint":
                        this.actionType = MonsterActionType.AutoCreatePoint;
                        break;
                    case "EnterBreakState":
                        this.actionType = MonsterActionType.EnterBreakState;
                        break;
                    case "On":
                        this.actionType = MonsterActionType.On;
                        break;
                    case "Off":
                        this.actionType = MonsterActionType.Off;
                        break;
                    case "AutoRotateSwitch":
                        this.actionType = MonsterActionType.AutoRotateSwitch;
                        break;
                    case "RotateOnce":
                        this.actionType = MonsterActionType.RotateOnce;
                        break;
                    case "Scattering":
                        this.actionType = MonsterActionType.Scattering;
                        break;
                    case "CustomTipTime":
                        this.actionType = MonsterActionType.CustomTipTime;
                        break;

                }


                //提取非動作type的字符串,回饋給BeatMonsterBase或ItemBase
                args = args.Skip(1).ToArray();
                // For example, MoveTo, 1.5, -2 gives nativeArgs 1.5 and -2 and actionArgs 1.5 and
                // -2. When an action is selected, every remaining argument must parse as a float
                // in the current culture, or float.Parse throws.
                this.nativeArgs = args;

                //拆分成浮點數, 分別丟給動作腳本或怪物或道具
                if (this.actionType != MonsterActionType.NULL)
                    this.actionArgs = System.Array.ConvertAll(args, s => float.Parse(s));
            }
        }
    }

    /// <summary>
    /// delay moves the trigger earlier: with keyTime 9.25 and delay 0.25, it returns true once time
    /// reaches 9. After that it returns false until Reset.
    /// </summary>
    public bool CheckPoint(float time, float delay = 0f)
    {
        if (isPass)
        {
            return false;
        }
        if (keyTime - delay <= time)
        {
            isPass = true;
            MyGame.m.myMusicLineManager.preTime = time;
            return true;
        }
        return false;
    }

    public void Reset()
    {
        isPass = false;
    }
}
