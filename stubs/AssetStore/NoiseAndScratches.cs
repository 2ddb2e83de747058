// Stand-in for Unity Standard Assets' NoiseAndScratches image effect (UnityStandardAssets.ImageEffects): keeps its grain range; draws nothing.
using UnityEngine;

namespace UnityStandardAssets.ImageEffects
{
    public class NoiseAndScratches : MonoBehaviour
    {
        public float grainIntensityMin = 0.1f;
        public float grainIntensityMax = 0.2f;
    }
}
