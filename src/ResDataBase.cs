/*
 * Loads the game's tagged asset groups through Unity Addressables one after another in a single
 * coroutine, hands each group to an init method that indexes it into dictionaries or lists, and
 * then serves lookups by tag, name or index. AddressableLoad picks which UIFullCover shows
 * progress, clears loadingIsDone and starts IAddressableLoadInit. That coroutine first indexes the
 * inspector-assigned prefabs and map zones, then yields on AddressablesLoadAssets once per label,
 * raising the progress target each time. The static isFirstLoad and the instance flag
 * directLoadingFromMain together decide whether progress is shown and whether the init callbacks
 * run at all. Completion is signalled through loadingIsDone and MyGame.m.isResDataBaseDone;
 * lookups made before then see empty collections, and most getters log and return null on a
 * missing key while the rest index directly and throw.
 */
using UnityEngine;
using System.IO;
using System.Collections.Generic;
using UnityEngine.U2D;
using Sirenix.OdinInspector;
using System;
using UnityEngine.AddressableAssets;
using UnityEngine.ResourceManagement.AsyncOperations;
using UnityEngine.ResourceManagement.ResourceLocations;
using UnityEngine.ResourceManagement;
using Object = UnityEngine.Object;

/// <summary>
///  遊戲主資料庫
/// </summary>
public class ResDataBase : MonoBehaviour
{
    const string assetBundleName = "myasset";
    /// <summary>
    /// Indexed into resDic by each object's name at the start of loading, so GetObjectSource can
    /// find them by that name.
    /// </summary>
    public GameObject[] gameObjectsRes;
    [Header("特效類物件")]
    public GameObject[] effectObjRes;
    [HideInInspector]
    public EventAssetData[] eventAssetDatas;
    [Header("PVE關卡場景")]
    public MapZone[] mapZonesRes;
    [Header("通用顫抖效果")]
    public Material commonShakeMat;
    [Header("通用顫抖(強)效果")]
    public Material commonShakeBigMat;
    [Header("通用HSV mat")]
    public Material commonHSVMat;
    [Header("被共鳴暈眩的子彈mat")]
    public Material commonHSVMatGray;
    [Header("閃白的Mat")]
    public Material commonHSVMatWhite;
    [Header("sprite變白，但是不要暈光")]
    public Material commonBossMatWhite;
    [Header("語言與對應字型大小的設定檔")]
    public LanguageWordFomatAssetData languageWordFomatAssetData;
    [HideInInspector]
    public VideoSourceRes currentVideoSourceRes;
    /// <summary>
    /// Becomes true only when a first load starts while the active scene is "Main", and nothing
    /// here resets it, so later loads on this instance keep showing progress and running callbacks.
    /// </summary>
    bool directLoadingFromMain = false;
    /// <summary>
    /// Cleared by every AddressableLoad call and set at the end of the coroutine; callers poll it
    /// because the load runs over many frames.
    /// </summary>
    public bool loadingIsDone = false;
    UIFullCover uiFullCover;
    /// <summary>
    /// On a first load it checks the active scene: from "Main" it uses MyGame.m.uiFullCover,
    /// otherwise it searches the scene for a UIFullCover; every later load uses MyGame.m's cover.
    /// It returns at once while the coroutine continues.
    /// </summary>
    public void AddressableLoad()
    {
        if (isFirstLoad && directLoadingFromMain == false)
        {
            if (UnityEngine.SceneManagement.SceneManager.GetActiveScene().name.Equals("Main"))
            {
                directLoadingFromMain = true;
            }

            if (directLoadingFromMain)
                uiFullCover = MyGame.m.uiFullCover;
            else
                uiFullCover = FindObjectOfType<UIFullCover>();
        }
        else
        {
            uiFullCover = MyGame.m.uiFullCover;
        }

        loadingIsDone = false;
        StartCoroutine(IAddressableLoadInit());
    }

