/*
 * Checks what the pause and results screens show and what a finished run writes to the save. That
 * covers level stars, gifts, chests, cup records and cup tasks. Cup launches a cup with a given
 * record for cup 01, and Finish crosses the line and waits until the results appear. Label and
 * Player read a screen text or a player save value. PassLiveCupGate passes the one gate that is
 * currently live in the cup's gate course.
 */
using Xunit;
using Stubs;
using TMPro;
using UnityEngine;
using UnityEngine.SceneManagement;

public class ResultsTests
{
    /// <summary>
    /// Launch.Cup with a saved record and task state for cup 01.
    /// </summary>
    private static void Cup(string cup, string stat)
    {
        Launch.Menu();
        Saving.setData(Saving.Player.cupStat, "01", stat);
        // A level of "n" makes Begin start the cup, not a travel level.
        Saving.setData("lvl", "n");
        Saving.setData("cup", cup);
        Host.Click(MenuPlayer.Instance, "Begin");
        Host.Frames(3);
    }

    private static void Finish()
    {
        Scenes.Touch(Scenes.FinishLine);
        // The two seconds cover the delay before the results appear.
        Host.Run(2);
    }

    private static string Label(Component panel, string field)
    {
        return Host.Get<TextMeshProUGUI>(panel, field).text;
    }

    private static string Player(string key)
    {
        return Saving.getData(Saving.Player.player, key);
    }

    [Fact]
    public void PausingARunStopsItsClockAndShowsTheLevelUntilResumed()
    {
        Launch.Level("0101", "12");
        Host.Run(1);
        Host.Click(GamePause.Instance, "Show");
        int left = IngameTypeTime.Instance.TimeLeft;
        Host.Run(3);
        // While paused, timeScale is 0 and TimeLeft stays at the value it had when the pause
        // opened. After Resume it keeps falling.
        Assert.Equal(0f, Time.timeScale);
        Assert.Equal(left, IngameTypeTime.Instance.TimeLeft);
        Assert.True(Launch.Shown(UIManager.id.inGamePause));
        Assert.Equal("Level 01", Label(GamePause.Instance, "text_lvl"));
        Host.Click(GamePause.Instance, "Resume");
        Host.Run(2);
        Assert.False(Launch.Shown(UIManager.id.inGamePause));
        Assert.True(IngameTypeTime.Instance.TimeLeft < left);
    }

    [Fact]
    public void PausingACupRunShowsItsRecordsCurrentResultAndTaskProgress()
    {
        Cup("1101", "1120,4,9");
        Host.Run(3.5f);
        Host.Click(GamePause.Instance, "Show");
        int result = IngameTypeTime.Instance.Result;
        Assert.Equal(result.ToString(), Label(GamePause.Instance, "text_currentRec"));
        Assert.Equal("4", Label(GamePause.Instance, "text_bestRec"));
        Assert.Equal("9", Label(GamePause.Instance, "text_totalRec"));
        // The percentage uses integer division. A result of 3 gives 3 * 100 / 30 = 10, so the
        // label reads "Last 30 seconds (10%)".
        Assert.Equal("Last 30 seconds (" + result * 100 / 30 + "%)", Label(GamePause.Instance, "text_task"));
    }

    [Fact]
    public void LeavingFromThePauseFailsTheRunWithOnlyTheCollectedGifts()
    {
        Launch.Level("0101", "01");
        Scenes.Touch(Scenes.Coin);
        Host.Click(GamePause.Instance, "Show");
        Host.Click(GamePause.Instance, "ToMenu");
        Host.Run(2);
        Assert.True(Launch.Shown(UIManager.id.inGameResults));
        Assert.Equal("Failed", Label(GameResults.Instance, "text_result"));
        // A run abandoned from the pause counts as failed. It keeps only the 1 collected gift,
        // with no finish bonus, and chest slot "00" stays "n".
        Assert.Equal("1", Player("gifts"));
        Assert.Equal("n", Saving.getData(Saving.Player.chests, "00"));
    }

    [Fact]
    public void WinningAboveTheStoredDifficultyAddsAStarTheLivesBonusAndAChest()
    {
        Launch.Level("0101", "02");
        // The level record is 50 characters long. Its first character is the difficulty stored for
        // this level, here 2.
        Saving.setData(Saving.Player.lvlStat, "data", "2" + new string('0', 49));
        Saving.setData(Saving.Player.settings, "gdpr", "11");
        Finish();
        Assert.Equal("Completed", Label(GameResults.Instance, "text_result"));
        // Winning at difficulty 3 over the stored 2 raises the record to 3 and adds one star. It
        // also pays 30 gifts, fills chest "00" and logs starsDone_1.
        Assert.StartsWith("3", Saving.getData(Saving.Player.lvlStat, "data"));
        Assert.Equal("1", Player("stars"));
        Assert.Equal("30", Player("gifts"));
        Assert.NotEqual("n", Saving.getData(Saving.Player.chests, "00"));
        Assert.Contains("Firebase: starsDone_1", Host.Log);
    }

    [Fact]
    public void WinningAtOrBelowTheStoredDifficultyAddsNoStar()
    {
        Launch.Level("0101", "02");
        Saving.setData(Saving.Player.lvlStat, "data", "3" + new string('0', 49));
        Finish();
        Assert.StartsWith("3", Saving.getData(Saving.Player.lvlStat, "data"));
        Assert.Equal("0", Player("stars"));
        Assert.Equal("30", Player("gifts"));
    }

