/*
 * Turns this object into a breakable prop. A trigger entry hides the mesh, hands it to
 * ObjBreakManager for the break effect, plays the break sound and counts the break. If the
 * entering collider is tagged Player, and the player is neither already broken nor protected, a
 * life is taken and the break flow starts. The object then registers with RestoreManager, whose
 * Restore call turns the colliders, renderer and particles back on.
 */
using UnityEngine;

public class BreakScript : MonoBehaviour
{
    private Mesh breakMesh;

    [SerializeField]
    private AudioManager.breakID breakID;

    private MeshRenderer mesh;
    private Collider[] colliders;
    private ParticleSystem particle;

    private void Awake()
    {
        mesh = GetComponent<MeshRenderer>();
        breakMesh = GetComponent<MeshFilter>().sharedMesh;
        colliders = GetComponents<Collider>();
        particle = GetComponentInChildren<ParticleSystem>();
    }

    private void OnTriggerEnter(Collider col)
    {
        // Every collider on the object is switched off, so it cannot be hit again until Restore.
        for(int i = 0; i < colliders.Length; i++)
        {
            colliders[i].enabled = false;
        }

        mesh.enabled = false;

        PlayerStat.BreakObjects++;

        Transform transform = GetComponent<Transform>();
        ObjBreakManager.Instance.BreakObject(breakMesh, transform);
        AudioManager.Instance.PlayBreakSound(breakID, transform);

        if (col.CompareTag("Player") && !PlayerFlow.isPlayerBreak && !PlayerAbil4.isProtected)
        {
            LivesManager.DeductLive();
            LivesUI.Instance.DeductLive();
            PlayerFlow.Instance.setBreak();
            IngameFlow.Instance.PlayerBreak();
        }

        if(particle != null)
        {
            particle.Stop(true, ParticleSystemStopBehavior.StopEmitting);
        }

        RestoreManager.Add(this);
    }

    public void Restore()
    {
        for (int i = 0; i < colliders.Length; i++)
        {
            colliders[i].enabled = true;
        }

        mesh.enabled = true;

        if (particle != null)
        {
            particle.Play();
        }
    }
}
