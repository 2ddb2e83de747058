/*
 * Drives a boss encounter as a set of attack coroutines that override BossBehavie members, each
 * scheduling volleys through m.FireAdvanced with WaitForSeconds gaps and ending by setting
 * boss.isLockNewAction to false. SetBehavie stores the BossMain, builds ten spawn points per side
 * for the sweeping waves and creates a question entity whose TextMeshPro label shows a rule
 * prompt; CustomUpdate recreates that entity when it reads null. Many attacks first reveal a
 * prompt from QustionCollection piece by piece, then pick colour-style or word-style wall tags to
 * match it and send them with FireWall. ISkillWaveFire and ISkillWordFire run as separate
 * coroutines through StartCoroutine, so their shots overlap the caller's own waits. Difficulty 2
 * and above shortens gaps, raises wall speed or adds extra walls and areas.
 */
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

using TMPro;
using DG.Tweening;


public class BossJudge : BossBehavie, IBossBehavie
{

    //彈幕常數池
    private const string mBomber = "mBomber";//直線單次小型彈池
    /// <summary>
    /// mBomberNone is the first argument of every wall and line call (FireWall and the line pair in
    /// IAttackMode_01), while mJudgeWord is the first argument of the word volleys, aimed shots and
    /// sweeps.
    /// </summary>
    private const string mBomberNone = "mBomberNone";//不產生效果彈池
    private const string bulletJudgeLineRed = "bulletJudgeLineRed";
    private const string bulletJudgeLinePurple = "bulletJudgeLinePurple";

    private const string bulletJudgeLineBlue = "bulletJudgeLineBlue";
    private const string bulletJudgeLineBlueColor = "bulletJudgeLineBlueColor";
    private const string bulletJudgeLineBlueWord = "bulletJudgeLineBlueWord";
    private const string bulletJudgeLinePurpleColor = "bulletJudgeLinePurpleColor";
    private const string bulletJudgeLinePurpleWord = "bulletJudgeLinePurpleWord";

    private const string bulletJudgeWordBlueColor = "bulletJudgeWordBlueColor";
    private const string bulletJudgeWordBlueWord = "bulletJudgeWordBlueWord";
    private const string bulletJudgeWordRedColor = "bulletJudgeWordRedColor";
    private const string bulletJudgeWordRedWord = "bulletJudgeWordRedWord";
    private const string bulletJudgeWordPurpleColor = "bulletJudgeWordPurpleColor";
    private const string bulletJudgeWordPurpleWord = "bulletJudgeWordPurpleWord";

    private const string bulletJudgeWordRedWord_S = "bulletJudgeWordRedWord_S";
    /// <summary>
    /// These six names are instance fields, not constants, but no method here assigns them; the
    /// Rotate, Common and plain variants feed the corner volleys, grid volleys and sweeps.
    /// </summary>
    private string bulletJudgeWordRedRotate = "bulletJudgeWordRedRotate";
    private string bulletJudgeWordRedCommon = "bulletJudgeWordRedCommon";
    private string bulletJudgeWordBlueRotate = "bulletJudgeWordBlueRotate";
    private string bulletJudgeWordBlue = "bulletJudgeWordBlue";
    private string bulletJudgeWordPurpleRotate = "bulletJudgeWordPurpleRotate";
    private string bulletJudgeWordPurple = "bulletJudgeWordPurple";

    private const string mJudgeWord = "mJudgeWord";//三類子彈混齊

    //彈幕類型
    private const string areaCantDash = "areaCantDash";
    private const string areaCantDashFullScreen = "areaCantDashFullScreen";
    /// <summary>
    /// Area tags handed to CreateCantDashArea; areaGravity goes through the same method as
    /// areaCantDash, only the tag differs.
    /// </summary>
    private const string areaGravity = "areaGravity";

    //BOSS出沒位置
    private string enityQuestionJudgeChinese = "enityQuestionJudgeChinese";
    /// <summary>
    /// Destination passed to boss.MoveTo in the opening attack and in the process 4 and 6
    /// transitions.
    /// </summary>
    private Vector2 bossPos = new Vector2(0f, -5f);

    /// <summary>
    /// Created in SetBehavie or CustomUpdate; dialogue attacks switch its GameObject off and back
    /// on, and every prompt reveal calls TriggerAnim("t_action") on it.
    /// </summary>
    private EnityInBattle myEnityQuestion;
    /// <summary>
    /// Label whose text the prompt reveals overwrite; IAttackMode_05 blanks it.
    /// </summary>
    private TextMeshPro myEnityQuestionTextMesh;

    /// <summary>
    /// Wall spawn points at mid-height on the right and left edges; FireWall places doubled walls
    /// 3.5 units further out, at (22, 0) or (-22, 0).
    /// </summary>
    private Vector2 rightMidPos = new Vector2(18.5f, 0f);
    private Vector2 leftMidPos = new Vector2(-18.5f, 0f);

    private const float groundY = -4.5f;
    /// <summary>
    /// Three ground-level destinations at x = -12, 0 and 12; index 1, the centre, is where
    /// IAttackMode_11, 13 and 14 always move.
    /// </summary>
    private Vector2[] movePos = new Vector2[] {
        new Vector2(-12f,groundY),
        new Vector2(0f,groundY),
        new Vector2(12f,groundY)
    };

    /// <summary>
    /// Sweep spawn points filled in SetBehavie, ten per side at x = 17 and x = -17; ISkillWaveFire
    /// sends one shot per stored point.
    /// </summary>
    List<Vector2> rectPosRight = new List<Vector2>();
    List<Vector2> rectPosLeft = new List<Vector2>();
    /// <summary>
    /// Last rule index given to QustionCollection; IAttackMode_05 sets it back to -1, the value
    /// before any prompt.
    /// </summary>
    int preIndex = -1;


    /// <summary>
    /// Stores the BossMain, appends the sweep points and creates the question entity if it is
    /// missing, then returns itself as the IBossBehavie. Each call appends another ten points to
    /// both lists, so the shot count of every later sweep follows the number of calls.
    /// </summary>
    public IBossBehavie SetBehavie(BossMain bossMain)
    {
        this.boss = bossMain;

        //初始化生成點
        for (int i = 0; i < 10; i++)
        {
            // Heights run from -9 to 9 in steps of 2: i = 0 gives (17, -9), i = 9 gives (17, 9),
            // and the left list mirrors them at x = -17.
            rectPosRight.Add(new Vector2(17f,-9f + (i * 2)));
            rectPosLeft.Add(new Vector2(-17f, -9f + (i * 2)));
        }

        //設置問題角色
        if (myEnityQuestion == null)
        {

            // CreateEnity's result must be an EnityInBattle: the as cast gives null otherwise and
            // GetComponentInChildren on the next line would throw. The entity sits at (0, 5.5).
            this.myEnityQuestion =  MyGame.m.toolLoadMusicLevel.CreateEnity(enityQuestionJudgeChinese,
                new Vector2(0f,5.5f)) as EnityInBattle;

            // The label is taken from the entity's children and emptied, so nothing shows until a
            // prompt reveal writes into it.
            myEnityQuestionTextMesh = myEnityQuestion.gameObject.GetComponentInChildren<TextMeshPro>();
            myEnityQuestionTextMesh.text = "";
        

            // Light grey, 0.8 in each channel; the three-argument Color constructor sets alpha to
            // 1.
            myEnityQuestionTextMesh.color = new Color(0.8f, 0.8f, 0.8f);

        }

        return this;
    }
    /// <summary>
    /// Rebuilds the question entity with the same position, empty text and grey colour as
    /// SetBehavie whenever the field reads null; Unity's overloaded == also reports a destroyed
    /// object as null, so a destroyed entity is replaced on the next call.
    /// </summary>
    public void CustomUpdate()
    {
        if (myEnityQuestion == null)
        {

            this.myEnityQuestion = MyGame.m.toolLoadMusicLevel.CreateEnity(enityQuestionJudgeChinese,
                new Vector2(0f, 5.5f)) as EnityInBattle;

            myEnityQuestionTextMesh = myEnityQuestion.gameObject.GetComponentInChildren<TextMeshPro>();
            myEnityQuestionTextMesh.text = "";
            myEnityQuestionTextMesh.color = new Color(0.8f, 0.8f, 0.8f);
        }
    }
    /// <summary>
    /// Adds nothing of its own; it only forwards to base.OnBreaking.
    /// </summary>
    public override void OnBreaking()
    {
        base.OnBreaking();
    }
    protected override IEnumerator IAttackMode_continueBattle()
    {


        // Processes 4 and 6 run the same hide, move to bossPos and show sequence, 4.5 s in all
        // (1.5 + 2 + 1); any other process value skips straight to clearing the flag.
        switch (this.boss.currentProcess)
        {
            case 4://第2 次
                boss.Hide(1f);
                yield return new WaitForSeconds(1.5f);
                boss.MoveTo(bossPos, 1f, true, 1f, true);
                yield return new WaitForSeconds(2f);
                boss.Show(1f);
                yield return new WaitForSeconds(1f);
                break;
            case 6://第3次
                boss.Hide(1f);
                yield return new WaitForSeconds(1.5f);
                boss.MoveTo(bossPos, 1f, true, 1f, true);
                yield return new WaitForSeconds(2f);
                boss.Show(1f);
                yield return new WaitForSeconds(1f);
                break;
        }

        // Each attack coroutine here ends by setting this flag to false after its waits; moving
        // the line earlier makes the flag read false while the attack is still firing.
        boss.isLockNewAction = false;
        yield return null;

    }
    protected override IEnumerator IAttackMode_00()
    {
        // The question entity stays hidden through the relocation and the opening dialogue and is
        // shown again only after the message track stops.
        myEnityQuestion.gameObject.SetActive(false);

        boss.Hide(1f);
        yield return new WaitForSeconds(1f);
        boss.MoveTo(bossPos, 1f, true, 1f, true);
        yield return new WaitForSeconds(2f);

        boss.Show(1f);
        string[] lines = boss.contentDic["inBattleStart"].ToArray();
        MyGame.m.uiBattleMessage.ActivateLineTrack(lines);
        // Polls CheckLineTrackIsRuning once per MyHash.waitMiniSce, so the entity and energy setup
        // wait for the whole dialogue.
        while (MyGame.m.uiBattleMessage.CheckLineTrackIsRuning())
        {
            yield return MyHash.waitMiniSce;
        }

        yield return new WaitForSeconds(1f);
        myEnityQuestion.gameObject.SetActive(true);


        //設置ENERGY
        boss.AutoCreateEnergySetting(true, 1, -1f, 0.1f, 0.1f, 0.9f, 0.9f, null, null);

        boss.isLockNewAction = false;
        yield return null;

    }


