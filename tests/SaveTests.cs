/*
 * Tests the save system end to end. That covers device binding, the sections that survive a
 * relaunch, version migrations, purchase restores and saves copied from another device. It also
 * covers the D64X codec, intParse and the culture-independent NumberFormat. SaveFromDevice builds
 * a save that looks as if it came from another device. It encrypts with Saving's key, because the
 * game decrypts playerData with that key at launch.
 */
using System.Globalization;
using Assets.Scripts.Common;
using Stubs;
using UnityEngine;
using Xunit;

public class SaveTests
{
    // Saving's own key (Saving.cs), which a save made elsewhere is encrypted with.
    private const string Key = "SAVE_DATA_KEY_PLACEHOLDER";

    private static string SaveFromDevice(string appId)
    {
        // A fresh launch followed by saveData puts a full save into PlayerPrefs under
        // "playerData". Gems are set to 77 so a later load can tell this save apart from a fresh
        // one, which starts at 30.
        Launch.Start();
        Saving.setData(Saving.Player.player, "gems", "77");
        Saving.saveData();
        string data = D64X.Decrypt(PlayerPrefs.GetString("playerData"), Key);
        // Only the app_id entry changes, so the rest of the save stays valid for the launch that
        // reads it.
        data = data.Replace("app_id=" + SystemInfo.deviceUniqueIdentifier, "app_id=" + appId);
        return D64X.Encrypt(data, Key);
    }

    [Fact]
    public void AFreshSaveIsBoundToTheDeviceAndEverySectionComesBackAfterSaving()
    {
        Launch.Start();
        Assert.Equal(SystemInfo.deviceUniqueIdentifier, Saving.getData(Saving.Player.id, "app_id"));
        Assert.Equal("3", Saving.getData(Saving.Player.settings, "dataVer"));
        Assert.Equal("30", Saving.getData(Saving.Player.player, "gems"));
        Saving.setData(Saving.Player.player, "gems", "45");
        Saving.setData(Saving.Player.cupStat, "18", "1120,7,9");
        Saving.setData(Saving.Player.settings, "lang", "Russian");
        Launch.Relaunch();
        Assert.False(Host.HasQuit);
        Assert.Equal("45", Saving.getData(Saving.Player.player, "gems"));
        Assert.Equal("1120,7,9", Saving.getData(Saving.Player.cupStat, "18"));
        Assert.Equal("Russian", Saving.getData(Saving.Player.settings, "lang"));
        // Sections never written come back with their defaults, such as "0000,0,0" for an
        // untouched cup record.
        Assert.Equal("0000,0,0", Saving.getData(Saving.Player.cupStat, "17"));
    }

    [Fact]
    public void AVersionZeroSaveIsMigratedToThreeWithOwnedUpgradesRecomputedAndLivesReset()
    {
        Launch.Start();
        Saving.setData(Saving.Player.settings, "dataVer", "0");
        Saving.setData(Saving.Player.equipLvls, "eq8", "2");
        Saving.setData(Saving.Player.equipValues, "eq8", "99");
        Saving.setData(Saving.Player.equipValues, "eq6", "33");
        Saving.setData(Saving.Player.player, "lives", "5");
        Saving.setData(Saving.Player.player, "livesBUY", "8");
        Launch.Relaunch();
        Assert.Equal("3", Saving.getData(Saving.Player.settings, "dataVer"));
        Assert.Equal("33", Saving.getData(Saving.Player.equipValues, "eq6"));
        // Migrating from version 0 recomputes eq8 from its saved level, replacing the stored 99.
        // The value of eq6, which has no level, stays 33. Lives and livesBUY are both reset to 3.
        Assert.Equal("22.45", Saving.getData(Saving.Player.equipValues, "eq8"));
        Assert.Equal("3", Saving.getData(Saving.Player.player, "lives"));
        Assert.Equal("3", Saving.getData(Saving.Player.player, "livesBUY"));
    }

    [Fact]
    public void AVersionTwoSaveOnlyHasItsLivesReset()
    {
        Launch.Start();
        Saving.setData(Saving.Player.settings, "dataVer", "2");
        Saving.setData(Saving.Player.equipLvls, "eq6", "2");
        Saving.setData(Saving.Player.equipValues, "eq6", "99");
        Saving.setData(Saving.Player.player, "livesBUY", "8");
        Launch.Relaunch();
        Assert.Equal("3", Saving.getData(Saving.Player.settings, "dataVer"));
        // From version 2 the part values are left alone: eq6 keeps 99 despite its level. Only
        // livesBUY is reset.
        Assert.Equal("99", Saving.getData(Saving.Player.equipValues, "eq6"));
        Assert.Equal("3", Saving.getData(Saving.Player.player, "livesBUY"));
    }

    [Fact]
    public void ARestoreRequestReplaysTheListedPurchasesOnce()
    {
        Launch.Start();
        PlayerPrefs.SetInt("restore", 1);
        PlayerPrefs.SetString("restoreList", "2x");
        Launch.Relaunch();
        // Restoring "2x" also sets info "ads" to "1". The restore flag is cleared to 0, so the
        // next launch leaves the reset 2x at "0".
        Assert.Equal("1", Saving.getData(Saving.Player.info, "2x"));
        Assert.Equal("1", Saving.getData(Saving.Player.info, "ads"));
        Assert.Equal(0, PlayerPrefs.GetInt("restore"));
        Saving.setData(Saving.Player.info, "2x", "0");
        Launch.Relaunch();
        Assert.Equal("0", Saving.getData(Saving.Player.info, "2x"));
    }

