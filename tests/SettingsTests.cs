/*
 * Drives the settings screens through the test host and checks what each action saves, shows and
 * sends out. Each test starts at the menu with Launch.Menu, presses buttons by method name with
 * Host.Click, and then reads saved values from Saving, the state of UI objects, and the lines the
 * host logs for outside calls such as opened URLs or analytics events. Restarts through
 * Launch.Start(Host.DataFolder) or Launch.Relaunch show that a change was stored, not only held in
 * memory. The cloud tests copy GameServices.CloudFile between two menu starts so that the second
 * start finds the first one's cloud save.
 */
using System.IO;
using System.Linq;
using Example;
using Services;
using Stubs;
using TMPro;
using UnityEngine;
using UnityEngine.Rendering;
using UnityEngine.UI;
using Xunit;

public class SettingsTests
{
    /// <summary>
    /// Reads one key from the player's settings section; values are strings such as "0" or "1", so
    /// tests compare text and not numbers.
    /// </summary>
    private static string Setting(string key)
    {
        return Saving.getData(Saving.Player.settings, key);
    }

    /// <summary>
    /// The text of the LangText named "GameServiceStatus" on MenuSettings; because it is localized,
    /// the expected text changes with the chosen language.
    /// </summary>
    private static string Status()
    {
        return Host.Get<LangText>(MenuSettings.Instance, "GameServiceStatus").GetComponent<TextMeshProUGUI>().text;
    }

    /// <summary>
    /// Keeps Host.Log's order, so a test can check both which outside calls happened and in what
    /// order, for example two URL opens.
    /// </summary>
    private static string[] Lines(string start)
    {
        return Host.Log.Where(line => line.StartsWith(start)).ToArray();
    }

    [Fact]
    public void SoundMusicAndQualityButtonsSwitchTheSettingsAndTheirEffects()
    {
        Launch.Menu();
        AudioSource music = Host.Get<AudioSource>(MusicManager.Instance, "snd_music");
        Assert.True(music.isPlaying);

        Host.Click(GamePause.Instance, "ChangeSound");
        Host.Click(GamePause.Instance, "ChangeMusic");
        Host.Click(GamePause.Instance, "ChangeQuality");

        // One press of each button takes all three settings to "0"; joining the three strings
        // checks them in a single assert, so "000" fails if any one is left unchanged.
        Assert.Equal("000", Setting("snd") + Setting("msc") + Setting("qlty"));
        Assert.False(music.isPlaying);
        // The check mark image stands for "off".
        Assert.True(Host.Get<CheckboxToggle>(GamePause.Instance, "checkboxSoundMenu").GetComponent<Image>().enabled);
        // The shader level-of-detail bound follows the quality setting as soon as it is switched.
        Assert.Equal(251, Shader.globalMaximumLOD);
    }

    [Fact]
    public void ADeviceWithoutOpenGLES3OrMetalKeepsTheLowestQualityAndShowsANotice()
    {
        Launch.Menu();
        // The setup action runs before the new start, so the quality check at start-up already
        // sees a Vulkan device.
        Launch.Relaunch(() => Host.SetGraphicsDevice(GraphicsDeviceType.Vulkan));
        Assert.Equal("0", Setting("qlty"));
        Assert.Equal(201, Shader.globalMaximumLOD);

        // On this device the button leaves quality at "0" and plays the notice animator's "show"
        // state instead.
        Host.Click(GamePause.Instance, "ChangeQuality");

        Assert.Equal("0", Setting("qlty"));
        Assert.Equal("show", Host.Get<Animator>(GamePause.Instance, "anim_qualChangeMenu").playedState);
    }

