/*
 * Runs a multi-phase boss fight as Unity coroutines, one per attack mode, and each of them ends by
 * setting boss.isLockNewAction to false after its last timed step. SetBehavie builds the edge
 * spawn tables and sizes the photo arrays by difficulty. CustomUpdate runs each frame to create
 * the hidden grid helper and to restart timed string-bullet bursts. Mode 00 spawns the eyes and
 * photo emitters that modes 01, 02 and 07 read. Mode 03 kills the photos and enters the 3D view,
 * and mode 08 forces the view back and opens a laser and edge-sweep phase. Fields such as
 * photoIndex, sideIndex, is3Dview and the string timer carry over between modes, so the order in
 * which modes run matters.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using DG.Tweening;

/// <summary>
/// Keeps all fight state in instance fields; the IAttackMode overrides each run one pattern, and
/// the helper coroutines they start keep running after the caller's own waits move on.
/// </summary>
public class BossSelf : BossBehavie, IBossBehavie
{
    #region Enities
    /// <summary>
    /// Keys passed to CreateEnity: the eye-with-leg entity is always placed in pairs at (-7.5, 4.5)
    /// and (7.5, 4.5), and the smile once at (0, -6).
    /// </summary>
    const string enityBossSelfEyeWithLeg = "enityBossSelfEyeWithLeg";
    const string enityBossSelfSmile = "enityBossSelfSmile";
    /// <summary>
    /// Key for the plain ring bullets of leg-downs and photo volleys; unlike its neighbours it is a
    /// mutable field rather than a const.
    /// </summary>
    string bulletBossSelf = "bulletBossSelf";
    #endregion

    #region Bullets
    const string bulletBossSelfPhoto = "bulletBossSelfPhoto";
    const string mBomberBossSelfPhoto = "mBomberBossSelfPhoto";
    const string bulletMiniLine = "bulletMiniLine";

    /// <summary>
    /// mBomber holds the "mBomberSeedTip" key and is passed with bulletSeed by ILaser and
    /// ILaserMiddle for the bullets laid along each laser line.
    /// </summary>
    const string mBomber = "mBomberSeedTip";
    const string bulletSeed = "bulletSeed";

    /// <summary>
    /// mBomberNone is the first argument of most FireAdvanced calls; the leg-down and outside-shoot
    /// attacks pass their own keys in that position instead.
    /// </summary>
    const string mBomberNone = "mBomberNone";
    const string bulletSamuraiWaveBlueFast = "bulletSamuraiWaveBlueFast";
    const string bulletBossSelfWavePurple = "bulletBossSelfWavePurple";

    const string bulletBossSelfString = "bulletBossSelfString";

    /// <summary>
    /// ILegDown passes mBomberLegDownEX for its circle variant and mBomberLegDown otherwise, both
    /// with bulletBossLegDown.
    /// </summary>
    const string mBomberLegDown = "mBomberLegDown";
    const string mBomberLegDownEX = "mBomberLegDownEX";
    const string bulletBossLegDown = "bulletBossLegDown";

    /// <summary>
    /// IOutSideShoot passes this key with a null bullet key and casts the result to Bomber, using
    /// that object as the moving source of its mini-line shots.
    /// </summary>
    const string mBomberBossSelfOutsideShoot = "mBomberBossSelfOutsideShoot";

    /// <summary>
    /// ILaser and ILaserMiddle fire the tip key first and the attack key one delay later at the
    /// same angle; ILaserCustomPos fires only the attack key.
    /// </summary>
    const string bulletSelfLaserNoRotateAttack = "bulletSelfLaserNoRotateAttack";
    const string bulletSelfLaserNoRotateTip = "bulletSelfLaserNoRotateTip";

    /// <summary>
    /// IAttackMode_08 creates the left and right backgrounds at (-8, 0) and (8, 0); IAttackMode_12
    /// creates the middle one at (0, -3.8).
    /// </summary>
    const string enityBossSelfPhase02bgRight = "enityBossSelfPhase02bgRight";
    const string enityBossSelfPhase02bgLeft = "enityBossSelfPhase02bgLeft";
    const string enityBossSelfPhase02bgMid = "enityBossSelfPhase02bgMid";

    const string mEffectWaveBlueTipDouble = "mEffectWaveBlueTipDouble";

    /// <summary>
    /// Only IAttackMode_10 on difficulty 2 or above fires the blue laser, twice from the origin at
    /// angles 0 and 180.
    /// </summary>
    const string bulletSelfLaserBlue = "bulletSelfLaserBlue";
    const string bulletSelfLaserWhite = "bulletSelfLaserWhite";

    /// <summary>
    /// Grid helper key; CustomUpdate creates it once and ISwitchViewMode shows or hides it.
    /// </summary>
    const string enity3DGridHelperLine = "enity3DGridHelperLine";
    #endregion

    #region Levels
    /// <summary>
    /// Slots 0 and 1 hold the two eyes that ILaser, ILaserCustomPos and IAttackMode_13 fire from;
    /// slot 2 holds the smile created by IAttackMode_07.
    /// </summary>
    EnityInBattle[] mEnityBossSelf = new EnityInBattle[3];
    /// <summary>
    /// Movers taken with GetComponentInChildren from the matching mBomberPhotosAnimEnity slot. Both
    /// arrays must stay the same length, because loops bounded by mBomberPhotos.Length index the
    /// animator array too; SetBehavie grows both to 4 on difficulty 2 or above and IAttackMode_00
    /// fills slot 3 under the same test.
    /// </summary>
    EnityBallConnerMove[] mBomberPhotos = new EnityBallConnerMove[3];
    EnityInBattle[] mBomberPhotosAnimEnity = new EnityInBattle[3];
    #endregion

    #region 參數
    Vector2 bossDefaultPos = new Vector2(0, 5);
    /// <summary>
    /// sideIndex starts at 15 so the first GetSideIndex call wraps to 0; photoIndex starts at 0 and
    /// is advanced before use, so the first photo to chase is slot 1.
    /// </summary>
    int sideIndex = 15, photoIndex = 0;
    /// <summary>
    /// Seconds between auto string bursts; a burst of 8 shots with 1.25 s waits also spans 10 s, so
    /// bursts run back to back.
    /// </summary>
    float bulletStringTime = 10;
    EnityInBattle gridHelperLine = null;

    /// <summary>
    /// Corners of the box passed to ActiveAutoChase in modes 01 and 02, from (-15, -7) to (15, 7).
    /// </summary>
    Vector2 moveSideRT = new Vector2(15, 7), moveSideLB = new Vector2(-15, -7);

    /// <summary>
    /// Passed to AutoCreateEnergySetting in modes 00 and 03: two columns at x = -11 and x = 11,
    /// each with y of 5, 0 and -5.
    /// </summary>
    Vector2[] allowArray01 = new Vector2[]
    {
        new Vector2(-11,5),
        new Vector2(-11,0),
        new Vector2(-11,-5),
        new Vector2(11,5),
        new Vector2(11,0),
        new Vector2(11,-5)
    };

    /// <summary>
    /// Second-phase table used from IAttackMode_08 on: (±4, 6), (±11, 0) and (±8, -6), mirrored
    /// across x = 0.
    /// </summary>
    Vector2[] allowArray02 = new Vector2[]
    {
        new Vector2(-4,6),
        new Vector2(-11,0),
        new Vector2(-8,-6),
        new Vector2(4,6),
        new Vector2(11,0),
        new Vector2(8,-6)
    };

    /// <summary>
    /// The four corners (±16, ±10) on which IAttackMode_06 drops circle legs, one per second.
    /// </summary>
    Vector2[] connerPos = new Vector2[]
    {
        new Vector2(16,10),
        new Vector2(-16,10),
        new Vector2(-16,-10),
        new Vector2(16,-10)
    };

    /// <summary>
    /// Filled once in SetBehavie; rightSideArrary feeds the string bullets, the other four are edge
    /// points paired as start and end for IOutSideShoot.
    /// </summary>
    Vector2[] rightSideArrary, sideLeftArray, sideTopArray, sideRightArray, sideBottomArray;
    #endregion

    /// <summary>
    /// Set at the start of ISwitchViewMode, before its transition plays; read by OnBreaking and
    /// SwitchViewMode.
    /// </summary>
    bool is3Dview = false;
    /// <summary>
    /// Seconds since the last auto string burst, advanced by CustomUpdate only while
    /// isAutoBulletString is true.
    /// </summary>
    float bulletStringCount = 0;
    bool isAutoBulletString = false;

    #region 設定
    /// <summary>
    /// Stores the boss and builds the edge tables; it has to run before CustomUpdate or any attack
    /// mode, since GetSideIndex and SkillTailBullet read these arrays and they stay null until
    /// here.
    /// </summary>
    public IBossBehavie SetBehavie(BossMain bossMain)
    {
        boss = bossMain;
        List<Vector2> list = new List<Vector2>();
        list.Clear();
        // Sixteen points on x = 36 with y from -9.5 in steps of 1.25, so index 0 is (36, -9.5),
        // index 4 is (36, -4.5) and index 15 is (36, 9.25).
        for (int i = 0; i < 16; i++)
        {
            list.Add(new Vector2(36, -9.5f + 1.25f * i));
        }

        // A fixed scrambled order of eight of the sixteen points, written twice so the array has
        // 16 entries; the first shot comes from list[4] = (36, -4.5) and the eighth from list[1] =
        // (36, -8.25).
        rightSideArrary = new Vector2[]
        {
            list[4], list[14], list[8],list[0],list[6],list[15],list[11],list[1],
            list[4], list[14], list[8],list[0],list[6],list[15],list[11],list[1]
        };

        list.Clear();
        // Ten points along y = 12 with x from -16 to 11 in steps of 3; the bottom row below
        // repeats them at y = -12.
        for (int i = 0; i < 10; i++)
        {
            list.Add(new Vector2(-16 + 3 * i, 12));
        }
        sideTopArray = list.ToArray();

        list.Clear();
        for (int i = 0; i < 10; i++)
        {
            list.Add(new Vector2(-16 + 3 * i, -12));
        }
        sideBottomArray = list.ToArray();

        list.Clear();
        // Eight points on x = -16 with y from -12 to 9 in steps of 3; the right column below
        // repeats them at x = 16.
        for (int i = 0; i < 8; i++)
        {
            list.Add(new Vector2(-16, -12 + i * 3));
        }
        sideLeftArray = list.ToArray();

        list.Clear();
        for (int i = 0; i < 8; i++)
        {
            list.Add(new Vector2(16, -12 + i * 3));
        }
        sideRightArray = list.ToArray();

        // Replacing the arrays drops the 3-slot versions from the field initialisers;
        // IAttackMode_00 then fills slot 3 with a fourth photo at (0, 4).
        if (MyGame.difficultyValue >= 2)
        {
            mBomberPhotos = new EnityBallConnerMove[4];
            mBomberPhotosAnimEnity = new EnityInBattle[4];
        }
        return this;
    }

    /// <summary>
    /// Creates the grid helper on the first call and keeps it inactive until ISwitchViewMode
    /// enables it; since ISwitchViewMode uses gridHelperLine directly, this must have run before
    /// any view switch. While auto strings are on it adds frame time and, once more than
    /// bulletStringTime has passed, resets the count to 0 and starts a new IKoDoBaFly burst, so any
    /// overshoot past 10 s is dropped rather than carried.
    /// </summary>
    public void CustomUpdate()
    {
        if (gridHelperLine == null)
        {
            gridHelperLine = MyGame.m.toolLoadMusicLevel.CreateEnity(enity3DGridHelperLine
                , Vector2.zero) as EnityInBattle;
            gridHelperLine.gameObject.SetActive(false);
        }

        if (isAutoBulletString)
        {
            bulletStringCount += Time.deltaTime;
            if (bulletStringCount > bulletStringTime)
            {
                bulletStringCount = 0;
                StartCoroutine(IKoDoBaFly(8, 1.25f));
            }
        }
    }

    /// <summary>
    /// Returns at once when the state is unchanged, so modes 09, 10, 11 and 13 can each call it
    /// with true without starting extra bursts. Turning on resets the timer and starts a burst
    /// immediately; turning off only stops CustomUpdate from starting new ones, and a burst already
    /// running fires its remaining shots.
    /// </summary>
    void SwitchAutoBulletString(bool b)
    {
        if (isAutoBulletString == b)
            return;

        isAutoBulletString = b;
        if (isAutoBulletString)
        {
            bulletStringCount = 0;
            StartCoroutine(IKoDoBaFly(8, 1.25f));
        }
    }

    /// <summary>
    /// Outside the 3D view the camera's z rotation, which several second-phase modes tilt, is
    /// brought back to 0 over 1 s before the base handling runs.
    /// </summary>
    public override void OnBreaking()
    {
        if (!is3Dview)
            MyGame.m.cameraFollow.ZAxisRotate(0, 1);
        base.OnBreaking();
    }

    /// <summary>
    /// For process values 2 and 5 both eyes are created again at their fixed positions, overwriting
    /// slots 0 and 1, with StopAndWatchDrama on for 2 s; any other value clears the lock flag
    /// straight away.
    /// </summary>
    protected override IEnumerator IAttackMode_continueBattle()
    {
        switch (boss.currentProcess)
        {
            case 2:
                MyGame.m.stand.StopAndWatchDrama(true);
                mEnityBossSelf[0] = MyGame.m.toolLoadMusicLevel.CreateEnity(enityBossSelfEyeWithLeg, new Vector2(-7.5f, 4.5f)) as EnityInBattle;
                mEnityBossSelf[1] = MyGame.m.toolLoadMusicLevel.CreateEnity(enityBossSelfEyeWithLeg, new Vector2(7.5f, 4.5f)) as EnityInBattle;
                yield return new WaitForSeconds(2f);
                MyGame.m.stand.StopAndWatchDrama(false);
                break;
            case 5:
                MyGame.m.stand.StopAndWatchDrama(true);
                mEnityBossSelf[0] = MyGame.m.toolLoadMusicLevel.CreateEnity(enityBossSelfEyeWithLeg, new Vector2(-7.5f, 4.5f)) as EnityInBattle;
                mEnityBossSelf[1] = MyGame.m.toolLoadMusicLevel.CreateEnity(enityBossSelfEyeWithLeg, new Vector2(7.5f, 4.5f)) as EnityInBattle;
                yield return new WaitForSeconds(2f);
                MyGame.m.stand.StopAndWatchDrama(false);
                break;
        }
        boss.isLockNewAction = false;
        yield return null;
    }

    /// <summary>
    /// Opening sequence: the boss hides, the inBattleStart lines play, then the boss moves to
    /// bossDefaultPos and the eyes and photo emitters are created. The photo movers are taken from
    /// the children of the entities created just before, so the creation lines must stay ahead of
    /// the GetComponentInChildren lines.
    /// </summary>
    protected override IEnumerator IAttackMode_00()
    {
        boss.Hide(8f);
        MyGame.m.stand.StopAndWatchDrama(true);
        string[] contentArray = boss.contentDic["inBattleStart"].ToArray();
        MyGame.m.uiBattleMessage.ActivateLineTrack(contentArray);
        // Polls with MyHash.waitMiniSce until the line track stops; the same wait loop guards
        // every dialogue in this class.
        while (MyGame.m.uiBattleMessage.CheckLineTrackIsRuning())
        {
            yield return MyHash.waitMiniSce;
        }

        boss.MoveTo(bossDefaultPos, 1, true, 1, false);
        boss.Show(0.5f);

        yield return new WaitForSeconds(1);

        mEnityBossSelf[0] = MyGame.m.toolLoadMusicLevel.CreateEnity(enityBossSelfEyeWithLeg, new Vector2(-7.5f, 4.5f)) as EnityInBattle;
        mEnityBossSelf[1] = MyGame.m.toolLoadMusicLevel.CreateEnity(enityBossSelfEyeWithLeg, new Vector2(7.5f, 4.5f)) as EnityInBattle;

        // Three photos on y = 0 at x = -8, 0 and 8.
        mBomberPhotosAnimEnity[0] = MyGame.m.toolLoadMusicLevel.CreateEnity(mBomberBossSelfPhoto, new Vector2(-8, 0)) as EnityInBattle;
        mBomberPhotosAnimEnity[1] = MyGame.m.toolLoadMusicLevel.CreateEnity(mBomberBossSelfPhoto, new Vector2(0, 0)) as EnityInBattle;
        mBomberPhotosAnimEnity[2] = MyGame.m.toolLoadMusicLevel.CreateEnity(mBomberBossSelfPhoto, new Vector2(8, 0)) as EnityInBattle;

        mBomberPhotos[0] = mBomberPhotosAnimEnity[0].GetComponentInChildren<EnityBallConnerMove>();
        mBomberPhotos[1] = mBomberPhotosAnimEnity[1].GetComponentInChildren<EnityBallConnerMove>();
        mBomberPhotos[2] = mBomberPhotosAnimEnity[2].GetComponentInChildren<EnityBallConnerMove>();

        if (MyGame.difficultyValue >= 2)
        {
            mBomberPhotosAnimEnity[3] = MyGame.m.toolLoadMusicLevel.CreateEnity(mBomberBossSelfPhoto, new Vector2(0, 4)) as EnityInBattle;
            mBomberPhotos[3] = mBomberPhotosAnimEnity[3].GetComponentInChildren<EnityBallConnerMove>();
        }

        yield return new WaitForSeconds(2);

        StartCoroutine(PlayMainMusic());
        yield return new WaitForSeconds(0.5f);

        MyGame.m.stand.StopAndWatchDrama(false);

        boss.AutoCreateEnergySetting(true, num: 1, feq: -1, x: 0.1f, y: 0.1f
            , w: 0.9f, h: 0.9f, allowArray01);

        boss.isLockNewAction = false;

        yield return null;
    }

    /// <summary>
    /// One photo chases the player, then all photos fire two volleys. photoIndex wraps past the
    /// last slot, so with three photos the chasers go 1, 2, 0, 1 and with four 1, 2, 3, 0; on
    /// difficulty 2 or above the chase gets 11 instead of 7.5 as its argument and lasts 1.25 s
    /// instead of 2.5 s.
    /// </summary>
    protected override IEnumerator IAttackMode_01()
    {
        yield return new WaitForSeconds(1);

        photoIndex += 1;
        if (photoIndex > mBomberPhotos.Length - 1)
            photoIndex = 0;

        if (MyGame.difficultyValue >= 2)
        {
            mBomberPhotos[photoIndex].ActiveAutoChase(MyGame.m.stand.transform, 11, moveSideLB, moveSideRT);
            mBomberPhotosAnimEnity[photoIndex].animatorMain.SetTrigger("t_awake");

            yield return new WaitForSeconds(1.25f);
        }
        else
        {
            mBomberPhotos[photoIndex].ActiveAutoChase(MyGame.m.stand.transform, 7.5f, moveSideLB, moveSideRT);
            mBomberPhotosAnimEnity[photoIndex].animatorMain.SetTrigger("t_awake");

            yield return new WaitForSeconds(2.5f);
        }

        // Only the chasing photo is stopped here, as it is the only one this mode started.
        mBomberPhotos[photoIndex].CancelAutoChase();

        for (int i = 0; i < mBomberPhotos.Length; i++)
        {
            SoundManager.m.Play("bullet_selfPhotoTip");
            mBomberPhotosAnimEnity[i].animatorMain.SetTrigger("t_action");
        }

        yield return new WaitForSeconds(1.5f);

        // Each photo fires its photo bullet plus a ring of 20 at radius 2.5, passing each ring
        // point's z where other calls pass a fixed angle; the fixed-update yield spreads the
        // photos' rings over successive physics steps.
        foreach (EnityBallConnerMove enity in mBomberPhotos)
        {
            m.FireAdvanced(mBomberNone, "Advance", bulletBossSelfPhoto, enity.transform.position
                , 0, 1, 0, 0, 0.5f);
            var circleVectors = m.GetCirclePostions(enity.transform.position, 20, 2.5f);
            for (int i = 0; i < circleVectors.Length; i++)
            {
                m.FireAdvanced(mBomberNone, "Advance", bulletBossSelf,
                    circleVectors[i], circleVectors[i].z, 1, 7.5f, 4, 10);
            }
            yield return new WaitForFixedUpdate();
        }

        foreach (EnityBallConnerMove enity in mBomberPhotos)
        {
            // The second volley uses 10 bullets at radius 0.5, the ring starting at 9 degrees.
            var circleVectors = m.GetCirclePostions(enity.transform.position, 10, 0.5f, 9);
            for (int i = 0; i < circleVectors.Length; i++)
            {
                m.FireAdvanced(mBomberNone, "Advance", bulletBossSelf,
                    circleVectors[i], circleVectors[i].z, 1, 7.5f, 4, 10);
            }
        }

        // All photos go back to sleep, and the lock flag is cleared 2.5 s after the second volley.
        for (int i = 0; i < mBomberPhotos.Length; i++)
        {
            mBomberPhotosAnimEnity[i].animatorMain.SetTrigger("t_sleep");
        }

        yield return new WaitForSeconds(2.5f);

        boss.isLockNewAction = false;

        yield return null;
    }

    /// <summary>
    /// Same chase and first volley as IAttackMode_01, with 1 s instead of 1.5 s between the action
    /// trigger and the volley and no second ring; after the photos sleep, one ICallPhotoFire is
    /// started per photo.
    /// </summary>
    protected override IEnumerator IAttackMode_02()
    {
        yield return new WaitForSeconds(1);

        photoIndex += 1;
        if (photoIndex > mBomberPhotos.Length - 1)
            photoIndex = 0;

        if (MyGame.difficultyValue >= 2)
        {
            mBomberPhotos[photoIndex].ActiveAutoChase(MyGame.m.stand.transform, 11, moveSideLB, moveSideRT);
            mBomberPhotosAnimEnity[photoIndex].animatorMain.SetTrigger("t_awake");

            yield return new WaitForSeconds(1.25f);
        }
        else
        {
            mBomberPhotos[photoIndex].ActiveAutoChase(MyGame.m.stand.transform, 7.5f, moveSideLB, moveSideRT);
            mBomberPhotosAnimEnity[photoIndex].animatorMain.SetTrigger("t_awake");

            yield return new WaitForSeconds(2.5f);
        }

        mBomberPhotos[photoIndex].CancelAutoChase();

        for (int i = 0; i < mBomberPhotos.Length; i++)
        {
            SoundManager.m.Play("bullet_selfPhotoTip");
            mBomberPhotosAnimEnity[i].animatorMain.SetTrigger("t_action");
        }

        yield return new WaitForSeconds(1f);

        foreach (EnityBallConnerMove enity in mBomberPhotos)
        {
            var circleVectors = m.GetCirclePostions(enity.transform.position, 20, 2.5f);
            m.FireAdvanced(mBomberNone, "Advance", bulletBossSelfPhoto, enity.transform.position
                , 0, 1, 0, 0, 0.5f);
            for (int i = 0; i < circleVectors.Length; i++)
            {
                m.FireAdvanced(mBomberNone, "Advance", bulletBossSelf,
                    circleVectors[i], circleVectors[i].z, 1, 7.5f, 4, 10);
            }
            yield return new WaitForFixedUpdate();
        }

        // Gap before the photos sleep: 1.5 s on difficulty 2 or above, 2 s otherwise.
        if (MyGame.difficultyValue >= 2)
        {
            yield return new WaitForSeconds(1.5f);
        }
        else
        {
            yield return new WaitForSeconds(2);
        }

        for (int i = 0; i < mBomberPhotos.Length; i++)
        {
            mBomberPhotosAnimEnity[i].animatorMain.SetTrigger("t_sleep");
        }

        yield return new WaitForSeconds(1.5f);

        // ICallPhotoFire runs on its own, so this loop only staggers start times; with three
        // photos they fire 1, 1.5 and 2 s after the first start, all before the lock is cleared at
        // 3.5 s.
        for (int i = 0; i < mBomberPhotos.Length; i++)
        {
            StartCoroutine(ICallPhotoFire(i));

            yield return new WaitForSeconds(0.5f);
        }

        yield return new WaitForSeconds(2);

        boss.isLockNewAction = false;

        yield return null;
    }

    /// <summary>
    /// Fires from the animated entity's own position, not from the EnityBallConnerMove child that
    /// modes 01 and 02 fire from. After a 1 s warning it fires the purple wave, the photo bullet
    /// and a 20-point ring at radius 2.5 offset by 9, with bulletSeed on difficulty 2 or above and
    /// bulletBossSelf otherwise.
    /// </summary>
    IEnumerator ICallPhotoFire(int index)
    {
        SoundManager.m.Play("bullet_selfPhotoTip");
        mBomberPhotosAnimEnity[index].animatorMain.SetTrigger("t_action");

        yield return new WaitForSeconds(1f);

        m.FireAdvanced(mBomberNone, "Advance", bulletBossSelfWavePurple, mBomberPhotosAnimEnity[index].transform.position
                , 0, 1, 0, 0, 5f);

        var circleVectors = m.GetCirclePostions(mBomberPhotosAnimEnity[index].transform.position, 20, 2.5f, 9);
        m.FireAdvanced(mBomberNone, "Advance", bulletBossSelfPhoto, mBomberPhotosAnimEnity[index].transform.position
            , 0, 1, 0, 0, 0.5f);
        for (int i = 0; i < circleVectors.Length; i++)
        {
            if (MyGame.difficultyValue >= 2)
            {
                m.FireAdvanced(mBomberNone, "Advance", bulletSeed,
                circleVectors[i], circleVectors[i].z, 1, 7.5f, 4, 10);
            }
            else
            {
                m.FireAdvanced(mBomberNone, "Advance", bulletBossSelf,
                circleVectors[i], circleVectors[i].z, 1, 7.5f, 4, 10);
            }
        }

        mBomberPhotosAnimEnity[index].animatorMain.SetTrigger("t_sleep");
    }

    /// <summary>
    /// Does nothing once the "BossSelf" check reports true, so modes 00, 03 and 08 can all call it
    /// without restarting the track. Otherwise the glitch track plays with the wave screen on, the
    /// main track replaces it after 0.5 s and the wave screen is switched off 0.5 s later.
    /// </summary>
    IEnumerator PlayMainMusic()
    {
        if (!MyGame.m.musicBattlePlayer.CheckTheMusicIsPlaying("BossSelf"))
        {
            MyGame.m.musicBattlePlayer.Play(MyGame.m.resDataBase.GetMusicAssetData("BossSelf_glitch"), true);
            ShakeManager.m.SwitchWaveScreen(true);
            yield return new WaitForSeconds(0.5f);
            MyGame.m.musicBattlePlayer.Play(MyGame.m.resDataBase.GetMusicAssetData("BossSelf"), true);
            yield return new WaitForSeconds(0.5f);
            ShakeManager.m.SwitchWaveScreen(false);
        }
    }

    /// <summary>
    /// Ends the photo stage: photos get their death trigger before the dialogue and are killed
    /// after it, with null checks for slots that were never filled. mBomberPhotos is null from here
    /// on, so the modes that read it (01, 02, 07) belong before this one.
    /// </summary>
    protected override IEnumerator IAttackMode_03()
    {
        foreach (EnityInBattle enity in mBomberPhotosAnimEnity)
        {
            if (enity != null)
                enity.animatorMain.SetTrigger("t_dead");
        }

        MyGame.m.stand.StopAndWatchDrama(true);
        string[] contentArray = boss.contentDic["inBattleContent01"].ToArray();
        MyGame.m.uiBattleMessage.ActivateLineTrack(contentArray);
        while (MyGame.m.uiBattleMessage.CheckLineTrackIsRuning())
        {
            yield return MyHash.waitMiniSce;
        }

        foreach (EnityInBattle enity in mBomberPhotosAnimEnity)
        {
            if (enity != null)
                enity.Dead();
        }
        mBomberPhotos = null;

        yield return new WaitForSeconds(1);

        // SwitchViewMode starts ISwitchViewMode alongside this coroutine; its camera move takes
        // 1.9 s, and the grid helper appears about 0.9 s after this 3 s wait ends.
        SwitchViewMode(true);

        yield return new WaitForSeconds(3);

        StartCoroutine(PlayMainMusic());

        contentArray = boss.contentDic["inBattleContent02"].ToArray();
        MyGame.m.uiBattleMessage.ActivateLineTrack(contentArray);
        while (MyGame.m.uiBattleMessage.CheckLineTrackIsRuning())
        {
            yield return MyHash.waitMiniSce;
        }

        MyGame.m.stand.StopAndWatchDrama(false);
        yield return new WaitForSeconds(0.5f);

        boss.AutoCreateEnergySetting(true, num: 1, feq: -1, x: 0.1f, y: 0.1f
            , w: 0.9f, h: 0.9f, allowArray01);

        yield return new WaitForSeconds(2);

        boss.isLockNewAction = false;

        yield return null;
    }

    /// <summary>
    /// currentArgs[0] as an int picks the layout: 0 gives x of -10, 0, 10 with y of -3 and 5, any
    /// other value x of -9 and 9 with y of -5, 0, 5. Each outer step starts two legs, so six legs
    /// land in three waves 0.5 s apart.
    /// </summary>
    protected override IEnumerator IAttackMode_04()
    {
        bool isHorizon = (int)currentArgs[0] == 0 ? true : false;

        for (int i = 0; i < 3; i++)
        {
            for (int j = 0; j < 2; j++)
            {
                if (isHorizon)
                {
                    StartCoroutine(ILegDown(new Vector2(-10 + 10 * i, -3 + 8 * j), false, 20));
                }
                else
                {
                    StartCoroutine(ILegDown(new Vector2(-9 + 18 * j, -5 + 5 * i), false, 20));
                }
            }
            yield return new WaitForSeconds(0.5f);
        }

        // roll sets which side gets the first circle leg: 0 means x = -15 first and x = 15 second,
        // 1 the reverse; the gap between them is 1.8 s on difficulty 2 or above and 2.5 s
        // otherwise.
        int roll = Random.Range(0, 2);
        if (MyGame.difficultyValue >= 2)
        {
            yield return new WaitForSeconds(1.5f);
        }
        else
        {
            yield return new WaitForSeconds(2f);
        }

        if (roll == 0)
        {
            StartCoroutine(ILegDown(new Vector2(-15, 0), true, 20));
        }
        else
        {
            StartCoroutine(ILegDown(new Vector2(15, 0), true, 20));
        }

        if (MyGame.difficultyValue >= 2)
        {
            yield return new WaitForSeconds(1.8f);
        }
        else
        {
            yield return new WaitForSeconds(2.5f);
        }

        if (roll == 0)
        {
            StartCoroutine(ILegDown(new Vector2(15, 0), true, 20));
        }
        else
        {
            StartCoroutine(ILegDown(new Vector2(-15, 0), true, 20));
        }

        yield return new WaitForSeconds(4f);

        yield return new WaitForSeconds(1f);
        // Three waves of three plain legs, 0.5 s apart, calling m.AimPlayerPos once for each leg.
        for (int i = 0; i < 3; i++)
        {
            for (int j = 0; j < 3; j++)
            {
                var legDownPos = m.AimPlayerPos();
                StartCoroutine(ILegDown(legDownPos, false, 20));
            }
            yield return new WaitForSeconds(0.5f);
        }

        yield return new WaitForSeconds(5f);

        boss.isLockNewAction = false;

        yield return null;
    }

    /// <summary>
    /// Three grids of six legs: circle legs in the chosen layout, two per 0.85 s, then plain legs
    /// in the other layout all at once with 18-bullet rings, then circle legs in the chosen layout
    /// again, one per second. The horizontal layout here uses x of -11, 0, 11 rather than the -10,
    /// 0, 10 of IAttackMode_04, and the mode ends with three plain legs offset 2 from the origin
    /// along Angle2dir of 0, 120 and 240.
    /// </summary>
    protected override IEnumerator IAttackMode_05()
    {
        bool isHorizon = (int)currentArgs[0] == 0 ? true : false;

        yield return new WaitForSeconds(3f);

        for (int i = 0; i < 3; i++)
        {
            for (int j = 0; j < 2; j++)
            {
                if (isHorizon)
                {
                    StartCoroutine(ILegDown(new Vector2(-11 + 11 * i, -3 + 8 * j), true, 20));
                }
                else
                {
                    StartCoroutine(ILegDown(new Vector2(-9 + 18 * j, -5 + 5 * i), true, 20));
                }
            }
            yield return new WaitForSeconds(0.85f);
        }

        if (MyGame.difficultyValue >= 2)
        {
            yield return new WaitForSeconds(2.25f);
        }
        else
        {
            yield return new WaitForSeconds(2.5f);
        }

        for (int i = 0; i < 3; i++)
        {
            for (int j = 0; j < 2; j++)
            {
                if (isHorizon == false)
                {
                    StartCoroutine(ILegDown(new Vector2(-11 + 11 * i, -3 + 8 * j), false, 18));
                }
                else
                {
                    StartCoroutine(ILegDown(new Vector2(-9 + 18 * j, -5 + 5 * i), false, 18));
                }
            }
        }
        // Both difficulty branches wait 2.5 s here.
        if (MyGame.difficultyValue >= 2)
        {
            yield return new WaitForSeconds(2.5f);
        }
        else
        {
            yield return new WaitForSeconds(2.5f);
        }

        for (int i = 0; i < 3; i++)
        {
            for (int j = 0; j < 2; j++)
            {
                yield return new WaitForSeconds(1f);

                if (isHorizon)
                {
                    StartCoroutine(ILegDown(new Vector2(-11 + 11 * i, -3 + 8 * j), true, 20));
                }
                else
                {
                    StartCoroutine(ILegDown(new Vector2(-9 + 18 * j, -5 + 5 * i), true, 20));
                }
            }
        }

        if (MyGame.difficultyValue >= 2)
        {
            yield return new WaitForSeconds(5);
        }
        else
        {
            yield return new WaitForSeconds(4);
        }

        for (int i = 0; i < 3; i++)
        {
            var dist = Vector2.zero + AngleTool.Angle2dir(120 * i) * 2;

            StartCoroutine(ILegDown(dist, false, 20));
        }

        yield return new WaitForSeconds(4.5f);

        boss.isLockNewAction = false;

        yield return null;
    }

    /// <summary>
    /// Three rounds, 2 s apart, of three plain legs offset 2 from m.AimPlayerPos along Angle2dir of
    /// 0, 120 and 240; then circle legs on the four corners, 1 s apart, in the order
    /// m.ShuffleVector2List returns.
    /// </summary>
    protected override IEnumerator IAttackMode_06()
    {
        for (int i = 0; i < 3; i++)
        {
            for (int j = 0; j < 3; j++)
            {
                var legDownPos = m.AimPlayerPos() + AngleTool.Angle2dir(120 * j) * 2;
                StartCoroutine(ILegDown(legDownPos, false, 20));
            }
            yield return new WaitForSeconds(2f);
        }

        Vector2[] list = m.ShuffleVector2List(connerPos);
        foreach (Vector2 item in list)
        {
            StartCoroutine(ILegDown(item, true, 20));
            yield return new WaitForSeconds(1f);
        }

        yield return new WaitForSeconds(7.5f);

        boss.isLockNewAction = false;

        yield return null;
    }

    /// <summary>
    /// Stops every photo's chase and puts all photos to sleep before the smile is created in slot
    /// 2; both photo arrays are read without null checks, so this relies on IAttackMode_00 having
    /// filled them and IAttackMode_03 not yet having cleared them.
    /// </summary>
    protected override IEnumerator IAttackMode_07()
    {
        foreach (var item in mBomberPhotos)
        {
            item.CancelAutoChase();
        }

        foreach (var enity in mBomberPhotosAnimEnity)
        {
            enity.animatorMain.SetTrigger("t_sleep");
        }

        yield return new WaitForSeconds(1f);

        mEnityBossSelf[2] = MyGame.m.toolLoadMusicLevel.CreateEnity(enityBossSelfSmile, new Vector2(0, -6)) as EnityInBattle;

        yield return new WaitForSeconds(1.5f);

        boss.isLockNewAction = false;

        yield return null;
    }

    /// <summary>
    /// Starts the second phase: energy spawning stops and the view switch is forced, so
    /// ISwitchViewMode(false) runs even when is3Dview is already false. After 2.5 s the eyes, given
    /// their death trigger by the 3D switch, get a born trigger, or are created if slot 0 is empty;
    /// slot 1 is assumed filled whenever slot 0 is.
    /// </summary>
    protected override IEnumerator IAttackMode_08()
    {
        boss.AutoCreateEnergySetting(false);
        MyGame.m.stand.StopAndWatchDrama(true);

        SwitchViewMode(false, true);

        yield return new WaitForSeconds(2.5f);

        if (mEnityBossSelf[0] != null)
        {
            mEnityBossSelf[0].animatorMain.SetTrigger("t_born");
            mEnityBossSelf[1].animatorMain.SetTrigger("t_born");
        }
        else
        {
            mEnityBossSelf[0] = MyGame.m.toolLoadMusicLevel.CreateEnity(enityBossSelfEyeWithLeg, new Vector2(-7.5f, 4.5f)) as EnityInBattle;
            mEnityBossSelf[1] = MyGame.m.toolLoadMusicLevel.CreateEnity(enityBossSelfEyeWithLeg, new Vector2(7.5f, 4.5f)) as EnityInBattle;
        }

        string[] contentArray = boss.contentDic["inBattleContent03"].ToArray();
        MyGame.m.uiBattleMessage.ActivateLineTrack(contentArray);
        while (MyGame.m.uiBattleMessage.CheckLineTrackIsRuning())
        {
            yield return MyHash.waitMiniSce;
        }

        MyGame.m.stand.StopAndWatchDrama(false);
        yield return new WaitForSeconds(0.5f);

        // White flash, then the camera turns to 180 about z over 1.5 s, holds 3 s and turns back
        // to 0 while the side backgrounds are created.
        MyGame.m.uiTransferBG.Flash(Color.white, 0.5f);

        yield return new WaitForSeconds(0.5f);

        MyGame.m.cameraFollow.ZAxisRotate(180, 1.5f);

        yield return new WaitForSeconds(3f);

        MyGame.m.cameraFollow.ZAxisRotate(0, 1.5f);

        EnityInBattle tempLeft = MyGame.m.toolLoadMusicLevel.CreateEnity(enityBossSelfPhase02bgLeft, new Vector2(-8, 0)) as EnityInBattle;
        EnityInBattle tempRight = MyGame.m.toolLoadMusicLevel.CreateEnity(enityBossSelfPhase02bgRight, new Vector2(8, 0)) as EnityInBattle;

        yield return new WaitForSeconds(2.5f);

        MyGame.m.stand.StopAndWatchDrama(true);

        contentArray = boss.contentDic["inBattleContent04"].ToArray();
        MyGame.m.uiBattleMessage.ActivateLineTrack(contentArray);
        while (MyGame.m.uiBattleMessage.CheckLineTrackIsRuning())
        {
            yield return MyHash.waitMiniSce;
        }

        StartCoroutine(PlayMainMusic());

        yield return new WaitForSeconds(0.5f);

        tempLeft.TriggerAnim("t_born");
        tempRight.TriggerAnim("t_born");

        yield return new WaitForSeconds(2f);

        MyGame.m.stand.StopAndWatchDrama(false);

        // From here energy spawning uses allowArray02 instead of allowArray01.
        boss.AutoCreateEnergySetting(true, num: 1, feq: -1, x: 0.1f, y: 0.1f
            , w: 0.9f, h: 0.9f, allowArray02);

        boss.isLockNewAction = false;

        yield return null;
    }

    /// <summary>
    /// Camera-only mode while auto strings run: the z rotation swings between 30 and -30 four
    /// times, then after a flash turns to 180 and back to 0; the waits add up to 40 s before the
    /// lock flag is cleared.
    /// </summary>
    protected override IEnumerator IAttackMode_09()
    {
        SwitchAutoBulletString(true);

        MyGame.m.cameraFollow.ZAxisRotate(30, 1f);
        yield return new WaitForSeconds(1f);

        yield return new WaitForSeconds(5f);

        MyGame.m.cameraFollow.ZAxisRotate(-30, 2f);
        yield return new WaitForSeconds(2f);

        yield return new WaitForSeconds(5f);

        MyGame.m.cameraFollow.ZAxisRotate(30, 2f);
        yield return new WaitForSeconds(2f);

        yield return new WaitForSeconds(6f);

        MyGame.m.cameraFollow.ZAxisRotate(-30, 2f);
        yield return new WaitForSeconds(2f);

        yield return new WaitForSeconds(6f);

        MyGame.m.uiTransferBG.Flash(Color.white, 0.5f);
        yield return new WaitForSeconds(0.5f);

        MyGame.m.cameraFollow.ZAxisRotate(180, 1.5f);
        yield return new WaitForSeconds(1.5f);

        yield return new WaitForSeconds(4f);

        MyGame.m.cameraFollow.ZAxisRotate(0, 1f);
        yield return new WaitForSeconds(1f);

        yield return new WaitForSeconds(4f);

        boss.isLockNewAction = false;

        yield return null;
    }

    /// <summary>
    /// Each four-laser volley is two pairs mirrored about the vertical axis: -60 with 240 and 22.5
    /// with 157.5, then 60 with 120 and -22.5 with 202.5. The later volleys come from both eyes
    /// through ILaser, once with the camera at 30 and once at -30.
    /// </summary>
    protected override IEnumerator IAttackMode_10()
    {
        SwitchAutoBulletString(true);

        // On difficulty 2 or above two blue lasers leave the origin at 0 and 180 before the camera
        // turns back to 0.
        if (MyGame.difficultyValue >= 2)
        {
            m.FireAdvanced(mBomberNone, "Advance", bulletSelfLaserBlue, Vector2.zero
                           , 0, 1, 0, 0, 27);

            m.FireAdvanced(mBomberNone, "Advance", bulletSelfLaserBlue, Vector2.zero
                           , 180, 1, 0, 0, 27);
        }
        MyGame.m.cameraFollow.ZAxisRotate(0, 2f);
        yield return new WaitForSeconds(2f);

        ShakeManager.SamuraiSlash();
        StartCoroutine(ILaserMiddle(Vector2.zero, -60, true));
        StartCoroutine(ILaserMiddle(Vector2.zero, 240, true));
        StartCoroutine(ILaserMiddle(Vector2.zero, 22.5f, true));
        StartCoroutine(ILaserMiddle(Vector2.zero, 157.5f, true));
        yield return new WaitForSeconds(3f);

        ShakeManager.SamuraiSlash();
        StartCoroutine(ILaserMiddle(Vector2.zero, 60, true));
        StartCoroutine(ILaserMiddle(Vector2.zero, 120, true));
        StartCoroutine(ILaserMiddle(Vector2.zero, -22.5f, true));
        StartCoroutine(ILaserMiddle(Vector2.zero, 202.5f, true));
        yield return new WaitForSeconds(6);

        MyGame.m.cameraFollow.ZAxisRotate(30, 2f);
        yield return new WaitForSeconds(2f);

        StartCoroutine(ILaser(0));
        StartCoroutine(ILaser(1));
        ShakeManager.SamuraiSlash();

        yield return new WaitForSeconds(6);

        MyGame.m.cameraFollow.ZAxisRotate(-30, 2f);
        yield return new WaitForSeconds(2f);

        StartCoroutine(ILaser(0));
        StartCoroutine(ILaser(1));
        ShakeManager.SamuraiSlash();
        yield return new WaitForSeconds(6);

        boss.isLockNewAction = false;

        yield return null;
    }

    /// <summary>
    /// Starts two edge sweeps: right column to left column, and top row to bottom row, each pairing
    /// the first entries of fresh m.ShuffleVector2List results, so each call can pick different
    /// pairs.
    /// </summary>
    void SkillTailBullet()
    {
        Vector2[] posArray = m.ShuffleVector2List(sideRightArray);
        Vector2[] posArray2 = m.ShuffleVector2List(sideLeftArray);
        StartCoroutine(IOutSideShoot(posArray[0], posArray2[0]));

        posArray = m.ShuffleVector2List(sideTopArray);
        posArray2 = m.ShuffleVector2List(sideBottomArray);
        StartCoroutine(IOutSideShoot(posArray[0], posArray2[0]));
    }

    /// <summary>
    /// Opens with four SkillTailBullet calls separated by 1, 0.5 and 0.25 s, then runs one group at
    /// camera angle 30 and one at -30. On difficulty 2 or above each group is one call and, 1 s
    /// later, two at once; otherwise one call and another 2 s later.
    /// </summary>
    protected override IEnumerator IAttackMode_11()
    {
        SwitchAutoBulletString(true);

        yield return new WaitForSeconds(1);

        MyGame.m.cameraFollow.ZAxisRotate(0, 2f);
        SkillTailBullet();
        yield return new WaitForSeconds(1);
        SkillTailBullet();
        yield return new WaitForSeconds(0.5f);
        SkillTailBullet();
        yield return new WaitForSeconds(0.25f);
        SkillTailBullet();
        yield return new WaitForSeconds(6);

        MyGame.m.cameraFollow.ZAxisRotate(30, 2f);
        yield return new WaitForSeconds(2f);

        SkillTailBullet();

        if (MyGame.difficultyValue >= 2)
        {
            yield return new WaitForSeconds(1);
            SkillTailBullet();
        }
        else
        {
            yield return new WaitForSeconds(2);
        }

        SkillTailBullet();

        yield return new WaitForSeconds(5);

        MyGame.m.cameraFollow.ZAxisRotate(-30, 2f);
        yield return new WaitForSeconds(2f);

        SkillTailBullet();

        if (MyGame.difficultyValue >= 2)
        {
            yield return new WaitForSeconds(1);
            SkillTailBullet();
        }
        else
        {
            yield return new WaitForSeconds(2);
        }
        SkillTailBullet();

        yield return new WaitForSeconds(5);

        boss.isLockNewAction = false;

        yield return null;
    }

    /// <summary>
    /// Interlude: auto strings stop, StopAndWatchDrama is on for 2 s plus the inBattleContent05
    /// lines, then a looping shake runs 3.5 s while the middle background is created. Turning
    /// strings back on at the end starts a fresh burst at once, since the state changed.
    /// </summary>
    protected override IEnumerator IAttackMode_12()
    {
        SwitchAutoBulletString(false);

        MyGame.m.stand.StopAndWatchDrama(true);
        yield return new WaitForSeconds(2);

        string[] contentArray = boss.contentDic["inBattleContent05"].ToArray();
        MyGame.m.uiBattleMessage.ActivateLineTrack(contentArray);
        while (MyGame.m.uiBattleMessage.CheckLineTrackIsRuning())
        {
            yield return MyHash.waitMiniSce;
        }

        ShakeManager.LoopShakeSet(2, 20, 0.5f);
        ShakeManager.LoopShakeOn();

        MyGame.m.toolLoadMusicLevel.CreateEnity(enityBossSelfPhase02bgMid, new Vector2(0, -3.8f));
        yield return new WaitForSeconds(3.5f);

        ShakeManager.LoopShakeOff();

        yield return new WaitForSeconds(1f);

        MyGame.m.stand.StopAndWatchDrama(false);
        SwitchAutoBulletString(true);

        boss.isLockNewAction = false;

        yield return null;
    }

    /// <summary>
    /// Opens with two sweeps of 24 tip-and-attack lasers at angles 0 to 345 in steps of 15, one per
    /// mini wait and without tail bullets. On difficulty 2 or above each step also fires the angle
    /// 180 higher, so every direction fires twice per sweep, 12 steps apart.
    /// </summary>
    protected override IEnumerator IAttackMode_13()
    {
        SwitchAutoBulletString(true);

        for (int i = 0; i < 24; i++)
        {
            ShakeManager.BulletTriggerShort();
            StartCoroutine(ILaserMiddle(Vector2.zero, 15 * i, false));
            if (MyGame.difficultyValue >= 2)
                StartCoroutine(ILaserMiddle(Vector2.zero, 180 + 15 * i, false));
            yield return MyHash.waitMiniSce;
        }

        for (int i = 0; i < 24; i++)
        {
            ShakeManager.BulletTriggerShort();
            StartCoroutine(ILaserMiddle(Vector2.zero, 15 * i, false));
            if (MyGame.difficultyValue >= 2)
                StartCoroutine(ILaserMiddle(Vector2.zero, 180 + 15 * i, false));
            yield return MyHash.waitMiniSce;
        }

        yield return new WaitForSeconds(1f);

        // Read once, so every later star in this mode points where the player was aimed at this
        // moment.
        var startAngle = m.AimPlayerAngle();

        MyGame.m.cameraFollow.ZAxisRotate(30, 2f);
        yield return new WaitForSeconds(1f);

        ShakeManager.SamuraiSlash();
        // Six lasers 60 apart from startAngle, with tail bullets.
        for (int i = 0; i < 6; i++)
        {
            StartCoroutine(ILaserMiddle(Vector2.zero, startAngle + 60 * i, true));
        }
        yield return new WaitForSeconds(2);
        if (MyGame.difficultyValue >= 2)
        {
            ShakeManager.SamuraiSlash();
            // startAngle + 90 + 240 * i gives offsets 90, 330 and 570, which is 210; the next set
            // gives 30, 270 and 150. Together they hit the six directions halfway between those of
            // the six-laser star, 1.8 s apart on difficulty 3 and 2.2 s on difficulty 2.
            for (int i = 0; i < 3; i++)
            {
                StartCoroutine(ILaserMiddle(Vector2.zero, startAngle + 90 + 120 * i * 2, true));
            }
            if (MyGame.difficultyValue == 3)
                yield return new WaitForSeconds(1.8f);
            else
                yield return new WaitForSeconds(2.2f);

            ShakeManager.SamuraiSlash();
            for (int i = 0; i < 3; i++)
            {
                StartCoroutine(ILaserMiddle(Vector2.zero, startAngle + 30 + 120 * i * 2, true));
            }

            yield return new WaitForSeconds(2);
        }
        else
        {
            yield return new WaitForSeconds(2);
        }

        MyGame.m.cameraFollow.ZAxisRotate(-30, 2f);
        yield return new WaitForSeconds(1f);

        ShakeManager.SamuraiSlash();
        for (int i = 0; i < 6; i++)
        {
            StartCoroutine(ILaserMiddle(Vector2.zero, startAngle + 60 * i, true));
        }
        yield return new WaitForSeconds(2);

        if (MyGame.difficultyValue >= 2)
        {
            ShakeManager.SamuraiSlash();
            for (int i = 0; i < 3; i++)
            {
                StartCoroutine(ILaserMiddle(Vector2.zero, startAngle + 90 + 120 * i * 2, true));
            }
            if (MyGame.difficultyValue == 3)
                yield return new WaitForSeconds(1.8f);
            else
                yield return new WaitForSeconds(2.2f);

            ShakeManager.SamuraiSlash();
            for (int i = 0; i < 3; i++)
            {
                StartCoroutine(ILaserMiddle(Vector2.zero, startAngle + 30 + 120 * i * 2, true));
            }

            yield return new WaitForSeconds(2);
        }
        else
        {
            yield return new WaitForSeconds(2);
        }

        MyGame.m.cameraFollow.ZAxisRotate(0, 2f);
        yield return new WaitForSeconds(1f);

        // Effect at each eye, then eight pairs of attack lasers 0.2 s apart: eye 0 aims 7 units
        // right of the player and eye 1 7 units left, with the player position read again for each
        // pair.
        m.FireBase(mEffectWaveBlueTipDouble, mEnityBossSelf[0].transform.position);
        m.FireBase(mEffectWaveBlueTipDouble, mEnityBossSelf[1].transform.position);
        yield return new WaitForSeconds(1f);

        for (int i = 0; i < 8; i++)
        {
            StartCoroutine(ILaserCustomPos(0, MyGame.m.stand.transform.position + new Vector3(7, 0, 0)));
            StartCoroutine(ILaserCustomPos(1, MyGame.m.stand.transform.position + new Vector3(-7, 0, 0)));
            yield return new WaitForSeconds(0.2f);
        }

        yield return new WaitForSeconds(1f);

        // Pairs sideTopArray 1, 3, 5, 7 with sideBottomArray 0, 2, 4, 6, for example (-13, 12) to
        // (-16, -12), so each sweep shifts 3 units left over its drop of 24.
        for (int i = 0; i < 4; i++)
        {
            StartCoroutine(IOutSideShoot(sideTopArray[1 + 2 * i], sideBottomArray[0 + 2 * i]));
            yield return new WaitForSeconds(0.25f);
        }

        yield return new WaitForSeconds(2f);

        // Pairs sideLeftArray 1, 3, 5 (y = -9, -3, 3) with sideRightArray 0, 2, 4 (y = -12, -6,
        // 0), so each sweep drops 3 units on its way across.
        for (int i = 0; i < 3; i++)
        {
            StartCoroutine(IOutSideShoot(sideLeftArray[1 + 2 * i], sideRightArray[0 + 2 * i]));
            yield return new WaitForSeconds(0.25f);
        }

        yield return new WaitForSeconds(8f);

        boss.isLockNewAction = false;

        yield return null;
    }

    /// <summary>
    /// Fires num string bullets at angle 180 from successive rightSideArrary points, waiting feq
    /// after each. With 8 shots and a table that is the same eight points written twice, every
    /// burst repeats the same sequence of heights.
    /// </summary>
    IEnumerator IKoDoBaFly(int num, float feq)
    {
        for (int j = 0; j < num; j++)
        {
            m.FireAdvanced(mBomberNone, "Advance", bulletBossSelfString, rightSideArrary[GetSideIndex()]
                , 180, 1, 0, 7.5f, 14, 3);

            yield return new WaitForSeconds(feq);
        }
    }

    /// <summary>
    /// Advances before returning and wraps to 0 at the table length, so from the starting value 15
    /// the first call returns 0.
    /// </summary>
    int GetSideIndex()
    {
        sideIndex += 1;
        if (sideIndex >= rightSideArrary.Length)
            sideIndex = 0;

        return sideIndex;
    }

    /// <summary>
    /// Fires the leg bullet at pos with angle 180 when pos.x is positive and 0 otherwise, so x = 0
    /// takes the second case. After 1.5 s the circle variant fires a purple wave, plus a ring of
    /// num seeds on difficulty 2 or above; the plain variant fires a ring of num bulletBossSelf
    /// bullets. Both rings use the two-argument GetCirclePostions call.
    /// </summary>
    IEnumerator ILegDown(Vector2 pos, bool isCircle = false, int num = 20)
    {
        if (isCircle)
        {
            if (pos.x >0)//右
                m.FireAdvanced(mBomberLegDownEX, "Advance", bulletBossLegDown, pos
                                     , 180, 1, 0, 0, 0.5f);
            else
                m.FireAdvanced(mBomberLegDownEX, "Advance", bulletBossLegDown, pos
                                     , 0, 1, 0, 0, 0.5f);

                yield return new WaitForSeconds(1.5f);

            m.FireAdvanced(mBomberNone, "Advance", bulletBossSelfWavePurple, pos
                   , 0, 1, 0, 0, 5f);

            if (MyGame.difficultyValue >= 2)
            {
                var circleVectors = m.GetCirclePostions(pos, num);
                for (int i = 0; i < circleVectors.Length; i++)
                {
                    m.FireAdvanced(mBomberNone, "Advance", bulletSeed,
                        circleVectors[i], circleVectors[i].z, 1, 7.5f, 4, 10);
                }
            }
        }
        else
        {
            if (pos.x > 0)//右
                m.FireAdvanced(mBomberLegDown, "Advance", bulletBossLegDown, pos
                                     , 180, 1, 0, 0, 0.5f);
            else
                m.FireAdvanced(mBomberLegDown, "Advance", bulletBossLegDown, pos
                                     , 0, 1, 0, 0, 0.5f);

            yield return new WaitForSeconds(1.5f);

            var circleVectors = m.GetCirclePostions(pos, num);
            for (int i = 0; i < circleVectors.Length; i++)
            {
                m.FireAdvanced(mBomberNone, "Advance", bulletBossSelf,
                    circleVectors[i], circleVectors[i].z, 1, 7.5f, 4, 10);
            }
        }
    }

    #region laser

    /// <summary>
    /// The direction toward the player is fixed before the 1 s warning, so the attack fires where
    /// the tip pointed, while the eye position is read again after the wait. Seeds go out in pairs
    /// at angle + 90 and angle - 90 from each point m.GetLineAvgPos returns between the eye and the
    /// eye plus dist * 25.
    /// </summary>
    IEnumerator ILaser(int index)
    {
        var dist = m.AimPlayerDir(mEnityBossSelf[index].transform.position, 100, 7);
        float angle = AngleTool.dir2DtoAngleZFlip(dist);

        m.FireAdvanced(mBomberNone, "Advance", bulletSelfLaserNoRotateTip, mEnityBossSelf[index].transform.position
             , angle, 1, 0, 0, 1);

        yield return new WaitForSeconds(1);

        m.FireAdvanced(mBomberNone, "Advance", bulletSelfLaserNoRotateAttack, mEnityBossSelf[index].transform.position
            , angle, 1, 0, 0, 0.5f);

        var endPos = (Vector2)mEnityBossSelf[index].transform.position + dist * 25;
        var posArray = m.GetLineAvgPos(mEnityBossSelf[index].transform.position, endPos);
        foreach (Vector2 pos in posArray)
        {
            m.FireAdvanced(mBomber, "Advance", bulletSeed, pos
                          , angle + 90, 1, 7.5f, 4, 10);

            m.FireAdvanced(mBomber, "Advance", bulletSeed, pos
                          , angle - 90, 1, 7.5f, 4, 10);
        }
    }

    /// <summary>
    /// Fires only the attack laser, with no tip or delay, along the normalised direction from the
    /// eye to targetPos; the mini wait after it does not hold up the caller, which starts this as
    /// its own coroutine.
    /// </summary>
    IEnumerator ILaserCustomPos(int index, Vector2 targetPos)
    {
        var dist = (targetPos - (Vector2)mEnityBossSelf[index].transform.position).normalized;
        float angle = AngleTool.dir2DtoAngleZFlip(dist);

        m.FireAdvanced(mBomberNone, "Advance", bulletSelfLaserNoRotateAttack, mEnityBossSelf[index].transform.position
            , angle, 1, 0, 0, 0.5f);

        yield return MyHash.waitMiniSce;
    }

    /// <summary>
    /// Tip first, then the attack after delayTime (1 s unless given), both from firePos at the same
    /// angle. With isTailBullet, seed pairs at angle + 90 and angle - 90 go out from the points
    /// between firePos and firePos + Angle2dir(angle) * 25.
    /// </summary>
    IEnumerator ILaserMiddle(Vector2 firePos, float angle,bool isTailBullet=true,float delayTime=1)
    {
        m.FireAdvanced(mBomberNone, "Advance", bulletSelfLaserNoRotateTip, firePos
             , angle, 1, 0, 0, 1);

        yield return new WaitForSeconds(delayTime);

        m.FireAdvanced(mBomberNone, "Advance", bulletSelfLaserNoRotateAttack, firePos
            , angle, 1, 0, 0, 0.5f);

        if (isTailBullet)
        {
            var endPos = firePos + AngleTool.Angle2dir(angle )* 25;
            var posArray = m.GetLineAvgPos(firePos, endPos);
            foreach (Vector2 pos in posArray)
            {
                m.FireAdvanced(mBomber, "Advance", bulletSeed, pos
                          , angle + 90, 1, 7.5f, 4, 10);

                m.FireAdvanced(mBomber, "Advance", bulletSeed, pos
                              , angle - 90, 1, 7.5f, 4, 10);
            }
        }
    }
    #endregion

    /// <summary>
    /// Launches a carrier from startPos toward endPos at speed 4 with lifetime end + 1, where end
    /// is the travel time. For example (-13, 12) to (-16, -12) is about 24.19 units, so end is
    /// about 6.05 s and num = ceil(6.05) = 7 passes at most. Each pass waits 0.67 s and, while the
    /// carrier is inside the camera limit, plays its tip effect, waits 0.33 s and fires two mini
    /// lines at angle + 105 and angle - 105.
    /// </summary>
    IEnumerator IOutSideShoot(Vector2 startPos, Vector2 endPos)
    {
        Vector2 dir = (endPos - startPos).normalized;
        float angle = AngleTool.dir2DtoAngleZFlip(dir);

        float speed = 4;
        float feq = 1;
        float end = Vector2.Distance(endPos, startPos) / speed;
        float tipTime = 0.33f;

        int num = Mathf.CeilToInt(end / feq);
        int count = 0;
        Bomber enity = m.FireAdvanced(mBomberBossSelfOutsideShoot, "Advance", null, startPos
            , angle, 1, 0, speed, end + 1, 0, 0, end + 1, angle, speed) as Bomber;

        while (true)
        {
            count += 1;
            // Ends after num passes or once enity compares equal to null; a pass spent outside the
            // camera limit takes only 0.67 s, so the loop can finish before the carrier's lifetime
            // does.
            if (count > num || enity == null)
                break;

            yield return new WaitForSeconds(feq - tipTime);

            if (!MyGame.m.cameraFollow.CheckOverLimitOutside(enity.transform.position))
            {
                enity.CallTipParticleSystemPlay();
                yield return new WaitForSeconds(tipTime);

                m.FireAdvanced(mBomberNone, "Advance", bulletMiniLine, enity.transform.position
                    , angle + 90 + 15, 1, 0, 3, 10);

                m.FireAdvanced(mBomberNone, "Advance", bulletMiniLine, enity.transform.position
                    , angle - 90 - 15, 1, 0, 3, 10);
            }
        }
    }

    /// <summary>
    /// Returns false and does nothing when already in the requested mode unless isForce is set;
    /// otherwise starts ISwitchViewMode and returns true without waiting for it.
    /// </summary>
    bool SwitchViewMode(bool b, bool isForce = false)
    {
        if (is3Dview == b && !isForce)
            return false;

        StartCoroutine(ISwitchViewMode(b));

        return true;
    }

    /// <summary>
    /// Into 3D, slots 0 and 1 must hold the eyes: they and any smile get a death trigger, the boss
    /// is moved and then teleported to (0, 17), the camera follows the player and the 3D view is
    /// set before the boss drops to -5. Back to 2D, the 3D view is turned off, the grid hidden, the
    /// camera returned to its origin and the coroutine waits as long as Move returns for the trip
    /// to bossDefaultPos. Both paths end with follow speed 0.3, and only the 3D path shows the grid
    /// 2 s later.
    /// </summary>
    IEnumerator ISwitchViewMode(bool b)
    {
        // Set before any transition step, so a second SwitchViewMode call with the same value is
        // ignored even while this one is still playing.
        is3Dview = b;
        if (b)
        {
            mEnityBossSelf[0].animatorMain.SetTrigger("t_dead");
            mEnityBossSelf[1].animatorMain.SetTrigger("t_dead");
            if (mEnityBossSelf[2] != null)
                mEnityBossSelf[2].animatorMain.SetTrigger("t_dead");

            Move(new Vector2(0, 17), 0.1f, true);
            yield return new WaitForSeconds(1);
            boss.TelepleTo(new Vector2(0, 17));
            boss.SwitchStandUp(true);
            MyGame.m.cameraFollow.SetFollowSpeed(1);

            yield return new WaitForSeconds(0.9f);

            MyGame.m.cameraFollow.SetFollow(MyGame.m.stand.transform);
            MyGame.m.cameraFollow.ActiveOutside(false);
            MyGame.m.cameraFollow.Switch3DViewForBattle(true, -67.5f, new Vector3(0, -31.5f, 0));
            boss.MoveVerticalTo(-5, 2f);
        }
        else
        {
            MyGame.m.cameraFollow.SetFollowSpeed(0.5f);
            MyGame.m.cameraFollow.Switch3DViewForBattle(false, -67.5f, new Vector3(0, -31.5f, 0));
            MyGame.m.cameraFollow.SetFollow(MyGame.m.transform);
            gridHelperLine.animatorMain.SetTrigger("t_Off");
            yield return new WaitForSeconds(1.5f);
            MyGame.m.cameraFollow.ActiveOutside(true);
            MyGame.m.cameraFollow.ActiveFollow(false);
            yield return MyHash.waitMiniSce;

            boss.MoveVerticalTo(0, 0.1f );
            boss.SwitchStandUp(false);
            MyGame.m.cameraFollow.SetInOrigin();

            // Move's return value serves as the wait in seconds, so this path finishes only after
            // that long.
            yield return new WaitForSeconds(Move(bossDefaultPos, 0.05f, true));
        }

        MyGame.m.cameraFollow.SetFollowSpeed(0.3f);

        if (b)
        {
            yield return new WaitForSeconds(2f);
            gridHelperLine.gameObject.SetActive(true);
            gridHelperLine.animatorMain.SetTrigger("t_On");
        }
    }
    #endregion
}
