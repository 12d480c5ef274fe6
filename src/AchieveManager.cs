// SKELETON: to be replaced
using UnityEngine;
public class AchieveManager : MonoBehaviour
{
    public static string AchieveData;
    public static AchieveManager Instance { get; private set; }
    public void SaveAchievementsStatus() { }
    public void UpdateAchievement(int id) { }
}
public enum achv { designer, photoshop, animalist, movie }
