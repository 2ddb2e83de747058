/*
 * Runs a boss during battle. Init reads the current level's data, builds cumulative phase
 * thresholds, scales max HP by difficulty, spawns energy-reborn markers and links the IBossBehavie
 * component. Update then calls that component's CustomUpdate every frame. Damage goes through
 * Hurt, which checks invincibility, drama, a registered HP condition and shields before it
 * subtracts HP and clamps it to the current stack's minHp. OnBreaking moves to the next phase,
 * grants two seconds of invincibility and clears bullets, missiles, bombers and energy from the
 * field. Energy pickups are spawned by AutoCreateEnergyUpdate in the mode that
 * AutoCreateEnergySetting chooses, while movement, facing, animation triggers and weakness points
 * are exposed as commands.
 */
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System;
using UnityEngine;
using DG.Tweening;
using UnityEngine.Events;

/// <summary>
/// Unity adds a BossBehavie next to this component, and Init later finds the behaviour through the
/// IBossBehavie interface.
/// </summary>
[RequireComponent(typeof(BossBehavie))]
public class BossMain : BossBase
{
    /// <summary>
    /// Target of a non-smooth move, which Update steps toward while isMoveBySelf is set.
    /// </summary>
    private Vector2 moveTargetPos;
    /// <summary>
    /// In non-smooth moves this is the speed in units per second; a smooth MoveTo stores the
    /// duration here instead.
    /// </summary>
    private float moveSpeed;
    private bool isMoveBySelf = false;

    Vector2 currentVelocity;

    IBossBehavie IbossBehavie;
    /// <summary>
    /// The single energy spawned in reborn mode (autoEnergyFeq == -1). No new one is spawned while
    /// this is non-null.
    /// </summary>
    private Energy currentEnergy;

    [HideInInspector]
    public Vector2[] energryRebornPosArray;
    /// <summary>
    /// One marker entity per reborn position, created in Init; AutoCreateEnergySetting and
    /// RefreshEnergyRebornVisable switch them on and off.
    /// </summary>
    private Enity[] energyRebornPos; 
    /// <summary>
    /// Shuffled copy of energryRebornPosArray, rebuilt each time energryRebornIndex returns to 0.
    /// </summary>
    private Vector2[] energryRebornPosShuffle;
    private int energryRebornIndex = 0;
    /// <summary>
    /// The position of the last spawn, kept so the same spot is not used twice in a row.
    /// </summary>
    private Vector2 preEnergryRebornPos;
    /// <summary>
    /// The stand's tailDataNum at the last SyncStandTailSum; Update resyncs when the live count
    /// drops below it.
    /// </summary>
    private int preStandEnergy = 0;
    /// <summary>
    /// When non-null, only shuffled positions equal to one of these points are used for reborn
    /// spawns.
    /// </summary>
    private Vector2[] allowArray = null;
    private bool isPlayAnimMove = false;
    /// <summary>
    /// Entity name for spawned energy; if null or empty, the spawn code falls back to a fixed name.
    /// </summary>
    string registeredEnergyName = "mEnergyImmortal";
    bool hasInit = false;
    string preAnimName = null;
    /// <summary>
    /// When set, the next Action call resumes attack mode with index -1 whatever index it is given,
    /// then clears this flag.
    /// </summary>
    public bool isContinueBattle = false;

    public bool isFaceFlip;
    [HideInInspector]
    public float invincibleEffectCount = 0;
    /// <summary>
    /// Seconds of invincibility left, counted down in Update.
    /// </summary>
    public float invincibleCount = 0;

    [HideInInspector]
    public Dictionary<string, List<string>> contentDic;

    /// <summary>
    /// Set with RegisterOnHurtWhenCondition and cleared by OnBreaking. While active, a hit that
    /// would take the stack percentage to conditionHpRateValue or below is refused, and
    /// onHurtWhenCondition runs.
    /// </summary>
    bool isActiveHurtCondition;
    Action onHurtWhenCondition;
    float conditionHpRateValue;

    [HideInInspector]
    public bool isBlockFlip = false;
    /// <summary>
    /// Born-standby state: hasBornStandby is set while an energy exists, and when it disappears
    /// isBornStandby delays the next spawn by bornStandbyTime seconds.
    /// </summary>
    bool hasBornStandby;
    bool isBornStandby;
    const float bornStandbyTime = 0.25f;
    float bornStandbyCount;
    