    [Fact]
    public void TheFrameRateProbeLowersQualityOneStepForEachSlowSample()
    {
        Launch.Menu();
        // Two seconds at the default step keep quality at "2", so a fast device is never lowered.
        Host.Run(2);
        Assert.Equal("2", Setting("qlty"));

        Launch.Start(Host.DataFolder);
        // A step of 1/30 is the slow case; 1.6 of it followed by one normal second lowers quality
        // one step, from "2" to "1".
        Host.Run(1.6f, 1f / 30);
        Host.Run(1);
        Assert.Equal("1", Setting("qlty"));

        Launch.Start(Host.DataFolder);
        // Three slow seconds after a fresh start lower it two steps, from "2" to "0".
        Host.Run(3, 1f / 30);
        Assert.Equal("0", Setting("qlty"));
        Assert.Equal(251, Shader.globalMaximumLOD);
    }

    [Fact]
    public void ChoosingRussianInTheLanguagePanelSavesItAndTranslatesTheLabels()
    {
        Launch.Menu();
        Host.Click(Menu.Instance, "SelectSettings");
        Host.Click(MenuSettings.Instance, "ShowLanguage");
        Assert.True(Launch.Shown(UIManager.id.menuLanguage));

        // SelectLanguage is called on the scene's Localization with the language name as its
        // argument, the same way its panel button does.
        Host.Click(Object.FindObjectOfType<Localization>(), "SelectLanguage", "Russian");
        Host.Click(MenuSettings.Instance, "HideLanguage");

        Assert.False(Launch.Shown(UIManager.id.menuLanguage));
        Assert.Equal("Russian", Setting("lang"));
        Assert.Equal("Не подключено", Status());
        // The first travel price label is checked as well, to show that labels outside the
        // settings panel are translated too.
        Assert.Equal("Бесплатно", Host.Get<PriceGifts[]>(MenuTravel.Instance, "prices")[0].text_price.text);
    }

    [Fact]
    public void SigningInFromSettingsShowsConnectedAndUploadsOnTheNextSave()
    {
        Launch.Menu();
        Host.Click(Menu.Instance, "SelectSettings");
        Assert.Equal("Disconnected", Status());

        Host.Click(MenuSettings.Instance, "ConnectGameService");
        Assert.Equal("Connected", Status());
        // Once signed in, a save writes the same text to PlayerPrefs "playerData" and to the cloud
        // file, which the next line compares.
        Saving.saveData();
        Assert.Equal(PlayerPrefs.GetString("playerData"), File.ReadAllText(GameServices.CloudFile));

        // "gs_log" was saved, so the next start signs in by itself.
        Launch.Start(Host.DataFolder);
        // Three frames give the automatic sign-in time to finish before the flag is read.
        Host.Frames(3);
        Assert.True(ServiceManager.UserLogin);
    }

    [Fact]
    public void ANewInstallIsOfferedTheCloudSaveOnSignInAndReloadBringsItBack()
    {
        Launch.Menu();
        // This first menu start signs in and uploads a save that holds 500 gems.
        Host.Click(MenuSettings.Instance, "ConnectGameService");
        Saving.setData(Saving.Player.player, "gems", "500");
        Saving.saveData();
        string cloud = File.ReadAllText(GameServices.CloudFile);

        Launch.Menu();
        // The earlier cloud save is written back after the second menu start, so signing in finds
        // it.
        File.WriteAllText(GameServices.CloudFile, cloud);
        // Finding a cloud save at sign-in opens the cloud panel rather than uploading over it.
        Host.Click(MenuSettings.Instance, "ConnectGameService");
        Assert.True(Launch.Shown(UIManager.id.menuSettingsCloud));

        Host.Click(MenuSettings.Instance, "Reload");
        // Three frames let the reload finish before its results are read.
        Host.Frames(3);
        Assert.Equal("500", Saving.getData(Saving.Player.player, "gems"));
        // Nothing was bought on this device, so no purchase is replayed and ads stay on.
        Assert.Equal("0", Saving.getData(Saving.Player.info, "ads"));
        // The gem counter in the menu shows the reloaded value straight away, without a restart.
        Assert.Equal("500", Startup.Gems[(int)CoinsManager.gemsID.menu].GetComponentInChildren<TextMeshProUGUI>().text);
        // The reload closes the cloud panel and the load indicator and does not quit the game.
        Assert.False(Launch.Shown(UIManager.id.menuSettingsCloud) || Launch.Shown(UIManager.id.loadIndicator) || Host.HasQuit);
    }

