/*
 * Saves the game state to numbered slot files and loads it back. SaveJson gathers live state from
 * the game systems into a JsonObject and writes it. LoadJson, or NewJson for a new game, sets the
 * object that the Load methods read, sets isCanLoad, and enters the saved zone. The
 * LoadTriggerCounters, LoadEquip, LoadPlayerState, LoadCreatedNpc, LoadZoneNpc and
 * LoadZoneSceneTrigger methods each apply part of that object and do nothing once
 * LoadSuccessAndEnd clears isCanLoad. JsonObject holds the serialized fields, and Reload must
 * follow a read to restore asset links.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class JsonManager : MonoBehaviour
{
    /// <summary>
    /// A slot file is named with this prefix plus the slot index plus .json: slot 0 is
    /// counterTest0.json and slot 4 is counterTest4.json. Every loader and OnSave builds the path
    /// the same way.
    /// </summary>
    public const string savefileName = "counterTest";
    /// <summary>
    /// Holds the data the Load methods read. LoadJson, NewJson and SaveJson set it, and it stays
    /// null when LoadJson finds no file.
    /// </summary>
    private JsonObject loaddingInJsonObject;
    /// <summary>
    /// Gates the Load methods. NewJson and LoadJson set it to true and LoadSuccessAndEnd sets it to
    /// false, so saved state is applied only until the load is ended.
    /// </summary>
    private bool isCanLoad = false;

    /// <summary>
    /// Reads zoneName and zonePhase with no null or isCanLoad check, so LoadJson or NewJson must
    /// have set the object first. It also clears hasFastLevelModeEquip before entering the zone.
    /// </summary>
    public void LoadMapZone(bool isFirstEnter = false)
    {
        Debug.Log("currentJsonObject.zonePhase:" + loaddingInJsonObject.zonePhase);
        MyGame.m.hasFastLevelModeEquip = false;
        MyGame.m.gamePhaseManeger.EnterZoneMapChapter(loaddingInJsonObject.zoneName, isFirstEnter, loaddingInJsonObject.zonePhase);
    }

    public void LoadTriggerCounters()
    {
        if (loaddingInJsonObject == null)
        {
            Debug.LogError("因為 loaddingInJsonObject 所以不讀取TriggerCounters");
            return;
        }
        if (!isCanLoad)
        {
            Debug.LogError("因為 isCanLoad 所以不讀取TriggerCounters");
            return;
        }
        Debug.Log(string.Format("Jalvirio-------------{0}", loaddingInJsonObject.eventTriggerCounters.Count));
        // The saved counters go to the story event manager before the last-trigger fields and the
        // compass are restored from them.
        MyGame.m.storyEventManager.SetEventTriggerCounters(loaddingInJsonObject.eventTriggerCounters);
        Debug.Log(string.Format("Jalvirio-------------{0}", loaddingInJsonObject.eventTriggerCounters.Count));
        MyGame.m.storyEventManager.DebugCheckEventState();

        MyGame.m.storyEventManager.lastTriggerEventTagName = loaddingInJsonObject.lastTriggerEventTagName;
        MyGame.m.storyEventManager.triggerBattleStoryObjectIndex = loaddingInJsonObject.lastTriggerStoryObjectIndex;
        //觸發ui
        EventAssetData currentEventAssetData = MyGame.m.resDataBase.GetEventAssetData(loaddingInJsonObject.currentTaskEventTag);
        // The compass is cleared and rebuilt only when an asset exists for the saved task tag.
        // Otherwise it keeps its contents, while the message calls below load either way.
        if (currentEventAssetData != null)
        {
            MyGame.m.uiMapCompass.Clear();
            string name = MyGame.m.resDataBase.GetLanguageAssetData("langTask", currentEventAssetData.taskDisplayTagName, false);
            MyGame.m.uiMapCompass.AddElementNoStoryEvent(name);
            MyGame.m.uiMapCompass.Init(currentEventAssetData.tagEventName);
        }
        MyGame.m.uiMessageCall.Load(loaddingInJsonObject.messageCallEventAssetTagNames);

    }
    /// <summary>
    /// Returns 0 when nothing is loaded. It ignores isCanLoad, so it still reports the saved value
    /// after LoadSuccessAndEnd.
    /// </summary>
    public int IsForceEnterDrama()
    {
        if (loaddingInJsonObject == null)
        {
            return 0;
        }
        return loaddingInJsonObject.isForceEnterDrama;
    }
    public void LoadEquip()
    {
        if (loaddingInJsonObject == null)
        {
            return;
        }
        if (!isCanLoad)
        {
            return;
        }
        MyGame.m.myEquipBag.Load(loaddingInJsonObject);
    }
    public void LoadPlayerState()
    {
        if (loaddingInJsonObject == null)
        {
            return;
        }
        if (!isCanLoad)
        {
            return;
        }
        MyGame.m.playerAccount.Load(loaddingInJsonObject);
        // The stand is moved to its saved position before the camera is told to follow its
        // transform.
        MyGame.m.stand.Teleplot(loaddingInJsonObject.standPos,false);
        MyGame.m.cameraFollow.SetFollow(MyGame.m.stand.transform, true, false, 0f);
        MyGame.m.uiSceneTitle.Set(loaddingInJsonObject.zoneCurrentTitle,null,MyGame.m.mapZone.isUseLangUI);
        MyGame.m.uiTimerCountDown.SetCount(loaddingInJsonObject.timerCount);
        MyGame.modeType = loaddingInJsonObject.modeType;
        MyGame.m.currentLevelIndex = loaddingInJsonObject.lastLevelID;
        MyGame.m.toolLoadMusicLevel.currentExecuteResult = loaddingInJsonObject.lastExecuteResult;
        MyGame.m.toolLoadMusicLevel.isNightEffect = loaddingInJsonObject.isNightEffect;
        Debug.Log("是夜晚嗎?"+ MyGame.m.toolLoadMusicLevel.isNightEffect.ToString());
        // The night effect is driven by the flag just stored on toolLoadMusicLevel, so the flag
        // and the effect start out matching.
        ShakeManager.m.NightEffect(MyGame.m.toolLoadMusicLevel.isNightEffect, false);
        MyGame.m.cameraFollow.Switch3DView(loaddingInJsonObject.isView3D);
        MyGame.m.gameDramaPlayTimeCount = loaddingInJsonObject.gameDramaPlayTimeCount;
    }
    public void LoadCreatedNpc()
    {
        if (loaddingInJsonObject == null)
        {
            return;
        }
        if (!isCanLoad)
        {
            return;
        }
        Debug.Log(string.Format("數量 {0}", loaddingInJsonObject.storyEventDerivativeObjects.Count));
        foreach (StoryEventDerivativeObject item in loaddingInJsonObject.storyEventDerivativeObjects)
        {
            // Only derivative objects saved for the same zone as the save are recreated; entries
            // tagged with other zones are skipped.
            if (item.zoneTag == loaddingInJsonObject.zoneName)
            {
                Debug.Log("尋找 " + item.eventCounterTagName);
                EventTriggerCounter currentEventTriggerCounter = MyGame.m.storyEventManager.GetEventTriggerCounter(item.eventCounterTagName);
                Debug.Log("創造 " + currentEventTriggerCounter.asset.tagEventName);

                // Each event is created at its saved position, initialised, moved to its saved
                // phase and then given its saved story objects, in that order.
                StoryEvent temp = MyGame.m.storyEventManager.CreateStoryEvent(currentEventTriggerCounter, item.pos);
                temp.Init();
                temp.JumpPhase(item.phase);
                temp.RefreshStoryObjects(item.storyObjectJsonObjects);
            }
        }
    }

    public void LoadZoneNpc()
    {
        if (loaddingInJsonObject == null)
        {
            return;
        }
        if (!isCanLoad)
        {
            return;
        }
        Debug.Log("-------EventStory LOAD---------");
        MyGame.m.mapZone.LoadNPC(loaddingInJsonObject);
    }

    public void LoadZoneSceneTrigger()
    {
        if (loaddingInJsonObject == null)
        {
            return;
        }
        if (!isCanLoad)
        {
            return;
        }

        Debug.Log("-------EventStory LOAD---------");
        MyGame.m.mapZone.LoadSceneTrigger(loaddingInJsonObject);
    }

    public void LoadSuccessAndEnd()
    {
        Debug.Log(string.Format("讀取過囉 將isCanLoad:{0} -> 變成FALSE",isCanLoad));
        // After this, each Load method that checks isCanLoad returns at once until NewJson or
        // LoadJson runs again.
        isCanLoad = false;
    }
    /// <summary>
    /// isCustomSelectLevel 會讀取指定的關
    /// </summary>
    /// <param name="isCustomSelectLevel"></param>
    /// <param name="zoneTag"></param>
    public void NewJson(bool isCustomSelectLevel = false,string zoneTag = "Zone103")
    {
        // Copies the manager's current counters into a separate list, so the new data does not
        // share the list object with the story event manager.
        List<EventTriggerCounter> renewEventTriggerCounters = new List<EventTriggerCounter>();
        EventTriggerCounter[] eventTriggerCounters = new EventTriggerCounter[MyGame.m.storyEventManager.GetEventTriggerCounters().Count];
        MyGame.m.storyEventManager.GetEventTriggerCounters().CopyTo(eventTriggerCounters);
        renewEventTriggerCounters.AddRange(eventTriggerCounters);
        List<StoryEventJsonObject> jsonObject = new List<StoryEventJsonObject>();
        List<StoryEventDerivativeObject> derivativeObject = new List<StoryEventDerivativeObject>();
        List<SceneEventTriggerJsonObject> sceneEventTriggerJsonObjects = new List<SceneEventTriggerJsonObject>();
        List<PlayerLevelState> playerLevelStates = new List<PlayerLevelState>();
        List<MapSectionJsonObject> mapSectionJsonObjects = new List<MapSectionJsonObject>();
        List<EquipmentItem> equipCurrentList = new List<EquipmentItem>();
        List<EquipmentItem> newGameEquipeItem = new List<EquipmentItem>();

        // A new game starts with one bag entry of equipEmpty01 owned twice, plus four equipped
        // slots that each hold that asset.
        EquipmentItem preFusionElement = new EquipmentItem(MyGame.m.resDataBase.GetEquipmentAssetData(MyHash.equipEmpty01));
        preFusionElement.numberOwned = 2;
        newGameEquipeItem.Add(preFusionElement);

        List<string> eventAssetTagNames = new List<string>();
        for (int i = 0; i < 4; i++)
        {
            equipCurrentList.Add(new EquipmentItem(MyGame.m.resDataBase.GetEquipmentAssetData(MyHash.equipEmpty01)));
        }
        // The zone is picked in steps: the default, then the experience version's zone, then
        // zoneTag when isCustomSelectLevel is true, and in isEvtadexMode without a custom level,
        // the JumpLevel.txt file.
        string zoneName = "Zone99";
        if (MyGame.isExperienceVersion)
        {
            zoneName = "Zone97standard";
        }

        int zonePhase = 0;

        if (isCustomSelectLevel)
        {
            zoneName = zoneTag;
        }
        try
        {

            if (MyGame.m.isEvtadexMode && ! isCustomSelectLevel)
            {

                string target = CommonOperateFile.LoadContent(CommonOperateFile.AllPlatformdParsePath("JumpLevel.txt", true, "DebugCheat"));
                Debug.Log("code:" + target);
                // The file is read as "zone,phase". For example, "Zone10,3" gives zoneName Zone10
                // and zonePhase 3, while text without exactly one comma leaves both unchanged.
                string[] tempStringArray = target.Split(',');
                if (!string.IsNullOrEmpty(target) && !string.IsNullOrWhiteSpace(target))
                    if (tempStringArray != null && tempStringArray.Length == 2)
                    {
                        zoneName = tempStringArray[0];
                        zonePhase = int.Parse(tempStringArray[1]);
                    }
            }
        }
        catch
        {
            // Exceptions in the block above are logged and dropped. With "Zone10,x", zoneName is
            // already set when int.Parse throws, so the zone changes but the phase stays 0.
            Debug.Log("QQ");
        }
        Vector2 standPos = new Vector2();
        isCanLoad = true;
        // The stand position, timer, drama flag, last trigger index and null tags start at zero or
        // empty, and the mode is the current static mode.
        loaddingInJsonObject = new JsonObject(renewEventTriggerCounters, jsonObject, derivativeObject,sceneEventTriggerJsonObjects, playerLevelStates,equipCurrentList, newGameEquipeItem, eventAssetTagNames, zoneName, zonePhase, standPos, 0f,MyGame.modeType,0,null,0,null, mapSectionJsonObjects);
        // Reset runs after the constructor and sets the progress fields not passed in:
        // preLoseLevelIndex to -1 and the rest to zero, false, empty or null.
        loaddingInJsonObject.Reset();
    }

    /// <summary>
    /// fieldIndex != 0 為額外位置存取檔
    /// </summary>
    /// <param name="fieldIndex"></param>
    public void LoadJson(int fieldIndex = 0)
    {
        // Music and title art stop and the game is marked in play before the file is read.
        MyGame.m.musicScenePlayer.Stop();
        MyGame.m.TittleArtCancel();
        MyGame.isInGame = true;
        loaddingInJsonObject = null;
        // isCanLoad is set even if no file is found; the Load methods then stop on the null
        // object.
        isCanLoad = true;
        string s = CommonOperateFile.AllPlatformdLoadContent(CommonOperateFile.AllPlatformdParsePath(string.Format("{0}{1}.json", savefileName,fieldIndex), false));
        if (!string.IsNullOrEmpty(s))
        {
            loaddingInJsonObject = JsonUtility.FromJson<JsonObject>(s);
            //由於對其參考到的源值都會變成NULL 所以需要重新Load
            loaddingInJsonObject.Reload();
            string tempString = "";
            foreach (EventTriggerCounter item in loaddingInJsonObject.eventTriggerCounters)
            {

                tempString += string.Format("{0} : count : {1}/{2} hasDone:{3}", item.assetTagName, item.count, item.asset.needCount, item.hasDone) + "\n";
            }
            Debug.Log(tempString);

            // A save in Zone05 or Zone05standard at phase 0 enters as a first entry. Every other
            // save, including those zones at later phases, enters normally.
            if (loaddingInJsonObject.zoneName == "Zone05" || loaddingInJsonObject.zoneName == "Zone05standard")
            {
                if (loaddingInJsonObject.zonePhase == 0)
                {
                    LoadMapZone(true);
                    return;
                }
            }
            LoadMapZone();
        }
        else
        {
            // With no save file, the game starts in Zone99 and loaddingInJsonObject stays null.
            MyGame.m.gamePhaseManeger.EnterZoneMapChapter("Zone99");
        }
    }
    /// <summary>
    /// 存檔 fieldIndex != 0 為額外位置存取檔
    /// isCurrentInDrama 存檔時 isStartScrambleBattle被設定為TRUE就無法讀取記錄 = 設0 開始劇本 = -1
    /// </summary>
    public void SaveJson(int fieldIndex = 0, int isCurrentInDrama = 0)
    {
        // A BossRush run is never written.
        if (MyGame.modeType == ModeType.BossRush)
        {
            return;
        }

        // Only the default slot is redirected: in LimitEquip or Advanture mode, slot 0 becomes
        // slot 4, while an explicit slot is kept.
        if (fieldIndex == 0)
        {
            if (MyGame.modeType == ModeType.LimitEquip ||
                MyGame.modeType == ModeType.Advanture)
            {
                //進冒險或截裝備檔在其它
                fieldIndex = 4;
            }
        }
        MyGame.m.uiAutoSaveTip.Show();
        foreach (EquipmentItem item in MyGame.m.myEquipBag.equipElementInBag)
        {
            Debug.Log(string.Format("裝備名稱 {0} 數量 {1} 最高可擁有數量 {2}", item.assetData.tagName, item.numberOwned,item.totalNumberOwned));
        }
        // The arguments are positional and must follow the constructor's order. Several are lists
        // of the same type, so a swap would still compile.
        JsonObject myJson = new JsonObject(MyGame.m.storyEventManager.GetEventTriggerCounters(),
            MyGame.m.mapZone.GetStoryEventJsonObjects(),
            MyGame.m.mapZone.GetStoryEventDervivativeObject(),
            MyGame.m.mapZone.GetSceneEventTriggerJsonObjects(),
            MyGame.m.playerAccount.GetPlayerLevelStates(),
            MyGame.m.myEquipBag.currentEquipedItem,
            MyGame.m.myEquipBag.equipElementInBag,
            MyGame.m.uiMessageCall.GetEventAssetTagNames(),
            MyGame.m.mapZone.name,
            MyGame.m.mapZone.currentPhase,
            MyGame.m.stand.transform.position,
            MyGame.m.uiTimerCountDown.GetCount(),
            MyGame.modeType,
            isCurrentInDrama,
            MyGame.m.storyEventManager.lastTriggerEventTagName,
            MyGame.m.storyEventManager.triggerBattleStoryObjectIndex,
            MyGame.m.uiMapCompass.GetCurrentEventTag(),
            MyGame.m.uiMap.GetGetMapSectionJsonObjects()
            ) ;

        //存檔
        myJson.playerSumExp = MyGame.m.playerAccount.GetSumExp();
        myJson.playerLevel = MyGame.m.playerAccount.GetPlayerLevel();
        myJson.pageState = MyGame.m.uiRestartPage.pageState;
        myJson.preLoseLevelIndex = MyGame.m.playerAccount.preLoseLevelIndex;
        myJson.exitBattleTimes = MyGame.m.playerAccount.exitBattleTimes;
        myJson.zoneTeleplotPosIndex = MyGame.m.mapZone.saveTeleplotIndex;
        myJson.touchHeartCount = MyGame.m.playerAccount.touchHeartCount;
        myJson.zoneCurrentTitle = MyGame.m.uiSceneTitle.currentTitleName;
        myJson.deleteEnergy = MyGame.m.playerAccount.deleteEnergy;
        myJson.isBookFullOption = MyGame.m.playerAccount.isBookFullOption;
        myJson.isView3D = MyGame.m.cameraFollow.is3DViwe;
        myJson.isNightEffect = MyGame.m.toolLoadMusicLevel.isNightEffect;
        myJson.lastLevelID = MyGame.m.currentLevelIndex;
        myJson.lastExecuteResult = MyGame.m.toolLoadMusicLevel.currentExecuteResult;
        myJson.gameDramaPlayTimeCount = MyGame.m.gameDramaPlayTimeCount;
        // The saved object also becomes the load source, so Load methods called later, while
        // isCanLoad is true, read this state.
        loaddingInJsonObject = myJson;
        OnSave(myJson,fieldIndex);

        // The tip shown above hides after three seconds; the coroutine stops if this component is
        // destroyed or its GameObject is deactivated first.
        StartCoroutine(IDelayHideAutoSaveTip());
    }

    public void SaveJson_hidePrayLevel()
    {

    }

    /// <summary>
    /// Serializes the object with JsonUtility and overwrites the slot file, using the same name
    /// pattern as the loaders.
    /// </summary>
    private void OnSave(JsonObject jsonObject,int fieldIndex = 0)
    {
        
        string jsonObjectStr = JsonUtility.ToJson(jsonObject);
        Debug.Log(jsonObjectStr);
        string parsePath = CommonOperateFile.AllPlatformdParsePath(string.Format("{0}{1}.json", savefileName, fieldIndex), false);
        
        CommonOperateFile.AllPlatformdSaveContent(jsonObjectStr, parsePath);

    }
    private IEnumerator IDelayHideAutoSaveTip()
    {
        yield return new WaitForSeconds(3f);
        MyGame.m.uiAutoSaveTip.Hide();
    }
    /// <summary>
    /// fieldIndex != 0 為額外位置存取檔
    /// </summary>
    /// <returns></returns>
    public JsonObject LoadJsonObject(int fieldIndex = 0)
    {
        string s = CommonOperateFile.AllPlatformdLoadContent(CommonOperateFile.AllPlatformdParsePath(string.Format("{0}{1}.json", savefileName, fieldIndex), false));
        // Returns null both for an empty slot and for text JsonUtility cannot parse. Unlike
        // LoadJson, it does not call Reload, so asset links in the result are not restored.
        if (string.IsNullOrEmpty(s) || s == "")
        {
            return null;
        }
        
        try
        { 
            return JsonUtility.FromJson<JsonObject>(s);
        }
        catch
        {
            Debug.LogError("Auto save files is broken!!");
            return null;
        }
    }

    /// <summary>
    /// 任意額外存檔只要有資料回報真
    /// </summary>
    /// <returns></returns>
    public bool IsAnyExistExtraFirst()
    {
        // Checks slots 1 to 4 and skips slot 0. It returns true at the first slot with any text,
        // even text that would not parse.
        for (int i = 1; i < 5; i++)
        {
            string s = CommonOperateFile.AllPlatformdLoadContent(CommonOperateFile.AllPlatformdParsePath(string.Format("{0}{1}.json", savefileName, i), false));
            if (!string.IsNullOrEmpty(s) && s != "")
            {
                return true;
            }

        }
        return false;
    }

    public bool IsCanLoad()
    {

        return isCanLoad;
    }

    private void OnDestroy()
    {
        
    }
}

/// <summary>
/// Holds one save slot. JsonUtility writes and reads its public fields, and any read must be
/// followed by Reload.
/// </summary>
[Serializable]
public class JsonObject
{
    public List<EventTriggerCounter> eventTriggerCounters;
    public List<EquipmentItem> currentEquipedItem = new List<EquipmentItem>();
    public List<EquipmentItem> equipElementInBag = new List<EquipmentItem>();
    public List<StoryEventJsonObject> storyEventJsonObjects = new List<StoryEventJsonObject>();
    public List<StoryEventDerivativeObject> storyEventDerivativeObjects = new List<StoryEventDerivativeObject>();
    public List<SceneEventTriggerJsonObject> sceneEventTriggerJsonObjects = new List<SceneEventTriggerJsonObject>();
    public List<string> messageCallEventAssetTagNames = new List<string>();
    public List<MapSectionJsonObject> mapSectionJsonObjects = new List<MapSectionJsonObject>();

    public string zoneName;
    public int zonePhase;
    public Vector2 standPos;
    public float playerSumExp;
    public int playerLevel;
    public List<PlayerLevelState> playerLevelStates = new List<PlayerLevelState>();
    public int pageState;
    public int preLoseLevelIndex;
    public int exitBattleTimes;
    public float deleteEnergy;
    public bool isBookFullOption;
    public int touchHeartCount;
    public int zoneTeleplotPosIndex;
    public string zoneCurrentTitle;
    public bool isView3D;
    public bool isNightEffect;
    public int hidePrayLevel;
    public string saveTimeDateLog;
    public string saveTimeTimeLog;
    public float timerCount;
    public ModeType modeType;

    /// <summary>
    ///  ForceDrama:已經進入 = 1 請不要再進入 reset(0)
    /// </summary>
    public int isForceEnterDrama;
    ///<summary>
    ///  這最後一個觸發事件 的阿索TAG名稱
    ///</summary>
    public string lastTriggerEventTagName;
    /// <summary>
    /// 這是最後一個事件的個體 index,有時候會是其中幾個結果 如戰鬥
    /// </summary>
    public int lastTriggerStoryObjectIndex;

    public int lastLevelID;
    public int lastExecuteResult;
    public string currentTaskEventTag;
    public uint gameDramaPlayTimeCount;

    public string version;

    /// <summary>
    /// Sets the progress fields to new-game values; the lists, zone, position, timer and mode from
    /// the constructor are left as they are.
    /// </summary>
    public void Reset()
    {
        this.playerSumExp = 0f;
        this.playerLevel = 0;
        this.pageState = 0;
        this.preLoseLevelIndex = -1;
        this.exitBattleTimes = 0;
        this.deleteEnergy = 0f;
        this.isBookFullOption = false;
        this.touchHeartCount = 0;
        this.zoneTeleplotPosIndex = 0;
        this.zoneCurrentTitle = "";
        this.hidePrayLevel = 0;
        this.isForceEnterDrama = 0;
        this.lastTriggerEventTagName = null;
        this.lastTriggerStoryObjectIndex = 0;

        this.lastLevelID = 0;
        this.lastExecuteResult = 0;
        this.isView3D = false;
        this.isNightEffect = false;
        this.currentTaskEventTag = null;
        this.gameDramaPlayTimeCount = 0;
    }
    /// <summary>
    /// LOAD 需要Reload
    /// </summary>
    public void Reload()
    {
        // Deserialized counters and equipment hold only their saved fields, so each one
        // re-resolves its asset data here. The final step writes map section states into uiMap, so
        // Reload changes the live map as well.
        foreach (EventTriggerCounter temp in eventTriggerCounters)
        {
            temp.ReloadEventAssetData();
        }
        foreach (EquipmentItem temp in currentEquipedItem)
        {
            temp.ReloadAssetData();
        }
        foreach (EquipmentItem temp in equipElementInBag)
        {
            temp.ReloadAssetData();
        }
        MyGame.m.uiMap.ReplaceMapSectionActiveState(mapSectionJsonObjects);
    }

    /// <summary>
    /// Stores the given lists as they are and stamps the save date and time from the local clock.
    /// Fields such as playerLevel are left unset here and are filled by SaveJson or Reset.
    /// </summary>
    public JsonObject(List<EventTriggerCounter> eventTriggerCounters, List<StoryEventJsonObject> storyEventJsonObject,List<StoryEventDerivativeObject> derivativeJsonObjects,List<SceneEventTriggerJsonObject> sceneEventTriggerJsonObjects, List<PlayerLevelState> playerLevelStates, List<EquipmentItem> currentEquipedItem, List<EquipmentItem> equipElementInBag, List<string> messageCallEventAssetTagNames, string zoneName, int zonePhase, Vector2 standPos,float timerCount, ModeType modeType, int isForceEnterDrama, string lastTriggerEventTagName, int lastTriggerStoryObjectIndex, string currentTaskEventTag, List<MapSectionJsonObject> mapSectionJsonObjects)
    {
        this.eventTriggerCounters = eventTriggerCounters;
        this.storyEventJsonObjects = storyEventJsonObject;
        this.storyEventDerivativeObjects = derivativeJsonObjects;
        this.sceneEventTriggerJsonObjects = sceneEventTriggerJsonObjects;
        this.currentEquipedItem = currentEquipedItem;
        this.playerLevelStates = playerLevelStates;
        this.equipElementInBag = equipElementInBag;
        this.zoneName = zoneName;
        this.zonePhase = zonePhase;
        this.standPos = standPos;
        this.timerCount = timerCount;
        this.modeType = modeType;
        this.isForceEnterDrama = isForceEnterDrama;
        this.lastTriggerEventTagName = lastTriggerEventTagName;
        this.lastTriggerStoryObjectIndex = lastTriggerStoryObjectIndex;
        this.messageCallEventAssetTagNames = messageCallEventAssetTagNames;
        this.currentTaskEventTag = currentTaskEventTag;
        this.mapSectionJsonObjects = mapSectionJsonObjects;
        this.saveTimeDateLog = DateTime.Now.ToString("yyyy/MM/dd");
        this.saveTimeTimeLog = DateTime.Now.ToString("HH: mm:ss tt");
        version = "ver1.0.8b";
    }
}
