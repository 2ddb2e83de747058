// Stand-in for the EZ Camera Shake asset (EZCameraShake): plain, shakes are made and faded out but no camera moves.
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
            return new CameraShakeInstance();
        }

        public CameraShakeInstance StartShake(float magnitude, float roughness, float fadeInTime)
        {
            return new CameraShakeInstance();
        }
    }

    public class CameraShakeInstance
    {
        public void StartFadeOut(float fadeOutTime)
        {
        }
    }
}
