using Xunit;
using Stubs;
using UnityEngine.SceneManagement;

public class SmokeTests
{
    [Fact]
    public void MenuOpens()
    {
        Launch.Menu();
        Assert.Equal("menu_scene", SceneManager.GetActiveScene().name);
        Assert.True(Example.Startup.Panel(UIManager.id.menu).activeSelf);
    }

    [Fact]
    public void LevelRuns()
    {
        Launch.Level();
        Assert.Equal("lvl_01", SceneManager.GetActiveScene().name);
        Host.Run(6);
        Assert.True(IngameFlow.Instance != null);
    }

    [Fact]
    public void CupRuns()
    {
        Launch.Cup();
        Assert.Equal("cup_1", SceneManager.GetActiveScene().name);
        Host.Run(6);
    }
}
