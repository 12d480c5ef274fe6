/*
 * Drives whole levels from the menu through the lobby, steering, crashes and equipped parts, and
 * checks what the run saves and shows. Play and Launch.Level both get a level running. Play lets a
 * test seed the player's save section first, so the lobby and the equipped parts see those values.
 * Each test then moves game time forward with Host.Run or Host.Frames and injects touches or
 * physics messages through Host. It then reads the results back from Saving, the Animator states
 * and the player's Rigidbody.
 */
using Stubs;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

public class LevelTests
{
    /// <summary>
    /// Touch points far to each side of the screen: one finger on Left steers (angular velocity
    /// turns negative), and Left and Right together fire the equipped ability.
    /// </summary>
    internal static readonly Vector2 Left = new Vector2(100, 500), Right = new Vector2(1800, 500);

    /// <summary>
    /// Into level 0101 as Launch.Level does, with the player's save set first ("lives=0", ...).
    /// </summary>
    internal static void Play(string gameData, params string[] player)
    {
        Launch.Menu();
        foreach (string pair in player)
        {
            // Each pair must hold an '=', or indexing the split throws. Any text after a second
            // '=' is dropped.
            Saving.setData(Saving.Player.player, pair.Split('=')[0], pair.Split('=')[1]);
        }
        Saving.setData("lvl", "0101");
        Saving.setData("gameData", gameData);
        // The level and gameData must already be saved when Begin is clicked. Three frames then
        // let the level scene load before the test goes on.
        Host.Click(MenuPlayer.Instance, "Begin");
        Host.Frames(3);
    }

    internal static string Player(string key)
    {
        return Saving.getData(Saving.Player.player, key);
    }

    private static Rigidbody Body
    {
        // Looked up on every access, so it always follows the player of the scene that is
        // currently loaded.
        get { return Scenes.Player.GetComponent<Rigidbody>(); }
    }

    [Fact]
    public void TheLobbyRefillsLivesForAnAdAndBeginStartsTheRun()
    {
        Play("31", "lives=1");
        Assert.True(Launch.Shown(UIManager.id.inGameLobby));
        // The sledge is held kinematic while the lobby is open, and Begin releases it to physics.
        Assert.True(Body.isKinematic);

        Host.Click(GameLobby.Instance, "AddLiveAd");
        // The ad refill raises lives from 1 to 3, not just by one.
        Assert.Equal("3", Player("lives"));
        Host.Click(GameLobby.Instance, "Begin");

        Assert.False(Launch.Shown(UIManager.id.inGameLobby));
        Assert.False(Body.isKinematic);
    }

    [Fact]
    public void TheLobbyGivesAFreeLifeAtZeroAndSellsLivesForGiftsUpToTheCap()
    {
        Play("31", "lives=0", "gifts=30");
        // Entering the lobby with 0 lives grants one free life. Each AddLive then costs 10 gifts
        // (30 → 10 after two) and raises lives to the cap of 3, at which point but_live is hidden.
        Assert.Equal("1", Player("lives"));

        Host.Click(GameLobby.Instance, "AddLive");
        Host.Click(GameLobby.Instance, "AddLive");

        Assert.Equal("3", Player("lives"));
        Assert.Equal("10", Player("gifts"));
        Assert.False(Host.Get<GameObject>(GameLobby.Instance, "but_live").activeSelf);
    }

    [Fact]
    public void LeavingTheLobbyReturnsToTheMenu()
    {
        Play("31", "lives=1");
        Host.Click(GameLobby.Instance, "ToMenu");
        Host.Frames(2);
        Assert.Equal("menu_scene", SceneManager.GetActiveScene().name);
    }