    //圖形靶向進擊
    protected override IEnumerator IAttackMode_01()
    {

        // All six volleys of this attack start from the origin.
        Vector2 firePos = new Vector2(0f,0f);
 

        // Random.Range with int bounds excludes the upper bound, so this is a coin flip: 1 picks
        // red, blue, red at 180, 225, 225 degrees, and 0 picks red, purple, red at 0, 45, 315.
        if(UnityEngine.Random.Range(0,2)== 1)
        {
            m.FireAdvanced(mJudgeWord, "Advance",
                bulletJudgeWordRedRotate,
                firePos, 180f, 8, 45f, 6f, 6f);
            yield return new WaitForSeconds(1f);
            m.FireAdvanced(mJudgeWord, "Advance", 
                bulletJudgeWordBlueRotate,
                 firePos, 225f, 8, 45f, 6f, 6f);
            yield return new WaitForSeconds(1f);
            m.FireAdvanced(mJudgeWord, "Advance", 
                bulletJudgeWordRedRotate,
                 firePos, 225f, 8, 45f, 6f, 6f);
        }
        else
        {
            m.FireAdvanced(mJudgeWord, "Advance",
                 bulletJudgeWordRedRotate,
                firePos, 0f, 8, 45f, 6f, 6f);
            yield return new WaitForSeconds(1f);
            m.FireAdvanced(mJudgeWord, "Advance", 
                bulletJudgeWordPurpleRotate,
                 firePos, 45f, 8, 45f, 6f, 6f);
            yield return new WaitForSeconds(1f);
            m.FireAdvanced(mJudgeWord, "Advance",
                bulletJudgeWordRedRotate,
                 firePos, 315f, 8, 45f, 6f, 6f);

        }


        // Two seconds after the third volley the line pair goes out; with the 5.5 s wait after it
        // the attack runs 1 + 1 + 2 + 5.5 = 9.5 s before the flag clears.
        yield return new WaitForSeconds(2f);

        // Range(0, 4) gives 0 to 3; even rolls send blue from the right at 180 degrees and purple
        // from the left at 0, odd rolls swap the colours, so each layout has an even chance.
        switch (UnityEngine.Random.Range(0, 4))
        {
            case 0:
                m.FireAdvanced(mBomberNone, "Advance", bulletJudgeLineBlue, rightMidPos, 180f, 1, 0f, 8f, 8f);
                m.FireAdvanced(mBomberNone, "Advance", bulletJudgeLinePurple, leftMidPos, 0f, 1, 0f, 8f, 8f);
                break;
            case 1:
                m.FireAdvanced(mBomberNone, "Advance", bulletJudgeLinePurple, rightMidPos, 180f, 1, 0f, 8f, 8f);
                m.FireAdvanced(mBomberNone, "Advance", bulletJudgeLineBlue, leftMidPos, 0f, 1, 0f, 8f, 8f);
                break;
            case 2:
                m.FireAdvanced(mBomberNone, "Advance", bulletJudgeLineBlue, rightMidPos, 180f, 1, 0f, 8f, 8f);
                m.FireAdvanced(mBomberNone, "Advance", bulletJudgeLinePurple, leftMidPos, 0f, 1, 0f, 8f, 8f);
                break;
            case 3:
                m.FireAdvanced(mBomberNone, "Advance", bulletJudgeLinePurple, rightMidPos, 180f, 1, 0f, 8f, 8f);
                m.FireAdvanced(mBomberNone, "Advance", bulletJudgeLineBlue, leftMidPos, 0f, 1, 0f, 8f, 8f);
                break;
        }
        yield return new WaitForSeconds(5.5f);

        boss.isLockNewAction = false;
        yield return null;
    }

