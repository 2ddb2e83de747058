/*
 * Runs a boss's three timed attack patterns as coroutines. Each pattern relies on SetBehavie
 * having stored the BossMain, because it moves the boss through it and clears its isLockNewAction
 * flag at the end. Each pattern first flips a coin to pick a side. It then spawns walls and pliers
 * by name and position through MyGame.m.toolLoadMusicLevel.CreateEnity, and calls it again with
 * the same name and position plus an "On" or "Off" action array. Timing is built from
 * quarter-second yields, so a pattern's length is its count of 0.25-second waits.
 */
using DG.Tweening;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using DigitalRuby.LightningBolt;

public class BossFactory : BossBehavie, IBossBehavie
{
    /// <summary>
    /// Stores the boss this behaviour drives and returns itself as IBossBehavie for the caller to
    /// keep. It also calls AutoCreateEnergySetting(true, 1) on the boss once at setup.
    /// </summary>
    public IBossBehavie SetBehavie(BossMain bossMain)
    {
        boss = bossMain;
        boss.AutoCreateEnergySetting(true, 1);

        return this;
    }

    /// <summary>
    /// Does nothing on each call; this boss's behaviour lives entirely in the attack coroutines.
    /// </summary>
    public void CustomUpdate()
    {
    }

    /// <summary>
    /// Boss各自定義的行為,務必確定每個行為會在結束時
    /// boss = isLockNewAction = false
    /// </summary>        
    protected override IEnumerator IAttackMode_01()
    {
        Vector2 movePos;
        string mWallVerticalDynamic;
        Vector2 mWallVerticalDynamic_Pos;
        string m_Pliers;
        Vector2[] posArrary;

        // Random.Range with int bounds excludes the upper bound, so this is a coin flip between 0
        // and 1. On 0 the wall (x = -18.5) and pliers (x = -12.5) go on the left and the boss
        // heads to x = 7; otherwise everything is mirrored to the right.
        if (UnityEngine.Random.Range(0, 2) == 0)
        {
            movePos = new Vector2(7, 0);            
            mWallVerticalDynamic = "mWallVerticalDynamic";
            mWallVerticalDynamic_Pos = new Vector2(-18.5f, 0);
            m_Pliers = "mPliersL";            
            // Six pliers positions in one column, 3.3 apart from y = -8.2 to 8.3, spawned below in
            // order with the bottom three first.
            posArrary = new Vector2[]
            {
                new Vector2(-12.5f, -8.2f),
                new Vector2(-12.5f, -4.9f),
                new Vector2(-12.5f, -1.6f),
                new Vector2(-12.5f, 1.7f),
                new Vector2(-12.5f, 5f),
                new Vector2(-12.5f, 8.3f)
            };
        }
        else
        {
            movePos = new Vector2(-7, 0);
            mWallVerticalDynamic = "mWallVerticalDynamicR";
            mWallVerticalDynamic_Pos = new Vector2(18.5f, 0);            
            m_Pliers = "mPliersR";
            posArrary = new Vector2[]
            {
                new Vector2(12.5f, -8.2f),
                new Vector2(12.5f, -4.9f),
                new Vector2(12.5f, -1.6f),
                new Vector2(12.5f, 1.7f),
                new Vector2(12.5f, 5f),
                new Vector2(12.5f, 8.3f)
            };
        }

        // The wall is spawned first, and the later action calls reuse this exact name and
        // position, so keep them in step when changing the side logic.
        MyGame.m.toolLoadMusicLevel.CreateEnity(mWallVerticalDynamic, mWallVerticalDynamic_Pos);

        string[] actions = new string[] {"On"};
        yield return new WaitForSeconds(0.25f);
        MyGame.m.toolLoadMusicLevel.CreateEnity(mWallVerticalDynamic, mWallVerticalDynamic_Pos, actions);

        // The move starts only after the wall has received "On", 0.25 s into the pattern.
        boss.MoveTo(movePos, 12.5f, true, 1, false);        

        yield return new WaitForSeconds(0.25f);
        yield return new WaitForSeconds(0.25f);
        // Timeline from the start: lower three pliers at 0.75 s, upper three at 2.0 s, "Off" at
        // 4.0 s, lock released at 4.25 s.
        MyGame.m.toolLoadMusicLevel.CreateEnity(m_Pliers, posArrary[0]);
        MyGame.m.toolLoadMusicLevel.CreateEnity(m_Pliers, posArrary[1]);
        MyGame.m.toolLoadMusicLevel.CreateEnity(m_Pliers, posArrary[2]);
        yield return new WaitForSeconds(0.25f);
        yield return new WaitForSeconds(0.25f);
        yield return new WaitForSeconds(0.25f);
        yield return new WaitForSeconds(0.25f);
        yield return new WaitForSeconds(0.25f);
        MyGame.m.toolLoadMusicLevel.CreateEnity(m_Pliers, posArrary[3]);
        MyGame.m.toolLoadMusicLevel.CreateEnity(m_Pliers, posArrary[4]);
        MyGame.m.toolLoadMusicLevel.CreateEnity(m_Pliers, posArrary[5]);
        yield return new WaitForSeconds(0.25f);
        yield return new WaitForSeconds(0.25f);
        yield return new WaitForSeconds(0.25f);
        yield return new WaitForSeconds(0.25f);
        yield return new WaitForSeconds(0.25f);
        yield return new WaitForSeconds(0.25f);
        yield return new WaitForSeconds(0.25f);
        yield return new WaitForSeconds(0.25f);
        actions = new string[] { "Off" };
        MyGame.m.toolLoadMusicLevel.CreateEnity(mWallVerticalDynamic, mWallVerticalDynamic_Pos, actions);
        yield return new WaitForSeconds(0.25f);
        boss.isLockNewAction = false;
    }

