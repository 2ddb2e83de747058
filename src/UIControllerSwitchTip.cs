/*
 * Shows the pad icon for a controller or the keyboard icon otherwise, and fires the animator's
 * t_trigger on every call.
 */
using UnityEngine;
using UnityEngine.UI;

public class UIControllerSwitchTip : UIBase
{
    public Image pad;
    public Image keyboerd;
    public Animator animator;

    public override void Start()
    {

    }
    public void Tirgger(bool isController)
    {
        if (isController)
        {
            keyboerd.enabled = false;
            pad.enabled = true;
        }
        else
        {
            keyboerd.enabled = true;
            pad.enabled = false;
        }

        animator.SetTrigger("t_trigger");
    }
}
