/*
 * Runs a boss fight on a 9-by-5 grid of cells, where a cell's index is column*5 + row. SetBehavie
 * builds the cell positions and creates one dormant wall object and one dormant hurt object per
 * cell. The IAttackMode_NN coroutines then switch subsets of those objects on, spawn one-shot kill
 * rects, move the boss, play dialogue, fire projectiles and place energy pickups. EnergyBorn
 * stores the permitted energy positions in allowArray, and the modes pass that to
 * boss.AutoCreateEnergySetting; CustomUpdate switches auto creation on or off depending on whether
 * the energies EnergyBorn spawned still exist. Most modes finish by setting boss.isLockNewAction
 * to false, and mode 00 shows the speech entity and mode 36 moves the bot that mode 35 creates.
 */
using Spine.Unity.AttachmentTools;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

/// <summary>
/// Holds the grid, the per-cell objects and the state shared across attack modes. The base class
/// supplies boss, dontClearOnBreaking and the IAttackMode_NN hooks this class overrides.
/// </summary>
public class BossSecurityGuard : BossBehavie, IBossBehavie
{
    #region 標籤Code
    /// <summary>
    /// Entity codes passed to CreateEnity. AllCreateRectExceptIgnore and RemainLineRect also match
    /// tagName against these same strings, so callers must pass the constants rather than other
    /// text.
    /// </summary>
    const string mCodeRectWall = "mSafetyPixelKillRectWall";
    const string mCodeRectHurt = "mSafetyPixelKillRect";
    const string mCodeRectOnce = "mSafetyPixelKillRectOnce";
    
    /// <summary>
    /// Projectile code fired from boss.firePos in modes 38 to 40.
    /// </summary>
    const string mBomber = "mBomber";//Boss發射的子彈
    
    /// <summary>
    /// Code of the speech-box entity that mode 35 creates and mode 00 shows.
    /// </summary>
    const string enityVirseCantSpeak = "enityVirseCantSpeak";//病毒難以發言的對話框
    /// <summary>
    /// Code of the helper bot that mode 35 spawns at (0, -16).
    /// </summary>
    const string mBomberTutorialBossDamageBot = "mBomberTutorialBossDamageBot";

    #endregion

    /// <summary>
    /// Position of cell 0. The grid grows by w along x per column and by h along y per row, so cell
    /// 44 lands at (16, 8).
    /// </summary>
    Vector2 connerLT = new Vector2(-16f, -8f);
    /// <summary>
    /// Cell spacing: 4 units between columns (x) and between rows (y).
    /// </summary>
    float w = 4f; float h = 4f;
    /// <summary>
    /// Energies that EnergyBorn really created, as opposed to fake calls. CustomUpdate treats every
    /// entry becoming null as "all collected".
    /// </summary>
    List<Energy> currentEnergies = new List<Energy>();

    /// <summary>
    /// One wall object per grid cell, in the same order as posArrary, so wallRects[i] sits on
    /// posArrary[i].
    /// </summary>
    List<PermanentObject> wallRects = new List<PermanentObject>();
    /// <summary>
    /// One hurt object per grid cell, parallel to posArrary and wallRects in the same way.
    /// </summary>
    List<PermanentObject> dangerousRects = new List<PermanentObject>();

    /// <summary>
    /// The 45 cell centres, filled column by column: index = column*5 + row.
    /// </summary>
    Vector2[] posArrary;
    /// <summary>
    /// Grid indices where EnergyBorn may place energies. They are indices into posArrary, so
    /// reordering the cells in posArrary moves these spots.
    /// </summary>
    int[] energyDefautArray;
    string[] actions;
    /// <summary>
    /// Last value returned by DontRepeat. It is shared by every mode and starts at 0.
    /// </summary>
    int currentRandomNumber;



    /// <summary>
    /// Fixed energy spawn positions handed straight to AutoCreateEnergySetting by mode 35. They are
    /// not taken from the grid.
    /// </summary>
    Vector2[] allowArray04 = new Vector2[6]//暫時只有這一關會用的
   {
        new Vector2(4f,2f),//10
        new Vector2(-4f,2f),
        new Vector2(4f,-3f),
        new Vector2(-4f,-3f),
        new Vector2(4f,-8f),
        new Vector2(-4f,-8f),
   };
    Vector2[] allowArray05 = new Vector2[4]//暫時只有這一關會用的
   {
        new Vector2(4f,-3f),
        new Vector2(-4f,-3f),
        new Vector2(4f,-8f),
        new Vector2(-4f,-8f),
   };

    /// <summary>
    /// Two bottom positions used as the energy spawn list by modes 00 and 37.
    /// </summary>
    Vector2[] allowArray06 = new Vector2[2]//暫時只有這一關會用的
   {
        new Vector2(4f,-8f),
        new Vector2(-4f,-8f),
   };

    /// <summary>
    /// True only while CustomUpdate itself has switched auto energy creation on. Modes that call
    /// AutoCreateEnergySetting directly leave this flag unchanged, and OnBreaking resets it.
    /// </summary>
    bool currentEnergyAuto;
    /// <summary>
    /// Positions chosen by the most recent EnergyBorn call. Modes pass it to
    /// AutoCreateEnergySetting right after, so it must be called first.
    /// </summary>
    Vector2[] allowArray;

    /// <summary>
    /// Two metronome objects created once in SetBehavie. Modes 16, 17, 25, 32 and 33 configure and
    /// switch them on; OnBreaking switches them off.
    /// </summary>
    PermanentObject mMetronomeVertical;
    PermanentObject mMetronomeHorizon;
    /// <summary>
    /// Created and hidden by mode 35, then shown briefly by mode 00. Mode 00 therefore depends on
    /// mode 35 having run.
    /// </summary>
    Enity currentEnityVirseCantSpeak;

    /// <summary>
    /// Boss重複攻擊並帶動能量清空時
    /// </summary>
    float clearPlayerEnergyCount;
    float clearPlayerEnergyTime = 15f;
    /// <summary>
    /// Bot created by mode 35. Its EnityBallConnerMove child is moved by mode 36.
    /// </summary>
    EnityInBattle tutorialBossDamageBot;
    EnityBallConnerMove tutorialBossDamageBotMove;

    #region 轉換成IBossBehavie的方式
    /// <summary>
    /// 先用方法頂替那些重複的變數
    /// </summary>
    /// <param name="bossMain"></param>
    /// <returns></returns>
    public IBossBehavie SetBehavie(BossMain bossMain)
    {
        // Must run before any mode, because every grid helper indexes posArrary, wallRects and
        // dangerousRects.
        boss = bossMain;

        // Five rows for each of nine columns. For example, index 22 is column 4, row 2, so x =
        // -16+16 = 0 and y = -8+8 = 0, the arena centre.
        posArrary = new Vector2[45]{
            //疏
            new Vector2(connerLT.x+0f*w,connerLT.y+0f*h),
            new Vector2(connerLT.x+0f*w,connerLT.y+1f*h),
            new Vector2(connerLT.x+0f*w,connerLT.y+2f*h),
            new Vector2(connerLT.x+0f*w,connerLT.y+3f*h),
            new Vector2(connerLT.x+0f*w,connerLT.y+4f*h),
            //直
            new Vector2(connerLT.x+1f*w,connerLT.y+0f*h),
            new Vector2(connerLT.x+1f*w,connerLT.y+1f*h),
            new Vector2(connerLT.x+1f*w,connerLT.y+2f*h),
            new Vector2(connerLT.x+1f*w,connerLT.y+3f*h),
            new Vector2(connerLT.x+1f*w,connerLT.y+4f*h),
            //疏
            new Vector2(connerLT.x+2f*w,connerLT.y+0f*h),
            new Vector2(connerLT.x+2f*w,connerLT.y+1f*h),
            new Vector2(connerLT.x+2f*w,connerLT.y+2f*h),
            new Vector2(connerLT.x+2f*w,connerLT.y+3f*h),
            new Vector2(connerLT.x+2f*w,connerLT.y+4f*h),
            //直
            new Vector2(connerLT.x+3f*w,connerLT.y+0f*h),
            new Vector2(connerLT.x+3f*w,connerLT.y+1f*h),
            new Vector2(connerLT.x+3f*w,connerLT.y+2f*h),
            new Vector2(connerLT.x+3f*w,connerLT.y+3f*h),
            new Vector2(connerLT.x+3f*w,connerLT.y+4f*h),
            //疏
            new Vector2(connerLT.x+4f*w,connerLT.y+0f*h),
            new Vector2(connerLT.x+4f*w,connerLT.y+1f*h),
            new Vector2(connerLT.x+4f*w,connerLT.y+2f*h),
            new Vector2(connerLT.x+4f*w,connerLT.y+3f*h),
            new Vector2(connerLT.x+4f*w,connerLT.y+4f*h),
            //直
            new Vector2(connerLT.x+5f*w,connerLT.y+0f*h),
            new Vector2(connerLT.x+5f*w,connerLT.y+1f*h),
            new Vector2(connerLT.x+5f*w,connerLT.y+2f*h),
            new Vector2(connerLT.x+5f*w,connerLT.y+3f*h),
            new Vector2(connerLT.x+5f*w,connerLT.y+4f*h),
            //疏
            new Vector2(connerLT.x+6f*w,connerLT.y+0f*h),
            new Vector2(connerLT.x+6f*w,connerLT.y+1f*h),
            new Vector2(connerLT.x+6f*w,connerLT.y+2f*h),
            new Vector2(connerLT.x+6f*w,connerLT.y+3f*h),
            new Vector2(connerLT.x+6f*w,connerLT.y+4f*h),
            //直
            new Vector2(connerLT.x+7f*w,connerLT.y+0f*h),
            new Vector2(connerLT.x+7f*w,connerLT.y+1f*h),
            new Vector2(connerLT.x+7f*w,connerLT.y+2f*h),
            new Vector2(connerLT.x+7f*w,connerLT.y+3f*h),
            new Vector2(connerLT.x+7f*w,connerLT.y+4f*h),
            //疏
            new Vector2(connerLT.x+8f*w,connerLT.y+0f*h),
            new Vector2(connerLT.x+8f*w,connerLT.y+1f*h),
            new Vector2(connerLT.x+8f*w,connerLT.y+2f*h),
            new Vector2(connerLT.x+8f*w,connerLT.y+3f*h),
            new Vector2(connerLT.x+8f*w,connerLT.y+4f*h),
         };

        // Creates both the wall and the hurt object for every cell. Both start switched off, so a
        // cell shows nothing until a mode calls ActionOn on it.
        for (int i = 0; i < posArrary.Length; i++)
        {
            // The as-cast yields null if the created entity is not a PermanentObject, and the
            // following ActionOff would then throw.
            PermanentObject rSW = MyGame.m.toolLoadMusicLevel.CreateEnity(mCodeRectWall, posArrary[i], null) as PermanentObject;
            rSW.ActionOff();
            this.wallRects.Add(rSW);

            PermanentObject rSH = MyGame.m.toolLoadMusicLevel.CreateEnity(mCodeRectHurt, posArrary[i], null) as PermanentObject;
            rSH.ActionOff();
            this.dangerousRects.Add(rSH);
        }

        //國定順序很重要(請跟物件的放置順序連動，沒有照此放置在選擇陣列有規劃能量有可能會亂掉)
        energyDefautArray = new int[10]{ 0,4,6,8,20,24,36,38,40,44};

        // Both metronomes are built at the origin and left in their default state. Modes call
        // SleepSetting and ActionOn to use them.
        this.mMetronomeVertical = MyGame.m.toolLoadMusicLevel.CreateEnity( "mMetronome", Vector2.zero, null) as PermanentObject;
        this.mMetronomeHorizon = MyGame.m.toolLoadMusicLevel.CreateEnity("mMetronomeHorizon", Vector2.zero, null) as PermanentObject;

        // Returns itself so the caller can keep the configured instance through the IBossBehavie
        // interface.
        return this;
    }
    /// <summary>
    /// Runs each frame while a pattern with real energies is active. It turns auto energy creation
    /// on once all such energies are gone, and back off when they reappear or the list is emptied.
    /// </summary>
    public void CustomUpdate()
    {
        if (currentEnergies.Count > 0)
        {
            //檢查是否都被消滅了
            int count = 0;
            // Unity's overloaded == makes a destroyed Energy compare equal to null, so this counts
            // collected or killed energies.
            foreach (Energy en in currentEnergies)
            {
                if (en == null)
                {
                    count++;
                }
            }
            // Every tracked energy is gone. Auto creation then resumes at the same allowArray
            // positions the last EnergyBorn picked.
            if (count >= currentEnergies.Count)
            {
                if (!currentEnergyAuto)
                {
                    currentEnergyAuto = true;
                    boss.AutoCreateEnergySetting(true, 1, -1, 0.1f, 0.1f, 0.9f, 0.9f, allowArray);
                }
            }
            else
            {
                // Some energies exist again, for example after a new EnergyBorn, so the auto
                // spawner this method enabled is switched off.
                if (currentEnergyAuto)
                {
                    currentEnergyAuto = false;
                    boss.AutoCreateEnergySetting(false, 1, -1, 0.1f, 0.1f, 0.9f, 0.9f);
                    Debug.Log("被關掉了 ?");
                }
            }
        }
        else
        {
            // An empty list happens after ClearAllRemainRect or a fake EnergyBorn. Auto creation
            // is turned off only if this method had turned it on.
            if (currentEnergyAuto)
            {
                currentEnergyAuto = false;
                boss.AutoCreateEnergySetting(false, 1, -1, 0.1f, 0.1f, 0.9f, 0.9f);
                Debug.Log("被關掉了 ?");
            }
        }
    }
    #endregion

