/*
 * Tracks the equipped ability's charge from 0 to 100 percent, shows it on an animated percentage
 * label, and fires the ability when the left and right controls are both held. PrepareAbility
 * reads the saved item ID, picks one of five ability components and binds its Activate to a
 * delegate. Update calls that delegate and then disables itself, so nothing fires again until
 * EnableAbility or a preparation call turns it back on. Ability components drain the charge with
 * InvokeDownPower, pause it with PauseDown and refill it with InvokeUpPower, which drive DownPower
 * and UpPower as repeating invokes.
 */
using UnityEngine;
using TMPro;

public class PlayerAbil : MonoBehaviour
{
    /// <summary>
    /// Assigned in Awake, so the last instance to wake is the one the ability components call back
    /// into.
    /// </summary>
    public static PlayerAbil Instance { get; private set; }
    private delegate void Ability();
    private Ability d_ActivateAbility;

    private int abilID;
    private string tempString;

    // UI
    [SerializeField] private Animator anim_abil;
    /// <summary>
    /// Found under the animator's object in Awake, so the icon and the label must be children of
    /// it.
    /// </summary>
    private SpriteRenderer img_abil;
    private TextMeshPro text_power;

    // POWER
    private int int_power;
    /// <summary>
    /// Charge copied by SetCheckpoint and put back by RestoreCheckpoint; PrepareAbility also sets
    /// it to 100.
    /// </summary>
    private int int_powerSaved;
    /// <summary>
    /// Last refill interval, kept so Begin can resume a refill at the same rate after a pause.
    /// </summary>
    private float _upSpeed;

    // BOOLS
    private bool isHidden;

    // VARS
    private bool isAbil;
    public bool IsAbil { get => isAbil; }
    public int Power { get => int_power; }

    // PUBLIC VARS
    public Sprite[] spr_abil;

    private void Awake()
    {
        Instance = this;

        img_abil = anim_abil.GetComponentInChildren<SpriteRenderer>();
        text_power = anim_abil.GetComponentInChildren<TextMeshPro>();
    }

    public void SetCheckpoint()
    {
        int_powerSaved = int_power;
    }

    public void RestoreCheckpoint()
    {
        int_power = int_powerSaved;

        text_power.text = int_power.ToString() + "%";
    }

    public void RestartStart()
    {
        int_power = 100;

        text_power.text = "100%";
    }

    public void Begin()
    {
        isHidden = false;

        // Below full charge the refill resumes at the last rate. At full charge the label is
        // reset, and Update is re-enabled only when the saved item has an ability.
        if(int_power < 100)
        {
            InvokeUpPower(_upSpeed);
        }else
        {
            text_power.text = "100%";

            tempString = Saving.getData(Saving.Player.player, "itemID");

            // As in PrepareAbility, an item ID starting with "n" or "l" has no ability to fire.
            // Only the first character is read, so the ID must not be empty.
            if (tempString.Substring(0, 1) != "n" && tempString.Substring(0, 1) != "l")
            {
                enabled = true;
                isAbil = true;
            }
        }
    }

    public void PrepareAbility()
    {
        tempString = Saving.getData(Saving.Player.player, "itemID");

        if (tempString.Substring(0, 1) != "n" && tempString.Substring(0, 1) != "l")
        {
            int_power = 100;
            int_powerSaved = int_power;

            // The first character of the item ID is the ability index. It picks both the icon in
            // spr_abil and the component in the switch below, so an ID starting with "2" binds
            // PlayerAbil2.Activate.
            abilID = intParse.ParseFast(tempString.Substring(0, 1));

            img_abil.sprite = spr_abil[abilID];

            // Each case binds the matching component's Activate and has it reload its power and
            // reload time from the saved equipment values. An index outside 0 to 4 binds nothing
            // new.
            switch (abilID)
            {
                case 0:
                    d_ActivateAbility = PlayerAbil0.Instance.Activate;

                    PlayerAbil0.Instance.UpdateValues();

                    break;

                case 1:
                    d_ActivateAbility = PlayerAbil1.Instance.Activate;

                    PlayerAbil1.Instance.UpdateValues();

                    break;

                case 2:
                    d_ActivateAbility = PlayerAbil2.Instance.Activate;

                    PlayerAbil2.Instance.UpdateValues();

                    break;

                case 3:
                    d_ActivateAbility = PlayerAbil3.Instance.Activate;

                    PlayerAbil3.Instance.UpdateValues();

                    break;

                case 4:
                    d_ActivateAbility = PlayerAbil4.Instance.Activate;

                    PlayerAbil4.Instance.UpdateValues();

                    break;
            }

            enabled = true;
        }
        else
        {
            // With no ability, the widget goes straight to its hidden state and Update stays off,
            // so holding both buttons does nothing.
            anim_abil.enabled = true;
            anim_abil.Play("hidden");

            enabled = false;
        }
    }

