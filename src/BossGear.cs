/*
 * Drives a gear boss through timed coroutines that create or update an "mGear" entity at
 * fireCenterPos and fire "mBomber" shots outward from that point. Gear changes go through
 * MyGame.m.toolLoadMusicLevel.CreateEnity with the gear name, fireCenterPos and an action array
 * such as AutoRotateSwitch or RotateOnce. RandomStopGear sends RotateOnce on about half of its
 * calls. Fire and FireDesign build every bullet pattern, and the shared actions field is
 * overwritten before each gear call. Each attack ends by clearing boss.isLockNewAction, and
 * IAttackMode_02 uses isFirstRollbyShake to play its shake-and-spin intro only once.
 */
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

/// <summary>
/// 破風齒輪
/// 
/// </summary>
public class BossGear : BossBehavie, IBossBehavie
{
    const string mGear = "mGear";
    /// <summary>
    /// Origin shared by every gear call and every shot; Fire places each shot one unit out from
    /// here along its angle.
    /// </summary>
    Vector2 fireCenterPos = new Vector2(0, 0);
    /// <summary>
    /// Only IAttackMode_07 assigns this, through an as-cast, so it stays null until that attack
    /// runs or if the created entity is not a PermanentObject. IShakeAndRollGear dereferences it.
    /// </summary>
    PermanentObject gear = null;
    /// <summary>
    /// Gates the one-time intro in IAttackMode_02; it is set true there and in IShakeAndRollGear.
    /// </summary>
    private bool isFirstRollbyShake = false;

    /// <summary>
    /// Scratch array for gear calls; each method assigns it right before passing it on, so no value
    /// carries over between calls.
    /// </summary>
    private string[] actions;

    /// <summary>
    /// Stores the boss and returns itself as IBossBehavie; unlike BossFactory it sets no energy
    /// option.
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
    /// Opening move: starts auto-rotation, waits 3 s (twelve quarter-second yields), then sends
    /// RotateOnce with "10" and "1". The lock is released before the final yield null, in the same
    /// frame as the RotateOnce call.
    /// </summary>
    protected override IEnumerator IAttackMode_00()
    {
        // 產生齒輪自轉設定
        actions = new string[] { "AutoRotateSwitch", "1" };
        MyGame.m.toolLoadMusicLevel.CreateEnity(mGear, fireCenterPos, actions);        
        yield return new WaitForSeconds(0.25f);
        yield return new WaitForSeconds(0.25f);
        yield return new WaitForSeconds(0.25f);
        yield return new WaitForSeconds(0.25f);
        yield return new WaitForSeconds(0.25f);
        yield return new WaitForSeconds(0.25f);
        yield return new WaitForSeconds(0.25f);
        yield return new WaitForSeconds(0.25f);
        yield return new WaitForSeconds(0.25f);
        yield return new WaitForSeconds(0.25f);
        yield return new WaitForSeconds(0.25f);
        yield return new WaitForSeconds(0.25f);
        actions = new string[] { "RotateOnce", "10", "1" };
        MyGame.m.toolLoadMusicLevel.CreateEnity(mGear, fireCenterPos, actions);
        boss.isLockNewAction = false;
        yield return null;
    }

    /// <summary>
    /// Marks the intro as done, shakes after 0.5 s, and 1 s later turns on rotation directly on the
    /// stored gear object instead of through CreateEnity, so gear must already have been set by
    /// IAttackMode_07.
    /// </summary>
    IEnumerator IShakeAndRollGear()
    {
        isFirstRollbyShake = true;
        yield return new WaitForSeconds(0.5f);
        ShakeManager.SomeBigObjectTrigger();
        yield return new WaitForSeconds(0.25f);
        yield return new WaitForSeconds(0.25f);
        yield return new WaitForSeconds(0.25f);
        yield return new WaitForSeconds(0.25f);
        gear.AutoRotateSwitch(1,10);
        yield return null;
    }


    /// <summary>
    /// Fires num mirrored pairs around startAngles, stepping outward by addAngle every 0.125 s.
    /// Example (270, 15, 6): 285/255, 300/240, 315/225, 330/210, 345/195, 360/180, which covers 180
    /// to 360 except 270 itself, with the last pair at 0.625 s.
    /// </summary>
    IEnumerator FireDesign(int startAngles, int addAngle, int num)
    {
        for (int i = 0; i < num; i++)
        {
            Fire(startAngles + addAngle * (i + 1), 1, 0);
            Fire(startAngles - addAngle * (i + 1), 1, 0);
            yield return new WaitForSeconds(0.125f);
        }
    }
    /// <summary>
    /// Turns the angle into a unit direction and starts the shot one unit from fireCenterPos; num
    /// and addAngle are passed straight to FireAdvanced with fixed values for the remaining
    /// arguments.
    /// </summary>
    void Fire(float angle, int num, float addAngle)
    {
        Vector2 dir = AngleTool.Angle2dir(angle).normalized;
        m.FireAdvanced("mBomber", "Advance", null,
                fireCenterPos + dir,
                angle,
                num,
                addAngle,
                6,
                6,
                0,
                0,
                0,
                0
                );
    }