    /// <summary>
    /// Boss各自定義的行為,務必確定每個行為會在結束時
    /// boss = isLockNewAction = false
    /// </summary>        
    protected override IEnumerator IAttackMode_02()
    {
        Vector2 movePos;
        string mWallVerticalDynamic;
        Vector2 mWallVerticalDynamic_Pos;
        string m_Pliers;
        Vector2[] posArrary;
        // Uses the same side choice as IAttackMode_01, but the column is shuffled by ordering on a
        // fresh Guid per element, so the fixed indices below land on random rows.
        if (UnityEngine.Random.Range(0, 2) == 0)
        {
            movePos = new Vector2(7, 0);
            mWallVerticalDynamic = "mWallVerticalDynamic";
            mWallVerticalDynamic_Pos = new Vector2(-18.5f, 0);
            m_Pliers = "mPliersL";
            posArrary = new List<Vector2>()
            {
                new Vector2(-12.5f, -8.2f),
                new Vector2(-12.5f, -4.9f),
                new Vector2(-12.5f, -1.6f),
                new Vector2(-12.5f, 1.7f),
                new Vector2(-12.5f, 5f),
                new Vector2(-12.5f, 8.3f)
            }.OrderBy(item => System.Guid.NewGuid()).ToArray();
        }
        else
        {
            movePos = new Vector2(-7, 0);
            mWallVerticalDynamic = "mWallVerticalDynamicR";
            mWallVerticalDynamic_Pos = new Vector2(18.5f, 0);
            m_Pliers = "mPliersR";
            posArrary = new List<Vector2>()
            {
                new Vector2(12.5f, -8.2f),
                new Vector2(12.5f, -4.9f),
                new Vector2(12.5f, -1.6f),
                new Vector2(12.5f, 1.7f),
                new Vector2(12.5f, 5f),
                new Vector2(12.5f, 8.3f)
            }.OrderBy(item => System.Guid.NewGuid()).ToArray();
        }

        MyGame.m.toolLoadMusicLevel.CreateEnity(mWallVerticalDynamic, mWallVerticalDynamic_Pos);

        yield return new WaitForSeconds(0.25f);
        // Unlike IAttackMode_01, the move is issued before the wall's "On" call, with both
        // happening at 0.25 s.
        boss.MoveTo(movePos, -12.5f, true, 1, false);         
        string[] actions = new string[] { "On" };
        MyGame.m.toolLoadMusicLevel.CreateEnity(mWallVerticalDynamic, mWallVerticalDynamic_Pos, actions);
        
        yield return new WaitForSeconds(0.25f);
        yield return new WaitForSeconds(0.25f);
        // Because the array is shuffled, indices 0 and 1 here and 3 and 4 below pick four distinct
        // rows out of six, spawned in pairs at 0.75 s and 2.0 s.
        MyGame.m.toolLoadMusicLevel.CreateEnity(m_Pliers, posArrary[0]);
        MyGame.m.toolLoadMusicLevel.CreateEnity(m_Pliers, posArrary[1]);
        yield return new WaitForSeconds(0.25f);
        yield return new WaitForSeconds(0.25f);
        yield return new WaitForSeconds(0.25f);
        yield return new WaitForSeconds(0.25f);
        yield return new WaitForSeconds(0.25f);
        MyGame.m.toolLoadMusicLevel.CreateEnity(m_Pliers, posArrary[3]);
        MyGame.m.toolLoadMusicLevel.CreateEnity(m_Pliers, posArrary[4]);
        yield return new WaitForSeconds(0.25f);
        yield return new WaitForSeconds(0.25f);
        yield return new WaitForSeconds(0.25f);
        yield return new WaitForSeconds(0.25f);
        yield return new WaitForSeconds(0.25f);
        yield return new WaitForSeconds(0.25f);
        yield return new WaitForSeconds(0.25f);
        yield return new WaitForSeconds(0.25f);
        actions = new string[] { "Off" };
        // "Off" and the lock release happen in the same frame at 4.0 s, with no trailing wait.
        MyGame.m.toolLoadMusicLevel.CreateEnity(mWallVerticalDynamic, mWallVerticalDynamic_Pos, actions);
        boss.isLockNewAction = false;
    }

