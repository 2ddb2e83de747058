/*
 * Points a Spine skeleton toward the nearest target in a list. StartGuiding(true) starts a
 * coroutine that runs every 1.5 seconds. Each run finds the closest target, plays TurnOn if that
 * target is beyond the distance threshold, rotates the skeleton toward it, and restarts itself
 * while _active stays set. StartGuiding(false) clears _active, plays TurnOff and stops the
 * coroutines.
 */
using System.Collections;
using System.Collections.Generic;
using Sirenix.OdinInspector;
using Spine.Unity;
using UnityEngine;

public class UIGuide : MonoBehaviour
{
	[SerializeField] private SkeletonAnimation _uiSpine;
	[SerializeField] private List<Transform> _targets;

    readonly string[] _skeletonNames = new[] { "TurnOn", "TurnOff" };
    readonly WaitForSeconds _delay = new WaitForSeconds(1.5f);
    // 외곽선 만큼 거리를 두기 위해서. 값 조정해서 적당히 맞출것.
    float _setAnimationConditionFromDistance = 1f;

    bool _active;
    Coroutine currentCoroutine;

    bool isOpen = false;

    [Button]
    public void StartGuiding(bool active)  {
        // A repeated call with the same value does nothing, and isOpen keeps the requested value
        // even when an empty list forces the off branch.
        if (isOpen == active) {
            return;
        }
        isOpen = active;

		if (_targets.Count <= 0)
        {
        	active = false;
        }

        if (active) {
        	_active = true;
            currentCoroutine = StartCoroutine(PlayGuide());
        } else {
        	_active = false;
            PlayTurnSwitch(false);
            if (currentCoroutine != null)
                StopCoroutine(currentCoroutine);
            StopAllCoroutines();
        }
    }

    [Button]
    public void AddTarget(params Transform[] targets) {
        _targets.AddRange(targets);
        // Nulls are removed both from the arguments and from targets whose objects were destroyed,
        // because Unity's == treats destroyed objects as null.
        _targets.RemoveAll(t => t == null);
    }

    [Button]
    public void RemoveTarget(Transform target)
    {
        _targets.Remove(target);
        _targets.RemoveAll(t => t == null);
    }

    public void RemoveTargetAll() {
        _targets.Clear();
    }

    IEnumerator PlayGuide() {
    	int count = _targets.Count;
    	
		if (count <= 0)
        {
        	_active = false;
		}

	    if (_active)
        {
            int near = 0;
            float distance = Vector3.Distance(_uiSpine.transform.position, _targets[0].position);

            // Because the test is <=, ties go to the later index, so distances 3, 2, 2 give near =
            // 2.
            for (int i = 0, ei = count; i < ei; i++)
            {
                float d = Vector3.Distance(_uiSpine.transform.position, _targets[i].position);

                if (d <= distance)
                {
                    near = i;
                    distance = d;
                }
            }

            
            if (distance > _setAnimationConditionFromDistance)
            {
                PlayTurnSwitch(true);
            }

            SetGuideDriection(_targets[near]);
		}

		yield return _delay;

        if (_active)
        {
            // Each pass starts a new coroutine instead of looping and stores it so StartGuiding
            // can stop it.
            currentCoroutine = StartCoroutine(PlayGuide());
        }
        else
        {
            PlayTurnSwitch(false);
        }
    }

    void PlayTurnSwitch(bool on)
    {
        _uiSpine.state.SetAnimation(0, _skeletonNames[on ? 0 : 1], false);
    }

    void SetGuideDriection(Transform target)
    {
        var direction = target.position - _uiSpine.transform.position;
        // Vector3.Angle is unsigned (0 to 180), so it is negated for targets on the right. A
        // target straight to the right gives 90, which becomes -90 and turns the skeleton's up
        // axis toward +x.
        var angle = Vector3.Angle(Vector3.up, direction);

        if (direction.x > 0)
        {
            angle *= -1;
        }

        _uiSpine.transform.rotation = Quaternion.Euler(0f, 0f, angle);
    }
}
