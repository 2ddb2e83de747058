/*
 * An interactable scene object bound to a StoryEvent that is hidden until found, then revealed
 * through the Animator's t_born trigger and, if present, a Spine animation. Its emoji state picks
 * a replacement sprite, a warning effect and the trigger type used for the interaction tip.
 * Focusing shows the focus marker and trigger tip; dying and reviving play triggers and sounds.
 * Init must run before SwitchFocus, TriggerTalk or IsCanInteractive can do their work, since these
 * read storyEvent. Update keeps the Animator state in line with hasDead every frame.
 */
using Sirenix.OdinInspector;
using DG.Tweening;
using UnityEngine;

public class StoryObject : Enity
{
    [Header("提示tag高度調整")]
    private Vector2 adjustYaxis = new Vector2(27f, 7f); //提示tag高度調整
    [Header("提示uiNpcNameTag的Icon位置")]
    public Vector2 adjustNpcNameIconPos = new Vector2(40f, 57f); //提示uiNpcNameTag的icon調整
    public StoryObjectTriggerType storyObjectTriggerType;
    public StoryObjectEmoji storyObjectEmoji;

    public SpineBase spineBase; //角色用
    private TMPro.TextMeshPro nameTextMesh;
    private Transform axisTalkPos;
    [HideInInspector]
    public StoryEvent storyEvent;
    public Animator coreAnim;
    private bool isFocus;
    private bool hasFound;
    [Header("玩家不可以與之互動")]
    public bool isIgnoreScanAndControl; //玩家不可以與之互動
    [Header("是否只存在於某個階段?")]
    public bool isMatchPhase;
    [EnableIf("isMatchPhase")]
    public int matchPhaseIndex;
    [Header("本體sprite")]
    public SpriteRenderer mainSpriteRenderer;
    [Header("被控制的樣子")]
    public Sprite spriteControl;
    [Header("被刪除的樣子")]
    public Sprite spriteDelete;
    [Header("晶片被拿光的寶箱")]
    public Sprite spriteEquipTakeOut;
    [Header("作為可觸發關卡時的特效")]
    public GameObject warrningEffect;
    [Header("指示tag名稱(不是對話名稱)")]
    public string uiNpcNameTag; //用於事件觸發對象
    [HideInInspector]
    public string chacterName; //角色名稱
    [HideInInspector]
    public string uiNpcName; //轉換成本地化後(如果沒有預設就是uiNpcNameTag)
    [Header("提示uiNpcNameTag的位置調整")]
    public Vector2 adjustNpcNameTagAxis;
    [HideInInspector]
    public bool isMoveing;
    [Header("阻擋一開始就現形")]
    public bool blockHasFoundOnInit;
    [Header("角色使否自動面向")]
    public bool isAutoFaceTo;
    public Transform axisFace;
    [Header("Dead 音效")]
    public SoundAssetData deadSoundAssetData;
    [Header("Born 音效")]
    public SoundAssetData bornSoundAssetData;
    [Header("Control 音效")]
    public SoundAssetData controlSoundData;
    [Header("互動的音效")]
    public SoundAssetData interactiveSoundData;

    /// <summary>
    /// Invoked by TriggerVisable only on the change from not found to found, before hasFound is
    /// set.
    /// </summary>
    public System.Action OnFound;

    /// <summary>
    /// Objects that are not bound to a phase always match.
    /// </summary>
    public bool CheckMatchPhase() //劇情階段 != 地圖機關的階段
    {
        if (!this.isMatchPhase)
        {
            return true;//Event為每次檢查
        }
        if (MyGame.m.mapZone.currentPhase == this.matchPhaseIndex)
        {
            return true;
        }
        return false;
    }
    public bool HasFound
    {
        get
        {
            return hasFound;
        }
    }