    System.Collections.IEnumerator IAddressableLoadInit()
    {
        // Runs on every load; a prefab or zone name already present from an earlier load or
        // another array makes Add throw, which ends the coroutine before loadingIsDone is set.
        foreach (var i in gameObjectsRes)
        {
            resDic.Add(i.name, i);
        }

        foreach (var i in effectObjRes)
        {
            resDic.Add(i.name, i);
        }
        foreach (var i in mapZonesRes)
        {
            resMapZonesDic.Add(i.name, i);
        }
        // The pattern here is (directLoadingFromMain || isFirstLoad). The Mx01 text below uses a
        // different test: first load and not from Main.
        if (directLoadingFromMain || isFirstLoad)
        {
            uiFullCover.SetDebugStateString("Wx00_Connecting...");
        }
        // Passed by value, so each AddressablesLoadAssets call assigns only its own copy and this
        // local stays default.
        AsyncOperationHandle<IList<Object>> handle = default(AsyncOperationHandle<IList<Object>>);
        // Each call resolves one label, waits, shows progress, then runs the named init; the float
        // is where the progress bar target moves afterwards, rising from 0.05 here.
        yield return AddressablesLoadAssets("祈禱必要時的小幸運", "tEvent", typeof(Object), 0.05f, EventAssetDatasInit, handle);
        // Levels load before tEnity so the entity data embedded in each level is registered first;
        // later entities with the same tag are logged and skipped.
        yield return AddressablesLoadAssets("關卡讀取....", "tLevel", typeof(LevelAssetData), 0.2f, LevelAssetDataInit, handle);
        yield return AddressablesLoadAssets("EnityAsset讀取...", "tEnity", typeof(Object), 0.3f, EnityAssetDataInit, handle);

        if (directLoadingFromMain == false && isFirstLoad)
        {
            uiFullCover.SetDebugStateString("Mx01_Connecting...");
        }
        // Music is loaded by the "Init" label with a typed handle rather than through the generic
        // loader, so its progress and init are handled inline below.
        var musicHandle = default(AsyncOperationHandle<IList<MusicAssetData>>);
        try
        {
            musicHandle = Addressables.LoadAssetsAsync<MusicAssetData>("Init", null);
        }
        catch (Exception e)
        {
            Debug.LogError("該標籤可能沒有讀到檔案:" + e.Message);
        }

        while (!musicHandle.IsDone)
        {
            if (directLoadingFromMain || isFirstLoad)
            {
                // PercentComplete runs 0 to 1, so 0.5 is shown as "50%".
                uiFullCover.SetDebugStateValue((musicHandle.PercentComplete * 100f) + "%");
            }
            yield return waitForEndOfFrame;
        }
        if (directLoadingFromMain || isFirstLoad)
        {
            uiFullCover.SetDebugStateValue("100%");
            // 0.4 places music between the entity step at 0.3 and the equipment step at 0.45.
            uiFullCover.SetTargetPersent(0.4f);
        }

        // Same gate as the generic loader: music is indexed when loading from Main or on any load
        // after the first; a first load started outside Main fetches the assets but does not index
        // them.
        if (directLoadingFromMain || isFirstLoad == false)
            MusicAssetDatasInit(musicHandle.Result);
        yield return AddressablesLoadAssets("裝備讀取...", "tEquip", typeof(Object), 0.45f, EquipAssetDatasInit, handle);
        yield return AddressablesLoadAssets("子彈讀取...", "tBullet", typeof(Object), 0.55f, BulletDatasInit, handle);
        yield return AddressablesLoadAssets("文字翻譯...", "tLang", typeof(Object), 0.65f, LangueDatasInit, handle);
        yield return AddressablesLoadAssets("ProgramData...", "tOthers", typeof(Object), 0.675f, ProgramDatasInit, handle);
        yield return AddressablesLoadAssets("立繪...", "tBigImage", typeof(Object), 0.7f, BigImageAssetDatasInit, handle);
        yield return AddressablesLoadAssets("按鈕Sprite...", "tSprite", typeof(Object), 0.75f, SpriteAssetDatasInit, handle);
        yield return AddressablesLoadAssets("UnlockItem...", "tUnlock", typeof(Object), 0.8f, UnlockItemAssetDatasInit, handle);
        yield return AddressablesLoadAssets("Achievement...", "tAchievement", typeof(Object), 0.85f, AchievementAssetDatasInit, handle);
        // Font uses the same 0.85 target as achievements, so the bar does not advance for this
        // step.
        yield return AddressablesLoadAssets("Font...", "tFont", typeof(Object), 0.85f, FontAssetDataInit, handle);
        // From Main the bar is driven to 1.0; otherwise the last step stops it at 0.9.
        float loadToPercentage = directLoadingFromMain ? 1.0f : 0.9f;
        yield return AddressablesLoadAssets("音效...", "tSound", typeof(Object), loadToPercentage, SoundAssetDatasInit, handle);
        Debug.Log("讀取結束");
        // MyGame.m is null-checked here, unlike the Main path in AddressableLoad, which
        // dereferences it directly.
        if (MyGame.m != null)
            MyGame.m.isResDataBaseDone = true;

        loadingIsDone = true;
        // isFirstLoad is static, so once any instance finishes, every later load on any instance
        // takes the non-first-load branches.
        isFirstLoad = false;
        yield return null;
    }
    /// <summary>
    /// 通用Addressable讀取器
    /// </summary>
    System.Collections.IEnumerator AddressablesLoadAssets(string loadingText,
                                                          string loadingKey, System.Type assetType,
                                                          float targetPencentage,
                                                          System.Action<IList<Object>> actionWhenComplete,
                                                          AsyncOperationHandle<IList<Object>> handle)
    {
        // Resolving locations with assetType filters the label, so "tLevel" with LevelAssetData
        // yields only locations of that type; the loop waits until they are known.
        var assetLocationHandle = Addressables.LoadResourceLocationsAsync(loadingKey, assetType);
        while (assetLocationHandle.IsDone == false)
        {
            yield return waitForEndOfFrame;
        }

        // Loads every resolved location as one batch; the null callback means no per-asset
        // handling, and all results arrive together in handle.Result.
        handle = Addressables.LoadAssetsAsync<Object>(assetLocationHandle.Result, null);

        while (!handle.IsDone)
        {
            if (directLoadingFromMain || isFirstLoad)
            {
                uiFullCover.SetDebugStateValue((handle.PercentComplete * 100f) + "%");
            }
            yield return waitForEndOfFrame;
        }
        if (directLoadingFromMain || isFirstLoad)
        {
            uiFullCover.SetDebugStateValue("100%");
            // Moves the progress bar target only after this group has finished loading.
            uiFullCover.SetTargetPersent(targetPencentage);
        }
        // The callback receives the whole list; any exception it throws stops the outer coroutine
        // as well.
        if (directLoadingFromMain || isFirstLoad == false)
            actionWhenComplete?.Invoke(handle.Result);
    }
    /// <summary>
    /// A null list logs and returns. Each item is cast with as, so a non-LevelAssetData item
    /// becomes null and fails on its first member access.
    /// </summary>
    public void LevelAssetDataInit<T>(IList<T> list)
    {
        if (list == null)
        {
            Debug.LogError("錯誤");
            return;
        }


        foreach (var v in list)
        {
            LevelAssetData asset = v as LevelAssetData;
            // Contains scans the list linearly, so loading the same level again is logged and
            // skipped rather than re-initialised.
            if (levelAssetDatas.Contains(asset))
            {
                Debug.LogError("LevelAssetDataInit有重複載入的狀況:" + asset.name);
            }
            else
            {
                asset.Init();
                levelAssetDatas.Add(asset);
                // Registers the level's own entity data through the EnityData overload, which
                // wraps it in a new EnityAssetData.
                AddEnityAssetDataNoDuplicate(asset.enityData);
            }
        }

    }
    /// <summary>
    /// Keyed by tagName after Init; a repeated tagName makes Add throw and stops loading.
    /// </summary>
    void EquipAssetDatasInit(IList<Object> list)
    {
        foreach (var v in list)
        {
            EquipmentAssetData asset = v as EquipmentAssetData;
            asset.Init();
            resEquipmentAssetDataDic.Add(asset.tagName, asset);
        }
    }
    /// <summary>
    /// Every tEnity item goes through the same duplicate checks as the entities taken from levels.
    /// </summary>
    void EnityAssetDataInit(IList<Object> list)
    {
        foreach (var v in list)
        {
            EnityAssetData asset = v as EnityAssetData;
            AddEnityAssetDataNoDuplicate(asset);
        }
    }

