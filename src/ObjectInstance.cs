/*
 * Spawns one copy of the prefab under each descendant transform on Awake.
 */
using UnityEngine;

public class ObjectInstance : MonoBehaviour
{
    [SerializeField] private GameObject prefab;
    private Transform[] trans;
    
    private void Awake()
    {
        trans = GetComponentsInChildren<Transform>();
        // Starts at 1 because index 0 is this object's own transform.
        for (int i = 1; i < trans.Length; i++)
        {
            Instantiate(prefab, trans[i]);
        }
    }
}
