/*
 * Gives a public way to switch off this object's Animator.
 */
using UnityEngine;

public class DisableAnim : MonoBehaviour
{
    private Animator animator;

    void Awake()
    {
        animator = GetComponent<Animator>();
    }

    public void DisableAnimator()
    {
        animator.enabled = false;
    }
}
