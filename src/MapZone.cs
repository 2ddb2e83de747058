/*
 * Keeps one map area's runtime state: its story phase, its teleport slot, the wall and NPC groups
 * for each phase, its lighting, and the lookups used after battles. Init must be called first. It
 * stores the zone name, caches the StoryEvent and SceneEventTrigger children and calls Refresh.
 * Refresh applies that name's lighting preset and shows only the walls and NPCs that match
 * currentPhase. The save methods collect JSON objects from the cached children, and the load
 * methods push saved objects back to children whose GameObject name matches.
 * RunBattleEndMapZoneEvent uses the dictionary built in Start from successDramaDatas to decide
 * what happens when a battle ends.
 */
using System.Collections.Generic;
using UnityEngine.Rendering;
using UnityEngine.Serialization;
using System;
using UnityEngine;
using UnityEngine.Rendering.PostProcessing;
using Sirenix.OdinInspector;

public class MapZone : MonoBehaviour
{

    /// <summary>
    /// Set only by Init. Both Refresh and Update compare it against fixed zone strings, so its
    /// spelling must match those cases exactly.
    /// </summary>
    private string zoneName;

    public string ZoneName{ get { return zoneName; }}

    [Header("本場景的主要音樂(可不填)")]
    public MusicAssetData sceneMusicData;

    [Header("複數以上的音樂(可不填)")]
    public List<MusicAssetData> sceneAnotherMusicDatas;

    [Header("是否改用langUI的關鍵字")]
    public bool isUseLangUI;
    public string titleName;
    public string chName;

    public Transform derivativeGroup;
    /// <summary>
    /// Indexed by phase number, in parallel with phaseNpcGroup. Its length also sets the highest
    /// phase NextPhase allows, and Refresh indexes phaseNpcGroup with the same index, so
    /// phaseNpcGroup needs at least as many entries.
    /// </summary>
    public GameObject[] phaseWallLimits;
    public GameObject[] phaseNpcGroup;
  
    //用來尋找使用
    private StoryEvent[] storyEventGroup;
    /// <summary>
    /// This and the next three lists are reused by the getters below. Each call clears and refills
    /// the same instance, so a list returned earlier changes when the getter is called again.
    /// </summary>
    private List<StoryEventJsonObject> storyEventJsonObjects = new List<StoryEventJsonObject>();
    private List<StoryEventDerivativeObject> storyEventDerivativeObject = new List<StoryEventDerivativeObject>();
    private List<SceneEventTrigger> sceneEventTriggerGroup = new List<SceneEventTrigger>();
    private List<SceneEventTriggerJsonObject> sceneEventTriggerJsonObjects = new List<SceneEventTriggerJsonObject>();

    //Json觸發的關卡
    public SuccessDramaData[] successDramaDatas;

    //戰鬥完產生的特名劇情可供使用的字典檔
    private Dictionary<int, SuccessDramaData> forcePhaseDramaDic = new Dictionary<int, SuccessDramaData>();

    /// <summary>
    /// When left empty, Init fills it with eventBornPosArray[0], so that array needs at least one
    /// entry in that case.
    /// </summary>
    [Header("clear指令用的位置(可留空)")]public Transform clearTransform;
    [Header("玩家用的傳送點")]
    public Transform[] teleplotPosArray;
    /// <summary>
    /// Index into teleplotPosArray. It is reset to 0 by Init and restored from the save by LoadNPC.
    /// </summary>
    [HideInInspector]
    public int saveTeleplotIndex;
    [Header("事件用的位置")]
    public Transform[] eventBornPosArray;

    [HideInInspector]//目前劇情關卡類型（當前是第幾個)
    public int currentPhase = 0;

    [HideInInspector]//目前事件狀態
    public List<StoryEvent> currentStoryEvents = new List<StoryEvent>();
   
    private float tutorialNearOnlyTime = 30;
    public UnlimitGround unlimitGround;

    private float preDis;
    private float farValue;
    private bool hasTalk;
    private float tutorialNearOnlyCount;

    public void Hide()
    {
    }

    /// <summary>
    /// Stores the new slot and returns true only when it differs from the previous one. For
    /// example, with the index at 2, SaveTeleplotIndex(2) returns false and SaveTeleplotIndex(3)
    /// returns true.
    /// </summary>
    public bool SaveTeleplotIndex(int index)
    {
        bool result = index != saveTeleplotIndex;
        saveTeleplotIndex = index;
        return result;
    }

