/*
 * Runs one boss fight as a set of attack coroutines, each of which ends by setting
 * boss.isLockNewAction to false. The modes combine boss animation triggers, bomber and bullet
 * spawns at heart-relative or fixed top-row points, player knockback through PushPlayer, and
 * dialogue tracks that are polled until they stop. IAttackMode_06 arms a player-side hurt
 * callback. When it fires, OnHurtConditionHp sets hasFeDrama to end that mode's loop, starts
 * IFeDrama to create mFe, and routes later protection hits to TriggerFeProtect. TriggerFeProtect
 * wipes the lightning, shows mFe beside the player and, when asked, runs IFeDramaRandomRepeat,
 * which guards re-entry with isTriggerFeProtect. IAttackMode_11 plays the closing dialogue and
 * completes the level.
 */
using UnityEngine;
using Sirenix.OdinInspector;
using Sirenix.Serialization;
using System.Collections.Generic;
using System.Collections;
using DG.Tweening;
using System.Linq;
using Spine.Unity;
using UnityEngine.Rendering.PostProcessing;

/// <summary>
/// 挑战关卡的boss行为
/// </summary>
public class BossArchon1st : BossBehavie, IBossBehavie
{
    /// <summary>
    /// 双手压掌
    /// </summary>
    const string mBomberNone = "mBomberNone";

    /// <summary>
    /// 怒吼效果
    /// </summary>
    const string mEffectRoar = "mEffectRoar";

    /// <summary>
    /// 预警 枪口
    /// </summary>
    const string mBomberBulletSideTip = "mBomberBulletSideTip";

    /// <summary>
    /// 圆形直线子弹
    /// </summary>
    const string bulletBossArchon = "bulletBossArchon";

    /// <summary>
    /// 扇型直线子弹
    /// </summary>
    const string bulletBossArchonNormal = "bulletBossArchonNormal";

    /// <summary>
    /// 小怪雷击预警
    /// </summary>
    const string mBomberLightning = "mBomberLightning";

    /// <summary>
    /// 雷击子弹
    /// </summary>
    const string bulletLightningMustDead = "bulletLightningMustDead";

    /// <summary>
    /// 光暗女神
    /// </summary>
    const string mFeProtectBuff = "mFeProtectBuff";

    /// <summary>
    /// 光暗爆炸效果
    /// </summary>
    const string mEffectBoomKillerWhite = "mEffectBoomKillerWhite";

    /// <summary>
    /// 预警Bomber小怪准备发射
    /// </summary>
    const string mBomberBossArchonReadyShoot = "mBomberBossArchonReadyShoot";

    /// <summary>
    /// Set once by OnHurtConditionHp. IAttackMode_06 polls it between strikes to leave its loop,
    /// and nothing in this class resets it to false.
    /// </summary>
    bool hasFeDrama;
    bool isCanFeDrama;
    bool isOpenFeBuff;
    float healCount;

    /// <summary>
    /// 光暗女神娘生成的enity.
    /// </summary>
    EnityInBattle mFe;

    /// <summary>
    /// inBattleFeIndexSub counts IFeDramaRandomRepeat calls up to two. inBattleFeIndex chooses
    /// which numbered dialogue plays and cycles from 1 to 7.
    /// </summary>
    int inBattleFeIndexSub;
    int inBattleFeIndex;
    /// <summary>
    /// True while IFeDramaRandomRepeat runs. TriggerFeProtect returns at once while it is set, so
    /// overlapping hits do not restart the effect.
    /// </summary>
    bool isTriggerFeProtect;

    /// <summary>
    /// boss站位
    /// </summary>
    private Vector2[] allowArray01 = new Vector2[] {
        new Vector2(-1.5f, 3.5f),
        new Vector2(1.5f, -3.5f),
        new Vector2(-1.5f, -3.5f),
        new Vector2(1.5f, 3.5f),
    };

    /// <summary>
    /// boss召唤站位
    /// </summary>
    private Vector2[] standPosCornerPlus = new Vector2[] {
        new Vector2(-1.5f, 1.5f),
        new Vector2(1.5f, -1.5f),
        new Vector2(1.5f, 1.5f),
        new Vector2(-1.5f, -1.5f),
    };

    /// <summary>
    /// boss召唤范围扩大站位
    /// </summary>
    private Vector2[] standPosCornerPlus02 = new Vector2[] {
        new Vector2(-3f, 3f),
        new Vector2(3f, -3f),
        new Vector2(3f, 3f),
        new Vector2(-3f, -3f),
    };



    /// <summary>
    /// Bomber雷击召唤位置
    /// </summary>
    private Vector2[] mBomberLightningPos = new Vector2[] {
        new Vector2(-16f, 8f),
        new Vector2(-12f, 8f),
        new Vector2(-8f, 8f),
        new Vector2(-4f, 8f),
        new Vector2(-0f, 8f),
        new Vector2(16f, 8f),
        new Vector2(12f, 8f),
        new Vector2(8f, 8f),
        new Vector2(4f, 8f),
    };

