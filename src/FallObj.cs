/*
 * Plays a one-time fall when something enters its sphere trigger. The trigger is disabled, the
 * parent Animator plays the go state from the start, a nature sound plays and Update starts
 * timing. Update fires the particle once after 0.65 s, and past 1.25 s it switches the Animator
 * off and disables itself. Restore re-arms the trigger and briefly runs the stay state before
 * StopAnim freezes it.
 */
using UnityEngine;

public class FallObj : MonoBehaviour
{
    private Animator anim;
    private SphereCollider col;
    private ParticleSystem prt;

    private float timer;
    private bool isPrt;

    private void Awake()
    {
        anim = GetComponentInParent<Animator>();
        col = GetComponent<SphereCollider>();
        prt = GetComponentInChildren<ParticleSystem>();

        this.enabled = false;
    }

    private void OnTriggerEnter()
    {
        col.enabled = false;

        anim.enabled = true;
        anim.Play("go", -1, 0f);

        RestoreManager.Add(this);

        timer = 0f;
        isPrt = false;

        AudioManager.Instance.PlayNatureSound(0, this.transform);

        this.enabled = true;
    }

    private void Update()
    {
        timer += Time.deltaTime;

        // On the frame the particle fires, the 1.25 s check is skipped, so the stop happens on a
        // later frame.
        if (!isPrt && timer > 0.65f)
        {
            isPrt = true;
            PlayParticle();
        }
        else if (timer > 1.25f)
        {
            StopAnim();
            this.enabled = false;
        }
    }

    private void StopAnim()
    {
        anim.enabled = false;
    }

    private void PlayParticle()
    {
        prt.Play();
    }

    public void Restore()
    {
        col.enabled = true;

        anim.enabled = true;
        anim.Play("stay", -1, 0f);

        // The 0.15 s delay lets the Animator apply the stay pose before it is switched off.
        Invoke("StopAnim", 0.15f);
    }
}
