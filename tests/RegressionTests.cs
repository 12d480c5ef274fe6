/*
 * Regression tests that each pin one behaviour: purchase restores, VIP bonuses and offers, cup
 * task numbers, crystal particles, the leaderboard a cup shows, and restarting a time cup. Pay
 * queues a successful store payment for a product and then buys it through IAPManager, so the
 * purchase goes through the game's usual handler.
 */
using Xunit;
using Stubs;
using UnityEngine;
using Services;

public class RegressionTests
{
    private static void Pay(string product)
    {
        // The payment must be queued before the purchase starts, so the store has an outcome ready
        // for BuyProductID.
        Store.PayNext(product);
        IAPManager.Instance.BuyProductID(product);
    }

    [Fact]
    public void RestoringABoughtLivesPackGivesBackItsOwnCap()
    {
        Launch.Menu();
        Pay("lives2");
        // A new install that asks for its purchases back.
        PlayerPrefs.DeleteKey("playerData");
        PlayerPrefs.SetInt("restore", 1);
        PlayerPrefs.Save();
        Launch.Start(Host.DataFolder);
        // The restored lives pack must set livesBUY to its own cap, 8.
        Assert.Equal("8", Saving.getData(Saving.Player.player, "livesBUY"));
    }

    [Fact]
    public void OnlyTheInitialVipPurchaseAddsTheGemBonus()
    {
        Launch.Menu();
        Host.Click(MenuShop.Instance, "BuyInitialPurchase");
        Pay("vip2");
        Pay("vip3");
        // Only the initial purchase route adds the gem bonus. The two direct VIP purchases after
        // it must not add it again.
        Assert.Equal("630", Saving.getData(Saving.Player.player, "gems"));
    }

    [Fact]
    public void AfterTheVipLivesTheShopOffersOnlyDoubleGifts()
    {
        Launch.Menu();
        Pay("vip2");
        Host.Click(MenuShop.Instance, "Show");
        // After vip2 the shop's third VIP offer slot must be the one showing.
        Assert.True(Host.Get<GameObject[]>(MenuShop.Instance, "vip_offers")[2].activeSelf);
    }

    [Fact]
    public void ACupRunWithoutATaskKeepsItsOwnTaskNumber()
    {
        Launch.Menu();
        Saving.setData(Saving.Player.cupStat, "01", "1113,0,0");
        // A level of "n" with a cup set makes Begin start cup "1101" and not a travel level.
        Saving.setData("lvl", "n");
        Saving.setData("cup", "1101");
        Host.Click(MenuPlayer.Instance, "Begin");
        Host.Run(2);
        Scenes.Touch(Scenes.FinishLine);
        Host.Run(2);
        // Characters 2 and 3 of the cup record start as "13". A run with no task must leave them
        // unchanged.
        Assert.Equal("13", Saving.getData(Saving.Player.cupStat, "01").Substring(2, 2));
    }

    [Fact]
    public void BreakingACrystalPlaysTheCrystalParticle()
    {
        Launch.Level("0101", "31");
        Host.Run(1);
        Scenes.Touch(Scenes.Crystal);
        Assert.Equal(1, Host.Get<ParticleSystem>(PlayerFlow.Instance, "particle_crystal").playCount);
    }

    [Fact]
    public void TheCupLeaderboardShownIsTheOneItsScoresGoTo()
    {
        Launch.Menu();
        Host.Click(MenuSettings.Instance, "ConnectGameService");
        Saving.setData(Saving.Player.cupStat, "03", "0012,40,90");
        MenuCups.Instance.UpdateCups();
        Host.Click(MenuCups.Instance, "SelectCup", "2103");
        Host.Click(MenuCupLevel.Instance, "ShowBestScores");
        // The last log line names the leaderboard that was opened. Its stored score must be 40,
        // the best from the cup 03 record, so the board shown is the one that cup posts to.
        string shown = Host.Log[Host.Log.Count - 1].Replace("GameServices: leaderboard ", "");
        Assert.Equal(40, GameServices.Score(shown));
    }

    [Fact]
    public void RestartingATimeCupFromPauseStartsTheClockAfresh()
    {
        Launch.Cup("1101");
        Host.Run(4);
        Host.PressKey(KeyCode.Escape);
        Host.Frame();
        Host.Click(GamePause.Instance, "Restart");
        Host.Run(2.5f);
        // The clock had run four seconds before the pause. After the restart and 2.5 seconds the
        // result is 2, so the count began again from zero.
        Assert.Equal(2, IngameTypeTime.Instance.Result);
    }
}
