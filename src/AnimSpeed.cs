/*
 * Sets the referenced Animator's playback speed once, at Start, from the serialized multiplier.
 */
using Sirenix.OdinInspector;
using UnityEngine;
using UnityEngine.Networking.PlayerConnection;

public class AnimSpeed : MonoBehaviour
{
    [SerializeField] Animator animator;
    [SerializeField] float animSpeed = 1;

    private void Start()
    {
        animator.speed = animSpeed;
    }
}
