using UnityEngine;

/// <summary>
/// Moves this object to the main camera's position every frame, but not its rotation.
/// </summary>
public class LightAttachToMainCam : MonoBehaviour
{
    Camera mainCam;
    Transform t;

    void Start()
    {
        mainCam = Camera.main;
        t = transform;
    }

    void Update()
    {
        t.position = mainCam.transform.position;
    }
}
