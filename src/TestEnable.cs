/*
 * Logs each of Start, OnEnable and OnDisable to show their call order.
 */
using UnityEngine;

public class TestEnable : MonoBehaviour
{
    void Start()
    {
        Debug.Log("Start");
    }

    void OnDisable()
    {
        Debug.Log("OnDisable");
    }

    void OnEnable()
    {
        Debug.Log("OnEnable");
    }
}