    /// <summary>
    /// Clears dialogue on every break. Rects, metronomes and auto energy are reset only when
    /// dontClearOnBreaking is false, and the base handler runs last.
    /// </summary>
    public override void OnBreaking()
    {
        Debug.Log("OnBreaking");
        MyGame.m.uiBattleMessage.ClearBattleTalker();
        if (!this.dontClearOnBreaking)
        {
            // Passing false kills every Energy in the level as well as switching all wall and hurt
            // cells off.
            this.ClearAllRemainRect(false);
            this.mMetronomeVertical.ActionOff();
            this.mMetronomeHorizon.ActionOff();

            this.currentEnergyAuto = false;
            boss.AutoCreateEnergySetting(false, 1, -1, 0.1f, 0.1f, 0.9f, 0.9f);
        }
        base.OnBreaking();
    }

    /// <summary>
    /// 出生能量的的方式
    /// </summary>
    /// <param name="ignoreIndexs"></param>
    /// <param name="inverse"></param>
    /// <param name="energyName"></param>
    /// <returns></returns>
    Vector2[] EnergyBorn(int[] ignoreIndexs, bool inverse, string energyName= "mEnergyImmortal",bool isFakeCreate=false, string costTime = null)
    {
        // For each spot in energyDefautArray, checks membership in ignoreIndexs. inverse flips the
        // test, so inverse = true keeps only the listed spots. For example, mode 03 passes {24,
        // 20} with inverse, giving exactly cells 20 and 24.
        List<Vector2> allows = new List<Vector2>();
        // Cleared even for fake calls. After a fake call CustomUpdate sees an empty list and will
        // not enable auto creation by itself.
        currentEnergies.Clear();
        foreach (var index in energyDefautArray)
        {
            bool isFind = false;
            foreach (var ignoreIndex in ignoreIndexs)
            {
                if(ignoreIndex == index)
                {
                    isFind = true;
                    break;
                }
            }
            // Without inverse, ignoreIndexs lists forbidden spots. Mode 04's list removes 0, 4, 40
            // and 44 and leaves 6, 8, 20, 24, 36 and 38.
            if(inverse)
            {
                isFind = !isFind;
            }
            if(!isFind)
            {
                allows.Add(posArrary[index]);

                // When isFakeCreate is true, only the position list is built and nothing is
                // spawned; costTime is then unused.
                if(!isFakeCreate)
                {
                    // A non-null costTime is sent as the action pair {"CustomTipTime", costTime}
                    // to the spawned energy.
                    if (costTime != null)
                    {
                        Debug.Log("-->" + index);
                        string[] customActions = { "CustomTipTime", costTime };
                        Enity e = MyGame.m.toolLoadMusicLevel.CreateEnity(energyName, posArrary[index], customActions);
                        this.currentEnergies.Add(e as Energy);
                    }
                    else
                    {
                        Enity e = MyGame.m.toolLoadMusicLevel.CreateEnity(energyName, posArrary[index], null);
                        this.currentEnergies.Add(e as Energy);
                    }
                }
            }
        }

        // Kept on the instance so the caller and CustomUpdate can pass the same positions to
        // AutoCreateEnergySetting.
        this.allowArray = allows.ToArray();


        return allows.ToArray();
    }

    /// <summary>
    /// Lights up all cells not in ignoreIndexs, or only the listed cells when inverse is true. It
    /// shuffles them and turns them on in three waves 0.2 s apart. Runs as a coroutine, so callers
    /// continue immediately.
    /// </summary>
    IEnumerator AllCreateRectExceptIgnore(int[] ignoreIndexs, string tagName,bool inverse =false)
    {
        List<int> list = new List<int>();
        // Builds the chosen cell list by scanning all 45 indices. Duplicates in ignoreIndexs have
        // no effect.
        for (int i = 0; i < posArrary.Length; i++)
        {
            bool isFind = false;
            foreach (var ignoreIndex in ignoreIndexs)
            {
                if(i == ignoreIndex)
                {
                    isFind = true;
                    break;
                }
            }
            if(inverse)
            {
                isFind = !isFind;
            }
            if(!isFind)
            {
                list.Add(i);
            }
        }


        //隨機教學
        //參考資料:https://gamedev.stackexchange.com/questions/156147/how-can-i-shuffle-an-integer-array
        var rorderUid = list.ToArray().OrderBy(item => System.Guid.NewGuid());
        // Sorting by a fresh Guid per item gives a random order. random then holds grid indices,
        // not positions in list.
        var random = rorderUid.ToArray();

        // list.Count/3 is integer division, so the first two waves get the floor and the third
        // takes the rest. For example, 23 cells split as 7, 7, 9; 18 cells as 6, 6, 6.
        int onceNnum = Mathf.CeilToInt(list.Count/3);
        for (int t= 0; t<3; t++)
        {
            int max = onceNnum * (t + 1);
            // The last wave runs to list.Count so the remainder from the division is not dropped.
            if(t>=2)
            {
                max = list.Count;
                Debug.Log("max:"+ max);
            }
            for ( int i = onceNnum*t; i < max; i++)
            {
                // Any tagName other than these three cases activates nothing, though the waves and
                // waits still run.
                switch (tagName)
                {
                    case mCodeRectWall: wallRects[random[i]].ActionOn(2f); break;
                    case mCodeRectHurt:
                        dangerousRects[random[i]].ActionOn(2f);
                        break;
                    // Turns a cell's wall off and its hurt object on with 0.2. Modes 21, 26, 27
                    // and 32 use this to swap walls for damage.
                    case "mCodeRectHurtSp":
                        wallRects[random[i]].ActionOff();
                        dangerousRects[random[i]].ActionOn(0.2f);
                        break;
                }
            }

            // Waits once per wave, so the whole reveal takes 0.6 s plus one frame.
            yield return new WaitForSeconds(0.2f);
        }

        yield return null;
    }

    /// <summary>
    /// Avoids returning the same choice twice in a row across all modes. It shifts a repeat up by
    /// one and wraps at maxLimit. With maxLimit 2 and a previous 1, a roll of 1 becomes 2 and then
    /// wraps to 0.
    /// </summary>
    int DontRepeat(int currentValue,int maxLimit)
    {
        // With maxLimit 1 the result is always 0: 0 matches, becomes 1, and wraps back to 0.
        if(currentValue == currentRandomNumber)
        {
            currentValue ++;
        }

        if(currentValue>= maxLimit)
        {
            currentValue -= maxLimit;
        }

        // Stores the final value, so the next call compares against what was actually used.
        currentRandomNumber = currentValue;

        return currentValue;
    }

    /// <summary>
    /// 讓陣列執行的方式不會超過限制
    /// </summary>
    /// <param name="value"></param>
    /// <param name="maxLimit"></param>
    /// <returns></returns>
    int ArrayIndexCircle(int value, int maxLimit)
    {
        // Wraps by a single maxLimit, so it is correct for values from -maxLimit up to
        // 2*maxLimit-1. With maxLimit 16, 18 gives 2 and -3 gives 13.
        if (value >= maxLimit)
        {
            value -= maxLimit;
        }else if (value<0)
        {
            value= maxLimit + value;
        }
        return value;
    }

    /// <summary>
    /// 火山噴發(范圍爆彈)
    /// </summary>
    /// <param name="startIndex"></param>
    /// <param name="level"></param>
    /// <returns></returns>
    IEnumerator FlowerBoomRects(int startIndex, int level,float costTime = 0.2f, int limitStep = 0)
    {
        // Steps ring size i from 0 to level-1 and skips rings below limitStep. Mode 14 passes
        // level 6 and limitStep 2, giving rings 2 to 5, one every costTime.
        for (int i = 0; i < level; i++)
        {
            if (i >= limitStep)
            {
                Formation_MouthCenter(startIndex, i, true);
                yield return new WaitForSeconds(costTime);
            }
        }
    }

    /// <summary>
    /// 跟踪目標移動式的方塊
    /// </summary>
    /// <param name="startIndex"></param>
    /// <param name="targetPos"></param>
    /// <returns></returns>
    int FollowTargetStepByStep(int startIndex, Vector2 targetPos)
    {
        // Returns the cross-neighbour of startIndex whose centre is closest to targetPos. It
        // always moves one cell and never returns startIndex itself.
        int[] neighborIndexs = FindMatchRectNeighbor(startIndex);

        List<Vector2> posList = new List<Vector2>();
        foreach (int n in neighborIndexs)
        {
            posList.Add(posArrary[n]);
        }

        // Every cell in the 9-by-5 grid has at least two neighbours, so the array is never empty
        // and index 0 from CompareArrayBestNearPos is always valid.
        int bestComparePosIndex = CompareArrayBestNearPos(posList.ToArray(), targetPos);
        return neighborIndexs[bestComparePosIndex];
    }

    /// <summary>
    /// 跟踪目標移動式的方塊
    /// </summary>
    /// <param name="startIndex"></param>
    /// <param name="costTime"></param>
    /// <param name="stepNum"> 跟隨移動步數 </param>
    /// <param name="boomLevel"> 軌道邊緣範圍 </param>
    /// <param name="limitStep"> 一次生成的數量(-1為無限定) </param>
    /// <returns></returns>
    IEnumerator TrackingTargetRects(int startIndex, float costTime,int stepNum, int boomLevel, int limitStep = -1)
    {
        //先天
        Vector2 targetPos = MyGame.m.stand.transform.position;
        // The player position is read once before the loop. The walk heads to where the player
        // stood when the coroutine started and does not follow later movement.
        int currentIndex = startIndex;

        // Each step drops a one-shot kill rect, waits costTime and moves to the neighbour nearest
        // the target. On reaching the nearest cell it keeps stepping back and forth around it,
        // because a neighbour is always chosen.
        for (int i = 0; i < stepNum; i++)
        {
            MyGame.m.toolLoadMusicLevel.CreateEnity("mSafetyPixelKillRectOnce", posArrary[currentIndex], null);
            yield return new WaitForSeconds(costTime);
            int[] neighborIndexs = FindMatchRectNeighbor(currentIndex);

            List<Vector2> posList = new List<Vector2>();
            foreach (int n in neighborIndexs)
            {
                posList.Add(posArrary[n]);
            }

            int bestComparePosIndex = CompareArrayBestNearPos(posList.ToArray(), targetPos);
            currentIndex = neighborIndexs[bestComparePosIndex];
        }

        // Afterwards, rings 0 to boomLevel-1 form outline diamonds around the final cell.
        // boomLevel 0, as in mode 30, skips this.
        for (int i = 0; i < boomLevel; i++)
        {
            Formation_MouthCenter(currentIndex, i, true);
            yield return new WaitForSeconds(costTime);
        }

        yield return null;
    }



    /// <summary>
    /// 找尋鄰居(十字範圍)
    /// </summary>
    /// <param name="startIndex"></param>
    /// <returns></returns>
    int[] FindMatchRectNeighbor(int startIndex)
    {
        // The offsets are next column, previous column, next row and previous row, since index =
        // column*5 + row.
        int[] rects = new int[4] { 5, -5, 1, -1 };
        List<int> rerurnRects = new List<int>();
        // startIndex / 5 is integer division, giving (column, row) grid coordinates rather than
        // world units.
        Vector2 startPos = new Vector2(Mathf.FloorToInt(startIndex / 5), (startIndex % 5));
        for (int i = 0; i < rects.Length; i++)
        {
            int currentIndex = startIndex + rects[i];
            if (CheckIndexRange(currentIndex))
            {
                Vector2 currentPos = new Vector2(Mathf.FloorToInt(currentIndex / 5), (currentIndex % 5));
                // Rejects neighbours that wrapped into another column. From 4, which is (0,4), +1
                // gives 5, which is (1,0) at distance about 4.12, so it is dropped.
                if (Vector2.Distance(startPos, currentPos) <= 1f)
                {
                    rerurnRects.Add(currentIndex);
                }
            }
        }
        return rerurnRects.ToArray();
    }

