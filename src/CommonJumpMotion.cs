/*
 * Moves a UI element along a jump arc by integrating a growing gravity term against a fixed upward
 * push each frame, with optional constant sideways drift; Init restarts the arc from the anchored
 * origin.
 */
using UnityEngine;

public class CommonJumpMotion : MonoBehaviour
{
    private float horizonPower;
    private float gravity;
    private float jumpPower;
    private RectTransform rectTransform;
    private Vector2 origiPos;
    private float y;
    private float x;
    private bool isHorizonMove;
    void Start()
    {
        rectTransform = GetComponent<RectTransform>();
    }

    public void Init(Vector2 pos,bool isHorizonMove)
    {
        origiPos = Vector2.zero;
        // Init can run before Start has cached the RectTransform, and in that case the position
        // reset is skipped.
        if (rectTransform != null) 
            rectTransform.anchoredPosition = Vector2.zero;
        gravity = 0;
        jumpPower = 750f;
        horizonPower = 250f;
        this.isHorizonMove = isHorizonMove;
        x = 0;
        y = 0;
    }

    void Update()
    {
        // Vertical speed 750 minus gravity reaches zero after 0.25 s, peaking about 94 units up.
        // The element is back at y 0 after about 0.5 s, and with horizontal movement on it drifts
        // 250 units per second.
        gravity += Time.deltaTime * 3000f;
        y += (jumpPower - gravity) * Time.deltaTime;

        if (isHorizonMove)
        {
            x += (horizonPower) * Time.deltaTime;
        }


        rectTransform.anchoredPosition = origiPos + new Vector2(x, y);
    }
}
