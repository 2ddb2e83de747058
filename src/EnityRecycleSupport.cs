/*
 * Wraps an object horizontally once it leaves the camera's outside rect by more than space.
 * outsideRect.x and width act as the left and right x coordinates, and y is kept on each wrap.
 */
using UnityEngine;
/// <summary>
/// 循環支援
/// </summary>
public class EnityRecycleSupport : MonoBehaviour
{
    public float space;

    [Header(" 傳送到相對位置")] public bool isTeleplotRelatively;

    // Update is called once per frame
    void Update()
    {
        if (MyGame.m.cameraFollow.CheckOverLimitOutside(transform.position, space))
        {
            // In relative mode, exits on the right reappear at the left edge minus space, and
            // exits on the left reappear at the right edge plus space. If the object is out only
            // vertically, nothing moves.
            if (isTeleplotRelatively)
            {
                if (transform.position.x >= MyGame.m.cameraFollow.outsideRect.width)
                {
                    Teleplot(new Vector2(MyGame.m.cameraFollow.outsideRect.x - space, transform.position.y));
                    return;
                }
                else if (transform.position.x <= MyGame.m.cameraFollow.outsideRect.x)
                {
                    Teleplot(new Vector2(MyGame.m.cameraFollow.outsideRect.width + space, transform.position.y));
                    return;
                }
            }
            else
            {
                // Otherwise every exit lands beyond the right edge.
                Teleplot(new Vector2(MyGame.m.cameraFollow.outsideRect.width + space, transform.position.y));
            }
        }
    }

    public void Teleplot(Vector2 pos)
    {
        transform.position = pos;
    }
}
