/*
 * Runs a finish-line particle effect. Awake caches the child particle system in static fields, and
 * the static Activate reads those fields. A Player-tagged collider reports the finish and stops
 * emission.
 */
using UnityEngine;

public class Finish : MonoBehaviour
{
    private static ParticleSystem prt;
    private static ParticleSystem.MainModule prt_main;

    private void Awake()
    {
        prt = GetComponentInChildren<ParticleSystem>();
        prt_main = prt.main;
    }

    public static void Activate(bool status)
    {
        if (status)
        {
            prt_main.simulationSpeed = 1;
            prt.Play();
        }
        else
        {
            prt.Stop(true, ParticleSystemStopBehavior.StopEmitting);
        }
    }

    private void OnTriggerEnter(Collider col)
    {
        if (col.tag == "Player")
        {
            IngameFlow.Instance.PlayerFinish();
            AudioManager.Instance.PlayItemSound(12);
            // Speeds up the particles already emitted so they play out quickly; Activate(true)
            // resets the speed to 1.
            prt_main.simulationSpeed = 10;
            prt.Stop(true, ParticleSystemStopBehavior.StopEmitting);
            PlayerFlow.Instance.PlayParticleFinish();
        }
    }
}
