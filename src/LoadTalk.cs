using UnityEngine;

/// <summary>
/// Holds no fields or methods; it only exists as a component type that can be added to objects.
/// </summary>
public class LoadTalk : MonoBehaviour
{
}
