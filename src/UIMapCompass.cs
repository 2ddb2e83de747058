/*
 * Keeps a list of compass tasks but shows only the first, labelled with progress. The Add methods
 * instantiate sample under group and wrap each copy in a CompassTask. Init picks the progress
 * source: a named event trigger counter, or the count of phase-2 tasks. Update polls the counter
 * and, on a change, refreshes the label and plays a completion animation. Update also drives the
 * new-message tip and its delayed beeps.
 */
using DG.Tweening;
using System.Collections;
using System.Collections.Generic;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class UIMapCompass : UIBase
{
    [SerializeField]
    private GameObject sample;
    [SerializeField]
    private Transform group;
    [HeaderAttribute("表演動畫物件")]
    [SerializeField]
    private GameObject completePerformce;
    private RectTransform completePerformceRect;
    [SerializeField]
    private Image completePerformceImage;
    /// <summary>
    /// Order matters, because index 0 is the only task RefreshAndJustShowOne shows.
    /// </summary>
    List<CompassTask> compassTasks = new List<CompassTask>();
    private bool isCountEventTrigger;
    private string currentEventTag;
    /// <summary>
    /// Start replaces this with the anchored position set in the scene.
    /// </summary>
    Vector2 targetPos = new Vector2(-880, 470);
    /// <summary>
    /// The last counter value Update saw. Any difference from eventCounter.count triggers a refresh
    /// and the completion animation.
    /// </summary>
    private int preCountEventTriggerNum;
    EventTriggerCounter eventCounter;
    public GameObject uiMessageCallTip;
    private bool isReadyToSound;
    private float readyToSoundCount;

    public override void Start()
    {
        completePerformceRect = completePerformce.GetComponent<RectTransform>();
        targetPos = completePerformceRect.anchoredPosition;
        completePerformce.SetActive(false);
    }

    public string GetCurrentEventTag()
    {
        return currentEventTag;
    }

    void Update()
    {
        CheckMessageCallTip();

        if(isCountEventTrigger)
        {
            // Any change counts, not only increases. The stored value is updated after the
            // refresh, so one change fires once.
            if(eventCounter!=null && eventCounter.count!=preCountEventTriggerNum)
            {
                RefreshAndJustShowOne();
                preCountEventTriggerNum = eventCounter.count;
                MyGame.m.uiMapCompass.CompletePerformce();
            }
        }   
    }

    private void OnEnable()
    {
        completePerformceImage.color = new Color(1,1,1, 0);
    }

    public void AddElementNoStoryEvent(string compassInfo)
    {
        GameObject tempGo = Instantiate(sample, group);
        CompassTask component = new CompassTask(tempGo.GetComponent<UIMapCompassElement>(), compassInfo);
        compassTasks.Add(component);

        uiMessageCallTip.transform.SetAsLastSibling();
    }

    public void AddElement(string compassInfo,StoryEvent storyEvent)
    {
        GameObject tempGo = Instantiate(sample, group);
        CompassTask component = new CompassTask(tempGo.GetComponent<UIMapCompassElement>(), compassInfo);
        // The story event calls SetAchieve when its UI trigger fires. A talk-triggered event is
        // marked achieved at once.
        storyEvent.OnTriggerUI = component.SetAchieve;

        if (storyEvent.hasTalkTrigger)
        {
            component.SetAchieve(false);
        }

        compassTasks.Add(component);

        uiMessageCallTip.transform.SetAsLastSibling();
    }

    public void Init (string eventTriggerCounterTagName)
    {
        currentEventTag = eventTriggerCounterTagName;

        // If the tag finds no counter, eventCounter is null, and both Update and
        // RefreshAndJustShowOne fall back to the completed-task count.
        if (string.IsNullOrWhiteSpace(currentEventTag))
        {
            isCountEventTrigger = false;
        }
        else
        {
            eventCounter = MyGame.m.storyEventManager.GetEventTriggerCounter(currentEventTag);

            if (eventCounter != null)
            {
                isCountEventTrigger = true;
                preCountEventTriggerNum = eventCounter.count;
            }
        }

        RefreshAndJustShowOne();
    }

    public void RefreshAndJustShowOne()
    {
        foreach (var task in compassTasks)
        {
            task.Hide();
        }
        if(compassTasks != null &&  compassTasks.Count !=0)
        {
            compassTasks[0].Show();
            if (isCountEventTrigger && eventCounter != null)
            {
                // taskNoDisplayNumber passes max 0, so only the text shows. Otherwise, for
                // example, count 2 with needCount 5 shows (2/5).
                if (eventCounter.asset.taskNoDisplayNumber)
                {
                    compassTasks[0].SetProcess(eventCounter.count, 0);
                }
                else
                {
                    compassTasks[0].SetProcess(eventCounter.count, eventCounter.asset.needCount);
                }
            }
            else
            {
                // Without a counter the label counts phase-2 tasks. For example, 1 of 3 tasks
                // achieved shows (1/3) on the first task.
                compassTasks[0].SetProcess(GetCompleteNum(), compassTasks.Count);
            }

            if (GetCompleteNum() == compassTasks.Count)
            {
                compassTasks[0].RefreshBgColor();
            }
        }
    }

    public void CompletePerformce()
    {
        completePerformce.SetActive(true);
        completePerformceImage.color = Color.white;

        // The image starts at the stand's screen x, half a screen height down. It fades to 0.75
        // while moving toward 150 units above the stand's screen position.
        Vector2 worldPoint = Camera.main.WorldToScreenPoint(MyGame.m.stand.transform.position);
        Vector2 localPoint = new Vector3(worldPoint.x, -Screen.height * 0.5f, 0);
        targetPos = worldPoint;

        completePerformceRect.anchoredPosition = localPoint;
        completePerformceImage.DOFade(0.75f, 1);
        completePerformceRect.DOMove(new Vector3(worldPoint.x, worldPoint.y + 150f, 0), 0.8f);

        Debug.Log("劇情-上");

        StartCoroutine(ICompletePerformce());
    }

    public IEnumerator  ICompletePerformce()
    {
        yield return new WaitForSeconds(1.5f);
        Debug.Log("劇情-下");
        // After 1.5 s the image fades out while moving to x 0 at screen height. Every task is
        // refreshed and its t_performe trigger fired 0.5 s later, before the 1.3 s move ends.
        targetPos = new Vector2(0, Screen.height); ;
        completePerformceImage.DOFade(0 , 1);
        completePerformceRect.DOMove(new Vector3(targetPos.x, targetPos.y,0), 1.3f);
        yield return new WaitForSeconds(0.5f);


        foreach (var task in compassTasks)
        {
            task.RefreshBgColor();
            task.TriggerAnim("t_performe");
        }
    }

    void CheckMessageCallTip()
    {
        // The tip is hidden and the beep timer reset outside story mode, while movement is locked,
        // while the in-game menu is open, or when not in game.
        if (!MyGame.m.isStoryMode
            || MyGame.m.stand.isLockMoveControll
            || MyGame.m.uiInGameMenu.isOpen
            || !MyGame.isInGame)
        {
            uiMessageCallTip.SetActive(false);
            readyToSoundCount = 0;
            return;
        }

        // ReadyToTipSound arms a one-second delay. Any failed check above resets the count, so the
        // beeps start only after a full second that passes those checks.
        if (isReadyToSound)
        {
            readyToSoundCount += Time.deltaTime;

            if (readyToSoundCount>1)
            {
                // Started by name, so the string must match the coroutine method's name.
                StartCoroutine("IReadyToTipSound");
                isReadyToSound = false;
            }
        }

        uiMessageCallTip.SetActive(MyGame.m.uiMessageCall.IsHasNewMessage());
        uiMessageCallTip.transform.SetAsLastSibling();
    }

    public void ReadyToTipSound()
    {
        isReadyToSound = true;
        readyToSoundCount = 0;
    }

    IEnumerator IReadyToTipSound()
    {
        SoundManager.m.Play("scene_computerBi", true);
        yield return new WaitForSeconds(0.33f);
        SoundManager.m.Play("scene_computerBi", true);
        yield return new WaitForSeconds(0.33f);
        SoundManager.m.Play("scene_computerBi", true);
        yield return new WaitForSeconds(1.5f);
        SoundManager.m.Play("scene_computerBi", true);
        yield return new WaitForSeconds(0.33f);
        SoundManager.m.Play("scene_computerBi", true);
        yield return new WaitForSeconds(0.33f);
        SoundManager.m.Play("scene_computerBi", true);
    }

    public void Clear()
    {
        for (int i = 0; i < compassTasks.Count; i++)
        {
            // Destroys each task's instantiated element before the list is emptied.
            Destroy(compassTasks[i].bindObject);
        }
        compassTasks.Clear();
        eventCounter = null;
        isCountEventTrigger = false;
        currentEventTag = null;
        preCountEventTriggerNum = 0;
    }

    public void ClearTask()
    {
        Clear();
        // With the list now empty, RefreshAndJustShowOne skips its display step.
        RefreshAndJustShowOne();
    }

    int GetCompleteNum()
    {
        int completeNum = 0;

        foreach (var task in compassTasks)
        {
            if(task.GetCurrentPhase() == 2) { completeNum++; }
        }

        return completeNum;
    }


}
