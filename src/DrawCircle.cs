/*
 * Draws an ellipse outline with a LineRenderer in local space. ResetCircle stores the point count
 * and radii, then Show and CreatePoints resize the line and sample segments + 1 points around the
 * angle. Hide and CreatePoints use the cached LineRenderer, which Init sets; Start calls Init, and
 * Show calls it when the line is not yet cached.
 */
using UnityEngine;

[RequireComponent(typeof(LineRenderer))]
public class DrawCircle : MonoBehaviour
{
    /// <summary>
    /// Segments stay 0 until ResetCircle, so the Init run from Start sizes the line to a single
    /// point.
    /// </summary>
    private int segments;
    private float xradius;
    /// <summary>
    /// 在2D中不使用Y，使之保持原Y
    /// </summary>
    private float yradius;
    private float zradius;
    private LineRenderer line;

    // Use this for initialization
    void Start()
    {
        Init();
    }

    public void Init()
    {
        line = gameObject.GetComponent<LineRenderer>();
        line.positionCount = (segments + 1);
        line.useWorldSpace = false;
        line.loop = true;
        float useWidth = 0.02f;
        line.startWidth = useWidth;
        line.endWidth = useWidth;
        CreatePoints();
    }

    public void Show()
    {
        if (line)
        {
            line.enabled = true;
        }
        else
        {
            Init();
        }
    }

    public void Hide()
    {
        line.enabled = false;
    }

    public void ResetCircle(int segments, float xradius, float yradius, float zradius)
    {
        this.segments = segments;
        this.xradius = xradius;
        this.yradius = yradius;
        this.zradius = zradius;
        Show();
        CreatePoints();
    }

    /// <summary>
    /// 製作範圍顯示
    /// </summary>
    void CreatePoints()
    {
        line.positionCount = segments + 1;
        float x;
        float y = 0f;//因為是2D平面不需要顯示Y
        float z;
        float angle = 0;

        for (int i = 0; i < (segments + 1); i++)
        {
            // With 4 segments, x radius 2, z radius 3 and y radius 0, the points are (0,0,3),
            // (2,0,0), (0,0,-3), (-2,0,0), (0,0,3), the last repeating the first.
            x = Mathf.Sin(Mathf.Deg2Rad * angle) * xradius;
            z = Mathf.Cos(Mathf.Deg2Rad * angle) * zradius;
            y = Mathf.Cos(Mathf.Deg2Rad * angle) * yradius;
            line.SetPosition(i, new Vector3(x, y, z));

            angle += (360f / segments);
        }
    }
}