    public Transform GetSaveTeleplot()
    {
        // Has no range check, so the stored index must be a valid position in teleplotPosArray.
        return teleplotPosArray[saveTeleplotIndex];
    }

    void Start()
    {
        // Keys the battle-end data by matctLevelID. Dictionary.Add throws on a repeated key, so
        // each entry needs a distinct level ID.
        foreach(SuccessDramaData forcePhaseData in successDramaDatas)
        {
            forcePhaseDramaDic.Add(forcePhaseData.matctLevelID, forcePhaseData);
        }
    }
    void Update()
    {
        if(unlimitGround != null)
        {
            // Checks every frame whether the player's stand position has left the unlimited
            // ground.
            unlimitGround.OutsideDetect(MyGame.m.stand.transform.position);
        }
        TutorialNearOnly();

        // In Zone03, phases 10 to 12 keep the second NPC group hidden even though Refresh turns on
        // every group up to the current phase. The activeSelf test means the work only runs in the
        // frame after something has re-enabled the group.
        if (ZoneName == "Zone03")
        {
            if(currentPhase == 12 || currentPhase == 11 || currentPhase == 10)
            {
                if(phaseNpcGroup[1].activeSelf)
                {
                    phaseNpcGroup[1].SetActive(false);
                    // Clearing isActivate as well as hiding the group matches what Refresh does
                    // for groups beyond the current phase.
                    foreach (StoryEvent npc in phaseNpcGroup[1].GetComponentsInChildren<StoryEvent>(true))
                    {
                         npc.isActivate = false;
                    }
                }
            }
        }

    }

    private void DeleteMapZone()
    {

    }

    public void BattaleEnddingChange(bool isSuccess)
    {
    }

    private void TutorialNearOnly()
    {
        
    }

    /// <summary>
    /// Call order matters here: the cached arrays and lists built in this method are what the save,
    /// load and lookup methods read.
    /// </summary>
    public void Init(string zoneName)
    {
        this.zoneName = zoneName;
        saveTeleplotIndex = 0;
        //預設打開全部設定
        foreach (GameObject n2 in phaseWallLimits) n2.SetActive(true);
        //預設打開全部設定
        foreach (GameObject n in phaseNpcGroup) n.SetActive(true);
        // The true argument includes inactive children, so NPCs in hidden phase groups are still
        // cached for saving and loading.
        storyEventGroup = GetComponentsInChildren<StoryEvent>(true);

        sceneEventTriggerGroup.Clear();
        // Without the includeInactive flag, only triggers that are active at this moment are
        // collected. Triggers under a disabled object are never saved or loaded.
        sceneEventTriggerGroup.AddRange(GetComponentsInChildren<SceneEventTrigger>());

        if (clearTransform == null)
        {
            clearTransform = eventBornPosArray[0];
        }
        Refresh();
    }

    public List<StoryEventJsonObject> GetStoryEventJsonObjects()
    {
        storyEventJsonObjects.Clear();
        foreach (StoryEvent storyEvent in storyEventGroup)
        {
            // Only logs an error here; the entry is then still read on the next line.
            if(storyEvent == null)
            {
                Debug.LogError("故意留的可能錯誤: 請注意，不要讓Zone物件裡面的StroyEvent真的因為事件被Destory! 因為讀檔時會被復活造成BUG!");
        
            }
            // Produces one entry per cached StoryEvent, in the order GetComponentsInChildren
            // returned them.
            storyEventJsonObjects.Add(storyEvent.GetStoryEventJsonObject());
        }
        return storyEventJsonObjects;
    }

    public List<StoryEventDerivativeObject> GetStoryEventDervivativeObject()
    {
        storyEventDerivativeObject.Clear();
        // Only active children under derivativeGroup are scanned. Events that are dead, or that
        // remove themselves when their talk ends, are left out of the save.
        foreach (StoryEvent storyEvent in derivativeGroup.GetComponentsInChildren<StoryEvent>())
        {
            if(!storyEvent.isDead && storyEvent.suicideByTalkEnd == false)
            {
                storyEventDerivativeObject.Add(storyEvent.GetDerivativeStoryEventJsonObject());
            }
        }
        return storyEventDerivativeObject;
    }

