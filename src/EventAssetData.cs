/*
 * Holds the settings for one story event trigger as a ScriptableObject asset made from the Create
 * menu. Its only logic is Init, which forces tagEventName to equal the asset's own name; every
 * other member is plain data. Odin Inspector attributes shape editing: talkCommandType decides
 * which action-specific fields appear, isMessage unlocks the message fields, and tagEventName
 * stays read-only. Until Init runs, tagEventName holds whatever was last serialized, which can
 * differ from a renamed asset's name.
 */
using UnityEngine;
using Sirenix.OdinInspector;

[CreateAssetMenu(menuName = "EventAssetData")]
public class EventAssetData : ScriptableObject
{
    /// <summary>
    /// Never assigned in this class, so it stays false and the EnableIf below keeps tagEventName
    /// greyed out in the Inspector, leaving Init as the only shown code that writes it.
    /// </summary>
    bool alwaysFalse;
    [EnableIf("alwaysFalse")]
    public string tagEventName; //不可修改
    /// <summary>
    /// Compares the field against the asset name and, on a mismatch, logs an error and overwrites
    /// it. For an asset named A holding "B", the log names both values and tagEventName becomes
    /// "A".
    /// </summary>
    public void Init()
    {
        if (tagEventName != name)
        {
            Debug.LogError(tagEventName + "跟" + name + "不符合 (由程式自動更改)");
            tagEventName = name;
        }
    }

    public int needCount;
    public bool taskNoDisplayNumber; // 不顯示數量
    public string taskDisplayTagName;

    [Header("事件結束時要執行什麼動作")]
    public TalkCommandType talkCommandType;
    [ShowIf("talkCommandType", TalkCommandType.TriggerBattle)]
    public int levelIndex;
    [ShowIf("talkCommandType", TalkCommandType.TriggerBackToMap)]
    public int gotoPhase;

    [Header("是否是通訊事件")]
    public bool isMessage;
    /// <summary>
    /// The four message fields stay visible but can be edited only while isMessage is ticked.
    /// </summary>
    [EnableIf("isMessage")]
    [Header("訊息角色分類")]
    public MessageClass messageClass;
    [EnableIf("isMessage")]
    [Header("一次性訊息")]
    public bool isOnceMessage;
    [EnableIf("isMessage")]
    [Header("沒有訊息時的訊息")]
    public bool isLastMessage;
    [EnableIf("isMessage")]
    [Header("顯示的事件名稱")]
    public string displayName;

    [ShowIf("@this.talkCommandType == TalkCommandType.TriggerEvent || this.talkCommandType == TalkCommandType.TriggerChapterEvent|| this.talkCommandType == TalkCommandType.TriggerEventSkipTalk || this.talkCommandType == TalkCommandType.TriggerPhoneLevelIntroduction")]
    [DetailedInfoBox("TriggerEvent類別不可以Null,因為預設的StoryEvent物件裡面，沒有打算使用StoryObject \n StoryEvent的CreateStoryEvent() 已經有處理好了，storyEvent 跟 textAssetRex只能會執行其一(兩個都有的話，優先執行storyEvent)", "d", InfoMessageType.Info)]
    public StoryEvent storyEvent;
    /// <summary>
    /// Has no ShowIf, so it is shown for every talkCommandType, unlike storyEvent above.
    /// </summary>
    public StoryObject friendStoryObject;
    [ShowIf("@this.talkCommandType == TalkCommandType.TriggerEvent || this.talkCommandType == TalkCommandType.TriggerChapterEvent || this.talkCommandType == TalkCommandType.TriggerPhoneLevelIntroduction")]
    [InfoBox("這個事件的物件被創造時，要在該MapZone哪個位置:\n-1則是玩家位置、\n-2是前一個事件的觸發者位置 \n-3搜尋範圍內的eventPos\n -4是使用觸發戰鬥時的物件(請不要勾選任何覆蓋，和講完話Dead)")]
    public int bornPosIndex;

    [Header("是否覆蓋storyEvent原有的腳本?(專門用在同一個storyEvent物件，但是對話腳本不同的情況)")]
    public bool isOverrideTextAsset;
    [Header("如果有storyEvent的話，且沒勾選覆蓋的話，這邊無效")]
    [ShowIf("@this.talkCommandType == TalkCommandType.TriggerEvent || this.talkCommandType == TalkCommandType.TriggerChapterEvent|| this.talkCommandType == TalkCommandType.TriggerEventSkipTalk || this.talkCommandType == TalkCommandType.TriggerPhoneLevelIntroduction")]
    [ShowIf("@this.storyEvent == null || isOverrideTextAsset")]
    public TextAsset[] textAssetRes;

    [Header("這個觸發器是可以重複執行的嗎")]
    public bool isRepeat;

    [ShowIf("@this.talkCommandType == TalkCommandType.TriggerEvent || this.talkCommandType == TalkCommandType.TriggerChapterEvent|| this.talkCommandType == TalkCommandType.TriggerEventSkipTalk || this.talkCommandType == TalkCommandType.TriggerPhoneLevelIntroduction")]
    public bool suicideByTalkEnd;

    [ShowIf("talkCommandType", TalkCommandType.TriggerOthersStoryEventAction)]
    public StroyEventAction stroyEventAction;
    [ShowIf("@this.talkCommandType == TalkCommandType.TriggerFlash|| this.talkCommandType == TalkCommandType.TriggerFlashLoop|| this.talkCommandType == TalkCommandType.SceneCoverAll|| this.talkCommandType == TalkCommandType.ChangeSceneColorUI|| this.talkCommandType == TalkCommandType.ChangeSceneOrigin|| this.talkCommandType == TalkCommandType.SceneBlockOn|| this.talkCommandType == TalkCommandType.SceneBlockOff")]
    public Color color;
    /// <summary>
    /// Defaults to 1 on new assets. It appears for the two flash commands and ChangeSceneColorUI,
    /// which are a subset of the commands that show color.
    /// </summary>
    [ShowIf("@this.talkCommandType == TalkCommandType.TriggerFlash|| this.talkCommandType == TalkCommandType.TriggerFlashLoop|| this.talkCommandType == TalkCommandType.ChangeSceneColorUI")]
    public float flashCostTime = 1;
    [ShowIf("talkCommandType", TalkCommandType.SwitchStoryObjectSprite)]
    public StoryObjectEmoji objectEmoji;

    [ShowIf("@this.talkCommandType == TalkCommandType.FeTalkWhenLose")]
    public string[] tagNameAboutFeLose;

    public string[] checkCounterName;
}
