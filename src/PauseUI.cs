/*
 * Plays the pause panel's show and hide animations from their first frame. Each call re-enables
 * the animator first, because DisableAnim switches it off.
 */
using UnityEngine;

public class PauseUI : MonoBehaviour
{
    private Animator anim;

    public static PauseUI Instance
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

    private void DisableAnim()
    {
        anim.enabled = false;
    }
}
