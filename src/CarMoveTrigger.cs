/*
 * Starts the parent CarMove when any collider enters this trigger; Begin ignores any entry after
 * the first.
 */
using UnityEngine;

public class CarMoveTrigger : MonoBehaviour
{
    private CarMove carMove;

    private void Awake()
    {
        carMove = GetComponentInParent<CarMove>();
    }

    private void OnTriggerEnter()
    {
        carMove.Begin();
    }
}