    [Fact]
    public void AReloadedCloudSaveGetsThisDevicesPurchasesAndItsSettingsApplyAtOnce()
    {
        Launch.Menu();
        Host.Click(MenuSettings.Instance, "ConnectGameService");
        Host.Click(GamePause.Instance, "ChangeMusic");
        Host.Click(Object.FindObjectOfType<Localization>(), "SelectLanguage", "Russian");
        Saving.saveData();
        string cloud = File.ReadAllText(GameServices.CloudFile);

        Launch.Menu();
        // The restore list names the purchases made on this device, which the reload adds to the
        // cloud data.
        PlayerPrefs.SetString("restoreList", "lives3,2x");
        File.WriteAllText(GameServices.CloudFile, cloud);
        Host.Click(MenuSettings.Instance, "ConnectGameService");
        Host.Click(MenuSettings.Instance, "Reload");
        Host.Frames(3);

        // The reload gives livesBUY "9" and sets the "2x" flag, because both purchases are on this
        // device's restore list.
        Assert.Equal("9", Saving.getData(Saving.Player.player, "livesBUY"));
        Assert.Equal("1", Saving.getData(Saving.Player.info, "2x"));
        // Music was switched off in the cloud save, and the reloaded setting takes effect without
        // a restart.
        Assert.False(Host.Get<AudioSource>(MusicManager.Instance, "snd_music").isPlaying);
        Assert.Equal("Подключено", Status());
    }

    [Fact]
    public void RefusingAnalyticsInThePrivacyPanelStopsEvents()
    {
        Launch.Menu();
        // The test starts with consent already given ("11"), so the refusal has something to
        // change.
        Saving.setData(Saving.Player.settings, "gdpr", "11");
        Host.Click(MenuSettings.Instance, "Agreement");
        Assert.True(Launch.Shown(UIManager.id.menuSettingsAgree));

        // The details panel is opened with true, and the refusal below is made in that view.
        Host.Click(MenuAgreement.Instance, "ShowPolicyDetails", true);
        Host.Click(MenuAgreement.Instance, "PolicyNo");
        Host.Click(MenuSettings.Instance, "SocialInsta");

        Assert.Equal("01", Setting("gdpr"));
        Assert.True(Host.Get<Image[]>(MenuAgreement.Instance, "img_agreeNo")[0].enabled);
        // Only two analytics lines appear; the link click made after the refusal adds no event.
        Assert.Equal(new[] { "Firebase: AgreementView", "Firebase: Off_Firebase" }, Lines("Firebase"));
    }

    [Fact]
    public void AFacebookChoiceAsksForARestartAndTakesEffectAtTheNextStart()
    {
        Launch.Menu();
        Host.Click(MenuSettings.Instance, "Agreement");
        // Here the panel is opened with false, unlike the analytics test, and it leads to the
        // restart prompt.
        Host.Click(MenuAgreement.Instance, "ShowPolicyDetails", false);
        Host.Click(MenuAgreement.Instance, "Privacy");
        Host.Click(MenuAgreement.Instance, "PolicyYes");

        Assert.Equal("01", Setting("gdpr"));
        Assert.True(Launch.Shown(UIManager.id.menuSettingsRestart));
        Assert.Equal(new[] { "OpenURL: https://www.facebook.com/about/privacy/update" }, Lines("OpenURL"));
        // Until the restart, nothing is sent to Facebook, so the choice only takes effect at the
        // next start.
        Assert.Empty(Lines("Facebook"));

        Launch.Relaunch();
        Assert.Equal(new[] { "Facebook: Init" }, Lines("Facebook"));
    }