    private Vector2 standPosLeft = new Vector2(-12f, 0f);
    private Vector2 standPosRight = new Vector2(12f, 0f);
    private Vector2 standPosCenterTop = new Vector2(0f, 2f);
    private Vector2 moveLB = new Vector2(-17f, -0.5f);
    private Vector2 moveRT = new Vector2(17f, 0.5f);
    private Vector2 levelLB = new Vector2(-16f, -8f);
    private Vector2 levelRT = new Vector2(16f, 8f);
    private float healTime = 0.5f;
    #region Process
    /// <summary>
    /// Stores the BossMain that every mode drives and returns this instance, so the caller can keep
    /// it as its IBossBehavie.
    /// </summary>
    public IBossBehavie SetBehavie(BossMain bossMain)
    {
        boss = bossMain;
        return this;
    }

    public void CustomUpdate()
    {
    }

    /// <summary>
    /// Runs when the player-side condition armed in IAttackMode_06 fires.
    /// </summary>
    void OnHurtConditionHp()
    {
        // Set first, so IAttackMode_06 sees it at its next check and stops firing strikes.
        hasFeDrama = true;

        // Re-registers the player condition with a null callback and 0, so this handler is no
        // longer the registered one.
        MyGame.m.stand.RegisterOnHurtWhenCondition(null, 0);
        // From here on, the player's onHurtWhenFeProtect points at TriggerFeProtect, so later
        // protection hits go through its guard and its effects.
        MyGame.m.stand.onHurtWhenFeProtect = TriggerFeProtect;
        boss.RegisterOnHurtWhenCondition(false, null, 0);
        // IFeDrama creates mFe before its first yield, and TriggerFeProtect needs mFe to exist
        // before it can run.
        StartCoroutine(IFeDrama());
        MyGame.m.FreezeTime(1, TimeSpeedMode.ClassToNormalSmooth, 0.1f, 0.5f);
    }

    /// <summary>
    /// Turns off the ForceChange state set by IAttackMode_00 and IAttackMode_04 before the base
    /// breaking logic runs.
    /// </summary>
    public override void OnBreaking()
    {
        boss.ForceChange(false, null);
        base.OnBreaking();
    }

    #endregion


    /// <summary>
    /// No process value has work in the switch, so this only sets the lock off and then yields
    /// once.
    /// </summary>
    protected override IEnumerator IAttackMode_continueBattle()
    {
        switch (boss.currentProcess)
        {
            case 0:
                break;
        }
        boss.isLockNewAction = false;
        yield return null;
    }

    /// <summary>
    /// Opening sequence: stops auto energy, casts, slides to the origin and knocks the player away.
    /// It then plays the inBattleStart dialogue and turns on ForceChange and energy at four corners
    /// 3 units from the heart.
    /// </summary>
    protected override IEnumerator IAttackMode_00()
    {
        boss.AutoCreateEnergySetting(false, 1);
        boss.AnimCustomTrigger("t_preCast", 2f);
        yield return new WaitForSeconds(2f);
        boss.MoveTo(Vector2.zero, 4f, true, 1, true);
        // The 4.5 s wait leaves 0.5 s after the 4 s move before the shaking starts.
        yield return new WaitForSeconds(4.5f);

        ShakeManager.LoopShakeSet(3, 10, 0.5f);
        // Runs alongside the release animation. Both the push point and the effect point are the
        // heart, and the 2 s duration gives 20 steps with roars on 4 of them.
        StartCoroutine(PushPlayer(2, boss.heartPos, boss.heartPos));
        boss.AnimCustomTrigger("t_preRelese", 2f);
        yield return new WaitForSeconds(2f);
        boss.AnimCustomTrigger("t_endRelese", 1f);

        // Blocks until the dialogue track reports it has stopped, checking once per
        // MyHash.waitMiniSce.
        var list = boss.contentDic["inBattleStart"].ToArray();
        MyGame.m.uiBattleMessage.ActivateLineTrack(list);
        while (MyGame.m.uiBattleMessage.CheckLineTrackIsRuning())
        {
            yield return MyHash.waitMiniSce;
        }
        // Filled from the wider standPosCornerPlus02 offsets. The loop bound uses
        // standPosCornerPlus's length, and both fields hold 4 entries.
        Vector2[] cornerPosAroundHeart = new Vector2[4];
        for (int i = 0; i < this.standPosCornerPlus.Length; i++)
        {
            cornerPosAroundHeart[i] = boss.heartPos + this.standPosCornerPlus02[i];
        }
        // ForceChange and AutoCreateEnergySetting receive the same corner array, so both work from
        // the same four points.
        boss.ForceChange(true, cornerPosAroundHeart);
        boss.AutoCreateEnergySetting(true, 1, -1, 0.1f, 0.1f, 0.9f, 0.9f, cornerPosAroundHeart);
        boss.isLockNewAction = false;
        yield return null;
    }

    /// <summary>
    /// Idle mode: a 5 s pause, then the lock is released.
    /// </summary>
    protected override IEnumerator IAttackMode_01()
    {
        yield return new WaitForSeconds(5);
        boss.isLockNewAction = false;
        yield return null;
    }

