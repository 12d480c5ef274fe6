/*
 * Only exposes its instance through a static property set in Awake.
 */
using UnityEngine;

public class PlayerActiv1 : MonoBehaviour
{
    public static PlayerActiv1 Instance { get; private set; }

    private void Awake()
    {
        Instance = this;
    }
}
