/*
 * Runs one scene object's scripted conversation. Init parses one tab-separated script per
 * textAssetRes entry into storyDatas, and phase picks which script plays. Each TriggerTalkerEvent
 * call moves currentLineIndex forward once the message UI reports the previous line finished. The
 * line then either starts the IPerformance coroutine, which calls back into TriggerTalkerEvent
 * after its wait, or goes to NextTalk, which shows the text and runs the line's commands.
 * TriggerEvent reports a line's event tags to the story event manager at most once per
 * conversation, and EndTalk releases the player and UI once the index passes the last line. Save
 * state leaves through GetStoryEventJsonObject and returns through Load, which both expect Init to
 * have filled storyObjects.
 */
using System.Collections.Generic;
using System.Collections;
using UnityEngine;
using System.IO;
using InControl;
using UnityEngine.UI;
using System;
using Sirenix.OdinInspector;

public class StoryEvent : MonoBehaviour
{
    /// <summary>
    /// One StoryData per textAssetRes entry, in the same order, so phase indexes both arrays and
    /// must stay below the number of script files.
    /// </summary>
    private List<StoryData> storyDatas = new List<StoryData>();
    /// <summary>
    /// ReplaceTextAssetRes can swap this array, but storyDatas is rebuilt only by Init, and Init
    /// runs again only after ClearInit.
    /// </summary>
    [SerializeField]private TextAsset[] textAssetRes;

    /// <summary>
    /// Chooses the active script. It is set by Load, JumpPhase and the zone sync in Update.
    /// </summary>
    [HideInInspector] private int phase;
    [Header("是要尋找的目標(首次對話會存檔)")]
    public bool isPositionTask = true;
    /// <summary>
    /// Filled by Init from every child, inactive ones included. A script line's characterIndex is
    /// an index into this array.
    /// </summary>
    [HideInInspector] public StoryObject[] storyObjects;
    [HideInInspector] public bool isActivate = true;
    [HideInInspector] public bool isDead;
    [HideInInspector] public string derivativeFromEventCounterTagName;

    /// <summary>
    /// Index of the last line whose events and log entry were processed. Repeated calls on a line
    /// that is still typing therefore do not process it twice.
    /// </summary>
    int preCurrentLineIndex;
    /// <summary>
    /// Holds -1 before the first line of a conversation. The first advance in TriggerTalkerEvent
    /// moves it to 0.
    /// </summary>
    int currentLineIndex;
    /// <summary>
    /// True from the first TriggerTalkerEvent of a conversation until EndTalk. Only while it is
    /// false does TriggerTalkerEvent reset the UI, talker and indices.
    /// </summary>
    bool isEventTalking;
    bool isInit;
    [SerializeField]
    [Header("控制的StoryEvent(相對應的事件觸發類別才有用)")]
    private StoryEvent relatedStoryEvent;
    [SerializeField]
    [Header("死亡後不會被摧毀")]
    private bool isUnDestory;
    [SerializeField]
    [Header("此物件的phase強制與Zone phase同步")]
    public bool isTalkPhaseFollowPhase;
    [SerializeField]
    [Header("是否會被擊敗")]
    public bool isCanDefeat;
    [SerializeField]
    [Header("Emoji不要被戰鬥結果影響")]
    public bool isEmojiIgnoreBattleResult;
    [Header("不重複累積計數器")]
    public bool isCountRefreshCounterOnce;
    [HideInInspector]
    public bool isCountRefreshCounterOnceByMessage;

    [Header("eventTriggerCounter(填寫後以eventTriggerCounter為主)")]
    public string eventTriggerCounterTagName;
    [Header("一開始就現形的NPC")]
    public bool hasFoundOnInit;
    [Header("對話時逐一現形")]
    public bool hasFoundOnStepByStep;
    [Header("顯示任務時的文字內容tag")]
    public string taskMatchTag;

    /// <summary>
    /// Set once a conversation reaches its end. It is saved and restored by Load, and Update clears
    /// it when the phase moves to a script with a different file name.
    /// </summary>
    [HideInInspector] public bool hasTalkTrigger;
    [HideInInspector] public bool isCurrentTask;
    [HideInInspector] public Talker currentTalker;
    [HideInInspector] public bool suicideByTalkEnd;
    /// <summary>
    /// True while IPerformance is waiting. TriggerTalkerEvent returns at once during that time, so
    /// player input cannot skip a timed performance.
    /// </summary>
    bool isActionPerformancing;
    /// <summary>
    /// Called with true when a conversation first completes or a completed state is loaded, but
    /// only while isCurrentTask is set.
    /// </summary>
    public Action<bool> OnTriggerUI;
    /// <summary>
    /// The GameObject name serves as this event's key in the saved StoryEventJsonObject.
    /// </summary>
    [HideInInspector] public string TagName {
        get {
            return gameObject.name;
        }
    }
    /// <summary>
    /// Seconds of accumulated frame time after death before CountToDestory destroys the object.
    /// </summary>
    private float deadTime = 1;
    private float deadCount;
    /// <summary>
    /// Set by OnDestory so the countdown in CountToDestory triggers destruction only once.
    /// </summary>
    private bool hasDead;
    [Header("不透過eventData而是直接以這個物件的參照為主")]
    public StoryObject friendStoryObjectReferenceForce;
    /// <summary>
    /// Anchor used for lines with characterIndex -1. It is passed to CreateFriendAndCheck, and Init
    /// replaces it with friendStoryObjectReferenceForce when that is set.
    /// </summary>
    StoryObject friendStoryObjectReference;

    /// <summary>
    /// Line indices whose events have already fired in the current conversation. It is cleared at
    /// each conversation start, which is what limits TriggerEvent to one report per line.
    /// </summary>
    private List<int> filterEventLineIndex = new List<int>();
    [SerializeField]
    [Header("一開始就是Dead")]
    public bool isDeadOnInit;
    [Header("是否只存在於某個階段?")]
    public bool isMatchPhase;
    [EnableIf("isMatchPhase")]
    public int[] matchPhaseIndex;
    /// <summary>
    /// Both save objects are reused. Each Get call overwrites and returns the same instance, so a
    /// caller holding an earlier result sees it change.
    /// </summary>
    StoryEventJsonObject storyEventJsonObject = new StoryEventJsonObject();
    StoryEventDerivativeObject derivativeStoryEventJsonObject = new StoryEventDerivativeObject();
    /// <summary>
    /// Set by the broadcast commands in NextTalk. The next line without a broadcast command clears
    /// the battle talker and resets this flag.
    /// </summary>
    private bool isBoardCastOnce = false;
    /// <summary>
    /// The group size from the last sameTimeTalk command. sameTimeTalking skips the typewriter on
    /// slots 0 through this value plus one; for example, 2 gives slots 0, 1, 2 and 3.
    /// </summary>
    private int tempSameTimeTalkLine;
    /// <summary>
    /// Separator between a Questioner choice's key and its value list in LoadFile.
    /// </summary>
    private string[] separatingStrings = { "==" };

