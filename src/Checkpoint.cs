/*
 * A trigger sphere that, when the player enters, switches itself off, fast-forwards and stops its
 * child particles, and tells the game flow, player effects, camera message and audio that a
 * checkpoint was reached. RestartCheckpoint re-arms the collider and particles.
 */
using UnityEngine;

public class Checkpoint : MonoBehaviour
{
    private SphereCollider sphereCollider;
    private Transform thisTransform;
    private ParticleSystem prt;
    private ParticleSystem.MainModule prt_main;

    private void Awake()
    {
        sphereCollider = GetComponent<SphereCollider>();
        thisTransform = GetComponent<Transform>();
        prt = gameObject.GetComponentInChildren<ParticleSystem>();
        
        // Particles are optional, so prt_main is cached only when a child system exists, and every
        // later use checks prt first.
        if (prt != null)
        {
            prt_main = prt.main;
        }
    }

    public Transform ThisTransform
    {
        get { return thisTransform; }
    }

    private void OnTriggerEnter(Collider col)
    {
        if (col.tag == "Player")
        {
            // Turning the collider off keeps this checkpoint from firing again until
            // RestartCheckpoint.
            sphereCollider.enabled = false;
            if (prt != null)
            {
                // A high simulation speed together with StopEmitting lets the particles already
                // emitted finish quickly instead of vanishing.
                prt_main.simulationSpeed = 10;
                prt.Stop(true, ParticleSystemStopBehavior.StopEmitting);  
            }
            IngameFlow.Instance.SetCheckpoint();
            PlayerFlow.Instance.PlayParticleCheckpoint();
            CameraManager.Instance.ShowMessage(2);
            AudioManager.Instance.PlayItemSound(12);
        }
    }

    public void RestartCheckpoint()
    {
        // sphereCollider is null if Awake has not run or there is no SphereCollider; then nothing
        // is reset.
        if (sphereCollider != null)
        {
            sphereCollider.enabled = true;
            if (prt != null)
            {
                prt_main.simulationSpeed = 1f;
                prt.Play();
            }
        }
    }
}
