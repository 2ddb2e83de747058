/*
 * Runs this boss's attack phases as Unity coroutines. Each IAttackMode override lays out a set of
 * phonograph dance shooters, clears them, or starts firing coroutines that pick a shooter by its
 * index in currentBombers. It then waits a fixed time and clears boss.isLockNewAction, while the
 * coroutines it started keep running. The layout routines fix the index order, either sorted by x
 * or two inner shooters followed by four sorted corners. The CallFire family waits on each
 * shooter's CallTriggerFire timing before reading its fireCore position, so the index a mode
 * passes must match the layout in play. ClearCurrentBombers resets shooters, staves background,
 * side lines and boss position, and the two layout skills only spawn into an empty list, so a
 * clear has to come first.
 */
using System.Collections;
using System.Collections.Generic;
using System;
using UnityEngine;
using System.Linq;

/// <summary>
/// boss is assigned in SetBehavie and read by nearly every mode below; currentArgs[0] chooses the
/// variant inside several modes.
/// </summary>
public class BossOstrichPhonograph : BossBehavie, IBossBehavie
{
    /*
    組件規劃
    
    主Begin:
        開場: 
        1.開場召喚4個[Shoot] 
    */
    
    const string bulletTypeNormal = "knightSquareBullet";
    
    // 炸彈
    const string mBomberNone = "mBomberNone";
    
    
    /// <summary>
    /// Spawned once per aimed burst at the aimed angle, just before CallLongKeepShoot and
    /// CallShortShoot begin their shot sequence.
    /// </summary>
    const string mBomberShootScan = "mBomberShootScan";
    
    const string mBomberScanStrikeFast = "mBomberScanStrikeFast";
    
    // 鋼琴舞
    const string mBomberPhonographDanceVertical = "mBomberPhonographDanceVertical";
    
    /// <summary>
    /// Shooter kind used only by IAttackMode_05's corner layout; every other layout uses the
    /// vertical kind.
    /// </summary>
    const string mBomberPhonographDanceHorizon = "mBomberPhonographDanceHorizon";
    
    const string mBomberDoubleHeadPiranha = "mBomberDoubleHeadPiranha";

    /// <summary>
    /// Fired by CallFire, one volley per call from the shooter's fireCore.
    /// </summary>
    const string mBomberDanceImmediately = "mBomberDanceImmediately";
    
    /// <summary>
    /// Fired by both CallFireUp and CallFireDown, with the bulletDanceTypeASmall tag.
    /// </summary>
    const string mBomberDanceImmediatelyB = "mBomberDanceImmediatelyB";

    /// <summary>
    /// Bullet for CallFireSlow bulletType 2.
    /// </summary>
    const string mBomberDanceImmediatelyCanKill = "mBomberDanceImmediatelyCanKill";
    
    /// <summary>
    /// Bullet for CallFireSlow bulletType 3, and also the randomly marked shot in each aimed burst:
    /// one per CallShortShoot, one or two per CallLongKeepShoot.
    /// </summary>
    const string mBomberDanceImmediatelyCanKillB = "mBomberDanceImmediatelyCanKillB";

    const string mBomberDanceUpImmediately = "mBomberDanceUpImmediately";
    const string mBomberDanceDownImmediately = "mBomberDanceDownImmediately";

    /// <summary>
    /// Walker bomber spawned by the four ISkillSummonDanceWalking routines, each given
    /// bulletTypeNormal as its bullet tag.
    /// </summary>
    const string mBomberPhonographDanceWalk = "mBomberPhonographDanceWalk";
    
    /// <summary>
    /// Fire-behaviour key looked up from resDataBase for CallFireSlow bulletType 0.
    /// </summary>
    const string bulletDanceTypeBSmall = "bulletDanceTypeBSmall";
    /// <summary>
    /// Key for CallFireSlow bulletType 1, and the bullet tag passed by CallFireUp and CallFireDown.
    /// </summary>
    const string bulletDanceTypeASmall = "bulletDanceTypeASmall";

    // 小怪

    const string mBomberMinionDance = "mBomberMinionDance";

    /// <summary>
    /// Variant mixed into the middle patterns of ISkillSummonDanceMinionHard; the two easy minion
    /// routines spawn only the plain kind.
    /// </summary>
    const string mBomberMinionDanceCanKill = "mBomberMinionDanceCanKill";


    // 背景
    const string mBgStaves = "mBgStaves";

    /// <summary>
    /// Background spawned by ISkillStarSixBotMode; ISkillStarConnerMode uses mBgStaves instead.
    /// </summary>
    const string mBgStavesAdvance = "mBgStavesAdvance";
    const string mBomberDanceAimTypeC = "mBomberDanceAimTypeC";
    /// <summary>
    /// The ordinary shot in the aimed bursts; every burst shot that is not the randomly marked one
    /// uses this.
    /// </summary>
    const string mBomberDanceAimTypeD = "mBomberDanceAimTypeD";

    /// <summary>
    /// Entity created twice by CreateQustionLine, once above and once below the centre.
    /// </summary>
    const string enityMusicLineSide = "enityMusicLineSide";

    /// <summary>
    /// Effect spawned at the shooter before an aimed burst; CallLongKeepShoot spawns it again
    /// before shots 3 and 6.
    /// </summary>
    const string mEffectWaveBlueTip = "mEffectWaveBlueTip";




    /// <summary>
    /// Five points with y between 4 and 7, x from -10 to 10. IAttackMode_00 passes them to
    /// AutoCreateEnergySetting while its shooters sit near y = -9, so the points lie on the
    /// opposite half.
    /// </summary>
    Vector2[] allowArray01 = {
        new Vector2(-10, 5),
        new Vector2(-5, 7),
        new Vector2(0, 4),
        new Vector2(5, 7),
        new Vector2(10, 5)
    };
    
    /// <summary>
    /// The five points of allowArray01 with y negated; IAttackMode_03 uses them after moving its
    /// shooters up near y = 9.
    /// </summary>
    Vector2[] allowArray02 = {
        new Vector2(-10, -5),
        new Vector2(-5, -7),
        new Vector2(0, -4),
        new Vector2(5, -7),
        new Vector2(10, -5)
    };



    /// <summary>
    /// The three inner points of allowArray02 followed by the three inner points of allowArray01;
    /// used when the four-corner layout runs without the staves background.
    /// </summary>
    Vector2[] allowArray03 = {
        new Vector2(-5, -7),
        new Vector2(0, -4),
        new Vector2(5, -7),
        new Vector2(-5, 7),
        new Vector2(0, 4),
        new Vector2(5, 7)
    };


    /// <summary>
    /// Six points on the columns x = -5 and x = 2 at y = -3.5, 0 and 3.5; used whenever the staves
    /// background is in play, while the boss is sent to rightPos.
    /// </summary>
    Vector2[] allowArray04 = {
        new Vector2(2, 0),
        new Vector2(-5, 0),
        new Vector2(-5, -3.5f),
        new Vector2(-5, 3.5f),
        new Vector2(2, -3.5f),
        new Vector2(2, 3.5f)
    };

    /// <summary>
    /// Where the boss is sent once a staves background has been created; ClearCurrentBombers sends
    /// it back to the origin.
    /// </summary>
    Vector2 rightPos = new Vector2(8, 0);

    /// <summary>
    /// Shooters addressed by index by the CallFire family. An index at or past Count throws inside
    /// the firing coroutine, so indexes 4 and 5 are only valid after the six-shooter layouts of
    /// IAttackMode_06 and ISkillStarSixBotMode.
    /// </summary>
    List<Bomber> currentBombers = new List<Bomber>();

    /// <summary>
    /// Pattern chosen by the previous ISkillSummonDanceMinionHard run; -1 means none yet, so the
    /// first run may pick any of the three. The value carries over between phases.
    /// </summary>
    int supportIndexMode15 = -1;

    /// <summary>
    /// Staves background bomber. ClearCurrentBombers kills it and sets it to null, and
    /// ISkillStarSixBotMode only creates one when it is null.
    /// </summary>
    Bomber bomberStaves;

    /// <summary>
    /// Pair of line entities at y = 5 and y = -5, created on first need and afterwards only shown
    /// or hidden here.
    /// </summary>
    Enity[] myEnityQusitionLineSide = new Enity[2];

    int skillCount;
    /// <summary>
    /// Stores the boss instance and returns this, so the caller can take the behaviour in the same
    /// expression.
    /// </summary>
    public IBossBehavie SetBehavie(BossMain bossMain)
    {
        boss = bossMain;

        return this;
    }

    /// <summary>
    /// Adds no filtering of its own; the base decides for every box and index.
    /// </summary>
    protected override bool FilterTriggerCoroutine(int boxIndex, int pureIndex)
    {
        return base.FilterTriggerCoroutine(boxIndex, pureIndex);

    }

    public void CustomUpdate()
    {

    }


    /// <summary>
    /// Hides the side lines and then defers to the base handling; currentBombers and bomberStaves
    /// are not touched here.
    /// </summary>
    public override void OnBreaking()
    {
        // 隱藏提問線
        ShowEnityQusitionLineSide(false);
        
        base.OnBreaking();
        
    }

    /// <summary>
    /// If either slot is empty both entities are created anew, so the pair always comes from the
    /// same call. Once both exist the call does nothing, and because ClearCurrentBombers only hides
    /// them, later phases reuse the same pair.
    /// </summary>
    void CreateQustionLine(){

        if(myEnityQusitionLineSide[0] == null || myEnityQusitionLineSide[1] == null)
        {
            myEnityQusitionLineSide[0] = MyGame.m.toolLoadMusicLevel.CreateEnity(enityMusicLineSide, new Vector2(0, 5), null);   
            myEnityQusitionLineSide[1] = MyGame.m.toolLoadMusicLevel.CreateEnity(enityMusicLineSide, new Vector2(0, -5), null);        
        }
    }

    /// <summary>
    /// Null slots are skipped, so a call made before CreateQustionLine has run changes nothing.
    /// </summary>
    void ShowEnityQusitionLineSide(bool b){

        foreach(var e in myEnityQusitionLineSide){
            if(e != null)
                e.gameObject.SetActive(b);
        }

    }

    /// <summary>
    /// Unlocks at once and yields a single frame; no shooters or bullets are touched.
    /// </summary>
    protected override IEnumerator IAttackMode_continueBattle()
    {
        boss.isLockNewAction = false;
        yield return null;

    }

    /// <summary>
    /// Opening phase: StopAndWatchDrama is called with true, the "inBattleStart" lines play, four
    /// shooters spawn along the bottom edge, and after a 1.5 s pause the energy points are set and
    /// StopAndWatchDrama is called with false.
    /// </summary>
    protected override IEnumerator IAttackMode_00()
    {
        MyGame.m.stand.StopAndWatchDrama(true, false, 0);

        // 開場對話
        var showDS = boss.contentDic["inBattleStart"].ToArray();

        MyGame.m.uiBattleMessage.ActivateLineTrack(showDS, false);

        // Polls every MyHash.waitMiniSce until the line track ends, so nothing spawns while the
        // dialogue is still running.
        while (MyGame.m.uiBattleMessage.CheckLineTrackIsRuning())
        {
            yield return MyHash.waitMiniSce;
        }

        // The list starts empty for the fight; nothing is killed here.
        currentBombers.Clear();
        // 生成小搶手
        var tempBombers = new List<Bomber>();
        // Shooters are gathered in a temporary list first so they can be sorted before they become
        // indexable.
        tempBombers.Add(m.FireAdvanced(mBomberPhonographDanceVertical, "Advance", "", new Vector2(-18, -9f)) as Bomber);

        tempBombers.Add(m.FireAdvanced(mBomberPhonographDanceVertical, "Advance", "", new Vector2(17.25f, -8), 0, 0, 0, 0, 0, 0, 1) as Bomber);

        // The 0.025 s staggers mean the sort below uses positions as they stand at sort time, not
        // spawn order.
        yield return new WaitForSeconds(0.025f);
        tempBombers.Add(m.FireAdvanced(mBomberPhonographDanceVertical, "Advance", "", new Vector2(-10f, -9.75f)) as Bomber);

        yield return new WaitForSeconds(0.025f);
        tempBombers.Add(m.FireAdvanced(mBomberPhonographDanceVertical, "Advance", "", new Vector2(9.5f, -10.5f), 0, 0, 0, 0, 0, 0, 1) as Bomber);
        // Sorting by x puts the leftmost shooter at index 0. With spawn x values -18, -10, 9.5 and
        // 17.25, indexes 0 to 3 run left to right, which the firing modes rely on when they pair 0
        // with 3 and 1 with 2.
        currentBombers.AddRange(tempBombers.OrderBy(e=>e.transform.position.x).ToArray());
        yield return new WaitForSeconds(1.5f);


        // Energy points go to allowArray01 on the upper half, away from the bottom-row shooters.
        boss.AutoCreateEnergySetting(true, 1, -1, 0.1f, 0.1f, 0.9f, 0.9f, allowArray01);

        MyGame.m.stand.StopAndWatchDrama(false, false, 0);
        boss.isLockNewAction = false;

        yield return null;
    }