    public void AddEnityAssetDataNoDuplicate(EnityData data)
    {
        // Wraps the raw data in a fresh EnityAssetData so both sources share one dictionary type;
        // the log after it runs even when the add was skipped.
        var assetData = ScriptableObject.CreateInstance<EnityAssetData>();
        assetData.enityData = data;
        AddEnityAssetDataNoDuplicate(assetData);
        Debug.Log("from Level 加入:" + data.tagName + " : " + data.resName);
    }

    public void AddEnityAssetDataNoDuplicate(EnityAssetData data)
    {
        // Init runs before any check because the checks read tagName, resName and the prefab from
        // the initialised data.
        data.enityData.Init();
        if (data.enityData.tagName == "BossCommon")
            Debug.LogError("------------------");
        // Data reporting no entity is dropped before touching either dictionary.
        if (data.enityData.IsEnityNull())
            return;
        if (resDic.ContainsKey(data.enityData.resName))
        {
            // The same prefab instance under the same resName is a harmless repeat; a different
            // prefab under that name is logged and the first one stays.
            if (resDic[data.enityData.resName].GetInstanceID() == data.enityData.GetGameObjectID())
            {
                Debug.Log("resDic 有重複:" + data.enityData.resName);
            }
            else
            {
                Debug.LogError("resDic 需要修正的重複:" + data.enityData.resName);
            }
        }
        else
        {
            resDic.Add(data.enityData.resName, data.enityData.GetGameObject());
        }
        // The tag check is separate from the prefab check, so a new prefab can be stored in resDic
        // while its tag is rejected here; the first data for a tag wins.
        if (resEnityAssetDataDic.ContainsKey(data.enityData.tagName))
        {
            Debug.LogError(data.enityData.tagName + " dic已經有了");
            return;
        }
        resEnityAssetDataDic.Add(data.enityData.tagName, data);
    }

