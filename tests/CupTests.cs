/*
 * Follows the first cup from locked, through the ticket that opens it and its timed tasks, to a
 * cup run and the reporting of its scores to GameServices. The cup's progress lives in one cupStat
 * string under "01": four flag characters followed by two numbers. The tests set that string
 * before a relaunch and compare it after the actions. Task timing is stored in the info section as
 * a Unix start time in seconds, and a test that needs it to run out moves the start back instead
 * of waiting.
 */
using System;
using Xunit;
using Stubs;
using Services;
using UnityEngine;

public class CupTests
{
    private static string CupOne
    {
        get { return Saving.getData(Saving.Player.cupStat, "01"); }
    }

    /// <summary>
    /// Reads the first TextMeshProUGUI under the named field's component, for fields that hold a
    /// container rather than the label itself.
    /// </summary>
    private static string Text(Component owner, string field)
    {
        return Host.Get<Component>(owner, field).GetComponentInChildren<TMPro.TextMeshProUGUI>().text;
    }

    /// <summary>
    /// Writes the cup stat between two launches, so the menu starts with it.
    /// </summary>
    private static void MenuWithCupOne(string stat)
    {
        Launch.Menu();
        Saving.setData(Saving.Player.cupStat, "01", stat);
        Launch.Relaunch();
    }

    [Fact]
    public void TheCupTicketFoundInALevelOpensTheFirstCup()
    {
        Launch.Menu();
        Saving.setData(Saving.Player.player, "stars", "1");
        Launch.Relaunch();
        // One star while the first cup is still locked earns the cup ticket flag at launch.
        Assert.Equal("1", Saving.getData(Saving.Player.info, "cupTick"));

        Saving.setData("lvl", "0101");
        Saving.setData("gameData", "11");
        Host.Click(MenuPlayer.Instance, "Begin");
        Host.Frames(3);
        Host.Run(1.5f);
        ItemCupTicket ticket = Scenes.CupTicketSpots.GetComponentInChildren<ItemCupTicket>();
        Scenes.Touch(ticket);
        Assert.Equal("1120,0,0", CupOne);
        Assert.Equal("0", Saving.getData(Saving.Player.info, "cupTick"));

        Launch.Relaunch();
        Host.Click(MenuCups.Instance, "SelectCup", "1101");
        Assert.True(Launch.Shown(UIManager.id.menuCupsLevel));
        Assert.Equal("-", Text(MenuCupLevel.Instance, "text_bestRecord"));
        Assert.Equal(string.Format(Localization.GetString("cupTsk1"), 30), Text(MenuCupLevel.Instance, "text_currentTask"));
    }

    [Fact]
    public void LockedCupsShowTheLockInfoAndTheTicketWaitsForTheNextCupsStars()
    {
        Launch.Menu();
        Host.Click(MenuCups.Instance, "SelectCup", "1101");
        // While the cup is locked, selecting it opens no cup screen, and the lock info text shows
        // in the top info instead.
        Assert.False(Launch.Shown(UIManager.id.menuCupsLevel));
        Assert.Equal(Localization.GetString("lockCupInfo"), Text(IconInfo.Instance, "anims_i_menuTop"));

        Saving.setData(Saving.Player.cupStat, "01", "1110,0,0");
        Saving.setData(Saving.Player.player, "stars", "1");
        Launch.Relaunch();
        // With the first cup already open, the same single star earns no ticket; the ticket waits
        // for the stars of the next cup.
        Assert.Equal("0", Saving.getData(Saving.Player.info, "cupTick"));
    }

    [Fact]
    public void AnOpenCupStartsTheTaskTimerAndGetsItsNewTaskWhenItRanOut()
    {
        MenuWithCupOne("1110,5,9");
        ulong start = ulong.Parse(Saving.getData(Saving.Player.info, "cupTskTime"));
        // Opening the menu with an open cup starts the task timer now, so the stored start must
        // lie within the last minute.
        Assert.InRange((long)start, DateTimeOffset.UtcNow.ToUnixTimeSeconds() - 60, DateTimeOffset.UtcNow.ToUnixTimeSeconds());
        Assert.Equal("0", Saving.getData(Saving.Player.info, "cupNewTsk"));
        // The task timer runs 8 h, which is 28800 s, so a second after it starts the label reads
        // 07:59:59.
        Assert.Equal("07:59:59", MenuCups.Instance.GetComponentInChildren<Timer>().GetComponent<TMPro.TextMeshProUGUI>().text);

        // Moving the start back 28810 s puts it 10 s past the 8 h. On relaunch the task digit in
        // the stat steps from 1 to 2, and the first task label reads the NewTsk text.
        Saving.setData(Saving.Player.info, "cupTskTime", (start - 28810).ToString());
        Launch.Relaunch();
        Assert.Equal("1120,5,9", CupOne);
        Assert.Equal(Localization.GetString("NewTsk"), MenuCups.tasks_stat[0].GetComponent<TMPro.TextMeshProUGUI>().text);
        Assert.Equal("1", Host.Get<UnityEngine.UI.Button[]>(IconInfo.Instance, "buttons")[1].GetComponentInChildren<TMPro.TextMeshProUGUI>().text);
    }

