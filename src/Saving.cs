/*
 * Holds all game data as "key=value;" text in three stores: one session string, one player section
 * per Player entry, and one static section per Static entry. Each is kept passed through
 * D64X.Encode and decoded on every read or write. PrepareData builds the three stores, checks the
 * saved app_id against this device, applies pending restores and steps old saves up through
 * dataVer. getData returns the text after "key=" up to the next ';', and setData swaps that span.
 * saveData writes the player sections to PlayerPrefs and requests a cloud save.
 */
using System.Collections.Generic;
using System.Globalization;
using Assets.Scripts.Common;
using UnityEngine;

public class Saving : MonoBehaviour
{
    #region Enums
    /// <summary>
    /// Scratch strings and indices are shared by every getter and setter, so a result must be used
    /// before the next call.
    /// </summary>
    private static string gameDataGet;
    private static string gameDataSet;
    private static string ingameData;
    private static string getTempData;
    private static string[] playerData;
    private static string[] staticData;
    private static int start_index;
    private static int end_index;
    private static int set_start_index;
    private static int set_end_index;

    /// <summary>
    /// Passed to D64X.Encrypt and D64X.Decrypt for the PlayerPrefs copy of the player data.
    /// </summary>
    private static string key = "SAVE_DATA_KEY_PLACEHOLDER";
    /// <summary>
    /// Length of the '=' skipped after a key.
    /// </summary>
    private static int one = 1;

    /// <summary>
    /// Each value indexes playerData, so the order must follow the '|'-separated sections of the
    /// player string; section 0 holds app_id.
    /// </summary>
    public enum Player
    {
        id, // always first (0)
        player,
        playerStat,
        equipDetails,
        equipLvls,
        equipValues,
        skin,
        sledgeStat,
        animStat,
        lvlStat,
        cupStat,
        chests,
        info,
        dayReward,
        settings,
    }

    /// <summary>
    /// Indexes staticData in the same way, in the section order of the static string.
    /// </summary>
    public enum Static
    {
        player,
        cupUnlock,
        equippedUnlock,
        staticValues,
        itemsCost,
        shopValues,
        shopPrices,
        chestsReward,
        dayReward,
        equipNewVal,
        equipFinalVal,
        typeValues,
        cupsValues,
        info,
    }
    #endregion

    private void Awake()
    {
        PrepareData();
    }