    //變顏色 變出牆
    protected override IEnumerator IAttackMode_02()
    {
        // currentArgs[0] is cast to int and fixes the rule for both rounds: 1 gives the Word wall
        // tags and any other value the Color tags, while QustionCollection returns an empty prompt
        // for values other than 0 and 1.
        int ruleRoll = (int)currentArgs[0];//0:color 1:word

        // Two rounds: round 0 sends its walls from the right and round 1 from the left; only the
        // colour order is rolled per round.
        for (int i = 0; i < 2; i++)
        {

            int dirRoll = i;//0:right 1:left
            int switchRoll = UnityEngine.Random.Range(0, 2);//0:no switch 1:switch

            // Appends one piece per MyHash.waitMiniSce, so the label grows step by step; in
            // English with rule 0 it reads Co, Color-, Color-ba, then Color-based.
            string[] lines = QustionCollection(ruleRoll);
            SoundManager.m.Play("bullet_changeRule", true);
            myEnityQuestion.TriggerAnim("t_action");
            // An unlisted language yields an empty array, which skips the loop and leaves the
            // previous text on the label.
            if (lines != null)
            {
                string currentStr = "";
                for (int lineIndex = 0; lineIndex < lines.Length; lineIndex++)
                {
                    currentStr += lines[lineIndex];
                    myEnityQuestionTextMesh.text = currentStr;
                    yield return MyHash.waitMiniSce;
                }
            }


            // Walls default to blue as A and purple as B in colour style; rule 1 switches both to
            // word style and switchRoll 1 swaps them. A goes out three times and B once per round.
            string bulletWallTypeA = bulletJudgeLineBlueColor;
            string bulletWallTypeB = bulletJudgeLinePurpleColor;
            if (ruleRoll == 1)//顯示文字
            {
                bulletWallTypeA = bulletJudgeLineBlueWord;
                bulletWallTypeB = bulletJudgeLinePurpleWord;

            }
            if (switchRoll == 1)
            {
                string temp = bulletWallTypeA;
                bulletWallTypeA = bulletWallTypeB;
                bulletWallTypeB = temp;
            }

            bool isRight = true;
            if (dirRoll == 1)
            {
                isRight = false;
            }
            // Difficulty 2 and above starts a second sooner, doubles the fourth wall and ends
            // after 2.5 s instead of 5 s: a round takes 1 + 3.75 + 2.5 = 7.25 s against 2 + 3.75 +
            // 5 = 10.75 s below, plus the prompt reveal.
            if (MyGame.difficultyValue >= 2)
            {
                yield return new WaitForSeconds(1f);

                FireWall(bulletWallTypeA, isRight, false);
                yield return new WaitForSeconds(1.25f);
                FireWall(bulletWallTypeA, isRight, false);
                yield return new WaitForSeconds(1.25f);
                FireWall(bulletWallTypeB, isRight, true);
                yield return new WaitForSeconds(1.25f);
                FireWall(bulletWallTypeA, isRight, true);
                yield return new WaitForSeconds(2.5f);


            }
            else
            {
                yield return new WaitForSeconds(2f);

                FireWall(bulletWallTypeA, isRight, false);
                yield return new WaitForSeconds(1.25f);
                FireWall(bulletWallTypeA, isRight, false);
                yield return new WaitForSeconds(1.25f);
                FireWall(bulletWallTypeB, isRight, true);
                yield return new WaitForSeconds(1.25f);
                FireWall(bulletWallTypeA, isRight, false);
                yield return new WaitForSeconds(5f);
            }

        }





        boss.isLockNewAction = false;
        yield return null;

    }
    /// <summary>
    /// Clears the flag at once and yields a single time, so this mode fires nothing.
    /// </summary>
    protected override IEnumerator IAttackMode_03()
    {
        boss.isLockNewAction = false;
        yield return null;

    }
    //格子靶向 
    protected override IEnumerator IAttackMode_04()
    {
        // Always shows the rule 1 (word) prompt before the corner volleys, whatever the arguments.
        string[] lines = QustionCollection(1);
        SoundManager.m.Play("bullet_changeRule", true);
        myEnityQuestion.TriggerAnim("t_action");
        if (lines != null)
        {
            string currentStr = "";
            for (int lineIndex = 0; lineIndex < lines.Length; lineIndex++)
            {
                currentStr += lines[lineIndex];
                myEnityQuestionTextMesh.text = currentStr;
                yield return MyHash.waitMiniSce;
            }
        }

        Vector2 firePosRT = new Vector2(16f, 8f);
        Vector2 firePosLB = new Vector2(-16f, -8f);
        Vector2 firePosLT = new Vector2(-16f, 8f);
        Vector2 firePosRB = new Vector2(16f, -8f);
        // percentRoll is 0, 1 or 2 and turns exactly one of the three volley tags into the blue
        // word bullet while the other two stay red; roll 1, for example, makes the second volley
        // from each corner blue.
        int percentRoll = UnityEngine.Random.Range(0, 3);

        string bulletTypeA = bulletJudgeWordRedWord;
        string bulletTypeB = bulletJudgeWordRedWord;
        string bulletTypeC = bulletJudgeWordRedWord;



        switch (percentRoll)
        {
            case 0:
                bulletTypeA = bulletJudgeWordBlueWord;
                break;
            case 1:
                bulletTypeB = bulletJudgeWordBlueWord;
                break;
            case 2:
                bulletTypeC = bulletJudgeWordBlueWord;
                break;
        }
        // Each ISkillWordFire here makes 3 calls 0.33 s apart, about 1 s in total, so with 0.8 s
        // between starts successive volleys from a corner overlap by about 0.2 s.
        float delay = 0.33f;
        float space= 15f;
        // Each pair comes from opposite corners, (16, 8) and (-16, -8), with angles 180 degrees
        // apart: 155 and 335, 190 and 10, 225 and 45.
        StartCoroutine(ISkillWordFire(firePosRT, 155f, space, bulletTypeA, 3, 3, delay));
        StartCoroutine(ISkillWordFire(firePosLB, 335f, space, bulletTypeA, 3, 3, delay));
        yield return new WaitForSeconds(0.8f);
        StartCoroutine(ISkillWordFire(firePosRT, 190f, space, bulletTypeB, 3, 3, delay));
        StartCoroutine(ISkillWordFire(firePosLB, 10f, space, bulletTypeB, 3, 3, delay));
        yield return new WaitForSeconds(0.8f);
        StartCoroutine(ISkillWordFire(firePosRT, 225f, space, bulletTypeC, 3, 3, delay));
        StartCoroutine(ISkillWordFire(firePosLB, 45f, space, bulletTypeC, 3, 3, delay));
        yield return new WaitForSeconds(2f);
        // The second set uses the other diagonal; the bottom-right corner takes C, B, A while the
        // top-left takes A, B, C, so with roll 0 the blue volley comes first from the top-left and
        // last from the bottom-right.
        StartCoroutine(ISkillWordFire(firePosLT, 245f, space, bulletTypeA, 3, 3, delay));
        StartCoroutine(ISkillWordFire(firePosRB, 65f, space, bulletTypeC, 3, 3, delay));
        yield return new WaitForSeconds(0.8f);
        StartCoroutine(ISkillWordFire(firePosLT, 280f, space, bulletTypeB, 3, 3, delay));
        StartCoroutine(ISkillWordFire(firePosRB, 100f, space, bulletTypeB, 3, 3, delay));
        yield return new WaitForSeconds(0.8f);
        StartCoroutine(ISkillWordFire(firePosLT, 315f, space, bulletTypeC, 3, 3, delay));
        StartCoroutine(ISkillWordFire(firePosRB, 135f, space, bulletTypeA, 3, 3, delay));
        yield return new WaitForSeconds(5f);



        boss.isLockNewAction = false;
        yield return null;

    }


    //靶向追蹤
    protected override IEnumerator IAttackMode_05()
    {
        // This attack writes no prompt; it blanks the label and sets preIndex back to -1.
        myEnityQuestionTextMesh.text = "";
        preIndex = -1;

        Vector2 firePosRT = new Vector2(16f, 8f);
        Vector2 firePosLB = new Vector2(-16f, -8f);
        Vector2 firePosLT = new Vector2(-16f, 8f);
        Vector2 firePosRB = new Vector2(16f, -8f);
        // Range(0, 2) gives 0 or 1: roll 0 makes A blue and B purple, roll 1 makes B blue and C
        // purple, and the remaining tag keeps the rotating red bullet.
        int percentRoll = UnityEngine.Random.Range(0, 2);

        string bulletTypeA = bulletJudgeWordRedRotate;
        string bulletTypeB = bulletJudgeWordRedRotate;
        string bulletTypeC = bulletJudgeWordRedRotate;
        switch (percentRoll)
        {
            case 0:
                bulletTypeA = bulletJudgeWordBlue;
                bulletTypeB = bulletJudgeWordPurple;
                break;
            case 1:
                bulletTypeB = bulletJudgeWordBlue;
                bulletTypeC = bulletJudgeWordPurple;
                break;
            case 2:
                bulletTypeC = bulletJudgeWordBlue;
                bulletTypeA = bulletJudgeWordPurple;
                break;
        }
        float delay = 0.33f;
        float space = 15f;

        // Coin flip for the side of the sweeps and walls after the corner volleys: 1 means left, 0
        // right.
        int dirRoll = UnityEngine.Random.Range(0, 2);
        bool isRight = true;
        if (dirRoll == 1)
        {
            isRight = false;
        }

        StartCoroutine(ISkillWordFire(firePosRT, 155f, space, bulletTypeA, 3, 3, delay));
        StartCoroutine(ISkillWordFire(firePosLB, 335f, space, bulletTypeA, 3, 3, delay));
        yield return new WaitForSeconds(0.8f);
        StartCoroutine(ISkillWordFire(firePosRT, 190f, space, bulletTypeB, 3, 3, delay));
        StartCoroutine(ISkillWordFire(firePosLB, 10f, space, bulletTypeB, 3, 3, delay));
        yield return new WaitForSeconds(0.8f);
        StartCoroutine(ISkillWordFire(firePosRT, 225f, space, bulletTypeC, 3, 3, delay));
        StartCoroutine(ISkillWordFire(firePosLB, 45f, space, bulletTypeC, 3, 3, delay));

        yield return new WaitForSeconds(2f);


        StartCoroutine(ISkillWordFire(firePosLT, 245f, space, bulletTypeA, 3, 3, delay));
        StartCoroutine(ISkillWordFire(firePosRB, 65f, space, bulletTypeC, 3, 3, delay));
        yield return new WaitForSeconds(0.8f);
        StartCoroutine(ISkillWordFire(firePosLT, 280f, space, bulletTypeB, 3, 3, delay));
        StartCoroutine(ISkillWordFire(firePosRB, 100f, space, bulletTypeB, 3, 3, delay));
        yield return new WaitForSeconds(0.8f);
        StartCoroutine(ISkillWordFire(firePosLT, 315f, space, bulletTypeC, 3, 3, delay));
        StartCoroutine(ISkillWordFire(firePosRB, 135f, space, bulletTypeA, 3, 3, delay));
        yield return new WaitForSeconds(4f);

        // Only the first sweep depends on difficulty: shots 0.2 s apart on 2 and above, 0.3 s
        // below, so its ten shots span 2 s or 3 s; later sweeps here always use 0.2 s.
        if (MyGame.difficultyValue >= 2)
        {
            StartCoroutine(ISkillWaveFire(bulletJudgeWordRedCommon, bulletJudgeWordPurpleWord,
                new int[] { }, isRight, 0.2f));
        }
        else
        {
            StartCoroutine(ISkillWaveFire(bulletJudgeWordRedCommon, bulletJudgeWordPurpleWord,
                new int[] { }, isRight, 0.3f));
        }
        // From here walls and sweeps alternate on 1.4 s steps, 2.8 s between sweeps; difficulty 2
        // and above adds a purple wall from the opposite side with the first blue one and extra
        // walls in the gaps.
        yield return new WaitForSeconds(2.8f);
        FireWall(bulletJudgeLineBlue, isRight, false);
        if (MyGame.difficultyValue >= 2)
        {
            FireWall(bulletJudgeLinePurple, !isRight, false);
        }
        StartCoroutine(ISkillWaveFire(bulletJudgeWordRedCommon, bulletJudgeWordPurpleWord,
            new int[] { }, isRight, 0.2f));
        yield return new WaitForSeconds(1.4f);
        if (MyGame.difficultyValue >= 2)
        {
            FireWall(bulletJudgeLinePurple, isRight, false);
        }
        yield return new WaitForSeconds(1.4f);
        // The third base wall is doubled, so FireWall adds a second purple wall 3.5 units further
        // out on the same side.
        FireWall(bulletJudgeLinePurple, isRight, true);
        StartCoroutine(ISkillWaveFire(bulletJudgeWordRedCommon, bulletJudgeWordPurpleWord,
            new int[] { }, isRight, 0.2f));
        yield return new WaitForSeconds(1.4f);
        if (MyGame.difficultyValue >= 2)
        {
            FireWall(bulletJudgeLineBlue, isRight, false);
        }
        yield return new WaitForSeconds(1.4f);
        FireWall(bulletJudgeLineBlue, isRight, false);
        StartCoroutine(ISkillWaveFire(bulletJudgeWordRedCommon, bulletJudgeWordPurpleWord,
            new int[] { }, isRight, 0.2f));
        yield return new WaitForSeconds(8f);



        boss.isLockNewAction = false;
        yield return null;

    }