    /// <summary>
    /// Moves to standPosCenterTop and sets ForceChange and energy at corners 1.5 units around the
    /// heart. It then pushes the player for 2.3 s and fires the fan pattern chosen by
    /// currentArgs[0], while a side warning bomber stays at the heart.
    /// </summary>
    protected override IEnumerator IAttackMode_04()
    {
        // Values 1 and 2 pick a pattern. 0 or any other value fires no bullets, but the warning
        // bomber is still spawned and killed.
        var mode = (int)currentArgs[0];
        boss.AutoCreateEnergySetting(false, 1);
        // Waits for the number of seconds Move returns before building the corners.
        yield return new WaitForSeconds(Move(standPosCenterTop, 0.1f, true));

        // This local array hides the field of the same name. A heart at (0,2) would give
        // (-1.5,3.5), (1.5,0.5), (1.5,3.5) and (-1.5,0.5).
        Vector2[] standPosCornerPlus = new Vector2[4];
        for (int i = 0; i < this.standPosCornerPlus.Length; i++)
        {
            standPosCornerPlus[i] = boss.heartPos + this.standPosCornerPlus[i];
        }

        boss.AnimCustomTrigger("t_preCast", 2f);
        yield return new WaitForSeconds(2f);
        boss.ForceChange(true, standPosCornerPlus);
        boss.AutoCreateEnergySetting(true, 1, -1, 0.1f, 0.1f, 0.9f, 0.9f, standPosCornerPlus);

        ShakeManager.LoopShakeSet(2, 10, 0.5f);
        boss.AnimCustomTrigger("t_preRelese", 2f);
        // The 1.5 s of invincibility covers the first part of the 2.3 s push.
        MyGame.m.stand.InvincibleTrigger(1.5f, true);
        // ceil(2.3*10) gives 23 knock steps, with roars at the heart on steps 0, 5, 10, 15 and 20.
        StartCoroutine(PushPlayer(2.3f, new Vector2(0, 10), boss.heartPos));


        // Kept in tempBomber so it can be killed after the pattern, whichever case ran.
        var tempBomber = m.FireAdvanced(mBomberBulletSideTip,
            "Advance", null, boss.heartPos, 0, 1, 0, 0, 0, 0, 0, 0, 0, 1) as Bomber;
        switch (mode)
        {
            case 1:
                // Three waves of three shots that step up 3 degrees, each wave starting 18 degrees
                // further on: 0,3,6 then 18,21,24 then 36,39,42. Each wave takes 0.75 s of shots
                // plus 1.25 s, so 2 s per wave.
                for (int j = 0; j < 3; j++)
                {
                    for (int i = 0; i < 3; i++)
                    {
                        m.FireAdvanced(mBomberNone, "Advance", bulletBossArchonNormal, boss.heartPos,
                             j * 18 + i * 3, 18, 20, 4, 12, 0, 0, 0, 0, 1);
                        yield return new WaitForSeconds(0.25f);
                    }
                    yield return new WaitForSeconds(1.25f);
                }

                // Mirrors the first block with negative angles: 0,-3,-6, then -18,-21,-24, then
                // -36,-39,-42. The whole case lasts about 12 s.
                for (int j = 0; j < 3; j++)
                {
                    for (int i = 0; i < 3; i++)
                    {
                        m.FireAdvanced(mBomberNone, "Advance", bulletBossArchonNormal, boss.heartPos,
                             j * -18 + i * -3, 18, 20, 4, 12, 0, 0, 0, 0, 1);
                        yield return new WaitForSeconds(0.25f);
                    }

                    yield return new WaitForSeconds(1.25f);
                }
                break;
            case 2:
                // Five shots at 0, 5, 10, 15 and 20 degrees, 0.8 s apart. After a further 0.8 s
                // the same five repeat, about 8.8 s in all.
                for (int j = 0; j < 5; j++)
                {
                    m.FireAdvanced(mBomberNone, "Advance", bulletBossArchonNormal, boss.heartPos,
                         5 * j, 20, 18, 4, 12, 0, 0, 0, 0, 1);
                    yield return new WaitForSeconds(0.8f);
                }

                yield return new WaitForSeconds(0.8f);

                for (int j = 0; j < 5; j++)
                {
                    m.FireAdvanced(mBomberNone, "Advance", bulletBossArchonNormal, boss.heartPos,
                         5 * j, 20, 18, 4, 12, 0, 0, 0, 0, 1);
                    yield return new WaitForSeconds(0.8f);
                }
                break;
            case 0:
                break;
        }
        // Removes the side warning once the pattern is over, including when no pattern ran.
        tempBomber.Dead();
        yield return new WaitForSeconds(1);
        boss.AnimCustomTrigger("t_endRelese", 1f);
        yield return new WaitForSeconds(1f);
        boss.isLockNewAction = false;
        yield return null;
    }

