/*
 * Plays AudioManager's specific sound 2 at this object whenever anything enters its trigger.
 */
using UnityEngine;

public class CarMoveBip : MonoBehaviour
{
    private Transform thisTransform;

    private void Awake()
    {
        thisTransform = GetComponent<Transform>();
    }

    private void OnTriggerEnter()
    {
        AudioManager.Instance.PlaySpecificSound(2, thisTransform);
    }
}
