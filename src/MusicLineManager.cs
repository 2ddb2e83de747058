/*
 * Turns one beat entry of a music level into a scene object or a command on an existing one.
 * CreateBeat branches on the beat's type. Boss-main beats either spawn the single boss or forward
 * an action to it. Missiles, monsters and permanent objects are reused from the enity pool manager
 * when possible, and otherwise instantiated and registered with it. Energy and plain objects are
 * always instantiated. Boss action beats call currentBossMain directly, so a spawning boss beat
 * has to come first.
 */
using UnityEngine;
using System.Collections.Generic;

public class MusicLineManager : MonoBehaviour
{
    private float feq = 1.0f;

    private float count;

    /// <summary>
    /// Awake overwrites this with 1, so any serialized value is replaced when the component wakes.
    /// </summary>
    [HideInInspector]
    public float preTime;

    [HideInInspector]
    public float adjustDelayTime;

    public List<BossBase> currentBossPartList = new List<BossBase>();
    public List<Enity> allEntsList = new List<Enity>();
    /// <summary>
    /// Sets the timing values before Start logs preTime.
    /// </summary>
    private void Awake()
    {
        preTime = 1f;
        adjustDelayTime = 0;
    }

    void Start()
    {
        Debug.Log($"preTime : {preTime}");
    }

