using Xunit;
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
}
