/*
 * Plays the "on" or "off" state of this object's Animator to show or clear the task icon.
 */
using UnityEngine;

public class CupTasksIcon : MonoBehaviour
{
    private Animator anim;

    private void Awake()
    {
        anim = GetComponent<Animator>();
    }

    public void Activate()
    {
        anim.Play("on");
    }

    public void Deactivate()
    {
        anim.Play("off");
    }
}