    /// <summary>
    /// Returns the Enity on the new or reused object. It returns null for boss-main beats, for
    /// actions sent to an already placed permanent object, for unhandled types and for failed
    /// creation.
    /// </summary>
    public Enity CreateBeat(KeyBeatData beatData)
    {
        GameObject enity = null;
        // Asset data is looked up by the beat's tag; most branches then instantiate from
        // data.enityData.resName.
        EnityAssetData data = MyGame.m.resDataBase.ReadData(beatData.tagName);
        bool isInPool = false;
        bool isMonster = false;

        switch (beatData.type)
        {
            case MonsterType.bossMain:
                switch(beatData.actionType)
                {
                    case MonsterActionType.NULL:
                        // Only one boss main is kept, so a spawn beat that arrives while a boss is
                        // active does nothing.
                        if(MyGame.m.toolLoadMusicLevel.currentBossMain != null)
                        {
                            break;
                        }
                        else if(MyGame.m.toolLoadMusicLevel.currentBossMain == null)
                        {
                            enity = Instantiate(MyGame.m.resDataBase.GetObjectSource(data.enityData.resName), beatData.bornPos, Quaternion.identity);
                            var thisMain = enity.GetComponent<BossMain>();
                            if(thisMain)
                            {
                                Debug.LogError("創造了BOSS");
                                // The boss is registered on the level loader before ResetBoss, and
                                // every later action beat reaches it through that reference.
                                MyGame.m.toolLoadMusicLevel.currentBossMain = thisMain;
                                MyGame.m.toolLoadMusicLevel.currentBossMain.ResetBoss();
                            }
                            else
                            {
                                Debug.LogError("這個物件不是BossMain");
                            }
                            
                        }
                        break;
                    case MonsterActionType.BornTailPoint:
                        // actionArgs[0] is truncated to int, and actionArgs[1] and [2] form the
                        // Vector2 argument.
                        MyGame.m.toolLoadMusicLevel.currentBossMain.CreateEnergy((int)beatData.actionArgs[0], new Vector2(beatData.actionArgs[1],beatData.actionArgs[2]));
                        break;
                    case MonsterActionType.RecoverHP:
                        MyGame.m.toolLoadMusicLevel.currentBossMain.RecoverHpByProcess();
                        break;
                    case MonsterActionType.Action:
                        MyGame.m.toolLoadMusicLevel.currentBossMain.Action((int)beatData.actionArgs[0]);
                        break;
                    case MonsterActionType.MoveTo:
                        MyGame.m.toolLoadMusicLevel.currentBossMain.MoveTo(new Vector2(beatData.actionArgs[0], beatData.actionArgs[1]), beatData.actionArgs[2]);
                        break;
                    case MonsterActionType.AutoCreatePoint:
                        bool isAddWall = false;
                        // The flag is stored as a float: exactly 1 gives true, and 0 or 2 give
                        // false.
                        if(beatData.actionArgs[0] == 1)
                        {
                            isAddWall = true;
                        }
                        Debug.Log("轉化結果:" + (int)beatData.actionArgs[1]);
                        // This action needs seven arguments, indices 0 to 6; index 1 is truncated
                        // to int.
                        MyGame.m.toolLoadMusicLevel.currentBossMain.AutoCreateEnergySetting(isAddWall, (int)beatData.actionArgs[1], beatData.actionArgs[2], beatData.actionArgs[3], beatData.actionArgs[4], beatData.actionArgs[5], beatData.actionArgs[6]);
                        break;
                    case MonsterActionType.EnterBreakState:
                        break;
                }
                // Every bossMain beat leaves here, so none reaches the Enity lookup at the end.
                return null;
            case MonsterType.notMonsterBase:
                // Parented under the pool manager's transform but never added to the pool.
                enity = Instantiate(MyGame.m.resDataBase.GetObjectSource(data.enityData.resName), beatData.bornPos, Quaternion.identity,MyGame.m.enityPoolManager.transform);
                break;
            case MonsterType.missile:
                // Missiles always try the pool first, whatever isUsePool says, keyed by the
                // asset's tag rather than the beat's tag.
                MissileBase missile = MyGame.m.enityPoolManager.GetItemFromPool(data.enityData.tagName) as MissileBase;
                if (missile != null)
                {
                    isInPool = true;
                    missile.Reborn(beatData.bornPos,Vector2.zero, MyGame.m.enityPoolManager.transform);
                    enity = missile.gameObject;
                }
                else
                {
                    isInPool = false;
                    EnityAssetData md = MyGame.m.resDataBase.ReadData(data.enityData.tagName);
                    if (md != null)
                    {
                        // On a pool miss the prefab comes from GetGameObject, not GetObjectSource
                        // as in the other branches.
                        enity = Instantiate(md.enityData.GetGameObject(), beatData.bornPos, Quaternion.identity, MyGame.m.enityPoolManager.transform);
                        missile = enity.GetComponent<MissileBase>();
                        missile.SetTagName(data.enityData.tagName);
                        // The new missile joins the pool so later missile beats with this tag can
                        // reuse it.
                        MyGame.m.enityPoolManager.AddToPool(missile);
                    }
                    
                }

                break;
            case MonsterType.common:
            case MonsterType.region:
            case MonsterType.bomber:
                // isMonster becomes true only on a pool hit, and only when the asset allows
                // pooling.
                MonsterBase mb = null;
                if (data.enityData.isUsePool)
                {
                    mb = MyGame.m.enityPoolManager.GetItemFromPool(data.enityData.tagName) as MonsterBase;
                    if (mb != null)
                    {
                        isMonster = true;
                    }
                }

                if (isMonster)
                {
                    enity = mb.gameObject;
                    mb.Reborn(beatData.bornPos);
                }
                else
                {
                    enity = Instantiate(MyGame.m.resDataBase.GetObjectSource(data.enityData.resName), beatData.bornPos, Quaternion.identity,MyGame.m.enityPoolManager.transform);
                    mb = enity.GetComponent<MonsterBase>();
                    // Fresh instances join the pool only when pooling is enabled; otherwise every
                    // beat instantiates a new one.
                    if (data.enityData.isUsePool)
                    {
                        MyGame.m.enityPoolManager.AddToPool(mb);
                    }
                }

                // Native arguments apply only to plain spawn beats (actionType NULL), and they are
                // set before Init.
                if (beatData.actionType == MonsterActionType.NULL)
                    mb.SetValue(beatData.nativeArgs);
                mb.Init(beatData.bornPos, data);
                break;



            case MonsterType.energy:
                // Energy is neither pooled nor parented, so each beat creates a new root object.
                enity = Instantiate(MyGame.m.resDataBase.GetObjectSource(data.enityData.resName), beatData.bornPos, Quaternion.identity);
                Energy energy = enity.GetComponent<Energy>();
                energy.Init(beatData.bornPos, data);
                // An optional modifier applied after Init; other action types keep the defaults
                // from Init.
                switch (beatData.actionType)
                {
                    case MonsterActionType.Scattering:
                        energy.Scattering(beatData.actionArgs[0], beatData.actionArgs[1]);
                        break;
                    case MonsterActionType.CustomTipTime:
                        energy.OverrideTipTime(beatData.actionArgs[0]);
                        break;
                }
                break;
            case MonsterType.permanent:
                // The lookup uses position and tag, so a later beat with the same tag at the same
                // spot acts on the existing object instead of making a duplicate.
                PermanentObject permanent = MyGame.m.enityPoolManager.GetPermanentInPool(beatData.bornPos, beatData.tagName);
                if (permanent != null)
                {
                    isInPool = true;
                }

                if (isInPool)
                {
                    switch(beatData.actionType)
                    {
                        case MonsterActionType.On:
                            // A single argument is passed through, and any other count passes -1,
                            // e.g. two arguments give ActionOn(-1).
                            if (beatData.actionArgs.Length == 1)
                                permanent.ActionOn(beatData.actionArgs[0]);
                            else
                                permanent.ActionOn(-1);
                            break;
                        case MonsterActionType.Off:
                            permanent.ActionOff();
                            break;
                        case MonsterActionType.RotateOnce:
                            permanent.RotateOnce(beatData.actionArgs[0], beatData.actionArgs[1]);
                            break;
                        case MonsterActionType.AutoRotateSwitch:
                            // The second argument is fixed at 10 for every switch beat.
                            permanent.AutoRotateSwitch((int)beatData.actionArgs[0], 10);
                            break;
                        case MonsterActionType.Action:
                            permanent.TriggerAction();
                            break;
                        default:
                            break;
                    }
                    // This leaves the outer switch with enity still null, so the final check
                    // returns null.
                    break;
                }
                // The first beat for a position and tag creates, initializes and pools the object;
                // its actionType is not applied.
                enity = Instantiate(MyGame.m.resDataBase.GetObjectSource(data.enityData.resName), beatData.bornPos, Quaternion.identity);
                permanent = enity.GetComponent<PermanentObject>();
                permanent.Init(beatData.bornPos, data);
                MyGame.m.enityPoolManager.AddToPool(permanent);
                break;
            default:
                Debug.LogError(this.name + ":呒有被處理");
                break;
        }
        // Reached when no branch produced an object, e.g. a missile pool miss whose asset lookup
        // returned null.
        if (enity == null)
        {
            Debug.LogError("沒有被創造:" + beatData.tagName);
            return null;
        }
        return enity.GetComponent<Enity>();
    }
}
