// Stand-in for the Simple 2D Weather Effects asset's fog (UB.Simple2dWeatherEffects.Standard): keeps its density; draws nothing.
using UnityEngine;

namespace UB.Simple2dWeatherEffects.Standard
{
    public class D2FogsNoiseTexPE : MonoBehaviour
    {
        public float Density;
    }
}