    [Fact]
    public void ASaveFromAnotherDeviceQuitsTheAppUntilUpdateAppIDRebindsIt()
    {
        string foreign = SaveFromDevice("another-device");
        PlayerPrefs.SetString("playerData", foreign);
        PlayerPrefs.Save();
        Launch.Start(Host.DataFolder);
        // A save bound to another device makes the launch quit. updateAppID rewrites the string
        // through ref to this device's id, after which the same save loads with its 77 gems.
        Assert.True(Host.HasQuit);
        Saving.updateAppID(ref foreign);
        PlayerPrefs.SetString("playerData", foreign);
        PlayerPrefs.Save();
        Launch.Start(Host.DataFolder);
        Assert.False(Host.HasQuit);
        Assert.Equal("77", Saving.getData(Saving.Player.player, "gems"));
        Assert.Equal(SystemInfo.deviceUniqueIdentifier, Saving.getData(Saving.Player.id, "app_id"));
    }

    [Fact]
    public void ASaveFromAnotherDeviceIsDeletedSoTheNextLaunchStartsAFreshSave()
    {
        PlayerPrefs.SetString("playerData", SaveFromDevice("another-device"));
        PlayerPrefs.Save();
        Launch.Start(Host.DataFolder);
        // The foreign save is removed during the quitting launch, so the next launch creates a new
        // save with the default 30 gems.
        Assert.False(PlayerPrefs.HasKey("playerData"));
        Launch.Start(Host.DataFolder);
        Assert.False(Host.HasQuit);
        Assert.Equal("30", Saving.getData(Saving.Player.player, "gems"));
    }

    [Fact]
    public void D64XGivesBackExactlyWhatWentIn()
    {
        string[] texts =
        {
            "", "app_id=x;|gifts=0;lives=3;", "eq0=3,10;eq1=1.25,20;|lang=Русский;",
            "emoji 😀 and ñ, tab\t and a long " + new string('=', 200) + "|;",
        };
        foreach (string text in texts)
        {
            // Encoding and encryption must round-trip empty text, non-Latin characters, emoji,
            // tabs and the save's own '=', ';' and '|' separators. They must do so with both a
            // long and a one-character key.
            Assert.Equal(text, D64X.Decode(D64X.Encode(text)));
            Assert.Equal(text, D64X.Decrypt(D64X.Encrypt(text, Key), Key));
            Assert.Equal(text, D64X.Decrypt(D64X.Encrypt(text, "k"), "k"));
        }
        Assert.DoesNotContain("gifts", D64X.Encode(texts[1]));
        Assert.DoesNotContain("gifts", D64X.Encrypt(texts[1], Key));
        // The outputs must not contain the plain text of the input. Decrypting text that is not a
        // save yields an empty string.
        Assert.Equal("", D64X.Decrypt("not a save!", Key));
    }

    [Fact]
    public void TheSavesDigitStringsParseAsNumbers()
    {
        Launch.Start();
        Assert.Equal(2000000, intParse.ParseFast(Saving.getData(Saving.Player.sledgeStat, "00")));
        Assert.Equal(5, intParse.ParseFast(Saving.getData(Saving.Player.info, "rate")));
        Assert.Equal(0, intParse.ParseFast(Saving.getData(Saving.Player.lvlStat, "data").Substring(3, 1)));
        // An empty string, a lone "-" and a non-digit like "n" all parse to 0. "-2" keeps its
        // sign.
        Assert.Equal(0, intParse.ParseFast(""));
        Assert.Equal(0, intParse.ParseFast("-"));
        Assert.Equal(-2, intParse.ParseFast("-2"));
        Assert.Equal(0, intParse.ParseFast("n"));
    }

    [Fact]
    public void NumberTextsAreTheSameInEveryCulture()
    {
        CultureInfo culture = CultureInfo.CurrentCulture;
        // A German culture would use a comma as the decimal mark. The outputs must still use '.'
        // and a space as the thousands separator. The finally block restores the culture so that
        // later tests run with the culture they started in.
        CultureInfo.CurrentCulture = new CultureInfo("de-DE");
        try
        {
            Assert.Equal("00", NumberFormat.GetDouble(0));
            Assert.Equal("07", NumberFormat.GetDouble(7));
            Assert.Equal("18", NumberFormat.GetDouble(18));
            Assert.Equal("75 000", NumberFormat.UpdateNumber(75000));
            Assert.Equal("999", NumberFormat.UpdateNumber(999));
            // Upgrade values keep at most two decimals without trailing zeros: 1.19983 → "1.2",
            // and 20 → "20".
            Assert.Equal("1.25", NumberFormat.GetUpgradeValue(1.25f));
            Assert.Equal("1.2", NumberFormat.GetUpgradeValue(1.19983f));
            Assert.Equal("20", NumberFormat.GetUpgradeValue(20f));
        }
        finally
        {
            CultureInfo.CurrentCulture = culture;
        }
    }
}