    public List<SceneEventTriggerJsonObject> GetSceneEventTriggerJsonObjects()
    {
        sceneEventTriggerJsonObjects.Clear();
        foreach (SceneEventTrigger sceneEventTrigger in sceneEventTriggerGroup)
        {
            if(sceneEventTrigger == null)
            {
                Debug.LogError("故意留的可能錯誤" + this.name);
            }
            sceneEventTriggerJsonObjects.Add(sceneEventTrigger.GetSceneEventTriggerJsonObject());
            // Calls the getter a second time only to log its hasTrigger value.
            Debug.Log(sceneEventTrigger.GetSceneEventTriggerJsonObject().hasTrigger);
        }
        Debug.Log("存取成功:" + sceneEventTriggerJsonObjects.Count);
        return sceneEventTriggerJsonObjects;
    }

    public void LoadNPC(JsonObject jsonObject)
    {
        foreach (StoryEventJsonObject eventJsonObject in jsonObject.storyEventJsonObjects)
        {
            foreach (StoryEvent storyEvent in storyEventGroup)
            {
                // Matches on the GameObject name and stops at the first match. A saved tagName
                // that matches no child is ignored, and children with no saved entry keep their
                // current state.
                if (storyEvent.name == eventJsonObject.tagName)
                {
                    Debug.Log("----" + storyEvent.name + "----");
                    storyEvent.Load(eventJsonObject);
                    break;
                }
            }

        }
        // Restores the teleport slot after the NPCs, so GetSaveTeleplot afterwards returns the
        // saved point.
        saveTeleplotIndex = jsonObject.zoneTeleplotPosIndex;
    }

    public void LoadSceneTrigger(JsonObject jsonObject)
    {
        foreach (SceneEventTriggerJsonObject eventJsonObject in jsonObject.sceneEventTriggerJsonObjects)
        {
            foreach (SceneEventTrigger sceneEventTrigger in sceneEventTriggerGroup)
            {
                // Uses the same name-matching rule as LoadNPC, but only among the triggers that
                // were active when Init ran.
                if (sceneEventTrigger.name == eventJsonObject.tagName)
                {
                    sceneEventTrigger.Load(eventJsonObject);
                    break;
                }
            }

        }
    }

    /// <summary>
    /// With no argument it advances one step; otherwise it jumps to gotoPhase. The target is capped
    /// at phaseWallLimits.Length - 1, and the phase never moves backwards. With currentPhase 3 and
    /// five walls: NextPhase() gives 4, NextPhase(9) is capped to 4, and NextPhase(1) leaves 3.
    /// Only the value changes; Refresh must be called to update walls and NPCs.
    /// </summary>
    public void NextPhase(int gotoPhase = -1)
    {
        int tempCurrentPhase = currentPhase;
        //可指定下一步
        if(gotoPhase <= -1)
        {
            tempCurrentPhase++;
        }
        else
        {
            tempCurrentPhase = gotoPhase;
        }
        if (tempCurrentPhase >= phaseWallLimits.Length - 1)
        {
            tempCurrentPhase = phaseWallLimits.Length - 1;
        }

        // This comparison drops any target below the current phase, which makes the phase
        // monotonic.
        if (tempCurrentPhase >= currentPhase)
        {
            currentPhase = tempCurrentPhase;
        }
    }

