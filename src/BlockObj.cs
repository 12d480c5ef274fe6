/*
 * Deactivates this object at Start unless GameInfo.Type is 0, then disables the script.
 */
using UnityEngine;

public class BlockObj : MonoBehaviour
{
    void Start()
    {
        if(GameInfo.Type != 0)
        {
            gameObject.SetActive(false);
        }

        enabled = false;
    }
}
