/*
 * A scripted boss fight. Each IAttackMode coroutine runs a timed attack on the shared boss
 * (BossMain) through tip, action and animation calls, and then clears boss.isLockNewAction. Aimed
 * slash volleys and horizontal line shots from the screen edges are scaled by
 * MyGame.difficultyValue. ISlashSingle and IShootLine are started with StartCoroutine as separate
 * coroutines, so they keep their own timers after the attack that started them moves on.
 * ISlashSingle fires a pre-slash and then a slash at the same spot. IShootLine spawns a warning
 * and then a line bullet.
 */
using System.Collections;
using UnityEngine;

public class BossSamuraiBonus : BossBehavie, IBossBehavie {
    /// <summary>
    /// String keys passed to m.FireAdvanced and CreateEnity to choose what gets spawned.
    /// </summary>
    private const string mBomber = "mBomber";
    private const string mBomberNone = "mBomberNone";
    private const string bulletLineWhite = "bulletLineWhite";
    private const string bulletLineBlue = "bulletLineBlue";
    private const string mEffectWaveBlueTip = "mEffectWaveBlueTip";
    private const string mEffectWaveBlueTipBlue = "mEffectWaveBlueTipBlue";
    private const string mEffectWaveBlueTipRed = "mEffectWaveBlueTipRed";
    private const string mBomberSlashPre = "mBomberSlashPre";
    private const string mBomberSlash = "mBomberSlash";

    /// <summary>
    /// Line-shot origins at x = ±18 on the y = 0 midline. IShootLine pairs the right one with angle
    /// 180 and the left one with angle 0.
    /// </summary>
    private Vector2 rightMidPos = new Vector2(18, 0);
    private Vector2 leftMidPos = new Vector2(-18, 0);
    /// <summary>
    /// Point the boss moves to while hidden during the entrance in IAttackMode_00.
    /// </summary>
    private Vector2 battlePos = new Vector2(0, -4);

    float windTime = 20f;
    float windCount;

    /// <summary>
    /// Stores the controlling boss, which every attack below uses, and returns this so the caller
    /// can keep the behaviour as an IBossBehavie.
    /// </summary>
    public IBossBehavie SetBehavie(BossMain bossMain) {
        this.boss = bossMain;
        return this;
    }

    public void CustomUpdate() {
    }

    /// <summary>
    /// Cancels whatever action the boss is running before the base break handling.
    /// </summary>
    public override void OnBreaking() {
        boss.CancelAction();
        base.OnBreaking();
    }

    /// <summary>
    /// Only releases the action lock and yields one frame.
    /// </summary>
    protected override IEnumerator IAttackMode_continueBattle() {
        _ = boss.currentProcess;
        boss.isLockNewAction = false;
        yield return null;
    }

    /// <summary>
    /// Entrance timeline: hide starts at 0 s, the move at 1.5 s, the show at 3.5 s, and the
    /// dialogue at 4.5 s.
    /// </summary>
    protected override IEnumerator IAttackMode_00() {
        boss.Hide(1f);
        yield return new WaitForSeconds(1.5f);
        boss.MoveTo(battlePos, 1f, true);
        yield return new WaitForSeconds(2f);
        boss.Show(1f);
        yield return new WaitForSeconds(1f);
        string[] array = boss.contentDic["inBattleStart"].ToArray();
        MyGame.m.uiBattleMessage.ActivateLineTrack(array, true);
        // Polls at MyHash.waitMiniSce until the message track ends, so energy creation and the
        // unlock wait for the dialogue to finish.
        while (MyGame.m.uiBattleMessage.CheckLineTrackIsRuning()) {
            yield return MyHash.waitMiniSce;
        }
        boss.AutoCreateEnergySetting(true, 1);
        boss.isLockNewAction = false;
        yield return null;
    }

    /// <summary>
    /// Launches no attack. It holds the lock for 18 seconds and then releases it.
    /// </summary>
    protected override IEnumerator IAttackMode_01() {
        yield return new WaitForSeconds(18f);
        boss.isLockNewAction = false;
        yield return null;
    }