    public void Refresh()
    {
        // Resets the camera lighting before the switch, so each case below applies on top of that
        // call.
        MyGame.m.cameraFollow.EvnLightingDefault();
        // Every group is switched on here, and the phase loop at the end then sets each one on or
        // off.
        foreach (GameObject n2 in phaseWallLimits) n2.SetActive(true);
        foreach (GameObject n in phaseNpcGroup) n.SetActive(true);

        // Several names share one preset; for example, Zone02Record, Zone02standard and Zone102
        // all use the city lighting. Zone99, Zone00, Zone01, Zone04, Zone06 and Zone105 only set a
        // background colour, and some of them a fog colour. Any unlisted name falls to the yellow
        // background.
        switch (zoneName)
        {
            case "Zone02Record":
                _SetCityEnvironmentLighting();
                break;
            case "Zone03Record":
                _SetRuinsEnvironmentLighting();
                break;
            case "Zone04Record": //第八章
                _SetToriiCompleteEnvironmentLighting();
                break;
            case "Zone04Record02": //第八章
                _SetToriiDestroyEnvironmentLighting();
                break;
            case "Zone00standard":
                _SetZone01EnvironmentLighting();
                break;
            case "Zone01standard":
                _SetZone01EnvironmentLighting();
                break;
            case "Zone02standard":
                _SetCityEnvironmentLighting();
                break;
            case "Zone03standard":
                _SetRuinsEnvironmentLighting();
                break;
            case "Zone04Astandard":
                _SetCityEnvironmentLighting();
                break;
            case "Zone04Bstandard":
                _SetAisleEnvironmentLighting();
                break;
            case "Zone04Cstandard":
                _SetToriiCompleteEnvironmentLighting();
                break;
            case "Zone04Dstandard":
                _SetCoreEnvironmentLighting();
                break;
            case "Zone05standard":
                _SetToriiDestroyEnvironmentLighting();
                // Runs after the lighting call, which switches on UI guide mode that the special
                // mode then fills with targets.
                Zone05stadardSpecialMode();
                break;
            case "Zone101":
                _SetZone01EnvironmentLighting();
                break;
            case "Zone102":
                _SetCityEnvironmentLighting();
                break;
            case "Zone103":
                _SetAisleEnvironmentLighting();
                break;
            case "Zone104":
                _SetAisleEnvironmentLighting();
                break;
            case "Zone201":
                _SetAisleEnvironmentLighting();
                break;
            case "Zone202":
                _SetCityEnvironmentLighting();
                break;
            case "Zone203":
                _SetCityEnvironmentLighting();
                break;
            case "Zone204":
                _SetCityEnvironmentLighting();
                break;
            case "Zone99":
                MyGame.m.cameraFollow.SetCameBackgroundColor(CamBackgroundColor.Black);
                break;
            case "Zone00":
                MyGame.m.cameraFollow.SetCameBackgroundColor(CamBackgroundColor.Blue);
                break;
            case "Zone01":
                MyGame.m.cameraFollow.SetCameBackgroundColor(CamBackgroundColor.Blue);
                break;
            case "Zone04":
                MyGame.m.cameraFollow.SetCameBackgroundColor(CamBackgroundColor.Pink);
                RenderSettings.fogColor = new Color(0.905f, 0.764f ,  0.771f);
                break;
            case "Zone06":
                MyGame.m.cameraFollow.SetCameBackgroundColor(CamBackgroundColor.Black);
                RenderSettings.fogColor = Color.black;
                break;
            case "Zone105":
                MyGame.m.cameraFollow.SetCameBackgroundColor(CamBackgroundColor.Black);
                RenderSettings.fogColor = Color.black;
                break;
            default:
                MyGame.m.cameraFollow.SetCameBackgroundColor(CamBackgroundColor.Yellow);
                break;
        }
        MyGame.m.uiMapCompass.Show();

        MyGame.m.uiNpcNameManager.Open();

        // Only the wall set for the current phase is shown, together with its direct children.
        // Because NPC groups are cumulative, with currentPhase 2 the groups 0, 1 and 2 are on and
        // later groups are off.
        for (int i = 0; i < phaseWallLimits.Length; i++)
        {
            if (i == currentPhase)
            {
                phaseWallLimits[i].SetActive(true);
                // Direct children are toggled as well, so a child that was disabled separately is
                // re-enabled when its phase becomes current.
                foreach (Transform t in phaseWallLimits[i].transform) t.gameObject.SetActive(true); 
            }
            else
            {
                phaseWallLimits[i].SetActive(false);
                foreach (Transform t in phaseWallLimits[i].transform) t.gameObject.SetActive(false); 
            }
            if (i <= currentPhase)
            {
                phaseNpcGroup[i].SetActive(true);
                //這邊更改讓階段裡面的NPC有註冊
                foreach (StoryEvent npc in phaseNpcGroup[i].GetComponentsInChildren<StoryEvent>(true))
                {
                    //獨立比對型，被設定進行獨立比對:
                    if(npc.isMatchPhase == true)
                    {
                        //比對==就表示它的Phase對應到了
                        bool isMatch = false;
                        // An NPC flagged for phase matching stays visible only in phases listed in
                        // matchPhaseIndex, even inside a group that is otherwise shown. With
                        // matchPhaseIndex {1} and currentPhase 2, it is hidden and inactive.
                        foreach (int matchPhase in npc.matchPhaseIndex)
                        {
                            if (currentPhase == matchPhase)
                            {
                                isMatch = true;
                                break;
                            }
                        }
                        if (isMatch == true)
                        {
                            npc.gameObject.SetActive(true);
                            npc.isActivate = true;
                        }
                        else
                        {
                            npc.gameObject.SetActive(false);
                            npc.isActivate = false;
                        }
                    }
                    else
                    {
                        npc.isActivate = true;
                    }

                }
            }
            else
            {
                phaseNpcGroup[i].SetActive(false);
                // Includes inactive children, so every NPC in a later phase is marked inactive
                // whether or not its object was already hidden.
                foreach (StoryEvent npc in phaseNpcGroup[i].GetComponentsInChildren<StoryEvent>(true))
                {
                    npc.isActivate = false;
                }
            }
        }
    }