    /// <summary>
    /// Each item is initialised, then keyed by tagName; a repeated tagName is logged and the first
    /// entry kept.
    /// </summary>
    public void MusicAssetDatasInit<T>(IList<T> list)
    {
        if (list == null)
        {
            Debug.LogError("錯誤");
            return;
        }


        foreach (var v in list)
        {
            MusicAssetData asset = v as MusicAssetData;
            asset.Init();
            if (resMusicAssetDataDic.ContainsKey(asset.tagName))
            {
                Debug.LogError("有重複載入的狀況:" + asset.tagName);
            }
            else
            {
                asset.Init();
                resMusicAssetDataDic.Add(asset.tagName, asset);
            }
        }

    }

    /// <summary>
    /// Removes each given track by tagName, logging in both branches; a missing tag is only logged.
    /// </summary>
    public void MusicAssetDatasRemove<T>(IList<T> list)
    {
        if (list == null)
        {
            Debug.LogError("錯誤");
            return;
        }
        foreach (var v in list)
        {
            MusicAssetData asset = v as MusicAssetData;
            asset.Init();
            if (resMusicAssetDataDic.ContainsKey(asset.tagName))
            {
                Debug.LogError("MusicAssetDatasRemove有重複載入的狀況:" + asset.tagName);
                resMusicAssetDataDic.Remove(asset.tagName);

            }
            else
            {
                Debug.LogError("MusicAssetDatasRemove該檔案不存在:" + asset.tagName);

            }
        }
    }

    /// <summary>
    /// Fills the keyed dictionary and the public array in the same load order; a repeated
    /// tagEventName makes Add throw.
    /// </summary>
    void EventAssetDatasInit(IList<Object> list)
    {
        List<EventAssetData> tempList = new List<EventAssetData>();
        foreach (var v in list)
        {
            EventAssetData data = v as EventAssetData;
            data.Init();
            eventAssetDatasDic.Add(data.tagEventName, data);
            tempList.Add(data);
        }
        eventAssetDatas = tempList.ToArray();
    }
    /// <summary>
    /// Repeated tagName values are skipped silently by the ContainsKey test; the try catches what
    /// Add can still throw, such as ArgumentNullException for a null tagName.
    /// </summary>
    void BulletDatasInit(IList<Object> list)
    {
        foreach (var v in list)
        {
            FireBehavie asset = v as FireBehavie;
            asset.Init();
            if (!resFireBehavieDic.ContainsKey(asset.tagName))
            {
                try
                {
                    resFireBehavieDic.Add(asset.tagName, asset);
                }
                catch
                {
                    Debug.LogError(asset.name + " 有未預期錯誤");
                }
            }
        }
    }

    void LangueDatasInit(IList<Object> list)
    {
        foreach (var v in list)
        {
            LanguageAssetData asset = v as LanguageAssetData;
            asset.Init();
            resLanguageAssetDataDic.Add(asset.tagName, asset);
        }
    }

    /// <summary>
    /// Stored as a list with no key; GetPorgramAssetDataByIndex later finds entries by matchIndex.
    /// </summary>
    void ProgramDatasInit(IList<Object> list)
    {
        foreach (var v in list)
        {
            ProgramAssetData asset = v as ProgramAssetData;
            asset.Init();
            programAssetDatas.Add(asset);
        }
    }

    /// <summary>
    /// No Init is called here. An empty matchName is logged but the Add still runs, so a null
    /// matchName throws.
    /// </summary>
    void BigImageAssetDatasInit(IList<Object> list)
    {
        foreach (var v in list)
        {
            BigImageAssetData asset = v as BigImageAssetData;
            if (string.IsNullOrEmpty(asset.matchName))
            {
                Debug.LogError("立繪資料未填寫確實");
            }
            resBigImageAssetDataDic.Add(asset.matchName, asset);
        }
    }

