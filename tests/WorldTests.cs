/*
 * Plays a level through the Stubs host and checks the world objects. It covers pick-ups,
 * respawning gifts, obstacles that cost lives, ice traps and the shield, moving props started by
 * triggers, and checkpoint restarts with their gem cost. Most tests call Launch.Level or
 * LevelTests.Play with a player setting and run the host for 6 before touching anything. They then
 * fire collisions through Scenes.Touch and Host.Send. Assertions read saved strings through
 * Saving.getData and LevelTests.Player, screens through Launch.Shown and private fields through
 * Host.Get, so the member names passed as strings must match the game code.
 */
using Stubs;
using UnityEngine;
using Xunit;

public class WorldTests
{
    /// <summary>
    /// Clicks Restart on the given screen and then the named choice on the restart pop-up; the
    /// pause and results screens both use it.
    /// </summary>
    private static void Restart(Component screen, string choice)
    {
        Host.Click(screen, "Restart");
        Host.Click(GameRestart.Instance, choice);
    }

    [Fact]
    public void PickUpsGiveAGiftExtraTimeASpeedBoostAndABlast()
    {
        Launch.Level();
        Host.Run(6);
        // The time left is captured before the bonus so the assertion can check that it grew by
        // exactly 5.
        int time = IngameTypeTime.Instance.TimeLeft;
        Scenes.Touch(Scenes.Coin);
        Scenes.Touch(Scenes.TimeBonus);
        Scenes.Touch(Scenes.SpeedBoost);
        // A bomb goes off once until it comes back.
        Scenes.Touch(Scenes.Bomb, Scenes.Bomb);

        // One coin gives one gift, shown as 1 in the in-game gift text; the speed pick-up enables
        // PlayerSpeed and the bomb enables its blast collider.
        Assert.Equal(1, CoinsManager.gifts_ingame);
        Assert.Equal("1", Host.Get<TMPro.TextMeshPro>(GiftsUI_ingame.Instance, "text").text);
        Assert.Equal(time + 5, IngameTypeTime.Instance.TimeLeft);
        Assert.True(PlayerSpeed.Instance.enabled);
        Assert.True(Host.Get<SphereCollider>(Scenes.Bomb, "col_boom").enabled);
        Assert.Equal(1, Host.Get<ParticleSystem>(Scenes.Bomb, "prt_boom").playCount);
        Assert.Equal(1, Host.Get<int>(Scenes.Bomb, "restore_count"));
    }

    [Fact]
    public void APickedGiftComesBackOnlyWhileItsRespawnsLast()
    {
        Launch.Level("0101", "31");
        Host.Run(6);
        // restore_time is cut to 1 so that Run(1.1f) is just past it; the first pick comes back,
        // but after the second pick the collider stays disabled past the same delay.
        Host.Set(Scenes.Coin, "restore_time", 1f);
        Collider coin = Scenes.Coin.GetComponent<Collider>();
        Scenes.Touch(Scenes.Coin);
        Assert.False(coin.enabled);
        Host.Run(1.1f);
        Assert.True(coin.enabled);

        Scenes.Touch(Scenes.Coin);
        Host.Run(1.1f);
        Assert.False(coin.enabled);
    }

    [Fact]
    public void ACrashedSledgePicksUpNothing()
    {
        Launch.Level("0101", "31");
        Host.Run(6);
        // Sending OnTriggerEnter from the ground to the player crashes the sledge before the coin
        // touch, so no gift is counted.
        Host.Send(Scenes.Player, "OnTriggerEnter", Scenes.Ground);
        Scenes.Touch(Scenes.Coin);
        Assert.Equal(0, CoinsManager.gifts_ingame);
    }

    [Fact]
    public void AnEnergyPickUpRefillsTheAbilityAtOnce()
    {
        LevelTests.Play("31", "itemID=0nnn");
        Host.Run(6);
        // Left and Right are held together for two frames and then released; after running for 1.5
        // the power is below 100, and the energy pick-up sets it back to exactly 100.
        Host.Touch(LevelTests.Left, LevelTests.Right);
        Host.Frames(2);
        Host.Touch();
        Host.Run(1.5f);
        Assert.True(PlayerAbil.Instance.Power < 100);

        Scenes.Touch(Scenes.Energy);
        Assert.Equal(100, PlayerAbil.Instance.Power);
    }

