/*
 * Save point. At start it sizes its border particles, its inner sprite, its outline and its
 * colliders to match the main sprite's size. On triggering it saves its index to the map zone,
 * plays the animation and sound, and shows a delayed "Check Point" text.
 */
using Cinemachine;
using Febucci.UI;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class SceneTriggerSafePoint : SceneTriggerBase
{
    public int savePointIndex;
    [SerializeField] private SpriteRenderer _spriteRenderer;
    [SerializeField] private SpriteRenderer _staySpriteRenderer;
    [SerializeField] private ParticleSystem _borderParticleSystem;
    [SerializeField] private Animator anim;
    [SerializeField] private TextAnimatorPlayer textAnimatorPlayer;
    [SerializeField] private LineRenderer lineRenderer;

    protected override void Start()
    {
        base.Start();

        // Without the main sprite or the border particles, every sizing step below is skipped, and
        // so is the text clearing.
        if (_spriteRenderer == null || _borderParticleSystem == null) { return; }
        ParticleSystem.CustomDataModule c = _borderParticleSystem.customData;

        Vector3 s = transform.lossyScale;
        // The particle scale is half the sprite size, with z taken from lossyScale. For example,
        // size (8, 4) gives (4, 2, z), and the same three values are written into the Custom1
        // particle data.
        s = new Vector3(_spriteRenderer.size.x * 0.5f, _spriteRenderer.size.y * 0.5f, s.z);
        _borderParticleSystem.transform.localScale = s;
        c.SetVector(ParticleSystemCustomData.Custom1, 0, new ParticleSystem.MinMaxCurve(s.x));
        c.SetVector(ParticleSystemCustomData.Custom1, 1, new ParticleSystem.MinMaxCurve(s.y));
        c.SetVector(ParticleSystemCustomData.Custom1, 2, new ParticleSystem.MinMaxCurve(s.z));

        _staySpriteRenderer.size = _spriteRenderer.size;

        if (lineRenderer != null)
        {
            var origin = Vector2.zero;
            // The last two Rect arguments are the right and top edges, so rect.width and
            // rect.height are used below as the max corner rather than as sizes. For size (8, 4),
            // the four points are (-4, -2), (-4, 2), (4, 2) and (4, -2).
            Rect rect = new Rect(origin.x - _spriteRenderer.size.x * 0.5f, origin.y - _spriteRenderer.size.y * 0.5f, origin.x + _spriteRenderer.size.x * 0.5f, origin.y + _spriteRenderer.size.y * 0.5f);
            lineRenderer.SetPositions
                (new Vector3[] { new Vector3(rect.x,rect.y),
                new Vector3(rect.x,rect.height),
                new Vector3(rect.width,rect.height),
                new Vector3(rect.width,rect.y)});
        }

        // Every entry of virtualColls is treated as a BoxCollider2D and given the full sprite
        // size, so the trigger area matches the drawn area.
        foreach (var c2 in virtualColls)
        {
            (c2 as BoxCollider2D).size = new Vector2(_spriteRenderer.size.x, _spriteRenderer.size.y);
        }

        if (textAnimatorPlayer != null)
        {
            // The text starts empty, so "Check Point" appears only after a trigger.
            textAnimatorPlayer.ShowText("");
        }
    }

    public override bool Trigger()
    {
        if (CheckTrigger())
        {
            // SaveTeleplotIndex is evaluated first, so the save happens whether or not anim is
            // set. The sound plays only when it returns true and anim exists.
            if(MyGame.m.mapZone.SaveTeleplotIndex(savePointIndex) && anim != null)
            {
                SoundManager.m.Play("scene_interactiveLong");
            }
            if (anim != null)
            {
                anim.SetTrigger("t_tigger");
            }

            if (textAnimatorPlayer != null)
            {
                StartCoroutine(IPlayTextPerforme());
            }

            return true;
        }

        return false;
    }

    IEnumerator IPlayTextPerforme()
    {
        yield return new WaitForSeconds(1f);
        textAnimatorPlayer.ShowText("<fade>Check Point</fade>");
    }
}
