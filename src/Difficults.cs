/*
 * Activates this object and then each entry of objToActivate in array order; nothing here
 * deactivates them.
 */
using UnityEngine;

public class Difficults : MonoBehaviour
{
    [SerializeField] private GameObject[] objToActivate;

    public void Activate()
    {
        gameObject.SetActive(true);
        for (int i = 0; i < objToActivate.Length; i++)
        {
            objToActivate[i].SetActive(true);
        }
    }
}
