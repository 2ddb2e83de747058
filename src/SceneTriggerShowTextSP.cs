/*
 * One-time staged reveal of several child texts. At start, each child TextMeshPro gets its
 * language text from tags. On triggering, a coroutine waits 1.5 s and then plays each child
 * animator's "t_On" in hierarchy order, pausing delays[i] after each. The camera focus, red flash
 * and shake run only while the story event triggerEventTag has not yet been recorded; the sequence
 * then refreshes that counter.
 */
using Cinemachine;
using System.Collections;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class SceneTriggerShowTextSP : SceneTriggerBase
{
    private Animator[] animators;
    private TextMeshPro[] contents;
    private bool hasAnimOn;
    public string[] tags;
    public float[] delays;
    public Transform lookAtObj;
    public string triggerEventTag;

    protected override void Start()
    {
        base.Start();
        // Children are gathered in hierarchy order. The loop below needs at least tags.Length text
        // children, and the reveal needs as many animators and delays entries as there are text
        // children.
        contents = base.GetComponentsInChildren<TextMeshPro>();
        animators = base.GetComponentsInChildren<Animator>();
        for (int i = 0; i < tags.Length; i++)
        {
            contents[i].text = MyGame.m.resDataBase.GetLanguageAssetData("langSceneDrama",tags[i]);
        }
    }

    private void OnEnable()
    {
        if (hasAnimOn)
        {
            Trigger();
        }
    }

    public override bool Trigger()
    {
        if (CheckTrigger())
        {
            hasAnimOn = true;
            StartCoroutine(IAutoShow());
            return true;
        }
        else { return false; }
    }

    IEnumerator IAutoShow()
    {
        // The done-state is read once at the start. The refresh later in this run does not change
        // the branches below, so the first run keeps its full effects to the end.
        var isDoneOnce = MyGame.m.storyEventManager.CheckTriggerHasDone(triggerEventTag);

        if (!isDoneOnce)
        {
            MyGame.m.stand.standStory.SwitchScanTalkMode(true);
            MyGame.m.stand.isLockMoveControll = true;
            MyGame.m.cameraFollow.SetFollow(lookAtObj);
        }

        if (!isDoneOnce)
        {
            MyGame.m.uiTransferBG.FlashLoop(GameCommonColor.redFlashColorAlpha, 3f); 
        }

        yield return new WaitForSeconds(1.5f);
        for (int i = 0; i < contents.Length; i++)
        {
            Debug.Log(contents.Length);
            animators[i].SetTrigger("t_On");
            // For example, delays { 0.5, 1 } make the counter refresh about 1.5 + 0.5 + 1 = 3 s
            // after the trigger.
            yield return new WaitForSeconds(delays[i]);
        }
        if (!isDoneOnce)
        {
            MyGame.m.uiTransferBG.Flash(GameCommonColor.whiteFlashColor, 0.5f);
        }

        string[] eventTags = new string[]
{
            triggerEventTag
};
        // Refreshing this counter makes later runs skip the camera focus, flashes and shake.
        MyGame.m.storyEventManager.RefreshCounter(eventTags);

        if (!isDoneOnce)
        {
            ShakeManager.LoopShakeSet(2, 10, 0.5f);
            ShakeManager.LoopShakeOn(true);
            yield return new WaitForSeconds(1);
            ShakeManager.LoopShakeOff();
        }

    }

}
