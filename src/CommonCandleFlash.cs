/*
 * Makes a UI image flicker like a candle by alternating a flicker phase of random length with a
 * random rest where alpha holds still. Only alpha changes, and the RGB captured at Start is kept.
 */
using UnityEngine;
using UnityEngine.UI;

public class CommonCandleFlash : MonoBehaviour
{
    // Start is called before the first frame update
    private void Start()
    {
        this.originColor = this.image.color;
    }

    // Update is called once per frame
    private void Update()
    {
        if (!this.image.enabled)
        {
            return;
        }
        if (this.isRestTime)
        {
            this.restTime -= Time.deltaTime;
            if (this.restTime <= 0f)
            {
                this.isRestTime = false;
                this.flickerDuration = Random.Range(1.5f, 3f);
                return;
            }
        }
        else
        {
            // The count runs at five times real time, so a duration of 1.5–3 lasts 0.3–0.6
            // seconds; PingPong swings alpha between 0 and 0.75, so a count of 1.0 gives 0.5.
            this.flickerCount += Time.deltaTime * 5f;
            float num = Mathf.PingPong(this.flickerCount, 0.75f);
            if (num <= 0.25f)
            {
                // Floor of 0.25 keeps the image from fully vanishing.
                num = 0.25f;
            }
            this.image.color = new Color(this.originColor.r, this.originColor.g, this.originColor.b, num);
            if (this.flickerCount >= this.flickerDuration)
            {
                this.flickerCount = 0f;
                this.isRestTime = true;
                this.restTime = Random.Range(0f, 1.5f);
            }
        }
    }

    private Color originColor;

    private float flickerCount;

    /// <summary>
    /// Starts at 0, so the first flicker frame goes straight to rest.
    /// </summary>
    private float flickerDuration;

    private float restTime;

    private bool isRestTime;

    public Image image;
}