    [Fact]
    public void HittingAFenceBreaksItAndCostsALife()
    {
        Launch.Level("0101", "31");
        Host.Run(6);
        // A fence hit drops lives from 3 to 2, plays loose2 on the lives animator, hides the fence
        // mesh and counts one broken object, while the results screen stays closed.
        Scenes.Touch(Scenes.Breakable);
        Host.Run(2);

        Assert.Equal("2", LevelTests.Player("lives"));
        Assert.Equal("loose2", LivesUI.Instance.GetComponent<Animator>().playedState);
        Assert.False(Scenes.Breakable.GetComponent<MeshRenderer>().enabled);
        Assert.Equal(1, PlayerStat.BreakObjects);
        Assert.False(Launch.Shown(UIManager.id.inGameResults));
    }

    [Fact]
    public void AHitWithTheLastLifeEndsTheRun()
    {
        LevelTests.Play("31", "lives=1");
        // Begin on the lobby starts the run with one life; the second boulder hit, after a run of
        // 1, drops lives to 0, opens the results and saves result 0.
        Host.Click(GameLobby.Instance, "Begin");
        Host.Run(6);
        Scenes.Touch(Scenes.Boulder);
        Host.Run(1);
        Scenes.Touch(Scenes.Boulder);
        Host.Run(2);

        Assert.Equal("0", LevelTests.Player("lives"));
        Assert.True(Launch.Shown(UIManager.id.inGameResults));
        Assert.Equal("0", Saving.getData("result"));
    }

    [Fact]
    public void TheShieldProtectsFromAnArmedIceTrap()
    {
        LevelTests.Play("31", "itemID=4nnn");
        Host.Run(6);
        // Left and Right held together for three frames raise the shield, so the armed trap below
        // takes no life and its collider is switched off.
        Host.Touch(LevelTests.Left, LevelTests.Right);
        Host.Frames(3);
        Assert.True(PlayerAbil4.isProtected);

        Host.Send(Scenes.IceTrap.GetComponentInChildren<TrapIceTrigger>().gameObject, "OnTriggerEnter");
        Scenes.Touch(Scenes.IceTrap);

        Assert.Equal("3", LevelTests.Player("lives"));
        Assert.False(Scenes.IceTrap.GetComponent<Collider>().enabled);
    }

    [Fact]
    public void AnIceTrapIsHarmlessUntilArmed()
    {
        Launch.Level("0101", "31");
        Host.Run(6);
        // An unarmed trap leaves lives at 3.
        Scenes.Touch(Scenes.IceTrap);
        Assert.Equal("3", LevelTests.Player("lives"));

        // Arming is done by sending OnTriggerEnter to the TrapIceTrigger child, and only after
        // that does a touch cost a life.
        Host.Send(Scenes.IceTrap.GetComponentInChildren<TrapIceTrigger>().gameObject, "OnTriggerEnter");
        Scenes.Touch(Scenes.IceTrap);
        Assert.Equal("2", LevelTests.Player("lives"));
    }

    [Fact]
    public void InACupTheTrapsAreArmedDuringTheRun()
    {
        Launch.Cup();
        Host.Run(4);
        // In a cup no trigger is sent, yet after running for 4 at least one TrapIce is enabled.
        Assert.Contains(Traps.Instance.GetComponentsInChildren<TrapIce>(), trap => trap.enabled);
    }

    [Fact]
    public void TriggersSetTheSledTheCarAndThePersonMoving()
    {
        Launch.Level("0101", "31");
        Host.Run(6);
        objectMove sled = Object.FindObjectOfType<objectMove>();
        CarMove car = Object.FindObjectOfType<CarMove>();
        People person = Object.FindObjectOfType<People>();
        Vector3 start = sled.transform.position;
        // Stop and restart times are shortened to 1 so that the sled is back at its start position
        // after Run(2).
        Host.Set(sled, "stopTime", 1f);
        Host.Set(sled, "restartTime", 1f);
        // Each prop starts from its own trigger child: the sled moves forward along z, the car's
        // spline starts following and the person plays hand.
        Host.Send(sled.GetComponentInChildren<objectMoveTrigger>().gameObject, "OnTriggerEnter");
        Host.Send(car.GetComponentInChildren<CarMoveTrigger>().gameObject, "OnTriggerEnter");
        Host.Send(person.GetComponentInChildren<PeopleTrigger>().gameObject, "OnTriggerEnter");
        Host.Frames(30);

        Assert.True(sled.transform.position.z > start.z);
        Assert.True(car.GetComponentInParent<SplineController>().IsFollowing);
        Assert.Equal("hand", person.GetComponent<Animator>().playedState);
        Host.Run(2);
        Assert.Equal(start, sled.transform.position);
    }

