/*
 * Checks that progress outlives a quit. A level's coin pickup and breakable hit must read back as
 * playerStat counters after restarting on the same data folder. The movie achievement, earned
 * while signed out, must reach the service once a later launch signs in and begins a run.
 */
using Services;
using Stubs;
using Xunit;

public class AchievementTests
{
    [Fact]
    public void RunStatsReachTheSaveWhenTheGameQuits()
    {
        Launch.Level();
        Scenes.Touch(Scenes.Coin);
        Host.Send(Scenes.Breakable.gameObject, "OnTriggerEnter", Scenes.Ground);
        Host.Quit();

        Launch.Start(Host.DataFolder);
        Assert.Equal("1", Saving.getData(Saving.Player.playerStat, "giftPck"));
        Assert.Equal("1", Saving.getData(Saving.Player.playerStat, "breakObj"));
    }

    [Fact]
    public void AnAchievementEarnedSignedOutReachesTheServiceAtASaveAfterSigningInOnALaterLaunch()
    {
        Launch.Menu();
        Host.Click(MenuSettings.Instance, "ShowCredits");
        Host.Quit();
        Assert.False(GameServices.IsUnlocked("movie"));

        Launch.Start(Host.DataFolder);
        Host.Frames(3);
        Host.Click(MenuSettings.Instance, "ConnectGameService");
        Host.Click(MenuPlayer.Instance, "Begin");
        Assert.True(GameServices.IsUnlocked("movie"));
    }
}
