using DG.Tweening;
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// Absolute HP bounds of one boss stage. InitHpStack builds one entry per processDatas entry: minHp
/// and maxHp are fractions multiplied by the boss HP at init time, and proportionInFullHp is the
/// unscaled fraction width of that stage.
/// </summary>
public struct BossHpStackData{
    public float minHp;
    public float maxHp;
    public float proportionInFullHp;
    public BossHpStackData(float minHp,float maxHp ,float proportionInFullHp ){
        this.minHp = minHp;
        this.maxHp = maxHp;
        this.proportionInFullHp = proportionInFullHp;
    }
}

[System.Serializable]
public class WeaknessPoint{
    public Transform point;
    /// <summary>
    /// Set to the point's localPosition in Init.
    /// </summary>
    [HideInInspector]public Vector2 origiPos;
    SpriteRenderer[] spriteRenderers;
    MeshRenderer[] meshRenderers;
    public bool isActive;
    /// <summary>
    /// Holds the value from the last RefreshDis call; it is not recomputed automatically.
    /// </summary>
    public float currentDis;
    [HideInInspector]Animator animator;

    public void Init(){
        // Caches renderers and the first child Animator from the point's hierarchy, then starts
        // the point hidden and inactive.
        origiPos = point.localPosition;
        spriteRenderers = point.GetComponentsInChildren<SpriteRenderer>();
        meshRenderers = point.GetComponentsInChildren<MeshRenderer>();
        animator = point.GetComponentInChildren<Animator>();
        Hide();
    }

    public void RefreshDis(Vector2 targetPos){
        // Uses the world position of the point, unlike origiPos, which is local.
        currentDis = Vector2.Distance(targetPos,point.position);
    }

    public void Hide(){
        // Also disables the animator, so the point's animation pauses while hidden.
        animator.enabled = false;
        foreach(var thisSpriteRender in spriteRenderers){
            thisSpriteRender.enabled = false;
        }
        foreach(var thisMeshRenderer in meshRenderers){
            thisMeshRenderer.enabled = false;
        }
        isActive = false;
    }

    public void Show(){
        animator.enabled = true;
        foreach(var thisSpriteRender in spriteRenderers){
            thisSpriteRender.enabled = true;
        }
        foreach(var thisMeshRenderer in meshRenderers){
            thisMeshRenderer.enabled = true;
        }
        isActive = true; 
        // Every Show replays the birth trigger, so re-showing an already visible point restarts
        // that animation.
        TriggerAnimator("t_born");
    }

    public void TriggerAnimator(string triggerName,float animSpeed =1){
        // The speed is set before the trigger, so it affects the animation the trigger starts. It
        // stays at that speed until the next call.
        animator.speed = animSpeed;
        animator.SetTrigger(triggerName);
    }
}

/// <summary>
/// 為音樂Boss去除可能不需要共用的內容
/// </summary>
public class BossBase : Enity
{
    const string mEffectBossDead = "mEffectBossDead";
    /// <summary>
    /// Returns true as soon as any active weakness point lies strictly closer than range to pos.
    /// When the weakness display is off, it returns false without checking any points.
    /// </summary>
    public bool CheckWeaknessActivePointInRange(Vector2 pos, float range){
        if(!isShowWeakiness){
            return false;
        }
        foreach(var thisWeakPoint in weaknessPoints){
            if(thisWeakPoint.isActive && Vector2.Distance(thisWeakPoint.point.position,pos) < range){
                return true;
            }
        }
        return false;
    }

    public int currentProcessReverse{
        get{
            // Maps the forward stage counter to an index in bossHpStackDatas, counted from the
            // end. Example: with 3 stacks, stage 0 uses index 2 and stage 2 uses index 0, so the
            // last stack built is the first one fought.
            return bossHpStackDatas.Count - currentProcess - 1;
        }
    }

    #region 階段
    /// <summary>
    /// Forward stage counter. Init resets it to 0 and NextProcess advances it; it also indexes
    /// levelData.attackSkillBoxs.
    /// </summary>
    [HideInInspector]public int currentProcess;
    /// <summary>
    /// Cumulative HP fractions, one per stage, that InitHpStack turns into bossHpStackDatas.
    /// </summary>
    [HideInInspector]public List<float> processDatas =  new List<float>();
    [HideInInspector]public List<int> continuePoints =  new List<int>();
    [HideInInspector]public bool isLockNewAction;
	#endregion    

	#region 視覺
    [HideInInspector]public bool invincible;
    [SerializeField][Header("BOSS本體視覺")]protected Transform spriteObject;
    [SerializeField]
    [Header("BOSS本體Sprite物件")]protected SpriteRenderer spriteRenderer;
    [SerializeField]
    [Header("其它的Sprite")]protected SpriteRenderer[] otherSpriteRenderer;
    [Header("自訂BOSS的視覺Anim(可留空會自己抓")]public Animator spriteAnim;
    /// <summary>
    /// Inactive flag. Update, ChangeMat and DeadPerformer read it: once set, Update does nothing
    /// and ChangeMat refuses to swap materials.
    /// </summary>
    protected Material origiMaterial;
    [SerializeField]
    [Header("使用非通用mat當作Origin")]protected bool isUseCustomMat;
    protected bool stopAction;
    [Header("受擊位置")][SerializeField]protected WeaknessPoint[] weaknessPoints;
    public bool isShowWeakiness;
	#endregion        
    
