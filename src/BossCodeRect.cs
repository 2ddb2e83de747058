/*
 * Drives a boss whose attacks are timed spawns of mCodeRect entities on a fixed 9 × 5 grid of
 * positions. SetBehavie builds that grid once into posArrary and starts energy spawning, so it
 * must run before any attack mode. Each mode schedules Formation_* coroutines with StartCoroutine
 * and waits in 0.25s steps. Formations keep running independently of the mode that started them.
 * Every formation indexes posArrary as column × 5 + row.
 */
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class BossCodeRect : BossBehavie, IBossBehavie
{
    Vector2 connerLT = new UnityEngine.Vector2(-15.75f, -8f);
    string mCodeRect = "mCodeRect";
    /// <summary>
    /// Grid spacing, read only when SetBehavie builds posArrary; changing it later does not move
    /// existing positions.
    /// </summary>
    float w = 4, h = 4;
    /// <summary>
    /// 45 cells in column-major order: index = column × 5 + row, at (connerLT.x + column × w,
    /// connerLT.y + row × h). Example: index 23 is column 4, row 3, at (-15.75 + 16, -8 + 12) =
    /// (0.25, 4). The grid spans x -15.75..16.25 and y -8..8.
    /// </summary>
    Vector2[] posArrary;
    public IBossBehavie SetBehavie(BossMain bossMain)
    {
        boss = bossMain;
        posArrary = new Vector2[]{new Vector2( connerLT.x + 0 * w, connerLT.y + 0  *h),new Vector2( connerLT.x + 0 * w, connerLT.y + 1  *h),new Vector2( connerLT.x + 0 * w, connerLT.y + 2  *h),new Vector2( connerLT.x + 0 * w, connerLT.y + 3  *h),new Vector2( connerLT.x + 0 * w, connerLT.y + 4  *h), new Vector2( connerLT.x + 1 * w, connerLT.y + 0  *h),new Vector2( connerLT.x + 1 * w, connerLT.y + 1  *h),new Vector2( connerLT.x + 1 * w, connerLT.y + 2  *h),new Vector2( connerLT.x + 1 * w, connerLT.y + 3  *h),new Vector2( connerLT.x + 1 * w, connerLT.y + 4  *h), new Vector2( connerLT.x + 2 * w, connerLT.y + 0  *h),new Vector2( connerLT.x + 2 * w, connerLT.y + 1  *h),new Vector2( connerLT.x + 2 * w, connerLT.y + 2  *h),new Vector2( connerLT.x + 2 * w, connerLT.y + 3  *h),new Vector2( connerLT.x + 2 * w, connerLT.y + 4  *h), new Vector2( connerLT.x + 3 * w, connerLT.y + 0  *h),new Vector2( connerLT.x + 3 * w, connerLT.y + 1  *h),new Vector2( connerLT.x + 3 * w, connerLT.y + 2  *h),new Vector2( connerLT.x + 3 * w, connerLT.y + 3  *h),new Vector2( connerLT.x + 3 * w, connerLT.y + 4  *h), new Vector2( connerLT.x + 4 * w, connerLT.y + 0  *h),new Vector2( connerLT.x + 4 * w, connerLT.y + 1  *h),new Vector2( connerLT.x + 4 * w, connerLT.y + 2  *h),new Vector2( connerLT.x + 4 * w, connerLT.y + 3  *h),new Vector2( connerLT.x + 4 * w, connerLT.y + 4  *h), new Vector2( connerLT.x + 5 * w, connerLT.y + 0  *h),new Vector2( connerLT.x + 5 * w, connerLT.y + 1  *h),new Vector2( connerLT.x + 5 * w, connerLT.y + 2  *h),new Vector2( connerLT.x + 5 * w, connerLT.y + 3  *h),new Vector2( connerLT.x + 5 * w, connerLT.y + 4  *h), new Vector2( connerLT.x + 6 * w, connerLT.y + 0  *h),new Vector2( connerLT.x + 6 * w, connerLT.y + 1  *h),new Vector2( connerLT.x + 6 * w, connerLT.y + 2  *h),new Vector2( connerLT.x + 6 * w, connerLT.y + 3  *h),new Vector2( connerLT.x + 6 * w, connerLT.y + 4  *h), new Vector2( connerLT.x + 7 * w, connerLT.y + 0  *h),new Vector2( connerLT.x + 7 * w, connerLT.y + 1  *h),new Vector2( connerLT.x + 7 * w, connerLT.y + 2  *h),new Vector2( connerLT.x + 7 * w, connerLT.y + 3  *h),new Vector2( connerLT.x + 7 * w, connerLT.y + 4  *h), new Vector2( connerLT.x + 8 * w, connerLT.y + 0  *h),new Vector2( connerLT.x + 8 * w, connerLT.y + 1  *h),new Vector2( connerLT.x + 8 * w, connerLT.y + 2  *h),new Vector2( connerLT.x + 8 * w, connerLT.y + 3  *h),new Vector2( connerLT.x + 8 * w, connerLT.y + 4  *h)};

        boss.AutoCreateEnergySetting();
        return this;
    }
    public void CustomUpdate()
    {

    }
    /// <summary>
    /// Timeline: a left-to-right zigzag over rows 1/2 at 1s, then a right-to-left zigzag over rows
    /// 2/3 at 2s. Full lines on rows 0 and 4 follow at 3s. The lock is released at 4s, after each
    /// formation's nine 0.05s steps have ended.
    /// </summary>
    protected override IEnumerator IAttackMode_01()
    {
        yield return new WaitForSeconds(0.25f);
        yield return new WaitForSeconds(0.25f);
        yield return new WaitForSeconds(0.25f);
        yield return new WaitForSeconds(0.25f);
        StartCoroutine(Formation_DoubleCross(1, 2, true));
        yield return new WaitForSeconds(0.25f);
        yield return new WaitForSeconds(0.25f);
        yield return new WaitForSeconds(0.25f);
        yield return new WaitForSeconds(0.25f);
        StartCoroutine(Formation_DoubleCross(3, 2, false));
        yield return new WaitForSeconds(0.25f);
        yield return new WaitForSeconds(0.25f);
        yield return new WaitForSeconds(0.25f);
        yield return new WaitForSeconds(0.25f);
        StartCoroutine(Formation_HorizonLine(0));
        StartCoroutine(Formation_HorizonLine(4));
        yield return new WaitForSeconds(0.25f);
        yield return new WaitForSeconds(0.25f);
        yield return new WaitForSeconds(0.25f);
        yield return new WaitForSeconds(0.25f);
        boss.isLockNewAction = false;
    }

    protected override IEnumerator IAttackMode_02()
    {
        // Random.Range with int bounds excludes the max, so this is a coin flip. It decides
        // whether the left block (startX 0, columns 0-4) or the right block (startX 20, columns
        // 4-8) comes first; the middle block (startX 10, columns 2-6) is always last.
        List<int> indexList = new List<int>();
        if (UnityEngine.Random.Range(0, 2) == 0)
        {
            indexList.Add(0);
            indexList.Add(20);
        }
        else
        {
            indexList.Add(20);
            indexList.Add(0);
        }

        yield return new WaitForSeconds(0.25f);
        // LB and RT together trace the 16 border cells of a 5 × 5 block, and Center fills its 3 ×
        // 3 interior 0.75s later. Blocks start 1.25s apart, and the lock is released at 0.25 + 3 ×
        // 1.25 = 4s.
        StartCoroutine(Formation_MouthLB(indexList[0]));
        StartCoroutine(Formation_MouthRT(indexList[0]));
        yield return new WaitForSeconds(0.25f);
        yield return new WaitForSeconds(0.25f);
        yield return new WaitForSeconds(0.25f);
        StartCoroutine(Formation_MouthCenter(indexList[0]));
        yield return new WaitForSeconds(0.25f);
        yield return new WaitForSeconds(0.25f);
        StartCoroutine(Formation_MouthLB(indexList[1]));
        StartCoroutine(Formation_MouthRT(indexList[1]));
        yield return new WaitForSeconds(0.25f);
        yield return new WaitForSeconds(0.25f);
        yield return new WaitForSeconds(0.25f);
        StartCoroutine(Formation_MouthCenter(indexList[1]));
        yield return new WaitForSeconds(0.25f);
        yield return new WaitForSeconds(0.25f);
        StartCoroutine(Formation_MouthLB(10));
        StartCoroutine(Formation_MouthRT(10));
        yield return new WaitForSeconds(0.25f);
        yield return new WaitForSeconds(0.25f);
        yield return new WaitForSeconds(0.25f);
        StartCoroutine(Formation_MouthCenter(10));
        yield return new WaitForSeconds(0.25f);
        yield return new WaitForSeconds(0.25f);
        boss.isLockNewAction = false;
    }

    protected override IEnumerator IAttackMode_03()
    {
        // Ordering by fresh Guids shuffles all 45 cells. Eight batches of four then take slices
        // 0..31, so no cell repeats and 13 stay empty.
        var array = posArrary.OrderBy(item => System.Guid.NewGuid()).ToArray();
        yield return new WaitForSeconds(0.25f);
        // Batches start at 0.25, 0.75, 1, 1.5, 2, 2.5, 3 and 3.5s; the lock is released at 3.75s.
        StartCoroutine(Formation_Random(4, 0, array));
        yield return new WaitForSeconds(0.25f);
        yield return new WaitForSeconds(0.25f);
        StartCoroutine(Formation_Random(4, 4, array));
        yield return new WaitForSeconds(0.25f);
        StartCoroutine(Formation_Random(4, 8, array));
        yield return new WaitForSeconds(0.25f);
        yield return new WaitForSeconds(0.25f);
        StartCoroutine(Formation_Random(4, 12, array));
        yield return new WaitForSeconds(0.25f);
        yield return new WaitForSeconds(0.25f);
        StartCoroutine(Formation_Random(4, 16, array));
        yield return new WaitForSeconds(0.25f);
        yield return new WaitForSeconds(0.25f);
        StartCoroutine(Formation_Random(4, 20, array));
        yield return new WaitForSeconds(0.25f);
        yield return new WaitForSeconds(0.25f);
        StartCoroutine(Formation_Random(4, 24, array));
        yield return new WaitForSeconds(0.25f);
        yield return new WaitForSeconds(0.25f);
        StartCoroutine(Formation_Random(4, 28, array));
        yield return new WaitForSeconds(0.25f);

        boss.isLockNewAction = false;
    }

    /// <summary>
    /// Spawns pos[startNum] through pos[startNum + num - 1], 0.05s apart; the caller must keep
    /// startNum + num within the array.
    /// </summary>
    IEnumerator Formation_Random(int num, int startNum, Vector2[] pos)
    {
        for (int i = 0; i < num; i++)
        {
            MyGame.m.toolLoadMusicLevel.CreateEnity(mCodeRect, pos[startNum + i]);
            yield return new WaitForSeconds(0.05f);
        }
    }

    /// <summary>
    /// startX must be a multiple of 5 no larger than 20 so that all 25 cells of the block exist.
    /// Walks the block's left column from row 4 down to row 0, then row 0 (lowest y) rightwards
    /// through columns +1..+4.
    /// </summary>
    IEnumerator Formation_MouthLB(int startX)
    {
        for (int i = 4; i >= 0; i--)
        {
            MyGame.m.toolLoadMusicLevel.CreateEnity(mCodeRect, posArrary[startX + i]);
            yield return new WaitForSeconds(0.05f);
        }
        for (int i = 1; i < 5; i++)
        {
            MyGame.m.toolLoadMusicLevel.CreateEnity(mCodeRect, posArrary[startX + i * 5]);
            yield return new WaitForSeconds(0.05f);
        }
    }

    /// <summary>
    /// Walks the block's right column (column +4) up through rows 1..4, then row 4 leftwards
    /// through columns +3..+1, 0.04s apart. The remaining border cells come from Formation_MouthLB.
    /// </summary>
    IEnumerator Formation_MouthRT(int startX)
    {
        for (int i = 1; i < 5; i++)
        {
            MyGame.m.toolLoadMusicLevel.CreateEnity(mCodeRect, posArrary[startX + 20 + i]);
            yield return new WaitForSeconds(0.04f);
        }
        for (int i = 3; i >= 1; i--)
        {
            MyGame.m.toolLoadMusicLevel.CreateEnity(mCodeRect, posArrary[startX + 4 + i * 5]);
            yield return new WaitForSeconds(0.04f);
        }
    }

    /// <summary>
    /// Fills columns +1..+3, rows 1..3, all in one frame; for startX 20 that is indices 26-28,
    /// 31-33 and 36-38. The zero wait is the only yield, which makes the method an iterator that
    /// StartCoroutine can run.
    /// </summary>
    IEnumerator Formation_MouthCenter(int startX)
    {
        for (int i = 0; i < 3; i++)
        {
            for (int j = 0; j < 3; j++)
            {
                MyGame.m.toolLoadMusicLevel.CreateEnity(mCodeRect, posArrary[startX + 6 + i + j * 5]);
            }
        }
        yield return new WaitForSeconds(0f);
    }

    /// <summary>
    /// Draws the same 5 × 5 block as LB, RT and Center in one sequence. The border goes at 0.04s
    /// per cell (16 × 0.04 = 0.64s), then a 0.25s pause, then the interior all at once.
    /// </summary>
    IEnumerator Formation_Mouth(int startX)
    {

        for (int i = 4; i >= 0; i--)
        {
            MyGame.m.toolLoadMusicLevel.CreateEnity(mCodeRect, posArrary[startX + i]);
            yield return new WaitForSeconds(0.04f);
        }
        for (int i = 1; i < 5; i++)
        {
            MyGame.m.toolLoadMusicLevel.CreateEnity(mCodeRect, posArrary[startX + i * 5]);
            yield return new WaitForSeconds(0.04f);
        }
        for (int i = 1; i < 5; i++)
        {
            MyGame.m.toolLoadMusicLevel.CreateEnity(mCodeRect, posArrary[startX + 20 + i]);
            yield return new WaitForSeconds(0.04f);
        }
        for (int i = 3; i >= 1; i--)
        {
            MyGame.m.toolLoadMusicLevel.CreateEnity(mCodeRect, posArrary[startX + 4 + i * 5]);
            yield return new WaitForSeconds(0.04f);
        }

        yield return new WaitForSeconds(0.25f);

        for (int i = 0; i < 3; i++)
        {
            for (int j = 0; j < 3; j++)
            {
                MyGame.m.toolLoadMusicLevel.CreateEnity(mCodeRect, posArrary[startX + 6 + i + j*5]);
            }
        }
    }

    /// <summary>
    /// Spawns row startH (0..4) across columns 0..8 left to right, 0.05s apart, 0.45s in all.
    /// </summary>
    IEnumerator Formation_HorizonLine(int startH)
    {
        for (int i = 0; i < 9; i++)
        {
            MyGame.m.toolLoadMusicLevel.CreateEnity(mCodeRect, posArrary[startH + i * 5]);
            yield return new WaitForSeconds(0.05f);
        }
    }

    /// <summary>
    /// Each step waits 0.05s first, then spawns one cell per column. Going right (columns 0..8),
    /// even columns use row startAX and odd ones startBX; going left (8..0), odd columns use
    /// startAX and even ones startBX. Example: (1, 2, true) gives column 0 row 1, column 1 row 2,
    /// column 2 row 1; (3, 2, false) gives column 8 row 2, column 7 row 3.
    /// </summary>
    IEnumerator Formation_DoubleCross(int startAX,int startBX,bool isRight)
    {
        if (isRight)
        {
            for (int i = 0; i < 9; i++)
            {
                yield return new WaitForSeconds(0.05f);
                if (i % 2 == 0)
                {
                    MyGame.m.toolLoadMusicLevel.CreateEnity(mCodeRect, posArrary[startAX + i * 5]);
                }
                else
                {
                    MyGame.m.toolLoadMusicLevel.CreateEnity(mCodeRect, posArrary[startBX + i * 5]);
                }
            }
        }
        else
        {
            for (int i = 8; i >= 0; i--)
            {
                yield return new WaitForSeconds(0.05f);
                if (i % 2 == 1)
                {
                    MyGame.m.toolLoadMusicLevel.CreateEnity(mCodeRect, posArrary[startAX + i * 5]);
                }
                else
                {
                    MyGame.m.toolLoadMusicLevel.CreateEnity(mCodeRect, posArrary[startBX + i * 5]);
                }
            }
        }
    }
}
