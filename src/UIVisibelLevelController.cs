/*
 * Declares a UIVisibelLevelController component with an empty body, so it adds no behaviour.
 */
using Sirenix.OdinInspector;
using UnityEngine;

public class UIVisibelLevelController : MonoBehaviour
{
}
