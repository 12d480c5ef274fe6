/*
 * Moves a rocket forward at a fixed speed while torque bends its nose, and explodes it on its
 * first collision or trigger contact. Fire arms it. Boom freezes it, swaps the trail for the
 * explosion effect, shakes the camera, triggers slow motion and opens the blast collider for 0.1
 * s. ObjPower sizes the blast before firing.
 */
using UnityEngine;
using Cinemachine;

public class PlayerAbil2rocket : MonoBehaviour
{
    // AWAKE
    [SerializeField] private SphereCollider col_boom;
    private SphereCollider col_body;

    private Rigidbody rb;

    [SerializeField] private ParticleSystem prt_move;
    [SerializeField] private ParticleSystem prt_boom;

    private Transform transBoom;

    private CinemachineImpulseSource impulseSource;

    // CONST
    [SerializeField] private float attack_speed = 12f;

    // HIDDEN
    private Transform thisTransform;
    private Quaternion zeroRotation;

    // TEMP
    private AudioSource snd;
    private bool isBoom;

    private void Awake()
    {
        col_body = GetComponent<SphereCollider>();
        rb = GetComponent<Rigidbody>();
        thisTransform = GetComponent<Transform>();

        // Rotation at wake-up, put back in Boom.
        zeroRotation = thisTransform.localRotation;

        impulseSource = GetComponent<CinemachineImpulseSource>();

        snd = GetComponent<AudioSource>();

        transBoom = prt_boom.GetComponent<Transform>();
    }

    public Vector3 ObjPosition
    {
        set
        {
            thisTransform.localPosition = value;
        }
    }

    public Quaternion ObjRotation
    {
        set
        {
            thisTransform.localRotation = value;
        }
    }

    public float ObjPower
    {
        set
        {
            // Blast radius equals power and the explosion effect scales to power minus 1, so power
            // 3 gives radius 3 and scale 2.
            float newScale = value - 1;

            transBoom.localScale = new Vector3(newScale, newScale, newScale);

            col_boom.radius = value;
        }
    }

    public void Fire()
    {
        isBoom = false;

        enabled = true;

        col_body.enabled = true;

        prt_move.Play();

        rb.isKinematic = false;

        AudioManager.Instance.PlayEquipSound(1);
    }

    private void FixedUpdate()
    {
        // Velocity is overwritten every step, so the torque only turns the nose, and the path
        // curves with it.
        rb.velocity = thisTransform.forward * attack_speed;
        rb.AddRelativeTorque(new Vector3(2f, 0, 0), ForceMode.Acceleration);
    }

    private void OnCollisionEnter()
    {
        // isBoom stops the collision callback and the trigger callback from both exploding the
        // rocket.
        if (!isBoom)
        {
            Boom();
        }
    }

    private void OnTriggerEnter()
    {
        if (!isBoom)
        {
            Boom();
        }
    }

    private void Boom()
    {
        isBoom = true;
        enabled = false;

        snd.Play();

        impulseSource.GenerateImpulse();

        ObjRotation = zeroRotation;

        // Going kinematic stops the rocket in place, and the body collider is swapped for the
        // blast collider.
        rb.isKinematic = true;

        col_boom.enabled = true;
        col_body.enabled = false;

        prt_move.Stop(true, ParticleSystemStopBehavior.StopEmitting);
        prt_boom.Play();

        CameraManager.Instance.ShowMessage(7);
        CameraManager.Instance.SlowMo();

        Invoke("StopBoom", 0.1f);
    }

    private void StopBoom()
    {
        col_boom.enabled = false;
    }
}