    public override void Init()
    {
        // Everything below depends on this level entry, including HP, reborn positions, attack
        // boxes and language data.
        levelData = MyGame.m.resDataBase.GetLevelAssetDataByIndex(MyGame.m.currentLevelIndex);
        processDatas.Clear();
        // processDatas becomes a running sum. For example, [0.25, 0.25, 0.5] yields [0.25, 0.5,
        // 1.0], and the final total v is what gets checked against 1.
        float v = 0;
        for (int i = 0; i < levelData.processDatas.Length; i++)
        {
            v += levelData.processDatas[i];
            processDatas.Add(v);
        }
        // An exact float comparison that only logs; initialisation goes on either way.
        if(v != 1)
        {
            Debug.LogError("總和不為1");
        }
        else
        {
            Debug.Log("轉換成累積式:" + processDatas.Count);
        }

        //難度加成
        float difficultyDamageRatio = 1;
        // The ratio multiplies max HP for every level except index 0. Difficulty 0 and 1 keep 1x,
        // 2 gives 1.15x and 3 gives 1.4x. For example, hpMax 1000 at difficulty 3 becomes 1400.
        // Any other difficulty value leaves 1.
        if(levelData.index != 0)
        {
            switch (MyGame.difficultyValue)
            {
                case 0:
                    difficultyDamageRatio = 1f;
                    break;
                case 1:
                    difficultyDamageRatio = 1f;
                    break;
                case 2:
                    difficultyDamageRatio = 1.15f;
                    break;
                case 3:
                    difficultyDamageRatio = 1.4f;
                    break;
            }
        }
        else
        {
            difficultyDamageRatio = 1;
        }


        // hp, hpMax and stableHp all start at the scaled maximum.
        hp = hpMax = levelData.hpMax * difficultyDamageRatio;
        stableHp = hpMax;

        energryRebornPosArray = levelData.energryRebornPos;

        // The markers start hidden until AutoCreateEnergySetting shows all of them or just the
        // allowed ones.
        energyRebornPos = new Enity[energryRebornPosArray.Length];
        for (int i = 0; i < energryRebornPosArray.Length; i++)
        {
            energyRebornPos[i] = MyGame.m.toolLoadMusicLevel.CreateEnity("mEnergyRebornPos", energryRebornPosArray[i], null);
        }
        HideAllEnergyReborn();

        // SetBehavie must come before RefreshAttackBox so that the behaviour knows its boss when
        // it loads the current phase's attack box.
        IbossBehavie = GetComponent<IBossBehavie>();
        IbossBehavie.SetBehavie(this);
        IbossBehavie.RefreshAttackBox(levelData.attackSkillBoxs[currentProcess]);

        if (spriteObject)
        {
            if (spriteRenderer == null)
            {
                spriteRenderer = spriteObject.GetComponentInChildren<SpriteRenderer>();
            }
            // Instantiate gives this boss its own copy of the shared HSV material. origiMaterial
            // records the material in use so that DoAction and CancelAction can restore it after
            // shake materials.
            if (!isUseCustomMat)
            {
                ChangeMat(Instantiate(MyGame.m.resDataBase.commonHSVMat));
            }
            origiMaterial = spriteRenderer.material;
        }
        anim = GetComponent<Animator>();
        moveTargetPos = transform.position;
        if (spriteObject != null && spriteAnim == null)
        {
            spriteAnim = spriteObject.GetComponent<Animator>();
        }

        // Collects the indices of attack boxes flagged as continue points.
        continuePoints.Clear();
        for (int i = 0; i < levelData.attackSkillBoxs.Length; i++)
        {
            if (levelData.attackSkillBoxs[i].isTheContinuePoint)
            {
                continuePoints.Add(i);
            }
        }


        foreach (var item in weaknessPoints)
        {
            item.Init();
        }
        // DelayHideWeaknessPoint does nothing unless isShowWeakiness is already set, so this only
        // hides points that were left showing.
        DelayHideWeaknessPoint();
        base.Init();
        // hasInit is set only after base.Init, so Action refuses to run until setup is complete.
        hasInit = true;
        if (spriteRenderer != null)
        {
            originColor = spriteRenderer.color;
        }
        Debug.Log(levelData.tagName);
        // Registers the language package's "inBattleBubble" lines with the bubble manager; if the
        // package or that key is missing, null is registered.
        contentDic = AngleTool.LoadStringArray(MyGame.m.resDataBase.GetLanguageAssetDataPackage("langBossInBattle", levelData.tagName));
        if (contentDic.Keys.Count > 0)
        {
            List<string> inbattleBubble = new List<string>();
            if(contentDic.TryGetValue("inBattleBubble",out inbattleBubble))
            {
                MyGame.m.bubbleManager.Registered(inbattleBubble.ToArray());
            }
            else
            {
                MyGame.m.bubbleManager.Registered(null);
            }
        }
        else
        {
            MyGame.m.bubbleManager.Registered(null);
        }
    }

    protected override void Update()
    {
        // A stopped or dead boss skips everything, base.Update included.
        if (stopAction) return;
        if (isDead) return;

        // Cached every frame for BossHeartDis and for damage text and effects in OnBreaking.
        heartPos = heart.transform.position;

        // Records whether layer 0 of the sprite animator is in the "stay" state.
        if (spriteAnim != null && spriteAnim.GetCurrentAnimatorStateInfo(0).IsName("stay"))
        {
            if (preAnimName != "stay")
            {
                preAnimName = "stay";
            }
        }
        else
        {
            if (preAnimName != "others")
            {
                preAnimName = "others";
            }
        }
        if (isMoveBySelf)
        {
            transform.position = Vector2.MoveTowards(transform.position, moveTargetPos, moveSpeed * Time.deltaTime);
        }
        AutoCreateEnergyUpdate();
        IbossBehavie.CustomUpdate();

        // In ignore-metronome mode, HP is recomputed from the stand's tail count whenever that
        // count falls below the last synced value.
        if (MyGame.m.isIgnoreMetronomeMode && preStandEnergy > MyGame.m.stand.tailDataNum)
        {
            SyncStandTailSum();
        }
        // In this mode F12 drops HP to the current stack's floor and breaks at once.
        if(MyGame.m.isEvtadexMode && Input.GetKeyDown(KeyCode.F12))
        {
            hp = bossHpStackDatas[currentProcessReverse].minHp;
            stableHp = bossHpStackDatas[currentProcessReverse].minHp;
            OnBreaking();
        }

        //無敵更新
        if (invincible)
        {
            InvincibleEffect();
            if (invincibleCount > 0)
            {
                invincibleCount -= Time.deltaTime;
            }
            else
            {
                InvincibleEnd();
                isLockNewAction = false;
            }
        }
        //無敵更新


        base.Update();
    }

