using UnityEngine;

/// <summary>
/// The ice traps of a cup scene, its TrapIce children. During a run one of them, picked at random,
/// is armed every interval seconds.
/// </summary>
public class Traps : MonoBehaviour
{
    public static Traps Instance { get; private set; }

    [SerializeField] private float interval = 3f;

    private TrapIce[] traps;

    private void Awake()
    {
        Instance = this;
        traps = GetComponentsInChildren<TrapIce>();
    }

    /// <summary>
    /// Stops arming and puts every trap back unarmed.
    /// </summary>
    public void Restore()
    {
        StopTimer();
        for (int i = 0; i < traps.Length; i++)
        {
            traps[i].Restore();
        }
    }

    public void BeginTimer()
    {
        StopTimer();
        InvokeRepeating("ArmTrap", interval, interval);
    }

    public void StopTimer()
    {
        CancelInvoke("ArmTrap");
    }

    private void ArmTrap()
    {
        traps[Random.Range(0, traps.Length)].Show();
    }
}