    private void _SetZone01EnvironmentLighting()
    {
        // Each preset below clears the skybox and sun and uses custom reflections with one bounce
        // at full intensity. This preset uses three-colour ambient light, a darker ground colour
        // and no fog.
        RenderSettings.skybox = null;
        RenderSettings.sun = null;
        RenderSettings.ambientMode = AmbientMode.Trilight;
        RenderSettings.ambientSkyColor = new Color(0.725f, 0.725f, 0.725f);
        RenderSettings.ambientEquatorColor = new Color(0.725f, 0.725f, 0.725f);
        RenderSettings.ambientGroundColor = new Color(0.392f, 0.392f, 0.392f);
        RenderSettings.defaultReflectionMode = DefaultReflectionMode.Custom;
        RenderSettings.reflectionBounces = 1;
        RenderSettings.reflectionIntensity = 1;
        RenderSettings.fog = false;
        MyGame.m.cameraFollow.SetCameBackgroundColor(CamBackgroundColor.Zone);
    }
    private void _SetCityEnvironmentLighting()
    {
        RenderSettings.skybox = null;
        RenderSettings.sun = null;
        RenderSettings.ambientMode = AmbientMode.Flat;
        RenderSettings.ambientSkyColor = new Color(0.725f, 0.725f, 0.725f);
        RenderSettings.defaultReflectionMode = DefaultReflectionMode.Custom;
        RenderSettings.reflectionBounces = 1;
        RenderSettings.reflectionIntensity = 1;
        RenderSettings.fog = true;
        RenderSettings.fogColor = new Color(0.915f, 0.898f, 0.833f);
        // Exponential fog at density 0.007 gives a light haze that thickens with distance.
        RenderSettings.fogMode = FogMode.Exponential;
        RenderSettings.fogDensity = 0.007f;
        MyGame.m.cameraFollow.SetCameBackgroundColor(CamBackgroundColor.City);
        ShakeManager.m.DeactivateBloomAndColorGrading();
    }
    private void _SetRuinsEnvironmentLighting()
    {
        RenderSettings.skybox = null;
        RenderSettings.sun = null;
        RenderSettings.ambientMode = AmbientMode.Flat;
        RenderSettings.ambientSkyColor = new Color(0.725f, 0.725f, 0.725f);
        RenderSettings.defaultReflectionMode = DefaultReflectionMode.Custom;
        RenderSettings.reflectionBounces = 1;
        RenderSettings.reflectionIntensity = 1;
        RenderSettings.fog = false;
        MyGame.m.cameraFollow.SetCameBackgroundColor(CamBackgroundColor.Ruins);
        ShakeManager.m.DeactivateBloomAndColorGrading();
        // Switches on the player's point light because this preset has no fog and only flat
        // ambient light.
        MyGame.m.stand.Zone03standardPlayerPointLight.SetActive(true);
    }
    private void _SetAisleEnvironmentLighting()
    {
        RenderSettings.skybox = null;
        RenderSettings.sun = null;
        RenderSettings.ambientMode = AmbientMode.Flat;
        RenderSettings.ambientSkyColor = new Color(0.725f, 0.725f, 0.725f);
        RenderSettings.defaultReflectionMode = DefaultReflectionMode.Custom;
        RenderSettings.reflectionBounces = 1;
        RenderSettings.reflectionIntensity = 1;
        RenderSettings.fog = true;
        RenderSettings.fogColor = new Color(0.917f, 0.98f, 1);
        // Exponential-squared fog at the same density stays clearer near the camera, and the
        // camera's short render distance is also turned on.
        RenderSettings.fogMode = FogMode.ExponentialSquared;
        RenderSettings.fogDensity = 0.007f;
        MyGame.m.cameraFollow.SetCameBackgroundColor(CamBackgroundColor.Aisle);
        MyGame.m.cameraFollow.SetCameraShortRenderDistance(true);
        ShakeManager.m.DeactivateBloomAndColorGrading();
    }
    private void _SetToriiCompleteEnvironmentLighting()
    {
        RenderSettings.skybox = null;
        RenderSettings.sun = null;
        RenderSettings.ambientMode = AmbientMode.Flat;
        RenderSettings.ambientSkyColor = new Color(0.725f, 0.725f, 0.725f);
        RenderSettings.defaultReflectionMode = DefaultReflectionMode.Custom;
        RenderSettings.reflectionBounces = 1;
        RenderSettings.reflectionIntensity = 1;
        RenderSettings.fog = true;
        RenderSettings.fogColor = new Color(1, 0.95f, 0.873f);
        RenderSettings.fogMode = FogMode.ExponentialSquared;
        RenderSettings.fogDensity = 0.007f;
        MyGame.m.cameraFollow.SetCameBackgroundColor(CamBackgroundColor.Torii_Complete);
        ShakeManager.m.DeactivateBloomAndColorGrading();
    }
    private void _SetToriiDestroyEnvironmentLighting()
    {
        RenderSettings.skybox = null;
        RenderSettings.sun = null;
        RenderSettings.ambientMode = AmbientMode.Flat;
        // All-black ambient light and fog, so the scene relies on the player's point light, which
        // is switched on below.
        RenderSettings.ambientSkyColor = new Color(0f, 0f, 0);
        RenderSettings.defaultReflectionMode = DefaultReflectionMode.Custom;
        RenderSettings.reflectionBounces = 1;
        RenderSettings.reflectionIntensity = 1;
        RenderSettings.fog = true;
        RenderSettings.fogColor = new Color(0f, 0f, 0f);
        RenderSettings.fogMode = FogMode.ExponentialSquared;
        RenderSettings.fogDensity = 0.007f;
        MyGame.m.cameraFollow.SetCameBackgroundColor(CamBackgroundColor.Torii_Destroy);
        MyGame.m.stand.Zone05standardPlayerPointLight.SetActive(true);

        // Guide mode is allowed but starts hidden. For Zone05standard, Zone05stadardSpecialMode
        // then supplies the targets.
        MyGame.m.stand.isCanUIGuideMode = true;
        MyGame.m.stand.UIGuideActive(false);
    }
    private void _SetCoreEnvironmentLighting()
    {
        RenderSettings.skybox = null;
        RenderSettings.sun = null;
        RenderSettings.ambientMode = AmbientMode.Flat;
        RenderSettings.ambientSkyColor = new Color(0.163f, 0.241f, 0.349f);
        RenderSettings.defaultReflectionMode = DefaultReflectionMode.Custom;
        RenderSettings.reflectionBounces = 1;
        RenderSettings.reflectionIntensity = 1f;
        RenderSettings.fog = true;
        RenderSettings.fogColor = new Color(0.425f, 0.635f, 0.783f);
        // Linear fog is clear up to 40 units and fully fogged at 140 units.
        RenderSettings.fogMode = FogMode.Linear;
        RenderSettings.fogStartDistance = 40;
        RenderSettings.fogEndDistance = 140;
        MyGame.m.cameraFollow.SetCameBackgroundColor(CamBackgroundColor.City);
        ShakeManager.m.DeactivateBloomAndColorGrading();
    }

