using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public static class CoroutineExtensions
{
    static public MonoBehaviour TryStopCoroutine(this MonoBehaviour script, ref Coroutine handle)
    {
        // make sure the monobehaviour-script isn't dead
        if (!script) return null;

        // Handle is nulled even when no coroutine ran, so callers can test it for null.
        if (handle != null)
        {
            script.StopCoroutine(handle);
        }

        handle = null;
        return script;
    }

    static public MonoBehaviour StartCoroutine(this MonoBehaviour script, IEnumerator routine, ref Coroutine handle)
    {
        // make sure the monobehaviour-script isn't dead
        if (!script) return null;
        // make sure the script is enabled
        if (!script.enabled || !script.gameObject.activeInHierarchy) return script;

        handle = script.StartCoroutine(routine);

        // return the script for chaining
        return script;
    }

    static public MonoBehaviour RestartCoroutine(this MonoBehaviour script, IEnumerator routine, ref Coroutine handle)
    {
        // If script is destroyed, TryStopCoroutine returns null and this call throws.
        return script.TryStopCoroutine(ref handle).StartCoroutine(routine, ref handle);
    }
}