    [Fact]
    public void BeginningARunShowsTheBannerThenControlsAndTheHud()
    {
        Launch.Level();
        Assert.Equal("show", GameInfoStart.Instance.GetComponent<Animator>().playedState);
        // Six seconds covers the banner, after which the controls, pause button, lives, timer and
        // forward motion all start.
        Host.Run(6);

        Assert.Equal("show", ControlUI.Instance.GetComponent<Animator>().playedState);
        Assert.Equal("show", PauseUI.Instance.GetComponent<Animator>().playedState);
        Assert.Equal("show3", LivesUI.Instance.GetComponent<Animator>().playedState);
        Assert.Equal("show", Host.Get<Animator>(IngameTypeTime.Instance, "anim").playedState);
        Assert.True(Body.velocity.z > 0);
    }

    [Fact]
    public void SteeringTurnsTheSledgeAndACrashEndsTheRun()
    {
        Launch.Level("0101", "31");
        Host.Run(6);
        Host.Touch(Left);
        Host.Frames(5);
        Assert.True(Body.angularVelocity.y < 0);

        // Touching the ground as a trigger counts as a crash. Lives drop to 0 and the results open
        // with result "0".
        Host.Send(Scenes.Player, "OnTriggerEnter", Scenes.Ground);
        Host.Run(2);

        Assert.Equal("0", Player("lives"));
        Assert.True(Launch.Shown(UIManager.id.inGameResults));
        Assert.Equal("0", Saving.getData("result"));
    }

    [Fact]
    public void LandingInTheStartDelayLeavesSteeringOffUntilItEnds()
    {
        Launch.Level("0101", "31");
        // A landing during the start delay leaves rotate_step at 0. Steering only switches on once
        // the delay has run out.
        Host.Send(Scenes.Player, "OnCollisionEnter", new Collision(Scenes.Ground));
        Assert.Equal(0f, Host.Get<float>(PlayerFlow.Instance, "rotate_step"));
        Host.Run(3);
        Assert.NotEqual(0f, Host.Get<float>(PlayerFlow.Instance, "rotate_step"));
    }

    [Fact]
    public void OnlyALandingRolledPast40DegreesOrASolidObjectCrashesTheSledge()
    {
        Launch.Level("0101", "31");
        Host.Run(6);
        Scenes.Player.transform.rotation = Quaternion.Euler(0, 0, 30);
        // A 30° roll still lands cleanly, and a coin trigger is not a solid obstacle, so lives
        // stay 3. At 50° the same landing crashes and lives go to 0.
        Host.Send(Scenes.Player, "OnCollisionEnter", new Collision(Scenes.Ground));
        Host.Send(Scenes.Player, "OnTriggerEnter", Scenes.Coin.GetComponent<Collider>());
        Assert.Equal("3", Player("lives"));

        Scenes.Player.transform.rotation = Quaternion.Euler(0, 0, 50);
        Host.Send(Scenes.Player, "OnCollisionEnter", new Collision(Scenes.Ground));
        Assert.Equal("0", Player("lives"));
    }

    [Fact]
    public void WarningGroundFailsTheRunWithoutTakingLives()
    {
        Launch.Level("0101", "31");
        // Before the controls come on, which stay off after the failure.
        Host.Run(1);
        // Touching warning ground ends the run as failed. Lives stay at 3, unlike a crash.
        Host.Send(Scenes.Player, "OnCollisionEnter", new Collision(Scenes.GroundWarning));
        // This wait runs past the point where the controls would normally come on. They must stay
        // hidden, and the Left touch must not register.
        Host.Run(4);
        Host.Touch(Left);
        Host.Frame();

        Assert.True(Launch.Shown(UIManager.id.inGameResults));
        Assert.Equal("0", Saving.getData("result"));
        Assert.Equal("3", Player("lives"));
        Assert.Equal("hide", ControlUI.Instance.GetComponent<Animator>().playedState);
        Assert.False(ControlManager.isLeftPressed);
    }