    protected override IEnumerator IAttackMode_06()
    {
        // Paired with the boss.RegisterOnHurtWhenCondition(false, null, 0) call that
        // OnHurtConditionHp makes.
        boss.RegisterOnHurtWhenCondition(true);
        var arrayPos = m.ShuffleVector2List(mBomberLightningPos);

        boss.AnimCustomTrigger("t_preCast", 2f);
        yield return new WaitForSeconds(1f);

        // Three warm-up waves of 2, 4 and then 6 strikes, taken from the first entries of a
        // freshly shuffled list. Each wave fires in a single frame. The gaps are 2 s, 2 s and then
        // 1.5 s, and i % 2 alternates the eleventh argument between 0 and 1.
        for (int i = 0; i < 2; i++)
        {
            m.FireAdvanced(mBomberLightning, "Advance",
            bulletLightningMustDead, arrayPos[i], 270, 1, 0, 60, 2, 2, i % 2, 0, 0, 1);

        }
        yield return new WaitForSeconds(2);

        arrayPos = m.ShuffleVector2List(mBomberLightningPos);

        for (int i = 0; i < 4; i++)
        {
            m.FireAdvanced(mBomberLightning, "Advance",
            bulletLightningMustDead, arrayPos[i], 270, 1, 0, 60, 2, 2, i % 2, 0, 0, 1);

        }
        yield return new WaitForSeconds(2);

        arrayPos = m.ShuffleVector2List(mBomberLightningPos);

        for (int i = 0; i < 6; i++)
        {
            m.FireAdvanced(mBomberLightning, "Advance",
            bulletLightningMustDead, arrayPos[i], 270, 1, 0, 60, 2, 2, i % 2, 0, 0, 1);

        }
        yield return new WaitForSeconds(1.5f);

        var list = boss.contentDic["inBattleContent01"].ToArray();
        MyGame.m.uiBattleMessage.ActivateLineTrack(list);
        while (MyGame.m.uiBattleMessage.CheckLineTrackIsRuning())
        {
            yield return MyHash.waitMiniSce;
        }
        yield return new WaitForSeconds(1f);

        // Arms the player-side condition that makes OnHurtConditionHp run. The loop below repeats
        // until that handler sets hasFeDrama.
        MyGame.m.stand.RegisterOnHurtWhenCondition(OnHurtConditionHp);
        isCanFeDrama = true;
        // Each pass fires a strike above the heart, then five pairs stepping out 0.25 s apart at x
        // offsets ±4, ±8, ±12, ±16 and ±20, and then the same again. After a 1 s pause, the column
        // and all ten side strikes fire in one frame with flag 0. hasFeDrama is checked between
        // steps, so the mode can end mid-pass.
        do
        {
            boss.AnimCustomTrigger("t_preRelese", 2f);
            if (hasFeDrama)
            {
                break;
            }

            m.FireAdvanced(mBomberLightning, "Advance",
            bulletLightningMustDead, new Vector2(boss.heartPos.x, 8f), 270, 1, 0, 60, 2, 2, 1, 0, 0, 1);
            yield return new WaitForSeconds(0.25f);
            for (int i = 0; i < 5; i++)
            {
                if (hasFeDrama)
                {
                    break;
                }

                m.FireAdvanced(mBomberLightning, "Advance",
            bulletLightningMustDead, new Vector2(boss.heartPos.x + (i + 1) * 4, 8f), 270, 1, 0, 60, 2, 2, i % 2, 0, 0, 1);
                m.FireAdvanced(mBomberLightning, "Advance",
            bulletLightningMustDead, new Vector2(boss.heartPos.x - (i + 1) * 4, 8f), 270, 1, 0, 60, 2, 2, i % 2, 0, 0, 1);
                yield return new WaitForSeconds(0.25f);

            }
            if (hasFeDrama)
            {
                break;
            }

            m.FireAdvanced(mBomberLightning, "Advance",
          bulletLightningMustDead, new Vector2(boss.heartPos.x, 8f), 270, 1, 0, 60, 2, 2, 1, 0, 0, 1);
            yield return new WaitForSeconds(0.25f);
            for (int i = 0; i < 5; i++)
            {
                if (hasFeDrama)
                {
                    break;
                }

                m.FireAdvanced(mBomberLightning, "Advance",
            bulletLightningMustDead, new Vector2(boss.heartPos.x + (i + 1) * 4, 8f), 270, 1, 0, 60, 2, 2, i % 2, 0, 0, 1);
                m.FireAdvanced(mBomberLightning, "Advance",
            bulletLightningMustDead, new Vector2(boss.heartPos.x - (i + 1) * 4, 8f), 270, 1, 0, 60, 2, 2, i % 2, 0, 0, 1);
                yield return new WaitForSeconds(0.25f);
            }


            yield return new WaitForSeconds(1f);

            if (hasFeDrama)
            {
                break;
            }
            m.FireAdvanced(mBomberLightning, "Advance",
          bulletLightningMustDead, new Vector2(boss.heartPos.x, 8f), 270, 1, 0, 60, 2, 2, 0, 0, 0, 1);
         
            for (int i = 0; i < 5; i++)
            {
               
                m.FireAdvanced(mBomberLightning, "Advance",
            bulletLightningMustDead, new Vector2(boss.heartPos.x + (i + 1) * 4, 8f), 270, 1, 0, 60, 2, 2, 0, 0, 0, 1);
                m.FireAdvanced(mBomberLightning, "Advance",
            bulletLightningMustDead, new Vector2(boss.heartPos.x - (i + 1) * 4, 8f), 270, 1, 0, 60, 2, 2, 0, 0, 0, 1);
               
            }
            boss.AnimCustomTrigger("t_endRelese", 1f);
            yield return new WaitForSeconds(1f);
            boss.AnimCustomTrigger("t_preCast", 2f);
            yield return new WaitForSeconds(1f);
        } while (!hasFeDrama);

        // Reached only after hasFeDrama has been set.
        boss.isLockNewAction = false;
        yield return null;
    }