    /// <summary>
    /// Init returns immediately once isInit is set, so an earlier explicit Init call makes this one
    /// do nothing.
    /// </summary>
    public void Start()
    {
        Init();
    }
    /// <summary>
    /// Runs every frame. It keeps the phase in step with the zone when isTalkPhaseFollowPhase is
    /// set, then advances the death countdown.
    /// </summary>
    void Update(){
        if(isTalkPhaseFollowPhase){
            if(MyGame.m.mapZone != null){
                // The phase is copied only when it differs, so the script-name comparison below
                // runs once per zone phase change.
                if(this.phase != MyGame.m.mapZone.currentPhase){
                    int preData = this.phase;
                    this.phase = MyGame.m.mapZone.currentPhase;
                    //讀取當前Phase對應的字串
                    if(textAssetRes.Length > this.phase){
                        // If both phases use script files with the same name, hasTalkTrigger is
                        // kept and the conversation still counts as done. A different file makes
                        // it count as not yet completed.
                        if( textAssetRes[preData].name != textAssetRes[this.phase].name){
                            hasTalkTrigger = false;
                        }
                    }
                }
            }
        }

        // Called every frame whatever the phase setting. It does nothing unless the event is dead
        // and isUnDestory is false.
        CountToDestory();
    }

    /// <summary>
    /// Uses the current zone name and world position, so MyGame.m.mapZone must be set. It returns
    /// the shared derivative object after refilling it.
    /// </summary>
    public StoryEventDerivativeObject GetDerivativeStoryEventJsonObject(){
        derivativeStoryEventJsonObject.Set(MyGame.m.mapZone.name, derivativeFromEventCounterTagName, phase,this.transform.position, storyObjects);
        return derivativeStoryEventJsonObject;
    }
    /// <summary>
    /// Snapshot of death, completion, phase and object state, keyed by zone name and TagName,
    /// written into the shared object.
    /// </summary>
    public StoryEventJsonObject GetStoryEventJsonObject()
    {
        storyEventJsonObject.Set(MyGame.m.mapZone.name, TagName, isDead, hasTalkTrigger, phase, storyObjects);
        return storyEventJsonObject;
    }

    /// <summary>
    /// Applies saved entries by position: entry c goes to storyObjects[c]. The saved array must
    /// follow the child order found by Init and be no longer than storyObjects. The empty check
    /// only logs and does not stop the loop.
    /// </summary>
    public void RefreshStoryObjects(StoryObjectJsonObject[] objArray)
    {
        if (storyObjects == null || storyObjects.Length == 0)
        {
            Debug.LogError("嚴重BUG " + name + " :有StoryEvent在物件初始時 active 是 false 這會引發不可預期的錯誤，請修正!!");
        }
        int c = 0;
        foreach (var m in objArray)
        {
            storyObjects[c].transform.localPosition = m.storyObjectsPos;
            // A saved false does not hide anything. Only true calls TriggerVisable, so an object
            // already visible stays visible.
            if (m.hasFound)
            {
                storyObjects[c].TriggerVisable();
            }

            // The emoji is applied for every entry, whether or not the object was found.
            storyObjects[c].SwitchSprite(m.storyObjectEmoji);
            c++;
        }
    }

    /// <summary>
    /// Makes every child object visible at once, overriding a step-by-step reveal.
    /// </summary>
    public void TriggerAllEventObjectVisable()
    {
        foreach (var m in storyObjects)
        {
            m.TriggerVisable();
        }
    }

    /// <summary>
    /// Restores in a fixed order: object transforms and sprites first, then flags, then visibility
    /// and UI, then Dead or Reborn, and phase last. The cached save object is refreshed with the
    /// saved zone tag rather than the current zone name.
    /// </summary>
    public void Load(StoryEventJsonObject e)
    {
        RefreshStoryObjects(e.storyObjectJsonObjects);
        hasTalkTrigger = e.hasTalkTrigger;
        isDead = e.isDead;

        //解答判定式
        if (hasTalkTrigger)
        {
            // A completed conversation reveals every object, since the reveal steps of the talk
            // are not replayed.
            TriggerAllEventObjectVisable();
            if (OnTriggerUI != null && isCurrentTask){
                OnTriggerUI(true);
                MyGame.m.uiMapCompass.RefreshAndJustShowOne();
            }
        }

        // Both branches touch every StoryObject. A loaded living state therefore revives objects
        // that isDeadOnInit killed during Init.
        if (isDead)
        {
            Dead();
        }
        else
        {
            Reborn();
        }
        // Phase is assigned after Dead and Reborn, neither of which reads it.
        this.phase = e.phase;
        storyEventJsonObject.Set(e.zoneTag, TagName, isDead, hasTalkTrigger,phase, storyObjects);
    }


    /// <summary>
    /// Applies one sprite to every child object. When isEmojiIgnoreBattleResult is set it only logs
    /// and returns.
    /// </summary>
    public void SwitchStoryObjectEmoji(StoryObjectEmoji storyObjectEmoji)
    {
        if (isEmojiIgnoreBattleResult)
        {
            Debug.LogError("因為勾選isEmojiIgnoreBattleResult所以戰鬥結束後不會變更這個" + name + "旗下的StroyObject");
            return;
        }
        foreach (var m in storyObjects)
        {
            m.SwitchSprite(storyObjectEmoji);
        }
    }

    //來自於重大的劇情事件觸發
    private void CountToDestory()
    {
        if(isUnDestory )return;

        if (isDead && !hasDead)
        {
            deadCount += Time.deltaTime;
            if (deadCount > deadTime)
            {
                OnDestory();
            }
        }
    }

    //來自與場景特效的引起
    public void JumpPhase(int nextPhase)
    {
        phase = nextPhase;
    }

    /// <summary>
    /// lastTriggerEventTagName and IsMatchTextAssetRes see the new names at once. The parsed lines
    /// stay the old ones until Init runs again.
    /// </summary>
    public void ReplaceTextAssetRes(EventAssetData e)
    {
        textAssetRes = e.textAssetRes;
    }

    public void ReplaceFriendStoryObject(EventAssetData e)
    {
        friendStoryObjectReference = e.friendStoryObject;
    }

    /// <summary>
    /// Lets the next Init call rebuild storyObjects and storyDatas.
    /// </summary>
    public void ClearInit()
    {
        isInit = false;
    }

