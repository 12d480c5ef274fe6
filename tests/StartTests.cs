/*
 * Follows a fresh install from the agreement through the training level to the menu and its first
 * hints. Launch.Start() without a data folder stands for a first launch, while Launch.Menu and
 * Launch.Relaunch continue from saved data. The Intro property reads info "intro", the tutorial
 * step that decides which scene a start opens and which hint the menu shows.
 */
using Xunit;
using Stubs;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class StartTests
{
    private static string Intro
    {
        get { return Saving.getData(Saving.Player.info, "intro"); }
    }

    [Fact]
    public void FirstLaunchShowsTheAgreementAndAcceptingItStartsTheTraining()
    {
        // No data folder is given, so this is the first launch, and the agreement is shown before
        // anything else.
        Launch.Start();
        Assert.True(Launch.Shown(UIManager.id.menuAgreement));
        // The Facebook SDK is not started before consent is given.
        Assert.DoesNotContain("Facebook: Init", Host.Log);

        Host.Click(MenuAgreement.Instance, "ApplyAgreement");
        // One frame lets the scene change that follows the agreement happen.
        Host.Frame();

        Assert.False(Launch.Shown(UIManager.id.menuAgreement));
        // Accepting copies the current agreement version from the static info into the player's
        // settings, so the agreement is not asked again until that version changes.
        Assert.Equal(Saving.getData(Saving.Static.info, "agreeVer"), Saving.getData(Saving.Player.settings, "agreeVer"));
        Assert.Equal("11", Saving.getData(Saving.Player.settings, "gdpr"));
        Assert.Contains("Facebook: Init", Host.Log);
        Assert.Equal("lvl_training", SceneManager.GetActiveScene().name);
    }

    [Fact]
    public void AnAcceptedAgreementIsNotAskedAgainAndTheIntroStepPicksTheScene()
    {
        Launch.Start();
        Host.Click(MenuAgreement.Instance, "ApplyAgreement");
        // Step "1" still opens training on a later start, while step "2" leads to the menu.
        Saving.setData(Saving.Player.info, "intro", "1");
        Launch.Relaunch();
        Assert.False(Launch.Shown(UIManager.id.menuAgreement));
        Assert.Equal("lvl_training", SceneManager.GetActiveScene().name);

        Saving.setData(Saving.Player.info, "intro", "2");
        Launch.Relaunch();
        Assert.False(Launch.Shown(UIManager.id.menuAgreement));
        Assert.Equal("menu_scene", SceneManager.GetActiveScene().name);
    }

    [Fact]
    public void TheIntroPlaysAndTheFinishedTrainingLeadsToTheMenu()
    {
        Launch.Start();
        Host.Click(MenuAgreement.Instance, "ApplyAgreement");
        Host.Frames(2);
        // Seven seconds of running play the intro screens; child 2 is the third screen, which ends
        // in "show_long".
        Host.Run(7);
        Assert.Equal("show_long", IntroFlow.Instance.transform.GetChild(2).GetComponent<Animator>().playedState);
        Assert.Equal("1", Intro);

        Scenes.Touch(Scenes.FinishLine);
        Host.Run(2);

        Assert.True(Launch.Shown(UIManager.id.inGameResults));
        Assert.Equal(Localization.GetString("training"), Host.Get<TMPro.TextMeshProUGUI>(GameResults.Instance, "level_name").text);
        // Finishing training gives chest slot "00" a value other than "n".
        Assert.NotEqual("n", Saving.getData(Saving.Player.chests, "00"));
        Launch.Start(Host.DataFolder);
        Host.Frames(3);
        Assert.Equal("menu_scene", SceneManager.GetActiveScene().name);
    }

    [Fact]
    public void HintsLeadFromDifficultyToEquipmentUntilAnAbilityIsEquipped()
    {
        Launch.Menu();
        // The first selection opens the ticket panel; after the ticket is bought, the second
        // selection opens the level and its hint.
        Host.Click(MenuTravel.Instance, "SelectLevel", "01011");
        Host.Click(MenuTravelTicket.Instance, "BuyTicket");
        Host.Click(MenuTravel.Instance, "SelectLevel", "01011");
        Assert.True(Launch.Shown(UIManager.id.menuHelp));

        Host.Click(MenuTravelLevel.Instance, "SelectDifficult", 1);
        Assert.False(Launch.Shown(UIManager.id.menuHelp));
        // Choosing a difficulty moves the tutorial to step "3" and closes the hint.
        Assert.Equal("3", Intro);

        Host.Click(MenuTravelLevel.Instance, "Continue");
        Button start = Host.Get<Button>(MenuPlayer.Instance, "but_start");
        Assert.True(Launch.Shown(UIManager.id.menuHelp));
        Assert.False(start.interactable);
        Assert.False(Host.Get<Button>(MenuPlayer.Instance, "but_skin").interactable);

        Host.Click(MenuPlayerEquip.Instance, "SelectEquipItem", 0);
        // Item 0 is selected twice; after the second press the step becomes "4" and start is
        // unlocked.
        Host.Click(MenuPlayerEquip.Instance, "SelectEquipItem", 0);
        Assert.Equal("4", Intro);
        Assert.True(start.interactable);
        Assert.False(Launch.Shown(UIManager.id.menuHelp));
    }

    [Fact]
    public void DestroyingThePersistentRootRemovesItWithTheManagers()
    {
        Launch.Menu();
        DontDestroy root = Object.FindObjectOfType<DontDestroy>();
        GameObject persistent = root.gameObject;
        Host.Click(root, "DestroyObject");
        // Unity destroys objects at the end of the frame, so the frame is needed before the
        // checks.
        Host.Frame();
        // The == check uses Unity's own equality, which treats a destroyed object as null.
        Assert.True(persistent == null);
        Assert.Null(Object.FindObjectOfType<Saving>());
    }

    [Fact]
    public void LobbyLifeHintHoldsStartUntilALifeIsBought()
    {
        Launch.Menu();
        Saving.setData(Saving.Player.player, "lives", "1");
        Saving.setData(Saving.Player.player, "gifts", "20");
        Launch.Relaunch();
        // The run state is written directly, so "Begin" opens the lobby for that level.
        Saving.setData("lvl", "0101");
        Saving.setData("gameData", "11");
        Host.Click(MenuPlayer.Instance, "Begin");
        Host.Frames(3);
        Button begin = Host.Get<Button>(GameLobby.Instance, "but_begin");
        Assert.True(Launch.Shown(UIManager.id.menuHelp));
        Assert.False(begin.interactable);

        Host.Click(GameLobby.Instance, "AddLive");
        Assert.True(begin.interactable);
        Assert.False(Launch.Shown(UIManager.id.menuHelp));
        // The hint is recorded in PlayerPrefs "helpLife" once a life has been bought.
        Assert.Equal(1, PlayerPrefs.GetInt("helpLife"));
    }
}