    /// <summary>
    /// Linear search for the point nearest comparePos, returning its index in list. The modes use
    /// it with posArrary to find the boss's or player's current cell.
    /// </summary>
    int CompareArrayBestNearPos(Vector2[] list, Vector2 comparePos)
    {
        int bestIndex = 0;
        // Starting threshold. Any point within 9999 units replaces it; an empty list returns 0.
        float bestDistance = 9999f;

        for (int i = 0; i < list.Length; i++)
        {
            float d = Vector2.Distance(comparePos, list[i]);
            // Strict < keeps the first of equally near points, so ties go to the lower index.
            if(d< bestDistance)
            {
                bestIndex = i;
                bestDistance = d;
            }
        }

        return bestIndex;
    }

    /// <summary>
    /// 剩下某一線的陣列
    /// </summary>
    /// <param name="ignores">數數順序有跟取鏡位置連動</param>
    /// <returns></returns>
    IEnumerator RemainLineRect(int[] ignores, int safeRectNum = 3,float speed = 0.25f, string tagName = mCodeRectHurt, bool autoLocking = true)
    {
        // Runs forward through ignores by default. autoLocking may switch to a backward walk so
        // the walk starts from the end of the line farther from the player.
        bool isStepByStep = true;//漸漸
        if (autoLocking)//是否要自動選擇Boss附近的線以正確的方向順序生成(如果Boss和目標的移動需要配合，可以不使用自動選擇)
        {
            //確認使用的順序是由前到後還是由後到前
            int headIndex = ignores[0];
            int tailIndex = ignores[ignores.Length - 1];

            // Compares the player's distance to the first and last listed cells. If the first is
            // farther, the walk starts from the tail.
            float headDistance = Vector2.Distance(MyGame.m.stand.transform.position, posArrary[headIndex]);
            float tailDistance = Vector2.Distance(MyGame.m.stand.transform.position, posArrary[tailIndex]);
            if (headDistance > tailDistance)
            {
                isStepByStep = false;
            }
            Debug.Log(string.Format("{0} vs {1} : {2}", headDistance, tailDistance, isStepByStep));
        }

        //要注意這種方式，如果boss有用024這些能量奇數會是給數字1的陣列
        if (isStepByStep)
        {
            // The forward walk covers i = 0 to Length-2-safeRectNum. With 9 entries and
            // safeRectNum 3, that is i = 0 to 4, leaving entries 5 to 8 untouched.
            for (int i = 0; i < ignores.Length-1-safeRectNum; i++)
            {
                switch (tagName)
                {
                    case mCodeRectHurt: dangerousRects[ignores[i]].ActionOn(0.75f);break;
                    case mCodeRectWall: wallRects[ignores[i]].ActionOn(0.75f);break;
                    case mCodeRectOnce: MyGame.m.toolLoadMusicLevel.CreateEnity(mCodeRectOnce, posArrary[ignores[i]], null); break;
                }
                yield return new WaitForSeconds(speed);
            }
        }
        else
        {
            //要注意這種方式，如果boss有用024這些能量偶數會是給數字42的陣列
            for (int i = ignores.Length - 1;i> safeRectNum; i--)
            {
                // The backward walk covers i from Length-1 down to safeRectNum+1. With 9 entries
                // and safeRectNum 3, that is 8 to 4, leaving entries 0 to 3 untouched.
                switch (tagName)
                {
                    case mCodeRectHurt: dangerousRects[ignores[i]].ActionOn(0.75f); break;
                    case mCodeRectWall: wallRects[ignores[i]].ActionOn(0.75f); break;
                    case mCodeRectOnce: MyGame.m.toolLoadMusicLevel.CreateEnity(mCodeRectOnce, posArrary[ignores[i]], null); break;
                }
                yield return new WaitForSeconds(speed);
            }
        }

        yield return null;
    }

    /// <summary>
    /// 陣列繞圈圈
    /// (可以1行2列和3行2行的轉圈圈)
    /// </summary>
    /// <param name="ignores"></param>
    /// <param name="isDouble"> = 是否需要成對呈現 </param>
    /// <param name="times"></param>
    /// <param name="speed"></param>
    /// <returns></returns>
    IEnumerator RemainCircleRect(int[] ignores, bool isDouble = true, int times = 1,  bool isAutLocking = true, float speed = 0.35f,bool noLockingByRandom =false)
    {
        // Walks a one-shot kill rect around the ignores path one entry every speed seconds. The
        // start is 0 unless noLockingByRandom picks a random entry or isAutLocking overrides it.
        int bestIndex = 0;

        if(noLockingByRandom)
        {
            bestIndex = Random.Range(0, ignores.Length);
        }

        if (isAutLocking)//或目標是左右，則目標位置下手起始點
        {
            // This is the posArrary index nearest the player, shifted back 3. It is then used
            // directly as a position within ignores.
            bestIndex = CompareArrayBestNearPos(posArrary, MyGame.m.stand.transform.position);
            bestIndex -= 3;
            if (bestIndex < 0)
            {
                // A negative start wraps by Length-1 rather than Length, so -2 on a 16-entry path
                // gives 13.
                bestIndex = (ignores.Length-1) + bestIndex;
            }
        }

        // sum counts the entries still owed on the first lap. The tail loop plus the head loop
        // together cover each entry once.
        int sum = ignores.Length;
        for(int t = 0; t< times; t++)
        {
            // First half of the lap: from the start to the end of ignores. With 16 entries
            // starting at 5, this covers i = 5 to 15 and leaves sum = 5.
            for (int i = bestIndex; i < ignores.Length; i++)
            {
                sum--;
                MyGame.m.toolLoadMusicLevel.CreateEnity(mCodeRectOnce, posArrary[ignores[i]], null);
                // The paired cell is half the path ahead. On 16 entries, i = 10 pairs with
                // ArrayIndexCircle(18, 16) = 2, so with isDouble two rects circle opposite each
                // other.
                int waveIndex = ArrayIndexCircle(i + ignores.Length / 2, ignores.Length);
                if (isDouble)
                {
                    MyGame.m.toolLoadMusicLevel.CreateEnity(mCodeRectOnce, posArrary[ignores[waveIndex]], null);
                }
                yield return new WaitForSeconds(speed);
            }

            // Second half: entries 0 to sum-1, which are the ones before the start. With a start
            // of 5, this covers 0 to 4, completing the lap.
            for (int i = 0; i < sum; i++)
            {
                MyGame.m.toolLoadMusicLevel.CreateEnity(mCodeRectOnce, posArrary[ignores[i]], null);
                int waveIndex = ArrayIndexCircle(i + ignores.Length / 2, ignores.Length);
                if (isDouble)
                {
                    MyGame.m.toolLoadMusicLevel.CreateEnity(mCodeRectOnce, posArrary[ignores[waveIndex]], null);
                }
                yield return new WaitForSeconds(speed);
            }
        }

        yield return null;
    }

    /// <summary>
    /// Switches off every wall and hurt cell, optionally kills all Energy entities, and forgets
    /// tracked energies. Every mode that ends with a cleanup calls it with the default false.
    /// </summary>
    private void ClearAllRemainRect(bool isAbsorbLife = false)
    {
        Debug.Log("全部清光!");

        // Switches off all 45 cells of both kinds, whether or not the current mode used them.
        foreach (PermanentObject rectPerm in wallRects)
        {
            rectPerm.ActionOff();
        }

        foreach (PermanentObject rectPerm in dangerousRects)
        {
            rectPerm.ActionOff();
        }

        // Energies survive only when isAbsorbLife is true and the boss is not in its break state.
        // Otherwise every Energy the level lists is killed, not just those in currentEnergies.
        if (!isAbsorbLife || boss.isBreakState)
        {
            foreach (Enity en in MyGame.m.toolLoadMusicLevel.GeEntList<Energy>())
            {
                en.Dead();
            }
        }

        // Emptying the list makes CustomUpdate switch off auto creation if it had enabled it.
        this.currentEnergies.Clear();
    }

    /// <summary>
    /// 當Index中心形成大小catch方塊
    /// </summary>
    /// <param name="startIndex"></param>
    /// <param name="range"></param>
    void Formation_MouthCenter(int startIndex, int range = 1,bool flowerBoom =false)
    {
        // Spawns one-shot kill rects in a block or diamond ring of size range around startIndex.
        // It scans the square of side 2*range+1 centred on the start cell.
        Vector2 start = new Vector2(Mathf.FloorToInt(startIndex / 5), (startIndex % 5));//原點
        // Subtracting 6*range moves range columns back (5 each) and range rows down (1 each), to
        // the square's lower-left corner. For 22 with range 1 this gives 16.
        int finalStart = startIndex + (-1 * 6) * range;
        // Side length of the scanned square. Range 1 scans 3 by 3 and range 2 scans 5 by 5; len
        // reuses it as a distance limit.
        int period = 1 + 2 * (range);//長度
        float len = period;
        for(int j = 0;j<period;j++)
        {
            for (int i = 0; i<period; i++)
            {
                // j advances columns (+5) and i advances rows (+1). Near the top or bottom edge, i
                // can run past row 4 into the next column, and the distance tests below decide
                // whether such wrapped cells are kept.
                int index = finalStart + j*5 + i;

                Vector2 compare = new Vector2(Mathf.FloorToInt(index / 5), (index % 5));
                float distance = Vector2.Distance(start, compare);

                if(flowerBoom)
                {
                    Vector2 miner = compare - start;
                    // The flower mode keeps only cells at Manhattan distance exactly range, an
                    // outline diamond. For 22, range 1 gives 17, 21, 23 and 27; range 2 gives 8
                    // cells: 12, 16, 18, 20, 24, 26, 28 and 32. Range 0 yields only the centre.
                    if ((Mathf.Abs(miner.x) + Mathf.Abs(miner.y)) == range) //距離為最遠距離
                    {
                        if (distance < len && index < posArrary.Length && index > 0)
                        {
                            MyGame.m.toolLoadMusicLevel.CreateEnity("mSafetyPixelKillRectOnce", posArrary[index], null);
                        }
                    }
                }
                else
                {
                    // The block mode keeps every valid cell closer than len. From 4 with range 1,
                    // wrapped index 5 is about 4.12 away, not under 3, so it is skipped.
                    if(distance <len && CheckIndexRange(index))
                    {
                        MyGame.m.toolLoadMusicLevel.CreateEnity("mSafetyPixelKillRectOnce", posArrary[index], null);
                    }
                }
            }
        }
    }

    /// <summary>
    /// True for 0 to 44, the valid posArrary indices.
    /// </summary>
    bool CheckIndexRange(int index)
    {
        if(index < posArrary.Length && index >=0)
        {
            return true;
        }
        return false;
    }

    /// <summary>
    /// 隨順序(非隨機)生成十字線(災難級)
    /// </summary>
    /// <param name="startIndex"></param>
    IEnumerator Formation_DoubleCross(int startIndex)
    {
        int randomDirection = Random.Range(0, 1);

        // Grows a cross outward from startIndex, one step every 0.05 s over nine steps. Step i = 0
        // places both arms on startIndex itself.
        for(int i= 0; i<9;i++)
        {
            yield return new WaitForSeconds(0.05f);
            //直的
            int nextIndex = startIndex + i * 5;
            if (CheckIndexRange(nextIndex))
            {
                MyGame.m.toolLoadMusicLevel.CreateEnity("mSafetyPixelKillRectOnce", posArrary[nextIndex], null);
            }

            nextIndex = startIndex - i * 5;
            if (CheckIndexRange(nextIndex))
            {
                MyGame.m.toolLoadMusicLevel.CreateEnity("mSafetyPixelKillRectOnce", posArrary[nextIndex], null);
            }

            int row;
            // ±1 moves within a column, which has only five rows, so this arm stops after i = 4.
            if (i<5)
            {
                // startIndex / 5 is the start cell's column. The check keeps the ±i step from
                // spilling into an adjacent column; from 22, +3 gives 25, which is column 5, so it
                // is skipped.
                int row_start_number = startIndex / 5;
                //橫的
                nextIndex = startIndex + i;
                row = nextIndex / 5;
                if (row_start_number == row && CheckIndexRange(nextIndex))
                {
                    MyGame.m.toolLoadMusicLevel.CreateEnity("mSafetyPixelKillRectOnce", posArrary[nextIndex], null);
                }

                nextIndex = startIndex - i;
                row = nextIndex / 5;

                if (row_start_number == row && CheckIndexRange(nextIndex))
                {
                    MyGame.m.toolLoadMusicLevel.CreateEnity("mSafetyPixelKillRectOnce", posArrary[nextIndex], null);
                }
            }
        }
    }

