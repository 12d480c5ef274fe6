/*
 * Drives the menu's notification badges and short info pop-ups. Each badge either becomes
 * interactable, gets an animator "Normal" trigger and shows a count, or is disabled, gets a
 * "Disabled" trigger and has its label cleared. Awake caches the Animator and child
 * TextMeshProUGUI of every badge button and info panel, so every other method relies on Awake
 * having run and on the serialized references being assigned. Counts come from chest availability,
 * cup unlock states, MenuPlayerEquip.Update_Items and saved new-skin counts. The ShowInfo methods
 * put a localized string into the top, bottom or menu-top panel and restart its "show" animation.
 */
using UnityEngine;
using UnityEngine.UI;
using TMPro;

public class IconInfo : MonoBehaviour
{
    /// <summary>
    /// Needs exactly three entries: Awake copies each into the three-slot anim_buts and texts
    /// arrays by index, and the update methods address indices 0, 1 and 2 directly.
    /// </summary>
    [SerializeField]
    private Button[]
        buttons; //0 - travel, 1 - cups, 2 - gifts

    /// <summary>
    /// Panels switched by ShowInfo: the one at the requested index plays "show" and every other one
    /// plays "hidden".
    /// </summary>
    [SerializeField]
    private Animator[]
        anims_info;

    [SerializeField]
    private Animator anims_i_menuTop;

    /// <summary>
    /// Found under anims_i_menuTop in Awake; written by the lock-level, lock-cup and task-timer
    /// messages.
    /// </summary>
    private TextMeshProUGUI text_menuTop;

    //TOP INFO
    [SerializeField]
    private Button but_taskTimer;

    [SerializeField]
    private Animator anims_i_free;

    //DETAILS
    [SerializeField]
    private Button but_details;

    //SKINS
    [SerializeField]
    private Button but_skins;

    [SerializeField]
    private Button but_skinSledge;

    [SerializeField]
    private Button but_skinAnimal;

    private Animator anim_details;
    private Animator anim_skins;
    private Animator anim_skinSledge;
    private Animator anim_skinAnimal;

    private TextMeshProUGUI text_details;
    private TextMeshProUGUI text_skins;
    private TextMeshProUGUI text_skinSledge;
    private TextMeshProUGUI text_skinAnimal;

    [SerializeField]
    private Animator anim_i_top;

    [SerializeField]
    private Animator anim_i_bottom;

    private TextMeshProUGUI text_top;
    private TextMeshProUGUI text_bottom;

    /// <summary>
    /// Scratch counter shared by UpdateTravel, UpdateCups and UpdateSkins; each one resets or
    /// overwrites it before use, so no value carries over between calls.
    /// </summary>
    private int tempInt;
    private int newSled;
    private int newAnml;

    /// <summary>
    /// Parallel to buttons by index and filled in Awake; slot 0 is travel, 1 is cups and 2 is
    /// gifts.
    /// </summary>
    private Animator[] anim_buts = new Animator[3];
    private TextMeshProUGUI[] texts = new TextMeshProUGUI[3];

    public static IconInfo Instance { get; private set; }

    private void Awake()
    {
        // Set before any lookups, so a later Awake on another instance replaces this reference.
        Instance = this;
        for (var a = 0; a < buttons.Length; a++)
        {
            // The label is the first TextMeshProUGUI found on the button or its children.
            texts[a] = buttons[a].GetComponentInChildren<TextMeshProUGUI>();
            anim_buts[a] = buttons[a].GetComponent<Animator>();
        }

        anim_details = but_details.GetComponent<Animator>();
        anim_skins = but_skins.GetComponent<Animator>();
        anim_skinSledge = but_skinSledge.GetComponent<Animator>();
        anim_skinAnimal = but_skinAnimal.GetComponent<Animator>();

        text_details = but_details.GetComponentInChildren<TextMeshProUGUI>();
        text_skins = but_skins.GetComponentInChildren<TextMeshProUGUI>();
        text_skinSledge = but_skinSledge.GetComponentInChildren<TextMeshProUGUI>();
        text_skinAnimal = but_skinAnimal.GetComponentInChildren<TextMeshProUGUI>();

        text_top = anim_i_top.GetComponentInChildren<TextMeshProUGUI>();
        text_bottom = anim_i_bottom.GetComponentInChildren<TextMeshProUGUI>();

        text_menuTop = anims_i_menuTop.GetComponentInChildren<TextMeshProUGUI>();
    }

