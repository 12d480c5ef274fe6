/*
 * Every 5 s fires a random trigger, idle1 to idle4. The repeat keeps running after Start disables
 * the component.
 */
using UnityEngine;

public class PlayerIdleAnimation : MonoBehaviour
{
    private Animator anim;

    private void Awake()
    {
        anim = GetComponent<Animator>();
    }

    private void Start()
    {
        InvokeRepeating("PlayRandom", 5f, 5f);
        enabled = false;
    }

    private void PlayRandom()
    {
        anim.SetTrigger("idle" + Random.Range(1, 5));
    }

    private void OnDestroy()
    {
        CancelInvoke();
    }
}