    /// <summary>
    /// Keyed by the FontTag enum, so there can be one entry per enum value.
    /// </summary>
    void FontAssetDataInit(IList<Object> list)
    {
        foreach (var v in list)
        {
            FontAssetData asset = v as FontAssetData;
            asset.Init();
            resFontAssetDataDic.Add(asset.fontTag, asset);
        }
    }

    /// <summary>
    /// Keyed by classTagName; GetSprite then reads a sprite from that asset's inner dic.
    /// </summary>
    void SpriteAssetDatasInit(IList<Object> list)
    {
        foreach (var v in list)
        {
            SpriteAssetData asset = v as SpriteAssetData;
            asset.Init();
            if (string.IsNullOrEmpty(asset.classTagName))
            {
                Debug.LogError("立繪資料未填寫確實");
            }
            resSpriteAssetDataDic.Add(asset.classTagName, asset);
        }
    }
    /// <summary>
    /// An empty tagName is logged but still added; a repeated tagName throws.
    /// </summary>
    void UnlockItemAssetDatasInit(IList<Object> list)
    {
        foreach (var v in list)
        {
            UnlockItemAssetData asset = v as UnlockItemAssetData;
            asset.Init();
            if (string.IsNullOrEmpty(asset.tagName))
            {
                Debug.LogError("立繪資料未填寫確實");
            }
            resUnlockItemAssetData.Add(asset.tagName, asset);
        }
    }

    /// <summary>
    /// Same pattern as unlock items: log on an empty tagName, then Add, which throws on a repeat.
    /// </summary>
    void AchievementAssetDatasInit(IList<Object> list)
    {
        foreach (var v in list)
        {
            AchievementAssetData asset = v as AchievementAssetData;
            asset.Init();
            if (string.IsNullOrEmpty(asset.tagName))
            {
                Debug.LogError("成就資料未填寫確實");
            }
            resAchievementAssetDataDic.Add(asset.tagName, asset);
        }
    }

    /// <summary>
    /// Sound data gets no Init call and is keyed by its tag field.
    /// </summary>
    void SoundAssetDatasInit(IList<Object> list)
    {
        foreach (var v in list)
        {
            SoundAssetData asset = v as SoundAssetData;
            resSoundAssetDataDic.Add(asset.tag, asset);
        }
    }


    void OnResourcesRetrieved(AsyncOperationHandle<IList<MusicAssetData>> assets)
    {

        foreach (var asset in assets.Result)
        {
            asset.Init();
            resMusicAssetDataDic.Add(asset.tagName, asset);
        }
    }

    /// <summary>
    /// Linear scan; the first entry whose matchIndex equals index is returned, or null after a log.
    /// </summary>
    public ProgramAssetData GetPorgramAssetDataByIndex(int index)
    {
        foreach (ProgramAssetData data in programAssetDatas)
        {
            if (index == data.matchIndex)
            {
                return data;
            }
        }
        Debug.LogError("沒有取得對應的編號LevelAssetData : " + index);
        return null;
    }

    /// <summary>
    /// Linear scan on each level's index field; for example GetLevelAssetDataByIndex(3) returns the
    /// first level whose index is 3, or null.
    /// </summary>
    public LevelAssetData GetLevelAssetDataByIndex(int index)
    {
        foreach (LevelAssetData data in levelAssetDatas)
        {
            if (index == data.index)
            {
                return data;
            }
        }
        Debug.LogError("沒有取得對應的編號LevelAssetData : " + index);
        return null;
    }

    public int GetLevelAssetDataNum()
    {
        return levelAssetDatas.Count;
    }

    public List<LevelAssetData> GetLevelAssetData()
    {
        // Returns the live list, so changes a caller makes also change this registry.
        return levelAssetDatas;
    }

    public string GetLanguageAssetData(string bigTag, string tag, bool isCanYellow = true)
    {
        // "langKeyWords" is served by MyGame.m.keyWordAsset instead of the dictionary; any other
        // bigTag is indexed directly and throws KeyNotFoundException when it is absent.
        if (bigTag == "langKeyWords")
        {
            return MyGame.m.keyWordAsset.GetContent(tag, isCanYellow);
        }

        return resLanguageAssetDataDic[bigTag].GetContent(tag, isCanYellow);
    }

    public string GetLanguageAssetDataReplace(string bigTag, string tag, bool isCanYellow, string replaceStr)
    {
        string str = "";
        if (bigTag == "langKeyWords")
        {
            str = MyGame.m.keyWordAsset.GetContent(tag, isCanYellow);
        }
        else
        {
            str = resLanguageAssetDataDic[bigTag].GetContent(tag, isCanYellow);
        }
        // Replaces every "{r0}"; for example content "Gain {r0} gold" with replaceStr "5" becomes
        // "Gain 5 gold".
        str = str.Replace("{r0}", replaceStr);
        return str;
    }

