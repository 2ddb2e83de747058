/*
 * Arranges a pool of spawned effect objects evenly around a circle and spins them at a set angular
 * speed. TriggerOn stores the radius, speed and count, sizes the optional circle drawer and ball,
 * and lays the points out. While active, Update rebuilds the layout whenever the requested count
 * (inputNum) differs from the last applied one (currentNum), then advances each visible point's
 * angle unless rotation is stopped. TriggerOff hides everything and leaves Update idle, and
 * GetQueuePos and GetQueueFirstPos read world positions of visible points in pool order.
 */
using System.Collections.Generic;
using UnityEngine;

public class PointAround : MonoBehaviour
{
    [SerializeField]
    GameObject standTailStayEffectSample;
    [SerializeField]
    DrawCircle drawCircle;
    [SerializeField]
    GameObject ball;
    bool isActive;
    float angularSpeed;
    float rotationRadius;
    bool isSetColorDifferent = false;
    int redNum;
    int baseNum;
    /// <summary>
    /// Last count applied by Update. TriggerOn and AddNum lay out directly without writing it, so
    /// the next active Update may see a mismatch and rebuild again, which restarts every point at
    /// its evenly spaced angle.
    /// </summary>
    int currentNum;
    int inputNum;
    bool isStopRotate;
    /// <summary>
    /// The pool only grows: RefreshPool instantiates missing objects and hides those beyond the
    /// requested count, so objects are reused across count changes.
    /// </summary>
    List<PointAroundObject> pointAroundPool = new List<PointAroundObject>();

    public bool autoStart;
    public int customNum;
    public float customRange;
    public float customSpeed;

    // Start is called before the first frame update
    void Start()
    {
        if (autoStart)
        {
            TriggerOn(customNum, customNum, 0, customRange, customSpeed);
        }
    }
    public void SetNum(int num)
    {
        // Only records the count; Update applies it on a later frame while active.
        inputNum = num;
    }
    public void StopRotate()
    {
        isStopRotate = true;
    }

    public void AddNum(int num)
    {
        // A count that drops to zero or below is stored as 1 and the effect turns off. For
        // example, 2 plus -3 gives -1, which is stored as 1. Otherwise the layout is rebuilt at
        // once.
        inputNum += num;
        if (inputNum <= 0)
        {
            inputNum = 1;
            TriggerOff();
        }
        else
        {
            RefreshPool(inputNum);
        }
    }

    void RefreshPool(int num)
    {


        int shortage;//不足數量
        {
            // Clamped at 0 so a smaller count never removes pool entries; a pool of 3 with num 5
            // creates 2 objects.
            shortage = Mathf.Clamp(num - pointAroundPool.Count, 0, int.MaxValue);
            for (int i = 0; i < shortage; i++)
            {
                var obj = new PointAroundObject(Instantiate(standTailStayEffectSample, transform));
                pointAroundPool.Add(obj);
            }
        }

        // Integer spacing in degrees, so num must be positive. num 4 gives 90 (0, 90, 180, 270),
        // and num 7 gives 51 (0 up to 306).
        var angle = 360 / num;
        for (int i = 0; i < pointAroundPool.Count; i++)
        {
            if (i < num)
            {
                // Restarts the point at its slot angle and shows it; its position is placed by the
                // next rotating Update.
                pointAroundPool[i].Reset(angle * i, rotationRadius);
                if (isSetColorDifferent)
                {
                    ColorRefresh(i);
                }
            }
            else
            {
                pointAroundPool[i].Hide();
            }
        }
    }

    public void SetColorRule(int baseNum, int redNum)
    {
        isSetColorDifferent = true;
        this.baseNum = baseNum;
        this.redNum = redNum;
    }

    /// <summary>
    /// Indices in [baseNum, baseNum + redNum) get a red tint and all others white. The odd and even
    /// branches currently set the same colour.
    /// </summary>
    void ColorRefresh(int i)
    {
        if (i < baseNum + redNum && i >= baseNum)
        {
            if (i % 2 == 1)
            {
                float a = 1;
                pointAroundPool[i].SetColor(new Color(a, 0, 0));
            }
            else
            {
                float a = 1;
                pointAroundPool[i].SetColor(new Color(a, 0, 0));
            }
        }
        else
        {
            if (i % 2 == 1)
            {
                float a = 1;
                pointAroundPool[i].SetColor(new Color(a, a, a));
            }
            else
            {
                float a = 1;
                pointAroundPool[i].SetColor(new Color(a, a, a));
            }
        }
    }