    /// <summary>
    /// Does nothing but unlock.
    /// </summary>
    protected override IEnumerator IAttackMode_01()
    {
        boss.isLockNewAction = false;



        yield return null;
    }




    /// <summary>
    /// currentArgs[0] equal to 0 fires upward with angles near 25 and 155; any other value fires
    /// downward near 335 and 205. The launches of each pair are 0.5 s apart and the rounds 1.25 s
    /// apart, but each shot leaves later still, by its own shooter's trigger delay.
    /// </summary>
    protected override IEnumerator IAttackMode_02()
    {
        // 生成[彈幕]
                
        var isUpward = currentArgs[0] == 0;

        // roll is 0 or 1, because Range with int bounds excludes the upper bound; only the
        // downward branch reads it.
        int roll = UnityEngine.Random.Range(0, 2);
        float angleA, angleB;
        if(isUpward)
        {

            // 順時鐘
            //LU角度, RU角度
            angleA = 25;
            angleB = 155;
            // The outer pair (indexes 0 and 3) opens with angles turned 30 toward the middle: 25 +
            // 30 = 55 on the left and 155 - 30 = 125 on the right. The inner pair then fires at 25
            // and 155, and the next round swaps which pair gets the offset.
            StartCoroutine(CallFireSlow(0, angleA + 30, 3, 15));
            StartCoroutine(CallFireSlow(3, angleB - 30, 3, 15));
            
            yield return new WaitForSeconds(0.5f);
            
            StartCoroutine(CallFireSlow(1, angleA, 3, 15));
            StartCoroutine(CallFireSlow(2, angleB, 3, 15));
            yield return new WaitForSeconds(1.25f);

            // 反時鐘
            StartCoroutine(CallFireSlow(0, angleA, 3, 15));
            StartCoroutine(CallFireSlow(3, angleB, 3, 15));
            
            yield return new WaitForSeconds(0.5f);
            

            StartCoroutine(CallFireSlow(1, angleA + 30, 3, 15));
            StartCoroutine(CallFireSlow(2, angleB - 30, 3, 15));
            yield return new WaitForSeconds(1.25f);


            
            // 順時鐘
            //LU角度, RU角度
            StartCoroutine(CallFireSlow(0, angleA + 30, 3, 15));
            StartCoroutine(CallFireSlow(3, angleB - 30, 3, 15));
            yield return new WaitForSeconds(0.5f);
            
            StartCoroutine(CallFireSlow(1, angleA, 3, 15));
            StartCoroutine(CallFireSlow(2, angleB, 3, 15));
        }
        else
        {
            // 順時鐘
            //LU角度, RU角度
            angleB = 335;
            angleA = 205;
            // Both roll branches fire the same angles and counts. They differ only in index 2's
            // bullet: with roll 0 it uses type 0 in the first round and type 1 in the second; with
            // roll 1 the reverse. Indexes 3 and 1 use type 1 either way.
            if(roll == 0)
            {
                // Downward start angles are 335 - 30 = 305 for the left outer shooter and 205 + 30
                // = 235 for the right, with spreads of -15 and 15 so the two fans open in mirrored
                // directions.
                StartCoroutine(CallFireSlow(0, angleB - 30, 1, -15));
                StartCoroutine(CallFireSlow(3, angleA + 30, 2, 15, 1));
                yield return new WaitForSeconds(0.5f);
                
                StartCoroutine(CallFireSlow(1, angleB, 3, -15));
                StartCoroutine(CallFireSlow(2, angleA, 1, 15));
            }
            else
            {
                StartCoroutine(CallFireSlow(0, angleB - 30, 1, -15));
                StartCoroutine(CallFireSlow(3, angleA + 30, 2, 15, 1));
                yield return new WaitForSeconds(0.5f);
                
                StartCoroutine(CallFireSlow(1, angleB, 3, -15));
                StartCoroutine(CallFireSlow(2, angleA, 1, 15, 1));
            }
            
            yield return new WaitForSeconds(1.25f);



            if(roll == 0)
            {
                // 反時鐘
                StartCoroutine(CallFireSlow(0, angleB, 2, -15));
                StartCoroutine(CallFireSlow(3, angleA, 2, 15));
                yield return new WaitForSeconds(0.5f);

                StartCoroutine(CallFireSlow(1, angleB - 30, 1, -15, 1));
                StartCoroutine(CallFireSlow(2, angleA + 30, 1, 15, 1));
            }
            else
            {
                // 反時鐘
                StartCoroutine(CallFireSlow(0, angleB, 2, -15));
                StartCoroutine(CallFireSlow(3, angleA, 2, 15));
                yield return new WaitForSeconds(0.5f);
                StartCoroutine(CallFireSlow(1, angleB - 30, 1, -15, 1));
                StartCoroutine(CallFireSlow(2, angleA + 30, 1, 15));
            }
            
            
            yield return new WaitForSeconds(1.25f);
            
            // 順時鐘    
            StartCoroutine(CallFireSlow(0, angleB - 30, 3, 15));
            StartCoroutine(CallFireSlow(3, angleA + 30, 2, -15, 1));
            yield return new WaitForSeconds(0.5f);
            
            StartCoroutine(CallFireSlow(1, angleB, 3, 15));
            StartCoroutine(CallFireSlow(2, angleA, 2, -15, 1));

        }

        // The 4.5 s tail outlasts the launches above, which may still be waiting on trigger
        // delays; unlocking does not stop them.
        yield return new WaitForSeconds(4.5f);

        boss.isLockNewAction = false;



        yield return null;
    }


    /// <summary>
    /// Each firing helper calls the shooter's CallTriggerFire and waits for the value it returns
    /// minus 0.47 s (0.45 + 0.02); a return of 1.2, for example, gives a 0.73 s wait. fireCore's
    /// position is read only after that wait, so the volley leaves from where the shooter is at
    /// that moment.
    /// </summary>
    IEnumerator CallFire(int index, float startAngle, int num, float addAngle){

        yield return new WaitForSeconds(currentBombers[index].CallTriggerFire() - 0.45f - 0.02f);
        m.FireAdvanced(mBomberDanceImmediately, "Advance", "", currentBombers[index].fireCore.transform.position, startAngle, num, addAngle, 5f, 8);
    }

    /// <summary>
    /// Same trigger wait as CallFire, then one mBomberDanceImmediatelyB volley tagged
    /// bulletDanceTypeASmall.
    /// </summary>
    IEnumerator CallFireUp(int index, float startAngle, int num, float addAngle){

        yield return new WaitForSeconds(currentBombers[index].CallTriggerFire() - 0.45f - 0.02f);
        m.FireAdvanced(mBomberDanceImmediatelyB, "Advance", bulletDanceTypeASmall, currentBombers[index].fireCore.transform.position, startAngle, num, addAngle, 1f, 16, 2);
    }

    /// <summary>
    /// Body matches CallFireUp; the downward direction comes only from the angles callers pass,
    /// such as 300, 305, 240 or 235.
    /// </summary>
    IEnumerator CallFireDown(int index, float startAngle, int num, float addAngle){

        yield return new WaitForSeconds(currentBombers[index].CallTriggerFire() - 0.45f - 0.02f);
        m.FireAdvanced(mBomberDanceImmediatelyB, "Advance", bulletDanceTypeASmall, currentBombers[index].fireCore.transform.position, startAngle, num, addAngle, 1f, 16, 2);
    }

    /// <summary>
    /// After the same trigger wait, bulletType chooses the bullet. Types 0 and 1 go straight to
    /// fireBehavieManager with the two small dance behaviours, and 2 and 3 go through FireAdvanced
    /// with the two CanKill bombers. Any other value fires nothing.
    /// </summary>
    IEnumerator CallFireSlow(int index, float startAngle, int num, float addAngle, int bulletType = 0){

        yield return new WaitForSeconds(currentBombers[index].CallTriggerFire() - 0.45f - 0.02f);

        switch(bulletType){

            case 0:
                MyGame.m.fireBehavieManager.Fire(MyGame.m.resDataBase.GetFireBehavie(bulletDanceTypeBSmall), currentBombers[index].fireCore.transform.position, startAngle, num, addAngle, 3f, 8);
                break;

            case 1:
                MyGame.m.fireBehavieManager.Fire(MyGame.m.resDataBase.GetFireBehavie(bulletDanceTypeASmall), currentBombers[index].fireCore.transform.position, startAngle, num, addAngle, 3f, 8);
                break;
            
            case 2:

                m.FireAdvanced(mBomberDanceImmediatelyCanKill, "Advance", "", currentBombers[index].fireCore.transform.position, startAngle, num, addAngle, 5f, 8);
                break;

            case 3:

                m.FireAdvanced(mBomberDanceImmediatelyCanKillB, "Advance", "", currentBombers[index].fireCore.transform.position, startAngle, num, addAngle, 5f, 8);
                break;

        }
   
    }

    /// <summary>
    /// Aimed nine-shot burst from one shooter. pickOne is 2 to 5, and shot i is the CanKillB kind
    /// when i equals pickOne or pickOne - 3. So pickOne 4 marks shots 1 and 4, while pickOne 2
    /// marks only shot 2, since i never reaches -1.
    /// </summary>
    IEnumerator CallLongKeepShoot(int index, float startAngle, int num, float addAngle, float aimDis = 7){

        int pickOne = UnityEngine.Random.Range(2, 6);

        yield return new WaitForSeconds(currentBombers[index].CallTriggerFire() - 0.45f - 0.02f);

        // The player is aimed at once, after the first trigger wait, and every later shot in the
        // loop reuses that angle even as the player moves. aimDis goes straight to AimPlayerDir;
        // callers pass 0, 6 or 7.
        var v = m.AimPlayerDir(currentBombers[index].fireCore.transform.position, 100, aimDis);
        var angle = AngleTool.dir2DtoAngleZFlip(v);
        // 基礎範圍
        m.FireBase(mEffectWaveBlueTip, currentBombers[index].fireCore.transform.position, 0, 1, 0, 0, 2);

        m.FireAdvanced(mBomberShootScan, "Advance", null, currentBombers[index].fireCore.transform.position, angle, 1, 0, 20, 6);

        SoundManager.m.Play("bullet_musicNoteBorn", true);
        // Before shots 3 and 6 the warning effect repeats and the loop waits out another trigger
        // cycle of the same shooter; every other shot waits 0.33 s, so the burst comes in three
        // groups of three.
        for(int i = 0; i < 9; i++){

            if(i % 3 == 0 && i != 0){
                m.FireBase(mEffectWaveBlueTip, currentBombers[index].fireCore.transform.position, 0, 1, 0, 0, 2);
                yield return new WaitForSeconds(currentBombers[index].CallTriggerFire() - 0.45f - 0.02f);
            }
            else
                yield return new WaitForSeconds(0.33f);

            if(pickOne == i || pickOne == i + 3)
                m.FireBase(mBomberDanceImmediatelyCanKillB, currentBombers[index].fireCore.transform.position, angle, num, addAngle, 12.5f, 4, 0, 2);
            else
                m.FireBase(mBomberDanceAimTypeD, currentBombers[index].fireCore.transform.position, angle, num, addAngle, 12.5f, 4, 0, 2);
        
        }
        
    }

    
    // 雙層兩種組合方式
    IEnumerator CallShortShoot(int index, float startAngle, int num, float addAngle, float aimDis = 7){

        // pickOne 0 to 2 marks exactly one of the three shots as the CanKillB kind.
        int pickOne = UnityEngine.Random.Range(0, 3);

        // Unlike in CallLongKeepShoot, the warning effect appears before the trigger wait and so
        // before the aim.
        m.FireBase(mEffectWaveBlueTip, currentBombers[index].fireCore.transform.position, 0, 1, 0, 0, 2);

        yield return new WaitForSeconds(currentBombers[index].CallTriggerFire() - 0.45f - 0.02f);

        // Aimed once; all three shots below share this angle and leave 0.33 s apart.
        var v = m.AimPlayerDir(currentBombers[index].fireCore.transform.position, 100, aimDis);
        var angle = AngleTool.dir2DtoAngleZFlip(v);

        m.FireAdvanced(mBomberShootScan, "Advance", null, currentBombers[index].fireCore.transform.position, angle, 1, 0, 20, 6);
        
        SoundManager.m.Play("bullet_musicNoteBorn", true);
        for(int i = 0; i < 3; i++){

            if(pickOne == i)
                m.FireBase(mBomberDanceImmediatelyCanKillB, currentBombers[index].fireCore.transform.position, angle, num, addAngle, 12.5f, 4, 0, 2);
            else
                m.FireBase(mBomberDanceAimTypeD, currentBombers[index].fireCore.transform.position, angle, num, addAngle, 12.5f, 4, 0, 2);
            yield return new WaitForSeconds(0.33f);
        }
    }