    #region Boss攻擊模式
    /// <summary>
    /// Cut-scene phase. It holds new actions, pins the player at (0, -6.5), moves the boss to (0,
    /// 4), flashes the speech box for 2 s and plays inBattleContent04. Afterwards it resumes auto
    /// energy at the two allowArray06 spots.
    /// </summary>
    protected override IEnumerator IAttackMode_00()
    {
        boss.isLockNewAction = true;
        MyGame.m.uiBattleMessage.ClearTextInBattleTipBottom();
        boss.AutoCreateEnergySetting(false, 1, -1, 0.1f, 0.1f, 0.9f, 0.9f);
        yield return new WaitForSeconds(2f);
        MyGame.m.stand.StopAndWatchDrama(true);
        MyGame.m.stand.Teleplot(new Vector2(0f, -6.5f));
        ShakeManager.SomeBigObjectTrigger();
        MyControll.m.Vibrate(0.7f, 4.0f);
        boss.MoveTo(new Vector2(0f, 4f), 4f);
        ShakeManager.m.WaveScreen(4, 2f);
        // currentEnityVirseCantSpeak is assigned only in mode 35, so this mode needs mode 35 to
        // have run first.
        currentEnityVirseCantSpeak.gameObject.SetActive(true);
        yield return new WaitForSeconds(2f);
        currentEnityVirseCantSpeak.gameObject.SetActive(false);
        string[] lines = boss.contentDic["inBattleContent04"].ToArray();
        MyGame.m.uiBattleMessage.ActivateLineTrack(lines);
        // Polls every 0.125 s until the line track finishes. The same wait-for-dialogue loop is
        // used across the modes.
        while (MyGame.m.uiBattleMessage.CheckLineTrackIsRuning())
        {
            yield return new WaitForSeconds(0.125f);
        }
        yield return new WaitForSeconds(3f);
        MyGame.m.stand.StopAndWatchDrama(false);
        yield return new WaitForSeconds(1f);
        boss.AutoCreateEnergySetting(true, 1, -1, 0.1f, 0.1f, 0.9f, 0.9f, allowArray06);
        boss.isLockNewAction = false;
        yield return null;
    }
    protected override IEnumerator IAttackMode_01()
    {
        // Starts from the grid cell nearest the boss and launches three tracking walks 2.5 s
        // apart. Each walks 7 steps at 0.125 s, then bursts rings 0..i, so the bursts grow from 1
        // to 3 rings.
        int startIndex = CompareArrayBestNearPos(posArrary, boss.transform.position);
        Debug.Log("StartIndex:" + startIndex);
        for (int i = 0; i < 3; i++)
        {
            StartCoroutine(TrackingTargetRects(startIndex, 0.125f, 7, 1 + i, -1));
            yield return new WaitForSeconds(2.5f);
        }

        boss.isLockNewAction = false;
        yield return null;
    }
    protected override IEnumerator IAttackMode_02()
    {
        List<int[]> restricts = new List<int[]>();
        // Cells left open: the rows and columns listed here. Walls fill the other 18 cells, which
        // AllCreateRectExceptIgnore reveals in waves of 6.
        restricts.Add(new int[] { 0, 1, 2, 3, 4, 20, 21, 22, 23, 24, 40, 41, 42, 43, 44, 5, 10, 15, 25, 30, 35, 9, 14, 19, 29, 34, 39 });

        int random = Random.Range(0, restricts.Count);
        // With one layout, DontRepeat always yields 0. It still updates currentRandomNumber, which
        // the next mode's roll is compared against.
        random = DontRepeat(random, restricts.Count);

        int[] ignores = restricts[random];

        StartCoroutine(AllCreateRectExceptIgnore(ignores, mCodeRectWall));
        // Fake call with inverse: allowArray becomes the energy spots inside the open cells, here
        // 0, 4, 20, 24, 40 and 44, without spawning anything.
        EnergyBorn(ignores, true, "mEnergy", true,"12");
        boss.AutoCreateEnergySetting(true, 1, -1, 0.1f, 0.1f, 0.9f, 0.9f, allowArray);
        // Holds the layout for 60000 s. The refresh and cleanup below run only if this coroutine
        // is still running when that wait ends.
        yield return new WaitForSeconds(60000);
        Debug.Log("關卡Refresh");
        boss.AutoCreateEnergySetting(false, 1, -1, 0.1f, 0.1f, 0.9f, 0.9f, allowArray);
        ClearAllRemainRect();
        boss.isLockNewAction = false;
        yield return null;
    }
    protected override IEnumerator IAttackMode_03()
    {
        List<int[]> restricts = new List<int[]>();
        // Cell indices 2, 7 … 42 are row 2 in every column, the horizontal line at y = 0. Because
        // inverse is set, walls appear only on this line.
        restricts.Add(new int[] { 2, 7, 12, 17, 22, 27, 32, 37, 42 });

        int random = Random.Range(0, restricts.Count);
        random = DontRepeat(random, restricts.Count);

        int[] ignores = restricts[random];
        StartCoroutine(AllCreateRectExceptIgnore(ignores, mCodeRectWall,true));
        yield return new WaitForSeconds(0.75f);
        // Real spawn of two immortal energies at cells 20 and 24, which CustomUpdate then tracks.
        int[] energyIgnores = new int[] { 24,20 };
        EnergyBorn(energyIgnores, true);

        yield return new WaitForSeconds(60000);
        ClearAllRemainRect();
        boss.isLockNewAction = false;
        yield return null;
    }
    protected override IEnumerator IAttackMode_04()
    {
        // Walls only on these ten cells, because of inverse. The boss then glides to cell 37,
        // which is at (12, 0).
        int[] ignores = new int[] { 4, 9, 0, 5, 17,27, 35, 39,40,44 };
        StartCoroutine(AllCreateRectExceptIgnore(ignores, mCodeRectWall,true));
        boss.MoveTo(posArrary[37],12.5f);
        yield return new WaitForSeconds(3f);
        // Without inverse these cells are excluded, leaving energy spots 6, 8, 20, 24, 36 and 38
        // for the auto spawner.
        EnergyBorn(ignores, false, "mEnergyImmortal", true, null);
        boss.AutoCreateEnergySetting(true, 1, -1, 0.1f, 0.1f, 0.9f, 0.9f, allowArray);
        boss.isLockNewAction = false;
        yield return null;
    }
    protected override IEnumerator IAttackMode_05()
    {
        List<int[]> restricts = new List<int[]>();
        // Two 22-cell corridor paths. Walls cover everything else, and a single kill rect then
        // travels each path.
        restricts.Add(new int[] {4,3,2,7,12,11,10,20,25,30,35,40,41,42,37,32,33,34,24,19,14,9 });
        restricts.Add(new int[] {0,1,2,7,12,13,14,19,24,29,34,44,43,42,37,32,31,30,25,20,15,10 });

        int random = Random.Range(0, restricts.Count);
        random = DontRepeat(random, restricts.Count);

        int[] ignores = restricts[random];

        StartCoroutine(AllCreateRectExceptIgnore(ignores, mCodeRectWall));

        // Energy spots are the defaults on the chosen path; for the first path these are 4, 20, 24
        // and 40.
        EnergyBorn(ignores, true, "mEnergyImmortal", true,null);
        boss.AutoCreateEnergySetting(true, 1, -1, 0.1f, 0.1f, 0.9f, 0.9f, allowArray);
        yield return new WaitForSeconds(2.5f);
        // One lap with no partner rect and a random start. It waits 0.35 s per cell, so 22 cells
        // take 7.7 s.
        StartCoroutine(RemainCircleRect(ignores, false,1,false, 0.35f, true));
        // 22 × 0.385 = 8.47 s, a bit longer than the 7.7 s lap, so the walk finishes before
        // cleanup.
        float waitTime = ignores.Length * 0.385f * 1f;
        yield return new WaitForSeconds(waitTime);

        ClearAllRemainRect();
        boss.isLockNewAction = false;
        yield return null;
    }
    protected override IEnumerator IAttackMode_06()
    {
        List<int[]> restricts = new List<int[]>();
        // A 16-cell ring around cells 12, 17, 22, 27 and 32. Walls fill the rest, including that
        // inner block.
        restricts.Add(new int[] { 8,13,18,23,28,33,38,37,36,31,26,21,16,11,6,7 });

        int random = Random.Range(0, restricts.Count);
        random = DontRepeat(random, restricts.Count);

        int[] ignores = restricts[random];
        StartCoroutine(AllCreateRectExceptIgnore(ignores, mCodeRectWall));
        yield return new WaitForSeconds(0.5f);

        string[] strings = { "哼，入侵者。",
                             "不要太得意了，接下來才是真本事！",
                             ""};
        MyGame.m.uiBattleMessage.ActivateLineTrack(strings);
        while (MyGame.m.uiBattleMessage.CheckLineTrackIsRuning())
        {
            yield return new WaitForSeconds(0.125f);
        }

        // Spawns real energies at the ring's default spots, 6, 8, 36 and 38, so CustomUpdate takes
        // over auto creation when all are gone.
        EnergyBorn(ignores, true, "mEnergyImmortal",false,null);
        boss.AutoCreateEnergySetting(true, 1, -1, 0.1f, 0.1f, 0.9f, 0.9f, allowArray);

        float waitTime = 60000;
        yield return new WaitForSeconds(waitTime);

        ClearAllRemainRect();
        boss.isLockNewAction = false;
        yield return null;
    }