    /// <summary>
    /// The three stores must be built before the checks below call getData and setData.
    /// </summary>
    public static void PrepareData()
    {
        // Ingame Data
        prepareIngameData();

        // Player Data
        preparePlayerData();

        // Static Data
        prepareStaticData();

        // CheckID
        if (getData(Player.id, "app_id") != SystemInfo.deviceUniqueIdentifier)
        {
            // A save from another device makes the app delete the stored player data and quit.
            Debug.Log("ID Error, removing the data...");
            PlayerPrefs.DeleteKey("playerData");
            Application.Quit();
        }

        // Restore Check
        if (PlayerPrefs.GetInt("restore") == 1
            && PlayerPrefs.GetString("restoreList") != null)
        {
            string[] restores;
            // restoreList is a comma list. lives1 and lives2 raise livesBUY only when the shop
            // value is higher, lives3 always sets it, 2x sets the info flag, and unknown names are
            // ignored.
            restores = PlayerPrefs.GetString("restoreList").Split(',');
            for (int i = 0; i < restores.Length; i++)
            {
                switch (restores[i])
                {
                    case "lives1":
                        if (intParse.ParseFast(getData(Static.shopValues, "l0")) >
                            intParse.ParseFast(getData(Player.player, "livesBUY")))
                        {
                            setData(Player.player, "livesBUY", getData(Static.shopValues, "l0"));
                        }
                        break;
                    case "lives2":
                        if (intParse.ParseFast(getData(Static.shopValues, "l1")) >
                            intParse.ParseFast(getData(Player.player, "livesBUY")))
                        {
                            setData(Player.player, "livesBUY", getData(Static.shopValues, "l1"));
                        }
                        break;
                    case "lives3":
                        setData(Player.player, "livesBUY", getData(Static.shopValues, "l2"));
                        break;
                    case "2x":
                        setData(Player.info, "2x", "1");
                        break;
                }
            }

            // Any restore also sets the ads flag to "1".
            if (getData(Player.info, "ads") != "1")
            {
                setData(Player.info, "ads", "1");
            }

            // Clearing the flag keeps the restore from running again; the changes stay in memory
            // until saveData.
            PlayerPrefs.SetInt("restore", 0);
        }

        // Upgrade Check
        if (getData(Player.settings, "dataVer") == "0")
        {
            // Version 0 needs no data change and goes straight to 1.
            setData(Player.settings, "dataVer", "1");
        }
        if (getData(Player.settings, "dataVer") == "1")
        {
            // The step from 1 to 2 rebuilds equipValues for eq6 and eq8 from their levels.
            // Starting at 20, it adds for each level j the same per-level gain formula EquipItem
            // uses, rounding every step through NumberFormat.GetUpgradeValue. With eq6's start
            // value 15 and equipMul 12, level 0 adds 15/12 = 1.25, giving about 21.25 before
            // rounding.
            int lvls;
            float addval, previousval;
            float increment = 0;
            float currentval;
            float equipMul;
            string str = "";
            string id = "";
            for (int i = 0; i < 2; i++)
            {
                switch (i)
                {
                    case 0:
                        id = "eq6";
                        break;
                    case 1:
                        id = "eq8";
                        break;
                }
                lvls = intParse.ParseFast(getData(Player.equipLvls, id));
                // Slots that were never upgraded keep their stored value.
                if (lvls != 0)
                {
                    setData(Player.equipValues, id, "20");
                    previousval = 20;

                    for (int j = 0; j < lvls; j++)
                    {
                        str = getData(Static.equipNewVal, id);
                        equipMul = float.Parse(getData(Static.staticValues, "equipMul"), CultureInfo.InvariantCulture);
                        addval = float.Parse(str, CultureInfo.InvariantCulture);

                        currentval = 1;
                        for (int k = 0; k <= j; k++)
                        {
                            increment = addval / (equipMul * currentval);
                            addval -= increment;
                            currentval -= 0.045f;
                        }
                        addval = float.Parse(NumberFormat.GetUpgradeValue(increment), CultureInfo.InvariantCulture);
                        currentval = previousval + addval;
                        str = NumberFormat.GetUpgradeValue(currentval);
                        previousval = float.Parse(str, CultureInfo.InvariantCulture);
                    }
                    setData(Player.equipValues, id, str);
                }
            }
            setData(Player.settings, "dataVer", "2");
        }

        if (getData(Player.settings, "dataVer") == "2")
        {
            // The step from 2 to 3 resets lives and livesBUY to 3.
            setData(Player.player, "lives", "3");
            setData(Player.player, "livesBUY", "3");
            setData(Player.settings, "dataVer", "3");
        }
    }

    /// <summary>
    /// Session values are rebuilt from these defaults on every launch and are never read from
    /// PlayerPrefs.
    /// </summary>
    public static void prepareIngameData()
    {
        ingameData = D64X.Encode(
            "gameData=01;" +
            "gifts=0;" +
            "bonus=0;" +
            "startPos=0;" +
            "result=0;" +
            "rest=0;" +
            "lvl=0000;" +
            "cup=1101;" +
            "plMenu=0;" +
            "equip=0;" +
            "upd=0;" +
            "skin=0;" +
            "freeCh=0;"
        );
    }

    private static void preparePlayerData()
    {
        if (PlayerPrefs.HasKey("playerData"))
        {
            // A stored save is decrypted whole and split on '|'; on first run the defaults are
            // used, with app_id set to this device.
            playerData = D64X.Decrypt(PlayerPrefs.GetString("playerData"), key).Split('|');
        }
        else
        {
            // Each '|' starts the next Player section. sledgeStat has 12 entries and animStat 7,
            // the sizes ChestReward reads.
            string main = "app_id=" + SystemInfo.deviceUniqueIdentifier + ";" +
            "|gifts=0;gems=30;stars=0;lives=3;livesBUY=3;itemID=nlll;" +
            "|breakObj=0;giftPck=0;fullEqp=0;animlCnt=1;designer=0;sledCnt=1;fly=0;credit=0;" +
            "|eq0=3;eq1=0;eq2=0;eq3=0;eq4=0;eq5=0;eq6=0;eq7=0;eq8=0;eq9=0;" +
            "|eq0=0;eq1=0;eq2=0;eq3=0;eq4=0;eq5=0;eq6=0;eq7=0;eq8=0;eq9=0;" +
            "|eq0=3,10;eq1=1.25,20;eq2=2,10;eq3=1,20;eq4=50,30;eq5=0.5;eq6=20;eq7=5;eq8=20;eq9=0.5;" +
            "|sledgeID=0;animalID=0;sledgeSkins=000000000000;animalSkins=0000000;" +
            "|00=2000000;01=0000000;02=0000000;03=0000000;04=0000000;05=0000000;06=0000000;07=0000000;08=0000000;09=0000000;10=0000000;11=0000000;" +
            "|00=20000;01=00000;02=000000;03=0000000;04=00000;05=0000;06=00000;" +
            "|data=00000000000000000000000000000000000000000000000000;" +
            "|01=0000,0,0;02=0000,0,0;03=0000,0,0;04=0000,0,0;05=0000,0,0;06=0000,0,0;07=0000,0,0;08=0000,0,0;09=0000,0,0;10=0000,0,0;11=0000,0,0;12=0000,0,0;13=0000,0,0;14=0000,0,0;15=0000,0,0;16=0000,0,0;17=0000,0,0;18=0000,0,0;" +
            "|00=n;01=n;02=n;free=0;" +
            "|2x=0;ads=0;adsIndex=0;intro=0;menu=0;cupTick=0;cupTskTime=0;cupNewTsk=n;newSled=0;newAnml=0;help=00000000;rate=05;" +
            "|rewardDay=0;dayLast=0;" +
            "|gs_log=0;snd=1;msc=1;qlty=2;lang=English;agreeVer=0;dataVer=3;gdpr=00;";
            playerData = main.Split('|');
        }

        // Sections stay encoded in memory; each getData and setData call decodes one.
        for (int i = 0; i < playerData.Length; i++)
        {
            playerData[i] = D64X.Encode(playerData[i]);
        }
    }