    /// <summary>
    /// 普通弹幕攻击
    /// </summary>
    /// <returns></returns>
    protected override IEnumerator IAttackMode_07()
    {
        // Four rounds of lightning from shuffled top-row points. The first three rounds fire 1, 3
        // and 5 strikes 0.25 s apart with 2.5 s gaps. The last fires 9 strikes 0.5 s apart during
        // the release animation.
        var arrayPos = m.ShuffleVector2List(mBomberLightningPos);
        boss.AnimCustomTrigger("t_preCast", 2f);
      
        yield return new WaitForSeconds(1f);
        for (int i = 0; i < 1; i++)
        {
            m.FireAdvanced(mBomberLightning, "Advance",
            bulletLightningMustDead, arrayPos[i], 270, 1, 0, 60, 2, 2, i % 2, 0, 0, 1);
            yield return new WaitForSeconds(0.25f);
        }
        yield return new WaitForSeconds(2.5f);

        arrayPos = m.ShuffleVector2List(mBomberLightningPos);
        for (int i = 0; i < 3; i++)
        {
            m.FireAdvanced(mBomberLightning, "Advance",
            bulletLightningMustDead, arrayPos[i], 270, 1, 0, 60, 2, 2, i % 2, 0, 0, 1);
            yield return new WaitForSeconds(0.25f);
        }
        yield return new WaitForSeconds(2.5f);

        arrayPos = m.ShuffleVector2List(mBomberLightningPos);
        for (int i = 0; i < 5; i++)
        {
            m.FireAdvanced(mBomberLightning, "Advance",
            bulletLightningMustDead, arrayPos[i], 270, 1, 0, 60, 2, 2, i % 2, 0, 0, 1);
            yield return new WaitForSeconds(0.25f);
        }
        yield return new WaitForSeconds(2.5f);

        boss.AnimCustomTrigger("t_preRelese", 2f);
        arrayPos = m.ShuffleVector2List(mBomberLightningPos);
        // The nine strikes match the nine mBomberLightningPos entries.
        for (int i = 0; i < 9; i++)
        {
            m.FireAdvanced(mBomberLightning, "Advance",
            bulletLightningMustDead, arrayPos[i], 270, 1, 0, 60, 2, 2, i % 2, 0, 0, 1);
            yield return new WaitForSeconds(0.5f);
        }
        yield return new WaitForSeconds(1f);
        boss.AnimCustomTrigger("t_endRelese", 1f);
        yield return new WaitForSeconds(2f);
        yield return new WaitForSeconds(1f);

        boss.isLockNewAction = false;
        yield return null;
    }

    /// <summary>
    /// 替身位置返到第一人称中心站位。
    /// </summary>
    /// <returns></returns>
    protected override IEnumerator IAttackMode_08()
    {
        // Waits the seconds Move returns for the trip to the origin, then turns auto energy back
        // on.
        yield return new WaitForSeconds(Move(Vector2.zero, 0.1f, true));
        boss.AutoCreateEnergySetting(true, 1);
        boss.isLockNewAction = false;
        yield return null;
    }

