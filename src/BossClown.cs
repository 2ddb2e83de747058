/*
 * Implements a clown boss's attack patterns as override coroutines. Each is a timed sequence of
 * boss animation triggers, moves and m.FireAdvanced / m.FireBase calls that ends by setting
 * boss.isLockNewAction to false. SetBehavie must run first: it stores boss, finds the child Bomber
 * and PointAround components that later modes dereference, and swaps the rotating-poker tag names
 * on difficulty 2 or higher. CustomUpdate lazily creates the question text entity that
 * IAttackMode_02 types into, and OnBreaking hides or clears the shared pieces. Movement of the
 * clown ball, either the boss itself or the spawned anotherBossClownBall, goes through
 * SkillClownBallMove, which starts ISkillClownBallMove and returns how long the caller should wait
 * before the next leg.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using DG.Tweening;

/// <summary>
/// State carries across modes through fields: musicCurrentMove persists between runs of
/// IAttackMode_03, and anotherBossClownBall, once set by IAttackMode_12, is read again by
/// IAttackMode_09 and by IAttackMode_11_supportLoop.
/// </summary>
public class BossClown : BossBehavie, IBossBehavie
{
    /// <summary>
    /// Spot the boss is teleported to before the opening dialogue in IAttackMode_00.
    /// </summary>
    Vector2 battlePos = new Vector2(0f, -2.2f);
    /// <summary>
    /// sideRT and sideLB are the corners of the arena rectangle used by the Strike* helpers and
    /// passed to AngleTool.DirShootLine in StrikeAim: 31.2 wide by 15.6 tall, centered on the
    /// origin.
    /// </summary>
    Vector2 sideRT = new Vector2(15.6f, 7.8f);
    Vector2 sideLB = new Vector2(-15.6f, -7.8f);
    /// <summary>
    /// Passed as the bounds arguments of every ActiveAutoChase call; the box runs from (-11,-3) to
    /// (13.6,5), so it is not centered.
    /// </summary>
    Vector2 moveSideRT = new Vector2(13.6f, 5f);
    Vector2 moveSideLB = new Vector2(-11f, -3f);


    /// <summary>
    /// Not const because SetBehavie replaces both names with their Float variants on difficulty 2
    /// or higher; every MergePurple call reads these fields, so the swap reaches every
    /// rotating-poker ring.
    /// </summary>
    string bulletPokerRotate = "bulletPokerRotate";
    string bulletPokerRotateCanKill = "bulletPokerRotateCanKill";
    /// <summary>
    /// Four stops for IAttackMode_03, indexed by musicCurrentMove: x = -13.5, -4.45, 4.45 and 13.5
    /// on the horizontal center line.
    /// </summary>
    Vector2[] fourPos = new Vector2[] { new Vector2(-13.5f,0f),new Vector2(-4.45f, 0f), new Vector2(4.45f,0f), new Vector2(13.5f, 0f)};
    /// <summary>
    /// Note spawn points along y = 11 (fired at angle 270) and y = -11 (fired at angle 90). Each
    /// run passes both arrays through m.ShuffleVector2List, and loop step i takes element i of the
    /// result.
    /// </summary>
    Vector2[] musicBulletPosUp = new Vector2[] {new Vector2(-10f,11f),new Vector2(-4f,11f),new Vector2(2f,11f),new Vector2(8f,11f) };
    Vector2[] musicBulletPosDown = new Vector2[] { new Vector2(-10f, -11f), new Vector2(-4f, -11f), new Vector2(2f, -11f), new Vector2(8f, -11f) };
    const string mBomberShootScan = "mBomberShootScan";
    const string mBomberScanStrikeFast = "mBomberScanStrikeFast";
    const string mEffectWaveBlueTip = "mEffectWaveBlueTip";
    const string mBomberNone = "mBomberNone";
    const string mBomber = "mBomber";
    const string bulletClownBall = "bulletClownBall";
    const string BigBullet = "BigBullet";
    const string mBomberClownBoom = "mBomberClownBoom";

    const string mBomberPoker = "mBomberPoker";
    const string bulletPokerFloat = "bulletPokerFloat";
    const string mBomberClownBall = "mBomberClownBall";
    const string bulletAnsYes = "bulletAnsYes";
    const string bulletAnsNo = "bulletAnsNo";
    const string enityQuestionChinese = "enityQuestionChinese";

    /// <summary>
    /// Created once in CustomUpdate and reused. IAttackMode_02 writes the typed statement into its
    /// TextMeshPro, and OnBreaking blanks it.
    /// </summary>
    Enity myEnityQuestion;
    TMPro.TextMeshPro myEnityQuestionTextMesh;
    const string mBomberDataBrokenLaser = "mBomberDataBrokenLaser";
    const string enityQusitionLineSide = "enityQusitionLineSide";
    /// <summary>
    /// Three divider entities that separate the four answer columns. CreateQustionLine places them
    /// at x = -8.9, 0 and 8.9.
    /// </summary>
    Enity[] myEnityQusitionLineSide = new Enity[3];


    /// <summary>
    /// Filled by SetBehavie with a grid of integer points; see the loop there for the range.
    /// </summary>
    List<Vector2> canMovePos = new List<Vector2>();

    const string mBomberIvySeedClown = "mBomberIvySeedClown";

    const string mBomberDanceImmediatelyCanKillB = "mBomberDanceImmediatelyCanKillB";
    const string mBomberDanceAimTypeD = "mBomberDanceAimTypeD";
    const string mBomberDanceImmediately = "mBomberDanceImmediately";
    const string bulletDanceTypeASmall = "bulletDanceTypeASmall";

    /// <summary>
    /// Index into fourPos that persists across IAttackMode_03 runs. Starting at 1 means the first
    /// step lands on index 0 or 2.
    /// </summary>
    int musicCurrentMove= 1;
    const string mBomberClownPokerCore = "mBomberClownPokerCore";

    /// <summary>
    /// Child PointAround components of the boss. The modes use element 0, and its GetQueuePos
    /// results serve as fire origins.
    /// </summary>
    PointAround[] pokerArounds;
    /// <summary>
    /// bossClownBall is the child Bomber that is enabled only in IAttackMode_09.
    /// anotherBossClownBall is a separate object created in IAttackMode_12 and moved by
    /// IAttackMode_11_supportLoop.
    /// </summary>
    Bomber bossClownBall;
    BomberMinionControlled anotherBossClownBall;

    /// <summary>
    /// Must be called before any mode runs, since it assigns boss and the child components the
    /// modes use. It returns this so the caller can hold the IBossBehavie.
    /// </summary>
    public IBossBehavie SetBehavie(BossMain bossMain)
    {
        float disX = -12f;
        float disY = -4f;
        
        // The bounds come from the offsets: |-12|·2 = 24 columns and |-4|·2 = 8 rows, giving 192
        // points from (-12,-4) to (11,3). The list is never cleared, so a second call appends
        // another 192.
        for (int i = 0; i < Mathf.Abs(disX)*2; i++)
        {
            for (int j = 0; j < Mathf.Abs(disY)*2; j++)
            {
                canMovePos.Add(new Vector2(disX + i, disY + j));
            }
        }
        boss = bossMain;
        bossClownBall = boss.gameObject.GetComponentInChildren<Bomber>();
        // The ball starts hidden; IAttackMode_09 enables it and OnBreaking hides it again.
        bossClownBall.gameObject.SetActive(false);
        pokerArounds = boss.gameObject.GetComponentsInChildren<PointAround>();

        // From difficulty 2 on, the rotating-poker rings use the Float tag names instead of the
        // defaults.
        if (MyGame.difficultyValue >= 2)
        {
            bulletPokerRotate = "bulletPokerRotateFloat";
            bulletPokerRotateCanKill = "bulletPokerRotateFloatCanKill";
        }

        boss.isBlockFlip = true;
        return this;
    }
    /// <summary>
    /// Creates the question entity whenever the reference is null, which in practice means the
    /// first call. The text starts empty, so nothing shows until IAttackMode_02 types into it.
    /// </summary>
    public void CustomUpdate()
    {
        if (myEnityQuestion == null)
        {
            myEnityQuestion = MyGame.m.toolLoadMusicLevel.CreateEnity(enityQuestionChinese, new Vector2(0, 6.5f));
            myEnityQuestionTextMesh = myEnityQuestion.gameObject.GetComponentInChildren<TMPro.TextMeshPro>();
            myEnityQuestionTextMesh.text = "";
        }
    }

    /// <summary>
    /// Stops the boss tween, releases the heart's static position, clears the question text, turns
    /// off the poker ring, hides the ball and stops the chase, all before base.OnBreaking runs. The
    /// null check on the text covers a break that happens before CustomUpdate has created it.
    /// </summary>
    public override void OnBreaking()
    {
        boss.KillMove();
        boss.SwitchHeartPutStaticPos(false, Vector2.zero);



        if(myEnityQuestionTextMesh!=null)
            myEnityQuestionTextMesh.text = "";
        pokerArounds[0].TriggerOff();
        bossClownBall.gameObject.SetActive(false);
        StopAutoChase();
        base.OnBreaking();
    }

    /// <summary>
    /// Only processes 0, 4 and 7 get the hide, re-center and show sequence; any other process goes
    /// straight to clearing the lock.
    /// </summary>
    protected override IEnumerator IAttackMode_continueBattle()
    {
        switch (boss.currentProcess)
        {
            case 0:
            case 4:
            case 7:
                // Hiding over 1 s and then waiting 1.5 s means the teleport to the origin happens
                // after the fade has finished.
                boss.Hide(1f);
                yield return new WaitForSeconds(1.5f);

                boss.FlyPerformer(true);
                boss.TelepleTo(Vector2.zero);
                boss.Show(1f);
                boss.AnimCustomTrigger("t_startLoop");

                yield return new WaitForSeconds(1.5f);

                boss.AnimCustomTrigger("t_startEnd");
                break;
        }
        boss.isLockNewAction = false;
        yield return null;
    }
    /// <summary>
    /// Opening sequence: freeze the player for the drama, hide, teleport to battlePos, play the
    /// inBattleStart lines, then start flying and energy creation.
    /// </summary>
    protected override IEnumerator IAttackMode_00()
    {
        MyGame.m.stand.StopAndWatchDrama(true);
        
        boss.Hide(1f);
        yield return new WaitForSeconds(1.5f);
        boss.AnimCustomTrigger("t_startLoop");

        boss.TelepleTo(battlePos);
        boss.Show(1f);

        string[] lines = boss.contentDic["inBattleStart"].ToArray();
        MyGame.m.uiBattleMessage.ActivateLineTrack(lines, true);
        // Polls every MyHash.waitMiniSce until the line track reports it has stopped, so the
        // length of this step depends on the dialogue rather than a fixed time.
        while (MyGame.m.uiBattleMessage.CheckLineTrackIsRuning())
        {
            yield return MyHash.waitMiniSce;
        }

        boss.AnimCustomTrigger("t_startEnd");
        yield return new WaitForSeconds(3f);


        boss.FlyPerformer(true);
        boss.AutoCreateEnergySetting(true, 1);

        boss.isLockNewAction = false;
        yield return null;
    }

    protected override IEnumerator IAttackMode_01()
    {
        // A plain 5 s pause before the lock is released.
        yield return new WaitForSeconds(5f);



        boss.isLockNewAction = false;
        yield return null;
    }

    /// <summary>
    /// Quiz attack. It types a six-piece statement and lays out two Yes and two No markers in four
    /// columns. SkillAnsIs then fills the columns whose marker does not match answerRoll.
    /// </summary>
    protected override IEnumerator IAttackMode_02()
    {
        CreateQustionLine();
        ShowEnityQusitionLineSide(true);

        // choice selects one of the four answer phrases. answerRoll selects the Yes list when true
        // and the No list when false.
        int choice = UnityEngine.Random.Range(0,4);
        bool answerRoll = UnityEngine.Random.Range(0,2) == 1;
        string[] lines = QustionCollection(choice, answerRoll);



        string currentStr = "";
        boss.AnimCustomTrigger("t_preAction", 1.5f);
        // Each listed language yields six pieces, so typing at 0.25 s per piece takes 1.5 s, the
        // same duration given to t_preAction.
        for (int i = 0; i < lines.Length; i++)
        {
            switch (MyGame.m.language)
            {
                // Chinese pieces are single characters, so a space is inserted after each. The
                // other languages' pieces already contain any spaces or newlines they need.
                case Language.CH:
                case Language.CH_Simple:
                    currentStr += lines[i] + " ";
                    break;
                default:
                    currentStr += lines[i];
                    break;
            }

            myEnityQuestionTextMesh.text = currentStr;
            SoundManager.m.Play("scene_talkKeysSpBattle");
            yield return new WaitForSeconds(0.25f);
        }

        // Two 1s (Yes) and two 0s (No). The array returned by m.ShuffleIntList decides which
        // column holds which.
        int[] ansArray = new int[] { 1, 1, 0, 0 };
        ansArray = m.ShuffleIntList(ansArray);
        for(int i = 0; i < ansArray.Length; i++)
        {
            // Column x = -13.35 + 8.9·i gives -13.35, -4.45, 4.45 and 13.35, the centers of the
            // spaces around the dividers at -8.9, 0 and 8.9.
            if(ansArray[i]==1)
                m.FireAdvanced(mBomberNone, "Advance", bulletAnsYes, new Vector2(-13.35f + 8.9f * i, -8f), speed: 0f, lifeTime: 3f);
            else
                m.FireAdvanced(mBomberNone, "Advance", bulletAnsNo, new Vector2(-13.35f + 8.9f * i, -8f), speed: 0f, lifeTime: 3f);
        }
        yield return new WaitForSeconds(1.5f);
        boss.AnimCustomTrigger("t_onActionOnce", 1.5f);
        yield return new WaitForSeconds(1.5f);
        myEnityQuestionTextMesh.text = "";

        // Uses the same ansArray so the lasers match the markers. Those markers were given
        // lifeTime 3 s, which is exactly the time waited since they were placed.
        SkillAnsIs(answerRoll, ansArray);

        // Difficulty 2 and up adds three aimed spreads 120° apart. Each spread has a center shot
        // at speed 20 and two side shots at ±25° and speed 14. Half a second later a scan follows
        // each center line.
        if (MyGame.difficultyValue >= 2)
        {
            yield return new WaitForSeconds(1f);
            Vector2 firePos = boss.transform.position;

            m.FireBase(mEffectWaveBlueTip, firePos);

            float angle = AngleTool.dir2DtoAngleZFlip(m.AimPlayerDir(firePos, 100, 7f));
            for (int i = 0; i < 3; i++)
            {
                m.FireAdvanced(mBomberPoker, "Advance", null, firePos, angle + ( 120 * i) - 25, speed: 14f, lifeTime: 6f);
                m.FireAdvanced(mBomberPoker, "Advance", null, firePos, angle + ( 120 * i) + 25, speed: 14f, lifeTime: 6f);
                m.FireAdvanced(mBomberPoker, "Advance", null, firePos, angle + ( 120 * i) + 0, speed: 20f, lifeTime: 6f);
            }
            yield return new WaitForSeconds(0.5f);
            for (int i = 0; i < 3; i++)
            {
                m.FireAdvanced(mBomberShootScan, "Advance", null, firePos, angle + ( 120 * i) + 0, speed: 20f, lifeTime: 6f);
            }
        }
        
        yield return new WaitForSeconds(2.5f);
        boss.isLockNewAction = false;
        yield return null;
    }

    protected override IEnumerator IAttackMode_03()
    {


        Vector2[] shuffleUp = m.ShuffleVector2List(musicBulletPosUp);
        Vector2[] shuffleDown = m.ShuffleVector2List(musicBulletPosDown);

        Vector2 movePos = Vector2.zero;
        // Four steps. Each step moves one fourPos slot, fires a short shoot, then places notes.
        for (int i = 0; i < 4; i++)
        {

            // Compares this component's own transform, not boss.transform, with the player's x.
            // The ends bounce: with Count 4, stepping past index 3 lands on 2 and stepping below 0
            // lands on 1. So from 3 with the player still further right, the path goes 3 → 2 → 3.
            if (transform.position.x < MyGame.m.stand.transform.position.x)
            {
                musicCurrentMove++;

                if (musicCurrentMove >= fourPos.Count())
                {
                    musicCurrentMove = fourPos.Count() - 2;
                }
            }
            else
            {
                musicCurrentMove--;

                if (musicCurrentMove < 0)
                {
                    musicCurrentMove = 1;
                }
            }
            movePos = fourPos[musicCurrentMove];

            // Waits for the float returned by Move before firing, so the shots leave from the new
            // stop.
            yield return new WaitForSeconds(Move(movePos, 0.1f, true, 1f, true));
            // Started as a separate coroutine so its three volleys overlap the 1.5 s wait that
            // follows.
            StartCoroutine(CallShortShoot(0, 0, 1, 0, 7f));
            yield return new WaitForSeconds(1.5f);

           
            // Below difficulty 2 only steps 0 and 2 place a note pair, so two pairs appear instead
            // of four.
            if (MyGame.difficultyValue >= 2)
            {

                m.FireAdvanced(mBomberDanceImmediately, "Advance", bulletDanceTypeASmall, shuffleUp[i], 270, speed: 1f, lifeTime: 20f, rotateLogic: 2);
                m.FireAdvanced(mBomberDanceImmediately, "Advance", bulletDanceTypeASmall, shuffleDown[i], 90, speed: 1f, lifeTime: 20f, rotateLogic: 2);
            }
            else
            {

                if (i % 2 == 0)
                {
                    m.FireAdvanced(mBomberDanceImmediately, "Advance", bulletDanceTypeASmall, shuffleUp[i], 270, speed: 1f, lifeTime: 20f, rotateLogic: 2);
                    m.FireAdvanced(mBomberDanceImmediately, "Advance", bulletDanceTypeASmall, shuffleDown[i], 90, speed: 1f, lifeTime: 20f, rotateLogic: 2);
                }
            }
        }
        
        yield return new WaitForSeconds(2.25f);

        boss.isLockNewAction = false;
        yield return null;
    }

    /// <summary>
    /// Three rounds fired from the PointAround queue positions. Auto-chase is stopped during each
    /// round and restarted after its scan, and each round adds an ISkillSeed pattern around the
    /// origin.
    /// </summary>
    protected override IEnumerator IAttackMode_04()
    {
        pokerArounds[0].TriggerOn(3, 3, 0, 4f, -10f);
        if (!isAutoChasing)
        {
            ActiveAutoChase(MyGame.m.stand.transform, 2f, moveSideLB, moveSideRT, 1f);
        }
        yield return new WaitForSeconds(1.5f);

        for (int i = 0; i < 3; i++)
        {
            StopAutoChase();
            Vector2 firePos = pokerArounds[0].GetQueuePos(i);

            m.FireBase(mEffectWaveBlueTip, firePos);
            float angle = AngleTool.dir2DtoAngleZFlip(m.AimPlayerDir(firePos, 100, 7f));
            m.FireAdvanced(mBomberPoker, "Advance", null, firePos, angle - 25, speed: 14f, lifeTime: 6f);
            m.FireAdvanced(mBomberPoker, "Advance", null, firePos, angle + 25, speed: 14f, lifeTime: 6f);
            m.FireAdvanced(mBomberPoker, "Advance", null, firePos, angle + 0, speed: 20f, lifeTime: 6f);
            yield return new WaitForSeconds(0.5f);

            m.FireAdvanced(mBomberShootScan, "Advance", null, firePos, angle + 0, speed: 20f, lifeTime: 6f);
            yield return new WaitForSeconds(1f);

            if (!isAutoChasing)
            {
                ActiveAutoChase(MyGame.m.stand.transform, 4f, moveSideLB, moveSideRT, 1f);
            }
            yield return new WaitForSeconds(1.5f);
            
            // Round 0 uses radius 5 at angles 90, 210 and 330. Round 1 uses radius 8 with a 180
            // offset, giving 270, 390 and 510. Round 2 uses radius 12 with the six-angle array.
            int[] angleArray = new int[] {90,210,330};

            switch (i)
            {
                case 0:
                    StartCoroutine(ISkillSeed( Vector2.zero, 5f, 0, angleArray));
                    break;
                case 1:
                    StartCoroutine(ISkillSeed( Vector2.zero, 8f, 180, angleArray));
                    break;
                case 2:
                    angleArray = new int[] { 25,335,0,180,205,155};
                    StartCoroutine(ISkillSeed( Vector2.zero, 12f, 0, angleArray));
                    break;
            }
        }
        // Difficulty 2 and up adds a closing volley from all three queue positions at once. Each
        // position and angle is stored so the scans 0.5 s later follow the same lines, even if the
        // queue positions have changed by then.
        if (MyGame.difficultyValue >= 2)
        {
            yield return new WaitForSeconds(1f);
            StopAutoChase();
            float[] angleArray  = new float[3];
            Vector2[] posArray = new Vector2[3];
            for (int i = 0; i < 3; i++)
            {
                Vector2 firePos = pokerArounds[0].GetQueuePos(i);

                m.FireBase(mEffectWaveBlueTip, firePos);
                float angle = AngleTool.dir2DtoAngleZFlip(m.AimPlayerDir(firePos, 100, 7f));
                m.FireAdvanced(mBomberPoker, "Advance", null, firePos, angle -25, speed: 14f, lifeTime: 6f);
                m.FireAdvanced(mBomberPoker, "Advance", null, firePos, angle +25, speed: 14f, lifeTime: 6f);
                m.FireAdvanced(mBomberPoker, "Advance", null, firePos, angle + 0, speed: 20f, lifeTime: 6f);

                posArray[i] = firePos;
                angleArray[i] = angle;
            }
            yield return new WaitForSeconds(0.5f);

            for (int i = 0; i < 3; i++)
            {
                Vector2 firePos = pokerArounds[0].GetQueuePos(i);
                m.FireAdvanced(mBomberShootScan, "Advance", null, posArray[i], angleArray[i], speed: 20f, lifeTime: 6f);
            }
            if (!isAutoChasing)
            {
                ActiveAutoChase(MyGame.m.stand.transform, 4f, moveSideLB, moveSideRT, 1f);
            }
        }

        yield return new WaitForSeconds(2f);
        boss.isLockNewAction = false;
        yield return null;
    }

    /// <summary>
    /// Aims from the boss toward the player, then lets AngleTool.DirShootLine compute the target
    /// point of that line, using the arena corners as bounds.
    /// </summary>
    Vector2 StrikeAim()
    {
        Vector2 dir = m.AimPlayerDir(boss.transform.position, 0f, 7f);
        return AngleTool.DirShootLine(boss.transform.position, dir, sideLB, sideRT);
    }
    /// <summary>
    /// Top edge point: x is drawn between -15.6 + ignoreRange and 15.6 - ignoreRange, so 4 gives x
    /// in [-11.6, 11.6] at y = 7.8, keeping the target away from the corners.
    /// </summary>
    Vector2 StrikeToTop(float ignoreRange)
    {
        return new Vector2(Random.Range(sideLB.x+ ignoreRange, sideRT.x- ignoreRange), sideRT.y);
    }
    Vector2 StrikeToBottom(float ignoreRange)
    {
        return new Vector2(Random.Range(sideLB.x + ignoreRange, sideRT.x - ignoreRange), sideLB.y);
    }
    /// <summary>
    /// Right edge point at x = 15.6. An ignoreRange of 2 gives y in [-5.8, 5.8].
    /// </summary>
    Vector2 StrikeToRight(float ignoreRange)
    {
        float y = Random.Range(sideLB.y + ignoreRange, sideRT.y - ignoreRange);
        return new Vector2(sideRT.x, y);
    }
    Vector2 StrikeToLeft(float ignoreRange)
    {
        float y = Random.Range(sideLB.y + ignoreRange, sideRT.y - ignoreRange);
        return new Vector2(sideLB.x, y);
    }
    /// <summary>
    /// Four edge-to-edge legs chosen from the boss's nearest side, followed by one aimed dash at
    /// double speed with a warning line. On difficulty 2 or higher there are two dashes.
    /// </summary>
    protected override IEnumerator IAttackMode_05()
    {
        Vector2 nextPos = Vector2.zero;
        float needCostTime = 0f;
        for (int i = 0; i < 4; i++)
        {
            // Side code 0 sends the ball to a right-edge point, 1 to the left, 2 to the bottom and
            // 3 to the top.
            switch (MyGame.m.cameraFollow.FindFourDirectionsNearestSide(boss.transform.position))
            {
                case 0:
                    Debug.Log("上");

                     nextPos = StrikeToRight(2);
                    break;
                case 1:
                    Debug.Log("下");

                    nextPos = StrikeToLeft(2);
                    break;
                case 2:
                    Debug.Log("右");

                    nextPos = StrikeToBottom(4);
                    break;
                case 3:
                    Debug.Log("左");

                    nextPos = StrikeToTop(4);
                    break;
            }

           

            // Waits for the estimate SkillClownBallMove returns. For example, from (0,0) to
            // (15.6,3) the distance is about 15.9, so at speed 12 the leg lasts about 1.32 s. The
            // extra MyHash.waitMiniSce wait comes before the next leg reads
            // boss.transform.position.
            needCostTime = SkillClownBallMove(boss.transform.position, nextPos, speed: 12);
            yield return new WaitForSeconds(needCostTime);
            yield return MyHash.waitMiniSce;
        }
        int combo = 1;
        if (MyGame.difficultyValue >= 2)
            combo = 2;

        for (int i = 0; i < combo; i++)
        {
            // Three warning waves 0.06 s apart at the boss's position before each dash.
            m.FireBase(mEffectWaveBlueTip, boss.transform.position);
            yield return new WaitForSeconds(0.06f);
            m.FireBase(mEffectWaveBlueTip, boss.transform.position);
            yield return new WaitForSeconds(0.06f);
            m.FireBase(mEffectWaveBlueTip, boss.transform.position);
            yield return new WaitForSeconds(0.06f);

            // The aim is taken after the warning waves, so it uses the player's position at that
            // moment.
            nextPos = StrikeAim();

            needCostTime = SkillClownBallMove(boss.transform.position, nextPos, speed: 24, isAimLine: true);
            yield return new WaitForSeconds(needCostTime);
            yield return MyHash.waitMiniSce;
        }

        boss.isLockNewAction = false;
        yield return null;
    }
    
    /// <summary>
    /// A fixed loop of four legs at speed 12: top, right, bottom, then left edge points. Each leg
    /// is waited out before the next starts from the new position.
    /// </summary>
    protected override IEnumerator IAttackMode_06()
    {
        Vector2 nextPos = StrikeToTop(4f);
        float needCostTime = SkillClownBallMove(boss.transform.position, nextPos, speed: 12);
        yield return new WaitForSeconds(needCostTime);
        yield return MyHash.waitMiniSce;
        
        nextPos = StrikeToRight(2);
        needCostTime = SkillClownBallMove(boss.transform.position, nextPos, speed: 12);
        yield return new WaitForSeconds(needCostTime);
        yield return MyHash.waitMiniSce;
        
        nextPos = StrikeToBottom(4);
        needCostTime = SkillClownBallMove(boss.transform.position, nextPos, speed: 12);
        yield return new WaitForSeconds(needCostTime);
        yield return MyHash.waitMiniSce;
        
        nextPos = StrikeToLeft(2);
        needCostTime = SkillClownBallMove(boss.transform.position, nextPos, speed: 12);
        yield return new WaitForSeconds(needCostTime);
        yield return MyHash.waitMiniSce;
        
        boss.isLockNewAction = false;
        yield return null;
    }


    /// <summary>
    /// Same shape as IAttackMode_08, but the shots are slower: side shots at 12 and the center at
    /// 16, instead of 14 and 20.
    /// </summary>
    protected override IEnumerator IAttackMode_07()
    {
        pokerArounds[0].TriggerOn(3, 3, 0, 4f, -10f);

        if (!isAutoChasing)
        {
            ActiveAutoChase(MyGame.m.stand.transform, 2f, moveSideLB, moveSideRT, 1f);
        }
        yield return new WaitForSeconds(1.5f);

        for (int i = 0; i < 3; i++)
        {
            StopAutoChase();
            Vector2 firePos = pokerArounds[0].GetQueuePos(i);

            m.FireBase(mEffectWaveBlueTip, firePos);
            float angle = AngleTool.dir2DtoAngleZFlip(m.AimPlayerDir(firePos, 100, 7f));
            m.FireAdvanced(mBomberPoker, "Advance", null, firePos, angle - 25, speed: 12f, lifeTime: 6f);
            m.FireAdvanced(mBomberPoker, "Advance", null, firePos, angle + 25, speed: 12f, lifeTime: 6f);
            m.FireAdvanced(mBomberPoker, "Advance", null, firePos, angle + 0, speed: 16f, lifeTime: 6f);
            yield return new WaitForSeconds(0.5f);

            m.FireAdvanced(mBomberShootScan, "Advance", null, firePos, angle + 0, speed: 20f, lifeTime: 6f);
            yield return new WaitForSeconds(1f);

            if (!isAutoChasing)
            {
                ActiveAutoChase(MyGame.m.stand.transform, 2f, moveSideLB, moveSideRT, 1f);
            }
            yield return new WaitForSeconds(1.5f);
        }

        yield return new WaitForSeconds(2f);

        boss.isLockNewAction = false;
        yield return null;
    }
    /// <summary>
    /// Three aimed rounds from the PointAround queue with the chase paused during each. Unlike
    /// IAttackMode_04, there are no seed patterns and no difficulty extra.
    /// </summary>
    protected override IEnumerator IAttackMode_08()
    {
        pokerArounds[0].TriggerOn(3, 3, 0, 4f, -10f);

        if (!isAutoChasing)
        {
            ActiveAutoChase(MyGame.m.stand.transform, 2f, moveSideLB, moveSideRT, 1f);
        }
        yield return new WaitForSeconds(1.5f);

        for (int i = 0; i < 3; i++)
        {
            StopAutoChase();
            Vector2 firePos = pokerArounds[0].GetQueuePos(i);

            m.FireBase(mEffectWaveBlueTip, firePos);
            float angle = AngleTool.dir2DtoAngleZFlip(m.AimPlayerDir(firePos, 100, 7f));
            m.FireAdvanced(mBomberPoker, "Advance", null, firePos, angle - 25, speed: 14f, lifeTime: 6f);
            m.FireAdvanced(mBomberPoker, "Advance", null, firePos, angle + 25, speed: 14f, lifeTime: 6f);
            m.FireAdvanced(mBomberPoker, "Advance", null, firePos, angle + 0, speed: 20f, lifeTime: 6f);
            yield return new WaitForSeconds(0.5f);

            m.FireAdvanced(mBomberShootScan, "Advance", null, firePos, angle, speed: 20f, lifeTime: 6f);
            yield return new WaitForSeconds(1f);

            if (!isAutoChasing)
            {
                ActiveAutoChase(MyGame.m.stand.transform, 2f, moveSideLB, moveSideRT, 1f);
            }
            yield return new WaitForSeconds(1.5f);
        }

        yield return new WaitForSeconds(2f);

        boss.isLockNewAction = false;
        yield return null;
    }
    /// <summary>
    /// Switches to the ball form. Energy creation and flying are turned off, the boss hides, its
    /// heart is fixed at the origin and the child Bomber is enabled; CancelAction is called before
    /// energy creation resumes.
    /// </summary>
    protected override IEnumerator IAttackMode_09()
    {
        boss.AutoCreateEnergySetting(false, 1);
        boss.FlyPerformer(false);
        boss.AnimCustomTrigger("t_preAction", 1.5f);
        yield return new WaitForSeconds(1f);



        // If IAttackMode_12 has already created the second ball, another support loop is started
        // here. It runs alongside any loop that is already going.
        if (anotherBossClownBall != null)
        {
            StartCoroutine(IAttackMode_11_supportLoop());
        }

        boss.Hide(1f);
        yield return new WaitForSeconds(1f);






        boss.SwitchHeartPutStaticPos(true, Vector2.zero);
        bossClownBall.gameObject.SetActive(true);


        yield return new WaitForSeconds(1f);

        boss.CancelAction();
        boss.AutoCreateEnergySetting(true, 1);
        boss.isLockNewAction = false;
        yield return null;
    }
    /// <summary>
    /// Travel time is distance over speed. Every caller here passes 12 or 24; with float division,
    /// a speed of 0 would give infinity.
    /// </summary>
    float EstimateCostTime(Vector2 selfPos, Vector2 targetPos, float speed)
    {
        return Vector2.Distance(selfPos, targetPos) / speed;
    }

    /// <summary>
    /// Does not wait itself: the move runs in ISkillClownBallMove while this returns the time the
    /// caller should wait. With isAimLine it adds 0.2 s for the warning pause on either difficulty.
    /// That 0.2 is added whenever isAimLine is set, while the coroutine only pauses when the travel
    /// time exceeds 0.1 s.
    /// </summary>
    float SkillClownBallMove(Vector2 selfPos, Vector2 targetPos, float speed = 12, bool isAimLine = false, bool isBomber = false)
    {
        StartCoroutine(ISkillClownBallMove(selfPos, targetPos, speed, isAimLine, isBomber));
        float aimLineAddTime = 0;
        if (isAimLine)
        {
            if(MyGame.difficultyValue >= 2)
                aimLineAddTime = 0.2f;
            else
                aimLineAddTime = 0.2f;
        }
        return EstimateCostTime(selfPos, targetPos, speed) + aimLineAddTime;
    }

    /// <summary>
    /// Fires the ball shot along the path, moves either the boss or anotherBossClownBall to
    /// targetPos, then places a boom and, depending on process, a rotating ring at the landing
    /// point.
    /// </summary>
    IEnumerator ISkillClownBallMove(Vector2 selfPos, Vector2 targetPos, float speed, bool isAimLine, bool isBomber)
    {
        Vector2 dir = (targetPos - selfPos).normalized;
        float angle = AngleTool.dir2DtoAngleZFlip(dir);
        float needCostTime = EstimateCostTime(selfPos, targetPos, speed);
        // The warning line is placed 50 units behind selfPos along dir: from (0,0) heading right,
        // it sits at (-50,0) with the travel angle. Legs of 0.1 s or less skip the warning.
        if (isAimLine && needCostTime > 0.1f)
        {
            Vector2 firePos = selfPos - dir * 50;
            m.FireAdvanced(mBomberScanStrikeFast, "Advance", null, firePos, angle, speed: 0f, lifeTime: 0.4f);
            SoundManager.m.Play("bullet_clownBallShoot");

            ShakeManager.OneShotNew();
            if (MyGame.difficultyValue >= 2)
                yield return new WaitForSeconds(0.2f);
            else
                yield return new WaitForSeconds(0.2f);
        }
        // Starts at selfPos with the move's speed and angle, and its lifeTime equals needCostTime,
        // so it covers the same distance as the move.
        m.FireAdvanced(mBomberNone, "Advance", bulletClownBall, selfPos, angle , speed: speed, lifeTime: needCostTime);

        // isBomber moves anotherBossClownBall instead of the boss. Its ring depends on process: 3
        // shots 120° apart in process 8, 6 shots 60° apart in process 7, and no ring in any other
        // process.
        if (isBomber)
        {
            anotherBossClownBall.KillMove();
            anotherBossClownBall.MoveTo(targetPos, needCostTime);
            yield return new WaitForSeconds(needCostTime);
            

            m.FireAdvanced(mBomberClownBoom, "Advance", null, targetPos, angle + 30, num: 0, speed: 0f, lifeTime: 6f);


            if (boss.currentProcess == 8)
            {
                MergePurple(1f, bulletPokerRotateCanKill, mBomberNone, "Advance", bulletPokerRotate, targetPos, angle, 3, 120, 6,6);
            }
            else if (boss.currentProcess == 7)
            {

                MergePurple(1f, bulletPokerRotateCanKill, mBomberNone, "Advance", bulletPokerRotate, targetPos, angle, 6, 60, 6, 6);
            }
        }
        else
        {
            // Any running tween is killed first so the new move is not blended with an earlier
            // one.
            boss.KillMove();
            boss.MoveTo(targetPos, needCostTime);
            yield return new WaitForSeconds(needCostTime);

            // In the boss branch, the boom and ring use the boss's actual position after the wait
            // rather than targetPos.
            m.FireAdvanced(mBomberClownBoom, "Advance", null, boss.transform.position, angle + 30, num: 0, speed: 0f, lifeTime: 6f);
            // Process 8 fires a 3-way ring offset by 30° at speed 3, with only a 0.5 chance of the
            // kill variant. Every other process fires a 6-way ring at speed 6 with chance 1.
            if (boss.currentProcess == 8)
            {
                MergePurple(0.5f, bulletPokerRotateCanKill, mBomberNone, "Advance", bulletPokerRotate, boss.transform.position, angle+30, 3, 120, 3,6);
            }
            else
            {
                MergePurple(1f, bulletPokerRotateCanKill, mBomberNone, "Advance", bulletPokerRotate, boss.transform.position, angle, 6, 60, 6, 6);
            }
        }

        ShakeManager.SamuraiSlash();



    }
    /// <summary>
    /// Fires num shots at angle + addAngle·i. One randomly picked index uses switchTagBullet
    /// instead of bulletTagName when randomRate exceeds a uniform draw in [0,1]. With num 6 and
    /// addAngle 60, the offsets are 0, 60, …, 300, a full ring. A randomRate of 1 swaps unless the
    /// draw is exactly 1; 0.5 swaps about half the time.
    /// </summary>
    void MergePurple(float randomRate,string switchTagBullet,string entAssetName, string fireMode, string bulletTagName, Vector2 pos, float angle, int num, float addAngle, float speed,float lifeTime,
        int rotateLogic = 0, int isBomberFlip = 0, float bommberFirstMoveTime = 0f, float bommberFirstAngle = 0f, float bomberSpeed = 1f)
    {
        float rateResult = UnityEngine.Random.Range(0f, 1f);
        // The int overload of Random.Range excludes its upper bound, so pickOne lies in [0, num).
        // A num of 0 fires nothing.
        int pickOne = UnityEngine.Random.Range(0, num);
        float tempFlockAngle = 0f;

        for (int i = 0; i < num; i++)
        {
            tempFlockAngle = addAngle * i;
            Debug.Log("tempFlockAngle:"+ tempFlockAngle);
            if (pickOne == i && randomRate > rateResult)
            {
                m.FireAdvanced(entAssetName, fireMode, switchTagBullet, pos, angle + tempFlockAngle, 1, 0f, speed, lifeTime, rotateLogic, isBomberFlip, bommberFirstMoveTime, bommberFirstAngle, bomberSpeed);
            }
            else
            {
                m.FireAdvanced(entAssetName, fireMode, bulletTagName, pos, angle + tempFlockAngle, 1, 0f, speed, lifeTime, rotateLogic, isBomberFlip, bommberFirstMoveTime, bommberFirstAngle, bomberSpeed);
            }
        }
    }

    /// <summary>
    /// Places one mBomberIvySeedClown per angle at firePos + dis along startAngle + angleArray[i],
    /// 0.05 s apart, each with num 6 and addAngle 60.
    /// </summary>
    IEnumerator ISkillSeed(Vector2 firePos, float dis, int startAngle, int[] angleArray)
    {
        for (int i = 0; i < angleArray.Length; i++)
        {
            int angle = startAngle + angleArray[i];

            Vector2 pos = firePos + AngleTool.Angle2dir(angle) * dis;

            m.FireAdvanced(mBomberIvySeedClown, "Advance", "", pos, 0, num: 6, addAngle: 60, speed: 7.5f, lifeTime: 8);
            yield return new WaitForSeconds(0.05f);
        }

    }

    /// <summary>
    /// Flashes a wave at the heart, waits 0.25 s, aims once and sends a scan. It then fires three
    /// volleys 0.33 s apart along that same angle. The volley whose index equals pickOne (0 to 2)
    /// uses the CanKillB asset.
    /// </summary>
    IEnumerator CallShortShoot(int index, float startAngle, int num, float addAngle, float aimDis = 7f)
    {
        int pickOne = UnityEngine.Random.Range(0, 3);

        m.FireBase(mEffectWaveBlueTip, boss.heartPos);
        yield return new WaitForSeconds(0.25f);

        Vector2 dir = m.AimPlayerDir(boss.heartPos, 100, aimDis);
        float angle = AngleTool.dir2DtoAngleZFlip(dir);
        m.FireAdvanced(mBomberShootScan, "Advance", null, boss.heartPos, angle, speed: 20f, lifeTime: 6f);
        SoundManager.m.Play("bullet_musicNoteBorn");
        for (int i = 0; i < 3; i++)
        {
            if (pickOne == i)
            {
                m.FireBase(mBomberDanceImmediatelyCanKillB, boss.heartPos, angle, num, addAngle, 12.5f, 4f, 0, 2);
            }
            else
            {
                m.FireBase(mBomberDanceAimTypeD, boss.heartPos, angle, num, addAngle, 12.5f, 4f, 0, 2);
            }
            yield return new WaitForSeconds(0.33f);
        }
    }




    /// <summary>
    /// Builds the pieces of the typed statement: the current language's five prompt pieces followed
    /// by one answer phrase, six in all. index must be 0 to 3 to fit the four-phrase arrays.
    /// </summary>
    string[] QustionCollection(int index,bool b)
    {
        string[] stringQustionIndex = new string[0];
        string[] stringAnsIsYes = new string[0];
        string[] stringAnsIsNo = new string[0];

        List<string> finalQustion = new List<string>();

        // Only these six languages fill the arrays; for any other value all three stay empty.
        switch (MyGame.m.language)
        {
            case Language.CH:
                stringQustionIndex = new string[] { "進", "步", "美", "學", "=" };
                stringAnsIsYes = new string[] { "需要犧牲", "需要冒險", "不計代價", "不擇手段" };
                stringAnsIsNo = new string[] { "需要謹慎", "需要慎重", "如履薄冰", "停滯不前" };
                break;
            case Language.CH_Simple:
                stringQustionIndex = new string[] { "进", "步", "美", "学", "=" };
                stringAnsIsYes = new string[] { "需要牺牲", "需要冒险", "不计代价", "不择手段" };
                stringAnsIsNo = new string[] { "需要谨慎", "需要慎重", "如履薄冰", "停滞不前" };
                break;
            case Language.EN:
                stringQustionIndex = new string[] { "Progressive", " Aesthetics", " means", "...", "..." };
                stringAnsIsYes = new string[] { "\nNo sacrifice too great", "\nNo adventure too large", "\nNo matter the cost", "\nNo matter the means" };
                stringAnsIsNo = new string[] { "\nCaution is required", "\nCare should be taken", "\nWalking as if on thin ice", "\nHarnessing stagnation" };
                break;
            case Language.JP:
                stringQustionIndex = new string[] { "進", "歩", "の", "美学", " = " };
                stringAnsIsYes = new string[] { "犠牲", "冒険", "代償を惜しまず", "手段を選ばず" };
                stringAnsIsNo = new string[] { "慎重", "立ち留まる", "停滞", "こわごわ" };
                break;
            case Language.RUS:
                stringQustionIndex = new string[] { "Прогрессивная", " эстетика", " означает", "...", "..." };
                stringAnsIsYes = new string[] { "\nНеобходимость жертвовать", "\nНужно рисковать", "\nСтоимость неважна", "\nНеважно какими средствами" };
                stringAnsIsNo = new string[] { "\nНужно быть начеку", "\nСледует проявлять осторожность", "\nХодить как по тонкому льду", "\nВходить в состояние стагнации" };
                break;
            case Language.KR:
                stringQustionIndex = new string[] { "진보", " 미학", "이란", " 것은", "..." };
                stringAnsIsYes = new string[] { "\n희생이 필요한 것이다", "\n모험이 필요한 것이다", "\n대가를 따지지 않는다", "\n수단을 가리지 않는다" };
                stringAnsIsNo = new string[] { "\n신중해야 한다", "\n조심히 다뤄야 한다", "\n살얼음 위를 걷는 것과 같다", "\n정체되고 멈춘 것이다" };
                break;

        }


        finalQustion.AddRange(stringQustionIndex);

        if (b == true)
        {
            finalQustion.Add(stringAnsIsYes[index]);
        }
        else
        {
            finalQustion.Add(stringAnsIsNo[index]);
        }
        return finalQustion.ToArray();
    }

    /// <summary>
    /// Recreates all three dividers if any slot is null, so a partly lost set gets fresh entities
    /// in every slot.
    /// </summary>
    void CreateQustionLine()
    {
        if (myEnityQusitionLineSide[0] == null || myEnityQusitionLineSide[1] == null || myEnityQusitionLineSide[2] == null)
        {

            for (int i = 0; i < 3; i++)
            {
                myEnityQusitionLineSide[i] = MyGame.m.toolLoadMusicLevel.CreateEnity(enityQusitionLineSide, new Vector2(-8.9f + (8.9f * i), 0));
            }
        }
    }
    /// <summary>
    /// Shows or hides only the dividers that exist; null slots are skipped.
    /// </summary>
    void ShowEnityQusitionLineSide(bool b)
    {
        foreach (Enity e in myEnityQusitionLineSide)
        {
            if (e != null)
            {
                e.gameObject.SetActive(b);
            }
        }
    }

    /// <summary>
    /// Fills each losing column with nine mBomberDataBrokenLaser shots at y = -12 and angle 90.
    /// When b is true the columns holding 0 are filled; when false, those holding 1. In the true
    /// branch column i covers x = 0.6 + 9i - 17.8 + j for j = 0 to 8, so column 0 spans -17.2 to
    /// -9.2 and column 3 spans 9.8 to 17.8. The false branch uses 0.3, shifting every shot by -0.3.
    /// </summary>
    void SkillAnsIs( bool b,int[] array)
    {
        int locationAddNum = 9;
        float locationOrgPos = -17.8f;

        if (b == true)
        {
            for (int i = 0; i < 4; i++)
            {
                if (array[i] == 0)
                {
                    for (int j = 0; j < locationAddNum; j++)
                    {
                        m.FireAdvanced(mBomberDataBrokenLaser, "Advance", null, new Vector2(0.6f + locationAddNum * i + locationOrgPos + j, -12), 90, speed: 0f, lifeTime: 6f);
                    }
                }
            }
        }
        else
        {
            for (int i = 0; i < 4; i++)
            {
                if (array[i] == 1)
                {
                    for (int j = 0; j < locationAddNum; j++)
                    {
                        m.FireAdvanced(mBomberDataBrokenLaser, "Advance", null, new Vector2(0.3f + locationAddNum * i + locationOrgPos + j, -12), 90, speed: 0f, lifeTime: 6f);
                    }
                }
            }
        }

    }


    /// <summary>
    /// Moves to the center, plays inBattleContent02, then creates anotherBossClownBall from the
    /// mBomberClownBall asset and starts its bounce loop.
    /// </summary>
    protected override IEnumerator IAttackMode_12()
    {
        boss.AutoCreateEnergySetting(false, 1);
        boss.FlyPerformer(true);
        yield return new WaitForSeconds(Move(Vector2.zero));
        boss.AnimCustomTrigger("t_preAction", 1.5f);
        yield return new WaitForSeconds(1f);


        string[] lines = boss.contentDic["inBattleContent02"].ToArray();
        MyGame.m.uiBattleMessage.ActivateLineTrack(lines, true);
        while (MyGame.m.uiBattleMessage.CheckLineTrackIsRuning())
        {
            yield return MyHash.waitMiniSce;
        }
        boss.AnimCustomTrigger("t_onActionOnce", 1.5f);


        boss.AutoCreateEnergySetting(true, 1);

        // The BomberMinionControlled taken from the returned object is what
        // IAttackMode_11_supportLoop and IAttackMode_09 later read.
        anotherBossClownBall = m.FireAdvanced(mBomberClownBall,"Advance",null, Vector2.zero, num: 3, addAngle: 20, speed: 8, lifeTime: 6).GetComponent<BomberMinionControlled>();
        
        
        StartCoroutine(IAttackMode_11_supportLoop());
        yield return new WaitForSeconds(2.5f);


        boss.isLockNewAction = false;
        yield return null;

    }

    /// <summary>
    /// Has no exit: the while(true) keeps running legs of the second ball for as long as this
    /// coroutine runs. Each leg passes isBomber, so ISkillClownBallMove moves anotherBossClownBall
    /// and waits for it. Legs use the same side-to-edge mapping as IAttackMode_05, but from the
    /// second ball's position.
    /// </summary>
    IEnumerator IAttackMode_11_supportLoop()
    {
        float needCostTime = 0f;
        Vector2 nextPos = Vector2.zero;
        while (true)
        {
            for (int i = 0; i < 4; i++)
            {
                int dirIndex = MyGame.m.cameraFollow.FindFourDirectionsNearestSide(anotherBossClownBall.transform.position);
                switch (dirIndex)
                {
                    case 0:
                        Debug.Log("上");

                        nextPos = StrikeToRight(2);
                        break;
                    case 1:
                        Debug.Log("下");

                        nextPos = StrikeToLeft(2);
                        break;
                    case 2:
                        Debug.Log("右");

                        nextPos = StrikeToBottom(4);
                        break;
                    case 3:
                        Debug.Log("左");

                        nextPos = StrikeToTop(4);
                        break;
                }
                needCostTime = SkillClownBallMove(anotherBossClownBall.transform.position, nextPos, speed: 12, isBomber: true);
                yield return new WaitForSeconds(needCostTime);
                yield return MyHash.waitMiniSce;
            }
        }
    }

    /// <summary>
    /// Fixes the heart at the origin, moves to the center and shows an action tip. It then spawns
    /// three mBomberClownPokerCore entities at the origin with TriggerOn(3,3,0,3,30), (5,4,0,9,-25)
    /// and (8,5,0,15,20).
    /// </summary>
    protected override IEnumerator IAttackMode_13()
    {
        boss.AutoCreateEnergySetting(false, 1);
        boss.SwitchHeartPutStaticPos(true, Vector2.zero);
        yield return new WaitForSeconds(Move(Vector2.zero));


        boss.TriggerActionTip(false, 0, 1f);
        yield return new WaitForSeconds(3f);
        boss.DoAction(2f);
        yield return new WaitForSeconds(1f);
        Enity enity = m.FireAdvanced(mBomberClownPokerCore, "Advance", bulletClownBall, Vector2.zero, speed: 0f, lifeTime: 0f);
        PointAround pointAround = enity.GetComponentInChildren<PointAround>();
        pointAround.TriggerOn(3, 3, 0, 3f, 30f);
        
        // The collision list is the colliders under the new PointAround. They are switched off for
        // the first 0.5 s, so each ring exists for that time before it can hit.
        enity.attackColls = pointAround.GetComponentsInChildren<Collider2D>();
        enity.SwitchAttackCollision(false);
        yield return new WaitForSeconds(0.5f);
        enity.SwitchAttackCollision(true);


        yield return new WaitForSeconds(0.5f);
        enity = m.FireAdvanced(mBomberClownPokerCore, "Advance", bulletClownBall, Vector2.zero, speed: 0f, lifeTime: 0f);
        pointAround = enity.GetComponentInChildren<PointAround>();
        pointAround.TriggerOn(5, 4, 0, 9f, -25);

        enity.attackColls = pointAround.GetComponentsInChildren<Collider2D>();
        enity.SwitchAttackCollision(false);
        yield return new WaitForSeconds(0.5f);
        enity.SwitchAttackCollision(true);


        yield return new WaitForSeconds(1f);

        enity = m.FireAdvanced(mBomberClownPokerCore, "Advance", bulletClownBall, Vector2.zero, speed: 0f, lifeTime: 0f);
        pointAround = enity.GetComponentInChildren<PointAround>();
        pointAround.TriggerOn(8, 5, 0, 15f, 20f);

        enity.attackColls = pointAround.GetComponentsInChildren<Collider2D>();
        enity.SwitchAttackCollision(false);
        yield return new WaitForSeconds(0.5f);
        enity.SwitchAttackCollision(true);




        // EndAction is followed by 2 s before energy creation and the lock are restored.
        boss.EndAction(1);
        yield return new WaitForSeconds(2f);
        boss.AutoCreateEnergySetting(true, 1);
        boss.isLockNewAction = false;
        yield return null;

    }

    /// <summary>
    /// Dialogue break: flies to (0,-2.5) with energy creation off, plays inBattleContent01 to the
    /// end, then turns energy creation back on.
    /// </summary>
    protected override IEnumerator IAttackMode_14()
    {
        boss.FlyPerformer(true);
        boss.AutoCreateEnergySetting(false, 1);
        yield return new WaitForSeconds(Move(new Vector2(0, -2.5f)));
        yield return new WaitForSeconds(1f);


        string[] lines = boss.contentDic["inBattleContent01"].ToArray();
        MyGame.m.uiBattleMessage.ActivateLineTrack(lines, true);
        while (MyGame.m.uiBattleMessage.CheckLineTrackIsRuning())
        {
            yield return MyHash.waitMiniSce;
        }


        boss.AutoCreateEnergySetting(true, 1);
        boss.isLockNewAction = false;
        yield return null;

    }

    /// <summary>
    /// Only fires t_startEnd and releases the lock at once.
    /// </summary>
    protected override IEnumerator IAttackMode_15()
    {
        boss.AnimCustomTrigger("t_startEnd");



        boss.isLockNewAction = false;
        yield return null;
    }

}
