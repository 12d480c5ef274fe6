using TMPro;
using UnityEngine;

/// <summary>
/// A countdown on the TextMeshProUGUI beside it, shown as hh:mm:ss and counted once per second
/// of real time. At zero it sends finishMessage (with finishID, which a method without parameters
/// ignores) to its own object and then up through its parents, where its owner takes it.
/// </summary>
public class Timer : MonoBehaviour
{
    [SerializeField] private string finishMessage = "TimerFinished";
    [SerializeField] private int finishID;

    private TextMeshProUGUI text_time;
    private int seconds;
    private float tick;
    private bool isRunning;

    /// <summary>
    /// True while the timer shows that the time is unknown; cleared by SetTimer and StartTimer.
    /// </summary>
    public bool IsTimerOffline { get; private set; }

    private void Awake()
    {
        text_time = GetComponent<TextMeshProUGUI>();
    }

    /// <summary>
    /// Shows the seconds without starting the count.
    /// </summary>
    public void SetTimer(int seconds)
    {
        this.seconds = seconds;
        IsTimerOffline = false;
        ShowTime();
    }

    public void StartTimer()
    {
        IsTimerOffline = false;
        tick = 0f;
        isRunning = true;
    }

    public void StopTimer()
    {
        isRunning = false;
    }

    public void HideTimer()
    {
        isRunning = false;
        text_time.text = string.Empty;
    }

    public void OfflineTimer()
    {
        isRunning = false;
        IsTimerOffline = true;
        text_time.text = "--:--:--";
    }

    private void Update()
    {
        if (isRunning)
        {
            tick += Time.unscaledDeltaTime;
            while (isRunning && tick >= 1f)
            {
                tick -= 1f;
                seconds--;
                if (seconds <= 0)
                {
                    seconds = 0;
                    isRunning = false;
                    ShowTime();
                    SendMessageUpwards(finishMessage, finishID);
                }
                else
                {
                    ShowTime();
                }
            }
        }
    }

    private void ShowTime()
    {
        text_time.text = (seconds / 3600).ToString("00") + ":" + (seconds / 60 % 60).ToString("00") + ":" + (seconds % 60).ToString("00");
    }
}