    /// <summary>
    /// Moves the four shooters to the top edge. Energy points switch to allowArray02 on the lower
    /// half, the old shooters are killed, and four new ones spawn near y = 9, turned by 180 and
    /// sorted by x as in IAttackMode_00. Staves and side lines are left as they are.
    /// </summary>
    protected override IEnumerator IAttackMode_03()
    {
        boss.AutoCreateEnergySetting(true, 1, -1, 0.1f, 0.1f, 0.9f, 0.9f, allowArray02);

        // 清除
        foreach(var e in currentBombers)
            e.Killed();


        currentBombers.Clear();
        var tempBombers = new List<Bomber>();
        tempBombers.Add(m.FireAdvanced(mBomberPhonographDanceVertical, "Advance", "", new Vector2(-18f, 9.25f), 180, 0, 0, 0, 0, 0, 1) as Bomber);
        
        tempBombers.Add(m.FireAdvanced(mBomberPhonographDanceVertical, "Advance", "", new Vector2(17.25f, 9.75f), 180, 0, 0, 0, 0, 0, 0) as Bomber);

        yield return new WaitForSeconds(0.025f);
        tempBombers.Add(m.FireAdvanced(mBomberPhonographDanceVertical, "Advance", "", new Vector2(-10, 9f), 180, 0, 0, 0, 0, 0, 1) as Bomber);

        yield return new WaitForSeconds(0.025f);
        tempBombers.Add(m.FireAdvanced(mBomberPhonographDanceVertical, "Advance", "", new Vector2(9.5f, 8.5f), 180, 0, 0, 0, 0, 0, 0) as Bomber);
        currentBombers.AddRange(tempBombers.OrderBy(e=>e.transform.position.x).ToArray());
        
        // Together with the next wait this holds the lock for 3.5 s after the sort.
        yield return new WaitForSeconds(1.5f);

        yield return new WaitForSeconds(2f);
        boss.isLockNewAction = false;
        yield return null;
    }



    /// <summary>
    /// currentArgs[0] equal to 1 picks the staves layout with allowArray04 and background; any
    /// other value picks the plain corner layout with allowArray03.
    /// </summary>
    protected override IEnumerator IAttackMode_04()
    {
        // 生成[彈幕]
                
        var isStaveLayout = currentArgs[0] == 1;

        // The clear empties currentBombers, which ISkillStarConnerMode requires before it will
        // spawn anything.
        ClearCurrentBombers();
        
        if(isStaveLayout){
            boss.AutoCreateEnergySetting(true, 1, -1, 0.1f, 0.1f, 0.9f, 0.9f, allowArray04);
            StartCoroutine(ISkillStarConnerMode(true));
        }
        else{
            boss.AutoCreateEnergySetting(true, 1, -1, 0.1f, 0.1f, 0.9f, 0.9f, allowArray03);
            StartCoroutine(ISkillStarConnerMode());

        }

        // Called with false as in IAttackMode_18; here no dialogue comes before it.
        MyGame.m.stand.StopAndWatchDrama(false, false, 0);
        
        // With the background, ISkillStarConnerMode takes about 1.55 s (two 0.025 s staggers, 1 s,
        // 0.5 s) before it starts the boss move, so this 2 s wait outlasts its spawning.
        yield return new WaitForSeconds(2f);
        boss.isLockNewAction = false;



        yield return null;
    }

    /// <summary>
    /// Clears only the list; shooters already in play are not killed. The horizontal shooters are
    /// added in spawn order without sorting: index 0 at (-17.3, 9), 1 at (17.85, -9), 2 at (-17,
    /// -9) and 3 at (17.8, 9), so 0 and 1 are opposite corners, as are 2 and 3.
    /// </summary>
    protected override IEnumerator IAttackMode_05()
    {
        currentBombers.Clear();
        

        currentBombers.Add(m.FireAdvanced(mBomberPhonographDanceHorizon, "Advance", "", new Vector2(-17.3f, 9)) as Bomber);
        
        currentBombers.Add(m.FireAdvanced(mBomberPhonographDanceHorizon, "Advance", "", new Vector2(17.85f, -9), 180) as Bomber);

        yield return new WaitForSeconds(0.25f);
        currentBombers.Add(m.FireAdvanced(mBomberPhonographDanceHorizon, "Advance", "", new Vector2(-17, -9f), 180, 0, 0, 0, 0, 0, 1) as Bomber);

        
        currentBombers.Add(m.FireAdvanced(mBomberPhonographDanceHorizon, "Advance", "", new Vector2(17.8f, 9f), 0, 0, 0, 0, 0, 0, 1) as Bomber);
                
        boss.isLockNewAction = false;
        yield return null;
    }


   /// <summary>
   /// Six-shooter layout with array-less energy settings. The old shooters are killed, four corner
   /// shooters are gathered for sorting, and then two inner bottom shooters are added straight to
   /// the list.
   /// </summary>
   protected override IEnumerator IAttackMode_06()
    {
        boss.AutoCreateEnergySetting(true, 1, -1, 0.1f, 0.1f, 0.9f, 0.9f);

        // 清除
        foreach(var e in currentBombers)
            e.Killed();

        currentBombers.Clear();
        var tempBombers = new List<Bomber>();
        tempBombers.Add(m.FireAdvanced(mBomberPhonographDanceVertical, "Advance", "", new Vector2(-17f, -9f)) as Bomber);
        tempBombers.Add(m.FireAdvanced(mBomberPhonographDanceVertical, "Advance", "", new Vector2(-17.3f, 9f), 180, 0, 0, 0, 0, 0, 1) as Bomber);

        yield return new WaitForSeconds(0.025f);
        tempBombers.Add(m.FireAdvanced(mBomberPhonographDanceVertical, "Advance", "", new Vector2(17.8f, -9f), 0, 0, 0, 0, 0, 0, 1) as Bomber);        

        yield return new WaitForSeconds(0.025f);
        tempBombers.Add(m.FireAdvanced(mBomberPhonographDanceVertical, "Advance", "", new Vector2(17.8f, 9f), 180, 0, 0, 0, 0, 0, 0) as Bomber);

        yield return new WaitForSeconds(0.025f);
        // These two enter before the sorted corners are appended, so they take indexes 0 (x -10)
        // and 1 (x 9.5). The corners follow as indexes 2 to 5, left pair first; OrderBy is stable,
        // so shooters with equal x keep their spawn order.
        currentBombers.Add(m.FireAdvanced(mBomberPhonographDanceVertical, "Advance", "", new Vector2(-10f, -9.75f)) as Bomber);


        yield return new WaitForSeconds(0.025f);
        currentBombers.Add(m.FireAdvanced(mBomberPhonographDanceVertical, "Advance", "", new Vector2(9.5f, -10.5f), 0, 0, 0, 0, 0, 0, 1) as Bomber);
        currentBombers.AddRange(tempBombers.OrderBy(e=>e.transform.position.x).ToArray());
        yield return new WaitForSeconds(1.5f);

        boss.isLockNewAction = false;
        yield return null;
    }

    /// <summary>
    /// One CallFireUp pair from the outer shooters (0 and 3), then 1 s later one from the inner
    /// pair (1 and 2). Upward uses 25 + 30 = 55 and 155 - 30 = 125 with spreads 15 and -15;
    /// downward uses CallFireDown with 305 and 235 and spreads -15 and 15.
    /// </summary>
    protected override IEnumerator IAttackMode_07()
    {
        // 生成[彈幕]
                
        var isUpward = currentArgs[0] == 0;
        if(isUpward){

            // 順時鐘
            //LU角度, RU角度
            float angleA = 25;
            float angleB = 155;


            StartCoroutine(CallFireUp(0, angleA + 30, 3, 15));
            StartCoroutine(CallFireUp(3, angleB - 30, 3, -15));
            yield return new WaitForSeconds(1f);

            // 反時鐘
            StartCoroutine(CallFireUp(1, angleA + 30, 3, 15));
            StartCoroutine(CallFireUp(2, angleB - 30, 3, -15));
        }
        else
        {
            float angleB = 335;
            float angleA = 205;
       

            StartCoroutine(CallFireDown(0, angleB - 30, 3, -15));
            StartCoroutine(CallFireDown(3, angleA + 30, 3, 15));
            yield return new WaitForSeconds(1f);

            // 反時鐘
            StartCoroutine(CallFireDown(1, angleB - 30, 3, -15));
            StartCoroutine(CallFireDown(2, angleA + 30, 3, 15));
        }

        yield return new WaitForSeconds(2f);

        boss.isLockNewAction = false;



        yield return null;
    }

    /// <summary>
    /// Each shooter in turn, 1.5 s apart, fires one single CallFire shot and 0.5 s later a
    /// two-bullet volley from the same start angle. Indexes 0 and 1 share one angle with spread
    /// -12.5, and 2 and 3 share the other with 12.5: upward 60 and 120, downward 300 and 240.
    /// </summary>
    protected override IEnumerator IAttackMode_08()
    {
        // 生成[彈幕]
                
        var isUpward = currentArgs[0] == 0;
        if(isUpward){

            // 順時鐘
            //LU角度, RU角度
            float angleA = 60;
            float angleB = 120;

            StartCoroutine(CallFire(0, angleA, 1, 0));

            yield return new WaitForSeconds(0.5f);
            StartCoroutine(CallFireUp(0, angleA, 2, -12.5f));
            yield return new WaitForSeconds(1f);

            StartCoroutine(CallFire(1, angleA, 1, 0));            
            yield return new WaitForSeconds(0.5f);
            StartCoroutine(CallFireUp(1, angleA, 2, -12.5f));
            yield return new WaitForSeconds(1f);


            StartCoroutine(CallFire(2, angleB, 1, 0));            
            yield return new WaitForSeconds(0.5f);
            StartCoroutine(CallFireUp(2, angleB, 2, 12.5f));
            yield return new WaitForSeconds(1f);

            StartCoroutine(CallFire(3, angleB, 1, 0));            
            yield return new WaitForSeconds(0.5f);
            StartCoroutine(CallFireUp(3, angleB, 2, 12.5f));

        }
        else
        {
            float angleB = 300;
            float angleA = 240;

            StartCoroutine(CallFire(0, angleB, 1, 0));

            yield return new WaitForSeconds(0.5f);
            StartCoroutine(CallFireDown(0, angleB, 2, -12.5f));
            yield return new WaitForSeconds(1f);

            
            StartCoroutine(CallFire(1, angleB, 1, 0));            
            yield return new WaitForSeconds(0.5f);
            StartCoroutine(CallFireDown(1, angleB, 2, -12.5f));
            yield return new WaitForSeconds(1f);


            StartCoroutine(CallFire(2, angleA, 1, 0));            
            yield return new WaitForSeconds(0.5f);
            StartCoroutine(CallFireDown(2, angleA, 2, 12.5f));
            yield return new WaitForSeconds(1f);
            
            StartCoroutine(CallFire(3, angleA, 1, 0));            
            yield return new WaitForSeconds(0.5f);
            StartCoroutine(CallFireDown(3, angleA, 2, 12.5f));

        }

        yield return new WaitForSeconds(2f);

        boss.isLockNewAction = false;



        yield return null;
    }

