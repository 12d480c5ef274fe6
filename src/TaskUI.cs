/*
 * Plays the task panel's show, hide and done animations from their first frame, and done also
 * plays sound 1. Each call re-enables the animator, because DisableAnim switches it off.
 */
using UnityEngine;

public class TaskUI : MonoBehaviour
{
    private Animator anim;

    public static TaskUI Instance
    {
        get; private set;
    }

    private void Awake()
    {
        Instance = this;
        anim = GetComponent<Animator>();
    }

    public void Show()
    {
        anim.enabled = true;
        anim.Play("show", -1, 0);
    }

    public void Hide()
    {
        anim.enabled = true;
        anim.Play("hide", -1, 0);
    }

    public void Done()
    {
        AudioManager.Instance.PlayGenericSound(1);
        anim.enabled = true;
        anim.Play("done", -1, 0);
    }

    private void DisableAnim()
    {
        anim.enabled = false;
    }
}
