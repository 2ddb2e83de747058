/*
 * Runs one knight boss fight. It lays out a 9×5 grid of wall and hazard tiles and runs timed
 * attack coroutines: arrows and spears from the screen edges, charges across the stage with trails
 * of smoke, and waves of tiles raised over chosen cells. SetBehavie must run first, because it
 * fills the side spawn arrays, the grid positions and the tile lists that every other method
 * indexes into. Attack modes store the cells where energy may appear in allowArray through
 * EnergyBorn and pass it to the boss's automatic energy allocation. CustomUpdate switches that
 * allocation each frame from the energies EnergyBorn spawned, and OnBreaking clears the stage,
 * cancels the action and flips the knight.
 */
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class BossKnight0420 : BossBehavie, IBossBehavie
{
    #region --- 變數 ---
    /// <summary>
    /// Toggled by IKnightStrike on every charge: when true the knight next moves to knightRightPos
    /// and the flag becomes false. The smoke direction in the attack modes also reads this flag.
    /// </summary>
    private bool isKnightFaceRight = false;
    /// <summary>
    /// Grid origin, the position of cell index 0; columns step +wSpace in x and rows step +hSpace
    /// in y, so the 9×5 cells span x -16..16 and y -8..8.
    /// </summary>
    private Vector2 connerLT = new Vector2(-16f, -8f);
    private Vector2 knightLeftPos = new Vector2(-14f, -4.75f);
    private Vector2 knightRightPos = new Vector2(14f, -4.75f);
    private float wSpace = 4; // 格子間隔 橫向
    private float hSpace = 4; // 格子間隔 直向

    /// <summary>
    /// Filled only by EnergyBorn when it really spawns entities. CustomUpdate treats an entry that
    /// compares equal to null (a destroyed Unity object, or a created entity that was not an
    /// Energy) as gone.
    /// </summary>
    private List<Energy> currentEnergies = new List<Energy>();
    /// <summary>
    /// wallRects and dangerousRects hold one tile per grid cell in posArrary order, so index i in
    /// either list sits at posArrary[i].
    /// </summary>
    private List<PermanentObject> wallRects = new List<PermanentObject>();
    private List<PermanentObject> dangerousRects = new List<PermanentObject>();
    private PermanentObject[] mHorseRefuses = new PermanentObject[3];
    /// <summary>
    /// These two codes are also the tag values that AllCreateRectExceptIgnore switches on.
    /// </summary>
    private const string mCodeRectWall = "mSafetyPixelKillRectWall"; // 牆壁格子
    private const string mCodeRectHurt = "mSafetyPixelKillRect";     // 危險格子
    private const string mBomberKnightStrikeSmokeBig = "mBomberKnightStrikeSmokeBig";
    private const string mBomberKnightStrikeSmokeMiddle = "mBomberKnightStrikeSmokeMiddle";
    private const string mBomberKnightStrikeSmokeSmall = "mBomberKnightStrikeSmokeSmall";
    private const string mKnightSquareCoreBomber = "mKnightSquareCoreBomber";
    private const string mKnightSquareBomber = "mKnightSquareBomber";
    private const string mKnightSpearBomber = "mKnightSpearBomber";
    private float clearPlayerEnergyTime = 15f;  // 多少秒之後，Boss清掉所有角色與Boss的活體獲得
    private float clearPlayerEnergyCount;
    /// <summary>
    /// 16 spawn points on x = -16. rightSideArrary mirrors it on x = 16, and both are indexed by
    /// the arrow ranges in the attack modes.
    /// </summary>
    private Vector2[] leftSideArrary;           // 左側位置陣列
    private Vector2[] rightSideArrary;          // 右側位置陣列
    /// <summary>
    /// Indexes into posArrary, not positions. For example, 24 = column 4 × 5 + row 4, which is (0,
    /// 8).
    /// </summary>
    private int[] energyDefautArray;            // 能量位置固定
    /// <summary>
    /// Shared buffer that FireRect and FireBase overwrite on every shot.
    /// </summary>
    private string[] actions;
    /// <summary>
    /// 45 cell centres, with index = column × 5 + row, so consecutive indexes climb one column.
    /// </summary>
    private Vector2[] posArrary;
    #endregion

    #region --- 函數 ---
    /// <summary> 來初始化並取得BossMain的必須資訊用 </summary>
    public IBossBehavie SetBehavie(BossMain bossMain)
    {
        boss = bossMain;

        // 定義特別造型的部分
        List<Vector2> arrowPoss = new List<Vector2>();
        // i = 0 gives y = -9.5 and i = 15 gives y = 9.25, in steps of 1.25.
        for (int i = 0; i < 16; i++)
        {
            arrowPoss.Add(new Vector2(-16f, -9.5f + 1.25f * i));
        }
        leftSideArrary = arrowPoss.ToArray();
        arrowPoss.Clear();
        for (int i = 0; i < 16; i++)
        {
            arrowPoss.Add(new Vector2(16f, -9.5f + 1.25f * i));
        }
        rightSideArrary = arrowPoss.ToArray();
        energyDefautArray = new int[] { 0, 4, 6, 8, 20, 24, 36, 38, 40, 44, 10, 30 };

        // 設定角色，可設定角色堆疊
        for (int i = 0; i < mHorseRefuses.Length; i++)
        {
            // The three horses are placed at y = 6.5, -0.1 and -6.7.
            mHorseRefuses[i] = MyGame.m.toolLoadMusicLevel.CreateEnity("mHorseRefuse", new Vector2(0, 6.5f - 6.6f * i)) as PermanentObject;
        }

        // 座標建立，利用座標建立格子物件
        int wSum = 9;
        int hSum = 5; // 與兩側的左右牆壁雷同
        // Sized by hand to wSum × hSum = 9 × 5.
        posArrary = new Vector2[45]; // 總共45格
        for (int w = 0; w < wSum; w++)
        {
            for (int h = 0; h < hSum; h++)
            {
                // Example: w = 1, h = 4 gives index 9 at (-12, 8). The indexes 4, 9, …, 44 used by
                // the attack modes are therefore the row at y = 8.
                posArrary[w * hSum + h] = new Vector2(connerLT.x + w * wSpace, connerLT.y + h * hSpace);
            }
        }
        foreach (var item in posArrary)
        {
            PermanentObject enityWall;
            // Both tiles of every cell are created at once and switched off. Later they are only
            // toggled with ActionOn and ActionOff, never created again.
            enityWall = MyGame.m.toolLoadMusicLevel.CreateEnity(mCodeRectWall, item) as PermanentObject;
            enityWall.ActionOff(); wallRects.Add(enityWall);

            PermanentObject enityHurt;
            enityHurt = MyGame.m.toolLoadMusicLevel.CreateEnity(mCodeRectHurt, item) as PermanentObject;
            enityHurt.ActionOff(); dangerousRects.Add(enityHurt);
        }

        return this;
    }

    /// <summary> 會在boss主程式的Update進行每幀執行 </summary>
    public void CustomUpdate()
    {
        // 確定當前怪物仍存活，才進行分派能量
        if (currentEnergies.Count > 0)
        {
            // Counts entries that now compare equal to null, meaning the energies that were
            // killed.
            int unFreeEnergy = 0;
            foreach (var item in currentEnergies)
            {
                if (item == null) unFreeEnergy++;
            }
            // Every spawned energy is gone, so the boss's own allocation over allowArray takes
            // over. The currentEnergyAuto flag makes AutoCreateEnergySetting run once per change,
            // not once per frame.
            if (unFreeEnergy >= currentEnergies.Count)
            {
                if (!currentEnergyAuto) // 必須在自動分派為false的時候才會進入
                {
                    currentEnergyAuto = true;
                    boss.AutoCreateEnergySetting(
                         true,
                         1,
                         -1,
                         0.1f, 0.1f, 0.9f, 0.9f,
                         this.allowArray
                     );
                }
                return;
            }
            else
            {
                // At least one spawned energy is still alive, so automatic allocation is switched
                // off again.
                if (currentEnergyAuto) // 必須在自動分派為true的時候才會進入
                {
                    currentEnergyAuto = false;
                    boss.AutoCreateEnergySetting(
                         false
                     );
                    UnityEngine.Debug.Log("被關掉了 ?");
                }
            }
        }
        else
        {
            // An empty list counts as "nothing spawned" and turns allocation off, but only if this
            // class turned it on. The direct AutoCreateEnergySetting(true) calls in the attack
            // modes leave currentEnergyAuto false, so this branch does not undo them.
            if (currentEnergyAuto) // 必須在自動分派為true的時候才會進入
            {
                currentEnergyAuto = false;
                boss.AutoCreateEnergySetting(
                     false
                 );
                UnityEngine.Debug.Log("被關掉了 ?");
            }
        }
    }

    /// <summary> 收集關卡事物 </summary>
    public override void OnBreaking()
    {
        UnityEngine.Debug.Log("OnBreaking");
        // When dontClearOnBreaking is set, tiles, horses, energies and allocation stay as they
        // are. The action cancel and the flip below still happen.
        if (!dontClearOnBreaking)
        {
            // 清除 -- 全部清除
            ClearAllRemainRect();

            // 馬匹消失
            for (int i = 0; i < 3; i++) mHorseRefuses[i].ActionOff();
            // Kept in step with the call below, so that CustomUpdate's view of the allocation
            // state stays correct.
            currentEnergyAuto = false;
            boss.AutoCreateEnergySetting(false);
        }

        // 取消目前的動作
        boss.CancelAction();

        // 轉向 -- 反方向
        boss.FlipFace(isKnightFaceRight, false);

        // The base handler runs last, after this class has cleaned up.
        base.OnBreaking(); // 這句話一定要加!!!
    }
    #endregion

    #region --- 版面生成模式 ---
    /// <summary> 除了不要排除的之外，全部生成特定格子物件 </summary>
    IEnumerator AllCreateRectExceptIgnore(int[] ignoreIndexs, string tagName, bool inverse = false)
    {
        List<int> indexList = new List<int>();

        // Builds the list of cell indexes to activate from all 45 cells.
        for (int i = 0; i < posArrary.Length; i++)
        {
            bool isSameData = false;
            foreach (var item in ignoreIndexs)
            {
                if (i == item)
                {
                    isSameData = true;
                    break;
                }
            }
            // With inverse true only the listed cells are kept. Modes 02 and 08 pass the nine y =
            // 8 cells this way, so only those nine are activated.
            if (inverse) isSameData = !isSameData;
            if (!isSameData)
            {
                indexList.Add(i);
            }
        }

        // Ordering by fresh Guids shuffles the cells, so each wave takes random cells.
        var randomList = from item in indexList.ToArray() orderby System.Guid.NewGuid() select item;
        int[] lists = randomList.ToArray();
        // lists.Length / 3 is integer division before CeilToInt, so this rounds down. 9 cells give
        // 3 per wave, and 10 cells also give 3.
        int onceNnum = Mathf.CeilToInt(lists.Length / 3);

        for (int i = 0; i < 3; i++)
        {
            // 決定目前階段的最後一個需求數值陣列索引 
            var max = onceNnum * (i + 1);
            // The third wave runs to the end of the list and takes any remainder. With 10 cells it
            // handles cells 6..9.
            if (i >= 2) { max = lists.Length; UnityEngine.Debug.Log("max:" + max); }

            // With 9 cells the waves cover shuffled positions 0-2, 3-5 and 6-8, 0.2 s apart.
            for (int n = onceNnum * i; n < max; n++)
            {
                // An unknown tag activates nothing but still waits between waves.
                // "mCodeRectHurtSp" switches the cell's wall off and its hazard tile on.
                switch (tagName)
                {
                    case mCodeRectHurt:
                        dangerousRects[lists[n]].ActionOn(2f);
                        break;
                    case mCodeRectWall:
                        wallRects[lists[n]].ActionOn(2f);
                        break;
                    case "mCodeRectHurtSp":
                        wallRects[lists[n]].ActionOff();
                        dangerousRects[lists[n]].ActionOn(0.2f);
                        break;
                }
            }
            yield return new WaitForSeconds(0.2f);
        }
        yield return null;
    }

    /// <summary> 能量生成模式(各種情境) </summary>
    Vector2[] EnergyBorn(
        int[] ignoreIndexs, bool inverse,
        string energyName = "mEnergyImmortal",  // 生成的能量怪物名稱
        bool isFakeCreate = false,              // 是否生成怪物
        string costTime = null                  // 是否給予消除怪物的額外時間(單位s)
        )
    {
        List<Vector2> posList = new List<Vector2>();
        // Cleared even for fake runs, so after isFakeCreate calls currentEnergies is empty.
        currentEnergies.Clear();

        // Only the 12 fixed cells of energyDefautArray are candidates, not the whole grid.
        foreach (var item in energyDefautArray)
        {
            bool isSameData = false;
            foreach (var item2 in ignoreIndexs)
            {
                if (item == item2)
                {
                    isSameData = true;
                    break;
                }
            }
            // Same inverse rule as AllCreateRectExceptIgnore. Modes 02 and 08 pass the y = 8 cells
            // with inverse false, which drops 4, 24 and 44 and leaves nine positions.
            if (inverse) isSameData = !isSameData;
            if (!isSameData)
            {
                posList.Add(posArrary[item]);

                if (!isFakeCreate) // 是否讓怪物生成
                {
                    // The extra pair is passed as an action name and its value to the created
                    // entity.
                    if (costTime != null) // 是否要提供消除怪物的額外時間
                    {
                        if (costTime == null) UnityEngine.Debug.LogError("不可以是Null");
                        UnityEngine.Debug.Log($"-->{item}");
                        // This local shadows the actions field, so shots fired elsewhere keep
                        // their own buffer.
                        string[] actions = { "CustomTipTime", costTime }; // 第一個是參數名, 第二個是參數的值 
                        var energy = MyGame.m.toolLoadMusicLevel.CreateEnity(energyName, posArrary[item], actions) as Energy;
                        currentEnergies.Add(energy);
                    }
                    else
                    {
                        var energy = MyGame.m.toolLoadMusicLevel.CreateEnity(energyName, posArrary[item]) as Energy;
                        currentEnergies.Add(energy);
                    }
                }
            }
        }
        // Written on every call, fake or not. CustomUpdate and the attack modes hand this array to
        // AutoCreateEnergySetting.
        this.allowArray = posList.ToArray();
        return posList.ToArray();
    }
    #endregion

    #region --- 方法區 ---
    // 用途, 隨機的數量不要重複出現過, 此數值紀錄於類別變數
    private int currentRandomNumber;
    private bool currentEnergyAuto = false; // 自動分配能量
    private Vector2[] allowArray;           // 允許分配這些位置

    /// <summary> 避免重複的隨機數值 </summary>
    int DontRepeat(int currentValue, int maxLimit)
    {
        // A repeat of the previous value is pushed one higher and then wrapped once. Example:
        // previous 3, value 3, maxLimit 4 gives 4, which wraps to 0.
        if (currentValue == currentRandomNumber)
        {
            currentValue++;
        }
        if (currentValue >= maxLimit)
        {
            currentValue -= maxLimit;
        }
        currentRandomNumber = currentValue;
        return currentValue;
    }

    /// <summary> 數組用途 - 索引 - 最大值上下循環 </summary>
    int ArrayIndexCircle(int value, int maxLimit)
    {
        // Wraps by one period only, which is valid for value in [-maxLimit, 2·maxLimit). Example:
        // 5 with maxLimit 4 gives 1, and -1 gives 3.
        if (value >= maxLimit) value -= maxLimit;
        else if (value < 0) value = maxLimit + value;
        return value;
    }

    /// <summary> 比較目前位置與指定陣列的最近距離索引(目前位置與陣列位置) </summary>
    int CompareArrayBestNearPos(Vector2[] list, Vector2 comparePos)
    {
        // An empty list returns 0. Because the test is a strict <, ties keep the earlier index,
        // and distances of 9999 or more are never picked.
        int index = 0;
        float minLength = 9999f;

        for (int i = 0; i < list.Length; i++)
        {
            float length = Vector2.Distance(comparePos, list[i]);
            if (length < minLength)
            {
                index = i;
                minLength = length;
            }
        }

        return index;
    }

    /// <summary> 移除所有剩餘的格子 </summary>
    void ClearAllRemainRect(bool isAbsorbLife = false)
    {
        UnityEngine.Debug.Log("全部清光!");
        // Every tile goes off regardless of which wave or mode raised it.
        foreach (var item in wallRects)
        {
            item.ActionOff();
        }
        foreach (var item in dangerousRects)
        {
            item.ActionOff();
        }
        // Energies are killed unless absorption was asked for while the boss is not breaking. This
        // kills every Energy entity in the level, not only those in currentEnergies.
        if (!isAbsorbLife || boss.isBreakState)
        {
            // 能量物件的移除
            foreach (var item in MyGame.m.toolLoadMusicLevel.GeEntList<Energy>())
            {
                item.Dead();
            }
        }

        currentEnergies.Clear();
    }
    #endregion

    #region --- 基礎攻擊 ---

    /// <summary> 旋轉長型飛焰 </summary>
    void FireRect(Vector2 pos, float angle, int num, float addAngle, float speed, float lifeTime, int isDeadByCollided)
    {
        Vector2 posAim = AngleTool.Angle2dir(angle).normalized;
        // Each parameter is sent as a string after "SetValue", in this order: angle, num,
        // addAngle, speed, lifeTime, isDeadByCollided.
        actions = new string[] { "SetValue", angle.ToString(), num.ToString(), addAngle.ToString(), speed.ToString(), lifeTime.ToString(), isDeadByCollided.ToString() };
        MyGame.m.toolLoadMusicLevel.CreateEnity(mKnightSpearBomber, pos, actions);
    }

    /// <summary> 旋轉長型飛焰 </summary>
    void FireBase(string entAssetName, Vector2 pos, float angle, int num, float addAngle, float speed, float lifeTime, int isDeadByCollided)
    {
        Vector2 posAim = AngleTool.Angle2dir(angle).normalized;
        actions = new string[] { "SetValue", angle.ToString(), num.ToString(), addAngle.ToString(), speed.ToString(), lifeTime.ToString(), isDeadByCollided.ToString() };
        MyGame.m.toolLoadMusicLevel.CreateEnity(entAssetName, pos, actions);
    }

    /// <summary> 騎士箭 - 特定範圍與數量產生 </summary>
    IEnumerator IKnighArrowRightSide(int[] range, int num, float feq)
    {
        int[] lists = range;
        // ShuffleIntList returns a new array, so the caller's range stays in order. num must not
        // exceed range.Length, and every entry must be below 16 to index rightSideArrary.
        lists = ShuffleIntList(lists);
        for (int i = 0; i < num; i++)
        {
            var selectIndex = lists[i];
            // Example: the range {6, 8, 10, 12} gives spawn heights y = -2, 0.5, 3 and 5.5.
            FireBase(mKnightSquareBomber, rightSideArrary[selectIndex], 180, 3, 12f, 12f, 6f, 0);
            yield return new WaitForSeconds(feq);
        }
        yield return null;
    }

    /// <summary> 騎士箭 - 特定範圍與數量產生 </summary>
    IEnumerator IKnighArrowLeftSide(int[] range, int num, float feq)
    {
        int[] lists = range;
        lists = ShuffleIntList(lists);
        for (int i = 0; i < num; i++)
        {
            var selectIndex = lists[i];
            // The left side fires at angle 0, where the right side uses 180.
            FireBase(mKnightSquareBomber, leftSideArrary[selectIndex], 0, 3, 12f, 12f, 6f, 0);
            yield return new WaitForSeconds(feq);
        }
        yield return null;
    }

    /// <summary> 數值陣列隨機排序 </summary>
    private int[] ShuffleIntList(int[] array)
    {
        List<int> list = new List<int>();
        list.AddRange(array);

        // Sorting by Guid gives a random order. The input list holds copies of the values, so
        // duplicates survive.
        var randomList = from item in list orderby System.Guid.NewGuid() select item;
        int[] resultList = randomList.ToArray();

        return resultList;
    }

    /// <summary> 座標陣列隨機排序 </summary>
    private Vector2[] ShuffleVector2List(Vector2[] array)
    {
        List<Vector2> list = new List<Vector2>();
        list.AddRange(array);

        var randomList = from item in list orderby System.Guid.NewGuid() select item;
        Vector2[] resultList = randomList.ToArray();

        return resultList;
    }

    /// <summary> 騎士推進集群 </summary>
    IEnumerator IKnightSmoke(float startSide, float length, int num, bool toRight)
    {
        float startBottom = -10;
        // Puffs start at startSide and step by -length/num. Example: 16, 32, 7 gives x = 16,
        // 11.43, … down to -11.43.
        float space = -length / num;

        if (toRight)
        {
            // Going right mirrors both the start and the step, so 16, 32, 7 then runs from -16 up
            // to 11.43.
            startSide = -startSide;
            space = -space;
        }

        for (int i = 0; i < num; i++)
        {
            yield return new WaitForSeconds(0.05f);
            // The int overload excludes the upper bound, so this picks size 0, 1 or 2. Each puff
            // sits at y -10 to -13.
            var randomValue = UnityEngine.Random.Range(0, 3);
            var extraHight = UnityEngine.Random.Range(-3f, 0f); // 往下隨機徵收 0為原始高度
            Vector2 pos = new Vector2(startSide + space * i, startBottom + extraHight);
            switch (randomValue)
            {
                case 0: FireBase(mBomberKnightStrikeSmokeBig, pos, 90f, 1, 0, 8f, 7f, 0); break;
                case 1: FireBase(mBomberKnightStrikeSmokeMiddle, pos, 90f, 1, 0f, 7f, 10f, 0); break;
                case 2: FireBase(mBomberKnightStrikeSmokeSmall, pos, 90f, 1, 0f, 7f, 10f, 0); break;
            }
        }
    }

    /// <summary> 騎士推進 </summary>
    IEnumerator IKnightStrike()
    {
        // Shows a tip, waits 2 s, charges to the opposite end, flips the facing flag, and turns
        // the sprite 1 s later once the move is under way.
        boss.TriggerActionTip(false, 0, 1f);
        yield return new WaitForSeconds(2f);
        boss.DoAction(1f);
        if (isKnightFaceRight)
        {
            boss.MoveTo(knightRightPos, 1f, true, 1f, false);
            isKnightFaceRight = false;
        }
        else
        {
            boss.MoveTo(knightLeftPos, 1f, true, 1f, false);
            isKnightFaceRight = true;
        }
        yield return new WaitForSeconds(1f);
        boss.FlipFace(isKnightFaceRight, false);
    }

    /// <summary> 長矛飛行 </summary>
    IEnumerator ILancerFly(int num, float feq)
    {
        // Spears come from the left edge at angle 0 when the flag is true, otherwise from the
        // right edge at 180. num must not exceed 16.
        if (isKnightFaceRight)
        {
            Vector2[] posList = ShuffleVector2List(leftSideArrary);
            for (int i = 0; i < num; i++)
            {
                FireRect(posList[i], 0, 1, 0f, 15f, 3f, 0);
                yield return new WaitForSeconds(feq);
            }
        }
        else
        {
            Vector2[] posList = ShuffleVector2List(rightSideArrary);
            for (int i = 0; i < num; i++)
            {
                FireRect(posList[i], 180, 1, 0f, 15f, 3f, 0);
                yield return new WaitForSeconds(feq);
            }
        }
    }
    #endregion

    #region --- Boss Skill Section ---  
    protected override IEnumerator IAttackMode_continueBattle()
    {
        // Returns the knight to the right end and releases the lock at once. Every mode here ends
        // by setting boss.isLockNewAction to false.
        boss.MoveTo(knightRightPos, 2f, true, 1f, false);
        boss.isLockNewAction = false;
        yield return null;
    }

    // --- 第0個動作 ---
    protected override IEnumerator IAttackMode_00()
    {
        boss.MoveTo(knightRightPos, 2f, true, 1f, false);
        var textArray = boss.contentDic["inBattleStart"].ToArray();
        // Waits until any running message line track ends before allocation starts. allowArray is
        // still null unless EnergyBorn has already run.
        while (MyGame.m.uiBattleMessage.CheckLineTrackIsRuning())
        {
            yield return MyHash.waitMiniSce;
        }

        // 分配能量
        boss.AutoCreateEnergySetting(
            true,
            1,
            -1,
            0.1f, 0.1f, 0.9f, 0.9f,
            this.allowArray);

        yield return new WaitForSeconds(1f);
        boss.isLockNewAction = false;
        yield return null;
    }

    // --- 第00個動作 ---
    protected override IEnumerator IAttackMode_01()
    {
        // Two rounds, each with one arrow per side 1 s apart, in a random side order. Each arrow
        // comes from one random height among indexes 6, 8, 10 and 12.
        for (int i = 0; i < 2; i++)
        {
            if (UnityEngine.Random.Range(0, 2) == 0)
            {
                StartCoroutine(IKnighArrowRightSide(new int[] { 6, 8, 10, 12 }, 1, 1f));
                yield return new WaitForSeconds(1f);
                StartCoroutine(IKnighArrowLeftSide(new int[] { 6, 8, 10, 12 }, 1, 1f));
            }
            else
            {
                StartCoroutine(IKnighArrowLeftSide(new int[] { 6, 8, 10, 12 }, 1, 1f));
                yield return new WaitForSeconds(1f);
                StartCoroutine(IKnighArrowRightSide(new int[] { 6, 8, 10, 12 }, 1, 1f));
            }
            yield return new WaitForSeconds(1f);
        }
        yield return new WaitForSeconds(2f);
        boss.isLockNewAction = false;
        yield return null;
    }

    // --- 第01個動作 ---
    protected override IEnumerator IAttackMode_02()
    {
        // 關閉分配能量
        boss.AutoCreateEnergySetting(
            false,
            1,
            -1,
            0.1f, 0.1f, 0.9f, 0.9f,
            this.allowArray);

        var textArray = boss.contentDic["inBattleContent01"].ToArray();
        MyGame.m.uiBattleMessage.ActivateLineTrack(textArray, false);
        while (MyGame.m.uiBattleMessage.CheckLineTrackIsRuning())
        {
            yield return MyHash.waitMiniSce;
        }

        // --- 這兩個指定格子以外格子集合生成 ---
        int[] wallPosIndexs = new int[] { 4, 9, 14, 19, 24, 29, 34, 39, 44 };
        // inverse true raises walls only on the nine y = 8 cells, in three waves of three.
        StartCoroutine(AllCreateRectExceptIgnore(wallPosIndexs, mCodeRectWall, true));
        yield return new WaitForSeconds(1f);
        ShakeManager.SomeBigObjectTriggerShort();
        yield return new WaitForSeconds(1.5f);

        var textArray2 = boss.contentDic["inBattleContent02"].ToArray();
        MyGame.m.uiBattleMessage.ActivateLineTrack(textArray2, false);
        while (MyGame.m.uiBattleMessage.CheckLineTrackIsRuning())
        {
            yield return MyHash.waitMiniSce;
        }

        // --- 此能量生成 ---
        EnergyBorn(wallPosIndexs, false, isFakeCreate: true);
        // --- 分配能量 ---
        boss.AutoCreateEnergySetting(
            true,
            1,
            -1,
            0.1f, 0.1f, 0.9f, 0.9f,
            this.allowArray);

        for (int i = 0; i < 2; i++)
        {
            if (UnityEngine.Random.Range(0, 2) == 0)
            {
                StartCoroutine(IKnighArrowRightSide(new int[] { 6, 8, 10, 12 }, 1, 1f));
                yield return new WaitForSeconds(1f);
                StartCoroutine(IKnighArrowLeftSide(new int[] { 6, 8, 10, 12 }, 1, 1f));
            }
            else
            {
                StartCoroutine(IKnighArrowLeftSide(new int[] { 6, 8, 10, 12 }, 1, 1f));
                yield return new WaitForSeconds(1f);
                StartCoroutine(IKnighArrowRightSide(new int[] { 6, 8, 10, 12 }, 1, 1f));
            }
            yield return new WaitForSeconds(1f);
        }
        yield return new WaitForSeconds(2f);
        boss.isLockNewAction = false;
        yield return null;
    }

    // --- 第02個動作 ---
    protected override IEnumerator IAttackMode_03()
    {
        StartCoroutine(IKnightStrike());
        yield return new WaitForSeconds(2f);
        // Seven puffs about 4.57 apart, heading opposite to the knight's current facing flag.
        StartCoroutine(IKnightSmoke(16f, 32, 7, !isKnightFaceRight));
        yield return new WaitForSeconds(3.5f);
        boss.isLockNewAction = false;
        yield return null;
    }

    // --- 第03個動作 ---
    protected override IEnumerator IAttackMode_04()
    {
        StartCoroutine(IKnightStrike());
        yield return new WaitForSeconds(2f);
        // A sparser leading wave: 4 puffs 8.5 apart, at x = 14, 5.5, -3 and -11.5 (or mirrored).
        StartCoroutine(IKnightSmoke(14, 34, 4, !isKnightFaceRight));
        yield return new WaitForSeconds(0.5f);
        StartCoroutine(IKnightSmoke(16f, 32, 7, !isKnightFaceRight));
        yield return new WaitForSeconds(3.5f);
        boss.isLockNewAction = false;
        yield return null;
    }

    // --- 第04個動作 ---
    protected override IEnumerator IAttackMode_05()
    {
        StartCoroutine(IKnightStrike());
        yield return new WaitForSeconds(2f);
        StartCoroutine(IKnightSmoke(14, 34, 4, !isKnightFaceRight));
        yield return new WaitForSeconds(0.25f);
        // Six puffs 5.5 apart, starting at x = 15.
        StartCoroutine(IKnightSmoke(15f, 33, 6, !isKnightFaceRight));
        yield return new WaitForSeconds(0.5f);
        StartCoroutine(IKnightSmoke(16.5f, 32, 7, !isKnightFaceRight));
        yield return new WaitForSeconds(1.5f);
        boss.isLockNewAction = false;
        yield return null;
    }

    // --- 第05個動作 ---
    protected override IEnumerator IAttackMode_06()
    {
        StartCoroutine(IKnightStrike());
        yield return new WaitForSeconds(1f);

        // Heights come from indexes 8 to 11, which is y = 0.5 to 4.25. With num 1 the 0.75 s
        // interval never elapses.
        if (UnityEngine.Random.Range(0, 2) == 0)
        {
            StartCoroutine(IKnighArrowRightSide(new int[] { 8, 9, 10, 11 }, 1, 0.75f));
            yield return new WaitForSeconds(1f);
            StartCoroutine(IKnighArrowLeftSide(new int[] { 8, 9, 10, 11 }, 1, 0.75f));
        }
        else
        {
            StartCoroutine(IKnighArrowLeftSide(new int[] { 8, 9, 10, 11 }, 1, 0.75f));
            yield return new WaitForSeconds(1f);
            StartCoroutine(IKnighArrowRightSide(new int[] { 8, 9, 10, 11 }, 1, 0.75f));
        }

        StartCoroutine(IKnightSmoke(14, 34, 4, !isKnightFaceRight));
        yield return new WaitForSeconds(0.25f);
        StartCoroutine(IKnightSmoke(15f, 33, 6, !isKnightFaceRight));

        yield return new WaitForSeconds(1.5f);
        boss.isLockNewAction = false;
        yield return null;
    }

    // --- 第06個動作 ---
    protected override IEnumerator IAttackMode_07()
    {
        if (UnityEngine.Random.Range(0, 2) == 0)
        {
            // Three arrows from one side, 0.6 s apart, each at a different height from 7, 8, 10
            // and 11 because the range is shuffled once.
            StartCoroutine(IKnighArrowRightSide(new int[] { 7, 8, 10, 11 }, 3, 0.6f));
        }
        else
        {
            StartCoroutine(IKnighArrowLeftSide(new int[] { 7, 8, 10, 11 }, 3, 0.6f));
        }
        yield return new WaitForSeconds(2.5f);
        yield return new WaitForSeconds(1f);
        boss.isLockNewAction = false;
        yield return null;
    }

    // --- 第07個動作 ---
    protected override IEnumerator IAttackMode_08()
    {
        // --- 此關卡動作設定 ---
        int[] wallPosIndexs = new int[] { 4, 9, 14, 19, 24, 29, 34, 39, 44 };

        var textArray = boss.contentDic["inBattleContent03"].ToArray();
        MyGame.m.uiBattleMessage.ActivateLineTrack(textArray, false);
        while (MyGame.m.uiBattleMessage.CheckLineTrackIsRuning())
        {
            yield return MyHash.waitMiniSce;
        }

        // --- 這兩個指定格子以外格子集合生成 ---
        StartCoroutine(AllCreateRectExceptIgnore(wallPosIndexs, "mCodeRectHurtSp", true));
        yield return new WaitForSeconds(0.25f);
        ShakeManager.SomeBigObjectTriggerShort();
        yield return new WaitForSeconds(1.5f);

        // --- 此能量生成 ---
        EnergyBorn(wallPosIndexs, false, isFakeCreate: true);
        // --- 分配能量 ---
        boss.AutoCreateEnergySetting(
            true,
            1,
            -1,
            0.1f, 0.1f, 0.9f, 0.9f,
            this.allowArray);

        boss.isLockNewAction = false;
        yield return null;
    }

    // --- 第08個動作 ---
    protected override IEnumerator IAttackMode_09()
    {
        yield return new WaitForSeconds(1f);
        // Two separate shuffles, so both left-side arrows may use the same height among 9, 11 and
        // 13.
        StartCoroutine(IKnighArrowLeftSide(new int[] { 9, 11, 13 }, 1, 1f));
        yield return new WaitForSeconds(1f);
        StartCoroutine(IKnighArrowLeftSide(new int[] { 9, 11, 13 }, 1, 1f));
        yield return new WaitForSeconds(1f);
        boss.isLockNewAction = false;
        yield return null;
    }

    // --- 第09個動作 ---
    protected override IEnumerator IAttackMode_10()
    {
        yield return new WaitForSeconds(1f);
        // The mirror of mode 09, with both arrows from the right edge.
        StartCoroutine(IKnighArrowRightSide(new int[] { 9, 11, 13 }, 1, 1f));
        yield return new WaitForSeconds(1f);
        StartCoroutine(IKnighArrowRightSide(new int[] { 9, 11, 13 }, 1, 1f));
        yield return new WaitForSeconds(1f);
        boss.isLockNewAction = false;
        yield return null;
    }

    // --- 第10個動作 ---
    protected override IEnumerator IAttackMode_11()
    {
        // Only a 1 s pause before the lock is released.
        yield return new WaitForSeconds(1f);
        boss.isLockNewAction = false;
        yield return null;
    }
    #endregion
}
