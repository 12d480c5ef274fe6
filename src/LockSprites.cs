using UnityEngine;

public class LockSprites : MonoBehaviour {    //Will work on lock dumpster sprites on lobby menu

    /// <summary>
    /// Static and replaced by the most recent Awake, so only one instance's sprites are reachable.
    /// </summary>
    public static SpriteRenderer[] spr;

    void Awake(){
        spr = GetComponentsInChildren<SpriteRenderer>();  //Find all lock dumpster sprites
    }
}
