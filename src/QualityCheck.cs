using UnityEngine;
using UnityEngine.Rendering;

/// <summary>
/// Picks a graphics quality from the measured frame rate. Only OpenGLES3 and Metal devices are
/// tested; all others are fixed at quality 0.
/// </summary>
public class QualityCheck : MonoBehaviour
{
    private float fpsCount;

    private void Awake()
    {
        StartUpdate();
    }

    public void StartUpdate()
    {
        if (SystemInfo.graphicsDeviceType == GraphicsDeviceType.OpenGLES3 || SystemInfo.graphicsDeviceType == GraphicsDeviceType.Metal)
        {
            // The first sample runs from 1 s to 1.5 s. Enabling the component runs Update, which
            // keeps only the last frame's rate.
            Invoke("startUpdating", 1);
            Invoke("stopUpdating1", 1.5f);
        }
        else
        {
            Saving.setData(Saving.Player.settings, "qlty", "0");
        }
    }

    private void Update()
    {
        fpsCount = 1 / Time.deltaTime; // Update fps count
    }

    private void startUpdating()
    {
        enabled = true; // Start fps count
    }

    private void stopUpdating1() // Check for normal/high
    {
        enabled = false; // Stop fps count
        if (fpsCount < 59) // If running at low
        {
            Saving.setData(Saving.Player.settings, "qlty", "1"); // Set setting to normal
            GamePause.Instance.UpdateQuality(); // Update setting

            // After dropping to quality 1, frames are sampled for another 0.5 s to decide whether
            // it must go down to 0.
            startUpdating();
            Invoke("stopUpdating2", .5f);
        }
    }

    private void stopUpdating2() // Check if its normal or high
    {
        enabled = false;
        if (fpsCount < 59) // Running at normal
        {
            Saving.setData(Saving.Player.settings, "qlty", "0"); // Set setting back to low
            GamePause.Instance.UpdateQuality(); // Update setting
        }
    }
}
