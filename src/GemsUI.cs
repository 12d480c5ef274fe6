/*
 * Animates the gem counter from its last shown value to CoinsManager.gems. Deduct or Add replays
 * "UpdateCoin", sizes the step and enables the component. FixedUpdate then steps the text until it
 * passes the target, calls UpdateUI to show the exact amount, and turns itself off.
 */
using UnityEngine;
using UnityEngine.UI;
using TMPro;

public class GemsUI : MonoBehaviour
{
    Animator anim;
    TextMeshProUGUI text;

    int current_value;
    int update_value;

    bool isDeduct;

    private void Awake() {
        anim = GetComponent<Animator>();
        text = GetComponentInChildren<TextMeshProUGUI>();
        this.enabled = false;
    }

    /// <summary>
    /// Step is one fifteenth of the gap and at least 1; a gap of 100 gives 6, so the target is
    /// passed in 17 ticks.
    /// </summary>
    void PrepareUpdate()   {   
        update_value = Mathf.Abs(CoinsManager.gems - current_value);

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
    /// Also resets current_value, so the next animation starts from the amount now shown.
    /// </summary>
    public void UpdateUI()   {
        current_value = CoinsManager.gems;
        text.text = NumberFormat.UpdateNumber(CoinsManager.gems);
    }
    private void FixedUpdate()
    {
        // If the chosen direction does not match the change, the first tick already fails the
        // check and snaps to the target.
        if(isDeduct)   {
            current_value -= update_value;
            if(current_value > CoinsManager.gems)   {
                text.text = NumberFormat.UpdateNumber(current_value);
            }   else   {
                UpdateUI();
                this.enabled = false;
            }
        }   else   {
            current_value += update_value;
            if(current_value < CoinsManager.gems)   {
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
