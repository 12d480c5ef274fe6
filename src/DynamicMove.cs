/*
 * Runs a physics-driven obstacle that waits until its first trigger entry. It then pushes itself
 * forward every physics step and breaks after six seconds or on the next trigger entry. Awake
 * spawns two particle prefabs and the audio object as children and records the start position.
 * While it runs, contact counting decides whether extra downward push is applied, and an entry by
 * an unbroken, unprotected player costs a life before the break. Restore, reached through
 * RestoreManager, puts it back at the start and re-arms it.
 */
using UnityEngine;

// 움직이는 주예소 스크립트
public class DynamicMove : MonoBehaviour
{
    // 움직임 속력
    [SerializeField]
    private float move_speed = 0.15f;

    private Transform thisTransform;

    // 중력을 활용해서 움직인다.
    private Rigidbody rb;
    private Collider col;
    [SerializeField]
    private SphereCollider col_trigger;
    [SerializeField]
    private Collider col_mesh;
    [SerializeField]
    private GameObject[] particles;
    private ParticleSystem[] prts;

    [SerializeField]
    private AudioClip snd_clip;
    private AudioSource snd;

    private float timer;

    [SerializeField]
    private Mesh breakMesh;
    [SerializeField]
    private AudioManager.breakID breakID;

    private int contactCount;
    private Vector3 initPos;
    private bool isRun;

    void Awake()
    {
        thisTransform = GetComponent<Transform>();

        rb = GetComponent<Rigidbody>();
        col = GetComponent<Collider>();

        Instantiate(particles[0], thisTransform);
        Instantiate(particles[1], thisTransform);
        // The indexes 0 and 1 used below rely on the two spawned prefabs being the first
        // ParticleSystems found among the children.
        prts = GetComponentsInChildren<ParticleSystem>();

        Instantiate(AudioManager.Instance.AudioObject, thisTransform);
        snd = GetComponentInChildren<AudioSource>();
        snd.clip = snd_clip;

        initPos = thisTransform.position;

        // One solver iteration per step keeps this body cheap to simulate, at some cost to contact
        // accuracy.
        rb.solverIterations = 1;

        // FixedUpdate stays off until the first trigger entry enables the script.
        this.enabled = false;
    }

    private void OnCollisionEnter()
    {
        // Counts colliders currently touching; while the count is 0, FixedUpdate adds extra
        // downward velocity.
        contactCount++;
    }

    private void OnCollisionExit()
    {
        contactCount--;
    }

    private void OnTriggerEnter(Collider other)
    {
        if (!isRun)
        {
            this.enabled = true;
            isRun = true;

            snd.enabled = true;
            snd.Play();

            // Once isRun is set, the next OnTriggerEnter goes to the else branch below and breaks
            // the object.
            col_trigger.enabled = false;

            rb.isKinematic = false;

            contactCount = 0;

            prts[0].Play();
            prts[1].Play();
            // Rewinds both systems so each run plays its effects from the start.
            prts[0].time = 0f;
            prts[1].time = 0f;

            RestoreManager.Add(this);
        }
        else
        {
            // Only the player costs a life, and only when neither the break state nor the
            // protection flag is set; any other entry just breaks the object.
            if(other.CompareTag("Player") && !PlayerFlow.isPlayerBreak && !PlayerAbil4.isProtected)
            {
                LivesManager.DeductLive();
                LivesUI.Instance.DeductLive();
                PlayerFlow.Instance.setBreak();
                IngameFlow.Instance.PlayerBreak();
            }

            Break();
        }
    }

    private void Break()
    {
        AudioManager.Instance.PlayBreakSound(breakID, thisTransform);

        snd.Stop();
        snd.enabled = false;

        // With both colliders off and the body kinematic, the object stops interacting until
        // Restore.
        col.enabled = false;
        col_mesh.enabled = false;

        rb.isKinematic = true;

        // The first system is cleared at once, while the second lets its live particles fade out.
        prts[0].Stop(true, ParticleSystemStopBehavior.StopEmittingAndClear);
        prts[1].Stop(true, ParticleSystemStopBehavior.StopEmitting);

        ObjBreakManager.Instance.BreakObject(breakMesh, this.gameObject.transform);

        // Stops FixedUpdate; isRun stays true, so no new run can start before Restore.
        this.enabled = false;
    }

    private void FixedUpdate()
    {
        timer += Time.fixedDeltaTime;

        // timer adds one fixed step each call, so with a 0.02 s step the break comes after about
        // 300 steps.
        if (timer > 6f)
        {
            Break();
        }
        else
        {
            // VelocityChange ignores mass: each step adds move_speed (0.15 by default) to velocity
            // along the object's own z axis, so speed keeps building unless something slows it.
            rb.AddRelativeForce(new Vector3(0f, 0f, move_speed), ForceMode.VelocityChange);

            if (contactCount == 0)
            {
                // While nothing is touching, adds 0.4 of downward speed each step on top of
                // gravity.
                rb.AddForce(new Vector3(0f, -0.4f, 0f), ForceMode.VelocityChange);
            }
        }
    }

    public void Restore()
    {
        this.enabled = false;
        isRun = false;

        thisTransform.position = initPos;

        rb.isKinematic = true;
        col.enabled = true;

        prts[0].Stop();
        prts[1].Stop();

        col_trigger.enabled = true;
        col_mesh.enabled = true;

        // Clearing these lets the next trigger entry start a full six-second run.
        timer = 0f;
        contactCount = 0;
    }
}
