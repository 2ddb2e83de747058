/*
 * Counts down from duration by unscaled frame time on each Update, setting isDead once the
 * remaining lifeTime drops below zero.
 */
using UnityEngine;

public class VibrateObject
{
    public float lifeTime;
    public bool isDead = false;
    public float intensity = 1f;
    float duration = 1f;
    public VibrateObject(float intensity, float duration)
    {
        this.intensity = intensity;
        this.duration = duration;
        this.lifeTime = this.duration;
    }

    public void Update()
    {
        // Unscaled time keeps the countdown running even when the time scale is zero.
        lifeTime -= Time.unscaledDeltaTime;
        if (lifeTime < 0)
        {
            isDead = true;
        }
    }
}