    /// <summary>
    /// Collects child objects, parses every script and applies the init-time death and friend
    /// settings. Runs once until ClearInit.
    /// </summary>
    public void Init()
    {
        if (isInit) return;

        isInit = true;
        isActivate = true;

        //先清掉以避免永久保留，名稱關聯造成的意外
        storyDatas.Clear();

        // The order of this array defines the characterIndex numbering used by every script line
        // and by RefreshStoryObjects.
        storyObjects = this.GetComponentsInChildren<StoryObject>(true);
        foreach (StoryObject m in storyObjects)
        {
            m.Init(this, hasFoundOnInit);
        }
        
        //create story data
        foreach (var m in textAssetRes)
        {
            //每個檔案幾公用
            storyDatas.Add(LoadFile(m));
        }

        // This kills the objects right after they are created, and CountToDestory later destroys
        // them unless isUnDestory is set.
        if (isDeadOnInit)
        {
            Dead();
        }

        // The forced reference wins over an earlier ReplaceFriendStoryObject, but a later Replace
        // call overrides it again.
        if(friendStoryObjectReferenceForce != null){
            friendStoryObjectReference = friendStoryObjectReferenceForce;
        }
    }

    /// <summary>
    /// Sets the index directly without touching preCurrentLineIndex. The next successful advance in
    /// TriggerTalkerEvent shows line i + 1.
    /// </summary>
    public void CurrentLineIndexJump(int i)
    {
        currentLineIndex = i;
    }

    /// <summary>
    /// Advances the conversation by one step. It is called on each player input and again by
    /// IPerformance after its wait, with the talker remembered from the first call.
    /// </summary>
    public void TriggerTalkerEvent(Talker talker)
    {

        if (isDead) return;

        if (isActionPerformancing) return;

        // The first call of a conversation resets menus, focus and battle talk. It records the
        // current script's file name as the last triggered event, then sets up talker-specific
        // locks.
        if (!isEventTalking)
        {
            MyGame.m.uiInGameMenu.Close();
            MyGame.m.uiFocusManager.Clear();
            MyGame.m.storyEventManager.lastTriggerEventTagName = textAssetRes[phase].name; 
            isBoardCastOnce = false;
            MyGame.m.uiBattleMessage.ClearBattleTalker();
            MyGame.m.uiMapPos.Hide();
            currentTalker = talker;
            // NPC talk reveals all objects unless they appear step by step. It locks movement,
            // remembers the player's position and moves the camera onto this object.
            if (talker == Talker.NpcTalker)
            {
                if (hasFoundOnStepByStep == false){
                    TriggerAllEventObjectVisable();
                }
                MyGame.m.stand.isLockMoveControll = true;
                MyGame.m.toolLoadMusicLevel.currentMapStandPosition = MyGame.m.stand.transform.position;
                MyGame.m.cameraFollow.SetFollow(this.transform,false,false,0);
            }
            
            if (talker == Talker.ChapterTalker)
            {
                MyGame.m.stand.standStory.isChaptherTalking = true;
                MyGame.m.stand.isLockMoveControll = true;
            }

            isEventTalking = true;
            currentLineIndex = -1;
            preCurrentLineIndex = currentLineIndex;
            filterEventLineIndex.Clear();
            

        }
        //因人因應對話情況增加
        switch (currentTalker)
        {
            case Talker.NpcTalker:
                if (MyGame.m.uiBattleMessage.CheckAllTalkinDone(Talker.NpcTalker) && MyGame.m.uiBattleMessage.CheckLineTrackIsRuning() == false && MyGame.m.uiBattleMessage.CheckAllTalkinDone(Talker.ChapterTalker))
                {
                    currentLineIndex++;
                }
                break;
            case Talker.ChapterTalker:
                if (MyGame.m.uiBattleMessage.CheckAllTalkinDone(Talker.ChapterTalker))
                {
                    currentLineIndex++;
                }
                break;
            case Talker.OnlyTriggerEvent:
                while(true)
                {
                    currentLineIndex++;
                    if (currentLineIndex >= storyDatas[phase].talkLines.Length)
                    {
                        EndTalk(Talker.OnlyTriggerEvent); //遏制管比較大，可能又管轄了一堆集合，導致無法刪除
                        TriggerEvent();
                        return;
                    }
                    else
                    {
                        TriggerEvent();
                    }
                }
        }


        // Past the last line the talk ends. The index comparison runs the completion work once:
        // the UI callback, the last line's events and the completion flag.
        if (currentLineIndex >= storyDatas[phase].talkLines.Length)
        {

            EndTalk(talker); //遏制管比較大，可能又管轄了一堆集合，導致無法刪除
            MyGame.m.uiMessageLog.AddEnddingLine();
            
            if (preCurrentLineIndex != currentLineIndex)
            {
                preCurrentLineIndex = currentLineIndex;

                // The callback fires only on the first completion, before hasTalkTrigger is set
                // below.
                if (OnTriggerUI != null && !hasTalkTrigger && isCurrentTask){
                    OnTriggerUI(true);
                    MyGame.m.uiMapCompass.RefreshAndJustShowOne();
                }
                TriggerEvent();

                if (!hasTalkTrigger)
                {
                    hasTalkTrigger = true;
                }
                
            }
        }
        else
        {
            bool isShowTxt = false;
            // A performance tag sits between "<#" and "#>" as comma-separated values: the command,
            // then a delay in seconds. For example, a tag "x,1.5" waits 1.5 seconds before calling
            // TriggerTalkerEvent again.
            string performanceTag = MyGame.getBetween(storyDatas[phase].talkLines[currentLineIndex].content, "<#", "#>", false);
            if (performanceTag != null && performanceTag != "")
            {
                string[] performanceArgs = performanceTag.Split(',');
                string performanceCommand = performanceArgs[0];
                bool isMoveWaitDone = false;
                //特殊執行，檢查所有物件移動狀態。
                if (performanceCommand == "checkMoveWait")
                {
                    bool hasObjMove = false;
                    foreach (var m in storyObjects)
                    {
                        if (m.isMoveing)
                        {
                            hasObjMove = true;
                            break;
                        }
                    }
                    if (hasObjMove == false)
                    {
                        StartCoroutine(IPerformance(0, storyDatas[phase].talkLines[currentLineIndex]));
                        isMoveWaitDone = true;
                    }
                }
                if (!isMoveWaitDone)
                {
                    StartCoroutine(IPerformance(float.Parse(performanceArgs[1]), storyDatas[phase].talkLines[currentLineIndex]));

                    // A performance on a characterIndex -1 line creates the friend object ahead of
                    // time.
                    if(storyDatas[phase].talkLines[currentLineIndex].characterIndex == -1){
                        MyGame.m.storyEventManager.CreateFriendAndCheck(friendStoryObjectReference);
                    }
                }
                // Performance lines are left out of the message log, and NextTalk runs them as
                // command-only.
                isShowTxt = true;

            }

            if (preCurrentLineIndex != currentLineIndex)
            {
                preCurrentLineIndex = currentLineIndex;
                // Fires the previous line's events, so each line's tags report when the next line
                // starts or when the talk ends.
                TriggerEvent();

                if (!isShowTxt)
                {
                    MyGame.m.uiMessageLog.AddLine(storyDatas[phase].talkLines[currentLineIndex].characterName, storyDatas[phase].talkLines[currentLineIndex].content);
                }

                var d = storyDatas[phase].talkLines[currentLineIndex];
                if (!string.IsNullOrEmpty(d.otherCommand))
                {
                    var cList = d.otherCommand.Split(',');
                    // A "first" command fires this line's own events immediately with offset 0.
                    // The later offset-1 call for the same index is then skipped through
                    // filterEventLineIndex.
                    if (cList[0] == "first")
                    {
                        Debug.Log(d.content);
                        TriggerEvent(true);
                    }
                }
            }
            // Runs on every call, including repeat calls on an unfinished line.
            NextTalk(currentLineIndex, talker, isShowTxt);

            

        }
    }
    public StoryObject GetFirstStoryObject(){
        if(storyObjects.Length != 0){
            return storyObjects[0];
        }else{
            Debug.LogError("這個StoryEvent物件底下沒有任何StoryObject物件");
            return null;
        }
    }

