/*
 * Holds the current run's settings in static fields for other screens to read. UpdateInfo fills
 * them from saved strings, so it must run before the getters are read. It takes a level path, or a
 * cup path when the saved "lvl" value is "n"; the cup path also loads records and an optional task
 * goal. The instance methods map indexes onto serialized sprite arrays.
 */
using UnityEngine;

public class GameInfo : MonoBehaviour
{
    // singleton
    public static GameInfo Instance { get; private set; }

    // arr of sprs
    [SerializeField]
    private Sprite[] gameLvlScreens;
    [SerializeField]
    private Sprite[] gameCupScreens;
    [SerializeField]
    private Sprite[] gameTypes;
    [SerializeField]
    private Sprite[] stars;

    // other
    public static int Best_rec { get; set; } // stops best record
    public static int Total_rec { get; set; } // stops total record
    public static int Task_goal { get; set; } // stops task goal schedule
    public static int TaskID { get; set; } // stops task id
    public static int Lvl { get { return lvl; } }
    public static int LvlNo { get { return lvlNo; } }
    public static string GameData { get { return gameData; } }
    public static int Type { get { return type; } }
    public static int Difficult { get { return difficult; } }
    public static bool IsCup { get { return isCup; } }
    public static bool IsTask { get { return isTask; } }
    public static bool IsTaskDone
    {
        get { return isTaskDone; }
        set { isTaskDone = value; }
    }

    private static string gameData, tempString;
    private static int type, difficult, lvl, lvlNo;

    private static bool isCup, isTask, isTaskDone;
    private static int index1, index2;

    private void Awake()
    {
        Instance = this;
    }

    public static void UpdateInfo()
    {
        if (Saving.getData("lvl") != "n") // lvl is not cup
        {
            gameData = Saving.getData("gameData");
            // The first character of gameData gives type, and the second gives difficulty.
            type = intParse.ParseFast(gameData.Substring(0, 1));
            difficult = intParse.ParseFast(gameData.Substring(1, 1));

            // current lvl
            tempString = Saving.getData("lvl");
            // The level code is split into two-character fields: "0305" yields "03" for lvlNo and
            // "05" for lvl.
            lvlNo = intParse.ParseFast(tempString.Substring(0, 2));
            lvl = intParse.ParseFast(tempString.Substring(2, 2));
                        
            isCup = false;
            isTask = false;
            isTaskDone = false;
        }
        else // its cup
        {
            gameData = Saving.getData("cup");
            type = intParse.ParseFast(gameData.Substring(1, 1));
            difficult = 1;
            lvl = 1;
            isCup = true;
            isTaskDone = false;
            
            // get rec and limit from data
            gameData = Saving.getData(Saving.Player.cupStat, gameData.Substring(gameData.Length - 2));
            // The stat entry holds two leading characters, a task flag, a task id, and then best
            // and total records after commas. For "ab27,120,900" the first comma is at 4, so
            // index1 is 5 and index2 is 8. Best_rec then comes from "120", Total_rec from "900"
            // and TaskID from "7".
            index1 = gameData.IndexOf(',', 2) + 1;
            index2 = gameData.IndexOf(',', index1);
            Best_rec = intParse.ParseFast(gameData.Substring(index1, index2 - index1));
            index2++;
            Total_rec = intParse.ParseFast(gameData.Substring(index2, gameData.Length - index2));

            TaskID = intParse.ParseFast(gameData.Substring(3, index1 - 4));
            if (gameData.Substring(2, 1) == "2")
            {
                isTask = true;
                gameData = Saving.getData(Saving.Static.cupsValues, "cpT" + type);
                // The goal grows with the task id: the first two characters give a base and the
                // text from index 3 gives a step. Base 10, step 5 and TaskID 7 give 45.
                Task_goal = intParse.ParseFast(gameData.Substring(0, 2)) + intParse.ParseFast(gameData.Substring(3)) * TaskID;
            }
            else
            {
                isTask = false;
            }
        }
    }

    public Sprite GetSprLvlScreen(int lvlNum) // get screen for level
    {
        return gameLvlScreens[lvlNum];
    }

    public Sprite GetSprCupScreen(int cupNum) // get screen for cup
    {
        return gameCupScreens[cupNum];
    }

    public Sprite GetSprGameType() // get type of current lvl
    {
        return gameTypes[type];
    }

    public Sprite GetSprGameType(int typeID) // get spr for given type
    {
        return gameTypes[typeID];
    }

    public Sprite GetSprStar(int starID) // get spr for star
    {
        // Stars are returned for indexes below the difficulty and null from there on, so
        // difficulty 2 fills stars 0 and 1.
        if (starID < difficult)
        {
            return stars[0];
        }
        else
        {
            return null;
        }
    }
}