    #region 心
    public Collider2D heartCollsion;
    [Header("推開特效")][SerializeField]private ParticleSystem pushAwayEffect;
    [Header("心臟的推開特效")][SerializeField]private ParticleSystem pushAwayHeartEffect;
    [Header("發射器(配合Flip請將發射器位置放置在axis底下")]public Transform[] firePos;
    [Header("Heart、SFCircle需要防止被反轉")][SerializeField]protected bool isNeedFlipTipInfo;
    /// <summary>
    /// The RGB used by alpha fades and colour resets. ResetToCurrentColor also applies its alpha.
    /// </summary>
    protected Color originColor;
    bool isAlphaChange;
    float alphaChangeSpeed;
    /// <summary>
    /// targetAlpha and currentAlpha drive the fade in Update; alphaChangeSpeed is alpha units per
    /// second.
    /// </summary>
    float targetAlpha = 1;
    float currentAlpha = 1;
    float angleSmoothTime = 0.3f;
    protected bool isSpriteHide;
    public bool isDramaNoHurt;
    protected LevelAssetData levelData;
    #endregion    

	#region 一般攻擊
	#endregion

	#region 護盾
    public bool isShield;
	#endregion

	#region 破壞
    float _hp;
    /// <summary>
    /// 破壞開始時會更新
    /// </summary>
    protected float stableHp;
    /// <summary>
    /// Every assignment is clamped to the range 0 to hpMax. hpMax must therefore be set before hp
    /// is written, or values are cut to the old maximum.
    /// </summary>
    protected float hp{
        get{
            return _hp;
        }
        set{
            _hp = value;
            if(_hp < 0){
                _hp = 0;
            }
            if(_hp > hpMax){
                _hp = hpMax;
            }
        }
    }
    /// <summary>
    /// BOSS現在的最大HP(會隨階段而改變)
    /// </summary>
    [HideInInspector]public float hpMax;
    [SerializeField]public Heart heart;
    [SerializeField]GameObject breakEffect;
    protected SFCircle sfCircle;
    [SerializeField]private SpriteRenderer breakEffectCountDown;
    private Material breakEffectCountDownMat;
    [SerializeField]private SpriteRenderer bossSkillCountDown;
    [HideInInspector]public Material bossSkillCountDownMat;
    [HideInInspector]public bool isBreakState;
    float breakStateCount;
    /// <summary>
    /// Length of a break state in seconds; BreakStateUpdate times against it.
    /// </summary>
    const float breakStateTime = 30;
	#endregion(完成)

	#region 能量
    protected List<BossHpStackData> bossHpStackDatas = new List<BossHpStackData>();
    protected float autoEnergyCount;
    /// <summary>
    /// autoEnergyFeq, autoEnergyCount, autoEnergyNum and autoEnergyRect are not read here.
    /// isAutoEnergy gates CheckEnergyCanCreate.
    /// </summary>
    protected float autoEnergyFeq;
    protected bool isAutoEnergy;
    protected int autoEnergyNum;
    protected Rect autoEnergyRect;
	#endregion(完成)

