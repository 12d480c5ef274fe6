using UnityEngine;

/// <summary>
/// One game type's container under IngameType. Its level objects for each difficulty sit under a
/// Difficults, inactive until the run's difficulty is set.
/// </summary>
public class Types : MonoBehaviour
{
    /// <summary>
    /// One per difficulty: index 0 for difficulty 1, up to index 2 for difficulty 3.
    /// </summary>
    [SerializeField] private Difficults[] difficults;

    public void Difficult(int difficult)
    {
        difficults[difficult - 1].Activate();
    }
}
