/*
 * Keeps a 3x3 grid of child tiles around a moving position so the ground can extend without limit.
 * Start numbers the children as grid slots. OutsideDetect compares a position with a square of
 * side wide centred on the tile in slot 4. When the position leaves that square, Expand moves the
 * row or column on the far side over to the near side and renumbers every slot, so slot 4 becomes
 * the neighbouring tile in that direction. RefreshOutside then rebuilds the square and the
 * LineRenderer outline around the new centre.
 */
using System.Collections.Generic;
using UnityEngine;

public class UnlimitGround : MonoBehaviour
{
    public enum ExpandDir
    {
        Up,
        Right,
        Left,
        Down,
        Vertical,
        Horizon
    }
    /// <summary>
    /// Half of num scales the offset from the centre tile to the lower-left slot, and with num = 2
    /// that offset is one spacing.
    /// </summary>
    private float num = 2;
    /// <summary>
    /// Spacing between slot positions, and also the side length of the outside square.
    /// </summary>
    private float wide = 20.25f;
    private Rect outsideRect;
    private LineRenderer lineRenderer;
    List<GroundElementData> groundElementDatas = new List<GroundElementData>();

    
    private void RefreshOutside() {
        float r = wide * 0.5f;

        Vector2 pos = GetCenterPos();

        // Here the Rect's width and height fields hold the right and top edge coordinates, not
        // sizes, and OutsideDetect and the outline read them that way. With the centre at (0,0), x
        // = y = -10.125 and width = height = 10.125.
        outsideRect = new Rect(pos.x - r, pos.y - r, pos.x + r, pos.y + r);
        lineRenderer.SetPositions(new Vector3[] {
            new Vector3(outsideRect.x,outsideRect.y),
            new Vector3(outsideRect.x,outsideRect.height),
            new Vector3(outsideRect.width,outsideRect.height),
            new Vector3(outsideRect.width,outsideRect.y)
        });
    }

    private Vector2 GetCenterPos() {
        Vector2 pos = Vector2.zero;

        // If no element holds slot 4, the result stays at the origin.
        foreach (var ele in groundElementDatas)
        {
            if (ele.cardPosID == 4)
            {
                pos = ele.transform.position;
            }
        }

        return pos;
    }

    // Start is called before the first frame update
    void Start()
    {
        // This returns this object and every descendant. The object itself is skipped, and the
        // rest get IDs in hierarchy order.
        var childs = GetComponentsInChildren<Transform>();
        int i = 0;
        foreach (var c in childs)
        {
            if (c.gameObject == gameObject) continue;
            groundElementDatas.Add(new GroundElementData(c, i));
            c.gameObject.name = i.ToString();
            i += 1;
        }

        lineRenderer = GetComponent<LineRenderer>();
        lineRenderer.positionCount = 4;
        // The outline is computed but stays hidden unless it is enabled elsewhere.
        lineRenderer.enabled = false;
        RefreshOutside();
    }

    /// <summary>
    /// Only one direction is handled per call, checked in the order left, down, right, up. With the
    /// centre at (0,0), pos (-11, 50) triggers only Left, and a later call catches the vertical
    /// overflow.
    /// </summary>
    public void OutsideDetect(Vector2 pos) {
        if (pos.x < outsideRect.x)
        {
            Expand(ExpandDir.Left);
        }
        else if (pos.y < outsideRect.y)
        {
            Expand(ExpandDir.Down);
        }
        else if (pos.x > outsideRect.width)
        {
            Expand(ExpandDir.Right);
        }
        else if (pos.y > outsideRect.height)
        {
            Expand(ExpandDir.Up);
        }
        RefreshOutside();
    }

