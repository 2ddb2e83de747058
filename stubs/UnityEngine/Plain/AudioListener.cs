// Stand-in for Unity's AudioListener (UnityEngine): nothing is heard, so the spectrum it reports is silence.
using System;

namespace UnityEngine
{
    public enum FFTWindow { Rectangular = 0, Triangle = 1, Hamming = 2, Hanning = 3, Blackman = 4, BlackmanHarris = 5 }

    public class AudioListener : Behaviour
    {
        public static void GetSpectrumData(float[] samples, int channel, FFTWindow window)
        {
            Array.Clear(samples, 0, samples.Length);
        }
    }
}
