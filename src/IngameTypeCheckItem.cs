/*
 * A checkpoint gate. Activate switches its sphere trigger and its particles together. When the
 * Player enters an active gate, the gate turns itself off and advances IngameTypeCheck.
 */
using UnityEngine;

public class IngameTypeCheckItem : MonoBehaviour
{
    private ParticleSystem prt;
    private ParticleSystem.MainModule prt_main;
    private SphereCollider coll;
    private Transform thisTransform;

    private void Awake()
    {
        prt = GetComponentInChildren<ParticleSystem>();
        coll = GetComponent<SphereCollider>();
        thisTransform = GetComponent<Transform>();

        prt_main = prt.main;
    }

    public Transform CheckTransform
    {
        get { return thisTransform; }
    }

    public void Activate(bool status)
    {
        coll.enabled = status;

        if (status)
        {
            prt_main.simulationSpeed = 1;
            prt.Play();
        }
        else
        {
            // Emission stops while particles already spawned run at 10x speed, so they clear
            // quickly.
            prt_main.simulationSpeed = 10;
            prt.Stop(true, ParticleSystemStopBehavior.StopEmitting);
        }
    }

    private void OnTriggerEnter(Collider col)
    {
        if (col.tag == "Player")
        {
            // Turns the collider off before advancing, so the same gate cannot count a second
            // time.
            Activate(false);

            PlayerFlow.Instance.PlayParticleCheck();
            IngameTypeCheck.Instance.NextCheckpoint();
            CameraManager.Instance.ShowMessage(8);
            // Random.Range on ints excludes the upper bound, so the sound id is 9, 10 or 11.
            AudioManager.Instance.PlayItemSound(Random.Range(9, 12));
        }
    }
}