    [Fact]
    public void SettingsLinksOpenTheirPagesAndExitQuitsWithTheGameSaved()
    {
        Launch.Menu();
        Host.Click(MenuSettings.Instance, "SocialInsta");
        Host.Click(MenuSettings.Instance, "ContactSupport");
        Host.Click(MenuSettings.Instance, "ShowCredits");
        Assert.True(Launch.Shown(UIManager.id.menuCredits));

        Host.Click(MenuSettings.Instance, "ExitGame");
        Assert.True(Launch.Shown(UIManager.id.menuExit));
        Host.Click(MenuSettings.Instance, "ExitGameYes");
        // One frame lets the quit request that follows "ExitGameYes" go through before the host is
        // checked.
        Host.Frame();

        Assert.True(Host.HasQuit);
        string[] opened = Lines("OpenURL");
        // Only two URLs are opened, because showing the credits opens a panel and no page.
        Assert.Equal(2, opened.Length);
        Assert.Equal("OpenURL: https://www.instagram.com/gamestudio.games", opened[0]);
        Assert.StartsWith("OpenURL: mailto:support@gamestudio.example?subject=Support%20-%20", opened[1]);
        // A new start reads the stats back; "credit" at "1" shows that the credits view was
        // counted and saved before the game quit.
        Launch.Start(Host.DataFolder);
        Assert.Equal("1", Saving.getData(Saving.Player.playerStat, "credit"));
    }

    [Fact]
    public void TheSocialPageIsVKInRussianAndFacebookOtherwise()
    {
        Launch.Menu();
        Host.Click(MenuSettings.Instance, "SocialPage");
        // The language is switched between the two presses, so each press logs one URL for its
        // language.
        Host.Click(Object.FindObjectOfType<Localization>(), "SelectLanguage", "Russian");
        Host.Click(MenuSettings.Instance, "SocialPage");

        Assert.Equal(new[] { "OpenURL: https://www.facebook.com/gamestudio", "OpenURL: https://vk.com/gamestudio.games" }, Lines("OpenURL"));
    }

    [Fact]
    public void RatingTheAppFromItsPromptOpensTheStoreAndIsNeverAskedAgain()
    {
        Launch.Menu();
        // Five stars together with a relaunch are enough to bring up the rate prompt at start.
        Saving.setData(Saving.Player.player, "stars", "5");
        Launch.Relaunch();
        Assert.True(Launch.Shown(UIManager.id.menuRateApp));

        Host.Click(MenuRateApp.Instance, "GoRate");

        Assert.False(Launch.Shown(UIManager.id.menuRateApp));
        // Rating stores "20" in info "rate", and the relaunch below shows that the prompt is then
        // no longer offered.
        Assert.Equal("20", Saving.getData(Saving.Player.info, "rate"));
        Assert.StartsWith("OpenURL: https://play.google.com/store/apps/details?id=", Assert.Single(Lines("OpenURL")));
        Launch.Relaunch();
        Assert.False(Launch.Shown(UIManager.id.menuRateApp));
    }

    [Fact]
    public void TheRatePromptWaitsForADayWithoutTheDailyRewardAndForFiveMoreStarsAfterLater()
    {
        Launch.Menu();
        Saving.setData(Saving.Player.player, "stars", "5");
        // Leaving "dayLast" at "0" makes the daily reward due, and at start the daily reward is
        // shown instead of the rate prompt.
        Saving.setData(Saving.Player.dayReward, "dayLast", "0");
        Launch.Relaunch();
        Assert.True(Launch.Shown(UIManager.id.menuDayReward));
        Assert.False(Launch.Shown(UIManager.id.menuRateApp));

        // On the next relaunch the reward is no longer pending, so the rate prompt comes up and
        // can be put off.
        Launch.Relaunch();
        Host.Click(MenuRateApp.Instance, "GoLate");
        // Putting it off stores "010", and the prompt then waits for more stars.
        Assert.Equal("010", Saving.getData(Saving.Player.info, "rate"));

        Saving.setData(Saving.Player.player, "stars", "9");
        // The prompt was put off at 5 stars; 9 stars is only 4 more and keeps it hidden, while at
        // 10 (5 + 5) it shows again.
        Launch.Relaunch();
        Assert.False(Launch.Shown(UIManager.id.menuRateApp));
        Saving.setData(Saving.Player.player, "stars", "10");
        Launch.Relaunch();
        Assert.True(Launch.Shown(UIManager.id.menuRateApp));
    }
}