    /// <summary>
    /// Refills HP to the maximum of the stack selected by currentProcessReverse.
    /// </summary>
    public void RefreshHpStack()
    {
        hp = bossHpStackDatas[currentProcessReverse].maxHp;
        stableHp = bossHpStackDatas[currentProcessReverse].maxHp;
    }

    public void ClearBattlefield()
    {
        MyGame.m.toolLoadMusicLevel.CommandDeadLevelByClass<Bullet>(false);
        MyGame.m.toolLoadMusicLevel.CommandDeadLevelByClass<MissileBase>(false);
        MyGame.m.toolLoadMusicLevel.CommandDeadLevelByClass<Bomber>(false);
        MyGame.m.toolLoadMusicLevel.CommandDeadLevelByClass<Energy>(false);
        MyGame.m.stand.ClearAllBombBall();
    }

    /// <summary>
    /// Runs every frame from Update once CheckEnergyCanCreate allows it.
    /// </summary>
    protected void AutoCreateEnergyUpdate()
    {
        if (!CheckEnergyCanCreate()) return;

        float effectTime = autoEnergyFeq;

        
        // A frequency of -1 selects reborn mode, where only one energy exists at a time; any other
        // value spawns energy periodically.
        if ((-1f).Equals(effectTime))
        {
            
            // hasBornStandby was set on frames when an energy existed. On the first frame it is
            // gone, a 0.25 s wait starts, and each frame returns until the wait runs out.
            if (currentEnergy == null)
            {
                if(hasBornStandby)
                {
                    isBornStandby = true;
                    hasBornStandby = false;
                    bornStandbyCount = bornStandbyTime;
                }

                if(isBornStandby)
                {
                    bornStandbyCount -= Time.deltaTime;
                    if(bornStandbyCount < 0)
                    {
                        isBornStandby = false;
                        bornStandbyCount = 0;
                    }
                    else
                    {
                        return;
                    }
                }

                if (energryRebornPosArray.Length != 0)
                {


                    // Wraps the index after earlier increments or after ForceChange replaced the
                    // array.
                    if (energryRebornIndex >= energryRebornPosArray.Length)
                    {
                        energryRebornIndex = 0;
                    }

                    // Reshuffles at the start of each pass: ordering by a fresh Guid per element
                    // gives a random order.
                    if (energryRebornIndex == 0)
                    {
                        var sequence = energryRebornPosArray.OrderBy(item => Guid.NewGuid());
                        energryRebornPosShuffle = sequence.ToArray();
                    }

                    // A position outside allowArray is skipped for one frame. For example, with 4
                    // positions and 1 allowed, up to 3 frames pass before a spawn.
                    if (allowArray != null)
                    {
                        bool b = true;
                        foreach (var item in allowArray)
                        {
                            if (energryRebornPosShuffle[energryRebornIndex] == item)
                            {
                                b = false;
                                break;
                            }
                        }
                        if (b)
                        {
                            energryRebornIndex++;
                            if (energryRebornIndex >= energryRebornPosArray.Length)
                            {
                                energryRebornIndex = 0;
                            }
                            return;
                        }
                    }

                    Vector2 targetPos = energryRebornPosShuffle[energryRebornIndex];

                    // Prevents spawning on the same spot twice in a row when another allowed spot
                    // exists. The index is wrapped on the next frame.
                    if (preEnergryRebornPos == targetPos && energryRebornPosShuffle.Any(p => p != targetPos && (allowArray == null || allowArray.Any(a => a == p))))
                    {
                        energryRebornIndex++;
                        return;
                    }

                    // Reborn mode falls back to "mEnergyImmortal" when no name is registered.
                    if (string.IsNullOrEmpty(registeredEnergyName))
                    {
                        currentEnergy = MyGame.m.toolLoadMusicLevel.CreateEnity("mEnergyImmortal", targetPos, null) as Energy;
                    }
                    else
                    {
                        currentEnergy = MyGame.m.toolLoadMusicLevel.CreateEnity(registeredEnergyName, targetPos, null) as Energy;
                    }
                    // Moves on to the next shuffled slot and remembers this spot for the repeat
                    // check.
                    energryRebornIndex++;
                    preEnergryRebornPos = targetPos;
                    return;
                }
                else
                {
                    // autoEnergyRect keeps the minimum world corner in x,y and the maximum corner
                    // in width,height, so Range(x, width) picks a point between the two corners.
                    float randX = UnityEngine.Random.Range(autoEnergyRect.x, autoEnergyRect.width);
                    float randY = UnityEngine.Random.Range(autoEnergyRect.y, autoEnergyRect.height);
                    Vector2 randPos = new Vector2(randX, randY);
                    if (string.IsNullOrEmpty(registeredEnergyName))
                    {
                        currentEnergy = MyGame.m.toolLoadMusicLevel.CreateEnity("mEnergy", randPos, null) as Energy;
                    }
                    else
                    {
                        currentEnergy = MyGame.m.toolLoadMusicLevel.CreateEnity(registeredEnergyName, randPos, null) as Energy;
                    }
                }
            }
            else
            {
                hasBornStandby = true;
            }
        }
        else
        {
            // Timed mode. AutoCreateEnergySetting starts the counter at feq, so the first batch
            // spawns on the next frame. With feq 3, later batches of autoEnergyNum come every 3 s,
            // all at one random point.
            autoEnergyCount += Time.deltaTime;
            if (autoEnergyCount > autoEnergyFeq)
            {
                float randX = UnityEngine.Random.Range(autoEnergyRect.x, autoEnergyRect.width);
                float randY = UnityEngine.Random.Range(autoEnergyRect.y, autoEnergyRect.height);
                Vector2 pos = new Vector2(randX, randY);
                autoEnergyCount = 0;
                CreateEnergy(autoEnergyNum, pos);
            }
        }


        
    }