    /// <summary>
    /// 多重召唤法阵
    /// </summary>
    /// <returns></returns>
    protected override IEnumerator IAttackMode_09()
    {
        // Warm-up waves of 2, 4 and 6 strikes, each fired in one frame and spaced 2 s apart. They
        // are followed by one outward sweep from the heart column, with no hasFeDrama checks.
        var arrayPos = m.ShuffleVector2List(mBomberLightningPos);
        boss.AnimCustomTrigger("t_preCast", 2f);
        yield return new WaitForSeconds(1f);
        for (int i = 0; i < 2; i++)
        {
            m.FireAdvanced(mBomberLightning, "Advance",
            bulletLightningMustDead, arrayPos[i], 270, 1, 0, 60, 2, 2, i % 2, 0, 0, 1);
        }
        yield return new WaitForSeconds(2f);

        arrayPos = m.ShuffleVector2List(mBomberLightningPos);
        for (int i = 0; i < 4; i++)
        {
            m.FireAdvanced(mBomberLightning, "Advance",
            bulletLightningMustDead, arrayPos[i], 270, 1, 0, 60, 2, 2, i % 2, 0, 0, 1);
        }
        yield return new WaitForSeconds(2f);

        arrayPos = m.ShuffleVector2List(mBomberLightningPos);
        for (int i = 0; i < 6; i++)
        {
            m.FireAdvanced(mBomberLightning, "Advance",
            bulletLightningMustDead, arrayPos[i], 270, 1, 0, 60, 2, 2, i % 2, 0, 0, 1);
        }
        yield return new WaitForSeconds(2f);

        boss.AnimCustomTrigger("t_preRelese", 2f);
        m.FireAdvanced(mBomberLightning, "Advance",
            bulletLightningMustDead, new Vector2(boss.heartPos.x, 8f), 270, 1, 0, 60, 2, 2, 1, 0, 0, 1);
        yield return new WaitForSeconds(0.25f);
        for (int i = 0; i < 5; i++)
        {
            m.FireAdvanced(mBomberLightning, "Advance",
            bulletLightningMustDead, new Vector2(boss.heartPos.x + (i + 1) * 4, 8f), 270, 1, 0, 60, 2, 2, i % 2, 0, 0, 1);
            m.FireAdvanced(mBomberLightning, "Advance",
            bulletLightningMustDead, new Vector2(boss.heartPos.x - (i + 1) * 4, 8f), 270, 1, 0, 60, 2, 2, i % 2, 0, 0, 1);
            yield return new WaitForSeconds(0.25f);
        }
        yield return new WaitForSeconds(1f);
        boss.AnimCustomTrigger("t_endRelese", 1f);
        yield return new WaitForSeconds(2f);

        boss.isLockNewAction = false;
        yield return null;
    }

    /// <summary>
    /// 多重召唤法阵+多重木桩直线弹幕
    /// </summary>
    /// <returns></returns>
    protected override IEnumerator IAttackMode_10()
    {
        boss.AnimCustomTrigger("t_preCast", 2f);
        for (int i = 0; i < 3; i++)
        {
            // The three rounds use 12, 24 and 36 bombers.
            int count = (1 + i) * 12;
            // This is integer division before the float assignment, so 360/36 gives exactly 10. A
            // count that does not divide 360 would lose its fraction here, while the spacing below
            // rounds up.
            float angeSingle = 360 / count;

            List<Bomber> bomberList = new List<Bomber>();
            int[] arrayAngle = new int[count];
            // offsetAngle is 0 or 1, because the int overload of Random.Range excludes its upper
            // bound.
            var offsetAngle = UnityEngine.Random.Range(0, 2);
            for (int j = 0; j < count; j++)
            {
                // Spacing is ceil(360/count), and the ring shifts by ceil(count/2) when
                // offsetAngle is 1. Count 12 gives 0,30,...,330 or 6,36,...,336. Count 36 gives
                // 0,10,...,350 or 18,28,...,368.
                arrayAngle[j] = j * Mathf.CeilToInt(360f / count) + Mathf.CeilToInt(count * 0.5f) * offsetAngle;
            }
            int n = 0;
            foreach (var angle in arrayAngle)
            {
                Vector2 pos = Vector2.zero;
                // Even-index bombers sit 1 unit from the heart and odd ones 2 units, so the
                // warning ring zigzags.
                if (n % 2 == 0)
                {
                    pos = boss.heartPos + AngleTool.Angle2dir(angle) * 1;
                }
                else
                {
                    pos = boss.heartPos + AngleTool.Angle2dir(angle) * 2;
                }
                bomberList.Add(m.FireAdvanced(mBomberBossArchonReadyShoot,
                    "Advance", "", pos, angle, 1, (float)angeSingle, 0, 0, 0, 0, 0, 0, 1) as Bomber);
                n++;
                boss.FaceToStand(true);
            }
            yield return new WaitForSeconds(0.7f);

            // After 0.7 s the warning bombers are removed before the real rings fire.
            foreach (var item in bomberList)
            {
                item.Dead();
            }
            m.FireAdvanced(mBomberNone, "Advance",
            bulletBossArchon, boss.heartPos, 0, count, angeSingle, 20, 6, 0, 0, 0, 0, 1);
            m.FireAdvanced(mBomberNone, "Advance",
            bulletBossArchon, boss.heartPos, angeSingle * 0.5f, count, angeSingle, 20, 6, 0, 0, 0, 0, 1);
            ShakeManager.SamuraiSlash();
            var arrayPos = m.ShuffleVector2List(mBomberLightningPos);
            // Three strikes 0.25 s apart per round, so each round lasts 0.7 s plus 0.75 s.
            for (int k = 0; k < 3; k++)
            {
                m.FireAdvanced(mBomberLightning, "Advance",
                bulletLightningMustDead, arrayPos[k], 270, 1, 0, 60, 2, 2, k % 2, 0, 0, 1);
                yield return new WaitForSeconds(0.25f);
            }
        }
        yield return new WaitForSeconds(2f);
        boss.AnimCustomTrigger("t_preRelese", 2f);

        var arrayPos0 = m.ShuffleVector2List(mBomberLightningPos);

        // Two full passes over all the shuffled top-row points give 18 strikes 0.25 s apart, each
        // with a flag picked at random as 0 or 1.
        foreach (var item in arrayPos0)
        {
            m.FireAdvanced(mBomberLightning, "Advance",
               bulletLightningMustDead, item, 270, 1, 0, 60, 2, 2, UnityEngine.Random.Range(0, 2), 0, 0, 1);
            yield return new WaitForSeconds(0.25f);
        }
        var arrayPos1 = m.ShuffleVector2List(mBomberLightningPos);
        foreach (var item in arrayPos1)
        {
            m.FireAdvanced(mBomberLightning, "Advance",
               bulletLightningMustDead, item, 270, 1, 0, 60, 2, 2, UnityEngine.Random.Range(0, 2), 0, 0, 1);
            yield return new WaitForSeconds(0.25f);
        }

     
        boss.AnimCustomTrigger("t_endRelese", 1f);

        yield return new WaitForSeconds(2f);

        boss.isLockNewAction = false;
        yield return null;
    }