    /// <summary>
    /// Three slash phases: three volleys 1 s apart, three volleys 0.5 s apart, then six quicker
    /// volleys after DoAction. At difficulty 2 or more each volley fires twice, so the whole attack
    /// makes 2 × (3 + 3 + 6) = 24 slashes.
    /// </summary>
    protected override IEnumerator IAttackMode_02() {
        boss.TriggerActionTip(false, 0, 1f);
        for (int i = 0; i < 3; i++) {
            // Random.Range with int arguments returns an int from 0 to 359, which becomes the
            // slash angle.
            StartCoroutine(ISlashSingle(m.AimPlayerPos(100, 7, -2.5f), Random.Range(0, 360)));
            if (MyGame.difficultyValue >= 2) {
                StartCoroutine(ISlashSingle(m.AimPlayerPos(100, 7, -2.5f), Random.Range(0, 360)));
            }
            yield return new WaitForSeconds(1f);
        }
        yield return new WaitForSeconds(1.5f);
        for (int i = 0; i < 3; i++) {
            StartCoroutine(ISlashSingle(m.AimPlayerPos(100, 7, -2.5f), Random.Range(0, 360)));
            if (MyGame.difficultyValue >= 2) {
                StartCoroutine(ISlashSingle(m.AimPlayerPos(100, 7, -2.5f), Random.Range(0, 360)));
            }
            yield return new WaitForSeconds(0.5f);
        }
        boss.DoAction();
        for (int i = 0; i < 6; i++) {
            StartCoroutine(ISlashSingle(m.AimPlayerPos(100, 7, -2.5f), Random.Range(0, 360)));
            if (MyGame.difficultyValue >= 2) {
                StartCoroutine(ISlashSingle(m.AimPlayerPos(100, 7, -2.5f), Random.Range(0, 360)));
            }
            // Only difficulty 1 gets the slower 0.4 s spacing. Difficulty 0 and 2+ use 0.25 s, so
            // six volleys take 2.4 s or 1.5 s.
            if (MyGame.difficultyValue == 1) {
                yield return new WaitForSeconds(0.4f);
            } else {
                yield return new WaitForSeconds(0.25f);
            }
        }
        boss.AnimCustomTrigger("t_onAction02");
        yield return new WaitForSeconds(1f);
        // Recovery pause before unlocking: 3 s at difficulty 2 or more, otherwise 4 s.
        boss.EndAction(2);
        if (MyGame.difficultyValue >= 2) {
            yield return new WaitForSeconds(3);
        } else {
            yield return new WaitForSeconds(4);
        }
        boss.isLockNewAction = false;
        yield return null;
    }

    /// <summary>
    /// Chooses side and colour, spawns the matching warning at the origin, and one second later
    /// fires the line from the same point. Blue pairs the blue warning with bulletLineBlue.
    /// Otherwise the red warning pairs with bulletLineWhite.
    /// </summary>
    IEnumerator IShootLine(bool isBlue, bool isRight) {
        Vector2 pos = Vector2.zero;
        float angle = 0;
        string spawnWarn = null;
        if (isRight) {
            pos = rightMidPos;
            angle = 180;
        } else {
            pos = leftMidPos;
            angle = 0;
        }
        string tagBulletName;
        if (isBlue) {
            spawnWarn = mEffectWaveBlueTipBlue;
            tagBulletName = bulletLineBlue;
        } else {
            spawnWarn = mEffectWaveBlueTipRed;
            tagBulletName = bulletLineWhite;
        }
        MyGame.m.toolLoadMusicLevel.CreateEnity(spawnWarn, pos);//warn
        yield return new WaitForSeconds(1);
        m.FireAdvanced(mBomberNone, "Advance", tagBulletName, pos, angle, 1, 0, 16, 8);
    }