    private static void prepareStaticData()
    {
        // Rebuilt on every launch and never saved. A new section starts only at '|', so some lines
        // join the section before them: equipMul starts the staticValues section, and the g and c
        // prices belong to shopValues with l0–l2.
        string main =
            "speed1=170;" +
            "speed2=180;" +
            "speed3=200;" +
            "speedAdd=2.5;" +
            "rotate=35;" +
            "iceRot=14;" +
            "airRot=14;" +
            "accel=3;" +
            "livesMAX=6;" +
            "|01=1;02=2;03=4;04=6;05=8;06=10;07=12;08=14;09=16;10=20;11=24;12=28;13=32;14=36;15=40;16=44;17=48;18=52;" +
            "|0=0;1=2;2=10;3=30;" +
            "|0=0;1=1;15=15;" +
            "equipMul=12;upgLvlMax=20;chcommon=10800;chrare=28800;chepic=86400;chfree=21600;gemTime=900;taskTime=28800;" +
            "|restPnt=5;live=10;lvlCost=3;equipStart=3;equipPlus=7;equipImp=14;liveBon=10;newColor=100;" +
            "|l0=7;l1=8;l2=9;" +
            "g0=200;g1=600;g2=2000;g3=3500;g4=9000;g5=15000;" + // Gems
            "c0=1000;c1=2200;c2=6000;c3=13000;c4=28000;c5=75000;" + // Coins
            "|c0=100;c1=200;c2=500;c3=1000;c4=2000;c5=5000;chest4=35;chest5=100;" + // Keys
            "|common=50,15,100+5,5,50+10,10,100+1,0,50;" +
            "rare=150,25,100+10,5,75+30,30,100+1,0,75;" +
            "epic=300,50,100+20,10,90+50,50,100+1,0,100;" +
            "free=100,25,100+10,5,75+10,5,100+1,0,50;" +
            "bonus=100,150;" +
            "task=100,50,100+10,5,75+10,5,100+1,0,75;" +
            "|d1=50;d2=75;d3=100;d5=15;d6=30;" +
            "|eq0=3,8;eq1=3.75,15;eq2=1,5;eq3=1.5,10;eq4=25,10;eq5=1.5;eq6=15;eq7=15;eq8=15;eq9=14.5;" + // start
            "|eq0=6,2;eq1=5,5;eq2=3,5;eq3=3,10;eq4=75,20;eq5=2;eq6=35;eq7=20;eq8=35;eq9=15;" + // final
            "|timeType=23;timeAdd=5;crysWin1=70;crysWin2=75;crysWin3=80;" +
            "|cpT1=30,10;cpT2=15,5;cpT3=30,10;" +
            "|agreeVer=1;";
        // This yields 14 sections, one per Static entry.
        staticData = main.Split('|');

        for (int i = 0; i < staticData.Length; i++)
        {
            staticData[i] = D64X.Encode(staticData[i]);
        }
    }

