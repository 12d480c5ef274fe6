/*
 * Shows a confirmation panel for one of three purchases paid in gifts (upgrading the selected
 * equipment item, a new sledge color or a new animal color) and carries the purchase out when
 * confirmed. Show fills the texts, image and price for the chosen type and saves that type under
 * "upd". Buy reads "upd" back, so it acts on whatever Show last prepared. Buy recomputes the price
 * with the same formula Show displayed, then checks and deducts gifts through CoinsManager. It
 * writes the new state through Saving and refreshes the equipment, skin, achievement and info-icon
 * views.
 */
using System.Collections.Generic;
using System.Globalization;
using UnityEngine;
using UnityEngine.UI;
using TMPro;

public class MenuPlayerUpdate : MonoBehaviour {

    /// <summary>
    /// Set in Awake, so the last instance to wake is the one other menus reach.
    /// </summary>
    public static MenuPlayerUpdate Instance { get; private set; }

    [SerializeField] private TextMeshProUGUI text_header, text_desc;
    [SerializeField] private TextMeshProUGUI text_val1, text_val1cur, text_val1add, text_val2, text_val2cur, text_val2add;
    [SerializeField] private Image img_item;
    [SerializeField] private PriceGifts price;

    private int item_id, item_lvl;
    /// <summary>
    /// Scratch values reused inside Show and Buy; they carry nothing from one call to the next.
    /// </summary>
    private int tempInt;
    private float tempFloat;
    private string tempString;

    private void Awake() {
        Instance = this;
    }

    public void Show(int type) {

        // Persisted so Buy knows which branch to run; this saved value is the only link between
        // Show and Buy.
        Saving.setData("upd", type.ToString());

        switch (type) {

            case 0: // equip item

                // The item being upgraded is whichever id is saved under "equip", and that id
                // indexes MenuPlayerEquip.equip_items directly.
                item_id = intParse.ParseFast(Saving.getData("equip"));

                text_header.text = Localization.GetString("improve");
                text_desc.text = Localization.GetString("equipItemName" + item_id.ToString());
                text_val1.text = Localization.GetString("equipItemSpec" + item_id.ToString());
                text_val1cur.text = MenuPlayerEquip.equip_items[item_id].equipVal1cur;
                text_val1add.text = "+" + MenuPlayerEquip.equip_items[item_id].equipVal1add;

                // Items below id 5 have a second stat that goes down with each upgrade ("-" here,
                // subtracted in Buy). Items 5 and up have only the first stat, so the second row
                // is blanked.
                if (item_id < 5) {

                    text_val2cur.text = MenuPlayerEquip.equip_items[item_id].equipVal2cur;
                    text_val2add.text = "-" + MenuPlayerEquip.equip_items[item_id].equipVal2add;

                    if (item_id == 1) { // body
                        text_val2.text = Localization.GetString("regeneration");
                    } else {
                        text_val2.text = Localization.GetString("reload");
                    }

                } else {
                    text_val2.text = string.Empty;
                    text_val2cur.text = string.Empty;
                    text_val2add.text = string.Empty;
                }

                img_item.sprite = MenuPlayerEquip.equip_items[item_id].sprite;
                price.UpdatePrice(MenuPlayerEquip.equip_items[item_id].price);

                break;

            case 1: // new sledge

                text_header.text = Localization.GetString("sledge");
                text_desc.text = Localization.GetString("new_color");

                // Color purchases have no stats, so all six value texts are cleared to avoid
                // leftovers from an earlier equipment view.
                text_val1.text = string.Empty;
                text_val1cur.text = string.Empty;
                text_val1add.text = string.Empty;
                text_val2.text = string.Empty;
                text_val2cur.text = string.Empty;
                text_val2add.text = string.Empty;

                // SkinData[0] picks the sledge and SkinData[1] the color within it; Buy uses the
                // same pair to mark that color as bought.
                img_item.sprite = PlayerSkin.Instance.playerSprite.sledge[MenuPlayerSkin.SkinData[0]].spr[MenuPlayerSkin.SkinData[1]];
                // Price grows with colors already bought: sledCnt 3 and newColor 50 give 150, and
                // after that purchase sledCnt is 4, so the next costs 200.
                price.UpdatePrice(intParse.ParseFast(Saving.getData(Saving.Player.playerStat, "sledCnt")) * intParse.ParseFast(Saving.getData(Saving.Static.itemsCost, "newColor")));

                break;

            case 2: // new animal

                text_header.text = Localization.GetString("animal");
                text_desc.text = Localization.GetString("new_color");

                text_val1.text = string.Empty;
                text_val1cur.text = string.Empty;
                text_val1add.text = string.Empty;
                text_val2.text = string.Empty;
                text_val2cur.text = string.Empty;
                text_val2add.text = string.Empty;

                img_item.sprite = PlayerSkin.Instance.playerSprite.animal[MenuPlayerSkin.SkinData[0]].spr[MenuPlayerSkin.SkinData[1]];
                price.UpdatePrice(intParse.ParseFast(Saving.getData(Saving.Player.playerStat, "animlCnt")) * intParse.ParseFast(Saving.getData(Saving.Static.itemsCost, "newColor")));

                break;
        }

        UIManager.ShowUI(UIManager.id.menuPlayerUpdate);
    }