    private void OnEnable()
    {
        // Without an Animator, the whole method returns here, so the dead/reborn resync and the
        // sprite refresh are skipped as well.
        if(coreAnim == null)
        {
            return;
        }
        if (this.hasFound)
        {
            if (this.coreAnim.GetCurrentAnimatorStateInfo(0).IsName("Awake"))
            {
                if (this.spineBase != null)
                {
                    if(this.storyObjectEmoji == StoryObjectEmoji.None)
                    {
                        this.spineBase.StoryObjectPlayeSpineAnimation("t_born");
                    }
                }                
            }
        }

        // Brings the object back in line with its event after re-enabling: Dead if the event is
        // dead, otherwise Reborn.
        if (this.storyEvent != null)
        {
            if (this.storyEvent.isDead)
            {
                this.Dead();
            }
            else
            {
                this.Reborn();
            }
        }
        this.RefreshSpriteEmoji();
    }

    protected override void Update()
    {
        if (coreAnim == null)
        {
            return;
        }
        // While dead, t_dead is set again on every frame that the Animator is in Awake, Stay or
        // Born. A living object is pulled out of Dead with t_born only if it has been found, so an
        // unfound one stays in Dead.
        if (this.hasDead)
        {
            if (this.coreAnim.GetCurrentAnimatorStateInfo(0).IsName("Awake") ||
                this.coreAnim.GetCurrentAnimatorStateInfo(0).IsName("Stay") ||
                    this.coreAnim.GetCurrentAnimatorStateInfo(0).IsName("Born"))
            {
                this.coreAnim.SetTrigger("t_dead");
            }
        }
        else
        {
            if (this.coreAnim.GetCurrentAnimatorStateInfo(0).IsName("Dead") && (this.hasFound == true))
            {
                this.coreAnim.SetTrigger("t_born");
            }
        }
    }

    public void Init(StoryEvent storyEvent,bool hasFoundOnInit) //如果點過了就不用再顯現
    {
        // Stored first because the other members dereference storyEvent.
        this.storyEvent = storyEvent;
        if (hasFoundOnInit && !blockHasFoundOnInit)
        {
            this.TriggerVisable();
        }
        // Reapplies the inspector emoji so the sprite, the effect and the trigger type match it
        // from the start.
        this.SwitchSprite(storyObjectEmoji);
        // uiNpcName keeps its earlier value when no tag is set.
        if (!string.IsNullOrEmpty(this.uiNpcNameTag))
        {
            this.uiNpcName = GameKeyWord.KeyTagCoverted(this.uiNpcNameTag);
        }
    }

    public void TriggerTalk()
    {
        // Throws if Init has not set storyEvent.
        this.storyEvent.TriggerTalkerEvent(Talker.NpcTalker);
        MyGame.m.uiTriggerTip.Hide();
        if (this.isAutoFaceTo)
        {
            this.FlipToPlayer(true);
        }
        if(interactiveSoundData != null)
        {
            SoundManager.m.Play(interactiveSoundData.tag, true);
        }        
    }
    /// <summary>
    /// Facing is done by mirroring axisFace on X. With isAuto, the side comes from the direction to
    /// the player's stand; otherwise isToRight decides it.
    /// </summary>
    public void FlipToPlayer(bool isAuto, bool isToRight = true)
    {
        if (axisFace == null)
        {
            Debug.LogError("角色沒有面向用的axis還讓這角色轉向?");
            return;
        }
        Vector2 vector = MyGame.m.stand.transform.position - this.transform.position;
        if (isAuto)
        {
            if (AngleTool.IsAngleRightAndLeft(AngleTool.dir2DtoAngleZFlip(vector.normalized), true))
            {
                this.axisFace.localScale = new Vector3(1f, 1f, 1f);
            }
            else
            {
                this.axisFace.localScale = new Vector3(-1f, 1f, 1f);
            }
        }
        else
        {
            if (isToRight)
            {
                this.axisFace.localScale = new Vector3(1f, 1f, 1f);
            }
            else
            {
                this.axisFace.localScale = new Vector3(-1f, 1f, 1f);
            }
        }
    }
    public void SwitchFocus(bool b)
    {
        // Focus is ignored while the event is dead. Repeated calls with the same value return
        // early, so the tip is not set up again.
        if (this.storyEvent.isDead)
        {
            Debug.Log(this.name+":"+this.isDead.ToString());
            return;
        }
        if (this.isFocus == b)
        {
            return;
        }
        this.isFocus = b;
        if (this.isFocus)
        {
            MyGame.m.uiFocusManager.SetTarget(true, base.transform);
            // Focusing an object also reveals it if it is still hidden.
            this.TriggerVisable();
            MyGame.m.uiTriggerTip.SetTarget(base.transform, new Vector2(this.adjustNpcNameTagAxis.x, this.adjustNpcNameTagAxis.y));
            MyGame.m.uiTriggerTip.SetImageAdjustPos(this.adjustNpcNameIconPos + this.adjustYaxis);
            // The text comes from storyObjectTriggerType, which RefreshSpriteEmoji can switch
            // between Combat and Talk.
            MyGame.m.uiTriggerTip.SetText(GameKeyWord.GetInteractionString(this.storyObjectTriggerType));
            MyGame.m.uiTriggerTip.Show();
            return;
        }
        MyGame.m.uiFocusManager.SetTarget(false, base.transform);
        MyGame.m.uiTriggerTip.Hide();
    }

