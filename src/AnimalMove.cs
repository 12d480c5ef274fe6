/*
 * Drives an animal that moves along a spline but only animates while it is on screen. Awake finds
 * the parent Animator and SplineInterpolator, spawns the particle prefab as a child and switches
 * both components off. Start spawns AudioManager's audio object, then sets up and plays the clip.
 * AnimalMoveVis calls Visible and Invisible to resume or pause the motion and particles, and
 * AnimalMoveTrigger calls PlayAction to play a one-shot sound.
 */
using UnityEngine;

public class AnimalMove : MonoBehaviour
{
    private Animator anim;
    private SplineInterpolator interpolator;

    private ParticleSystem prt;
    [SerializeField]
    private GameObject particle;

    [SerializeField]
    private AudioClip snd_clip;
    [SerializeField]
    private AudioClip snd_actionClip;
    private AudioSource snd;

    private Transform thisTransform;

    private void Awake()
    {
        thisTransform = GetComponent<Transform>();

        anim = GetComponentInParent<Animator>();
        interpolator = GetComponentInParent<SplineInterpolator>();

        Instantiate(particle, thisTransform);
        // Runs after the Instantiate above so the spawned prefab's ParticleSystem can be found
        // among the children.
        prt = GetComponentInChildren<ParticleSystem>();

        // Motion stays off until Visible is called.
        anim.enabled = false;
        interpolator.enabled = false;
    }

    // Start is called before the first frame update
    void Start()
    {
        Instantiate(AudioManager.Instance.AudioObject, thisTransform);
        snd = GetComponentInChildren<AudioSource>();

        snd.enabled = true;
        snd.clip = snd_clip;
        snd.maxDistance = 25f;
        snd.Play();

        // The AudioSource keeps playing after this, and the public methods still work on a
        // disabled component.
        this.enabled = false;
    }

    public void Visible()
    {
        anim.enabled = true;
        interpolator.enabled = true;
        prt.Play();
    }

    public void Invisible()
    {
        anim.enabled = false;
        interpolator.enabled = false;
        // Stops emission in this system and its children but lets particles already alive finish.
        prt.Stop(true, ParticleSystemStopBehavior.StopEmitting);
    }

    public void PlayAction()
    {
        snd.PlayOneShot(snd_actionClip);
    }
}
