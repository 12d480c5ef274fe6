/*
 * Sets off a growing shockwave around the player and drains the shared charge, which empties in
 * about 0.68 s at 0.02 s per tick. After 1 s the drain is paused and the refill starts.
 * UpdateValues sizes both the particle effect and the shockwave collider from the saved power.
 */
using System.Globalization;
using UnityEngine;

public class PlayerAbil3 : MonoBehaviour
{
    public static PlayerAbil3 Instance { get; private set; }

    private ParticleSystem prt;
    private Transform transPrt;

    [SerializeField] private float power = 3f;
    [SerializeField] private PlayerAbil3impulse impulse;

    private float reload_time;
    private float new_scale;

    private void Awake()
    {
        Instance = this;

        prt = GetComponentInChildren<ParticleSystem>();
        transPrt = prt.GetComponent<Transform>();
    }

    public void UpdateValues()
    {
        string data = Saving.getData(Saving.Player.equipValues, "eq3");

        if (PlayerActiv4.Instance != null)
        {
            power = float.Parse(data.Substring(0, data.IndexOf(",", System.StringComparison.OrdinalIgnoreCase)), CultureInfo.InvariantCulture) * PlayerActiv4.Instance.MultiPower;
        }
        else
        {
            power = float.Parse(data.Substring(0, data.IndexOf(",", System.StringComparison.OrdinalIgnoreCase)), CultureInfo.InvariantCulture);
        }

        reload_time = float.Parse(data.Substring(data.IndexOf(",", System.StringComparison.OrdinalIgnoreCase) + 1), CultureInfo.InvariantCulture);

        // The effect scale is a third of the power, so power 3 gives scale 1.
        new_scale = power * 0.5f/1.5f;

        transPrt.localScale = new Vector3(new_scale, new_scale, new_scale);

        impulse.BoomPower = power;
    }

    public void Activate()
    {
        prt.Play();

        impulse.Boom();

        PlayerAbil.Instance.InvokeDownPower(0.02f);

        // Random.Range with ints excludes the upper bound, so this plays sound 2 or 3.
        AudioManager.Instance.PlayEquipSound(Random.Range(2, 4));

        Invoke("GoUpPower", 1f);
    }

    private void GoUpPower()
    {
        PlayerAbil.Instance.PauseDown();
        PlayerAbil.Instance.InvokeUpPower(reload_time);
    }
}