    /// <summary>
    /// 结束战斗统一演出。
    /// </summary>
    /// <returns></returns>
    protected override IEnumerator IAttackMode_11()
    {
        // The boss stays unhurtable for the whole ending, and the player is frozen until the end of
        // this mode.
        boss.isDramaNoHurt = true;
        MyGame.m.stand.StopAndWatchDrama(true);
        var list = boss.contentDic["inBattleContent02"].ToArray();
        MyGame.m.uiBattleMessage.ActivateLineTrack(list, false);
        while (MyGame.m.uiBattleMessage.CheckLineTrackIsRuning())
        {
            yield return MyHash.waitMiniSce;
        }

        yield return new WaitForSeconds(0.5f);
        // Starts the death presentation on the level's currentBossMain while this coroutine keeps
        // running.
        MyGame.m.toolLoadMusicLevel.currentBossMain.DeadPerformer(true);
        yield return new WaitForSeconds(2f);
        boss.AnimCustomTrigger("t_preRelese", 2f);
        // Raises a white curtain, then lowers it 2 s later, before the next dialogue begins.
        MyGame.m.uiTransferBG.darkCurtain(true, Color.white, 8f);
        yield return new WaitForSeconds(2f);
        MyGame.m.uiTransferBG.darkCurtain(false, Color.white, 1);
        yield return new WaitForSeconds(1.5f);


        list = boss.contentDic["inBattleContent03"].ToArray();
        MyGame.m.uiBattleMessage.ActivateLineTrack(list, false);
        while (MyGame.m.uiBattleMessage.CheckLineTrackIsRuning())
        {
            yield return MyHash.waitMiniSce;
        }

        yield return new WaitForSeconds(1f);
        // Shows mFe one more time without starting the repeat coroutine. It uses the mFe that
        // IFeDrama created, and does nothing if isTriggerFeProtect is still set.
        TriggerFeProtect(false);
        yield return new WaitForSeconds(1.5f);

        list = boss.contentDic["inBattleFeEnd"].ToArray();
        MyGame.m.uiBattleMessage.ActivateLineTrack(list, false);
        while (MyGame.m.uiBattleMessage.CheckLineTrackIsRuning())
        {
            yield return MyHash.waitMiniSce;
        }
        yield return new WaitForSeconds(1f);
        MyGame.m.stand.StopAndWatchDrama(false);
        // CompleteLevel runs only after the last dialogue has ended and the player is released.
        MyGame.m.toolLoadMusicLevel.CompleteLevel();

        boss.isLockNewAction = false;
        yield return null;
    }


    /// <summary>
    /// Knocks the player from pos once per step for ceil(durtion*10) steps, one step per
    /// MyHash.waitMiniSce, while a loop shake runs. isPushShaking stays true for the whole span.
    /// </summary>
    IEnumerator PushPlayer(float durtion, Vector2 pos, Vector2 effectPos)
    {
        ShakeManager.LoopShakeOn();
        isPushShaking = true;
        var times = Mathf.CeilToInt(durtion * 10);
        for (int i = 0; i < times; i++)
        {
            // Roars appear on steps 0, 5, 10 and so on: 4 for a durtion of 2 (20 steps), 5 for 2.3
            // (23 steps).
            if (i % 5 == 0)
            {
                MyGame.m.toolLoadMusicLevel.CreateEnity(mEffectRoar, effectPos);
            }
            MyGame.m.stand.Knocked(pos, 0.45f);
            yield return MyHash.waitMiniSce;
        }
        isPushShaking = false;
        ShakeManager.LoopShakeOff();
    }

