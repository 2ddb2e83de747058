/*
 * A snake body segment that keeps a bounded history of past positions and rotations and can refill
 * that history with evenly spaced points. It also has helpers for its look: a blinking
 * invincibility fade, a reset to the stored colour and a sprite swap by skin tag. Updates are
 * skipped while the game is stopped.
 */
using UnityEngine;

/// <summary>
/// 蛇身體的圖格
/// </summary>
public class SnakeEnity : Enity
{
    //前一格的位置
    [HideInInspector]
    public MoveStepData moveStepData;//上一次移動的數據
    //動態生成路徑
    [HideInInspector]
    public LimitList<MoveStepData> moveStepDataSheets = new LimitList<MoveStepData>(50);//記錄移動的紀錄

    [HideInInspector]
    protected Animator anim;
    protected Color originColor;

    [HideInInspector]
    public SpriteRenderer spriteRenderer;
    [HideInInspector]
    public float invincibleEffectCount;


    protected override void Start()
    {
        anim = GetComponent<Animator>();
        base.Start();
    }


    protected override void Update()
    {

        if (MyGame.gameStop)
        {
            return;
        }
        base.Update();
    }

    public void InvincibleEffect()
    {
        // The counter rises by 20 per second, and PingPong bounces alpha between 0 and the
        // original alpha; with an alpha of 1, one full fade out and back lasts 0.1 seconds.
        invincibleEffectCount += Time.deltaTime * 20;
        spriteRenderer.color = new Color(originColor.r, originColor.g, originColor.b, Mathf.PingPong(invincibleEffectCount, originColor.a));

        if (invincibleEffectCount >= float.PositiveInfinity)
        {
            invincibleEffectCount = 0;
        }
    }

    public void ResetToCurrentColor()
    {
        spriteRenderer.color = originColor;
    }


    public void SwitchSprite(string tag)
    {
        this.spriteRenderer.sprite = GetSnakeSprite(tag);
    }

    /// <summary>
    /// Maps SnakeSkin00 through SnakeSkin08 to the matching snakeSkinDot sprite in SpriteCommon;
    /// any other tag, null included, falls back to snakeSkinDot00.
    /// </summary>
    public Sprite GetSnakeSprite(string tag)
    {
        switch (tag)
        {
            case "SnakeSkin00":
                return MyGame.m.resDataBase.GetSprite("SpriteCommon", "snakeSkinDot00");
            case "SnakeSkin01":
                return MyGame.m.resDataBase.GetSprite("SpriteCommon", "snakeSkinDot01");
            case "SnakeSkin02":
                return MyGame.m.resDataBase.GetSprite("SpriteCommon", "snakeSkinDot02");
            case "SnakeSkin03":
                return MyGame.m.resDataBase.GetSprite("SpriteCommon", "snakeSkinDot03");
            case "SnakeSkin04":
                return MyGame.m.resDataBase.GetSprite("SpriteCommon", "snakeSkinDot04");
            case "SnakeSkin05":
                return MyGame.m.resDataBase.GetSprite("SpriteCommon", "snakeSkinDot05");
            case "SnakeSkin06":
                return MyGame.m.resDataBase.GetSprite("SpriteCommon", "snakeSkinDot06");
            case "SnakeSkin07":
                return MyGame.m.resDataBase.GetSprite("SpriteCommon", "snakeSkinDot07");
            case "SnakeSkin08":
                return MyGame.m.resDataBase.GetSprite("SpriteCommon", "snakeSkinDot08");

            default:
                return MyGame.m.resDataBase.GetSprite("SpriteCommon", "snakeSkinDot00");
        }
    }

    /// <summary>
    /// 切換
    /// </summary>
    public void SwitchVirtualSmoothMoveStepDatas(int v, float adjust = 0)
    {
        if(moveStepDataSheets.CountItem() == 0)
        {
            return;
        }

        var tempPeredata = this.moveStepDataSheets.GetItem();

        //以自身的transform座標為終點   moveStepDataSheets起使位置為起點  平均座標慢慢移動到終點

        var velocity = ((Vector2)this.transform.position - tempPeredata.prePos) / (v-1);
        var lastPos = tempPeredata.prePos;

        moveStepDataSheets.Clear();
        for(int i = 0;i < v;i++)
        {

            this.moveStepData.Set(lastPos + velocity * i, this.transform.rotation);

            // The struct is reused for each entry, but each AddItem receives its own copy, so
            // earlier entries keep their positions.
            moveStepDataSheets.AddItem(this.moveStepData);
        }

    }

    public struct MoveStepData
    {
        public Vector2 prePos;

        public Quaternion rotation;

        public MoveStepData(Vector2 prePos, Quaternion forward)
        {
            this.prePos = prePos;

            rotation = forward;
        }

        public void Set(Vector2 prePos, Quaternion forward)
        {
            this.prePos = prePos;

            rotation = forward;
        }
    }

    /// <summary>
    /// The explicit values fix each member's number, so a stored integer keeps its meaning if the
    /// members are reordered.
    /// </summary>
    public enum MatType : int
    {
        Commom = 0,
        Gold = 1,
        Blue = 2,
        Hide = 3,
        CancelBlue = 4,//切換成非藍色

        BlueAll = 5,//全部變藍色
    }

}