    protected override IEnumerator IAttackMode_07()
    {
        List<int[]> restricts = new List<int[]>();
        // Each layout is a path plus extra cells. restrictsA holds the extra cells by the same
        // index, so one roll picks a matching pair.
        restricts.Add(new int[] { 4, 3, 2, 7, 12, 11, 10, 20, 25, 30, 35, 40, 41, 42,37,32,33,34,24,19,14,9,8,13 ,29,15,31,36, 8, 13, 29, 15, 31, 36  });
        restricts.Add(new int[] { 0, 1, 2, 7, 12, 13, 14, 19, 24, 34, 39, 44, 43, 42, 37, 32, 31, 30, 25, 20, 10, 5 ,36, 40,41,35,4, 8, 3, 9, 29, 15 });
        //安全
        List<int[]> restrictsA = new List<int[]>();
        restrictsA.Add(new int[] { 8, 13, 29, 15, 31, 36 });
        restrictsA.Add(new int[] { 36, 40, 41, 35, 4, 8, 3, 9, 29, 15 });

        int random = Random.Range(0, restricts.Count);
        random = DontRepeat(random, restricts.Count);

        int[] ignores = restricts[random];
        // restricts and restrictsA both have two entries, so random indexes both lists safely.
        int[] ignoresB = restrictsA[random];
        StartCoroutine(AllCreateRectExceptIgnore(ignores, mCodeRectWall));
        // Walls go everywhere off the path, and hurt objects go only on the extra cells because
        // inverse is set.
        StartCoroutine(AllCreateRectExceptIgnore(ignoresB, mCodeRectHurt,true));
        //異集
        int[] subtract = ignores.Except(ignoresB).ToArray();
        // Except removes the extra cells and also drops the repeated entries, so the first layout
        // leaves a 22-cell path. Energy spots are its defaults: 4, 20, 24 and 40.
        EnergyBorn(subtract, true, "mEnergyImmortal", true, null);
        boss.AutoCreateEnergySetting(true, 1, -1, 0.1f, 0.1f, 0.9f, 0.9f,allowArray);
        yield return new WaitForSeconds(2.5f);
        StartCoroutine(RemainCircleRect(subtract, false, 1, false, 0.35f,true));

        float waitTime = subtract.Length * 0.385f * 1f;
        yield return new WaitForSeconds(waitTime);

        ClearAllRemainRect();
        boss.isLockNewAction = false;
        yield return null;
    }
    protected override IEnumerator IAttackMode_08()
    {
        // Walls on these seven cells only. The boss glides to cell 21, which is at (0, -4).
        int[] ignores = new int[] { 8, 6, 19, 22, 25, 36, 38 };
        StartCoroutine(AllCreateRectExceptIgnore(ignores, mCodeRectWall, true));
        boss.MoveTo(posArrary[21],12.5f);
        yield return new WaitForSeconds(3f);
        // Energy spots are the defaults not listed here: 0, 4, 20, 24, 40 and 44.
        EnergyBorn(ignores, false, "mEnergyImmortal", true, null);
        boss.AutoCreateEnergySetting(true, 1, -1, 0.1f, 0.1f, 0.9f, 0.9f, allowArray);
        boss.isLockNewAction = false;
        yield return null;
    }
    protected override IEnumerator IAttackMode_09()
    {
        List<int[]> restricts = new List<int[]>();
        // Here hurt objects fill everything off the path, and walls go only on the matching extra
        // cells.
        restricts.Add(new int[] { 5,0,1,2,4,9,14,19,24,29,23,22,21,20,15,25,30,35,40,42,43,44,39,34,41, 10, 3 });
        restricts.Add(new int[] { 4, 3, 2, 7, 12, 11, 10, 20, 25, 30, 35, 40, 41, 42, 37, 32, 33, 34, 24, 19, 14,9, 8,13,29,15, 31,36, 8, 13, 29, 15, 31, 36 });
        //安全
        List<int[]> restrictsA = new List<int[]>();
        restrictsA.Add(new int[] { 34,41, 10, 3 });
        restrictsA.Add(new int[] { 8, 13, 29, 15, 31, 36 });

        int random = Random.Range(0, restricts.Count);
        random = DontRepeat(random, restricts.Count);

        int[] ignores = restricts[random];
        int[] ignoresB = restrictsA[random];
        StartCoroutine(AllCreateRectExceptIgnore(ignores, mCodeRectHurt));
        StartCoroutine(AllCreateRectExceptIgnore(ignoresB, mCodeRectWall, true));
        //異集
        int[] subtract = ignores.Except(ignoresB).ToArray();
        // Spawns real energies on the path's default spots, unlike the fake calls in most modes,
        // so CustomUpdate drives auto creation.
        EnergyBorn(subtract, true, "mEnergyImmortal", false, null);

        yield return new WaitForSeconds(2.5f);
        StartCoroutine(RemainCircleRect(subtract, false, 1,false, 0.35f,true));

        float waitTime = subtract.Length * 0.385f;
        yield return new WaitForSeconds(waitTime);

        ClearAllRemainRect();
        boss.isLockNewAction = false;
        yield return null;
    }
    protected override IEnumerator IAttackMode_10()
    {
        List<int[]> restricts = new List<int[]>();
        // Three wall layouts chosen at random without an immediate repeat. Each keeps a different
        // set of open cells.
        restricts.Add(new int[] { 2 , 3 , 4 , 7 , 9 , 10 , 11 , 12 , 14 , 15 , 20 , 25 , 30 , 35 , 40,19,24,29,34,33,32,41,42,37 });
        restricts.Add(new int[] { 2, 3, 7, 17, 22, 27, 32, 37, 43, 41, 4, 9, 23, 24, 25, 26, 27, 19 });
        restricts.Add(new int[] { 8, 6, 38, 36, 34, 35, 15, 25, 24, 14, 0 });

        int random = Random.Range(0, restricts.Count);
        random = DontRepeat(random, restricts.Count);

        int[] ignores = restricts[random];
        StartCoroutine(AllCreateRectExceptIgnore(ignores, mCodeRectWall));
        EnergyBorn(ignores, true, "mEnergy", true, "12");
        boss.AutoCreateEnergySetting(true, 1, -1, 0.1f, 0.1f, 0.9f, 0.9f, allowArray);

        yield return new WaitForSeconds(60000);
        // Turns auto creation off through the base class helper rather than
        // boss.AutoCreateEnergySetting.
        BossAutoCreateSetting(false, allowArray);
        ClearAllRemainRect();
        boss.isLockNewAction = false;
        yield break;
    }
    protected override IEnumerator IAttackMode_11()
    {
        List<int[]> restricts = new List<int[]>();
        // One layout: walls everywhere except these ten cells. Fake energies on their defaults, 4,
        // 8, 20 and 24, feed the auto spawner.
        restricts.Add(new int[] { 24,19,17,15,2,4,5,6,8,9 });

        int random = Random.Range(0, restricts.Count);
        random = DontRepeat(random, restricts.Count);

        int[] ignores = restricts[random];
        StartCoroutine(AllCreateRectExceptIgnore(ignores, mCodeRectWall));
        EnergyBorn(ignores, true, "mEnergy", true, "12");
        boss.AutoCreateEnergySetting(true, 1, -1, 0.1f, 0.1f, 0.9f, 0.9f, allowArray);


        yield return new WaitForSeconds(60000);
        BossAutoCreateSetting(false, allowArray);
        ClearAllRemainRect();
        boss.isLockNewAction = false;
        yield break;
    }
    protected override IEnumerator IAttackMode_12()
    {
        List<int[]> restricts = new List<int[]>();
        // Open cells are most of the middle row plus 9 and 12. Of the energy defaults, none lie in
        // this list, so allowArray ends up empty.
        restricts.Add(new int[] { 37,32,27,22,17,7,42,12,9 });

        int random = Random.Range(0, restricts.Count);
        random = DontRepeat(random, restricts.Count);

        int[] ignores = restricts[random];
        StartCoroutine(AllCreateRectExceptIgnore(ignores, mCodeRectWall));
        EnergyBorn(ignores, true, "mEnergy", true, "12");
        boss.AutoCreateEnergySetting(true, 1, -1, 0.1f, 0.1f, 0.9f, 0.9f, allowArray);

        yield return new WaitForSeconds(60000);
        BossAutoCreateSetting(false, allowArray);
        ClearAllRemainRect();
        boss.isLockNewAction = false;
        yield break;
    }
    protected override IEnumerator IAttackMode_13()
    {
        // Walls on ten cells. The boss glides to cell 7, which is at (-12, 0), and energies come
        // from the remaining defaults 6, 8, 36 and 38.
        int[] ignores = new int[] { 4, 0, 13, 11, 24, 20, 33, 31, 40, 44 };
        StartCoroutine(AllCreateRectExceptIgnore(ignores, mCodeRectWall, true));
        boss.MoveTo(posArrary[7],12.5f);
        yield return new WaitForSeconds(3f);
        EnergyBorn(ignores, false, "mEnergyImmortal", true, null);
        boss.AutoCreateEnergySetting(true, 1, -1, 0.1f, 0.1f, 0.9f, 0.9f, allowArray);
        boss.isLockNewAction = false;
        yield return null;
    }
    protected override IEnumerator IAttackMode_14()
    {
        int startIndex = 0;
        // Four hops, each one neighbour cell from the boss's current cell toward the player, with
        // the player position re-read every 0.25 s.
        for (int i=0;i<4;i++)
        {
            startIndex = CompareArrayBestNearPos(posArrary, boss.transform.position);
            int targetIndex = FollowTargetStepByStep(startIndex, MyGame.m.stand.transform.position);
            boss.MoveTo(posArrary[targetIndex], 15);
            yield return new WaitForSeconds(0.25f);
        }

        yield return new WaitForSeconds(1f);
        startIndex = CompareArrayBestNearPos(posArrary, boss.transform.position);
        // Rings 2 to 5 around the boss's cell, 0.2 s apart. The mode releases the lock 1.5 s
        // later, while the last ring is still pending.
        StartCoroutine(FlowerBoomRects(startIndex, 6,0.2f,2));
        yield return new WaitForSeconds(1.5f);
        boss.isLockNewAction = false;
        yield return null;
    }
    protected override IEnumerator IAttackMode_15()
    {
        List<int[]> restricts = new List<int[]>();
        // Same flow as mode 05 with two other paths, of 23 and 21 cells.
        restricts.Add(new int[] { 5, 0, 1, 2, 4, 9, 14, 19, 24, 29, 23, 22, 21, 20, 15, 25, 30, 35, 40, 42, 43, 44,39});
        restricts.Add(new int[] { 24,19,18,8,3,2,1,6,11,16,15,25,26,31,36,41,43,38,33,28,29 });

        int random = Random.Range(0, restricts.Count);
        random = DontRepeat(random, restricts.Count);

        int[] ignores = restricts[random];
        StartCoroutine(AllCreateRectExceptIgnore(ignores, mCodeRectWall));
        EnergyBorn(ignores, true, "mEnergyImmortal", true, null);
        boss.AutoCreateEnergySetting(true, 1, -1, 0.1f, 0.1f, 0.9f, 0.9f, allowArray);
        yield return new WaitForSeconds(2.5f);
        StartCoroutine(RemainCircleRect(ignores, false, 1, false, 0.35f, true));
        float waitTime = ignores.Length * 0.385f * 1f;
        yield return new WaitForSeconds(waitTime);

        ClearAllRemainRect();
        boss.isLockNewAction = false;
        yield return null;
    }

    protected override IEnumerator IAttackMode_16()
    {
        // Starts the horizontal metronome with SleepSetting(true, 0, 1) before laying out the
        // walls.
        mMetronomeHorizon.SleepSetting(true,0f,1f); this.mMetronomeHorizon.ActionOn();

        List<int[]> restricts = new List<int[]>();
        restricts.Add(new int[] { 0, 5, 1, 6, 7, 12, 17, 22, 27, 28, 33, 38, 39, 43, 44 });
        restricts.Add(new int[] { 3, 8, 2, 7, 13, 18, 24, 23, 22, 21, 20, 25, 30, 35, 36, 41, 40 });

        int random = Random.Range(0, restricts.Count);
        random = DontRepeat(random, restricts.Count);

        int[] ignores = restricts[random];
        yield return new WaitForSeconds(0.5f);
        StartCoroutine(AllCreateRectExceptIgnore(ignores, mCodeRectWall));
        yield return new WaitForSeconds(0.5f);
        EnergyBorn(ignores, true, "mEnergy",true,null);
        boss.AutoCreateEnergySetting(true, 1, -1, 0.1f, 0.1f, 0.9f, 0.9f, allowArray);
        // Waits 6000 s, unlike the 60000 used elsewhere, before cleanup.
        yield return new WaitForSeconds(6000);
        ClearAllRemainRect();
        boss.isLockNewAction = false;
        yield return null;
    }
    protected override IEnumerator IAttackMode_17()
    {
        mMetronomeHorizon.SleepSetting(true, 0f, 1f); this.mMetronomeHorizon.ActionOn();
        List<int[]> restricts = new List<int[]>();
        // Open cells are the middle row plus 8 and 36. Fake energies at 20 and 24 feed the auto
        // spawner while the horizontal metronome runs.
        restricts.Add(new int[] { 2, 7, 12, 17, 22, 27, 32, 37, 42, 8, 36 });

        int random = Random.Range(0, restricts.Count);
        random = DontRepeat(random, restricts.Count);

        int[] ignores = restricts[random];

        
        StartCoroutine(AllCreateRectExceptIgnore(ignores, mCodeRectWall));
        EnergyBorn(ignores, true, "mEnergy", true, null);

        boss.AutoCreateEnergySetting(true, 1, -1, 0.1f, 0.1f, 0.9f, 0.9f, allowArray);
        yield return new WaitForSeconds(60000);
        boss.AutoCreateEnergySetting(false, 1, -1, 0.1f, 0.1f, 0.9f, 0.9f, allowArray);
        ClearAllRemainRect();
        boss.isLockNewAction = false;
        yield return null;
    }
    protected override IEnumerator IAttackMode_18()
    {
        List<int[]> restricts = new List<int[]>();
        // A single fixed layout with walls everywhere except these 24 cells, and auto energy at
        // the open defaults.
        restricts.Add(new int[] { 24, 29, 19, 20, 15, 25, 8, 6, 38, 36, 18, 13, 16, 11, 1, 2, 3, 41, 42, 43, 28, 33, 26, 31 });

        int random = Random.Range(0, restricts.Count);
        random = DontRepeat(random, restricts.Count);

        int[] ignores = restricts[random];
        StartCoroutine(AllCreateRectExceptIgnore(ignores, mCodeRectWall));
        EnergyBorn(ignores, true, "mEnergy", true, "12");

        boss.AutoCreateEnergySetting(true, 1, -1, 0.1f, 0.1f, 0.9f, 0.9f, allowArray);
        yield return new WaitForSeconds(60000);
        boss.AutoCreateEnergySetting(false, 1, -1, 0.1f, 0.1f, 0.9f, 0.9f, allowArray);
        ClearAllRemainRect();
        boss.isLockNewAction = false;

        yield return null;
    }
    protected override IEnumerator IAttackMode_19()
    {
        List<int[]> restricts = new List<int[]>();
        // Same open layout as the first choice in mode 10, but with no random alternative.
        restricts.Add(new int[] { 2, 3, 4, 7, 9, 10, 11, 12, 14, 15, 20, 25, 30, 35, 40, 19, 24, 29, 34, 33, 32, 41, 42, 37 });

        int random = Random.Range(0, restricts.Count);
        random = DontRepeat(random, restricts.Count);

        int[] ignores = restricts[random];
        StartCoroutine(AllCreateRectExceptIgnore(ignores, mCodeRectWall));
        EnergyBorn(ignores, true, "mEnergy", true, "12");

        boss.AutoCreateEnergySetting(true, 1, -1, 0.1f, 0.1f, 0.9f, 0.9f, allowArray);
        yield return new WaitForSeconds(60000);
        boss.AutoCreateEnergySetting(false, 1, -1, 0.1f, 0.1f, 0.9f, 0.9f, allowArray);
        ClearAllRemainRect();
        boss.isLockNewAction = false;
        yield return null;
    }
    protected override IEnumerator IAttackMode_20()
    {
        List<int[]> restricts = new List<int[]>();
        // Open cells trace a corridor from 0 to 31. Walls cover the rest, and auto energy comes
        // from the defaults on it, 0, 20, 24 and 44.
        restricts.Add(new int[] { 0, 1, 2, 5, 10, 15, 20, 25, 30,7,12,13,14,19,24,29,34,39,44,43,42,37,32,31 });

        int random = Random.Range(0, restricts.Count);
        random = DontRepeat(random, restricts.Count);

        int[] ignores = restricts[random];
        StartCoroutine(AllCreateRectExceptIgnore(ignores, mCodeRectWall));
        EnergyBorn(ignores, true, "mEnergy", true, "12");
        boss.AutoCreateEnergySetting(true, 1, -1, 0.1f, 0.1f, 0.9f, 0.9f, allowArray);
        yield return new WaitForSeconds(60000);
        boss.AutoCreateEnergySetting(false, 1, -1, 0.1f, 0.1f, 0.9f, 0.9f, allowArray);
        ClearAllRemainRect();
        boss.isLockNewAction = false;
        yield return null;
    }

