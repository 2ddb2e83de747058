/*
 * Runs a boss's attack patterns as coroutines. SetBehavie must be called first: it stores the
 * BossMain, builds a grid of positions for Chase, and creates three mHorseRefuse entities that
 * later modes wake and kill. Each IAttackMode override moves or faces the boss, plays dialogue,
 * and fires named entities through FireAdvanced. It then clears boss.isLockNewAction as its last
 * step. Helper coroutines are launched with StartCoroutine and are not awaited, so the lock is
 * released by each mode's own waits, not by when its volleys finish. When MyGame.difficultyValue
 * is 2 or more, waits get shorter and extra volleys are added.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class BossKnightMaze : BossBehavie, IBossBehavie
{

    /// <summary>
    /// Entity names passed to FireAdvanced; each constant's value equals its own identifier, so
    /// renaming a constant does not change the name sent.
    /// </summary>
    private const string mBomberMaze01 = "mBomberMaze01";
    private const string mBomberMaze08 = "mBomberMaze08";
    private const string mBomberMaze09 = "mBomberMaze09";
    private const string mBomberMaze10 = "mBomberMaze10";
    private const string mBomberMaze11 = "mBomberMaze11";
    private const string mBomberMaze11r = "mBomberMaze11r";
    private const string mBomberMaze12 = "mBomberMaze12";
    private const string mBomberMaze12r = "mBomberMaze12r";
    private const string mBomberGear = "mBomberGear";

    private const string mBomberGearSmall = "mBomberGearSmall";
    private const string mBomberMazeCircle = "mBomberMazeCircle";
    private const string mBomberNone = "mBomberNone";

    /// <summary>
    /// Modes 02 and 08 send the boss here before their maze volleys. The mazes themselves are fired
    /// from (0,-12) or (0,-14), not from this point.
    /// </summary>
    private Vector2 castMazePos = new Vector2(0f, -8f);

    /// <summary>
    /// Filled only in SetBehavie and passed to Chase as an array by modes 03 and 06. SetBehavie
    /// appends without clearing, so a second call adds the whole grid again.
    /// </summary>
    private List<Vector2> canMovePos = new List<Vector2>();

    private const string bulletGear = "bulletGear";
    private const string bulletGearHard = "bulletGearHardEX";
    /// <summary>
    /// Modes 02 and 08 take one name from this array through AngleTool.PickStringInArray for each
    /// maze volley.
    /// </summary>
    private string[] mazeGroup01 = new string[]
    {
        mBomberMaze11,mBomberMaze11r,mBomberMaze12,mBomberMaze12r
    };
    private string[] mazeGroup02 = new string[]
    {
        mBomberMaze08, mBomberMaze09,mBomberMaze10
         
    };
    //動用使役獸
    PermanentObject[] mHorseRefuses = new PermanentObject[3];

    /// <summary>
    /// The grid loops run while x &lt; 24 and y &lt; 8, because each limit is doubled from its
    /// absolute value. That gives x from -12 to 11 and y from -4 to 3, so 192 points.
    /// </summary>
    public IBossBehavie SetBehavie(BossMain bossMain)
    {
        boss = bossMain;

        float xLimt = -12f;
        float yLimt = -4f;

        for (int x = 0; x < Mathf.Abs(xLimt) * 2; x++)
        {
            for (int y = 0; y < Mathf.Abs(yLimt) * 2; y++)
            {
                canMovePos.Add(new Vector2(xLimt + x, yLimt + y));
            }
        }


        for (int i = 0; i < mHorseRefuses.Length; i++)
        {
            // The three entities are spawned at y = 6.5, -0.1 and -6.7 (6.5 - 6.6*i). Because of
            // the `as` cast, a created entity that is not a PermanentObject is stored as null.
            mHorseRefuses[i] = MyGame.m.toolLoadMusicLevel.CreateEnity("mHorseRefuse", new Vector2(0f, 6.5f - (6.6f * i))) as PermanentObject;
        }

        // Returning this lets the caller keep the configured instance as its IBossBehavie.
        return this;
    }

    public void CustomUpdate()
    {
    }

    public override void OnBreaking()
    {
        // Stops movement and the looped screen shake that mode 09 starts, then defers to the base
        // break handling.
        boss.MoveEnd();
        boss.KillMove();
        ShakeManager.LoopShakeOff();

        base.OnBreaking();
    }

    protected override IEnumerator IAttackMode_continueBattle()
    {
        int pro = boss.currentProcess;
        // Only process 4 gets a teleport to the origin; every process then frees the boss for its
        // next action.
        if (pro == 4)
        {
            boss.TelepleTo(Vector2.zero);
        }

        boss.isLockNewAction = false;
        yield return null;
    }

    //開場
    protected override IEnumerator IAttackMode_00()
    {
        MyGame.m.stand.StopAndWatchDrama(true, false, 0f, false);//控制無效
        boss.FlyPerformer(true);

        boss.MoveTo(Vector2.zero, 2f, true, 1f, true);


        string[] content = boss.contentDic["inBattleStart"].ToArray();
        MyGame.m.uiBattleMessage.ActivateLineTrack(content);
        // Polls once per MyHash.waitMiniSce until the dialogue finishes, so the energy setting and
        // the unlock happen only after the last line.
        while (MyGame.m.uiBattleMessage.CheckLineTrackIsRuning())
        {
            yield return MyHash.waitMiniSce;
        }

        // Turns automatic energy creation on. Modes 05 and 07 pass false here while they play
        // dialogue and pass true again before they unlock.
        boss.AutoCreateEnergySetting(true, 1, -1f, 0.1f, 0.1f, 0.9f, 0.9f);
        yield return new WaitForSeconds(1f);


        boss.isLockNewAction = false;
        yield return null;
    }

    //持續較久
    //齒輪攻擊(持續正面對著敵人) : 地雷
    protected override IEnumerator IAttackMode_01()
    {
        boss.FaceToStand(false);

        // The gear volley runs alongside this mode. Its three shots go out about 1.7, 3.1 and 4.2
        // s after this call, all inside the 6 s of waits that follow.
        StartCoroutine(SkillGearGroupLevelBase());

        yield return new WaitForSeconds(1f);

        boss.TriggerActionTip();//播放手臂動作
        yield return new WaitForSeconds(4f);

        yield return new WaitForSeconds(1f);

        // On harder difficulty, after 2 more seconds, all three firePos points fire at once, aimed
        // at the player's position at that moment. This raises the mode's total wait from 7 s to
        // 10 s.
        if (MyGame.difficultyValue >= 2)
        {
            yield return new WaitForSeconds(2f);
            for (int i = 1; i <= 3; i++)
            {
                var dir = (MyGame.m.stand.transform.position - boss.firePos[i].position).normalized;
                StartCoroutine(FireShingleBomberGear(i, dir));
            }    
        }

        boss.DoAction();//動作
        if(MyGame.difficultyValue >= 2)
        {
            yield return new WaitForSeconds(1f);
        }

        yield return new WaitForSeconds(1f);

        boss.isLockNewAction = false;
        yield return null;
    }

    //輪盤 x (持續較久)
    protected override IEnumerator IAttackMode_02()
    {
        //動畫設計(準備動作)
        yield return MyHash.waitMiniSce;
        boss.FaceToTarget(castMazePos);
        boss.MoveTo(castMazePos, 2f, true, 1f);
        // The boss hides for 5 s while it moves. The two maze volleys go out 2 s and 12 s later,
        // and the mode unlocks 8 s after the second one.
        boss.Hide(5f);

        yield return new WaitForSeconds(2f);
        m.FireAdvanced(AngleTool.PickStringInArray(mazeGroup01), "Advance", "", new Vector2(0f, -12f), 0f, 0, 0f, 0f, 0f, 0, 0, 20f, 90f, 2f);
        yield return new WaitForSeconds(10f);
        m.FireAdvanced(AngleTool.PickStringInArray(mazeGroup01), "Advance", "", new Vector2(0f, -12f), 0f, 0, 0f, 0f, 0f, 0, 0, 20f, 90f, 2f);


        yield return new WaitForSeconds(8f);

        boss.isLockNewAction = false;
        yield return null;
    }

    //齒輪追擊炸彈x
    //(2025補充)發射炸彈開花
    private IEnumerator FireShingleBomberGear(int index, Vector2 dir)
    {
        // The first shot uses dir as it was captured by the caller, which may be up to 2 s old.
        // After one second the direction is computed again from the player's current position. The
        // follow-up shot is then fired as mBomberNone with bulletGearHard as its third argument.
        m.FireAdvanced(mBomberGear, "Advance", null, boss.firePos[index].position, AngleTool.dir2DtoAngleZFlip(dir),
                     1, 0f, 6f, 8f, 4);
        yield return new WaitForSeconds(1f);


        dir = (MyGame.m.stand.transform.position - boss.firePos[index].position).normalized;
        m.FireAdvanced(mBomberNone, "Advance", bulletGearHard, boss.firePos[index].position, AngleTool.dir2DtoAngleZFlip(dir),
                       1, 0f, 3f, 15f, 4);
    }

    //(持續較長)
    //離開場景(ChaseShinglePoint)
    //齒輪攻擊(持續會面對玩家) : 地雷
    protected override IEnumerator IAttackMode_03()
    {
        if(MyGame.difficultyValue >= 2)
        {
            // Chase's float result is used directly as the wait length. Harder difficulty passes
            // 0.1 instead of 0.2 for the second argument.
            yield return new WaitForSeconds(this.Chase(canMovePos.ToArray(), 0.1f, 1f));
        }
        else
        {
            yield return new WaitForSeconds(this.Chase(canMovePos.ToArray(), 0.2f, 1f));
        }
        

        yield return MyHash.waitMiniSce;
        boss.FaceToStand(false);

        StartCoroutine(SkillGearGroupLevelBase());

        yield return new WaitForSeconds(1f);

        boss.TriggerActionTip();//播放手臂動作
        if (MyGame.difficultyValue >= 2)
        {
            yield return new WaitForSeconds(3f);
        }
        else
        {
            yield return new WaitForSeconds(6.5f);
        }

        // The rings start 2 s before DoAction. On lower difficulty the mode waits one extra second
        // before unlocking.
        StartCoroutine(SkillCircleAttack_Lvevel01());

        yield return new WaitForSeconds(2f);

        boss.DoAction();//動作
        if(MyGame.difficultyValue < 2)
        {
            yield return new WaitForSeconds(1f);
        }

        boss.isLockNewAction = false;
        yield return null;
    }

    /// <summary>
    /// The aim at the player is taken before each wait, not after it. The waits are 1.7, 1.4 and
    /// 1.1 s for firePos 1 to 3, so the shots land at 1.7, 3.1 and 4.2 s.
    /// </summary>
    private IEnumerator SkillGearGroupLevelBase()
    {
        for (int i = 1; i <= 3; i++)
        {
            var dir = (MyGame.m.stand.transform.position - boss.firePos[i].position).normalized;

            yield return new WaitForSeconds(2f - (i * 0.3f));

            StartCoroutine(FireShingleBomberGear(i, dir));
        }
    }

    /// <summary>
    /// Uses firePos[0] to firePos[4], so boss.firePos needs at least five entries. The clamped
    /// waits are 2, 1.5, 1, 0.5 and 0.5 s (the last one is clamped up from 0), so the shots go out
    /// at 2, 3.5, 4.5, 5 and 5.5 s.
    /// </summary>
    private IEnumerator SkillGearGroupLevelHard()
    {
        for (int i = 0; i <= 4; i++)
        {
            var dir = (MyGame.m.stand.transform.position - boss.firePos[i].position).normalized;

            yield return new WaitForSeconds(Mathf.Clamp(2f - (i * 0.5f), 0.5f, 2f));

            StartCoroutine(FireShingleBomberGear(i, dir));
        }
    }

    //唸短篇，現在固定原位
    //咒語(持續較長)
    //輪盤攻擊
    protected override IEnumerator IAttackMode_05()
    {
        boss.MoveTo(Vector2.zero, 1.5f, true, 1f);
        yield return new WaitForSeconds(2f);

        boss.TriggerActionTip();

        boss.AutoCreateEnergySetting(false, 1, -1f, 0.1f, 0.1f, 0.9f, 0.9f);
        string[] content = boss.contentDic["inBattleContent01"].ToArray();
        MyGame.m.uiBattleMessage.ActivateLineTrack(content);
        while (MyGame.m.uiBattleMessage.CheckLineTrackIsRuning())
        {
            yield return MyHash.waitMiniSce;
        }


        // The loop bound 3 matches the mHorseRefuses length set at its declaration. Each entity is
        // given a 6 s sleep setting and then switched on.
        for (int i = 0; i < 3; i++)
        {
            mHorseRefuses[i].SleepSetting(true, 6f);
            mHorseRefuses[i].ActionOn();
        }

        yield return new WaitForSeconds(2f);


        boss.DoAction();
        yield return new WaitForSeconds(1f);

        boss.AutoCreateEnergySetting(true, 1, -1f, 0.1f, 0.1f, 0.9f, 0.9f);

        boss.isLockNewAction = false;
        yield return null;
    }

    //齒輪攻擊+輪盤攻擊
    protected override IEnumerator IAttackMode_06()
    {
        yield return MyHash.waitMiniSce;

        // Mode 06 combines mode 03's chase with a denser finish. Hard difficulty uses the
        // five-point gear volley and a 4 s wait instead of 6.5 s.
        if (MyGame.difficultyValue >= 2)
        {
            yield return new WaitForSeconds(this.Chase(canMovePos.ToArray(), 0.1f, 1f));
        }
        else
        {
            yield return new WaitForSeconds(this.Chase(canMovePos.ToArray(), 0.2f, 1f));
        }

        yield return MyHash.waitMiniSce;
        boss.FaceToStand(false);

        var random = UnityEngine.Random.Range(0, 2);

        if (MyGame.difficultyValue >= 2)
        {
            StartCoroutine(SkillGearGroupLevelHard());
        }
        else
        {
            StartCoroutine(SkillGearGroupLevelBase());
        }

            yield return new WaitForSeconds(1f);

        boss.TriggerActionTip();//播放手臂動作

        if (MyGame.difficultyValue >= 2)
        {
            yield return new WaitForSeconds(4f);
        }
        else
        {
            yield return new WaitForSeconds(6.5f);
        }

        // Three pairs of rings, 0.5 s apart, grow outward: 12 gears at radius 5.5, then 10 at
        // radius 7, then 8 at radius 9. Each pair is offset by 195°.
        StartCoroutine(CircleAttack(12, 5.5f, 0f, 0.1f));
        StartCoroutine(CircleAttack(12, 5.5f, 195f, 0.1f));
        yield return new WaitForSeconds(0.5f);

        StartCoroutine(CircleAttack(10, 7f, 0f, 0.1f));
        StartCoroutine(CircleAttack(10, 7f, 195f, 0.1f));
        yield return new WaitForSeconds(0.5f);

        StartCoroutine(CircleAttack(8, 9f, 0f, 0.1f));
        StartCoroutine(CircleAttack(8, 9f, 195f, 0.1f));
        yield return new WaitForSeconds(1.5f);

        boss.DoAction();//動作

        yield return new WaitForSeconds(1.5f);

        if (MyGame.difficultyValue < 2)
        {
            yield return new WaitForSeconds(2f);
        }

        boss.isLockNewAction = false;
        yield return null;
    }

    //火車追逐
    protected override IEnumerator IAttackMode_07()
    {
        // The helpers woken in mode 05 are killed here, before the closing dialogue.
        for (int i = 0; i < mHorseRefuses.Length; i++)
        {
            mHorseRefuses[i].Dead();
        }
        MyGame.m.stand.StopAndWatchDrama(true, false, 0f, false);

        boss.AutoCreateEnergySetting(false, 1, -1f, 0.1f, 0.1f, 0.9f, 0.9f);

        boss.FaceToTarget(Vector2.zero);
        boss.MoveTo(Vector2.zero, 2f, true, 1f);
        yield return new WaitForSeconds(2.1f);

        boss.TriggerActionTip();


        string[] content = boss.contentDic["inBattleContent03"].ToArray();
        // The two dialogue blocks play one after the other; each is awaited before the next
        // starts. Player control is released only after both finish.
        MyGame.m.uiBattleMessage.ActivateLineTrack(content, false);
        while (MyGame.m.uiBattleMessage.CheckLineTrackIsRuning())
        {
            yield return MyHash.waitMiniSce;
        }

        content = boss.contentDic["inBattleContent02"].ToArray();
        MyGame.m.uiBattleMessage.ActivateLineTrack(content, false);
        while (MyGame.m.uiBattleMessage.CheckLineTrackIsRuning())
        {
            yield return MyHash.waitMiniSce;
        }

        MyGame.m.stand.StopAndWatchDrama(false, false, 0f, false);

        yield return new WaitForSeconds(1f);

        boss.DoAction();
        // The two mazes start at x = ±15 with angles 0 and 180. Harder difficulty adds a second
        // pair from the same points with the angles swapped.
        m.FireAdvanced(mBomberMazeCircle, "Advance", "", new Vector2(-15f, 0f), 0f, 0, 0f, 0f, 0f, 0, 0, 0f, 0f, 0f);
        m.FireAdvanced(mBomberMazeCircle, "Advance", "", new Vector2(15f, 0f), 180f, 0, 0f, 0f, 0f, 0, 0, 0f, 0f, 0f);

        if (MyGame.difficultyValue >= 2)
        {
            m.FireAdvanced(mBomberMazeCircle, "Advance", "", new Vector2(-15f, 0f), 180f, 0, 0f, 0f, 0f, 0, 0, 0f, 0f, 0f);
            m.FireAdvanced(mBomberMazeCircle, "Advance", "", new Vector2(15f, 0f), 0f, 0, 0f, 0f, 0f, 0, 0, 0f, 0f, 0f);
        }

        yield return new WaitForSeconds(1f);

        boss.AutoCreateEnergySetting(true, 1, -1f, 0.1f, 0.1f, 0.9f, 0.9f);

        boss.isLockNewAction = false;
        yield return null;
    }

    protected override IEnumerator IAttackMode_08()
    {
        //動畫設計(準備動作)
        yield return MyHash.waitMiniSce;
        boss.FaceToTarget(castMazePos);
        boss.MoveTo(castMazePos, 2f, true, 1f);
        boss.Hide(5f);

        yield return new WaitForSeconds(2f);
        // Each maze volley is paired with a ring burst centred on the boss. The second maze volley
        // follows its ring by 2 s instead of firing together with it.
        StartCoroutine(SkillCircleAttack_Lvevel02());
        m.FireAdvanced(AngleTool.PickStringInArray(mazeGroup01), "Advance", "", new Vector2(0f, -14f), 0f, 0, 0f, 0f, 0f, 0, 0, 20f, 90f, 2f);
        yield return new WaitForSeconds(10f);

        StartCoroutine(SkillCircleAttack_Lvevel02());
        yield return new WaitForSeconds(2f);
        m.FireAdvanced(AngleTool.PickStringInArray(mazeGroup01), "Advance", "", new Vector2(0f, -14f), 0f, 0, 0f, 0f, 0f, 0, 0, 20f, 90f, 2f);

        yield return new WaitForSeconds(10f);

        boss.isLockNewAction = false;
        yield return null;
    }

    //抖動畫面
    protected override IEnumerator IAttackMode_09()
    {
        // The shake stays on after this mode ends; OnBreaking is where it is switched off.
        ShakeManager.LoopShakeOn();
        yield return MyHash.waitMiniSce;
        boss.isLockNewAction = false;
        yield return null;
    }

    private IEnumerator SkillCircleAttack_Lvevel01()
    {
        // Random.Range(0, 2) with int arguments returns 0 or 1. A 12-gear ring has a 30° gap, so
        // the 195° ring sits 15° off the opposite side and its gears fall halfway between the
        // first ring's. The other branch shifts both rings by 7.5°.
        var random = UnityEngine.Random.Range(0, 2);
        if (random == 1)
        {
            StartCoroutine(CircleAttack(12, 5.5f, 0f, 0.1f));
            StartCoroutine(CircleAttack(12, 5.5f, 195f, 0.1f));
        }
        else
        {
            StartCoroutine(CircleAttack(12, 6.5f, 7.5f, 0.1f));
            StartCoroutine(CircleAttack(12, 6.5f, 202.5f, 0.1f));
        }

        yield return null;
    
    }

    private IEnumerator SkillCircleAttack_Lvevel02()
    {
        var random = UnityEngine.Random.Range(0, 2);
        if (random == 1)
        {
            StartCoroutine(CircleAttack(12, 3.5f, 0f, 0.1f));
            StartCoroutine(CircleAttack(12, 3.5f, 195f, 0.1f));
        }
        else
        {
            StartCoroutine(CircleAttack(12, 3.5f, 7.5f, 0.1f));
            StartCoroutine(CircleAttack(12, 3.5f, 202.5f, 0.1f));
        }

        // Harder difficulty adds two more ring pairs at 2 s intervals with radii 5 and 6.5. Each
        // pair picks its own offset at random.
        if(MyGame.difficultyValue >= 2)
        {
            yield return new WaitForSeconds(2f);

            var random2 = UnityEngine.Random.Range(0, 2);
            if (random2 == 1)
            {
                StartCoroutine(CircleAttack(12, 5f, 0f, 0.1f));
                StartCoroutine(CircleAttack(12, 5f, 195f, 0.1f));
            }
            else
            {
                StartCoroutine(CircleAttack(12, 5f, 7.5f, 0.1f));
                StartCoroutine(CircleAttack(12, 5f, 202.5f, 0.1f));
            }

            yield return new WaitForSeconds(2f);

            var random3 = UnityEngine.Random.Range(0, 2);
            if (random3 == 1)
            {
                StartCoroutine(CircleAttack(12, 6.5f, 0f, 0.1f));
                StartCoroutine(CircleAttack(12, 6.5f, 195f, 0.1f));
            }
            else
            {
                StartCoroutine(CircleAttack(12, 6.5f, 7.5f, 0.1f));
                StartCoroutine(CircleAttack(12, 6.5f, 202.5f, 0.1f));
            }
        }

        yield return null;

    }
    /// <summary>
    /// Gears are placed around the boss's current position. Example: num 12 with initAngle 0 gives
    /// gap 30. Gear i=1 sits at 30° with angle 30, and gear i=2 sits at 60° but gets angle -60,
    /// because even indices negate the firing angle while keeping the position angle. Each gear's
    /// auto-fire is delayed by i*delay, so the 12 gears fire from 0 to 1.1 s. The final 16 s wait
    /// is never awaited by any caller here.
    /// </summary>
    private IEnumerator CircleAttack(int num, float radis, float initAngle, float delay, int bulletNum = 1)
    {
        float gap = 360.0f / num;

        for (int i = 0; i < num; i++)
        {
            var currentAngle = initAngle + gap * i;
            var compareAngle = currentAngle;

            if (i % 2 == 0)
            {
                currentAngle = -currentAngle;
            }
            var pro = m.FireAdvanced(mBomberGearSmall, "Advance", "", (Vector2)this.transform.position + AngleTool.Angle2dir(compareAngle).normalized * radis,
                currentAngle, bulletNum, addAngle: 7.5f, speed: 4f, lifeTime: 10f) as Bomber;

            pro.SetAutoFireTimeByScript(i * delay);
        }
        yield return new WaitForSeconds(16f);
    }
}
