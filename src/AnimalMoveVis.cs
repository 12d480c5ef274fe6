/*
 * Passes this renderer's visibility changes to the parent AnimalMove, so its animation, spline
 * motion and particles run only while a camera sees it.
 */
using UnityEngine;

public class AnimalMoveVis : MonoBehaviour
{
    private AnimalMove move;

    private void Awake()
    {
        move = GetComponentInParent<AnimalMove>();
    }

    private void OnBecameVisible()
    {
        move.Visible();
    }

    private void OnBecameInvisible()
    {
        move.Invisible();
    }
}
