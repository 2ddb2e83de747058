using UnityEngine;

/// <summary>
/// Moves trans to the mouse only while the left button is held.
/// </summary>
public class MouseFollow : MonoBehaviour
{
    public Transform trans;
    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        if (trans == null) {
            return;
        }
        Vector3 p = trans.position;
        if (Input.GetMouseButton(0))
        {
            // Needs a camera tagged MainCamera. The original z is restored, so only x and y follow
            // the mouse.
            p = Camera.main.ScreenToWorldPoint(new Vector3(Input.mousePosition.x, Input.mousePosition.y, Camera.main.nearClipPlane));
            p.z = trans.position.z;
        }
        trans.position = p;
    }
}