    /// <summary>
    /// Spawns one "mEnergy" at a random point in autoEnergyRect; it is not tracked in
    /// currentEnergy.
    /// </summary>
    public void TestForCreateEnergy()
    {
        float randX = UnityEngine.Random.Range(autoEnergyRect.x, autoEnergyRect.width);
        float randY = UnityEngine.Random.Range(autoEnergyRect.y, autoEnergyRect.height);
        Vector2 randPos = new Vector2(randX, randY);
        MyGame.m.toolLoadMusicLevel.CreateEnity("mEnergy", randPos, null);
    }


    public bool CheckAutoEnergyActive()
    {
        return isAutoEnergy;
    }

    /// <summary>
    /// 目前只有爆裂前會用到
    /// </summary>
    /// <param name="isOverride"></param>
    /// <param name="allowArray"></param>
    public void ForceChange(bool isOverride, Vector2[] allowArray)
    {
        // This is a reference comparison: passing the array already in use changes nothing and
        // keeps the current index.
        if(allowArray == this.energryRebornPosArray)
        {
            return;
        }

        if(isOverride)
        {
            // An override uses the given positions; otherwise the level's own positions come back.
            energryRebornPosArray = allowArray;
        }
        else
        {
            energryRebornPosArray = levelData.energryRebornPos;
        }
        // Resetting to 0 makes the next reborn spawn reshuffle the new array.
        energryRebornIndex = 0;
    }

    /// <summary>
    /// With the defaults, reborn mode (feq -1) is on, with one energy inside 10% to 90% of the
    /// logic camera's viewport.
    /// </summary>
    public void AutoCreateEnergySetting(bool b = true, int num = 1, float feq = -1, float x = 0.1f, float y = 0.1f, float w = 0.9f, float h = 0.9f, Vector2[] allowArray = null, string registeredEnergyName = null)
    {
        isAutoEnergy = b;
        autoEnergyNum = num;
        autoEnergyFeq = feq;
        autoEnergyCount = feq;
        Debug.Log("Create:" + b);
        // Viewport corners become world corners. width and height hold the far corner's
        // coordinates, not sizes, as the spawn code expects.
        autoEnergyRect = new Rect(MyGame.m.logicCamera.ViewportToWorldPoint(new Vector2(x, y)).x, MyGame.m.logicCamera.ViewportToWorldPoint(new Vector2(x, y)).y, MyGame.m.logicCamera.ViewportToWorldPoint(new Vector2(w, h)).x, MyGame.m.logicCamera.ViewportToWorldPoint(new Vector2(w, h)).y);
        // Shows only the markers at allowed positions, or all markers, or hides them all when auto
        // energy is turned off.
        if (b)
        {
            this.allowArray = allowArray;
            if (allowArray != null)
            {
                RefreshEnergyRebornVisable(allowArray);
            }
            else
            {
                ShowAllEnergyReborn();
            }
        }
        else
        {
            this.allowArray = null;
            HideAllEnergyReborn();
        }
        this.registeredEnergyName = registeredEnergyName;
        // Turning auto energy off kills any living tracked energy.
        if (!b)
        {
            if (currentEnergy != null)
            {
                currentEnergy.Dead();
                currentEnergy = null;
            }
        }
        // The reference is cleared in every case, so in reborn mode a new energy can spawn on the
        // next frame even if an old one is still alive.
        currentEnergy = null;
    }

    /// <summary>
    /// Jumps straight to a phase: the behaviour is reset and loads that phase's attack box, actions
    /// are unlocked, HP is refilled to the new stack's max and the HP bar is refreshed.
    /// </summary>
    public void JumpProcess(int index)
    {
        NextProcess(index);
        IbossBehavie.OnBreaking();
        IbossBehavie.RefreshAttackBox(this.levelData.attackSkillBoxs[currentProcess]);

        IbossBehavie.StopAction();
        this.isLockNewAction = false;
        hp = bossHpStackDatas[currentProcessReverse].maxHp;
        stableHp = bossHpStackDatas[currentProcessReverse].maxHp;
        MyGame.m.uiBossHp.RefreshFocusCheckPoint();
        MyGame.m.uiBossHp.RefreshColor(hp);
    }