    /// <summary>
    /// Eight aimed steps go through shooters 0, 1, 2, 3 twice. Each step starts a CallShortShoot
    /// with aimDis 6, waits, then sends a CallFireUp from the same shooter at one of the four
    /// corner angles. The steps take 10 s or 16 s before all four shooters start CallLongKeepShoot
    /// together.
    /// </summary>
    protected override IEnumerator IAttackMode_09()
    {
        float angleA = 25;
        float angleB = 155;
        float angleC = 335;
        float angleD = 205;
        
        int[] fireOrder = {
            0, 1, 2, 3,
            0, 1, 2, 3
        };


        foreach(var index in fireOrder){

            switch(index){

                case 0:
                    StartCoroutine(CallShortShoot(index, angleA, 1, 0, 6));
                    break;

                case 1:
                    StartCoroutine(CallShortShoot(index, angleB, 1, 0, 6));
                    break;
                
                case 2:
                    StartCoroutine(CallShortShoot(index, angleC, 1, 0, 6));
                    break;
                
                case 3:
                    StartCoroutine(CallShortShoot(index, angleD, 1, 0, 6));
                    break;


            }


            // Difficulty 2 or more shortens each step from 2 s to 1.25 s.
            if(MyGame.difficultyValue >= 2)
                yield return new WaitForSeconds(1.25f);
            else
                yield return new WaitForSeconds(2f);
            
            // The angle is drawn independently of the shooter, so a left shooter may fire at 155
            // or 205.
            var roll = UnityEngine.Random.Range(0, 4);
            switch(roll){

                case 0:
                    StartCoroutine(CallFireUp(index, angleA, 1, 0));
                    break;

                case 1:
                    StartCoroutine(CallFireUp(index, angleB, 1, 0));
                    break;
                
                case 2:
                    StartCoroutine(CallFireUp(index, angleC, 1, 0));
                    break;
                
                case 3:
                    StartCoroutine(CallFireUp(index, angleD, 1, 0));
                    break;


            }

        }



        // Shooters 0 to 2 aim with aimDis 0 and shooter 3 with 6. All four bursts run together,
        // and the 5.5 s wait below runs alongside them; unlocking does not stop them.
        StartCoroutine(CallLongKeepShoot(0, angleA, 1, 0, 0));
        StartCoroutine(CallLongKeepShoot(1, angleB, 1, 0, 0));
        StartCoroutine(CallLongKeepShoot(2, angleC, 1, 0, 0));
        StartCoroutine(CallLongKeepShoot(3, angleD, 1, 0, 6));

        yield return new WaitForSeconds(5.5f);

        boss.isLockNewAction = false;
        yield return null;
    }


    /// <summary>
    /// Starts ISkillConnerFire without waiting for it, then unlocks after 2.5 s.
    /// </summary>
    protected override IEnumerator IAttackMode_10()
    {
        

        StartCoroutine(ISkillConnerFire());

        yield return new WaitForSeconds(2.5f);
        boss.isLockNewAction = false;
        yield return null;
    }

    /// <summary>
    /// Here index 0 takes 335, 1 takes 25, 2 takes 155 and 3 takes 205. Cases 0 and 2 mirror each
    /// other: one pair fires five-bullet type-1 fans, and 2 s later the other pair fires volleys of
    /// 2 and 4 bullets with spreads widening through 17.5, 35 and 70. Case 1 fires three rounds
    /// from all four shooters with spreads 20, 40 and 70, 1.25 s apart. Any other value fires
    /// nothing, but the 5 s wait and unlock still run.
    /// </summary>
    protected override IEnumerator IAttackMode_11()
    {
        
        float angleA = 25;
        float angleB = 155;
        float angleC = 335;
        float angleD = 205;

        // 生成[彈幕]
                
        switch((int)currentArgs[0])
        {

            case 0:
                StartCoroutine(CallFireSlow(2, angleB, 5, -40, 1));
                StartCoroutine(CallFireSlow(3, angleD, 5, 40, 1));

                yield return new WaitForSeconds(2f);


                StartCoroutine(CallFireSlow(0, angleC, 2, -17.5f));
                StartCoroutine(CallFireSlow(1, angleA, 4, 17.5f));
                yield return new WaitForSeconds(0.5f);
                StartCoroutine(CallFireSlow(0, angleC, 2, -35));
                StartCoroutine(CallFireSlow(1, angleA, 4, 35));
                yield return new WaitForSeconds(0.5f);
                StartCoroutine(CallFireSlow(0, angleC, 2, -70));
                StartCoroutine(CallFireSlow(1, angleA, 4, 70));

                break;
            case 1:

                float[] angle = {
                    20, 40, 70
                };
                for(int i = 0; i < 3; i++){

                    StartCoroutine(CallFireSlow(0, angleC, 2, -angle[i]));
                    StartCoroutine(CallFireSlow(1, angleA, 2, angle[i]));
                    StartCoroutine(CallFireSlow(2, angleB, 2, -angle[i]));
                    StartCoroutine(CallFireSlow(3, angleD, 2, angle[i]));

                    yield return new WaitForSeconds(1.25f);
                    
                }

                break;
            
            case 2:
                StartCoroutine(CallFireSlow(0, angleC, 5, -40, 1));
                StartCoroutine(CallFireSlow(1, angleA, 5, 40, 1));

                yield return new WaitForSeconds(2f);
                
                StartCoroutine(CallFireSlow(2, angleB, 2, -17.5f, 0));
                StartCoroutine(CallFireSlow(3, angleD, 4, 17.5f, 0));
                yield return new WaitForSeconds(0.5f);
                StartCoroutine(CallFireSlow(2, angleB, 2, -35, 0));
                StartCoroutine(CallFireSlow(3, angleD, 4, 35, 0));
                yield return new WaitForSeconds(0.5f);
                StartCoroutine(CallFireSlow(2, angleB, 2, -70));
                StartCoroutine(CallFireSlow(3, angleD, 4, 70));



                break;

        }
        
        yield return new WaitForSeconds(5f);
        boss.isLockNewAction = false;
        yield return null;
    }


    /// <summary>
    /// Starts ISkillSummonDanceMinionEazy, whose spawns end about 5.7 s in, and holds the lock for
    /// 10 s.
    /// </summary>
    protected override IEnumerator IAttackMode_12()
    {
        StartCoroutine(ISkillSummonDanceMinionEazy());
        
        yield return new WaitForSeconds(10f);

        boss.isLockNewAction = false;

        yield return null;
    }




    /// <summary>
    /// Staves phase after dialogue: array-less energy settings, full clear, the "inBattleContent02"
    /// lines, then walking type A under a looping shake. After that come the six-shooter layout
    /// with background, energy settings with allowArray04, hard minions and aimed bursts.
    /// </summary>
    protected override IEnumerator IAttackMode_13()
    {
        // Energy settings are passed false here and again after the dialogue, and true only once
        // the six-shooter layout has been started.
        boss.AutoCreateEnergySetting(false, 1, -1, 0.1f, 0.1f, 0.9f, 0.9f);

        ClearCurrentBombers();

        yield return new WaitForSeconds(0.75f);

        // 開場對話
        MyGame.m.stand.StopAndWatchDrama(true, false, 0);
        var showDS = boss.contentDic["inBattleContent02"].ToArray();
        MyGame.m.uiBattleMessage.ActivateLineTrack(showDS, false);

        while (MyGame.m.uiBattleMessage.CheckLineTrackIsRuning())
        {
            yield return MyHash.waitMiniSce;
        }

        yield return new WaitForSeconds(1.5f);
        MyGame.m.stand.StopAndWatchDrama(false, false, 0);
        

        boss.AutoCreateEnergySetting(false, 1, -1, 0.1f, 0.1f, 0.9f, 0.9f, allowArray04);

        StartCoroutine(ISkillSummonDanceWalkingTypeA());
        // LoopShakeSet configures the shake, which is switched on 1 s later and off after 7 s
        // more, while the walkers are spawning.
        ShakeManager.LoopShakeSet(1.5f, 10f, 0.5f);
        yield return new WaitForSeconds(1f);
        ShakeManager.LoopShakeOn(true);
       yield return new WaitForSeconds(7f);
        ShakeManager.LoopShakeOff();
        


        // The clear above emptied currentBombers and nulled bomberStaves, so this call spawns all
        // six shooters and the mBgStavesAdvance background. It is started, not awaited; the 1.5 s
        // wait lets its spawns (about 0.1 s) finish before indexes 2 to 5 are used.
        StartCoroutine(ISkillStarSixBotMode(true));
        yield return new WaitForSeconds(1.5f);
        
        boss.AutoCreateEnergySetting(true, 1, -1, 0.1f, 0.1f, 0.9f, 0.9f, allowArray04);

        StartCoroutine(ISkillSummonDanceMinionHard());

        // Difficulty 2 or more fires bursts from indexes 2, 3, 4 and 5 (the four corners), 3.75 s
        // apart, 15 s in all. Below that comes a 5 s pause and then only 4 and 5, again 15 s in
        // all.
        if(MyGame.difficultyValue >= 2){
            for(int i = 0; i < 4; i++){
                
                StartCoroutine(CallShortShoot(2 + i, 0, 1, 0, 2.5f));
                yield return new WaitForSeconds(3.75f);
                
            }
        }
        else
        {

            yield return new WaitForSeconds(5f);
            
            StartCoroutine(CallShortShoot(4, 0, 1, 0, 2.5f));
            yield return new WaitForSeconds(5);

            StartCoroutine(CallShortShoot(5, 0, 1, 0, 2.5f));
            yield return new WaitForSeconds(5);
        }
 

        boss.isLockNewAction = false;
        yield return null;

    }

    /// <summary>
    /// Same sequence as IAttackMode_13 without the dialogue or the first energy call, using walking
    /// type B and an 8 s shake.
    /// </summary>
    protected override IEnumerator IAttackMode_14()
    {

        ClearCurrentBombers();

        yield return new WaitForSeconds(0.75f);


        boss.AutoCreateEnergySetting(false, 1, -1, 0.1f, 0.1f, 0.9f, 0.9f, allowArray04);

        StartCoroutine(ISkillSummonDanceWalkingTypeB());
        ShakeManager.LoopShakeSet(1.5f, 10f, 0.5f);
        yield return new WaitForSeconds(1f);
        ShakeManager.LoopShakeOn(true);
        yield return new WaitForSeconds(8f);
        ShakeManager.LoopShakeOff();
        

        StartCoroutine(ISkillStarSixBotMode(true));
        yield return new WaitForSeconds(1.5f);
                
        boss.AutoCreateEnergySetting(true, 1, -1, 0.1f, 0.1f, 0.9f, 0.9f, allowArray04);

        StartCoroutine(ISkillSummonDanceMinionHard());

        if(MyGame.difficultyValue >= 2){
            for(int i = 0; i < 4; i++){
                
                StartCoroutine(CallShortShoot(2 + i, 0, 1, 0, 2.5f));
                yield return new WaitForSeconds(3.75f);
                
            }
        }
        else
        {

            yield return new WaitForSeconds(5f);
            
            StartCoroutine(CallShortShoot(4, 0, 1, 0, 2.5f));
            yield return new WaitForSeconds(5);

            StartCoroutine(CallShortShoot(5, 0, 1, 0, 2.5f));
            yield return new WaitForSeconds(5);
        }

        boss.isLockNewAction = false;
        yield return null;

    }

    