    //reborn 和 dead 是劇情用的
    public void Dead()
    {
        isDead = true;
        foreach (var m in storyObjects) m.Dead();
    }
    public void Reborn()
    {
        isDead = false;
        foreach (var m in storyObjects) m.Reborn();
    }

    /// <summary>
    /// hasDead is set first so the countdown stops. Each StoryObject component is destroyed before
    /// the whole GameObject.
    /// </summary>
    private void OnDestory()
    {
        hasDead = true;
        foreach (var m in storyObjects)
        {
            m.Dead();
            GameObject.Destroy(m);
        }

        GameObject.Destroy(this.gameObject);
    }

    /// <summary>
    /// Clears the talking flag so the next TriggerTalkerEvent starts a fresh conversation. It then
    /// unwinds the talker-specific UI and locks and releases the chapter event and friend.
    /// </summary>
    private void EndTalk(Talker talker)
    {
        isEventTalking = false;


        if (talker == Talker.NpcTalker || talker == Talker.ChapterTalker)
        {
            MyGame.m.uiBattleMessage.ClearAllTalker();
        }

        if (talker == Talker.NpcTalker)
        {
            MyGame.m.stand.standStory.TalkWasOver();
            MyGame.m.stand.standStory.EnddingTalk();
        }
        if (talker == Talker.ChapterTalker)
        {
            MyGame.m.stand.standStory.isChaptherTalking = false;
            MyGame.m.stand.isLockMoveControll = false;
        }

        MyGame.m.storyEventManager.ReleaseCurrentChapterStoryEvent();
        // A talk that ends with suicideByTalkEnd kills the event, which then goes through the
        // timed destruction in CountToDestory.
        if (suicideByTalkEnd)
        {
            Dead();
        }
        
        MyGame.m.storyEventManager.ClearFriendAndCheck(); //劇情解除終了和戰鬥兩個狀態只會解除一個人，避免自己代入競爭
        isBoardCastOnce = false;
        MyGame.m.uiBattleMessage.ClearBattleTalker();
        ShakeManager.m.SwitchEffectBgBlurDefault(false);
    }


    /// <summary>
    /// Only the Dead action has an effect, and it needs relatedStoryEvent assigned.
    /// </summary>
    public void CommandOthersStoryEvent(StroyEventAction stroyEventAction)
    {
        if (stroyEventAction == StroyEventAction.Dead)
        {
            relatedStoryEvent.Dead();
            Debug.LogError("relatedStoryEvent:" + relatedStoryEvent.name);
        }
    }
    /// <summary>
    /// Recognises "dead", "relateDead", "reborn" and "emojiCombat". Any other name does nothing,
    /// and "emojiCombat" changes only the first child object.
    /// </summary>
    public void CommandOthersStoryEvent(string actionName)
    {
        if (actionName == "dead")
        {
            Dead();
        }else if (actionName == "relateDead")
        {
            relatedStoryEvent.Dead();

        }   
        else if (actionName == "reborn")
        {
            Reborn();

        }else if (actionName == "emojiCombat")
        {
            storyObjects[0].SwitchSprite(StoryObjectEmoji.Challenge);

        }

    }


