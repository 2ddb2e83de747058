/*
 * Repeatedly fires a bomber while the player is within 30 units of this object. Invoke calls
 * alternate: Action fires or skips, ActionEnd waits coldTime and calls Born, and Born waits
 * readyToAttackDelay and calls Action again. After the first shot the period is coldTime +
 * readyToAttackDelay, for example 2 + 1 = 3 s. When the player is out of range, the cycle keeps
 * going and only skips the shot.
 */
using UnityEngine;

public class SceneTeleplotSupportSummonBomber : MonoBehaviour
{
    public bool isRandomPos;
    public float randomRange;

    private Vector2 originPos;

    public string bomberTag;
    public string bulletTag;

    [Header("起始的延遲時間")]
    public float firstDelay;
    [Header("復活後多少時間後攻擊")]
    public float readyToAttackDelay;
    [Header("死亡後多久復活")]
    public float coldTime;
    [Header("bullet存活時間")]
    public float bulletLifeTime;

    private bool hasInit;

    private void OnEnable()
    {
        if (!hasInit)
        {
            // The home position is stored once, so every shot and every reset refers to the
            // position the object had when it was first enabled.
            originPos = transform.position;
            hasInit = true;
        }
        Invoke("Action", firstDelay);
    }

    private void OnDisable()
    {
        // Clearing pending invokes means a later OnEnable starts one fresh chain from firstDelay
        // instead of adding a second chain.
        CancelInvoke();
    }

    private void Born()
    {
        Invoke("Action", readyToAttackDelay);

    }

    private void Action()
    {
        // The Vector3 positions convert to Vector2, so only x and y count toward the 30-unit
        // range.
        if (Vector2.Distance(MyGame.m.stand.transform.position, transform.position) < 30)
        {
            Vector2 firePos = originPos;
            if (isRandomPos)
            {
                // With isRandomPos set, each shot picks a fresh position from the circle of radius
                // randomRange around the home position. The object itself is not moved there.
                firePos = AngleTool.GetRandomCircleRangePos(randomRange, originPos);
            }
            MyGame.m.toolLoadMusicLevel.CreateFireAdvancedDirect(bomberTag, "Advance", bulletTag, firePos, 0, 1, 0, 0, bulletLifeTime, 0, 0, 0, 0, 1);
            transform.position = originPos;
        }
        ActionEnd();
    }

    private void ActionEnd()
    {
        Invoke("Born", coldTime);
    }
}
