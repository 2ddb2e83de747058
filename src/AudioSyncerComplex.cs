/*
 * Fires OnBeat when AudioSpectrum.spectrumValue crosses any bias threshold, up or down, and stores
 * the crossed index in levelIndex for subclasses.
 */
using UnityEngine;

public class AudioSyncerComplex : MonoBehaviour
{
    public float[] bias;
    public float timeStep;
    public float timeToBeat;
    public float restSmoothTime;


    private float m_previousAudioValue;
    private float m_audioValue;
    private float m_timer;
    protected bool m_isBeat;
    protected int levelIndex;

    public virtual void OnBeat()
    {
        m_timer = 0;
        m_isBeat = true;
    }
    public virtual void OnUpdate()
    {
        m_previousAudioValue = m_audioValue;
        m_audioValue = AudioSpectrum.spectrumValue;

        int _band = -1;

        // Ascending order means the highest crossed index wins; e.g. bias {0.2, 0.5}, previous
        // 0.1, now 0.6: both thresholds are crossed and _band is 1. Indices below levelIndex, and
        // crossings within timeStep of the last beat, are ignored.
        for (int i = 0; i < bias.Length; i++)
        {
            if (m_previousAudioValue > bias[i] && m_audioValue <= bias[i])
            {
                if (m_timer > timeStep && i >= levelIndex)
                {
                    _band = i;
                }
            }
            else if (m_previousAudioValue <= bias[i] && m_audioValue > bias[i])
            {
                if (m_timer > timeStep && i >= levelIndex)
                {
                    _band = i;
                }
            }
        }

        if (_band != -1)
        {
            levelIndex = _band;
            OnBeat();
        }

        m_timer += Time.deltaTime;
    }

    void Update()
    {
        OnUpdate();
    }
}