    /// <summary>
    /// Reports one line's event tags to the story event manager's RefreshCounter. The line is the
    /// one before currentLineIndex, or the current one when triggerOnStart is set.
    /// </summary>
    public void TriggerEvent(bool triggerOnStart = false)
    {
        //根據現在對話情況觸發事件

        bool isOnceTag = false;
        // The once flag goes to RefreshCounter after the conversation has completed once with
        // isCountRefreshCounterOnce set, or whenever isCountRefreshCounterOnceByMessage is set.
        if(isCountRefreshCounterOnce && hasTalkTrigger){
            isOnceTag = true;
        }
        if(isCountRefreshCounterOnceByMessage){
            isOnceTag = true;
        }

        
        //觸發錯開一行的BUG
        int lineOffset = 1;
        if(triggerOnStart){
            lineOffset = 0;
        }

        // Out-of-range indices only log and return, which happens for the -1 reached on the first
        // step.
        int lineIndex = currentLineIndex - lineOffset;
        if (lineIndex < 0)
        {
            Debug.LogError("lineIndex 小於 0");
            return;
        }
        if (lineIndex >= storyDatas[phase].talkLines.Length)
        {
            Debug.LogError("lineIndex 超過陣列長度");
            return;
        }
            
        foreach(var m in filterEventLineIndex){
            if(lineIndex == m){
                return;
            }
        }

        // Picks the object passed along with the tags. With 3 objects, characterIndex 1 passes
        // storyObjects[1], -1 passes storyObjects[0], and 99 passes null for both event and
        // object.
        var tl = storyDatas[phase].talkLines[lineIndex];
        if (tl.characterIndex <= storyObjects.Length -1)
        {
            if (tl.characterIndex < 0)
            {
                MyGame.m.storyEventManager.RefreshCounter(tl.tagEventNames, this, storyObjects[0],isOnceTag,false);
            }
            else
            {
                MyGame.m.storyEventManager.RefreshCounter(tl.tagEventNames, this, storyObjects[tl.characterIndex],isOnceTag,false);
            }
        }
        else
        {
            MyGame.m.storyEventManager.RefreshCounter(tl.tagEventNames, null, null,isOnceTag,false);
        }

        // Recorded after reporting, so the same line cannot fire again until the next conversation
        // clears the list.
        filterEventLineIndex.Add(lineIndex);
    }
    //創造劇情摘要列表
    void NextTalk(int index, Talker talker, bool onlyCommand)
    {
        var tl = storyDatas[phase].talkLines[index];
        string content = storyDatas[phase].talkLines[index].content;

        bool sameTimeTalk = false;
        bool sameTimeTalking = false;
        bool isClearTypeCharIgnoreSound = false;
        // The UI flag is reset on every line, so the hide and clear effects last only for the line
        // that sets them.
        MyGame.m.uiBattleMessage.isClearTypeCharIgnoreSound = isClearTypeCharIgnoreSound;
        // A line whose content is exactly "hide" shows placeholder text through FarAwayNpcUI
        // instead of its own content.
        if (content.Equals("hide"))
        {
            content = "這個對話被移到很遠很遠的地方了!";
            isClearTypeCharIgnoreSound = true;
            MyGame.m.uiBattleMessage.isClearTypeCharIgnoreSound = isClearTypeCharIgnoreSound;
        }

        string eventChacterName = storyDatas[phase].talkLines[index].characterName;//角色名稱
        int characterIndex = tl.characterIndex;//角色Index
        string[] otherCommandArray = null;

        // Questioner lines pass their parsed choices to the UI and return, skipping every command
        // and display step below. Their characterIndex must be a valid storyObjects index.
        switch(eventChacterName){
            case "Questioner":
                MyGame.m.uiBattleMessage.QuestionerTrigger(storyDatas[phase].talkLines[index].questionerArgs,currentTalker,this,storyObjects[characterIndex]);
                return;
        }

        // A non-empty name on the speaking object overrides the name column of the script.
        if (characterIndex >= 0 && characterIndex < storyObjects.Length && string.IsNullOrEmpty(storyObjects[characterIndex].chacterName) == false)
        {
            eventChacterName = storyObjects[characterIndex].chacterName;
        }

        switch (talker)
        {
            case Talker.NpcTalker:

                if (talker == Talker.ChapterTalker && characterIndex != 0)
                {
                    Debug.LogError("防BUG處理:章節劇情不應該有第二個storyObject");
                }

                if (!string.IsNullOrEmpty(tl.otherCommand))
                {
                    otherCommandArray = tl.otherCommand.Split(',');
                }

                bool isOnlyShow = false;
                bool isBoardCastTop = false;
                bool hideObject = false;
                bool callShow = false;
                int sameTimeTalkLineIndex = 0;
                if (otherCommandArray != null)
                {
                    switch (otherCommandArray[0])
                    {
                        case "boardcast":
                            isOnlyShow = true;
                            isBoardCastOnce = true;
                            break;
                        case "boardcastTop":
                            isOnlyShow = true; //直接顯示的意思
                            isBoardCastTop = true;
                            isBoardCastOnce = true;
                            break;
                        case "boardcastOnce":
                            isOnlyShow = true;
                            isBoardCastOnce = true;
                            break;
                        case "clearBoardcast":
                            MyGame.m.uiBattleMessage.ClearBattleTalker();
                            break;
                        case "sameTimeTalk":
                            sameTimeTalk = true;
                            sameTimeTalkLineIndex = int.Parse(otherCommandArray[1]);
                            currentLineIndex += sameTimeTalkLineIndex;
                            tempSameTimeTalkLine = sameTimeTalkLineIndex;
                            break;
                        case "sameTimeTalking":
                            sameTimeTalking = true;
                            break;
                        case "hideObject":
                            hideObject = true;
                            break;
                        case "clear":
                            isClearTypeCharIgnoreSound = true;
                            MyGame.m.uiBattleMessage.isClearTypeCharIgnoreSound = isClearTypeCharIgnoreSound;
                            break;
                        case "clearChapter":
                            MyGame.m.uiBattleMessage.ClearAllTalker();
                            break;
                        case "callShow":
                            callShow = true;
                            break;
                    }
                }
                // A broadcast left from an earlier line is cleared as soon as a line without a
                // broadcast command arrives.
                if (isBoardCastOnce && isOnlyShow == false)
                {
                    MyGame.m.uiBattleMessage.ClearBattleTalker();
                    isBoardCastOnce = false;
                }
                if (sameTimeTalking)
                {
                    if (MyGame.m.uiBattleMessage.CheckAllTalkinDone(Talker.NpcTalker) == false)
                    {
                        // With tempSameTimeTalkLine 2 this loop skips the typewriter on slots 0
                        // through 3.
                        for (int i = 0; i <= (tempSameTimeTalkLine + 1); i++)
                        {
                            MyGame.m.uiBattleMessage.StoryTalksSkipTypewriter(i);
                        }
                    }
                }
                else if (sameTimeTalk)
                {
                    MyGame.m.uiBattleMessage.ClearOthersStoryTalks(sameTimeTalkLineIndex + 1);
                }
                else
                {
                    // An ordinary line forgets the last group size and clears every other talk
                    // slot.
                    tempSameTimeTalkLine = 0;
                    MyGame.m.uiBattleMessage.ClearOthersStoryTalks(0);


                }

                // Hidden or cleared lines, and lines while a broadcast is pending, are also shown
                // at the out-of-the-way anchor with the main text hidden.
                if (isClearTypeCharIgnoreSound || isBoardCastOnce)
                {
                    FarAwayNpcUI(tl, content);
                }

                // Command-only lines show no text, but they still hide or show the speaking
                // object.
                if (onlyCommand)
                {
                    //只隱藏
                    if (hideObject)
                    {

                        if (characterIndex == -1)
                        {
                            StoryObject friendStoryObject = MyGame.m.storyEventManager.GetCurrentFriend();
                            friendStoryObject.Dead();
                            friendStoryObject.CancelVisable();


                        }
                        else
                        {

                            storyObjects[characterIndex].Dead();
                            storyObjects[characterIndex].CancelVisable();

                        }
                    }

                    if (callShow)
                    {

                        storyObjects[characterIndex].TriggerVisable();
                    }
                }
                else
                {
                    // Broadcast lines go to the battle message with the speaker's CG. The top
                    // variant in story movie mode also drops the text background, centers the text
                    // and uses font size 48.
                    if (isOnlyShow)
                    {
                        if (isBoardCastTop)
                        {
                            MyGame.m.uiBattleMessage.BattleTalkSetTop();
                        }
                        MyGame.m.uiBattleMessage.SetTextBattle(content);
                        MyGame.m.uiBattleMessage.ShowNpcCG(tl);
                        if (isBoardCastTop)
                        {
                            if (MyGame.m.uiTransferBG.CheckMovieMode() && MyGame.m.isStoryMode)
                            {
                                //關閉背景
                                MyGame.m.uiBattleMessage.battleTalker.talkerBG.gameObject.SetActive(false);
                                MyGame.m.uiBattleMessage.battleTalker.SetAlignmentCenter();
                                switch (MyGame.m.language)
                                {
                                    case Language.EN:
                                        MyGame.m.uiBattleMessage.battleTalker.SetFontSize(48);
                                        break;
                                    default:
                                        MyGame.m.uiBattleMessage.battleTalker.SetFontSize(48);
                                        break;
                                }
                            }

                        }
                    }
                    else
                    {
                        if (characterIndex < storyObjects.Length && characterIndex >= 0)
                        {
                            if (sameTimeTalking == false)
                            {
                                if (sameTimeTalk == false)
                                {
                                    // Slot 0 holds a normal line. A sameTimeTalk group's first
                                    // line uses slot 1 with its last flag set, and sameTimeTalking
                                    // lines add no new text.
                                    MyGame.m.uiBattleMessage.SetTextStory(tl, content, eventChacterName, storyObjects[characterIndex].transform, 0, false, false);
                                }
                                else
                                {
                                    MyGame.m.uiBattleMessage.SetTextStory(tl, content, eventChacterName, storyObjects[characterIndex].transform, 1, false, true);
                                }
                            }


                            //隱藏自己
                            if (hideObject)
                            {

                                if (characterIndex == -1)
                                {
                                    StoryObject friendStoryObject = MyGame.m.storyEventManager.GetCurrentFriend();
                                    friendStoryObject.Dead();
                                    friendStoryObject.CancelVisable();

                                }
                                else
                                {
                                    storyObjects[characterIndex].Dead();
                                    storyObjects[characterIndex].CancelVisable();

                                }


                            }
                            else if (hasFoundOnStepByStep)
                            {
                                storyObjects[characterIndex].TriggerVisable();
                            }

                            //寫入與集合對話列表，開始跑
                            if (sameTimeTalk)
                            {
                                // Shows the next sameTimeTalkLineIndex lines beside this one in
                                // slots 2 upward. Those lines must exist in the script and have
                                // valid characterIndex values.
                                for(int i = 1;i< 1 + sameTimeTalkLineIndex; i++)
                                {
                                    TalkLine btlt = storyDatas[phase].talkLines[index + i];
                                    string btName = btlt.characterName;
                                    if (string.IsNullOrEmpty(storyObjects[btlt.characterIndex].chacterName) == false)
                                    {
                                        eventChacterName = storyObjects[btlt.characterIndex].chacterName;
                                    }
                                    MyGame.m.uiBattleMessage.SetTextStory(btlt, btlt.content, btName, storyObjects[btlt.characterIndex].transform, i + 1, true, false);
                                    if (hasFoundOnStepByStep)
                                    {
                                        storyObjects[btlt.characterIndex].TriggerVisable();
                                    }
                                }
                            }
                        }
                        else if (characterIndex == -1)
                        {
                            //造出玩家NPC
                            MyGame.m.uiBattleMessage.SetTextStory(tl, content, eventChacterName,
                                MyGame.m.storyEventManager.CreateFriendAndCheck(friendStoryObjectReference), 0
                            );

                        }
                        else if (characterIndex == 99)
                        {
                            MyGame.m.uiBattleMessage.SetTextChapter(content, 0);
                        }
                        else
                        {
                            MyGame.m.uiBattleMessage.SetTextStory(tl, content, eventChacterName, MyGame.m.stand.transform, 0, false, false);
                        }
                    }
                }

                //額外指令,執行視角動作在這裡
                if (otherCommandArray != null)
                {
                    // "focus" with an index argument targets the player for -1 or a zone spawn
                    // point otherwise. A third argument of any value sets the viewport flag, and
                    // with no index the camera follows the current speaker.
                    if (otherCommandArray[0] == "focus")
                    {
                        bool isJustViewport = false;

                        if (otherCommandArray.Length >= 3) isJustViewport = true;
                        Transform focusTransform = null;

                        if (otherCommandArray.Length >= 2)
                        {
                            int targetFocuseIndex = int.Parse(otherCommandArray[1]);
                            if (targetFocuseIndex == -1)
                            {//玩家
                                focusTransform = MyGame.m.stand.transform;
                            }
                            else
                            {
                                focusTransform = MyGame.m.mapZone.eventBornPosArray[targetFocuseIndex];
                            }
                        }
                        else if (tl.characterIndex == -1)
                        {
                            focusTransform = MyGame.m.storyEventManager.CreateFriendAndCheck(friendStoryObjectReference);
                        }
                        else if (tl.characterIndex >= 0 && tl.characterIndex < storyObjects.Length)
                        {
                            focusTransform = storyObjects[tl.characterIndex].transform;
                        }
                        else
                        {
                            focusTransform = MyGame.m.stand.transform;
                        }

                        MyGame.m.cameraFollow.SetFollow(focusTransform,isJustViewport,false,0);
                    }
                    else if (otherCommandArray[0] == "focusPlus")
                    {
                        // focusPlus arguments are: [1] the target, [2] a number passed to
                        // SetFollow, and [3] "true" for the entire-viewport flag. Target -3 also
                        // reads two character indices from [4] and [5].
                        bool isEntireViewport = otherCommandArray[3] == "true" ? true : false;
                        Transform focusTransform = null;
                        int targetFocuseIndex = int.Parse(otherCommandArray[1]);
                        switch (targetFocuseIndex)
                        {
                            case -1://玩家
                                focusTransform = MyGame.m.stand.transform;
                                break;
                            case -2://當前人物
                                if (tl.characterIndex == -1)
                                {
                                    focusTransform = MyGame.m.storyEventManager.CreateFriendAndCheck(friendStoryObjectReference);
                                }
                                else if (tl.characterIndex >= 0 && tl.characterIndex < storyObjects.Length)
                                {
                                    focusTransform = storyObjects[tl.characterIndex].transform;
                                }
                                else
                                {
                                    focusTransform = MyGame.m.stand.transform;
                                }
                                break;
                            case -3:
                                Transform fromTransformObject = null;
                                int fromCharacterIndex = int.Parse(otherCommandArray[4]);
                                int targetCharacterIndex = int.Parse(otherCommandArray[5]);

                                if (fromCharacterIndex == -1)
                                {
                                    fromTransformObject = MyGame.m.storyEventManager.CreateFriendAndCheck(friendStoryObjectReference);
                                }
                                else
                                {
                                    fromTransformObject = storyObjects[fromCharacterIndex].transform;
                                }
                                Transform toTransformObject = null;
                                if (targetCharacterIndex == -1)
                                {
                                    toTransformObject = MyGame.m.storyEventManager.CreateFriendAndCheck(friendStoryObjectReference);
                                }
                                else
                                {
                                    toTransformObject = storyObjects[targetCharacterIndex].transform;
                                }

                                //以此兩物件的中問點
                                float dis = Vector2.Distance(fromTransformObject.position, toTransformObject.position);
                                Vector2 dir = (toTransformObject.position - fromTransformObject.position).normalized;

                                MyGame.m.virtualTransform.transform.position = (Vector2)fromTransformObject.position + dir * dis * 0.5f;
                                focusTransform = MyGame.m.virtualTransform.transform;
                                break;
                            default:
                                focusTransform = MyGame.m.mapZone.eventBornPosArray[targetFocuseIndex];
                                break;
                        }
                        // Only the third SetFollow argument changes, tracking whether the camera
                        // is in 3D view.
                        if(MyGame.m.cameraFollow.is3DViwe)
                        {
                            MyGame.m.cameraFollow.SetFollow(focusTransform, isEntireViewport,true,float.Parse(otherCommandArray[2]));
                        }else{
                            MyGame.m.cameraFollow.SetFollow(focusTransform, isEntireViewport, false, float.Parse(otherCommandArray[2]));
                        }

                    }

                }

                // The speaker turns toward the player when its isAutoFaceTo is set. For -1 that is
                // the current friend, and indices at or above the object count are skipped.
                if (tl.characterIndex < storyObjects.Length)
                {
                    if (tl.characterIndex == -1)
                    {
                        var fso = MyGame.m.storyEventManager.GetCurrentFriend();
                        if (fso && fso.isAutoFaceTo)
                        {
                            fso.FlipToPlayer(true, true);
                        }
                    }
                    else if (storyObjects[tl.characterIndex].isAutoFaceTo)
                    {
                        storyObjects[tl.characterIndex].FlipToPlayer(true, true);
                    }
                }
                
                break;
            case Talker.ChapterTalker:
                // Command-only chapter lines honour only "clear". Other chapter lines send their
                // text with characterIndex as the second argument.
                if (onlyCommand)
                {
                    if (!string.IsNullOrEmpty(tl.otherCommand))
                    {
                        otherCommandArray = tl.otherCommand.Split(',');
                        if (otherCommandArray.Length > 0)
                        {
                            if (otherCommandArray[0] == "clear")
                            {
                                MyGame.m.uiBattleMessage.ClearAllTalker();
                            }
                        }

                    }
                }
                else
                {
                    MyGame.m.uiBattleMessage.SetTextChapter(content, characterIndex);
                }
                break;

        }
    }

