/*
 * Keeps an Animator disabled for delayTime seconds each time the component starts or is
 * re-enabled, then enables it and plays the state named by startAnimTag.
 */
using Sirenix.OdinInspector;
using UnityEngine;
using UnityEngine.Networking.PlayerConnection;

public class AnimDelay : MonoBehaviour
{
    [SerializeField] private Animator animator;
    [SerializeField] private float delayTime;
    [SerializeField] private string startAnimTag;

   

    private void Start()
    {
        Init();
    }
    private void OnEnable()
    {
        Init();
    }

    private void Init()
    {
        animator.enabled = false;
        Invoke(nameof(StartAnim), delayTime);
    }

    private void StartAnim()
    {
        animator.enabled = true;
        animator.Play(startAnimTag);
    }
}