    /// <summary>
    /// The registered HP condition is dropped so it cannot block damage in the next phase.
    /// </summary>
    public void OnBreaking()
    {
        isActiveHurtCondition = false;
        onHurtWhenCondition = null;


        SoundManager.m.Play("battle_slashed", true);
        // Stays locked until the 2 s invincibility set below runs out in Update.
        isLockNewAction = true;
        isSpriteHide = false;
        // The damage number shows the stack's HP span. For example, maxHp 500 and minHp 300
        // display 200.
        MyGame.m.uiDamageNumber.CreateDamageText(heartPos, (int)(bossHpStackDatas[currentProcessReverse].maxHp - bossHpStackDatas[currentProcessReverse].minHp), false, 0, Color.white, 64);
        Instantiate(MyGame.m.resDataBase.GetObjectSource("oneShotEffect"), heartPos, Quaternion.identity);
        // NextProcess runs before RefreshAttackBox and SaveTempStateByCheckPoint, so both use the
        // new currentProcess.
        NextProcess(0);
        SetBreakState(false);
        InvincibleTrigger(2f);
        MyGame.m.tutorial.TriggerTask(Tutorial.BossTutorialPhase.tryAttack, true);
        
        ShakeManager.OneShotNew();
        MyControll.m.Vibrate(1, 0.5f);
        IbossBehavie.OnBreaking();
        IbossBehavie.RefreshAttackBox(this.levelData.attackSkillBoxs[currentProcess]);
        ClearBattlefield();
        IbossBehavie.StopAction();

        MyGame.m.uiBossHp.RefreshColor(hp);
        MyGame.m.toolLoadMusicLevel.SaveTempStateByCheckPoint(currentProcess);
    }

    /// <summary>
    /// Coroutine that plays the explosion sound 0.05 s after it is started.
    /// </summary>
    IEnumerator IOnBreaking()
    {
        yield return new WaitForSeconds(0.05f);
        SoundManager.m.Play("battle_explosion", true);
    }

    /// <summary>
    /// 同步貯存能量與生命量
    /// </summary>
    void SyncStandTailSum()
    {
        // Records the count even in break state, so Update does not call this again until the
        // count falls.
        preStandEnergy = MyGame.m.stand.tailDataNum;
        if(isBreakState)
        {
            return;
        }
        // Each tail unit removes 2.5 HP from the stack max, with a floor at minHp. For max 500 and
        // min 300, 40 tails give 400, and 100 tails give 250, which is clamped to 300.
        hp = bossHpStackDatas[currentProcessReverse].maxHp - MyGame.m.stand.tailDataNum * 2.5f;
        if (hp <= bossHpStackDatas[currentProcessReverse].minHp)
        {
            hp = bossHpStackDatas[currentProcessReverse].minHp;
        }
    }

    void BlockSound()
    {
        SoundManager.m.Play("battle_bossBlockHurt", true);
    }

    /// <summary>
    /// 傷害BOSS
    /// </summary>
    /// <param name="damage">傷害值</param>
    /// <param name="hurtPos">傷害文字出現位置</param>
    /// <param name="isPenetrate">能否穿透 是的話無視防火椅與免疫傷害</param>
    public void Hurt(float damage,Vector2 hurtPos,bool isPenetrate = false)
    {
        //受到傷害
        if (invincible)
        {
            // While invincible, the hit is refused outright: HP and the recovery delay stay
            // unchanged.
            MyGame.m.uiDamageNumber.CreateDamageTextForText(hurtPos, MyGame.m.resDataBase.GetLanguageAssetData("langUI", "uiDamageNumber_invalid"), true);
            BlockSound();
            return;
        }
        if (isDramaNoHurt)
        {
            MyGame.m.uiDamageNumber.CreateDamageTextForText(hurtPos, MyGame.m.resDataBase.GetLanguageAssetData("langUI", "uiDamageNumber_invalid"), true);
            BlockSound();

            return;
        }

        

        //只有第二階段受禱告影響
        if (MyGame.difficultyValue == 1 && levelData.index != 0)
        {
            damage *= MyGame.m.prayDamageSchedule[MyGame.m.hidePrayLevel];
        }

        if (isActiveHurtCondition)
        {
            // Checks the percentage HP would reach after this hit; if it is at or below the
            // threshold, the whole hit is refused and the callback runs.
            if (CurrentStackPercentageHp(GetHp() - damage) <= conditionHpRateValue)
            {
                MyGame.m.uiDamageNumber.CreateDamageTextForText(hurtPos, MyGame.m.resDataBase.GetLanguageAssetData("langUI", "uiDamageNumber_invalid"), true);
                BlockSound();
                if(onHurtWhenCondition != null)
                {
                    onHurtWhenCondition();
                }
                return;
            }
        }

        // A shield without penetration zeroes the damage, but the code below still runs, so the
        // recovery delay is still reset.
        if(isShield && !isPenetrate)
        {
            damage = 0;
            MyGame.m.uiDamageNumber.CreateDamageTextForText(hurtPos, MyGame.m.resDataBase.GetLanguageAssetData("langUI", "uiDamageNumber_block"), true);
            BlockSound();
        }
        else
        {
            if (damage != 0)
            {
                MyGame.m.uiDamageNumber.CreateDamageText(hurtPos, (int)damage, true);
                //觸發掠奪 恢復機甲生命
                MyGame.m.stand.EquipStealHeal();
            }
        }

        hp -= damage;
        if (damage != 0)
        {
            // Hits of 15 or less get the lighter vibration and sound.
            if (damage <= 15)
            {
                MyControll.m.Vibrate(0.5f, 0.1f);
                SoundManager.m.Play("battle_bossHurted02", true);
            }
            else
            {
                MyControll.m.Vibrate(0.8f, 0.1f);
                SoundManager.m.Play("battle_bossHurted", true);
            }
        }

        //受到傷害 X秒後 開啟硬座生命恢復機制
        delayAutoRecoverHp = 6;
        // HP recovery waits 6 s after a hit, or 3 s at difficulty 3 and above.
        if(MyGame.difficultyValue >= 3)
        {
            delayAutoRecoverHp = 3;
        }
        // HP never drops below the stack floor here; moving to the next phase is left to
        // OnBreaking.
        if (hp <= bossHpStackDatas[currentProcessReverse].minHp)
        {
            hp = bossHpStackDatas[currentProcessReverse].minHp;
        }
        if (MyGame.m.isIgnoreMetronomeMode)
        {
            // In ignore-metronome mode, HP is then overwritten from the tail count unless in break
            // state.
            SyncStandTailSum();
        }

        // Once HP is at or below 70% of max, p measures HP against that 70% mark. For example,
        // hpMax 1000 and hp 350 give p 0.5, so ShowBubble(0.5) is called.
        float smallHpPersent = hp / hpMax;
        if (smallHpPersent <= 0.7f)
        {
            float p = hp / (hpMax * 0.7f);
            Debug.Log($"smallHpPersent:{p} hpPersent:{smallHpPersent}");
            MyGame.m.bubbleManager.ShowBubble(1 - p);
        }
    }
    /// <summary>
    /// 跳動作表 -1為閒置狀態
    /// </summary>
    /// <param name="index"></param>
    public void Action(int index)
    {
        if(!hasInit)
        {
            Debug.LogError("還沒完全初始化!");
            return;
        }
        if(isLockNewAction)
        {
            return;
        }

        // The lock is set before branching, so even the idle call (-1) leaves actions locked until
        // something clears isLockNewAction.
        isLockNewAction = true;


        if (isContinueBattle)
        {
            IbossBehavie.TriggerAttackMode(true, -1);
            isContinueBattle = false;
        }
        else
        {
            if (index == -1)
            {
                IbossBehavie.TriggerAttackMode(false, -1);
                return;
            }
            else
            {
                // Builds the trigger name by appending the index. Index 3 gives "t_Action03", and
                // index 12 gives "t_Action012".
                string currentA = $"{"t_Action0"}{index}";
                anim.SetTrigger(currentA);
                IbossBehavie.TriggerAttackMode(true, index);
            }
        }
    }

