/*
 * Checks the rules that keep chests, gems, checkpoints and lives within bounds, mostly by writing
 * saved values directly and reading them back. Chest slots use keys from NumberFormat.GetDouble,
 * and "n" marks an empty slot. Unlock times use the same Unix-second arithmetic as the chest
 * tests: a common chest takes 10800 s, and each started 900 s of waiting costs one gem.
 */
using System;
using Services;
using Stubs;
using TMPro;
using UnityEngine;
using Xunit;

public class EconomyTests
{
    private static ulong Now
    {
        get { return (ulong)DateTimeOffset.UtcNow.ToUnixTimeSeconds(); }
    }

    private static string Slot(int id)
    {
        return Saving.getData(Saving.Player.chests, NumberFormat.GetDouble(id));
    }

    private static void Slot(int id, string chest)
    {
        Saving.setData(Saving.Player.chests, NumberFormat.GetDouble(id), chest);
    }

    /// <summary>
    /// The saved balance is reloaded into CoinsManager at once, so price checks and the save agree.
    /// </summary>
    private static void Gems(int gems)
    {
        Saving.setData(Saving.Player.player, "gems", gems.ToString());
        CoinsManager.updateGems();
    }

    /// <summary>
    /// Opens the pause screen, asks to restart and picks the given option, such as RestartPoint.
    /// </summary>
    private static void Restart(string choice)
    {
        Host.Click(GamePause.Instance, "Show");
        Host.Click(GamePause.Instance, "Restart");
        Host.Click(GameRestart.Instance, choice);
    }

    [Fact]
    public void AnEarnedChestTakesTheFirstEmptySlotAndIsDroppedWhenAllAreFull()
    {
        Launch.Menu();
        // Slot 0 is taken, so the first new chest must go to slot 1 and leave slot 2 empty.
        Slot(0, "epic,0,1,5");
        MenuTravelChests.Instance.AddNewChest();
        Assert.NotEqual("n", Slot(1));
        Assert.Equal("n", Slot(2));
        MenuTravelChests.Instance.AddNewChest();
        // With all three slots filled, AvailableChestID returns 9, the value that here means no
        // free slot.
        Assert.Equal(9, ChestsManager.AvailableChestID());
        MenuTravelChests.Instance.AddNewChest();
        // The third chest has nowhere to go and must not overwrite slot 0.
        Assert.Equal("epic,0,1,5", Slot(0));
    }

    [Fact]
    public void AChestWhoseTimeIsOverNoLongerBlocksTheNextUnlock()
    {
        Launch.Menu();
        // This common chest ended 60 s ago, though no frames have run to mark it finished; the
        // rare chest in slot 1 must still start.
        Slot(0, "common,0,0," + (Now - 10800 - 60));
        Slot(1, "rare,0,0,0");
        Host.Click(MenuTravelChests.Instance, "SelectChest", 1);
        Assert.NotEqual(0UL, ChestsManager.GetChest(1).startTime);
    }

    [Fact]
    public void SkippingAWaitCostsOneGemPerStartedGemTimeAndAShortBalanceShowsTheShortfall()
    {
        Launch.Menu();
        Gems(10);
        Slot(0, "common,0,0,0");
        // Slot 1 is unlocking, so slot 0 cannot start, and skipping its wait costs the full 10800
        // s. At 900 s a gem that is 12 gems, 2 more than the 10 held.
        Slot(1, "rare,0,0," + (Now - 100));
        Host.Click(MenuTravelChests.Instance, "SelectChest", 0);
        Host.Click(MenuChest.Instance, "OpemChestGems");
        Assert.True(Launch.Shown(UIManager.id.menuShopNoGems));
        Assert.Contains(" 2 ", Host.Get<TextMeshProUGUI>(MenuShopNoGems.Instance, "text_missing").text);
        // The failed purchase leaves the slot untouched.
        Assert.Equal("common,0,0,0", Slot(0));
        Gems(12);
        Host.Click(MenuChest.Instance, "OpemChestGems");
        // With exactly 12 gems the purchase goes through, empties the balance and frees the slot.
        Assert.Equal("0", Saving.getData(Saving.Player.player, "gems"));
        Assert.Equal("n", Slot(0));
        // No time left, or a negative time, costs nothing.
        Assert.Equal(0, GemsTime.GetGemsPrice(0));
        Assert.Equal(0, GemsTime.GetGemsPrice(-30));
    }

