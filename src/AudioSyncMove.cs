/*
 * Shifts the object on local x (isHorizon) or local y to originMove + beatMove on each beat, then
 * eases it back to originMove. MoveToMove owns the position until it clears m_isBeat, and OnUpdate
 * eases back only while m_isBeat is false.
 */
using UnityEngine;
using System.Collections;

public class AudioSyncMove : AudioSyncer
{
    public float beatMove;
    public bool isHorizon;

    private float originMove;

    private void Start()
    {
        if (isHorizon)
        {
            originMove = transform.localPosition.x;
        }
        else
        {
            originMove = transform.localPosition.y;
        }
    }

    IEnumerator MoveToMove(float _target)
    {
        float _curr = 0;

        if (isHorizon)
        {
            _curr = transform.localPosition.x;
        }
        else
        {
            _curr = transform.localPosition.y;
        }
        float _initial = _curr;
        float _timer = 0;

        while (_curr != _target)
        {
            // Lerp clamps t at 1, so _curr reaches _target exactly after timeToBeat seconds and
            // the loop ends.
            _curr = Mathf.Lerp(_initial, _target, _timer / timeToBeat);
            _timer += Time.deltaTime;

            if (isHorizon)
            {
                transform.localPosition = new Vector3(_curr, transform.localPosition.y, transform.localPosition.z);
            }
            else
            {
                transform.localPosition = new Vector3(transform.localPosition.x, _curr, transform.localPosition.z);
            }

            yield return null;
        }

        m_isBeat = false;
    }

    public override void OnUpdate()
    {
        base.OnUpdate();

        if (m_isBeat) return;

        if (isHorizon)
        {
            transform.localPosition = Vector3.Lerp(transform.localPosition, new Vector3(originMove, transform.localPosition.y, transform.localPosition.z), restSmoothTime * Time.deltaTime);
        }
        else
        {
            transform.localPosition = Vector3.Lerp(transform.localPosition, new Vector3(transform.localPosition.x, originMove, transform.localPosition.z), restSmoothTime * Time.deltaTime);
        }
    }

    public override void OnBeat()
    {
        base.OnBeat();

        // Stopping by name first keeps only one move running.
        StopCoroutine("MoveToMove");

        // The target is always measured from originMove, not the current position, so beats
        // arriving mid-move do not add up; e.g. origin 2 and beatMove 0.5 give target 2.5.
        StartCoroutine("MoveToMove", originMove + beatMove);
    }
}
