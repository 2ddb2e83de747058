/*
 * Runs a boss fight's attack modes as coroutines that override the base class's IAttackMode
 * methods, and each mode ends by setting boss.isLockNewAction to false so the next action can
 * start. Slash attacks are built from SkillPinchSlash and SkillForceSlash pairs placed around the
 * player's position at the moment of each call. Difficulty 2 or above shortens waits and adds
 * extra volleys. ISkillCreateWord, started by mode 00, spawns word bombers and sorts them into two
 * lists. CustomUpdate keeps the boss from taking damage while any mWord_No_CanKill bomber is
 * alive, or once mode 06 has stored killToWin; mode 07 calls DeadPerformer when that bomber is
 * dead.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using DG.Tweening;
using Sirenix.OdinInspector;
using Spine.Unity;
using Spine;
using UnityEngine.UI;
using MonsterLove.StateMachine;
using Animancer;

public class BossShadowSamurai : BossBehavie, IBossBehavie
{
    Vector2 battlePos = new Vector2(0, -3.2f);
    Vector2 playerBornPos = new Vector2(-8, -2f);
    List<Bomber> currentBombers = new List<Bomber>();
    List<Bomber> currentOthersBombers = new List<Bomber>();
    Vector2 wordStartPos = new Vector2(-17, -6);
    string[] s = new string[] { mWord_No_CanKill, mWord_A00, mWord_A01, mWord_A02};
    List<Vector2> wordPosArray = new List<Vector2>();
    Rect wordRect = new Rect(-18, -11, 18, 11);

    /// <summary>
    /// Bomber and bullet names passed to m.FireAdvanced; ISkillCreateWord compares each spawned
    /// name against mWord_No_CanKill to decide which list the bomber joins.
    /// </summary>
    private const string mBomberNone = "mBomberNone";
    private const string mWord_No_CanKill = "mWord_No_CanKill";
    private const string mWord_A00 = "mWord_A00";
    private const string mWord_A01 = "mWord_A01";
    private const string mWord_A02 = "mWord_A02";
    private const string mWord_slashHorizontal = "mWord_slashHorizontal";
    private const string mWord_slashVertical = "mWord_slashVertical";
    private const string mBomberShadowWarning = "mBomberShadowWarning";
    private const string bulletSamuraiWaveBlueFast = "bulletSamuraiWaveBlueFast";
    private const string bulletSamuraiWavePurpleFast = "bulletSamuraiWavePurpleFast";
    private const string mEffectWaveBlueTip = "mEffectWaveBlueTip";

    /// <summary>
    /// This file assigns it only in mode 06; while it holds a reference CustomUpdate keeps the boss
    /// unhurtable, and mode 07 reads its isDead to finish the fight.
    /// </summary>
    Bomber killToWin;
    bool isNeedReborn = false;
    bool isCreating = false;
    public IBossBehavie SetBehavie(BossMain bossMain)
    {
        boss = bossMain;
        return this;
    }

    /// <summary>
    /// Recomputes boss.isDramaNoHurt from scratch on each call: it resets to false, then becomes
    /// true if any bomber in currentBombers is not dead or if killToWin is assigned. Example: with
    /// three no-kill words and one still alive it is true; with all three dead and killToWin null
    /// it is false, and the boss can be hurt again.
    /// </summary>
    public void CustomUpdate()
    {
        boss.isDramaNoHurt = false;
        if (currentBombers.Count > 0)
        {
            foreach (Bomber thisBomber in currentBombers)
            {
                if (!thisBomber.isDead)
                {
                    boss.isDramaNoHurt = true;
                }
            }
        }
        
        if (killToWin != null)
        {
            boss.isDramaNoHurt = true;
        }
    }

    /// <summary>
    /// Clearing currentBombers means the next CustomUpdate no longer counts the no-kill words, so
    /// isDramaNoHurt then depends on killToWin alone.
    /// </summary>
    public override void OnBreaking()
    {
        currentBombers.Clear();
        currentOthersBombers.Clear();
        boss.CancelAction();
        base.OnBreaking();
    }

    protected override IEnumerator IAttackMode_continueBattle()
    {
        var currentProcess = boss.currentProcess;
        // Only process 3 turns automatic energy creation back on before unlocking; any other
        // process value only unlocks.
        switch (currentProcess)
        {
            case 3:
                boss.AutoCreateEnergySetting(true, 1, -1, 0.1f, 0.1f, 0.9f, 0.9f, null, null);
                break;
        }
        boss.isLockNewAction = false;
        yield return null;
    }

    protected override IEnumerator IAttackMode_00()
    {
        // Opening scene: energy creation is off while the inBattleStartSamurai line track plays,
        // and the track is polled every MyHash.waitMiniSce until it stops running.
        boss.FlyPerformer(true);
        MyGame.m.stand.StopAndWatchDrama(true);
        boss.AutoCreateEnergySetting(false, 1, -1, 0.1f, 0.1f, 0.9f, 0.9f, null, null);
        var lines = boss.contentDic["inBattleStartSamurai"].ToArray();
        MyGame.m.uiBattleMessage.ActivateLineTrack(lines, true);
        while (MyGame.m.uiBattleMessage.CheckLineTrackIsRuning())
        {
            yield return MyHash.waitMiniSce;
        }
        MyGame.m.stand.StopAndWatchDrama(false);
        yield return new WaitForSeconds(2f);
        // ISkillCreateWord runs alongside this coroutine and waits 2 s before its first spawn, so
        // the words begin to appear at about the time the next 2 s wait ends and energy creation
        // resumes.
        StartCoroutine(ISkillCreateWord());
        yield return new WaitForSeconds(2f);
        boss.AutoCreateEnergySetting(true, 1, -1, 0.1f, 0.1f, 0.9f, 0.9f, null, null);
        boss.isLockNewAction = false;
        yield return null;
    }

    protected override IEnumerator IAttackMode_01()
    {
        yield return new WaitForSeconds(3.5f);
        var roll = Random.Range(0, 2);
        // The player position is read once, before the 0.2 s wait, so both tip effects and the
        // slash land where the player stood then, not where the player moved during the wait.
        var playerPos = MyGame.m.stand.transform.position;
        // A roll of 0 fires mWord_slashVertical at angle 90, and a roll of 1 fires
        // mWord_slashHorizontal at angle 0, each after two tip effects 0.2 s apart.
        switch (roll)
        {
            case 0:
                m.FireBase(mEffectWaveBlueTip, playerPos);
                yield return new WaitForSeconds(0.2f);
                m.FireBase(mEffectWaveBlueTip, playerPos);
                m.FireAdvanced(mWord_slashVertical, FirePatternType.Advance, null, playerPos, 90);
                break;
            case 1:
                m.FireBase(mEffectWaveBlueTip, playerPos);
                yield return new WaitForSeconds(0.2f);
                m.FireBase(mEffectWaveBlueTip, playerPos);
                m.FireAdvanced(mWord_slashHorizontal, FirePatternType.Advance, null, playerPos, 0);
                break;
        }
        boss.isLockNewAction = false;
        yield return null;
    }

    protected override IEnumerator IAttackMode_02()
    {
        // currentArgs[0] picks the opening pattern: 0 runs ISkillPinchSlashBase01 and 1 runs
        // ISkillPinchSlashBase02. Any other value starts no pattern, but the rest of the timeline
        // still plays.
        var mode = (int)currentArgs[0];
        boss.TriggerActionTip(false, 0, animSpeed: 2);
        yield return new WaitForSeconds(1f);
        boss.DoAction(animSpeed: 1f);
        yield return new WaitForSeconds(0.5f);
        switch (mode)
        {
            case 0:
                StartCoroutine(ISkillPinchSlashBase01());
                break;
            case 1:
                StartCoroutine(ISkillPinchSlashBase02());
                break;
        }
        // The pattern runs alongside this coroutine and takes delay + 1.5 s + delay: 3.0 s at
        // normal difficulty (0.75 s each) or 2.5 s on difficulty 2+ (0.5 s each). It therefore
        // ends within this 4.5 s wait, before the finale.
        yield return new WaitForSeconds(4.5f);
        // Finale: a coin flip decides which kind fires first, pinch slashes on both axes at spaces
        // 4.5 and 7, or force slashes on both axes at 4.5. On difficulty 2+ the other kind follows
        // 0.75 s later.
        var pieceRoll = UnityEngine.Random.Range(0, 2);
        if (pieceRoll == 0)
        {
            SkillPinchSlash(true, 4.5f);
            SkillPinchSlash(false, 4.5f);
            SkillPinchSlash(true, 7f);
            SkillPinchSlash(false, 7f);
            if (MyGame.difficultyValue >= 2)
            {
                yield return new WaitForSeconds(0.75f);
                SkillForceSlash(true, 4.5f);
                SkillForceSlash(false, 4.5f);
            }
        }
        else
        {
            SkillForceSlash(true, 4.5f);
            SkillForceSlash(false, 4.5f);
            if (MyGame.difficultyValue >= 2)
            {
                yield return new WaitForSeconds(0.75f);
                SkillPinchSlash(true, 4.5f);
                SkillPinchSlash(false, 4.5f);
                SkillPinchSlash(true, 7f);
                SkillPinchSlash(false, 7f);
            }
        }
        boss.AnimCustomTrigger("t_onAction02");
        yield return new WaitForSeconds(1.25f);
        boss.EndAction(animSpeed: 2);
        yield return new WaitForSeconds(1f);
        boss.AnimSpeedSet();
        // Recovery before the next action is 0.5 s on difficulty 2+ and 2 s otherwise.
        if (MyGame.difficultyValue >= 2)
        {
            yield return new WaitForSeconds(0.5f);
        }
        else
        {
            yield return new WaitForSeconds(2f);
        }
        boss.isLockNewAction = false;
        yield return null;
    }

    protected override IEnumerator IAttackMode_03()
    {
        // Same timeline as mode 02, but it opens with the Adv patterns that mix force and pinch
        // slashes, and the action tip plays at anim speed 1 instead of 2.
        var mode = (int)currentArgs[0];
        boss.TriggerActionTip(false, 0, animSpeed: 1);
        yield return new WaitForSeconds(1f);
        boss.DoAction(animSpeed: 1f);
        yield return new WaitForSeconds(0.5f);
        switch (mode)
        {
            case 0:
                StartCoroutine(ISkillPinchSlashAdv01());
                break;
            case 1:
                StartCoroutine(ISkillPinchSlashAdv02());
                break;
        }
        // The Adv patterns also take delay + 1.5 s + delay, which is 3.0 s or 2.5 s, so they end
        // inside this wait.
        yield return new WaitForSeconds(4.5f);
        var pieceRoll = UnityEngine.Random.Range(0, 2);
        if (pieceRoll == 0)
        {
            SkillPinchSlash(true, 4.5f);
            SkillPinchSlash(false, 4.5f);
            SkillPinchSlash(true, 7f);
            SkillPinchSlash(false, 7f);
            if (MyGame.difficultyValue >= 2)
            {
                yield return new WaitForSeconds(0.75f);
                SkillForceSlash(true, 4.5f);
                SkillForceSlash(false, 4.5f);
            }
        }
        else
        {
            SkillForceSlash(true, 4.5f);
            SkillForceSlash(false, 4.5f);
            if (MyGame.difficultyValue >= 2)
            {
                yield return new WaitForSeconds(0.75f);
                SkillPinchSlash(true, 4.5f);
                SkillPinchSlash(false, 4.5f);
                SkillPinchSlash(true, 7f);
                SkillPinchSlash(false, 7f);
            }
        }
        boss.AnimCustomTrigger("t_onAction02");
        yield return new WaitForSeconds(1.25f);
        boss.EndAction(animSpeed: 2);
        yield return new WaitForSeconds(1f);
        boss.AnimSpeedSet();
        if (MyGame.difficultyValue >= 2)
        {
            yield return new WaitForSeconds(0.5f);
        }
        else
        {
            yield return new WaitForSeconds(2f);
        }
        boss.isLockNewAction = false;
        yield return null;
    }

    protected override IEnumerator IAttackMode_04()
    {
        var mode = (int)currentArgs[0];
        boss.TriggerActionTip(false, 0, animSpeed: 1);
        yield return new WaitForSeconds(1f);
        boss.DoAction(animSpeed: 1);
        yield return new WaitForSeconds(0.5f);
        switch (mode)
        {
            case 0:
                StartCoroutine(ISkillPinchSlashBase01());
                break;
            case 1:
                StartCoroutine(ISkillPinchSlashBase02());
                break;
        }
        // Both branches wait 4.5 s for the pattern and then fire the shadow warning at
        // Vector2.zero. They differ only in the gap before the strike: 0.5 s on difficulty 2+ and
        // 0.75 s otherwise.
        if (MyGame.difficultyValue >=2)
        {
            yield return new WaitForSeconds(4.5f);
            m.FireAdvanced(mBomberShadowWarning, FirePatternType.Advance, null, Vector2.zero, 90);
            yield return new WaitForSeconds(0.5f);
        }
        else
        {
            yield return new WaitForSeconds(4.5f);
            m.FireAdvanced(mBomberShadowWarning, FirePatternType.Advance, null, Vector2.zero, 90);
            yield return new WaitForSeconds(0.75f);
        }
        boss.AnimCustomTrigger("t_onAction02");
        yield return new WaitForSeconds(0.3f);
        // Six fast wave bullets fire at Vector2.zero, 0.08 s apart, about 0.48 s in all. The mode
        // picks blue (0) or purple (1), and any other mode fires nothing.
        for (int i = 0; i < 6; i++)
        {
            yield return new WaitForSeconds(0.08f);
            switch (mode)
            {
                case 0:
                    m.FireAdvanced(mBomberNone, FirePatternType.Advance, bulletSamuraiWaveBlueFast, Vector2.zero, 0, 1, 0, 0, 5, 0);
                    break;
                case 1:
                    m.FireAdvanced(mBomberNone, FirePatternType.Advance, bulletSamuraiWavePurpleFast, Vector2.zero, 0, 1, 0, 0, 5, 0);
                    break;
            }
        }
        yield return new WaitForSeconds(0.75f);
        // Difficulty 2+ adds a second six-shot volley 0.5 s later in the opposite colour to the
        // first, so mode 0 goes blue and then purple.
        if (MyGame.difficultyValue >= 2)
        {
            yield return new WaitForSeconds(0.5f);
            for (int i = 0; i < 6; i++)
            {
                yield return new WaitForSeconds(0.08f);
                switch (mode)
                {
                    case 0:
                        m.FireAdvanced(mBomberNone, FirePatternType.Advance, bulletSamuraiWavePurpleFast, Vector2.zero, 0, 1, 0, 0, 5, 0);
                        break;
                    case 1:
                        m.FireAdvanced(mBomberNone, FirePatternType.Advance, bulletSamuraiWaveBlueFast, Vector2.zero, 0, 1, 0, 0, 5, 0);
                        break;
                }
            }
        }
        boss.EndAction(animSpeed: 2);
        yield return new WaitForSeconds(1f);
        boss.AnimSpeedSet();
        // After EndAction and the animation speed reset, a further 3.5 s passes before the next
        // action is allowed.
        yield return new WaitForSeconds(3.5f);
        boss.isLockNewAction = false;

        yield return null;
    }

    protected override IEnumerator IAttackMode_05()
    {
        var mode = (int)currentArgs[0];
        boss.TriggerActionTip(false, 0, animSpeed: 1);
        yield return new WaitForSeconds(1f);
        boss.DoAction(animSpeed: 1);
        yield return new WaitForSeconds(0.5f);
        // Opens at once with pinch slashes on both axes at spaces 4.5 and 7. Three rounds of force
        // slashes at 4.5 follow with shrinking gaps: 1.5, 1 and 0.5 s normally, or 1, 0.5 and 0.25
        // s on difficulty 2+.
        SkillPinchSlash(true, 4.5f);
        SkillPinchSlash(false, 4.5f);
        SkillPinchSlash(true, 7f);
        SkillPinchSlash(false, 7f);
        if (MyGame.difficultyValue >= 2)
        {
            yield return new WaitForSeconds(1f);
        }
        else
        {
            yield return new WaitForSeconds(1.5f);
        }
        SkillForceSlash(true, 4.5f);
        SkillForceSlash(false, 4.5f);
        if (MyGame.difficultyValue >= 2)
        {
            yield return new WaitForSeconds(0.5f);
        }
        else
        {
            yield return new WaitForSeconds(1f);
        }
        SkillForceSlash(true, 4.5f);
        SkillForceSlash(false, 4.5f);
        if (MyGame.difficultyValue >= 2)
        {
            yield return new WaitForSeconds(0.25f);
        }
        else
        {
            yield return new WaitForSeconds(0.5f);
        }
        SkillForceSlash(true, 4.5f);
        SkillForceSlash(false, 4.5f);
        yield return new WaitForSeconds(2.5f);
        // First warning-and-volley round, with the colour taken from the mode. On difficulty 2+
        // two more volleys follow 0.15 s apart and alternate colour, giving blue, purple, blue for
        // mode 0.
        m.FireAdvanced(mBomberShadowWarning, FirePatternType.Advance, null, Vector2.zero, 90);
        yield return new WaitForSeconds(0.75f);
        boss.AnimCustomTrigger("t_onAction02");
        yield return new WaitForSeconds(0.3f);
        for (int i = 0; i < 6; i++)
        {
            yield return new WaitForSeconds(0.08f);
            switch (mode)
            {
                case 0:
                    m.FireAdvanced(mBomberNone, FirePatternType.Advance, bulletSamuraiWaveBlueFast, Vector2.zero, 0, 1, 0, 0, 5, 0);
                    break;
                case 1:
                    m.FireAdvanced(mBomberNone, FirePatternType.Advance, bulletSamuraiWavePurpleFast, Vector2.zero, 0, 1, 0, 0, 5, 0);
                    break;
            }
        }
        if (MyGame.difficultyValue >= 2)
        {
            yield return new WaitForSeconds(0.15f);
            for (int i = 0; i < 6; i++)
            {
                yield return new WaitForSeconds(0.08f);
                switch (mode)
                {
                    case 0:
                        m.FireAdvanced(mBomberNone, FirePatternType.Advance, bulletSamuraiWavePurpleFast, Vector2.zero, 0, 1, 0, 0, 5, 0);
                        break;
                    case 1:
                        m.FireAdvanced(mBomberNone, FirePatternType.Advance, bulletSamuraiWaveBlueFast, Vector2.zero, 0, 1, 0, 0, 5, 0);
                        break;
                }
            }
            yield return new WaitForSeconds(0.15f);
            for (int i = 0; i < 6; i++)
            {
                yield return new WaitForSeconds(0.08f);
                switch (mode)
                {
                    case 0:
                        m.FireAdvanced(mBomberNone, FirePatternType.Advance, bulletSamuraiWaveBlueFast, Vector2.zero, 0, 1, 0, 0, 5, 0);
                        break;
                    case 1:
                        m.FireAdvanced(mBomberNone, FirePatternType.Advance, bulletSamuraiWavePurpleFast, Vector2.zero, 0, 1, 0, 0, 5, 0);
                        break;
                }
            }
        }
        yield return new WaitForSeconds(1f);
        // The second warning comes 1 s after the last volley. It is followed by one volley in the
        // opposite colour to the first (purple for mode 0), then 0.75 s before EndAction.
        m.FireAdvanced(mBomberShadowWarning, FirePatternType.Advance, null, Vector2.zero, 90);
        yield return new WaitForSeconds(0.75f);
        for (int i = 0; i < 6; i++)
        {
            yield return new WaitForSeconds(0.08f);
            switch (mode)
            {
                case 0:
                    m.FireAdvanced(mBomberNone, FirePatternType.Advance, bulletSamuraiWavePurpleFast, Vector2.zero, 0, 1, 0, 0, 5, 0);
                    break;
                case 1:
                    m.FireAdvanced(mBomberNone, FirePatternType.Advance, bulletSamuraiWaveBlueFast, Vector2.zero, 0, 1, 0, 0, 5, 0);
                    break;
            }
        }
        yield return new WaitForSeconds(0.75f);
        boss.EndAction(animSpeed: 2);
        yield return new WaitForSeconds(1f);
        boss.AnimSpeedSet();
        yield return new WaitForSeconds(3.5f);
        boss.isLockNewAction = false;

        yield return null;
    }

    protected override IEnumerator IAttackMode_06()
    {
        // This file does not reset killToWin afterwards, so from here on CustomUpdate holds
        // isDramaNoHurt true on each call, whatever state the word bombers are in.
        killToWin = m.OnlyForShadowWordEvent();
        boss.isLockNewAction = false;
        yield return null;
    }

    protected override IEnumerator IAttackMode_07()
    {
        // After one MyHash.waitMiniSce wait, checks whether the bomber stored by mode 06 has died;
        // if it has, DeadPerformer(false) is called on the level's current boss 0.5 s later. The
        // lock is released either way.
        yield return MyHash.waitMiniSce;
        if (killToWin != null && killToWin.isDead == true)
        {
            yield return new WaitForSeconds(0.5f);
            MyGame.m.toolLoadMusicLevel.currentBossMain.DeadPerformer(false);
        }
        boss.isLockNewAction = false;
        yield return null;
    }

    protected override IEnumerator IAttackMode_08()
    {
        // Same dialogue flow as mode 00, using the inBattleContent01 lines. It spawns no words,
        // and energy creation resumes right after the dialogue.
        boss.FlyPerformer(true);
        MyGame.m.stand.StopAndWatchDrama(true);
        boss.AutoCreateEnergySetting(false, 1, -1, 0.1f, 0.1f, 0.9f, 0.9f, null, null);
        var lines = boss.contentDic["inBattleContent01"].ToArray();
        MyGame.m.uiBattleMessage.ActivateLineTrack(lines, true);
        while (MyGame.m.uiBattleMessage.CheckLineTrackIsRuning())
        {
            yield return MyHash.waitMiniSce;
        }
        MyGame.m.stand.StopAndWatchDrama(false);
        boss.AutoCreateEnergySetting(true, 1, -1, 0.1f, 0.1f, 0.9f, 0.9f, null, null);
        boss.isLockNewAction = false;
        yield return null;
    }

    /// <summary>
    /// First fires four horizontal slashes at y offsets of ±7 and ±3.5 from the player. After delay
    /// (0.75 s, or 0.5 s on difficulty 2+) it fires vertical slashes at x ±3, and difficulty 2+
    /// adds a vertical slash through the player in the middle of the 1.5 s gap. The horizontal set
    /// then repeats, and the last vertical pair lands at ±7 or ±3.5 according to the roll taken at
    /// the start.
    /// </summary>
    IEnumerator ISkillPinchSlashBase01()
    {
        var delay = 0.75f;
        if (MyGame.difficultyValue >= 2)
        {
            delay = 0.5f;
        }
        var roll = Random.Range(0, 2);
        SkillPinchSlash(false, 7f);
        SkillPinchSlash(false, 3.5f);
        yield return new WaitForSeconds(delay);
        SkillPinchSlash(true, 3f);
        if (MyGame.difficultyValue >= 2)
        {
            yield return new WaitForSeconds(0.75f);
            m.FireAdvanced(mWord_slashVertical, FirePatternType.Advance, null, (Vector2)MyGame.m.stand.transform.position, 90);
            yield return new WaitForSeconds(0.75f);
        }
        else
        {
            yield return new WaitForSeconds(1.5f);
        }
        SkillPinchSlash(false, 7f);
        SkillPinchSlash(false, 3.5f);
        yield return new WaitForSeconds(delay);
        if (roll == 0)
        {
            SkillPinchSlash(true, 7f);
        }
        else
        {
            SkillPinchSlash(true, 3.5f);
        }
    }

    /// <summary>
    /// Base01 with the axes swapped: vertical slashes at x ±7 and ±3.5, then horizontal pairs at y
    /// ±3, and finally at y ±7 or ±3.5 by the roll. On difficulty 2+ a horizontal slash crosses the
    /// player's position mid-gap.
    /// </summary>
    IEnumerator ISkillPinchSlashBase02()
    {
        var delay = 0.75f;
        if (MyGame.difficultyValue >= 2)
        {
            delay = 0.5f;
        }
        var roll = Random.Range(0, 2);
        SkillPinchSlash(true, 7f);
        SkillPinchSlash(true, 3.5f);
        yield return new WaitForSeconds(delay);
        SkillPinchSlash(false, 3f);
        if (MyGame.difficultyValue >= 2)
        {
            yield return new WaitForSeconds(0.75f);
            m.FireAdvanced(mWord_slashHorizontal, FirePatternType.Advance, null, (Vector2)MyGame.m.stand.transform.position, 0);
            yield return new WaitForSeconds(0.75f);
        }
        else
        {
            yield return new WaitForSeconds(1.5f);
        }
        SkillPinchSlash(true, 7f);
        SkillPinchSlash(true, 3.5f);
        yield return new WaitForSeconds(delay);
        if (roll == 0)
        {
            SkillPinchSlash(false, 7f);
        }
        else
        {
            SkillPinchSlash(false, 3.5f);
        }
    }

    /// <summary>
    /// Like Base02, except the inner pair comes from SkillForceSlash(true, 3.5), which places
    /// vertical slashes at y ±3.5 instead of x ±3.5. The closing horizontal pair is always at y ±3.
    /// </summary>
    IEnumerator ISkillPinchSlashAdv01()
    {
        var delay = 0.75f;
        if (MyGame.difficultyValue >= 2)
        {
            delay = 0.5f;
        }
        var roll = UnityEngine.Random.Range(0, 2);
        SkillPinchSlash(true, 7f);
        SkillForceSlash(true, 3.5f);
        yield return new WaitForSeconds(delay);
        SkillPinchSlash(false, 3f);
        if (MyGame.difficultyValue >= 2)
        {
            yield return new WaitForSeconds(0.75f);
            m.FireAdvanced(mWord_slashHorizontal, FirePatternType.Advance, null, (Vector2)MyGame.m.stand.transform.position, 0);
            yield return new WaitForSeconds(0.75f);
        }
        else
        {
            yield return new WaitForSeconds(1.5f);
        }
        SkillPinchSlash(true, 7f);
        SkillForceSlash(true, 3.5f);
        yield return new WaitForSeconds(delay);
        SkillPinchSlash(false, 3f);
    }

    /// <summary>
    /// Adv01 with the axes swapped: a horizontal pinch pair at y ±7 plus SkillForceSlash(false,
    /// 3.5), which places horizontal slashes at x ±3.5. Vertical pairs at x ±3 follow, with a
    /// vertical slash through the player on difficulty 2+.
    /// </summary>
    IEnumerator ISkillPinchSlashAdv02()
    {
        var delay = 0.75f;
        if (MyGame.difficultyValue >= 2)
        {
            delay = 0.5f;
        }
        var roll = UnityEngine.Random.Range(0, 2);
        SkillPinchSlash(false, 7f);
        SkillForceSlash(false, 3.5f);
        yield return new WaitForSeconds(delay);
        SkillPinchSlash(true, 3f);
        if (MyGame.difficultyValue >= 2)
        {
            yield return new WaitForSeconds(0.75f);
            m.FireAdvanced(mWord_slashVertical, FirePatternType.Advance, null, (Vector2)MyGame.m.stand.transform.position, 90);
            yield return new WaitForSeconds(0.75f);
        }
        else
        {
            yield return new WaitForSeconds(1.5f);
        }
        SkillPinchSlash(false, 7f);
        SkillForceSlash(false, 3.5f);
        yield return new WaitForSeconds(delay);
        SkillPinchSlash(true, 3f);
    }

    /// <summary>
    /// Fires two slashes on either side of the player's position, offset across the slash
    /// direction. When isHorizon is false it fires mWord_slashHorizontal at angle 0 at y ± space;
    /// when true it fires mWord_slashVertical at angle 90 at x ± space. Example: player at (2, -1),
    /// isHorizon true, space 3.5 gives (5.5, -1) and (-1.5, -1). Position is read on each call, so
    /// each pair follows the player.
    /// </summary>
    void SkillPinchSlash(bool isHorizon, float space)
    {
        if (!isHorizon)
        {
            m.FireAdvanced(mWord_slashHorizontal, FirePatternType.Advance, null, (Vector2)MyGame.m.stand.transform.position + new Vector2(0, space), 0);
            m.FireAdvanced(mWord_slashHorizontal, FirePatternType.Advance, null, (Vector2)MyGame.m.stand.transform.position + new Vector2(0, -space), 0);
        }
        else
        {

            m.FireAdvanced(mWord_slashVertical, FirePatternType.Advance, null, (Vector2)MyGame.m.stand.transform.position + new Vector2(space, 0), 90);
            m.FireAdvanced(mWord_slashVertical, FirePatternType.Advance, null, (Vector2)MyGame.m.stand.transform.position + new Vector2(-space, 0), 90);
        }
    }

    /// <summary>
    /// Unlike SkillPinchSlash, the offset runs along the slash's own angle. When isHorizon is true
    /// it fires mWord_slashVertical at angle 90 at (x, y ± space); when false it fires
    /// mWord_slashHorizontal at angle 0 at (x ± space, y). Example: player at (0, 0), true, space
    /// 4.5 gives (0, 4.5) and (0, -4.5).
    /// </summary>
    void SkillForceSlash(bool isHorizon, float space)
    {
        if (isHorizon)
        {
            m.FireAdvanced(mWord_slashVertical, FirePatternType.Advance, null, (Vector2)MyGame.m.stand.transform.position + new Vector2(0, space), 90);
            m.FireAdvanced(mWord_slashVertical, FirePatternType.Advance, null, (Vector2)MyGame.m.stand.transform.position + new Vector2(0, -space), 90);
        }
        else
        {

            m.FireAdvanced(mWord_slashHorizontal, FirePatternType.Advance, null, (Vector2)MyGame.m.stand.transform.position + new Vector2(space, 0), 0);
            m.FireAdvanced(mWord_slashHorizontal, FirePatternType.Advance, null, (Vector2)MyGame.m.stand.transform.position + new Vector2(-space, 0), 0);
        }
    }

    IEnumerator ISkillCreateWord()
    {
        isCreating = true;
        Debug.Log("刷-------------新:" + currentBombers.Count);
        // Emptying currentBombers lets CustomUpdate stop counting the old no-kill words at once,
        // so the boss can be hurt during the 2 s gap unless killToWin is set.
        currentBombers.Clear();
        foreach (var thisBomber in currentOthersBombers)
        {
            // The null check skips entries where the as Bomber cast in the spawn loop produced
            // null.
            if(thisBomber!=null && !thisBomber.isDead)
            {
                thisBomber.DashKillCustom();
            }
        }
        currentOthersBombers.Clear();
        yield return new WaitForSeconds(2f);
        // Appends twelve positions from AngleTool.GetCirelePos, 30° apart from a random start with
        // radius argument 8 (a start of 100° gives 100°, 130° … 430°). It then appends four fixed
        // positions with radius 15 at 22.5°, 157.5°, 202.5° and 337.5°.
        var base0Angle = UnityEngine.Random.Range(0f, 360f);
        for (int i = 0; i < 12; i++)
        {
            wordPosArray.Add(AngleTool.GetCirelePos(base0Angle + 30f * i, 8));
        }
        wordPosArray.Add(AngleTool.GetCirelePos(360f * 1 / 16, 15));
        wordPosArray.Add(AngleTool.GetCirelePos(360f * 7 / 16, 15));
        wordPosArray.Add(AngleTool.GetCirelePos(360f * 9 / 16, 15));
        wordPosArray.Add(AngleTool.GetCirelePos(360f * 15 / 16, 15));
        var sShffleArray = m.OnlyForShadowWordSort();
        var posShffleArray = wordPosArray;
        ShakeManager.OneShot();
        // The i-th sorted name takes the i-th entry of wordPosArray, so the list needs at least as
        // many entries as there are names. mWord_No_CanKill bombers go to currentBombers, which
        // CustomUpdate watches. All others go to currentOthersBombers, and the next call of this
        // method dash-kills them.
        for (int i = 0; i < sShffleArray.Length; i++)
        {
            yield return new WaitForSeconds(0.02f);
            if (sShffleArray[i] == mWord_No_CanKill)
            {
                currentBombers.Add(m.FireAdvanced(sShffleArray[i], FirePatternType.Advance, null, posShffleArray[i], 0, 1, 0, 0, 0, 0, 0, -1, 180, 0) as Bomber);
            }
            else
            {
                var moveDur = 0f;
                currentOthersBombers.Add(m.FireAdvanced(sShffleArray[i], FirePatternType.Advance, null, posShffleArray[i], 0, 1, 0, 0, 0, 0, 0, -1, 180, moveDur) as Bomber);
            }
        }
        isCreating = false;
    }
}