    //變顏色 變出牆
    protected override IEnumerator IAttackMode_06()
    {


            // All three choices are rolled here: the rule, the wall side and whether A and B swap.
            int ruleRoll =  UnityEngine.Random.Range(0, 2);//0:color 1:word
            int dirRoll = UnityEngine.Random.Range(0, 2);//0:right 1:left
            int switchRoll = UnityEngine.Random.Range(0, 2);//0:no switch 1:switch

            string[] lines = QustionCollection(ruleRoll);
            SoundManager.m.Play("bullet_changeRule", true);
            myEnityQuestion.TriggerAnim("t_action");
            if (lines != null)
            {
                string currentStr = "";
                for (int lineIndex = 0; lineIndex < lines.Length; lineIndex++)
                {
                    currentStr += lines[lineIndex];
                    myEnityQuestionTextMesh.text = currentStr;
                    yield return MyHash.waitMiniSce;
                }
            }


            string bulletWallTypeA = bulletJudgeLineBlueColor;
            string bulletWallTypeB = bulletJudgeLinePurpleColor;
            if (ruleRoll == 1)//顯示文字
            {
                bulletWallTypeA = bulletJudgeLineBlueWord;
                bulletWallTypeB = bulletJudgeLinePurpleWord;

            }
            if (switchRoll == 1)
            {
                string temp = bulletWallTypeA;
                bulletWallTypeA = bulletWallTypeB;
                bulletWallTypeB = temp;
            }

            bool isRight = true;
            if (dirRoll == 1)
            {
                isRight = false;
            }
            Vector2 firePosRT = new Vector2(16f, 8f);
            Vector2 firePosLB = new Vector2(-16f, -8f);
            Vector2 firePosLT = new Vector2(-16f, 8f);
            Vector2 firePosRB = new Vector2(16f, -8f);
            // Range(0, 2) gives roll 0 (A blue, B purple) or roll 1 (B blue, C purple); the blue
            // and purple tags come in colour or word style to match the prompt's rule.
            int percentRoll = UnityEngine.Random.Range(0, 2);

            string bulletTypeA = bulletJudgeWordRedRotate;
            string bulletTypeB = bulletJudgeWordRedRotate;
            string bulletTypeC = bulletJudgeWordRedRotate;


            // Colour-style tags are the default, so the ruleRoll 0 branch assigns the same values
            // again and only rule 1 changes them.
            string genBulletWordBlue = bulletJudgeWordBlueColor;
            string genBulletWordPurple = bulletJudgeWordPurpleColor;
            if (ruleRoll == 0)//顏色 subColor
            {
                genBulletWordBlue = bulletJudgeWordBlueColor;
                genBulletWordPurple = bulletJudgeWordPurpleColor;
            }
            else if (ruleRoll == 1)//文字 subText
            {
                genBulletWordBlue = bulletJudgeWordBlueWord;
                genBulletWordPurple = bulletJudgeWordPurpleWord;
            }

            float delay = 0.33f;
            switch (percentRoll)
            {
                case 0:
                    bulletTypeA = genBulletWordBlue;
                    bulletTypeB = genBulletWordPurple;
                    break;
                case 1:
                    bulletTypeB = genBulletWordBlue;
                    bulletTypeC = genBulletWordPurple;
                    break;
                case 2:
                    bulletTypeC = genBulletWordBlue;
                    bulletTypeA = genBulletWordPurple;
                    break;
            }
            // Corners go in the order RT, LB, LT, RB, each with three volleys 30 degrees apart
            // (160, 190, 220 from RT), passing 12 as addAngle and 4 as num; a corner's set takes
            // 0.8 + 0.8 + 1.5 = 3.1 s before the next corner starts.
            StartCoroutine(ISkillWordFire(firePosRT, 160f, 12f, bulletTypeA, 4, 3, delay));
            yield return new WaitForSeconds(0.8f);
            StartCoroutine(ISkillWordFire(firePosRT, 190f, 12f, bulletTypeB, 4, 3, delay));
            yield return new WaitForSeconds(0.8f);
            StartCoroutine(ISkillWordFire(firePosRT, 220f, 12f, bulletTypeC, 4, 3, delay));
            yield return new WaitForSeconds(1.5f);
            StartCoroutine(ISkillWordFire(firePosLB, 20f, 12f, bulletTypeA, 4, 3, delay));
            yield return new WaitForSeconds(0.8f);
            StartCoroutine(ISkillWordFire(firePosLB, 350f, 12f, bulletTypeB, 4, 3, delay));
            yield return new WaitForSeconds(0.8f);
            StartCoroutine(ISkillWordFire(firePosLB, 320f, 12f, bulletTypeC, 4, 3, delay));
            yield return new WaitForSeconds(1.5f);
            StartCoroutine(ISkillWordFire(firePosLT, 250f, 12f, bulletTypeA, 4, 3, delay));
            yield return new WaitForSeconds(0.8f);
            StartCoroutine(ISkillWordFire(firePosLT, 280f, 12f, bulletTypeB, 4, 3, delay));
            yield return new WaitForSeconds(0.8f);
            StartCoroutine(ISkillWordFire(firePosLT, 310f, 12f, bulletTypeC, 4, 3, delay));
            yield return new WaitForSeconds(1.5f);
            StartCoroutine(ISkillWordFire(firePosRB, 70f, 12f, bulletTypeA, 4, 3, delay));
            yield return new WaitForSeconds(0.8f);
            StartCoroutine(ISkillWordFire(firePosRB, 100f, 12f, bulletTypeB, 4, 3, delay));
            yield return new WaitForSeconds(0.8f);
            StartCoroutine(ISkillWordFire(firePosRB, 130f, 12f, bulletTypeC, 4, 3, delay));
            yield return new WaitForSeconds(4f);

            // The closing phase copies IAttackMode_05's wall and sweep timing, but the walls use
            // the rolled A and B tags instead of fixed blue and purple.
            StartCoroutine(ISkillWaveFire(bulletJudgeWordRedCommon, bulletJudgeWordPurpleWord,
                new int[] { }, isRight, 0.2f));
            yield return new WaitForSeconds(2.8f);
            FireWall(bulletWallTypeA, isRight, false);
            if(MyGame.difficultyValue >= 2)
            {
                FireWall(bulletWallTypeB, !isRight, false);
            }
            StartCoroutine(ISkillWaveFire(bulletJudgeWordRedCommon, bulletJudgeWordPurpleWord,
                new int[] { }, isRight, 0.2f));
        yield return new WaitForSeconds(1.4f);
        if (MyGame.difficultyValue >= 2)
        {
            FireWall(bulletWallTypeB, isRight, false);
        }
        yield return new WaitForSeconds(1.4f);
        // B is sent doubled in the middle; on difficulty 2 and above B also comes from the
        // opposite side together with the first A wall.
        FireWall(bulletWallTypeB, isRight, true);
            StartCoroutine(ISkillWaveFire(bulletJudgeWordRedCommon, bulletJudgeWordPurpleWord,
                new int[] { }, isRight, 0.2f));
            yield return new WaitForSeconds(1.4f);
            if (MyGame.difficultyValue >= 2)
            {
                FireWall(bulletWallTypeA, isRight, false);
            }
        yield return new WaitForSeconds(1.4f);
        FireWall(bulletWallTypeA, isRight, false);
            StartCoroutine(ISkillWaveFire(bulletJudgeWordRedCommon, bulletJudgeWordPurpleWord,
                new int[] { }, isRight, 0.2f));
            yield return new WaitForSeconds(8f);
 



        boss.isLockNewAction = false;
        yield return null;

    }

