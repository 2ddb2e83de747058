/*
 * Animates an object's scale in one of three modes, optionally on the vertical axis only. It can
 * grow once from origiValue up to a capped amount, pulse like a heartbeat, or ping-pong
 * continuously between origiValue and scaleRangeMax. Start sets the base scale, and each enable
 * resets the phase and snaps back to it.
 */
using UnityEngine;
using DG.Tweening;

public class CommonScale : MonoBehaviour
{
    [Header("縮放速度,越大愈快")]
    public float speed;
    Vector3 axis;
    float value;
    float origiValue;

    //只上下方图示，髮左右
    public bool onlyVertical;

    public bool isUnlimit;
    public bool isHeartBeat;
    public float scaleRangeMax = 1f;

    public float origiValueSet = 1;
    void Start()
    {

        if (onlyVertical)
        {
            origiValue = 1;
        }
        else
        {
            origiValue = 1;
        }

        // Only a non-default origiValueSet overrides the base of 1, and it is applied immediately.
        if (origiValueSet != 1)
        {
            origiValue = origiValueSet;
            this.transform.localScale = new Vector2(origiValue, origiValue);

            Debug.Log("origiValue:" + origiValue);
        }
     


    }
    private void OnEnable()
    {
        value = 0;
        this.transform.localScale = new Vector2(origiValue, origiValue);

    }

    void Update()
    {
        if (isUnlimit)
        {

            // Here scaleRangeMax is an amount added to the base, so base 1 and max 1 grow to a
            // scale of 2 and stay there. The clamp comes after the write, so one frame may go
            // slightly past.
            value += Time.deltaTime * speed;
            this.transform.localScale = new Vector2(origiValue + value, origiValue + value);
            if (value > scaleRangeMax)
            {
                value = scaleRangeMax;
            }

        }
        else if (isHeartBeat)
        {
            value += Time.deltaTime * speed;

            var tempScaleValue = Mathf.Lerp(origiValue, scaleRangeMax, Mathf.PingPong(value, 1f));


            if (onlyVertical)
            {
                //上下縮放
                this.transform.localScale = new Vector2(origiValue, tempScaleValue);
            }
            else
            {
                this.transform.localScale = new Vector2(tempScaleValue, tempScaleValue);
            }

            // The reset to -scaleRangeMax makes the pulse. With max 1, value -1 gives a PingPong
            // factor of 1, value 0 gives 0 and value 0.5 gives 0.5. The jump back to -1 then snaps
            // straight to full size before it shrinks again.
            if (value >= 0.5f)
            {
                value = -scaleRangeMax;
            }
        }
        else
        {
            // PingPong(value, 1) cycles the scale between origiValue and scaleRangeMax, with a
            // full round trip every 2 / speed seconds.
            value += Time.deltaTime * speed;

            var tempScaleValue = Mathf.Lerp(origiValue, scaleRangeMax, Mathf.PingPong(value, 1f));


            if (onlyVertical)
            {
                //上下縮放
                this.transform.localScale = new Vector2(origiValue, tempScaleValue);
            }
            else
            {
                this.transform.localScale = new Vector2(tempScaleValue, tempScaleValue);
            }

            if (value >= float.PositiveInfinity)
            {
                value = 0;
            }
        }

    }
}