    protected Animator anim;
    [HideInInspector]public Vector2 heartPos;
    /// <summary>
    /// Seconds left before automatic recovery may start. Update counts it down while recovery is
    /// held back.
    /// </summary>
    protected float delayAutoRecoverHp;
    /// <summary>
    /// Per-frame loop, in order: the break timer, the shield sync, a break trigger at the stage
    /// floor or recovery toward stableHp, UI and heart masks, the alpha fade, then the turn
    /// rotation.
    /// </summary>
    protected override void Update(){
        if(isDead){
            return;
        }

        if(stopAction){
            return;
        }

		MyGame.m.uiBossHp.RefreshChechPoint(continuePoints);

		#region 破壞階段
        BreakStateUpdate();

        // While shielded, the heart shield is hidden during a break and shown otherwise. Each call
        // is made only when heart.isActive() reports the state that calls for the switch.
        if(isShield){
            if(isBreakState){
                if(heart.isActive()){
                    heart.ShowShield(false);
                }
            }else{
                if(!heart.isActive()){
                    heart.ShowShield(true);
                }
            }
        }

        // Exact float equality: a break starts only when hp sits exactly on the current stage's
        // minHp. stableHp is captured first, so recovery later caps at this value.
        if(hp == bossHpStackDatas[currentProcessReverse].minHp){
            if(!isBreakState){
                stableHp = hp;
                TriggerBreaking();
            }
        }else{
            //恢復階段
            if(delayAutoRecoverHp <= 0
            && MyGame.m.tutorial.bossTutorialPhase != Tutorial.BossTutorialPhase.tryEat
            && MyGame.m.tutorial.bossTutorialPhase != Tutorial.BossTutorialPhase.tryFirstUpload){
                // tryFirstUpload was already excluded by the outer condition, so in practice only
                // tryStrikeHeart reaches this branch. It regains 0.1 percent of the stage maxHp
                // per second. Example: maxHp 1000 gives 1 HP per second, capped at 1.25 times
                // stableHp.
                if(MyGame.m.tutorial.bossTutorialPhase == Tutorial.BossTutorialPhase.tryStrikeHeart 
                || MyGame.m.tutorial.bossTutorialPhase == Tutorial.BossTutorialPhase.tryFirstUpload){
                    hp += Time.deltaTime * 0.1f * (bossHpStackDatas[currentProcessReverse].maxHp / 100f);
                    if(hp > stableHp * 1.25f){
                        hp = stableHp * 1.25f;
                    }
                }else{
                    //一般正常狀態
                    if(MyGame.difficultyValue == 1){
                        hp += Time.deltaTime;
                    }else if(MyGame.difficultyValue >= 3){
                        hp += Time.deltaTime * 10f;
                    }else{
                        hp += Time.deltaTime * 5f;
                    }
                    
                    if(hp > stableHp){
                        hp = stableHp;
                    }
                }
                
                // The down tip and the restore loop sound run only while hp is below stableHp.
                // They stop once recovery catches up.
                if(hp == stableHp){
                    heart.ShowDownTip(false);
                    SoundManager.m.StopLoopAudio("battle_bossRestoreState");
                }else{
                    heart.ShowDownTip(true);
                    SoundManager.m.PlayLoopAudio("battle_bossRestoreState");
                }
            }else{
                delayAutoRecoverHp -= Time.deltaTime;
                heart.ShowDownTip(false);
            }
        }

        MyGame.m.uiBossHp.Refresh(hp);

        // Both masks use the same stage range through CurrentStackPercentageHp. Example: stage 300
        // to 600 with stableHp 450 gives a real mask of 0.5.
        if(heart != null){
            //正式血量
            heart.SetMaskValue(CurrentStackPercentageHp(stableHp));
            //虛擬血量(因會不斷變化所以以Stable當最大值，而不是當下的最大值)
            heart.SetMaskVirtualValue(CurrentStackPercentageHp(hp));
        }
		#endregion        

        if(isAlphaChange){
            // Moves alpha linearly at alphaChangeSpeed per second. Example: speed 1 fades from 1
            // to 0 in about one second. The fade snaps to the target when within 0.01 and then
            // stops.
            currentAlpha = Mathf.MoveTowards(currentAlpha,targetAlpha,Time.deltaTime * alphaChangeSpeed);
            if(Mathf.Abs(currentAlpha - targetAlpha) < 0.01f){
                currentAlpha = targetAlpha;
				isAlphaChange = false;				
			}            
			// The RGB is rebuilt from originColor, so any tint set by SetSpriteColor is lost
			// during a fade.
			spriteRenderer.color = new Color(originColor.r,originColor.g,originColor.b,currentAlpha);            
            foreach(var thisSpriteRender in otherSpriteRenderer){
                thisSpriteRender.color = new Color(originColor.r,originColor.g,originColor.b,currentAlpha);            
            }
        }
        
        /// <summary>
        /// 轉身動畫
        /// </summary>
        if(spriteObject != null){
            // Smoothly turns the sprite object about its local X axis toward targetZaxisAngle over
            // about angleSmoothTime seconds. It snaps when within 0.01, after which the inequality
            // check skips further work.
            if(angleCurrent != targetZaxisAngle){
                if(Mathf.Abs(angleCurrent - targetZaxisAngle) < 0.01f){
                    angleCurrent = targetZaxisAngle;
                }
                angleCurrent = Mathf.SmoothDampAngle(angleCurrent,targetZaxisAngle,ref angleVelocity,angleSmoothTime);
                spriteObject.localRotation = Quaternion.Euler(new Vector3(angleCurrent,0,0));
            }
        }
    }

    /// <summary>
    /// Runs after the frame's Update calls, so the pinned heart stays at the fixed world position
    /// with no rotation whatever its parent did that frame.
    /// </summary>
    private void LateUpdate() {
        if(isHeartPinUp){
            heart.transform.position = pinUpPos;
            heart.transform.rotation = Quaternion.identity;   
        }
    }

