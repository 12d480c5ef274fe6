/*
 * Drives the main menu through the Stubs host and checks the travel screen. It covers tab
 * switching and which tab reopens, the badge counts on the info buttons, level naming, ticket
 * purchases paid in gifts, and the difficulty and back flow of the level screen. Each test starts
 * with Launch.Menu. Where a test needs progress, it writes values with Saving.setData and then
 * calls Launch.Relaunch so the menu is rebuilt from them. Private members are read with Host.Get
 * and handlers are invoked with Host.Click, both by name as strings, so those strings must match
 * the game's member names.
 */
using Xunit;
using Stubs;
using UnityEngine;
using UnityEngine.UI;
using Example;

public class TravelTests
{
    /// <summary>
    /// Returns the text of the first TextMeshProUGUI on the component or its children; badges,
    /// prices and the gem counter are all read this way.
    /// </summary>
    private static string Text(Component label)
    {
        return label.GetComponentInChildren<TMPro.TextMeshProUGUI>().text;
    }

    /// <summary>
    /// Fetches the private anim_lvls array of the MenuTravel singleton and returns the game object
    /// of one row, so Row(1) is the second level in the list.
    /// </summary>
    private static GameObject Row(int index)
    {
        return Host.Get<Animator[]>(MenuTravel.Instance, "anim_lvls")[index].gameObject;
    }

    /// <summary>
    /// The menu with level 1 played on easy (one star) and the given gifts.
    /// </summary>
    private static void MenuAfterLevelOne(string gifts)
    {
        Launch.Menu();
        // Stores a 50-character level record whose first character is 2 and the rest 0; the ticket
        // tests check the first two characters of this record with StartsWith.
        Saving.setData(Saving.Player.lvlStat, "data", "2".PadRight(50, '0'));
        Saving.setData(Saving.Player.player, "stars", "1");
        Saving.setData(Saving.Player.player, "gifts", gifts);
        // Relaunch makes the menu rebuild from these saved values instead of keeping the state
        // built by Launch.Menu.
        Launch.Relaunch();
    }

    [Fact]
    public void MenuTabsSwitchAndTheLastTabReopensAtTheNextLaunch()
    {
        Launch.Menu();
        Assert.True(Launch.Shown(UIManager.id.menu));
        Assert.True(Launch.Shown(UIManager.id.menuTravel));
        // A fresh menu shows 30 gems in the counter indexed by gemsID.menu.
        Assert.Equal("30", Text(Startup.Gems[(int)CoinsManager.gemsID.menu]));

        // SelectMenu with 1 switches to the cups tab and writes the scrollLvl key, and the
        // relaunch below must reopen cups, not travel.
        Host.Click(Menu.Instance, "SelectMenu", 1);
        Assert.False(Launch.Shown(UIManager.id.menuTravel));
        Assert.True(Launch.Shown(UIManager.id.menuCups));
        Assert.True(PlayerPrefs.HasKey("scrollLvl"));

        Launch.Relaunch();
        Assert.True(Launch.Shown(UIManager.id.menuCups));
        Assert.False(Launch.Shown(UIManager.id.menuTravel));
        Host.Click(Menu.Instance, "SelectMenu", 2);
        Assert.True(Launch.Shown(UIManager.id.menuShop));
        Assert.False(Launch.Shown(UIManager.id.menuCups));
    }

    [Fact]
    public void BadgesCountChestsNewTasksAndNewSkins()
    {
        Launch.Menu();
        Button[] tabs = Host.Get<Button[]>(IconInfo.Instance, "buttons");
        // On a fresh save the first tab button is disabled and the second has an empty badge.
        Assert.False(tabs[0].interactable);
        Assert.Equal(string.Empty, Text(tabs[1]));

        // Two chests, one cup record and new-item counters of 2 and 1 are seeded; after relaunch
        // the badges read 2 chests, 1 on the second tab, 3 on skins (2 + 1) and 2 on the sledge
        // button.
        Saving.setData(Saving.Player.chests, "00", "common,0,0,0");
        Saving.setData(Saving.Player.chests, "02", "rare,0,0,0");
        Saving.setData(Saving.Player.cupStat, "01", "1120,0,0");
        Saving.setData(Saving.Player.info, "newSled", "2");
        Saving.setData(Saving.Player.info, "newAnml", "1");
        Launch.Relaunch();

        tabs = Host.Get<Button[]>(IconInfo.Instance, "buttons");
        Assert.True(tabs[0].interactable);
        Assert.Equal("2", Text(tabs[0]));
        Assert.Equal("1", Text(tabs[1]));
        Assert.Equal("3", Text(Host.Get<Button>(IconInfo.Instance, "but_skins")));
        Assert.Equal("2", Text(Host.Get<Button>(IconInfo.Instance, "but_skinSledge")));
    }

    [Fact]
    public void AListOfFewerThanFiftyLevelsIsNamedAndRefreshed()
    {
        Launch.Menu();
        // The scene builder is replaced so that, after Startup.Build, the level list is cut to its
        // first 10 rows with a range slice; the menu must still load, name row 9 Level 10 and fill
        // the row totals.
        Launch.Relaunch(() => Host.RegisterScene(Startup.Scene, () =>
        {
            Startup.Build();
            MenuTravel travel = Object.FindObjectOfType<MenuTravel>();
            Host.Set(travel, "anim_lvls", Host.Get<Animator[]>(travel, "anim_lvls")[..10]);
        }));
        Assert.Equal("menu_scene", UnityEngine.SceneManagement.SceneManager.GetActiveScene().name);
        Assert.Equal("Level 10", MenuTravel.lvlNames[9].lvlName);
        Assert.Equal("<sprite=0>4", MenuTravel.stars_total[3].lvlStarsTotal);
    }

