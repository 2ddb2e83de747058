// Stand-in for the EZ Camera Shake asset (EZCameraShake): shakes keep their magnitude, roughness and fade-out state; plain, no camera moves.
using UnityEngine;

namespace EZCameraShake
{
    public class CameraShaker : MonoBehaviour
    {
        // The last shaker to wake, as in the asset.
        public static CameraShaker Instance;

        void Awake()
        {
            Instance = this;
        }

        public CameraShakeInstance ShakeOnce(float magnitude, float roughness, float fadeInTime, float fadeOutTime)
        {
            return new CameraShakeInstance(magnitude, roughness);
        }

        public CameraShakeInstance StartShake(float magnitude, float roughness, float fadeInTime)
        {
            return new CameraShakeInstance(magnitude, roughness);
        }
    }

    public class CameraShakeInstance
    {
        public float Magnitude;
        public float Roughness;
        public bool FadingOut;

        public CameraShakeInstance(float magnitude, float roughness)
        {
            Magnitude = magnitude;
            Roughness = roughness;
        }

        public void StartFadeOut(float fadeOutTime)
        {
            FadingOut = true;
        }
    }
}