    public void SwitchSprite(StoryObjectEmoji storyObjectEmoji)
    {
        this.storyObjectEmoji = storyObjectEmoji;
        this.RefreshSpriteEmoji();        
    }
    /// <summary>
    /// Applies storyObjectEmoji to the Spine emoji, the warning effect, the trigger type and the
    /// main sprite. The control sound plays on each refresh in the Controlled state, including the
    /// one from OnEnable.
    /// </summary>
    private void RefreshSpriteEmoji()
    {
        if(spineBase != null)
        {
            this.spineBase.StoryObjectPlayeSpineEmoji(storyObjectEmoji);
        }
        Sprite newSprite = null;
        if(this.warrningEffect != null)
        {
            // The effect stays on only for None and Challenge.
            this.warrningEffect.SetActive(false);
            switch (storyObjectEmoji)
            {
                case StoryObjectEmoji.None:
                case StoryObjectEmoji.Challenge:
                    this.warrningEffect.SetActive(true);
                    break;
            }
        }
        
        switch (storyObjectEmoji)
        {
            case StoryObjectEmoji.Controlled:

                if(this.controlSoundData != null)
                {
                    SoundManager.m.Play(this.controlSoundData.tag,true, this.transform.position, 25f);
                }
                // A controlled object no longer offers combat, so its interaction becomes Talk.
                if(this.storyObjectTriggerType == StoryObjectTriggerType.Combat)
                {
                    this.storyObjectTriggerType = StoryObjectTriggerType.Talk;
                }
                // A missing sprite, or an emoji with no sprite case, leaves newSprite null, and
                // that null is still assigned to the renderer below.
                if (spriteControl == null)
                {
                    Debug.Log("Sprite資料不完全缺少:spriteControl");
                    break;
                }                
                newSprite = spriteControl;
                break;
            case StoryObjectEmoji.Deleted:                
                if(spriteDelete == null)
                {
                    Debug.Log("Sprite資料不完全缺少:spriteDelete");
                    break;
                }
                newSprite = spriteDelete;
                break;
            case StoryObjectEmoji.EquipTakeOut:
                if (spriteEquipTakeOut == null)
                {
                    Debug.Log("Sprite資料不完全缺少:spriteEquipTakeOut");
                    break;
                }
                newSprite = spriteEquipTakeOut;
                break;
            case StoryObjectEmoji.Challenge:
                // Challenge forces Combat but sets no sprite, so the renderer sprite is set to
                // null.
                this.storyObjectTriggerType = StoryObjectTriggerType.Combat;
                break;
        }
        if(mainSpriteRenderer == null)
        {
            return;
        }
        mainSpriteRenderer.sprite = newSprite;
    }

