/*
 * Bobs an object up and down around its starting local position, either by writing a ping-pong
 * interpolation every frame or by chaining tweens between two end points. Start records the two
 * end points and an optional random start delay. Update first burns down that delay, then runs
 * whichever mode isUseDOTMove selects. ResetPos stops tweens, snaps the object to the local origin
 * and clears the phase so the motion starts over.
 */
using UnityEngine;
using DG.Tweening;

public class CommonFloatMove : MonoBehaviour
{

    bool isArrive;
    int index;
    Vector2 currentTarget;

    [Header("幅度")]
    public float range = 1f;
    [Header("權值")]
    public float weight = 0.5f;

    /// <summary>
    /// Index 0 is range above the start position and index 1 is range below it; both are fixed in
    /// Start.
    /// </summary>
    Vector2[] pos = new Vector2[2];

    [SerializeField]
    [Header("是否使用DOTMove")]
    bool isUseDOTMove;

    [SerializeField]
    [Header("亂數Delay")]
    bool isDelay;

    bool isDelayBlock;
    float delayCount;
    void Start()
    {
        pos[0] = new Vector2(transform.localPosition.x, transform.localPosition.y + range);
        pos[1] = new Vector2(transform.localPosition.x, transform.localPosition.y - range);
        // A random wait of 0 to 1 second, used only when isDelay is set, so that several copies
        // move out of phase.
        delayCount = UnityEngine.Random.Range(0f, 1f);

        isDelayBlock = isDelay;

        if (isUseDOTMove)
        {
            currentTarget = pos[0];
            transform.localPosition = pos[index];
        }
    }

    float value = 0.5f;
    float count = 0f;


    void Update()
    {
        if (isDelayBlock)
        {
            delayCount -= Time.deltaTime;
            if (delayCount<0)
            {
                isDelayBlock = false;
            }
            return;
        }

        
        if (isUseDOTMove)
        {
            // In tween mode each arrival starts the next leg, lasting weight times the distance;
            // with range 1 and weight 0.5, the 2-unit leg takes 1 second.
            if (isArrive)
            {
                index++;
                if (index >= pos.Length)
                {
                    index = 0;
                }

                currentTarget = pos[index];
                float distance = Vector2.Distance(transform.localPosition, currentTarget);
                transform.DOLocalMove(currentTarget, weight * distance);
                isArrive = false;
            }

            // Arrival is detected by distance rather than by tween completion. On the first frame
            // after Start the object already sits within 0.01 of pos[0], which starts the first
            // leg toward pos[1].
            if (Vector2.Distance(transform.localPosition, currentTarget) <= 0.01f)
            {
                isArrive = true;
            }
        }
        else
        {
            // PingPong maps count onto 0..1..0, so a full top-bottom-top cycle takes 2 / weight
            // seconds, e.g. 4 seconds at weight 0.5.
            count += Time.deltaTime * weight;
            value = Mathf.PingPong(count, 1f);
            transform.localPosition = Vector2.Lerp(pos[0], pos[1], value);
        }
        
    }
    public void ResetPos()
    {
        if (isUseDOTMove)
        {
            transform.DOKill();
        }
        transform.localPosition = Vector2.zero;
        count = 0f;
        value = 0.5f;
        // Setting isArrive makes the next tween-mode Update start a new leg from wherever the
        // object now is.
        isArrive = true;
    }
}