    /// <summary>
    /// Refreshes every badge except gifts, which only changes through ShopOn and ShopOff.
    /// </summary>
    public void UpdateAll()
    {
        UpdateTravel();
        UpdateCups();
        UpdateDetails();
        UpdateSkins();
    }

    //TRAVEL
    public void UpdateTravel()
    {
        tempInt = 0;
        // Counts how many of the three chest slots (0 to 2) ChestsManager reports as available;
        // for example, slots 0 and 2 available shows "2" on the travel badge.
        for (var a = 0; a < 3; a++)
        {
            if (ChestsManager.ChestAvailable(a))
            {
                tempInt++;
            }
        }

        if (tempInt > 0)
        {
            buttons[0].interactable = true;
            // Keeps the badge look in step with interactable; the else branch mirrors this with
            // "Disabled" and an empty label.
            anim_buts[0].SetTrigger("Normal");
            texts[0].text = tempInt.ToString();
        }
        else
        {
            buttons[0].interactable = false;
            anim_buts[0].SetTrigger("Disabled");
            texts[0].text = string.Empty;
        }
    }

    //CUPS
    public void UpdateCups()
    {
        tempInt = 0;
        // Only cups whose unlock value is exactly 2 are counted; any other value leaves the badge
        // count unchanged.
        for (var a = 0; a < MenuCups.cupUnlock.Length; a++)
        {
            if (MenuCups.cupUnlock[a] == 2)
            {
                tempInt++;
            }
        }

        if (tempInt > 0)
        {
            buttons[1].interactable = true;
            anim_buts[1].SetTrigger("Normal");
            texts[1].text = tempInt.ToString();
        }
        else
        {
            buttons[1].interactable = false;
            anim_buts[1].SetTrigger("Disabled");
            texts[1].text = string.Empty;
        }
    }

    //GIFTS
    public void ShopOn()
    {
        // The gifts badge has no counter: ShopOn always shows "1", and ShopOff clears it.
        buttons[2].interactable = true;
        anim_buts[2].SetTrigger("Normal");
        texts[2].text = "1";
    }

    public void ShopOff()
    {
        buttons[2].interactable = false;
        anim_buts[2].SetTrigger("Disabled");
        texts[2].text = string.Empty;
    }

    public void ShowInfo(int index)
    {
        AudioManager.Instance.PlayUI(AudioManager.UI.Button);
        // An index outside the array matches no slot, so every panel is hidden.
        for (var a = 0; a < anims_info.Length; a++)
        {
            if (a == index)
            {
                anims_info[a].Play("show");
            }
            else
            {
                anims_info[a].Play("hidden");
            }
        }
    }

    //DETAILS
    public void UpdateDetails()
    {
        // Zero or a negative count both disable the details badge.
        if (MenuPlayerEquip.Update_Items > 0)
        {
            but_details.interactable = true;
            anim_details.SetTrigger("Normal");
            text_details.text = MenuPlayerEquip.Update_Items.ToString();
        }
        else
        {
            but_details.interactable = false;
            anim_details.SetTrigger("Disabled");
            text_details.text = string.Empty;
        }
    }

    public void ShowInfoDetails()
    {
        AudioManager.Instance.PlayUI(AudioManager.UI.Button);

        text_top.text = Localization.GetString("detailInfo");
        // Restarting from normalized time 0 replays the pop-up on every tap, even when it is
        // already showing.
        anim_i_top.Play("show", -1, 0);
    }

    //SKINS
    public void UpdateSkins()
    {
        // The two saved counts drive their own sub-badges, and their sum drives the parent skins
        // badge. For example, newSled 2 and newAnml 0 show "2" on skins and sledge and disable the
        // animal badge.
        newSled = intParse.ParseFast(Saving.getData(Saving.Player.info, "newSled"));
        newAnml = intParse.ParseFast(Saving.getData(Saving.Player.info, "newAnml"));

        tempInt = newSled + newAnml;

        if (tempInt > 0)
        {
            but_skins.interactable = true;
            // Clears any Disabled trigger that was set but never consumed, so it cannot fire after
            // Normal and flip the badge back.
            anim_skins.ResetTrigger("Disabled");
            anim_skins.SetTrigger("Normal");
            text_skins.text = tempInt.ToString();

            if (newSled > 0)
            {
                but_skinSledge.interactable = true;
                anim_skinSledge.ResetTrigger("Disabled");
                anim_skinSledge.SetTrigger("Normal");
                text_skinSledge.text = newSled.ToString();
            }
            else
            {
                but_skinSledge.interactable = false;
                anim_skinSledge.SetTrigger("Disabled");
                text_skinSledge.text = string.Empty;
            }

            if (newAnml > 0)
            {
                but_skinAnimal.interactable = true;
                anim_skinAnimal.ResetTrigger("Disabled");
                anim_skinAnimal.SetTrigger("Normal");
                text_skinAnimal.text = newAnml.ToString();
            }
            else
            {
                but_skinAnimal.interactable = false;
                anim_skinAnimal.SetTrigger("Disabled");
                text_skinAnimal.text = string.Empty;
            }
        }
        else
        {
            // When the sum is not positive, all three skin badges are disabled together without
            // checking each count.
            but_skins.interactable = false;
            but_skinSledge.interactable = false;
            but_skinAnimal.interactable = false;

            anim_skins.SetTrigger("Disabled");
            anim_skinSledge.SetTrigger("Disabled");
            anim_skinAnimal.SetTrigger("Disabled");

            text_skins.text = string.Empty;
            text_skinSledge.text = string.Empty;
            text_skinAnimal.text = string.Empty;
        }
    }

