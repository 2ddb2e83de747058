// Stand-in for Unity's AudioListener (UnityEngine): nothing is heard, so the spectrum it reports is silence.
using System;

namespace UnityEngine
{
    public enum FFTWindow { Hamming = 2 }

    public class AudioListener : Behaviour
    {
        public static void GetSpectrumData(float[] samples, int channel, FFTWindow window)
        {
            Array.Clear(samples, 0, samples.Length);
        }
    }
}
