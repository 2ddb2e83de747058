/*
 * Runs a knight boss fight. SetBehavie builds a 9-by-5 grid of paired wall and hurt rects, two
 * 32-point launch columns at x -20 and 20, and three horse refuse entities, so it must run before
 * any other member. The attack-mode coroutines read their parameters from currentArgs, fire scan
 * strikes from the right-hand column, and throw aimed spears from boss.heartPos. They also dash
 * the knight between the two side positions, and each one ends by clearing boss.isLockNewAction.
 * CustomUpdate turns automatic energy creation on or off depending on whether every tracked energy
 * is gone. OnBreaking undoes the rects, refuses and auto energy.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.Rendering;
using Random = UnityEngine.Random;

public class BossKnight0421 : BossBehavie, IBossBehavie
{
    #region Refrence

    /// <summary>
    /// Top-left corner of the grid. With 4-unit spacing, the 9 columns run from x -16 to 16 and the
    /// 5 rows from y -8 to 8.
    /// </summary>
    private Vector2 connerLT = new Vector2(-16, -8);
    /// <summary>
    /// The two dash targets that IKnightStrike alternates between.
    /// </summary>
    private Vector2 knightLeftPos = new Vector2(-14, -4.75f);
    private Vector2 knightRightPos = new Vector2(14, -4.75f);

    private float wSpace = 4f;
    private float hSpace = 4f;
    /// <summary>
    /// Side the knight faces after its latest dash. IKnightStrike toggles it, and OnBreaking
    /// reapplies it so the facing stays consistent after an interrupted strike.
    /// </summary>
    private bool isKnightFaceRight;


    /// <summary>
    /// Energies spawned by EnergyBorn. CustomUpdate treats entries that compare equal to null as
    /// gone.
    /// </summary>
    private List<Energy> currentEnergies = new List<Energy>();
    /// <summary>
    /// Holds one wall rect and one hurt rect per grid cell, index-aligned with posArrary, so index
    /// i in either list and in posArrary names the same cell.
    /// </summary>
    private List<PermanentObject> wallRects = new List<PermanentObject>();
    private List<PermanentObject> dangerousRects = new List<PermanentObject>();
    /// <summary>
    /// Three horse refuse entities created once in SetBehavie and then switched on and off by
    /// several attack modes.
    /// </summary>
    private PermanentObject[] mHorseRefuses = new PermanentObject[3];

    /// <summary>
    /// Entity codes for CreateEnity. The wall and hurt codes double as switch labels in
    /// AllCreateRectExceptIgnore, so renaming them changes which list gets activated.
    /// </summary>
    private const string mCodeRectWall = "mSafetyPixelKillRectWall";
    private const string mCodeRectHurt = "mSafetyPixelKillRect";
    /// <summary>
    /// Bomber codes passed to m.FireBase by the scan and spear coroutines.
    /// </summary>
    private const string mBomberScanStrike = "mBomberScanStrike";
    private const string mKnightSquareCoreBomber = "mKnightSquareCoreBomber";

    private const string mKnightSquareBomber = "mKnightSquareBomber";
    private const string mBomberKnightSpearAim = "mBomberKnightSpearAim";

    private string[] actions;

    #endregion

    #region Tool Method

    /// <summary>
    /// Creates all geometry and pooled entities in one pass and returns this for chaining.
    /// </summary>
    public IBossBehavie SetBehavie(BossMain bossMain)
    {
        boss = bossMain;

        //初始化
        List<Vector2> pos = new List<Vector2>();
        // Left launch column: 32 points from y -9.5 in 0.625 steps, so index 31 sits at -9.5 +
        // 0.625 * 31 = 9.875. The scan attacks index into these 32 points.
        for (int a = 0; a < 32; a++)
        {
            float offY = 0.625f;
            pos.Add(new Vector2(-20, -9.5f + offY * a));
        }

        // The same list object is reused for the right column, so it is cleared after its contents
        // are copied out.
        leftSideArrary = pos.ToArray();
        pos.Clear();

        for (int a = 0; a < 32; a++)
        {
            float offY = 0.625f;
            pos.Add(new Vector2(20, -9.5f + offY * a));
        }
        rightSideArrary = pos.ToArray();


        // Grid indices where EnergyBorn may spawn energies. Because index = x * 5 + y, 0 is the
        // bottom-left cell and 44 the top-right cell.
        energyDefautArray = new int[] { 0, 4, 6, 8, 20, 24, 36, 38, 40, 44, 10, 30 };

        for (int i = 0; i < mHorseRefuses.Length; i++)
        {
            // Places the three refuses at y 6.5, -0.1 and -6.7.
            mHorseRefuses[i] = MyGame.m.toolLoadMusicLevel.CreateEnity("mHorseRefuse", new Vector2(0, 6.5f - 6.6f * i), null) as PermanentObject;
        }

        posArrary = new Vector2[5 * 9];
        int mx = 9;
        int my = 5;


        for (int x = 0; x < mx; x++)
        {
            for (int y = 0; y < my; y++)
            {
                // Column-major layout, index = x * my + y. For example, x 2 and y 3 give index 13
                // at (-16 + 8, -8 + 12) = (-8, 4).
                posArrary[x * my + y] = new Vector2(connerLT.x + x * wSpace, connerLT.y + y * hSpace);
            }
        }

        // Both rects for a cell start switched off and are switched on later by
        // AllCreateRectExceptIgnore.
        foreach (var item in posArrary)
        {
            var rect = MyGame.m.toolLoadMusicLevel.CreateEnity(mCodeRectWall, item, null) as PermanentObject;
            rect.ActionOff();
            wallRects.Add(rect);

            rect = MyGame.m.toolLoadMusicLevel.CreateEnity(mCodeRectHurt, item, null) as PermanentObject;
            rect.ActionOff();
            dangerousRects.Add(rect);
        }

        return this;
    }
    
    float clearPlayerEnergyTime = 15;
    float clearPlayerEnergyCount;
    /// <summary>
    /// Runs every frame, keeping currentEnergyAuto in step with the boss's auto energy setting so
    /// each on or off call is made only once per change.
    /// </summary>
    public void CustomUpdate()
    {
        if (currentEnergies.Count > 0)
        {
            int nullCount = 0;
            foreach (var e in currentEnergies)
            {
                if(e == null)
                {
                    nullCount++;
                }
            }
            // All tracked energies are gone, so auto creation starts, limited to the positions
            // EnergyBorn last stored in allowArray.
            if (nullCount >= currentEnergies.Count)
            {
                if (!currentEnergyAuto)
                {
                    currentEnergyAuto = true;
                    boss.AutoCreateEnergySetting(true, 1, -1, 0.1f, 0.1f, 0.9f, 0.9f, allowArray);
                }
            }
            else
            {
                //自動創造狀態
                if (currentEnergyAuto)
                {
                    // At least one tracked energy is still alive, so auto creation is stopped
                    // until the player clears them all.
                    currentEnergyAuto = false;
                    boss.AutoCreateEnergySetting(false, 1, -1);
                    UnityEngine.Debug.Log("被關掉了 ?");
                }
            }
        }
        //自動創造狀態
        else if(currentEnergyAuto)
        {
            // With nothing tracked (for example right after ClearAllRemainRect), auto creation is
            // stopped as well.
            currentEnergyAuto = false;
            boss.AutoCreateEnergySetting(false, 1, -1);
            UnityEngine.Debug.Log("被關掉了 ?");
        }
    }

    /// <summary>
    /// Handles an interrupted action. Unless dontClearOnBreaking is set, it removes rects, energies
    /// and refuses and stops auto energy. It always cancels the action, restores facing and clears
    /// isStrikeing so a later strike can start.
    /// </summary>
    public override void OnBreaking()
    {
        UnityEngine.Debug.Log("OnBreaking");
        if (!dontClearOnBreaking)
        {
            ClearAllRemainRect();

            for (int i = 0; i < 3; i++)
            {
                mHorseRefuses[i].ActionOff();
            }
            currentEnergyAuto = false;
            boss.AutoCreateEnergySetting(false, 1, -1);
        }
            
        boss.CancelAction();
        boss.FlipFace(isKnightFaceRight, false);
        isStrikeing = false;
        base.OnBreaking();
    }

    /// <summary>
    /// Activates every grid cell not listed in ignoreIndexs, or only the listed ones when inverse
    /// is true. The chosen cells are shuffled and switched on in three waves 0.2 s apart, and what
    /// each wave does depends on tagName.
    /// </summary>
    IEnumerator AllCreateRectExceptIgnore(int[] ignoreIndexs, string tagName, bool inverse = false)
    {
        List<int> temp = new List<int>();

        for (int i = 0; i < posArrary.Length; i++)
        {
            bool isIng = false;
            foreach (var index in ignoreIndexs)
            {
                if (i == index)
                {
                    isIng = true;
                    break;
                }
            }

            if (inverse)
            {
                isIng = !isIng;
            }

            if (!isIng)
            {
                temp.Add(i);
            }
        }
        // Ordering by a fresh Guid per item gives a random permutation of the chosen cell indices.
        var selectList = temp.ToArray().OrderBy(item => Guid.NewGuid());

        var clearIndexList = selectList.ToArray();

        // Length / 3 is integer division, so the value is already floored. For example, 40 cells
        // give 13, so the waves cover 0-12 and 13-25, and the third wave takes the rest, 26-39.
        int onceNnum = Mathf.CeilToInt(clearIndexList.Length / 3);

        for (int x = 0; x < 3; x++)
        {
            int max = onceNnum * (x + 1);

            // The last wave always runs to the end of the array, so remainder cells are never
            // skipped.
            if (x >= 2)
            {
                max = clearIndexList.Length;
                UnityEngine.Debug.Log("max:" + max);
            }

            for (int i = onceNnum * x; i < max; i++)
            {
                switch (tagName)
                {
                    case mCodeRectWall:
                        wallRects[clearIndexList[i]].ActionOn(2f);
                        break;

                    case mCodeRectHurt:
                        dangerousRects[clearIndexList[i]].ActionOn(2f);
                        break;

                    // The special hurt mode removes the cell's wall and flashes its hurt rect for
                    // only 0.2. An unknown tagName activates nothing but still spends the three
                    // waits.
                    case "mCodeRectHurtSp":
                        wallRects[clearIndexList[i]].ActionOff();
                        dangerousRects[clearIndexList[i]].ActionOn(0.2f);
                        break;
                }
            }
            yield return new WaitForSeconds(0.2f);
        }



        yield return null;
    }

    /// <summary>
    /// Walks energyDefautArray, keeping indices that are not ignored (or only the ignored ones when
    /// inverse is true). It records their positions and spawns an energy at each unless
    /// isFakeCreate is set.
    /// </summary>
    Vector2[] EnergyBorn(int[] ignoreIndexs, bool inverse, string energyName = "mEnergyImmortal", bool isFakeCreate = false, string costTime = null)
    {
        List<Vector2> posList = new List<Vector2>();
        // Clears the tracked list first, so CustomUpdate only judges the energies from this call.
        currentEnergies.Clear();
        foreach (var index in energyDefautArray)
        {
            bool isIng = false;
            foreach (var igonIndex in ignoreIndexs)
            {
                if (igonIndex == index)
                {
                    isIng = true;
                    break;
                }
            }

            if (inverse)
            {
                isIng = !isIng;
            }

            if (!isIng)
            {
                posList.Add(posArrary[index]);
                if (!isFakeCreate)
                {
                    // A non-null costTime is passed to the entity as a CustomTipTime argument
                    // pair.
                    if (costTime != null)
                    {
                        UnityEngine.Debug.Log("-->" + index);
                        currentEnergies.Add(MyGame.m.toolLoadMusicLevel.CreateEnity(energyName, posArrary[index], new string[] { "CustomTipTime", costTime }) as Energy);
                    }
                    else
                    {
                        currentEnergies.Add(MyGame.m.toolLoadMusicLevel.CreateEnity(energyName, posArrary[index], null) as Energy);
                    }
                }
            }
        }
        // Stores the kept positions for later AutoCreateEnergySetting calls and also returns them.
        allowArray = posList.ToArray();
        return posList.ToArray();
    }

    Vector2[] posArrary;
    private int currentRandomNumber;
    bool currentEnergyAuto;
    private Vector2[] allowArray;

    /// <summary>
    /// Avoids returning the same value twice in a row. A repeat is bumped by one and then wrapped
    /// once. For example, with a last value of 4, an input of 4 and a maxLimit of 5, the input
    /// becomes 5 and wraps to 0.
    /// </summary>
    int DontRepeat(int currentValue, int maxLimit)
    {
        if (currentValue == currentRandomNumber)
        {
            currentValue += 1;
        }

        if (currentValue >= maxLimit)
        {
            currentValue -= maxLimit;
        }

        currentRandomNumber = currentValue;

        return currentValue;
    }

    /// <summary>
    /// Wraps an index by one lap in either direction. For example, 7 with limit 5 gives 2, and -1
    /// gives 4. Only inputs from -maxLimit up to 2 * maxLimit - 1 land in range.
    /// </summary>
    int ArrayIndexCircle(int value, int maxLimit)
    {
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
    /// Switches off every wall and hurt rect and forgets tracked energies. All Energy entities are
    /// killed too, except when isAbsorbLife is true and the boss is not in break state.
    /// </summary>
    void ClearAllRemainRect(bool isAbsorbLife = false)
    {
        UnityEngine.Debug.Log("全部清光!");
        foreach (var item in wallRects)
        {
            item.ActionOff();
        }
        foreach (var item in dangerousRects)
        {
            item.ActionOff();
        }
        if (!isAbsorbLife || boss.isBreakState)
        {
            foreach (var item in MyGame.m.toolLoadMusicLevel.GeEntList<Energy>())
            {
                item.Dead();
            }
        }
        currentEnergies.Clear();
    }
    #endregion

    #region Recoursive

    bool isStrikeing = false;
    /// <summary>
    /// Shows the action tip, waits 2 s, then dashes to the opposite side over 1 s and flips facing
    /// on arrival. isStrikeing lets the callers skip starting a second strike while one runs.
    /// </summary>
    protected IEnumerator IKnightStrike()
    {
        isStrikeing = true;
        boss.TriggerActionTip();
        yield return new WaitForSeconds(2); 

        boss.DoAction(1);
        // The flag is flipped at the start of the move, so the later FlipFace uses the new side.
        if (isKnightFaceRight)
        {
            boss.MoveTo(knightRightPos, 1f, true, 1, false);
            isKnightFaceRight = false;
        }
        else
        {
            boss.MoveTo(knightLeftPos, 1f, true, 1, false);
            isKnightFaceRight = true;
        }
        yield return new WaitForSeconds(1);
        boss.FlipFace(isKnightFaceRight, false);
        isStrikeing = false;
    }

    /// <summary>
    /// Fires num aimed spears 0.4 s apart, so 3 spears take about 1.2 s. The aim is recomputed
    /// before each throw from the player's current position.
    /// </summary>
    protected IEnumerator IKnightThrowSpear(int num)
    {
        for (int i = 0; i < num; i++)
        {
            //von =前-目;
            Vector2 dirPointTemp = boss.heartPos - (Vector2)MyGame.m.stand.transform.position;

            //向量=單位向量
            dirPointTemp = dirPointTemp.normalized;

            //轉角度
            float angle = AngleTool.dir2DtoAngleZ(dirPointTemp);

            //產生跟攻擊
            m.FireBase(mBomberKnightSpearAim, boss.heartPos, angle,
            1, 0f, 17.5f, 4f);

            yield return new WaitForSeconds(0.4f);
        }
    }

    /// <summary>
    /// Fires one scan strike per listed index at posList[list[i]], waiting feq between shots. num
    /// is clamped to the list length, and every entry must be a valid index into posList.
    /// </summary>
    protected IEnumerator IKnightScanAttackShort(int[] list, Vector2[] posList, int num, float angle, float feq)
    {
        int max = num;
        if (max > list.Length)
        {
            max = list.Length;
        }

        for (int i = 0; i < max; i++)
        {
            int index = list[i];

            //產生物件
            m.FireBase(mBomberScanStrike, posList[index], angle, 1, 0f, 0f, 0.5f);

            yield return new WaitForSeconds(feq);
        }
        yield return null;
    }
    #endregion

    #region give boss attack and keep atack
    Vector2[] leftSideArrary;
    Vector2[] rightSideArrary;
    int[] energyDefautArray;

    /// <summary>
    /// Resets the refuses. It moves to the right side, stops auto energy and switches every refuse
    /// off, then after 2 s re-enables them one by one at 1.5 s intervals before auto energy
    /// resumes, about 6.5 s in total.
    /// </summary>
    protected override IEnumerator IAttackMode_continueBattle()
    {
        boss.MoveTo(knightRightPos, 2f, true, 1, false);

        boss.AutoCreateEnergySetting(false, 1, -1, 0.1f, 0.1f, 0.9f, 0.9f, allowArray);
        for (int i = 0; i < 3; i++)
        {
            mHorseRefuses[i].ActionOff();
        }

        yield return new WaitForSeconds(2);
        for (int i = 0; i < 3; i++)
        {
            yield return new WaitForSeconds(1.5f);
            mHorseRefuses[i].SleepSetting(true, 6, 0);
            mHorseRefuses[i].ActionOn(-1);
        }

        boss.AutoCreateEnergySetting(true, 1, -1, 0.1f, 0.1f, 0.9f, 0.9f, allowArray);

        boss.isLockNewAction = false;
        yield return null;
    }

    protected override IEnumerator IAttackMode_00()
    {
        boss.MoveTo(knightRightPos, 2f, true, 1, false);

        // Shows the battle-start lines and polls until the message track finishes before combat
        // begins.
        string[] addContent = boss.contentDic["inBattleStart"].ToArray();
        MyGame.m.uiBattleMessage.ActivateLineTrack(addContent, false);
        while (MyGame.m.uiBattleMessage.CheckLineTrackIsRuning())
        {
            yield return MyHash.waitMiniSce;
        }

        

        boss.AutoCreateEnergySetting(true, 1, -1, 0.1f, 0.1f, 0.9f, 0.9f, allowArray);

        yield return new WaitForSeconds(1);

        boss.isLockNewAction = false;
        yield return null;
    }

    /// <summary>
    /// Fires num strikes from consecutive right-column slots starting at a random slot. The integer
    /// Random.Range excludes range, so with start 0, range 20 and num 8, a roll of 12 uses slots 12
    /// to 19 in shuffled order.
    /// </summary>
    protected override IEnumerator IAttackMode_01()
    {
        float[] arg = this.currentArgs;
        List<int> pos = new List<int>();
        int start = ((int)arg[0]);
        int range = ((int)arg[1]);
        int num = ((int)arg[2]);

        int startRand = UnityEngine.Random.Range(start, range);
        for (int i = 0; i < num; i++)
        {
            pos.Add(startRand + i);
        }
        var list = m.ShuffleIntList(pos.ToArray());
         
        // Eight shots at 0.4 s take 3.2 s, while the lock is released after 2.6 s, so the next
        // action can overlap the tail of the volley.
        StartCoroutine(IKnightScanAttackShort(list, rightSideArrary, num, 180, 0.4f));
        yield return new WaitForSeconds(2.6f);

        boss.isLockNewAction = false;
        yield return null;
    }

    /// <summary>
    /// Same volley as mode 01, but it holds the lock for 4 s.
    /// </summary>
    protected override IEnumerator IAttackMode_02()
    {
        float[] arg = this.currentArgs;
        List<int> pos = new List<int>();
        int start = ((int)arg[0]);
        int range = ((int)arg[1]);
        int num = ((int)arg[2]);

        int startRand = UnityEngine.Random.Range(start, range);
        for (int i = 0; i < num; i++)
        {
            pos.Add(startRand + i);
        }
        var list = m.ShuffleIntList(pos.ToArray());

        StartCoroutine(IKnightScanAttackShort(list, rightSideArrary, num, 180, 0.4f));
        yield return new WaitForSeconds(4);

        boss.isLockNewAction = false;
        yield return null;
    }

    /// <summary>
    /// Pauses auto energy for a dialogue, then enables all three refuses at once instead of
    /// staggering them.
    /// </summary>
    protected override IEnumerator IAttackMode_03()
    {
        boss.AutoCreateEnergySetting(false, 1, -1, 0.1f, 0.1f, 0.9f, 0.9f, allowArray);

        string[] addContent = boss.contentDic["inBattleContent01"].ToArray();
        MyGame.m.uiBattleMessage.ActivateLineTrack(addContent, false);
        while (MyGame.m.uiBattleMessage.CheckLineTrackIsRuning())
        {
            yield return MyHash.waitMiniSce;
        }

        // SleepSetting(true, 6, 0) followed by ActionOn(-1) is the same pairing the staggered
        // resets use.
        for (int i = 0; i < 3; i++)
        {
            mHorseRefuses[i].SleepSetting(true, 6, 0);
            mHorseRefuses[i].ActionOn(-1);
        }

        yield return new WaitForSeconds(1);

        boss.AutoCreateEnergySetting(true, 1, -1, 0.1f, 0.1f, 0.9f, 0.9f, allowArray);

        boss.isLockNewAction = false;
        yield return null;
    }

    /// <summary>
    /// Starts times volleys, each at its own random slot window, only one short wait apart, so they
    /// run in parallel rather than one after another.
    /// </summary>
    protected override IEnumerator IAttackMode_04()
    {
        float[] arg = this.currentArgs;
        List<int> pos = new List<int>();
        int start = ((int)arg[0]);
        int range = ((int)arg[1]);
        int num = ((int)arg[2]);
        int times = ((int)arg[3]);
        for (int t = 0; t < times; t++)
        {
            pos.Clear();

            int startRand = UnityEngine.Random.Range(start, range);
            for (int i = 0; i < num; i++)
            {
                pos.Add(startRand + i);
            }
            var list = m.ShuffleIntList(pos.ToArray());

            StartCoroutine(IKnightScanAttackShort(list, rightSideArrary, num, 180, 0.4f));
              
            yield return MyHash.waitMiniSce;
        }
        yield return new WaitForSeconds(2.4f);

        boss.isLockNewAction = false;
        yield return null;
    }

    /// <summary>
    /// probable is a percentage. If it exceeds a 0-100 roll, three spears are thrown alongside the
    /// scan volleys.
    /// </summary>
    protected override IEnumerator IAttackMode_05()
    {
        float[] arg = this.currentArgs;
        List<int> pos = new List<int>();
        int start = ((int)arg[0]);
        int range = ((int)arg[1]);
        int num = ((int)arg[2]);
        int times = ((int)arg[3]);
        int probable = ((int)arg[4]);

        if (probable > UnityEngine.Random.Range(0f, 100f))
        {
            StartCoroutine(IKnightThrowSpear(3));
        }

        for (int t = 0; t < times; t++)
        {
            pos.Clear();

            int startRand = UnityEngine.Random.Range(start, range);
            for (int i = 0; i < num; i++)
            {
                pos.Add(startRand + i);
            }
            var list = m.ShuffleIntList(pos.ToArray());

            StartCoroutine(IKnightScanAttackShort(list, rightSideArrary, num, 180, 0.4f));

            yield return MyHash.waitMiniSce;
        } 

        yield return new WaitForSeconds(2.4f);

        boss.isLockNewAction = false;
        yield return null;
    }

    protected override IEnumerator IAttackMode_06()
    {
        float[] arg = this.currentArgs; 

        yield return new WaitForSeconds(1);
        StartCoroutine(IKnightThrowSpear(3));

        yield return new WaitForSeconds(2.5f);

        boss.isLockNewAction = false;
        yield return null;
    }

    /// <summary>
    /// One roll chooses the extra move. For example, with spearProbable 30 and
    /// strikeAndSpearProbable 20, a roll below 30 throws three spears, 30 to 49 dashes and then
    /// throws one spear after 0.3 s, and 50 or more adds nothing.
    /// </summary>
    protected override IEnumerator IAttackMode_07()
    {
        float[] arg = this.currentArgs;
        List<int> pos = new List<int>();
        int start = ((int)arg[0]);
        int range = ((int)arg[1]);
        int num = ((int)arg[2]);
        int times = ((int)arg[3]);

        int spearProbable = ((int)arg[4]);
        int strikeAndSpearProbable = ((int)arg[5]);

        float val = UnityEngine.Random.Range(0f, 100f);
        if (spearProbable > val)
        {
            StartCoroutine(IKnightThrowSpear(3));
        }
        else if (strikeAndSpearProbable + spearProbable > val)
        {
            // The spear still follows even when a strike is already running and no new dash
            // starts.
            if (!isStrikeing)
            {
                StartCoroutine(IKnightStrike());
            }
            yield return new WaitForSeconds(0.3f);
            StartCoroutine(IKnightThrowSpear(1));
             
            
        }
        for (int t = 0; t < times; t++)
        {
            pos.Clear();

            int startRand = UnityEngine.Random.Range(start, range);
            for (int i = 0; i < num; i++)
            {
                pos.Add(startRand + i);
            }
            var list = m.ShuffleIntList(pos.ToArray());

            StartCoroutine(IKnightScanAttackShort(list, rightSideArrary, num, 180, 0.4f));

            yield return MyHash.waitMiniSce;

        }
        yield return new WaitForSeconds(2.4f);

        boss.isLockNewAction = false;
        yield return null;
    }

    /// <summary>
    /// Stops auto energy during the dialogue, then dashes and throws one spear a second later. Auto
    /// energy is restarted only after the 2.4 s wait.
    /// </summary>
    protected override IEnumerator IAttackMode_08()
    {
        boss.AutoCreateEnergySetting(false, 1, -1, 0.1f, 0.1f, 0.9f, 0.9f, allowArray);

        string[] addContent = boss.contentDic["inBattleContent02"].ToArray();
        MyGame.m.uiBattleMessage.ActivateLineTrack(addContent, false);
        while (MyGame.m.uiBattleMessage.CheckLineTrackIsRuning())
        {
            yield return MyHash.waitMiniSce;
        }

        if (!isStrikeing)
        {
            StartCoroutine(IKnightStrike());
        }
        yield return new WaitForSeconds(1);
        StartCoroutine(IKnightThrowSpear(1));

        yield return new WaitForSeconds(2.4f);

        boss.AutoCreateEnergySetting(true, 1, -1, 0.1f, 0.1f, 0.9f, 0.9f, allowArray);

        boss.isLockNewAction = false;
        yield return null;
    }

    /// <summary>
    /// Splits the 32-slot column into cutTimes evenly spaced windows of num slots, shifted together
    /// by one random offset, and fires one window every feq seconds. cutTimes must be at least 1
    /// for the division.
    /// </summary>
    protected override IEnumerator IAttackMode_09()
    {
        float[] arg = this.currentArgs;
        List<int> pos = new List<int>();
        int total = 0;
        int cutTimes = ((int)arg[0]);
        int num = ((int)arg[1]);
        float feq = arg[2];
        float coldTime = arg[3];

        // For example, num 8 and cutTimes 3 give 24 free slots and a spacing of 8. The offset is 0
        // to 7, so the windows start at addSpace, 8 + addSpace and 16 + addSpace, and the highest
        // slot is at most 30.
        int leftOverCount = 32 - num;
        int cutSpace = leftOverCount / cutTimes;

        int addSpace = UnityEngine.Random.Range(0, cutSpace);

        int[] list = null;
        for (int t = 0; t < cutTimes; t++)
        {
            pos.Clear();
            total = cutSpace * t;
            for (int i = 0; i < num; i++)
            {
                pos.Add(total + addSpace + i);
            }
            list = m.ShuffleIntList(pos.ToArray());

            StartCoroutine(IKnightScanAttackShort(list, rightSideArrary, num, 180, 0.4f));
             
            yield return new WaitForSeconds(feq);
        }
        yield return new WaitForSeconds(coldTime);

        boss.isLockNewAction = false;
        yield return null;
    }

    /// <summary>
    /// Same staggered refuse reset as IAttackMode_continueBattle, but without moving the boss
    /// first.
    /// </summary>
    protected override IEnumerator IAttackMode_10()
    {
        boss.AutoCreateEnergySetting(false, 1, -1, 0.1f, 0.1f, 0.9f, 0.9f, allowArray);

        for (int i = 0; i < 3; i++)
        {
            mHorseRefuses[i].ActionOff();
        }

        yield return new WaitForSeconds(2);
        for (int i = 0; i < 3; i++)
        {
            yield return new WaitForSeconds(1.5f);
            mHorseRefuses[i].SleepSetting(true, 6, 0);
            mHorseRefuses[i].ActionOn(-1);
        }

        boss.AutoCreateEnergySetting(true, 1, -1, 0.1f, 0.1f, 0.9f, 0.9f, allowArray);

        boss.isLockNewAction = false;
        yield return null;
    }

    /// <summary>
    /// Combines mode 07's single roll for spears or dash plus spear with mode 09's evenly spaced
    /// windows. The windows start only after the optional 0.3 s delay.
    /// </summary>
    protected override IEnumerator IAttackMode_11()
    {
        float[] arg = this.currentArgs;
        List<int> pos = new List<int>();
        int total = 0;
        int cutTimes = ((int)arg[0]);
        int num = ((int)arg[1]);
        float feq = arg[2];
        float coldTime = arg[3];
        int probable = ((int)arg[4]);
        int strikeAndSpearProbable = ((int)arg[5]);

        float val = UnityEngine.Random.Range(0f, 100f);
        if (probable > val)
        {
            StartCoroutine(IKnightThrowSpear(3));
        }
        else if (strikeAndSpearProbable + probable > val)
        {
            if (!isStrikeing)
            {
                StartCoroutine(IKnightStrike());
            }
            yield return new WaitForSeconds(0.3f);
            StartCoroutine(IKnightThrowSpear(1));


        }

        int leftOverCount = 32 - num;
        int cutSpace = leftOverCount / cutTimes;

        int addSpace = UnityEngine.Random.Range(0, cutSpace);

        int[] list = null;
        for (int t = 0; t < cutTimes; t++)
        {
            pos.Clear();
            total = cutSpace * t;
            for (int i = 0; i < num; i++)
            {
                pos.Add(total + addSpace + i);
            }
            list = m.ShuffleIntList(pos.ToArray());

            StartCoroutine(IKnightScanAttackShort(list, rightSideArrary, num, 180, 0.4f));
            
            yield return new WaitForSeconds(feq);
        }
        yield return new WaitForSeconds(coldTime);

        boss.isLockNewAction = false;
        yield return null;
    }

    /// <summary>
    /// Dashes if no strike is running, throws one spear a second later, then holds the lock for
    /// another 2 s.
    /// </summary>
    protected override IEnumerator IAttackMode_12()
    {
        if (!isStrikeing)
        {
            StartCoroutine(IKnightStrike());
        }

        yield return new WaitForSeconds(1);
        StartCoroutine(IKnightThrowSpear(1));

        yield return new WaitForSeconds(2);

        boss.isLockNewAction = false;
        yield return null; 
    }

    #endregion
}