    /// <summary>
    /// 攻擊打開!
    /// </summary>
    public void Open()
    {
        // Open and Close trigger the root Animator, not the sprite animator.
        anim.SetTrigger("t_Action01");
    }

    /// <summary>
    /// 攻擊關閉!
    /// </summary>
    public void Close()
    {
        anim.SetTrigger("t_Action02");
    }

    /// <summary>
    ///  面向
    /// </summary>
    public void FaceToStand(bool isReverse = false)
    {
        FaceToTarget(MyGame.m.stand.transform.position, isReverse);
    }
    /// <param name="pos"></param>
    /// <param name="isReverse">是否反轉面向</param>
    public void FaceToTarget(Vector2 pos, bool isReverse = false)
    {
        // b is true only when the target is strictly to the right; FlipFace(true) mirrors the
        // sprite to face it.
        bool b = true;
        if (pos.x > transform.position.x)
        {
            b = true;
        }
        else
        {
            b = false;
        }
        if(isReverse)
        {
            b = !b;
        }

        FlipFace(b);
    }

    public void AnimCustomTrigger(string actionName, float speed = 1)
    {
        Debug.Log("-----------> " + actionName);
        // spriteAnim must exist here; there is no null check.
        spriteAnim.SetTrigger(actionName);
        spriteAnim.speed = speed;
    }


    /// <summary>
    /// 移動
    /// </summary>
    /// <param name="targetPos"></param>
    /// <param name="costTime"> 0為快 6為慢 </param>
    /// <param name="isSmooth"></param>
    /// <param name="baseWalkSpeed"></param>
    public void MoveTo(Vector2 targetPos, float costTime, bool isSmooth = true, float baseWalkSpeed = 1, bool noAction = false)
    {

        if (stopAction) return;
        if (isDead) return;

        // costTime means two things. Smooth moves tween for costTime seconds. Non-smooth moves use
        // distance / costTime, so 6 units in 2 s is 3 units/s, stepped in Update.
        moveTargetPos = targetPos;

        if(spriteAnim != null && !noAction)
        {
            isPlayAnimMove = true;
            spriteAnim.SetTrigger(MyHash.t_onMove);
            if(levelData.stepMoveSound != null)
            {
                // The loop step sound plays only for a positive duration.
                if (costTime > 0)
                {
                    SoundManager.m.PlayLoopAudio(levelData.stepMoveSound.tag, costTime);
                }
                else
                {
                    Debug.LogError("移動事件有狀況:" + costTime);
                }
            }
        }

        if (isSmooth)
        {
            isMoveBySelf = false;
            moveSpeed = costTime;
            transform.DOMove(targetPos, costTime);
        }
        else
        {
            float dis = Vector2.Distance(transform.position, moveTargetPos);
            moveSpeed = dis / costTime;
            isMoveBySelf = true;
        }

        if(spriteAnim != null)
        {
            spriteAnim.speed = baseWalkSpeed;
        }

        // MoveEnd is called after costTime in both modes, which restores animation speed and stops
        // self-movement.
        Invoke("MoveEnd", costTime);

    }