    protected override IEnumerator IAttackMode_01()
    {
        Debug.Log("發動:" + boss.isLockNewAction +" "+ boss.GetInstanceID());
        int addAngle = 8;
        // Shuffling these 24 multiples of 15 with a Guid key and taking the first seven gives
        // seven distinct random start angles, one volley every 0.5 s for 3.5 s.
        int[] startAngles = new List<int>() { 0, 15, 30, 45, 60, 75, 90, 105, 120, 135, 150, 165, 180, 195, 210, 225, 240, 255, 270, 285, 300, 315, 330, 345 }.OrderBy(item => System.Guid.NewGuid()).ToArray();

        for (int i = 0; i < 7; i++)
        {
            Fire(startAngles[i], 2, addAngle);
            yield return new WaitForSeconds(0.25f);
            yield return new WaitForSeconds(0.25f);
        }
        // The stop chance comes at 3.5 s and the lock clears at 4.0 s.
        RandomStopGear();
        yield return new WaitForSeconds(0.25f);
        yield return new WaitForSeconds(0.25f);
        boss.isLockNewAction = false;
        yield return null;
    }

    protected override IEnumerator IAttackMode_02()
    {
        // Random.Range(0, 2) returns 0 or 1, so this attack picks one of the first two rows (270
        // then 90, or the reverse); IAttackMode_06 draws from all four.
        int roll = Random.Range(0, 2);
        int[,] angles = new int[4, 2] {
            {270,90 },
            {90,270 },
            {180,0 },
            {0,180 }
        };

        // First run only: 1 s wait, shake, 1 s more, start auto-rotation, then 1 s more, which
        // adds 3 s before the bursts.
        if (!isFirstRollbyShake)
        {
            isFirstRollbyShake = true;
            yield return new WaitForSeconds(1f);
            ShakeManager.SomeBigObjectTrigger();
            yield return new WaitForSeconds(0.25f);
            yield return new WaitForSeconds(0.25f);
            yield return new WaitForSeconds(0.25f);
            yield return new WaitForSeconds(0.25f);

            actions = new string[] { "AutoRotateSwitch", "1" };
            MyGame.m.toolLoadMusicLevel.CreateEnity(mGear, fireCenterPos, actions);
            yield return new WaitForSeconds(0.25f);
            yield return new WaitForSeconds(0.25f);
            yield return new WaitForSeconds(0.25f);
            yield return new WaitForSeconds(0.25f);
        }
        // The second burst starts 1.5 s after the first, which finishes at 0.625 s, so the two
        // half-circle sweeps do not overlap. The stop chance follows 1.5 s later and the lock
        // clears 1 s after that.
        StartCoroutine(FireDesign(angles[roll,0], 15, 6));
        yield return new WaitForSeconds(0.25f);
        yield return new WaitForSeconds(0.25f);
        yield return new WaitForSeconds(0.25f);
        yield return new WaitForSeconds(0.25f);
        yield return new WaitForSeconds(0.25f);
        yield return new WaitForSeconds(0.25f);
        StartCoroutine(FireDesign(angles[roll,1], 15, 6));
        yield return new WaitForSeconds(0.25f);
        yield return new WaitForSeconds(0.25f);
        yield return new WaitForSeconds(0.25f);
        yield return new WaitForSeconds(0.25f);
        yield return new WaitForSeconds(0.25f);
        yield return new WaitForSeconds(0.25f);
        RandomStopGear();
        yield return new WaitForSeconds(0.25f);
        yield return new WaitForSeconds(0.25f);
        yield return new WaitForSeconds(0.25f);
        yield return new WaitForSeconds(0.25f);
        boss.isLockNewAction = false;
        yield return null;
    }

    protected override IEnumerator IAttackMode_03()
    {
        // Four triple volleys 90 degrees apart (15, 105, 195, 285), one every 0.75 s; the stop
        // chance and the lock release both come at 3.0 s.
        Fire(15, 3, 30);
        yield return new WaitForSeconds(0.25f);
        yield return new WaitForSeconds(0.25f);
        yield return new WaitForSeconds(0.25f);
        Fire(105, 3, 30);
        yield return new WaitForSeconds(0.25f);
        yield return new WaitForSeconds(0.25f);
        yield return new WaitForSeconds(0.25f);
        Fire(195, 3, 30);
        yield return new WaitForSeconds(0.25f);
        yield return new WaitForSeconds(0.25f);
        yield return new WaitForSeconds(0.25f);
        Fire(285, 3, 30);
        yield return new WaitForSeconds(0.25f);
        yield return new WaitForSeconds(0.25f);
        yield return new WaitForSeconds(0.25f);
        RandomStopGear();        
        boss.isLockNewAction = false;
        yield return null;
    }

