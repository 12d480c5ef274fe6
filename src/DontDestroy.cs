/*
 * Keeps the first instance alive across scene loads and deactivates every later one; the static
 * flag is never reset, even after DestroyObject.
 */
using UnityEngine;

public class DontDestroy : MonoBehaviour
{
    private static bool created = false;

    private void Awake()
    {
        if (!created)
        {
            created = true;

            DontDestroyOnLoad(gameObject);
        }
        else
        {
            gameObject.SetActive(false);
        }
    }

    public void DestroyObject()
    {
        Destroy(gameObject);
    }
}
