using UnityEngine;

/// <summary>
/// Spins a transform around Y or Z, optionally swinging back and forth over pinponRange degrees.
/// </summary>
public class CommonRotate : MonoBehaviour
{
    public bool isUGUI;
    public bool isPinPon;
    public float pinponRange;

    float rangeStart;
    float rangeEnd;
    bool isReverse;

    float isPinponBack = 1f;

    public bool isRandomStartAngle;

    RectTransform rectTransform;
    public enum RotateAxis
    {
        YaxisRotate,
        ZaxisRotate
    }
    [Header("自轉速度(越大越快)")]
    public float rotationSpeed;
    [Header("無視遊戲暫停")]
    public bool ignoreTimeScale;
    public RotateAxis rotateAxis;
    Vector3 axis;

    float agent;
    float originZ;
    bool hasInit;

    void OnEnable()
    {
        if (hasInit)
        {
            // On re-enable the tracked angle goes back to the starting Z, not to the random start
            // angle.
            transform.localEulerAngles = new Vector3(0, 0, originZ);
            agent = originZ;
            isPinponBack = 1f;
        }
    }
    void Start()
    {
        if (isUGUI)
        {
            rectTransform = GetComponent<RectTransform>();
        }
        originZ = transform.localEulerAngles.z;
        agent = originZ;
        hasInit = true;

        if (isRandomStartAngle)
        {
            // Chosen after originZ is stored, so only the first run uses the random angle.
            agent = UnityEngine.Random.Range(0, 360);
        }


        if (isPinPon)
        {
            // The swing extends in the direction of the speed sign; a negative speed measures the
            // range downward and flips the comparisons.
            if (rotationSpeed > 0)
            {
                rangeStart = agent % 360;
                // The end is not wrapped, so it always lies above the start.
                rangeEnd = rangeStart + pinponRange;

                isReverse = false;
            }
            else
            {
                rangeStart = agent % 360;
                rangeEnd = (agent - pinponRange) % 360;
                isReverse = true;
            }
        
        }

        switch (rotateAxis)
        {
            case RotateAxis.YaxisRotate:
                axis = Vector3.down;
                break;
            case RotateAxis.ZaxisRotate:
                axis = Vector3.forward;
                break;
        }
    }
    


    void Update()
    {
        if (isUGUI)
        {
            // The UGUI path rotates the RectTransform relative to itself and tracks the angle in agent.
            if (ignoreTimeScale)
            {
                rectTransform.Rotate(axis * rotationSpeed * isPinponBack * Time.unscaledDeltaTime);
                agent += Time.unscaledDeltaTime * rotationSpeed * isPinponBack;
            }
            else
            {
                rectTransform.Rotate(axis * rotationSpeed * isPinponBack * Time.deltaTime);
                agent += Time.deltaTime * rotationSpeed * isPinponBack;
            }

        }
        else
        {
            switch (rotateAxis)
            {
                case RotateAxis.YaxisRotate:
                    if (ignoreTimeScale)
                    {
                        agent += Time.unscaledDeltaTime * rotationSpeed * isPinponBack;
                    }
                    else
                    {
                        agent += Time.deltaTime * rotationSpeed * isPinponBack;
                    }
                

                    // Euler angles are written before the % wrap, so the next frame adds onto the
                    // wrapped value.
                    transform.localEulerAngles = new Vector3(0, agent, 0);
                    if (!isPinPon) agent = agent % 360;
                    break;
                case RotateAxis.ZaxisRotate:
                    if (ignoreTimeScale)
                    {
                        agent += Time.unscaledDeltaTime * rotationSpeed * isPinponBack;
                    }
                    else
                    {
                        agent += Time.deltaTime * rotationSpeed * isPinponBack;
                    }
                    transform.localEulerAngles = new Vector3(0, 0, agent);
                    if (!isPinPon) agent = agent % 360;
                    break;
            }

        }
        if (isPinPon)
        {
            if (!isReverse)
            {
                // Direction flips once the angle passes a bound; the return only skips the rest of
                // this frame.
                if (isPinponBack > 0 && agent > rangeEnd)
                {
                    isPinponBack = -1f;
                    return;
                }
                else if (isPinponBack < 0 && agent < rangeStart)
                {
                    isPinponBack = 1f;
                    return;
                }
            }
            else
            {
                if (isPinponBack > 0 && agent < rangeEnd)
                {
                    isPinponBack = -1f;
                    return;
                }
                else if (isPinponBack < 0 && agent > rangeStart)
                {
                    isPinponBack = 1f;
                    return;
                }

            }
        }
    }
    void FixedUpdate()
    {
    }
}