    /// <summary>
    /// Runs the first fe scene with gameStop on and the player frozen. It shows mFe through
    /// TriggerFeProtect without the repeat, waits for the inBattleFe00 dialogue, then hides mFe and
    /// restores play and auto energy.
    /// </summary>
    IEnumerator IFeDrama()
    {
        MyGame.gameStop = true;

        MyGame.m.stand.StopAndWatchDrama(true);
        // mFe is created before TriggerFeProtect, which reads its animator and transform.
        mFe = MyGame.m.toolLoadMusicLevel.CreateEnity(mFeProtectBuff, (Vector2)MyGame.m.stand.transform.position) as EnityInBattle;
        TriggerFeProtect(false);
        var list = boss.contentDic["inBattleFe00"].ToArray();
        MyGame.m.uiBattleMessage.ActivateLineTrack(list, false);
        while (MyGame.m.uiBattleMessage.CheckLineTrackIsRuning())
        {
            yield return new WaitForSeconds(0.13f);
        }

        yield return new WaitForSeconds(0.25f);
        mFe.animatorMain.SetTrigger("t_hide");
        MyGame.m.stand.StopAndWatchDrama(false);
        boss.AutoCreateEnergySetting(true, 1);
        MyGame.gameStop = false;
    }


    /// <summary>
    /// 触发光暗女神之力回血。
    /// </summary>
    public void TriggerFeProtect(bool isTriggerDrama)
    {
        // Returns while IFeDramaRandomRepeat is still running, so repeated hits in that window do
        // nothing.
        if (isTriggerFeProtect)
        {
            return;
        }

        // Clears the lightning warning bombers and strike bullets first, so each protection wipes
        // the hazards in play.
        ClearLighting();
        MyGame.m.uiTransferBG.Flash(Color.white, 0.25f);
        mFe.animatorMain.SetTrigger("t_show");
        mFe.transform.position = MyGame.m.stand.transform.position;
        // The white burst spawns 2 units from mFe's axis, on the side facing the boss. When mFe is
        // right of the boss it goes at -2 with Flip(false). At equal x, or to the left, it goes at
        // +2 with Flip(true).
        if (mFe.transform.position.x - boss.transform.position.x > 0)
        {
            GameObject.Instantiate(MyGame.m.resDataBase.GetObjectSource(mEffectBoomKillerWhite),
                 mFe.axis.transform.position + new Vector3(-2, 0, 0), Quaternion.Euler(0, 0, 0));
            mFe.Flip(false);
        }
        else
        {
            GameObject.Instantiate(MyGame.m.resDataBase.GetObjectSource(mEffectBoomKillerWhite),
        mFe.axis.transform.position + new Vector3(2, 0, 0), Quaternion.Euler(0, 0, 0));
            mFe.Flip(true);
        }

        // One second of invincibility after each protection.
        MyGame.m.stand.InvincibleTrigger(1, true);
        // Only calls with true start the repeat coroutine and its guard. IFeDrama and
        // IAttackMode_11 both pass false.
        if (isTriggerDrama)
        {
            StartCoroutine(IFeDramaRandomRepeat());
        }
    }

    /// <summary>
    /// Kills every entity tagged mBomberLightning and every bullet tagged bulletLightningMustDead,
    /// as found by GeEntListByTagName.
    /// </summary>
    public void ClearLighting()
    {
        foreach (var item in MyGame.m.toolLoadMusicLevel.GeEntListByTagName<Bomber>(mBomberLightning))
        {
            item.Dead();
        }
        foreach (var item in MyGame.m.toolLoadMusicLevel.GeEntListByTagName<Bullet>(bulletLightningMustDead))
        {
            item.Dead();
        }
    }

    /// <summary>
    /// Holds the guard for one protection. Every second call plays a numbered dialogue with the
    /// player frozen, and the other calls wait 1 s. Then mFe hides and the guard clears.
    /// </summary>
    IEnumerator IFeDramaRandomRepeat()
    {
        isTriggerFeProtect = true;
        // Traced from zero, call 1 makes it 1 and only waits. Call 2 makes it 2, resets it to 0
        // and plays a dialogue.
        inBattleFeIndexSub++;
        {
            if (inBattleFeIndexSub >= 2)
            {
                MyGame.m.stand.StopAndWatchDrama(true);
                inBattleFeIndexSub = 0;
                inBattleFeIndex++;
                // Keeps the index in 1..7. It runs 1,2,...,7 and the eighth dialogue call wraps
                // back to 1, so the keys inBattleFe01 to inBattleFe07 repeat in order.
                if (inBattleFeIndex > 7 || inBattleFeIndex < 1)
                {
                    inBattleFeIndex = 1;
                }

                // The key has a literal 0 before the index, and the bound above keeps the index to
                // one digit.
                var list = boss.contentDic[$"inBattleFe0{inBattleFeIndex}"].ToArray();
                MyGame.m.uiBattleMessage.ActivateLineTrack(list, false);
                while (MyGame.m.uiBattleMessage.CheckLineTrackIsRuning())
                {
                    yield return new WaitForSeconds(0.13f);
                }

                yield return new WaitForSeconds(0.25f);
                MyGame.m.stand.StopAndWatchDrama(false);
            }
            else
            {
                yield return new WaitForSeconds(1f);
            }
        }
        mFe.animatorMain.SetTrigger("t_hide");
        isTriggerFeProtect = false;
    }

}
