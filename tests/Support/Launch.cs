using System.IO;
using Example;
using Stubs;
using UnityEngine;

[assembly: Xunit.CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Launches the game on the stand-in host as a player would: the start-up scene first, with the
/// menu and level scenes registered.
/// </summary>
public static class Launch
{
    /// <summary>
    /// A new launch. Without a folder it is a first launch on a new device (an empty data folder).
    /// </summary>
    public static void Start(string folder = null)
    {
        Host.Echo = false;
        Host.DataFolder = folder ?? Directory.CreateTempSubdirectory("game").FullName;
        Host.Reset(typeof(Saving).Assembly);
        Startup.Register();
        Scenes.Register();
        Host.LoadScene(Startup.Scene);
        Host.Frames(2);
    }

    /// <summary>
    /// A player who accepted the agreement and finished the training: a launch that opens the menu.
    /// </summary>
    public static void Menu()
    {
        Start();
        Saving.setData(Saving.Player.settings, "agreeVer", Saving.getData(Saving.Static.info, "agreeVer"));
        Saving.setData(Saving.Player.info, "intro", "2");
        Saving.saveData();
        Start(Host.DataFolder);
        Host.Frames(3);
    }
}
