/*
 * Floating tip text. In normal mode, Trigger plays "t_On" and fills the text from the language
 * tables. The text can be shown on enable, or restored after a re-enable. In auto-recycle mode,
 * Update alternates hidden and shown phases of sleepingTime and keeppingTime seconds.
 * CancelTrigger hides the text and reopens the gate, so the next Trigger can pass CheckTrigger
 * again.
 */
using Cinemachine;
using InControl;
using Sirenix.OdinInspector;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class SceneTriggerShowText : SceneTriggerBase
{
    public Animator animator;
    public TextMeshPro textMeshTittle;
    public TextMeshPro textMeshContent;
    public string tittleTagName;
    private bool hasAnimOn;
    [Header("自動循環顯示不")]
    public bool isAutoRecycle;
    [EnableIf("isAutoRecycle")]
    public int keeppingTime;
    [EnableIf("isAutoRecycle")]
    public int sleepingTime;
    private float count;
    private float time;
    private bool isAutoShowing;
    [Header("自動顯示座標")]
    public bool isAutoPositionText;

    [Header("不需要碰撞觸發，直接觸發")]
    [EnableIf("@isAutoRecycle == false")]
    public bool isTriggerOnAwake;
    public string originTag;

    private void Awake()
    {
        // If originTag is empty, the content's starting text is used as the language key. This is
        // read in Awake, before Trigger overwrites the text.
        if (string.IsNullOrEmpty(originTag))
        {
            originTag = textMeshContent.text;
        }
    }
    protected override void Start()
    {
        base.Start();
    }

    protected override void Update()
    {
        // When auto-recycle is off, this early return also skips base.Update.
        if (!isAutoRecycle) { return; }
        
        count += Time.deltaTime;
        // OnEnable starts the text hidden with time = sleepingTime. With sleeping 3 and keeping 5,
        // the text stays hidden 3 s, shows for 5 s, hides for 3 s, and so on.
        if (count > time)
        {
            count = 0;
            if (isAutoShowing)
            {
                time = sleepingTime;
                CancelTrigger();
                isAutoShowing = false;
            }
            else
            {
                time = keeppingTime;
                Trigger();
                isAutoShowing = true;
            }
        }

        base.Update();
    }

    private void OnEnable()
    {
        if (isAutoRecycle)
        {
            isAutoShowing = false;
            time = sleepingTime;
            return;
        }
        if (isTriggerOnAwake)
        {
            Trigger();
        }
        // The Animator loses its state when disabled, so text that was showing is triggered again
        // here. Whether it actually replays depends on CheckTrigger.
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
            animator.SetTrigger("t_On");
            if (isAutoPositionText)
            {
                // The position is shown in units of ten, rounded up. For example, (23, 41) shows
                // as "[ 3 , 5 ]".
                textMeshContent.text = string.Format("[ {0} , {1} ]", Mathf.Ceil(transform.position.x / 10f),Mathf.Ceil(transform.position.y / 10f));
            }
            else
            {
                if (textMeshTittle != null)
                {
                    textMeshTittle.text = MyGame.m.resDataBase.GetLanguageAssetData("langUI", "uiInGameSceneTipTittle");
                }
                // tittleTagName, when set, overrides the key captured in Awake.
                if (string.IsNullOrEmpty(tittleTagName))
                {
                    textMeshContent.text = MyGame.m.resDataBase.GetLanguageAssetData("langSceneDrama", originTag);
                }
                else
                {
                    textMeshContent.text = MyGame.m.resDataBase.GetLanguageAssetData("langSceneDrama", tittleTagName);
                }
            }
            return true;
        }
        else { return false; }
    }

    public override void CancelTrigger()
    {
        hasAnimOn = false;
        animator.SetTrigger("t_Off");
        CancelHasTrigger();
    }
}
