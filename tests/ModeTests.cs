/*
 * Checks how each run type decides a win: time runs, ordered gates, and crystal quotas. It also
 * covers the delay before the results appear. Every test starts the same level with a different
 * gameData. The helpers read the scene state a test needs: the finish particles, the live gates,
 * the crystals, and whether the results are up. FinishWins assumes the finish line can be reached
 * at the moment it is called and waits for the results screen before reading the saved result.
 */
using Xunit;
using Stubs;
using TMPro;
using UnityEngine;

public class ModeTests
{
    private static bool FinishLit()
    {
        // The finish particle system playing is the sign that the run's goal is met and the finish
        // is open.
        return Scenes.FinishLine.GetComponentInChildren<ParticleSystem>().isPlaying;
    }

    private static bool ResultsShown()
    {
        return Launch.Shown(UIManager.id.inGameResults);
    }

    /// <summary>
    /// Crosses the finish and waits for the results: true when the run counts as completed.
    /// </summary>
    private static bool FinishWins()
    {
        Scenes.Touch(Scenes.FinishLine);
        Host.Run(2);
        // The assertion fails first if no results screen appears, so a false return always means a
        // run that ended as failed.
        Assert.True(ResultsShown());
        return Saving.getData("result") == "1";
    }

    private static bool[] LiveGates()
    {
        // Reports which gates have their trigger enabled, in the order of Scenes.Gates.
        return System.Array.ConvertAll(Scenes.Gates, g => g.GetComponent<SphereCollider>().enabled);
    }

    private static ItemCrystal[] Crystals()
    {
        // Gets all crystals sharing Scenes.Crystal's parent, fresh on each call.
        return Scenes.Crystal.transform.parent.GetComponentsInChildren<ItemCrystal>();
    }

    [Fact]
    public void ATimeRunCountsDownFromItsTimeAndReachingTheFinishWins()
    {
        Launch.Level("0101", "11");
        Host.Run(5);
        // After five seconds the countdown must have between 17 and 18 left.
        Assert.InRange(IngameTypeTime.Instance.TimeLeft, 17, 18);
        Assert.True(FinishWins());
    }

    [Fact]
    public void ATimeRunFailsWhenTheClockRunsOut()
    {
        Launch.Level("0101", "11");
        IngameTypeTime.Instance.TimeLeft = 2;
        // With 2 left, one second is not yet enough to fail. Three more run the clock out, so the
        // results open as "Failed".
        Host.Run(1);
        Assert.False(ResultsShown());
        Host.Run(3);
        Assert.True(ResultsShown());
        Assert.Equal("0", Saving.getData("result"));
        Assert.Equal("Failed", Host.Get<TextMeshProUGUI>(GameResults.Instance, "text_result").text);
    }

    [Fact]
    public void ReachingTheFinishStopsTheClockSoTheWinStands()
    {
        Launch.Level("0101", "11");
        IngameTypeTime.Instance.TimeLeft = 2;
        Assert.True(FinishWins());
        // With only 2 left, this wait would run the clock out if it were still counting. The saved
        // result must stay "1".
        Host.Run(3);
        Assert.Equal("1", Saving.getData("result"));
    }

    [Fact]
    public void ARestartFromACheckpointAfterTheLastGateResumesWithTheFinishLit()
    {
        Launch.Level("0101", "21");
        foreach (IngameTypeCheckItem gate in Scenes.Gates)
        {
            Scenes.Touch(gate);
        }
        Scenes.Touch(Scenes.Checkpoints[1]);
        Host.Click(GamePause.Instance, "Show");
        Host.Click(GamePause.Instance, "Restart");
        Host.Click(GameRestart.Instance, "RestartPoint");
        Host.Run(1);

        // The pause left time stopped, so the checkpoint restart must bring timeScale back to 1.
        // It must also keep the finish lit that passing every gate earned.
        Assert.Equal(1f, Time.timeScale);
        Assert.True(FinishLit());
    }

    [Fact]
    public void PassingTheGatesInOrderLightsTheFinishAndWins()
    {
        Launch.Level("0101", "21");
        foreach (IngameTypeCheckItem gate in Scenes.Gates)
        {
            Assert.False(FinishLit());
            Scenes.Touch(gate);
        }
        Assert.True(FinishLit());
        Assert.True(FinishWins());
    }

    [Fact]
    public void OnlyTheNextGateIsLiveAndFinishingBeforeTheLastGateFails()
    {
        Launch.Level("0101", "21");
        // Only the next gate in order is live. Touching the first moves the live flag to the
        // second.
        Assert.Equal(new[] { true, false, false }, LiveGates());
        Scenes.Touch(Scenes.Gates[0]);
        Assert.Equal(new[] { false, true, false }, LiveGates());
        Assert.False(FinishWins());
    }

    [Fact]
    public void BreakingTheCrystalQuotaLightsTheFinishAndWins()
    {
        Launch.Level("0101", "31");
        // Two crystals meet this run's quota: the finish is dark after one and lit after two.
        Scenes.Touch(Crystals()[0]);
        Assert.False(FinishLit());
        Scenes.Touch(Crystals()[1]);
        Assert.True(FinishLit());
        Assert.True(FinishWins());
    }

    [Fact]
    public void TheHardCrystalQuotaIsHigherAndFinishingShortOfItFails()
    {
        Launch.Level("0101", "33");
        Scenes.Touch(Crystals()[0]);
        Scenes.Touch(Crystals()[1]);
        // The same two crystals are short of the "33" quota, so the finish stays dark and crossing
        // it fails.
        Assert.False(FinishLit());
        Assert.False(FinishWins());
    }

    [Fact]
    public void CrossingTheFinishEndsTheRunAndShowsTheResultsAfterASecondAndAHalf()
    {
        Launch.Level("0101", "01");
        Host.Run(1);
        Scenes.Touch(Scenes.FinishLine);
        // The result is saved the moment the finish is crossed. The results screen follows 1.5
        // seconds later: hidden at 1.4 and shown at 1.6.
        Assert.Equal("1", Saving.getData("result"));
        Host.Run(1.4f);
        Assert.False(ResultsShown());
        Host.Run(0.2f);
        Assert.True(ResultsShown());
        Assert.Equal("Completed", Host.Get<TextMeshProUGUI>(GameResults.Instance, "text_result").text);
    }
}