    public void RefreshAllLanguageAssetData()
    {
        // Re-runs Init on each loaded language asset; the keyword asset on MyGame.m is not touched
        // here.
        foreach (LanguageAssetData asset in resLanguageAssetDataDic.Values)
        {
            asset.Init();
        }
    }

    public string[] GetLanguageAssetDataPackage(string bigTag, string tag)
    {
        Debug.Log(bigTag + " " + tag);
        // Indexes directly, so an unknown bigTag throws; GetLanguageAssetDataInBattle does the
        // same lookup and differs only in what it logs.
        return resLanguageAssetDataDic[bigTag].GetContentPackage(tag);
    }

    public string[] GetLanguageAssetDataInBattle(string bigTag, string tag)
    {
        Debug.Log(tag);
        return resLanguageAssetDataDic[bigTag].GetContentPackage(tag);
    }

    public Dictionary<string, string> GetLanguageAssetOnly(string bigTag)
    {
        return resLanguageAssetDataDic[bigTag].GetDictionary();
    }

    public EquipmentAssetData GetEquipmentAssetData(string tagName)
    {
        // Pattern shared by the getters below: a missing key raises KeyNotFoundException, which is
        // caught, logged and turned into null; a null key's ArgumentNullException lands in the
        // same catch.
        try
        {
            return resEquipmentAssetDataDic[tagName];
        }
        catch
        {
            Debug.LogError(tagName);
            return null;
        }
    }

    public MusicAssetData GetMusicAssetData(string tagName)
    {
        try
        {
            return resMusicAssetDataDic[tagName];
        }
        catch
        {
            Debug.LogError(tagName);
            return null;
        }
    }

    public BigImageAssetData GetBigImageAssetData(string matchName)
    {
        try
        {
            return resBigImageAssetDataDic[matchName];
        }
        catch
        {
            // tag in this message is the Component.tag of this object, not a parameter.
            Debug.LogError("沒找到BigImageAssetData檔案 " + matchName + " " + tag);
            return null;
        }
    }

    public Sprite GetSprite(string className, string tag)
    {
        try
        {
            // Two-level lookup; a missing className or a missing sprite tag both end in the catch
            // and return null.
            return resSpriteAssetDataDic[className].dic[tag];
        }
        catch
        {
            Debug.LogError("沒找到檔案 " + className + " " + tag);
            return null;
        }

    }

    public FireBehavie GetFireBehavie(string tagName)
    {
        try
        {
            return resFireBehavieDic[tagName];
        }
        catch
        {
            Debug.LogError("找不到:" + tagName);
            return null;
        }
    }

    public EnityAssetData ReadData(string tagName)
    {
        EnityAssetData obj = ScriptableObject.CreateInstance<EnityAssetData>();
        // TryGetValue sets obj to null on a miss, replacing the instance created above, so an
        // unknown tag returns null after the log.
        resEnityAssetDataDic.TryGetValue(tagName, out obj);
        if (obj == null)
        {
            Debug.LogError("沒找到:" + tagName);
        }
        return obj;
    }

    public void DebugEnityCheckObjectValue()
    {
        // Logs the rotateAxis of each bullet sample and each indexed prefab that has a
        // CommonRotate in its children.
        foreach (var v in resFireBehavieDic)
        {
            CommonRotate rotate = v.Value.bulletSample.GetComponentInChildren<CommonRotate>();
            if (rotate != null)
                Debug.Log(string.Format("{0}:{1}", v.Value.bulletSample.name, rotate.rotateAxis));
        }
        foreach (var v in resDic)
        {
            CommonRotate rotate = v.Value.GetComponentInChildren<CommonRotate>();
            if (rotate != null)
                Debug.Log(string.Format("{0}:{1}", v.Value.name, rotate.rotateAxis));
        }
    }

    public EventAssetData GetEventAssetData(string key)
    {//event_LV101

        try
        {
            return eventAssetDatasDic[key];
        }
        catch
        {
            Debug.LogError(key);
            return null;
        }
    }

    public GameObject GetObjectSource(string key)
    {
        try
        {
            return resDic[key];
        }
        catch
        {
            Debug.LogError(key);
            return null;
        }
    }

    /// <summary>
    /// Indexed directly, so a missing key throws instead of returning null.
    /// </summary>
    public TextAsset GetTextSource(string key)
    {
        Debug.Log(key);
        return resTxtAssetDic[key];
    }

