/*
 * Returns this object's own Transform from getHeadPos.
 */
using UnityEngine;

public class PlayerHeadBreak : MonoBehaviour
{
    public Transform getHeadPos()
    {
        return gameObject.transform;
    }
}
