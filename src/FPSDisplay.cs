/*
 * Smooths frame time in Update and draws it in OnGUI as milliseconds and frames per second at the
 * top-left of the screen.
 */
using UnityEngine;

public class FPSDisplay : MonoBehaviour
{
    float deltaTime = 0.0f;
    void Update()
    {
        // Moves the average 10% toward the latest unscaled frame time; for example, 0.02 and a new
        // 0.03 give 0.021.
        deltaTime += (Time.unscaledDeltaTime - deltaTime) * 0.1f;
    }
    
    void OnGUI()
    {
        int w = Screen.width, h = Screen.height;
     
        GUIStyle style = new GUIStyle();
     
        // The label height and font size are both 4% of screen height, so 1000 pixels gives 40.
        Rect rect = new Rect(0, 0, w, h * 2 / 50);
        style.alignment = TextAnchor.UpperLeft;
        style.fontSize = h * 2 / 50;
        style.normal.textColor = new Color (1.0f, 1.0f, 0.5f, 1.0f);
        float msec = deltaTime * 1000.0f;
        float fps = 1.0f / deltaTime;
        string text = string.Format("{0:0.0} ms ({1:0.} fps)", msec, fps);
        GUI.Label(rect, text, style);
    }
}
