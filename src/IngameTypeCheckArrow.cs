/*
 * Exposes this object's Transform statically from Awake; IngameTypeCheck aims this arrow and hides
 * it.
 */
using UnityEngine;

public class IngameTypeCheckArrow : MonoBehaviour
{
    private static Transform thisTransform;

    public static Transform ArrowTransform
    {
        get { return thisTransform; }
    }

    private void Awake()
    {
        thisTransform = GetComponent<Transform>();
    }
}