    [Fact]
    public void BothFingersFireTheJumpAndTheMeterRefills()
    {
        Play("31", "itemID=0nnn");
        Host.Run(6);
        Host.Send(Scenes.Player, "OnCollisionEnter", new Collision(Scenes.Ground));
        // The vertical speed right after landing is the baseline that the jump must raise.
        float fall = Body.velocity.y;
        Host.Touch(Left, Right);
        Host.Frames(5);
        Assert.True(Body.velocity.y > fall);
        Assert.True(PlayerAbil.Instance.Power < 100);

        Host.Touch();
        // After the fingers lift, twelve seconds refill the meter to exactly 100, and text_power
        // reads "100%".
        Host.Run(12);
        Assert.Equal(100, PlayerAbil.Instance.Power);
        Assert.Equal("100%", Host.Get<TMPro.TextMeshPro>(PlayerAbil.Instance, "text_power").text);
    }

    [Fact]
    public void WithoutAnAbilityTheMeterStaysHiddenAndBothFingersDoNothing()
    {
        Launch.Level("0101", "31");
        Host.Run(6);
        Host.Touch(Left, Right);
        Host.Frames(5);

        // With no ability part equipped, the meter's animator stays "hidden" and PlayerAbil stays
        // disabled, so both fingers have no effect.
        Assert.Equal("hidden", Host.Get<Animator>(PlayerAbil.Instance, "anim_abil").playedState);
        Assert.False(PlayerAbil.Instance.enabled);
    }

    [Fact]
    public void AHeldBoostStopsWhenTheMeterRunsDry()
    {
        Play("31", "itemID=1nnn");
        Host.Run(6);
        Host.Touch(Left, Right);
        // Holding both fingers for 3.8 seconds empties the meter to 0, and the boost component
        // PlayerAbil1 turns itself off.
        Host.Run(3.8f);

        Assert.Equal(0, PlayerAbil.Instance.Power);
        Assert.False(PlayerAbil1.Instance.enabled);
    }

    [Fact]
    public void TheMagnetPullsAGiftToThePlayer()
    {
        Play("31", "itemID=n5nn");
        Host.Run(6);
        // The magnet collider radius equals the part's value, 0.5.
        Assert.Equal(0.5f, Scenes.MagnetCollider.radius);
        Scenes.Coin.transform.position = new Vector3(5, 0, 0);

        // The coin is placed 5 units out and then told it entered the magnet collider. Ten frames
        // must pull it closer than x = 4.
        Host.Send(Scenes.Coin.gameObject, "OnTriggerEnter", Scenes.MagnetCollider);
        Host.Frames(10);

        Assert.True(Scenes.Coin.transform.position.x < 4);
    }

    [Fact]
    public void TheMultiplierScalesTheMagnetAndThePushPartInAnEarlierSlot()
    {
        Play("31", "itemID=579n");
        // One second is enough for the part values to be applied. The magnet radius and
        // PlayerActiv2's power both carry the multiplier even though the multiplier sits in a
        // later slot.
        Host.Run(1);
        // eq5 "0.5" and eq7 "5" times the multiplier 1 + eq9 "0.5" / 100.
        Assert.Equal(0.5f * 1.005f, Scenes.MagnetCollider.radius, 4);
        Assert.Equal(5f * 1.005f, Host.Get<float>(PlayerActiv2.Instance, "power"), 4);
    }

    [Fact]
    public void TheIceGripPartAndTheMultiplierSetTheTurnOnIce()
    {
        Play("31", "itemID=n69n");
        Host.Run(6);
        Host.Send(Scenes.Player, "OnCollisionEnter", new Collision(Scenes.GroundIce));
        Host.Touch(Left);
        // The first step starts the turn. Measuring between the first and second steps isolates
        // one step's change in angular velocity on ice.
        Host.Frame(Time.fixedDeltaTime);
        float before = Body.angularVelocity.y;
        Host.Frame(Time.fixedDeltaTime);

        // eq6 "20" times the multiplier 1 + eq9 "0.5" / 100, over one physics step.
        Assert.Equal(-20f * 1.005f * Time.fixedDeltaTime, Body.angularVelocity.y - before, 4);
    }
}
