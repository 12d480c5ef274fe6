using UnityEngine;
using TMPro;

public class MenuPlayerEquip : MonoBehaviour
{
	Animator window;
    public static EquipItem[] equip_items;

    // ===== Improve =====
    [SerializeField]
    private UnityEngine.UI.Button but_improve;
    private Animator anim_butImprove;
    private PriceGifts price_improve;

    // ===== Info ======

    [SerializeField]
    private Animator anim_equipInfo;
    private TextMeshProUGUI[] texts_equipInfo;

    // ===== User Equipped Specific =====

    [SerializeField]
    private UnityEngine.UI.Button[] but_equipped;
    [SerializeField]
    private UnityEngine.UI.Image[] img_butEquip = new UnityEngine.UI.Image[4];
    private Animator[] anim_butEquipped = new Animator[4];
    private Sprite spr_equippedEmpty;

    // ===== Selections =====

    private int equipItem_selected = 10;
    private int equippedItem_selected = 10;

    private int equipItem_temp = 10;

    // ===== Values
    private string equippedInfo;
    private int equipButtonID;
    private int details;
    private int lvl;
    private int newlvl;
    [SerializeField]
    private textEquippedID text_equippedData;
    private static int update_items;
    public static int Update_Items { get { return update_items; } set { update_items = value; } }
    // ===== Functions =====

    public static MenuPlayerEquip Instance { get; private set; }
    void Awake()
    {
        Instance = this;
        window = GetComponent<Animator>();
        equip_items = GetComponentsInChildren<EquipItem>();
        texts_equipInfo = anim_equipInfo.GetComponentsInChildren<TextMeshProUGUI>();
        anim_butImprove = but_improve.GetComponent<Animator>();
        price_improve = but_improve.GetComponentInChildren<PriceGifts>();
        spr_equippedEmpty = img_butEquip[0].sprite;
        for (int a = 0; a < but_equipped.Length; a++)
        {
            anim_butEquipped[a] = but_equipped[a].GetComponent<Animator>();
        }
    }

    // ===== Show =====
    public void Show()
    {
		CameraManager.Instance.activateCutScene("MenuSledges");
        update_items = 0;

        for (int a = 0; a < equip_items.Length; a++)
        {
            equip_items[a].UpdateItem(a);
            
        }
        IconInfo.Instance.UpdateDetails();

        ResetEquipSelection();
        UpdateEquippedItems();

        window.Play("show", -1, 0f);
        UIManager.ShowUI(UIManager.id.menuPlayerDetails);
        MenuHelp.ShowDetHelp();
    }

    // ===== Hide =====
    public void Hide()
    {
        window.Play("hide", -1, 0f);
        UIManager.HideUI(UIManager.id.menuPlayerDetails);
        MenuHelp.Hide();
    }

    // ===== Reset Equip Total Selection =====
    public void ResetEquipSelection()
    {
        if (equipItem_selected < equip_items.Length)
        {
            equip_items[equipItem_selected].UnselectItem();
            UnselectEquippedItem();
            but_improve.interactable = false;
            anim_butImprove.SetTrigger("Disabled");
            anim_equipInfo.Play("stay", -1, 0f);

            equipItem_selected = 10;
            equipItem_temp = 10;
            equippedItem_selected = 10;
        }

    }
    // ===== Select EQUIP Item =====
    public void SelectEquipItem(int equipID)
    {

        if (equipItem_selected != equipID || equippedItem_selected < but_equipped.Length)
        {
			CameraManager.Instance.activateCutTrigger("equip" + equipID.ToString());

            //Unselect UserEquipped index if active
            UnselectEquippedItem();

            // Unselect EquipItem Index if used
            UnselectEquipItem();

            //Click sound
            AudioManager.Instance.PlayUI(AudioManager.UI.Button);

            //Update Selection int and sprite border
            equipItem_selected = equipID;
            Saving.setData("equip", equipID.ToString());
            equip_items[equipID].SelectItem();

            // ===== Check is previously selected from button list
            if (equipItem_temp == equipItem_selected)
            {
                return;
            }
            equipItem_temp = 10;

            UpdateEquipInfo();
            UpdateEquipImproveButton();
        }
        else
        {
            //Equip item in a free spot
            EquipItem(equipID);
        }
    }

