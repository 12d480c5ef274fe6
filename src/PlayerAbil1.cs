/*
 * Runs a forward thrust on the player's rigidbody for as long as both buttons stay down, draining
 * the shared charge 3 points every 0.1 s, so a full charge lasts about 3.4 s. On release it eases
 * the thrust to zero and fades its sound. After 1 s it starts the refill and lets PlayerAbil fire
 * again, even with charge left. PlayerAbil also calls Stop when the charge reaches zero.
 */
using System.Globalization;
using UnityEngine;

public class PlayerAbil1 : MonoBehaviour
{
    // AWAKE
    public static PlayerAbil1 Instance { get; private set; }
    private Rigidbody rb;
    private AudioSource snd;
    private ParticleSystem prt;

    // POWER
    [SerializeField] private float power = 3f;
    private Vector3 movement;

    // TEMP
    private float acceleration_current;
    private float acceleration_previous;

    private float reload_time;

    /// <summary>
    /// Guards the release branch so the refill and the re-enable are scheduled once per release,
    /// not on every physics step.
    /// </summary>
    private bool isOff;

    private void Awake()
    {
        Instance = this;
        rb = PlayerFlow.Instance.GetComponent<Rigidbody>();
        prt = GetComponentInChildren<ParticleSystem>();
        snd = GetComponent<AudioSource>();
    }

    public void UpdateValues()
    {
        string data = Saving.getData(Saving.Player.equipValues, "eq1");

        if (PlayerActiv4.Instance != null)
        {
            power = float.Parse(data.Substring(0, data.IndexOf(",", System.StringComparison.OrdinalIgnoreCase)), CultureInfo.InvariantCulture) * PlayerActiv4.Instance.MultiPower;
        }
        else
        {
            power = float.Parse(data.Substring(0, data.IndexOf(",", System.StringComparison.OrdinalIgnoreCase)), CultureInfo.InvariantCulture);
        }

        reload_time = float.Parse(data.Substring(data.IndexOf(",", System.StringComparison.OrdinalIgnoreCase) + 1), CultureInfo.InvariantCulture);
    }

    public void Activate()
    {
        isOff = false;

        // Cancels a refill and re-enable still pending from the last release, so they cannot fire
        // during this use.
        CancelInvoke("GoUpPower");
        CancelInvoke("EnableAbil");

        enabled = true;

        prt.Play();

        snd.volume = 1f;
        snd.Play();

        PlayerAbil.Instance.InvokeDownPower(0.1f);
    }

    private void FixedUpdate()
    {
        if (ControlManager.isLeftPressed && ControlManager.isRightPressed)
        {
            // SmoothDamp with 2 s of smoothing eases the thrust toward full power while the
            // buttons are held, and back toward zero after release.
            acceleration_current = Mathf.SmoothDamp(acceleration_current, power, ref acceleration_previous, 2f);
            movement = new Vector3(0, 0, acceleration_current);
            rb.AddRelativeForce(movement, ForceMode.VelocityChange);
        } else
        {
            if(!isOff)
            {
                isOff = true;

                StopParticleRestorePower();
            }

            acceleration_current = Mathf.SmoothDamp(acceleration_current, 0, ref acceleration_previous, 2f);
            movement = new Vector3(0, 0, acceleration_current);
            rb.AddRelativeForce(movement, ForceMode.VelocityChange);

            if (snd.volume > 0)
            {
                snd.volume -= 0.05f;
            }

            // Below 1 the thrust counts as finished.
            if (acceleration_current <= 1f) Stop();
        }
    }

    public void Stop()
    {
        enabled = false;

        snd.volume = 0;

        acceleration_current = 0f;

        StopParticleRestorePower();
    }

    private void StopParticleRestorePower()
    {
        prt.Stop(true, ParticleSystemStopBehavior.StopEmitting);

        PlayerAbil.Instance.PauseDown();

        // A release followed by Stop reaches this method twice, so cancelling before each Invoke
        // keeps the refill and re-enable from being scheduled twice.
        CancelInvoke("GoUpPower");
        Invoke("GoUpPower", 1f);

        CancelInvoke("EnableAbil");
        Invoke("EnableAbil", 1f);
    }

    private void GoUpPower()
    {
        PlayerAbil.Instance.InvokeUpPower(reload_time);
    }

    private void EnableAbil()
    {
        PlayerAbil.Instance.EnableAbility();
    }
}
