/*
 * Tests the shop's purchase paths. Store products go through IAPManager.BuyProductID and change
 * data only when Store.PayNext has queued a payment for them, while gift packs, item upgrades and
 * chests spend the gems and gifts held in CoinsManager. Most tests restart with
 * Launch.Start(Host.DataFolder) before they check, so each result has to be saved. The menu starts
 * with 30 gems, which the worked prices below use.
 */
using System;
using Services;
using Stubs;
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class ShopTests
{
    /// <summary>
    /// Short form of Saving.getData for a given section and key; values come back as strings.
    /// </summary>
    private static string Get(Saving.Player section, string key)
    {
        return Saving.getData(section, key);
    }

    [Fact]
    public void BoughtDoubleGiftsIsSavedGreyedOutAndRestoredOnANewSave()
    {
        Launch.Menu();
        // Queues a payment for "2x", so the click below succeeds instead of being refused as
        // unpaid.
        Store.PayNext("2x");
        Host.Click(IAPManager.Instance, "BuyProductID", "2x");
        Launch.Start(Host.DataFolder);
        // Three frames let the restart finish applying the purchase before it is checked.
        Host.Frames(3);
        Assert.Equal("1", Get(Saving.Player.info, "2x"));
        MenuShop.Instance.Show();
        Assert.False(Host.Get<Button>(MenuShop.Instance, "but_2x").interactable);
        // The save is deleted and the "restore" flag is set, which stands for a new save on the
        // same device; Save writes the prefs before the next start reads them.
        PlayerPrefs.DeleteKey("playerData");
        PlayerPrefs.SetInt("restore", 1);
        PlayerPrefs.Save();
        Launch.Start(Host.DataFolder);
        Assert.Equal("1", Get(Saving.Player.info, "2x"));
        // The restore also gives back "ads" at "1" together with "2x".
        Assert.Equal("1", Get(Saving.Player.info, "ads"));
    }

    [Fact]
    public void UnpaidPurchasesChangeNothingAndAPaidMaxGemsPackIsSaved()
    {
        Launch.Menu();
        Saving.saveData();
        // A snapshot of the save before any unpaid purchase, to compare against afterwards.
        string before = PlayerPrefs.GetString("playerData");
        Host.Click(MenuShop.Instance, "BuyGemsMax");
        // The largest gem pack asks for confirmation first, and the purchase happens only after
        // "BuyGemsMaxConfirm".
        Assert.True(Launch.Shown(UIManager.id.menuShopExpensive));
        Host.Click(MenuShop.Instance, "BuyGemsMaxConfirm");
        // None of these products has a queued payment, so every purchase is refused.
        foreach (string product in new[] { "lives3", "2x", "vip1", "gems1" })
        {
            Host.Click(IAPManager.Instance, "BuyProductID", product);
        }
        Saving.saveData();
        Assert.Equal(before, PlayerPrefs.GetString("playerData"));
        // Refused purchases leave the save unchanged and add nothing to the restore list.
        Assert.Equal("", PlayerPrefs.GetString("restoreList"));
        Store.PayNext("gems6");
        Host.Click(MenuShop.Instance, "BuyGemsMaxConfirm");
        Assert.False(Launch.Shown(UIManager.id.menuShopExpensive));
        Launch.Start(Host.DataFolder);
        // 15030 is the 30 starting gems plus the paid pack, read after a restart.
        Assert.Equal("15030", Get(Saving.Player.player, "gems"));
    }

    [Fact]
    public void GiftsBoughtWithGemsAreSaved()
    {
        Launch.Menu();
        // 30 + 70 gives 100 gems, exactly what gift pack 0 costs here, since the balance ends at
        // "0".
        CoinsManager.AddGems(70);
        Host.Click(MenuShopGifts.Instance, "Show", 0);
        Host.Click(MenuShopGifts.Instance, "Buy");
        Assert.False(Launch.Shown(UIManager.id.menuShopGifts));
        Launch.Start(Host.DataFolder);
        Assert.Equal("0", Get(Saving.Player.player, "gems"));
        Assert.Equal("1000", Get(Saving.Player.player, "gifts"));
    }

    [Fact]
    public void NotEnoughGemsShowsTheShortfallAndTheSmallestPackThatCoversIt()
    {
        Launch.Menu();
        Host.Click(MenuShopGifts.Instance, "Show", 2);
        Host.Click(MenuShopGifts.Instance, "Buy");
        Assert.True(Launch.Shown(UIManager.id.menuShopNoGems));
        // With 30 gems, a shortfall of 470 is the gap between the pack's price and the gems held.
        Assert.Contains("470", Host.Get<TextMeshProUGUI>(MenuShopNoGems.Instance, "text_missing").text);
        GameObject[] packs = Host.Get<GameObject[]>(MenuShopNoGems.Instance, "gems");
        // Only pack index 1 is active, which is the smallest pack that covers the shortfall.
        Assert.Equal(1, Array.FindIndex(packs, pack => pack.activeSelf));
        Assert.Single(packs, pack => pack.activeSelf);
        // The failed purchase spends nothing and adds no gifts.
        Assert.Equal("30", Get(Saving.Player.player, "gems"));
        Assert.Equal("0", Get(Saving.Player.player, "gifts"));
    }

    [Fact]
    public void NotEnoughGiftsPointsAtAPackAndBuyingItClosesThePopUp()
    {
        Launch.Menu();
        CoinsManager.AddGems(70);
        MenuPlayer.Instance.Show();
        Host.Click(MenuPlayerEquip.Instance, "SelectEquipItem", 0);
        // The upgrade costs gifts the player does not have, so its Buy opens the "not enough
        // gifts" panel rather than raising the level.
        Host.Click(MenuPlayerEquip.Instance, "ImproveItem");
        Host.Click(MenuPlayerUpdate.Instance, "Buy");
        Assert.True(Launch.Shown(UIManager.id.menuShopNoGifts));
        Assert.Contains("28", Host.Get<TextMeshProUGUI>(MenuShopNoGifts.Instance, "text_missing").text);
        Assert.True(Host.Get<GameObject[]>(MenuShopNoGifts.Instance, "gifts")[0].activeSelf);
        Assert.Equal("0", Get(Saving.Player.equipLvls, "eq0"));
        // Buying gift pack 0 with the 100 gems covers the missing 28 gifts and closes the panel.
        Host.Click(MenuShopGifts.Instance, "Show", 0);
        Host.Click(MenuShopGifts.Instance, "Buy");
        Assert.False(Launch.Shown(UIManager.id.menuShopNoGifts));
        // The same Buy is pressed again and now raises eq0 from "0" to "1".
        Host.Click(MenuPlayerUpdate.Instance, "Buy");
        Assert.Equal("1", Get(Saving.Player.equipLvls, "eq0"));
    }

    [Fact]
    public void TheReadyFreeChestOpensAndStartsItsCooldown()
    {
        Launch.Menu();
        // 1.5 s of running makes the free chest ready, and "freeCh" turns "1".
        Host.Run(1.5f);
        Assert.Equal("1", Saving.getData("freeCh"));
        Host.Click(MenuShopChests.Instance, "SelectChest", 0);
        Assert.True(Launch.Shown(UIManager.id.menuChestOpen));
        Assert.InRange(CoinsManager.gifts, 100, 125);
        Assert.Equal("0", Saving.getData("freeCh"));
        // Opening the chest starts a six-hour countdown.
        Assert.Equal("06:00:00", Host.Get<TextMeshProUGUI>(MenuShopChests.Instance, "text_time").text);
    }

    [Fact]
    public void TheFreeChestStaysClosedWhileOffline()
    {
        Launch.Menu();
        Host.Run(1.5f);
        // With no network time, the chest cannot check its countdown and stays closed.
        NetworkTime.Offline = true;
        Host.Click(MenuShopChests.Instance, "SelectChest", 0);
        Assert.False(Launch.Shown(UIManager.id.menuChestOpen));
        Assert.Equal("1", Saving.getData("freeCh"));
        Assert.Equal("--:--:--", Host.Get<TextMeshProUGUI>(MenuShopChests.Instance, "text_time").text);
    }

    [Fact]
    public void ARareShopChestOpensForItsGemPrice()
    {
        Launch.Menu();
        // 30 + 5 gives 35 gems, which the chest spends entirely, leaving 0.
        CoinsManager.AddGems(5);
        Host.Click(MenuShopChests.Instance, "SelectChest", 1);
        Assert.True(Launch.Shown(UIManager.id.menuChest));
        Host.Click(MenuChest.Instance, "OpemChestGems");
        Assert.True(Launch.Shown(UIManager.id.menuChestOpen));
        Assert.Equal(0, CoinsManager.gems);
        Assert.InRange(CoinsManager.gifts, 150, 175);
    }
}
