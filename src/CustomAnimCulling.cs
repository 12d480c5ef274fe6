/*
 * Keeps the parent Animator off, turning it on only while this renderer is visible to some camera.
 */
using UnityEngine;

public class CustomAnimCulling : MonoBehaviour
{
    private Animator anim;

    private void Awake()
    {
        anim = GetComponentInParent<Animator>();
        anim.enabled = false;
    }

    private void OnBecameVisible()
    {
        anim.enabled = true;
    }

    private void OnBecameInvisible()
    {
        anim.enabled = false;
    }
}
