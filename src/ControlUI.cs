/*
 * Singleton driving the controls UI Animator. Each Show, ShowAbil and HideUI call re-enables the
 * Animator and restarts its state, and DisableAnim turns it off again. Instance is set in Awake,
 * so callers such as AbilityInfo need it to have run.
 */
using UnityEngine;

public class ControlUI : MonoBehaviour
{
    public static ControlUI Instance { get; private set; }
    private Animator anim;

    private void Awake()
    {
        Instance = this;
        anim = GetComponent<Animator>();
    }

    public void Show()
    {
        anim.enabled = true;
        // Layer -1 with time 0 restarts the named state even if it is already playing.
        anim.Play("show", -1, 0f);
    }

    public void ShowAbil()
    {
        anim.enabled = true;
        anim.Play("abil", -1, 0f);
    }

    public void HideUI()
    {
        anim.enabled = true;
        anim.Play("hide", -1, 0f);
    }

    private void DisableAnim()
    {
        anim.enabled = false;
    }
}
