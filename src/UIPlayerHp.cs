/*
 * Shows the player's hp, sp and dash stack count on screen, reading them from MyGame.m.stand every
 * frame. Hp is drawn two ways. The first is a row of hearts, one per 10 max hp, which ResetHP
 * rebuilds and UpdateStatePanel lights. The second is a set of HpValueStack bars, each holding up
 * to stackValue hp, which Init chooses and RefreshHpValueStack fills. Update only lights and fills
 * what ResetHP and Init have already built, which is why Open calls them first. The sp bar is
 * scaled by sp over spMax, and while spHead is shown a row of arrows lights up in turn.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using TMPro;


public class UIPlayerHp : UIBase
{
    private List<UIHeart> heartList = new List<UIHeart>();
    /// <summary>
    /// The active front part of hpValueStacks, filled in order by Init. RefreshHpValueStack uses
    /// each stack's position in this list to work out which slice of hp it shows.
    /// </summary>
    private List<HpValueStack> curretHpValueStacks = new List<HpValueStack>();
    private float playerHp;

    private float preValue;
    [SerializeField] private UIHeart heartSample;

    public Transform group;
    public ButtonTip buttonTip;

    public TextMeshProUGUI dashStacksValue;

    protected Rect rectOnScreen;
    private float playerHpPersent;
    private const float hpBarWidth = 200f;
    private const float comboWidth = 200f;

    [Header("新版血量相關")]
    [SerializeField] private HpValueStack[] hpValueStacks;
    [SerializeField] private Sprite[] hpValueSprites;
    /// <summary>
    /// Hp held by one full stack. With 20, an hpMax of 50 gives stacks of 20, 20 and 10.
    /// </summary>
    private float stackValue = 20f;
    /// <summary>
    /// Hp value last drawn to the stacks. Init sets it to 0, so the next refresh redraws unless hp
    /// is exactly 0.
    /// </summary>
    private float preHpRefresh;

    public TextMeshProUGUI spValueText;
    public Image spValue;
    public CommonStabilityFlash commonStabilityFlash;
    public Image spHead;

    private Vector3 smallScale = new Vector3(1, 1, 1);
    private Vector3 bigScale = new Vector3(0.6f, 6f, 0.6f);
    private Vector3 midScale = new Vector3(0.35f, 0.35f, 0.35f);



    /// <summary>
    /// Builds the hearts once at start so Update has hearts to light before the first Open, then
    /// finds the stability flash among the children.
    /// </summary>
    public override void Start()
    {
        ResetHP();
        commonStabilityFlash = GetComponentInChildren<CommonStabilityFlash>();
    }

    public void Init()
    {
        // The stack count rounds up and the last stack takes the remainder, or a full stackValue
        // when hpMax divides evenly. hpMax 60 gives three stacks of 20, and hpMax 50 gives three
        // stacks with the last holding 10. When stackNumMax exceeds hpValueStacks.Length, only
        // Length stacks appear, all at stackValue.
        int stackNumMax = Mathf.CeilToInt(MyGame.m.stand.hpMax / stackValue);

        float lastMaxValue = MyGame.m.stand.hpMax % (stackValue);
        if (lastMaxValue == 0)
        {
            lastMaxValue = stackValue;
        }

        curretHpValueStacks.Clear();
        preHpRefresh = 0;

        Debug.Log(string.Format("stackNumMax:{0} ; {1}",stackNumMax, MyGame.m.stand.hpMax));

        for (int i = 0; i < hpValueStacks.Length; i++)
        {
            if(i >= stackNumMax)
            {
                hpValueStacks[i].gameObject.SetActive(false);
            }
            else
            {
                if(i == stackNumMax - 1)
                {
                    hpValueStacks[i].gameObject.SetActive(true);
                    hpValueStacks[i].Init(lastMaxValue);
                }
                else
                {
                    hpValueStacks[i].gameObject.SetActive(true);
                    hpValueStacks[i].Init(stackValue);
                }

                curretHpValueStacks.Add(hpValueStacks[i]);
            }
        }
    }

    // Update is called once per frame
    private void Update()
    {
        // Count of lit hearts: hp divided by 10, rounded down, so 37 hp lights 3 hearts.
        playerHp = Mathf.Floor(MyGame.m.stand.hp / 10f);
        UpdateStatePanel();

        RefreshHpValueStack();

        playerHpPersent = MyGame.m.stand.hp / MyGame.m.stand.hpMax;
        dashStacksValue.text = MyGame.m.stand.dashStack.ToString();

        if (spHead.enabled) 
        {
            // The counter climbs 2 per second and wraps to 0 once it passes 3. Arrow i is enabled
            // while the counter is above i, so the arrows light one after another and then all go
            // dark.
            addingAnimTextNum += 2 * Time.deltaTime;

            if(addingAnimTextNum > 3)
            {
                addingAnimTextNum = 0;
            }
        }

        for (int i = 0; i < arrowSpRecover.Length; i++)
        {
            arrowSpRecover[i].enabled = i < addingAnimTextNum ;
        }

        spValueText.text = Mathf.FloorToInt(MyGame.m.stand.sp).ToString() + " /" + MyGame.m.stand.spMax.ToString();
        spValue.rectTransform.localScale = new Vector3 (MyGame.m.stand.sp / MyGame.m.stand.spMax , 1,1);
    }

    public Image[] arrowSpRecover;
    private float addingAnimTextNum;

    /// <summary>
    /// Turns the sp recovery flash and head on or off. Turning them off also zeroes the arrow
    /// counter, so the next Update disables every arrow.
    /// </summary>
    public void RecoverSpVisiable(bool b)
    {
        commonStabilityFlash.enabled = b;
        spHead.enabled = b;

        if(b == false)
        {
            addingAnimTextNum = 0;
        }
    }

    public void RefreshHpValueStack()
    {
        // Skips the work when hp equals the value last drawn.
        if (preHpRefresh == MyGame.m.stand.hp)
        {
            return;
        }

        int num = 0;

        foreach (HpValueStack hpValueStach in curretHpValueStacks)
        {
            // The stack at list position n starts at n*stackValue hp. Its fill is the hp above
            // that start divided by the stack's own max, clamped to 0..1. With hp 45 and stacks of
            // 20, 20 and 10, the fills are 1, 1 and 0.5.
            float nextStackValue = num * stackValue;
            float disValue = MyGame.m.stand.hp - nextStackValue;
            float lerpPer = disValue/ hpValueStach.stackHpMax;

            hpValueStach.Refresh(Mathf.Clamp(lerpPer,0f,1f));

            num += 1;
        }


        preHpRefresh = MyGame.m.stand.hp;

    }


    /// <summary>
    /// Rebuilds the hearts and stacks from the current hpMax each time the panel opens, so changes
    /// to hpMax are picked up here.
    /// </summary>
    public override void Open()
    {

        base.Open();
        ResetHP();

        buttonTip.Refresh();

        Init();
    }

    public override void Close()
    {

        Hide();
    }

    public void ResetHP()
    {
        // Hearts are copied out and the list cleared before destroying, then rebuilt from max
        // hp, so the count follows hpMax at the time of the call.
        UIHeart[] copyHeart = heartList.GetRange(0, heartList.Count).ToArray();

        heartList.Clear();

        foreach (UIHeart uiHeart in copyHeart)
        {
            Destroy(uiHeart.gameObject);
        }

        // 55 max hp gives 5 hearts; below 10 gives none.
        for (int i = 0; i < Mathf.Floor(MyGame.m.stand.hpMax / 10f); i++)
        {
            UIHeart uiHeart = Instantiate(heartSample, group);

            heartList.Add(uiHeart);

        }

    }

    /// <summary>
    /// Heart i is full when i is below the rounded-down hp/10 from Update. With hp 37, hearts 0 to
    /// 2 are full and the rest empty.
    /// </summary>
    private void UpdateStatePanel()
    {
        for (int i = 0; i < heartList.Count; i++)
        {
            if (i < playerHp)
            {
                heartList[i].SetHeart(true);
            }
            else
            {
                heartList[i].SetHeart(false);
            }
        }
    }
}