    [Fact]
    public void OfflineNoChestTimerStartsNoWaitIsSoldAndNoDayIsCounted()
    {
        Launch.Menu();
        Slot(0, "common,0,0,0");
        // dayLast is set to 0 so that any counting of a new day would overwrite it, which the last
        // assertion rules out.
        Saving.setData(Saving.Player.dayReward, "dayLast", "0");
        NetworkTime.Offline = true;
        Host.Click(MenuTravelChests.Instance, "SelectChest", 0);
        Assert.Equal("common,0,0,0", Slot(0));
        // With no network time the chest is not started, and its slot timer shows offline.
        Assert.True(Host.Get<Timer[]>(MenuTravelChests.Instance, "timers")[0].IsTimerOffline);
        Slot(1, "rare,0,0," + (Now - 100));
        Host.Click(MenuTravelChests.Instance, "SelectChest", 1);
        Host.Click(MenuChest.Instance, "OpemChestGems");
        // The unlocking rare chest cannot be bought early while offline: gems stay at 30 and the
        // slot is kept.
        Assert.Equal("30", Saving.getData(Saving.Player.player, "gems"));
        Assert.NotEqual("n", Slot(1));
        MenuDayReward.Instance.Show();
        Assert.Equal("0", Saving.getData(Saving.Player.dayReward, "dayLast"));
    }

    [Fact]
    public void TappingAnEmptyChestSlotOnlyExplainsHowToWinOne()
    {
        Launch.Menu();
        Host.Click(MenuTravelChests.Instance, "SelectChest", 2);
        Assert.Equal("show", Host.Get<Animator>(MenuTravelChests.Instance, "anim_winDesc").playedState);
        Assert.False(Launch.Shown(UIManager.id.menuChest));
        Assert.Equal("n", Slot(2));
    }

    [Fact]
    public void EveryCheckpointKeepsWhatWasTakenBeforeIt()
    {
        Launch.Level();
        Host.Run(6);
        // The touches go in order: coin, checkpoint 1, energy, checkpoint 2. Restarting from the
        // last checkpoint must keep both pickups taken, so their colliders stay off.
        Scenes.Touch(Scenes.Coin, Scenes.Checkpoints[1], Scenes.Energy, Scenes.Checkpoints[2]);
        Restart("RestartPoint");
        Assert.False(Scenes.Coin.GetComponent<Collider>().enabled);
        Assert.False(Scenes.Energy.GetComponent<Collider>().enabled);
    }

    [Fact]
    public void LivesStayBetweenZeroAndTheBoughtCap()
    {
        Launch.Start();
        for (int i = 0; i < 4; i++)
        {
            // Four deductions stop at 0 instead of going negative.
            LivesManager.DeductLive();
        }
        Assert.Equal("0", Saving.getData(Saving.Player.player, "lives"));
        for (int i = 0; i < 4; i++)
        {
            LivesManager.IncreaseLive();
        }
        // Four increases stop at 3, the cap while no extra lives are bought.
        Assert.Equal(3, LivesManager.lives);
        Saving.setData(Saving.Player.player, "livesBUY", "8");
        LivesManager.UpdateLivesBUY();
        // With livesBUY at 8, restoring fills up to the bought cap of 8, and BreakLive drops the
        // count straight to 0.
        LivesManager.RestoreLives();
        Assert.Equal("8", Saving.getData(Saving.Player.player, "lives"));
        LivesManager.BreakLive();
        Assert.Equal("0", Saving.getData(Saving.Player.player, "lives"));
    }
}
