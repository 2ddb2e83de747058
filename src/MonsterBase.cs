/*
 * Base for spawned monsters whose life follows the animator. Each Update checks the layer-0 state
 * by name, and on the first frame of a state it scales Animator.speed so the clip lasts the
 * asset's configured time and calls the matching hook (Action, Stay, End, AfterEnd, Dead). Init
 * must run with asset data before Update, which reads it. preAnimName records the last entered
 * state, and CheckCurrentAnimName stops a tracked loop sound on a state change, except into Born.
 * Monsters are identified by spawn position plus tag name, can be hidden with Sleep and brought
 * back with Reborn, and by default Dead destroys them.
 */
using UnityEngine;
using UnityEngine.UIElements;
using NorvanorLib;
// CAN 旗標系統
using MyCanFunc = CanFlag.MyCanFunc;
using CanFlag;
/// <summary>
/// 外接怪物基底
/// 這分成三個階段 Tip Action 和 End
/// </summary>
public class MonsterBase : EnityBattleBase
{
    public enum MonsterState
    {
        Tip,
        Action,
    }

    [UnityEngine.HideInInspector] public MonsterState state;
    [UnityEngine.SerializeField][UnityEngine.HeaderAttribute("如果有需要可以主動新增")] protected Animator anim;
    protected float count;
    protected float preTime;

    /// <summary>
    /// Seconds the Born clip should last; set from the asset in Init and replaceable through
    /// OverrideTipTime.
    /// </summary>
    protected float tipTime;

    /// <summary>
    /// 根據敵人屬性自動給
    /// </summary>
    [UnityEngine.HideInInspector] public int damage;

    #region 識別隨機生成的物件用的ID
    /// <summary>
    /// 用來識別生成隨機生成的物件
    /// </summary>
    Vector2 posID;
    #endregion
    protected string currentLoopSoundTag;
    /// <summary>
    /// Paired with the tag so StopLoopSound stops this instance's loop and not another one playing
    /// the same sound.
    /// </summary>
    protected int currentLoopSoundRandomID;
    /// <summary>
    /// Filled by subclasses from the strings given to SetValue.
    /// </summary>
    protected float[] args;
    protected string[] strinArgs;
    /// <summary>
    /// 給予的資料
    /// </summary>
    protected EnityAssetData data;

    [UnityEngine.HeaderAttribute("3D音效")] public AudioSource audio3DSource;

    protected override void Start()
    {
        base.Start();
    }

    public void SetEnityData(EnityAssetData data)
    {
        this.data = data;
    }
    /// <summary>
    /// 怪物隨機產生生成
    /// </summary>
    /// <param name="posID"></param>
    /// <param name="data"></param>
    public virtual void Init(Vector2 posID, EnityAssetData data)
    {
        SetEnityData(data);
        // An Animator on the same GameObject is used when none was assigned.
        if (anim == null)
        {
            anim = GetComponent<Animator>();
        }
        PlaySound(data.enityData.soundAssetData);
        tipTime = data.enityData.tipTime;
        tagName = data.enityData.tagName;
        // A damage of 0 in the asset means the default of 25.
        if (data.enityData.damage == 0)
        {
            damage = 25;
        }
        else
        {
            damage = data.enityData.damage;
        }

        this.posID = posID;
        transform.rotation = Quaternion.Euler(0f, 0f, data.enityData.angleRotate);
        // Depth becomes the z position.
        transform.position = new Vector3(transform.position.x, transform.position.y, data.enityData.depth);
    }

    /// <summary>
    /// Last state whose entry handler ran; starting at "null" makes the first state count as
    /// entered.
    /// </summary>
    protected string preAnimName = "null";
    protected float animSpeed_Action = 0.33f;
    protected override void Update()
    {
        // Nothing runs while the game is stopped, and without an Animator base.Update is skipped
        // too.
        if (MyGame.gameStop)
        {
            return;
        }
        if (anim != null)
        {
            if (CheckCurrentAnimName("Born"))
            {
                if (preAnimName != "Born")
                {
                    preAnimName = "Born";
                    // Speed 1/time stretches the clip: tipTime 2 gives speed 0.5, so a one-second
                    // Born clip lasts two seconds; 0 keeps normal speed.
                    if (tipTime == 0)
                    {
                        anim.speed = 1f;
                    }
                    else
                    {
                        anim.speed = 1f / tipTime;
                    }
                }
            }
            else if (CheckCurrentAnimName("PreBorn"))
            {
                if (preAnimName != "PreBorn")
                {
                    preAnimName = "PreBorn";
                    if (data.enityData.preTipTime == 0)
                    {
                        anim.speed = 1f;
                    }
                    else
                    {
                        anim.speed = 1f / data.enityData.preTipTime;
                    }
                }
            }
            else if (CheckCurrentAnimName("Action"))
            {
                if (preAnimName != "Action")
                {
                    preAnimName = "Action";
                    if (data.enityData.actionTime == 0)
                    {
                        anim.speed = 1f;
                    }
                    else
                    {
                        anim.speed = 1f / data.enityData.actionTime;
                    }
                    // Action runs once on entry, and ActionUpdate runs every frame in the state.
                    Action();
                }
                ActionUpdate();

            }
            else if (CheckCurrentAnimName("ActionEnd"))
            {
                if (preAnimName != "ActionEnd")
                {
                    preAnimName = "ActionEnd";
                    if (data.enityData.endTime == 0)
                    {
                        anim.speed = 1f;
                    }
                    else
                    {
                        anim.speed = 1f / data.enityData.endTime;
                    }
                }
            }
            else if (CheckCurrentAnimName("End"))
            {
                if (preAnimName != "End")
                {
                    preAnimName = "End";
                    End();
                }
            }
            else if (CheckCurrentAnimName("AfterEnd"))
            {
                if (preAnimName != "AfterEnd")
                {
                    preAnimName = "AfterEnd";
                    AfterEnd();
                }
            }
            else if (CheckCurrentAnimName("Stay"))
            {
                if (preAnimName != "Stay")
                {
                    preAnimName = "Stay";
                    // A stayTime of 0 keeps normal speed.
                    if (data.enityData.stayTime == 0)
                    {
                        anim.speed = 1f;
                    }
                    else
                    {
                        anim.speed = 1f / data.enityData.stayTime;
                    }
                    Stay();
                }
            }
            else if (CheckCurrentAnimName("Dead"))
            {
                if (preAnimName != "Dead")
                {
                    preAnimName = "Dead";
                    // Dead plays at 1/0.33, about three times normal speed.
                    anim.speed = 1f / animSpeed_Action;
                    Dead();
                }
            }
            else if (CheckCurrentAnimName("Fire"))
            {
            }
            else if (CheckCurrentAnimName("PreDead"))
            {
                // There is no entry check here, so this speed is reapplied every frame.
                if (data.enityData.preDeadTime == 0)
                {
                    anim.speed = 1f;
                }
                else
                {
                    anim.speed = 1f / data.enityData.preDeadTime;
                }
            }
            else
            {
                // Keeps the Fire and preFire markers set by a subclass so its entry handlers run
                // once. Any other unmatched state resets the marker, so re-entering a known state
                // runs its handler again.
                if (preAnimName != "Fire" && preAnimName != "preFire")
                {
                    preAnimName = "UnKnow";
                }
            }
            base.Update();
        }
    }
    protected virtual void Action()
    {
    }
    protected virtual void ActionUpdate()
    {
    }
    protected virtual void Stay()
    {
    }
    /// <summary>
    /// 預設是終結死亡..後面可以丟動畫
    /// </summary>
    protected virtual void End()
    {
        Dead();
    }
    protected virtual void AfterEnd()
    {
    }