    public void ShowInfoSkins()
    {
        AudioManager.Instance.PlayUI(AudioManager.UI.Button);

        text_top.text = Localization.GetString("skinsInfo");
        anim_i_top.Play("show", -1, 0);
    }

    public void ShowInfoSkinSled()
    {
        AudioManager.Instance.PlayUI(AudioManager.UI.Button);

        text_bottom.text = Localization.GetString("sledInfo");
        anim_i_bottom.Play("show", -1, 0);
    }

    public void ShowInfoSkinAnml()
    {
        AudioManager.Instance.PlayUI(AudioManager.UI.Button);

        text_bottom.text = Localization.GetString("anmlInfo");
        anim_i_bottom.Play("show", -1, 0);
    }

    public void ShowInfoLockDetails()
    {
        AudioManager.Instance.PlayUI(1);

        text_top.text = Localization.GetString("lockDetailInfo");
        anim_i_top.Play("show", -1, 0);
    }

    public void ShowInfoLockSkin()
    {
        AudioManager.Instance.PlayUI(1);

        // A saved "skin" value of "0" shows the sled lock message; any other value shows the skin
        // lock message.
        if (Saving.getData("skin") == "0")
        {
            text_top.text = Localization.GetString("lockSledInfo");
        }
        else
        {
            text_top.text = Localization.GetString("lockSkinInfo");
        }

        anim_i_top.Play("show", -1, 0);
    }

    public void ShowInfoLockEquipped()
    {
        AudioManager.Instance.PlayUI(1);

        text_bottom.text = Localization.GetString("lockEquippedInfo");
        anim_i_bottom.Play("show", -1, 0);
    }

    public void ShowInfoEmptyEquipped()
    {
        AudioManager.Instance.PlayUI(1);

        text_bottom.text = Localization.GetString("emptyDetailInfo");
        anim_i_bottom.Play("show", -1, 0);
    }

    //LVL STEP 2
    public void ShowInfoLockLvl()
    {
        AudioManager.Instance.PlayUI(1);
        text_menuTop.text = Localization.GetString("lockLvlInfo");
        anims_i_menuTop.Play("show", -1, 0);
    }

    //LVL STEP 3
    public void ShowInfoLockCup()
    {
        AudioManager.Instance.PlayUI(1);
        text_menuTop.text = Localization.GetString("lockCupInfo");
        anims_i_menuTop.Play("show", -1, 0);
    }

    //TOP INFO
    //################################
    public void ShowInfoFreeChest()
    {
        anims_i_free.Play("show");
    }

    public void ShowInfoNoSledges()
    {
        text_top.text = Localization.GetString("lockSledInfo");
        // Unlike the tap handlers, these two play no UI sound and use the "show_long" state.
        anim_i_top.Play("show_long", -1, 0);
    }

    public void ShowInfoNoAnimals()
    {
        text_top.text = Localization.GetString("lockSkinInfo");
        anim_i_top.Play("show_long", -1, 0);
    }

    public void HideTopInfo()
    {
        anim_i_top.Play("hidden");
    }

    public void TaskInfoBut(bool status)
    {
        // Only toggles whether the task-timer button can be pressed; its visuals are not touched.
        but_taskTimer.interactable = status;
    }

    public void ShowInfoTaskTimer()
    {
        AudioManager.Instance.PlayUI(1);
        text_menuTop.text = Localization.GetString("timerTaskInfo");
        anims_i_menuTop.Play("show", -1, 0);
    }
}
