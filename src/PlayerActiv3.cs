/*
 * Only exposes its instance through a static property set in Awake.
 */
using UnityEngine;

public class PlayerActiv3 : MonoBehaviour
{
    public static PlayerActiv3 Instance { get; private set; }

    private void Awake()
    {
        Instance = this;
    }
}