    /// <summary>
    /// Call order matters. InitHpStack scales the stage fractions by the current hp, so hp and
    /// hpMax must already hold the full HP. levelData must be set before CheckAndTriggerShield
    /// reads it.
    /// </summary>
    public virtual void Init(){
        isDead = false;
        InitHpStack();

        MyGame.m.uiBossHp.Init(bossHpStackDatas);

        //不可刪 進行初次取得heart物件
        heart = GetComponentInChildren<Heart>();
        if(heart == null){
            Debug.LogError("這個BOSS沒有heart物件!");
        }
        // Reset before the shield check, because that check indexes attackSkillBoxs by
        // currentProcess.
        currentProcess = 0;

        CheckAndTriggerShield();
        
        SetBreakState(false);
        breakEffectCountDownMat = breakEffectCountDown.material;
        if(bossSkillCountDown != null){
            bossSkillCountDownMat = bossSkillCountDown.material;
            // A cutoff of 1 starts the skill countdown material fully cut.
            bossSkillCountDownMat.SetFloat("_Cutoff", 1);
        }

        // sfCircle is needed by BreakStateUpdate and SwitchStandUp, so they rely on Init having
        // run.
        sfCircle = breakEffect.GetComponent<SFCircle>();
    }

    public void CheckAndTriggerShield(){
        Debug.Log($"確認護盾中:{currentProcess}");
        bool activeShield =false;
        // At difficulties 0 and 1 only the stage's isShield counts. At 2 and 3,
        // isShieldForDifficulty can also enable the shield. Any other difficulty value leaves the
        // shield off.
        switch(MyGame.difficultyValue){
            case 0:activeShield = levelData.attackSkillBoxs[currentProcess].isShield;break;
            case 1:activeShield = levelData.attackSkillBoxs[currentProcess].isShield;break;
            case 2:
            case 3:
				activeShield = levelData.attackSkillBoxs[currentProcess].isShield;
				if (!activeShield){
					activeShield = levelData.attackSkillBoxs[currentProcess].isShieldForDifficulty;					
				}
				break;
        }
        
        SwitchShield(activeShield);
    }

    public Vector2 GetSpriteObjectPos(){
        return spriteObject.position;
    }

    public float GetHp(){
        return hp;
    }

    /// <summary>
    /// hp is clamped at 0 by its setter, so this is true only when hp is exactly 0 and the boss is
    /// not already flagged dead.
    /// </summary>
    public bool CheckDead(){
        if(isDead){
            return false;
        }
        if(hp <= 0){
            return true;
        }
        return false;
    }

    public void ResetBoss(){
        Init();
    }

    public void OnWeaknessStrike(){
        foreach(var thisWeakness in weaknessPoints){
            thisWeakness.TriggerAnimator("t_action");
        }
    }

    #region 階段

    /// <summary>
    /// A toPhase of 0 means advance by one, so this method cannot jump straight to stage 0.
    /// Example: with 4 stacks at stage 3, advancing gives 4, which is clamped back to 3 and starts
    /// the death sequence.
    /// </summary>
    protected void NextProcess(int toPhase = 0){
		if (toPhase == 0){
			currentProcess++;
        }else{
			currentProcess = toPhase;
        }        
        

        if(currentProcess >= bossHpStackDatas.Count){
            Debug.LogError(string.Format("已經沒有下一個階段了 {0}高於上限:{1}",currentProcess,bossHpStackDatas.Count));
            currentProcess = bossHpStackDatas.Count - 1;            
            DeadPerformer();            
        }else{
            CheckAndTriggerShield();
        }
        Debug.LogError($"執行NextProcess() 目前階段{currentProcess}");
    }
    #endregion

    #region 護盾

    Coroutine shieldCoroutine;
    /// <summary>
    /// Both branches stop any running shield coroutine first, so at most one wait-then-raise
    /// coroutine is active.
    /// </summary>
    public void SwitchShield(bool b){
        if(b){
            if(shieldCoroutine != null){
                StopCoroutine(shieldCoroutine);
            }
            shieldCoroutine = StartCoroutine(TriggerShield());
        }else{
            if(shieldCoroutine != null){
                StopCoroutine(shieldCoroutine);
            }
            isShield = false;
            heart.ShowShield(false);
        }
    }

    /// <summary>
    /// Drops the shield at once and checks once per frame, at end of frame, until
    /// CheckEnergyCanCreate passes. The shield then rises; it never rises during a break.
    /// </summary>
    IEnumerator TriggerShield(){
        isShield = false;
        heart.ShowShield(false);
        //等待能量產生
        while(true){
            if(CheckEnergyCanCreate()){
                break;
            }
            yield return new WaitForEndOfFrame();
        }
        
        isShield = true;
        heart.ShowShield(true);
    }

    #endregion    

	#region 視覺


	/// <summary>
	/// Does nothing once stopAction is set, which is why DeadPerformer applies the white material
	/// before it sets stopAction.
	/// </summary>
	public void ChangeMat(Material mat){
        if(stopAction){
            return;
        }
        if(spriteRenderer){
            spriteRenderer.material = mat;
            foreach(var thisSpriteRender in otherSpriteRenderer){
                thisSpriteRender.material = mat;
            }
        }else{
            Debug.LogError("NONONONONONONONONNO");
        }
    }

