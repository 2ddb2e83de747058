/*
 * Runs the option menu used in story chapters, conversations and in-run prompts, and also holds
 * the battle-result text fields. Init lays out the backdrop for the chosen prompt type, then
 * reuses or creates an option element for each string and places them under that type's parent. It
 * gives the active options to the shared select manager and stores a callback. Start routes the
 * manager's confirm to HasSelect, which calls the callback once and then locks the menu until the
 * next Init.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class UIAskSelect : UIBase {
    /// <summary>
    /// Grows as needed and never shrinks; elements beyond the current option count stay under their
    /// parent but are left out of currentActiveOptions.
    /// </summary>
    [HideInInspector] public List<UICustomOptionElement> pool = new List<UICustomOptionElement>();
    [SerializeField] private UICustomOptionElement sample;
    [SerializeField] private UICommonSelectManager uiCommonSelectManager;
    [SerializeField] private Transform chapterSubAxis;
    [SerializeField] private RectTransform commonRectAxis;//標準editor座標為(0,0)
    [SerializeField] private Transform talkingSubAxis;

    [SerializeField] private GameObject frame;
    [HideInInspector] public List<UICustomOptionElement> currentActiveOptions = new List<UICustomOptionElement>();

    [Header("結算標題")]
    public TextMeshProUGUI titleName;
    [Header("耗時")]
    public TextMeshProUGUI resultCostTime;
    [Header("受傷次數")]
    public TextMeshProUGUI resultHurtedCount;
    [Header("接關次數")]
    public TextMeshProUGUI resultContinueCount;
    [Header("評價")]
    public TextMeshProUGUI resultFinal;
    public Animator[] resultItemAnim;
    public Animator resultFinalAnim;
    public Animator[] logAnim;//0:名稱 1:時間 2:次數 3:受傷
    /// <summary>
    /// Set to the option count, and Update wraps currentSelect within 0..currentNumMax inclusive.
    /// </summary>
    private int currentNumMax;//最大選項限制
    private int currentSelect;
    private int preSelect;
    private StoryObject currentStoryObject;
    private StoryEvent currentStoryEvent;
    /// <summary>
    /// Cleared after it is called once, so a stored callback can only fire a single time.
    /// </summary>
    public Action<int, StoryEvent, StoryObject> OnSelectEndOnce;
    /// <summary>
    /// Set by HasSelect and cleared by Init; while it is set, Update ignores input and a repeated
    /// confirm is rejected.
    /// </summary>
    private bool isLock;

    public TextMeshProUGUI anotherTip;

    [Header("場景選項時的背景")]
    public Image questionBg;

    public TextMeshProUGUI levelName;
    public GameObject levelNameGroup;

    const float delayTime = 0.5f;//決定後下一個選單延遲時間

    public override void Start() {
        // Confirming in the shared select manager leads here, with the manager's own highlighted
        // index as the result.
        uiCommonSelectManager.DoOption = EnterExecuteSelectOption;
        MyGame.m.uiAskSelect.anotherTip.enabled = false;
        base.Start();
    }
    IEnumerator IUnFreeze() {
        yield return new WaitForSeconds(delayTime);
        MyControll.m.isBlockBtn = false;
    }
        

    public void EnterExecuteSelectOption(){
        HasSelect(uiCommonSelectManager.GetSelectIndex());
    }

    /// <summary>
    /// Keeps its own index with wraparound: Down past currentNumMax goes to 0, and Up below 0 goes
    /// to currentNumMax.
    /// </summary>
    private void Update(){
        if (isLock)
            return;
        if (currentSelect != preSelect){
            preSelect = currentSelect;
        }
        if(MyControll.m.ClickButton(BtnKey.Down)){
            currentSelect+=1;
            if (currentSelect > currentNumMax){
                currentSelect = 0;
            }
        }
        if (MyControll.m.ClickButton(BtnKey.Up)){
            currentSelect-=1;
            if (currentSelect < 0){
                currentSelect = currentNumMax;
            }
        }
    }

    public void SwitchBG(bool isShowBG) {
        frame.SetActive(isShowBG);
    }

    /// <summary>
    /// Blocks all buttons globally and releases them delayTime (0.5 s) later, so the press that
    /// closed one menu does not reach the next.
    /// </summary>
    public void FreezeShort(){
        MyControll.m.isBlockBtn = true;
        StartCoroutine(IUnFreeze());
    }
    public void Init(AskSelectType askSelectType,string[] optionContent, Action<int,StoryEvent, StoryObject> action, bool isShowBG=true,StoryEvent storyEvent=null, StoryObject storyObject=null) {
        //是否包含BG
        SwitchBG(isShowBG);
        preSelect = -1;
        currentSelect = 0;
        
        // Also serves as the wrap limit used by Update.
        currentNumMax = optionContent.Length;
        //決定尺寸底
        switch (askSelectType) {
            case AskSelectType.Chapter:
                questionBg.rectTransform.anchoredPosition = new Vector2(0f, -115f);
                questionBg.color = new Color(0.15f,0.15f,0.15f,0.5f);
                break;
            case AskSelectType.Common:
                // Common resets the anchor to the origin, and the backdrop is placed 95 units
                // above it.
                commonRectAxis.anchoredPosition = new Vector2(0f, 0f);
                questionBg.rectTransform.anchoredPosition = commonRectAxis.anchoredPosition + new Vector2(0, 95f);
                questionBg.color = new Color(0.15f, 0.15f, 0.15f, 0.8f);
                break;
            case AskSelectType.Executing:
                commonRectAxis.anchoredPosition = new Vector2(0f, -300f);
                break;
        }

        for (int i = 0; i < optionContent.Length; i++){
            if (i >= pool.Count){
                UICustomOptionElement element = null;
                element = GameObject.Instantiate(sample, uiCommonSelectManager.transform);
                // Executing prompts pass keys that are looked up in the "langUI" language table,
                // while other types display their strings as given.
                if (askSelectType == AskSelectType.Executing){
                    element.SetText(MyGame.m.resDataBase.GetLanguageAssetData("langUI", optionContent[i]));
                }
                else if (askSelectType == AskSelectType.Common || askSelectType == AskSelectType.Chapter){
                    element.SetText(optionContent[i]);
                }
                pool.Add(element);

            }else{
                if (askSelectType == AskSelectType.Executing) {
                    pool[i].SetText(MyGame.m.resDataBase.GetLanguageAssetData("langUI", optionContent[i]));
                }
                else if (askSelectType == AskSelectType.Common || askSelectType == AskSelectType.Chapter) {
                    pool[i].SetText(optionContent[i]);
                }

            }

        }//foreach end.
        // Every pooled element is moved, including unused ones, so all of them share the parent of
        // the current prompt type.
        switch (askSelectType) {
            case AskSelectType.Chapter:
                foreach (UICustomOptionElement e in pool){
                    e.transform.parent = chapterSubAxis;
                }
                break;
            case AskSelectType.Common:
                foreach (UICustomOptionElement e in pool) {
                    e.transform.parent = talkingSubAxis.transform;
                }
                break;
            case AskSelectType.Executing:
                foreach (UICustomOptionElement e in pool) {
                    e.transform.parent = uiCommonSelectManager.transform;
                }
                break;
        }

        //獲取激活列表
        currentActiveOptions.Clear();
        for (int i=0;i<pool.Count;i++){
            if (i < optionContent.Length){
                currentActiveOptions.Add(pool[i]);
            }
        }
        // The manager receives only the first optionContent.Length elements, in creation order.
        uiCommonSelectManager.RefreshOptionElements(currentActiveOptions.ToArray());//刷新選項目標
        uiCommonSelectManager.Lock();

        MyGame.m.uiAskSelect.ShowExecuteOption();

        //問題底圖啟用
        if (askSelectType == AskSelectType.Chapter || askSelectType == AskSelectType.Common) {
            //聊天底圖
            if(askSelectType == AskSelectType.Common) {
                // Backdrop height and position are based on pool.Count. With 3 elements, y = 46*2
                // + 95 = 187 and the height is 92*3 + 95 = 371.
                questionBg.rectTransform.anchoredPosition =
                    commonRectAxis.anchoredPosition + new Vector2(0, 46 * (pool.Count-1) + 95);
            }
            questionBg.rectTransform.sizeDelta = new Vector2(780, 92*pool.Count+95);
            questionBg.enabled = true;
        }
            


        // With exactly three options, the middle one (index 1) is selected by default.
        if (currentActiveOptions.Count == 3){
            Debug.LogError("臨時作法:強制預設第二個選項");
            uiCommonSelectManager.AssignSelectIndex(1);
        }

        //指派動作
        currentStoryEvent = storyEvent;
        currentStoryObject = storyObject;
        OnSelectEndOnce = action;
        // Unlocking here is what allows input and HasSelect again after the previous choice.
        isLock = false;
    }

    //清除吃關戰場的log訊息
    public void ClearBattleLog() {
        titleName.text = "";
        resultCostTime.text = "";
        resultHurtedCount.text = "";
        resultContinueCount.text = "";
        resultFinal.text = "";
        levelName.text = "";
        levelNameGroup.SetActive(false);
        // Re-triggers each result item's animation after the text is cleared.
        for (int i = 0; i < MyGame.m.uiAskSelect.resultItemAnim.Length; i++) {
            resultItemAnim[i].SetTrigger("t_action");
        }
    }

    public override void Open() {
        talkingSubAxis.gameObject.SetActive(true);
        chapterSubAxis.gameObject.SetActive(true);
        this.questionBg.gameObject.SetActive(true);
        base.Open();

    }

    /// <summary>
    /// Clears the result texts, hides every pooled option and the shared parents, then closes
    /// through the base.
    /// </summary>
    public override void Close() {
        ClearBattleLog();
        foreach (UICustomOptionElement e in pool) {
            e.gameObject.SetActive(false);
        }
        this.levelNameGroup.SetActive(false);
        talkingSubAxis.gameObject.SetActive(false);
        chapterSubAxis.gameObject.SetActive(false);
        this.questionBg.gameObject.SetActive(false);
        this.anotherTip.enabled = false;

        Hide();
        base.Close();
    }
    public void ShowExecuteOption(){
        uiCommonSelectManager.ShowOption();
    }
    public void HideExecuteOption(){
        uiCommonSelectManager.HideOption();
        this.questionBg.enabled = false;
    }
    /// <summary>
    /// If the callback is null, the menu is still hidden and locked.
    /// </summary>
    public void HasSelect(int result){
        if (isLock){
            Debug.LogFormat("明明按下了 卻又被玩家按了一次？因此阻止,result:{0}",result);
            return;
        }
        Debug.LogFormat("result:{0}", result);
        if (OnSelectEndOnce != null){
            OnSelectEndOnce(result,currentStoryEvent,currentStoryObject);
            OnSelectEndOnce = null;
        }
        Hide();
        isLock = true;
    }
}