    //變色追殺
    protected override IEnumerator IAttackMode_07()
    {




        // Energy is turned off and the question entity hidden before the inBattleContent02
        // dialogue, and both are restored after the areas are placed.
        boss.AutoCreateEnergySetting(false, 1, -1f, 0.1f, 0.1f, 0.9f, 0.9f, null, null);
        myEnityQuestion.gameObject.SetActive(false);
        string[] lines = boss.contentDic["inBattleContent02"].ToArray();
        MyGame.m.uiBattleMessage.ActivateLineTrack(lines);
        while (MyGame.m.uiBattleMessage.CheckLineTrackIsRuning())
        {
            yield return MyHash.waitMiniSce;
        }
        boss.TriggerActionTip();
        yield return new WaitForSeconds(1f);

        // Three no-dash areas sit at height 0 with x = -12, 0 and 12, the same x values as
        // movePos.
        CreateCantDashArea(areaCantDash, new Vector2(-12f, 0f));
        CreateCantDashArea(areaCantDash, new Vector2(0f, 0f));
        CreateCantDashArea(areaCantDash, new Vector2(12f, 0f));

        yield return new WaitForSeconds(1f);

        myEnityQuestion.gameObject.SetActive(true);



        //設置ENERGY
        boss.AutoCreateEnergySetting(true, 1, -1f, 0.1f, 0.1f, 0.9f, 0.9f, null, null);

        boss.isLockNewAction = false;
        yield return null;
    }
    protected override IEnumerator IAttackMode_08()
    {

        // Shot spacing inside each sweep is 0.3 s, or 0.2 s on difficulty 2 and above, so each
        // ten-shot sweep lasts 3 s or 2 s; starts are 1.4 s apart, so consecutive sweeps overlap.
        float delay = 0.3f;
        if (MyGame.difficultyValue >= 2)
        {
            delay = 0.2f;
        }
        StartCoroutine(ISkillWaveFire(bulletJudgeWordRedCommon, bulletJudgeWordPurpleWord, 
            new int[] { }, true, delay));
            yield return new WaitForSeconds(1.4f);
        StartCoroutine(ISkillWaveFire(bulletJudgeWordRedCommon, bulletJudgeWordPurpleWord,
            new int[] { }, true, delay));
        yield return new WaitForSeconds(1.4f);
        StartCoroutine(ISkillWaveFire(bulletJudgeWordRedCommon, bulletJudgeWordPurpleWord,
            new int[] { }, true, delay));
        yield return new WaitForSeconds(1.4f);
        StartCoroutine(ISkillWaveFire(bulletJudgeWordRedCommon, bulletJudgeWordPurpleWord,
            new int[] { }, true, delay));
        // Five-second pause between the four right-side sweeps and the four left-side sweeps.
        yield return new WaitForSeconds(5f);

        StartCoroutine(ISkillWaveFire(bulletJudgeWordRedCommon, bulletJudgeWordPurpleWord,
            new int[] { }, false, delay));
            yield return new WaitForSeconds(1.4f);
        StartCoroutine(ISkillWaveFire(bulletJudgeWordRedCommon, bulletJudgeWordPurpleWord,
            new int[] { }, false, delay));
        yield return new WaitForSeconds(1.4f);
        StartCoroutine(ISkillWaveFire(bulletJudgeWordRedCommon, bulletJudgeWordPurpleWord,
            new int[] { }, false, delay));
        yield return new WaitForSeconds(1.4f);
        StartCoroutine(ISkillWaveFire(bulletJudgeWordRedCommon, bulletJudgeWordPurpleWord,
            new int[] { }, false, delay));

        // The tail wait makes the total 4.2 + 5 + 4.2 + 8 = 21.4 s on difficulty 2 and above and
        // 23.4 s below.
        if (MyGame.difficultyValue >= 2)
        {
            yield return new WaitForSeconds(8f);
        }
        else
        {
            yield return new WaitForSeconds(10f);
        }

        boss.isLockNewAction = false;
        yield return null;

    }

    /// <summary>
    /// Sends one wall tag through mBomberNone from the middle of an edge, the right side at 180
    /// degrees and the left at 0; isDouble adds a copy 3.5 units further out on the same side.
    /// Difficulty 2 and above raises the local speed from 8 to 9.25 for both walls.
    /// </summary>
    private void FireWall(string tagName, bool isRight,bool isDouble)
    {
        float speed = 8f;
        if(MyGame.difficultyValue >= 2)
        {
            speed = 9.25f;
        }
        if (isRight)
        {
            m.FireAdvanced(mBomberNone, "Advance", tagName,
            rightMidPos, 180f, 1, 0f, speed, 8f);
            if (isDouble)
            {
                m.FireAdvanced(mBomberNone, "Advance", tagName,
                    rightMidPos + new Vector2(3.5f, 0f), 180f, 1, 0f, speed, 8f);
            }
        }
        else//left
        {
            m.FireAdvanced(mBomberNone, "Advance", tagName,
           leftMidPos, 0f, 1, 0f, speed, 8f);
            if (isDouble)
            {
                m.FireAdvanced(mBomberNone, "Advance", tagName,
                    leftMidPos + new Vector2(-3.5f, 0f), 0f, 1, 0f, speed, 8f);
            }
        }
    }