    [Fact]
    public void ACupRunRecordsItsBestAndAddsToItsTotal()
    {
        Cup("1101", "1110,3,7");
        Host.Run(5);
        Finish();
        int result = IngameTypeTime.Instance.Result;
        Assert.True(result > 3);
        // The record is task,best,total. For example, "1110,3,7" with a result of 5 becomes
        // "…,5,12": the best is replaced because 5 beats 3, and 5 is added to the total 7.
        Assert.EndsWith("," + result + "," + (7 + result), Saving.getData(Saving.Player.cupStat, "01"));
        Assert.Equal(result.ToString(), Label(GameResults.Instance, "text_result"));
        Assert.Equal((7 + result).ToString(), Label(GameResults.Instance, "text_total"));
    }

    [Fact]
    public void ContinueAfterARunReturnsToTheMenu()
    {
        Launch.Level("0101", "01");
        Finish();
        Host.Click(GameResults.Instance, "Continue");
        Host.Frames(3);
        Assert.Equal("menu_scene", SceneManager.GetActiveScene().name);
        Assert.True(Launch.Shown(UIManager.id.menu));
        Assert.False(Launch.Shown(UIManager.id.inGameResults));
    }

    [Fact]
    public void DoublingGiftsCreditsTheRunsGiftsAndBonusAgain()
    {
        Launch.Level("0101", "01");
        Scenes.Touch(Scenes.Coin);
        Finish();
        Host.Click(GameResults.Instance, "DoubleGifts");
        Host.Run(3);
        // One coin plus the 30 finish gifts makes 31. Doubling credits 31 again, for 62, and hides
        // but_2x.
        Assert.Equal("62", Player("gifts"));
        Assert.Equal("<sprite=0> 62", Label(GameResults.Instance, "gifts_total_2x"));
        Assert.False(Host.Get<GameObject>(GameResults.Instance, "but_2x").activeSelf);
    }

    [Fact]
    public void TheBought2xDoublesTheGiftsWithoutTheButton()
    {
        Launch.Level("0101", "01");
        Saving.setData(Saving.Player.info, "2x", "1");
        Scenes.Touch(Scenes.Coin);
        Finish();
        // With the 2x purchase recorded in info, the gifts double on their own and but_2x never
        // shows.
        Assert.Equal("62", Player("gifts"));
        Assert.False(Host.Get<GameObject>(GameResults.Instance, "but_2x").activeSelf);
    }

    [Fact]
    public void ACompletedCupTaskOpensTheTaskChestBeforeTheResults()
    {
        Cup("1201", "1120,0,0");
        for (int i = 0; i < 15; i++)
        {
            // Fifteen live gates complete this cup's task.
            PassLiveCupGate();
        }
        Assert.True(GameInfo.IsTaskDone);
        Finish();
        // The task chest opens before the results. Its payout brings gifts to at least 100, and
        // only Done reveals the results. Character 2 of the record then marks the task done.
        Assert.True(Launch.Shown(UIManager.id.menuChestOpen));
        Assert.False(Launch.Shown(UIManager.id.inGameResults));
        Host.Run(5);
        Assert.True(int.Parse(Player("gifts")) >= 100);
        Host.Click(MenuChestOpen.Instance, "Done");
        Assert.True(Launch.Shown(UIManager.id.inGameResults));
        Assert.Equal('1', Saving.getData(Saving.Player.cupStat, "01")[2]);
    }

    [Fact]
    public void ADoneCupTaskOpensItsChestOnceEvenAfterACheckpointRestart()
    {
        Cup("1201", "1120,0,0");
        for (int i = 0; i < 15; i++)
        {
            PassLiveCupGate();
        }
        Scenes.Touch(Scenes.Checkpoints[1]);
        Finish();
        Host.Run(5);
        Host.Click(MenuChestOpen.Instance, "Done");

        Host.Click(GameResults.Instance, "Restart");
        // The run is replayed from a checkpoint after the task was already paid. The chest must
        // not open again, and the record keeps "11".
        Host.Click(GameRestart.Instance, "RestartPointAd");
        Finish();
        Assert.False(Launch.Shown(UIManager.id.menuChestOpen));
        Assert.Equal("11", Saving.getData(Saving.Player.cupStat, "01").Substring(2, 2));
    }

    [Fact]
    public void AnOpenCupTaskIsNotShownInTheNextTravelLevel()
    {
        Cup("1101", "1120,0,0");
        ScenesManager.Instance.loadScene("menu_scene");
        Host.Frames(2);
        Saving.setData("lvl", "0101");
        Saving.setData("gameData", "11");
        Host.Click(MenuPlayer.Instance, "Begin");
        Host.Frames(3);
        Host.Run(6);
        // The travel level that follows a cup must never play the task panel's animation, so its
        // state stays null.
        Assert.Null(TaskUI.Instance.GetComponent<Animator>().playedState);
    }

    private static void PassLiveCupGate()
    {
        // Returns after touching one gate, so each call passes exactly one. If no cup gate is
        // live, nothing happens.
        foreach (IngameTypeCheckItem gate in Object.FindObjectsOfType(typeof(IngameTypeCheckItem)))
        {
            if (gate.GetComponent<SphereCollider>().enabled && gate.GetComponentInParent<IngameTypeCheckCup>() != null)
            {
                Scenes.Touch(gate);
                return;
            }
        }
    }
}