    public void MoveVerticalTo(float height,float costTime)
    {
        if (stopAction) return;
        if (isDead) return;

        // Tweens z to height and keeps x and y.
        transform.DOMove(new Vector3(transform.position.x, transform.position.y, height), costTime);
    }

    public void MoveEnd()
    {
        if (spriteAnim != null)
        {
            spriteAnim.speed = 1;
        }
        isMoveBySelf = false;
        // Only a move that started the move animation returns the sprite to "stay" through
        // CancelAction.
        if(isPlayAnimMove)
        {
            isPlayAnimMove = false;
            CancelAction();
        }
    }

    public void AnimSpeedSet(float animSpeed = 1)
    {
        spriteAnim.speed = animSpeed;
    }

    public void TelepleTo(Vector2 targetPos)
    {
        // Kills running tweens first so a DOMove cannot pull the boss back. isMoveBySelf is not
        // cleared, so a non-smooth move keeps going from the new spot.
        transform.DOKill();
        transform.position = targetPos;
    }

    public void KillMove()
    {
        transform.DOKill();
    }

    public void Rotate(float angle, float costTime)
    {
        transform.DOLocalRotate(new Vector3(0, 0, angle), costTime);
    }

    public void FlipFace(bool b,bool isWeaknessFlip = false)
    {
        if (stopAction) return;

        // Nothing changes, not even isFaceFlip, while flipping is blocked.
        if(isBlockFlip)
        {
            return;
        }
        isFaceFlip = b;

        // true mirrors the sprite with x scale -1. The heart and sfCircle follow only when
        // isNeedFlipTipInfo is set, and weakness points are mirrored around local x from origiPos
        // only when isWeaknessFlip is set.
        if (b)
        {
            spriteObject.transform.localScale = new Vector3(-1, 1, 1);
            if (isNeedFlipTipInfo)
            {
                heart.transform.localScale = new Vector3(-1, 1, 1);
                sfCircle.transform.localScale = new Vector3(-1, 1, 1);
            }
            if(isWeaknessFlip)
            {
                for (int i = 0; i < weaknessPoints.Length; i++)
                {

                    weaknessPoints[i].point.localPosition = new Vector2(-weaknessPoints[i].origiPos.x, weaknessPoints[i].origiPos.y);
                    weaknessPoints[i].point.localScale = new Vector3(-1, 1, 1);
                }
            }

        }
        else
        {
            spriteObject.transform.localScale = new Vector3(1, 1, 1);
            if (isNeedFlipTipInfo)
            {
                heart.transform.localScale = new Vector3(1, 1, 1);
                sfCircle.transform.localScale = new Vector3(1, 1, 1);
            }
            if (isWeaknessFlip)
            {
                for (int i = 0; i < weaknessPoints.Length; i++)
                {

                    weaknessPoints[i].point.localPosition = new Vector2(weaknessPoints[i].origiPos.x, weaknessPoints[i].origiPos.y);
                    weaknessPoints[i].point.localScale = new Vector3(1, 1, 1);
                }
            }
        }
    }


    /// <summary>
    /// 計算和BOSS心距離
    /// </summary>
    /// <param name="playerPos"></param>
    /// <returns></returns>
    public float BossHeartDis(Vector2 playerPos)
    {
        return Vector2.Distance(playerPos, heartPos);
    }

    public void RecoverHp(float value)
    {
        // No recovery in break state. stableHp is raised only when HP reaches the stack max.
        if (isBreakState)
        {
            return;
        }
        hp += value;
        if (hp >= bossHpStackDatas[currentProcessReverse].maxHp)
        {
            hp = bossHpStackDatas[currentProcessReverse].maxHp;
            
            stableHp = bossHpStackDatas[currentProcessReverse].maxHp;
        }
    }

    public void CreateEnergy(int num)
    {
        for (int i = 0; i < num; i++)
        {
            // Every energy is created at the world origin.
            MyGame.m.toolLoadMusicLevel.CreateEnity("mEnergy",Vector2.zero , null);
        }
    }

    /// <summary>
    /// Creates num "mEnergy" entities at one point; the timed spawn mode calls this.
    /// </summary>
    public void CreateEnergy(int num,Vector2 pos)
    {
        Debug.LogError("ERROR!不應該用到這個才對");
        for (int i = 0; i < num; i++)
        {
            MyGame.m.toolLoadMusicLevel.CreateEnity("mEnergy", pos, null);
        }
    }

    public void InvincibleTrigger(float time)
    {
        invincible = true;
        // Attack collision stays off until InvincibleEnd runs from Update after time seconds.
        SwitchAttackCollision(false);
        invincibleCount = time;
    }

    public void TriggerActionTip(bool isShake = false, int strength = 0, float animSpeed = 1)
    {
        spriteAnim.speed = animSpeed;
        spriteAnim.SetTrigger(MyHash.t_preAction);
        if (isShake)
        {
            // Strength 0 picks the small shake material and 1 the big one; any other value leaves
            // the material unchanged. DoAction restores the original material.
            if (strength == 0)
            {
                ChangeMat(MyGame.m.resDataBase.commonShakeMat);
            }
            else if (strength == 1)
            {
                ChangeMat(MyGame.m.resDataBase.commonShakeBigMat);
            }
        }
    }