    /// <summary>
    /// Sends one shot per stored spawn point on the chosen side in shuffled order, waiting delay
    /// after each shot, so with ten points a sweep lasts ten times delay (0.2 s gives 2 s). ToArray
    /// hands m.ShuffleVector2List a new array, so the field lists keep their built order.
    /// </summary>
    private IEnumerator ISkillWaveFire(string bulletName, string extraName, int[] extraIndex, bool isRight, float delay = 0.2f)
    {
        Vector2[] shuffle;
        if (isRight)
            shuffle = m.ShuffleVector2List(rectPosRight.ToArray());
        else
            shuffle = m.ShuffleVector2List(rectPosLeft.ToArray());


        for (int i = 0; i < shuffle.Length; i++)
        {

            // extraIndex marks positions in the shuffled order, not spawn points, that use
            // extraName instead of bulletName; every call here passes an empty array, so each shot
            // uses bulletName.
            bool isTrue = false;
            foreach (int element in extraIndex)
            {
                if (element == i)
                {
                    isTrue = true;break;
                }
            }

            // Right-side shots pass 180 degrees and left-side shots 0; the trailing 7f and 9f
            // match in every branch.
            if (isRight)//right
            {
                if (isTrue)
                {
                    m.FireAdvanced(mJudgeWord, "Advance", extraName, shuffle[i], 180f, 1, 0f, 7f, 9f);
                }
                else
                {
                    m.FireAdvanced(mJudgeWord, "Advance", bulletName, shuffle[i], 180f, 1, 0f, 7f, 9f);
                }
            }
            else//left
            {
                if (isTrue)
                {
                    m.FireAdvanced(mJudgeWord, "Advance", extraName, shuffle[i], 0f, 1, 0f, 7f, 9f);
                }
                else
                {
                    m.FireAdvanced(mJudgeWord, "Advance", bulletName, shuffle[i], 0f, 1, 0f, 7f, 9f);
                }
            }
            // The wait follows every shot including the last, so the coroutine ends delay seconds
            // after its final shot.
            yield return new WaitForSeconds(delay);

        }
    }
    //轉彈幕
    protected override IEnumerator IAttackMode_09()
    {
        // Removes earlier areas before this attack places its single no-dash area at the boss's
        // heart position.
        this.CancelAllArea();

        int ruleRoll = UnityEngine.Random.Range(0, 2);


        string[] lines = QustionCollection(ruleRoll);
        SoundManager.m.Play("bullet_changeRule", true);
        myEnityQuestion.TriggerAnim("t_action");
        if (lines != null)
        {
            string currentStr = "";
            for (int lineIndex = 0; lineIndex < lines.Length; lineIndex++)
            {
                currentStr += lines[lineIndex];
                myEnityQuestionTextMesh.text = currentStr;
                yield return MyHash.waitMiniSce;
            }
        }


        boss.FlyPerformer();
        // currentArgs[0] must be 0, 1 or 2 to index movePos. If the boss already stands on that
        // point the next one is taken, wrapping 2 to 0: a request for 2 while at (12, -4.5) sends
        // it to (-12, -4.5). Unity's Vector2 == compares approximately, and the cast drops the
        // position's z.
        int roll = (int)currentArgs[0];//0~2
        if (movePos[roll] == (Vector2)boss.transform.position)//外部調用最高優先序
        {
            roll++;
            if (roll >= movePos.Length)
            {
                roll = 0;
            }
        }
        CreateCantDashArea(areaCantDash, boss.heartPos);

        yield return new WaitForSeconds(1f);
        // Move returns a duration that this coroutine waits out, so firing starts only after that
        // time plus the 1 s before it.
        yield return new WaitForSeconds(Move(movePos[roll], 0.1f, true, 1f, true));
        // Each destination has its own grid: roll 0 uses columns x = -8, 0, 8 at y = 9 and -9,
        // roll 1 rows y = 5, 0, -5 at x = -10 and 10, roll 2 the roll 0 columns in reverse order.
        // Each position gets two calls 0.5 s apart, then 1.5 s passes, so the three steps take 6
        // s.
        switch (roll)
        {
            case 0://飛到左下
                for (int i = 0; i < 3; i++)
                {

                    m.FireAdvanced(mJudgeWord, "Advance",
                        bulletJudgeWordRedRotate,
                        new Vector2(-8f + (i * 8f), 9f), 180f, 8, 45f, 6f, 9f);
                    m.FireAdvanced(mJudgeWord, "Advance",
                        bulletJudgeWordRedRotate,
                        new Vector2(-8f + (i * 8f), -9f), 180f, 8, 45f, 6f, 9f);
                    yield return new WaitForSeconds(0.5f);
                    m.FireAdvanced(mJudgeWord, "Advance",
                        bulletJudgeWordRedRotate,
                        new Vector2(-8f + (i * 8f), 9f), 180f, 8, 45f, 6f, 9f);
                    m.FireAdvanced(mJudgeWord, "Advance",
                        bulletJudgeWordRedRotate,
                        new Vector2(-8f + (i * 8f), -9f), 180f, 8, 45f, 6f, 9f);
                    yield return new WaitForSeconds(1.5f);
                }
                break;
            case 1://飛到中間
                for (int i = 0; i < 3; i++)
                {
                    m.FireAdvanced(mJudgeWord, "Advance",
                        bulletJudgeWordRedRotate,
                        new Vector2(-10f, 5f - (i * 5f)), 180f, 8, 45f, 6f, 9f);
                    m.FireAdvanced(mJudgeWord, "Advance",
                        bulletJudgeWordRedRotate,
                        new Vector2(10f, 5f - (i * 5f)),
                        180f, 8, 45f, 6f, 9f);
                    yield return new WaitForSeconds(0.5f);
                    m.FireAdvanced(mJudgeWord, "Advance",
                        bulletJudgeWordRedRotate,
                        new Vector2(-10f, 5f - (i * 5f)), 180f, 8, 45f, 6f, 9f);
                    m.FireAdvanced(mJudgeWord, "Advance",
                        bulletJudgeWordRedRotate,
                        new Vector2(10f, 5f - (i * 5f)),
                        180f, 8, 45f, 6f, 9f);
                    yield return new WaitForSeconds(1.5f);
                }
                break;
            case 2://飛到右下
                for (int i = 0; i < 3; i++)
                {
                    m.FireAdvanced(mJudgeWord, "Advance",
                        bulletJudgeWordRedRotate,
                        new Vector2(8f - (i * 8f), 9f), 180f, 8, 45f, 6f, 9f);
                    m.FireAdvanced(mJudgeWord, "Advance",
                        bulletJudgeWordRedRotate,
                        new Vector2(8f - (i * 8f), -9f), 180f, 8, 45f, 6f, 9f);
                    yield return new WaitForSeconds(0.5f);
                    m.FireAdvanced(mJudgeWord, "Advance",
                        bulletJudgeWordRedRotate,
                        new Vector2(8f - (i * 8f), 9f), 180f, 8, 45f, 6f, 9f);
                    m.FireAdvanced(mJudgeWord, "Advance",
                        bulletJudgeWordRedRotate,
                        new Vector2(8f - (i * 8f), -9f), 180f, 8, 45f, 6f, 9f);
                    yield return new WaitForSeconds(1.5f);
                }
                break;
        }
        yield return new WaitForSeconds(3.5f);

        // Same wall tag choice as the other rule attacks, but the swap is rolled inline here
        // rather than kept as switchRoll.
        string bulletWallTypeA = bulletJudgeLineBlueColor;
        string bulletWallTypeB = bulletJudgeLinePurpleColor;
        if (ruleRoll == 1)//顯示文字
        {
            bulletWallTypeA = bulletJudgeLineBlueWord;
            bulletWallTypeB = bulletJudgeLinePurpleWord;

        }
        if (UnityEngine.Random.Range(0, 2) == 1)
        {
            string temp = bulletWallTypeA;
            bulletWallTypeA = bulletWallTypeB;
            bulletWallTypeB = temp;
        }
        // Walls come only from the left for roll 0 and only from the right for roll 2, each with a
        // doubled B wall third; roll 1 alternates right, left, right, left with 2 s gaps and no
        // doubled wall.
        switch (roll)
        {
            case 0://飛到左下
                FireWall(bulletWallTypeA, false, false);
                yield return new WaitForSeconds(1.25f);
                FireWall(bulletWallTypeA, false, false);
                yield return new WaitForSeconds(1.25f);
                FireWall(bulletWallTypeB, false, true);
                yield return new WaitForSeconds(1.25f);
                FireWall(bulletWallTypeA, false, false);
                break;
            case 1://飛到中間
                FireWall(bulletWallTypeA, true, false);
                yield return new WaitForSeconds(2f);
                FireWall(bulletWallTypeB, false, false);
                yield return new WaitForSeconds(2f);
                FireWall(bulletWallTypeB, true, false);
                yield return new WaitForSeconds(2f);
                FireWall(bulletWallTypeA, false, false);
                break;
            case 2://飛到右下
                FireWall(bulletWallTypeA, true, false);
                yield return new WaitForSeconds(1.25f);
                FireWall(bulletWallTypeA, true, false);
                yield return new WaitForSeconds(1.25f);
                FireWall(bulletWallTypeB, true, true);
                yield return new WaitForSeconds(1.25f);
                FireWall(bulletWallTypeA, true, false);
                break;
        }
        yield return new WaitForSeconds(4f);






        boss.isLockNewAction = false;
        yield return null;




    }

    /// <summary>
    /// Runs like IAttackMode_09 without CancelAllArea, FlyPerformer or the heart-position area,
    /// making one call per grid position with 6 and 60 instead of 8 and 45, followed by three walls
    /// instead of four.
    /// </summary>
    protected override IEnumerator IAttackMode_10()
    {
        int ruleRoll = UnityEngine.Random.Range(0, 2);


        string[] lines = QustionCollection(ruleRoll);
        SoundManager.m.Play("bullet_changeRule", true);
        myEnityQuestion.TriggerAnim("t_action");
        if (lines != null)
        {
            string currentStr = "";
            for (int lineIndex = 0; lineIndex < lines.Length; lineIndex++)
            {
                currentStr += lines[lineIndex];
                myEnityQuestionTextMesh.text = currentStr;
                yield return MyHash.waitMiniSce;
            }
        }


        // Same roll rule as IAttackMode_09: currentArgs[0] must be 0 to 2, and a roll equal to the
        // boss's current ground point moves on to the next, wrapping 2 to 0.
        int roll = (int)currentArgs[0];//0~2
        if (movePos[roll] == (Vector2)boss.transform.position)//外部調用最高優先序
        {
            roll++;
            if (roll >= movePos.Length)
            {
                roll = 0;
            }
        }

        yield return new WaitForSeconds(1f);
        yield return new WaitForSeconds(Move(movePos[roll], 0.1f, true, 1f, true));
        // After arriving, the boss is turned toward the origin before the grid volleys.
        boss.FaceToTarget(Vector2.zero);
        switch (roll)
        {
            case 0://飛到左下
                for (int i = 0; i < 3; i++)
                {

                    m.FireAdvanced(mJudgeWord, "Advance",
                        bulletJudgeWordRedRotate,
                        new Vector2(-8f + (i * 8f), 9f), 180f, 6, 60f, 6f, 9f);
                    m.FireAdvanced(mJudgeWord, "Advance",
                        bulletJudgeWordRedRotate,
                        new Vector2(-8f + (i * 8f), -9f), 180f, 6, 60f, 6f, 9f);
                    yield return new WaitForSeconds(1.5f);
                }
                break;
            case 1://飛到中間
                for (int i = 0; i < 3; i++)
                {
                    m.FireAdvanced(mJudgeWord, "Advance",
                        bulletJudgeWordRedRotate,
                        new Vector2(-10f, 5f - (i * 5f)), 180f, 6, 60f, 6f, 9f);
                    m.FireAdvanced(mJudgeWord, "Advance",
                        bulletJudgeWordRedRotate,
                        new Vector2(10f, 5f - (i * 5f)),
                        180f, 6, 60f, 6f, 9f);
                    yield return new WaitForSeconds(1.5f);
                }
                break;
            case 2://飛到右下
                for (int i = 0; i < 3; i++)
                {
                    m.FireAdvanced(mJudgeWord, "Advance",
                        bulletJudgeWordRedRotate,
                        new Vector2(8f - (i * 8f), 9f), 180f, 6, 60f, 6f, 9f);
                    m.FireAdvanced(mJudgeWord, "Advance",
                        bulletJudgeWordRedRotate,
                        new Vector2(8f - (i * 8f), -9f), 180f, 6, 60f, 6f, 9f);
                    yield return new WaitForSeconds(1.5f);
                }
                break;
        }
        yield return new WaitForSeconds(3.5f);




        string bulletWallTypeA = bulletJudgeLineBlueColor;
        string bulletWallTypeB = bulletJudgeLinePurpleColor;
        if (ruleRoll == 1)//顯示文字
        {
            bulletWallTypeA = bulletJudgeLineBlueWord;
            bulletWallTypeB = bulletJudgeLinePurpleWord;

        }
        if (UnityEngine.Random.Range(0, 2) == 1)
        {
            string temp = bulletWallTypeA;
            bulletWallTypeA = bulletWallTypeB;
            bulletWallTypeB = temp;
        }
        // Roll 0 sends A, A, then doubled B from the left 1.5 s apart; roll 2 does the same from
        // the right; roll 1 sends A right, B left, B right with 2.5 s gaps.
        switch (roll)
        {
            case 0://飛到左下
                FireWall(bulletWallTypeA, false, false);
                yield return new WaitForSeconds(1.5f);
                FireWall(bulletWallTypeA, false, false);
                yield return new WaitForSeconds(1.5f);
                FireWall(bulletWallTypeB, false, true);
                break;
            case 1://飛到中間
                FireWall(bulletWallTypeA, true, false);
                yield return new WaitForSeconds(2.5f);
                FireWall(bulletWallTypeB, false, false);
                yield return new WaitForSeconds(2.5f);
                FireWall(bulletWallTypeB, true, false);
                break;
            case 2://飛到右下
                FireWall(bulletWallTypeA, true, false);
                yield return new WaitForSeconds(1.5f);
                FireWall(bulletWallTypeA, true, false);
                yield return new WaitForSeconds(1.5f);
                FireWall(bulletWallTypeB, true, true);
                break;
        }
        yield return new WaitForSeconds(4f);




        boss.isLockNewAction = false;
        yield return null;

    }


