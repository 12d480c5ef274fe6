/*
 * Sends a car along its parent SplineController the first time Begin is called, with sound and
 * particles running until the spline ends. Awake stores EndMove as the end-of-spline callback and
 * spawns the particle prefab. Start spawns the audio object, sets its clip and range, and disables
 * the script. Begin sets isGo, which blocks any repeat start until Restore. RestoreManager calls
 * Restore after Begin has registered the car, and Restore rewinds the spline and silences
 * everything.
 */
using UnityEngine;

public class CarMove : MonoBehaviour
{
    private AudioSource snd;
    [SerializeField]
    private AudioClip snd_clip;

    private SplineController spline;

    private OnEndCallback callback;

    [SerializeField]
    private GameObject particle;
    private ParticleSystem prt;

    private Transform thisTransform;

    private bool isGo = false;

    private void Awake()
    {
        thisTransform = GetComponent<Transform>();
        spline = GetComponentInParent<SplineController>();

        callback = EndMove;

        Instantiate(particle, thisTransform);
        prt = GetComponentInChildren<ParticleSystem>();
    }

    private void Start()
    {
        Instantiate(AudioManager.Instance.AudioObject, thisTransform);
        snd = GetComponentInChildren<AudioSource>();

        snd.clip = snd_clip;
        snd.minDistance = 10f;
        snd.maxDistance = 32f;

        this.enabled = false;
    }

    public void Begin()
    {
        if (!isGo)
        {
            isGo = true;

            spline.FollowSpline(callback);

            snd.enabled = true;
            snd.Play();

            prt.Play();
            RestoreManager.Add(this);
        }
    }

    private void EndMove()
    {
        snd.Stop();
        snd.enabled = false;

        prt.Stop();
    }

    public void Restore()
    {
        isGo = false;
        spline.Restore();

        snd.Stop();
        snd.enabled = false;

        prt.Stop();
    }
}
