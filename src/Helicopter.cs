/*
 * Spawns a particle prefab and an audio object as children, plays the assigned clip from that
 * audio object, and runs the animator and particles only while a renderer on this object is
 * visible.
 */
using UnityEngine;

public class Helicopter : MonoBehaviour 
{
    private Animator anim;
    private ParticleSystem prt;
    [SerializeField] private GameObject particle;
    [SerializeField] private AudioClip snd_clip;
    private AudioSource snd;
    private Transform thisTransform;

    private void Awake()
    {
        anim = GetComponent<Animator>();
        thisTransform = GetComponent<Transform>();
        // The particle instance must exist before the lookup below, or prt would find no
        // ParticleSystem.
        Instantiate(particle, thisTransform);
        prt = GetComponentInChildren<ParticleSystem>();
    }

    private void Start()
    {
        Instantiate(AudioManager.Instance.AudioObject, thisTransform);
        snd = GetComponentInChildren<AudioSource>();
        snd.enabled = true;
        snd.clip = snd_clip;
        snd.maxDistance = 70;
        snd.Play();
        this.enabled = false;
    }

    private void OnBecameVisible()
    {
        anim.enabled = true;
        prt.Play();
    }

    private void OnBecameInvisible()
    {
        anim.enabled = false;
        prt.Pause();
    }
}