    /// <summary>
    /// All four lines come from the right with colours shuffled. Each fires 1 s after its warning
    /// and warnings are 0.5 s apart, so the shots land at 1.0, 1.5, 2.0 and 2.5 s after the first
    /// warning.
    /// </summary>
    protected override IEnumerator IAttackMode_03() {
        bool[] arrayType = new bool[] { true, true, false, false };
        // The loop reads indexes 0 to 3, so ShuffleBoolList must return at least four entries.
        arrayType = m.ShuffleBoolList(arrayType);
        boss.TriggerActionTip(false, 0, 2f);
        for (int i = 0; i < 4; i++) {
            StartCoroutine(IShootLine(arrayType[i], true));
            yield return new WaitForSeconds(0.5f);
        }
        if (MyGame.difficultyValue >= 2) {
            yield return new WaitForSeconds(0.3f);
        } else {
            yield return new WaitForSeconds(1.5f);
        }
        boss.DoAction();
        yield return new WaitForSeconds(1.5f);
        boss.AnimCustomTrigger("t_onAction02");
        yield return new WaitForSeconds(0.5f);
        for (int i = 0; i < 5; i++) {
            StartCoroutine(ISlashSingle(m.AimPlayerPos(100, 7, -2.5f), Random.Range(0, 360)));
            if (MyGame.difficultyValue >= 2) {
                StartCoroutine(ISlashSingle(m.AimPlayerPos(100, 7, -2.5f), Random.Range(0, 360)));
            }
            if (MyGame.difficultyValue == 1) {
                yield return new WaitForSeconds(0.4f);
            } else {
                yield return new WaitForSeconds(0.25f);
            }
        }
        boss.EndAction(2);
        if (MyGame.difficultyValue >= 2) {
            yield return new WaitForSeconds(2f);
        } else {
            yield return new WaitForSeconds(3);
        }
        boss.isLockNewAction = false;
        yield return null;
    }
    protected override IEnumerator IAttackMode_04() {
        // Side and colour are shuffled independently, so any pairing of edge and colour can
        // happen, but each array always holds two of each value.
        bool[] arrayDir = new bool[] { true, true, false, false };
        bool[] arrayType = new bool[] { true, true, false, false };
        arrayDir = m.ShuffleBoolList(arrayDir);
        arrayType = m.ShuffleBoolList(arrayType);
        boss.TriggerActionTip(false, 0, 2f);
        for (int i = 0; i < 4; i++) {
            // Spacing by difficulty: 0.85 s at 3+, 1.1 s at 2, 1.5 s at 1, and 1.1 s at 0.
            StartCoroutine(IShootLine(arrayType[i], arrayDir[i]));
            if (MyGame.difficultyValue >= 3) {
                yield return new WaitForSeconds(0.85f);
            } else if (MyGame.difficultyValue >= 2) {
                yield return new WaitForSeconds(1.1f);
            } else if (MyGame.difficultyValue == 1) {
                yield return new WaitForSeconds(1.5f);
            } else {
                yield return new WaitForSeconds(1.1f);
            }
        }
        // Here 2 is tested with == rather than >=. Any value of 3 or more is caught first, so
        // difficulties 0 and 1 both fall to 1.5 s.
        if (MyGame.difficultyValue >= 3) {
            yield return new WaitForSeconds(0.5f);
        } else if (MyGame.difficultyValue == 2) {
            yield return new WaitForSeconds(0.85f);
        } else {
            yield return new WaitForSeconds(1.5f);
        }
        boss.DoAction();
        yield return new WaitForSeconds(1.5f);
        boss.AnimCustomTrigger("t_onAction02");
        yield return new WaitForSeconds(0.5f);
        for (int i = 0; i < 5; i++) {
            StartCoroutine(ISlashSingle(m.AimPlayerPos(100, 7, -2.5f), Random.Range(0, 360)));
            if (MyGame.difficultyValue >= 2) {
                StartCoroutine(ISlashSingle(m.AimPlayerPos(100, 7, -2.5f), Random.Range(0, 360)));
            }
            if (MyGame.difficultyValue == 1) {
                yield return new WaitForSeconds(0.4f);
            } else {
                yield return new WaitForSeconds(0.25f);
            }
        }
        boss.EndAction(2);
        if (MyGame.difficultyValue >= 2) {
            yield return new WaitForSeconds(2f);
        } else {
            yield return new WaitForSeconds(3);
        }
        boss.isLockNewAction = false;
        yield return null;
    }
    /// <summary>
    /// Nine lines, with five true and four false in both shuffled arrays. This is followed by a
    /// slash burst after DoAction and a denser burst after the animation trigger.
    /// </summary>
    protected override IEnumerator IAttackMode_05() {
        bool[] arrayDir = new bool[] { true, true, true, true, true, false, false, false, false };
        bool[] arrayType = new bool[] { true, true, true, true, true, false, false, false, false };
        arrayDir = m.ShuffleBoolList(arrayDir);
        arrayType = m.ShuffleBoolList(arrayType);
        boss.TriggerActionTip(false, 0, 2f);
        for (int i = 0; i < 9; i++) {
            StartCoroutine(IShootLine(arrayType[i], arrayDir[i]));
            // Odd indexes 1, 3, 5 and 7 add a slash volley, giving four volleys during the line
            // phase. At difficulty 3 that phase lasts 9 × 1 s.
            if (i % 2 == 1) {
                StartCoroutine(ISlashSingle(m.AimPlayerPos(100, 7, -2.5f), Random.Range(0, 360)));
                if (MyGame.difficultyValue >= 2) {
                    StartCoroutine(ISlashSingle(m.AimPlayerPos(100, 7, -2.5f), Random.Range(0, 360)));
                }
            }
            if (MyGame.difficultyValue >= 3) {
                yield return new WaitForSeconds(1f);
            } else if (MyGame.difficultyValue >= 2) {
                yield return new WaitForSeconds(1.25f);
            } else if (MyGame.difficultyValue == 1) {
                yield return new WaitForSeconds(2f);
            } else {
                yield return new WaitForSeconds(1.5f);
            }
        }
        yield return new WaitForSeconds(3f);
        if (MyGame.difficultyValue >= 3) {
            yield return new WaitForSeconds(0.5f);
        } else if (MyGame.difficultyValue == 2) {
            yield return new WaitForSeconds(0.85f);
        } else {
            yield return new WaitForSeconds(1.5f);
        }
        boss.DoAction();
        for (int i = 0; i < 6; i++) {
            StartCoroutine(ISlashSingle(m.AimPlayerPos(100, 7, -2.5f), Random.Range(0, 360)));
            if (MyGame.difficultyValue >= 2) {
                StartCoroutine(ISlashSingle(m.AimPlayerPos(100, 7, -2.5f), Random.Range(0, 360)));
            }
            if (MyGame.difficultyValue == 1) {
                yield return new WaitForSeconds(0.4f);
            } else {
                yield return new WaitForSeconds(0.25f);
            }
        }
        yield return new WaitForSeconds(1.5f);
        boss.AnimCustomTrigger("t_onAction02");
        yield return new WaitForSeconds(0.5f);
        for (int i = 0; i < 4; i++) {
            StartCoroutine(ISlashSingle(m.AimPlayerPos(100, 7, -2.5f), Random.Range(0, 360)));
            // Slashes per round in this burst: difficulty 1 fires one, difficulty 0 fires two, and
            // difficulty 2 or more fires three. Over four rounds that is 4, 8 or 12.
            if (MyGame.difficultyValue != 1) {
                StartCoroutine(ISlashSingle(m.AimPlayerPos(100, 7, -2.5f), Random.Range(0, 360)));
            }
            if (MyGame.difficultyValue >= 2) {
                StartCoroutine(ISlashSingle(m.AimPlayerPos(100, 7, -2.5f), Random.Range(0, 360)));
            }
            if (MyGame.difficultyValue == 1) {
                yield return new WaitForSeconds(0.4f);
            } else {
                yield return new WaitForSeconds(0.25f);
            }
        }
        boss.EndAction(2);
        if (MyGame.difficultyValue >= 2) {
            yield return new WaitForSeconds(4f);
        } else {
            yield return new WaitForSeconds(5);
        }
        boss.isLockNewAction = false;
        yield return null;
    }

    /// <summary>
    /// The target position and angle are fixed when the coroutine starts. The real slash 1.375 s
    /// later lands on that same spot, even if the player has moved.
    /// </summary>
    IEnumerator ISlashSingle(Vector2 pos, float angle) {
        m.FireAdvanced(mBomberSlashPre, "Advance", null, pos, angle, num: 0);
        yield return new WaitForSeconds(1.375f);
        m.FireAdvanced(mBomberSlash, "Advance", null, pos, angle, num: 0);
    }
}