    [Fact]
    public void TheTaskTimerWaitsWhileTheNetworkTimeIsUnknown()
    {
        Launch.Menu();
        Saving.setData(Saving.Player.cupStat, "01", "1110,0,0");
        NetworkTime.Offline = true;
        // The menu scene is loaded directly after the offline flag is set, and it gets two frames
        // to run its startup.
        ScenesManager.Instance.loadScene("menu_scene");
        Host.Frames(2);

        // With no network time the task timer is not started: the stored start stays 0 and the
        // timer shows offline.
        Assert.Equal("0", Saving.getData(Saving.Player.info, "cupTskTime"));
        Assert.True(MenuCups.Instance.GetComponentInChildren<Timer>().IsTimerOffline);
    }

    [Fact]
    public void ReachingTheTaskGoalInACupRunSavesTheNextTask()
    {
        MenuWithCupOne("1120,0,0");
        Saving.setData("lvl", "n");
        Saving.setData("cup", "1201");
        Host.Click(MenuPlayer.Instance, "Begin");
        Host.Frames(3);
        // The current gate is looked up again on every pass because each touch moves the check on
        // to the next gate; 15 gates reach the task goal.
        for (int gate = 0; gate < 15; gate++)
        {
            IngameTypeCheckCup path = Host.Get<IngameTypeCheckCup>(IngameTypeCheck.Instance, "currentCup");
            Scenes.Touch(path.CurrentTransform);
        }
        Assert.Equal("done", TaskUI.Instance.GetComponent<Animator>().playedState);

        Scenes.Touch(Scenes.FinishLine);
        Host.Run(2);
        // Finishing saves the run: both numbers become 15, and the flag characters change from
        // 1120 to 0011.
        Assert.Equal("0011,15,15", CupOne);
    }

    [Fact]
    public void TheSignedInCupScreenReportsNewScoresAndOpensTheLeaderboards()
    {
        Launch.Menu();
        Saving.setData(Saving.Player.cupStat, "01", "0010,12,40");
        // With gs_log at 1 the menu starts signed in. Selecting the cup then reports both scores
        // and turns the first two flag characters to 1.
        Saving.setData(Saving.Player.settings, "gs_log", "1");
        Launch.Relaunch();
        Host.Click(MenuCups.Instance, "SelectCup", "1101");
        Assert.Equal(12, GameServices.Score("cup1_time_best"));
        Assert.Equal(40, GameServices.Score("cup1_time_total"));
        Assert.StartsWith("11", CupOne);

        Host.Click(MenuCupLevel.Instance, "ShowBestScores");
        Host.Click(MenuCupLevel.Instance, "ShowTotalScores");
        Assert.Contains("GameServices: leaderboard cup1_time_best", Host.Log);
        Assert.Contains("GameServices: leaderboard cup1_time_total", Host.Log);
    }

    [Fact]
    public void ScoresWaitUntilSignInAndAZeroScoreIsNeverSent()
    {
        MenuWithCupOne("0010,0,40");
        Host.Click(MenuCups.Instance, "SelectCup", "1101");
        Assert.StartsWith("00", CupOne);
        // A Score of -1 means nothing has been reported for that board.
        Assert.Equal(-1, GameServices.Score("cup1_time_total"));

        Host.Click(MenuSettings.Instance, "ConnectGameService");
        Host.Click(MenuCupLevel.Instance, "Back");
        Host.Click(MenuCups.Instance, "SelectCup", "1101");
        Assert.StartsWith("01", CupOne);
        // After signing in only the nonzero total is sent, so the zero best stays unreported and
        // its flag character stays 0.
        Assert.Equal(-1, GameServices.Score("cup1_time_best"));
        Assert.Equal(40, GameServices.Score("cup1_time_total"));
    }
}