    [Fact]
    public void BuyingATicketWithGiftsOpensTheLevel()
    {
        MenuAfterLevelOne("20");
        Assert.Equal("1 / 3", MenuTravel.stars_total[0].lvlStarsTotal);
        // Row 1's price starts with 9, so buying with 20 gifts leaves 20 - 9 = 11, and the second
        // character of the record turns from 0 to 1.
        Assert.StartsWith("9<", Text(Row(1).GetComponentInChildren<PriceGifts>()));

        // The first click opens the ticket pop-up; after the purchase the same argument opens the
        // level screen instead and gameData becomes 20.
        Host.Click(MenuTravel.Instance, "SelectLevel", "01022");
        Assert.True(Launch.Shown(UIManager.id.menuTravelTicket));
        Host.Click(MenuTravelTicket.Instance, "BuyTicket");

        Assert.False(Launch.Shown(UIManager.id.menuTravelTicket));
        Assert.Equal("11", Saving.getData(Saving.Player.player, "gifts"));
        Assert.StartsWith("21", Saving.getData(Saving.Player.lvlStat, "data"));
        Assert.Equal("0 / 3", MenuTravel.stars_total[1].lvlStarsTotal);
        Host.Click(MenuTravel.Instance, "SelectLevel", "01022");
        Assert.True(Launch.Shown(UIManager.id.menuTravelLevel));
        Assert.Equal("20", Saving.getData("gameData"));
    }

    [Fact]
    public void TheFirstTicketIsFreeAndLaterLevelsWaitForStars()
    {
        Launch.Menu();
        // With no progress the first row's price is the localized Free text and row 3 shows a star
        // requirement of 4 rather than a count out of 3.
        Assert.Equal(Localization.GetString("Free"), Text(Row(0).GetComponentInChildren<PriceGifts>()));
        Assert.Equal("<sprite=0>4", MenuTravel.stars_total[3].lvlStarsTotal);

        // Selecting this level with no stars shows the lockLvlInfo message in the top info
        // animator and no ticket pop-up.
        Host.Click(MenuTravel.Instance, "SelectLevel", "01022");
        Assert.Equal(Localization.GetString("lockLvlInfo"), Text(Host.Get<Animator>(IconInfo.Instance, "anims_i_menuTop")));
        Assert.False(Launch.Shown(UIManager.id.menuTravelTicket));

        // This ticket costs nothing: the record starts with 1 and gifts stay at 0.
        Host.Click(MenuTravel.Instance, "SelectLevel", "01011");
        Host.Click(MenuTravelTicket.Instance, "BuyTicket");
        Assert.StartsWith("10", Saving.getData(Saving.Player.lvlStat, "data"));
        Assert.Equal("0", Saving.getData(Saving.Player.player, "gifts"));
    }

    [Fact]
    public void ATicketWithoutEnoughGiftsOpensTheNoGiftsPopUpAndKeepsTheLevelClosed()
    {
        // With 5 gifts, below the price of 9, the purchase opens the no-gifts pop-up on top of the
        // still-open ticket screen and changes neither the gifts nor the record.
        MenuAfterLevelOne("5");
        Host.Click(MenuTravel.Instance, "SelectLevel", "01022");
        Host.Click(MenuTravelTicket.Instance, "BuyTicket");

        Assert.True(Launch.Shown(UIManager.id.menuShopNoGifts));
        Assert.True(Launch.Shown(UIManager.id.menuTravelTicket));
        Assert.Equal("5", Saving.getData(Saving.Player.player, "gifts"));
        Assert.StartsWith("20", Saving.getData(Saving.Player.lvlStat, "data"));
    }

    [Fact]
    public void ChoosingADifficultyEnablesContinueAndOpensThePlayerScreen()
    {
        MenuAfterLevelOne("0");
        // After one easy run, the first difficulty is marked done, the second is open, the third
        // is locked and Continue stays disabled until a difficulty is chosen.
        Host.Click(MenuTravel.Instance, "SelectLevel", "01011");
        Button[] difficult = Host.Get<Button[]>(MenuTravelLevel.Instance, "difficult");
        Button next = Host.Get<Button>(MenuTravelLevel.Instance, "but_continue");
        Assert.True(difficult[0].GetComponent<Animator>().GetBool("done"));
        Assert.True(difficult[1].interactable);
        Assert.False(difficult[2].interactable);
        Assert.False(next.interactable);

        // SelectDifficult with 2 writes gameData 12 and enables Continue, which hides the level
        // screen and shows the player screen.
        Host.Click(MenuTravelLevel.Instance, "SelectDifficult", 2);
        Assert.Equal("12", Saving.getData("gameData"));
        Assert.True(next.interactable);

        Host.Click(MenuTravelLevel.Instance, "Continue");
        Assert.False(Launch.Shown(UIManager.id.menuTravelLevel));
        Assert.True(Launch.Shown(UIManager.id.menuPlayer));
    }

    [Fact]
    public void BackFromTheLevelScreenReopensTheTravelTab()
    {
        MenuAfterLevelOne("0");
        // Opening a level hides the main menu, and Back must restore both the menu and its travel
        // tab.
        Host.Click(MenuTravel.Instance, "SelectLevel", "01011");
        Assert.False(Launch.Shown(UIManager.id.menu));

        Host.Click(MenuTravelLevel.Instance, "Back");
        Assert.False(Launch.Shown(UIManager.id.menuTravelLevel));
        Assert.True(Launch.Shown(UIManager.id.menu));
        Assert.True(Launch.Shown(UIManager.id.menuTravel));
    }
}
