/*
 * Pushes the player forward harder the further it pitches past 180 degrees on its local x axis,
 * easing the push over 3 seconds. A looping sound and two particle effects fade in and out with
 * the push. The sound starts at volume zero in Awake, so FixedUpdate only has to change its
 * volume.
 */
using System.Globalization;
using UnityEngine;

public class PlayerActiv2 : MonoBehaviour
{
    public static PlayerActiv2 Instance { get; private set; }

    // AWAKE
    private Rigidbody rb;
    private Transform playerTransform;

    // POWER
    private Vector3 movement;
    private const float acceleration_time = 3f;

    // PARTICLEEFFECT
    [SerializeField] private ParticleSystem[] prt;
    private AudioSource snd;

    // PUBLIC
    private float power;

    // TEMP
    private float acceleration_goal;
    private float acceleration_current;
    private float acceleration_previous;

    private void Awake()
    {
        Instance = this;

        rb = PlayerFlow.Instance.GetComponent<Rigidbody>();
        playerTransform = PlayerFlow.Instance.GetComponent<Transform>();

        snd = GetComponent<AudioSource>();
        snd.volume = 0;
        snd.Play();
    }

    private void Start()
    {
        if(PlayerActiv4.Instance != null)
        {
            power = float.Parse(Saving.getData(Saving.Player.equipValues, "eq7"), CultureInfo.InvariantCulture) * PlayerActiv4.Instance.MultiPower;
        } else
        {
            power = float.Parse(Saving.getData(Saving.Player.equipValues, "eq7"), CultureInfo.InvariantCulture);
        }
    }

    private void FixedUpdate()
    {
        // POWER 
        acceleration_goal = WrapAngle(playerTransform.localEulerAngles.x) * power;
        acceleration_current = Mathf.SmoothDamp(acceleration_current, acceleration_goal, ref acceleration_previous, acceleration_time);

        movement = new Vector3(0, 0, acceleration_current);
        rb.AddRelativeForce(movement, ForceMode.Acceleration);

        // VFX & SND
        if (acceleration_goal > 50f && !PlayerFlow.isPlayerBreak)
        {
            if (snd.volume < 1)
            {
                snd.volume += 0.1f;
            }

            // Only the first effect is checked, and both are started and stopped together.
            if (!prt[0].isPlaying)
            {
                prt[0].Play();
                prt[1].Play();
            }
            
        } else
        {
            if (snd.volume > 0)
            {
                snd.volume -= 0.1f;
            }
            
            if (prt[0].isPlaying)
            {
                prt[0].Stop(true, ParticleSystemStopBehavior.StopEmitting);
                prt[1].Stop(true, ParticleSystemStopBehavior.StopEmitting);
            }
        }
    }

    private static float WrapAngle(float angle)
    {
        // Angles from 0 to 180 give 0, and angles above 180 give the distance to 360, so 300 gives
        // 60.
        angle %= 360;
        if (angle > 180)
            return Mathf.Abs(angle - 360);

        return 0;
    }
}
