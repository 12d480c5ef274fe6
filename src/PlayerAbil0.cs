/*
 * Gives the player's rigidbody a short upward burst with a pitching torque, then drains and later
 * refills the shared charge. Activate starts the physics pushes, ends them after 0.8 s, and hands
 * the refill back to PlayerAbil after 1 s.
 */
using System.Globalization;
using UnityEngine;

public class PlayerAbil0 : MonoBehaviour
{
    // AWAKE
    public static PlayerAbil0 Instance { get; private set; }
    private Rigidbody rb;
    private ParticleSystem prt;

    // POWER
    [SerializeField] private float power = 3f;
    private Vector3 movement;
    private const float deduct = 0.95f;

    // TEMP
    private float current_power;
    private float reload_time;

    private void Awake()
    {
        Instance = this;
        // Pushes the player's rigidbody rather than one on this object, so PlayerFlow.Instance
        // must already be set when this Awake runs.
        rb = PlayerFlow.Instance.GetComponent<Rigidbody>();
        prt = GetComponentInChildren<ParticleSystem>();
    }

    public void UpdateValues()
    {
        string data = Saving.getData(Saving.Player.equipValues, "eq0");

        if (PlayerActiv4.Instance != null)
        {
            // Saved values have the form "power,reload" and are parsed with the invariant culture,
            // so "3.5,4" gives power 3.5 and reload time 4. The power is scaled by the multiplier
            // item when that item is present.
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
        enabled = true;
        current_power = power;

        prt.Play();

        AudioManager.Instance.PlayEquipSound(0);

        PlayerAbil.Instance.InvokeDownPower(0.023f);
        Invoke("GoUpPower", 1f);
        Invoke("Stop", 0.8f);
    }

    private void GoUpPower()
    {
        PlayerAbil.Instance.PauseDown();
        PlayerAbil.Instance.InvokeUpPower(reload_time);
    }

    private void Stop()
    {
        enabled = false;
    }

    private void FixedUpdate()
    {
        movement = new Vector3(0, current_power, 0);
        // Applies a velocity change along local up each step, shrinking by a factor of 0.95 each
        // time (3, then 2.85, then 2.71 and so on) until Stop disables this.
        rb.AddRelativeForce(movement, ForceMode.VelocityChange);
        rb.AddRelativeTorque(new Vector3(-10f, 0, 0), ForceMode.Acceleration);

        current_power *= deduct;
    }
}
