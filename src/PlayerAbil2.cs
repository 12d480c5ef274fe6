/*
 * Fires two rockets, each placed at its anchor, with the second following 0.5 s after the first.
 * It drains the shared charge, which empties in about 0.78 s at 0.023 s per tick. After 1 s the
 * drain is paused and the refill starts at the saved reload rate.
 */
using System.Globalization;
using UnityEngine;

public class PlayerAbil2 : MonoBehaviour
{
    public static PlayerAbil2 Instance { get; private set; }

    [SerializeField] private PlayerAbil2rocket[] rockets;
    [SerializeField] private Transform[] rocketPos;

    private float power;
    private float reload_time;

    private void Awake()
    {
        Instance = this;
    }

    public void UpdateValues()
    {
        string data = Saving.getData(Saving.Player.equipValues, "eq2");

        if (PlayerActiv4.Instance != null)
        {
            power = float.Parse(data.Substring(0, data.IndexOf(",", System.StringComparison.OrdinalIgnoreCase)), CultureInfo.InvariantCulture) * PlayerActiv4.Instance.MultiPower;
        }
        else
        {
            power = float.Parse(data.Substring(0, data.IndexOf(",", System.StringComparison.OrdinalIgnoreCase)), CultureInfo.InvariantCulture);
        }

        reload_time = float.Parse(data.Substring(data.IndexOf(",", System.StringComparison.OrdinalIgnoreCase) + 1), CultureInfo.InvariantCulture);

        // Both rockets get the same power, which sets their blast size. rockets and rocketPos each
        // need at least two entries.
        rockets[0].ObjPower = power;
        rockets[1].ObjPower = power;
    }

    public void Activate()
    {
        // Each anchor's world position and rotation are written to the rocket's local position and
        // rotation.
        rockets[0].ObjPosition = rocketPos[0].position;
        rockets[0].ObjRotation = rocketPos[0].rotation;
        rockets[0].Fire();

        Invoke("FireSecond", .5f);

        PlayerAbil.Instance.InvokeDownPower(0.023f);
        Invoke("GoUpPower", 1f);
    }

    private void FireSecond()
    {
        rockets[1].ObjPosition = rocketPos[1].position;
        rockets[1].ObjRotation = rocketPos[1].rotation;
        rockets[1].Fire();
    }

    private void GoUpPower()
    {
        PlayerAbil.Instance.PauseDown();
        PlayerAbil.Instance.InvokeUpPower(reload_time);
    }
}