    /// <summary>
    /// With isFakeDead the effects, sounds and shakes still play, but action is not stopped and the
    /// level is not completed.
    /// </summary>
    public virtual void DeadPerformer(bool isFakeDead = false){
        SoundManager.m.StopLoopAudio("battle_bossRestoreState");
        if(spriteRenderer){
            ChangeMat(MyGame.m.resDataBase.commonBossMatWhite);
        }

		/// <summary>
		/// 產生死亡特效 依據3D或2D有不同效果
		/// </summary>
		
		
		if (MyGame.m.cameraFollow.is3DViweForBattle){
            // In the 3D battle view the effect is tilted -90 degrees on X and scaled 1.5. In both
            // views it is parented to the boss at heartPos.
            Effect thisEffect = Instantiate(MyGame.m.resDataBase.GetObjectSource(mEffectBossDead), heartPos, Quaternion.Euler(new Vector3(-90,0,0)),transform).GetComponent<Effect>();
            thisEffect.transform.localScale = new Vector3(1.5f,1.5f,1.5f);
        }else{
            Effect thisEffect = Instantiate(MyGame.m.resDataBase.GetObjectSource(mEffectBossDead),heartPos,Quaternion.identity,transform).GetComponent<Effect>();
        }
        

        if(!isFakeDead){
            stopAction = true;
            MyGame.m.tutorial.TriggerTask(Tutorial.BossTutorialPhase.tryKillBoss, true);
            MyGame.m.toolLoadMusicLevel.LevelEndPause();
        }
        StartCoroutine(IDeadPerformer(isFakeDead));
    }

    /// <summary>
    /// Plays a timed chain of sounds, shakes and vibrations totalling about 1.99 seconds of waits:
    /// three steps of 0.33, three of 0.25 and two of 0.125. It then completes the level unless the
    /// death is fake.
    /// </summary>
    IEnumerator IDeadPerformer(bool isFakeDead = false){
        MyGame.m.musicBattlePlayer.Stop();
        SoundManager.m.StopAllLoopAudio();
        
        SoundManager.m.Play("battle_bossDead");
        SoundManager.m.Play("battle_bossDead01");
        ShakeManager.m.OneUIShakeLevel02();
        ShakeManager.BossDeadSmallLong();
        MyControll.m.Vibrate(0.7f,0.1f);
        yield return new WaitForSeconds(0.33f);
        SoundManager.m.Play("battle_bossDead02");
        MyControll.m.Vibrate(0.7f,0.1f);
        yield return new WaitForSeconds(0.33f);
        SoundManager.m.Play("battle_bossDead00");
        MyControll.m.Vibrate(0.7f,0.1f);
        yield return new WaitForSeconds(0.33f);
        SoundManager.m.Play("battle_bossDead02");
        ShakeManager.m.OneUIShakeLevel02();
        ShakeManager.BossDeadBigLong();
        MyControll.m.Vibrate(0.8f,0.1f);
        yield return new WaitForSeconds(0.25f);
        SoundManager.m.Play("battle_bossDead00");
        MyControll.m.Vibrate(0.8f,0.1f);
        yield return new WaitForSeconds(0.25f);
        SoundManager.m.Play("battle_bossDead02");
        MyControll.m.Vibrate(1f,0.1f);
        yield return new WaitForSeconds(0.25f);
        SoundManager.m.Play("battle_bossDead02");
        MyControll.m.Vibrate(1f,0.1f);
        yield return new WaitForSeconds(0.125f);
        SoundManager.m.Play("battle_bossDead00");
        MyControll.m.Vibrate(1f,3);
        yield return new WaitForSeconds(0.125f);
        SoundManager.m.Play("battle_bossDead02");

        if(!isFakeDead){
            MyGame.m.toolLoadMusicLevel.CompleteLevel(true,levelData.isFastEnterAnotherLevel);
        }
    }

    /// <summary>
    /// Only sets the flag. Update then returns early on every frame and CheckDead reports false.
    /// </summary>
    public override void Dead(){
        isDead = true;
    }

	/// <summary>
	/// The break-state look: true tints every sprite dark grey at full alpha, turns off attack
	/// collision and loops the exhausted sound; false restores white, the collision and silence.
	/// </summary>
	protected void SwitchWeakness(bool b){
        if(b){
            if(spriteRenderer != null){
                spriteRenderer.color = new Color(0.25f,0.25f,0.25f,1);
            }
            foreach(var thisSpriteRender in otherSpriteRenderer){
                 thisSpriteRender.color = new Color(0.25f,0.25f,0.25f,1);
            }
            SwitchAttackCollision(false);
            SoundManager.m.PlayLoopAudio("battle_bossExhausted");
        }else{
            if(spriteRenderer != null){
                spriteRenderer.color = new Color(1,1,1,1);
            }
            foreach(var thisSpriteRender in otherSpriteRenderer){
                 thisSpriteRender.color = new Color(1,1,1,1);
            }
            SwitchAttackCollision(true);
            SoundManager.m.StopLoopAudio("battle_bossExhausted");
        }
    }

