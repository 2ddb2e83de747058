/*
 * Shows a scene text with its key tags converted at start, and plays the animator's "t_On" trigger
 * on the first Trigger call only.
 */
using Cinemachine;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class SceneTriggerAnim : Enity
{
    public Animator animator;
    public TextMeshPro textMeshPro;
    private bool hasTrigger;

    protected override void Start()
    {
        base.Start();
        textMeshPro.text = GameKeyWord.KeyTagCoverted(textMeshPro.text);
    }

    public void Trigger()
    {
        // hasTrigger is never cleared, so later calls do nothing for the lifetime of this
        // component.
        if (hasTrigger) { return; }
        hasTrigger = true;
        animator.SetTrigger("t_On");
    }
}