    // ===== Unselect choosen item =====
    private void UnselectEquipItem()
    {
        if (equipItem_selected < equip_items.Length)
        {
            equip_items[equipItem_selected].UnselectItem();
        }
    }

    // ===== Update item Info
    private void UpdateEquipInfo()
    {
        anim_equipInfo.Play("show", -1, 0f);
        //Update Name and Description
        texts_equipInfo[0].text = Localization.GetString("equipItemName" + equipItem_selected.ToString());
        texts_equipInfo[1].text = Localization.GetString("equipItemDesc" + equipItem_selected.ToString());

        //Update Specification based on abilities or else stats
        if (equipItem_selected < 5)
        {
            texts_equipInfo[1].text += Localization.GetString("abilityWarning");
            texts_equipInfo[2].text = Localization.GetString("equipItemSpec" + equipItem_selected.ToString());
            texts_equipInfo[2].text += " " + equip_items[equipItem_selected].equipVal1cur;
            texts_equipInfo[2].text += "     ";
            if (equipItem_selected == 1)
            {
                texts_equipInfo[2].text += Localization.GetString("regeneration");
            }
            else
            {
                texts_equipInfo[2].text += Localization.GetString("reload");
            }
            texts_equipInfo[2].text += " " + equip_items[equipItem_selected].equipVal2cur;
        }
        else
        {
            texts_equipInfo[2].text = Localization.GetString("equipItemSpec" + equipItem_selected.ToString());
            texts_equipInfo[2].text += " " + equip_items[equipItem_selected].equipVal1cur;
        }
    }

    // ===== Update item Improve Button Text and Price
    private void UpdateEquipImproveButton()
    {
        equip_items[equipItem_selected].PrepareLvl();

        if (equip_items[equipItem_selected].details >= equip_items[equipItem_selected].newlvl && equip_items[equipItem_selected].lvl < intParse.ParseFast(Saving.getData(Saving.Static.staticValues, "upgLvlMax")))
        {
            but_improve.interactable = true;
            anim_butImprove.SetTrigger("Normal");
            price_improve.UpdatePrice(equip_items[equipItem_selected].price);

        }
        else
        {
            but_improve.interactable = false;
        }
    }

    // ===== Equip Item =====
    private void EquipItem(int equipID)
    {
        equippedInfo = Saving.getData(Saving.Player.player, "itemID");
        if (equipID < 5)
        {
            //Ability specifics
            //If ability slot is free
            if (equippedInfo.Substring(0, 1) == "n")
            {

                AudioManager.Instance.PlayBuySound(1);
                equipButtonID = 0;
                Saving.setData(Saving.Player.player, "itemID", equippedInfo.Remove(0, 1).Insert(0, equipID.ToString()));
                EquippedButtonUpdate();
                if (MenuHelp.HelpID == 3)
                {
                    MenuHelp.HelpID = 4;
                    MenuPlayer.Instance.EnableStartButton();
                    MenuPlayer.Instance.EnableSkinButton();
                }
            }
            else
            {
                AudioManager.Instance.PlayBuySound(2);
                anim_butEquipped[0].SetTrigger("highlight");
            }
        }
        else
        {
            //Specifics
            if (equippedInfo.Substring(1, 3).Contains("n"))
            {
                //Check if the element is already equipped
                if (equippedInfo.Contains(equipID.ToString()))
                {
                    AudioManager.Instance.PlayBuySound(2);
                    equipButtonID = equippedInfo.IndexOf(equipID.ToString(), 0, System.StringComparison.OrdinalIgnoreCase);
                    anim_butEquipped[equipButtonID].SetTrigger("highlight");
                }
                else
                {
                    AudioManager.Instance.PlayBuySound(1);
                    equipButtonID = equippedInfo.IndexOf("n", 1, System.StringComparison.OrdinalIgnoreCase);
                    Saving.setData(Saving.Player.player, "itemID", equippedInfo.Remove(equipButtonID, 1).Insert(equipButtonID, equipID.ToString()));
                    EquippedButtonUpdate();
                }
            }
            else
            {
                AudioManager.Instance.PlayBuySound(2);
                anim_butEquipped[1].SetTrigger("highlight");
                anim_butEquipped[2].SetTrigger("highlight");
                anim_butEquipped[3].SetTrigger("highlight");
            }

        }

        equip_items[equipItem_selected].SelectItem();
        if (AchieveManager.AchieveData[(int)achv.fullEquip] == '0')
        {
            if (equippedInfo.Contains("n") == false && equippedInfo.Contains("l") == false)
            {
                Saving.setData(Saving.Player.playerStat, "fullEqp", "1");
                //Achievement Update
                AchieveManager.Instance.UpdateAchievement((int)achv.fullEquip);
            }
        }
    }