    #region GETTERS
    public static string getData(string data) // gameData
    {
        gameDataGet = D64X.Decode(ingameData);
        // The result is the index of "key=" plus the key length plus one, which is the first
        // character of the value. With "gifts=0;bonus=0;" and key "bonus", that is 8+5+1 = 14.
        start_index = gameDataGet.IndexOf(data + "=", System.StringComparison.OrdinalIgnoreCase) + data.Length + one;
        // The value ends at the next ';', so every stored entry must end with ';'.
        for (int i = start_index; i < gameDataGet.Length; i++)
        {
            if (gameDataGet[i] == ';')
            {
                end_index = i;
                break;
            }
        }
        return gameDataGet.Substring(start_index, end_index - start_index);
    }
    public static string getData(Player obj, string data) // playerData
    {
        // The same lookup on one player section, chosen by the enum value.
        gameDataGet = D64X.Decode(playerData[(int)obj]);
        start_index = gameDataGet.IndexOf(data + "=", System.StringComparison.OrdinalIgnoreCase) + data.Length + one;
        for (int i = start_index; i < gameDataGet.Length; i++)
        {
            if (gameDataGet[i] == ';')
            {
                end_index = i;
                break;
            }
        }
        return gameDataGet.Substring(start_index, end_index - start_index);
    }
    public static string getData(Static obj, string data) // staticData
    {
        // The same lookup on one static section.
        gameDataGet = D64X.Decode(staticData[(int)obj]);
        start_index = gameDataGet.IndexOf(data + "=", System.StringComparison.OrdinalIgnoreCase) + data.Length + one;
        for (int i = start_index; i < gameDataGet.Length; i++)
        {
            if (gameDataGet[i] == ';')
            {
                end_index = i;
                break;
            }
        }
        return gameDataGet.Substring(start_index, end_index - start_index);
    }
    #endregion

    #region SETTERS
    public static void setData(string data, string value) // gameData
    {
        gameDataSet = D64X.Decode(ingameData);
        // Here the span starts at the key itself, so the whole "key=old" text is swapped.
        set_start_index = gameDataSet.IndexOf(data + "=", System.StringComparison.OrdinalIgnoreCase);
        for (int i = set_start_index; i < gameDataSet.Length; i++)
        {
            if (gameDataSet[i] == ';')
            {
                set_end_index = i;
                break;
            }
        }
        // string.Replace swaps every occurrence of that "key=old" text in the section; for
        // example, "bonus=0" becomes "bonus=2".
        ingameData = D64X.Encode(gameDataSet.Replace(gameDataSet.Substring(set_start_index, set_end_index - set_start_index), data + "=" + value));
    }
    /// <summary>
    /// Changes only the in-memory section; saveData must run to keep the change.
    /// </summary>
    public static void setData(Player obj, string data, string value) // playerData
    {
        gameDataSet = D64X.Decode(playerData[(int)obj]);
        set_start_index = gameDataSet.IndexOf(data + "=", System.StringComparison.OrdinalIgnoreCase);
        for (int i = set_start_index; i < gameDataSet.Length; i++)
        {
            if (gameDataSet[i] == ';')
            {
                set_end_index = i;
                break;
            }
        }
        playerData[(int)obj] = D64X.Encode(gameDataSet.Replace(gameDataSet.Substring(set_start_index, set_end_index - set_start_index), data + "=" + value));
    }
    #endregion

    public static void saveData()
    {
        // Sections are decoded and joined with '|', the reverse of the split in preparePlayerData.
        for (int i = 0; i < playerData.Length; i++)
        {
            if (i == 0)
            {
                gameDataGet = D64X.Decode(playerData[i]);
            }
            else
            {
                gameDataGet += '|' + D64X.Decode(playerData[i]);
            }
        }

        PlayerPrefs.SetString("playerData", D64X.Encrypt(gameDataGet, key));
        PlayerPrefs.Save();
        // A cloud save is requested only for a logged-in user, after the local save.
        if (ServiceManager.UserLogin)
        {
            ServiceManager.Instance.SetCloudSave((int)Cloud.Save);
        }
    }

    /// <summary>
    /// Rewrites the ref string in place. After D64X.Decrypt, the text before the first ';' is
    /// dropped and replaced by this device's app_id, then the result is passed through D64X.Encrypt
    /// with the same key, so PrepareData's id check matches this device.
    /// </summary>
    public static void updateAppID(ref string newPlayerData)
    {
        newPlayerData = D64X.Decrypt(newPlayerData, key);
        newPlayerData =
            newPlayerData.Remove(0, newPlayerData.IndexOf(";", System.StringComparison.OrdinalIgnoreCase));
        newPlayerData =
            "app_id=" + SystemInfo.deviceUniqueIdentifier + newPlayerData;
        newPlayerData = D64X.Encrypt(newPlayerData, key);
    }
}
