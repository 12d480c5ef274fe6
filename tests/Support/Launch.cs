using System;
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
    /// beforeLoad sets the device up (network, graphics) before the start-up scene wakes.
    /// </summary>
    public static void Start(string folder = null, Action beforeLoad = null)
    {
        Host.Echo = false;
        Host.DataFolder = folder ?? Directory.CreateTempSubdirectory("game").FullName;
        Host.Reset(typeof(Saving).Assembly);
        Startup.Register();
        Scenes.Register();
        beforeLoad?.Invoke();
        Host.LoadScene(Startup.Scene);
        Host.Frames(2);
    }

    /// <summary>
    /// A new launch from the save as the test has changed it, run until the scene it picks is open.
    /// </summary>
    public static void Relaunch(Action beforeLoad = null)
    {
        Saving.saveData();
        Start(Host.DataFolder, beforeLoad);
        Host.Frames(3);
    }

    /// <summary>
    /// A player who accepted the agreement and finished the training: a launch that opens the menu.
    /// </summary>
    public static void Menu()
    {
        Start();
        Saving.setData(Saving.Player.settings, "agreeVer", Saving.getData(Saving.Static.info, "agreeVer"));
        Saving.setData(Saving.Player.info, "intro", "2");
        Relaunch();
    }

    /// <summary>
    /// From the menu into a level run: lvl is the run key "lvl" (scene and level digits) and
    /// gameData the type and difficulty digits, as the level screens write them; Start on the
    /// player screen loads the scene.
    /// </summary>
    public static void Level(string lvl = "0101", string gameData = "11")
    {
        Menu();
        Saving.setData("lvl", lvl);
        Saving.setData("gameData", gameData);
        Host.Click(MenuPlayer.Instance, "Begin");
        Host.Frames(3);
    }

    /// <summary>
    /// From the menu into a cup run: cup is the run key "cup" (scene digit, type digit, cup number).
    /// </summary>
    public static void Cup(string cup = "1101")
    {
        Menu();
        Saving.setData("lvl", "n");
        Saving.setData("cup", cup);
        Host.Click(MenuPlayer.Instance, "Begin");
        Host.Frames(3);
    }

    public static bool Shown(UIManager.id panel)
    {
        return Startup.Panel(panel).activeSelf;
    }
}