    public override void Dead()
    {
        Destroy(gameObject);
        base.Dead();
    }
    public string GetAnimState()
    {
        // Name of the first clip on layer 0; with no clip playing the array is empty and indexing
        // throws.
        AnimatorClipInfo[] clipInfos = anim.GetCurrentAnimatorClipInfo(0);
        return clipInfos[0].clip.name;
    }
    public bool CheckCurrentAnimName(string name)
    {
        // Besides the test, detecting a state different from preAnimName stops the loop sound. In
        // Update's chained checks, only the state actually playing causes this.
        if (anim.GetCurrentAnimatorStateInfo(0).IsName(name))
        {
            if(preAnimName != name)
            {
                StopLoopSound(name);
            }
            return true;
        }
        else
        {
            return false;
        }
    }

    /// <summary>
    /// 可以藉由id知道是否是自己
    /// </summary>
    /// <returns></returns>
    public Vector2 GetID()
    {
        return posID;
    }
    /// <summary>
    /// 查找是否是名字與id符合的enity
    /// </summary>
    /// <param name="posID">id名字..利用在2D world位置產生</param>
    /// <param name="tagName">tag名字</param>
    /// <returns></returns>
    public bool CheckID(Vector2 posID, string tagName)
    {

        // Both the spawn position and the tag must match.
        if (posID == GetID() && this.tagName == tagName)
        {
            return true;
        }
        else
        {
            return false;
        }
    }
    /// <summary>
    /// 複寫時間
    /// </summary>
    /// <param name="time"></param>
    public void OverrideTipTime(float time)
    {
        Debug.Log("改變tipTime");
        tipTime = time;
    }
    public bool IsActivate()
    {
        return gameObject.activeSelf;
    }
    /// <summary>
    /// 初始化物件屬性..給enityGenerater使用
    /// </summary>
    /// <param name="strinArgs"></param>
    public virtual void SetValue(string[] strinArgs)
    {

    }

    protected void Sleep()
    {
        // Disables the Animator before deactivating; Reborn re-enables it, turns attack collision
        // on and moves the object to the given position.
        if (anim != null)
        {
            anim.enabled = false;
        }
        gameObject.SetActive(false);
    }

    /// <summary>
    /// 重生
    /// </summary>
    public void Reborn(Vector2 rebornPos)
    {
        if (anim != null)
        {
            anim.enabled = true;
        }
        SwitchAttackCollision(true);
        gameObject.SetActive(true);
        transform.position = rebornPos;
    }

    protected void StopLoopSound(string animName = null)
    {
        if (!string.IsNullOrEmpty(currentLoopSoundTag))
        {
            // A state change into Born keeps the loop going; a call without a name always stops
            // it.
            if (animName != "Born")
            {
                SoundManager.m.StopLoopAudio(currentLoopSoundTag, currentLoopSoundRandomID);
            }
        }
    }

    protected void PlaySound(SoundAssetData soundAssetData)
    {
        if (soundAssetData != null)
        {
            // 改成3D音效
            if (audio3DSource != null)
            {
                // With a 3D source the sound plays there and no loop tag is recorded, so
                // StopLoopSound does not affect it.
                SoundManager.m.Play3dSpace(audio3DSource, soundAssetData.tag);
            }
            else
            {
                if (soundAssetData.isLoop)
                {
                    currentLoopSoundTag = soundAssetData.tag;
                    // A fresh id per loop keeps overlapping instances of one tag apart.
                    currentLoopSoundRandomID = AngleTool.GetRandomID();
                    SoundManager.m.PlayLoopAudio(currentLoopSoundTag, -1, 1, currentLoopSoundRandomID);
                }
                else
                {
                    SoundManager.m.Play(soundAssetData.tag);
                }
            }
        }
    }
}