    public void TriggerOn(int num, int baseNum, int redNum, float inputRadius, float inputAngularSpeed = 0)
    {
        // Cleared before the isActive check, so calling TriggerOn while already active only
        // resumes rotation and leaves radius, speed and count unchanged.
        isStopRotate = false;
        if (isActive)
        {
            return;
        }
        angularSpeed = inputAngularSpeed;
        rotationRadius = inputRadius;
        inputNum = num;
        if (drawCircle)
        {
            drawCircle.ResetCircle(50, inputRadius, inputRadius, 0);
        }
        if (ball)
        {
            // The ball's scale equals the radius: radius 3 gives scale (3, 3, 3).
            var d = inputRadius * 2 * 0.5f;
            ball.SetActive(true);
            ball.transform.localScale = new Vector3(d, d, d);
        }
        RefreshPool(inputNum);
        isActive = true;
    }

    public void TriggerOff()
    {
        foreach (PointAroundObject item in pointAroundPool)
        {
            item.Hide();
        }
        if (drawCircle)
        {
            drawCircle.Hide();
        }
        if (ball)
        {
            ball.SetActive(false);
        }
        isActive = false;
    }

    void Update()
    {
        if (!isActive)
        {
            return;
        }
        if (currentNum != inputNum)
        {
            RefreshPool(inputNum);
            currentNum = inputNum;
        }

        if (isStopRotate)
        {
            return;
        }
        foreach (PointAroundObject item in pointAroundPool)
        {
            if (!item.isHide)
            {

                var angle = item.angle;
                // Position comes from the angle before this frame's step is added; angle 90 with
                // radius 2 places the point at local (0, 2).
                float x = Mathf.Cos(angle * Mathf.Deg2Rad) * rotationRadius;
                float y = Mathf.Sin(angle * Mathf.Deg2Rad) * rotationRadius;
                item.SetCirclePos(new Vector2(x, y));
                // Wraps the stored angle below 360 before adding this frame's step, so 370 becomes
                // 10.
                if (angle >= 360)
                {
                    angle = angle % 360;
                }
                item.SetAngle(angle + (Time.deltaTime * angularSpeed));
            }
        }
    }

    /// <summary>
    /// Counts only visible points, in pool order, and returns the world position of the one at
    /// index with z dropped. It returns Vector2.zero when fewer than index + 1 points are visible.
    /// </summary>
    public Vector2 GetQueuePos(int index)
    {
        var count = 0;
        foreach (PointAroundObject item in pointAroundPool)
        {
            if (!item.isHide)
            {
                if (count == index)
                {
                    return item.obj.transform.position;
                }
                count++;
            }
        }

        return Vector2.zero;
    }

    public Vector2 GetQueueFirstPos()
    {
        foreach (PointAroundObject item in pointAroundPool)
        {
            if (!item.isHide)
            {
                return item.obj.transform.position;
            }
        }

        return Vector2.zero;
    }

    /// <summary>
    /// Wraps one spawned object with its current angle; isHide mirrors the active state set by Hide
    /// and Show.
    /// </summary>
    class PointAroundObject
    {
        public PointAroundObject(GameObject obj)
        {
            this.obj = obj;
            spriteRenderer = obj.GetComponent<SpriteRenderer>();
        }
        public GameObject obj;
        public float angle;
        public float posX;
        public float posY;
        public Vector2 axis;

        public bool isHide;

        SpriteRenderer spriteRenderer;
        public void Reset(float angle, float radius)
        {
            this.angle = angle;
            posX = 0;
            posY = 0;
            axis = new Vector2(0, 0);
            Show();
        }

        public void SetColor(Color color)
        {
            if (spriteRenderer != null)
            {
                spriteRenderer.color = color;
            }
            else
            {
                Debug.LogError("這物件沒有SpriteRender，但是仍然卻想要使用，是否該加個SpriteRender?");
            }
        }

        public void SetAngle(float v)
        {
            this.angle = v;
        }

        public void SetCirclePos(Vector2 pos)
        {
            // axis is zeroed by Reset, so the local position is normally just the circle offset
            // from the PointAround transform, which is the parent set at Instantiate.
            obj.transform.localPosition = axis + pos;
        }

        public void Hide()
        {
            isHide = true;
            obj.SetActive(false);
        }

        void Show()
        {
            isHide = false;
            obj.SetActive(true);
        }
    }
}
