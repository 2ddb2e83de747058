using UnityEngine;

/// <summary>
/// A beat fires when AudioSpectrum.spectrumValue crosses bias in either direction, at most once per
/// timeStep seconds. Subclasses animate in OnBeat and ease back to rest in OnUpdate.
/// </summary>
public class AudioSyncer : MonoBehaviour
{
    [Header("觸發節拍的門檻值")]
    public float bias;
    [Header("兩次節拍之間最少間隔(秒)")]
    public float timeStep;
    [Header("節拍動作花費的時間(秒)")]
    public float timeToBeat;
    [Header("回到原狀的速度")]
    public float restSmoothTime;

    private float m_previousAudioValue;
    private float m_audioValue;
    private float m_timer;
    protected bool m_isBeat;

    public virtual void OnBeat()
    {
        m_timer = 0;
        m_isBeat = true;
    }

    public virtual void OnUpdate()
    {
        m_previousAudioValue = m_audioValue;
        m_audioValue = AudioSpectrum.spectrumValue;

        // 往下穿過門檻
        bool isCrossDown = m_previousAudioValue > bias && m_audioValue <= bias;
        // 往上穿過門檻
        bool isCrossUp = m_previousAudioValue <= bias && m_audioValue > bias;

        // As in AudioSyncerComplex, the time since the last beat (or since the start) must exceed
        // timeStep; it is counted before this frame's deltaTime is added.
        if ((isCrossDown || isCrossUp) && m_timer > timeStep)
        {
            OnBeat();
        }

        m_timer += Time.deltaTime;
    }

    void Update()
    {
        OnUpdate();
    }
}
