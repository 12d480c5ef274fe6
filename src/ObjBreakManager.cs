using UnityEngine;

/// <summary>
/// The debris where an object breaks: a few particle systems, used in turn, each moved to the
/// broken object's place, size and turn and emitting pieces of the given mesh.
/// </summary>
public class ObjBreakManager : MonoBehaviour
{
    public static ObjBreakManager Instance { get; private set; }

    /// <summary>
    /// Each with a ParticleSystemRenderer beside it, in mesh mode.
    /// </summary>
    [SerializeField] private ParticleSystem[] debris;

    private ParticleSystemRenderer[] renderers;
    private int index;

    private void Awake()
    {
        Instance = this;
        renderers = new ParticleSystemRenderer[debris.Length];
        for (int i = 0; i < debris.Length; i++)
        {
            renderers[i] = debris[i].GetComponent<ParticleSystemRenderer>();
        }
    }

    /// <summary>
    /// The oldest burst is cut short when every system is in use.
    /// </summary>
    public void BreakObject(Mesh mesh, Transform at)
    {
        Transform place = debris[index].transform;
        place.position = at.position;
        place.rotation = at.rotation;
        place.localScale = at.lossyScale;
        renderers[index].mesh = mesh;
        debris[index].Stop(true, ParticleSystemStopBehavior.StopEmittingAndClear);
        debris[index].Play();
        index = (index + 1) % debris.Length;
    }
}