    /// <summary>
    /// 隱身
    /// </summary>
    public void Hide(float alpahChangeSpeed = 1){
        if(spriteRenderer == null){
            return;
        }
		if (isSpriteHide){
            return;
        }
        isSpriteHide = true;
		SwitchVirtualCollision(false);
		alphaChangeSpeed = alpahChangeSpeed;
        currentAlpha = spriteRenderer.color.a;
        targetAlpha = 0;        
        isAlphaChange = true;
        InvincibleEnd();
    }
    /// <summary>
    /// 顯示
    /// </summary>
    public void Show(float alpahChangeSpeed = 1){
        if(spriteRenderer == null){
            return;
        }

		isSpriteHide = false;
		SwitchVirtualCollision(true);
		alphaChangeSpeed = alpahChangeSpeed;
        currentAlpha = spriteRenderer.color.a;
        Debug.Log($"從{currentAlpha}開始隱形");
        targetAlpha = 1;   
        isAlphaChange = true;
        InvincibleEnd();
    }

    public void SetSpriteColor(Color color){
        if(spriteRenderer == null){
            return;
        }
        // All sprites take the main sprite's current alpha, so an alpha passed in color is
        // ignored.
        spriteRenderer.color = new Color(color.r,color.g,color.b,spriteRenderer.color.a);            
        foreach(var thisSpriteRender in otherSpriteRenderer){
            thisSpriteRender.color = new Color(color.r,color.g,color.b,spriteRenderer.color.a);
        }
    }

    public Color GetSpriteColor(Color color){
        if(spriteRenderer == null){
            return Color.white;
        }
        return spriteRenderer.color;
    }

    public void ResetSpriteColor(){
        if(spriteRenderer == null){
            return;
        }
        spriteRenderer.color = new Color(originColor.r,originColor.g,originColor.b,spriteRenderer.color.a);            
        foreach(var thisSpriteRender in otherSpriteRenderer){
            thisSpriteRender.color = new Color(originColor.r,originColor.g,originColor.b,spriteRenderer.color.a);
        }
    }

    /// <summary>
    /// During a break only the flag is cleared; the collisions and grey tint set by SwitchWeakness
    /// stay. Otherwise collisions return, and the colour resets unless the sprite is hidden.
    /// </summary>
    protected void InvincibleEnd(){
        invincible = false;
        
        if(isBreakState){
            return;
        }
        SwitchAttackCollision(true);
        SwitchVirtualCollision(true);

        if(!isSpriteHide){
            ResetToCurrentColor();
        }
    }

    public void ResetToCurrentColor(){
        if(spriteRenderer != null){
            spriteRenderer.color = originColor;
        }
        foreach(var thisSpriteRender in otherSpriteRenderer){
            thisSpriteRender.color = originColor;
        }
    }
    #endregion


    #region 心臟
    
    bool isHeartPinUp;
    Vector3 origiHeartLocalPos;
    Vector2 pinUpPos;

    /// <summary>
    /// True only in a break state when the player is strictly closer to heartPos than the range.
    /// The 3D view replaces any passed range with 12, and level 50 at stage 8 or later uses 999, so
    /// any distance counts.
    /// </summary>
    public bool CheckCanBeDashOneShot(Vector2 playerPos,float range = 8){
		//因為FlipTwo的時候零件近一些故攻擊範圍加大
		if (MyGame.m.cameraFollow.is3DViweForBattle)
        {
            range = 12;
        }

		if (MyGame.m.currentLevelIndex == 50 && currentProcess >= 8){
            range = 999f;
        }

		if (isBreakState && Vector2.Distance(playerPos,heartPos) < range){
            return true;
        }
        return false;
    }

    /// <summary>
    /// The heart's local position is saved when pinning and restored when released. Releasing
    /// without a prior pin restores the default zero vector.
    /// </summary>
    public void SwitchHeartPutStaticPos(bool b,Vector2 pinUpPos = default){
        isHeartPinUp = b;
        if(b){
            origiHeartLocalPos = heart.transform.localPosition;
            this.pinUpPos = pinUpPos;
        }else{
            heart.transform.localPosition = origiHeartLocalPos;
        }
    }
    #endregion


    #region 破壞階段
    /// <summary>
    /// Update calls this every frame while hp sits at the stage floor outside a break. The tutorial
    /// tasks fire even when the tutorial locks updates, but the break itself only starts when it
    /// does not.
    /// </summary>
    public void TriggerBreaking(){
        breakStateCount = 0;

        MyGame.m.tutorial.TriggerTask(Tutorial.BossTutorialPhase.tryUpload, true);
        MyGame.m.tutorial.TriggerTask(Tutorial.BossTutorialPhase.tryReUpload, true);

        if(MyGame.m.tutorial.isLockUpdate){
            return;
        }
        SetBreakState(true);
    }

