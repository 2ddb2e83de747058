/*
 * Draws name tags over story objects using pooled UI elements. ShowAllNpcNames puts every pooled
 * tag to sleep, then handles each interactive object that has been found and stands within 30
 * units of MyGame.m.stand. For each one it reuses the tag keyed by the object's instance ID, or
 * creates a new tag and fills it from the object's fields. The debugForStop toggle turns the show
 * methods into no-ops.
 */
using UnityEngine;
using UnityEngine.UI;
public class UINpcNameManager : UIBase
{
    public CommonPool pool;
    /// <summary>
    /// Hidden from the inspector and reset in Awake, so it always starts false.
    /// </summary>
    [HideInInspector]
    public bool debugForStop = false;
    private void Awake()
    {
        debugForStop = false;
    }
    public void DebugForStop()
    {
        debugForStop = !debugForStop;
        // Toggling also puts every tag to sleep at once.
        pool.AllSleep();
    }
    public void ShowAllNpcNames(StoryObject[] objects)
    {
        if (debugForStop)
        {
            return;
        }
        pool.AllSleep();
        foreach (StoryObject t in objects)
        {
            if (t.IsCanInteractive())
            {
                CommonPoolElement pained = pool.FindMatchElementHasAwake(t.gameObject.GetInstanceID());
                // Objects not yet found, or 30 or more units away, lose their tag. For example, at
                // 29.9 units the tag shows, and at 30 it does not.
                if (!t.HasFound || Vector2.Distance(t.transform.position, MyGame.m.stand.transform.position) >= 30)
                {
                    if (pained != null)
                    {
                        pained.SetActive(false);
                    }
                    continue;
                }
                if (pained == null)
                {
                    pained = pool.Create();
                    // The instance ID is the key that later calls use to find this tag.
                    pained.SetID(t.gameObject.GetInstanceID());
                    pained.GetUIValueBar().CancelStartFunction();
                    pained.GetUIValueBar().SetTarget(t.transform, t.adjustNpcNameTagAxis);
                    pained.GetUIValueBar().SetText(t.uiNpcName);
                    pained.GetUIValueBar().SetImagePos(t.adjustNpcNameIconPos);
                    pained.GetUIValueBar().SetImageByTriggerType(t.storyObjectTriggerType);
                    pained.GetUIValueBar().SwitchImage(true);
                    pained.GetUIValueBar().SwitchImageSub(true);
                    // In 3D view, a tag created 10 or more units away hides its text but keeps its
                    // icon. This check runs only when the tag is created.
                    if (MyGame.m.cameraFollow.is3DViwe)
                    {
                        if (Vector2.Distance(t.transform.position, MyGame.m.stand.transform.position) >= 10)
                        {
                            pained.GetUIValueBar().HideText();
                        }
                    }
                }
                pained.SetActive(true);
            }
        }
    }
    public void HideAllNpcNames()
    {
        pool.AllSleep();
    }
    public void HideAllNpcIcon()
    {
        if (debugForStop)
        {
            return;
        }
        foreach (CommonPoolElement t in pool.GetActivedObjects())
        {
            t.GetUIValueBar().SwitchImage(false);
            t.GetUIValueBar().SwitchImageSub(false);
        }
    }

    /// <summary>
    /// Creates a fresh tag without setting an ID, so ShowAllNpcNames's lookup will not match it,
    /// and shows it directly.
    /// </summary>
    public void ShowSingleFocus(StoryObject storyObject)
    {
        if (debugForStop)
        {
            return;
        }
        CommonPoolElement pained = pool.Create();
        pained.GetUIValueBar().CancelStartFunction();
        pained.GetUIValueBar().SetTarget(storyObject.transform, storyObject.adjustNpcNameTagAxis);
        pained.GetUIValueBar().SetText(storyObject.uiNpcName);
        pained.GetUIValueBar().SetImagePos(storyObject.adjustNpcNameIconPos);
        pained.GetUIValueBar().SetImageByTriggerType(storyObject.storyObjectTriggerType);
        pained.GetUIValueBar().SwitchImage(true);
        pained.GetUIValueBar().SwitchImageSub(true);
        pained.GetUIValueBar().Show();
    }
    public override void Close()
    {
        // Closing hides all tags, even when debugForStop is set.
        HideAllNpcNames();
        base.Close();
    }
}
