/*
 * An empty MonoBehaviour: attaching it adds no fields and no behaviour.
 */
using UnityEngine;

public class Metronome : MonoBehaviour
{
}