    public void Hide() {
        UIManager.HideUI(UIManager.id.menuPlayerUpdate);
    }
    
    public void Buy() {

        AudioManager.Instance.PlayUI(2);

        // The branch comes from the type Show saved, not from a parameter.
        switch (intParse.ParseFast(Saving.getData("upd"))) {

            case 0: // equip item

                item_id = intParse.ParseFast(Saving.getData("equip"));

                // Nothing is written or deducted unless VerifyGifts passes for the item price.
                if (CoinsManager.VerifyGifts(MenuPlayerEquip.equip_items[item_id].price)) {

                    // Details left after the upgrade: Details 10 and DetailsNewLvl 4 store 6 under
                    // "eq" plus the id.
                    tempInt = MenuPlayerEquip.equip_items[item_id].Details - MenuPlayerEquip.equip_items[item_id].DetailsNewLvl;
                    Saving.setData(Saving.Player.equipDetails, "eq" + item_id.ToString(), tempInt.ToString());

                    if (item_id < 5) {

                        // Stored values use '.' on every device, so they are read in the
                        // invariant culture.
                        tempFloat = float.Parse(MenuPlayerEquip.equip_items[item_id].equipVal1cur, CultureInfo.InvariantCulture) + float.Parse(MenuPlayerEquip.equip_items[item_id].equipVal1add, CultureInfo.InvariantCulture);
                        // The saved value string is the first stat raised and the second lowered,
                        // joined by a comma. For example, cur1 "1.5" plus add1 "0.5" and cur2 "3"
                        // minus add2 "0.2" give GetUpgradeValue(2.0) + "," + GetUpgradeValue(2.8).
                        // Single-stat items store only the first number.
                        tempString = NumberFormat.GetUpgradeValue(tempFloat) + ",";

                        tempFloat = float.Parse(MenuPlayerEquip.equip_items[item_id].equipVal2cur, CultureInfo.InvariantCulture) - float.Parse(MenuPlayerEquip.equip_items[item_id].equipVal2add, CultureInfo.InvariantCulture);
                        tempString += NumberFormat.GetUpgradeValue(tempFloat);

                        Saving.setData(Saving.Player.equipValues, "eq" + item_id.ToString(), tempString);

                    } else {
                        
                        tempFloat = float.Parse(MenuPlayerEquip.equip_items[item_id].equipVal1cur, CultureInfo.InvariantCulture) + float.Parse(MenuPlayerEquip.equip_items[item_id].equipVal1add, CultureInfo.InvariantCulture);
                        tempString = NumberFormat.GetUpgradeValue(tempFloat);
                        Saving.setData(Saving.Player.equipValues, "eq" + item_id.ToString(), tempString);
                    }

                    // Gifts are deducted only after details and values are written; the saved
                    // level is then read, raised by one and written back.
                    CoinsManager.DeductGifts(MenuPlayerEquip.equip_items[item_id].price);

                    item_lvl = intParse.ParseFast(Saving.getData(Saving.Player.equipLvls, "eq" + item_id.ToString()));
                    item_lvl++;
                    Saving.setData(Saving.Player.equipLvls, "eq" + item_id.ToString(), item_lvl.ToString());

                    // Refresh sequence: the panel closes, the selection is cleared, the item is
                    // rebuilt and reselected, and then the equipped button, chest details and info
                    // icon are updated.
                    Hide();
                    MenuPlayerEquip.Instance.ResetEquipSelection();
                    MenuPlayerEquip.equip_items[item_id].UpdateItem(item_id);
                    MenuPlayerEquip.Instance.SelectEquipItem(item_id);
                    MenuPlayerEquip.Instance.RefreshEquippedButton();
                    ChestReward.UpdateDetailsID(item_id);
                    // The Update_Items counter drops by one for each completed upgrade.
                    MenuPlayerEquip.Update_Items--;

                    IconInfo.Instance.UpdateDetails();
                }

                break;

            case 1: // new sledge

                // Same formula as in Show, recomputed here from the current counters so the amount
                // charged matches what was displayed.
                tempInt = intParse.ParseFast(Saving.getData(Saving.Player.playerStat, "sledCnt")) * intParse.ParseFast(Saving.getData(Saving.Static.itemsCost, "newColor"));

                if (CoinsManager.VerifyGifts(tempInt)) {

                    // The saved status string for the chosen sledge has one character per color
                    // index. The character at SkinData[1] is replaced with "2", so "2100000" with
                    // index 1 becomes "2200000".
                    tempString = Saving.getData(Saving.Player.sledgeStat, NumberFormat.GetDouble(MenuPlayerSkin.SkinData[0]));
                    tempString = tempString.Remove(MenuPlayerSkin.SkinData[1], 1).Insert(MenuPlayerSkin.SkinData[1], "2");

                    Saving.setData(Saving.Player.sledgeStat, NumberFormat.GetDouble(MenuPlayerSkin.SkinData[0]), tempString);
                    MenuPlayerSkin.Instance.BuyColorSuccess();

                    CoinsManager.DeductGifts(tempInt);
                    // The count is raised after the deduction, so this purchase used the old count
                    // and the next color is priced one step higher.
                    Saving.setData(Saving.Player.playerStat, "sledCnt", (intParse.ParseFast(Saving.getData(Saving.Player.playerStat, "sledCnt")) + 1).ToString());

                    // Each achievement is updated only while its character in AchieveData is still
                    // '0'.
                    if (AchieveManager.AchieveData[(int)achv.designer] == '0') {
                        AchieveManager.Instance.UpdateAchievement((int)achv.designer);
                    }

                    // Checks the string just saved, which equals "2222222" only when all seven
                    // color characters of this sledge are "2".
                    if (AchieveManager.AchieveData[(int)achv.photoshop] == '0' && tempString == "2222222") {
                        Saving.setData(Saving.Player.playerStat, "designer", "1");
                        AchieveManager.Instance.UpdateAchievement((int)achv.photoshop);
                    }

                    // The "newSled" counter drops by one per sledge color bought, and the skin
                    // icon is refreshed.
                    Saving.setData(Saving.Player.info, "newSled", (intParse.ParseFast(Saving.getData(Saving.Player.info, "newSled")) - 1).ToString());
                    IconInfo.Instance.UpdateSkins();

                    Hide();
                }

                break;

            case 2: // new animal

                // Mirrors the sledge branch using animlCnt, animStat and "newAnml"; this branch
                // has no all-colors achievement.
                tempInt = intParse.ParseFast(Saving.getData(Saving.Player.playerStat, "animlCnt")) * intParse.ParseFast(Saving.getData(Saving.Static.itemsCost, "newColor"));

                if (CoinsManager.VerifyGifts(tempInt)) {

                    tempString = Saving.getData(Saving.Player.animStat, NumberFormat.GetDouble(MenuPlayerSkin.SkinData[0]));
                    tempString = tempString.Remove(MenuPlayerSkin.SkinData[1], 1).Insert(MenuPlayerSkin.SkinData[1], "2");

                    Saving.setData(Saving.Player.animStat, NumberFormat.GetDouble(MenuPlayerSkin.SkinData[0]), tempString);
                    MenuPlayerSkin.Instance.BuyColorSuccess();

                    CoinsManager.DeductGifts(tempInt);
                    Saving.setData(Saving.Player.playerStat, "animlCnt", (intParse.ParseFast(Saving.getData(Saving.Player.playerStat, "animlCnt")) + 1).ToString());

                    if (AchieveManager.AchieveData[(int)achv.animalist] == '0') {
                        AchieveManager.Instance.UpdateAchievement((int)achv.animalist);
                    }

                    Saving.setData(Saving.Player.info, "newAnml", (intParse.ParseFast(Saving.getData(Saving.Player.info, "newAnml")) - 1).ToString());
                    IconInfo.Instance.UpdateSkins();

                    Hide();
                }

                break;
        }
    }

}