    // ===== Check if the slot is free and element not equipped =====
    public bool isAvailableToEquip()
    {
        equippedInfo = Saving.getData(Saving.Player.player, "itemID");
        if (equipItem_selected < 5)
        {
            if (equippedInfo.Substring(0, 1) == "n")
            {
                return true;
            }
        }
        else
        {
            if (equippedInfo.Substring(1, 3).Contains("n"))
            {
                if (equippedInfo.Contains(equipItem_selected.ToString()) == false)
                {
                    return true;
                }
            }
        }
        return false;
    }

    public void RefreshEquippedButton()
    {
        equippedInfo = Saving.getData(Saving.Player.player, "itemID");
        if (equippedInfo.Contains(equipItem_selected.ToString()))
        {
            equipButtonID = equippedInfo.IndexOf(equipItem_selected.ToString(), System.StringComparison.OrdinalIgnoreCase);
            EquippedButtonUpdate();
        }
    }

    // ==== Update specific button =====
    private void EquippedButtonUpdate()
    {
        but_equipped[equipButtonID].interactable = true;
        anim_butEquipped[equipButtonID].SetTrigger("Normal");
        anim_butEquipped[equipButtonID].SetBool("active", false);
        img_butEquip[equipButtonID].sprite = equip_items[equipItem_selected].sprite;
        PlayerSkinUpdate.Instance.EquipItem(equipItem_selected);

        // ====== New update
        details = intParse.ParseFast(Saving.getData(Saving.Player.equipDetails, "eq" + equipItem_selected.ToString()));
        lvl = intParse.ParseFast(Saving.getData(Saving.Player.equipLvls, "eq" + equipItem_selected.ToString()));
        if (lvl < intParse.ParseFast(Saving.getData(Saving.Static.staticValues, "upgLvlMax")))
        {
            text_equippedData.butID[equipButtonID].text[0].text = Localization.GetString("Level") + " " + lvl.ToString();
            if (lvl == 0)
            {
                newlvl = intParse.ParseFast(Saving.getData(Saving.Static.itemsCost, "equipStart"));
            }
            else
            {
                newlvl = intParse.ParseFast(Saving.getData(Saving.Static.itemsCost, "equipPlus")) * lvl + lvl;
            }
            text_equippedData.butID[equipButtonID].text[1].text = details.ToString() + " / " + newlvl.ToString();

            if (details >= newlvl)
            {
                anim_butEquipped[equipButtonID].Play("Update", 1, 0f);
            }
            else
            {
                anim_butEquipped[equipButtonID].Play("NoUpdate", 1, 0f);
            }
        }
        else
        {
            text_equippedData.butID[equipButtonID].text[1].text = Localization.GetString("max");
            anim_butEquipped[equipButtonID].Play("Max", 1, 0f);
        }
    }