   /// <summary>
   /// Same as IAttackMode_14, but walking type C or D is picked with equal chance and the shake
   /// lasts 7 s.
   /// </summary>
   protected override IEnumerator IAttackMode_15()
    {
    
        ClearCurrentBombers();

        yield return new WaitForSeconds(0.75f);



        boss.AutoCreateEnergySetting(false, 1, -1, 0.1f, 0.1f, 0.9f, 0.9f, allowArray04);

        var r = UnityEngine.Random.Range(0, 2);
        if( r == 0)
            StartCoroutine(ISkillSummonDanceWalkingTypeC());
        else
            StartCoroutine(ISkillSummonDanceWalkingTypeD());

        ShakeManager.LoopShakeSet(1.5f, 10f, 0.5f);
        yield return new WaitForSeconds(1f);
        ShakeManager.LoopShakeOn(true);
        yield return new WaitForSeconds(7f);
        ShakeManager.LoopShakeOff();
        
        StartCoroutine(ISkillStarSixBotMode(true));
        yield return new WaitForSeconds(1.5f);
        
        boss.AutoCreateEnergySetting(true, 1, -1, 0.1f, 0.1f, 0.9f, 0.9f, allowArray04);
        StartCoroutine(ISkillSummonDanceMinionHard());

        if(MyGame.difficultyValue >= 2){
            for(int i = 0; i < 4; i++){
                
                StartCoroutine(CallShortShoot(2 + i, 0, 1, 0, 2.5f));
                yield return new WaitForSeconds(3.75f);
                
            }
        }
        else
        {

            yield return new WaitForSeconds(5f);
            
            StartCoroutine(CallShortShoot(4, 0, 1, 0, 2.5f));
            yield return new WaitForSeconds(5);

            StartCoroutine(CallShortShoot(5, 0, 1, 0, 2.5f));
            yield return new WaitForSeconds(5);
        }
        


        boss.isLockNewAction = false;
        yield return null;

    }


    /// <summary>
    /// Upward (currentArgs[0] == 0) runs four rounds, one per shooter 0 to 3. Each round starts a
    /// CallLongKeepShoot at aimDis 7, waits 2 s, then fires two single shots at 90, 1.5 s apart,
    /// from the shooters named by the next two shuffled entries. Four 5 s rounds plus the 1.5 s
    /// tail hold the lock for 21.5 s.
    /// </summary>
    protected override IEnumerator IAttackMode_16()
    {
        // 生成[彈幕]
                
        var isUpward = currentArgs[0] == 0;
        if(isUpward)
        {

            // 順時鐘
            //LU角度, RU角度
            float angleA = 25;
            float angleB = 155;

            // Each index appears twice in the array handed to ShuffleIntList; round i reads
            // entries 2i and 2i + 1 of the result.
            var a = new int[]{
                        0, 1, 2, 3,
                        0, 1, 2, 3
            };
            var shuffle = m.ShuffleIntList(a);
            for(int i = 0; i < 4; i++){

                switch(i){
                    case 0:
                        StartCoroutine(CallLongKeepShoot(i, angleA + 30, 1, 0, 7));
                        break;
                    case 1:
                        StartCoroutine(CallLongKeepShoot(i, angleA + 30, 1, 0, 7));
                        break;
                    case 2:
                        StartCoroutine(CallLongKeepShoot(i, angleB - 30, 1, 0, 7));
                        break;

                    case 3:
                        StartCoroutine(CallLongKeepShoot(i, angleB - 30, 1, 0, 7));
                        break;

                    
                }

                yield return new WaitForSeconds(2f);
                for(int k = 0; k < 2; k++)
                {
                    StartCoroutine(CallFireUp(shuffle[i * 2 + k], 90, 1, 0));
                    // On difficulty 2 or more the mirrored shooter fires too: 3 - index maps 0 to
                    // 3 and 1 to 2.
                    if(MyGame.difficultyValue >= 2)
                        StartCoroutine(CallFireUp(3 - shuffle[i * 2 + k], 90, 1, 0));

                    yield return new WaitForSeconds(1.5f);

                }
            }


            yield return new WaitForSeconds(1.5f);

        }
        else
        {
            // Downward: each of the eight shuffled entries starts a CallShortShoot from that
            // shooter, then 1.5 s later a straight-down shot (270) from it and, on difficulty 2 or
            // more, from its mirror 3 - index. Eight 1.5 s steps plus the tail give 13.5 s.
            float angleB = 335;
            float angleA = 205;

            int[] shuffleB = {
                        0, 1, 2, 3,
                        0, 1, 2, 3
            };
            var shuffle = m.ShuffleIntList(shuffleB);
            for(int i = 0; i < shuffle.Length; i++){

                var index = shuffle[i];
                switch(index){

                    case 0:
                        StartCoroutine(CallShortShoot(index, angleB + 30, 1, 0, 7));
                        break;
                    case 1:
                        StartCoroutine(CallShortShoot(index, angleB + 30, 1, 0, 7));
                        break;

                    case 2:
                        StartCoroutine(CallShortShoot(index, angleA - 30, 1, 0, 7));
                        break;

                    case 3:
                        StartCoroutine(CallShortShoot(index, angleA - 30, 1, 0, 7));
                        break;

                    
                }

                yield return new WaitForSeconds(1.5f);

                StartCoroutine(CallFireUp(index, 270, 1, 0));
                if(MyGame.difficultyValue >= 2)
                    StartCoroutine(CallFireUp(3 - index, 270, 1, 0));
                
            }


            yield return new WaitForSeconds(1.5f);
            

        }
        
        boss.isLockNewAction = false;
        yield return null;

    }

    /// <summary>
    /// Runs ISkillSummonDanceMinionEazy02 alongside two rounds of aimed bursts from indexes 2 and
    /// 3. On difficulty 2 or more each round waits 4 s, then both shooters fire 1 s apart in an
    /// order set by a coin flip, 10 s in all.
    /// </summary>
    protected override IEnumerator IAttackMode_17()
    {
   
        StartCoroutine(ISkillSummonDanceMinionEazy02());

        if(MyGame.difficultyValue >= 2){
            for(int i = 0; i < 2; i++){

                var roll = UnityEngine.Random.Range(0, 2);
                switch(roll){

                    case 0:
                        yield return new WaitForSeconds(4f);
                        StartCoroutine(CallShortShoot(2, 0, 1, 0, 2.5f));
                        yield return new WaitForSeconds(1);
                        StartCoroutine(CallShortShoot(3, 0, 1, 0, 2.5f));

                        break;
                    
                    case 1:
                        yield return new WaitForSeconds(4f);
                        StartCoroutine(CallShortShoot(3, 0, 1, 0, 2.5f));
                        yield return new WaitForSeconds(1);
                        StartCoroutine(CallShortShoot(2, 0, 1, 0, 2.5f));
                        break;
                        

                }

            } 
        } 
        else
        {

            for(int i = 0; i < 2; i++){

                // Range(2, 4) gives 2 or 3, so each 5 s round fires one of the two at random.
                var roll = UnityEngine.Random.Range(2, 4);
                yield return new WaitForSeconds(5f);
                StartCoroutine(CallShortShoot(roll, 0, 1, 0, 2.5f));

            }
        }

        boss.isLockNewAction = false;
        yield return null;

    }




    /// <summary>
    /// Like IAttackMode_04, but preceded by the "inBattleContent01" dialogue. Energy settings are
    /// passed false before the clear, and the layout choice is read from currentArgs[0] before any
    /// waiting.
    /// </summary>
    protected override IEnumerator IAttackMode_18()
    {
        boss.AutoCreateEnergySetting(false, 1, -1, 0.1f, 0.1f, 0.9f, 0.9f);

        var isbomberStave = currentArgs[0] == 1;

        ClearCurrentBombers();
        // 開場對話
        MyGame.m.stand.StopAndWatchDrama(true, false, 0);
        var showDS = boss.contentDic["inBattleContent01"].ToArray();
        MyGame.m.uiBattleMessage.ActivateLineTrack(showDS, false);
        
        while (MyGame.m.uiBattleMessage.CheckLineTrackIsRuning())
        {
            yield return MyHash.waitMiniSce;
        }

 
        if(isbomberStave){
            boss.AutoCreateEnergySetting(true, 1, -1, 0.1f, 0.1f, 0.9f, 0.9f, allowArray04);
            StartCoroutine(ISkillStarConnerMode(true));

        }
        else{
            boss.AutoCreateEnergySetting(true, 1, -1, 0.1f, 0.1f, 0.9f, 0.9f, allowArray03);
            StartCoroutine(ISkillStarConnerMode());

        }

        MyGame.m.stand.StopAndWatchDrama(false, false, 0);
        
        yield return new WaitForSeconds(2f);
        boss.isLockNewAction = false;

        yield return null;
    }

    /// <summary>
    /// Kills every listed shooter and the staves background, then empties both so the layout
    /// routines will spawn anew. The side lines are hidden, not destroyed, so CreateQustionLine
    /// reuses them.
    /// </summary>
    void ClearCurrentBombers(){
        
        foreach(var e in currentBombers)
            e.Killed();
        currentBombers.Clear();

        if(bomberStaves != null){
            bomberStaves.Killed();
            bomberStaves = null;
        }

        // The cast drops z, so the boss is moved only when its x or y differs from zero.
        if((Vector2)boss.transform.position != Vector2.zero)
            boss.MoveTo(Vector2.zero, 2, true, 1, true);

        
        ShowEnityQusitionLineSide(false);

    }

    /// <summary>
    /// Four-corner layout. It runs only when currentBombers is empty; otherwise it yields one frame
    /// and does nothing. The corners are sorted by x, so indexes 0 and 1 are the left pair and 2
    /// and 3 the right pair.
    /// </summary>
    IEnumerator ISkillStarConnerMode(bool needBg = false){

        if(currentBombers.Count == 0){

            var tempBombers = new List<Bomber>();
            tempBombers.Add(m.FireAdvanced(mBomberPhonographDanceVertical, "Advance", "", new Vector2(-17, -9)) as Bomber);
            tempBombers.Add(m.FireAdvanced(mBomberPhonographDanceVertical, "Advance", "", new Vector2(-17.3f, 9f), 180, 0, 0, 0, 0, 0, 1) as Bomber);

            yield return new WaitForSeconds(0.025f);
            tempBombers.Add(m.FireAdvanced(mBomberPhonographDanceVertical, "Advance", "", new Vector2(17.8f, -9f), 0, 0, 0, 0, 0, 0, 1) as Bomber);        

            yield return new WaitForSeconds(0.025f);
            tempBombers.Add(m.FireAdvanced(mBomberPhonographDanceVertical, "Advance", "", new Vector2(17.8f, 9f), 180) as Bomber);

            currentBombers.AddRange(tempBombers.OrderBy(e=>e.transform.position.x).ToArray());
            tempBombers = null;
            
            // With needBg, after 1 s the side lines are created or reused and shown, and the
            // mBgStaves background spawns at the origin and is stored in bomberStaves. 0.5 s later
            // the boss heads for rightPos.
            if(needBg){

                
                yield return new WaitForSeconds(1f);

                // 生成提問線
                CreateQustionLine();
                ShowEnityQusitionLineSide(true);

                // 音樂譜背景
                bomberStaves = m.FireAdvanced(mBgStaves, "Advance", "", Vector2.zero) as Bomber;

                yield return new WaitForSeconds(0.5f);

                boss.MoveTo(rightPos, 2.5f, true, 1, true);
            }

        }
        else{
            yield return null;
        }
    }

