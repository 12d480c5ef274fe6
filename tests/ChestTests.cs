/*
 * Drives the travel-chest and daily-reward screens through the host and asserts on saved data,
 * timers, animator states and prices. Chest slots are written directly as strings: the type, an ad
 * flag, a third field and a start time in Unix seconds, where 0 means not started. A relaunch
 * makes the menu read those strings back. Time is steered by moving stored start times into the
 * past instead of waiting, and NetworkTime.Offline takes the network clock away.
 */
using System;
using Services;
using Stubs;
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class ChestTests
{
    /// <summary>
    /// Unix seconds in UTC, the same unit as chest start times, so Now() minus a duration puts a
    /// chest that far into its timer.
    /// </summary>
    private static ulong Now()
    {
        return (ulong)DateTimeOffset.UtcNow.ToUnixTimeSeconds();
    }

    /// <summary>
    /// The key is "0" followed by the id, so slot 0 is stored under "00"; only single-digit ids
    /// give a two-character key.
    /// </summary>
    private static void Slot(int id, string chest)
    {
        Saving.setData(Saving.Player.chests, "0" + id, chest);
    }

    private static void Tap(int slot)
    {
        Host.Click(MenuTravelChests.Instance, "SelectChest", slot);
    }

    [Fact]
    public void AnEarnedTravelChestUnlocksOnItsTimerAndOpens()
    {
        Launch.Menu();
        MenuTravelChests.Instance.AddNewChest();
        Tap(0);
        ChestsManager.ChestData chest = ChestsManager.GetChest(0);
        // Tapping a ready chest starts its timer, so the start time must fall within the few
        // seconds since the tap.
        Assert.InRange(chest.startTime, Now() - 5, Now());
        // The unlock length for the chest's type is read from static values as seconds. Rewriting
        // the slot with the start moved back by exactly that length makes the relaunched menu find
        // the timer already over.
        ulong duration = ulong.Parse(Saving.getData(Saving.Static.staticValues, "ch" + chest.type));
        Slot(0, chest.type + "," + (chest.adAvailable ? 1 : 0) + ",0," + (chest.startTime - duration));
        Launch.Relaunch();
        Host.Run(2);
        Assert.True(ChestsManager.GetChest(0).timeFinished);
        Tap(0);
        Assert.True(Launch.Shown(UIManager.id.menuChestOpen));
        Assert.False(ChestsManager.ChestAvailable(0));
    }

    [Fact]
    public void AnUnlockingChestShowsOfflineWithoutNetworkAndCountsAgainOnline()
    {
        Launch.Menu();
        Slot(0, "common,0,0," + (Now() - 1000));
        // The callback turns the network clock off before the relaunch, so the menu starts with no
        // known time.
        Launch.Relaunch(() => NetworkTime.Offline = true);
        Timer timer = MenuTravelChests.Instance.GetComponentInChildren<Timer>();
        Assert.True(timer.IsTimerOffline);
        Tap(0);
        Assert.Equal("offline", Host.Get<Animator>(MenuChest.Instance, "anim_buttons").playedState);
        NetworkTime.Offline = false;
        Tap(0);
        Assert.False(timer.IsTimerOffline);
        // A common chest takes 10800 s, so one started 1000 s ago has 9800 s left, which is 2 h 43
        // min 20 s. Only the prefix is checked because a few seconds may pass during the test.
        Assert.StartsWith("02:43:", timer.GetComponent<TextMeshProUGUI>().text);
        Assert.Equal("gems", Host.Get<Animator>(MenuChest.Instance, "anim_buttons").playedState);
    }

    [Fact]
    public void WhileOneChestUnlocksAnotherWaitsAndEachOpensEarlyForAnAdOrGems()
    {
        Launch.Menu();
        Slot(0, "common,0,0," + (Now() - 1000));
        // Slot 1 holds a common chest with its ad flag set and start time 0, so its timer has not
        // started.
        Slot(1, "common,1,0,0");
        Tap(1);
        // Slot 0 is still unlocking, so tapping slot 1 must leave its timer unstarted.
        Assert.Equal(0ul, ChestsManager.GetChest(1).startTime);
        Host.Click(MenuChest.Instance, "OpenChestAd");
        Assert.False(ChestsManager.ChestAvailable(1));
        Host.Click(MenuChestOpen.Instance, "Done");
        Tap(0);
        // 9800 s left at 900 s a gem.
        Assert.Equal("11<sprite=0>", Host.Get<PriceGems>(MenuChest.Instance, "price_gems").text_price.text);
        Host.Click(MenuChest.Instance, "OpemChestGems");
        Assert.False(ChestsManager.ChestAvailable(0));
        // The menu is expected to start with 30 gems, so the 11-gem price leaves 19.
        Assert.Equal(30 - 11, CoinsManager.gems);
    }

    [Fact]
    public void AChestOpenedEarlyLeavesItsSlotEmptyWhenItsTimeWouldHaveRunOut()
    {
        Launch.Menu();
        // Started 10800 - 2 s ago, the common chest has 2 s left. Opening it with gems and then
        // running 3 s carries the test past the moment its timer would have ended, and the emptied
        // slot must stay empty.
        Slot(0, "common,0,0," + (Now() - 10800 + 2));
        Launch.Relaunch();
        Tap(0);
        Host.Click(MenuChest.Instance, "OpemChestGems");
        Host.Click(MenuChestOpen.Instance, "Done");
        Host.Run(3);
        Assert.False(ChestsManager.ChestAvailable(0));
    }

    [Fact]
    public void AChestPastItsEndShowsNoTimeLeftBeforeItsSlotMarksItFinished()
    {
        Launch.Menu();
        Slot(0, "common,0,0," + (Now() - 20000));
        Tap(0);
        // The chest started 20000 s ago, 9200 s past the 10800 s a common chest takes. With no
        // frames run, the remaining time and the gem price must both stop at zero rather than go
        // negative.
        Assert.Equal("00:00:00", Host.Get<Timer>(MenuChest.Instance, "timer").GetComponent<TextMeshProUGUI>().text);
        Assert.Equal("0<sprite=0>", Host.Get<PriceGems>(MenuChest.Instance, "price_gems").text_price.text);
    }

    [Fact]
    public void OpeningAChestRevealsItsRewardsAndDoneReturnsToTheMenu()
    {
        Launch.Menu();
        Slot(0, "common,0,1," + (Now() - 20000));
        Tap(0);
        Host.Run(2);
        Assert.True(Host.Get<Button>(MenuChestOpen.Instance, "but_done").interactable);
        // Rewards vary from run to run, so only ranges are checked.
        Assert.InRange(CoinsManager.gifts, 50, 65);
        // With no stars yet, all parts go to the first ability.
        Assert.InRange(int.Parse(Saving.getData(Saving.Player.equipDetails, "eq0")), 13, 23);
        int gifts = CoinsManager.gifts;
        Host.Click(MenuChestOpen.Instance, "ShowGiftBonusButton");
        // The bonus is measured against the gift count taken just before the click.
        Assert.InRange(CoinsManager.gifts - gifts, 100, 149);
        Host.Click(MenuChestOpen.Instance, "Done");
        Assert.False(Launch.Shown(UIManager.id.menuChestOpen));
        Assert.True(Launch.Shown(UIManager.id.menu));
    }

    [Fact]
    public void TheFirstDayRewardGivesGifts()
    {
        Launch.Menu();
        Assert.True(Launch.Shown(UIManager.id.menuDayReward));
        Host.Click(MenuDayReward.Instance, "GetReward");
        Assert.False(Launch.Shown(UIManager.id.menuDayReward));
        Assert.Equal("50", Saving.getData(Saving.Player.player, "gifts"));
    }

    [Fact]
    public void TheDayRewardStreakAdvancesOnTheNextDayAndResetsAfterAMissedOne()
    {
        Launch.Menu();
        // The last reward was one day ago at day 4, so the streak moves on to day 5 and the
        // animator at index 5 plays current.
        LastReward(1, "4");
        Assert.Equal("5", Saving.getData(Saving.Player.dayReward, "rewardDay"));
        Assert.Equal("current", Host.Get<Animator[]>(MenuDayReward.Instance, "anims")[5].playedState);
        Host.Click(MenuDayReward.Instance, "GetReward");
        Assert.Equal(60, CoinsManager.gems);
        // A reward two days ago means a day was missed, so the streak restarts at 0.
        LastReward(2, "4");
        Assert.Equal("0", Saving.getData(Saving.Player.dayReward, "rewardDay"));
        // A reward already taken today hides the panel and leaves the day at 4.
        LastReward(0, "4");
        Assert.False(Launch.Shown(UIManager.id.menuDayReward));
        Assert.Equal("4", Saving.getData(Saving.Player.dayReward, "rewardDay"));
    }

    /// <summary>
    /// Writes the streak day and the time of the last reward, then relaunches so the menu judges
    /// the streak from them.
    /// </summary>
    private static void LastReward(int daysAgo, string rewardDay)
    {
        Saving.setData(Saving.Player.dayReward, "rewardDay", rewardDay);
        // The last-reward time is the local DateTime moved back by whole days, stored through
        // ToBinary as a decimal string.
        Saving.setData(Saving.Player.dayReward, "dayLast", DateTime.Now.AddDays(-daysAgo).ToBinary().ToString());
        Launch.Relaunch();
    }
}