    //執行戰鬥結束?的關卡指令
    public void RunBattleEndMapZoneEvent(int executeResult, int enddingBattleLevelID, StoryEvent storyEventSource, StoryObject storyObjectSource)
    {
        if (storyEventSource != null)
        {
            Debug.Log("storyEventSource:" + storyEventSource.name);
        }
        if (storyObjectSource != null)
        {
            Debug.Log("storyObjectSource:" + storyObjectSource.name);
        }

        Debug.Log(string.Format("目前處理的戰鬥結束事件: {0} executeResult:{1}", enddingBattleLevelID, executeResult));

        bool hasEndDramaData = false;
        // Stays default-valued when the level ID has no entry, and the hasEndDramaData checks
        // below keep that default from being acted on.
        ExecuteOptionData sucessPairData = new ExecuteOptionData();
        //有這個選項
        if (forcePhaseDramaDic.TryGetValue(enddingBattleLevelID, out SuccessDramaData success))
        {
            hasEndDramaData = true;
            // executeResult is used directly as the index into dramaPairs, so every result the
            // caller can pass needs a matching pair.
            sucessPairData = success.dramaPairs[executeResult];
        }
        // The automatic outcome runs only for a non-zero result whose pair neither forces a drama
        // nor blocks automatic state changes. Results 1 and 3 select the Controlled emoji, 2
        // selects Deleted, and any other value keeps None.
        if (hasEndDramaData && executeResult != 0 && sucessPairData.isForcePhaseDrama == false && sucessPairData.isBlockAutoState == false)
        {
            StoryObjectEmoji emoji = StoryObjectEmoji.None;
            switch (executeResult)
            {
                case 1:
                    emoji = StoryObjectEmoji.Controlled;
                    Debug.Log("成功換圖片囉!!!3333");
                    break;
                case 2:
                    emoji = StoryObjectEmoji.Deleted;
                    Debug.Log("成功換圖片囉!!!2222227");
                    break;
                case 3:
                    emoji = StoryObjectEmoji.Controlled;
                    Debug.Log("成功換圖片囉!!!");
                    break;
            }
            if (storyObjectSource != null)
            {
                storyEventSource.SwitchStoryObjectEmoji(emoji);
            }
            else
            {
                Debug.Log("storyObjectSource 不存在");
            }
            if (storyEventSource != null && storyEventSource.isCanDefeat == true)
            {
                Debug.Log(storyEventSource.name + " 可以被擊敗");
                storyEventSource.Dead();
              
            }   
            else
            {
                Debug.LogError("storyEventSource 為空");
            }
        }
        // This check comes after the emoji step, so the emoji step can still run when the
        // dictionary is empty.
        if(forcePhaseDramaDic.Count <= 0)
        {
            Debug.LogError("記得填寫這個ZomeMap的戰鬥返回事件資料");
            return;
        }
        if (CheckTriggerBattleSourceTag(enddingBattleLevelID))
        {
            // Example: level 7 ends with result 2, and dramaPairs[2] has changeStoryEventPhase 3
            // and an event asset. The source NPC jumps to phase 3, and then the asset name is
            // passed on as the single event tag to refresh.
            if (hasEndDramaData == true && storyEventSource != null && sucessPairData.changeStoryEventPhase > 0)
            {
                Debug.Log(string.Format("storyEventSource:{0} matchPair.changeStoryEventPhase:{1}", storyEventSource.name, sucessPairData.changeStoryEventPhase));
                storyEventSource.JumpPhase(sucessPairData.changeStoryEventPhase);
            }
            //直接觸發執行型劇情
            if (hasEndDramaData == true && sucessPairData.isForcePhaseDrama == true && executeResult != 0)
            {
                Debug.Log("直接現有npc執行劇情:phase:"  + sucessPairData.changeStoryEventPhase);
                // A forced drama starts immediately from the source NPC's first story object. It
                // runs only for a non-zero result.
                MyGame.m.stand.standStory.ForceStory(storyEventSource.GetFirstStoryObject(),false);
            }
            else if (hasEndDramaData == true && sucessPairData.eventAssetData != null)
            {
                Debug.Log("有事件的哦:" + sucessPairData.eventAssetData.name);
                string[] eventTags = new string[] { sucessPairData.eventAssetData.name };
                MyGame.m.storyEventManager.RefreshCounter(eventTags, storyEventSource, storyObjectSource,false,false);

            }
            else
            {
                Debug.Log( string.Format( "這個關卡並沒有放入eventAssetData資料(不一定要放) triggerBattleSourceTag:{0} executeResult{1}", enddingBattleLevelID, executeResult));
                // When no drama or event follows, a non-zero result still saves to slot 0, and a
                // zero result changes nothing.
                if(executeResult != 0)
                {
                    MyGame.m.jsonManager.SaveJson(0);
                }
            }

        }
    }