    protected override IEnumerator IAttackMode_21()
    {
        List<int[]> restricts = new List<int[]>();
        // Walls appear outside the ring, then dialogue plays. After it, the same cells switch from
        // wall to hurt.
        restricts.Add(new int[] { 8, 13, 18, 23, 28, 33, 38, 37, 36, 31, 26, 21, 16, 11, 6, 7 });

        int random = Random.Range(0, restricts.Count);
        random = DontRepeat(random, restricts.Count);

        int[] ignores = restricts[random];

        StartCoroutine(AllCreateRectExceptIgnore(ignores, mCodeRectWall));

        yield return new WaitForSeconds(2f);

        string[] linesA = { "什麼？居然突破了我的安全系統？", "不．．．", "我不能丟前輩們的臉！", "" };
        MyGame.m.uiBattleMessage.ActivateLineTrack(linesA);
        while (MyGame.m.uiBattleMessage.CheckLineTrackIsRuning())
        {
            yield return new WaitForSeconds(0.125f);
        }

        ShakeManager.SomeBigObjectTrigger();
        yield return new WaitForSeconds(1f);
        // The mCodeRectHurtSp tag swaps each wall shown at 1173 for a hurt object on the same
        // cell, in three shuffled waves.
        StartCoroutine(AllCreateRectExceptIgnore(ignores,"mCodeRectHurtSp"));

        yield return new WaitForSeconds(2f);

        string[] linesB = { "接招吧!", "" };
        MyGame.m.uiBattleMessage.ActivateLineTrack(linesB);
        while (MyGame.m.uiBattleMessage.CheckLineTrackIsRuning())
        {
            yield return MyHash.waitMiniSce;
        }

        boss.isLockNewAction = false;
        yield return null;
    }

    protected override IEnumerator IAttackMode_22()
    {
        List<int[]> restricts = new List<int[]>();
        // Sets auto energy at the ring's spots and runs one lap of kill rects from entry 0 at 0.55
        // s per cell.
        restricts.Add(new int[] { 8, 13, 18, 23, 28, 33, 38, 37, 36, 31, 26, 21, 16, 11, 6, 7 });

        int random = Random.Range(0, restricts.Count);
        random = DontRepeat(random, restricts.Count);

        int[] ignores = restricts[random];
        
        EnergyBorn(ignores, true, "mEnergy", true, null);
        boss.AutoCreateEnergySetting(true, 1, -1, 0.1f, 0.1f, 0.9f, 0.9f, allowArray);

        // The lap takes 16 × 0.55 = 8.8 s, while the mode waits 2 + 16 × 0.4 = 8.4 s, so the walk
        // outlasts the lock by about 0.4 s.
        StartCoroutine(RemainCircleRect(ignores, false, 1, false, 0.55f,false));
        float waitTime = 2f+ignores.Length*0.4f;
        yield return new WaitForSeconds(waitTime);

        boss.isLockNewAction = false;
        yield return null;
    }

    protected override IEnumerator IAttackMode_23()
    {
        List<int[]> restricts = new List<int[]>();
        // Faster ring lap: 16 × 0.35 = 5.6 s, with the wait set to 16 × 0.4 − 0.5 = 5.9 s.
        restricts.Add(new int[] { 8, 13, 18, 23, 28, 33, 38, 37, 36, 31, 26, 21, 16, 11, 6, 7 });

        int random = Random.Range(0, restricts.Count);
        random = DontRepeat(random, restricts.Count);

        int[] ignores = restricts[random];
        
        EnergyBorn(ignores, true, "mEnergy", true, null);
        boss.AutoCreateEnergySetting(true, 1, -1, 0.1f, 0.1f, 0.9f, 0.9f, allowArray);

        float waitTime = ignores.Length * 0.4f -0.5f;
        StartCoroutine(RemainCircleRect(ignores, false, 1, false,0.35f, false));
        yield return new WaitForSeconds(waitTime);


        boss.isLockNewAction = false;
        yield return null;
    }

    protected override IEnumerator IAttackMode_24()
    {
        List<int[]> restricts = new List<int[]>();
        restricts.Add(new int[] { 8, 13, 18, 23, 28, 33, 38, 37, 36, 31, 26, 21, 16, 11, 6, 7 });

        int random = Random.Range(0, restricts.Count);
        random = DontRepeat(random, restricts.Count);

        int[] ignores = restricts[random];

        EnergyBorn(ignores, true, "mEnergy", true, null);
        boss.AutoCreateEnergySetting(true, 1, -1, 0.1f, 0.1f, 0.9f, 0.9f, allowArray);

        float waitTime = ignores.Length * 0.4f - 0.3f;
        // isDouble adds a second rect eight entries ahead, so two rects circle opposite each
        // other. The lap takes 16 × 0.4 = 6.4 s against a 6.1 s wait.
        StartCoroutine(RemainCircleRect(ignores, true, 1, false, 0.4f, false));
        yield return new WaitForSeconds(waitTime);


        boss.isLockNewAction = false;
        yield return null;
    }



    protected override IEnumerator IAttackMode_25()
    {
        // Listed cells get walls, because inverse is set. Energy spots are the defaults not
        // listed, which leaves only 0 and 40.
        int[] ignores = new int[] { 5, 6,7,8,9, 10,4,20,21,22,23,24,19,29, 15,25,35,36,37,38,39,30,44};
        string[] lines = {
            "未命名的小程式",
        "看來是我太小看你了",
        "但也到此為止了",
        "賭上安全衛士的榮耀．．．",
        ""
        };
        MyGame.m.uiBattleMessage.ActivateLineTrack(lines);
        while (MyGame.m.uiBattleMessage.CheckLineTrackIsRuning())
        {
            yield return new WaitForSeconds(0.125f);
        }
        // Started after the first dialogue so the walls appear only once the lines finish.
        StartCoroutine(AllCreateRectExceptIgnore(ignores, mCodeRectWall,true));
        yield return new WaitForSeconds(2f);

        lines = new string[]{
        "嘗嘗我獨創的安全系統!",
        ""
        };
        MyGame.m.uiBattleMessage.ActivateLineTrack(lines);
        while (MyGame.m.uiBattleMessage.CheckLineTrackIsRuning())
        {
            yield return MyHash.waitMiniSce;
        }

        mMetronomeHorizon.SleepSetting(true, 0f, 1f); this.mMetronomeHorizon.ActionOn();
        // Fake call without inverse, so allowArray becomes the positions of cells 0 and 40.
        EnergyBorn(ignores, false, "mEnergy", true, null);

        boss.AutoCreateEnergySetting(true, 1, -1, 0.1f, 0.1f, 0.9f, 0.9f, allowArray);

        // Repeats 60000 s waits while isLockNewAction stays false. The coroutine ends only once
        // the flag reads true after a wait, and this mode never releases the lock itself.
        do
        {
            yield return new WaitForSeconds(60000);
        } while (!boss.isLockNewAction);

        yield return null;
    }

    protected override IEnumerator IAttackMode_26()
    {
        // damageRects swap to hurt objects. The union with the wall list, which includes every
        // listed cell, removes all energy defaults except 0 and 40.
        int[] damageRects = new int[] { 20, 21, 22, 23, 24, 19, 29, 15, 25 };
        // A local int array that hides the wallRects field within this method. It is only an index
        // list for the union, not the wall objects.
        int[] wallRects = new int[] { 4, 5, 6, 7, 8, 9, 20, 21, 22, 23, 24, 19, 29, 15, 25, 35, 36, 37, 38, 39, 30, 44 };

        ShakeManager.SomeBigObjectTriggerShort();
        // With inverse, only the damageRects cells swap wall for hurt. Cells that had no wall just
        // gain a hurt object.
        StartCoroutine(AllCreateRectExceptIgnore(damageRects, "mCodeRectHurtSp", true));
        yield return new WaitForSeconds(2.5f);
        int[] ignores = wallRects.Union(damageRects).ToArray();

        EnergyBorn(ignores, false, "mEnergy", true, null);
        boss.AutoCreateEnergySetting(true, 1, -1, 0.1f, 0.1f, 0.9f, 0.9f, allowArray);
        do
        {
            yield return new WaitForSeconds(60000);
        } while (!boss.isLockNewAction);

        yield return null;
    }

    protected override IEnumerator IAttackMode_27()
    {
        // Same flow as mode 26 with the hurt cells in columns 1 and 7 and on 4, 14, 30, 34 and 44.
        // Energy spots again reduce to 0 and 40.
        int[] damageRects = new int[] { 5, 6, 7, 8, 9, 10, 4, 14, 35, 36, 37, 38, 39, 30, 34, 44 };
        int[] wallRects = new int[] { 4, 5, 6, 7, 8, 9, 20, 21, 22, 23, 24, 19, 29, 15, 25, 35, 36, 37, 38, 39, 30, 44 };

        ShakeManager.SomeBigObjectTriggerShort();
        StartCoroutine(AllCreateRectExceptIgnore(damageRects, "mCodeRectHurtSp", true));
        yield return new WaitForSeconds(2.5f);
        int[] ignores = wallRects.Union(damageRects).ToArray();

        EnergyBorn(ignores, false, "mEnergy", true, null);
        boss.AutoCreateEnergySetting(true, 1, -1, 0.1f, 0.1f, 0.9f, 0.9f, allowArray);
        do
        {
            yield return new WaitForSeconds(60000);
        } while (!boss.isLockNewAction);

        yield return null;
    }

    /// <summary>
    /// Reacts to anything entering the boss's trigger that has an Enity on itself or a parent. Only
    /// Energy entities are handled.
    /// </summary>
    void OnTriggerEnter2D(Collider2D collision)
    {
        Enity enitynow = collision.GetComponentInParent<Enity>();
        if(enitynow == null)
        {
            return;
        }
        switch (enitynow)
        {
            #region Energy
            case Energy conenity:
                switch (conenity.dataType)
                {
                    // Immortal energies touching the boss heal it by 2.5 and are destroyed. Temp
                    // and Boss energies pass through unchanged.
                    case EnergyDataType.Immortal://吸取生命值
                        this.boss.RecoverHp(2.5f);
                        conenity.Dead();
                        break;
                    case EnergyDataType.Temp:
                        break;
                    case EnergyDataType.Boss:
                        break;
                }
                break;
                #endregion
        }


    }

