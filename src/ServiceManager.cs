// SKELETON: to be replaced
using UnityEngine;
public class ServiceManager : MonoBehaviour
{
    public static ServiceManager Instance { get; private set; }
    public static bool UserLogin { get; private set; }
    public void FirebaseLogEvent(string name) { }
    public void FirebaseLogEvent(string name, string param, int value) { }
    public void FirebaseLogEvent(string name, string param, string value) { }
    public void GameServiceLogin() { }
    public void InitializeServices() { }
    public void ReportLeaderbordScores(string leaderboardId, string score, string cupNum, int kind) { }
    public void SetCloudSave(int mode) { }
    public void ShowSpecificLeaderboard(string leaderboardId) { }
}