    // ===== Select EQUIPPED Element =====
    public void SelectEquippedItem(int selectID)
    {
        if (equippedItem_selected != selectID)
        {
            AudioManager.Instance.PlayUI(AudioManager.UI.Button);
            // ===== Reset selection =====
            UnselectEquippedItem();
            UnselectEquipItem();


            // ===== Selection and animator =====
            equippedItem_selected = selectID;
            anim_butEquipped[equippedItem_selected].SetTrigger("Normal");
            anim_butEquipped[equippedItem_selected].SetBool("active", true);

            //EquipItem that took the slot
            equipItem_temp = intParse.ParseFast(Saving.getData(Saving.Player.player, "itemID").Substring(selectID, 1));
            //To know if the element is already used and selected from list
            if (equipItem_selected != equipItem_temp)
            {
                //Update Info about equipped item
                equipItem_selected = equipItem_temp;

                Saving.setData("equip", equipItem_selected.ToString());
                CameraManager.Instance.activateCutTrigger("equip" + equipItem_selected.ToString());

                UpdateEquipInfo();
                UpdateEquipImproveButton();
            }

        }
        else
        {
            // ===== Remmove Equipped Item =====
            AudioManager.Instance.PlayBuySound(8);
            img_butEquip[selectID].sprite = spr_equippedEmpty;
            but_equipped[selectID].interactable = false;
            Saving.setData(Saving.Player.player, "itemID", Saving.getData(Saving.Player.player, "itemID").Remove(selectID, 1).Insert(selectID, "n"));
            anim_butEquipped[equippedItem_selected].Play("HideUpdate", 1, 0f);

            PlayerSkinUpdate.Instance.UnequipItem(equipItem_selected);
            ResetEquipSelection();
        }
    }
    // ===== Unselect equippedItem index =====
    private void UnselectEquippedItem()
    {
        if (equippedItem_selected < but_equipped.Length)
        {
            anim_butEquipped[equippedItem_selected].SetTrigger("Normal");
            anim_butEquipped[equippedItem_selected].SetBool("active", false);
            equippedItem_selected = but_equipped.Length;
        }
    }

    // ===== Update Equipped Items User - Stars =====
    private void UpdateEquippedItems()
    {
        equippedInfo = Saving.getData(Saving.Player.player, "itemID");
        CoinsManager.updateStars();
        for (int a = 0; a < but_equipped.Length; a++)
        {
            if (equippedInfo.Substring(a, 1) == "n" || equippedInfo.Substring(a, 1) == "l")
            {
                but_equipped[a].interactable = false;
                if (CoinsManager.stars >= intParse.ParseFast(Saving.getData(Saving.Static.equippedUnlock, a.ToString())))
                {
                    anim_butEquipped[a].SetBool("locked", false);
                    if (equippedInfo.Substring(a, 1) == "l")
                    {
                        equippedInfo = equippedInfo.Remove(a, 1).Insert(a, "n");
                        Saving.setData(Saving.Player.player, "itemID", equippedInfo);

                    }
                }
                else
                {
                    anim_butEquipped[a].SetBool("locked", true);
                }
                anim_butEquipped[a].SetTrigger("Disabled");

            }
            else
            {
                equipButtonID = a;
                equipItem_selected = intParse.ParseFast(equippedInfo.Substring(a, 1));
                EquippedButtonUpdate();
            }
        }
        equipItem_selected = 10;
        equipButtonID = 10;
    }

    // ===== Functions =====
    public void ImproveItem()
    {
        AudioManager.Instance.PlayUI(AudioManager.UI.Button);
        MenuPlayerUpdate.Instance.Show(0);
    }

    //
    // ===== Struct Arrays for Multiple text element reference =====
    //

    [System.Serializable]
    public struct textEquipData
    {
        public TextMeshProUGUI[] text;
    }
    [System.Serializable]
    public struct textEquippedID
    {
        public textEquipData[] butID;
    }

}