    public void DoAction(float animSpeed = 1)
    {
        ChangeMat(origiMaterial);
        spriteAnim.speed = animSpeed;
        spriteAnim.SetTrigger(MyHash.t_onAction);
    }

    public void EndAction(float animSpeed = 1)
    {
        spriteAnim.speed = animSpeed;
        spriteAnim.SetTrigger(MyHash.t_endAction);
    }

    public void CancelAction()
    {
        Debug.Log("被強制恢復了!!!!");
        if (spriteAnim != null)
        {
            spriteAnim.SetTrigger(MyHash.t_stay);
        }

        ChangeMat(origiMaterial);
    }

    /// <summary>
    /// 顯示k個弱點
    /// </summary>
    /// <param name="num"></param>
    /// <returns></returns>
    public Transform[] ShowAttackPoint(int num)
    {
        // Returns null if points are already showing or none exist. Otherwise it may return an
        // empty array when no point passes the camera checks.
        if(isShowWeakiness)
        {
            return null;
        }
        if(weaknessPoints == null || weaknessPoints.Length == 0)
        {
            return null;
        }
        isShowWeakiness = true;

        foreach (var item in weaknessPoints)
        {
            item.RefreshDis(MyGame.m.stand.transform.position);
        }
        // Sorts by distance to the stand and keeps the nearest points that are more than 2 from
        // the camera edge and not past its limit. At most half the points are kept, rounded down:
        // 5 points keep at most 2.
        WeaknessPoint[] arr1 = weaknessPoints.OrderBy(e => e.currentDis).ToArray();
        List<WeaknessPoint> filterList = new List<WeaknessPoint>();
        int halfCount = (int)(weaknessPoints.Length / 2f);
        int addCount = 0;
        foreach (var item in arr1)
        {
            if (MyGame.m.cameraFollow.FindFourDirectionsNearestDis(item.point.position) > 2 && !MyGame.m.cameraFollow.CheckOverLimitOutside(item.point.position))
            {
                filterList.Add(item);
                addCount++;
            }
            if (addCount >= halfCount)
            {
                break;
            }
        }

        // Shuffles the kept points and shows min(num, kept) of them after all are hidden.
        var sequence = filterList.OrderBy(item => Guid.NewGuid());

        foreach (var item in weaknessPoints)
        {
            item.Hide();
        }
        //攻擊判定隨機
        List<Transform> filterPointList = new List<Transform>();

        WeaknessPoint[] filterArray = sequence.ToArray();
        if (filterArray.Length == 0)
        { 
            Debug.LogError("一個條件都沒符合!"); 
        }
        if (num > filterArray.Length)
        {
            num = filterArray.Length;
        }
        for (int i = 0; i < num; i++)
        {
            filterArray[i].Show();
            filterPointList.Add(filterArray[i].point);
        }
        //攻擊判定隨機
        return filterPointList.ToArray();
    }

    public void DelayHideWeaknessPoint()
    {
        if(!isShowWeakiness)
        {
            return;
        }
        isShowWeakiness = false;
        foreach (var item in weaknessPoints)
        {
            // Plays the exit animation, then hides the points after 0.4 s.
            item.TriggerAnimator("t_action", 1f);
        }
        Invoke(nameof(HideWeaknessPoint), 0.4F);
    }

    public void HideWeaknessPoint()
    {
        // If ShowAttackPoint ran again during the delay, the new points stay visible.
        if(isShowWeakiness)
        {
            return;
        }

        foreach (var item in weaknessPoints)
        {
            item.Hide();
        }
    }

    public void InvincibleEffect()
    {
        if(spriteRenderer == null)
        {
            return;
        }
        if(isSpriteHide)
        {
            return;
        }

        // Alpha ping-pongs between 0 and 0.5. Because the counter rises 6.5 per second, one full
        // blink takes about 0.15 s.
        invincibleEffectCount += Time.deltaTime * 6.5f;
        spriteRenderer.color = new Color(originColor.r, originColor.g, originColor.b, Mathf.PingPong(invincibleEffectCount, 0.5f));
        if(invincibleEffectCount >= float.PositiveInfinity)
        {
            invincibleEffectCount = 0;
        }
    }

    /// <summary>
    /// Shows only the markers whose position equals an allowed point, using Unity's Vector2
    /// equality, which tolerates tiny differences.
    /// </summary>
    public void RefreshEnergyRebornVisable(Vector2[] allowArray)
    {
        foreach (var item in energyRebornPos)
        {
            item.gameObject.SetActive(false);
        }

        foreach (var item in allowArray)
        {
            foreach (var item2 in energyRebornPos)
            {
                if((Vector2)item2.transform.position == item)
                {
                    item2.gameObject.SetActive(true);
                }
            }
        }
    }
    public void ShowAllEnergyReborn()
    {
        foreach (var item in energyRebornPos)
        {
            item.gameObject.SetActive(true);
        }
    }

    public void HideAllEnergyReborn()
    {
        foreach (var item in energyRebornPos)
        {
            item.gameObject.SetActive(false);
        }
    }

    /// <summary>
    /// OnBreaking clears this registration; calling with b false turns the check off.
    /// </summary>
    public void RegisterOnHurtWhenCondition(bool b ,Action action = null,float hpCondition = 0)
    {
        isActiveHurtCondition = b;
        onHurtWhenCondition = action;
        conditionHpRateValue = hpCondition;
    }

}
