/*
 * One equipment slot in the upgrade menu. Most properties read the selected slot from the session
 * "equip" value and load its saved level through PrepareLvl. From Saving data they build the
 * current stat values, the gain of the next upgrade, the price and the details required. Stat
 * strings hold two comma-separated values for slots 0–4 and one value for slots 5 and up.
 * UpdateItem sets the button, texts and Animator for a given slot. The properties share scratch
 * fields, so reading one overwrites what another left there.
 */
using System.Globalization;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class EquipItem : MonoBehaviour
{
    /// <summary>
    /// Used by index: 0 shows progress or "max", 1 a "new" or "equip" label, 2 the level.
    /// </summary>
    TextMeshProUGUI[] texts;
    Animator anim_item;
    Button but_item;
    EquipSprite equipSprite;

    /// <summary>
    /// lvl and newlvl are refreshed by PrepareLvl and PrepareNewLvl before use; details is set only
    /// by UpdateItem.
    /// </summary>
    [HideInInspector] public int lvl;
    [HideInInspector] public int details;
    [HideInInspector] public int newlvl;

    private int equipSelection;
    private int improve_price;
    private int tempPrice;
    private float tempAddval;
    private float equipMul;
    private float finalAddval;
    private float tempFloat;
    private string equipVal1;
    private string equipVal2;
    private string tempString;

    private void Awake()
    {
        anim_item = GetComponent<Animator>();
        but_item = GetComponent<Button>();
        texts = GetComponentsInChildren<TextMeshProUGUI>();
        equipSprite = GetComponentInChildren<EquipSprite>();
    }

    public string equipVal1cur
    {
        get
        {
            equipSelection = intParse.ParseFast(Saving.getData("equip"));
            // Slots below 5 store "first,second", and the first value is the text before the
            // comma; "3,10" yields "3".
            if (equipSelection < 5)
            {
                tempString = Saving.getData(Saving.Player.equipValues, "eq" + equipSelection);
                return tempString.Substring(0, tempString.IndexOf(",", System.StringComparison.Ordinal));
            }
            else
            {
                return Saving.getData(Saving.Player.equipValues, "eq" + equipSelection);
            }
        }
    }


    public string equipVal1add
    {
        get
        {
            equipSelection = intParse.ParseFast(Saving.getData("equip"));
            PrepareLvl();

            // At level 19 the gain is what remains: the final first value minus the current one,
            // so a final 6 and a current 5.2 give 0.8.
            if (lvl == 19)
            {
                tempString = Saving.getData(Saving.Static.equipFinalVal, "eq" + equipSelection);
                equipMul = float.Parse(equipSelection < 5 ? tempString.Substring(0, tempString.IndexOf(",", System.StringComparison.Ordinal)) : tempString, CultureInfo.InvariantCulture);
                tempString = Saving.getData(Saving.Player.equipValues, "eq" + equipSelection);
                if (equipSelection < 5)
                {
                    tempAddval = float.Parse(tempString.Substring(0, tempString.IndexOf(",", System.StringComparison.Ordinal)), CultureInfo.InvariantCulture);
                }
                else
                {
                    tempAddval = float.Parse(tempString, CultureInfo.InvariantCulture);
                }
                finalAddval = equipMul - tempAddval;
            }
            else
            {
                tempString = Saving.getData(Saving.Static.equipNewVal, "eq" + equipSelection); 
                equipMul = float.Parse(Saving.getData(Saving.Static.staticValues, "equipMul"), CultureInfo.InvariantCulture);
                if (equipSelection < 5)
                {
                    tempAddval = float.Parse(tempString.Substring(0, tempString.IndexOf(",", System.StringComparison.Ordinal)), CultureInfo.InvariantCulture);
                }
                else
                {
                    tempAddval = float.Parse(tempString, CultureInfo.InvariantCulture);
                }

                // Below 19, each pass takes tempAddval/(equipMul*tempFloat) from the remaining
                // pool, tempFloat drops by 0.045, and the last share is the gain. With start 3 and
                // equipMul 12: level 0 gives 3/12 = 0.25, and level 1 then gives 2.75/(12*0.955) ≈
                // 0.24.
                tempFloat = 1;
                for (int i = 0; i <= lvl; i++)
                {
                    finalAddval = tempAddval / (equipMul * tempFloat);
                    tempAddval -= finalAddval;
                    tempFloat -= 0.045f;
                }
            }
            return NumberFormat.GetUpgradeValue(finalAddval);
        }
    }

    public string equipVal2cur
    {
        get
        {
            // The text after the comma. For slots 5 and up there is no comma, IndexOf returns -1,
            // and the whole string comes back.
            tempString = Saving.getData(Saving.Player.equipValues, "eq" + Saving.getData("equip"));
            return tempString.Substring(tempString.IndexOf(",", System.StringComparison.Ordinal) + 1);
        }
    }
    public string equipVal2add
    {
        get
        {
            equipSelection = intParse.ParseFast(Saving.getData("equip"));
            PrepareLvl();
            // At level 19 the subtraction runs current minus final, the reverse of equipVal1add; a
            // current 2.4 and a final 2 give 0.4.
            if (lvl == 19)
            {
                tempString = Saving.getData(Saving.Player.equipValues, "eq" + equipSelection);
                tempAddval = float.Parse(tempString.Substring(tempString.IndexOf(",", System.StringComparison.Ordinal) + 1), CultureInfo.InvariantCulture);
                tempString = Saving.getData(Saving.Static.equipFinalVal, "eq" + equipSelection);
                equipMul = float.Parse(tempString.Substring(tempString.IndexOf(",", System.StringComparison.Ordinal) + 1), CultureInfo.InvariantCulture);                
                finalAddval = tempAddval - equipMul;
            }
            else
            {
                tempString = Saving.getData(Saving.Static.equipNewVal, "eq" + equipSelection);
                equipMul = float.Parse(Saving.getData(Saving.Static.staticValues, "equipMul"), CultureInfo.InvariantCulture);
                tempAddval = float.Parse(tempString.Substring(tempString.IndexOf(",", System.StringComparison.Ordinal) + 1), CultureInfo.InvariantCulture);

                tempFloat = 1;
                for (int i = 0; i <= lvl; i++)
                {
                    finalAddval = tempAddval / (equipMul * tempFloat);
                    tempAddval -= finalAddval;
                    tempFloat -= 0.045f;
                }
            }
            return NumberFormat.GetUpgradeValue(finalAddval);
        }
    }

    public Sprite sprite
    {
        get
        {
            return equipSprite.sprite;
        }
    }

    public int price
    {
        get
        {
            // Starts at the base equipImp cost and adds base + lvl² once for each of lvl+1 passes.
            // With base 14 and lvl 2 that is 14 + 3*(14+4) = 68.
            tempPrice = intParse.ParseFast(Saving.getData(Saving.Static.itemsCost, "equipImp"));
            PrepareLvl();
            improve_price = tempPrice;
            for (int i = 0; i <= lvl; i++)
            {
                improve_price += tempPrice + (lvl * lvl);
            }
            return improve_price;
        }
    }

    public int Details
    {
        get
        {
            return intParse.ParseFast(Saving.getData(Saving.Player.equipDetails, "eq" + Saving.getData("equip")));
        }
    }
    /// <summary>
    /// equipSelection is set first because PrepareLvl reads it.
    /// </summary>
    public int DetailsNewLvl
    {
        get
        {
            equipSelection = intParse.ParseFast(Saving.getData("equip"));
            PrepareLvl();
            PrepareNewLvl();
            return newlvl;
        }
    }    

    /// <summary>
    /// Loads the level of whatever slot equipSelection holds, so equipSelection must be set
    /// beforehand.
    /// </summary>
    public void PrepareLvl()
    {
        lvl = intParse.ParseFast(Saving.getData(Saving.Player.equipLvls, "eq" + equipSelection));
    }

    private void PrepareNewLvl()
    {
        // Details needed for the next level: equipStart at level 0, otherwise equipPlus*lvl + lvl;
        // with equipPlus 7 and lvl 3 that is 24.
        if (lvl == 0)
        {
            newlvl = intParse.ParseFast(Saving.getData(Saving.Static.itemsCost, "equipStart"));
        }
        else
        {
            newlvl = (intParse.ParseFast(Saving.getData(Saving.Static.itemsCost, "equipPlus")) * lvl) + lvl;
        }
    }

    /// <summary>
    /// Works on the given equipID rather than the selected slot, and stores details and lvl for
    /// that slot.
    /// </summary>
    public void UpdateItem(int equipID)
    {
        details = intParse.ParseFast(Saving.getData(Saving.Player.equipDetails, "eq" + equipID));
        lvl = intParse.ParseFast(Saving.getData(Saving.Player.equipLvls, "eq" + equipID));

        // With nothing collected and no upgrade yet, the button is locked and the Animator goes to
        // Disabled.
        if (details == 0 && lvl == 0)
        {
            but_item.interactable = false;
            anim_item.SetTrigger("Disabled");
        }
        else
        {
            // Below the upgLvlMax cap the slot shows its level, "details / needed" progress and
            // whether it can upgrade; at the cap it shows "max".
            if (lvl < intParse.ParseFast(Saving.getData(Saving.Static.staticValues, "upgLvlMax")))
            {
                but_item.interactable = true;
                texts[2].text = Localization.GetString("Level") + " " + lvl.ToString();
                PrepareNewLvl();

                if (lvl == 0)
                {
                    texts[1].text = Localization.GetString("new");
                    texts[0].text = details.ToString() + " / " + newlvl.ToString();
                }
                else
                {
                    texts[1].text = string.Empty;
                    texts[0].text = details.ToString() + " / " + newlvl.ToString();
                }

                // Enough details plays Update on layer 1 and counts the slot in
                // MenuPlayerEquip.Update_Items.
                if (details >= newlvl)
                {
                    anim_item.SetTrigger("Normal");
                    anim_item.Play("Update", 1, 0f);
                    MenuPlayerEquip.Update_Items++;
                }
                else
                {
                    anim_item.SetTrigger("Normal");
                    anim_item.Play("NoUpdate", 1, 0f);
                }
            }
            else
            {
                texts[0].text = Localization.GetString("max");
                anim_item.Play("Max", 1, 0f);
            }
        }
    }

    public void SelectItem()
    {
        anim_item.SetTrigger("Normal");
        anim_item.SetBool("active", true);

        // The "equip" label appears only when MenuPlayerEquip allows equipping.
        if (MenuPlayerEquip.Instance.isAvailableToEquip())
        {
            texts[1].text = Localization.GetString("equip");
        }
        else
        {
            texts[1].text = string.Empty;
        }
    }

    public void UnselectItem()
    {
        anim_item.SetTrigger("Normal");
        anim_item.SetBool("active", false);
        texts[1].text = string.Empty;
    }
}
