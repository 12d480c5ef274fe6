/*
 * Runs a shield that lasts while both buttons stay down, setting the static isProtected flag and
 * draining the shared charge. Releasing the buttons, or the charge reaching zero through
 * PlayerAbil, calls Stop. Stop clears the flag, starts the refill after 1 s, allows firing again
 * after 2 s and fades the sound.
 */
using System.Globalization;
using UnityEngine;

public class PlayerAbil4 : MonoBehaviour
{
    // AWAKE
    public static PlayerAbil4 Instance { get; private set; }
    [SerializeField] private ParticleSystem prt;

    // POWER
    [SerializeField] private float power = 3f;

    // TEMP
    private float reload_time;
    /// <summary>
    /// Static, so readers need no instance; it is true only while the shield runs.
    /// </summary>
    public static bool isProtected;
    private AudioSource snd;

    private void Awake()
    {
        Instance = this;

        snd = GetComponent<AudioSource>();
    }

    public void UpdateValues()
    {
        string data = Saving.getData(Saving.Player.equipValues, "eq4");

        if (PlayerActiv4.Instance != null)
        {
            power = float.Parse(data.Substring(0, data.IndexOf(",", System.StringComparison.OrdinalIgnoreCase)), CultureInfo.InvariantCulture) * PlayerActiv4.Instance.MultiPower;
        }
        else
        {
            power = float.Parse(data.Substring(0, data.IndexOf(",", System.StringComparison.OrdinalIgnoreCase)), CultureInfo.InvariantCulture);
        }

        // The scaled power becomes the drain interval, so more power drains more slowly: a stored
        // 30 gives 0.03 s per 3 points, about 1.02 s from full.
        power *= 0.001f;

        reload_time = float.Parse(data.Substring(data.IndexOf(",", System.StringComparison.OrdinalIgnoreCase) + 1), CultureInfo.InvariantCulture);
    }

    public void Activate()
    {
        enabled = true;

        prt.Play();

        snd.volume = 1f;
        snd.Play();

        // Stops a fade left over from the last Stop from lowering the new sound.
        CancelInvoke("DownSnd");

        PlayerAbil.Instance.InvokeDownPower(power);
    }

    private void FixedUpdate()
    {
        if (ControlManager.isLeftPressed && ControlManager.isRightPressed)
        {
            if (!isProtected)
            {
                isProtected = true;
            }
        }
        else
        {
            Stop();
        }
    }

    public void Stop()
    {
        enabled = false;
        isProtected = false;

        prt.Stop(true, ParticleSystemStopBehavior.StopEmitting);

        PlayerAbil.Instance.PauseDown();

        Invoke("GoUpPower", 1f);

        CancelInvoke("EnableAbil");
        Invoke("EnableAbil", 2f);

        // Fades by 0.08 every 0.1 s, so full volume reaches zero in about 1.3 s.
        InvokeRepeating("DownSnd", 0, .1f);
    }

    private void DownSnd()
    {
        if(snd.volume > 0)
        {
            snd.volume -= 0.08f;
        }else
        {
            CancelInvoke("DownSnd");
        }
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