    /// <summary>
    /// Gives the same six-shooter order as IAttackMode_06: the two inner bottom shooters take
    /// indexes 0 and 1 and the four sorted corners 2 to 5. Runs only when currentBombers is empty.
    /// </summary>
    IEnumerator ISkillStarSixBotMode(bool needBg = false){

        if(currentBombers.Count == 0){

            var tempBombers = new List<Bomber>();
            tempBombers.Add(m.FireAdvanced(mBomberPhonographDanceVertical, "Advance", "", new Vector2(-17f, -9f)) as Bomber);
            tempBombers.Add(m.FireAdvanced(mBomberPhonographDanceVertical, "Advance", "", new Vector2(-17.3f, 9f), 180, 0, 0, 0, 0, 0, 1) as Bomber);


            yield return new WaitForSeconds(0.025f);
            tempBombers.Add(m.FireAdvanced(mBomberPhonographDanceVertical, "Advance", "", new Vector2(17.8f, -9f), 0, 0, 0, 0, 0, 0, 1) as Bomber);        

            yield return new WaitForSeconds(0.025f);
            tempBombers.Add(m.FireAdvanced(mBomberPhonographDanceVertical, "Advance", "", new Vector2(17.8f, 9f), 180) as Bomber);

            yield return new WaitForSeconds(0.025f);
            currentBombers.Add(m.FireAdvanced(mBomberPhonographDanceVertical, "Advance", "", new Vector2(-10f, -9.75f)) as Bomber);

            yield return new WaitForSeconds(0.025f);
            currentBombers.Add(m.FireAdvanced(mBomberPhonographDanceVertical, "Advance", "", new Vector2(9.5f, -10.5f), 0, 0, 0, 0, 0, 0, 1) as Bomber);
            currentBombers.AddRange(tempBombers.OrderBy(e=>e.transform.position.x).ToArray());
            tempBombers = null;


            // The background is added only when none exists, so a staves bomber from an earlier
            // layout is kept instead of a second one being made.
            if(needBg && bomberStaves == null){

                
                yield return new WaitForSeconds(1f);

                // 生成提問線
                CreateQustionLine();
                ShowEnityQusitionLineSide(true);

                // 音樂譜背景
                bomberStaves = m.FireAdvanced(mBgStavesAdvance, "Advance", "", Vector2.zero) as Bomber;

                yield return new WaitForSeconds(0.5f);

                boss.MoveTo(rightPos, 2.5f, true, 1, true);
            }

        }
        else{
            yield return null;
        }
    }
    /// <summary>
    /// Five rounds, 2 s apart, from the corner shooters at indexes 2 to 5, so it needs the
    /// six-shooter layout. Indexes 2 and 5 share a spread drawn from the first three entries (10,
    /// 20 or 30) with opposite signs. Indexes 3 and 4 take their spread from the round number, also
    /// mirrored.
    /// </summary>
    IEnumerator ISkillConnerOutSideFire(){
 
        float angleA = 0;
        float angleB = 180;
        float angleC = 0;
        float angleD = 180;
        float[] angle = {
            10, 20, 30, 40
        };
        for(int i = 0; i < 5; i++){

            var combo = UnityEngine.Random.Range(0, 3);
            StartCoroutine(CallFire(2, angleC, 2, -angle[combo]));

            StartCoroutine(CallFire(3, angleA, 2, angle[i]));
            StartCoroutine(CallFire(4, angleB, 2, -angle[i]));
            StartCoroutine(CallFire(5, angleD, 2, angle[combo]));

            yield return new WaitForSeconds(2f);
        }

    }

    /// <summary>
    /// One two-bullet type-0 volley from each of the four shooters, with spreads of plus or minus
    /// 60 and the same index-to-angle pairing as IAttackMode_11. The 1 s wait only delays this
    /// coroutine's end; the volleys are already started.
    /// </summary>
    IEnumerator ISkillConnerFire(){

        float angleA = 25;
        float angleB = 155;
        float angleC = 335;
        float angleD = 205;

        StartCoroutine(CallFireSlow(0, angleC, 2, -60, 0));
        StartCoroutine(CallFireSlow(1, angleA, 2, 60, 0));
        StartCoroutine(CallFireSlow(2, angleB, 2, -60, 0));
        StartCoroutine(CallFireSlow(3, angleD, 2, 60, 0));
        yield return new WaitForSeconds(1f);
    }

    /// <summary>
    /// Nine walkers in three waves of three, separated by 2.5 s and 1 s. Each is placed at an
    /// offset from the origin (20, -20); the second, for example, starts at (-10.5 + 20, -10.62 -
    /// 20) = (9.5, -30.62). Below difficulty 2 each walker gets 4 bullets at 90 instead of 8 at 45,
    /// so bulletNum times addAngle stays 360.
    /// </summary>
    IEnumerator ISkillSummonDanceWalkingTypeA(){

        float rtPosX = 20;
        float rtPosY = -20;

        float speedType01 = 7.5f;
        float speedType02 = 9f;

        float addAngle = 45;
        int bulletNum = 8;


        float speed = 6;
        float lifeTime = 8;

        string bulletTag = "";


        // The starting tag and speed values are overwritten here; the calls receive
        // bulletTypeNormal and speeds 11 and 12.
        bulletTag = bulletTypeNormal;

        speedType01 = 11;
        speedType02 = 12;



        if(MyGame.difficultyValue < 2){

            addAngle = 90;
            bulletNum = 4;

        }


        // Every walker in this routine gets the trailing arguments 1, -1, 135; only the last
        // argument switches between speedType01 and speedType02.
        m.FireAdvanced(mBomberPhonographDanceWalk, "Advance", bulletTag, new Vector2(0f + rtPosX, 0f + rtPosY), 0, bulletNum, addAngle, speed, lifeTime, 5, 1, -1, 135, speedType01);
        m.FireAdvanced(mBomberPhonographDanceWalk, "Advance", bulletTag, new Vector2(-10.5f + rtPosX, -10.62f + rtPosY), 0, bulletNum, addAngle, speed, lifeTime, 5, 1, -1, 135, speedType02);
        m.FireAdvanced(mBomberPhonographDanceWalk, "Advance", bulletTag, new Vector2(13f + rtPosX, 8.3f + rtPosY), 0, bulletNum, addAngle, speed, lifeTime, 5, 1, -1, 135, speedType02);
        yield return new WaitForSeconds(2.5f);
        
        m.FireAdvanced(mBomberPhonographDanceWalk, "Advance", bulletTag, new Vector2(9.28f + rtPosX, -0.97f + rtPosY), 0, bulletNum, addAngle, speed, lifeTime, 5, 1, -1, 135, speedType02);
        m.FireAdvanced(mBomberPhonographDanceWalk, "Advance", bulletTag, new Vector2(8.16f + rtPosX, 9.58f + rtPosY), 0, bulletNum, addAngle, speed, lifeTime, 5, 1, -1, 135, speedType01);
        m.FireAdvanced(mBomberPhonographDanceWalk, "Advance", bulletTag, new Vector2(-6.95f + rtPosX, -7.07f + rtPosY), 0, bulletNum, addAngle, speed, lifeTime, 5, 1, -1, 135, speedType02);
        yield return new WaitForSeconds(1f);

        m.FireAdvanced(mBomberPhonographDanceWalk, "Advance", bulletTag, new Vector2(10.33f + rtPosX, 2.58f + rtPosY), 0, bulletNum, addAngle, speed, lifeTime, 5, 1, -1, 135, speedType02);
        m.FireAdvanced(mBomberPhonographDanceWalk, "Advance", bulletTag, new Vector2(11.14f + rtPosX, -9.79f + rtPosY), 0, bulletNum, addAngle, speed, lifeTime, 5, 1, -1, 135, speedType02);
        m.FireAdvanced(mBomberPhonographDanceWalk, "Advance", bulletTag, new Vector2(-6.3f + rtPosX, -12.08f + rtPosY), 0, bulletNum, addAngle, speed, lifeTime, 5, 1, -1, 135, speedType01);

    }

    /// <summary>
    /// Mirror of type A: origin (-20, -20), x offsets negated, and trailing arguments 0, -1, 45
    /// instead of 1, -1, 135.
    /// </summary>
    IEnumerator ISkillSummonDanceWalkingTypeB(){

        float rtPosX = -20;
        float rtPosY = -20;
        
        float speedType01 = 7.5f;
        float speedType02 = 9f;

        float addAngle = 45;
        int bulletNum = 8;


        float speed = 6;
        float lifeTime = 8;
        
        string bulletTag = "";


        bulletTag = bulletTypeNormal;

        speedType01 = 11;
        speedType02 = 12;


        if(MyGame.difficultyValue < 2){

            addAngle = 90;
            bulletNum = 4;

        }

        m.FireAdvanced(mBomberPhonographDanceWalk, "Advance", bulletTag, new Vector2(0f + rtPosX, 0f + rtPosY), 0, bulletNum, addAngle, speed, lifeTime, 5, 0, -1, 45, speedType01);
        m.FireAdvanced(mBomberPhonographDanceWalk, "Advance", bulletTag, new Vector2(10.5f + rtPosX, -10.62f + rtPosY), 0, bulletNum, addAngle, speed, lifeTime, 5, 0, -1, 45, speedType02);
        m.FireAdvanced(mBomberPhonographDanceWalk, "Advance", bulletTag, new Vector2(-13f + rtPosX, 8.3f + rtPosY), 0, bulletNum, addAngle, speed, lifeTime, 5, 0, -1, 45, speedType02);
        yield return new WaitForSeconds(2.5f);
        
        m.FireAdvanced(mBomberPhonographDanceWalk, "Advance", bulletTag, new Vector2(-9.28f + rtPosX, -0.97f + rtPosY), 0, bulletNum, addAngle, speed, lifeTime, 5, 0, -1, 45, speedType02);
        m.FireAdvanced(mBomberPhonographDanceWalk, "Advance", bulletTag, new Vector2(-8.16f + rtPosX, 9.58f + rtPosY), 0, bulletNum, addAngle, speed, lifeTime, 5, 0, -1, 45, speedType01);
        m.FireAdvanced(mBomberPhonographDanceWalk, "Advance", bulletTag, new Vector2(6.95f + rtPosX, -7.07f + rtPosY), 0, bulletNum, addAngle, speed, lifeTime, 5, 0, -1, 45, speedType02);
        yield return new WaitForSeconds(1f);
        m.FireAdvanced(mBomberPhonographDanceWalk, "Advance", bulletTag, new Vector2(-10.33f + rtPosX, 2.58f + rtPosY), 0, bulletNum, addAngle, speed, lifeTime, 5, 0, -1, 45, speedType02);
        m.FireAdvanced(mBomberPhonographDanceWalk, "Advance", bulletTag, new Vector2(6.3f + rtPosX, -12.08f + rtPosY), 0, bulletNum, addAngle, speed, lifeTime, 5, 0, -1, 45, speedType01);
        m.FireAdvanced(mBomberPhonographDanceWalk, "Advance", bulletTag, new Vector2(6.3f + rtPosX, -12.08f + rtPosY), 0, bulletNum, addAngle, speed, lifeTime, 5, 0, -1, 45, speedType01);
        
      
    }