    protected override IEnumerator IAttackMode_04()
    {
        // Sends AutoRotateSwitch "0" first, then fires the same seven shuffled volleys as
        // IAttackMode_01 with no stop chance, releasing the lock at 4.0 s.
        actions = new string[] { "AutoRotateSwitch", "0" };
        MyGame.m.toolLoadMusicLevel.CreateEnity(mGear, fireCenterPos, actions);
        int addAngle = 8;
        int[] startAngles = new List<int>() { 0, 15, 30, 45, 60, 75, 90, 105, 120, 135, 150, 165, 180, 195, 210, 225, 240, 255, 270, 285, 300, 315, 330, 345 }.OrderBy(item => System.Guid.NewGuid()).ToArray();
        for (int i = 0; i < 7; i++)
        {            
            Fire(startAngles[i], 2, addAngle);
            yield return new WaitForSeconds(0.25f);
            yield return new WaitForSeconds(0.25f);
        }
        yield return new WaitForSeconds(0.25f);
        yield return new WaitForSeconds(0.25f);

        boss.isLockNewAction = false;
        yield return null;
    }

    protected override IEnumerator IAttackMode_05()
    {
        // Same volleys as IAttackMode_03 turned 30 degrees to 45, 135, 225 and 315, after sending
        // AutoRotateSwitch "0"; the lock clears at 3.0 s.
        actions = new string[] { "AutoRotateSwitch", "0" };
        MyGame.m.toolLoadMusicLevel.CreateEnity(mGear, fireCenterPos, actions);
        Fire(45, 3, 30);
        yield return new WaitForSeconds(0.25f);
        yield return new WaitForSeconds(0.25f);
        yield return new WaitForSeconds(0.25f);
        Fire(135, 3, 30);
        yield return new WaitForSeconds(0.25f);
        yield return new WaitForSeconds(0.25f);
        yield return new WaitForSeconds(0.25f);
        Fire(225, 3, 30);
        yield return new WaitForSeconds(0.25f);
        yield return new WaitForSeconds(0.25f);
        yield return new WaitForSeconds(0.25f);
        Fire(315, 3, 30);
        yield return new WaitForSeconds(0.25f);
        yield return new WaitForSeconds(0.25f);
        yield return new WaitForSeconds(0.25f);
        boss.isLockNewAction = false;
        yield return null;
    }
    /// <summary>
    /// Coin flip: on 1 it sends RotateOnce with "10" and "1" to the gear, and on 0 nothing is sent.
    /// </summary>
    private void RandomStopGear()
    {
        if (Random.Range(0, 2) == 1)
        {
            actions = new string[] { "RotateOnce", "10", "1" };
            MyGame.m.toolLoadMusicLevel.CreateEnity(mGear, fireCenterPos, actions);
        }
    }

    /// <summary>
    /// 外雨內火
    /// </summary>
    protected override IEnumerator IAttackMode_06()
    {
        // Picks any of the four rows: vertical (270 then 90, or the reverse) or horizontal (180
        // then 0, or the reverse). The second burst starts at 1.0 s, after the first ends at 0.625
        // s. The stop chance at 1.5 s falls during the second burst, which ends at 1.625 s, and
        // the lock clears at 2.0 s.
        int roll = Random.Range(0, 4);
        int[,] angles = new int[4, 2] {
            {270,90 },
            {90,270 },
            {180,0 },
            {0,180 }
        };
        StartCoroutine(FireDesign(angles[roll,0], 15, 6));
        yield return new WaitForSeconds(0.25f);
        yield return new WaitForSeconds(0.25f);
        yield return new WaitForSeconds(0.25f);
        yield return new WaitForSeconds(0.25f);        
        StartCoroutine(FireDesign(angles[roll, 1], 15, 6));
        yield return new WaitForSeconds(0.25f);
        yield return new WaitForSeconds(0.25f);
        RandomStopGear();
        yield return new WaitForSeconds(0.25f);
        yield return new WaitForSeconds(0.25f);
        boss.isLockNewAction = false;
        yield return null;
    }
    
    protected override IEnumerator IAttackMode_07()
    {
        actions = new string[] { "AutoRotateSwitch", "0" };
        // The only place the gear object is kept; the cast yields null if CreateEnity returns
        // anything other than a PermanentObject.
        gear = MyGame.m.toolLoadMusicLevel.CreateEnity(mGear, fireCenterPos, actions) as PermanentObject;
        Fire(45, 3, 30);
        yield return new WaitForSeconds(0.25f);
        yield return new WaitForSeconds(0.25f);
        yield return new WaitForSeconds(0.25f);
        Fire(135, 3, 30);
        yield return new WaitForSeconds(0.25f);
        yield return new WaitForSeconds(0.25f);
        yield return new WaitForSeconds(0.25f);
        Fire(225, 3, 30);
        yield return new WaitForSeconds(0.25f);
        yield return new WaitForSeconds(0.25f);
        yield return new WaitForSeconds(0.25f);
        Fire(315, 3, 30);
        yield return new WaitForSeconds(0.25f);
        yield return new WaitForSeconds(0.25f);
        yield return new WaitForSeconds(0.25f);
        // An extra 3 s hold after the last volley, so this variant of IAttackMode_05 releases the
        // lock at 6.0 s instead of 3.0 s.
        yield return new WaitForSeconds(3);

        boss.isLockNewAction = false;
        yield return null;
    }
}
