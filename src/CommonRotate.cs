/*
 * Spins or swings an object about its Y or Z axis at rotationSpeed degrees per second, optionally
 * ignoring time scale. UGUI objects are turned incrementally with Rotate, and currentAngle only
 * mirrors the running total. Other objects get their Euler angle rewritten from currentAngle each
 * frame. In ping-pong mode swingSign flips when currentAngle passes the end of the range set up in
 * Start.
 */
using UnityEngine;

public class CommonRotate : MonoBehaviour
{
    public bool isUGUI;
    public bool isPinPon;
    public float pinponRange;

    float rangeStart;
    float rangeEnd;
    bool isReverse;

    /// <summary>
    /// Multiplies the speed: 1 for forward, -1 while swinging back.
    /// </summary>
    float swingSign = 1f;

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

    float currentAngle;
    float originZ;
    bool hasInit;

    void OnEnable()
    {
        if (hasInit)
        {
            // Each re-enable restores the Z angle captured in Start and restarts the swing
            // forward; the random start angle is not drawn again.
            transform.localEulerAngles = new Vector3(0, 0, originZ);
            currentAngle = originZ;
            swingSign = 1f;
        }
    }
    void Start()
    {
        if (isUGUI)
        {
            rectTransform = GetComponent<RectTransform>();
        }
        originZ = transform.localEulerAngles.z;
        currentAngle = originZ;
        hasInit = true;

        if (isRandomStartAngle)
        {
            // The integer overload draws a whole number from 0 to 359. It changes only
            // currentAngle, so a UGUI object keeps its actual rotation.
            currentAngle = UnityEngine.Random.Range(0, 360);
        }


        if (isPinPon)
        {
            if (rotationSpeed > 0)
            {
                rangeStart = currentAngle % 360;
                // The end is not wrapped, so it always lies above the start.
                rangeEnd = rangeStart + pinponRange;

                isReverse = false;
            }
            else
            {
                // With a negative speed the angle falls, so the end lies below the start. C#'s %
                // keeps the sign, e.g. start 10 and range 60 give an end of -50.
                rangeStart = currentAngle % 360;
                rangeEnd = (currentAngle - pinponRange) % 360;
                isReverse = true;
            }
        
        }

        switch (rotateAxis)
        {
            case RotateAxis.YaxisRotate:
                // In the UGUI path, a positive speed about Vector3.down turns the opposite way
                // from the positive Y angle written in the other path.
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
            // The UGUI path rotates the RectTransform relative to itself and tracks the angle in currentAngle.
            if (ignoreTimeScale)
            {
                rectTransform.Rotate(axis * rotationSpeed * swingSign * Time.unscaledDeltaTime);
                currentAngle += Time.unscaledDeltaTime * rotationSpeed * swingSign;
            }
            else
            {
                rectTransform.Rotate(axis * rotationSpeed * swingSign * Time.deltaTime);
                currentAngle += Time.deltaTime * rotationSpeed * swingSign;
            }

        }
        else
        {
            switch (rotateAxis)
            {
                case RotateAxis.YaxisRotate:
                    if (ignoreTimeScale)
                    {
                        currentAngle += Time.unscaledDeltaTime * rotationSpeed * swingSign;
                    }
                    else
                    {
                        currentAngle += Time.deltaTime * rotationSpeed * swingSign;
                    }
                

                    transform.localEulerAngles = new Vector3(0, currentAngle, 0);
                    // Only free spinning wraps the angle below 360; ping-pong needs it unwrapped
                    // to compare against the range ends.
                    if (!isPinPon) currentAngle = currentAngle % 360;
                    break;
                case RotateAxis.ZaxisRotate:
                    if (ignoreTimeScale)
                    {
                        currentAngle += Time.unscaledDeltaTime * rotationSpeed * swingSign;
                    }
                    else
                    {
                        currentAngle += Time.deltaTime * rotationSpeed * swingSign;
                    }
                    transform.localEulerAngles = new Vector3(0, 0, currentAngle);
                    if (!isPinPon) currentAngle = currentAngle % 360;
                    break;
            }

        }
        if (isPinPon)
        {
            if (!isReverse)
            {
                // A flip happens on the frame after the angle passes a bound, so it can overshoot
                // by one frame's step; e.g. start 30 and range 60 swing roughly between 30 and 90.
                if (swingSign > 0 && currentAngle > rangeEnd)
                {
                    swingSign = -1f;
                    return;
                }
                else if (swingSign < 0 && currentAngle < rangeStart)
                {
                    swingSign = 1f;
                    return;
                }
            }
            else
            {
                // Here the speed is negative. With swingSign 1 the angle falls until it is below
                // rangeEnd, then swingSign -1 makes it rise until it is above rangeStart.
                if (swingSign > 0 && currentAngle < rangeEnd)
                {
                    swingSign = -1f;
                    return;
                }
                else if (swingSign < 0 && currentAngle > rangeStart)
                {
                    swingSign = 1f;
                    return;
                }

            }
        }
    }
    void FixedUpdate()
    {
    }
}