    /// <summary>
    /// Boss各自定義的行為,務必確定每個行為會在結束時
    /// boss = isLockNewAction = false
    /// </summary>        
    protected override IEnumerator IAttackMode_03()
    {
        // Builds seven top-edge positions at y = 10, spaced 4.25 apart starting from x = ±15. Left
        // branch: x = -15, -10.75, -6.5, -2.25, 2, 6.25, 10.5; the right branch mirrors these from
        // 15 down to -10.5.
        List<Vector2> posArrary = new List<Vector2>();
        
        string m_Pliers = "mPliersT";
        Vector2 movePos;
        float imbegin = 15;
        float width = 4.25f;
        // The coin flip only picks the sweep direction and the boss's destination; both walls are
        // used either way.
        if (UnityEngine.Random.Range(0, 2) == 0)
        {            
            movePos = new Vector2(7, 0);            
            for (int i = 0; i < 7; i++)
                posArrary.Add(new Vector2(-imbegin + i * width, 10));            
        }
        else
        {
            movePos = new Vector2(-7, 0);
            for (int i = 0; i < 7; i++)
                posArrary.Add(new Vector2(imbegin - i * width, 10));
        }


        boss.MoveTo(movePos, 12.5f, true, 1, false); 
        
        // Both side walls are spawned and given "On" in the same frame, with no wait between.
        MyGame.m.toolLoadMusicLevel.CreateEnity("mWallVerticalDynamicR", new Vector2(18.5f, 0));
        MyGame.m.toolLoadMusicLevel.CreateEnity("mWallVerticalDynamic", new Vector2(-18.5f, 0));
        string[] actions = new string[] { "On" };

        MyGame.m.toolLoadMusicLevel.CreateEnity("mWallVerticalDynamicR", new Vector2(18.5f, 0), actions);
        MyGame.m.toolLoadMusicLevel.CreateEnity("mWallVerticalDynamic", new Vector2(-18.5f, 0), actions);

        // Only indices 1 through 5 are spawned, one every 0.75 s (0, 0.75, 1.5, 2.25, 3.0 s), so
        // the pliers sweep across the row in the chosen direction.
        MyGame.m.toolLoadMusicLevel.CreateEnity(m_Pliers, posArrary[1]);
        yield return new WaitForSeconds(0.25f);
        yield return new WaitForSeconds(0.25f);
        yield return new WaitForSeconds(0.25f);
        MyGame.m.toolLoadMusicLevel.CreateEnity(m_Pliers, posArrary[2]);
        yield return new WaitForSeconds(0.25f);
        yield return new WaitForSeconds(0.25f);
        yield return new WaitForSeconds(0.25f);
        MyGame.m.toolLoadMusicLevel.CreateEnity(m_Pliers, posArrary[3]);
        yield return new WaitForSeconds(0.25f);
        yield return new WaitForSeconds(0.25f);
        yield return new WaitForSeconds(0.25f);
        MyGame.m.toolLoadMusicLevel.CreateEnity(m_Pliers, posArrary[4]);
        yield return new WaitForSeconds(0.25f);
        yield return new WaitForSeconds(0.25f);
        yield return new WaitForSeconds(0.25f);
        MyGame.m.toolLoadMusicLevel.CreateEnity(m_Pliers, posArrary[5]);
        yield return new WaitForSeconds(0.25f);
        yield return new WaitForSeconds(0.25f);
        yield return new WaitForSeconds(0.25f);
        yield return new WaitForSeconds(0.25f);
        
        
        // After a final 1 s wait, both walls get "Off" at 4.0 s and the lock clears in the same
        // frame.
        actions = new string[] { "Off" };

        MyGame.m.toolLoadMusicLevel.CreateEnity("mWallVerticalDynamicR", new Vector2(18.5f, 0), actions);
        MyGame.m.toolLoadMusicLevel.CreateEnity("mWallVerticalDynamic", new Vector2(-18.5f, 0), actions);
        boss.isLockNewAction = false;
    }
}
