// SKELETON: to be replaced
using UnityEngine;
public class Timer : MonoBehaviour
{
    public bool IsTimerOffline { get; private set; }
    public void HideTimer() { }
    public void OfflineTimer() { }
    public void SetTimer(int seconds) { }
    public void StartTimer() { }
    public void StopTimer() { }
}