    //重力場 關閉
    protected override IEnumerator IAttackMode_11()
    {
        // Clears all areas and turns off energy first, then always moves the boss to the centre
        // ground point (0, -4.5) before the inBattleContent03 dialogue.
        CancelAllArea();
        boss.EndAction(1.5f);
        boss.AutoCreateEnergySetting(false, 1, -1f, 0.1f, 0.1f, 0.9f, 0.9f, null, null);
        myEnityQuestion.gameObject.SetActive(false);
        yield return new WaitForSeconds(Move(movePos[1], 0.1f, true, 1f, true));
        boss.FlyPerformer();
        string[] lines = boss.contentDic["inBattleContent03"].ToArray();
        MyGame.m.uiBattleMessage.ActivateLineTrack(lines);
        while (MyGame.m.uiBattleMessage.CheckLineTrackIsRuning())
        {
            yield return MyHash.waitMiniSce;
        }
        boss.TriggerActionTip();
        // The centre gravity area is always placed; difficulty 2 and above adds two more at x =
        // -12 and x = 12.
        if (MyGame.difficultyValue >= 2)
        {
            CreateCantDashArea(areaGravity, new Vector2(-12f, 0f));
            CreateCantDashArea(areaGravity, new Vector2(12f, 0f));
        }
        CreateCantDashArea(areaGravity, new Vector2(0f, 0f));
        yield return new WaitForSeconds(1f);


        myEnityQuestion.gameObject.SetActive(true);



        //設置ENERGY
        boss.AutoCreateEnergySetting(true, 1, -1f, 0.1f, 0.1f, 0.9f, 0.9f, null, null);

        boss.isLockNewAction = false;
        yield return null;

    }

    /// <summary>
    /// Three right-side sweeps, a 5 s pause, then three left-side sweeps. With 0.4 s between shots
    /// each sweep lasts 4 s, longer than the 2.8 s between starts, so each sweep overlaps the next
    /// by 1.2 s.
    /// </summary>
    protected override IEnumerator IAttackMode_12()
    {
        for (int i = 0; i < 3; i++)
        {

            StartCoroutine(ISkillWaveFire(bulletJudgeWordRedCommon, bulletJudgeWordPurpleWord,
                    new int[] { }, true, 0.4f));
            yield return new WaitForSeconds(2.8f);
        }
        yield return new WaitForSeconds(5f);
        for (int i = 0; i < 3; i++)
        {

            StartCoroutine(ISkillWaveFire(bulletJudgeWordRedCommon, bulletJudgeWordPurpleWord,
                new int[] { }, false, 0.4f));
            yield return new WaitForSeconds(2.8f);
        }
        yield return new WaitForSeconds(8f);

        boss.isLockNewAction = false;
        yield return null;

    }
    /// <summary>
    /// Returns the rule prompt for index 0 (colour) or 1 (word) in the current language as pieces
    /// that callers append in order, and stores index in preIndex. Every listed language gives
    /// exactly four pieces, so each reveal takes four waits; an unlisted language or any other
    /// index returns the empty array, never null.
    /// </summary>
    private string[] QustionCollection(int index)
    {
        preIndex = index;
        string[] lines = new string[] { };
        switch (MyGame.m.language)
        {
            case Language.CH:
                switch (index)
                {
                    case 0:
                        lines = new string[] { "顏 ", "色 ", "為 ", "主 " };
                        break;
                    case 1:
                        lines = new string[] { "字 ", "義 ", "為 ", "主 " };
                        break;
                }
                break;
            case Language.CH_Simple:
                switch (index)
                {
                    case 0:
                        lines = new string[] { "颜 ", "色 ", "为 ", "主 " };
                        break;
                    case 1:
                        lines = new string[] { "字 ", "义 ", "为 ", "主 " };
                        break;
                }
                break;
            case Language.EN:
                switch (index)
                {
                    case 0:
                        lines = new string[] { "Co", "lor-", "ba", "sed" };
                        break;
                    case 1:
                        lines = new string[] { "Wo", "rd-", "ba", "sed" };
                        break;
                }
                break;
            case Language.JP:
                switch (index)
                {
                    case 0:
                        lines = new string[] { "色 ", "を ", "注 ", "意" };
                        break;
                    case 1:
                        lines = new string[] { "字 ", "の ", "意 ", "味" };
                        break;
                }
                break;
            case Language.RUS:
                switch (index)
                {
                    case 0:
                        lines = new string[] { "Ц", "в", "е", "т" };
                        break;
                    case 1:
                        lines = new string[] { "Сл", "о", "в", "а" };
                        break;
                }
                break;
            case Language.KR:
                switch (index)
                {
                    case 0:
                        lines = new string[] { "색", "상", " 중", "심" };
                        break;
                    case 1:
                        lines = new string[] { "단", "어", " 중", "심" };
                        break;
                }
                break;
        }
        return lines;
    }
    protected override IEnumerator IAttackMode_13()
    {
        // Clears areas, ends the action and turns off energy before moving to the centre; unlike
        // IAttackMode_11 it plays no dialogue and leaves the question entity visible.
        CancelAllArea();
        boss.EndAction(1.5f);
        yield return new WaitForSeconds(1f);
        boss.AutoCreateEnergySetting(false, 1, -1f, 0.1f, 0.1f, 0.9f, 0.9f, null, null);
        
        yield return new WaitForSeconds(Move(movePos[1], 0.1f, true, 1f, true));
        yield return MyHash.waitMiniSce;
        boss.TriggerActionTip();
        // Difficulty 2 and above puts gravity areas at the sides and a no-dash area in the centre;
        // below that only the two side no-dash areas are placed and the centre stays open.
        if (MyGame.difficultyValue >= 2)
        {
            CreateCantDashArea(areaGravity, new Vector2(-12f, 0f));
            CreateCantDashArea(areaGravity, new Vector2(12f, 0f));
            CreateCantDashArea(areaCantDash, new Vector2(0f, 0f));
        }
        else
        {
            CreateCantDashArea(areaCantDash, new Vector2(-12f, 0f));
            CreateCantDashArea(areaCantDash, new Vector2(12f, 0f));
        }
        yield return new WaitForSeconds(1f);



        //設置ENERGY
        boss.AutoCreateEnergySetting(true, 1, -1f, 0.1f, 0.1f, 0.9f, 0.9f, null, null);

        boss.isLockNewAction = false;
        yield return null;

    }
    //漩渦一圈
    protected override IEnumerator IAttackMode_14()
    {
        // The move to the centre happens before the rolls and the prompt, so the reveal starts
        // only once the Move duration has passed.
        yield return new WaitForSeconds(Move(movePos[1], 0.1f, true, 1f, true));
        int ruleRoll = UnityEngine.Random.Range(0, 2);
        int dirRoll = UnityEngine.Random.Range(0, 2);
        int switchRoll = UnityEngine.Random.Range(0, 2);


        string[] lines = QustionCollection(ruleRoll);
        SoundManager.m.Play("bullet_changeRule", true);
        myEnityQuestion.TriggerAnim("t_action");
        if (lines != null)
        {
            string currentStr = "";
            for (int lineIndex = 0; lineIndex < lines.Length; lineIndex++)
            {
                currentStr += lines[lineIndex];
                myEnityQuestionTextMesh.text = currentStr;
                yield return MyHash.waitMiniSce;
            }
        }

        string bulletWallTypeA = bulletJudgeLineBlueColor;
        string bulletWallTypeB = bulletJudgeLinePurpleColor;
        if (ruleRoll == 1)//顯示文字
        {
            bulletWallTypeA = bulletJudgeLineBlueWord;
            bulletWallTypeB = bulletJudgeLinePurpleWord;

        }
        if (switchRoll == 1)
        {
            string temp = bulletWallTypeA;
            bulletWallTypeA = bulletWallTypeB;
            bulletWallTypeB = temp;
        }

        bool isRight = true;
        if (dirRoll == 1)
        {
            isRight = false;
        }
        yield return new WaitForSeconds(2f);

        // With 0.4 s spacing each sweep lasts 4 s against 3.5 s between starts, so each overlaps
        // the next by 0.5 s; walls join from the fourth sweep on as A, A, then doubled B, all on
        // the rolled side.
        float delay = 0.4f;

        StartCoroutine(ISkillWaveFire(bulletJudgeWordRedCommon, bulletJudgeWordPurpleWord,
            new int[] { }, isRight, delay));
        yield return new WaitForSeconds(3.5f);
        StartCoroutine(ISkillWaveFire(bulletJudgeWordRedCommon, bulletJudgeWordPurpleWord,
            new int[] { }, isRight, delay));
        yield return new WaitForSeconds(3.5f);
        StartCoroutine(ISkillWaveFire(bulletJudgeWordRedCommon, bulletJudgeWordPurpleWord,
            new int[] { }, isRight, delay));
        yield return new WaitForSeconds(3.5f);
        FireWall(bulletWallTypeA, isRight, false);
        StartCoroutine(ISkillWaveFire(bulletJudgeWordRedCommon, bulletJudgeWordPurpleWord,
            new int[] { }, isRight, delay));
        yield return new WaitForSeconds(3.5f);
        FireWall(bulletWallTypeA, isRight, false);
        StartCoroutine(ISkillWaveFire(bulletJudgeWordRedCommon, bulletJudgeWordPurpleWord,
            new int[] { }, isRight, delay));
        yield return new WaitForSeconds(3.5f);
        FireWall(bulletWallTypeB, isRight, true);
        StartCoroutine(ISkillWaveFire(bulletJudgeWordRedCommon, bulletJudgeWordPurpleWord,
            new int[] { }, isRight, delay));
        yield return new WaitForSeconds(7f);



        boss.isLockNewAction = false;
        yield return null;

    }

