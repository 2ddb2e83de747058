/*
 * Drives camera shakes, UI shakes, controller vibration and full-screen filters from one object
 * that registers itself as the static instance m in Awake. The static shake presets feed fixed
 * magnitude, roughness and fade values to the camera shaker, longer ones also play an earthquake
 * sound, and several instance methods fan out to every UIShake as well. Night tint, sandstorm fog
 * and background blur are set by switch methods that only store a target and raise a flag; Update
 * then eases each value every frame until it is close enough to snap. Several methods share the
 * vignette and color-grading settings of one post-process volume.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using DG.Tweening;
using Sirenix.OdinInspector;
using UnityEngine.Rendering.PostProcessing;
using UnityEngine.SceneManagement;
using UnityStandardAssets.ImageEffects;
using UB.Simple2dWeatherEffects.Standard;
using XPostProcessing;
public class ShakeManager : MonoBehaviour
{
    [SerializeField]UIShake []uiShakes;
    public static ShakeManager m;
    public float FadeInTime;

    [SerializeField]
    CameraFilterPack_TV_CompressionFX compressionFX;
    [SerializeField]
    CameraFilterPack_FX_Glitch1 glitch1;
    [SerializeField]
    CameraFilterPack_FX_GlitchNoColor glitchNoColor;
    [SerializeField]
    CameraFilterPack_Film_ColorPerfection colorPerfection;
    [SerializeField]
    NoiseAndScratches noiseAndScratches;
    [SerializeField]
    CameraFilterPack_TV_Old_Movie_2 oldMovieEffect;
    [SerializeField]
    CameraFilterPack_OldFilm_Cutting1 cuttingEffect;
    [SerializeField]
    CameraFilterPack_AAA_SuperHexagon superHexagonEffect;
    [SerializeField]
    CameraFilterPack_AAA_SuperComputer superComputerEffect;


    [Header("濾鏡控制的目標")]
    [SerializeField] PostProcessVolume m_PostProcessVolume;
    [SerializeField]PostProcessVolume m_Doom;
    [SerializeField]PostProcessVolume m_Alert;
    [SerializeField]PostProcessVolume m_Glitch;
    float nightTargetValue;
    float nightValueVelocity;
    Vector3 nightTargetColor;
    Vector3 nightCurrentColor;
    Vector3 nightColorVeclocity;
    bool isNightTransting;
    D2FogsNoiseTexPE[] d2FogsNoiseTexPE;
    float sandStormCurrentValue;
    float sandStormTarget;//决定了下一步朝向哪里
    bool isSandStormTransformActive=false;
    Vector3 memoryTargetColor;
    [Header("測試震動")]
    public float Magnitude = 2;
    public float Roughness = 10;
    public float FadeOutTime = 5;
    void Awake()
    { 
        // Static helpers that use m, such as OneShotNew and SamuraiSlash, need this to have run;
        // the three glitch filters start off, and fog components are gathered from children only
        // once, here.
        m=this;
        compressionFX.enabled=false;
        glitch1.enabled=false;
        glitchNoColor.enabled=false;
    d2FogsNoiseTexPE = GetComponentsInChildren<D2FogsNoiseTexPE>();
    }
    void Update()
    {
        // Each of these returns at once unless its own transition flag is set.
        NightEffectUpdate();
        SandStormUpdate();
        SwitchEffectBgBlurUpdate();
    }


    /// <summary>
    /// Forwards to every UIShake in uiShakes; the sibling methods below do the same through their
    /// own UIShake methods.
    /// </summary>
    public void OneUIShake()
    {
        foreach(var shake in uiShakes)
        {shake.TriggerShake();}
    }
      public void OneUIShakeLevel02()
    {
        foreach(var shake in uiShakes)
        {shake.TriggerShake02();}
    }

    
    public void OneUIShakeLight()
        {
        foreach(var shake in uiShakes)
        {shake.TriggerShake03();}
        }

    public void UIShakeWhenDelete()
    {
        foreach(var shake in uiShakes)
        {shake.UIShakeWhenDelete();}
    }

    public void UIShakeWhenDeleteShoot()
    {
        foreach(var shake in uiShakes)
        {shake.UIShakeWhenDeleteShoot();}
    }

    public void UIShakeWhenDeleteBlock()
    {
        foreach(var shake in uiShakes)
        {shake.UIShakeWhenDeleteBlock();}
    }

    //--------普通震動---------------------------------------------------
    static float loopMagnitude = 0.5f;
    static float loopRoughness = 10;
    static float loopFadeInTime = 0.5f;
    public static void OneShot()
    {
        InstanceShake(2, 30, 0, 0.5f);
    }
    /// <summary>
    /// Kept so LoopShakeOff can fade the running loop; isOpenLoop stops a second LoopShakeOn from
    /// stacking another shake.
    /// </summary>
    static EZCameraShake.CameraShakeInstance currentLoopShake;
    static bool isOpenLoop;
    static int randomLoopSoundID;
    public static void LoopShakeOn(bool isVibrate=true)
    {
        if (isOpenLoop) { return; }
        if (isVibrate)
        { MyControll.m.Vibrate(Mathf.Clamp(loopMagnitude/3f,0.25f,0.5f), -1f, true); }
        currentLoopShake = EZCameraShake.CameraShaker.Instance.StartShake((loopMagnitude), loopRoughness, loopFadeInTime);
        isOpenLoop = true;
        // The previous loop sound is stopped under its old ID before a new ID is drawn, so
        // LoopShakeOff can later stop this loop by its own ID.
        SoundManager.m.StopLoopAudio("battle_earthquake", randomLoopSoundID);
        randomLoopSoundID = AngleTool.GetRandomID();
        Debug.Log(randomLoopSoundID);
        SoundManager.m.PlayLoopAudio("battle_earthquake", -1f, 1, randomLoopSoundID, false);
    }
    /// <summary>
    /// These values are read only when LoopShakeOn starts a shake, so set them before calling it.
    /// </summary>
    public static void LoopShakeSet(float magnitude = 0.5f, float roughness = 10, float fadeInTime = 0.5f)
    {
        loopMagnitude= magnitude;
        loopRoughness = roughness;
        loopFadeInTime = fadeInTime;
    }
    public static void LoopShakeOff()
    {
        if (currentLoopShake!= null)
        { currentLoopShake.StartFadeOut(1); }
        Debug.Log(randomLoopSoundID);
        SoundManager.m.StopLoopAudio("battle_earthquake",randomLoopSoundID);
        isOpenLoop = false; 
       // Puts the defaults back, so custom loop settings must be set again before the next
       // LoopShakeOn.
       LoopShakeSet();
       MyControll.m.StopLoopVirbrate();
    }

    /// <summary>
    /// Goes to the shaker directly, so no earthquake sound check is made.
    /// </summary>
    public static void Resonance()
    {
        EZCameraShake.CameraShaker.Instance.ShakeOnce(3, 20, 0, 1.5f);
    }
    public static void OneShotNew()
    {
        InstanceShake(3f, 30, 0f, 0.5f);
        m.OneUIShakeLevel02();
    }
    public static void SamuraiSlash()
    {
        InstanceShake(5f, 30, 0f, 0.5f);
        m.OneUIShakeLevel02();
    }
    public static void ItemSpeedRush()
    {
        InstanceShake(.5f, 10, 0.2f, 0.4f);
    }
    public static void StrikeAttack()
    {
        InstanceShake(.5f, 10, 0.2f, 0.4f);
    }

    public static void SomeBigObjectTrigger()
    { InstanceShake(1.5f, 15, 1, 7); }
    public static void SomeBigObjectTriggerShort()
    { InstanceShake(3, 15, 1, 3.5f); }
    public static void BulletTriggerShort()
    { InstanceShake(.5f, 10, 0.2f, 0.4f); }

    public void MissileSmall()
    {
        InstanceShake(2, 20, 0.2f, 0.4f);
        foreach (var shake in uiShakes)
        { shake.TriggerShakeSmall(); }
    }
    public void PlayerShootingMissile()
    {
        MyControll.m.Vibrate(0.8f, 0.15f, false);
        InstanceShake(2, 25, 0.1f, 0.2f);
        foreach (var shake in uiShakes)
        { shake.TriggerShakeMini(); }
    }
    public void PlayerDeadPerformerSmall()
    {
        InstanceShake(2, 25, 0.1f, 0.2f);
        foreach (var shake in uiShakes)
        { shake.TriggerShakeMini(); }
    }
    public void PlayerDeadPerformerBig()
    {
        InstanceShake(4, 25, 0.1f, 0.2f);
        foreach (var shake in uiShakes)
        { shake.TriggerShakeSmall(); }
    }
    public static void SmallShortShake()
    {
        InstanceShake(2, 10, 0.4f, 0.8f);
    }
    public static void KnightStrikeShake()
    { InstanceShake(1f, 10, 1f, 6); }
    public static void KnightStrikeShakeShort()
    { InstanceShake(1f, 10, 1, 3); }

    public static void BossDeadSmallLong()
    { InstanceShake(1.5f, 7.5f, 1, 3.5f); }
    public static void BossDeadBigLong()
    { InstanceShake(3, 15, 1, 3.5f); }
    /// <summary>
    /// Fade-outs of 3 seconds or more also play the earthquake sound with fadeOutTime / 3 as its
    /// second argument: SomeBigObjectTrigger's 7 gives about 2.33, while BulletTriggerShort's 0.4
    /// plays none.
    /// </summary>
    public static void InstanceShake(float magnitude, float roughness, float fadeInTime, float fadeOutTime)
    {
        EZCameraShake.CameraShaker.Instance.ShakeOnce(magnitude, roughness, fadeInTime, fadeOutTime);
        if (fadeOutTime >= 3)
            SoundManager.m.PlayLoopAudio("battle_earthquake", fadeOutTime / 3, 1, -1, false);
    }
    public void CuttingEffect(bool b)
    {
        cuttingEffect.enabled = b;
    }
    public void HexagonEffect(bool b)
    {
        superHexagonEffect.enabled = b;
    }
    public void HurtEffect(bool b)
    {
        superComputerEffect.enabled = b;
    }
    public void SwitchOldMovie2(bool b)
    {
        oldMovieEffect.enabled = b;
    }
    /// <summary>
    /// Applies the noise and old-movie filters, then forces the night look off at once, which sets
    /// vignette smoothness to 0.33 and stops any running night transition. The color filter is
    /// written after that call so its value wins; the map compass is hidden while the mode is on
    /// and shown again when it ends.
    /// </summary>
    public void MemoryMode(bool b)
    {
        
        noiseAndScratches.enabled = b;
        NoiseAndScratchesDefault();
        oldMovieEffect.enabled = b;
        memoryTargetColor = new Vector3(1f, 1f, 1f);
        NightEffect(false, true);

        ColorGrading colorGrading;
        if (m_PostProcessVolume != null && 
        m_PostProcessVolume.profile.TryGetSettings(out colorGrading))
        {
            if (b)
            {
                colorGrading.colorFilter.value =
                new Color(memoryTargetColor.x, memoryTargetColor.y, memoryTargetColor.z);
                MyGame.m.uiMapCompass.Hide();
            }
            else
            {
                colorGrading.colorFilter.value = Color.white;
                MyGame.m.uiMapCompass.Show();
            }
        }
    }
    /// <summary>
    /// Turns compression, both glitch filters and the noise on or off together; isAdvance picks the
    /// stronger 0.3 to 0.6 grain range instead of 0.1 to 0.2.
    /// </summary>
    public void SwitchWaveScreen(bool b,bool isAdvance=false)
    {
        if (b)
        {
            compressionFX.Parasite = 100;
        }
        else
        {
            compressionFX.Parasite = 100;
        }
        compressionFX.enabled=b;
        glitch1.enabled=b;
        glitchNoColor.enabled=b;
        noiseAndScratches.enabled=b;
        if(isAdvance)NoiseAndScratchesAdvance();
        else NoiseAndScratchesDefault();
    }
    public void Switch_compressionFX(bool b)
    {
        compressionFX.enabled=b;
    }
   
    public void Switch_glitch1(bool b)
    {
        glitch1.enabled=b;
    }
    public void Switch_glitchNoColor(bool b)
    {
        glitchNoColor.enabled=b;
    }
    public void Switch_noiseAndScratches(bool b)
    {
        noiseAndScratches.enabled=b;
        NoiseAndScratchesDefault();
    }

    /// <summary>
    /// Each level adds compression plus a set of glitch filters, levels 0 and 2 using the same set;
    /// any other level does nothing and starts no timer.
    /// </summary>
    public void WaveScreen(int level, float duration)
    {
        switch (level)
        {
            case 0:
                compressionFX.enabled = true;
                glitchNoColor.enabled = true;
                StartCoroutine(IWaveScreen(duration));
                break;
            case 1:
                compressionFX.enabled = true;
                StartCoroutine(IWaveScreen(duration));
                break;
            case 2:
                compressionFX.enabled = true;
                glitchNoColor.enabled = true;
                StartCoroutine(IWaveScreen(duration));
                break;
            case 3: 
                compressionFX.enabled = true; 
                glitch1.enabled = true;
                StartCoroutine(IWaveScreen(duration));
                break;
            case 4:
                 compressionFX.enabled = true; 
                 glitch1.enabled = true;
                 glitchNoColor.enabled = true;
                 StartCoroutine(IWaveScreen(duration));
                break;
        }
        

    }
    /// <summary>
    /// Waits in scaled time, so a pause holds the filters on; at the end it turns all three off, so
    /// overlapping calls end when the first timer finishes.
    /// </summary>
    IEnumerator IWaveScreen(float duration)
    {
        yield return new WaitForSeconds(duration);
        compressionFX.enabled = false;
        glitch1.enabled = false;
        glitchNoColor.enabled = false;
    }

    /// <summary>
    /// Reports the requested state: true once NightEffect(true) has set the target, even before the
    /// transition finishes.
    /// </summary>
    public bool GetIsNightEffect() {

        if (nightTargetValue >= 1)
            return true;

        return false;
    }


    /*
     * 白色邊框模式
     * mode為1時繼續
     * mode為2時三線
    */
    public void TittleConner(bool b, int mode=0)
    {
        // Shares this vignette with the night effect, which changes only its smoothness; mode 0
        // sets intensity 0.4, modes 1 and 2 set 0.3, and any other mode leaves it unchanged.
        Vignette vignette;
        if (m_PostProcessVolume != null &&
        m_PostProcessVolume.profile.TryGetSettings(out vignette))
        {
            vignette.active = b;
            switch (mode)
            {
                case 0:
                    vignette.intensity.value = 0.4f;
                    break;
                case 1:
                    vignette.intensity.value = 0.3f;
                    break;
                case 2:
                    vignette.intensity.value = 0.3f;
                    break;
            }
        }
    }


    /*
     * 夜晚風格濾鏡
     */
    public void NightEffect(bool b, bool isForce=false)
    {
        isNightTransting = true;
        // multiplier is 2, making the night filter (0.51, 0.51, 1.5), with blue above 1.
        float multiplier = Mathf.Pow(2, 1);

        if (b)
        {
            nightTargetValue = 1.0f;
            nightTargetColor = new Vector3(0.255f, 0.255f, 0.75f) * multiplier;
        }
        else
        {
            nightTargetValue = 0.33f;
            nightTargetColor = new Vector3(1, 1, 1);
        }

        ColorGrading colorGrading;
        if (m_PostProcessVolume != null &&
        m_PostProcessVolume.profile.TryGetSettings(out colorGrading))
        {
            // The current filter is read as the start of the eased change; without a color grading
            // setting, the last stored color is reused.
            nightCurrentColor = new Vector3(colorGrading.colorFilter.value.r, colorGrading.colorFilter.value.g, colorGrading.colorFilter.value.b);

        }
        // Forcing writes both targets at once and clears the flag, so Update does not ease them
        // again.
        if (isForce)
        {
            isNightTransting = false;
            NightEffectForce();

        }
    }

    public void SwitchSandStorm(bool b)
    {
        // Fog components are enabled before easing so density can rise from 0; SandStormUpdate
        // turns each one off again once its density lands on 0.
        if (b)
            sandStormTarget = 1.25f;
        else
            sandStormTarget = 0;
        isSandStormTransformActive = true;
        foreach (var d2FogsNoise in d2FogsNoiseTexPE)
        {
            d2FogsNoise.enabled = true;
        }
    }
    void SandStormUpdate()
    {
        // The flag is never cleared, so after the first switch this runs every frame and holds
        // each density at the target.
        if (!isSandStormTransformActive)
            return;
        foreach (var d2FogsNoise in d2FogsNoiseTexPE)
        {
            // One velocity value is shared by every fog component and passed to each in turn;
            // smoothing time is 1 second, and values within 0.025 of the target snap to it.
            d2FogsNoise.Density = Mathf.SmoothDamp(d2FogsNoise.Density, sandStormTarget, ref sandStormCurrentValue, 1f);

            if (Mathf.Abs(d2FogsNoise.Density - sandStormTarget) < 0.025f)
            {
                d2FogsNoise.Density = sandStormTarget;
            }
            if (d2FogsNoise.Density == 0)
            {
                d2FogsNoise.enabled = false;
            }
        }
    }

    void NightEffectForce()
    {
        // Writes the targets straight into the vignette and color filter with no easing.
        if (m_PostProcessVolume != null)
        {
            Vignette vignette;
            if (m_PostProcessVolume.profile.TryGetSettings(out vignette))
            {
                vignette.smoothness.value = nightTargetValue;
            }
            ColorGrading colorGrading;
            if (m_PostProcessVolume.profile.TryGetSettings(out colorGrading))
            {
                colorGrading.colorFilter.value =
                  new Color(nightTargetColor.x, nightTargetColor.y, nightTargetColor.z);
            }
        }
    }

    void NightEffectUpdate()
    {
        if (!isNightTransting)
            return;
        if (m_PostProcessVolume != null)
        {
            Vignette vignette;
            ColorGrading colorGrading;
            bool vigentteFinCheck = false;
            bool colorFinCheck = false;
            if (m_PostProcessVolume.profile.TryGetSettings(out vignette))
            {
                // Smoothness eases with a 0.3 second smoothing time and snaps within 0.05;
                // SmoothDampAngle treats the value as degrees, which for values between 0 and 1
                // acts like plain damping.
                vignette.smoothness.value = Mathf.SmoothDampAngle(vignette.smoothness, nightTargetValue, ref nightValueVelocity, 0.3f);
                if (Mathf.Abs(vignette.smoothness.value - nightTargetValue) < 0.05f)
                {
                    vigentteFinCheck = true;
                    vignette.smoothness.value = nightTargetValue;
                }

            }
            if (m_PostProcessVolume.profile.TryGetSettings(out colorGrading))
            {
                // The color eases from nightCurrentColor, not from the filter, so a filter changed
                // elsewhere mid-transition is overwritten; it snaps once every channel is within
                // 0.05.
                nightCurrentColor = Vector3.SmoothDamp(nightCurrentColor, nightTargetColor, ref nightColorVeclocity, 0.3f);
                colorGrading.colorFilter.value =
                    new Color(nightCurrentColor.x, nightCurrentColor.y, nightCurrentColor.z);


                if (Mathf.Abs(colorGrading.colorFilter.value.r - nightTargetColor.x) < 0.05f
                && Mathf.Abs(colorGrading.colorFilter.value.g - nightTargetColor.y) < 0.05f
                && Mathf.Abs(colorGrading.colorFilter.value.b - nightTargetColor.z) < 0.05f)
                {
                    colorFinCheck = true;
                    colorGrading.colorFilter.value =
                          new Color(nightTargetColor.x, nightTargetColor.y, nightTargetColor.z);
                }
            }
            // The transition ends only when both parts have snapped; if the profile lacks either
            // setting, the flag stays set and this runs every frame.
            if (vigentteFinCheck && colorFinCheck)
                isNightTransting = false;
        }
    }



    #region 背景模糊
    bool isEffectBgBlurDefaultTransting = false;
    float effectBgBlurDefaultTarget;
    float currentEffectBgBlurDefaultValue;
    public void SwitchEffectBgBlurDefault(bool b)
    {
        // The blur is activated even when switching off, so its radius can ease down to 0 before
        // SwitchEffectBgBlurUpdate deactivates it; the radius target is 1.5 when on.
        if (m_PostProcessVolume != null
        && m_PostProcessVolume.profile.TryGetSettings(out GaussianBlur gb))
        {
            gb.active = true;
            isEffectBgBlurDefaultTransting = true;
            if (b)
            {
                effectBgBlurDefaultTarget = 1.5f;
            }
            else
            {
                effectBgBlurDefaultTarget = 0;
            }
        }
    }
    void SwitchEffectBgBlurUpdate()
    {
        if (!isEffectBgBlurDefaultTransting)
            return;
        if (m_PostProcessVolume != null
        && m_PostProcessVolume.profile.TryGetSettings(out GaussianBlur gb))
        {
            // Within 0.01 of the target the radius snaps and the transition ends, and a 0 target
            // also turns the blur off; otherwise it eases with a 0.1 second smoothing time.
            if (Mathf.Abs(gb.BlurRadius.value - effectBgBlurDefaultTarget) < 0.01f)
            {
                isEffectBgBlurDefaultTransting = false;
                gb.BlurRadius.value = effectBgBlurDefaultTarget;
                if (effectBgBlurDefaultTarget == 0)
                    gb.active = false;
            }
            else
            {
                gb.BlurRadius.value =
                  Mathf.SmoothDamp(gb.BlurRadius, effectBgBlurDefaultTarget, ref currentEffectBgBlurDefaultValue, 0.1f);
            }


        }
    }
    #endregion


    /*
     * 記憶世界
     * 顏色濾鏡
     * 誤差文字
     */
    public void ColorGradingAdjustHSV(float h=0, float s = -20)
    {
        // Sets hue shift and saturation directly with no easing; the defaults give no hue shift
        // and saturation -20.
        if (m_PostProcessVolume.profile.TryGetSettings(out ColorGrading colorGrading))
        {
            colorGrading.hueShift.value = h;
            colorGrading.saturation.value = s;
        }
    }

    public void ActivateBloomAndColorGrading()
    {
        // Color grading and bloom are switched together; while color grading is inactive, the
        // night and memory filter values are still written but not rendered.
        if(m_PostProcessVolume.profile.TryGetSettings(out ColorGrading colorGrading))
        {
            colorGrading.active=true;
        }
        
        if(m_PostProcessVolume.profile.TryGetSettings(out Bloom bloom))
        {
            bloom.active=true;
        }
    }
    public void DeactivateBloomAndColorGrading()
    {
        if(m_PostProcessVolume.profile.TryGetSettings(out ColorGrading colorGrading))
        {
            colorGrading.active=false;
        }
        
        if(m_PostProcessVolume.profile.TryGetSettings(out Bloom bloom))
        {
            bloom.active=false;
        }
    }

    public void NoiseAndScratchesDefault()
    {
        // Default grain range, applied again every time MemoryMode or Switch_noiseAndScratches
        // runs.
        noiseAndScratches.grainIntensityMin=0.1f;
        noiseAndScratches.grainIntensityMax=0.2f;
    }
     public void NoiseAndScratchesAdvance()
    {
        // Stronger grain range, used when SwitchWaveScreen is called with isAdvance.
        noiseAndScratches.grainIntensityMin=0.3f;
        noiseAndScratches.grainIntensityMax=0.6f;
    }


}
