/*
 * Holds the power multiplier the other equipment reads: 1 plus the saved percentage, so "25" gives
 * 1.25.
 */
using System.Globalization;
using UnityEngine;

public class PlayerActiv4 : MonoBehaviour
{
    public static PlayerActiv4 Instance { get; private set; }

    private float power;
    public float MultiPower { get => power; }

    private void Awake()
    {
        Instance = this;

        // Set in Awake, so it is ready before the other parts read it in Start.
        power = 1f + float.Parse(Saving.getData(Saving.Player.equipValues, "eq9"), CultureInfo.InvariantCulture)/100;
    }
}