     /// <summary>
     /// Five walkers alternating sides. Those from x = 20 get the type-A arguments (1, -1, 135) and
     /// those from x = -20 the type-B ones (0, -1, 45). Waits are 1, 1.5, 1.25 and 1 s, and the
     /// start points are (20, -20), (-20, -30), (20, -11.7), (-20, -18) and (20, -6).
     /// </summary>
     IEnumerator ISkillSummonDanceWalkingTypeC(){

        float rtPosRightX = 20;
        float rtPosLeftX = -20;
        float rtPosY = -20;
        
        float speedType01 = 7.5f;
        float speedType02 = 9f;

        float addAngle = 45;
        int bulletNum = 8;


        float speed = 6;
        float lifeTime = 8;
        
        string bulletTag = "";


        bulletTag = bulletTypeNormal;

        speedType01 = 11;
        speedType02 = 12;


        if(MyGame.difficultyValue < 2){

            addAngle = 90;
            bulletNum = 4;

        }


        m.FireAdvanced(mBomberPhonographDanceWalk, "Advance", bulletTag, new Vector2(0f + rtPosRightX, 0f + rtPosY), 0, bulletNum, addAngle, speed, lifeTime, 5, 1, -1, 135, speedType01);
        
        yield return new WaitForSeconds(1f);
        m.FireAdvanced(mBomberPhonographDanceWalk, "Advance", bulletTag, new Vector2(0f + rtPosLeftX, -10f + rtPosY), 0, bulletNum, addAngle, speed, lifeTime, 5, 0, -1, 45, speedType02);
        yield return new WaitForSeconds(1.5f);
        m.FireAdvanced(mBomberPhonographDanceWalk, "Advance", bulletTag, new Vector2(0f + rtPosRightX, 8.3f + rtPosY), 0, bulletNum, addAngle, speed, lifeTime, 5, 1, -1, 135, speedType02);
        yield return new WaitForSeconds(1.25f);
        m.FireAdvanced(mBomberPhonographDanceWalk, "Advance", bulletTag, new Vector2(0f + rtPosLeftX, 2f + rtPosY), 0, bulletNum, addAngle, speed, lifeTime, 5, 0, -1, 45, speedType02);

        yield return new WaitForSeconds(1f);
        m.FireAdvanced(mBomberPhonographDanceWalk, "Advance", bulletTag, new Vector2(0f + rtPosRightX, 14f + rtPosY), 0, bulletNum, addAngle, speed, lifeTime, 5, 1, -1, 135, speedType01);
      
    }


    /// <summary>
    /// Six walkers spawn on sides left, right, right, left, right, left, each with the arguments of
    /// its side. Gaps are 0.5, 1.5, 1, 1.5 and 1 s, and the start y values are -32, -33, -16, -28,
    /// -7 and -9.
    /// </summary>
    IEnumerator ISkillSummonDanceWalkingTypeD(){

        float rtPosRightX = 20;
        float rtPosLeftX = -20;
        float rtPosY = -20;
        
        float speedType01 = 7.5f;
        float speedType02 = 9f;

        float addAngle = 45;
        int bulletNum = 8;


        float speed = 6;
        float lifeTime = 8;
        
        string bulletTag = "";


        bulletTag = bulletTypeNormal;
        speedType01 = 11;
        speedType02 = 12;

        if(MyGame.difficultyValue < 2){

            addAngle = 90;
            bulletNum = 4;

        }

        m.FireAdvanced(mBomberPhonographDanceWalk, "Advance", bulletTag, new Vector2(0f + rtPosLeftX, -12f + rtPosY), 0, bulletNum, addAngle, speed, lifeTime, 5, 0, -1, 45, speedType02);
        yield return new WaitForSeconds(.5f);
        m.FireAdvanced(mBomberPhonographDanceWalk, "Advance", bulletTag, new Vector2(0f + rtPosRightX, -13f + rtPosY), 0, bulletNum, addAngle, speed, lifeTime, 5, 1, -1, 135, speedType02);


        yield return new WaitForSeconds(1.5f);
        m.FireAdvanced(mBomberPhonographDanceWalk, "Advance", bulletTag, new Vector2(0f + rtPosRightX, 4f + rtPosY), 0, bulletNum, addAngle, speed, lifeTime, 5, 1, -1, 135, speedType02);
        yield return new WaitForSeconds(1f);
        m.FireAdvanced(mBomberPhonographDanceWalk, "Advance", bulletTag, new Vector2(0f + rtPosLeftX, -8f + rtPosY), 0, bulletNum, addAngle, speed, lifeTime, 5, 0, -1, 45, speedType01);
        yield return new WaitForSeconds(1.5f);
        m.FireAdvanced(mBomberPhonographDanceWalk, "Advance", bulletTag, new Vector2(0f + rtPosRightX, 13f + rtPosY), 0, bulletNum, addAngle, speed, lifeTime, 5, 1, -1, 135, speedType02);
        yield return new WaitForSeconds(1f);
        m.FireAdvanced(mBomberPhonographDanceWalk, "Advance", bulletTag, new Vector2(0f + rtPosLeftX, 11f + rtPosY), 0, bulletNum, addAngle, speed, lifeTime, 5, 0, -1, 45, speedType01);
 

      
    }


    /// <summary>
    /// Eleven minions from x = 18.5, turned 180, with speed 2 and bomber speed 7. Six come at y 0,
    /// 2, 4, -4, -2, 0 half a second apart; after a 1.5 s pause come -2, 2 and 0, then two more at
    /// 0 after 0.35 s gaps. The last spawn lands 5.7 s after the first.
    /// </summary>
    IEnumerator ISkillSummonDanceMinionEazy(){

        float speed = 2;
        float bomberSpeed = 7;
        float setX = 18.5f;

        m.FireAdvanced(mBomberMinionDance, "Advance", "", new Vector2(setX, 0), 180, 1, 0, speed, 8, 1, 0, 10, 180, bomberSpeed); 
        yield return new WaitForSeconds(0.5f);
        m.FireAdvanced(mBomberMinionDance, "Advance", "", new Vector2(setX, 2), 180, 1, 0, speed, 8, 1, 0, 10, 180, bomberSpeed); 
        yield return new WaitForSeconds(0.5f);
        m.FireAdvanced(mBomberMinionDance, "Advance", "", new Vector2(setX, 4), 180, 1, 0, speed, 8, 1, 0, 10, 180, bomberSpeed); 

        yield return new WaitForSeconds(0.5f);
        m.FireAdvanced(mBomberMinionDance, "Advance", "", new Vector2(setX, -4), 180, 1, 0, speed, 8, 1, 0, 10, 180, bomberSpeed); 
        yield return new WaitForSeconds(0.5f);
        m.FireAdvanced(mBomberMinionDance, "Advance", "", new Vector2(setX, -2), 180, 1, 0, speed, 8, 1, 0, 10, 180, bomberSpeed); 
        yield return new WaitForSeconds(0.5f);
        m.FireAdvanced(mBomberMinionDance, "Advance", "", new Vector2(setX, 0), 180, 1, 0, speed, 8, 1, 0, 10, 180, bomberSpeed); 
        yield return new WaitForSeconds(1.5f);


        m.FireAdvanced(mBomberMinionDance, "Advance", "", new Vector2(setX, -2), 180, 1, 0, speed, 8, 1, 0, 10, 180, bomberSpeed); 
        yield return new WaitForSeconds(0.5f);
        m.FireAdvanced(mBomberMinionDance, "Advance", "", new Vector2(setX, 2), 180, 1, 0, speed, 8, 1, 0, 10, 180, bomberSpeed); 
        yield return new WaitForSeconds(0.5f);
        m.FireAdvanced(mBomberMinionDance, "Advance", "", new Vector2(setX, 0), 180, 1, 0, speed, 8, 1, 0, 10, 180, bomberSpeed); 
        
        yield return new WaitForSeconds(0.35f);
        m.FireAdvanced(mBomberMinionDance, "Advance", "", new Vector2(setX, 0), 180, 1, 0, speed, 8, 1, 0, 10, 180, bomberSpeed); 

        yield return new WaitForSeconds(0.35f);
        m.FireAdvanced(mBomberMinionDance, "Advance", "", new Vector2(setX, 0), 180, 1, 0, speed, 8, 1, 0, 10, 180, bomberSpeed); 

    }
    

    
    /// <summary>
    /// Eleven minions again, with y order 0, 0, -2, -4, 4, 2, then 0, 0, 0, 2, -2. The closing gaps
    /// are 0.5, 0.35, 0.35 and 0.5 s, so spawning still ends 5.7 s in.
    /// </summary>
    IEnumerator ISkillSummonDanceMinionEazy02(){

        float speed = 2;
        float bomberSpeed = 7;
        float setX = 18.5f;

        m.FireAdvanced(mBomberMinionDance, "Advance", "", new Vector2(setX, 0), 180, 1, 0, speed, 8, 1, 0, 10, 180, bomberSpeed); 
        yield return new WaitForSeconds(0.5f);
        m.FireAdvanced(mBomberMinionDance, "Advance", "", new Vector2(setX, 0), 180, 1, 0, speed, 8, 1, 0, 10, 180, bomberSpeed); 
        yield return new WaitForSeconds(0.5f);
        m.FireAdvanced(mBomberMinionDance, "Advance", "", new Vector2(setX, -2), 180, 1, 0, speed, 8, 1, 0, 10, 180, bomberSpeed); 

        yield return new WaitForSeconds(0.5f);
        m.FireAdvanced(mBomberMinionDance, "Advance", "", new Vector2(setX, -4), 180, 1, 0, speed, 8, 1, 0, 10, 180, bomberSpeed); 
        yield return new WaitForSeconds(0.5f);
        m.FireAdvanced(mBomberMinionDance, "Advance", "", new Vector2(setX, 4), 180, 1, 0, speed, 8, 1, 0, 10, 180, bomberSpeed); 
        yield return new WaitForSeconds(0.5f);
        m.FireAdvanced(mBomberMinionDance, "Advance", "", new Vector2(setX, 2), 180, 1, 0, speed, 8, 1, 0, 10, 180, bomberSpeed); 
        yield return new WaitForSeconds(1.5f);


        m.FireAdvanced(mBomberMinionDance, "Advance", "", new Vector2(setX, 0), 180, 1, 0, speed, 8, 1, 0, 10, 180, bomberSpeed); 
        yield return new WaitForSeconds(0.5f);
        m.FireAdvanced(mBomberMinionDance, "Advance", "", new Vector2(setX, 0), 180, 1, 0, speed, 8, 1, 0, 10, 180, bomberSpeed); 
        
        yield return new WaitForSeconds(0.35f);
        m.FireAdvanced(mBomberMinionDance, "Advance", "", new Vector2(setX, 0), 180, 1, 0, speed, 8, 1, 0, 10, 180, bomberSpeed); 

        yield return new WaitForSeconds(0.35f);
        m.FireAdvanced(mBomberMinionDance, "Advance", "", new Vector2(setX, 2), 180, 1, 0, speed, 8, 1, 0, 10, 180, bomberSpeed); 

        yield return new WaitForSeconds(.5f);
        m.FireAdvanced(mBomberMinionDance, "Advance", "", new Vector2(setX, -2), 180, 1, 0, speed, 8, 1, 0, 10, 180, bomberSpeed); 
 

    }
    

