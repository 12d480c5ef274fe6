/*
 * One second after the scene starts, spawns a cup ticket under a random child transform if saved
 * player info has cupTick set to "1".
 */
using UnityEngine;

public class IngameCupsShow : MonoBehaviour
{
    [SerializeField]
    private GameObject prefabCupTicket;

    private void Start()
    {
        Invoke("ShowCupItem", 1f);
        enabled = false;
    }

    private void ShowCupItem()
    {
        if (Saving.getData(Saving.Player.info, "cupTick") == "1")
        {
            var places = GetComponentsInChildren<Transform>();
            // Random.Range on ints excludes the upper bound, and index 0 is this object's own
            // transform, so only children are picked.
            Instantiate(prefabCupTicket, places[Random.Range(1, places.Length)]);
        }
    }
}
