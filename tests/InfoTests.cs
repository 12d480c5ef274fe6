/*
 * Checks the info and hint texts: the info buttons' panels and top text, the lock hint on the skin
 * screen, the once-per-type help in the camera view and the ability hint in a level. Hint state
 * lives in the save's help string and in the abilInfo PlayerPref. The tests set these before
 * starting a level to decide whether a hint may appear.
 */
using System.Linq;
using Stubs;
using TMPro;
using UnityEngine;
using Xunit;

public class InfoTests
{
    private static Animator Top
    {
        get { return Host.Get<Animator>(IconInfo.Instance, "anim_i_top"); }
    }

    private static Animator Help
    {
        get { return Host.Get<Animator>(CameraManager.Instance, "anim_help"); }
    }

    /// <summary>
    /// Starts level 0101 (time, easy) from the menu, as the player screen's Start button does.
    /// </summary>
    private static void Begin()
    {
        Saving.setData("lvl", "0101");
        Saving.setData("gameData", "11");
        Host.Click(MenuPlayer.Instance, "Begin");
        Host.Frames(3);
    }

    [Fact]
    public void InfoButtonsShowTheirPanelOrHintText()
    {
        Launch.Menu();
        Host.Click(IconInfo.Instance, "ShowInfo", 1);
        Host.Click(IconInfo.Instance, "ShowInfoDetails");

        Animator[] panels = Host.Get<Animator[]>(IconInfo.Instance, "anims_info");
        // Button 1 shows only the middle panel and leaves the other two hidden.
        Assert.Equal(new[] { "hidden", "show", "hidden" }, panels.Select(anim => anim.playedState));
        Assert.Equal("show", Top.playedState);
        Assert.Equal("Parts come from chests. Collect enough of them to improve your equipment.",
            Top.GetComponentInChildren<TextMeshProUGUI>().text);
    }

    [Fact]
    public void TheLockHintNamesTheSledgeOrTheAnimalAsTheSkinScreenShows()
    {
        Launch.Menu();
        Host.Click(MenuPlayerSkin.Instance, "SelectAnimal");
        Host.Click(IconInfo.Instance, "ShowInfoLockSkin");
        // The lock hint follows whichever part the skin screen last selected.
        Assert.Equal("Win this animal colour in a chest first.", Top.GetComponentInChildren<TextMeshProUGUI>().text);

        Host.Click(MenuPlayerSkin.Instance, "SelectSledge");
        Host.Click(IconInfo.Instance, "ShowInfoLockSkin");
        Assert.Equal("Win this sledge colour in a chest first.", Top.GetComponentInChildren<TextMeshProUGUI>().text);
    }

    [Fact]
    public void TypeHelpShowsOnceForEachTypeAndCupTypesCountApart()
    {
        Launch.Menu();
        // help is set with only its second character marked. The time level started by Begin shows
        // no help within 7 s, so that mark covers the time type.
        Saving.setData(Saving.Player.info, "help", "01000000");
        Begin();
        Host.Run(7);
        Assert.Null(Help.playedState);

        Launch.Cup("1101");
        Host.Run(7);
        // The cup run shows its own help and leaves a different character marked, because cup
        // types are counted apart from level types.
        Assert.Equal("00000100", Saving.getData(Saving.Player.info, "help"));
        Assert.Equal("Stay on the track as long as you can: every second counts.",
            Host.Get<TextMeshPro>(CameraManager.Instance, "text_help").text);
    }

    [Fact]
    public void TheAbilityHintSlowsTimeAndComesAtMostThreeTimes()
    {
        Launch.Menu();
        Saving.setData(Saving.Player.player, "itemID", "0nnn");
        // A count of 3 means the hint has already come three times, so its collider stays off.
        PlayerPrefs.SetInt("abilInfo", 3);
        Begin();
        Assert.False(Object.FindObjectOfType<AbilityInfo>().GetComponent<Collider>().enabled);

        Launch.Menu();
        Saving.setData(Saving.Player.player, "itemID", "0nnn");
        PlayerPrefs.SetInt("abilInfo", 2);
        Begin();
        Collider hint = Object.FindObjectOfType<AbilityInfo>().GetComponent<Collider>();
        Assert.True(hint.enabled);
        Scenes.Touch(hint);

        // Touching the hint counts this third showing, slows time to three quarters and puts the
        // control UI on its abil state.
        Assert.Equal(3, PlayerPrefs.GetInt("abilInfo"));
        Assert.Equal(0.75f, Time.timeScale);
        Assert.Equal("abil", ControlUI.Instance.GetComponent<Animator>().playedState);
    }
}