    /// <summary>
    /// Shows the line with no speaker name at the zone's clear anchor, or at the outside anchor
    /// when no zone is loaded, then hides the main text.
    /// </summary>
    void FarAwayNpcUI(TalkLine talkLine, string content)
    {
        if (MyGame.m.mapZone != null)
            MyGame.m.uiBattleMessage.SetTextStory(talkLine, content,null, MyGame.m.mapZone.clearTransform, 0, false, true);
        else
            MyGame.m.uiBattleMessage.SetTextStory(talkLine, content,null, MyGame.m.outsideTransform, 0, false, true);

        MyGame.m.uiBattleMessage.SetTextMainHide(true);
    }

    /// <summary>
    /// Blocks input through isActionPerformancing during the wait: one end of frame for 0,
    /// otherwise the given seconds. It then calls TriggerTalkerEvent again, which advances only if
    /// the UI checks pass.
    /// </summary>
    IEnumerator IPerformance(float time, TalkLine talkLine)
    {
        isActionPerformancing = true;
        MyGame.m.uiBattleMessage.ShowNpcCG(talkLine);

        if (time == 0)
            yield return new WaitForEndOfFrame();
        else
            yield return new WaitForSeconds(time);

        isActionPerformancing = false;
        TriggerTalkerEvent(currentTalker);
    }

