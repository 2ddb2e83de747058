/*
 * Holds shared constants: Animator parameter IDs hashed once when the class is first used, spine
 * animation names, range values, equipment tags and one cached wait.
 */
using UnityEngine;

public class MyHash : MonoBehaviour
{
    /// <summary>
    /// Passing these int IDs to Animator methods avoids rehashing the string on every call; each
    /// must exactly match a parameter name in the controller.
    /// </summary>
    public static readonly int t_fire = Animator.StringToHash("t_fire");
    public static readonly int t_dead = Animator.StringToHash("t_dead");
    public static readonly int t_stay = Animator.StringToHash("t_stay");
    public static readonly int t_end = Animator.StringToHash("t_end");
    public static readonly int t_On = Animator.StringToHash("t_On");
    public static readonly int t_Off = Animator.StringToHash("t_Off");
    public static readonly int t_beat = Animator.StringToHash("t_beat");
    public static readonly int t_onMove = Animator.StringToHash("t_onMove");
    public static readonly int t_preAction = Animator.StringToHash("t_preAction");
    public static readonly int t_onAction = Animator.StringToHash("t_onAction");
    public static readonly int t_endAction = Animator.StringToHash("t_endAction");
    ///spine動畫名稱
    public static readonly string spineIdle = "idle";
    public static readonly string spineRun = "run";
    public static readonly string spineAttack = "attack";
    public static readonly string spineDead = "dead";
    public static readonly string spineIdleLevel = "idleLevel";
    public static readonly float fpsSaviorRange2D = 40;
    public static readonly float fpsSaviorRange3D = 70;
    public static readonly string equipEmpty01 = "equipEmpty01";
    public static readonly string equipCreStealHeal = "equipCreStealHeal";

    /// <summary>
    /// One instance can be yielded by any number of coroutines, since WaitForSeconds holds only its
    /// duration; reusing it avoids allocating a new wait each time.
    /// </summary>
    public static readonly WaitForSeconds waitMiniSce = new WaitForSeconds(0.1f);
}