    private void Update()
    {
        // Disabling before the call allows one activation per enable. Abilities that last while
        // both buttons stay down poll the input themselves.
        if (ControlManager.isLeftPressed && ControlManager.isRightPressed)
        {
            enabled = false;

            d_ActivateAbility();
        }
    }

    public void HideAbil()
    {
        HideUI();

        // Invoke and CancelInvoke find DownPower and UpPower by their name strings, so renaming
        // those methods silently stops the drain and the refill.
        CancelInvoke("DownPower");
        CancelInvoke("UpPower");

        enabled = false;

        // While hidden, PauseDown, InvokeUpPower and EnableAbility do nothing until Begin clears
        // the flag.
        isHidden = true;
    }

    public void HideUI()
    {
        anim_abil.enabled = true;
        anim_abil.Play("hidden");

        // Clearing queued triggers keeps a pending up, down or ready from moving the animator out
        // of the hidden state.
        anim_abil.ResetTrigger("up");
        anim_abil.ResetTrigger("down");
        anim_abil.ResetTrigger("ready");
    }

    public void ShowAbil()
    {
        if(int_power == 100)
        {
            anim_abil.enabled = true;
            // Layer -1 with normalized time 0 restarts the ready state from its first frame, even
            // if it is already playing.
            anim_abil.Play("ready", -1, 0);

        } else
        {
            anim_abil.enabled = true;

            // Resetting the opposite trigger keeps up and down from both being queued at once.
            anim_abil.ResetTrigger("down");
            anim_abil.SetTrigger("up");
        }
    }

    public void InvokeDownPower(float down_speed)
    {
        anim_abil.enabled = true;
        
        anim_abil.ResetTrigger("up");
        anim_abil.SetTrigger("down");

        // Both repeats are cancelled so drain and refill never run together. The drain then starts
        // at once and takes 3 points every down_speed seconds, so 0.023 s empties 100 in 34 ticks,
        // about 0.78 s.
        CancelInvoke("DownPower");
        CancelInvoke("UpPower");
        InvokeRepeating("DownPower", 0f, down_speed);
    }

    public void PauseDown()
    {
        // Stops drain and refill and lowers the widget, but leaves the charge where it is.
        if (!isHidden)
        {
            anim_abil.enabled = true;
            anim_abil.ResetTrigger("down");
            anim_abil.SetTrigger("up");

            CancelInvoke("DownPower");
            CancelInvoke("UpPower");
        }
    }

    public void InvokeUpPower(float up_speed)
    {
        if (!isHidden)
        {
            _upSpeed = up_speed;
            // Adds one point every up_speed/100 seconds after a 0.1 s delay, so a reload time of 5
            // refills from 0 in about 5 s.
            InvokeRepeating("UpPower", .1f, up_speed/100);
        }
    }

    private void DownPower()
    {
        int_power -= 3;

        // Values below 1 are clamped to 0 so the label never shows a negative. Abilities 1 and 4
        // last while the buttons stay down, so they are told to stop when the charge runs out.
        if (int_power < 1)
        {
            int_power = 0;
            text_power.text = "0%";

            CancelInvoke("DownPower");

            if (abilID == 1)
            {
                PlayerAbil1.Instance.Stop();
            }
            else if (abilID == 4)
            {
                PlayerAbil4.Instance.Stop();
            }
        }
        else
        {
            text_power.text = int_power.ToString() + "%";
        }
    }

    private void UpPower()
    {
        int_power++;

        // Above 99 the charge is pinned at 100, the ready animation is triggered, the refill
        // stops, and Update is re-enabled unless the widget is hidden.
        if (int_power > 99)
        {
            anim_abil.enabled = true;
            anim_abil.SetTrigger("ready");

            int_power = 100;
            text_power.text = "100%";
            CancelInvoke("UpPower");

            EnableAbility();
        }
        else
        {
            text_power.text = int_power.ToString() + "%";
        }
    }

    public void EnableAbility()
    {
        if (!isHidden)
        {
            enabled = true;
        }
    }
}