    /// <summary>
    /// Same as IPerformance but with no wait and no input block.
    /// </summary>
    void IPerformanceSkip(TalkLine talkLine)
    {
        MyGame.m.uiBattleMessage.ShowNpcCG(talkLine);
        TriggerTalkerEvent(currentTalker);
    }

    /// <summary>
    /// Builds one StoryData from a tab-separated script. In a language other than CH, each kept
    /// row's content is replaced by the translated line with the same file row index, so the
    /// translation must keep one entry per source row, counting the header and rejected rows too.
    /// </summary>
    private StoryData LoadFile(TextAsset textAsset)
    {
        StringReader reader = new StringReader(textAsset.text);

        List<TalkLine> dataArray = new List<TalkLine>();
        string[] languageTalkArray = null;
        int lineIndex = 0;

        // Chinese text comes straight from the script. Other languages look up a translation
        // package chosen by the loading zone name, then fall back to the record and common
        // packages.
        if (MyGame.m.language != Language.CH)
        {
            switch (MyGame.m.nowLoaddingZoneName)
            {
                case "Zone00":
                case "Zone00standard":
                    languageTalkArray = MyGame.m.resDataBase.GetLanguageAssetDataPackage("langStoryCh00", textAsset.name);
                    break;

                case "Zone01":
                case "Zone01standard":
                    languageTalkArray = MyGame.m.resDataBase.GetLanguageAssetDataPackage("langStoryCh01", textAsset.name);
                    break;

                case "Zone02":
                case "Zone02standard":
                    languageTalkArray = MyGame.m.resDataBase.GetLanguageAssetDataPackage("langStoryCh02", textAsset.name);
                    break;

                case "Zone03":
                case "Zone03standard":
                    languageTalkArray = MyGame.m.resDataBase.GetLanguageAssetDataPackage("langStoryCh03", textAsset.name);
                    break;

                case "Zone04":
                case "Zone04Astandard":
                case "Zone04Bstandard":
                case "Zone04Cstandard":
                case "Zone04Dstandard":
                    languageTalkArray = MyGame.m.resDataBase.GetLanguageAssetDataPackage("langStoryCh04", textAsset.name);
                    break;

                case "Zone05":
                case "Zone05standard":
                    languageTalkArray = MyGame.m.resDataBase.GetLanguageAssetDataPackage("langStoryCh05", textAsset.name);
                    break;

                case "Zone06":
                    languageTalkArray = MyGame.m.resDataBase.GetLanguageAssetDataPackage("langStoryCh06", textAsset.name);
                    break;

                case "Zone97":
                case "Zone97standard":
                    languageTalkArray = MyGame.m.resDataBase.GetLanguageAssetDataPackage("langStoryCh97", textAsset.name);
                    break;

                case "Zone98":
                    languageTalkArray = MyGame.m.resDataBase.GetLanguageAssetDataPackage("langStoryCh98", textAsset.name);
                    break;

                case "Zone99":
                    languageTalkArray = MyGame.m.resDataBase.GetLanguageAssetDataPackage("langStoryCh99", textAsset.name);
                    break;

                case "Zone201":
                case "Zone202":
                case "Zone203":
                case "Zone204":
                    languageTalkArray = MyGame.m.resDataBase.GetLanguageAssetDataPackage("langStoryCh201", textAsset.name);
                    break;
            }


            string[] tagArray = { "langStoryRecord", "langStoryCommon" };

            foreach (string m in tagArray)
            {
                // A fallback is tried only while no non-empty translation has been found yet.
                if (languageTalkArray != null && languageTalkArray.Length != 0) break;
                languageTalkArray = MyGame.m.resDataBase.GetLanguageAssetDataPackage(m, textAsset.name);
            }

        }

        bool isV4 = true;
        bool isFirstRow = true;

        while (true)
        {
            string s = reader.ReadLine();
            if (s == null) break;

            string[] tempArray = s.Split('\t');

            if (isFirstRow)
            {
                isFirstRow = false;
                // A first row whose first column equals this marker switches to the alternate
                // column layout. The row is skipped before lineIndex advances, so translation
                // index 0 then matches the row after it.
                if (tempArray[0] == "DinayaCreSpiritVincent")
                {
                    isV4 = false;
                    continue;
                }

            }


            // Rows with fewer than 4 columns are logged as malformed but still advance lineIndex
            // at the loop end.
            if (tempArray.Length >= 4)
            {

                // A row with a blank first column is skipped through continue after advancing
                // lineIndex, so later translated lines stay matched to their source rows.
                if (string.IsNullOrEmpty(tempArray[0]) || string.IsNullOrWhiteSpace(tempArray[0]))
                {
                    Debug.LogError(string.Format("{0}: {1}行 規格不符合", textAsset.name, lineIndex));

                    lineIndex++;
                    continue;
                }

                int forIndex = 0;
                string s_Chara = null;
                string s_Order = null;
                string s_Content = null;
                string s_OtherCommand = null;
                List<string[]> s_EventArgsArray = null;
                // In the default layout the columns are order, index, character name, content and
                // an optional command. The alternate layout has event options split by ';' then
                // ',', index, name, command ("none" becomes null), content and an optional order
                // that defaults to "none".
                if (isV4)
                {
                    forIndex = int.Parse(tempArray[1]);
                    s_Chara = tempArray[2];
                    s_Order = tempArray[0];
                    s_Content = tempArray[3];
                    s_OtherCommand = null;
                    if (tempArray.Length > 4)
                    {
                        s_OtherCommand = tempArray[4];
                    }
                }
                else
                {
                    forIndex = int.Parse(tempArray[1]);
                    s_Chara = tempArray[2];
                    s_OtherCommand = tempArray[3] == "none" ? null : tempArray[3];
                    s_Content = tempArray[4];
                    s_EventArgsArray = new List<string[]>();
                    string[] eventOptionArray = tempArray[0].Split(';');
                    foreach (string m in eventOptionArray)
                    {
                        string[] argsArray = m.Split(',');
                        if (argsArray.Length == 0) continue;
                        s_EventArgsArray.Add(argsArray);
                    }

                    if (tempArray.Length > 5) //有事件索引
                    {
                        s_Order = tempArray[5];
                    }
                    else
                    {
                        s_Order = "none";
                    }
                }

                if (languageTalkArray != null)
                {
                    // A translation shorter than the script keeps the source text for the rows
                    // beyond it and logs each one.
                    if (lineIndex >= languageTalkArray.Length)
                    {
                        Debug.LogError(string.Format("行數出問題囉 {0}:{1}:{2}", lineIndex, s_Content, textAsset.name));
                    }
                    else
                    {
                        s_Content = languageTalkArray[lineIndex];
                    }
                }
                else if (MyGame.m.language != Language.CH)
                {
                    Debug.LogError("找不到對應的tag " + textAsset.name + " 因此強制用繁體中文取代");
                }

                // "[n]" in the text becomes a newline before keyword conversion.
                s_Content = s_Content.Replace("[n]", "\n");
                s_Content = GameKeyWord.KeyTagCoverted(s_Content,true);

                if (s_Chara == "Questioner"){
                    // Choices are split by '^', each into a key and a ';'-separated value list, so
                    // "A==x;y^B==z" gives A→[x,y] and B→[z]. A repeated key makes Dictionary.Add
                    // throw, and the command column is dropped for these lines.
                    string[] qchoiceArray = s_Content.Split('^');
                    Dictionary<string,string[]> questiondata = new Dictionary<string,string[]>();
                    foreach(string m in qchoiceArray){
                       string[] tempString = m.Split(separatingStrings,StringSplitOptions.RemoveEmptyEntries);
                        string[] valueString = tempString[1].Split(';');
                        questiondata.Add(tempString[0], valueString);
                    }
                    
                    dataArray.Add(new TalkLine(forIndex, s_Order, s_Chara, s_Content, questiondata, null, s_EventArgsArray));
                }else{
                    dataArray.Add(new TalkLine(forIndex, s_Order, s_Chara, s_Content, null, s_OtherCommand, s_EventArgsArray));
                }
            }
            else
            {
                Debug.LogError(string.Format("{0}: {1}行 規格不符合", textAsset.name, lineIndex));
            }

            lineIndex++;
        }

        return new StoryData(dataArray.ToArray());
    }

    /// <summary>
    /// Checks every phase's script, using the current file names rather than the parsed data.
    /// </summary>
    public bool IsMatchTextAssetRes(string storyTagName)
    {
        
        foreach (var m in textAssetRes)
        {
            if (m.name == storyTagName)
            {
                return true;
            }
        }

        return false;
    }

    /// <summary>
    /// Matches by reference and returns -1 when the object is not a child found by Init.
    /// </summary>
    public int GetStroyObjectIndex(StoryObject storyObject)
    {
        for (int i = 0; i < storyObjects.Length; i++)
        {
            if (storyObjects[i] == storyObject)
            {
                return i;
            }
        }

        return -1;
    }

    /// <summary>
    /// Indexes the array directly, so an index outside storyObjects throws.
    /// </summary>
    public StoryObject GetStroyObjectByIndex(int index)
    {
        return storyObjects[index];
    }

    public int GetPhase()
    {
        return phase;
    }
}