    /// <summary>
    /// Ends a break by refilling the current stage, which also clears energy and the player's
    /// parts, and then leaves the break look.
    /// </summary>
    public void EnddingBreaking(){
        RecoverHpByProcess();
        SetBreakState(false);

        MyGame.m.tutorial.TriggerTask(Tutorial.BossTutorialPhase.tryAttack, false);        
    }

    public void SetBreakState(bool b){
        isBreakState = b;
        breakEffect.SetActive(b);
        SwitchWeakness(b);
    }

    /// <summary>
    /// Counts the 30-second break. The cutoff grows from 0 to 1; for example, 15 seconds gives 0.5.
    /// In level 50 the timer resets without ending the break, so the break there lasts until ended
    /// elsewhere.
    /// </summary>
    public void BreakStateUpdate(){
        if(!isBreakState){
            return;
        }
        if(MyGame.m.tutorial.isLockUpdate){
            return;
        }
        if(CheckCanBeDashOneShot(MyGame.m.stand.transform.position)){
            sfCircle.SwitchAim(true);
        }else{
            sfCircle.SwitchAim(false);
        }
        breakStateCount += Time.deltaTime;
        sfCircle.RefreshCountDown(breakStateTime - breakStateCount);
        if(breakEffectCountDownMat != null){
            breakEffectCountDownMat.SetFloat("_Cutoff",breakStateCount / breakStateTime);
        }

        
        if(breakStateCount > breakStateTime){
            breakStateCount = 0;
            if(MyGame.m.currentLevelIndex != 50){
                EnddingBreaking();           
            }
        }
    }
    #endregion(完成)

    #region 傷害處理
    /// <summary>
    /// BOSS進行新階段切換時進行回復該階段血量
    /// </summary>
    public void RecoverHpByProcess(){
        Debug.Log("恢復血量!");
        // Both values go to the stage's maxHp, which the hp setter may cut to hpMax.
        hp = bossHpStackDatas[currentProcessReverse].maxHp;
        stableHp = bossHpStackDatas[currentProcessReverse].maxHp;
        MyGame.m.uiTransferBG.Flash(new Color(0.9f,0.3f,0.24f),0.25f);
        MyGame.m.toolLoadMusicLevel.ClearLevelByClass<Energy>();
        MyGame.m.stand.LossAllPart();
    }

    /// <summary>
    /// Turns cumulative fractions into absolute ranges using the current hp. Example: processDatas
    /// 0.3, 0.6, 1.0 with hp 1000 gives 0 to 300, 300 to 600 and 600 to 1000. The last of these is
    /// stage 0 through currentProcessReverse.
    /// </summary>
    void InitHpStack(){
        bossHpStackDatas.Clear();
        int count = processDatas.Count;
        for(int i = 0 ; i < count ; i ++){
            float minHp = 0;
            float maxHp = 0;
            float proportionInFullHp = 0;
            if(i == 0){
                minHp = 0;
                maxHp = processDatas[i];
                proportionInFullHp = maxHp - minHp;
            }else{
                minHp = processDatas[i - 1];
                maxHp = processDatas[i];
                proportionInFullHp = maxHp - minHp;
            }
            //將比例轉換成單獨的真實數值
            maxHp *= GetHp();
            minHp *= GetHp();
            Debug.Log($"minHp:{minHp} maxHp{maxHp} proportionInFullHp:{proportionInFullHp} HP:{maxHp - minHp}");
            bossHpStackDatas.Add(new BossHpStackData(minHp,maxHp,proportionInFullHp));
        }
    }

    /// <summary>
    /// Position of value within the current stage's range, clamped to 0 to 1. Example: range 600 to
    /// 1000 with value 700 gives 0.25.
    /// </summary>
    public float CurrentStackPercentageHp(float value){
        //用反向比較正常
        int revereseIndex = currentProcessReverse;
        float remeasuredMaxHp = value - bossHpStackDatas[revereseIndex].minHp;
        float remeasuredMinHp = bossHpStackDatas[revereseIndex].maxHp - bossHpStackDatas[revereseIndex].minHp;
        return Mathf.Clamp(remeasuredMaxHp / remeasuredMinHp, 0, 1);
    }


