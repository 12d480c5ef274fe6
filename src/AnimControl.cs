/*
 * Caches the Animator so DisableAnim can switch it off and stop further animation updates.
 */
using UnityEngine;

public class AnimControl : MonoBehaviour
{
    private Animator anim;

    private void Awake()
    {
        anim = GetComponent<Animator>();
    }

    private void DisableAnim()
    {
        anim.enabled = false;
    }
}