    public void TriggerVisable()
    {
        // Runs once: later calls do nothing until CancelVisable clears hasFound.
        if (this.hasFound)
        {
            return;
        }
        if(this.OnFound != null)
        {
            this.OnFound();
        }
        this.hasFound = true;
        if (this.coreAnim != null)
        {
            this.coreAnim.SetTrigger("t_born");
        }
        if(this.spineBase != null)
        {
            // The Spine born animation plays only when no emoji state is shown.
            if(this.storyObjectEmoji == StoryObjectEmoji.None)
            {
                this.spineBase.StoryObjectPlayeSpineAnimation("t_born");
            }            
        }        
    }
    public void CancelVisable()
    {
        // Only clears the flag and plays no animation; a later TriggerVisable reveals the object
        // again and fires OnFound again.
        this.hasFound = false;
    }
    public void DramaPlaySpine(string tag)
    {
        // Assumes spineBase is assigned.
        this.spineBase.StoryObjectPlayeSpineAnimation(tag);
    }

    //BaseMethod
    public override void Dead()
    {
        // The trigger and the positional sound come before base.Dead.
        if (this.coreAnim != null)
        {
            this.coreAnim.SetTrigger("t_dead");
        }
        //播音效
        if (this.deadSoundAssetData != null)
        {
            SoundManager.m.Play(this.deadSoundAssetData.tag, true, (Vector2)this.transform.position, 25f);
        }
        base.Dead();
    }
    public void Reborn()
    {
        

        if (this.coreAnim != null)
        {//如果不是劇情尚未出現的人物
            // A hidden object gets no born trigger, so it stays unrevealed.
            if (this.hasFound)
            {
                this.coreAnim.SetTrigger("t_born");
            }
            
        }
        if(this.spineBase != null)
        {
            // Unlike the Animator branch, the Spine born animation does not depend on hasFound.
            if (this.storyObjectEmoji == StoryObjectEmoji.None)
            {
                this.spineBase.StoryObjectPlayeSpineAnimation("t_born");
            }            
        }
        //播音效
        if (this.bornSoundAssetData != null)
        {
            SoundManager.m.Play(this.bornSoundAssetData.tag, true, (Vector2)this.transform.position, 25f);
        }
        // Clearing hasDead stops Update from forcing t_dead again.
        this.hasDead = false;        
    }    
    public void Move(Vector2 endPos, float speed)
    {
        this.isMoveing = false;
        // Any running tween is stopped without completing, so its EndMove never fires; that is why
        // isMoveing is cleared just above.
        this.transform.DOKill(false);
        Vector2 startPos = this.transform.localPosition;
        // Targets within 0.1 of the current local position are skipped, and isMoveing stays false.
        if (Vector2.Distance(startPos, endPos) < 0.1f)//如果相差只有0.1就不移動
        {
            return;
        }
        this.isMoveing = true;
        // The speed is in local units per second; a distance of 5 at speed 2 gives a linear tween
        // of 2.5 seconds.
        float duration = Vector2.Distance(startPos, endPos) / speed;
        this.transform.DOLocalMove(endPos, duration, false).SetEase(Ease.Linear).onComplete = EndMove;
    }
    private void EndMove()
    {
        this.isMoveing = false;
    }

    /// <summary>
    /// Checks in order: the event exists and is alive, then either the phase match or, for objects
    /// not bound to a phase, an active event on an active GameObject, and finally the
    /// isIgnoreScanAndControl flag.
    /// </summary>
    public bool IsCanInteractive()
    {
        if(storyEvent == null)
        {
            Debug.LogError("這個物件沒有storyEvent注意一下:" + this.name);
            return false;
        }
        if (storyEvent.isDead) return false;
        if (isMatchPhase)
        {
            if (!this.CheckMatchPhase()) return false;
        }
        else
        {
            if (!storyEvent.isActivate) return false;
            if (!storyEvent.gameObject.activeSelf) return false;
        }                
        if (isIgnoreScanAndControl) return false;
        return true;
    }
}