    /// <summary>
    /// 心臟吃完時直接固定
    /// </summary>
    public void StableCurrentHp(int shakeLevel,bool haveEquipStrikeEnergy){
        // Returns early during the eat and first-upload tutorial phases, so stableHp is not locked
        // then.
        if(MyGame.m.tutorial.bossTutorialPhase == Tutorial.BossTutorialPhase.tryEat 
        || MyGame.m.tutorial.bossTutorialPhase == Tutorial.BossTutorialPhase.tryFirstUpload){
            return;
        }
        SoundManager.m.Play("battle_stable");
        MyGame.m.tutorial.TriggerTask(Tutorial.BossTutorialPhase.tryStrikeHeart, true);
        if(MyGame.m.toolLoadMusicLevel.currentBossMain.CheckStableHpDefferent()){
            MyGame.m.toolLoadMusicLevel.currentBossMain.PlayPushEffect();
            switch (shakeLevel)
            {
                case 1:
                    MyControll.m.Vibrate(0.7f,0.15f);
                    ShakeManager.SmallShortShake();
                    break;
                case 2:
                    MyControll.m.Vibrate(0.9f,0.15f);
                    ShakeManager.StrikeAttack();
                    break;
                default:
                    break;
            }

            if(haveEquipStrikeEnergy){
                // The gap is measured against the maxHp at index currentProcess, not
                // currentProcessReverse. Example: stableHp 800, hp 500 and maxHp 1000 give 0.3, so
                // 1 plus floor(0.3 / 0.25) makes 2 energies. The count is at least 1 and at most
                // 3.
                float gapPercentage = (stableHp - hp) / bossHpStackDatas[currentProcess].maxHp;
                int createEnergyNum = 1;
                
                if(gapPercentage > 0.1f){
                    createEnergyNum += Mathf.FloorToInt(gapPercentage / 0.25f);
                }
                if(createEnergyNum > 3){
                    createEnergyNum = 3;
                }
                for(int i = 0 ; i < createEnergyNum ;i++){
                    // Each energy spawns at a random position within radius 7.5 of heartPos.
                    MyGame.m.toolLoadMusicLevel.CreateEnity("mEnergyImmortal", AngleTool.GetRandomCircleRangePos(7.5f,heartPos), null);
                }
            }
        }

        // Locks the current hp as the new stable value, whether or not there was a gap, so later
        // recovery caps here.
        stableHp = hp;

        MyGame.m.playerAccount.touchHeartCount ++;
    }

    public bool CheckStableHpDefferent(){
        if(stableHp == hp){
            return false;
        }
        return true;
    }

    /// <summary>
    /// Never negative: when hp is above stableHp, as the tutorial recovery allows, the result is 0.
    /// </summary>
    public float GetHpAndStableHpGap(){
        Debug.Log($"hp {hp} stableHP{stableHp}");
        return Mathf.Clamp(stableHp - hp,0,Mathf.Infinity);
    }
    #endregion

    #region 能量
    /// <summary>
    /// TriggerShield polls this, so the shield rises only while auto energy is on and no break is
    /// running.
    /// </summary>
    public bool CheckEnergyCanCreate(){
        if(isAutoEnergy && !isBreakState){
            return true;
        }
        return false;
    }
    #endregion

    
    #region 動畫表演

    #region 飄浮效果
    [SerializeField]
    [Header("BOSS飄浮在空中的動態")]protected Animator floatAnim;
    
    /// <summary>
    /// 飄浮效果
    /// </summary>
    /// <param name="b"></param>
    public void FlyPerformer(bool b = true){
        if(b){
            floatAnim.SetTrigger(MyHash.t_On);
        }else{
            floatAnim.SetTrigger(MyHash.t_Off);
        }
    }
    #endregion

    #region 轉身動態
    bool isStandUp;
    float angleCurrent;    
    float angleVelocity;    
    float targetZaxisAngle = 0;
    bool isHeartStandUp;
    #endregion

    /// <summary>
    /// Copies the sprite object's scale and the current boss sprite into slot 0 of the effect's
    /// texture sheet, so the push burst matches the boss's look. The heart effect plays
    /// independently.
    /// </summary>
    public void PlayPushEffect(){
        
        if(pushAwayEffect != null && spriteObject != null){
            pushAwayEffect.gameObject.transform.localScale = spriteObject.localScale;
            pushAwayEffect.textureSheetAnimation.SetSprite(0,spriteRenderer.sprite);
            pushAwayEffect.Play();
        }  
        if(pushAwayHeartEffect != null){
            pushAwayHeartEffect.Play();
        } 
    }    

    #region 站立動畫
    /// <summary>
    /// Standing up sets a -90 target that Update turns toward smoothly. The heart tilt, break
    /// effect offset and circle scale change at once. Passing false reverses each of these.
    /// </summary>
    public void SwitchStandUp(bool b){
        if(b){
            isHeartStandUp = true;
            isStandUp = true;
            targetZaxisAngle = -90;
            heart.transform.localEulerAngles = new Vector3(-67.5f,0,0);
            breakEffect.transform.localPosition = new Vector3(0,0,5f);
            sfCircle.lineRenderer.transform.localScale = new Vector3(1.5f,1.5f,1f);
        }else{
            isHeartStandUp = false;
            isStandUp = false;
            targetZaxisAngle = 0;
            heart.transform.rotation = Quaternion.identity;
            breakEffect.transform.localPosition = new Vector3(0f,0,0);
            sfCircle.lineRenderer.transform.localScale = new Vector3(1,1,1f);
        }
    }
    #endregion


#endregion
}
