/*
 * Acts as one slot in a horizontally scrolling level picker. Each slot holds an index into
 * posHorizons, and index 3 is the center. IndexAdd shifts that index with wraparound and sets
 * highlight triggers, MoveTo starts a SmoothDamp slide, and RefreshNum derives the slot's level
 * from the center level. Each frame, Update gates the button on selection and story-event state,
 * finishes slides, and fades and scales the slot by its distance from x = 0. Init must run first
 * because it caches the components and the position table.
 */
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class UIVisibelLevelElement : MonoBehaviour
{
    public TextMeshProUGUI levelNumber;
    public Image icon;
    public Image bgFill;
    public Image bgHeighlight;

    //關卡選擇專屬電話通話事件雛形
    const string baseTalkTagName = "event_phone_level";
    //因為每個物件分數不同，實際關卡選擇專屬的通話資訊會在Init之後獲得，並且每次有被選到時都會更新
    string currentTalkTagName;


    private RectTransform rectTransform;
    private CanvasGroup canvasGroup;
    private Animator animator;
    private Vector2 targetPos;
    private Vector2 currentVelocity;
    [HideInInspector] public Button button;
    private bool isActiveMoving;
    private int index;
    private int preIndex;
    private float[] posHorizons;
    private bool isMoveToRight;
    /// <summary>
    /// True while a slide runs opposite to the scroll direction, which happens when the slot wraps
    /// from one end to the other. RefreshAlpha hides the slot during that slide.
    /// </summary>
    private bool isReverse;
    /// <summary>
    /// Once set, this stays true for the instance, so after the first unlock the story-event check
    /// no longer locks the button.
    /// </summary>
    private bool isUnlockFastEnter;
    public int currentSelectLevelIndex;
    private int levelSum;
    public System.Action bottonClick;
    public Image talkLockIcon;
    private bool isSelecting;

    public void Init(int num,int i,float[] inputPosHorizons,int levelSum)
    {
        index = i;
        this.levelSum = levelSum;
        rectTransform = GetComponent<RectTransform>();
        canvasGroup = GetComponent<CanvasGroup>();
        animator = GetComponent<Animator>();
        button = GetComponent<Button>();
        button.interactable = false;
        posHorizons = inputPosHorizons;

        // The lambda reads bottonClick at click time, so it must be assigned before the first
        // click.
        button.onClick.AddListener(()=> { bottonClick(); });
        SetPos();
    }

    public bool IsCenter()
    {
        if(index == 3)
        {
            return true;
        }
        return false;

    }

    /// <summary>
    /// num is the center level, and each slot subtracts its distance from the center: center 12
    /// gives the slot at index 1 the level 10. The label pads to three digits, so 7 becomes 007 and
    /// 42 becomes 042.
    /// </summary>
    public void RefreshNum(int num)
    {       
        num = num - (3 - index);

        if (num >= 100)
        {
            levelNumber.text = "" + num;
        }
        else if (num >= 10)
        {
            levelNumber.text = "0" + num;
        }
        else
        {
            levelNumber.text = "00" + num;
        }

        // Levels up to 10 get one leading zero in the talk tag: 5 gives event_phone_level05, and
        // 25 gives event_phone_level25.
        if (num > 10)
        {
            currentTalkTagName = baseTalkTagName + num;
        }
        else
        {
            currentTalkTagName = baseTalkTagName + "0" + num;
        }

        currentSelectLevelIndex = num;
        LevelAssetData levelData = MyGame.m.resDataBase.GetLevelAssetDataByIndex(currentSelectLevelIndex);

        if(levelData != null)
        {
            icon.sprite = levelData.sprite;
            bgFill.color = levelData.spriteBgColor;
            bgHeighlight.color = levelData.spriteBgColor;
        }

    }

    public void Selected()
    {
        Debug.Log(currentTalkTagName);
        string[] talkTags = new string[] { currentTalkTagName };
        MyGame.m.storyEventManager.RefreshCounter(talkTags);
        isSelecting = true;
    }

    void Update()
    {
        //只有在每次遊戲登入時都沒有任何事件時，開放鎖定
        if ((MyGame.m.storyEventManager.CheckCurrentStoryEvent() == false || isUnlockFastEnter) && IsCenter() && isSelecting == true)
        {
            // The button unlocks only on the center slot after Selected. Off-center slots also
            // hide the lock icon.
            button.interactable = true;
            talkLockIcon.gameObject.SetActive(false);
            isUnlockFastEnter = true;
        }
        else
        {
            button.interactable = false;
            if (IsCenter())
            {
                talkLockIcon.gameObject.SetActive(true);
            }
            else
            {
                talkLockIcon.gameObject.SetActive(false);
            }
        }

        if (isActiveMoving)
        {
            //移动物件.Transform到某个座標位置
            rectTransform.anchoredPosition = Vector2.SmoothDamp(rectTransform.anchoredPosition, targetPos, ref currentVelocity, 0.2f);

            // Within 0.25 units the slide snaps to the exact target and ends, because SmoothDamp
            // only approaches it.
            if (Vector2.Distance(rectTransform.anchoredPosition, targetPos) < 0.25f)
            {
                SetPos();
            }
        }

        RefreshAlpha();
        RefreshSize();
    }

    public void RefreshAlpha()
    {
        if (isReverse)
        {
            canvasGroup.alpha = 0;
            return;
        }

        // Slots whose level falls outside 0 to levelSum - 1 are invisible. Otherwise alpha falls
        // linearly from 1 at x = 0 to 0 at the last posHorizons entry: with a last entry of 600, x
        // = -150 gives 0.75.
        if(currentSelectLevelIndex< 0 || currentSelectLevelIndex > levelSum - 1)
        {
            canvasGroup.alpha = 0;
            return;
        }

        float absoluteDistance = Mathf.Abs(rectTransform.anchoredPosition.x);
        float endDistance = posHorizons[posHorizons.Length - 1];
        float ratio = Mathf.Lerp(1, 0, absoluteDistance / endDistance);
        canvasGroup.alpha = ratio;
    }

    public void RefreshSize()
    {
        // Only slots within 150 units of the center grow. Scale runs from 2 at x = 0 down to 1 at
        // ±150, so x = 75 gives 1.5.
        if (rectTransform.anchoredPosition.x > 150 || rectTransform.anchoredPosition.x < -150)
        {
            rectTransform.transform.localScale = new Vector2(1f, 1f);
            return;
        }

        float absoluteDistance = Mathf.Abs(rectTransform.anchoredPosition.x);
        int scaleRange = 150;
        float ratio = Mathf.Lerp(2, 1, absoluteDistance / scaleRange);
        rectTransform.transform.localScale = new Vector2(ratio, ratio);
    }


    /// <summary>
    /// Clears isSelecting, so the button stays locked until Selected runs again. Overflow lands
    /// exactly on 0 and underflow exactly on the last index: with 7 positions, index 6 plus 1 gives
    /// 0.
    /// </summary>
    public void IndexAdd(int add)
    {
        isSelecting = false;
        if (add > 0)
        {
            isMoveToRight = true;
        }
        else
        {
            isMoveToRight = false;
        }
        preIndex = index;
        index += add;

        if (index > posHorizons.Length - 1)
        {
            index = 0;
        }
        else if (index < 0)
        {
            index = posHorizons.Length - 1;
        }

        if (index == 3)
        {
            animator.SetTrigger("Highlighted");
        }

        if (preIndex == 3)
        {
            animator.SetTrigger("Normal");
        }

        preIndex = index;
    }

    public void MoveTo()
    {
        // Call this after IndexAdd. If the slide direction differs from the scroll direction, the
        // slot is wrapping across the row, and isReverse hides it until SetPos ends the slide.
        isActiveMoving = true;
        targetPos = new Vector2(posHorizons[index], rectTransform.anchoredPosition.y);

        if (targetPos.x - rectTransform.anchoredPosition.x > 0)
        {
            if (isMoveToRight)
            {
                isReverse = false;
            }
            else
            {
                isReverse = true;
            }
            return;
        }

        if (isMoveToRight)
        {
            isReverse = true;
        }
        else
        {
            isReverse = false;
        }     
    }

    void SetPos()
    {
        isActiveMoving = false;
        isReverse = false;
        targetPos = new Vector2(posHorizons[index], rectTransform.anchoredPosition.y);
        rectTransform.anchoredPosition = targetPos;
    }

    /// <summary>
    /// This returns true while the slot is still moving.
    /// </summary>
    public bool CheckIsMoving()
    {
        return isActiveMoving;
    }
}
