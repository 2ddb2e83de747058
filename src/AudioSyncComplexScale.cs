/*
 * Drives local scale from AudioSyncerComplex beats: each beat scales toward beatScale[levelIndex],
 * and between beats the scale eases back to restScale.
 */
using UnityEngine;
using System.Collections;

public class AudioSyncComplexScale : AudioSyncerComplex
{
    public Vector3[] beatScale;
    public Vector3 restScale;


    IEnumerator MoveToScale(Vector3 _target)
    {
        Vector3 _curr = transform.localScale;
        Vector3 _initial = _curr;
        float _timer = 0;

        while (_curr != _target)
        {
            // Lerp clamps t at 1, so once the timer passes timeToBeat the scale equals the target
            // and the loop exits.
            _curr = Vector3.Lerp(_initial, _target, _timer / timeToBeat);
            _timer += Time.deltaTime;

            transform.localScale = _curr;

            yield return null;
        }
        // Resetting levelIndex lets lower bands trigger again.
        levelIndex = 0;
        m_isBeat = false;
    }

    public override void OnUpdate()
    {
        base.OnUpdate();

        if (m_isBeat) return;

        transform.localScale = Vector3.Lerp(transform.localScale, restScale, restSmoothTime * Time.deltaTime);
    }

    public override void OnBeat()
    {
        base.OnBeat();

        StopCoroutine("MoveToScale");

        StartCoroutine("MoveToScale", beatScale[levelIndex]);
    }
}
