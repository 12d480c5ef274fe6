/*
 * Counts the gift total shown on screen toward CoinsManager.gifts instead of jumping. Add or
 * Deduct restarts the "UpdateCoin" animation, fixes the direction and step, and enables
 * FixedUpdate. FixedUpdate moves the value once per tick until it passes the target, then shows
 * the exact figure and disables itself.
 */
using UnityEngine;
using UnityEngine.UI;
using TMPro;

public class GiftsUI : MonoBehaviour
{
    [HideInInspector] public Animator anim;
    TextMeshProUGUI text;

    int current_value;
    int update_value;

    bool isDeduct;

    private void Awake()
    {
        anim = GetComponent<Animator>();
        text = GetComponentInChildren<TextMeshProUGUI>();
        this.enabled = false;
    }

    /// <summary>
    /// The step spreads the change over about fifteen ticks and is never below 1. A gap of 40 gives
    /// 2, which takes 20 ticks.
    /// </summary>
    void PrepareUpdate()   {   
        update_value = Mathf.Abs(CoinsManager.gifts - current_value);

        if(update_value <= 15)   {
            update_value = 1;
        }   else update_value /= 15;
    }
    public void Deduct()   {
        anim.enabled = true;
        anim.Play("UpdateCoin", -1, 0);
        PrepareUpdate();
        isDeduct = true;
        this.enabled = true;
    }
    public void Add()   {
        anim.enabled = true;
        anim.Play("UpdateCoin", -1, 0);
        PrepareUpdate();
        isDeduct = false;
        this.enabled = true;
    }
    /// <summary>
    /// Stores the real amount as the start point for the next animation.
    /// </summary>
    public void UpdateUI()   {
        current_value = CoinsManager.gifts;
        text.text = NumberFormat.UpdateNumber(CoinsManager.gifts);
    }
    private void FixedUpdate()
    {
        // Overshoot is never shown, because the exact value replaces it on the closing tick.
        if(isDeduct)   {
            current_value -= update_value;
            if(current_value > CoinsManager.gifts)   {
                text.text = NumberFormat.UpdateNumber(current_value);
            }   else   {
                UpdateUI();
                this.enabled = false;
            }
        }   else   {
            current_value += update_value;
            if(current_value < CoinsManager.gifts)   {
                text.text = NumberFormat.UpdateNumber(current_value);
            }   else   {
                UpdateUI();
                this.enabled = false;
            }
        }
    }

    void DisableAnim() {
        anim.enabled = false;
    }
}
