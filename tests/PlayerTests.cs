/*
 * Follows the player screen's navigation: it is reached from a travel level or from a cup. Back
 * returns to whichever screen opened it, and Begin loads the matching scene. Scene selection
 * depends on the "lvl" and "gameData" values saved before Continue, or on the cup chosen in the
 * cups menu.
 */
using Xunit;
using Stubs;
using UnityEngine.SceneManagement;

public class PlayerTests
{
    [Fact]
    public void StartOnThePlayerScreenLaunchesTheChosenLevel()
    {
        Launch.Menu();
        Saving.setData("lvl", "0101");
        Saving.setData("gameData", "11");
        Host.Click(MenuTravelLevel.Instance, "Continue");
        Assert.True(Launch.Shown(UIManager.id.menuPlayer));
        // Continue opens the player screen on its details tab. The skin tab replaces details, and
        // SelectPlayer switches back.
        Assert.True(Launch.Shown(UIManager.id.menuPlayerDetails));

        Host.Click(MenuPlayer.Instance, "SelectSkin");
        Assert.True(Launch.Shown(UIManager.id.menuPlayerSkin));
        Assert.False(Launch.Shown(UIManager.id.menuPlayerDetails));
        Host.Click(MenuPlayer.Instance, "SelectPlayer");
        Assert.True(Launch.Shown(UIManager.id.menuPlayerDetails));

        Host.Click(MenuPlayer.Instance, "Begin");
        Host.Frame();
        Assert.Equal("lvl_01", SceneManager.GetActiveScene().name);
        Assert.False(Launch.Shown(UIManager.id.menuPlayer));
        // Relaunching from the data folder reads back what the run saved. Starting one level must
        // have left adsIndex at "1".
        Launch.Start(Host.DataFolder);
        Assert.Equal("1", Saving.getData(Saving.Player.info, "adsIndex"));
    }

    [Fact]
    public void BackAndStartFollowTheLevelOrCupScreenTheyCameFrom()
    {
        Launch.Menu();
        Saving.setData(Saving.Player.cupStat, "01", "1110,0,0");
        // The relaunch makes the menus load the cup record that was just written.
        Launch.Relaunch();
        Saving.setData("lvl", "0101");
        Saving.setData("gameData", "11");
        Host.Click(MenuTravelLevel.Instance, "Continue");
        Host.Click(MenuPlayer.Instance, "Back");
        Assert.False(Launch.Shown(UIManager.id.menuPlayer));
        // Back from a travel level returns to the travel-level screen. Back from a cup returns to
        // the cup screen, and Begin from there loads the cup's own scene.
        Assert.True(Launch.Shown(UIManager.id.menuTravelLevel));

        Host.Click(Menu.Instance, "SelectMenu", 1);
        Host.Click(MenuCups.Instance, "SelectCup", "3101");
        Host.Click(MenuCupLevel.Instance, "Continue");
        Host.Click(MenuPlayer.Instance, "Back");
        Assert.True(Launch.Shown(UIManager.id.menuCupsLevel));
        Host.Click(MenuCupLevel.Instance, "Continue");
        Host.Click(MenuPlayer.Instance, "Begin");
        Host.Frame();
        Assert.Equal("cup_3", SceneManager.GetActiveScene().name);
    }
}