    /// <summary>
    /// Does nothing before phase 2. It rebuilds the player's guide targets from four fixed story
    /// tags, looked up through the game's current mapZone, and keeps only those whose events are
    /// still at phase 0.
    /// </summary>
    public void Zone05stadardSpecialMode()
    {
        if(currentPhase < 2)
        {
            return;
        }
        List<Transform> targets = new List<Transform>();
        MyGame.m.stand.UIGuideRemoveAll();
        foreach (string str in new string[] { "event05std_FeCodeIndex00", "event05std_FeCodeIndex01", "event05std_FeCodeIndex02", "event05std_FeCodeIndex03" })
        {
            var data = MyGame.m.mapZone.GetStoryEvent(str);
            if (data.GetPhase() == 0)
            {
                targets.Add(data.transform);
            }
        }
        MyGame.m.stand.UIGuideAddTarget(targets.ToArray());
    }

    /// <summary>
    /// Returns true only for a non-negative ID that is a key of the battle-end dictionary, and logs
    /// why in each false case.
    /// </summary>
    public bool CheckTriggerBattleSourceTag(int enddingBattleLevelID)
    {
        if(forcePhaseDramaDic.Count <= 0)
        {
            Debug.LogError("記得填寫這個ZomeMap的戰鬥返回事件資料");
            return false;
        }
        if (enddingBattleLevelID < 0)
        {
            Debug.Log("這個Tag是小於0");
            return false;
        }
        foreach (int battleLevelID in forcePhaseDramaDic.Keys)
        {
           
            if (battleLevelID == enddingBattleLevelID)
            {
           
                return true;
            }
         
        }

        Debug.LogError(string.Format("這個Tag沒有相對應的資料:{0}", enddingBattleLevelID));
        return false;
    }