    protected override IEnumerator IAttackMode_28()
    {
        int startIndex = 0;
        // Two hops toward the player, each re-reading both positions after a 0.25 s wait.
        for (int i = 0; i < 2; i++)
        {
            yield return new WaitForSeconds(0.25f);
            startIndex = CompareArrayBestNearPos(posArrary, boss.transform.position);
            int targetIndex = FollowTargetStepByStep(startIndex, MyGame.m.stand.transform.position);
            boss.MoveTo(posArrary[targetIndex], 15);
        }

        boss.isLockNewAction = false;
        yield return null;
    }
    protected override IEnumerator IAttackMode_29()
    {
        int startIndex = 0;
        // Four hops, then a full-row and full-column cross centred on whatever cell the boss ended
        // nearest.
        for (int i = 0; i < 4; i++)
        {
            yield return new WaitForSeconds(0.25f);
            startIndex = CompareArrayBestNearPos(posArrary, boss.transform.position);
            int targetIndex = FollowTargetStepByStep(startIndex, MyGame.m.stand.transform.position);
            boss.MoveTo(posArrary[targetIndex], 15);
        }

        yield return new WaitForSeconds(0.75f);
        startIndex = CompareArrayBestNearPos(posArrary, boss.transform.position);
        StartCoroutine(Formation_DoubleCross(startIndex));
        yield return new WaitForSeconds(0.75f);

        boss.isLockNewAction = false;
        yield return null;
    }
    protected override IEnumerator IAttackMode_30()
    {
        int startIndex = 0;
        for (int i = 0; i < 2; i++)
        {

            startIndex = CompareArrayBestNearPos(posArrary, boss.transform.position);
            int targetIndex = FollowTargetStepByStep(startIndex, MyGame.m.stand.transform.position);
            boss.MoveTo(posArrary[targetIndex], 15);
            yield return new WaitForSeconds(0.25f);
        }

        yield return new WaitForSeconds(0.75f);
        startIndex = CompareArrayBestNearPos(posArrary, boss.transform.position);
        // After two hops, a nine-step tracking walk of kill rects toward where the player stands.
        // boomLevel 0 means no rings follow.
        StartCoroutine(TrackingTargetRects(startIndex, 0.125f, 9, 0, -1));
        yield return new WaitForSeconds(0.75f);

        boss.isLockNewAction = false;
        yield return null;
    }
    protected override IEnumerator IAttackMode_31()
    {
        // Moves the boss to the centre cell 22 during dialogue, then to cell 21 while the walls of
        // mode 08's layout appear.
        boss.MoveTo(posArrary[22], 15f);
        string[] lines = {"在那邊像個蟲子一樣的跑來跑去",
                          "哼哼．．．",
                          "看來我這老朽也得動一動身子才行了",
                          ""
        };
        MyGame.m.uiBattleMessage.ActivateLineTrack(lines);
        while (MyGame.m.uiBattleMessage.CheckLineTrackIsRuning())
        {
            yield return new WaitForSeconds(0.125f);
        }

        int[] ignores = new int[] { 8,6,19,22,25,36,38 };
        StartCoroutine(AllCreateRectExceptIgnore(ignores, mCodeRectWall, true));
        boss.MoveTo(posArrary[21], 12.5f);
        yield return MyHash.waitMiniSce;
        EnergyBorn(ignores, false, "mEnergyImmortal", true, null);
        boss.AutoCreateEnergySetting(true, 1, -1, 0.1f, 0.1f, 0.9f, 0.9f, allowArray);
        yield return new WaitForSeconds(0.5f);
        // The boss may still be travelling after only a short wait, so the cross centres on its
        // cell at this moment rather than on cell 21.
        int startIndex = CompareArrayBestNearPos(posArrary, boss.transform.position);
        StartCoroutine(Formation_DoubleCross(startIndex));
        boss.isLockNewAction = false;
        yield return null;
    }
    protected override IEnumerator IAttackMode_32()//水母(防守)
    {
        // Scripted defensive phase. It turns off auto energy, plays three dialogue blocks, swaps
        // listed cells to hurt, starts both metronomes with SleepSetting(true, 2, 6) 0.5 s apart,
        // and finally enables energy at 6, 8, 36 and 38.
        boss.MoveTo(posArrary[22], 15f);
        boss.AutoCreateEnergySetting(false, 1, -1, 0.1f, 0.1f, 0.9f, 0.9f, allowArray);
        string[] lines = {"沒想到",
                          "一把年紀了",
                          "還能遇到這樣的對手",
                          ""
        };
        MyGame.m.uiBattleMessage.ActivateLineTrack(lines);
        while (MyGame.m.uiBattleMessage.CheckLineTrackIsRuning())
        {
            yield return new WaitForSeconds(0.125f);
        }



        int[] ignores = new int[] { 4, 0, 13, 11, 24, 20, 33, 31, 40, 44 };
        lines = new string[]{
                        "這下我也不能保留任何一絲實力了呢",
                        "接招吧",
                        ""
                };
        MyGame.m.uiBattleMessage.ActivateLineTrack(lines);
        while (MyGame.m.uiBattleMessage.CheckLineTrackIsRuning())
        {
            yield return MyHash.waitMiniSce;
        }
        ShakeManager.SomeBigObjectTriggerShort();
        yield return new WaitForSeconds(0.5f);

        // The listed cells get hurt objects; any walls on them from an earlier mode are switched
        // off.
        StartCoroutine(AllCreateRectExceptIgnore(ignores, "mCodeRectHurtSp", true));

        yield return new WaitForSeconds(2f);

        lines = new string[]{
                        "嗯？",
                        "怎麼了？",
                        "該不會是認為「只有這樣」而已吧？",
                        ""
                };
        MyGame.m.uiBattleMessage.ActivateLineTrack(lines);

        while (MyGame.m.uiBattleMessage.CheckLineTrackIsRuning())
        {
            yield return MyHash.waitMiniSce;
        }

        mMetronomeHorizon.SleepSetting(true, 2f, 6f); this.mMetronomeHorizon.ActionOn();

        yield return new WaitForSeconds(0.5f);




        mMetronomeVertical.SleepSetting(true, 2f, 6f); mMetronomeVertical.ActionOn();

        yield return new WaitForSeconds(1.5f);
        ShakeManager.OneShot();

        yield return new WaitForSeconds(0.5f);

        ShakeManager.OneShot();

        lines = new string[]{
                        "當然不只如此",
                        "吼啊哈哈哈哈",
                        ""
                };
        MyGame.m.uiBattleMessage.ActivateLineTrack(lines);
        while (MyGame.m.uiBattleMessage.CheckLineTrackIsRuning())
        {
            yield return MyHash.waitMiniSce;
        }



        EnergyBorn(ignores, false, "mEnergy", true, null);
        boss.AutoCreateEnergySetting(true, 1, -1, 0.1f, 0.1f, 0.9f, 0.9f, allowArray);

        boss.isLockNewAction = false;
        yield return null;
    }
    protected override IEnumerator IAttackMode_33()
    {
        // Two paired configurations. Index 0 forbids the corners, 20, 24 and middle-row cells;
        // index 1 forbids only middle-row cells.
        mMetronomeVertical.SleepSetting(false, 1f, 0f); mMetronomeVertical.ActionOn();

        List<int[]> restrictsFirset = new List<int[]>();
        List<int[]> restrictsSecond = new List<int[]>();
        restrictsFirset.Add(new int[] { 4, 44, 40, 0, 7, 12, 17, 27, 32, 37 });
        restrictsFirset.Add(new int[] { });
        restrictsSecond.Add(new int[] { });
        restrictsSecond.Add(new int[] { 2, 7, 22, 37, 42  });

        int random = Random.Range(0, restrictsFirset.Count);
        random = DontRepeat(random, restrictsFirset.Count);

        int[] restrictionA = restrictsFirset[random];
        int[] restrictionB = restrictsSecond[random];
        // One side of each pair is empty, so the union is just the non-empty list.
        int[] finalArray = restrictionA.Union(restrictionB).ToArray();
        Debug.Log("總共有 :" + finalArray.Length);
        // Choice 0 leaves energy spots 6, 8, 20, 24, 36 and 38. Choice 1 excludes none of the
        // defaults, so all ten spots are used.
        EnergyBorn(finalArray, false, "mEnergy", true, null);
        Debug.Log("allowArray總共有 :" + allowArray.Length);
        boss.AutoCreateEnergySetting(true, 1, -1, 0.1f, 0.1f, 0.9f, 0.9f,allowArray);
        yield return new WaitForSeconds(12f);

        boss.AutoCreateEnergySetting(false, 1, -1, 0.1f, 0.1f, 0.9f, 0.9f, allowArray);
        ClearAllRemainRect();
        boss.isLockNewAction = false;
        yield return null;
    }
    protected override IEnumerator IAttackMode_34()
    {
        List<int[]> restricts = new List<int[]>();
        restricts.Add(new int[] { 2, 7, 12, 17, 22, 27, 32, 37, 42,  });

        int random = Random.Range(0, restricts.Count);
        random = DontRepeat(random, restricts.Count);

        int[] ignores = restricts[random];

        // Places 12 small kill rects along y = 0, 3 units apart, from x = -16.5 to 16.5, each
        // activated with 2.
        for (int i = 0;i<3*4;i++)
        {
            (MyGame.m.toolLoadMusicLevel.CreateEnity("mSafetyPixelKillRectSmall", new Vector2(connerLT.x- 0.5f + i*3.0f, 0f), null) as PermanentObject).ActionOn(2f);
        }

        yield return new WaitForSeconds(0.75f);
        int[] energyIgnores = new int[] { 24,20 };
        // Real immortal energies at cells 20 and 24.
        EnergyBorn(energyIgnores, true);

        yield return new WaitForSeconds(60000);

        ClearAllRemainRect();
        boss.isLockNewAction = false;
        yield return null;
    }
    protected override IEnumerator IAttackMode_35() //同時可以獲得能量與攻擊
    {
        // Opening tutorial phase. It spawns the bot and the hidden speech box that modes 36 and 00
        // rely on, closes the arena with hurt columns, plays the start dialogue, then enables auto
        // energy at allowArray04.
        tutorialBossDamageBot = MyGame.m.toolLoadMusicLevel.CreateEnity(mBomberTutorialBossDamageBot, new Vector2(0f, -16f), null) as EnityInBattle;
        tutorialBossDamageBotMove = tutorialBossDamageBot.GetComponentInChildren<EnityBallConnerMove>();

        boss.isLockNewAction = true;
        boss.AutoCreateEnergySetting(false, 1, -1, 0.1f, 0.1f, 0.9f, 0.9f);
        MyGame.m.stand.StopAndWatchDrama(true);

        // Hidden immediately; mode 00 later toggles it visible for two seconds.
        currentEnityVirseCantSpeak = MyGame.m.toolLoadMusicLevel.CreateEnity(enityVirseCantSpeak, Vector2.zero, null);
        currentEnityVirseCantSpeak.gameObject.SetActive(false);

        int[] ingore = new int[] { 0, 1, 2,3,4,9,14,19,24,29,34,39,44,43,42,41,40};
        // Cells 0 to 4 and 40 to 44 are the leftmost and rightmost columns, x = -16 and x = 16.
        // With inverse, hurt objects appear only there.
        ingore = new int[] { 0, 1, 2, 3, 4,  40, 41, 42, 43, 44 };
        StartCoroutine(AllCreateRectExceptIgnore(ingore, mCodeRectHurt, true));
        yield return new WaitForSeconds(1f);
        // A second pass one column further in, x = -12 and x = 12, a second later.
        ingore = new int[] { 5, 6, 7, 8, 9,  39, 38, 37, 36, 35 };
        StartCoroutine(AllCreateRectExceptIgnore(ingore, mCodeRectHurt, true));
        yield return new WaitForSeconds(2f);

        ShakeManager.SomeBigObjectTrigger();
        MyControll.m.Vibrate(0.7f, 4.0f);
        boss.MoveTo(new Vector2(0f, 8f), 4f);

        string[] lines = boss.contentDic["inBattleStart"].ToArray();
        // In zones Zone97 and Zone97standard the opening lines come from inBattleStart97 instead
        // of inBattleStart.
        if(MyGame.m.mapZone!=null && (MyGame.m.mapZone.ZoneName == "Zone97" || MyGame.m.mapZone.ZoneName == "Zone97standard"))
        {
            lines = boss.contentDic["inBattleStart97"].ToArray();
        }
        MyGame.m.uiBattleMessage.ActivateLineTrack(lines);
        while (MyGame.m.uiBattleMessage.CheckLineTrackIsRuning())
        {
            yield return new WaitForSeconds(0.125f);
        }
        yield return new WaitForSeconds(1f);

        lines = boss.contentDic["inBattleContent01"].ToArray();
        MyGame.m.uiBattleMessage.ActivateLineTrack(lines);
        while (MyGame.m.uiBattleMessage.CheckLineTrackIsRuning())
        {
            yield return new WaitForSeconds(0.125f);
        }

        yield return new WaitForSeconds(2f);
        MyGame.m.stand.StopAndWatchDrama(false);
        // Uses the fixed allowArray04 positions, not allowArray, because no EnergyBorn call has
        // run in this mode.
        boss.AutoCreateEnergySetting(true, 1, -1, 0.1f, 0.1f, 0.9f, 0.9f, allowArray04);


        yield return new WaitForSeconds(2f);


        boss.isLockNewAction = false;

        yield return null;
    }