    /// <summary>
    /// Hard wave with speed 0 and bomber speed 9 instead of 2 and 7. Six opening minions come 0.5 s
    /// apart, then after a 1 s pause one of three middle patterns that mix in CanKill minions, then
    /// a closing run of five.
    /// </summary>
    IEnumerator ISkillSummonDanceMinionHard(){

        float speed = 0;
        float setX = 18.5f;
        float bomberSpeed = 9;

        m.FireAdvanced(mBomberMinionDance, "Advance", "", new Vector2(setX, 0), 180, 1, 0, speed, 8, 1, 0, 10, 180, bomberSpeed); 
        yield return new WaitForSeconds(0.5f);
        m.FireAdvanced(mBomberMinionDance, "Advance", "", new Vector2(setX, 2), 180, 1, 0, speed, 8, 1, 0, 10, 180, bomberSpeed); 
        yield return new WaitForSeconds(0.5f);
        m.FireAdvanced(mBomberMinionDance, "Advance", "", new Vector2(setX, 4), 180, 1, 0, speed, 8, 1, 0, 10, 180, bomberSpeed); 

        yield return new WaitForSeconds(0.5f);
        m.FireAdvanced(mBomberMinionDance, "Advance", "", new Vector2(setX, -4), 180, 1, 0, speed, 8, 1, 0, 10, 180, bomberSpeed); 
        yield return new WaitForSeconds(0.5f);
        m.FireAdvanced(mBomberMinionDance, "Advance", "", new Vector2(setX, -2), 180, 1, 0, speed, 8, 1, 0, 10, 180, bomberSpeed); 
        yield return new WaitForSeconds(0.5f);
        m.FireAdvanced(mBomberMinionDance, "Advance", "", new Vector2(setX, 0), 180, 1, 0, speed, 8, 1, 0, 10, 180, bomberSpeed); 
        yield return new WaitForSeconds(1f);

        // c is 0 to 2. If it equals the previous pick it moves up by one, wrapping 3 to 0, so the
        // same pattern never runs twice in a row; for example, previous 2 and roll 2 gives 3 and
        // then 0.
        var c = UnityEngine.Random.Range(0, 3);
        if(c == supportIndexMode15)
            c++;

        if(c >= 3)
            c = 0;
        supportIndexMode15 = c;
        switch(c){
            // Pattern 0: a three-minion column, one CanKill minion at y 0 after 0.4 s, then pairs
            // and a triple about 1 s apart.
            case 0:
                m.FireAdvanced(mBomberMinionDance, "Advance", "", new Vector2(setX, 0), 180, 1, 0, speed, 8, 1, 0, 10, 180, bomberSpeed); 
                m.FireAdvanced(mBomberMinionDance, "Advance", "", new Vector2(setX, 1.5f), 180, 1, 0, speed, 8, 1, 0, 10, 180, bomberSpeed); 
                m.FireAdvanced(mBomberMinionDance, "Advance", "", new Vector2(setX, -1.5f), 180, 1, 0, speed, 8, 1, 0, 10, 180, bomberSpeed); 
                yield return new WaitForSeconds(0.4f);
                m.FireAdvanced(mBomberMinionDanceCanKill, "Advance", "", new Vector2(setX, 0), 180, 1, 0, speed, 8, 1, 0, 10, 180, bomberSpeed); 

                yield return new WaitForSeconds(0.9f);
                m.FireAdvanced(mBomberMinionDance, "Advance", "", new Vector2(setX, 3), 180, 1, 0, speed, 8, 1, 0, 10, 180, bomberSpeed); 
                m.FireAdvanced(mBomberMinionDance, "Advance", "", new Vector2(setX, -3), 180, 1, 0, speed, 8, 1, 0, 10, 180, bomberSpeed); 
                yield return new WaitForSeconds(1f);

                m.FireAdvanced(mBomberMinionDance, "Advance", "", new Vector2(setX, 2.5f), 180, 1, 0, speed, 8, 1, 0, 10, 180, bomberSpeed); 
                m.FireAdvanced(mBomberMinionDance, "Advance", "", new Vector2(setX, 0), 180, 1, 0, speed, 8, 1, 0, 10, 180, bomberSpeed); 
                m.FireAdvanced(mBomberMinionDance, "Advance", "", new Vector2(setX, -2.5f), 180, 1, 0, speed, 8, 1, 0, 10, 180, bomberSpeed); 
                

                yield return new WaitForSeconds(1f);
                m.FireAdvanced(mBomberMinionDance, "Advance", "", new Vector2(setX, 3f), 180, 1, 0, speed, 8, 1, 0, 10, 180, bomberSpeed); 
                m.FireAdvanced(mBomberMinionDance, "Advance", "", new Vector2(setX, 1f), 180, 1, 0, speed, 8, 1, 0, 10, 180, bomberSpeed); 

                yield return new WaitForSeconds(1f);
                m.FireAdvanced(mBomberMinionDance, "Advance", "", new Vector2(setX, -3.5f), 180, 1, 0, speed, 8, 1, 0, 10, 180, bomberSpeed); 
                m.FireAdvanced(mBomberMinionDance, "Advance", "", new Vector2(setX, -1.5f), 180, 1, 0, speed, 8, 1, 0, 10, 180, bomberSpeed); 
                        

                break;
            // Pattern 1: four five-minion columns from y 3.5 to -3.5. The first two carry a
            // CanKill minion at -1.5, the third at 3.5, and the fourth none.
            case 1:
                m.FireAdvanced(mBomberMinionDance, "Advance", "", new Vector2(setX, 3.5f), 180, 1, 0, speed, 8, 1, 0, 10, 180, bomberSpeed); 
                m.FireAdvanced(mBomberMinionDance, "Advance", "", new Vector2(setX, 1.5f), 180, 1, 0, speed, 8, 1, 0, 10, 180, bomberSpeed); 
                m.FireAdvanced(mBomberMinionDance, "Advance", "", new Vector2(setX, 0), 180, 1, 0, speed, 8, 1, 0, 10, 180, bomberSpeed); 
                m.FireAdvanced(mBomberMinionDanceCanKill, "Advance", "", new Vector2(setX, -1.5f), 180, 1, 0, speed, 8, 1, 0, 10, 180, bomberSpeed); 
                m.FireAdvanced(mBomberMinionDance, "Advance", "", new Vector2(setX, -3.5f), 180, 1, 0, speed, 8, 1, 0, 10, 180, bomberSpeed); 

                yield return new WaitForSeconds(1.5f);
                m.FireAdvanced(mBomberMinionDance, "Advance", "", new Vector2(setX, 3.5f), 180, 1, 0, speed, 8, 1, 0, 10, 180, bomberSpeed); 
                m.FireAdvanced(mBomberMinionDance, "Advance", "", new Vector2(setX, 1.5f), 180, 1, 0, speed, 8, 1, 0, 10, 180, bomberSpeed); 
                m.FireAdvanced(mBomberMinionDance, "Advance", "", new Vector2(setX, 0), 180, 1, 0, speed, 8, 1, 0, 10, 180, bomberSpeed); 
                m.FireAdvanced(mBomberMinionDanceCanKill, "Advance", "", new Vector2(setX, -1.5f), 180, 1, 0, speed, 8, 1, 0, 10, 180, bomberSpeed); 
                m.FireAdvanced(mBomberMinionDance, "Advance", "", new Vector2(setX, -3.5f), 180, 1, 0, speed, 8, 1, 0, 10, 180, bomberSpeed); 

                yield return new WaitForSeconds(1.5f);
                m.FireAdvanced(mBomberMinionDanceCanKill, "Advance", "", new Vector2(setX, 3.5f), 180, 1, 0, speed, 8, 1, 0, 10, 180, bomberSpeed); 
                m.FireAdvanced(mBomberMinionDance, "Advance", "", new Vector2(setX, 1.5f), 180, 1, 0, speed, 8, 1, 0, 10, 180, bomberSpeed); 
                m.FireAdvanced(mBomberMinionDance, "Advance", "", new Vector2(setX, 0), 180, 1, 0, speed, 8, 1, 0, 10, 180, bomberSpeed); 
                m.FireAdvanced(mBomberMinionDance, "Advance", "", new Vector2(setX, -1.5f), 180, 1, 0, speed, 8, 1, 0, 10, 180, bomberSpeed); 
                m.FireAdvanced(mBomberMinionDance, "Advance", "", new Vector2(setX, -3.5f), 180, 1, 0, speed, 8, 1, 0, 10, 180, bomberSpeed); 

                yield return new WaitForSeconds(1f);
                m.FireAdvanced(mBomberMinionDance, "Advance", "", new Vector2(setX, 3.5f), 180, 1, 0, speed, 8, 1, 0, 10, 180, bomberSpeed); 
                m.FireAdvanced(mBomberMinionDance, "Advance", "", new Vector2(setX, 1.5f), 180, 1, 0, speed, 8, 1, 0, 10, 180, bomberSpeed); 
                m.FireAdvanced(mBomberMinionDance, "Advance", "", new Vector2(setX, 0), 180, 1, 0, speed, 8, 1, 0, 10, 180, bomberSpeed); 
                m.FireAdvanced(mBomberMinionDance, "Advance", "", new Vector2(setX, -1.5f), 180, 1, 0, speed, 8, 1, 0, 10, 180, bomberSpeed); 
                m.FireAdvanced(mBomberMinionDance, "Advance", "", new Vector2(setX, -3.5f), 180, 1, 0, speed, 8, 1, 0, 10, 180, bomberSpeed); 


                break;
            
            // Pattern 2: columns that build down from the top, with a single CanKill minion at y 0
            // in the middle.
            case 2:

                m.FireAdvanced(mBomberMinionDance, "Advance", "", new Vector2(setX, 4f), 180, 1, 0, speed, 8, 1, 0, 10, 180, bomberSpeed); 
                m.FireAdvanced(mBomberMinionDance, "Advance", "", new Vector2(setX, 2f), 180, 1, 0, speed, 8, 1, 0, 10, 180, bomberSpeed); 

                yield return new WaitForSeconds(1.25f);
                m.FireAdvanced(mBomberMinionDance, "Advance", "", new Vector2(setX, 4f), 180, 1, 0, speed, 8, 1, 0, 10, 180, bomberSpeed); 
                m.FireAdvanced(mBomberMinionDance, "Advance", "", new Vector2(setX, 2f), 180, 1, 0, speed, 8, 1, 0, 10, 180, bomberSpeed); 
                m.FireAdvanced(mBomberMinionDance, "Advance", "", new Vector2(setX, 0), 180, 1, 0, speed, 8, 1, 0, 10, 180, bomberSpeed); 

                yield return new WaitForSeconds(1.25f);
                m.FireAdvanced(mBomberMinionDance, "Advance", "", new Vector2(setX, 2), 180, 1, 0, speed, 8, 1, 0, 10, 180, bomberSpeed); 
                m.FireAdvanced(mBomberMinionDance, "Advance", "", new Vector2(setX, 0), 180, 1, 0, speed, 8, 1, 0, 10, 180, bomberSpeed); 
                m.FireAdvanced(mBomberMinionDance, "Advance", "", new Vector2(setX, -2), 180, 1, 0, speed, 8, 1, 0, 10, 180, bomberSpeed); 
                yield return new WaitForSeconds(.5f);
                m.FireAdvanced(mBomberMinionDanceCanKill, "Advance", "", new Vector2(setX, 0), 180, 1, 0, speed, 8, 1, 0, 10, 180, bomberSpeed); 
                yield return new WaitForSeconds(.75f);
                m.FireAdvanced(mBomberMinionDance, "Advance", "", new Vector2(setX, 1.5f), 180, 1, 0, speed, 8, 1, 0, 10, 180, bomberSpeed); 
                m.FireAdvanced(mBomberMinionDance, "Advance", "", new Vector2(setX, -4.5f), 180, 1, 0, speed, 8, 1, 0, 10, 180, bomberSpeed); 
                m.FireAdvanced(mBomberMinionDance, "Advance", "", new Vector2(setX, -1.5f), 180, 1, 0, speed, 8, 1, 0, 10, 180, bomberSpeed); 

                yield return new WaitForSeconds(.75f);
                m.FireAdvanced(mBomberMinionDance, "Advance", "", new Vector2(setX, 4.5f), 180, 1, 0, speed, 8, 1, 0, 10, 180, bomberSpeed); 
                m.FireAdvanced(mBomberMinionDance, "Advance", "", new Vector2(setX, 1.5f), 180, 1, 0, speed, 8, 1, 0, 10, 180, bomberSpeed); 
                        

                break;

        }
           // The closing run is shared by all three patterns: five minions starting 1.5 s after
           // the pattern, followed by a final 1 s wait.
           yield return new WaitForSeconds(1.5f);

        m.FireAdvanced(mBomberMinionDance, "Advance", "", new Vector2(setX, -2), 180, 1, 0, speed, 8, 1, 0, 10, 180, bomberSpeed); 

        yield return new WaitForSeconds(0.5f);
        m.FireAdvanced(mBomberMinionDance, "Advance", "", new Vector2(setX, 2), 180, 1, 0, speed, 8, 1, 0, 10, 180, bomberSpeed); 

        yield return new WaitForSeconds(0.5f);
        m.FireAdvanced(mBomberMinionDance, "Advance", "", new Vector2(setX, 0), 180, 1, 0, speed, 8, 1, 0, 10, 180, bomberSpeed); 
       
        yield return new WaitForSeconds(0.35f);
        m.FireAdvanced(mBomberMinionDance, "Advance", "", new Vector2(setX, 0), 180, 1, 0, speed, 8, 1, 0, 10, 180, bomberSpeed); 

        yield return new WaitForSeconds(0.35f);
        m.FireAdvanced(mBomberMinionDance, "Advance", "", new Vector2(setX, 0), 180, 1, 0, speed, 8, 1, 0, 10, 180, bomberSpeed); 


        yield return new WaitForSeconds(1f);
    }
}
