/*
 * An entity with optional animators and a flip axis; Dead destroys the GameObject.
 */
using DG.Tweening;
using UnityEngine;

public class EnityInBattle : Enity
{
    [Header("可加可不加")]
    public Animator animatorMain;

    public Animator[] animatorSub;

    [Header("可加可不加")]
    public Transform axis;

    [Header("是否會觸發玩家的outline")]
    public bool isHasOutlineColl;

    [Header("BOSS行為控制(非必要)")]
    public EnityBossMove enityBossMove;

    public void TriggerAnim(string tagName)
    {
        animatorMain.SetTrigger(tagName);
    }

    public void Flip(bool isFlip)
    {
        if (isFlip)
        {
            // Assigning a Vector2 overwrites the whole axis scale: x becomes -1 or 1, y becomes 1
            // and z becomes 0.
            axis.localScale = new Vector2(-1f, 1f);
        }
        else
        {
            axis.localScale = new Vector2(1f, 1f);
        }
    }

    public void TriggerSubAnim(string tagName, int index)
    {
        animatorSub[index].SetTrigger(tagName);
    }

    public override void Dead()
    {
        Destroy(gameObject);
        base.Dead();
    }
}