    public MapZone GetMapZonesSource(string key)
    {
        Debug.Log(key);
        // Indexed directly; only zones from mapZonesRes are present.
        return resMapZonesDic[key];
    }

    public UnlockItemAssetData[] GetUnlockItemByAccessType(UnlockItemAccessType unlockItemAccessType)
    {
        List<UnlockItemAssetData> someUnlockItems = new List<UnlockItemAssetData>();
        // Builds a new array on each call, in dictionary enumeration order.
        foreach (UnlockItemAssetData asset in resUnlockItemAssetData.Values)
        {
            if (asset.unlockItemAccessType == unlockItemAccessType)
            {
                someUnlockItems.Add(asset);
            }
        }
        return someUnlockItems.ToArray();
    }

    public UnlockItemAssetData[] GetAchievements(bool isIncludeHide = false)
    {
        List<UnlockItemAssetData> unlockItems = new List<UnlockItemAssetData>();
        // Returns unlock items, not AchievementAssetData; hidden items are left out unless
        // isIncludeHide is true.
        foreach (UnlockItemAssetData asset in resUnlockItemAssetData.Values)
        {
            if (isIncludeHide)
            {
                unlockItems.Add(asset);
            }
            else
            {
                if (asset.isHide == false)
                {
                    unlockItems.Add(asset);
                }
            }
        }

        return unlockItems.ToArray();
    }

    public AchievementAssetData GetAchievementAssetDataDic(string tag)
    {
        AchievementAssetData obj = null;
        // A miss returns null with no log, unlike the try/catch getters.
        resAchievementAssetDataDic.TryGetValue(tag, out obj);
        return obj;
    }

    public SoundAssetData GetSoundAssetData(string tag)
    {
        try
        {
            return resSoundAssetDataDic[tag];
        }
        catch
        {
            Debug.LogError("ErrotSoundTag:" + tag);
            return null;
        }
    }

    public FontAssetData GetFontAssetData(FontTag fontTag)
    {
        try
        {
            // Keyed by the enum value, so the log prints the enum name.
            return resFontAssetDataDic[fontTag];
        }
        catch
        {
            Debug.LogError("ErrotFontTag:" + fontTag);
            return null;
        }
    }

    public void DebugShowAssetData()
    {
        string str = "";
        // Logs four blocks: level entity tags, then music and sound tags together, then event
        // names, then entity tags.
        foreach (LevelAssetData data in levelAssetDatas)
        {
            str += data.enityData.tagName + "\n";
        }

        Debug.Log(str);

        str = "";
        foreach (var v in resMusicAssetDataDic)
        {
            str += v.Value.tagName + "\n";
        }
        foreach (var v in resSoundAssetDataDic)
        {
            str += v.Value.tag + "\n";
        }

        Debug.Log(str);

        str = "";
        foreach (var v in eventAssetDatas)
        {
            str += v.tagEventName + "\n";
        }
        Debug.Log(str);
        str = "";
        foreach (var v in resEnityAssetDataDic)
        {
            str += v.Value.enityData.tagName + "\n";
        }
        Debug.Log(str);
    }

    /// <summary>
    /// for 工具開發用
    /// </summary>
    public List<string> DebugGetLanguageAssetDataPackage(string bigTag, int pickIndex = 1)
    {
        // Picks the text asset for MyGame.m.language and returns column pickIndex of every
        // tab-split line; for "key\tHello" and pickIndex 1 the entry is "Hello". A language
        // outside the switch leaves txt null, and a line with too few columns throws
        // IndexOutOfRangeException.
        List<string> result = new List<string>();
        System.IO.StringReader sr = null;
        LanguageAssetData language = resLanguageAssetDataDic[bigTag];
        TextAsset txt = null;
        switch (MyGame.m.language)
        {
            case Language.CH:
                txt = language.asset_CH;
                break;
            case Language.CH_Simple:
                txt = language.asset_CH_Simple;
                break;
            case Language.EN:
                txt = language.asset_EN;
                break;
            case Language.JP:
                txt = language.asset_JP;
                break;
            case Language.RUS:
                txt = language.asset_RUS;
                break;
            case Language.KR:
                txt = language.asset_KR;
                break;
        }
        sr = new System.IO.StringReader(txt.text);
        while (true)
        {
            string strdata = sr.ReadLine();
            if (strdata == null)
            {
                break;
            }
            string[] splitText = strdata.Split('\t');
            result.Add(splitText[pickIndex]);
        }
        return result;
    }

