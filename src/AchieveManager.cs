using Services;
using UnityEngine;
using UnityEngine.SceneManagement;

/// <summary>
/// Achievements: AchieveData holds one char per achv value, '0' locked and '1' unlocked. It is
/// rebuilt from the playerStat section at start and at every scene load, so the save in use
/// decides it.
/// </summary>
public class AchieveManager : MonoBehaviour
{
    public static string AchieveData;

    public static AchieveManager Instance { get; private set; }

    private void Awake()
    {
        Instance = this;
        LoadAchievements();
    }

    private void OnEnable()
    {
        SceneManager.sceneLoaded += OnSceneLoaded;
    }

    private void OnDisable()
    {
        SceneManager.sceneLoaded -= OnSceneLoaded;
    }

    /// <summary>
    /// The save may have been replaced (cloud reload), so the unlocks are read again.
    /// </summary>
    private void OnSceneLoaded(Scene scene, LoadSceneMode mode)
    {
        LoadAchievements();
    }

    /// <summary>
    /// Reads the unlocks back from playerStat: a bought sledge or animal colour raises its counter
    /// above 1, "designer" marks all colours of one sledge (achievement photoshop), "credit" the
    /// credits seen, "fullEqp" all slots equipped.
    /// </summary>
    private void LoadAchievements()
    {
        char[] data = new string('0', (int)achv.fullEquip + 1).ToCharArray();
        if (intParse.ParseFast(Saving.getData(Saving.Player.playerStat, "sledCnt")) > 1)
        {
            data[(int)achv.designer] = '1';
        }
        if (Saving.getData(Saving.Player.playerStat, "designer") == "1")
        {
            data[(int)achv.photoshop] = '1';
        }
        if (intParse.ParseFast(Saving.getData(Saving.Player.playerStat, "animlCnt")) > 1)
        {
            data[(int)achv.animalist] = '1';
        }
        if (Saving.getData(Saving.Player.playerStat, "credit") == "1")
        {
            data[(int)achv.movie] = '1';
        }
        if (Saving.getData(Saving.Player.playerStat, "fullEqp") == "1")
        {
            data[(int)achv.fullEquip] = '1';
        }
        AchieveData = new string(data);
    }

    /// <summary>
    /// Unlocks at once here, and in the game services when signed in; SaveAchievementsStatus
    /// sends it later otherwise.
    /// </summary>
    public void UpdateAchievement(int id)
    {
        AchieveData = AchieveData.Remove(id, 1).Insert(id, "1");
        if (ServiceManager.UserLogin)
        {
            GameServices.UnlockAchievement(((achv)id).ToString());
        }
    }

    /// <summary>
    /// Adds the run counters of PlayerStat to playerStat, sends every unlocked achievement when
    /// signed in, and saves. Called at run start and when the game quits. A save of another device,
    /// which the device check has just removed, is not written back.
    /// </summary>
    public void SaveAchievementsStatus()
    {
        PlayerStat.SaveStatData();
        if (ServiceManager.UserLogin)
        {
            for (int i = 0; i < AchieveData.Length; i++)
            {
                if (AchieveData[i] != '0')
                {
                    GameServices.UnlockAchievement(((achv)i).ToString());
                }
            }
        }
        if (Saving.getData(Saving.Player.id, "app_id") == SystemInfo.deviceUniqueIdentifier)
        {
            Saving.saveData();
        }
    }
}

/// <summary>
/// Achievement ids, the index into AchieveManager.AchieveData.
/// </summary>
public enum achv
{
    designer,
    photoshop,
    animalist,
    movie,
    fullEquip = 9,
}
