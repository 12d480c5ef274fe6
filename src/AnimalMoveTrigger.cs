/*
 * Plays the child AnimalMove's action sound whenever any collider enters this trigger.
 */
using UnityEngine;

public class AnimalMoveTrigger : MonoBehaviour
{
    private AnimalMove move;

    private void Awake()
    {
        move = GetComponentInChildren<AnimalMove>();
    }

    private void OnTriggerEnter()
    {
        move.PlayAction();
    }
}
