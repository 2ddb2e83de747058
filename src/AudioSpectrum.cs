using UnityEngine;

/// <summary>
/// Reads the listener's spectrum every frame and publishes its lowest band, scaled, as
/// spectrumValue for the beat syncers to read.
/// </summary>
public class AudioSpectrum : MonoBehaviour
{
    /// <summary>
    /// 目前的頻譜值(最低頻段 * valueScale)，每幀更新
    /// </summary>
    public static float spectrumValue;

    [Header("取樣數(2的次方，64~8192)")]
    public int sampleSize = 128;
    [Header("頻譜值的放大倍率")]
    public float valueScale = 100;

    private float[] m_audioSpectrum;

    private void Awake()
    {
        m_audioSpectrum = new float[sampleSize];
    }

    private void Update()
    {
        // 取得目前所有播放中聲音的頻譜(第0聲道)
        AudioListener.GetSpectrumData(m_audioSpectrum, 0, FFTWindow.Hamming);

        if (m_audioSpectrum.Length > 0)
        {
            spectrumValue = m_audioSpectrum[0] * valueScale;
        }
    }
}
