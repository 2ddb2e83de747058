/*
 * Hands a fixed pool of UIValueBar widgets out to transforms. SetTarget(true, …) gives the first
 * bar with no target to the transform with a vertical offset, and SetTarget(false, …) plays the
 * off animation on the bar tracking that transform and releases it after a delay. If every bar is
 * busy, a new request is ignored. Clear resets all bars at once.
 */
using UnityEngine;

public class UIFocusManager : MonoBehaviour
{
    public UIValueBar[] uiValueBars;
    public void SetTarget(bool b, Transform transform, float adjustYaxis = 0)
    {
        if (b)
        {
            foreach (UIValueBar uIValueBar in uiValueBars)
            {
                if (uIValueBar.GetTarget() == null)
                {
                    uIValueBar.Show();
                    uIValueBar.TriggerAnim("t_On");
                    uIValueBar.SetTarget(transform, new Vector2(0, adjustYaxis));
                    break;
                }
            }
        }
        else
        {
            foreach (UIValueBar uIValueBar in uiValueBars)
            {
                if (uIValueBar.GetTarget() == transform)
                {
                    uIValueBar.TriggerAnim("t_Off");
                    uIValueBar.DelayReleaseTarget();
                    break;
                }
            }
        }
    }
    private void Update()
    {
        // Each frame only the first idle bar found gets the off trigger, even when several are
        // idle.
        foreach (UIValueBar uIValueBar in uiValueBars)
        {
            if (uIValueBar.GetTarget() == null)
            {                
                uIValueBar.TriggerAnim("t_Off");
                break;
            }
        }
    }
    public void Clear()
    {
        foreach (UIValueBar uIValueBar in uiValueBars)
        {
            uIValueBar.SetTarget(null);
            uIValueBar.TriggerAnim("t_Off");
        }
    }
}