    public void Expand(ExpandDir expandDir)
    {
        // lb is the lower-left slot position, so a centre at (0,0) gives (-20.25, -20.25). Slots
        // follow ID = row*3 + column, with row 0 lowest and column 0 leftmost.
        Vector2 lb = GetCenterPos() + new Vector2(-wide * (num / 2), -wide * (num / 2));

        int sign = 1;
        // Vertical and Horizon are reached through goto from the four direction cases, which set
        // which slots move, how far, and which way to renumber.
        int[] groundPosIDs = new int[1] { 0 };

        float updateDis = 0f;

        switch (expandDir) {
            case ExpandDir.Up:
                groundPosIDs = new int[] { 0, 1, 2 };
                // Up moves the bottom row (slots 0 to 2) to lb.y + 3*wide, one spacing above the
                // top row.
                updateDis = wide * 3;
                sign = 1;
                goto case ExpandDir.Vertical;
            case ExpandDir.Down:
                groundPosIDs = new int[] { 6, 7, 8 };
                // Down moves the top row (slots 6 to 8) to one spacing below the bottom row.
                updateDis = -wide;
                sign = -1;
                goto case ExpandDir.Vertical;
            case ExpandDir.Right:
                groundPosIDs = new int[] { 0, 3, 6 };
                updateDis = wide * 3;
                sign = 1;
                goto case ExpandDir.Horizon;
            case ExpandDir.Left:
                groundPosIDs = new int[] { 2, 5, 8 };
                updateDis = -wide;
                sign = -1;
                goto case ExpandDir.Horizon;
            case ExpandDir.Vertical:

                for (int i = 0; i < groundPosIDs.Length; i++)
                {
                    foreach (var ele in groundElementDatas)
                    {
                        if (ele.cardPosID == groundPosIDs[i])
                        {
                            int x = ele.cardPosID % 3;
                            int y = Mathf.FloorToInt(ele.cardPosID / 3);

                            Vector2 p = new Vector2(lb.x + x * wide,lb.y + updateDis);
                            ele.transform.position = p;
                            // Only the first element whose ID matches is moved.
                            break;
                        }
                    }
                }

                foreach (var ele in groundElementDatas)
                {
                    int x = ele.cardPosID % 3;
                    int y = Mathf.FloorToInt(ele.cardPosID / 3);

                    // Adding 6 mod 9 shifts the rows for Up: 0 becomes 6, 3 becomes 0 and 6
                    // becomes 3. For Down, -6 plus 9 on negatives gives 0 to 3, 3 to 6 and 6 to 0.
                    ele.cardPosID +=  sign * 3 * 2;

                    if (ele.cardPosID < 0) {
                        ele.cardPosID = 9 + ele.cardPosID;
                    }

                    ele.cardPosID = ele.cardPosID % 9;
                    ele.transform.gameObject.name = ele.cardPosID.ToString();
                }
                break;
            case ExpandDir.Horizon:
                for (int i = 0; i < groundPosIDs.Length; i++)
                {
                    foreach (var ele in groundElementDatas)
                    {
                        if (ele.cardPosID == groundPosIDs[i])
                        {
                            int x = ele.cardPosID % 3;
                            int y = Mathf.FloorToInt(ele.cardPosID / 3);

                            // Right places the moved column at lb.x + 3*wide and Left places it at
                            // lb.x - wide, and both keep each tile's row height.
                            Vector2 p = new Vector2(lb.x + updateDis, lb.y + y * wide);
                            ele.transform.position = p;
                            break;
                        }
                    }
                }

                foreach (var ele in groundElementDatas)
                {
                    int x = ele.cardPosID % 3;
                    int y = Mathf.FloorToInt(ele.cardPosID / 3);

                    // Right maps column x to x + 2 mod 3 (0 to 2, 1 to 0, 2 to 1). Left uses x - 2
                    // with 3 added when negative (0 to 1, 2 to 0).
                    int nx = x + sign * 2;

                    if (nx < 0) {
                        nx = 3 + nx;
                    }

                    nx %= 3;
                    ele.cardPosID = y * 3 + nx;
                    ele.transform.gameObject.name = ele.cardPosID.ToString();
                }
                break;
        }
    }
}

/// <summary>
/// Pairs a tile transform with its current slot, and Expand rewrites both cardPosID and the
/// GameObject name.
/// </summary>
public class GroundElementData{
    public int cardPosID;
    public Transform transform;
    
    public GroundElementData(Transform transform,int cardPosID) {
        this.transform = transform;
        this.cardPosID = cardPosID;
    }
}
