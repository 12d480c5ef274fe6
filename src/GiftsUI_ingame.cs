/*
 * Shows the gift count during play. Add refreshes the text, plays "update" and restarts a
 * two-second timer. Update then plays "end" and switches itself off. Awake leaves the component
 * enabled, so the timer also runs from scene start.
 */
using UnityEngine;
using UnityEngine.UI;
using TMPro;

public class GiftsUI_ingame : MonoBehaviour
{
    public static GiftsUI_ingame Instance { get; private set; }

    [HideInInspector] public Animator anim;
    TextMeshPro text;

    float timer;

    private void Awake()
    {
        Instance = this;
        anim = GetComponent<Animator>();
        text = GetComponentInChildren<TextMeshPro>();
    }
    public void Add()
    {
        UpdateUI();
        anim.enabled = true;
        anim.Play("update");
        // Calling Add again while shown resets the window to a full two seconds.
        timer = 0;
        this.enabled = true;
    }
    public void HideUI() {
        anim.enabled = true;
        anim.Play("hide", -1, 0);
    }
    void End() {
        anim.Play("end");
    }
    /// <summary>
    /// Uses the scaled deltaTime, so the window follows game time.
    /// </summary>
    void Update() {
        timer += Time.deltaTime;
        if(timer > 2F) {
            End();
            this.enabled = false;
        }
    }
    public void UpdateUI() {
        text.text = NumberFormat.UpdateNumber(CoinsManager.gifts);
    }
    void DisableAnim() {
        anim.enabled = false;
    }
}