    protected override IEnumerator IAttackMode_15()
    {
        // Turns off energy and hides the question entity for the inBattleContent01 dialogue, then
        // shows the entity before the prompt.
        boss.AutoCreateEnergySetting(false, 1, -1f, 0.1f, 0.1f, 0.9f, 0.9f, null, null);
        myEnityQuestion.gameObject.SetActive(false);
        string[] lines = boss.contentDic["inBattleContent01"].ToArray();
        MyGame.m.uiBattleMessage.ActivateLineTrack(lines);
        while (MyGame.m.uiBattleMessage.CheckLineTrackIsRuning())
        {
            yield return MyHash.waitMiniSce;
        }
        boss.TriggerActionTip();
        yield return new WaitForSeconds(1f);

        myEnityQuestion.gameObject.SetActive(true);

        // Fixed rolls give a known layout: rule 1 sets A to blue word and B to purple word, switch
        // 1 swaps them to A purple word and B blue word, and dir 1 makes isRight false, so every
        // wall comes from the left.
        int ruleRoll = 1;
        int dirRoll = 1;
        int switchRoll = 1;


        string[] lines_02 = QustionCollection(ruleRoll);
        SoundManager.m.Play("bullet_changeRule", true);
        myEnityQuestion.TriggerAnim("t_action");
        if (lines_02 != null)
        {
            string currentStr = "";
            for (int lineIndex = 0; lineIndex < lines_02.Length; lineIndex++)
            {
                currentStr += lines_02[lineIndex];
                myEnityQuestionTextMesh.text = currentStr;
                yield return MyHash.waitMiniSce;
            }
        }

        yield return new WaitForSeconds(2f);



        //設置ENERGY
        boss.AutoCreateEnergySetting(true, 1, -1f, 0.1f, 0.1f, 0.9f, 0.9f, null, null);

        string bulletWallTypeA = bulletJudgeLineBlueColor;
        string bulletWallTypeB = bulletJudgeLinePurpleColor;
        if (ruleRoll == 1)//顯示文字
        {
            bulletWallTypeA = bulletJudgeLineBlueWord;
            bulletWallTypeB = bulletJudgeLinePurpleWord;

        }
        if (switchRoll == 1)
        {
            string temp = bulletWallTypeA;
            bulletWallTypeA = bulletWallTypeB;
            bulletWallTypeB = temp;
        }

        bool isRight = true;
        if (dirRoll == 1)
        {
            isRight = false;
        }
        yield return new WaitForSeconds(1f);
        boss.EndAction(1.5f);
        // Same wall timing as IAttackMode_02: 1 + 3.75 + 2.5 = 7.25 s on difficulty 2 and above
        // with a doubled fourth wall, 1 + 3.75 + 5 = 9.75 s below.
        if (MyGame.difficultyValue >= 2)
        {
            
            yield return new WaitForSeconds(1f);
            FireWall(bulletWallTypeA, isRight, false);
            yield return new WaitForSeconds(1.25f);
            FireWall(bulletWallTypeA, isRight, false);
            yield return new WaitForSeconds(1.25f);
            FireWall(bulletWallTypeB, isRight, true);
            yield return new WaitForSeconds(1.25f);
            FireWall(bulletWallTypeA, isRight, true);
            yield return new WaitForSeconds(2.5f);
        }
        else
        {
            yield return new WaitForSeconds(1f);
            FireWall(bulletWallTypeA, isRight, false);
            yield return new WaitForSeconds(1.25f);
            FireWall(bulletWallTypeA, isRight, false);
            yield return new WaitForSeconds(1.25f);
            FireWall(bulletWallTypeB, isRight, true);
            yield return new WaitForSeconds(1.25f);
            FireWall(bulletWallTypeA, isRight, false);
            yield return new WaitForSeconds(5f);
        }




        boss.isLockNewAction = false;
        yield return null;

    }

    //重力場 變顏色
    protected override IEnumerator IAttackMode_16()
    {
        // Clears areas, ends the action and turns off energy before the inBattleContent04
        // dialogue, then restores the entity and energy.
        CancelAllArea();
        boss.EndAction(1.5f);
        boss.AutoCreateEnergySetting(false, 1, -1f, 0.1f, 0.1f, 0.9f, 0.9f, null, null);
        myEnityQuestion.gameObject.SetActive(false);
        string[] lines_01 = boss.contentDic["inBattleContent04"].ToArray();
        MyGame.m.uiBattleMessage.ActivateLineTrack(lines_01);
        while (MyGame.m.uiBattleMessage.CheckLineTrackIsRuning())
        {
            yield return MyHash.waitMiniSce;
        }

        yield return new WaitForSeconds(1f);

        boss.TriggerActionTip();

        myEnityQuestion.gameObject.SetActive(true);

        //設置ENERGY
        boss.AutoCreateEnergySetting(true, 1, -1f, 0.1f, 0.1f, 0.9f, 0.9f, null, null);

        // Here the flag is cleared before the areas are placed rather than as the last step; the
        // areas still go in within the same frame, since no yield comes between.
        boss.isLockNewAction = false;

        // Gravity areas always sit at x = -12 and 12; difficulty 2 and above adds a no-dash area
        // at the centre.
        if (MyGame.difficultyValue >= 2)
        {
            CreateCantDashArea(areaCantDash, new Vector2(0f, 0f));
        }
        CreateCantDashArea(areaGravity, new Vector2(-12f, 0f));
        CreateCantDashArea(areaGravity, new Vector2(12f, 0f));
        yield return null;


    }
    /// <summary>
    /// For each wave the aim angle is computed again from m.AimPlayerDir through
    /// AngleTool.dir2DtoAngleZFlip, minus 30 degrees, so each wave follows the current result; num
    /// is passed with 8 beside it, and delayTime passes between waves.
    /// </summary>
    private IEnumerator ISkillAimPlayerWord(Vector2 selfPos, string bulletName, int num, int wave, float delayTime)
    {
        for (int i = 0; i < wave; i++)
        {
            float finalAngle = AngleTool.dir2DtoAngleZFlip(m.AimPlayerDir(selfPos, 100, 7f)) - 30f;
            m.FireAdvanced(mJudgeWord, "Advance", bulletName,
    selfPos, finalAngle, num, 8f, 9f, 6f);

            yield return new WaitForSeconds(delayTime);
        }

    }
    /// <summary>
    /// Repeats the same call wave times, delayTime apart, with fixed position and angle; num and
    /// addAngle go straight into m.FireAdvanced. The coroutine runs wave times delayTime, for
    /// example 3 × 0.33 = 0.99 s, and that is why callers' 0.8 s gaps overlap volleys.
    /// </summary>
    private IEnumerator ISkillWordFire(Vector2 selfPos, float angle, float addAngle, string bulletName, int num, int wave, float delayTime)
    {
        for (int i = 0; i < wave; i++)
        {

            m.FireAdvanced(mJudgeWord, "Advance", bulletName,
    selfPos, angle, num, addAngle, 7f, 9f);
            yield return new WaitForSeconds(delayTime);
        }
    }
}
