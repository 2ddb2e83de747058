using UnityEngine;

/// <summary>
/// Copies the main camera's forward direction every frame so this object stays facing the same way
/// as the camera.
/// </summary>
public class FaceToCamera : MonoBehaviour
{
    Camera mainCam;
    Transform t;

    void Start()
    {
        // Camera.main is read only once, so a camera that is swapped later is not followed.
        mainCam = Camera.main;
        t = transform;
    }

    void Update()
    {
        t.forward = mainCam.transform.forward;
    }
}
