/*
 * Declares an empty component with no fields or methods, so attaching it adds no behavior.
 */
using Sirenix.OdinInspector;
using UnityEngine;
using UnityEngine.Profiling;
using UnityEngine.SceneManagement;

public class CommonHSVMatCovert : MonoBehaviour
{




}