    /// <summary>
    /// 傳入戰鬥Tag，回傳對應的事件設定
    /// </summary>
    public SuccessDramaData GetSuccessDramaData(int triggerBattleSourceTag)
    {
        Debug.Log(triggerBattleSourceTag);
        // The dictionary indexer throws when the tag has no entry, so CheckTriggerBattleSourceTag
        // should pass first.
        return forcePhaseDramaDic[triggerBattleSourceTag];
        
    }

    public StoryEvent GetStoryEvent(string storyTagName)
    {
        // Active children of derivativeGroup are searched before the cached zone events, and the
        // first match wins. It returns null when neither set matches.
        foreach (StoryEvent storyEvent in derivativeGroup.GetComponentsInChildren<StoryEvent>())
        {
            if (storyEvent.IsMatchTextAssetRes(storyTagName))
            {
                return storyEvent;
            }
        }
        foreach (StoryEvent storyEvent in storyEventGroup)
        {
            if (storyEvent.IsMatchTextAssetRes(storyTagName))
            {
                return storyEvent;
            }
        }

        return null;
    }
}


/// <summary>
/// Holds the per-result settings that RunBattleEndMapZoneEvent reads from a SuccessDramaData's
/// dramaPairs.
/// </summary>
[Serializable]
public struct ExecuteOptionData
{
    public ExecuteType executeType;
    /// <summary>
    /// The Odin GUIColor expressions call the two colour methods below, tinting these fields in the
    /// inspector when their flag is set.
    /// </summary>
    [GUIColor("@ColorCheckValueEX(isBlockAutoState)")][Header("不要進自動進行狀態改動")]
    public bool isBlockAutoState;
    [GUIColor("@ColorCheckValue(isForcePhaseDrama)")][Header("由觸發戰鬥的NPC直接跳階段並執行")]
    public bool isForcePhaseDrama;
    /// <summary>
    /// RunBattleEndMapZoneEvent only applies this phase when it is above 0, so 0 means "no phase
    /// change".
    /// </summary>
    [GUIColor("@ColorCheckValue(isForcePhaseDrama)")][Header("根據選項，對應的StoryEvent會切換成該對話phase")]
    public int changeStoryEventPhase;

    public EventAssetData eventAssetData;

    /// <summary>
    /// Gives cyan when the flag is set and white otherwise, used to highlight the forced-drama
    /// settings.
    /// </summary>
    Color ColorCheckValue(bool b)
    {
        if(b)
        {
            return Color.cyan;
        }
        return Color.white;
    }
    /// <summary>
    /// Gives magenta when the flag is set, to mark the block-auto-state flag apart from the cyan
    /// forced-drama settings.
    /// </summary>
    Color ColorCheckValueEX(bool b)
    {
        if (b)
        {
            return Color.magenta;
        }
        return Color.white;
    }
}
