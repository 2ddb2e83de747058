using UnityEngine;

/// <summary>
/// Marks a piece of a boss prefab. MusicLineManager fetches it from the object it spawns when no
/// boss is current, but uses no member of it.
/// </summary>
public class BossPart : MonoBehaviour
{
}
