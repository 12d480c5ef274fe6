/*
 * Walks the player screen's equipment, upgrade and skin flows through the host. It checks the
 * saved itemID, equipment, sledge and skin strings, along with the preview model and the buttons.
 * itemID holds one character per slot: the tests show a part number, n for an empty slot and l for
 * a slot the stars have not unlocked. Upgrades run under a decimal-comma culture, which shows that
 * saved values and labels use a dot whatever the device locale.
 */
using System.Globalization;
using Stubs;
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class EquipTests
{
    private static string Get(Saving.Player section, string key)
    {
        return Saving.getData(section, key);
    }

    /// <summary>
    /// Saves the tab index before Show so the player screen opens on it: 0 for equipment, 1 for
    /// skins.
    /// </summary>
    private static void OpenPlayer(string tab)
    {
        Saving.setData("plMenu", tab);
        MenuPlayer.Instance.Show();
    }

    [Fact]
    public void TappingAPartTwiceEquipsItOnTheModel()
    {
        Launch.Menu();
        OpenPlayer("0");
        Host.Click(MenuPlayerEquip.Instance, "SelectEquipItem", 0);
        Host.Click(MenuPlayerEquip.Instance, "SelectEquipItem", 0);
        // With no stars only the first slot is open, so part 0 fills it and the other three stay
        // l.
        Assert.Equal("0lll", Get(Saving.Player.player, "itemID"));
        Assert.True(Scenes.Preview.equip_objects[0].obj[0].activeSelf);
        Assert.True(Launch.Shown(UIManager.id.menuPlayerDetails));
        Image[] equipped = Host.Get<Image[]>(MenuPlayerEquip.Instance, "img_butEquip");
        // The equipped-slot button must show the very same sprite object as the part's list item.
        Assert.Same(MenuPlayerEquip.equip_items[0].GetComponentInChildren<Image>().sprite, equipped[0].sprite);
    }

    [Fact]
    public void SpecificPartsFillOnlySlotsTheStarsUnlockAndASlotTappedTwiceEmpties()
    {
        Launch.Menu();
        Saving.setData(Saving.Player.player, "stars", "2");
        Saving.setData(Saving.Player.equipDetails, "eq5", "3");
        Saving.setData(Saving.Player.equipDetails, "eq6", "3");
        OpenPlayer("0");
        MenuPlayerEquip equip = MenuPlayerEquip.Instance;
        // Each part is tapped twice to equip it. With two stars, part 5 lands in the second slot
        // while part 6 is not placed, leaving n5ll.
        foreach (int part in new[] { 5, 5, 6, 6 })
        {
            Host.Click(equip, "SelectEquipItem", part);
        }
        Assert.Equal("n5ll", Get(Saving.Player.player, "itemID"));
        // Tapping the filled second slot twice takes part 5 off and hides its preview object.
        Host.Click(equip, "SelectEquippedItem", 1);
        Host.Click(equip, "SelectEquippedItem", 1);
        Assert.Equal("nnll", Get(Saving.Player.player, "itemID"));
        Assert.False(Scenes.Preview.equip_objects[5].obj[0].activeSelf);
    }

    /// <summary>
    /// On a device whose locale writes a decimal comma, as the stored values never do.
    /// </summary>
    [Fact]
    public void ImprovingAPartSpendsPartsAndGiftsAndRaisesItsValues()
    {
        CultureInfo device = CultureInfo.CurrentCulture;
        CultureInfo comma = (CultureInfo)CultureInfo.InvariantCulture.Clone();
        comma.NumberFormat.NumberDecimalSeparator = ",";
        comma.NumberFormat.NumberGroupSeparator = ".";
        // CurrentCulture is set for the running thread only.
        CultureInfo.CurrentCulture = comma;
        try
        {
            Improve();
        }
        finally
        {
            // Restored in finally, so a failing assertion still puts the device culture back for
            // later tests on the thread.
            CultureInfo.CurrentCulture = device;
        }
    }

    private static void Improve()
    {
        Launch.Menu();
        CoinsManager.AddGifts(100);
        OpenPlayer("0");
        Host.Click(MenuPlayerEquip.Instance, "SelectEquipItem", 0);
        Host.Click(MenuPlayerEquip.Instance, "ImproveItem");
        // The gain is written with a dot even though the current culture writes a comma.
        Assert.Equal("+0.25", Host.Get<TextMeshProUGUI>(MenuPlayerUpdate.Instance, "text_val1add").text);
        Host.Click(MenuPlayerUpdate.Instance, "Buy");
        Assert.Equal("1", Get(Saving.Player.equipLvls, "eq0"));
        // The upgrade uses up all of the item's parts, leaving a count of 0.
        Assert.Equal("0", Get(Saving.Player.equipDetails, "eq0"));
        // Both stored values use a dot as the decimal mark and a comma between them; a
        // comma-culture format would make the two values impossible to tell apart.
        Assert.Equal("3.25,9.33", Get(Saving.Player.equipValues, "eq0"));
        Assert.Equal("72", Get(Saving.Player.player, "gifts"));
        Assert.False(Launch.Shown(UIManager.id.menuPlayerUpdate));
    }

    [Fact]
    public void TheLastUpgradeReachesTheFinalValuesAndShowsMax()
    {
        Launch.Menu();
        // Level 19 with 152 parts, together with the 7514 gifts added below, is set up so the
        // twentieth level can be bought with nothing left over.
        Saving.setData(Saving.Player.equipLvls, "eq0", "19");
        Saving.setData(Saving.Player.equipDetails, "eq0", "152");
        Saving.setData(Saving.Player.equipValues, "eq0", "5.9,2.1");
        CoinsManager.AddGifts(7514);
        OpenPlayer("0");
        Host.Click(MenuPlayerEquip.Instance, "SelectEquipItem", 0);
        Host.Click(MenuPlayerEquip.Instance, "ImproveItem");
        Host.Click(MenuPlayerUpdate.Instance, "Buy");
        Assert.Equal("20", Get(Saving.Player.equipLvls, "eq0"));
        // The last level sets the final values 6 and 2 exactly, written without decimals, and the
        // item's label then reads the localized max text.
        Assert.Equal("6,2", Get(Saving.Player.equipValues, "eq0"));
        Assert.Equal("0", Get(Saving.Player.player, "gifts"));
        Assert.Equal(Localization.GetString("max"), MenuPlayerEquip.equip_items[0].GetComponentInChildren<TextMeshProUGUI>().text);
    }

    [Fact]
    public void BuyingAWonColourOwnsAndWearsIt()
    {
        Launch.Menu();
        Saving.setData(Saving.Player.sledgeStat, "00", "2100000");
        Saving.setData(Saving.Player.info, "newSled", "1");
        CoinsManager.AddGifts(100);
        OpenPlayer("1");
        Host.Click(MenuPlayerSkin.Instance, "ChangeColor", 1);
        Host.Click(MenuPlayerSkin.Instance, "BuyColor");
        Host.Click(MenuPlayerUpdate.Instance, "Buy");
        // Buying colour 1 turns the stat 2100000 into 2200000, fills the sledge skins string,
        // raises the sledge count to 2 and clears newSled, spending all 100 gifts.
        Assert.Equal("2200000", Get(Saving.Player.sledgeStat, "00"));
        Assert.Equal("100000000000", Get(Saving.Player.skin, "sledgeSkins"));
        Assert.Equal("2", Get(Saving.Player.playerStat, "sledCnt"));
        Assert.Equal("0", Get(Saving.Player.info, "newSled"));
        Assert.Equal("0", Get(Saving.Player.player, "gifts"));
    }

    [Fact]
    public void ASledgeWithNoOwnedColourIsHiddenAndBlocksStart()
    {
        Launch.Menu();
        OpenPlayer("1");
        Button start = Host.Get<Button>(MenuPlayer.Instance, "but_start");
        // ChangeType true moves to the next sledge, which has no owned colour here. Start is
        // disabled, the lock shows, the preview sledge moves down to y = -15, and sledgeID stays
        // 0.
        Host.Click(MenuPlayerSkin.Instance, "ChangeType", true);
        Assert.False(start.interactable);
        Assert.True(LockSprites.spr[0].enabled);
        Assert.Equal(-15f, Host.Get<Transform>(Scenes.Preview, "sledgeTransform").localPosition.y);
        Assert.Equal("0", Get(Saving.Player.skin, "sledgeID"));
        // Moving back to the owned sledge enables start again and hides the lock.
        Host.Click(MenuPlayerSkin.Instance, "ChangeType", false);
        Assert.True(start.interactable);
        Assert.False(LockSprites.spr[0].enabled);
    }
}
