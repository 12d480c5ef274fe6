/*
 * Gives the player's Rigidbody a temporary forward boost. Activate starts 3 s during which each
 * physics step adds a velocity change along local z that eases up toward 5. Afterwards the
 * particles stop once, the push eases back to 0 and the sound fades by 0.05 per step. Stop
 * disables the component when the push falls to 1 or less. Start takes the Rigidbody from
 * PlayerFlow.Instance and leaves the component disabled until Activate.
 */
using UnityEngine;

public class PlayerSpeed : MonoBehaviour
{
    public static PlayerSpeed Instance { get; private set; }
    //Speed type
    private Rigidbody rb;
    private ParticleSystem prt;
    private Vector3 movement;
    private AudioSource snd;
    private const float power = 5;

    private float activeTime;

    private float acceleration_previous;
    private float acceleration_current;

    private bool isOff;

    private void Awake()
    {
        Instance = this;
    }

    private void Start()
    {
        rb = PlayerFlow.Instance.GetComponent<Rigidbody>();
        prt = GetComponentInChildren<ParticleSystem>();
        snd = GetComponent<AudioSource>();
        enabled = false;
    }

    public void Activate()
    {
        isOff = false;
        activeTime = 3f;
        prt.Play();
        snd.volume = 1.0f;
        snd.Play();
        enabled = true;
    }

    private void FixedUpdate()
    {
        if (activeTime > 0)
        {
            // Inside FixedUpdate, Time.deltaTime is the fixed step, so activeTime counts down in
            // physics time.
            activeTime -= Time.deltaTime;
            acceleration_current = Mathf.SmoothDamp(acceleration_current, power, ref acceleration_previous, power);
            movement = new Vector3(0, 0, acceleration_current);
            rb.AddRelativeForce(movement, ForceMode.VelocityChange);
        }
        else
        {
            if (!isOff)
            {
                isOff = true;
                prt.Stop(true, ParticleSystemStopBehavior.StopEmitting);
            }

            acceleration_current = Mathf.SmoothDamp(acceleration_current, 0, ref acceleration_previous, 2);
            movement = new Vector3(0, 0, acceleration_current);
            rb.AddRelativeForce(movement, ForceMode.VelocityChange);

            if (snd.volume > 0) { snd.volume -= 0.05f; }

            if (acceleration_current <= 1.0f)
            {
                Stop();
            }
        }
    }

    private void Stop()
    {
        enabled = false;
        snd.volume = 0;
        acceleration_current = 0;
    }
}