    /// <summary>
    /// Name to prefab map, filled from both inspector arrays and from entity data keyed by resName.
    /// </summary>
    Dictionary<string, GameObject> resDic = new Dictionary<string, GameObject>();
    Dictionary<string, TextAsset> resTxtAssetDic = new Dictionary<string, TextAsset>();
    Dictionary<string, AudioClip> resAudioSoundDic = new Dictionary<string, AudioClip>();
    Dictionary<string, MapZone> resMapZonesDic = new Dictionary<string, MapZone>();
    /// <summary>
    /// Bullet behaviours keyed by tagName; DebugEnityCheckObjectValue reads each one's
    /// bulletSample.
    /// </summary>
    Dictionary<string, FireBehavie> resFireBehavieDic = new Dictionary<string, FireBehavie>();
    Dictionary<string, EquipmentAssetData> resEquipmentAssetDataDic = new Dictionary<string, EquipmentAssetData>();
    Dictionary<string, EventAssetData> eventAssetDatasDic = new Dictionary<string, EventAssetData>();
    Dictionary<string, MusicAssetData> resMusicAssetDataDic = new Dictionary<string, MusicAssetData>();
    Dictionary<string, LanguageAssetData> resLanguageAssetDataDic = new Dictionary<string, LanguageAssetData>();
    Dictionary<string, BigImageAssetData> resBigImageAssetDataDic = new Dictionary<string, BigImageAssetData>();
    Dictionary<string, SpriteAssetData> resSpriteAssetDataDic = new Dictionary<string, SpriteAssetData>();
    Dictionary<string, UnlockItemAssetData> resUnlockItemAssetData = new Dictionary<string, UnlockItemAssetData>();
    Dictionary<string, AchievementAssetData> resAchievementAssetDataDic = new Dictionary<string, AchievementAssetData>();
    Dictionary<string, SoundAssetData> resSoundAssetDataDic = new Dictionary<string, SoundAssetData>();
    /// <summary>
    /// Entity data keyed by tagName; the first data registered for a tag is kept, and ReadData
    /// reads from it.
    /// </summary>
    Dictionary<string, EnityAssetData> resEnityAssetDataDic = new Dictionary<string, EnityAssetData>();
    Dictionary<FontTag, FontAssetData> resFontAssetDataDic = new Dictionary<FontTag, FontAssetData>();

    /// <summary>
    /// 所有關卡的原始資料
    /// </summary>
    [Header("關卡資料")]
    List<LevelAssetData> levelAssetDatas = new List<LevelAssetData>();

    /// <summary>
    /// 所有裝備的原始資料
    /// </summary>
    [Header("裝備資料")]
    List<EquipmentAssetData> equipmentAssetDatas = new List<EquipmentAssetData>();

    /// <summary>
    /// 所有子彈的原始資料
    /// </summary>
    [Header("子彈資料")]
    List<FireBehavie> bulletAssetDatas = new List<FireBehavie>();

    /// <summary>
    /// 所有音樂的原始資料
    /// </summary>
    [Header("音樂資料")]
    List<MusicAssetData> musicAssetDatas = new List<MusicAssetData>();

    /// <summary>
    /// 所有語言的原始資料
    /// </summary>
    [Header("文字資料")]
    List<LanguageAssetData> languageAssetDatas = new List<LanguageAssetData>();

    /// <summary>
    /// 角色資料
    /// </summary>
    [Header("程式角色資料")]
    List<ProgramAssetData> programAssetDatas = new List<ProgramAssetData>();

    /// <summary>
    /// 所有立繪的圖檔
    /// </summary>
    [Header("立繪資料")]
    List<BigImageAssetData> bigImageAssetDatas = new List<BigImageAssetData>();

    List<SpriteAssetData> spriteAssetDatas = new List<SpriteAssetData>();

    [Header("解鎖項目")]
    List<UnlockItemAssetData> unlockItemAssetData = new List<UnlockItemAssetData>();

    [Header("成就項目")]
    List<AchievementAssetData> achievementAssetData = new List<AchievementAssetData>();

    [Header("成就項目")]
    List<SoundAssetData> soundAssetDatas = new List<SoundAssetData>();

    /// <summary>
    /// One WaitForEndOfFrame instance is reused by every wait loop, so no new object is created per
    /// frame.
    /// </summary>
    UnityEngine.WaitForEndOfFrame waitForEndOfFrame = new WaitForEndOfFrame();
    /// <summary>
    /// Static, so every instance shares it; it is set to false only when a load runs to its end.
    /// </summary>
    public static bool isFirstLoad = true;
}