    [Fact]
    public void ARestartFromTheCheckpointPutsThePlayerBackThere()
    {
        Launch.Level("0101", "31");
        Host.Run(6);
        // Touching the second checkpoint saves startPos 1; the ad-backed point restart then puts
        // the player at z 100 with time scale 1 and a non-kinematic body.
        Scenes.Touch(Scenes.Checkpoints[1]);
        Assert.Equal("1", Saving.getData("startPos"));

        Host.Click(GamePause.Instance, "Show");
        Host.Click(GamePause.Instance, "Restart");
        Assert.True(Launch.Shown(UIManager.id.inGameRestart));
        Host.Click(GameRestart.Instance, "RestartPointAd");

        Assert.False(Launch.Shown(UIManager.id.inGameRestart));
        Assert.Equal(100f, Scenes.Player.transform.position.z);
        Assert.Equal(1f, Time.timeScale);
        Assert.False(Scenes.Player.GetComponent<Rigidbody>().isKinematic);
    }

    [Fact]
    public void ACheckpointRestartKeepsWhatWasTakenBeforeItAndAFullRestartBringsAllBack()
    {
        Launch.Level("0101", "31");
        Host.Run(6);
        Collider coin = Scenes.Coin.GetComponent<Collider>();
        Scenes.Touch(Scenes.Coin);
        Scenes.Touch(Scenes.Checkpoints[1]);
        // The fence and the falling tree are triggered after the checkpoint, so a point restart
        // brings them back but keeps the coin taken before it, while RestartStart also returns the
        // coin and resets startPos and z to 0.
        Host.Send(Scenes.Breakable.gameObject, "OnTriggerEnter", Scenes.Ground);
        Host.Send(Scenes.FallingTree.gameObject, "OnTriggerEnter");

        Host.Click(GamePause.Instance, "Show");
        Restart(GamePause.Instance, "RestartPointAd");
        Assert.False(coin.enabled);
        Assert.True(Scenes.Breakable.GetComponent<MeshRenderer>().enabled);
        Assert.True(Scenes.FallingTree.GetComponent<Collider>().enabled);

        Host.Click(GamePause.Instance, "Show");
        Restart(GamePause.Instance, "RestartStart");
        Assert.True(coin.enabled);
        Assert.Equal("0", Saving.getData("startPos"));
        Assert.Equal(0f, Scenes.Player.transform.position.z);
    }

    [Fact]
    public void WithoutACheckpointRestartBeginsAgainAtOnce()
    {
        Launch.Level("0101", "31");
        Host.Run(6);
        // With no checkpoint touched, Restart from pause skips the restart pop-up and resumes at
        // once.
        Host.Click(GamePause.Instance, "Show");
        Host.Click(GamePause.Instance, "Restart");

        Assert.False(Launch.Shown(UIManager.id.inGameRestart));
        Assert.Equal(1f, Time.timeScale);
        Assert.False(Scenes.Player.GetComponent<Rigidbody>().isKinematic);
    }

    [Fact]
    public void ThePaidCheckpointRestartNeedsEnoughGemsAndCostsThem()
    {
        LevelTests.Play("31", "gems=4");
        Host.Run(6);
        Scenes.Touch(Scenes.Checkpoints[1]);
        // A collision with GroundWarning leads to the results screen after Run(2), from which
        // Restart is clicked.
        Host.Send(Scenes.Player, "OnCollisionEnter", new Collision(Scenes.GroundWarning));
        Host.Run(2);
        GameObject paid = Host.Get<GameObject>(GameRestart.Instance, "but_restart");

        // With 4 gems the paid restart button is hidden, and Back returns to the results.
        Host.Click(GameResults.Instance, "Restart");
        Assert.False(paid.activeSelf);
        Host.Click(GameRestart.Instance, "Back");
        Assert.True(Launch.Shown(UIManager.id.inGameResults));

        // Raising gems to 5 shows the paid button; RestartPoint then spends all 5, leaving 0, and
        // puts the player at z 100.
        Saving.setData(Saving.Player.player, "gems", "5");
        Restart(GameResults.Instance, "RestartPoint");
        Assert.True(paid.activeSelf);
        Assert.Equal("0", LevelTests.Player("gems"));
        Assert.Equal(100f, Scenes.Player.transform.position.z);
    }
}