    protected override IEnumerator IAttackMode_36() //同時可以獲得能量與攻擊
    {
        // Tutorial step. It pins the player, plays inBattleContent02, moves the boss to (0, 2.5)
        // and the bot from mode 35 to (0, -11), then grants 2000 SP and sets the trySkillUse task.
        boss.isLockNewAction = true; 
        boss.AutoCreateEnergySetting(false, 1, -1, 0.1f, 0.1f, 0.9f, 0.9f);
        string[] lines = boss.contentDic["inBattleContent02"].ToArray();

        MyGame.m.stand.StopAndWatchDrama(true);
        MyGame.m.stand.Teleplot(new Vector2(0f, -6.5f));

        MyGame.m.uiBattleMessage.ActivateLineTrack(lines);
        while (MyGame.m.uiBattleMessage.CheckLineTrackIsRuning())
        {
            yield return new WaitForSeconds(0.125f);
        }

        yield return new WaitForSeconds(1.5f);
        ShakeManager.SomeBigObjectTrigger();
        MyControll.m.Vibrate(0.7f, 4.0f);
        boss.MoveTo(new Vector2(0f, 2.5f), 4f);
        // tutorialBossDamageBotMove is set only in mode 35, so this line needs that mode to have
        // run first.
        tutorialBossDamageBotMove.MoveTo(new Vector2(0, -11), 4f);
        MyGame.m.stand.StopAndWatchDrama(false);

        yield return new WaitForSeconds(4f);
        MyGame.m.stand.RecoverSp(2000);
        MyGame.m.tutorial.SetTask(Tutorial.BossTutorialPhase.trySkillUse);
        // Shows the second-to-last dialogue line as the bottom tip, so inBattleContent02 needs at
        // least two entries.
        MyGame.m.uiBattleMessage.SetTextInBattleTipBottom(lines[lines.Length-2], true);




        boss.isLockNewAction = false;

        yield return null;
    }



    protected override IEnumerator IAttackMode_37() //同時可以獲得能量與攻擊
    {
        // Tutorial step that plays inBattleContent03, moves the boss to (0, -2) and enables energy
        // at allowArray06. It then holds the lock for 60000 s before releasing it.
        boss.isLockNewAction = true;
        MyGame.m.uiBattleMessage.ClearTextInBattleTipBottom();
        boss.AutoCreateEnergySetting(false, 1, -1, 0.1f, 0.1f, 0.9f, 0.9f);
        yield return new WaitForSeconds(2f);
        MyGame.m.stand.StopAndWatchDrama(true);
        MyGame.m.stand.Teleplot(new Vector2(0f, -6.5f));

        string[] lines = boss.contentDic["inBattleContent03"].ToArray();
        MyGame.m.uiBattleMessage.ActivateLineTrack(lines);

        while (MyGame.m.uiBattleMessage.CheckLineTrackIsRuning())
        {
            yield return new WaitForSeconds(0.25f);
        }
        MyGame.m.stand.StopAndWatchDrama(false);
        ShakeManager.SomeBigObjectTrigger();
        MyControll.m.Vibrate(0.7f, 4.0f);

        boss.MoveTo(new Vector2(0f, -2f), 4f);

        yield return new WaitForSeconds(4f);
        boss.AutoCreateEnergySetting(true, 1, -1, 0.1f, 0.1f, 0.9f, 0.9f, allowArray06);




        // Same second-to-last-line rule as mode 36 applies to inBattleContent03.
        MyGame.m.uiBattleMessage.SetTextInBattleTipBottom(lines[lines.Length - 2], true);

        yield return new WaitForSeconds(60000);
        boss.isLockNewAction = false;

        yield return null;
    }

    protected override IEnumerator IAttackMode_38()
    {
        // Volleys alternate between fire points 0 and 3 and fire points 1 and 2, three pairs each.
        // A run of eight single shots 0.5 s apart follows in the order 0, 1, 3, 2, 1, 0, 2, 3. The
        // waits add up to 18 s.
        this.m.FireAdvanced(mBomber, "Advance", null, boss.firePos[0].position, 270f, 1);
        this.m.FireAdvanced(mBomber, "Advance", null, boss.firePos[3].position, 270f, 1);
        yield return new WaitForSeconds(1.5f);
        this.m.FireAdvanced(mBomber, "Advance", null, boss.firePos[0].position, 270f, 1);
        this.m.FireAdvanced(mBomber, "Advance", null, boss.firePos[3].position, 270f, 1);
        yield return new WaitForSeconds(2.5f);
        this.m.FireAdvanced(mBomber, "Advance", null, boss.firePos[1].position, 270f, 1);
        this.m.FireAdvanced(mBomber, "Advance", null, boss.firePos[2].position, 270f, 1);
        yield return new WaitForSeconds(1.5f);
        this.m.FireAdvanced(mBomber, "Advance", null, boss.firePos[1].position, 270f, 1);
        this.m.FireAdvanced(mBomber, "Advance", null, boss.firePos[2].position, 270f, 1);
        yield return new WaitForSeconds(2.5f);
        this.m.FireAdvanced(mBomber, "Advance", null, boss.firePos[0].position, 270f, 1);
        this.m.FireAdvanced(mBomber, "Advance", null, boss.firePos[3].position, 270f, 1);
        yield return new WaitForSeconds(1.5f);
        this.m.FireAdvanced(mBomber, "Advance", null, boss.firePos[1].position, 270f, 1);
        this.m.FireAdvanced(mBomber, "Advance", null, boss.firePos[2].position, 270f, 1);
        yield return new WaitForSeconds(2.5f);
        // Single-shot run; each shot passes 1 as its last argument, like the paired volleys above.
        this.m.FireAdvanced(mBomber, "Advance", null, boss.firePos[0].position, 270f, 1);
        yield return new WaitForSeconds(0.5f);
        this.m.FireAdvanced(mBomber, "Advance", null, boss.firePos[1].position, 270f, 1);
        yield return new WaitForSeconds(0.5f);
        this.m.FireAdvanced(mBomber, "Advance", null, boss.firePos[3].position, 270f, 1);
        yield return new WaitForSeconds(0.5f);
        this.m.FireAdvanced(mBomber, "Advance", null, boss.firePos[2].position, 270f, 1);
        yield return new WaitForSeconds(0.5f);
        this.m.FireAdvanced(mBomber, "Advance", null, boss.firePos[1].position, 270f, 1);
        yield return new WaitForSeconds(0.5f);
        this.m.FireAdvanced(mBomber, "Advance", null, boss.firePos[0].position, 270f, 1);
        yield return new WaitForSeconds(0.5f);
        this.m.FireAdvanced(mBomber, "Advance", null, boss.firePos[2].position, 270f, 1);
        yield return new WaitForSeconds(0.5f);
        this.m.FireAdvanced(mBomber, "Advance", null, boss.firePos[3].position, 270f, 1);
        yield return new WaitForSeconds(2.5f);
        this.boss.isLockNewAction = false;
        yield return null;
    }

    protected override IEnumerator IAttackMode_39()
    {
        // Four shots alternating points 1 and 2 with extra arguments 2 and 25, then the same
        // eight-shot run as mode 38. The waits add up to 12 s.
        this.m.FireAdvanced(mBomber, "Advance", null, boss.firePos[1].position, 270f, 2, 25f);
        yield return new WaitForSeconds(1f);
        this.m.FireAdvanced(mBomber, "Advance", null, boss.firePos[2].position, 270f, 2, 25f);
        yield return new WaitForSeconds(1f);
        this.m.FireAdvanced(mBomber, "Advance", null, boss.firePos[1].position, 270f, 2, 25f);
        yield return new WaitForSeconds(1f);
        this.m.FireAdvanced(mBomber, "Advance", null, boss.firePos[2].position, 270f, 2, 25f);
        yield return new WaitForSeconds(2.5f);
        this.m.FireAdvanced(mBomber, "Advance", null, boss.firePos[0].position, 270f, 1);
        yield return new WaitForSeconds(0.5f);
        this.m.FireAdvanced(mBomber, "Advance", null, boss.firePos[1].position, 270f, 1);
        yield return new WaitForSeconds(0.5f);
        this.m.FireAdvanced(mBomber, "Advance", null, boss.firePos[3].position, 270f, 1);
        yield return new WaitForSeconds(0.5f);
        this.m.FireAdvanced(mBomber, "Advance", null, boss.firePos[2].position, 270f, 1);
        yield return new WaitForSeconds(0.5f);
        this.m.FireAdvanced(mBomber, "Advance", null, boss.firePos[1].position, 270f, 1);
        yield return new WaitForSeconds(0.5f);
        this.m.FireAdvanced(mBomber, "Advance", null, boss.firePos[0].position, 270f, 1);
        yield return new WaitForSeconds(0.5f);
        this.m.FireAdvanced(mBomber, "Advance", null, boss.firePos[2].position, 270f, 1);
        yield return new WaitForSeconds(0.5f);
        this.m.FireAdvanced(mBomber, "Advance", null, boss.firePos[3].position, 270f, 1);
        yield return new WaitForSeconds(3f);
        this.boss.isLockNewAction = false;
        yield return null;
    }
    protected override IEnumerator IAttackMode_40()
    {
        // Two paired volleys with arguments 3 and 25, then the eight-shot run. The waits add up to
        // 2 + 2.5 + 3.5 + 4 = 12 s.
        this.m.FireAdvanced(mBomber, "Advance", null, boss.firePos[0].position, 270f, 3, 25f);
        this.m.FireAdvanced(mBomber, "Advance", null, boss.firePos[3].position, 270f, 3, 25f);
        yield return new WaitForSeconds(2f);
        this.m.FireAdvanced(mBomber, "Advance", null, boss.firePos[1].position, 270f, 3, 25f);
        this.m.FireAdvanced(mBomber, "Advance", null, boss.firePos[2].position, 270f, 3, 25f);
        yield return new WaitForSeconds(2.5f);
        this.m.FireAdvanced(mBomber, "Advance", null, boss.firePos[0].position, 270f, 1);
        yield return new WaitForSeconds(0.5f);
        this.m.FireAdvanced(mBomber, "Advance", null, boss.firePos[1].position, 270f, 1);
        yield return new WaitForSeconds(0.5f);
        this.m.FireAdvanced(mBomber, "Advance", null, boss.firePos[3].position, 270f, 1);
        yield return new WaitForSeconds(0.5f);
        this.m.FireAdvanced(mBomber, "Advance", null, boss.firePos[2].position, 270f, 1);
        yield return new WaitForSeconds(0.5f);
        this.m.FireAdvanced(mBomber, "Advance", null, boss.firePos[1].position, 270f, 1);
        yield return new WaitForSeconds(0.5f);
        this.m.FireAdvanced(mBomber, "Advance", null, boss.firePos[0].position, 270f, 1);
        yield return new WaitForSeconds(0.5f);
        this.m.FireAdvanced(mBomber, "Advance", null, boss.firePos[2].position, 270f, 1);
        yield return new WaitForSeconds(0.5f);
        this.m.FireAdvanced(mBomber, "Advance", null, boss.firePos[3].position, 270f, 1);
        yield return new WaitForSeconds(4f);
        this.boss.isLockNewAction = false;
        yield return null;
    }
    #endregion
}
