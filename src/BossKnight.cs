/*
 * Scripts a knight boss: SetBehavie builds the position tables and two metronome entities, then
 * the IAttackMode_ routines run its attack patterns as coroutines. Helper coroutines fire
 * projectiles from a 16-point column on either edge or from a 9×5 grid, and IKnightStrike drives
 * the knight across the arena. The shared flag isKnightFaceRight is flipped by IKnightStrike and
 * read by the firing helpers to choose a side and direction. Several routines also switch
 * automatic energy spawning on or off with different allowed-position arrays. OnBreaking turns the
 * metronomes and spawning off and removes spawned entities unless dontClearOnBreaking is set.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic; //引用泛型集合

using System;
using System.Linq;


public class BossKnight : BossBehavie, IBossBehavie
{
    /// <summary>
    /// Origin of posArrary; with w = h = 4 the grid points run from x -16 to 16 and y -8 to 8.
    /// </summary>
    private Vector2 connerLT = new Vector2(-16, -8);

    /// <summary>
    /// IKnightStrike moves the knight between these two ground positions, and IKnightCoreBoom fires
    /// from whichever one the knight occupies.
    /// </summary>
    private Vector2 knightLeftPos = new Vector2( -10.5f,-3.75f);
    private Vector2 knightRightPos = new Vector2(10.5f, -3.75f);
    private Vector2 knightLeftMiddlePos = new Vector2(-10.5f, 1.5f);
    private Vector2 knightRightMiddlePos = new Vector2(10.5f, 1.5f);
    /// <summary>
    /// True while the knight is on the left facing right; IKnightStrike inverts it after each
    /// crossing, and the lancer and core helpers read it to pick their side.
    /// </summary>
    private bool isKnightFaceRight;

    private float w = 4f;
    private float h = 4f;


    private const string enityLevelBgGroupGear = "enityLevelBgGroupGear";
    private const string mCodeRectWall = "mSafetyPixelKillRectWall";
    private const string mCodeRectHurt = "mSafetyPixelKillRect";
    private const string mCodeRectOnce = "mSafetyPixelKillRectOnce";
    private const string mKnightSquareCoreBomber = "mKnightSquareCoreBomber";
    private const string mKnightSquareBomber = "mKnightSquareBomber";
    private const string mKnightSpearBomber = "mKnightSpearBomber";
    private const string mBomberKnightStrike = "mBomberKnightStrike";

    /// <summary>
    /// 45 grid points stored column by column: index = column * 5 + row, with column 0..8 and row
    /// 0..4; for example, index 33 is column 6, row 3, which is (8, 4).
    /// </summary>
    private Vector2[] posArrary;
    /// <summary>
    /// Each edge array holds 16 points at x = -16 or 16, with y = -9.5 + 1.25 * i, so i = 15 gives
    /// y = 9.25.
    /// </summary>
    private Vector2[] leftSideArrary;
    private Vector2[] rightSideArrary;

    private List<Energy> currentEnergies = new List<Energy>();

    private Vector2[] allowArray01 = new Vector2[]
    {
        new Vector2(-5, -7),
        new Vector2(-12, 4),
        new Vector2(0, 6),
    };

    private Vector2[] allowArray02 = new Vector2[]
     {
        new Vector2(5, -7),
        new Vector2(12, 4),
        new Vector2(0, 6),
     };


    private Vector2[] allowArray03 = new Vector2[]
{
        new Vector2(0, 6),
        new Vector2(5, -7),
        new Vector2(0, -7),
        new Vector2(-5, -7),
};

    string[] actions;
    //位置被设置过的datu黑点
    int[] energyDefautArray;

    private int currentRandomNumber;
    private bool currentEnergyAuto;
    private PermanentObject mMetronomeVertical;
    private PermanentObject mMetronomeHorizon;
    private float clearPlayerEnergyCount;
    private float clearPlayerEnergyTime = 15f;
    /// <summary>
    /// Multiplies the final wait in modes 01 and 11; at difficulty 2 or above it is 0.5, so the 8 s
    /// tail becomes 4 s.
    /// </summary>
    private float waitTimeScale = 1f;


    private List<PermanentObject> wallRects = new List<PermanentObject>();
    private List<PermanentObject> dangerousRects = new List<PermanentObject>();




    /// <summary>
    /// Must run before any attack routine or OnBreaking, because posArrary, the side arrays and
    /// both metronomes stay null until it does; it returns this so the caller can keep the
    /// interface.
    /// </summary>
    public IBossBehavie SetBehavie(BossMain bossMain)
    {
       
        boss = bossMain;

        // One list is reused for both edges; ToArray copies it, so clearing it afterwards leaves
        // leftSideArrary intact.
        List<Vector2> arrayPos = new List<Vector2>();
        for (int i = 0; i < 16; i++)
        {
            arrayPos.Add(new Vector2(-16, -9.5f + 1.25f * i));
        }

        leftSideArrary = arrayPos.ToArray();
        arrayPos.Clear();

        for (int i = 0; i < 16; i++)
        {
            arrayPos.Add(new Vector2(16, -9.5f + 1.25f * i));
        }
        rightSideArrary = arrayPos.ToArray();


        

        // Written out column by column, so consecutive groups of five entries share one x value,
        // stepping x by w and y by h.
        posArrary = new Vector2[]{
 
 new Vector2(connerLT.x + 0 * w, connerLT.y + 0 * h), new Vector2(connerLT.x + 0 * w, connerLT.y + 1 * h), new Vector2(connerLT.x + 0 * w, connerLT.y + 2 * h) , new Vector2(connerLT.x + 0 * w, connerLT.y + 3 * h), new Vector2(connerLT.x + 0 * w, connerLT.y + 4 * h)
,new Vector2(connerLT.x + 1 * w, connerLT.y + 0 * h), new Vector2(connerLT.x + 1 * w, connerLT.y + 1 * h), new Vector2(connerLT.x + 1 * w, connerLT.y + 2 * h) , new Vector2(connerLT.x + 1 * w, connerLT.y + 3 * h), new Vector2(connerLT.x + 1 * w, connerLT.y + 4 * h)
,new Vector2(connerLT.x + 2 * w, connerLT.y + 0 * h), new Vector2(connerLT.x + 2 * w, connerLT.y + 1 * h), new Vector2(connerLT.x + 2 * w, connerLT.y + 2 * h) , new Vector2(connerLT.x + 2 * w, connerLT.y + 3 * h), new Vector2(connerLT.x + 2 * w, connerLT.y + 4 * h)
,new Vector2(connerLT.x + 3 * w, connerLT.y + 0 * h), new Vector2(connerLT.x + 3 * w, connerLT.y + 1 * h), new Vector2(connerLT.x + 3 * w, connerLT.y + 2 * h) , new Vector2(connerLT.x + 3 * w, connerLT.y + 3 * h), new Vector2(connerLT.x + 3 * w, connerLT.y + 4 * h)
,new Vector2(connerLT.x + 4 * w, connerLT.y + 0 * h), new Vector2(connerLT.x + 4 * w, connerLT.y + 1 * h), new Vector2(connerLT.x + 4 * w, connerLT.y + 2 * h) , new Vector2(connerLT.x + 4 * w, connerLT.y + 3 * h), new Vector2(connerLT.x + 4 * w, connerLT.y + 4 * h)
,new Vector2(connerLT.x + 5 * w, connerLT.y + 0 * h), new Vector2(connerLT.x + 5 * w, connerLT.y + 1 * h), new Vector2(connerLT.x + 5 * w, connerLT.y + 2 * h) , new Vector2(connerLT.x + 5 * w, connerLT.y + 3 * h), new Vector2(connerLT.x + 5 * w, connerLT.y + 4 * h)
,new Vector2(connerLT.x + 6 * w, connerLT.y + 0 * h), new Vector2(connerLT.x + 6 * w, connerLT.y + 1 * h), new Vector2(connerLT.x + 6 * w, connerLT.y + 2 * h) , new Vector2(connerLT.x + 6 * w, connerLT.y + 3 * h), new Vector2(connerLT.x + 6 * w, connerLT.y + 4 * h)
,new Vector2(connerLT.x + 7 * w, connerLT.y + 0 * h), new Vector2(connerLT.x + 7 * w, connerLT.y + 1 * h), new Vector2(connerLT.x + 7 * w, connerLT.y + 2 * h) , new Vector2(connerLT.x + 7 * w, connerLT.y + 3 * h), new Vector2(connerLT.x + 7 * w, connerLT.y + 4 * h)
,new Vector2(connerLT.x + 8 * w, connerLT.y + 0 * h), new Vector2(connerLT.x + 8 * w, connerLT.y + 1 * h), new Vector2(connerLT.x + 8 * w, connerLT.y + 2 * h) , new Vector2(connerLT.x + 8 * w, connerLT.y + 3 * h), new Vector2(connerLT.x + 8 * w, connerLT.y + 4 * h)

};

        // All entries are valid posArrary indices in the range 0..44.
        energyDefautArray = new int[] { 0, 4, 6, 8, 20, 24, 36, 38, 40, 44, 10, 30 };

     mMetronomeVertical =   MyGame.m.toolLoadMusicLevel.CreateEnity("mMetronome", Vector2.zero, null) as PermanentObject;
     mMetronomeHorizon = MyGame.m.toolLoadMusicLevel.CreateEnity("mMetronomeHorizon", Vector2.zero, null) as PermanentObject;
        
        //Debuff削減波次
        if (MyGame.difficultyValue >= 2)
        {
            waitTimeScale = 0.5f;
        }
        return this;
    }

    public void CustomUpdate()
    {
    }

    public override void OnBreaking()
    {
        Debug.Log("OnBreaking");
        // With dontClearOnBreaking set, remaining projectiles, metronomes and auto energy keep
        // running through the break; the action cancel and face flip below happen in both cases.
        if(!dontClearOnBreaking)
        {
            // Passing false means every Energy entity is killed, not only on absorb.
            ClearAllRemainRect(false);
            mMetronomeVertical.ActionOff();
            mMetronomeHorizon.ActionOff();

            currentEnergyAuto = false;
            boss.AutoCreateEnergySetting(false, 1, -1, 0.1f, 0.1f, 0.9f, 0.9f, null, null);
        }
       
        boss.CancelAction();
        boss.FlipFace(isKnightFaceRight, false);

        base.OnBreaking();
    }

    //不允許重複同個值
    private int DontRepeat(int currentValue, int maxLimit)
    {
        // Expects currentValue in 0..maxLimit-1; a repeat of the stored value is bumped by one and
        // wrapped once, so with a stored 3 and maxLimit 4, an input of 3 becomes 4 and then 0, and
        // 0 is stored for the next call.
        if(currentValue == currentRandomNumber)
        {
            currentValue += 1;
        }
        if (currentValue >= maxLimit)
        {
            currentValue -= maxLimit;
        }
        //每次最后存一下member
        currentRandomNumber = currentValue;

        return currentValue;
    }
    //数组循环
    private int ArrayIndexCircle(int value, int maxLimit)
    {
        // Wraps only one period: with maxLimit 16, 17 gives 1 and -1 gives 15, but 40 gives 24 and
        // stays out of range.
        if (value >= maxLimit)
        {
            value -= maxLimit;
        }
        else if (value < 0)
        {
            value = maxLimit + value;
        }
        return value;
    }

    /// <summary>
    /// Returns the index of the nearest point, keeping the first one on ties; an empty list, or one
    /// whose points are all 9999 or more away, yields 0.
    /// </summary>
    private int CompareArrayBestNearPos(Vector2[] list,Vector2 comparePos)
    {
        int resultIndex = 0;
        float disWinner = 9999;
        for (int i = 0; i < list.Length; i++)
        {
            float disCurrent = Vector2.Distance(comparePos, list[i]);
            if(disCurrent < disWinner)
            {
                resultIndex = i;
                disWinner = disCurrent;
            }
        }

        return resultIndex;
    }



    #region 弹幕相关



    //清光
    private void ClearAllRemainRect(bool isAbsorbLife = false)
    {
        // The two rect lists are switched off but keep their entries.
        Debug.Log("全部清光!");
        foreach (var item in this.wallRects)
        {
            item.ActionOff();
        }
        foreach (var item in this.dangerousRects)
        {
            item.ActionOff();
        }

        // With isAbsorbLife true, Energy entities are kept unless the boss is in its break state;
        // currentEnergies is emptied either way.
        if (!isAbsorbLife || boss.isBreakState)
        {
            foreach (var item in MyGame.m.toolLoadMusicLevel.GeEntList<Energy>())
            {
                item.Dead();
            }
        }

        //重置池子
        currentEnergies.Clear();
    }

    private bool CheckIndexRange(int index)
    {
        // Valid grid indices are 0..44.
        if (index < posArrary.Length && index >= 0)
        {
            return true;
        }
        return false;
    }

    private void FireRect(Vector2 pos, float angle, int num,float addAngle, float speed, float lifeTime, int isDeadByCollided)
    {
        Vector2 dir = AngleTool.Angle2dir(angle).normalized;
        // Always uses the spear asset; the trailing two zeros are forwarded as they are.
        m.FireBase(mKnightSpearBomber, pos, angle, num, addAngle, speed, lifeTime, isDeadByCollided,0,0);

    }

    private void FireBase(string entAssetName, Vector2 pos, float angle, int num, float addAngle, float speed, float lifeTime, int isDeadByCollided)
    {
        Vector2 dir = AngleTool.Angle2dir(angle).normalized;
        m.FireBase(entAssetName, pos, angle, num, addAngle, speed, lifeTime, isDeadByCollided,0,0);

    }


    //整涢数组
    private int[] ShuffleIntList(int[] array)
    {
        // Sorting by a fresh GUID per element gives a random order; the input array is copied
        // first and left unchanged.
        List<int> result = new List<int>();
        result.AddRange(array);
        var result2 = result.OrderBy(item => System.Guid.NewGuid());
        return result2.ToArray();
    }

    //整涢数组
    private Vector2[] ShuffleVector2List(Vector2[] array)
    {
        List<Vector2> result = new List<Vector2>();
        result.AddRange(array);
        var result2 = result.OrderBy(item => System.Guid.NewGuid());
        return result2.ToArray();
    }
    #endregion


    #region 协程
    //骑士挡路
    IEnumerator IKnightStrike()
    {
        // Total run time is about 3 s: a 2 s wind-up while the strike projectile flies, then a 1 s
        // crossing while the boss is hidden.
        boss.TriggerActionTip(false, 0, 1f);
        SoundManager.m.PlayLoopAudio("bullet_ironPreStrike", 2f, 1f, -1, false);
        boss.FlyPerformer(false);
        // The strike projectile is fired toward the far side: angle 0 from the left, 180 from the
        // right.
        if (isKnightFaceRight)
        {
            m.FireBase(mBomberKnightStrike, boss.transform.position, 0, 1, 0, 24, 2f, 0, 1, 0);
        }
        else
        {
            m.FireBase(mBomberKnightStrike, boss.transform.position, 180, 1, 0, 24, 2f, 0, 1, 1);

        }

        yield return new WaitForSeconds(2f);

        boss.DoAction(1);
        boss.Hide(4);
        SoundManager.m.PlayLoopAudio("battle_horseStep", 1f, 1f,-1, false); 
        // The flag is inverted right after the move starts, so helpers started later in the same
        // routine fire from the knight's new side.
        if (isKnightFaceRight)
        {
            boss.MoveTo(knightRightPos, 0.85f, false, 2f, false);
            isKnightFaceRight = false;
        }
        else
        {
            boss.MoveTo(knightLeftPos, 0.85f, false, 2f, false);
            isKnightFaceRight = true;
        }
        
        yield return new WaitForSeconds(1f);
        boss.Show(4);

        boss.FlipFace(isKnightFaceRight, false);
    }

    //骑士来路
    IEnumerator ILancerFly(int num,float feq)
    {
        // Fires num shots from distinct random points on the knight's own edge, so num must not
        // exceed 16.
        if (isKnightFaceRight)
        {
            Vector2[] posList = ShuffleVector2List(leftSideArrary);

            for (int i = 0; i < num; i++)
            {
                FireRect(posList[i], 0, 1, 0, 15, 3f, 0);
                yield return new WaitForSeconds(feq);
            }
        }
        else
        {
            Vector2[] posList = ShuffleVector2List(rightSideArrary);
            for (int i = 0; i < num; i++)
            {
                FireRect(posList[i], 180, 1, 0, 15, 3f, 0);
                yield return new WaitForSeconds(feq);
            }
        }
    }


    //骑士来路
    IEnumerator ISkillLancerFlyQueue(int num, float feq, int indexStart, int indexAdd)
    {
        // No bounds check: indexStart + (num-1) * indexAdd must stay within 0..15; for example (5,
        // 1, 3) fires at 1, 4, 7, 10, 13 and (5, 14, -3) at 14, 11, 8, 5, 2.
        if (isKnightFaceRight)
        {
            Vector2[] posList = this.leftSideArrary;
            for (int i = 0; i < num; i++)
            {
                FireRect(posList[indexStart + i * indexAdd], 0, 1, 0, 15, 3f, 0);
                yield return new WaitForSeconds(feq);
            }
        }
        else
        {
            Vector2[] posList = this.rightSideArrary;
            for (int i = 0; i < num; i++)
            {
                FireRect(posList[indexStart + i * indexAdd], 180, 1, 0, 15, 3f, 0);
                yield return new WaitForSeconds(feq);
            }
        }
    }






    //骑士爆炸横竖
    IEnumerator IKnightCrossBoom(float feq1 = 0.75f,float feq2 = 2f)
    {
       

        // Indices 33 and 31 are (8, 4) and (8, -4); index 32, (8, 0), is added at difficulty 2 or
        // above. Each shot passes 4 as the count and 90 as the step from 180.
        int[] firePos = new int[] { 33, 31 };
        if (MyGame.difficultyValue >= 2)
        {
            firePos = new int[] { 33, 31, 32 };
        }
        // With two shots, feq1 0.75 and feq2 2, the run takes 0.75*2 + 2 + 0.75*2 = 5 s; with
        // three shots it takes 6.5 s, which matches the wait in IAttackMode_02.
        firePos = ShuffleIntList(firePos);
        foreach (var item in firePos)
        {
            FireBase(mKnightSquareBomber, posArrary[item], 180, 4, 90, 10f, 3f, 0);
            yield return new WaitForSeconds(feq1);
        }

       
        yield return new WaitForSeconds(feq2);

        // These mirror the first volley on the left: 11 is (-8, -4), 13 is (-8, 4) and 12 is (-8,
        // 0).
        firePos = new int[] { 11, 13 };
        if (MyGame.difficultyValue >= 2)
        {
             firePos = new int[] { 11, 13, 12 };
        }
        firePos = ShuffleIntList(firePos);
        foreach (var item in firePos)
        {
            FireBase(mKnightSquareBomber, posArrary[item], 180, 4, 90, 10f, 3f, 0);
            yield return new WaitForSeconds(feq1);
        }
    }

    //骑士爆炸横竖
    IEnumerator IKnightCrossBoomEX(float feq1 = 0.75f, float feq2 = 2f)
    {


        // Fires at (4, 4), (12, 4), (4, -4) and (12, -4), then after feq2 at (-12, 4), (-4, 4),
        // (-12, -4) and (-4, -4); with (0.5, 2) the run takes 6 s.
        int[] firePos = new int[] {28, 38,26,36} ;
        firePos = ShuffleIntList(firePos);
        foreach (var item in firePos)
        {
            FireBase(mKnightSquareBomber, posArrary[item], 180, 4, 90, 10f, 3f, 0);
            yield return new WaitForSeconds(feq1);
        }


        yield return new WaitForSeconds(feq2);

        firePos = new int[] {8,18,6,16};
        firePos = ShuffleIntList(firePos);
        foreach (var item in firePos)
        {
            FireBase(mKnightSquareBomber, posArrary[item], 180, 4, 90, 10f, 3f, 0);
            yield return new WaitForSeconds(feq1);
        }

    }


    //骑士核心
    IEnumerator IKnightCoreBoom(int num, int wave)
    {
        // num must be positive; with 6 the step is 60° and each wave starts at a random offset in
        // [0, 60), so successive waves do not line up.
        float addAngle = 360f / num;
        for (int i = 0; i < wave; i++)
        {
            float ranAngle = UnityEngine.Random.Range(0f, addAngle);
            if (isKnightFaceRight)
            {
                FireBase(mKnightSquareCoreBomber, knightLeftPos, ranAngle, num, addAngle, 10, 3f, 0);

            }
            else
            {
                FireBase(mKnightSquareCoreBomber, knightRightPos, ranAngle, num, addAngle, 10, 3f, 0);
            }

            yield return new WaitForSeconds(0.35f);

        }


    }
   
    #endregion





    protected override IEnumerator IAttackMode_continueBattle()
    {

      

        // Only process 4 repositions the knight: it teleports to the left middle facing right, so
        // the flag matches the knight's side again.
        switch (boss.currentProcess)
        {
            
            case 0:


                break;
            case 4:
                MyGame.m.musicBattlePlayer.SwitchMusicLayer(1);
                boss.TelepleTo(knightLeftMiddlePos);
                boss.FlipFace(true, false);
                isKnightFaceRight = true;
                break;
            default:
                break;
        }
        Debug.Log("Dinaya:"+boss.currentProcess);


        // Each attack routine ends by clearing boss.isLockNewAction, and the waits before it set
        // how long the pattern holds the lock.
        boss.isLockNewAction = false;
        yield return null;
    }



    protected override IEnumerator IAttackMode_00()
    {

        // The opening sequence moves in, plays the battle-start lines and waits until they finish,
        // then starts auto energy with allowArray01 before rising to the right middle.
        boss.MoveTo(knightRightPos, 1f, true, 2f, false);
        SoundManager.m.PlayLoopAudio("battle_horseStep", 1f, 1f, -1, false);

        yield return new WaitForSeconds(1f);

        string[] lineArray = boss.contentDic["inBattleStart"].ToArray();
        MyGame.m.uiBattleMessage.ActivateLineTrack(lineArray, true);
        while (MyGame.m.uiBattleMessage.CheckLineTrackIsRuning())
        {
            yield return MyHash.waitMiniSce;
        }
        boss.AutoCreateEnergySetting(true, 1, -1, 0.1f, 0.1f, 0.9f, 0.9f, allowArray01, null);

        yield return new WaitForSeconds(1f);

        boss.TriggerActionTip();
        boss.FlyPerformer(true);
        
        boss.MoveTo(knightRightMiddlePos, 1f, true, 1f,true);

        yield return new WaitForSeconds(2f);


        boss.isLockNewAction = false;
        yield return null;
    }

    /// <summary>
    /// 骑士贯穿
    /// </summary>
    protected override IEnumerator IAttackMode_01()
    {
        // Timeline: queued lancers at 1 s (last shot at 3 s), the reverse queue at 5.5 s (last at
        // 8.5 s), and random lancers at 10 s (last at 14 s); the lock is released at 18 s, or at
        // 14 s when waitTimeScale is 0.5.
        yield return new WaitForSeconds(1f);
        StartCoroutine(ISkillLancerFlyQueue(5, 0.5f, 1, 3));

        yield return new WaitForSeconds(4.5f);
        StartCoroutine(ISkillLancerFlyQueue(5, 0.75f, 14, -3));

        yield return new WaitForSeconds(4.5f);
        StartCoroutine(ILancerFly(5, 1f));

        yield return new WaitForSeconds(8f * waitTimeScale);

        boss.isLockNewAction = false;
        yield return null;
    }

    /// <summary>
    ///  骑士爆炸横竖
    /// </summary>
    protected override IEnumerator IAttackMode_02()
    {

        // The 6.5 s wait covers the cross bombs, which take 5 s, or 6.5 s at the higher
        // difficulty.
        StartCoroutine(IKnightCrossBoom());

        yield return new WaitForSeconds(6.5f);


        boss.isLockNewAction = false;
        yield return null;
    }


    /// <summary>
    /// 骑士连接冲锋
    /// </summary>
    protected override IEnumerator IAttackMode_03()
    {
        yield return new WaitForSeconds(1f);

        // Auto energy is off during the ground strike and is switched back on with the same
        // allowArray02 once the knight has risen again.
        boss.AutoCreateEnergySetting(false, 1, -1, 0.1f, 0.1f, 0.9f, 0.9f, allowArray02, null);

        boss.MoveTo(knightRightPos, 1f, true, 1f, true);
        yield return new WaitForSeconds(1f);

        boss.FlyPerformer(false);



        yield return new WaitForSeconds(2f);
        // The 4 s wait outlasts the roughly 3 s strike, so the knight has crossed before it flies
        // to the left middle.
        StartCoroutine(IKnightStrike());

        yield return new WaitForSeconds(4f);

        boss.TriggerActionTip();
        boss.FlyPerformer(true);
        boss.MoveTo(knightLeftMiddlePos, 1f, true, 1f, true);
        yield return new WaitForSeconds(2f);
        boss.AutoCreateEnergySetting(true, 1, -1, 0.1f, 0.1f, 0.9f, 0.9f, allowArray02, null);


        boss.isLockNewAction = false;
        yield return null;

    }


    /// <summary>
    /// 挡路骑士突进来路
    /// </summary>
    protected override IEnumerator IAttackMode_04()
    {
        // The 3 s wait lets the strike finish and invert isKnightFaceRight, so the lancers come
        // from the knight's new side.
        StartCoroutine(IKnightStrike());

        yield return new WaitForSeconds(3f);

        StartCoroutine(ILancerFly(7, 0.5f));
        if (MyGame.difficultyValue >= 2)
        {
            yield return new WaitForSeconds(0.25f);
            // At difficulty 2 or above, a second random volley starts 0.25 s later, so shots from
            // the two volleys interleave.
            StartCoroutine(ILancerFly(7, 0.5f));
        }

        yield return new WaitForSeconds(4f);

        boss.isLockNewAction = false;
        yield return null;
    }



    /// <summary>
    /// 挡路骑士核心连射
    /// </summary>
    protected override IEnumerator IAttackMode_05()
    {
        StartCoroutine(IKnightStrike());
        // Core waves at 0 s and 0.35 s start while the strike is still winding up, so they fire
        // from the knight's starting position.
        StartCoroutine(IKnightCoreBoom(6, 2));
        yield return new WaitForSeconds(2f);
        if (MyGame.difficultyValue >= 2)
        {
            StartCoroutine(IKnightCoreBoom(6, 2));
        }
        yield return new WaitForSeconds(1f);
        StartCoroutine(ILancerFly(7, 0.5f));
        if (MyGame.difficultyValue >= 2)
        {
            yield return new WaitForSeconds(0.25f);
            StartCoroutine(ILancerFly(7, 0.5f));
        }

        yield return new WaitForSeconds(4f);

        boss.isLockNewAction = false;
        yield return null;
    }

    /// <summary>
    /// 挡路骑士星爆带来路
    /// </summary>
    protected override IEnumerator IAttackMode_06()
    {
        StartCoroutine(IKnightStrike());
        // With 18 projectiles per wave, the step is 20°.
        StartCoroutine(IKnightCoreBoom(18, 1));
        yield return new WaitForSeconds(2f);
        if (MyGame.difficultyValue >= 2)
        {
            StartCoroutine(IKnightCoreBoom(18, 1));
        }
        yield return new WaitForSeconds(1f);
        StartCoroutine(ILancerFly(7, 0.5f));
        if (MyGame.difficultyValue >= 2)
        {
            yield return new WaitForSeconds(0.25f);
            StartCoroutine(ILancerFly(7, 0.5f));
        }

        yield return new WaitForSeconds(4f);

        boss.isLockNewAction = false;
        yield return null;
    }


    /// <summary>
    ///  第二波
    /// </summary>
    protected override IEnumerator IAttackMode_07()
    {
        // Auto energy stays off while the dialogue for the second phase plays and the knight lands
        // on the left; it is then re-enabled with allowArray03.
        string[] lineArray = boss.contentDic["inBattleContent01"].ToArray();

        boss.AutoCreateEnergySetting(false, 1, -1, 0.1f, 0.1f, 0.9f, 0.9f, allowArray03, null);

        MyGame.m.musicBattlePlayer.SwitchMusicLayer(1);
        MyGame.m.uiBattleMessage.ActivateLineTrack(lineArray, true);
        while (MyGame.m.uiBattleMessage.CheckLineTrackIsRuning())
        {
            yield return MyHash.waitMiniSce;
        }


        boss.MoveTo(knightLeftPos, 1f, true, 1f, true);
        yield return new WaitForSeconds(1f);
        boss.FlyPerformer(false);



        boss.AutoCreateEnergySetting(true, 1, -1, 0.1f, 0.1f, 0.9f, 0.9f, allowArray03, null);

        boss.isLockNewAction = false;
        yield return null;

    }

    /// <summary>
    /// 骑士常规
    /// </summary>
    protected override IEnumerator IAttackMode_08()
    {

        // All 16 left-edge points fire at once at angle 0, regardless of the facing flag.
        foreach (var item in leftSideArrary)
        {
            FireRect(item, 0, 1, 0, 15, 3f, 0);
        }
        

        yield return new WaitForSeconds(5f);

        boss.isLockNewAction = false;
        yield return null;
    }



    #region second

    /// <summary>
    /// 骑士不动空间1
    /// </summary>
    protected override IEnumerator IAttackMode_09()
    {

        yield return new WaitForSeconds(1f);

        boss.TriggerActionTip();
        boss.isLockNewAction = false;
        yield return null;
    }


    /// <summary>
    /// 骑士不动空间2
    /// </summary>
    protected override IEnumerator IAttackMode_10()
    {

        yield return new WaitForSeconds(1f);

        boss.isLockNewAction = false;
        yield return null;
    }

    /// <summary>
    /// 骑士贯穿
    /// </summary>
    protected override IEnumerator IAttackMode_11()
    {
        yield return new WaitForSeconds(1f);
        // At difficulty 2 or above, the mirrored queues (13 down by 3, and 2 up by 3) run
        // alongside, so both ends of the column fire together.
        StartCoroutine(ISkillLancerFlyQueue(5, 0.5f, 1, 3));
        if (MyGame.difficultyValue >= 2)
        {
            StartCoroutine(ISkillLancerFlyQueue(5, 0.5f, 13, -3));
        }
        yield return new WaitForSeconds(4.5f);
        StartCoroutine(ISkillLancerFlyQueue(5, 0.75f, 14, -3));
        if (MyGame.difficultyValue >= 2)
        {
            StartCoroutine(ISkillLancerFlyQueue(5, 0.75f, 2, 3));
        }
        yield return new WaitForSeconds(4.5f);
        StartCoroutine(ILancerFly(5, 1f));

        yield return new WaitForSeconds(8f * waitTimeScale);

        boss.isLockNewAction = false;
        yield return null;
    }

    /// <summary>
    ///  骑士爆炸横竖
    /// </summary>
    protected override IEnumerator IAttackMode_12()
    {
        // The harder branch adds 2 s to the 6.5 s wait, giving 8.5 s in total, which covers the 6
        // s EX run; the normal branch takes 5 s within 6.5 s.
        if(MyGame.difficultyValue >= 2)
        {
            StartCoroutine(IKnightCrossBoomEX(0.5f, 2f));
            yield return new WaitForSeconds(2f);

        }
        else
        {
            StartCoroutine(IKnightCrossBoom());
        }
       

        yield return new WaitForSeconds(6.5f);

        boss.isLockNewAction = false;
        yield return null;
    }
    #endregion

}
